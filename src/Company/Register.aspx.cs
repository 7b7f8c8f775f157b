/*
 * Creates a company member account. A first load only checks the site-open flag, and the submit
 * handler does the rest in order. It requires the agreement box, rejects a username or email
 * already on file, takes term and quota values from the level-0 service row, and adds the account
 * with default interview-notice templates. On success it may send a welcome mail, sets the same
 * session keys as the login page, generates static pages for the company and its jobs, and
 * redirects to Register_Ok.aspx. An add that returns 0 shows an error label instead.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Register 的摘要说明。
	/// </summary>
	public class Register : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Password;
		protected System.Web.UI.WebControls.TextBox txt_Password2;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password2;
		protected System.Web.UI.WebControls.CompareValidator cov_Password2;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.CheckBox chk_Agree;
		protected System.Web.UI.WebControls.ImageButton img_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;

		public string pub_WebName;
		public string pub_WebDomain;

		Publics bll_Pub = new Publics();							//前台公共方法类
		Database bll_Fun = new Database();							//数据类
		Systems bll_Sys = new Systems();							//系统管理
		CompanyDB bll_Com = new CompanyDB();						//企业会员操作类

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
			{
				Param_WebTitle();
			}
		}

		/// <summary>
		/// 网站信息
		/// </summary>
		private void Param_WebTitle()
		{
			int SubID = 0;
			SqlDataReader dr;

			//网站信息
			dr = bll_Sys.System_Parameter_Title(SubID.ToString());
			if (dr != null)
			{
				if (dr["WebState"].ToString() == "False")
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

		#region 注册
		protected void img_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			int result;
			// degree stays 0. It is passed to Company_Account_Add and, as "0", to
			// System_Parameter_Mail.
			int degree					= 0;				//学历编号

			//单位信息及统计,起始时间及到期时间
			string strSql,Username,Password,Email,UserIP,BeginDate,EndDate,reset;
			string Setting = "";				//会员权限
			string TermUnit;					//会员期限单位年月日
			string Terms;						//会员使用时间
			// Quotas default to "0" and are replaced only when the service row exists.
			string JobNum = "0";				//发布职位权限
			string ResumeNum = "0";				//搜索简历权限
			string mTitle;						//面试通知主题
			string mBody;						//面试通知内容
			
			Username = bll_Pub.ReplaceString(txt_Username.Text.ToString());
			Password = bll_Pub.ReplaceString(txt_Password.Text.ToString());
			Email = bll_Pub.ReplaceString(txt_Email.Text.ToString());
			UserIP = bll_Pub.ReplaceString(Request.UserHostAddress.ToString());
			// From here on, Password holds the MD5 hash, and that hash is what Company_Account_Add
			// receives.
			Password =  FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(), "MD5");
			
			//是否同意会员协议
			if (chk_Agree.Checked != true)
			{
				// This check comes before any query, so nothing is written unless the box is
				// ticked.
				Response.Write("<script>alert('同意会员服务协议后才能注册！');history.back(-1);</script>");
				return;
			}

			//检查用户名或EMAIL是否已被使用
			strSql = "Select Username,Email From [bst_Company_Account] Where Username='" + Username.ToString().Replace("'", "''") + "' or Email='" + Email.ToString().Replace("'", "''") + "'";
			// Fetches one row where either the username or the email matches, and a null reader
			// means neither is taken. Only that row is compared, username first, so a clash on
			// both reports the username.
			SqlDataReader dr = bll_Fun.ReaderRow(strSql);
			if (dr != null)
			{
				if (Username == dr["Username"].ToString())
				{
					Response.Write("<script>alert('该用户名已经被注册，请使用其他用户名！');history.back(-1);</script>");
					return;
				}
				else if (Email == dr["Email"].ToString())
				{
					Response.Write("<script>alert('该邮件地址已被其他用户使用，请使用其他邮件地址！');history.back(-1);</script>");
					return;
				}
				
				dr.Close();
			}

			//会员注册服务类型
			BeginDate = System.DateTime.Now.Date.ToShortDateString();
			// Fallback term of three months from today, kept only if the service row below is
			// missing.
			EndDate = System.DateTime.Now.AddMonths(3).ToShortDateString();
			strSql = "Select Setting,TermUnit,Terms,JobNum,ResumeNum From [bst_Company_Service] Where Levelid=0";
			// The level-0 service row supplies the permission setting, term and quotas. Terms must
			// parse as an integer or Convert.ToInt32 throws.
			SqlDataReader ds = bll_Fun.ReaderRow(strSql);
			if (ds != null)
			{
				Setting		= ds["Setting"].ToString();
				TermUnit	= ds["TermUnit"].ToString();
				Terms		= ds["Terms"].ToString();
				// EndDate is then derived by Public_ToDate from the term unit and count.
				BeginDate	= System.DateTime.Now.Date.ToShortDateString();

				//计算会员截止日期
				EndDate		= bll_Pub.Public_ToDate(TermUnit,Convert.ToInt32(Terms));
				JobNum		= ds["JobNum"].ToString();
				ResumeNum	= ds["ResumeNum"].ToString();

				ds.Close();
			}

			//面试通知信息
			mTitle = "{AppName},感谢您申请{CompanyName}的{JobName}";
			// {AppName}, {CompanyName} and {JobName} stay as literal tokens in the stored
			// templates.
			mBody = "{AppName}，您好。\n\n";
			mBody = mBody + "感谢您应聘{CompanyName}的{JobName}！\n";
			mBody = mBody + "您的简历我们已收到，会尽快查阅您的简历，如有需要将约您面谈！\n";
			mBody = mBody + "谢谢！\n\n";
			mBody = mBody + "{CompanyName}";

			//注册会员,返回会员编号
			result = bll_Com.Company_Account_Add(Username,Password,Email,UserIP,BeginDate,EndDate,Setting,JobNum,ResumeNum,mTitle,mBody,degree);
			// 0 is treated as failure. Any other value is used below as the new company id.
			if (result == 0)
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 注册失败，请检测您填写的数据是否符合标准！";
			else 
			{
				//会员注册成功,发送欢迎邮件
				string Subject;							//Message Subject
				string Body;							//Message body 
				string reMail;
				string WebName;
				string WebDomain;
				string MailFrom;
				string MailUsername;
				string MailPassword;
				string MailSmtp;
				SqlDataReader myDr;
				// The welcome mail is sent only when MailRegister is "1". Otherwise the mail
				// settings reader is just closed.
				myDr = bll_Sys.System_Parameter_Mail(degree.ToString());
				if (myDr != null)
				{
					if (myDr["MailRegister"].ToString() == "1")
					{
						WebName			= myDr["WebName"].ToString();
						WebDomain		= myDr["WebDomain"].ToString();
						MailFrom		= myDr["MailFrom"].ToString();
						MailUsername	= myDr["MailUsername"].ToString();
						MailPassword	= myDr["MailPassword"].ToString();
						MailSmtp		= myDr["MailSmtp"].ToString();

						Subject = "您的帐号注册成功";
						
						// The template is read with the system default encoding, and each Html_
						// token is replaced by plain string substitution.
						StreamReader sr = new StreamReader(Server.MapPath("../Public/MailRegister.htm"),Encoding.Default );
						Body = sr.ReadToEnd();
						sr.Close();
						
						Body = Body.Replace("Html_WebName", WebName);
						Body = Body.Replace("Html_WebDomain", WebDomain);
						Body = Body.Replace("Html_UserType", "企业" );
						Body = Body.Replace("Html_Username", Username);
						Body = Body.Replace("Html_Date", System.DateTime.Now.ToShortDateString() );
						// Html_Password takes the cleaned field text, because Password now holds
						// the hash.
						Body = Body.Replace("Html_Password", bll_Pub.ReplaceString(txt_Password.Text.ToString()));
						
						reMail = bll_Pub.SendMail(Email, Subject, Body,MailFrom,MailUsername,MailPassword,MailSmtp,"html");
					}
					
					myDr.Close();
				}
				
				
				//会员权限
				Session["Comid"]		= result;
				// Same keys as the login page, except that Comid is stored here as an int, while
				// login stores the string form.
				Session["comUsername"]	= Username;
				Session["comSetting"]	= Setting;
				//会员使用期
				if (Convert.ToDateTime(BeginDate) <= DateTime.Now && Convert.ToDateTime(EndDate) >= DateTime.Now)
					Session["comTerm"]="1";			//会员未到期
				else
					Session["comTerm"]="0";			//会员暂停或到期

				//输出静态页面

				//企业会员
				reset = bll_Com.Build_HtmlCompany(result.ToString(),"0");
				//职位详细信息
				dr = bll_Fun.ReaderRows("Select Jobid,Comid From [bst_Company_Job] Where Comid=" + result.ToString());
				// Regenerates a static detail page for each job row of the new company, reusing
				// the dr variable from the duplicate check.
				while (dr.Read())
				{
					//静态页面htm,list列表,detail内容
					reset = bll_Com.Build_HtmlJobDetail(result.ToString(),dr["Jobid"].ToString(),"0");
				}
				dr.Close();
								
				// The redirect ends the request after the static pages are built.
				Response.Redirect("Register_Ok.aspx");
			}

		}
		#endregion
	}
}
