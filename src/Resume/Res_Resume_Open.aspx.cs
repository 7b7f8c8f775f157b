/*
 * Lets the logged-in person pick one of their resumes and set its VisitState. The dropdown lists
 * resumes newest-updated first and preselects either the requested Resid, when it is one of
 * theirs, or the first in the list. Changing the dropdown reloads the page for that resume. Saving
 * with VisitState 1 first moves any other resume of the person at state 1 to state 2.
 */
namespace DranoVio.Resume
{
    using DranoVio.Components;
    using System;
    using System.Data.SqlClient;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class Res_Resume_Open : Page
    {
        public string pub_WebName;
        protected Button btn_Submit;
        protected DropDownList ddl_Resume;
        protected Label lbl_CutResume;
        protected Panel pan_Resume;
        protected Panel pan_UnResume;
        protected RadioButtonList rbn_VisitState;
        private Database database = new Database();
        private Publics publics = new Publics();

        /// <summary>
        /// Setup runs only on the first GET; the dropdown handler and submit button work on
        /// postback.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!base.Page.IsPostBack)
            {
                this.CheckLogin();
                this.LoadWebParameter();
                this.ShowResume();
            }
        }

        /// <summary>
        /// Same integer filter as the language page: a non-number or an overflowing value becomes
        /// "0".
        /// </summary>
        private static string ToNumber(string value)
        {
            int number;
            return int.TryParse(value, out number) ? number.ToString() : "0";
        }

        /// <summary>
        /// Shows the resume panel when the person has any resume, else the no-resume panel.
        /// Example: resumes 5, 3 and 9 in update order with Resid=9 select 9; with Resid=7, which
        /// is not theirs, selection stays at 5, the first row.
        /// </summary>
        private void ShowResume()
        {
            string perid;
            string resid = "0";
            string selectedResid = "0";
            if ((base.Request.Params["Resid"] != null) && (base.Request.Params["Resid"].ToString() != ""))
            {
                resid = ToNumber(this.publics.ReplaceString(base.Request.Params["Resid"].ToString()));
            }
            if ((base.Session["Perid"] == null) || (base.Session["perUsername"] == null))
            {
                base.Response.Redirect("../Person/Login.aspx?Prevurl=" + base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
            }
            perid = base.Session["Perid"].ToString();
            string sql = "Select Resid From [bst_Person_Resume] Where Perid=" + perid.ToString();
            if (this.database.ReaderFlag(sql))
            {
                this.pan_Resume.Visible = true;
                this.pan_UnResume.Visible = false;
                sql = "Select Resid,ResumeName From [bst_Person_Resume] Where Perid=" + perid.ToString() + " Order By UpdateDate Desc";
                SqlDataReader reader = this.database.ReaderRows(sql);
                int num = 0;
                while (reader.Read())
                {
                    this.ddl_Resume.Items.Add(new ListItem(reader["ResumeName"].ToString(), reader["Resid"].ToString()));
                    if (num == 0)
                    {
                        selectedResid = reader["Resid"].ToString();
                    }
                    // Compares the already-normalised Resid with each row, so only a resume of
                    // this person can be selected.
                    if (resid == reader["Resid"].ToString())
                    {
                        selectedResid = resid;
                    }
                    num++;
                }
                reader.Close();
                sql = "Select Resid,ResumeName,LanguageSign,VisitState From [bst_Person_Resume] Where Perid=" + perid.ToString() + " And Resid=" + selectedResid.ToString();
                reader = this.database.ReaderRow(sql);
                if (reader != null)
                {
                    // Selection and labels are set only when ReaderRow returns a reader for the
                    // chosen resume.
                    this.ddl_Resume.SelectedValue = selectedResid;
                    this.lbl_CutResume.Text = reader["ResumeName"].ToString();
                    this.rbn_VisitState.SelectedValue = reader["VisitState"].ToString();
                    reader.Close();
                }
            }
            else
            {
                this.pan_Resume.Visible = false;
                this.pan_UnResume.Visible = true;
            }
        }

        /// <summary>
        /// Unlike the language page, an absent Resid yields an empty value, so Prevurl ends in
        /// "?Resid=".
        /// </summary>
        private void CheckLogin()
        {
            string resid = "";
            if ((base.Request.Params["Resid"] != null) && (base.Request.Params["Resid"].ToString() != ""))
            {
                resid = ToNumber(this.publics.ReplaceString(base.Request.Params["Resid"].ToString()));
            }
            if ((base.Session["Perid"] == null) || (base.Session["perUsername"] == null))
            {
                base.Response.Redirect("../Person/Login.aspx?Prevurl=" + base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
            }
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Reloads with the chosen Resid so ShowResume reads that resume afresh.
        /// </summary>
        protected void ddl_Resume_SelectedIndexChanged(object sender, EventArgs e)
        {
            string resid = this.ddl_Resume.SelectedValue.ToString();
            base.Response.Redirect(base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
        }

        /// <summary>
        /// Writes the chosen VisitState to the chosen resume. A non-numeric selection is stored as
        /// 0.
        /// </summary>
        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            string perid;
            string sql;
            string resid = "";
            if ((base.Session["Perid"] == null) || (base.Session["perUsername"] == null))
            {
                base.Response.Redirect("../Person/Login.aspx?Prevurl=" + base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
            }
            perid = base.Session["Perid"].ToString();
            resid = ToNumber(this.ddl_Resume.SelectedValue.ToString());
            string visitState = ToNumber(this.rbn_VisitState.SelectedValue.ToString());
            // Demoting other state-1 resumes before the update leaves the chosen resume as the
            // person's only one at VisitState 1.
            if (visitState == "1")
            {
                sql = "Update [bst_Person_Resume] Set VisitState=2 Where VisitState=1 And Perid=" + perid.ToString();
                this.database.UpdateData(sql);
            }
            sql = "Update [bst_Person_Resume] Set VisitState=" + visitState.ToString() + " Where Resid=" + resid.ToString() + " And Perid=" + perid.ToString();
            this.database.UpdateData(sql);
            base.Response.Write("<script>alert('保存成功！');location.href='" + base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString() + "';</script>");
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Same site-open check as the language page: a closed site writes CloseInfo and ends the
        /// response.
        /// </summary>
        private void LoadWebParameter()
        {
            int num = 0;
            Systems systems = new Systems();
            SqlDataReader reader = systems.System_Parameter_Title(num.ToString());
            if (reader != null)
            {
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
    }
}
