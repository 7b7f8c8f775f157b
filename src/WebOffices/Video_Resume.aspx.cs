/*
 * Admin list of person accounts that have a video resume. It joins account and basic rows where
 * VideoFlag is nonzero and VideoUrl is non-empty, sorts them newest registration first and shows
 * 15 per page. The page number travels in the PageNo query value, and txt_PageNo holds the shown
 * page so row numbering and post-action redirects keep it. The buttons walk the grid rows, pairing
 * each DataKeys entry with its chk_Perid checkbox. They pass the checked ids to the mail page,
 * delete video files and clear columns, or set VideoFlag to 2 or 1. CheckSecurity runs first on
 * every request.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	// 人才管理 - 视频简历管理
	public class Video_Resume : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid grd_Video;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_SendMail;
		protected System.Web.UI.WebControls.Button btn_Comment;
		protected System.Web.UI.WebControls.Button btn_NoComment;
		protected System.Web.UI.WebControls.Button btn_Delete;

		private Publics publics = new Publics();
		private Offices offices = new Offices();
		private Database db = new Database();
		private Systems systems = new Systems();
		

		/// <summary>
		/// CheckSecurity runs before the IsPostBack check, so button postbacks are checked as well.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			CheckSecurity();
			if (!this.Page.IsPostBack)
			{
				DataBind();	
				// The confirm prompt is attached only on the first load.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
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


		// * 过程　CheckSecurity,检查用户权限 * //
		//***************************************************************************
		private void CheckSecurity()
		{
			// All three session values must be present; otherwise the session is dropped and the
			// user goes to login.
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string m_SuperName = Session["SuperName"].ToString();
				string m_SuperCode = Session["SuperCode"].ToString();
				string m_SuperSet  = Session["SuperSet"].ToString();
				if (offices.Security_Manage_Valid(m_SuperName,m_SuperCode))
				{
					// Valid credentials still need "0702" somewhere in the SuperSet string.
					if (m_SuperSet.IndexOf("0702")<0) Response.Redirect("Error.aspx?Param=9001");
				}
				else
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}		
		}
		//***************************************************************************


		// * 过程, DataBind,数据绑定 * //
		//***************************************************************************
		private void DataBind()
		{
			// The column order matters: Video_ItemDataBound reads ItemArray by position, with
			// WorkPlaceArea at 6, WorkPlaceCity at 7, VideoDate at 10 and VideoDays at 11.
			string m_SqlStr = "Select a.Perid,a.Username,a.RegDate,b.RealName,b.Sex,b.Degree,b.WorkPlaceArea,b.WorkPlaceCity,b.ContactWay1,b.VideoFlag,b.VideoDate,b.VideoDays,b.VideoState From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid" + 
				" Where b.VideoFlag<>0 And b.VideoUrl<>'' Order By a.RegDate Desc";
			DataView dv;
			dv = db.ReaderDataView(m_SqlStr);

			//设置页面绑定
			PagedDataSource ps = new PagedDataSource();
			ps.DataSource = dv;
			ps.AllowPaging = true;
			ps.PageSize = 15;
			// PageNo is accepted only if it is numeric and between 1 and PageCount; for example,
			// 40 rows give 3 pages, so PageNo=5 falls back to page 1.
			int CurrentPage = 1;
			if (Request.Params["PageNo"]!=null)
			{
				string m_PageNo = publics.ReplaceString(Request.Params["PageNo"].ToString());
				if (publics.IsNumeric(m_PageNo) && System.Convert.ToInt32(m_PageNo) >= 1 && System.Convert.ToInt32(m_PageNo) <= ps.PageCount)
				CurrentPage = System.Convert.ToInt32(m_PageNo);
			}
            // PagedDataSource counts pages from zero, while the query value and the label count
            // from one.
            ps.CurrentPageIndex = CurrentPage - 1;
			lbl_Page.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + ps.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + CurrentPage.ToString() + "</font>页";
			txt_PageNo.Text = CurrentPage.ToString();
			// On the first page, First and Prev get no link and are greyed; the Next and Last
			// branch below does the same on the last page.
			if (!ps.IsFirstPage)
			{
			   hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
			   hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(CurrentPage - 1);	
			}
			else
			{
			   hyl_First.ForeColor = Color.Gray;			  
			   hyl_Prev.ForeColor = Color.Gray;			  					
			}
			if (!ps.IsLastPage) 
			{
			   hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(CurrentPage + 1);
			   hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + ps.PageCount.ToString();
			}
			else
			{
			   hyl_Next.ForeColor = Color.Gray;		  
			   hyl_Last.ForeColor = Color.Gray;	
			}
			grd_Video.DataSource = ps;
			grd_Video.DataBind();
			// The view is disposed after the grid has bound, since binding copies what it needs
			// into the items.
			dv.Dispose();
		}
		//***************************************************************************


		//* 绑定事件过程, Video_ItemDataBound, 视频简历信息列表 * //
		//***************************************************************************
		protected void Video_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e) 
		{ 
			// Header and footer items have ItemIndex -1, so only data rows are formatted.
			if (e.Item.ItemIndex >= 0)
			{
               string m_WorkPlaceArea = ((DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();
               string m_WorkPlaceCity = ((DataRowView) e.Item.DataItem).Row.ItemArray[7].ToString();
               string m_VideoDate = ((DataRowView) e.Item.DataItem).Row.ItemArray[10].ToString();
               string m_VideoDays = ((DataRowView) e.Item.DataItem).Row.ItemArray[11].ToString();
                        
				int m_PageNo=1;
				if (publics.IsNumeric(txt_PageNo.Text.ToString())) m_PageNo = System.Convert.ToInt32(txt_PageNo.Text.ToString());
				// The running number continues across pages: on page 2 the first row is
				// (2-1)*15+0+1 = 16. The 15 must match ps.PageSize.
				e.Item.Cells[0].Text = System.Convert.ToString((m_PageNo - 1) * 15 + e.Item.ItemIndex + 1);
				
				// Cells 3, 4 and 8 are replaced by helper lookups of their raw text, and cell 5 is
				// built from the area and city columns.
				e.Item.Cells[3].Text = publics.Person_Sex(e.Item.Cells[3].Text);
			    e.Item.Cells[4].Text = systems.System_Degree_Read(e.Item.Cells[4].Text,"1");
			    e.Item.Cells[5].Text = systems.System_Place_Read(m_WorkPlaceArea,m_WorkPlaceCity,"1");
			    // The end date is VideoDate plus VideoDays days, the same rule as on the company
			    // page.
			    e.Item.Cells[7].Text = System.Convert.ToDateTime(m_VideoDate).AddDays(System.Convert.ToInt32(m_VideoDays)).ToShortDateString();
				e.Item.Cells[8].Text = publics.Public_VideoState(e.Item.Cells[8].Text);

				// A cell text of "2", the value btn_Comment_Click writes to VideoFlag, shows a
				// check mark; any other value shows blank.
				if (e.Item.Cells[9].Text == "2")
				   e.Item.Cells[9].Text = "√";
				else
				   e.Item.Cells[9].Text = "";
			}
		}
		//***************************************************************************


		//* 事件过程, btn_GoPage_Click, 页面GOTO * //
		//***************************************************************************
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string m_PageNo = publics.ReplaceString(txt_PageNo.Text.ToString());
			// The typed text goes into the query unchecked here; DataBind then falls back to page
			// 1 if it is invalid.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + m_PageNo.ToString());
		}
		//****************************************************************************


		//* 事件过程, btn_SendMail_Click, 商务邮件发送设置 * //
		//***************************************************************************
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			string m_Param="";
			int perid;
			
			// DataKeys[i] and Items[i] refer to the same row, and only rows on the current page
			// can be selected.
			for (int i=0; i < grd_Video.Items.Count; i++)
			{
			   perid = System.Convert.ToInt32(grd_Video.DataKeys[i].ToString());
			   CheckBox chk_Perid = (CheckBox) grd_Video.Items[i].FindControl("chk_Perid");
			   if (chk_Perid.Checked)  m_Param = m_Param + "," + perid.ToString();
			}
			// Drops the leading comma, so ",5,9" becomes "5,9"; with nothing checked the user is
			// alerted and sent back.
			if (m_Param.Length>0)
				m_Param = m_Param.Substring(1);
			else
			{
		        Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
				return;
			}
			// PrevUrl is not URL-encoded, so the "&Param=" part is read as its own query value and
			// not as part of PrevUrl.
			Response.Redirect("Person_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + m_Param);
		}
		//***************************************************************************


		//* 事件过程, btn_Delete_Click, 视频简历删除 * //
		//***************************************************************************
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string m_SqlStr,m_VideoUrl,m_VideoPhotoUrl;
			int perid;
			
			for (int i=0; i < grd_Video.Items.Count; i++)
			{
			   perid = System.Convert.ToInt32(grd_Video.DataKeys[i].ToString());
			   CheckBox chk_Perid = (CheckBox) grd_Video.Items[i].FindControl("chk_Perid");
			   if (chk_Perid.Checked)
			   {
			       // The file names are read before the columns are cleared, since the update
			       // below removes them.
			       m_SqlStr = "Select VideoUrl,VideoPhotoUrl From [bst_Person_Basic] Where Perid=" + perid.ToString();
				   SqlDataReader dr;
				   dr = db.ReaderRow(m_SqlStr);
				   if (dr!=null)
				   {
				       m_VideoUrl = dr["VideoUrl"].ToString();
				       m_VideoPhotoUrl = dr["VideoPhotoUrl"].ToString();
					   // A file is deleted only when its stored name is non-empty and the mapped
					   // file exists.
					   if (m_VideoUrl.Length>0 && System.IO.File.Exists(Server.MapPath("../UpLoadFiles/Person/VideoFile/" + m_VideoUrl)))
					       System.IO.File.Delete(Server.MapPath("../UpLoadFiles/Person/VideoFile/" + m_VideoUrl));
					   if (m_VideoPhotoUrl.Length>0 && System.IO.File.Exists(Server.MapPath("../UpLoadFiles/Person/VideoPhotoFile/" + m_VideoPhotoUrl)))
					       System.IO.File.Delete(Server.MapPath("../UpLoadFiles/Person/VideoPhotoFile/" + m_VideoPhotoUrl));
				   }
				   if (dr!=null) dr.Close();
				   
			       // Resets the person's video columns to the empty state; the row then fails the
			       // VideoFlag<>0 filter and leaves this list.
			       m_SqlStr = "Update [bst_Person_Basic] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Perid=" + perid.ToString();
			       db.UpdateData(m_SqlStr);
			   }
			}
			// Returns to the same page; if it no longer exists after the deletes, DataBind falls
			// back to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
		//***************************************************************************
		
		//* 事件过程, btn_Comment_Click, 视频简历推荐 * //
		//***************************************************************************
		protected void btn_Comment_Click(object sender, System.EventArgs e)
		{
			string m_SqlStr;
			int perid;
			
			for (int i=0; i < grd_Video.Items.Count; i++)
			{
			   perid = System.Convert.ToInt32(grd_Video.DataKeys[i].ToString());
			   CheckBox chk_Perid = (CheckBox) grd_Video.Items[i].FindControl("chk_Perid");
			   if (chk_Perid.Checked)
			   {
			       // A flag of 2 marks a recommended video, shown by the check mark in cell 9; the
			       // row stays listed.
			       m_SqlStr = "Update [bst_Person_Basic] Set VideoFlag=2 Where Perid=" + perid.ToString();
			       db.UpdateData(m_SqlStr);
			   }
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
		//***************************************************************************
		
		//* 事件过程, btn_NoComment_Click, 视频简历取消推荐 * //
		//***************************************************************************
		protected void btn_NoComment_Click(object sender, System.EventArgs e)
		{
			string m_SqlStr;
			int perid;
			
			for (int i=0; i < grd_Video.Items.Count; i++)
			{
			   perid = System.Convert.ToInt32(grd_Video.DataKeys[i].ToString());
			   CheckBox chk_Perid = (CheckBox) grd_Video.Items[i].FindControl("chk_Perid");
			   if (chk_Perid.Checked)
			   {
			       // Setting the flag back to 1 removes the check mark while keeping the row in
			       // the list, since the filter only excludes 0.
			       m_SqlStr = "Update [bst_Person_Basic] Set VideoFlag=1 Where Perid=" + perid.ToString();
			       db.UpdateData(m_SqlStr);
			   }
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
		//***************************************************************************
	}
}
