/*
 * Counts a visit to a training account and forwards the browser to its detail page. The Traid
 * query value is looked up; if the account exists, VisitNum is raised by one unless the session's
 * Traid is the same account. The request then redirects to TrainDetail.aspx, or to the error page
 * with code 6001 when no row is found.
 */
namespace DranoVio.Train.Browse
{
    using DranoVio.Components;
    using System;

    public class Index : System.Web.UI.Page
    {
        private Publics TorvevoCommon = new Publics();
        private Database TorvevoSQL = new Database();

        public Index()
        {
        }

        protected override void OnInit(System.EventArgs e)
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
            this.Load += new System.EventHandler(Page_Load);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!(this.Page.IsPostBack))
            {
                Check_UserAction();
            }
        }

        private void Check_UserAction()
        {
            // Traid stays "0" unless the query holds a value that IsNumeric accepts.
            string strTraid = "0";
            string strSQL;
            string strSessionTraid = "";

            if (Request.Params["Traid"] != null)
                if (TorvevoCommon.IsNumeric(Request.Params["Traid"].ToString()))
                    strTraid = TorvevoCommon.ReplaceString(Request.Params["Traid"].ToString());

            if (Session["Traid"] != null)
                strSessionTraid = Session["Traid"].ToString();

            strSQL = "Select Traid,Username From [bst_Train_Account] Where Traid=" + strTraid.ToString();
            System.Data.SqlClient.SqlDataReader TorvevoDataRead = TorvevoSQL.ReaderRow(strSQL);
            if (TorvevoDataRead != null)
            {
                // When Session["Traid"] equals the account being viewed, the update is skipped, so
                // views from that session are not counted.
                if (strSessionTraid != TorvevoDataRead["Traid"].ToString())
                {
                    strSQL = "Update [bst_Train_Account] Set VisitNum=VisitNum+1 Where Traid=" + strTraid.ToString();
                    TorvevoSQL.UpdateData(strSQL);
                }

                // The reader is closed before Redirect, because Redirect with one argument ends
                // the request.
                TorvevoDataRead.Close();
                Response.Redirect("TrainDetail.aspx?Traid=" + strTraid.ToString());
            }
            else
            {
                Response.Redirect("../../Public/Error.aspx?Param=6001&Prevurl=../../");
                Response.End();
            }
        }
    }
}
