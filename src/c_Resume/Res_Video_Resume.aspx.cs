/*
 * Manages a signed-in member's video resume: it shows the stored video's review and expiry status,
 * lets the member set a thumbnail image and a state value, and deletes the thumbnail or the whole
 * video. Page_Load needs the Subid session value on every request. On the first load it checks the
 * login, reads site parameters, then loads the member's video row into the panels and controls.
 * Each button handler checks the login again, reads or changes the same bst_Person_Basic row, and
 * reloads or redirects the page. Files are deleted only through MapUploadPath, which limits them
 * to the upload folders.
 */
#region
using System;
using System.Web;
using System.Web.Security;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
#endregion

namespace DranoVio.c_Resume
{
	/// <summary>
	/// Res_Video_Resume 的摘要说明。
	/// </summary>
	public class Res_Video_Resume : System.Web.UI.Page
	{
		/// <summary>
		/// pub_WebName comes from the site parameter row read in GetBaseInfo, and pub_Subid is
		/// copied from the session on every request. pub_VideoUrl is set only when the member has a
		/// stored video.
		/// </summary>
		public string pub_WebName;
		public string pub_Subid;
		public string pub_VideoUrl;
		protected Button btn_Submit;
		protected Button btn_DelPhoto;
		protected Label lbl_VideoString;
		protected TextBox txt_PhotoUrl;
		protected Button btn_Delete;
		protected RequiredFieldValidator rfv_PhotoUrl;
		protected CheckBox chk_PhotoKeep;
		protected HtmlImage img_Photo;
		protected RadioButtonList rbl_VideoState;
		protected Panel pan_Video;
		protected Panel pan_UnVideo;
		protected HtmlInputButton btn_UpLoad;
		/// <summary>
		/// Both helpers are created once per page instance, and every SQL statement this page
		/// builds runs through data.
		/// </summary>
		private Publics dll=new Publics();
		private Database data=new Database();
		/// <summary>
		/// The Subid check runs on postbacks too, but the login check and data loading run only on
		/// the first GET. Control contents on postbacks therefore come from view state, not from a
		/// fresh read.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					CheckLogin();
					GetBaseInfo();
					GetBasicInfo();
					// If the browser confirm returns false, the click does not post back, so
					// btn_Delete_Click runs only after the member confirms.
					btn_Delete.Attributes.Add("onclick", "return confirm('确认删除您的视频简历？');");
				}
			}
		}
        //检查会员是否合法
        private void CheckLogin()
        {
            // Both session keys must be present. The redirect passes the current page path as
            // Prevurl.
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
        }
		//读取网站参数
		private void GetBaseInfo()
		{
			Systems sys=new Systems();
			// A null reader means no parameter row was found, so pub_WebName stays null and the
			// page renders as usual. WebState is compared as the text "False". In that case
			// CloseInfo is written and Response.End stops the request, so the reader is closed
			// first.
			SqlDataReader dr=sys.System_Parameter_Title(pub_Subid);
			if (dr!=null)
			{
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
					return;
				}
				pub_WebName=dr["WebName"].ToString();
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
		//取得链接信息
		private void GetBasicInfo()
		{
			// The query selects the one row that matches both the member id and the user name from
			// the session.
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string sqlStr;
			string Perid=Session["Perid"].ToString();
			string perUsername=Session["perUsername"].ToString();
			string VideoFlag,VideoUrl,VideoPhotoUrl,VideoDate,VideoDays,VideoState;
			SqlDataReader dr;
			sqlStr="Select VideoFlag,VideoUrl,VideoPhotoUrl,VideoDate,VideoDays,VideoState From [bst_Person_Basic] Where Perid='"+Perid.ToString()+"' And Username='"+perUsername.ToString()+"'";
			dr=data.ReaderRow(sqlStr);
			if (dr!=null)
			{
				VideoFlag=dr["VideoFlag"].ToString();
				VideoUrl=dr["VideoUrl"].ToString();
				VideoPhotoUrl=dr["VideoPhotoUrl"].ToString();
				VideoDate=dr["VideoDate"].ToString();
				VideoDays=dr["VideoDays"].ToString();
				VideoState=dr["VideoState"].ToString();
				// An empty VideoUrl means no video is stored, so only pan_UnVideo is shown.
				// VideoFlag "0" shows the not-yet-reviewed text instead of dates.
				if (VideoUrl.Length>0)
				{
					pan_Video.Visible=true;
					pan_UnVideo.Visible=false;
					if (VideoFlag=="0")
						lbl_VideoString.Text="您的视频简历暂时还没有通过网站审核；";
					else
					{
						// The video counts as open when today falls between VideoDate and
						// VideoDate plus VideoDays, both ends included. With an upload 10 days ago
						// and VideoDays 365, the label shows the start and end dates. With an
						// upload 400 days ago, it shows the expired text with the end date.
						if (Convert.ToDateTime(VideoDate).Date<=DateTime.Now.Date && Convert.ToDateTime(VideoDate).AddDays(Convert.ToInt32(VideoDays)).Date>=DateTime.Now.Date)
							lbl_VideoString.Text="您的视频简历开通时间："+Convert.ToDateTime(VideoDate).ToShortDateString()+" 截止时间："+Convert.ToDateTime(VideoDate).AddDays(Convert.ToInt32(VideoDays)).ToShortDateString();
						else
							lbl_VideoString.Text="您的视频简历已截止，截止时间："+Convert.ToDateTime(VideoDate).AddDays(Convert.ToInt32(VideoDays)).ToShortDateString();
					}
					btn_UpLoad.Visible=true;
					btn_DelPhoto.Visible=false;
					// The thumbnail and its delete button appear only when the stored name points
					// to a file that exists on disk. If the name is stored but the file is gone,
					// the upload button stays visible instead.
					if (VideoPhotoUrl.Length>0)
					{
						if (System.IO.File.Exists(Server.MapPath("../UploadFiles/Person/VideoPhotoFile/"+VideoPhotoUrl)))
						{
							btn_UpLoad.Visible=false;
							btn_DelPhoto.Visible=true;
							img_Photo.Src="../UploadFiles/Person/VideoPhotoFile/"+VideoPhotoUrl;
							txt_PhotoUrl.Text=VideoPhotoUrl;
							btn_DelPhoto.Attributes.Add("onclick", "return confirm('确认删除图片！');");
						}
					}
					pub_VideoUrl=VideoUrl;
					rbl_VideoState.SelectedValue=VideoState;
				}
				else
				{
					pan_Video.Visible=false;
					pan_UnVideo.Visible=true;
				}
			}
			if (dr!=null) dr.Close();
		}

        /// <summary>
        /// Reads the stored thumbnail name and resolves it with MapUploadPath. The file is deleted
        /// only when the name is not empty, resolves inside the photo folder and exists. The column
        /// is cleared in every case. The redirect reloads the page so that GetBasicInfo rebuilds
        /// the controls.
        /// </summary>
        protected void btn_DelPhoto_Click(object sender, System.EventArgs e)
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string sqlStr;
            string Perid = Session["Perid"].ToString();
            string perUsername = Session["perUsername"].ToString();
            string PhotoUrl;

            sqlStr = "Select VideoPhotoUrl From [bst_Person_Basic] Where Perid='" + Perid.ToString() + "' And Username='" + perUsername.ToString() + "'";
            SqlDataReader dr = data.ReaderRow(sqlStr);
            if (dr != null)
            {
                PhotoUrl = dr["VideoPhotoUrl"].ToString();
                string PhotoFile = MapUploadPath("../UpLoadFiles/Person/VideoPhotoFile/", PhotoUrl);
                if (PhotoUrl != System.DBNull.Value.ToString() && PhotoUrl != "" && PhotoFile != null && System.IO.File.Exists(PhotoFile))
                    System.IO.File.Delete(PhotoFile);
                dr.Close();
            }
            sqlStr = "Update [bst_Person_Basic] Set VideoPhotoUrl='' Where Perid='" + Perid.ToString() + "' And Username='" + perUsername.ToString() + "'";
            data.UpdateData(sqlStr);
            
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }

        /// <summary>
        /// Saves the thumbnail name from txt_PhotoUrl together with the chosen VideoState. If
        /// UpFileTaken returns true, nothing is written: an alert is shown and the page reloads.
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string sqlStr;
            string Perid = Session["Perid"].ToString();
            string perUsername = Session["perUsername"].ToString();
            string PhotoUrl = dll.ReplaceString(txt_PhotoUrl.Text.ToString());
            if (dll.UpFileTaken("bst_Person_Basic", "VideoPhotoUrl", "Perid", PhotoUrl, Perid))
            {
                Response.Write("<script>alert('视频图片文件名无效！');location.href='Res_Video_Resume.aspx';</script>");
                return;
            }
            string VideoState = dll.ReplaceString(rbl_VideoState.SelectedValue.ToString());

            sqlStr = "Update [bst_Person_Basic] Set VideoPhotoUrl='" + PhotoUrl.ToString() + "',VideoState=" + VideoState + " Where Perid='" + Perid.ToString() + "' And Username='" + perUsername.ToString() + "'";
            data.UpdateData(sqlStr);
            
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }

        /// <summary>
        /// Deletes the video file and the thumbnail file, each only if it resolves inside its
        /// folder and exists. It then resets every video column: VideoFlag 0, URLs and date null,
        /// VideoDays 0, VideoState 1. After this, GetBasicInfo finds an empty VideoUrl and shows
        /// pan_UnVideo.
        /// </summary>
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string sqlStr;
            string Perid = Session["Perid"].ToString();
            string perUsername = Session["perUsername"].ToString();
            string VideoUrl,PhotoUrl;

            sqlStr = "Select VideoUrl,VideoPhotoUrl From [bst_Person_Basic] Where Perid='" + Perid.ToString() + "' And Username='" + perUsername.ToString() + "'";
            SqlDataReader dr = data.ReaderRow(sqlStr);
            if (dr != null)
            {
                VideoUrl = dr["VideoUrl"].ToString();
                PhotoUrl = dr["VideoPhotoUrl"].ToString();
                string VideoFile = VideoUrl.Length > 0 ? MapUploadPath("../UpLoadFiles/Person/VideoFile/", VideoUrl) : null;
                string PhotoFile = PhotoUrl.Length > 0 ? MapUploadPath("../UpLoadFiles/Person/VideoPhotoFile/", PhotoUrl) : null;
                if (VideoFile != null && System.IO.File.Exists(VideoFile))
                    System.IO.File.Delete(VideoFile);
                if (PhotoFile != null && System.IO.File.Exists(PhotoFile))
                    System.IO.File.Delete(PhotoFile);
            }
            if (dr != null) dr.Close();
            sqlStr = "Update [bst_Person_Basic] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Perid='" + Perid.ToString() + "' And Username='" + perUsername.ToString() + "'";
            data.UpdateData(sqlStr);
            
            Response.Write("<script>alert('视频简历删除成功！');location.href='Res_Video_Resume.aspx';</script>");
        }

        //取得上传目录中文件的物理路径，不在该目录中时返回 null
        private string MapUploadPath(string folder, string fileName)
        {
            // The mapped folder gets exactly one trailing separator, so that a sibling folder
            // whose name starts the same way does not pass the prefix test.
            string basePath = System.IO.Path.GetFullPath(Server.MapPath(folder)).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            string fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(basePath, fileName));
            // The name is joined to the folder and resolved, then kept only if it still lies under
            // the folder, compared without regard to case. For example, "a.jpg" resolves to a path
            // under VideoPhotoFile and is returned, while "..\a.jpg" resolves to the Person folder
            // and gives null.
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                return null;
            return fullPath;
        }
	}
}
