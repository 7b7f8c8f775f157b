/*
 * Lists service applications for the current sub-site in a grid of 15 rows per page. Every paging
 * control (first, previous, next and last links, and the go-to box) works by redirecting to this
 * same page with a PageNo query value. Page_Load requires Session["Subid"], and Check_Authority
 * must accept the SuperName/Subid pair before anything is bound. On first load CompanyList_Load
 * fills the grid, and CompanyList_ItemDataBound numbers rows using the page held in txt_PageNo.
 * btn_Delete_Click removes the checked rows by their grid data keys and reloads the same page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices {
    public class Company_Service_Apply : System.Web.UI.Page {
        protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;
        protected System.Web.UI.WebControls.Button btn_Delete;
        protected System.Web.UI.WebControls.Button btn_SendMail;
        protected System.Web.UI.WebControls.Button btn_Auditing;
        protected System.Web.UI.WebControls.Button btn_Password;
        protected System.Web.UI.WebControls.DataGrid grd_CompanyList;
        
        /// <summary>
        /// Sub-site id copied from the session on each request; CompanyList_Load passes it as the
        /// filter for the list query.
        /// </summary>
        public string pub_Subid;

        Publics dsoPub = new Publics();
        Offices dsoOff = new Offices();
        Systems dsoSys = new Systems();
        Database dsoDB = new Database();
        CompanyDB dsoCom = new CompanyDB();

        
        private void Page_Load(object sender, System.EventArgs e) {
            // Response.Redirect(url) ends the response, so the ToString call below is only reached
            // when Subid is present.
            if (Session["Subid"] == null) Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString();

            Check_Authority();
            if (!this.Page.IsPostBack) {
                CompanyList_Load();
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }

        /// <summary>
        /// Redirects to the login page unless both session values exist and System_Subweb_Valid
        /// accepts them; the empty else lets a valid session continue.
        /// </summary>
        private void Check_Authority() {
            if (Session["SuperName"] != null && Session["Subid"] != null) {
                string strSuperName = Session["SuperName"].ToString();
                string strSubid = Session["Subid"].ToString();
                if (!dsoOff.System_Subweb_Valid(strSuperName, strSubid)) Response.Redirect("Login.aspx");
                else {
                }
            }
            else Response.Redirect("Login.aspx");
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e) {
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
        private void InitializeComponent() {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// With 40 records and PageSize 15, PageCount is 3. PageNo=2 sets CurrentPageIndex 1 and
        /// shows records 16 to 30. PageNo=5, or a non-numeric value, leaves page 1.
        /// </summary>
        private void CompanyList_Load() {
            string strSql = pub_Subid;
            DataView myDataView = dsoOff.Offices_Company_ServiceApply(strSql);//取得符合条件的记录
            PagedDataSource objPds = new PagedDataSource();
            objPds.DataSource = myDataView;
            objPds.AllowPaging = true;
            objPds.PageSize = 15;
            int intPN = 1;  //PageNumber
            string strPN;
            if (Request.Params["PageNo"] != null) {
                strPN = dsoPub.ReplaceString(Request.Params["PageNo"].ToString());
                // PageCount is only meaningful once DataSource and PageSize are set above, so this
                // range check must follow them.
                if (dsoPub.IsNumeric(strPN) && Convert.ToInt32(strPN) >= 1 && Convert.ToInt32(strPN) <= objPds.PageCount) intPN = Convert.ToInt32(strPN);  //欲显示的页码
            }
            // PagedDataSource counts pages from zero, while PageNo counts from one.
            objPds.CurrentPageIndex = intPN - 1;
            lbl_Page.Text = "共<font color=#ff0000>" + myDataView.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + intPN.ToString() + "</font>页";
            // The current page is kept in the text box so ItemDataBound and the delete redirect
            // can reuse it.
            txt_PageNo.Text = intPN.ToString();

            // On the first page the links get no NavigateUrl and are only grayed out; the
            // last-page branch below does the same.
            if (!objPds.IsFirstPage) {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPN - 1);
            }
            else {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }

            if (!objPds.IsLastPage) {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPN + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount.ToString();
            }
            else {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            grd_CompanyList.DataSource = objPds;
            grd_CompanyList.DataBind();
            // Disposed only after DataBind, because binding enumerates the view.
            myDataView.Dispose();

        }

        /// <summary>
        /// ItemIndex &gt;= 0 skips header and footer items. Row numbers continue across pages: page
        /// 2, item index 3 gives (2-1)*15+3+1 = 19. The 15 must match PageSize in CompanyList_Load.
        /// </summary>
        protected void CompanyList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e) {
            if (e.Item.ItemIndex >= 0) {
                System.Web.UI.WebControls.Label lbl_JobCount = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_JobCount");
                // Takes the fifth column of the query row; only the exact string "1" shows a tick
                // in cell 6, and anything else shows a red cross.
                string strUpFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                int intPN = 1;
                if (dsoPub.IsNumeric(txt_PageNo.Text.ToString())) intPN = Convert.ToInt32(txt_PageNo.Text.ToString());
                e.Item.Cells[0].Text = Convert.ToString((intPN - 1) * 15 + e.Item.ItemIndex + 1);

                if (strUpFlag == "1")
                    e.Item.Cells[6].Text = "√";
                else {
                    e.Item.Cells[6].Text = "×";
                    e.Item.Cells[6].ForeColor = System.Drawing.Color.Red;
                }

            }
        }

        /// <summary>
        /// The typed value is not range-checked here; CompanyList_Load on the next request falls
        /// back to page 1 if it is invalid.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e) {
            string strPageNo = dsoPub.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPageNo.ToString());
        }

        protected void btn_Delete_Click(object sender, System.EventArgs e) {
            // DataKeys and Items share the same index, so each key belongs to the row whose
            // checkbox is read. Each checked row is deleted with its own statement.
            for (int i = 0; i < grd_CompanyList.Items.Count; i++) {
                int intMid = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
                CheckBox chkMid = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Mid");
                if (chkMid.Checked) dsoDB.UpdateData("Delete [bst_Company_ServiceApply] Where Mid=" + intMid.ToString());
            }
            // Returns to the same page number. If deletions leave fewer pages, CompanyList_Load
            // falls back to page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

    }
}
