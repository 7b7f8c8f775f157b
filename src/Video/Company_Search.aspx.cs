/*
 * Renders paged results of a video recruitment search, driven by the PublishDate and Key query
 * values, plus a short block of friend links. Page_Load, on the first request only, checks the
 * site settings, binds the links, and then Video_Company_Fill passes the cleaned filters to
 * VideoDB.Video_Company_Search. The result is shown in a 20-row PagedDataSource positioned by
 * PageNo. Every navigation URL repeats both filters, so moving between pages reruns the same
 * search. Each bound row gets trade and location labels from Video_Company_ItemDataBound. The
 * go-to-page button redirects back here with the same filters and the typed page.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Video
{
	public class Company_Search : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Video_Company;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;

		private Publics cls_Pub = new Publics();
		private Database cls_Data = new Database();
		private Systems cls_Sys = new Systems();
		private VideoDB cls_Video = new VideoDB();

		/// <summary>
		/// Postbacks skip binding; the go-to-page handler redirects instead.
		/// </summary>
		private void Page_Load(Object sender, EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Page_Initialize();
				WebFriend_Fill();
				Video_Company_Fill();
			}
		}

		

		/// <summary>初始化页面</summary>
		private void Page_Initialize()
		{
			int Parent = 0;
			// Local instance shadowing the cls_Sys field.
			Systems cls_Sys = new Systems();
			SqlDataReader srd_Read = cls_Sys.System_Parameter_Title(Parent.ToString());
			if(srd_Read!=null) 
			{
				// Only the exact text "False" closes the site. Response.End throws
				// ThreadAbortException, so nothing after it in this request runs.
				if(srd_Read["WebState"].ToString() == "False") 
				{
					Response.Write(srd_Read["CloseInfo"].ToString());
					srd_Read.Close();
					Response.End();
				}
				pub_WebName = srd_Read["WebName"].ToString();
				pub_WebDomain = srd_Read["WebDomain"].ToString();
				srd_Read.Close();
			}
		}
		
		
		/// <summary>友情链接</summary>
		private void WebFriend_Fill()
		{
			String strSQL;
			String Subid = "0";
			// Subid is fixed at "0": at most four links in OrderNum order, with names cut to 12
			// characters.
			strSQL = "Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+Subid+" Order By OrderNum Asc";
			DataView Dataset_Row = cls_Data.ReaderDataView(strSQL);
			lit_Friend.DataSource = Dataset_Row;
			lit_Friend.DataBind();
			Dataset_Row.Dispose();
		}
		
		
		/// <summary>视频招聘列表</summary>
		private void Video_Company_Fill()
		{
			// Comid stays "0" here; it is passed as-is to the search.
			String Comid = "0";
			String PublishDate = "0";
			String KeyStr = "";
			
			// A non-numeric PublishDate is ignored and the default "0" is used. The key is only
			// passed through ReplaceString, and an absent key becomes an empty string.
			if(Request.Params["PublishDate"] != null && cls_Pub.IsNumeric(Request.Params["PublishDate"].ToString())) 
				PublishDate = cls_Pub.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["Key"] != null)
				KeyStr = cls_Pub.ReplaceString(Request.Params["Key"].ToString());
			
			DataView Dataset_Row = cls_Video.Video_Company_Search(PublishDate,KeyStr,Comid);
			PagedDataSource Paged_List = new PagedDataSource();
			Paged_List.DataSource = Dataset_Row;
			Paged_List.AllowPaging = true;
			Paged_List.PageSize = 20;
			int CurPage = 1;
			
			if(Request.Params["PageNo"] != null)
			{
				String strPageNo = cls_Pub.ReplaceString(Request.Params["PageNo"].ToString()); 
				// An invalid or out-of-range PageNo shows page 1. Example: 41 matches make 3
				// pages, so PageNo=7 falls back to page 1.
				if(cls_Pub.IsNumeric(strPageNo) && Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= Paged_List.PageCount)
					CurPage = Convert.ToInt32(strPageNo);
			}	
			Paged_List.CurrentPageIndex = CurPage - 1; 
			lbl_PageNo.Text = "共<font color=#ff0000>" + Dataset_Row.Count.ToString() + "</font>条 分<font color=#ff0000>" + Paged_List.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + CurPage.ToString() + "</font>页";
			txt_PageNo.Text = CurPage.ToString();
			if(!Paged_List.IsFirstPage)
			{
				// Each link carries PublishDate and the URL-encoded key so the next page reruns
				// the same search. UrlEncode keeps spaces, ampersands and non-ASCII characters in
				// the key from breaking the query string.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + PublishDate + "&Key=" + Server.UrlEncode(KeyStr) + "&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + PublishDate + "&Key=" + Server.UrlEncode(KeyStr) + "&PageNo=" + (CurPage-1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}
			// On the last page, Next and Last get no URL and are greyed. When there is only one
			// page, all four links are grey.
			if(!Paged_List.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + PublishDate + "&Key=" + Server.UrlEncode(KeyStr) + "&PageNo=" + (CurPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + PublishDate + "&Key=" + Server.UrlEncode(KeyStr) + "&PageNo=" + Paged_List.PageCount;
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}
			lit_Video_Company.DataSource = Paged_List;
			lit_Video_Company.DataBind();
			// Disposed only after DataBind has read the rows through the paged source.
			Dataset_Row.Dispose();
		}

		
		protected void Video_Company_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
			{
				// 绑定行业
				Label lbl_Trade = (Label)e.Item.FindControl("lbl_TradeNew");
				Label lbl_Locus = (Label)e.Item.FindControl("lbl_LocusNew");
				// Columns are read by position (2 trade, 3 area, 4 city), so Video_Company_Search
				// must return them in that order.
				String Trade = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				String LocusArea = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				String LocusCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				lbl_Trade.Text = cls_Sys.System_Trade_Read(Trade,"1");
				// NULL and empty values both compare equal to the empty DBNull text, so a missing
				// area or city leaves the location blank.
				if(LocusArea != System.DBNull.Value.ToString() && LocusCity != System.DBNull.Value.ToString())
					lbl_Locus.Text = cls_Sys.System_Place_Read(LocusArea,LocusCity,"1");
			}
		}

		protected void btn_GoPage_Click(Object sender, EventArgs e) 
		{
			String PublishDate = "0";
			String KeyStr = "";
			// The filters are rebuilt from Request.Params with the same rules as
			// Video_Company_Fill, so the redirect keeps the search that produced this page.
			if(Request.Params["PublishDate"] != null && cls_Pub.IsNumeric(Request.Params["PublishDate"].ToString())) 
				PublishDate = cls_Pub.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["Key"] != null)
				KeyStr = cls_Pub.ReplaceString(Request.Params["Key"].ToString());
			String strPageNo = cls_Pub.ReplaceString(txt_PageNo.Text.ToString());
			// The typed page is not checked here; an invalid value shows page 1 after the
			// redirect.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PublishDate="+PublishDate.ToString()+"&Key="+Server.UrlEncode(KeyStr)+"&PageNo="+strPageNo.ToString());
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
