/*
 * Search form page that checks the session login and fills a work-place list with top-level places
 * from the place table. Both the user check and the list fill happen only on the first,
 * non-postback load.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Campus_Search : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_Property;

		public string pub_Subid;

		private Publics mypub = new Publics();
		private Offices myoff = new Offices();
		private Database data = new Database();

		private void Page_Load(object sender, EventArgs e)
		{
			if (Session["Subid"] == null) {Response.Redirect("Login.aspx");}
			pub_Subid = Session["Subid"].ToString();
			// Unlike the other office pages, Valid_User runs only on the first load and not on
			// postbacks.
			if (!Page.IsPostBack)
			{
				Valid_User();
				WorkPlace_Read();
			}
		}

		private void Valid_User()
		{
			if (Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string Username = Session["SuperName"].ToString();
				string Subid = Session["Subid"].ToString();
				if (myoff.System_Subweb_Valid(Username,Subid) == false) {Response.Redirect("Login.aspx");}
			}
			else 
			{Response.Redirect("Login.aspx");}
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

		//工作地点
		private void WorkPlace_Read()
		{
			// Parentid=0 keeps top-level places, Pid>1000 narrows that set further, and Orderid
			// sets the display order.
			string sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr = data.ReaderRows(sql);
			while (dr.Read())
			{
				ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();
		}
	}
}
