/*
 * Lets a logged-in trainee save a video photo path to their own account row. Page_Load runs the
 * session permission check and loads the site parameters, but only on first load. The submit
 * handler then checks the session again, cleans the entered path and runs UpFileTaken. If that
 * check passes, it updates the account row and sends the browser to the video management page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.Train
{
    public partial class Tra_Video_UpPhoto : System.Web.UI.Page
    {
        #region"定义对象变量"

        /// <summary>
        /// Helpers created for each request: bll_pub cleans input and runs the file check, and
        /// dal_pub runs the update.
        /// </summary>
        DranoVio.Components.Publics bll_pub = new DranoVio.Components.Publics();
        DranoVio.Components.Database dal_pub = new DranoVio.Components.Database();
        DranoVio.Components.TrainDB dal_train = new DranoVio.Components.TrainDB();

        /// <summary>
        /// Filled from the site parameter row on first load for the markup to show. They stay null
        /// on postbacks and when no row comes back.
        /// </summary>
        public String pub_WebName;
        public String pub_WebDomain;

        #endregion

        #region"页面初始化"

        protected override void OnInit(EventArgs e)
        {
            //="初始化页面";
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Session and site checks run only on the first GET, so the submit handler repeats the
            // session check itself.
            if (!this.Page.IsPostBack)
            {
                //==读取session权限
                check_session();
                //==读取网站参数设置
                System_Parameter_Title();
            }
        }

        #endregion

        #region"读取session权限"

        private void check_session()
        {
            // Response.Redirect ends the response, so the session reads below run only when all
            // four values exist.
            if ((Session["Traid"] == null) || (Session["traUsername"] == null) || (Session["traSetting"] == null) || (Session["traTerm"] == null)) { Response.Redirect("../Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString()); }
            string V_SysSetting = Session["traSetting"].ToString();
            string V_Term = Session["traTerm"].ToString();
            // The setting string passes when it holds "14" anywhere in it, as in "3,14,20". A term
            // of "0" is refused even with that permission.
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
                // A WebState of "False" means the site is closed. The closing text is written, the
                // reader is closed and Response.End stops the page before the name fields are set.
                if (dr_syspara["WebState"].ToString() == "False") { Response.Write(dr_syspara["CloseInfo"].ToString()); dr_syspara.Close(); Response.End(); }
                pub_WebName = dr_syspara["WebName"].ToString();
                pub_WebDomain = dr_syspara["WebDomain"].ToString();
                dr_syspara.Close();
            }
        }

        #endregion

        #region"写照片"

        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            //==取得值
            if ((Session["Traid"] == null) || (Session["traUsername"] == null)) { Response.Redirect("../Train/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString()); }
            // Page_Load skips its checks on postback, so the click repeats the full permission
            // check before anything is written.
            check_session();
            //==定义
            string V_Sql;

            //==定义
            string V_Traid = Session["Traid"].ToString();
            string V_Username = Session["traUsername"].ToString();
            // The entered path goes through ReplaceString before it is checked and placed in the
            // SQL text.
            string p_PhotoUrl = bll_pub.ReplaceString(txt_PhotoUrl.Text.ToString());
            // A true result stops the save and shows the error label, and no update runs.
            if (bll_pub.UpFileTaken("bst_Train_Account", "VideoPhotoUrl", "Traid", p_PhotoUrl, V_Traid))
            {
                lbl_Error.Text = "视频图片文件名无效！";
                return;
            }

            // Only the row matching both the session's Traid and its username is changed.
            V_Sql = "Update [bst_Train_Account] Set VideoPhotoUrl='" + p_PhotoUrl.ToString() + "' Where Traid='" + V_Traid.ToString() + "' And Username='" + V_Username.ToString() + "'";
            dal_pub.UpdateData(V_Sql);

            // After saving, a script alert confirms the recording and the browser is sent to the
            // video management page.
            Response.Write("<script>alert('您的视频录制成功！');location.href='Tra_Video_Manage.aspx';</script>");
        }

        #endregion
    }
}
