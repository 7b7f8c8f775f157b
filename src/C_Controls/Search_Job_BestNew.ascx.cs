/*
 * Lists jobs for the sub-site whose Subid is held in session. On the first request,
 * BestJobListInit takes a DataView from PersonDB.Search_Job_BestNew and binds it to the DataList.
 * BestJobList_ItemDataBound then rewrites each row's date as month.day. If the session has no
 * Subid, the visitor is redirected to the index page instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.C_Controls
{
    /// <summary>
    /// Right 的摘要说明。
    /// </summary>
    public class Search_Job_BestNew : UserControl
    {
        protected DataList lit_BestJobList;

        #region 定义类
        PersonDB personObj = new PersonDB();
        #endregion

        #region 页面初始加载
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding runs only on the first request; postbacks skip it.
            if (!Page.IsPostBack)
                BestJobListInit();
        }
        #endregion

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 读取最新最热职位
        private void BestJobListInit()
        {
            // Response.Redirect ends the response by default, so the list is bound only when a
            // Subid exists.
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
            {
                string subid = Session["Subid"].ToString();

                DataView hotjobdv = personObj.Search_Job_BestNew(subid);
                lit_BestJobList.DataSource = hotjobdv;
                lit_BestJobList.DataBind();
                // Dispose comes after DataBind, which has already built the list items from the
                // view.
                hotjobdv.Dispose();
            }
        }
        #endregion

        #region 列表绑定时动态显示数据
        protected void BestJobList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            // Header, footer and separator items carry no data row, so only Item and
            // AlternatingItem rows are formatted.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Createdate = (Label)e.Item.FindControl("lbl_Createdate");
                // This relies on the fourth column of the returned row holding the creation date.
                string createdate = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                // The month and day come out without leading zeros or a year, so the 5th of July
                // shows as "7.5". An empty or non-date value makes Convert.ToDateTime throw a
                // FormatException.
                lbl_Createdate.Text = System.Convert.ToDateTime(createdate).Month + "." + System.Convert.ToDateTime(createdate).Day;
            }
        }
        #endregion
    }
}
