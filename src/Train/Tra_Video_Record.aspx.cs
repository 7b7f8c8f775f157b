/*
 * Handles the video-recording step for a logged-in school account: on the first request it checks
 * the session, loads the site settings, and then either saves a finished recording or refuses to
 * record a second one. Page_Load runs check_session, then System_Parameter_Title, then
 * Result_Record, so a missing session or a closed site stops the request before any account data
 * is read. With Action=save, Result_Save copies the named .flv from the streaming server's record
 * folder into the site's upload folder and writes the file name onto the account row. Any other
 * request only checks that the account has no stored VideoUrl yet.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

namespace DranoVio.Train
{
    public partial class Tra_Video_Record : System.Web.UI.Page
    {
        #region"定义对象变量"

        DranoVio.Components.Publics bll_pub = new DranoVio.Components.Publics();
        DranoVio.Components.Database dal_pub = new DranoVio.Components.Database();
        DranoVio.Components.TrainDB dal_train = new DranoVio.Components.TrainDB();

        public String pub_WebName;
        public String pub_WebDomain;

        #endregion

        #region"页面初始化"

        /// <summary>
        /// Page_Load is attached here by hand; without this line none of the loading steps run.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //="初始化页面";
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Every step runs only on the first request, so postbacks skip the session check as
            // well.
            if (!this.Page.IsPostBack)
            {
                //==读取session权限
                check_session();
                //==读取网站参数设置
                System_Parameter_Title();
                //==取得index页面传过来的参数
                Result_Record();
            }
        }

        #endregion

        #region"读取session权限"

        private void check_session()
        {
            // Response.Redirect ends the response by default, so the reads below never meet a null
            // session value; PrevUrl carries the current path back to the login page.
            if ((Session["Traid"] == null) || (Session["traUsername"] == null) || (Session["traSetting"] == null) || (Session["traTerm"] == null)) { Response.Redirect("../Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString()); }
            String V_SysSetting = Session["traSetting"].ToString();
            String V_Term = Session["traTerm"].ToString();
            // The account needs "14" somewhere in its setting string and a term other than "0".
            // The test is a substring match, so "3,14,20" passes, while "3,4" goes to the error
            // page with Param=6914.
            if ((V_SysSetting.IndexOf("14") < 0) || (V_Term == "0")) { Response.Redirect("../Public/Error.aspx?Param=6914&PrevUrl=" + Request.CurrentExecutionFilePath.ToString()); }
        }

        #endregion

        #region"读取网站参数"

        private void System_Parameter_Title()
        {
            int V_Id = 0;

            DranoVio.Components.Systems bll_syspara = new DranoVio.Components.Systems();
            System.Data.SqlClient.SqlDataReader dr_syspara = bll_syspara.System_Parameter_Title(V_Id.ToString());

            if (dr_syspara != null)
            {
                // When the site is switched off, the closing message is written, the reader is
                // closed and Response.End stops the page, so no later step runs.
                if (dr_syspara["WebState"].ToString() == "False") { Response.Write(dr_syspara["CloseInfo"].ToString()); dr_syspara.Close(); Response.End(); }
                pub_WebName = dr_syspara["WebName"].ToString();
                pub_WebDomain = dr_syspara["WebDomain"].ToString();
                dr_syspara.Close();
            }
        }

        #endregion

        #region"录制视频"

        private void Result_Record()
        {
            //==定义
            string V_Sql;
            string action = "";
            string VideoUrl = "";

            // The login check is repeated for the two values this method reads straight from the
            // session.
            if ((Session["Traid"] == null) || (Session["traUsername"] == null)) { Response.Redirect("../Train/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString()); }
            string V_Traid = Session["Traid"].ToString();
            string V_Username = Session["traUsername"].ToString();

            // Request.Params merges query string, form, cookies and server variables, so Action
            // and Flvname can arrive by GET or POST.
            if (Request.Params["Action"] != null) { action = Request.Params["Action"].ToString(); }
            if (Request.Params["Flvname"] != null) { VideoUrl = Request.Params["Flvname"].ToString(); }

            if (action == "save")
            {
                Result_Save(V_Traid, V_Username, VideoUrl);
            }
            else
            {
                //==检查该用户是否已录制视频
                V_Sql = "Select VideoUrl From [bst_Train_Account] Where Traid=" + V_Traid + " And Username='" + V_Username.Replace("'", "''") + "'";
                System.Data.SqlClient.SqlDataReader dr_account;
                dr_account = dal_pub.ReaderRow(V_Sql);
                // An account with no row, or with an empty VideoUrl, leaves VideoUrl as "", and
                // the page then renders normally.
                if (dr_account != null) { VideoUrl = dr_account["VideoUrl"].ToString(); }
                dr_account.Close();
                //==判断
                if (VideoUrl != "")
                {
                    //==已录制视频
                    Response.Write("<script>alert('请先删除您的视频再重新录制！');history.back(-1);</script>");
                }
            }
        }

        #endregion

        #region"保存录制的视频"

        private void Result_Save(string p_Traid, string p_Username, string p_FileName)
        {
            //==定义
            string V_Sql;
            string FilePath = "";
            // The incoming name has no extension, so ".flv" is added before any check or lookup:
            // "abc" becomes "abc.flv".
            p_FileName += ".flv";

            // The invalid file-name characters include the directory separators, so a name that
            // passes stays a single file inside both the source and the target folder.
            if (p_FileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                //==录制视频失败
                Response.Write("<script>alert('您的视频没有录制成功，请联系网站客服人员！');history.back(-1);</script>");
                return;
            }

            //==移动视频文件
            V_Sql = "Select VideoRecordPath From [bst_System_Parameter] Where Subid=0";
            System.Data.SqlClient.SqlDataReader dr_syspara;
            dr_syspara = dal_pub.ReaderRow(V_Sql);
            if (dr_syspara != null)
            {
                // VideoRecordPath is joined without adding a separator, so it must end with one:
                // "D:\Rec\" and "abc.flv" give "D:\Rec\streams\_definst_\abc.flv". If no parameter
                // row comes back, FilePath stays "" and the existence check below reports failure.
                FilePath = dr_syspara["VideoRecordPath"].ToString() + "streams\\_definst_\\" + p_FileName;
            }
            dr_syspara.Close();
            string FilePathNew = Server.MapPath("../UploadFiles/Train/VideoFile/" + p_FileName);

            if (!File.Exists(FilePath))
            {
                //==录制视频失败
                Response.Write("<script>alert('您的视频没有录制成功，请联系网站客服人员！');history.back(-1);</script>");
            }
            else
            {
                // Overwrite is false, so a file of the same name already in the upload folder
                // makes File.Copy throw an IOException, and the account row is then not updated.
                File.Copy(FilePath, FilePathNew, false);
                // The account is marked only after the copy succeeds: VideoFlag is reset to 0,
                // VideoDate is set to now, VideoDays to 365, and VideoUrl to the name with its
                // ".flv" suffix, which is the value Result_Record later reads.
                V_Sql = "Update [bst_Train_Account] Set VideoFlag=0,VideoDate=Getdate(),VideoDays=365,VideoUrl='" + p_FileName.Replace("'", "''") + "' Where Traid=" + p_Traid + " And Username='" + p_Username.Replace("'", "''") + "'";
                dal_pub.UpdateData(V_Sql);

                //==录制成功
                Response.Write("<script>alert('您的视频已经录制成功，进入下一步...');location.href='Tra_Video_UpPhoto.aspx';</script>");
            }
        }

         #endregion

    }
}
