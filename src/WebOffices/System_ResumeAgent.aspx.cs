/*
 * Sends each subscribed company an HTML email listing the resumes created since the last send
 * date, then moves that date to now. On the first load, cfg_Manage_Juris checks the administrator
 * session. pub_Initial then reads the site name and the last send date into the subject, the body
 * and a hidden field. On the send postback, btn_Send_Click reads the mail settings and walks every
 * subscription with AgentFlag=1. For each one it builds a resume query from the stored criteria,
 * renders the matches as a table and mails it. The hidden send date links the two requests and
 * marks which resumes count as new.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Globalization;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class System_ResumeAgent : System.Web.UI.Page
	{
		protected TextBox                txt_Subject;
		protected FreeTextBoxControls.FreeTextBox txt_Body;
		protected Button                 btn_Send;
		protected Label                  lbl_Error;
		protected RequiredFieldValidator rfv_Subject;
		protected RequiredFieldValidator rfv_Body;
		/// <summary>
		/// Carries the send date read by pub_Initial into the postback, so the query filters
		/// against the same date the page showed.
		/// </summary>
		protected HtmlInputHidden        hid_SendDate;
		protected Publics           Public  = new Publics();
		protected Offices           Offices = new Offices();
		protected Database          data    = new Database();
		private Systems           Sys  = new Systems();
		/// <summary>
		/// Both public strings are set by pub_Initial; pub_SendDate is the range from the last send
		/// date to today.
		/// </summary>
		public    string pub_WebName;
		public    string pub_SendDate;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request, postbacks included, before any data is read; a failed check
			// redirects, which ends the request.
			cfg_Manage_Juris();
			if (!Page.IsPostBack)
			{
				// Editor setup and default texts are applied only on first load, so a postback
				// keeps the subject and body the administrator edited.
				txt_Body.AutoConfigure = (FreeTextBoxControls.AutoConfigure)3;
				pub_Initial();
            }
		}


		#region 初始定义------------------------

		/// <summary>
		/// All three session values must exist and name plus code must pass
		/// Offices.Security_Manage_Valid, otherwise the session is abandoned and the user goes to
		/// login; a valid administrator whose permission string lacks "0109" goes to the error page
		/// instead.
		/// </summary>
		private void cfg_Manage_Juris()
		{
			//检查登录
			if ((Session["SuperName"]!=null) && (Session["SuperCode"]!=null) && (Session["SuperSet"]!=null)){
				string SuperName    = Session["SuperName"].ToString();
				string SuperCode    = Session["SuperCode"].ToString();
				string SuperSet     = Session["SuperSet"].ToString();
				if (Offices.Security_Manage_Valid(SuperName,SuperCode)){
					if (SuperSet.IndexOf("0109")<0){
						Response.Redirect("Error.aspx?Param=9001");
					}
				}else{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}else{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}

		#endregion




		#region 标题

		private void pub_Initial()
		{
			string SqlStr,Subid;
			Subid = "0";
			// Only the parameter row with Subid 0 is read.
			SqlStr = "Select WebName,ResumeAgentSendDate From [bst_System_Parameter] Where Subid="+Subid;
			SqlDataReader MyData = data.ReaderRow(SqlStr);
			if (MyData!=null){
				pub_WebName        = MyData["WebName"].ToString();
				// Keeps the raw stored value for the postback, while the next line holds a
				// reformatted display copy.
				hid_SendDate.Value = MyData["ResumeAgentSendDate"].ToString();
				// Convert.ToDateTime throws if the stored value is empty or not a date.
				pub_SendDate       = Convert.ToDateTime(MyData["ResumeAgentSendDate"].ToString()).ToShortDateString()+" ～ "+DateTime.Now.ToShortDateString();
				txt_Subject.Text   = "您收到订阅的简历 - 来自"+pub_WebName;
				txt_Body.Text      = "尊敬的先生/女士，您好！我们是"+pub_WebName+",现将您订阅的求职者简历发送给您，以供您筛选和招聘：";
				MyData.Close();
			}
		}

		#endregion




		#region 邮件管理

		/// <summary>
		/// Depends on hid_SendDate from the first load. It sends one message per active
		/// subscription and then stamps the new send date.
		/// </summary>
		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			string NowDate;
			string Subid     = "0";
			string Subject   = "";
			string Body      = "";
			string MailSmtp  = "";
			string MailFrom  = "";
			string MailPassword = "";
			string MailUsername = "";
			string WebName   = "";
			string WebDomain = "";
			string WebUrl    = "";
			string JobType   = "";
			string WishWorkPlace   = "";
			string Trade          = "0";
			string WishJobProperty= "0";
			string Degree         = "0";
			string WorkYears      = "0";
			string Sex            = "0";
			string MinAge         = "0";
			string MaxAge         = "0";
			string WorkPlace      = "";
			string SearchDate     = "0";
			string TxtKey         = "";
			string EnResume       = "0";
			string AcceptMail     = "";
			// Default cap on resumes per email; each subscription's MaxNum replaces it.
			string MaxNum         = "20";
			string SqlStr1,SqlStr2,Mid;
			string Resid     = "0";
			string Resname   = "";
			string Sex2      = "";
			string Degree2   = "0";
			string CurrentJobType2 = "0";
			string CurrentJob2     = "";
			string WorkPlaceArea2  = "0";
			string WorkPlaceCity2  = "0";
			string WorkYears3 = "0";
			string UpdateDate  = "";
			string MsgStr2    = "";
			// Doubling single quotes keeps the date inside the quoted SQL literal it is spliced
			// into below.
			NowDate = hid_SendDate.Value.ToString().Replace("'","''");
			Subject = Public.ReplaceString(txt_Subject.Text.ToString());
			Body    = txt_Body. Text.ToString();
			//邮箱设置
			SqlDataReader sdr8 = Sys.System_Parameter_Mail(Subid);
			if (sdr8!=null){
				MailFrom     = sdr8["MailFrom"].ToString();
				MailUsername = sdr8["MailUsername"].ToString();
				MailPassword = sdr8["MailPassword"].ToString();
				MailSmtp     = sdr8["MailSmtp"].ToString();
				WebName      = sdr8["WebName"].ToString();
				WebDomain    = sdr8["WebDomain"].ToString();
				WebUrl       = sdr8["WebUrl"].ToString();
			}
			sdr8.Close();

			//读取订阅列表
			SqlStr1 = "Select Mid,Comid,Username,SearchName,JobType,WishWorkPlace,Trade,JobProperty,Degree,WorkYears,Sex,MinAge,MaxAge,WorkPlace,PublishDate,TxtKey,AgentFlag,AcceptMail,MaxNum,UpdateDate,EnResume From [bst_Company_Searcher] Where AgentFlag=1 Order By UpdateDate Desc";
			SqlDataReader MyData = data.ReaderRows(SqlStr1);
			while (MyData.Read())
			{
				JobType  = MyData["JobType"].ToString().Replace("'","''");
				WishWorkPlace = MyData["WishWorkPlace"].ToString().Replace("'","''");
				Trade         = MyData["Trade"].ToString().Replace("'","''");
				// ToIntText turns numeric criteria into plain integer text or a fallback, e.g.
				// MaxNum "abc" becomes "20" and " 15 " becomes "15", so they can be spliced into
				// the SQL unquoted.
				WishJobProperty= ToIntText(MyData["JobProperty"].ToString(),"0");
				Degree         = ToIntText(MyData["Degree"].ToString(),"0");
				WorkYears      = ToIntText(MyData["WorkYears"].ToString(),"0");
				Sex            = MyData["Sex"].ToString();
				MinAge         = ToIntText(MyData["MinAge"].ToString(),"0");
				MaxAge         = ToIntText(MyData["MaxAge"].ToString(),"0");
				WorkPlace      = ToIntText(MyData["WorkPlace"].ToString(),"");
				SearchDate     = ToIntText(MyData["PublishDate"].ToString(),"0");
				EnResume       = MyData["EnResume"].ToString();
				TxtKey         = MyData["TxtKey"].ToString().Replace("'","''");
				AcceptMail     = MyData["AcceptMail"].ToString();
				MaxNum         = ToIntText(MyData["MaxNum"].ToString(),"20");
				// The message restarts from the style and header row for each subscription, so
				// each email carries only its own matches.
				MsgStr2    = "<style type=text/css>td{font-size: 12px;line-height: 1.6em;}</style>";
				MsgStr2    = MsgStr2 + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#CCCCCC>";
				MsgStr2    = MsgStr2 + "<tr bgcolor=#efefef>";
				MsgStr2    = MsgStr2 + "<td width=5% align=center>编号</td>";
				MsgStr2    = MsgStr2 + "<td width=15%>姓名</td>";
				MsgStr2    = MsgStr2 + "<td width=6% align=center>性别</td>";
				MsgStr2    = MsgStr2 + "<td width=8% align=center>学历</td>";
				MsgStr2    = MsgStr2 + "<td width=30%>从事职业</td>";
				MsgStr2    = MsgStr2 + "<td width=15%>现居住地</td>";
				MsgStr2    = MsgStr2 + "<td width=11%>工作经验</td>";
				MsgStr2    = MsgStr2 + "<td align=center>更新日期</td>";
				MsgStr2    = MsgStr2 + "</tr>";
				//更新后的简历
				SqlDataReader MyData2;
				// Row numbers restart at 1 for each subscription.
				int Count=1;
				// Top MaxNum caps the list. The base filter keeps resumes with Flag, VisitState
				// and CnResume equal to 1 that were created on or after the last send date.
				SqlStr2 = "Select Top "+MaxNum+" Perid,Resid,RealName,Sex,Degree,CurrentJobType,CurrentJob,WorkPlaceArea,WorkPlaceCity,WorkYears,UpdateDate From [bsv_Person_Resume_SearchList] As s Where Flag=1 And VisitState=1 And CnResume=1 And Datediff(d,'"+NowDate+"',CreateDate)>=0";
				// The keyword clause is always added; an empty TxtKey gives Like '%%', which
				// matches any non-null text.
				SqlStr2 = SqlStr2+"  And (RealName Like '%"+TxtKey+"%' or Appraise Like '%"+TxtKey+"%' or SkillDesc Like '%"+TxtKey+"%' or cnJobName Like '%"+TxtKey+"%')";
				// For job type and wish place, empty or "1000" adds no filter; Trade and Degree
				// use empty or "0" instead.
				if ((JobType!="") && (JobType!="1000")) {SqlStr2 = SqlStr2+" And WishJob Like '%"+JobType+"%'";}
				if ((WishWorkPlace!="") && (WishWorkPlace!="1000")) {SqlStr2 = SqlStr2+" And WishWorkPlace Like '%"+WishWorkPlace+"%'";}
				if ((Trade!="") && (Trade!="0")) {SqlStr2 = SqlStr2+" And WishTrade Like '%"+Trade+"%'";}
				if ((WishJobProperty!="") && (WishJobProperty!="0")) {SqlStr2 = SqlStr2+" And WishJobProperty="+WishJobProperty;}
				if ((Degree!="") && (Degree!="0")) {SqlStr2 = SqlStr2+" And Degree>="+Degree;}
				// A positive value sets a minimum and a negative one an exact match: 3 gives
				// WorkYears>=3, -1 gives WorkYears=-1, and 0 adds nothing.
				if (WorkYears!="0") {if (Convert.ToInt32(WorkYears)>0){SqlStr2 = SqlStr2+" And WorkYears>="+WorkYears;}if (Convert.ToInt32(WorkYears)<0){SqlStr2 = SqlStr2+" And WorkYears="+WorkYears;}}
				// Subscription sex 1 maps to stored Sex=1 and 2 maps to Sex=0; any other value
				// adds no filter.
				if ((Sex!="") && (Public.IsNumeric(Sex))){if (Sex=="1"){SqlStr2 = SqlStr2+" And Sex=1";}if (Sex=="2"){SqlStr2 = SqlStr2+" And Sex=0";}}
				// A zero bound is open, so MinAge 25 with MaxAge 0 adds only age>=25, and both 0
				// adds nothing. Age is the calendar-year difference from BirthDate, and rows
				// without a birth date drop out whenever a bound applies.
				if ((Public.IsNumeric(MinAge))&&(Public.IsNumeric(MaxAge))) {if ((MinAge!="0") && (MaxAge!="0")){SqlStr2 = SqlStr2+" And Len(BirthDate)>0 And DateDiff(year,BirthDate,GetDate())>="+MinAge+" And  DateDiff(year,BirthDate,GetDate())<="+MaxAge;}else if ((MinAge!="0") && (MaxAge=="0")){SqlStr2 = SqlStr2+" And Len(BirthDate)>0 And DateDiff(year,BirthDate,GetDate())>="+MinAge;}else if ((MinAge=="0") && (MaxAge!="0")){SqlStr2 = SqlStr2+" And Len(BirthDate)>0 And DateDiff(year,BirthDate,GetDate())<="+MaxAge;}}
				// One WorkPlace code matches either the area or the city column.
				if ((WorkPlace!="") && (WorkPlace!="1000")) {SqlStr2 = SqlStr2+" And (WorkPlaceArea="+WorkPlace+" or WorkPlaceCity="+WorkPlace+")";}
				if (EnResume=="1") {SqlStr2 = SqlStr2+" And enResume=1";}
				// Keeps resumes updated in the last SearchDate days; 7 keeps rows updated 0 to 6
				// days ago.
				if ((SearchDate!="") && (SearchDate!="0")) {SqlStr2 = SqlStr2+" And  DateDiff(d,UpdateDate,GetDate())<"+SearchDate;}
				SqlStr2 = SqlStr2+" Order By UpdateDate Desc";
				MyData2 = data.ReaderRows(SqlStr2);
				while (MyData2.Read()){
					Mid                = MyData2["Perid"].ToString();
					Resid              = MyData2["Resid"].ToString();
					Resname            = MyData2["RealName"].ToString();
					Sex2               = MyData2["Sex"].ToString();
					Degree2            = MyData2["Degree"].ToString();
					CurrentJobType2    = MyData2["CurrentJobType"].ToString();
					CurrentJob2        = MyData2["CurrentJob"].ToString();
					WorkPlaceArea2     = MyData2["WorkPlaceArea"].ToString();
					WorkPlaceCity2     = MyData2["WorkPlaceCity"].ToString();
					WorkYears3         = MyData2["WorkYears"].ToString();
					UpdateDate         = Convert.ToDateTime(MyData2["UpdateDate"].ToString()).ToShortDateString();
					// Stored codes are turned into display text by the shared helpers before they
					// go into the row.
					Sex2        = Public.Person_Sex(Sex2);
					Degree2     = Sys.System_Degree_Read(Degree2,"1");
					CurrentJob2 = Sys.System_JobType_Read(CurrentJobType2,CurrentJob2,"1");
					WorkPlaceArea2 = Sys.System_Place_Read(WorkPlaceArea2,WorkPlaceCity2,"1");
					WorkYears3     = Public.Public_WorkYears(WorkYears3);
					MsgStr2    = MsgStr2 + "<tr bgcolor=#FFFFFF>";
					MsgStr2    = MsgStr2 + "<td width=5% align=center>"+Count+"</td>";
					// The name links to the resume's static page under WebUrl, named by Resid.
					MsgStr2    = MsgStr2 + "<td width=15%><a href="+WebUrl+"Html/Resume/"+Resid+".html target=_blank>"+Resname+"</a></td>";
					MsgStr2    = MsgStr2 + "<td width=6% align=center>"+Sex2+"</td>";
					MsgStr2    = MsgStr2 + "<td width=8% align=center>"+Degree2+"</td>";
					MsgStr2    = MsgStr2 + "<td width=30%>"+CurrentJob2+"</td>";
					MsgStr2    = MsgStr2 + "<td width=15%>"+WorkPlaceArea2+"</td>";
					MsgStr2    = MsgStr2 + "<td width=11%>"+WorkYears3+"</td>";
					MsgStr2    = MsgStr2 + "<td align=center>"+UpdateDate+"</td>";
					MsgStr2    = MsgStr2 + "</tr>";
					Count      = Count+1;
				}
				MyData2.Close();
				MsgStr2 = MsgStr2 + "</table>";
				MsgStr2 = MsgStr2 + "<hr size=1 color=#cccccc><br>";
				MsgStr2 = MsgStr2 + WebName+" "+WebDomain;
				//发送订阅邮件
				string SendMail = Public.SendMail(AcceptMail,Subject,Body+"<br><br>"+MsgStr2,MailFrom,MailUsername,MailPassword,MailSmtp,"html");
			}
			MyData.Close();
			//处理时间更新
			data.UpdateData("Update [bst_System_Parameter] Set ResumeAgentSendDate=Getdate() Where Subid="+Subid.ToString());
			// The alert then reloads the page, so pub_Initial shows the new date.
			Response.Write("<script>alert('简历订阅发送成功！');location.href='System_ResumeAgent.aspx';</script>");    
		}

		/// <summary>
		/// Parses with invariant culture and integer style, which allows surrounding whitespace and
		/// a leading sign, then reformats, so "-02" gives "-2"; empty, unparsable or out-of-range
		/// text returns fallback.
		/// </summary>
		private static string ToIntText(string value, string fallback)
		{
			int n;
			if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)){return n.ToString(CultureInfo.InvariantCulture);}
			return fallback;
		}

		#endregion


        #region Web 窗体设计器生成的代码

        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
	}
}
