/*
 * Registers a new training-institution account from a form. On first load the page checks that the
 * site is open and loads its name and domain. On the image-button click it checks that the
 * agreement box is ticked and rejects a username or email that is already in use. It then reads
 * the default service level's terms, inserts the account and may mail a welcome page. Last, it
 * fills the session and redirects to Register_Ok.aspx. The session keys Traid, traUsername,
 * traSetting and traTerm written here are the ones the profile page checks before it shows its
 * form.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Data.SqlClient;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.Train
{
	/// <summary>
	/// 培训机构－注册
	/// </summary>
	public class Register : System.Web.UI.Page
	{
		/// <summary>
		/// Set by Register_Web on the first GET only; they stay null on the submit postback, since
		/// Register_Web is not called then.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;

		protected TextBox txt_Username;
		protected RequiredFieldValidator rfv_Username;
		protected RegularExpressionValidator rev_Username;
		protected TextBox txt_Password;
		protected RequiredFieldValidator rfv_Password;
		protected RegularExpressionValidator rev_Password;
		protected TextBox txt_Password2;
		protected RequiredFieldValidator rfv_Password2;
		protected CompareValidator cov_Password2;
		protected TextBox txt_Email;
		protected RequiredFieldValidator rfv_Email;
		protected RegularExpressionValidator rev_Email;
		protected CheckBox chk_Agree;
		protected ImageButton img_Submit;

		protected Label lbl_Error;

		/// <summary>
		/// One set of helper components per page instance; cmsSystem here serves the mail settings,
		/// while Register_Web creates its own local Systems instance.
		/// </summary>
		Components.Publics			 cmsPublic		 = new Components.Publics();
		Components.Database			 cmsDatabase	 = new Components.Database();
		Components.TrainDB			 Init			 = new Components.TrainDB();
		Components.Systems           cmsSystem       = new Components.Systems();


		#region 页面调用
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The site-state check and name/domain load run only on the first request, not on the
			// submit postback.
			if (!Page.IsPostBack) Register_Web();
		}
		protected override void OnInit(EventArgs e)
		{
			// Page_Load runs only because it is attached here; without this line no site check
			// happens.
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		
			#region 基站参数
			private void Register_Web()
			{
				int         pid       =0;
				string      strSql    ="";
				Components.Systems cmsSystem  = new Components.Systems();
				// Reads the site parameter row for id 0; a null reader leaves name and domain null
				// and the page renders anyway.
				SqlDataReader   sdrSystem = cmsSystem.System_Parameter_Title(pid.ToString());
				if (sdrSystem!=null)
				{
					// A closed site gets only its closing message, and Response.End stops all
					// later processing; the reader is closed first because End does not return.
					if (sdrSystem["WebState"].ToString()=="False")
					{
						Response.Write(sdrSystem["CloseInfo"].ToString());
						sdrSystem.Close();
						Response.End();
					}
					pub_WebName   =sdrSystem["WebName"].ToString();
					pub_WebDomain =sdrSystem["WebDomain"].ToString();
					sdrSystem.Close();
					
				}

			}
			#endregion
		#endregion

		
		#region 注册
		protected void img_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string       strSql;

							
			int			 Levelid = 0;
			int          Mid;
			string       Setting = "";
			string       Username;
			string       Password;
			string       Email;
			string       LoginIp;
			string       dtmBeginTime;
			string       dtmOverTime;
			// Defaults used when no level-0 service row exists: empty setting, lesson count "0",
			// and a term set below from today to three months ahead.
			string       LessonNum=("0");
			
			Username   =cmsPublic.ReplaceString(txt_Username.Text.ToString());
			Password   =cmsPublic.ReplaceString(txt_Password.Text.ToString());
			Email      =cmsPublic.ReplaceString(txt_Email.Text.ToString());			
			LoginIp    =Request.UserHostAddress.ToString();			
			// The stored password is the MD5 hex digest from FormsAuthentication, not the typed
			// text.
			Password   =FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(),"MD5");			
						
			// An unchecked agreement writes an alert script that sends the browser back; nothing
			// is queried or inserted.
			if (chk_Agree.Checked==false) 
			{Response.Write("<script>alert('同意会员服务协议后才能注册！');history.back(-1);</script>");}
			else
			{
				
				#region 用户名／邮件重复检测
				// One query matches either the username or the email, so a single returned row is
				// enough to reject either kind of clash.
				strSql="Select Username,Email From [bst_Train_Account] Where Username='"+Username+"' or Email='"+Email+"'";
				SqlDataReader sdrAccount=cmsDatabase.ReaderRow(strSql);
				if (sdrAccount!=null)
				{
					// Only the first row is compared, and a username clash is reported ahead of an
					// email clash; if neither string equals the row's value, the reader is closed
					// and registration goes on.
					if (Username==sdrAccount["Username"].ToString()) 
					{
						Response.Write("<script>alert('该用户名已经被注册，请使用其他用户名！');history.back(-1);</script>");
						sdrAccount.Close();
						return;
					}			
					else if (Email==sdrAccount["Email"].ToString())
					{
						Response.Write("<script>alert('该邮件地址已被其他用户使用，请使用其他邮件地址！');history.back(-1);</script>");
						sdrAccount.Close();
						return;
					}
					sdrAccount.Close();
				}			
				#endregion


				
				#region 读取默认会员服务设置信息
				string TermUnit;
				string Terms;
				// Fallback term as short-date strings in the server culture: today's date to the
				// same day three months later.
				dtmBeginTime = System.DateTime.Now.Date.ToShortDateString();
				dtmOverTime  = System.DateTime.Now.AddMonths(3).ToShortDateString();

				// When the level-0 row exists it overrides setting, end date and lesson count;
				// Public_ToDate builds the end date from TermUnit and Terms, and Terms must parse
				// as an int or Convert.ToInt32 throws.
				strSql="Select Setting,TermUnit,Terms,LessonNum From [bst_Train_Service] Where Levelid=0";
				SqlDataReader sdrService=cmsDatabase.ReaderRow(strSql);
				if (sdrService!=null)
				{
					Setting       =sdrService["Setting"].ToString();
					TermUnit      =sdrService["TermUnit"].ToString();
					Terms         =sdrService["Terms"].ToString();
					dtmBeginTime  =System.DateTime.Now.Date.ToShortDateString();
					dtmOverTime   =cmsPublic.Public_ToDate(TermUnit,Convert.ToInt32(Terms));
					LessonNum     =sdrService["LessonNum"].ToString();
					sdrService.Close();
				}

				#endregion

				#region 注册
				// Train_Account_Add returns the new account id; 0 means the insert failed, and the
				// user stays on the form with the error label.
				Mid=Init.Train_Account_Add(Username,Password,Email,LoginIp,Setting,dtmBeginTime,dtmOverTime,LessonNum,Levelid);
				if (Mid==0) lbl_Error.Text="<br><br>注册失败，请检测您填写的数据是否符合标准！";
				else
				{
					#region 发送邮件
					// Mail settings are read for Levelid 0, and the welcome mail goes out only
					// when MailRegister is the string "1".
					SqlDataReader sdr=cmsSystem.System_Parameter_Mail(Levelid.ToString());
					if (sdr!=null)
					{
						if (sdr["MailRegister"].ToString()=="1")
						{
							string WebName;
							string WebDomain;
							string FromName;
							string MailUsername;
							string MailPassword;
							string MailSmtp;
							string Subject;
							StreamReader strHtml;
							string Body;

							WebName      =sdr["WebName"].ToString();
							WebDomain    =sdr["WebDomain"].ToString();
							FromName     =sdr["MailFrom"].ToString();
							MailUsername =sdr["MailUsername"].ToString();
							MailPassword =sdr["MailPassword"].ToString();
							MailSmtp     =sdr["MailSmtp"].ToString();
							Subject      ="您的帐号注册成功";

							// The template is read with the system default encoding, and each
							// Html_ placeholder is swapped for literal text, e.g. Html_Username
							// becomes the submitted username.
							strHtml     = new StreamReader(Server.MapPath("../Public/MailRegister.htm"),Encoding.Default);
							Body        = strHtml.ReadToEnd();strHtml.Close();
							Body        = Body.Replace("Html_WebName",WebName);
							Body        = Body.Replace("Html_WebDomain",WebDomain);
							Body        = Body.Replace("Html_UserType","培训机构");
							Body        = Body.Replace("Html_Username",Username);
							Body        = Body.Replace("Html_Date",System.DateTime.Now.ToShortDateString());
							Body        = Body.Replace("Html_Password",cmsPublic.ReplaceString(txt_Password.Text.ToString()));
							string actReturn = cmsPublic.SendMail(Email,Subject,Body,FromName,MailUsername,MailPassword,MailSmtp,"html");
						}sdr.Close();
					}
					#endregion
					
					// Register_Ok requires Traid and traUsername and sends the user to the login
					// page without them.
					Session["Traid"]      =Mid;
					Session["traUsername"]=Username;
					Session["traSetting"] =Setting;
					// traTerm is "1" when now lies between start and end. Start is today at
					// midnight, so a fresh three-month term gives "1", and an end date already
					// past gives "0". Both dates round-trip through short-date strings, so parsing
					// follows the server culture.
					if (Convert.ToDateTime(dtmBeginTime)<=System.DateTime.Now && Convert.ToDateTime(dtmOverTime)>=System.DateTime.Now)
						Session["traTerm"]="1";
					else Session["traTerm"]="0";
							
					// Redirect(url) ends the request here, so nothing after it runs.
					Response.Redirect("Register_Ok.aspx");
				}

				#endregion
				
			}



		}
		#endregion
	}
}
