/*
 * Signs a training account out by clearing the Traid and traUsername session keys. It then
 * redirects to Prevurl when IsLocalUrl accepts it, and otherwise to the training folder. Subid and
 * the other session keys set at login keep their values.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web.Security;

using DranoVio.Components;

namespace DranoVio.c_Train
{
    #region C# 退出系统

    public class Logout : System.Web.UI.Page
    {	
        private void Page_Load(object sender, System.EventArgs e)
        {
            #region 设置参数
            if (!this.Page.IsPostBack)
            {
                Session["Traid"]    = null;
                Session["traUsername"] = null;
                string Prevurl;
                // A Prevurl that IsLocalUrl rejects is dropped in favour of ../c_Train/.
                if (Request.Params["Prevurl"] != null && Publics.IsLocalUrl(Request.Params["Prevurl"].ToString()))
                    Prevurl = Request.Params["Prevurl"].ToString();
                else
                    Prevurl = "../c_Train/";
                
                Response.Redirect(Prevurl); 
            }
            #endregion
        }
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
    #endregion
}
