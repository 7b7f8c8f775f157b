/*
 * Checks whether a company account username or email is free. The Type query parameter picks the
 * column of bst_Company_Account and Value is the text to look for. The result appears in
 * lbl_Message and also as a browser alert script that then closes the window.
 */
using System;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	/// <summary>
	/// Register_Check 的摘要说明。
	/// </summary>
	public class Register_Check : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Message;

		private Publics       publics = new Publics();
		private Database      data    = new Database();
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The check runs only on the first request; a postback renders the page with no
			// message.
			if (!Page.IsPostBack)
			{
				Read_Param();
			}
		}
		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 读取参数
		/// </summary>
		private void Read_Param()
		{
			string strSQL;
			// Both parameters default to empty, so a missing or unrecognised Type leaves the label
			// blank and writes no script.
			string pub_Type = "";
			string pub_Value = "";
			if(Request.Params["Type"]!=null)
				pub_Type  = publics.ReplaceString(Request.Params["Type"].ToString());
			if(Request.Params["Value"]!=null)
				pub_Value = publics.ReplaceString(Request.Params["Value"].ToString());

			//检查用户名
			if(pub_Type == "username")
			{
				strSQL = "Select Comid From [bst_Company_Account] Where Username='" + pub_Value.ToString() + "'";
				// A true result from ReaderFlag is taken to mean the username is already in use;
				// false means it is free.
				if(data.ReaderFlag(strSQL)==true)
				{
					lbl_Message.Text = "抱歉！该用户名已被其他用户使用";
					Response.Write("<script>alert('抱歉！该用户名已被其他用户使用');window.close();</script>");
				}
				else 
				{
					lbl_Message.Text = "恭喜！您可以使用该用户名";
					Response.Write("<script>alert('恭喜！您可以使用该用户名');window.close();</script>");
				}
			}
			else if(pub_Type == "email")
			{
				strSQL = "Select Comid From [bst_Company_Account] Where Email='" + pub_Value.ToString() + "'";
				// Same lookup as for the username, against the Email column.
				if(data.ReaderFlag(strSQL)==true)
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
