/*
 * Edits the training video record of one account, picked by the Traid and Username in the request,
 * behind the same session and System_Subweb_Valid check as the audit list. On first load BindData
 * shows either the video panel, filled with flag, state, start date and end date, or the no-video
 * panel. Each handler re-reads Traid, Username and PrevUrl from the request and then updates the
 * row. Submit saves flag, state and period; Delete removes the files and clears the fields; Load
 * stores new file names with a fresh 365-day period. On success each alerts and moves the browser
 * to PrevUrl.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Video_Train_Manage : System.Web.UI.Page
	{
		public string pub_VideoUrl;
		protected TextBox txt_PhotoUrl;
		protected Button btn_DelPhoto;
		protected RequiredFieldValidator rfv_PhotoUrl;
		protected RadioButtonList rbl_VideoState;
		protected Panel pan_Video;
		protected Panel pan_UnVideo;
		protected HtmlImage img_Photo;
		protected HtmlInputButton btn_UpLoad;
		protected DropDownList ddl_VideoFlag;
		protected TextBox txt_VideoDate;
		protected TextBox txt_VideoEndDate;
		protected Button btn_Submit;
		protected RequiredFieldValidator rfv_VideoDate;
		protected RequiredFieldValidator rfv_VideoEndDate;
		protected TextBox txt_VideoUrl;
		protected RequiredFieldValidator rfv_VideoUrl;
		protected Button btn_Load;
		protected HtmlInputButton btn_UpPhoto;
		protected Button btn_Delete;
		public string pub_Subid;
		Publics dsPub = new Publics();
		Offices dsOffice = new Offices();
		Database dsDB = new Database();

		//加载页面
		private void Page_Load(object sender, EventArgs e){

		    if (Session["Subid"]==null) {Response.Redirect("Login.aspx");return;} 
			pub_Subid = Session["Subid"].ToString();
			OfficeIsValid();
			// The confirm prompt is added once, and view state keeps it on postbacks.
			if (!this.Page.IsPostBack) {BindData();btn_Delete.Attributes.Add("onclick","return confirm('确认删除该培训视频？');");}	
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

		//绑定数据
		private void BindData()
		{
			string strSql;
			string p_Traid = "0";
			string p_Username = "";
			// A missing or non-numeric Traid leaves "0" in the query.
			if (Request.Params["Traid"] != null && dsPub.IsNumeric(Request.Params["Traid"].ToString())) {p_Traid = dsPub.ReplaceString(Request.Params["Traid"].ToString());}
			// Single quotes are doubled so a name such as O'Neil stays inside its SQL literal.
			if (Request.Params["Username"] != null) {p_Username = dsPub.ReplaceString(Request.Params["Username"].ToString()).Replace("'", "''");}
			strSql = "Select VideoFlag,VideoUrl,VideoPhotoUrl,VideoDate,VideoDays,VideoState From [bst_Train_Account] Where Traid='" + p_Traid.ToString() + "' And Username='" + p_Username.ToString() + "'";
			SqlDataReader dr = dsDB.ReaderRow(strSql);
			if (dr != null)
			{
				string p_VideoFlag = dr["VideoFlag"].ToString();
				string p_VideoUrl = dr["VideoUrl"].ToString();
				string p_VideoPhotoUrl = dr["VideoPhotoUrl"].ToString();
				string p_VideoDate	= dr["VideoDate"].ToString();
				string p_VideoDays = dr["VideoDays"].ToString();
                string p_VideoState = dr["VideoState"].ToString();
				// A stored VideoUrl decides which panel shows; without one the edit fields stay
				// hidden.
				if (p_VideoUrl.Length > 0)
				{
					pan_Video.Visible = true;
					pan_UnVideo.Visible = false;
                    // The preview image is set only when the photo file is on disk.
                    if (p_VideoPhotoUrl.Length > 0 && System.IO.File.Exists(Server.MapPath("../UploadFiles/Train/VideoPhotoFile/" + p_VideoPhotoUrl))) { img_Photo.Src = "../UploadFiles/Train/VideoPhotoFile/" + p_VideoPhotoUrl; }

					pub_VideoUrl = p_VideoUrl;
					// Setting SelectedValue to a value with no list item throws, so the stored
					// VideoState and VideoFlag must match the items in the markup.
					rbl_VideoState.SelectedValue = p_VideoState;
					ddl_VideoFlag.SelectedValue = p_VideoFlag;
					txt_VideoDate.Text = Convert.ToDateTime(p_VideoDate).ToShortDateString();
					// The end date is VideoDate plus VideoDays, or plus 365 days when VideoDays is
					// not numeric, e.g. VideoDays 10 shows ten days after the start.
					if (dsPub.IsNumeric(p_VideoDays)) {txt_VideoEndDate.Text = Convert.ToDateTime(p_VideoDate).AddDays(Convert.ToInt32(p_VideoDays)).ToShortDateString();}
					else {txt_VideoEndDate.Text = Convert.ToDateTime(p_VideoDate).AddDays(365).ToShortDateString();}
				}
				else
				{
					pan_Video.Visible = false;
					pan_UnVideo.Visible = true;
				}
				dr.Close();
			}
		}

		//提交修改
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strSql,p_Subid;
			string p_Traid = "0";
			string p_Username = "";			
			string p_PrevUrl = Request.CurrentExecutionFilePath.ToString();
			if (Request.Params["Traid"] != null && dsPub.IsNumeric(Request.Params["Traid"].ToString())) {p_Traid = dsPub.ReplaceString(Request.Params["Traid"].ToString());}
			if (Request.Params["Username"] != null) {p_Username = dsPub.ReplaceString(Request.Params["Username"].ToString()).Replace("'", "''");}
			// PrevUrl is taken only when IsPlainLocalUrl accepts it; otherwise the handler returns
			// to this page's own path.
			if (Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString())) {p_PrevUrl = dsPub.ReplaceString(Request.Params["PrevUrl"].ToString());}
			p_Subid = pub_Subid;
			// The flag and state are read from the posted-back controls and converted with
			// Convert.ToInt32 before use, so the SQL gets plain integers.
			string p_VideoState = dsPub.ReplaceString(rbl_VideoState.SelectedValue.ToString());
			string p_VideoFlag = dsPub.ReplaceString(ddl_VideoFlag.SelectedValue.ToString());
			string p_VideoDate = dsPub.ReplaceString(txt_VideoDate.Text.ToString());
            string p_VideoEndDate = dsPub.ReplaceString(txt_VideoEndDate.Text.ToString());
            // An end date on or before the start is refused with an alert, and nothing is written.
            if (Convert.ToDateTime(p_VideoDate) >= Convert.ToDateTime(p_VideoEndDate))
            {
                Response.Write("<script>alert('截止时间必须大于开通时间！');history.back(-1);</script>");
            }
            else
            {
                // VideoDays is the whole-day gap between the two dates, so an end ten days after
                // the start stores 10; this is the inverse of the end date BindData shows.
                string p_VideoDays = (Convert.ToDateTime(p_VideoEndDate) - Convert.ToDateTime(p_VideoDate)).Days.ToString();
                int p_VideoFlagValue = Convert.ToInt32(p_VideoFlag);
                int p_VideoStateValue = Convert.ToInt32(p_VideoState);
                // The unseparated yyyyMMdd form with the invariant culture is read by SQL Server
                // the same way whatever the server's language or date settings.
                string p_VideoDateValue = Convert.ToDateTime(p_VideoDate).ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                strSql = "Update [bst_Train_Account] Set VideoFlag=" + p_VideoFlagValue.ToString() + ",VideoDate = '" + p_VideoDateValue + "',VideoDays=" + p_VideoDays;
                strSql = strSql + ",VideoState=" + p_VideoStateValue.ToString() + " Where Traid='" + p_Traid.ToString() + "' And Username='" + p_Username.ToString() + "'";
                dsDB.UpdateData(strSql);
                // Alerts, then navigates to PrevUrl rather than redisplaying this page.
                Response.Write("<script>alert('操作成功！');location.href='" + p_PrevUrl + "';</script>");
            }
		}

		//删除视频
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strSql;
			string p_Traid = "0";
			string p_Username = "";
			string p_PrevUrl = Request.CurrentExecutionFilePath.ToString();
			if (Request.Params["Traid"] != null && dsPub.IsNumeric(Request.Params["Traid"].ToString())) {p_Traid = dsPub.ReplaceString(Request.Params["Traid"].ToString());}
			if (Request.Params["Username"] != null) {p_Username = dsPub.ReplaceString(Request.Params["Username"].ToString()).Replace("'", "''");}
			if (Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString())) {p_PrevUrl = dsPub.ReplaceString(Request.Params["PrevUrl"].ToString());}
 		
			// Traid and Username together pick the row, so a Traid paired with another name finds
			// nothing.
			strSql = "Select VideoUrl,VideoPhotoUrl From [bst_Train_Account] Where Traid=" + p_Traid.ToString() + " And Username='" + p_Username.ToString() + "'";
			SqlDataReader dr = dsDB.ReaderRow(strSql);
			if (dr != null)
			{
				string  p_VideoUrl = dr["VideoUrl"].ToString();
                string p_VideoPhotoUrl = dr["VideoPhotoUrl"].ToString();
				// A stored name containing / or \ is left on disk, so only a plain file name
				// directly in the upload folder is removed.
				if (p_VideoUrl.Length > 0 && p_VideoUrl.IndexOfAny(new char[] { '/', '\\' }) < 0 && System.IO.File.Exists(Server.MapPath("../UpLoadFiles/Train/VideoFile/" + p_VideoUrl))) {System.IO.File.Delete(Server.MapPath("../UpLoadFiles/Train/VideoFile/" + p_VideoUrl));}
                if (p_VideoPhotoUrl.Length > 0 && p_VideoPhotoUrl.IndexOfAny(new char[] { '/', '\\' }) < 0 && System.IO.File.Exists(Server.MapPath("../UpLoadFiles/Train/VideoPhotoFile/" + p_VideoPhotoUrl))) { System.IO.File.Delete(Server.MapPath("../UpLoadFiles/Train/VideoPhotoFile/" + p_VideoPhotoUrl)); }
				dr.Close();
			}
			// The reset runs even when no row was read, leaving VideoFlag 0, VideoState 1 and no
			// files or dates.
			strSql ="Update [bst_Train_Account] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Traid=" + p_Traid.ToString() + " And Username='" + p_Username.ToString() + "'";
			dsDB.UpdateData(strSql);
			Response.Write("<script>alert('培训视频删除成功！');location.href='"+p_PrevUrl+"';</script>");
		}	

		//上传视频
		protected void btn_Load_Click(object sender, System.EventArgs e)
		{
			string strSql;
			string p_Traid = "0";
			string p_Username = "";
			string p_PrevUrl = Request.CurrentExecutionFilePath.ToString();
			if (Request.Params["Traid"] != null && dsPub.IsNumeric(Request.Params["Traid"].ToString())) {p_Traid = dsPub.ReplaceString(Request.Params["Traid"].ToString());}
			if (Request.Params["Username"] != null) {p_Username = dsPub.ReplaceString(Request.Params["Username"].ToString()).Replace("'", "''");}
			if (Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString())) {p_PrevUrl = dsPub.ReplaceString(Request.Params["PrevUrl"].ToString());}
			// Quotes are doubled as for Username; the values are file names relative to the
			// VideoFile and VideoPhotoFile folders that BindData and btn_Delete_Click read from.
			string p_VideoUrl = dsPub.ReplaceString(txt_VideoUrl.Text.ToString()).Replace("'", "''");
			string p_VideoPhotoUrl = dsPub.ReplaceString(txt_PhotoUrl.Text.ToString()).Replace("'", "''");
			// The names are stored as typed, with VideoFlag 1, the database server's current time
			// as VideoDate and VideoDays 365, so BindData then shows an end date 365 days later.
			strSql ="Update [bst_Train_Account] Set VideoFlag=1,VideoUrl='" + p_VideoUrl +"',VideoPhotoUrl='" + p_VideoPhotoUrl +"',VideoDate=Getdate(),VideoDays=365" + " Where Traid='" + p_Traid.ToString() + "' And Username='" + p_Username.ToString() + "'";
			dsDB.UpdateData(strSql);
			Response.Write("<script>alert('培训视频上传成功！');location.href='"+p_PrevUrl+"';</script>");
		}
	}
}
