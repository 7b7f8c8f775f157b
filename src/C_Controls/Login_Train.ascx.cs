/*
 * Training-account login box that shows the signed-in username or a login form. The click handler
 * fetches the account through TrainDB and compares the MD5 hash of the entered password with the
 * stored Password column. On a match it updates the account's login date, count and client IP with
 * an SQL statement run through Database. It then stores Traid, traUsername, traSetting and traTerm
 * in session and redirects to the same page. There LoadPages, which runs only on first requests,
 * shows the user panel.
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
    public class Login_Train : System.Web.UI.UserControl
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

            // Both Traid and traUsername must be set; otherwise the login form is shown.
            if (Session["Traid"] != null && Session["traUsername"] != null)
            {
                this.pan_UserInfo.Visible = true;
                this.pan_UserLogin.Visible = false;
                this.lbl_Username.Text = Session["traUsername"].ToString();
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
            string sTraid;
            string sUsername;
            string sPassword;
            string sLastIP;
            string sUserSetting;
            string sBeginDate;
            string sEndDate;
            string sql;

            Publics publics = new Publics();
            TrainDB TDB = new TrainDB();
            Database db = new Database();

            sUsername = publics.ReplaceString(this.txt_Username.Text.ToString());
            sPassword = publics.ReplaceString(this.txt_Password.Text.ToString());
            sPassword = FormsAuthentication.HashPasswordForStoringInConfigFile(sPassword.ToString(), "MD5");
            sLastIP = Request.UserHostAddress.ToString();

            SqlDataReader dr = TDB.Train_Account_Login(sUsername, sPassword);
            // The finally block closes the reader on every exit, including the early return and
            // the request end from Response.Redirect.
            try
            {
            #region Login
            if (dr.Read())
            {
                // This is an exact match against the uppercase hex hash; a DBNull column reads as
                // "" and never matches.
                if (sPassword == dr["Password"].ToString())
                {
                    sTraid = dr["Traid"].ToString();
                    sUserSetting = dr["UserSetting"].ToString();
                    sBeginDate = dr["BeginDate"].ToString();
                    sEndDate = dr["EndDate"].ToString();

                    // Quotes inside text values are doubled so they stay literal: a username ab'c
                    // is sent as 'ab''c'. Traid goes in without quotes, so it depends on the
                    // column value read above being numeric. LoginNum is incremented inside SQL,
                    // so the new count comes from the stored value, not from anything read here.
                    sql = "Update [bst_Train_Account] Set LoginDate=Getdate(),LoginNum=LoginNum+1,ClientIp='" + sLastIP.Replace("'", "''") + "' Where Traid=" + sTraid + " And Username='" + sUsername.Replace("'", "''") + "'";
                    db.UpdateData(sql);

                    Session["Traid"] = sTraid;
                    Session["traUsername"] = sUsername;
                    Session["traSetting"] = sUserSetting;

                    // Both ends are inclusive against the server clock. A past EndDate gives "0",
                    // and an empty date column makes Convert.ToDateTime throw.
                    if (Convert.ToDateTime(sBeginDate) <= System.DateTime.Now && Convert.ToDateTime(sEndDate) >= System.DateTime.Now)
                        Session["traTerm"] = "1"; //检测当前用户的服务是否过期
                    else
                        Session["traTerm"] = "0"; //检测当前用户的服务是否过期

                    // The fresh request sees the new session keys and swaps the panels.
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
                // Unknown usernames get the same alert as wrong passwords.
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
