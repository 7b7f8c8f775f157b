/*
 * Signs a campus user out on a non-postback request by clearing Camid and camUsername from
 * session, then redirects. The camSetting and camTerm values set at login remain in session.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Campus
{
	public class Logout : System.Web.UI.Page
	{

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				Session["Camid"] = null;
				Session["camUsername"] = null;

				string PrevUrl;
				// Only a Prevurl accepted by IsLocalUrl is followed; anything else goes to
				// ../c_Campus/.
				if (Request.Params["Prevurl"]!=null && DranoVio.Components.Publics.IsLocalUrl(Request.Params["Prevurl"].ToString()))
					PrevUrl = Request.Params["Prevurl"].ToString();
				else
					PrevUrl = "../c_Campus/";

				Response.Redirect (PrevUrl);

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
	}

}
