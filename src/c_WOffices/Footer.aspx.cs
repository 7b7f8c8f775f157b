/*
 * Sends visitors without a Subid in session to Login.aspx, otherwise exposes that Subid and
 * today's date, in the server's long date format, through public fields.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace DranoVio.c_WOffices
{
    public class Footer : System.Web.UI.Page
    {
        public string pub_Date;
        public string pub_Subid;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null)//是否登录
                Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString();
            // pub_Date is set only on the first request; on a postback it stays null, because page
            // fields do not carry over between requests.
            if (!Page.IsPostBack)
                pub_Date = DateTime.Now.ToLongDateString();
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }
        #endregion
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
