/*
 * Fills the footer DataList by binding the DataView that System_Parameter_Footer returns for flag
 * 0. Binding happens on the first request only, and postbacks do not rebind the list here.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;


namespace DranoVio.Controls
{
#region 页脚文件Footer
	/// <summary>
	/// 页脚文件Footer.ascx 的摘要说明。
	/// </summary>
	public class Footer : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList lit_Footer; //网站说明或脚注信息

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

		//列表信息
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.Page.IsPostBack)
			{
				GetFooterList();
			}
		}


		//查询页脚或关于我们列表
		private void GetFooterList()
		{
			int flag = 0;
			Systems db = new Systems();
			System.Data.DataView adr = new System.Data.DataView();
			// Disposing straight after DataBind works because binding has already read every row
			// into the list's items.
			adr = db.System_Parameter_Footer(flag.ToString());

			lit_Footer.DataSource = adr;
			lit_Footer.DataBind();
			adr.Dispose();
		}//End Function
	}
#endregion
}
