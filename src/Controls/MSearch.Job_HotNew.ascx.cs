/*
 * Binds lit_HotJobList once on the first request from PersonDB.Search_Job_HotNew with subid "0".
 * On postbacks the list is not queried again.
 */
using System;
using System.Data;
using DranoVio.Components;

namespace DranoVio.Controls
{
	/// <summary>
	///	Search_Job_HotNew 的摘要说明。
	/// </summary>
	public class Search_Job_HotNew:System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList lit_HotJobList;
		PersonDB per = new PersonDB();
		public Search_Job_HotNew()
		{
			
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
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
		#region 列表页面控制

		void BindList()
		{
			//初始化操作
			//实例化对象及操作


			//判断参数
			string tpl_Subid = "0";
			

			//得到数据
			DataView eventDV = per.Search_Job_HotNew(tpl_Subid);

			//执行操作
            lit_HotJobList.DataSource = eventDV;
			lit_HotJobList.DataBind();
			// Releasing the view is safe here because DataBind has already created every list
			// item.
			eventDV.Dispose();
		}
		#endregion
	}
}
