/*
 * Shows an error message picked by the Param query value on the first request only. Code 9001
 * gives a no-permission message, and code 9002 says the requested information was not found.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


namespace DranoVio.c_WOffices
{
    public class Error : System.Web.UI.Page
    {
        protected Label lbl_Error;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
                Error_Load();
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

        void Error_Load()
        {
            string strError = "";
            if (Request.Params["Param"] != null)
                strError = Request.Params["Param"].ToString();
            // Any other value, and a missing Param, matches no case, so lbl_Error keeps whatever
            // the markup gives it.
            switch (strError)
            {
                case "9001":
                    lbl_Error.Text = "您的帐号没有权限操作该功能";
                    break;
                case "9002":
                    lbl_Error.Text = "没有找到您指定信息";
                    break;
            }
        }

    }
}
