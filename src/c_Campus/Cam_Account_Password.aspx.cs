/*
 * Lets a logged-in campus account holder change its password. Page_Load requires a Subid in
 * session, then on the first request checks the login session and loads the site settings, ending
 * the response with the closing notice if the site is switched off. On submit, btn_Submit_Click
 * hashes the old and new passwords the same way, confirms the old hash through
 * CampusDB.Campus_Account_Login, and only then writes the new hash for the session's Camid and
 * Username.
 */
namespace DranoVio.c_Campus
{
	using System;
	using System.Data.SqlClient;	
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using DranoVio.Components;

	/// <summary>
	///		Summary description for Cam_Account_Password.
	/// </summary>
	public class Cam_Account_Password : Page
	{
		protected TextBox txt_oldPassword;
		protected RequiredFieldValidator rfv_oldPassword;
		protected TextBox txt_Password;
		protected RequiredFieldValidator rfv_Password;
		protected RegularExpressionValidator rev_Password;
		protected TextBox txt_Password2;
		protected RequiredFieldValidator rfv_Password2;
		protected CompareValidator cvr_Password2;
		protected Button btn_Submit;
		protected Label lbl_Error;

		/// <summary>
		/// Filled by WebSite_Parameter on the first request only, so on postbacks these stay unset.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;
		
		Publics bll_Public = new Publics();
		CampusDB bll_Campus = new CampusDB();
		Database data_conn = new Database();

		#region 页面加载及初始化
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    this.Load += new System.EventHandler(this.Page_Load);
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();	
				if (!Page.IsPostBack) 
				{
					PresentPage_Verify();
					WebSite_Parameter();
				}
			}
		}
		//验证页面
		private void PresentPage_Verify()
		{		
			if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("../c_Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		//参数
		private void WebSite_Parameter()
		{
			DranoVio.Components.Systems bllParameter = new DranoVio.Components.Systems();
			SqlDataReader dr = bllParameter.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				// When the site is switched off, the stored closing notice becomes the whole
				// response, and Response.End stops the page before the fields below are set.
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End() ;
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();				
				dr.Close();
			}
		}
		#endregion

		#region 按钮事件
		//操作
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// The submit runs on a postback, where PresentPage_Verify is skipped, so the handler
			// repeats the session check itself.
			if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string strSql;
			string Camid = Session["Camid"].ToString();
			string Username = Session["camUsername"].ToString();
			//数据
			string oldPassword = bll_Public.ReplaceString(txt_oldPassword.Text.ToString());
			// The old password gets the same ReplaceString cleaning and MD5 hashing as the new
			// one, so it can be compared with the stored hash through Campus_Account_Login.
			oldPassword = FormsAuthentication.HashPasswordForStoringInConfigFile(oldPassword, "MD5");
			string Password = bll_Public.ReplaceString(txt_Password.Text.ToString());
			Password = FormsAuthentication.HashPasswordForStoringInConfigFile(Password, "MD5");
			//判断旧密码
			SqlDataReader dr = bll_Campus.Campus_Account_Login(Username, oldPassword);
			// A row means the name and old hash matched. The update is then keyed on both Camid
			// and Username from session.
			if (dr.Read())
			{
				strSql = "Update [bst_Campus_Account] Set Password='" + Password.ToString() + "' Where Camid='" + Camid.ToString() + "' And Username='" + Username.ToString() + "'";
				data_conn.UpdateData(strSql);
				dr.Close(); 
				// The script shows a success alert and reloads the page at its own path.
				Response.Write("<script>alert('密码修改成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "';</script>");
			}
			else
			{
				dr.Close();
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 旧密码不正确！";
			}
		}
		#endregion

	}
}
