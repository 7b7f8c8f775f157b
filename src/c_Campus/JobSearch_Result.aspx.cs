/*
 * Shows one page of campus job search results for the site whose Subid is held in session, paging
 * the rows from campusDb.Search_Job_CampusSearch twenty at a time. On first load, Page_Load checks
 * the site's open state and reads its name, then JobList_Read reads the filters and PageNo from
 * the request. It binds the chosen page to the DataList and builds First/Prev/Next/Last links that
 * carry the same filters. JobList_ItemDataBound turns each bound row's coded columns into label
 * text. The two Go handlers redirect to this page with a typed page number, so a page change
 * becomes a fresh request that JobList_Read handles.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_Campus
{
	/// <summary>
	/// Each pager control exists twice, once in a header copy and once in a footer copy, and
	/// JobList_Read fills both copies with the same values.
	/// </summary>
	public class JobSearch_Result : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_HeadPage;
		protected System.Web.UI.WebControls.HyperLink hyl_HeadFirst;
		protected System.Web.UI.WebControls.HyperLink hyl_HeadPrev;
		protected System.Web.UI.WebControls.HyperLink hyl_HeadNext;
		protected System.Web.UI.WebControls.HyperLink hyl_HeadLast;
		protected System.Web.UI.WebControls.TextBox txt_HeadPageNo;
		protected System.Web.UI.WebControls.Button btn_HeadGo;
		protected System.Web.UI.WebControls.Label lbl_FootPage;
		protected System.Web.UI.WebControls.HyperLink hyl_FootFirst;
		protected System.Web.UI.WebControls.HyperLink hyl_FootPrev;
		protected System.Web.UI.WebControls.HyperLink hyl_FootNext;
		protected System.Web.UI.WebControls.HyperLink hyl_FootLast;
		protected System.Web.UI.WebControls.TextBox txt_FootPageNo;
		protected System.Web.UI.WebControls.Button btn_FootGo;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.DataList lit_JobList;

		/// <summary>
		/// Set from the WebName column by PageLoad_System_Parameter, which runs only on the first
		/// load, so on postbacks this stays null.
		/// </summary>
		public string  pub_WebName;
		/// <summary>
		/// Copied from session before any other work on each request, then passed to the parameter
		/// lookup and the job search so that results are scoped to it.
		/// </summary>
		public string  pub_Subid;

		/// <summary>
		/// Per-request helpers. publics supplies input cleaning (ReplaceString, IsNumeric) and
		/// code-to-text formatting, and systems supplies the place and degree lookups.
		/// </summary>
		Publics publics = new Publics();
		Systems systems = new Systems();
		CampusDB campusDb  = new CampusDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a Subid in session the visitor is sent to the index page, and
			// Response.Redirect(string) ends the response so nothing below runs.
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// On postback only pub_Subid is set; the list is not rebuilt here, because the Go
				// handlers redirect instead.
				if (!Page.IsPostBack)
				{
					PageLoad_System_Parameter();
					JobList_Read();
				}
			}

		}

		void PageLoad_System_Parameter()
		{
			Systems SystemSet = new Systems(); 
			// Columns are read from the reader without calling Read, so this code relies on the
			// returned reader already being on a row.
			System.Data.SqlClient.SqlDataReader dr = SystemSet.System_Parameter_Title (pub_Subid);
			if (dr!=null)
			{
				// A closed site gets CloseInfo as its whole response. The reader is closed before
				// Response.End, because no code after End runs.
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write (dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();				
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Attaching Page_Load in InitializeComponent before base.OnInit means the Load event
		/// reaches it on every request.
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

		/// <summary>
		/// Reads the filters, runs the search, pages the result and writes the summary labels and
		/// pager links. Trade and PublishDate keep "0" unless their parameter is numeric, and the
		/// other filters default to empty. Request.Params looks in the query string, form, cookies
		/// and server variables in turn.
		/// </summary>
		void JobList_Read()
		{
			string GetJobType = "";
			string GetWorkPlace = "";
			string GetTrade = "0";
			string GetPublishDate = "0";
			string GetKey = "";

			string GetSubid = pub_Subid;

			if (Request.Params["JobType"]!=null)
				GetJobType = publics.ReplaceString (Request.Params["JobType"].ToString());

			if (Request.Params["WorkPlace"]!=null)
				GetWorkPlace = publics.ReplaceString (Request.Params["WorkPlace"].ToString());

			if (Request.Params["Trade"]!=null)
				if (publics.IsNumeric(Request.Params["Trade"].ToString()))
					GetTrade = publics.ReplaceString (Request.Params["Trade"].ToString());

			if (Request.Params["PublishDate"]!=null)
				if (publics.IsNumeric(Request.Params["PublishDate"].ToString()))
					GetPublishDate = publics.ReplaceString (Request.Params["PublishDate"].ToString());

			if (Request.Params["Key"]!=null)
				GetKey = publics.ReplaceString (Request.Params["Key"].ToString());

			
			DataView dv = campusDb.Search_Job_CampusSearch (GetJobType,GetWorkPlace,GetTrade,GetPublishDate,GetKey,GetSubid);
			
			// PageCount is derived from the view's row count and PageSize. For example, 45 rows
			// give 3 pages.
			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource = dv;
			objPds.AllowPaging = true;
			objPds.PageSize = 20;
			
			int CurrentPage;
			string GetRequestPageNo;
			// A missing, non-numeric or out-of-range PageNo falls back to page 1. With 3 pages,
			// PageNo=3 is kept, while 0 or 4 becomes 1.
			if (Request.Params["PageNo"]!=null)
			{
				GetRequestPageNo = publics.ReplaceString (Request.Params["PageNo"].ToString());
				if (publics.IsNumeric (GetRequestPageNo))
				{
					if (Convert.ToInt32(GetRequestPageNo)>=1 && Convert.ToInt32(GetRequestPageNo)<=objPds.PageCount)
					{
						CurrentPage = Convert.ToInt32(GetRequestPageNo);
					}
					else
					{
						CurrentPage = 1;
					}
				}
				else
				{
					CurrentPage = 1;
				}
			}
			else
			{
				CurrentPage = 1;
			}

			// CurrentPageIndex is zero-based, while CurrentPage and the PageNo parameter are
			// one-based.
			objPds.CurrentPageIndex = CurrentPage -1;

			int pageSize = objPds.PageSize ;
			// For 45 rows on page 2, begin is 21 and end is 40. On the last page, page 3, begin is
			// 41 and end is dv.Count, which is 45.
			int intBeginRecord = pageSize * (CurrentPage - 1) + 1;
			int intEndRecord;
			if(!objPds.IsLastPage)
			{
				intEndRecord = intBeginRecord - 1 + pageSize;
			}
			else
			{
				intEndRecord = dv.Count;
			}
   
			lbl_HeadPage.Text = "显示<font color=#FF3300>"+dv.Count+"</font>条，第<font color=#FF3300>"+intBeginRecord+"-"+ intEndRecord +"</font>条，共<font color=#FF3300>"+objPds.PageCount+"</font>页";
			lbl_FootPage.Text = "显示<font color=#FF3300>"+dv.Count+"</font>条，第<font color=#FF3300>"+intBeginRecord+"-"+ intEndRecord +"</font>条，共<font color=#FF3300>"+objPds.PageCount +"</font>页";
			txt_HeadPageNo.Text = CurrentPage.ToString();
			txt_FootPageNo.Text = CurrentPage.ToString();
			// On the first page, First and Prev get no URL and are greyed. Otherwise they point to
			// page 1 and to CurrentPage-1. Every link repeats the current filters so the search is
			// reproduced, and of these only Key goes through Server.UrlEncode.
			if(!objPds.IsFirstPage)
			{
				hyl_HeadFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + GetJobType + "&WorkPlace=" + GetWorkPlace +  "&Trade=" + GetTrade + "&PublishDate=" + GetPublishDate + "&Key=" + Server.UrlEncode(GetKey) +  "&PageNo=1" ;
				hyl_FootFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + GetJobType + "&WorkPlace=" + GetWorkPlace +  "&Trade=" + GetTrade + "&PublishDate=" + GetPublishDate + "&Key=" + Server.UrlEncode(GetKey) +  "&PageNo=1";

				hyl_HeadPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + GetJobType + "&WorkPlace=" + GetWorkPlace +  "&Trade=" + GetTrade + "&PublishDate=" + GetPublishDate + "&Key=" + Server.UrlEncode(GetKey) +  "&PageNo=" + Convert.ToString(CurrentPage - 1);
				hyl_FootPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + GetJobType + "&WorkPlace=" + GetWorkPlace +  "&Trade=" + GetTrade + "&PublishDate=" + GetPublishDate + "&Key=" + Server.UrlEncode(GetKey) +  "&PageNo=" + Convert.ToString(CurrentPage - 1);
			}
			else
			{
				hyl_HeadFirst.ForeColor = Color.Gray;
				hyl_FootFirst.ForeColor = Color.Gray;
				hyl_HeadPrev.ForeColor = Color.Gray;
				hyl_FootPrev.ForeColor = Color.Gray;
			}

			// On the last page, Next and Last get no URL and are greyed. Otherwise they point to
			// CurrentPage+1 and to PageCount.
			if(!objPds.IsLastPage)
			{
				hyl_HeadNext.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + GetJobType + "&WorkPlace=" + GetWorkPlace +  "&Trade=" + GetTrade + "&PublishDate=" + GetPublishDate + "&Key=" + Server.UrlEncode(GetKey) +  "&PageNo=" + Convert.ToString(CurrentPage +1);
				hyl_FootNext.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + GetJobType + "&WorkPlace=" + GetWorkPlace +  "&Trade=" + GetTrade + "&PublishDate=" + GetPublishDate + "&Key=" + Server.UrlEncode(GetKey) +  "&PageNo=" + Convert.ToString(CurrentPage + 1);

				hyl_HeadLast.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + GetJobType + "&WorkPlace=" + GetWorkPlace +  "&Trade=" + GetTrade + "&PublishDate=" + GetPublishDate + "&Key=" + Server.UrlEncode(GetKey) +  "&PageNo=" + objPds.PageCount;
				hyl_FootLast.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + GetJobType + "&WorkPlace=" + GetWorkPlace +  "&Trade=" + GetTrade + "&PublishDate=" + GetPublishDate + "&Key=" + Server.UrlEncode(GetKey) +  "&PageNo=" + objPds.PageCount;
			}
			else
			{
				hyl_HeadNext.ForeColor = Color.Gray;
				hyl_FootNext.ForeColor = Color.Gray;
				hyl_HeadLast.ForeColor = Color.Gray;
				hyl_FootLast.ForeColor = Color.Gray;
			}

			
			// Binding the paged source puts only the current page's rows into the DataList. The
			// view is disposed only after DataBind has finished reading it.
			lit_JobList.DataSource = objPds;
			lit_JobList.DataBind();

			dv.Dispose();
		}

		/// <summary>
		/// Only Item and AlternatingItem rows carry data, so header, footer and separator items are
		/// skipped. Columns are read by position from ItemArray (0, 1, 5, 6 and 8 to 13), so the
		/// search result's column order must match these indexes.
		/// </summary>
		protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_WorkPlace = (Label)e.Item.FindControl ("lbl_WorkPlace");
				Label lbl_MonthPay = (Label)e.Item.FindControl ("lbl_MonthPay");
				Label lbl_CompanyProperty = (Label)e.Item.FindControl ("lbl_CompanyProperty");
				Label lbl_CompanyEmployee = (Label)e.Item.FindControl ("lbl_CompanyEmployee");
				Label lbl_Degree = (Label)e.Item.FindControl ("lbl_Degree");
				Label lbl_Mans = (Label)e.Item.FindControl ("lbl_Mans");
				Label lbl_JobDesc = (Label)e.Item.FindControl ("lbl_JobDesc");
				
				string StrJobid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string StrComid  = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string StrCompanyProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string StrCompanyEmployee = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string StrWorkPlace  = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string StrMonthPay = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string StrUnsettled   = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string StrDegree = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string StrMans = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string StrJobDesc  = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				
				// Only the first '|'-separated work place is shown. That entry is split on '-',
				// and its first two parts go to System_Place_Read; for example, "a-b|c-d" looks up
				// a and b.
				if (StrWorkPlace!=System.DBNull.Value.ToString() && StrWorkPlace.Length>0)
				{
					string[] place = StrWorkPlace.Split('|');
					string[] one = place[0].Split('-');
					lbl_WorkPlace.Text = systems.System_Place_Read(one[0],one[1],"1");   
				}

				// An unsettled flag of "1" replaces any pay value with a fixed label. Otherwise
				// the pay code is formatted by Company_MonthPay.
				if (StrUnsettled == "1")
					lbl_MonthPay.Text = "面议";
				else
					if (StrMonthPay!=System.DBNull.Value.ToString())
					    lbl_MonthPay.Text = publics.Company_MonthPay(StrMonthPay);

				// A "0" code for company property or employee count leaves that label untouched.
				if (StrCompanyProperty!=System.DBNull.Value.ToString() && StrCompanyProperty!="0")
					lbl_CompanyProperty.Text = publics.Company_Property(StrCompanyProperty);

				if (StrCompanyEmployee!=System.DBNull.Value.ToString() && StrCompanyEmployee!="0")
					lbl_CompanyEmployee.Text = publics.Company_Employee(StrCompanyEmployee);

				// Degree "0" gets a fixed label, and every other value is looked up through
				// System_Degree_Read.
				if (StrDegree=="0")
					lbl_Degree.Text = "不限";
				else
					lbl_Degree.Text = systems.System_Degree_Read(StrDegree,"1");
				
				// A headcount of "0" is shown as a fixed label, and any other count is shown as it
				// is.
				if (StrMans!=System.DBNull.Value.ToString())
				    if (StrMans=="0")
						lbl_Mans.Text = "若干";
					else
						lbl_Mans.Text = StrMans.ToString() ;

				// Newlines and spaces are removed before the length check. Text over 110
				// characters is cut to 110, HTML-encoded and followed by a link to the job detail
				// page built from the company and job ids, so 150 characters show 110 plus the
				// link. Shorter text is only encoded.
				if (StrJobDesc!=System.DBNull.Value.ToString() && StrJobDesc.Length>0)
				{
					StrJobDesc  = StrJobDesc.Replace("\n",""); 
					StrJobDesc  = StrJobDesc.Replace(" ",""); 

					if (StrJobDesc.Length>110)
						lbl_JobDesc.Text = HttpUtility.HtmlEncode(StrJobDesc.Substring(0,110)) + " <a href=../Company/Browse/JobDetail.aspx?Comid=" + StrComid + "&Jobid=" + StrJobid + " target=_blank><u>更详细</u></a>...";
					else
						lbl_JobDesc.Text = HttpUtility.HtmlEncode(StrJobDesc);
				}

			}
		}

		/// <summary>
		/// Rebuilds the filters from the request in the same way JobList_Read does, then redirects
		/// with the number typed in the header box. JobList_Read validates that number on the next
		/// request, so a bad entry lands on page 1.
		/// </summary>
		protected void btn_HeadGo_Click(object sender, System.EventArgs e)
		{
			string GetPageNo;
			
			string GetJobType = "";
			string GetWorkPlace = "";
			string GetTrade = "0";
			string GetPublishDate = "0";
			string GetKey = "";

			if (Request.Params["JobType"]!=null)
				GetJobType = publics.ReplaceString (Request.Params["JobType"].ToString());

			if (Request.Params["WorkPlace"]!=null)
				GetWorkPlace = publics.ReplaceString (Request.Params["WorkPlace"].ToString());

			if (Request.Params["Trade"]!=null)
				if (publics.IsNumeric(Request.Params["Trade"].ToString()))
					GetTrade = publics.ReplaceString (Request.Params["Trade"].ToString());

			if (Request.Params["PublishDate"]!=null)
				if (publics.IsNumeric(Request.Params["PublishDate"].ToString()))
					GetPublishDate = publics.ReplaceString (Request.Params["PublishDate"].ToString());

			if (Request.Params["Key"]!=null)
				GetKey = publics.ReplaceString (Request.Params["Key"].ToString());

			GetPageNo = publics.ReplaceString (txt_HeadPageNo.Text.ToString());
			Response.Redirect (Request.CurrentExecutionFilePath.ToString() + "?JobType=" + GetJobType + "&WorkPlace=" + GetWorkPlace +  "&Trade=" + GetTrade + "&PublishDate=" + GetPublishDate + "&Key=" + Server.UrlEncode(GetKey) +  "&PageNo=" + GetPageNo.ToString());
		}

		/// <summary>
		/// Works like the header handler but takes the page number from the footer box. Both boxes
		/// start with the same value, so the clicked button's own box decides the target page.
		/// </summary>
		protected void btn_FootGo_Click(object sender, System.EventArgs e)
		{
			string GetPageNo;

			string GetJobType = "";
			string GetWorkPlace = "";
			string GetTrade = "0";
			string GetPublishDate = "0";
			string GetKey = "";

			if (Request.Params["JobType"]!=null)
				GetJobType = publics.ReplaceString (Request.Params["JobType"].ToString());

			if (Request.Params["WorkPlace"]!=null)
				GetWorkPlace = publics.ReplaceString (Request.Params["WorkPlace"].ToString());

			if (Request.Params["Trade"]!=null)
				if (publics.IsNumeric(Request.Params["Trade"].ToString()))
					GetTrade = publics.ReplaceString (Request.Params["Trade"].ToString());

			if (Request.Params["PublishDate"]!=null)
				if (publics.IsNumeric(Request.Params["PublishDate"].ToString()))
					GetPublishDate = publics.ReplaceString (Request.Params["PublishDate"].ToString());

			if (Request.Params["Key"]!=null)
				GetKey = publics.ReplaceString (Request.Params["Key"].ToString());

			GetPageNo = publics.ReplaceString (txt_FootPageNo.Text.ToString());
			Response.Redirect (Request.CurrentExecutionFilePath.ToString() + "?JobType=" + GetJobType + "&WorkPlace=" + GetWorkPlace +  "&Trade=" + GetTrade + "&PublishDate=" + GetPublishDate + "&Key=" + Server.UrlEncode(GetKey) +  "&PageNo=" + GetPageNo.ToString());

		}
		
	}
}
