/*
 * Uses the same layout as the room list, but the rooms come from a search filtered by a
 * PublishDate code and a Key text, both read from the request. Page_Load checks the site state,
 * binds five friendly links, then binds the search result twenty rows at a time. Every pager link
 * and the go-to-page redirect repeat PublishDate and Key in the query string. That query string is
 * the only place the filter is kept between requests.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using System.Data.SqlClient;

namespace DranoVio.Video
{
	public class Room_Search : System.Web.UI.Page
	{
		public string pub_WebName;                   //网站名称
		public string pub_WebDomain;                 //网站域名

		protected System.Web.UI.WebControls.DataList lit_Friend;				//友情链接列表
		protected System.Web.UI.WebControls.DataList lit_Room_List;				//房间列表
		protected System.Web.UI.WebControls.Label lbl_PageNo;					//第几页/共几页
		protected System.Web.UI.WebControls.HyperLink hyl_First;				//首页
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;					//上一页
		protected System.Web.UI.WebControls.HyperLink hyl_Next;					//下一页
		protected System.Web.UI.WebControls.HyperLink hyl_Last;					//末页
		protected System.Web.UI.WebControls.TextBox txt_PageNo;					//输入页数
		protected System.Web.UI.WebControls.Button btn_GoPage;					//按钮

		Publics pub = new Publics();
		Database bdo = new Database();
		VideoDB vdo = new VideoDB();

		#region Web 窗体设计器生成的代码

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{            
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
				System_Parameter();                         //调用系统设置参数
				Friend_List();								//调用友情链接
				Video_Room_Search();						//调用搜索视频面试房间列表
			}
		}

		/// <summary>
		/// A "False" WebState writes the closing notice and ends the response before any list
		/// binds.
		/// </summary>
		private void System_Parameter()
		{
			int Subid = 0;
			Systems sys = new Systems();
			SqlDataReader RS = sys.System_Parameter_Title(Subid.ToString());
			if (RS != null)
			{
				if (RS["WebState"].ToString() == "False" )
				{
					Response.Write(RS["CloseInfo"].ToString());
					RS.Close();
					Response.End();
				}
				pub_WebName = RS["WebName"].ToString();
				pub_WebDomain = RS["WebDomain"].ToString();
				RS.Close();
			}
		}

		private void Friend_List()
		{
			string strSql;
			string Subid="0";
			
			// Selects the top five enabled links, ordered by OrderNum, with names cut to 12
			// characters.
			strSql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Subid + " Order By OrderNum Asc";
			DataView DT=bdo.ReaderDataView(strSql);
			lit_Friend.DataSource = DT;
			lit_Friend.DataBind();
			DT.Dispose();
		}

		void Video_Room_Search()
		{
			string Subid="0";
			string PublishDate = "0";
			string mkey = "";
			if(Request.Params["PublishDate"] != null)
			{
				// A non-numeric PublishDate is ignored and the default "0" is passed on. The
				// numeric check runs on the raw value, before ReplaceString.
				if(pub.IsNumeric(Request.Params["PublishDate"].ToString()))
				{
					PublishDate = pub.ReplaceString(Request.Params["PublishDate"].ToString());
				}
			}
			if(Request.Params["Key"] != null) mkey = pub.ReplaceString(Request.Params["Key"].ToString());

			// Which rooms PublishDate "0" and an empty key select is decided inside
			// VideoDB.Video_Room_Search.
			DataView DT=vdo.Video_Room_Search(PublishDate,mkey,Subid);
			PagedDataSource PS=new PagedDataSource();
			PS.DataSource=DT;
			PS.AllowPaging=true;
			PS.PageSize=20;
			
			int CurrentPage=1;
			if(Request.Params["PageNo"]!=null)
			{
				string strPageNo = pub.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo must be numeric and within 1..PageCount, otherwise page 1 is shown. For
				// example, 30 matches give 2 pages, so PageNo=3 shows page 1.
				if(pub.IsNumeric(strPageNo) && Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= PS.PageCount)
				{
					CurrentPage = Convert.ToInt32(strPageNo);
				}
			}
			PS.CurrentPageIndex=CurrentPage-1;
			lbl_PageNo.Text = "共<font color=#ff0000>" + DT.Count.ToString() + "</font>条 分<font color=#ff0000>" + PS.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>"+CurrentPage.ToString()+"</font>页";
			txt_PageNo.Text = CurrentPage.ToString();
			if (! PS.IsFirstPage)
			{
				// Key is URL-encoded so that spaces or ampersands in the search text keep the
				// link's query string intact. PublishDate has already passed the numeric check.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + PublishDate + "&Key=" + Server.UrlEncode(mkey) + "&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + PublishDate + "&Key=" + Server.UrlEncode(mkey) + "&PageNo=" + Convert.ToString(CurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}

			// On the last page, Next and Last stay without a URL and are only grayed.
			if (! PS.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + PublishDate + "&Key=" + Server.UrlEncode(mkey) + "&PageNo=" + Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + PublishDate + "&Key=" + Server.UrlEncode(mkey) + "&PageNo=" + PS.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}
			lit_Room_List.DataSource=PS;
			lit_Room_List.DataBind();
			// Disposed once DataBind has built the items for the current page.
			DT.Dispose();
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e) //转页
		{
			string strSql;
			string PublishDate = "0";
			string mkey = "";
			// The filter is re-read from Request.Params, which on this postback still carries the
			// query string of the page URL, so the redirect keeps the current search.
			if(Request.Params["PublishDate"] != null)
			{
				if(pub.IsNumeric(Request.Params["PublishDate"].ToString()))
				{
					PublishDate = pub.ReplaceString(Request.Params["PublishDate"].ToString());
				}
			}
			if(Request.Params["Key"] != null) mkey = pub.ReplaceString(Request.Params["Key"].ToString());
			// strSql holds the typed page number, not SQL. Video_Room_Search range-checks it after
			// the redirect.
			strSql = pub.ReplaceString(txt_PageNo.Text.ToString());

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PublishDate=" + PublishDate + "&Key=" + Server.UrlEncode(mkey) + "&PageNo=" + strSql.ToString() + "");
		}
	}
}
