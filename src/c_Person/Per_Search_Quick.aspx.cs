/*
 * Renders one site's job search results page, with the site picked by the session's Subid. On the
 * first request it checks that the site is open, binds a list of currently promoted jobs, then
 * runs a search filtered by query-string parameters and binds one 20-row page of the results. The
 * two DataList item handlers turn raw column values (codes, flags, encoded places) into display
 * text through the Publics and Systems helpers. The pager links and both Go buttons rebuild the
 * same query string, so every page change is a fresh GET that Show_JobList reads and clamps. Subid
 * must be in session first, because pub_Subid feeds all three queries.
 */
namespace DranoVio.c_Person
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using DranoVio.Components;

	public class Per_Search_Quick : System.Web.UI.Page
	{
		/// <summary>
		/// The header pager controls here and the footer ones below mirror each other, and
		/// Show_JobList fills each pair with identical text, links and colours.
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
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.DataList lit_JobList;
		protected System.Web.UI.WebControls.DataList lit_JobList_Best;
		/// <summary>
		/// Set by Page_Setup from the site parameter row, so it stays null on postbacks and when no
		/// parameter row comes back.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Copied from session on every request, postbacks included, before any list is bound.
		/// </summary>
		public string pub_Subid;
		/// <summary>
		/// These helper components are created with each page instance and are shared by the item
		/// handlers and the search code.
		/// </summary>
		DranoVio.Components.Publics dcmPublic = new DranoVio.Components.Publics();
		DranoVio.Components.Systems dcmSystem = new DranoVio.Components.Systems();
		DranoVio.Components.PersonDB dcmPerson = new DranoVio.Components.PersonDB();
		DranoVio.Components.Database dcmDatabase = new DranoVio.Components.Database();
		private void Page_Load(object sender, System.EventArgs e)
		{
			// With no Subid the user is sent to the index page; nothing else on the page can run
			// without it.
			if(Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx"); 
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// Postbacks only come from the Go buttons, and their handlers redirect to a fresh
				// GET, so binding on the non-postback request is enough.
				if(!Page.IsPostBack)
				{
					// Page_Setup runs first because it can end the response when the site is
					// closed, and then neither list is queried.
					Page_Setup();
					Show_JobList_Best();
					Show_JobList();
				}
			}
		}

		private void Page_Setup()
		{
			DranoVio.Components.Systems Systems = new DranoVio.Components.Systems();
			// The reader's columns are read directly without a Read call here. When it is null,
			// setup is skipped and pub_WebName is left unset.
			SqlDataReader dr = Systems.System_Parameter_Title(pub_Subid);
			if(dr != null)
			{
				// The flag is compared as text. When the site is closed, its close message is the
				// whole response, and the reader is closed before Response.End stops the page.
				if(dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString()); 
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent attaches Page_Load before base.OnInit runs.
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
		#region 职位列表
		/// <summary>
		/// Binds jobs that are active (JobFlag=1), still inside their ValidityDays window, flagged
		/// TopFlag=1 and inside their TopDays promotion window. For example, a job topped 3 days
		/// ago with TopDays 7 is listed.
		/// </summary>
		private void Show_JobList_Best()
		{
			//定义变量
			string pub_Subid;
			pub_Subid = this.pub_Subid;
			int subidValue;
			// A non-numeric Subid parses to 0, so only an integer is ever put into the SQL text.
			int.TryParse(pub_Subid, out subidValue);
			// The item handlers read columns by position, so this select list has to keep its
			// order: Jobid 0, Comid 1, Property 5, Employee 6, WorkPlace 8 up to JobDesc 13.
			string sql = "Select Jobid,Comid,Username,CompanyName,Trade,Property,Employee,JobName,WorkPlace,MonthPay,AsTalk,Degree,Mans,JobDesc,TopFlag,TopDate,TopDays,CreateDate From [bsv_Company_Browse_JobDetail] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And TopFlag=1 And DateDiff(d,TopDate,GetDate())<=TopDays And Subid=" + subidValue.ToString();
			//显示职位
			DataView dataview=dcmDatabase.ReaderDataView(sql);
			lit_JobList_Best.DataSource=dataview;
			lit_JobList_Best.DataBind();
			// The view is disposed only after DataBind has created the list items from it.
			dataview.Dispose();
		}
		/// <summary>
		/// Formats each promoted-job row. The text assigned to each label depends on the value of
		/// that row's column.
		/// </summary>
		protected void JobList_Best_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Only Item and AlternatingItem carry a DataItem row, so header, footer and separator
			// items are skipped.
			if(e.Item.ItemType == ListItemType.AlternatingItem | e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_Best_WorkPlace = (Label)e.Item.FindControl("lbl_Best_WorkPlace");
				Label lbl_Best_MonthPay = (Label)e.Item.FindControl("lbl_Best_MonthPay");
				Label lbl_Best_CompanyProperty = (Label)e.Item.FindControl("lbl_Best_CompanyProperty");
				Label lbl_Best_CompanyEmployee = (Label)e.Item.FindControl("lbl_Best_CompanyEmployee");
				Label lbl_Best_Degree = (Label)e.Item.FindControl("lbl_Best_Degree");
				Label lbl_Best_Mans = (Label)e.Item.FindControl("lbl_Best_Mans");
				Label lbl_Best_JobDesc = (Label)e.Item.FindControl("lbl_Best_JobDesc");
				// Values are read by ordinal from the row, matching the select order in
				// Show_JobList_Best.
				string jobid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string comid = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string property = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string employee = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string workplace = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string monthpay = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string astalk = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string mans = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string jobdesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				// DBNull.Value.ToString() is the empty string, so both tests check for an empty
				// value. Only the first '|' entry is used, split on '-'. For example,
				// "12-34|56-78" looks up "12" and "34", so the first entry must contain a '-'.
				if(workplace != System.DBNull.Value.ToString() && workplace.Length > 0)
				{
					string[] ArrayPro,ArrayPro2;
					ArrayPro=workplace.Split('|');
					ArrayPro2=ArrayPro[0].Split('-');
					lbl_Best_WorkPlace.Text = dcmSystem.System_Place_Read(ArrayPro2[0],ArrayPro2[1],"1");
				}
				// AsTalk "1" shows the negotiable text and ignores MonthPay completely.
				if(astalk == "1")
				{
					lbl_Best_MonthPay.Text = "面议";
				}
				else
				{
					if(monthpay != System.DBNull.Value.ToString())
					{
						lbl_Best_MonthPay.Text = dcmPublic.Company_MonthPay(monthpay);
					}
				}
				// For property and employee, "0" counts as not set, and the label keeps its
				// template value.
				if(property != System.DBNull.Value.ToString() && property != "0")
				{
					lbl_Best_CompanyProperty.Text = dcmPublic.Company_Property(property);
				}
				if(employee != System.DBNull.Value.ToString() && employee != "0")
				{
					lbl_Best_CompanyEmployee.Text = dcmPublic.Company_Employee(employee);
				}
				// Degree "0" shows the no-requirement text. Any other value, empty included, goes
				// to the degree lookup.
				if(degree == "0")
				{
					lbl_Best_Degree.Text = "不限";
				}
				else
				{
					lbl_Best_Degree.Text = dcmSystem.System_Degree_Read(degree,"1");
				}
				// Mans "0" shows an unspecified-count text; any other value is shown as it is.
				if(mans != System.DBNull.Value.ToString())
				{
					if(mans == "0")
					{
						lbl_Best_Mans.Text = "若干";
					}
					else
					{
						lbl_Best_Mans.Text = mans.ToString();
					}
				}
				// Newlines and spaces are stripped before measuring. Above 110 characters, the
				// first 110 are HTML-encoded and a link to the job's static detail page is added
				// after encoding, so it stays markup. For example, a 150-character description
				// shows 110 characters and the link.
				if(jobdesc != System.DBNull.Value.ToString() && jobdesc.Length > 0)
				{
					jobdesc = jobdesc.Replace("\n","");
					jobdesc = jobdesc.Replace(" ","");
					if(jobdesc.Length > 110)
					{
						lbl_Best_JobDesc.Text = HttpUtility.HtmlEncode(jobdesc.Substring(0,110)) + " <a href=../Html/JobDetail/" + HttpUtility.UrlEncode(jobid) + ".html target=_blank><u>更详细</u></a>...";
					}
					else
					{
						lbl_Best_JobDesc.Text = HttpUtility.HtmlEncode(jobdesc);
					}
				}
			}
		}
		/// <summary>
		/// Reads the filters from the request, runs the quick search, picks the current page and
		/// fills both pagers and the main list.
		/// </summary>
		private void Show_JobList()
		{
			//定义变量
			string pub_Subid;
			pub_Subid = this.pub_Subid;
			// These defaults are used when a parameter is missing: Trade "0", KeyClass "1",
			// PublishDate "0", the others empty.
			string keyJob = "" ;
			string keyWorkPlace = "";
			string keyTrade = "0" ;
			string keyKeyClass = "1" ;
			string keyPublishDate = "0";
			string keyPageNo = "";
			string keyKey = "";
			if(Request.Params["JobType"] != null)
			{
				keyJob = dcmPublic.ReplaceString(Request.Params["JobType"].ToString());
			}
			if(Request.Params["WorkPlace"] != null)
			{
				keyWorkPlace = dcmPublic.ReplaceString(Request.Params["WorkPlace"].ToString());
			}
			if(Request.Params["Trade"] != null)
			{
				// Trade and PublishDate are accepted only when IsNumeric passes; otherwise the "0"
				// default stays. The other filters only pass through ReplaceString.
				if(dcmPublic.IsNumeric(Request.Params["Trade"].ToString()))
				{
					keyTrade = dcmPublic.ReplaceString(Request.Params["Trade"].ToString());
				}
			}
			if(Request.Params["KeyClass"] != null)
			{
				keyKeyClass = dcmPublic.ReplaceString(Request.Params["KeyClass"].ToString());
			}
			if(Request.Params["PublishDate"] != null)
			{
				if(dcmPublic.IsNumeric(Request.Params["PublishDate"].ToString()))
				{
					keyPublishDate = dcmPublic.ReplaceString(Request.Params["PublishDate"].ToString());
				}
			}
			if(Request.Params["Key"] != null)
			{
				keyKey = dcmPublic.ReplaceString(Request.Params["Key"].ToString());
			}
			DataView dataview = dcmPerson.Search_Job_Quick(keyJob,keyWorkPlace,keyTrade,keyPublishDate,keyKeyClass,keyKey,pub_Subid);
			PagedDataSource pd = new PagedDataSource();
			pd.DataSource = dataview;
			pd.AllowPaging = true;
			// PageCount and IsLastPage below both come from this page size of 20 and the row count
			// of the view.
			pd.PageSize = 20;
			int NowPageNo;
			if(Request.Params["PageNo"] != null)
			{
				keyPageNo = dcmPublic.ReplaceString(Request.Params["PageNo"].ToString());
				if(dcmPublic.IsNumeric(keyPageNo))
				{
					// Only 1 to PageCount is accepted; anything else, and a non-numeric value,
					// falls back to page 1. With no results PageCount is 0, so page 1 is used.
					if(Convert.ToInt32(keyPageNo) >= 1 & Convert.ToInt32(keyPageNo) <= pd.PageCount)
					{
						NowPageNo = Convert.ToInt32(keyPageNo);
					}
					else
					{
						NowPageNo = 1;
					}
				}
				else
				{
					NowPageNo = 1;
				}
			}
			else
			{
				NowPageNo = 1;
			}
			// NowPageNo counts from one, but CurrentPageIndex counts from zero.
			pd.CurrentPageIndex = NowPageNo - 1;
			int NowShowPageFirstNo;
			int NowShowPageLastNo;
			// Example: page 3 of size 20 starts at row 41 and ends at 60. If page 3 is the last
			// page and there are 57 rows, the range is 41-57.
			NowShowPageFirstNo = pd.PageSize * (NowPageNo - 1) + 1;
			if(pd.IsLastPage == false)
			{
				NowShowPageLastNo = NowShowPageFirstNo - 1 + pd.PageSize;
			}
			else
			{
				NowShowPageLastNo = dataview.Count;
			}
			// The text shows the total rows, the shown range and the page count; the footer gets
			// the same text.
			lbl_HeadPage.Text = "显示<font color=#FF3300>" + dataview.Count + "</font>条，第<font color=#FF3300>" + NowShowPageFirstNo + "-" + NowShowPageLastNo + "</font>条，共<font color=#FF3300>" + pd.PageCount + "</font>页";
			lbl_FootPage.Text = "显示<font color=#FF3300>" + dataview.Count + "</font>条，第<font color=#FF3300>" + NowShowPageFirstNo + "-" + NowShowPageLastNo + "</font>条，共<font color=#FF3300>" + pd.PageCount + "</font>页";
			txt_HeadPageNo.Text = NowPageNo.ToString();
			txt_FootPageNo.Text = NowPageNo.ToString();
			// Encoding happens after the search, so the search used the raw values. Trade and
			// PublishDate are left as they are since they passed the numeric check.
			keyJob = HttpUtility.UrlEncode(keyJob, Request.ContentEncoding);
			keyWorkPlace = HttpUtility.UrlEncode(keyWorkPlace, Request.ContentEncoding);
			keyKeyClass = HttpUtility.UrlEncode(keyKeyClass, Request.ContentEncoding);
			keyKey = HttpUtility.UrlEncode(keyKey, Request.ContentEncoding);
			// On the first page the First and Prev links get no URL and are greyed, so they render
			// without a target; the last-page case does the same to Next and Last.
			if(pd.IsFirstPage == false)
			{
				hyl_HeadFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + keyJob + "&WorkPlace=" + keyWorkPlace + "&Trade=" + keyTrade + "&PublishDate=" + keyPublishDate + "&KeyClass=" + keyKeyClass + "&Key=" + keyKey + "&PageNo=1";
				hyl_FootFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + keyJob + "&WorkPlace=" + keyWorkPlace + "&Trade=" + keyTrade + "&PublishDate=" + keyPublishDate + "&KeyClass=" + keyKeyClass + "&Key=" + keyKey + "&PageNo=1";
				hyl_HeadPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + keyJob + "&WorkPlace=" + keyWorkPlace + "&Trade=" + keyTrade + "&PublishDate=" + keyPublishDate + "&KeyClass=" + keyKeyClass + "&Key=" + keyKey + "&PageNo=" + Convert.ToString(NowPageNo-1);
				hyl_FootPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + keyJob + "&WorkPlace=" + keyWorkPlace + "&Trade=" + keyTrade + "&PublishDate=" + keyPublishDate + "&KeyClass=" + keyKeyClass + "&Key=" + keyKey + "&PageNo=" + Convert.ToString(NowPageNo-1);
			}
			else
			{
				hyl_HeadFirst.ForeColor = Color.Gray;
				hyl_FootFirst.ForeColor = Color.Gray;
				hyl_HeadPrev.ForeColor = Color.Gray;
				hyl_FootPrev.ForeColor = Color.Gray;
			}
			if(pd.IsLastPage == false)
			{
				hyl_HeadNext.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + keyJob + "&WorkPlace=" + keyWorkPlace + "&Trade=" + keyTrade + "&PublishDate=" + keyPublishDate + "&KeyClass=" + keyKeyClass + "&Key=" + keyKey + "&PageNo=" + Convert.ToString(NowPageNo+1);
				hyl_FootNext.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + keyJob + "&WorkPlace=" + keyWorkPlace + "&Trade=" + keyTrade + "&PublishDate=" + keyPublishDate + "&KeyClass=" + keyKeyClass + "&Key=" + keyKey + "&PageNo=" + Convert.ToString(NowPageNo+1);
				hyl_HeadLast.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + keyJob + "&WorkPlace=" + keyWorkPlace + "&Trade=" + keyTrade + "&PublishDate=" + keyPublishDate + "&KeyClass=" + keyKeyClass + "&Key=" + keyKey + "&PageNo=" + pd.PageCount;
				hyl_FootLast.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + keyJob + "&WorkPlace=" + keyWorkPlace + "&Trade=" + keyTrade + "&PublishDate=" + keyPublishDate + "&KeyClass=" + keyKeyClass + "&Key=" + keyKey + "&PageNo=" + pd.PageCount;
			}
			else
			{
				hyl_HeadNext.ForeColor = Color.Gray;
				hyl_FootNext.ForeColor = Color.Gray;
				hyl_HeadLast.ForeColor = Color.Gray;
				hyl_FootLast.ForeColor = Color.Gray;
			}
			// Binding through the PagedDataSource gives the DataList only the current page's rows.
			lit_JobList.DataSource = pd;
			lit_JobList.DataBind();
			dataview.Dispose();
		}
		/// <summary>
		/// Formats rows of the paged list with the same rules as JobList_Best_ItemDataBound, but
		/// finds the unprefixed label IDs.
		/// </summary>
		protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem | e.Item.ItemType == ListItemType.Item)
			{
				Label WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				Label MonthPay = (Label)e.Item.FindControl("lbl_MonthPay");
				Label CompanyProperty = (Label)e.Item.FindControl("lbl_CompanyProperty");
				Label CompanyEmployee = (Label)e.Item.FindControl("lbl_CompanyEmployee");
				Label Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label Mans = (Label)e.Item.FindControl("lbl_Mans");
				Label JobDesc = (Label)e.Item.FindControl("lbl_JobDesc");
				string jobid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string comid = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string property = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string employee = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string workplace = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string monthpay = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string astalk = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string mans = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				// The ordinals here match the row layout used by the promoted list, so the search
				// results must return their columns in that same order.
				string jobdesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				if(workplace != System.DBNull.Value.ToString() && workplace.Length > 0)
				{
					string[] ArrayPro,ArrayPro2;
					ArrayPro=workplace.Split('|');
					ArrayPro2=ArrayPro[0].Split('-');
					WorkPlace.Text = dcmSystem.System_Place_Read(ArrayPro2[0],ArrayPro2[1],"1");
				}
				if(astalk == "1")
				{
					MonthPay.Text = "面议";
				}
				else
				{
					if(monthpay != System.DBNull.Value.ToString())
					{
						MonthPay.Text = dcmPublic.Company_MonthPay(monthpay);
					}
				}
				if(property != System.DBNull.Value.ToString() && property != "0")
				{
					CompanyProperty.Text = dcmPublic.Company_Property(property);
				}
				if(employee != System.DBNull.Value.ToString() && employee != "0")
				{
					CompanyEmployee.Text = dcmPublic.Company_Employee(employee);
				}
				if(degree == "0")
				{
					Degree.Text = "不限";
				}
				else
				{
					Degree.Text = dcmSystem.System_Degree_Read(degree,"1");
				}
				if(mans != System.DBNull.Value.ToString())
				{
					if(mans == "0")
					{
						Mans.Text = "若干";
					}
					else
					{
						Mans.Text = mans.ToString();
					}
				}
				if(jobdesc != System.DBNull.Value.ToString() && jobdesc.Length > 0)
				{
					jobdesc = jobdesc.Replace("\n","");
					jobdesc = jobdesc.Replace(" ","");
					if(jobdesc.Length > 110)
					{
						JobDesc.Text = HttpUtility.HtmlEncode(jobdesc.Substring(0,110)) + " <a href=../Html/JobDetail/" + HttpUtility.UrlEncode(jobid) + ".html target=_blank><u>更详细</u></a>...";
					}
					else
					{
						JobDesc.Text = HttpUtility.HtmlEncode(jobdesc);
					}
				}
			}
		}
		#endregion
		#region Page_Change
		/// <summary>
		/// Request.Params includes the query string of the posted URL, so the current filters are
		/// carried into the redirect. The typed page number is only ReplaceString-filtered here;
		/// Show_JobList checks its range after the redirect.
		/// </summary>
		protected void btn_HeadGo_Click(object sender, System.EventArgs e)
		{
			string keyJob = "" ;
			string keyWorkPlace = "";
			string keyTrade = "0" ;
			string keyKeyClass = "1" ;
			string keyPublishDate = "0";
			string keyKey = "";
			string keyPageNo;
			if(Request.Params["JobType"] != null)
			{
				keyJob = dcmPublic.ReplaceString(Request.Params["JobType"].ToString());
			}
			if(Request.Params["WorkPlace"] != null)
			{
				keyWorkPlace = dcmPublic.ReplaceString(Request.Params["WorkPlace"].ToString());
			}
			if(Request.Params["Trade"] != null)
			{
				if(dcmPublic.IsNumeric(Request.Params["Trade"].ToString()))
				{
					keyTrade = dcmPublic.ReplaceString(Request.Params["Trade"].ToString());
				}
			}
			if(Request.Params["KeyClass"] != null)
			{
				keyKeyClass = dcmPublic.ReplaceString(Request.Params["KeyClass"].ToString());
			}
			if(Request.Params["PublishDate"] != null)
			{
				if(dcmPublic.IsNumeric(Request.Params["PublishDate"].ToString()))
				{
					keyPublishDate = dcmPublic.ReplaceString(Request.Params["PublishDate"].ToString());
				}
			}
			if(Request.Params["Key"] != null)
			{
				keyKey = dcmPublic.ReplaceString(Request.Params["Key"].ToString());
			}
			keyPageNo = dcmPublic.ReplaceString(txt_HeadPageNo.Text.ToString());
			// Every filter is URL-encoded except Trade and PublishDate, which were only taken when
			// numeric.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?JobType=" + HttpUtility.UrlEncode(keyJob, Request.ContentEncoding) + "&WorkPlace=" + HttpUtility.UrlEncode(keyWorkPlace, Request.ContentEncoding) + "&Trade=" + keyTrade + "&PublishDate=" + keyPublishDate + "&KeyClass=" + HttpUtility.UrlEncode(keyKeyClass, Request.ContentEncoding) + "&Key=" + HttpUtility.UrlEncode(keyKey, Request.ContentEncoding) + "&PageNo=" + HttpUtility.UrlEncode(keyPageNo.ToString(), Request.ContentEncoding));
		}
		
		/// <summary>
		/// Does the same as btn_HeadGo_Click but takes the page number from the footer box.
		/// </summary>
		protected void btn_FootGo_Click(object sender, System.EventArgs e)
		{
			string keyJob = "" ;
			string keyWorkPlace = "";
			string keyTrade = "0" ;
			string keyKeyClass = "1" ;
			string keyPublishDate = "0";
			string keyKey = "";
			string keyPageNo;
			if(Request.Params["JobType"] != null)
			{
				keyJob = dcmPublic.ReplaceString(Request.Params["JobType"].ToString());
			}
			if(Request.Params["WorkPlace"] != null)
			{
				keyWorkPlace = dcmPublic.ReplaceString(Request.Params["WorkPlace"].ToString());
			}
			if(Request.Params["Trade"] != null)
			{
				if(dcmPublic.IsNumeric(Request.Params["Trade"].ToString()))
				{
					keyTrade = dcmPublic.ReplaceString(Request.Params["Trade"].ToString());
				}
			}
			if(Request.Params["KeyClass"] != null)
			{
				keyKeyClass = dcmPublic.ReplaceString(Request.Params["KeyClass"].ToString());
			}
			if(Request.Params["PublishDate"] != null)
			{
				if(dcmPublic.IsNumeric(Request.Params["PublishDate"].ToString()))
				{
					keyPublishDate = dcmPublic.ReplaceString(Request.Params["PublishDate"].ToString());
				}
			}
			if(Request.Params["Key"] != null)
			{
				keyKey = dcmPublic.ReplaceString(Request.Params["Key"].ToString());
			}
			keyPageNo = dcmPublic.ReplaceString(txt_FootPageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?JobType=" + HttpUtility.UrlEncode(keyJob, Request.ContentEncoding) + "&WorkPlace=" + HttpUtility.UrlEncode(keyWorkPlace, Request.ContentEncoding) + "&Trade=" + keyTrade + "&PublishDate=" + keyPublishDate + "&KeyClass=" + HttpUtility.UrlEncode(keyKeyClass, Request.ContentEncoding) + "&Key=" + HttpUtility.UrlEncode(keyKey, Request.ContentEncoding) + "&PageNo=" + HttpUtility.UrlEncode(keyPageNo.ToString(), Request.ContentEncoding));
		}
		#endregion
    }
}
