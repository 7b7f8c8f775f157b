/*
 * Lists campus member accounts that match search filters from the query string, fifteen rows per
 * page, and lets an administrator act on the checked rows. Page_Load runs Security_Valid on every
 * request. On the first request it also runs Data_Bound, which builds the filtered view, pages it
 * and rebuilds the pager links so they carry the same filters. CampusList_ItemDataBound fills each
 * row's serial number and student count as the grid binds. On postback the button handlers read
 * the grid's checkboxes and DataKeys. They then update or delete accounts, or redirect elsewhere
 * with the selected ids, and most end by redirecting so the list reloads from the query string.
 */
using System;
using System.Data;
using System.Configuration;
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
    public class Campus_Search_Result : System.Web.UI.Page
    {
        protected Label lbl_Page;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected TextBox txt_PageNo;
        protected Button btn_GoPage;
        protected Button btn_Delete;
        protected Button btn_SendMail;
        protected Button btn_Auditing;
        protected Button btn_Password;
        protected DataGrid grd_CampusList;

        /// <summary>
        /// Helper objects are created per page instance: Offices does the session check, search and
        /// delete, Database runs raw SQL text, and CampusDB reads service-level settings.
        /// </summary>
        Publics Torvevo_Publics = new Publics();
        Offices Torvevo_Offices = new Offices();
        Systems Torvevo_Systems = new Systems();
        Database Torvevo_Database = new Database();
        CampusDB Torvevo_Campus = new CampusDB();

        private void Page_Load(object sender, EventArgs e)
        {
            // The check runs before any binding and on postbacks too, so a failed session is
            // redirected before a button handler can run.
            Security_Valid();
            // On postback the grid is restored from view state rather than rebound, which keeps
            // the DataKeys and checkbox states the handlers read.
            if (!Page.IsPostBack)
            {
                Data_Bound();
                // The browser confirm returns false on cancel, which stops the delete postback.
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }

        private void Security_Valid()
        {
            // All three session values are required; if any is missing, the session is abandoned
            // and the user is sent to the login page.
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string _SuperName = Session["SuperName"].ToString();
                string _SuperCode = Session["SuperCode"].ToString();
                string _SuperSet = Session["SuperSet"].ToString();
                if (Torvevo_Offices.Security_Manage_Valid(_SuperName, _SuperCode))
                {
                    // The permission string only has to contain "0404" somewhere as a substring;
                    // without it the user goes to the error page with Param=9001.
                    if (_SuperSet.IndexOf("0404") < 0)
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

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void Data_Bound()
        {
            // _Status is fixed at "0" for every search. A numeric filter stays "0" when its
            // parameter is absent or fails IsNumeric.
            string _Status = "0";
            string _Property = "0";
            string _WorkPlace = "0";
            string _RegDate = "0";
            string _Key = "";

            if (Request.Params["Property"] != null)
            {
                if (Torvevo_Publics.IsNumeric(Request.Params["Property"].ToString()))
                    _Property = Torvevo_Publics.ReplaceString(Request.Params["Property"].ToString());
            }
            if (Request.Params["WorkPlace"] != null)
            {
                if (Torvevo_Publics.IsNumeric(Request.Params["WorkPlace"].ToString()))
                    _WorkPlace = Torvevo_Publics.ReplaceString(Request.Params["WorkPlace"].ToString());
            }
            if (Request.Params["RegDate"] != null)
            {
                if (Torvevo_Publics.IsNumeric(Request.Params["RegDate"].ToString()))
                    _RegDate = Torvevo_Publics.ReplaceString(Request.Params["RegDate"].ToString());
            }
            // Key is not checked as numeric, only passed through ReplaceString, and it is
            // URL-encoded wherever it goes back into a link.
            if (Request.Params["Key"] != null)
                _Key = Torvevo_Publics.ReplaceString(Request.Params["Key"].ToString());

            DataView _DataView = Torvevo_Offices.Offices_Campus_Search(_Property, _WorkPlace, _RegDate, _Key, _Status);
            PagedDataSource pageds = new PagedDataSource();
            pageds.DataSource = _DataView;
            pageds.AllowPaging = true;
            pageds.PageSize = 15;

            // An invalid or out-of-range page number falls back to 1; for example, 40 rows give
            // PageCount 3, so PageNo=5 shows page 1 and PageNo=3 shows rows 31 to 40.
            int iCurrentPage = 1;
            if (Request.Params["PageNo"] != null)
            {
                string _PageNo = Torvevo_Publics.ReplaceString(Request.Params["PageNo"].ToString());
                if (Torvevo_Publics.IsNumeric(_PageNo) && Convert.ToInt32(_PageNo) >= 1 && Convert.ToInt32(_PageNo) <= pageds.PageCount)
                    iCurrentPage = Convert.ToInt32(_PageNo);
            }
            // PagedDataSource uses a zero-based index, so page 3 becomes index 2.
            pageds.CurrentPageIndex = iCurrentPage - 1;

            lbl_Page.Text = "共<font color=#ff0000>" + _DataView.Count.ToString() + "</font>条 分<font color=#ff0000>" + pageds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + iCurrentPage.ToString() + "</font>页";
            // The textbox keeps the shown page so row numbering and the button handlers can read
            // it later.
            txt_PageNo.Text = iCurrentPage.ToString();
            // On the first page, First and Prev get no NavigateUrl and are only greyed out; the
            // same holds for Next and Last on the last page.
            if (!pageds.IsFirstPage)
            {
                // Every pager link repeats the validated filters, so paging keeps the current
                // search.
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Property=" + _Property + "&WorkPlace=" + _WorkPlace + "&RegDate=" + _RegDate + "&Key=" + Server.UrlEncode(_Key) + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Property=" + _Property + "&WorkPlace=" + _WorkPlace + "&RegDate=" + _RegDate + "&Key=" + Server.UrlEncode(_Key) + "&PageNo=" + Convert.ToString(iCurrentPage - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            if (!pageds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Property=" + _Property + "&WorkPlace=" + _WorkPlace + "&RegDate=" + _RegDate + "&Key=" + Server.UrlEncode(_Key) + "&PageNo=" + Convert.ToString(iCurrentPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Property=" + _Property + "&WorkPlace=" + _WorkPlace + "&RegDate=" + _RegDate + "&Key=" + Server.UrlEncode(_Key) + "&PageNo=" + pageds.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }

            grd_CampusList.DataSource = pageds;
            grd_CampusList.DataBind();
            // DataBind has already enumerated the rows, so the view is disposed right after it.
            _DataView.Dispose();
        }

        protected void CampusList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Header and footer items have ItemIndex -1, so only data rows are filled.
            if (e.Item.ItemIndex >= 0)
            {
                Label lbl_StudentCount = (Label)e.Item.FindControl("lbl_StudentCount");
                // The first column of the bound row is taken as the campus id.
                string _Camid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();

                int iCurrentPage = 1;
                if (Torvevo_Publics.IsNumeric(txt_PageNo.Text.ToString()))
                    iCurrentPage = Convert.ToInt32(txt_PageNo.Text.ToString());
                // The row number continues across pages: on page 2 the first row gets (2-1)*15+0+1
                // = 16. The 15 must match PageSize in Data_Bound.
                e.Item.Cells[0].Text = Convert.ToString((iCurrentPage - 1) * 15 + e.Item.ItemIndex + 1);

                // One count query runs per row; a count of zero is shown as plain text, and any
                // other count links to Campus_Student_User.aspx for that Camid.
                string _Sql = "Select Count(*) From [bst_Campus_Student] Where Camid=" + _Camid.ToString();
                SqlDataReader _DataReader = Torvevo_Database.ReaderRow(_Sql);
                if (_DataReader != null)
                {
                    string _StudentCount = _DataReader.GetValue(0).ToString();
                    if (_StudentCount == "0")
                        lbl_StudentCount.Text = _StudentCount;
                    else
                        lbl_StudentCount.Text = "<a href=Campus_Student_User.aspx?Camid=" + _Camid + " class=uline>" + _StudentCount + "</a>";
                }
                _DataReader.Close();
            }
        }

        /// <summary>
        /// Rebuilds the current search URL with the typed page number. Data_Bound on the redirected
        /// request validates that number, so bad input lands on page 1.
        /// </summary>
        protected void btn_GoPage_Click(object sender, EventArgs e)
        {
            string _PageNo;
            string _Property = "0";
            string _WorkPlace = "0";
            string _RegDate = "0";
            string _Key = "";

            if (Request.Params["Property"] != null)
            {
                if (Torvevo_Publics.IsNumeric(Request.Params["Property"].ToString()))
                    _Property = Torvevo_Publics.ReplaceString(Request.Params["Property"].ToString());
            }
            if (Request.Params["WorkPlace"] != null)
            {
                if (Torvevo_Publics.IsNumeric(Request.Params["WorkPlace"].ToString()))
                    _WorkPlace = Torvevo_Publics.ReplaceString(Request.Params["WorkPlace"].ToString());
            }
            if (Request.Params["RegDate"] != null)
            {
                if (Torvevo_Publics.IsNumeric(Request.Params["RegDate"].ToString()))
                    _RegDate = Torvevo_Publics.ReplaceString(Request.Params["RegDate"].ToString());
            }
            if (Request.Params["Key"] != null)
                _Key = Torvevo_Publics.ReplaceString(Request.Params["Key"].ToString());

            _PageNo = Torvevo_Publics.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Property=" + _Property + "&WorkPlace=" + _WorkPlace + "&RegDate=" + _RegDate + "&Key=" + Server.UrlEncode(_Key) + "&PageNo=" + _PageNo.ToString());
        }

        /// <summary>
        /// Grants service level 1 to the checked accounts, but only to those whose UserLevel is
        /// "0". Settings are read once before the loop; if no row is found, the defaults of 2 month
        /// terms, an empty setting and 0 students apply.
        /// </summary>
        protected void btn_Auditing_Click(object sender, EventArgs e)
        {
            string _Sql;
            string _TermUnit = "month";
            string _setting = "";
            int iLevel = 1;
            int iTerms = 2;
            int iNum = 0;

            SqlDataReader _DataReader = Torvevo_Campus.Campus_Service_Read(iLevel.ToString());
            if (_DataReader.Read())
            {
                _setting = _DataReader["Setting"].ToString();
                iTerms = Convert.ToInt32(_DataReader["Terms"].ToString());
                _TermUnit = _DataReader["TermUnit"].ToString();
                iNum = Convert.ToInt32(_DataReader["StudentNum"].ToString());
            }
            _DataReader.Close();

            for (int i = 0; i < grd_CampusList.Items.Count; i++)
            {
                // DataKeys and Items share the same index, so key i belongs to row i's checkbox.
                int _Camid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
                CheckBox chk_Camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
                if (chk_Camid.Checked == true)
                {
                    _Sql = "Select UserLevel From [bst_Campus_Account] Where Camid=" + _Camid.ToString();
                    _DataReader = Torvevo_Database.ReaderRow(_Sql);
                    if (_DataReader != null && _DataReader["UserLevel"].ToString() == "0")
                    {
                        // EndDate is DateAdd of TermUnit by Terms from now; with Terms 2 and
                        // TermUnit month, the account runs from now until two months later.
                        _Sql = "Update [bst_Campus_Account] Set UserLevel=" + iLevel.ToString() + ",UserSetting='" + _setting + "',BeginDate=Getdate(),EndDate=DateAdd(" + _TermUnit + "," + iTerms.ToString() + ",Getdate()),StudentNum=" + iNum.ToString() + " Where Camid=" + _Camid.ToString();
                        Torvevo_Database.UpdateData(_Sql);
                    }
                    if (_DataReader != null)
                        _DataReader.Close();
                }
            }
            // Redirecting to RawUrl reloads the same search and page, so the grid shows the new
            // levels.
            Response.Redirect(Request.RawUrl);
        }

        protected void btn_Password_Click(object sender, EventArgs e)
        {
            string _Camid = "";
            // Builds a comma list of checked ids; ids 3 and 7 give ",3,7", and Substring(1) trims
            // it to "3,7".
            for (int i = 0; i < grd_CampusList.Items.Count; i++)
            {
                int _Pid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
                CheckBox chk_Camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
                if (chk_Camid.Checked)
                    _Camid += "," + _Pid.ToString();
            }
            if (_Camid.Length > 0)
                _Camid = _Camid.Substring(1);
            else
            {
                // With nothing checked, the page writes an alert script that steps the browser
                // back, and no redirect happens.
                Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
                return;
            }
            // PrevUrl carries the page path and current page number, and Param carries the
            // selected id list to the password page.
            Response.Redirect("Campus_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + _Camid);
        }

        /// <summary>
        /// Collects the checked ids the same way as btn_Password_Click and passes them to the mail
        /// page.
        /// </summary>
        protected void btn_SendMail_Click(object sender, EventArgs e)
        {
            string _Camid = "";
            for (int i = 0; i < grd_CampusList.Items.Count; i++)
            {
                int _Pid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
                CheckBox chk_Camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
                if (chk_Camid.Checked)
                    _Camid += "," + _Pid.ToString();
            }
            if (_Camid.Length > 0)
                _Camid = _Camid.Substring(1);
            else
            {
                Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
                return;
            }
            Response.Redirect("Campus_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + _Camid);
        }

        protected void btn_Delete_Click(object sender, EventArgs e)
        {
            // Each checked row is deleted on its own through Offices_Campus_Delete, then the page
            // reloads its current URL.
            for (int i = 0; i < grd_CampusList.Items.Count; i++)
            {
                int _Pid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
                CheckBox chk_Camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
                if (chk_Camid.Checked)
                    Torvevo_Offices.Offices_Campus_Delete(_Pid.ToString());
            }
            Response.Redirect(Request.RawUrl);
        }
    }
}
