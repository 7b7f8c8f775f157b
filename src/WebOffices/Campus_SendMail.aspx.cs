/*
 * Admin page that lists the campus accounts whose ids arrive in the comma-separated Param query
 * value, all pre-checked, and then emails one subject and HTML body to each account that is still
 * checked. Every request first goes through Validate_Admin_Valid, which sends the user to the
 * login page or the error page unless the session credentials pass and the permission set contains
 * 0400. On first load r_Campus_Init fills chk_Campus from the database. On postback btn_Send_Click
 * turns the checked values back into ids, loads the mail server settings, queries each account's
 * email address and sends one message per row. It then returns the browser to PrevUrl or to this
 * page.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

/// <summary>
/// 页面:会员邮件群发(Campus_SendMail) 代码类
/// </summary>

namespace DranoVio.WebOffices
{
    public class Campus_SendMail : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txt_Subject;
        protected FreeTextBoxControls.FreeTextBox txt_Body;
        protected System.Web.UI.WebControls.Button btn_Send;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Subject;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Body;
        /// <summary>
        /// Each item shows a school name and holds that account's Camid as its value, so the
        /// checked values decide who receives the mail.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBoxList chk_Campus;

        Publics M_Pub = new DranoVio.Components.Publics();
        Offices M_Ofc = new  DranoVio.Components.Offices();
        Database M_Da = new  DranoVio.Components.Database();
        Systems M_Sys = new  DranoVio.Components.Systems();
        /// <summary>
        /// 权限及初始化页面
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // This runs on every request, postbacks included, before any other work. A refusing
            // Response.Redirect ends the request, so nothing below it runs.
            Validate_Admin_Valid();
            if (!this.Page.IsPostBack)
            {
                txt_Body.AutoConfigure = (FreeTextBoxControls.AutoConfigure)3;
                r_Campus_Init();
            }
        }
        /// <summary>
        /// 验证管理权限
        /// </summary>
        private void Validate_Admin_Valid()
        {
            // All three session values must be present. If any one is missing, the session is
            // abandoned and the user is sent to the login page.
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string S_Name = Session["SuperName"].ToString();
                string S_Code = Session["SuperCode"].ToString();
                string S_Set = Session["SuperSet"].ToString();
                if (M_Ofc.Security_Manage_Valid(S_Name, S_Code) == true)
                {
                    // Credentials that pass but lack the substring 0400 in the permission set send
                    // the user to the error page with Param=9001. IndexOf is a plain substring
                    // test, so the code may sit anywhere in the string.
                    if (S_Set.IndexOf("0400") < 0)
                        Response.Redirect("Error.aspx?Param=9001");                    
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
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        /// <summary>
        /// 初始化院校会员数据
        /// </summary>
        private void r_Campus_Init()
        {
            string S_Param = "";
            string S_Sql;
            int S_OK = 1;
            if (Request.Params["Param"] != null)
            {
                if (Request.Params["Param"].ToString() != null)
                    S_Param = M_Pub.ReplaceString(Request.Params["Param"].ToString());
                else
                    S_OK = 0;
            }
            else
                S_OK = 0;
            // Without a Param value the page writes a script that shows an alert and closes the
            // window, and the list stays empty.
            if (S_OK == 0)
                Response.Write("<script>alert('请选择院校会员！');window.close();</script>");
            else
            {
                // Example: if Param reaches Split as "12,7,x,30", the query becomes "Where
                // (Camid=12 or Camid=7 or Camid=30) Order By RegDate Desc". A first element that
                // is not an integer becomes 0, and later non-numeric elements are dropped.
                string[] S_Val = S_Param.Split(',');
                int S_First;
                S_Sql = "Select Camid,SchoolName From [bst_Campus_Account] Where (Camid=" + (int.TryParse(S_Val[0].ToString().Trim(), out S_First) ? S_First.ToString() : "0");
                for (int i = 1; i < S_Val.Length; i++)
                    if (M_Pub.IsNumeric(S_Val[i].ToString().Trim()))
                        S_Sql += " or Camid=" + S_Val[i].ToString().Trim();
                S_Sql += ") Order By RegDate Desc";
                SqlDataReader DR = M_Da.ReaderRows(S_Sql);
                while (DR.Read())
                {
                    // Each row is added and then checked at once, so every account found starts
                    // out as a recipient.
                    chk_Campus.Items.Add(new ListItem(DR["SchoolName"].ToString(), DR["Camid"].ToString()));
                    chk_Campus.Items[chk_Campus.Items.Count - 1].Selected = true;
                }
                DR.Close();
            }
        }
        /// <summary>
        /// 发送邮件
        /// </summary>
        protected void btn_Send_Click(System.Object sender, System.EventArgs e)
        {
            string S_To = "";
            string S_Subject, S_Body, S_Sql;
            // By default the page returns to its own path after sending.
            string S_Prev = Request.CurrentExecutionFilePath.ToString();
            string S_Param = "0";
            string S_MailFrom = "";
            string S_MailUsername = "";
            string S_MailPassword = "";
            string S_MailSmtp = "";
            // PrevUrl replaces the default only if it is a well-formed relative URI that does not
            // start with "//", so values such as "//host/x" are refused.
            if (Request.Params["PrevUrl"] != null && Uri.IsWellFormedUriString(Request.Params["PrevUrl"].ToString(), UriKind.Relative) && !Request.Params["PrevUrl"].ToString().StartsWith("//"))
                S_Prev = Request.Params["PrevUrl"].ToString();
            int S_OK = 0;
            for (int i = 0; i < chk_Campus.Items.Count; i++)
            {
                if (chk_Campus.Items[i].Selected)
                {
                    // This builds a string such as ",3,5". The leading comma is stripped once at
                    // least one item is checked.
                    S_To = S_To + "," + chk_Campus.Items[i].Value.ToString();
                    S_OK = 1;
                }
            }
            // If nothing is checked, the page shows an alert and goes back in history without
            // sending anything.
            if (S_OK == 0)
                Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
            else
            {
                if (S_To.Length > 0)
                    S_To = S_To.Substring(1);
                S_Subject = txt_Subject.Text.ToString();
                S_Body = txt_Body.Text.ToString();                
                // If the reader is null, the four mail settings stay empty strings and are still
                // passed to SendMail for every recipient.
                SqlDataReader DR = M_Sys.System_Parameter_Mail(S_Param);
                if (DR != null)
                {
                    S_MailFrom = DR["MailFrom"].ToString();
                    S_MailUsername = DR["MailUsername"].ToString();
                    S_MailPassword = DR["MailPassword"].ToString();
                    S_MailSmtp = DR["MailSmtp"].ToString();
                    DR.Close();
                }
                string[] S_Val = S_To.Split(',');
                int S_First;
                // The query has the same shape as the one in r_Campus_Init, but the ids now come
                // from the checked values, which were Camid values read from the database.
                S_Sql = "Select Camid,SchoolName,Email From [bst_Campus_Account] Where (Camid=" + (int.TryParse(S_Val[0].ToString().Trim(), out S_First) ? S_First.ToString() : "0");
                for (int i = 1; i < S_Val.Length; i++)
                    if (M_Pub.IsNumeric(S_Val[i].ToString().Trim()))
                        S_Sql += " or Camid=" + S_Val[i].ToString().Trim();
                S_Sql += ") Order By RegDate Desc";
                DR = M_Da.ReaderRows(S_Sql);
                while (DR.Read())
                {
                    // S_To is reused to hold each row's address, and SendMail is called once per
                    // account row in html format.
                    S_To = DR["Email"].ToString();
                    string S_Val1 = M_Pub.SendMail(S_To, S_Subject, S_Body, S_MailFrom, S_MailUsername, S_MailPassword, S_MailSmtp, "html");
                }
                DR.Close();
                // PrevUrl is passed through JavaScriptStringEncode before it goes inside the
                // single-quoted script string.
                Response.Write("<script>alert('邮件发送成功！');location.href='" + HttpUtility.JavaScriptStringEncode(S_Prev) + "';</script>");
            }
        }
    }
}
