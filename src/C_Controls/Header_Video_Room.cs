/*
 * Builds a header for the current sub-site. On the first request of a page it reads the sub-site
 * id from session and puts that sub-site's name, domain, URL and logo into public fields. A
 * drop-down is filled with all sub-sites. Choosing one sends the browser to it.
 */
namespace DranoVio.C_Controls
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	/// <summary>
	///		Header_Room 的摘要说明。
	/// </summary>
	public class Header_Video_Room : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DropDownList ddl_WebList;

		/// <summary>
		/// 网站名称
		/// </summary>
		public string pub_WebName;
	
		/// <summary>
		/// 网站域名
		/// </summary>
		public string pub_WebDomain;
	
		/// <summary>
		/// 网站Url
		/// </summary>
		public string pub_WebUrl;
	
		/// <summary>
		/// 分站ID
		/// </summary>
		public string pub_Subid;
	
		/// <summary>
		/// 网站LOGO
		/// </summary>
		public string pub_LogoUrl;

		//公用系统类
		protected DranoVio.Components.Systems sysTools = new DranoVio.Components.Systems();

		private void Page_Load(object sender, System.EventArgs e)
		{  
			//载入参数
			if(!this.Page.IsPostBack)
			{
				// Only the first request loads; postbacks keep the public fields null and do not
				// add list items again.
				load_Param();
				//取出分站
				load_SubWeb();
			}
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#region 载入参数
		private void load_Param()
		{
			//取分站ID
			if(Session["Subid"] == null) {Response.Redirect("../Index.aspx");return;}
			// Without a Subid in session the user is first sent to the index page, so the id here
			// is set.
			pub_Subid = Session["Subid"].ToString();

			SqlDataReader dr;
			dr = sysTools.System_Parameter_SubHeader(pub_Subid);

			// Only the first row is read; with none the fields keep null.
			if (dr.Read())
			{
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				pub_WebUrl=dr["WebUrl"].ToString();
				pub_LogoUrl=dr["LogoUrl"].ToString();
			}
			dr.Close();
		}
		#endregion

		#region 载入分站
		private void load_SubWeb()
		{
			SqlDataReader dr;
			dr = sysTools.System_Subweb_List();
			while(dr.Read())
			{
				ddl_WebList.Items.Add(new ListItem(dr["cnName"].ToString(),"http://"+dr["DomainName"].ToString()));
			}
			dr.Close();
		}
		#endregion

		protected void WebList_Changed(object sender, System.EventArgs e)
		{
			// Sends the browser to the chosen item's URL value.
			Response.Redirect(ddl_WebList.SelectedValue.ToString());
		}
	}
}
