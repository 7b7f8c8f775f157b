/*
 * Login box for training accounts. On the first load it shows the user panel or the form,
 * depending on Traid and traUsername in session. A click checks the MD5 hash through TrainDB, then
 * updates the account's login date, login count and client IP with a SQL string built here. It
 * stores id, name, UserSetting and a traTerm validity flag in session and reloads the page.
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
	///		Login_Train 的摘要说明。
	/// </summary>
	public  class Login_Train : UserControl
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
			// Both keys must be set; only traUsername is shown.
			if (Session["Traid"]!=null && Session["traUsername"]!=null)
			{
				this.pan_UserInfo.Visible = true;
				this.pan_UserLogin.Visible = false;
				lbl_Username.Text = Session["traUsername"].ToString();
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

		private static string SqlText(string value)
		{
			// Doubling single quotes lets a value sit inside a T-SQL string literal: a'b becomes
			// a''b, and null becomes an empty string.
			return value==null ? "" : value.Replace("'","''");
		}

		protected void ibn_Login_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string sql, id,UserName, Password, traSetting,BeginDate, EndDate,ClientIp;
			Publics		  pub=new Publics();
			TrainDB	  trainDB = new TrainDB();
			Database	  database=new Database();
			UserName=pub.ReplaceString(this.txt_Username.Text.ToString());
			Password=pub.ReplaceString(this.txt_Password.Text.ToString());
			// The uppercase hex MD5 digest is both the lookup key and the value compared with the
			// stored Password.
			Password=System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(),"MD5");
			ClientIp=Request.UserHostAddress.ToString();
			SqlDataReader rs;
			rs=trainDB.Train_Account_Login(UserName,Password);
			// Response.Redirect throws ThreadAbortException on success, and this finally still
			// closes the reader.
			try
			{
			if (rs.Read() == true)
			{
				if (Password==rs["Password"].ToString())
				{
					id=rs["Traid"].ToString();
					traSetting=rs["UserSetting"].ToString();
					BeginDate=rs["BeginDate"].ToString();
					EndDate=rs["EndDate"].ToString();
					// Getdate() stamps server time and LoginNum is incremented in place. The
					// statement matches both Traid, which is taken from the database row, and the
					// quoted username.
					sql="Update [bst_Train_Account] Set LoginDate=Getdate(),LoginNum=LoginNum+1,ClientIp='"+SqlText(ClientIp)+"' Where Traid="+id+" And Username='"+SqlText(UserName)+"'";
					database.UpdateData(sql);
					Session["Traid"]=id;
					Session["traUsername"]=UserName;
					Session["traSetting"]=traSetting;
					// The window is inclusive at both ends; an EndDate of yesterday gives "0".
					// Empty dates throw FormatException.
					if(Convert.ToDateTime(BeginDate)<=DateTime.Now &&Convert.ToDateTime( EndDate)>=DateTime.Now) 
						Session["traTerm"]="1";
					else
						Session["traTerm"]="0";
					// Redirecting to the bare path yields a non-postback load, which shows the
					// signed-in panel.
					Response.Redirect(Request.CurrentExecutionFilePath.ToString()); 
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
