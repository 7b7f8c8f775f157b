/*
 * Reads the Traid request value on the first request and exposes it in pub_Traid. When the value
 * is missing or fails the IsNumeric check, pub_Traid falls back to "0".
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
namespace DranoVio.C_Controls.Browse
{
    public partial class Lefter_Train_Menu : System.Web.UI.UserControl
    {
        Publics its = new Publics();
        /// <summary>
        /// Assigned only on the first request, so it stays null on postbacks.
        /// </summary>
        public string pub_Traid;
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // This default is used when Traid is absent or not numeric.
                string GetStr = "0";
                // Request.Params merges the query string, form, cookies and server variables, so
                // Traid from any of them counts. ReplaceString is applied only after IsNumeric has
                // accepted the value.
                if (Request.Params["Traid"] != null && its.IsNumeric(Request.Params["Traid"].ToString())) { GetStr = its.ReplaceString(Request.Params["Traid"].ToString()); }
                pub_Traid = GetStr;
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
