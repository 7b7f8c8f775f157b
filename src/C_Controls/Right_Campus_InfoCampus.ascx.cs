/*
 * Fills the lit_Campus DataList from InfoDB.Information_BigTypeNew, using the fixed type id 1004
 * and the subid stored in session state. Visitors with no subid in session are redirected to the
 * index page.
 */
namespace DranoVio.C_Controls
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	using DranoVio.Components;

	/// <summary>
	///		Right_Campus_InfoCampus 的摘要说明。
	/// </summary>
	public class Right_Campus_InfoCampus : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList lit_Campus;
		InfoDB infoDB = new InfoDB();
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Binding happens only on the first request, so postbacks do not query the data again.
			if (!this.Page.IsPostBack)
				Campus_Info();
		}

		/// <summary>
		/// 校园资讯分类
		/// </summary>
		private void Campus_Info()
		{
			// 初始化变量
			string varTypeid;
			string varSubid;
			// 取值
			varTypeid = "1004";
            if (Session["Subid"] == null)
            {
                // The one-argument Response.Redirect ends the request, so no list is bound for a
                // visitor without a subid.
                Response.Redirect("../Index.aspx");
            }
            else
            {
                varSubid = Session["Subid"].ToString();
                DataView myDataView;
                myDataView = infoDB.Information_BigTypeNew(varTypeid, varSubid);
                this.lit_Campus.DataSource = myDataView;
                this.lit_Campus.DataBind();
                // The view is disposed once DataBind has built the list items from it.
                myDataView.Dispose();
            }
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
