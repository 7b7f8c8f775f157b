/*
 * On every load, postbacks included, copies the session's Traid into the public pub_Traid string;
 * with no Traid in session the field keeps its null default.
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
    public class Right_Train_Account : System.Web.UI.UserControl
    {
        #region **********活动查看管理模块(Right_Train_Account)**********
        public string pub_Traid;
        protected void Page_Load(object sender, EventArgs e)
        {
           
            if (Session["Traid"] != null)
                this.pub_Traid = Session["Traid"].ToString();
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
