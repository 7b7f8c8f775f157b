/*
 * Runs a logged-in user's page for keeping the work-experience entries of one resume, with the
 * resume chosen by the Resid request parameter and the entry by Mid. On the first load it checks
 * the site and session, binds the existing entries to a list, fills the date and trade lists, and
 * then shows either an empty add form, an edit form loaded from the entry, or performs a delete
 * when Action asks for it. The Submit and Update buttons read the form, check the date range, save
 * through ResumeDB, refresh the resume's state and timestamps with direct SQL, rebuild the HTML
 * resume and redirect back to the page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
	public class Res_Resume_EnWork : System.Web.UI.Page
	{
        /// <summary>
        /// Set only on the first, non-postback load by WebName, from the site parameter row for the
        /// current subsite.
        /// </summary>
        public string pub_WebName;
        /// <summary>
        /// Copied from Session["Subid"] on every request in Page_Load, which runs before postback
        /// button events, so the click handlers can read it as pSubid.
        /// </summary>
        public string pub_Subid;

        protected Button btn_Submit;
        protected Label lbl_Error;
        protected DropDownList ddl_wBeginYear;
        protected DropDownList ddl_wBeginMonth;
        protected DropDownList ddl_wEndYear;
        protected DropDownList ddl_wEndMonth;
        protected DropDownList ddl_CompanyTrade;
        protected RequiredFieldValidator rfv_wBeginYear;
        protected RequiredFieldValidator rfv_wBeginMonth;
        protected TextBox txt_CompanyName;
        protected RequiredFieldValidator rfv_CompanyName;
        protected RequiredFieldValidator rfv_CompanyTrade;
        protected DropDownList ddl_CompanyProperty;
        protected DropDownList ddl_CompanyEmployee;
        protected TextBox txt_WorkPlace;
        protected TextBox txt_Department;
        protected TextBox txt_JobName;
        protected RequiredFieldValidator rfv_JobName;
        protected TextBox txt_JobDesc;
        protected TextBox txt_LeaveReason;
        protected Panel pan_Add;
        protected Button btn_Update;
        protected Label lbl_Error2;
        protected Panel pan_Update;
        protected DataList lit_MyWork;
        protected Label lbl_Operate;
        protected Label lbl_wDateValid;
        protected Label lbl_DateValid;

        /// <summary>
        /// Helper instances created with the page; Public supplies the input-cleaning methods and
        /// the date-range check, db runs the raw SQL, and ResumeDB does the work-entry reads and
        /// writes and the resume rebuild.
        /// </summary>
        private Publics Public = new Publics();
        private Database db = new Database();
        private Systems systems = new Systems();
        private ResumeDB ResumeDB = new ResumeDB();

        /// <summary>
        /// Page_Load is private, so it is attached to the Load event here before the base
        /// initialisation runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }
		/// <summary>
		/// Without a Subid in session the user is redirected to the site index, and
		/// Response.Redirect ends the request, so nothing else on the page runs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
            {
                pub_Subid = Session["Subid"].ToString();
                // Lists and form fields are filled only on the first load; on postbacks view state
                // keeps them, so the button handlers see the user's choices rather than freshly
                // reset lists.
                if (!this.Page.IsPostBack)
                {
                    Public_Get_Params();
                    WebName();
                    Work_List();
                    // MonthYear and TradeShow run before Work_Show because Work_Show sets
                    // SelectedValue on these lists, and setting a value the list does not yet hold
                    // throws.
                    MonthYear();
                    TradeShow();
                    Work_Show();
                }
            }
        }
        #region Load Parameters Function
        /// <summary>
        /// Only guards the login; the Resid it builds is used only to send the user back to this
        /// page after logging in.
        /// </summary>
        private void Public_Get_Params()
        {
            //Param
            String Resid = "0";
            // Unlike the other methods, this Resid is not checked with int.TryParse, so it goes
            // into the return URL exactly as ReplaceString leaves it.
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                Resid = Public.ReplaceString(Request.Params["Resid"].ToString());
            //Session
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
        }
        #endregion
        #region Load Systems Function
        /// <summary>
        /// Reads the site parameter row for pub_Subid; a null reader leaves pub_WebName unset and
        /// the page carries on.
        /// </summary>
        private void WebName()
        {
            Systems sys = new Systems();
            SqlDataReader dr = sys.System_Parameter_Title(pub_Subid);
            if (dr != null)
            {
                // When the site is closed the stored closing text is written out and the response
                // is ended, so pub_WebName is never set on that path.
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                dr.Close();
            }
        }
        #endregion
        #region Load item Function
        /// <summary>
        /// Chooses the page mode from the Action parameter: "delete" removes entry Mid and
        /// redirects, "update" loads entry Mid into the edit panel, and any other value, or none,
        /// shows the add panel.
        /// </summary>
        private void Work_Show()
        {
            String pSubid = pub_Subid;
            String SQL;
            String Action = "";
            String Resid = "0", Mid = "0", Perid, perUsername;

            //Param
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                Resid = Public.ReplaceString(Request.Params["Resid"].ToString());
            int iResid;
            // Any Resid that is not an integer falls back to "0", so the value pasted into the SQL
            // below is always a plain number; Mid gets the same treatment.
            if (!int.TryParse(Resid, out iResid))
                Resid = "0";
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                Mid = Public.ReplaceString(Request.Params["Mid"].ToString());
            int iMid;
            if (!int.TryParse(Mid, out iMid))
                Mid = "0";
            if (Request.Params["Action"] != null)
                Action = Request.Params["Action"].ToString();
            //Session
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
            // These reads rely on the redirect above ending the request when either session value
            // is missing.
            Perid = Session["Perid"].ToString();
            perUsername = Session["perUsername"].ToString();
            //Verify
            SQL = "Select Resid From [bst_Person_Resume] Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
            // The select returns rows only when resume Resid belongs to the logged-in Perid, so a
            // resume of another person or an id of 0 sends the user to the error page with code
            // 1001.
            if (!db.ReaderFlag(SQL))
            {
                Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
                Response.End();
            }
            //Delete
            if (Action == "delete")
            {
                // Only a return value of "1" counts as a successful delete; any other value skips
                // the state and timestamp updates but still redirects.
                string sRet = ResumeDB.Person_Work_Delete(Perid, Resid, Mid);
                if (sRet == "1")
                {
                    // Checks whether any work entries with Lang 2 remain for this resume, and only
                    // when none remain is the work state flag cleared.
                    SQL = "Select Mid From [bst_Person_Work] Where Lang=2 And Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                    if (!db.ReaderFlag(SQL))
                    {
                        SQL = "Update [bst_Person_Resume] Set EnStateWork=0 Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                        db.UpdateData(SQL);
                        // EnResumeLevel is the sum of the five section flags, so it has to be
                        // recomputed after EnStateWork changes; for example flags 1, 1, 0, 1 and
                        // now 0 give a level of 3.
                        SQL = "Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                        db.UpdateData(SQL);
                    }
                    // Both timestamps are refreshed on every successful delete, whether or not the
                    // last entry was removed.
                    SQL = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                    db.UpdateData(SQL);
                    SQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString();
                    db.UpdateData(SQL);
                    //Build Resume
                    string sRetVal = ResumeDB.Build_HtmlResume(Perid, Resid, pSubid);
                }
                // The redirect keeps only Resid, dropping Action and Mid, so reloading the page
                // shows the add form and does not run the delete again.
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
            }
            //Update
            else if (Action == "update")
            {
                // The edit panel replaces the add panel; btn_Update inside it reads Mid from the
                // same request parameters when it posts back.
                pan_Add.Visible = false;
                pan_Update.Visible = true;
                lbl_Operate.Text = "Edit Work Experience";

                // If no entry matches Perid, Resid and Mid, Read returns false and the form stays
                // empty while still showing the edit panel.
                SqlDataReader dr = ResumeDB.Person_Work_Read(Perid, Resid, Mid);
                if (dr.Read())
                {
                    string BeginYear = dr["BeginYear"].ToString();
                    string BeginMonth = dr["BeginMonth"].ToString();
                    string EndYear = dr["EndYear"].ToString();
                    string EndMonth = dr["EndMonth"].ToString();
                    string CompanyTrade = dr["CompanyTrade"].ToString();
                    string CompanyProperty = dr["CompanyProperty"].ToString();
                    string CompanyEmployee = dr["CompanyEmployee"].ToString();
                    // Each list is set only when the column text differs from DBNull's text, so a
                    // null column leaves the list on its default item.
                    if (BeginYear != System.DBNull.Value.ToString())
                        ddl_wBeginYear.SelectedValue = BeginYear;
                    if (BeginMonth != System.DBNull.Value.ToString())
                        ddl_wBeginMonth.SelectedValue = BeginMonth;
                    if (EndYear != System.DBNull.Value.ToString())
                        ddl_wEndYear.SelectedValue = EndYear;
                    if (EndMonth != System.DBNull.Value.ToString())
                        ddl_wEndMonth.SelectedValue = EndMonth;
                    if (CompanyTrade != System.DBNull.Value.ToString())
                        ddl_CompanyTrade.SelectedValue = CompanyTrade;
                    if (CompanyProperty != System.DBNull.Value.ToString())
                        ddl_CompanyProperty.SelectedValue = CompanyProperty;
                    if (CompanyEmployee != System.DBNull.Value.ToString())
                        ddl_CompanyEmployee.SelectedValue = CompanyEmployee;
                    // Text boxes take the column text directly; a null column shows as an empty
                    // box.
                    txt_CompanyName.Text = dr["CompanyName"].ToString();
                    txt_WorkPlace.Text = dr["WorkPlace"].ToString();
                    txt_Department.Text = dr["Department"].ToString();
                    txt_JobName.Text = dr["JobName"].ToString();
                    txt_JobDesc.Text = dr["JobDesc"].ToString();
                    txt_LeaveReason.Text = dr["LeaveReason"].ToString();
                }
                dr.Close();
            }
            //Add
            else
            {
                // Default mode, used when Action is absent or is neither "delete" nor "update".
                pan_Add.Visible = true;
                pan_Update.Visible = false;
                lbl_Operate.Text = "Add Work Experience";
            }
        }
        #endregion
        #region Year Scroll Item
        /// <summary>
        /// Fills both year lists from the current year down and both month lists with 1 to 12, with
        /// each item's text equal to its value.
        /// </summary>
        private void MonthYear()
        {
            // Despite the names, MaxYear is the lower bound and MinYear the current year; if the
            // current year is N the loop adds N, N-1 and on down to N-70, which is 71 items per
            // list.
            int MaxYear = Convert.ToInt32(System.DateTime.Now.Year.ToString()) - 70;
            int MinYear = Convert.ToInt32(System.DateTime.Now.Year.ToString());

            for (int i = MinYear; i >= MaxYear; i--)
            {
                ddl_wBeginYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
                ddl_wEndYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            // Month values are 1 to 12 with no leading zero, matching what the add and update
            // handlers pass to Convert.ToInt32.
            for (int i = 1; i <= 12; i++)
            {
                ddl_wBeginMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
                ddl_wEndMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
        }
        #endregion
        #region Trade Item
        /// <summary>
        /// Each trade becomes a list item showing enName with TID as its value, in Orderid order;
        /// those TID values are what Work_Show selects and the handlers save.
        /// </summary>
        private void TradeShow()
        {
            String sSql = "Select TID,enName From [bst_System_Trade] Order by Orderid Asc";
            SqlDataReader dr = db.ReaderRows(sSql);
            while (dr.Read())
            {
                ddl_CompanyTrade.Items.Add(new ListItem(dr["enName"].ToString(), dr["TID"].ToString()));
            }
            dr.Close();
        }
        #endregion
        #region Work List
        /// <summary>
        /// Binds the resume's work entries for Lang "2" to the DataList, whose ItemDataBound
        /// handler formats each row's number and date range.
        /// </summary>
        private void Work_List()
        {
            String Resid = "0", Perid;
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                Resid = Public.ReplaceString(Request.Params["Resid"].ToString());
            int iResid;
            if (!int.TryParse(Resid, out iResid))
                Resid = "0";
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
            Perid = Session["Perid"].ToString();
            //List
            DataView MyDataView = ResumeDB.Person_Work_List(Perid, Resid, "2");
            lit_MyWork.DataSource = MyDataView;
            lit_MyWork.DataBind();
            // The view is disposed right after DataBind, which has already copied the rows into
            // the list's items.
            MyDataView.Dispose();
        }
        /// <summary>
        /// Runs for each bound row; header, footer and separator items are skipped because they
        /// carry no data row.
        /// </summary>
        protected void lit_MyWork_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
                Label lbl_Date = (Label)e.Item.FindControl("lbl_Date");
                // Columns are read by position, so this relies on Person_Work_List returning begin
                // year, begin month, end year and end month as columns 3 to 6.
                string sBeginYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string sBeginMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string sEndYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string sEndMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                // ItemIndex is zero-based, so the first row shows 1.
                lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex + 1);
                lbl_Date.Text = sBeginYear + "/" + sBeginMonth + " - ";
                // An end year of "0" marks an ongoing job; for example begin values Y and 3 with
                // end year 0 show "Y/3 - Present", while an end of Z and 6 shows "Y/3 - Z/6".
                if (sEndYear != "0")
                    lbl_Date.Text += sEndYear + "/" + sEndMonth + "";
                else
                    lbl_Date.Text += "Present";
            }
        }
        #endregion
        #region Work Add
        /// <summary>
        /// Adds a new work entry for the resume; Lang is fixed to "2" here, matching the Lang
        /// filter used by the list and by the delete check.
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            String SQL, sRet, pSubid = pub_Subid;
            String Resid = "0", Perid, perUsername, Lang = "2";
            //Param
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                Resid = Public.ReplaceString(Request.Params["Resid"].ToString());
            // The redirect to login ends the request when the session has expired during the
            // postback, so Perid below is only read when both session values exist.
            int iResid;
            if (!int.TryParse(Resid, out iResid))
                Resid = "0";
            //Session
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
            Perid = Session["Perid"].ToString();
            perUsername = Session["perUsername"].ToString();
            //Save
            string BeginYear = Public.ReplaceString(ddl_wBeginYear.SelectedValue.ToString());
            string BeginMonth = Public.ReplaceString(ddl_wBeginMonth.SelectedValue.ToString());
            string EndYear = Public.ReplaceString(ddl_wEndYear.SelectedValue.ToString());
            string EndMonth = Public.ReplaceString(ddl_wEndMonth.SelectedValue.ToString());
            string CompanyName = Public.ReplaceString(txt_CompanyName.Text.ToString());
            string CompanyTrade = Public.ReplaceString(ddl_CompanyTrade.SelectedValue.ToString());
            string CompanyProperty = Public.ReplaceString(ddl_CompanyProperty.SelectedValue.ToString());
            string CompanyEmployee = Public.ReplaceString(ddl_CompanyEmployee.SelectedValue.ToString());
            string WorkPlace = Public.ReplaceString(txt_WorkPlace.Text.ToString());
            string Department = Public.ReplaceString(txt_Department.Text.ToString());
            string JobName = Public.ReplaceString(txt_JobName.Text.ToString());
            string JobDesc = Public.ReplaceRichString(txt_JobDesc.Text.ToString());
            string LeaveReason = Public.ReplaceString(txt_LeaveReason.Text.ToString());
            //Extend Validation
            if (EndYear != "0" && !Public.BeginAndEndDate_Validator(Convert.ToInt32(BeginYear), Convert.ToInt32(BeginMonth), Convert.ToInt32(EndYear), Convert.ToInt32(EndMonth)))
            {
                // Reached only when an end year other than "0" is given and
                // BeginAndEndDate_Validator rejects the four numbers; nothing is saved and the
                // form stays as entered.
                lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";
            }
            else
            {
                // Person_Work_Add returns "0" on failure; any other return counts as saved.
                sRet = ResumeDB.Person_Work_Add(Perid, perUsername, Resid, BeginYear, BeginMonth, EndYear, EndMonth,
                    CompanyName, CompanyTrade, CompanyProperty, CompanyEmployee, WorkPlace, Department, JobName, JobDesc, LeaveReason, Lang);
                if (sRet != "0")
                {
                    // Adding an entry always sets the work flag to 1, and this has to run before
                    // the level update below so the new flag is counted in the sum.
                    SQL = "Update [bst_Person_Resume] Set EnStateWork=1,UpdateDate=Getdate() Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                    db.UpdateData(SQL);
                    // Recomputed as the sum of the five section flags, the same formula the delete
                    // path uses.
                    SQL = "Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                    db.UpdateData(SQL);
                    SQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString();
                    db.UpdateData(SQL);
                    //Build Resume
                    string sRetVal = ResumeDB.Build_HtmlResume(Perid, Resid, pSubid);

                    // Redirecting with only Resid clears the form and shows the refreshed list in
                    // add mode.
                    Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
                }
                else
                    lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
            }
        }
        #endregion
        #region Save Edit
        /// <summary>
        /// Saves the edit form over entry Mid; the date check and the handling of the return value
        /// follow the same rules as btn_Submit_Click.
        /// </summary>
        protected void btn_Update_Click(object sender, System.EventArgs e)
        {
            String SQL, sRet, pSubid = pub_Subid;
            String Resid = "0", Mid = "0", Perid, perUsername;
            //Param
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                Resid = Public.ReplaceString(Request.Params["Resid"].ToString());
            int iResid;
            if (!int.TryParse(Resid, out iResid))
                Resid = "0";
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                Mid = Public.ReplaceString(Request.Params["Mid"].ToString());
            int iMid;
            if (!int.TryParse(Mid, out iMid))
                Mid = "0";
            //Session
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
            Perid = Session["Perid"].ToString();
            perUsername = Session["perUsername"].ToString();
            //Save
            string BeginYear = Public.ReplaceString(ddl_wBeginYear.SelectedValue.ToString());
            string BeginMonth = Public.ReplaceString(ddl_wBeginMonth.SelectedValue.ToString());
            string EndYear = Public.ReplaceString(ddl_wEndYear.SelectedValue.ToString());
            string EndMonth = Public.ReplaceString(ddl_wEndMonth.SelectedValue.ToString());
            string CompanyName = Public.ReplaceString(txt_CompanyName.Text.ToString());
            string CompanyTrade = Public.ReplaceString(ddl_CompanyTrade.SelectedValue.ToString());
            string CompanyProperty = Public.ReplaceString(ddl_CompanyProperty.SelectedValue.ToString());
            string CompanyEmployee = Public.ReplaceString(ddl_CompanyEmployee.SelectedValue.ToString());
            string WorkPlace = Public.ReplaceString(txt_WorkPlace.Text.ToString());
            string Department = Public.ReplaceString(txt_Department.Text.ToString());
            string JobName = Public.ReplaceString(txt_JobName.Text.ToString());
            string JobDesc = Public.ReplaceRichString(txt_JobDesc.Text.ToString());
            string LeaveReason = Public.ReplaceString(txt_LeaveReason.Text.ToString());
            //Extend Validation
            if (EndYear != "0" && !Public.BeginAndEndDate_Validator(Convert.ToInt32(BeginYear), Convert.ToInt32(BeginMonth), Convert.ToInt32(EndYear), Convert.ToInt32(EndMonth)))
            {
                lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";
            }
            else
            {
                // Unlike the add path, no Lang is passed and the work flag and resume level are
                // left alone, since editing an entry does not change whether any entries exist.
                sRet = ResumeDB.Person_Work_Update(Perid, perUsername, Resid, Mid, BeginYear, BeginMonth, EndYear, EndMonth,
                    CompanyName, CompanyTrade, CompanyProperty, CompanyEmployee, WorkPlace, Department, JobName, JobDesc, LeaveReason);
                if (sRet != "0")
                {
                    // Only the resume and account timestamps are refreshed before the resume HTML
                    // is rebuilt.
                    SQL = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                    db.UpdateData(SQL);
                    SQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString();
                    db.UpdateData(SQL);
                    //Build Resume
                    string sRetVal = ResumeDB.Build_HtmlResume(Perid, Resid, pSubid);

                    // After a successful edit the redirect drops Action and Mid, so the page
                    // returns to add mode with the updated list.
                    Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
                }
                else
                    lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
            }
        }
        #endregion
	}
}
