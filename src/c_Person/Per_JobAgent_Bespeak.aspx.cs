/*
 * Edits the subscription settings of one saved job search, chosen by the Mid request value. On the
 * first request Page_Load checks the session, login and site state. Variable_Searcher then loads
 * the search name and mail address for that Mid and the signed-in person, and sends the browser to
 * an error page when no row is found. btn_Submit_Click writes the flag, mail address and maximum
 * count back, then returns to Per_JobAgent.aspx.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

//自定义命名空间
using DranoVio.Components;


namespace DranoVio.c_Person
{
    /// <summary>
    /// Per_JobAgent_Bespeak 的摘要说明。
    /// </summary>
    public class Per_JobAgent_Bespeak : System.Web.UI.Page
    {
        /// <summary>
        /// Site name from the WebName parameter; it is null when the site is closed or no parameter
        /// row is returned.
        /// </summary>
        public string pub_WebName;
        public string pub_Subid;

        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.TextBox txt_SearchName;
        protected System.Web.UI.WebControls.RadioButtonList rbn_AgentFlag;
        protected System.Web.UI.WebControls.DropDownList ddl_MaxNum;
        protected System.Web.UI.WebControls.TextBox txt_AcceptMail;
        protected System.Web.UI.WebControls.Label lbl_AcceptMail;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;

        Publics sql = new Publics();
        Database dll = new Database();
        PersonDB perdll = new PersonDB();


        protected void Page_Load(object sender, System.EventArgs e)
        {
            // No Session["Subid"] sends the visitor to the index page and ends the request.
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
            {
                pub_Subid = Session["Subid"].ToString();

                if (!this.Page.IsPostBack)
                {
                    //验证是否登录
                    Monitor_Login_State();

                    //系统参数
                    System_Parameter_Title();

                    //设置少量订阅
                    Variable_Searcher();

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
            // Mid defaults to "0" and takes the request value only when IsNumeric accepts it; it
            // is appended to Prevurl as "?Mid=" plus the value.
            string Mid = "0";
            if ((Request.Params["Mid"] != null) && (sql.IsNumeric(Request.Params["Mid"].ToString())))
                Mid = sql.ReplaceString(Request.Params["Mid"].ToString());

            //验证是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + Mid.ToString());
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
                    // is closed before Response.End.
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
        /// 设置少量订阅
        /// </summary>
        private void Variable_Searcher()
        {
            // Uses the same Mid parsing and login check as Monitor_Login_State, so a missing or
            // non-numeric Mid reads record "0".
            string Mid = "0";
            if ((Request.Params["Mid"] != null) && (sql.IsNumeric(Request.Params["Mid"].ToString())))
                Mid = sql.ReplaceString(Request.Params["Mid"].ToString());

            //验证是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + Mid.ToString());

            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();
            
            SqlDataReader dr;

            // Person_Searcher_Read receives Mid together with the person's id and name; when no
            // row is read, the browser goes to the error page with Param 1003 and a Prevurl back
            // to Per_JobAgent.aspx.
            dr = perdll.Person_Searcher_Read(Mid,Perid, Username);
            if (dr.Read())
            {
                // Only the name and mail fields are filled from the record.
                this.txt_SearchName.Text = dr["SearchName"].ToString();
                this.txt_AcceptMail.Text = dr["AcceptMail"].ToString();
                dr.Close();
            }
            else
            {
                Response.Redirect("../c_Public/Error.aspx?Param=1003&Prevurl=../c_Person/Per_JobAgent.aspx");
                Response.End();
            }
        }



        /// <summary>
        /// 订阅
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string strSql;

            // Mid and login are checked again on postback, because Page_Load does both only on the
            // first request.
            string Mid = "0";
            if ((Request.Params["Mid"] != null) && (sql.IsNumeric(Request.Params["Mid"].ToString())))
                Mid = sql.ReplaceString(Request.Params["Mid"].ToString());

            //验证是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + Mid.ToString());

            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();

            // int.Parse turns both selections into plain integers, so "05" becomes "5", and it
            // throws on any value that is not an integer.
            string AgentFlag = int.Parse(rbn_AgentFlag.SelectedValue.ToString()).ToString();
            string AcceptMail = sql.ReplaceString(txt_AcceptMail.Text.ToString());
            string MaxNum = int.Parse(ddl_MaxNum.SelectedValue.ToString()).ToString();

            // Subscribing (flag "1") needs a mail address: an empty one shows an alert and sends
            // the browser back without saving.
            if (AgentFlag == "1" && AcceptMail == "")
                Response.Write("<script>alert('请输入接收邮件地址！');history.back(-1);</script>");
            else
            {
                // The Where clause ties the update to this person's id, name and Mid, so a Mid
                // that belongs to another person changes no row.
                strSql = "Update [bst_Person_Searcher] Set AgentFlag=" + AgentFlag + ",AcceptMail='" + AcceptMail + "',MaxNum=" + MaxNum + " Where Perid=" + Perid + " And Username='" + Username + "' And Mid=" + Mid;
                dll.UpdateData(strSql);
                // After saving, the browser is sent back to the search list.
                Response.Write("<script>alert('职位订阅成功！');location.href='Per_JobAgent.aspx';</script>");
            }
        }

        #endregion
    }
}
