/*
 * Shows a signed-in company its job postings as a paged list, 20 per page, with counts per job of
 * accepted resumes, interview notices, chat requests and hire offers. On the first request
 * Page_Load runs Page_Chk, PageSetting and Com_Job_Show in that order, so the login redirect and
 * the site-closed message come before any list query. Com_Job_Show binds the list, and for each
 * bound row JobList_ItemDataBound runs four separate Count queries keyed by that row's company and
 * job ids. Both methods read the PageNo query value and the session keys Comid and comUsername.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Discuz.Entity;
using Discuz.Forum;
using Discuz.Common;
using Discuz.Config;

using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Com_Job_Report 的摘要说明。
	/// </summary>
	public class Com_Job_Report : System.Web.UI.Page
	{
        /// <summary>
        /// Filled by PageSetting from the site settings row; stays null if no row comes back.
        /// </summary>
        public string pub_WebName ;  //站点名称
        public string pub_WebDomain ;  //站点域名
        Publics cls_Pub = new Publics();
		Database cls_DB = new Database();
		CompanyDB cls_Com = new CompanyDB();
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.DataList lit_JobList;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
				// Page_Chk must run first: Response.Redirect ends the request, so a visitor
				// without a session never reaches the queries below.
				Page_Chk();
				PageSetting();
				Com_Job_Show();
			}
		}
		//检测用户是否登录*************
		private void Page_Chk()
		{
			// Both session keys must be present; this page's path goes along as Prevurl.
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}
		//设定网站参数
		private void PageSetting()
		{
			int pub_Class=0;
			Systems sysSetting = new Systems();
			// A null reader leaves pub_WebName and pub_WebDomain unset and the page carries on.
			System.Data.SqlClient.SqlDataReader dr_Pub = sysSetting.System_Parameter_Title(pub_Class.ToString());
			if(dr_Pub != null)
			{		
				// When the site is closed, CloseInfo is written and Response.End stops the page,
				// so nothing else renders; the reader is closed before End because End does not
				// return.
				if(dr_Pub["WebState"].ToString()=="False")
				{
					Response.Write(dr_Pub["CloseInfo"].ToString());
					dr_Pub.Close();
					Response.End();
				}	
				pub_WebName = dr_Pub["WebName"].ToString();
				pub_WebDomain = dr_Pub["WebDomain"].ToString();
				dr_Pub.Close();
			}
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

        //职位列表********************
		private void Com_Job_Show()
		{
			// Repeats the login check so the method does not depend on Page_Chk having run.
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string Comusername = Session["comUsername"].ToString();
			DataView lit_JobList_dv = cls_Com.Company_Job_List(Comid,Comusername);
			PagedDataSource objPds =new PagedDataSource();
			objPds.DataSource = lit_JobList_dv;
			objPds.AllowPaging = true; 
			objPds.PageSize = 20 ;
			int CurrentPage;
			// A missing, empty or non-numeric PageNo all fall back to page 1.
			if(Request.Params["PageNo"] !=null)
			{
				if(Request.Params["PageNo"].ToString()!="")
				{
					if(cls_Pub.IsNumeric(Request.Params["PageNo"].ToString()))
						CurrentPage = Convert.ToInt32(Request.Params["PageNo"].ToString());
					else
						CurrentPage = 1;
				}
				else
					CurrentPage = 1;
			}
			else
				CurrentPage = 1;
			// Clamps the page: 45 jobs at 20 per page give PageCount 3, so PageNo=9 becomes 3; the
			// second check lifts anything below 1, including a PageCount of 0, back to 1.
			if(CurrentPage > objPds.PageCount)
				CurrentPage = objPds.PageCount;
			if(CurrentPage < 1)
				CurrentPage = 1;
			// Page 3 maps to index 2.
			objPds.CurrentPageIndex = CurrentPage-1;  //当前页,从0开始

			lbl_Page.Text = "职位："+lit_JobList_dv.Count.ToString()+" 条，共 "+objPds.PageCount+" 页";
			// Renders the page number in bold between angle brackets, e.g. <3>.
			lbl_CutPage.Text = "<<b>"+CurrentPage+"</b>>";
			// First/Prev get a URL only when an earlier page exists, Next/Last only when a later
			// one does; otherwise they keep whatever the markup set.
			if(!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage-1);	
			}
			if(!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds.PageCount;
			}

			// DataBind fires JobList_ItemDataBound once per row of the current page, before the
			// view is disposed.
			lit_JobList.DataSource = objPds;
			lit_JobList.DataBind();
			lit_JobList_dv.Dispose();
		}

		protected void JobList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only Item and
			// AlternatingItem are filled.
			if(e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item)
			{
				Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
				Label lbl_AcceptNum = (Label)e.Item.FindControl("lbl_AcceptNum"); 
				Label lbl_Interview = (Label)e.Item.FindControl("lbl_Interview"); 
				Label lbl_ChatSign = (Label)e.Item.FindControl("lbl_ChatSign"); 
				Label lbl_ResultSign = (Label)e.Item.FindControl("lbl_ResultSign"); 

				string strSQL;
				// Relies on the column order of Company_Job_List: column 0 is the job id, column 1
				// the company id.
				string Comid = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string Jobid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				int idValue;
				// The round trip through int turns any non-integer value into "0", so only an
				// integer's text goes into the query strings.
				int.TryParse(Comid, out idValue);
				Comid = idValue.ToString();
				int.TryParse(Jobid, out idValue);
				Jobid = idValue.ToString();
				// PageNo is read again here because the row number depends on it; a non-numeric
				// value leaves page 1.
				int CurrentPage=1;
				if(Request.Params["PageNo"] !=null)
				{
					if(cls_Pub.IsNumeric(Request.Params["PageNo"].ToString())) 
						CurrentPage = Convert.ToInt32(Request.Params["PageNo"].ToString());
				}

				// Numbers rows continuously across pages: page 3, item index 4 gives (3-1)*20+4+1
				// = 45. The 20 has to match PageSize in Com_Job_Show.
				lbl_Orderid.Text = Convert.ToString((CurrentPage-1)*20+e.Item.ItemIndex+1);
				//接受简历数
				strSQL = "Select Count(*) From [bst_Company_ResumeAccept] Where Comid="+Comid+" And Jobid="+Jobid.ToString();
				// Each count opens its own reader, so a full page of 20 rows issues 80 queries.
				System.Data.SqlClient.SqlDataReader dr_Report = cls_DB.ReaderRow(strSQL);
				if(dr_Report!=null)
				{
					lbl_AcceptNum.Text = dr_Report.GetValue(0).ToString();
					// A zero count is shown in gray; if the reader is null the label keeps its
					// markup text.
					if(lbl_AcceptNum.Text=="0")
						lbl_AcceptNum.ForeColor = Color.Gray;
					dr_Report.Close();
				}
				//通知面试数
				strSQL = "Select Count(*) From [bst_Company_ResumeInterview] Where Comid="+Comid+" And Jobid="+Jobid.ToString();
				dr_Report = cls_DB.ReaderRow(strSQL);
				if(dr_Report!=null)
				{
					lbl_Interview.Text = dr_Report.GetValue(0).ToString();
					if(lbl_Interview.Text=="0")
						lbl_Interview.ForeColor = Color.Gray;
					dr_Report.Close();
				}
				//请求交谈数
				strSQL = "Select Count(*) From [bst_Company_ResumeInterview] Where ChatSign=1 And Comid="+Comid+" And Jobid="+Jobid.ToString();
				dr_Report = cls_DB.ReaderRow(strSQL);
				if(dr_Report!=null)
				{
					lbl_ChatSign.Text = dr_Report.GetValue(0).ToString();
					if(lbl_ChatSign.Text=="0")
						lbl_ChatSign.ForeColor = Color.Gray;
					dr_Report.Close();
				}
				//发送录用数
				strSQL = "Select Count(*) From [bst_Company_ResumeInterview] Where ResultSign=1 And Comid="+Comid+" And Jobid="+Jobid.ToString();
				dr_Report = cls_DB.ReaderRow(strSQL);
				if(dr_Report!=null)
				{
					lbl_ResultSign.Text = dr_Report.GetValue(0).ToString();
					if(lbl_ResultSign.Text=="0")
						lbl_ResultSign.ForeColor = Color.Gray;
					dr_Report.Close();
				}
			}
		}
	}
}
