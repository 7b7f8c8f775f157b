/*
 * Edits one member's video resume, identified by the Perid and Username query values. On first
 * load Page_Initialize reads the video columns and shows either the video panel (preview image,
 * state, flag, start and end dates) or the no-video panel. Submit saves the flag, the state, the
 * start date and the day count between the two dates. Delete removes the files and resets the
 * columns. Load stores the typed file names as a new video starting now for 365 days. Each handler
 * reads Perid, Username and PrevUrl again, then sends the browser to PrevUrl through Safe_PrevUrl
 * inside a script.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using System.Data.SqlClient;
using System.IO;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// 会员视频简历管理
	/// </summary>
	public class Video_Resume_Manage : Page
	{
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
		/// <summary>
		/// Holds the stored video file name. It is set in Page_Initialize only when a video exists
		/// and is null otherwise.
		/// </summary>
		public string pub_VideoUrl;
		protected TextBox txt_VideoUrl;
		protected RequiredFieldValidator rfv_VideoUrl;
		protected Button btn_Load;
		protected HtmlInputButton btn_UpPhoto;
		protected Button btn_Delete;
		private Publics dll_Publics = new Publics();
		private Offices dll_Offices = new Offices();
		private Database dll_DataBase = new Database();

		private void Page_Load(object sender, EventArgs e) 
		{
			//检查管理权限
			Check_Admin();
			if (!IsPostBack) 
			{
				//初始化界面
				Page_Initialize();
				//添加删除时的Javascript函数
				this.btn_Delete.Attributes.Add("onclick","return confirm('确认删除该企业视频？');");
			}
		}

		#region 检查管理权限

		/// <summary>
		/// Same session check as the auditing page, but the permission string must contain "0700".
		/// </summary>
		private void Check_Admin() 
		{
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null) 
			{
				string strSuperName = Session["SuperName"].ToString();
				string strSuperCode = Session["SuperCode"].ToString();
				string strSuperSet = Session["SuperSet"].ToString();
				if (dll_Offices.Security_Manage_Valid(strSuperName,strSuperCode)) 
				{
					if (strSuperSet.IndexOf("0700") < 0) Response.Redirect("Error.aspx?Param=9001");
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

		#endregion

		#region Web 窗体设计器生成的代码

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		#region 初始化界面

		private void Page_Initialize() 
		{
			string sql;
			// If the parameters are missing or Perid is not numeric, these defaults go into the
			// query.
			string Perid = "0";
			string Username = "";

			//获取 Url 参数
			if(Request.Params["Perid"]!=null && dll_Publics.IsNumeric(Request.Params["Perid"].ToString())) 
				Perid = dll_Publics.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Username"]!=null) Username = dll_Publics.ReplaceString(Request.Params["Username"].ToString());

			sql= "Select VideoFlag,VideoUrl,VideoPhotoUrl,VideoDate,VideoDays,VideoState";
			sql += " From [bst_Person_Basic]";
			sql += " Where Perid='"+Perid.ToString()+"' And Username='"+Username.ToString()+"'";
			SqlDataReader dr = dll_DataBase.ReaderRow(sql);	
			
			if (dr!=null) 
			{	
				string VideoFlag = dr["VideoFlag"].ToString();
				string VideoUrl = dr["VideoUrl"].ToString();
				string VideoPhotoUrl = dr["VideoPhotoUrl"].ToString();
				string VideoDate = dr["VideoDate"].ToString();
				string VideoDays = dr["VideoDays"].ToString();
				string VideoState = dr["VideoState"].ToString();

				// A NULL column reads as "" through ToString, so a cleared video shows the
				// no-video panel.
				if (VideoUrl.Length>0) 
				{
					pan_Video.Visible = true;
					pan_UnVideo.Visible = false;
					// The preview image is set only when the photo file exists on disk; otherwise
					// img_Photo keeps its markup source.
					if (VideoPhotoUrl.Length>0 && File.Exists(Server.MapPath("../UploadFiles/Person/VideoPhotoFile/"+VideoPhotoUrl)))
						img_Photo.Src = "../UploadFiles/Person/VideoPhotoFile/"+VideoPhotoUrl;
			
					pub_VideoUrl = VideoUrl;
					rbl_VideoState.SelectedValue = VideoState;
					ddl_VideoFlag.SelectedValue = VideoFlag;
					// The end date is the start date plus VideoDays; for example, 30 days gives an
					// end date 30 days after the start. A non-numeric VideoDays falls back to 365,
					// matching btn_Load_Click.
					txt_VideoDate.Text = Convert.ToDateTime(VideoDate).ToShortDateString();
					if (dll_Publics.IsNumeric(VideoDays))
						txt_VideoEndDate.Text = Convert.ToDateTime(VideoDate).AddDays(Convert.ToInt32(VideoDays)).ToShortDateString();
					else
						txt_VideoEndDate.Text = Convert.ToDateTime(VideoDate).AddDays(365).ToShortDateString();
				} 
				else
				{
					pan_Video.Visible = false;
					pan_UnVideo.Visible = true;
				}
			}
			if (dr!=null) dr.Close();
		}

		#endregion

		protected void btn_Submit_Click(object sender, EventArgs e)
		{
			string sql;		
			string Perid = "0";
			string Username = "";
			string PrevUrl = Request.CurrentExecutionFilePath.ToString();

			if(Request.Params["Perid"]!=null && dll_Publics.IsNumeric(Request.Params["Perid"].ToString())) 
				Perid = dll_Publics.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Username"]!=null) Username = dll_Publics.ReplaceString(Request.Params["Username"].ToString());
			if(Request.Params["PrevUrl"]!=null) PrevUrl = dll_Publics.ReplaceString(Request.Params["PrevUrl"].ToString());

			// Converting to Int32 and back ensures only an integer reaches the SQL text; a
			// non-numeric value throws FormatException.
			string strState = Convert.ToInt32(rbl_VideoState.SelectedValue.ToString()).ToString();
			string strVideoFlag = Convert.ToInt32(ddl_VideoFlag.SelectedValue.ToString()).ToString();
			string strVideoDate = dll_Publics.ReplaceString(txt_VideoDate.Text.ToString());
			string strVideoEndDate = dll_Publics.ReplaceString(txt_VideoEndDate.Text.ToString());
			// The end date must be strictly later than the start date; otherwise nothing is saved
			// and the browser goes back.
			if (Convert.ToDateTime(strVideoDate)>=Convert.ToDateTime(strVideoEndDate)) 
			{
				Response.Write("<script>alert('截止时间必须大于开通时间！');history.back(-1);</script>");
			}
			else
			{
				// TimeSpan.Days counts whole days, so dates 10 days apart store VideoDays=10 and
				// Page_Initialize rebuilds the same end date from it.
				string strDays = (Convert.ToDateTime(strVideoEndDate)-Convert.ToDateTime(strVideoDate)).Days.ToString();
				sql = "Update [bst_Person_Basic] Set VideoFlag="+strVideoFlag+",VideoDate = '"+strVideoDate+"',VideoDays="+strDays+",VideoState="+strState;
				sql += " Where Perid='"+Perid.ToString()+"' And Username='"+Username.ToString()+"'";
				dll_DataBase.UpdateData(sql);
				Response.Write("<script>alert('操作成功！');location.href='"+Safe_PrevUrl(PrevUrl)+"';</script>");
			}
		}

		protected void btn_Delete_Click(object sender, EventArgs e)
		{
			string sql,Url,PhotoUrl;
			string Perid = "0";
			string Username = "";
			string PrevUrl = Request.CurrentExecutionFilePath.ToString();

			if(Request.Params["Perid"]!=null && dll_Publics.IsNumeric(Request.Params["Perid"].ToString())) 
				Perid = dll_Publics.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Username"]!=null) Username = dll_Publics.ReplaceString(Request.Params["Username"].ToString());
			if(Request.Params["PrevUrl"]!=null) PrevUrl = dll_Publics.ReplaceString(Request.Params["PrevUrl"].ToString());

			sql = "Select VideoUrl,VideoPhotoUrl From [bst_Person_Basic] Where Perid='"+Perid.ToString()+"' And Username='"+Username.ToString()+"'";
			SqlDataReader dr = dll_DataBase.ReaderRow(sql);
			if (dr!=null) 
			{
				Url = dr["VideoUrl"].ToString();
				PhotoUrl = dr["VideoPhotoUrl"].ToString();
				// Names containing '/' or '\' are skipped, so a file is only deleted when it sits
				// directly in the upload folder.
				if (Url.Length>0 && Url.IndexOfAny(new char[] {'/','\\'})<0) 
				{
					if (File.Exists(Server.MapPath("../UpLoadFiles/Person/VideoFile/"+Url)))
						File.Delete(Server.MapPath("../UpLoadFiles/Person/VideoFile/"+Url));
				}
				if (PhotoUrl.Length>0 && PhotoUrl.IndexOfAny(new char[] {'/','\\'})<0) 
				{
					if (File.Exists(Server.MapPath("../UpLoadFiles/Person/VideoPhotoFile/"+PhotoUrl)))
						File.Delete(Server.MapPath("../UpLoadFiles/Person/VideoPhotoFile/"+PhotoUrl));
				}
			}
			if (dr!=null) dr.Close();
	
			// The reset runs even when no row was read, because it does not depend on the reader.
			sql = "Update [bst_Person_Basic] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1";
			sql += " Where Perid='"+Perid.ToString()+"' And Username='"+Username.ToString()+"'";
			dll_DataBase.UpdateData(sql);
			Response.Write("<script>alert('视频简历删除成功！');location.href='"+Safe_PrevUrl(PrevUrl)+"';</script>");
		}

		protected void btn_Load_Click(object sender, EventArgs e)
		{
			string sql;
			string Perid = "0";
			string Username = "";
			string PrevUrl = Request.CurrentExecutionFilePath.ToString();

			if(Request.Params["Perid"]!=null && dll_Publics.IsNumeric(Request.Params["Perid"].ToString())) 
				Perid = dll_Publics.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Username"]!=null) Username = dll_Publics.ReplaceString(Request.Params["Username"].ToString());
			if(Request.Params["PrevUrl"]!=null) PrevUrl = dll_Publics.ReplaceString(Request.Params["PrevUrl"].ToString());

			string Url = dll_Publics.ReplaceString(txt_VideoUrl.Text.ToString());
			string PhotoUrl = dll_Publics.ReplaceString(txt_PhotoUrl.Text.ToString());
			// VideoFlag=1, the server's current date and 365 days set up a new video; VideoState
			// is left unchanged.
			sql = "Update [bst_Person_Basic] Set VideoFlag=1,VideoUrl='"+Url+"',VideoPhotoUrl='"+PhotoUrl+"',VideoDate=Getdate(),VideoDays=365";
			sql += " Where Perid='"+Perid.ToString()+"' And Username='"+Username.ToString()+"'";
			dll_DataBase.UpdateData(sql);
			Response.Write("<script>alert('视频简历上传成功！');location.href='"+Safe_PrevUrl(PrevUrl)+"';</script>");
		}

		/// <summary>
		/// Trims the value and falls back to the current page path when it starts with "//", "\" or
		/// "/\", or is not a well-formed relative URI, which excludes absolute URLs. For example,
		/// "list.aspx?PageNo=2" is kept as it is.
		/// </summary>
		private string Safe_PrevUrl(string url)
		{
			string trimmed = url.Trim();
			if (trimmed.StartsWith("//") || trimmed.StartsWith("\\") || trimmed.StartsWith("/\\") || !Uri.IsWellFormedUriString(trimmed, UriKind.Relative))
				trimmed = Request.CurrentExecutionFilePath;
			// The value is escaped for the single-quoted JavaScript string in the alert scripts.
			// Backslashes are doubled first so the escapes added after them are not doubled again.
			// '<' becomes \x3c so the value cannot close the script tag, and line breaks are
			// removed.
			return trimmed.Replace("\\", "\\\\").Replace("'", "\\'").Replace("<", "\\x3c").Replace("\r", "").Replace("\n", "");
		}
	}
}
