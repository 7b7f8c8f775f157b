/*
 * Lets a logged-in person change their password after proving the old one. On the first GET the
 * page only checks the session and loads the site name or closed-site notice. On submit, both
 * passwords are cleaned with ReplaceString and MD5-hashed, and the old hash is checked through
 * Person_Account_Login. Only on a match is the new hash written, and the forum account is then
 * updated too when the forum flag is "1". A wrong old password leaves the stored one unchanged and
 * shows an error in lbl_Error.
 */
using System;
using System.Web.Security;
using System.Data.SqlClient;

namespace DranoVio.Person
{
	public class Per_Account_Password : System.Web.UI.Page
	{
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

		/// <summary>
		/// Filled only by Set_Page_Title, for the markup to render.
		/// </summary>
		public string pub_WebName;

		Components.Publics cmsPublic = new Components.Publics();
		Components.PersonDB cmsPersonDB = new Components.PersonDB();
		Components.Database cmsPublicDB = new Components.Database();
		Components.Systems cmsSystemDB=new Components.Systems();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Verify_Login();			//验证会员登录

				Set_Page_Title();		//设置网站名称
			}
		}

		//验证会员登录
		private void Verify_Login()
		{
			if(Session["Perid"]==null||Session["perUsername"]==null) 
				Response.Redirect("../Person/Login.aspx?Prevurl=Per_Account_Password.aspx");
		}

		//设置网站名称
		private void Set_Page_Title()
		{
			int i=0;
			Components.Systems cmsSys=new Components.Systems();
			SqlDataReader dr=cmsSys.System_Parameter_Title(i.ToString());
			if(dr!=null)
			{
				// WebState is compared as text, so only the exact string "False" closes the site
				// and writes CloseInfo instead of the page.
				if(dr["WebState"].ToString()=="False")
				{
                    Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				this.pub_WebName=dr["WebName"].ToString();
				dr.Close();
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//修改会员密码
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strSql;
			int UpdateFlag=0;
			// Starts as "0" and is replaced by the stored forum flag once the old password
			// matches.
			string strBbsFlag=UpdateFlag.ToString();

			// Rechecked here because Page_Load skips its login check on postbacks.
			if(Session["Perid"]==null||Session["perUsername"]==null) 
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);			
			string strPerid=Session["Perid"].ToString();
			string strUsername=Session["perUsername"].ToString();
			
			//取得会员输入的数据
			string strOldPassword=cmsPublic.ReplaceString(txt_oldPassword.Text.ToString());
			string strPassword=cmsPublic.ReplaceString(txt_Password.Text.ToString());

			//密码加密
			strOldPassword=FormsAuthentication.HashPasswordForStoringInConfigFile(strOldPassword,"MD5");
			strPassword=FormsAuthentication.HashPasswordForStoringInConfigFile(strPassword,"MD5");

			//验证旧密码是否正确
			SqlDataReader dr=cmsPersonDB.Person_Account_Login(strUsername,strOldPassword);
			// Read returns true only when a row matched this username with the hashed old
			// password.
			if(dr.Read())
			{
				// Matching on both Perid and Username limits the update to the session's own
				// account row.
				strSql="Update [bst_Person_Account] Set Password='"+strPassword+"' Where Perid='"+strPerid+"' And Username='"+strUsername+"'";
				cmsPublicDB.UpdateData(strSql);
				dr.Close();

				//判断是否开通论坛功能
				strBbsFlag=cmsSystemDB.System_Parameter_BbsFlag(UpdateFlag.ToString());
				if(strBbsFlag=="1")
				{
					Components.Discuz_User mydiscuz=new  Components.Discuz_User();
					// The forum receives the cleaned plain new password, not the MD5 hash stored
					// above.
					bool res=mydiscuz.ChangePassword(strUsername,cmsPublic.ReplaceString(txt_Password.Text.ToString()));
				}
				Response.Write("<script>alert('密码修改成功！');location.href='Per_Account_Password.aspx';</script>");
				return;
			}
			else
			{
			    // On a failed match the reader is closed here, and no update is issued.
			    dr.Close();
			    lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 旧密码不正确！";
			}
			return;
		}
	}
}
