/*
 * Shows one category's items twenty to a page, beside a category dropdown, a hot list and up to
 * five friend links. The first request stops with the closing text if the site is switched off,
 * then fills the side lists and finally the paged list. Category and page come from the Classid
 * and PageNo parameters, defaulting to 0 and 1. Paging links and the go-to-page button both lead
 * back to this page with those values, so each list is rebuilt on a fresh first load.
 */
namespace DranoVio.Info
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Collections;
		
	/// <summary>
	/// Public 的摘要说明。
	/// </summary>
	public class Public : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Info_List;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
	
		private DranoVio.Components.Publics DataRequest = new DranoVio.Components.Publics();
		private DranoVio.Components.Database DatabaseReader = new DranoVio.Components.Database();
		private DranoVio.Components.InfoDB InfoDatabase = new DranoVio.Components.InfoDB();
		public string pub_WebName;
		public string pub_TypeName;

		public Public()
		{
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first request builds the page, and the button's postback just redirects.
			// SystemInitialize goes first so a closed site ends the response before any list is
			// queried.
			if(!this.Page.IsPostBack)
			{
				SystemInitialize();			
				InfomationBestList();
				InfomationHotList();
				FriendLoadData();
				CommendInfomationPage();
			}
		}

		private void SystemInitialize()
		{
			int i = 0;
			DranoVio.Components.Systems SystemConfig = new DranoVio.Components.Systems();
			System.Data.SqlClient.SqlDataReader dr;
			// Reads the system parameter row for key "0"; a null reader leaves pub_WebName unset
			// and the page carries on.
			dr = SystemConfig.System_Parameter_Title(i.ToString());
			if (dr != null)
			{
				// When the site is off, only the closing text is written; Response.End aborts the
				// request, so no later load step runs.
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

		private void CommendInfomationPage()
		{
			string sql;
			string strClassid = "0";

			// A missing or non-numeric Classid keeps the default "0".
			if (Request.Params["Classid"] != null && DataRequest.IsNumeric(Request.Params["Classid"].ToString())==true) strClassid = DataRequest.ReplaceString(Request.Params["Classid"].ToString());

			sql = "Select TypeName From [bst_Information_Type] Where Mid=" + strClassid.ToString();
			System.Data.SqlClient.SqlDataReader dr;
			dr = DatabaseReader.ReaderRow (sql);
			// The list is built only when the type lookup yields a non-null reader, and that
			// reader is closed after the list has been bound.
			if (dr != null)
			{
				pub_TypeName = dr["TypeName"].ToString();
				CommendInfomationPageList (strClassid);
				dr.Close();								
			}
		}

		/// <summary>
		/// 资讯列表分页
		/// </summary>
		/// <param name="sClassid">类别编号</param>
		private void CommendInfomationPageList (string sClassid)
		{

			string strShow = "0";
			System.Data.DataView myDataView = InfoDatabase.Information_List (sClassid, strShow);	
			PagedDataSource objPage = new PagedDataSource();

			objPage.DataSource = myDataView;			
			objPage.AllowPaging = true;
			objPage.PageSize = 20;
			
			int intCurrentPage = 1;
			string objValue;
			if (Request.Params["PageNo"] != null)
			{
				objValue = DataRequest.ReplaceString(Request.Params["PageNo"].ToString());
				// Any PageNo outside 1..PageCount falls back to page 1. For example, 45 items give
				// 3 pages of 20, so PageNo=3 shows items 41-45 and PageNo=5 shows page 1.
				if (DataRequest.IsNumeric(objValue)==true && Convert.ToInt32(objValue) >= 1 && Convert.ToInt32(objValue) <= objPage.PageCount) intCurrentPage = Convert.ToInt32(objValue);
			}
			objPage.CurrentPageIndex = intCurrentPage-1;
			
			lbl_PageNo.Text = "共" + "<font color=#ff0000>" + myDataView.Count.ToString() + "</font>条 分" + "<font color=#ff0000>" + objPage.PageCount.ToString() + "</font>页 | 当前第" + "<font color=#ff0000>" + intCurrentPage.ToString() + "</font>页";
			txt_PageNo.Text = intCurrentPage.ToString();

			// On the first page, First and Prev get no URL and are greyed; otherwise they target
			// page 1 and the previous page, keeping the category.
			if( !objPage.IsFirstPage ) 
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + sClassid + "&PageNo=1";	
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + sClassid + "&PageNo=" + Convert.ToString(intCurrentPage-1);			
			}
			else			
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}
						
			// Likewise at the end: Next targets the following page and Last targets PageCount.
			if( !objPage.IsLastPage ) 
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + sClassid + "&PageNo=" + Convert.ToString(intCurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + sClassid + "&PageNo=" + objPage.PageCount;
			}
			else			
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}

			lit_Info_List.DataSource = objPage;
			lit_Info_List.DataBind();				
			myDataView.Dispose();
		}
		
		/// <summary>
		/// Builds the URL from the current Classid and the typed number, which is not range-checked
		/// here; a bad value falls back to page 1 after the redirect.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string strClassid;
			string strPageNo;
			
			strClassid = "0";
			if (Request.Params["Classid"] != null && DataRequest.IsNumeric(Request.Params["Classid"].ToString())==true) strClassid = DataRequest.ReplaceString(Request.Params["Classid"].ToString());

			strPageNo = DataRequest.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + strClassid + "&PageNo=" + strPageNo.ToString());	
		}

		private void InfomationBestList()
		{
			string strTid;

			// Dropdown entries are the child types of parent id 1006 in Orderid order, with
			// TypeName shown and Mid as the value.
			strTid = "1006";
			string sql;
			sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + strTid + " Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader dr;
			dr = DatabaseReader.ReaderRows (sql);
			while (dr.Read())
			{
				// Items are appended, so a second call on one page instance would list each type
				// twice; Page_Load calls it only once.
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

		private void FriendLoadData()
		{
			string sql;
			string strClassid = "0";
			// At most five links with Flag=1 and Classid, Style and Subid all 0, ordered by
			// OrderNum; each name is cut by SQL Left to 12 characters.
			sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + strClassid + " Order By OrderNum Asc";
			System.Data.DataView myDataView = DatabaseReader.ReaderDataView (sql);
			lit_Friend.DataSource = myDataView;
			lit_Friend.DataBind();				
			myDataView.Dispose();
		}
	}
}
