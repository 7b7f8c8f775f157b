/*
 * Sends visitors to Login.aspx when the session has no Subid; otherwise copies it into the public
 * pub_Subid field on every load, postbacks included.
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
    public class Header : System.Web.UI.Page
    {
        public string pub_Subid;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null)
                Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString();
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
