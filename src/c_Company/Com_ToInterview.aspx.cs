/*
 * Runs an interview invitation window for a company. It lists the resumes passed in Resid, offers
 * the company's live jobs and pre-fills a letter with placeholders; on send it stores, and
 * optionally mails, one invitation per resume. First load runs Check_Validate, Set_Page_Title,
 * Get_Resume_List and Get_Job_List in that order, and the title must load before the letter
 * because the letter embeds pub_WebName and pub_WebDomain. btn_Send_Click reads the checked
 * resumes and the selected job, fills the placeholders per candidate, and writes both the
 * candidate-side and the company-side interview records, refreshing an earlier invitation only
 * after 24 hours.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	/// <summary>
	/// Com_ToInterview 面试邀请
	/// </summary>
	public class Com_ToInterview : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		protected System.Web.UI.WebControls.CheckBoxList chk_Resume;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobList;
		protected System.Web.UI.WebControls.TextBox txt_ChatPhone;
		protected System.Web.UI.WebControls.TextBox txt_ChatAddr;
		protected System.Web.UI.WebControls.TextBox txt_ChatDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ChatDesc;
		protected System.Web.UI.WebControls.CheckBox chk_Email;
		protected System.Web.UI.WebControls.Button btn_Send;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_InterviewDate;
		protected System.Web.UI.WebControls.DropDownList ddl_JobList;
	
		private Publics dsoPub = new Publics();
		private Systems dsoSys = new Systems();
		private Database dsoData = new Database();
		private CompanyDB dsoDB = new CompanyDB();
		private ResumeDB dsoResume = new ResumeDB();

		public Com_ToInterview()
		{
		}

		//Page_Load 事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			pub_Subid="0";
			if (Session["Subid"]!=null) 
				pub_Subid = Session["Subid"].ToString();
			else if (Request.Params["Subid"]!=null && dsoPub.IsNumeric(Request.Params["Subid"].ToString()))
				pub_Subid = dsoPub.ReplaceString(Request.Params["Subid"].ToString());
			Session["Subid"] = pub_Subid;
			
			if (!Page.IsPostBack) 
			{
				//检测是否登录
				Check_Validate();

				//设置标题
				Set_Page_Title();

				//加载数据
				Get_Resume_List();

				//加载职位列表
				Get_Job_List();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//检测是否登录
		private void Check_Validate()
		{
			// Any missing login key writes an alert that closes the window and ends the response,
			// so the session reads below never see null values.
			if (Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null) 
			{
				Response.Write("<script>alert('登录到网站后才能发送面试邀请！');window.close();</script>");
				Response.End();
			}
			string strSetting = Session["comSetting"].ToString();
			string strTerm = Session["comTerm"].ToString();
			// The permission check needs the substring "14" in comSetting and a comTerm other than
			// "0".
			if (strSetting.IndexOf("14")<0 || strTerm=="0") 
			{
				Response.Write("<script>alert('您的帐号不具有该权限或已过期，暂时不能发送面试邀请！');window.close();</script>");
				Response.End();
			}
		}

		//设置标题
		private void Set_Page_Title()
		{
			DranoVio.Components.Systems dsoSys = new DranoVio.Components.Systems();
			SqlDataReader dr = dsoSys.System_Parameter_Title(pub_Subid);
			// The pub_WebName and pub_WebDomain values set here feed the letter built in
			// Get_Resume_List; with no title row they stay null and concatenate as empty text.
			if (dr!=null) 
			{
				if (dr["WebState"].ToString()=="False") 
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

		//加载简历供选择
		private void Get_Resume_List()
		{
			string strTSQL;
			string strUserId="";
			string strComId,strUsername;
			string strCheck="";

			if (Session["Comid"]==null || Session["comUsername"]==null) 
				return ;
			strComId = Session["Comid"].ToString();
			strUsername = Session["comUsername"].ToString();

			//选中的简历
			int intFlag=1;
			// intFlag ends at 0 when Resid is absent or empty. The alert then closes the window,
			// but the response is not ended, so Get_Job_List still runs.
			if (Request.Params["Resid"]!=null) 
				if (Request.Params["Resid"].ToString()!="") 
					strUserId = dsoPub.ReplaceString(Request.Params["Resid"].ToString());
				else
					intFlag = 0;
			else
				intFlag = 0;

			//未选简历
			if (intFlag==0) 
			{
				Response.Write("<script>alert('请选择简历！');window.close();</script>");
			}
			else
			{
				string [] strArray;
				strArray = strUserId.Split(',');
				
				strTSQL = "Select r.Resid,b.RealName From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=1 ";
				// The first id opens the parenthesis even when it is not numeric, falling back to
				// Resid=0, so the list stays well formed: "5,x,9" yields "(r.Resid=5 or
				// r.Resid=9)". Only resumes with Flag=1 are listed, newest update first.
				strTSQL = strTSQL + " And (r.Resid="+(dsoPub.IsNumeric(strArray[0].ToString()) ? strArray[0].ToString() : "0");
				for (int iLoop=1;iLoop<strArray.Length;iLoop++) 
				{
					if (dsoPub.IsNumeric(strArray[iLoop].ToString()))
						strTSQL = strTSQL + " or r.Resid="+strArray[iLoop].ToString();
				}
				strTSQL += ") Order By r.UpdateDate Desc";
				SqlDataReader dr = dsoData.ReaderRows(strTSQL);
				while (dr.Read()) 
				{
					chk_Resume.Items.Add(new ListItem(dr["Realname"].ToString(),dr["Resid"].ToString()));
					// Every listed resume starts checked; the send handler uses only the items
					// still checked.
					chk_Resume.Items[chk_Resume.Items.Count-1].Selected = true;
				}
				dr.Close();

				// The lookup matches Comid and Username together; if no account matches both, the
				// contact fields and the letter stay empty.
				strTSQL = "Select CompanyName,Linkman,Phone,Address From [bst_Company_Account] Where Comid="+strComId+" And Username='"+strUsername+"'";
				dr = dsoData.ReaderRow(strTSQL);
				if (dr!=null) 
				{
					txt_ChatPhone.Text = dr["Phone"].ToString();
					txt_ChatAddr.Text = dr["Address"].ToString();
					// The default interview date is seven days ahead, in the server's short date
					// format.
					txt_InterviewDate.Value = DateTime.Now.AddDays(7).ToShortDateString();
					// Brace placeholders are left for btn_Send_Click to fill per candidate, while
					// the linkman, company name and today's date are fixed into the text now; the
					// placeholder spellings must match the ones replaced there.
					strCheck = "{求职者}，您好！\n";
					strCheck = strCheck+"    我公司在"+pub_WebName+"("+pub_WebDomain+")搜索到您的简历，发现您适合我公司正在招聘的{面试职位}，现邀请您参加面试，以下是面试信息：\n\n";
					strCheck = strCheck+"面试职位：{面试职位}\n";
					strCheck = strCheck+"面试时间：{面试时间}\n";
					strCheck = strCheck+"联 系 人："+dr["Linkman"].ToString()+"\n";
					strCheck = strCheck+"联系电话：{联系电话}\n";
					strCheck = strCheck+"面试地点：{面试地点}\n\n";
					strCheck = strCheck+dr["CompanyName"].ToString()+"\n";
					strCheck = strCheck+System.DateTime.Now.ToShortDateString();
					txt_ChatDesc.Text = strCheck;
					dr.Close();
				}
			}
		}
		
		//加载企业职位
		private void Get_Job_List()
		{
			if (Session["Comid"]==null || Session["comUsername"]==null) 
				return ;
			string strComId = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();

			string strTSQL;
			strTSQL = "Select Jobid From [bst_Company_Job] Where Comid="+strComId+" And Username='"+strUsername+"'";
			// The existence check accepts any job of the account. The list below keeps only jobs
			// with JobFlag=1 whose age in days since CreateDate is within ValidityDays, so the
			// dropdown can still be empty, and the send handler then rejects the empty selection.
			if (!dsoData.ReaderFlag(strTSQL)) 
			{
				Response.Write("<script>alert('请先发布职位！');window.close();</script>");
			}
			else
			{
				strTSQL = "Select Jobid,JobName From [bst_Company_Job] Where Comid="+strComId+" And Username='"+strUsername;
				strTSQL += "' And JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays Order By UpdateDate Desc";
				SqlDataReader dr = dsoData.ReaderRows(strTSQL);
				while (dr.Read()) 
				{
					ddl_JobList.Items.Add(new ListItem(dr["JobName"].ToString(),dr["Jobid"].ToString()));
				}
				dr.Close();
			}
		}

		//发送面试邀请信
		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			string strSQL;

			string strComId,strUsername;
			string strPerid="";
			string strResumeId="";
			string strUsername2="";
			string strMailTo;
			string strUsername3;

			string strJobId;
			string strJobName="";
			string strInterviewDate;
			string strChatAddr;
			string strChatPhone;
			string strChatDesc;
			string strEmailTips;

			//参数
			string strWebName="";
			string strWebDomain="";
			string strWebUrl="";
			string strMailFrom="";
			string strMailUsername="";
			string strMailPassword="";
			string strMailSmtp="";
	
			string strSubid = pub_Subid;

			// Sending checks the login keys again, because the session may have expired while the
			// window was open.
			if (Session["Comid"]==null || Session["comUsername"]==null) 
				Response.Write("<script>alert('登录到网站后才能发送面试邀请！');window.close();</script>");
			else
			{
				strComId = Session["Comid"].ToString();
				strUsername = Session["comUsername"].ToString();

				//组合简历编号
				int iFlag=0;
				for (int iLoop=0;iLoop<chk_Resume.Items.Count;iLoop++) 
				{
					if (chk_Resume.Items[iLoop].Selected) 
					{
						// Each checked value is prefixed with a comma and the leading comma is cut
						// off below: checking 5 and 9 gives ",5,9", then "5,9".
						strResumeId = strResumeId+","+chk_Resume.Items[iLoop].Value.ToString();
						iFlag = 1;
					}
				}

				//验证是否选择简历
				if (iFlag==0) 
				{
					Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
				}
				else
				{
					if (strResumeId.Length>0) 
						strResumeId = strResumeId.Substring(1);
					// An empty or non-numeric job id stops here with an alert; with an empty
					// dropdown, SelectedValue is "".
					strJobId = dsoPub.ReplaceString(ddl_JobList.SelectedValue.ToString());
					if (strJobId=="" || !dsoPub.IsNumeric(strJobId)) 
					{
						Response.Write("<script>alert('请选择职位！');history.back(-1);</script>");
						return;
					}
					// These values fill the letter placeholders and are also quoted into the
					// update statements below.
					strInterviewDate = dsoPub.ReplaceString(txt_InterviewDate.Value.ToString());
					strChatAddr = dsoPub.ReplaceString(txt_ChatAddr.Text.ToString());
					strChatPhone = dsoPub.ReplaceString(txt_ChatPhone.Text.ToString());
					strEmailTips = "0";
					if (chk_Email.Checked) 
					{
						strEmailTips = "1";
					}

					//面试职位名称
					strSQL = "Select JobName From [bst_Company_Job] Where Comid="+strComId+" And Jobid="+strJobId.ToString();
					// If the job row is missing, strJobName stays empty and the job placeholder is
					// replaced with nothing.
					SqlDataReader dr = dsoData.ReaderRow(strSQL);
					if (dr!=null) 
					{
						strJobName = dr["JobName"].ToString();
						dr.Close();
					}

					//读取参数
					dr = dsoSys.System_Parameter_Mail(strSubid);
					if (dr!=null) 
					{
						strWebName = dr["WebName"].ToString();
						strWebDomain = dr["WebDomain"].ToString();
						strWebUrl = dr["WebUrl"].ToString();
						strMailFrom = dr["MailFrom"].ToString();
						strMailUsername = dr["MailUsername"].ToString();
						strMailPassword = dr["MailPassword"].ToString();
						strMailSmtp = dr["MailSmtp"].ToString();
						dr.Close();
					}


					//发送面试邀请
					string [] aryResume;
					aryResume = strResumeId.Split(',');
					// The id list is rebuilt the same way as in Get_Resume_List, and the query
					// also joins the person account for the e-mail address, so a resume missing
					// any joined row gets no invitation.
					strSQL = "Select a.Email,b.RealName,r.Resid,r.Perid,r.Username From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Where r.Flag=1 ";
					strSQL = strSQL+" And (r.Resid="+(dsoPub.IsNumeric(aryResume[0].ToString().Trim()) ? aryResume[0].ToString().Trim() : "0");
					for (int i=1;i<aryResume.Length;i++)
					{
						if (dsoPub.IsNumeric(aryResume[i].ToString().Trim()))
							strSQL = strSQL+" or r.Resid="+aryResume[i].ToString().Trim();
					}
					strSQL = strSQL+")";
					dr = dsoData.ReaderRows(strSQL);
					while (dr.Read()) 
					{
						// From here on, strResumeId holds the current row's id.
						strResumeId = dr["Resid"].ToString();
						strPerid = dr["Perid"].ToString();
						strUsername2 = dr["Username"].ToString();
						strMailTo = dr["Email"].ToString();
						strUsername3 = dr["Realname"].ToString();
						// The letter is re-read from the text box for each candidate, so each copy
						// starts from the raw placeholders; replacing on one shared copy would
						// leave the first candidate's name in every later letter.
						strChatDesc = dsoPub.ReplaceRichString(txt_ChatDesc.Text.ToString());
						if (strChatDesc.Length>0) 
						{
							strChatDesc = strChatDesc.Replace("{求职者}",strUsername3);
							strChatDesc = strChatDesc.Replace("{面试职位}",strJobName);
							strChatDesc = strChatDesc.Replace("{面试时间}",strInterviewDate);
							strChatDesc = strChatDesc.Replace("{联系电话}",strChatPhone);
							strChatDesc = strChatDesc.Replace("{面试地点}",strChatAddr);
						}

						//是否生成面试邀请 更新日期24小时后重新更新邀请
						int iInter=0;
						strSQL = "Select Mid,UpdateDate From [bst_Person_Interview] Where Perid="+strPerid+" And Resid="+strResumeId+" And Comid="+strComId+" And Jobid="+strJobId.ToString();
						SqlDataReader dr2 = dsoData.ReaderRow(strSQL);
						if (dr2!=null) 
						{
							// An existing invitation is rewritten only when its UpdateDate is more
							// than 24 hours old, which also resets VisitSign to 0. A repeat within
							// 24 hours leaves the row untouched and iInter at 0, so no mail goes
							// out. Single quotes in the letter are doubled for the SQL string.
							if (Convert.ToDateTime(dr2["UpdateDate"].ToString()).AddHours(24)<System.DateTime.Now) 
							{
								strSQL = "Update [bst_Person_Interview] Set InterviewDate='"+strInterviewDate+"',ChatAddr='"+strChatAddr+"',ChatPhone='"+strChatPhone
									+"',ChatDesc='"+strChatDesc.Replace("'","''")+"',UpdateDate=Getdate(),VisitSign=0 Where Mid="+dr2["Mid"].ToString()+" And Perid="+strPerid;
								dsoData.UpdateData(strSQL);
								iInter = 1;
							}
							dr2.Close();
						}
						else
						{
							dsoResume.Person_Interview_Add(strPerid,strUsername2,strResumeId,strComId,strJobId,strInterviewDate,strChatAddr,strChatPhone,strChatDesc);
							iInter = 1;
						}

						//更新投递箱
						strSQL = "Select Mid,UpdateDate From [bst_Company_ResumeInterview] Where Perid="+strPerid+" And Resid="+strResumeId+" And Comid="+strComId+" And Jobid="+strJobId.ToString();
						dr2 = dsoData.ReaderRow(strSQL);
						if (dr2!=null) 
						{
							// The company-side record follows the same 24-hour rule and resets
							// ChatSign and ResultSign to 0, but it does not change iInter.
							if (Convert.ToDateTime(dr2["UpdateDate"].ToString()).AddHours(24)<System.DateTime.Now) 
							{
								strSQL = "Update [bst_Company_ResumeInterview] Set InterviewDate='"+strInterviewDate+"',UpdateDate=Getdate(),ChatSign=0,ResultSign=0 Where Mid="+dr2["Mid"].ToString()+" And Comid="+strComId;
								dsoData.UpdateData(strSQL);
							}
							dr2.Close();
						}
						else
							dsoDB.Company_ResumeInterview_Add(strComId,strUsername,strPerid,strResumeId,strJobId,strInterviewDate,"0","0");
						
						//联系方式发送到email
						if (strEmailTips=="1" && iInter==1) 
						{
							string strMailSubject;
							string strMailBody;
							string strOut;
							strMailSubject ="您收到面试邀请信 - 来自"+strWebName;
							strMailBody = strChatDesc;
							strOut = dsoPub.SendMail(strMailTo,strMailSubject,strMailBody,strMailFrom,strMailUsername,strMailPassword,strMailSmtp,"text");
						}
					}
					dr.Close();
					// The success alert shows once after the loop, whether or not any resume row
					// matched.
					Response.Write("<script>alert('面试邀请发送成功！');window.close();</script>");
				}
			}
		}
	}
}
