/*
 * Header control that, on the first request only, reads the site name, domain and URL into public
 * fields and fills the region drop-down with one entry per sub-site. Each entry shows cnName and
 * uses DomainName with the http scheme in front as its value. Selecting another entry redirects
 * the browser straight to that sub-site.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;


namespace DranoVio.Controls
{
#region Header导航文件头..区域型网站findjobs..
	/// <summary>
	/// Header_Campus_JobSearch.ascx 的摘要说明。
	/// </summary>
	public class Header_Campus_JobSearch : System.Web.UI.UserControl
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_WebUrl;
		protected System.Web.UI.WebControls.DropDownList ddl_WebList; //区域网站选择列表
		Systems se = new Systems();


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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.Page.IsPostBack)
			{
				//取得系统参数配置
				GetSystemTitle();
				//获取全国区域站列表
				GetWebList();
			}
		}


		//取得系统参数配置
		private void GetSystemTitle()
		{
			int flag = 0;
			// When this reader is null, all three fields remain null. It is indexed without a Read
			// call, so it must come back already on its row.
			System.Data.SqlClient.SqlDataReader dr = se.System_Paramter_Header(flag.ToString());
			if (dr!=null)
			{
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				pub_WebUrl = dr["WebUrl"].ToString();
				dr.Close();
			}
		}

		//获取全国区域站
		private void GetWebList()
		{
			System.Data.SqlClient.SqlDataReader dr = se.System_Subweb_List();
			// Running only on the first request keeps postbacks from adding the sites to the list
			// again.
			while (dr.Read())
			{
				ddl_WebList.Items.Add(new ListItem(dr["cnName"].ToString(),"http://" +dr["DomainName"].ToString()));
			}
			dr.Close();
		}
		

		//区域网站选择列表项改变
		protected void WebList_Changed(Object sender, EventArgs e)
		{
			// The value is a complete address, so the browser is sent directly to the chosen
			// sub-site.
			Response.Redirect(ddl_WebList.SelectedValue.ToString());
		}
		
	}
#endregion
}
