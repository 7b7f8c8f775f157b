/*
 * Sends job-subscription digests by e-mail for one subsite, from a back-office page. Each request
 * checks that the session holds a valid SuperName/Subid pair and redirects to Login.aspx if not.
 * On first load the page fills a default subject and body from bst_System_Parameter, and keeps the
 * last send date in a hidden field. On send it reads the mail settings, then takes each searcher
 * row with AgentFlag=1. For each one it builds a filtered job query limited to jobs created since
 * that stored date, renders the matches as an HTML table and mails it to the subscriber. Finally
 * it stamps JobAgentSendDate with the database's current time, so the next run starts from there.
 */
using System;
using System.Web;
using System.Web.Security; 
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls; 
using System.Web.UI.WebControls; 
using System.Data.SqlClient;
using DranoVio.Components;
namespace DranoVio.c_WOffices
{
	/// <summary>
	/// System_JobAgent 的摘要说明。
	/// </summary>
	public class System_JobAgent : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_Subject;
		protected FreeTextBoxControls.FreeTextBox txt_Body;
		protected System.Web.UI.WebControls.Button btn_Send;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Subject;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Body;
		/// <summary>
		/// Carries JobAgentSendDate from the first load through the postback; btn_Send_Click uses
		/// it as the earliest CreateDate a job may have.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_SendDate;
		public string pub_Subid;
	
       // 实例化类;
		  DranoVio.Components.Publics        CommonPublics  = new DranoVio.Components.Publics();
          DranoVio.Components.Offices        CommonOffices  = new DranoVio.Components.Offices();
          DranoVio.Components.Database       CommonData     = new DranoVio.Components.Database();
          DranoVio.Components.Systems        CommonSystem   = new DranoVio.Components.Systems();    
     

       #region 代码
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
#endregion 


// 公用变量
	public string pub_WebName;
	/// <summary>
	/// Display text of the form "last send date ～ today", built only on the first load.
	/// </summary>
	public string pub_SendDate;

// 验证登录
private void Page_Load(object sender, System.EventArgs e)
{
  // Response.Redirect(string) ends the response, so a request with no Subid never reaches the
  // ToString call below.
  if( Session["Subid"]== null ) { Response.Redirect("Login.aspx"); }
  pub_Subid = Session["Subid"].ToString();
  Office_Valid_Read();
  if (!this.IsPostBack)
  {
   // 系统信息
   txt_Body.AutoConfigure=FreeTextBoxControls.AutoConfigure.JavaScriptUI;
   // Runs only on the first load, so a subject or body the user edited is not overwritten when the
   // send button posts back.
   System_Parameter_Read();  

  }
}
// 判断是否登录
private void Office_Valid_Read()
{
   // Both session keys must be present, and Offices.System_Subweb_Valid must accept the pair;
   // every other case goes back to the login page.
   if ( Session["SuperName"]!=null && Session["Subid"]!=null )
   {
    String SuperName = Session["SuperName"].ToString();
    String Subid     = Session["Subid"].ToString();

      if(!CommonOffices.System_Subweb_Valid(SuperName,Subid))
        {
       	  Response.Redirect("Login.aspx");
			return;
		}		

   }
   else
   {
   	Response.Redirect("Login.aspx");
   }
}
// 系统信息

private void System_Parameter_Read()
{
	String strSql;
	String Sid = pub_Subid;
	
	strSql = "Select WebName,JobAgentSendDate From [bst_System_Parameter] Where Subid=" + Sid;

	// A non-null result is read straight away without calling Read, so the code treats it as a
	// reader already on the row; with null, every field keeps its default.
	SqlDataReader rst = CommonData.ReaderRow(strSql);
	if (rst != null)
	{
		pub_WebName = rst["WebName"].ToString();
		hid_SendDate.Value = rst["JobAgentSendDate"].ToString();
		pub_SendDate = Convert.ToDateTime(rst["JobAgentSendDate"].ToString()).ToShortDateString() + " ～ " + DateTime.Now.ToShortDateString();
		txt_Subject.Text = "您收到订阅的职位 - 来自" + pub_WebName;
	    txt_Body.Text = "尊敬的先生/女士，您好！我们是" + pub_WebName + ",现将您订阅的职位发送给您，以供您筛选和应聘：";
		rst.Close();
	}
}

// 整数文本
private static string IntegerText(string value, string fallback)
{
	int n;
	// Returns the value as plain invariant-culture digits, or the fallback when it does not parse:
	// "12" gives "12", "-1" gives "-1", " 7 " gives "7", and "" or "abc" gives the fallback. The
	// result is pasted into SQL as a number, so it can only be an integer literal.
	return Int32.TryParse(value, out n) ? n.ToString(System.Globalization.CultureInfo.InvariantCulture) : fallback;
}

// 发送订阅E-mail
protected void btn_Send_Click(object sender, System.EventArgs e)
{

  String Sid,Subject,Body,SendDate,MailBody;
  String WebName="",WebDomain="",WebUrl="";
  String MailFrom="",MailSmtp="",MailUsername="",MailPassword="";
  String JobType = "", WorkPlace = "", Trade = "", JobProperty = "", Degree = "", MonthPay = "";
  // These numeric defaults mean "no filter" in the checks below. MaxNum defaults to 20 rows per
  // mail.
  String WorkYears = "0", Sex = "0", MinAge = "0", MaxAge = "0", PublishDate = "0", AcceptMail = "0";
  String TxtKey = "", MaxNum="20";
  String strSql, Sql;

  Sid = pub_Subid;
  // 文章主体
  SendDate = hid_SendDate.Value.ToString();
  Subject = CommonPublics.ReplaceString(txt_Subject.Text.ToString());
  Body = txt_Body.Text.ToString();

 //email
  SqlDataReader rs = CommonSystem.System_Parameter_Mail(Sid);
  // If no mail-parameter row comes back, the sender, SMTP and site fields stay empty strings.
  if (rs!=null)
	{
    MailFrom     = rs["MailFrom"].ToString(); 
    MailUsername = rs["MailUsername"].ToString();
    MailPassword = rs["MailPassword"].ToString();
    MailSmtp     = rs["MailSmtp"].ToString(); 
    WebName      = rs["WebName"].ToString(); 
    WebDomain    = rs["WebDomain"].ToString(); 
    WebUrl       = rs["WebUrl"].ToString();
	} 
  rs.Close();
  

  // Each active subscription gets its own mail, processed from the most recently updated.
  strSql = "Select Mid,Perid,Username,SearchName,JobType,WorkPlace,Trade,JobProperty,Degree,WorkYears,Sex,MinAge,MaxAge,MonthPay,PublishDate,TxtKey,AgentFlag,AcceptMail,MaxNum,UpdateDate From [bst_Person_Searcher] Where AgentFlag=1 Order By UpdateDate Desc"; 

  rs = CommonData.ReaderRows(strSql);
		while (rs.Read())
		{
         JobType          = rs["JobType"].ToString();
		 WorkPlace        = rs["WorkPlace"].ToString();
		 // Numeric criteria are normalised through IntegerText before being concatenated. JobType,
		 // WorkPlace and TxtKey stay text and are quote-doubled where they are used. AcceptMail is
		 // the recipient address.
		 Trade            = IntegerText(rs["Trade"].ToString(), "0");
		 JobProperty      = IntegerText(rs["JobProperty"].ToString(), "0");
		 Degree           = IntegerText(rs["Degree"].ToString(), "0");
		 WorkYears        = IntegerText(rs["WorkYears"].ToString(), "0");
		 Sex              = IntegerText(rs["Sex"].ToString(), "0");
		 MinAge           = IntegerText(rs["MinAge"].ToString(), "0");
		 MaxAge           = IntegerText(rs["MaxAge"].ToString(), "0");
		 MonthPay         = IntegerText(rs["MonthPay"].ToString(), "0");
		 PublishDate      = IntegerText(rs["PublishDate"].ToString(), "0");
		 TxtKey           = rs["TxtKey"].ToString();
		 AcceptMail       = rs["AcceptMail"].ToString(); 
		 MaxNum           = IntegerText(rs["MaxNum"].ToString(), "20");
   
         // The body is restarted for each subscriber, so a mail lists only that subscriber's
         // matches.
         MailBody = "<style type=text/css>td{font-size: 12px;line-height: 1.6em;}</style>";
         MailBody += "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#CCCCCC>";
         MailBody += "<tr bgcolor=#efefef>";
         MailBody += "<td width=5% align=center>编号</td>";
         MailBody += "<td width=25%>职位名称</td>";
         MailBody += "<td width=30%>公司名称</td>";
         MailBody += "<td width=30%>工作地区</td>";
         MailBody += "<td align=center>发布日期</td>";
         MailBody += "</tr>"; 

      // Base filter: the first MaxNum rows; JobFlag=1; still within the job's ValidityDays;
      // JobName containing TxtKey (an empty key gives '%%' and matches all); same subsite; created
      // on or after SendDate.
      Sql = "Select Top " + MaxNum + " Jobid,Comid,CompanyName,JobName,WorkPlace,CreateDate From [bsv_Company_Browse_JobDetail] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And JobName Like '%" + TxtKey.Replace("'", "''") + "%' And Subid=" + Sid + " And Datediff(d,'" + SendDate.Replace("'", "''") + "',CreateDate)>=0";

	  // "1000" stands for any value in JobType and WorkPlace. Otherwise the saved code is matched
	  // as a substring.
	  if (JobType!="" && JobType!="1000") Sql = Sql + " And JobType Like '%" + JobType.Replace("'", "''") + "%'";
	  if (WorkPlace!="" && WorkPlace!="1000") Sql = Sql + " And WorkPlace Like '%" + WorkPlace.Replace("'", "''") + "%'";
	  // Zero means no filter here; Degree is treated as a minimum rather than an exact match.
	  if (Trade!="" && Trade!="0") Sql = Sql + " And Trade=" + Trade ;   
	  if (JobProperty!="" && JobProperty!="0") Sql = Sql + " And JobProperty=" + JobProperty ;   
	  if (Degree!="" && Degree!="0") Sql = Sql + " And Degree>=" + Degree ; 
	  // A positive value is a minimum and a negative one is matched exactly: 3 adds WorkYears>=3,
	  // and -1 adds WorkYears=-1. IntegerText has already made the value an integer string.
	  if (WorkYears!="0")
	  {
         if (Convert.ToInt32(WorkYears) > 0) Sql = Sql + " And WorkYears>=" + WorkYears;
         if (Convert.ToInt32(WorkYears) < 0) Sql = Sql + " And WorkYears=" + WorkYears;
      }

	  if (Sex!="" && Sex!="0") Sql = Sql + " And Sex=" + Sex ;   


	  // 年龄
	  if((CommonPublics.IsNumeric(MinAge)) && (CommonPublics.IsNumeric(MaxAge))) 
	  {
	    // Both bounds set: the job's age range must fall inside the subscriber's, so 20 and 35
	    // give MinAge>=20 And MaxAge<=35.
	    if(MinAge!="0" && MaxAge!="0")
	    {
			Sql = Sql + " And MinAge>=" + MinAge + " And MaxAge<=" + MaxAge;	        
 	    }
 	    else if (MinAge!="0" && MaxAge=="0")
	    {
			Sql = Sql + " And MinAge>=" + MinAge;	        
 	    }
 	    else if (MinAge=="0" && MaxAge!="0")
	    {
		    // Only a maximum set: jobs whose MinAge is 0 are also excluded.
		    Sql = Sql + " And MinAge<>0 And MaxAge<=" + MaxAge;
 	    }
	  }

	  // A pay filter matches the band exactly and also requires Astalk=0.
	  if (MonthPay!="" && MonthPay!="0")   Sql = Sql + " And MonthPay=" + MonthPay + " And Astalk=0" ;   


	  // 发布时间
	  if (PublishDate!="" && PublishDate!="0")
	  {
	      // PublishDate is a window in days: 7 keeps jobs created fewer than 7 days ago.
	      Sql = Sql + " And  DateDiff(d,CreateDate,GetDate())<" + PublishDate;
	  }	  
	  		           
      // Combined with Top MaxNum, this keeps the most recently updated matches.
      Sql = Sql + " Order By UpdateDate Desc";
 
	    SqlDataReader rs2 = CommonData.ReaderRows(Sql); 
	    int i = 1;
		while (rs2.Read())
		{
          String Comid = rs2["Comid"].ToString();
          String Jobid = rs2["Jobid"].ToString();
          String CompanyName = rs2["CompanyName"].ToString();
          String JobName     = rs2["JobName"].ToString();
          String CreateDate = Convert.ToDateTime(rs2["CreateDate"].ToString()).ToShortDateString(); 
          String WorkPlaceName = rs2["WorkPlace"].ToString(); 
          String WorkPlaceName2 = "";
          if (WorkPlaceName != System.DBNull.Value.ToString() && WorkPlaceName != "")
          {
            // WorkPlace holds "a-b" pairs, each followed by '|'. The loop stops before the last
            // split piece, so "1-2|3-4|" gives two lookups, and the text after the final '|' is
            // skipped. Names are joined with leading commas, and the first comma is removed below.
            String[] sValue1=WorkPlaceName.Split('|');
            for(int j=0; j<sValue1.Length-1;j++)
                {
                    String[] sValue2=sValue1[j].Split('-');           
                    WorkPlaceName2 = WorkPlaceName2 + ","  + CommonSystem.System_Place_Read(sValue2[0],sValue2[1],"1");
                }
            if (WorkPlaceName2 != "") WorkPlaceName2 = WorkPlaceName2.Substring(1);
          }
         
         MailBody = MailBody + "<tr bgcolor=#FFFFFF>";
         MailBody = MailBody + "<td width=5% align=center>" + i + "</td>";
         // WebUrl is joined directly to the relative path, so links work only if it ends with '/'.
         MailBody = MailBody + "<td width=25%><a href=" + WebUrl + "Company/Browse/JobDetail.aspx?Comid=" + Comid + "&Jobid=" + Jobid + " target=_blank>" + JobName + "</a></td>"; 
         MailBody = MailBody + "<td width=30%><a href=" + WebUrl + "Company/Browse/Index.aspx?Comid=" + Comid + " target=_blank>" + CompanyName + "</a></td>"; 
         MailBody = MailBody + "<td width=30%>" + WorkPlaceName2 + "</td>"; 
         MailBody = MailBody + "<td align=center>" + CreateDate + "</td>";
         MailBody = MailBody + "</tr>"; 
            i = i + 1;
		}
		rs2.Close();
		
         MailBody = MailBody + "</table>";

         MailBody = MailBody + "<hr size=1 color=#cccccc><br>";
         MailBody = MailBody + WebName + " " + WebDomain ;

         // A mail is sent even when no job matched, in which case the table holds only its header
         // row.
         String MailError = CommonPublics.SendMail(AcceptMail, Subject, Body+"<br><br>"+MailBody, MailFrom, MailUsername, MailPassword, MailSmtp, "html");
	}
	rs.Close(); 
  //修改订阅时间
  CommonData.UpdateData("Update [bst_System_Parameter] Set JobAgentSendDate=Getdate() Where Subid=" + Sid.ToString());
	// Reloading the page runs the first-load path again, so the hidden field picks up the new send
	// date.
	Response.Write("<script>alert('职位订阅发送成功！');location.href='System_JobAgent.aspx';</script>");

}

}
}
