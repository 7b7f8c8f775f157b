/*
 * Code-behind for a page that sends the user to the login page when the session has no Subid. On
 * the first request it checks the session's SuperName and Subid together and fills the workplace
 * drop-down from the place table.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Train_Search:System.Web.UI.Page
	{
		#region 定义控件和变量

		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_Property;

		/// <summary>
		/// Copied from the session on every request, before the first-load work runs.
		/// </summary>
		public String pub_Subid;

		Publics cls_Pub=new Publics();
		Offices cls_Offices=new Offices();
		Database cls_Database=new Database();

		#endregion



		#region 初始事件定义

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect with one argument ends the response, so the ToString below runs
			// only when the key exists.
			if(Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			
			// On postbacks neither the session check nor the list fill runs again.
			if(!Page.IsPostBack)
			{
				Private_SSLogin();
				Private_BindPlaceList();
			}

			
		}

		#region SSLogin

		/// <summary>
		/// Redirects to login unless both session keys are present and System_Subweb_Valid accepts
		/// the pair.
		/// </summary>
		private void Private_SSLogin()
		{
			if(Session["SuperName"]!=null&&Session["Subid"]!=null)
			{
				string SuperName=Session["SuperName"].ToString();
				string Subid=Session["Subid"].ToString();
				if(!cls_Offices.System_Subweb_Valid(SuperName,Subid))
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");					
		}
		#endregion

		#endregion



		#region Private_BindPlaceList

		private void Private_BindPlaceList()
		{
			// Lists only root places (Parentid 0) with Pid above 1000, in Orderid order. Each item
			// shows cnPlaceName and carries Pid as its value, appended after any items declared in
			// markup.
			string SQLString="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr=cls_Database.ReaderRows(SQLString);
			while(dr.Read())
			{
				ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();	

		}



		#endregion

		#region Web Form Designer generated code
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
