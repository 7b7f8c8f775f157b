/*
 * On the first request, fills ddl_Classid with the child types of parent 1002 and binds the hot
 * and best information lists InfoDB returns for class id 1002, with IsRecommend "0". On postback
 * the three binders are skipped and view state restores the controls.
 */
namespace DranoVio.Controls.Template {
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class Right_Info_Hr : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_Best;

		DranoVio.Components.Publics			publics = new DranoVio.Components.Publics();
		DranoVio.Components.InfoDB			infoDB = new DranoVio.Components.InfoDB();
		DranoVio.Components.Database		database = new DranoVio.Components.Database();

		private void HandleLoad(object sender, System.EventArgs e) {
			if(!this.Page.IsPostBack) {
				BindClassList();
				BindHotInfo();
				BindBestInfo();
			}
		}
		protected override void OnInit(System.EventArgs e) {
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent() => base.Load += new System.EventHandler(HandleLoad);

		/// <summary>
		/// Each returned row adds a ListItem with TypeName as text and Mid as value, ordered by
		/// Orderid. Since items are appended, a second call would duplicate them. The same parent
		/// id is repeated as ClassID in both binders below.
		/// </summary>
		private void BindClassList() {
			string SQLString;
			string sClassid = "1002";
			SQLString = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + sClassid + " Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader reader;reader = database.ReaderRows(SQLString);
			while(reader.Read()) this.ddl_Classid.Items.Add(new ListItem(reader["TypeName"].ToString(),reader["Mid"].ToString()));
			reader.Close();
		}
		private void BindHotInfo() {
			string IsRecommend = "0";
			string ClassID = "1002";
			System.Data.DataView dvHot; dvHot = infoDB.Information_Hot(ClassID,IsRecommend);
			// The view is disposed only after DataBind has turned its rows into list items.
			this.lit_Info_Hot.DataSource=dvHot; lit_Info_Hot.DataBind();dvHot.Dispose();
		}
		private void BindBestInfo() {
			string IsRecommend = "0";
			string ClassID = "1002";
			System.Data.DataView dvBest; dvBest = infoDB.Information_Best(ClassID,IsRecommend);
			this.lit_Info_Best.DataSource=dvBest; lit_Info_Best.DataBind();dvBest.Dispose();
		}
	}
}
