/*
 * Lists resumes matching the WorkPlace query value for a company user, 30 per page. Page_Load acts
 * only on the initial request and calls three methods in a fixed order. pub_BasicInfo may end the
 * response when the site parameter row marks it closed. proCheckLimit sends users lacking the
 * required session values to login or to the error page. pub_BindResult fetches, pages and binds
 * the rows. ResumeList_ItemDataBound formats each row from columns read by index. The Go buttons
 * turn a postback into a redirect carrying WorkPlace and the typed PageNo, so each page change is
 * a plain GET that binds again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;

namespace DranoVio.Company
{
	public class Com_Search_Place : System.Web.UI.Page
	{
		/// <summary>
		/// The header and footer control sets form two matching pager bars. pub_BindResult writes
		/// identical values into both.
		/// </summary>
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

		/// <summary>
		/// pubs provides ReplaceString, IsNumeric, Person_Sex and Public_WorkYears. systems
		/// provides the per-row display lookups.
		/// </summary>
		DranoVio.Components.Publics pubs = new DranoVio.Components.Publics();
		DranoVio.Components.Database dbs = new DranoVio.Components.Database();
		DranoVio.Components.Systems systems = new DranoVio.Components.Systems();
		DranoVio.Components.CompanyDB db = new DranoVio.Components.CompanyDB();
		/// <summary>
		/// Filled from the parameter row in pub_BasicInfo. They remain null if no row comes back.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Postbacks skip binding because the Go handlers redirect right away. The site-state
			// check runs before the session check, so a closed site shows its notice without a
			// login redirect.
			if (!Page.IsPostBack)
			{
				pub_BasicInfo();
				proCheckLimit();
				pub_BindResult();
			}
		}

		private void proCheckLimit()
		{
			string gconWorkPlace = "";
			if (Request.Params["WorkPlace"] != null)
			{
				gconWorkPlace = pubs.ReplaceString(Request.Params["WorkPlace"].ToString());
			}
			// Response.Redirect ends the request when any key is missing, which keeps the ToString
			// calls below off null values. WorkPlace is carried along in PrevUrl.
			if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + gconWorkPlace.ToString());
			}
			string pub_comSetting = Session["comSetting"].ToString();
			string pub_comTerm = Session["comTerm"].ToString();
			// comSetting passes if "11" occurs anywhere in it, as in "2110", and comTerm fails
			// only on exactly "0". A failure redirects with Param=2911.
			if (pub_comSetting.IndexOf("11") < 0 || pub_comTerm == "0")
			{
				Response.Redirect("../Public/Error.aspx?Param=2911&PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + gconWorkPlace.ToString());
			}

		}

		private void pub_BasicInfo()
		{
			int pintParam = 0;
			// A separate local instance shadows the systems field.
			DranoVio.Components.Systems systems = new DranoVio.Components.Systems();
			System.Data.SqlClient.SqlDataReader pub_Row;
			// Parameter "0" selects the row. With a null reader, pub_WebName and pub_WebDomain
			// keep their null defaults.
			pub_Row = systems.System_Parameter_Title(pintParam.ToString());
			if (pub_Row != null)
			{
				// The site counts as closed only for the exact string "False".
				if (pub_Row["WebState"].ToString() == "False" )
				{
					Response.Write(pub_Row["CloseInfo"].ToString());
					// Response.End stops the page here, so the reader is closed before it.
					pub_Row.Close();
					Response.End();
				}
				pub_WebName = pub_Row["WebName"].ToString();
				pub_WebDomain = pub_Row["WebDomain"].ToString();
				pub_Row.Close();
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

		/// <summary>
		/// Runs the WorkPlace search, picks a valid page, fills the summaries, page boxes and pager
		/// links on both bars, and binds that page.
		/// </summary>
		private void pub_BindResult()
		{
			int gintRowCount = 0;
			int gintPageNo;
			string gconPageNo;
			string gconWorkPlace = "";
			if (Request.Params["WorkPlace"] != null)
			{
				gconWorkPlace = pubs.ReplaceString(Request.Params["WorkPlace"].ToString());
			}
			// Just these two keys are tested here. proCheckLimit, which runs first, already
			// required them.
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + gconWorkPlace.ToString());
			}
			string pub_Comid = Session["Comid"].ToString();
			DataView pub_Table;
			// The search is given the company id, the WorkPlace value after ReplaceString, and
			// "0".
			pub_Table = db.Search_Resume_Place(pub_Comid,gconWorkPlace,gintRowCount.ToString());
			PagedDataSource pub_Page = new PagedDataSource();
			pub_Page.DataSource = pub_Table;
			pub_Page.AllowPaging = true;
			// The first-row and last-row math below uses this size.
			pub_Page.PageSize = 30;
			// Any PageNo that is missing, not numeric, or outside 1..PageCount becomes 1. With 45
			// rows there are 2 pages, so PageNo=5 shows page 1.
			if (Request.Params["PageNo"] != null)
			{
				gconPageNo = pubs.ReplaceString(Request.Params["PageNo"].ToString());
				if (pubs.IsNumeric(gconPageNo) == true)
				{
					if (Convert.ToInt32(gconPageNo) >= 1 && Convert.ToInt32(gconPageNo) <= pub_Page.PageCount)
					{
						gintPageNo = Convert.ToInt32(gconPageNo);
					}
					else
					{
						gintPageNo = 1;
					}
				}
				else
				{
					gintPageNo = 1;
				}
			}
			else
			{
				gintPageNo = 1;
			}
			// Page numbers here start at 1 and PagedDataSource indexes start at 0, hence the minus
			// one.
			pub_Page.CurrentPageIndex = gintPageNo - 1;
			// Page 2 begins at row 30*(2-1)+1 = 31. Off the last page it ends 30 rows later, at
			// 60. On the last page it ends at the total count, so 45 rows give 31-45.
			int gintFirstPageNo = pub_Page.PageSize * (gintPageNo - 1) + 1;
			int gintLastPageNo;
			if (pub_Page.IsLastPage == false)
			{
				gintLastPageNo = (gintFirstPageNo - 1) + pub_Page.PageSize;
			}
			else
			{
				gintLastPageNo = pub_Table.Count;
			}
			// Shows the total rows, the visible range and the page count. The footer copy is the
			// same.
			lbl_HeadPage.Text = "显示<font color=#FF3300>" + pub_Table.Count.ToString() + "</font>条，第<font color=#FF3300>" + gintFirstPageNo.ToString() + "-" + gintLastPageNo.ToString() + "</font>条，共<font color=#FF3300>" + pub_Page.PageCount.ToString() + "</font>页";
			lbl_FootPage.Text = "显示<font color=#FF3300>" + pub_Table.Count.ToString() + "</font>条，第<font color=#FF3300>" + gintFirstPageNo.ToString() + "-" + gintLastPageNo.ToString() + "</font>条，共<font color=#FF3300>" + pub_Page.PageCount.ToString() + "</font>页";
			// The boxes echo the page actually shown, not the raw PageNo.
			txt_HeadPageNo.Text = gintPageNo.ToString();
			txt_FootPageNo.Text = gintPageNo.ToString();
			// Links carry WorkPlace forward. On page 1, First and Prev are only grayed and keep no
			// target.
			if (pub_Page.IsFirstPage == false)
			{
				hyl_HeadFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + gconWorkPlace + "&PageNo=1";
				hyl_FootFirst.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + gconWorkPlace + "&PageNo=1";
				hyl_HeadPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + gconWorkPlace + "&PageNo=" + System.Convert.ToString(gintPageNo - 1);
				hyl_FootPrev.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + gconWorkPlace + "&PageNo=" + System.Convert.ToString(gintPageNo - 1);
			}
			else
			{
				hyl_HeadFirst.ForeColor = Color.Gray;
				hyl_FootFirst.ForeColor = Color.Gray;
				hyl_HeadPrev.ForeColor = Color.Gray;
				hyl_FootPrev.ForeColor = Color.Gray;
			}
			// A single-page result grays all eight First, Prev, Next and Last links.
			if (pub_Page.IsLastPage == false)
			{
				hyl_HeadNext.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + gconWorkPlace + "&PageNo=" + System.Convert.ToString(gintPageNo + 1);
				hyl_FootNext.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + gconWorkPlace + "&PageNo=" + System.Convert.ToString(gintPageNo + 1);
				hyl_HeadLast.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + gconWorkPlace + "&PageNo=" + pub_Page.PageCount.ToString();
				hyl_FootLast.NavigateUrl = Request.CurrentExecutionFilePath + "?WorkPlace=" + gconWorkPlace + "&PageNo=" + pub_Page.PageCount.ToString();
			}
			else
			{
				hyl_HeadNext.ForeColor = Color.Gray;
				hyl_FootNext.ForeColor = Color.Gray;
				hyl_HeadLast.ForeColor = Color.Gray;
				hyl_FootLast.ForeColor = Color.Gray;
			}
			// The DataList gets just this page's rows. Disposal waits until DataBind is done.
			lit_ResumeList.DataSource = pub_Page;
			lit_ResumeList.DataBind();
			pub_Table.Dispose();
		}

		/// <summary>
		/// Only Item and AlternatingItem rows are handled. Values come from fixed positions 3
		/// through 14, so the search result's column order must match.
		/// </summary>
		protected void ResumeList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Photo = (Label) e.Item.FindControl("lbl_Photo");
				Label lbl_Video = (Label) e.Item.FindControl("lbl_Video");
				Label lbl_Sex = (Label) e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label) e.Item.FindControl("lbl_Degree");
				Label lbl_CurrentJob = (Label) e.Item.FindControl("lbl_CurrentJob");
				Label lbl_WorkPlace = (Label) e.Item.FindControl("lbl_WorkPlace");
				Label lbl_WorkYears = (Label) e.Item.FindControl("lbl_WorkYears");
				string pub_Sex = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString();
				string pub_Degree = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString();
				string pub_CurrentJob = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString();
				string pub_CurrentJobType = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();
				string pub_WorkPlaceA = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[7].ToString();
				string pub_WorkPlaceB = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString();
				string pub_WorkYears = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[9].ToString();
				string pub_Picture = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[10].ToString();
				string pub_PictureState = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[11].ToString();
				string pub_VideoState = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[12].ToString();
				string pub_VideoDate = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[13].ToString();
				string pub_VideoTitle = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[14].ToString();
				// The photo icon needs a picture state of "1" and a non-empty picture value.
				if (pub_PictureState == "1" && pub_Picture.Length > 0)
				{
					lbl_Photo.Text = "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 alt=照片 align=absmiddle>";
				}
				// When the state is not "0", the icon appears if today is on or after the video
				// date and no later than that date plus pub_VideoTitle days. A date 3 days ago
				// with 7 shows it, and with 2 it does not. Both values must then convert without
				// error.
				if (pub_VideoState != "0")
				{
					if (Convert.ToDateTime(pub_VideoDate) <= DateTime.Now.Date)
					{
						if (Convert.ToDateTime(pub_VideoDate).AddDays(Convert.ToInt32(pub_VideoTitle)) >= DateTime.Now.Date)
						{
							lbl_Video.Text = "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 alt=视频简历 align=absmiddle>";
						}
					}
				}
				// Each raw value is turned into label text by pubs or systems, once for each row
				// on the page.
				lbl_Sex.Text = pubs.Person_Sex(pub_Sex);
				lbl_Degree.Text = systems.System_Degree_Read(pub_Degree, "1");
				lbl_CurrentJob.Text = systems.System_JobType_Read(pub_CurrentJob,pub_CurrentJobType, "1");
				lbl_WorkPlace.Text = systems.System_Place_Read(pub_WorkPlaceA,pub_WorkPlaceB, "1");
				lbl_WorkYears.Text = pubs.Public_WorkYears(pub_WorkYears);				
			}
		}

		/// <summary>
		/// Redirects to a GET with the current WorkPlace and the header box value. The next
		/// request's pub_BindResult checks that value, and anything invalid becomes page 1.
		/// </summary>
		protected void btn_HeadGo_Click(object sender, System.EventArgs e)
		{
			string gconPageNo;
			string gconProc = "";
			if (Request.Params["WorkPlace"] != null)
			{
				gconProc = pubs.ReplaceString(Request.Params["WorkPlace"].ToString());
			}
			gconPageNo = pubs.ReplaceString(txt_HeadPageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + gconProc + "&PageNo=" + gconPageNo.ToString());
		}

		/// <summary>
		/// Same as btn_HeadGo_Click, but reads txt_FootPageNo.
		/// </summary>
		protected void btn_FootGo_Click(object sender, System.EventArgs e)
		{
			string gconPageNo;
			string gconProc = "";
			if (Request.Params["WorkPlace"] != null)
			{
				gconProc = pubs.ReplaceString(Request.Params["WorkPlace"].ToString());
			}
			gconPageNo = pubs.ReplaceString(txt_FootPageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?WorkPlace=" + gconProc + "&PageNo=" + gconPageNo.ToString());
		}
	}
}
