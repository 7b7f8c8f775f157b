/*
 * Shows a form for recommending a job posting to a friend and sends it by e-mail. On load it
 * resolves the site id and reads the site parameters. It then looks up the job named by the Comid
 * and Jobid request values to show its name, company and expiry date, and prefills a message that
 * mentions the site name. Sending rereads those ids and loads the site's mail settings and the
 * full job record. It turns the job's codes into display text, fills the placeholders of an HTML
 * template file with them, and mails the result. Missing or non-numeric ids fall back to "0", and
 * a job that is not found leads to the error page with Param=2001.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Text;
using DranoVio.Components;

namespace DranoVio.c_Person {
	public class Per_ToFriend : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		protected Label lbl_JobName;
		protected Label lbl_CompanyName;
		protected Label lbl_EndDate;
		protected TextBox txt_Email;
		protected TextBox txt_Subject;
		protected TextBox txt_Body;
		protected RequiredFieldValidator rfv_Email;
		protected RegularExpressionValidator rev_Email;
		protected Button btn_Send;
		private Publics bll = new Publics();
		private Database dal = new Database();
		private Systems bll_sys = new Systems();
		private CompanyDB dal_cpy = new CompanyDB();
		/// <summary>
		/// Subid comes from the session first, then from a numeric Subid request value, and
		/// otherwise stays "0". The result is written back to the session for later requests. This
		/// runs on postbacks too, so the send handler sees pub_Subid set.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			pub_Subid = "0";
			if (Session["Subid"]!=null)	{ 
				pub_Subid = Session["Subid"].ToString();
			} else if ((Request.Params["Subid"]!=null) && (bll.IsNumeric(Request.Params["Subid"].ToString()))) {
				pub_Subid=bll.ReplaceString(Request.Params["Subid"].ToString());
			}
			Session["Subid"]=pub_Subid;
			if (!(this.Page.IsPostBack)) {
				// Read_Parameter must run first, because Check_Login puts pub_WebName into the
				// default message body.
				Read_Parameter();
				Check_Login();
			}
		}
		//读取系统参数
		void Read_Parameter()
		{
			// This local bll hides the Publics field of the same name inside this method only.
			DranoVio.Components.Systems bll = new DranoVio.Components.Systems();
			SqlDataReader dr=bll.System_Parameter_Title(pub_Subid);
			if ((dr!=null))
			{
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				//网站名称
				pub_WebName=dr["WebName"].ToString();
				dr.Close();
			}
		}

		/// <summary>
		/// Loads the job preview. Each id must pass bll.IsNumeric, otherwise it stays "0". The end
		/// date is CreateDate plus ValidityDays: a job created 10 days ago with 30 validity days
		/// shows a date 20 days from now.
		/// </summary>
		void Check_Login() {
			string strSql;
			string pub_ComId="0";
			string pub_JobId="0";
			if (Request.Params["Comid"]!=null && bll.IsNumeric(Request.Params["Comid"].ToString())) pub_ComId = bll.ReplaceString(Request.Params["Comid"].ToString());
			if (Request.Params["Jobid"]!=null && bll.IsNumeric(Request.Params["Jobid"].ToString())) pub_JobId = bll.ReplaceString(Request.Params["Jobid"].ToString());
			strSql="Select JobName,CompanyName,WorkPlace,CreateDate,ValidityDays From [bsv_Company_Browse_JobDetail] Where Comid="+pub_ComId+" And Jobid="+pub_JobId;
			SqlDataReader dr=dal.ReaderRow(strSql);
			if ((dr!=null))
			{
				string ValidityDays = dr["ValidityDays"].ToString();
				lbl_JobName.Text = dr["JobName"].ToString();
				lbl_CompanyName.Text = dr["CompanyName"].ToString();
				lbl_EndDate.Text = Convert.ToDateTime(dr["CreateDate"].ToString()).AddDays(Convert.ToInt32(ValidityDays)).ToShortDateString();
				txt_Body.Text = "这是我在" + pub_WebName + "搜索到的职位，可能很适合你！";
				dr.Close();
			}
			else
			{
				// The error page receives Param=2001 and a Prevurl leading back to the person
				// section.
				Response.Redirect("../c_Public/Error.aspx?Param=2001&Prevurl=../c_Person/");
                Response.End();
			}
		}
		protected void btn_Send_Click(Object sender, EventArgs e)
		{
			// pub_Subid here is the value Page_Load set on this same postback.
			string pub_Subid = this.pub_Subid;
			string pub_ComId = "0";
			string pub_JobId = "0";
			string Email,Subject,Body;
			// The mail settings stay empty strings when System_Parameter_Mail returns null, and
			// they are passed to SendMail unchanged.
			string WebName="",WebDomain="",WebUrl="",MailFrom="",MailUsername="",MailPassword="",MailSmtp="";
			if (Request.Params["Comid"]!=null && bll.IsNumeric(Request.Params["Comid"].ToString())) pub_ComId = bll.ReplaceString(Request.Params["Comid"].ToString());
			if (Request.Params["Jobid"]!=null && bll.IsNumeric(Request.Params["Jobid"].ToString())) pub_JobId = bll.ReplaceString(Request.Params["Jobid"].ToString());
			// The address and subject go through ReplaceString. The body goes through
			// ReplaceRichString instead and is inserted into the HTML template as it is.
			Email=bll.ReplaceString(txt_Email.Text.ToString());
			Subject=bll.ReplaceString(txt_Subject.Text.ToString());
			Body=bll.ReplaceRichString(txt_Body.Text.ToString());
			SqlDataReader dr=bll_sys.System_Parameter_Mail(pub_Subid);
			if ((dr!=null))
			{
				WebName=dr["WebName"].ToString();
				WebDomain=dr["WebDomain"].ToString();
				WebUrl=dr["WebUrl"].ToString();
				MailFrom=dr["MailFrom"].ToString();
				MailUsername=dr["MailUsername"].ToString();
				MailPassword=dr["MailPassword"].ToString();
				MailSmtp=dr["MailSmtp"].ToString();
				dr.Close();
			}
			SqlDataReader rs=dal_cpy.Company_Browse_JobDetailRead(pub_ComId, pub_JobId);
			// Only the first row is used. When no job is found, the visitor goes to the same error
			// page used on load.
			if (rs.Read())
			{
				string Department = "",Mans="",MonthPay="",Degree = "",WorkYears = "",Language="",WorkPlace = "",JobDesc = "";
				string Phone = "",Fax = "",Email2 = "",PostCode="",TestAddress="",Address="";
				
				// For department, head count, degree, work years and language, code "0" maps to a
				// fixed label; other codes are resolved through lookup methods.
				if (rs["Department"].ToString()=="0") { Department = "本部"; } else { Department = dal_cpy.Company_Department_DeName(rs["Department"].ToString(),pub_ComId); }
				if (rs["Mans"].ToString()=="0") { Mans = "若干人"; } else { Mans = rs["Mans"].ToString()+"人"; }
				//加入面议选项
				if (rs["Astalk"].ToString()=="1") {
					// Astalk "1" shows the negotiable label instead of any MonthPay.
					// DBNull.Value.ToString() is the empty string, so the MonthPay test only skips
					// empty values.
					MonthPay="面议";
				}
				else if (rs["MonthPay"].ToString()!=System.DBNull.Value.ToString()) MonthPay = bll.Company_MonthPay(rs["MonthPay"].ToString());
				if (rs["Degree"].ToString()=="0") { Degree = "不限"; } else { Degree = bll_sys.System_Degree_Read(rs["Degree"].ToString(),"1"); }
				if (rs["WorkYears"].ToString()=="0") { WorkYears = "不限"; } else { WorkYears = bll.Public_WorkYears(rs["WorkYears"].ToString()); }
				if (rs["LanguageSign"].ToString()=="0") {
					Language="不限";
				} else {
					Language=bll_sys.System_Language_Read(rs["LanguageSign"].ToString(),"1"); 
					if (rs["LanguageLevel"].ToString()!="0") Language=Language+"/"+bll.Person_LanguageMastery(rs["LanguageLevel"].ToString());
				}
				// WorkPlace holds code pairs joined by '|', and each pair is split on '-' into the
				// two codes for System_Place_Read. The loop skips the last '|' part, which is
				// empty when the value ends with '|'. For "1-2|3-4|" the split gives three parts,
				// the loop builds ";A;B", and Substring(1) drops the leading ';' to give "A;B".
				if (rs["WorkPlace"].ToString()!=System.DBNull.Value.ToString() && rs["WorkPlace"].ToString().Length>0) {
					string[] AWorkPlaceC = rs["WorkPlace"].ToString().Split('|');
					for (int i = 0; i < AWorkPlaceC.Length-1 ; i++) {
						string[] sa = AWorkPlaceC[i].Split('-');
						WorkPlace = WorkPlace + ";" + bll_sys.System_Place_Read(sa[0],sa[1],"1");
					}
					if (WorkPlace.ToString()!="") WorkPlace = WorkPlace.ToString().Substring(1);
				}
				//工作内容/职位描述
				if (rs["JobDesc"].ToString().Length>0) {
					string tmpJobDesc=rs["JobDesc"].ToString();
					tmpJobDesc = tmpJobDesc.Replace("\n","<br>");
					tmpJobDesc = tmpJobDesc.Replace(" ","&nbsp;");
					JobDesc = tmpJobDesc;
				}
				//联系方式
				if (rs["PhoneKeep"].ToString()=="1") {
					if (rs["Phone"].ToString()!=System.DBNull.Value.ToString() && rs["Phone"].ToString()!="") {
						Phone = "联系电话：" + rs["Phone"].ToString() + "<br>";
					}
					if (rs["Fax"].ToString()!=System.DBNull.Value.ToString() && rs["Fax"].ToString()!="") {
						Fax = "传真号码：" + rs["Fax"].ToString() + "<br>";
					}
				}
				if (rs["EmailKeep"].ToString()=="1" && rs["Email"].ToString()!=System.DBNull.Value.ToString() && rs["Email"].ToString()!="") {
					Email2 = "电子邮箱：<a href='mailto:" + rs["Email"].ToString() + "' class=uline><font color=#FF6600>" + rs["Email"].ToString() + "</font></a><br>";
				}
				if (rs["PostCode"].ToString()!=System.DBNull.Value.ToString() && rs["PostCode"].ToString()!="") {
					PostCode = "邮政编码：" + rs["PostCode"].ToString() + "<br>";
				}
				if (rs["TestAddress"].ToString().Length>0) {
					TestAddress = "面试地址：" + rs["TestAddress"].ToString() + "<br>";
				}
				if (rs["Address"].ToString().Length>0) {
					Address = "通讯地址：" + rs["Address"].ToString() + "<br>";
				}
				//加入判断是否显示查看联系方式链接
				string ToViewContant="0";//默认隐藏
				string UserSetting;
				string BeginDate;//--置顶开始日期
				string EndDate;//--置顶结束日期
				UserSetting = rs["UserSetting"].ToString();
				BeginDate = rs["BeginDate"].ToString();
				EndDate = rs["EndDate"].ToString();
				//--如果职位具有付费使用可以查看联系方式项目
				//--并且联系方式置顶在有效期内,职位使用付费项目查看联系方式
				if (UserSetting.IndexOf("22")>=0 && (Convert.ToDateTime(BeginDate)<= DateTime.Now && Convert.ToDateTime(EndDate)>=DateTime.Now))
				{
					ToViewContant="1";
				}
				string tmpToViewContant;
				if (ToViewContant=="1") {
					// This string replaces {html_ViewContact}: an empty display value leaves the
					// element visible, while display:none hides it.
					tmpToViewContant = "style=display:";
				}
				else {
					tmpToViewContant = "style=display:none";
				}
				//开始读取html信息
				
				StreamReader sr = new StreamReader(Server.MapPath("../Public/MailToFriend.htm"),System.Text.Encoding.Default);
				string tmpBody;
				tmpBody = sr.ReadToEnd();
				sr.Close();
				// An empty subject gets a default that names the site.
				if (Subject=="") {
					Subject="你的朋友推荐给你的职位 - 来自"+WebName;
				}
				//发送电子邮件
				tmpBody = tmpBody.Replace("{html_Body}",Body);
				tmpBody = tmpBody.Replace("{html_JobName}",rs["JobName"].ToString());
				tmpBody = tmpBody.Replace("{html_CompanyName}",rs["CompanyName"].ToString());
				tmpBody = tmpBody.Replace("{html_JobProperty}",bll.Public_JobProperty(rs["JobProperty"].ToString()));
				tmpBody = tmpBody.Replace("{html_Department}",Department);
				tmpBody = tmpBody.Replace("{html_Mans}",Mans);
				tmpBody = tmpBody.Replace("{html_MonthPay}",MonthPay);
				tmpBody = tmpBody.Replace("{html_CreateDate}",Convert.ToDateTime(rs["CreateDate"]).ToShortDateString());
				// {html_UpdateDate} receives CreateDate plus ValidityDays, the same expiry shown
				// on the form.
				tmpBody = tmpBody.Replace("{html_UpdateDate}",Convert.ToDateTime(rs["CreateDate"]).AddDays(Convert.ToInt32(rs["ValidityDays"].ToString())).ToShortDateString());
				tmpBody = tmpBody.Replace("{html_Degree}",Degree);
				tmpBody = tmpBody.Replace("{html_WorkYears}",WorkYears);
				tmpBody = tmpBody.Replace("{html_Ages}",bll.Public_AgeRange(rs["MinAge"].ToString(),rs["MaxAge"].ToString()));
				tmpBody = tmpBody.Replace("{html_Sex}",bll.Public_Sex(rs["Sex"].ToString()));
				tmpBody = tmpBody.Replace("{html_Language}",Language);
				tmpBody = tmpBody.Replace("{html_ResumeLang}",bll.Resume_Language(rs["ResumeLang"].ToString()));
				tmpBody = tmpBody.Replace("{html_WorkPlace}",WorkPlace);
				tmpBody = tmpBody.Replace("{html_JobDesc}",JobDesc);
				tmpBody = tmpBody.Replace("{html_Linkman}",rs["Linkman"].ToString());
				tmpBody = tmpBody.Replace("{html_Phone}",Phone);
				tmpBody = tmpBody.Replace("{html_Fax}",Fax);
				tmpBody = tmpBody.Replace("{html_Email}",Email2);
				tmpBody = tmpBody.Replace("{html_PostCode}",PostCode);
				tmpBody = tmpBody.Replace("{html_TestAddress}",TestAddress);
				tmpBody = tmpBody.Replace("{html_Address}",Address);
				// Each link is WebUrl followed directly by a relative path, so WebUrl needs its
				// trailing slash for the URLs to join correctly.
				tmpBody = tmpBody.Replace("{html_Favorite}","<a href="+WebUrl+"Resume/Res_Job_Favorite.aspx?Comid="+pub_ComId+"&Jobid="+pub_JobId+" target=_blank>收藏职位</a>");
				tmpBody = tmpBody.Replace("{html_ToFriend}","<a href="+WebUrl+"Person/Per_ToFriend.aspx?Comid="+pub_ComId+"&Jobid="+pub_JobId+" target=_blank>推荐给好友</a>");
				tmpBody = tmpBody.Replace("{html_AllJob}","<a href="+WebUrl+"Company/Browse/JobDetails.aspx?Comid="+pub_ComId+" target=_blank>公司所有职位</a>");
				tmpBody = tmpBody.Replace("{html_WebName}","<a href="+WebUrl+" target=_blank>"+WebName+"</a>");
				//加入判断是否显示查看联系方式链接
				tmpBody = tmpBody.Replace("{html_ViewContact}",tmpToViewContant);
				// After SendMail returns, the written script shows the alert and closes the
				// window.
				string tmpVal=bll.SendMail(Email,Subject,tmpBody,MailFrom,MailUsername,MailPassword,MailSmtp,"html");
				Response.Write("<script>alert('发送成功！');window.close();</script>");
				rs.Close();
			}
			else
			{
				Response.Redirect("../c_Public/Error.aspx?Param=2001&Prevurl=../c_Person/");
                Response.End();
			}
		}	
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load+=new System.EventHandler(this.Page_Load);			
		}
	}	
}
