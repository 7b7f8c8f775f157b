/*
 * Lets a logged-in person list, add, edit and delete the work-experience entries of one of their
 * resumes, picked by the Resid query value. On a first request Page_Load checks the session and
 * the site state, binds the saved entries, and fills the year, month and trade lists. It then
 * hands off to Public_Check, which reads Action to delete an entry, preload the edit panel, or
 * show the add panel. The two click handlers each re-read Resid, Mid and the session, check the
 * date range, and save through ResumeDB. They then refresh the resume flags and timestamps,
 * rebuild the HTML resume, and redirect back to this page with only Resid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.Resume
{
    /// <summary>
    /// Res_Resume_Work 的摘要说明。
    /// </summary>
    public class Res_Resume_Work : Page
    {
        /// <summary>
        /// A new set of helpers is created for each request. bst_Public does the input cleaning and
        /// date checking, bst_Database runs SQL text, and bst_Resume holds the work-entry reads and
        /// writes.
        /// </summary>
        Publics bst_Public = new Publics();
        Database bst_Database = new Database();
        Systems bst_System = new Systems();
        ResumeDB bst_Resume = new ResumeDB();
        /// <summary>
        /// Public so the page markup can read it. Page_Load_Title fills it from the WebName column,
        /// and it stays null when that method gets a null reader.
        /// </summary>
        public string pub_WebName;

        protected Button btn_Submit, btn_Update;
        protected Label lbl_Error, lbl_Error2, lbl_Operate, lbl_DateValid;
        protected RequiredFieldValidator rfv_wBeginYear, rfv_wBeginMonth;
        protected RequiredFieldValidator rfv_CompanyName, rfv_CompanyTrade;
        protected RequiredFieldValidator rfv_JobName;
        protected TextBox txt_CompanyName, txt_WorkPlace, txt_Department;
        protected TextBox txt_JobName, txt_JobDesc, txt_LeaveReason;
        protected DropDownList ddl_wBeginYear, ddl_wBeginMonth, ddl_wEndYear, ddl_wEndMonth;
        protected DropDownList ddl_CompanyTrade, ddl_CompanyProperty, ddl_CompanyEmployee;
        /// <summary>
        /// Public_Check sets these two panels so that only one of them is visible. The add panel
        /// goes with btn_Submit and the update panel with btn_Update.
        /// </summary>
        protected Panel pan_Add, pan_Update;
        protected DataList lit_MyWork;

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit, so Page_Load is already attached when
            // the Load event fires.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// 页面加载事件
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Setup runs only on the first request. On postbacks nothing is rebuilt here, and the
            // click handlers work with the values posted back in the controls.
            if (!Page.IsPostBack)
            {
                // Security goes first. Response.Redirect ends the response, so an anonymous
                // visitor never reaches the database calls that follow.
                Security();
                Page_Load_Title();
                WorkList();
                // Both lists must be filled before Public_Check. Its update branch sets
                // SelectedValue from the stored entry, and that value has to match an item that
                // already exists.
                YearMonth_Bind();
                Trade_Bind();
                Public_Check();
            }
        }

        /// <summary>
        /// ------权限判断
        /// </summary>
        private void Security()
        {
            // Here Resid is used only to rebuild the return address for the login page.
            string Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                Resid = bst_Public.ReplaceString(Request.Params["Resid"].ToString());

            // Missing either session key counts as not logged in. Prevurl is the current path plus
            // "?Resid=" and the value, so the login page can send the user back to the same
            // resume.
            if ((Session["Perid"] == null) || (Session["perUsername"] == null))
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString()); 
        }

        /// <summary>
        /// 页面标题
        /// </summary>
        private void Page_Load_Title()
        {
            int Webid = 0;
            Systems bst_System = new Systems();
            // The parameter row comes back as a reader, and its columns are indexed here without a
            // Read call.
            SqlDataReader sdr = bst_System.System_Parameter_Title(Webid.ToString());
            if (sdr != null)
            {
                // A bit column read through ToString gives "False". In that case the closing text
                // is written and the response ended, so nothing else on the page runs. The reader
                // is closed first because Response.End stops the request.
                if (sdr["WebState"].ToString() == "False")
                {
                    Response.Write(sdr["CloseInfo"].ToString());
                    sdr.Close();
                    Response.End();
                }
                pub_WebName = sdr["WebName"].ToString();
                sdr.Close();
            }

        }

        /// <summary>
        /// ------年月
        /// </summary>
        private void YearMonth_Bind()
        {
            int iBeginYear, iBeginMonth;
            // The year lists run from the current year down to seventy years before it, newest
            // first. For a current year Y that is 71 entries, Y through Y-70, and both lists get
            // the same items.
            int endYear = System.Convert.ToInt32(System.DateTime.Now.Year.ToString()) - 70;
            int thisYear = System.Convert.ToInt32(System.DateTime.Now.Year.ToString());

            for (iBeginYear = thisYear; iBeginYear >= endYear; iBeginYear--)
            {
                ddl_wBeginYear.Items.Add(new ListItem(iBeginYear.ToString(), iBeginYear.ToString()));
                ddl_wEndYear.Items.Add(new ListItem(iBeginYear.ToString(), iBeginYear.ToString()));
            }

            // Month values have no padding ("1", not "01"). Stored months must use the same form
            // for the SelectedValue assignments in Public_Check to find a match.
            for (iBeginMonth = 1; iBeginMonth <= 12; iBeginMonth++)
            {
                ddl_wBeginMonth.Items.Add(new ListItem(iBeginMonth.ToString(), iBeginMonth.ToString()));
                ddl_wEndMonth.Items.Add(new ListItem(iBeginMonth.ToString(), iBeginMonth.ToString()));
            }
        }

        /// <summary>
        /// ------行业
        /// </summary>
        private void Trade_Bind()
        {
            // Each option shows cnName and carries TID as its value, so the CompanyTrade that gets
            // saved is a TID. Orderid sets the display order.
            string strSQL = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
            SqlDataReader Dr = bst_Database.ReaderRows(strSQL);
            while (Dr.Read())
                ddl_CompanyTrade.Items.Add(new ListItem(Dr["cnName"].ToString(), Dr["TID"].ToString()));
            // The reader is closed only after the loop has consumed every row.
            Dr.Close();
        }

        /// <summary>
        /// ------列出记录
        /// </summary>
        private void WorkList()
        {
            string Perid;
            string Resid = "0";

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                Resid = bst_Public.ReplaceString(Request.Params["Resid"].ToString());
            int residNumber;
            // A Resid that is not an integer, such as "12a", falls back to "0".
            if (!int.TryParse(Resid, out residNumber))
                Resid = "0";

            // The redirect ends the request, so Session["Perid"] below is known to be present.
            if ((Session["Perid"] == null) || (Session["perUsername"] == null))
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

            //have login;
            Perid = Session["Perid"].ToString();

            DataView myView;
            // The view is bound and then disposed. DataBind has already built the DataList items
            // from it, so disposing afterwards does not empty the list.
            myView = bst_Resume.Person_Work_List(Perid, Resid, "1");
            lit_MyWork.DataSource = myView;
            lit_MyWork.DataBind();
            myView.Dispose();
        }

        /// <summary>
        /// lit_MyWork绑定事件
        /// </summary>
        protected void lit_MyWork_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // The non-short-circuit | gives the same result as || here. Header, footer and
            // separator items have no data item, so they are skipped.
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
                Label lbl_Date = (Label)e.Item.FindControl("lbl_Date");
                // The dates are read by column position. Indexes 3 to 6 must be begin year, begin
                // month, end year and end month in the view from Person_Work_List, and reordering
                // that query's columns would scramble the labels.
                string fBeginYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string fBeginMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string fEndYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string fEndMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

                // ItemIndex starts at zero, so the first entry is shown as 1.
                lbl_Orderid.Text = System.Convert.ToString(e.Item.ItemIndex + 1);
                lbl_Date.Text = fBeginYear + "年" + fBeginMonth + "月 - ";
                // An end year of "0" marks a job still held. Values 2015, 3, 0, 0 display as
                // "2015年3月 - 至今", and 2015, 3, 2018, 7 display as "2015年3月 - 2018年7月".
                if (fEndYear == "0")
                    lbl_Date.Text += "至今";
                else
                    lbl_Date.Text += fEndYear + "年" + fEndMonth + "月";
            }
        }


        /// <summary>
        /// ------保存
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            // Htmlid stays "0" and is passed to Build_HtmlResume after a successful save.
            string Htmlid = "0";
            string Perid, Username;
            string Resid = "0";

            // Passed unchanged as the last argument of Person_Work_Add.
            string fWorkID = "1";

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                Resid = bst_Public.ReplaceString(Request.Params["Resid"].ToString());
            int residNumber;
            if (!int.TryParse(Resid, out residNumber))
                Resid = "0";

            //'判断是否已经登陆
            if ((Session["Perid"] == null) || (Session["perUsername"] == null))
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

            // The login check above guarantees that both session values exist here.
            Perid = Session["Perid"].ToString();
            Username = Session["perUsername"].ToString();

            //--有用变量

            string fBeginYear = bst_Public.ReplaceString(ddl_wBeginYear.SelectedValue.ToString());
            string fBeginMonth = bst_Public.ReplaceString(ddl_wBeginMonth.SelectedValue.ToString());
            string fEndYear = bst_Public.ReplaceString(ddl_wEndYear.SelectedValue.ToString());
            string fEndMonth = bst_Public.ReplaceString(ddl_wEndMonth.SelectedValue.ToString());
            string fCompanyName = bst_Public.ReplaceString(txt_CompanyName.Text.ToString());
            string fCompanyTrade = bst_Public.ReplaceString(ddl_CompanyTrade.SelectedValue.ToString());
            string fCompanyProperty = bst_Public.ReplaceString(ddl_CompanyProperty.SelectedValue.ToString());
            string fCompanyEmployee = bst_Public.ReplaceString(ddl_CompanyEmployee.SelectedValue.ToString());
            string fWorkPlace = bst_Public.ReplaceString(txt_WorkPlace.Text.ToString());
            string fDepartment = bst_Public.ReplaceString(txt_Department.Text.ToString());
            string fJobName = bst_Public.ReplaceString(txt_JobName.Text.ToString());
            // The job description is the only field cleaned with ReplaceRichString instead of
            // ReplaceString.
            string fJobDesc = bst_Public.ReplaceRichString(txt_JobDesc.Text.ToString());
            string fLeaveReason = bst_Public.ReplaceString(txt_LeaveReason.Text.ToString());

            //' 日期验证
            if (fEndYear != "0" && bst_Public.BeginAndEndDate_Validator(System.Convert.ToInt32(fBeginYear), System.Convert.ToInt32(fBeginMonth), System.Convert.ToInt32(fEndYear), System.Convert.ToInt32(fEndMonth)) == false)
                lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
            else
            {
                // ' 执行操作
                string Result;
                // This point is reached only when the end year is "0" or the validator accepted
                // the range. Because && short-circuits, an end year of "0" skips the validator and
                // its Convert.ToInt32 calls. A rejected range only sets lbl_DateValid and saves
                // nothing.
                Result = bst_Resume.Person_Work_Add(Perid, Username, Resid, fBeginYear, fBeginMonth, fEndYear, fEndMonth, fCompanyName, fCompanyTrade, fCompanyProperty, fCompanyEmployee, fWorkPlace, fDepartment, fJobName, fJobDesc, fLeaveReason, fWorkID);
                // Person_Work_Add reports failure as "0", and any other string counts as success.
                if (Result != "0")
                {
                    string strSQL;
                    // Saving an entry marks the work section as filled for this resume.
                    strSQL = "Update [bst_Person_Resume] Set StateWork=1,UpdateDate=Getdate() Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                    bst_Database.UpdateData(strSQL);

                    // This must run after the StateWork update so the new flag is counted.
                    // ResumeLevel is the sum of five section flags; with flags 1, 1, 0, 1, 1 it
                    // becomes 4.
                    strSQL = "Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                    bst_Database.UpdateData(strSQL);

                    // Also stamps the account row, which is keyed only by Perid.
                    strSQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString();
                    bst_Database.UpdateData(strSQL);

                    string Result2;
                    // The stored HTML copy of the resume is regenerated after the data change,
                    // using Htmlid "0".
                    Result2 = bst_Resume.Build_HtmlResume(Perid, Resid, Htmlid);

                    // Redirecting with only Resid drops any Action and Mid. The next load
                    // therefore shows the add panel and a freshly bound list, and a refresh does
                    // not repost the form.
                    Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
                }
                else
                    lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }
        }


        /// <summary>
        /// ------修改
        /// </summary>
        protected void btn_Update_Click(object sender, System.EventArgs e)
        {
            string Htmlid = "0";
            string Perid, Username;
            string Resid = "0";
            // Mid picks the entry to change and comes from the query string that the update link
            // placed on the page.
            string Mid = "0";

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                Resid = bst_Public.ReplaceString(Request.Params["Resid"].ToString());
            int residNumber;
            if (!int.TryParse(Resid, out residNumber))
                Resid = "0";
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                Mid = bst_Public.ReplaceString(Request.Params["Mid"].ToString());
            int midNumber;
            // A Mid that is not an integer falls back to "0", the same way Resid does.
            if (!int.TryParse(Mid, out midNumber))
                Mid = "0";

            //'判断是否已经登陆
            if ((Session["Perid"] == null) || (Session["perUsername"] == null))
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

            // The login check above guarantees that both session values exist here.
            Perid = Session["Perid"].ToString();
            Username = Session["perUsername"].ToString();

            //--有用变量
            string fBeginYear = bst_Public.ReplaceString(ddl_wBeginYear.SelectedValue.ToString());
            string fBeginMonth = bst_Public.ReplaceString(ddl_wBeginMonth.SelectedValue.ToString());
            string fEndYear = bst_Public.ReplaceString(ddl_wEndYear.SelectedValue.ToString());
            string fEndMonth = bst_Public.ReplaceString(ddl_wEndMonth.SelectedValue.ToString());
            string fCompanyName = bst_Public.ReplaceString(txt_CompanyName.Text.ToString());
            string fCompanyTrade = bst_Public.ReplaceString(ddl_CompanyTrade.SelectedValue.ToString());
            string fCompanyProperty = bst_Public.ReplaceString(ddl_CompanyProperty.SelectedValue.ToString());
            string fCompanyEmployee = bst_Public.ReplaceString(ddl_CompanyEmployee.SelectedValue.ToString());
            string fWorkPlace = bst_Public.ReplaceString(txt_WorkPlace.Text.ToString());
            string fDepartment = bst_Public.ReplaceString(txt_Department.Text.ToString());
            string fJobName = bst_Public.ReplaceString(txt_JobName.Text.ToString());
            // As in btn_Submit_Click, only the job description goes through ReplaceRichString.
            string fJobDesc = bst_Public.ReplaceRichString(txt_JobDesc.Text.ToString());
            string fLeaveReason = bst_Public.ReplaceString(txt_LeaveReason.Text.ToString());

            //'日期
            if (fEndYear != "0" && bst_Public.BeginAndEndDate_Validator(System.Convert.ToInt32(fBeginYear), System.Convert.ToInt32(fBeginMonth), System.Convert.ToInt32(fEndYear), System.Convert.ToInt32(fEndMonth)) == false)
                lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
            else
            {
                //'执行操作
                string Result;
                // An edit does not change how many entries exist, so StateWork and ResumeLevel are
                // left alone and only the timestamps are refreshed below.
                Result = bst_Resume.Person_Work_Update(Perid, Username, Resid, Mid, fBeginYear, fBeginMonth, fEndYear, fEndMonth, fCompanyName, fCompanyTrade, fCompanyProperty, fCompanyEmployee, fWorkPlace, fDepartment, fJobName, fJobDesc, fLeaveReason);
                if (Result != "0")
                {
                    string strSQL;
                    // Both the resume row and the account row get the current time, as in
                    // btn_Submit_Click.
                    strSQL = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                    bst_Database.UpdateData(strSQL);
                    strSQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString();
                    bst_Database.UpdateData(strSQL);

                    string Result2;
                    // Regenerates the HTML resume, the same as after an add.
                    Result2 = bst_Resume.Build_HtmlResume(Perid, Resid, Htmlid);

                    // This redirect clears Action=update and Mid, so the page comes back in add
                    // mode.
                    Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
                }
                else
                    lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }
        }

        /// <summary>
        /// ------操作
        /// </summary>
        private void Public_Check()
        {
            // Public_Check runs only on the first request, after the lists are bound. It reads
            // Resid, Mid and Action from the request.
            string htmlid = "0";
            string strSQL;
            string Perid;
            string Resid = "0";
            string Mid = "0";
            string Action = "";

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                Resid = bst_Public.ReplaceString(Request.Params["Resid"].ToString());
            int residNumber;
            if (!int.TryParse(Resid, out residNumber))
                Resid = "0";
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                Mid = bst_Public.ReplaceString(Request.Params["Mid"].ToString());
            int midNumber;
            // A Mid that is not an integer becomes "0", as Resid does.
            if (!int.TryParse(Mid, out midNumber))
                Mid = "0";
            // Action is compared only to the literals "delete" and "update". Any other value, or
            // none, selects the add panel.
            if (Request.Params["Action"] != null)
                Action = Request.Params["Action"].ToString();

            //'判断是否已经登陆
            if ((Session["Perid"] == null) || (Session["perUsername"] == null))
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

            //'取得Session

            Perid = Session["Perid"].ToString();

            //'判断参数的合法性

            strSQL = "Select Resid From [bst_Person_Resume] Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
            // The resume must belong to the session's Perid. Otherwise the user is sent to the
            // error page with Param=1001, which covers a Resid that fell back to "0" when no such
            // row exists.
            if (bst_Database.ReaderFlag(strSQL) == false)
            {
                Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
                Response.End();
            }

            // Deletion happens on a plain request that carries Action=delete and a Mid.
            if (Action == "delete")  //删除
            {
                string Result;
                Result = bst_Resume.Person_Work_Delete(Perid, Resid, Mid);
                // Person_Work_Delete reports success as "1". On any other result the follow-up
                // updates are skipped, but the redirect below still happens.
                if (Result == "1")
                {
                    strSQL = "Select Mid From [bst_Person_Work] Where Lang=1 And Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                    // When no entry with Lang=1 is left for this resume, the work flag is cleared
                    // and ResumeLevel recomputed. With flags 1, 1, 1, 1, 1 the level drops from 5
                    // to 4.
                    if (bst_Database.ReaderFlag(strSQL) == false)
                    {
                        strSQL = "Update [bst_Person_Resume] Set StateWork=0 Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                        bst_Database.UpdateData(strSQL);
                        strSQL = "Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                        bst_Database.UpdateData(strSQL);
                    }

                    // Timestamps are refreshed after every successful delete, whether or not
                    // entries remain.
                    strSQL = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                    bst_Database.UpdateData(strSQL);
                    strSQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString();
                    bst_Database.UpdateData(strSQL);

                    string Result2;
                    // Regenerates the HTML resume after the delete.
                    Result2 = bst_Resume.Build_HtmlResume(Perid, Resid, htmlid);
                }
                // Redirecting with only Resid removes Action=delete, so reloading the page does
                // not repeat the delete.
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
            }
            else if (Action == "update")
            {
                pan_Add.Visible = false;
                pan_Update.Visible = true;
                lbl_Operate.Text = "修改工作经验";
                // The reader is read once and closed below. If there is no matching row, the
                // update panel still shows but with empty fields.
                SqlDataReader sdr = bst_Resume.Person_Work_Read(Perid, Resid, Mid);
                if (sdr.Read())
                {
                    string fBeginYear = sdr["BeginYear"].ToString();
                    string fBeginMonth = sdr["BeginMonth"].ToString();
                    string fEndYear = sdr["EndYear"].ToString();
                    string fEndMonth = sdr["EndMonth"].ToString();
                    string fCompanyTrade = sdr["CompanyTrade"].ToString();
                    string fCompanyProperty = sdr["CompanyProperty"].ToString();
                    string fCompanyEmployee = sdr["CompanyEmployee"].ToString();

                    // DBNull.Value.ToString() is an empty string, so these guards skip empty
                    // column values. For example, a NULL CompanyTrade leaves the list at its first
                    // item. A non-empty value must match an existing item.
                    if (fBeginYear != DBNull.Value.ToString()) ddl_wBeginYear.SelectedValue = fBeginYear;
                    if (fBeginMonth != DBNull.Value.ToString()) ddl_wBeginMonth.SelectedValue = fBeginMonth;
                    if (fEndYear != DBNull.Value.ToString()) ddl_wEndYear.SelectedValue = fEndYear;
                    if (fEndMonth != DBNull.Value.ToString()) ddl_wEndMonth.SelectedValue = fEndMonth;
                    if (fCompanyTrade != DBNull.Value.ToString()) ddl_CompanyTrade.SelectedValue = fCompanyTrade;
                    if (fCompanyProperty != DBNull.Value.ToString()) ddl_CompanyProperty.SelectedValue = fCompanyProperty;
                    if (fCompanyEmployee != DBNull.Value.ToString()) ddl_CompanyEmployee.SelectedValue = fCompanyEmployee;

                    // The text boxes are filled directly and need no guard, since a NULL column
                    // simply gives an empty box.
                    txt_CompanyName.Text = sdr["CompanyName"].ToString();
                    txt_WorkPlace.Text = sdr["WorkPlace"].ToString();
                    txt_Department.Text = sdr["Department"].ToString();
                    txt_JobName.Text = sdr["JobName"].ToString();
                    txt_JobDesc.Text = sdr["JobDesc"].ToString();
                    txt_LeaveReason.Text = sdr["LeaveReason"].ToString();
                }
                // The reader is closed here whether or not a row was read.
                sdr.Close();
            }
            else
            {
                // Add mode is the default and covers a missing or unknown Action.
                pan_Add.Visible = true;
                pan_Update.Visible = false;
                lbl_Operate.Text = "新增工作经验";
            }
        }
    }
}
