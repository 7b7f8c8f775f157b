/*
 * Lets a logged-in company user edit one saved job-posting template, chosen by the Tmpid request
 * value, and save it back through CompanyDB. On the first request the page checks the session and
 * fills the lookup lists for job types, places, degrees, ages, languages and departments. It then
 * copies the template's stored values into the controls. The same URL also answers lookups: when a
 * jobtypeid or workplaceid value is present, it writes a comma-separated id|name list of that
 * entry and its children and ends the response instead of rendering the page. Saving reads every
 * control, passes the text through Publics helpers and hands the values to
 * Company_JobTemplate_Update. Multi-selections travel as pipe-separated strings in hidden fields.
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

namespace DranoVio.c_Company
{
    /// <summary>
    /// Code-behind for the template edit form; each declared control field is bound by name to its
    /// markup control, and the four Components helpers below are created fresh with each page
    /// instance.
    /// </summary>
    public class Com_Job_TemplateUpdate : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txt_ValidityDays;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ValidityDays;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_ValidityDays;
        protected System.Web.UI.WebControls.RangeValidator rav_ValidityDays;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Mans;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Mans;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobType;
        /// <summary>
        /// Site name and domain are set only by Webinit on a first (non-postback) request; as plain
        /// fields they are not kept in ViewState, so on postbacks they stay null.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        /// <summary>
        /// Copy of Session["Subid"], refreshed on every request in Page_Load and passed to
        /// System_Parameter_Title.
        /// </summary>
        public string pub_Subid;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkPlace;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobDesc;
        protected System.Web.UI.WebControls.DropDownList ddl_MaxAge;
        protected System.Web.UI.WebControls.DropDownList ddl_MinAge;
        protected System.Web.UI.WebControls.TextBox txt_TemplateName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_TemplateName;
        protected System.Web.UI.WebControls.TextBox txt_JobName;
        protected System.Web.UI.WebControls.RadioButtonList rbn_JobProperty;
        protected System.Web.UI.WebControls.TextBox txt_JobNo;
        protected System.Web.UI.WebControls.DropDownList ddl_Department;
        protected System.Web.UI.WebControls.TextBox txt_Mans;
        protected System.Web.UI.WebControls.TextBox txt_JobDesc;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.Label lbl_Language;
        protected System.Web.UI.WebControls.DropDownList ddl_JobType;
        /// <summary>
        /// Flat list built by Com_JobType_Select: the first top-level job type followed by its
        /// children, each child prefixed with "- ".
        /// </summary>
        protected System.Web.UI.WebControls.ListBox lib_JobTypeBox;
        /// <summary>
        /// Holds the template's saved job types; each item's value is one "id-id" piece of the
        /// stored string, and every added item is pre-selected.
        /// </summary>
        protected System.Web.UI.WebControls.ListBox lib_JobType;
        /// <summary>
        /// Carries the raw pipe-separated job type string. The submit handler saves this value
        /// rather than the items in lib_JobType, so whatever it holds at postback is what gets
        /// stored.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobType;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
        protected System.Web.UI.WebControls.ListBox lib_WorkPlaceBox;
        protected System.Web.UI.WebControls.ListBox lib_WorkPlace;
        /// <summary>
        /// Same role as hid_JobType, for work places.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlace;
        protected System.Web.UI.WebControls.DropDownList ddl_MonthPay;
        protected System.Web.UI.WebControls.CheckBox chk_Astalk;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_MonthPay;
        protected System.Web.UI.WebControls.TextBox txt_OtherPay;
        protected System.Web.UI.WebControls.DropDownList ddl_Degree;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
        protected System.Web.UI.WebControls.DropDownList ddl_Sex;
        protected System.Web.UI.WebControls.DropDownList ddl_LanguageSign;
        protected System.Web.UI.WebControls.TextBox txt_Linkman;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
        protected System.Web.UI.WebControls.TextBox txt_Phone;
        protected System.Web.UI.WebControls.CheckBox chk_PhoneKeep;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
        protected System.Web.UI.WebControls.TextBox txt_Fax;
        protected System.Web.UI.WebControls.TextBox txt_Email;
        protected System.Web.UI.WebControls.CheckBox chk_EmailKeep;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
        protected System.Web.UI.WebControls.TextBox txt_PostCode;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_PostCode;
        protected System.Web.UI.WebControls.TextBox txt_Address;
        protected System.Web.UI.WebControls.TextBox txt_TestAddress;
        protected System.Web.UI.WebControls.CheckBox chk_Accept;
        protected System.Web.UI.WebControls.CheckBox chk_AutoReply;
        protected System.Web.UI.WebControls.DropDownList ddl_ResumeLang;
        protected System.Web.UI.WebControls.DropDownList ddl_LanguageLevel;
        protected System.Web.UI.WebControls.CheckBox chk_BestFlag;
        /// <summary>
        /// Helpers used below: Publics for IsNumeric and the Replace methods, Database for the
        /// lookup queries, Systems for id-to-name reads, CompanyDB for departments, the template
        /// read and the update.
        /// </summary>
        private Components.Publics _bll_CmP = new Components.Publics();
        private Components.Database _bll_DB = new Components.Database();
        private Components.Systems _bll_COM = new Components.Systems();
        private Components.CompanyDB _bll_ComDB = new Components.CompanyDB();
        
        #region "Property 一类型id,二工作地区id"
        /// <summary>
        /// Parent job type id for a lookup request. ViewState is checked before the request, and
        /// Request[...] searches the query string, form, cookies and server variables in turn; an
        /// absent or empty value gives "", which Page_Load treats as no lookup.
        /// </summary>
        private string getjobtypeid
        {
            set { ViewState["jobtypeid"] = value; }
            get 
            {
                if (ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "")
                    return ViewState["jobtypeid"].ToString();
                else if (Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
                    return Request["jobtypeid"];
                else
                    return "";
            }
        }
        /// <summary>
        /// Same lookup rule as getjobtypeid, for a work place id.
        /// </summary>
        private string getworkplaceid
        {
            set { ViewState["workplaceid"] = value; }
            get 
            {
                if (ViewState["workplaceid"] != null && ViewState["workplaceid"].ToString() != "")
                    return ViewState["workplaceid"].ToString();
                else if (Request["workplaceid"] != null && Request["workplaceid"].ToString() != "")
                    return Request["workplaceid"];
                else
                    return "";
            }
        }
        #endregion

        /// <summary>
        /// Runs on every request, and the order matters: the session gate comes first, then
        /// first-load setup, then the lookup checks, then the remaining first-load fills. A lookup
        /// request therefore ends before degrees, ages, languages and the template are loaded.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面

            if (Session["Subid"] == null)//判断用户是否已经登录
                Response.Redirect("../Index.aspx");
            else
            {
                // Refreshed on every request, because Webinit and the session-based code read it
                // after this point.
                pub_Subid = Session["Subid"].ToString();

                //初始化下拉框；
                if (!this.Page.IsPostBack)
                {
                    // Must run before the fills: it can redirect to Login.aspx when company
                    // session keys are missing, and it decides whether chk_BestFlag is enabled.
                    Com_Save_Session();//保存表单

                    Webinit();
                    Com_JobType_Select();//职位下拉框；
                    // Added only on first load; control attributes set here are kept in view
                    // state, so they still render after postbacks.
                    ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeBox(this);");//写javascript，引发事件；
                    Com_Place_Select();//工作地区；
                    ddl_WorkPlace.Attributes.Add("onchange", "XmlPost_WorkPlaceBox(this);");//写javascript，引发事件；
                }

                //加载职位类型-二级；若没有，则返回空；
                if (this.getjobtypeid != "")
                    Com_JobType_JobName(this.getjobtypeid);
                //加载工作地区-二级；若没有，则返回空；
                if (this.getworkplaceid != "")
                    Com_WorkPlace_PlaceName(this.getworkplaceid);

                // Second first-load block, kept apart from the first so that the lookup checks
                // above run between them.
                if (!this.Page.IsPostBack)
                {
                    //加载最低学历；
                    Com_Degree_Select();                    
                    //加载最小年龄、最大年龄；
                    Com_Age_Select();
                    //加载语种；
                    Com_Language_Select();
                    //加载职位部门及模板内容；
                    Com_Job_Template_Read();
                }

            }
        }

        #region //WEB Init
        private void Webinit()
        {
            Components.Systems bll_Sys=new Components.Systems();
            System.Data.SqlClient.SqlDataReader dr;
            //异常处理三段式判断分支
            dr=bll_Sys.System_Parameter_Title(pub_Subid);
            // A null reader leaves pub_WebName and pub_WebDomain null, and the page carries on.
            if(dr!=null)
            {
                // WebState is compared as the text "False"; on a match the CloseInfo text replaces
                // the page and Response.End stops the request.
                if(dr["WebState"].ToString()=="False")
                {
                    Response.Write(dr["CloseInfo"].ToString());//WEB站点已经暂时关闭！请稍后进入。
                    dr.Close();
                    Response.End();
                }
                pub_WebName=dr["WebName"].ToString();
                pub_WebDomain=dr["WebDomain"].ToString();
                dr.Close();/*数据库连接一定没有释放，否则报错*/
            }
        }
        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent hooks Page_Load before base.OnInit runs, so the handler is
        /// registered by the time the Load event fires.
        /// </summary>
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

        #region Method

        ////////////////////////////////////////////////////////////
        //简易处理多选框：职位类型；
        private void Com_JobType_Select()
        {
            // Top-level job types only (Parentid 0 and Jid above 1000), in Orderid order, bound to
            // ddl_JobType.
            string jtSql=@"Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
            DataView dv = new DataView();
            dv = _bll_DB.ReaderDataView(jtSql);
            this.ddl_JobType.DataSource = dv;
            this.ddl_JobType.DataValueField = "Jid";
            this.ddl_JobType.DataTextField = "cnJobName";
            this.ddl_JobType.DataBind();

            dv.Dispose();

            // After DataBind no item is explicitly chosen, and a populated DropDownList then
            // reports its first item. The list box below is therefore seeded with the first
            // top-level type and its children.
            string Jid = this.ddl_JobType.SelectedValue.ToString();
            // Ordering by Parentid puts the selected row (Parentid 0) ahead of its children, which
            // all have Parentid equal to that id.
            string SqlText = "Select Jid,cnJobName From [bst_System_JobType] Where Jid="+Jid+" or Parentid="+Jid+" Order By Parentid Asc,Orderid Asc";
            SqlDataReader dr = _bll_DB.ReaderRows(SqlText);
            while (dr.Read())
            {
                // The parent row is shown as is and each child gets a "- " prefix; for example,
                // Jid 1001 "A" with children 1002 "B" and 1003 "C" gives "A", "- B", "- C".
                if (Jid ==dr["Jid"].ToString())
                    this.lib_JobTypeBox.Items.Add(new System.Web.UI.WebControls.ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));
                else
                    this.lib_JobTypeBox.Items.Add(new System.Web.UI.WebControls.ListItem("- " + dr["cnJobName"].ToString(), dr["Jid"].ToString()));
            }
            dr.Close();
        }
        /*关联选择*/
        private void Com_JobType_JobName(string jid)
        {
            int jobtypeid;
            // A non-numeric id ends the request with an empty body; only the parsed int, not the
            // raw text, goes into the SQL.
            if (!int.TryParse(jid, out jobtypeid))
            {
                Response.End();
                return;
            }
            string testSql=@"Select Jid,cnJobName From [bst_System_JobType] Where Jid="+jobtypeid+" or Parentid="+jobtypeid+" Order By Parentid Asc,Orderid Asc";
            string jobtypes = "";
            DataSet ds = new DataSet();
            ds = _bll_DB.ReaderDataSet(testSql);//直接使用，无需使用var_bll_DB.DataAdapter；
            // Builds the reply as id|name pairs joined by commas, with the first row unprefixed
            // and the rest given "- ". Rows (1001,A), (1002,B), (1003,C) give ",1001|A,1002|-
            // B,1003|- C", and dropping the first character yields "1001|A,1002|- B,1003|- C". No
            // rows leave the reply empty.
            if (ds.Tables[0].Rows.Count != 0)
            {
                jobtypes = jobtypes + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < ds.Tables[0].Rows.Count; i++)
                    jobtypes = jobtypes + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
                jobtypes = jobtypes.Substring(1);//注意：javascript传的第一个字符是","，所以在这儿要去掉；
            }

            // The list is the whole response body; Response.End stops processing so no page HTML
            // follows it.
            Response.Write(jobtypes);
            Response.End();
        }

        ////////////////////////////////////////////////////////////////
        //简易处理多选框；
        private void Com_Place_Select()
        {
            // Same two-step fill as Com_JobType_Select, using bst_System_Place and Pid.
            string testSql=@"Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            DataView dv = new DataView();
            dv = _bll_DB.ReaderDataView(testSql);
            this.ddl_WorkPlace.DataSource = dv;
            this.ddl_WorkPlace.DataValueField = "Pid";
            this.ddl_WorkPlace.DataTextField = "cnPlaceName";
            this.ddl_WorkPlace.DataBind();

            dv.Dispose();

            // The first top-level place, since SelectedValue reports the first item when none was
            // chosen.
            string Pid = this.ddl_WorkPlace.SelectedValue.ToString();
            string SqlText = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + Pid + " or Parentid=" + Pid + " Order By Parentid Asc,Orderid Asc";
            SqlDataReader dr = _bll_DB.ReaderRows(SqlText);
            while (dr.Read())
            {
                if (Pid == dr["Pid"].ToString())
                    this.lib_WorkPlaceBox.Items.Add(new System.Web.UI.WebControls.ListItem(dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
                else
                    this.lib_WorkPlaceBox.Items.Add(new System.Web.UI.WebControls.ListItem("- " + dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
            }
            dr.Close();
        }
        /*关联选择*/
        private void Com_WorkPlace_PlaceName(string pid)
        {
            int placeid;
            // Same parsing and reply format as Com_JobType_JobName; a non-numeric id yields an
            // empty body.
            if (!int.TryParse(pid, out placeid))
            {
                Response.End();
                return;
            }
            string testSql=@"Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+placeid+" or Parentid="+placeid+" Order By Parentid Asc,Orderid Asc";
            string jobtypes = "";
            DataSet ds = new DataSet();
            ds = _bll_DB.ReaderDataSet(testSql);//直接使用，无需使用var_bll_DB.DataAdapter；
            // For example, place rows (1001,X), (1010,Y) give "1001|X,1010|- Y".
            if (ds.Tables[0].Rows.Count != 0)
            { 
                jobtypes=jobtypes + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < ds.Tables[0].Rows.Count; i++)
                    jobtypes = jobtypes + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
                jobtypes = jobtypes.Substring(1);//注意：javascript传的第一个字符是","，所以在这儿要去掉；
            }

            Response.Write(jobtypes);
            Response.End();
        }
        ////////////////////////////////////////////////////////////
        private void Com_Degree_Select()
        {
            // Degree options keep the query's Orderid order; their values are Mid, which the
            // template's Degree column is later matched against.
            string SqlText = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";

            SqlDataReader dr = _bll_DB.ReaderRows(SqlText);
            while (dr.Read())
            {
                this.ddl_Degree.Items.Add(new System.Web.UI.WebControls.ListItem(dr["cnName"].ToString(), dr["Mid"].ToString()));
            }
            dr.Close();
        }
        ////////////////////////////////////////////////////////////
        //循环；
        private void Com_Age_Select()
        {
            // Inclusive range 18 to 60, so each age list gets the same 43 entries; a stored MinAge
            // or MaxAge outside that range has no matching item.
            for (int i = 18; i <= 60; i++)
            {
                this.ddl_MinAge.Items.Add(new System.Web.UI.WebControls.ListItem(i.ToString(), i.ToString()));
                this.ddl_MaxAge.Items.Add(new System.Web.UI.WebControls.ListItem(i.ToString(), i.ToString()));
            }
        }
        ////////////////////////////////////////////////////////////
        private void Com_Language_Select()
        {
            // Language values are LID, which the template's LanguageSign column is later matched
            // against.
            string SqlText = "Select LID,cnName From [bst_System_Language] Order by Orderid Asc";

            SqlDataReader dr = _bll_DB.ReaderRows(SqlText);
            while (dr.Read())
            {
                this.ddl_LanguageSign.Items.Add(new System.Web.UI.WebControls.ListItem(dr["cnName"].ToString(), dr["LID"].ToString()));
            }
            dr.Close();
        }

        ////////////////////////////////////////////////////////////
        //读取部门及模板内容；
        private void Com_Job_Template_Read()
        {
            // Tmpid defaults to "0" and is replaced only when it is present and accepted by
            // IsNumeric. The result is also put into the login return URL, so the user comes back
            // to the same template.
            string comid="0";
            if (Request.Params["Tmpid"] != null && Request.Params["Tmpid"].ToString() != "" && _bll_CmP.IsNumeric(Request.Params["Tmpid"].ToString())) { comid = _bll_CmP.ReplaceString(Request.Params["Tmpid"].ToString()); }
            // Response.Redirect with one argument ends the request, so the Session reads below
            // only run when both keys are present.
            if (Session["Comid"] == null || Session["comUsername"] == null  )
            {
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() +"?Tmpid="+ comid.ToString());//传递这个界面，方便返回；
            }
            string comrowid = Session["Comid"].ToString();
            string comusername = Session["comUsername"].ToString();

            //查询部门：
            SqlDataReader dr = _bll_ComDB.Company_Department_ListReader(comrowid, comusername);
            // Departments are loaded before the template so that the saved Department value can be
            // matched against them.
            while (dr.Read())
            {
                ddl_Department.Items.Add(new System.Web.UI.WebControls.ListItem(dr["DeName"].ToString(), dr["Mid"].ToString()));
            }
            dr.Close();

            // Only the first row of this reader is used.
            dr = _bll_ComDB.Company_JobTemplate_Read(comrowid, comusername, Convert.ToInt32(comid));
            if (dr.Read())
            {
                string jobproperty = dr["JobProperty"].ToString();
                // DBNull.Value.ToString() is the empty string, so these checks skip a NULL or
                // empty column and leave the control at its default.
                if (jobproperty != DBNull.Value.ToString())
                {
                    rbn_JobProperty.SelectedValue = jobproperty;
                }
                string department = dr["Department"].ToString();//2006-01-09;
                if (department != DBNull.Value.ToString())
                {//2006-01-09;//任何查询读取，都需要加上判断，数据为空时，系统误差；
                    // Sets SelectedValue only when a matching item exists, because assigning a
                    // value that is absent from a populated list throws. A department that is no
                    // longer listed simply stays unselected.
                    for (int i = 0; i < ddl_Department.Items.Count; i++)
                        if (ddl_Department.Items[i].Value.ToString() == department)
                            ddl_Department.SelectedValue = department;
                }//2006-01-09;
                string monthpay = dr["MonthPay"].ToString();
                if (monthpay != DBNull.Value.ToString())
                {
                    ddl_MonthPay.SelectedValue = monthpay;
                }
                // A stored Astalk of "1" means checked; the submit handler writes the same mapping
                // back.
                chk_Astalk.Checked = false;
                if (dr["Astalk"].ToString() == "1")
                {
                    chk_Astalk.Checked = true;
                }
                string jobtype = dr["JobType"].ToString();
                if (jobtype != DBNull.Value.ToString())
                {
                    // The stored format is "id-id" pieces, each followed by "|"; the loop stops
                    // before the last element, the empty tail after the final "|". For example,
                    // "1001-1005|1002-1010|" splits into three elements and adds two items. Each
                    // piece must contain "-" so that both ids exist.
                    string[] jobtypes = jobtype.Split('|');
                    for (int i = 0; i < jobtypes.Length-1; i++)
                    {   
                        string[] jobtypeid = jobtypes[i].ToString().Split('-');
                        string jobtypename = "";
                        jobtypename = _bll_COM.System_JobType_Read(jobtypeid[0].ToString(), jobtypeid[1].ToString(), "1");
                        // An empty name from System_JobType_Read drops that piece from the list
                        // box, while hid_JobType still keeps the full string.
                        if (jobtypename != "")
                        {
                            this.lib_JobType.Items.Add(new ListItem(jobtypename, jobtypes[i].ToString()));
                            this.lib_JobType.Items[this.lib_JobType.Items.Count - 1].Selected = true;
                        }
                    }
                    // The hidden field keeps the raw string, so an unchanged selection is saved
                    // back exactly as it was loaded.
                    this.hid_JobType.Value = jobtype;//保存隐藏值；
                }
                string workplace = dr["WorkPlace"].ToString();
                if (workplace != DBNull.Value.ToString())
                {
                    // Same "id-id|" format and parsing as job types, with names from
                    // System_Place_Read.
                    string[] workplaces = workplace.Split('|');
                    for (int i = 0; i < workplaces.Length - 1; i++)
                    {
                        string[] workplaceid = workplaces[i].ToString().Split('-');
                        string workplacename = "";
                        workplacename = _bll_COM.System_Place_Read(workplaceid[0].ToString(), workplaceid[1].ToString(), "1");
                        if (workplacename != "")
                        {
                            this.lib_WorkPlace.Items.Add(new ListItem(workplacename, workplaces[i].ToString()));
                            this.lib_WorkPlace.Items[this.lib_WorkPlace.Items.Count - 1].Selected = true;
                        }
                    }
                    this.hid_WorkPlace.Value = workplace;//保存隐藏值；
                }
                string degree = dr["Degree"].ToString();
                if (degree != DBNull.Value.ToString())
                {
                    ddl_Degree.SelectedValue = degree;
                }
                string workyears = dr["WorkYears"].ToString();
                if (workyears != DBNull.Value.ToString())
                {
                    ddl_WorkYears.SelectedValue = workyears;
                }
                string sex = dr["Sex"].ToString();
                if (sex != DBNull.Value.ToString())
                {
                    ddl_Sex.SelectedValue = sex;
                }
                string minage = dr["MinAge"].ToString();
                if (minage != DBNull.Value.ToString())
                {
                    ddl_MinAge.SelectedValue = minage;
                }
                string maxage = dr["MaxAge"].ToString();
                if (maxage != DBNull.Value.ToString())
                {
                    ddl_MaxAge.SelectedValue = maxage;
                }
                string languagesign = dr["LanguageSign"].ToString();
                if (languagesign != DBNull.Value.ToString())
                {
                    ddl_LanguageSign.SelectedValue = languagesign;
                }
                string languagelevel = dr["LanguageLevel"].ToString();
                if (languagelevel != DBNull.Value.ToString())
                {
                    ddl_LanguageLevel.SelectedValue = languagelevel;
                }
                string reslang = dr["ResumeLang"].ToString();
                if (reslang != DBNull.Value.ToString())
                {
                    ddl_ResumeLang.SelectedValue = reslang;
                }
                // Plain text columns are copied straight in; a NULL column becomes an empty box.
                txt_TemplateName.Text = dr["TemplateName"].ToString();
                txt_JobName.Text = dr["JobName"].ToString();
                txt_JobNo.Text = dr["JobNo"].ToString();
                txt_ValidityDays.Text = dr["ValidityDays"].ToString();
                txt_Mans.Text = dr["Mans"].ToString();
                txt_JobDesc.Text = dr["JobDesc"].ToString();
                txt_OtherPay.Text = dr["OtherPay"].ToString();
                txt_Linkman.Text = dr["Linkman"].ToString();
                txt_Phone.Text = dr["Phone"].ToString();
                txt_Fax.Text = dr["Fax"].ToString();
                txt_Email.Text = dr["Email"].ToString();
                txt_PostCode.Text = dr["PostCode"].ToString();
                txt_Address.Text = dr["Address"].ToString();
                txt_TestAddress.Text = dr["TestAddress"].ToString();
                chk_PhoneKeep.Checked = false;
                // PhoneKeep and EmailKeep are inverted: a stored "0" checks the box, and on submit
                // a checked box is written as "0" and an unchecked one as "1".
                if (dr["PhoneKeep"].ToString() == "0")
                {
                    chk_PhoneKeep.Checked = true;
                }
                chk_EmailKeep.Checked = false;
                if (dr["EmailKeep"].ToString() == "0")
                {
                    chk_EmailKeep.Checked = true;
                }
                // AcceptMail and AutoReply default to checked; only an explicit "0" clears them,
                // so NULL or any other value shows as checked.
                chk_Accept.Checked = true;
                if (dr["AcceptMail"].ToString() == "0")
                {
                    chk_Accept.Checked = false;
                }
                chk_AutoReply.Checked = true;
                if (dr["AutoReply"].ToString() == "0")
                {
                    chk_AutoReply.Checked = false;
                }
                // BestFlag is checked only for a stored "1".
                chk_BestFlag.Checked = false;
                if (dr["BestFlag"].ToString() == "1")
                {
                    chk_BestFlag.Checked = true;
                }
                dr.Close();
            }
            else
            {
                // No template row for this company and Tmpid, including the default "0", sends the
                // user to the error page with a Prevurl back to the template list.
                Response.Redirect("../c_Public/Error.aspx?Param=2002&Prevurl=../c_Company/Com_Job_Template.aspx");//数据被破坏；
                Response.End();//Script脚本，结束整个执行过程；
            }
        }
        
        ////////////////////////////////////////////////////////////
        //写数据；
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            // All server-side validators (required, regular expression and range) must pass;
            // otherwise the form re-renders with their messages and nothing is saved.
            if (!Page.IsValid)
                return;

            // Tmpid is read again from the request; Request.Params includes the query string, and
            // a postback to the same URL still carries it.
            string comid="0";
            if (Request.Params["Tmpid"] != null && Request.Params["Tmpid"].ToString() != "" && _bll_CmP.IsNumeric(Request.Params["Tmpid"].ToString())) { comid = _bll_CmP.ReplaceString(Request.Params["Tmpid"].ToString()); }

            // Redirect ends the request, so the Session reads below only run with both keys
            // present.
            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Tmpid=" + comid.ToString());//传递这个界面，方便返回；
            }

            string rightsql = null;
            string comrowid = Session["Comid"].ToString();
            string comusername = Session["comUsername"].ToString();
            string templatename = _bll_CmP.ReplaceString(txt_TemplateName.Text.ToString());
            string jobname = _bll_CmP.ReplaceString(txt_JobName.Text.ToString());
            string jobproperty = _bll_CmP.ReplaceString(rbn_JobProperty.SelectedValue.ToString());
            string jobno = _bll_CmP.ReplaceString(txt_JobNo.Text.ToString());//2006-01-09;
            string department = _bll_CmP.ReplaceString(ddl_Department.SelectedValue.ToString());//2006-01-09;
            string mans = _bll_CmP.ReplaceString(txt_Mans.Text.ToString());
            string validitydays = _bll_CmP.ReplaceString(txt_ValidityDays.Text.ToString());
            // Job types and places come from the hidden fields, not from the list boxes, so the
            // saved selection is whatever string those fields hold at postback.
            string jobtype = _bll_CmP.ReplaceString(hid_JobType.Value.ToString());
            string workplace = _bll_CmP.ReplaceString(hid_WorkPlace.Value.ToString());
            // The job description goes through ReplaceRichString, unlike the other text fields,
            // which use ReplaceString.
            string jobdesc = _bll_CmP.ReplaceRichString(txt_JobDesc.Text.ToString());
            string monthpay = _bll_CmP.ReplaceString(ddl_MonthPay.SelectedValue.ToString());
            // Checkbox flags become "1" or "0" strings, mirroring the mapping used when the
            // template was loaded.
            string astalk = "0";
            if (chk_Astalk.Checked)
            {
                astalk = "1";
            }
            string otherpay = _bll_CmP.ReplaceString(txt_OtherPay.Text.ToString());
            string reslang= _bll_CmP.ReplaceString(ddl_ResumeLang.SelectedValue.ToString());
            string degree = _bll_CmP.ReplaceString(ddl_Degree.SelectedValue.ToString());
            string workyears = _bll_CmP.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
            string sex = _bll_CmP.ReplaceString(ddl_Sex.SelectedValue.ToString());
            string minage = _bll_CmP.ReplaceString(ddl_MinAge.SelectedValue.ToString());
            string maxage = _bll_CmP.ReplaceString(ddl_MaxAge.SelectedValue.ToString());
            string languagesign = _bll_CmP.ReplaceString(ddl_LanguageSign.SelectedValue.ToString());
            string languagelevel = _bll_CmP.ReplaceString(ddl_LanguageLevel.SelectedValue.ToString());
            string linkman = _bll_CmP.ReplaceString(txt_Linkman.Text.ToString());
            string phone = _bll_CmP.ReplaceString(txt_Phone.Text.ToString());
            // Inverted as on load: a checked box is written as "0".
            string phonekeep = "1";
            if (chk_PhoneKeep.Checked)
            {
                phonekeep = "0";
            }
            string fax = _bll_CmP.ReplaceString(txt_Fax.Text.ToString());
            string email = _bll_CmP.ReplaceString(txt_Email.Text.ToString());
            string emailkeep = "1";
            if (chk_EmailKeep.Checked)
            {
                emailkeep = "0";
            }
            string testaddress = _bll_CmP.ReplaceString(txt_TestAddress.Text.ToString());
            string postcode = _bll_CmP.ReplaceString(txt_PostCode.Text.ToString());
            string address = _bll_CmP.ReplaceString(txt_Address.Text.ToString());
            // AcceptMail and AutoReply are written as "1" when checked, matching the
            // default-checked reading on load.
            string acceptmail = "0";
            if (chk_Accept.Checked)
            {
                acceptmail = "1";
            }
            string autoreply = "0";
            if (chk_AutoReply.Checked)
            {
                autoreply = "1";
            }
            string bestflag = "0";
            if (chk_BestFlag.Checked)
            {
                bestflag = "1";
            }

            // Arguments are passed in a fixed positional order; any change to the update method's
            // parameter list must be matched here.
            rightsql = _bll_ComDB.Company_JobTemplate_Update
               (comrowid, comusername, comid,
               templatename, 
               jobname,
               jobproperty,
               jobno,//2006-01-09;
               department,//2006-01-09;
               mans,
               validitydays, jobtype, workplace, jobdesc,
               monthpay, astalk, otherpay, reslang, degree, workyears, sex, minage,
               maxage, languagesign, languagelevel,
               linkman, phone, phonekeep, fax, email, emailkeep, testaddress,
               postcode, address, acceptmail, autoreply, bestflag
               );
            // A return value of "0" means the save failed and shows the message in lbl_Error; any
            // other value counts as success.
            if (rightsql == "0")
                this.lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您提交的数据是否符合标准";//修改样式标准
            else
            {
                // The script is written ahead of the page HTML and the page still renders; the
                // browser then shows the alert and moves to Com_Job_Template.aspx.
                Response.Write("<script>alert('职位模板保存成功！');location.href='Com_Job_Template.aspx';</script>");
            }
        }

        ////////////////////////////////////////////////////////////
        //设定一步一步的跳转；
        private void Com_Save_Session()
        {
            //添加模式不需要重定向；
            string comid="0";
            // Same Tmpid parsing as elsewhere, used here only to build the login return URL.
            if (Request.Params["Tmpid"] != null && Request.Params["Tmpid"].ToString() != "" && _bll_CmP.IsNumeric(Request.Params["Tmpid"].ToString())) { comid = _bll_CmP.ReplaceString(Request.Params["Tmpid"].ToString()); }

            // Unlike the other session checks, this one also needs comSetting and comTerm; any
            // missing key redirects to Login.aspx and ends the request.
            if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
            {
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Tmpid=" + comid.ToString());//传递这个界面，方便返回；
            }
            //修改模板界面需要重定向；
            string trueid = Session["comSetting"].ToString();
            // chk_BestFlag stays enabled only when comSetting contains "21" anywhere as a
            // substring and comTerm is not "0". For example, "3,21" with term "5" keeps it
            // enabled, while a term of "0" disables it. Enabled is kept in view state, so setting
            // it on first load lasts through postbacks.
            string term = Session["comTerm"].ToString();

            //认证用户，不让发布推荐职位；
            if (trueid.IndexOf("21") < 0 || term == "0")//判断设置是否为开启；
                this.chk_BestFlag.Enabled = false;
        }
        ////////////////////////////////////////////////////////////
        #endregion
    }
}
