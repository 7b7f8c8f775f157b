/*
 * Shows a lesson search page that, on its first load, reads site settings, fills a
 * recommended-lesson list and a friend-link list, and shows a paged list of lessons matching the
 * Property and Key query values. If the site settings say the site is closed, the page writes the
 * close message and ends before anything is bound. Paging works through the query string: PageNo
 * picks the page, and the First, Prev, Next and Last links are rebuilt with the same Property and
 * Key. The Go button only redirects to the typed page number, so every page change arrives as a
 * fresh request and goes through Page_Load again.
 */
namespace DranoVio.Train {
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		Lesson_Search 的摘要说明。
	/// </summary>
	public class Lesson_Search : System.Web.UI.Page {
		protected System.Web.UI.WebControls.DataList lit_Lesson_Commend;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_LessonList;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.DataList lit_Lesson_New;
		protected System.Web.UI.WebControls.Button btn_GoPage;

		DranoVio.Components.Publics      cls_Publics			= new DranoVio.Components.Publics();
		DranoVio.Components.Database	  cls_Database			= new DranoVio.Components.Database();
		DranoVio.Components.Systems	  cls_Systems			= new DranoVio.Components.Systems();
		DranoVio.Components.TrainDB	  cls_Train				= new DranoVio.Components.TrainDB();

		public string pub_WebName;
		public string pub_WebDomain;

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

		private void Page_Load(object sender, System.EventArgs e) {
			// Binding runs only on the first request; the Go button's postback ends in a redirect,
			// and the next request binds again.
			if(!this.Page.IsPostBack) {
				//Cache Web Config
				fn_WebConfig();
				//Bind Data
				LessonCommendBind();
				FriendBind();
				LessonBind();
			}
		}

		private void fn_WebConfig() {
			int Sysid  = 0;
			DranoVio.Components.Systems Systems = new DranoVio.Components.Systems();
			// Reads the parameter row for id 0; with no reader, the page name and domain fields
			// stay null.
			SqlDataReader drPara = Systems.System_Parameter_Title(Sysid.ToString());
			if(drPara != null) {
				//判断网站是否关闭
				if(drPara["WebState"].ToString()=="False") {
					Response.Write(drPara["CloseInfo"].ToString());drPara.Close();Response.End();
				}
				this.pub_WebName         		= drPara["WebName"].ToString();
				this.pub_WebDomain       		= drPara["WebDomain"].ToString();
				drPara.Close();
			}
		}

		private void LessonCommendBind() {
			string strSql;
			// Takes the 20 most recently updated lessons with Flag=1 and Comment=1, names cut to
			// 15 characters; the inner join drops lessons with no matching account.
			strSql		     		 = "Select Top 20 l.Mid,l.Traid,Left(l.LessonName,15) As LessonName,l.UpdateDate "
									+ "From [bst_Train_Lesson] As l "
									+ "Inner Join [bst_Train_Account] As a On l.Traid=a.Traid "
									+ "Where l.Flag=1 And l.Comment=1 Order By l.UpdateDate Desc";
			DataView dv			= cls_Database.ReaderDataView(strSql);
			lit_Lesson_Commend.DataSource        = dv;
			lit_Lesson_Commend.DataBind();
			dv.Dispose();
		}

		private void FriendBind() {
			string strSql;
			string strClassid	= "0";
			// Takes up to five friend links with Subid 0, names cut to 12 characters, ordered by
			// OrderNum.
			strSql				= "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl "
								+ "From [bst_Other_FriendLink] "
								+ "Where Flag=1 And Classid=0 And Style=0 And Subid=" + strClassid + " Order By OrderNum Asc";
			DataView dv			= cls_Database.ReaderDataView(strSql);
			lit_Friend.DataSource= dv;
			lit_Friend.DataBind();
			dv.Dispose();
		}

		private void LessonBind() {
			string strKey		= "0";
			string strClassid	= "0";
			string strWord		= "";
			// Property is used only when numeric; otherwise the search uses class "0".
			if(Request.Params["Property"]!=null && cls_Publics.IsNumeric(Request.Params["Property"].ToString())) {
				strClassid		= cls_Publics.ReplaceString(Request.Params["Property"].ToString());
			}
			if(Request.Params["Key"]!=null) {
				strWord			= cls_Publics.ReplaceString(Request.Params["Key"].ToString());
			}

			// strKey is always "0" here.
			DataView dv             = cls_Train.Train_Lesson_Search(strClassid,strWord,strKey);
		    PagedDataSource objPds  = new PagedDataSource();
			objPds.DataSource		= dv;
			objPds.AllowPaging 		= true;
			// PageSize must be set before PageCount is read in the range check below.
			objPds.PageSize			= 20;
			int PageCurrent			= 1;
			if(Request.Params["PageNo"]!=null) {
				string strPageNo     = cls_Publics.ReplaceString(Request.Params["PageNo"].ToString());
				// Any PageNo that is not numeric or lies outside 1..PageCount falls back to page
				// 1; for example, 45 rows give 3 pages, so PageNo=5 shows page 1.
				if (cls_Publics.IsNumeric(strPageNo) && Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= objPds.PageCount) {
					PageCurrent = Convert.ToInt32(strPageNo);
				}
			}
			// PagedDataSource counts pages from zero, so page 1 is index 0.
			objPds.CurrentPageIndex	= PageCurrent - 1;
			this.lbl_PageNo.Text	= "共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+objPds.PageCount.ToString()+"</font>页 | 当前第<font color=#ff0000>"+PageCurrent+"</font>页";
			this.txt_PageNo.Text	= PageCurrent.ToString();

			// On the first page, First and Prev get no URL and are only greyed; Next and Last get
			// the same treatment on the last page.
			if (!objPds.IsFirstPage){
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Property=" + strClassid + "&Key=" + Server.UrlEncode(strWord) + "&PageNo=1";
				hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath + "?Property=" + strClassid + "&Key=" + Server.UrlEncode(strWord) + "&PageNo=" + Convert.ToString(PageCurrent-1);
			}else {
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor  = Color.Gray;
			}
			if(!objPds.IsLastPage) {
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Property=" + strClassid + "&Key=" + Server.UrlEncode(strWord) + "&PageNo=" + Convert.ToString(PageCurrent+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Property=" + strClassid + "&Key=" + Server.UrlEncode(strWord) + "&PageNo=" + objPds.PageCount.ToString();
			}else {
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}

			// The list is bound after CurrentPageIndex is set, so only that page's 20 rows are
			// shown.
			lit_LessonList.DataSource= objPds;
			lit_LessonList.DataBind();
			dv.Dispose();
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e) {
			//Go Page
			string strKey			  = "0";
			string strClassid	      = "0";
			string strWord		      = "";
			if(Request.Params["Property"]!=null && cls_Publics.IsNumeric(Request.Params["Property"].ToString())) {
				strClassid            = cls_Publics.ReplaceString(Request.Params["Property"].ToString());
			}
			if(Request.Params["Key"]!=null) {
				strWord               = cls_Publics.ReplaceString(Request.Params["Key"].ToString());
			}
			// The typed page number is passed on unchecked; LessonBind range-checks it on the
			// redirected request.
			string strPageNo		  = cls_Publics.ReplaceString(txt_PageNo.Text.ToString());			//获取页码
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Property=" + strClassid + "&Key=" + Server.UrlEncode(strWord) + "&PageNo=" + strPageNo.ToString());
		}
	}
}
