/*
 * Supplies the site name, domain and URL used in page headers, plus a drop-down of sub-sites that
 * opens the chosen one in a new browser window. On the first request Parm_Bind reads the header
 * parameters for id 0 into the public fields, and WebList_Bind fills ddl_WebList. WebList_Changed
 * writes a script that opens the selected value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.Controls.Template
{
    public class Header_Info_Train : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_WebUrl;
        protected System.Web.UI.WebControls.DropDownList ddl_WebList;
        private DranoVio.Components.Systems torvevo = new DranoVio.Components.Systems();

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack) { Parm_Bind(); WebList_Bind(); }
        }
        private void Parm_Bind()
        {
            int p0 = new int();  

            p0 = 0;

            SqlDataReader dr = torvevo.System_Paramter_Header(p0.ToString());
            // The three fields stay null when no reader comes back. Columns are read from the
            // returned reader without a Read call.
            if (dr!=null)
            {
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
                pub_WebUrl = dr["WebUrl"].ToString();
                dr.Close();
            }
        }

        private void WebList_Bind()
        {
            SqlDataReader dr = torvevo.System_Subweb_List();
            while (dr.Read()) { ddl_WebList.Items.Add(new ListItem(dr["cnName"].ToString(), "http://" + dr["DomainName"].ToString())); }
            dr.Close();
        }

        protected void WebList_Changed(Object sender, EventArgs e)
        {
            Response.Write("<script>window.open('" + ddl_WebList.SelectedValue.ToString() + "');</script>");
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
