using System;

namespace DranoVio.Controls
{
	/// <summary>
	///	Right_Train_Teacher 的摘要说明。
	/// </summary>
	public class Right_Train_Teacher:System.Web.UI.UserControl
	{
		public Right_Train_Teacher()
		{
		}

		/// <summary>
		/// Static panel; the markup supplies all content.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 放置用户代码以初始化页面
			//初始化操作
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
	}
}
