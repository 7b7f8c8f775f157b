/*
 * Lists the logged-in company's favorited resumes twenty to a page and acts on the rows the user
 * has checked. On first load, Page_Load checks the session, reads the site settings row (ending
 * the response if the site is closed), binds the list and adds client-side onclick scripts to the
 * buttons. Resume_ItemDataBound fills each row from fixed column positions. On postback, each
 * button handler walks the list's items and their DataKeys, pairs each key with the session's
 * Comid and comUsername, and then either redirects elsewhere with the selected Resid values or
 * changes records and redirects back here to rebind. Every handler repeats the session check,
 * because Page_Load does its work only on the first load.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Company
{
	public class Com_Resume_Favorite : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by Page_Parameter from the site settings row; left null when that call returns no
		/// reader.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;

		// 控件定义
		protected System.Web.UI.WebControls.DataList lit_Resume;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Browse;
		protected System.Web.UI.WebControls.Button btn_Download;
		protected System.Web.UI.WebControls.Button btn_Apply;
		protected System.Web.UI.WebControls.Button btn_ToPersonDB;
		protected System.Web.UI.WebControls.Button btn_Recycle;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;

		// 公共类及变量
		Publics torritec_Pub = new Publics();
		/// <summary>
		/// Used by Resume_ItemDataBound for degree, job type and place lookups; Page_Parameter
		/// creates its own Systems instance instead.
		/// </summary>
		Systems torritec_Sys = new Systems();
		CompanyDB torritec_Com = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Page_Limits();
				Page_Parameter();
				Data_Bind();
				// These three buttons redirect to other pages, so pointing the form at a new
				// window leaves this list open.
				btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
				btn_Apply.Attributes.Add("onclick","this.form.target='_blank'");
				btn_ToPersonDB.Attributes.Add("onclick","this.form.target='_blank'");
				// If the user cancels the dialog, confirm returns false and the postback, and so
				// btn_Delete_Click, never runs.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
			}
		}

		/// <summary>
		/// 页面权限验证
		/// </summary>
		private void Page_Limits()
		{
			// Response.Redirect(string) ends the response, so nothing after this check runs for a
			// user without both session values; Prevurl carries this page's path to the login
			// page.
			if(Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// 页面基本信息
		/// </summary>
		private void Page_Parameter()
		{
			int PID = 0;
			DranoVio.Components.Systems Torritec_Sys = new Systems();
			// Columns are read straight off the returned reader; a null reader skips the block and
			// the page renders without site name or domain.
			SqlDataReader dr = Torritec_Sys.System_Parameter_Title(Convert.ToString(PID));
			if (dr!=null)
			{
				// When the site is flagged closed, CloseInfo becomes the whole response. The
				// reader is closed first because Response.End stops the request and does not
				// return.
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

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 数据绑定
		private void Data_Bind()
		{
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string pub_Comid = Session["Comid"].ToString();
			string pub_Username = Session["comUsername"].ToString();

			// Only favorites for the current company and user are listed; DataKeys from this view
			// later select the records that the buttons act on.
			DataView myDV = torritec_Com.Company_ResumeFavorite_List(pub_Comid,pub_Username);

			PagedDataSource myPDS = new PagedDataSource();
			myPDS.DataSource = myDV;
			myPDS.AllowPaging = true;
			myPDS.PageSize = 20;

			// PageNo may come from the query string or any other source in Request.Params; a
			// missing, empty or non-numeric value means page 1. Example: 45 rows give 3 pages, so
			// PageNo=7 is clamped to 3 and CurrentPageIndex 2 shows rows 41 to 45.
			int intPage = (Request.Params["PageNo"] != null && Request.Params["PageNo"].ToString() != "" && torritec_Pub.IsNumeric(Request.Params["PageNo"].ToString())) ? Convert.ToInt32(Request.Params["PageNo"].ToString()) : 1;
			if(intPage > myPDS.PageCount)
				intPage = myPDS.PageCount;
			// This runs after the upper clamp, so a page count of 0 or a PageNo of 0 or less still
			// ends at page 1.
			if(intPage < 1)
				intPage = 1;
			myPDS.CurrentPageIndex = intPage - 1;
			lbl_Page.Text = "简历： " + myDV.Count.ToString() + " 份，共 " + myPDS.PageCount.ToString() + " 页";
			lbl_CutPage.Text = "<<b>" + intPage.ToString() + "</b>>";
			// First and Prev get targets only when this is not the first page, and Next and Last
			// only when it is not the last. Example: on page 3 of 3, First is page 1, Prev is page
			// 2, and Next and Last keep no URL.
			if (!myPDS.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPage-1 );
			}
			if (!myPDS.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPage+1 );
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + myPDS.PageCount.ToString();
			}

			lit_Resume.DataSource = myPDS;
			lit_Resume.DataBind();
			// The DataList has already built its items, so the view is no longer needed.
			myDV.Dispose();
		}

		/// <summary>
		/// Acts only on Item and AlternatingItem rows, because header, footer and separator rows
		/// carry no DataRowView. Fields are read by position, so the column order returned by
		/// Company_ResumeFavorite_List must match these indexes.
		/// </summary>
		protected void Resume_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) {
				System.Web.UI.WebControls.Label lbl_Realname = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Realname");
				System.Web.UI.WebControls.Label lbl_Sex = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Sex");
				System.Web.UI.WebControls.Label lbl_Degree = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Degree");
				System.Web.UI.WebControls.Label lbl_CurrentJob = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CurrentJob");
				System.Web.UI.WebControls.Label lbl_WorkPlace = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkPlace");
				System.Web.UI.WebControls.Label lbl_WorkYears = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkYears");
				
				string Perid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString ();
				string Username = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString ();
				string Resid = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString ();
				string Realname = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString ();
				string Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString ();
				string Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string Provinceid = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string Cityid = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string CJob = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string CJob2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string Startyear = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string PhotoUrl = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string State = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string R_Video = ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();

				// The name is HTML-encoded, while Resid goes into the static resume path as it
				// stands. The photo icon needs both State "1" and a non-empty PhotoUrl; the video
				// icon appears for any R_Video other than "0", including an empty value.
				lbl_Realname.Text = "<a href=../Html/Resume/"+Resid+".html target=_blank>"+HttpUtility.HtmlEncode(Realname)+"</a>";
				if(State == "1"  && PhotoUrl.Length > 0 ) lbl_Realname.Text += "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>";
				if (R_Video != "0") lbl_Realname.Text += "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>";
				// The helper calls turn the stored codes into display text.
				lbl_Sex.Text = torritec_Pub.Person_Sex(Sex);
				lbl_Degree.Text = torritec_Sys.System_Degree_Read(Degree,"1");
				lbl_CurrentJob.Text = torritec_Sys.System_JobType_Read(CJob,CJob2,"1");
				lbl_WorkPlace.Text = torritec_Sys.System_Place_Read(Provinceid,Cityid,"1");
				lbl_WorkYears.Text = torritec_Pub.Public_WorkYears(Startyear);
			}

		}
		#endregion

		#region 操作事件
		/// <summary>
		/// Collects the Resid of each checked favorite that still reads back for this company and
		/// user, then opens the multi-resume view. Example: checked keys whose rows hold Resid 301
		/// and 305 build ",301,305", and the leading comma is stripped to give "301,305". If
		/// nothing is checked, Param stays empty.
		/// </summary>
		protected void btn_Browse_Click(object sender, System.EventArgs e)
		{
			string Param = "";
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string pub_Comid = Session["Comid"].ToString();
			string pub_Username = Session["comUsername"].ToString();
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{			
				// Convert.ToInt32 throws if a DataKeys value is not numeric.
				int Mid = Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					SqlDataReader dr = torritec_Com.Company_ResumeFavorite_Read(Mid.ToString(),pub_Comid,pub_Username);
					if(dr.Read()) Param += "," + dr["Resid"].ToString();				
					dr.Close();
				}
			}
			if(Param.Length > 0) Param = Param.Substring(1);
			Response.Redirect("../Resume/Browse/ResumeMultiList.aspx?Param=" + Param);
		}

		/// <summary>
		/// Gathers the checked Resid values the same way as btn_Browse_Click, but passes them as
		/// Resid to the interview page.
		/// </summary>
		protected void btn_Apply_Click(object sender, System.EventArgs e)
		{
			string Param = "";
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string pub_Comid = Session["Comid"].ToString();
			string pub_Username = Session["comUsername"].ToString();
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{			
				int Mid = Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					SqlDataReader dr = torritec_Com.Company_ResumeFavorite_Read(Mid.ToString(),pub_Comid,pub_Username);
					if(dr.Read()) Param += "," + dr["Resid"].ToString();				
					dr.Close();
				}
			}
			if(Param.Length > 0) Param = Param.Substring(1);
			Response.Redirect("../Company/Com_ToInterview.aspx?Resid=" + Param);
		}
		
		/// <summary>
		/// Gathers the checked Resid values the same way, then passes them as Resid to
		/// Com_ToPersonDB.aspx.
		/// </summary>
		protected void btn_ToPersonDB_Click(object sender, System.EventArgs e)
		{
			string Param = "";
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string pub_Comid = Session["Comid"].ToString();
			string pub_Username = Session["comUsername"].ToString();
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{			
				int Mid = Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					SqlDataReader dr = torritec_Com.Company_ResumeFavorite_Read(Mid.ToString(),pub_Comid,pub_Username);
					if(dr.Read()) Param += "," + dr["Resid"].ToString();				
					dr.Close();
				}
			}
			if(Param.Length > 0) Param = Param.Substring(1);
			Response.Redirect("../Company/Com_ToPersonDB.aspx?Resid=" + Param);
		}

		/// <summary>
		/// Moves each checked favorite into the recycle records. The favorite is read first,
		/// because its Perid, Resid and UpdateDate feed Company_ResumeRecycle_Add, and the other
		/// arguments are fixed literals. The delete runs even when the read found no row.
		/// </summary>
		protected void btn_Recycle_Click(object sender, System.EventArgs e)
		{
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string pub_Comid = Session["Comid"].ToString();
			string pub_Username = Session["comUsername"].ToString();
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{			
				int Mid = Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					SqlDataReader dr = torritec_Com.Company_ResumeFavorite_Read(Mid.ToString(),pub_Comid,pub_Username);
					if(dr.Read()) torritec_Com.Company_ResumeRecycle_Add(pub_Comid,pub_Username,"0",dr["Perid"].ToString(),dr["Resid"].ToString(),"","0","0","0","0","0","2",dr["UpdateDate"].ToString());
					// The reader is closed before the delete call for the same favorite.
					dr.Close();
					torritec_Com.Company_ResumeFavorite_Delete(pub_Comid,pub_Username,Mid);
				}
			}
			// Redirecting to the bare path drops PageNo, so the list reloads on page 1 as a first
			// load and is bound again without the changed rows.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// Deletes each checked favorite by its DataKeys id, scoped to the session's company and
		/// user, then reloads page 1.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string pub_Comid = Session["Comid"].ToString();
			string pub_Username = Session["comUsername"].ToString();
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{			
				int Mid = Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
					torritec_Com.Company_ResumeFavorite_Delete(pub_Comid,pub_Username,Mid);
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion
	}
}
