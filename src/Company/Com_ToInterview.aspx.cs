/*
 * Prepares and sends interview invitations from a company to one or more job seekers. The first
 * load checks login and the "14" permission and reads the site name and domain. It then lists the
 * resumes named in the Resid parameter, prefills contact details and an invitation letter with
 * placeholders, and fills the job list. BuildTitle runs before BuildBrowse because the letter uses
 * the site name and domain. The send button takes the checked resumes and, for each one, fills the
 * placeholders, records the invitation on both the person side and the company side, and can email
 * it. An invitation repeated for the same resume and job within 24 hours is neither rewritten nor
 * emailed again.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace DranoVio.Company 
{
	public class Com_ToInterview : System.Web.UI.Page
	{
		public String pub_WebName;
		public String pub_WebDomain;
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

		DranoVio.Components.Publics Cbpub = new DranoVio.Components.Publics();   //公共函数
		DranoVio.Components.Systems Cbsys = new DranoVio.Components.Systems();   //系统函数
		DranoVio.Components.Database Cbdata = new DranoVio.Components.Database();   //数据库操作函数
		DranoVio.Components.CompanyDB Cbcom = new DranoVio.Components.CompanyDB();   //企业操作函数
		DranoVio.Components.ResumeDB Cbres = new DranoVio.Components.ResumeDB();   //人才操作函数

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				BuildCheck();  //检查权限
				BuildTitle();  //获取站点属性
				BuildBrowse(); //获取面试人员
				BuildList();  //获取职位列表
			}
		}
		
		/// <summary>
		/// Missing session values, a comSetting without "14", or a comTerm of "0" each write an
		/// alert that closes the window and end the response, so nothing after this runs.
		/// </summary>
		private void BuildCheck()
		{
		  if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
      {
        Response.Write("<script>alert('登录到网站后才能发送面试邀请！');window.close();</script>");
        Response.End();
      }
      else
      {
				string strSetting = Session["comSetting"].ToString();
				string strTerm = Session["comTerm"].ToString();

        if (strSetting.IndexOf("14") < 0 || strTerm == "0")
        {
          Response.Write("<script>alert('您的帐号不具有该权限或已过期，暂时不能发送面试邀请！');window.close();</script>");
          Response.End();
        }
			}
		}
		
		/// <summary>
		/// Besides the closed-site check, this sets pub_WebName and pub_WebDomain, which
		/// BuildBrowse writes into the letter.
		/// </summary>
		private void BuildTitle()
		{
			int strSubid = 0;
			string strWebState;
			
			DranoVio.Components.Systems Cblog = new DranoVio.Components.Systems();
			SqlDataReader dr = Cblog.System_Parameter_Title(strSubid.ToString());
      if (dr != null)
      {
        strWebState = dr["WebState"].ToString();
        if (strWebState == "False")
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
		
		private void BuildBrowse()
		{
			string strSql;  //SQL语句
			string strComid;
			string strUsername;
			int intCheck = 1;
      string strResid = "";
			string strChatDesc = "";
			
			if (Session["Comid"] == null || Session["comUsername"] == null)
				return ;		      

			strComid = Session["Comid"].ToString();
			strUsername = Session["comUsername"].ToString();
			
			// The first else pairs with the empty-string test and the second with the null test,
			// so intCheck becomes 0 when Resid is missing or empty.
			if (Request.Params["Resid"] != null)
			  if (Request.Params["Resid"].ToString() != "")
				  strResid = Cbpub.ReplaceString(Request.Params["Resid"].ToString());
			    else
            intCheck = 0;
      else
        intCheck = 0;

      if(intCheck == 0)
      {
        // This is a plain return, not Response.End, so Page_Load still calls BuildList after this
        // alert.
        Response.Write("<script>alert('请选择简历！');window.close();</script>");
        return; 
      }
      else
      {				
				string[] Tmp;
				Tmp = strResid.Split(System.Convert.ToChar(","));	
				// Only resumes with Flag=1 are listed, newest update first.
				strSql = "Select r.Resid,b.RealName From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=1 ";
				// The OR group opens with the first id, swapped for 0 when it fails IsNumeric so
				// the clause stays valid; later non-numeric ids are dropped. "5,x,9" gives
				// (r.Resid=5 or r.Resid=9), and "x,9" gives (r.Resid=0 or r.Resid=9).
				strSql = strSql + " And (r.Resid=" + (Cbpub.IsNumeric(Tmp[0].ToString()) ? Tmp[0].ToString() : "0");
				for (int i=1;i<Tmp.Length;i++)
					if (Cbpub.IsNumeric(Tmp[i].ToString()))
						strSql = strSql + " or r.Resid=" + Tmp[i].ToString();
				strSql = strSql + ") Order By r.UpdateDate Desc";
				SqlDataReader dr = Cbdata.ReaderRows(strSql);
				while (dr.Read())
				{
					chk_Resume.Items.Add(new ListItem(dr["Realname"].ToString(),dr["Resid"].ToString()));
					// Every listed resume starts checked, and the sender unchecks any to leave
					// out.
					chk_Resume.Items[chk_Resume.Items.Count - 1].Selected = true;
				}
				dr.Close();
				
				// Contact details come from the account row of this company and user; quotes in
				// the username are doubled for the SQL string literal.
				strSql = "Select CompanyName,Linkman,Phone,Address From [bst_Company_Account] Where Comid=" + strComid + " And Username='" + strUsername.Replace("'", "''") + "'";
				dr = Cbdata.ReaderRow(strSql);
				if (dr != null)
				{
					txt_ChatPhone.Text = dr["Phone"].ToString();
					txt_ChatAddr.Text = dr["Address"].ToString();
					// The default interview date is seven days from today, in the server's short
					// date format.
					txt_InterviewDate.Value = System.DateTime.Now.AddDays(7).ToShortDateString();
					
					// The braced placeholders stay in the letter for btn_Send_Click to fill per
					// recipient. The contact person, the company name and today's date are written
					// in now.
					strChatDesc = "{求职者}，您好！\n";
					strChatDesc = strChatDesc + "    我公司在" + pub_WebName + "(" + pub_WebDomain + ")搜索到您的简历，发现您适合我公司正在招聘的{面试职位}，现邀请您参加面试，以下是面试信息：\n\n";
					strChatDesc = strChatDesc + "面试职位：{面试职位}\n";
					strChatDesc = strChatDesc + "面试时间：{面试时间}\n";
					strChatDesc = strChatDesc + "联 系 人：" + dr["Linkman"].ToString() + "\n";
					strChatDesc = strChatDesc + "联系电话：{联系电话}\n";
					strChatDesc = strChatDesc + "面试地点：{面试地点}\n\n";
					strChatDesc = strChatDesc + dr["CompanyName"].ToString() + "\n";
					strChatDesc = strChatDesc + System.DateTime.Now.ToShortDateString();
					
					txt_ChatDesc.Text = strChatDesc;
				}
				dr.Close();
			}
		}
		
		/// <summary>
		/// With no job at all the window is closed. Otherwise only jobs with JobFlag=1 whose
		/// CreateDate is at most ValidityDays days ago are offered, latest update first. A company
		/// whose jobs have all lapsed gets an empty list and is stopped by the job check when
		/// sending.
		/// </summary>
		private void BuildList()
		{
			string strSql;  //SQL语句
			string strComid;
			string strUsername;

			if (Session["Comid"] == null || Session["comUsername"] == null)
				return ;		      
			strComid = Session["Comid"].ToString();
			strUsername = Session["comUsername"].ToString().Replace("'", "''");
			
			strSql = "Select Jobid From [bst_Company_Job] Where Comid=" + strComid + " And Username='" + strUsername + "'";
			if (!Cbdata.ReaderFlag(strSql))
			{
				Response.Write("<script>alert('请先发布职位！');window.close();</script>");
				return ;
			}
			strSql = "Select Jobid,JobName From [bst_Company_Job] Where Comid=" + strComid + " And Username='" + strUsername + "' And JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays Order By UpdateDate Desc";
			SqlDataReader dr = Cbdata.ReaderRows(strSql);
			while (dr.Read())
				ddl_JobList.Items.Add(new ListItem(dr["JobName"].ToString(),dr["Jobid"].ToString()));
			dr.Close();
		}
		
		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			string strSql;  //SQL语句
			string inComid;
			string inUsername;
			string inResid;
			string inPerid;
			string inAuthUsername;
			string inJobid;
			string inJobname="";
			string inInterviewDate;
			string inChatAddr;
			string inChatPhone;
			string inChatDesc;
			string inWithEmail;
			string inSubid="0";
			string inWebName="";
			string inWebDomain="";
			string inWebUrl="";
			string inFromMail="";
			string inMailUsername="";
			string inMailPassword="";
			string inMailSmtp="";
			string inResidid="";
			string strMyemail="";
			string strRealname="";
			int intCheck=0;
			
			if (Session["Comid"] == null || Session["comUsername"] == null)
			  Response.Write("<script>alert('登录到网站后才能发送面试邀请！');window.close();</script>");
			else
			{
				inComid = Session["Comid"].ToString();
				inUsername = Session["comUsername"].ToString();
			  // Checked values are joined with a leading comma that is removed later: checking 5
			  // and 9 gives ",5,9" and then "5,9".
			  for (int i=0;i<chk_Resume.Items.Count;i++)
				  if (chk_Resume.Items[i].Selected == true)
				  {
				    inResidid = inResidid + "," + chk_Resume.Items[i].Value.ToString();
						intCheck = 1;
				  }
        
				// With nothing checked, the user is sent back and nothing is written.
				if (intCheck == 0)
				Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
			else
			{
      	if (inResidid.Length > 0)
	        inResidid = inResidid.Substring(1);
	      inJobid = Cbpub.ReplaceString(ddl_JobList.SelectedValue.ToString());
	      // An empty job list gives an empty SelectedValue, which is refused here.
	      if (inJobid == "" || !Cbpub.IsNumeric(inJobid))
	      {
	        Response.Write("<script>alert('请选择职位！');history.back(-1);</script>");
	        return;
	      }
				// Date, address and phone go through ReplaceString before they are put into the
				// letter and the records.
				inInterviewDate = Cbpub.ReplaceString(txt_InterviewDate.Value.ToString());
				inChatAddr = Cbpub.ReplaceString(txt_ChatAddr.Text.ToString());
				inChatPhone = Cbpub.ReplaceString(txt_ChatPhone.Text.ToString());
        inWithEmail = "0";
        if (chk_Email.Checked == true)
        {
          inWithEmail = "1";
        }
        
        // The job name is looked up within this company and replaces the job placeholder in the
        // letter.
        strSql = "Select JobName From [bst_Company_Job] Where Comid=" + inComid + " And Jobid=" + inJobid.ToString();
        SqlDataReader dr = Cbdata.ReaderRow(strSql);
        if (dr != null)
          inJobname = dr["JobName"].ToString();
        dr.Close();

        // Site name, sender address, mail login and SMTP server come from the Subid 0 mail
        // parameters.
        dr = Cbsys.System_Parameter_Mail(inSubid);
				if (dr != null)
				{
			    inWebName = dr["WebName"].ToString();
			    inWebDomain = dr["WebDomain"].ToString();
			    inWebUrl = dr["WebUrl"].ToString();
			    inFromMail = dr["MailFrom"].ToString();
			    inMailUsername = dr["MailUsername"].ToString();
			    inMailPassword = dr["MailPassword"].ToString();
			    inMailSmtp = dr["MailSmtp"].ToString();
				}
				dr.Close();

        string[] Tmp;
				Tmp = inResidid.Split(System.Convert.ToChar(","));	
		    strSql = "Select a.Email,b.RealName,r.Resid,r.Perid,r.Username From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Where r.Flag=1 ";
  			// The id list is built the same way as in BuildBrowse but with trimmed ids, and the
  			// query joins the account table to get each person's email.
  			strSql = strSql + " And (r.Resid=" + (Cbpub.IsNumeric(Tmp[0].ToString().Trim()) ? Tmp[0].ToString().Trim() : "0");
  			for (int i=1;i<Tmp.Length;i++)
  				if (Cbpub.IsNumeric(Tmp[i].ToString().Trim()))
  					strSql = strSql + " or r.Resid=" + Tmp[i].ToString().Trim();
  			strSql = strSql + ")";
		    dr = Cbdata.ReaderRows(strSql);
		    while (dr.Read())
		    {
		      inResid = dr["Resid"].ToString();
		      inPerid = dr["Perid"].ToString();
		      inAuthUsername = dr["Username"].ToString();
				  strMyemail = dr["Email"].ToString();
				  strRealname = dr["Realname"].ToString();
				  
				  // The letter is reread from the text box for every recipient; otherwise the
				  // replacements below would leave no placeholders for the next one.
				  inChatDesc = Cbpub.ReplaceRichString(txt_ChatDesc.Text.ToString());
				  if (inChatDesc.Length > 0)
				  {
					  inChatDesc = inChatDesc.Replace("{求职者}",strRealname);
					  inChatDesc = inChatDesc.Replace("{面试职位}",inJobname);
					  inChatDesc = inChatDesc.Replace("{面试时间}",inInterviewDate);
					  inChatDesc = inChatDesc.Replace("{联系电话}",inChatPhone);
					  inChatDesc = inChatDesc.Replace("{面试地点}",inChatAddr);
				  }

        // intInter becomes 1 only when the person-side invitation is added or rewritten, and it
        // decides whether an email is sent.
        int intInter = 0;
				  strSql = "Select Mid,UpdateDate From [bst_Person_Interview] Where Perid=" + inPerid + " And Resid=" + inResid + " And Comid=" + inComid + " And Jobid=" + inJobid.ToString();
				  SqlDataReader drSend = Cbdata.ReaderRow(strSql);
				  if (drSend != null)
				  {
  				  // A record updated within the last 24 hours is left alone. For one updated 10
  				  // hours ago, UpdateDate plus 24 hours is still later than now, so there is no
  				  // update and no email. An older record is rewritten and its VisitSign reset to
  				  // 0.
  				  if (System.Convert.ToDateTime(drSend["UpdateDate"].ToString()).AddHours(24) < DateTime.Now)
  				  {
              strSql = "Update [bst_Person_Interview] Set InterviewDate='" + inInterviewDate + "',ChatAddr='" + inChatAddr + "',ChatPhone='" + inChatPhone +"',ChatDesc='" + inChatDesc.Replace("'", "''") + "',UpdateDate=Getdate(),VisitSign=0 Where Mid=" + drSend["Mid"].ToString() + " And Perid=" + inPerid;
              Cbdata.UpdateData(strSql);
              intInter = 1;
				    }
				    drSend.Close();
				  }
				  else
				  {
				    Cbres.Person_Interview_Add(inPerid, inAuthUsername, inResid, inComid, inJobid, inInterviewDate, inChatAddr, inChatPhone, inChatDesc);
				    intInter = 1;
        	} 

				  // The company-side record follows the same 24-hour rule on its own. A rewritten
				  // record has ChatSign and ResultSign reset to 0, and a new one is added with
				  // both at "0".
				  strSql = "Select Mid,UpdateDate From [bst_Company_ResumeInterview] Where Perid=" + inPerid + " And Resid=" + inResid + " And Comid=" + inComid + " And Jobid=" + inJobid.ToString();
				  drSend = Cbdata.ReaderRow(strSql);
				  if (drSend != null)
				  {
            if (System.Convert.ToDateTime(drSend["UpdateDate"].ToString()).AddHours(24) < DateTime.Now)
            {
              strSql = "Update [bst_Company_ResumeInterview] Set InterviewDate='" + inInterviewDate + "',UpdateDate=Getdate(),ChatSign=0,ResultSign=0 Where Mid=" + drSend["Mid"].ToString() + " And Comid=" + inComid;
              Cbdata.UpdateData(strSql);
            }
				    drSend.Close();
				  }
				  else
				    Cbcom.Company_ResumeInterview_Add(inComid, inUsername, inPerid, inResid, inJobid, inInterviewDate, "0", "0");
 
				  // Email is sent only when the box was checked and the person-side record
				  // changed; it goes as plain text with the filled letter as its body.
				  if (inWithEmail == "1" && intInter == 1)
				  {
					  string strTo = strMyemail;
					  string strSub = "您收到面试邀请信 - 来自" + inWebName;
					  string strContent = inChatDesc;
					  string strBack = Cbpub.SendMail(strTo, strSub, strContent, inFromMail, inMailUsername, inMailPassword, inMailSmtp, "text");
        	}    	
        }
        dr.Close();
				
				// The success alert appears once after the loop, however many invitations were
				// actually written.
				Response.Write("<script>alert('面试邀请发送成功！');window.close();</script>");
				}
			}
		}

		#region Web Form 设计器生成的代码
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
	}
}
