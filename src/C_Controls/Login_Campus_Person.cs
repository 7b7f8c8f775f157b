/*
 * Shows a personal login form, or the logged-in name when the session already holds a person
 * account. On login, the cleaned password is MD5-hashed and checked against the row from
 * PersonDB.Person_Account_Login. A match records the login, stores the id and name in session, and
 * signs the user into the forum as well when the forum flag is on. The page is then reloaded.
 * Failures write a script alert that sends the browser back.
 */
namespace DranoVio.C_Controls
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.Security ; 
	using DranoVio.Components;
	
	/// <summary>
	///		Login_Campus_Person 的摘要说明。
	/// </summary>
	public class Login_Campus_Person : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Panel pan_UserInfo;
		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.ImageButton ibn_Login;
		protected System.Web.UI.WebControls.Panel pan_UserLogin;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.ValidationSummary vas_Login;
		protected System.Web.UI.WebControls.Label lbl_Username;

		private void Page_Load(object sender, System.EventArgs e)
		{  
			if(!this.Page.IsPostBack)
			{
				// Runs only on the first request; the redirect after a successful login starts a
				// new request, so the panels are chosen again.
				InitializeLogin();
			}
		}

		#region 帐户登录
		private void InitializeLogin()
		{
			// Both Perid and perUsername must be present; ibn_Login_Click sets both.
			if((Session["Perid"]!= null)&&(Session["perUsername"]!= null))
			{
				pan_UserInfo.Visible=true;
				pan_UserLogin.Visible=false;
				
				lbl_Username.Text=Session["perUsername"].ToString();
			}
			else
			{
				pan_UserInfo.Visible=false;
				pan_UserLogin.Visible=true;
			}
		}
		#endregion

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
		
		protected void ibn_Login_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string Username,Password,Perid,strClientIP;
			
			Publics bll =new Publics();
			PersonDB person =new PersonDB();
			Systems sysTools=new Systems();
			
			Username = bll.ReplaceString(this.txt_Username.Text.ToString());
			Password = bll.ReplaceString(this.txt_Password.Text.ToString());
			//对登录密码进行md5加密
			Password = FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(),"MD5");
			//取登录IP
			strClientIP=Request.UserHostAddress.ToString();
		
			SqlDataReader dr;
			// The hashed password is sent to the lookup and compared again below with a
			// case-sensitive ==, so the stored value must be the same uppercase hex string.
			dr = person.Person_Account_Login(Username,Password);
			if (dr.Read())
			{
				if(Password==dr["Password"].ToString())
				{
					Perid=dr["Perid"].ToString();
					dr.Close();
					
					//更新登录次数
					person.Person_Account_LoginUpdate(Convert.ToInt32(Perid),Username,strClientIP);
					
					Session["Perid"]=Perid;
					// Unlike the campus and company logins, no setting or term flag is stored for
					// a person.
					Session["perUsername"]=Username;	

					//判断论坛是否开启
					string BbsFlag=sysTools.System_Parameter_BbsFlag("0");
					// Forum sign-in happens only when the flag read with argument "0" is exactly
					// "1".
					if(BbsFlag=="1")
					{
						//论坛整合登录
						Discuz_User disUser=new Discuz_User();
						// The forum login gets the cleaned plain-text password, not the MD5 hash
						// used for the account check.
						disUser.Login(Username,bll.ReplaceString(txt_Password.Text.ToString()),false);
					}
					// Reloads the current path as a new request so the user panel shows.
					Response.Redirect(Request.CurrentExecutionFilePath.ToString());
				}
				else
				{
					dr.Close();
					// Script alert plus history.back returns the user to the login form.
					Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
					return ;
				}
				dr.Close();
			}
			else
			{
				dr.Close();
				Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
			}
		}
	}
}
