/*
 * Shows level-1 company accounts whose end date has passed, 15 to a page, each with the number of
 * days since it expired. The operator can renew ticked rows on the level-1 plan, move them to the
 * level-0 plan, delete them, or pass their ids to the password and mail pages. Check_Manage guards
 * every request with the "0207" permission. Company_Read binds only on the first GET and writes
 * the page number into txt_PageNo, which CompanyList_ItemDataBound reads back to number the rows.
 * The action handlers read the ticks and DataKeys from the restored grid, change each company in
 * turn, and redirect to the same page number so Company_Read runs again.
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
using System.Drawing;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
    public class Company_FreeTerm : System.Web.UI.Page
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
        protected Button btn_Free;
        protected Button btn_NoFree;
        protected Button btn_Password;
        protected DataGrid grd_CompanyList;

        DranoVio.Components.Publics cm = new Publics();
        DranoVio.Components.Offices om = new Offices();
        DranoVio.Components.Systems am = new Systems();
        Database dd = new Database();
        CompanyDB cd = new CompanyDB();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The permission check runs on every request, postbacks included, before any button
            // handler; binding and the prompts happen only on the first GET.
            Check_Manage();
            if (!Page.IsPostBack)
            {
                Company_Read();
                // Only btn_NoFree and btn_Delete ask for confirmation; btn_Free posts back without
                // a prompt.
                btn_NoFree.Attributes.Add("onclick", "return confirm('确认取消选中企业的试用资格？');");
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }

        #region 检查权限
        /// <summary>
        /// Works like the other admin pages: a missing session value or a failed name and code
        /// check abandons the session and sends the user to Login.aspx. A valid user must also have
        /// "0207" somewhere in SuperSet, or is sent to the error page with Param=9001.
        /// </summary>
        void Check_Manage()
        {
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string SuperName = Session["SuperName"].ToString();
                string SuperCode = Session["SuperCode"].ToString();
                string SuperSet = Session["SuperSet"].ToString();

                if (om.Security_Manage_Valid(SuperName, SuperCode))
                {
                    if (SuperSet.IndexOf("0207") < 0)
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

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #region 获取列表
        /// <summary>
        /// 功能：读取全部记录
        /// </summary>
        void Company_Read()
        {
            // Joins each account to its service plan and keeps level-1 accounts whose EndDate
            // falls on a day before today, since DateDiff in days must exceed 0; an account ending
            // today is not listed. Rows are ordered by newest registration.
            // CompanyList_ItemDataBound reads columns by position: Comid is 0, BeginDate 7 and
            // EndDate 8.
            string Sqlcmd = "Select Comid,Username,CompanyName,Linkman,Phone,CertUrl,CertSign,BeginDate,EndDate,RegDate,ServiceName From [bst_Company_Account] As a Inner Join [bst_Company_Service] As s On a.UserLevel=s.Levelid Where a.UserLevel=1 And DateDiff(d,EndDate,Getdate())>0 Order By RegDate Desc";
            DataView dv = dd.ReaderDataView(Sqlcmd);
            PagedDataSource pds = new PagedDataSource();
            pds.DataSource = dv;
            pds.AllowPaging = true;
            pds.PageSize = 15;

            // PageNo is accepted only if numeric and within 1..PageCount. With 31 rows there are 3
            // pages (15, 15, 1), so PageNo=4 shows page 1.
            int CurPage = 1;
            if (Request.Params["PageNo"] != null)
            {
                string strPageNo = cm.ReplaceString(Request.Params["PageNo"].ToString());
                if ((cm.IsNumeric(strPageNo)) && (Convert.ToInt32(strPageNo) >= 1) && (Convert.ToInt32(strPageNo) <= pds.PageCount))
                    CurPage = Convert.ToInt32(strPageNo);
            }
            pds.CurrentPageIndex = CurPage - 1;

            lbl_Page.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + pds.PageCount + "</font>页 | 当前<font color=#ff0000>" + CurPage + "</font>页";
            // This must be set before DataBind, because the row numbering in
            // CompanyList_ItemDataBound reads it back.
            txt_PageNo.Text = CurPage.ToString();

            // Boundary links get no URL and are greyed: First and Prev on the first page, Next and
            // Last on the last.
            if (!pds.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage - 1);
            }
            else
            {
                hyl_First.ForeColor = Color.Gray;
                hyl_Prev.ForeColor = Color.Gray;
            }
            if (!pds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pds.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = Color.Gray;
                hyl_Last.ForeColor = Color.Gray;
            }
            grd_CompanyList.DataSource = pds;
            grd_CompanyList.DataBind();
            dv.Dispose();
        }

        protected void CompanyList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Skips header and footer items, which have ItemIndex -1.
            if (e.Item.ItemIndex >= 0)
            {
                Label lbl_JobCount = (Label)e.Item.FindControl("lbl_JobCount");
                string id = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string strCount;
                string strDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string strBeginDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string strEndDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

                int CurPage = 1;
                if (cm.IsNumeric(txt_PageNo.Text.ToString())) CurPage = Convert.ToInt32(txt_PageNo.Text.ToString());
                // Numbers rows across pages with the same 15 as PageSize: page 2, item index 0
                // gives 16.
                e.Item.Cells[0].Text = Convert.ToString((CurPage - 1) * 15 + e.Item.ItemIndex + 1);

                // A job count of 0 is written as plain text; any other count links to
                // Job_User.aspx with this company's id.
                string strSql = "Select Count(*) From [bst_Company_Job] Where Comid=" + id.ToString();
                SqlDataReader dr = dd.ReaderRow(strSql);
                if (dr != null)
                {
                    strCount = dr.GetValue(0).ToString();
                    if (strCount == "0")
                        lbl_JobCount.Text = strCount;
                    else
                        lbl_JobCount.Text = "<a href=Job_User.aspx?Comid=" + id + " class=uline>" + strCount + "</a>";
                }
                dr.Close();

                // Works out the days since expiry from the dates alone. An EndDate on the 10th
                // seen on the 13th gives 3. Because the query keeps only accounts that ended
                // before today, the figure shown is at least 1.
                DateTime EndTime = Convert.ToDateTime(strEndDate).Date;
                DateTime NowTime = DateTime.Now.Date;
                TimeSpan TermDate = NowTime - EndTime;
                e.Item.Cells[6].Text = TermDate.Days.ToString();
                e.Item.Cells[6].ForeColor = Color.Red;
            }
        }

        protected void btn_GoPage_Click(object sender, EventArgs e)
        {
            // Sends the typed page number back as PageNo; Company_Read checks its range after the
            // redirect.
            string numPage = cm.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + numPage.ToString());
        }
        #endregion

        #region 重新设置为免费
        protected void btn_Free_Click(object sender, EventArgs e)
        {
            /*
             * 按等级1的服务项目重设免费资格
             * 更新会员等级、会员设定、起止日期、招聘职位数、简历下载数
             */
            string Sqlcmd;
            string unit = "month";
            string setting = "";
            // Renews on the level-1 plan. The defaults below are kept only if the service read
            // returns no row for that level.
            int level = 1;
            int terms = 2;
            int jobnum = 3;
            int resumenum = 0;
            // The plan is read once, and the same values are applied to every ticked company.
            SqlDataReader dr = cd.Company_Service_Read(level.ToString());
            if (dr.Read())
            {
                setting = dr["Setting"].ToString();
                terms = Convert.ToInt32(dr["Terms"].ToString());
                unit = dr["TermUnit"].ToString();
                jobnum = Convert.ToInt32(dr["JobNum"].ToString());
                resumenum = Convert.ToInt32(dr["ResumeNum"].ToString());
            }
            dr.Close();

            // Items and DataKeys line up by index and hold only the rows of the page being shown.
            for (int j = 0; j < grd_CompanyList.Items.Count; j++)
            {
                int id = Convert.ToInt32(grd_CompanyList.DataKeys[j].ToString());
                CheckBox cb_Comid = (CheckBox)grd_CompanyList.Items[j].FindControl("chk_Comid");
                if (cb_Comid.Checked)
                {
                    Sqlcmd = "Select UserLevel From [bst_Company_Account] Where Comid=" + id.ToString();
                    dr = dd.ReaderRow(Sqlcmd);
                    // The update runs only when ReaderRow returns a reader for this company.
                    if (dr != null)
                    {
                        // Restarts the term now, ending at DateAdd(unit, terms, Getdate()), and
                        // resets both the totals and the remaining counts for jobs and resumes to
                        // the plan values. A renewed account has a future end date, so after the
                        // redirect it no longer appears in this list.
                        Sqlcmd = "Update [bst_Company_Account] Set UserLevel=" + level.ToString() + ",UserSetting='" + setting.Replace("'", "''") + "'," +
                                 "BeginDate=Getdate(),EndDate=DateAdd(" + unit + "," + terms.ToString() + ",Getdate()),JobTotal=" + jobnum.ToString() + "," +
                                 "ResumeTotal=" + resumenum.ToString() + ",JobNum=" + jobnum.ToString() + ",ResumeNum=" + resumenum.ToString() +
                                 " Where Comid=" + id.ToString();
                        dd.UpdateData(Sqlcmd);
                    }
                    if (dr != null) dr.Close();
                }
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        #endregion

        #region 取消付费资格
        protected void btn_NoFree_Click(object sender, EventArgs e)
        {
            /*
             * 付费资格取消后，按免费服务项目重新计算招聘职位数及简历下载数
             * 更新会员等级、会员设定、起止日期、招聘职位数、简历下载数
             */
            string Sqlcmd;
            string unit = "month";
            string setting = "";
            // Same steps as btn_Free_Click, but with the level-0 plan. Since the list holds only
            // level-1 accounts, moved companies drop out of it after the redirect.
            int level = 0;
            int terms = 2;
            int jobnum = 3;
            int resumenum = 0;
            SqlDataReader dr = cd.Company_Service_Read(level.ToString());
            if (dr.Read())
            {
                setting = dr["Setting"].ToString();
                terms = Convert.ToInt32(dr["Terms"].ToString());
                unit = dr["TermUnit"].ToString();
                jobnum = Convert.ToInt32(dr["JobNum"].ToString());
                resumenum = Convert.ToInt32(dr["ResumeNum"].ToString());
            }
            dr.Close();

            for (int j = 0; j < grd_CompanyList.Items.Count; j++)
            {
                int id = Convert.ToInt32(grd_CompanyList.DataKeys[j].ToString());
                CheckBox cb_Comid = (CheckBox)grd_CompanyList.Items[j].FindControl("chk_Comid");
                if (cb_Comid.Checked)
                {
                    Sqlcmd = "Select UserLevel From [bst_Company_Account] Where Comid=" + id.ToString();
                    dr = dd.ReaderRow(Sqlcmd);
                    if (dr != null)
                    {
                        Sqlcmd = "Update [bst_Company_Account] Set UserLevel=" + level.ToString() + ",UserSetting='" + setting.Replace("'", "''") + "'," +
                                 "BeginDate=Getdate(),EndDate=DateAdd(" + unit + "," + terms.ToString() + ",Getdate()),JobTotal=" + jobnum.ToString() + "," +
                                 "ResumeTotal=" + resumenum.ToString() + ",JobNum=" + jobnum.ToString() + ",ResumeNum=" + resumenum.ToString() +
                                 " Where Comid=" + id.ToString();
                        dd.UpdateData(Sqlcmd);
                    }
                    if (dr != null) dr.Close();
                }
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        #endregion

        #region 发送密码
        protected void btn_Password_Click(object sender, EventArgs e)
        {
            string Param = "";
            // Collects the ticked ids: ticking 7 and 19 builds ",7,19", and removing the first
            // character leaves "7,19".
            for (int j = 0; j < grd_CompanyList.Items.Count; j++)
            {
                int id = Convert.ToInt32(grd_CompanyList.DataKeys[j].ToString());
                CheckBox cb_Comid = (CheckBox)grd_CompanyList.Items[j].FindControl("chk_Comid");
                if (cb_Comid.Checked)
                    Param = Param + "," + id.ToString();
            }
            if (Param.Length > 0)
                Param = Param.Substring(1);
            else
            {
                // With nothing ticked, an alert is written and the browser goes back; the method
                // returns without redirecting.
                Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
                return;
            }
            // PrevUrl keeps its own ?PageNo= so the target page can return to this page number,
            // and the ids follow as Param.
            Response.Redirect("Company_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + Param);
        }
        #endregion

        #region 发送邮件
        protected void btn_SendMail_Click(object sender, EventArgs e)
        {
            string Param = "";
            for (int j = 0; j < grd_CompanyList.Items.Count; j++)
            {
                int id = Convert.ToInt32(grd_CompanyList.DataKeys[j].ToString());
                CheckBox cb_Comid = (CheckBox)grd_CompanyList.Items[j].FindControl("chk_Comid");
                if (cb_Comid.Checked)
                    Param = Param + "," + id.ToString();
            }
            if (Param.Length > 0)
                Param = Param.Substring(1);
            else
            {
                Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
                return;
            }
            // Same id list and empty check as the password button, but handed to
            // Company_SendMail.aspx.
            Response.Redirect("Company_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + Param);
        }
        #endregion

        #region 删除会员
        protected void btn_Delete_Click(object sender, EventArgs e)
        {
            for (int j = 0; j < grd_CompanyList.Items.Count; j++)
            {
                int id = Convert.ToInt32(grd_CompanyList.DataKeys[j].ToString());
                CheckBox cb_Comid = (CheckBox)grd_CompanyList.Items[j].FindControl("chk_Comid");
                if (cb_Comid.Checked)
                {
                    // Deletes each ticked company with a separate call.
                    om.Offices_Company_Delete(id.ToString());
                }
            }
            // Returns to the same page number so the list is rebuilt without the deleted rows.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        #endregion

    }
}
