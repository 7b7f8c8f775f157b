/*
 * Builds a sub-site page header. On every request, Page_Load resolves pub_Subid from the request
 * parameters, defaulting to "0". On the first request, HeaderInit copies the sub-site's name,
 * domain, URL and logo into public string fields, and WebListInit fills the drop-down with the
 * sub-sites. WebList_Changed writes a script that opens the chosen site in a new window.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using Discuz.Entity;
using Discuz.Config;

namespace DranoVio.c_Controls.Template
{
	public class Header_Info_Employment : System.Web.UI.Page
	{
		#region 定义类
		public string pub_WebName, pub_WebDomain, pub_WebUrl, pub_Subid, pub_LogoUrl;
		protected DropDownList ddl_WebList;
		Publics conObj=new Publics();
		Systems sysObj=new Systems();
		#endregion

		#region 页面初始加载
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// pub_Subid is set before the postback check, so it has a value on postbacks too, even
			// though header data is read only on the first request.
			pub_Subid="0";
			if (Request.Params["Subid"]!=null && conObj.IsNumeric(Request.Params["Subid"].ToString()))
				pub_Subid=conObj.ReplaceString(Request.Params["Subid"].ToString());

			if (!Page.IsPostBack)
			{
				HeaderInit();
				WebListInit();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 读取
		private void HeaderInit()
		{
			SqlDataReader dr=sysObj.System_Parameter_SubHeader(pub_Subid);
			// With no matching row, the four public fields stay null.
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

		#region 读取域名列表
		private void WebListInit()
		{
			SqlDataReader dr=sysObj.System_Subweb_List();
			while(dr.Read())
				ddl_WebList.Items.Add(new ListItem(dr["cnName"].ToString(),"http://"+dr["DomainName"].ToString()));
			dr.Close();
		}
		#endregion

		#region 站点列表
		protected void WebList_Changed(object sender, System.EventArgs e) 
		{
			// The script is written straight into the response, ahead of the rendered page, and
			// opens the selected item's value.
			Response.Write("<script>window.open('" + ddl_WebList.SelectedValue.ToString() + "');</script>");
		}
		#endregion

	}
}
