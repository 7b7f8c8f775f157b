/*
 * Handles sign-in for sub-site supervisors. On the first request it reads the site name and domain
 * and fills the sub-site dropdown. On submit it checks the typed code against the "CheckCode"
 * cookie, MD5-hashes the password and looks up a matching row in bst_System_Subweb for the chosen
 * Webid. If that row's Flag is "1", it stores the user in session and redirects to Index.aspx;
 * otherwise a script alert sends the browser back.
 */
namespace DranoVio.c_WOffices
{
	using System;
	using System.Web; 
	using System.Web.Security;
	using System.Web.UI; 
	using System.Web.UI.WebControls; 
	using System.Web.UI.WebControls.WebParts;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components ;
	using Discuz.Common		         	;
	using FreeTextBoxControls;
	using Discuz.Forum;
	using Discuz.Config;
	using Discuz.Entity;
	using System.Data.SqlClient;

	/// <summary>
	/// Login 的摘要说明。
	/// </summary>
	public class Login : System.Web.UI.Page
	{
		public string pub_WebName;			//网站名称
		public string pub_WebDomain;		//网站域名
		Publics		bsp=new Publics();
		Offices		bso=new Offices();
		Database	bsd=new Database();
		Systems		bss=new Systems();

		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.TextBox txt_CheckCode;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CheclCode;
		protected System.Web.UI.WebControls.ImageButton ibn_Login;
		protected System.Web.UI.WebControls.ValidationSummary vas_Login;
		protected System.Web.UI.WebControls.DropDownList ddl_WebList;

		#region 页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs only on the first request, so the login click postback does not reload the
			// title or add the dropdown items again.
			if(!this.Page.IsPostBack == true)
			{Web_System_Title();		//获取URL系统参数
				System_Subweb_Data();	//系统分站名称读取
			}
		}

		#region 功能函数
		private void Web_System_Title()
		{
			int  FromID=0;
			Systems bss=new Systems();
			// FromID is always 0, so the title lookup receives the string "0".
			SqlDataReader myDataReader=bss.System_Parameter_Title(FromID.ToString());
			// When no reader comes back, pub_WebName and pub_WebDomain stay null.
			if(myDataReader!=null)
			{
				this.pub_WebName	=myDataReader["WebName"].ToString();
				this.pub_WebDomain	=myDataReader["WebDomain"].ToString();
				myDataReader.Close();
			}
		}
			
		#endregion
		#endregion

		#region Web Form 设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 Web 窗体设计器所必需的。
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

		#region 系统分站名称读取
		private void System_Subweb_Data()
		{
			SqlDataReader myDataReader=bss.System_Subweb_List();
			while(myDataReader.Read())
			{ddl_WebList.Items.Add(new ListItem(myDataReader["cnName"].ToString(),myDataReader["Webid"].ToString()));}
			myDataReader.Close();
		}
		#endregion

		#region 页面事件
		protected void WebList_Changed (object sender, System.EventArgs e)
		{
			// For example, choosing the item whose Webid is 5 redirects to
			// ../Index_City.aspx?City=5.
			Response.Redirect("../Index_City.aspx?City="+ddl_WebList.SelectedValue.ToString());
		}

		protected void ibn_Login_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string Username		=bsp.ReplaceString(txt_Username.Text.ToString());
			string Password		=bsp.ReplaceString(txt_Password.Text.ToString());
			string WebList		=bsp.ReplaceString(ddl_WebList.SelectedValue.ToString());
			string CheckCode	=bsp.ReplaceString(txt_CheckCode.Text.ToString());
			// Hashing comes after ReplaceString, so the stored hash must be the uppercase hex MD5
			// of the processed text, not the raw input.
			Password			=FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(),"MD5");
			// Any selection that fails IsNumeric falls back to "0" before it is placed unquoted in
			// the query.
			if(!bsp.IsNumeric(WebList)) {WebList="0";}

			// A missing cookie fails the same way as a mismatch, and the comparison is exact and
			// case-sensitive.
			if(Request.Cookies["CheckCode"]==null || CheckCode!=Request.Cookies["CheckCode"].Value.ToString())
			{Response.Write("<script>alert('登录失败！验证码不正确');history.back(-1);</script>");}
			else
			{
				// Single quotes in the name are doubled to fit inside the SQL literal.
				string strSQL="Select Webid,SupperName,Password,Flag From [bst_System_Subweb] Where SupperName='"+Username.Replace("'","''")+"' And Password='"+Password+"' And Webid="+WebList;
				SqlDataReader MyDataReader=bsd.ReaderRows(strSQL);
				if(MyDataReader.Read())
				{
					// Only a Flag of "1" logs the user in; any other value shows the blocked-site
					// message.
					if(MyDataReader["Flag"].ToString()=="1"){Session["SuperName"]=Username;	//SuperName登陆姓名
												Session["Subid"]	=WebList;	//读取WebID
						MyDataReader.Close();
						Response.Redirect("Index.aspx");}
					else {MyDataReader.Close();Response.Write("<script>alert('登录失败！该分站已被屏蔽...');history.back(-1);</script>");return;}
				}else
				{MyDataReader.Close();Response.Write("<script>alert('登录失败！用户名或密码错误...');history.back(-1);</script>");return;}
				MyDataReader.Close();
			}

		}
		#endregion
	}
}
