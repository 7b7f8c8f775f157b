/*
 * Shows a paged list of campus job postings filtered by query-string criteria. On the first
 * (non-postback) request, Page_Load reads site parameters, which can end the response if the site
 * is closed, and then runs the search. The search result is wrapped in a 20-row PagedDataSource,
 * the requested page is clamped, header and footer summaries and navigation links are built, and
 * the DataList is bound. JobList_ItemDataBound turns each row's codes into display text through
 * the helper lookups. The two Go buttons rebuild the same filters and redirect, so every page
 * change comes back as a fresh first load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient; 

using DranoVio.Components;

namespace DranoVio.Campus
{
	/// <summary>
	/// Code-behind whose controls are declared as protected fields below; head and foot controls
	/// mirror each other and always receive the same values.
	/// </summary>
	public class JobSearch_Result : System.Web.UI.Page
	{
		/// <summary>
		/// Filled from the site parameter row; it stays null when the reader comes back null.
		/// </summary>
		public string pub_WebName;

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
		/// Helper instances shared by the list builder, the row formatter and the Go handlers.
		/// </summary>
		private DranoVio.Components.Publics cls_Pub = new DranoVio.Components.Publics();
		private DranoVio.Components.Systems cls_Sys = new DranoVio.Components.Systems();
		private DranoVio.Components.CampusDB cls_Cam = new DranoVio.Components.CampusDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Postbacks come only from the Go buttons, which redirect, so the search and binding
			// run just on GET requests.
			if(!this.Page.IsPostBack)
			{				
				Get_System_Parameter();
				Get_JobList();
			}
		}

		#region 站点基本信息
		///<summary>站点基本信息</summary>
		private void Get_System_Parameter()
		{
			//站点基本信息
			int ID = 0;
			DranoVio.Components.Systems cls_Sys = new DranoVio.Components.Systems();
			// Parameter row for ID 0; the reader is used only if non-null and is closed on both
			// paths.
			SqlDataReader drSys = cls_Sys.System_Parameter_Title(ID.ToString());
			if(drSys != null)
			{
				// WebState is compared to the "False" string; if it matches, CloseInfo is written
				// and Response.End stops the page, so no list is built.
				if(drSys["WebState"].ToString()==System.Boolean.FalseString)
				{
					Response.Write(drSys["CloseInfo"].ToString());
					drSys.Close();
					Response.End();
				}
				//站点名称
				pub_WebName = drSys["WebName"].ToString();
				drSys.Close();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit so Page_Load is attached to Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调了用是 ASP.NET Web 窗体设计器所必需的。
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

		#region 校园招聘职位列表
		///<summary>校园招聘职位列表</summary> 
		private void Get_JobList()
		{
            // Trade and PublishDate default to "0" while the text filters default to empty; these
            // same defaults are rebuilt in both Go handlers.
            char strN1 = '0';
			string strJobType = "";
			string strWorkPlace = "";
			string strTrade = strN1.ToString();
			string strPublishDate = strN1.ToString();
			string strKey = "";

            // Passed as the last search argument, always as "0".
            char strN2 = '0';
			if(Request.Params["JobType"]!=null)
				strJobType = cls_Pub.ReplaceString(Request.Params["JobType"].ToString());
			if(Request.Params["WorkPlace"]!=null)
				strWorkPlace = cls_Pub.ReplaceString(Request.Params["WorkPlace"].ToString());
			// Trade and PublishDate are taken only when numeric, otherwise the "0" defaults stay.
			if(Request.Params["Trade"]!=null && cls_Pub.IsNumeric(Request.Params["Trade"].ToString()))
				strTrade = cls_Pub.ReplaceString(Request.Params["Trade"].ToString());
			if(Request.Params["PublishDate"]!=null && cls_Pub.IsNumeric(Request.Params["PublishDate"].ToString()))
				strPublishDate = cls_Pub.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["Key"]!=null)
				strKey = cls_Pub.ReplaceString(Request.Params["Key"].ToString());
			//全部招聘职位
			DataView dvJobList = cls_Cam.Search_Job_CampusSearch(strJobType,strWorkPlace,strTrade,strPublishDate,strKey,strN2.ToString());
			
			//列表
			PagedDataSource pdJobList = new PagedDataSource();
			// DataSource and PageSize must be set before the page check below, because PageCount
			// is computed from them.
			pdJobList.DataSource = dvJobList;
			pdJobList.AllowPaging = true;
			pdJobList.PageSize = 20;
			int PageNo;
			if(Request.Params["PageNo"]!=null)
			{
				string strPageNo = cls_Pub.ReplaceString(Request.Params["PageNo"].ToString());
				if(cls_Pub.IsNumeric(strPageNo)==true)
					PageNo = (Convert.ToInt32(strPageNo)>=1 && Convert.ToInt32(strPageNo)<=pdJobList.PageCount)?Convert.ToInt32(strPageNo):1;
				else
					PageNo=1;
			}
			else
			{
				PageNo=1;
			}
			// CurrentPageIndex is zero-based, so page 1 is index 0.
			pdJobList.CurrentPageIndex = PageNo - 1;

			int intCountStart;
			int intCountEnd;
			// Worked example with 45 rows: page 2 gives start 21 and end 40; page 3 is the last
			// page, giving start 41 and end 45 (the total row count).
			intCountStart = pdJobList.PageSize*(PageNo-1)+1;
			if(!pdJobList.IsLastPage)
				intCountEnd = intCountStart-1+pdJobList.PageSize;
			else
				intCountEnd = dvJobList.Count;

			// Summary text shows the total rows, the row range and the page count, repeated in the
			// footer label.
			lbl_HeadPage.Text = "显示<font color=#FF3300>"+dvJobList.Count.ToString()+"</font>条，第<font color=#FF3300>"+intCountStart.ToString()+"-"+intCountEnd.ToString()+"</font>条，共<font color=#FF3300>"+pdJobList.PageCount.ToString()+"</font>页";
			lbl_FootPage.Text = "显示<font color=#FF3300>"+dvJobList.Count.ToString()+"</font>条，第<font color=#FF3300>"+intCountStart.ToString()+"-"+intCountEnd.ToString()+"</font>条，共<font color=#FF3300>"+pdJobList.PageCount.ToString()+"</font>页";
			txt_HeadPageNo.Text = PageNo.ToString();
			txt_FootPageNo.Text = PageNo.ToString();
			// Links get a URL only when there is a page to move to; otherwise they are greyed and
			// keep no NavigateUrl.
			if(!pdJobList.IsFirstPage)
			{
				// Every link carries all filters so the next GET repeats the same search; only Key
				// is URL-encoded.
				hyl_HeadFirst.NavigateUrl = Request.CurrentExecutionFilePath+"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&Trade="+strTrade+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo=1";
				hyl_FootFirst.NavigateUrl = Request.CurrentExecutionFilePath+"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&Trade="+strTrade+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo=1";
				hyl_HeadPrev.NavigateUrl = Request.CurrentExecutionFilePath+"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&Trade="+strTrade+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo="+Convert.ToString(PageNo-1);
				hyl_FootPrev.NavigateUrl = Request.CurrentExecutionFilePath+"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&Trade="+strTrade+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo="+Convert.ToString(PageNo-1);
			}
			else
			{
				hyl_HeadFirst.ForeColor = System.Drawing.Color.Gray;
				hyl_FootFirst.ForeColor = System.Drawing.Color.Gray;
				hyl_HeadPrev.ForeColor = System.Drawing.Color.Gray;
				hyl_FootPrev.ForeColor = System.Drawing.Color.Gray;
			}
			// Next and Last point to PageNo+1 and PageCount, mirroring the First/Prev block above.
			if(!pdJobList.IsLastPage)
			{
				hyl_HeadNext.NavigateUrl = Request.CurrentExecutionFilePath+"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&Trade="+strTrade+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo="+Convert.ToString(PageNo+1);
				hyl_FootNext.NavigateUrl = Request.CurrentExecutionFilePath+"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&Trade="+strTrade+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo="+Convert.ToString(PageNo+1);
				hyl_HeadLast.NavigateUrl = Request.CurrentExecutionFilePath+"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&Trade="+strTrade+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo="+pdJobList.PageCount.ToString();
				hyl_FootLast.NavigateUrl = Request.CurrentExecutionFilePath+"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&Trade="+strTrade+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo="+pdJobList.PageCount.ToString();
			}
			else
			{
				hyl_HeadNext.ForeColor = System.Drawing.Color.Gray;
				hyl_FootNext.ForeColor = System.Drawing.Color.Gray;
				hyl_HeadLast.ForeColor = System.Drawing.Color.Gray;
				hyl_FootLast.ForeColor = System.Drawing.Color.Gray;
			}
			lit_JobList.DataSource = pdJobList;
			lit_JobList.DataBind();
			// The view is disposed only after DataBind has read it.
			dvJobList.Dispose();
		}
		protected void JobList_ItemDataBound(Object sender,DataListItemEventArgs e)
		{
			// Header, footer and separator items have no data row, so only Item and
			// AlternatingItem are formatted.
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_MonthPay = (Label)e.Item.FindControl("lbl_MonthPay");
				Label lbl_CompanyProperty = (Label)e.Item.FindControl("lbl_CompanyProperty");
				Label lbl_CompanyEmployee = (Label)e.Item.FindControl("lbl_CompanyEmployee");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
				Label lbl_JobDesc = (Label)e.Item.FindControl("lbl_JobDesc");

				// Columns are read by position, so the search result must keep this column order;
				// 0 and 1 are the job and company ids used in the detail link.
				string strComjobid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string strComid = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string strCompanyProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strCompanyEmployee = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string strWorkPlaceCode = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string strMonthPay = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string strIsPayOff = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string strDegreeCode = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string strMans = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string strJobDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

				// Only the first '|'-separated entry is used; it must contain a '-', since both
				// halves go to the place lookup, e.g. "12-3|15-7" reads "12" and "3".
				if(strWorkPlaceCode!=System.DBNull.Value.ToString() && strWorkPlaceCode.Length > 0)
				{
					char[] achrSplit={'|'};
					string[] arPlaceCode = strWorkPlaceCode.Split(achrSplit);
					char[] achrSplit_In={'-'};
					string[] arClassCode = arPlaceCode[0].Split(achrSplit_In);
					lbl_WorkPlace.Text = cls_Sys.System_Place_Read(arClassCode[0],arClassCode[1],"1");
				}
				// IsPayOff "1" overrides any stored pay figure with fixed text.
				if(strIsPayOff=="1")
					lbl_MonthPay.Text="面议";
				else if(strMonthPay!=System.DBNull.Value.ToString())
					lbl_MonthPay.Text=cls_Pub.Company_MonthPay(strMonthPay);
				// A code of "0" leaves the property and employee labels empty.
				if(strCompanyProperty!=System.DBNull.Value.ToString() && strCompanyProperty!="0")
					lbl_CompanyProperty.Text = cls_Pub.Company_Property(strCompanyProperty);
				if(strCompanyEmployee!=System.DBNull.Value.ToString() && strCompanyEmployee!="0")
					lbl_CompanyEmployee.Text = cls_Pub.Company_Employee(strCompanyEmployee);
				// Degree code "0" shows fixed text; any other code is looked up.
				if(strDegreeCode=="0")
					lbl_Degree.Text="不限";
				else
					lbl_Degree.Text = cls_Sys.System_Degree_Read(strDegreeCode,"1");
				// A head count of "0" shows fixed text; other values are shown as stored.
				if(strMans!=System.DBNull.Value.ToString())
					if(strMans=="0")
						lbl_Mans.Text="若干";
					else
						lbl_Mans.Text=strMans.ToString();
				if(strJobDesc!=System.DBNull.Value.ToString() && strJobDesc.Length > 0)
				{
					// Newlines and spaces are removed before measuring, so the 110-character cut
					// counts only the remaining characters.
					strJobDesc = strJobDesc.Replace("\n","");
					strJobDesc = strJobDesc.Replace(" ","");
					// Longer descriptions are cut at 110 characters, HTML-encoded, and followed by
					// a link to the job detail page built from the company and job ids.
					if(strJobDesc.Length > 110)
						lbl_JobDesc.Text = HttpUtility.HtmlEncode(strJobDesc.Substring(0,110))+" <a href=../Company/Browse/JobDetail.aspx?Comid="+strComid+"&Jobid="+strComjobid+" target=_blank><u>更详细</u></a>...";
					else
						lbl_JobDesc.Text = HttpUtility.HtmlEncode(strJobDesc);
				}
			}
		}
		#endregion

		#region 跳转
		///<summary>跳转</summary> 
		protected void btn_HeadGo_Click(object sender,EventArgs E)
		{
            char strN1 = '0';
			string strPageNo;
			string strJobType = "";
			string strWorkPlace = "";
			string strTrade = strN1.ToString();
			string strPublishDate = strN1.ToString();
			string strKey = "";

			if(Request.Params["JobType"]!=null)
				strJobType = cls_Pub.ReplaceString(Request.Params["JobType"].ToString());
			if(Request.Params["WorkPlace"]!=null)
				strWorkPlace = cls_Pub.ReplaceString(Request.Params["WorkPlace"].ToString());
			if(Request.Params["Trade"]!=null && cls_Pub.IsNumeric(Request.Params["Trade"].ToString()))
				strTrade = cls_Pub.ReplaceString(Request.Params["Trade"].ToString());
			if(Request.Params["PublishDate"]!=null && cls_Pub.IsNumeric(Request.Params["PublishDate"].ToString()))
				strPublishDate = cls_Pub.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["Key"]!=null)
				strKey = cls_Pub.ReplaceString(Request.Params["Key"].ToString());

			// The page text comes from the head box; the foot handler reads its own box.
			strPageNo = cls_Pub.ReplaceString(txt_HeadPageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&Trade="+strTrade+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo="+strPageNo.ToString());
		}
		/// <summary>
		/// Same as the head Go handler except that the page number is read from the footer text
		/// box.
		/// </summary>
		protected void btn_FootGo_Click(object sender,EventArgs E)
		{
            char strN1 = '0';
            string strPageNo;
			string strJobType = "";
			string strWorkPlace = "";
			string strTrade = strN1.ToString();
			string strPublishDate = strN1.ToString();
			string strKey = "";

			if(Request.Params["JobType"]!=null)
				strJobType = cls_Pub.ReplaceString(Request.Params["JobType"].ToString());
			if(Request.Params["WorkPlace"]!=null)
				strWorkPlace = cls_Pub.ReplaceString(Request.Params["WorkPlace"].ToString());
			if(Request.Params["Trade"]!=null && cls_Pub.IsNumeric(Request.Params["Trade"].ToString()))
				strTrade = cls_Pub.ReplaceString(Request.Params["Trade"].ToString());
			if(Request.Params["PublishDate"]!=null && cls_Pub.IsNumeric(Request.Params["PublishDate"].ToString()))
				strPublishDate = cls_Pub.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["Key"]!=null)
				strKey = cls_Pub.ReplaceString(Request.Params["Key"].ToString());

			strPageNo = cls_Pub.ReplaceString(txt_FootPageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&Trade="+strTrade+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo="+strPageNo.ToString());
		}
		#endregion
	}
}
