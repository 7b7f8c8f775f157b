/*
 * Serves a company-side form that saves a job posting template, and also answers data requests for
 * its two cascading pickers. A plain first GET checks the site and company session and fills the
 * job-type and work-place drop-downs with top-level entries. It also lists the first entry's
 * children in a list box, binds the degree, age and language lists, and prefills contact fields
 * from the company account. Any request carrying a jobtypeid or workplaceid, from ViewState or the
 * request, instead gets a plain "id|name,..." list written back and the response ended. On submit,
 * the cleaned form values go to CompanyDB.Company_JobTemplate_Add, whose "0" result means failure.
 */
namespace DranoVio.c_Company
{
    using DranoVio.Components;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class Com_Job_TemplateAdd : Page
    {
        /// <summary>
        /// create_web_basic fills pub_WebName and pub_WebDomain on a first GET only; on postbacks
        /// they stay null.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        /// <summary>
        /// Copied from Session["Subid"] on every request before anything else runs; it selects
        /// which site's parameters create_web_basic reads.
        /// </summary>
        public string pub_Subid;
        protected TextBox txt_TemplateName;
        protected RequiredFieldValidator rfv_TemplateName;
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
        protected ListBox lib_JobTypeBox;
        protected ListBox lib_JobType;
        /// <summary>
        /// Its posted value, not the drop-down or list box selection, is the job type that
        /// btn_Submit_Click saves; hid_WorkPlace plays the same part for the work place.
        /// </summary>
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
        protected DropDownList ddl_ResumeLang;
        protected DropDownList ddl_LanguageLevel;
        protected CheckBox chk_BestFlag;
        /// <summary>
        /// Helper objects created per page instance: bll cleans submitted strings, dbbase runs the
        /// lookup queries and cominfo reads and writes company data.
        /// </summary>
        private Publics bll = new Publics();
        private Database dbbase = new Database();
        private CompanyDB cominfo = new CompanyDB();

        /// <summary>
        /// Looks in ViewState first and then in the request (query string, form, cookies or server
        /// variables), returning the first non-empty value, or "" when neither has one. A non-empty
        /// result makes Page_Load answer with the child list instead of the page.
        /// </summary>
        private string getJobTypeid
        {
            get
            {
                if ((this.ViewState["jobtypeid"] != null) && (this.ViewState["jobtypeid"].ToString() != ""))
                {
                    return this.ViewState["jobtypeid"].ToString();
                }
                if ((base.Request["jobtypeid"] != null) && (base.Request["jobtypeid"].ToString() != ""))
                {
                    return base.Request["jobtypeid"];
                }
                return "";
            }
            set
            {
                this.ViewState["jobtypeid"] = value;
            }
        }

        /// <summary>
        /// Same lookup order as getJobTypeid, for the work-place key; a non-empty result sends
        /// Page_Load into Load_WorkPlaceBox.
        /// </summary>
        private string getWorkPlaceid
        {
            get
            {
                if ((this.ViewState["workplaceid"] != null) && (this.ViewState["workplaceid"].ToString() != ""))
                {
                    return this.ViewState["workplaceid"].ToString();
                }
                if ((base.Request["workplaceid"] != null) && (base.Request["workplaceid"].ToString() != ""))
                {
                    return base.Request["workplaceid"];
                }
                return "";
            }
            set
            {
                this.ViewState["workplaceid"] = value;
            }
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Without a site id nothing else can be loaded, so the visitor is sent to the site
            // index.
            if (base.Session["Subid"] == null)
            {
                base.Response.Redirect("../Index.aspx");
            }
            else
            {
                this.pub_Subid = base.Session["Subid"].ToString();
                if (!base.IsPostBack)
                {
                    this.validateForm();
                    this.create_web_basic();
                    this.BindDropDownList_JobType();
                    // Wires the drop-down to the client function XmlPost_JobTypeBox; requests to
                    // this page that carry jobtypeid are answered by the check below with the
                    // matching child list.
                    this.ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeBox(this);");
                    this.LoadCompany_WorkPlace();
                    this.ddl_WorkPlace.Attributes.Add("onchange", "XmlPost_WorkPlaceBox(this);");
                }
                // These checks run on every request, the first load included. Both Load_ methods
                // end the response, so once a key is present the binding below never runs, and at
                // most one of the two lists is written.
                if (this.getJobTypeid != "")
                {
                    this.Load_JobTypeBox(this.getJobTypeid);
                }
                if (this.getWorkPlaceid != "")
                {
                    this.Load_WorkPlaceBox(this.getWorkPlaceid);
                }
                // Degree, age, language and contact data are bound only on a plain first load and
                // are not rebound on postback.
                if (!base.IsPostBack)
                {
                    this.BindDropDownList_Degree();
                    this.BindDropDownList_Age();
                    this.BindDropDownList_LanguageSign();
                    this.create_job_basic();
                }
            }
        }

        /// <summary>
        /// Redirects to Login.aspx with the current path as Prevurl when any of the four company
        /// session values is missing; Response.Redirect ends the request, so the reads below run
        /// only with all four present. It then disables chk_BestFlag unless comSetting contains
        /// "21" and comTerm is not "0": setting "1,21" with term "3" leaves the box enabled, while
        /// term "0" disables it.
        /// </summary>
        private void validateForm()
        {
            if (((base.Session["Comid"] == null) || (base.Session["comUsername"] == null)) || ((base.Session["comSetting"] == null) || (base.Session["comTerm"] == null)))
            {
                base.Response.Redirect("Login.aspx?Prevurl=" + base.Request.CurrentExecutionFilePath.ToString());
            }
            string comSetting = base.Session["comSetting"].ToString();
            string comTerm = base.Session["comTerm"].ToString();
            if ((comSetting.IndexOf("21") < 0) || (comTerm == "0"))
            {
                this.chk_BestFlag.Enabled = false;
            }
        }

        /// <summary>
        /// Server-side repeat of the rule in validateForm, used at submit so a posted checkbox
        /// alone cannot set the flag; missing session values count as not allowed.
        /// </summary>
        private bool canSetBestFlag()
        {
            if ((base.Session["comSetting"] == null) || (base.Session["comTerm"] == null))
            {
                return false;
            }
            string setting = base.Session["comSetting"].ToString();
            string term = base.Session["comTerm"].ToString();
            return (setting.IndexOf("21") >= 0) && (term != "0");
        }

        private void create_web_basic()
        {
            // Reads the site settings for pub_Subid; a null reader leaves the site name and domain
            // unset.
            SqlDataReader reader = new Systems().System_Parameter_Title(this.pub_Subid);
            if (reader != null)
            {
                // A site whose WebState reads "False" gets only its close notice, and Response.End
                // stops the page so nothing else is rendered.
                if (reader["WebState"].ToString() == "False")
                {
                    base.Response.Write(reader["CloseInfo"].ToString());
                    reader.Close();
                    base.Response.End();
                }
                this.pub_WebName = reader["WebName"].ToString();
                this.pub_WebDomain = reader["WebDomain"].ToString();
                reader.Close();
            }
        }

        /// <summary>
        /// Hooks Page_Load to the Load event during initialisation, then lets the base class raise
        /// Init.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Binds top-level job types (Parentid 0, Jid above 1000) to ddl_JobType, then fills
        /// lib_JobTypeBox with the first bound entry and its children. After DataBind the first
        /// item is selected, so selectedValue is that entry's Jid. Sorting by Parentid puts the
        /// top-level row (Parentid 0) ahead of its children, which get a "- " prefix; Jid 1001 "A"
        /// with child 1005 "B" shows "A" then "- B".
        /// </summary>
        private void BindDropDownList_JobType()
        {
            string sqlstring = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
            DataView view = new DataView();
            view = this.dbbase.ReaderDataView(sqlstring);
            this.ddl_JobType.DataSource = view;
            this.ddl_JobType.DataValueField = "Jid";
            this.ddl_JobType.DataTextField = "cnJobName";
            this.ddl_JobType.DataBind();
            view.Dispose();
            string selectedValue = this.ddl_JobType.SelectedValue.ToString();
            sqlstring = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + selectedValue + " or Parentid=" + selectedValue + " Order By Parentid Asc,Orderid Asc";
            SqlDataReader reader = this.dbbase.ReaderRows(sqlstring);
            while (reader.Read())
            {
                if (selectedValue == reader["Jid"].ToString())
                {
                    this.lib_JobTypeBox.Items.Add(new ListItem(reader["cnJobName"].ToString(), reader["Jid"].ToString()));
                }
                else
                {
                    this.lib_JobTypeBox.Items.Add(new ListItem("- " + reader["cnJobName"].ToString(), reader["Jid"].ToString()));
                }
            }
            reader.Close();
        }

        /// <summary>
        /// Answers a picker request by writing the entry for id and its children as comma-separated
        /// "Jid|name" pairs, then ending the response. The first row in Parentid order has no
        /// prefix and later rows get "- ". Rows (1001,"A") and (1005,"B") build ",1001|A,1005|- B",
        /// and Substring(1) drops the leading comma to give "1001|A,1005|- B". No matching rows
        /// gives an empty body.
        /// </summary>
        private void Load_JobTypeBox(string id)
        {
            string reply = "";
            int parsedId;
            // TryParse keeps the id numeric before it is placed in the query text; a non-number
            // ends the response with an empty reply.
            if (!int.TryParse(id, out parsedId))
            {
                base.Response.Write(reply);
                base.Response.End();
                return;
            }
            string sqlstring = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + parsedId + " or Parentid=" + parsedId + " Order By Parentid Asc,Orderid Asc";
            DataSet set = new DataSet();
            set = this.dbbase.ReaderDataSet(sqlstring);
            if (set.Tables[0].Rows.Count != 0)
            {
                reply = reply + "," + set.Tables[0].Rows[0][0].ToString() + "|" + set.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < set.Tables[0].Rows.Count; i++)
                {
                    reply = reply + "," + set.Tables[0].Rows[i][0].ToString() + "|- " + set.Tables[0].Rows[i][1].ToString();
                }
                reply = reply.Substring(1);
            }
            base.Response.Write(reply);
            base.Response.End();
        }

        /// <summary>
        /// Place counterpart of BindDropDownList_JobType: binds top-level places with Pid above
        /// 1000, takes the first as selected and lists it and its children in lib_WorkPlaceBox,
        /// with "- " before each child.
        /// </summary>
        private void LoadCompany_WorkPlace()
        {
            string sqlstring = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            DataView view = new DataView();
            view = this.dbbase.ReaderDataView(sqlstring);
            this.ddl_WorkPlace.DataSource = view;
            this.ddl_WorkPlace.DataValueField = "Pid";
            this.ddl_WorkPlace.DataTextField = "cnPlaceName";
            this.ddl_WorkPlace.DataBind();
            view.Dispose();
            string selectedValue = this.ddl_WorkPlace.SelectedValue.ToString();
            sqlstring = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + selectedValue + " or Parentid=" + selectedValue + " Order By Parentid Asc,Orderid Asc";
            SqlDataReader reader = this.dbbase.ReaderRows(sqlstring);
            while (reader.Read())
            {
                if (selectedValue == reader["Pid"].ToString())
                {
                    this.lib_WorkPlaceBox.Items.Add(new ListItem(reader["cnPlaceName"].ToString(), reader["Pid"].ToString()));
                }
                else
                {
                    this.lib_WorkPlaceBox.Items.Add(new ListItem("- " + reader["cnPlaceName"].ToString(), reader["Pid"].ToString()));
                }
            }
            reader.Close();
        }

        /// <summary>
        /// Place counterpart of Load_JobTypeBox: writes "Pid|name" pairs for the place and its
        /// sub-places, then ends the response; a non-integer id or no rows gives an empty reply.
        /// </summary>
        private void Load_WorkPlaceBox(string id)
        {
            string reply = "";
            int parsedId;
            if (!int.TryParse(id, out parsedId))
            {
                base.Response.Write(reply);
                base.Response.End();
                return;
            }
            string sqlstring = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + parsedId + " or Parentid=" + parsedId + " Order By Parentid Asc,Orderid Asc";
            DataSet set = new DataSet();
            set = this.dbbase.ReaderDataSet(sqlstring);
            if (set.Tables[0].Rows.Count != 0)
            {
                reply = reply + "," + set.Tables[0].Rows[0][0].ToString() + "|" + set.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < set.Tables[0].Rows.Count; i++)
                {
                    reply = reply + "," + set.Tables[0].Rows[i][0].ToString() + "|- " + set.Tables[0].Rows[i][1].ToString();
                }
                reply = reply.Substring(1);
            }
            base.Response.Write(reply);
            base.Response.End();
        }

        /// <summary>
        /// Lists degrees in Orderid order, showing cnName with Mid as the value.
        /// </summary>
        private void BindDropDownList_Degree()
        {
            string sqlstring = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
            SqlDataReader reader = this.dbbase.ReaderRows(sqlstring);
            while (reader.Read())
            {
                this.ddl_Degree.Items.Add(new ListItem(reader["cnName"].ToString(), reader["Mid"].ToString()));
            }
            reader.Close();
        }

        private void BindDropDownList_Age()
        {
            // Ages 18 to 60 inclusive, giving 43 entries in each list, with text equal to value.
            for (int i = 18; i <= 60; i++)
            {
                this.ddl_MinAge.Items.Add(new ListItem(i.ToString(), i.ToString()));
                this.ddl_MaxAge.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
        }

        private void BindDropDownList_LanguageSign()
        {
            string sqlstring = "Select LID,cnName From [bst_System_Language] Order by Orderid Asc";
            SqlDataReader reader = this.dbbase.ReaderRows(sqlstring);
            while (reader.Read())
            {
                this.ddl_LanguageSign.Items.Add(new ListItem(reader["cnName"].ToString(), reader["LID"].ToString()));
            }
            reader.Close();
        }

        /// <summary>
        /// Fills the department list for the signed-in company user and prefills the contact fields
        /// from the first row of the account's basic record; if no row comes back, the contact
        /// fields stay empty.
        /// </summary>
        private void create_job_basic()
        {
            // Same login redirect as validateForm, repeated because this method reads the two
            // session values directly.
            if ((base.Session["Comid"] == null) || (base.Session["comUsername"] == null))
            {
                base.Response.Redirect("Login.aspx?Prevurl=" + base.Request.CurrentExecutionFilePath.ToString());
            }
            string comid = base.Session["Comid"].ToString();
            string comUsername = base.Session["comUsername"].ToString();
            SqlDataReader reader = this.cominfo.Company_Department_ListReader(comid, comUsername);
            while (reader.Read())
            {
                this.ddl_Department.Items.Add(new ListItem(reader["DeName"].ToString(), reader["Mid"].ToString()));
            }
            reader.Close();
            reader = this.cominfo.Company_Account_ReadBasic(comid, comUsername);
            if (reader.Read())
            {
                this.txt_Linkman.Text = reader["Linkman"].ToString();
                this.txt_Phone.Text = reader["Phone"].ToString();
                this.txt_Fax.Text = reader["Fax"].ToString();
                this.txt_Email.Text = reader["Email"].ToString();
                this.txt_PostCode.Text = reader["PostCode"].ToString();
                this.txt_Address.Text = reader["Address"].ToString();
            }
            reader.Close();
        }

        /// <summary>
        /// Reads every field and cleans the text through bll.ReplaceString, or ReplaceRichString
        /// for the description. It turns the checkboxes into "0"/"1" strings and passes 35 string
        /// arguments to Company_JobTemplate_Add. All of them are strings, so their order must match
        /// that method's parameter list exactly.
        /// </summary>
        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            // Same session guard as create_job_basic; a postback after the session has expired
            // goes back to the login page.
            if ((base.Session["Comid"] == null) || (base.Session["comUsername"] == null))
            {
                base.Response.Redirect("Login.aspx?Prevurl=" + base.Request.CurrentExecutionFilePath.ToString());
            }
            string comid = base.Session["Comid"].ToString();
            string comUsername = base.Session["comUsername"].ToString();
            string templateName = this.bll.ReplaceString(this.txt_TemplateName.Text.ToString());
            string jobName = this.bll.ReplaceString(this.txt_JobName.Text.ToString());
            string jobProperty = this.bll.ReplaceString(this.rbn_JobProperty.SelectedValue.ToString());
            string jobNumber = this.bll.ReplaceString(this.txt_JobNo.Text.ToString());
            string department = this.bll.ReplaceString(this.ddl_Department.SelectedValue.ToString());
            string mans = this.bll.ReplaceString(this.txt_Mans.Text.ToString());
            string validate = this.bll.ReplaceString(this.txt_ValidityDays.Text.ToString());
            // Job type and work place are read from the hidden inputs hid_JobType and
            // hid_WorkPlace, not from the drop-downs or list boxes shown on the page.
            string jobtype = this.bll.ReplaceString(this.hid_JobType.Value.ToString());
            string workplace = this.bll.ReplaceString(this.hid_WorkPlace.Value.ToString());
            string jobdesc = this.bll.ReplaceRichString(this.txt_JobDesc.Text.ToString());
            string monthpay = this.bll.ReplaceString(this.ddl_MonthPay.SelectedValue.ToString());
            string astalk = "0";
            if (this.chk_Astalk.Checked)
            {
                astalk = "1";
            }
            string otherpay = this.bll.ReplaceString(this.txt_OtherPay.Text.ToString());
            string resumelang = this.bll.ReplaceString(this.ddl_ResumeLang.SelectedValue.ToString());
            string degreeid = this.bll.ReplaceString(this.ddl_Degree.SelectedValue.ToString());
            string workyears = this.bll.ReplaceString(this.ddl_WorkYears.SelectedValue.ToString());
            string gender = this.bll.ReplaceString(this.ddl_Sex.SelectedValue.ToString());
            string minage = this.bll.ReplaceString(this.ddl_MinAge.SelectedValue.ToString());
            string maxage = this.bll.ReplaceString(this.ddl_MaxAge.SelectedValue.ToString());
            string languagesign = this.bll.ReplaceString(this.ddl_LanguageSign.SelectedValue.ToString());
            string languagelevel = this.bll.ReplaceString(this.ddl_LanguageLevel.SelectedValue.ToString());
            string linkman = this.bll.ReplaceString(this.txt_Linkman.Text.ToString());
            string phone = this.bll.ReplaceString(this.txt_Phone.Text.ToString());
            // The keep flags are inverted: a checked chk_PhoneKeep sends "0" and an unchecked one
            // sends "1". chk_EmailKeep below works the same way, while the other checkboxes send
            // "1" when checked.
            string phonekeep = "1";
            if (this.chk_PhoneKeep.Checked)
            {
                phonekeep = "0";
            }
            string fax = this.bll.ReplaceString(this.txt_Fax.Text.ToString());
            string email = this.bll.ReplaceString(this.txt_Email.Text.ToString());
            string emailkeep = "1";
            if (this.chk_EmailKeep.Checked)
            {
                emailkeep = "0";
            }
            string testaddress = this.bll.ReplaceString(this.txt_TestAddress.Text.ToString());
            string postcode = this.bll.ReplaceString(this.txt_PostCode.Text.ToString());
            string address = this.bll.ReplaceString(this.txt_Address.Text.ToString());
            string accept = "0";
            if (this.chk_Accept.Checked)
            {
                accept = "1";
            }
            string autoreply = "0";
            if (this.chk_AutoReply.Checked)
            {
                autoreply = "1";
            }
            string bestflag = "0";
            // Set only when the box is checked and canSetBestFlag still allows it; otherwise "0"
            // is stored even if the box was posted as checked.
            if (this.chk_BestFlag.Checked && this.canSetBestFlag())
            {
                bestflag = "1";
            }
            string addResult = this.cominfo.Company_JobTemplate_Add(comid, comUsername, templateName, jobName, jobProperty, jobNumber, department, mans, validate, jobtype, workplace, jobdesc, monthpay, astalk, otherpay, resumelang, degreeid, workyears, gender, minage, maxage, languagesign, languagelevel, linkman, phone, phonekeep, fax, email, emailkeep, testaddress, postcode, address, accept, autoreply, bestflag);
            // A "0" from the add call is the failure signal and shows an error in lbl_Error on the
            // same form. Any other result writes a success alert and moves to
            // Com_Job_Template.aspx.
            if (addResult == "0")
            {
                this.lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您提交的数据是否符合标准";
            }
            else
            {
                base.Response.Write("<script>alert('操作成功！');location.href='Com_Job_Template.aspx';</script>");
            }
        }
    }
}
