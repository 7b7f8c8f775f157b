/*
 * Shows a filtered room search page for one subsite. Session must hold a subsite id. On the first
 * request, the page reads the subsite settings, binds up to five friend links and pages the rows
 * from Video_Room_Search twenty at a time. The PublishDate and Key filters come from the request.
 * Every paging link and the Go button redirect carry the filters along, so the same search applies
 * on every page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Video
{
	/// <summary>
	/// Room_Search 的摘要说明。
	/// </summary>
	public class Room_Search : System.Web.UI.Page
	{
		public string pub_WebName;                 //网站名称
		/// <summary>
		/// Copied from session in Page_Load before any helper runs; every query on this page
		/// filters by it.
		/// </summary>
		public string pub_Subid;                   //网站编号
		public string pub_WebDomain;               //网站域名

		protected DataList lit_Friend;
		protected DataList lit_Room_List;
		protected Label lbl_PageNo;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;

		Publics ObjPub = new Publics();
		Database Bst = new Database();
		VideoDB Video = new VideoDB();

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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查是否前台页面提交
			if (Session["Subid"] == null)
			{
				// Redirect ends the response by default, so nothing below runs without a session
				// subsite id.
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
			}

			// Binding runs only on the first GET; the Go postback redirects to a new GET that
			// binds with the requested page.
			if (!this.Page.IsPostBack)
			{
				subWeb_Style();        //读取分站设置参数

				select_Room_Friend();  //读取外部链接
				select_Room_Search();  //面试列表
			}
		}

		///=================================================自定义函数==================================================

		#region 读取系统设置参数和标头信息
		/// <summary>
		/// 读取分站设置参数和标头信息
		/// </summary>
		private void subWeb_Style()
		{
			Systems Sys = new Systems();

			SqlDataReader Reader = Sys.System_Parameter_Title(pub_Subid);
			if (Reader != null)
			{
				// Compared as text, so only the exact value False closes the site; the reader is
				// closed before Response.End stops the request.
				if(Reader["WebState"].ToString()=="False")         //判断系统是否关闭(True为开启,False为关闭)
				{
					Response.Write(Reader["CloseInfo"].ToString());
					Reader.Close();
					Response.End();
				}
				pub_WebName =  Reader["WebName"].ToString();	   //网站名称
				pub_WebDomain =  Reader["WebDomain"].ToString();   //网站域名

				Reader.Close();
			}
		}
		#endregion

		#region 读取外部链接(从数据库)
		private void select_Room_Friend()
		{
			string Subid = pub_Subid;

			// Enabled links of this subsite, names cut to twelve characters in SQL, in OrderNum
			// order, at most five.
			string strSql="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink]";
			strSql = strSql + " Where Flag=1 And Classid=0 And Style=0 And Subid=" + Subid + " Order By OrderNum Asc";

			DataView DV = Bst.ReaderDataView(strSql);
			lit_Friend.DataSource = DV;
			lit_Friend.DataBind();
			DV.Dispose();
		}
		#endregion

		#region 读取面试列表(从数据库)
		private void select_Room_Search()
		{
			//获取链接参数
			string Subid = pub_Subid;

			string Publish="0";
			string Key="";
			// PublishDate is taken only when numeric and otherwise stays 0; Key defaults to empty,
			// so both always reach Video_Room_Search as strings.
			if(Request.Params["PublishDate"]!=null && ObjPub.IsNumeric(Request.Params["PublishDate"].ToString())) Publish= ObjPub.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["Key"]!=null) Key= ObjPub.ReplaceString(Request.Params["Key"].ToString());
			

			DataView DV = Video.Video_Room_Search(Publish,Key,Subid);
			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource = DV;

			objPds.AllowPaging = true;
			// Twenty rows per page: 41 matches give PageCount 3, and the last page holds one row.
			objPds.PageSize = 20;

			//处理无效页码
			int pageNo = 1;  //默认为第一页
			if(Request.Params["PageNo"]!=null)
			{
				string temp = ObjPub.ReplaceString(Request.Params["PageNo"].ToString());	//返回第一个值，FormParams只能获取表单数据
				// Non-numeric or out-of-range page numbers keep page 1; PageCount is read here,
				// after the data source and page size are set.
				if (ObjPub.IsNumeric(temp) && Convert.ToInt32(temp)>=1 && Convert.ToInt32(temp)<=objPds.PageCount )
				{
					pageNo = Convert.ToInt32(temp);
				}
			}

			// Page numbers in the URL start at one, while CurrentPageIndex starts at zero.
			objPds.CurrentPageIndex = pageNo-1;   	//显示当前页

			//总记录数、页数、当前页
			lbl_PageNo.Text="共<font color=#ff0000>" + DV.Count + "</font>条 分<font color=#ff0000>" + objPds.PageCount + "</font>页 | 当前第<font color=#ff0000>" + pageNo + "</font>页";

			txt_PageNo.Text=pageNo.ToString();	//转向页数

			//处理首页、前一页链接
			if (!objPds.IsFirstPage)
			{
				// Each paging link repeats PublishDate and the URL-encoded Key so the next page
				// keeps the same filter; encoding keeps characters such as spaces or an ampersand
				// in Key from splitting the query string.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath + "?PublishDate=" + Publish + "&Key=" + Server.UrlEncode(Key) + "&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath + "?PublishDate=" + Publish + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + Convert.ToString(pageNo-1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}

			//处理下一页、最后页
			if (!objPds.IsLastPage)
			{
				// On page 2 of 3, Next and Last both point to PageNo=3 with the same filter
				// values.
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath + "?PublishDate=" + Publish + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + Convert.ToString(pageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath + "?PublishDate=" + Publish + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + objPds.PageCount;
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}

			lit_Room_List.DataSource = objPds;
			lit_Room_List.DataBind();
			DV.Dispose();
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			//获取链接参数
			string Publish="0";
			string Key="";
			// Request.Params includes the query string of the posted URL, so the current page's
			// filter values are read back here and carried into the redirect.
			if(Request.Params["PublishDate"]!=null && ObjPub.IsNumeric(Request.Params["PublishDate"].ToString())) Publish= ObjPub.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["Key"]!=null) Key= ObjPub.ReplaceString(Request.Params["Key"].ToString());
			string goPage = ObjPub.ReplaceString(txt_PageNo.Text.ToString());	//返回第一个值，FormParams只能获取表单数据

			// The typed page is not range-checked here; select_Room_Search replaces an invalid
			// value with page 1 on the next load.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PublishDate=" + Publish.ToString() + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + goPage.ToString());
		}
        #endregion
	}
}
