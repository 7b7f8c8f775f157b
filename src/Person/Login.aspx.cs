/*
 * Signs a personal user in when the image button is clicked. The username and password pass
 * through pub.ReplaceString, and the password is MD5-hashed and compared with the Password column
 * of the account row. A match records the login with the client IP and fills the Perid and
 * perUsername session keys that the other personal pages check. When the forum flag is "1", the
 * user is also signed in to the forum. The user is then sent to Prevurl if IsLocalUrl accepts it,
 * otherwise to UserCenter.aspx.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.Person
{
	/// <summary>
	/// 个人用户登录页。
	/// </summary>
	public class Login : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.ImageButton img_Login;
		/// <summary>
		/// Site name from Page_BBS, written out by the markup.
		/// </summary>
		public string pub_WebName;

		//声明类库
		Systems dll					= new Systems();

		#region 登陆处理过程

		//数据库登陆
		protected void img_Login_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			//实例化公共类
			Publics pub				= new Publics();			
			PersonDB pdb			= new PersonDB();		

			//防止SQL注入=过滤特殊字符
			string userName			= pub.ReplaceString(this.txt_Username.Text.ToString());
			string passWord			= pub.ReplaceString(this.txt_Password.Text.ToString());
			//处理密码转换成MD5加密的格式
			passWord				= System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(passWord.ToString(), "MD5");//默认vb md5格式相同
			//获取IP
			string txt_HloginIP		= Request.UserHostAddress.ToString();

			//调用函数：个人用户-登录
			SqlDataReader Rows		= pdb.Person_Account_Login(userName,passWord);
			
			if(Rows.Read())
			{			
				// Plain string comparison with the upper-case hex digest from
				// HashPasswordForStoringInConfigFile, so the stored value must be in exactly that
				// form.
				if (passWord == Rows["Password"].ToString())
				{
					//记录个人ID，个人
					string txt_Perid	= Rows["Perid"].ToString();
					pdb.Person_Account_LoginUpdate(System.Convert.ToInt32(txt_Perid),userName,txt_HloginIP);
					
					Session["Perid"]	= txt_Perid;
					Session["perUsername"] = userName;
					//论坛整合登陆处理					
					string rPage	= "0";
					string pBbsFlag	= dll.System_Parameter_BbsFlag(rPage.ToString());
					if (pBbsFlag == "1")
					{
						Discuz_User dct = new Discuz_User();
						// The forum receives the filtered plain-text password, not the MD5 hash.
						dct.Login(userName,pub.ReplaceString(this.txt_Password.Text.ToString()),false);//论坛用户（使用论坛API模块）-登录
					}
					//处理返回
					string returnUrl;
					// Prevurl is used only when IsLocalUrl accepts it as a relative URL.
					if (Request.Params["Prevurl"] != null && IsLocalUrl(Request.Params["Prevurl"].ToString()))
						returnUrl=Request.Params["Prevurl"].ToString();  
					else
					{
						returnUrl="UserCenter.aspx"; 
					}
								
					Rows.Close();
					Response.Redirect(returnUrl);
				}
				else
				{
					// A wrong password and an unknown user get the same alert, and the browser is
					// sent back one page.
					Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
					Rows.Close();
					return;
				}
				Rows.Close();
			}	
			else
			{
				Rows.Close();
				Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
			}
		}

		#endregion 结束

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

		#region 函数：获取站点参数，站点关闭时输出关闭信息
		private void Page_BBS()
		{
			int rPage				= 0;
			SqlDataReader Rows		= dll.System_Parameter_Title(rPage.ToString());
			if (Rows!=null)
			{
				if (Rows["WebState"].ToString()=="False")
				{
					Response.Write(Rows["CloseInfo"].ToString());
					Rows.Close();
					Response.End();
				}
				//seo增加
				pub_WebName				= Rows["WebName"].ToString();
				Rows.Close();
			}
		}						
		#endregion
		/// <summary>
		/// Postbacks skip the site-parameter check; only the first GET runs it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				//调用函数
				Page_BBS();
			}
		}
	}
}
