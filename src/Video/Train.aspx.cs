/*
 * Builds the video training home page on the first request: a site-status check, then four
 * separate DataList bindings for recommended lessons, friend links, a six-item featured video
 * strip and a ten-item recent video list. PageBase runs first because a closed site ends the
 * response before any list query runs. Each list method builds its SQL, gets a DataView from
 * Db.ReaderDataView, binds it and disposes it. Two ItemDataBound handlers then turn the raw
 * property and area/city codes of each row into display text through Bll and Sys.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Video
{
	/// <summary>
	/// Train 的摘要说明。
	/// </summary>
	public class Train : System.Web.UI.Page
	{
        Publics Bll = new Publics();
        Database Db = new Database();
        Systems Sys = new Systems();

        /// <summary>
        /// Site name and domain copied from the parameter row by PageBase; they stay null if no row
        /// is returned.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;

        protected System.Web.UI.WebControls.DataList lit_Lesson_Commend;
        protected System.Web.UI.WebControls.DataList lit_Friend;
        protected System.Web.UI.WebControls.DataList lit_Video_Train;
        protected System.Web.UI.WebControls.DataList lit_Video_TrainNew;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // PageBase must come first: on a closed site it ends the response, so the later
                // queries never run.
                PageBase();
                PageLesson_Comment_Load();
                PageFriendLink_Load();

                PageTrain_Load();
                PageTrainNew_Load();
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
            // Parameter row 0 supplies the site-wide settings and is passed as the string "0".
            int TitleID = 0;

            DranoVio.Components.Systems Sys = new DranoVio.Components.Systems();
            SqlDataReader SqlRow = Sys.System_Parameter_Title(TitleID.ToString());

            if (SqlRow != null)
            {
                // WebState is compared as text, so a closed site reads "False"; the close message
                // is written as is, the reader is closed, and Response.End stops the page so
                // nothing below runs.
                if (SqlRow["WebState"].ToString() == "False")
                {
                    Response.Write(SqlRow["CloseInfo"].ToString());
                    SqlRow.Close();
                    Response.End();
                }

                pub_WebName = SqlRow["WebName"].ToString();
                pub_WebDomain = SqlRow["WebDomain"].ToString();                

                // The reader is closed here, after all needed columns have been copied out.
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
            // The inner join keeps only lessons whose Traid has a row in bst_Train_Account; Flag=1
            // and Comment=1 pick the recommended ones, newest 20 by UpdateDate, with names cut to
            // 15 characters in SQL.
            SqlStr = "Select Top 20 l.Mid,l.Traid,Left(l.LessonName,15) As LessonName,l.UpdateDate From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid " +
                     "Where l.Flag=1 And l.Comment=1 Order By l.UpdateDate Desc";

            DataView DvFriend = Db.ReaderDataView(SqlStr);

            lit_Lesson_Commend.DataSource = DvFriend;
            lit_Lesson_Commend.DataBind();

            // DataBind has already built the list items, so the view can be disposed right after
            // binding.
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

            // Subid is fixed to 0, so this shows at most the four links with the lowest OrderNum
            // among those with Flag=1, Classid=0 and Style=0, with names cut to 12 characters.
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
            string SqlStr;

            // The ItemDataBound handler reads Property, LocusArea and LocusCity by position 2, 3
            // and 4, so the column order must stay. The DateDiff pair keeps a video only while
            // today falls between VideoDate and VideoDate plus VideoDays: published 10 days ago
            // with VideoDays 30 gives 10, inside 0..30, so it is shown; a future VideoDate gives a
            // negative count and is left out.
            SqlStr = "Select Top 6 Traid,Left(TrainName,11) As TrainName,Property,LocusArea,LocusCity,VideoUrl,VideoPhotoUrl,VideoDate " +
                     "From [bst_Train_Account] Where VideoFlag=2 And VideoPhotoUrl<>'' And VideoState<>3 " +
                     "And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays " +
                     "Order By VideoDate Desc";

            DataView DvVideo = Db.ReaderDataView(SqlStr);
            lit_Video_Train.DataSource = DvVideo;
            lit_Video_Train.DataBind();

            DvVideo.Dispose();
        }

        protected void Video_Train_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            // Only normal and alternating items carry a data row, so header, footer and separator
            // items are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label lbl_Property = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Property");
                System.Web.UI.WebControls.Label lbl_TrainLocus = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_TrainLocus");

                string Property = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                string Area     = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string City     = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                
                lbl_Property.Text = Bll.Train_Property(Property);
                // Property text longer than 8 characters keeps only its first 8, so a 10-character
                // name loses its last 2.
                if (lbl_Property.Text.Length>8) lbl_Property.Text = lbl_Property.Text.Substring(0,8).ToString();

                // DBNull.Value.ToString() is an empty string, so the place name is looked up only
                // when both area and city are non-empty; otherwise the label keeps its markup
                // text.
                if (Area != System.DBNull.Value.ToString() && City != System.DBNull.Value.ToString())
                {
                    lbl_TrainLocus.Text = Sys.System_Place_Read(Area, City, "1");
                    if (lbl_TrainLocus.Text.Length>8) lbl_TrainLocus.Text = lbl_TrainLocus.Text.Substring(0,8).ToString();		
                }
            }
        }
        #endregion

        #region 新手上路视频绑定

        /// <summary>
        /// 新手上路视频绑定
        /// </summary>
        private void PageTrainNew_Load()
        {
            string SqlStr;

            // Uses the same validity window and column order as PageTrain_Load, but any non-zero
            // VideoFlag qualifies, no photo is needed, up to 10 rows come back and names keep 20
            // characters.
            SqlStr = "Select Top 10 Traid,Left(TrainName,20) As TrainName,Property,LocusArea,LocusCity,VideoUrl,VideoPhotoUrl,VideoDate " +
                     "From [bst_Train_Account] Where VideoFlag<>0 And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays " +
                     "Order By VideoDate Desc";

            DataView DvVideo = Db.ReaderDataView(SqlStr);
            lit_Video_TrainNew.DataSource = DvVideo;
            lit_Video_TrainNew.DataBind();

            DvVideo.Dispose();
        }

        protected void Video_TrainNew_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label lbl_PropertyNew = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_PropertyNew");
                System.Web.UI.WebControls.Label lbl_LocusNew   = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_LocusNew");

                string Property = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                string Area     = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string City     = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                
                // Unlike the featured strip, neither label here is shortened.
                lbl_PropertyNew.Text = Bll.Train_Property(Property);

                if (Area != System.DBNull.Value.ToString() && City != System.DBNull.Value.ToString())
                    lbl_LocusNew.Text = Sys.System_Place_Read(Area,City,"1");
            }
        }
        #endregion
    }
}
