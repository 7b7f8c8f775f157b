/*
 * Signs a job seeker in. The button handler cleans the entered username and password with
 * ReplaceString, hashes the password with FormsAuthentication's MD5 option, looks up the account
 * and checks the stored hash. On a match it records the login with the client IP, puts Perid and
 * perUsername into the session, and signs into the forum when the site's BbsFlag is "1". It then
 * redirects to Prevurl if IsLocalUrl accepts it, or to UserCenter.aspx. Otherwise it writes a
 * script alert that sends the browser back.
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

namespace DranoVio.c_Person
{
    public class Login : Page
    {
        protected TextBox txt_Username;
        protected RequiredFieldValidator rfv_Username;
        protected TextBox txt_Password;
        protected RequiredFieldValidator rfv_Password;
        protected ImageButton img_Login;

        /// <summary>
        /// pub_Subid is set in Page_Load before the postback check, so it already holds the site id
        /// when the click handler runs later in the same request.
        /// </summary>
        public string pub_WebName, pub_Subid;
        Systems bll=new Systems();

        /* 初始化加载 */
        private void Page_Load(object sender, EventArgs e)
        {
            if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
            pub_Subid = Session["Subid"].ToString();
            if (!this.Page.IsPostBack)
            {
                Web_Parameter_Title();   //网站参数及标题
            }
        }

        /* 网站参数及标题 */
        private void Web_Parameter_Title()
        {
            Systems bll = new Systems();
            SqlDataReader myReader = bll.System_Parameter_Title(pub_Subid);
            if (myReader != null)
            {
                if (myReader["WebState"].ToString() == "False")
                {
                    Response.Write(myReader["CloseInfo"].ToString());
                    myReader.Close();
                    Response.End();
                }
                pub_WebName = myReader["WebName"].ToString();
                myReader.Close();
            }
        }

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

        protected void img_Login_Click(object sender, ImageClickEventArgs e)
        {
            /* 定义变量 */
            string perid, Username, Password, LoginIp, urlreferrer;
            string tmpsubid = pub_Subid;

            /* 实例化类 */
            Publics bllPub = new Publics();
            PersonDB bllPer = new PersonDB();

            /* 替换非法字符 */
            Username = bllPub.ReplaceString(txt_Username.Text.ToString());
            Password = bllPub.ReplaceString(txt_Password.Text.ToString());
            // The result is an uppercase hex string, so stored Password values must be in the same
            // form for the comparison below to match.
            Password = FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(), "MD5");

            LoginIp = Request.UserHostAddress.ToString();  //IP

            // Only the first returned row is examined.
            SqlDataReader myReader = bllPer.Person_Account_Login(Username, Password);
            if (myReader.Read())
            {
                // The hash is compared again, as an exact string, against the row's Password
                // column.
                if (Password == myReader["Password"].ToString())  //登录成功
                {
                    perid = myReader["Perid"].ToString();
                    bllPer.Person_Account_LoginUpdate(Convert.ToInt32(perid), Username, LoginIp); //登录操作日志

                    Session["Perid"] = perid;
                    Session["perUsername"] = Username;

                    //登录论坛
                    string bbsflag =bll.System_Parameter_BbsFlag(tmpsubid.ToString());
                    if (bbsflag=="1")
                    {
                        Discuz_User bbsuser = new Discuz_User();
                        // The forum receives the cleaned plain-text password, not the hash.
                        bbsuser.Login(Username, bllPub.ReplaceString(txt_Password.Text.ToString()), false);
                    }
                    // 检查是否从URL引用 进入
                    if (Request.Params["Prevurl"] != null && IsLocalUrl(Request.Params["Prevurl"].ToString()))
                        urlreferrer = Request.Params["Prevurl"].ToString();
                    else
                    {
                        urlreferrer = "UserCenter.aspx";
                    }
                    // Closed here because Response.Redirect ends the request, so the Close after
                    // this branch never runs on success.
                    myReader.Close();
                    Response.Redirect(urlreferrer); //转向上页面
                }
                else
                {
                    Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
                    myReader.Close();
                    return;
                }
                myReader.Close();
            }
            else
            {
                myReader.Close();
                Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
            }
        }

        private static bool IsLocalUrl(string url)
        {
            if (string.IsNullOrEmpty(url) || char.IsWhiteSpace(url[0]) || char.IsControl(url[0])) return false;
            if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\")) return false;
            int colon = url.IndexOf(':');
            int end = url.IndexOfAny(new char[] { '/', '?', '#' });
            return colon < 0 || (end >= 0 && end < colon);
        }
    }
}
