/*
 * Renders paged search results of information entries, filtered by a Classid and a free-text Key
 * from the query string. Around them it shows a type dropdown, a hot list and up to five links,
 * all scoped to the session Subid. Page_Load stores Subid in pub_Subid before anything else. On
 * first load it checks the site state, fills the side controls and calls Train_Bind directly, so
 * results appear even with no Classid or Key. Classid, the URL-encoded Key and PageNo travel
 * through the pager links and the go-to-page redirect. Each new request re-reads them, and
 * Train_Bind checks the page number.
 */
namespace DranoVio.c_Info
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web.UI.WebControls;

	using System.Text.RegularExpressions;		//导入命名空间
	using System.Drawing;						//导入命名空间
	using System.Globalization;		//导入命名空间
	using System.IO;					//导入命名空间
	using System.Threading;				//导入命名空间

	using DranoVio.Components;

	/// <summary>
	///		Search 的摘要说明。
	/// </summary>
	public class Train_Search : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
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

		Publics       PulicsDB   = new Publics();
		InfoDB        InfoDB     = new InfoDB();
		Database      DataBase   = new Database();


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a Subid in session the visitor goes to the index, and Redirect ends the
			// response here.
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// First GET only; the go-to-page button redirects, so results are rebuilt on the
				// next request.
				if(!Page.IsPostBack)
				{
					//公共调用部分
					Show_Title();
					DropDownList_Class();
					Hot_Train();
					Friend_Bind();
					Train_Bind();
				}
			}
		}

		#region 公共Title
		private void Show_Title()
		{
			DranoVio.Components.Systems  SystemsDB = new DranoVio.Components.Systems();
			System.Data.SqlClient.SqlDataReader dr;
			dr = SystemsDB.System_Parameter_Title(pub_Subid);
			if(dr != null)
			{
				// A closed site writes only CloseInfo; Response.End stops processing, so the
				// reader is closed first.
				if(dr["WebState"].ToString() == "False")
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

		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

		#region 职能类型
		/// <summary>
		/// Search defaults: the fixed class value, sub-class 0 when Classid is absent or fails
		/// IsNumeric, and an empty key when Key is absent.
		/// </summary>
		private void Train_Bind()
		{
			//参数定义部分
			string A_Subid = pub_Subid;
			string Class_Type = "1003";
			string Class_sid = "0";
			string Class_key = "";

			//获取查询参数
			if(Request.Params["Classid"]!=null)
			{
				if(PulicsDB.IsNumeric(Request.Params["Classid"].ToString()))
				{
					Class_sid = PulicsDB.ReplaceString(Request.Params["Classid"].ToString());
				}
			}
			if(Request.Params["Key"]!=null)
			{
				// The key passes through ReplaceString before it is used in the search and in the
				// pager links.
				Class_key = PulicsDB.ReplaceString(Request.Params["Key"].ToString());
			}
			DataView Content;
			//关联表
			Content = InfoDB.Information_Search(Class_Type,Class_sid,Class_key,A_Subid);
			//信息总数
			PagedDataSource pdsPages = new PagedDataSource();
			pdsPages.DataSource = Content;
			pdsPages.AllowPaging = true;
			//每页显示数
			pdsPages.PageSize = 20;
			//获取当前页数
			int PageNo = 1;
			// With 21 results and 20 per page, PageCount is 2; PageNo=0 or PageNo=5 falls back to
			// 1, and PageNo=2 is kept.
			if(Request.Params["PageNo"] != null)
			{
				string strPageNo = PulicsDB.ReplaceString(Request.Params["PageNo"].ToString());
				if(PulicsDB.IsNumeric(strPageNo) && Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= pdsPages.PageCount)
				{
					PageNo = Convert.ToInt32(strPageNo);
				}
				else
				{
					PageNo = 1;
				}
			}
			// PageNo 2 becomes index 1, which shows result 21 alone.
			pdsPages.CurrentPageIndex = PageNo - 1;
			//List翻页总数
			lbl_PageNo.Text = "共<font color=#ff0000>" + Content.Count +"</font>条 分<font color=#ff0000>" + pdsPages.PageCount + "</font>页 | 当前第<font color=#ff0000>" + PageNo + "</font>页";
			txt_PageNo.Text = PageNo.ToString();
			//首页  上一页  下一页  尾页
			if(!pdsPages.IsFirstPage)
			{
				// Key is URL-encoded so spaces or an ampersand in it do not split the query
				// string; Request.Params hands it back decoded on the next request.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Class_sid + "&Key=" + Server.UrlEncode(Class_key) + "&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Class_sid + "&Key=" + Server.UrlEncode(Class_key) + "&PageNo=" + (Convert.ToString(PageNo - 1));
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}
			//判断隐藏下一页
			if(!pdsPages.IsLastPage)
			{
				// On the last page, such as page 2 of 2, Next and Last get no URL and are only
				// greyed.
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Class_sid + "&Key=" + Server.UrlEncode(Class_key) + "&PageNo=" + (Convert.ToString(PageNo + 1));
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Class_sid + "&Key=" + Server.UrlEncode(Class_key) + "&PageNo=" + pdsPages.PageCount;	
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}
			//评估列
			lit_Info_List.DataSource = pdsPages;
			lit_Info_List.DataBind();
			// Disposed after DataBind has already read the rows for this page.
			Content.Dispose();	//释放资源
		}
		#endregion

		//控制列
		#region 翻到指定页
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			//参数定义部分
			string Classid = "0";
			// Key is re-read from the current query rather than a form field, so the jump keeps
			// the search that is on screen.
			string Key = "";

			//获取查询参数
			if(Request.Params["Classid"]!=null)
			{
				if(PulicsDB.IsNumeric(Request.Params["Classid"].ToString()))
				{
					Classid = PulicsDB.ReplaceString(Request.Params["Classid"].ToString());
				}
			}
			if(Request.Params["Key"]!=null)
			{
				Key = PulicsDB.ReplaceString(Request.Params["Key"].ToString());
			}
			//跳转页数
			string PageNo = PulicsDB.ReplaceString(txt_PageNo.Text.ToString());
			// The typed page is passed through unchecked; Train_Bind on the redirected request
			// resets an out-of-range value to 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + PageNo.ToString());
		}
		#endregion

		#region 绑定类型
		/// <summary>
		/// Appends items, so it is called only on first load.
		/// </summary>
		private void DropDownList_Class()
		{
			//SQL语句
			string strSQL;
			string Parentid = "1003";
			strSQL = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + Parentid + " Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader myReader = DataBase.ReaderRows(strSQL);
			while(myReader.Read())
			{
				//添加列
				ddl_Classid.Items.Add(new ListItem(myReader["TypeName"].ToString(),myReader["Mid"].ToString()));
			}
			myReader.Close();
		}
		#endregion

		#region 绑定热门培训
		/// <summary>
		/// Hot list for the fixed class value and session Subid; it is bound in full, without
		/// paging.
		/// </summary>
		private void Hot_Train()
		{
			//参数定义部分
			string Subid = pub_Subid;
			string Class = "1003";
			DataView Content;
			
			Content = InfoDB.Information_Hot(Class,Subid);
			lit_Info_Hot.DataSource = Content;
			lit_Info_Hot.DataBind();
			Content.Dispose();	//释放资源
		}
		#endregion

		#region 绑定相关连接
		/// <summary>
		/// Up to five links, names cut to 12 characters, ordered by OrderNum and filtered by the
		/// session Subid.
		/// </summary>
		private void Friend_Bind()
		{
			//参数定义部分
			string strSQL;
			string Subid = pub_Subid;
			DataView Content;
			
			//SQL语句
			strSQL = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Subid + " Order By OrderNum Asc";
			Content = DataBase.ReaderDataView(strSQL);
			lit_Friend.DataSource = Content;
			lit_Friend.DataBind();
			Content.Dispose();	//释放资源
		}
		#endregion
	}
}
