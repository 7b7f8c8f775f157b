/*
 * Searches video members by a PublishDate value and a Key text and pages the results twenty at a
 * time. On the first GET, the site-open check and four friend links run as on the other video
 * pages. Video_Person_Read then reads both filters from the request, passes them with a fixed "0"
 * to VideoDB.Video_Person_Search and binds the result through a PagedDataSource. Every pager link
 * and the Go button's redirect repeat PublishDate and the URL-encoded Key, so the filters carry
 * over from page to page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Video
{
    public class Person_Search : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_WebDomain;

        protected DataList lit_Friend;
        protected DataList lit_Video_Person;
        protected Label lbl_PageNo;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected TextBox txt_PageNo;
        protected Button btn_GoPage;

        Publics pub = new Publics();
        Database dtbase = new Database();
        Systems sys = new Systems();
        VideoDB vd = new VideoDB();

        private void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Page_Initialize();
                Friend_Read();
                Video_Person_Read();
            }
        }
        #region Page_Initialize()-页初始化处理
        void Page_Initialize()
        {
            string Style = "0";
            DranoVio.Components.Systems sys = new DranoVio.Components.Systems();
            SqlDataReader dr = sys.System_Parameter_Title(Style.ToString());
            if (dr != null)
            {
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
                dr.Close();
            }
        }
        #endregion
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        #region Friend_Read()-友情链接
        void Friend_Read()
        {
            string strSQL;
            const string Param1 = "0";
            const int Param2 = 4;

            //Subid=0首页，Subid=1视频，Subid=2车友，Subid=3微型站
            strSQL = "Select top " + Param2.ToString() + " Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Param1 + " Order By OrderNum Asc";
            DataView dv = dtbase.ReaderDataView(strSQL);
            lit_Friend.DataSource = dv;
            lit_Friend.DataBind();
            dv.Dispose();
        }
        #endregion
        #region Video_Person_List()-视频会员明细
        void Video_Person_Read()
        {
            string Param1 = "0";
            // PublishDate replaces the default only when IsNumeric accepts it; Key has no such
            // check and defaults to the empty string.
            string Param2 = "0";//发表日期
            string Param3 = "";//关键字

            if (Request.Params["PublishDate"] != null)
                if (pub.IsNumeric(Request.Params["PublishDate"].ToString()) == true)
                    Param2 = pub.ReplaceString(Request.Params["PublishDate"].ToString());
            if (Request.Params["Key"] != null)
                Param3 = pub.ReplaceString(Request.Params["Key"].ToString());

            // Arguments go in the order PublishDate, Key, then the fixed "0"; the row handler
            // below reads columns 2 to 5 of this view by position.
            DataView dv = vd.Video_Person_Search(Param2, Param3, Param1);

            //创建分页类
            PagedDataSource rep = new PagedDataSource();

            rep.DataSource = dv;
            rep.AllowPaging = true;
            // PageCount follows from this size and the view's row count, so 41 rows make 3 pages,
            // and it must be known before the PageNo check.
            rep.PageSize = 20; //每页显示记录数

            //转到指定页
            int PageNo = 1;
            string strPageNo;
            if (Request.Params["PageNo"] != null)
            {
                strPageNo = pub.ReplaceString(Request.Params["PageNo"].ToString());
                // A PageNo outside 1..PageCount or not numeric leaves page 1, so a link to a page
                // beyond a smaller result set still lands on a valid page.
                if (pub.IsNumeric(strPageNo) == true && Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= rep.PageCount)
                    PageNo = Convert.ToInt32(strPageNo);
            }

            rep.CurrentPageIndex = PageNo - 1;
            // 41 rows viewed on page 3 read 共41条 分3页 | 当前第3页, with the numbers in red.
            lbl_PageNo.Text = "共<font color=#ff0000>" + dv.Count + "</font>条 分<font color=#ff0000>" + rep.PageCount + "</font>页 | 当前第<font color=#ff0000>" + PageNo + "</font>页";
            txt_PageNo.Text = PageNo.ToString();

            //控制页
            if (rep.IsFirstPage != true)
            {
                // Key is URL-encoded because it is free text, so spaces or an & in it keep the
                // query string intact.
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + Param2 + "&Key=" + Server.UrlEncode(Param3) + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + Param2 + "&Key=" + Server.UrlEncode(Param3) + "&PageNo=" + Convert.ToString(PageNo - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            if (rep.IsLastPage != true)
            {
                // Next and Last also keep both filters; on the last page these links get no URL
                // and are grayed instead.
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + Param2 + "&Key=" + Server.UrlEncode(Param3) + "&PageNo=" + Convert.ToString(PageNo + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + Param2 + "&Key=" + Server.UrlEncode(Param3) + "&PageNo=" + rep.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            // Only the current page's rows reach the list; the view is disposed after binding.
            lit_Video_Person.DataSource = rep;
            lit_Video_Person.DataBind();
            dv.Dispose();
        }

        protected void Video_Person_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_SexNew = (Label)e.Item.FindControl("lbl_SexNew");
                Label lbl_DegreeNew = (Label)e.Item.FindControl("lbl_DegreeNew");
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");

                string Var_Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                string Var_Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string Var_WorkPlaceArea = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string Var_WorkPlaceCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

                lbl_SexNew.Text = pub.Person_Sex(Var_Sex);
                lbl_DegreeNew.Text = sys.System_Degree_Read(Var_Degree, "1");
                // Place text is looked up only when neither area nor city reads as the empty
                // string that a NULL becomes.
                if (Var_WorkPlaceArea != DBNull.Value.ToString() && Var_WorkPlaceCity != DBNull.Value.ToString())
                    lbl_WorkPlace.Text = sys.System_Place_Read(Var_WorkPlaceArea, Var_WorkPlaceCity, "1");
            }
        }
        #endregion

        #region 视频会员列表页跳转
        /// <summary>
        /// Page_Load does nothing on postback, so the filters are read from the request again here
        /// rather than taken from the first load.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string Param2 = "0";//发表日期
            string Param3 = "";//关键字

            if (Request.Params["PublishDate"] != null)
                if (pub.IsNumeric(Request.Params["PublishDate"].ToString()) == true)
                    Param2 = pub.ReplaceString(Request.Params["PublishDate"].ToString());
            if (Request.Params["Key"] != null)
                Param3 = pub.ReplaceString(Request.Params["Key"].ToString());

            string strPageNo;
            strPageNo = pub.ReplaceString(txt_PageNo.Text.ToString());
            // The redirect turns the postback into a GET, where Video_Person_Read checks the typed
            // page and falls back to page 1 when it is out of range.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PublishDate=" + Param2 + "&Key=" + Server.UrlEncode(Param3) + "&PageNo=" + strPageNo.ToString());
        }
        #endregion
    }
}
