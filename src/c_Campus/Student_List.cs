/*
 * Renders a paged list of the newest student résumés for the site in Session["Subid"], for a
 * logged-in company account. Page_Load runs only on the first GET. It checks the company session
 * and loads site settings, then fills the friend-link list, the newest information list and the
 * résumé list. Get_Student_List reads PageNo from the query string, pages the rows 20 at a time
 * and builds pager links back to this page. Student_New_ItemDataBound turns coded columns of each
 * row into display text, and the Go button turns the typed page number into a new GET carrying
 * PageNo.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using DranoVio.Components;


namespace DranoVio.c_Campus
{
    public class Student_List : System.Web.UI.Page
    {
        /// <summary>
        /// These three fields are set only on the first request: the site id in Page_Load, the name
        /// and domain from the settings row in System_Parameter_Title. On postbacks the name and
        /// domain stay null.
        /// </summary>
        public String pub_WebName;
        public String pub_WebDomain;
        public String pub_Subid;

        protected DataList lit_Friend;
        protected DataList lit_Info_New;
        protected DataList lit_Student_New;
        protected Label lbl_PageNo;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected TextBox txt_PageNo;
        protected Button btn_GoPage;

        private Publics _publics = new Publics();
        private Database _database = new Database();
        private Systems _systems = new Systems();
        private CampusDB _campusDB = new CampusDB();

        private void Page_Load(object sender, EventArgs e)
        {
            // Without a site id nothing can be queried, so the visitor is sent to the home page.
            // Response.Redirect ends the response there, so the else branch never runs for that
            // request.
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
            {
                pub_Subid = Session["Subid"].ToString();
                // All data loading happens on the first request only; a postback from the Go
                // button needs nothing but the redirect made in btn_GoPage_Click.
                if (!this.Page.IsPostBack)
                {
                    // Order matters: the account check redirects before any query runs, and the
                    // settings check can end the response with the closed-site text before any
                    // list is bound.
                    Check_ComUser();
                    System_Parameter_Title();
                    Get_FriendList();
                    Get_Campus_Information_New();
                    Get_Student_List();
                }
            }
        }


        /// <summary>
        /// 检查登录会员参数
        /// </summary>
        private void Check_ComUser()
        {
            // All four session values must be present. Redirect stops the request, which keeps the
            // ToString calls below from running on a missing value.
            if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
                Response.Redirect("../Company/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            String comSetting = Session["comSetting"].ToString();
            String compTerm = Session["comTerm"].ToString();
            // The setting string must contain the substring "13" and the term value must not be
            // "0"; otherwise the request goes to the error page with this page's path as PrevUrl.
            if (comSetting.IndexOf("13") < 0 || compTerm == "0")
                Response.Redirect("../c_Public/Error.aspx?Param=2913&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
        }


        /// <summary>
        /// 取得网站设置参数
        /// </summary>
        private void System_Parameter_Title()
        {
            Systems _company1 = new Systems();
            SqlDataReader _read1 = _company1.System_Parameter_Title(pub_Subid);
            // A null reader means no settings row came back, and the name and domain fields stay
            // unset.
            if (_read1 != null)
            {
                // When the site is switched off, only the stored closing text is written and
                // Response.End stops the page, so none of the lists is bound.
                if (_read1["WebState"].ToString() == "False")
                {
                    Response.Write(_read1["CloseInfo"].ToString());
                    _read1.Close();
                    Response.End();
                }
                pub_WebName = _read1["WebName"].ToString();
                pub_WebDomain = _read1["WebDomain"].ToString();
                _read1.Close();
            }
        }


        /// <summary>
        /// The Load handler is attached before base.OnInit, so Page_Load is in place when the Load
        /// event fires later in the page life cycle.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }


        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }


        /// <summary>
        /// 取得友情链接
        /// </summary> 
        private void Get_FriendList()
        {
            String _sql;
            String pub_Subid = this.pub_Subid;
            // Takes at most five enabled links for this site in OrderNum order, with names cut to
            // 12 characters by SQL Left.
            _sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + pub_Subid + " Order By OrderNum Asc";
            DataView _dr = _database.ReaderDataView(_sql);
            lit_Friend.DataSource = _dr;
            lit_Friend.DataBind();
            // Disposed only after DataBind, which has already built the list items from the view.
            _dr.Dispose();
        }


        /// <summary>
        /// 取得网站政策信息
        /// </summary> 
        private void Get_Campus_Information_New()
        {
            String _sql;
            String pub_Subid = this.pub_Subid;
            // The join to the account table keeps only items whose account belongs to this site.
            // The six most recently updated enabled items are shown, with titles cut to 15
            // characters.
            _sql = "Select Top 6 i.Mid,i.Camid,Left(i.Title,15) As Title,TitleColor,i.UpdateDate From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid";
            _sql += " Where a.Subid=" + pub_Subid + " And i.Flag=1 Order By i.UpdateDate Desc";

            DataView _dr = _database.ReaderDataView(_sql);
            lit_Info_New.DataSource = _dr;
            lit_Info_New.DataBind();
            _dr.Dispose();
        }


        /// <summary>
        /// 取得最新简历
        /// </summary> 
        private void Get_Student_List()
        {
            String pub_Subid = this.pub_Subid;

            DataView _dr1 = _campusDB.Campus_Student_New(pub_Subid);
            PagedDataSource _page1 = new PagedDataSource();
            _page1.DataSource = _dr1;
            _page1.AllowPaging = true;
            // Twenty rows per page: for 45 rows PageCount is 3, and page 3 shows rows 41 to 45.
            _page1.PageSize = 20;
            Int32 _pageno = 1;
            String _pageno1;
            // A missing, non-numeric or out-of-range PageNo leaves page 1. With 45 rows, PageNo=5
            // fails the <= PageCount test and page 1 is shown. The && chain runs Convert.ToInt32
            // only after IsNumeric passes.
            if (Request.Params["PageNo"] != null)
            {
                _pageno1 = _publics.ReplaceString(Request.Params["PageNo"].ToString());
                if (_publics.IsNumeric(_pageno1) && Convert.ToInt32(_pageno1) >= 1 && Convert.ToInt32(_pageno1) <= _page1.PageCount)
                    _pageno = Convert.ToInt32(_pageno1);
            }
            // PagedDataSource counts pages from zero while PageNo counts from one, hence the minus
            // one.
            _page1.CurrentPageIndex = _pageno - 1;
            // The label text is HTML showing total rows, page count and current page, each in red.
            lbl_PageNo.Text = "共<font color=#ff0000>" + _dr1.Count.ToString() + "</font>条 分<font color=#ff0000>" + _page1.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + _pageno.ToString() + "</font>页";
            txt_PageNo.Text = _pageno.ToString();
            // On the first page, First and Prev get no NavigateUrl and are only greyed. Otherwise
            // they point to PageNo=1 and to the previous page, so page 3 gives Prev PageNo=2.
            if (!_page1.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(_pageno - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            // The same rule holds at the end. On page 3 of 3, Next and Last are greyed; on page 1
            // of 3 they point to PageNo=2 and PageNo=3.
            if (!_page1.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(_pageno + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + _page1.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            lit_Student_New.DataSource = _page1;
            lit_Student_New.DataBind();
            _dr1.Dispose();
        }


        /// <summary>
        /// Runs once per bound item. Header, footer and separator items carry no data row, so the
        /// item type test skips them.
        /// </summary>
        protected void Student_New_ItemDataBound(Object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label _sex = (Label)e.Item.FindControl("lbl_Sex");
                Label _degree = (Label)e.Item.FindControl("lbl_Degree");
                Label _wishJob = (Label)e.Item.FindControl("lbl_WishJob");
                Label _workPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                // Columns are read by position, so the query behind Campus_Student_New must keep
                // sex, degree, wished job and work place at indexes 3 to 6.
                String _sex1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                String _degree1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                String _wishJob1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                String _workPlace1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

                _sex.Text = _publics.Person_Sex(_sex1);
                _degree.Text = _systems.System_Degree_Read(_degree1, "1");

                String[] _wishJob2;
                // Null or empty values leave the label as the template has it. The value is split
                // on '-' and its first two parts are passed on, so it must hold at least one '-'.
                if (_wishJob1 != System.DBNull.Value.ToString() && _wishJob1 != "")
                {
                    _wishJob2 = _wishJob1.Split('-');
                    _wishJob.Text = _systems.System_JobType_Read(_wishJob2[0], _wishJob2[1], "1");
                    // Names longer than 14 characters are cut to 12. A 15-character name shows 12
                    // characters, while a 14-character one stays whole.
                    if (_wishJob.Text.Length > 14)
                        _wishJob.Text = _wishJob.Text.Substring(0, 12);
                }

                String[] _workPlace2;
                String[] _workPlace3;
                // Only the first entry of a '|'-separated list is shown: for "x-y|z-w" the parts
                // "x" and "y" are looked up. That first entry must contain a '-'.
                if (_workPlace1 != System.DBNull.Value.ToString() && _workPlace1.Length > 0)
                {
                    _workPlace2 = _workPlace1.Split('|');
                    _workPlace3 = _workPlace2[0].Split('-');
                    _workPlace.Text = _systems.System_Place_Read(_workPlace3[0], _workPlace3[1], "1");
                }
            }
        }


        /// <summary>
        /// PageNo is not range-checked here. The next GET runs it through Get_Student_List, which
        /// falls back to page 1 for bad values.
        /// </summary>
        protected void btn_GoPage_Click(Object sender, EventArgs e)
        {
            String _pageno;

            _pageno = _publics.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Server.UrlEncode(_pageno.ToString()));
        }
    }
}
