/*
 * Shows a company login box as a user control. On the first, non-postback load it shows either the
 * signed-in panel with the session username or the login form. The image button's handler checks
 * the typed credentials through CompanyDB and records the login. On success it fills the session
 * and redirects to the same URL, so the next GET request reruns Load_Info and swaps the panels.
 */
namespace DranoVio.C_Controls
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.Security;
	
	using DranoVio.Components;
	
	/// <summary>
	///		Login 的摘要说明。
	/// </summary>
	public class Login_Video_Company : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Panel pan_UserInfo;
		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.ImageButton ibn_Login;
		protected System.Web.UI.WebControls.Panel pan_UserLogin;
		protected System.Web.UI.WebControls.Label lbl_Username;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.Page.IsPostBack)
				Load_Info();
		}
		/// <summary>
		/// 控制显示
		/// </summary>
		private void Load_Info()
		{
			//如若登陆成功，则改变样式
			if (Session["Comid"] != null && Session["comUsername"] != null)
			{
				// Both Comid and comUsername must be in session. If only one of them is set, the
				// login form is shown.
				pan_UserInfo.Visible = true;
				pan_UserLogin.Visible = false;
				lbl_Username.Text = Session["comUsername"].ToString();
			}
			//否则为初始化状态
			else
			{
				pan_UserInfo.Visible = false;
				pan_UserLogin.Visible = true;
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
			// 初始化变量
			string varComid;
			string varUsername;
			string varPassword;
			string varClientIp;
			Publics publics = new Publics();
			CompanyDB companyDB = new CompanyDB();
			
			// Both inputs pass through Publics.ReplaceString. The password is then turned into the
			// MD5 hex string that is passed to the query and compared with the Password column.
			varUsername = publics.ReplaceString(txt_Username.Text.ToString());
			varPassword = publics.ReplaceString(txt_Password.Text.ToString());
			varPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(varPassword.ToString(), "MD5");
			varClientIp = Request.UserHostAddress.ToString();
			// This empty check reads the raw text boxes, so the earlier hashing does not affect
			// it.
			if (txt_Username.Text.ToString()=="" || txt_Password.Text.ToString()=="")
			{
				Response.Write("<script>alert('请输入用户名和密码！');history.back(-1);</script>");
			}
			else
			{
				// 查询用户
				SqlDataReader dr;
				// The finally block closes the reader on every path out of this try. That includes
				// the ThreadAbortException that Response.Redirect raises.
				dr = companyDB.Company_Account_Login(varUsername, varPassword);
				try
				{
				if (dr.Read())
				{
					// The row's Password column must equal the hashed input exactly. A row with
					// another hash gets the same failure alert as a missing user.
					if (varPassword == dr["Password"].ToString())
					{
						varComid = dr["Comid"].ToString();
						// 取得用户信息
						string varUserSetting = dr["UserSetting"].ToString();
						string varBeginDate = dr["BeginDate"].ToString();
						string varEndDate = dr["EndDate"].ToString();

						// 更新登录参数
						companyDB.Company_Account_LoginUpdate(Convert.ToInt32(varComid), varUsername, varClientIp);
					
						// 设置Session值
						Session["Comid"] = varComid;
						Session["comUsername"] = varUsername;
						Session["comSetting"] = varUserSetting;
						// comTerm is "1" only while now lies within BeginDate..EndDate, both ends
						// inclusive. For example, a range that began yesterday and ends tomorrow
						// gives "1", and one that ended an hour ago gives "0". A NULL date reads
						// as an empty string, and Convert.ToDateTime throws on it.
						if(Convert.ToDateTime(varBeginDate)<=DateTime.Now && Convert.ToDateTime(varEndDate)>=DateTime.Now)
							Session["comTerm"] = "1";
						else 
							Session["comTerm"] = "0";
                        // Redirecting to the raw URL turns the postback into a plain GET, so
                        // Load_Info shows the signed-in panel.
                        Response.Redirect(Request.RawUrl); //返回一个更新访问状态后的URL
					}
					else
					{
						// The alert script sends the browser back one history entry to the form.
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
		}
	}
}
