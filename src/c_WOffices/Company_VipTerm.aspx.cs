/*
 * Lists, fifteen to a page, the paid accounts (UserLevel above 1) of the session's sub-site whose
 * end date has passed, and shows how many days each is overdue. Page_Load checks the session on
 * every request and binds the grid only on the first one. Paging is driven by the PageNo query
 * value, and the action handlers redirect back with txt_PageNo to reload the list. The handlers
 * pair ticked checkboxes with grid DataKeys to find company ids, then reset those accounts to
 * level 1, delete them, or pass the ids to the password or mail pages.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;


namespace DranoVio.c_WOffices
{
    public class Company_VipTerm : System.Web.UI.Page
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
        protected Button btn_NoVip;
        protected Button btn_Password;
        protected DataGrid grd_CompanyList;

        /// <summary>
        /// Sub-site id taken from Session["Subid"] on every load; CompanyList_Load puts it into the
        /// SQL filter.
        /// </summary>
        public string pub_Subid;
        Publics bllPub = new Publics();
        Offices bllOffice = new Offices();
        Systems bllSys = new Systems();
        Database bllSql = new Database();
        CompanyDB bllCom = new CompanyDB();

        /// <summary>
        /// Response.Redirect(string) ends the response, so the Subid ToString below runs only when
        /// the session has a value.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null)
                Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString();
            // Runs on postbacks too, so every button action is checked against the session again
            // first.
            Authentication_Sub();
            // Binding and the confirm prompts happen only on the first request; on postback the
            // grid comes back from view state, which the button handlers need in order to read the
            // ticked boxes.
            if (!Page.IsPostBack)
            {
                CompanyList_Load();
                btn_NoVip.Attributes.Add("onclick", "return confirm('确认取消选中企业的收费资格？');");
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }

        /// <summary>
        /// Redirects to Login.aspx unless SuperName and Subid are both in session and
        /// System_Subweb_Valid accepts the pair.
        /// </summary>
        void Authentication_Sub() //判断是否可以管理分站
        {
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string struPwd = Session["SuperName"].ToString();
                string strSubid = Session["Subid"].ToString();
                if (!bllOffice.System_Subweb_Valid(struPwd, strSubid))
                    Response.Redirect("Login.aspx");
            }
            else
                Response.Redirect("Login.aspx");
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Page_Load is attached to the Load event by InitializeComponent, called here before
        /// base.OnInit.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }
        #endregion
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Builds the overdue list and its pager. The page number from PageNo is kept only if it is
        /// numeric and within 1..PageCount; otherwise page 1 is used. Example: 16 rows give 2
        /// pages, so PageNo=2 shows only the 16th row, while PageNo=9 falls back to page 1.
        /// </summary>
        void CompanyList_Load()
        {
            string strSql, tmpPageNo;
            string strSubid = pub_Subid;
            // Subid is placed into the SQL text as a bare number, so any non-numeric value is
            // replaced with 0.
            if (!bllPub.IsNumeric(strSubid))
                strSubid = "0";
            // DateDiff(d, EndDate, Getdate()) counts day boundaries, so an account that ended
            // yesterday gives 1 and is listed, while one ending today gives 0 and is not. The join
            // to bst_Company_Service supplies ServiceName. Rows are ordered newest registration
            // first.
            strSql = "Select Comid,Username,CompanyName,Linkman,Phone,CertUrl,CertSign,BeginDate,EndDate,RegDate,ServiceName From [bst_Company_Account] As a Inner Join [bst_Company_Service] As s On a.UserLevel=s.Levelid Where a.UserLevel>1 And DateDiff(d,EndDate,Getdate())>0 And Subid=" + strSubid + " Order By RegDate Desc";
            DataView dvCom = bllSql.ReaderDataView(strSql);
            PagedDataSource objCom = new PagedDataSource();
            objCom.DataSource = dvCom;
            objCom.AllowPaging = true;
            objCom.PageSize = 15;
            int intPageNo = 1;
            if (Request.Params["PageNo"] != null)
            {
                tmpPageNo = bllPub.ReplaceString(Request.Params["PageNo"].ToString());
                if (bllPub.IsNumeric(tmpPageNo) && Convert.ToInt32(tmpPageNo) >= 1 && Convert.ToInt32(tmpPageNo) <= objCom.PageCount)
                    intPageNo = Convert.ToInt32(tmpPageNo);
            }
            // The pager index is zero-based, so page n becomes index n-1.
            objCom.CurrentPageIndex = intPageNo - 1;

            lbl_Page.Text = "共<font color=#ff0000>" + dvCom.Count.ToString() + "</font>条 分<font color=#ff0000>" + objCom.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + intPageNo.ToString() + "</font>页";
            // Set before DataBind, because the row numbering in CompanyList_ItemDataBound reads
            // it; the handlers reuse it in their return redirects.
            txt_PageNo.Text = intPageNo.ToString();

            // First and Prev are linked only off the first page, and Next and Last only off the
            // last page; otherwise they are greyed and left without a URL.
            if (!objCom.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(intPageNo - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }

            if (!objCom.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(intPageNo + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objCom.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }

            grd_CompanyList.DataSource = objCom;
            grd_CompanyList.DataBind();
            // Disposed after DataBind has already read the current page into the grid.
            dvCom.Dispose();
        }

        /// <summary>
        /// Fills each data row; header and footer items have ItemIndex -1 and are skipped. Values
        /// are read by position in the query's column list: 0 is Comid and 8 is EndDate, so
        /// reordering the Select changes what is read.
        /// </summary>
        protected void CompanyList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemIndex >= 0)
            {
                Label lbl_JobCount = (Label)e.Item.FindControl("lbl_JobCount");
                string strComid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string strSql;
                string tJobNum;
                string dtRegDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string dtBeginDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string dtEndDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                //序号
                int intPageNo = 1;
                if (bllPub.IsNumeric(txt_PageNo.Text.ToString()))
                    intPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());
                // Numbering runs across pages: on page 2, ItemIndex 4 shows (2-1)*15+4+1 = 20. The
                // 15 must match PageSize.
                e.Item.Cells[0].Text = Convert.ToString((intPageNo - 1) * 15 + e.Item.ItemIndex + 1);
                //职位数
                strSql = "Select Count(*) From [bst_Company_Job] Where Comid=" + strComid.ToString();
                // Counts the company's jobs; a count of 0 stays plain text, and any other count
                // links to Job_User.aspx with that Comid.
                SqlDataReader dr3 = bllSql.ReaderRow(strSql);
                if (dr3 != null)
                {
                    tJobNum = dr3.GetValue(0).ToString();
                    if (tJobNum == "0")
                    {
                        lbl_JobCount.Text = tJobNum;
                    }
                    else
                    {
                        lbl_JobCount.Text = "<a href=Job_User.aspx?Comid=" + strComid + " class=uline>" + tJobNum + "</a>";
                    }
                    dr3.Close();
                }
                //VIP企业日期情况
                DateTime dt1 = Convert.ToDateTime(dtEndDate).Date;
                DateTime dt2 = System.DateTime.Now.Date;
                // Days overdue by calendar date: an EndDate three days ago gives 3. The count is
                // shown in red in column 7.
                TimeSpan ts = dt2 - dt1;
                e.Item.Cells[7].Text = ts.Days.ToString();
                e.Item.Cells[7].ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Redirects with the typed page; CompanyList_Load falls back to page 1 for anything
        /// invalid.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string strPageNo = bllPub.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPageNo.ToString());
        }

        /// <summary>
        /// Resets each ticked company to UserLevel 1 with that level's service settings, term and
        /// quotas. The hard-coded values of 3 months, 5 jobs and 5 resumes apply only if
        /// Company_Service_Read yields no row.
        /// </summary>
        protected void btn_NoVip_Click(object sender, EventArgs e)
        {
            string strSql;
            string strSetting1 = "month";
            string strSetting2 = "";
            int UserLevel = 1;
            int Terms = 3;
            int JobTotal = 5;
            int ResumeTotal = 5;

            SqlDataReader dr;
            dr = bllCom.Company_Service_Read(UserLevel.ToString()); //获取收费权限
            if (dr.Read())
            {
                strSetting2 = dr["Setting"].ToString();
                Terms = Convert.ToInt32(dr["Terms"].ToString());
                strSetting1 = dr["TermUnit"].ToString();
                JobTotal = Convert.ToInt32(dr["JobNum"].ToString());
                ResumeTotal = Convert.ToInt32(dr["ResumeNum"].ToString());
            }
            dr.Close();

            // DataKeys[i] and Items[i] refer to the same row, because the grid is restored from
            // view state on postback.
            for (int i = 0; i < grd_CompanyList.Items.Count; i++)
            {
                int intComid = Convert.ToInt32(this.grd_CompanyList.DataKeys[i].ToString());
                CheckBox chk_Comid = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
                if (chk_Comid.Checked == true)
                {
                    strSql = "Select UserLevel From [bst_Company_Account] Where Comid=" + intComid.ToString();
                    // Only existing accounts are updated. BeginDate is set to now and EndDate to
                    // now plus Terms in TermUnit, for example 3 months ahead. Totals and remaining
                    // counts for jobs and resumes are both reset.
                    if (bllSql.ReaderFlag(strSql))
                    {//更新数据
                        strSql = "Update [bst_Company_Account] Set UserLevel=" + UserLevel.ToString() + ",UserSetting='" + strSetting2.Replace("'", "''") + "',BeginDate=Getdate(),EndDate=DateAdd(" + strSetting1 + "," + Terms.ToString() + ",Getdate()),JobTotal=" + JobTotal.ToString() + ",ResumeTotal=" + ResumeTotal.ToString() + ",JobNum=" + JobTotal.ToString() + ",ResumeNum=" + ResumeTotal.ToString() + " Where Comid=" + intComid.ToString();
                        bllSql.UpdateData(strSql);
                    }
                    dr.Close();
                }
            }
            // Returns to the same list page, which rebinds from the database.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

        /// <summary>
        /// Builds a comma list of ticked ids, for example "7,19" after the leading comma is cut.
        /// With nothing ticked, it writes an alert that steps back instead of redirecting.
        /// </summary>
        protected void btn_Password_Click(object sender, EventArgs e)
        {
            string strGourpID = "";
            int j;
            for (j = 0; j < grd_CompanyList.Items.Count; j++)
            {
                int intComid = Convert.ToInt32(this.grd_CompanyList.DataKeys[j].ToString());
                CheckBox chk_Comid = (CheckBox)grd_CompanyList.Items[j].FindControl("chk_Comid");
                if (chk_Comid.Checked == true)
                    strGourpID = strGourpID + "," + intComid.ToString();
            }
            if (strGourpID.Length > 0)
                strGourpID = strGourpID.Substring(1);
            else
            {
                Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
                return;
            }

            // The return path with its PageNo and the id list are appended as they are to the
            // Company_Password.aspx address.
            Response.Redirect("Company_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + strGourpID);
        }

        /// <summary>
        /// Uses the same selection and empty-selection handling as btn_Password_Click, but targets
        /// Company_SendMail.aspx.
        /// </summary>
        protected void btn_SendMail_Click(object sender, EventArgs e)
        {
            string strGourpID = "";
            int j;
            for (j = 0; j < grd_CompanyList.Items.Count; j++)
            {
                int intComid = Convert.ToInt32(this.grd_CompanyList.DataKeys[j].ToString());
                CheckBox chk_Comid = (CheckBox)grd_CompanyList.Items[j].FindControl("chk_Comid");
                if (chk_Comid.Checked == true)
                    strGourpID = strGourpID + "," + intComid.ToString();
            }
            if (strGourpID.Length > 0)
                strGourpID = strGourpID.Substring(1);
            else
            {
                Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
                return;
            }
            Response.Redirect("Company_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + strGourpID);
        }

        /// <summary>
        /// Deletes each ticked company through Offices_Company_Delete, after the client confirm set
        /// in Page_Load; with nothing ticked, it just reloads.
        /// </summary>
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            for (int j = 0; j < grd_CompanyList.Items.Count; j++)
            {
                int intComid = Convert.ToInt32(this.grd_CompanyList.DataKeys[j].ToString());
                CheckBox chk_Comid = (CheckBox)grd_CompanyList.Items[j].FindControl("chk_Comid");
                if (chk_Comid.Checked == true)
                    bllOffice.Offices_Company_Delete(intComid.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

    }
}
