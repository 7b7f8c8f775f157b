/*
 * Lists person advance records still waiting for audit, using the same paging, bulk-action and
 * redirect pattern as the general advance list. PersonList_Bind builds its own query for rows with
 * Flag=0, joined to account and basic person data, newest UpdateDate first. Pressing Flag sets
 * checked rows to 1, so the rebind after the redirect drops them from this list. Delete removes
 * checked rows through Offices. Access requires the session check in Page_PreLoad and permission
 * code "0309".
 */
namespace DranoVio.WebOffices
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class Person_Advance_Auditing : Page
    {
        protected Button btn_Delete;
        protected Button btn_Flag;
        protected Button btn_GoPage;
        protected Button btn_NoFlag;
        protected DataGrid grd_PersonList;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Last;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Prev;
        protected Label lbl_Page;
        protected TextBox txt_PageNo;
        private DranoVio.Components.Database Database = new DranoVio.Components.Database();
        private DranoVio.Components.Offices Offices = new DranoVio.Components.Offices();
        private DranoVio.Components.Publics Publics = new DranoVio.Components.Publics();
        private DranoVio.Components.Systems Systems = new DranoVio.Components.Systems();

        protected void btn_Delete_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.grd_PersonList.Items.Count; i++)
            {
                // Index i pairs each row's checkbox with the Advid key bound for that same row.
                int Item = Convert.ToInt32(this.grd_PersonList.DataKeys[i].ToString());
                CheckBox Check = (CheckBox)this.grd_PersonList.Items[i].FindControl("chk_Advid");
                if (Check.Checked)
                {
                    this.Offices.Offices_Person_AdvanceDelete(Item.ToString());
                }
            }
            // The current page number is carried in the redirect. If the action left fewer pages,
            // PersonList_Bind clamps the number back to page 1.
            base.Response.Redirect(base.Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + this.txt_PageNo.Text.ToString());
        }

        protected void btn_Flag_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.grd_PersonList.Items.Count; i++)
            {
                int Item = Convert.ToInt32(this.grd_PersonList.DataKeys[i].ToString());
                CheckBox Check = (CheckBox)this.grd_PersonList.Items[i].FindControl("chk_Advid");
                if (Check.Checked)
                {
                    // Flagged rows no longer match Flag=0, so after the redirect they leave this
                    // list and the later rows move up into their place.
                    this.Database.UpdateData("Update [bst_Person_Advance] Set Flag=1 Where Advid=" + Item.ToString());
                }
            }
            base.Response.Redirect(base.Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + this.txt_PageNo.Text.ToString());
        }

        protected void btn_GoPage_Click(object sender, EventArgs e)
        {
            // The page number is only cleaned with ReplaceString here. Range checking happens in
            // PersonList_Bind.
            string Param = this.Publics.ReplaceString(this.txt_PageNo.Text.ToString());
            base.Response.Redirect(base.Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Param.ToString());
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // A failed access check redirects and ends the request, so the grid is not bound for
            // that user.
            this.Page_PreLoad();
            if (!this.Page.IsPostBack)
            {
                this.PersonList_Bind();
                // Only Delete asks for confirmation. btn_NoFlag is declared but gets no click
                // handler or prompt here.
                this.btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }

        private void Page_PreLoad()
        {
            if ((Session["SuperName"] != null) && (Session["SuperCode"] != null) && (Session["SuperSet"] != null))
            {
                string SuperName = Session["SuperName"].ToString();
                string SuperCode = Session["SuperCode"].ToString();
                string SuperSet = Session["SuperSet"].ToString();
                if (!Offices.Security_Manage_Valid(SuperName, SuperCode))
                {
                    this.Session.Abandon();
                    base.Response.Redirect("Login.aspx");
                }
                else if (SuperSet.IndexOf("0309") < 0)
                {
                    base.Response.Redirect("Error.aspx?Param=9001");
                }
            }
            else
            {
                this.Session.Abandon();
                base.Response.Redirect("Login.aspx");
            }
        }

        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        private void PersonList_Bind()
        {
            // The inner joins list only records that have both an account row and a basic row. The
            // SELECT order fixes the positions ItemDataBound reads: Advid 0, Perid 1, Username 2,
            // Realname 3, Sex 4, Degree 5, Contactway1 6, area 7, city 8, WorkYears 9, Flag 10,
            // UpdateDate 11.
            string sql = "Select d.Advid,a.Perid,a.Username,b.Realname,b.Sex,b.Degree,b.Contactway1,b.WorkPlaceArea,b.WorkPlaceCity,d.WorkYears,d.Flag,d.UpdateDate From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Inner Join [bst_Person_Basic] As b On d.Perid=b.Perid Where d.Flag=0 Order By d.UpdateDate Desc";
            DataView objDataView = this.Database.ReaderDataView(sql);
            PagedDataSource objPage = new PagedDataSource();
            objPage.DataSource = objDataView;
            objPage.AllowPaging = true;
            objPage.PageSize = 15;
            int CurPage = 1;
            if (base.Request.Params["PageNo"] != null)
            {
                string PageNo = this.Publics.ReplaceString(base.Request.Params["PageNo"].ToString());
                // Example: 16 pending rows give PageCount 2 (15 rows plus 1). PageNo=2 is
                // accepted, but PageNo=3 or a non-numeric value leaves CurPage at 1.
                if ((this.Publics.IsNumeric(PageNo) && (Convert.ToInt32(PageNo) >= 1)) && (Convert.ToInt32(PageNo) <= objPage.PageCount))
                {
                    CurPage = Convert.ToInt32(PageNo);
                }
            }
            // CurrentPageIndex is zero-based, so page 1 maps to index 0.
            objPage.CurrentPageIndex = CurPage - 1;
            this.lbl_Page.Text = "共<font color=#ff0000>" + objDataView.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPage.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + CurPage.ToString() + "</font>页";
            // ItemDataBound and the button redirects depend on this clamped value rather than on
            // the raw query string.
            this.txt_PageNo.Text = CurPage.ToString();
            // Link URLs are set only where moving is possible. Unavailable links are grayed and
            // keep no NavigateUrl.
            if (!objPage.IsFirstPage)
            {
                this.hyl_First.NavigateUrl = base.Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                this.hyl_Prev.NavigateUrl = base.Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage - 1);
            }
            else
            {
                this.hyl_First.ForeColor = Color.Gray;
                this.hyl_Prev.ForeColor = Color.Gray;
            }
            if (!objPage.IsLastPage)
            {
                this.hyl_Next.NavigateUrl = base.Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage + 1);
                this.hyl_Last.NavigateUrl = base.Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPage.PageCount.ToString();
            }
            else
            {
                this.hyl_Next.ForeColor = Color.Gray;
                this.hyl_Last.ForeColor = Color.Gray;
            }
            this.grd_PersonList.DataSource = objPage;
            this.grd_PersonList.DataBind();
            // The grid items already exist after DataBind, so the view is released.
            objDataView.Dispose();
        }

        protected void PersonList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Negative ItemIndex marks header and footer items, which have no data row.
            if (e.Item.ItemIndex >= 0)
            {
                string Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string WorkPlaceArea = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string WorkPlaceCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string WorkYears = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                int CurPage = 1;
                if (this.Publics.IsNumeric(this.txt_PageNo.Text.ToString()))
                {
                    CurPage = Convert.ToInt32(this.txt_PageNo.Text.ToString());
                }
                // Numbering continues across pages: on page 2, ItemIndex 0 gives (1 * 15) + 0 + 1
                // = 16. The 15 must equal PageSize.
                e.Item.Cells[0].Text = Convert.ToString((((CurPage - 1) * 15) + e.Item.ItemIndex) + 1);
                e.Item.Cells[3].Text = this.Publics.Person_Sex(Sex.ToString());
                e.Item.Cells[4].Text = this.Systems.System_Degree_Read(Degree, "1");
                e.Item.Cells[5].Text = this.Publics.Public_WorkYears(WorkYears.ToString());
                e.Item.Cells[6].Text = this.Systems.System_Place_Read(WorkPlaceArea, WorkPlaceCity, "1");
                // Rows here were selected with Flag=0, so they are expected to reach the red-cross
                // branch, and the check mark appears only when the flag text reads "1".
                if (!(Flag == "1"))
                {
                    e.Item.Cells[8].Text = "×";
                    e.Item.Cells[8].ForeColor = Color.Red;
                }
                else
                {
                    e.Item.Cells[8].Text = "√";
                }
            }
        }
    }
}
