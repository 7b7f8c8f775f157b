/*
 * Binds a job list for the sub-site whose Subid is held in session. On the first request,
 * HotJobListInit reads a DataView from PersonDB.Search_Job_HotNew with that Subid and binds it to
 * the DataList. Without a Subid in session, the visitor is sent to the index page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.C_Controls
{
	/// <summary>
	///		Right 的摘要说明。
	/// </summary>
	public class Search_Job_HotNew : System.Web.UI.UserControl
	{
		protected DataList lit_HotJobList;

		#region 定义类
		PersonDB personObj = new PersonDB();
		#endregion

		#region 页面初始加载
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// The list is bound on the first request only, not on postbacks.
			if (!Page.IsPostBack)
				HotJobListInit();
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

		#region 读取最新最热职位
		private void HotJobListInit()
		{
			// Response.Redirect ends the response by default, so only the else branch reaches the
			// database.
			if (Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				string subid=Session["Subid"].ToString();

				DataView hotjobdv=personObj.Search_Job_HotNew(subid);
				lit_HotJobList.DataSource=hotjobdv;
				lit_HotJobList.DataBind();
				// The view is disposed after DataBind has built the items from it.
				hotjobdv.Dispose();
			}
		}
		#endregion
	}
}
