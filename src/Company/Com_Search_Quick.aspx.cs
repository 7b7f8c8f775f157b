/*
 * Shows a signed-in company user a paged list of résumés from a quick search, with the filters
 * taken from the query string. On the first GET, Page_Load reads the site parameters and ends the
 * response if the site is closed. It then checks the company session and service rights, queries
 * CompanyDB, pages the DataView at 30 rows and binds it to the DataList. ResumeList_ItemDataBound
 * turns each bound row's codes into display text and icons. The two Go buttons post back and
 * redirect to a fresh GET with the same filters, because the list is built only when the request
 * is not a postback.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.Company
{
    public class Com_Search_Quick : System.Web.UI.Page
    {
        #region 控件声明
        protected System.Web.UI.WebControls.Label lbl_HeadPage;
        protected System.Web.UI.WebControls.HyperLink hyl_HeadFirst, hyl_HeadPrev, hyl_HeadNext, hyl_HeadLast;
        protected System.Web.UI.WebControls.TextBox txt_HeadPageNo;
        protected System.Web.UI.WebControls.Button btn_HeadGo;
        protected System.Web.UI.WebControls.DataList lit_ResumeList;
        protected System.Web.UI.WebControls.Label lbl_FootPage;
        protected System.Web.UI.WebControls.HyperLink hyl_FootFirst, hyl_FootPrev, hyl_FootNext, hyl_FootLast;
        protected System.Web.UI.WebControls.TextBox txt_FootPageNo;
        protected System.Web.UI.WebControls.Button btn_FootGo;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
        /// <summary>
        /// Filled by System_Parameter_Read from parameter row 0 and public so the page markup can
        /// read them; they stay null when the reader comes back null.
        /// </summary>
        public string pub_WebName, pub_WebDomain;
        #endregion
        //调用公共函数
        DranoVio.Components.Publics Bll_Publ = new DranoVio.Components.Publics();
        DranoVio.Components.Database Bll_Data = new DranoVio.Components.Database();
        DranoVio.Components.Systems Bll_Syst = new DranoVio.Components.Systems();
        DranoVio.Components.CompanyDB Bll_Comp = new DranoVio.Components.CompanyDB();

        #region 页面加载
        /// <summary>
        /// The order matters: a closed site ends the response before any session check, and the
        /// session and service checks redirect away before the search query runs. Postbacks skip
        /// all three, so the Go button handlers see an unbound list and must redirect.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (this.Page.IsPostBack == false)
            {
                //读取系统参数
                System_Parameter_Read();
                //判断企业服务开始日期和结束日期
                Comp_Service_Time();
                //按查询条件显示简历列表
                Search_List_Show();
            }
        }
        #endregion

        #region 初始化
        /// <summary>
        /// InitializeComponent runs before base.OnInit so Page_Load is attached to Load before the
        /// page raises that event.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        // ***************************************** 自定义函数 ***************************************** //

        #region 判断企业服务开始日期和结束日期
        private void Comp_Service_Time()
        {
            // All four session values must be present; if any is missing, the user goes to the
            // login page with the current path as the return address, and Response.Redirect stops
            // this request there.
            if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null) Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string stSetting = Session["comSetting"].ToString();
            string stTerm = Session["comTerm"].ToString();
            // Access needs the setting string to contain the substring "11" anywhere and the term
            // to be anything other than "0"; failing either sends the user to the shared error
            // page with Param=2911.
            if (stSetting.IndexOf("11") < 0 || stTerm == "0") Response.Redirect("../Public/Error.aspx?Param=2911&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
        }
        #endregion

        #region 读取系统参数
        private void System_Parameter_Read()
        {
            int stNo = 0;
            DranoVio.Components.Systems Bll_Para = new DranoVio.Components.Systems();
            // Parameter row 0 is requested as the string "0"; a null reader leaves both site
            // fields unset and the page carries on.
            SqlDataReader Read = Bll_Para.System_Parameter_Title(stNo.ToString());
            if (Read != null)
            {
                //关闭功能
                if (Read["WebState"].ToString() == "False")
                {
                    // The closing message is written as raw response text. The reader is closed
                    // before Response.End because no code after End runs for this request.
                    Response.Write(Read["CloseInfo"].ToString());
                    Read.Close();
                    Response.End();
                }
                //网站名称
                this.pub_WebName = Read["WebName"].ToString();
                //网站域名
                this.pub_WebDomain = Read["WebDomain"].ToString();
                Read.Close();
            }
        }
        #endregion

        #region 按查询条件显示简历列表
        private void Search_List_Show()
        {
            // Defaults used when a parameter is absent: text filters empty, numeric filters "0".
            string stColumn = "0";
            string stComid;
            string stWorkPlace = "", stJobType = "";
            string stTrade = "0", stPublishDate = "0", stKey = "";
            //读取URL参数
            if (base.Request.Params["JobType"] != null) stJobType = Bll_Publ.ReplaceString(base.Request.Params["JobType"].ToString());
            if (base.Request.Params["WorkPlace"] != null) stWorkPlace = Bll_Publ.ReplaceString(base.Request.Params["WorkPlace"].ToString());
            // Trade and PublishDate are taken only when Bll_Publ.IsNumeric accepts them; otherwise
            // they keep "0". They are therefore added to links below without URL encoding.
            if (base.Request.Params["Trade"] != null && Bll_Publ.IsNumeric(base.Request.Params["Trade"].ToString())) stTrade = Bll_Publ.ReplaceString(base.Request.Params["Trade"].ToString());
            if (base.Request.Params["PublishDate"] != null && Bll_Publ.IsNumeric(base.Request.Params["PublishDate"].ToString())) stPublishDate = Bll_Publ.ReplaceString(base.Request.Params["PublishDate"].ToString());
            if (base.Request.Params["Key"] != null) stKey = Bll_Publ.ReplaceString(base.Request.Params["Key"].ToString());
            // This redirect sends the return address Search.aspx, not this page's own path.
            if (Session["Comid"] == null || Session["comUsername"] == null) base.Response.Redirect("Login.aspx?PrevUrl=Search.aspx");
            stComid = Session["Comid"].ToString();
            //按查询条件读取简历列表
            DataView mList = Bll_Comp.Search_Resume_Quick(stComid, stJobType, stWorkPlace, stTrade, stPublishDate, stKey, stColumn);
            PagedDataSource moList = new PagedDataSource();
            moList.DataSource = mList;
            moList.AllowPaging = true;
            // With 30 rows per page, 65 matching résumés give PageCount 3.
            moList.PageSize = 30;
            int ii;
            string stPageNo;
            if (base.Request.Params["PageNo"] != null)
            {
                stPageNo = Bll_Publ.ReplaceString(base.Request.Params["PageNo"].ToString());
                if (Bll_Publ.IsNumeric(stPageNo))
                {
                    // Any page number that is missing, not numeric, below 1 or above PageCount
                    // falls back to page 1. For example, PageNo=9 with 3 pages shows page 1.
                    if (System.Convert.ToInt32(stPageNo) >= 1 && System.Convert.ToInt32(stPageNo) <= moList.PageCount)
                        ii = System.Convert.ToInt32(stPageNo);
                    else
                        ii = 1;
                }
                else
                    ii = 1;
            }
            else
                ii = 1;
            moList.CurrentPageIndex = ii - 1;
            // stBegin is the 1-based number of the first row shown. With 65 rows, page 2 gives 31
            // to 60, and the last page 3 gives 61 to 65 because stEnd is then taken from the total
            // count instead of a full page.
            int stBegin = moList.PageSize * (ii - 1) + 1;
            int stEnd;
            if (moList.IsLastPage == false)
                stEnd = stBegin - 1 + moList.PageSize;
            else
                stEnd = mList.Count;
            // The header and footer get the same HTML summary: total rows, the row range shown and
            // the page count.
            lbl_HeadPage.Text = "显示<font color=#FF3300>" + mList.Count.ToString() + "</font>条，第<font color=#FF3300>" + stBegin.ToString() + "-" + stEnd.ToString() + "</font>条，共<font color=#FF3300>" + moList.PageCount.ToString() + "</font>页";
            lbl_FootPage.Text = "显示<font color=#FF3300>" + mList.Count.ToString() + "</font>条，第<font color=#FF3300>" + stBegin.ToString() + "-" + stEnd.ToString() + "</font>条，共<font color=#FF3300>" + moList.PageCount.ToString() + "</font>页";
            // The page boxes show the page actually displayed, which after the fallback may differ
            // from the requested PageNo.
            txt_HeadPageNo.Text = ii.ToString();
            txt_FootPageNo.Text = ii.ToString();
            // From here the text filters are only written into links, so they are encoded once.
            stJobType = Server.UrlEncode(stJobType);
            stWorkPlace = Server.UrlEncode(stWorkPlace);
            stKey = Server.UrlEncode(stKey);
            if (moList.IsFirstPage == false)
            {
                // The filters are added back into every navigation URL so that the search stays
                // the same across pages.
                hyl_HeadFirst.NavigateUrl = base.Request.CurrentExecutionFilePath + "?JobType=" + stJobType + "&WorkPlace=" + stWorkPlace + "&Trade=" + stTrade + "&PublishDate=" + stPublishDate + "&Key=" + stKey + "&PageNo=1";
                hyl_FootFirst.NavigateUrl = base.Request.CurrentExecutionFilePath + "?JobType=" + stJobType + "&WorkPlace=" + stWorkPlace + "&Trade=" + stTrade + "&PublishDate=" + stPublishDate + "&Key=" + stKey + "&PageNo=1";
                hyl_HeadPrev.NavigateUrl = base.Request.CurrentExecutionFilePath + "?JobType=" + stJobType + "&WorkPlace=" + stWorkPlace + "&Trade=" + stTrade + "&PublishDate=" + stPublishDate + "&Key=" + stKey + "&PageNo=" + System.Convert.ToString(ii - 1);
                hyl_FootPrev.NavigateUrl = base.Request.CurrentExecutionFilePath + "?JobType=" + stJobType + "&WorkPlace=" + stWorkPlace + "&Trade=" + stTrade + "&PublishDate=" + stPublishDate + "&Key=" + stKey + "&PageNo=" + System.Convert.ToString(ii - 1);
            }
            else
            {
                // On the first page, First and Prev get no NavigateUrl and are only greyed out.
                hyl_HeadFirst.ForeColor = Color.Gray;
                hyl_FootFirst.ForeColor = Color.Gray;
                hyl_HeadPrev.ForeColor = Color.Gray;
                hyl_FootPrev.ForeColor = Color.Gray;
            }
            if (moList.IsLastPage == false)
            {
                // Next goes to ii+1 and Last to PageCount; both are set only when this is not the
                // last page, so they never point past the end.
                hyl_HeadNext.NavigateUrl = base.Request.CurrentExecutionFilePath + "?JobType=" + stJobType + "&WorkPlace=" + stWorkPlace + "&Trade=" + stTrade + "&PublishDate=" + stPublishDate + "&Key=" + stKey + "&PageNo=" + System.Convert.ToString(ii + 1);
                hyl_FootNext.NavigateUrl = base.Request.CurrentExecutionFilePath + "?JobType=" + stJobType + "&WorkPlace=" + stWorkPlace + "&Trade=" + stTrade + "&PublishDate=" + stPublishDate + "&Key=" + stKey + "&PageNo=" + System.Convert.ToString(ii + 1);
                hyl_HeadLast.NavigateUrl = base.Request.CurrentExecutionFilePath + "?JobType=" + stJobType + "&WorkPlace=" + stWorkPlace + "&Trade=" + stTrade + "&PublishDate=" + stPublishDate + "&Key=" + stKey + "&PageNo=" + moList.PageCount.ToString();
                hyl_FootLast.NavigateUrl = base.Request.CurrentExecutionFilePath + "?JobType=" + stJobType + "&WorkPlace=" + stWorkPlace + "&Trade=" + stTrade + "&PublishDate=" + stPublishDate + "&Key=" + stKey + "&PageNo=" + moList.PageCount.ToString();
            }
            else
            {
                hyl_HeadNext.ForeColor = Color.Gray;
                hyl_FootNext.ForeColor = Color.Gray;
                hyl_HeadLast.ForeColor = Color.Gray;
                hyl_FootLast.ForeColor = Color.Gray;
            }
            // The DataList binds the PagedDataSource, so only the current page's rows become items
            // and ResumeList_ItemDataBound fires for each one.
            lit_ResumeList.DataSource = moList;
            lit_ResumeList.DataBind();
            // The view is disposed only after DataBind has created the items.
            mList.Dispose();
        }
        #endregion

        #region 列表绑定
        /// <summary>
        /// Wired to the DataList's ItemDataBound event from the markup, which the Handles-free
        /// signature and protected access allow.
        /// </summary>
        protected void ResumeList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Only data rows have a DataRowView; header, footer and separator items skip all of
            // this.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //获取照片、视频简历、性别、学历、目前职位、求职区域、工作年限标签
                Label lbl_Photo = (Label)e.Item.FindControl("lbl_Photo");
                Label lbl_Video = (Label)e.Item.FindControl("lbl_Video");
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                Label lbl_CurrentJob = (Label)e.Item.FindControl("lbl_CurrentJob");
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                Label lbl_WorkYears = (Label)e.Item.FindControl("lbl_WorkYears");
                //获取性别、学历、目前职位、求职区域、工作年限
                string stSex = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string stDegree = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string stJobOneBig = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string stJobOneSmall = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string stPlaceBig = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string stPlaceSmall = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string stWorkYears = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string stPhoto = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string stPhotoPass = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string stVideo = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string stVideoDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string stVideoDays = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();

                //显示照片、视频简历
                if (stPhotoPass == "1" && stPhoto.Length > 0) lbl_Photo.Text = "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 alt=照片 align=absmiddle>";
                // The video icon appears when the video value is not "0" and today lies inside the
                // window from the video date to that date plus the day count, both ends included.
                // A start on day D with 10 days shows the icon from D to D+10. The date and day
                // values must convert, or the bind throws.
                if (stVideo != "0")
                    if (System.Convert.ToDateTime(stVideoDate) <= System.DateTime.Now.Date)
                        if (System.Convert.ToDateTime(stVideoDate).AddDays(System.Convert.ToInt32(stVideoDays)) >= System.DateTime.Now.Date)
                            lbl_Video.Text = "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 alt=视频简历 align=absmiddle>";
                //性别、学历、目前职位、求职区域、工作年限
                lbl_Sex.Text = Bll_Publ.Person_Sex(stSex);
                lbl_Degree.Text = Bll_Syst.System_Degree_Read(stDegree, "1");
                lbl_CurrentJob.Text = Bll_Syst.System_JobType_Read(stJobOneBig, stJobOneSmall, "1");
                lbl_WorkPlace.Text = Bll_Syst.System_Place_Read(stPlaceBig, stPlaceSmall, "1");
                lbl_WorkYears.Text = Bll_Publ.Public_WorkYears(stWorkYears);
            }
        }
        #endregion

        #region 点击链接跳转
        /// <summary>
        /// Builds the same search URL from the current query filters plus the typed page number.
        /// The redirect yields a non-postback request, so Search_List_Show rebuilds the list and
        /// applies its range check, falling back to page 1 for bad input.
        /// </summary>
        protected void btn_HeadGo_Click(object sender, System.EventArgs e)
        {
            //读取URL参数
            string stPageNo;
            string stWorkPlace = "", stJobType = "";
            string stTrade = "0", stPublishDate = "0", stKey = "";
            if (base.Request.Params["JobType"] != null) stJobType = Bll_Publ.ReplaceString(base.Request.Params["JobType"].ToString());
            if (base.Request.Params["WorkPlace"] != null) stWorkPlace = Bll_Publ.ReplaceString(base.Request.Params["WorkPlace"].ToString());
            if (base.Request.Params["Trade"] != null && Bll_Publ.IsNumeric(base.Request.Params["Trade"].ToString())) stTrade = Bll_Publ.ReplaceString(base.Request.Params["Trade"].ToString());
            if (base.Request.Params["PublishDate"] != null && Bll_Publ.IsNumeric(base.Request.Params["PublishDate"].ToString())) stPublishDate = Bll_Publ.ReplaceString(base.Request.Params["PublishDate"].ToString());
            if (base.Request.Params["Key"] != null) stKey = Bll_Publ.ReplaceString(base.Request.Params["Key"].ToString());
            stPageNo = Bll_Publ.ReplaceString(txt_HeadPageNo.Text.ToString());
            // The typed page number is URL-encoded as well, since it comes straight from the text
            // box.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?JobType=" + Server.UrlEncode(stJobType) + "&WorkPlace=" + Server.UrlEncode(stWorkPlace) + "&Trade=" + stTrade + "&PublishDate=" + stPublishDate + "&Key=" + Server.UrlEncode(stKey) + "&PageNo=" + Server.UrlEncode(stPageNo.ToString()));
        }
        /// <summary>
        /// Same as btn_HeadGo_Click except that the page number is read from the footer text box.
        /// </summary>
        protected void btn_FootGo_Click(object sender, System.EventArgs e)
        {
            //读取URL参数
            string stPageNo;
            string stWorkPlace = "", stJobType = "";
            string stTrade = "0", stPublishDate = "0", stKey = "";
            if (base.Request.Params["JobType"] != null) stJobType = Bll_Publ.ReplaceString(base.Request.Params["JobType"].ToString());
            if (base.Request.Params["WorkPlace"] != null) stWorkPlace = Bll_Publ.ReplaceString(base.Request.Params["WorkPlace"].ToString());
            if (base.Request.Params["Trade"] != null && Bll_Publ.IsNumeric(base.Request.Params["Trade"].ToString())) stTrade = Bll_Publ.ReplaceString(base.Request.Params["Trade"].ToString());
            if (base.Request.Params["PublishDate"] != null && Bll_Publ.IsNumeric(base.Request.Params["PublishDate"].ToString())) stPublishDate = Bll_Publ.ReplaceString(base.Request.Params["PublishDate"].ToString());
            if (base.Request.Params["Key"] != null) stKey = Bll_Publ.ReplaceString(base.Request.Params["Key"].ToString());
            stPageNo = Bll_Publ.ReplaceString(txt_FootPageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?JobType=" + Server.UrlEncode(stJobType) + "&WorkPlace=" + Server.UrlEncode(stWorkPlace) + "&Trade=" + stTrade + "&PublishDate=" + stPublishDate + "&Key=" + Server.UrlEncode(stKey) + "&PageNo=" + Server.UrlEncode(stPageNo.ToString()));
        }
        #endregion
    }
}
