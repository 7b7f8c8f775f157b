/*
 * Shows the signed-in personal user's account details. On the first GET it redirects to the login
 * page when either session key, Perid or perUsername, is missing. It then checks the site
 * parameters and binds the rows that Person_Account_Read returns for that Perid to lit_Account.
 * Account_ItemDataBound appends the member status text to each bound item.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;

using DranoVio.Components;


namespace DranoVio.Person
{	
	/// <summary>
	/// 个人用户资料页。
	/// </summary>
	public class Per_Account : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList lit_Account;
		public string pub_WebName;
		//类库
		Publics pub					= new Publics();
		PersonDB pdb				= new PersonDB();
	
		private void Page_Load(object sender, System.EventArgs e)
		{			
			if (!Page.IsPostBack)
			{
				//检测登陆
				Page_CheckLogin();
				//调用函数
				Page_BBS();
				//绑定个人详细资料
				Account_View();
			}
		}		

		//函数：绑定-个人详细资料
		private void Account_View()
		{
			// Repeats the login check with the current file path as Prevurl. Response.Redirect
			// ends the request, so Session["Perid"] is read only when it is set.
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			//获取ID
			string Perid				= Session["Perid"].ToString();
			DataView pv					= new DataView();
			//调用账户信息，带两表字段关联
			pv							= pdb.Person_Account_Read(Perid);
			lit_Account.DataSource		= pv;
			lit_Account.DataBind();
		}

		protected void Account_ItemDataBound(object sender, DataListItemEventArgs e) 
		{
			//ItemType是枚举常量，里表示数据类型
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{
				Label pUserLevel;
				pUserLevel			= ((Label)e.Item.FindControl("lbl_UserLevel"));
				// Column 7 of the Person_Account_Read row holds the level. "1" appends 正式会员; any
				// other value, including empty, appends 待审核会员, after whatever text the label
				// already holds.
				string UserLevel	= ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				if (UserLevel == "1")
					pUserLevel.Text = pUserLevel.Text+"<font color=#ff0000>正式会员</font>";
				else
					pUserLevel.Text = pUserLevel.Text+"<font color=#ff0000>待审核会员</font>";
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

		#region 函数：加载前验证
		/// <summary>
		/// 验证页面请求的合法
		/// </summary>
		private void Page_CheckLogin()
		{
			// Prevurl here is the bare page name, which passes the login page's relative-URL
			// check.
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=Per_Account.aspx");		
		}
		#endregion 

		#region 函数：获取站点参数，站点关闭时输出关闭信息
		private void Page_BBS()
		{
			Systems dll					= new Systems();
			int rPage					= 0;
			SqlDataReader Rows			= dll.System_Parameter_Title(rPage.ToString());
			if (Rows!=null)
			{
				// A WebState of "False" makes the close message the whole response, and
				// Response.End stops the page before any account data is bound.
				if (Rows["WebState"].ToString()=="False")
				{
					Response.Write(Rows["CloseInfo"].ToString());
					Rows.Close();
					Response.End();
				}
				//seo增加
				pub_WebName					= Rows["WebName"].ToString();

				Rows.Close();
			}
		}			       
		#endregion
	}
}
