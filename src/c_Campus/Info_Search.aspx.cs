/*
 * Searches campus information items by a publish-date value and a keyword for the session's Subid,
 * and shows the matches twenty per page beside up to five friend links. Without a Subid the
 * visitor goes to the index page; a first load reads the site title, binds the links and runs the
 * search. The filter lives only in the query string, so every paging link and the Go button's
 * redirect rebuild PublishDate, Key and PageNo together. A link that dropped either filter value
 * would reset the search on the next page.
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
	public class Info_Search : System.Web.UI.Page
	{
		Publics Com = new Publics();
		Database DB = new Database();
		Systems SYS = new Systems();
		CampusDB CM = new CampusDB();

		/// <summary>
		/// Set only on non-postback loads, by System_Parameter_Title.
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
				// Redirect ends the response, so nothing below runs without a Subid.
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();

				if(!Page.IsPostBack)
				{
					System_Parameter_Title();

					Wcm_friendlink_top();

					Campus_Information_Search();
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
				// A closed site writes its CloseInfo text and stops with Response.End; the reader
				// is closed before that.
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

			// Top five active links for this Subid, names cut to 12 characters, in OrderNum order.
			strSql="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+pub_Subid+" Order By OrderNum Asc";
			DataView RowsList=DB.ReaderDataView(strSql);

			lit_Friend.DataSource=RowsList;
			lit_Friend.DataBind();

			RowsList.Dispose();
		}
		//=============================================================================
		#endregion

		#region  资讯搜索
		//=============================================================================
		private void Campus_Information_Search()
		{
			string pub_Subid=this.pub_Subid;
			// Defaults used when the query lacks the values; both are passed as they are to
			// Campus_Information_Search.
			string PublishDate="0";
			string Key="";

			if(Request.Params["PublishDate"]!=null)
			{
				// PublishDate is accepted only if numeric, so a text value keeps the "0" default.
				if(Com.IsNumeric(Request.Params["PublishDate"].ToString()))
				{
					PublishDate=Com.ReplaceString(Request.Params["PublishDate"].ToString());
				}
			}
			if(Request.Params["Key"]!=null)
			{
				Key=Com.ReplaceString(Request.Params["Key"].ToString());
			}

			DataView RowsList=CM.Campus_Information_Search(PublishDate,Key,pub_Subid);
			PagedDataSource pg=new PagedDataSource();
			pg.DataSource=RowsList;
			pg.AllowPaging=true;
			pg.PageSize=20;

			// PageNo is kept only when numeric and between 1 and PageCount; anything else shows
			// page 1.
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
			pg.CurrentPageIndex=CurrentPageNo-1;

			lbl_PageNo.Text="共<font color=#ff0000>"+RowsList.Count+"</font>条 分<font color=#ff0000>"+pg.PageCount+"</font>页 | 当前第<font color=#ff0000>"+CurrentPageNo+"</font>页";
			txt_PageNo.Text=CurrentPageNo.ToString();

			if(!pg.IsFirstPage)
			{
				// Key is URL-encoded, so characters such as & or # left by ReplaceString do not
				// split the query.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath+"?PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath+"?PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+Convert.ToString(CurrentPageNo-1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}

			// On the last page Next and Last get no URL and are grayed. PublishDate is not encoded
			// because only numeric values reach it.
			if(!pg.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath+"?PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+Convert.ToString(CurrentPageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath+"?PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+pg.PageCount.ToString();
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
			// PublishDate and Key are read again from Request.Params, which includes the query
			// string, with the same numeric check and ReplaceString as the search, so the redirect
			// keeps the current filter.
			string PublishDate="0";
			string Key="";
			string PageNo;

			if(Request.Params["PublishDate"]!=null)
			{
				if(Com.IsNumeric(Request.Params["PublishDate"].ToString()))
				{
					PublishDate=Com.ReplaceString(Request.Params["PublishDate"].ToString());
				}
			}
			if(Request.Params["Key"]!=null)
			{
				Key=Com.ReplaceString(Request.Params["Key"].ToString());
			}
			
			// The page number is not range-checked here; the redirected GET checks it.
			PageNo=Com.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+PageNo.ToString());
		}
	}
}
