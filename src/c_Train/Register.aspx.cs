/*
 * Handles the sign-up form for a new training-organisation account on the sub-site held in
 * Session["Subid"]. Page_Load sends visitors without that session value to the index. On first
 * display it reads the site title row, and it ends the response with the closed-site text when
 * WebState is "False". img_Submit_Click checks the agreement box and whether the username or email
 * is already used. It then takes the starting setting and term dates from the Levelid=0 service
 * row, creates the account through TrainDB and may mail a welcome message. Last, it stores the
 * account in session and redirects to Register_Ok.aspx, which requires Session["Traid"] and
 * Session["traUsername"].
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_Train
{
    /// <summary>
    /// 类名：Register
    /// 主要用于：培训机构填写注册资料
    /// </summary>
    public class Register : System.Web.UI.Page
    {
        /// <summary>
        /// 调用当前站点数据
        /// </summary>
        public string pub_WebName;
        /// <summary>
        /// Sub-site id copied from Session["Subid"] on every request. On a postback Page_Load runs
        /// before the submit handler, so img_Submit_Click can convert this value with
        /// Convert.ToInt32, which throws if it is not numeric.
        /// </summary>
        public string pub_Subid;
        public string pub_WebDomain;

        /// <summary>
        /// 调用自定义类对象
        /// </summary>
        Publics bll = new Publics();
        /// <summary>
        /// doSql runs the SQL text built in this page, doTrain creates the account and doSys reads
        /// the mail settings.
        /// </summary>
        Database doSql = new Database();
        TrainDB doTrain = new TrainDB();
        Systems doSys = new Systems();

        /// <summary>
        /// 定义配置文件HTML序列
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txt_Username;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Username;
        protected System.Web.UI.WebControls.TextBox txt_Password;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Password;
        protected System.Web.UI.WebControls.TextBox txt_Password2;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password2;
        protected System.Web.UI.WebControls.CompareValidator cov_Password2;
        protected System.Web.UI.WebControls.TextBox txt_Email;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
        protected System.Web.UI.WebControls.CheckBox chk_Agree;
        protected System.Web.UI.WebControls.ImageButton img_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;


        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // 初始化 Web 窗体设计器所必需的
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

        /// <summary>
        /// 页面首次载入获取格式模板
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if(Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();

                // Title data is read only on first display; on a postback pub_WebName and
                // pub_WebDomain keep their default null.
                if(!Page.IsPostBack)
                {
                    Load_TitleDataSource();
                }
            }
        }
         private void Load_TitleDataSource()
        {
            Systems sys = new Systems();
            SqlDataReader mdr = sys.System_Parameter_Title(pub_Subid);
            if (mdr != null)
            {
                // WebState is compared as text, so a value that prints "False" marks a closed
                // site. The CloseInfo text is written, the reader is closed, and Response.End
                // stops the page before the title fields are set.
                if(mdr["WebState"].ToString()=="False")
                {
                    Response.Write(mdr["CloseInfo"].ToString());
                    mdr.Close();
                    Response.End();
                }

                pub_WebName = mdr["WebName"].ToString();
                pub_WebDomain = mdr["WebDomain"].ToString();
                mdr.Close();
            }
        }
        /// <summary>
        /// 提交注册培训机构处理
        /// </summary>
        protected void img_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            String str_Sql;
            int nid = System.Convert.ToInt32(pub_Subid);

            int strTraid;
            string strUsername,strPassword,strEmail,strIP;
            string strSetting="";
            string strTermUnit,strTerms,strLevelDate,strTermDate;
            // Defaults used when no Levelid=0 service row is found: an empty setting and zero
            // lessons.
            string strLessonNum="0";

            strUsername =  bll.ReplaceString(txt_Username.Text.ToString());
            strPassword =  bll.ReplaceString(txt_Password.Text.ToString());
            strEmail =  bll.ReplaceString(txt_Email.Text.ToString());
            // The password is hashed right after this, and the hex MD5 digest, not the typed text,
            // is what Train_Account_Add receives.
            strIP =  Request.UserHostAddress.ToString();

            //对用户密码进行MD5加密
            strPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(strPassword.ToString(),"MD5");

            // Nothing has been written to the database yet, so returning here after the
            // alert-and-back script leaves no account behind.
            if(!chk_Agree.Checked)
            {
                Response.Write("<script>alert('同意会员服务协议后才能注册！');history.back(-1);</script>");
                return;
            }

            //检查用户名和邮件地址是否已存在
            str_Sql = "Select Username,Email From [bst_Train_Account] Where Username='" + strUsername + "' or Email='" + strEmail + "'";
            // The query matches on username or email. The returned row is checked for the username
            // first, so a row matching both inputs reports the username message.
            SqlDataReader mdr = doSql.ReaderRow(str_Sql);
            if(mdr != null)
            {
                if(strUsername == mdr["Username"].ToString())
                {
                    Response.Write("<script>alert('该用户名已经被注册，请使用其他用户名！');history.back(-1);</script>");
                    mdr.Close();
                    return;
                }
                if(strEmail == mdr["Email"].ToString())
                {
                    Response.Write("<script>alert('该邮件地址已被其他用户使用，请使用其他邮件地址！');history.back(-1);</script>");
                    mdr.Close();
                    return;
                }
                mdr.Close();
            }

            // Fallback dates for when no service row exists: the term starts today and the level
            // ends three months from now.
            strTermDate = System.DateTime.Now.Date.ToShortDateString();
            strLevelDate = System.DateTime.Now.AddMonths(3).ToShortDateString();

            //获取初始化参数
            str_Sql = "Select Setting,TermUnit,Terms,LessonNum From [bst_Train_Service] Where Levelid=0";
                mdr = doSql.ReaderRow(str_Sql); 
                if(mdr != null)
                {
                    strSetting = mdr["Setting"].ToString();
                    strTermUnit = mdr["TermUnit"].ToString();
                    strTerms = mdr["Terms"].ToString();
                    
                    strTermDate = System.DateTime.Now.Date.ToShortDateString();
                    // The level end date comes from Public_ToDate, given the term unit and count;
                    // Convert.ToInt32 throws if Terms is not a whole number.
                    strLevelDate = bll.Public_ToDate(strTermUnit,System.Convert.ToInt32(strTerms));
                    strLessonNum = mdr["LessonNum"].ToString();
                    mdr.Close();
                }

            // Train_Account_Add returns the new account id. Zero is taken as failure, so the error
            // label is shown and no session values are set.
            strTraid = doTrain.Train_Account_Add(strUsername,strPassword,strEmail,strIP,strSetting,strTermDate,strLevelDate,strLessonNum,nid);

            //消息提示
            if(strTraid == 0)
            {
                lbl_Error.Text = "<br><br>注册失败，请检测您填写的数据是否符合标准！";
                return;
            }

            //读取全局设置
            mdr = doSys.System_Parameter_Mail(nid.ToString());
            if(mdr != null)
            {
                // The welcome mail is sent only when the sub-site's MailRegister value is "1";
                // otherwise registration continues without it.
                if(mdr["MailRegister"].ToString() =="1")
                {
                    string strWebName,strWebDomain,strMailFrom,strMailUsername,strMailPassword,strStmp,strSendTo,strSubject,strBody,strPass;
                    strWebName = mdr["WebName"].ToString();
                    strWebDomain = mdr["WebDomain"].ToString();      
                    //传递发信邮箱地址以及用户名和密码  
                    strMailFrom = mdr["MailFrom"].ToString();       
                    strMailUsername = mdr["MailUsername"].ToString();       
                    strMailPassword = mdr["MailPassword"].ToString();       
                    strStmp = mdr["MailSmtp"].ToString();       

                    strSendTo = strEmail.ToString();
                    strSubject = "您的帐号注册成功";
                    //调取信件主体
                    StreamReader sr;
                    // The template is read with Encoding.Default, the server's ANSI code page, and
                    // each Html_ placeholder below is replaced with the site and account values.
                    sr = new StreamReader(Server.MapPath("../Public/MailRegister.htm"),System.Text.Encoding.Default);
                    strBody = sr.ReadToEnd();
                    sr.Close();

                    strBody = strBody.Replace("Html_WebName",strWebName);
                    strBody = strBody.Replace("Html_WebDomain",strWebDomain);
                    strBody = strBody.Replace("Html_UserType","培训机构");
                    strBody = strBody.Replace("Html_Username",strUsername);
                    strBody = strBody.Replace("Html_Date",System.DateTime.Now.ToShortDateString());                  
                    strBody = strBody.Replace("Html_Password",bll.ReplaceString(txt_Password.Text.ToString()));       

                    strPass = bll.SendMail(strSendTo, strSubject, strBody, strMailFrom, strMailUsername, strMailPassword, strStmp, "html");  
                }
                mdr.Close();
            }
            //end

            Session["Traid"] = strTraid;
            // Register_Ok.aspx and its login checks look for these two keys, so both must be set
            // before the redirect.
            Session["traUsername"] = strUsername;

            //写入SESSION
            Session["traSetting"] = strSetting;
            //如果时间在规定时间内则付费如果超出则免费
            if(System.Convert.ToDateTime(strTermDate) <= System.DateTime.Now && System.Convert.ToDateTime(strLevelDate) >= System.DateTime.Now)
            {
                Session["traTerm"] = "1";
            }
            else
            {
                Session["traTerm"] = "0";
            }
            //end


            Response.Redirect("Register_Ok.aspx");
        }
    }
}
