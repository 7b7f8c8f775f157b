/*
 * Lists all live part-time postings twenty per page, with the search drop-downs above them. On the
 * first request Page_Load checks whether the site is switched on, fills the drop-downs and calls
 * BindPlurality. BindPlurality wraps the rows from Plurality_Company_All in a PagedDataSource and
 * takes the page number from the PageNo query value. It then writes the count summary and sets the
 * first, previous, next and last links. Job_ItemDataBound decodes the place and job-property codes
 * for each row, and the go-to-page button only redirects with a PageNo value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.Plurality
{
    public class Person_List : System.Web.UI.Page
    {

        #region Implemented Interfaces

        #region IWebPart
        public string pub_WebName;
        public string pub_WebDomain;
        #endregion

        #endregion

        #region Declarations
        protected DataList lit_Job;
        protected DropDownList ddl_JobType;
        protected DropDownList ddl_PublishDate;
        protected DropDownList ddl_WorkPlace;
        protected TextBox txt_Key;
        /// <summary>
        /// BindPlurality fills these paging controls: the summary label, the four navigation links,
        /// and the page box with its button.
        /// </summary>
        protected Label lbl_PageNo;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected TextBox txt_PageNo;
        protected Button btn_GoPage;
        Components.Publics pub = new Components.Publics();
        Components.Systems dbSystem = new Components.Systems();
        Components.Database db = new Components.Database();
        Components.PluralityDB dbPlurality = new Components.PluralityDB();
        #endregion



        #region Page_Load
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 表单设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent attaches Page_Load before the base lifecycle raises Load.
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

        private void Page_Load(object sender, System.EventArgs e)
        {
            if ( !Page.IsPostBack ) {
                // BindWeb comes first, so a closed site ends the response before the list queries
                // run.
                BindWeb();
                BindJobType();
                BindWorkPlace();
                BindPlurality();
            }
        }
        #endregion

        #region User Defined Function
        /// <summary>
        /// 绑定网站信息
        /// </summary>
        private void BindWeb()
        {
            int Sid = 0;
            Components.Systems dbSystem = new DranoVio.Components.Systems();
            SqlDataReader dr = dbSystem.System_Parameter_Title( Sid.ToString() );
            if (dr != null)
            {
                //是否开启web服务,如果返回false则读取关闭原因，并停止底层代码执行
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    // Response.End stops the request here, so a closed site skips the remaining
                    // fields and all later Bind methods.
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
                //[结束]关闭数据读取器
                dr.Close();
            }
        }

        /// <summary>
        /// 绑定职位类别
        /// </summary>
        private void BindJobType()
        {
            string sql = "Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
            SqlDataReader dr = db.ReaderRows(sql);
            while (dr.Read())
            {
                // Each job type becomes an item with cnName as its text and Mid as its value, in
                // Orderid order.
                this.ddl_JobType.Items.Add(new ListItem(dr["cnName"].ToString(), dr["Mid"].ToString()));
            }
            dr.Close();
        }

        /// <summary>
        /// 绑定工作地点
        /// </summary>
        private void BindWorkPlace()
        {
            string sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            SqlDataReader dr = db.ReaderRows(sql);
            while (dr.Read())
            {
                // Only top-level places (Parentid=0) whose Pid is above 1000 are offered.
                this.ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
            }
            dr.Close();
        }

        /// <summary>
        /// 绑定招聘职位
        /// </summary>
        private void BindPlurality()
        {
            //分页数据
            string Flag = "0";
            // Flag "0" is passed straight to Plurality_Company_All. The whole result is loaded,
            // and PagedDataSource then slices out one page of 20 rows.
            DataView dv = dbPlurality.Plurality_Company_All(Flag);
            PagedDataSource pds = new PagedDataSource();
            pds.DataSource = dv;
            //允许分页
            pds.AllowPaging = true;
            //每页显示20条
            pds.PageSize = 20;
            int pageNo = 1;
            //绑定翻页状态
            if (Request.Params["PageNo"] != null ) {
                string no = pub.ReplaceString(Request.Params["PageNo"].ToString());
                // A PageNo value is kept only if it is numeric and between 1 and PageCount;
                // otherwise page 1 is shown. For example, 45 rows give 3 pages, so PageNo=3 shows
                // rows 41 to 45, while PageNo=5 or PageNo=abc falls back to 1.
                if (pub.IsNumeric(no) && Convert.ToInt32(no)>=1 && Convert.ToInt32(no)<=pds.PageCount)
                    pageNo = Convert.ToInt32(no); ;
            }
            // CurrentPageIndex counts from zero, hence pageNo - 1.
            pds.CurrentPageIndex = pageNo - 1;
            // The summary uses the full row count and page count, not the rows on the current
            // page.
            this.lbl_PageNo.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + pds.PageCount + "</font>页 | 当前第<font color=#ff0000>" + pageNo + "</font>页";
            this.txt_PageNo.Text = pageNo.ToString();
            //设置翻页按钮的可用性
            if (!pds.IsFirstPage)
            {
                // Away from the first page, First links to page 1 and Previous to pageNo-1. On the
                // first page both are greyed and given no target.
                this.hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=1";
                this.hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(pageNo - 1);
            }
            else
            {
                this.hyl_First.ForeColor = System.Drawing.Color.Gray;
                this.hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            if (!pds.IsLastPage)
            {
                // For example, on page 2 of 3 both Next and Last link to PageNo=3. On the last
                // page both are greyed and given no target.
                this.hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(pageNo + 1);
                this.hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + pds.PageCount.ToString();
            }
            else
            {
                this.hyl_Next.ForeColor = System.Drawing.Color.Gray;
                this.hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            // Binding raises Job_ItemDataBound for each row, and dv is disposed only after the
            // bind has read it.
            this.lit_Job.DataSource = pds;
            this.lit_Job.DataBind();
            dv.Dispose();            
        }

        protected void Job_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if ( e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                Label lbl_JobProperty = (Label)e.Item.FindControl("lbl_JobProperty");
                // Positions 5 and 6 of each row are read as WorkPlace and JobProperty, so they
                // depend on the column order from Plurality_Company_All.
                string WorkPlace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string JobProperty = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                //绑定工作地区
                if (WorkPlace.Length > 0)
                {
                    // Splits "X - Y" into the two trimmed codes. A non-empty value needs at least
                    // one '-', and an empty value leaves the label unset.
                    string[] PlaceArray = WorkPlace.Split('-');
                    lbl_WorkPlace.Text = dbSystem.System_Place_Read(PlaceArray[0].Trim(), PlaceArray[1].Trim(), "1");
                }
                //绑定职位性质
                lbl_JobProperty.Text = pub.Plurality_JobProperty(JobProperty);
            }
        }
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            // The typed value is passed on as it stands. This postback skipped binding in
            // Page_Load, and on the redirected GET BindPlurality falls back to page 1 if the value
            // is not a valid page.
            string GoPageNo = pub.ReplaceString(this.txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + GoPageNo.ToString());
        }
        #endregion
    }
}
