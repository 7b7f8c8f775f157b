/*
 * Renders a search results page for download entries. On the first request it checks the settings
 * row for site 0 and ends the response with the closing message when the site is off. It then
 * fills a list of downloads flagged Commend=1 and a link list from fixed SQL, and runs the search
 * from the PublishDate and Key query parameters, showing one 20-row page of results. Paging links
 * rebuild the same URL with the filter values and a new PageNo, so each page change is a fresh
 * GET. The go-to-page button posts back only to redirect to such a URL.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace DranoVio.Train
{
	/// <summary>
	/// 频道
	/// </summary>

	public class Download_Search : System.Web.UI.Page
	{
		#region 变量声明
		//参数
		public string pub_WebName;
		/// <summary>
		/// Public so the page markup can read them; page_Load_About fills both from the settings
		/// row on the first request, and they stay null when no row comes back.
		/// </summary>
		public string pub_WebDomain;

		#endregion

		#region 控件声明
		//DataList
		protected System.Web.UI.WebControls.DataList lit_Download_Commend;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		/// <summary>
		/// Bound to a PagedDataSource, not to the view, so it shows just the rows of the current
		/// page.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_DownloadList;

		//Label
		protected System.Web.UI.WebControls.Label lbl_PageNo;

		//HyperLink
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		/// <summary>
		/// Each of the four links gets a NavigateUrl only when the neighbouring page exists;
		/// otherwise it is greyed and keeps no URL.
		/// </summary>
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;

		//TextBox
		protected System.Web.UI.WebControls.TextBox txt_PageNo;

		protected System.Web.UI.WebControls.DataList lit_Lesson_New;

		//Button
		protected System.Web.UI.WebControls.Button btn_GoPage;
		#endregion

		#region 初始化变量
		//公共类
		private Components.Publics MyPublics=new Components.Publics();
		/// <summary>
		/// New helper instances are created per request; MyDatabase runs the fixed list queries and
		/// MyTrainDB runs the search.
		/// </summary>
		private Components.Database MyDatabase = new Components.Database();
		private Components.Systems MySystems = new Components.Systems();
		private Components.TrainDB MyTrainDB = new Components.TrainDB();
		#endregion

		#region 初级化函数
		/// <summary>
		/// Lists are filled only on the first GET. A postback comes from the go-to-page button,
		/// whose handler redirects, so nothing is queried then. page_Load_About runs first so that
		/// a closed site ends the response before any list query.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				page_Load_About();

				lit_Download_Commend_ReaderDataValue();
				lit_Friend_ReaderDataValue();
				lit_DownloadList_ReaderDataValue();
			}
		}
		#endregion

		#region 访问本页的参数初始化
		/// <summary>
		/// When WebState reads as the string False, it writes CloseInfo and calls Response.End,
		/// which stops the request, so the name fields below are not reached. The reader is closed
		/// before ending because the later Close would not run. A null reader leaves both names
		/// unset, and the page renders normally.
		/// </summary>
		private void page_Load_About()
		{
			//Web设置 
			int WebID=0;
			SqlDataReader Reader;
			Components.Systems WebSystems = new Components.Systems();
			Reader=WebSystems.System_Parameter_Title(Convert.ToString(WebID));
			if (Reader!=null)
			{
				//是否关闭
				if (Reader["WebState"].ToString()=="False")
				{
					Response.Write(Reader["CloseInfo"].ToString());
					Reader.Close();
					Response.End();
				}

				//网站名称
				pub_WebName=Reader["WebName"].ToString();
				pub_WebDomain=Reader["WebDomain"].ToString();
				
		
				Reader.Close();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Page_Load is attached to the Load event here, during Init, which comes before Load is
		/// raised.
		/// </summary>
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

		#region 资料置换函数 —>DataView
		//资料置换 —>Download_Commend
		private void lit_Download_Commend_ReaderDataValue()
		{
			string SqlText;

			// Selects the 20 newest downloads with Flag=1 and Commend=1, with Title cut to 15
			// characters by SQL Left. The inner join drops downloads whose Traid has no account
			// row.
			SqlText = "Select Top 20 d.Mid,d.Traid,a.TrainName,Left(d.Title,15) As Title,d.UpdateDate"
				+ " From [bst_Train_Download] As d"
				+ " Inner Join [bst_Train_Account] As a On d.Traid=a.Traid"
				+ " Where d.Flag=1 And d.Commend=1 Order By d.UpdateDate Desc";
	
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Download_Commend.DataSource=MyDataView;
			lit_Download_Commend.DataBind();	
			// The view is disposed once DataBind has built the list items from it.
			MyDataView.Dispose();
		}
		#endregion

		#region 资料置换函数 — Friend

		private void lit_Friend_ReaderDataValue()
		{
			string SqlText;
			string IDNo="0";

			// IDNo is fixed at 0, so this selects at most five links with Subid=0, in OrderNum
			// order, with names cut to 12 characters.
			SqlText = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink]"
				+ " Where Flag=1 And Classid=0 And Style=0 And Subid=" + IDNo + " Order By OrderNum Asc";
		
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Friend.DataSource=MyDataView;
			lit_Friend.DataBind();	
			MyDataView.Dispose();
		}
		#endregion

		#region 资料置换函数 — DownloadList

		private void lit_DownloadList_ReaderDataValue()
		{
			string SqlText;
			string PublishDate="0";
			string Key="";

			// PublishDate stays "0" unless the parameter is numeric. Both values pass through
			// ReplaceString before they reach the search call and the paging URLs.
			if (Request.Params["PublishDate"]!=null)
			{
				if (MyPublics.IsNumeric(Request.Params["PublishDate"].ToString()))
					PublishDate=MyPublics.ReplaceString(Request.Params["PublishDate"].ToString());
			}

			if (Request.Params["Key"]!=null)
			{
				// Key is taken as any text; an absent parameter leaves it empty.
				Key=MyPublics.ReplaceString(Request.Params["Key"].ToString());
			}

			//读取资料
			DataView MyDataView=MyTrainDB.Train_Download_Search(PublishDate,Key,"0");

			//分页控制
			PagedDataSource MyPage=new PagedDataSource();
			// PagedDataSource slices the full view in memory. With 20 rows per page, 45 matches
			// give 3 pages: 20, 20 and 5.
			MyPage.DataSource=MyDataView;
			MyPage.AllowPaging=true;
			MyPage.PageSize=20;
				
			// PageCount is read in the check below, so DataSource and PageSize must already be
			// set. A requested page is accepted only when numeric and within 1..PageCount; for
			// example, PageNo=9 with 3 pages falls back to 1 instead of pointing past the data.
			int PageNo=1;
			if (Request.Params["PageNo"]!=null)
			{
				string tmp=MyPublics.ReplaceString(Request.Params["PageNo"].ToString());
				if (MyPublics.IsNumeric(tmp)==true
					&& Convert.ToInt32(tmp)>=1
					&& Convert.ToInt32(tmp)<=MyPage.PageCount)
					PageNo=Convert.ToInt32(tmp.ToString());
			}
			// CurrentPageIndex is zero-based, so PageNo 3 selects rows 40 to 59 of the view.
			MyPage.CurrentPageIndex=PageNo - 1;
			// Shows total matches, page count and current page, with each number wrapped in red
			// font markup.
			lbl_PageNo.Text="共<font color=#ff0000>" + MyDataView.Count + "</font>条 分<font color=#ff0000>" + MyPage.PageCount + "</font>页 | 当前第<font color=#ff0000>" + PageNo + "</font>页";
			
			// Echoes the page shown into the box that the go-to-page button reads.
			txt_PageNo.Text=PageNo.ToString();
			
			//首页
			if (!MyPage.IsFirstPage)
			{
				// Links carry PublishDate and the URL-encoded Key, so the filter survives paging.
				// First goes to page 1 and Prev to PageNo-1.
				hyl_First.NavigateUrl=this.Request.CurrentExecutionFilePath+"?PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo=1";
				hyl_Prev.NavigateUrl=this.Request.CurrentExecutionFilePath+"?PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+Convert.ToString(PageNo - 1);
			}
			else
			{
				// On the first page, First and Prev keep no URL and are only greyed.
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}

			//尾页
			if (!MyPage.IsLastPage)
			{
				// Next goes to PageNo+1 and Last to PageCount, using the same filter parameters.
				hyl_Next.NavigateUrl=this.Request.CurrentExecutionFilePath+"?PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+Convert.ToString(PageNo + 1);
				hyl_Last.NavigateUrl=this.Request.CurrentExecutionFilePath+"?PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+MyPage.PageCount;
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}

			// Binding to MyPage renders only the current slice; MyDataView is disposed after the
			// bind.
			lit_DownloadList.DataSource=MyPage;
			lit_DownloadList.DataBind();
			MyDataView.Dispose();
		}
		#endregion
		
		#region 页面跳转
		/// <summary>
		/// 页面跳转
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// Rebuilds the filter from the query string in the same way as
			// lit_DownloadList_ReaderDataValue and takes the page number from the text box. The
			// number is not range-checked here, because the redirected GET falls back to page 1
			// for non-numeric or out-of-range values.
			string IDNo="0";

			string PublishDate="0";
			string Key="";

			if (Request.Params["PublishDate"]!=null)
			{
				if (MyPublics.IsNumeric(Request.Params["PublishDate"].ToString()))
					PublishDate=MyPublics.ReplaceString(Request.Params["PublishDate"].ToString());
			}

			if (Request.Params["Key"]!=null)
			{
				Key=MyPublics.ReplaceString(Request.Params["Key"].ToString());
			}

			IDNo=MyPublics.ReplaceString(txt_PageNo.Text.ToString());

			// Response.Redirect ends this postback; the new GET renders the page through
			// Page_Load.
			Response.Redirect(this.Request.CurrentExecutionFilePath.ToString()+"?PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+IDNo.ToString());
		}
		#endregion
	}
}
