/*
 * Shows either a panel with the signed-in username or a login form, depending on the Comid and
 * comUsername session keys. On login, the username and password go through Publics.ReplaceString,
 * and the password is hashed to MD5. Empty text boxes are rejected before any lookup. CompanyDB
 * then finds the account and records the login. After that, the Comid, comUsername, comSetting and
 * comTerm session keys are set, and the page redirects to itself. Failures write a script that
 * alerts the user and steps back in browser history.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.Controls
{
	/// <summary>
	///		Login_Campus_Company 的摘要说明。
	/// </summary>
	public class Login_Campus_Company : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Panel pan_UserInfo;
		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.ImageButton ibn_Login;
		protected System.Web.UI.WebControls.Panel pan_UserLogin;
		protected System.Web.UI.WebControls.Label lbl_Username;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!Page.IsPostBack)
				this.get_Login_Infomation();
		}

		private void get_Login_Infomation()
		{
			// Both keys must be present, and the login handler sets them together; if either is
			// missing, the login form is shown.
			if(Session["Comid"]!=null && Session["comUsername"]!=null)
			{
				pan_UserInfo.Visible=true;
				pan_UserLogin.Visible=false;
				lbl_Username.Text=Session["comUsername"].ToString();
			}
			else
			{
				pan_UserInfo.Visible=false;
				pan_UserLogin.Visible=true;
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		protected void ibn_Login_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string strComid="";
			string strUsername="";
			string strPassword="";
			string strClientIp="";
			string strSetting="";
			string strBeginDate="";
			string strEndDate="";

			Publics pub=new Publics();
			CompanyDB coma=new DranoVio.Components.CompanyDB();

			strUsername=pub.ReplaceString(txt_Username.Text.ToString());
			strPassword=pub.ReplaceString(txt_Password.Text.ToString());
			strPassword=FormsAuthentication.HashPasswordForStoringInConfigFile(strPassword.ToString(),"MD5");
			strClientIp=Request.UserHostAddress.ToString();

			// This check reads the raw text boxes rather than strPassword. An empty password still
			// hashes to a non-empty digest, so testing strPassword would never catch it.
			if(txt_Username.Text.ToString()=="" || txt_Password.Text.ToString()=="")
			{
				Response.Write("<script>alert('请输入用户名和密码！');history.back(-1);</script>");
			}
			else
			{ 
				SqlDataReader sdr=coma.Company_Account_Login(strUsername,strPassword);
			    
				if(sdr.Read()==true)
				{
					// Even when the lookup returns a row, the hash is checked again here with
					// case-sensitive string equality against the stored uppercase MD5 digest.
					if(strPassword==sdr["Password"].ToString())
					{
						strComid=sdr["Comid"].ToString();
						strSetting=sdr["UserSetting"].ToString();
						strBeginDate=sdr["BeginDate"].ToString();
						strEndDate=sdr["EndDate"].ToString();
						sdr.Close();

						// Comid goes through Convert.ToInt32 before the update, so a non-numeric
						// value throws before any session key is set.
						coma.Company_Account_LoginUpdate(Convert.ToInt32(strComid),strUsername,strClientIp);

						Session["Comid"]=strComid;
						Session["comUsername"]=strUsername;
						Session["comSetting"]=strSetting;

						// comTerm is "1" only when the current time lies within BeginDate to
						// EndDate inclusive. For example, an EndDate of yesterday gives "0". An
						// empty date column makes Convert.ToDateTime throw.
						if(Convert.ToDateTime(strBeginDate)<=System.DateTime.Now && Convert.ToDateTime(strEndDate)>=System.DateTime.Now)
							Session["comTerm"]="1";
						else
							Session["comTerm"]="0";

						// Redirecting to the page's own path reloads it as a fresh GET request, so
						// Page_Load then shows the user panel.
						Response.Redirect(Request.CurrentExecutionFilePath.ToString());
					}
					else
					{
						sdr.Close();
						// A wrong password and an unknown username produce the same alert, and
						// this branch sets no session key.
						Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
						return;
					}
					sdr.Close();	
				}
				else
				{
					sdr.Close();
					Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
					return;
				}
			}
		}
	}
}
