/*
 * Lists urgent job postings for the current site section, twenty per page, with first, previous,
 * next and last links and a go-to-page box. Page_Load needs a section id in the session and, on
 * the first request only, reads site settings and then binds the data. Get_Data wraps the DataView
 * from PersonDB in a PagedDataSource, picks the page from the PageNo request value, and builds
 * navigation links back to this same page. Job_Urgent_ItemDataBound then formats each row's work
 * place and pay. The Go button turns the typed number into a PageNo query and redirects, so every
 * page change arrives as a fresh non-postback request.
 */
using System;
using System.Drawing;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Mail;
using DranoVio.Components;

namespace DranoVio.c_Person
{
	/// <summary>
	/// Urgent_List 的摘要说明。
	/// </summary>
	public class Urgent_List : System.Web.UI.Page
	{
        /// <summary>
        /// Set by SystemPar_Init from the WebName column and left public so the page markup can
        /// read it.
        /// </summary>
        public string pub_WebName = "";    //网站名称
        public string pub_WebDomain = "";  //虚拟目录	
        /// <summary>
        /// Copied from Session["Subid"] on every request and used as the section key for the
        /// settings lookup and the urgent-job search.
        /// </summary>
        public string pub_Subid = "";      //栏目标识    
        private Publics publics = new Publics();
        private Systems systems = new Systems();
        private Database database = new Database();
        private PersonDB personDB = new PersonDB();
        protected DataList lit_Job_Urgent;
        protected Label lbl_PageNo;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected TextBox txt_PageNo;
        protected Button btn_GoPage;



        #region  Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
            base.OnInit(e);
        }
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

        /// <summary>
        /// 页面初始化
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(url) ends the response, so the ToString below is never reached
            // when the session has no section id.
            if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
            pub_Subid = Session["Subid"].ToString(); //栏目标识

            // Binding happens only on the first request, because paging uses query-string links
            // and the Go button redirects instead of rebinding on postback.
            if (!Page.IsPostBack)
            {
                this.SystemPar_Init();    //系统参数
                this.Get_Data();
            }
        }

        //系统参数
        private void SystemPar_Init()
        {
            Systems systems = new Systems();
            // The fields are indexed without calling Read, so this code relies on the reader
            // coming back already on its row, or null when there is none.
            SqlDataReader r = systems.System_Parameter_Title(this.pub_Subid);
            if (r != null)
            {
                // When the site is switched off, the closing message is written and Response.End
                // stops the page, so WebName and the job list are never filled.
                if (r["WebState"].ToString() == "False")
                {
                    Response.Write(r["CloseInfo"].ToString());
                    r.Close();
                    Response.End();
                }
                this.pub_WebName = r["WebName"].ToString();
                r.Close();
            }
        }


        #region 读取数据
        private void Get_Data()
        {
            string Subid = pub_Subid;
            DataView myView = personDB.Search_Job_Urgent(Subid);
            PagedDataSource MyPage = new PagedDataSource();
            MyPage.DataSource = myView;
            MyPage.AllowPaging = true;
            // PageCount follows from this size; for example, 45 rows give 3 pages, the last
            // holding 5.
            MyPage.PageSize = 20;
            int currentpagenumber = 1;
            string PageNo;

            #region 当前页数
            // Request.Params looks through the query string, form, cookies and server variables,
            // in that order.
            if (Request.Params["PageNo"] != null)
            {
                PageNo = publics.ReplaceString(Request.Params["PageNo"].ToString());
                if (publics.IsNumeric(PageNo))
                {
                    // Anything non-numeric or outside 1 to PageCount leaves page 1. For example,
                    // PageNo=9 with 3 pages shows page 1.
                    if (Convert.ToInt32(PageNo) >= 1 && Convert.ToInt32(PageNo) <= MyPage.PageCount)
                    {
                        currentpagenumber = Convert.ToInt32(PageNo);
                    }
                }
            }
            // CurrentPageIndex is zero-based, while the query string, label and text box all use
            // one-based numbers.
            MyPage.CurrentPageIndex = currentpagenumber - 1;
            #endregion

            #region 首页、前页、后页、末页
            //首页、前页、后页、末页
            lbl_PageNo.Text = "共<font color=#ff0000>" + myView.Count + "</font>条 分<font color=#ff0000>" + MyPage.PageCount + "</font>页 | 当前第<font color=#ff0000>" + currentpagenumber + "</font>页";
            txt_PageNo.Text = currentpagenumber.ToString();
            //设置显示的连接
            if (MyPage.IsFirstPage != true)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(currentpagenumber - 1);
            }
            else
            {
                hyl_First.ForeColor = Color.Gray;
                hyl_Prev.ForeColor = Color.Gray;
            }
            // On the last page, Next and Last stay unlinked and grey. Otherwise they point to the
            // current page plus one and to PageCount.
            if (MyPage.IsLastPage != true)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(currentpagenumber + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + MyPage.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = Color.Gray;
                hyl_Last.ForeColor = Color.Gray;
            }
            #endregion

            lit_Job_Urgent.DataSource = MyPage;
            lit_Job_Urgent.DataBind();
            // DataBind has already built the list items from the rows by this point.
            myView.Dispose();
        }

        /// <summary>
        /// Only Item and AlternatingItem rows are handled. Columns are read by position (5 work
        /// place, 6 monthly pay, 7 agreement flag), so the column order of Search_Job_Urgent's
        /// result must stay fixed.
        /// </summary>
        protected void Job_Urgent_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                Label lbl_MonthPay = (Label)e.Item.FindControl("lbl_MonthPay");

                string WorkPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string MonthPay = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string Agreement = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

                if (WorkPlace != DBNull.Value.ToString() && WorkPlace.Length > 0)
                {
                    // Only the first '|'-separated place is shown. Its two '-' parts become the
                    // arguments to System_Place_Read; for example, "A-B|C-D" uses A and B. The
                    // first part therefore needs a '-' in it.
                    string[] strZone = WorkPlace.Split('|')[0].Split(Convert.ToChar("-"));
                    lbl_WorkPlace.Text = systems.System_Place_Read(strZone[0], strZone[1], "1");  // 格式化地区
                }
                // An agreement flag of "1" shows the negotiable wording and takes precedence over
                // any MonthPay value.
                if (Agreement == "1")
                {
                    lbl_MonthPay.Text = "面议";
                }
                else if (MonthPay != DBNull.Value.ToString())
                {
                    lbl_MonthPay.Text = publics.Company_MonthPay(MonthPay);
                }
            }
        }
        #endregion

        //Go... 
        protected void btn_GoPage_Click(object sender, EventArgs e)
        {
            // The text box value is cleaned with ReplaceString and passed on as-is. Get_Data does
            // the numeric and range checks when the redirected request arrives.
            string PageNo = publics.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + PageNo.ToString());
        }

    }
}
