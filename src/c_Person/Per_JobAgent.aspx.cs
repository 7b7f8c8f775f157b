/*
 * Lists the signed-in person's saved job searches and lets them delete a search or cancel its
 * subscription. On the first request Page_Load checks the session, login and site state, then
 * binds the list through PersonDB. Searcher_ItemDataBound numbers each row and sets its
 * subscription labels and buttons. Searcher_ItemCommand runs the chosen delete or cancel in SQL
 * and then rebinds the list.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

//自定义命名空间
using DranoVio.Components;


namespace DranoVio.c_Person
{
    /// <summary>
    /// Per_JobAgent 的摘要说明。
    /// </summary>
    public class Per_JobAgent : System.Web.UI.Page
    {
        /// <summary>
        /// Site name from the WebName parameter; it stays null if the site is closed or no
        /// parameter row is returned.
        /// </summary>
        public string pub_WebName;
        public string pub_Subid;

        protected System.Web.UI.WebControls.DataList lit_Searcher;

        Database dll = new Database();
        PersonDB perdll = new PersonDB();



        protected void Page_Load(object sender, System.EventArgs e)
        {
            // No Session["Subid"] sends the visitor to the index page; Redirect ends the request.
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
            {
                pub_Subid = Session["Subid"].ToString();

                // First request only; after a command, Searcher_ItemCommand rebinds the list
                // itself.
                if (!this.Page.IsPostBack)
                {
                    //验证是否登录
                    Monitor_Login_State();

                    //系统参数
                    System_Parameter_Title();

                    //绑定职位搜索
                    Person_BindSearcher();

                }
            }
        }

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


        /// <summary>
        /// 监测登录状态
        /// </summary>
        private void Monitor_Login_State()
        {
            //验证是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        }


        #region 系统参数
        /// <summary>
        /// 系统参数
        /// </summary>
        private void System_Parameter_Title()
        {
            Systems dll = new Systems();

            SqlDataReader dr;

            dr = dll.System_Parameter_Title(pub_Subid);
            if (dr != null)
            {
                //验证网站是否关闭
                if (dr["WebState"].ToString() == "False") //网站是否关闭
                {
                    // A closed site (WebState "False") answers with CloseInfo only, and the reader
                    // is closed before Response.End stops the page.
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();

                dr.Close();
            }
        }
        #endregion


        #region 职位订阅

        /// <summary>
        /// 职位订阅
        /// </summary>
        private void Person_BindSearcher()
        {
            //验证是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();

            // The view's column order matters: Searcher_ItemDataBound reads the record id from the
            // first column and the subscription flag from the fifth.
            DataView dv = perdll.Person_Searcher_List(Perid, Username);
            this.lit_Searcher.DataSource = dv;
            this.lit_Searcher.DataBind();
            dv.Dispose();
        }



        protected void Searcher_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Only data rows are handled; header, footer and other item types are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //获取控件
                Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid"); //索引号
                Label lbl_Agent = (Label)e.Item.FindControl("lbl_Agent"); //是否订阅
                Label lbl_Bespeak = (Label)e.Item.FindControl("lbl_Bespeak"); //订阅
                LinkButton btn_Delete = (LinkButton)e.Item.FindControl("btn_Delete"); //删除
                LinkButton btn_Quit = (LinkButton)e.Item.FindControl("btn_Quit"); //取消订阅

                // Delete asks the browser for confirmation before posting back.
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选择的记录？')");


                //处理显示列表
                lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex + 1);

                //取得记录ID
                System.Data.DataRowView rowv = (System.Data.DataRowView)e.Item.DataItem;
                // lbl_Orderid above shows ItemIndex + 1, so the first row reads 1; Mid and
                // AgentFlag come from the first and fifth columns.
                string Mid = rowv.Row.ItemArray[0].ToString();
                string AgentFlag = rowv.Row.ItemArray[4].ToString();

                // Flag "1" means subscribed, and the subscribe label becomes grey text with no
                // link. Any other value shows a grey not-subscribed label, links to
                // Per_JobAgent_Bespeak.aspx with this Mid, and disables the cancel button.
                if (AgentFlag == "1")
                {
                    lbl_Agent.Text = "已订阅";
                    lbl_Bespeak.Text = "订阅";
                    lbl_Bespeak.ForeColor = System.Drawing.Color.Gray;
                }
                else
                {
                    lbl_Agent.Text = "未订阅";
                    lbl_Agent.ForeColor = System.Drawing.Color.Gray;
                    lbl_Bespeak.Text = "<a href=Per_JobAgent_Bespeak.aspx?Mid=" + Mid + " class=uline>订阅</a>";
                    btn_Quit.Enabled = false;
                }
            }
        }



        /// <summary>
        /// 赋值
        /// </summary>
        protected void Searcher_ItemCommand(object sender, DataListCommandEventArgs e)
        {
            //验证是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            // Postback commands re-check login, because Page_Load checks it only on the first
            // request.
            string strSql;
            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();

            //取得记录ID
            string Mid = Convert.ToString(this.lit_Searcher.DataKeys[e.Item.ItemIndex]);


            // Mid is read from DataKeys by the clicked row's index; an unknown command name
            // changes nothing, but the list is still rebound afterwards.
            switch (e.CommandName.ToString())
            {
                case "Delete": //删除
                    // Deleting a search is paired with lowering the account's SearcherNum by one;
                    // the two statements run separately.
                    strSql = "Delete [bst_Person_Searcher] Where Perid=" + Perid + " And Username='" + Username + "' And Mid=" + Mid;
                    dll.UpdateData(strSql);

                    strSql = "Update [bst_Person_Account] Set SearcherNum=SearcherNum-1 Where Perid=" + Perid + " And Username='" + Username + "'";
                    dll.UpdateData(strSql);
                    break;

                case "Quit": //取消订阅
                    // Cancelling keeps the search row and only sets AgentFlag to 0.
                    strSql = "Update [bst_Person_Searcher] Set AgentFlag=0 Where Perid=" + Perid + " And Username='" + Username + "' And Mid=" + Mid;
                    dll.UpdateData(strSql);
                    break;
            }


            //绑定职位搜索
            Person_BindSearcher();
        }

        #endregion

    }
}
