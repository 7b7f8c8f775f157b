/*
 * Fills the two drop-down lists of the company search form for a signed-in administrator. On the
 * first request only, Page_Load checks the session login and then binds the trade list and the
 * work-place list from their tables. Postbacks skip both steps, so the lists keep the items
 * already loaded.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	public class Company_Search : System.Web.UI.Page
    {
		#region 定义变量及控件
		Publics      DTPub = new Publics();
		Offices      DTOff = new Offices();
		Database     DataConn = new Database();

		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_ddl_Property;
		protected System.Web.UI.WebControls.DropDownList ddl_Property;
		protected System.Web.UI.WebControls.DropDownList ddl_Employee;
		#endregion

	    private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				CheckAdminLogin();
				ddl_Trade_Bind();
				ddl_WorkPlace_Bind();
			}
		}

		#region 检查管理员权限
		/// <summary>
		/// Needs all three session values. The name and code are checked by Security_Manage_Valid,
		/// and SuperSet must contain the substring "0204". A failed check abandons the session and
		/// redirects to Login.aspx; a missing "0204" redirects to the error page instead.
		/// </summary>
		private void CheckAdminLogin()
		{
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string strSuperName=Session["SuperName"].ToString();
				string strSuperCode=Session["SuperCode"].ToString();
				string strSuperSet=Session["SuperSet"].ToString();
				if (DTOff.Security_Manage_Valid(strSuperName,strSuperCode) == true)
				{
					if(strSuperSet.IndexOf("0204")<0) Response.Redirect("Error.aspx?Param=9001");
				}
                else
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
            else
			{
					Session.Abandon();
					Response.Redirect("Login.aspx");
			}
		}
		#endregion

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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 工作地点下拉列表
		private void ddl_WorkPlace_Bind()
		{
			string strSql;

			// Takes only top-level places (Parentid=0) with Pid above 1000, in Orderid order. Each
			// one shows cnPlaceName and posts Pid as its value.
			strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            SqlDataReader sdr = DataConn.ReaderRows(strSql);
            while (sdr.Read())
			{
				// Items.Add appends, so any items already in the list stay ahead of the bound
				// places.
				ddl_WorkPlace.Items.Add(new ListItem(sdr["cnPlaceName"].ToString(),sdr["Pid"].ToString()));
			}
			sdr.Close();
		}
		#endregion

		#region 行业性质下拉列表
		private void ddl_Trade_Bind()
		{
			string strSql;

			// Every trade row is listed in Orderid order. Each shows cnName and posts TID as its
			// value.
			strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
            SqlDataReader sdr = DataConn.ReaderRows(strSql);
            while (sdr.Read())
			{
				ddl_Trade.Items.Add(new ListItem(sdr["cnName"].ToString(),sdr["TID"].ToString()));
			}
			sdr.Close();
		}
		#endregion
	}
}
