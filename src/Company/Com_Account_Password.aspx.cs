/*
 * Lets a logged-in company account change its password. First load only checks the session and the
 * site's open state. Submit re-checks the session and runs the page validators. It then hashes the
 * old and new passwords with MD5 through FormsAuthentication and checks the old hash with
 * Company_Account_Login. If that check finds a row, the new hash is written to bst_Company_Account
 * for the session's Comid and Username.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.Company
{
	public class Com_Account_Password : System.Web.UI.Page
	{
		public string pub_WebName;   //网站名称
		public string pub_WebDomain; //网站域名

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
			if(!Page.IsPostBack)
			{
				check_Session();
				basedata();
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


		#region 初始化数据
		/// <summary>
		/// 检查是否登录
		/// </summary>
		private void check_Session()
		{	
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
		}
		/// <summary>
		/// 取出基本参数
		/// </summary>
		private void basedata()
		{
			// As on the profile page: when WebState is "False", the close message is written and
			// the response ends.
			int Paraid=0;
			Systems Param=new Systems();
			System.Data.SqlClient.SqlDataReader dr=Param.System_Parameter_Title(Paraid.ToString());
			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
			}
		}
		#endregion

		//修改登录密码处理过程
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{	
			string strSql;

			Publics ClassPublic=new Publics();
			CompanyDB ClassCompany=new CompanyDB();
			Database ClassDataBase=new Database();
			
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			
			// Runs the required, regex and compare validators on the server, so a mismatched or
			// malformed new password returns here with no change.
			Page.Validate();
			if(!Page.IsValid)
			{
				return;
			}

			string Comid=Session["Comid"].ToString();
			string Username=Session["comUsername"].ToString();
			string oldPassword=ClassPublic.ReplaceString(txt_oldPassword.Text.ToString());
			// Old and new passwords both go through ReplaceString before MD5, so the old one
			// matches only a stored hash made by the same two steps. The result is an uppercase
			// hex string.
			string MoldPassword =  FormsAuthentication.HashPasswordForStoringInConfigFile(oldPassword, "MD5");
			string Password=ClassPublic.ReplaceString(txt_Password.Text.ToString());
			string MPassword =  FormsAuthentication.HashPasswordForStoringInConfigFile(Password, "MD5");
			
			// The old-password check looks up by Username only, while the update below matches
			// both Comid and Username.
			System.Data.SqlClient.SqlDataReader dr=ClassCompany.Company_Account_Login(Username,MoldPassword);
			if(dr.Read())
			{
				strSql="Update [bst_Company_Account] Set Password='"+MPassword+"' Where Comid='"+Comid+"' And Username='"+Username+"'";
				ClassDataBase.UpdateData(strSql);
				dr.Close();
				// The alert then reloads this page so the fields start empty.
				Response.Write("<script>alert('密码修改成功！');location.href='Com_Account_Password.aspx';</script>");
			}
			else
			{
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 旧密码不正确！";
				dr.Close();
			}
		}
	}
}
