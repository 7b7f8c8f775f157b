/*
 * Fills the right-hand column of an information page for the type group under parent id 1004: a
 * dropdown of its child types, a hot list and a recommended list. Page_Load reads Subid first,
 * then on the first request calls the three loaders, which share pub_Subid and the fixed parent
 * id.
 */
namespace DranoVio.c_Controls.Template
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using DranoVio.Components;

	/// <summary>
	///		校园招聘资讯－右部(点击排行)(视图)
	/// </summary>
	public class Right_Info_Campus : System.Web.UI.Page
	{
        public string pub_Subid;
        protected System.Web.UI.WebControls.DropDownList ddl_Classid;
        protected System.Web.UI.WebControls.DataList lit_Info_Hot;
        protected System.Web.UI.WebControls.DataList lit_Info_Best;
        
		Publics dc = new Publics();
        InfoDB dbo = new InfoDB();
		Database db = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
            pub_Subid = "0";
            // pub_Subid stays "0" unless the Subid query value passes dc.IsNumeric; it is set on
            // every request, before the loaders read it.
            if (Request.Params["Subid"] != null && dc.IsNumeric(Request.Params["Subid"].ToString())) pub_Subid = dc.ReplaceString(Request.Params["Subid"].ToString());
            if (!this.Page.IsPostBack) { denominationddl(); alldata_Info_Hot(); alldata_Info_Best(); }
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 选项
		private void denominationddl()
		{
			string StrSql,Id="1004";
			StrSql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid="+Id+" Order By Orderid Asc";
			SqlDataReader dr = db.ReaderRows(StrSql);
			// Each child row becomes one item with TypeName as text and Mid as value, in Orderid
			// order.
			while (dr.Read())
			{
				ddl_Classid.Items.Add(new ListItem(dr["TypeName"].ToString(),dr["Mid"].ToString()));
			}
			dr.Close();
		}
		#endregion

		#region 资讯点击排行
		private void alldata_Info_Hot()
		{
            string Subid = pub_Subid;
            string Id = "1004";
            DataView DataSetPageData = dbo.Information_Hot(Id,Subid);
			lit_Info_Hot.DataSource = DataSetPageData;
			lit_Info_Hot.DataBind();
			// The DataView is disposed only after DataBind has copied its rows into the list
			// items.
			DataSetPageData.Dispose();
		}
		#endregion

        #region 资讯推荐排行
        private void alldata_Info_Best()
        {
            string Subid = pub_Subid;
            string Id = "1004";
            DataView DataSetPageData = dbo.Information_Best(Id, Subid);
            lit_Info_Best.DataSource = DataSetPageData;
            lit_Info_Best.DataBind();
            DataSetPageData.Dispose();
        }
        #endregion
	}
}
