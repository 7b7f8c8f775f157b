/*
 * Lets a signed-in person choose which of their resumes is the default. On the first request,
 * Page_Load checks the session and stops with the closure notice if the site is switched off. It
 * then lists the person's resumes in rbn_Resume, or shows pan_UnResume when there are none. On
 * submit, btn_Submit_Click clears the default flag on all of the person's resumes and sets it on
 * the chosen one. It then redirects to Prevurl when IsLocalUrl accepts it, or back to this page
 * otherwise.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.Resume
{
    /// <summary>
    /// 在线简历 - 选择简历
    /// </summary>
    public class Res_Resume_Default : Page
    {
        private Publics ss_Person = new Publics();
        private Database ss_Data = new Database();
        public string pub_WebName;	//模板上的用标题


        // 控件定义 ---------------------------------------------------------------
        protected RadioButtonList rbn_Resume;
        protected Button btn_Submit;
        /// <summary>
        /// m_Initialize shows exactly one of pan_Resume and pan_UnResume, depending on whether the
        /// person has any resume rows.
        /// </summary>
        protected Panel pan_Resume;
        protected RequiredFieldValidator rfv_Resume;
        protected Panel pan_UnResume;

        // 页面加载 ---------------------------------------------------------------
        private void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request, so on postback the radio list keeps the items
            // it already holds and they are not added a second time.
            if (!this.Page.IsPostBack)
            {
                UserLogin_Check();
                CloseWeb();

                m_Initialize();
            }
        }
        // 检查用户是否已经登录 ---------------------------------------------------
        private void UserLogin_Check()
        {
            if ((Session["Perid"] == null || Session["perUsername"] == null))
            {
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
        }
        // 关闭站点判断 -----------------------------------------------------------
        private void CloseWeb()
        {
            int pub_Site = 0;
            Systems ss_Sys = new Systems();
            // The reader for site 0 supplies WebState, CloseInfo and WebName. When WebState reads
            // "False", the closure text is written and Response.End stops the page, so WebName is
            // only taken for an open site.
            SqlDataReader p_Read = ss_Sys.System_Parameter_Title(pub_Site.ToString());
            if (p_Read != null)
            {
                if (p_Read["WebState"].ToString() == "False")
                {
                    Response.Write(p_Read["CloseInfo"].ToString());
                    p_Read.Close();
                    Response.End();
                }
                pub_WebName = p_Read["WebName"].ToString();
                p_Read.Close();
            }
        }
        // 页面初始化 -------------------------------------------------------------
        private void m_Initialize()
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string pub_Perid = Session["Perid"].ToString();

            string sqlstr = "Select Resid From [bst_Person_Resume] Where Perid=" + pub_Perid.ToString();
            // ReaderFlag only tests whether the person has any resume at all; the rows themselves
            // come from the second query.
            if (ss_Data.ReaderFlag(sqlstr) == true)
            {
                pan_Resume.Visible = true;
                pan_UnResume.Visible = false;

                sqlstr = "Select Resid,ResumeName,DefaultSign From [bst_Person_Resume] Where Perid=" + pub_Perid.ToString() + "Order By UpdateDate Desc";
                SqlDataReader reader = ss_Data.ReaderRows(sqlstr);
                // Rows arrive newest UpdateDate first, each added as name and Resid. If several
                // rows carry DefaultSign 1, each later match overwrites SelectedValue, so the
                // oldest flagged one ends up selected.
                while (reader.Read())
                {
                    rbn_Resume.Items.Add(new ListItem(reader["ResumeName"].ToString(), reader["Resid"].ToString()));
                    if (reader["DefaultSign"].ToString() == "1")
                    {
                        rbn_Resume.SelectedValue = reader["Resid"].ToString();
                    }
                }
                reader.Close();
            }
            else
            {
                pan_Resume.Visible = false;
                pan_UnResume.Visible = true;
            }
        }

        // 事件绑定 ---------------------------------------------------------------
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        // 编号只允许数字 ---------------------------------------------------------
        private string CheckId(string p_Id)
        {
            // Normalises an id to plain digits: "007" gives "7", while text, empty input or a
            // value beyond the long range gives "0".
            long p_Value;
            if (long.TryParse(p_Id, out p_Value))
            {
                return p_Value.ToString();
            }
            return "0";
        }

        // 只允许站内地址 ---------------------------------------------------------
        private bool IsLocalUrl(string p_Url)
        {
            if (string.IsNullOrEmpty(p_Url)) return false;
            if (p_Url.StartsWith("//") || p_Url.StartsWith("/\\") || p_Url.StartsWith("\\")) return false;
            return Uri.IsWellFormedUriString(p_Url, UriKind.Relative);
        }

        // 选择简历作为默认简历 ---------------------------------------------------
        protected void btn_Submit_Click(object sender, EventArgs e)		//提交按钮事件
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string pub_Perid = Session["Perid"].ToString();
            string pub_Resid;
            pub_Resid = CheckId(rbn_Resume.SelectedValue.ToString());
            string sqlstr;

            // Every flag for the person is cleared before one is set, so at most one resume stays
            // default. If no row has the chosen Resid, none stays default.
            sqlstr = "Update [bst_Person_Resume] Set DefaultSign=0 Where Perid=" + pub_Perid.ToString();
            ss_Data.UpdateData(sqlstr);

            sqlstr = "Update [bst_Person_Resume] Set DefaultSign=1 Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
            ss_Data.UpdateData(sqlstr);

            // Prevurl is followed only when IsLocalUrl accepts it; otherwise the page reloads
            // itself to show the new default.
            if (Request.Params["Prevurl"] != null && IsLocalUrl(Request.Params["Prevurl"].ToString()))
            {
                Response.Redirect(Request.Params["Prevurl"].ToString());
            }
            else
            {
                Response.Redirect(Request.CurrentExecutionFilePath.ToString());
            }
        }
    }
}
