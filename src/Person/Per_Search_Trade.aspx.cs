/*
 * Shows a paged list of job postings filtered by the numeric Trade query-string value. On first
 * load, Page_Load runs Web_Load, which may end the response with the site-closed notice, and then
 * Grid_data. Grid_data queries PersonDB, wraps the result in a 20-row PagedDataSource, fills the
 * matching header and footer pager controls and binds the DataList, whose ItemDataBound handler
 * formats each row from fixed column positions. The two Go buttons only redirect to a GET URL
 * carrying Trade and PageNo, so all paging state travels in the query string.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;
using Discuz.Config;

namespace DranoVio.Person
{
	public class Per_Search_Trade : System.Web.UI.Page
	{

		#region 页面加载事件
		/// <summary>
		/// Nothing is bound on postback, because the only postbacks come from the Go handlers,
		/// which redirect straight away.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            if (!Page.IsPostBack)
            {
                Web_Load();
                Grid_data();
            }
		}
		#endregion   


        #region 网站参数
        /// <summary>
        /// Filled by Web_Load; it stays null when no parameter row comes back.
        /// </summary>
        public string pub_WebName ; 
        /// <summary>
        /// Reads parameter row 0. When WebState reads "False", the close message is written and
        /// Response.End stops the request, so Grid_data never runs. The reader is closed first
        /// because nothing after End executes.
        /// </summary>
        public void Web_Load()
        {
            int _Paraid = 0;
            Systems bc_system = new Systems();
            SqlDataReader dr;
            dr = bc_system.System_Parameter_Title(_Paraid.ToString());
            if (dr != null)
            {
                if (dr["WebState"].ToString() == "False") { Response.Write(dr["CloseInfo"].ToString()); dr.Close(); Response.End(); }
                pub_WebName = dr["WebName"].ToString();
                dr.Close();
            }          
        }
        #endregion
        

        #region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        
        #region 公共函数
        /// <summary>
        /// Helper instances created for each request and shared by Grid_data, the item binder and
        /// the Go handlers.
        /// </summary>
        Publics bcpublics = new Publics();
        Systems bcsystems = new Systems();
        PersonDB bcPerson = new PersonDB();
        #endregion


        #region 职位列表
        /// <summary>
        /// Pager controls come in a header set and a footer set, and Grid_data fills both sets
        /// identically.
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
        protected HtmlInputCheckBox chk_All;

        protected System.Web.UI.WebControls.DataList lit_JobList;
        /// <summary>
        /// The search name is fixed at "0", and Trade stays "0" unless the query value passes
        /// IsNumeric.
        /// </summary>
        public void Grid_data()
        {
            string _SearchName = "0";
            string _SearchTrade = "0";
            if (Request.Params["Trade"] != null && bcpublics.IsNumeric(Request.Params["Trade"].ToString())) _SearchTrade = bcpublics.ReplaceString(Request.Params["Trade"].ToString());
            
            DataView data = bcPerson.Search_Job_Trade(_SearchTrade, _SearchName);
            System.Web.UI.WebControls.PagedDataSource PagedData = new System.Web.UI.WebControls.PagedDataSource();
            PagedData.DataSource = data;
            PagedData.AllowPaging = true;
            PagedData.PageSize = 20;

            String _pageno;
            int _pageindex;
            // A missing, non-numeric or out-of-range PageNo falls back to page 1. For example,
            // with 45 rows there are 3 pages, so PageNo=7 shows page 1.
            if (Request.Params["PageNo"] != null)
            {
                _pageno = bcpublics.ReplaceString(Request.Params["PageNo"].ToString());
                if (bcpublics.IsNumeric(_pageno))
                {
                    if (Convert.ToInt32(_pageno) >= 1 && Convert.ToInt32(_pageno) <= PagedData.PageCount)
                    { _pageindex = Convert.ToInt32(_pageno); }
                    else { _pageindex = 1; }
                }
                else { _pageindex = 1; }
            }//是否为空
            else { _pageindex = 1; }

            // CurrentPageIndex is zero-based, while _pageindex and the URLs are one-based.
            PagedData.CurrentPageIndex = _pageindex - 1;
            // Start and end are one-based row numbers. With 45 rows, page 2 gives start 20*1+1 =
            // 21 and end 21-1+20 = 40. Page 3 gives start 41, and because it is the last page, end
            // is data.Count, which is 45.
            int _page_start = PagedData.PageSize * (_pageindex - 1) + 1;
            int _page_end;
            if (!PagedData.IsLastPage) { _page_end = _page_start - 1 + PagedData.PageSize; }
            else { _page_end = data.Count; }
            // The label is HTML showing the total count, the row range and the page count, and the
            // footer label repeats the same text.
            lbl_HeadPage.Text = "显示<font color=#FF3300>" + data.Count + "</font>条，第<font color=#FF3300>" + _page_start + "-" + _page_end + "</font>条，共<font color=#FF3300>" + PagedData.PageCount + "</font>页";
            lbl_FootPage.Text = "显示<font color=#FF3300>" + data.Count + "</font>条，第<font color=#FF3300>" + _page_start + "-" + _page_end + "</font>条，共<font color=#FF3300>" + PagedData.PageCount + "</font>页";
            txt_HeadPageNo.Text = _pageindex.ToString();
            txt_FootPageNo.Text = _pageindex.ToString();
            // First and Prev get URLs only when the current page is not the first page; on the
            // first page they are only greyed out.
            if (!PagedData.IsFirstPage)
            {
                // Every pager URL carries Trade so that the filter survives paging.
                hyl_HeadFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + _SearchTrade + "&PageNo=1";
                hyl_FootFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + _SearchTrade + "&PageNo=1";

                hyl_HeadPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + _SearchTrade + "&PageNo=" + Convert.ToString(_pageindex - 1);
                hyl_FootPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + _SearchTrade + "&PageNo=" + Convert.ToString(_pageindex - 1);
            }
            else
            {
                hyl_HeadFirst.ForeColor = System.Drawing.Color.Gray;
                hyl_FootFirst.ForeColor = System.Drawing.Color.Gray;
                hyl_HeadPrev.ForeColor = System.Drawing.Color.Gray;
                hyl_FootPrev.ForeColor = System.Drawing.Color.Gray;
            }
            // This mirrors the First/Prev logic: Next and Last link to _pageindex+1 and PageCount
            // unless this is the last page.
            if (!PagedData.IsLastPage)
            {
                hyl_HeadNext.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + _SearchTrade + "&PageNo=" + Convert.ToString(_pageindex + 1);
                hyl_FootNext.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + _SearchTrade + "&PageNo=" + Convert.ToString(_pageindex + 1);
                hyl_HeadLast.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + _SearchTrade + "&PageNo=" + PagedData.PageCount.ToString();
                hyl_FootLast.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + _SearchTrade + "&PageNo=" + PagedData.PageCount.ToString();
            }
            else
            {
                hyl_HeadNext.ForeColor = System.Drawing.Color.Gray;
                hyl_FootNext.ForeColor = System.Drawing.Color.Gray;
                hyl_HeadLast.ForeColor = System.Drawing.Color.Gray;
                hyl_FootLast.ForeColor = System.Drawing.Color.Gray;
            }

            // Binding the PagedDataSource means only the current page's rows reach
            // JobList_ItemDataBound.
            lit_JobList.DataSource = PagedData;
            lit_JobList.DataBind();
            data.Dispose();
        }

        #region 招聘职位
        /// <summary>
        /// Only Item and AlternatingItem rows carry a DataRowView, so header, footer and separator
        /// rows are skipped.
        /// </summary>
        protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");//工作地点
                Label lbl_MonthPay = (Label)e.Item.FindControl("lbl_MonthPay");//月薪
                Label lbl_CompanyProperty = (Label)e.Item.FindControl("lbl_CompanyProperty");//公司性质
                Label lbl_CompanyEmployee = (Label)e.Item.FindControl("lbl_CompanyEmployee");//公司规模
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");//学历要求
                Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");//招聘人数
                Label lbl_JobDesc = (Label)e.Item.FindControl("lbl_JobDesc");//职位描述

                //信息初始化
                String _Mid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                // Values are read by column position, with column 0 used as the id in the detail
                // link, so this mapping depends on the column order returned by Search_Job_Trade.
                String _Compid = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
                String _CompanyProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                String _CompanyEmployee = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                String _WorkPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                String _MonthPay = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                String _InterviewState = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                String _Degree5 = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                String _Mans = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                String _JobDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

                #region 工作地点

                // DBNull.Value.ToString() is an empty string, so this check treats a NULL column,
                // already turned into an empty string above, as absent.
                if (_WorkPlace != DBNull.Value.ToString())
                {
                    if (_WorkPlace.Length > 0)
                    {
                        // Only the first place before '|' is shown, split on '-' into two parts; a
                        // value without '-' leaves the label blank.
                        string[] _strWorkPlace = _WorkPlace.Split('|')[0].Split('-');
                        // For example, "12-34|56-78" passes "12" and "34" to System_Place_Read.
                        if (_strWorkPlace.Length > 1) lbl_WorkPlace.Text = bcsystems.System_Place_Read(_strWorkPlace[0], _strWorkPlace[1], "1");
                    }
                }

                #endregion

                #region 月薪
                // When InterviewState is "1", the negotiable text is shown whatever MonthPay
                // holds; otherwise Company_MonthPay formats the stored value.
                if (_InterviewState == "1") lbl_MonthPay.Text = "面议";
                else if (_MonthPay != DBNull.Value.ToString())
                {
                    lbl_MonthPay.Text = bcpublics.Company_MonthPay(_MonthPay);
                }
                #endregion

                #region 公司性质
                if (_CompanyProperty != DBNull.Value.ToString())
                {
                    // A "0" value leaves the label empty instead of looking it up.
                    if (_CompanyProperty != "0") lbl_CompanyProperty.Text = bcpublics.Company_Property(_CompanyProperty);
                }
                #endregion

                #region 公司规模
                if (_CompanyEmployee != DBNull.Value.ToString())
                {
                    // A "0" value leaves the label empty, just as for company property.
                    if (_CompanyEmployee != "0") lbl_CompanyEmployee.Text = bcpublics.Company_Employee(_CompanyEmployee);
                }
                #endregion

                #region 学历要求
                // Only "0" maps to the unrestricted text. Any other value, including an empty one
                // from NULL, goes to System_Degree_Read.
                if (_Degree5 == "0") lbl_Degree.Text = "不限";
                else lbl_Degree.Text = bcsystems.System_Degree_Read(_Degree5, "1");
                #endregion

                #region 招聘人数
                if (_Mans != DBNull.Value.ToString())
                {
                    // "0" shows the unspecified-count text; any other value is shown as stored.
                    if (_Mans == "0") lbl_Mans.Text = "若干";
                    else lbl_Mans.Text = _Mans.ToString();
                }
                #endregion

                #region 职位描述
                // Newlines and spaces are stripped before the length test, so the 110-character
                // cut counts the remaining characters.
                if (_JobDesc != DBNull.Value.ToString() && _JobDesc.Length > 0)
                {
                    _JobDesc = _JobDesc.Replace("\n", "");
                    _JobDesc = _JobDesc.Replace(" ", "");

                    // For text longer than 110 characters, for example 150, the first 110
                    // characters are HTML-encoded and a raw link to the job's static detail page
                    // is appended. The link is left unencoded so that it renders as markup.
                    if (_JobDesc.Length > 110) lbl_JobDesc.Text = HttpUtility.HtmlEncode(_JobDesc.Substring(0, 110)) + " <a href=../Html/JobDetail/" + _Mid +
                                             ".html target=_blank><u>更详细</u></a>...";
                    else lbl_JobDesc.Text = HttpUtility.HtmlEncode(_JobDesc);
                }
                #endregion
            }
        }

        #endregion
        #endregion

        #region 翻页
        /// <summary>
        /// Rebuilds the URL with the current Trade and the typed page number. Grid_data
        /// range-checks that number on the redirected GET, so invalid input lands on page 1.
        /// </summary>
        protected void btn_HeadGo_Click(object sender, EventArgs e)
        {
            string _SearchTrade = "0"; string _pageno;
            if (Request.Params["Trade"] != null && bcpublics.IsNumeric(Request.Params["Trade"].ToString())) _SearchTrade = bcpublics.ReplaceString(Request.Params["Trade"].ToString());
            _pageno = bcpublics.ReplaceString(txt_HeadPageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Trade=" + _SearchTrade + "&PageNo=" + _pageno.ToString());
        }//头部翻页

        /// <summary>
        /// Same as the header handler, but reads the footer page box.
        /// </summary>
        protected void btn_FootGo_Click(object sender, EventArgs e)
        {
            string _SearchTrade = "0"; string _pageno;
            if (Request.Params["Trade"] != null && bcpublics.IsNumeric(Request.Params["Trade"].ToString())) _SearchTrade = bcpublics.ReplaceString(Request.Params["Trade"].ToString());
            _pageno = bcpublics.ReplaceString(txt_FootPageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Trade=" + _SearchTrade + "&PageNo=" + _pageno.ToString());
        }//底部翻页
        #endregion
	}
}
