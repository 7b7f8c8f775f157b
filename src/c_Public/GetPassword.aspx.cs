/*
 * Resets the password for a person, company, training or campus account once the submitted
 * username and email match a row in that type's account table. btn_Submit_Click makes a random
 * six-digit temporary password, mails it using the site's mail settings and an HTML template, and
 * only after the send reports success stores the password's MD5 hash in the same table. Each
 * result is reported with a script alert that sends the browser back to the form. Page_Load checks
 * the session and site state on the first GET.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using System.Text;
namespace DranoVio.c_Public
{
	public class GetPassword : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_UserType;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_UserType;
		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.Button btn_Submit;
		/// <summary>
		/// The field name is kept as it stands; it is the Publics instance used for input cleaning
		/// and sending mail.
		/// </summary>
		DranoVio.Components.Publics Bst_Publcis=new DranoVio.Components.Publics();
		DranoVio.Components.Database Bst_Database=new DranoVio.Components.Database();
		DranoVio.Components.Systems Bst_Systems=new DranoVio.Components.Systems();
		public string pub_WebName;
		public string pub_Subid;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
			{
				// Response.Redirect(string) ends the response, so pub_Subid is set only when the
				// session holds a site id.
				Response.Redirect("../Index.aspx");
			}
			pub_Subid=Session["Subid"].ToString();
			if (!Page.IsPostBack)
			{
				Fun_SystemParameterTitle();
			}
		}
		void Fun_SystemParameterTitle()
		{
			DranoVio.Components.Systems Bst_Systems=new DranoVio.Components.Systems();
			SqlDataReader Bst_Data=Bst_Systems.System_Parameter_Title(pub_Subid);
			if(Bst_Data!=null)
			{
				if(Bst_Data["WebState"].ToString()=="False")
				{
					Response.Write(Bst_Data["CloseInfo"].ToString());
					Bst_Data.Close();
					Response.End();
				}
				pub_WebName=Bst_Data["WebName"].ToString();
				Bst_Data.Close();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string sqlStr="";
			string Pid=pub_Subid;
			string AccountName="";
			// The drop-down value picks the account table below, and all three inputs pass through
			// ReplaceString before they go into SQL text.
			string UserType=Bst_Publcis.ReplaceString(ddl_UserType.SelectedValue.ToString());
			string Username=Bst_Publcis.ReplaceString(txt_Username.Text.ToString());
			string Email=Bst_Publcis.ReplaceString(txt_Email.Text.ToString());
			string TempPaawword,RePassword,WebName,WebDomain,MailFrom,MailUsername,MailPassword,MailSmtp;
			string MailBody;
			byte[] RandBytes=new byte[4];
			using(System.Security.Cryptography.RNGCryptoServiceProvider Rand=new System.Security.Cryptography.RNGCryptoServiceProvider())
			{
				Rand.GetBytes(RandBytes);
			}
			// Four random bytes read as a uint, taken mod 899999, give 0..899998, and adding
			// 100000 gives 100000..999998, which is always six digits; for example, 1000000 %
			// 899999 = 100001, and the password is 200001.
			TempPaawword=(100000+(int)(BitConverter.ToUInt32(RandBytes,0)%899999)).ToString();
			// Only this hash, an uppercase hex string, is written to the database; the plain text
			// goes into the mail.
			RePassword=System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(TempPaawword, "MD5");
			// Each user type maps to its own account table and a display name for the mail; other
			// values leave sqlStr empty.
			switch(UserType)
			{
				case "person":
					AccountName="个人";
					sqlStr="Select Email From [bst_Person_Account] Where Username='"+Username+"' And Email='"+Email+"'";
					break;
				case "company":
					AccountName="企业";
					sqlStr="Select Email From [bst_Company_Account] Where Username='"+Username+"' And Email='"+Email+"'";
					break;
				case "train":
					AccountName="培训";
					sqlStr="Select Email From [bst_Train_Account] Where Username='"+Username+"' And Email='"+Email+"'";
					break;
				case "campus":
					AccountName="院校";
					sqlStr="Select Email From [bst_Campus_Account] Where Username='"+Username+"' And Email='"+Email+"'";
					break;
				default:
					break;
			}
			// The lookup must match both username and email before anything is mailed or changed.
			if(Bst_Database.ReaderFlag(sqlStr))
			{
				// The site's mail sender, SMTP login and server come from this reader, which is
				// read without calling Read and so must already be on its row.
				SqlDataReader Bst_Data=Bst_Systems.System_Parameter_Mail(Pid);
				if(Bst_Data!=null)
				{
					WebName=Bst_Data["WebName"].ToString();
					WebDomain=Bst_Data["WebDomain"].ToString();
					MailFrom=Bst_Data["MailFrom"].ToString();
					MailUsername=Bst_Data["MailUsername"].ToString();
					MailPassword=Bst_Data["MailPassword"].ToString();
					MailSmtp=Bst_Data["MailSmtp"].ToString();
					string MailSubject="您已成功取回密码 - 来自"+WebName;
					// The template is read with the system default encoding, and its Html_
					// placeholders are replaced by plain text substitution.
					StreamReader sr=new StreamReader(Server.MapPath("../Public/MailPassword.htm"),System.Text.Encoding.Default);
					MailBody=sr.ReadToEnd();
					sr.Close();
					MailBody=MailBody.Replace("Html_WebName",WebName);
					MailBody=MailBody.Replace("Html_WebDomain",WebDomain);
					MailBody=MailBody.Replace("Html_UserType",AccountName);
					MailBody=MailBody.Replace("Html_Username",Username);
					MailBody=MailBody.Replace("Html_Date",System.DateTime.Now.ToShortDateString());
					MailBody=MailBody.Replace("Html_Password",TempPaawword);
					// The reader is closed only after the send because the mail settings are read
					// from it before this point.
					string Result=Bst_Publcis.SendMail(Email,MailSubject,MailBody,MailFrom,MailUsername,MailPassword,MailSmtp,"html");
					Bst_Data.Close();
					// Anything but "1" counts as a failed send, and the method returns before the
					// update, so the old password still works.
					if(Result!="1")
					{
						Response.Write("<script>alert('邮件发送失败，请稍后再试！');history.back(-1);</script>");
						return;
					}
					// The update uses the same username and email conditions as the lookup, so it
					// changes the row that was found.
					switch(UserType)
					{
						case "person":
							Bst_Database.UpdateData("Update [bst_Person_Account] Set Password='"+RePassword+"' Where Username='"+Username+"' And Email='"+Email+"'");
							break;
						case "company":
							Bst_Database.UpdateData("Update [bst_Company_Account] Set Password='"+RePassword+"' Where Username='"+Username+"' And Email='"+Email+"'");
							break;
						case "train":
							Bst_Database.UpdateData("Update [bst_Train_Account] Set Password='"+RePassword+"' Where Username='"+Username+"' And Email='"+Email+"'");
							break;
						case "campus":
							Bst_Database.UpdateData("Update [bst_Campus_Account] Set Password='"+RePassword+"' Where Username='"+Username+"' And Email='"+Email+"'");
							break;
						default:
							break;
					}
					Response.Write("<script>alert('您已成功取回密码，请登录到您的邮箱获取新密码！');history.back(-1);</script>");
				}
				else
				{
					Response.Write("<script>alert('邮件设置读取失败，请稍后再试！');history.back(-1);</script>");
				}
			}
			else
			{
				Response.Write("<script>alert('没有找到该会员，请提交正确的用户名和邮件地址！');history.back(-1);</script>");
			}
		}
	}
}
