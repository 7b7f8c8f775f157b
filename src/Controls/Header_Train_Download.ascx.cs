using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.Controls
{
	/// <summary>
	///		Header_Train_Download 的摘要说明。
	/// </summary>
	public class Header_Train_Download : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DropDownList ddl_WebList;
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_WebUrl;

		Systems sys = new DranoVio.Components.Systems();
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!Page.IsPostBack)
			{
				// This runs only on the first request. On postbacks the three public fields stay
				// null, and the list keeps whatever view state restores.
				get_SubwebParamter_Infomation();
				Bind_SubwebList_DropDownList();
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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

		private void get_SubwebParamter_Infomation()
		{
			int sys_Id=0;
		
			SqlDataReader sdr=sys.System_Paramter_Header(sys_Id.ToString());

			if(sdr!=null)
			{
				pub_WebName=sdr["WebName"].ToString();
				pub_WebDomain=sdr["WebDomain"].ToString();
				pub_WebUrl=sdr["WebUrl"].ToString();
				
				sdr.Close();
			}
		}

		private void Bind_SubwebList_DropDownList()
		{
			
			SqlDataReader sdr=sys.System_Subweb_List();

			while(sdr.Read())
			{
				ddl_WebList.Items.Add(new ListItem(sdr["cnName"].ToString(),"http://"+sdr["DomainName"].ToString()));
			}
			sdr.Close();
		}

		protected void WebList_Changed(object sender,System.EventArgs e)
		{
			Response.Redirect(ddl_WebList.SelectedValue.ToString());
		}
	}
}
