/*
 * Lists training accounts that have a video (VideoFlag not 0 and VideoUrl not empty), newest
 * VideoDate first, fifteen to a page, behind a session gate that requires "0704".
 * Video_ItemDataBound works out each row's end date from VideoDate plus VideoDays and translates
 * its state text. The buttons act on ticked rows by Traid. Send mail passes the chosen ids on to
 * Train_SendMail.aspx, delete removes the video files and resets the account's video columns, and
 * the comment buttons set VideoFlag to 2 or 1. Every handler except a send mail with nothing
 * ticked ends by redirecting back to the current PageNo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using System.IO;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Video_Train 的摘要说明。
	/// </summary>
	public class Video_Train : System.Web.UI.Page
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

		private Publics DbP = new Publics();
		private Offices DbOff = new Offices();
		private Database DbO = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			CheckSuperValid();
			// The grid is bound only on the first GET; on postbacks the handlers read the
			// checkboxes and DataKeys from the view-state grid.
			if(!Page.IsPostBack)
			{
				ShowPage();

				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		/// <summary>
		/// This is the same gate as the room page, except that SuperSet must contain "0704".
		/// </summary>
		private void CheckSuperValid()
		{
			if((Session["SuperName"] != null) && (Session["SuperCode"] != null) && (Session["SuperSet"] != null))
			{
				string SuperName = Session["SuperName"].ToString();
				string SuperCode = Session["SuperCode"].ToString();
				string SuperSet = Session["SuperSet"].ToString();

				if(DbOff.Security_Manage_Valid(SuperName,SuperCode))
				{
					if(SuperSet.IndexOf("0704")<0)
					{
						Response.Redirect("Error.aspx?Param=9001");
					}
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

		#region Web Form Designer generated code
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

		private void ShowPage()
		{
			// The inner join drops accounts whose UserLevel has no matching Levelid. The column
			// order matters, because Video_ItemDataBound reads VideoDate and VideoDays by position
			// 7 and 8.
			string aSQL="Select Traid,Username,TrainName,Linkman,Phone,RegDate,VideoFlag,VideoDate,VideoDays,VideoState,ServiceName From [bst_Train_Account] As a Inner Join [bst_Train_Service] As s On a.UserLevel=s.Levelid Where VideoFlag<>0 And VideoUrl<>'' Order By VideoDate Desc";
			System.Data.DataView dv = DbO.ReaderDataView(aSQL);
			PagedDataSource objPDS = new PagedDataSource();
			objPDS.DataSource = dv;
			objPDS.AllowPaging = true;
			objPDS.PageSize = 15;

			int CurPage = 1;
			if(Request.Params["PageNo"] != null)
			{
				string PageNo = DbP.ReplaceString(Request.Params["PageNo"].ToString());
				// An out-of-range or non-numeric PageNo falls back to page 1.
				if(DbP.IsNumeric(PageNo) && Convert.ToInt32(PageNo) >= 1 && Convert.ToInt32(PageNo) <= objPDS.PageCount)
				{
					CurPage = Convert.ToInt32(PageNo);
				}
			}

			objPDS.CurrentPageIndex = CurPage - 1;		
			lbl_Page.Text = "共<font color=#ff0000>" + dv.Count + "</font>条 分<font color=#ff0000>" + objPDS.PageCount + "</font>页 | 当前<font color=#ff0000>" + CurPage + "</font>页";
			txt_PageNo.Text = CurPage.ToString();

			// Links on the first or last page keep no NavigateUrl and are greyed.
			if(!objPDS.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage-1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}

			if(!objPDS.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPDS.PageCount;
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}

			grd_Video.DataSource = objPDS;			
			grd_Video.DataBind();

			dv.Dispose();
		}

		protected void Video_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex >= 0)
			{
				// DataItem is set only while DataBind runs, and that happens only in ShowPage, so
				// these reads rely on that order.
				string VideoDate = ((e.Item.DataItem as System.Data.DataRowView).Row.ItemArray.GetValue(7)).ToString();
				string VideoDays = ((e.Item.DataItem as System.Data.DataRowView).Row.ItemArray.GetValue(8)).ToString();

				int CurPage = 1;
				if(DbP.IsNumeric(txt_PageNo.Text.ToString()))
				{
					CurPage = Convert.ToInt32(txt_PageNo.Text.ToString());
				}

				// As on the room page, the row number is (CurPage-1)*15 + ItemIndex + 1, tied to
				// PageSize 15.
				e.Item.Cells[0].Text = Convert.ToString((CurPage-1) * 15 + e.Item.ItemIndex + 1);
				// Cell 5 is replaced by the end date, VideoDate plus VideoDays; for example,
				// VideoDays 30 shows the date 30 days after VideoDate, in the server culture's
				// short date format.
				e.Item.Cells[5].Text = Convert.ToDateTime(VideoDate).AddDays(Convert.ToInt32(VideoDays)).ToShortDateString();
				e.Item.Cells[6].Text = DbP.Public_VideoState(e.Item.Cells[6].Text);

				// Only the text "2" gets a tick; every other value, including 1, leaves the cell
				// blank.
				if(e.Item.Cells[7].Text.ToString() == "2")
				{
					e.Item.Cells[7].Text = "√";
				}
				else
				{
					e.Item.Cells[7].Text = "";
				}
			}
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string PageNo = DbP.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + PageNo.ToString());
		}

		/// <summary>
		/// Ticked ids are joined with a leading comma and then trimmed, so ids 3 and 7 become
		/// ",3,7" and then "3,7".
		/// </summary>
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			string Param = "";

			for(int i=0;i<grd_Video.Items.Count;i++)
			{
				int Traid = Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox chkTraid = (CheckBox)grd_Video.Items[i].FindControl("chk_Traid");
				if(chkTraid.Checked)
				{					
					Param = Param + ","+ Traid.ToString() ;
				}
			}

			if(Param.Length>0)
			{
				Param = Param.Substring(1);                
			}
			else
			{
				// With nothing ticked, a script alert is written and the browser goes back; there
				// is no redirect.
				Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
				return;
			}
            
			// The embedded "?PageNo=" stays inside the PrevUrl value, because only the later "&"
			// splits off Param, so the target page receives PrevUrl and Param as two keys.
			Response.Redirect("Train_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + Param);
		}

		/// <summary>
		/// For each ticked account, the handler removes the stored video and photo files and resets
		/// the video columns, and the account row itself is kept.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_Video.Items.Count;i++)
			{
				int Traid = Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox chkTraid = (CheckBox)grd_Video.Items[i].FindControl("chk_Traid");
				if(chkTraid.Checked)
				{
					string aSQL = "Select VideoUrl,VideoPhotoUrl From [bst_Train_Account] Where Traid=" + (Traid.ToString());
					System.Data.SqlClient.SqlDataReader Dr = DbO.ReaderRow(aSQL);
					if(Dr!=null)
					{
						string strVideoUrl = Dr["VideoUrl"].ToString();
						string strVideoPhotoUrl = Dr["VideoPhotoUrl"].ToString();

						// The stored names are resolved under UpLoadFiles/Train relative to this
						// page, and a file is deleted only when its name is non-empty and the file
						// exists.
						if(strVideoUrl.Length>0 && File.Exists(Server.MapPath("../UpLoadFiles/Train/VideoFile/" + strVideoUrl)))
						{
							File.Delete(Server.MapPath("../UpLoadFiles/Train/VideoFile/" + strVideoUrl));
						}
						if(strVideoPhotoUrl.Length>0 && File.Exists(Server.MapPath("../UpLoadFiles/Train/VideoPhotoFile/" + strVideoPhotoUrl)))
						{
							File.Delete(Server.MapPath("../UpLoadFiles/Train/VideoPhotoFile/" + strVideoPhotoUrl));
						}

						Dr.Close();
					}

					// VideoFlag=0 takes the account out of this list, since ShowPage requires
					// VideoFlag<>0; this update runs even when no row was read.
					aSQL = "Update [bst_Train_Account] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Traid=" + Traid.ToString();
					DbO.UpdateData(aSQL);
				}
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		protected void btn_Comment_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_Video.Items.Count;i++)
			{
				int Traid = Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox chkTraid = (CheckBox)grd_Video.Items[i].FindControl("chk_Traid");
				if(chkTraid.Checked)
				{
					// VideoFlag 2 is the value that Video_ItemDataBound marks with a tick.
					string aSQL = "Update [bst_Train_Account] Set VideoFlag=2 Where Traid=" + Traid.ToString();
					DbO.UpdateData(aSQL);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		protected void btn_NoComment_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_Video.Items.Count;i++)
			{
				int Traid = Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox chkTraid = (CheckBox)grd_Video.Items[i].FindControl("chk_Traid");
				if(chkTraid.Checked)
				{
					// Setting VideoFlag to 1, not 0, clears the tick but keeps the account in this
					// list.
					string aSQL = "Update [bst_Train_Account] Set VideoFlag=1 Where Traid=" + Traid.ToString();
					DbO.UpdateData(aSQL);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
