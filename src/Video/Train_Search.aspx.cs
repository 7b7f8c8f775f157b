/*
 * Searches videos by a publish-date value and a keyword, and shows the results in pages of 20 next
 * to the usual site-status check, recommended lessons and friend links. PageTrain_Load reads
 * PublishDate and Key from the request, passes them to DbVideo.Video_Train_Search, and falls back
 * to page 1 when PageNo is not a valid page. Every navigation link it builds carries both filters
 * forward. The go-to-page button reads the same filters, rebuilds the URL with the typed page
 * number and redirects, so the search and paging always run again on a fresh request.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Video
{
	/// <summary>
	/// Train_Search 的摘要说明。
	/// </summary>
	public class Train_Search : System.Web.UI.Page
	{
        Publics Bll = new Publics();
        Database Db = new Database();
        Systems Sys = new Systems();
        VideoDB DbVideo = new VideoDB();

        public string pub_WebName;
        public string pub_WebDomain;

        protected System.Web.UI.WebControls.DataList lit_Lesson_Commend;
        protected System.Web.UI.WebControls.DataList lit_Friend;
        protected System.Web.UI.WebControls.DataList lit_Video_Train;
        protected System.Web.UI.WebControls.Label lbl_PageNo;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // A closed site ends the response in PageBase, before the lessons, links or search
                // are queried.
                PageBase();
                PageLesson_Comment_Load();
                PageFriendLink_Load();

                PageTrain_Load();
             }
        }

        #region 页面初始化

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 注册页面事件
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 基础函数

        /// <summary>
        /// 系统全局变量
        /// </summary>
        private void PageBase()
        {
            int TitleID = 0;

            DranoVio.Components.Systems Sys = new DranoVio.Components.Systems();
            SqlDataReader SqlRow = Sys.System_Parameter_Title(TitleID.ToString());

            if (SqlRow != null)
            {
                if (SqlRow["WebState"].ToString() == "False")
                {
                    Response.Write(SqlRow["CloseInfo"].ToString());
                    SqlRow.Close();
                    Response.End();
                }

                pub_WebName   = SqlRow["WebName"].ToString();
                pub_WebDomain = SqlRow["WebDomain"].ToString();                

                SqlRow.Close();
            }
        }
        #endregion

	    #region 最新讲堂推荐

        /// <summary>
        /// 最新讲堂推荐
        /// </summary>
        private void PageLesson_Comment_Load()
        {
            string SqlStr;
            // Recommended lessons: Flag=1 and Comment=1, only for lessons with a matching training
            // account, newest 20, names cut to 15 characters.
            SqlStr = "Select Top 20 l.Mid,l.Traid,Left(l.LessonName,15) As LessonName,l.UpdateDate From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid " +
                     "Where l.Flag=1 And l.Comment=1 Order By l.UpdateDate Desc";

            DataView DvFriend = Db.ReaderDataView(SqlStr);

            lit_Lesson_Commend.DataSource = DvFriend;
            lit_Lesson_Commend.DataBind();

            DvFriend.Dispose();
        }

        #endregion

        #region 友情链接调用

        /// <summary>
        /// 友情链接调用
        /// </summary>
        private void PageFriendLink_Load()
        {
            string TrainUrl ;
            string SqlStr;

            TrainUrl = "0"; 

            // Subid is fixed to 0; at most four links in OrderNum order are shown.
            SqlStr = "Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + TrainUrl + " Order By OrderNum Asc";

            DataView DvFriend = Db.ReaderDataView(SqlStr);
            lit_Friend.DataSource = DvFriend;
            lit_Friend.DataBind();

            DvFriend.Dispose();
        }
        #endregion

	    #region 最新视频绑定

        /// <summary>
        /// 最新视频绑定
        /// </summary>
        private void PageTrain_Load()
        {
            // 类别ID
            string PropertyID,PublishDate,Key;
            // With no parameters, PublishDate stays "0", Key stays empty and category "0" is
            // always passed, so the search call always receives three strings.
            PropertyID         = "0";
            PublishDate        = "0";
            Key                = "";      

            // PublishDate is taken only when numeric and is otherwise left at "0". Key is accepted
            // in any form after Bll.ReplaceString.
            if (Request.Params["PublishDate"] != null && Bll.IsNumeric(Request.Params["PublishDate"].ToString())==true)
                PublishDate = Bll.ReplaceString(Request.Params["PublishDate"].ToString());

            if (Request.Params["Key"] != null)
                Key = Bll.ReplaceString(Request.Params["Key"].ToString());
            
            // 获得视频数
            DataView Dv;
            // Dv holds every match; Dv.Count below is the total shown in the summary, not the size
            // of one page.
            Dv = DbVideo.Video_Train_Search(PublishDate,Key,PropertyID);
            
            // 分页绑定
            PagedDataSource Source = new PagedDataSource();

            Source.DataSource = Dv;
            Source.AllowPaging = true;
            // PageCount depends on the result count and this page size, so both must be set before
            // the PageNo check reads it; 41 matches give 3 pages.
            Source.PageSize = 20;

            int CurPage = 1;
            string TmpPage;

            if (Request.Params["PageNo"] != null)
            {
                TmpPage = Bll.ReplaceString(Request.Params["PageNo"].ToString());
                
                // Only a numeric PageNo within 1..PageCount is used; an out-of-range or
                // non-numeric value shows page 1, and the page index below is zero-based.
                if (Bll.IsNumeric(TmpPage) == true && Convert.ToInt32(TmpPage) >= 1 && Convert.ToInt32(TmpPage) <= Source.PageCount)
                    CurPage = Convert.ToInt32(TmpPage);
            }

            Source.CurrentPageIndex = CurPage - 1;

            lbl_PageNo.Text = "共<font color=#ff0000>" + Dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + Source.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + CurPage.ToString() + "</font>页";
            txt_PageNo.Text = CurPage.ToString();

            if (Source.IsFirstPage == false)
            {
                // Key is URL-encoded so spaces or "&" in a keyword stay inside the Key value, for
                // example "a&b" becomes "a%26b"; PublishDate is already numeric. Without these two
                // values a page link would drop the search.
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + PublishDate + "&Key=" + Server.UrlEncode(Key) + "&PageNo=1";
                hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath + "?PublishDate=" + PublishDate + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + System.Convert.ToString(CurPage-1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray ;
                hyl_Prev.ForeColor  = System.Drawing.Color.Gray;
            }

            // On the last page Next and Last are greyed and get no URL; otherwise they lead to
            // CurPage+1 and PageCount with the same filters.
            if(Source.IsLastPage == false)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + PublishDate + "&Key=" + Server.UrlEncode(Key) + "&PageNo="+ System.Convert.ToString(CurPage+1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + PublishDate + "&Key=" + Server.UrlEncode(Key) + "&PageNo="+ Source.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray ;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }

            // Binding the PagedDataSource gives the DataList only the current page of matches.
            lit_Video_Train.DataSource = Source;
            lit_Video_Train.DataBind();

            Dv.Dispose();
        }

        protected void Video_Train_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label lbl_PropertyNew = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_PropertyNew");
                System.Web.UI.WebControls.Label lbl_LocusNew   = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_LocusNew");

                // Columns are read by position 2, 3 and 4, so this relies on Video_Train_Search
                // returning property, area and city in that order.
                string Property = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                string Area     = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string City     = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                
                lbl_PropertyNew.Text = Bll.Train_Property(Property);
                // The place name is looked up only when area and city are both non-empty, since
                // DBNull renders as an empty string.
                if (Area != System.DBNull.Value.ToString() && City != System.DBNull.Value.ToString()) lbl_LocusNew.Text = Sys.System_Place_Read(Area, City, "1");
            }
        }
        #endregion

        #region 转页

        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string PublishDate,Key,TmpPage;
            PublishDate        = "0";
            Key                = "";

            // The filters are read from the request the same way PageTrain_Load reads them, so the
            // redirect keeps the current search; PublishDate again stays "0" unless numeric.
            if (Request.Params["PublishDate"] != null && Bll.IsNumeric(Request.Params["PublishDate"].ToString())==true)
                PublishDate = Bll.ReplaceString(Request.Params["PublishDate"].ToString());

            if (Request.Params["Key"] != null)
                Key = Bll.ReplaceString(Request.Params["Key"].ToString());

            TmpPage = Bll.ReplaceString(txt_PageNo.Text.ToString());

            // The typed page is not range-checked here; PageTrain_Load validates it after the
            // redirect, and the keyword is URL-encoded as in the page links.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PublishDate=" + PublishDate + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + TmpPage.ToString());
        }
        #endregion
    }
}
