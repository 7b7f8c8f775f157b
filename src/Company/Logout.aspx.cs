/*
 * Signs a company member out on a first load by clearing the Comid and comUsername session keys.
 * It then redirects to a Prevurl that passes IsLocalUrl, or otherwise to the company home folder.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Logout 的摘要说明。
	/// </summary>
	public class Logout : System.Web.UI.Page
	{

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
			{
				Session["Comid"]			 = null;
				Session["comUsername"]		 = null;
				//退出登陆,返回页面
				string prevurl;
				if (Request.Params["Prevurl"] != null && IsLocalUrl(Request.Params["Prevurl"].ToString()))
				{
					prevurl = Request.Params["Prevurl"].ToString();
				}
				else
				{
					prevurl = "../Company/";
				}
			
				Response.Redirect(prevurl);
			}
		}

		/// <summary>
		/// Same rule as the login page: the URL must be non-empty, contain no control characters or
		/// backslashes, not start with "//", and resolve to http or https on the request's own
		/// host.
		/// </summary>
		private bool IsLocalUrl(string url)
		{
			if (url == null || url.Length == 0) return false;
			for (int i = 0; i < url.Length; i++)
			{
				if (url[i] < ' ' || url[i] == '\\') return false;
			}
			if (url.StartsWith("//")) return false;
			Uri target;
			if (!Uri.TryCreate(Request.Url, url, out target)) return false;
			return (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
				&& string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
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
	}
}
