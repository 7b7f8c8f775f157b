/*
 * Lets a signed-in manager send one HTML email to a chosen set of members. Each request first
 * checks the manager's session, then on first load the comma-separated member ids in the Param
 * query value are turned into a checkbox list with every member pre-ticked. On Send, the ticked
 * ids are read back from that list and used to look up each member's Email. The same subject and
 * body are then mailed to each member using the SMTP settings read from the system mail
 * parameters. Finally a script returns the browser to a local previous page.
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

namespace DranoVio.WebOffices
{
    public class Person_SendMail : System.Web.UI.Page
    {
        protected TextBox txt_Subject;
        protected Button btn_Send;
        protected Label lbl_Error;
        protected RequiredFieldValidator rfv_Subject;
        protected RequiredFieldValidator rfv_Body;
        protected CheckBoxList chk_Person;
        protected FreeTextBoxControls.FreeTextBox txt_Body;

        Publics dbPublic = new Publics();
        Offices dbOffices = new Offices();
        Database dbQuery = new Database();
        Systems dbSystem = new Systems();

        /// <summary>
        /// The session check runs on every request, postbacks included. The list is filled only on
        /// the first load so that on postback the user's ticked boxes survive through view state
        /// instead of being rebuilt.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            Session_Valid();
            if (!this.Page.IsPostBack)
            {
                txt_Body.AutoConfigure = FreeTextBoxControls.AutoConfigure.Alternate;
                ShowPerson();
            }
        }
        /// <summary>
        /// All three session values must be present and must pass Security_Manage_Valid, or the
        /// session is dropped and the user sent to Login.aspx. A valid manager whose permission set
        /// lacks the required code goes to the error page instead.
        /// </summary>
        private void Session_Valid()
        {
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string SuperName, SuperCode, SuperSet;
                SuperName = Session["SuperName"].ToString();
                SuperCode = Session["SuperCode"].ToString();
                SuperSet = Session["SuperSet"].ToString();
                if (dbOffices.Security_Manage_Valid(SuperName, SuperCode))
                {
                    // This is a plain substring match, so a set such as "0100,0300" passes.
                    if (SuperSet.IndexOf("0300") < 0)
                    {
                        Response.Redirect("Error.aspx?Param=9001");
                    }
                }
                else
                {
                    Session.Abandon();
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Session.Abandon();
                Response.Redirect("Login.aspx");
            }
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void ShowPerson()
        {
            string Param = "";
            string strSql;
            int QueryFlag = 1;
            // With no Param value, an alert is shown and the popup window closes without querying.
            if (Request.Params["Param"] != null)
            {
                if (Request.Params["Param"].ToString() != null)
                    Param = dbPublic.ReplaceString(Request.Params["Param"].ToString());
                else QueryFlag = 0;
            }
            else QueryFlag = 0;

            if (QueryFlag == 0)
            {
                Response.Write("<script>alert('请选择会员！');window.close();</script>");
            }
            else
            {
                string[] Params;
                // For example, Param "12, x,7" gives firstId "12". "x" is skipped and the clause
                // becomes "(a.Perid=12 or a.Perid=7)". A non-numeric first id becomes 0, so the
                // parentheses always hold at least one term.
                Params = Param.Split(',');
                string firstId = Params[0].ToString().Trim();
                if (!dbPublic.IsNumeric(firstId)) firstId = "0";
                strSql = "Select a.Perid,a.UserName,b.Realname From [bst_Person_Basic] As b Inner Join [bst_Person_Account] As a On b.Perid=a.Perid Where (a.Perid=" + firstId;
                for (int i = 1; i < Params.Length; i++)
                    if (dbPublic.IsNumeric(Params[i].ToString().Trim()))
                        strSql = strSql + " or a.Perid=" + Params[i].ToString().Trim();
                strSql = strSql + ") Order By a.RegDate Desc";

                SqlDataReader dr = dbQuery.ReaderRows(strSql);
                while (dr.Read())
                {
                    // Each item shows Realname[UserName] and carries the Perid as its value, which
                    // btn_Send_Click later reads back.
                    this.chk_Person.Items.Add(new ListItem(dr["Realname"].ToString() + "[" + dr["UserName"].ToString() + "]", dr["Perid"].ToString()));
                    this.chk_Person.Items[this.chk_Person.Items.Count - 1].Selected = true;
                }
                dr.Close();
            }
        }

        protected void btn_Send_Click(object sender, EventArgs e)
        {
            string strSql;
            string PrevUrl = Request.CurrentExecutionFilePath.ToString();
            string EmailList = "";
            string email, subject, body;
            string msgid = "0", emailfrom = "", emailusername = "", emailpassword = "", emailsmtp = "";


            // PrevUrl defaults to this page's own path and is replaced only by a posted value that
            // IsLocalPath accepts.
            if (Request.Params["PrevUrl"] != null && IsLocalPath(Request.Params["PrevUrl"].ToString()))
                PrevUrl = Request.Params["PrevUrl"].ToString();

            int QueryFlag = 0;
            for (int i = 0; i < this.chk_Person.Items.Count; i++)
            {
                if (this.chk_Person.Items[i].Selected)
                {
                    // Each ticked id is prefixed with a comma, so ",12,7" becomes "12,7" after the
                    // first character is stripped below.
                    EmailList = EmailList + "," + this.chk_Person.Items[i].Value.ToString();
                    QueryFlag = 1;
                }
            }
            if (QueryFlag == 0)
            {
                Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
            }
            else
            {
                if (EmailList.Length > 0)
                    EmailList = EmailList.Substring(1);
                subject = this.txt_Subject.Text.ToString();
                body = this.txt_Body.Text.ToString();

                // The mail account settings are read with id "0". If no reader comes back, the
                // sender fields stay empty strings.
                SqlDataReader ddr = dbSystem.System_Parameter_Mail(msgid);
                if (ddr != null)
                {
                    emailfrom = ddr["MailFrom"].ToString();
                    emailusername = ddr["MailUsername"].ToString();
                    emailpassword = ddr["MailPassword"].ToString();
                    emailsmtp = ddr["MailSmtp"].ToString();
                }
                ddr.Close();

                string[] Params;
                Params = EmailList.Split(',');
                string firstId = Params[0].ToString().Trim();
                if (!dbPublic.IsNumeric(firstId)) firstId = "0";
                // The posted ids are rebuilt into an OR clause the same way as in ShowPerson,
                // keeping only numeric values.
                strSql = "Select Perid,Username,Email From [bst_Person_Account] Where (Perid=" + firstId;
                for (int i = 1; i < Params.Length; i++)
                    if (dbPublic.IsNumeric(Params[i].ToString().Trim()))
                        strSql = strSql + " or Perid=" + Params[i].ToString().Trim();
                strSql = strSql + ") Order By RegDate Desc";

                SqlDataReader dr = dbQuery.ReaderRows(strSql);
                while (dr.Read())
                {
                    email = dr["Email"].ToString();
                    // One SendMail call is made per matching account row, all with the same
                    // subject and HTML body.
                    dbPublic.SendMail(email, subject, body, emailfrom, emailusername, emailpassword, emailsmtp, "html");
                }
                dr.Close();

                // The redirect target is escaped by ScriptString because it is written inside a
                // single-quoted JavaScript string.
                Response.Write("<script>alert('邮件发送成功！');location.href='" + ScriptString(PrevUrl) + "';</script>");

            }

        }

        /// <summary>
        /// This accepts only paths that start with a single "/". It rejects "//" and "/\" because
        /// these can point to another host. It also rejects control characters and backslashes. For
        /// example, "/Person_List.aspx?page=2" is true and "//host/x" is false.
        /// </summary>
        private static bool IsLocalPath(string url)
        {
            if (!url.StartsWith("/") || url.StartsWith("//") || url.StartsWith("/\\"))
                return false;
            foreach (char c in url)
                if (c < ' ' || c == '\\') return false;
            return true;
        }

        private static string ScriptString(string value)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
            foreach (char c in value)
            {
                if ((c < 128 && char.IsLetterOrDigit(c)) || "/?=&._-".IndexOf(c) >= 0)
                    sb.Append(c);
                else
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
            }
            return sb.ToString();
        }
    }
}
