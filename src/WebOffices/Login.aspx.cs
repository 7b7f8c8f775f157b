/*
 * Back-office login page. A first load fills pub_WebName and pub_WebDomain from system parameter
 * 0. The login button compares the typed check code with the CheckCode cookie, looks up the user,
 * compares MD5 hashes and requires Flag "1". Each outcome after the check code is logged with its
 * own status through offices.Security_Log_Add. Success stores SuperName, SuperCode and SuperSet in
 * the session, which admin pages such as Job_User read, and redirects to Index.aspx. A failure
 * writes an alert script that sends the browser back.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Login : Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		protected TextBox txt_Username;
		protected RequiredFieldValidator rfv_Username;
		protected TextBox txt_Password;
		protected RequiredFieldValidator rfv_Password;
		protected TextBox txt_CheckCode;
		protected RequiredFieldValidator rfv_CheclCode;
		protected ImageButton ibn_Login;
		protected ValidationSummary vas_Login;

		Publics publics = new Publics();            
		Offices offices = new Offices();   
		public Login(){}
		void Page_Load(object sender, System.EventArgs e)
		{if (!Page.IsPostBack){LoadSiteTitle();}
		}
		void LoadSiteTitle()                              
		{int paramId = 0;Systems systems = new Systems();
		 SqlDataReader reader = systems.System_Parameter_Title(paramId.ToString());
		 // A null reader leaves both fields null.
		 if (reader != null)
		   {pub_WebName = reader["WebName"].ToString();pub_WebDomain = reader["WebDomain"].ToString();reader.Close();}
		}
		protected override void OnInit(EventArgs e)
		{InitializeComponent();base.OnInit(e);}
		private void InitializeComponent()
		{this.Load += new System.EventHandler(Page_Load);}
		protected void ibn_Login_Click(object sender, ImageClickEventArgs e)
		{string username = publics.ReplaceString(txt_Username.Text.ToString());
		 string password = publics.ReplaceString(txt_Password.Text.ToString());
		 string checkCode = publics.ReplaceString(txt_CheckCode.Text.ToString());
		 string ip = Request.UserHostAddress.ToString();
		 string osType = publics.Public_OsType();
		 // The typed password is hashed before comparison, so the stored Password value must be in
		 // the same hashed form.
		 password = FormsAuthentication.HashPasswordForStoringInConfigFile(password.ToString(),"MD5");
		 // A missing cookie or a mismatch fails before any user lookup or log entry.
		 if ((Request.Cookies["CheckCode"] == null)||(checkCode != Request.Cookies["CheckCode"].Value.ToString()))
		   {Response.Write("<script>alert('登录失败！验证码不正确');history.back(-1);</script>");}
		 else
		   {SqlDataReader reader = offices.Security_Manage_Login(username);string logCode;
			if (reader.Read())
			  {if (password == reader["Password"].ToString())
				 {if (reader["Flag"].ToString() == "1")
					{logCode = offices.Security_Log_Add(username,"0","",osType,ip);
					 offices.Security_Manage_LoginUpdate(username,logCode,ip);
					 Session["SuperName"] = username;Session["SuperCode"] = logCode;Session["SuperSet"] = reader["Setting"].ToString();
					 reader.Close();
					 Response.Redirect("Index.aspx");
					}
				  else
					{logCode = offices.Security_Log_Add(username,"3","",osType,ip);
					 Response.Write("<script>alert('登录失败！该用户已被屏蔽...');history.back(-1);</script>");
					}
				 }
			   else
				 {logCode = offices.Security_Log_Add(username,"2","",osType,ip);
				  Response.Write("<script>alert('登录失败！用户名或密码错误..');history.back(-1);</script>");
				 }
			  }
			else
			  {logCode = offices.Security_Log_Add(username,"1","",osType,ip);
			   Response.Write("<script>alert('登录失败！用户名或密码错误...');history.back(-1);</script>");
			  }
			// Reached on the failure branches; on success Response.Redirect has already ended the
			// request.
			reader.Close();
		   }
		}
	}
}
