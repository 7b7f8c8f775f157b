/*
 * Shows a company user a paged list of resumes that match an advanced search whose filters come in
 * as request parameters. On a first, non-postback request, Page_Load requires a Subid in session,
 * reads the site parameters, checks the company's session rights and then runs
 * Resume_Search_Advance. If the site is closed, the parameter step ends the response with a
 * notice. Resume_Search_Advance reads the filters, calls Search_Resume_Advance and pages the
 * resulting DataView 30 rows at a time. It also writes matching header and footer navigation links
 * that carry every filter forward in the query string. ResumeList_ItemDataBound fills each row's
 * labels from column positions, and the two Go buttons redirect to the same URL with a typed page
 * number.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	public class Com_Search_Advance : System.Web.UI.Page
	{
		/// <summary>
		/// Header and footer copies of the pager: a label, first/prev/next/last links, a page box
		/// and a Go button. Resume_Search_Advance gives each pair the same text and targets.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_HeadPage;
		protected System.Web.UI.WebControls.HyperLink hyl_HeadFirst;
		protected System.Web.UI.WebControls.HyperLink hyl_HeadPrev;
		protected System.Web.UI.WebControls.HyperLink hyl_HeadNext;
		protected System.Web.UI.WebControls.HyperLink hyl_HeadLast;
		protected System.Web.UI.WebControls.TextBox txt_HeadPageNo;
		protected System.Web.UI.WebControls.Button btn_HeadGo;
		/// <summary>
		/// Bound to the current page of search results; each row's labels are filled by
		/// ResumeList_ItemDataBound.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_ResumeList;
		protected System.Web.UI.WebControls.Label lbl_FootPage;
		protected System.Web.UI.WebControls.HyperLink hyl_FootFirst;
		protected System.Web.UI.WebControls.HyperLink hyl_FootPrev;
		protected System.Web.UI.WebControls.HyperLink hyl_FootNext;
		protected System.Web.UI.WebControls.HyperLink hyl_FootLast;
		protected System.Web.UI.WebControls.TextBox txt_FootPageNo;
		protected System.Web.UI.WebControls.Button btn_FootGo;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;

		//全局变量
		public string pub_WebName;
		/// <summary>
		/// pub_WebName above and pub_WebDomain are filled from the site parameter row by
		/// System_Parameter_Read, on first requests only.
		/// </summary>
		public string pub_WebDomain;
		/// <summary>
		/// Copied from Session["Subid"] on every request in Page_Load, then passed both to the
		/// parameter lookup and to the resume search.
		/// </summary>
		public string pub_Subid;

		/// <summary>
		/// Helper instances shared by the methods below: dsmodclass supplies ReplaceString,
		/// IsNumeric and some display text, systemclass the code-to-text lookups used in row
		/// binding, and cdbintclass the search itself.
		/// </summary>
		Publics dsmodclass = new Publics();
		Database dbintclass = new Database();
		Systems systemclass = new Systems();
		CompanyDB cdbintclass = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a Subid the visitor goes to the site index. The single-argument Redirect
			// ends the request, so the ToString call below never runs on a null.
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");

			pub_Subid=Session["Subid"].ToString();
			// All loading happens only on the first request. Postbacks are handled by the Go
			// buttons, which redirect to a fresh GET request, so nothing has to be rebuilt here.
			if(!this.Page.IsPostBack)
			{
				// Site parameters are read before the rights check, so a closed-site notice is
				// shown even to a visitor who is not logged in as a company.
				System_Parameter_Read();
				Page_Authority();
				Resume_Search_Advance();
			}
		}

		#region 验证用户权限
		/// <summary>
		/// Sends a visitor lacking any of the four company session values to Login.aspx, passing
		/// the current path as Prevurl. A user whose comSetting lacks "11" or whose comTerm is "0"
		/// goes to the shared error page instead.
		/// </summary>
		private void Page_Authority()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
                Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string tmpStr_Setting=Session["comSetting"].ToString();
			string tmpStr_Term=Session["comTerm"].ToString();

			// This is a substring match, so any setting string that contains "11" anywhere, such
			// as "311" or "110", passes.
			if(tmpStr_Setting.IndexOf("11")<0 || tmpStr_Term=="0")
                Response.Redirect("../c_Public/Error.aspx?Param=2911&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

		#region 读取系统参数
		/// <summary>
		/// Loads the parameter row for the current Subid. When the reader comes back null, nothing
		/// is checked and the page carries on with the site name fields left unset.
		/// </summary>
		private void System_Parameter_Read()
		{
			Systems bll=new Systems();
			SqlDataReader dr=bll.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				// WebState is compared as the text "False"; in that case the close notice becomes
				// the whole response. The reader is closed before Response.End because End stops
				// the method at that point.
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}

				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
			}
		}
		#endregion

		#region Web窗体设计器生成的代码
		/// <summary>
		/// Wires Page_Load to the Load event through InitializeComponent before the base class runs
		/// its own init.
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

		#region Resume_Search_Advance()
		/// <summary>
		/// Reads the filters, runs the search, picks the page to show, fills both pager bars and
		/// binds the list. Every pager link it writes repeats the full filter set, so paging never
		/// loses the search.
		/// </summary>
		private void Resume_Search_Advance()
		{
			//参数处理
			int i;
			string StrPage;
			string tmpStr_Subid=pub_Subid;
			string tmpStr_Comid;
			// Text filters default to empty and numeric ones to "0". When a parameter is absent,
			// these defaults are sent to the search and written into every pager link.
			string tmpStr_JobType="";
			string tmpStr_WishWorkPlace="";
			string tmpStr_Trade="0";
			string tmpStr_JobProperty="0";
			string tmpStr_Degree="0";
			string tmpStr_WorkYears="0";
			string tmpStr_Sex="0";
			string tmpStr_MinAge="0";
			string tmpStr_MaxAge="0";
			string tmpStr_PublishDate="0";
			string tmpStr_WorkPlace="";
			string tmpStr_EnResume="0";
			string tmpStr_Key="";

			if(Request.Params["JobType"]!=null)
                tmpStr_JobType=dsmodclass.ReplaceString(Request.Params["JobType"].ToString());
			if(Request.Params["WishWorkPlace"]!=null)
                tmpStr_WishWorkPlace=dsmodclass.ReplaceString(Request.Params["WishWorkPlace"].ToString());
			// Numeric filters keep their "0" default unless the raw value passes IsNumeric.
			// JobType, WishWorkPlace, WorkYears, WorkPlace and Key are taken without that check.
			if(Request.Params["Trade"]!=null && dsmodclass.IsNumeric(Request.Params["Trade"].ToString()))
                tmpStr_Trade=dsmodclass.ReplaceString(Request.Params["Trade"].ToString());
			if(Request.Params["JobProperty"]!=null && dsmodclass.IsNumeric(Request.Params["JobProperty"].ToString()))
                tmpStr_JobProperty=dsmodclass.ReplaceString(Request.Params["JobProperty"].ToString());
			if(Request.Params["Degree"]!=null && dsmodclass.IsNumeric(Request.Params["Degree"].ToString()))
                tmpStr_Degree=dsmodclass.ReplaceString(Request.Params["Degree"].ToString());
			if(Request.Params["WorkYears"]!=null)
                tmpStr_WorkYears=dsmodclass.ReplaceString(Request.Params["WorkYears"].ToString());
			if(Request.Params["Sex"]!=null && dsmodclass.IsNumeric(Request.Params["Sex"].ToString()))
                tmpStr_Sex=dsmodclass.ReplaceString(Request.Params["Sex"].ToString());
			if(Request.Params["MinAge"]!=null && dsmodclass.IsNumeric(Request.Params["MinAge"].ToString()))
                tmpStr_MinAge=dsmodclass.ReplaceString(Request.Params["MinAge"].ToString());
			if(Request.Params["MaxAge"]!=null && dsmodclass.IsNumeric(Request.Params["MaxAge"].ToString()))
                tmpStr_MaxAge=dsmodclass.ReplaceString(Request.Params["MaxAge"].ToString());
			if(Request.Params["PublishDate"]!=null && dsmodclass.IsNumeric(Request.Params["PublishDate"].ToString()))
                tmpStr_PublishDate=dsmodclass.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["WorkPlace"]!=null)
                tmpStr_WorkPlace=dsmodclass.ReplaceString(Request.Params["WorkPlace"].ToString());
			if(Request.Params["EnResume"]!=null && dsmodclass.IsNumeric(Request.Params["EnResume"].ToString()))
                tmpStr_EnResume=dsmodclass.ReplaceString(Request.Params["EnResume"].ToString());
			if(Request.Params["Key"]!=null)
                tmpStr_Key=dsmodclass.ReplaceString(Request.Params["Key"].ToString());

			// Comid selects whose search runs; without it or the username, the user is sent to
			// login before any query is made.
			if(Session["Comid"]==null || Session["comUsername"]==null)
                Response.Redirect("Login.aspx?PrevUrl=AdvanceSearch.aspx");
			tmpStr_Comid=Session["Comid"].ToString();

			// The returned DataView is both the paging source and the total used in the pager text
			// and as the end of the last page's range.
			DataView dr=cdbintclass.Search_Resume_Advance(tmpStr_Comid,
				tmpStr_JobType,
				tmpStr_WishWorkPlace,
				tmpStr_Trade,
				tmpStr_JobProperty,
				tmpStr_Degree,
				tmpStr_WorkYears,
				tmpStr_Sex,
				tmpStr_MinAge,
				tmpStr_MaxAge,
				tmpStr_WorkPlace,
				tmpStr_PublishDate,
				tmpStr_EnResume,
				tmpStr_Key,
				tmpStr_Subid
				);

			//创建分页控件PagedDataSource，对记录进行分页
			PagedDataSource ps=new PagedDataSource();
			ps.DataSource=dr;
			ps.AllowPaging=true;
			// Thirty rows per page; PageCount, and therefore the page-number range check below, is
			// computed from this size.
			ps.PageSize=30;

			//显示当前页码
			if(Request.Params["PageNo"]!=null)
			{
				// A page number that is not numeric or lies outside 1..PageCount falls back to
				// page 1. Example: 75 matches give PageCount 3, so PageNo=3 shows page 3 while
				// PageNo=4 or "abc" shows page 1.
				StrPage=dsmodclass.ReplaceString(Request.Params["PageNo"].ToString());
                if(dsmodclass.IsNumeric(StrPage))
				{
                    if(Convert.ToInt32(StrPage)>=1 && Convert.ToInt32(StrPage)<= ps.PageCount)
                        i=Convert.ToInt32(StrPage);
					else
                        i=1;
				}
				else
                    i=1;
			}
			else
                i=1;

			// PagedDataSource counts pages from zero while i counts from one.
			ps.CurrentPageIndex=i-1;
			// One-based number of the first record shown; page 3 starts at 30*2+1 = 61.
			int StartPageNo=((ps.PageSize)*(i-1))+1;
			int EndPageNo;
			
			//决定显示的记录数
			if(!ps.IsLastPage)
                EndPageNo=(StartPageNo-1)+ps.PageSize;
			else
                EndPageNo=dr.Count;

			//填充分页工具条
			lbl_HeadPage.Text="显示<font color=#FF3300>"+dr.Count+"</font>条，第<font color=#FF3300>"+StartPageNo+"-"+EndPageNo+"</font>条，共<font color=#FF3300>"+ps.PageCount+"</font>页"; 
			// Header and footer get identical text: total matches, the range shown and the page
			// count.
			lbl_FootPage.Text="显示<font color=#FF3300>"+dr.Count+"</font>条，第<font color=#FF3300>"+StartPageNo+"-"+EndPageNo+"</font>条，共<font color=#FF3300>"+ps.PageCount+"</font>页"; 
			// The page boxes show the page actually displayed, so an out-of-range request shows 1
			// here rather than the number that was asked for.
			txt_HeadPageNo.Text=i.ToString();
			txt_FootPageNo.Text=i.ToString();

			// Each link rebuilds the query with every filter URL-encoded, so following it repeats
			// the same search. First points to page 1 and Prev to i-1.
			if(!ps.IsFirstPage)	//如果当前不是第一页,则显示"首页"及"上一页"的链接
			{
                hyl_HeadFirst.NavigateUrl=Request.CurrentExecutionFilePath+"?JobType="+Server.UrlEncode(tmpStr_JobType)+"&WishWorkPlace="+Server.UrlEncode(tmpStr_WishWorkPlace)+"&Trade="+Server.UrlEncode(tmpStr_Trade)+"&JobProperty="+Server.UrlEncode(tmpStr_JobProperty)+"&Degree="+Server.UrlEncode(tmpStr_Degree)+"&WorkYears="+Server.UrlEncode(tmpStr_WorkYears)+"&Sex="+Server.UrlEncode(tmpStr_Sex)+"&MinAge="+Server.UrlEncode(tmpStr_MinAge)+"&MaxAge="+Server.UrlEncode(tmpStr_MaxAge)+"&WorkPlace="+Server.UrlEncode(tmpStr_WorkPlace)+"&PublishDate="+Server.UrlEncode(tmpStr_PublishDate)+"&EnResume="+Server.UrlEncode(tmpStr_EnResume)+"&Key="+Server.UrlEncode(tmpStr_Key)+"&PageNo=1";
                hyl_FootFirst.NavigateUrl=Request.CurrentExecutionFilePath+"?JobType="+Server.UrlEncode(tmpStr_JobType)+"&WishWorkPlace="+Server.UrlEncode(tmpStr_WishWorkPlace)+"&Trade="+Server.UrlEncode(tmpStr_Trade)+"&JobProperty="+Server.UrlEncode(tmpStr_JobProperty)+"&Degree="+Server.UrlEncode(tmpStr_Degree)+"&WorkYears="+Server.UrlEncode(tmpStr_WorkYears)+"&Sex="+Server.UrlEncode(tmpStr_Sex)+"&MinAge="+Server.UrlEncode(tmpStr_MinAge)+"&MaxAge="+Server.UrlEncode(tmpStr_MaxAge)+"&WorkPlace="+Server.UrlEncode(tmpStr_WorkPlace)+"&PublishDate="+Server.UrlEncode(tmpStr_PublishDate)+"&EnResume="+Server.UrlEncode(tmpStr_EnResume)+"&Key="+Server.UrlEncode(tmpStr_Key)+"&PageNo=1";
                hyl_HeadPrev.NavigateUrl=Request.CurrentExecutionFilePath+"?JobType="+Server.UrlEncode(tmpStr_JobType)+"&WishWorkPlace="+Server.UrlEncode(tmpStr_WishWorkPlace)+"&Trade="+Server.UrlEncode(tmpStr_Trade)+"&JobProperty="+Server.UrlEncode(tmpStr_JobProperty)+"&Degree="+Server.UrlEncode(tmpStr_Degree)+"&WorkYears="+Server.UrlEncode(tmpStr_WorkYears)+"&Sex="+Server.UrlEncode(tmpStr_Sex)+"&MinAge="+Server.UrlEncode(tmpStr_MinAge)+"&MaxAge="+Server.UrlEncode(tmpStr_MaxAge)+"&WorkPlace="+Server.UrlEncode(tmpStr_WorkPlace)+"&PublishDate="+Server.UrlEncode(tmpStr_PublishDate)+"&EnResume="+Server.UrlEncode(tmpStr_EnResume)+"&Key="+Server.UrlEncode(tmpStr_Key)+"&PageNo="+Convert.ToString(i-1);
                hyl_FootPrev.NavigateUrl=Request.CurrentExecutionFilePath+"?JobType="+Server.UrlEncode(tmpStr_JobType)+"&WishWorkPlace="+Server.UrlEncode(tmpStr_WishWorkPlace)+"&Trade="+Server.UrlEncode(tmpStr_Trade)+"&JobProperty="+Server.UrlEncode(tmpStr_JobProperty)+"&Degree="+Server.UrlEncode(tmpStr_Degree)+"&WorkYears="+Server.UrlEncode(tmpStr_WorkYears)+"&Sex="+Server.UrlEncode(tmpStr_Sex)+"&MinAge="+Server.UrlEncode(tmpStr_MinAge)+"&MaxAge="+Server.UrlEncode(tmpStr_MaxAge)+"&WorkPlace="+Server.UrlEncode(tmpStr_WorkPlace)+"&PublishDate="+Server.UrlEncode(tmpStr_PublishDate)+"&EnResume="+Server.UrlEncode(tmpStr_EnResume)+"&Key="+Server.UrlEncode(tmpStr_Key)+"&PageNo="+Convert.ToString(i-1);
			}
			else
			{
				// On the first page these links are left without a target and only grayed.
				hyl_HeadFirst.ForeColor=Color.Gray;
				hyl_FootFirst.ForeColor=Color.Gray;
				hyl_HeadPrev.ForeColor=Color.Gray;
				hyl_FootPrev.ForeColor=Color.Gray;
			}

			// Next points to i+1 and Last to PageCount; on page 2 of 3 both point to page 3.
			if(!ps.IsLastPage)	//如果当前不是最后一页,则显示"下一页"及"末页"的链接
			{
                hyl_HeadNext.NavigateUrl=Request.CurrentExecutionFilePath+"?JobType="+Server.UrlEncode(tmpStr_JobType)+"&WishWorkPlace="+Server.UrlEncode(tmpStr_WishWorkPlace)+"&Trade="+Server.UrlEncode(tmpStr_Trade)+"&JobProperty="+Server.UrlEncode(tmpStr_JobProperty)+"&Degree="+Server.UrlEncode(tmpStr_Degree)+"&WorkYears="+Server.UrlEncode(tmpStr_WorkYears)+"&Sex="+Server.UrlEncode(tmpStr_Sex)+"&MinAge="+Server.UrlEncode(tmpStr_MinAge)+"&MaxAge="+Server.UrlEncode(tmpStr_MaxAge)+"&WorkPlace="+Server.UrlEncode(tmpStr_WorkPlace)+"&PublishDate="+Server.UrlEncode(tmpStr_PublishDate)+"&EnResume="+Server.UrlEncode(tmpStr_EnResume)+"&Key="+Server.UrlEncode(tmpStr_Key)+"&PageNo="+Convert.ToString(i+1);
                hyl_FootNext.NavigateUrl=Request.CurrentExecutionFilePath+"?JobType="+Server.UrlEncode(tmpStr_JobType)+"&WishWorkPlace="+Server.UrlEncode(tmpStr_WishWorkPlace)+"&Trade="+Server.UrlEncode(tmpStr_Trade)+"&JobProperty="+Server.UrlEncode(tmpStr_JobProperty)+"&Degree="+Server.UrlEncode(tmpStr_Degree)+"&WorkYears="+Server.UrlEncode(tmpStr_WorkYears)+"&Sex="+Server.UrlEncode(tmpStr_Sex)+"&MinAge="+Server.UrlEncode(tmpStr_MinAge)+"&MaxAge="+Server.UrlEncode(tmpStr_MaxAge)+"&WorkPlace="+Server.UrlEncode(tmpStr_WorkPlace)+"&PublishDate="+Server.UrlEncode(tmpStr_PublishDate)+"&EnResume="+Server.UrlEncode(tmpStr_EnResume)+"&Key="+Server.UrlEncode(tmpStr_Key)+"&PageNo="+Convert.ToString(i+1);
                hyl_HeadLast.NavigateUrl=Request.CurrentExecutionFilePath+"?JobType="+Server.UrlEncode(tmpStr_JobType)+"&WishWorkPlace="+Server.UrlEncode(tmpStr_WishWorkPlace)+"&Trade="+Server.UrlEncode(tmpStr_Trade)+"&JobProperty="+Server.UrlEncode(tmpStr_JobProperty)+"&Degree="+Server.UrlEncode(tmpStr_Degree)+"&WorkYears="+Server.UrlEncode(tmpStr_WorkYears)+"&Sex="+Server.UrlEncode(tmpStr_Sex)+"&MinAge="+Server.UrlEncode(tmpStr_MinAge)+"&MaxAge="+Server.UrlEncode(tmpStr_MaxAge)+"&WorkPlace="+Server.UrlEncode(tmpStr_WorkPlace)+"&PublishDate="+Server.UrlEncode(tmpStr_PublishDate)+"&EnResume="+Server.UrlEncode(tmpStr_EnResume)+"&Key="+Server.UrlEncode(tmpStr_Key)+"&PageNo="+ps.PageCount.ToString();
                hyl_FootLast.NavigateUrl=Request.CurrentExecutionFilePath+"?JobType="+Server.UrlEncode(tmpStr_JobType)+"&WishWorkPlace="+Server.UrlEncode(tmpStr_WishWorkPlace)+"&Trade="+Server.UrlEncode(tmpStr_Trade)+"&JobProperty="+Server.UrlEncode(tmpStr_JobProperty)+"&Degree="+Server.UrlEncode(tmpStr_Degree)+"&WorkYears="+Server.UrlEncode(tmpStr_WorkYears)+"&Sex="+Server.UrlEncode(tmpStr_Sex)+"&MinAge="+Server.UrlEncode(tmpStr_MinAge)+"&MaxAge="+Server.UrlEncode(tmpStr_MaxAge)+"&WorkPlace="+Server.UrlEncode(tmpStr_WorkPlace)+"&PublishDate="+Server.UrlEncode(tmpStr_PublishDate)+"&EnResume="+Server.UrlEncode(tmpStr_EnResume)+"&Key="+Server.UrlEncode(tmpStr_Key)+"&PageNo="+ps.PageCount.ToString();
			}
			else
			{
				// On the last page Next and Last are left without a target and grayed, mirroring
				// the first-page case above.
				hyl_HeadNext.ForeColor=Color.Gray;
				hyl_FootNext.ForeColor=Color.Gray;
				hyl_HeadLast.ForeColor=Color.Gray;
				hyl_FootLast.ForeColor=Color.Gray;
			}

			// Binding raises the item event for each row of the current page only, at most 30. The
			// view is disposed only after binding has read it.
			lit_ResumeList.DataSource=ps;
			lit_ResumeList.DataBind();
			dr.Dispose();
		}
		#endregion

		#region lit_ResumeList_ItemDataBound
		/// <summary>
		/// Fills one list row. Header, footer and separator items carry no data and are skipped by
		/// the item-type check.
		/// </summary>
		protected void ResumeList_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Photo=(Label)e.Item.FindControl("lbl_Photo");
				Label lbl_Video=(Label)e.Item.FindControl("lbl_Video");
				Label lbl_Sex=(Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree=(Label)e.Item.FindControl("lbl_Degree");
				Label lbl_CurrentJob=(Label)e.Item.FindControl("lbl_CurrentJob");
				Label lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_WorkYears=(Label)e.Item.FindControl("lbl_WorkYears");

				// Columns are read by position, 3 through 14, so these indexes must stay in step
				// with the column order of the view from Search_Resume_Advance. A reordered query
				// would put wrong values into every label.
				string strSex=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strDegree=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string strJobType_B=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strJobType_S=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string strPlace_B=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string strPlace_S=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string strWorkYears=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string strPhotoPath=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string strEnVideo=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string strRecordDate=((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string strValidDays=((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string strVideoPath=((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();


				//加载照片
				if(strEnVideo=="1" && strPhotoPath.Length>0)
					lbl_Photo.Text="<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 alt=照片 align=absmiddle>";
				//加载视频
				if(strVideoPath!="0" && Convert.ToDateTime(strRecordDate)<=DateTime.Now.Date && Convert.ToDateTime(strRecordDate).AddDays(Convert.ToInt32(strValidDays))>=DateTime.Now.Date)
					lbl_Video.Text="<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 alt=视频简历 align=absmiddle>";
				// The remaining labels turn stored codes into display text through the helper
				// lookups. The degree, job type and place lookups each get the same trailing "1"
				// argument.
				lbl_Sex.Text=dsmodclass.Person_Sex(strSex);
				lbl_Degree.Text=systemclass.System_Degree_Read(strDegree,"1");
				lbl_CurrentJob.Text=systemclass.System_JobType_Read(strJobType_B,strJobType_S,"1");
				lbl_WorkPlace.Text=systemclass.System_Place_Read(strPlace_B,strPlace_S,"1");
				lbl_WorkYears.Text=dsmodclass.Public_WorkYears(strWorkYears);
			}
		}
		#endregion

		#region Page_Change
		/// <summary>
		/// Turns the header page box into a GET request by rebuilding the current filters and
		/// redirecting to this page with the typed page number. The number is not checked here; on
		/// the next load Resume_Search_Advance sends 0, text or an out-of-range value to page 1.
		/// </summary>
		protected void btn_HeadGo_Click(object sender, System.EventArgs e)
		{
			string StrPage;
			string tmpStr_JobType="";
			string tmpStr_WishWorkPlace="";
			string tmpStr_Trade="0";
			string tmpStr_JobProperty="0";
			string tmpStr_Degree="0";
			string tmpStr_WorkYears="0";
			string tmpStr_Sex="0";
			string tmpStr_MinAge="0";
			string tmpStr_MaxAge="0";
			string tmpStr_PublishDate="0";
			string tmpStr_WorkPlace="";
			string tmpStr_EnResume="0";
			string tmpStr_Key="";

			// Same reading and defaults as in Resume_Search_Advance, so the redirect URL carries
			// the filters in the same form as the pager links.
			if(Request.Params["JobType"]!=null)
                tmpStr_JobType=dsmodclass.ReplaceString(Request.Params["JobType"].ToString());
			if(Request.Params["WishWorkPlace"]!=null)
                tmpStr_WishWorkPlace=dsmodclass.ReplaceString(Request.Params["WishWorkPlace"].ToString());
			if(Request.Params["Trade"]!=null && dsmodclass.IsNumeric(Request.Params["Trade"].ToString()))
                tmpStr_Trade=dsmodclass.ReplaceString(Request.Params["Trade"].ToString());
			if(Request.Params["JobProperty"]!=null && dsmodclass.IsNumeric(Request.Params["JobProperty"].ToString()))
                tmpStr_JobProperty=dsmodclass.ReplaceString(Request.Params["JobProperty"].ToString());
			if(Request.Params["Degree"]!=null && dsmodclass.IsNumeric(Request.Params["Degree"].ToString()))
                tmpStr_Degree=dsmodclass.ReplaceString(Request.Params["Degree"].ToString());
			if(Request.Params["WorkYears"]!=null)
                tmpStr_WorkYears=dsmodclass.ReplaceString(Request.Params["WorkYears"].ToString());
			if(Request.Params["Sex"]!=null && dsmodclass.IsNumeric(Request.Params["Sex"].ToString()))
                tmpStr_Sex=dsmodclass.ReplaceString(Request.Params["Sex"].ToString());
			if(Request.Params["MinAge"]!=null && dsmodclass.IsNumeric(Request.Params["MinAge"].ToString()))
                tmpStr_MinAge=dsmodclass.ReplaceString(Request.Params["MinAge"].ToString());
			if(Request.Params["MaxAge"]!=null && dsmodclass.IsNumeric(Request.Params["MaxAge"].ToString()))
                tmpStr_MaxAge=dsmodclass.ReplaceString(Request.Params["MaxAge"].ToString());
			if(Request.Params["PublishDate"]!=null && dsmodclass.IsNumeric(Request.Params["PublishDate"].ToString()))
                tmpStr_PublishDate=dsmodclass.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["WorkPlace"]!=null)
                tmpStr_WorkPlace=dsmodclass.ReplaceString(Request.Params["WorkPlace"].ToString());
			if(Request.Params["EnResume"]!=null && dsmodclass.IsNumeric(Request.Params["EnResume"].ToString()))
                tmpStr_EnResume=dsmodclass.ReplaceString(Request.Params["EnResume"].ToString());
			if(Request.Params["Key"]!=null)
                tmpStr_Key=dsmodclass.ReplaceString(Request.Params["Key"].ToString());

			// The typed text is URL-encoded into PageNo together with the filters; the
			// single-argument Redirect ends this request.
			StrPage=dsmodclass.ReplaceString(txt_HeadPageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?JobType="+Server.UrlEncode(tmpStr_JobType)+"&WishWorkPlace="+Server.UrlEncode(tmpStr_WishWorkPlace)+"&Trade="+Server.UrlEncode(tmpStr_Trade)+"&JobProperty="+Server.UrlEncode(tmpStr_JobProperty)+"&Degree="+Server.UrlEncode(tmpStr_Degree)+"&WorkYears="+Server.UrlEncode(tmpStr_WorkYears)+"&Sex="+Server.UrlEncode(tmpStr_Sex)+"&MinAge="+Server.UrlEncode(tmpStr_MinAge)+"&MaxAge="+Server.UrlEncode(tmpStr_MaxAge)+"&WorkPlace="+Server.UrlEncode(tmpStr_WorkPlace)+"&PublishDate="+Server.UrlEncode(tmpStr_PublishDate)+"&EnResume="+Server.UrlEncode(tmpStr_EnResume)+"&Key="+Server.UrlEncode(tmpStr_Key)+"&PageNo="+Server.UrlEncode(StrPage.ToString()));
		}

		/// <summary>
		/// Footer twin of btn_HeadGo_Click that reads txt_FootPageNo instead. A change to the query
		/// built here must also be made in the header handler and in the pager links.
		/// </summary>
		protected void btn_FootGo_Click(object sender, System.EventArgs e)
		{
			string StrPage;
			string tmpStr_JobType="";
			string tmpStr_WishWorkPlace="";
			string tmpStr_Trade="0";
			string tmpStr_JobProperty="0";
			string tmpStr_Degree="0";
			string tmpStr_WorkYears="0";
			string tmpStr_Sex="0";
			string tmpStr_MinAge="0";
			string tmpStr_MaxAge="0";
			string tmpStr_PublishDate="0";
			string tmpStr_WorkPlace="";
			string tmpStr_EnResume="0";
			string tmpStr_Key="";

			if(Request.Params["JobType"]!=null)
                tmpStr_JobType=dsmodclass.ReplaceString(Request.Params["JobType"].ToString());
			if(Request.Params["WishWorkPlace"]!=null)
                tmpStr_WishWorkPlace=dsmodclass.ReplaceString(Request.Params["WishWorkPlace"].ToString());
			if(Request.Params["Trade"]!=null && dsmodclass.IsNumeric(Request.Params["Trade"].ToString()))
                tmpStr_Trade=dsmodclass.ReplaceString(Request.Params["Trade"].ToString());
			if(Request.Params["JobProperty"]!=null && dsmodclass.IsNumeric(Request.Params["JobProperty"].ToString()))
                tmpStr_JobProperty=dsmodclass.ReplaceString(Request.Params["JobProperty"].ToString());
			if(Request.Params["Degree"]!=null && dsmodclass.IsNumeric(Request.Params["Degree"].ToString()))
                tmpStr_Degree=dsmodclass.ReplaceString(Request.Params["Degree"].ToString());
			if(Request.Params["WorkYears"]!=null)
                tmpStr_WorkYears=dsmodclass.ReplaceString(Request.Params["WorkYears"].ToString());
			if(Request.Params["Sex"]!=null && dsmodclass.IsNumeric(Request.Params["Sex"].ToString()))
                tmpStr_Sex=dsmodclass.ReplaceString(Request.Params["Sex"].ToString());
			if(Request.Params["MinAge"]!=null && dsmodclass.IsNumeric(Request.Params["MinAge"].ToString()))
                tmpStr_MinAge=dsmodclass.ReplaceString(Request.Params["MinAge"].ToString());
			if(Request.Params["MaxAge"]!=null && dsmodclass.IsNumeric(Request.Params["MaxAge"].ToString()))
                tmpStr_MaxAge=dsmodclass.ReplaceString(Request.Params["MaxAge"].ToString());
			if(Request.Params["PublishDate"]!=null && dsmodclass.IsNumeric(Request.Params["PublishDate"].ToString()))
                tmpStr_PublishDate=dsmodclass.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["WorkPlace"]!=null)
                tmpStr_WorkPlace=dsmodclass.ReplaceString(Request.Params["WorkPlace"].ToString());
			if(Request.Params["EnResume"]!=null && dsmodclass.IsNumeric(Request.Params["EnResume"].ToString()))
                tmpStr_EnResume=dsmodclass.ReplaceString(Request.Params["EnResume"].ToString());
			if(Request.Params["Key"]!=null)
                tmpStr_Key=dsmodclass.ReplaceString(Request.Params["Key"].ToString());

			// Only the source box differs from the header handler; validation is again left to the
			// next page load.
			StrPage=dsmodclass.ReplaceString(txt_FootPageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?JobType="+Server.UrlEncode(tmpStr_JobType)+"&WishWorkPlace="+Server.UrlEncode(tmpStr_WishWorkPlace)+"&Trade="+Server.UrlEncode(tmpStr_Trade)+"&JobProperty="+Server.UrlEncode(tmpStr_JobProperty)+"&Degree="+Server.UrlEncode(tmpStr_Degree)+"&WorkYears="+Server.UrlEncode(tmpStr_WorkYears)+"&Sex="+Server.UrlEncode(tmpStr_Sex)+"&MinAge="+Server.UrlEncode(tmpStr_MinAge)+"&MaxAge="+Server.UrlEncode(tmpStr_MaxAge)+"&WorkPlace="+Server.UrlEncode(tmpStr_WorkPlace)+"&PublishDate="+Server.UrlEncode(tmpStr_PublishDate)+"&EnResume="+Server.UrlEncode(tmpStr_EnResume)+"&Key="+Server.UrlEncode(tmpStr_Key)+"&PageNo="+Server.UrlEncode(StrPage.ToString()));
		}
		#endregion
	}
}
