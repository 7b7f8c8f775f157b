/*
 * Lists company job postings whose JobFlag is 0 so an administrator with permission code 0903 can
 * delete them or set their flag to 1. Page_Load checks access on every request; Get_Data_Grid runs
 * its own join query only on the first load, pages the result 15 rows at a time, and binds the
 * grid. Plurality_ItemDataBound formats each row. Because the query keeps only JobFlag=0 rows, a
 * posting whose flag is set by btn_Flag_Click drops out of the list on the reload. Both action
 * handlers read the ticked checkboxes from the grid restored on postback and redirect back to the
 * current page.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Plurality_Company_Auditing : System.Web.UI.Page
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
        protected System.Web.UI.WebControls.Button btn_Flag;
        protected System.Web.UI.WebControls.Button btn_NoFlag;
        protected System.Web.UI.WebControls.DataGrid grd_Plurality;

        //全局函数调用
        DranoVio.Components.Publics My_Cls_1 = new DranoVio.Components.Publics();
        //后台对象调用
        DranoVio.Components.Offices My_Cls_2 = new DranoVio.Components.Offices();
        //数据库读取操作
        DranoVio.Components.Database My_Cls_3 = new DranoVio.Components.Database();

        /// <summary>
        /// The check must come first, since a redirect from it ends the request before the grid is
        /// built.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            //超级管理员权限检查:0903
            Valid_Super_Level();
            // On postback the grid is not rebound, so its items and checkbox states come from view
            // state for the handlers.
            if (this.Page.IsPostBack == false)
            {
                //数据处理并返回Grid集
                Get_Data_Grid();
                //删除前弹出确认对话框
                this.btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }

        #region 超级管理员权限检查
        /// <summary>
        /// Abandons the session and goes to Login.aspx when a session value is missing or the name
        /// and code fail Security_Manage_Valid. Otherwise it requires 0903 in SuperSet, or the user
        /// goes to Error.aspx with Param 9001.
        /// </summary>
        private void Valid_Super_Level()
        {
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string My_SuperName = Session["SuperName"].ToString();
                string My_SuperCode = Session["SuperCode"].ToString();
                string My_SuperSet = Session["SuperSet"].ToString();

                if (My_Cls_2.Security_Manage_Valid(My_SuperName, My_SuperCode) == true)
                {
                    // A substring test: 0903 anywhere in SuperSet is enough.
                    if (My_SuperSet.IndexOf("0903") < 0) Response.Redirect("Error.aspx?Param=" + Convert.ToString(9001));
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

        #region Bind Grid Source
        private void Get_Data_Grid()
        {
            //绑定数据源到列表控中
            string My_Sql = "Select p.Pluid,a.Comid,a.Username,a.CompanyName,p.JobName,p.WorkPlace,p.JobProperty,p.CreateDate,p.ValidityDays,p.JobFlag,p.VisitNum,p.UpdateDate From [bst_Company_Plurality] As p Inner Join [bst_Company_Account] As a On p.Comid=a.Comid Where p.JobFlag=0 Order By p.UpdateDate Desc";
            // The SELECT column order matters: ItemDataBound reads positions 6, 7 and 8, which
            // here are JobProperty, CreateDate and ValidityDays. Rows are newest first by
            // UpdateDate.
            DataView My_View = My_Cls_3.ReaderDataView(My_Sql);
		
            #region 分页函数
            PagedDataSource PageSource = new PagedDataSource();
            PageSource.DataSource = My_View;
            PageSource.AllowPaging = true;
            PageSource.PageSize=15;
            // Starts at 1 and is changed only for a numeric PageNo between 1 and PageCount; with
            // 20 pending rows there are 2 pages, so PageNo=5 stays at 1.
            int CurPage=1;
            if (Request.Params["PageNo"]!=null)
            {
                string PageIndex = My_Cls_1.ReplaceString(Request.Params["PageNo"].ToString());
                if (My_Cls_1.IsNumeric(PageIndex)==true 
                    && Convert.ToInt32(PageIndex)>=1 
                    && Convert.ToInt32(PageIndex)<=PageSource.PageCount)
                {
                    CurPage=Convert.ToInt32(PageIndex);
                }
            }
            // The zero-based page index; page 2 becomes index 1, covering rows 16 to 30.
            PageSource.CurrentPageIndex = CurPage-1;
            lbl_Page.Text="共<font color=#ff0000>"+My_View.Count.ToString()+"</font>条 分<font color=#ff0000>"+PageSource.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+CurPage.ToString()+"</font>页";
            // Set before DataBind because the row numbering in ItemDataBound reads this text box.
            txt_PageNo.Text = CurPage.ToString();
            //首页
            if (!PageSource.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurPage-1);
            }
            else
            {
                // First and Prev keep no URL on page 1 and are only shown grey.
                hyl_First.ForeColor=Color.Gray;
                hyl_Prev.ForeColor=Color.Gray;
            }
            //尾页
            if (!PageSource.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurPage+1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PageSource.PageCount.ToString();
            }
            else
            {
                // Next and Last keep no URL on the final page and are only shown grey.
                hyl_Next.ForeColor=Color.Gray;
                hyl_Last.ForeColor=Color.Gray;
            }
            #endregion

            grd_Plurality.DataSource = PageSource;
            grd_Plurality.DataBind();

            // The grid has enumerated the view during DataBind, so the view is no longer needed.
            My_View.Dispose();
        }
        #endregion

        #region Bind Grid Event
        /// <summary>
        /// Formats data rows only; ItemIndex is negative for header and footer items.
        /// </summary>
        protected void Plurality_ItemDataBound(object sender,DataGridItemEventArgs e) 
        {
            //绑定事件
            if (e.Item.ItemIndex>=0)
            {
                // Index 6 is p.JobProperty in this query, although the variable is named JobFlag;
                // it is passed to Plurality_JobProperty for the display text.
                string JobFlag=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string CreateDate=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string ValidityDays=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                //页码
                int CurPage = 1;
                if (My_Cls_1.IsNumeric(txt_PageNo.Text.ToString())==true) CurPage=Convert.ToInt32(txt_PageNo.Text.ToString());
                // Running row number across pages: page 3, third row (ItemIndex 2) gives 2*15+2+1
                // = 33.
                e.Item.Cells[0].Text = Convert.ToString((CurPage-1)*15+e.Item.ItemIndex+1);
                //通知性质
                e.Item.Cells[3].Text = My_Cls_1.Plurality_JobProperty(JobFlag);
                //职位有效期限
                if (ValidityDays=="0")
                {
                    // A ValidityDays of 0 is shown as having no end date, in grey.
                    e.Item.Cells[5].Text = "(长期有效)";
                    e.Item.Cells[5].ForeColor=Color.Gray;
                }
                else
                {
                    // The end date is the creation date plus ValidityDays days; a value of 7 shows
                    // the date one week after creation.
                    e.Item.Cells[5].Text = Convert.ToDateTime(CreateDate).AddDays(Convert.ToInt32(ValidityDays)).ToShortDateString();
                }
                //审核状态
                if (e.Item.Cells[6].Text=="0") 
                {
                    // Every listed row has JobFlag 0, so when cell 6 is bound to that flag it
                    // shows the red cross.
                    e.Item.Cells[6].Text = "×";
                    e.Item.Cells[6].ForeColor = Color.Red;
                }
                else
                {
                    e.Item.Cells[6].Text = "√";
                }
            }
        }
        #endregion

        #region 事件
        /// <summary>
        /// Passes the typed page number through ReplaceString into the query string; an
        /// out-of-range result is reset to 1 when the page loads.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            //根据页码跳转
            string PageIndex = My_Cls_1.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PageIndex.ToString());
        }
        #endregion

        #region 操作事件
        /// <summary>
        /// Runs one DELETE per ticked row, keyed by that row's Pluid from DataKeys.
        /// </summary>
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            //删除操作
            for (int i = 0; i < grd_Plurality.Items.Count; i++)
            {
                // DataKeys[i] and Items[i] refer to the same row, which keeps the key and its
                // checkbox paired.
                int My_Pluid = Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
                CheckBox My_Chk = (CheckBox)grd_Plurality.Items[i].FindControl("chk_Pluid");
                if (My_Chk.Checked)
                {
                    string My_Sql="Delete [bst_Company_Plurality] Where Pluid=" + My_Pluid.ToString();
                    My_Cls_3.UpdateData(My_Sql);
                }
            }
            // Returns to the same page number; if deletions shrink PageCount below it,
            // Get_Data_Grid falls back to page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
        }
        /// <summary>
        /// Sets JobFlag to 1 for each ticked row, which removes those rows from this JobFlag=0 list
        /// when the page reloads.
        /// </summary>
        protected void btn_Flag_Click(object sender, System.EventArgs e)
        {
            //开启操作
            for (int i = 0; i < grd_Plurality.Items.Count; i++)
            {
                int My_Pluid = Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
                CheckBox My_Chk = (CheckBox)grd_Plurality.Items[i].FindControl("chk_Pluid");
                if (My_Chk.Checked)
                {
                    string My_Sql="Update [bst_Company_Plurality] Set JobFlag=1 Where Pluid=" + My_Pluid.ToString();
                    My_Cls_3.UpdateData(My_Sql);
                }
            }
            // After rows leave the list, the saved page number may exceed PageCount, in which case
            // the reload shows page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
        }
        #endregion
    }
}
