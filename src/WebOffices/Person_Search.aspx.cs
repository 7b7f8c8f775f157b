/*
 * Back-office search form page that, on a first request, checks the administrator session for
 * permission code "0305" and fills the work-place and degree drop-downs from lookup tables. Each
 * list item shows the Chinese name and uses the table's id as its value.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.WebOffices
{
	public class Person_Search : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace, ddl_Sex, ddl_Degree;

		DranoVio.Components.Publics bsp = new DranoVio.Components.Publics();
		DranoVio.Components.Offices bso = new DranoVio.Components.Offices();
		DranoVio.Components.Database bsd = new DranoVio.Components.Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				//判断用户是否登录
				Security_Check(); 

				//显示自定义的城市名称
				Show_Place();
				Show_Degree();
			}
		}

		/// <summary>
		/// This follows the same pattern as the resume list page's check, but it requires "0305"; a
		/// redirect ends the request before the return.
		/// </summary>
		private bool Security_Check()
		{
			if(Session["SuperName"] != null & Session["SuperCode"] != null & Session["SuperSet"] != null)
			{
				string AdminName = Session["SuperName"].ToString();
				string AdminCode = Session["SuperCode"].ToString();
				string Articleet = Session["SuperSet"].ToString();

				if(bso.Security_Manage_Valid(AdminName,AdminCode))
				{
					//检验权限是否合法
					if(Articleet.IndexOf("0305") < 0)
						Response.Redirect("Error.aspx?Param=9001") ;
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
			return true;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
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

		//显示简历地
		private void Show_Place()
		{
			// Only top-level places with Parentid 0 and Pid above 1000 are listed, in Orderid
			// order; Items.Add appends after any items declared in the markup.
			string strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr = bsd.ReaderRows(strSql);
					
			while(dr.Read())
				ddl_WorkPlace.Items.Add( new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));

			dr.Close();
		}

		//显示学历要求
		private void Show_Degree()
		{
			// Every degree row is listed in Orderid order, with Mid as the submitted value.
			string strSql="Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			SqlDataReader dr = bsd.ReaderRows(strSql);
					
			while(dr.Read())
				ddl_Degree.Items.Add( new ListItem(dr["cnName"].ToString(),dr["Mid"].ToString()));

			dr.Close();
		}
	}
}
