/*
 * Builds a page header that shows the settings of one sub-site and a list of sub-sites. Page_Load
 * reads the "Subid" request parameter and falls back to "0". On the first request it loads the
 * settings row for that id into the public fields, which the markup can read. It also fills
 * ddl_WebList from the sub-site list. Choosing an entry writes a script that opens the chosen
 * address in a new window.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;


namespace DranoVio.c_Controls.Template
{
    /// <summary>
    /// 公共头部信息调用控件演示程序
    /// </summary>
    public class Header_Info_Public : System.Web.UI.Page
    {
        /// <summary>
        /// These public fields are set only in Get_System_Parameter, so they stay null on postbacks
        /// and when no settings row is returned.
        /// </summary>
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;
        public string pub_WebUrl;
        public string pub_LogoUrl;
        protected DropDownList ddl_WebList;
        /// <summary>
        /// 公共类
        /// </summary>
        Publics publics = new Publics();
        /// <summary>
        /// 系统参数类
        /// </summary>
        Systems sysarg = new Systems();
        
        /// <summary>
        /// 装载Page_Load
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            //设定中站ID的值
            pub_Subid = "0";
            // Subid changes only when the parameter is present and IsNumeric accepts it; a request
            // with Subid=abc keeps "0".
            if (null != Request.Params["Subid"] && publics.IsNumeric(Request.Params["Subid"].ToString()))
                pub_Subid = publics.ReplaceString(Request.Params["Subid"].ToString());			
            //判断回传参数
            if(!Page.IsPostBack) 
            {
                // Both loaders run only on the first request, and both use the pub_Subid chosen
                // above.
                Get_System_Parameter();
                SubWeb_List();
            }
        }
        /// <summary>
        /// 重新定义Page的Init事件方法，只为能够保留此行的环境设置
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // Page_Load is private, and this subscription is how the code shown here attaches it
            // to Load; it is made before base.OnInit runs.
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e); 
        }
        /// <summary>
        /// 返回系统参数
        /// </summary>
        private void Get_System_Parameter()
        {
            //调用存储过程
            SqlDataReader dataReader = sysarg.System_Parameter_SubHeader(pub_Subid);
            // Only the first row is used; if the reader is empty, all four fields are left unset.
            if(dataReader.Read())
			{
                pub_WebName = dataReader["WebName"].ToString();
                pub_WebDomain = dataReader["WebDomain"].ToString();
                pub_WebUrl = dataReader["WebUrl"].ToString();
                pub_LogoUrl = dataReader["LogoUrl"].ToString();
			}
			dataReader.Close();
        }
        /// <summary>
        /// 分站目录
        /// </summary>
        private void SubWeb_List()
        {
            //调用存储过程
            SqlDataReader dataReader = sysarg.System_Subweb_List();
            while (dataReader.Read()) 
                ddl_WebList.Items.Add(new ListItem(dataReader["cnName"].ToString(), "http://" + dataReader["DomainName"].ToString()));
            //关闭当前数据库连接
            dataReader.Close();
        }
        /// <summary>
        /// 切换目录
        /// </summary>
        protected void WebList_Changed(object sender, System.EventArgs e)
        {
            // The selected value is the full address built in SubWeb_List; it is written into the
            // response as a window.open call.
            Response.Write("<script>window.open('" + ddl_WebList.SelectedValue.ToString() + "');</script>");
        }
    }
}
