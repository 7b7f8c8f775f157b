/*
 * Renders a searchable, paged list of training downloads for the site whose id is in the session,
 * next to recommended downloads and friend links. Page_Load sends requests without an integer
 * Subid in the session back to ../Index.aspx. Otherwise, on the first GET only, param_Init loads
 * site settings and may end the response when the site is switched off, and then the three lists
 * are bound. The search criteria and the page number travel in the query string as PublishDate,
 * Key and PageNo, so every pager link and the go-to-page button rebuild that URL.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Train
{
    public class Download_Search : System.Web.UI.Page
    {
        #region 声明变量
        /// <summary>
        /// param_Init fills pub_WebName and pub_WebDomain on the first GET only, so they stay null
        /// on postbacks; pub_Subid is set on every request that passes the session check.
        /// </summary>
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;

        //页面控件
        protected DataList lit_Download_Commend;
        protected DataList lit_Friend;
        protected DataList lit_DownloadList;
        protected Label lbl_PageNo;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected TextBox txt_PageNo;
        protected DataList lit_Lesson_New;
        protected Button btn_GoPage;

        //声明类名
        Publics pub = new Publics();
        Database data = new Database();
        Systems sys = new Systems();
        /// <summary>
        /// Supplies the filtered DataView that Train_DownloadList_Select pages through.
        /// </summary>
        TrainDB tlc = new TrainDB();
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            int map_SubidValue;
            // pub_Subid goes unquoted into numeric SQL comparisons, so it must parse as an
            // integer; a missing or non-integer value never gets past this check, and
            // Response.Redirect ends the request here.
            if (Session["Subid"] == null || !int.TryParse(Session["Subid"].ToString(), out map_SubidValue))
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                // The lists are bound only on the first request; a postback from the go-to-page
                // button is answered by redirecting to a fresh GET.
                if (!Page.IsPostBack)
                {
                    //页面基本信息
                    param_Init();

                    //加载培训资料推荐
                    Train_DownloadCommend_List();

                    //加载网站友情链接
                    Website_FriendLink_List();

                    //资料列表
                    Train_DownloadList_Select();
                }
            }
        }

        private void param_Init()
        {
            //预定义变量
            Systems sys = new Systems();

            //获取系统参数
            System.Data.SqlClient.SqlDataReader pub_Reader = sys.System_Parameter_Title(pub_Subid);
            // When the reader is null, the site name and domain are left null and the page still
            // renders.
            if (pub_Reader != null)
            {
                //判断系统开关
                if (pub_Reader["WebState"].ToString() == "False")
                {
                    // The reader is closed before Response.End because End stops the page at once,
                    // which would skip the Close further down and all the list loaders.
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
        /// Page_Load is attached here by hand; without this line nothing on the page would ever be
        /// bound.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //注册页面加载事件
            this.Load += new System.EventHandler(this.Page_Load);

            base.OnInit(e);
        }
        #endregion

        #region 加载培训资料推荐
        /// <summary>
        /// Returns the newest 20 enabled, recommended downloads (Flag=1, Commend=1) of this site's
        /// training accounts, with titles cut to 15 characters in SQL.
        /// </summary>
        private void Train_DownloadCommend_List()
        {
            //预定义变量
            string pub_Sql;
            string map_Subid = this.pub_Subid;

            //执行查询，获取数据
            pub_Sql = "Select Top 20 d.Mid,d.Traid,a.TrainName,Left(d.Title,15) As Title,d.UpdateDate " +
                      "From [bst_Train_Download] As d Inner Join [bst_Train_Account] As a On d.Traid=a.Traid " +
                      "Where a.Subid=" + map_Subid + " And d.Flag=1 And d.Commend=1 " +
                      "Order By d.UpdateDate Desc";

            //绑定数据
            DataView pub_DataView = data.ReaderDataView(pub_Sql);
            lit_Download_Commend.DataSource = pub_DataView;
            lit_Download_Commend.DataBind();
            // DataBind has already built the DataList items from the rows, so the view can be
            // disposed straight afterwards.
            pub_DataView.Dispose();
        }
        #endregion

        #region 加载网站友情链接
        /// <summary>
        /// Returns up to 5 enabled friend links for this site in OrderNum order, with names cut to
        /// 12 characters.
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

        #region 加载资料搜索列表
        private void Train_DownloadList_Select()
        {
            //预定义数据
            string map_Subid = pub_Subid;
            // PublishDate falls back to "0" when it is absent or fails the numeric test, so a bad
            // value is dropped rather than rejected; an absent Key becomes empty.
            string map_PublishDate = "0";
            string map_Key = "";

            //获取传递参数
            if (Request.Params["PublishDate"] != null && pub.IsNumeric(Request.Params["PublishDate"].ToString()))
            {
                map_PublishDate = pub.ReplaceString(Request.Params["PublishDate"].ToString());
            }

            if (Request.Params["Key"] != null)
            {
                map_Key = pub.ReplaceString(Request.Params["Key"].ToString());
            }

            // Key reaches the search and the pager links only after pub.ReplaceString. It is
            // URL-encoded where it is concatenated into the URLs.
            DataView pub_DataView = tlc.Train_Download_Search(map_PublishDate, map_Key, map_Subid);

            //分页绑定
            PagedDataSource pub_PagedDataSource = new PagedDataSource();
            pub_PagedDataSource.DataSource = pub_DataView;
            pub_PagedDataSource.AllowPaging = true;
            // PageCount depends on the data source and on PageSize, so both must be set before the
            // PageNo check below; 45 rows give a PageCount of 3.
            pub_PagedDataSource.PageSize = 20;

            int pub_GetPage = 1;
            string par_PageNo;

            if (Request.Params["PageNo"] != null)//判断是否是从分页处进来的
            {
                par_PageNo = pub.ReplaceString(Request.Params["PageNo"].ToString());

                // A PageNo that is non-numeric or outside 1..PageCount falls back to page 1. With
                // 45 rows, PageNo=3 shows rows 41-45, while PageNo=4 shows page 1. An empty result
                // also lands on page 1.
                if (pub.IsNumeric(par_PageNo) == true && Convert.ToInt32(par_PageNo) >= 1 && Convert.ToInt32(par_PageNo) <= pub_PagedDataSource.PageCount)
                {
                    pub_GetPage = Convert.ToInt32(par_PageNo);
                }
            }

            // CurrentPageIndex is zero-based, while PageNo and the label are one-based.
            pub_PagedDataSource.CurrentPageIndex = pub_GetPage - 1;
            // Shows the total row count, the page count and the current page; for example, 45 rows
            // on page 2 show 45, 3 and 2.
            lbl_PageNo.Text = "共<font color=#ff0000>" + pub_DataView.Count + "</font>条 分<font color=#ff0000>" + pub_PagedDataSource.PageCount + "</font>页 | 当前第<font color=#ff0000>" + pub_GetPage + "</font>页";
            txt_PageNo.Text = pub_GetPage.ToString();

            //判断当前是否是第一页
            if (!pub_PagedDataSource.IsFirstPage)
            {
                // Each pager URL repeats PublishDate and the encoded Key so that the next GET
                // reruns the same search; only PageNo changes.
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + map_PublishDate + "&Key=" + Server.UrlEncode(map_Key) + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + map_PublishDate + "&Key=" + Server.UrlEncode(map_Key) + "&PageNo=" + Convert.ToString(pub_GetPage - 1);
            }
            else
            {
                // On the first page, First and Prev get no NavigateUrl, so they render as gray
                // text that does not navigate.
                hyl_First.ForeColor = Color.Gray;
                hyl_Prev.ForeColor = Color.Gray;
            }

            //判断当前是否是最后一页
            if (!pub_PagedDataSource.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + map_PublishDate + "&Key=" + Server.UrlEncode(map_Key) + "&PageNo=" + Convert.ToString(pub_GetPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + map_PublishDate + "&Key=" + Server.UrlEncode(map_Key) + "&PageNo=" + pub_PagedDataSource.PageCount;
            }
            else
            {
                // On the last page, Next and Last stay without a URL; with a single page, all four
                // links are gray.
                hyl_Next.ForeColor = Color.Gray;
                hyl_Last.ForeColor = Color.Gray;
            }

            //绑定资料搜索
            lit_DownloadList.DataSource = pub_PagedDataSource;
            lit_DownloadList.DataBind();
            // The view is disposed only after DataBind, because the PagedDataSource reads its rows
            // from the view while binding.
            pub_DataView.Dispose();
        }

        #region 访问页面
        /// <summary>
        /// The typed page number is not checked here. It is passed on to the redirected GET, where
        /// Train_DownloadList_Select turns anything invalid into page 1. PublishDate and Key come
        /// from the current request's query string, so the search carries over.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            //预定义数据
            string map_PageNo;
            string map_PublishDate = "0";
            string map_Key = "";

            //获取传递参数
            if (Request.Params["PublishDate"] != null && pub.IsNumeric(Request.Params["PublishDate"].ToString()))
            {
                map_PublishDate = pub.ReplaceString(Request.Params["PublishDate"].ToString());
            }

            if (Request.Params["Key"] != null)
            {
                map_Key = pub.ReplaceString(Request.Params["Key"].ToString());
            }

            map_PageNo = pub.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PublishDate=" + map_PublishDate + "&Key=" + Server.UrlEncode(map_Key) + "&PageNo=" + map_PageNo.ToString());
        }
        #endregion
        #endregion
    }
}
