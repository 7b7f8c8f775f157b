/*
 * Logs a campus user out on the first request by clearing the Camid and camUsername session keys.
 * It then redirects to Prevurl when IsLocalUrl accepts it, otherwise to ../Campus/.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.Campus
{
	public class Logout : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Session["Camid"]=null;
				Session["camUsername"]=null;

				string strPrevUrl;
				if(Request.Params["Prevurl"]!=null && IsLocalUrl(Request.Params["Prevurl"].ToString()))
					strPrevUrl = Request.Params["Prevurl"].ToString();
				else
					strPrevUrl="../Campus/";
				Response.Redirect(strPrevUrl);
			}
		}

		private static bool IsLocalUrl(string url)
		{
			// Control characters are checked before Trim, which would otherwise strip some of them
			// from the ends.
			foreach(char c in url)
			{
				if(char.IsControl(c))
					return false;
			}
			string trimmed = url.Trim();
			if(trimmed.StartsWith("//") || trimmed.StartsWith("/\\") || trimmed.StartsWith("\\"))
				return false;
			int end = trimmed.IndexOfAny(new char[]{'/','\\','?','#'});
			string head = end<0 ? trimmed : trimmed.Substring(0,end);
			return head.IndexOf(':')<0;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调了用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion	
	}
}
