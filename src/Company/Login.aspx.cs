/*
 * Authenticates a company member. A first load only reads the site parameter row, and shows the
 * closure text and ends the request if the site is marked closed. On submit, the inputs are
 * cleaned with ReplaceString and the password is MD5-hashed and compared with the stored value. On
 * a match, the last-login record is updated, Comid, comUsername, comSetting and comTerm are put in
 * the session, and the user is redirected to Prevurl or UserCenter.aspx.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Login 的摘要说明。
	/// </summary>
	public class Login : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.ImageButton ibn_Submit;

		public string pub_WebName;
		public string pub_WebDomain;

		Publics bll_Pub = new Publics();					//前台公共方法类
		CompanyDB bll_Com = new CompanyDB();						//企业会员操作类

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
			{
				Param_WebTitle();
			}
		}

		/// <summary>
		/// 网站信息
		/// </summary>
		private void Param_WebTitle()
		{
			int SubID = 0;
			DranoVio.Components.Systems bll_Sys = new DranoVio.Components.Systems();
			SqlDataReader dr;

			//网站信息
			dr = bll_Sys.System_Parameter_Title(SubID.ToString());
			if (dr != null)
			{
				if (dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
					
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				
				dr.Close();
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

		#region 会员登录
		/// <summary>
		/// Accepts only a non-empty URL with no control characters or backslashes and no leading
		/// "//". It must also resolve against the current request to http or https on the same
		/// host, compared case-insensitively. "UserCenter.aspx" and "/Company/" pass, while an
		/// absolute URL naming another host fails.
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

		protected void ibn_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string comid,Setting,SDate,EDate,prevurl;
			string Username		= bll_Pub.ReplaceString(txt_Username.Text.ToString());
			string Password		= bll_Pub.ReplaceString(txt_Password.Text.ToString());
			string UserHostIP	= bll_Pub.ReplaceString(Request.UserHostAddress.ToString());
			// HashPasswordForStoringInConfigFile returns uppercase hex, and the comparison below
			// is ordinal, so stored hashes must use the same form.
			Password =  FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(), "MD5");

			// The reader is read once and closed in the finally block on every path, including the
			// early return and Redirect.
			SqlDataReader dr = bll_Com.Company_Account_Login(Username,Password);
			try
			{
			if (dr.Read())
			{
				if (Password == dr["Password"].ToString())
				{					
					comid			= dr["Comid"].ToString();
					Setting			= dr["UserSetting"].ToString();
					SDate			= dr["BeginDate"].ToString();
					EDate			= dr["EndDate"].ToString();
					//更新会员最后登录记录
					bll_Com.Company_Account_LoginUpdate(Convert.ToInt32(comid),Username,UserHostIP);

					Session["Comid"]= comid;
					Session["comUsername"]= Username;
					// comTerm becomes "1" only when now lies between BeginDate and EndDate
					// inclusive. Convert.ToDateTime throws if either stored value is not a
					// parsable date.
					Session["comSetting"]= Setting;
					//会员使用期
					if (Convert.ToDateTime(SDate) <= DateTime.Now && Convert.ToDateTime(EDate) >= DateTime.Now)
						Session["comTerm"]="1";			//会员未到期
					else
						Session["comTerm"]="0";			//会员暂停或到期
					
					// Prevurl may come from the query string, form, cookies or server variables. A
					// value that fails IsLocalUrl falls back to UserCenter.aspx.
					if (Request.Params["Prevurl"] != null && IsLocalUrl(Request.Params["Prevurl"].ToString()))
					{
						prevurl = Request.Params["Prevurl"].ToString();
					}
					else
					{
						prevurl = "UserCenter.aspx";
					}

					// Redirect ends the response, so the Close call after this block is not
					// reached, and the finally block closes the reader instead.
					Response.Redirect(prevurl);
				}
				else
				{
					Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
					return;
				}
				
				dr.Close();
			}
			else
			{
				Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
			}
			}
			finally
			{
				dr.Close();
			}
		}
		#endregion
	}
}
