/*
 * Builds a public page of training teachers for the sub-site in Session["Subid"], redirecting to
 * the index without it. On first display it checks whether the site is closed, then binds four
 * DataLists, each from a query limited to the sub-site. The lists show recommended lessons, friend
 * links, recommended teachers with photos and the newest teachers. Lessons and teachers are joined
 * to bst_Train_Account so that a.Subid selects the sub-site, and long text columns are cut with
 * Left in SQL. Postbacks rebind nothing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using DranoVio.Components;

namespace DranoVio.c_Train
{
    /// <summary>
    /// 类名：Teacher
    /// 主要用于：培训机构教师管理
    /// </summary>
    public class Teacher : System.Web.UI.Page
    {
        /// <summary>
        /// 调用当前站点数据
        /// </summary>
        public string pub_WebName;
        /// <summary>
        /// Sub-site id from session, placed into every query below as it is.
        /// </summary>
        public string pub_Subid;
        public string pub_WebDomain;

        /// <summary>
        /// 调用自定义类对象
        /// </summary>
        Publics bll = new Publics();
        Database doSql = new Database();
        Systems doSys = new Systems();
        TrainDB doTrain = new TrainDB();

        /// <summary>
        /// 定义配置文件HTML序列
        /// </summary>
        protected System.Web.UI.WebControls.DataList lit_Lesson_Commend;
        protected System.Web.UI.WebControls.DataList lit_Friend;
        protected System.Web.UI.WebControls.DataList lit_TeacherList;
        protected System.Web.UI.WebControls.DataList lit_Teacher_Commend;


        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // 初始化 Web 窗体设计器所必需的
            //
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


        /// <summary>
        /// 页面首次载入获取格式模板
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if(Session["Subid"] == null)
            {
                // Without a sub-site nothing can be filtered, so the visitor goes back to the
                // index.
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();

                if (!Page.IsPostBack)
                {
                    Load_TitleDataSource();
                    BindDataList1_dataSource();
                    Load_LinkerDataSource();
                    Load_DataList();
                    Load_TeacherList();
                }
            }
        }

        /// <summary>
        /// 初始化调用网站名称，域名
        /// </summary>
        private void Load_TitleDataSource()
        {
            Systems sys = new Systems();
            SqlDataReader mdr = sys.System_Parameter_Title(pub_Subid);
            if (mdr != null)
            {
                // A WebState that prints "False" marks the site closed: CloseInfo is written, and
                // Response.End stops the page before any list is bound.
                if(mdr["WebState"].ToString()=="False")
                {
                    Response.Write(mdr["CloseInfo"].ToString());
                    mdr.Close();
                    Response.End();
                }

                pub_WebName = mdr["WebName"].ToString();
                pub_WebDomain = mdr["WebDomain"].ToString();
                mdr.Close();
            }
        }

        /// <summary>
        /// 本站推荐课程数据绑定
        /// </summary>
        private void BindDataList1_dataSource()
        {
            string str_Sql;
            string strSubid = pub_Subid;
            // Up to 20 lessons with Flag=1 and Comment=1, newest update first, with names cut to
            // 15 characters.
            str_Sql = "Select Top 20 l.Mid,l.Traid,Left(l.LessonName,15) As LessonName,";
            str_Sql = str_Sql + "l.UpdateDate From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid ";
            str_Sql = str_Sql + "Where a.Subid=" + strSubid + " And l.Flag=1 And l.Comment=1 Order By l.UpdateDate Desc";

            DataView mdr = doSql.ReaderDataView(str_Sql);
            lit_Lesson_Commend.DataSource = mdr;
            lit_Lesson_Commend.DataBind();
            mdr.Dispose();
        }

        /// <summary>
        /// 最新的友情链接数据绑定
        /// </summary>
        private void Load_LinkerDataSource()
        {
            string str_Sql;
            string strSubid = pub_Subid;
            // Five friend links of Classid 0 and Style 0, with names cut to 12 characters, in
            // OrderNum order. This table carries its own Subid, so no join is needed.
            str_Sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] ";
            str_Sql = str_Sql + "Where Flag=1 And Classid=0 And Style=0 And Subid=" + strSubid + " Order By OrderNum Asc";

            DataView mdr = doSql.ReaderDataView(str_Sql);
            lit_Friend.DataSource = mdr;
            lit_Friend.DataBind();
            mdr.Dispose();
        }
        /// <summary>
        /// 本站推荐教师数据绑定
        /// </summary>
        private void Load_DataList()
        {
            string str_Sql;
            string strSubid = pub_Subid;
            str_Sql = "Select Top 4 t.Mid,t.Traid,t.RealName,Left(t.Lessons,18) As Lessons,Left(t.ResumeDesc,40) As ResumeDesc,";
            str_Sql = str_Sql + "t.PhotoUrl,t.UpdateDate From [bst_Train_Teacher] As t Inner Join [bst_Train_Account] As a On t.Traid=a.Traid ";
            // PhotoUrl<>'' keeps only recommended teachers that have a photo, at most four.
            str_Sql = str_Sql + "Where a.Subid=" + strSubid + " And t.Flag=1 And t.Comment=1 And t.PhotoUrl<>'' Order By t.UpdateDate Desc";

            DataView mdr = doSql.ReaderDataView(str_Sql);
            lit_Teacher_Commend.DataSource = mdr;
            lit_Teacher_Commend.DataBind();
            mdr.Dispose();
        }

        /// <summary>
        /// 本站教师数据绑定
        /// </summary>
        void Load_TeacherList()
        {
            string str_Sql;
            string strSubid = pub_Subid;
            // The ten newest active teachers, with the organisation's TrainName taken from the
            // joined account row.
            str_Sql = "Select Top 10 t.Mid,t.Traid,a.TrainName,t.RealName,Left(t.Lessons,25) As Lessons,";
            str_Sql = str_Sql + "t.UpdateDate From [bst_Train_Teacher] As t Inner Join [bst_Train_Account] As a On t.Traid=a.Traid ";
            str_Sql = str_Sql + "Where a.Subid=" + strSubid + " And t.Flag=1 Order By t.UpdateDate Desc";

            DataView mdr = doSql.ReaderDataView(str_Sql);
            lit_TeacherList.DataSource = mdr;
            lit_TeacherList.DataBind();
            // The DataView is disposed once bound, since DataBind has already built the list items
            // from its rows.
            mdr.Dispose();
        }
    }
}
