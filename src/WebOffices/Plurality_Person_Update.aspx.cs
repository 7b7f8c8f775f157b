/*
 * Edits one person's part-time job posting for an administrator whose permission string contains
 * 0900. On a first request Page_Load fills the area and job-type lists and attaches client scripts
 * to the area and city lists. Person_Read then loads the posting named by the Pluid, Perid and
 * Username query values into the form. A request that carries a provinceid instead gets a
 * plain-text city list from WorkPlaceCity and stops there. btn_Submit_Click reads the form, stores
 * area and city as one area-city string, saves it through PluralityDB and sends the browser to
 * PrevUrl when IsWebUrl accepts it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
    /// <summary>
    /// Plurality_Person_Update 类
    /// </summary>
    public class Plurality_Person_Update : System.Web.UI.Page
    {
        #region 页面列表
        protected System.Web.UI.WebControls.TextBox txt_JobName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobName;
        protected System.Web.UI.WebControls.DropDownList ddl_JobType;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobType;
        protected System.Web.UI.WebControls.RadioButtonList rbn_JobProperty;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
        protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceArea;
        protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceCity;
        protected System.Web.UI.WebControls.DropDownList ddl_ValidityDays;
        protected System.Web.UI.WebControls.TextBox txt_Treatment;
        protected System.Web.UI.WebControls.TextBox txt_MyDesc;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_MyDesc;
        protected System.Web.UI.WebControls.TextBox txt_Linkman;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
        protected System.Web.UI.WebControls.TextBox txt_Phone;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
        protected System.Web.UI.WebControls.TextBox txt_Email;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        /// <summary>
        /// The city list's onchange copies its value here, and submit reads the city from this
        /// field rather than from ddl_WorkPlaceCity.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
        #endregion

        #region 类的实例化
        private DranoVio.Components.Publics bcPublic = new DranoVio.Components.Publics();
        private DranoVio.Components.Offices bcManage = new DranoVio.Components.Offices();
        private DranoVio.Components.Database bcDatabase = new DranoVio.Components.Database();
        private DranoVio.Components.PluralityDB bcPlurality = new DranoVio.Components.PluralityDB();
        #endregion

        #region 页面属性
        /// <summary>
        /// Returns provinceid from view state if set, else from the request's query, form and other
        /// collections, else an empty string. Page_Load treats a non-empty result as a city lookup.
        /// </summary>
        private string strProvinceID
        {
            get
            {
                if (ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "")
                    return ViewState["provinceid"].ToString();
                else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
                    return Request["provinceid"];
                else
                    return "";
            }
            set
            {
                ViewState["provinceid"] = value;
            }
        }
        #endregion

        #region 页面初始化装载
        private void Page_Load(object sender, System.EventArgs e)
        {
            Validate();
            if (!this.Page.IsPostBack)
            {
                WorkPlaceArea();
                JobCategory();
                // The area list's onchange passes the list element to a client function, and the
                // city list's onchange copies its selection into hid_WorkPlaceCity.
                ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
            }
            // This runs on every request, before Person_Read. With a provinceid, WorkPlaceCity
            // writes its text and calls Response.End, so nothing below executes and no form
            // renders. Without one, a '-' item valued 1000 is appended to the city list.
            if (strProvinceID != "")
                WorkPlaceCity(strProvinceID);
            else
                ddl_WorkPlaceCity.Items.Add(new ListItem("-", "1000"));
            // The record loads only on a first request, so a postback keeps the values the user
            // edited.
            if (!this.Page.IsPostBack)
                Person_Read();
        }
        #endregion

        #region 管理员权限认证
        /// <summary>
        /// Uses the same check as the listing page but requires 0900 in the permission string.
        /// Failed credentials or missing session keys abandon the session and go to login.
        /// </summary>
        private void Validate()
        {
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string strUsername = Session["SuperName"].ToString();
                string strPassword = Session["SuperCode"].ToString();
                string strManageSet = Session["SuperSet"].ToString();
                if (bcManage.Security_Manage_Valid(strUsername, strPassword))
                {
                    if (strManageSet.IndexOf("0900") < 0)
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
        #endregion

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent() { this.Load += new System.EventHandler(this.Page_Load); }
        #endregion

        #region 兼职类别导入
        /// <summary>
        /// Fills the job-type list in Orderid order, with value Mid and text cnName. It must run
        /// before Person_Read sets SelectedValue on it.
        /// </summary>
        private void JobCategory()
        {
            string strSql = "Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
            SqlDataReader drPara = bcDatabase.ReaderRows(strSql);
            while (drPara.Read())
            {
                ddl_JobType.Items.Add(new ListItem(drPara["cnName"].ToString(), drPara["Mid"].ToString()));
            }
            drPara.Close();
        }
        #endregion

        #region 工作地区导入
        /// <summary>
        /// Binds top-level places (Parentid 0) to the area list with value Pid. Person_Read later
        /// selects one of these by the stored area id.
        /// </summary>
        private void WorkPlaceArea()
        {
            string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            DataView dvPara = new DataView();
            dvPara = bcDatabase.ReaderDataView(strSql);
            ddl_WorkPlaceArea.DataSource = dvPara;
            ddl_WorkPlaceArea.DataValueField = "Pid";
            ddl_WorkPlaceArea.DataTextField = "cnPlaceName";
            ddl_WorkPlaceArea.DataBind();
            dvPara.Dispose();
        }
        #endregion

        #region 工作城市导入
        /// <summary>
        /// Answers the client city lookup with comma-separated Pid|name pairs instead of a page.
        /// For a top-level area, its own Parentid of 0 sorts before its children, so it comes first
        /// and each child gets a '- ' prefix. Area 5 with children 12 and 13 gives 5|Name,12|-
        /// Name,13|- Name. No rows give an empty response, and a non-numeric id becomes 0, which
        /// matches the top-level areas.
        /// </summary>
        private void WorkPlaceCity(string pstrWorkPlaceArea)
        {
            string strResult = "";
            int intWorkPlaceArea;
            if (!int.TryParse(pstrWorkPlaceArea, out intWorkPlaceArea))
                intWorkPlaceArea = 0;
            string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + intWorkPlaceArea.ToString() + " or Parentid=" + intWorkPlaceArea.ToString() + " Order By Parentid Asc,Orderid Asc";
            DataSet dsPara = new DataSet();
            dsPara = bcDatabase.ReaderDataSet(strSql);
            if (dsPara.Tables[0].Rows.Count > 0)
            {
                strResult = strResult + "," + dsPara.Tables[0].Rows[0][0].ToString() + "|" + dsPara.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < dsPara.Tables[0].Rows.Count; i++)
                {
                    strResult = strResult + "," + dsPara.Tables[0].Rows[i][0].ToString() + "|- " + dsPara.Tables[0].Rows[i][1].ToString();
                }
                // Each pair is written with a leading comma, and this drops the first one.
                strResult = strResult.Substring(1);
            }
            Response.Write(strResult);
            // Ends the response so no page markup follows the list.
            Response.End();
        }
        #endregion

        #region 兼职信息读取
        /// <summary>
        /// Reads the posting identified by the query values and copies it into the form. A missing
        /// record sends the user to the error page with Param=9002.
        /// </summary>
        private void Person_Read()
        {
            string strSql;

            string strPluid = "0";
            // A missing or non-numeric Pluid or Perid stays at 0, and Username defaults to empty.
            if (Request.Params["Pluid"] != null && bcPublic.IsNumeric(Request.Params["Pluid"].ToString()))
                strPluid = bcPublic.ReplaceString(Request.Params["Pluid"].ToString());

            string strPerid = "0";
            if (Request.Params["Perid"] != null && bcPublic.IsNumeric(Request.Params["Perid"].ToString()))
                strPerid = bcPublic.ReplaceString(Request.Params["Perid"].ToString());
            string strUsername = "";
            if (Request.Params["Username"] != null)
                strUsername = bcPublic.ReplaceString(Request.Params["Username"].ToString());

            SqlDataReader drPara = bcPlurality.Person_Plurality_Read(strPerid, strUsername, Convert.ToInt32(strPluid));
            if (drPara.Read())
            {
                // DBNull converts to an empty string, so these tests skip null or empty columns
                // and leave the list's default selection.
                string strTemp = drPara["JobType"].ToString();
                if (strTemp != System.DBNull.Value.ToString()) ddl_JobType.SelectedValue = strTemp;
                strTemp = drPara["JobProperty"].ToString();
                if (strTemp != System.DBNull.Value.ToString()) rbn_JobProperty.SelectedValue = strTemp;
                strTemp = drPara["ValidityDays"].ToString();
                if (strTemp != System.DBNull.Value.ToString()) ddl_ValidityDays.SelectedValue = strTemp;

                strTemp = drPara["WorkPlace"].ToString();
                if (strTemp != System.DBNull.Value.ToString())
                {
                    // WorkPlace is stored as area-city, the same format btn_Submit_Click builds.
                    // For 5-12, area 5 is selected, the city list is rebuilt from place 5 and its
                    // children, and 12 is selected if it is among them.
                    string[] strResult = strTemp.Split('-');
                    ddl_WorkPlaceArea.SelectedValue = strResult[0];
                    // Removes the '-' placeholder added in Page_Load before the real cities go in.
                    ddl_WorkPlaceCity.Items.Clear();

                    strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + strResult[0] + " or Parentid=" + strResult[0] + " Order By Pid Asc,Orderid Asc";
                    SqlDataReader drTemp = bcDatabase.ReaderRows(strSql);
                    while (drTemp.Read())
                    {
                        // The area's own row is shown plain and its children get a '- ' prefix,
                        // matching the text WorkPlaceCity returns.
                        if (strResult[0] == drTemp["Pid"].ToString())
                            ddl_WorkPlaceCity.Items.Add(new ListItem(drTemp["cnPlaceName"].ToString(), drTemp["Pid"].ToString()));
                        else
                            ddl_WorkPlaceCity.Items.Add(new ListItem("- " + drTemp["cnPlaceName"].ToString(), drTemp["Pid"].ToString()));
                    }
                    drTemp.Close();

                    // An empty city part, as in 5-, selects nothing and leaves hid_WorkPlaceCity
                    // empty.
                    if (strResult[1] != "")
                    {
                        for (int i = 0; i < ddl_WorkPlaceCity.Items.Count; i++)
                        {
                            if (ddl_WorkPlaceCity.Items[i].Value.ToString() == strResult[1])
                            {
                                ddl_WorkPlaceCity.SelectedValue = strResult[1];
                                // Setting the hidden field as well means a submit without touching
                                // the city list keeps the stored city.
                                hid_WorkPlaceCity.Value = strResult[1];
                            }
                        }
                    }
                }

                txt_JobName.Text = drPara["JobName"].ToString();
                txt_Treatment.Text = drPara["Treatment"].ToString();
                txt_MyDesc.Text = drPara["MyDesc"].ToString();
                txt_Linkman.Text = drPara["Linkman"].ToString();
                txt_Phone.Text = drPara["Phone"].ToString();
                txt_Email.Text = drPara["Email"].ToString();
                drPara.Close();
            }
            else
            {
                Response.Redirect("Error.aspx?Param=9002");
                Response.End();
            }
        }
        #endregion

        #region 项目提交
        /// <summary>
        /// Re-reads Pluid, Perid and Username from the request, since a postback keeps the query
        /// string, then collects and cleans the form values and saves them.
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string strPluid = "0";
            string strPerid = "0";
            string strUsername = "";
            string strPrevUrl = Request.CurrentExecutionFilePath.ToString();

            if (Request.Params["Pluid"] != null && bcPublic.IsNumeric(Request.Params["Pluid"].ToString()))
                strPluid = bcPublic.ReplaceString(Request.Params["Pluid"].ToString());
            if (Request.Params["Perid"] != null && bcPublic.IsNumeric(Request.Params["Perid"].ToString()))
                strPerid = bcPublic.ReplaceString(Request.Params["Perid"].ToString());
            if (Request.Params["Username"] != null)
                strUsername = bcPublic.ReplaceString(Request.Params["Username"].ToString());
            if (Request.Params["PrevUrl"] != null)
                strPrevUrl = bcPublic.ReplaceString(Request.Params["PrevUrl"].ToString());
            // PrevUrl is used only if IsWebUrl accepts it; otherwise the browser returns to this
            // page.
            if (!IsWebUrl(strPrevUrl))
                strPrevUrl = Request.CurrentExecutionFilePath.ToString();

            string strJobName = bcPublic.ReplaceString(txt_JobName.Text.ToString());
            // Area and hidden city are joined with '-', the format Person_Read splits. An
            // untouched city list sends the value Person_Read placed in hid_WorkPlaceCity.
            string strWorkPlace = bcPublic.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString() + "-" + hid_WorkPlaceCity.Value.ToString());
            // The description goes through ReplaceRichString, while every other field uses
            // ReplaceString.
            string strMyDesc = bcPublic.ReplaceRichString(txt_MyDesc.Text.ToString());
            string strTreatment = bcPublic.ReplaceString(txt_Treatment.Text.ToString());
            string strJobType = bcPublic.ReplaceString(ddl_JobType.SelectedValue.ToString());
            string strValidityDays = bcPublic.ReplaceString(ddl_ValidityDays.SelectedValue.ToString());
            string strJobProperty = bcPublic.ReplaceString(rbn_JobProperty.SelectedValue.ToString());
            string strLinkman = bcPublic.ReplaceString(txt_Linkman.Text.ToString());
            string strPhone = bcPublic.ReplaceString(txt_Phone.Text.ToString());
            string strEmail = bcPublic.ReplaceString(txt_Email.Text.ToString());
            // An empty treatment is saved as the fixed text 面议 instead of blank.
            if (strTreatment == "")
            {
                strTreatment = "面议";
            }
            string strResult = bcPlurality.Person_Plurality_Update(strPerid, strUsername, strPluid, strJobName, strWorkPlace, strMyDesc, strTreatment, strJobType, strValidityDays, strJobProperty, strLinkman, strPhone, strEmail);

            // The update returns a string in which 0 means failure. On success an alert runs, and
            // the URL is JavaScript-string encoded before it is placed in the script.
            if (strResult != "0")
                Response.Write("<script>alert('操作成功！');location.href='" + HttpUtility.JavaScriptStringEncode(strPrevUrl) + "';</script>");
            else
                lbl_Error.Text = "<br>保存失败！请检测您提交的数据是否符合标准";
        }

        /// <summary>
        /// Accepts a URL that has no scheme, or whose scheme is http or https in any letter case.
        /// list.aspx?a=b:c counts as relative because '?' comes before the colon, and an empty
        /// string has no colon and passes. javascript:x or mailto:x return false.
        /// </summary>
        private static bool IsWebUrl(string pstrUrl)
        {
            int intColon = pstrUrl.IndexOf(':');
            int intSeparator = pstrUrl.IndexOfAny(new char[] { '/', '?', '#' });
            if (intColon < 0 || (intSeparator >= 0 && intSeparator < intColon))
                return true;
            string strScheme = pstrUrl.Substring(0, intColon);
            return string.Equals(strScheme, "http", StringComparison.OrdinalIgnoreCase) || string.Equals(strScheme, "https", StringComparison.OrdinalIgnoreCase);
        }
        #endregion

    }
}
