/*
 * Serves a company's edit page for one posted job, chosen by the numeric Jobid request value. On
 * the first request, Page_Load checks the company session and ends with a notice if the site is
 * closed. It then binds the lookup lists, and Initial_Read fills every control from the stored
 * job. A request carrying jobtypeid or workplaceid is instead answered by JobType_AjaxPost or
 * Workplace_AjaxPost with a plain comma list, and the page ends there. On postback,
 * btn_Submit_Click gathers the form, keeps the stored best flag when the session lacks that right,
 * saves through CompanyDB and reports the outcome.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Company
{
    public partial class Com_Job_Update : System.Web.UI.Page
    {
        /// <summary>
        /// Filled by Load_WebInfo from the site parameter record. That runs only on the first
        /// request, so on postbacks both fields stay null.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;

        /// <summary>
        /// Protected fields matching controls declared in the page markup; ASP.NET assigns them by
        /// control ID when the page is built.
        /// </summary>
        protected TextBox txt_JobName;
        protected RadioButtonList rbn_JobProperty;
        protected TextBox txt_JobNo;
        protected TextBox txt_ValidityDays;
        protected TextBox txt_Mans;
        protected TextBox txt_JobDesc;
        protected Button btn_Submit;
        protected Label lbl_Error;
        protected Label lbl_Language;
        protected DropDownList ddl_JobType;
        /// <summary>
        /// Type and place each use a dropdown of top-level entries, a box listing the chosen entry
        /// with its children, a list of the job's picks and a hidden input. Initial_Read loads the
        /// stored raw string into the hidden input, and btn_Submit_Click saves that value rather
        /// than the list items.
        /// </summary>
        protected ListBox lib_JobTypeBox;
        protected ListBox lib_JobType;
        protected HtmlInputHidden hid_JobType;
        protected DropDownList ddl_WorkPlace;
        protected ListBox lib_WorkPlaceBox;
        protected ListBox lib_WorkPlace;
        protected HtmlInputHidden hid_WorkPlace;
        protected DropDownList ddl_Department;
        protected DropDownList ddl_Degree;
        protected DropDownList ddl_MinAge;
        protected DropDownList ddl_MaxAge;
        protected DropDownList ddl_LanguageSign;
        protected RequiredFieldValidator rfv_JobName;
        protected RequiredFieldValidator rfv_ValidityDays;
        protected RegularExpressionValidator rev_ValidityDays;
        protected RangeValidator rav_ValidityDays;
        protected RequiredFieldValidator rfv_Mans;
        protected RegularExpressionValidator rev_Mans;
        protected RequiredFieldValidator rfv_JobType;
        protected RequiredFieldValidator rfv_WorkPlace;
        protected RequiredFieldValidator rfv_JobDesc;
        protected DropDownList ddl_MonthPay;
        protected CheckBox chk_Astalk;
        protected RequiredFieldValidator rfv_MonthPay;
        protected TextBox txt_OtherPay;
        protected DropDownList ddl_WorkYears;
        protected DropDownList ddl_Sex;
        protected TextBox txt_Linkman;
        protected RequiredFieldValidator rfv_Linkman;
        protected TextBox txt_Phone;
        protected CheckBox chk_PhoneKeep;
        protected RequiredFieldValidator rfv_Phone;
        protected RegularExpressionValidator rev_Phone;
        protected TextBox txt_Fax;
        protected TextBox txt_Email;
        protected CheckBox chk_EmailKeep;
        protected RequiredFieldValidator rfv_Email;
        protected RegularExpressionValidator rev_Email;
        protected TextBox txt_PostCode;
        protected RegularExpressionValidator rev_PostCode;
        protected TextBox txt_Address;
        protected TextBox txt_TestAddress;
        protected CheckBox chk_Accept;
        protected CheckBox chk_AutoReply;
        protected CheckBox chk_AllUpdate;
        protected DropDownList ddl_ResumeLang;
        protected DropDownList ddl_LanguageLevel;
        protected CheckBox chk_BestFlag;

        /// <summary>
        /// Helper instances created for each request: mypub supplies IsNumeric, ReplaceString and
        /// ReplaceRichString for request and form values, and data runs the SQL text built here.
        /// sysdo turns stored type and place entries into display text, and compdo reads and writes
        /// the company's departments and jobs.
        /// </summary>
        DranoVio.Components.Publics mypub = new DranoVio.Components.Publics();
        DranoVio.Components.Database data = new DranoVio.Components.Database();
        DranoVio.Components.Systems sysdo = new DranoVio.Components.Systems();
        DranoVio.Components.CompanyDB compdo = new DranoVio.Components.CompanyDB();


        /// <summary>
        /// Taken first from ViewState, otherwise from Request, which searches the query string,
        /// form, cookies and server variables. A missing or empty value in both gives "", and
        /// Page_Load then skips the AJAX reply.
        /// </summary>
        private string pub_JobTypeid
        {
            get
            {
                if (ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "")
                {
                    return ViewState["jobtypeid"].ToString();
                }
                else if (Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
                {
                    return Request["jobtypeid"];
                }
                else
                {
                    return "";
                }
            }
            set
            {
                ViewState["jobtypeid"] = value;
            }
        }

        /// <summary>
        /// Same lookup as pub_JobTypeid under the key workplaceid; a non-empty value makes
        /// Page_Load answer with Workplace_AjaxPost and end the response.
        /// </summary>
        private string pub_Workplaceid
        {
            get
            {
                if (ViewState["workplaceid"] != null && ViewState["workplaceid"].ToString() != "")
                {
                    return ViewState["workplaceid"].ToString();
                }
                else if (Request["workplaceid"] != null && Request["workplaceid"].ToString() != "")
                {
                    return Request["workplaceid"];
                }
                else
                {
                    return "";
                }
            }
            set
            {
                ViewState["workplaceid"] = value;
            }
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The session check and site state run before anything is bound, so a missing login
            // redirects and a closed site ends the response before any list query.
            if (!Page.IsPostBack)
            {
                Check_Login();
                Load_WebInfo();
                Build_JobType();
                // Adds onchange attributes calling the client functions XmlPost_JobTypeBox and
                // XmlPost_WorkPlaceBox on the two top-level dropdowns.
                ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeBox(this);");
                Build_WorkPlace();
                ddl_WorkPlace.Attributes.Add("onchange", "XmlPost_WorkPlaceBox(this);");
            }
            // Runs on every request, postbacks included, and both helpers end the response.
            // Placing these checks before the second block keeps an AJAX request from binding
            // degrees, ages and languages or reading the job. On a first request the type and
            // place lists above are still queried before the reply.
            if (this.pub_JobTypeid != "") { JobType_AjaxPost(this.pub_JobTypeid); }
            if (this.pub_Workplaceid != "") { Workplace_AjaxPost(this.pub_Workplaceid); }
            if (!Page.IsPostBack)
            {
                // These lists must be filled before Initial_Read, because it selects stored values
                // in them.
                Build_Degree();
                Build_Age();
                Build_Language();
                Initial_Read();
            }
        }

        //检测用户是否已经登陆
        private void Check_Login()
        {
            // Jobid is carried to the login page only when IsNumeric accepts it; otherwise "0" is
            // sent. Initial_Read and btn_Submit_Click repeat the same three steps.
            string ReturnUrl = "0";

            if (Request.Params["Jobid"] != null && Request.Params["Jobid"].ToString() != "" && mypub.IsNumeric(Request.Params["Jobid"].ToString()))
            {
                ReturnUrl = mypub.ReplaceString(Request.Params["Jobid"].ToString());
            }


            // All four session values are required here, while Initial_Read and btn_Submit_Click
            // test only Comid and comUsername. Response.Redirect with one argument ends the
            // current response, so the lines below run only with a full session.
            if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
            {
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Jobid=" + ReturnUrl.ToString());
            }

            string comSetting = Session["comSetting"].ToString();
            string comTerm = Session["comTerm"].ToString();

            // The best-flag checkbox stays enabled only when comSetting contains "21" and comTerm
            // is not "0". btn_Submit_Click repeats this test instead of relying on the control's
            // state.
            if (comSetting.IndexOf("21") < 0 || comTerm == "0") { this.chk_BestFlag.Enabled = false; }

        }

        //读取网站信息
        private void Load_WebInfo()
        {
            string sysid = "0";
            DranoVio.Components.Systems sysdo = new DranoVio.Components.Systems();
            // Reads the parameter record for sysid "0"; a null reader skips everything and leaves
            // both public fields unset.
            SqlDataReader dr = sysdo.System_Parameter_Title(sysid.ToString());

            if (dr != null)
            {
                // A WebState of "False" writes the CloseInfo text as the whole reply, closes the
                // reader and stops the page with Response.End.
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                this.pub_WebName = dr["WebName"].ToString();
                this.pub_WebDomain = dr["WebDomain"].ToString();
                dr.Close();
            }
        }

        #region Web 窗体设计器生成的代码

        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent attaches Page_Load to the Load event before base.OnInit runs.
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

        //绑定职位类型
        private void Build_JobType()
        {
            // Top-level types are rows with Parentid 0 and Jid above 1000, bound in Orderid order.
            // The first one becomes the dropdown's selected value, and its own row plus its direct
            // children fill lib_JobTypeBox.
            string sqlTxt = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
            DataView dv = new DataView();
            dv = data.ReaderDataView(sqlTxt);
            this.ddl_JobType.DataSource = dv;
            this.ddl_JobType.DataValueField = "Jid";
            this.ddl_JobType.DataTextField = "cnJobName";
            this.ddl_JobType.DataBind();
            dv.Dispose();

            //默认绑定
            string jobtypeid = this.ddl_JobType.SelectedValue.ToString();

            SqlDataReader dr;
            // Parentid ascending puts the top-level row (Parentid 0) ahead of its children, whose
            // Parentid equals its Jid. The matching row shows plain text, and each child is
            // prefixed with "- ".
            sqlTxt = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + jobtypeid + " or Parentid=" + jobtypeid + " Order By Parentid Asc,Orderid Asc";
            dr = data.ReaderRows(sqlTxt);
            while (dr.Read())
            {
                if (jobtypeid == dr["Jid"].ToString())
                {
                    this.lib_JobTypeBox.Items.Add(new ListItem(dr["cnJobName"].ToString(), dr["Jid"].ToString()));
                }
                else
                {
                    this.lib_JobTypeBox.Items.Add(new ListItem("- " + dr["cnJobName"].ToString(), dr["Jid"].ToString()));
                }
            }
            dr.Close();
        }

        //职位下拉处理
        private void JobType_AjaxPost(string id)
        {
            // Builds "id|name" pairs joined by commas, with the first row plain and every later
            // row prefixed "- ". This matches the layout Build_JobType gives lib_JobTypeBox.
            string str = "";
            int numericId;
            // A non-numeric id skips the query and yields an empty reply; only the parsed integer
            // is placed in the SQL text.
            if (int.TryParse(id, out numericId))
            {
                string sqlTxt = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + numericId.ToString() + " or Parentid=" + numericId.ToString() + " Order By Parentid Asc,Orderid Asc";
                DataSet ds = new DataSet();
                ds = data.ReaderDataSet(sqlTxt);

                // No rows leaves str as "", so Substring is skipped and the reply is empty.
                if (ds.Tables[0].Rows.Count != 0)
                {
                    // Example: rows (1001, Sales), (1005, Retail), (1006, Trade) build
                    // ",1001|Sales,1005|- Retail,1006|- Trade", and Substring(1) drops the leading
                    // comma.
                    str = str + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();

                    for (int i = 1; i < ds.Tables[0].Rows.Count; i++)
                    {

                        str = str + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
                    }

                    str = str.Substring(1);

                }
            }
            // Response.End stops the page after the list text, so no page markup follows it in the
            // reply.
            Response.Write(str);
            Response.End();
        }

        //绑定工作地区
        private void Build_WorkPlace()
        {
            // Same shape as Build_JobType over bst_System_Place: top-level places have Parentid 0
            // and Pid above 1000, and the first place's row plus its children fill
            // lib_WorkPlaceBox.
            string sqlTxt = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            DataView dv = new DataView();
            dv = data.ReaderDataView(sqlTxt);
            this.ddl_WorkPlace.DataSource = dv;
            this.ddl_WorkPlace.DataValueField = "Pid";
            this.ddl_WorkPlace.DataTextField = "cnPlaceName";
            this.ddl_WorkPlace.DataBind();
            dv.Dispose();

            //默认绑定
            string placeid = this.ddl_WorkPlace.SelectedValue.ToString();

            SqlDataReader dr;
            sqlTxt = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + placeid + " or Parentid=" + placeid + " Order By Parentid Asc,Orderid Asc";
            dr = data.ReaderRows(sqlTxt);
            while (dr.Read())
            {
                if (placeid == dr["Pid"].ToString())
                {
                    this.lib_WorkPlaceBox.Items.Add(new ListItem(dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
                }
                else
                {
                    this.lib_WorkPlaceBox.Items.Add(new ListItem("- " + dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
                }
            }
            dr.Close();
        }

        //工作地区下拉处理
        private void Workplace_AjaxPost(string id)
        {
            // Mirrors JobType_AjaxPost over places. For example, rows (1002, North), (1020, East)
            // give "1002|North,1020|- East", and an id that does not parse or matches nothing
            // gives an empty reply.
            string str = "";
            int numericId;
            if (int.TryParse(id, out numericId))
            {
                string sqlTxt = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + numericId.ToString() + " or Parentid=" + numericId.ToString() + " Order By Parentid Asc,Orderid Asc";
                DataSet ds = new DataSet();
                ds = data.ReaderDataSet(sqlTxt);

                if (ds.Tables[0].Rows.Count != 0)
                {
                    str = str + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();

                    for (int i = 1; i < ds.Tables[0].Rows.Count; i++)
                    {

                        str = str + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
                    }

                    str = str.Substring(1);

                }
            }
            Response.Write(str);
            Response.End();
        }

        //绑定学历
        private void Build_Degree()
        {
            // Adds one item per degree row in Orderid order, with text cnName and value Mid;
            // Initial_Read selects and submit saves these values.
            string sqlTxt = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
            SqlDataReader dr = data.ReaderRows(sqlTxt);
            while (dr.Read())
            {
                this.ddl_Degree.Items.Add(new ListItem(dr["cnName"].ToString(), dr["Mid"].ToString()));
            }
            dr.Close();
        }

        //初始化年龄范围
        private void Build_Age()
        {
            // Both age lists get the same 43 items, 18 through 60 inclusive, with text equal to
            // value; stored MinAge and MaxAge are selected by these values.
            for (int age = 18; age <= 60; age++)
            {
                this.ddl_MinAge.Items.Add(new ListItem(age.ToString(), age.ToString()));
                this.ddl_MaxAge.Items.Add(new ListItem(age.ToString(), age.ToString()));
            }
        }

        //绑定语言设置
        private void Build_Language()
        {
            // Fills ddl_LanguageSign in Orderid order, with text cnName and value LID.
            string sqlTxt = "Select LID,cnName From [bst_System_Language] Order by Orderid Asc";
            SqlDataReader dr = data.ReaderRows(sqlTxt);
            while (dr.Read())
            {
                this.ddl_LanguageSign.Items.Add(new ListItem(dr["cnName"].ToString(), dr["LID"].ToString()));
            }
            dr.Close();
        }

        //初始化读取
        private void Initial_Read()
        {
            // When Jobid is absent or not numeric, the id stays "0" and Company_Job_Read below is
            // called with 0.
            string ReturnUrl = "0";

            if (Request.Params["Jobid"] != null && Request.Params["Jobid"].ToString() != "" && mypub.IsNumeric(Request.Params["Jobid"].ToString()))
            {
                ReturnUrl = mypub.ReplaceString(Request.Params["Jobid"].ToString());
            }

            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Jobid=" + ReturnUrl.ToString());
            }

            string userId = Session["Comid"].ToString();
            string userName = Session["comUsername"].ToString();

            //加载部门信息
            SqlDataReader dr = compdo.Company_Department_ListReader(userId, userName);
            // Departments are loaded before the job so that the stored Department can be matched
            // against the list items.
            while (dr.Read())
            {
                this.ddl_Department.Items.Add(new ListItem(dr["DeName"].ToString(), dr["Mid"].ToString()));
            }
            dr.Close();

            //读取职位信息
            dr = compdo.Company_Job_Read(userId, userName, Convert.ToInt32(ReturnUrl));
            // Only the first row is used. No row sends the browser to the error page with the job
            // manage page as the return address.
            if (dr.Read())
            {
                string jobProperty = dr["JobProperty"].ToString();
                // DBNull.Value.ToString() gives an empty string, so each test of this form skips a
                // NULL or empty column and leaves the list's default choice.
                if (jobProperty != System.DBNull.Value.ToString())
                {
                    this.rbn_JobProperty.SelectedValue = jobProperty;
                }

                string department = dr["Department"].ToString();
                if (department != System.DBNull.Value.ToString())
                {
                    // The department is selected only when an item with that value exists;
                    // otherwise the default choice stays.
                    for (int i = 0; i < this.ddl_Department.Items.Count; i++)
                    {
                        if (this.ddl_Department.Items[i].Value.ToString() == department)
                        {
                            this.ddl_Department.SelectedValue = department;
                        }
                    }
                }


                string monthPay = dr["MonthPay"].ToString();
                if (monthPay != System.DBNull.Value.ToString())
                {
                    this.ddl_MonthPay.SelectedValue = monthPay;
                }

                this.chk_Astalk.Checked = false;
                if (dr["Astalk"].ToString() == "1")
                {
                    this.chk_Astalk.Checked = true;
                }

                string jobType = dr["JobType"].ToString();
                if (jobType != System.DBNull.Value.ToString())
                {
                    // Stored JobType is a list of "a-b" entries, each followed by "|", and the
                    // Length - 1 bound skips the empty piece after the last one. Example:
                    // "1001-1005|1002-0|" gives two entries, each split on '-' and sent with "1"
                    // to System_JobType_Read. Each non-empty name becomes a selected item whose
                    // value is the raw entry.
                    string[] jobTypeList = jobType.Split('|');
                    for (int i = 0; i < jobTypeList.Length - 1; i++)
                    {
                        string[] jobTypeItem = jobTypeList[i].ToString().Split('-');
                        string jobTypeValue = "";
                        jobTypeValue = sysdo.System_JobType_Read(jobTypeItem[0].ToString(), jobTypeItem[1].ToString(), "1");
                        if (jobTypeValue != "")
                        {
                            this.lib_JobType.Items.Add(new ListItem(jobTypeValue, jobTypeList[i].ToString()));
                            this.lib_JobType.Items[this.lib_JobType.Items.Count - 1].Selected = true;
                        }
                    }
                    // The hidden input holds the whole raw string, including entries that resolved
                    // to no name, because submit saves this value.
                    this.hid_JobType.Value = jobType;
                }
                // Same parsing as JobType, with names resolved through System_Place_Read.
                string workPlace = dr["WorkPlace"].ToString();
                if (workPlace != System.DBNull.Value.ToString())
                {
                    string[] workPlaceList = workPlace.Split('|');
                    for (int i = 0; i < workPlaceList.Length - 1; i++)
                    {
                        string[] workPlaceItem = workPlaceList[i].ToString().Split('-');
                        string workPlaceValue = "";
                        workPlaceValue = sysdo.System_Place_Read(workPlaceItem[0].ToString(), workPlaceItem[1].ToString(), "1");
                        if (workPlaceValue != "")
                        {
                            this.lib_WorkPlace.Items.Add(new ListItem(workPlaceValue, workPlaceList[i].ToString()));
                            this.lib_WorkPlace.Items[this.lib_WorkPlace.Items.Count - 1].Selected = true;
                        }
                    }
                    this.hid_WorkPlace.Value = workPlace;
                }

                string degree = dr["Degree"].ToString();
                if (degree != System.DBNull.Value.ToString())
                {
                    this.ddl_Degree.SelectedValue = degree;
                }

                string WorkYears = dr["WorkYears"].ToString();
                if (WorkYears != System.DBNull.Value.ToString())
                {
                    this.ddl_WorkYears.SelectedValue = WorkYears;
                }

                string sex = dr["Sex"].ToString();
                if (sex != System.DBNull.Value.ToString())
                {
                    this.ddl_Sex.SelectedValue = sex;
                }

                string minAge = dr["MinAge"].ToString();
                if (minAge != System.DBNull.Value.ToString())
                {
                    this.ddl_MinAge.SelectedValue = minAge;
                }

                string maxAge = dr["MaxAge"].ToString();
                if (maxAge != System.DBNull.Value.ToString())
                {
                    this.ddl_MaxAge.SelectedValue = maxAge;
                }

                string languageSign = dr["LanguageSign"].ToString();
                if (languageSign != System.DBNull.Value.ToString())
                {
                    this.ddl_LanguageSign.SelectedValue = languageSign;
                }

                string languageLevel = dr["LanguageLevel"].ToString();
                if (languageLevel != System.DBNull.Value.ToString())
                {
                    this.ddl_LanguageLevel.SelectedValue = languageLevel;
                }

                string resumeLang = dr["ResumeLang"].ToString();
                if (resumeLang != System.DBNull.Value.ToString())
                {
                    this.ddl_ResumeLang.SelectedValue = resumeLang;
                }


                this.txt_JobName.Text = dr["JobName"].ToString();
                this.txt_JobNo.Text = dr["JobNo"].ToString();
                this.txt_ValidityDays.Text = dr["ValidityDays"].ToString();
                this.txt_Mans.Text = dr["Mans"].ToString();
                this.txt_JobDesc.Text = dr["JobDesc"].ToString();
                this.txt_OtherPay.Text = dr["OtherPay"].ToString();
                this.txt_Linkman.Text = dr["Linkman"].ToString();
                this.txt_Phone.Text = dr["Phone"].ToString();
                this.txt_Fax.Text = dr["Fax"].ToString();
                this.txt_Email.Text = dr["Email"].ToString();
                this.txt_PostCode.Text = dr["PostCode"].ToString();
                this.txt_Address.Text = dr["Address"].ToString();
                this.txt_TestAddress.Text = dr["TestAddress"].ToString();

                // PhoneKeep and EmailKeep are inverted: a stored "0" checks the box, and
                // btn_Submit_Click writes "0" back when it is checked.
                this.chk_PhoneKeep.Checked = false;
                if (dr["PhoneKeep"].ToString() == "0")
                {
                    this.chk_PhoneKeep.Checked = true;
                }

                this.chk_EmailKeep.Checked = false;
                if (dr["EmailKeep"].ToString() == "0")
                {
                    this.chk_EmailKeep.Checked = true;
                }

                // AcceptMail and AutoReply start checked, and only a stored "0" clears them, so
                // NULL or any other value reads as on.
                this.chk_Accept.Checked = true;
                if (dr["AcceptMail"].ToString() == "0")
                {
                    this.chk_Accept.Checked = false;
                }

                this.chk_AutoReply.Checked = true;
                if (dr["AutoReply"].ToString() == "0")
                {
                    this.chk_AutoReply.Checked = false;
                }

                this.chk_BestFlag.Checked = false;
                // Only a stored "1" checks BestFlag; Check_Login may already have disabled this
                // control.
                if (dr["BestFlag"].ToString() == "1")
                {
                    this.chk_BestFlag.Checked = true;
                }
                dr.Close();
            }
            else
            {
                Response.Redirect("../Public/Error.aspx?Param=2001&Prevurl=../Company/Com_Job_Manage.aspx");
                Response.End();
            }
        }

        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            // The job id is read from the request again. A missing or non-numeric Jobid becomes
            // "0", and the update and best-flag lookup use that value.
            string ReturnUrl = "0";

            if (Request.Params["Jobid"] != null && Request.Params["Jobid"].ToString() != "" && mypub.IsNumeric(Request.Params["Jobid"].ToString()))
            {
                ReturnUrl = mypub.ReplaceString(Request.Params["Jobid"].ToString());
            }

            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Jobid=" + ReturnUrl.ToString());
            }

            string result;
            string userId = Session["Comid"].ToString();
            string userName = Session["comUsername"].ToString();
            // Text fields pass through ReplaceString, and the description through
            // ReplaceRichString, before they are sent to Company_Job_Update.
            string jobName = mypub.ReplaceString(this.txt_JobName.Text.ToString());
            string jobProperty = mypub.ReplaceString(this.rbn_JobProperty.SelectedValue.ToString());
            string jobNo = mypub.ReplaceString(this.txt_JobNo.Text.ToString());
            string department = mypub.ReplaceString(this.ddl_Department.SelectedValue.ToString());
            string mans = mypub.ReplaceString(this.txt_Mans.Text.ToString());
            string validityDays = mypub.ReplaceString(this.txt_ValidityDays.Text.ToString());
            // Types and places come from the hidden inputs, the pipe-separated strings loaded by
            // Initial_Read, not from the list boxes.
            string jobType = mypub.ReplaceString(this.hid_JobType.Value.ToString());
            string workPlace = mypub.ReplaceString(this.hid_WorkPlace.Value.ToString());
            string jobDesc = mypub.ReplaceRichString(this.txt_JobDesc.Text.ToString());
            string monthPay = mypub.ReplaceString(this.ddl_MonthPay.SelectedValue.ToString());
            // Checkboxes map checked to "1" and unchecked to "0", except PhoneKeep and EmailKeep.
            // Those two start at "1" and become "0" when checked, the inverse that Initial_Read
            // reads.
            string astalk = "0";
            if (this.chk_Astalk.Checked)
            {
                astalk = "1";
            }
            string otherPay = mypub.ReplaceString(this.txt_OtherPay.Text.ToString());
            string resumeLang = mypub.ReplaceString(this.ddl_ResumeLang.SelectedValue.ToString());
            string degree = mypub.ReplaceString(this.ddl_Degree.SelectedValue.ToString());
            string workYears = mypub.ReplaceString(this.ddl_WorkYears.SelectedValue.ToString());
            string sex = mypub.ReplaceString(this.ddl_Sex.SelectedValue.ToString());
            string minAge = mypub.ReplaceString(this.ddl_MinAge.SelectedValue.ToString());
            string maxAge = mypub.ReplaceString(this.ddl_MaxAge.SelectedValue.ToString());
            string languageSign = mypub.ReplaceString(this.ddl_LanguageSign.SelectedValue.ToString());
            string languageLevel = mypub.ReplaceString(this.ddl_LanguageLevel.SelectedValue.ToString());
            string linkman = mypub.ReplaceString(this.txt_Linkman.Text.ToString());
            string phone = mypub.ReplaceString(this.txt_Phone.Text.ToString());
            string phoneKeep = "1";
            if (this.chk_PhoneKeep.Checked)
            {
                phoneKeep = "0";
            }
            string fax = mypub.ReplaceString(this.txt_Fax.Text.ToString());
            string email = mypub.ReplaceString(this.txt_Email.Text.ToString());
            string emailKeep = "1";
            if (this.chk_EmailKeep.Checked)
            {
                emailKeep = "0";
            }
            string testAddress = mypub.ReplaceString(this.txt_TestAddress.Text.ToString());
            string postCode = mypub.ReplaceString(this.txt_PostCode.Text.ToString());
            string address = mypub.ReplaceString(this.txt_Address.Text.ToString());
            string acceptMail = "0";
            if (this.chk_Accept.Checked)
            {
                acceptMail = "1";
            }
            string autoReply = "0";
            if (this.chk_AutoReply.Checked)
            {
                autoReply = "1";
            }
            string allUpdate = "0";
            if (this.chk_AllUpdate.Checked)
            {
                allUpdate = "1";
            }
            string bestFlag = "0";
            // Missing session values default to "" and "0", and both fail the test below, so a
            // session without them cannot set the flag.
            string comSetting = Session["comSetting"] == null ? "" : Session["comSetting"].ToString();
            string comTerm = Session["comTerm"] == null ? "0" : Session["comTerm"].ToString();
            if (comSetting.IndexOf("21") >= 0 && comTerm != "0")
            {
                if (this.chk_BestFlag.Checked)
                {
                    bestFlag = "1";
                }
            }
            else
            {
                //无推荐权限时保留职位原有的推荐状态
                SqlDataReader jobReader = compdo.Company_Job_Read(userId, userName, Convert.ToInt32(ReturnUrl));
                // A disabled checkbox posts no value, so without the right the stored BestFlag is
                // read again with the same job lookup and kept as it was.
                if (jobReader.Read() && jobReader["BestFlag"].ToString() == "1")
                {
                    bestFlag = "1";
                }
                jobReader.Close();
            }

            result = compdo.Company_Job_Update(userId, userName, ReturnUrl, jobName, jobProperty, jobNo, department, mans, validityDays, jobType, workPlace, jobDesc, monthPay, astalk, otherPay, resumeLang, degree, workYears, sex, minAge, maxAge, languageSign, languageLevel, linkman, phone, phoneKeep, fax, email, emailKeep, testAddress, postCode, address, acceptMail, autoReply, bestFlag);
            // A result of "0" is treated as failure and shown in lbl_Error; any other string
            // counts as success.
            if (result == "0")
            {
                this.lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您提交的数据是否符合标准";
            }
            else
            {
                // With chk_AllUpdate checked, the contact fields also go to
                // Company_Job_UpdateContact, whose arguments carry no job id. This happens only
                // after the job update succeeds.
                if (allUpdate == "1")
                {
                    compdo.Company_Job_UpdateContact(userId, userName, linkman, phone, phoneKeep, fax, email, emailKeep, testAddress, postCode, address, acceptMail, autoReply);
                }

                // Builds the HTML job detail for this job id with "0", then writes a script that
                // alerts success and moves to Com_Job_Manage.aspx.
                string htmaia = compdo.Build_HtmlJobDetail(userId, ReturnUrl, "0");
                Response.Write("<script>alert('职位修改成功！');location.href='Com_Job_Manage.aspx';</script>");

            }
        }

    }
}
