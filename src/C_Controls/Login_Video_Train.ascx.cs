/*
 * Shows a login box for Train accounts, choosing the signed-in panel or the form from Traid and
 * traUsername in session on the first load. The click handler hashes the typed password and checks
 * it against the row from TrainDB. On a match it copies the needed columns, closes the reader and
 * runs an UPDATE built here through Database.UpdateData. It then sets Traid, traUsername,
 * traSetting and traTerm in session and redirects to the same URL, so the next GET shows the
 * signed-in panel.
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
	public class Login_Video_Train : System.Web.UI.UserControl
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
			if (!this.Page.IsPostBack)
				Load_Info();
		}
		/// <summary>
		/// 控制显示
		/// </summary>
		private void Load_Info()
		{
			//如若登陆成功，则改变样式
			if (Session["Traid"] != null && Session["traUsername"] != null)
			{
				pan_UserInfo.Visible = true;
				pan_UserLogin.Visible = false;
				lbl_Username.Text = Session["traUsername"].ToString();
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
			string sqlCmd;
			string varTraid;
			string varUsername;
			string varPassword;
			string varClientIp;
			Publics publics = new Publics();
			TrainDB trainDB = new TrainDB();
			Database database = new Database();
			
			//替换方法
			varUsername = publics.ReplaceString(txt_Username.Text.ToString());
			// Both inputs pass through ReplaceString first, and the password is then hashed to the
			// MD5 hex form stored in the Password column.
			varPassword = publics.ReplaceString(txt_Password.Text.ToString());
			varPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(varPassword.ToString(), "MD5");

			varClientIp = Request.UserHostAddress.ToString();
			// 查询用户
			SqlDataReader dr;
			// No empty-input check comes before the query. The reader is closed by hand on each
			// branch.
			dr = trainDB.Train_Account_Login(varUsername, varPassword);
			if (dr.Read()) 
			{
				if (varPassword == dr["Password"].ToString()) 
				{
					varTraid = dr["Traid"].ToString();

					// 取得用户信息
					string varUserSetting = dr["UserSetting"].ToString();
					string varBeginDate = dr["BeginDate"].ToString();
					string varEndDate = dr["EndDate"].ToString();
					// Every column needed later is copied into locals first, so the reader can be
					// closed before the update runs.
					dr.Close();

					// Single quotes in the client IP and username are doubled so each value stays
					// inside its SQL string literal. Traid goes through Convert.ToInt32, so a
					// non-numeric id throws before the update. The statement sets LoginDate to the
					// server's Getdate() and adds one to LoginNum.
					sqlCmd = "Update [bst_Train_Account] Set LoginDate=Getdate(),LoginNum=LoginNum+1,ClientIp='" + varClientIp.Replace("'", "''") + "'" + 
						" Where Traid=" + Convert.ToInt32(varTraid) + " And Username='"+varUsername.Replace("'", "''")+"'";
					database.UpdateData(sqlCmd);

					// 设置Session值
					Session["Traid"] = varTraid;
					Session["traUsername"] = varUsername;
					Session["traSetting"] = varUserSetting;
					// traTerm is "1" only while now lies within BeginDate..EndDate, both ends
					// inclusive. For example, a range that began last week and ends next week
					// gives "1", and one ending yesterday gives "0". An empty date string makes
					// Convert.ToDateTime throw.
					if(Convert.ToDateTime(varBeginDate)<=DateTime.Now && Convert.ToDateTime(varEndDate)>=DateTime.Now)
						Session["traTerm"] = "1";
					else 
						Session["traTerm"] = "0";

					// The redirect ends the response, so the close after this branch runs only
					// when the branch does not complete.
					Response.Redirect(Request.RawUrl); //返回一个更新访问状态后的URL
				}
				else
				{
					// On a hash mismatch the alert is written, the reader is closed and the
					// handler returns.
					Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
					dr.Close();
					return;
				}
				dr.Close();
			}
			else
			{
				Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
				dr.Close();
			}
		}
	}
}
