/*
 * Lists, fifteen per page, the rows that bso.Offices_Person_Showme returns for the session's
 * Subid, and lets the operator act on the checked rows. Page_Load sends the visitor to Login.aspx
 * unless Subid and SuperName are in the session and System_Subweb_Valid accepts them. It then
 * binds the grid only on the first request. The page number arrives as the PageNo query value, and
 * BindDataList_Showme writes the resolved number into txt_PageNo. PersonList_ItemDataBound reads
 * that box to number the rows, and the button handlers copy it into their redirects. Mailing
 * forwards the checked Perid values to Person_SendMail.aspx, and cancelling clears the Showme
 * columns of each checked member.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_WOffices
{
    /// <summary>
    /// Person_Showme 的摘要说明。
    /// </summary>
    public class Person_Showme : System.Web.UI.Page
    {
        protected Publics      bsp = new Publics();
        protected Offices      bso = new Offices();
        protected PersonDB     bsr = new PersonDB();
        protected Database     bsd = new Database();

        protected System.Web.UI.WebControls.Label      lbl_Page;
        protected System.Web.UI.WebControls.HyperLink  hyl_First;
        protected System.Web.UI.WebControls.HyperLink  hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink  hyl_Next;
        protected System.Web.UI.WebControls.HyperLink  hyl_Last;
        protected System.Web.UI.WebControls.TextBox    txt_PageNo;
        protected System.Web.UI.WebControls.Button     btn_GoPage;

        protected System.Web.UI.WebControls.Button     btn_NoShowme;
        protected System.Web.UI.WebControls.Button     btn_SendMail;
        protected System.Web.UI.WebControls.Button     btn_Auditing;
        protected System.Web.UI.WebControls.Button     btn_Password;

        protected System.Web.UI.WebControls.DataGrid   grd_PersonList;



        /// <summary>
        /// Set from the session at the top of each Page_Load and passed as the filter to
        /// Offices_Person_Showme.
        /// </summary>
        public string pub_Subid;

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
            // Response.Redirect ends the response here by default, so the ToString below is only
            // reached when Subid exists.
            if(Session["Subid"]==null) Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString();

            // Runs on postbacks too, so every button handler below executes only after the session
            // has been checked again.
            SuperiorCheck();	//检测会员登陆状态
            if (!this.Page.IsPostBack)
            {
                // On postback the grid is not re-queried; the handlers read DataKeys and
                // checkboxes from the grid as ASP.NET restored it from the posted page.
                BindDataList_Showme();

                // The browser confirm returns false on Cancel, which stops the postback, so
                // btn_NoShowme_Click does not run for that click.
                btn_NoShowme.Attributes.Add("onclick","return confirm('确认取消选中会员的自荐资格？');");
            }
        }


        /// <summary>
        /// Validates the SuperName and Subid pair through System_Subweb_Valid; the local pub_Subid
        /// hides the field of the same name and leaves it unchanged.
        /// </summary>
        private void SuperiorCheck()
        {
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string pub_SuperName = Session["SuperName"].ToString();
                string pub_Subid = Session["Subid"].ToString();

                if(!bso.System_Subweb_Valid(pub_SuperName,pub_Subid)) Response.Redirect("Login.aspx");
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }


        private void BindDataList_Showme()
        {
            string myWhere = pub_Subid;
            System.Data.DataView myDataView = bso.Offices_Person_Showme(myWhere);
            PagedDataSource MyPage = new PagedDataSource();
            MyPage.DataSource = myDataView;
            MyPage.AllowPaging = true;
            MyPage.PageSize = 15;

            int curpage = 1;
            string PageNo;

            // A PageNo that is not numeric or lies outside 1..PageCount is ignored and page 1 is
            // shown; with 40 rows and PageSize 15, PageCount is 3, so PageNo=5 shows page 1.
            if (Request.Params["PageNo"]!=null)
            {		
                PageNo = bsp.ReplaceString(Request.Params["PageNo"].ToString());
                if (bsp.IsNumeric(PageNo) && Convert.ToInt32(PageNo)>= 1 && Convert.ToInt32(PageNo) <= MyPage.PageCount)				
                    curpage = Convert.ToInt32(PageNo); 
            }
			
            // PagedDataSource counts pages from zero, so page 1 is index 0.
            MyPage.CurrentPageIndex = curpage-1;	
			
            lbl_Page.Text = "共<font color=#ff0000>" + myDataView.Count.ToString() + "</font>条 分<font color=#ff0000>" + 
                MyPage.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + curpage.ToString() + "</font>页";
            // Must be set before the DataBind below, because PersonList_ItemDataBound reads
            // txt_PageNo while the rows are bound.
            txt_PageNo.Text = curpage.ToString();

            // At the first or last page, these links get no target from this method and are only
            // greyed.
            if (!MyPage.IsFirstPage)
            {
                hyl_First.NavigateUrl =  Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl =  Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(curpage-1);
            }
            else
            {
                hyl_First.ForeColor =  Color.Gray;
                hyl_Prev.ForeColor =  Color.Gray;
            }

            if (!MyPage.IsLastPage)
            {
                hyl_Next.NavigateUrl =  Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(curpage+1);
                hyl_Last.NavigateUrl =  Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + MyPage.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor =  Color.Gray;
                hyl_Last.ForeColor =  Color.Gray;
            }

            grd_PersonList.DataSource =  MyPage;
            grd_PersonList.DataBind();

            myDataView.Dispose();

        }


        protected void PersonList_ItemDataBound(Object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        { 
            // Header and footer items have ItemIndex -1, so only data rows are changed.
            if (e.Item.ItemIndex >= 0)
            {
                // Columns are taken by position in the row, so the query behind
                // Offices_Person_Showme must keep this column order.
                string field6 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string field7 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string field8 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

                int curpage = 1;
                if (bsp.IsNumeric(txt_PageNo.Text.ToString())) curpage =  Convert.ToInt32(txt_PageNo.Text.ToString());

                // Numbers rows across pages: on page 3 the fifth row (ItemIndex 4) shows
                // (3-1)*15+4+1 = 35. The 15 must match PageSize.
                e.Item.Cells[0].Text = Convert.ToString((curpage-1) * 15 + e.Item.ItemIndex + 1);

                e.Item.Cells[3].Text = bsr.Person_Showme_Name(field6);

                // Only the date parts are compared, so a listing shows 正常 from its start day
                // through its end day inclusive and 过期 otherwise; both values must parse as dates.
                if (Convert.ToDateTime(field7).Date <= DateTime.Now.Date && Convert.ToDateTime(field8).Date >= DateTime.Now.Date)
                {
                    e.Item.Cells[7].Text = "正常";
                }
                else
                {
                    e.Item.Cells[7].Text = "过期";
                    e.Item.Cells[7].ForeColor = Color.Red;
                }
            }
        }

        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            // The typed value is not range-checked here; BindDataList_Showme does that on the
            // redirected request and falls back to page 1.
            string tmpPageNo = bsp.ReplaceString(txt_PageNo.Text.ToString());  
		
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()  + "?PageNo=" + tmpPageNo.ToString());	
        }

        protected void btn_SendMail_Click(object sender, System.EventArgs e)
        {
            string checkid="";
            int i,perid;
            CheckBox chk;

            for (i=0;i<grd_PersonList.Items.Count;i++)
            {
                // DataKeys[i] belongs to Items[i], so each checkbox is paired with the Perid of
                // its own row.
                perid = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
                chk = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");

                if (chk.Checked)
                    checkid=checkid + "," + perid.ToString();
            }

            // Drops the leading comma, turning ",12,15" into "12,15". With nothing checked, a
            // script alerts and goes back instead of redirecting.
            if (checkid.Length > 0)
                checkid = checkid.Substring(1);
            else
            {
                Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
                return;	
            }

            // The query is built without encoding, so for page 2 and ids 12,15,
            // Person_SendMail.aspx receives PrevUrl as this path with ?PageNo=2 and Param as
            // 12,15.
            Response.Redirect("Person_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString()  + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + checkid);
        }

        protected void btn_NoShowme_Click(object sender, System.EventArgs e)
        {
            int i,perid;
            string mySQL;
            CheckBox chk;


            for (i=0;i<grd_PersonList.Items.Count;i++)
            {
                perid = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
                chk = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");							

                if (chk.Checked)
                {
                    // Each checked member gets its own update, which sets ShowmeFlag to 0 and
                    // empties Showmeid, ShowmeAds and both dates.
                    mySQL=@"Update [bst_Person_Basic] Set ShowmeFlag=0,Showmeid=Null,ShowmeAds=Null,ShowmeDate=Null,ShowmeEndDate=Null Where Perid=" + perid.ToString();					
                    bsd.UpdateData(mySQL);
                }
            }

            // Reloads the same page number; if the removals shrink PageCount below it,
            // BindDataList_Showme shows page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()  + "?PageNo=" + txt_PageNo.Text.ToString());	
        }

    }
}
