/*
 * Answers an availability check for a username or an email, read from the Type and Value request
 * parameters. ReaderFlag returning true means a matching row exists in bst_Campus_Account. Each
 * outcome sets a label and writes a script that alerts the result and closes the window. A missing
 * or unknown Type produces no message.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


namespace DranoVio.c_Campus
{
	public class Register_Check : Page
	{
		protected Label lbl_Message;

		DranoVio.Components.Publics bPublic = new DranoVio.Components.Publics();
		DranoVio.Components.Database bData = new DranoVio.Components.Database();

		
		#region Web 窗体设计器生成的代码

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
				PageLoad_Check();
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void PageLoad_Check()
		{
			string sql;
			string Type = "",Value = "";
			// Type and Value default to "" when absent, and then neither branch below matches.
			if(Request.Params["Type"] != null)
				Type = bPublic.ReplaceString(Request.Params["Type"].ToString());
			if(Request.Params["Value"] != null)
				Value = bPublic.ReplaceString(Request.Params["Value"].ToString());

			if(Type == "username")
			{
				sql = "Select Camid From [bst_Campus_Account] Where Username='" + Value.ToString() + "'";
				if(bData.ReaderFlag(sql))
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
			else if(Type == "email")
			{
				sql = "Select Camid From [bst_Campus_Account] Where Email='" + Value.ToString() + "'";
				if(bData.ReaderFlag(sql))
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


		#endregion



	}
}
