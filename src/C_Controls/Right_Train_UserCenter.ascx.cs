/*
 * User control with no behaviour of its own: OnInit hooks Page_Load to the Load event and the
 * handler is empty, so only the control's markup renders.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DranoVio.C_Controls
{
    /// <summary>
    /// Right 的摘要说明。
    /// </summary>
    public class Right_Train_UserCenter : UserControl
    {
        #region 页面初始加载
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        #endregion

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            // The handler is wired during Init, so it is attached before the Load stage fires.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
