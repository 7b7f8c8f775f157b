/*
 * Shows the signed-in member's video resume row from bst_Person_Basic and lets them change its
 * cover image and VideoState, delete the image, or delete the whole video resume. On the first
 * request, Page_Load checks the session and ends the response if the site is closed. Get_PageLoad
 * then reads the row and picks the panel, label text and buttons to show. Each button handler
 * reads Perid and perUsername from session again. It deletes files only after IsInsideFolder
 * accepts the mapped path, updates the row, and then reloads this page so the next request shows
 * the new state.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using DranoVio.Components;
using Discuz.Forum;
using System.IO;

namespace DranoVio.Resume
{
    /// <summary>
    /// Res_Video_Resume 的摘要说明。
    /// </summary>
    public class Res_Video_Resume : System.Web.UI.Page
    {
        /// <summary>
        /// Filled on the first request only: pub_WebName by getWebinfo from the site parameter row,
        /// and pub_VideoUrl by Get_PageLoad when a video file name is stored.
        /// </summary>
        public string pub_WebName,pub_VideoUrl;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Button btn_DelPhoto;
        protected System.Web.UI.WebControls.Label lbl_VideoString;
        protected System.Web.UI.WebControls.TextBox txt_PhotoUrl;
        protected System.Web.UI.WebControls.Button btn_Delete;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_PhotoUrl;
        protected System.Web.UI.WebControls.CheckBox chk_PhotoKeep;
        protected System.Web.UI.HtmlControls.HtmlImage img_Photo;
        protected System.Web.UI.WebControls.RadioButtonList rbl_VideoState;
        protected System.Web.UI.WebControls.Panel pan_Video;
        protected System.Web.UI.WebControls.Panel pan_UnVideo;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;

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
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        Publics DEbO = new Components.Publics();
        Database DBO = new Components.Database();
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Postbacks skip this block, so Limite does not run for button clicks; each click
            // handler repeats the session check itself.
            if (!Page.IsPostBack)
            {
                Limite();
                getWebinfo();
                Get_PageLoad();
                this.btn_Delete.Attributes.Add("onclick", "return confirm('确认删除您的视频简历？');");
            }
        }
        /// <summary>
        /// 权限
        /// </summary>
        private void Limite()
        {
            // Prevurl carries the current path to the login page; Response.Redirect(string) ends
            // the response, so no code after it runs without a session.
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        }

        /// <summary>
        /// 网站关闭信息
        /// </summary>
        private void getWebinfo()
        {
            int iSubid = 0;
            Systems hr = new Systems();
            SqlDataReader dr = hr.System_Parameter_Title(iSubid.ToString());
            if (dr != null)
            {
                // A bit column converts to the string "False". The reader is closed here because
                // Response.End stops execution before the close further down.
                if (dr["WebState"].ToString() == "False")//判断网站是否关闭
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                this.pub_WebName = dr["WebName"].ToString();
                dr.Close();
            }
        }
        #region 加载中部迭代
        /// <summary>
        /// 加载中部迭代
        /// </summary>
        private void Get_PageLoad()
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            //获取会员身份证
            string Sqlstr;
            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();
            string VideoFlag, VideoUrl, VideoPhotoUrl, VideoDate, VideoDays, VideoState;
            //获取
            Sqlstr = "Select VideoFlag,VideoUrl,VideoPhotoUrl,VideoDate,VideoDays,VideoState From [bst_Person_Basic] Where Perid='" + Perid.ToString() + "' And Username='" + Username.ToString() + "'";
            SqlDataReader rd = DBO.ReaderRow(Sqlstr);
            if (rd != null)
            {
                VideoFlag = rd["VideoFlag"].ToString();
                VideoUrl = rd["VideoUrl"].ToString();
                VideoPhotoUrl = rd["VideoPhotoUrl"].ToString();
                VideoDate = rd["VideoDate"].ToString();
                VideoDays = rd["VideoDays"].ToString();
                VideoState = rd["VideoState"].ToString();
                // An empty VideoUrl means there is no video resume, so only pan_UnVideo is shown
                // and no label or button is set.
                if (VideoUrl.Length > 0)
                {
                    this.pan_Video.Visible = true;
                    this.pan_UnVideo.Visible = false;
                    // The upload page writes VideoFlag 0, so a fresh upload shows the
                    // not-yet-approved text until the flag changes.
                    if (VideoFlag == "0")
                    {
                        this.lbl_VideoString.Text = "您的视频简历暂时还没有通过网站审核；";
                    }
                    else
                    {
                        // The window runs from VideoDate through VideoDate plus VideoDays,
                        // compared by date only. For example, an upload 10 days ago with VideoDays
                        // 365 is inside the window and shows both dates, while one 400 days ago
                        // takes the else branch and shows the past end date. A VideoDate later
                        // than today also takes the else branch.
                        if (Convert.ToDateTime(VideoDate).Date <= DateTime.Now.Date && Convert.ToDateTime(VideoDate).AddDays(Convert.ToInt32(VideoDays)).Date >= DateTime.Now.Date)
                        {
                            this.lbl_VideoString.Text = "您的视频简历开通时间：" + Convert.ToDateTime(VideoDate).ToShortDateString() + " 截止时间：" + Convert.ToDateTime(VideoDate).AddDays(Convert.ToInt32(VideoDays)).ToShortDateString();
                        }
                        else
                        {
                            this.lbl_VideoString.Text = "您的视频简历已截止，截止时间：" + Convert.ToDateTime(VideoDate).AddDays(Convert.ToInt32(VideoDays)).ToShortDateString();
                        }

                    }
                    // Upload is the default. It is swapped for the delete button only when the
                    // stored image name exists as a file, so a row naming a missing file still
                    // offers upload.
                    this.btn_UpLoad.Visible = true;
                    this.btn_DelPhoto.Visible = false;
                    if (VideoPhotoUrl.Length > 0)
                    {
                        //判断文件是否存在
                        if (File.Exists(Server.MapPath("../UploadFiles/Person/VideoPhotoFile/" + VideoPhotoUrl)) == true)
                        {
                            this.btn_UpLoad.Visible = false;
                            this.btn_DelPhoto.Visible = true;
                            this.img_Photo.Src = "../UploadFiles/Person/VideoPhotoFile/" + VideoPhotoUrl;
                            // Putting the current name into the box keeps the image when
                            // btn_Submit_Click saves, because that handler writes whatever the box
                            // holds.
                            this.txt_PhotoUrl.Text = VideoPhotoUrl;
                            this.btn_DelPhoto.Attributes.Add("onclick", "return confirm('确认删除图片！');");
                        }
                    }
                    this.pub_VideoUrl = VideoUrl;
                    // The stored VideoState must equal one of rbl_VideoState's item values,
                    // because a list control throws when SelectedValue names no item.
                    this.rbl_VideoState.SelectedValue = VideoState;
                }
                else
                {
                    this.pan_Video.Visible = false;
                    this.pan_UnVideo.Visible = true;
                }
            }
            if (rd != null) rd.Close();
        }

        /// <summary>
        /// 生活照片删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_DelPhoto_Click(object sender, System.EventArgs e)
        {
            #region 删除视频简历图片
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            //获得会员身份证
            string mySqlString;
            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();
            string Photo;
            //查询会员视频的图片
            mySqlString = "Select VideoPhotoUrl From [bst_Person_Basic] Where Perid='" + Perid.ToString() + "' And Username='" + Username.ToString() + "'";
            SqlDataReader dr = DBO.ReaderRow(mySqlString);
            if (dr != null)
            {
                Photo = dr["VideoPhotoUrl"].ToString();
                // DBNull.Value.ToString() is the empty string, so NULL and empty names both skip
                // the file step.
                if (Photo != System.DBNull.Value.ToString() && Photo != "")
                {
                    string photoPath = Server.MapPath("../UpLoadFiles/Person/VideoPhotoFile/" + Photo);
                    // Nothing is deleted unless the mapped path resolves inside VideoPhotoFile. A
                    // stored name such as "..\x.jpg" resolves to the parent folder and fails this
                    // test, so only the column is cleared.
                    if (IsInsideFolder(Server.MapPath("../UpLoadFiles/Person/VideoPhotoFile/"), photoPath) && File.Exists(photoPath) == true)
                    {
                        //删除视频图片
                        File.Delete(photoPath);
                    }
                }
                dr.Close();
            }
            //删除数据中视频图片
            mySqlString = "Update [bst_Person_Basic] Set VideoPhotoUrl='' Where Perid='" + Perid.ToString() + "' And Username='" + Username.ToString() + "'";
            DBO.UpdateData(mySqlString);
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
            #endregion
        }

        /// <summary>
        /// 视频简历图片设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            #region 简历生活照片的保存
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            //获得会员身份证
            string mySqlString;
            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();
            string PhotoUrl;
            string VideoState;
            //视频简历状态
            PhotoUrl = DEbO.ReplaceString(this.txt_PhotoUrl.Text.ToString());
            // When UpFileTaken returns true, the script alert reloads this page and nothing is
            // written.
            if (DEbO.UpFileTaken("bst_Person_Basic", "VideoPhotoUrl", "Perid", PhotoUrl, Perid))
            {
                Response.Write("<script>alert('视频图片文件名无效！');location.href='Res_Video_Resume.aspx';</script>");
                return;
            }
            VideoState = DEbO.ReplaceString(this.rbl_VideoState.SelectedValue.ToString());
            //更新会员视频图片和属性
            mySqlString = "Update [bst_Person_Basic] Set VideoPhotoUrl='" + PhotoUrl.ToString() + "',VideoState=" + VideoState + " Where Perid='" + Perid.ToString() + "' And Username='" + Username.ToString() + "'";
            DBO.UpdateData(mySqlString);
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
            #endregion
        }


        /// <summary>
        /// 删除视频简历
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            #region 删除视频简历
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            //获得会员身份证
            string mySqlString;
            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();
            string VideoUrl, VideoPhotoUrl;
            //获取会员视频简历
            mySqlString = "Select VideoUrl,VideoPhotoUrl From [bst_Person_Basic] Where Perid='" + Perid.ToString() + "' And Username='" + Username.ToString() + "'";
            SqlDataReader dr = DBO.ReaderRow(mySqlString);
            if (dr != null)
            {
                VideoUrl = dr["VideoUrl"].ToString();
                VideoPhotoUrl = dr["VideoPhotoUrl"].ToString();
                //删除视频简历
                if (VideoUrl.Length > 0)
                {
                    //判断文件是否存在
                    string videoPath = Server.MapPath("../UpLoadFiles/Person/VideoFile/" + VideoUrl);
                    // Each file is removed only if its mapped path lies inside its own folder and
                    // the file exists; otherwise it stays on disk and only the row is reset below.
                    if (IsInsideFolder(Server.MapPath("../UpLoadFiles/Person/VideoFile/"), videoPath) && File.Exists(videoPath) == true)
                    {
                        //删除文件
                        File.Delete(videoPath);
                    }
                }
                //删除图片
                if (VideoPhotoUrl.Length > 0)
                {
                    //判断文件是否存在
                    string videoPhotoPath = Server.MapPath("../UpLoadFiles/Person/VideoPhotoFile/" + VideoPhotoUrl);
                    if (IsInsideFolder(Server.MapPath("../UpLoadFiles/Person/VideoPhotoFile/"), videoPhotoPath) && File.Exists(videoPhotoPath) == true)
                    {
                        //删除文件
                        File.Delete(videoPhotoPath);
                    }
                }
            }
            if (dr != null) dr.Close();
            //更新数据库
            mySqlString = "Update [bst_Person_Basic] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Perid='" + Perid.ToString() + "' And Username='" + Username.ToString() + "'";
            DBO.UpdateData(mySqlString);
            // A script is written here instead of a redirect, so the member sees a confirmation
            // before the page reloads.
            Response.Write("<script>alert('视频简历删除成功！');location.href='Res_Video_Resume.aspx';</script>");
            #endregion
        }

        /// <summary>
        /// 判断文件路径是否位于指定目录内
        /// </summary>
        private bool IsInsideFolder(string baseFolder, string filePath)
        {
            // Trimming and then adding one separator makes the prefix end at a folder boundary.
            // For example, root "...\VideoFile\" does not match "...\VideoFileOld\a.avi", which a
            // bare prefix of "...\VideoFile" would.
            string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath resolves ".." segments before the comparison, and the ordinal
            // case-insensitive test still counts a path whose letter case differs as inside.
            return Path.GetFullPath(filePath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
    }
}
