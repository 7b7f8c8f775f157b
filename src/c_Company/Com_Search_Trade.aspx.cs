/*
 * Lists resumes that match one trade category for a company user who is logged in, 30 to a page,
 * with paging links above and below the list. Page_Load needs a Subid in session. On the first
 * request it loads the site settings, checks the company login and access, and then binds the
 * list. The Go buttons only redirect back to this page with Trade and PageNo in the query string.
 * As a result, every page change is a fresh GET that runs fn_Page again. ResumeList_ItemDataBound
 * then turns the coded columns of each row into icons and readable text.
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

namespace DranoVio.c_Company
{
  	/// <summary>
	/// /Com_Search_Trade ?职位搜索简历
	/// </summary>
	public class Com_Search_Trade : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by fn_PageControl from the site parameter row; left null if that lookup returns
		/// no reader.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		/// <summary>
		/// Copied from session in Page_Load before any other step, then used for the parameter
		/// lookup and the resume search.
		/// </summary>
		public string pub_Subid;

		Publics publics = new Publics();
		Database database = new Database();
		Systems systems = new Systems();
		CompanyDB companyDB = new CompanyDB();

		protected System.Web.UI.WebControls.Label lbl_HeadPage;
		protected System.Web.UI.WebControls.HyperLink hyl_HeadFirst;
		protected System.Web.UI.WebControls.HyperLink hyl_HeadPrev;
		protected System.Web.UI.WebControls.HyperLink hyl_HeadNext;
		protected System.Web.UI.WebControls.HyperLink hyl_HeadLast;
		protected System.Web.UI.WebControls.TextBox txt_HeadPageNo;
		protected System.Web.UI.WebControls.Button btn_HeadGo;

		protected System.Web.UI.WebControls.DataList lit_ResumeList;

		protected System.Web.UI.WebControls.Label lbl_FootPage;
		protected System.Web.UI.WebControls.HyperLink hyl_FootFirst;
		protected System.Web.UI.WebControls.HyperLink hyl_FootPrev;
		protected System.Web.UI.WebControls.HyperLink hyl_FootNext;
		protected System.Web.UI.WebControls.HyperLink hyl_FootLast;
		protected System.Web.UI.WebControls.TextBox txt_FootPageNo;
		protected System.Web.UI.WebControls.Button btn_FootGo;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Subid is checked first because every lookup below depends on it; Response.Redirect
            // ends the request here.
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
                return;
            }
            else
                pub_Subid = Session["Subid"].ToString();

			// Binding happens only on the first request; postbacks come from the Go buttons, whose
			// handlers redirect instead of rebinding.
			if (!Page.IsPostBack)
			{
				fn_WebControl();
				// Runs after fn_PageControl, so a closed site shows its close message before any
				// login or access check.
				fn_Confirm();
				fn_Page();
			}
		}
        #region ?Web 窗体设计器生成的代码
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

		private void fn_Confirm()
		{
			string strTrade="0";

			// Trade is accepted only when numeric and otherwise stays "0"; it is kept so the login
			// and error pages can return to the same category.
			if (Request.Params["Trade"]!=null && publics.IsNumeric(Request.Params["Trade"].ToString()))
				strTrade = publics.ReplaceString(Request.Params["Trade"].ToString());


			// Any of the four session values missing sends the user to login; the redirect ends
			// the response, so the reads below need these values set.
			if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Trade="+strTrade.ToString());

			string comSetting;
			string strTerm;
			comSetting		= Session["comSetting"].ToString();
			strTerm			= Session["comTerm"].ToString();

			// Access needs comSetting to contain the substring "11" and comTerm not equal to "0";
			// otherwise the user goes to the error page with its Param code and a return URL.
			if (comSetting.IndexOf("11")<0 || strTerm == "0")
				Response.Redirect("../c_Public/Error.aspx?Param=2911&PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Trade="+strTrade.ToString());

		}
		private void fn_PageControl()
		{
            Systems Systems = new Systems();

			SqlDataReader rs;
			rs = Systems.System_Parameter_Title(pub_Subid);

			// A null reader skips the whole block, leaving pub_WebName and pub_WebDomain unset.
			if (rs!=null)
			{
			// A WebState of "False" writes the stored CloseInfo text and ends the response, so
			// nothing else on the page runs.
			if (rs["WebState"].ToString()=="False")
			{
				Response.Write(rs["CloseInfo"].ToString());
				rs.Close();
				Response.End();
			}

			pub_WebName = rs["WebName"].ToString();
			pub_WebDomain = rs["WebDomain"].ToString();

			rs.Close();
			}

		}

		private void fn_WebControl()
		{
			fn_PageControl();
		}
		/// <summary>
		/// Finds the resumes for the company and trade, works out one page of them, fills both page
		/// summaries and both sets of navigation links, and binds the list.
		/// </summary>
		private void fn_Page()
		{
            string subid = pub_Subid;
      		string comid;
			string strTrade="0";

			if (Request.Params["Trade"]!=null && publics.IsNumeric(Request.Params["Trade"].ToString()))
				strTrade = publics.ReplaceString(Request.Params["Trade"].ToString());

			// This check repeats part of fn_Confirm so the method still holds its own precondition
			// when called on its own.
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Trade="+strTrade.ToString());

			comid			= Session["Comid"].ToString();

			// Search_Resume_Trade
            DataView myDataView = companyDB.Search_Resume_Trade(comid, strTrade, subid);

            PagedDataSource objPds1 = new PagedDataSource();
			objPds1.DataSource = myDataView;
			objPds1.AllowPaging = true;
			objPds1.PageSize = 30;
			
			int intPageNo = 0;
			string strPageNo;
			// A missing, non-numeric or out-of-range PageNo falls back to 1. With 65 rows there
			// are 3 pages, so PageNo=5 or PageNo=abc both show page 1.
			if (Request.Params["PageNo"]!=null)
			{
				strPageNo=publics.ReplaceString(Request.Params["PageNo"].ToString());
				if (publics.IsNumeric(strPageNo)==true)
				{
					if (Convert.ToInt32(strPageNo)>=1 && Convert.ToInt32(strPageNo)<=objPds1.PageCount)
						intPageNo=Convert.ToInt32(strPageNo);
					else
						intPageNo=1;
				}
				else
					intPageNo=1;
			}
			else
				intPageNo=1;

			objPds1.CurrentPageIndex = intPageNo-1;

			int intStartPage, intEndPage;
			// Start and end are 1-based row numbers. With 65 rows, page 2 gives 31-60, and page 3
			// is the last page, so its end is the total count, 65, giving 61-65.
			intStartPage = (objPds1.PageSize * (intPageNo - 1)) + 1;
			
			if (objPds1.IsLastPage == false)
				intEndPage = intStartPage-1 + objPds1.PageSize;
			else
				intEndPage = myDataView.Count;

			lbl_HeadPage.Text="显示<font color=#FF3300>"+myDataView.Count+"</font>条，第<font color=#FF3300>"+intStartPage+"-"+intEndPage+"</font>条，共<font color=#FF3300>"+objPds1.PageCount+"</font>页";
			lbl_FootPage.Text="显示<font color=#FF3300>"+myDataView.Count+"</font>条，第<font color=#FF3300>"+intStartPage+"-"+intEndPage+"</font>条，共<font color=#FF3300>"+objPds1.PageCount+"</font>页";

			txt_HeadPageNo.Text = intPageNo.ToString();
			txt_FootPageNo.Text = intPageNo.ToString();

			// Links get a URL only when the move is possible; on the first or last page they stay
			// without a target and are only greyed.
			if (objPds1.IsFirstPage==false)
			{
				hyl_HeadFirst.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+strTrade+"&PageNo=1";
				hyl_FootFirst.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+strTrade+"&PageNo=1";
				
				hyl_HeadPrev.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+strTrade+"&PageNo="+Convert.ToString(intPageNo-1);
				hyl_FootPrev.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+strTrade+"&PageNo="+Convert.ToString(intPageNo-1);
			}
			else
			{
				hyl_HeadFirst.ForeColor = System.Drawing.Color.Gray;
				hyl_FootFirst.ForeColor = System.Drawing.Color.Gray;
				hyl_HeadPrev.ForeColor = System.Drawing.Color.Gray;
				hyl_FootPrev.ForeColor = System.Drawing.Color.Gray;
			}

			if (objPds1.IsLastPage==false)
			{
				hyl_HeadNext.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+strTrade+"&PageNo="+Convert.ToString(intPageNo+1);
				hyl_FootNext.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+strTrade+"&PageNo="+Convert.ToString(intPageNo+1);

				hyl_HeadLast.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+strTrade+"&PageNo="+objPds1.PageCount;
				hyl_FootLast.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+strTrade+"&PageNo="+objPds1.PageCount;
			}
			else
			{
				hyl_HeadNext.ForeColor = System.Drawing.Color.Gray;
				hyl_FootNext.ForeColor = System.Drawing.Color.Gray;
				hyl_HeadLast.ForeColor = System.Drawing.Color.Gray;
				hyl_FootLast.ForeColor = System.Drawing.Color.Gray;
			}

			// The list is bound to the paged source, not the full view, so only the current page's
			// rows are rendered.
			lit_ResumeList.DataSource = objPds1;
			lit_ResumeList.DataBind();

			myDataView.Dispose();

		}

		/// <summary>
		/// Only Item and AlternatingItem rows carry a DataRowView; header and footer rows are
		/// skipped.
		/// </summary>
		protected void ResumeList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{	
				Label lbl_Photo		= (Label)e.Item.FindControl("lbl_Photo");
				Label lbl_Video		= (Label)e.Item.FindControl("lbl_Video");
				Label lbl_Sex		= (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree	= (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_CurrentJob= (Label)e.Item.FindControl("lbl_CurrentJob");
				Label lbl_WorkPlace	= (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_WorkYears	= (Label)e.Item.FindControl("lbl_WorkYears");

				// Values are read by column position, so the order of columns returned by
				// Search_Resume_Trade must stay fixed (sex at 3 through video expiry at 14).
				string pub_Sex			=	((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string pub_Degree		=	((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string pub_CurrentZone	=	((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string pub_CurrentTrade	=	((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string pub_MoveShip		=	((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string pub_MovePlace	=	((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string pub_Photo_Open	=	((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string pub_PhotoUrl		=	((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string pub_Work_Years	=	((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string pub_Video_Check	=	((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string pub_Video_Acqdate=	((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string pub_Video_Expdate=	((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();

				// The photo icon needs both the open flag "1" and a non-empty photo URL.
				if (pub_Photo_Open=="1" && pub_PhotoUrl.Length>0)
					lbl_Photo.Text = "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 alt=照片 align=absmiddle>";

				// The video icon shows only when the check flag is not "0" and today falls between
				// the acquire date and that date plus the expiry day count. For example, acquired
				// 10 days ago with 30 days shows the icon, and acquired 40 days ago does not.
				if (pub_Video_Check!="0")
					if (Convert.ToDateTime(pub_Video_Acqdate)<=DateTime.Now.Date)
						if (Convert.ToDateTime(pub_Video_Acqdate).AddDays(Convert.ToInt32(pub_Video_Expdate))>=DateTime.Now.Date)
							lbl_Video.Text = "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 alt=视频简历 align=absmiddle>";

				// The code values are turned into display text by the shared helpers; each "1"
				// argument is passed as the helpers expect.
				lbl_Sex.Text			=	publics.Person_Sex(pub_Sex);
				lbl_Degree.Text			=	systems.System_Degree_Read(pub_Degree, "1");
				lbl_CurrentJob.Text		=	systems.System_JobType_Read(pub_CurrentZone, pub_CurrentTrade, "1");
				lbl_WorkPlace.Text		=	systems.System_Place_Read(pub_MoveShip, pub_MovePlace, "1");
				lbl_WorkYears.Text		=	publics.Public_WorkYears(pub_Work_Years);
			}
		}


		/// <summary>
		/// Keeps the current Trade from the request and redirects with the typed page number;
		/// fn_Page then treats any invalid or out-of-range value as page 1.
		/// </summary>
		protected void btn_HeadGo_Click(object sender, System.EventArgs e)
		{
			string strTrade, strPageNo;
			strTrade="0";

			if (Request.Params["Trade"]!=null && publics.IsNumeric(Request.Params["Trade"].ToString()))
				strTrade = publics.ReplaceString(Request.Params["Trade"].ToString());

			strPageNo=publics.ReplaceString(txt_HeadPageNo.Text.ToString());

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Trade="+strTrade+"&PageNo="+strPageNo.ToString());


		}
		/// <summary>
		/// Same as btn_HeadGo_Click, but reads the page number from the bottom text box.
		/// </summary>
		protected void btn_FootGo_Click(object sender, System.EventArgs e)
		{
			string strTrade, strPageNo;
			strTrade="0";

			if (Request.Params["Trade"]!=null && publics.IsNumeric(Request.Params["Trade"].ToString()))
				strTrade = publics.ReplaceString(Request.Params["Trade"].ToString());

			strPageNo=publics.ReplaceString(txt_FootPageNo.Text.ToString());

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Trade="+strTrade+"&PageNo="+strPageNo.ToString());

		}
	}
}
