/*
 * Shows search results for a category and an optional keyword, twenty rows per page, with the same
 * side panels as the listing page. On the first GET, Page_Load checks the site state through
 * Info_Param, fills the drop-down, hot list and links, and then runs the search in
 * Information_List. Classid, Key and PageNo are read from the request on every call. Each pager
 * link and the go-to-page redirect writes all three back into the URL, so a search keeps its terms
 * across pages.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.Info
{
    ///<summary>
    ///Employment_Search 的摘要说明
    ///</summary>
    public class Employment_Search : System.Web.UI.Page
    {
        protected DropDownList ddl_Classid;
        protected DataList lit_Info_Hot;
        protected DataList lit_Friend;
        protected DataList lit_Info_List;
        protected Label lbl_PageNo;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected TextBox txt_PageNo;
        protected Button btn_GoPage;

        /// <summary>
        /// Filled by Info_Param from the WebName column; null if no parameter row is returned.
        /// </summary>
        public string pub_WebName;
        public string pub_TypeName;

        private Publics MyPage = new Publics();
        private InfoDB MyInfo = new InfoDB();
        private Database MyData = new Database();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Only the first request binds; the go-to-page postback redirects instead of
            // rebinding.
            if (!Page.IsPostBack)
            {
                Info_Param();
                Classid_DataBind();
                Information_Hot();
                Friend_DataBind();
                Information_List();
            }
        }

        private void Info_Param()
        {
            int Rid = 0;
            // The local Systems object hides the Publics field MyPage within this method.
            Systems MyPage = new Systems();
            SqlDataReader MyRead = MyPage.System_Parameter_Title(Rid.ToString());
            if (MyRead != null)
            {
                // A "False" WebState writes CloseInfo and ends the request through Response.End,
                // skipping every later binding step.
                if (MyRead["WebState"].ToString() == "False")
                {
                    Response.Write(MyRead["CloseInfo"].ToString());
                    MyRead.Close();
                    Response.End();
                }

                pub_WebName = MyRead["WebName"].ToString();
                MyRead.Close();
            }
        }

        /// <summary>
        /// Page_Load is attached in InitializeComponent before base.OnInit, so it runs during Load.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

        #region (信息搜索--Information_List)

        private void Information_List()
        {
            string Key;
            string Comeback = "1001";
            string Columns = "0";
            // Classid falls back to "0" if missing or not numeric; Key is empty when absent. Both
            // go to Information_Search with the fixed 1001 and Columns 0.
            string Condition = "0";
            if (Request.Params["Classid"] != null)
            {
                if (MyPage.IsNumeric(Request.Params["Classid"].ToString()) == true)
                {
                    Condition = MyPage.ReplaceString(Request.Params["Classid"].ToString());
                }
            }

            Key = "";
            if (Request.Params["Key"] != null)
            {
                Key = MyPage.ReplaceString(Request.Params["Key"].ToString());
            }

            DataView MyView = MyInfo.Information_Search(Comeback, Condition, Key, Columns);
            PagedDataSource PageData = new PagedDataSource();
            PageData.DataSource = MyView;
            PageData.AllowPaging = true;
            PageData.PageSize = 20;

            // PageNo is used only if numeric and within 1..PageCount, otherwise page 1. Example:
            // 21 hits give 2 pages, so PageNo=2 shows the single last row, while PageNo=0 shows
            // page 1.
            int i = 1;
            string Rid;
            if (Request.Params["PageNo"] != null)
            {
                Rid = MyPage.ReplaceString(Request.Params["PageNo"].ToString());
                if (MyPage.IsNumeric(Rid) == true && Convert.ToInt32(Rid) >= 1 && Convert.ToInt32(Rid) <= PageData.PageCount)
                {
                    i = Convert.ToInt32(Rid);
                }
            }

            // Page numbers shown to users start at 1, but CurrentPageIndex starts at 0.
            PageData.CurrentPageIndex = i - 1;
            lbl_PageNo.Text = "共<font color=#ff0000>" + MyView.Count.ToString() + "</font>条 分<font color=#ff0000>" + PageData.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + i.ToString() + "</font>页";
            txt_PageNo.Text = i.ToString();

            // Key is passed through Server.UrlEncode so spaces, & and non-ASCII text survive in
            // the query string. The first and last pages leave their outer links without a target
            // and grey them.
            if (!PageData.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Condition + "&Key=" + Server.UrlEncode(Key) + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Condition + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + Convert.ToString(i - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }

            if (!PageData.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Condition + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + Convert.ToString(i + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Condition + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + PageData.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }

            lit_Info_List.DataSource = PageData;
            lit_Info_List.DataBind();
            // Safe to dispose here because DataBind has already read the view.
            MyView.Dispose();
        }

        /// <summary>
        /// Rebuilds the same address as the pager links, with Classid, the encoded Key and the
        /// typed page; range checking is left to Information_List on the redirected request.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string Condition = "0";
            if (Request.Params["Classid"] != null)
            {
                if (MyPage.IsNumeric(Request.Params["Classid"].ToString()) == true)
                {
                    Condition = MyPage.ReplaceString(Request.Params["Classid"].ToString());
                }
            }

            string Key = "";
            if (Request.Params["Key"] != null)
            {
                Key = MyPage.ReplaceString(Request.Params["Key"].ToString());
            }

            string Rid = MyPage.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Condition + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + Rid.ToString());
        }

        #endregion

        #region (下拉列表--Classid_DataBind)

        private void Classid_DataBind()
        {
            string StrTemp;
            string Comeback = "1001";

            // Lists children of parent 1001 in Orderid order, with TypeName as text and Mid as
            // value; called once per first load.
            StrTemp = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + Comeback + " Order By Orderid Asc";
            SqlDataReader MyRead = MyData.ReaderRows(StrTemp);
            while (MyRead.Read())
            {
                ddl_Classid.Items.Add(new ListItem(MyRead["TypeName"].ToString(), MyRead["Mid"].ToString()));
            }
            MyRead.Close();
        }

        #endregion

        #region (热点信息--Information_Hot)

        private void Information_Hot()
        {
            string Columns = "0";
            string Comeback = "1001";
            DataView MyView = MyInfo.Information_Hot(Comeback, Columns);
            lit_Info_Hot.DataSource = MyView;
            lit_Info_Hot.DataBind();
            MyView.Dispose();
        }

        #endregion

        #region (友情链接--Friend_DataBind)

        private void Friend_DataBind()
        {
            string StrTemp;
            string Comeback = "0";
            // Top five links matching Flag=1, Classid=0, Style=0 and Subid 0, ordered by OrderNum,
            // with names cut to 12 characters.
            StrTemp = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Comeback + " Order By OrderNum Asc";
            DataView MyView = MyData.ReaderDataView(StrTemp);
            lit_Friend.DataSource = MyView;
            lit_Friend.DataBind();
            MyView.Dispose();
        }

        #endregion
    }
}
