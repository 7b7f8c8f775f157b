/*
 * Renders a quick job-search results page. On a first, non-postback request it checks whether the
 * site is open, binds a list of promoted jobs, and then runs a search built from query-string
 * parameters and binds one page of 20 results. Both DataLists format each row in their
 * ItemDataBound handlers, turning raw codes read from fixed column positions into display text and
 * shortened descriptions. Paging uses GET links that repeat every search parameter plus PageNo, so
 * each page is a fresh non-postback load. The two Go buttons post back only to redirect to such a
 * URL with the typed page number, which Search_JobInit then checks.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;

namespace DranoVio.Person
{
    /// <summary>
    /// 快速搜索
    /// </summary>
    public class Per_Search_Quick : System.Web.UI.Page
    {
        /// <summary>
        /// Set from the WebName parameter in Systems_SiteState; it stays null when that method gets
        /// no reader back.
        /// </summary>
        public string pub_WebName;
        /// <summary>
        /// The header and footer paging controls come in matching pairs, and Search_JobInit always
        /// sets both members of a pair to the same text, link or gray colour.
        /// </summary>
        protected System.Web.UI.WebControls.Label lbl_HeadPage;
        protected System.Web.UI.WebControls.HyperLink hyl_HeadFirst;
        protected System.Web.UI.WebControls.HyperLink hyl_HeadPrev;
        protected System.Web.UI.WebControls.HyperLink hyl_HeadNext;
        protected System.Web.UI.WebControls.HyperLink hyl_HeadLast;
        protected System.Web.UI.WebControls.TextBox txt_HeadPageNo;
        protected System.Web.UI.WebControls.Button btn_HeadGo;

        protected System.Web.UI.WebControls.Label lbl_FootPage;
        protected System.Web.UI.WebControls.HyperLink hyl_FootFirst;
        protected System.Web.UI.WebControls.HyperLink hyl_FootPrev;
        protected System.Web.UI.WebControls.HyperLink hyl_FootNext;
        protected System.Web.UI.WebControls.HyperLink hyl_FootLast;
        protected System.Web.UI.WebControls.TextBox txt_FootPageNo;
        protected System.Web.UI.WebControls.Button btn_FootGo;

        protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;

        /// <summary>
        /// Bound to one PagedDataSource page of the quick-search results; rows are formatted by
        /// JobList_ItemDataBound.
        /// </summary>
        protected System.Web.UI.WebControls.DataList lit_JobList;
        /// <summary>
        /// Bound to the full promoted-job query with no paging; rows are formatted by
        /// JobList_Best_ItemDataBound.
        /// </summary>
        protected System.Web.UI.WebControls.DataList lit_JobList_Best;

        /// <summary>
        /// Helper components created once per page instance and shared by every method below for
        /// lookups, formatting and queries.
        /// </summary>
        DranoVio.Components.Publics myPublic = new DranoVio.Components.Publics();
        DranoVio.Components.Systems mySystem = new DranoVio.Components.Systems();
        DranoVio.Components.PersonDB myPerson = new DranoVio.Components.PersonDB();
        DranoVio.Components.Database myDatabase = new DranoVio.Components.Database();

        #region 页面初始化状态
        /// <summary>
        /// Runs InitializeComponent before base.OnInit, so Page_Load is attached to Load before the
        /// page's load stage begins.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP+ Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        #region 页 Load 事件处理
        /// <summary>
        /// Nothing is bound on postback. A postback here comes from a Go button, whose handler
        /// redirects to a GET URL, and that request takes this branch and rebuilds both lists.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // The site check comes first because it can end the response before any query runs.
            if (! Page.IsPostBack)
            {
                //判断站点状态
                Systems_SiteState();
                
                //检索职位
                Search_HotJob();
                
                //初始化信息列表
                Search_JobInit();
            }
        }
        #endregion

        #region 判断站点状态
        /// <summary>
        /// Loads the site parameter row and, when the WebState field reads "False", writes the
        /// CloseInfo text in place of the page and stops the response. Otherwise it only records
        /// the site name.
        /// </summary>
        private void Systems_SiteState()
        {
            // Site number 0 is passed as the string "0" to the parameter lookup.
            int SiteNo = 0;
            System.Data.SqlClient.SqlDataReader Systst;
            
            Systst = mySystem.System_Parameter_Title(SiteNo.ToString());

            // A null reader skips both the closed-site check and the name assignment, so the page
            // renders normally with pub_WebName left null.
            if (Systst != null)
            {
                // Fields are read without calling Read, so the reader returned must already be
                // positioned on a row.
                if (Systst["WebState"].ToString() == "False")
                {
                    // The reader is closed before Response.End, because End stops the page and the
                    // later Close would not run.
                    Response.Write(Systst["CloseInfo"].ToString());
                    Systst.Close();
                    Response.End();
                }
				
                // This line is reached only when the site is open, since Response.End has already
                // stopped execution in the closed case.
                pub_WebName		= Systst["WebName"].ToString();
                
                Systst.Close();
            }
        }
        #endregion

        #region 检索热门职位 检索最新职位 输出 JobList_Best
        /// <summary>
        /// Queries jobs that are active (JobFlag=1), still within ValidityDays of CreateDate,
        /// flagged TopFlag=1 and still within TopDays of TopDate, and binds all of them to
        /// lit_JobList_Best.
        /// </summary>
        private void Search_HotJob()
        {
            // For example, a job created 10 days ago with ValidityDays 30, and topped 2 days ago
            // with TopDays 7, passes both DateDiff day-count tests.
            string lit_SQL;

            //1.检索最新职位
            lit_SQL= "Select Jobid,Comid,Username,CompanyName,Trade,Property,Employee,JobName,WorkPlace,MonthPay,AsTalk,Degree,Mans,JobDesc,TopFlag,TopDate,TopDays,CreateDate From [bsv_Company_Browse_JobDetail] "
                    +"Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And TopFlag=1 And DateDiff(d,TopDate,GetDate())<=TopDays";

            // The column order of this SELECT fixes the ItemArray indexes used in both
            // ItemDataBound handlers: 0 Jobid, 1 Comid, 5 Property, 6 Employee, 8 WorkPlace, 9
            // MonthPay, 10 AsTalk, 11 Degree, 12 Mans, 13 JobDesc.
            System.Data.DataView myJob;
            myJob = myDatabase.ReaderDataView(lit_SQL);

            lit_JobList_Best.DataSource = myJob;
            lit_JobList_Best.DataBind();

            // The view is disposed only after DataBind, because binding reads the rows during that
            // call.
            myJob.Dispose();
        }
        #endregion

        #region 控件输出 "JobList_Best"
        /// <summary>
        /// Fills the label controls of each promoted-job item from the bound row. AsTalk "1" shows
        /// "面议" in place of any pay value. Property and Employee are looked up only when they are
        /// non-null and not "0". A Degree of "0" shows "不限", and any other value is looked up
        /// through System_Degree_Read.
        /// </summary>
        protected void JobList_Best_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Header, footer and separator items have no data row, so only data items are
            // formatted.
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                Label lbl_Best_WorkPlace; //工作地点
                Label lbl_Best_MonthPay;
                Label lbl_Best_CompanyProperty;
                Label lbl_Best_CompanyEmployee;
                Label lbl_Best_Degree;
                Label lbl_Best_Mans;
                Label lbl_Best_JobDesc;

                string strJobid;
                string strCompanyid;
                string strProperty;
                string strEmployee;
                string strWorkPlace;
                string strMonthPay;
                string strAsTalk;
                string strDegree;
                string strMans;
                string strJobDesc;

                // These IDs must match the controls declared in this DataList's item template;
                // FindControl returns null for a missing ID.
                lbl_Best_WorkPlace		= (Label)e.Item.FindControl("lbl_Best_WorkPlace");
                lbl_Best_MonthPay		= (Label)e.Item.FindControl("lbl_Best_MonthPay");
                lbl_Best_CompanyProperty= (Label)e.Item.FindControl("lbl_Best_CompanyProperty");
                lbl_Best_CompanyEmployee= (Label)e.Item.FindControl("lbl_Best_CompanyEmployee");
                lbl_Best_Degree			= (Label)e.Item.FindControl("lbl_Best_Degree");
                lbl_Best_Mans			= (Label)e.Item.FindControl("lbl_Best_Mans");
                lbl_Best_JobDesc        = (Label)e.Item.FindControl("lbl_Best_JobDesc");

                // The values are read by position, not by name, so they depend on the column order
                // of the query that fed the list.
                strJobid		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                strCompanyid	= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
                strProperty		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                strEmployee		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                // WorkPlace is compared with DBNull's string form and must also be non-empty
                // before it is split.
                strWorkPlace	= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                strMonthPay		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                strAsTalk		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                strDegree		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                strMans			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                strJobDesc		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

                //工作地点
                if ((strWorkPlace != System.DBNull.Value.ToString()) && (strWorkPlace.Length > 0))
                {
                    string[] arrPlace;
                    // Only the first '|'-separated entry is used. For example, "3-12|5-7" gives
                    // arrPlace[0] = "3-12".
                    arrPlace = strWorkPlace.Split('|');

                    // The first entry is split on '-', and its first two parts go to
                    // System_Place_Read. For example, "3-12" gives the arguments "3" and "12",
                    // plus the fixed argument "1".
                    string[] arrPlaceNo = arrPlace[0].Split('-');

                    lbl_Best_WorkPlace.Text = mySystem.System_Place_Read(arrPlaceNo[0],arrPlaceNo[1],"1");
                }

                //月薪
                if (strAsTalk == "1") lbl_Best_MonthPay.Text= "面议";
                else if (strMonthPay != System.DBNull.Value.ToString()) lbl_Best_MonthPay.Text= myPublic.Company_MonthPay(strMonthPay);
			
                //公司性质
                if ((strProperty != System.DBNull.Value.ToString()) && (strProperty != "0")) lbl_Best_CompanyProperty.Text = myPublic.Company_Property(strProperty);

                //公司规模
                if ((strEmployee != System.DBNull.Value.ToString()) && (strEmployee != "0")) lbl_Best_CompanyEmployee.Text = myPublic.Company_Employee(strEmployee);

                //学历要求
                if (strDegree == "0") lbl_Best_Degree.Text= "不限";
                else                  lbl_Best_Degree.Text= mySystem.System_Degree_Read(strDegree,"1");
			
                //填写需求人数
                if (strMans != System.DBNull.Value.ToString())
                {
                    // A Mans value of "0" shows "若干"; any other value is shown as stored.
                    if(strMans=="0") lbl_Best_Mans.Text= "若干";
                    else             lbl_Best_Mans.Text= strMans.ToString();
                }

                //职位描述
                if((strJobDesc != System.DBNull.Value.ToString()) && (strJobDesc.Length>0) )
                {
                    // Newlines and spaces are removed before the length check, so the
                    // 110-character limit counts only the remaining characters.
                    strJobDesc =strJobDesc.Replace("\n","");
                    strJobDesc =strJobDesc.Replace(" ","");

                    // For example, a cleaned description of 150 characters shows its first 110
                    // characters HTML-encoded, followed by a link to the job's static detail page
                    // built from the HTML-encoded Jobid. Descriptions of 110 characters or fewer
                    // are shown whole.
                    if(strJobDesc.Length>110) lbl_Best_JobDesc.Text = Server.HtmlEncode(strJobDesc.Substring(0,110)) + " <a href=../Html/JobDetail/" + Server.HtmlEncode(strJobid) + ".html target=_blank><u>更详细</u></a>...";
                    else                      lbl_Best_JobDesc.Text = Server.HtmlEncode(strJobDesc);
                }
            }
        }
        #endregion
    
        #region 检索初始化 输出 "JobList"
        /// <summary>
        /// Builds the search criteria from the query string and runs the quick search. It then
        /// clamps the requested page, writes the item-range summary and page number into the header
        /// and footer, and builds First/Prev/Next/Last links that carry every criterion forward
        /// before binding the current page.
        /// </summary>
        private void Search_JobInit()
        {
            //1.初始化检索条件
            string strCompanyid = "0";          
            // These defaults apply whenever a parameter is absent. The company id stays fixed at
            // "0" for this search.
            string strJob = "";     
            string strWorkPlace = "";     
            string strTrade = "0";          
            string strPublishDate ="0";       
            string strKeyClass = "1";        
            string strKey = "";

            //2.初始化条件赋值
            if (Request.Params["JobType"] != null)         strJob = myPublic.ReplaceString(Request.Params["JobType"].ToString());     
            if (Request.Params["WorkPlace"] != null)       strWorkPlace = myPublic.ReplaceString(Request.Params["WorkPlace"].ToString());     
            // Trade and PublishDate are replaced only when IsNumeric accepts them; otherwise their
            // defaults "0" are kept. The other parameters are taken whenever they are present.
            if ((Request.Params["Trade"] != null) && (myPublic.IsNumeric(Request.Params["Trade"].ToString())))  strTrade = myPublic.ReplaceString(Request.Params["Trade"].ToString());          
            if (Request.Params["KeyClass"] != null)        strKeyClass = myPublic.ReplaceString(Request.Params["KeyClass"].ToString());       
            if ((Request.Params["PublishDate"] != null) && (myPublic.IsNumeric(Request.Params["PublishDate"].ToString()))) strPublishDate = myPublic.ReplaceString(Request.Params["PublishDate"].ToString());
            if (Request.Params["Key"] != null)             strKey = myPublic.ReplaceString(Request.Params["Key"].ToString());

            //3.检索记录
            System.Data.DataView myJob;
            // The search runs with the values passed through ReplaceString and before they are
            // URL-encoded below, so it receives the unencoded values.
            myJob = myPerson.Search_Job_Quick(strJob,
                                              strWorkPlace,
                                              strTrade,
                                              strPublishDate,
                                              strKeyClass,
                                              strKey,
                                              strCompanyid);

            //4.绑定分页控件属性
            PagedDataSource myPage = new PagedDataSource();
			
            myPage.DataSource		= myJob;
            myPage.AllowPaging		= true;
            // PageCount is worked out from the row count of myJob and this page size of 20.
            myPage.PageSize		= 20;

            int intPageNo;

            // A missing, non-numeric or out-of-range PageNo falls back to page 1. For example,
            // with 45 rows PageCount is 3, so PageNo=5 becomes 1 and PageNo=2 is kept.
            if (Request.Params["PageNo"] != null)
            {
                string strPageNo = myPublic.ReplaceString(Request.Params["PageNo"].ToString());

                if (myPublic.IsNumeric(strPageNo)) 
                {
                    // The upper bound uses PageCount, so it depends on DataSource and PageSize
                    // having been set above.
                    if ((Convert.ToInt32(strPageNo) >= 1) && (Convert.ToInt32(strPageNo) <= myPage.PageCount))  intPageNo = Convert.ToInt32(strPageNo); 
                        else intPageNo = 1; 
                } 
                else intPageNo = 1;
            } 
            else 
            {
                intPageNo = 1;
            }

            // PagedDataSource indexes pages from zero, while PageNo in URLs starts at 1.
            myPage.CurrentPageIndex = intPageNo-1;

            // For example, page 3 of 45 rows gives intFirst = 20 × 2 + 1 = 41.
            int intFirst = myPage.PageSize * (intPageNo - 1) + 1;
            int intLast;
			
            // On the last page the range ends at the total row count, so it does not overrun. With
            // 45 rows, page 3 shows 41-45 and page 2 shows 21-40.
            if (!myPage.IsLastPage) intLast = intFirst - 1 + myPage.PageSize; else intLast = myJob.Count;

            //顶部
            lbl_HeadPage.Text      = "显示<font color=#FF3300>" + myJob.Count + "</font>条，第<font color=#FF3300>" + intFirst + "-" + intLast + "</font>条，共<font color=#FF3300>" + myPage.PageCount + "</font>页";

            //底部
            lbl_FootPage.Text      = "显示<font color=#FF3300>" + myJob.Count + "</font>条，第<font color=#FF3300>" + intFirst + "-" + intLast + "</font>条，共<font color=#FF3300>" + myPage.PageCount + "</font>页";

            // The text boxes show the page actually used, which is 1 when the request asked for an
            // invalid page.
            txt_HeadPageNo.Text    = intPageNo.ToString();
            txt_FootPageNo.Text    = intPageNo.ToString();
            // Text criteria are URL-encoded with the request's content encoding only after the
            // search has run. Trade and PublishDate go into the URLs unencoded, because they are
            // either the defaults or values IsNumeric accepted.
            strJob = HttpUtility.UrlEncode(strJob, Request.ContentEncoding);
            strWorkPlace = HttpUtility.UrlEncode(strWorkPlace, Request.ContentEncoding);
            strKeyClass = HttpUtility.UrlEncode(strKeyClass, Request.ContentEncoding);
            strKey = HttpUtility.UrlEncode(strKey, Request.ContentEncoding);

            //首,前
            if (! myPage.IsFirstPage)
            {
                // First and Prev are given URLs only when the current page is not the first. Prev
                // points to intPageNo - 1.
                hyl_HeadFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + strJob 
                                                                             + "&WorkPlace=" + strWorkPlace 
                                                                             + "&Trade=" + strTrade 
                                                                             + "&PublishDate=" + strPublishDate 
                                                                             + "&KeyClass=" + strKeyClass
                                                                             + "&Key=" + strKey
                                                                             + "&PageNo=1";
                    
                hyl_FootFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + strJob 
                                                                             + "&WorkPlace=" + strWorkPlace 
                                                                             + "&Trade=" + strTrade 
                                                                             + "&PublishDate=" + strPublishDate 
                                                                             + "&KeyClass=" + strKeyClass
                                                                             + "&Key=" + strKey
                                                                             + "&PageNo=1";
                    
                hyl_HeadPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + strJob 
                                                                            + "&WorkPlace=" + strWorkPlace 
                                                                            + "&Trade=" + strTrade 
                                                                            + "&PublishDate=" + strPublishDate 
                                                                            + "&KeyClass=" + strKeyClass
                                                                            + "&Key=" + strKey
                                                                            + "&PageNo=" + Convert.ToString(intPageNo - 1);
                    
                hyl_FootPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + strJob 
                                                                            + "&WorkPlace=" + strWorkPlace 
                                                                            + "&Trade=" + strTrade 
                                                                            + "&PublishDate=" + strPublishDate 
                                                                            + "&KeyClass=" + strKeyClass
                                                                            + "&Key=" + strKey
                                                                            + "&PageNo=" + Convert.ToString(intPageNo - 1);
							
            } 
            else 
            {
                // On the first page no NavigateUrl is set, and the links are only grayed out.
                hyl_HeadFirst.ForeColor	= System.Drawing.Color.Gray;
                hyl_FootFirst.ForeColor	= System.Drawing.Color.Gray;
                hyl_HeadPrev.ForeColor	= System.Drawing.Color.Gray;
                hyl_FootPrev.ForeColor	= System.Drawing.Color.Gray;
            }

            //下,尾
            if (! myPage.IsLastPage) 
            {
                // Next points to intPageNo + 1, and Last points to PageCount; both are set only
                // when the current page is not the last.
                hyl_HeadNext.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + strJob 
                                                                            + "&WorkPlace=" + strWorkPlace 
                                                                            + "&Trade=" + strTrade 
                                                                            + "&PublishDate=" + strPublishDate 
                                                                            + "&KeyClass=" + strKeyClass
                                                                            + "&Key=" + strKey
                                                                            + "&PageNo=" + Convert.ToString(intPageNo + 1);
                    
                hyl_FootNext.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + strJob 
                                                                            + "&WorkPlace=" + strWorkPlace 
                                                                            + "&Trade=" + strTrade 
                                                                            + "&PublishDate=" + strPublishDate 
                                                                            + "&KeyClass=" + strKeyClass
                                                                            + "&Key=" + strKey
                                                                            + "&PageNo=" + Convert.ToString(intPageNo + 1);

                hyl_HeadLast.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + strJob 
                                                                            + "&WorkPlace=" + strWorkPlace 
                                                                            + "&Trade=" + strTrade 
                                                                            + "&PublishDate=" + strPublishDate 
                                                                            + "&KeyClass=" + strKeyClass
                                                                            + "&Key=" + strKey
                                                                            + "&PageNo=" + myPage.PageCount;
                    
                hyl_FootLast.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + strJob 
                                                                            + "&WorkPlace=" + strWorkPlace 
                                                                            + "&Trade=" + strTrade 
                                                                            + "&PublishDate=" + strPublishDate 
                                                                            + "&KeyClass=" + strKeyClass
                                                                            + "&Key=" + strKey
                                                                            + "&PageNo=" + myPage.PageCount;
            } 
            else 
            {
                // On the last page Next and Last get no URL and are grayed out, matching how First
                // and Prev are handled.
                hyl_HeadNext.ForeColor	= System.Drawing.Color.Gray;
                hyl_FootNext.ForeColor	= System.Drawing.Color.Gray;
                hyl_HeadLast.ForeColor	= System.Drawing.Color.Gray;
                hyl_FootLast.ForeColor	= System.Drawing.Color.Gray;
            }

            //进行绑定
            lit_JobList.DataSource = myPage;
            // Only the rows of the current page are bound, because the DataList's source is the
            // PagedDataSource and not the full view.
            lit_JobList.DataBind();

            // The full view is disposed after DataBind has read the current page from it.
            myJob.Dispose();
        }
        #endregion
    
        #region 控件输出 "JobList"
        /// <summary>
        /// Formats each search-result item by the same rules as JobList_Best_ItemDataBound, using
        /// the same ItemArray positions. It therefore expects Search_Job_Quick to return its
        /// columns in the same order as the promoted-job query.
        /// </summary>
        protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                Label lbl_WorkPlace; //工作地点
                Label lbl_MonthPay;
                Label lbl_CompanyProperty;
                Label lbl_CompanyEmployee;
                Label lbl_Degree;
                Label lbl_Mans;
                Label lbl_JobDesc;

                string strJobid;
                string strCompanyid;
                string strProperty;
                string strEmployee;
                string strWorkPlace;
                string strMonthPay;
                string strAsTalk;
                string strDegree;
                string strMans;
                string strJobDesc;

                // Each ID must exist in this list's item template; these IDs differ from the
                // promoted list's, which carry the lbl_Best_ prefix.
                lbl_WorkPlace			= (Label)e.Item.FindControl("lbl_WorkPlace");
                lbl_MonthPay			= (Label)e.Item.FindControl("lbl_MonthPay");
                lbl_CompanyProperty		= (Label)e.Item.FindControl("lbl_CompanyProperty");
                lbl_CompanyEmployee		= (Label)e.Item.FindControl("lbl_CompanyEmployee");
                lbl_Degree				= (Label)e.Item.FindControl("lbl_Degree");
                lbl_Mans				= (Label)e.Item.FindControl("lbl_Mans");
                lbl_JobDesc				= (Label)e.Item.FindControl("lbl_JobDesc");

                // Jobid at position 0 is used only in the detail-page link added to long
                // descriptions.
                strJobid		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                strCompanyid	= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
                strProperty		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                strEmployee		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                strWorkPlace	= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                strMonthPay		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                strAsTalk		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                strDegree		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                strMans			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                strJobDesc		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

                //工作地点
                if ((strWorkPlace != System.DBNull.Value.ToString()) && (strWorkPlace.Length > 0))
                {
                    string[] arrPlace;
                    arrPlace = strWorkPlace.Split('|');

                    // Only the first '|'-separated place is shown, and its first two '-'-separated
                    // parts are passed to System_Place_Read.
                    string[] arrPlaceNo = arrPlace[0].Split('-');

                    lbl_WorkPlace.Text = mySystem.System_Place_Read(arrPlaceNo[0],arrPlaceNo[1],"1");
                }

                //月薪
                if (strAsTalk == "1") lbl_MonthPay.Text= "面议";
                else if (strMonthPay != System.DBNull.Value.ToString()) lbl_MonthPay.Text= myPublic.Company_MonthPay(strMonthPay);
			
                //公司性质
                if ((strProperty != System.DBNull.Value.ToString()) && (strProperty != "0")) lbl_CompanyProperty.Text = myPublic.Company_Property(strProperty);

                //公司规模
                if ((strEmployee != System.DBNull.Value.ToString()) && (strEmployee != "0")) lbl_CompanyEmployee.Text = myPublic.Company_Employee(strEmployee);

                //学历要求
                if (strDegree == "0") lbl_Degree.Text= "不限";
                else                  lbl_Degree.Text= mySystem.System_Degree_Read(strDegree,"1");
			
                //填写需求人数
                if (strMans != System.DBNull.Value.ToString())
                {
                    // A stored "0" shows "若干" in place of a number.
                    if(strMans=="0") lbl_Mans.Text= "若干";
                    else             lbl_Mans.Text= strMans.ToString();
                }

                //职位描述
                if((strJobDesc != System.DBNull.Value.ToString()) && (strJobDesc.Length>0) )
                {
                    // Newlines and spaces are removed before the 110-character cut, and only the
                    // kept text is HTML-encoded.
                    strJobDesc =strJobDesc.Replace("\n","");
                    strJobDesc =strJobDesc.Replace(" ","");

                    // Descriptions longer than 110 characters are cut and followed by a link to
                    // ../Html/JobDetail/{Jobid}.html, opened in a new window.
                    if(strJobDesc.Length>110) lbl_JobDesc.Text = Server.HtmlEncode(strJobDesc.Substring(0,110)) + " <a href=../Html/JobDetail/" + Server.HtmlEncode(strJobid) + ".html target=_blank><u>更详细</u></a>...";
                    else                      lbl_JobDesc.Text = Server.HtmlEncode(strJobDesc);
                }
            }
        }
        #endregion

        #region 提交选项
        /// <summary>
        /// Rebuilds the search URL from the current query string and redirects to it with the page
        /// number typed into the header box. The number is not range-checked here; Search_JobInit
        /// resets any invalid value to page 1 on the redirected request.
        /// </summary>
        protected void btn_HeadGo_Click(object sender, System.EventArgs e)
        {
            //1.初始化检索条件
            string strJob = "";     
            // The defaults and numeric checks match Search_JobInit, so the redirect keeps the same
            // criteria the results were built from.
            string strWorkPlace = "";     
            string strTrade = "0";          
            string strPublishDate ="0";       
            string strKeyClass = "1";        
            string strKey = "";

            //2.初始化条件赋值
            if (Request.Params["JobType"] != null)         strJob = myPublic.ReplaceString(Request.Params["JobType"].ToString());     
            if (Request.Params["WorkPlace"] != null)       strWorkPlace = myPublic.ReplaceString(Request.Params["WorkPlace"].ToString());     
            if ((Request.Params["Trade"] != null) && (myPublic.IsNumeric(Request.Params["Trade"].ToString())))  strTrade = myPublic.ReplaceString(Request.Params["Trade"].ToString());          
            if (Request.Params["KeyClass"] != null)        strKeyClass = myPublic.ReplaceString(Request.Params["KeyClass"].ToString());       
            if ((Request.Params["PublishDate"] != null) && (myPublic.IsNumeric(Request.Params["PublishDate"].ToString()))) strPublishDate = myPublic.ReplaceString(Request.Params["PublishDate"].ToString());
            if (Request.Params["Key"] != null)             strKey = myPublic.ReplaceString(Request.Params["Key"].ToString());

            //其它
            string strHeadPageNo= myPublic.ReplaceString(txt_HeadPageNo.Text.ToString());

            // Redirecting, rather than rebinding, gives a GET request that Page_Load handles as a
            // first load, which is where the lists are bound.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?JobType=" + HttpUtility.UrlEncode(strJob, Request.ContentEncoding) 
                                                                          + "&WorkPlace=" + HttpUtility.UrlEncode(strWorkPlace, Request.ContentEncoding) 
                                                                          + "&Trade=" + strTrade 
                                                                          + "&PublishDate=" + strPublishDate 
                                                                          + "&KeyClass=" + HttpUtility.UrlEncode(strKeyClass, Request.ContentEncoding)
                                                                          + "&Key=" + HttpUtility.UrlEncode(strKey, Request.ContentEncoding)
                                                                          + "&PageNo=" + HttpUtility.UrlEncode(strHeadPageNo.ToString(), Request.ContentEncoding));
        }
        #endregion

        #region 提交选项
        /// <summary>
        /// Does the same as btn_HeadGo_Click but reads the page number from the footer box, so each
        /// button uses the value typed next to it.
        /// </summary>
        protected void btn_FootGo_Click(object sender, System.EventArgs e)
        {
            //1.初始化检索条件
            string strJob = "";     
            // These defaults must stay in step with Search_JobInit and btn_HeadGo_Click, or the
            // footer button would change the search when it changes the page.
            string strWorkPlace = "";     
            string strTrade = "0";          
            string strPublishDate ="0";       
            string strKeyClass = "1";        
            string strKey = "";

            //2.初始化条件赋值
            if (Request.Params["JobType"] != null)         strJob = myPublic.ReplaceString(Request.Params["JobType"].ToString());     
            if (Request.Params["WorkPlace"] != null)       strWorkPlace = myPublic.ReplaceString(Request.Params["WorkPlace"].ToString());     
            if ((Request.Params["Trade"] != null) && (myPublic.IsNumeric(Request.Params["Trade"].ToString())))  strTrade = myPublic.ReplaceString(Request.Params["Trade"].ToString());          
            if (Request.Params["KeyClass"] != null)        strKeyClass = myPublic.ReplaceString(Request.Params["KeyClass"].ToString());       
            if ((Request.Params["PublishDate"] != null) && (myPublic.IsNumeric(Request.Params["PublishDate"].ToString()))) strPublishDate = myPublic.ReplaceString(Request.Params["PublishDate"].ToString());
            if (Request.Params["Key"] != null)             strKey = myPublic.ReplaceString(Request.Params["Key"].ToString());

            //其它
            string strFootPageNo= myPublic.ReplaceString(txt_FootPageNo.Text.ToString());

            // Text criteria and the typed page number are URL-encoded with the request's encoding,
            // while Trade and PublishDate are added as they are.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?JobType=" + HttpUtility.UrlEncode(strJob, Request.ContentEncoding) 
                                                                          + "&WorkPlace=" + HttpUtility.UrlEncode(strWorkPlace, Request.ContentEncoding) 
                                                                          + "&Trade=" + strTrade 
                                                                          + "&PublishDate=" + strPublishDate 
                                                                          + "&KeyClass=" + HttpUtility.UrlEncode(strKeyClass, Request.ContentEncoding)
                                                                          + "&Key=" + HttpUtility.UrlEncode(strKey, Request.ContentEncoding)
                                                                          + "&PageNo=" + HttpUtility.UrlEncode(strFootPageNo.ToString(), Request.ContentEncoding));
        }
        #endregion
    }
}
