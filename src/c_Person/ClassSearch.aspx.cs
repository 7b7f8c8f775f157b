/*
 * Builds a category browse page. On the first request it checks whether the current site is open,
 * reads its name, then fills three DataLists: top-level job functions, all trades and top-level
 * regions. Every request needs Session["Subid"], the current site id; without it the user is sent
 * to the site index. Postbacks read that session value again and do no other work.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.c_Person
{
    public class ClassSearch : Page
    {
        public string pub_WebName, pub_Subid;
        protected DataList lit_Search_JobType;
        protected DataList lit_Search_Trade;
        protected DataList lit_Search_Place;

        private Publics api = new Publics();
        private Database dbo = new Database();
        private PersonDB per = new PersonDB();

        /* 初始化加载 */
        private void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with only a URL ends the request, so the next line does not run
            // when the session has no site id.
            if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
            pub_Subid = Session["Subid"].ToString();
            if (!this.Page.IsPostBack)
            {
                Web_Parameter_Title();   //网站参数及标题
                Search_JobType();   //职能
                Search_Trade();     //行业
                Search_Place();     //地区
            }
            
        }

        /* 网站参数及标题 */
        private void Web_Parameter_Title()
        {
            Systems bll = new Systems();
            // The reader is indexed without calling Read, so System_Parameter_Title must return it
            // already positioned on the site's row; a null reader skips the open-state check and
            // leaves pub_WebName unset.
            SqlDataReader myReader = bll.System_Parameter_Title(pub_Subid);
            if (myReader != null)
            {
                // WebState is compared as the text "False", which is how a false bit column
                // prints. A closed site sees only CloseInfo. The reader is closed before
                // Response.End because End does not return.
                if (myReader["WebState"].ToString() == "False")
                {
                    Response.Write(myReader["CloseInfo"].ToString());
                    myReader.Close();
                    Response.End();
                }
                pub_WebName = myReader["WebName"].ToString();
                myReader.Close();
            }
        }

        /* 初始化职能 */
        private void Search_JobType()
        {
            // Parentid=0 keeps the top-level functions. Jid>1000 drops row 1000, which the home
            // page's drop-down shows as the "any function" choice.
            string strSql = "Select Jid,cnJobName,enJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
            DataView myDataSet = dbo.ReaderDataView(strSql);
            lit_Search_JobType.DataSource = myDataSet;
            lit_Search_JobType.DataBind();
            // Disposing is safe here because DataBind has already copied the rows into list items.
            myDataSet.Dispose();
        }

        /* 初始化行业 */
        private void Search_Trade()
        {
            string strSql = "Select Tid,cnName,enName From [bst_System_Trade] Order By Orderid Asc";
            DataView myDataSet = dbo.ReaderDataView(strSql);
            lit_Search_Trade.DataSource = myDataSet;
            lit_Search_Trade.DataBind();
            myDataSet.Dispose();
        }

        /* 初始化地区 */
        private void Search_Place()
        {
            // The same top-level filter as the function list, with Pid 1000 left out as the "any
            // region" row.
            string strSql = "Select Pid,cnPlaceName,enPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            DataView myDataSet = dbo.ReaderDataView(strSql);
            lit_Search_Place.DataSource = myDataSet;
            lit_Search_Place.DataBind();
            myDataSet.Dispose();
        }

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

    }
}
