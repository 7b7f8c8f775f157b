/*
 * Shows a logged-in company a paged list of resumes that match an advanced search, with the
 * filters taken from the query string. On the first GET, Page_Load runs three steps in order.
 * LoadConfig can end the response when the site is closed. CheckPower redirects unless the session
 * holds a company login with the required setting and a live term. Showlist screens each filter,
 * gets a DataView from CompanyDB, pages it 30 rows at a time and rebuilds every navigation link
 * with the same filters. ResumeList_ItemDataBound turns raw codes into display text, and the two
 * Go buttons redirect back with a typed page number so a fresh GET rebuilds the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Company
{
    public class Com_Search_Advance : System.Web.UI.Page
    {
        //全局变量
        public string pub_WebName, pub_WebDomain;
        //页面控件
        protected Label lbl_HeadPage;
        protected HyperLink hyl_HeadFirst;
        protected HyperLink hyl_HeadPrev;
        protected HyperLink hyl_HeadNext;
        protected HyperLink hyl_HeadLast;
        protected TextBox txt_HeadPageNo;
        protected Button btn_HeadGo;
        /// <summary>
        /// Bound to the PagedDataSource in Showlist, so it only ever holds the rows of the current
        /// page; each row is formatted in ResumeList_ItemDataBound.
        /// </summary>
        protected DataList lit_ResumeList;
        protected Label lbl_FootPage;
        protected HyperLink hyl_FootFirst;
        protected HyperLink hyl_FootPrev;
        protected HyperLink hyl_FootNext;
        protected HyperLink hyl_FootLast;
        protected TextBox txt_FootPageNo;
        protected Button btn_FootGo;
        protected HtmlInputCheckBox chk_All;
        //定义类
        Publics fun = new Publics();
        Database data = new Database();
        /// <summary>
        /// Lookup helper used per row in ResumeList_ItemDataBound to turn degree, job type and
        /// place codes into text; LoadConfig creates its own local instance instead of using this
        /// one.
        /// </summary>
        Systems childSystem = new Systems();
        /// <summary>
        /// Runs the resume search for Showlist.
        /// </summary>
        CompanyDB childComDB = new CompanyDB();
 
        /// <summary>
        /// All the work happens only on the first request. A Go button postback skips it and relies
        /// on the click handler redirecting to a fresh GET. LoadConfig runs before CheckPower, so a
        /// closed site shows its notice even to visitors who are not logged in.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            //验证权限
            if (Page.IsPostBack == false)
            {
                LoadConfig();
                CheckPower();
                Showlist();
            }
        }

        /// <summary>
        /// Response.Redirect with a single argument ends the response. Code after a failed check
        /// therefore never runs, which is what lets the ToString calls below assume all four
        /// session values exist.
        /// </summary>
        private void CheckPower()
        {
            //检测公司是否登录或企业登录权限是否到期
            if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            String n_Setting = Session["comSetting"].ToString();
            String n_Term = Session["comTerm"].ToString();
            // The company setting string must contain "11" and the term must not be "0". Otherwise
            // the visitor is sent to the shared error page, with the current path passed along as
            // PrevUrl.
            if ((n_Setting.IndexOf("11") < 0) || (n_Term == "0"))
                Response.Redirect("../Public/Error.aspx?Param=" + 2911 + "&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
        }

        //调出系统参数
        private void LoadConfig()
        {
            int n_ID = 0;
            Systems childSystem = new Systems();
            // The parameter row is requested with ID 0, passed as the string "0"; a null reader
            // skips everything below.
            SqlDataReader dr = childSystem.System_Parameter_Title(n_ID.ToString());
            if (dr != null)
            {
                //检验系统是否关闭
                if (dr["WebState"].ToString() == "False")
                {
                    // A closed site gets its closing notice written out as raw text. The reader is
                    // closed before Response.End because End stops the request, and the Close
                    // further down would never be reached.
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();

                dr.Close();
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load to the Load event before base Init processing
        /// runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Runs the search, works out the current page and its row range, fills both pager bars and
        /// binds the list; the header and footer controls are always kept in step.
        /// </summary>
        private void Showlist()
        {
            //初始化变量
            String str_Select = "0", n_JobType = "", n_WishWorkPlace = "", n_Trade = "0", n_JobProperty = "0", n_Degree = "0";
            // Numeric filters default to "0" and free-text filters to an empty string; these
            // defaults are what the search receives when a parameter is absent.
            String n_WorkYears = "0", n_Sex = "0", n_MinAge = "0", n_MaxAge = "0", n_PublishDate = "0", n_WorkPlace = "", n_EnResume = "0";
            String n_Key = "";

            //获取查询信息
            if (Request.Params["JobType"] != null) n_JobType = fun.ReplaceString(Request.Params["JobType"].ToString());
            if (Request.Params["WishWorkPlace"] != null) n_WishWorkPlace = fun.ReplaceString(Request.Params["WishWorkPlace"].ToString());
            // Numeric filters are taken only when IsNumeric accepts them, so Trade=abc silently
            // keeps "0". JobType, WishWorkPlace, WorkYears, WorkPlace and Key go through
            // ReplaceString alone, with no numeric test.
            if (Request.Params["Trade"] != null) if (fun.IsNumeric(Request.Params["Trade"].ToString())) n_Trade = fun.ReplaceString(Request.Params["Trade"].ToString());
            if (Request.Params["JobProperty"] != null) if (fun.IsNumeric(Request.Params["JobProperty"].ToString())) n_JobProperty = fun.ReplaceString(Request.Params["JobProperty"].ToString());
            if (Request.Params["Degree"] != null) if (fun.IsNumeric(Request.Params["Degree"].ToString())) n_Degree = fun.ReplaceString(Request.Params["Degree"].ToString());
            if (Request.Params["WorkYears"] != null) n_WorkYears = fun.ReplaceString(Request.Params["WorkYears"].ToString());
            if (Request.Params["Sex"] != null) if (fun.IsNumeric(Request.Params["Sex"].ToString())) n_Sex = fun.ReplaceString(Request.Params["Sex"].ToString());
            if (Request.Params["MinAge"] != null) if (fun.IsNumeric(Request.Params["MinAge"].ToString())) n_MinAge = fun.ReplaceString(Request.Params["MinAge"].ToString());
            if (Request.Params["MaxAge"] != null) if (fun.IsNumeric(Request.Params["MaxAge"].ToString())) n_MaxAge = fun.ReplaceString(Request.Params["MaxAge"].ToString());
            if (Request.Params["PublishDate"] != null) if (fun.IsNumeric(Request.Params["PublishDate"].ToString())) n_PublishDate = fun.ReplaceString(Request.Params["PublishDate"].ToString());
            if (Request.Params["WorkPlace"] != null) n_WorkPlace = fun.ReplaceString(Request.Params["WorkPlace"].ToString());
            if (Request.Params["EnResume"] != null) if (fun.IsNumeric(Request.Params["EnResume"].ToString())) n_EnResume = fun.ReplaceString(Request.Params["EnResume"].ToString());
            if (Request.Params["Key"] != null) n_Key = fun.ReplaceString(Request.Params["Key"].ToString());
         
            //获取查询记录集
            String n_ComID;
            // Session["Comid"] is read directly below; when it is missing, the redirect ends the
            // response before that ToString call runs.
            if (Session["Comid"] == null || Session["comUsername"] == null)
                Response.Redirect("Login.aspx?PrevUrl=AdvanceSearch.aspx");

            n_ComID = Session["Comid"].ToString();
            // The arguments are positional, so their order (WorkPlace before PublishDate,
            // str_Select last and always "0") must match the Search_Resume_Advance parameter list.
            DataView dv = childComDB.Search_Resume_Advance(n_ComID, n_JobType, n_WishWorkPlace, n_Trade, n_JobProperty, n_Degree, n_WorkYears, n_Sex, n_MinAge, n_MaxAge, n_WorkPlace, n_PublishDate, n_EnResume, n_Key, str_Select);

            //读取记录
            PagedDataSource pds = new PagedDataSource();
            pds.DataSource = dv; //设定为DataView的内容分页
            pds.AllowPaging = true; //分页允许
            // PageCount follows from the row count and this size, for example 65 rows give 3
            // pages.
            pds.PageSize = 30; //设定每页数量

            //设置当前页
            int CurPage;
            if (Request.Params["PageNo"] != null)
            {
                String str_PageNo = fun.ReplaceString(Request.Params["PageNo"].ToString());
                if (fun.IsNumeric(str_PageNo))
                {
                    // A page number outside 1..PageCount falls back to 1 rather than failing, so
                    // PageNo=5 with 3 pages shows page 1; a non-numeric PageNo also gives page 1.
                    if ((Convert.ToInt32(str_PageNo) >= 1) && (Convert.ToInt32(str_PageNo) <= pds.PageCount))
                        CurPage = Convert.ToInt32(str_PageNo);
                    else
                        CurPage = 1;
                }
                else
                    CurPage = 1;
            }
            else
                CurPage = 1;
            // CurrentPageIndex is zero-based, while CurPage and the URLs are one-based.
            pds.CurrentPageIndex = CurPage - 1;

            //计算本页初始、终止记录数
            int PageStart, PageEND;
            // With 65 rows, page 2 gives 31-60. On the last page the end is the total row count
            // instead of a full page, so page 3 gives 61-65.
            PageStart = pds.PageSize * (CurPage - 1) + 1;
            if (pds.IsLastPage != true)
                PageEND = PageStart - 1 + pds.PageSize;
            else
                PageEND = dv.Count;

            //建立翻页控制
            lbl_HeadPage.Text = "显示<font color=#FF3300>" + dv.Count.ToString() + "</font>条，第<font color=#FF3300>" + PageStart.ToString()
                + "-" + PageEND.ToString() + "</font>条，共<font color=#FF3300>" + pds.PageCount.ToString() + "</font>页";
            // Both summaries carry identical text so the header and footer bars always agree.
            lbl_FootPage.Text = "显示<font color=#FF3300>" + dv.Count.ToString() + "</font>条，第<font color=#FF3300>" + PageStart.ToString()
                + "-" + PageEND.ToString() + "</font>条，共<font color=#FF3300>" + pds.PageCount.ToString() + "</font>页";
            // Both page boxes start at the resolved page, so clicking Go without editing reloads
            // the same page.
            txt_HeadPageNo.Text = CurPage.ToString();
            txt_FootPageNo.Text = CurPage.ToString();
            // From here the text filters are only written into links, so they are encoded once.
            n_JobType = Server.UrlEncode(n_JobType);
            n_WishWorkPlace = Server.UrlEncode(n_WishWorkPlace);
            n_WorkYears = Server.UrlEncode(n_WorkYears);
            n_WorkPlace = Server.UrlEncode(n_WorkPlace);
            n_Key = Server.UrlEncode(n_Key);

            //首页&前页控制
            if (!pds.IsFirstPage)
            {
                // Every link repeats all filters so that following it reruns the same search, and
                // only PageNo differs. Numeric filters are written as they are because they
                // already passed IsNumeric or hold "0".
                hyl_HeadFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + n_JobType + "&WishWorkPlace=" + n_WishWorkPlace + "&Trade=" + n_Trade + "&JobProperty=" + n_JobProperty
                    + "&Degree=" + n_Degree + "&WorkYears=" + n_WorkYears + "&Sex=" + n_Sex + "&MinAge=" + n_MinAge + "&MaxAge=" + n_MaxAge + "&WorkPlace=" + n_WorkPlace
                    + "&PublishDate=" + n_PublishDate + "&EnResume=" + n_EnResume + "&Key=" + n_Key + "&PageNo=1";
                hyl_FootFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + n_JobType + "&WishWorkPlace=" + n_WishWorkPlace + "&Trade=" + n_Trade + "&JobProperty=" + n_JobProperty
                    + "&Degree=" + n_Degree + "&WorkYears=" + n_WorkYears + "&Sex=" + n_Sex + "&MinAge=" + n_MinAge + "&MaxAge=" + n_MaxAge + "&WorkPlace=" + n_WorkPlace
                    + "&PublishDate=" + n_PublishDate + "&EnResume=" + n_EnResume + "&Key=" + n_Key + "&PageNo=1";
                hyl_HeadPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + n_JobType + "&WishWorkPlace=" + n_WishWorkPlace + "&Trade=" + n_Trade + "&JobProperty=" + n_JobProperty
                    + "&Degree=" + n_Degree + "&WorkYears=" + n_WorkYears + "&Sex=" + n_Sex + "&MinAge=" + n_MinAge + "&MaxAge=" + n_MaxAge + "&WorkPlace=" + n_WorkPlace
                    + "&PublishDate=" + n_PublishDate + "&EnResume=" + n_EnResume + "&Key=" + n_Key + "&PageNo=" + Convert.ToString(CurPage - 1);
                hyl_FootPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + n_JobType + "&WishWorkPlace=" + n_WishWorkPlace + "&Trade=" + n_Trade + "&JobProperty=" + n_JobProperty
                    + "&Degree=" + n_Degree + "&WorkYears=" + n_WorkYears + "&Sex=" + n_Sex + "&MinAge=" + n_MinAge + "&MaxAge=" + n_MaxAge + "&WorkPlace=" + n_WorkPlace
                    + "&PublishDate=" + n_PublishDate + "&EnResume=" + n_EnResume + "&Key=" + n_Key + "&PageNo=" + Convert.ToString(CurPage - 1);
            }
            else
            {
                // On the first page these links never get a NavigateUrl and are only drawn in
                // grey.
                hyl_HeadFirst.ForeColor = System.Drawing.Color.Gray;
                hyl_FootFirst.ForeColor = System.Drawing.Color.Gray;
                hyl_HeadPrev.ForeColor = System.Drawing.Color.Gray;
                hyl_FootPrev.ForeColor = System.Drawing.Color.Gray;
            }
            //后页&末页控制
            if (!pds.IsLastPage)
            {
                // Next adds one to the one-based page; Last jumps to PageCount, for example
                // PageNo=3 for 65 rows.
                hyl_HeadNext.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + n_JobType + "&WishWorkPlace=" + n_WishWorkPlace + "&Trade=" + n_Trade + "&JobProperty=" + n_JobProperty
                    + "&Degree=" + n_Degree + "&WorkYears=" + n_WorkYears + "&Sex=" + n_Sex + "&MinAge=" + n_MinAge + "&MaxAge=" + n_MaxAge + "&WorkPlace=" + n_WorkPlace
                    + "&PublishDate=" + n_PublishDate + "&EnResume=" + n_EnResume + "&Key=" + n_Key + "&PageNo=" + Convert.ToString(CurPage + 1);
                hyl_FootNext.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + n_JobType + "&WishWorkPlace=" + n_WishWorkPlace + "&Trade=" + n_Trade + "&JobProperty=" + n_JobProperty
                    + "&Degree=" + n_Degree + "&WorkYears=" + n_WorkYears + "&Sex=" + n_Sex + "&MinAge=" + n_MinAge + "&MaxAge=" + n_MaxAge + "&WorkPlace=" + n_WorkPlace
                    + "&PublishDate=" + n_PublishDate + "&EnResume=" + n_EnResume + "&Key=" + n_Key + "&PageNo=" + Convert.ToString(CurPage + 1);
                hyl_HeadLast.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + n_JobType + "&WishWorkPlace=" + n_WishWorkPlace + "&Trade=" + n_Trade + "&JobProperty=" + n_JobProperty
                    + "&Degree=" + n_Degree + "&WorkYears=" + n_WorkYears + "&Sex=" + n_Sex + "&MinAge=" + n_MinAge + "&MaxAge=" + n_MaxAge + "&WorkPlace=" + n_WorkPlace
                    + "&PublishDate=" + n_PublishDate + "&EnResume=" + n_EnResume + "&Key=" + n_Key + "&PageNo=" + pds.PageCount;
                hyl_FootLast.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + n_JobType + "&WishWorkPlace=" + n_WishWorkPlace + "&Trade=" + n_Trade + "&JobProperty=" + n_JobProperty
                    + "&Degree=" + n_Degree + "&WorkYears=" + n_WorkYears + "&Sex=" + n_Sex + "&MinAge=" + n_MinAge + "&MaxAge=" + n_MaxAge + "&WorkPlace=" + n_WorkPlace
                    + "&PublishDate=" + n_PublishDate + "&EnResume=" + n_EnResume + "&Key=" + n_Key + "&PageNo=" + pds.PageCount;
            }
            else
            {
                // On the last page, including a single-page result, the next and last links stay
                // without a target and are greyed.
                hyl_HeadNext.ForeColor = System.Drawing.Color.Gray;
                hyl_FootNext.ForeColor = System.Drawing.Color.Gray;
                hyl_HeadLast.ForeColor = System.Drawing.Color.Gray;
                hyl_FootLast.ForeColor = System.Drawing.Color.Gray;
            }

            //显示记录
            lit_ResumeList.DataSource = pds;
            // Only the current page's rows, at most 30, are bound, so item formatting runs for
            // those rows alone.
            lit_ResumeList.DataBind();

            //释放资源
            dv.Dispose();
        }

        /// <summary>
        /// Fills the per-row labels from raw column values: icons for photo and video resumes, and
        /// text lookups for sex, degree, current job, place and work years.
        /// </summary>
        protected void ResumeList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            // Header, footer and separator items have no data row, so only item and alternating
            // item rows are formatted.
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                Label lbl_Photo = (Label)e.Item.FindControl("lbl_Photo");
                Label lbl_Video = (Label)e.Item.FindControl("lbl_Video");
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                Label lbl_CurrentJob = (Label)e.Item.FindControl("lbl_CurrentJob");
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                Label lbl_WorkYears = (Label)e.Item.FindControl("lbl_WorkYears");

                // Columns are read by position, so the search result must keep this column order.
                // Indexes 3 to 14 hold sex, degree, job class, job type, state, area, work years,
                // photo URL, photo flag, video URL, upload date and valid days.
                String n_Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                String n_Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                String n_JobClass = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                String n_JobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                String n_State = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                String n_Area = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                String n_Photo = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                String n_UrlPhoto = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                String n_Url = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                String n_UploadFileDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                String n_Valid = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                String n_WorkYears = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();

                // The photo icon needs both the flag "1" and a non-empty photo URL; a flag without
                // a URL shows nothing.
                if ((n_Photo == "1") && (n_UrlPhoto.Length > 0))
                    lbl_Photo.Text = "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 alt=照片 align=absmiddle>";
                // The video icon shows only while the upload is current. If the upload was 10 days
                // ago and Valid is 30, then upload date ≤ today ≤ upload date + 30 holds and the
                // icon appears; a future date or an expired window leaves the label empty. An
                // unparsable date or day count makes Convert throw.
                if (n_Url != "0")
                    if (Convert.ToDateTime(n_UploadFileDate) <= DateTime.Now.Date)
                        if (Convert.ToDateTime(n_UploadFileDate).AddDays(Convert.ToInt32(n_Valid)) >= DateTime.Now.Date)
                            lbl_Video.Text = "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 alt=视频简历 align=absmiddle>";

                // Each lookup turns stored codes into display text, passing "1" as the last
                // argument to the System_* readers.
                lbl_Sex.Text = fun.Person_Sex(n_Sex);
                lbl_Degree.Text = childSystem.System_Degree_Read(n_Degree, "1"); 
                lbl_CurrentJob.Text = childSystem.System_JobType_Read(n_JobClass, n_JobType, "1");
                lbl_WorkPlace.Text = childSystem.System_Place_Read(n_State, n_Area, "1");
                lbl_WorkYears.Text = fun.Public_WorkYears(n_WorkYears);
            }
        }

        /// <summary>
        /// Runs on postback, where Page_Load does nothing, so it rebuilds the search URL and
        /// redirects; the new GET then goes through Showlist. Request.Params still holds the
        /// filters because the form posts back to the URL including its query string.
        /// </summary>
        protected void btn_HeadGo_Click(object sender, System.EventArgs e)
        {
            String n_JobType = "", n_WishWorkPlace = "", n_Trade = "0", n_JobProperty = "0", n_Degree = "0", n_WorkYears = "0";
            String n_PublishDate = "0", n_Key = "", n_Sex = "0", n_MinAge = "0", n_MaxAge = "0", n_WorkPlace = "", n_EnResume = "0";
            String n_PageNo;

            //获取查询条件
            if (Request.Params["JobType"] != null) n_JobType = fun.ReplaceString(Request.Params["JobType"].ToString());
            if (Request.Params["WishWorkPlace"] != null) n_WishWorkPlace = fun.ReplaceString(Request.Params["WishWorkPlace"].ToString());
            // Filters are screened just as in Showlist, so the redirect carries the values the
            // current list was built from.
            if (Request.Params["Trade"] != null) if (fun.IsNumeric(Request.Params["Trade"].ToString())) n_Trade = fun.ReplaceString(Request.Params["Trade"].ToString());
            if (Request.Params["JobProperty"] != null) if (fun.IsNumeric(Request.Params["JobProperty"].ToString())) n_JobProperty = fun.ReplaceString(Request.Params["JobProperty"].ToString());
            if (Request.Params["Degree"] != null) if (fun.IsNumeric(Request.Params["Degree"].ToString())) n_Degree = fun.ReplaceString(Request.Params["Degree"].ToString());
            if (Request.Params["WorkYears"] != null) n_WorkYears = fun.ReplaceString(Request.Params["WorkYears"].ToString());
            if (Request.Params["Sex"] != null) if (fun.IsNumeric(Request.Params["Sex"].ToString())) n_Sex = fun.ReplaceString(Request.Params["Sex"].ToString());
            if (Request.Params["MinAge"] != null) if (fun.IsNumeric(Request.Params["MinAge"].ToString())) n_MinAge = fun.ReplaceString(Request.Params["MinAge"].ToString());
            if (Request.Params["MaxAge"] != null) if (fun.IsNumeric(Request.Params["MaxAge"].ToString())) n_MaxAge = fun.ReplaceString(Request.Params["MaxAge"].ToString());
            if (Request.Params["PublishDate"] != null) if (fun.IsNumeric(Request.Params["PublishDate"].ToString())) n_PublishDate = fun.ReplaceString(Request.Params["PublishDate"].ToString());
            if (Request.Params["WorkPlace"] != null) n_WorkPlace = fun.ReplaceString(Request.Params["WorkPlace"].ToString());
            if (Request.Params["EnResume"] != null) if (fun.IsNumeric(Request.Params["EnResume"].ToString())) n_EnResume = fun.ReplaceString(Request.Params["EnResume"].ToString());
            if (Request.Params["Key"] != null) n_Key = fun.ReplaceString(Request.Params["Key"].ToString());
            // The typed page number is not checked here; Showlist later turns a non-numeric or
            // out-of-range value into page 1.
            n_PageNo = fun.ReplaceString(txt_HeadPageNo.Text.ToString());

            // Only the free-text filters and the page number are URL-encoded, because the numeric
            // filters are digits or "0".
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?JobType=" + Server.UrlEncode(n_JobType) + "&WishWorkPlace=" + Server.UrlEncode(n_WishWorkPlace) + "&Trade=" + n_Trade + "&JobProperty=" + n_JobProperty
                    + "&Degree=" + n_Degree + "&WorkYears=" + Server.UrlEncode(n_WorkYears) + "&Sex=" + n_Sex + "&MinAge=" + n_MinAge + "&MaxAge=" + n_MaxAge + "&WorkPlace=" + Server.UrlEncode(n_WorkPlace)
                    + "&PublishDate=" + n_PublishDate + "&EnResume=" + n_EnResume + "&Key=" + Server.UrlEncode(n_Key) + "&PageNo=" + Server.UrlEncode(n_PageNo.ToString()));
        }

        /// <summary>
        /// Works like btn_HeadGo_Click but reads the footer page box, so each Go button uses the
        /// number typed next to it.
        /// </summary>
        protected void btn_FootGo_Click(object sender, System.EventArgs e)
        {
            String n_JobType = "", n_WishWorkPlace = "", n_Trade = "0", n_JobProperty = "0", n_Degree = "0", n_WorkYears = "0";
            String n_PublishDate = "0", n_Key = "", n_Sex = "0", n_MinAge = "0", n_MaxAge = "0", n_WorkPlace = "", n_EnResume = "0";
            String n_PageNo;

            //获取查询条件
            if (Request.Params["JobType"] != null) n_JobType = fun.ReplaceString(Request.Params["JobType"].ToString());
            if (Request.Params["WishWorkPlace"] != null) n_WishWorkPlace = fun.ReplaceString(Request.Params["WishWorkPlace"].ToString());
            // Uses the same IsNumeric screening and defaults as Showlist, so both buttons and the
            // list agree on every filter.
            if (Request.Params["Trade"] != null) if (fun.IsNumeric(Request.Params["Trade"].ToString())) n_Trade = fun.ReplaceString(Request.Params["Trade"].ToString());
            if (Request.Params["JobProperty"] != null) if (fun.IsNumeric(Request.Params["JobProperty"].ToString())) n_JobProperty = fun.ReplaceString(Request.Params["JobProperty"].ToString());
            if (Request.Params["Degree"] != null) if (fun.IsNumeric(Request.Params["Degree"].ToString())) n_Degree = fun.ReplaceString(Request.Params["Degree"].ToString());
            if (Request.Params["WorkYears"] != null) n_WorkYears = fun.ReplaceString(Request.Params["WorkYears"].ToString());
            if (Request.Params["Sex"] != null) if (fun.IsNumeric(Request.Params["Sex"].ToString())) n_Sex = fun.ReplaceString(Request.Params["Sex"].ToString());
            if (Request.Params["MinAge"] != null) if (fun.IsNumeric(Request.Params["MinAge"].ToString())) n_MinAge = fun.ReplaceString(Request.Params["MinAge"].ToString());
            if (Request.Params["MaxAge"] != null) if (fun.IsNumeric(Request.Params["MaxAge"].ToString())) n_MaxAge = fun.ReplaceString(Request.Params["MaxAge"].ToString());
            if (Request.Params["PublishDate"] != null) if (fun.IsNumeric(Request.Params["PublishDate"].ToString())) n_PublishDate = fun.ReplaceString(Request.Params["PublishDate"].ToString());
            if (Request.Params["WorkPlace"] != null) n_WorkPlace = fun.ReplaceString(Request.Params["WorkPlace"].ToString());
            if (Request.Params["EnResume"] != null) if (fun.IsNumeric(Request.Params["EnResume"].ToString())) n_EnResume = fun.ReplaceString(Request.Params["EnResume"].ToString());
            if (Request.Params["Key"] != null) n_Key = fun.ReplaceString(Request.Params["Key"].ToString());
            // Only this line differs from the header handler; a blank box produces an empty
            // PageNo, which Showlist treats as page 1.
            n_PageNo = fun.ReplaceString(txt_FootPageNo.Text.ToString());

            // Redirecting turns the postback into a GET, so the resulting URL can be bookmarked
            // and the pager links built from it stay consistent.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?JobType=" + Server.UrlEncode(n_JobType) + "&WishWorkPlace=" + Server.UrlEncode(n_WishWorkPlace) + "&Trade=" + n_Trade + "&JobProperty=" + n_JobProperty
                    + "&Degree=" + n_Degree + "&WorkYears=" + Server.UrlEncode(n_WorkYears) + "&Sex=" + n_Sex + "&MinAge=" + n_MinAge + "&MaxAge=" + n_MaxAge + "&WorkPlace=" + Server.UrlEncode(n_WorkPlace)
                    + "&PublishDate=" + n_PublishDate + "&EnResume=" + n_EnResume + "&Key=" + Server.UrlEncode(n_Key) + "&PageNo=" + Server.UrlEncode(n_PageNo.ToString()));
        }
 
    }
}
