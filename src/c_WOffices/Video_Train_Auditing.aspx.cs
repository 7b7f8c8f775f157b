/*
 * Lists the training videos awaiting review for the signed-in sub-site and lets its administrator
 * act on the checked rows. Every request needs Session Subid and SuperName and must pass
 * System_Subweb_Valid, or it is sent to Login.aspx. BindGrid pages the pending rows fifteen at a
 * time from the PageNo query value and leaves the current page in txt_PageNo. The item handler
 * numbers rows from that value, and the buttons return to that page. The buttons pass checked keys
 * to the mail page, clear a video and its files, or set VideoFlag to 2 or 1.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Video_Train_Auditing : System.Web.UI.Page
	{
		protected DataGrid grd_Video;
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		protected Button btn_SendMail;
		protected Button btn_Comment;
		protected Button btn_NoComment;
		protected Button btn_Delete;
		public string pub_Subid;
		Publics dsPub = new Publics();
		Offices dsOffice = new Offices();
		Database dsDB = new Database();

		//加载页面
		private void Page_Load(object sender, EventArgs e)
		{
			if (Session["Subid"]==null) {Response.Redirect("Login.aspx");return;} 
			pub_Subid = Session["Subid"].ToString(); 
			// Validation runs on postbacks as well, so button handlers only run after the sub-site
			// check has passed.
			OfficeIsValid();
			// Attributes on a web control are kept in view state, so adding the delete prompt on
			// first load is enough.
			if (!this.Page.IsPostBack) {BindGrid(); btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");}	
		}

		//分站有效验证
		private void OfficeIsValid()
		{
			if (Session["SuperName"] != null && Session["Subid"] != null)
			{
				string p_Username = Session["SuperName"].ToString();
				string p_Subid = Session["Subid"].ToString();
				if(!dsOffice.System_Subweb_Valid(p_Username,p_Subid)) {Response.Redirect("Login.aspx");}
			}
			else
			{
				Response.Redirect("Login.aspx");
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

		//绑定视频数据
		private void BindGrid()
		{
			string strSql;
			string p_Subid = pub_Subid;
			strSql = "Select Traid,Username,TrainName,Linkman,Phone,RegDate,VideoFlag,VideoDate,VideoDays,VideoState,ServiceName From [bst_Train_Account]";
			strSql = strSql + " As a Inner Join [bst_Train_Service] As s On a.UserLevel=s.Levelid";
			// Only rows of this sub-site with VideoFlag 0 and a non-empty VideoUrl are listed;
			// ServiceName comes from the service level joined on UserLevel.
			strSql = strSql + " Where Subid=" + p_Subid + " And VideoFlag=0 And VideoUrl<>''";
			strSql = strSql + " Order By VideoDate Desc";
			DataView dvr = dsDB.ReaderDataView(strSql);
			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource = dvr;
			objPds.AllowPaging = true;
			objPds.PageSize = 15;
			int intPage = 1;
			if (Request.Params["PageNo"] != null) 
            {
                string p_PageNo = dsPub.ReplaceString(Request.Params["PageNo"].ToString());
                // A PageNo that is not a number or lies outside 1..PageCount falls back to page 1,
                // e.g. with 31 rows there are 3 pages, so PageNo=5 shows page 1.
                if (dsPub.IsNumeric(p_PageNo) && Convert.ToInt32(p_PageNo) >= 1 && Convert.ToInt32(p_PageNo) <= objPds.PageCount) {intPage = Convert.ToInt32(p_PageNo);}
			}
			objPds.CurrentPageIndex = intPage - 1;
			lbl_Page.Text="共<font color=#ff0000>" + dvr.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + intPage.ToString() + "</font>页";	
			// txt_PageNo carries the shown page to Video_ItemDataBound and to the redirects after
			// each button.
			txt_PageNo.Text = intPage.ToString();
			// On the first or last page the matching links get no target and are greyed.
			if (!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPage - 1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}
			if (!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPage + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}
			grd_Video.DataSource = objPds;
			grd_Video.DataBind();
			dvr.Dispose();
		}

		//数据绑定
		protected void Video_ItemDataBound(object sender,DataGridItemEventArgs e)
		{            
            // Header and footer items have index -1 and are skipped.
            if(e.Item.ItemIndex >= 0)
            {
				string UpDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string UpDays = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				int TempPageNo = 1;
				if (dsPub.IsNumeric(txt_PageNo.Text.ToString()))
				{
					TempPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());
				}
				// Numbers run across pages, and the 15 must match PageSize, e.g. page 3, item 0
				// shows 31.
				e.Item.Cells[0].Text = Convert.ToString(((TempPageNo - 1) * 15) + e.Item.ItemIndex + 1);
				// The end date is VideoDate plus VideoDays, e.g. 365 days after the upload date.
				e.Item.Cells[5].Text = Convert.ToDateTime(UpDate).AddDays(Convert.ToInt32(UpDays)).ToShortDateString();
				e.Item.Cells[6].Text = dsPub.Public_VideoState(e.Item.Cells[6].Text);
				// Flag 2, the value btn_Comment_Click stores, shows a tick; anything else leaves
				// the cell blank.
				if(e.Item.Cells[7].Text =="2")
				{
					e.Item.Cells[7].Text ="√";
				}
				else
				{
					e.Item.Cells[7].Text ="";
				}
			}
		}

		//跳转指定页
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string intPageNo =  dsPub.ReplaceString(txt_PageNo.Text.ToString());
			// The typed page is not range-checked here; BindGrid falls back to page 1 when it is
			// invalid.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + intPageNo.ToString());
		} 	

		//会员邮件提醒
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			string strParam = "";
			// DataKeys and Items share indexes, so key i belongs to the checkbox in row i.
			for(int i=0; i < this.grd_Video.Items.Count; i++)
			{
				int p_Cvid = Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox chkBox = (CheckBox)grd_Video.Items[i].FindControl("chk_Traid");
				if(chkBox.Checked)
				{
					strParam = strParam + "," + p_Cvid.ToString();
				}
			}
			// Keys are joined with a leading comma that is then cut off, e.g. checked keys 4 and 9
			// give "4,9".
			if (strParam.Length > 0) {strParam = strParam.Substring(1);}
			else
			{
				// With nothing checked, the browser shows an alert and goes back without leaving
				// the page.
				Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
				return;
			}
			Response.Redirect("Train_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString() +"&Param="+strParam+"");
		}

		//删除认证
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strSql;
			for(int i=0; i < this.grd_Video.Items.Count; i++)
			{
				int p_Tcvid = Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox chkBox = (CheckBox)grd_Video.Items[i].FindControl("chk_Traid");
                if (chkBox.Checked)
                {
					strSql = "Select VideoUrl,VideoPhotoUrl From [bst_Train_Account] Where Traid=" + p_Tcvid.ToString();
					SqlDataReader dr = dsDB.ReaderRow(strSql);
					if (dr != null)
					{
                        string  p_VideoUrl = dr["VideoUrl"].ToString();
                        string p_VideoPhotoUrl = dr["VideoPhotoUrl"].ToString();
						// Each file is deleted only when a name is stored and the file exists in
						// its upload folder.
						if (p_VideoUrl.Length > 0 && System.IO.File.Exists(Server.MapPath("../UpLoadFiles/Train/VideoFile/" + p_VideoUrl))) {System.IO.File.Delete(Server.MapPath("../UpLoadFiles/Train/VideoFile/" + p_VideoUrl));}
						if (p_VideoPhotoUrl.Length > 0 && System.IO.File.Exists(Server.MapPath("../UpLoadFiles/Train/VideoPhotoFile/" + p_VideoPhotoUrl))) {System.IO.File.Delete(Server.MapPath("../UpLoadFiles/Train/VideoPhotoFile/" + p_VideoPhotoUrl));}
					}
					if (dr != null) dr.Close();
					// The reset runs even when no row was read; it clears the video fields, so the
					// row no longer has a VideoUrl and drops out of the list.
					strSql ="Update [bst_Train_Account] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Traid=" + p_Tcvid.ToString();
					dsDB.UpdateData(strSql);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		//认证通过
		protected void btn_Comment_Click(object sender, System.EventArgs e)
		{			
			for(int i=0; i < this.grd_Video.Items.Count; i++)
			{
				int p_Tcvid = Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox chkBox = (CheckBox)grd_Video.Items[i].FindControl("chk_Traid");
				if(chkBox.Checked)
				{
                    // This handler writes flag 2 and btn_NoComment_Click writes 1; either value
                    // takes the row out of the list, which shows flag 0 only.
                    string  strSql = "Update [bst_Train_Account] Set VideoFlag=2 Where Traid=" + p_Tcvid.ToString();
					dsDB.UpdateData(strSql);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		//认证失败
		protected void btn_NoComment_Click(object sender, System.EventArgs e)
		{
			for(int i=0; i < this.grd_Video.Items.Count; i++)
			{
				int p_Tcvid = Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox chkBox = (CheckBox)grd_Video.Items[i].FindControl("chk_Traid");
				if(chkBox.Checked)
				{
                    string strSql = "Update [bst_Train_Account] Set VideoFlag=1 Where Traid=" + p_Tcvid.ToString();
					dsDB.UpdateData(strSql);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
