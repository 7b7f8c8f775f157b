/*
 * Builds the training section's home page for the site whose id is in the session. The page shows
 * new and enrolling training accounts, one featured video, recommended and latest downloads,
 * lessons and teachers, plus friend links. Page_Load redirects when the session Subid is missing
 * or not an integer. Otherwise, on the first GET, it runs param_Init, which can end the response
 * for a closed site, and then the nine list loaders. Each loader builds one query filtered by
 * pub_Subid, binds the resulting DataView to one DataList and disposes it. Video_ItemDataBound
 * formats each video row and depends on the column order in Train_Video_List.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Train
{
    public class Index : System.Web.UI.Page
    {
        #region 声明变量
        /// <summary>
        /// param_Init fills pub_WebName and pub_WebDomain on the first GET only; pub_Subid is set
        /// on every request that passes the session check.
        /// </summary>
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;

        //页面控件
        protected DataList lit_Friend;
        protected DataList lit_Video;
        protected DataList lit_Train_Commend;
        protected DataList lit_Train_New;
        protected DataList lit_Download_Commend;
        protected DataList lit_Lesson_Commend;
        protected DataList lit_Teacher_Commend;
        protected DataList lit_Lesson_New;
        protected DataList lit_Download_New;

        //声明类名
        Publics pub = new Publics();
        Database data = new Database();
        /// <summary>
        /// Besides being declared here, it is used by Video_ItemDataBound to build the location
        /// text from the area and city values.
        /// </summary>
        Systems sys = new Systems();
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            int map_SubidValue;
            // pub_Subid is spliced unquoted into every query below, so anything that does not
            // parse as an integer is redirected before any query runs; the redirect also ends the
            // request.
            if (Session["Subid"] == null || !int.TryParse(Session["Subid"].ToString(), out map_SubidValue))
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                // param_Init must run before the loaders, so that a closed site stops before any
                // list query is sent.
                if (!Page.IsPostBack)
                {
                    //页面基本信息
                    param_Init();

                    //获取新开通的培训班
                    Train_Account_New_List();

                    //获取网站友情链接
                    Website_FriendLink_List();

                    //获取培训简介视频
                    Train_Video_List();

                    //获取最新招生
                    Train_Account_Apply_List();

                    //获取培训资料推荐
                    Train_DownloadCommend_List();

                    //获取课程推荐
                    Train_LessonCommend_List();

                    //获取讲师推荐
                    Train_Teacher_List();

                    //获取最新课程
                    Train_LessonClass_List();

                    //获取最新资料
                    Train_DownloadClass_List();
                }
            }
        }

        private void param_Init()
        {
            //预定义变量
            Systems sys = new Systems();

            //获取系统参数
            System.Data.SqlClient.SqlDataReader pub_Reader = sys.System_Parameter_Title(pub_Subid);
            // With a null reader, the name and domain fields stay null and the page renders
            // anyway.
            if (pub_Reader != null)
            {
                //判断系统开关
                if (pub_Reader["WebState"].ToString() == "False")
                {
                    // The reader is closed before Response.End, because End stops execution and
                    // the later Close would never run.
                    Response.Write(pub_Reader["CloseInfo"].ToString());
                    pub_Reader.Close();
                    Response.End();
                }

                //读取基本参数
                pub_WebName = pub_Reader["WebName"].ToString();
                pub_WebDomain = pub_Reader["WebDomain"].ToString();

                pub_Reader.Close();
            }
        }

        #region 注册页面事件
        /// <summary>
        /// This is the only place Page_Load is attached to the Load event; removing it leaves the
        /// page empty.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //注册页面加载事件
            this.Load += new System.EventHandler(this.Page_Load);

            base.OnInit(e);
        }
        #endregion

        #region 加载最新开通的培训班
        /// <summary>
        /// Returns the 8 most recently updated accounts of this site with UserLevel above 0, with
        /// names cut to 25 characters.
        /// </summary>
        private void Train_Account_New_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;

            //执行查询，获取数据
            pub_Sql = "Select Top 8 Traid,Left(TrainName,25) As TrainName,UpdateDate " +
                      "From [bst_Train_Account] Where Subid=" + map_Subid + " And UserLevel>0 " +
                      "Order By UpdateDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Train_New.DataSource = pub_DataView;
            lit_Train_New.DataBind();
            // Binding has already created the items, so disposing the view here does not affect
            // the rendered list.
            pub_DataView.Dispose();
        }
        #endregion

        #region 访问绑定操作
        protected void Video_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            // Only data rows carry a DataItem, so header, footer and separator items skip this
            // block.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //预定义变量
                Label map_Property = (Label)e.Item.FindControl("lbl_Property");
                Label map_Locus = (Label)e.Item.FindControl("lbl_Locus");

                //绑定数据
                string par_Property = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                string par_Area = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string par_City = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

                map_Property.Text = pub.Train_Property(par_Property);

                // The third argument is passed as the fixed string "1" for every row.
                map_Locus.Text = sys.System_Place_Read(par_Area, par_City, "1");
            }
        }
        #endregion

        #region 加载网站友情链接
        private void Website_FriendLink_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;

            //执行查询，获取数据
            pub_Sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl " +
                      "From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + map_Subid + " " +
                      "Order By OrderNum Asc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Friend.DataSource = pub_DataView;
            lit_Friend.DataBind();
            pub_DataView.Dispose();
        }
        #endregion

        #region 获取最新招生
        /// <summary>
        /// Selects accounts whose UserSetting contains "11" anywhere and whose BeginDate..EndDate
        /// window, counted in whole days, includes today. With BeginDate yesterday and EndDate
        /// tomorrow the two diffs are 1 and -1, so the account is kept; with EndDate yesterday the
        /// second diff is 1 and it is dropped. The 5 newest go to lit_Train_Commend.
        /// </summary>
        private void Train_Account_Apply_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;

            //执行查询，获取数据
            pub_Sql = "Select Top 5 Traid,TrainName,UpdateDate " +
                      "From [bst_Train_Account] Where Subid=" + map_Subid + " And UserSetting Like '%11%' And DateDiff(d,BeginDate,Getdate())>=0 And DateDiff(d,EndDate,Getdate())<=0 " +
                      "Order By UpdateDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Train_Commend.DataSource = pub_DataView;
            lit_Train_Commend.DataBind();
            pub_DataView.Dispose();
        }
        #endregion

        #region 加载培训简介视频
        /// <summary>
        /// Returns at most one account with VideoFlag=2 whose days since VideoDate lie between 0
        /// and VideoDays. With VideoDate 3 days ago and VideoDays 7 the diff is 3, so the video
        /// shows; at 10 days ago it drops out. Among matches, the latest VideoDate wins. TrainDesc
        /// is cut to 50 characters.
        /// </summary>
        private void Train_Video_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;

            //执行查询，获取数据
            pub_Sql = "Select Top 1 Traid,TrainName,Property,LocusArea,LocusCity,Left(TrainDesc,50) As TrainDesc,VideoUrl,UpdateDate " +
                      "From [bst_Train_Account] Where Subid=" + map_Subid + " And VideoFlag=2 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,GetDate())<=VideoDays " +
                      "Order By VideoDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            // Video_ItemDataBound reads columns 2-4 of this Select by position, so Property,
            // LocusArea and LocusCity must stay in that order.
            lit_Video.DataSource = pub_DataView;
            lit_Video.DataBind();
            pub_DataView.Dispose();
        }
        #endregion

        #region 加载培训资料推荐
        /// <summary>
        /// Returns the 5 newest enabled, recommended downloads of this site's accounts; titles are
        /// not truncated here.
        /// </summary>
        private void Train_DownloadCommend_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;

            //执行查询，获取数据
            pub_Sql = "Select Top 5 d.Mid,d.Traid,d.Title,d.UpdateDate " +
                      "From [bst_Train_Download] As d Inner Join [bst_Train_Account] As a On d.Traid=a.Traid " +
                      "Where a.Subid=" + map_Subid + " And d.Flag=1 And d.Commend=1 " +
                      "Order By d.UpdateDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Download_Commend.DataSource = pub_DataView;
            lit_Download_Commend.DataBind();
            pub_DataView.Dispose();
        }
        #endregion

        #region 加载课程推荐
        /// <summary>
        /// Returns up to 10 enabled lessons with Comment=1 and a non-empty PictureUrl, so every
        /// item has a picture URL; names are cut to 10 characters.
        /// </summary>
        private void Train_LessonCommend_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;

            //执行查询，获取数据
            pub_Sql = "Select Top 10 l.Mid,l.Traid,Left(l.LessonName,10) As LessonName,l.PictureUrl,l.UpdateDate " +
                      "From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid " +
                      "Where a.Subid=" + map_Subid + " And l.Flag=1 And l.Comment=1 And l.PictureUrl<>'' " +
                      "Order By l.UpdateDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Lesson_Commend.DataSource = pub_DataView;
            lit_Lesson_Commend.DataBind();
            pub_DataView.Dispose();
        }
        #endregion

        #region 加载讲师推荐
        /// <summary>
        /// Returns at most two enabled teachers with Comment=1 and a non-empty PhotoUrl, newest
        /// first; Lessons and ResumeDesc are cut to 18 and 40 characters.
        /// </summary>
        private void Train_Teacher_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;

            //执行查询，获取数据
            pub_Sql = "Select Top 2 t.Mid,t.Traid,t.RealName,Left(t.Lessons,18) As Lessons,Left(t.ResumeDesc,40) As ResumeDesc,t.PhotoUrl,t.UpdateDate " +
                      "From [bst_Train_Teacher] As t Inner Join [bst_Train_Account] As a On t.Traid=a.Traid " +
                      "Where a.Subid=" + map_Subid + " And t.Flag=1 And t.Comment=1 And t.PhotoUrl<>'' " +
                      "Order By t.UpdateDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Teacher_Commend.DataSource = pub_DataView;
            lit_Teacher_Commend.DataBind();
            pub_DataView.Dispose();
        }
        #endregion

        #region 加载课程列表
        /// <summary>
        /// Returns the 20 newest enabled lessons across this site's accounts, with names cut to 15
        /// characters.
        /// </summary>
        private void Train_LessonClass_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;

            //执行查询，获取数据
            pub_Sql = "Select Top 20 l.Mid,l.Traid,Left(l.LessonName,15) As LessonName,l.UpdateDate " +
                      "From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid " +
                      "Where a.Subid=" + map_Subid + " And l.Flag=1 " +
                      "Order By l.UpdateDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Lesson_New.DataSource = pub_DataView;
            lit_Lesson_New.DataBind();
            pub_DataView.Dispose();
        }
        #endregion

        #region 加载资料列表
        /// <summary>
        /// Returns the 8 newest enabled downloads of this site's accounts, whatever their Commend
        /// flag.
        /// </summary>
        private void Train_DownloadClass_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;

            //执行查询，获取数据
            pub_Sql = "Select Top 8 d.Mid,d.Traid,d.Title,d.UpdateDate " +
                      "From [bst_Train_Download] As d Inner Join [bst_Train_Account] As a On d.Traid=a.Traid " +
                      "Where a.Subid=" + map_Subid + " And d.Flag=1 " +
                      "Order By d.UpdateDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Download_New.DataSource = pub_DataView;
            lit_Download_New.DataBind();
            pub_DataView.Dispose();
        }
        #endregion
    }
}
