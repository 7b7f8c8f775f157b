/*
 * Lists the items of one information type for the session's sub-site, 20 per page, with first,
 * previous, next and last links and a go-to-page box. On a first request, Page_Load checks the
 * sub-site state and fills the sub-type dropdown, the hot list and up to five friend links. Then
 * Information_Type_NewRow reads Classid, shows the type name and passes the id to Param_PageNo,
 * which binds the current page and builds the navigation. Each page change is a new GET carrying
 * Classid and PageNo; the go-to button only turns its text box into such a URL.
 */
using System;
using System.Data;
using System.Data.SqlClient; 
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using  DranoVio.Components;


namespace DranoVio.c_Info
{
    public class Employment_List : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_Subid;
        /// <summary>
        /// Name of the type from bst_Information_Type, set only when that row is found.
        /// </summary>
        public string pub_TypeName;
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
        Publics PBLL = new Publics();
        InfoDB IBLL = new InfoDB();
        Database DBLL = new Database();


        private void Page_Load(object sender, EventArgs e)
        {
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                // Set before the IsPostBack check, so it is also available to the go-to-page
                // handler's request.
                pub_Subid = Session["Subid"].ToString();
                if (!Page.IsPostBack)
                {
                    Param_Title();
                    Information_Type_Bind();
                    Information_Hot();
                    SubSite_FriendLink();
                    // Runs after the side panels, so an unknown Classid leaves the main list empty
                    // while the rest of the page is still filled.
                    Information_Type_NewRow();
                }
            }
        }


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


        //============================================================================================
        #region 私有方法
        //============================================================================================

        /// <summary>
        /// 分站状态
        /// </summary>
        private void Param_Title()
        {
            Systems SBLL = new Systems();

            SqlDataReader Reader = SBLL.System_Parameter_Title(pub_Subid);
            if (Reader != null)
            {
                // Only the exact text "False" closes the sub-site: its CloseInfo is written and
                // the response ends, so neither WebName nor the later loaders run.
                if (Reader["WebState"].ToString() == "False")
                {
                    Response.Write(Reader["CloseInfo"].ToString());
                    Reader.Close();
                    Response.End();
                }
                else
                {
                    pub_WebName = Reader["WebName"].ToString();
                }
                Reader.Close();
            }
        }

        
        /// <summary>
        /// 资讯列表
        /// </summary>
        private void Information_Type_NewRow()
        {
            string strSql;
            // The default "0" is used when Classid is absent, fails IsNumeric or overflows a long;
            // TryParse also normalises the value, e.g. "007" becomes "7".
            string myNewid = "0";

            //捕获类型
            if (Request.Params["Classid"] != null)
            {
                if (PBLL.IsNumeric(Request.Params["Classid"].ToString()))
                {
                    long Typeid;
                    if (long.TryParse(Request.Params["Classid"].ToString(), out Typeid))
                    {
                        myNewid = Typeid.ToString();
                    }
                }
            }


            //显示当前类型名称
            strSql = "Select TypeName From [bst_Information_Type] Where Mid=" + myNewid.ToString() ;
            SqlDataReader EReader = DBLL.ReaderRow(strSql);
            // There is no else branch: if the type row is not read, Param_PageNo is never called,
            // and the list, page label and links stay unbound.
            if (EReader != null)
            {
                pub_TypeName = EReader["TypeName"].ToString();
                // The normalised id, not the raw query text, is passed on and later written into
                // every page link.
                Param_PageNo(myNewid);
                EReader.Close();
            }
        }



        /// <summary>
        /// 载入资讯记录集
        /// </summary>
        private void Param_PageNo(string Classid)
        {
            string Subid = pub_Subid;

            //绑定资讯记录集
            DataView mydata = IBLL.Information_List(Classid , Subid );
            // PagedDataSource wraps the whole view and exposes one 20-row window; PageCount is the
            // row count divided by 20, rounded up, e.g. 45 rows give 3 pages.
            PagedDataSource objPds = new PagedDataSource();
            objPds.DataSource = mydata;
            objPds.AllowPaging = true;
            objPds.PageSize = 20;//定义页大小

            //捕获页号
            int newPages = 1;
            string PageNo;
            if (Request.Params["PageNo"] != null)
            {
                PageNo = PBLL.ReplaceString(Request.Params["PageNo"].ToString());//PageNo
                // PageNo is kept only if it is numeric and between 1 and PageCount; anything else,
                // e.g. PageNo=5 with 3 pages, falls back to page 1. The && checks stop at the
                // first false one, so Convert.ToInt32 sees only values IsNumeric accepted.
                if ((PBLL.IsNumeric(PageNo)==true) && (Convert.ToInt32(PageNo)>=1) && (Convert.ToInt32(PageNo)<=objPds.PageCount))
                {
                    newPages = Convert.ToInt32(PageNo);
                }
            }
            // CurrentPageIndex is zero-based, so page 3 becomes index 2.
            objPds.CurrentPageIndex = newPages - 1;
            //显示导航按钮

            lbl_PageNo.Text = "共<font color=#ff0000>" + mydata.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPds.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + newPages.ToString() + "</font>页";

            // The box shows the page actually displayed, which differs from the requested PageNo
            // after a fallback.
            txt_PageNo.Text = newPages.ToString();
            // On the first page, First and Prev get no URL here and turn grey; otherwise they
            // point to page 1 and newPages-1. Example: on page 2 of 3, Prev goes to PageNo=1, and
            // Next and Last both go to 3.
            if (!objPds.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Classid + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Classid + "&PageNo=" + Convert.ToString(newPages - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            if (!objPds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Classid + "&PageNo=" + Convert.ToString(newPages + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Classid + "&PageNo=" + objPds.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }

            // Binding the paged source renders only the current page's rows; the view is disposed
            // after binding.
            lit_Info_List.DataSource = objPds;
            lit_Info_List.DataBind();
            mydata.Dispose();
        }



        /// <summary>
        /// 跳转到指定页数
        /// </summary>
        protected void btn_GoPage_Click(object sender, EventArgs e)
        {
            //捕获类型
            string Classid = "0" ;
            // Classid is read from the request the same way as in Information_Type_NewRow, so the
            // redirect stays on the current type, or uses 0.
            if (Request.Params["Classid"] != null)
            {
                if (PBLL.IsNumeric(Request.Params["Classid"].ToString()))
                {
                    long Typeid;
                    if (long.TryParse(Request.Params["Classid"].ToString(), out Typeid))
                    {
                        Classid = Typeid.ToString();
                    }
                }
            }


            // The typed page is not range-checked here; on the next request, Param_PageNo replaces
            // an invalid or out-of-range number with page 1.
            string PageNo = PBLL.ReplaceString(txt_PageNo.Text.ToString());
            // The redirect turns the postback into a GET, because Page_Load binds the lists only
            // when IsPostBack is false.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid + "&PageNo=" + PageNo.ToString() );
        }



        /// <summary>
        /// 招聘子类型
        /// </summary>
        private void Information_Type_Bind()
        {
            string Classid = "1001" ;
            // Child types of the fixed parent 1001 are added in Orderid order, with TypeName as
            // text and Mid as value.
            string strSql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + Classid + " Order By Orderid Asc" ;
            SqlDataReader RReader = DBLL.ReaderRows(strSql);            
            while (RReader.Read())
            {
                ddl_Classid.Items.Add(new ListItem(RReader["TypeName"].ToString(), RReader["Mid"].ToString()));
            }
            RReader.Close();            
        }


        /// <summary>
        /// 载入热点信息
        /// </summary>
        private void Information_Hot()
        {
            string Subid = pub_Subid;
            string Classid = "1001";

            //绑定热点信息记录集
            DataView mydata = IBLL.Information_Hot(Classid,Subid);
            lit_Info_Hot.DataSource = mydata;
            lit_Info_Hot.DataBind();
            mydata.Dispose();
        }




        /// <summary>
        /// 载入友情链接
        /// </summary>
        private void SubSite_FriendLink()
        {
            string Subid = pub_Subid;
            string strSql;

            //绑定友情链接记录集
            strSql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Subid + " Order By OrderNum Asc" ;
            // Returns at most five links of this sub-site with Flag=1, Classid=0 and Style=0, in
            // OrderNum order; SQL Left cuts each LinkName to its first 12 characters.
            DataView mydata = DBLL.ReaderDataView(strSql);
            lit_Friend.DataSource = mydata;
            lit_Friend.DataBind();
            mydata.Dispose();

        }

        #endregion
    }
}
