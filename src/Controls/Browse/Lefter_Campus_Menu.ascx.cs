/*
 * On the first request, publishes the Camid request value in pub_Camid when it is present and
 * passes the IsNumeric check, after running it through ReplaceString; otherwise pub_Camid is set
 * to 0.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Controls.Browse
{
#region Lefter导航文件左..时间同程网站道德委员会..
	/// <summary>
	///	Lefter_Campus_Menu.ascx 的摘要说明。
	/// </summary>
	public class Lefter_Campus_Menu : System.Web.UI.UserControl
	{
		public string pub_Camid;
		Publics p = new Publics();
	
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
				string campus = "0";
				// Request.Params looks in the query string, form, cookies and server variables, so
				// Camid may come from any of them.
				if (Request.Params["Camid"]!=null && p.IsNumeric(Request.Params["Camid"].ToString()))
				{
					campus = p.ReplaceString(Request.Params["Camid"].ToString());
				}
				// Fields do not survive between requests, so on a postback pub_Camid stays null.
				pub_Camid = campus;
			}
		}
	}
#endregion

}
