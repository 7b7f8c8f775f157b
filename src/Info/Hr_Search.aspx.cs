/*
 * Searches the information items under the fixed type id 1002 by the optional Classid and Key
 * query parameters and shows the matches 20 per page. A type dropdown, a hot list and up to five
 * friend links are shown beside the results. Webinfo runs first so that a closed site stops before
 * any search. The pager links and the Go button both navigate by GET with Classid, Key and PageNo,
 * so each page change reruns the search from the URL with the same filter.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;
using System.Data.SqlClient;

namespace DranoVio.Info
{
    public class Hr_Search : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_TypeName;

        protected System.Web.UI.WebControls.DropDownList ddl_Classid;
        protected System.Web.UI.WebControls.DataList lit_Info_Hot;
        protected System.Web.UI.WebControls.DataList lit_Friend;
        protected System.Web.UI.WebControls.DataList lit_Info_List;
        protected System.Web.UI.WebControls.Label lbl_PageNo;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;

        Publics ETS1 = new Publics();
        InfoDB ETS2 = new InfoDB();
        Database ETS3 = new Database();
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Webinfo();
                Classid_list();
                New_Hot();
                New_Friend();
                classpage();
            }
        }
        void Webinfo()
        {
            int tt = 0;
            Systems WT = new Systems();
            SqlDataReader dr = WT.System_Parameter_Title(tt.ToString());
            if (dr != null)
            {
                // Only the exact text "False" closes the site; the reader is closed before
                // Response.End because nothing after it runs.
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                dr.Close();
            }
        }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Typeid defaults to "0" and the keyword to an empty string when their parameters are
        /// absent; subid and the type id 1002 are fixed. Information_Search gets all four as
        /// strings, and its view is paged 20 rows at a time.
        /// </summary>
        void classpage()
        {
            string subid = "0";
            string TypeNID = "1002";
            string Typeid = "0";
            string Keywords = "";

            if (Request.Params["Classid"] != null && ETS1.IsNumeric(Request.Params["Classid"].ToString())) Typeid = ETS1.ReplaceString(Request.Params["Classid"].ToString());
            // Key is not checked for being numeric; it only passes through ReplaceString before
            // the search.
            if (Request.Params["Key"] != null) Keywords = ETS1.ReplaceString(Request.Params["Key"].ToString());


            DataView MyInfo = ETS2.Information_Search(TypeNID, Typeid, Keywords, subid);

            PagedDataSource MyPageData = new PagedDataSource();
            MyPageData.DataSource = MyInfo;
            MyPageData.AllowPaging = true;
            MyPageData.PageSize = 20;

            int CurrentPage = 1;
            string PageNo;

            if (Request.Params["PageNo"] != null)
            {
                PageNo = ETS1.ReplaceString(Request.Params["PageNo"].ToString());
                // A requested page is used only if it is numeric and between 1 and PageCount,
                // otherwise page 1 is shown. For example, 21 matches give PageCount 2: PageNo=2
                // shows the last match alone, while PageNo=0 or PageNo=3 shows page 1.
                if (ETS1.IsNumeric(PageNo) && Convert.ToInt32(PageNo) >= 1 && Convert.ToInt32(PageNo) <= MyPageData.PageCount) CurrentPage = Convert.ToInt32(PageNo);
            }
            // CurrentPageIndex counts from zero, page numbers from one.
            MyPageData.CurrentPageIndex = CurrentPage - 1;

            // The label shows the match count, the page count and the current page, each number in
            // red; the text box is preset to the current page.
            lbl_PageNo.Text = "共<font color=#ff0000>" + MyInfo.Count.ToString() + "</font>条 分<font color=#ff0000>" + MyPageData.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + CurrentPage + "</font>页";
            txt_PageNo.Text = CurrentPage.ToString();

            if (!MyPageData.IsFirstPage)
            {
                // The keyword is URL-encoded into every pager link, so spaces, ampersands or
                // non-ASCII text come back unchanged and the next page searches with the same
                // words.
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Typeid + "&Key=" + Server.UrlEncode(Keywords) + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Typeid + "&Key=" + Server.UrlEncode(Keywords) + "&PageNo=" + Convert.ToString(CurrentPage - 1);
            }
            else
            {
                // On the first page First and Prev get no URL and are only greyed out; Next and
                // Last are handled the same way on the last page.
                hyl_First.ForeColor = Color.Gray;
                hyl_Prev.ForeColor = Color.Gray;
            }

            if (!MyPageData.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Typeid + "&Key=" + Server.UrlEncode(Keywords) + "&PageNo=" + Convert.ToString(CurrentPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Typeid + "&Key=" + Server.UrlEncode(Keywords) + "&PageNo=" + MyPageData.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = Color.Gray;
                hyl_Last.ForeColor = Color.Gray;
            }
            // Binding to the paged source renders only the current page's rows.
            lit_Info_List.DataSource = MyPageData;
            lit_Info_List.DataBind();
            MyInfo.Dispose();
        }
        /// <summary>
        /// Binds nothing itself. It redirects with the current Classid, the encoded Key and the
        /// typed page number, and classpage then checks that number, so an invalid entry falls back
        /// to page 1.
        /// </summary>
        protected void btn_GoPage_Click(object sender, EventArgs e)
        {
            string NID = "0";
            string Keywords = "";
            string PageNo;

            if (Request.Params["Classid"] != null && ETS1.IsNumeric(Request.Params["Classid"].ToString())) NID = ETS1.ReplaceString(Request.Params["Classid"].ToString());
            if (Request.Params["Key"] != null) Keywords = ETS1.ReplaceString(Request.Params["Key"].ToString());

            PageNo = ETS1.ReplaceString(txt_PageNo.Text.ToString());

            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + NID + "&Key=" + Server.UrlEncode(Keywords) + "&PageNo=" + PageNo.ToString());
        }

        void Classid_list()
        {
            string ClassID = "1002";
            string MainSql;
            // Child types of the fixed parent id 1002, in Orderid order, fill the dropdown with
            // TypeName as text and Mid as value.
            MainSql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + ClassID + " Order By Orderid Asc";
            SqlDataReader dr = ETS3.ReaderRows(MainSql);

            while (dr.Read())
            {
                ddl_Classid.Items.Add(new ListItem(dr["TypeName"].ToString(), dr["Mid"].ToString()));
            }
            dr.Close();
        }
        void New_Hot()
        {
            string sTopNumber = "0";
            string TypeNID = "1002";
            DataView MyInfo = ETS2.Information_Hot(TypeNID, sTopNumber);
            lit_Info_Hot.DataSource = MyInfo;
            lit_Info_Hot.DataBind();
            MyInfo.Dispose();
        }

        void New_Friend()
        {
            string ClassID = "0";
            string MainSql;

            // Takes at most five links with Flag=1, Classid=0, Style=0 and Subid=0, in OrderNum
            // order, with each LinkName cut to 12 characters.
            MainSql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + ClassID + " Order By OrderNum Asc";

            DataView MyFlink = ETS3.ReaderDataView(MainSql);

            lit_Friend.DataSource = MyFlink;
            lit_Friend.DataBind();
            MyFlink.Dispose();
        }

    }
}
