/*
 * Creates a company account for the site held in Session["Subid"]. On submit it refuses unless the
 * agreement box is ticked, rejects a username or email already in use, and takes settings, term
 * and quotas from the service row with Levelid 0. It then stores the account with a reply-mail
 * template through CompanyDB. A nonzero id from that call marks success: a welcome email may go
 * out, the session gets the same keys as at login, static HTML is built for the company and its
 * jobs, and the browser goes to Register_Ok.aspx.
 */
namespace DranoVio.c_Company
{
    using System;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.Security ;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Text;
    using System.IO;
    using DranoVio.Components;

    /// <summary>
    /// Summary description for Register。
    /// </summary>
    public class Register : System.Web.UI.Page
    {
        public string	pub_WebName;
        public string	pub_WebDomain;
        public string	pub_Subid;
        protected TextBox txt_Username ;
        protected RequiredFieldValidator rfv_Username ;
        protected RegularExpressionValidator rev_Username ;
        protected TextBox txt_Password ;
        protected RequiredFieldValidator rfv_Password ;
        protected RegularExpressionValidator rev_Password ;
        protected TextBox txt_Password2 ;
        protected RequiredFieldValidator rfv_Password2 ;
        protected CompareValidator cov_Password2 ;
        protected TextBox txt_Email ;
        protected RequiredFieldValidator rfv_Email ;
        protected RegularExpressionValidator rev_Email ;
        protected CheckBox chk_Agree ;
        protected ImageButton img_Submit ;
        protected Label lbl_Error ;

        
        private Publics             publics   = new Publics () ;
        private Database            database    = new Database () ;
        private Systems             systems   = new Systems () ;
        private CompanyDB           companyDB   = new CompanyDB () ;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if ( Session["Subid"] == null )
                Response.Redirect ("../Index.aspx") ;
            else
            {
                pub_Subid = Session["Subid"].ToString () ;
                if (!Page.IsPostBack)
                {
                    Init_Title ();
                }
            }
        }

        private void Init_Title ()
        {
            Systems sys = new Systems () ;
            SqlDataReader sdrTitle ;
            sdrTitle = sys.System_Parameter_Title (pub_Subid) ;
            if ( sdrTitle != null )
            {
                if ( sdrTitle["WebState"].ToString () == "False" )
                {
                    Response.Write (sdrTitle["CloseInfo"].ToString ()) ;
                    sdrTitle.Close () ;
                    Response.End () ;
                }
                pub_WebName = sdrTitle["WebName"].ToString () ;
                pub_WebDomain = sdrTitle["WebDomain"].ToString () ;
                sdrTitle.Close () ;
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

        //注册用户
        protected void img_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            int i ;
            // Convert.ToInt32 throws on a non-numeric session value, before any input is read.
            int p_Subid = Convert.ToInt32(pub_Subid) ;
            string strSQL ,strUsername , strPassword, strEmail  ,strRegIP ,strReturnStr;
		    string Setting = "";
            string mailRegister ,MailSiteName,MailFrom,mailReceiver,Username,Password,Smtp ,strMailPrevAddress,strMailSubject,strMailBody;
		    string existNum = "0";
		    string existSearchResumeNum = "0";

            // ReplaceString then MD5 are the same steps Login uses, so the stored hash matches
            // what sign-in computes.
            strUsername = publics.ReplaceString (txt_Username.Text.ToString ())  ;
            strPassword = publics.ReplaceString (txt_Password.Text.ToString ())  ;
            strEmail = publics.ReplaceString (txt_Email.Text.ToString ())  ;
            strRegIP = publics.ReplaceString (Request.UserHostAddress.ToString ())  ;
            strPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(strPassword.ToString () ,"MD5");
    		
            // An unticked agreement only writes the alert; nothing is checked or stored.
            if ( !chk_Agree.Checked )
                Response.Write ("<script>alert('同意会员服务协议后才能注册！');history.back(-1);</script>") ;
            else
            {
                strSQL = "Select Username,Email From [bst_Company_Account] Where Username='" + strUsername.ToString () + "' or Email='" + strEmail.ToString () + "'";
                SqlDataReader sdrAccount = database.ReaderRow (strSQL);
                // A null reader is taken as no clash with either field.
                if ( sdrAccount != null )
                {
                    // Only the first matching row is examined, and the username is tested first.
                    // If the username belongs to one account and the email to another, the message
                    // depends on which row comes back.
                    if ( strUsername == sdrAccount["Username"].ToString() )
                    {
                        Response.Write ("<script>alert('该用户名已经被注册，请使用其他用户名！');history.back(-1);</script>") ;
                        return ;
                    }
                    else if ( strEmail == sdrAccount["Email"].ToString() )
                    {
                        Response.Write ("<script>alert('该邮件地址已被其他用户使用，请使用其他邮件地址！');history.back(-1);</script>") ;
                        return ;
                    }
                    sdrAccount.Close () ;
                }
                string strBeginDate ,strEndDate ;
                // Fallback term runs from today to three months ahead. It is kept when no Levelid
                // 0 service row exists, with Setting empty and both quotas "0".
                strBeginDate = System.DateTime.Now.Date.ToShortDateString ();
                strEndDate = System.DateTime.Now.AddMonths (3).ToShortDateString ();
                //确定升级RIGHTS
                strSQL = "Select Setting,TermUnit,Terms,JobNum,ResumeNum From [bst_Company_Service] Where Levelid=0";
    		    
                SqlDataReader sdrService = database.ReaderRow (strSQL);
                if ( sdrService != null )
                {
                    Setting = sdrService["Setting"].ToString ();
			        string TermUnit;
                    string Terms;
                    strBeginDate = System.DateTime.Now.Date.ToShortDateString ();
                    TermUnit = sdrService["TermUnit"].ToString ();
                    Terms = sdrService["Terms"].ToString ();
                    // Public_ToDate turns the service's term unit and count into the end date
                    // string, and the begin date is today.
                    strEndDate = publics.Public_ToDate(TermUnit, Convert.ToInt32(Terms));
    				
                    // JobNum and ResumeNum are passed on with the account as existNum and
                    // existSearchResumeNum.
                    existNum = sdrService["JobNum"].ToString ();
                    existSearchResumeNum = sdrService["ResumeNum"].ToString ();
                    sdrService.Close();
                }

                //模板
                strMailSubject = "{AppName},感谢您申请{CompanyName}的{JobName}";
                strMailBody = "{AppName}，您好。\n\n";
                strMailBody += "感谢您应聘{CompanyName}的{JobName}！\n";
                strMailBody += "您的简历我们已收到，会尽快查阅您的简历，如有需要将约您面谈！\n";
                strMailBody += "谢谢！\n\n";
                strMailBody += "{CompanyName}";

                i = companyDB.Company_Account_Add (strUsername,strPassword,strEmail,strRegIP,strBeginDate,strEndDate,Setting,existNum,existSearchResumeNum,strMailSubject,strMailBody,p_Subid);
                // A result of 0 is treated as failure and shows the error label; any other value
                // is used below as the new Comid.
                if ( i == 0 )
                    lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 注册失败，请检测您填写的数据是否符合标准！";
                else
                {
                    // Mail settings come from the site's parameter row, and a null reader skips
                    // the mail but not the sign-in.
                    SqlDataReader	sdrMail = systems.System_Parameter_Mail (p_Subid.ToString());
                    if ( sdrMail != null )
                    {
                        mailRegister = sdrMail["MailRegister"].ToString () ; 
                        // The welcome mail goes out only when the site's MailRegister setting is
                        // "1".
                        if ( mailRegister == "1" )
                        {
                            MailSiteName = sdrMail["WebName"].ToString() ;
                            strMailPrevAddress = sdrMail["WebDomain"].ToString() ;
                            MailFrom = sdrMail["MailFrom"].ToString() ;
                            Username = sdrMail["MailUsername"].ToString() ;
                            Password = sdrMail["MailPassword"].ToString() ;
                            Smtp = sdrMail["MailSmtp"].ToString() ;
                            mailReceiver = strEmail.ToString ();
                            strMailSubject = "您的帐号注册成功" ;	
                            // The template is read with Encoding.Default, the server's ANSI code
                            // page, and each Html_ marker is replaced with site and account
                            // values.
                            System.IO.StreamReader objReader = new System.IO.StreamReader ( Server.MapPath ("../Public/MailRegister.htm"),System.Text.Encoding.Default); //声明读取实例	
                            strMailBody = objReader.ReadToEnd ();		//读取Html_表结构
                            objReader.Close () ;		
                            strMailBody = strMailBody.Replace ("Html_WebName" , MailSiteName) ;
                            strMailBody = strMailBody.Replace ("Html_WebDomain" , strMailPrevAddress) ;
                            strMailBody = strMailBody.Replace ("Html_UserType" , "企业") ;
                            strMailBody = strMailBody.Replace ("Html_Username" , strUsername ) ;
                            strMailBody = strMailBody.Replace ("Html_Date" , System.DateTime.Now.ToShortDateString () ) ;
                            // The mail carries the password as typed, after ReplaceString but
                            // before hashing.
                            strMailBody = strMailBody.Replace ("Html_Password" , publics.ReplaceString ( txt_Password.Text.ToString () ) ) ;
                            strReturnStr = publics.SendMail (mailReceiver,strMailSubject, strMailBody, MailFrom, Username,Password,Smtp ,"html") ;

                        }
                        sdrMail.Close () ;
                    }

                    Session ["Comid"] = i ;
                    Session ["comUsername"] = strUsername ;
                    Session ["comSetting"] = Setting ;
                    // strBeginDate is today at midnight, so comTerm is "1" unless the computed end
                    // date has already passed.
                    if ( Convert.ToDateTime(strBeginDate) <= System.DateTime.Now && Convert.ToDateTime(strEndDate) >= System.DateTime.Now  )
                        Session ["comTerm"] = "1";//可用
                    else
                        Session ["comTerm"] = "0";//不可用
                    //增加HTML
                    strReturnStr = companyDB.Build_HtmlCompany (i.ToString (),pub_Subid);
                    SqlDataReader sdrJob = database.ReaderRows ("Select Jobid,Comid From [bst_Company_Job] Where Comid=" + i.ToString ()) ;
                    while ( sdrJob.Read () )
                    {
                        strReturnStr = companyDB.Build_HtmlJobDetail (i.ToString (),sdrJob["Jobid"].ToString (),pub_Subid) ;
                    }
                    sdrJob.Close () ;
                    
                    // Redirect ends the request, leaving the session already signed in.
                    Response.Redirect("Register_Ok.aspx");
                }
            }
        }
    }
}
