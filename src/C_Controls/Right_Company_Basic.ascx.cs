/*
 * On every load, postbacks included, copies the session's Comid into the public pub_Comid string;
 * with no Comid in session the field keeps its null default.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace DranoVio.c_Controls
{
    public class Right_Company_Basic : System.Web.UI.UserControl
    {
        #region **********用人单位自定义栏目基本信息(Right_Company_Basic)**********
        public string pub_Comid;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["Comid"] != null)
                this.pub_Comid =Session["Comid"].ToString();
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
