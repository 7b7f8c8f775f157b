namespace DranoVio.c_Person
{
	using System;
	using System.Data.SqlClient;

	using System.Text.RegularExpressions;		//导入命名空间
	using System.Drawing;						//导入命名空间
	using System.Globalization;		//导入命名空间
	using System.IO;					//导入命名空间
	using System.Threading;				//导入命名空间

	using DranoVio.Components;

	/// <summary>
	///		BrandCompany 的摘要说明。
	/// </summary>
	public class BrandCompany : System.Web.UI.Page
	{

		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit so Page_Load is attached before the Load
		/// event fires.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
	}
}
