/*
 * Shows an error message chosen by the Param query value; the list pages send users who lack the
 * required menu code here with Param=9001.
 */
using System;
using System.Data.SqlTypes;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Caching;
using System.Web.Mail;
using DranoVio.Components;
namespace DranoVio.WebOffices
{
	///<summary>
	///Error 的摘要说明。
	///</summary>
	public class Error : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Error;
		public Error()
		{}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				PageData();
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
		
		///<summary>
		///设计器支持所需的方法 - 不要使用代码编辑器修改
		///此方法的内容。
		///</summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		//加载
		private void PageData()
		{
			// A missing Param becomes an empty string, which matches no case.
			string Param="";
			if(Request.Params["Param"]!=null) Param=Request.Params["Param"].ToString();

			// Only 9001 (no permission for this function) and 9002 (requested information not
			// found) set lbl_Error; any other value leaves its text as it was.
			switch(Param)
			{
				case "9001":
					lbl_Error.Text="您的帐号没有权限操作该功能";
					break;
				case "9002":										
					lbl_Error.Text="没有找到您指定信息";
					break;
			}
		}


	}
}
