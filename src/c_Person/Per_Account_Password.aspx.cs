/*
 * Lets a signed-in person change their account password after proving the old one. Page_Load needs
 * a Subid in session on every request and, on first load only, a logged-in person before
 * fun_Load_Title checks whether the site is open. btn_Submit_Click hashes both entered passwords,
 * looks up the account by username and old hash, and only on a match stores the new hash; when the
 * forum flag is on it also passes the new password to Discuz_User. A failed match leaves the
 * password unchanged and shows an error.
 */
namespace DranoVio.c_Person
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using System.Web.UI.HtmlControls;
	using System.Drawing.Imaging;

	public class Per_Account_Password : System.Web.UI.Page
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
		Components.Publics pf = new Components.Publics();
		Components.PersonDB pef = new Components.PersonDB();
		Components.Database df = new Components.Database();
		Components.Systems syf = new Components.Systems();
		public string pub_WebName;
		public string pub_Subid;

		//<summary>
		//Page Load
		//</summary>
		private void Page_Load(object sender , System.EventArgs e)
		{
			// Checked on every request, including postbacks, so btn_Submit_Click can use pub_Subid
			// for the forum flag lookup.
			if(Session["Subid"] == null){Response.Redirect("../Index.aspx");return;}
			pub_Subid = Session["Subid"].ToString();
			
			if(!Page.IsPostBack)
			{
				if(Session["Perid"] == null || Session["perUsername"] == null){Response.Redirect("../c_Person/Login.aspx?Prevurl=Per_Account_Password.aspx");return;}
				
				fun_Load_Title();
			}//END 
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

		private void fun_Load_Title()
		{
			Components.Systems main=new Components.Systems();
					
			SqlDataReader dr = main.System_Parameter_Title(pub_Subid) ;
			if(dr!=null)
			{
				// When WebState is "False" the closing notice is written and Response.End stops
				// the rest of the page.
				if(dr["WebState"].ToString()=="False"){Response.Write(dr["CloseInfo"].ToString());dr.Close();Response.End();}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string sql;
			string Subid = pub_Subid;
			
			//Is Login
			if(Session["Perid"]==null || Session["perUsername"]==null){Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());return;} //验证cookie是否过期
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();

			//Accept Parameters
			string vOldPassword = pf.ReplaceString(txt_oldPassword.Text.ToString());
			string vPassword = pf.ReplaceString(txt_Password.Text.ToString());

			//加密
			vOldPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(vOldPassword,"MD5");
			vPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(vPassword,"MD5");

			//Verdict
			SqlDataReader dr=pef.Person_Account_Login(Username,vOldPassword);
			// Read returning a row means the username and old hash matched an account; no row
			// sends control to the error branch.
			if(dr.Read())
			{
				//Update Info
				sql = "Update [bst_Person_Account] Set Password='"+vPassword+"' Where Perid='"+Perid+"' And Username='"+Username+"'";
				df.UpdateData(sql);
				dr.Close();
				
				#region DiscuzNT
				string BbsFlag = syf.System_Parameter_BbsFlag(Subid.ToString());
				if(BbsFlag=="1")
				{
					Components.Discuz_User dzu=new Components.Discuz_User();
					bool IsChangePassSuccess=false;
					// The forum receives the cleaned plain-text password, not the MD5 digest
					// stored above.
					IsChangePassSuccess=dzu.ChangePassword(Username,pf.ReplaceString(txt_Password.Text.ToString()));
				}
				#endregion

				Response.Write("<script>alert('密码修改成功！');location.href='Per_Account_Password.aspx';</script>");
			}
			else
			{
				dr.Close();
				// Nothing is written when the old password fails to match.
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 旧密码不正确！";
			}
			

		}

	}
}
