/*
 * Person login box. LoadPages shows the username when Perid and perUsername are in session, and
 * Page_Load runs it only on first requests. The click handler hashes the entered password with
 * MD5, fetches the account through PersonDB and checks the hash against the Password column. On a
 * match it records the login and fills those session keys. If the forum flag is "1" it also signs
 * the user into the forum via Discuz_User, then redirects to the same page so the panels are
 * chosen again.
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

namespace DranoVio.C_Controls
{
    public class Login_Person : System.Web.UI.UserControl
    {
        protected System.Web.UI.WebControls.Panel pan_UserInfo;
        protected System.Web.UI.WebControls.TextBox txt_Username;
        protected System.Web.UI.WebControls.TextBox txt_Password;
        protected System.Web.UI.WebControls.ImageButton ibn_Login;
        protected System.Web.UI.WebControls.Panel pan_UserLogin;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
        protected System.Web.UI.WebControls.ValidationSummary vas_Login;
        protected System.Web.UI.WebControls.Label lbl_Username;

        #region Web FormAccruing
        private void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                LoadPages();
            }
        }
        #endregion

        #region VoidLoadPages
        private void LoadPages()
        {

            // If either key is missing, the login form is shown.
            if (Session["Perid"] != null && Session["perUsername"] != null)
            {
                this.pan_UserInfo.Visible = true;
                this.pan_UserLogin.Visible = false;
                this.lbl_Username.Text = Session["perUsername"].ToString();
            }
            else
            {
                this.pan_UserInfo.Visible = false;
                this.pan_UserLogin.Visible = true;
            }
        }
        #endregion

        #region Web FormDesigner generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        ///		
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #endregion
        #region ImageBnLogin_Clicked
        protected void ibn_Login_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string sPerid;
            string sUsername;
            string sPassword;
            string sLastIP;

            Publics publics = new Publics();
            PersonDB PDB = new PersonDB();
            Systems systems = new Systems();

            sUsername = publics.ReplaceString(this.txt_Username.Text.ToString());
            sPassword = publics.ReplaceString(this.txt_Password.Text.ToString());
            // This is the uppercase hexadecimal MD5 of the ReplaceString result, and the
            // comparison below needs the stored column in the same form.
            sPassword = FormsAuthentication.HashPasswordForStoringInConfigFile(sPassword.ToString(), "MD5");
            sLastIP = Request.UserHostAddress.ToString();

            SqlDataReader dr = PDB.Person_Account_Login(sUsername, sPassword);
            // The finally block closes the reader on every exit: the early return, the redirect,
            // and any exception thrown inside.
            try
            {
            #region Login
            if (dr.Read())
            {
                if (sPassword == dr["Password"].ToString())
                {
                    sPerid = dr["Perid"].ToString();
                    // Throws if Perid is not numeric. Nothing is written to session until this
                    // update returns.
                    PDB.Person_Account_LoginUpdate(Convert.ToInt32(sPerid), sUsername, sLastIP);

                    Session["Perid"] = sPerid;
                    Session["perUsername"] = sUsername;
                    string bbsflag = systems.System_Parameter_BbsFlag("0");//包含论坛功能
                    if (bbsflag == "1")
                    {
                        Discuz_User discuz_user = new Discuz_User();
                        // Passes the plain ReplaceString output, not the hash. The registration
                        // step in Discuz_User applies Utils.MD5 itself when the forum account does
                        // not exist yet.
                        discuz_user.Login(sUsername,publics.ReplaceString(this.txt_Password.Text.ToString()),false);
                    }
                    // Reloading the page as a first request lets LoadPages pick up the new session
                    // keys.
                    Response.Redirect(Request.CurrentExecutionFilePath.ToString());
                }
                else
                {
                    Response.Write(@"<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
                    return;
                }
                dr.Close();
            }
            else
            {
                // Unknown usernames get the same message as wrong passwords.
                Response.Write(@"<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
            }
            #endregion
            }
            finally
            {
                dr.Close();
            }
        }
        #endregion
    }
}
