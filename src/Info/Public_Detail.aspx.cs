/*
 * Shows one item chosen by the Newid parameter, with the category dropdown, a hot list and a best
 * list beside it. On the first request it stops with the closing text if the site is switched off,
 * then looks up the item's title. A found item has its hit count raised by one and its detail
 * bound. A missing one sends the visitor to the shared error page before any side list is queried.
 */
namespace DranoVio.Info
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
		
	/// <summary>
	/// Public_Detail 的摘要说明。
	/// </summary>
	public class Public_Detail : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_Best;
		protected System.Web.UI.WebControls.DataList lit_Detail;
	
		private DranoVio.Components.Publics DataRequest = new DranoVio.Components.Publics();
		private DranoVio.Components.Database DatabaseReader = new DranoVio.Components.Database();
		private DranoVio.Components.InfoDB InfoDatabase = new DranoVio.Components.InfoDB();
		public string pub_WebName;
		public string pub_Title;

		public Public_Detail()
		{
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Order matters: a closed site or a missing item ends the request before the later
			// steps, and postbacks rebuild nothing.
			if(!this.Page.IsPostBack)
			{
				SystemInitialize();		
				InformationDetail();
				InfomationBestList();
				InfomationHotList();
				InfomationList();
			}
		}

		private void SystemInitialize()
		{
			int i = 0;
			DranoVio.Components.Systems SystemConfig = new DranoVio.Components.Systems();
			System.Data.SqlClient.SqlDataReader dr;
			dr = SystemConfig.System_Parameter_Title(i.ToString());
			if (dr != null)
			{
				if(dr["WebState"].ToString()=="False") 
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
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
		
		///<summary>
		///设计器支持所需的方法 - 不要使用代码编辑器修改
		///此方法的内容。
		///</summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void InformationDetail()
		{
			string strNewid;
			string sql;

			strNewid = "0";
			// A missing or non-numeric Newid keeps the default "0", which is then looked up like
			// any other id.
			if (Request.Params["Newid"] != null && DataRequest.IsNumeric(Request.Params["Newid"].ToString())==true) strNewid = DataRequest.ReplaceString(Request.Params["Newid"].ToString());

			sql = "Select Title From [bst_Information_Base] Where Nid=" + strNewid.ToString();
			System.Data.SqlClient.SqlDataReader dr;
			dr = DatabaseReader.ReaderRow (sql);
			if (dr != null)
			{
				pub_Title = dr["Title"].ToString();

				// Each first load counts as one view, so reloading the page adds another hit.
				sql = "Update [bst_Information_Base] Set Hits=Hits+1 Where Nid=" + strNewid.ToString();
				DatabaseReader.UpdateData (sql);

				InformationFeedBackList (strNewid);

				dr.Close();	
			}
			else	
			{
				// Response.Redirect with one argument ends the request, so the remaining steps in
				// Page_Load do not run.
				Response.Redirect("../Public/Error.aspx?Param=9001&PrevUrl=../Info/Employment.aspx");
				Response.End();
			}
		}

		/// <summary>
		/// 资讯显示
		/// </summary>
		/// <param name="iBase">资讯编号</param>
		private void InformationFeedBackList(string iBase)
		{
			// Binds the detail view for the id whose row InformationDetail has just found.
			System.Data.DataView myDataView = InfoDatabase.Information_Detail (iBase);	
			lit_Detail.DataSource = myDataView;
			lit_Detail.DataBind();				
			myDataView.Dispose();
		}

		private void InfomationBestList()
		{
			string strTid;

			strTid = "1006";
			string sql;
			// Dropdown entries are the child types of parent id 1006 in Orderid order, with
			// TypeName shown and Mid as the value; they are appended, so this runs once per first
			// load.
			sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + strTid + " Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader dr;
			dr = DatabaseReader.ReaderRows (sql);
			while (dr.Read())
			{
				ddl_Classid.Items.Add(new ListItem (dr["TypeName"].ToString(), dr["Mid"].ToString()));
			}
			dr.Close();									 
		}

		private void InfomationHotList()
		{
			string strTid;

			strTid = "1006";

			string strShow = "0";		
			System.Data.DataView myDataView;
			myDataView = InfoDatabase.Information_Hot (strTid, strShow);
			lit_Info_Hot.DataSource = myDataView;
			lit_Info_Hot.DataBind();				
									 
			myDataView.Dispose();
		}

		private void InfomationList()
		{
			string strTid;

			strTid = "1006";

			string strShow = "0";
			System.Data.DataView myDataView;
			// Fills lit_Info_Best from Information_Best for parent id 1006, separate from the
			// dropdown that InfomationBestList fills.
			myDataView = InfoDatabase.Information_Best (strTid, strShow);
	
			lit_Info_Best.DataSource = myDataView;
			lit_Info_Best.DataBind();				
			myDataView.Dispose();
		}
	}
}
