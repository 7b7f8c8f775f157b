/*
 * Shows a signed-in company the resumes that match the WorkPlace query value, thirty per page,
 * with summary text and first, previous, next and last links both above and below the list. On the
 * first request, Page_Load runs three steps in order: it reads the site parameters, checks the
 * company's session values, then queries and binds. Each step can end the request with
 * Response.End or Response.Redirect, so later steps run only if the earlier ones pass. The search
 * term and page number travel only in the query string: the links and both Go buttons request this
 * page again rather than rebinding on postback.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	public class Com_Search_Place : System.Web.UI.Page
	{
		/// <summary>
		/// Set from the site parameter row in Call_WebSite_Sub, which runs only on the first
		/// request, so they stay null on postbacks.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		/// <summary>
		/// Copied from Session["Subid"] on every request, including postbacks, and passed as the
		/// site id to both the parameter query and the resume query.
		/// </summary>
		public string pub_Subid;

		protected Label				lbl_HeadPage;
		protected HyperLink			hyl_HeadFirst;
		protected HyperLink			hyl_HeadPrev;
		protected HyperLink			hyl_HeadNext;
		protected HyperLink			hyl_HeadLast;
		protected TextBox			txt_HeadPageNo;
		protected Button			btn_HeadGo;
		protected DataList			lit_ResumeList;
		protected Label				lbl_FootPage;
		protected HyperLink			hyl_FootFirst;
		protected HyperLink			hyl_FootPrev;
		protected HyperLink			hyl_FootNext;
		protected HyperLink			hyl_FootLast;
		protected TextBox			txt_FootPageNo;
		protected Button			btn_FootGo;
		protected HtmlInputCheckBox	chk_All;

		DranoVio.Components.Publics				myPublics = new DranoVio.Components.Publics();
		DranoVio.Components.Database				myDatabase = new DranoVio.Components.Database();
		DranoVio.Components.Systems				mySystems = new DranoVio.Components.Systems();
		DranoVio.Components.CompanyDB				myCompanyDB = new DranoVio.Components.CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a Subid nothing else can run, so the user is sent to the index.
			// Response.Redirect with one argument ends the response, so the else branch never runs
			// in that case.
			if(Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();

				// Loading happens only on the first request, because postbacks come only from the
				// Go buttons and their handlers redirect.
				if(!Page.IsPostBack)
				{
					// The site state is checked first, so a closed site shows its notice before
					// any login redirect. The access check must come before Search_Resume_Init,
					// which reads Session["Comid"].
					Call_WebSite_Sub();
					Check_PlaceType();
					Search_Resume_Init();
				}
			}
		}

		//身份检测//
		private void Check_PlaceType()
		{
			string mySearchString="";
			// The cleaned WorkPlace value is used only to rebuild the return URL; the check itself
			// does not depend on it.
			if(Request.Params["WorkPlace"]!=null)
			{
				mySearchString = myPublics.ReplaceString(Request.Params["WorkPlace"].ToString());
			}

			// All four session keys must exist. If any is missing, the user goes to the login page
			// with PrevUrl set to this page's path and the WorkPlace value.
			if(Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + mySearchString.ToString());
			}
			else
			{
				string comSetting = Session["comSetting"].ToString();
				string comTerm = Session["comTerm"].ToString();

				// Access also requires comSetting to contain the substring "11" and comTerm to
				// differ from "0". Otherwise the user goes to the error page with Param=2911 and
				// the same return URL.
				if(comSetting.IndexOf("11") < 0 || comTerm=="0")
				{
					Response.Redirect("../c_Public/Error.aspx?Param=2911&PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + mySearchString.ToString());
				}
			}
		}

		//读取网站参数//
		private void Call_WebSite_Sub()
		{
			DranoVio.Components.Systems mySystem = new DranoVio.Components.Systems();
			SqlDataReader dr = mySystem.System_Parameter_Title(pub_Subid);
			// The reader is indexed without calling Read, so it must arrive already positioned on
			// a row. When it is null, the closed-site check is skipped and the name fields stay
			// unset.
			if(dr != null)
			{
				// WebState is compared as the text "False". The reader is closed before
				// Response.End because End aborts the request, and the Close further down would
				// never run.
				if(dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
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


		//搜索匹配简历数目//
		private void Search_Resume_Init()
		{
			string subid = pub_Subid;

			string mySearchString="";
			if(Request.Params["WorkPlace"]!=null)
			{
				mySearchString = myPublics.ReplaceString(Request.Params["WorkPlace"].ToString());
			}

			// This repeats the login test, so the method still works if it is called on its own. A
			// redirect here ends the response, which keeps the Session["Comid"] read below from
			// hitting null.
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + mySearchString.ToString());
			}
			string myConame = Session["Comid"].ToString();

			// The resumes are selected by company id, cleaned WorkPlace and site id.
			// PagedDataSource then passes only the current page's 30 rows to the DataList.
			DataView myView = myCompanyDB.Search_Resume_Place(myConame,mySearchString,subid);
							
			PagedDataSource ps = new PagedDataSource();
			ps.DataSource = myView;
			ps.AllowPaging = true;   
			ps.PageSize = 30;		//一页30条记录
			
			// A PageNo that is missing, not numeric by IsNumeric, below 1 or above PageCount falls
			// back to page 1. For example, with 75 rows PageCount is 3, so PageNo=5 shows page 1.
			int curpage;

			//取得页码数
			if(Request.Params["PageNo"]!=null)
			{ 
				string PageNo = myPublics.ReplaceString(Request.Params["PageNo"].ToString());
				if(myPublics.IsNumeric(PageNo))
				{
					if(Convert.ToInt32(PageNo)>= 1 && Convert.ToInt32(PageNo) <= ps.PageCount)
						curpage=Convert.ToInt32(PageNo);
					else
						curpage=1;
				}
				else
					curpage=1;
			}
			else
				curpage=1;

			// CurrentPageIndex is zero-based, so page 2 maps to index 1.
			ps.CurrentPageIndex=curpage-1;
			
			// This is the 1-based range of rows shown. With 75 rows, page 2 gives 31-60; on the
			// last page the end is capped at the total, so page 3 gives 61-75.
			int iStartCount = ps.PageSize * (curpage-1) + 1;
			int iEndCount;
			if(ps.IsLastPage == false)
				iEndCount = iStartCount - 1 + ps.PageSize;
			else
				iEndCount = myView.Count;
				
			lbl_HeadPage.Text ="显示<font color=#FF3300>" +  myView.Count.ToString() +"</font>条，第<font color=#FF3300>" + iStartCount.ToString()+ "-" + iEndCount.ToString() +"</font>条，共<font color=#FF3300>" + ps.PageCount.ToString() +"</font>页";
			lbl_FootPage.Text = "显示<font color=#FF3300>" +  myView.Count.ToString() +"</font>条，第<font color=#FF3300>" + iStartCount.ToString()+ "-" + iEndCount.ToString() +"</font>条，共<font color=#FF3300>" + ps.PageCount.ToString() +"</font>页";			
			
			// The text boxes show the effective page rather than the requested one, so a rejected
			// PageNo shows 1.
			txt_HeadPageNo.Text = curpage.ToString();
			txt_FootPageNo.Text = curpage.ToString();

			//前一页//
			if(!ps.IsFirstPage)
			{
				// Each link carries the search term and a page number back to this page. On the
				// first page these links get no URL and are only greyed out.
				hyl_HeadFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + mySearchString + "&PageNo=1";
				hyl_FootFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + mySearchString + "&PageNo=1";
				hyl_HeadPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + mySearchString + "&PageNo=" + Convert.ToString(curpage - 1);
				hyl_FootPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + mySearchString + "&PageNo=" + Convert.ToString(curpage - 1);
			}
			else
			{
				hyl_HeadFirst.ForeColor = Color.Gray;
				hyl_FootFirst.ForeColor = Color.Gray;
				hyl_HeadPrev.ForeColor = Color.Gray;
				hyl_FootPrev.ForeColor = Color.Gray;
			}
			
			//后一页//
			if(!ps.IsLastPage)
			{
				// The Last link uses PageCount, which is 3 for 75 rows. On the last page, Next and
				// Last get no URL and are greyed out.
				hyl_HeadNext.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + mySearchString + "&PageNo=" + Convert.ToString(curpage + 1);
				hyl_FootNext.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + mySearchString + "&PageNo=" + Convert.ToString(curpage + 1);
				hyl_HeadLast.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + mySearchString + "&PageNo=" + ps.PageCount.ToString();
				hyl_FootLast.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + mySearchString + "&PageNo=" + ps.PageCount.ToString();
			}
			else
			{
				hyl_HeadNext.ForeColor = Color.Gray;
				hyl_FootNext.ForeColor = Color.Gray;
				hyl_HeadLast.ForeColor = Color.Gray;
				hyl_FootLast.ForeColor = Color.Gray;
			}

			lit_ResumeList.DataSource = ps ;
			lit_ResumeList.DataBind();

			// The view is disposed only after DataBind, which has already created the items from
			// the current page.
			myView.Dispose();
		}


		//数据绑定//
		protected void ResumeList_ItemDataBound(Object sender, DataListItemEventArgs e)
		{
			// Only data rows are decorated; header, footer and other item types are skipped.
			if((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
			{
				Label lbl_Photo			= (Label)e.Item.FindControl("lbl_Photo");
				Label lbl_Video			= (Label)e.Item.FindControl("lbl_Video");

				Label lbl_Sex			= (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree		= (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_CurrentJob	= (Label)e.Item.FindControl("lbl_CurrentJob");
				Label lbl_WorkPlace		= (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_WorkYears		= (Label)e.Item.FindControl("lbl_WorkYears");

				// Columns are read by position, 3 to 14, so the column order returned by
				// Search_Resume_Place must stay fixed.
				string myPersonSex		= ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string myResumeDegree	= ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string myResumeJobType	= ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string myResumeJobTypeS	= ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string myResumePlace	= ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string myResumePlaceS	= ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string myResumeWork		= ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string myPhotoPath		= ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string myPhotoState		= ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string myVideo			= ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string myVideoMakeday	= ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string myVideoShowday	= ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				
				// The photo icon needs PhotoState "1" and a non-empty photo path.
				if(myPhotoState == "1" && myPhotoPath.Length > 0)
				{
					lbl_Photo.Text = "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 alt=照片 align=absmiddle>";
				}

				// Makeday and Showday are converted only when Video is not "0", so they must parse
				// whenever a video exists.
				if(myVideo != "0")
				{
					// The icon shows only inside the window from Makeday to Makeday plus Showday
					// days. For example, a video made 3 days ago shows with Showday 10 but not
					// with Showday 2.
					if(Convert.ToDateTime(myVideoMakeday) <= System.DateTime.Now.Date)
					{
						if(Convert.ToDateTime(myVideoMakeday).AddDays(Convert.ToInt32(myVideoShowday)) >= System.DateTime.Now.Date)
						{
							lbl_Video.Text = "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 alt=视频简历 align=absmiddle>";
						}
					}
				}

				// These helpers turn the raw codes into display text; the "1" argument is passed
				// as given.
				lbl_Sex.Text			= myPublics.Person_Sex(myPersonSex);
				lbl_Degree.Text			= mySystems.System_Degree_Read(myResumeDegree,"1");
				lbl_CurrentJob.Text		= mySystems.System_JobType_Read(myResumeJobType,myResumeJobTypeS,"1");
				lbl_WorkPlace.Text		= mySystems.System_Place_Read(myResumePlace,myResumePlaceS,"1");
				lbl_WorkYears.Text		= myPublics.Public_WorkYears(myResumeWork);
			}
		}

		//搜索下一页//
		protected void btn_HeadGo_Click(object sender, System.EventArgs e)
		{
			// The typed page number becomes a new GET request for this page. It is not validated
			// here, because Search_Resume_Init falls back to page 1 on bad input.
			string myPageNo;

			string mySearchString="";
			if(Request.Params["WorkPlace"]!=null)
			{
				mySearchString = myPublics.ReplaceString(Request.Params["WorkPlace"].ToString());
			}
			
			// Only the head box is read, so a number typed in the foot box has no effect on this
			// button.
			myPageNo = myPublics.ReplaceString(txt_HeadPageNo.Text.ToString());

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + mySearchString + "&PageNo=" + myPageNo.ToString());
		}

		//搜索下一页//
		protected void btn_FootGo_Click(object sender, System.EventArgs e)
		{
			string myPageNo;

			string mySearchString="";
			if(Request.Params["WorkPlace"]!=null)
			{
				mySearchString = myPublics.ReplaceString(Request.Params["WorkPlace"].ToString());
			}

			// This reads only the foot box; otherwise it builds the same URL as btn_HeadGo_Click.
			myPageNo = myPublics.ReplaceString(txt_FootPageNo.Text.ToString());

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + mySearchString + "&PageNo=" + myPageNo.ToString());
		}
	}
}
