/*
 * Shows a paged list of the newest campus information items for the Subid held in session, next to
 * up to five friend links. Visitors without a Subid are sent to the index page. A first load reads
 * the site title, which can stop the response when the site is closed, then binds the links and
 * the list. Paging depends only on the PageNo query value: the Go button just redirects with a new
 * PageNo, and the next GET checks it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_Campus
{
	public class Info_List : System.Web.UI.Page
	{
		Publics Com = new Publics();
		Database DB = new Database();
		Systems SYS = new Systems();
		CampusDB CM = new CampusDB();

		/// <summary>
		/// Set by System_Parameter_Title only on non-postback loads, so on a postback these stay
		/// null.
		/// </summary>
		public string pub_WebName;       
		public string pub_WebDomain;
		public string pub_Subid;
		protected DataList lit_Friend;
		protected DataList lit_Info_List;
		protected Label lbl_PageNo;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		private void Page_Load(object sender, EventArgs e)
		{
			if(Session["Subid"]==null)
			{
				// Redirect with one argument ends the response, so nothing below runs for a
				// visitor without a Subid.
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();

				if(!Page.IsPostBack)
				{
					System_Parameter_Title();

					Wcm_friendlink_top();

					Campus_Information_New();
				}
			}
		}

		#region 取得单位的基本信息(网站名称等)
		//=============================================================================
		//取得网站名称及描述性信息
		//=============================================================================
		private void System_Parameter_Title()
		{
			Systems SYS=new Systems();

			SqlDataReader SDR=SYS.System_Parameter_Title(pub_Subid);
			if(SDR!=null)
			{
				// A WebState of "False" means the site is closed: CloseInfo is written and
				// Response.End stops the page, which is why the reader is closed first.
				if(SDR["WebState"].ToString()=="False")	
				{
					Response.Write(SDR["CloseInfo"].ToString());
					SDR.Close();
					Response.End();
				}
				pub_WebName=SDR["WebName"].ToString();
				pub_WebDomain=SDR["WebDomain"].ToString();

				SDR.Close();
			}
		}
		//=============================================================================
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region  友情链接
		//=============================================================================
		private void Wcm_friendlink_top()
		{
			string strSql;
			string pub_Subid=this.pub_Subid;

			// Up to five active links for this Subid, names cut to 12 characters, in OrderNum
			// order.
			strSql="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+pub_Subid+" Order By OrderNum Asc";
			DataView RowsList=DB.ReaderDataView(strSql);

			lit_Friend.DataSource=RowsList;
			lit_Friend.DataBind();

			// DataBind has already built the list items from the rows, so the view can be disposed
			// here.
			RowsList.Dispose();
		}
		//=============================================================================
		#endregion

		#region  最新资讯
		//=============================================================================
		private void Campus_Information_New()
		{
			string pub_Subid=this.pub_Subid;

			DataView RowsList=CM.Campus_Information_New(pub_Subid);
			PagedDataSource pg=new PagedDataSource();
			pg.DataSource=RowsList;
			pg.AllowPaging=true;
			pg.PageSize=20;

			// A missing, non-numeric or out-of-range PageNo falls back to page 1; e.g. with 45
			// rows at 20 per page PageCount is 3, so PageNo=2 is kept and PageNo=5 shows page 1.
			int CurrentPageNo=1;
			string PageNo;
			if(Request.Params["PageNo"]!=null)
			{
				PageNo=Com.ReplaceString(Request.Params["PageNo"].ToString());
				if(Com.IsNumeric(PageNo))
				{
					if(Convert.ToInt32(PageNo)>=1 && Convert.ToInt32(PageNo)<=pg.PageCount)
					{
						CurrentPageNo=Convert.ToInt32(PageNo);
					}
				}
			}
			// CurrentPageIndex is zero-based, hence the minus one.
			pg.CurrentPageIndex=CurrentPageNo-1;

			lbl_PageNo.Text="共<font color=#ff0000>"+RowsList.Count+"</font>条 分<font color=#ff0000>"+pg.PageCount+"</font>页 | 当前第<font color=#ff0000>"+CurrentPageNo+"</font>页";
			txt_PageNo.Text=CurrentPageNo.ToString();

			// On page 1, First and Prev get no NavigateUrl and are only grayed. Otherwise they
			// point to page 1 and the previous page; e.g. page 2 of 3 gives Prev=1, Next=3,
			// Last=3.
			if(!pg.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+Convert.ToString(CurrentPageNo-1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}

			if(!pg.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+Convert.ToString(CurrentPageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+pg.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}

			lit_Info_List.DataSource=pg;
			lit_Info_List.DataBind();

			RowsList.Dispose();
		}
		//=============================================================================
		#endregion

		protected void btn_GoPage_Click(object sender, EventArgs e)
		{
			// The typed value is not range-checked here; the redirected GET runs it through the
			// PageNo checks in Campus_Information_New.
			string PageNo=Com.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PageNo.ToString());
		}
	}
}
