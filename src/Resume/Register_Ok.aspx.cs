/*
 * Confirms registration. On first load it requires both session keys, redirecting to login
 * otherwise, then reads the site name or shows the closing notice if the site is off.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;


namespace DranoVio.Resume
{
	/// <summary>
	///		Register_Ok 的摘要说明。
	/// </summary>
	public class Register_Ok : System.Web.UI.Page
	{
		public string pub_WebName;
		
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
			{
				// The login check runs first because its redirect ends the request before settings
				// are read.
				IsLogin_Person();
				System_Parameter_Title();
			}
		}

		#region 登录验证
		private void IsLogin_Person()
		{
			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

		#region 网站参数
		private void System_Parameter_Title()
		{
			int pub_Logtype=0;
			Systems sys_data=new Systems();
			SqlDataReader sr=sys_data.System_Parameter_Title(pub_Logtype.ToString());
			if(sr != null)
			{
				if(sr["WebState"].ToString()=="False")
				{
					Response.Write(sr["CloseInfo"].ToString());
					sr.Close();
					Response.End();
				}
				pub_WebName=sr["WebName"].ToString();
				sr.Close();
			}
		}
		#endregion
	}
}
