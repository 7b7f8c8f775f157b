/*
 * Approves one service application by copying service terms onto a company account. On first load
 * it fills the level list from bst_Company_Service, then loads the application named by the Mid
 * query value. That application is joined with its company account and requested service, and the
 * results fill the labels, setting checkboxes and quota boxes, with today as the start date.
 * Picking another level reloads the checkboxes and quotas from that level's service row. Submit
 * validates the numbers, joins the chosen settings, reads the term for the level, updates the
 * account for Comid, sets UpFlag=1 on the application and sends the browser to PrevUrl.
 * UserLevel_Load must run before DataLoad, which selects among the list items.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices {
    public class Company_Service_Up : System.Web.UI.Page {
        protected System.Web.UI.WebControls.DropDownList ddl_UserLevel;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobNum;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_JobNum;
        protected System.Web.UI.WebControls.TextBox txt_ResumeNum;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ResumeNum;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_ResumeNum;
        protected System.Web.UI.WebControls.CheckBoxList chk_Setting;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.Label lbl_Username;
        protected System.Web.UI.WebControls.TextBox txt_JobTotal;
        protected System.Web.UI.WebControls.TextBox txt_JobNum;
        protected System.Web.UI.WebControls.TextBox txt_BeginDate;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobTotal;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_JobTotal;
        protected System.Web.UI.WebControls.TextBox txt_ResumeTotal;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ResumeTotal;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_ResumeTotal;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_UserLevel;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginDate;
        protected System.Web.UI.WebControls.TextBox txt_LogoIndexUrl;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;
        protected System.Web.UI.WebControls.Label lbl_CompanyName;

        /// <summary>
        /// Sub-site id copied from the session on each request.
        /// </summary>
        public string pub_Subid;

        Publics dsoPub = new Publics();
        Offices dsoOff = new Offices();
        Database dsoDB = new Database();
        CompanyDB dsoCom = new CompanyDB();

        
        private void Page_Load(object sender, System.EventArgs e) {
            if (Session["Subid"] == null) Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString();

            Check_Authority();
            if (!this.Page.IsPostBack) {
                UserLevel_Load();
                DataLoad();
            }
        }

        /// <summary>
        /// Redirects to the login page unless both session values exist and System_Subweb_Valid
        /// accepts them.
        /// </summary>
        private void Check_Authority() {
            if (Session["SuperName"] != null && Session["Subid"] != null) {
                string strSuperName = Session["SuperName"].ToString();
                string strSubid = Session["Subid"].ToString();
                if (!dsoOff.System_Subweb_Valid(strSuperName, strSubid)) Response.Redirect("Login.aspx");
                else {
                }
            }
            else Response.Redirect("Login.aspx");
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e) {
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
        private void InitializeComponent() {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Item text is ServiceName and item value is Levelid, in ascending Levelid order. This
        /// runs only on first load, so later postbacks depend on view state to keep the items.
        /// </summary>
        private void UserLevel_Load() {
            string strSql = "Select Levelid,ServiceName From [bst_Company_Service] Order By Levelid Asc";
            SqlDataReader dr = dsoDB.ReaderRows(strSql);
            while (dr.Read()) ddl_UserLevel.Items.Add(new ListItem(dr["ServiceName"].ToString(), dr["Levelid"].ToString()));
            dr.Close();
        }

        /// <summary>
        /// Every checkbox is cleared first, so settings from the previous level do not remain. An
        /// item is then selected if its value occurs anywhere in the Setting string; for example,
        /// Setting "2,5" selects the items valued 2 and 5. Both the totals and the remaining counts
        /// are reset to the level's quotas.
        /// </summary>
        protected void UserLevel_Changed(object sender, System.EventArgs e) {
            string strLevelid = ddl_UserLevel.SelectedValue.ToString();
            SqlDataReader dr = dsoCom.Company_Service_Read(strLevelid);
            if (dr.Read()) {
                string strSetting = dr["Setting"].ToString();
                for (int i = 0; i < chk_Setting.Items.Count; i++) {
                    chk_Setting.Items[i].Selected = false;
                    if (strSetting.IndexOf(chk_Setting.Items[i].Value.ToString()) >= 0) chk_Setting.Items[i].Selected = true;
                }
                txt_JobTotal.Text = dr["JobNum"].ToString();
                txt_ResumeTotal.Text = dr["ResumeNum"].ToString();
                txt_JobNum.Text = dr["JobNum"].ToString();
                txt_ResumeNum.Text = dr["ResumeNum"].ToString();
            }
            dr.Close();
        }

        //加载数据
        private void DataLoad() {
            // Mid falls back to "0" when it is missing or non-numeric. The form fields are only
            // filled when ReaderRow returns a reader.
            string strMid = "0";
            if (Request.Params["Mid"] != null && dsoPub.IsNumeric(Request.Params["Mid"].ToString())) strMid = dsoPub.ReplaceString(Request.Params["Mid"].ToString());
            string strSql = "Select l.Mid,l.Comid,l.Username,l.Levelid,a.CompanyName,a.LogoIndexUrl,s.Setting,s.JobNum,s.ResumeNum,s.ServiceName From [bst_Company_ServiceApply] As l Inner Join [bst_Company_Account] As a On l.Comid=a.Comid Inner Join [bst_Company_Service] As s On l.Levelid=s.Levelid Where Mid=" + strMid;
            SqlDataReader dr = dsoDB.ReaderRow(strSql);
            if (dr != null) {
                lbl_Username.Text = dr["Username"].ToString();
                lbl_CompanyName.Text = dr["CompanyName"].ToString();
                string strLevelid = dr["Levelid"].ToString();
                // When the level column is null, matching is skipped and the dropdown keeps its
                // default.
                if (strLevelid != DBNull.Value.ToString()) {
                    // SelectedValue is only set when the list contains that value, so a level
                    // missing from the list leaves the default selection.
                    for (int i = 0; i < ddl_UserLevel.Items.Count; i++) if (strLevelid == ddl_UserLevel.Items[i].Value.ToString()) ddl_UserLevel.SelectedValue = strLevelid;
                }

                string strSetting = dr["Setting"].ToString();
                // Nothing is cleared here because on first load every checkbox starts unselected.
                for (int i = 0; i < chk_Setting.Items.Count; i++) if (strSetting.IndexOf(chk_Setting.Items[i].Value.ToString()) >= 0) chk_Setting.Items[i].Selected = true;

                // Defaults to today, formatted by the server culture's short date pattern.
                txt_BeginDate.Text = System.DateTime.Now.ToShortDateString();
                txt_JobTotal.Text = dr["JobNum"].ToString();
                txt_JobNum.Text = dr["JobNum"].ToString();
                txt_ResumeTotal.Text = dr["ResumeNum"].ToString();
                txt_ResumeNum.Text = dr["ResumeNum"].ToString();
                txt_LogoIndexUrl.Text = dr["LogoIndexUrl"].ToString();
                
                dr.Close();
            }
        }

        protected void btn_Submit_Click(object sender, System.EventArgs e) {
            string strComid = "0";
            string strMid = "0";
            string strSql, strSetting = "", strPrevUrl = Request.CurrentExecutionFilePath.ToString();
            string strLevelid, strBeginDate, strJobTotal, strResumeTotal, strJobNum, strResumeNum, strLogoIndexUrl;
            // If no service row exists for the chosen level, these defaults give a three-month
            // term.
            string strTerms = "3", strTermUnit = "month";

            //参数获取
            if (Request.Params["Comid"] != null && dsoPub.IsNumeric(Request.Params["Comid"].ToString())) strComid = dsoPub.ReplaceString(Request.Params["Comid"].ToString());
            if (Request.Params["Mid"] != null && dsoPub.IsNumeric(Request.Params["Mid"].ToString())) strMid = dsoPub.ReplaceString(Request.Params["Mid"].ToString());
            if (Request.Params["PrevUrl"] != null) strPrevUrl = dsoPub.ReplaceString(Request.Params["PrevUrl"].ToString());
            // PrevUrl is kept only when it is a well-formed relative URI that does not begin with
            // "//". Otherwise the alert returns to this page.
            if (!Uri.IsWellFormedUriString(strPrevUrl, UriKind.Relative) || strPrevUrl.StartsWith("//")) strPrevUrl = Request.CurrentExecutionFilePath.ToString();

            strLevelid = dsoPub.ReplaceString(ddl_UserLevel.SelectedValue.ToString());
            strBeginDate = dsoPub.ReplaceString(txt_BeginDate.Text.ToString());
            strJobTotal = dsoPub.ReplaceString(txt_JobTotal.Text.ToString());
            strResumeTotal = dsoPub.ReplaceString(txt_ResumeTotal.Text.ToString());
            strJobNum = dsoPub.ReplaceString(txt_JobNum.Text.ToString());
            strResumeNum = dsoPub.ReplaceString(txt_ResumeNum.Text.ToString());
            strLogoIndexUrl = dsoPub.ReplaceString(txt_LogoIndexUrl.Text.ToString());

            // A single non-numeric field shows the error and stops before any update.
            if (!dsoPub.IsNumeric(strLevelid) || !dsoPub.IsNumeric(strJobTotal) || !dsoPub.IsNumeric(strResumeTotal) || !dsoPub.IsNumeric(strJobNum) || !dsoPub.IsNumeric(strResumeNum)) {
                lbl_Error.Text = "请输入有效的数字！";
                return;
            }

            // Selecting the items valued 2 and 5 builds ",2,5", and the Substring below makes
            // "2,5". With none selected the string stays empty.
            for (int i = 0; i < chk_Setting.Items.Count; i++) if (chk_Setting.Items[i].Selected) strSetting = strSetting + "," + chk_Setting.Items[i].Value.ToString();
            if (strSetting.Length > 1) strSetting = strSetting.Substring(1);

            SqlDataReader dr = dsoCom.Company_Service_Read(strLevelid);
            if (dr.Read()) {
                strTerms = dr["Terms"].ToString();
                strTermUnit = dr["TermUnit"].ToString();
            }
            dr.Close();

            // EndDate is computed in SQL by DateAdd from the level's term unit and count; for
            // example, unit month with terms 3 gives three months after BeginDate. Comid comes
            // from the query string and defaults to "0".
            strSql = "Update [bst_Company_Account] Set UserLevel=" + strLevelid + ",UserSetting='" + strSetting + "',BeginDate='" + strBeginDate + "',EndDate=DateAdd(" + strTermUnit + "," + strTerms.ToString() + ",'" + strBeginDate + "'),JobTotal=" + strJobTotal + ",ResumeTotal=" + strResumeTotal + ",JobNum=" + strJobNum + ",ResumeNum=" + strResumeNum + ",LogoIndexUrl='" + strLogoIndexUrl + "' Where Comid=" + strComid.ToString();
            dsoDB.UpdateData(strSql);

            // The application is flagged only after the account update has been issued.
            strSql = "Update [bst_Company_ServiceApply] Set UpFlag=1 Where Mid=" + strMid.ToString();
            dsoDB.UpdateData(strSql);

            // Shows a success alert, then navigates the browser to strPrevUrl.
            Response.Write("<script>alert('操作成功！');location.href='" + strPrevUrl + "';</script>");
        }

    }
}
