/*
 * On the first request, binds the lit_Footer list to the footer rows that Systems returns for the
 * subsite id held in session. If no subsite id is in session, it sends the browser to the index
 * page instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace DranoVio.C_Controls
{
    public partial class Footer : System.Web.UI.UserControl
    {
        /// <summary>
        /// This list is filled only by DataBind_lit_Footer.
        /// </summary>
        protected System.Web.UI.WebControls.DataList lit_Footer;
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                DataBind_lit_Footer();
            }
        }
        #region 网站底部信息
        private void DataBind_lit_Footer()
        {
            //副站点开始
            if (Session["Subid"] == null) { Response.Redirect("../Index.aspx"); }
            else
            {
                string Subid = Session["Subid"].ToString();
                Components.Systems Subsys = new Components.Systems();
                DataView Subdvs = new DataView();
                // The empty DataView created on the line above is replaced by the view returned
                // here.
                Subdvs = Subsys.System_Parameter_Footer(Subid);
                lit_Footer.DataSource = Subdvs;
                lit_Footer.DataBind();
                // The view is disposed only after DataBind has already enumerated it into list
                // items.
                Subdvs.Dispose();
            }
            //副站点结束
        }
        #endregion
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
