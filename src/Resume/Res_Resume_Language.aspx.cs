/*
 * Manages the language-skill entries of one resume that belongs to the logged-in person. On a
 * first request the page checks the session and the site-open flag, lists the person's languages,
 * fills the language dropdown, and then uses the Action query value to choose delete, edit or add
 * mode. The submit and update button handlers write the row through ResumeDB. After any successful
 * change they stamp the resume and account update dates and rebuild the HTML resume, so list and
 * generated resume stay in step. Query values Resid and Mid pass through ToNumber before they go
 * into SQL text.
 */
namespace DranoVio.Resume
{
    using DranoVio.Components;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    /// <summary>
    /// Code-behind for the resume language page; controls are declared here and wired in markup.
    /// </summary>
    public class Res_Resume_Language : Page
    {
        protected Button btn_Submit;
        protected Button btn_Update;
        protected DropDownList ddl_LanguageName;
        protected DropDownList ddl_Mastery;
        protected DataList lit_MyLanguage;
        protected Label lbl_Error;
        protected Label lbl_Error2;
        protected Label lbl_Operate;
        protected Panel pan_Add;
        protected Panel pan_Update;
        /// <summary>
        /// Site name read by LoadWebParameter, exposed publicly for the page markup.
        /// </summary>
        public string pub_WebName;
        protected RequiredFieldValidator rfv_LanguageName;
        protected RequiredFieldValidator rfv_Mastery;
        /// <summary>
        /// Helper objects are created per page instance, so each request gets its own.
        /// </summary>
        private Database database = new Database();
        private Publics publics = new Publics();
        private ResumeDB resumeDb = new ResumeDB();
        private Systems systems = new Systems();

        private void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first GET. On postbacks the lists keep their items from view state
            // and the button handlers do the work. BindLanguageNames must run before
            // ShowOperation, which sets ddl_LanguageName.SelectedValue; that setter fails for a
            // value not yet in the list.
            if (!base.Page.IsPostBack)
            {
                this.CheckLogin();
                this.LoadWebParameter();
                this.BindMyLanguages();
                this.BindLanguageNames();
                this.ShowOperation();
            }
        }

        /// <summary>
        /// Turns any input into a plain integer string or "0": "12" gives "12", "007" gives "7",
        /// "abc" or "99999999999" (overflow) gives "0".
        /// </summary>
        private static string ToNumber(string value)
        {
            int number;
            return int.TryParse(value, out number) ? number.ToString() : "0";
        }

        /// <summary>
        /// Sends a visitor without Perid or perUsername in session to the login page, carrying this
        /// page and the numeric Resid back as Prevurl.
        /// </summary>
        private void CheckLogin()
        {
            string resid = "0";
            if ((base.Request.Params["Resid"] != null) && (base.Request.Params["Resid"].ToString() != ""))
            {
                resid = ToNumber(this.publics.ReplaceString(base.Request.Params["Resid"].ToString()));
            }
            if ((base.Session["Perid"] == null) || (base.Session["perUsername"] == null))
            {
                // Response.Redirect with one argument ends the response, so nothing after it runs
                // for a guest.
                base.Response.Redirect("../Person/Login.aspx?Prevurl=" + base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
            }
        }

        /// <summary>
        /// Reads the site parameters from row 0. When WebState is "False" it writes the closed
        /// notice and ends the response; otherwise it stores WebName.
        /// </summary>
        private void LoadWebParameter()
        {
            int num = 0;
            Systems parameterSystems = new Systems();
            SqlDataReader reader = parameterSystems.System_Parameter_Title(num.ToString());
            if (reader != null)
            {
                // The string test matches a boolean column rendered through ToString.
                if (reader["WebState"].ToString() == "False")
                {
                    base.Response.Write(reader["CloseInfo"].ToString());
                    reader.Close();
                    base.Response.End();
                }
                this.pub_WebName = reader["WebName"].ToString();
                reader.Close();
            }
        }

        /// <summary>
        /// Chooses the page mode from Action: "delete" removes the entry Mid and reloads, "update"
        /// shows the edit panel filled from that entry, and anything else shows the add panel.
        /// </summary>
        private void ShowOperation()
        {
            string buildType = "0";
            string action = "";
            string resid = "0";
            string mid = "0";
            if ((base.Request.Params["Resid"] != null) && (base.Request.Params["Resid"].ToString() != ""))
            {
                resid = ToNumber(this.publics.ReplaceString(base.Request.Params["Resid"].ToString()));
            }
            if ((base.Request.Params["Mid"] != null) && (base.Request.Params["Mid"].ToString() != ""))
            {
                mid = ToNumber(this.publics.ReplaceString(base.Request.Params["Mid"].ToString()));
            }
            if (base.Request.Params["Action"] != null)
            {
                action = base.Request.Params["Action"].ToString();
            }
            if ((base.Session["Perid"] == null) || (base.Session["perUsername"] == null))
            {
                base.Response.Redirect("../Person/Login.aspx?Prevurl=" + base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
            }
            string perid = base.Session["Perid"].ToString();
            // The resume must belong to the session person; otherwise the user is sent to the
            // error page with code 1001.
            string sql = "Select Resid From [bst_Person_Resume] Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
            if (!this.database.ReaderFlag(sql))
            {
                base.Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
                base.Response.End();
            }
            if (action == "delete")
            {
                string deleteResult = this.resumeDb.Person_Language_Delete(perid, resid, mid);
                // Follow-up writes run only when the delete reports "1"; the redirect below runs
                // either way.
                if (deleteResult == "1")
                {
                    // If no Lang=1 language rows remain for this resume, its StateLanguage flag is
                    // cleared to 0.
                    sql = "Select Mid From [bst_Person_Language] Where Lang=1 And Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
                    if (!this.database.ReaderFlag(sql))
                    {
                        sql = "Update [bst_Person_Resume] Set StateLanguage=0 Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
                        this.database.UpdateData(sql);
                    }
                    sql = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
                    this.database.UpdateData(sql);
                    sql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + perid.ToString();
                    this.database.UpdateData(sql);
                    this.resumeDb.Build_HtmlResume(perid, resid, buildType);
                }
                // Reloads without Action, so refreshing the page does not repeat the delete.
                base.Response.Redirect(base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
            }
            else if (action == "update")
            {
                this.pan_Add.Visible = false;
                this.pan_Update.Visible = true;
                this.lbl_Operate.Text = "修改语言能力";
                SqlDataReader reader = this.resumeDb.Person_Language_Read(perid, resid, mid);
                // If Mid does not match a row, the edit panel stays at the list defaults.
                if (reader.Read())
                {
                    string languageName = reader["LanguageName"].ToString();
                    string mastery = reader["Mastery"].ToString();
                    // Null columns leave the dropdown at its current selection.
                    if (languageName != DBNull.Value.ToString())
                    {
                        this.ddl_LanguageName.SelectedValue = languageName;
                    }
                    if (mastery != DBNull.Value.ToString())
                    {
                        this.ddl_Mastery.SelectedValue = mastery;
                    }
                }
                reader.Close();
            }
            else
            {
                this.pan_Add.Visible = true;
                this.pan_Update.Visible = false;
                this.lbl_Operate.Text = "新增语言能力";
            }
        }

        /// <summary>
        /// Fills the language dropdown with cnName as text and LID as value, in Orderid order.
        /// </summary>
        private void BindLanguageNames()
        {
            string sql = "Select LID,cnName From [bst_System_Language] Order by Orderid Asc";
            SqlDataReader reader = this.database.ReaderRows(sql);
            while (reader.Read())
            {
                this.ddl_LanguageName.Items.Add(new ListItem(reader["cnName"].ToString(), reader["LID"].ToString()));
            }
            reader.Close();
        }

        private void BindMyLanguages()
        {
            string perid = "0";
            string resid = "0";
            if ((base.Request.Params["Resid"] != null) && (base.Request.Params["Resid"].ToString() != ""))
            {
                resid = ToNumber(this.publics.ReplaceString(base.Request.Params["Resid"].ToString()));
            }
            if ((base.Session["Perid"] == null) || (base.Session["perUsername"] == null))
            {
                base.Response.Redirect("../Person/Login.aspx?Prevurl=" + base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
            }
            perid = base.Session["Perid"].ToString();
            // Lists this resume's entries, passing "1" to Person_Language_List; the DataList
            // renders each row through lit_MyLanguage_ItemDataBound.
            DataView dataSource = this.resumeDb.Person_Language_List(perid, resid, "1");
            this.lit_MyLanguage.DataSource = dataSource;
            this.lit_MyLanguage.DataBind();
            dataSource.Dispose();
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Adds a language entry from the two dropdowns. Any result other than "0" counts as
        /// success.
        /// </summary>
        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            string buildType = "0";
            string lang = "1";
            string resid = "0";
            if ((base.Request.Params["Resid"] != null) && (base.Request.Params["Resid"].ToString() != ""))
            {
                resid = ToNumber(this.publics.ReplaceString(base.Request.Params["Resid"].ToString()));
            }
            if ((base.Session["Perid"] == null) || (base.Session["perUsername"] == null))
            {
                base.Response.Redirect("../Person/Login.aspx?Prevurl=" + base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
            }
            string perid = base.Session["Perid"].ToString();
            string userName = base.Session["perUsername"].ToString();
            string languageName = this.publics.ReplaceString(this.ddl_LanguageName.SelectedValue.ToString());
            string mastery = this.publics.ReplaceString(this.ddl_Mastery.SelectedValue.ToString());
            string addResult = this.resumeDb.Person_Language_Add(perid, userName, resid, languageName, mastery, lang);
            if (addResult != "0")
            {
                // Adding an entry sets StateLanguage to 1, the counterpart of the delete branch
                // clearing it.
                string sql = "Update [bst_Person_Resume] Set StateLanguage=1,UpdateDate=Getdate() Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
                this.database.UpdateData(sql);
                sql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + perid.ToString();
                this.database.UpdateData(sql);
                this.resumeDb.Build_HtmlResume(perid, resid, buildType);
                // Redirecting after the save keeps a browser refresh from posting the add again.
                base.Response.Redirect(base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
            }
            else
            {
                this.lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }
        }

        /// <summary>
        /// Saves edits to entry Mid. Unlike the add handler, it answers with a script alert and a
        /// client-side reload instead of a server redirect, and it does not touch StateLanguage.
        /// </summary>
        protected void btn_Update_Click(object sender, EventArgs e)
        {
            string buildType = "0";
            string resid = "0";
            string mid = "0";
            if ((base.Request.Params["Resid"] != null) && (base.Request.Params["Resid"].ToString() != ""))
            {
                resid = ToNumber(this.publics.ReplaceString(base.Request.Params["Resid"].ToString()));
            }
            if ((base.Request.Params["Mid"] != null) && (base.Request.Params["Mid"].ToString() != ""))
            {
                mid = ToNumber(this.publics.ReplaceString(base.Request.Params["Mid"].ToString()));
            }
            if ((base.Session["Perid"] == null) || (base.Session["perUsername"] == null))
            {
                base.Response.Redirect("../Person/Login.aspx?Prevurl=" + base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
            }
            string perid = base.Session["Perid"].ToString();
            string userName = base.Session["perUsername"].ToString();
            string languageName = this.publics.ReplaceString(this.ddl_LanguageName.SelectedValue.ToString());
            string mastery = this.publics.ReplaceString(this.ddl_Mastery.SelectedValue.ToString());
            string updateResult = this.resumeDb.Person_Language_Update(perid, userName, resid, mid, languageName, mastery);
            if (updateResult != "0")
            {
                string sql = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
                this.database.UpdateData(sql);
                sql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + perid.ToString();
                this.database.UpdateData(sql);
                this.resumeDb.Build_HtmlResume(perid, resid, buildType);
                base.Response.Write("<script>alert('保存成功！');location.href='" + base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString() + "';</script>");
            }
            else
            {
                this.lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }
        }

        /// <summary>
        /// Binds Page_Load to the Load event; OnInit calls this before base.OnInit.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Fills each data row's labels. Header, footer and separator items are skipped.
        /// </summary>
        protected void lit_MyLanguage_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                Label label = (Label) e.Item.FindControl("lbl_Orderid");
                Label label2 = (Label) e.Item.FindControl("lbl_LanguageName");
                Label label3 = (Label) e.Item.FindControl("lbl_Mastery");
                // Columns are read by position (3 = language id, 4 = mastery), so the column order
                // from Person_Language_List must stay fixed.
                string languageId = ((DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString();
                string mastery = ((DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString();
                // ItemIndex is zero-based, so the first row shows 1.
                label.Text = Convert.ToString(e.Item.ItemIndex + 1);
                label2.Text = this.systems.System_Language_Read(languageId, "1");
                label3.Text = this.publics.Person_LanguageMastery(mastery);
            }
        }
    }
}
