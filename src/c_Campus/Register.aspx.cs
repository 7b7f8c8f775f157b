/*
 * Registers a new campus account under the subsite held in Session["Subid"], sending visitors
 * without one to the index page. On first load it reads the subsite's title row, and if WebState
 * is "False" it writes the closure text and ends the response. On submit, img_Submit_Click
 * requires the agreement box and rejects a username or email already in bst_Campus_Account. It
 * then takes term and quota defaults from the Levelid=0 service row, adds the account, may mail a
 * confirmation, stores login state in session and redirects to Register_Ok.aspx.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Configuration;
using System.IO;

namespace DranoVio.c_Campus
{
	public class Register : Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;
	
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
		
		DranoVio.Components.Publics bPublic = new DranoVio.Components.Publics();
		DranoVio.Components.Database bData = new DranoVio.Components.Database();
		DranoVio.Components.CampusDB bCam = new DranoVio.Components.CampusDB();
		DranoVio.Components.Systems bSys = new DranoVio.Components.Systems();

		#region Web 窗体设计器生成的代码

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
			{
				// pub_Subid is refreshed on every request, postbacks included, because
				// img_Submit_Click converts it to the subsite id.
				pub_Subid = Session["Subid"].ToString();
				if(!Page.IsPostBack)
					PageLoad_Subsite();
			}
		}
		/// <summary>
		/// If the title reader is null, pub_WebName and pub_WebDomain stay unset. Response.End
		/// stops the page right after CloseInfo is written, so a closed subsite shows nothing else.
		/// </summary>
		private void PageLoad_Subsite()
		{
			DranoVio.Components.Systems bSys = new DranoVio.Components.Systems();
			SqlDataReader sdr;
			sdr = bSys.System_Parameter_Title(pub_Subid);
			if(sdr!=null)
			{
				if(sdr["WebState"].ToString() == "False")
				{
					Response.Write(sdr["CloseInfo"].ToString());
					sdr.Close();
					Response.End();
				}
				pub_WebName = sdr["WebName"].ToString();
				pub_WebDomain = sdr["WebDomain"].ToString();
				sdr.Close();
			}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		protected void img_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string sql;
			// Throws if the session value is not an integer.
			int Subid = Convert.ToInt32(pub_Subid);
			int i;
			string Username,Password,Password2,Email,IP;
			string Setting = "";
			string TermUnit,Terms,Studentall,TermStart,TermEnd;
			string StudentNum = "0";

			Username = bPublic.ReplaceString(txt_Username.Text.ToString());
			Password = bPublic.ReplaceString(txt_Password.Text.ToString());
			Email = bPublic.ReplaceString(txt_Email.Text.ToString());    
			IP = Request.UserHostAddress.ToString();
			// Only the MD5 hex digest is passed to Campus_Account_Add. The mail body later
			// re-reads the typed text from txt_Password, so it does not get this hash.
			Password = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(), "MD5");

			if(chk_Agree.Checked == false)
			{
				Response.Write("<script>alert('同意会员服务协议后才能注册！');history.back(-1);</script>");
				return;
			}

			//检测用户输入的用户名/邮件地址是否已被使用
			sql = "Select Username,Email From [bst_Campus_Account] Where Username='" + Username + "' or Email='" + Email + "'";
			SqlDataReader sdr;
			sdr = bData.ReaderRow(sql);
			// The query matches on either name or email, so the returned row matches at least one
			// of them. Comparing both fields picks which message to show, and the name is checked
			// first.
			if(sdr != null)
			{
				if(Username == sdr["Username"].ToString())
				{
					Response.Write("<script>alert('该用户名已经被注册，请使用其他用户名！');history.back(-1);</script>");
					sdr.Close();
					return;
				}
				if(Email == sdr["Email"].ToString())
				{
					Response.Write("<script>alert('该邮件地址已被其他用户使用，请使用其他邮件地址！');history.back(-1);</script>");
					sdr.Close();
					return;
				}
				sdr.Close();
			}

			// These are fallback values used when no Levelid=0 service row exists. For example,
			// registering on the 31st of a month whose third month after has 30 days gives an end
			// date on that month's 30th.
			TermStart = DateTime.Now.Date.ToShortDateString();
			TermEnd = DateTime.Now.AddMonths(3).ToShortDateString();

			//读取服务类别信息
			sql = "Select Setting,TermUnit,Terms,StudentNum From [bst_Campus_Service] Where Levelid=0";
			sdr = bData.ReaderRow(sql);
			// Without this row, Setting stays "" and StudentNum stays "0". With it, the end date
			// comes from Public_ToDate applied to the row's unit and term count.
			if(sdr != null)
			{
				Setting = sdr["Setting"].ToString();
				TermUnit = sdr["TermUnit"].ToString();
				Terms = sdr["Terms"].ToString();
				TermStart = DateTime.Now.Date.ToShortDateString();
				TermEnd = bPublic.Public_ToDate(TermUnit,Convert.ToInt32(Terms));
				StudentNum = sdr["StudentNum"].ToString();//获取名额数
				sdr.Close();
			}

			//将用户资料添加到数据库
			i = bCam.Campus_Account_Add(Username,Password,Email,IP,Setting,TermStart,TermEnd,StudentNum,Subid);
			// A result of 0 means the insert failed. Any other value is treated as the new account
			// id and stored as Session["Camid"].
			if(i == 0)
				lbl_Error.Text = "<br><br>注册失败，请检测您填写的数据是否符合标准！";
			else
			{
				//向用户发送注册确认邮件
				sdr = bSys.System_Parameter_Mail(Subid.ToString());
				if(sdr != null)
				{
					// Mail is built only when MailRegister is "1". Each Html_ placeholder in the
					// template file is replaced with site, user, date and password text.
					if(sdr["MailRegister"].ToString()=="1")
					{
						string WebName,WebDomain,MailFrom,MailUsername,MailPassword,MailSmtp,MailTo,MailSubject,MailBody;
						WebName = sdr["WebName"].ToString();
						WebDomain = sdr["WebDomain"].ToString();
						MailFrom = sdr["MailFrom"].ToString();
						MailUsername = sdr["MailUsername"].ToString();
						MailPassword = sdr["MailPassword"].ToString();
						MailSmtp = sdr["MailSmtp"].ToString();
						MailSubject = "您的帐号注册成功";
						string emailpath = Server.MapPath("../Public/MailRegister.htm");  //定义文件路径
						StreamReader str = new StreamReader(emailpath,System.Text.Encoding.Default);               //读取文件
						MailBody=str.ReadToEnd();          //得到文件后复值
						str.Close();
						MailBody = MailBody.Replace("Html_WebName",WebName);
						MailBody = MailBody.Replace("Html_WebDomain",WebDomain);
						MailBody = MailBody.Replace("Html_UserType","院校");
						MailBody = MailBody.Replace("Html_Username",Username);
						MailBody = MailBody.Replace("Html_Date",DateTime.Now.ToShortDateString());
						MailBody = MailBody.Replace("Html_Password",bPublic.ReplaceString(txt_Password.Text.ToString()));
						string ErrorInfo = bPublic.SendMail(Email,MailSubject,MailBody,MailFrom,MailUsername,MailPassword,MailSmtp,"html");
					}
					sdr.Close();
				}

				//写用户登陆信息
				Session["Camid"] = i;
				Session["camUsername"] = Username;
				Session["camSetting"] = Setting;
				// The start is today at midnight, so camTerm is "1" whenever the end date has not
				// yet passed. Both dates round-trip through short date strings under the same
				// culture.
				if(Convert.ToDateTime(TermStart) <= DateTime.Now && Convert.ToDateTime(TermEnd) >= DateTime.Now)
					Session["camTerm"] = "1";
				else
					Session["camTerm"] = "0";
				Response.Redirect("Register_Ok.aspx");
			}

		}




	}
}
