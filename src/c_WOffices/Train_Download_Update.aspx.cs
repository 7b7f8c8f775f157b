/*
 * Edits one download record. On the first GET, Customer_Show loads Title, Content and Filename
 * through TrainDB.Train_Download_Read using the Mid, Traid and Username query values.
 * btn_Submit_Click reads the same query values and writes the edited fields back through
 * Train_Download_Update. On success, a script alert sends the browser to PrevUrl when IsLocalUrl
 * accepts it, otherwise to this page's own path. ScriptString escapes that address for the
 * single-quoted JavaScript literal.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Train_Download_Update:System.Web.UI.Page
	{
        Publics bll = new Publics();
        Offices offs = new Offices();
        Database data = new Database();
        Systems sysdb = new Systems();
        TrainDB traindb = new TrainDB();

        #region 页面变量
        protected System.Web.UI.WebControls.TextBox txt_Title;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Title;
        protected System.Web.UI.WebControls.TextBox txt_Content;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Content;
        protected System.Web.UI.WebControls.TextBox txt_Filename;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Filename;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected HtmlInputButton btn_UpLoad;
        public string pub_Subid;       
        #endregion

        #region 页面初始化
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Session and rights are checked on every request, postbacks included.
            if (Session["Subid"] == null) Response.Redirect("Login.aspx");
            // Response.Redirect(url) ends the request, so this line runs only when Subid is
            // present.
            pub_Subid = Session["Subid"].ToString();

            Page_Check();				//检查用户权限
            if (!Page.IsPostBack)
            {
                // Fields are loaded only on the first GET; on postback, the edited values in the
                // text boxes must not be overwritten before btn_Submit_Click reads them.
                Customer_Show();            //显示待修改信息  
            }
        }

        //检查用户权限
        private void Page_Check() 
        {
            // Both session keys must be present, and only a true result from System_Subweb_Valid
            // lets the request continue.
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string strUserName = Session["SuperName"].ToString();
                string strSubid = Session["Subid"].ToString();
                if (!offs.System_Subweb_Valid(strUserName, strSubid))
                {
                    Response.Redirect("Login.aspx");
                }
                else
                {
                    return;
                } 
            }
            else 
            {
                Response.Redirect("Login.aspx");
            }
        }
        #endregion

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
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 数据库操作

        /// <summary>
        ///  信息浏览
        /// </summary>
        protected void Customer_Show() 
        {
            // Traid and Mid stay "0" unless the query value is numeric, while Username is taken
            // whenever present.
            string Mid = "0";
            string Traid = "0";
            string Username = "";
            if (Request.Params["Traid"] != null && bll.IsNumeric(Request.Params["Traid"].ToString())) Traid = bll.ReplaceString(Request.Params["Traid"].ToString());
            if (Request.Params["Mid"] != null && bll.IsNumeric(Request.Params["Mid"].ToString())) Mid = bll.ReplaceString(Request.Params["Mid"].ToString());
            if (Request.Params["Username"] != null) Username = bll.ReplaceString(Request.Params["Username"].ToString());

            SqlDataReader dr;
            dr = traindb.Train_Download_Read(Mid, Traid, Username);
            // Only the first row is used. With no row, a message is written, the reader is closed
            // and the fields stay empty.
            if (dr.Read())
            {
                txt_Title.Text = dr["Title"].ToString();
                txt_Content.Text = dr["Content"].ToString();
                txt_Filename.Text = dr["Filename"].ToString();
            }
            else
            {
                Response.Write("没有找到您指定的信息！");
                dr.Close();
                return;
            }
            dr.Close();
        }

        //保存信息
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string Mid = "0";
            string sRes;
            string Traid = "0";
            string Username = "";
            // The default return address is this page's own path, used when PrevUrl is absent or
            // rejected.
            string sPrevUrl = Request.CurrentExecutionFilePath.ToString();

            if (Request.Params["Traid"] != null && bll.IsNumeric(Request.Params["Traid"].ToString())) Traid = bll.ReplaceString(Request.Params["Traid"].ToString());
            if (Request.Params["Mid"] != null && bll.IsNumeric(Request.Params["Mid"].ToString())) Mid = bll.ReplaceString(Request.Params["Mid"].ToString());
            if (Request.Params["Username"] != null) Username = bll.ReplaceString(Request.Params["Username"].ToString());
            if (Request.Params["PrevUrl"] != null && IsLocalUrl(Request.Params["PrevUrl"].ToString())) sPrevUrl = bll.ReplaceString(Request.Params["PrevUrl"].ToString());

            string Title = bll.ReplaceString(txt_Title.Text.ToString());
            string Content = bll.ReplaceString(txt_Content.Text.ToString());
            // Filename goes through ReplaceRichString, while Title and Content go through
            // ReplaceString.
            string Filename = bll.ReplaceRichString(txt_Filename.Text.ToString());

            sRes = traindb.Train_Download_Update(Mid, Traid,Username, Title, Content, Filename);
            
            // A result of "1" means success. Any other string shows the error label and leaves the
            // form as typed.
            if (sRes == "1")
                Response.Write("<script>alert('操作成功！');location.href='" + ScriptString(sPrevUrl) + "';</script>");
            else
                lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
        }

        //仅接受本站内的相对地址
        private static bool IsLocalUrl(string url)
        {
            // Addresses starting with "//", "/\" or "\" are refused outright.
            if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\")) return false;
            int end = url.IndexOfAny(new char[] { '/', '?', '#' });
            string head = end >= 0 ? url.Substring(0, end) : url;
            return head.IndexOf(':') < 0;
        }

        //脚本字符串转义
        private static string ScriptString(string s)
        {
            // Backslashes are escaped first so the escapes added later are not doubled; "a'b"
            // becomes a\'b. < and > become \x3c and \x3e, so "</script>" in the address is not
            // read as the end of the script block. CR and LF become \r and \n so the literal stays
            // on one line.
            return s.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"")
                .Replace("<", "\\x3c").Replace(">", "\\x3e").Replace("\r", "\\r").Replace("\n", "\\n");
        }
        #endregion
    }
}
