/*
 * Shows and edits the video fields of one training account, selected by the Traid and Username
 * request parameters. On first load BindVideo reads the row and shows either the video panel, with
 * cover image, flag, state and start and end dates, or the no-video panel. On postback one handler
 * stores the names in txt_VideoUrl and txt_PhotoUrl, another saves the edited flag, state and
 * dates, and a third removes the files and resets the columns. Each handler reads the three
 * request parameters again, and after a completed UPDATE writes a script that shows an alert and
 * goes to PrevUrl as vetted by CheckPrevUrl.
 */
namespace DranoVio.WebOffices
{
    using DranoVio.Components;
    using System;
    using System.Data.SqlClient;
    using System.IO;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class Video_Train_Manage : Page
    {
        private Database database = new Database();
        private Publics publics = new Publics();
        private Offices offices = new Offices();
        protected Button btn_Delete;
        protected Button btn_DelPhoto;
        protected Button btn_Load;
        protected Button btn_Submit;
        protected HtmlInputButton btn_UpLoad;
        protected HtmlInputButton btn_UpPhoto;
        protected DropDownList ddl_VideoFlag;
        protected HtmlImage img_Photo;
        /// <summary>
        /// Set by BindVideo only when the account has a video. It stays null on postbacks, because
        /// BindVideo runs only on the first request and fields are not kept between requests.
        /// </summary>
        public string pub_VideoUrl;
        protected Panel pan_UnVideo;
        protected Panel pan_Video;
        protected RadioButtonList rbl_VideoState;
        protected RequiredFieldValidator rfv_PhotoUrl;
        protected RequiredFieldValidator rfv_VideoDate;
        protected RequiredFieldValidator rfv_VideoEndDate;
        protected RequiredFieldValidator rfv_VideoUrl;
        protected TextBox txt_PhotoUrl;
        protected TextBox txt_VideoDate;
        protected TextBox txt_VideoEndDate;
        protected TextBox txt_VideoUrl;

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Same reset as the list page's delete, but for one account matched by both Traid and
        /// Username. A missing or non-numeric Traid stays "0", and PrevUrl defaults to this page's
        /// own path.
        /// </summary>
        protected void btn_Delete_Click(object sender, EventArgs e)
        {
            string updateSql;
            string traid = "0";
            string username = "";
            string prevUrl = base.Request.CurrentExecutionFilePath.ToString();
            if ((base.Request.Params["Traid"] != null) && this.publics.IsNumeric(base.Request.Params["Traid"].ToString()))
            {
                traid = this.publics.ReplaceString(base.Request.Params["Traid"].ToString());
            }
            if (base.Request.Params["Username"] != null)
            {
                username = this.publics.ReplaceString(base.Request.Params["Username"].ToString());
            }
            if (base.Request.Params["PrevUrl"] != null)
            {
                prevUrl = this.publics.ReplaceString(base.Request.Params["PrevUrl"].ToString());
            }
            // Convert.ToInt32 turns the text into a plain whole number before it is joined into
            // the SQL, so "007" becomes "7".
            traid = Convert.ToInt32(traid).ToString();
            string selectSql = "Select VideoUrl,VideoPhotoUrl From [bst_Train_Account] Where Traid=" + traid.ToString() + " And Username='" + username + "'";
            SqlDataReader reader = this.database.ReaderRow(selectSql);
            // When no reader comes back, the file removal is skipped but the UPDATE below still
            // runs.
            if (reader != null)
            {
                string videoUrl = reader["VideoUrl"].ToString();
                string videoPhotoUrl = reader["VideoPhotoUrl"].ToString();
                // Names containing '/' or '\' are skipped, so only a plain file name is combined
                // with the upload folder. Empty names and absent files never reach File.Delete.
                if ((videoUrl.Length > 0) && (videoUrl.IndexOfAny(new char[] { '/', '\\' }) < 0) && File.Exists(base.Server.MapPath(@"../UpLoadFiles/Train/VideoFile/" + videoUrl)))
                {
                    File.Delete(base.Server.MapPath(@"../UpLoadFiles/Train/VideoFile/" + videoUrl));
                }
                if ((videoPhotoUrl.Length > 0) && (videoPhotoUrl.IndexOfAny(new char[] { '/', '\\' }) < 0) && File.Exists(base.Server.MapPath(@"../UpLoadFiles/Train/VideoPhotoFile/" + videoPhotoUrl)))
                {
                    File.Delete(base.Server.MapPath(@"../UpLoadFiles/Train/VideoPhotoFile/" + videoPhotoUrl));
                }
            }
            // The reader is closed before the UPDATE is sent through the same Database object.
            if (reader != null)
            {
                reader.Close();
            }
            updateSql = "Update [bst_Train_Account] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Traid=" + traid.ToString() + " And Username='" + username + "'";
            this.database.UpdateData(updateSql);
            // The alert and the navigation happen in the browser once this script runs.
            base.Response.Write("<script>alert('培训视频删除成功！');location.href='" + this.CheckPrevUrl(prevUrl) + "';</script>");
        }

        /// <summary>
        /// Marks the account with VideoFlag 1 and stores the two file names. The start date comes
        /// from the database server's Getdate(), and VideoDays is fixed at 365. Here Traid is
        /// compared as quoted text and is not passed through Convert.ToInt32.
        /// </summary>
        protected void btn_Load_Click(object sender, EventArgs e)
        {
            string updateSql;
            string traid = "0";
            string username = "";
            string prevUrl = base.Request.CurrentExecutionFilePath.ToString();
            if ((base.Request.Params["Traid"] != null) && this.publics.IsNumeric(base.Request.Params["Traid"].ToString()))
            {
                traid = this.publics.ReplaceString(base.Request.Params["Traid"].ToString());
            }
            if (base.Request.Params["Username"] != null)
            {
                username = this.publics.ReplaceString(base.Request.Params["Username"].ToString());
            }
            if (base.Request.Params["PrevUrl"] != null)
            {
                prevUrl = this.publics.ReplaceString(base.Request.Params["PrevUrl"].ToString());
            }
            string videoUrl = this.publics.ReplaceString(this.txt_VideoUrl.Text.ToString());
            string videoPhotoUrl = this.publics.ReplaceString(this.txt_PhotoUrl.Text.ToString());
            updateSql = "Update [bst_Train_Account] Set VideoFlag=1,VideoUrl='" + videoUrl + "',VideoPhotoUrl='" + videoPhotoUrl + "',VideoDate=Getdate(),VideoDays=365 Where Traid='" + traid.ToString() + "' And Username='" + username + "'";
            this.database.UpdateData(updateSql);
            base.Response.Write("<script>alert('培训视频上传成功！');location.href='" + this.CheckPrevUrl(prevUrl) + "';</script>");
        }

        /// <summary>
        /// Saves the flag, state and dates entered by the administrator. The end date is stored
        /// only as a day count from the start. Convert.ToInt32 makes the state and flag whole
        /// numbers, while VideoDate is stored as the text entered.
        /// </summary>
        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            string updateSql;
            string traid = "0";
            string username = "";
            string prevUrl = base.Request.CurrentExecutionFilePath.ToString();
            if ((base.Request.Params["Traid"] != null) && this.publics.IsNumeric(base.Request.Params["Traid"].ToString()))
            {
                traid = this.publics.ReplaceString(base.Request.Params["Traid"].ToString());
            }
            if (base.Request.Params["Username"] != null)
            {
                username = this.publics.ReplaceString(base.Request.Params["Username"].ToString());
            }
            if (base.Request.Params["PrevUrl"] != null)
            {
                prevUrl = this.publics.ReplaceString(base.Request.Params["PrevUrl"].ToString());
            }
            string videoState = Convert.ToInt32(this.publics.ReplaceString(this.rbl_VideoState.SelectedValue.ToString())).ToString();
            string videoFlag = Convert.ToInt32(this.publics.ReplaceString(this.ddl_VideoFlag.SelectedValue.ToString())).ToString();
            string videoDate = this.publics.ReplaceString(this.txt_VideoDate.Text.ToString());
            string videoEndDate = this.publics.ReplaceString(this.txt_VideoEndDate.Text.ToString());
            // The end date must be strictly later than the start. An equal or earlier end shows an
            // alert, steps back and runs no UPDATE.
            if (Convert.ToDateTime(videoDate) >= Convert.ToDateTime(videoEndDate))
            {
                base.Response.Write("<script>alert('截止时间必须大于开通时间！');history.back(-1);</script>");
            }
            else
            {
                // TimeSpan.Days counts whole days only. A start and end ten days apart store
                // VideoDays=10, and a part day is dropped.
                string videoDays = (Convert.ToDateTime(videoEndDate) - Convert.ToDateTime(videoDate)).Days.ToString();
                updateSql = "Update [bst_Train_Account] Set VideoFlag=" + videoFlag + ",VideoDate = '" + videoDate + "',VideoDays=" + videoDays + ",VideoState=" + videoState + " Where Traid='" + traid.ToString() + "' And Username='" + username + "'";
                this.database.UpdateData(updateSql);
                base.Response.Write("<script>alert('操作成功！');location.href='" + this.CheckPrevUrl(prevUrl) + "';</script>");
            }
        }

        /// <summary>
        /// Only attaches Page_Load; OnInit calls this before base.OnInit.
        /// </summary>
        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }

        /// <summary>
        /// As on the list page, rights are checked on every request, while the form is filled and
        /// the delete confirmation attached only on the first request.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            this.CheckManageRight();
            if (!base.IsPostBack)
            {
                this.BindVideo();
                this.btn_Delete.Attributes.Add("onclick", "return confirm('确认删除该培训视频？');");
            }
        }

        private string CheckPrevUrl(string url)
        {
            int colon = url.IndexOf(':');
            int sep = url.IndexOfAny(new char[] { '/', '?', '#' });
            if (url.StartsWith("//") || (url.IndexOfAny(new char[] { '\'', '"', '<', '>', '\\', '\r', '\n' }) >= 0) || ((colon >= 0) && ((sep < 0) || (colon < sep))))
            {
                return base.Request.CurrentExecutionFilePath.ToString();
            }
            return url;
        }

        /// <summary>
        /// Same flow as the list page's check, but a valid login also needs the substring "0700"
        /// somewhere in SuperSet.
        /// </summary>
        private void CheckManageRight()
        {
            if (((this.Session["SuperName"] != null) && (this.Session["SuperCode"] != null)) && (this.Session["SuperSet"] != null))
            {
                string superName = this.Session["SuperName"].ToString();
                string superCode = this.Session["SuperCode"].ToString();
                string superSet = this.Session["SuperSet"].ToString();
                if (this.offices.Security_Manage_Valid(superName, superCode))
                {
                    if (superSet.IndexOf("0700") < 0)
                    {
                        base.Response.Redirect("Error.aspx?Param=9001");
                    }
                }
                else
                {
                    this.Session.Abandon();
                    base.Response.Redirect("Login.aspx");
                }
            }
            else
            {
                this.Session.Abandon();
                base.Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Fills the form for the account matched by Traid, quoted as text, and Username. A missing
        /// or non-numeric Traid stays "0". If no reader comes back, the controls keep their markup
        /// defaults.
        /// </summary>
        private void BindVideo()
        {
            string selectSql;
            string traid = "0";
            string username = "";
            if ((base.Request.Params["Traid"] != null) && this.publics.IsNumeric(base.Request.Params["Traid"].ToString()))
            {
                traid = this.publics.ReplaceString(base.Request.Params["Traid"].ToString());
            }
            if (base.Request.Params["Username"] != null)
            {
                username = this.publics.ReplaceString(base.Request.Params["Username"].ToString());
            }
            selectSql = "Select VideoFlag,VideoUrl,VideoPhotoUrl,VideoDate,VideoDays,VideoState From [bst_Train_Account] Where Traid='" + traid.ToString() + "' And Username='" + username + "'";
            SqlDataReader reader = this.database.ReaderRow(selectSql);
            if (reader != null)
            {
                string videoFlag = reader["VideoFlag"].ToString();
                string videoUrl = reader["VideoUrl"].ToString();
                string videoPhotoUrl = reader["VideoPhotoUrl"].ToString();
                string videoDate = reader["VideoDate"].ToString();
                string videoDays = reader["VideoDays"].ToString();
                string videoState = reader["VideoState"].ToString();
                // An empty VideoUrl shows the no-video panel, leaving the other fields unset.
                if (videoUrl.Length > 0)
                {
                    this.pan_Video.Visible = true;
                    this.pan_UnVideo.Visible = false;
                    // The image source is set only when the cover file exists on disk; otherwise
                    // img_Photo keeps its default.
                    if ((videoPhotoUrl.Length > 0) && File.Exists(base.Server.MapPath(@"../UploadFiles/Train/VideoPhotoFile/" + videoPhotoUrl)))
                    {
                        this.img_Photo.Src = @"../UploadFiles/Train/VideoPhotoFile/" + videoPhotoUrl;
                    }
                    this.pub_VideoUrl = videoUrl;
                    // Setting SelectedValue to a value that is not among the list items throws, so
                    // the stored state and flag must match items in these controls.
                    this.rbl_VideoState.SelectedValue = videoState;
                    this.ddl_VideoFlag.SelectedValue = videoFlag;
                    this.txt_VideoDate.Text = Convert.ToDateTime(videoDate).ToShortDateString();
                    // A VideoDays that is not numeric falls back to 365 days. A value of 30, for
                    // example, puts the end date 30 days after VideoDate.
                    if (this.publics.IsNumeric(videoDays))
                    {
                        this.txt_VideoEndDate.Text = Convert.ToDateTime(videoDate).AddDays(Convert.ToInt32(videoDays)).ToShortDateString();
                    }
                    else
                    {
                        this.txt_VideoEndDate.Text = Convert.ToDateTime(videoDate).AddDays(365.0).ToShortDateString();
                    }
                }
                else
                {
                    this.pan_Video.Visible = false;
                    this.pan_UnVideo.Visible = true;
                }
            }
            // The reader is closed whether or not the account has a video.
            if (reader != null)
            {
                reader.Close();
            }
        }
    }
}
