/*
 * Serves a lesson search page for the site whose id is held in session, and that id scopes every
 * query. On a first, non-postback request it loads the site settings, a recommended-lesson list,
 * friend links and a paged list of search results. Property, Key and PageNo come from request
 * parameters, and every pager link rebuilds a URL with those three, so paging runs as fresh GET
 * requests. The go-to-page button only redirects to such a URL and leaves the range check to the
 * list builder.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web.Security;

using DranoVio.Components;

namespace DranoVio.c_Train
{
    #region C# 课件搜索

    public class Lesson_Search : System.Web.UI.Page
    {
        /// <summary>
        /// Filled by Page_Load and Get_System_Parameter on each first request; pub_Subid must be
        /// set before any list method runs, because each query embeds it.
        /// </summary>
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;

        protected System.Web.UI.WebControls.DataList lit_Lesson_Commend;
        protected System.Web.UI.WebControls.DataList lit_Friend;
        protected System.Web.UI.WebControls.DataList lit_LessonList;
        protected System.Web.UI.WebControls.Label lbl_PageNo;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.DataList lit_Lesson_New;
        protected System.Web.UI.WebControls.Button btn_GoPage;

        DranoVio.Components.Publics      bll_Public  = new DranoVio.Components.Publics();
        DranoVio.Components.Database     bll_Data    = new DranoVio.Components.Database();
        DranoVio.Components.Systems      bll_Sys     = new DranoVio.Components.Systems();
        DranoVio.Components.TrainDB   bll_Train   = new DranoVio.Components.TrainDB();

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {   
            #region 验证登录参数
            // With no site id in session the request is redirected to the index page, so the
            // loaders below never run without pub_Subid.
            if(Session["Subid"] == null)            
                Response.Redirect("../Index.aspx");
            else
                pub_Subid = Session["Subid"].ToString();                
            #endregion

            // On a postback (the go-to-page button) the lists are not rebuilt, because the button
            // handler redirects to a new GET request that rebuilds them.
            if (!this.Page.IsPostBack)
            {
                Get_System_Parameter();
                It_Lesson_Commed();
                Ifl_InterflowLink();
                Lesson_SearchList();
            }
        }

        #region 网站系统参数
        private void Get_System_Parameter()
        {
            DranoVio.Components.Systems  bll_Sys = new DranoVio.Components.Systems();

            SqlDataReader rs = bll_Sys.System_Parameter_Title(pub_Subid);
            if ( rs != null)
            {
                // When the WebState column reads "False", the CloseInfo text is written and
                // Response.End stops the request, so the lists are never loaded. When the reader
                // is null, pub_WebName and pub_WebDomain stay null.
                if (rs["WebState"].ToString() == "False")
                {
                    Response.Write(rs["CloseInfo"].ToString());
                    rs.Close();
                    Response.End();
                }
                pub_WebName     = rs["WebName"].ToString();
                pub_WebDomain    = rs["WebDomain"].ToString();
                rs.Close();
            }
        }
        #endregion

        #region 热门课件
        /// <summary>
        /// Binds up to 20 lessons of this site that have Flag=1 and Comment=1, newest UpdateDate
        /// first, with names cut to 15 characters.
        /// </summary>
        private void It_Lesson_Commed()
        {
            string      sql_Tmp;
            string pub_Subid = this.pub_Subid;
            sql_Tmp = "Select Top 20 " 
                    + " l.Mid,l.Traid,Left(l.LessonName,15) As LessonName,l.UpdateDate" 
                    + " From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid" 
                    + " Where a.Subid=" + pub_Subid + " And l.Flag=1" 
                    + " And l.Comment=1 Order By l.UpdateDate Desc";

            DataView Source = bll_Data.ReaderDataView(sql_Tmp);
            lit_Lesson_Commend.DataSource = Source;
            lit_Lesson_Commend.DataBind();
            Source.Dispose();
        }
        #endregion

        #region 友情链接
        /// <summary>
        /// Binds up to 5 friend links of this site with Flag=1, Classid=0 and Style=0, in ascending
        /// OrderNum order, with names cut to 12 characters.
        /// </summary>
        private void Ifl_InterflowLink()
        {
            string sql_Tmp;
            string pub_Subid = this.pub_Subid;
            sql_Tmp = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl"
                    + " From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0"
                    + " And Subid=" + pub_Subid + " Order By OrderNum Asc";

            DataView Source = bll_Data.ReaderDataView(sql_Tmp);
            lit_Friend.DataSource = Source;
            lit_Friend.DataBind();
            Source.Dispose();
        }
        #endregion

        #region 课件列表
        private void Lesson_SearchList()
        {
            string pub_Subid = this.pub_Subid;
            // Property falls back to "0" when the parameter is absent or fails IsNumeric, and Key
            // falls back to empty. btn_GoPage_Click repeats the same defaults so the redirect URL
            // matches.
            string Property = "0";
            string Key      = "";
            
            if (Request.Params["Property"] != null && bll_Public.IsNumeric(Request.Params["Property"].ToString()))
                Property = bll_Public.ReplaceString(Request.Params["Property"].ToString());
            if (Request.Params["Key"] != null)
                Key = bll_Public.ReplaceString(Request.Params["Key"].ToString());

            DataView Source = bll_Train.Train_Lesson_Search(Property,Key,pub_Subid);

            PagedDataSource adsource = new PagedDataSource();
            adsource.DataSource = Source;
            adsource.AllowPaging = true;
            // PageSize must be set before PageCount is read in the range check below. For example,
            // 45 rows at 20 per page give a PageCount of 3.
            adsource.PageSize = 20;
            int CurPage = 1;

            string PageNo;
            if (Request.Params["PageNo"] != null)
            {
                PageNo = bll_Public.ReplaceString(Request.Params["PageNo"].ToString());
                // A PageNo that is non-numeric, below 1 or above PageCount leaves CurPage at 1.
                // With 45 rows, PageNo=5 shows page 1, while PageNo=2 gives CurrentPageIndex 1.
                if (bll_Public.IsNumeric(PageNo) && Convert.ToInt32(PageNo) >= 1 && Convert.ToInt32(PageNo) <= adsource.PageCount)
                    CurPage = Convert.ToInt32(PageNo);
            }

            adsource.CurrentPageIndex = CurPage - 1;

            // The label shows the total row count, the page count and the current page, each
            // wrapped in a red font tag.
            lbl_PageNo.Text = "共<font color=#ff0000>" + Source.Count.ToString() + "</font>条 分<font color=#ff0000>" + adsource.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + CurPage.ToString() + "</font>页";
            txt_PageNo.Text = CurPage.ToString();
            // On page 2 of 3, First links to PageNo=1 and Prev to PageNo=1. On page 1, these links
            // get no URL and are only greyed.
            if (!adsource.IsFirstPage){
                    hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Property=" + Property + "&Key=" + Server.UrlEncode(Key) + "&PageNo=1";
                    hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath + "?Property=" + Property + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + Convert.ToString(CurPage-1);
                }
            else{
                    hyl_First.ForeColor = System.Drawing.Color.Gray;
                    hyl_Prev.ForeColor  = System.Drawing.Color.Gray;
                }

            // On page 2 of 3, Next and Last both link to PageNo=3. On the last page they are
            // greyed and left without a URL. With zero rows the pager is on its first page, so the
            // count label shows 0 rows.
            if (!adsource.IsLastPage){
                    hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Property=" + Property + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + Convert.ToString(CurPage+1);
                    hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Property=" + Property + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + adsource.PageCount.ToString();
                }
            else{
                    hyl_Next.ForeColor = System.Drawing.Color.Gray;
                    hyl_Last.ForeColor = System.Drawing.Color.Gray;
                }
            lit_LessonList.DataSource = adsource;
            lit_LessonList.DataBind();
            Source.Dispose();
        }
        #endregion

        #region 按页面搜索
        /// <summary>
        /// Property and Key are read from the current request so that the chosen page keeps the
        /// same search.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {            
            string Property = "0";
            string Key      = "";
            
            if (Request.Params["Property"] != null && bll_Public.IsNumeric(Request.Params["Property"].ToString()))
                Property = bll_Public.ReplaceString(Request.Params["Property"].ToString());
            if (Request.Params["Key"] != null)
                Key = bll_Public.ReplaceString(Request.Params["Key"].ToString());

            // The typed page number is not range-checked here. An invalid or out-of-range value
            // reaches Lesson_SearchList, which falls back to page 1.
            string PageNo = bll_Public.ReplaceString(txt_PageNo.Text.ToString());   

            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Property=" + Property + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + PageNo.ToString()); 
        }
        #endregion
    }
    #endregion
}
