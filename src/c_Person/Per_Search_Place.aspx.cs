/*
 * Lists the job postings that match the WorkPlace query-string value for the session's Subid,
 * twenty rows per page. A request without a Subid is redirected to the index page. A first load
 * runs Web_Info, which may end the response for a closed site, and then ConBind. ConBind fetches
 * the rows, clamps the page number, fills header and footer pagers and binds the DataList, whose
 * ItemDataBound handler turns coded columns into label text. The Go buttons redirect back to this
 * page, so a typed page number reaches ConBind as a query-string value.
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
namespace DranoVio.c_Person
{
	public class Per_Search_Place : System.Web.UI.Page  
	{
		#region 变量/实例 定义
		/// <summary>
		/// pub_Subid comes from the session on each request, while pub_WebName is filled only
		/// during a non-postback Web_Info call.
		/// </summary>
		public string pub_WebName,pub_Subid;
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
		//全局变量
		private Publics f_cls = new Publics();
		private Systems fsys_cls = new Systems();
		private PersonDB fper_cls = new PersonDB();
		private void Page_Load(object sender, System.EventArgs e)
		{  
			// Nothing after the redirect runs, because Response.Redirect ends the response.
			if(Session["Subid"] == null)
			{
              Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// A postback here can only be a Go button click, which redirects, so the list is
				// bound on the next GET.
				if (this.Page.IsPostBack == false)
				{ 
					Web_Info();
					ConBind();
				}
			}
		}		
		//网站参数
		private void Web_Info()
		{
			Systems fCls = new Systems();
			// When no reader comes back, neither the closed check nor pub_WebName is applied.
			SqlDataReader dr = fCls.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				// The reader is closed before Response.End because execution stops there, and
				// ConBind is skipped.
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
		#endregion

		#region Web 窗体设计器生成的代码 
		override protected void OnInit(EventArgs e)
		{ 
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		///<summary>
		///设计器支持所需的方法 - 不要使用代码编辑器修改
		///此方法的内容。
		///</summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


		private void ConBind()
		{      
			string pub_Subid = this.pub_Subid;
			// An absent WorkPlace is treated as an empty string, and the treated value goes
			// URL-encoded into every pager link.
			string pub_WorkPlace = "";if(Request.Params["WorkPlace"] != null){pub_WorkPlace = f_cls.ReplaceString(Request.Params["WorkPlace"].ToString());}
			//===========================搜索范围参数========================================
			DataView dvw = fper_cls.Search_Job_Place(pub_WorkPlace,pub_Subid);
			//============================================================================
			PagedDataSource ps = new PagedDataSource();
			ps.DataSource = dvw;
			ps.AllowPaging = true;
			// PageCount depends on PageSize, so the size is set before the range check reads it.
			ps.PageSize= 20;
			int PageNo = 0;//当前页数
			// PageNo takes the requested value only when IsNumeric passes and the number is
			// between 1 and PageCount; otherwise it is 1. For 45 rows, PageCount is 3, so PageNo=2
			// stays and PageNo=0 or "x" becomes 1.
			if(Request.Params["PageNo"] != null)
			{
				string TempNo = f_cls.ReplaceString(Request.Params["PageNo"].ToString());    
				if( f_cls.IsNumeric(TempNo) == true)
				{
					if(int.Parse(TempNo) >= 1 && int.Parse(TempNo) <= ps.PageCount)
						PageNo = int.Parse(TempNo);
					else
						PageNo = 1;
				}
				else
					PageNo = 1;
			}
			else
				PageNo = 1;
			ps.CurrentPageIndex = PageNo-1;
			// ff is the first row number shown and tt the last. For 45 rows, page 1 shows 1-20,
			// and page 3, being last, shows 41-45, because tt then takes the row count instead of
			// 60.
			int ff = ps.PageSize * (PageNo-1) + 1;
			int tt;
			if(ps.IsLastPage == false)
				tt = ff-1 + ps.PageSize;
			else
				tt = dvw.Count;
			lbl_HeadPage.Text = "显示<font color=#FF3300>" + dvw.Count  + "</font>条，第<font color=#FF3300>" + ff + "-" + tt + "</font>条，共<font color=#FF3300>" + ps.PageCount + "</font>页";	
			lbl_FootPage.Text = "显示<font color=#FF3300>" + dvw.Count  + "</font>条，第<font color=#FF3300>" + ff + "-" + tt + "</font>条，共<font color=#FF3300>" + ps.PageCount + "</font>页";	
			// The page boxes are set to the current page, which the Go buttons start from.
			txt_HeadPageNo.Text=PageNo.ToString();
			txt_FootPageNo.Text=PageNo.ToString();
			string url_WorkPlace = HttpUtility.UrlEncode(pub_WorkPlace);
			//***********
			if(ps.IsFirstPage == false)
			{
				hyl_HeadFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + url_WorkPlace + "&PageNo=1";
				hyl_FootFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + url_WorkPlace + "&PageNo=1";
				hyl_HeadPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + url_WorkPlace + "&PageNo=" + Convert.ToString(PageNo - 1);
				hyl_FootPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + url_WorkPlace + "&PageNo=" + Convert.ToString(PageNo - 1);
			}
			else
			{
				hyl_HeadFirst.ForeColor = System.Drawing.Color.Gray;
				hyl_FootFirst.ForeColor = System.Drawing.Color.Gray;
				hyl_HeadPrev.ForeColor = System.Drawing.Color.Gray;
				hyl_FootPrev.ForeColor = System.Drawing.Color.Gray;
			}
			// On the last page Next and Last stay without a target and are grayed; otherwise they
			// go to PageNo+1 and PageCount.
			if(ps.IsLastPage == false)
			{
				hyl_HeadNext.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + url_WorkPlace + "&PageNo=" + Convert.ToString(PageNo + 1);
				hyl_FootNext.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + url_WorkPlace + "&PageNo=" + Convert.ToString(PageNo + 1);
				hyl_HeadLast.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + url_WorkPlace + "&PageNo=" + ps.PageCount;
				hyl_FootLast.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + url_WorkPlace + "&PageNo=" + ps.PageCount;
			}
			else
			{
				hyl_HeadNext.ForeColor = System.Drawing.Color.Gray;
				hyl_FootNext.ForeColor = System.Drawing.Color.Gray;
				hyl_HeadLast.ForeColor = System.Drawing.Color.Gray;
				hyl_FootLast.ForeColor = System.Drawing.Color.Gray;
			}
			//***********
			lit_JobList.DataSource = ps;
			lit_JobList.DataBind();
			// The view is released only after DataBind has walked the paged rows.
			dvw.Dispose();
		}

		/// <summary>
		/// Values are taken by column index (0, 5, 6 and 8 to 13), so Search_Job_Place has to
		/// return its columns in this order. Headers, footers and separators fail the type test and
		/// are skipped.
		/// </summary>
		protected void JobList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
			    Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_MonthPay = (Label)e.Item.FindControl("lbl_MonthPay");
				Label lbl_CompanyProperty = (Label)e.Item.FindControl("lbl_CompanyProperty");
				Label lbl_CompanyEmployee = (Label)e.Item.FindControl("lbl_CompanyEmployee");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
				Label lbl_JobDesc = (Label)e.Item.FindControl("lbl_JobDesc");

				string qpub_JobID = ((DataRowView)e.Item.DataItem).Row.ItemArray.GetValue(0).ToString();
			    string qpub_CompanyID = ((DataRowView)e.Item.DataItem).Row.ItemArray.GetValue(1).ToString();
				string qpub_CompanyProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray.GetValue(5).ToString();
				string qpub_CompanyEmployee = ((DataRowView)e.Item.DataItem).Row.ItemArray.GetValue(6).ToString();
				string qpub_JobPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray.GetValue(8).ToString();
				string qpub_MonthPay = ((DataRowView)e.Item.DataItem).Row.ItemArray.GetValue(9).ToString();
				string qpub_IsSheBao = ((DataRowView)e.Item.DataItem).Row.ItemArray.GetValue(10).ToString();
				string qpub_Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray.GetValue(11).ToString();
				string qpub_JobMans = ((DataRowView)e.Item.DataItem).Row.ItemArray.GetValue(12).ToString();
                string qpub_JobDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray.GetValue(13).ToString();
			 
				// Comparing with DBNull.Value's string form filters out null columns. Of a value
				// such as "12-34|56-78", only the part before the first '|' is used, and its two
				// '-' parts, "12" and "34", go to System_Place_Read.
				if(qpub_JobPlace != System.DBNull.Value.ToString() && qpub_JobPlace.Length > 0)
				{
					String[] jobplace;
					jobplace = qpub_JobPlace.Split('|');
					String[] jobplace1;
					jobplace1 = jobplace[0].Split('-');
					lbl_WorkPlace.Text = fsys_cls.System_Place_Read(jobplace1[0],jobplace1[1],"1");
				}
				// When column 10 is "1" the pay label gets fixed text instead of a lookup on
				// column 9.
				if(qpub_IsSheBao == "1")
					lbl_MonthPay.Text = "面议";
				else
				{
					if(qpub_MonthPay != System.DBNull.Value.ToString())
					  lbl_MonthPay.Text = f_cls.Company_MonthPay(qpub_MonthPay);
				}
				// Null or "0" property and size codes produce no text.
				if(qpub_CompanyProperty != System.DBNull.Value.ToString() && qpub_CompanyProperty != "0")
				  lbl_CompanyProperty.Text = f_cls.Company_Property(qpub_CompanyProperty);
			    if(qpub_CompanyEmployee != System.DBNull.Value.ToString() && qpub_CompanyEmployee != "0")
					lbl_CompanyEmployee.Text = f_cls.Company_Employee(qpub_CompanyEmployee);
			    // A degree of "0" shows fixed text, and any other value, null included, is looked
			    // up.
			    if(qpub_Degree == "0"){lbl_Degree.Text = "不限";}
				else
				   lbl_Degree.Text = fsys_cls.System_Degree_Read(qpub_Degree,"1");
			    if(qpub_JobMans != System.DBNull.Value.ToString())
				{ 
					// "0" people shows fixed text; any other count is shown as stored.
					if(qpub_JobMans == "0"){lbl_Mans.Text = "若干";}
					else{lbl_Mans.Text = qpub_JobMans.ToString();}
				}
   			    if(qpub_JobDesc != System.DBNull.Value.ToString() && qpub_JobDesc.Length > 0)
				{
					// The 110-character limit applies after newlines and spaces are stripped.
					// Longer descriptions are cut, HTML-encoded and followed by a new-window link
					// to ../Html/JobDetail/ plus the URL-encoded job id and ".html".
					qpub_JobDesc = qpub_JobDesc.Replace("\n", "");
				    qpub_JobDesc = qpub_JobDesc.Replace(" ", "");
					if (qpub_JobDesc.Length > 110)
					  lbl_JobDesc.Text = HttpUtility.HtmlEncode(qpub_JobDesc.Substring(0,110)) + " <a href=../Html/JobDetail/" + HttpUtility.UrlEncode(qpub_JobID) + ".html target=_blank><u>更详细</u></a>...";
					else
					  lbl_JobDesc.Text = HttpUtility.HtmlEncode(qpub_JobDesc);
				}
			}		    
		}

		/// <summary>
		/// The box text is not validated here; the redirected request's ConBind turns a bad value
		/// into page 1.
		/// </summary>
		protected void btn_HeadGo_Click(object sender, System.EventArgs e)
		{
			string pub_WorkPlace = "";if(Request.Params["WorkPlace"] != null){pub_WorkPlace = f_cls.ReplaceString(Request.Params["WorkPlace"].ToString());}
		    string pub_PageNo = f_cls.ReplaceString(txt_HeadPageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?WorkPlace="+HttpUtility.UrlEncode(pub_WorkPlace)+"&PageNo="+HttpUtility.UrlEncode(pub_PageNo.ToString()));
		}

		/// <summary>
		/// Same redirect as the header button, built from the footer box.
		/// </summary>
		protected void btn_FootGo_Click(object sender, System.EventArgs e)
		{
			string pub_WorkPlace = "";if(Request.Params["WorkPlace"] != null){pub_WorkPlace = f_cls.ReplaceString(Request.Params["WorkPlace"].ToString());}
		    string pub_PageNo = f_cls.ReplaceString(txt_FootPageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?WorkPlace="+HttpUtility.UrlEncode(pub_WorkPlace)+"&PageNo="+HttpUtility.UrlEncode(pub_PageNo.ToString()));
		}

	}
}
