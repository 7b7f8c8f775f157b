/*
 * An admin page that runs a job search from query-string filters and shows the results fifteen to
 * a page in a grid, with bulk actions on checked rows. Page_Load runs the session and permission
 * check on every request. On the first GET, Job_List reads the filters and PageNo, fetches the
 * rows, binds the grid and builds first/previous/next/last links that carry the same filters.
 * JobList_ItemDataBound formats each row during binding and reads the page number from txt_PageNo,
 * so that box must be filled before DataBind. The page-jump and bulk-action handlers each end with
 * a redirect, so the list is always rebuilt by a fresh GET.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;

using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Job_Search_Result 页面类
	/// 文件名：Job_Search_Result.cs
	/// 文件功能描述：管理员查看职位搜索结果
	/// </summary>
	public class Job_Search_Result : System.Web.UI.Page
	{
        /// <summary>
        /// ASP.NET assigns these fields from the controls with matching IDs in the page markup.
        /// </summary>
        protected Label lbl_Page;
        /// <summary>
        /// The four navigation links get a NavigateUrl only when Job_List finds a page in that
        /// direction; otherwise they are left without a target and greyed.
        /// </summary>
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        /// <summary>
        /// txt_PageNo carries the current page number from Job_List to JobList_ItemDataBound, and
        /// from the user to btn_GoPage_Click.
        /// </summary>
        protected TextBox txt_PageNo;
        protected Button btn_GoPage;
        protected Button btn_Delete;
        protected Button btn_Flag;
        protected Button btn_NoFlag;
        protected Button btn_Best;
        protected Button btn_Hot;
        protected DataGrid grd_JobList;

        /// <summary>
        /// ASP.NET builds a new page object for each request, so these helper objects are created
        /// afresh each time.
        /// </summary>
        private Publics Torvevo_Pub_Functions = new Publics();
        private Offices Torvevo_Office_Functions = new Offices();
        private Systems Torvevo_System_Param = new Systems();
        /// <summary>
        /// Torvevo_Data_Access runs the UPDATE statements issued by the audit, cancel-audit,
        /// recommend and hot buttons.
        /// </summary>
        private Database Torvevo_Data_Access = new Database();
        private CompanyDB Torvevo_Company = new CompanyDB();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The check comes before anything else, including on postbacks.
            // Response.Redirect(string) ends the request, so a user who fails never reaches
            // Job_List or a button handler.
            Security_Manage_Validate();
            // The list is built only on the first GET. On a postback the grid comes back from view
            // state, and the button handlers read their checkboxes and keys from it.
            if (!Page.IsPostBack)
            {
                Job_List();

                // If the confirm dialog is cancelled, onclick returns false and the browser does
                // not post back.
                btn_NoFlag.Attributes.Add("onclick", "return confirm('确认取消选中职位的审核资格？');");
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }

        private void Security_Manage_Validate()
        {
            // All three session values must be present; if any is missing, the session is cleared
            // and the user is sent to the login page.
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string OffName, OffCode, OffSet;

                OffName = Session["SuperName"].ToString();
                OffCode = Session["SuperCode"].ToString();
                OffSet = Session["SuperSet"].ToString();

                // Security_Manage_Valid checks the stored name and code. OffSet must also contain
                // "0606" as a substring, or the user is sent to the error page with Param=9001.
                if (Torvevo_Office_Functions.Security_Manage_Valid(OffName, OffCode) == true)
                {
                    if (OffSet.IndexOf("0606") < 0)
                        Response.Redirect("Error.aspx?Param=9001");
                }
                else
                {
                    // The session is abandoned before the redirect, so a failed check does not
                    // leave the old login values behind.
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

        //--实现子函数

        //====显示职位列表
        private void Job_List()
        {
            string vJobSet = "0";//--字段选择(0/1 开关)
            string vJobType = "";
            string vWorkPlace = "";
            // Numeric filters default to "0" and keep it when their parameter is missing or not
            // numeric. For example, Trade=abc searches with Trade "0". Text filters default to
            // empty.
            string vTrade = "0";
            string vJobProperty = "0";
            string vPublishDate = "0";
            string vKey = "";

            // Request.Params combines the query string, form, cookies and server variables. Each
            // value passes through ReplaceString before it is used.
            if (Request.Params["JobType"] != null)
                vJobType = Torvevo_Pub_Functions.ReplaceString(Request.Params["JobType"].ToString());
            if (Request.Params["WorkPlace"] != null)
                vWorkPlace = Torvevo_Pub_Functions.ReplaceString(Request.Params["WorkPlace"].ToString());
            if (Request.Params["Trade"] != null)
            {
                if (Torvevo_Pub_Functions.IsNumeric(Request.Params["Trade"].ToString()))
                vTrade = Torvevo_Pub_Functions.ReplaceString(Request.Params["Trade"].ToString());
            }
            if (Request.Params["JobProperty"] != null)
            {
                if (Torvevo_Pub_Functions.IsNumeric(Request.Params["JobProperty"].ToString()))
                    vJobProperty = Torvevo_Pub_Functions.ReplaceString(Request.Params["JobProperty"].ToString());
            }
            if (Request.Params["PublishDate"] != null)
            {
                if (Torvevo_Pub_Functions.IsNumeric(Request.Params["PublishDate"].ToString()))
                    vPublishDate = Torvevo_Pub_Functions.ReplaceString(Request.Params["PublishDate"].ToString());
            }
            if (Request.Params["Key"] != null)
                vKey = Torvevo_Pub_Functions.ReplaceString(Request.Params["Key"].ToString());

            DataView jData;
            jData = Torvevo_Office_Functions.Offices_Job_Search(vJobType, vWorkPlace, vTrade, vJobProperty, vPublishDate, vKey, vJobSet);

            PagedDataSource Page_Setup = new PagedDataSource();
            Page_Setup.DataSource = jData;
            Page_Setup.AllowPaging = true;
            // The page size of 15 must match the 15 in JobList_ItemDataBound's row numbering, or
            // the row numbers drift from page to page.
            Page_Setup.PageSize = 15;

            int vPageNo = 1;
            if (Request.Params["PageNo"] != null)
            {
                string Param_PageNo = Torvevo_Pub_Functions.ReplaceString(Request.Params["PageNo"].ToString());

                // PageNo is accepted only if it is numeric and lies between 1 and PageCount;
                // otherwise page 1 is shown. With 40 rows, PageCount is (40+14)/15 = 3, so
                // PageNo=5 falls back to 1.
                if (Torvevo_Pub_Functions.IsNumeric(Param_PageNo) && Convert.ToInt32(Param_PageNo) >= 1 && Convert.ToInt32(Param_PageNo) <= Page_Setup.PageCount)
                    vPageNo = Convert.ToInt32(Param_PageNo);
            }

            // PagedDataSource counts pages from zero, while vPageNo counts them from one.
            Page_Setup.CurrentPageIndex = vPageNo - 1;
            lbl_Page.Text = "共<font color=#ff0000>" + jData.Count.ToString() + "</font>条 分<font color=#ff0000>" + Page_Setup.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + vPageNo.ToString() + "</font>页";
            // This is set before DataBind because JobList_ItemDataBound reads it for every row.
            txt_PageNo.Text = vPageNo.ToString();

            // Each link rebuilds the full query string, so the filters survive page changes. Key
            // passes through Server.UrlEncode before it goes into the URL.
            if (!Page_Setup.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?JobType=" + vJobType + "&WorkPlace=" + vWorkPlace + "&Trade=" + vTrade + "&JobProperty=" + vJobProperty + "&PublishDate=" + vPublishDate + "&Key=" + Server.UrlEncode(vKey) + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?JobType=" + vJobType + "&WorkPlace=" + vWorkPlace + "&Trade=" + vTrade + "&JobProperty=" + vJobProperty + "&PublishDate=" + vPublishDate + "&Key=" + Server.UrlEncode(vKey) + "&PageNo=" + Convert.ToString(vPageNo - 1);
            }
            else
            {
                hyl_First.ForeColor = Color.Gray;
                hyl_Prev.ForeColor = Color.Gray;
            }
            if (!Page_Setup.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?JobType=" + vJobType + "&WorkPlace=" + vWorkPlace + "&Trade=" + vTrade + "&JobProperty=" + vJobProperty + "&PublishDate=" + vPublishDate + "&Key=" + Server.UrlEncode(vKey) + "&PageNo=" + Convert.ToString(vPageNo + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?JobType=" + vJobType + "&WorkPlace=" + vWorkPlace + "&Trade=" + vTrade + "&JobProperty=" + vJobProperty + "&PublishDate=" + vPublishDate + "&Key=" + Server.UrlEncode(vKey) + "&PageNo=" + Page_Setup.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = Color.Gray;
                hyl_Last.ForeColor = Color.Gray;
            }

            grd_JobList.DataSource = Page_Setup;
            grd_JobList.DataBind();

            // jData is disposed only after DataBind, once the grid has been built from it.
            jData.Dispose();
        }

        //====格式化数据
        protected void JobList_ItemDataBound(Object sender, DataGridItemEventArgs e)
        {
            // Header and footer items have a negative ItemIndex, so only data rows are formatted.
            if (e.Item.ItemIndex >= 0)
            {
                // Columns are read by position 5 to 9, so this depends on the column order of the
                // view returned by Offices_Job_Search.
                string vJobProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string vJobFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string vBestFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string vHotFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string vStatusFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                int vPageNo = 1;

                if (Torvevo_Pub_Functions.IsNumeric(txt_PageNo.Text.ToString()))
                    vPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());

                // The running row number continues across pages. For example, on page 3 the row at
                // index 4 shows (3-1)*15+4+1 = 35.
                e.Item.Cells[0].Text = Convert.ToString((vPageNo - 1) * 15 + e.Item.ItemIndex + 1);

                e.Item.Cells[3].Text = Torvevo_Pub_Functions.Public_JobProperty(vJobProperty);
                e.Item.Cells[4].Text = Torvevo_Pub_Functions.Company_JobFlag(vJobFlag);

                // In cells 5, 6 and 7, only the string "1" shows a tick; any other value,
                // including empty, shows a grey dash.
                if (vBestFlag == "1")
                    e.Item.Cells[5].Text = "√";
                else
                {
                    e.Item.Cells[5].Text = "-";
                    e.Item.Cells[5].ForeColor = Color.Gray;
                }

                if (vHotFlag == "1")
                    e.Item.Cells[6].Text = "√";
                else
                {
                    e.Item.Cells[6].Text = "-";
                    e.Item.Cells[6].ForeColor = Color.Gray;
                }

                if (vStatusFlag == "1")
                    e.Item.Cells[7].Text = "√";
                else
                {
                    e.Item.Cells[7].Text = "-";
                    e.Item.Cells[7].ForeColor = Color.Gray;
                }
            }
        }
        //====跳转职位列表
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            // On postback the form posts to the same URL, so the filters are read again from the
            // query string, with the same defaults as in Job_List.
            string vPageNo;
            string vJobType = "";
            string vWorkPlace = "";
            string vTrade = "0";
            string vJobProperty = "0";
            string vPublishDate = "0";
            string vKey = "";

            if (Request.Params["JobType"] != null)
                vJobType = Torvevo_Pub_Functions.ReplaceString(Request.Params["JobType"].ToString());
            if (Request.Params["WorkPlace"] != null)
                vWorkPlace = Torvevo_Pub_Functions.ReplaceString(Request.Params["WorkPlace"].ToString());
            if (Request.Params["Trade"] != null)
            {
                if (Torvevo_Pub_Functions.IsNumeric(Request.Params["Trade"].ToString()))
                    vTrade = Torvevo_Pub_Functions.ReplaceString(Request.Params["Trade"].ToString());
            }
            if (Request.Params["JobProperty"] != null)
            {
                if (Torvevo_Pub_Functions.IsNumeric(Request.Params["JobProperty"].ToString()))
                    vJobProperty = Torvevo_Pub_Functions.ReplaceString(Request.Params["JobProperty"].ToString());
            }
            if (Request.Params["PublishDate"] != null)
            {
                if (Torvevo_Pub_Functions.IsNumeric(Request.Params["PublishDate"].ToString()))
                    vPublishDate = Torvevo_Pub_Functions.ReplaceString(Request.Params["PublishDate"].ToString());
            }
            if (Request.Params["Key"] != null)
                vKey = Torvevo_Pub_Functions.ReplaceString(Request.Params["Key"].ToString());

            // The typed page number is not checked here. After the redirect, Job_List validates
            // it, and an out-of-range or non-numeric value falls back to page 1.
            vPageNo = Torvevo_Pub_Functions.ReplaceString(txt_PageNo.Text.ToString());

            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?JobType=" + vJobType + "&WorkPlace=" + vWorkPlace + "&Trade=" + vTrade + "&JobProperty=" + vJobProperty + "&PublishDate=" + vPublishDate + "&Key=" + Server.UrlEncode(vKey) + "&PageNo=" + vPageNo);
        }

        //====审核
        protected void btn_Flag_Click(object sender, System.EventArgs e)
        {
            // Items and DataKeys come from view state in the same order, so DataKeys[i] is the
            // Jobid of row i. The grid's markup must set a data key field and include a checkbox
            // named chk_Jobid.
            for (int i = 0; i < grd_JobList.Items.Count; i++)
            {
                int vJobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
                CheckBox Check_Job = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");

                if (Check_Job.Checked)
                    Torvevo_Data_Access.UpdateData("Update [bst_Company_Job] Set JobFlag=1 Where Jobid=" + vJobid.ToString());
            }

            // Redirecting to RawUrl reloads the same filters and page through Job_List, so the
            // grid shows the new flags.
            Response.Redirect(Request.RawUrl);
        }

        //====取消审核
        protected void btn_NoFlag_Click(object sender, System.EventArgs e)
        {
            // This loop matches the audit handler but sets JobFlag back to 0 for each checked row.
            for (int i = 0; i < grd_JobList.Items.Count; i++)
            {
                int vJobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
                CheckBox Check_Job = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");

                if (Check_Job.Checked)
                    Torvevo_Data_Access.UpdateData("Update [bst_Company_Job] Set JobFlag=0 Where Jobid=" + vJobid.ToString());
            }

            Response.Redirect(Request.RawUrl);
        }

        //====推荐
        protected void btn_Best_Click(object sender, System.EventArgs e)
        {
            // Sets BestFlag to 1 for each checked row, which JobList_ItemDataBound then shows as a
            // tick in cell 5.
            for (int i = 0; i < grd_JobList.Items.Count; i++)
            {
                int vJobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
                CheckBox Check_Job = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");

                if (Check_Job.Checked)
                    Torvevo_Data_Access.UpdateData("Update [bst_Company_Job] Set BestFlag=1 Where Jobid=" + vJobid.ToString());
            }

            Response.Redirect(Request.RawUrl);
        }

        //====热门
        protected void btn_Hot_Click(object sender, System.EventArgs e)
        {
            // Sets HotFlag to 1 for each checked row, which JobList_ItemDataBound then shows as a
            // tick in cell 6.
            for (int i = 0; i < grd_JobList.Items.Count; i++)
            {
                int vJobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
                CheckBox Check_Job = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");

                if (Check_Job.Checked)
                    Torvevo_Data_Access.UpdateData("Update [bst_Company_Job] Set HotFlag=1 Where Jobid=" + vJobid.ToString());
            }

            Response.Redirect(Request.RawUrl);
        }

        //====删除
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            // Rows are deleted one at a time through Offices_Job_Delete, which takes the id as a
            // string.
            for (int i = 0; i < grd_JobList.Items.Count; i++)
            {
                int vJobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
                CheckBox Check_Job = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");

                if (Check_Job.Checked)
                    Torvevo_Office_Functions.Offices_Job_Delete(vJobid.ToString());
            }

            // The reload after deletion recounts the pages. If the current page no longer exists,
            // Job_List falls back to page 1.
            Response.Redirect(Request.RawUrl);
        }
	}
}
