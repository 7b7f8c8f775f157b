/*
 * Shows either a panel with the signed-in username or a login form, depending on the Camid and
 * camUsername session keys. On login, the username and password go through Publics.ReplaceString,
 * and the password is hashed to MD5. CampusDB then looks up the account. On a match, the account
 * row's login date, count and client IP are updated through Database. Next the Camid, camUsername,
 * camSetting and camTerm session keys are set, and the page redirects to itself. Any failure
 * writes a script that alerts the user and steps back in browser history.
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
	///		Login_Campus 的摘要说明。
	/// </summary>
	public class Login_Campus : System.Web.UI.UserControl
	{
		#region     ************ 变量声明以及属性********************************

		protected System.Web.UI.WebControls.Panel pan_UserInfo;
		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.ImageButton ibn_Login;
		protected System.Web.UI.WebControls.Panel pan_UserLogin;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.ValidationSummary vas_Login;
		protected System.Web.UI.WebControls.Label lbl_Username;
		#endregion ***********************************************************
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
			if(Session["Camid"]!=null && Session["camUsername"]!=null)
			{
				pan_UserInfo.Visible=true;
				pan_UserLogin.Visible=false;
				lbl_Username.Text=Session["camUsername"].ToString();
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
			string strSql="";
			string strCamid="";
			string strUsername="";
			string strPassword="";
			string strClientIp="";
			string strSetting="";
			string strBeginDate="";
			string strEndDate="";

			Publics pub=new Publics();
			CampusDB camc=new DranoVio.Components.CampusDB();
			Database dab=new DranoVio.Components.Database();

			strUsername=pub.ReplaceString(txt_Username.Text.ToString());
			strPassword=pub.ReplaceString(txt_Password.Text.ToString());
			// The result is the uppercase hex MD5 digest, so the Password column must hold the
			// same form for the comparison below to match.
			strPassword=FormsAuthentication.HashPasswordForStoringInConfigFile(strPassword.ToString(),"MD5");
			strClientIp=Request.UserHostAddress.ToString();

			SqlDataReader sdr=camc.Campus_Account_Login(strUsername,strPassword);

			if(sdr.Read()==true)
			{
				// Even when the lookup returns a row, the hash is checked again here with
				// case-sensitive string equality.
				if(strPassword==sdr["Password"].ToString())
				{
					strCamid=sdr["Camid"].ToString();
					strSetting=sdr["UserSetting"].ToString();
					strBeginDate=sdr["BeginDate"].ToString();
					strEndDate=sdr["EndDate"].ToString();
					sdr.Close();

					// Camid goes through Convert.ToInt32, so a non-numeric value throws before any
					// session key is set. Quotes in the IP and username are doubled before they
					// are placed in the SQL text.
					strSql=@"Update [bst_Campus_Account] Set LoginDate=Getdate(),LoginNum=LoginNum+1,ClientIp='"+strClientIp.Replace("'","''")+"' Where Camid="+Convert.ToInt32(strCamid).ToString()+" And Username='"+strUsername.Replace("'","''")+"'";
					dab.UpdateData(strSql);

					Session["Camid"]=strCamid;
					Session["camUsername"]=strUsername;
					Session["camSetting"]=strSetting;
					
					// camTerm is "1" only when the current time lies within BeginDate to EndDate
					// inclusive. For example, a BeginDate of yesterday and an EndDate of tomorrow
					// give "1", while an EndDate of yesterday gives "0". An empty date column
					// makes Convert.ToDateTime throw.
					if(Convert.ToDateTime(strBeginDate)<=System.DateTime.Now && Convert.ToDateTime(strEndDate)>=System.DateTime.Now)
						Session["camTerm"]="1";
					else
						Session["camTerm"]="0";
                    
					// Redirecting to the page's own path reloads it as a fresh GET request, so
					// Page_Load then shows the user panel.
					Response.Redirect(Request.CurrentExecutionFilePath.ToString());
				}
				else
				{
					sdr.Close();
					// A wrong password and an unknown username produce the same alert, and this
					// branch sets no session key.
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
