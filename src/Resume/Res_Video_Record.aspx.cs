/*
 * Serves the video-résumé recording page to a logged-in person, using the Perid and perUsername
 * session values to pick their row in every query. On a first request it sends a visitor with no
 * session to the login page, and writes the closed message and stops if the site is marked closed.
 * With Action=save it copies the recorded FLV named by Flvname from the configured recording
 * folder into the upload folder and points the person's VideoUrl at it. Any other request only
 * checks whether a video is already stored, and sends the user back if one is.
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
    /// Res_Video_Record 的摘要说明。
    /// </summary>
    public class Res_Video_Record : System.Web.UI.Page
    {
        /// <summary>
        /// Set by getWebinfo from the site parameter row, and stays null when no row comes back.
        /// </summary>
        public string pub_WebName;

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
        Database DBO = new DranoVio.Components.Database();
        private void Page_Load(object sender, System.EventArgs e)
        {
            // A postback runs none of the checks or the save, so all the work happens on the first
            // request.
            if (!Page.IsPostBack)
            {
                // Limite runs first because Response.Redirect ends the response, so a visitor
                // without a session never reaches the site check or the save.
                Limite();
                getWebinfo();
                Get_PageLoad();

            }
        }
        /// <summary>
        /// 权限
        /// </summary>
        private void Limite()
        {
            // Missing either session key is enough to redirect, and this page's path is passed as
            // Prevurl.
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
                // The column is compared as text, so only the exact string "False" counts as
                // closed; the reader is closed before Response.End because End stops the page.
                if (dr["WebState"].ToString() == "False")//判断网站是否关闭
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                // Reached only when the site is open.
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
            string mySqlString,Perid,Username;
            string Action = "";
            string Flvname = "";
            string VideoState = "";
            // This repeats the Limite guard, and since Redirect ends the response, the ToString
            // calls below never see a null session value.
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            //获取会员身份证
            Perid = Session["Perid"].ToString();
            Username = Session["perUsername"].ToString();
            //获取
            if (Request.Params["Action"] != null)
                Action = Request.Params["Action"].ToString();
            if (Request.Params["Flvname"] != null)
                Flvname = Request.Params["Flvname"].ToString();

            // Only the exact, case-sensitive value "save" stores a recording; a missing or other
            // value falls through to the existing-video check.
            if (Action == "save")
            {//录制保存
                upLoad(Perid, Username, Flvname);
            }
            else
            {//检测
                // Single quotes in the user name are doubled so it stays inside the SQL string
                // literal.
                mySqlString = "Select VideoUrl From [bst_Person_Basic] Where Perid=" + Perid + " And Username='" + Username.Replace("'", "''") + "'";
                SqlDataReader dr = DBO.ReaderRow(mySqlString);
                if (dr != null)
                {
                    VideoState = dr["VideoUrl"].ToString();
                    dr.Close();
                }
                // With no matching row or an empty VideoUrl, the page renders normally; otherwise
                // the alert script is written and the browser goes back.
                if (VideoState != "")
                {
                    Response.Write("<script>alert('请先删除您的视频简历再重新录制！');history.back(-1);</script>");
                }
            }
        }
        /// <summary>
        /// 录像保存
        /// </summary>
        /// <param name="Perid"></param>
        /// <param name="Username"></param>
        /// <param name="Flvname"></param>
        private void upLoad(string Perid, string Username, string Flvname)
        {
            #region 录像保存
            string mySqlString,readSQL;
            string readPath = "";
            // For example, Flvname "abc" becomes "abc.flv", and a missing Flvname becomes just
            // ".flv".
            Flvname += ".flv";
            //录像文件名只能是单个文件名
            if (Flvname.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                // Path separators count as invalid file-name characters, so a name such as "../x"
                // is refused here before any path is built.
                Response.Write("<script>alert('您的视频简历没有录制成功，请联系网站客服人员！');history.back(-1);</script>");
                return;
            }
            //获取录像在服务器生成的路径
            readSQL = "Select VideoRecordPath From [bst_System_Parameter] Where Subid=0";
            SqlDataReader dr = DBO.ReaderRow(readSQL);
            if (dr != null)
                readPath = dr["VideoRecordPath"].ToString() + @"streams\_definst_\" + Flvname;
            if (dr != null) dr.Close();
            //转移录制视频到UpLoadFiles/Person/VideoFile存放
            string savePath = Server.MapPath("../UploadFiles/Person/VideoFile/" + Flvname);

            // If no parameter row was read, readPath stays "", File.Exists returns false, and the
            // failure alert is shown.
            if (!File.Exists(readPath))
            {
                Response.Write("<script>alert('您的视频简历没有录制成功，请联系网站客服人员！');history.back(-1);</script>");
            }
            else
            {
                // With overwrite set to false, an existing file of the same name in the upload
                // folder makes File.Copy throw, so the database update below does not run.
                File.Copy(readPath, savePath, false);

                // VideoFlag is reset to 0 and the video dated now with a 365-day span; VideoUrl
                // stores only the file name, not a path.
                mySqlString = "Update [bst_Person_Basic] Set VideoFlag=0,VideoDate=getdate(),VideoDays=365,VideoUrl='" + Flvname.Replace("'", "''") + "' Where Perid=" + Perid + " And Username='" + Username + "'";
                DBO.UpdateData(mySqlString);
                // Success moves the browser to the photo step through script rather than a server
                // redirect.
                Response.Write("<script>alert('您的视频简历已经录制成功，进入下一步...');location.href='Res_Video_UpPhoto.aspx';</script>");
            }
            #endregion
        }
        #endregion
    }
}
