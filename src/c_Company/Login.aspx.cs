/*
 * Signs a company account in for the site held in Session["Subid"]. Page_Load sends visitors
 * without a site id to the root index, and on the first load Init_Title fills the site name fields
 * or writes the closing notice and stops. On submit, ibn_Submit_Click hashes the password, loads
 * the account through CompanyDB, records the login and IP, and stores the account in the session.
 * It then redirects to a local Prevurl or to UserCenter.aspx.
 */
namespace DranoVio.c_Company
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Web.Security ;
    using System.Data.SqlClient;
    using DranoVio.Components;

    /// <summary>
    /// Summary description for Login。
    /// </summary>
    public class Login : System.Web.UI.Page
    {
        public string	pub_WebName;
        public string	pub_WebDomain;
        public string	pub_Subid;

        protected TextBox txt_Username ;
        protected RequiredFieldValidator rfv_Username ;
        protected TextBox txt_Password ;
        protected RequiredFieldValidator rfv_Password ;
        protected ImageButton ibn_Submit ;

        private Publics             publics   = new Publics () ;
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
                // A site switched off shows CloseInfo and ends the request, and the reader is
                // closed before Response.End because nothing after it runs.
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

        protected void ibn_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string strReturnPage ;
            // Input goes through ReplaceString before hashing, exactly as in registration; both
            // pages must treat the password the same way or stored hashes will not match.
            string strUsername = publics.ReplaceString (txt_Username.Text.ToString ())  ;
            string strPassword = publics.ReplaceString (txt_Password.Text.ToString ())  ;
            string strLastIP = publics.ReplaceString (Request.UserHostAddress.ToString ())  ;
            string Comid ,Setting  ,BeginDate,EndDate;
            // HashPasswordForStoringInConfigFile returns the MD5 digest as uppercase hex, and the
            // comparison below is case-sensitive, so stored hashes must use that form.
            strPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(strPassword.ToString () ,"MD5");
            SqlDataReader sdrAccount = companyDB.Company_Account_Login (strUsername,strPassword ) ;
            
            // No matching row falls through to the same failure message as a wrong password.
            if ( sdrAccount.Read () )
            {
                //如果密码匹配
                if ( strPassword == sdrAccount["Password"].ToString() )
                {
                    Comid = sdrAccount["Comid"].ToString () ;
                    Setting = sdrAccount ["UserSetting"].ToString () ;
                    BeginDate = sdrAccount ["BeginDate"].ToString () ;
                    EndDate = sdrAccount ["EndDate"].ToString () ;

                    companyDB.Company_Account_LoginUpdate (Convert.ToInt32(Comid) ,strUsername,strLastIP) ;
                    Session ["Comid"] = Comid;
                    Session ["comUsername"] = strUsername;
                    Session ["comSetting"] = Setting;
                    // comTerm is "1" while the current time lies between BeginDate and EndDate,
                    // both ends included, and "0" otherwise; the session keeps the flag as a
                    // string.
                    if ( Convert.ToDateTime(BeginDate) <= System.DateTime.Now && Convert.ToDateTime(EndDate) >= System.DateTime.Now  )
                        Session ["comTerm"] = "1";//可用
                    else
                        Session ["comTerm"] = "0";//不可用
                    // Prevurl is followed only when IsLocalUrl accepts it; anything else lands on
                    // UserCenter.aspx.
                    if ( Request.Params["Prevurl"] != null && Publics.IsLocalUrl (Request.Params["Prevurl"].ToString ()) )
                        strReturnPage = Request.Params["Prevurl"].ToString () ;
                    else
                    {
                        strReturnPage = "UserCenter.aspx" ;
                    }
                    // The reader is closed before redirecting because Response.Redirect ends the
                    // request.
                    sdrAccount.Close () ;
                    Response.Redirect(strReturnPage);
                }
                else // 密码不匹配
                {
                    sdrAccount.Close () ;
                    // The alert script returns the browser to the previous page, and nothing is
                    // added to the session.
                    Response.Write ("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>") ;
                    return ;
                }
                sdrAccount.Close () ;
            }
            else // 密码不匹配
            {
                sdrAccount.Close () ;
                Response.Write ("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>") ;
            }
        }
    }
}
