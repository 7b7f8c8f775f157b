/*
 * Checks on first load that the session holds a valid login whose permission string contains
 * "0504", then fills ddl_WorkPlace from bst_System_Place. Only top-level places (Parentid=0) with
 * Pid above 1000 are listed, in Orderid order. Security_Manage runs before WorkPlace_Bind, and a
 * failed check redirects, which ends the request before the list query runs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Train_Search 的摘要说明。
	/// </summary>
	public class Train_Search : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_Property;
	
		private Publics _cls_Publics = new Publics();
		private Offices _cls_Offices = new Offices();
		private Database _cls_Database = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			if (!Page.IsPostBack)
			{
				Security_Manage();
				WorkPlace_Bind();
			}
		}

		private void Security_Manage()
		{
			// All three session values must exist. Valid credentials without "0504" in SuperSet go
			// to the error page, while invalid credentials or a missing value abandon the session
			// and return to login.
			if (Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				String _SuperName = Session["SuperName"].ToString();
				String _SuperCode = Session["SuperCode"].ToString();
				String _SuperSet  = Session["SuperSet"].ToString();
				if (_cls_Offices.Security_Manage_Valid(_SuperName,_SuperCode))
				{
					if (_SuperSet.IndexOf("0504")<0)
						Response.Redirect("Error.aspx?Param=9001");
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

		#region Web 窗体设计器生成的代码

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的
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

		private void WorkPlace_Bind()
		{
			String _Query        = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader _Reader = _cls_Database.ReaderRows(_Query);
			while(_Reader.Read())
			{
				// Each item shows cnPlaceName and keeps Pid as its value, so the selected value is
				// a place id.
				ddl_WorkPlace.Items.Add(new ListItem(_Reader["cnPlaceName"].ToString(),_Reader["Pid"].ToString()));
			}
			_Reader.Close();
		}

	}
}
