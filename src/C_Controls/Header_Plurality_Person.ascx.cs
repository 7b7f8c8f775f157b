/*
 * Fills a page header with the current site's name, domain, URL and logo, plus a drop-down of
 * sites. On first load the session's Subid picks the header row that is copied into the public
 * fields, and then the list is filled. WebList_Changed redirects to the URL of the chosen entry.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace DranoVio.C_Controls
{
	/// <summary>
	/// DranoVio.C_Controls.Header_Plurality_Person 的摘要说明。
	/// </summary>
	public class Header_Plurality_Person : System.Web.UI.UserControl
	{
		public string pub_WebName ; 
		public string pub_WebDomain ; 
		public string pub_WebUrl ; 
		public string pub_Subid ; 
		public string pub_LogoUrl ; 
		protected DropDownList ddl_WebList;
		DranoVio.Components.Systems fun = new DranoVio.Components.Systems();
 
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// This runs only on the first request. On postbacks the public fields stay null, and
			// the list keeps the items saved in its view state.
			if(!Page.IsPostBack)
			{
				Get_Web_Info();
				Get_Web_List();
			}
		}

		#region Web方法窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// 
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的.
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
		#region
		private void Get_Web_Info()
		{
			// Redirect ends the response here. Without a Subid in session, neither the fields nor
			// the list get loaded.
			if(Session["Subid"] == null) Response.Redirect("../Index.aspx");
			else
			{ 
				pub_Subid = Session["Subid"].ToString(); 
				SqlDataReader dr;
				dr = fun.System_Parameter_SubHeader(pub_Subid);
				// Only the first row is read. If there is no row, all four fields stay null.
				if(dr.Read())
				{
					pub_WebName = dr["WebName"].ToString(); 
					pub_WebDomain = dr["WebDomain"].ToString(); 
					pub_WebUrl = dr["WebUrl"].ToString(); 
					pub_LogoUrl = dr["LogoUrl"].ToString(); 
				}
				dr.Close();
			}
		}
		#endregion
		#region 子站切换
		private void Get_Web_List()
		{
			SqlDataReader dr;
			dr = fun.System_Subweb_List();
			while(dr.Read())ddl_WebList.Items.Add(new ListItem(dr["cnName"].ToString(),"http://"+dr["DomainName"].ToString())); 
			dr.Close();
		}
		/// <summary>
		/// 子站切换
		/// </summary>
		protected void WebList_Changed(Object sender,EventArgs e)
		{
			Response.Redirect(ddl_WebList.SelectedValue.ToString());
		}
		#endregion

	}
}
