/*
 * Lists people's videos for the current subsite, filtered by the PublishDate and Key query values
 * and shown twenty per page, next to up to four of the subsite's friend links. Page_Load checks
 * the session's Subid. On the first request it sets pub_Subid and then runs the title, friend-link
 * and search loaders in order. The search result is wrapped in a PagedDataSource whose page comes
 * from the PageNo query value. The pager links and btn_GoPage_Click both rebuild the same query
 * string and navigate with it, and Video_Person_ItemDataBound turns coded sex, degree and place
 * columns into text.
 */
namespace DranoVio.c_Video {
    using System;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;

    public class Person_Search : System.Web.UI.Page {
        
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;
        protected System.Web.UI.WebControls.DataList lit_Friend;
        protected System.Web.UI.WebControls.DataList lit_Video_Person;
        /// <summary>
        /// lbl_PageNo, txt_PageNo and the four pager links are filled by m_Load_Video_Person.
        /// </summary>
        protected System.Web.UI.WebControls.Label lbl_PageNo;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;

        DranoVio.Components.Publics PublicFunc = new DranoVio.Components.Publics();
        DranoVio.Components.Database DatabaseFunc = new DranoVio.Components.Database();
        DranoVio.Components.Systems SystemsFunc = new DranoVio.Components.Systems();
        DranoVio.Components.VideoDB VideoDBFunc = new DranoVio.Components.VideoDB();

        #region 页面初始化
        void Page_Load(object sender,EventArgs e) {
            if (Session["Subid"] == null) {
                Response.Redirect("../Index.aspx");
            } else {
                pub_Subid = Session["Subid"].ToString();
                if (!this.Page.IsPostBack) {
                    m_Parameter_Public();       //初始化参数
                    m_Load_Friend();            //查询当前所有视频专区的系统友情链接
                    m_Load_Video_Person();      //搜索有关个人视频
                }
            }
        }

        private void m_Parameter_Public() {
            DranoVio.Components.Systems SystemsFunc = new DranoVio.Components.Systems();
            SqlDataReader dr = SystemsFunc.System_Parameter_Title(pub_Subid);
            if (dr != null) {
                // A bool column reads as "False" when the subsite is closed. CloseInfo is then
                // written and Response.End stops the page, so the reader is closed before that.
                if (dr["WebState"].ToString() == "False") {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
                dr.Close();
            }
        }

        override protected void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 搜索视频
        /// <summary>
        /// 载入系统友情链接
        /// </summary>
        private void m_Load_Friend() {

            string prm_Subid = pub_Subid;
            // Only links with Flag=1, Classid 0 and Style 0 are taken, at most four, ordered by
            // OrderNum.
            string strSql = "Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] "
                + "Where Flag=1 And Classid=0 And Style=0 And Subid=" + prm_Subid + " Order By OrderNum Asc";
            DataView myDataSet = DatabaseFunc.ReaderDataView(strSql);
            this.lit_Friend.DataSource = myDataSet;
            this.lit_Friend.DataBind();
            myDataSet.Dispose();
        }

        /// <summary>
        /// 搜索有关个人视频
        /// </summary>
        private void m_Load_Video_Person() {

            /* 参数初始化 */
            string prm_Subid = pub_Subid;                   //子站ID
            // PublishDate falls back to "0" when it is absent or not numeric, and Key falls back
            // to an empty string when absent. Both pass through ReplaceString before use.
            string prm_PublishDate = "0";                   //发布日期
            string prm_KeyWords = "";                            //视频关键词
            if (Request.Params["PublishDate"] != null && PublicFunc.IsNumeric(Request.Params["PublishDate"].ToString())) {
                prm_PublishDate = PublicFunc.ReplaceString(Request.Params["PublishDate"].ToString());
            }
            if (Request.Params["Key"] != null) {
                prm_KeyWords = PublicFunc.ReplaceString(Request.Params["Key"].ToString());
            }

            /* 视频分配 */
            DataView myDataSet;
            // The view's Count is the total shown in lbl_PageNo, while pds exposes only one page
            // of it.
            myDataSet = VideoDBFunc.Video_Person_Search(prm_PublishDate, prm_KeyWords, prm_Subid);
            PagedDataSource pds = new PagedDataSource();            //分页设置
            pds.DataSource = myDataSet;
            pds.AllowPaging = true;
            pds.PageSize = 20;
            // PageNo is honoured only when it is numeric and within 1..PageCount; otherwise page 1
            // is shown. With 45 rows and PageSize 20, PageCount is 3, so PageNo=3 shows rows 41 to
            // 45 and PageNo=4 falls back to page 1. PageCount is read only after the source and
            // page size are set.
            int currentPage = 1;
            if (Request.Params["PageNo"] != null) {
                string prm_PageNo = PublicFunc.ReplaceString(Request.Params["PageNo"].ToString());
                if (PublicFunc.IsNumeric(prm_PageNo) && Convert.ToInt32(prm_PageNo) >= 1 && Convert.ToInt32(prm_PageNo) <= pds.PageCount) {
                    currentPage = Convert.ToInt32(prm_PageNo);
                }
            }
            // CurrentPageIndex is zero-based, hence the minus one.
            pds.CurrentPageIndex = currentPage - 1;
            // The counts are wrapped in font tags because the label's text goes into the page as
            // HTML.
            lbl_PageNo.Text = "共<font color=#ff0000>" + myDataSet.Count.ToString() + "</font>条 分<font color=#ff0000>" + pds.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + currentPage.ToString() + "</font>页";
            txt_PageNo.Text = currentPage.ToString();

            // On the first page, First and Prev get no NavigateUrl and are greyed; Next and Last
            // get the same treatment on the last page. Key is URL-encoded so spaces or & in
            // keywords survive the round trip.
            if (!pds.IsFirstPage) {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath
                    + "?PublishDate=" + prm_PublishDate + "&Key=" + Server.UrlEncode(prm_KeyWords) + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath
                    + "?PublishDate=" + prm_PublishDate + "&Key=" + Server.UrlEncode(prm_KeyWords) + "&PageNo=" + Convert.ToString(currentPage - 1);
            } else {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            if (!pds.IsLastPage) {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath
                    + "?PublishDate=" + prm_PublishDate + "&Key=" + Server.UrlEncode(prm_KeyWords) + "&PageNo=" + Convert.ToString(currentPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath
                    + "?PublishDate=" + prm_PublishDate + "&Key=" + Server.UrlEncode(prm_KeyWords) + "&PageNo=" + pds.PageCount.ToString();
            } else {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }

            // Binding the PagedDataSource instead of the view makes the DataList render only the
            // current page's rows.
            this.lit_Video_Person.DataSource = pds;
            this.lit_Video_Person.DataBind();
            myDataSet.Dispose();
        }

        /// <summary>
        /// 绑定专区视频信息
        /// </summary>
        protected void Video_Person_ItemDataBound(object sender, DataListItemEventArgs e) {
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem)) {
                Label lbl_SexNew = (Label)e.Item.FindControl("lbl_SexNew");
                Label lbl_DegreeNew = (Label)e.Item.FindControl("lbl_DegreeNew");
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                string str_Sex, str_Degree, str_WorkPlaceArea, str_WorkPlaceCity;
                // Positions 2 to 5 of Video_Person_Search's rows are read as sex, degree, work
                // area and work city, so they depend on that query's column order.
                str_Sex = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                str_Degree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                str_WorkPlaceArea = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                str_WorkPlaceCity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                lbl_SexNew.Text = PublicFunc.Person_Sex(str_Sex);
                lbl_DegreeNew.Text = SystemsFunc.System_Degree_Read(str_Degree, "1");
                // The place lookup runs only when neither the area nor the city text equals the
                // string form of DBNull. Null place columns leave the label as declared.
                if (str_WorkPlaceArea != System.DBNull.Value.ToString()
                    && str_WorkPlaceCity != System.DBNull.Value.ToString()) {
                    lbl_WorkPlace.Text = SystemsFunc.System_Place_Read(str_WorkPlaceArea, str_WorkPlaceCity, "1");
                }
            }
        }


        /// <summary>
        /// 重新搜索视频
        /// </summary>
        protected void btn_GoPage_Click(object sender, EventArgs e) {
            // The filters are re-read from the current URL rather than from controls, so the
            // redirect keeps the same search.
            string prm_PublishDate = "0";                   //发布日期
            string prm_KeyWords = "";                            //视频关键词
            if (Request.Params["PublishDate"] != null && PublicFunc.IsNumeric(Request.Params["PublishDate"].ToString())) {
                prm_PublishDate = PublicFunc.ReplaceString(Request.Params["PublishDate"].ToString());
            }
            if (Request.Params["Key"] != null) {
                prm_KeyWords = PublicFunc.ReplaceString(Request.Params["Key"].ToString());
            }
            // The typed page number is validated only after the redirect, by m_Load_Video_Person,
            // which falls back to page 1 for anything that is not numeric or is out of range.
            string prm_PageNo = PublicFunc.ReplaceString(txt_PageNo.Text.ToString());
            // The redirect turns the postback into a GET, so Page_Load's first-request branch runs
            // the search again with the new PageNo.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()
                    + "?PublishDate=" + prm_PublishDate + "&Key=" + Server.UrlEncode(prm_KeyWords) + "&PageNo=" + prm_PageNo.ToString());

        }
        #endregion
    }
}
