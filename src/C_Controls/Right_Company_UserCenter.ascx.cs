/*
 * Code-behind that attaches an empty Page_Load to the Load event from OnInit, so loading the
 * control runs no server-side logic of its own.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace DranoVio.C_Controls
{
    public class Right_Company_UserCenter : System.Web.UI.UserControl
    {
        #region **********用人单位个人中心(Right_Company_UserCenter)**********
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Subscribes Page_Load during Init, before the Load phase raises the event.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
