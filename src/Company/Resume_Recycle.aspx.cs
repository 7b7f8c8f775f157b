/*
 * Lists the signed-in company's recycled resume records for one source, chosen by the Param query
 * value (1 to 4, default 1), 20 per page, and acts on the rows ticked in the list. Paging and
 * source changes travel in the query string, so page and source survive through plain links and
 * redirects rather than postbacks. Browse collects resume ids of ticked rows for a multi-resume
 * view, Revert re-adds each ticked record through the Add method its ItemSource selects and
 * removes it from the bin, Delete removes ticked records, and Clear empties the current source.
 * Every button handler ends with a redirect.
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

namespace DranoVio.Company
{
	public class Com_Resume_Recycle : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;

		protected DataList lit_Resume;
		protected DropDownList ddl_Source;
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected Label lbl_CutPage;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected Button btn_Browse;
		protected Button btn_Revert;
		protected Button btn_Delete;
		protected Button btn_Clear;
		protected HtmlInputCheckBox chk_All;

        private Publics Pub = new Publics();
        private Systems Sys = new Systems();
        private Database Dba = new Database();
        private CompanyDB Company = new CompanyDB();

		void Page_Load(object sender, EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				ComSigned_Valid();
				WebState();
				DataBinder();
				// Browse sets the form's target to a new window before posting, so its redirect to
				// the multi-resume view opens there. Delete and Clear ask for confirmation and
				// cancel the postback when refused.
				btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
				btn_Clear.Attributes.Add("onclick","return confirm('确认清空回收站记录？');");
			}
		}

		/// <summary>
		/// Keeps the Param value in the login return URL so the same source is shown after signing
		/// in.
		/// </summary>
		protected void ComSigned_Valid()
		{
			string Param = "1";
			if((Request.Params["Param"] != null) && (Pub.IsNumeric(Request.Params["Param"].ToString()))) Param = Request.Params["Param"].ToString();

			if((Session["Comid"] == null) || (Session["comUsername"] == null)) Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param);
		}

		protected void WebState()
		{
			int Param = 0;
			Systems Sys = new Systems();
			SqlDataReader Dr = Sys.System_Parameter_Title(Param.ToString());
			if(Dr != null)
			{
				if(Dr["WebState"].ToString() == "False")
				{
					Response.Write(Dr["CloseInfo"].ToString());
					Dr.Close();
					Response.End();
				}
				pub_WebName = Dr["WebName"].ToString();
				pub_WebDomain = Dr["WebDomain"].ToString();
				Dr.Close();
			}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// Redirecting puts the new source in the URL and drops PageNo, so the list restarts at
		/// page 1 and the paging links carry the source.
		/// </summary>
		protected void Source_SelectedIndexChanged(Object sender, EventArgs e)
		{
			string Param = ddl_Source.SelectedValue.ToString();
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param.ToString());
		}

		void DataBinder()
		{
			string Param = "1";
			if((Session["Comid"] == null) || (Session["comUsername"] == null)) Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string comUsername = Session["comUsername"].ToString();
			if((Request.Params["Param"] != null) && (Pub.IsNumeric(Request.Params["Param"].ToString()))) Param = Request.Params["Param"].ToString();
			// Only 1 to 4 are selected in the dropdown. Another numeric value such as 7 still goes
			// to the list query while the dropdown keeps its default.
			if(Pub.IsNumeric(Param) && Convert.ToInt32(Param) >= 1 && Convert.ToInt32(Param) <= 4) ddl_Source.SelectedValue = Param;

			DataView Dv;
			Dv = Company.Company_ResumeRecycle_List(Comid, comUsername, Param);

			PagedDataSource Pds = new PagedDataSource();
			Pds.DataSource = Dv;
			Pds.AllowPaging = true;
			Pds.PageSize = 20;
			int CurrentPage;
			// A missing, empty or non-numeric PageNo falls back to page 1.
			if(Request.Params["PageNo"] != null)
				if((Request.Params["PageNo"].ToString() != "") && (Pub.IsNumeric(Request.Params["PageNo"].ToString())))
					CurrentPage = Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					CurrentPage = 1;
			else
				CurrentPage = 1;

			// The page is clamped from above first and then from below, so the index set below is
			// never negative. With 45 records PageCount is 3, so PageNo=9 becomes 3 and PageNo=0
			// becomes 1.
			if(CurrentPage > Pds.PageCount)
				CurrentPage = Pds.PageCount;
			if(CurrentPage < 1)
				CurrentPage = 1;
			Pds.CurrentPageIndex = CurrentPage-1;
			lbl_Page.Text = "简历： " + Dv.Count.ToString() + " 份，共 " + Pds.PageCount.ToString() + " 页";
			lbl_CutPage.Text = "<<b>" + CurrentPage.ToString() + "</b>>";

			// The first and previous links get a target only away from the first page, and next
			// and last only away from the last page. A HyperLink with no NavigateUrl renders
			// without a link.
			if(!Pds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param + "&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param + "&PageNo=" + Convert.ToString(CurrentPage-1);
			}

			if(!Pds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param + "&PageNo=" + Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param + "&PageNo=" + Pds.PageCount.ToString();
			}

			lit_Resume.DataSource = Pds;
			lit_Resume.DataBind();
			Dv.Dispose();
		}

		protected void Resume_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
			{
				Label lbl_Realname = (Label)e.Item.FindControl("lbl_Realname");
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_CurrentJob = (Label)e.Item.FindControl("lbl_CurrentJob");
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_WorkYears = (Label)e.Item.FindControl("lbl_WorkYears");

				// Column positions follow the Company_ResumeRecycle_List result, so changing that
				// query's column order changes what each index reads.
				string Mid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string Birthday = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Perid = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string Realname = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string PlaceProvince = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string PlaceCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string JobClass = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string JobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string WorkYears = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string ResumeName = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string Sign_Pic = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string VidNum = ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();

				lbl_Realname.Text = "<a href=../Html/Resume/" + Perid + ".html target=_blank>" + HttpUtility.HtmlEncode(Realname) + "</a>";
				// The photo icon needs both the photo flag "1" and a non-empty ResumeName. The
				// video icon shows for any VidNum other than "0".
				if(Sign_Pic == "1" && ResumeName.Length > 0) lbl_Realname.Text = lbl_Realname.Text + "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>";
				if(VidNum != "0") lbl_Realname.Text = lbl_Realname.Text + "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>";

				lbl_Sex.Text = Pub.Person_Sex(Sex);
				lbl_Degree.Text = Sys.System_Degree_Read(Degree,"1");
				lbl_CurrentJob.Text = Sys.System_JobType_Read(JobClass,JobType,"1");
				lbl_WorkPlace.Text = Sys.System_Place_Read(PlaceProvince,PlaceCity,"1");
				lbl_WorkYears.Text = Pub.Public_WorkYears(WorkYears);
			}
		}

		protected void btn_Browse_Click(object sender, EventArgs e)
		{
			string uMid = "";
			if((Session["Comid"] == null) || (Session["comUsername"] == null)) Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string comUsername = Session["comUsername"].ToString();

			// On a postback the list is not rebound, so Items and DataKeys come from view state
			// and line up at the same index i.
			for(int i=0;i<=lit_Resume.Items.Count-1;i++)
			{
				int Mid = Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox Cb = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(Cb.Checked)
				{
					SqlDataReader Dr;
					Dr = Company.Company_ResumeRecycle_Read(Mid.ToString(),Comid,comUsername);
					// The reader is returned before its first row, so Read decides whether the
					// record exists for this company; a missing record adds nothing.
					if(Dr.Read()) uMid = uMid + "," + Dr["Resid"].ToString();
					Dr.Close();
				}
			}
			// Each id is appended with a leading comma and the first comma is then cut off: Resids
			// 12 and 40 give ",12,40", then "12,40". With nothing ticked, the parameter is empty.
			if(uMid.Length > 0) uMid = uMid.Substring(1);

			Response.Redirect("../Resume/Browse/ResumeMultiList.aspx?Param=" + uMid);
		}

		protected void btn_Revert_Click(object sender, EventArgs e)
		{
			string Param = "1";
			if((Session["Comid"] == null) || (Session["comUsername"] == null)) Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string comUsername = Session["comUsername"].ToString();
			if((Request.Params["Param"] != null) && (Pub.IsNumeric(Request.Params["Param"].ToString()))) Param = Request.Params["Param"].ToString();

			// Switch case labels must be constants, hence the const strings for the four source
			// values.
			const string ItemSource1 = "1";
			const string ItemSource2 = "2";
			const string ItemSource3 = "3";
			const string ItemSource4 = "4";
			for(int i=0;i<=lit_Resume.Items.Count-1;i++)
			{
				int Mid = Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox Cb = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				
				if(Cb.Checked)
				{
					SqlDataReader Dr;
					string Jobid,Perid,Resid,LetterDesc,VisitSign,ApplyClick,ResumeLanguage,FilterSign,Classid,UpdateDate,ItemSource;
					
					Dr = Company.Company_ResumeRecycle_Read(Mid.ToString(),Comid,comUsername);
					if(Dr.Read())
					{
						Jobid = Dr["Jobid"].ToString();
						Perid = Dr["Perid"].ToString();
						Resid = Dr["Resid"].ToString();
						LetterDesc = Dr["LetterDesc"].ToString();
						VisitSign = Dr["VisitSign"].ToString();
						ApplyClick = Dr["ApplyClick"].ToString();
						ResumeLanguage = Dr["ResumeLanguage"].ToString();
						FilterSign = Dr["FilterSign"].ToString();
						Classid = Dr["Classid"].ToString();
						UpdateDate = Dr["UpdateDate"].ToString();
						ItemSource = Dr["ItemSource"].ToString();

						// ItemSource picks the re-add call. "1" calls Company_ResumeAccept_Add
						// with job, letter and language; "2" calls Company_ResumeFavorite_Add; "3"
						// calls Company_ResumeDownload_Add with ApplyClick; "4" calls
						// Company_ResumeDatabase_Add with Classid and FilterSign.
						switch(ItemSource)
						{
							case ItemSource1:
								Company.Company_ResumeAccept_Add(Comid,comUsername,Jobid,Perid,Resid,LetterDesc,ResumeLanguage);
								break;
							case ItemSource2:
								Company.Company_ResumeFavorite_Add(Comid,comUsername,Perid,Resid);
								break;
							case ItemSource3:
								Company.Company_ResumeDownload_Add(Comid,comUsername,Perid,Resid,ApplyClick);
								break;
							case ItemSource4:
								Company.Company_ResumeDatabase_Add(Comid,comUsername,Perid,Resid,Classid,FilterSign);
								break;
						}
		
					}
					Dr.Close();
					
					// The bin record is deleted for every ticked row, even when Read found nothing
					// or ItemSource matched no case, so such rows leave the bin without being
					// re-added anywhere.
					Company.Company_ResumeRecycle_Delete(Comid,comUsername,Mid);
				}
			}

			// Redirecting with Param and no PageNo reloads the same source at page 1 and keeps a
			// browser refresh from repeating the post.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param.ToString());
		}

		protected void btn_Delete_Click(object sender, EventArgs e)
		{
			string Param = "1";
			if((Request.Params["Param"] != null) && (Pub.IsNumeric(Request.Params["Param"].ToString()))) Param = Request.Params["Param"].ToString();
			if((Session["Comid"] == null) || (Session["comUsername"] == null)) Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string comUsername = Session["comUsername"].ToString();

			for(int i=0;i<=lit_Resume.Items.Count-1;i++)
			{
				int Mid = Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox Cb = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(Cb.Checked)
				{
					// Only the bin record is removed; nothing is re-added to any other list.
					Company.Company_ResumeRecycle_Delete(Comid,comUsername,Mid);
				}
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param.ToString());
		}

		protected void btn_Clear_Click(object sender, EventArgs e)
		{
			string Param = "1";
			// The source to clear comes from the query string and defaults to 1, the same value
			// DataBinder used to choose the rows on screen.
			if((Request.Params["Param"] != null) && (Pub.IsNumeric(Request.Params["Param"].ToString()))) Param = Request.Params["Param"].ToString();
			if((Session["Comid"] == null) || (Session["comUsername"] == null)) Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string comUsername = Session["comUsername"].ToString();

			//这个页面一次只清空一个类型的记录
			Company.Company_ResumeRecycle_Clear(Comid,comUsername,Param);

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param.ToString());
		}
	}
}
