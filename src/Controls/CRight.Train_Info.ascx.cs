/*
 * Fills lit_Train once per first request from InfoDB.Information_BigTypeNew, using fixed
 * arguments.
 */
using System;
using DranoVio.Components;

namespace DranoVio.Controls
{
	/// <summary>
	///	Right_Train_Info 的摘要说明。
	/// </summary>
	public class Right_Train_Info:System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList lit_Train;
		InfoDB infd = new InfoDB();

		public Right_Train_Info()
		{
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//初始化操作
			if(!this.Page.IsPostBack)
			{
				BindList();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(System.EventArgs e)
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

		#region List
		void BindList()
		{
			//初始化操作
			//实例化操作
			string tpl_Tid = "0";
			// Both arguments are constants; they are passed as the subid "1003" and the type id
			// "0" and take nothing from the request or session.
			string tpl_Subid = "1003";

			//得到查询语句及参数
			System.Data.DataView eventDV=infd.Information_BigTypeNew(tpl_Subid,tpl_Tid);

			//执行操作
			lit_Train.DataSource = eventDV;
			lit_Train.DataBind();
			// The list items are already built by DataBind, so releasing the view here does not
			// empty the list.
			eventDV.Dispose();
		}
		#endregion
	}
}
