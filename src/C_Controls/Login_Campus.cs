/*
 * Shows a campus login form, or the logged-in name when the session already holds a campus
 * account. On login, both inputs go through Publics.ReplaceString and the password is MD5-hashed.
 * It is then checked against the row returned by CampusDB.Campus_Account_Login. A match updates
 * the account's login count and client IP, stores id, name, setting and a term flag in session,
 * and reloads the page. Any failure writes a script alert that sends the browser back.
 */
namespace DranoVio.C_Controls
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.Security ; 
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	/// <summary>
	///		Login_Campus 的摘要说明。
	/// </summary>
	public class Login_Campus : System.Web.UI.UserControl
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
				// The panel choice is made only on the first request; after a successful login the
				// redirect starts a new request, so the choice is made again.
				InitializeLogin();
			}
		}

		#region 帐户登录
		private void InitializeLogin()
		{
			// Both Camid and camUsername must be set; ibn_Login_Click writes both keys.
			if((Session["Camid"]!= null)&&(Session["camUsername"]!= null))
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
			string strSql,Username,Password,cam_Id,cam_Setting,strClientIP,cam_BeginDate,cam_EndDate;
			
			Publics bll =new Publics();
			CampusDB camp =new CampusDB();
			Database data=new Database();
			
			Username = bll.ReplaceString(this.txt_Username.Text.ToString());
			Password = bll.ReplaceString(this.txt_Password.Text.ToString());

			//对登录密码进行md5加密
			Password = FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(),"MD5");

			//取登录IP
			strClientIP=Request.UserHostAddress.ToString();
		
			// The hash goes to the lookup and is compared again below with the Password column
			// using a case-sensitive ==, so the stored value must match the uppercase hex string
			// the hash call returns.
			SqlDataReader dr;
			dr = camp.Campus_Account_Login(Username,Password);
			if (dr.Read())
			{
				if(Password==dr["Password"].ToString())
				{
					cam_Id=dr["Camid"].ToString();
					cam_Setting=dr["UserSetting"].ToString();
					cam_BeginDate=dr["BeginDate"].ToString();
					cam_EndDate=dr["EndDate"].ToString();
					dr.Close();
					
					//更新登录次数
					strSql="Update [bst_Campus_Account] Set LoginDate=Getdate(),LoginNum=LoginNum+1,ClientIp='"+strClientIP.Replace("'","''")+"' Where Camid="+Convert.ToInt32(cam_Id)+" And Username='"+Username.Replace("'","''")+"'";
					// Single quotes in the IP and username are doubled to keep the SQL string
					// literals intact; Convert.ToInt32 throws if Camid is not numeric.
					data.UpdateData(strSql);
					
					Session["Camid"]=cam_Id;
					Session["camUsername"]=Username;
					// camTerm below is "1" only when now falls between BeginDate and EndDate, both
					// ends included, and "0" otherwise; for example, a term that ended yesterday
					// gives "0". Dates that cannot be parsed throw.
					Session["camSetting"]=cam_Setting;
					//判断是否过期
					if(Convert.ToDateTime(cam_BeginDate)<=DateTime.Now && Convert.ToDateTime(cam_EndDate)>=DateTime.Now)
						Session["camTerm"]="1";
					else
						Session["camTerm"]="0";
					
					// Redirecting to the current path reloads the page as a new request, so
					// Page_Load shows the user panel.
					Response.Redirect(Request.CurrentExecutionFilePath.ToString());
				}
				else
				{
					// Failure output is a script alert followed by history.back, returning the
					// user to the form.
					Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
					dr.Close();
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
