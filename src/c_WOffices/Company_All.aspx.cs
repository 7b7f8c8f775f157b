/*
 * Lists the company accounts that bll.Offices_Company_All returns for the session's Subid in a
 * DataGrid, fifteen rows per page, and applies bulk actions to the rows whose chk_Comid box is
 * ticked. Page_Load checks the session on every request and binds the grid only on the first GET.
 * CompanyList_ItemDataBound then fills in each row's running number, job count and level mark. The
 * PageNo query parameter selects the page and is copied into txt_PageNo, which the numbering and
 * every action's redirect read back. Audit and delete change data and reload the page, while
 * password and mail pass the ticked ids as a comma list to other pages.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace DranoVio.c_WOffices
{
    #region 企业账户列表
    public class Company_All : System.Web.UI.Page
    {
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
        /// Copied from Session["Subid"] in Page_Load before boj_Load and boj_Page run; boj_Page
        /// uses it to choose which accounts are listed.
        /// </summary>
        public string pub_Subid;
        #region  自定义类开始
        DranoVio.Components.Publics bfun = new DranoVio.Components.Publics();
        DranoVio.Components.Offices bll = new DranoVio.Components.Offices();
        DranoVio.Components.Systems bpage = new DranoVio.Components.Systems();
        DranoVio.Components.Database dal = new DranoVio.Components.Database();
        DranoVio.Components.CompanyDB dall = new DranoVio.Components.CompanyDB();
        #endregion
        //************************
        // 类初始化
        //***********************//
        void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with a single argument ends the response, so the ToString call
            // below never runs when Subid is missing.
            if (Session["Subid"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            pub_Subid = Session["Subid"].ToString();

            // This also runs on postbacks, so each button handler executes only after the session
            // pair has passed System_Subweb_Valid.
            boj_Load();
            // The grid is bound only on the first GET; on a postback the handlers walk the rows
            // and DataKeys kept from that earlier binding.
            if (!this.Page.IsPostBack) //加载页面
            {
                boj_Page();
                // The browser confirm returns false on cancel, which stops the delete postback
                // before it is sent.
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }
        //*********************
        //加载后事件及权限判断
        //********************//
        void boj_Load()
        {
            // Both session values must exist and bll.System_Subweb_Valid must accept the pair; any
            // other case goes to the login page.
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string sSuperName = Session["SuperName"].ToString();
                string iSubid = Session["Subid"].ToString();
                if (!bll.System_Subweb_Valid(sSuperName, iSubid))
                {
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }		
        //************	
        // 类间事件变量定义
        //***********//
        protected override void OnInit(EventArgs e)
        {
            // Attaches Page_Load to the Load event before the base Init work runs, so Load calls
            // it once per request.
            InitializeComponent();
            base.OnInit(e);
        }
        #region Web Form Designer generated code
        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);
        }
        #endregion

        #region 分页
        protected void boj_Page()
        {
            string pub_Subid = this.pub_Subid;
            // The whole list is fetched, and PagedDataSource cuts one page out of it in memory.
            DataView dv = bll.Offices_Company_All(pub_Subid);  // 获取完整数据集
            PagedDataSource ds = new PagedDataSource();			// 实例化PagedDataSource对象

            ds.DataSource = dv; // 设置数据源
            ds.AllowPaging = true; //允许分页
            // The page size 15 is repeated in the row-number formula in CompanyList_ItemDataBound,
            // so both must change together.
            ds.PageSize = 15; //设置每页显示记录数
            int pageno = 1;		//当前页码
            //获取url参数PageNo的值
            if (Request.Params["PageNo"] != null)
            {
                string PageNo = bfun.ReplaceString(Request.Params["PageNo"].ToString());
                if (bfun.IsNumeric(PageNo))
                {
                    // PageCount is computed from the data source and page size set above, so those
                    // must be set first. A value outside 1 to PageCount keeps page 1, and so does
                    // a non-numeric one. For example, 40 rows make 3 pages, so PageNo=5 shows page
                    // 1.
                    if (Convert.ToInt32(PageNo) >= 1 && Convert.ToInt32(PageNo) <= ds.PageCount)
                    {
                        pageno = Convert.ToInt32(PageNo);
                    }
                }
            }
            // PagedDataSource counts pages from zero, hence the minus one.
            ds.CurrentPageIndex = pageno - 1;	// 设置当前页
            lbl_Page.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + ds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + pageno + "</font>页";
            // Keeps the page number across the postback; the row numbering and every redirect
            // below read it back.
            txt_PageNo.Text = pageno.ToString();

            //设置显示第一页、前一页链接
            if (!ds.IsFirstPage)
            {
                // These links get a URL only when an earlier page exists; on the first page they
                // are only drawn grey.
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(pageno - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            //设置显示最后页、下一页链接
            if (!ds.IsLastPage)
            {
                // The later links follow the same rule: on the last page Next and Last get no URL
                // and are greyed.
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(pageno + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + ds.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
			
            //绑定数据
            grd_CompanyList.DataSource = ds;
            grd_CompanyList.DataBind();
            // The view is disposed only after DataBind has enumerated its rows into the grid
            // items.
            dv.Dispose();
        }
        #endregion

        //********************//
        //内部自定义 函数   
        //******************//
        #region 本页自定义函数
        //*************************
        //  获取相关数据 
        //*************************//
        protected void CompanyList_ItemDataBound(Object sender, DataGridItemEventArgs e)
        {
            // Header, footer and pager items have ItemIndex -1, so only data rows reach this
            // block.
            if (e.Item.ItemIndex >= 0)//跳过表头和表尾
            {
                Label lbl_JobCount = (Label)e.Item.FindControl("lbl_JobCount");
                // The company id is taken from column 0 and the level from column 6, so these
                // positions follow the column order that Offices_Company_All returns.
                string Comid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string sql,jobcount;
                string UserLevel = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

                int pageno = 1;
                if (bfun.IsNumeric(txt_PageNo.Text.ToString()))
                {
                    pageno = Convert.ToInt32(txt_PageNo.Text.ToString());
                }
                // Gives a running number across pages: on page 3 the fifth row (ItemIndex 4) gets
                // (3 - 1) * 15 + 4 + 1 = 35.
                e.Item.Cells[0].Text = Convert.ToString((pageno - 1) * 15 + e.Item.ItemIndex + 1); //RecordNumber

                // Runs one count query per displayed row. A count of 0 is shown as plain text, and
                // any other count as a link to Job_User.aspx for that company.
                sql = "Select Count(*) From [bst_Company_Job] Where Comid=" + Comid.ToString();
                SqlDataReader dr;
                dr = dal.ReaderRow(sql);
                if (dr != null)
                {
                    jobcount = dr.GetValue(0).ToString();
                    if (jobcount == "0")
                    {
                        lbl_JobCount.Text = jobcount;
                    }
                    else
                    {
                        lbl_JobCount.Text = "<a href=Job_User.aspx?Comid=" + Comid + " class=uline>" + jobcount + "</a>";
                    }
                }
                dr.Close();

                //账户等级
                if (UserLevel == "1")
                {
                    // Level 1 shows a tick, level 2 a grey dash, and any other value leaves the
                    // cell empty.
                    e.Item.Cells[6].Text = "√";
                }
                else if (UserLevel == "2")
                {
                    e.Item.Cells[6].Text = "-";
                    e.Item.Cells[6].ForeColor = System.Drawing.Color.Gray;
                }
                else
                {
                    e.Item.Cells[6].Text = "";
                }
            }
        }

        //*************************
        //  跳转到指定页 
        //*************************//
        protected void btn_GoPage_Click(object sender, EventArgs e)
        {
            string PageNo = bfun.ReplaceString(txt_PageNo.Text.ToString());
            // The typed text is sent as PageNo; on the new request boj_Page checks it and falls
            // back to page 1 when it is not a valid page.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + PageNo.ToString());
        }
        #endregion

        //*************************
        // 审核
        //*************************//
        protected void btn_Auditing_Click(object sender, EventArgs e)
        {
            string sql;
            //读取企业Service设置
            string UserSetting="month";
            // These are fallback values for when no service row exists for level 1: an empty
            // setting, a term of 2 months, 3 jobs and no resumes.
            string DefaultSetting="";
            int Levelid=1;
            int Term=2;
            int JobNum=3;
            int ResumeNum=0;
            SqlDataReader dr;
            // The settings come from the service record of Levelid 1, which is the level every
            // audited account is raised to.
            dr = dall.Company_Service_Read(Levelid.ToString());
            if (dr.Read())
            {
                DefaultSetting=dr["Setting"].ToString();
                Term=Convert.ToInt32(dr["Terms"].ToString());
                // TermUnit is later written unquoted as the DATEADD datepart, so the stored value
                // has to be a datepart name such as month.
                UserSetting=dr["TermUnit"].ToString();
                JobNum=Convert.ToInt32(dr["JobNum"].ToString());
                ResumeNum=Convert.ToInt32(dr["ResumeNum"].ToString());
            }
            dr.Close();

            int i;
            // Rows and DataKeys share the index i, so key i is the id of row i.
            for (i = 0; i < grd_CompanyList.Items.Count; i++)
            {
                int Comid = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
                CheckBox chk_Id = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
                if (chk_Id.Checked)
                {
                    sql = "Select UserLevel From [bst_Company_Account] Where Comid=" + Comid.ToString();
                    dr = dal.ReaderRow(sql);
                    // Only accounts still at level 0 are changed, so auditing an account that is
                    // already audited leaves it as it was.
                    if (dr != null && dr["UserLevel"].ToString() == "0")
                    {
                        // Sets the level and a copy of the service setting with single quotes
                        // doubled. BeginDate becomes now and EndDate becomes now plus Term units.
                        // JobTotal and JobNum both start at JobNum, and the resume columns
                        // likewise. With Terms 2 and TermUnit month, EndDate is two months from
                        // now.
                        sql = "Update [bst_Company_Account] Set UserLevel="+Levelid.ToString()+",UserSetting='"+DefaultSetting.Replace("'", "''")+"',BeginDate=Getdate(),EndDate=DateAdd(" + UserSetting + "," + Term.ToString() + ",Getdate()),JobTotal="+JobNum.ToString()+",ResumeTotal="+ResumeNum.ToString()+",JobNum="+JobNum.ToString()+",ResumeNum="+ResumeNum.ToString()+" Where Comid=" + Comid.ToString();
                        dal.UpdateData(sql);
                    }
                    dr.Close();
                }
            }
            // Redirecting back rebuilds the list with a fresh GET on the same page.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

        //*************************
        // 派发密码
        //*************************//
        protected void btn_Password_Click(object sender, EventArgs e)
        {
            // Ids are joined with a leading comma that is cut off afterwards: ticked ids 5 and 9
            // give ",5,9" and then "5,9".
            string Param = "";
            for (int i = 0; i < grd_CompanyList.Items.Count; i++)
            {
                int Comid = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
                CheckBox chk_Id = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
                if (chk_Id.Checked)
                {
                    Param = Param + "," + Comid.ToString();
                }
            }
            if (Param.Length > 0)
            {
                Param = Param.Substring(1);
            }
            else
            {
                // With nothing ticked, the browser shows an alert and goes back; the return skips
                // the redirect below.
                Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
                return;
            }
            // The first ? ends the Company_Password.aspx path, so PrevUrl receives this page's
            // path plus ?PageNo=n. The & then starts a separate Param parameter that holds the id
            // list.
            Response.Redirect("Company_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + Param);
        }


        //*************************
        // 发送邮件
        //*************************//
        protected void btn_SendMail_Click(object sender, EventArgs e)
        {
            string Param = "";
            for (int i = 0; i < grd_CompanyList.Items.Count; i++)
            {
                int Comid = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
                CheckBox chk_Id = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
                if (chk_Id.Checked)
                {
                    Param = Param + "," + Comid.ToString();
                }
            }
            if (Param.Length > 0)
            {
                Param = Param.Substring(1);
            }
            else
            {
                Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
                return;
            }
            // Sends the same id list and return address as the password action, this time to
            // Company_SendMail.aspx.
            Response.Redirect("Company_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + Param);
        }
		
        //*************************
        // 删除
        //*************************//
        protected void btn_Delete_Click(object sender, EventArgs e)
        {
            // Each ticked id is deleted by its own bll.Offices_Company_Delete call.
            for (int i = 0; i < grd_CompanyList.Items.Count; i++)
            {
                int CID = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
                CheckBox chk_Id = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
                if (chk_Id.Checked)
                {
                    bll.Offices_Company_Delete(CID.ToString());
                }
            }
            // If the deletions empty the current last page, its number now exceeds PageCount and
            // boj_Page shows page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
    }
    #endregion
}
