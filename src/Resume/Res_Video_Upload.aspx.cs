/*
 * Records a newly uploaded video resume and its cover image for the signed-in member. On the first
 * request it checks the session and site state, then Get_PageLoad reads VideoUrl. If a video is
 * already stored, it writes a script that sends the browser back, so the old video must be deleted
 * on Res_Video_Resume.aspx first. On submit, both file names are checked with UpFileTaken and
 * written with VideoFlag 0, the database's current time and a 365-day span. Res_Video_Resume.aspx
 * later reads these to show the review state and end date.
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

namespace DranoVio.Resume
{
    /// <summary>
    /// Res_Video_Upload 的摘要说明。
    /// </summary>
    public class Res_Video_Upload : System.Web.UI.Page
    {
        /// <summary>
        /// Set by getWebinfo from the site parameter row on the first request.
        /// </summary>
        public string pub_WebName;
        protected System.Web.UI.WebControls.TextBox txt_VideoUrl;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_VideoUrl;
        protected System.Web.UI.WebControls.TextBox txt_PhotoUrl;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_PhotoUrl;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;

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
            // Only the first request runs these checks; btn_Submit_Click does its own session
            // check.
            if (!Page.IsPostBack)
            {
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
                // Closing the reader before Response.End matters because Response.End stops the
                // request before the close further down.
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
            // VideoUrl starts empty, so a missing row counts as no stored video.
            string mySqlString, Perid, Username, VideoUrl = "";
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            //获取会员身份证
            Perid = Session["Perid"].ToString();
            Username = Session["perUsername"].ToString();
            //检测
            mySqlString = "Select VideoUrl From [bst_Person_Basic] Where Perid=" + Perid + " And Username='" + Username + "'";
            SqlDataReader dr = DBO.ReaderRow(mySqlString);
            if (dr != null)
            {
                VideoUrl = dr["VideoUrl"].ToString();
            }
            dr.Close();
            // A stored name produces an alert and a history step back; the rest of the page still
            // renders after the script.
            if (VideoUrl != "")
            {
                Response.Write("<script>alert('请先删除您的视频简历再重新上传！');history.back(-1);</script>");
            }
        }
        /// <summary>
        /// 上传视频简历
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            #region 保存简历信息
            string mySqlString;
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string Perid = Session["Perid"].ToString();//获得会员身份证
            string Username = Session["perUsername"].ToString();
            string VideoUrl = DEbO.ReplaceString(this.txt_VideoUrl.Text.ToString());
            string PhotoUrl = DEbO.ReplaceString(this.txt_PhotoUrl.Text.ToString());
            // If either name fails UpFileTaken, the save stops with one message in lbl_Error and
            // the row is left as it was.
            if (DEbO.UpFileTaken("bst_Person_Basic", "VideoUrl", "Perid", VideoUrl, Perid) || DEbO.UpFileTaken("bst_Person_Basic", "VideoPhotoUrl", "Perid", PhotoUrl, Perid))
            {
                lbl_Error.Text = "视频文件名无效！";
                return;
            }
            //更新会员视频简历
            mySqlString = "Update [bst_Person_Basic] Set VideoFlag=0,VideoUrl='" + VideoUrl + "',VideoPhotoUrl='" + PhotoUrl + "',VideoDate=Getdate(),VideoDays=365 Where Perid='" + Perid.ToString() + "' And Username='" + Username.ToString() + "'";
            DBO.UpdateData(mySqlString);

            // Success is reported by a script alert whose location change loads the resume page.
            Response.Write("<script>alert('您的视频简历上传成功！');location.href='Res_Video_Resume.aspx';</script>");
            #endregion
        }
        #endregion
    }
}
