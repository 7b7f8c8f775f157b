/*
 * Builds a site header user control that, on the first load only, reads the current sub-site's
 * name, domain, web address and logo from Session["Subid"] and fills a drop-down with every
 * sub-site. Page_Header stores the header values in public fields, and WebList_DDL_Bind fills
 * ddl_WebList. When the selection changes, WebList_Changed sends the browser to the chosen
 * sub-site's address.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.C_Controls.Browse{
	public class Header_Person_Search: System.Web.UI.UserControl{
		protected System.Web.UI.WebControls.DropDownList ddl_WebList;

        private Systems cls_Systems = new Systems();

        /// <summary>
        /// These fields are filled only by Page_Header. They stay null on postbacks and when the
        /// header query returns no row.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_WebUrl;
        public string pub_Subid;
        public string pub_LogoUrl;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The binding runs only on the first request, because the drop-down items come back on
            // postback without a rebind.
            if (!this.Page.IsPostBack)
            {
                Page_Header();
                WebList_DDL_Bind();
            }
        }

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e){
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
		private void InitializeComponent(){    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        /// <summary>
        /// 分站参数
        /// </summary>
        private void Page_Header()
        {
            if (Session["Subid"] == null)
            {
                // Response.Redirect ends the request here, so the else branch only runs when a
                // sub-site id is in the session.
                Response.Redirect("../../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                SqlDataReader drdInfo = cls_Systems.System_Parameter_SubHeader(pub_Subid);
                // Only the first row is used, and if there is no row the fields keep their null
                // values.
                if (drdInfo.Read())
                {
                    pub_WebName = drdInfo["WebName"].ToString();
                    pub_WebDomain = drdInfo["WebDomain"].ToString();
                    pub_WebUrl = drdInfo["WebUrl"].ToString();
                    pub_LogoUrl = drdInfo["LogoUrl"].ToString();
                }
                drdInfo.Close();
            }
        }

        /// <summary>
        /// 分站目录
        /// </summary>
        private void WebList_DDL_Bind()
        {
			SqlDataReader drInfo = cls_Systems.System_Subweb_List();
            while (drInfo.Read())
            {
                ddl_WebList.Items.Add(new ListItem(drInfo["cnName"].ToString(), "http://" + drInfo["DomainName"].ToString() + ""));
            }
            drInfo.Close();
        }

        protected void WebList_Changed(object sender, System.EventArgs e)
        {
            Response.Redirect(ddl_WebList.SelectedValue.ToString());
        }
    }
}
