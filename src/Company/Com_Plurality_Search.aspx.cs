/*
 * Prepares a logged-in company's job search form. On first load it checks the session, reads site
 * settings and fills the job-type and work-place lists; a postback does nothing here.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace DranoVio.Company
{
	public class Com_Plurality_Search : System.Web.UI.Page
	{
		public	string			pub_WebName,pub_WebDomain;
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.TextBox txt_Key;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		DranoVio.Components.Database sysdb = new DranoVio.Components.Database();

		/// <summary>
		/// All work happens on the first, non-postback load, and a missing login redirects before
		/// any site settings or lists are read.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.IsPostBack)
			{
				Test();//验证登录
				Get_Site_Info();	//站点初始化
				Load_JobType();
				Load_WorkPlace();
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

		#region 载入职位类型
		/// <summary>
		/// Appends job types in Orderid order, with cnName as the text and Mid as the value.
		/// </summary>
		private void Load_JobType()
		{
			string sqlJobType="Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
			SqlDataReader dr_JobType=sysdb.ReaderRows(sqlJobType);
			while(dr_JobType.Read()){ ddl_JobType.Items.Add(new ListItem(dr_JobType["cnName"].ToString(),dr_JobType["Mid"].ToString()));}
			dr_JobType.Close();
		}
		#endregion

		#region 载入工作地点
		/// <summary>
		/// Lists only top-level places whose Pid is above 1000, so these choices can be narrower
		/// than the full top-level list bound on the publish and update pages.
		/// </summary>
		private void Load_WorkPlace()
		{
			string sqlWorkArea="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr_WorkArea=sysdb.ReaderRows(sqlWorkArea);
			while(dr_WorkArea.Read())
			{ ddl_WorkPlace.Items.Add(new ListItem(dr_WorkArea["cnPlaceName"].ToString(),dr_WorkArea["Pid"].ToString()));}
			dr_WorkArea.Close();
		}
		#endregion

		#region 获得登录状态
		/// <summary>
		/// A missing Comid or comUsername sends the user to Login.aspx with this page as Prevurl;
		/// the redirect ends the request.
		/// </summary>
		private void Test()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());//未登录返回用户登陆
		}
		#endregion
		#region 站点基本参数
		/// <summary>
		/// Reads site 0's settings: a WebState of "False" writes CloseInfo and ends the response,
		/// and otherwise the name and domain go into the public fields.
		/// </summary>
		void Get_Site_Info()
		{
			int pub_intSite = 0;
			DranoVio.Components.Systems sysObj = new DranoVio.Components.Systems();
			SqlDataReader sysRead = sysObj.System_Parameter_Title(pub_intSite.ToString());
			if(sysRead!=null)
			{
				if(sysRead["WebState"].ToString()=="False")	{Response.Write(sysRead["CloseInfo"].ToString());sysRead.Close();Response.End();}
				pub_WebName		= sysRead["WebName"].ToString();
				pub_WebDomain	= sysRead["WebDomain"].ToString();
				sysRead.Close();
			}
		}
		#endregion
	}
}
