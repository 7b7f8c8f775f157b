/*
 * Page whose code only guards access: a request with no Subid in the session is redirected to
 * Login.aspx, otherwise the Subid is kept in pub_Subid.
 */
namespace DranoVio.c_WOffices.Menu
{
	using System;
	using System.Web; 
	using System.Web.Security;
	using System.Web.UI; 
	using System.Web.UI.WebControls; 
	using System.Web.UI.WebControls.WebParts;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components		;
	using Discuz.Common				;
	using FreeTextBoxControls		;
	using Discuz.Forum				;
	using Discuz.Config				;
	using Discuz.Entity;
	using System.Data.SqlClient;

	/// <summary>
	/// Left5 的摘要说明。
	/// </summary>
	public class Left5 : System.Web.UI.Page
	{
		public string pub_Subid;
		#region 页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null) {Response.Redirect("Login.aspx");}
			// Runs only when Subid exists, because Response.Redirect ends the response first.
			pub_Subid=Session["Subid"].ToString();
		}
		#endregion

		#region Web Form 设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load to Load; without it the session check never runs.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 Web 窗体设计器所必需的。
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
	}
}
