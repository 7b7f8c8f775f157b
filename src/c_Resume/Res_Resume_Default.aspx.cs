/*
 * Lets a logged-in person choose which of their resumes is the default. The first load checks the
 * session and whether the site is open, then fills a radio list with the person's resumes and
 * preselects the one already marked. If the person has no resume, a different panel is shown
 * instead. Submitting clears the mark on all of the person's resumes, sets it on the chosen one,
 * and redirects to a local Prevurl or back to this page.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
	/// <summary>
	///Res_Resume_Default 的摘要说明
	/// </summary>
	public class Res_Resume_Default : System.Web.UI.Page
	{
        /// <summary>
        /// Filled from the site parameters in Read_Parameter_Title and public so the page markup
        /// can print it.
        /// </summary>
        public string pub_WebName;
        public string pub_Subid;

        protected RadioButtonList rbn_Resume;
        protected Button btn_Submit;
        protected Panel pan_Resume;
        protected RequiredFieldValidator rfv_Resume;
        protected Panel pan_UnResume;

        Publics mypub = new Publics();
        Database dll = new Database();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Response.Redirect ends the request by default, so the else branch runs only when a
            // Subid is present.
            if (Session["Subid"] == null)
            { Response.Redirect("../Index.aspx"); }
            else { pub_Subid = Session["Subid"].ToString(); }

            // Setup runs on the first load only; on postback the radio list keeps its items and
            // selection through view state.
            if (!Page.IsPostBack)
            {
                flash_Message();
                Read_Parameter_Title();
                User_Resume_List();
            }
        }
        //通用信息截获件
        #region 通用信息截获件
        //闪信提示信息
        private void flash_Message()
        {
            // The login page gets this page's path as Prevurl so it can send the person back here.
            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString()); }
        }
        //读取前台参数
        private void Read_Parameter_Title()
        {
            Systems mysystem = new Systems();
            SqlDataReader reader_parameter;
            reader_parameter = mysystem.System_Parameter_Title(pub_Subid);
            if (reader_parameter != null)
            {
                // A WebState of "False" marks the site as closed: CloseInfo is written, the reader
                // is closed first, and Response.End stops the rest of the page.
                if (reader_parameter["WebState"].ToString() == "False")
                {
                    Response.Write(reader_parameter["CloseInfo"].ToString());
                    reader_parameter.Close();
                    Response.End();
                }
                // Columns are read straight from the returned reader, with no Read call in this
                // method.
                pub_WebName = reader_parameter["WebName"].ToString();
                reader_parameter.Close();
            }
        }
        #endregion

        //仅保留数字编号
        private static string SafeId(string value)
        {
            long id;
            // Only non-negative whole numbers pass, in canonical form: "007" gives "7", "+5" gives
            // "5", while "-3", "abc" and null all give "0".
            if (value != null && long.TryParse(value, out id) && id >= 0)
                return id.ToString();
            return "0";
        }

        //仅允许站内相对地址
        private static bool IsLocalUrl(string url)
        {
            if (url == null) return false;
            foreach (char c in url)
                if (char.IsControl(c)) return false;
            string u = url.Trim();
            if (u.Length == 0) return false;
            // Paths starting with "//", "/\" or "\" are refused before the colon check, so a
            // leading slash pair cannot pass as a relative path.
            if (u.StartsWith("//") || u.StartsWith("/\\") || u.StartsWith("\\")) return false;
            int colon = u.IndexOf(':');
            if (colon < 0) return true;
            int stop = u.IndexOfAny(new char[] { '/', '?', '#' });
            return stop >= 0 && stop < colon;
        }

        //简历列列表
        private void User_Resume_List()
        {
            //检查闪信提示信息
            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString()); }

            string Perid = Session["Perid"].ToString();
            string strSql = "Select Resid From [bst_Person_Resume] Where Perid=" + Perid.ToString() + "";
            if (dll.ReaderFlag(strSql))
            {
                pan_Resume.Visible = true;
                pan_UnResume.Visible = false;
                //列表简历
                strSql = "Select Resid,ResumeName,DefaultSign From [bst_Person_Resume] Where Perid=" + Perid.ToString() + "Order By UpdateDate Desc";
                SqlDataReader reader = dll.ReaderRows(strSql);
                while (reader.Read())
                {
                    rbn_Resume.Items.Add(new ListItem(reader["ResumeName"].ToString(), reader["Resid"].ToString()));
                    if (reader["DefaultSign"].ToString() == "1")
                        rbn_Resume.SelectedValue = reader["Resid"].ToString();
                }
                reader.Close();
            }
            else
            {
                pan_Resume.Visible = false;
                pan_UnResume.Visible = true;
            }
        }
        /// <summary>
        /// OnInit
        /// </summary>
        protected override void OnInit(EventArgs e)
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

        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            //检查闪信提示信息
            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString()); }

            string Perid = Session["Perid"].ToString();
            // A missing or non-numeric selection becomes "0", so the second update below matches
            // only a resume with Resid 0.
            string Resid = SafeId(rbn_Resume.SelectedValue.ToString());
            string strSql;
            //初始化默认简历
            strSql = "Update [bst_Person_Resume] Set DefaultSign=0 Where Perid=" + Perid.ToString() + "";
            dll.UpdateData(strSql);
            //设置默认简历
            strSql = "Update [bst_Person_Resume] Set DefaultSign=1 Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString() + "";
            dll.UpdateData(strSql);

            // Request.Params searches the query string, form, cookies and server variables. Only a
            // value that IsLocalUrl accepts is followed; anything else reloads this page.
            if (Request.Params["Prevurl"] != null && IsLocalUrl(Request.Params["Prevurl"].ToString()))
                Response.Redirect(Request.Params["Prevurl"].ToString());
            else
                Response.Redirect(Request.CurrentExecutionFilePath.ToString());

        }

	}

}
