/*
 * Lets a logged-in person view and edit their basic profile. On first load it checks the session
 * and applies site parameters. It then fills the date, lookup and place dropdowns from the
 * database and finally loads the saved profile over those defaults. The same page also answers
 * cascading place requests: when view state or the request carries a provinceid or homeplaceid
 * value, it writes a plain-text list of places and ends the response instead of rendering. On
 * submit, btn_Submit_Click cleans each field through PF.ReplaceString and, for ID type "1", checks
 * the ID code against the birth date. It then saves through PersonDB, rebuilds each of the
 * person's HTML resumes and redirects to a local previous URL.
 */
using System;
using System.Data;
using DranoVio.Components;
using System.Data.SqlClient;

namespace DranoVio.Person
{
    public class Per_Account_Basic : System.Web.UI.Page
    {
        /// <summary>
        /// Helper components created for each page instance. PF cleans input strings and checks ID
        /// codes, DB runs the lookup and place queries, and RESDB rebuilds resume pages after a
        /// successful save.
        /// </summary>
        DranoVio.Components.Publics PF = new DranoVio.Components.Publics();
        DranoVio.Components.Database DB = new DranoVio.Components.Database();
        DranoVio.Components.ResumeDB RESDB = new DranoVio.Components.ResumeDB();

        /// <summary>
        /// Set from the WebName column only during a first (non-postback) load, so it stays null on
        /// postbacks.
        /// </summary>
        public string pub_WebName;

        protected System.Web.UI.WebControls.TextBox txt_Realname;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.DropDownList ddl_Marriage;
        protected System.Web.UI.WebControls.DropDownList ddl_BirthYear;
        protected System.Web.UI.WebControls.DropDownList ddl_BirthMonth;
        protected System.Web.UI.WebControls.DropDownList ddl_BirthDay;
        protected System.Web.UI.WebControls.DropDownList ddl_Nation;
        protected System.Web.UI.WebControls.TextBox txt_Stature;
        protected System.Web.UI.WebControls.TextBox txt_Country;
        protected System.Web.UI.WebControls.DropDownList ddl_BYear;
        protected System.Web.UI.WebControls.DropDownList ddl_BMonth;
        protected System.Web.UI.WebControls.DropDownList ddl_Degree;
        protected System.Web.UI.WebControls.DropDownList ddl_Contact1;
        protected System.Web.UI.WebControls.DropDownList ddl_Contact2;
        protected System.Web.UI.WebControls.DropDownList ddl_Contact3;
        protected System.Web.UI.WebControls.DropDownList ddl_IdType;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
        protected System.Web.UI.WebControls.DropDownList ddl_HomePlaceArea;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
        protected System.Web.UI.WebControls.DropDownList ddl_HomePlaceCity;
        protected System.Web.UI.WebControls.TextBox txt_IdCode;
        protected System.Web.UI.WebControls.DropDownList ddl_Polity;
        protected System.Web.UI.WebControls.TextBox txt_Contactway1;
        protected System.Web.UI.WebControls.TextBox txt_Contactway2;
        protected System.Web.UI.WebControls.TextBox txt_Contactway3;
        protected System.Web.UI.WebControls.TextBox txt_PostCode;
        protected System.Web.UI.WebControls.TextBox txt_Address;
        protected System.Web.UI.WebControls.TextBox txt_HomePage;
        protected System.Web.UI.WebControls.Label lbl_WebPhone;
        protected System.Web.UI.WebControls.Label lbl_Email;
        protected System.Web.UI.WebControls.Label lbl_IdCode;
        protected System.Web.UI.WebControls.Label lbl_Error;
        /// <summary>
        /// Hold the chosen city values. The city dropdowns' onchange handlers copy into them, and
        /// the save reads the cities from these fields rather than from the dropdowns.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_HomePlaceCity;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Realname;
        protected System.Web.UI.WebControls.RadioButtonList rbn_Sex;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Sex;
        protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceArea;
        protected System.Web.UI.WebControls.RangeValidator rav_HomePlaceArea;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Contactway1;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Stature;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_PostCode;
        protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceCity;
        protected System.Web.UI.WebControls.RangeValidator rav_HomePlaceCity;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Contactway1;

        /// <summary>
        /// View state wins over the request value, and an empty string in either is treated as
        /// absent. With neither present the result is empty, which makes Page_Load add a
        /// placeholder item instead of answering a city request.
        /// </summary>
        string p_provinceid
        {
            get { if (ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "") return ViewState["provinceid"].ToString(); else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "") return Request["provinceid"]; else return ""; }
            set { ViewState["provinceid"] = value; }
        }

        /// <summary>
        /// Same lookup as p_provinceid, but under the homeplaceid key. Its value is the area id
        /// passed to HomePlaceCity_XmlPost.
        /// </summary>
        string p_cityid
        {
            get { if (ViewState["homeplaceid"] != null && ViewState["homeplaceid"].ToString() != "") return ViewState["homeplaceid"].ToString(); else if (Request["homeplaceid"] != null && Request["homeplaceid"].ToString() != "") return Request["homeplaceid"]; else return ""; }
            set { ViewState["homeplaceid"] = value; }
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Binding order matters: the area dropdowns must be bound before their onchange
            // attributes are added, and Member_Read runs later so saved values can replace the
            // defaults chosen here.
            if (!Page.IsPostBack)
            {
                Person_Login();
                Systems_System_Parameter_Title();
                BirthYears_DropDownList();
                BirthMonths_DropDownList();
                BirthDays_DropDownList();
                Systems_Nation_DataBind();
                Areas_DataBind();
                // The area change calls a client script function, while the city change copies the
                // selected value into the hidden field that the save reads.
                ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
                Areas1_DataBind();
                ddl_HomePlaceArea.Attributes.Add("onchange", "XmlPost_HomePlaceCity(this);");
                ddl_HomePlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_HomePlaceCity.value=this.options[this.selectedIndex].value;");
                BirthYears1_DropDownList();
                BirthMonths1_DropDownList();
                Systems_Degree_DataBind();
                Systems_Contactway1_DataBind();
                Systems_Contactway2_DataBind();
                Systems_Contactway3_DataBind();
            }
            // Runs on every request, postbacks included. When an id is present,
            // WorkPlaceCity_XmlPost ends the response, so nothing after it runs; a request
            // carrying both provinceid and homeplaceid gets only the work-place list, and
            // Member_Read is skipped.
            if (p_provinceid != "")
                WorkPlaceCity_XmlPost(p_provinceid);
            else
                ddl_WorkPlaceCity.Items.Add(new System.Web.UI.WebControls.ListItem("请选择", "1000"));

            // Without a homeplaceid, the home-city list gets a single placeholder item with value
            // "1000" until Member_Read or the client script replaces it.
            if (p_cityid != "")
                HomePlaceCity_XmlPost(p_cityid);
            else
                ddl_HomePlaceCity.Items.Add(new System.Web.UI.WebControls.ListItem("请选择", "1000"));

            // Loaded last so that saved values override defaults such as the birth year Y-24,
            // degree "60" or contact types "2" and "3".
            if (!Page.IsPostBack)
                Member_Read();
        }

        /// <summary>
        /// 检测人才登录
        /// </summary>
        void Person_Login()
        {
            // Both session keys are required. Response.Redirect ends the response, so none of the
            // binding that follows runs for a visitor without a session.
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=Per_Account_Basic.aspx");
        }

        /// <summary>
        /// 系统参数切换
        /// </summary>
        void Systems_System_Parameter_Title()
        {
            // The parameter row is requested with id "0".
            int mid = 0;
            DranoVio.Components.Systems SYS = new DranoVio.Components.Systems();
            System.Data.SqlClient.SqlDataReader dr = SYS.System_Parameter_Title(mid.ToString());

            if (dr != null)
            {
                // The WebState column is compared by its text. When it reads "False", only the
                // closing message is sent, and Response.End stops all further processing of the
                // page.
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }

                // Only reached when the site is open; it supplies the site name and the phone
                // label.
                pub_WebName = dr["WebName"].ToString();
                lbl_WebPhone.Text = dr["Phone"].ToString();
                dr.Close();
            }

        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit so that Page_Load is attached before the
        /// page raises its Load event.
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// With current year Y, the list runs from Y-16 down to Y-100, which is 85 entries with the
        /// youngest first, and Y-24 is preselected. Member_Read can pick only years inside this
        /// range.
        /// </summary>
        void BirthYears_DropDownList()
        {
            int EndYear = Convert.ToInt32(System.DateTime.Now.Year.ToString()) - 100;
            int BeginYear = Convert.ToInt32(System.DateTime.Now.Year.ToString()) - 16;
            int SelYear = Convert.ToInt32(System.DateTime.Now.Year.ToString()) - 24;

            for (int i = BeginYear; i >= EndYear; i--)
                ddl_BirthYear.Items.Add(new System.Web.UI.WebControls.ListItem(i.ToString(), i.ToString()));

            ddl_BirthYear.SelectedValue = SelYear.ToString();
        }

        /// <summary>
        /// Values are 1 to 12 without leading zeros, which matches DateTime.Month text when
        /// Member_Read selects a saved month.
        /// </summary>
        void BirthMonths_DropDownList()
        {
            int Months = 0;

            for (int i = 1; i <= 12; i++)
            {
                Months = i;
                ddl_BirthMonth.Items.Add(new System.Web.UI.WebControls.ListItem(Months.ToString(), Months.ToString()));
            }
        }

        /// <summary>
        /// The day list always has 31 entries, whatever month is chosen. Values have no leading
        /// zeros, matching DateTime.Day text.
        /// </summary>
        void BirthDays_DropDownList()
        {
            int Days = 0;

            for (int i = 1; i <= 31; i++)
            {
                Days = i;
                ddl_BirthDay.Items.Add(new System.Web.UI.WebControls.ListItem(Days.ToString(), Days.ToString()));
            }
        }

        #region 基本信息维护

        /// <summary>
        /// Binds the nations shown by cnName and valued by Mid, in Orderid order. The other lookup
        /// binders below use the same query and bind pattern.
        /// </summary>
        void Systems_Nation_DataBind()
        {
            string mysql = "Select Mid,cnName From [bst_System_Nation] Order By Orderid Asc";
            System.Data.DataView DV = new System.Data.DataView();
            DV = DB.ReaderDataView(mysql);
            ddl_Nation.DataSource = DV;
            ddl_Nation.DataTextField = "cnName";
            ddl_Nation.DataValueField = "Mid";
            ddl_Nation.DataBind();
            DV.Dispose();
        }

        /// <summary>
        /// With current year Y, the graduation-year list runs from Y+5 down to Y-70, which is 76
        /// entries, and the current year is preselected.
        /// </summary>
        void BirthYears1_DropDownList()
        {
            int EndYear = Convert.ToInt32(System.DateTime.Now.Year.ToString()) - 70;
            int BeginYear = Convert.ToInt32(System.DateTime.Now.Year.ToString()) + 5;
            int SelYear = Convert.ToInt32(System.DateTime.Now.Year.ToString());

            for (int i = BeginYear; i >= EndYear; i--)
                ddl_BYear.Items.Add(new System.Web.UI.WebControls.ListItem(i.ToString(), i.ToString()));

            ddl_BYear.SelectedValue = SelYear.ToString();
        }

        /// <summary>
        /// Months 1 to 12 with "7" preselected. A saved graduation value replaces this in
        /// Member_Read.
        /// </summary>
        void BirthMonths1_DropDownList()
        {
            int Months = 0;

            for (int i = 1; i <= 12; i++)
            {
                Months = i;
                ddl_BMonth.Items.Add(new System.Web.UI.WebControls.ListItem(Months.ToString(), Months.ToString()));
            }
            ddl_BMonth.SelectedValue = "7";
        }

        void Systems_Degree_DataBind()
        {
            string mysql = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
            System.Data.DataView DV = new System.Data.DataView();
            DV = DB.ReaderDataView(mysql);
            ddl_Degree.DataSource = DV;
            ddl_Degree.DataTextField = "cnName";
            ddl_Degree.DataValueField = "Mid";
            ddl_Degree.DataBind();
            // Preselects the degree whose Mid is "60". This assumes such a row exists in the bound
            // data.
            ddl_Degree.SelectedValue = "60";
            DV.Dispose();
        }

        void Systems_Contactway1_DataBind()
        {
            // The first contact type is limited to rows with Mid up to 4, while the second and
            // third lists take every contact-way row.
            string mysql = "Select Mid,cnName From [bst_System_Contactway] Where Mid<=4 Order By Orderid Asc";
            System.Data.DataView DV = new System.Data.DataView();
            DV = DB.ReaderDataView(mysql);
            ddl_Contact1.DataSource = DV;
            ddl_Contact1.DataTextField = "cnName";
            ddl_Contact1.DataValueField = "Mid";
            ddl_Contact1.DataBind();
            DV.Dispose();
        }

        void Systems_Contactway2_DataBind()
        {
            string mysql = "Select Mid,cnName From [bst_System_Contactway] Order By Orderid Asc";
            System.Data.DataView DV = new System.Data.DataView();
            DV = DB.ReaderDataView(mysql);
            ddl_Contact2.DataSource = DV;
            ddl_Contact2.DataTextField = "cnName";
            ddl_Contact2.DataValueField = "Mid";
            ddl_Contact2.DataBind();
            ddl_Contact2.SelectedValue = "2";
            DV.Dispose();
        }

        void Systems_Contactway3_DataBind()
        {
            string mysql = "Select Mid,cnName From [bst_System_Contactway] Order By Orderid Asc";
            System.Data.DataView DV = new System.Data.DataView();
            DV = DB.ReaderDataView(mysql);
            ddl_Contact3.DataSource = DV;
            ddl_Contact3.DataTextField = "cnName";
            ddl_Contact3.DataValueField = "Mid";
            ddl_Contact3.DataBind();
            ddl_Contact3.SelectedValue = "3";
            DV.Dispose();
        }

        /// <summary>
        /// Rows with Parentid 0 form the top level of the place tree. The home-area list is bound
        /// from the same query in Areas1_DataBind.
        /// </summary>
        void Areas_DataBind()
        {
            string mysql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            System.Data.DataView DV = new System.Data.DataView();
            DV = DB.ReaderDataView(mysql);
            ddl_WorkPlaceArea.DataSource = DV;
            ddl_WorkPlaceArea.DataValueField = "Pid";
            ddl_WorkPlaceArea.DataTextField = "cnPlaceName";
            ddl_WorkPlaceArea.DataBind();
            DV.Dispose();
        }

        /// <summary>
        /// Answers the client's city request with text instead of HTML. Each row becomes "Pid|Name"
        /// and rows are joined by commas; every row after the first gets a "- " prefix. For rows
        /// (5,A), (12,B), (13,C) the body is "5|A,12|- B,13|- C".
        /// </summary>
        void WorkPlaceCity_XmlPost(string ProvinceID)
        {
            string SQLExec = "";
            int provinceId;
            // Non-numeric input such as "abc" becomes -1, so only an integer is ever placed in the
            // SQL text.
            if (!int.TryParse(ProvinceID, out provinceId))
                provinceId = -1;
            // Selects the row with this id together with its children, ordered by Parentid and
            // then by Orderid. Whichever row sorts first is written without the dash.
            string SQLString = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + provinceId + " or Parentid=" + provinceId + " Order By Parentid Asc,Orderid Asc";
            System.Data.DataSet DT = new DataSet();
            DT = DB.ReaderDataSet(SQLString);
            int i;

            // When nothing matches, the body stays empty. Otherwise every entry is prefixed with a
            // comma, and Substring(1) removes the leading one.
            if (DT.Tables[0].Rows.Count != 0)
            {
                SQLExec = SQLExec + "," + DT.Tables[0].Rows[0][0].ToString() + "|" + DT.Tables[0].Rows[0][1].ToString();

                for (i = 1; i < DT.Tables[0].Rows.Count; i++)
                {
                    SQLExec = SQLExec + "," + DT.Tables[0].Rows[i][0].ToString() + "|- " + DT.Tables[0].Rows[i][1].ToString();
                }

                SQLExec = SQLExec.Substring(1);
            }

            // Response.End stops the page here, so the rest of Page_Load, including Member_Read,
            // never runs for these requests.
            Response.Write(SQLExec);
            Response.End();
        }

        void Areas1_DataBind()
        {
            string mysql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            System.Data.DataView DV = new System.Data.DataView();
            DV = DB.ReaderDataView(mysql);
            ddl_HomePlaceArea.DataSource = DV;
            ddl_HomePlaceArea.DataValueField = "Pid";
            ddl_HomePlaceArea.DataTextField = "cnPlaceName";
            ddl_HomePlaceArea.DataBind();
            DV.Dispose();
        }

        /// <summary>
        /// Same text protocol as WorkPlaceCity_XmlPost, driven by the homeplaceid value.
        /// </summary>
        void HomePlaceCity_XmlPost(string ProvinceID)
        {
            string SQLExec = "";
            int provinceId;
            if (!int.TryParse(ProvinceID, out provinceId))
                provinceId = -1;
            string SQLString = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + provinceId + " or Parentid=" + provinceId + " Order By Parentid Asc,Orderid Asc";
            System.Data.DataSet DT = new DataSet();
            DT = DB.ReaderDataSet(SQLString);
            int i;

            if (DT.Tables[0].Rows.Count != 0)
            {
                SQLExec = SQLExec + "," + DT.Tables[0].Rows[0][0].ToString() + "|" + DT.Tables[0].Rows[0][1].ToString();

                for (i = 1; i < DT.Tables[0].Rows.Count; i++)
                {
                    SQLExec = SQLExec + "," + DT.Tables[0].Rows[i][0].ToString() + "|- " + DT.Tables[0].Rows[i][1].ToString();
                }

                SQLExec = SQLExec.Substring(1);
            }

            Response.Write(SQLExec);
            Response.End();
        }

        /// <summary>
        /// 加载历史数据
        /// </summary>
        void Member_Read()
        {
            // Fills the form from the person's saved row. Dropdown values are set only when the
            // column is not null, so the defaults chosen during binding survive for empty fields.
            string mysql, wpc, hpc, tempstr;
            DranoVio.Components.PersonDB PERSON = new DranoVio.Components.PersonDB();

            // Repeats the session check so that reading Session["Perid"] below does not run
            // without a logged-in person.
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            string perid = Session["Perid"].ToString();
            // The finally block below closes this reader even if setting a selection throws, for
            // example when a saved value is missing from its list.
            System.Data.SqlClient.SqlDataReader dr = PERSON.Person_Basic_Read(perid);

            try
            {
            // Only the first returned row is used.
            if (dr.Read())
            {
                txt_Realname.Text = dr["Realname"].ToString();
                tempstr = dr["Sex"].ToString();
                if (tempstr != Convert.DBNull.ToString())
                    rbn_Sex.SelectedValue = tempstr;
                tempstr = dr["Marriage"].ToString();
                if (tempstr != Convert.DBNull.ToString())
                    ddl_Marriage.SelectedValue = tempstr;
                tempstr = dr["BirthDate"].ToString();
                if (tempstr != Convert.DBNull.ToString())
                {
                    // A stored date such as 1990-03-05 yields the texts "1990", "3" and "5", which
                    // match the unpadded list values.
                    ddl_BirthYear.SelectedValue = Convert.ToDateTime(tempstr).Year.ToString();
                    ddl_BirthMonth.SelectedValue = Convert.ToDateTime(tempstr).Month.ToString();
                    ddl_BirthDay.SelectedValue = Convert.ToDateTime(tempstr).Day.ToString();
                }
                txt_Stature.Text = dr["Stature"].ToString();
                txt_Country.Text = dr["Country"].ToString();
                tempstr = dr["Nation"].ToString();
                if (tempstr != Convert.DBNull.ToString())
                    ddl_Nation.SelectedValue = tempstr;

                wpc = dr["WorkPlaceArea"].ToString();
                string wpc1 = dr["WorkPlaceCity"].ToString();

                string hpc2 = dr["HomePlaceArea"].ToString();
                string hpc3 = dr["HomePlaceCity"].ToString();

                // Rebuilds the city list on the server, because it was filled client-side before.
                // The query takes the saved area row and its children ordered by Pid; the row
                // whose Pid equals the area gets no "- " prefix.
                if (wpc != Convert.DBNull.ToString())
                {
                    ddl_WorkPlaceArea.SelectedValue = wpc;
                    ddl_WorkPlaceCity.Items.Clear();
                    mysql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + wpc + " or Parentid=" + wpc + " Order By Pid Asc,Orderid Asc";

                    SqlDataReader mdr = DB.ReaderRows(mysql);
                    while (mdr.Read())
                    {
                        if (wpc == mdr["Pid"].ToString())
                            ddl_WorkPlaceCity.Items.Add(new System.Web.UI.WebControls.ListItem(mdr["cnPlaceName"].ToString(), mdr["Pid"].ToString()));
                        else
                            ddl_WorkPlaceCity.Items.Add(new System.Web.UI.WebControls.ListItem("- " + mdr["cnPlaceName"].ToString(), mdr["Pid"].ToString()));
                    }
                    mdr.Close();

                    // A saved city is selected only when it appears in the rebuilt list. The
                    // hidden field is filled too, so saving without touching the dropdown keeps
                    // the city.
                    if (wpc1 != Convert.DBNull.ToString())
                    {
                        for (int i = 0; i < ddl_WorkPlaceCity.Items.Count; i++)
                            if (ddl_WorkPlaceCity.Items[i].Value.ToString() == wpc1)
                            {
                                ddl_WorkPlaceCity.SelectedValue = wpc1;
                                hid_WorkPlaceCity.Value = wpc1;
                            }
                    }
                }

                // Same rebuild and selection for the home place, using the HomePlaceArea and
                // HomePlaceCity columns.
                if (hpc2 != Convert.DBNull.ToString())
                {
                    ddl_HomePlaceArea.SelectedValue = hpc2;
                    ddl_HomePlaceCity.Items.Clear();
                    mysql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + hpc2 + " or Parentid=" + hpc2 + " Order By Pid Asc,Orderid Asc";

                    SqlDataReader mdr = DB.ReaderRows(mysql);
                    while (mdr.Read())
                    {
                        if (hpc2 == mdr["Pid"].ToString())
                            ddl_HomePlaceCity.Items.Add(new System.Web.UI.WebControls.ListItem(mdr["cnPlaceName"].ToString(), mdr["Pid"].ToString()));
                        else
                            ddl_HomePlaceCity.Items.Add(new System.Web.UI.WebControls.ListItem("- " + mdr["cnPlaceName"].ToString(), mdr["Pid"].ToString()));
                    }
                    mdr.Close();

                    if (hpc3 != Convert.DBNull.ToString())
                    {
                        for (int i = 0; i < ddl_HomePlaceCity.Items.Count; i++)
                            if (ddl_HomePlaceCity.Items[i].Value.ToString() == hpc3)
                            {
                                ddl_HomePlaceCity.SelectedValue = hpc3;
                                hid_HomePlaceCity.Value = hpc3;
                            }
                    }
                }

                tempstr = dr["IdType"].ToString();
                if (tempstr != Convert.DBNull.ToString())
                    ddl_IdType.SelectedValue = tempstr;

                txt_IdCode.Text = dr["IdCode"].ToString();
                tempstr = dr["Polity"].ToString();
                if (tempstr != Convert.DBNull.ToString())
                    ddl_Polity.SelectedValue = tempstr;
                tempstr = dr["Degree"].ToString();
                if (tempstr != Convert.DBNull.ToString())
                    ddl_Degree.SelectedValue = tempstr;
                // Graduate is stored as year-month, so "2012-7" splits into "2012" for the year
                // list and "7" for the month list.
                tempstr = dr["Graduate"].ToString();
                if (tempstr != Convert.DBNull.ToString())
                {
                    string[] s = tempstr.Split('-');
                    ddl_BYear.SelectedValue = s[0].ToString();
                    ddl_BMonth.SelectedValue = s[1].ToString();
                }
                lbl_Email.Text = dr["Email"].ToString();
                string us = dr["Contact1"].ToString();
                string m2 = dr["Contact2"].ToString();
                string m3 = dr["Contact3"].ToString();
                // Each contact type is applied only when not null; otherwise the preselected
                // defaults remain.
                if (us != Convert.DBNull.ToString())
                    ddl_Contact1.SelectedValue = us;
                if (m2 != Convert.DBNull.ToString())
                    ddl_Contact2.SelectedValue = m2;
                if (m3 != Convert.DBNull.ToString())
                    ddl_Contact3.SelectedValue = m3;
                txt_Contactway1.Text = dr["Contactway1"].ToString();
                txt_Contactway2.Text = dr["Contactway2"].ToString();
                txt_Contactway3.Text = dr["Contactway3"].ToString();
                txt_PostCode.Text = dr["PostCode"].ToString().Trim();
                txt_Address.Text = dr["Address"].ToString();
                txt_HomePage.Text = dr["HomePage"].ToString();
                dr.Close();
            }
            }
            finally
            {
                dr.Close();
            }
        }

        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string retval, strFileUrl;
            // Passed unchanged to Build_HtmlResume for every resume of the person.
            string mustupdate = "0";
            string strPrevUrl = Request.CurrentExecutionFilePath.ToString();
            DranoVio.Components.PersonDB MB = new DranoVio.Components.PersonDB();

            // A missing session redirects to login, and Response.Redirect ends the response before
            // any saving happens.
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            string perid = Session["Perid"].ToString();
            string perusername = Session["perUsername"].ToString();

            // PrevUrl is used as the return address only when IsLocalUrl accepts it; otherwise the
            // page returns to itself.
            if (Request.Params["PrevUrl"] != null && IsLocalUrl(Request.Params["PrevUrl"].ToString()))
                strPrevUrl = Request.Params["PrevUrl"].ToString();

            // Every value, whether typed or selected, passes through PF.ReplaceString before it
            // reaches the update call.
            string pre_realname = PF.ReplaceString(txt_Realname.Text.ToString());
            string pre_sex = PF.ReplaceString(rbn_Sex.SelectedValue.ToString());
            string pre_marriage = PF.ReplaceString(ddl_Marriage.SelectedValue.ToString());
            // The birth date is built without padding, so year 1990, month 3 and day 5 give
            // "1990-3-5".
            string pre_birthdate = PF.ReplaceString(ddl_BirthYear.SelectedValue.ToString() + "-" + ddl_BirthMonth.SelectedValue.ToString() + "-" + ddl_BirthDay.SelectedValue.ToString());
            string pre_stature = PF.ReplaceString(txt_Stature.Text.ToString());
            string pre_nation = PF.ReplaceString(ddl_Nation.SelectedValue.ToString());
            string pre_polity = PF.ReplaceString(ddl_Polity.SelectedValue.ToString());
            string pre_workpare = PF.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString());
            // The cities come from the hidden fields, which the client-side onchange handlers and
            // Member_Read keep in step.
            string pre_workpart = PF.ReplaceString(hid_WorkPlaceCity.Value.ToString());
            string pre_homepare = PF.ReplaceString(ddl_HomePlaceArea.SelectedValue.ToString());
            string pre_homepart = PF.ReplaceString(hid_HomePlaceCity.Value.ToString());
            string pre_degree = PF.ReplaceString(ddl_Degree.SelectedValue.ToString());
            string pre_graduate = PF.ReplaceString(ddl_BYear.SelectedValue.ToString() + "-" + ddl_BMonth.SelectedValue.ToString());
            string pre_idtype = PF.ReplaceString(ddl_IdType.SelectedValue.ToString());
            string pre_idcode = PF.ReplaceString(txt_IdCode.Text.ToString());
            string pre_country = PF.ReplaceString(txt_Country.Text.ToString());
            string pre_contact1 = PF.ReplaceString(ddl_Contact1.SelectedValue.ToString());
            string pre_contact2 = PF.ReplaceString(ddl_Contact2.SelectedValue.ToString());
            string pre_contact3 = PF.ReplaceString(ddl_Contact3.SelectedValue.ToString());
            string pre_contactway1 = PF.ReplaceString(txt_Contactway1.Text.ToString());
            string pre_contactway2 = PF.ReplaceString(txt_Contactway2.Text.ToString());
            string pre_contactway3 = PF.ReplaceString(txt_Contactway3.Text.ToString());
            string pre_postcode = PF.ReplaceString(txt_PostCode.Text.ToString());
            string pre_address = PF.ReplaceString(txt_Address.Text.ToString());
            string pre_homepage = PF.ReplaceString(txt_HomePage.Text.ToString());

            // Only ID type "1" is checked against the birth date; other types are saved as typed.
            if (pre_idtype == "1")
            {
                string birthyear = ddl_BirthYear.SelectedValue.ToString();
                string birthmonth = ddl_BirthMonth.SelectedValue.ToString();
                string birthday = ddl_BirthDay.SelectedValue.ToString();

                // Pads month and day to two digits, so 1990, 3 and 5 become "19900305" for the
                // validator.
                if (birthmonth.Length.ToString() == "1")
                {
                    birthmonth = "0" + birthmonth;
                }
                if (birthday.Length.ToString() == "1")
                {
                    birthday = "0" + birthday;
                }

                // An empty ID code skips the check. A code that fails shows the message and
                // returns before anything is saved.
                if (pre_idcode != "" && !PF.IdCode_Validator(pre_idcode, birthyear + birthmonth + birthday, 1))
                {
                    lbl_IdCode.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 您填写的身份证号码不正确！";
                    return;
                }
            }

            // The update's text result "1" is treated as success; any other result shows the
            // generic error label.
            retval = MB.Person_Basic_Update(perid, pre_realname, pre_sex, pre_marriage, pre_birthdate, pre_stature, pre_nation, pre_polity, pre_workpare, pre_workpart, pre_homepare, pre_homepart, pre_degree, pre_graduate, pre_idtype, pre_idcode, pre_country, pre_contact1, pre_contact2, pre_contact3, pre_contactway1, pre_contactway2, pre_contactway3, pre_postcode, pre_address, pre_homepage);

            if (retval == "1")
            {
                // After a successful save, each resume belonging to the person is rebuilt so that
                // it reflects the new basic data.
                SqlDataReader rvsdr = DB.ReaderRows("Select Resid From [bst_Person_Resume] Where Perid=" + perid);
                while (rvsdr.Read())
                {
                    strFileUrl = RESDB.Build_HtmlResume(perid, rvsdr["Resid"].ToString(), mustupdate);
                }
                rvsdr.Close();
                // The return URL is JavaScript-string encoded before it is placed inside the
                // script literal.
                Response.Write("<script>alert('操作成功！');location.href='" + System.Web.HttpUtility.JavaScriptStringEncode(strPrevUrl) + "';</script>");
            }
            else
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 操作失败，请检测您填写的数据是否符合标准！";
        }

        /// <summary>
        /// Accepts only relative addresses. Null or empty input, control characters, backslashes, a
        /// leading "//", or a colon before the first '/', '?' or '#' all give false.
        /// </summary>
        private static bool IsLocalUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return false;
            string s = url.Trim();
            foreach (char c in s)
                if (char.IsControl(c) || c == '\\')
                    return false;
            if (s.StartsWith("//"))
                return false;
            int end = s.IndexOfAny(new char[] { '/', '?', '#' });
            string head = end < 0 ? s : s.Substring(0, end);
            return !head.Contains(":");
        }
        #endregion
    }
}
