/*
 * Lets a logged-in company member replace the still image for the company video. Page_Load sends
 * visitors without a subsite in session to the index page. On the first request only, it checks
 * the session rights and loads the subsite title, or ends the response with the closing text when
 * the site is switched off. On submit it rechecks the session, passes the typed path through
 * chk.ReplaceString and chk.UpFileTaken, writes it to VideoPhotoUrl on the member's account row,
 * calls Build_HtmlCompany and sends the browser to Com_Video_Manage.aspx.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
/// <summary>
///  Com_Video_UpPhoto 企业视频 - 上传视频画面
/// </summary>
namespace DranoVio.c_Company
{
    public class Com_Video_UpPhoto : Page
    {
        /// <summary>
        /// pub_WebName and pub_WebDomain are set only in GetParameter_Title, which runs on the
        /// first request, so on a postback they stay null.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_Subid;
        protected Button btn_Submit;
        protected Label lbl_Error;
        protected TextBox txt_PhotoUrl;
        protected Button btn_Delete;
        protected RequiredFieldValidator rfv_PhotoUrl;
        protected CheckBox chk_PhotoKeep;
        protected System.Web.UI.HtmlControls.HtmlImage img_Photo;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
        private Publics chk = new Publics();
        private Database dbc = new Database();
        private CompanyDB com = new CompanyDB();
        private void Page_Load(object sender, System.EventArgs e)
        {
            // The one-argument Redirect ends the response by throwing ThreadAbortException, so
            // nothing later in the request runs for a visitor without a subsite.
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                // Checks run only on the first request; btn_Submit_Click repeats CheckUser for
                // postbacks.
                if (!Page.IsPostBack)
                {
                    // 检查会员是否已经登陆并有上传视频权限
                    CheckUser();
                    // 取出网站标题设置 - Subsite
                    GetParameter_Title();
                }
            }

        }
        /// <SUMMARY>
        /// 检查会员是否已登陆，权限是否足够
        /// </SUMMARY>
        private void CheckUser()
        {
            // Because Redirect ends the request, the ToString calls below never see a missing
            // session key.
            if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
            {
                //对不起，您无权进行此项操作
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string comSetting = Session["comSetting"].ToString();
            string comTerm = Session["comTerm"].ToString();
            // Access needs comSetting to contain "20" somewhere and comTerm to be anything but
            // "0". For example, "10,20" with term "1" passes, "10,21" fails, and "120" also passes
            // because IndexOf matches inside longer text.
            if (comSetting.IndexOf("20") < 0 || comTerm == "0")
            {
                //您不是高级会员或高级会员已到期！
                Response.Redirect("../c_Public/Error.aspx?Param=2920&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            }
        }
        // 取出网站标题设置 - Subsite
        private void GetParameter_Title()
        {
            Systems sys = new Systems();
            // Fields are read without calling Read, so the reader returned must already sit on a
            // row.
            SqlDataReader dr = sys.System_Parameter_Title(pub_Subid);
            if (dr != null)
            {
                // A boolean column's ToString gives "False", which is what this compares against.
                // The closing text is written as-is and Response.End stops the page.
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
                dr.Close();
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent wires Page_Load to the Load event; without it Page_Load would never
        /// run.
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

        /// <SUMMARY>
        /// 视频上传
        /// </SUMMARY>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            // 确认
            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                Response.Redirect("../c_Company/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
            CheckUser();
            string sql, htmlcompany;
            string myComid = Session["Comid"].ToString();
            string myUsername = Session["comUsername"].ToString();
            string myPhotourl = chk.ReplaceString(txt_PhotoUrl.Text.ToString());
            // UpFileTaken receives the table, column, key column, new file name and this company's
            // id. A true result shows an error and stops before anything is written.
            if (chk.UpFileTaken("bst_Company_Account", "VideoPhotoUrl", "Comid", myPhotourl, myComid))
            {
                lbl_Error.Text = "视频图片文件名无效！";
                return;
            }

            // The row must match both Comid and Username. If no row matches, nothing changes and
            // the success alert is still shown.
            sql = "Update [bst_Company_Account] Set VideoPhotoUrl=@VideoPhotoUrl Where Comid=@Comid And Username=@Username";
            SqlConnection myConnection = new SqlConnection(chk.ConnectionString);
            SqlCommand myCommand = new SqlCommand(sql, myConnection);
            // AddWithValue sends each value, Comid included, as a string, and SQL Server converts
            // it for the comparison.
            myCommand.Parameters.AddWithValue("@VideoPhotoUrl", myPhotourl.ToString());
            myCommand.Parameters.AddWithValue("@Comid", myComid.ToString());
            myCommand.Parameters.AddWithValue("@Username", myUsername.ToString());
            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
            }
            finally
            {
                // finally closes the connection even if the update throws; the exception then
                // propagates and the calls below are skipped.
                myConnection.Close();
            }
            htmlcompany = com.Build_HtmlCompany(myComid, pub_Subid);
            // The script is written ahead of the page output; it shows the alert in the browser
            // and then navigates away.
            Response.Write("<script>alert('您的企业视频录制成功！');location.href='Com_Video_Manage.aspx';</script>");
        }



    }
}
