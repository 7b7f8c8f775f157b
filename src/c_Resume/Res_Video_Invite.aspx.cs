/*
 * Lists the logged-in person's video interview invitations twenty per page, with read markers and
 * popup links, and handles batch browsing and batch deletion of checked rows. Page_Load needs
 * Subid already in session. On the first request it checks login, reads site parameters, binds the
 * page chosen by PageNo and attaches client-side onclick handlers to the Browse and Delete
 * buttons. Browse gathers the Jobid of each checked invitation and redirects to a multi-job list.
 * Delete removes the checked invitations and reloads the list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
    /// <summary>
    /// Res_Video_Invite 的摘要说明。
    /// </summary>
    public class Res_Video_Invite : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_Subid;  //子系统Id
        protected Label lbl_Page;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected Label lbl_CutPage;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected Button btn_Browse;
        protected Button btn_Apply;
        protected Button btn_Delete;
        protected HtmlInputCheckBox chk_All;
        protected DataList lit_Interview;
        Publics DllPublic = new Publics();
        ResumeDB DBRes = new ResumeDB();
        Database DBcon = new Database();

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

        private void Page_Load(object sender, EventArgs e)
        {
            // Unlike the other pages, there is no query-string fallback: without Subid in session,
            // the visitor is sent to the index page.
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
            {
                pub_Subid = Session["Subid"].ToString();
                if (!this.Page.IsPostBack)
                {
                    //判断是否登录
                    IsCheck_Load();

                    // Site parameters are read after the login check, and a closed site ends the
                    // request before any invitations are bound.
                    PageControl_Load();

                    //绑定面试数据
                    Interview_Load();

                    //批量浏览确认
                    this.btn_Browse.Attributes.Add("onclick", "this.form.target='_blank'");

                    //批量删除确认
                    this.btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选择的记录？');");
                }
            }
        }
        
        /// <summary>
        /// 判断是否登录
        /// </summary>
        private void IsCheck_Load()
        {
            //取出传递的参数
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        }
        
        /// <summary>
        /// 控件初始化
        /// </summary>
        private void PageControl_Load()
        {
            //取出网站名称
            Systems DllSys = new Systems();
            SqlDataReader drSys = DllSys.System_Parameter_Title(pub_Subid);
            if (drSys != null)
            {
                //根据网站状态跳转
                if (drSys["WebState"].ToString() == "False")
                {
                    Response.Write(drSys["CloseInfo"].ToString());
                    drSys.Close();
                    Response.End();
                }
                //页面参数定义
                pub_WebName = drSys["WebName"].ToString();

                //关闭记录
                drSys.Close();
            }
        }
        
        /// <summary>
        /// 绑定面试记录
        /// </summary>
        private void Interview_Load()
        {
            //取出传递的参数
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            string Perid = Session["Perid"].ToString();
            string perName = Session["perUsername"].ToString();

            // Interview_ItemDataBound relies on this view's column positions: 0 for Mid and 7 for
            // the read flag.
            DataView dvRead = DBRes.Person_VideoInterview_List(Perid, perName);

            //分页
            PagedDataSource objPds = new PagedDataSource();
            objPds.DataSource = dvRead;
            objPds.AllowPaging = true;
            objPds.PageSize = 20;
            //根据Query String取得页数
            int intPage;
            if (Request.Params["PageNo"] != null)
            {
                if (Request.Params["PageNo"].ToString() != "" && DllPublic.IsNumeric(Request.Params["PageNo"].ToString()) == true)
                    intPage = System.Convert.ToInt32(Request.Params["PageNo"].ToString());
                else
                    intPage = 1;
            }
            else
                intPage = 1;
            // A PageNo that is missing, empty or rejected by IsNumeric becomes 1, and a value past
            // the last page is clamped. For example, 45 rows give 3 pages, so PageNo=9 shows page
            // 3. The clamp is skipped when PageCount is 0.
            if (intPage > objPds.PageCount && objPds.PageCount > 0) intPage = objPds.PageCount;
            objPds.CurrentPageIndex = intPage - 1;
            lbl_Page.Text = "记录 " + dvRead.Count.ToString() + " 条，共 " + objPds.PageCount.ToString() + " 页";
            //显示当前页次
            lbl_CutPage.Text = "<<b>" + intPage.ToString() + "</b>>";
            //显示首页、上一页
            if (!objPds.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(intPage - 1);
            }
            //显示末页、下一页
            if (!objPds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(intPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount.ToString();
            }
            lit_Interview.DataSource = objPds;
            lit_Interview.DataBind();
            dvRead.Dispose();
        }

        /// <summary>
        /// 绑定附件、阅读样式
        /// </summary>
        protected void Interview_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_VisitSign = (Label)e.Item.FindControl("lbl_VisitSign");
                Label lbl_Read = (Label)e.Item.FindControl("lbl_Read");

                string drd_Mid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string drd_Read = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                // A read flag of "1" shows the read icon; any other value shows the unread icon.
                if (drd_Read == "1")
                    lbl_VisitSign.Text = "<img src=../Images/Public/Icon4_Read.gif width=14 height=12 align=absMiddle>";
                else
                    lbl_VisitSign.Text = "<img src=../Images/Public/Icon4_UnRead2.gif width=14 height=12 align=absMiddle>";

                // The link opens the invitation in a popup window, passing the row's Mid.
                lbl_Read.Text = "<a href=javascript: onClick=javascript:window.open('Res_Video_ReadInvite.aspx?Mid=" + drd_Mid.ToString() + "','rslt','width=580,height=580,resizable=no,scrollbars=yes'); class=uline>阅读</a>";
            }
        }

        /// <summary>
        /// 批量浏览
        /// </summary>
        protected void btn_Browse_Click(object sender, System.EventArgs e)
        {
            string Param = "";

            //取出传递的参数
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            string Perid = Session["Perid"].ToString();

            for (int i = 0; i < lit_Interview.Items.Count; i++)
            {
                // DataKeys[i] is the Mid of row i. The lookup also filters by Perid, so a Mid that
                // does not belong to this person finds no row and adds nothing.
                int chk_Mid = System.Convert.ToInt32(lit_Interview.DataKeys[i]);
                CheckBox chk = (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid");
                if (chk.Checked == true)
                {
                    SqlDataReader sdr;
                    sdr = DBcon.ReaderRow("Select Jobid From [bst_Person_VideoInterview] Where Perid="+Perid+" And Mid="+chk_Mid.ToString());
                    if (sdr != null)
                    {
                        Param += "," + sdr["Jobid"].ToString();
                        sdr.Close();
                    }
                }
            }

            if (Param.Length > 0)
                Param = Param.Substring(1);

            // Param is the checked rows' Jobid values joined by commas, or empty if none were
            // checked. The redirect happens either way, and because the Browse button sets the
            // form target to _blank, it opens in a new window.
            Response.Redirect("../Company/Browse/JobMultiList.aspx?Param=" + Param);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            //取出传递的参数
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            string Perid = Session["Perid"].ToString();

            for (int i = 0; i < lit_Interview.Items.Count; i++)
            {
                int chk_Mid = System.Convert.ToInt32(lit_Interview.DataKeys[i]);
                CheckBox chk = (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid");
                if (chk.Checked == true)
                    DBcon.UpdateData("Delete [bst_Person_VideoInterview] Where Perid=" + Perid + " And Mid=" + chk_Mid.ToString());
            }
            // Redirecting to the bare path reloads the list without PageNo, so it returns to page
            // 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }
    }
}
