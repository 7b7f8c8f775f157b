/*
 * Serves the back-office start page: on the first, non-postback load it checks the manager session
 * and then reads the site name into pub_WebName. The session check runs before the lookup. A
 * failed check redirects to Login.aspx, which ends the request, so the lookup only runs for a
 * session that passed.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
    public class Index : System.Web.UI.Page
    {
        #region Web 窗体设计器生成的代码
        
        private Offices offices = new Offices();
        public String pub_WebName;

        override protected void OnInit(EventArgs e)
        {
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

        /// <summary>
        /// A postback skips both the session check and the name lookup, so pub_WebName is only
        /// filled on the first load.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 如果第一次加载页面

            if (!this.Page.IsPostBack)
            {
                // 验证当前用户

                Valid_Manage_User();
                //取出网站名称
                System_Parameter_Title();
            }
        }

        #region 验证用户
        /// <summary>
        /// Needs all three session keys, though SuperSet is only tested for presence here. A
        /// missing key or a failed Security_Manage_Valid abandons the session before redirecting.
        /// </summary>
        private void Valid_Manage_User()
        {
            // 取出用户Session
            if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                String c_SuperName = Session["SuperName"].ToString();
                String c_SuperCode = Session["SuperCode"].ToString();

                if(offices.Security_Manage_Valid(c_SuperName,c_SuperCode))
                {
                    // 权限正确
                }
                else
                {
                    Session.Abandon();
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Session.Abandon();
                Response.Redirect("Login.aspx");
            }
        }
        #endregion
        private void System_Parameter_Title()
        {
            Int32 c_OrderId = 0;
            DranoVio.Components.Systems systems = new DranoVio.Components.Systems();
            SqlDataReader dr = systems.System_Parameter_Title(c_OrderId.ToString());

            // A null reader leaves pub_WebName null and there is nothing to close.
            if(dr != null)
            {
                pub_WebName = dr["WebName"].ToString();
                dr.Close();
            }
        }
    }
}
