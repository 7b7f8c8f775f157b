/*
 * Fills the search form for company records in the back office. Every load requires a session
 * sub-site id. On first load only, it runs the admin/sub-site check, then fills the trade and
 * top-level work place dropdowns from their lookup tables.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Company_Search 的摘要说明。
	/// </summary>
	public class Company_Search : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_ddl_Property;
		protected System.Web.UI.WebControls.DropDownList ddl_Property;
		protected System.Web.UI.WebControls.DropDownList ddl_Employee;
		public string pub_Subid;

		Publics dll	= new Publics();
		Offices doff = new Offices();
		Database data = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 获取子站ID
			if(Session["Subid"]==null){
				Response.Redirect("Login.aspx");
			}
			pub_Subid = Session["Subid"].ToString();
			// On postback, view state keeps the dropdown items, so they are not bound again and do
			// not duplicate.
			if(!Page.IsPostBack){
				//数据效验
				CheckData();
				//行业类别
				Search_Trade();
				//工作地点
				Search_WorkPlace();
			}
		}

		private void CheckData()
		{
			if (Session["SuperName"]!=null&&Session["Subid"]!=null)
			{
				string SuperName	= Session["SuperName"].ToString();
				string Subid		= Session["Subid"].ToString();
				if(doff.System_Subweb_Valid(SuperName,Subid)==false){
					Response.Redirect("Login.aspx");
				}
			}else{
				Response.Redirect("Login.aspx");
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

		/// <summary>
		/// Lists only top-level places, those with Parentid 0 and Pid above 1000, in Orderid order.
		/// The value of each item is the Pid.
		/// </summary>
		private void Search_WorkPlace(){
			//获取一级目录地点
			string sqlStr			= "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr_WorkPlaceParent	= data.ReaderRows(sqlStr);
			while(dr_WorkPlaceParent.Read()){
				ddl_WorkPlace.Items.Add(new ListItem(dr_WorkPlaceParent["cnPlaceName"].ToString(),dr_WorkPlaceParent["Pid"].ToString()));
			}
			dr_WorkPlaceParent.Close();
		}
		
		/// <summary>
		/// Lists every trade in Orderid order, with the TID as each item's value.
		/// </summary>
		private void Search_Trade(){
			//初始化列表
			string sqlStr		= "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr	= data.ReaderRows(sqlStr);
			while(dr.Read()){
				ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			}
			dr.Close();
		}
	
	}
}
