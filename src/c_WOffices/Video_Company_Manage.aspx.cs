/*
 * Lets a sub-site administrator view, reschedule, attach and remove the video of one company
 * account, chosen by the Comid and Username request parameters. Page_Load first requires Session
 * Subid and, through Build_Navigation, a SuperName/Subid pair that Offices accepts. On the first
 * request it fills the form from bst_Company_Account in Get_Company. Each of the three button
 * handlers re-reads Comid, Username and PrevUrl from the request and changes the video columns of
 * that row. It then rebuilds the company's static page with pub_Subid and replies with a script
 * that alerts and navigates to PrevUrl.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Net.Mail;
using Discuz.Config;
using Discuz.Forum;
using Discuz.Common;
using Discuz.Entity;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
    /// <summary>
    /// Code-behind for the company video page; the protected fields are bound to the server
    /// controls with the same ID in the page markup.
    /// </summary>
    public class Video_Company_Manage : System.Web.UI.Page
    {
        #region 声明控件
        protected System.Web.UI.WebControls.TextBox txt_PhotoUrl;
        protected System.Web.UI.WebControls.Button btn_DelPhoto;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_PhotoUrl;
        protected System.Web.UI.WebControls.RadioButtonList rbl_VideoState;
        protected System.Web.UI.WebControls.Panel pan_Video;
        protected System.Web.UI.WebControls.Panel pan_UnVideo;
        protected System.Web.UI.HtmlControls.HtmlImage img_Photo;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
        protected System.Web.UI.WebControls.DropDownList ddl_VideoFlag;
        protected System.Web.UI.WebControls.TextBox txt_VideoDate;
        protected System.Web.UI.WebControls.TextBox txt_VideoEndDate;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_VideoDate;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_VideoEndDate;
        protected System.Web.UI.WebControls.TextBox txt_VideoUrl;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_VideoUrl;
        protected System.Web.UI.WebControls.Button btn_Load;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;
        protected System.Web.UI.WebControls.Button btn_Delete;
        #endregion

        /// <summary>
        /// Holds the stored VideoUrl once Get_Company finds a video; it stays null when there is
        /// none, and on postbacks, since Get_Company runs only on the first request.
        /// </summary>
        public string pub_VideoUrl;
        /// <summary>
        /// Sub-site ID copied from Session in Page_Load; every handler passes it to
        /// Build_HtmlCompany, and Page_Load runs before postback events, so it is set by then.
        /// </summary>
        public string pub_Subid = "";

        Publics YPPublic = new Publics();
        Offices YPOffice = new Offices();
        Database DataClass = new Database();
        CompanyDB YPCom = new CompanyDB();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without a Subid in session the user goes to Login.aspx; Response.Redirect ends the
            // request here, so the ToString below never sees null.
            if (Session["Subid"] == null)
                Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString();

            //**********输出前台导航栏目**********
            Build_Navigation();
            // Company data is loaded only on the first request; on postbacks the controls keep the
            // posted values, which the button handlers then read.
            if (! this.Page.IsPostBack)
            {
                //************取出企业基本信息************
                Get_Company();

                //************添加确认删除提示************
                btn_Delete.Attributes.Add("onclick","return confirm('确认删除该企业视频？');");
            }
        }

        #region 页面初始化
        /// <summary>
        /// Wires Page_Load to the Load event before the base class runs its own init; without this
        /// Page_Load would never run.
        /// </summary>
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

        #region 用户定义函数

        /// <summary>
        /// Redirects to Login.aspx unless both SuperName and Subid are in session and
        /// Offices.System_Subweb_Valid accepts the pair.
        /// </summary>
        private void Build_Navigation()
        {
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string tmp_SuperName = Session["SuperName"].ToString();
                string tmp_Subid = Session["Subid"].ToString();

                if (!YPOffice.System_Subweb_Valid(tmp_SuperName, tmp_Subid))
                    Response.Redirect("Login.aspx");
            }
            else
                Response.Redirect("Login.aspx");
        }

        /// <summary>
        /// Reads the video columns of the company row and picks the panel to show: pan_Video with
        /// the filled form when VideoUrl is non-empty, pan_UnVideo otherwise.
        /// </summary>
        private void Get_Company()
        {
            //****************检测参数****************
            string tmp_SQLStr = "";
            // A missing or non-numeric Comid falls back to "0", and a missing Username falls back
            // to empty; the query then matches only a row with those values.
            string tmp_ComId = "0";
            string tmp_Username = "";

            //企业ID
            if (Request.Params["Comid"] != null && YPPublic.IsNumeric(Request.Params["Comid"].ToString()))
                tmp_ComId = YPPublic.ReplaceString(Request.Params["Comid"].ToString());

            if (Request.Params["Username"] != null)
                tmp_Username = YPPublic.ReplaceString(Request.Params["Username"].ToString());

            //****************读取数据****************
            tmp_SQLStr = "Select VideoFlag,VideoUrl,VideoPhotoUrl,VideoDate,VideoDays,VideoState "
                + "From [bst_Company_Account] "
                + "Where Comid='" + tmp_ComId.ToString() + "' And Username='" + tmp_Username.ToString() + "'";

            SqlDataReader myReader = DataClass.ReaderRow(tmp_SQLStr);
            // A null reader is taken as no matching row and leaves both panels as the markup
            // declares them.
            if (myReader != null)
            {
                string tmp_VideoFlag = myReader["VideoFlag"].ToString();
                string tmp_VideoUrl = myReader["VideoUrl"].ToString();
                string tmp_VideoPhotoUrl = myReader["VideoPhotoUrl"].ToString();
                string tmp_VideoDate = myReader["VideoDate"].ToString();
                string tmp_VideoDays = myReader["VideoDays"].ToString();
                string tmp_VideoState = myReader["VideoState"].ToString();

                if (tmp_VideoUrl.Length > 0)
                {
                    pan_Video.Visible = true;
                    pan_UnVideo.Visible = false;

                    // The thumbnail is set only when the stored file name exists under
                    // UploadFiles/Company/VideoPhotoFile; otherwise img_Photo keeps its markup
                    // Src.
                    if (tmp_VideoPhotoUrl.Length > 0 && System.IO.File.Exists(Server.MapPath("../UploadFiles/Company/VideoPhotoFile/" + tmp_VideoPhotoUrl)))
                        img_Photo.Src = "../UploadFiles/Company/VideoPhotoFile/" + tmp_VideoPhotoUrl;

                    pub_VideoUrl = tmp_VideoUrl;

                    rbl_VideoState.SelectedValue = tmp_VideoState;

                    ddl_VideoFlag.SelectedValue = tmp_VideoFlag;
                    // VideoDate must parse as a date whenever VideoUrl is set, since
                    // Convert.ToDateTime throws on an empty or malformed value.
                    txt_VideoDate.Text = Convert.ToDateTime(tmp_VideoDate).ToShortDateString();

                    // The shown end date is VideoDate plus VideoDays, so a start with 30 stored
                    // days shows a date 30 days later. A VideoDays that YPPublic.IsNumeric rejects
                    // falls back to 365 days.
                    if (YPPublic.IsNumeric(tmp_VideoDays))
                        txt_VideoEndDate.Text = Convert.ToDateTime(tmp_VideoDate).AddDays(Convert.ToInt32(tmp_VideoDays)).ToShortDateString();
                    else
                        txt_VideoEndDate.Text = Convert.ToDateTime(tmp_VideoDate).AddDays(365).ToShortDateString();
                }
                else
                {
                    pan_Video.Visible = false;
                    pan_UnVideo.Visible = true;
                }
            }

            if (myReader != null)
                myReader.Close();
        }
        #endregion

        #region 执行企业视频操作

        /// <summary>
        /// Saves the edited schedule, flag and state. Only the start date and a day count are
        /// stored, never the end date itself, so Get_Company rebuilds the end date from them.
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            //****************检测参数****************
            string tmp_SQLStr = "";
            string tmp_ComId = "0";
            string tmp_Username = "";
            // The default return target is this page itself; a PrevUrl parameter replaces it only
            // when Publics.IsPlainLocalUrl accepts it.
            string tmp_PrevUrl = Request.CurrentExecutionFilePath.ToString();

            //企业ID
            if (Request.Params["Comid"] != null && YPPublic.IsNumeric(Request.Params["Comid"].ToString()))
                tmp_ComId = YPPublic.ReplaceString(Request.Params["Comid"].ToString());

            if (Request.Params["Username"] != null)
                tmp_Username = YPPublic.ReplaceString(Request.Params["Username"].ToString());

            if (Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString()))
                tmp_PrevUrl = YPPublic.ReplaceString(Request.Params["PrevUrl"].ToString());

            // Both list values go through Convert.ToInt32, so only a re-printed integer reaches
            // the SQL text; a non-integer value throws instead.
            string tmp_ReportMode = Convert.ToInt32(rbl_VideoState.SelectedValue.ToString()).ToString();
            string tmp_CheckFlag = Convert.ToInt32(ddl_VideoFlag.SelectedValue.ToString()).ToString();
            string tmp_ReportDate = YPPublic.ReplaceString(txt_VideoDate.Text.ToString());
            string tmp_ReportEndDate = YPPublic.ReplaceString(txt_VideoEndDate.Text.ToString());

            // Equal or reversed dates are rejected with an alert and history.back, and the row is
            // left unchanged.
            if (Convert.ToDateTime(tmp_ReportDate) >= Convert.ToDateTime(tmp_ReportEndDate))
                Response.Write("<script>alert('截止时间必须大于开通时间！');history.back(-1);</script>");
            else
            {
                // TimeSpan.Days keeps whole days, so start and end dates 45 days apart store
                // VideoDays=45, and Get_Company later shows start + 45 as the end date again.
                string tmp_Days = (Convert.ToDateTime(tmp_ReportEndDate) - Convert.ToDateTime(tmp_ReportDate)).Days.ToString();

                //*******************更新数据*******************
                tmp_SQLStr = "Update [bst_Company_Account] "
                    + "Set VideoFlag=" + tmp_CheckFlag + ",VideoDate = '" + tmp_ReportDate  + "',"
                    + "VideoDays=" + tmp_Days + ",VideoState=" + tmp_ReportMode + " "
                    + "Where Comid='" + tmp_ComId.ToString() + "' And Username='" + tmp_Username.ToString() + "'";

                DataClass.UpdateData(tmp_SQLStr);

                //*******************生成静态页面*******************
                string tmp_Url = YPCom.Build_HtmlCompany(tmp_ComId, pub_Subid);

                // The static company page is regenerated after the update so it reflects the new
                // values; the script then alerts and moves to tmp_PrevUrl.
                Response.Write("<script>alert('操作成功！');location.href='" + tmp_PrevUrl + "';</script>");
            }
        }

        /// <summary>
        /// Removes the company video by deleting both stored files from disk, then clearing the
        /// video columns and rebuilding the static page. Files go first because their names are
        /// known only from the row that gets cleared.
        /// </summary>
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            //****************检测参数****************
            string tmp_SQLStr = "";
            string tmp_ComId = "0";
            string tmp_Username = "";
            string tmp_PrevUrl = Request.CurrentExecutionFilePath.ToString();

            //企业ID
            if (Request.Params["Comid"] != null && YPPublic.IsNumeric(Request.Params["Comid"].ToString()))
                tmp_ComId = YPPublic.ReplaceString(Request.Params["Comid"].ToString());

            if (Request.Params["Username"] != null)
                tmp_Username = YPPublic.ReplaceString(Request.Params["Username"].ToString());

            if (Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString()))
                tmp_PrevUrl = YPPublic.ReplaceString(Request.Params["PrevUrl"].ToString());

            //**********删除视频及视频图片**************
            tmp_SQLStr = "Select VideoUrl,VideoPhotoUrl From [bst_Company_Account] Where Comid=" + tmp_ComId.ToString() + " And Username='" + tmp_Username.ToString() + "'";
            SqlDataReader myReader = DataClass.ReaderRow(tmp_SQLStr);
            if (myReader != null)
            {
                string tmp_VideoUrl = myReader["VideoUrl"].ToString();
                string tmp_VideoPhotoUrl = myReader["VideoPhotoUrl"].ToString();

                // A file is deleted only when its stored name is non-empty, holds no '/' or '\\'
                // (so it names a file directly in the VideoFile folder) and exists; the photo
                // below follows the same rule in VideoPhotoFile.
                if (tmp_VideoUrl.Length > 0 && tmp_VideoUrl.IndexOfAny(new char[] { '/', '\\' }) < 0 && System.IO.File.Exists(Server.MapPath("../UpLoadFiles/Company/VideoFile/" + tmp_VideoUrl)))
                    System.IO.File.Delete(Server.MapPath("../UpLoadFiles/Company/VideoFile/" + tmp_VideoUrl));

                if (tmp_VideoPhotoUrl.Length > 0 && tmp_VideoPhotoUrl.IndexOfAny(new char[] { '/', '\\' }) < 0 && System.IO.File.Exists(Server.MapPath("../UpLoadFiles/Company/VideoPhotoFile/" + tmp_VideoPhotoUrl)))
                    System.IO.File.Delete(Server.MapPath("../UpLoadFiles/Company/VideoPhotoFile/" + tmp_VideoPhotoUrl));
            }
            if (myReader != null)
                myReader.Close();

            //*******************删除数据*******************
            tmp_SQLStr = "Update [bst_Company_Account] "
                + "Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 "
                + "Where Comid=" + tmp_ComId.ToString() + " And Username='" + tmp_Username.ToString() + "'";
            // Resets the row to the no-video state: VideoFlag 0, URLs and date null, VideoDays 0,
            // VideoState 1. The null VideoUrl reads back as an empty string, so Get_Company then
            // shows pan_UnVideo.
            DataClass.UpdateData(tmp_SQLStr);

            //*******************生成静态页面*******************
            string tmp_Url = YPCom.Build_HtmlCompany(tmp_ComId, pub_Subid);

            Response.Write("<script>alert('企业视频删除成功！');location.href='" + tmp_PrevUrl + "';</script>");
        }

        /// <summary>
        /// Attaches a video from the file names in txt_VideoUrl and txt_PhotoUrl. It sets VideoFlag
        /// 1 and a 365-day period that starts at SQL Getdate(), the database server's clock, and
        /// leaves VideoState as stored.
        /// </summary>
        protected void btn_Load_Click(object sender, System.EventArgs e)
        {
            //****************检测参数****************
            string tmp_SQLStr = "";
            string tmp_ComId = "0";
            string tmp_Username = "";
            string tmp_PrevUrl = Request.CurrentExecutionFilePath.ToString();

            //企业ID
            if (Request.Params["Comid"] != null && YPPublic.IsNumeric(Request.Params["Comid"].ToString()))
                tmp_ComId = YPPublic.ReplaceString(Request.Params["Comid"].ToString());

            if (Request.Params["Username"] != null)
                tmp_Username = YPPublic.ReplaceString(Request.Params["Username"].ToString());

            if (Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString()))
                tmp_PrevUrl = YPPublic.ReplaceString(Request.Params["PrevUrl"].ToString());

            string tmp_VideoUrl = YPPublic.ReplaceString(txt_VideoUrl.Text.ToString());
            string tmp_PhotoUrl = YPPublic.ReplaceString(txt_PhotoUrl.Text.ToString());

            //*******************更新数据*******************
            tmp_SQLStr = "Update [bst_Company_Account] "
                + "Set VideoFlag=1,VideoUrl='" + tmp_VideoUrl  + "',VideoPhotoUrl='" + tmp_PhotoUrl  + "',"
                + "VideoDate=Getdate(),VideoDays=365 "
                + "Where Comid='" + tmp_ComId.ToString() + "' And Username='" + tmp_Username.ToString() + "'";

            DataClass.UpdateData(tmp_SQLStr);

            //*******************生成静态页面*******************
            string tmp_Url = YPCom.Build_HtmlCompany(tmp_ComId, pub_Subid);

            // The reply is a script rather than a redirect, so the alert shows before the browser
            // moves to tmp_PrevUrl.
            Response.Write("<script>alert('企业视频上传成功！');location.href='" + tmp_PrevUrl + "';</script>");
        }
        #endregion
    }
}
