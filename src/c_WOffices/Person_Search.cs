/*
 * Fills the work-place and degree drop-down lists of a person search form after the same session
 * and permission check used by the other office pages. Both lists are loaded only on the first
 * request and are kept across postbacks by view state; this code adds no items to ddl_Sex.
 */
namespace DranoVio.c_WOffices
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class Person_Search : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace ;
		protected System.Web.UI.WebControls.DropDownList ddl_Sex ; 
		protected System.Web.UI.WebControls.DropDownList ddl_Degree ;

		public string pub_Subid ; 
		DranoVio.Components.Publics publics = new DranoVio.Components.Publics();
		DranoVio.Components.Offices offices = new DranoVio.Components.Offices();	
		DranoVio.Components.Database database = new DranoVio.Components.Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			
			// Unlike Person_Resume_User, Check_Power runs only on the first request here, not on
			// postbacks.
			if (!this.Page.IsPostBack)
			{	
				this.Check_Power();
				this.Get_WorkPlaceList();
				this.Get_DegreeList();
			}
		}
		#region Check_Power 权限判断
		private void Check_Power()
		{
			if (Session["SuperName"]==null || Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			else
			{
				string superName,subid;
				superName=Session["SuperName"].ToString();
				subid=Session["Subid"].ToString();
                if (!offices.System_Subweb_Valid(superName,subid))
                    Response.Redirect("Login.aspx");
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region Get_WorkPlaceList 绑定工作地点列表
		private void Get_WorkPlaceList()
		{
			// Only top-level places (Parentid 0) with Pid above 1000 are listed, in Orderid order;
			// each item shows cnPlaceName and carries Pid as its value.
			string sql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader rawData=database.ReaderRows(sql);
			while (rawData.Read())
				ddl_WorkPlace.Items.Add(new ListItem(rawData["cnPlaceName"].ToString(),rawData["Pid"].ToString()));
			rawData.Close();
		}
		#endregion 
     
		#region Get_DegreeList 显示学历列表
		private void Get_DegreeList()
		{
			// Each degree item shows cnName and carries Mid as its value, appended in Orderid
			// order.
			string sql="Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			SqlDataReader rawData=database.ReaderRows(sql);
			while (rawData.Read())
				ddl_Degree.Items.Add(new ListItem(rawData["cnName"].ToString(),rawData["Mid"].ToString()));
			rawData.Close();
		}
		#endregion
	}
}
