/*
 * Lets a logged-in company invite one or more job seekers to an online video interview in one of
 * its rooms, from a pop-up page. On first load, Page_Load checks login and permission, reads the
 * site parameters, lists the requested resumes as pre-checked boxes, and writes an editable
 * invitation template into txt_ChatDesc. The template carries brace-wrapped placeholder tokens
 * plus the company's contact details, and the page then lists the company's rooms that have not
 * yet ended. On postback, btn_Send_Click fills the tokens for each chosen candidate and writes an
 * invitation on both the person side and the company side. A repeat invitation to the same room
 * within 24 hours changes nothing, and mail is sent only when the person-side invitation was
 * created or refreshed.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Code-behind page; the first-load helpers must run in Page_Load's order, since the template
	/// in GetResInfo uses the site name that Get_WebPara stores.
	/// </summary>
	public class Com_ToVideoInterview : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.CheckBoxList chk_Resume;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_RoomList;
        protected System.Web.UI.WebControls.TextBox txt_ChatDesc;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ChatDesc;
        protected System.Web.UI.WebControls.CheckBox chk_Email;
        protected System.Web.UI.WebControls.Button btn_Send;
        protected System.Web.UI.WebControls.DropDownList ddl_RoomList;

        Publics Bst_Pub = new Publics();
        Systems Bst_Sys = new Systems();
        Database Bst_DB = new Database();
        CompanyDB Bst_CompanyDB = new CompanyDB();
        ResumeDB Bst_ResumeDB = new ResumeDB();

        /// <summary>
        /// Filled only on the first GET by Get_WebPara; they are null on postback and during any
        /// call made before Get_WebPara.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Controls are filled once; on postback the checked resumes, template text and room
            // choice come back from view state.
            if (!Page.IsPostBack)
            {

                CheckComLogged(); //检查会员是否登陆
                Get_WebPara();
                GetResInfo();
                GetRoomInfo();
            }
        }

        private void CheckComLogged()
        {
            // All four session keys are needed; Response.End stops the request so the later
            // ToString calls never run on a null.
            if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
            {
                        Response.Write("<script>alert('登录到网站后才能发送视频面试邀请！');window.close();</script>");
                        Response.End();
            }
            string BstSetting = Session["comSetting"].ToString();
            string BstTerm = Session["comTerm"].ToString();
            // The permission test is a substring search of the setting text for "19", and a term
            // of "0" also blocks access.
            if (BstSetting.IndexOf("19") < 0 || BstTerm == "0")
            {
                Response.Write("<script>alert('您的帐号不具有该权限或已过期，暂时不能发送视频面试邀请！');window.close();</script>");
                Response.End();
            }
            
        }

        //网站基本调用
        private void Get_WebPara()
        {

            int BstClassID = 0;
            DranoVio.Components.Systems myPer = new DranoVio.Components.Systems();
            // Site parameters for class id 0; a closed site shows its closing message and ends the
            // request.
            SqlDataReader BstReader = myPer.System_Parameter_Title(BstClassID.ToString());
            if (BstReader != null)
            {
                if (BstReader["WebState"].ToString() == "False")
                {
                    Response.Write(BstReader["CloseInfo"].ToString());
                    BstReader.Close();
                    Response.End();
                }
                pub_WebName = BstReader["WebName"].ToString();
                pub_WebDomain = BstReader["WebDomain"].ToString();
                BstReader.Close();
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

        //查询简历信息
        private void GetResInfo()
        {
            string strSql;
            string Resid = "";
            string ChatDesc = "";

            if (Session["Comid"] == null || Session["comUsername"] == null) return;

            string Comid = Session["Comid"].ToString();
            string Username = Session["comUsername"].ToString();

            int flag = 1;
            
            if (Request.Params["Resid"]!=null)
            {
                if (Request.Params["Resid"].ToString()!="")
                    Resid = Bst_Pub.ReplaceString(Request.Params["Resid"].ToString());
                else
                    flag = 0;
            }
            else
                flag = 0;
                

            // Only returns after the alert, so GetRoomInfo still runs.
            if (flag == 0)
            {
                Response.Write("<script>alert('请选择简历！');window.close();</script>");
                return;
            }

            // A non-numeric first id falls back to "0" and later non-numeric ids are dropped, so
            // "abc,7" queries resumes 0 and 7.
            string FirstResid = Resid.Split(',')[0].ToString();
            if (!Bst_Pub.IsNumeric(FirstResid))
                FirstResid = "0";

            strSql = "Select r.Resid,b.RealName From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=1 ";
            strSql = strSql + " And (r.Resid=" + FirstResid;
            for (int i = 1; i < Resid.Split(',').Length; i++)
                if (Bst_Pub.IsNumeric(Resid.Split(',')[i].ToString()))
                    strSql = strSql + " or r.Resid=" + Resid.Split(',')[i].ToString();
            strSql = strSql + ") Order By r.UpdateDate Desc";

            SqlDataReader MyReader = Bst_DB.ReaderRows(strSql);
            while (MyReader.Read())
            {
                chk_Resume.Items.Add(new ListItem(MyReader["Realname"].ToString(), MyReader["Resid"].ToString()));
                // Each listed resume starts checked.
                chk_Resume.Items[chk_Resume.Items.Count-1].Selected = true;
            }
            MyReader.Close();

           // Looks up the company's own account row to fill the contact lines of the template.
           strSql = "Select CompanyName,Linkman,Phone,Address From [bst_Company_Account] Where Comid=" + Comid + " And Username='" + Username + "'";
           MyReader = Bst_DB.ReaderRow(strSql);
           // With no account row the text box stays empty; btn_Send_Click then skips token
           // replacement and stores an empty text.
           if (MyReader != null)
           {
               // The brace-wrapped tokens stay literal here and are swapped per candidate in
               // btn_Send_Click; the site name and domain are filled now from the fields
               // Get_WebPara set.
               ChatDesc = "{求职者}，您好！\n";
               ChatDesc=ChatDesc + "    我公司在" + pub_WebName + "(" + pub_WebDomain + ")搜索到您的简历，发现您适合我公司正在招聘的{面试职位}，现邀请您参加我公司在" + pub_WebName + "上组织的在线视频面试，以下是面试信息：\n\n";
               ChatDesc = ChatDesc + "面试职位：{面试职位}\n";
               ChatDesc = ChatDesc + "面试房间：{面试房间}\n";
               ChatDesc = ChatDesc + "房间密码：{房间密码}\n";
               ChatDesc = ChatDesc + "开始时间：{开始时间}\n";
               ChatDesc = ChatDesc + "结束时间：{结束时间}\n";
               ChatDesc = ChatDesc + "联 系 人：" + MyReader["Linkman"].ToString()+"\n";
               ChatDesc = ChatDesc + "联系电话：" + MyReader["Phone"].ToString()+"\n\n";
               ChatDesc = ChatDesc + MyReader["CompanyName"].ToString()+"\n";
               // Ends with today's date in the server's short date format.
               ChatDesc = ChatDesc + System.DateTime.Now.ToShortDateString();

               txt_ChatDesc.Text = ChatDesc;
               MyReader.Close();
           }
            

        }

        //查询视频面试房间
        private void GetRoomInfo()
        {

            if (Session["Comid"] == null || Session["comUsername"] == null) return;

            string strSql;
            string Comid = Session["Comid"].ToString();
            string Username = Session["comUsername"].ToString();
            // Counts only rooms tied to a job row and whose end date is today or later, because
            // DateDiff in days from EndTime to now must be zero or negative.
            strSql = "Select r.Mid From [bst_Video_Room] As r Inner Join [bst_Company_Job] As j On r.Jobid=j.Jobid Where r.Comid=" + Comid + " And r.Username='" + Username + "'And DateDiff(d,r.EndTime,GetDate())<=0";

            if (Bst_DB.ReaderFlag(strSql) == false)
            {
                // With no usable room the page alerts and returns, leaving the room list empty.
                Response.Write("<script>alert('请先创建面试房间！');window.close();</script>");
                return;
            }
            else
            {

                // Same filter as the existence check, newest updated room first; each item's value
                // is the room's Mid.
                strSql = "Select r.Mid,r.RoomName From [bst_Video_Room] As r Inner Join [bst_Company_Job] As j On r.Jobid=j.Jobid Where r.Comid=" + Comid + " And r.Username='" + Username + "'And DateDiff(d,r.EndTime,GetDate())<=0 Order By r.UpdateDate Desc";

                SqlDataReader MyReader = Bst_DB.ReaderRows(strSql);
                while (MyReader.Read())
                    ddl_RoomList.Items.Add(new ListItem(MyReader["RoomName"].ToString(), MyReader["Mid"].ToString()));
                MyReader.Close();
            
            }

        }


		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
            string ChatDesc;
            string strSql;
            string Comid;
            string Username;
            string Resid = "";
            string Perid;
            string Email;
            string IfSendEmail;
            string MailFrom=""; 
            string MailUsername=""; 
            string MailPassword="";
            string MailSmtp="";
			string WebName="";
			string WebDomain="";
			string WebUrl="";

            string Roomid = "";
            string Roomname = "";
            string Password = "";
            string BeginTime = "";
            string EndTime = "";
            string Jobid = "0";
            string Jobname = "";

            int VisitSign=0;

            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                Response.Write("<script>alert('登录到网站后才能发送面试邀请！');window.close();</script>");
                return;
            }
            Comid = Session["Comid"].ToString();
            Username = Session["comUsername"].ToString();

            // Joins the checked values into a comma list, e.g. ",3,8" trimmed to "3,8" below.
            int flag = 0;
            for (int i = 0; i < chk_Resume.Items.Count; i++)
            {
                if (chk_Resume.Items[i].Selected)
                {
                    Resid = Resid + "," + chk_Resume.Items[i].Value.ToString();
                    flag = 1;
                }
            }

            if (flag == 0)
            {
                Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
                return;
            }

            if (Resid.Length > 0)
                Resid = Resid.Substring(1);
            Roomid = Bst_Pub.ReplaceString(ddl_RoomList.SelectedValue.ToString());
            // The room id must be numeric, which also rejects the empty value of an empty list.
            if (!Bst_Pub.IsNumeric(Roomid))
            {
                Response.Write("<script>alert('请选择面试房间！');history.back(-1);</script>");
                return;
            }
            IfSendEmail = "0";
            if (chk_Email.Checked)
            {
                IfSendEmail = "1";
            }

            //查询招聘职位
            strSql="Select r.RoomName,r.Password,r.BeginTime,r.EndTime,r.Jobid,j.JobName From [bst_Video_Room] As r Inner Join [bst_Company_Job] As j On r.Jobid=j.Jobid Where r.Comid=" + Comid + " And r.Mid="+Roomid;
            SqlDataReader MyReader=Bst_DB.ReaderRow(strSql);
            if (MyReader != null)
            {
                Roomname = MyReader["RoomName"].ToString();
                Password = MyReader["Password"].ToString();
                BeginTime = MyReader["BeginTime"].ToString();
                EndTime = MyReader["EndTime"].ToString();
                Jobid = MyReader["Jobid"].ToString();
                Jobname = MyReader["JobName"].ToString();

                MyReader.Close();
            }

            //取邮件服务器参数
            MyReader = Bst_Sys.System_Parameter_Mail("0");
            if (MyReader != null)
            {
				WebName=MyReader["WebName"].ToString();
				WebDomain=MyReader["WebDomain"].ToString();
				WebUrl=MyReader["WebUrl"].ToString();					
                MailFrom = MyReader["MailFrom"].ToString();
                MailUsername = MyReader["MailUsername"].ToString();
                MailPassword = MyReader["MailPassword"].ToString();
                MailSmtp = MyReader["MailSmtp"].ToString();
                MyReader.Close();
            }

            //查询简历
            string FirstResid = Resid.Split(',')[0].ToString().Trim();
            if (!Bst_Pub.IsNumeric(FirstResid))
                FirstResid = "0";

            strSql = "Select a.Email,b.RealName,r.Resid,r.Perid,r.Username From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Where r.Flag=1 ";
            strSql = strSql + " And (r.Resid=" + FirstResid;
            for (int i = 1; i < Resid.Split(',').Length; i++)
                if (Bst_Pub.IsNumeric(Resid.Split(',')[i].ToString().Trim()))
                    strSql = strSql + " or r.Resid=" + Resid.Split(',')[i].ToString().Trim();
            strSql=strSql+")";

            string Username2;
            string RealName;
            SqlDataReader MyReader2 = Bst_DB.ReaderRows(strSql);
            while (MyReader2.Read())
            {
                // Overwriting Resid is harmless because the id list was already built into strSql.
                Resid = MyReader2["Resid"].ToString();
                Perid = MyReader2["Perid"].ToString();
                Username2 = MyReader2["Username"].ToString();
                Email = MyReader2["Email"].ToString();
                RealName = MyReader2["Realname"].ToString();                
                
                // The template is re-read from the text box on every row; reusing the filled text
                // would leave no tokens for the next candidate.
                ChatDesc = Bst_Pub.ReplaceRichString(txt_ChatDesc.Text.ToString());
                if (ChatDesc.Length > 0)
                {
                    ChatDesc = ChatDesc.Replace("{求职者}", RealName);
                    ChatDesc = ChatDesc.Replace("{面试职位}", Jobname);
                    ChatDesc = ChatDesc.Replace("{面试房间}", Roomname);
                    ChatDesc = ChatDesc.Replace("{房间密码}", Password);
                    ChatDesc = ChatDesc.Replace("{开始时间}", BeginTime);
                    ChatDesc = ChatDesc.Replace("{结束时间}", EndTime);
                }

                // Reset for each candidate; it becomes 1 only when the person-side invitation is
                // created or refreshed, and gates the mail below.
                VisitSign = 0;
                
                strSql = "Select Mid,UpdateDate From [bst_Person_VideoInterview] Where Perid="+ Perid+" And Resid="+Resid+" And Comid="+Comid+" And Roomid="+Roomid;
                SqlDataReader MyReader3 = Bst_DB.ReaderRow(strSql);
                if (MyReader3 != null)
                {
                    // An existing invitation for this person, resume, company and room is
                    // refreshed only when its last update is over 24 hours old; if it was updated
                    // 10 hours ago, nothing changes and no mail goes out.
                    if ((Convert.ToDateTime(MyReader3["UpdateDate"].ToString())).AddHours(24) < System.DateTime.Now)
                    {
                        // Single quotes in the text are doubled before it is placed inside the
                        // quoted SQL literal; the record's VisitSign column is reset to 0.
                        strSql = "Update [bst_Person_VideoInterview] Set ChatDesc='" + ChatDesc.Replace("'", "''") + "',UpdateDate=Getdate(),VisitSign=0 Where Mid=" + MyReader3["Mid"].ToString() + " And Perid=" + Perid;
                        Bst_DB.UpdateData(strSql);

                        VisitSign = 1;
                    }
                    MyReader3.Close();
                }
                else
                {                    
                    // A first invitation to this room is always created and always counts for
                    // mail.
                    Bst_ResumeDB.Person_VideoInterview_Add(Perid, Username2, Resid, Comid, Roomid, Jobid, ChatDesc);
                    VisitSign = 1;
                }

                strSql = "Select Mid,UpdateDate From [bst_Company_VideoInterview] Where Perid=" + Perid + " And Resid=" + Resid + " And Comid=" + Comid + " And Roomid=" + Roomid;
                MyReader3 = Bst_DB.ReaderRow(strSql);
                if (MyReader3 != null)
                {
                    // The company-side record follows the same 24-hour rule but only bumps its
                    // date, and it never affects VisitSign.
                    if ((Convert.ToDateTime(MyReader3["UpdateDate"].ToString())).AddHours(24) < System.DateTime.Now)
                    {
                        strSql = "Update [bst_Company_VideoInterview] Set UpdateDate=Getdate() Where Mid=" + MyReader3["Mid"].ToString()+ " And Comid="+Comid;
                        Bst_DB.UpdateData(strSql);
                    }
                    MyReader3.Close();
                }
                else
                    Bst_CompanyDB.Company_VideoInterview_Add(Comid, Username, Perid, Resid, Roomid, Jobid);

                //发送邮件
                if (IfSendEmail == "1" && VisitSign == 1)
                {
					string MailTitle="您收到视频面试邀请信"+" - 来自"+WebName;
                    string MailBody = "";
					MailBody=ChatDesc;
                    // The body is the filled template sent as plain text, with the site name in
                    // the subject.
                    string MailSend = Bst_Pub.SendMail(Email, MailTitle,MailBody, MailFrom, MailUsername, MailPassword, MailSmtp, "text");
                }
                
            }
            MyReader2.Close();
            // The success alert follows the loop however many candidates matched or were mailed.
            Response.Write("<script>alert('视频面试邀请发送成功！');window.close();</script>");
		}
	}
}
