/*
 * Answers whether a username or email address is already in use, for a page opened with Type and
 * Value parameters. It looks the value up in the account table and puts the answer both in a label
 * and in an alert script that closes the window. A Type other than "username" or "email" produces
 * no message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Resume
{
	/// <summary>
	/// 检测用户名或邮箱地址是否已被使用
	/// </summary>
	public class Register_Check : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Message;

		//公共类
		private DranoVio.Components.Publics cls_Publics=new DranoVio.Components.Publics();
		//数据访问类
		private DranoVio.Components.Database		data_Provider=new DranoVio.Components.Database();				//数据提供者

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Page.IsPostBack==false)
			{
				this.Check();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// 设计器支持所需的方法
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 验证用户
		//验证用户
		private void Check()
		{
			string strSql;
			string getType="",getValue="";

			// Request.Params searches the query string, form, cookies and server variables, so
			// either GET or POST supplies the values.
			if(Request.Params["Type"]!=null){getType=cls_Publics.ReplaceString(Request.Params["Type"].ToString());}
			if(Request.Params["Value"]!=null){getValue=cls_Publics.ReplaceString(Request.Params["Value"].ToString());}

			//获取验证数据
			if (getType=="username")
			{
				strSql="Select Perid From [bst_Person_Account] Where Username='"+getValue.ToString().Replace("'","''")+"'";
				// A true result from ReaderFlag is reported as taken, and false is reported as
				// available.
				if (data_Provider.ReaderFlag(strSql)==true)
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
			else if (getType=="email")
			{
				strSql="Select Perid From [bst_Person_Account] Where Email='"+getValue.ToString().Replace("'","''")+"'";
				if (data_Provider.ReaderFlag(strSql)==true)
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
		#endregion
	}
}
