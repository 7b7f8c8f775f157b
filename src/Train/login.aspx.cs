/*
 * Signs a user in to the training area. The first request only reads the site settings and may
 * stop with the closed-site text. On submit, the password is hashed with MD5, and the account is
 * looked up by username and hash. On a match, the login statistics are updated, four session
 * values are written, and the browser is redirected. On failure, a script alert sends the user
 * back.
 */
namespace DranoVio.Train {
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.Security;

	/// <summary>
	///		Login 的摘要说明。
	/// </summary>
	public class Login : System.Web.UI.Page {
		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.ImageButton ibn_Submit;

		DranoVio.Components.Publics		cls_Publics 		= new DranoVio.Components.Publics();
		DranoVio.Components.Database		cls_Database		= new DranoVio.Components.Database();
		DranoVio.Components.TrainDB		cls_Train			= new DranoVio.Components.TrainDB();

		/// <summary>
		/// Public and set only by fn_WebConfig; both stay null when no parameter reader is
		/// returned.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e) {
			if(!this.Page.IsPostBack) {
				fn_WebConfig();
			}
		}

		private void fn_WebConfig() {
			int Sysid  = 0;
			DranoVio.Components.Systems Systems = new DranoVio.Components.Systems();
			SqlDataReader drPara = Systems.System_Parameter_Title(Sysid.ToString());
			if(drPara != null) {
				//判断网站是否关闭
				if(drPara["WebState"].ToString()=="False") {
					// Response.End stops the request, so a closed site shows only CloseInfo.
					Response.Write(drPara["CloseInfo"].ToString());drPara.Close();Response.End();
				}
				this.pub_WebName         		= drPara["WebName"].ToString();
				this.pub_WebDomain       		= drPara["WebDomain"].ToString();
				drPara.Close();
			}
		}

		protected void ibn_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
			string strSql;
			string strUsername	= cls_Publics.ReplaceString(txt_Username.Text.ToString());		//解析用户名
			string strPassword	= cls_Publics.ReplaceString(txt_Password.Text.ToString());		//解析密码
			string strLoginIp	= cls_Publics.ReplaceString(Request.UserHostAddress.ToString()); //获取客户IP

			// FormsAuthentication returns the MD5 hash as uppercase hex, so the stored Password
			// must use that same text form. The comparison below is case-sensitive.
			strPassword		= FormsAuthentication.HashPasswordForStoringInConfigFile(strPassword.ToString(),"MD5");
			string RedirectUrl,Traid,Setting,BeginDate,EndDate;
			SqlDataReader drAdmin = cls_Train.Train_Account_Login(strUsername,strPassword);
			if (drAdmin.Read()) {
				// Compares the stored hash again after the lookup, so a row is accepted only when
				// its Password text equals the computed hash exactly.
				if (strPassword == drAdmin["Password"].ToString()) {
					Traid				= drAdmin["Traid"].ToString();
					Setting				= drAdmin["UserSetting"].ToString();
					BeginDate			= drAdmin["BeginDate"].ToString();
					EndDate				= drAdmin["EndDate"].ToString();
					//更新管理员登陆记录
					System.Net.IPAddress ipClient;
					// Stores the address only if it parses as an IP address, in its normalised
					// form. Otherwise ClientIp is set to an empty string.
					string strClientIp	= System.Net.IPAddress.TryParse(Request.UserHostAddress, out ipClient) ? ipClient.ToString() : "";
					strSql		        = "Update [bst_Train_Account] Set LoginDate=Getdate(),LoginNum=LoginNum+1,ClientIp='" + strClientIp + "'"
								        + " Where Traid=" + Traid;
					cls_Database.UpdateData(strSql);
					
					//写入管理员权限Session
					Session["Traid"]	= Traid;
					Session["traUsername"]	= strUsername;
					Session["traSetting"]   = Setting;

					//写入学习期限Session
					if(Convert.ToDateTime(BeginDate) <= System.DateTime.Now && Convert.ToDateTime(EndDate) >= System.DateTime.Now) {
						Session["traTerm"]  = "1";
					}else {
						Session["traTerm"]  = "0";
					}
					
					//取直接跳转路径
					if(Request.Params["Prevurl"]!=null && DranoVio.Components.Publics.IsLocalUrl(Request.Params["Prevurl"].ToString())) {
						RedirectUrl		= Request.Params["Prevurl"].ToString();
					}else {
						RedirectUrl		= "UserCenter.aspx";
					}
					// The reader is closed before the redirect because Response.Redirect ends the
					// request.
					drAdmin.Close();
					Response.Redirect(RedirectUrl);								//返回后台首页
				}else {
					drAdmin.Close();
					Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");return;
				}
				drAdmin.Close();
			}else {
				drAdmin.Close();
				Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
			}
		}		




	}
}
