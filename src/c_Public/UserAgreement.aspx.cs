/*
 * Shows the registration agreement, loading the site name and domain from the system parameter
 * record on the first request, or stopping with the closure text when the site is marked closed.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

using Discuz.Config;
using Discuz.Forum;

namespace DranoVio.c_Public
{
	/// <summary>
	/// 用户注册条款
	/// </summary>
	public class UserAgreement : System.Web.UI.Page
	{
		/// <summary>
		/// Set only on the first request when a record is returned; otherwise left null.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    

			this.Load += new System.EventHandler(this.UserAgreement_Load);
		}
		#endregion

		private void UserAgreement_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
				Data_ShowResume();
			
		}
		private void Data_ShowResume()
		{           
			int intID=0;
			
			//读取系统参数
			Systems systems=new Systems();
			// Key 0 is passed as a string; a null reader skips everything below.
			SqlDataReader dr =systems.System_Parameter_Title(intID.ToString());
			if(dr !=null)
			{
				//系统定义
				if(dr["WebState"].ToString()=="False")
				{
					// The reader is closed before Response.End stops the page.
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();                
				dr.Close();
			}    
		}        
	
	}
}
