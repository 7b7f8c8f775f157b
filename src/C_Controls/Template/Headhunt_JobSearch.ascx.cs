/*
 * Fills the headhunting job search form and a short list of recent headhunting jobs, on the first
 * request only. ReaderDetail loads industries into ddl_Trade, and ReaderAddrType loads top-level
 * places into ddl_WorkPlace. ReaderJob_New reads a numeric "Subid" request parameter, defaulting
 * to "0". It then binds the eight most recently updated jobs for that sub-site to lit_Job_New.
 * Page_Load is attached to the Load event in OnInit.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;


namespace DranoVio.c_Controls.Template
{
    public class Headhunt_JobSearch : System.Web.UI.Page
    {
        /// <summary>
        /// lit_Job_New is bound in ReaderJob_New, while ddl_PublishDate is not filled by any method
        /// in this class.
        /// </summary>
        protected DataList lit_Job_New;
        protected DropDownList ddl_Trade;
        protected DropDownList ddl_PublishDate;
        protected DropDownList ddl_WorkPlace;
        /// <summary>
        /// 公共类
        /// </summary>
        Publics publics = new Publics();
        /// <summary>
        /// 系统参数类
        /// </summary>
        Systems sysarg = new Systems();
        /// <summary>
        /// 数据库操作类
        /// </summary>
        Database operating = new Database();
        /// <summary>
        /// 猎头
        /// </summary>
        HeadhuntDB headhunt = new HeadhuntDB();
   
        private void Page_Load(object sender, System.EventArgs e)
        {
            // All three loaders run only when the page is not posted back, each with its own query
            // and reader.
            if (!Page.IsPostBack)
            {
                ReaderDetail();
                ReaderAddrType();
                ReaderJob_New();
            }
        }
        /// <summary>
        /// 重新定义Page的Init事件方法，只为能够保留此行的环境设置
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // Page_Load is private and is attached here, before base.OnInit runs.
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e); 
        }
        /// <summary>
        /// 行业
        /// </summary>
        private void ReaderDetail()
        {
            string strSql;
            // Each industry becomes an item with cnName as text and TID as value, in ascending
            // Orderid order.
            strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
            SqlDataReader dataReader = operating.ReaderRows(strSql);
            while (dataReader.Read()) ddl_Trade.Items.Add(new ListItem(dataReader["cnName"].ToString(), dataReader["TID"].ToString()));
            dataReader.Close();
        }
	    /// <summary>
        /// 地区
        /// </summary>
        private void ReaderAddrType()
        {
            string strSql;
            // Parentid=0 keeps only top-level places, and Pid>1000 drops ids up to 1000; Pid 1000
            // is left out while Pid 1001 is kept.
            strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            SqlDataReader dataReader = operating.ReaderRows(strSql);
            while (dataReader.Read()) ddl_WorkPlace.Items.Add(new ListItem(dataReader["cnPlaceName"].ToString(), dataReader["Pid"].ToString()));
            dataReader.Close();
        }
        /// <summary>
        /// 招聘信息
        /// </summary>
        private void ReaderJob_New()
        {
            string strSql;
            //设定中站ID的值
            string Subid = "0";
            // Subid stays "0" unless the parameter exists and IsNumeric accepts it, and the result
            // is placed directly into the query below.
            if (null != Request.Params["Subid"] && publics.IsNumeric(Request.Params["Subid"].ToString()))
                Subid = publics.ReplaceString(Request.Params["Subid"].ToString());		
            //查询此查询分组下的所有招聘
            strSql = "Select Top 8 Heaid,Left(JobName,15) As JobName,UpdateDate From [bst_Headhunt_Job] Where Subid=" + Subid + " Order By UpdateDate Desc";
            //执行查询
            DataView dataView = operating.ReaderDataView(strSql);
            // At most eight rows are bound, newest UpdateDate first, with JobName cut by Left to
            // its first 15 characters.
            lit_Job_New.DataSource = dataView;
            lit_Job_New.DataBind();
            // The view is disposed only after DataBind has created the list items from it.
            dataView.Dispose();
        }
    }
}
