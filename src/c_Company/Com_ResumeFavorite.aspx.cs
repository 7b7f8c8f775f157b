/*
 * Lists the résumés a signed-in company user has saved, twenty per page, and acts on the rows
 * ticked on the current page. Page_Load checks Subid on every request. On first load only, it also
 * checks the company login, loads the site title (or stops with the closed-site text) and binds
 * the list, which Resume_Bind pages and Resume_ItemDataBound formats row by row. The button
 * handlers walk the DataList items in step with DataKeys and reread each ticked record under the
 * session's Comid and comUsername. They then either redirect with the collected Resid list or
 * change the records and reload the page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	public class Com_Resume_Favorite : System.Web.UI.Page
	{
		/// <summary>
		/// pub_Subid is refreshed from the session on every request, but the name and domain are
		/// only set by SystemParameter_Title on first load, so they stay null on postbacks.
		/// </summary>
		public string pub_WebName,pub_WebDomain,pub_Subid;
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
		private DranoVio.Components.Publics DTPub = new DranoVio.Components.Publics();
		private DranoVio.Components.Systems DTSys = new DranoVio.Components.Systems();
		private DranoVio.Components.CompanyDB DTCompany = new DranoVio.Components.CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect ends the response by default, so nothing below runs without a
			// Subid, postbacks included.
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();
			}
			// The click handlers read DataKeys and checkboxes from the list restored on postback,
			// so binding happens only here.
			if(!Page.IsPostBack)
			{
				Verification_User();
				SystemParameter_Title();
				Resume_Bind();
				// These buttons point the form at a new window before posting, so the redirect
				// their handlers send opens there instead of replacing this list.
				btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
				btn_Apply.Attributes.Add("onclick","this.form.target='_blank'");
				btn_ToPersonDB.Attributes.Add("onclick","this.form.target='_blank'");
				// A false return from confirm cancels the postback, so btn_Delete_Click runs only
				// after the user accepts.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
			}
		}

	
		private void Verification_User()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}
		private void SystemParameter_Title()
		{
			DranoVio.Components.Systems dtSys = new DranoVio.Components.Systems();
			SqlDataReader dr;
			dr=dtSys.System_Parameter_Title(pub_Subid);
			// A null reader leaves the name and domain null. When WebState is "False" the
			// CloseInfo text is written and Response.End stops the page before anything is bound.
			if(dr!=null)
			{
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
		private void Resume_Bind()
		{
			// The check is repeated because the next line calls ToString on both session values,
			// which would throw if either were missing.
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string pub_Comid=Session["Comid"].ToString(),pub_Username=Session["comUsername"].ToString();
			DataView DataRow=DTCompany.Company_ResumeFavorite_List(pub_Comid, pub_Username);
			PagedDataSource pds=new PagedDataSource();
			pds.DataSource=DataRow;
			pds.AllowPaging=true;
			pds.PageSize=20;
			int CurPage;
			// PageNo is taken from Request.Params, so query string and form values both count;
			// missing, empty or non-numeric input falls back to page 1.
			if(Request.Params["PageNo"]!=null)
			{
				if(Request.Params["PageNo"].ToString()!="" && DTPub.IsNumeric(Request.Params["PageNo"].ToString()))
				{
					CurPage=Convert.ToInt32(Request.Params["PageNo"].ToString());
				}
				else
				{
					CurPage=1;
				}
			}
			else
			{
				CurPage=1;
			}
			// Clamping example: 45 rows at PageSize 20 give PageCount 3, so PageNo=7 shows page 3;
			// the lower bound catches 0 or negative numbers. CurrentPageIndex is zero-based, hence
			// CurPage-1.
			if(CurPage>pds.PageCount)
				CurPage=pds.PageCount;
			if(CurPage<1)
				CurPage=1;
			pds.CurrentPageIndex=CurPage-1;
			lbl_Page.Text = "简历： " + DataRow.Count.ToString() + " 份，共 " + pds.PageCount + " 页";
			// The outer angle brackets are not tags, so this shows the bold page number between <
			// and >.
			lbl_CutPage.Text = "<<b>"+ CurPage.ToString() +"</b>>";
			//上一页，下一页
			if(!pds.IsFirstPage)
			{
				// Links only get a URL away from the first or last page; otherwise NavigateUrl
				// stays unset. On page 2 of 3, First and Prev go to PageNo=1 and Next and Last to
				// PageNo=3.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage - 1);
			}
			if(!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage +1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pds.PageCount.ToString();
			}

			lit_Resume.DataSource=pds;
			lit_Resume.DataBind();
			DataRow.Dispose();
		}
		protected void Resume_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only data rows are formatted; header, footer and separator items are left alone.
			if ((e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem))
			{
				Label lbl_Realname = (Label)e.Item.FindControl("lbl_Realname");
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_CurrentJob = (Label)e.Item.FindControl("lbl_CurrentJob");
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_WorkYears = (Label)e.Item.FindControl("lbl_WorkYears");

				// Fields are read by position, so the column order from
				// Company_ResumeFavorite_List must match these indexes.
				string pub_Resid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string pub_Level = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_Userid = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_Realname = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string pub_Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string pub_Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string pub_Provinceid=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string pub_Cityid=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();	
                string pub_JobClassid=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();			
                string pub_Trade=((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string pub_Experience=((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string pub_Photoview=((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string pub_Photo=((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string pub_isVideo=((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();

				lbl_Realname.Text = "<a href=../Html/Resume/" + pub_Userid + ".html target=_blank>" + HttpUtility.HtmlEncode(pub_Realname) + "</a>";
				// The photo icon needs Photo "1" and a non-empty Photoview; any isVideo other than
				// "0", including an empty value, adds the video icon.
				if(pub_Photo=="1" && pub_Photoview.Length>0) lbl_Realname.Text += "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>";
				if(pub_isVideo!="0") lbl_Realname.Text += "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>";

				lbl_Sex.Text = DTPub.Person_Sex(pub_Sex);
				lbl_Degree.Text = DTSys.System_Degree_Read(pub_Degree,"1");
				lbl_CurrentJob.Text = DTSys.System_JobType_Read(pub_JobClassid,pub_Trade,"1");
				lbl_WorkPlace.Text = DTSys.System_Place_Read(pub_Provinceid,pub_Cityid,"1");
				lbl_WorkYears.Text = DTPub.Public_WorkYears(pub_Experience);
			}
		}
		protected void btn_Browse_Click(object sender, System.EventArgs e)
		{
			string pub_Resids = ""; 
			SqlDataReader dr;
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string pub_Comid=Session["Comid"].ToString(),pub_Username=Session["comUsername"].ToString();
			// Items holds only the current page, so ticks apply to that page alone; DataKeys[i] is
			// the key of Items[i].
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int pub_ID=Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid= (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					// Each ticked ID is reread under the session's company and user; an ID with no
					// matching record adds nothing.
					dr=DTCompany.Company_ResumeFavorite_Read(pub_ID.ToString(),pub_Comid,pub_Username);
					if(dr.Read())
					{
						pub_Resids=pub_Resids + "," + dr["Resid"].ToString();
					}
					dr.Close();
				}
			}
			// Each Resid is added after a comma, so the first comma is dropped: Resids 15 and 22
			// build ",15,22" and send "15,22". With nothing ticked, Param is empty.
			if(pub_Resids.Length>0) pub_Resids=pub_Resids.Substring(1);
			Response.Redirect("../c_Resume/Browse/ResumeMultiList.aspx?Param=" + pub_Resids);
		}

		/// <summary>
		/// Collects Resids exactly as btn_Browse_Click does, but sends them to
		/// Com_ToInterview.aspx.
		/// </summary>
		protected void btn_Apply_Click(object sender, System.EventArgs e)
		{
			string pub_Resids = ""; 
			SqlDataReader dr;
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string pub_Comid=Session["Comid"].ToString(),pub_Username=Session["comUsername"].ToString();
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int pub_ID=Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid= (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					dr=DTCompany.Company_ResumeFavorite_Read(pub_ID.ToString(),pub_Comid,pub_Username);
					if(dr.Read())
					{
						pub_Resids=pub_Resids + "," + dr["Resid"].ToString();
					}
					dr.Close();
				}
			}
			if(pub_Resids.Length>0) pub_Resids=pub_Resids.Substring(1);
			Response.Redirect("../c_Company/Com_ToInterview.aspx?Resid=" + pub_Resids);
		}
		protected void btn_ToPersonDB_Click(object sender, System.EventArgs e)
		{
			string pub_Resids = ""; 
			SqlDataReader dr;
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string pub_Comid=Session["Comid"].ToString(),pub_Username=Session["comUsername"].ToString();
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int pub_ID=Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid= (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					dr=DTCompany.Company_ResumeFavorite_Read(pub_ID.ToString(),pub_Comid,pub_Username);
					if(dr.Read())
					{
						pub_Resids=pub_Resids + "," + dr["Resid"].ToString();
					}
					dr.Close();
				}
			}
			if(pub_Resids.Length>0) pub_Resids=pub_Resids.Substring(1);
			Response.Redirect("../c_Company/Com_ToPersonDB.aspx?Resid=" + pub_Resids);
		}
		protected void btn_Recycle_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string pub_Comid=Session["Comid"].ToString(),pub_Username=Session["comUsername"].ToString();
			SqlDataReader dr;
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int pub_ID=Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox chk_Mid= (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					dr=DTCompany.Company_ResumeFavorite_Read(pub_ID.ToString(),pub_Comid,pub_Username);
					// The favorite is read before it is deleted so its Perid, Resid and UpdateDate
					// can be copied into the recycle record, with fixed values for the other
					// arguments. The delete runs whether or not the read found a row.
					if(dr.Read())DTCompany.Company_ResumeRecycle_Add(pub_Comid,pub_Username,"0",dr["Perid"].ToString(),dr["Resid"].ToString(),"","0","0","0","0","0","2",dr["UpdateDate"].ToString());
					dr.Close();
					DTCompany.Company_ResumeFavorite_Delete(pub_Comid,pub_Username,pub_ID);
				}
			}
			// Redirecting to the bare path turns the postback into a plain GET and reloads the
			// list from page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		/// <summary>
		/// Removes ticked favorites without copying them to the recycle list, after the client
		/// confirm added in Page_Load.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string pub_Comid=Session["Comid"].ToString(),pub_Username=Session["comUsername"].ToString();
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int pub_ID=Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox chk_Mid= (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked) DTCompany.Company_ResumeFavorite_Delete(pub_Comid,pub_Username,pub_ID);
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
