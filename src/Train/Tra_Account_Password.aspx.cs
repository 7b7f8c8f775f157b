/*
 * Lets a signed-in trainee change their account password. On the first load, Check_Train sends a
 * visitor with no Traid or traUsername session value to the login page. Check_State then reads the
 * site parameters and stops the page with the closing message if the site is switched off. On
 * submit, the old and new passwords go through the same ReplaceString and MD5 steps. The old hash
 * must match a login row for the session's user before the new hash is written.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient; 
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using DranoVio.Components;

namespace DranoVio.Train
{
	public class Tra_Account_Password : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.TextBox txt_oldPassword;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_oldPassword;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Password;
		protected System.Web.UI.WebControls.TextBox txt_Password2;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password2;
		protected System.Web.UI.WebControls.CompareValidator cvr_Password2;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;

		private DranoVio.Components.Publics Pub_Class = new DranoVio.Components.Publics();
		private DranoVio.Components.TrainDB traClass = new DranoVio.Components.TrainDB();
		private DranoVio.Components.Database Da_Class = new DranoVio.Components.Database();
			

		/// <summary>
		/// The checks run only on the first GET; a postback relies on btn_Submit_Click repeating
		/// the session test itself.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (! Page.IsPostBack)
			{
				Check_Train();
				Check_State();
			}
		}

		//检查是否登录学员中心
		private void Check_Train()
		{
			// Response.Redirect with one argument ends the response, so later code never reads the
			// missing session values.
			if (Session["Traid"] == null || Session["traUsername"] == null)
				Response.Redirect("../Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
		}

		//检查系统参数
		private void Check_State()
		{
			// Parameter set 0 is requested as the string "0".
			int Flag = 0;

			DranoVio.Components.Systems sysClass = new DranoVio.Components.Systems();
			SqlDataReader sysSR = sysClass.System_Parameter_Title(Flag.ToString());
			
			if (sysSR != null)
			{
				// A false bit column formats as "False", so this matches a disabled site.
				// Response.End stops the request before the pub_ fields are filled.
				if (sysSR["WebState"].ToString() == "False")
				{
					Response.Write(sysSR["CloseInfo"].ToString());
					sysSR.Close();
					Response.End();
				}

				pub_WebName = sysSR["WebName"].ToString();
				pub_WebDomain = sysSR["WebDomain"].ToString();
				
				sysSR.Close();
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


		
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			#region 判断是否重新登录
			// Checked again because the session can expire between showing the form and posting
			// it.
			if (Session["Traid"] == null || Session["traUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			#endregion
			
			#region 参数定义
			string TSql;

			string Traid = Session["Traid"].ToString();
			string Username = Session["traUsername"].ToString();
			#endregion

			#region 数据参数
			string oldPassword = Pub_Class.ReplaceString(txt_oldPassword.Text.ToString());//防止非法字符
			// Both values are hashed the same way, so the login check and the stored value compare
			// like with like.
			oldPassword = FormsAuthentication.HashPasswordForStoringInConfigFile(oldPassword, "MD5");

			string Password = Pub_Class.ReplaceString(txt_Password.Text.ToString());//防止非法字符
			Password = FormsAuthentication.HashPasswordForStoringInConfigFile(Password, "MD5");
			#endregion
			
			#region 登录验证
			// A readable row means the username plus the old hash matched; no row means the old
			// password was wrong.
			SqlDataReader loginSR = traClass.Train_Account_Login(Username.ToString(), oldPassword.ToString());
			
			if (loginSR.Read())
			{
				#region 修改数据
				// Limited by both Traid and Username from the session, so only the signed-in
				// account's row is changed.
				TSql = "Update [bst_Train_Account] Set Password='" + Password.ToString() + "' Where Traid='" + Traid.ToString() + "' And Username='" + Username.ToString() + "'";

				Da_Class.UpdateData(TSql);

				loginSR.Close();
			
				// The script alerts and then reloads the page as a fresh GET, which runs Page_Load
				// again and clears the form.
				Response.Write("<script>alert('密码修改成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "';</script>");
				#endregion

			}
			else
			{
                loginSR.Close();
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 旧密码不正确！";
			}
			#endregion
		}
	}
}
