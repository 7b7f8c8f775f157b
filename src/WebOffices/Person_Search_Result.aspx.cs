/*
 * Shows a paged list of person records that match filters from the request, for a session that
 * passes a manager check, and acts on the rows ticked in the grid. Page_Load runs Session_Valid on
 * every request; only the first request calls ShowPersonList, which reads WorkPlace, Sex, Degree,
 * RegDate, Key and PageNo, queries, binds fifteen rows a page and builds navigation links that
 * carry the same filters. PersonList_ItemDataBound fills computed cells for each row and reads the
 * page number from txt_PageNo, so that box must be set before DataBind. The button handlers pair
 * each checked row with its DataKeys entry, then update, delete or hand the ids to another page,
 * and most of them end by redirecting back to a fresh list.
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

namespace DranoVio.WebOffices
{
    /// <summary>
    /// The protected control fields are matched by name to controls declared in the page markup,
    /// which ASP.NET assigns when it builds the page.
    /// </summary>
    public class Person_Search_Result : System.Web.UI.Page
    {
        protected Label lbl_Page;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected TextBox txt_PageNo;
        protected Button btn_GoPage;
        protected Button btn_Delete;
        protected Button btn_Flag;
        protected Button btn_NoFlag;
        protected Button btn_SendMail;
        protected Button btn_Auditing;
        protected Button btn_Password;
        protected DataGrid grd_PersonList;

        /// <summary>
        /// A new set of helper components is created for every request, because each request gets a
        /// new page instance.
        /// </summary>
        Publics dbPublic = new Publics();
        Offices dbOffices = new Offices();
        Systems dbSystem = new Systems();
        Database dbQuery = new Database();
      
        private void Page_Load(object sender, EventArgs e)
        {
            // The session check runs before the postback test, so it also guards every button
            // handler. Response.Redirect ends the request, so nothing after a failed check runs.
            Session_Valid();
            if (!this.Page.IsPostBack)
            {
                // The list is bound only on the first request. On a postback the grid rebuilds
                // from view state, which lets the handlers read its checkboxes and DataKeys.
                ShowPersonList();
                // Returning false from confirm cancels the postback, so the delete or unflag
                // handler never runs if the user declines.
                btn_NoFlag.Attributes.Add("onclick", "return confirm('确认取消选中记录的审核资格？');");
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }

        private void Session_Valid()
        {
            // All three session values must be present. If any one is missing, the session is
            // dropped and the user is sent to login.
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string SuperName, SuperCode, SuperSet;
                SuperName = Session["SuperName"].ToString();
                SuperCode = Session["SuperCode"].ToString();
                SuperSet = Session["SuperSet"].ToString();
                if (dbOffices.Security_Manage_Valid(SuperName, SuperCode))
                {
                    // The permission string only needs to contain "0305" at some position. A valid
                    // login without it goes to the error page rather than to login.
                    if (SuperSet.IndexOf("0305") < 0)
                    {
                        Response.Redirect("Error.aspx?Param=9001");
                    }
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

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void ShowPersonList()
        {
            //Param
            string wpls = "0", sexs = "0", degs = "0", regs = "0", keys = "";
            // Each numeric filter defaults to "0" when it is absent or when dbPublic.IsNumeric
            // rejects it. Key accepts any text and defaults to empty.
            if (Request.Params["WorkPlace"] != null && dbPublic.IsNumeric(Request.Params["WorkPlace"].ToString()))
                wpls = dbPublic.ReplaceString(Request.Params["WorkPlace"].ToString());
            if (Request.Params["Sex"] != null && dbPublic.IsNumeric(Request.Params["Sex"].ToString()))
                sexs = dbPublic.ReplaceString(Request.Params["Sex"].ToString());
            if (Request.Params["Degree"] != null && dbPublic.IsNumeric(Request.Params["Degree"].ToString()))
                degs = dbPublic.ReplaceString(Request.Params["Degree"].ToString());
            if (Request.Params["RegDate"] != null && dbPublic.IsNumeric(Request.Params["RegDate"].ToString()))
                regs = dbPublic.ReplaceString(Request.Params["RegDate"].ToString());
            if (Request.Params["Key"] != null)
                keys = dbPublic.ReplaceString(Request.Params["Key"].ToString());

            //Data
            DataView ListData = dbOffices.Offices_Person_Search(wpls, sexs, degs, regs, keys, "0");
            //Page
            PagedDataSource PageData = new PagedDataSource();
            PageData.DataSource = ListData;
            PageData.AllowPaging = true;
            // The page size of 15 is repeated in the row-number formula in
            // PersonList_ItemDataBound, so change both together.
            PageData.PageSize = 15;//分页数
            int pageno = 1;
            string PageNo;
            if (Request.Params["PageNo"] != null)
            {
                PageNo = dbPublic.ReplaceString(Request.Params["PageNo"].ToString());
                // PageCount is valid only after DataSource and PageSize are set, which is why the
                // range check comes after them. For example, with 40 rows PageCount is 3: PageNo=5
                // or PageNo=abc leaves pageno at 1, while PageNo=2 is kept.
                if (dbPublic.IsNumeric(PageNo) && Convert.ToInt32(PageNo) >= 1 && Convert.ToInt32(PageNo) <= PageData.PageCount)
                    pageno = Convert.ToInt32(PageNo);
            }
            // CurrentPageIndex is zero-based, so page 2 becomes index 1.
            PageData.CurrentPageIndex = pageno - 1;
            //Show
            lbl_Page.Text = "共<font color=#ff0000>" + ListData.Count + "</font>条 分<font color=#ff0000>" + PageData.PageCount + "</font>页 | 当前<font color=#ff0000>" + pageno + "</font>页";
            // This must be set before DataBind below, because ItemDataBound reads this box to
            // number the rows.
            txt_PageNo.Text = pageno.ToString();
            // On the first page, First and Prev get no URL and are only greyed out. Last and Next
            // follow the same rule on the last page.
            if (!PageData.IsFirstPage)//第一页
            {
                // Only Key is URL-encoded. The other filters have already passed the numeric test
                // or are the default "0".
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + wpls + "&Sex=" + sexs + "&Degree=" + degs + "&RegDate=" + regs + "&Key=" + Server.UrlEncode(keys) + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + wpls + "&Sex=" + sexs + "&Degree=" + degs + "&RegDate=" + regs + "&Key=" + Server.UrlEncode(keys) + "&PageNo=" + Convert.ToString(pageno - 1);
            }
            else
            {
                this.hyl_First.ForeColor = System.Drawing.Color.Gray;
                this.hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            if (!PageData.IsLastPage)//最后一页
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + wpls + "&Sex=" + sexs + "&Degree=" + degs + "&RegDate=" + regs + "&Key=" + Server.UrlEncode(keys) + "&PageNo=" + Convert.ToString(pageno + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + wpls + "&Sex=" + sexs + "&Degree=" + degs + "&RegDate=" + regs + "&Key=" + Server.UrlEncode(keys) + "&PageNo=" + PageData.PageCount.ToString();
            }
            else
            {
                this.hyl_Next.ForeColor = System.Drawing.Color.Gray;
                this.hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }

            grd_PersonList.DataSource = PageData;
            grd_PersonList.DataBind();

            // The view is needed only until DataBind has read it into the grid items.
            ListData.Dispose();
        }

        protected void PersonList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Header and footer items have ItemIndex -1, so only data rows are processed.
            if (e.Item.ItemIndex >= 0)
            {
                Label lbl_ResumeNum = (Label)e.Item.FindControl("lbl_ResumeNum");
                string r, n;
                // Fields are read by position in the search result: 0 is the person id, 3 is a
                // count shown as a link, 5 and 6 are sex and degree codes, 8 and 9 are place ids,
                // and 11 is a status flag. Reordering the query's columns breaks this mapping.
                r = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[0].ToString();
                n = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[3].ToString();
                string sex, degree, provinceid, cityid, status;
                sex = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[5].ToString();
                degree = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[6].ToString();
                provinceid = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[8].ToString();
                cityid = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[9].ToString();
                status = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[11].ToString();

                int pageno = 1;
                if (dbPublic.IsNumeric(txt_PageNo.Text.ToString()))
                    pageno = Convert.ToInt32(txt_PageNo.Text.ToString());

                // This gives a running row number across pages. On page 3, the item at index 4
                // shows (3-1)*15+4+1 = 35.
                e.Item.Cells[0].Text = Convert.ToString((pageno - 1) * 15 + e.Item.ItemIndex + 1);
                e.Item.Cells[3].Text = dbPublic.Person_Sex(sex);
                e.Item.Cells[4].Text = dbSystem.System_Degree_Read(degree, "1");
                e.Item.Cells[5].Text = dbSystem.System_Place_Read(provinceid, cityid, "1");


                // A count of "0" is shown as plain text. Any other count links to the resume page
                // for this person id.
                if (n == "0") lbl_ResumeNum.Text = n;
                else lbl_ResumeNum.Text = "<a href=Person_Resume_User.aspx?Perid=" + r + " class=uline>" + n + "</a>";

                // Only status "1" shows a tick. Every other value, including an empty one, shows a
                // red cross.
                if (status == "1") e.Item.Cells[9].Text = "√";
                else
                {
                    e.Item.Cells[9].Text = "×";
                    e.Item.Cells[9].ForeColor = System.Drawing.Color.Red;
                }
            }
        }

        /// <summary>
        /// The filters come from Request.Params, which still holds the current URL's query string
        /// on a postback, so the redirect keeps the search.
        /// </summary>
        protected void btn_GoPage_Click(object sender, EventArgs e)
        {
            //Param
            string wpls = "0", sexs = "0", degs = "0", regs = "0", keys = "", PageNo;
            if (Request.Params["WorkPlace"] != null && dbPublic.IsNumeric(Request.Params["WorkPlace"].ToString()))
                wpls = dbPublic.ReplaceString(Request.Params["WorkPlace"].ToString());
            if (Request.Params["Sex"] != null && dbPublic.IsNumeric(Request.Params["Sex"].ToString()))
                sexs = dbPublic.ReplaceString(Request.Params["Sex"].ToString());
            if (Request.Params["Degree"] != null && dbPublic.IsNumeric(Request.Params["Degree"].ToString()))
                degs = dbPublic.ReplaceString(Request.Params["Degree"].ToString());
            if (Request.Params["RegDate"] != null && dbPublic.IsNumeric(Request.Params["RegDate"].ToString()))
                regs = dbPublic.ReplaceString(Request.Params["RegDate"].ToString());
            if (Request.Params["Key"] != null)
                keys = dbPublic.ReplaceString(Request.Params["Key"].ToString());
            //PageNo
            PageNo = dbPublic.ReplaceString(txt_PageNo.Text.ToString());
            // The typed page number is passed on without a range check. ShowPersonList falls back
            // to page 1 for any value outside 1..PageCount.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + wpls + "&Sex=" + sexs + "&Degree=" + degs + "&RegDate=" + regs + "&Key=" + Server.UrlEncode(keys) + "&PageNo=" + PageNo.ToString());
        }


        protected void btn_Flag_Click(object sender, EventArgs e)
        {
            // DataKeys[i] and Items[i] come from the same bind, so index i pairs a row's checkbox
            // with that row's person id.
            for (int i = 0; i < grd_PersonList.Items.Count; i++)
            {
                int Perid = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
                CheckBox chk_Perid = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
                if (chk_Perid.Checked)
                {
                    dbQuery.UpdateData("Update [bst_Person_Account] Set Flag=1 Where Perid=" + Perid.ToString());
                }
            }
            // Redirecting to the same URL reloads the list with the same filters and page, so the
            // changed flags show up.
            Response.Redirect(Request.RawUrl);
        }
        protected void btn_NoFlag_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < grd_PersonList.Items.Count; i++)
            {
                int Perid = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
                CheckBox chk_Perid = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
                if (chk_Perid.Checked)
                {
                    // This clears Flag for each checked person, one UPDATE per row.
                    dbQuery.UpdateData("Update [bst_Person_Account] Set Flag=0 Where Perid=" + Perid.ToString());
                }
            }
            Response.Redirect(Request.RawUrl);
        }
        protected void btn_Password_Click(object sender, EventArgs e)
        {
            string UserList = "";
            CheckBox chk_Perid;
            int i, Perid;

            // The checked ids are joined with a leading comma. For example, ids 7 and 12 give
            // ",7,12", and Substring(1) turns that into "7,12".
            for (i = 0; i < grd_PersonList.Items.Count; i++)
            {
                Perid = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
                chk_Perid = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
                if (chk_Perid.Checked)
                    UserList = UserList + "," + Perid.ToString();
            }
            if (UserList.Length > 0)
                UserList = UserList.Substring(1);
            else
            {
                // With nothing checked, a script alerts the user and goes back, and the return
                // skips the redirect.
                Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
                return;
            }

            // PrevUrl is not encoded, so the target page reads PrevUrl as "path?PageNo=n" and
            // Param as the id list. The filters are not carried, only the page number.
            Response.Redirect("Person_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + UserList);
        }

        protected void btn_SendMail_Click(object sender, EventArgs e)
        {
            string MailList = "";
            CheckBox chk_Perid;
            int i, Perid;

            for (i = 0; i < grd_PersonList.Items.Count; i++)
            {
                Perid = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
                chk_Perid = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
                if (chk_Perid.Checked)
                    MailList = MailList + "," + Perid.ToString();
            }
            if (MailList.Length > 0)
                MailList = MailList.Substring(1);
            else
            {
                Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
                return;
            }

            // This uses the same comma-list and PrevUrl scheme as the password handler, but sends
            // the list to the mail page.
            Response.Redirect("Person_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + MailList);
        }

        protected void btn_Delete_Click(object sender, EventArgs e)
        {

            string wpls = "0", sexs = "0", degs = "0", regs = "0", keys = "";
            // The filters are read again so the redirect after deleting returns to the same
            // search.
            if (Request.Params["WorkPlace"] != null && dbPublic.IsNumeric(Request.Params["WorkPlace"].ToString()))
                wpls = dbPublic.ReplaceString(Request.Params["WorkPlace"].ToString());
            if (Request.Params["Sex"] != null && dbPublic.IsNumeric(Request.Params["Sex"].ToString()))
                sexs = dbPublic.ReplaceString(Request.Params["Sex"].ToString());
            if (Request.Params["Degree"] != null && dbPublic.IsNumeric(Request.Params["Degree"].ToString()))
                degs = dbPublic.ReplaceString(Request.Params["Degree"].ToString());
            if (Request.Params["RegDate"] != null && dbPublic.IsNumeric(Request.Params["RegDate"].ToString()))
                regs = dbPublic.ReplaceString(Request.Params["RegDate"].ToString());
            if (Request.Params["Key"] != null)
                keys = dbPublic.ReplaceString(Request.Params["Key"].ToString());
            int i, Perid;
            CheckBox chk_Perid;
            
            
            for (i = 0; i < grd_PersonList.Items.Count; i++)
            {
                Perid = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
                chk_Perid = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
                if (chk_Perid.Checked)
                    dbOffices.Offices_Person_Delete(Perid.ToString());
            }
            // The old page number is reused. If the deletions remove its last page, ShowPersonList
            // sees a number above PageCount and shows page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + wpls + "&Sex=" + sexs + "&Degree=" + degs + "&RegDate=" + regs + "&Key=" + Server.UrlEncode(keys) + "&PageNo=" + txt_PageNo.Text.ToString());

        }

    }
}
