/*
 * Mails each active job subscription a list of matching job postings, then records the send time.
 * On first load, subGetInfo reads the site name and last send date from the parameter row and
 * fills in a default subject and body. The last send date is kept in hid_SendDate until
 * btn_Send_Click reads it back. For each subscription, btn_Send_Click builds one job query from
 * that row's filters and renders the results as an HTML table. It mails the table to the address
 * in AcceptMail and, once all rows are done, sets JobAgentSendDate to the current time.
 * subPopedomParam runs first on every request.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace DranoVio.WebOffices
{
	///<summary>
	///System_JobAgent 的摘要说明
	///</summary>
	public class System_JobAgent : System.Web.UI.Page
	{
		//自定义变量
		public string pub_WebName,pub_SendDate;
		//控件声明
		protected System.Web.UI.WebControls.TextBox txt_Subject;
		/// <summary>
		/// Rich-text editor for the mail body; its HTML goes into every mail as entered, ahead of
		/// the job table.
		/// </summary>
		protected FreeTextBoxControls.FreeTextBox txt_Body;
		protected System.Web.UI.WebControls.Button btn_Send;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Subject;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Body;
		/// <summary>
		/// Carries the last send date from the first load to the send postback, where it becomes
		/// the earliest CreateDate a listed job may have.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_SendDate;
		//调用组件
		private DranoVio.Components.Publics objPublics = new DranoVio.Components.Publics();
		private DranoVio.Components.Offices objOffices = new DranoVio.Components.Offices();
		private DranoVio.Components.Database objDatabase = new DranoVio.Components.Database();
		private DranoVio.Components.Systems objSystems = new DranoVio.Components.Systems();
		//页面加载
		private void Page_Load(Object Src, EventArgs E)
		{
			// Runs on every request, postbacks included; a Response.Redirect inside it ends the
			// request, so nothing below runs for a rejected user.
			subPopedomParam();
			if(!this.Page.IsPostBack)
			{
				// Defaults are set only on the first load, so subject and body edits survive the
				// postback to btn_Send_Click.
				txt_Body.AutoConfigure=FreeTextBoxControls.AutoConfigure.Alternate;
				subGetInfo();
			}
		}
		//检查管理权限
		private void subPopedomParam()
		{
			// All three session values must be present; otherwise the session is abandoned and the
			// user is sent to Login.aspx.
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string SuperName=Session["SuperName"].ToString();
				string SuperCode=Session["SuperCode"].ToString();
				string SuperSet=Session["SuperSet"].ToString();
				if(objOffices.Security_Manage_Valid(SuperName,SuperCode))
				{
					// A valid user still needs the text 0108 somewhere in SuperSet, or is sent to
					// Error.aspx with Param 9001.
					if(SuperSet.IndexOf("0108")<0)
					{
						Response.Redirect("Error.aspx?Param=9001");
					}
				}
				else
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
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


		//获取网站参数
		private void subGetInfo()
		{
			string strSQL;
			string intno="0";
			// Uses the same Subid 0 that btn_Send_Click passes for mail settings and for the send
			// date update.
			strSQL="Select WebName,JobAgentSendDate From [bst_System_Parameter] Where Subid="+intno;
			SqlDataReader objDataReader=objDatabase.ReaderRow(strSQL);
			// When ReaderRow returns null no defaults are set and hid_SendDate stays empty.
			if(objDataReader!=null)
			{
				pub_WebName=objDataReader["WebName"].ToString();
				hid_SendDate.Value=objDataReader["JobAgentSendDate"].ToString();
				// The displayed range runs from the last send date to today, both as short dates.
				pub_SendDate=Convert.ToDateTime(objDataReader["JobAgentSendDate"].ToString()).ToShortDateString()+" ～ "+DateTime.Now.ToShortDateString();
				txt_Subject.Text="您收到订阅的职位 - 来自"+pub_WebName;
				txt_Body.Text="尊敬的先生/女士，您好！我们是"+pub_WebName+",现将您订阅的职位发送给您，以供您筛选和应聘：";
				objDataReader.Close();
			}
		}


		//发送职位订阅
		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			string strSQL,strJobSQL,strList,strSendDate,strSubject,strBody;
			string Comid,Jobid,CompanyName,JobName,JobPlace,PlaceName,CreateDate;
			string Subid="0";
			string WebName="",WebDomain="",WebUrl="";
			string MailFrom="",MailUsername="",MailPassword="",MailSmtp="";
			string JobType="",WorkPlace="";
			string Trade="0",JobProperty="0",Degree="0",WorkYears="0",Sex="0",MinAge="0",MaxAge="0",MonthPay="0",PublishDate="0";
			string TxtKey="",AcceptMail="";
			string MaxNum="20";
			// The start date comes from the hidden field, so it is the value read when the page
			// was first shown, not re-read now.
			strSendDate=hid_SendDate.Value.ToString();
			// Only the subject goes through ReplaceString; the body HTML is used unchanged.
			strSubject=objPublics.ReplaceString(txt_Subject.Text.ToString());
			strBody=txt_Body.Text.ToString();
			//邮件参数
			SqlDataReader objDataReader=objSystems.System_Parameter_Mail(Subid);
			// If no mail settings are returned, the mail fields stay empty and sending is still
			// attempted with them.
			if(objDataReader!=null)
			{
				MailFrom=objDataReader["MailFrom"].ToString();
				MailUsername=objDataReader["MailUsername"].ToString();
				MailPassword=objDataReader["MailPassword"].ToString();
				MailSmtp=objDataReader["MailSmtp"].ToString();
				WebName=objDataReader["WebName"].ToString();
				WebDomain=objDataReader["WebDomain"].ToString();
				WebUrl=objDataReader["WebUrl"].ToString();
				objDataReader.Close();
			}
			//订阅列表
			strSQL="Select Mid,Perid,Username,SearchName,JobType,WorkPlace,Trade,JobProperty,Degree,WorkYears,Sex,MinAge,MaxAge,MonthPay,PublishDate,TxtKey,AgentFlag,AcceptMail,MaxNum,UpdateDate From [bst_Person_Searcher] Where AgentFlag=1 Order By UpdateDate Desc";
			// Only rows with AgentFlag 1 are mailed, most recently updated first; each row yields
			// exactly one mail built from its own filters.
			objDataReader=objDatabase.ReaderRows(strSQL);
			while(objDataReader.Read())
			{
				JobType=objDataReader["JobType"].ToString();
				WorkPlace=objDataReader["WorkPlace"].ToString();
				Trade=objDataReader["Trade"].ToString();
				JobProperty=objDataReader["JobProperty"].ToString();
				Degree=objDataReader["Degree"].ToString();
				WorkYears=objDataReader["WorkYears"].ToString();
				Sex=objDataReader["Sex"].ToString();
				MinAge=objDataReader["MinAge"].ToString();
				MaxAge=objDataReader["MaxAge"].ToString();
				MonthPay=objDataReader["MonthPay"].ToString();
				PublishDate=objDataReader["PublishDate"].ToString();
				TxtKey=objDataReader["TxtKey"].ToString();
				AcceptMail=objDataReader["AcceptMail"].ToString();
				MaxNum=objDataReader["MaxNum"].ToString();
				// MaxNum becomes the Top count of the job query; a non-numeric value falls back to
				// 20.
				if(!objPublics.IsNumeric(MaxNum))
					MaxNum="20";
				//列表表头
				strList="<style type=text/css>td{font-size: 12px;line-height: 1.6em;}</style>";
				// strList is restarted from the style line for every subscriber, so no rows carry
				// over between mails.
				strList+="<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#CCCCCC>";
				strList+="<tr bgcolor=#efefef>";
				strList+="<td width=5% align=center>编号</td>";
				strList+="<td width=25%>职位名称</td>";
				strList+="<td width=30%>公司名称</td>";
				strList+="<td width=30%>工作地区</td>";
				strList+="<td align=center>发布日期</td>";
				strList+="</tr>";
				//搜索条件
				strJobSQL="Select Top "+MaxNum+" Jobid,Comid,CompanyName,JobName,WorkPlace,CreateDate From [bsv_Company_Browse_JobDetail] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And JobName Like '%"+TxtKey.Replace("'","''")+"%' And Datediff(d,'"+strSendDate.Replace("'","''")+"',CreateDate)>=0";
				// JobType and WorkPlace are matched as substrings; an empty value or 1000 adds no
				// condition.
				if(JobType!="" && JobType!="1000")
					strJobSQL=strJobSQL+" And JobType Like '%"+JobType.Replace("'","''")+"%'";
				if(WorkPlace!="" && WorkPlace!="1000")
					strJobSQL=strJobSQL+" And WorkPlace Like '%"+WorkPlace.Replace("'","''")+"%'";
				int intValue;
				// Numeric filters are added only when the text parses as an int and is not 0; the
				// parsed value, not the raw text, goes into the SQL.
				if(Trade!="" && Trade!="0" && int.TryParse(Trade,out intValue))
					strJobSQL=strJobSQL+" And Trade="+intValue.ToString();
				if(JobProperty!="" && JobProperty!="0" && int.TryParse(JobProperty,out intValue))
					strJobSQL=strJobSQL+" And JobProperty="+intValue.ToString();
				if(Degree!="" && Degree!="0" && int.TryParse(Degree,out intValue))
					strJobSQL=strJobSQL+" And Degree>="+intValue.ToString();
				if(WorkYears!="" && WorkYears!="0" && int.TryParse(WorkYears,out intValue))
				{
					int intWorkYears=Convert.ToInt32(WorkYears);
					// Positive values are minimums and negative values must match exactly: 3 gives
					// WorkYears>=3, while -1 gives WorkYears=-1.
					if(intWorkYears>0)
						strJobSQL=strJobSQL+" And WorkYears>="+intWorkYears.ToString();
					if(intWorkYears<0)
						strJobSQL=strJobSQL+" And WorkYears="+intWorkYears.ToString();
				}
				if(Sex!="" && Sex!="0" && int.TryParse(Sex,out intValue))
					strJobSQL=strJobSQL+" And Sex="+intValue.ToString();
				if(objPublics.IsNumeric(MinAge) && objPublics.IsNumeric(MaxAge))
				{
					// Example: MinAge 20 and MaxAge 35 gives MinAge>=20 And MaxAge<=35. MinAge 0
					// and MaxAge 35 gives MinAge<>0 And MaxAge<=35. Both 0 adds nothing.
					if(MinAge!="0" && MaxAge!="0")
						strJobSQL=strJobSQL+" And MinAge>="+MinAge+" And MaxAge<="+MaxAge;
					else if(MinAge!="0" && MaxAge=="0")
						strJobSQL=strJobSQL+" And MinAge>="+MinAge;
					else if(MinAge=="0" && MaxAge!="0")
						strJobSQL=strJobSQL+" And MinAge<>0 And MaxAge<="+MaxAge;
				}
				if(MonthPay!="" && MonthPay!="0" && int.TryParse(MonthPay,out intValue))
					strJobSQL=strJobSQL+" And MonthPay="+intValue.ToString()+" And Astalk=0";
				if(PublishDate!="" && PublishDate!="0" && int.TryParse(PublishDate,out intValue))
					strJobSQL=strJobSQL+" And  DateDiff(d,CreateDate,GetDate())<"+intValue.ToString();
				strJobSQL+=" Order By UpdateDate Desc";
				//职位列表
				SqlDataReader objJobReader=objDatabase.ReaderRows(strJobSQL);
				// Row numbers in the mail start at 1 for each subscriber.
				int intNum=1;
				while(objJobReader.Read())
				{
					Comid=objJobReader["Comid"].ToString();
					Jobid=objJobReader["Jobid"].ToString();
					CompanyName=objJobReader["CompanyName"].ToString();
					JobName=objJobReader["JobName"].ToString();
					CreateDate=Convert.ToDateTime(objJobReader["CreateDate"].ToString()).ToShortDateString();
					JobPlace=objJobReader["WorkPlace"].ToString();
					PlaceName="";
					if(JobPlace!=DBNull.Value.ToString() && JobPlace!="")
					{
						// WorkPlace is pipe-separated pairs joined by '-'. For "a-b|c-d|" the
						// split gives three parts, and the loop stops before the last one, so only
						// a-b and c-d are looked up.
						string[] arrPlace=JobPlace.Split('|');
						for(int j=0;j<arrPlace.Length-1;j++)
						{
							string[] arrItem=arrPlace[j].Split('-');
							PlaceName=PlaceName+","+objSystems.System_Place_Read(arrItem[0],arrItem[1],"1");
						}
						if(PlaceName!="")
							PlaceName=PlaceName.Substring(1);
					}
					strList+="<tr bgcolor=#FFFFFF>";
					strList=strList+"<td width=5% align=center>"+intNum.ToString()+"</td>";
					strList=strList+"<td width=25%><a href="+WebUrl+"Company/Browse/JobDetail.aspx?Comid="+Comid+"&Jobid="+Jobid+" target=_blank>"+JobName+"</a></td>";
					strList=strList+"<td width=30%><a href="+WebUrl+"Company/Browse/Index.aspx?Comid="+Comid+" target=_blank>"+CompanyName+"</a></td>";
					strList=strList+"<td width=30%>"+PlaceName+"</td>";
					strList=strList+"<td align=center>"+CreateDate+"</td>";
					strList+="</tr>";
					intNum++;
				}
				objJobReader.Close();
				strList+="</table>";
				strList+="<hr size=1 color=#cccccc><br>";
				strList=strList+WebName+" "+WebDomain;
				// Every selected subscriber is mailed, even when no job matched and the table has
				// only its header row.
				objPublics.SendMail(AcceptMail,strSubject,strBody+"<br><br>"+strList,MailFrom,MailUsername,MailPassword,MailSmtp,"html");
			}
			objDataReader.Close();
			// The send date moves to now only after the loop, so the next run lists jobs created
			// since this one. If an exception leaves the loop early, this line is not reached and
			// the old date stays.
			objDatabase.UpdateData("Update [bst_System_Parameter] Set JobAgentSendDate=Getdate() Where Subid="+Subid.ToString());
			// Alerts the user, then reloads the page, whose first load shows the new send date.
			Response.Write("<script>alert('职位订阅发送成功！');location.href='System_JobAgent.aspx';</script>");
		}
	}
}
