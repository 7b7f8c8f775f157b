/*
 * Filters job postings by trade, work place, publish date and a keyword taken from the request,
 * and shows the matches 20 per page for the session's site. Page_Load redirects when Subid is
 * missing. On the first request only, it reads the site settings, fills the drop-downs and binds
 * the results. subDataBind and btn_GoPage_Click each parse the same four filters from the request.
 * Every paging link repeats them, so moving between pages keeps the same search. Job_ItemDataBound
 * fills each row's work-place label during binding.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Headhunt
{
    public class Job_Search : System.Web.UI.Page
    {
        /// <summary>
        /// Public for the .aspx markup. pub_Subid is set in Page_Load before subReadSysPara and
        /// subDataBind use it.
        /// </summary>
        public string pub_WebName, pub_WebDomain, pub_Subid;//设置公共变量
        protected System.Web.UI.WebControls.DropDownList ddl_Trade;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
        protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
        protected System.Web.UI.WebControls.DataList lit_Job;
        protected System.Web.UI.WebControls.Label lbl_PageNo;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;

        Publics _Publics = new Publics();
        Systems _Systems = new Systems();
        Database _Database = new Database();
        HeadhuntDB _HeadhuntDB = new HeadhuntDB();

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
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
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Every request, including a postback, needs Subid in session; without it nothing is
            // loaded.
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                // On a postback the lists come back from view state, and only the Go button
                // handler runs.
                if (!Page.IsPostBack)
                {
                    this.subReadSysPara();
                    this.subListTrade();
                    this.subListJobPlace();
                    this.subDataBind();
                }
            }
        }

        //读取网站参数
        private void subReadSysPara()
        {
            Systems _System = new Systems();
            SqlDataReader _Reader = _System.System_Parameter_Title(pub_Subid);

            if (_Reader != null)
            {
                // When the site is marked closed, only CloseInfo is sent and Response.End stops
                // the request before anything is bound.
                if (_Reader["WebState"].ToString() == "False")
                {
                    Response.Write(_Reader["CloseInfo"].ToString()); _Reader.Close(); Response.End();//关闭网站
                }

                pub_WebName = _Reader["WebName"].ToString();
                pub_WebDomain = _Reader["WebDomain"].ToString();

                _Reader.Close();
            }
        }

        #region 绑定下拉菜单

        //绑定专业类别
        private void subListTrade()
        {
            string Sql;
            SqlDataReader _Reader;

            Sql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
            _Reader = _Database.ReaderRows(Sql);
            while (_Reader.Read())
            {
                this.ddl_Trade.Items.Add(new ListItem(_Reader["cnName"].ToString(), _Reader["TID"].ToString()));
            }
            _Reader.Close();
        }

        //获取工作地点
        private void subListJobPlace()
        {
            string Sql;
            SqlDataReader _Reader;

            Sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            _Reader = _Database.ReaderRows(Sql);
            while (_Reader.Read())
            {
                this.ddl_WorkPlace.Items.Add(new ListItem(_Reader["cnPlaceName"].ToString(), _Reader["Pid"].ToString()));
            }
            _Reader.Close();
        }

        #endregion

        //过滤职位信息(分页)
        public void subDataBind()
        {
            string _subid;
            string _classid_1;
            string _classid_2;
            string _classid_3;
            string _sqlword;
            DataView _DataView;
            PagedDataSource pds = new PagedDataSource();
            int CurPage = 1;
            int DataSum;

            _subid = pub_Subid;

            // "0" is what Headhunt_Job_Search receives for a filter that is absent or not numeric.
            // The keyword defaults to empty.
            _classid_1 = "0";
            _classid_2 = "0";
            _classid_3 = "0";
            _sqlword = "";

            if (Request.Params["Trade"] != null)
            {
                // The numeric test runs on the raw value and ReplaceString on the kept one, so
                // Trade=abc leaves _classid_1 at "0".
                if (_Publics.IsNumeric(Request.Params["Trade"].ToString()))
                {
                    _classid_1 = _Publics.ReplaceString(Request.Params["Trade"].ToString());
                }
            }
            if (Request.Params["WorkPlace"] != null)
            {
                if (_Publics.IsNumeric(Request.Params["WorkPlace"].ToString()))
                {
                    _classid_2 = _Publics.ReplaceString(Request.Params["WorkPlace"].ToString());
                }
            }

            if (Request.Params["PublishDate"] != null)
            {
                if (_Publics.IsNumeric(Request.Params["PublishDate"].ToString()))
                {
                    _classid_3 = _Publics.ReplaceString(Request.Params["PublishDate"].ToString());
                }
            }
            // The keyword gets no numeric test; any text is kept after ReplaceString.
            if (Request.Params["Key"] != null)
            {
                _sqlword = _Publics.ReplaceString(Request.Params["Key"].ToString());
            }


            // Argument order is trade, work place, publish date, keyword, then Subid.
            _DataView = _HeadhuntDB.Headhunt_Job_Search(_classid_1, _classid_2, _classid_3, _sqlword, _subid);
            pds.DataSource = _DataView;
            pds.AllowPaging = true;
            pds.PageSize = 20;
            // PageCount already reflects the filtered view and the page size of 20. Example: 41
            // matches give 3 pages, so PageNo=3 is used, while PageNo=4 or a non-number leaves
            // CurPage at 1.
            if (Request.Params["PageNo"] != null)
            {
                string PageNo;
                PageNo = _Publics.ReplaceString(Request.Params["PageNo"].ToString());
                if (_Publics.IsNumeric(PageNo))
                {
                    if ((Convert.ToInt32(PageNo) >= 1) && (Convert.ToInt32(PageNo) <= pds.PageCount))
                    {
                        CurPage = Convert.ToInt32(PageNo);
                    }
                }
            }

            pds.CurrentPageIndex = CurPage - 1;
            // Counted on the whole filtered view, not the current page.
            DataSum = _DataView.Count;//取得记录总数

            //显示记录数,总页数，当前页等
            lbl_PageNo.Text = "共<font color=#ff0000>" + DataSum + "</font>条 分<font color=#ff0000>" + pds.PageCount + "</font>页 | 当前第<font color=#ff0000>" + CurPage + "</font>页";
            txt_PageNo.Text = CurPage.ToString();
            //处理页索引
            if (!pds.IsFirstPage)
            {
                // Links are built from the filter values actually used, so an ignored non-numeric
                // filter comes back as 0. The keyword is URL-encoded because it may contain
                // spaces, '&' or non-ASCII text. PageNo is appended last.
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + _classid_1 + "&WorkPlace=" + _classid_2 + "&PublishDate=" + _classid_3 + "&Key=" + Server.UrlEncode(_sqlword);
                hyl_First.NavigateUrl = hyl_First.NavigateUrl + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + _classid_1 + "&WorkPlace=" + _classid_2 + "&PublishDate=" + _classid_3 + "&Key=" + Server.UrlEncode(_sqlword);
                hyl_Prev.NavigateUrl = hyl_Prev.NavigateUrl + "&PageNo=" + Convert.ToString(CurPage - 1);
            }
            else
            {
                // On the first page First and Prev keep no URL and are only grayed.
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            // Next points at CurPage+1 and Last at PageCount; both are grayed on the last page,
            // including when there is only one page.
            if (!pds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + _classid_1 + "&WorkPlace=" + _classid_2 + "&PublishDate=" + _classid_3 + "&Key=" + Server.UrlEncode(_sqlword);
                hyl_Next.NavigateUrl = hyl_Next.NavigateUrl + "&PageNo=" + Convert.ToString(CurPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + _classid_1 + "&WorkPlace=" + _classid_2 + "&PublishDate=" + _classid_3 + "&Key=" + Server.UrlEncode(_sqlword);
                hyl_Last.NavigateUrl = hyl_Last.NavigateUrl + "&PageNo=" + pds.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }

            lit_Job.DataSource = pds;
            lit_Job.DataBind();
            _DataView.Dispose();
        }

        //ItemDataBound
        protected void Job_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if ((e.Item.ItemType == ListItemType.AlternatingItem) || (e.Item.ItemType == ListItemType.Item))
            {
                System.Web.UI.WebControls.Label lbl_WorkPlace = (System.Web.UI.WebControls.Label)(e.Item.FindControl("lbl_WorkPlace"));
                DataRowView drv = (DataRowView)e.Item.DataItem;
                // The fourth column of the bound row is read by position and split on '-'. For
                // "1001-1005", the trimmed "1001" and "1005" go to System_Place_Read with "1". An
                // empty value leaves the label as the template set it.
                string str = drv.Row.ItemArray[3].ToString();
                if (str.Length > 0)
                {
                    string strPlace = str;
                    string[] strArrPlace = strPlace.Split('-');
                    lbl_WorkPlace.Text = _Systems.System_Place_Read(strArrPlace[0].Trim(), strArrPlace[1].Trim(), "1");
                }
            }
        }
        
        //跳转到。。页
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            // The filters are parsed again here because subDataBind keeps them only in locals.
            // Request.Params includes the query string of the URL the form posted back to.
            string MyPage;
            string _classid_1;
            string _classid_2;
            string _classid_3;
            string _sqlword;

            _classid_1 = "0";
            _classid_2 = "0";
            _classid_3 = "0";
            _sqlword = "";

            if (Request.Params["Trade"] != null)
            {
                if (_Publics.IsNumeric(Request.Params["Trade"].ToString()))
                {
                    _classid_1 = _Publics.ReplaceString(Request.Params["Trade"].ToString());
                }
            }
            if (Request.Params["WorkPlace"] != null)
            {
                if (_Publics.IsNumeric(Request.Params["WorkPlace"].ToString()))
                {
                    _classid_2 = _Publics.ReplaceString(Request.Params["WorkPlace"].ToString());
                }
            }

            if (Request.Params["PublishDate"] != null)
            {
                if (_Publics.IsNumeric(Request.Params["PublishDate"].ToString()))
                {
                    _classid_3 = _Publics.ReplaceString(Request.Params["PublishDate"].ToString());
                }
            }
            if (Request.Params["Key"] != null)
            {
                _sqlword = _Publics.ReplaceString(Request.Params["Key"].ToString());
            }

            // The typed page number is passed through unchecked; subDataBind treats an
            // out-of-range or non-numeric value as page 1.
            MyPage = _Publics.ReplaceString(txt_PageNo.Text.ToString());
            // Uses the same query layout as the paging links, so the search criteria survive the
            // jump.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Trade=" + _classid_1 + "&WorkPlace=" + _classid_2 + "&PublishDate=" + _classid_3 + "&Key=" + Server.UrlEncode(_sqlword) + "&PageNo=" + MyPage.ToString());

        }
    }
}
