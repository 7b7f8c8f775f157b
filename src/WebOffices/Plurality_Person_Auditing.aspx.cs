/*
 * Lists part-time job postings whose Flag is 0, joined with the poster's account and basic record,
 * so an administrator can delete or mark them, fifteen rows per page. Every request first passes
 * Validate, which redirects away unless the session holds valid admin credentials whose permission
 * string contains 0904. On a first request Plurality binds the page named by the PageNo query
 * value, and Plurality_ItemDataBound rewrites each row's cells. The delete and flag buttons act on
 * the checked rows and then redirect back to the same page number.
 */
namespace DranoVio.WebOffices
{
    using DranoVio.Components;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    /// <summary>
    /// Plurality_Person_Auditing 类
    /// </summary>
    public class Plurality_Person_Auditing : System.Web.UI.Page
    {
        #region 页面列表
        protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        /// <summary>
        /// Holds the current page number; row numbering and the redirects after delete or flag read
        /// it back, so it must be set before the grid binds.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;
        protected System.Web.UI.WebControls.Button btn_Delete;
        protected System.Web.UI.WebControls.Button btn_SendMail;
        protected System.Web.UI.WebControls.Button btn_Auditing;
        protected System.Web.UI.WebControls.Button btn_Password;
        protected System.Web.UI.WebControls.Button btn_Flag;
        protected System.Web.UI.WebControls.Button btn_NoFlag;
        protected System.Web.UI.WebControls.DataGrid grd_Plurality;
        #endregion

        #region 类的实例化
        private DranoVio.Components.Publics bcPublic = new DranoVio.Components.Publics();
        private DranoVio.Components.Offices bcManage = new DranoVio.Components.Offices();
        private DranoVio.Components.Database bcDatabase = new DranoVio.Components.Database();
        #endregion

        #region 页面初始化装载
        /// <summary>
        /// Validate runs on every request, including postbacks. The list is built only on a first
        /// request because the go-to-page, delete and flag handlers each end with a redirect that
        /// reloads the page as a fresh request.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            Validate();
            if (!this.Page.IsPostBack)
            {
                Plurality();
                // A browser confirm dialog on the delete button; cancelling it stops the postback.
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }
        #endregion

        #region 管理员权限认证
        /// <summary>
        /// All three session keys are required, and the stored name and password are checked again
        /// on each request. Response.Redirect ends the request, so no page code runs after a failed
        /// check.
        /// </summary>
        private void Validate()
        {
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string strUsername = Session["SuperName"].ToString();
                string strPassword = Session["SuperCode"].ToString();
                string strManageSet = Session["SuperSet"].ToString();
                if (bcManage.Security_Manage_Valid(strUsername, strPassword))
                {
                    // Valid credentials without 0904 in the permission string go to the error page
                    // with Param=9001, and the session is kept.
                    if (strManageSet.IndexOf("0904") < 0)
                        Response.Redirect("Error.aspx?Param=9001");
                }
                else
                {
                    Session.Abandon();
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Session.Abandon();
                Response.Redirect("Login.aspx");
            }
        }
        #endregion

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent() { this.Load += new System.EventHandler(this.Page_Load); }
        #endregion

        #region 兼职数据列表
        /// <summary>
        /// Wraps all matching rows in a PagedDataSource of 15 per page, picks the page from PageNo,
        /// then fills the summary label and navigation links and binds the grid.
        /// </summary>
        private void Plurality()
        {
            // Only unflagged postings appear, newest update first, so rows marked by
            // btn_Flag_Click drop out of this list.
            string strSql = "Select p.Pluid,a.Perid,a.Username,b.RealName,p.JobName,p.WorkPlace,p.JobProperty,p.CreateDate,p.ValidityDays,p.Flag,p.VisitNum,p.UpdateDate From [bst_Person_Plurality] As p Inner Join [bst_Person_Account] As a On p.Perid=a.Perid Inner Join [bst_Person_Basic] As b On p.Perid=b.Perid Where p.Flag=0 Order By p.UpdateDate Desc";
            DataView dvPara = bcDatabase.ReaderDataView(strSql);
            PagedDataSource pagDsList = new PagedDataSource();
            pagDsList.DataSource = dvPara;
            pagDsList.AllowPaging = true;
            pagDsList.PageSize = 15;
            int intPageNo = 1;
            string strPageNo;
            if (Request.Params["PageNo"] != null)
            {
                strPageNo = bcPublic.ReplaceString(Request.Params["PageNo"].ToString());
                // A PageNo that is not numeric or lies outside 1..PageCount is ignored and page 1
                // is shown, so a stale link after deletions still renders.
                if (bcPublic.IsNumeric(strPageNo) && (Convert.ToInt32(strPageNo)) >= 1 && (Convert.ToInt32(strPageNo)) <= pagDsList.PageCount)
                    intPageNo = Convert.ToInt32(strPageNo);
            }
            pagDsList.CurrentPageIndex = intPageNo - 1;
            // For 40 rows the label reports 40 records over 3 pages (15, 15 and 10) plus the
            // current page, each number in red.
            lbl_Page.Text = "共<font color=#ff0000>" + dvPara.Count + "</font>条 分<font color=#ff0000>" + pagDsList.PageCount + "</font>页 | 当前<font color=#ff0000>" + intPageNo + "</font>页";
            txt_PageNo.Text = intPageNo.ToString();
            // On the first page the First and Prev links get no URL and are greyed, and Next and
            // Last are treated the same way on the last page. The links reuse the current path, so
            // only PageNo changes.
            if (!pagDsList.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPageNo - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            if (!pagDsList.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPageNo + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pagDsList.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            // Binding raises ItemDataBound once per row, and that handler reads the txt_PageNo
            // value set above.
            grd_Plurality.DataSource = pagDsList;
            grd_Plurality.DataBind();
            dvPara.Dispose();
        }
        #endregion

        #region 格式化字段
        protected void Plurality_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            // Header and footer items have ItemIndex -1 and no data row, so they are skipped.
            if (e.Item.ItemIndex >= 0)
            {
                // Columns are read by their position in the query's select list: 6 is JobProperty,
                // 7 CreateDate and 8 ValidityDays. Reordering the select changes what these read.
                string strJobProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string strCreateTime = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string strValidityDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                int intPageNo = 1;
                if (bcPublic.IsNumeric(txt_PageNo.Text.ToString()))
                    intPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());
                // Numbering continues across pages: on page 3 the fifth row (ItemIndex 4) gets
                // (3-1)*15+4+1 = 35. The 15 must match PageSize.
                e.Item.Cells[0].Text = Convert.ToString((intPageNo - 1) * 15 + e.Item.ItemIndex + 1);
                e.Item.Cells[4].Text = bcPublic.Plurality_JobProperty(strJobProperty);
                // A ValidityDays of 0 shows a grey long-term label. Otherwise the expiry is
                // CreateDate plus that many days, so a value of 30 shows the date 30 days after
                // creation.
                if (strValidityDate == "0")
                {
                    e.Item.Cells[6].Text = "(长期有效)";
                    e.Item.Cells[6].ForeColor = System.Drawing.Color.Gray;
                }
                else
                    e.Item.Cells[6].Text = Convert.ToDateTime(strCreateTime).AddDays(Convert.ToInt32(strValidityDate)).ToShortDateString();
                // Cell 7's bound text 0 becomes a red cross; any other value becomes a tick.
                if (e.Item.Cells[7].Text == "0")
                {
                    e.Item.Cells[7].Text = "×";
                    e.Item.Cells[7].ForeColor = System.Drawing.Color.Red;
                }
                else
                    e.Item.Cells[7].Text = "√";
            }
        }
        #endregion

        #region 项目功能
        /// <summary>
        /// Redirects to the typed page; on the next request Plurality's check sends invalid or
        /// out-of-range input to page 1.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string strPageNo = bcPublic.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPageNo.ToString());
        }
        /// <summary>
        /// Walks the items of the current page, rebuilt from view state on postback, and issues one
        /// DELETE per checked row.
        /// </summary>
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < grd_Plurality.Items.Count; i++)
            {
                // DataKeys and Items share one index, so this key belongs to item i. It is parsed
                // to an int before it goes into the statement.
                int intJobid = Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
                CheckBox chk_Pluid = (CheckBox)grd_Plurality.Items[i].FindControl("chk_Pluid");
                if (chk_Pluid.Checked)
                {
                    string strDelete = "Delete [bst_Person_Plurality] Where Pluid=" + intJobid.ToString();
                    bcDatabase.UpdateData(strDelete);
                }
            }
            // Returns to the same page number; if deletions emptied that page, Plurality falls
            // back to page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        /// <summary>
        /// Uses the same loop as delete but sets Flag=1 on the checked rows, which removes them
        /// from this list's Flag=0 query after the redirect.
        /// </summary>
        protected void btn_Flag_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < grd_Plurality.Items.Count; i++)
            {
                int intJobid = Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
                CheckBox chk_Pluid = (CheckBox)grd_Plurality.Items[i].FindControl("chk_Pluid");
                if (chk_Pluid.Checked)
                {
                    string strUpdate = "Update [bst_Person_Plurality] Set Flag=1 Where Pluid=" + intJobid.ToString();
                    bcDatabase.UpdateData(strUpdate);
                }
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        #endregion
    }
}
