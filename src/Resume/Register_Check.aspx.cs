/*
 * Answers whether a user name or email is already in bst_Person_Account, taking the field type and
 * value from request parameters on first load. It writes the answer both to a label and as a
 * script alert that then closes the browser window.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;


namespace DranoVio.Resume
{
	/// <summary>
	///		Register_Check 的摘要说明。
	/// </summary>
	public class Register_Check : System.Web.UI.Page
	{
		Publics publics=new Publics();
		Database db=new Database();

		protected System.Web.UI.WebControls.Label lbl_Message;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
				Method();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Method()
		{
			//定义数据
			string FieldType="";
			string FieldValue="";

			// Request.Params searches query string, form, cookies and server variables; a missing
			// parameter stays empty.
			if(Request.Params["Type"] != null)
				FieldType=publics.ReplaceString(Request.Params["Type"].ToString());

			if(Request.Params["Value"] != null)
				FieldValue=publics.ReplaceString(Request.Params["Value"].ToString());

			//字段验证
			string SQL_Statement;
			// Types other than "username" and "email" produce no output.
			if(FieldType=="username")
			{
				SQL_Statement="Select Perid From [bst_Person_Account] Where Username='" + FieldValue.ToString() + "'";
				if(db.ReaderFlag(SQL_Statement)==true)
				{
					lbl_Message.Text="抱歉！该用户名已被其他用户使用";
					Response.Write("<script>alert('抱歉！该用户名已被其他用户使用');window.close();</script>");
				}
				else
				{
					lbl_Message.Text="恭喜！您可以使用该用户名";
					Response.Write("<script>alert('恭喜！您可以使用该用户名');window.close();</script>");
				}
			}
			else if(FieldType=="email")
			{
				SQL_Statement="Select Perid From [bst_Person_Account] Where Email='" + FieldValue.ToString() + "'";
				if(db.ReaderFlag(SQL_Statement)==true)
				{
					lbl_Message.Text="抱歉！该邮箱地址已被其他用户使用";
					Response.Write("<script>alert('抱歉！该邮箱地址已被其他用户使用');window.close();</script>");
				}
				else
				{
					lbl_Message.Text="恭喜！您可以使用该邮箱地址";
					Response.Write("<script>alert('恭喜！您可以使用该邮箱地址');window.close();</script>");
				}
			}
		}
	}
}
