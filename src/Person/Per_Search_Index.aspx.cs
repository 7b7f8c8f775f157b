/*
 * Serves a paged job-search page. On a first, non-postback request it checks whether the site is
 * open, binds a list of promoted jobs, and binds one page of search results filtered by
 * query-string values. The two ItemDataBound handlers turn coded column values of each row into
 * display text. The paging links and both Go buttons rebuild the same query string with a new
 * PageNo, so every page change comes back as a fresh GET that reruns the search, while postbacks
 * bind nothing themselves.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Person
{
    public class Per_Search_Index : System.Web.UI.Page
    {
        protected Label lbl_HeadPage;
        protected HyperLink hyl_HeadFirst;
        protected HyperLink hyl_HeadPrev;
        protected HyperLink hyl_HeadNext;
        protected HyperLink hyl_HeadLast;
        protected TextBox txt_HeadPageNo;
        protected Button btn_HeadGo;
        protected Label lbl_FootPage;
        protected HyperLink hyl_FootFirst;
        protected HyperLink hyl_FootPrev;
        protected HyperLink hyl_FootNext;
        protected HyperLink hyl_FootLast;
        protected TextBox txt_FootPageNo;
        protected Button btn_FootGo;
        protected DataList lit_JobList;
        protected DataList lit_JobList_Best;
        protected HtmlInputCheckBox chk_All;

        /// <summary>
        /// Helper instances shared by both item handlers and the search method; DsMan00 supplies
        /// input cleaning and code-to-text lookups, DsSy00 place and degree lookups.
        /// </summary>
        Publics DsMan00 = new Publics();
        /// <summary>
        /// Set from the WebName column in Basic_Parameter; stays null when that lookup returns no
        /// reader.
        /// </summary>
        public string pub_WebName;
        Systems DsSy00 = new Systems();
        PersonDB DbPerson00 = new PersonDB();
        Database DbPublic00 = new Database();
        /// <summary>
        /// Binding runs only when the request is not a postback, because the Go buttons always
        /// redirect to a GET. Basic_Parameter must run first since it may end the response before
        /// any list is bound.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                Basic_Parameter();
                JobList_Best();
                JobList_Read();
            }
        }

        /// <summary>
        /// Hooks Page_Load before the base init so the handler is attached for this request.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #region ----读网站基本设置----
        /// <summary>
        /// Reads the site settings row for model 0 and stops the whole response when the site is
        /// marked closed.
        /// </summary>
        private void Basic_Parameter()
        {
            int Model = 0;
            Systems DsSy00 = new Systems();
            SqlDataReader DrSy00;
            DrSy00 = DsSy00.System_Parameter_Title(Model.ToString());
            if (DrSy00 != null)
            {
                // A closed site gets only the CloseInfo text. Response.End stops the request here,
                // so the job lists below are never queried. The reader is closed first because
                // nothing after End runs.
                if (DrSy00["WebState"].ToString() == "False")
                {
                    Response.Write(DrSy00["CloseInfo"].ToString());
                    DrSy00.Close();
                    Response.End();
                }
                pub_WebName = DrSy00["WebName"].ToString();
                DrSy00.Close();
            }
        }
        #endregion

        #region ----读推荐职位信息----
        /// <summary>
        /// Binds jobs that are active, still inside their validity period and still inside their
        /// promotion period to the promoted-jobs list. An empty result just renders an empty list.
        /// </summary>
        private void JobList_Best()
        {
            // The column order of this select matters: JobList_Best_ItemDataBound reads values by
            // position (Jobid at 0, Property at 5, up to JobDesc at 13). Inserting or reordering
            // columns shifts those indexes. DateDiff in days against GetDate() keeps a job listed
            // while its age is at most ValidityDays, e.g. created 30 days ago with ValidityDays 30
            // still shows.
            string sql = "Select Jobid,Comid,Username,CompanyName,Trade,Property,Employee,JobName,WorkPlace,MonthPay,AsTalk,Degree,Mans,JobDesc,TopFlag,TopDate,TopDays,CreateDate " +
                         "From [bsv_Company_Browse_JobDetail] " +
                         "Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And TopFlag=1 And DateDiff(d,TopDate,GetDate())<=TopDays";

            DataView DvPublic00;
            DvPublic00 = DbPublic00.ReaderDataView(sql);
            lit_JobList_Best.DataSource = DvPublic00;
            lit_JobList_Best.DataBind();
            // The view is disposed only after DataBind, since binding enumerates it.
            DvPublic00.Dispose();
        }
        /// <summary>
        /// Fills the labels of one promoted-job item from its row. It does the same work as
        /// JobList_ItemDataBound but uses the lbl_Best_ control names.
        /// </summary>
        protected void JobList_Best_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Header, footer and separator items carry no row, so only data items are handled.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_Best_WorkPlace;
                Label lbl_Best_MonthPay;
                Label lbl_Best_CompanyProperty;
                Label lbl_Best_CompanyEmployee;
                Label lbl_Best_Degree;
                Label lbl_Best_Mans;
                Label lbl_Best_JobDesc;
                lbl_Best_WorkPlace = (Label)e.Item.FindControl("lbl_Best_WorkPlace");
                lbl_Best_MonthPay = (Label)e.Item.FindControl("lbl_Best_MonthPay");
                lbl_Best_CompanyProperty = (Label)e.Item.FindControl("lbl_Best_CompanyProperty");
                lbl_Best_CompanyEmployee = (Label)e.Item.FindControl("lbl_Best_CompanyEmployee");
                lbl_Best_Degree = (Label)e.Item.FindControl("lbl_Best_Degree");
                lbl_Best_Mans = (Label)e.Item.FindControl("lbl_Best_Mans");
                lbl_Best_JobDesc = (Label)e.Item.FindControl("lbl_Best_JobDesc");

                // Values are taken by column position, not name, and converted to strings. A null
                // column becomes the same string as DBNull.Value.ToString(), which the tests below
                // use to skip nulls.
                string Jobid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string Comid = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
                string Property = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string Employee = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string WorkPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string MonthPay = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string AsTalk = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string Mans = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string JobDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

                // WorkPlace can hold several entries separated by '|'; only the first is shown.
                // The code expects that entry to be two parts joined by '-', which are passed as
                // separate arguments to the place lookup.
                if (WorkPlace != DBNull.Value.ToString() && WorkPlace.Length > 0)
                {
                    string[] OneWorkPlace = WorkPlace.Split('|');
                    string[] TwoWorkPlace = OneWorkPlace[0].Split('-');
                    lbl_Best_WorkPlace.Text = DsSy00.System_Place_Read(TwoWorkPlace[0], TwoWorkPlace[1], "1");
                }
                // AsTalk "1" marks negotiable pay and overrides any MonthPay value; otherwise a
                // non-null MonthPay code is turned into text.
                if (AsTalk == "1")
                    lbl_Best_MonthPay.Text = "面议";
                else
                {
                    if (MonthPay != DBNull.Value.ToString())
                        lbl_Best_MonthPay.Text = DsMan00.Company_MonthPay(MonthPay);
                }
                // A code of "0", like null, leaves the property and size labels with their markup
                // text.
                if (Property != DBNull.Value.ToString() && Property != "0")
                    lbl_Best_CompanyProperty.Text = DsMan00.Company_Property(Property);
                if (Employee != DBNull.Value.ToString() && Employee != "0")
                    lbl_Best_CompanyEmployee.Text = DsMan00.Company_Employee(Employee);
                // Degree "0" means no requirement. Every other value, including a null one, goes
                // to the degree lookup.
                if (Degree == "0")
                    lbl_Best_Degree.Text = "不限";
                else
                {
                    lbl_Best_Degree.Text = DsSy00.System_Degree_Read(Degree, "1");
                }
                // A head count of "0" shows the fixed unspecified-number text; any other non-null
                // value is shown as stored.
                if (Mans != DBNull.Value.ToString())
                {
                    if (Mans == "0")
                        lbl_Best_Mans.Text = "若干";
                    else
                        lbl_Best_Mans.Text = Mans.ToString();
                }
                // Newlines and spaces are stripped before measuring, so the 110-character cut
                // counts only the remaining characters.
                if (JobDesc != DBNull.Value.ToString() && JobDesc.Length > 0)
                {
                    JobDesc = JobDesc.Replace("\n", "");
                    JobDesc = JobDesc.Replace(" ", "");
                    // Only the description text is HTML-encoded. The appended link is literal
                    // markup pointing to the job's static detail page, with Jobid path-encoded.
                    // For example, a 150-character description shows its first 110 characters,
                    // then the link and an ellipsis.
                    if (JobDesc.Length > 110)
                        lbl_Best_JobDesc.Text = HttpUtility.HtmlEncode(JobDesc.Substring(0, 110)) + " <a href=../Html/JobDetail/" + HttpUtility.UrlPathEncode(Jobid) + ".html target=_blank><u>更详细</u></a>...";
                    else
                        lbl_Best_JobDesc.Text = HttpUtility.HtmlEncode(JobDesc);
                }
            }
        }
        #endregion

        #region ----读职位信息----
        /// <summary>
        /// Runs the quick job search from query-string filters, picks the requested page of 20
        /// rows, writes the range summary and the page box, sets the four paging links at top and
        /// bottom, then binds the page.
        /// </summary>
        private void JobList_Read()
        {
            // Key is always "0" here and is passed unchanged to Search_Job_Quick.
            string Key = "0";
            string JobType = "";
            string WorkPlace = "";
            string PublishDate = "0";
            string SearchKey = "";

            // Each filter is passed through ReplaceString before use; a missing parameter keeps
            // its default, an empty string for text filters.
            if (Request.Params["JobType"] != null)
                JobType = DsMan00.ReplaceString(Request.Params["JobType"].ToString());
            if (Request.Params["WorkPlace"] != null)
                WorkPlace = DsMan00.ReplaceString(Request.Params["WorkPlace"].ToString());
            // PublishDate is accepted only when numeric, otherwise it stays "0".
            if (Request.Params["PublishDate"] != null && DsMan00.IsNumeric(Request.Params["PublishDate"].ToString()))
                PublishDate = DsMan00.ReplaceString(Request.Params["PublishDate"].ToString());
            if (Request.Params["Key"] != null)
                SearchKey = DsMan00.ReplaceString(Request.Params["Key"].ToString());

            DataView DvPerson00;
            // The returned view must put its columns in the same positions that
            // JobList_ItemDataBound reads.
            DvPerson00 = DbPerson00.Search_Job_Quick(JobType, WorkPlace, "0", PublishDate, "1", SearchKey, Key);

            // PagedDataSource slices the view into pages of 20 and supplies PageCount, IsFirstPage
            // and IsLastPage for the links below.
            PagedDataSource ps00 = new PagedDataSource();
            ps00.DataSource = DvPerson00;
            ps00.AllowPaging = true;
            ps00.PageSize = 20;

            int CurPage;
            // PageNo is kept only when numeric and between 1 and PageCount. Anything missing,
            // non-numeric or out of range falls back to page 1; for example, with 3 pages,
            // PageNo=7 shows page 1.
            if (Request.Params["PageNo"] != null)
            {
                string strPage = DsMan00.ReplaceString(Request.Params["PageNo"].ToString());
                if (DsMan00.IsNumeric(strPage))
                    if (Convert.ToInt32(strPage) >= 1 && Convert.ToInt32(strPage) <= ps00.PageCount)
                        CurPage = Convert.ToInt32(strPage);
                    else
                        CurPage = 1;
                else
                    CurPage = 1;
            }
            else
                CurPage = 1;
            // CurrentPageIndex is zero-based while CurPage counts from 1.
            ps00.CurrentPageIndex = CurPage - 1;

            // SuN and EuN are the 1-based numbers of the first and last rows shown. With 45 rows,
            // page 2 gives 21-40. Page 3 is the last page, so EuN is the total row count, giving
            // 41-45.
            int SuN = ps00.PageSize * (CurPage - 1) + 1;
            int EuN;
            if (!ps00.IsLastPage)
                EuN = SuN - 1 + ps00.PageSize;
            else
                EuN = DvPerson00.Count;

            // Both summaries show the total row count, the shown range and the page count; the
            // text is markup, not encoded.
            lbl_HeadPage.Text = "显示<font color=#FF3300>" + DvPerson00.Count + "</font>条，第<font color=#FF3300>" + SuN + "-" + EuN + "</font>条，共<font color=#FF3300>" + ps00.PageCount + "</font>页";
            lbl_FootPage.Text = "显示<font color=#FF3300>" + DvPerson00.Count + "</font>条，第<font color=#FF3300>" + SuN + "-" + EuN + "</font>条，共<font color=#FF3300>" + ps00.PageCount + "</font>页";

            // The page boxes are prefilled so that a Go click with no edit reloads the current
            // page.
            txt_HeadPageNo.Text = CurPage.ToString();
            txt_FootPageNo.Text = CurPage.ToString();

            // The filters are only used in the paging links from here on, so they are URL-encoded
            // once for all of them.
            JobType = HttpUtility.UrlEncode(JobType, Request.ContentEncoding);
            // Request.ContentEncoding is used for all four values so the links decode the same way
            // the request did.
            WorkPlace = HttpUtility.UrlEncode(WorkPlace, Request.ContentEncoding);
            PublishDate = HttpUtility.UrlEncode(PublishDate, Request.ContentEncoding);
            SearchKey = HttpUtility.UrlEncode(SearchKey, Request.ContentEncoding);

            // On the first page the First and Prev links get no URL and are only greyed out;
            // otherwise they point to page 1 and CurPage - 1 with the same filters.
            if (!ps00.IsFirstPage)
            {
                hyl_HeadFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + JobType + "&WorkPlace=" + WorkPlace + "&PublishDate=" + PublishDate + "&Key=" + SearchKey + "&PageNo=1";
                hyl_FootFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + JobType + "&WorkPlace=" + WorkPlace + "&PublishDate=" + PublishDate + "&Key=" + SearchKey + "&PageNo=1";
                hyl_HeadPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + JobType + "&WorkPlace=" + WorkPlace + "&PublishDate=" + PublishDate + "&Key=" + SearchKey + "&PageNo=" + Convert.ToString(CurPage - 1);
                hyl_FootPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + JobType + "&WorkPlace=" + WorkPlace + "&PublishDate=" + PublishDate + "&Key=" + SearchKey + "&PageNo=" + Convert.ToString(CurPage - 1);
            }
            else
            {
                hyl_HeadFirst.ForeColor = System.Drawing.Color.Gray;
                hyl_FootFirst.ForeColor = System.Drawing.Color.Gray;
                hyl_HeadPrev.ForeColor = System.Drawing.Color.Gray;
                hyl_FootPrev.ForeColor = System.Drawing.Color.Gray;
            }
            // On the last page Next and Last are greyed out instead; otherwise they point to
            // CurPage + 1 and PageCount.
            if (!ps00.IsLastPage)
            {
                hyl_HeadNext.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + JobType + "&WorkPlace=" + WorkPlace + "&PublishDate=" + PublishDate + "&Key=" + SearchKey + "&PageNo=" + Convert.ToString(CurPage + 1);
                hyl_FootNext.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + JobType + "&WorkPlace=" + WorkPlace + "&PublishDate=" + PublishDate + "&Key=" + SearchKey + "&PageNo=" + Convert.ToString(CurPage + 1);
                hyl_HeadLast.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + JobType + "&WorkPlace=" + WorkPlace + "&PublishDate=" + PublishDate + "&Key=" + SearchKey + "&PageNo=" + ps00.PageCount;
                hyl_FootLast.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + JobType + "&WorkPlace=" + WorkPlace + "&PublishDate=" + PublishDate + "&Key=" + SearchKey + "&PageNo=" + ps00.PageCount;
            }
            else
            {
                hyl_HeadNext.ForeColor = System.Drawing.Color.Gray;
                hyl_FootNext.ForeColor = System.Drawing.Color.Gray;
                hyl_HeadLast.ForeColor = System.Drawing.Color.Gray;
                hyl_FootLast.ForeColor = System.Drawing.Color.Gray;
            }

            // Binding the PagedDataSource gives the list only the rows of the current page.
            lit_JobList.DataSource = ps00;
            lit_JobList.DataBind();
            // Disposed after DataBind, once the page rows have been read.
            DvPerson00.Dispose();
        }
        /// <summary>
        /// Fills the labels of one search-result item by the same rules as
        /// JobList_Best_ItemDataBound, using the lbl_ control names and the same column positions.
        /// </summary>
        protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_WorkPlace;
                Label lbl_MonthPay;
                Label lbl_CompanyProperty;
                Label lbl_CompanyEmployee;
                Label lbl_Degree;
                Label lbl_Mans;
                Label lbl_JobDesc;
                lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                lbl_MonthPay = (Label)e.Item.FindControl("lbl_MonthPay");
                lbl_CompanyProperty = (Label)e.Item.FindControl("lbl_CompanyProperty");
                lbl_CompanyEmployee = (Label)e.Item.FindControl("lbl_CompanyEmployee");
                lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
                lbl_JobDesc = (Label)e.Item.FindControl("lbl_JobDesc");
                string Jobid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string Comid = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
                string Property = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string Employee = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string WorkPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string MonthPay = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string AsTalk = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string Mans = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string JobDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

                // Shows only the first '|'-separated work place, split on '-' into the two lookup
                // arguments.
                if (WorkPlace != DBNull.Value.ToString() && WorkPlace.Length > 0)
                {
                    string[] OneWorkPlace = WorkPlace.Split('|');
                    string[] TwoWorkPlace = OneWorkPlace[0].Split('-');
                    lbl_WorkPlace.Text = DsSy00.System_Place_Read(TwoWorkPlace[0], TwoWorkPlace[1], "1");
                }
                // Negotiable pay ("1") takes precedence over any stored MonthPay code.
                if (AsTalk == "1")
                    lbl_MonthPay.Text = "面议";
                else
                {
                    if (MonthPay != DBNull.Value.ToString())
                        lbl_MonthPay.Text = DsMan00.Company_MonthPay(MonthPay);
                }
                if (Property != DBNull.Value.ToString() && Property != "0")
                    lbl_CompanyProperty.Text = DsMan00.Company_Property(Property);
                if (Employee != DBNull.Value.ToString() && Employee != "0")
                    lbl_CompanyEmployee.Text = DsMan00.Company_Employee(Employee);
                if (Degree == "0")
                    lbl_Degree.Text = "不限";
                else
                {
                    lbl_Degree.Text = DsSy00.System_Degree_Read(Degree, "1");
                }
                // "0" people shows the unspecified-number text; null leaves the label unchanged.
                if (Mans != DBNull.Value.ToString())
                {
                    if (Mans == "0")
                        lbl_Mans.Text = "若干";
                    else
                        lbl_Mans.Text = Mans.ToString();
                }
                if (JobDesc != DBNull.Value.ToString() && JobDesc.Length > 0)
                {
                    JobDesc = JobDesc.Replace("\n", "");
                    JobDesc = JobDesc.Replace(" ", "");
                    // Descriptions longer than 110 characters, after newlines and spaces are
                    // removed, are cut and followed by a link to the static detail page named by
                    // Jobid.
                    if (JobDesc.Length > 110)
                        lbl_JobDesc.Text = HttpUtility.HtmlEncode(JobDesc.Substring(0, 110)) + " <a href=../Html/JobDetail/" + HttpUtility.UrlPathEncode(Jobid) + ".html target=_blank><u>更详细</u></a>...";
                    else
                        lbl_JobDesc.Text = HttpUtility.HtmlEncode(JobDesc);

                }
            }
        }
        #endregion

        #region ----搜索按钮----
        /// <summary>
        /// Top Go button. It rebuilds the current filters from the request and redirects to this
        /// page with the number typed in the top box. The redirect turns the postback into a GET,
        /// so Page_Load binds again and JobList_Read validates the number.
        /// </summary>
        protected void btn_HeadGo_Click(object sender, EventArgs e)
        {
            string PageNo;
            string JobType = "";
            string WorkPlace = "";
            string PublishDate = "0";
            string SearchKey = "";

            // Filters are read and cleaned with the same defaults and rules as JobList_Read, so
            // the redirect keeps the search unchanged.
            if (Request.Params["JobType"] != null)
                JobType = DsMan00.ReplaceString(Request.Params["JobType"].ToString());
            if (Request.Params["WorkPlace"] != null)
                WorkPlace = DsMan00.ReplaceString(Request.Params["WorkPlace"].ToString());
            if (Request.Params["PublishDate"] != null && DsMan00.IsNumeric(Request.Params["PublishDate"].ToString()))
                PublishDate = DsMan00.ReplaceString(Request.Params["PublishDate"].ToString());
            if (Request.Params["Key"] != null)
                SearchKey = DsMan00.ReplaceString(Request.Params["Key"].ToString());
            // The typed page number is only cleaned here; a non-numeric or out-of-range value
            // becomes page 1 when JobList_Read runs on the redirected request.
            PageNo = DsMan00.ReplaceString(txt_HeadPageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?JobType=" + HttpUtility.UrlEncode(JobType, Request.ContentEncoding) + "&WorkPlace=" + HttpUtility.UrlEncode(WorkPlace, Request.ContentEncoding) + "&PublishDate=" + HttpUtility.UrlEncode(PublishDate, Request.ContentEncoding) + "&Key=" + HttpUtility.UrlEncode(SearchKey, Request.ContentEncoding) + "&PageNo=" + PageNo.ToString());
        }
        /// <summary>
        /// Bottom Go button; identical to the top one except that it reads txt_FootPageNo.
        /// </summary>
        protected void btn_FootGo_Click(object sender, EventArgs e)
        {
            string PageNo;
            string JobType = "";
            string WorkPlace = "";
            string PublishDate = "0";
            string SearchKey = "";

            if (Request.Params["JobType"] != null)
                JobType = DsMan00.ReplaceString(Request.Params["JobType"].ToString());
            if (Request.Params["WorkPlace"] != null)
                WorkPlace = DsMan00.ReplaceString(Request.Params["WorkPlace"].ToString());
            if (Request.Params["PublishDate"] != null && DsMan00.IsNumeric(Request.Params["PublishDate"].ToString()))
                PublishDate = DsMan00.ReplaceString(Request.Params["PublishDate"].ToString());
            if (Request.Params["Key"] != null)
                SearchKey = DsMan00.ReplaceString(Request.Params["Key"].ToString());
            PageNo = DsMan00.ReplaceString(txt_FootPageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?JobType=" + HttpUtility.UrlEncode(JobType, Request.ContentEncoding) + "&WorkPlace=" + HttpUtility.UrlEncode(WorkPlace, Request.ContentEncoding) + "&PublishDate=" + HttpUtility.UrlEncode(PublishDate, Request.ContentEncoding) + "&Key=" + HttpUtility.UrlEncode(SearchKey, Request.ContentEncoding) + "&PageNo=" + PageNo.ToString());
        }
        #endregion
    }
}
