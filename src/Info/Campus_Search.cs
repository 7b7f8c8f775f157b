/*
 * Renders a search results page for items under category 1004, with side panels for that
 * category's hot items and up to five friend links. On a first, non-postback request, Page_Load
 * runs Sys_Config, which may end the response, and then fills the drop-down, hot list, friend list
 * and paged results in that order. Classid, Key and PageNo are read from request parameters each
 * time, so paging links and the Go button change pages by redirecting here with a rebuilt query
 * string.
 */
namespace DranoVio.Info {
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using DranoVio.Components;
	
	/// <summary>
	/// Campus_Search 校园资讯搜索
	/// </summary>
	public class Campus_Search : System.Web.UI.Page {
		public string pub_WebName;
		public string pub_TypeName;
		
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
		
		Publics dz = new Publics();
		InfoDB inf = new InfoDB();
		Database db = new Database();
		
		private void Page_Load(object sender, System.EventArgs e) {
			// Postbacks skip every load step, so lists are filled only on a fresh request; the Go
			// button's handler redirects, which triggers that fresh load.
			if (Page.IsPostBack == false) {
				Sys_Config();
				Sys_Info_TypeList();
				Lit_Info_Hot();
				Lit_Friend();
				Lit_Info_List();
			}
		}
		private void Sys_Config() {
			int id = 0;
			Systems sys = new Systems();
			SqlDataReader dr = sys.System_Parameter_Title(id.ToString());
			if (dr != null){
				// The column is compared as text, so only the exact string "False" closes the
				// site; Response.End then stops the request, so the CloseInfo text is the whole
				// response and no list is bound.
				if (dr["WebState"].ToString() == "False") {
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}
		
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		#region 分站_校园嘉园搜索
		
		/// <summary>
		/// Asks Information_Search for all matching rows, then pages them in memory with
		/// PagedDataSource, so only the current page is bound while the label reports the full
		/// match count.
		/// </summary>
		private void Lit_Info_List() {
			//查询参数设置
			string id = "0";
			string inclassid = "1004";//搜索频道编号:校园资讯
			string classid = "0";
			// Classid replaces its default "0" only if it passes IsNumeric, while Key has no
			// numeric check and only goes through ReplaceString.
			string key = "";
			//取得搜索变量参数集合
			if (Request.Params["Classid"] != null) if (dz.IsNumeric(Request.Params["Classid"].ToString())) classid = dz.ReplaceString(Request.Params["Classid"].ToString()); 
			if (Request.Params["Key"] != null) key = dz.ReplaceString(Request.Params["Key"].ToString());
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_Search(inclassid,classid,key,id);
			//分页参数设置
			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource=dt;
			objPds.AllowPaging = true;
			// Twenty rows per page: 45 matches give PageCount 3, with rows 41 to 45 on page 3.
			objPds.PageSize = 20;
			//分页处理开始
			int PageNo = 1;//默认页码
			if (Request.Params["PageNo"] != null){
				string PageNoStr = dz.ReplaceString(Request.Params["PageNo"].ToString());
				// A requested page is used only if numeric and between 1 and PageCount; anything
				// else, such as PageNo=5 with 3 pages, falls back to page 1.
				if (dz.IsNumeric(PageNoStr) && Convert.ToInt32(PageNoStr) >= 1 && Convert.ToInt32(PageNoStr) <= objPds.PageCount) PageNo = Convert.ToInt32(PageNoStr);
			}
			objPds.CurrentPageIndex = PageNo - 1;//当前页面的索引值=文本框值-1
			// The total is dt.Count, every match rather than the current page; 45 matches viewed
			// on page 2 read 共45条 分3页 | 当前第2页.
			lbl_PageNo.Text = "共<font color=#ff0000>"+ dt.Count.ToString() +"</font>条 分<font color=#ff0000>"+ objPds.PageCount.ToString() +"</font>页 | 当前第<font color=#ff0000>"+ PageNo.ToString() +"</font>页";
			txt_PageNo.Text = PageNo.ToString();
			// On the first page, First and Prev are only grayed and get no NavigateUrl; on page 2,
			// for example, Prev points to PageNo=1.
			if (!objPds.IsFirstPage) {
				// Links carry Classid and Key so the next request reruns the same search; Key goes
				// in as cleaned by ReplaceString and URL-encoded.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + classid + "&Key=" + Server.UrlEncode(key) + "&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + classid + "&Key=" + Server.UrlEncode(key) + "&PageNo=" + Convert.ToString(PageNo-1);
			}else{ 
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}
			// Mirrors the check above for the end: on page 2 of 3, Next and Last both point to
			// PageNo=3, and on the last page they are grayed without a URL.
			if (!objPds.IsLastPage){
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + classid + "&Key=" + Server.UrlEncode(key) + "&PageNo=" + Convert.ToString(PageNo+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + classid + "&Key=" + Server.UrlEncode(key) + "&PageNo=" + objPds.PageCount.ToString();
			}else{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}
			//装入分页后的数据集合
			lit_Info_List.DataSource = objPds;
			lit_Info_List.DataBind();
			dt.Dispose();
		}
		
		//分页处理===========================
		protected void btn_GoPage_Click(object sender, System.EventArgs e) {
			string PageNo;
			//查询参数设置
			string classid = "0";
			string key = "";
			//取得搜索变量参数集合
			if (Request.Params["Classid"] != null) if (dz.IsNumeric(Request.Params["Classid"].ToString())) classid = dz.ReplaceString(Request.Params["Classid"].ToString()); 
			if (Request.Params["Key"] != null) key = dz.ReplaceString(Request.Params["Key"].ToString());
			//构造新的URL
			PageNo = dz.ReplaceString(txt_PageNo.Text.ToString());
			// The typed page text is not range-checked here; Lit_Info_List on the redirected
			// request turns an invalid value into page 1. Classid and Key come from
			// Request.Params, which still holds the current query string on the postback, so the
			// search carries over.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + classid + "&Key=" + Server.UrlEncode(key) + "&PageNo=" + PageNo.ToString());
		}
		
		/// <summary>
		/// Appends one drop-down item per child type of parent 1004 in Orderid order, TypeName as
		/// text and Mid as value; because items are appended, this must run once per load.
		/// </summary>
		private void Sys_Info_TypeList() {
			//查询参数设置
			string inclassid = "1004";//搜索频道编号:校园资讯
			string sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + inclassid + " Order By Orderid Asc";
			SqlDataReader dr = db.ReaderRows(sql);
			while (dr.Read()) ddl_Classid.Items.Add(new ListItem(dr["TypeName"].ToString(),dr["Mid"].ToString()));
			dr.Close();
		}
		
		private void Lit_Info_Hot() {
			//查询参数设置
			string id = "0";
			string inclassid = "1004";//搜索频道编号:校园资讯
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_Hot(inclassid,id);
			//规定数据记录源
			lit_Info_Hot.DataSource = dt;
			lit_Info_Hot.DataBind();
			dt.Dispose();
		}
		
		private void Lit_Friend() {
			//查询参数设置
			string id = "0";
			// At most five links, ordered by OrderNum, with names cut to 12 characters by SQL Left
			// and only rows that match the fixed Flag, Classid, Style and Subid=0 filters.
			string sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + id + " Order By OrderNum Asc";
			DataView dt = db.ReaderDataView(sql);
			//规定数据记录源
			this.lit_Friend.DataSource = dt;
			this.lit_Friend.DataBind();
			dt.Dispose();
		}
		#endregion
		
	}
}
