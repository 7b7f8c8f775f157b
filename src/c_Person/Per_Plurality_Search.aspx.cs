/*
 * Prepares the search form for plurality records. After the Subid and login checks and the site
 * title lookup, a first GET fills the job-type and work-place dropdowns, each read from a data
 * reader in Orderid order. Postbacks do not reload these lists.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DranoVio.c_Person
{
	/// <summary>
	/// Per_Plurality_Search 的摘要说明。
	/// </summary>
	public class Per_Plurality_Search : Page
	{
		DranoVio.Components.Publics bll = new DranoVio.Components.Publics();
		DranoVio.Components.Database db = new DranoVio.Components.Database();
		public string pub_WebName;
		public string pub_Subid;
		protected DropDownList ddl_JobType;
		protected DropDownList ddl_PublishDate;
		protected TextBox txt_Key;
		protected DropDownList ddl_WorkPlace;

		private void Page_Load(Object sender, System.EventArgs e) 
		{
			// Redirect ends the request, so Subid is non-null on the next line.
			if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
			pub_Subid=Session["Subid"].ToString();
			if(!Page.IsPostBack)
			{
				check_login();
				Title_Select_Model();
				sel_JobType();
				sel_WorkPlace();
			}
		}
		private void check_login()
		{
			if(Session["Perid"]==null || Session["perUsername"]==null)Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}
		/// <summary>
		/// Writes CloseInfo and ends the response when WebState is "False"; otherwise stores
		/// WebName. A null reader leaves pub_WebName unset.
		/// </summary>
		private void Title_Select_Model()
		{
			DranoVio.Components.Systems prj = new DranoVio.Components.Systems();
			System.Data.SqlClient.SqlDataReader registerReader = prj.System_Parameter_Title(pub_Subid);
			if( registerReader!=null)    
			{
				if(registerReader["WebState"].ToString()=="False")
				{
					Response.Write(registerReader["CloseInfo"].ToString());
					registerReader.Close();
					Response.End();
				}
				pub_WebName=registerReader["WebName"].ToString();
				registerReader.Close();		
			}
		}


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

		#region 读取招聘模式
		private void sel_JobType()
		{			
			// Each item shows cnName and uses Mid as its value; the reader is closed once the loop
			// has read every row.
			string p_Sql="Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
			SqlDataReader Dr_List= db.ReaderRows(p_Sql);
			while(Dr_List.Read())
				ddl_JobType.Items.Add(new ListItem(Dr_List["cnName"].ToString(), Dr_List["Mid"].ToString()));
			Dr_List.Close();
		}
		#endregion

		#region 工作地点
		private void sel_WorkPlace()
		{			
			// Only top-level places (Parentid 0) with a Pid above 1000 are offered, each shown by
			// cnPlaceName with Pid as its value.
			string p_Sql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader Dr_List= db.ReaderRows(p_Sql);
			while(Dr_List.Read())
				ddl_WorkPlace.Items.Add(new ListItem(Dr_List["cnPlaceName"].ToString(), Dr_List["Pid"].ToString()));
			Dr_List.Close();
		}
		#endregion		
	}
}
