/*
 * Lets a signed-in company invite job seekers to an online video interview room and, optionally,
 * e-mail them the invitation. On the first request the page checks the session and permission,
 * reads the site name and domain, and lists the résumés from the Resid query value as pre-checked
 * boxes. It also pre-fills an editable message holding {…} tokens and the company's contact
 * details, and lists the company's rooms that have not yet ended. System_ParameterTitle must run
 * before User_ResumeBind, because the message template embeds pub_WebName and pub_WebDomain. On
 * send, btn_Send_Click loads the chosen room and the mail settings. For each selected active
 * résumé it fills the tokens, writes or refreshes the invitation on both the person side and the
 * company side, and sends mail when requested and the person-side record was written.
 */
using System; 
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Security;
using System.Security.Cryptography;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	public class Com_ToVideoInterview : System.Web.UI.Page
	{
		#region 自动代码
		/// <summary>
		/// These are filled on the first request only. btn_Send_Click reads its own site values
		/// from the mail parameters.
		/// </summary>
		public string pub_WebName,pub_WebDomain,pub_Subid;
        protected System.Web.UI.WebControls.CheckBoxList chk_Resume;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_RoomList;
        protected System.Web.UI.WebControls.TextBox txt_ChatDesc;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ChatDesc;
        protected System.Web.UI.WebControls.CheckBox chk_Email;
        protected System.Web.UI.WebControls.Button btn_Send;
        protected System.Web.UI.WebControls.DropDownList ddl_RoomList;
		//类的实例
		Publics cPublic=new Publics();
        /// <summary>
        /// cSetting supplies the mail settings in btn_Send_Click. cResumeDb is used to add the
        /// person-side invitation record.
        /// </summary>
        DranoVio.Components.Systems cSetting = new DranoVio.Components.Systems();
        Database cSqlConn = new Database();
		CompanyDB cCompanyDb=new CompanyDB();
        DranoVio.Components.ResumeDB cResumeDb = new DranoVio.Components.ResumeDB();
		
		//检查该页是否超时
		private void Page_Load(object sender, System.EventArgs e)
		{
			//取出可变数据
			pub_Subid="0";
			// The Subid resolution is the same as on the database page: the session value first,
			// then a numeric query value, otherwise "0".
			if (Session["Subid"]!=null)
                pub_Subid = Session["Subid"].ToString();
            else if (Request.Params["Subid"] != null && cPublic.IsNumeric(Request.Params["Subid"].ToString()))
                pub_Subid = cPublic.ReplaceString(Request.Params["Subid"].ToString());
			Session["Subid"]=pub_Subid;

			if (!Page.IsPostBack)
			{
				CheckUser();
				// The order matters: the template built in User_ResumeBind reads the site name and
				// domain set here.
				System_ParameterTitle();
                User_ResumeBind();
                User_RoomBind();
			}
		}
        //验证用户权限
        private void CheckUser()
        {
            if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
            {
                Response.Write("<script>alert('登录到网站后才能发送视频面试邀请！');window.close();</script>");
                Response.End();
            }
            string pub_Powers = Session["comSetting"].ToString();
            string pub_Term = Session["comTerm"].ToString();
            // Sending needs "19" somewhere in the comSetting string (a substring search) and a
            // term other than "0".
            if (pub_Powers.IndexOf("19") < 0 || pub_Term == "0")
            {
                Response.Write("<script>alert('您的帐号不具有该权限或已过期，暂时不能发送视频面试邀请！');window.close();</script>");
                Response.End();
            }
        }
		//系统参数赋值
		private void System_ParameterTitle()
		{
			DranoVio.Components.Systems cSystem=new DranoVio.Components.Systems();
			SqlDataReader cRead;
			cRead=cSystem.System_Parameter_Title(pub_Subid);
			if (cRead!=null)
			{	//系统参数赋值
				// When the site is closed, CloseInfo is written raw and the request ends; the
				// reader is closed first.
				if (cRead["WebState"].ToString()=="False")
				{
					Response.Write(cRead["CloseInfo"].ToString());
					cRead.Close();
					Response.End();
				}
				pub_WebName=cRead["WebName"].ToString();
				pub_WebDomain=cRead["WebDomain"].ToString();

				cRead.Close();				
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
		#endregion
        /// <summary>
        /// 绑定简历
        /// </summary>
        private void User_ResumeBind()
        {
            if (Session["Comid"] == null || Session["comUsername"] == null) return;
            string strExec;
            string pub_Comid = Session["Comid"].ToString();
            string pub_Username = Session["comUsername"].ToString();
            string pub_ReqID = "";
            int ReqFlag = 1;
            // ReqFlag becomes 0 for a missing or empty Resid value, which skips both the list and
            // the template.
            if (Request.Params["Resid"] != null)
                if (Request.Params["Resid"].ToString() != "")
                    pub_ReqID = cPublic.ReplaceString(Request.Params["Resid"].ToString());
                else
                    ReqFlag = 0;
            else
                ReqFlag = 0;

            if (ReqFlag == 0)
            {
                Response.Write("<script>alert('请选择简历！');window.close();</script>");
            }
            else
            {
                string strID = pub_ReqID;
                // Only numeric ids are kept. For example, "7,x,9" matches résumés 7 and 9, and a
                // non-numeric first entry becomes 0.
                string[] Strs = strID.Split(',');
                strExec = "Select r.Resid,b.RealName From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=1 ";
                strExec += " And (r.Resid=" + (cPublic.IsNumeric(Strs[0].ToString()) ? Strs[0].ToString() : "0");
                for (int i = 1; i < Strs.Length; i++)
                    if (cPublic.IsNumeric(Strs[i].ToString()))
                        strExec += " or r.Resid=" + Strs[i].ToString();
                strExec += ") Order By r.UpdateDate Desc";
                System.Data.SqlClient.SqlDataReader cRead = cSqlConn.ReaderRows(strExec);
                while (cRead.Read())
                {
                    this.chk_Resume.Items.Add(new ListItem(cRead["Realname"].ToString(), cRead["Resid"].ToString()));
                    // Each listed candidate starts checked.
                    this.chk_Resume.Items[this.chk_Resume.Items.Count - 1].Selected = true;
                }
                cRead.Close();
                //默认信息
                string strMaster=""; 
                // The company account is matched by both Comid and the session username. Its
                // contact fields fill the end of the template.
                strExec = "Select CompanyName,Linkman,Phone,Address From [bst_Company_Account] Where Comid=" + pub_Comid + " And Username='" + pub_Username + "'";
                cRead=cSqlConn.ReaderRow(strExec);
                if (cRead!=null)
                {
                    // The tokens in braces are left as literal text here and replaced per
                    // candidate in btn_Send_Click. The contact person, phone, company name and
                    // today's short date are fixed now.
                    strMaster = "{求职者}，您好！\n";
                    strMaster += "    我公司在" + pub_WebName + "(" + pub_WebDomain + ")搜索到您的简历，发现您适合我公司正在招聘的{面试职位}，现邀请您参加我公司在" + pub_WebName + "上组织的在线视频面试，以下是面试信息：\n\n";
                    strMaster += "面试职位：{面试职位}\n";
                    strMaster += "面试房间：{面试房间}\n";
                    strMaster += "房间密码：{房间密码}\n";
                    strMaster += "开始时间：{开始时间}\n";
                    strMaster += "结束时间：{结束时间}\n";
                    strMaster = strMaster + "联 系 人：" + cRead["Linkman"].ToString() + "\n";
                    strMaster = strMaster + "联系电话：" + cRead["Phone"].ToString() + "\n\n";
                    strMaster = strMaster + cRead["CompanyName"].ToString() + "\n";
                    strMaster +=  System.DateTime.Now.ToShortDateString();
                    // The text box stays editable, so what is sent is whatever text remains in it
                    // at submit time, tokens included.
                    this.txt_ChatDesc.Text = strMaster;
                }
                cRead.Close();
            }   	
        }
        /// <summary>
        /// 房间列表
        /// </summary>
		private void User_RoomBind()
		{
			if (Session["Comid"]==null || Session["comUsername"]==null) return;

			string strExec;
			string pub_Comid=Session["Comid"].ToString();
			string pub_Username=Session["comUsername"].ToString();

            // Only rooms of this company and user that are joined to an existing job count.
            // DateDiff(d, EndTime, GetDate())<=0 keeps rooms whose end day is today or later: an
            // EndTime of yesterday gives 1 and is dropped, while today gives 0 and is kept.
            strExec = "Select r.Mid From [bst_Video_Room] As r Inner Join [bst_Company_Job] As j On r.Jobid=j.Jobid Where r.Comid=" + pub_Comid + " And r.Username='" + pub_Username + "'And DateDiff(d,r.EndTime,GetDate())<=0";
			if (!cSqlConn.ReaderFlag(strExec))
            {
                // With no open room, the alert closes the window and the room list stays empty.
                Response.Write("<script>alert('请先创建面试房间！');window.close();</script>");
                return;
            }

            // The same filter applies here, with the most recently updated rooms first; Mid
            // becomes each item's value.
            strExec = "Select r.Mid,r.RoomName From [bst_Video_Room] As r Inner Join [bst_Company_Job] As j On r.Jobid=j.Jobid Where r.Comid=" + pub_Comid + " And r.Username='" + pub_Username + "'And DateDiff(d,r.EndTime,GetDate())<=0 Order By r.UpdateDate Desc";
			System.Data.SqlClient.SqlDataReader cRead=cSqlConn.ReaderRows(strExec);
			while (cRead.Read())
			{	// 显示列表      
				this.ddl_RoomList.Items.Add(new ListItem(cRead["RoomName"].ToString(),cRead["Mid"].ToString()));
			}
			cRead.Close();			
		}
		//确定
		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			// The session is re-checked because it may have expired since the page was opened.
			if (Session["Comid"]==null || Session["comUsername"]==null)
			    Response.Write("<script>alert('登录到网站后才能发送面试邀请！');window.close();</script>");
			else
			{	//----------
                string strExec, Comid, Comename, Username, Content;
                string ChatDesc = "", Roomid, PerId, Resid;
                // These defaults stand if the room is not found: Jobid "0" and empty room,
                // password, time and job values, which then replace the tokens with empty text.
                string Jobid="0",RoomName="",Password="",BeginTime="",EndTime="",JobName="";
                string Webname = "", Weburl = "", Webdomain = "", PerName, PerUsername, PerEmail;
                string MailFrom = "", MailUsername = "", MailPassword = "", MailSmtp = "", EmailTitle, EmailBody;
                // Email is "1" only when the mail checkbox is ticked.
                string Email = "0";
				string ReturnFlag;
                string strID;
				Comid=Session["Comid"].ToString();
				Username=Session["comUsername"].ToString();
				int ChkFlag=0;
				// ChatDesc temporarily gathers the checked résumé ids (for example ",7,9", then
				// "7,9") and is copied into strID. It never holds the message.
				for (int i=0;i<this.chk_Resume.Items.Count;i++)
					if (this.chk_Resume.Items[i].Selected)
					{
						ChatDesc+=","+this.chk_Resume.Items[i].Value.ToString();
						ChkFlag=1;
					}
				if (ChkFlag==0)
				{
					Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
				    return;
				}
				if (ChatDesc.Length>0) ChatDesc=ChatDesc.Substring(1);
                strID = ChatDesc;
				// The room id is passed through ReplaceString, and any non-numeric result becomes
				// "0".
				Roomid=cPublic.ReplaceString(this.ddl_RoomList.SelectedValue.ToString());
				if (!cPublic.IsNumeric(Roomid)) Roomid="0";
                Email = "0";
				if (this.chk_Email.Checked)
				{
					Email="1";
				}
                // The room must belong to this company, and its job must exist in the job table,
                // for its values to be read.
                strExec = "Select r.RoomName,r.Password,r.BeginTime,r.EndTime,r.Jobid,j.JobName From [bst_Video_Room] As r Inner Join [bst_Company_Job] As j On r.Jobid=j.Jobid Where r.Comid=" + Comid + " And r.Mid=" + Roomid.ToString();
				SqlDataReader cRead =cSqlConn.ReaderRow(strExec);
				if (cRead!=null)
				{
					RoomName=cRead["RoomName"].ToString();
                    Password = cRead["Password"].ToString();
                    BeginTime = cRead["BeginTime"].ToString();
                    EndTime = cRead["EndTime"].ToString();
                    Jobid = cRead["Jobid"].ToString();
					JobName=cRead["JobName"].ToString();
					cRead.Close();
				}

				// These mail settings supply the site name for the subject line and the SMTP
				// values for SendMail.
				cRead = cSetting.System_Parameter_Mail(pub_Subid);
				if (cRead!=null)
				{	//系统参数赋值
					Webname=cRead["WebName"].ToString();
					Webdomain=cRead["WebDomain"].ToString();
					Weburl=cRead["WebUrl"].ToString();
					MailFrom=cRead["MailFrom"].ToString();
					MailUsername=cRead["MailUsername"].ToString();
					MailPassword=cRead["MailPassword"].ToString();
					MailSmtp=cRead["MailSmtp"].ToString();
				}
				cRead.Close();
				
				string[] Strs = strID.Split(',');
                // The person account is joined in to get each candidate's e-mail address. Only
                // Flag=1 résumés from the checked ids are selected.
                strExec = "Select a.Email,b.RealName,r.Resid,r.Perid,r.Username From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Where r.Flag=1 ";
                strExec += " And (r.Resid=" + (cPublic.IsNumeric(Strs[0].ToString().Trim()) ? Strs[0].ToString().Trim() : "0");
                for (int i = 1; i < Strs.Length; i++)
                    if (cPublic.IsNumeric(Strs[i].ToString().Trim()))
                        strExec += " or r.Resid=" + Strs[i].ToString().Trim();
                strExec += ")";

				cRead=cSqlConn.ReaderRows(strExec);				
				while (cRead.Read())
				{	// 显示列表   
					Resid=cRead["Resid"].ToString();
					PerId=cRead["Perid"].ToString();
					PerUsername=cRead["Username"].ToString();
					PerEmail=cRead["Email"].ToString();
					PerName=cRead["Realname"].ToString();

					//替换变量
					Content = cPublic.ReplaceRichString(this.txt_ChatDesc.Text.ToString());
					if (Content.Length > 0)
					{
						Content = Content.Replace("{求职者}", PerName);
						Content=Content.Replace("{面试职位}",JobName);
						Content=Content.Replace("{面试房间}",RoomName);
						Content=Content.Replace("{房间密码}",Password);
						Content=Content.Replace("{开始时间}",BeginTime);
						Content=Content.Replace("{结束时间}",EndTime);
					}
                    // ReturnFlag "1" means the person-side invitation was written on this pass;
                    // only then can mail be sent.
                    ReturnFlag = "0";
					//读取记录是否存在
                    strExec = "Select Mid,UpdateDate From [bst_Person_VideoInterview] Where Perid=" + PerId + " And Resid=" + Resid + " And Comid=" + Comid + " And Roomid=" + Roomid.ToString();
					// A person-side record is identified by the person, résumé, company and room
					// together.
					SqlDataReader cRead2=cSqlConn.ReaderRow(strExec);
					if (cRead2!=null)
					{	//如果存在
						// An existing invitation is rewritten only after 24 hours. For example,
						// with UpdateDate at 10:00 yesterday, a resend at 09:00 today changes
						// nothing and sends no mail, while one at 11:00 replaces the text, resets
						// VisitSign to 0 and allows mail. Single quotes are doubled for the SQL
						// literal.
						if (Convert.ToDateTime(cRead2["UpdateDate"].ToString()).AddHours(24)<System.DateTime.Now)
						{	//如果已超过24小时则更新
							strExec="Update [bst_Person_VideoInterview] Set ChatDesc='"+Content.Replace("'","''")+"',UpdateDate=Getdate(),VisitSign=0 Where Mid="+cRead2["Mid"].ToString()+" And Perid="+PerId+"";
							cSqlConn.UpdateData(strExec);
                            ReturnFlag = "1";
						}
						cRead2.Close();
					}
					else
					{//如果不存在，增加该记录 				
                        // When no record exists, a new one is added through ResumeDB with the
                        // room's job id and the filled text.
                        cResumeDb.Person_VideoInterview_Add(PerId, PerUsername, Resid, Comid, Roomid, Jobid, Content);
                        ReturnFlag = "1";
					}
					//判断对方我的邀请是否也纪录
                    strExec = "Select Mid,UpdateDate From [bst_Company_VideoInterview] Where Perid=" + PerId + " And Resid=" + Resid + " And Comid=" + Comid + " And Roomid=" + Roomid.ToString();
					// The company-side copy follows the same 24-hour rule but only refreshes its
					// date. It does not affect ReturnFlag.
					cRead2=cSqlConn.ReaderRow(strExec);
					if (cRead2!=null)
					{	//如果存在
						if (Convert.ToDateTime(cRead2["UpdateDate"].ToString()).AddHours(24)<System.DateTime.Now)
						{	//如果已超过24小时则更新
							strExec="Update [bst_Company_VideoInterview] Set UpdateDate=Getdate() Where Mid="+cRead2["Mid"].ToString()+" And Comid="+Comid+"";
							cSqlConn.UpdateData(strExec);
						}
						cRead2.Close();
					}
					else
					{//如果不存在，增加该记录 
                        cCompanyDb.Company_VideoInterview_Add(Comid, Username, PerId, Resid, Roomid, Jobid);
					}

					//是否发送E-Mail通知求职者
					if (Email=="1" && ReturnFlag=="1")
					{
						// The subject names the site from the mail parameters. The body is the
						// filled message, sent in "text" format.
						EmailTitle="您收到视频面试邀请信 - 来自"+Webname;
						EmailBody=Content;
						//取发送结果
						ReturnFlag=cPublic.SendMail(PerEmail,EmailTitle,EmailBody,MailFrom,MailUsername,MailPassword,MailSmtp,"text");
					}
				}
				cRead.Close();
				// The success alert is written after all candidates, whatever SendMail returned.
				Response.Write("<script>alert('视频面试邀请发送成功！');window.close();</script>");
			}	
		}
	}
}
