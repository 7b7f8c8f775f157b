/*
 * Answers a username or email availability check. On a first load it reads Type and Value from the
 * request and looks for a matching row in bst_Company_Account. It then sets a label and writes a
 * script that shows the result in an alert and closes the window. Any Type other than "username"
 * or "email" adds no message.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Register_Check 的摘要说明。
	/// </summary>
	public class Register_Check : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Message;

		Publics bll_Pub = new Publics();							//前台公共方法类
		Database bll_Fun = new Database();							//数据类

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
			{
				Register_FormCheck();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//验证检查
		private void Register_FormCheck()
		{
			string Sql;
			//返回值
			string Type = "";			//类型
			
			string Value = "";			//检查用户名及EMAIL

			// Missing parameters stay empty, and both values are cleaned with ReplaceString before
			// the lookup.
			if (Request.Params["Type"] != null)	Type = bll_Pub.ReplaceString(Request.Params["Type"].ToString());
			if (Request.Params["Value"] != null)	Value = bll_Pub.ReplaceString(Request.Params["Value"].ToString());
			

			//检查用户名是否存在
			if (Type == "username")
			{
				// Single quotes are doubled for the SQL literal, and a true result from ReaderFlag
				// is treated as the name being taken.
				Sql = "Select Comid From [bst_Company_Account] Where Username='" + Value.ToString().Replace("'", "''") + "'";
				if (bll_Fun.ReaderFlag(Sql))
				{
					lbl_Message.Text = "抱歉！该用户名已被其他用户使用";
					Response.Write("<script>alert('抱歉！该用户名已被其他用户使用');window.close();</script>");
				}
				else
				{
					lbl_Message.Text = "恭喜！您可以使用该用户名";
					Response.Write("<script>alert('恭喜！您可以使用该用户名');window.close();</script>");
				}
				//检查EMAIL是否存在
			}
			else if (Type == "email")
			{
				Sql = "Select Comid From [bst_Company_Account] Where Email='" + Value.ToString().Replace("'", "''") + "'";
				if (bll_Fun.ReaderFlag(Sql))
				{
					lbl_Message.Text = "抱歉！该邮箱地址已被其他用户使用";
					Response.Write("<script>alert('抱歉！该邮箱地址已被其他用户使用');window.close();</script>");
				}
				else
				{
					lbl_Message.Text = "恭喜！您可以使用该邮箱地址";
					Response.Write("<script>alert('恭喜！您可以使用该邮箱地址');window.close();</script>");
				}
			}
		}	
	}
}
