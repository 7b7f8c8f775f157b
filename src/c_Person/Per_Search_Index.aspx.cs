/*
 * Shows a job search page for the subsite whose id is held in session. It has two lists:
 * recommended jobs and a paged list of results filtered by the query string. Page_Load checks the
 * session, stores the subsite id, and then runs Per_Bottom, Jobs_Best_Bind and JobList_Bind in
 * that order on the first request. Each list's ItemDataBound handler turns the raw codes in each
 * row into display text. The two Go buttons rebuild the same filters and redirect back to this
 * page with the page number the user typed.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Person
{
	/// <summary>
	/// Per_Search_Index 的摘要说明
	/// </summary>
	public class Per_Search_Index : System.Web.UI.Page
	{
		/// <summary>
		/// Header and footer pagers are mirrored sets of controls, and JobList_Bind fills both with
		/// identical text, links and page number.
		/// </summary>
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
		/// <summary>
		/// lit_JobList holds the current page of search results and lit_JobList_Best holds the
		/// recommended jobs; each has its own ItemDataBound handler below.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_JobList;
		protected System.Web.UI.WebControls.DataList lit_JobList_Best;
		
		/// <summary>
		/// bll supplies string cleaning, numeric checks and company code labels; bll_Systems
		/// supplies place and degree names; bll_Person runs the search; bll_Main runs a raw SQL
		/// read.
		/// </summary>
		Publics bll = new Publics();
		Systems bll_Systems = new Systems();
		PersonDB bll_Person = new PersonDB();
		Database bll_Main = new Database();
		
		/// <summary>
		/// pub_WebName is filled by Per_Bottom. pub_Subid is copied from session in Page_Load and
		/// is used by every query, so it must be set before any bind method runs.
		/// </summary>
		public string pub_WebName;
		public string pub_Subid;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"] == null)
			{
				// Response.Redirect with a single argument ends the request, so no list is built
				// without a subsite id.
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				
				// The Go buttons post back and then redirect to a fresh request, and that request
				// binds the lists.
				if(!Page.IsPostBack)
				{
					// Per_Bottom runs first so that a closed site ends the response before either
					// list query runs.
					Per_Bottom();
					Jobs_Best_Bind();
					JobList_Bind();
				}
			}
		}
		
		//网站底部信息
		private void Per_Bottom()
		{
			Systems bll = new Systems();
			System.Data.SqlClient.SqlDataReader ParaDr;
			
			// If the reader comes back null, nothing is checked and pub_WebName stays null.
			ParaDr = bll.System_Parameter_Title(pub_Subid);
			if(ParaDr != null)
			{
				// WebState is compared as text with "False". For a closed site, the close message
				// is written, the reader is closed and the response ends, so nothing else renders.
				if(ParaDr["WebState"].ToString() == "False")
				{
					Response.Write(ParaDr["CloseInfo"].ToString());
					ParaDr.Close();
					Response.End();
				}
				pub_WebName = ParaDr["WebName"].ToString();
				ParaDr.Close();
			}
		}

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

		//职位列表
		private void JobList_Bind()
		{
			// ParaReserve and ParaMode are never changed and are passed to the search as they are.
			// PublishDate keeps "0" when it is missing or not numeric.
			string ParaJobType = "";
			string ParaWorkPlace = "";
			string ParaReserve = "0";
			string ParaPublishDate = "0";
			string ParaMode = "1";
			string ParaKey = "";
			
			if(Request.Params["JobType"] != null)
			{
				// Each filter passes through ReplaceString before it reaches the search or the
				// pager URLs.
				ParaJobType = bll.ReplaceString(Request.Params["JobType"].ToString());
			}
			if(Request.Params["WorkPlace"] != null)
			{
				ParaWorkPlace = bll.ReplaceString(Request.Params["WorkPlace"].ToString());
			}
			if(Request.Params["PublishDate"] != null && bll.IsNumeric(Request.Params["PublishDate"].ToString()))
			{
				ParaPublishDate = bll.ReplaceString(Request.Params["PublishDate"].ToString());
			}
			if(Request.Params["Key"] != null)
			{
				ParaKey = bll.ReplaceString(Request.Params["Key"].ToString());
			}
			
			int PageNo;
			// The search returns every matching row; PagedDataSource then takes a slice of 20 rows
			// in memory.
			DataView ReaderDv = bll_Person.Search_Job_Quick(ParaJobType,ParaWorkPlace,ParaReserve,ParaPublishDate,ParaMode,ParaKey,pub_Subid);
			PagedDataSource PageDpds = new PagedDataSource();
			
			PageDpds.DataSource = ReaderDv;
			PageDpds.AllowPaging = true;
			PageDpds.PageSize = 20;
			
			// A page number that is missing, not numeric, or outside 1..PageCount falls back to 1.
			// For example, with 45 rows PageCount is 3, so PageNo=5 shows page 1.
			if(Request.Params["PageNo"] != null)
			{
				string ParaPageNo = bll.ReplaceString(Request.Params["PageNo"].ToString());
				if(bll.IsNumeric(ParaPageNo))
				{
					// PageCount depends on the DataSource, AllowPaging and PageSize set above, so
					// those settings must come before this range check.
					if(System.Convert.ToInt32(ParaPageNo) >= 1 && System.Convert.ToInt32(ParaPageNo) <= PageDpds.PageCount)
					{
						PageNo = System.Convert.ToInt32(ParaPageNo);
					}
					else
					{
						PageNo = 1;
					}
				}
				else
				{
					PageNo = 1;
				}
			}
			else
			{
				PageNo = 1;
			}
			// CurrentPageIndex counts from zero, while PageNo counts from one.
			PageDpds.CurrentPageIndex = PageNo - 1;
			
			// Worked example with 45 rows: page 2 gives LowRecord 21 and, not being the last page,
			// HighRecord 40; page 3 is the last page, so HighRecord is the total, 45.
			int LowRecord = PageDpds.PageSize * (PageNo - 1) + 1;
			int HighRecord;
			if(!PageDpds.IsLastPage)
			{
				HighRecord = LowRecord + PageDpds.PageSize -1;	
			}
			else
			{
				HighRecord = ReaderDv.Count;
			}
			
			// Both labels get the same HTML: the total count, the record range shown and the page
			// count.
			lbl_HeadPage.Text = "显示<font color=#FF3300>" + ReaderDv.Count.ToString() + "</font>条，第<font color=#FF3300>" + LowRecord + "-" + HighRecord + "</font>条，共<font color=#FF3300>" + PageDpds.PageCount + "</font>页";
			lbl_FootPage.Text = "显示<font color=#FF3300>" + ReaderDv.Count.ToString() + "</font>条，第<font color=#FF3300>" + LowRecord + "-" + HighRecord + "</font>条，共<font color=#FF3300>" + PageDpds.PageCount + "</font>页";
			
			txt_HeadPageNo.Text = PageNo.ToString();
			txt_FootPageNo.Text = PageNo.ToString();
			
			// The base URL repeats the cleaned filters, URL-encoded with the request encoding, so
			// every pager link keeps the current search; each link then appends its own PageNo.
			string ParaUrl = Request.CurrentExecutionFilePath + "?JobType=" + HttpUtility.UrlEncode(ParaJobType, Request.ContentEncoding) + "&WorkPlace=" + HttpUtility.UrlEncode(ParaWorkPlace, Request.ContentEncoding) + "&PublishDate=" + HttpUtility.UrlEncode(ParaPublishDate, Request.ContentEncoding) + "&Key=" + HttpUtility.UrlEncode(ParaKey, Request.ContentEncoding);
			
			// On the first page the First and Prev links get no URL and are only greyed out. Next
			// and Last are handled the same way on the last page.
			if(!PageDpds.IsFirstPage)
			{
				hyl_HeadFirst.NavigateUrl = ParaUrl + "&PageNo=1";
				hyl_FootFirst.NavigateUrl = ParaUrl + "&PageNo=1";
				hyl_HeadPrev.NavigateUrl = ParaUrl + "&PageNo=" + System.Convert.ToString(PageNo - 1);
				hyl_FootPrev.NavigateUrl = ParaUrl + "&PageNo=" + System.Convert.ToString(PageNo - 1);
			}
			else
			{
				hyl_HeadFirst.ForeColor = Color.Gray;
				hyl_FootFirst.ForeColor = Color.Gray;
				hyl_HeadPrev.ForeColor = Color.Gray;
				hyl_FootPrev.ForeColor = Color.Gray;
			}
			if(!PageDpds.IsLastPage)
			{
				hyl_HeadNext.NavigateUrl = ParaUrl + "&PageNo=" + System.Convert.ToString(PageNo + 1);
				hyl_FootNext.NavigateUrl = ParaUrl + "&PageNo=" + System.Convert.ToString(PageNo + 1);
				hyl_HeadLast.NavigateUrl = ParaUrl + "&PageNo=" + PageDpds.PageCount;
				hyl_FootLast.NavigateUrl = ParaUrl + "&PageNo=" + PageDpds.PageCount;
			}
			else
			{
				hyl_HeadNext.ForeColor = Color.Gray;
				hyl_FootNext.ForeColor = Color.Gray;
				hyl_HeadLast.ForeColor = Color.Gray;
				hyl_FootLast.ForeColor = Color.Gray;
			}
			
			// DataBind raises JobList_ItemDataBound once per row on the page. The view is disposed
			// only after binding has finished.
			lit_JobList.DataSource = PageDpds;
			lit_JobList.DataBind();
			ReaderDv.Dispose();
		}
		
		//生成内容 显示数据
        protected void JobList_ItemDataBound(object sender,DataListItemEventArgs e)
		{
            // Only data rows are formatted; header, footer and separator items are skipped.
            if(e.Item.ItemType == ListItemType.AlternatingItem | e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_MonthPay = (Label)e.Item.FindControl("lbl_MonthPay");
				Label lbl_CompanyProperty = (Label)e.Item.FindControl("lbl_CompanyProperty");
				Label lbl_CompanyEmployee = (Label)e.Item.FindControl("lbl_CompanyEmployee");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
				Label lbl_JobDesc = (Label)e.Item.FindControl("lbl_JobDesc");
				
				// Columns are read by position: 0 Jobid, 1 Comid, 5 Property, 6 Employee, 8
				// WorkPlace, 9 MonthPay, 10 AsTalk, 11 Degree, 12 Mans, 13 JobDesc. This matches
				// the Select list in Jobs_Best_Bind, and the search view must use the same column
				// order.
				string _Jobid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string _Comid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string _Property = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string _Employee = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string _WorkPlace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string _MonthPay = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string _AsTalk = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string _Degree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string _Mans = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string _JobDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				
				// DBNull.Value.ToString() is the empty string, so this test and the ones below
				// only skip empty values.
				if(_WorkPlace != System.DBNull.Value.ToString() & _WorkPlace.Length > 0)
				{
					// Only the first '|' segment is used, split on '-'. For example, "10-3|12-5"
					// passes "10" and "3" to the place lookup.
					string[] ParaWorkPlace = _WorkPlace.Split('|')[0].Split('-');
					lbl_WorkPlace.Text = bll_Systems.System_Place_Read(ParaWorkPlace[0],ParaWorkPlace[1],"1");
				}
				// When AsTalk is "1", fixed negotiable-pay text is shown and MonthPay is ignored.
				if(_AsTalk == "1")
				{
					lbl_MonthPay.Text = "面议";
				}
				else if(_MonthPay != System.DBNull.Value.ToString())
				{
					lbl_MonthPay.Text = bll.Company_MonthPay(_MonthPay);
				}
				// A zero or empty code for property or employee size leaves that label blank.
				if(_Property != System.DBNull.Value.ToString() & _Property != "0")
				{
					lbl_CompanyProperty.Text = bll.Company_Property(_Property);
				}
				if(_Employee != System.DBNull.Value.ToString() & _Employee != "0")
				{
					lbl_CompanyEmployee.Text = bll.Company_Employee(_Employee);
				}
				// Degree "0" shows fixed no-requirement text; every other value, including empty,
				// goes to the degree lookup.
				if(_Degree == "0")
				{
					lbl_Degree.Text = "不限";
				}
				else
				{
					lbl_Degree.Text = bll_Systems.System_Degree_Read(_Degree,"1");
				}
				// Mans "0" shows fixed text for an unspecified head count; any other value is
				// shown as it is.
				if(_Mans != System.DBNull.Value.ToString())
				{
					if(_Mans == "0")
					{
						lbl_Mans.Text = "若干";
					}
					else
					{
						lbl_Mans.Text = _Mans.ToString();
					}
				}
				if(_JobDesc != System.DBNull.Value.ToString() & _JobDesc.Length > 0)
				{
					// Newlines and spaces are removed before the length test, so the 110-character
					// limit counts the stripped text.
					_JobDesc = _JobDesc.Replace("\n","");
					_JobDesc = _JobDesc.Replace(" ","");
					if(_JobDesc.Length > 110)
					{
						// Longer text is cut to 110 characters and HTML-encoded, followed by a
						// link to the static detail page named after the job id.
						lbl_JobDesc.Text = Server.HtmlEncode(_JobDesc.Substring(0,110)) + " <a href=../Html/JobDetail/" + _Jobid + ".html target=_blank><u>更详细</u></a>...";
					}
					else
					{
						lbl_JobDesc.Text = Server.HtmlEncode(_JobDesc);
					}
				}
			}
		}
		
		
		
		//推荐职位
		private void Jobs_Best_Bind()
		{
			// Selects active jobs still within ValidityDays of creation that are marked top and
			// still within TopDays of TopDate, for this subsite. Subid is parsed as Int64 before
			// it is added to the SQL, so a non-numeric value throws FormatException.
			string SqlPlus = "Select Jobid,Comid,Username,CompanyName,Trade,Property,Employee,JobName,WorkPlace,MonthPay,AsTalk,Degree,Mans,JobDesc,TopFlag,TopDate,TopDays,CreateDate From [bsv_Company_Browse_JobDetail] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And TopFlag=1 And DateDiff(d,TopDate,GetDate())<=TopDays And Subid=" + System.Convert.ToInt64(pub_Subid).ToString(System.Globalization.CultureInfo.InvariantCulture);
			
			// The recommended list is bound whole, with no paging.
			DataView ReaderDv = bll_Main.ReaderDataView(SqlPlus);
			lit_JobList_Best.DataSource = ReaderDv;
			lit_JobList_Best.DataBind();
			ReaderDv.Dispose();
		}

		//推荐职位 显示数据
        protected void JobList_Best_ItemDataBound(object sender,DataListItemEventArgs e)
		{
            // Applies the same formatting rules as JobList_ItemDataBound, using the same column
            // positions, to the recommended list's labels.
            if(e.Item.ItemType == ListItemType.AlternatingItem | e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_Best_WorkPlace = (Label)e.Item.FindControl("lbl_Best_WorkPlace");
				Label lbl_Best_MonthPay = (Label)e.Item.FindControl("lbl_Best_MonthPay");
				Label lbl_Best_CompanyProperty = (Label)e.Item.FindControl("lbl_Best_CompanyProperty");
				Label lbl_Best_CompanyEmployee = (Label)e.Item.FindControl("lbl_Best_CompanyEmployee");
				Label lbl_Best_Degree = (Label)e.Item.FindControl("lbl_Best_Degree");
				Label lbl_Best_Mans = (Label)e.Item.FindControl("lbl_Best_Mans");
				Label lbl_Best_JobDesc = (Label)e.Item.FindControl("lbl_Best_JobDesc");
				
				string _Jobid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string _Comid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string _Property = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string _Employee = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string _WorkPlace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string _MonthPay = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string _AsTalk = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string _Degree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string _Mans = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string _JobDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

				if(_WorkPlace != System.DBNull.Value.ToString() & _WorkPlace.Length > 0)
				{
					string[] ParaWorkPlace = _WorkPlace.Split('|')[0].Split('-');
					lbl_Best_WorkPlace.Text = bll_Systems.System_Place_Read(ParaWorkPlace[0],ParaWorkPlace[1],"1");
				}
				if(_AsTalk == "1")
				{
					lbl_Best_MonthPay.Text = "面议";
				}
				else if(_MonthPay != System.DBNull.Value.ToString())
				{
					lbl_Best_MonthPay.Text = bll.Company_MonthPay(_MonthPay);
				}
				if(_Property != System.DBNull.Value.ToString() & _Property != "0")
				{
					lbl_Best_CompanyProperty.Text = bll.Company_Property(_Property);
				}
				if(_Employee != System.DBNull.Value.ToString() & _Employee != "0")
				{
					lbl_Best_CompanyEmployee.Text = bll.Company_Employee(_Employee);
				}
				if(_Degree == "0")
				{
					lbl_Best_Degree.Text = "不限";
				}
				else
				{
					lbl_Best_Degree.Text = bll_Systems.System_Degree_Read(_Degree,"1");
				}
				if(_Mans != System.DBNull.Value.ToString())
				{
					if(_Mans == "0")
					{
						lbl_Best_Mans.Text = "若干";
					}
					else
					{
						lbl_Best_Mans.Text = _Mans.ToString();
					}
				}
				if(_JobDesc != System.DBNull.Value.ToString() & _JobDesc.Length > 0)
				{
					_JobDesc = _JobDesc.Replace("\n","");
					_JobDesc = _JobDesc.Replace(" ","");
					if(_JobDesc.Length > 110)
					{
						lbl_Best_JobDesc.Text = Server.HtmlEncode(_JobDesc.Substring(0,110)) + " <a href=../Html/JobDetail/" + _Jobid + ".html target=_blank><u>更详细</u></a>...";
					}
					else
					{
						lbl_Best_JobDesc.Text = Server.HtmlEncode(_JobDesc);
					}
				}
			}
		}
		
		//上顶部页码跳转
		protected void btn_HeadGo_Click(object sender, System.EventArgs e)
		{
			// Rebuilds the filters the same way JobList_Bind does, so the redirect keeps the
			// current search.
			string PageNoGoto;
			string ParaJobType = "";
			string ParaWorkPlace = "";
			string ParaPublishDate = "0";
			string ParaKey = "";
			
			if(Request.Params["JobType"] != null)
			{
				ParaJobType = bll.ReplaceString(Request.Params["JobType"].ToString());
			}
			if(Request.Params["WorkPlace"] != null)
			{
				ParaWorkPlace = bll.ReplaceString(Request.Params["WorkPlace"].ToString());
			}
			if(Request.Params["PublishDate"] != null && bll.IsNumeric(Request.Params["PublishDate"].ToString()))
			{
				ParaPublishDate = bll.ReplaceString(Request.Params["PublishDate"].ToString());
			}
			if(Request.Params["Key"] != null)
			{
				ParaKey = bll.ReplaceString(Request.Params["Key"].ToString());
			}
			
			// The typed page number is only cleaned here; JobList_Bind on the next request falls
			// back to page 1 if it is not numeric or out of range.
			PageNoGoto = bll.ReplaceString(txt_HeadPageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?JobType=" + HttpUtility.UrlEncode(ParaJobType, Request.ContentEncoding) + "&WorkPlace=" + HttpUtility.UrlEncode(ParaWorkPlace, Request.ContentEncoding) + "&PublishDate=" + HttpUtility.UrlEncode(ParaPublishDate, Request.ContentEncoding) + "&Key=" + HttpUtility.UrlEncode(ParaKey, Request.ContentEncoding) + "&PageNo=" + PageNoGoto);
		}
		
		//上底部页码跳转
		protected void btn_FootGo_Click(object sender, System.EventArgs e)
		{
			// Same as btn_HeadGo_Click, but reads the footer page box.
			string PageNoGoto;
			string ParaJobType = "";
			string ParaWorkPlace = "";
			string ParaPublishDate = "0";
			string ParaKey = "";
			
			if(Request.Params["JobType"] != null)
			{
				ParaJobType = bll.ReplaceString(Request.Params["JobType"].ToString());
			}
			if(Request.Params["WorkPlace"] != null)
			{
				ParaWorkPlace = bll.ReplaceString(Request.Params["WorkPlace"].ToString());
			}
			if(Request.Params["PublishDate"] != null && bll.IsNumeric(Request.Params["PublishDate"].ToString()))
			{
				ParaPublishDate = bll.ReplaceString(Request.Params["PublishDate"].ToString());
			}
			if(Request.Params["Key"] != null)
			{
				ParaKey = bll.ReplaceString(Request.Params["Key"].ToString());
			}
			
			// Because the filters come from the current request and only the page box differs, the
			// two Go buttons must stay in step with each other.
			PageNoGoto = bll.ReplaceString(txt_FootPageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?JobType=" + HttpUtility.UrlEncode(ParaJobType, Request.ContentEncoding) + "&WorkPlace=" + HttpUtility.UrlEncode(ParaWorkPlace, Request.ContentEncoding) + "&PublishDate=" + HttpUtility.UrlEncode(ParaPublishDate, Request.ContentEncoding) + "&Key=" + HttpUtility.UrlEncode(ParaKey, Request.ContentEncoding) + "&PageNo=" + PageNoGoto);
		}
	}
}
