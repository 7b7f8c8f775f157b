/*
 * Fills the search form's trade and work-place drop-down lists and a short list of the newest job
 * postings from database queries, once on the first request. Page_Load calls Trade_Type_Bind,
 * Place_Bind and NewList_Bind in turn. Each one builds a fixed SQL string, hands it to d and
 * copies the returned rows into a single control.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Controls.Template
{
    public class Headhunt_JobSearch : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DataList lit_Job_New;

        protected System.Web.UI.WebControls.DropDownList ddl_Trade;
        protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;

        private DranoVio.Components.Publics p = new DranoVio.Components.Publics();
        private DranoVio.Components.Systems torvevo = new DranoVio.Components.Systems();
        private DranoVio.Components.Database d = new DranoVio.Components.Database();

        private DranoVio.Components.HeadhuntDB headhuntDB = new DranoVio.Components.HeadhuntDB();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The binds run only when the request is not a postback, so lists restored from view
            // state do not get a second copy of every item.
            if (!this.Page.IsPostBack)
            {
                Trade_Type_Bind();
                Place_Bind();
                NewList_Bind();
            }
        }

        #region 当前行业分类绑定
        /**************************
	  * 当前行业分类绑定
	  ***************************/
        private void Trade_Type_Bind()
        {
            string strSql;
            //生成Sql
            strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";

            // Each row becomes one ListItem, with the display name as text and the row id as
            // value, in Orderid order. The reader is closed once the loop has read every row.
            SqlDataReader dr = d.ReaderRows(strSql);
            while (dr.Read())
            {
                ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(), dr["TID"].ToString()));
            }
            dr.Close();

        }
        #endregion

        #region 当前工作地点类别绑定
        /**************************
	  * 当前工作地点分类绑定
	  ***************************/
        private void Place_Bind()
        {
            string strSql;
            //生成Sql
            strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";

            // Only rows whose Parentid is 0 and whose Pid is above 1000 are listed, so a row with
            // Pid exactly 1000 is left out.
            SqlDataReader dr = d.ReaderRows(strSql);
            while (dr.Read())
            {
                ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
            }
            dr.Close();

        }
        #endregion

        #region 最新职位列表
        /**************************
	  * 最新职位列表
	  ***************************/
        private void NewList_Bind()
        {
            string strSql;
            //生成Sql
            strSql = "Select Top 8 Heaid,Left(JobName,15) As JobName,UpdateDate From [bst_Headhunt_Job] Order By UpdateDate Desc";
            // At most 8 postings come back, newest UpdateDate first, with JobName cut to its first
            // 15 characters by the SQL Left function. The view is disposed after DataBind has
            // built the list items from it.
            DataView dv = d.ReaderDataView(strSql);
            this.lit_Job_New.DataSource = dv;
            this.lit_Job_New.DataBind();
            dv.Dispose();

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
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
