/*
 * On the first request, reads the session subsite's name, domain, URL and logo into public fields
 * and fills ddl_WebList with the subsite list. Picking an entry in the list redirects the browser
 * there. With no subsite id in session, the request goes to the index page instead.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;
namespace DranoVio.C_Controls
{
    public partial class Header_Company_Search : System.Web.UI.UserControl
    {
        /// <summary>
        /// Set from one header row by DataBind_Subid; these stay null on postbacks or when the
        /// query finds no row.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_WebUrl;
        public string pub_Subid;
        public string pub_LogoUrl;
        protected System.Web.UI.WebControls.DropDownList ddl_WebList;
        Systems Subsys = new Systems();
        
        /// <summary>
        /// Binding runs on the first request only; on postbacks ddl_WebList keeps its items through
        /// view state.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //副站点开始
                DataBind_Subid();
                DataBind_WebList();
            }
        }

        #region 副站点开始
        private void DataBind_Subid()
        {
            // Response.Redirect with one argument ends the response, so DataBind_WebList is not
            // reached for this request.
            if (Session["Subid"] == null) { Response.Redirect("../Index.aspx"); }
            else 
            { 
                pub_Subid = Session["Subid"].ToString();
                SqlDataReader subsdr;
                subsdr = Subsys.System_Parameter_SubHeader(pub_Subid);
                if (subsdr.Read())
                {
                    pub_WebName = subsdr["WebName"].ToString();
                    pub_WebDomain = subsdr["WebDomain"].ToString();
                    pub_WebUrl = subsdr["WebUrl"].ToString();
                    pub_LogoUrl = subsdr["LogoUrl"].ToString();
                }
                subsdr.Close();
            }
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
        private void DataBind_WebList()
        {
            SqlDataReader dr = Subsys.System_Subweb_List();
            while (dr.Read())
            {
                ddl_WebList.Items.Add(new ListItem(dr["cnName"].ToString(), "http://" + dr["DomainName"].ToString()));
            }
            dr.Close();
        }
        /// <summary>
        /// Sends the browser to the selected value, which is the absolute URL built in
        /// DataBind_WebList.
        /// </summary>
        protected void WebList_Changed(Object sender, EventArgs e)
        {
            Response.Redirect(ddl_WebList.SelectedValue.ToString());
        }
    }
}
