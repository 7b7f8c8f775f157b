/*
 * Signs a company user out on the first request by clearing the Comid and comUsername session
 * keys. It then redirects to Prevurl when IsLocalUrl accepts it, or else to the company area root.
 */
namespace DranoVio.c_Company
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    /// <summary>
    /// Summary description for Logout。
    /// </summary>
    public class Logout : System.Web.UI.Page
    {

        private void Page_Load(object sender, System.EventArgs e)
        {
            if ( !Page.IsPostBack )
            {
                Session ["Comid"] = null ;
                Session ["comUsername"] = null ;
                string strReturnPage ;
                if ( Request.Params["Prevurl"] != null && DranoVio.Components.Publics.IsLocalUrl ( Request.Params["Prevurl"].ToString () ) )
                    strReturnPage = Request.Params["Prevurl"].ToString () ;
                else
                    strReturnPage = "../c_Company/" ;
                // Redirect ends the request, so the page itself renders no content.
                Response.Redirect (strReturnPage);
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
    }
}
