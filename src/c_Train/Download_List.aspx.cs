/*
 * Lists a site's training downloads with paging, beside recommended downloads and friend links,
 * for the Subid held in session. Page_Load checks the site state first and then loads each list on
 * the first request only. Download_New wraps Train_Download_New in a PagedDataSource of 20 rows,
 * with the page chosen from the PageNo query value. The go-to-page button redirects to that same
 * query form, so each page change arrives as a fresh request that Download_New validates.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using DranoVio.Components;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Train
{
    public class Download_List : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;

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

        private Publics Menus = new Publics();
        private Database TorvevoData = new Database();
        private Systems sys = new Systems();
        private TrainDB trainDB = new TrainDB();

        #region Load
        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(this.Page_Load);

            base.OnInit(e);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // All lists are filtered by Subid, so a missing session value sends the visitor to the
            // home page.
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");

                return;
            }

            pub_Subid = Session["Subid"].ToString();

            if (!this.Page.IsPostBack)
            {
                // The site state is checked before any list query, because a closed site ends the
                // response there.
                WebInfo_Load();
                Download_Commend_Load();
                Friend_Load();
                Download_New();
            }
        }

        private void WebInfo_Load()
        {
            Systems BSys = new Systems();

            SqlDataReader rdm = BSys.System_Parameter_Title(pub_Subid);
            if (rdm != null)
            {
                if (rdm["WebState"].ToString() == "False")
                {
                    Response.Write(rdm["CloseInfo"].ToString());
                    rdm.Close();
                    Response.End();
                }

                pub_WebName = rdm["WebName"].ToString();
                pub_WebDomain = rdm["WebDomain"].ToString();
                rdm.Close();
            }
        }
        #endregion

        #region 推荐下载
        private void Download_Commend_Load()
        {
            string pub_Strsql;
            // The local copy of Subid is spliced into the SQL; the query selects up to 20
            // recommended downloads with Flag=1, newest first.
            string pub_Subid = this.pub_Subid;
            pub_Strsql = "Select Top 20 d.Mid,d.Traid,a.TrainName,Left(d.Title,15) As Title,d.UpdateDate From [bst_Train_Download] As d";
            pub_Strsql = pub_Strsql + " Inner Join [bst_Train_Account] As a On d.Traid=a.Traid";
            pub_Strsql = pub_Strsql + " Where a.Subid=" + pub_Subid;
            pub_Strsql = pub_Strsql + " And d.Flag=1 And d.Commend=1";
            pub_Strsql = pub_Strsql + " Order By d.UpdateDate Desc";

            DataView dvDownload = TorvevoData.ReaderDataView(pub_Strsql);

            lit_Download_Commend.DataSource = dvDownload;
            lit_Download_Commend.DataBind();
            dvDownload.Dispose();
        }
        #endregion

        #region 友情链接
        private void Friend_Load()
        {
            string pub_Strsql;
            string pub_Subid = this.pub_Subid;
            // Selects up to 5 links with Flag=1, Classid=0 and Style=0 for this site, ordered by
            // OrderNum.
            pub_Strsql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + pub_Subid + " Order By OrderNum Asc";

            DataView dvFriend = TorvevoData.ReaderDataView(pub_Strsql);

            lit_Friend.DataSource = dvFriend;
            lit_Friend.DataBind();
            dvFriend.Dispose();
        }
        #endregion

        #region 下载列表
        private void Download_New()
        {
            string pub_Subid = this.pub_Subid;

            DataView dvd = trainDB.Train_Download_New(pub_Subid);
            PagedDataSource page = new PagedDataSource();
            page.DataSource = dvd;
            page.AllowPaging = true;
            // The page size of 20 here sets PageCount, which the PageNo check and the link targets
            // below both use.
            page.PageSize = 20;

            int curpage=1;
            string pub_PageNo;
            if (Request.Params["PageNo"] != null)
            {
                pub_PageNo = Menus.ReplaceString(Request.Params["PageNo"].ToString());
                // IsNumeric is checked first, so Convert.ToInt32 runs only on numeric text. Values
                // outside 1..PageCount fall back to page 1; with 45 rows there are 3 pages, so
                // PageNo=7 shows page 1.
                if (Menus.IsNumeric(pub_PageNo) && Convert.ToInt32(pub_PageNo) >=1 && Convert.ToInt32(pub_PageNo) <= page.PageCount)
                    curpage = Convert.ToInt32(pub_PageNo);
            }
            page.CurrentPageIndex = curpage - 1;

            lbl_PageNo.Text = "共<font color=#ff0000>" + dvd.Count.ToString() + "</font>条 分<font color=#ff0000>" + page.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + curpage.ToString() + "</font>页";
            // The box shows the page actually displayed, which may differ from the PageNo that was
            // requested.
            txt_PageNo.Text = curpage.ToString();

            if (!page.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(curpage - 1);
            }
            else
            {
                // On the first page the First and Prev links get no target and are greyed; the
                // Next and Last links are treated the same way on the last page.
                hyl_First.ForeColor = Color.Gray;
                hyl_Prev.ForeColor = Color.Gray;
            }

            if (!page.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(curpage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + page.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = Color.Gray;
                hyl_Last.ForeColor = Color.Gray;
            }
            
            lit_DownloadList.DataSource = page;
            lit_DownloadList.DataBind();
            dvd.Dispose();
        }
        
        /// <summary>
        /// The entered text is not range-checked here. The redirect starts a new non-postback
        /// request, where Download_New accepts the value only if it is in range and otherwise shows
        /// page 1.
        /// </summary>
        protected void btn_GoPage_Click(object sender, EventArgs e)
        {
            string pub_PageNo;
            pub_PageNo = Menus.ReplaceString(txt_PageNo.Text.ToString());

            // A redirect is needed because Page_Load skips loading on postback, so the list would
            // not be rebuilt within this request.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pub_PageNo.ToString());
        }

        #endregion
    }
}
