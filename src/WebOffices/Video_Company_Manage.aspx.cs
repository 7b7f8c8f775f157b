/*
 * Admin page for the video record of one company account, picked by the Comid and Username request
 * values. It shows the stored video details or an empty panel, and lets the admin edit the flag,
 * state and dates, record uploaded video and photo names, or delete the files and clear the
 * columns. CheckSecurity runs on every request, and binding happens only on the first GET. Each
 * button handler reads Comid, Username and PrevUrl again, updates bst_Company_Account and calls
 * Build_HtmlCompany. It then writes a script alert that navigates to PrevUrl after SafePrevUrl has
 * filtered it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	// 招聘管理 - 企业视频管理
	public class Video_Company_Manage : System.Web.UI.Page
	{
		/// <summary>
		/// Holds the stored video URL after DataBind; it stays null when no row is read or the row
		/// has no video.
		/// </summary>
		public string pub_VideoUrl;
		protected TextBox txt_PhotoUrl;
		protected Button btn_DelPhoto;
		protected RequiredFieldValidator rfv_PhotoUrl;
		protected RadioButtonList rbl_VideoState;
		protected Panel pan_Video,pan_UnVideo;
		protected System.Web.UI.HtmlControls.HtmlImage img_Photo;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
		protected DropDownList ddl_VideoFlag;
		protected TextBox txt_VideoDate;
		protected TextBox txt_VideoEndDate;
		protected Button btn_Submit;
		protected RequiredFieldValidator rfv_VideoDate;
		protected RequiredFieldValidator rfv_VideoEndDate;
		protected TextBox txt_VideoUrl;
		protected RequiredFieldValidator rfv_VideoUrl;
		protected Button btn_Load;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;
		protected Button btn_Delete;

		/// <summary>
		/// Helper objects are created fresh for each page instance, since ASP.NET builds a new page
		/// object per request.
		/// </summary>
		private Publics publics = new Publics();
		private Offices offices = new Offices();
		private Database db = new Database();
		private CompanyDB companyDB = new CompanyDB();
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs before the IsPostBack check, so button postbacks are checked too;
			// Response.Redirect ends the response, so nothing after a failed check runs.
			CheckSecurity();
			if (!this.Page.IsPostBack)
			{
				DataBind();	
				// The confirm dialog is attached only on the first load, so Delete asks before
				// posting back.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除该企业视频？');");
			}
		}
		

		/// <summary>
		/// Returns m_Url unchanged if it passes every check, otherwise the current page path. Its
		/// result is spliced into a single-quoted script string, which is why quotes, angle
		/// brackets, backslashes and control characters send it to the default.
		/// </summary>
		private string SafePrevUrl(string m_Url)
		{
			string m_Default = Request.CurrentExecutionFilePath.ToString();
			if (m_Url == null) return m_Default;
			m_Url = m_Url.Trim();
			// Empty input and protocol-relative values such as "//host/page" fall back to the
			// current page.
			if (m_Url.Length == 0 || m_Url.StartsWith("//")) return m_Default;
			foreach (char c in m_Url)
				if (c < ' ' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '\\') return m_Default;
			int m_Colon = m_Url.IndexOf(':');
			int m_Stop = m_Url.IndexOfAny(new char[] {'/','?','#'});
			if (m_Colon >= 0 && (m_Stop < 0 || m_Colon < m_Stop)) return m_Default;
			return m_Url;
		}

		/// <summary>
		/// Maps the folder and folder+file to full physical paths and compares them
		/// case-insensitively. A name like "../x.mp4" resolves outside the folder and gives false.
		/// </summary>
		private bool IsInFolder(string m_Folder, string m_File)
		{
			try
			{
				// The trailing separator stops a sibling folder whose name starts with the same
				// text, such as "VideoFile2", from matching "VideoFile".
				string m_Root = System.IO.Path.GetFullPath(Server.MapPath(m_Folder)).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
				string m_Full = System.IO.Path.GetFullPath(Server.MapPath(m_Folder + m_File));
				return m_Full.ToLower().StartsWith(m_Root.ToLower());
			}
			catch
			{
				// Invalid path characters or a MapPath failure give false, so the caller deletes
				// nothing.
				return false;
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
			// user goes to the login page.
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string m_SuperName = Session["SuperName"].ToString();
				string m_SuperCode = Session["SuperCode"].ToString();
				string m_SuperSet  = Session["SuperSet"].ToString();
				if (offices.Security_Manage_Valid(m_SuperName,m_SuperCode))
				{
					// Valid credentials still need "0700" somewhere in the SuperSet string,
					// checked as a plain substring.
					if (m_SuperSet.IndexOf("0700")<0) Response.Redirect("Error.aspx?Param=9001");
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
			string m_SqlStr;
			// A missing or non-numeric Comid leaves "0", and a missing Username leaves an empty
			// string.
			string m_Comid="0",m_Username="";
			
			if (Request.Params["Comid"]!=null && publics.IsNumeric(Request.Params["Comid"].ToString()))  m_Comid = publics.ReplaceString(Request.Params["Comid"].ToString());
			if (Request.Params["Username"]!=null)  m_Username = publics.ReplaceString(Request.Params["Username"].ToString());
			
			string m_VideoFlag,m_VideoUrl,m_VideoPhotoUrl,m_VideoDate,m_VideoDays,m_VideoState;
			m_SqlStr = "Select VideoFlag,VideoUrl,VideoPhotoUrl,VideoDate,VideoDays,VideoState From [bst_Company_Account] Where Comid='" + m_Comid.ToString() + "'" + 
				" And Username='" + m_Username.ToString() + "'";
			SqlDataReader dr;
			dr = db.ReaderRow(m_SqlStr);
			// A null reader is treated as "no row": neither panel's visibility is changed and no
			// field is filled.
			if (dr!=null)
			{
               m_VideoFlag = dr["VideoFlag"].ToString();
               m_VideoUrl = dr["VideoUrl"].ToString();
               m_VideoPhotoUrl = dr["VideoPhotoUrl"].ToString();
               m_VideoDate = dr["VideoDate"].ToString();
               m_VideoDays = dr["VideoDays"].ToString();
               m_VideoState = dr["VideoState"].ToString();
               
				// A non-empty VideoUrl decides which panel shows; an empty one shows the no-video
				// panel.
				if (m_VideoUrl.Length>0)
				{
					pan_Video.Visible = true;
					pan_UnVideo.Visible = false;
					// The thumbnail is set only when the photo file exists on disk; otherwise
					// img_Photo keeps its markup source.
					if (m_VideoPhotoUrl.Length>0 && System.IO.File.Exists(Server.MapPath("../UploadFiles/Company/VideoPhotoFile/" + m_VideoPhotoUrl)))
						img_Photo.Src = "../UploadFiles/Company/VideoPhotoFile/" + m_VideoPhotoUrl;
					pub_VideoUrl = m_VideoUrl;
					rbl_VideoState.SelectedValue = m_VideoState;
					ddl_VideoFlag.SelectedValue = m_VideoFlag;
					// This branch expects VideoDate to hold a parsable date whenever VideoUrl is
					// set; an empty value makes Convert.ToDateTime throw.
					txt_VideoDate.Text = System.Convert.ToDateTime(m_VideoDate).ToShortDateString();
					// The end date is the start plus VideoDays; for example, a start plus 30 gives
					// 30 days later. A non-numeric VideoDays falls back to 365 days.
					if (publics.IsNumeric(m_VideoDays))
					   txt_VideoEndDate.Text = System.Convert.ToDateTime(m_VideoDate).AddDays(System.Convert.ToInt32(m_VideoDays)).ToShortDateString();
					else
					   txt_VideoEndDate.Text = System.Convert.ToDateTime(m_VideoDate).AddDays(365).ToShortDateString();
				}
				else
				{
					pan_Video.Visible = false;
					pan_UnVideo.Visible = true;
				}
			}
			if (dr!=null) dr.Close();
		}
		//***************************************************************************


		// * 事件过程, btn_Submit_Click,企业视频信息修改 * //
		//***************************************************************************
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string m_SqlStr;
			string m_Comid="0",m_Username="";
			// PrevUrl defaults to this page, so the final redirect returns here when none is
			// given.
			string m_PrevUrl = Request.CurrentExecutionFilePath.ToString();
			if (Request.Params["Comid"]!=null && publics.IsNumeric(Request.Params["Comid"].ToString()))  m_Comid = publics.ReplaceString(Request.Params["Comid"].ToString());
			if (Request.Params["Username"]!=null)  m_Username = publics.ReplaceString(Request.Params["Username"].ToString());
			if (Request.Params["PrevUrl"]!=null)  m_PrevUrl = publics.ReplaceString(Request.Params["PrevUrl"].ToString());
			
			string m_VideoState,m_VideoFlag,m_VideoDate,m_VideoEndDate;
			m_VideoState = publics.ReplaceString(rbl_VideoState.SelectedValue.ToString());
			m_VideoFlag = publics.ReplaceString(ddl_VideoFlag.SelectedValue.ToString());
			m_VideoDate = publics.ReplaceString(txt_VideoDate.Text.ToString());
			m_VideoEndDate = publics.ReplaceString(txt_VideoEndDate.Text.ToString());
			// The end date must be strictly later than the start; equal dates are rejected as
			// well, and history.back returns to the form.
			if (System.Convert.ToDateTime(m_VideoDate) >= System.Convert.ToDateTime(m_VideoEndDate))
			{
				Response.Write("<script>alert('截止时间必须大于开通时间！');history.back(-1);</script>");
				return;
			}
            // Stores whole days between the two dates, the value DataBind adds back to the start.
            // A start and start+90 give 90, which redisplays the same end date.
            string m_VideoDays = (System.Convert.ToDateTime(m_VideoEndDate) - System.Convert.ToDateTime(m_VideoDate)).Days.ToString();
			// VideoFlag and VideoState pass through Convert.ToInt32, so a non-numeric selected
			// value throws before the update runs.
			m_SqlStr = "Update [bst_Company_Account] Set VideoFlag=" + System.Convert.ToInt32(m_VideoFlag).ToString() + ",VideoDate = '" + m_VideoDate + "',VideoDays=" + m_VideoDays.ToString() + ",VideoState=" + System.Convert.ToInt32(m_VideoState).ToString() + 
				" Where Comid='" + m_Comid.ToString() + "'" + " And Username='" + m_Username.ToString() + "'";
			db.UpdateData(m_SqlStr);
			
			//企业信息静态页面生成
			string m_FileName = companyDB.Build_HtmlCompany(m_Comid,"0");
			
			// The alert shows first, then the browser moves to the filtered PrevUrl.
			Response.Write("<script>alert('操作成功！');location.href='" + SafePrevUrl(m_PrevUrl) + "';</script>");
		}
		//***************************************************************************


		// * 事件过程, btn_Delete_Click,企业视频删除 * //
		//***************************************************************************
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string m_SqlStr;
			string m_Comid="0",m_Username="";
			// PrevUrl defaults to this page when the request carries none.
			string m_PrevUrl = Request.CurrentExecutionFilePath.ToString();
			if (Request.Params["Comid"]!=null && publics.IsNumeric(Request.Params["Comid"].ToString()))  m_Comid = publics.ReplaceString(Request.Params["Comid"].ToString());
			if (Request.Params["Username"]!=null)  m_Username = publics.ReplaceString(Request.Params["Username"].ToString());
			if (Request.Params["PrevUrl"]!=null)  m_PrevUrl = publics.ReplaceString(Request.Params["PrevUrl"].ToString());
			
			string m_VideoUrl,m_VideoPhotoUrl;
			m_SqlStr = "Select VideoUrl,VideoPhotoUrl From [bst_Company_Account] Where Comid='" + m_Comid.ToString() + "'" + " And Username='" + m_Username.ToString() + "'";
			SqlDataReader dr;
			dr = db.ReaderRow(m_SqlStr);
			if (dr!=null)
			{
               m_VideoUrl = dr["VideoUrl"].ToString();
               m_VideoPhotoUrl = dr["VideoPhotoUrl"].ToString();
				// A file is removed only when its name is non-empty, resolves inside its upload
				// folder and exists. A name that fails any check is left on disk, but its column
				// is still cleared below.
				if (m_VideoUrl.Length>0 && IsInFolder("../UpLoadFiles/Company/VideoFile/", m_VideoUrl) && System.IO.File.Exists(Server.MapPath("../UpLoadFiles/Company/VideoFile/" + m_VideoUrl)))
					System.IO.File.Delete(Server.MapPath("../UpLoadFiles/Company/VideoFile/" + m_VideoUrl));
				if (m_VideoPhotoUrl.Length>0 && IsInFolder("../UpLoadFiles/Company/VideoPhotoFile/", m_VideoPhotoUrl) && System.IO.File.Exists(Server.MapPath("../UpLoadFiles/Company/VideoPhotoFile/" + m_VideoPhotoUrl)))
					System.IO.File.Delete(Server.MapPath("../UpLoadFiles/Company/VideoPhotoFile/" + m_VideoPhotoUrl));
			}
			// The reader is closed before the update so its connection is released first.
			if (dr!=null) dr.Close();
			
			// Resets the row to the no-video state: flag 0, paths and date null, 0 days, state 1.
			m_SqlStr = "Update [bst_Company_Account] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Comid='" + m_Comid.ToString() + "'" + 
				" And Username='" + m_Username.ToString() +"'";
			db.UpdateData(m_SqlStr);
			
			//企业信息静态页面生成
			string m_FileName = companyDB.Build_HtmlCompany(m_Comid,"0");
			
			Response.Write("<script>alert('企业视频删除成功！');location.href='" + SafePrevUrl(m_PrevUrl) + "';</script>");
		}
	    //***************************************************************************


		// * 事件过程, btn_Load_Click, 企业视频上传 * //
		//***************************************************************************
		protected void btn_Load_Click(object sender, System.EventArgs e)
		{
			string m_SqlStr;
			string m_Comid="0",m_Username="";
			string m_PrevUrl = Request.CurrentExecutionFilePath.ToString();
			if (Request.Params["Comid"]!=null && publics.IsNumeric(Request.Params["Comid"].ToString()))  m_Comid = publics.ReplaceString(Request.Params["Comid"].ToString());
			if (Request.Params["Username"]!=null)  m_Username = publics.ReplaceString(Request.Params["Username"].ToString());
			if (Request.Params["PrevUrl"]!=null)  m_PrevUrl = publics.ReplaceString(Request.Params["PrevUrl"].ToString());
			// The video and photo names come from the text boxes, filled by the upload step; this
			// handler moves no file.
			string m_VideoUrl = publics.ReplaceString(txt_VideoUrl.Text.ToString());
			string m_PhotoUrl = publics.ReplaceString(txt_PhotoUrl.Text.ToString());
			
			// VideoDate takes the database server's current time and VideoDays is fixed at 365, so
			// DataBind shows an end one year later. VideoState is left as it was.
			m_SqlStr = "Update [bst_Company_Account] Set VideoFlag=1,VideoUrl='" + m_VideoUrl + "',VideoPhotoUrl='" + m_PhotoUrl + "',VideoDate=Getdate(),VideoDays=365 Where Comid='" + m_Comid.ToString() + "'" + " And Username='" + m_Username.ToString() + "'";
			db.UpdateData(m_SqlStr);
			
			//企业信息静态页面生成
			string m_FileName = companyDB.Build_HtmlCompany(m_Comid,"0");
			
			Response.Write("<script>alert('企业视频上传成功！');location.href='" + SafePrevUrl(m_PrevUrl) + "';</script>");
		}
		//***************************************************************************		
	}
}
