/*
 * Lets a logged-in administrator send resume-subscription mails. On first load it reads the site
 * name and last send date for the session's Subid and fills in the subject and body. On Send it
 * walks every searcher row with AgentFlag=1 and builds one resume query from that row's own
 * filters. It renders the matches as an HTML table and mails them to that row's AcceptMail. The
 * last send date passes from LoadData to btn_Send_Click through the hidden field hid_SendDate, so
 * only resumes created on or after it are listed. After the loop the stored date is set to the
 * database's current time, and the next run starts from there.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using FreeTextBoxControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class System_ResumeAgent : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_Subject;
		protected FreeTextBox txt_Body;
		protected System.Web.UI.WebControls.Button btn_Send;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Subject;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Body;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_SendDate;
		public string pub_Subid;
		public string pub_WebName;
		public string pub_SendDate;
		Publics mycmd = new Publics();
		Offices mycmd1 = new Offices();
		Database mydata = new Database();
		Systems mycmd2 = new Systems();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限检测(超级管理员超始SuperName!=null,分站管理员为SuperName=null,Aspname必需三者有一);

			if (Session["Subid"] == null)
				Response.Redirect("Login.aspx");
			// Response.Redirect(string) ends the request, so reaching this line means Subid is in
			// session.
			pub_Subid = Session["Subid"].ToString();
			
			// Runs on postbacks too, so the Send click is also guarded by the session check.
			Check_Admin();
			if (!this.Page.IsPostBack)
			{
				txt_Body.AutoConfigure = AutoConfigure.Alternate; //初始化编辑
				// Filling the fields only on first load keeps the administrator's edits to subject
				// and body across the Send postback.
				LoadData();
			}			
		}

		//检测是否登陆
		private void Check_Admin()
		{
			// Both SuperName and Subid must be in session and accepted by
			// Offices.System_Subweb_Valid. Any other case goes to the login page.
			if (Session["SuperName"] != null && Session["Subid"] != null)
			{
				string SuperName = Session["SuperName"].ToString(); //AspName为分站管理员,SuperName为超级管理员
				string Subid = Session["Subid"].ToString();

				if (!mycmd1.System_Subweb_Valid(SuperName,Subid))
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx"); 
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//读取企业网站信息
		private void LoadData()
		{
			string Subid = pub_Subid;
			string sql = "Select WebName,ResumeAgentSendDate From [bst_System_Parameter] Where Subid="+Subid;
			
			SqlDataReader dr = mydata.ReaderRow(sql);
			// When no reader comes back, hid_SendDate stays empty and the form is left blank.
			if (dr!=null)
			{
				pub_WebName = dr["WebName"].ToString();
				hid_SendDate.Value = dr["ResumeAgentSendDate"].ToString();
				// Shows the period this send covers, from the stored send date up to today.
				// Convert.ToDateTime throws if the stored value is empty or not a date.
				pub_SendDate = Convert.ToDateTime(dr["ResumeAgentSendDate"].ToString()).ToShortDateString() + " ～ " + DateTime.Now.ToShortDateString();
				txt_Subject.Text = "您收到订阅的简历 - 来自" + pub_WebName;
				txt_Body.Text = "尊敬的先生/女士，您好！我们是"+pub_WebName+",现将您订阅的求职者简历发送给您，以供您筛选和招聘：";
				dr.Close();
			}
		}

		/// <summary>
		/// True only when the whole string parses as an Int32. For example "5" passes, while "5a"
		/// and "" fail. It decides which numeric filters are appended as bare numbers.
		/// </summary>
		private static bool IsInteger(string value)
		{
			int number;
			return int.TryParse(value, out number);
		}

		//生成订阅简历列表
		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			string SqlStr,Result;
			string Subid = pub_Subid;
			string CompanyName="",WebDomain="",WebUrl="";
			string JobType="",WishWorkPlace="",Trade="0",JobProperty="0",Degree="0",Sex="0",WorkPlace="",PublishDate="",WorkYears="0",Perid;
			string Resid,SendDate,MailSubject,MailBody,RealName,Sex1,Degree1,JobType1,WorkPlace1,WorkPlace2,WorkYears1,UpdateDate,ResumeTable="",AcceptMail;
			string MailFrom="",MailUsername="",MailPassword="",MailSmtp="",EnResume="0",TxtKey="";
			string MaxAge="0",MinAge="0",MaxNum="20";
			// The date comes from the hidden field set in LoadData. Quotes are doubled because it
			// is placed inside a quoted SQL literal.
			SendDate = hid_SendDate.Value.ToString().Replace("'","''");
			MailSubject = mycmd.ReplaceString(txt_Subject.Text.ToString());
			MailBody = txt_Body.Text.ToString();

			// If no mail-settings reader comes back, every mail field stays an empty string and is
			// still passed to SendMail.
			SqlDataReader mydr = mycmd2.System_Parameter_Mail(Subid);
			if (mydr!=null)
			{
				MailFrom = mydr["MailFrom"].ToString();
				MailUsername = mydr["MailUsername"].ToString();
				MailPassword = mydr["MailPassword"].ToString();
				MailSmtp = mydr["MailSmtp"].ToString();
				CompanyName = mydr["WebName"].ToString();
				WebDomain = mydr["WebDomain"].ToString();
				WebUrl = mydr["WebUrl"].ToString();
				mydr.Close();
			}

			// Each searcher with AgentFlag=1 produces one mail, handled in order of newest
			// UpdateDate first.
			SqlStr = "Select Mid,Comid,Username,SearchName,JobType,WishWorkPlace,Trade,JobProperty,Degree,WorkYears,Sex,MinAge,MaxAge,WorkPlace,PublishDate,TxtKey,AgentFlag,AcceptMail,MaxNum,UpdateDate,EnResume From [bst_Company_Searcher] Where AgentFlag=1 Order By UpdateDate Desc"; 
			mydr = mydata.ReaderRows(SqlStr);
			while (mydr.Read())
			{
				//搜索参数
				JobType = mydr["JobType"].ToString().Replace("'","''");
				WishWorkPlace = mydr["WishWorkPlace"].ToString().Replace("'","''");
				Trade = mydr["Trade"].ToString().Replace("'","''");
				JobProperty = mydr["JobProperty"].ToString();
				Degree = mydr["Degree"].ToString();
				WorkYears = mydr["WorkYears"].ToString();
				Sex = mydr["Sex"].ToString();
				MinAge = mydr["MinAge"].ToString();
				MaxAge = mydr["MaxAge"].ToString();
				WorkPlace = mydr["WorkPlace"].ToString();
				PublishDate = mydr["PublishDate"].ToString();
				EnResume = mydr["EnResume"].ToString();
				TxtKey = mydr["TxtKey"].ToString().Replace("'","''");
				AcceptMail = mydr["AcceptMail"].ToString();
				MaxNum = mydr["MaxNum"].ToString();
				// MaxNum is placed straight after Top, so anything that is not an integer falls
				// back to 20.
				if (!IsInteger(MaxNum))
					MaxNum = "20";

				// Result is rebuilt for each searcher, so each recipient gets only its own
				// matches.
				Result = "<style type=text/css>td{font-size: 12px;line-height: 1.6em;}</style>";
				Result += "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#CCCCCC>";
				Result += "<tr bgcolor=#efefef>";
				Result += "<td width=5% align=center>编号</td>";
				Result += "<td width=15%>姓名</td>";
				Result += "<td width=6% align=center>性别</td>";
				Result += "<td width=8% align=center>学历</td>";
				Result += "<td width=30%>从事职业</td>";
				Result += "<td width=15%>现居住地</td>";
				Result += "<td width=11%>工作经验</td>";
				Result += "<td align=center>更新日期</td>";
				Result += "</tr>";
				//返回搜索简历列表(前多少条)
				SqlStr = "Select Top "+MaxNum+" Perid,Resid,RealName,Sex,Degree,CurrentJobType,CurrentJob,WorkPlaceArea,WorkPlaceCity,WorkYears,UpdateDate From [bsv_Person_Resume_SearchList] As s Where Flag=1 And VisitState=1 And CnResume=1 And Subid="+Subid+" And Datediff(d,'"+SendDate+"',CreateDate)>=0";
				// With an empty TxtKey each Like becomes '%%', which matches any non-null value in
				// those four columns.
				SqlStr += "  And (RealName Like '%"+TxtKey+"%' or Appraise Like '%"+TxtKey+"%' or SkillDesc Like '%"+TxtKey+"%' or cnJobName Like '%"+TxtKey+"%')";
				//应聘职位匹配
				if (JobType!="" && JobType!="1000")
					SqlStr += " And WishJob Like '%"+JobType+"%'";
				//期望工作地点匹配
				if (WishWorkPlace!="" && WishWorkPlace!="1000")
					SqlStr += " And WishWorkPlace Like '%"+WishWorkPlace+"%'";
				//期望行业匹配
				if (Trade!="" && Trade!="0")
					SqlStr += " And WishTrade Like '%"+Trade+"%'";
				//求职类型匹配
				if (JobProperty!="" && JobProperty!="0" && IsInteger(JobProperty))
					SqlStr += " And WishJobProperty="+JobProperty;
				//学历
				if (Degree!="" && Degree!="0" && IsInteger(Degree))
					SqlStr += " And Degree>="+Degree;
				//工作经验
				if (WorkYears != "0" && IsInteger(WorkYears))
				{
					// A positive value means at least that many years, and a negative one means an
					// exact match. For example 3 adds WorkYears>=3, while -1 adds WorkYears=-1.
					if (Convert.ToInt32(WorkYears)>0)
						SqlStr += " And WorkYears>="+WorkYears;
					if (Convert.ToInt32(WorkYears)<0)
						SqlStr += " And WorkYears="+WorkYears;
				}
				//性别
				if (Sex!="" && mycmd.IsNumeric(Sex))
				{
					// A searcher value of 1 filters Sex=1 and 2 filters Sex=0. Any other number
					// adds no sex filter.
					if (Sex=="1")
						SqlStr += " And Sex=1";
					if (Sex=="2")
						SqlStr += " And Sex=0";
				}
				//年龄
				if (mycmd.IsNumeric(MinAge) && mycmd.IsNumeric(MaxAge))
					if (MinAge!="0" && MaxAge != "0")
						SqlStr += " And Len(BirthDate)>0 And DateDiff(year,BirthDate,GetDate())>="+MinAge+" And  DateDiff(year,BirthDate,GetDate())<="+MaxAge;
					else if (MinAge!="0" && MaxAge == "0")
						SqlStr += " And Len(BirthDate)>0 And DateDiff(year,BirthDate,GetDate())>="+MinAge;
					else if (MinAge=="0" && MaxAge != "0")
						SqlStr += " And Len(BirthDate)>0 And DateDiff(year,BirthDate,GetDate())<="+MaxAge;
				//工作地区 
				if (WorkPlace!="" && WorkPlace!="1000" && IsInteger(WorkPlace))
					SqlStr += " And (WorkPlaceArea="+WorkPlace+" or WorkPlaceCity="+WorkPlace+")";
				//只显示已公开
				if (EnResume=="1")
					SqlStr += " And enResume=1";
				//发布时间范围
				if (PublishDate!="" && PublishDate!="0" && IsInteger(PublishDate))
					SqlStr += " And  DateDiff(d,UpdateDate,GetDate())<"+PublishDate;
				// The age, area, public-only and publish-date filters above are all optional. Age
				// uses whole-year DateDiff, and a bound of 0 leaves that side open: MinAge 25 with
				// MaxAge 0 adds only >=25.
				SqlStr += " Order By UpdateDate Desc";

				SqlDataReader dr1 = mydata.ReaderRows(SqlStr);
				// Numbers the rows of this one mail starting from 1.
				int i = 1;
				while (dr1.Read())
				{
					Resid = dr1["Resid"].ToString();
					Perid = dr1["Perid"].ToString();
					RealName = dr1["RealName"].ToString();
					Sex1 = dr1["Sex"].ToString();
					Degree1 = dr1["Degree"].ToString();
					JobType1 = dr1["CurrentJobType"].ToString();
					// Reuses JobType for the resume's current job; the searcher's value is read
					// again for the next row.
					JobType = dr1["CurrentJob"].ToString();
					WorkPlace1 = dr1["WorkPlaceArea"].ToString();
					WorkPlace2 = dr1["WorkPlaceCity"].ToString();
					WorkYears = dr1["WorkYears"].ToString();
					UpdateDate = Convert.ToDateTime(dr1["UpdateDate"].ToString()).ToShortDateString();
					Sex1 = mycmd.Person_Sex(Sex1);
					// Degree, job type and place codes are turned into display text by the Systems
					// helpers, all called with "1".
					Degree1 = mycmd2.System_Degree_Read(Degree1,"1");
					JobType1 = mycmd2.System_JobType_Read(JobType1,JobType,"1");
					WorkPlace1 = mycmd2.System_Place_Read(WorkPlace1,WorkPlace2,"1");
					WorkYears1 = mycmd.Public_WorkYears(WorkYears);

					Result += "<tr bgcolor=#FFFFFF>";
					Result += "<td width=5% align=center>"+i+"</td>";
					// WebUrl is joined directly to Html/Resume/, so it needs its own trailing
					// slash for the link to work.
					Result += "<td width=15%><a href="+WebUrl+"Html/Resume/"+Resid+".html target=_blank>"+RealName+"</a></td>";
					Result += "<td width=6% align=center>"+Sex1+"</td>";
					Result += "<td width=8% align=center>"+Degree1+"</td>";
					Result += "<td width=30%>"+JobType1+"</td>";
					Result += "<td width=15%>"+WorkPlace1+"</td>";
					Result += "<td width=11%>"+WorkYears1+"</td>";
					Result += "<td align=center>"+UpdateDate+"</td>";
					Result += "</tr>";
					i++;
				}
				// dr1 is closed before the next searcher row opens a new reader.
				dr1.Close();
				Result += "</table>";
				Result += "<hr size=1 color=#cccccc><br>";
				
				Result += CompanyName + " " + WebDomain;
				// The sent body is the editor text, two line breaks, then the table with the site
				// name and domain as a signature.
				Result = mycmd.SendMail(AcceptMail,MailSubject,MailBody+"<br><br>"+Result,MailFrom,MailUsername,MailPassword,MailSmtp,"html");
			}
			mydr.Close();

			// Runs once after all mails, even when no searcher matched, and moves the start of the
			// next window to now.
			mydata.UpdateData("Update [bst_System_Parameter] Set ResumeAgentSendDate=Getdate() Where Subid="+Subid.ToString());
			Response.Write("<script>alert('简历订阅发送成功！');location.href='System_ResumeAgent.aspx';</script>");
		}
	}
}
