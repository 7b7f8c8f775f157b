/*
 * Emails a job posting to an address the visitor types in. On first load it reads site settings,
 * then looks up the job by the Comid and Jobid query values to fill the labels and a default
 * message. If no job matches, it redirects to the error page. On send it reads the ids again and
 * loads the mail settings and the full job detail. It turns coded job fields into display text,
 * fills the placeholders in the MailToFriend.htm template, and sends the result through
 * Pub.SendMail.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using DranoVio.Components;
/// <summary>
/// 功能：职位推荐给好友
/// </summary>
namespace DranoVio.Person
{
	public class Per_ToFriend : System.Web.UI.Page
	{
		public string pub_WebName;
		protected System.Web.UI.WebControls.Label lbl_JobName;
		protected System.Web.UI.WebControls.Label lbl_CompanyName;
		protected System.Web.UI.WebControls.Label lbl_EndDate;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.TextBox txt_Subject;
		protected System.Web.UI.WebControls.TextBox txt_Body;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.Button btn_Send;
		Publics Pub = new Publics();
		Database Data = new Database();
		Systems Sys = new Systems();
		CompanyDB ComDB = new CompanyDB();
		private void Page_Load(Object sender, EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				// Must run before Page_Load_Validate, because the default message body built there
				// includes pub_WebName.
				Web_Status();
				Page_Load_Validate();
			}
		}
		private void Web_Status()
		{
			int Sign = 0;
			// This local Sys hides the Sys field for the rest of this method.
			Systems Sys = new Systems();
			SqlDataReader dr = Sys.System_Parameter_Title(Sign.ToString());
			if (dr != null)
			{
				if (dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		///<summary>
		///	设计器支持所需的方法 - 不要使用代码编辑器修改
		///	此方法的内容。
		///</summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <Summary>
		/// 页面载入时所作的验证
		/// </Summary>
		private void Page_Load_Validate()
		{
			// Ids default to "0", so a missing or non-numeric parameter queries Comid=0 or
			// Jobid=0, which normally finds no row and ends at the error redirect.
			string Comid = "0";
			string Jobid = "0";
			if (Request.Params["Comid"] != null && Pub.IsNumeric(Request.Params["Comid"].ToString()))
			{
				Comid = Pub.ReplaceString(Request.Params["Comid"].ToString());
			}
			if (Request.Params["Jobid"] != null && Pub.IsNumeric(Request.Params["Jobid"].ToString()))
			{
				Jobid = Pub.ReplaceString(Request.Params["Jobid"].ToString());
			}
			string strSql = "Select JobName,CompanyName,WorkPlace,CreateDate,ValidityDays From [bsv_Company_Browse_JobDetail] Where Comid=" + Comid.ToString() + " And Jobid=" + Jobid.ToString();
			SqlDataReader dr1 = Data.ReaderRow(strSql);
			if (dr1 != null)
			{
				string ValidityDays = dr1["ValidityDays"].ToString();
				lbl_JobName.Text = dr1["JobName"].ToString();
				lbl_CompanyName.Text = dr1["CompanyName"].ToString();
				// The end date is CreateDate plus ValidityDays; a job with ValidityDays 30 shows a
				// date 30 days after it was created.
				lbl_EndDate.Text = Convert.ToDateTime(dr1["CreateDate"].ToString()).AddDays(Convert.ToInt32(ValidityDays)).ToShortDateString();
				txt_Body.Text = "这是我在" + pub_WebName + "搜索到的职位，可能很适合你！";
				dr1.Close();
			}
			else
			{
				Response.Redirect("../Public/Error.aspx?Param=2001&Prevurl=../Person/");
				Response.End();
			}
		}
		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			string Sign1 = "0";
			string Comid = "0";
			string Jobid = "0";
			// The ids are read again from Request.Params with the same "0" defaults used at page
			// load, because no control on the page holds them.
			if (Request.Params["Comid"] != null && Pub.IsNumeric(Request.Params["Comid"].ToString()))
			{
				Comid = Pub.ReplaceString(Request.Params["Comid"].ToString());
			}
			if (Request.Params["Jobid"] != null && Pub.IsNumeric(Request.Params["Jobid"].ToString()))
			{
				Jobid = Pub.ReplaceString(Request.Params["Jobid"].ToString());
			}
			string Email = Pub.ReplaceString(txt_Email.Text.ToString());
			string Subject = Pub.ReplaceString(txt_Subject.Text.ToString());
			// The message body goes through ReplaceRichString instead of ReplaceString, and it
			// ends up inside the HTML mail.
			string Body = Pub.ReplaceRichString(txt_Body.Text.ToString());
			string WebName = "";
			string WebDomain = "";
			string WebUrl = "";
			string MailFrom = "";
			string MailUsername = "";
			string MailPassword = "";
			string MailSmtp = "";
			// If no settings row comes back, every mail setting stays an empty string.
			SqlDataReader dr = Sys.System_Parameter_Mail(Sign1);
			if (dr != null)
			{
				WebName = dr["WebName"].ToString();
				WebDomain = dr["WebDomain"].ToString();
				WebUrl = dr["WebUrl"].ToString();
				MailFrom = dr["MailFrom"].ToString();
				MailUsername = dr["MailUsername"].ToString();
				MailPassword = dr["MailPassword"].ToString();
				MailSmtp = dr["MailSmtp"].ToString();
				dr.Close();
			}

			SqlDataReader dr1 = ComDB.Company_Browse_JobDetailRead(Comid, Jobid);
			// This reader has to be advanced with Read before its fields are used; a false result
			// sends the visitor to the same error page used at load.
			if (dr1.Read())
			{
				string Department = "";
				string Mans = "";
				string MonthPay = "";
				string Degree = "";
				string WorkYears = "";
				string Language = "";
				string WorkPlace = "";
				string JobDesc = "";
				string Phone = "";
				string Fax = "";
				string Email1 = "";
				string PostCode = "";
				string TestAddress = "";
				string Address = "";
				//部门
				if (dr1["Department"].ToString() == "0")
				{
					// Department "0" gets fixed text; any other id is looked up by name within
					// this company.
					Department = "本部";
				}
				else
				{
					Department = ComDB.Company_Department_DeName(dr1["Department"].ToString(), Comid);
				}
				//人数
				if (dr1["Mans"].ToString() == "0")
				{
					// Mans "0" gets fixed wording; otherwise the count is followed by the unit
					// character.
					Mans = "若干人";
				}
				else
				{
					Mans = dr1["Mans"].ToString() + "人";
				}
				//月薪
				if (dr1["Astalk"].ToString() == "1")
				{
					MonthPay = "面议";
				}
				else
				{
					// DBNull.Value.ToString() is the empty string, so this only skips an empty
					// MonthPay; when Astalk is "1", the negotiable text is used instead.
					if (dr1["MonthPay"].ToString() != DBNull.Value.ToString())
					{
						MonthPay = Pub.Company_MonthPay(dr1["MonthPay"].ToString());
					}
				}
				//学历
				if (dr1["Degree"].ToString() == "0")
				{
					Degree = "不限";
				}
				else
				{
					Degree = Sys.System_Degree_Read(dr1["Degree"].ToString(), "1");
				}
				//工作经验
				if (dr1["WorkYears"].ToString() == "0")
				{
					WorkYears = "不限";
				}
				else
				{
					WorkYears = Pub.Public_WorkYears(dr1["WorkYears"].ToString());
				}
				//语言
				if (dr1["LanguageSign"].ToString() == "0")
				{
					Language = "不限";
				}
				else
				{
					Language = Sys.System_Language_Read(dr1["LanguageSign"].ToString(), "1");
					if (dr1["LanguageLevel"].ToString() != "0")
					{
						// A nonzero LanguageLevel is appended after a slash, giving text like
						// language name/mastery level.
						Language = Language + "/" + Pub.Person_LanguageMastery(dr1["LanguageLevel"].ToString());
					}
				}
				//工作地点
				if ((dr1["WorkPlace"].ToString() != DBNull.Value.ToString()) && (dr1["WorkPlace"].ToString().Length > 0))
				{
					string[] sXml;
					// WorkPlace holds entries separated by '|', each split on '-' into two place
					// codes. The loop stops before the last segment, so "1-2|3-4|" gives two
					// lookups joined by ';'. Each entry read needs a '-' part.
					sXml = dr1["WorkPlace"].ToString().Split(new char[] { '|' });
					for (int i = 0; i < sXml.Length - 1; i++)
					{
						string[] sXml1;
						sXml1 = sXml[i].Split(new char[] { '-' });
						WorkPlace = WorkPlace + ";" + Sys.System_Place_Read(sXml1[0], sXml1[1], "1");
					}
					if (WorkPlace.ToString() != "")
					{
						// Drops the leading ';' that the loop puts before the first place name.
						WorkPlace = WorkPlace.ToString().Substring(1);
					}
				}
				//职位描述
				if (dr1["JobDesc"].ToString().Length > 0)
				{
					string str = dr1["JobDesc"].ToString();
					// Newlines become <br> and spaces become &nbsp; so the description keeps its
					// layout in the HTML mail.
					str = str.Replace("\n", "<br>");
					str = str.Replace(" ", "&nbsp;");
					JobDesc = str;
				}
				//联系电话
				if (dr1["PhoneKeep"].ToString() == "1")
				{
					if (dr1["Phone"].ToString() != DBNull.Value.ToString() && dr1["Phone"].ToString() != "")
					{
						Phone = "联系电话：" + dr1["Phone"].ToString() + "<br>";
					}
					if (dr1["Fax"].ToString() != DBNull.Value.ToString() && dr1["Fax"].ToString() != "")
					{
						Fax = "传真号码：" + dr1["Fax"].ToString() + "<br>";
					}
				}
				//电子邮箱
				if (dr1["EmailKeep"].ToString() == "1")
				{
					if (dr1["Email"].ToString() != DBNull.Value.ToString() && dr1["Email"].ToString() != "")
					{
						Email1 = "电子邮箱：<a href='mailto:" + dr1["Email"].ToString() + "' class=uline><font color=#FF6600>" + dr1["Email"].ToString() + "</font></a><br>";
					}
				}
				//邮编
				if (dr1["PostCode"].ToString() != DBNull.Value.ToString() && dr1["PostCode"].ToString() != "")
				{
					PostCode = "邮政编码：" + dr1["PostCode"].ToString() + "<br>";
				}
				//面试地址
				if (dr1["TestAddress"].ToString().Length > 0)
				{
					TestAddress = "面试地址：" + dr1["TestAddress"].ToString() + "<br>";
				}
				//通讯地址
				if (dr1["Address"].ToString().Length > 0)
				{
					Address = "通讯地址：" + dr1["Address"].ToString() + "<br>";
				}
				//邮件内容
				string Sign = "0";
				string UserSetting = dr1["UserSetting"].ToString();
				string BeginDate = dr1["BeginDate"].ToString();
				string EndDate = dr1["EndDate"].ToString();
				// Sign becomes "1" only when UserSetting contains "22" and the current time lies
				// between BeginDate and EndDate inclusive. Both dates must parse, or
				// Convert.ToDateTime throws.
				if ((UserSetting.IndexOf("22") >= 0) && Convert.ToDateTime(BeginDate) <= DateTime.Now && Convert.ToDateTime(EndDate) >= DateTime.Now)
				{
					Sign = "1";
				}
				string ViewContact;
				// The chosen style text fills {html_ViewContact}, which shows or hides a block in
				// the template.
				if (Sign == "1")
				{
					ViewContact = "style=display:";
				}
				else
				{
					ViewContact = "style=display:none";
				}
				// The template is read with Encoding.Default, which is the system's ANSI code
				// page, so the file must be saved in that encoding.
				StreamReader objSR = new StreamReader(Server.MapPath("../Public/MailToFriend.htm"), Encoding.Default);
				string MailBody = objSR.ReadToEnd();
				objSR.Close();
				if (Subject == "")
				{
					// An empty subject is replaced with a default that includes the site name.
					Subject = "你的朋友推荐给你的职位 - 来自" + WebName;
				}
				// Each placeholder is replaced by plain string substitution; a placeholder missing
				// from the template is simply never matched.
				MailBody = MailBody.Replace("{html_Body}", Body);
				MailBody = MailBody.Replace("{html_JobName}", dr1["JobName"].ToString());
				MailBody = MailBody.Replace("{html_CompanyName}", dr1["CompanyName"].ToString());
				MailBody = MailBody.Replace("{html_JobProperty}", Pub.Public_JobProperty(dr1["JobProperty"].ToString()));
				MailBody = MailBody.Replace("{html_Department}", Department);
				MailBody = MailBody.Replace("{html_Mans}", Mans);
				MailBody = MailBody.Replace("{html_MonthPay}", MonthPay);
				MailBody = MailBody.Replace("{html_CreateDate}", Convert.ToDateTime(dr1["CreateDate"]).ToShortDateString());
				// {html_UpdateDate} receives CreateDate plus ValidityDays, the same end date shown
				// in lbl_EndDate.
				MailBody = MailBody.Replace("{html_UpdateDate}", Convert.ToDateTime(dr1["CreateDate"]).AddDays(Convert.ToInt32(dr1["ValidityDays"].ToString())).ToShortDateString());
				MailBody = MailBody.Replace("{html_Degree}", Degree);
				MailBody = MailBody.Replace("{html_WorkYears}", WorkYears);
				MailBody = MailBody.Replace("{html_Ages}", Pub.Public_AgeRange(dr1["MinAge"].ToString(), dr1["MaxAge"].ToString()));
				MailBody = MailBody.Replace("{html_Sex}", Pub.Public_Sex(dr1["Sex"].ToString()));
				MailBody = MailBody.Replace("{html_Language}", Language);
				MailBody = MailBody.Replace("{html_ResumeLang}", Pub.Resume_Language(dr1["ResumeLang"].ToString()));
				MailBody = MailBody.Replace("{html_WorkPlace}", WorkPlace);
				MailBody = MailBody.Replace("{html_JobDesc}", JobDesc);
				MailBody = MailBody.Replace("{html_Linkman}", dr1["Linkman"].ToString());
				MailBody = MailBody.Replace("{html_Phone}", Phone);
				MailBody = MailBody.Replace("{html_Fax}", Fax);
				MailBody = MailBody.Replace("{html_Email}", Email1);
				MailBody = MailBody.Replace("{html_PostCode}", PostCode);
				MailBody = MailBody.Replace("{html_TestAddress}", TestAddress);
				MailBody = MailBody.Replace("{html_Address}", Address);
				// Paths are appended to WebUrl with no separator, so WebUrl needs a trailing '/'
				// for these links to resolve.
				MailBody = MailBody.Replace("{html_Favorite}", "<a href=" + WebUrl + "Resume/Res_Job_Favorite.aspx?Comid=" + Comid.ToString() + "&Jobid=" + Jobid.ToString() + " target=_blank>收藏职位</a>");
				MailBody = MailBody.Replace("{html_ToFriend}", "<a href=" + WebUrl + "Person/Per_ToFriend.aspx?Comid=" + Comid.ToString() + "&Jobid=" + Jobid.ToString() + " target=_blank>推荐给好友</a>");
				MailBody = MailBody.Replace("{html_AllJob}", "<a href=" + WebUrl + "Company/Browse/JobDetails.aspx?Comid=" + Comid.ToString() + " target=_blank>公司所有职位</a>");
				MailBody = MailBody.Replace("{html_WebName}", "<a href=" + WebUrl + " target=_blank>" + WebName + "</a>");
				MailBody = MailBody.Replace("{html_ViewContact}", ViewContact);
				string EmailCheck = Pub.SendMail(Email, Subject, MailBody, MailFrom, MailUsername, MailPassword, MailSmtp, "html");
				// The alert closes the window after sending.
				Response.Write("<script>alert('发送成功！');window.close();</script>");
				dr1.Close();
			}
			else
			{
				Response.Redirect("../Public/Error.aspx?Param=2001&Prevurl=../Person/");
				Response.End();
			}
		}

	}//Class_End
}//Namespace_End
