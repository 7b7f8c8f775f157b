/*
 * Shows the companies that Offices.Offices_Company_Free returns for the session's sub-site in a
 * DataGrid, 15 rows per page, and lets an administrator act on the rows ticked in it. Page_Load
 * checks the Subid and SuperName session values on every request and binds the grid only on the
 * first GET. DataBinder takes the page from the PageNo query value and stores it in txt_PageNo,
 * which CompanyList_ItemDataBound and the button handlers read back. The cancel and delete
 * handlers change rows and then redirect to the same page number, so a fresh request rebuilds the
 * list. The password and mail handlers pass the ticked ids on to other pages.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;
using Discuz.Forum;
 
namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Free 的摘要说明。
	/// </summary>
	public class Company_Free : System.Web.UI.Page
	{
        protected Label lbl_Page;
        protected HyperLink hyl_First, hyl_Prev, hyl_Next, hyl_Last;
        protected TextBox txt_PageNo;
        protected Button btn_GoPage;
        protected Button btn_Delete, btn_SendMail, btn_NoFree, btn_Password;
        protected DataGrid grd_CompanyList;
        /// <summary>
        /// Sub-site id copied from the session on each request. DataBinder uses it to filter the
        /// company list.
        /// </summary>
        public string pub_Subid;
        /// <summary>
        /// These helpers are built with each page instance, so every request gets a new set.
        /// </summary>
        Publics publics = new Publics();
        Offices ofc = new Offices();
        Systems sys = new Systems();
        Database database = new Database();
        CompanyDB comdb = new CompanyDB();
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Response.Redirect with only a URL ends the response, so nothing after this branch
            // runs when Subid is missing.
            if (Session["Subid"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
            }
            // This also runs on postbacks, so the button handlers execute only after the session
            // pair has been checked.
            Valid_Session();
            // On a postback the grid is rebuilt from view state instead of being rebound, so its
            // DataKeys and checkbox states are still there for the handlers to read.
            if (!Page.IsPostBack)
            {
                DataBinder();
                // If the user dismisses the confirm box, the script returns false and no postback
                // is sent.
                btn_NoFree.Attributes.Add("onclick", "return confirm('确认取消选中企业的试用资格？');");
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }            
        }

        private void Valid_Session()
        {
            // Both session values are required. If either one is missing, the user goes to the
            // login page.
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string superName = Session["SuperName"].ToString();
                string subid = Session["Subid"].ToString();
                // The name and sub-site id must form a pair that System_Subweb_Valid accepts.
                if (!ofc.System_Subweb_Valid(superName, subid))
                {
                    Response.Redirect("Login.aspx");
                }
                else
                { }
            }
            else
            {
                Response.Redirect("Login.aspx");
            }

        }
        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent attaches Page_Load before base.OnInit raises the Init event.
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

        //刷新
        void DataBinder()
        {
            string subid = pub_Subid;

            // Later code reads these rows by column position: company id at 0, begin date at 7 and
            // end date at 8.
            DataView myDv = ofc.Offices_Company_Free(subid);

            PagedDataSource myPage = new PagedDataSource();
            myPage.DataSource = myDv;
            myPage.AllowPaging = true;
            //一个页面显示的页数
            myPage.PageSize = 15;
            //默认到第一页
            int CurPage = 1;
            // PageNo is used only when it is numeric and between 1 and PageCount; otherwise page 1
            // is shown. With 40 rows PageCount is 3, so PageNo=3 shows rows 31 to 40 and PageNo=5
            // falls back to page 1.
            if (Request.Params["PageNo"] != null)
            {

                string strPage = publics.ReplaceString(Request.Params["PageNo"].ToString());

                if (publics.IsNumeric(strPage))
                {
                    if (Convert.ToInt32(strPage) >= 1 && Convert.ToInt32(strPage) <= myPage.PageCount)
                    {
                        CurPage = Convert.ToInt32(strPage);
                    }
                }

            }
            //赋值
            myPage.CurrentPageIndex = CurPage - 1;

            // Shows the total number of rows, the page count and the current page, with the
            // numbers in red through inline font tags.
            lbl_Page.Text = "共<font color=#ff0000>" + myDv.Count + "</font>条 分<font color=#ff0000>" + myPage.PageCount + "</font>页 | 当前<font color=#ff0000>" + CurPage + "</font>页";
            // This must be set before DataBind below, because CompanyList_ItemDataBound reads this
            // box to number the rows and the handlers send it back as PageNo.
            txt_PageNo.Text = CurPage.ToString();

            //如果当前页大于1就添加一个LinkButton
            if (!myPage.IsFirstPage)
            {
                // First and Prev get URLs only when there is an earlier page. On page 1 they get
                // no URL and are grayed.
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage - 1);
            }
            else
            {
                hyl_First.ForeColor = Color.Gray;
                hyl_Prev.ForeColor = Color.Gray;
            }

            //如果当前页不是最后一页就添加一个LinkButton
            if (!myPage.IsLastPage)
            {
                // When the data fits on one page, both this pair and First/Prev stay grayed.
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + myPage.PageCount;
            }
            else
            {
                hyl_Next.ForeColor = Color.Gray;
                hyl_Last.ForeColor = Color.Gray;
            }

            // DataBind raises CompanyList_ItemDataBound once for each row of the current page.
            grd_CompanyList.DataSource = myPage;
            grd_CompanyList.DataBind();
            //回收
            myDv.Dispose();
        }

        protected void CompanyList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            // Header and footer items have ItemIndex -1, so only data rows are filled in.
            if (e.Item.ItemIndex >= 0)
            {
                //职位数
                Label lbl_JobCount = (Label)e.Item.FindControl("lbl_JobCount");
                string comid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();

                string jobRows;

                string beginDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string endDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

                int CurPage = 1;
                if (publics.IsNumeric(txt_PageNo.Text.ToString()))
                {
                    CurPage = Convert.ToInt32(txt_PageNo.Text.ToString());
                }
                // Numbers rows continuously across pages. On page 3 the fifth row (index 4) shows
                // (3 - 1) * 15 + 4 + 1 = 35. The 15 has to match PageSize in DataBinder.
                e.Item.Cells[0].Text = Convert.ToString((CurPage - 1) * 15 + e.Item.ItemIndex + 1);

                //////////////////////////////////////////

                string Sql = "Select Count(*) From [bst_Company_Job] Where Comid=" + comid.ToString();
                // The count is read with GetValue(0) and no Read call, so ReaderRow is expected to
                // return a reader already positioned on its row.
                SqlDataReader dr = database.ReaderRow(Sql);
                if (dr != null)
                {
                    jobRows = dr.GetValue(0).ToString();
                    // A count of zero is shown as plain text. Any other count links to
                    // Job_User.aspx for that company.
                    if (jobRows == "0")
                    {
                        lbl_JobCount.Text = jobRows;
                    }
                    else
                    {
                        lbl_JobCount.Text = "<a href=Job_User.aspx?Comid=" + comid + " class=uline>" + jobRows + "</a>";
                    }
                }
                dr.Close();

                //////////////////////////////////////////

                //职位状态
                if (Convert.ToDateTime(beginDate).Date <= System.DateTime.Now.Date)
                {
                    // The check compares dates only and ignores the time of day. "正常" (normal) is
                    // shown when today falls from BeginDate through EndDate inclusive. With
                    // EndDate today the row is still normal; with EndDate yesterday it shows "过期"
                    // (expired) in red.
                    if (Convert.ToDateTime(endDate).Date >= System.DateTime.Now.Date)
                    {
                        e.Item.Cells[6].Text = "正常";
                    }
                    else
                    {
                        e.Item.Cells[6].Text = "过期";
                        e.Item.Cells[6].ForeColor = Color.Red;
                    }
                }
                else
                {
                    // A BeginDate later than today is also shown as expired.
                    e.Item.Cells[6].Text = "过期";
                    e.Item.Cells[6].ForeColor = Color.Red;
                }

            }
        }

        /// <summary>
        /// There is no range check here. DataBinder falls back to page 1 when the typed page is not
        /// numeric or is out of range.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string strPage = publics.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPage.ToString());
        }

        //取消
        protected void btn_NoFree_Click(object sender, System.EventArgs e)
        {
            // Fallback plan values, used when Company_Service_Read returns no row for level 0: a
            // term of 2 months, 3 jobs and 0 resumes. termUnit is spliced into DateAdd as the SQL
            // datepart.
            string strValue, setting="",termUnit="month";
            int levelId = 0, terms = 2, jobNum = 3, resumeNum = 0;
            // The plan is read once before the loop, so every ticked company gets the same values.
            SqlDataReader dr = comdb.Company_Service_Read(levelId.ToString());
            if (dr.Read())
            {
                setting = dr["Setting"].ToString();
                terms = Convert.ToInt32(dr["Terms"].ToString());
                termUnit = dr["TermUnit"].ToString();
                jobNum = Convert.ToInt32(dr["JobNum"].ToString());
                resumeNum = Convert.ToInt32(dr["ResumeNum"].ToString());
            }
            dr.Close();
            for (int i = 0; i < grd_CompanyList.Items.Count; i++)
            {
                // DataKeys[i] and Items[i] refer to the same grid row, so the key and the checkbox
                // are taken with the same index.
                int comid = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
                CheckBox chk_Comid = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");

                if (chk_Comid.Checked)
                {
                    strValue = "Select UserLevel From [bst_Company_Account] Where Comid=" + comid.ToString();
                    // The account update below runs only when ReaderRow returns a reader for this
                    // company.
                    dr = database.ReaderRow(strValue);
                    if (dr != null)
                    {

                        // Moves the account to level 0 and starts a new term from now. With terms
                        // 2 and termUnit month, EndDate becomes DateAdd(month,2,Getdate()).
                        // JobTotal, JobNum, ResumeTotal and ResumeNum are all reset to the plan's
                        // counts. Quotes in setting are doubled so the value stays inside the SQL
                        // string literal.
                        strValue = "Update [bst_Company_Account] Set UserLevel=" + levelId.ToString() + ",UserSetting='" + setting.Replace("'", "''") + "',BeginDate=Getdate(),EndDate=DateAdd(" + termUnit + "," + terms + ",Getdate()),JobTotal=" + jobNum + ",ResumeTotal=" + resumeNum + ",JobNum=" + jobNum + ",ResumeNum=" + resumeNum + " Where Comid=" + comid.ToString();
                        database.UpdateData(strValue);
                    }
                    if (dr != null) dr.Close();
                }
            }
            // Returns to the same page number, and the new GET rebinds the grid with the changed
            // rows.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        //密码
        protected void btn_Password_Click(object sender, System.EventArgs e)
        {
            string strComid = "";

            for (int i = 0; i < grd_CompanyList.Items.Count; i++)
            {
                int comid = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
                CheckBox chk_Comid = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");

                if (chk_Comid.Checked)
                {
                    // Builds the list with a leading comma. Ticking ids 12 and 30 gives ",12,30",
                    // which is trimmed below to "12,30".
                    strComid += "," + comid.ToString();
                }
            }
            if (strComid.Length > 0)
            {
                strComid = strComid.Substring(1);
            }
            else
            {
                // With nothing ticked, the browser shows an alert and goes back, and no redirect
                // is made.
                Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
                return;
            }

            // PrevUrl is not encoded, so its ?PageNo= part stays inside the PrevUrl value, while
            // &Param= starts a separate query value that holds the id list.
            Response.Redirect("Company_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + strComid);


        }
        //邮件
        protected void btn_SendMail_Click(object sender, System.EventArgs e)
        {
            string strComid = "";

            for (int i = 0; i < grd_CompanyList.Items.Count; i++)
            {
                int comid = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
                CheckBox chk_Comid = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");

                if (chk_Comid.Checked)
                {
                    strComid += "," + comid.ToString();
                }
            }
            if (strComid.Length > 0)
            {
                strComid = strComid.Substring(1);
            }
            else
            {
                Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
                return;
            }

            // Sends the same comma-separated id list to Company_SendMail.aspx, with the return URL
            // in PrevUrl.
            Response.Redirect("Company_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + strComid);
        }

        //删除
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < grd_CompanyList.Items.Count; i++)
            {
                int comid = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
                CheckBox chk_Comid = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");

                if (chk_Comid.Checked)
                {
                    // Each ticked company is deleted by its own Offices_Company_Delete call.
                    ofc.Offices_Company_Delete(comid.ToString());
                }
            }
            // Redirects back so the rebound list no longer shows the deleted rows.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

        
    }
}
