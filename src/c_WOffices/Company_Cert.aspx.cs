/*
 * Shows one company account's name, certificate sign and uploaded certificate image, chosen by the
 * numeric Comid query parameter, and saves a newly chosen sign. Page_Load repeats the session
 * checks on every request and calls boj_Read only on the first GET, so on submit the dropdown
 * keeps the user's choice. bnt_Submit_Click writes the selected value to CertSign and then uses a
 * script alert to send the browser on. It goes to PrevUrl when IsLocalUrl accepts it, and to this
 * page's path otherwise.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace DranoVio.c_WOffices
{
    #region 认证中心
    public class Company_Cert : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lbl_CompanyName;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.HtmlControls.HtmlImage img_Cert;
        protected System.Web.UI.WebControls.DropDownList ddl_CertSign;
        /// <summary>
        /// Filled from Session["Subid"] in Page_Load; boj_Read and the submit handler here do not
        /// read it.
        /// </summary>
        public string pub_Subid;
        #region  自定义类开始
        DranoVio.Components.Publics bfun = new DranoVio.Components.Publics();
        DranoVio.Components.Offices bll = new DranoVio.Components.Offices();
        DranoVio.Components.Database dal = new DranoVio.Components.Database();
        #endregion
		
        //***************
        // 类初始化
        //**************//
        void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the request, so the ToString below only runs when Subid
            // exists.
            if (Session["Subid"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            pub_Subid = Session["Subid"].ToString();

            boj_Load();
            // Reading only on the first GET keeps the user's dropdown choice intact when the
            // submit postback arrives.
            if (!this.Page.IsPostBack) //加载页面
            {
                boj_Read();
            }
        }
        //*********************
        //加载后事件及权限判断
        //********************//
        void boj_Load()
        {
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string sSuperName = Session["SuperName"].ToString();
                string iSubid = Session["Subid"].ToString();
                if (!bll.System_Subweb_Valid(sSuperName, iSubid))
                {
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
		
        //************	
        // 类间事件变量定义
        //***********//
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        #region Web Form Designer generated code
        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);
        }
        #endregion

        //********************//
        //内部自定义 函数   
        //******************//
        #region 本页自定义函数
        #region 读取
        public void boj_Read()
        {
            string sql;
            // A missing or non-numeric Comid leaves "0", so the query then looks for Comid 0.
            string Comid = "0";
            if (Request.Params["Comid"] != null)
            {
                if (bfun.IsNumeric(Request.Params["Comid"].ToString()))
                {
                    Comid = bfun.ReplaceString(Request.Params["Comid"].ToString());
                }
            }
            //检查该账户企业是否存在
            sql = "Select CompanyName,CertUrl,CertSign From [bst_Company_Account] Where Comid=" + Comid.ToString();
            System.Data.SqlClient.SqlDataReader dr;
            dr = dal.ReaderRow(sql);
            // A null reader means no row was found; the message is written and Response.End stops
            // the page there.
            if (dr != null)
            {
                lbl_CompanyName.Text = dr["CompanyName"].ToString();
                ddl_CertSign.SelectedValue = dr["CertSign"].ToString();
                // The image source is set only when CertUrl has a value, as a file name under
                // ../UploadFiles/Company/CertFile/.
                if (dr["CertUrl"].ToString().Length > 0)
                    img_Cert.Src = "../UploadFiles/Company/CertFile/" + dr["CertUrl"].ToString();
                dr.Close();
            }
            else
            {
                Response.Write("没有找到该企业！");
                Response.End();
            }
        }
        #endregion
        #endregion
        //**********************
        // 提交
        //*********************//
        protected void bnt_Submit_Click(object sender, EventArgs e)
        {
            string sql;
            string prevUrl = Request.CurrentExecutionFilePath.ToString();
            string Comid = "0";
            // PrevUrl is used only when IsLocalUrl accepts it; otherwise the alert returns to this
            // page's own path.
            if (Request.Params["PrevUrl"] != null && IsLocalUrl(Request.Params["PrevUrl"].ToString()))
            {
                prevUrl = Request.Params["PrevUrl"].ToString();
            }
            if (Request.Params["Comid"] != null)
            {
                if (bfun.IsNumeric(Request.Params["Comid"].ToString()))
                {
                    Comid = bfun.ReplaceString(Request.Params["Comid"].ToString());
                }
            }

            string CertSign = ddl_CertSign.SelectedValue.ToString();
            // A non-numeric selection writes nothing, yet the success alert below is still sent.
            if (bfun.IsNumeric(CertSign))
            {
                sql = "Update [bst_Company_Account] Set CertSign=" + CertSign + " Where Comid=" + Comid.ToString();
                dal.UpdateData(sql);
            }
            // JavaScriptStringEncode escapes the address so it stays inside the single-quoted
            // script string.
            Response.Write("<script>alert('操作成功！');location.href='" + HttpUtility.JavaScriptStringEncode(prevUrl) + "';</script>");
        }

        private static bool IsLocalUrl(string url)
        {
            if (string.IsNullOrEmpty(url) || url.StartsWith("//") || url.StartsWith("/\\") || url.IndexOf(':') >= 0 && url.IndexOf(':') < url.IndexOfAny(new char[] { '/', '?', '#' }) + (url.IndexOfAny(new char[] { '/', '?', '#' }) < 0 ? url.Length + 1 : 0))
            {
                return false;
            }
            // Whatever remains must also be a well-formed relative URI to be accepted.
            return Uri.IsWellFormedUriString(url, UriKind.Relative);
        }
    }
    #endregion
}
