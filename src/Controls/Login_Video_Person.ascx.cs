/*
 * Shows either a personal login form or, once signed in, the user's name, and logs personal
 * accounts in. On a first GET, Page_Load calls LoadUser, which picks the panel from the Perid and
 * perUsername session entries. ibn_Login_Click checks the hashed password through PersonDB,
 * records the login and stores the session entries. When the system's forum flag is "1", it also
 * logs the user into the forum, then redirects to the same URL so LoadUser runs again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;
using Discuz.Entity;
using Discuz.Forum;
using Discuz.Common;

namespace DranoVio.Controls
{
	/// <summary>
	///		Login_Video_Person 的摘要说明。
	/// </summary>
	public  class Login_Video_Person : UserControl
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
			if(!Page.IsPostBack) LoadUser();
		}
		#region 登录结果
		private void	LoadUser()
		{
			if (Session["Perid"]!=null && Session["perUsername"]!=null)
			{
				this.pan_UserInfo.Visible = true;
				this.pan_UserLogin.Visible = false;
				lbl_Username.Text = Session["perUsername"].ToString();
			}
			else
			{
				this.pan_UserInfo.Visible = false;
				this.pan_UserLogin.Visible = true;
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

		#region 登录

		protected void ibn_Login_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string id,UserName, Password, ClientIp;
			Publics		  pub=new Publics();
			PersonDB	  personDB = new PersonDB();
			Systems  sys=new Systems();
			UserName=pub.ReplaceString(this.txt_Username.Text.ToString());
			Password=pub.ReplaceString(this.txt_Password.Text.ToString());
			// The stored Password column must hold the same uppercase hexadecimal MD5 form for the
			// check below to match.
			Password=System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(),"MD5");
			ClientIp=Request.UserHostAddress.ToString();
			SqlDataReader rs;
			// The reader is fetched before the try, so the finally block closes it whether the
			// method returns, writes an alert or redirects.
			rs=personDB.Person_Account_Login(UserName,Password);
			try
			{
			if (rs.Read() == true)
			{
				if (Password==rs["Password"].ToString())
				{
					id=rs["Perid"].ToString();
					personDB.Person_Account_LoginUpdate(Convert.ToInt32(id),UserName,ClientIp);
					Session["Perid"]=id;
					Session["perUsername"]=UserName;
					// Only the value "1" turns on the second login into the forum; any other value
					// skips it.
					string bbsflag=sys.System_Parameter_BbsFlag("0");
					if(bbsflag=="1")
					{
						Discuz_User bbsuser=new Discuz_User();
						// The text box value is cleaned again here, because Password now holds the
						// hash and the forum login is given the unhashed password.
						bbsuser.Login(UserName,pub.ReplaceString(this.txt_Password.Text.ToString()),false);
					}
					// Redirect throws ThreadAbortException to end the response; the finally block
					// still closes the reader.
					Response.Redirect(Request.RawUrl); 
				}
				else
				{
					Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
					return;
				}
				rs.Close();
			}
			else
			{
				Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
			}
			}
			finally
			{
				rs.Close();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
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
