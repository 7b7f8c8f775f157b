/*
 * Signs a personal user out on the first GET by clearing the Perid and perUsername session keys.
 * When the forum flag is "1" and a Username parameter is present, that filtered name is also
 * signed out of the forum. The browser then goes to Prevurl if IsLocalUrl accepts it, otherwise to
 * ../Person/.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.Person
{
	/// <summary>
	/// 个人用户退出页。
	/// </summary>
	public class Logout : System.Web.UI.Page
	{
		public string pub_Subid;

		//声明类库
		Publics pub					= new Publics();
		Systems dll					= new Systems();
		
    
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				string rPage		="0";
				// Only these two keys are cleared; other session values remain.
				Session["Perid"]	= null;	
				Session["perUsername"]		= null;	
				string pBbsFlag		= dll.System_Parameter_BbsFlag(rPage.ToString());
				if (pBbsFlag == "1" && Request.Params["Username"] != null)
				{
					string username		= pub.ReplaceString(Request.Params["Username"].ToString());
					Discuz_User dct		= new Discuz_User();
					dct.Logout(username);//论坛用户（使用论坛API模块）-登出
				}
				string returnUrl;
				
				if (Request.Params["Prevurl"] != null && IsLocalUrl(Request.Params["Prevurl"].ToString()))
					returnUrl=Request.Params["Prevurl"].ToString();   
				else
				{	 
					returnUrl="../Person/";			
				}			
				Response.Redirect(returnUrl);		
                       
			}
              
		}

		/// <summary>
		/// Same relative-URL check as in Login: no surrounding whitespace or control characters, no
		/// //, /\ or \ prefix, and the value must parse as a relative Uri.
		/// </summary>
		private static bool IsLocalUrl(string url)
		{
			if (url == null || url.Length == 0 || url.Trim() != url)
				return false;
			foreach (char c in url)
			{
				if (char.IsControl(c))
					return false;
			}
			if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
				return false;
			Uri uri;
			return Uri.TryCreate(url, UriKind.Relative, out uri);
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
