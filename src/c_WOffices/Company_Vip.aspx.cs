/*
 * Lists the companies that bllOffice.Offices_Company_Vip returns for the session's sub-site,
 * fifteen to a page, and lets an operator act on the rows ticked in the grid. Page_Load checks the
 * session on every request but binds the grid only on the first one. The page number travels in
 * the PageNo query value, so each action handler ends with a redirect carrying txt_PageNo. As rows
 * bind, CompanyList_ItemDataBound adds a running number, a job count and a validity status. The
 * handlers pair checkboxes with grid DataKeys to get company ids, then reset or delete those
 * accounts, or hand the ids to the password or mail pages.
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
    public class Company_Vip : System.Web.UI.Page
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
        /// Sub-site id copied from Session["Subid"] on every load, postbacks included;
        /// CompanyList_Load passes it to Offices_Company_Vip as the filter.
        /// </summary>
        public string pub_Subid;
        Publics bllPub = new Publics();
        Offices bllOffice = new Offices();
        Systems bllSys = new Systems();
        Database bllSql = new Database();
        CompanyDB bllCom = new CompanyDB();

        /// <summary>
        /// Response.Redirect(string) ends the response, so the ToString on the Subid value is
        /// reached only when the session holds one.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null)
                Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString();
            // Runs before the IsPostBack test, so every button click is checked against the
            // session again before its handler runs.
            Authentication_Sub();
            // Grid binding and the confirm prompts run only on the first GET;
            // postbacks rebuild the grid from view state so the checkbox states survive to the
            // button handlers.
            if (!Page.IsPostBack)
            {
                CompanyList_Load();
                btn_NoVip.Attributes.Add("onclick", "return confirm('确认取消选中企业的收费资格？');");
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }

        /// <summary>
        /// Sends the user to Login.aspx unless both SuperName and Subid are in session and
        /// bllOffice.System_Subweb_Valid accepts that pair.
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
        /// InitializeComponent attaches Page_Load to the Load event here, before base.OnInit runs.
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
        /// Binds one page of the company view and sets up the pager. PageNo is passed through
        /// ReplaceString and kept only if it is numeric and between 1 and PageCount; otherwise page
        /// 1 is shown. Example: 40 rows give PageCount 3, so PageNo=3 sets CurrentPageIndex 2 and
        /// shows rows 31 to 40, while PageNo=5 or PageNo=abc shows page 1.
        /// </summary>
        void CompanyList_Load()
        {			
            string tmpPageNo;
            string strSubid = pub_Subid;
            DataView dvCom = bllOffice.Offices_Company_Vip(strSubid);
            PagedDataSource objCom = new PagedDataSource();
            objCom.DataSource = dvCom;
            objCom.AllowPaging = true;
            objCom.PageSize = 15;
            int intPageNo=1;
            if (Request.Params["PageNo"] != null)
            {
                tmpPageNo=bllPub.ReplaceString(Request.Params["PageNo"].ToString());
                if (bllPub.IsNumeric(tmpPageNo) && Convert.ToInt32(tmpPageNo) >= 1 && Convert.ToInt32(tmpPageNo) <= objCom.PageCount)
                    intPageNo = Convert.ToInt32(tmpPageNo);
            }
            // PagedDataSource counts pages from zero, so page n maps to index n-1.
            objCom.CurrentPageIndex = intPageNo - 1;

            lbl_Page.Text = "共<font color=#ff0000>" + dvCom.Count.ToString() + "</font>条 分<font color=#ff0000>" + objCom.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + intPageNo.ToString() + "</font>页";
            // Must be set before DataBind, because CompanyList_ItemDataBound reads this box to
            // number the rows; the action handlers also put it in their redirects to return to the
            // same page.
            txt_PageNo.Text = intPageNo.ToString();

            // On the first page, First and Prev get no NavigateUrl and are greyed; on the last
            // page, Next and Last are greyed in the same way. With a single page, all four are
            // greyed.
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
            // Disposed only after DataBind has already read the current page into grid items.
            dvCom.Dispose();
        }

        /// <summary>
        /// Runs for each grid item as it binds. ItemIndex is -1 for header and footer items, so
        /// only data rows are filled. Values are read by column position: 0 is the company id, and
        /// 8 and 9 are the begin and end dates. Changing the column order of the view from
        /// Offices_Company_Vip changes what is read here.
        /// </summary>
        protected void CompanyList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemIndex >= 0)
            {
                Label lbl_JobCount = (Label)e.Item.FindControl("lbl_JobCount");
                string strComid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string strSql;
                string tJobNum;
                string dtBeginDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string dtEndDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                //序号
                int intPageNo = 1;
                if (bllPub.IsNumeric(txt_PageNo.Text.ToString()))
                    intPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());
                // The numbering continues across pages: on page 3, the row with ItemIndex 0 shows
                // (3-1)*15+0+1 = 31. The 15 must match PageSize in CompanyList_Load.
                e.Item.Cells[0].Text = Convert.ToString((intPageNo - 1) * 15 + e.Item.ItemIndex + 1);
                //职位数
                strSql = "Select Count(*) From [bst_Company_Job] Where Comid=" + strComid.ToString();
                // One count query per bound row; a count of 0 shows as plain text, and any other
                // count links to Job_User.aspx for that company.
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
                }
                dr3.Close();
                //VIP企业日期情况
                if (Convert.ToDateTime(dtBeginDate).Date <= DateTime.Now.Date && Convert.ToDateTime(dtEndDate).Date >= DateTime.Now.Date)
                    e.Item.Cells[7].Text = "正常";
                else
                {
                    // Reached when today's date is before BeginDate or after EndDate, with times
                    // ignored. An EndDate of yesterday shows as expired in red, while an EndDate
                    // of today still counts as normal.
                    e.Item.Cells[7].Text = "过期" ;
                    e.Item.Cells[7].ForeColor = System.Drawing.Color.Red;
                }
            }
        }

        /// <summary>
        /// Only redirects with the typed value; CompanyList_Load does the checking, so any
        /// non-numeric or out-of-range entry lands on page 1.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string strPageNo = bllPub.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPageNo.ToString());
        }

        /// <summary>
        /// Moves each ticked company back to UserLevel 1, taking that level's settings, term and
        /// quotas from Company_Service_Read. The starting values of 3 months, 5 jobs and 5 resumes
        /// are used only when no service row is returned.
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

            // Items and DataKeys share indexes, so DataKeys[i] is the id for the row that holds
            // the i-th checkbox. This relies on the grid being rebuilt from view state on
            // postback.
            for (int i = 0; i < grd_CompanyList.Items.Count; i++)
            {
                int intComid = Convert.ToInt32(this.grd_CompanyList.DataKeys[i].ToString());
                CheckBox chk_Comid = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
                if (chk_Comid.Checked == true)
                {
                    strSql = "Select UserLevel From [bst_Company_Account] Where Comid=" + intComid.ToString();
                    // Updates only when ReaderFlag reports the account exists. BeginDate becomes
                    // now and EndDate becomes now plus Terms in TermUnit; for example, month and 3
                    // gives an end three months ahead. Both the quota totals and the remaining
                    // counts are reset to the level's numbers.
                    if (bllSql.ReaderFlag(strSql))
                    {//更新数据
                        strSql = "Update [bst_Company_Account] Set UserLevel=" + UserLevel.ToString() + ",UserSetting='" + strSetting2.Replace("'", "''") + "',BeginDate=Getdate(),EndDate=DateAdd(" + strSetting1 + "," + Terms.ToString() + ",Getdate()),JobTotal=" + JobTotal.ToString() + ",ResumeTotal=" + ResumeTotal.ToString() + ",JobNum=" + JobTotal.ToString() + ",ResumeNum=" + ResumeTotal.ToString() + " Where Comid=" + intComid.ToString();
                        bllSql.UpdateData(strSql);
                    }
                    dr.Close();
                }
            }
            // Reloads the list on the page the user was viewing.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

        /// <summary>
        /// Joins ticked ids with a leading comma and then cuts it off: ticks on ids 12 and 40 build
        /// ",12,40", which becomes "12,40". With nothing ticked, a script alert steps back in
        /// history and no redirect happens.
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

            // PrevUrl, including its own PageNo, and Param are appended as they are;
            // Company_Password.aspx receives the return path and the id list.
            Response.Redirect("Company_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + strGourpID);
        }

        /// <summary>
        /// Uses the same selection rule as btn_Password_Click, including the alert when nothing is
        /// ticked, but sends the ids to Company_SendMail.aspx.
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
        /// Calls Offices_Company_Delete once for each ticked company. The confirm prompt attached
        /// in Page_Load cancels the postback if the user declines. With nothing ticked, the page
        /// just reloads.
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
