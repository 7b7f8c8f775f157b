/*
 * Sends one HTML message to every Email in an account table picked with ddl_UserType, using the
 * SMTP settings read from the mail parameter row for admin id "0". Page_Load first runs
 * Page_PreLoad. Page_PreLoad redirects away unless the session holds a manager name, code and
 * permission set that pass Security_Manage_Valid and contain "1405". Only a request that gets past
 * that check reaches the send handler on postback.
 */
namespace DranoVio.WebOffices
{
    using System;
    using System.Data.SqlClient;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class Other_SendMail : Page
    {
        protected Button btn_Send;
        protected DropDownList ddl_UserType;
        protected Label lbl_Error;
        protected FreeTextBoxControls.FreeTextBox txt_Body;
        protected TextBox txt_Subject;
        protected RequiredFieldValidator rfv_Subject, rfv_Body;
        private DranoVio.Components.Database Database = new DranoVio.Components.Database();
        private DranoVio.Components.Offices Offices = new DranoVio.Components.Offices();
        private DranoVio.Components.Publics Publics = new DranoVio.Components.Publics();
        private DranoVio.Components.Systems Systems = new DranoVio.Components.Systems();

        protected void btn_Send_Click(object sender, EventArgs e)
        {
            string sql;
            string toaddress;
            string usertype = Publics.ReplaceString(this.ddl_UserType.SelectedValue.ToString());
            string subject = Publics.ReplaceString(this.txt_Subject.Text.ToString());
            // The body is read from the rich-text editor without ReplaceString, unlike the subject
            // and user type. It goes out with the "html" format argument.
            string body = this.txt_Body.Text.ToString();
            string adminid = "0";
            string from = "";
            string username = "";
            string password = "";
            string smtp = "";
            // If no parameter row comes back, from, username, password and smtp keep their empty
            // initial values, and the loop below still calls SendMail with them.
            SqlDataReader objRead = this.Systems.System_Parameter_Mail(adminid);
            if (objRead != null)
            {
                from = objRead["MailFrom"].ToString();
                username = objRead["MailUsername"].ToString();
                password = objRead["MailPassword"].ToString();
                smtp = objRead["MailSmtp"].ToString();
                objRead.Close();
            }
            // Only the exact values "Person", "Train" and "Campus" switch the table. Any other
            // value, including an empty selection, keeps this company table.
            sql = "Select Email From [bst_Company_Account]";
            switch (usertype)
            {
                case "Person":
                    sql = "Select Email From [bst_Person_Account]";
                    break;

                case "Train":
                    sql = "Select Email From [bst_Train_Account]";
                    break;

                case "Campus":
                    sql = "Select Email From [bst_Campus_Account]";
                    break;
            }
            objRead = this.Database.ReaderRows(sql);
            // SendMail is called once per returned row, one after another. A repeated address is
            // mailed once per occurrence, and the alert is written only after the last row.
            while (objRead.Read())
            {
                toaddress = objRead["Email"].ToString();
                this.Publics.SendMail(toaddress, subject, body, from, username, password, smtp, "html");
            }
            objRead.Close();
            // The script shows a success alert and reloads the page with a fresh GET, which clears
            // the subject and body fields.
            base.Response.Write("<script>alert('邮件群发成功！');location.href='Other_SendMail.aspx';</script>");
        }

        private void Page_Load(object sender, EventArgs e)
        {
            this.Page_PreLoad();
            if (!this.Page.IsPostBack)
            {
                this.txt_Body.AutoConfigure = FreeTextBoxControls.AutoConfigure.Alternate;
            }
        }

        private void Page_PreLoad()
        {
            if ((Session["SuperName"] != null) && (Session["SuperCode"] != null) && (Session["SuperSet"] != null))
            {
                string SuperName = Session["SuperName"].ToString();
                string SuperCode = Session["SuperCode"].ToString();
                string SuperSet = Session["SuperSet"].ToString();
                if (!Offices.Security_Manage_Valid(SuperName, SuperCode))
                {
                    this.Session.Abandon();
                    base.Response.Redirect("Login.aspx");
                }
                else if (SuperSet.IndexOf("1405") < 0)
                {
                    base.Response.Redirect("Error.aspx?Param=9001");
                }
            }
            else
            {
                this.Session.Abandon();
                base.Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Registers Page_Load on the Load event. Without it, Page_PreLoad's access check and the
        /// editor setup would not run.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(this.Page_Load);
            base.OnInit(e);
        }
    }
}
