/*
 * Shows a paged, filterable list of information records under the fixed parent category 1005 for
 * the site held in the session's Subid, next to a category drop-down, a hot list and up to three
 * friend links. Page_Load sends visitors without a Subid to the index page. On the first request
 * it loads the site settings, which can end the response when the site is closed, and then fills
 * each list. Classid, Key and PageNo come from request parameters, so the pager links and the
 * page-jump handler rebuild a URL carrying all three and reload the page instead of posting back.
 */
using System;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Publics = DranoVio.Components.Publics;
using Systems = DranoVio.Components.Systems;
using InfoDB = DranoVio.Components.InfoDB;
using Database = DranoVio.Components.Database;

namespace DranoVio.c_Info
{
	/// <summary>
	/// Headhunt_Search 的内容：搜索列表
	/// </summary>
	public class Headhunt_Search : System.Web.UI.Page
	{
		#region 变量声明
		/// <summary>
		/// Public so the page markup can read it; set by Parameter_Title, and left null when no
		/// settings reader comes back.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Session Subid as text, assigned on every request before any loader runs.
		/// </summary>
		public string pub_Subid;
		public string pub_TypeName;
		#endregion

		#region 控件声明
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Info_List;

		protected System.Web.UI.WebControls.Label      lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink  hyl_First;
		protected System.Web.UI.WebControls.HyperLink  hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink  hyl_Next;
		protected System.Web.UI.WebControls.HyperLink  hyl_Last;
		protected System.Web.UI.WebControls.TextBox    txt_PageNo;
		protected System.Web.UI.WebControls.Button     btn_GoPage;
		#endregion

		#region 公用类声明
		/// <summary>
		/// Supplies IsNumeric and ReplaceString, which every request value passes through before it
		/// is put into a URL or a query.
		/// </summary>
		Publics UserfulClass = new Publics();
		InfoDB CallInfoDB    = new InfoDB();
		Database CallData    = new Database();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Every loader reads Session["Subid"], so a missing value sends the visitor to the
			// index page before any of them runs.
			if (Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// On postback nothing is rebound; the page-jump handler runs and redirects, and
				// the lists are rebuilt by the request that follows.
				if (!Page.IsPostBack)
				{
					Parameter_Title();
					Class_DropDownList();
					Lit_Info_Hot();
					Info_Search();
					Friend_Link();
				}
			}
		}

		#region 系统参数-获取配置信息
		/// <summary>
		/// Reads the settings row for pub_Subid. When WebState is the string "False", CloseInfo is
		/// written as the whole response and Response.End stops the page, so no list is loaded. The
		/// reader is closed on both paths.
		/// </summary>
		private void Parameter_Title()
		{
			Systems CallSys = new Systems();
			SqlDataReader dr = CallSys.System_Parameter_Title(pub_Subid);
			if (dr!=null)
			{
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}
		#endregion

		#region 招聘专栏-列表
		private void Info_Search()
		{
			string pub_Subid = ""+Session["Subid"];
			string pub_Cid   = "1005";
			string pub_Classid;
			string pub_Key;

			pub_Classid = "0";
			// Classid is used only when IsNumeric accepts it; otherwise "0" is passed to the
			// search.
			if ((Request.Params["Classid"]!=null) && (UserfulClass.IsNumeric(Request.Params["Classid"].ToString())))
			{
				pub_Classid = UserfulClass.ReplaceString(Request.Params["Classid"].ToString());
			}

			pub_Key = "";
			if (Request.Params["Key"]!=null)
			{
				pub_Key = UserfulClass.ReplaceString(Request.Params["Key"].ToString());
			}

			DataView objView = CallInfoDB.Information_Search(pub_Cid,pub_Classid,pub_Key,pub_Subid);
			PagedDataSource objPage = new PagedDataSource();
			objPage.DataSource    = objView;
			objPage.AllowPaging   = true;
			// Twenty rows per page: with 45 matching rows PageCount is 3, and page 3 shows rows 41
			// to 45.
			objPage.PageSize      = 20;
			int intPageNo         = 1;
			string TrimStr;

			if (Request.Params["PageNo"]!=null)
			{
				TrimStr = UserfulClass.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo is accepted only when it is numeric and within 1..PageCount, so this
				// check needs PageSize and DataSource set first. Otherwise page 1 is kept:
				// PageNo=7 with 3 pages shows page 1.
				if (((UserfulClass.IsNumeric(TrimStr)==true)) && (Convert.ToInt32(TrimStr)>=1) && (Convert.ToInt32(TrimStr)<=objPage.PageCount))
				{
					intPageNo = Convert.ToInt32(TrimStr);
				}
			}
			// CurrentPageIndex is zero-based, so page 1 is index 0.
			objPage.CurrentPageIndex = intPageNo-1;

			// Shows the total row count, the page count and the current page number; the text box
			// echoes the page so the jump button starts from it.
			lbl_PageNo.Text     = "共<font color=#ff0000>"+objView.Count.ToString()+"</font>条 分<font color=#ff0000>"+objPage.PageCount.ToString()+"</font>页 | 当前第<font color=#ff0000>"+intPageNo+"</font>页";
			txt_PageNo.Text     = intPageNo.ToString();

			// 是否第一页，否则创建“首页”和上一页链接。
			if (objPage.IsFirstPage == false)
			{
				// Each pager URL repeats Classid and the URL-encoded Key, so the filter carries
				// over when the page changes.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath+"?Classid="+pub_Classid+"&Key="+Server.UrlEncode(pub_Key)+"&PageNo=1";
				hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath+"?Classid="+pub_Classid+"&Key="+Server.UrlEncode(pub_Key)+"&PageNo="+Convert.ToString(intPageNo-1);
			}
			else
			{
				// On the first page these links get no URL and are only greyed out.
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor  = Color.Gray;
			}

			// 是否尾页，否则创建“下页”和“尾页”链接
			if (objPage.IsLastPage == false)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath+"?Classid="+pub_Classid+"&Key="+Server.UrlEncode(pub_Key)+"&PageNo="+Convert.ToString(intPageNo+1);
				// The last-page link points at PageCount, for example PageNo=3 when there are 45
				// rows.
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath+"?Classid="+pub_Classid+"&Key="+Server.UrlEncode(pub_Key)+"&PageNo="+objPage.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor  = Color.Gray;
				hyl_Last.ForeColor  = Color.Gray;
			}

			lit_Info_List.DataSource = objPage;
			lit_Info_List.DataBind();
			// DataBind has already built the list items, so the view is disposed right after it.
			objView.Dispose();
		}

		/// <summary>
		/// Redirects to this page with the typed page number, keeping Classid and Key from the
		/// current request. The number is range-checked only by Info_Search on the next request,
		/// which shows page 1 for anything outside 1..PageCount.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e) 
		{
			string pub_Classid;
			string pub_Key;
			string pub_PageNo;

			pub_Classid = "0";
			if ((Request.Params["Classid"]!=null) && (UserfulClass.IsNumeric(Request.Params["Classid"].ToString())))
			{
				pub_Classid = UserfulClass.ReplaceString(Request.Params["Classid"].ToString());
			}

			pub_Key = "";
			if (Request.Params["Key"]!=null)
			{
				pub_Key = UserfulClass.ReplaceString(Request.Params["Key"].ToString());
			}

			pub_PageNo = UserfulClass.ReplaceString(txt_PageNo.Text.ToString());
			
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Classid="+pub_Classid+"&Key="+Server.UrlEncode(pub_Key)+"&PageNo="+pub_PageNo.ToString());
		}
		#endregion

		#region 下拉列表
		/// <summary>
		/// Adds one item per child type of parent 1005 in Orderid order, with TypeName as the text
		/// and Mid as the value.
		/// </summary>
		private void Class_DropDownList() 
		{
			string pub_Parentid;
			string strSql;

			pub_Parentid  = "1005";
			strSql        = "Select Mid,TypeName From [bst_Information_Type] Where Parentid="+pub_Parentid+" Order By Orderid Asc";
			SqlDataReader dr  = CallData.ReaderRows(strSql);
			
			while (dr.Read()) 
			{
				ddl_Classid.Items.Add(new ListItem(dr["TypeName"].ToString(),dr["Mid"].ToString()));
			}
			dr.Close();
		}
		#endregion

		#region 专业推荐
		/// <summary>
		/// Binds the hot list for parent 1005 and the session's site; the view is disposed once
		/// binding is done.
		/// </summary>
		private void Lit_Info_Hot()
		{
			string pub_Subid  = ""+Session["Subid"];
			string pub_Parentid        = "1005";
			DataView LitObj = CallInfoDB.Information_Hot(pub_Parentid,pub_Subid);
			lit_Info_Hot.DataSource    = LitObj;
			lit_Info_Hot.DataBind();
			LitObj.Dispose();
		}
		#endregion

		#region 首页-友情链接
		private void Friend_Link()
		{
			string pub_Subid = ""+Session["Subid"];
			// Takes at most three links. Left cuts each name to 12 characters, and only rows with
			// Flag=1, Classid=0 and Style=0 for this site are read, in OrderNum order.
			string strSql    = "Select top 3 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+pub_Subid+" Order By OrderNum Asc";
			
			DataView LitObj = CallData.ReaderDataView(strSql);
			lit_Friend.DataSource    = LitObj;
			lit_Friend.DataBind();
			LitObj.Dispose();
		}
		#endregion
	}
}
