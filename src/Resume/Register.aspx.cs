/*
 * Registers a personal account from the form. The submit handler hashes the password and requires
 * the agreement box. It rejects a user name or email already present, then creates the account and
 * a default resume. Depending on stored settings, it also creates and signs in a forum account and
 * mails a filled-in welcome template. It finishes by writing the same session keys the resume
 * pages check and redirecting to Register_Ok. First load only reads the site settings or shows the
 * closing notice.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using DranoVio.Components;

namespace DranoVio.Resume
{
	/// <summary>
	/// Register 的摘要说明。
	/// </summary>
	public class Register : System.Web.UI.Page
	{
		Publics publics=new Publics();
		Database db=new Database();
		ResumeDB AccountDB=new ResumeDB();
		Systems sys_data=new Systems();
		
		/// <summary>
		/// Filled only on first load; on the submit postback they stay empty because fields are
		/// recreated per request.
		/// </summary>
		public string pub_WebName,pub_WebDomain;

		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.TextBox txt_Password2;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.CheckBox chk_AcceptMail;
		protected System.Web.UI.WebControls.CheckBox chk_Agree;
		protected System.Web.UI.WebControls.ImageButton img_Submit;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password2;
		protected System.Web.UI.WebControls.CompareValidator cov_Password2;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.Label lbl_Error;

	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
				System_Parameter_Title();
		}

		#region 网站参数
		private void System_Parameter_Title()
		{
			int pub_Logtype=0;
			Systems sys_title=new Systems();
			SqlDataReader sr=sys_title.System_Parameter_Title(pub_Logtype.ToString());
			if(sr != null)
			{
				// The reader is closed before Response.End, since End stops execution.
				if(sr["WebState"].ToString()=="False")
				{
					Response.Write(sr["CloseInfo"].ToString());
					sr.Close();
					Response.End();
				}
				pub_WebName=sr["WebName"].ToString();
				pub_WebDomain=sr["WebDomain"].ToString();
				sr.Close();
			}
		}
		#endregion

		#region web 窗体设计器生成的代码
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


		#region 注册用户
		protected void img_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string SQL_Statement;
			const int pub_Logtype=0;
			int pub_Perid;
			string pub_Userip;

			string pub_Username,pub_Password,pub_Email;
	
			pub_Username=publics.ReplaceString(txt_Username.Text.ToString());
			pub_Password=publics.ReplaceString(txt_Password.Text.ToString());
			pub_Email=publics.ReplaceString(txt_Email .Text.ToString());
			pub_Userip=Request.UserHostAddress.ToString();

			//Md5 加密
			pub_Password=System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(pub_Password.ToString(), "MD5");
		
			// Without agreement, script sends the browser back and nothing is written.
			if(!chk_Agree.Checked)
			{
				Response.Write("<script>alert('同意会员服务协议后才能注册！');history.back(-1);</script>");
				return;
			}
			else
			{
				//防止重复注册
				SqlDataReader sr;
				// One query catches a clash on either field; only the first returned row is
				// compared, user name before email.
				SQL_Statement="Select Username,Email From [bst_Person_Account] Where Username='" + pub_Username.ToString() + "' or Email='" + pub_Email.ToString() + "'";
				sr=db.ReaderRows(SQL_Statement);
				if(sr.Read())
				{
					if(pub_Username==sr["Username"].ToString())
					{
						Response.Write("<script>alert('该用户名已经被注册，请使用其他用户名！');history.back(-1);</script>");
						sr.Close();
						return;
					}

					if(pub_Email==sr["Email"].ToString())
					{
						Response.Write("<script>alert('该邮件地址已被其他用户使用，请使用其他邮件地址！');history.back(-1);</script>");
						sr.Close();
						return;
					}
				}
				sr.Close();

				//用户注册
				pub_Perid=AccountDB.Person_Account_Add(pub_Username,pub_Password,pub_Email,pub_Userip,pub_Logtype);
				// Person_Account_Add signals failure with 0; otherwise the value is the new person
				// id used for the resume and session.
				if(pub_Perid==0)
				{
					lbl_Error.Text="<br><br>注册失败，请检测您填写的数据是否符合标准！";
				}
				else
				{
					//默认简历建立
					AccountDB.Person_Basic_Add(pub_Perid,pub_Username);
		
					#region 论坛首次注册
					// The forum step runs only when the setting returns "1", and it receives the
					// unhashed password.
					String pub_bbsflag=sys_data.System_Parameter_BbsFlag(pub_Logtype.ToString());
					if(pub_bbsflag=="1")
					{
						//论坛建立
						Discuz_User dz_User=new Discuz_User();
						bool pub_RegFlag=dz_User.Regedit(pub_Username,publics.ReplaceString(txt_Password.Text.ToString()),pub_Email);
					
						dz_User.Login(pub_Username,publics.ReplaceString(txt_Password.Text.ToString()),false);
					}
					#endregion	
				
					#region 注册邮件发送
					SqlDataReader sr_m;
					// A null reader skips the mail; MailRegister "1" turns it on.
					sr_m=sys_data.System_Parameter_Mail(pub_Logtype.ToString());
					if(sr_m != null)
					{
						if(sr_m["MailRegister"].ToString()=="1")
						{
							string wk_WebName,wk_WebDomain,pub_fm,pub_un,pub_ps,pub_sp,sTo,MailSubject,MailBody;
							
							//定义数据
							wk_WebName=sr_m["WebName"].ToString();
							wk_WebDomain=sr_m["WebDomain"].ToString();		
							pub_fm=sr_m["MailFrom"].ToString();
							pub_un=sr_m["MailUsername"].ToString();
							pub_ps=sr_m["MailPassword"].ToString();
							pub_sp=sr_m["MailSmtp"].ToString();
							MailSubject="您的帐号注册成功";

							//读邮件模板
							StreamReader sr_mr=new StreamReader(Server.MapPath("../Public/MailRegister.htm"),System.Text.Encoding.Default);
							// The template is read with the system default encoding, so it must be
							// saved in that encoding.
							MailBody=sr_mr.ReadToEnd();
							sr_mr.Close();
							
							//用实际数据替换
							MailBody=MailBody.Replace("Html_WebName",wk_WebName);
							MailBody=MailBody.Replace("Html_WebDomain",wk_WebDomain);
							MailBody=MailBody.Replace("Html_UserType","个人");
							MailBody=MailBody.Replace("Html_Username",pub_Username);
							MailBody=MailBody.Replace("Html_Date",System.DateTime.Now.ToShortDateString());
							MailBody=MailBody.Replace("Html_Password",publics.ReplaceString(txt_Password.Text.ToString()));
							
							//设定发送地址
							sTo=pub_Email.ToString();
							
							//发送注册邮件
							string returnValue=publics.SendMail(sTo,MailSubject,MailBody,pub_fm,pub_un,pub_ps,pub_sp,"html");
						}
						sr_m.Close();
					}
						
					#endregion
											
					//写入 Session
					Session["Perid"]=pub_Perid;
					// These keys are what Index and Register_Ok require, so the new user arrives
					// signed in.
					Session["perUsername"]=pub_Username;

					Response.Redirect("Register_Ok.aspx");
				}
			}
		}
		#endregion
	}
}
