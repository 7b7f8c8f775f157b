/*
 * Turns a user name from the query string into a profile page. A person account redirects to the
 * resume view with its Perid, and a company account redirects to the company's HTML page. A name
 * matching neither gets an alert that closes the window. Unlike the other pages, it does not look
 * for a subsite in session.
 */
namespace DranoVio.c_Video.Room {
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;

    public class UserInfo : System.Web.UI.Page {

        DranoVio.Components.Publics PublicFunc = new DranoVio.Components.Publics();
        DranoVio.Components.Database DatabaseFunc = new DranoVio.Components.Database();

        #region 页面初始化
        void Page_Load(object sender,EventArgs e) {
            if (!this.Page.IsPostBack) {
                m_Load_User();
            }
        }

        override protected void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// 登录查看会员信息
        /// </summary>
        private void m_Load_User() {
            string prm_Username = "";
            string strSql;

            if (Request.Params["Username"] != null) {
                prm_Username = PublicFunc.ReplaceString(Request.Params["Username"].ToString());
            }

            // Single quotes are doubled for the SQL string literal, so a'b becomes a''b.
            string sql_Username = prm_Username.Replace("'", "''");

            /* 求职者 */
            strSql = "Select Perid From [bst_Person_Account] Where Username='" + sql_Username + "'";
            SqlDataReader dr;
            dr = DatabaseFunc.ReaderRow(strSql);
            if (dr != null) {
                string prm_Perid = dr["Perid"].ToString();
                dr.Close();
                // Redirect ends the response, so the company lookup below runs only when no person
                // account matched.
                Response.Redirect("../../c_Resume/Browse/ResumeFind.aspx?Perid=" + prm_Perid);
            }

            /* 企业 */
            strSql = "Select Comid From [bst_Company_Account] Where Username='" + sql_Username + "'";
            // Person accounts are checked first, so a name present in both tables goes to the
            // resume page.
            dr = DatabaseFunc.ReaderRow(strSql);
            if (dr != null) {
                string prm_Comid = dr["Comid"].ToString();
                dr.Close();
                Response.Redirect("../../Html/Company/" + prm_Comid + ".html");
            } else {
                Response.Write("<script>alert('没有找到您指定的信息！');window.close();</script>");
                Response.End();
            }
        }
        #endregion
    }
}
