/*
 * Shows either a company login form or, once signed in, the company user's name, and carries out
 * the company account login. On a first GET, Page_Load calls LoadUser, which picks the panel from
 * the Comid and comUsername session entries. ibn_Login_Click checks the entered name and password
 * through CompanyDB, records the login, fills the session and redirects to the same URL, so the
 * next GET runs LoadUser again and shows the user panel.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Controls
{
	/// <summary>
	///		Login_Video_Company 的摘要说明。
	/// </summary>
	public  class Login_Video_Company : UserControl
	{
		protected System.Web.UI.WebControls.Panel pan_UserInfo;
		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.ImageButton ibn_Login;
		protected System.Web.UI.WebControls.Panel pan_UserLogin;
		protected System.Web.UI.WebControls.Label lbl_Username;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack) LoadUser();
		}
		#region 登录结果
		/// <summary>
		/// Both session entries must be present to show the user panel; if either is missing, the
		/// login panel is shown.
		/// </summary>
		private void	LoadUser()
		{
			if (Session["Comid"]!=null && Session["comUsername"]!=null)
			{
				this.pan_UserInfo.Visible = true;
				this.pan_UserLogin.Visible = false;
				lbl_Username.Text = Session["comUsername"].ToString();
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
			string id,UserName, Password, comSetting,BeginDate, EndDate,ClientIp;
			Publics		  pub=new Publics();
			CompanyDB	  companyDB = new CompanyDB();
			UserName=pub.ReplaceString(this.txt_Username.Text.ToString());
			Password=pub.ReplaceString(this.txt_Password.Text.ToString());
			// The stored Password column is compared with this value, so it must hold the same
			// uppercase hexadecimal MD5 string, 32 characters long.
			Password=System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(),"MD5");
			ClientIp=Request.UserHostAddress.ToString();
			// This tests the raw text boxes; if either is empty, no database call is made.
			if(txt_Username.Text.ToString()==""||txt_Password.Text.ToString()=="")
			{
				Response.Write("<script>alert('请输入用户名和密码！');history.back(-1);</script>");
			}else
			{
				SqlDataReader rs;
				rs=companyDB.Company_Account_Login(UserName,Password);
				if (rs.Read() == true)
				{
					// The string comparison is case-sensitive, so a stored hash in lowercase hex
					// never matches.
					if (Password==rs["Password"].ToString())
					{
						id=rs["Comid"].ToString();
						comSetting=rs["UserSetting"].ToString();
						BeginDate=rs["BeginDate"].ToString();
						EndDate=rs["EndDate"].ToString();
						// The reader is closed once the four values are copied out, before the
						// update call and the redirect.
						rs.Close();
						companyDB.Company_Account_LoginUpdate(Convert.ToInt32(id),UserName,ClientIp);
						Session["Comid"]=id;
						Session["comUsername"]=UserName;
						Session["comSetting"]=comSetting;
						// comTerm is "1" only while the current time lies within BeginDate to
						// EndDate, with both ends counting as inside.
						if(Convert.ToDateTime(BeginDate)<=DateTime.Now &&Convert.ToDateTime( EndDate)>=DateTime.Now) 
							Session["comTerm"]="1";
						else
							Session["comTerm"]="0";
						// Redirect ends the response by throwing ThreadAbortException, so no code
						// after it in this branch runs.
						Response.Redirect(Request.RawUrl); 
					}
					else
					{
						rs.Close();
						Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
						return;
					}
					rs.Close();
				}
				else
				{
					rs.Close();
					Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
				}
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
