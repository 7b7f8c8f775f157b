/*
 * Admin page for one campus service-upgrade request, identified by Mid. It shows the requesting
 * user and school and preselects the requested service level and its settings. On submit it writes
 * the chosen level, settings, start date, computed end date and student count to the account, then
 * marks the request as handled. Access is checked by Validate_Admin_Valid with permission code
 * 0406. On first load r_Level_Init must run before r_Service_Read, because r_Service_Read picks
 * the requested level from the dropdown items that r_Level_Init adds. UserLevel_Changed refills
 * the settings and student count from the chosen level.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

/// <summary>
/// 页面:院校增值服务处理(Campus_Service_Up) 代码类
/// </summary>

namespace DranoVio.WebOffices
{
    public class Campus_Service_Up : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DropDownList ddl_UserLevel;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_StudentNum;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_StudentNum;
        protected System.Web.UI.WebControls.CheckBoxList chk_Setting;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.Label lbl_Username;
        protected System.Web.UI.WebControls.TextBox txt_StudentNum;
        protected System.Web.UI.WebControls.TextBox txt_BeginDate;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_UserLevel;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginDate;
        protected System.Web.UI.WebControls.Label lbl_SchoolName;

        Publics M_Pub = new DranoVio.Components.Publics();
        Offices M_Ofc = new  DranoVio.Components.Offices();
        Database M_Da = new  DranoVio.Components.Database();
        CampusDB M_Cam = new  DranoVio.Components.CampusDB();
        /// <summary>
        /// 权限及初始化页面
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // This runs on every request, before any other work. A refusing redirect ends the
            // request, so neither initialization nor a button handler runs.
            Validate_Admin_Valid();
            if (!this.Page.IsPostBack)
            {
                r_Level_Init();
                r_Service_Read();
            }
        }
        /// <summary>
        /// 验证管理权限
        /// </summary>
        private void Validate_Admin_Valid()
        {
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string S_Name = Session["SuperName"].ToString();
                string S_Code = Session["SuperCode"].ToString();
                string S_Set = Session["SuperSet"].ToString();
                if (M_Ofc.Security_Manage_Valid(S_Name, S_Code) == true)
                {
                    // Credentials that pass but lack the substring 0406 send the user to the error
                    // page with Param=9001.
                    if (S_Set.IndexOf("0406") < 0)
                        Response.Redirect("Error.aspx?Param=9001");                    
                }
                else
                {                    
                    Session.Abandon();
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Session.Abandon();
                Response.Redirect("Login.aspx");
            }
        }
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        /// <summary>
        /// 读取服务级别信息
        /// </summary>
        private void r_Level_Init()
        {
            // Items are added in ascending Levelid order, with the service name as text and the
            // Levelid as value. The later SelectedValue lookups rely on this.
            string S_Sql = "Select Levelid,ServiceName From [bst_Campus_Service] Order By Levelid Asc";
            SqlDataReader DR = M_Da.ReaderRows(S_Sql);
            while (DR.Read())
            {
                ddl_UserLevel.Items.Add(new ListItem(DR["ServiceName"].ToString(), DR["Levelid"].ToString()));
            }
            DR.Close();
        }
        /// <summary>
        /// 读取会员级别信息
        /// </summary>
        protected void UserLevel_Changed(System.Object sender, System.EventArgs e)
        {
            string S_UserLevel = ddl_UserLevel.SelectedValue.ToString();
            SqlDataReader DR = M_Cam.Campus_Service_Read( S_UserLevel );
            // If the level has no service row, the current checkboxes and student count are left
            // unchanged.
            if (DR.Read())
            {
                string S_Setting = DR["Setting"].ToString();
                for (int i = 0; i < chk_Setting.Items.Count; i++)
                {
                    // Each item is cleared before it is tested, so settings from the previous
                    // level do not carry over. Matching is by substring, not by whole entry: a
                    // Setting of "a,b" checks the items valued "a" and "b".
                    chk_Setting.Items[i].Selected = false;
                    if (S_Setting.IndexOf(chk_Setting.Items[i].Value.ToString()) >= 0)
                        chk_Setting.Items[i].Selected = true;
                }
                // The student count typed so far is replaced by the level's StudentNum.
                txt_StudentNum.Text = DR["StudentNum"].ToString();
            }
            DR.Close();
        }
        /// <summary>
        /// 读取升级请求数据
        /// </summary>
        private void r_Service_Read()
        {
            // Mid falls back to "0" when it is absent or not numeric.
            string S_Mid = "0";
            if (Request.Params["Mid"] != null && M_Pub.IsNumeric(Request.Params["Mid"].ToString()))
                S_Mid = M_Pub.ReplaceString(Request.Params["Mid"].ToString());
            // The request is joined to its account, for the school name, and to the requested
            // service level, for the default settings and student count. Because the joins are
            // inner joins, a request whose account or level row is missing returns no row.
            string S_Sql = "Select l.Mid,l.Camid,l.Username,l.Levelid,a.SchoolName,s.Setting,s.StudentNum" +
                " From [bst_Campus_ServiceApply] As l Inner Join [bst_Campus_Account] As a On l.Camid=a.Camid" +
                " Inner Join [bst_Campus_Service] As s On l.Levelid=s.Levelid" +
                " Where Mid=" + S_Mid;
            // The result is checked for null and read without calling Read, so ReaderRow is used
            // as returning a reader already on one row, or null when there is none.
            SqlDataReader DR = M_Da.ReaderRow(S_Sql);
            if (DR != null)
            {
                lbl_Username.Text = DR["Username"].ToString();
                lbl_SchoolName.Text = DR["SchoolName"].ToString();
                string S_Levelid = DR["Levelid"].ToString();
                // DBNull's string form is an empty string, so an empty Levelid skips the
                // selection.
                if (S_Levelid != System.DBNull.Value.ToString())
                {
                    // SelectedValue is set only when some item has that value, because setting it
                    // to a value not in the list throws.
                    for (int i = 0; i < ddl_UserLevel.Items.Count; i++)
                        if (S_Levelid == ddl_UserLevel.Items[i].Value.ToString())
                            ddl_UserLevel.SelectedValue = S_Levelid;
                }
                string S_Setting = DR["Setting"].ToString();
                // Here items are only ever checked, never cleared, unlike in UserLevel_Changed.
                for (int i = 0; i < chk_Setting.Items.Count; i++)
                {
                    if (S_Setting.IndexOf(chk_Setting.Items[i].Value.ToString()) >= 0)
                        chk_Setting.Items[i].Selected = true;
                }
                // The start date defaults to today in the server culture's short date format.
                txt_BeginDate.Text = System.DateTime.Now.ToShortDateString();
                txt_StudentNum.Text = DR["StudentNum"].ToString();
                DR.Close();
            }
        }
        /// <summary>
        /// 处理会员升级请求
        /// </summary>
        protected void btn_Submit_Click(System.Object sender, System.EventArgs e)
        {
            string S_Camid = "0";
            string S_Mid = "0";
            string S_Sql;
            string S_PrevUrl = Request.CurrentExecutionFilePath.ToString();
            string S_UserLevel, S_UserSetting, S_BeginDate, S_StudentNum;
            // These defaults of 3 and month are used when the chosen level has no service row.
            string S_Terms = "3";
            string S_TermUnit = "month";
            if (Request.Params["Camid"] != null && M_Pub.IsNumeric(Request.Params["Camid"].ToString()))
                S_Camid = M_Pub.ReplaceString(Request.Params["Camid"].ToString());
            if (Request.Params["Mid"] != null && M_Pub.IsNumeric(Request.Params["Mid"].ToString()))
                S_Mid = M_Pub.ReplaceString(Request.Params["Mid"].ToString());
            // PrevUrl is used only if IsPlainLocalUrl accepts it. Otherwise the redirect goes to
            // this page's own path.
            if (Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString()))
                S_PrevUrl = M_Pub.ReplaceString(Request.Params["PrevUrl"].ToString());
            S_UserLevel = M_Pub.ReplaceString(ddl_UserLevel.SelectedValue.ToString());
            S_BeginDate = M_Pub.ReplaceString(txt_BeginDate.Text.ToString());
            S_StudentNum = M_Pub.ReplaceString(txt_StudentNum.Text.ToString());
            DateTime S_Date;
            // A start date that cannot be parsed is replaced by today's short date. A date that
            // parses is kept as the typed text, not reformatted.
            if (!DateTime.TryParse(S_BeginDate, out S_Date))
                S_BeginDate = System.DateTime.Now.ToShortDateString();
            int S_Num;
            // The student count is reduced to a plain integer string: "040" becomes "40" and "abc"
            // becomes "0".
            if (!int.TryParse(S_StudentNum, out S_Num))
                S_StudentNum = "0";
            else
                S_StudentNum = S_Num.ToString();
            int S_Level;
            // A level that is not an integer becomes "0" before it goes into the unquoted
            // UserLevel value.
            S_UserLevel = int.TryParse(S_UserLevel.Trim(), out S_Level) ? S_Level.ToString() : "0";
            // Single quotes are doubled because the start date goes inside a quoted SQL literal.
            S_BeginDate = S_BeginDate.Replace("'", "''");
            S_UserSetting = "";
            // The checked values are joined with commas, for example items a and c give ",a,c",
            // and the leading comma is removed to leave "a,c".
            for (int i = 0; i < chk_Setting.Items.Count; i++)
                if (chk_Setting.Items[i].Selected)
                    S_UserSetting += "," + chk_Setting.Items[i].Value.ToString();
            if (S_UserSetting.Length > 1)
                S_UserSetting = S_UserSetting.Substring(1);
            S_UserSetting = S_UserSetting.Replace("'", "''");
            // The term length and unit come from the chosen level's service row.
            SqlDataReader DR = M_Cam.Campus_Service_Read( S_UserLevel );
            if (DR.Read())
            {
                S_Terms = DR["Terms"].ToString();
                S_TermUnit = DR["TermUnit"].ToString();
            }
            DR.Close();
            // EndDate is computed by SQL DateAdd, with TermUnit as the unquoted datepart and Terms
            // as the count from BeginDate. With month and 3, EndDate falls three months after
            // BeginDate.
            S_Sql = "Update [bst_Campus_Account] Set UserLevel="+S_UserLevel+",UserSetting='"+S_UserSetting+"',BeginDate='"+S_BeginDate+"',EndDate=DateAdd("+S_TermUnit+","+S_Terms.ToString()+",'"+S_BeginDate+"'),StudentNum="+S_StudentNum+" Where Camid="+S_Camid.ToString();
            M_Da.UpdateData(S_Sql);
            //设置操作
            S_Sql = "Update [bst_Campus_ServiceApply] Set UpFlag=1 Where Mid=" + S_Mid.ToString();
            // The request is flagged UpFlag=1 only after the account update call has returned.
            M_Da.UpdateData(S_Sql);
            // The already-checked PrevUrl is placed inside the single-quoted script that runs
            // after the success alert.
            Response.Write("<script>alert('操作成功！');location.href='" + S_PrevUrl + "';</script>");
        }
    }
}
