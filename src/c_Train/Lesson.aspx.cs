/*
 * Builds the training lessons page for the session's site. It shows the newest lessons,
 * recommended lessons with pictures, friend links, and six lists of lessons split by Property
 * values 1 to 6. Page_Load applies the integer-Subid check and redirect, and then on the first GET
 * runs param_Init before the loaders; param_Init may end the response for a closed site. Each
 * loader runs one query scoped to pub_Subid through a join to bst_Train_Account, binds the
 * DataView to its own DataList and disposes it. The six Property loaders differ only in the
 * Property value and the target list.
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
    public class Lesson : System.Web.UI.Page
    {
        #region 声明变量
        /// <summary>
        /// param_Init fills pub_WebName and pub_WebDomain on the first GET only, so they stay null
        /// on postbacks.
        /// </summary>
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;

        //页面控件
        protected DataList lit_Lesson_New;
        protected DataList lit_Friend;
        protected DataList lit_Lesson_Commend;
        /// <summary>
        /// lit_Lesson_Class1 through lit_Lesson_Class6 each show lessons of one Property value, 1
        /// through 6, in the same order.
        /// </summary>
        protected DataList lit_Lesson_Class1;
        protected DataList lit_Lesson_Class2;
        protected DataList lit_Lesson_Class3;
        protected DataList lit_Lesson_Class4;
        protected DataList lit_Lesson_Class5;
        protected DataList lit_Lesson_Class6;

        //声明类名
        Publics pub = new Publics();
        Database data = new Database();
        Systems sys = new Systems();
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            int map_SubidValue;
            // Every query below places pub_Subid unquoted into a numeric comparison, so a missing
            // or non-integer session value is redirected before any query runs; Response.Redirect
            // ends the request.
            if (Session["Subid"] == null || !int.TryParse(Session["Subid"].ToString(), out map_SubidValue))
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                // This is set on every request, including postbacks, while the param_Init fields
                // are filled only on the first GET.
                pub_Subid = Session["Subid"].ToString();
                // param_Init runs first so that a closed site ends the response before any list is
                // queried.
                if (!Page.IsPostBack)
                {
                    //页面基本信息
                    param_Init();

                    //课程列表
                    Train_LessonNew_List();

                    //获取网站友情链接
                    Website_FriendLink_List();

                    //获取培训课程推荐
                    Train_LessonCommend_List();

                    //课程分类
                    Train_LessonClass1_List();
                    // The lists come from six separate queries, one per Property value; a seventh
                    // category would need its own DataList field and loader.
                    Train_LessonClass2_List();
                    Train_LessonClass3_List();
                    Train_LessonClass4_List();
                    Train_LessonClass5_List();
                    Train_LessonClass6_List();
                }
            }
        }

        private void param_Init()
        {
            //预定义变量
            Systems sys = new Systems();

            //获取系统参数
            System.Data.SqlClient.SqlDataReader pub_Reader = sys.System_Parameter_Title(pub_Subid);
            // With a null reader, the name and domain stay null and the page renders anyway.
            if (pub_Reader != null)
            {
                //判断系统开关
                if (pub_Reader["WebState"].ToString() == "False")
                {
                    // The reader is closed before Response.End, because End stops execution and
                    // the later Close would be skipped.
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
        /// Page_Load is attached only here; without this line none of the loaders would run.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //注册页面加载事件
            this.Load += new System.EventHandler(this.Page_Load);

            base.OnInit(e);
        }
        #endregion

        #region 加载课程列表
        /// <summary>
        /// Returns the 20 newest enabled lessons, with names cut to 15 characters. Lessons are
        /// limited to this site only through the join, because the filter is on a.Subid.
        /// </summary>
        private void Train_LessonNew_List()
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
            // The DataList items are already built, so the view can be disposed right after
            // binding.
            pub_DataView.Dispose();
        }
        #endregion

        #region 加载网站友情链接
        /// <summary>
        /// Returns up to 5 enabled friend links for this site, ordered by OrderNum ascending, with
        /// names cut to 12 characters.
        /// </summary>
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

        #region 加载课程推荐
        /// <summary>
        /// Returns up to 10 enabled lessons with Comment=1 and a non-empty PictureUrl, newest
        /// first, so every recommended item has a picture URL; names are cut to 10 characters.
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

        #region 课程分类
        /// <summary>
        /// Returns up to 8 of the newest enabled lessons whose Property is 1, with names cut to 25
        /// characters. Because map_Property is a fixed literal, only pub_Subid varies between
        /// requests.
        /// </summary>
        private void Train_LessonClass1_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;
            string map_Property = "1";

            //执行查询，获取数据
            pub_Sql = "Select Top 8 l.Mid,l.Traid,Left(l.LessonName,25) As LessonName,l.UpdateDate " +
                      "From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid " +
                      "Where a.Subid=" + map_Subid + " And l.Flag=1 And l.Property=" + map_Property + " " +
                      "Order By l.UpdateDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Lesson_Class1.DataSource = pub_DataView;
            lit_Lesson_Class1.DataBind();
            // Disposing the view after DataBind leaves the bound items in place.
            pub_DataView.Dispose();
        }

        /// <summary>
        /// Runs the same query as Train_LessonClass1_List with Property 2 and binds the result to
        /// lit_Lesson_Class2.
        /// </summary>
        private void Train_LessonClass2_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;
            string map_Property = "2";

            //执行查询，获取数据
            pub_Sql = "Select Top 8 l.Mid,l.Traid,Left(l.LessonName,25) As LessonName,l.UpdateDate " +
                      "From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid " +
                      "Where a.Subid=" + map_Subid + " And l.Flag=1 And l.Property=" + map_Property + " " +
                      "Order By l.UpdateDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Lesson_Class2.DataSource = pub_DataView;
            lit_Lesson_Class2.DataBind();
            pub_DataView.Dispose();
        }

        /// <summary>
        /// Runs the same query as Train_LessonClass1_List with Property 3 and binds the result to
        /// lit_Lesson_Class3.
        /// </summary>
        private void Train_LessonClass3_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;
            string map_Property = "3";

            //执行查询，获取数据
            pub_Sql = "Select Top 8 l.Mid,l.Traid,Left(l.LessonName,25) As LessonName,l.UpdateDate " +
                      "From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid " +
                      "Where a.Subid=" + map_Subid + " And l.Flag=1 And l.Property=" + map_Property + " " +
                      "Order By l.UpdateDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Lesson_Class3.DataSource = pub_DataView;
            lit_Lesson_Class3.DataBind();
            pub_DataView.Dispose();
        }

        /// <summary>
        /// Runs the same query as Train_LessonClass1_List with Property 4 and binds the result to
        /// lit_Lesson_Class4.
        /// </summary>
        private void Train_LessonClass4_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;
            string map_Property = "4";

            //执行查询，获取数据
            pub_Sql = "Select Top 8 l.Mid,l.Traid,Left(l.LessonName,25) As LessonName,l.UpdateDate " +
                      "From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid " +
                      "Where a.Subid=" + map_Subid + " And l.Flag=1 And l.Property=" + map_Property + " " +
                      "Order By l.UpdateDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Lesson_Class4.DataSource = pub_DataView;
            lit_Lesson_Class4.DataBind();
            pub_DataView.Dispose();
        }

        /// <summary>
        /// Runs the same query as Train_LessonClass1_List with Property 5 and binds the result to
        /// lit_Lesson_Class5.
        /// </summary>
        private void Train_LessonClass5_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;
            string map_Property = "5";

            //执行查询，获取数据
            pub_Sql = "Select Top 8 l.Mid,l.Traid,Left(l.LessonName,25) As LessonName,l.UpdateDate " +
                      "From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid " +
                      "Where a.Subid=" + map_Subid + " And l.Flag=1 And l.Property=" + map_Property + " " +
                      "Order By l.UpdateDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Lesson_Class5.DataSource = pub_DataView;
            lit_Lesson_Class5.DataBind();
            pub_DataView.Dispose();
        }

        /// <summary>
        /// Runs the same query as Train_LessonClass1_List with Property 6 and binds the result to
        /// lit_Lesson_Class6; a change to the shared query must be repeated in all six loaders.
        /// </summary>
        private void Train_LessonClass6_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;
            string map_Property = "6";

            //执行查询，获取数据
            pub_Sql = "Select Top 8 l.Mid,l.Traid,Left(l.LessonName,25) As LessonName,l.UpdateDate " +
                      "From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid " +
                      "Where a.Subid=" + map_Subid + " And l.Flag=1 And l.Property=" + map_Property + " " +
                      "Order By l.UpdateDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Lesson_Class6.DataSource = pub_DataView;
            lit_Lesson_Class6.DataBind();
            pub_DataView.Dispose();
        }
        #endregion
    }
}
