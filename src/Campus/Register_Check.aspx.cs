/*
 * Answers an availability check for a campus username or email. The Type parameter chooses which
 * field to check, Value supplies the value, and the page asks whether any account row matches it.
 * The result is shown both in a label and in a script alert that then closes the window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.Campus
{
	public class Register_Check : System.Web.UI.Page
	{
		private Publics dsoPublic=new Publics();
		private Database dsoDatabase=new Database();

		protected System.Web.UI.WebControls.Label lbl_Message;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.IsPostBack)
				Page_InitControl();
		}

		private void Page_InitControl()
		{
			string strQuery;
			string strType="";
			string strValue="";
			// Request.Params looks in the query string, form, cookies and server variables. A
			// missing Value becomes the empty string. A Type other than exactly "username" or
			// "email" writes nothing.
			if(Request.Params["Type"]!=null)
				strType=dsoPublic.ReplaceString(Request.Params["Type"].ToString());
			if(Request.Params["Value"]!=null)
				strValue=dsoPublic.ReplaceString(Request.Params["Value"].ToString());
			else
				strValue="";

			if(strType=="username")
			{
				strQuery="Select Camid From [bst_Campus_Account] Where Username='" + strValue.ToString() + "'";
				// A true result from ReaderFlag is reported as "already taken". The match is on
				// the value after ReplaceString.
				if(dsoDatabase.ReaderFlag(strQuery))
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
			else if(strType=="email")
			{
				strQuery="Select Camid From [bst_Campus_Account] Where Email='" + strValue.ToString() + "'";
				if(dsoDatabase.ReaderFlag(strQuery))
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
	}
}
