/*
 * Lets a logged-in company account change its password. Every request needs a Subid in session,
 * and that value goes into pub_Subid first. A first visit then checks the login session and reads
 * the site settings. On submit, the old and new passwords are each cleaned with ReplaceString and
 * hashed with MD5. The old hash is checked through Company_Account_Login, and the new hash is
 * written to bst_Company_Account.
 */
namespace DranoVio.c_Company
{
	using System;
	using System.Web.Security;
#region Componets...
	using DranoVio.Components; 
#endregion

	public class Com_Account_Password : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by Read_System on the first visit only, so these stay empty on postbacks.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Redirect ends the request, so a missing Subid means nothing below runs.
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					// The login check comes first so a logged-out visitor is redirected before the
					// site settings are queried.
					Member_Validate();
					Read_System();
				}
			}
		}

		/// <summary>
		/// 会员验证
		/// </summary>
		private void Member_Validate()
		{
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
		}

		/// <summary>
		/// 读取系统参数
		/// </summary>
		private void Read_System()
		{
			Systems bll = new Systems();
			System.Data.SqlClient.SqlDataReader dr = bll.System_Parameter_Title(pub_Subid);
			if (dr!=null)
			{
				// Columns are read without calling Read here. When the site is switched off, the
				// closing message becomes the whole response and Response.End stops the request,
				// so the close just before it is the only one reached on that path.
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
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
			string strSql;
			string strComid;
			string strUsername;
			string old_Password;
			string new_Password;
			Publics dobll = new Publics();
			DranoVio.Components.CompanyDB dsbll = new DranoVio.Components.CompanyDB();
			DranoVio.Components.Database usbll = new DranoVio.Components.Database();
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			// The validators have run by now, and a failed one, such as a mismatched confirmation,
			// leaves the form as it was.
			if (!Page.IsValid)
				return;
			strComid = Session["Comid"].ToString();
			strUsername = Session["comUsername"].ToString();
			old_Password = dobll.ReplaceString(txt_oldPassword.Text.ToString());
			// The old password goes through the same cleaning and hashing as the new one, so it
			// only matches if the stored hash was made from the same cleaned text.
			old_Password = FormsAuthentication.HashPasswordForStoringInConfigFile(old_Password,"MD5");
			new_Password = dobll.ReplaceString(txt_Password.Text.ToString());
			new_Password = FormsAuthentication.HashPasswordForStoringInConfigFile(new_Password,"MD5");
			System.Data.SqlClient.SqlDataReader dr = dsbll.Company_Account_Login(strUsername,old_Password);
			// A row back means this username and old hash matched, and the update that follows is
			// keyed on both Comid and Username from session.
			if (dr.Read())
			{
				strSql = "Update [bst_Company_Account] Set Password='"+new_Password+"' Where Comid='"+strComid.Replace("'","''")+"' And Username='"+strUsername.Replace("'","''")+"'";
				usbll.UpdateData(strSql);
				dr.Close();
				Response.Write("<script>alert('密码修改成功！');location.href='Com_Account_Password.aspx';</script>");
			}
			else
			{
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 旧密码不正确！";
				dr.Close();
				return;
			}
		}
	}
}
