/*
 * Binds lit_BestJobList once on the first request from PersonDB.Search_Job_BestNew with subid "0".
 * BestJobList_ItemDataBound shortens each row's date to month and day.
 */
using System;
using System.Data;
using DranoVio.Components;

namespace DranoVio.Controls
{
	/// <summary>
	///	Search_Job_BestNew 的摘要说明。
	/// </summary>
	public  class Search_Job_BestNew:System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList lit_BestJobList;
		PersonDB per = new PersonDB();

		public Search_Job_BestNew()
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
			DataView eventDV = per.Search_Job_BestNew(tpl_Subid);

			//执行操作
			lit_BestJobList.DataSource = eventDV;
			lit_BestJobList.DataBind();
			eventDV.Dispose();
		}

		#endregion

		#region 记录绑定及操作页面控制
		protected void BestJobList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==System.Web.UI.WebControls.ListItemType.AlternatingItem || e.Item.ItemType==System.Web.UI.WebControls.ListItemType.Item)
			{
				//Lable控件
				System.Web.UI.WebControls.Label lbl_Createdate=(System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Createdate");

				// Column 3 of each row is read by position and must be a date string that
				// Convert.ToDateTime can parse with the current culture; an empty or DBNull value
				// throws FormatException.
				string createdate=((DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString();
				// The result uses no zero padding. For example, 2023-03-07 14:00 gives "3.7" and
				// 2023-11-25 gives "11.25".
				lbl_Createdate.Text=Convert.ToDateTime(createdate).Month.ToString()+"."+Convert.ToDateTime(createdate).Day.ToString();

			}
		}
		#endregion
	}
}
