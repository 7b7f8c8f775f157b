/*
 * Shows and saves an edit form for one stored job posting, looked up by the Jobid request value
 * and the session's company id and user name. On a first request Page_Load checks the session,
 * loads site settings, fills the job category and work place dropdowns with their child list
 * boxes, then the degree, age and language lists. ReadCompanyJob runs last because it selects
 * stored values in those lists. The same page also answers script lookups: when a jobtypeid or
 * workplaceid value is present, it writes a comma-separated "id|name" list and ends the response.
 * On postback btn_Submit_Click collects the fields, saves them through
 * CompanyDB.Company_Job_Update and, on success, rebuilds the job's HTML detail.
 */
namespace DranoVio.c_Company
{
	using System;
	using System.Data;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

    using DranoVio.Components;

	/// <summary>
	///		Com_Job_Update 的摘要说明。
	/// </summary>
	public class Com_Job_Update : System.Web.UI.Page
    {

        /// <summary>
        /// pub_WebName and pub_WebDomain are set by Com_Load_System_Title; pub_Subid comes from
        /// Session["Subid"] on every request and is passed to System_Parameter_Title and
        /// Build_HtmlJobDetail.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_Subid;

        protected System.Web.UI.WebControls.TextBox txt_JobName;
        protected System.Web.UI.WebControls.RadioButtonList rbn_JobProperty;
        protected System.Web.UI.WebControls.TextBox txt_JobNo;
        protected System.Web.UI.WebControls.TextBox txt_ValidityDays;
        protected System.Web.UI.WebControls.TextBox txt_Mans;
        protected System.Web.UI.WebControls.TextBox txt_JobDesc;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.Label lbl_Language;

        protected System.Web.UI.WebControls.DropDownList ddl_JobType;
        protected System.Web.UI.WebControls.ListBox lib_JobTypeBox;
        protected System.Web.UI.WebControls.ListBox lib_JobType;
        /// <summary>
        /// This hidden field, not lib_JobType, is what btn_Submit_Click saves as the job type, so
        /// the stored string round-trips unchanged unless the browser rewrites the field.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobType;

        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
        protected System.Web.UI.WebControls.ListBox lib_WorkPlaceBox;
        protected System.Web.UI.WebControls.ListBox lib_WorkPlace;
        /// <summary>
        /// Same role as hid_JobType: ReadCompanyJob fills it with the stored WorkPlace string and
        /// btn_Submit_Click saves its value.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlace;

        protected System.Web.UI.WebControls.DropDownList ddl_Department;
        protected System.Web.UI.WebControls.DropDownList ddl_Degree;
        protected System.Web.UI.WebControls.DropDownList ddl_MinAge;
        protected System.Web.UI.WebControls.DropDownList ddl_MaxAge;

        protected System.Web.UI.WebControls.DropDownList ddl_LanguageSign;

        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobName;
	protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ValidityDays;
	protected System.Web.UI.WebControls.RegularExpressionValidator rev_ValidityDays;
	protected System.Web.UI.WebControls.RangeValidator rav_ValidityDays;
	protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Mans;
	protected System.Web.UI.WebControls.RegularExpressionValidator rev_Mans;
	
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobType;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkPlace;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobDesc;
		protected System.Web.UI.WebControls.DropDownList ddl_MonthPay;
		protected System.Web.UI.WebControls.CheckBox chk_Astalk;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_MonthPay;
		protected System.Web.UI.WebControls.TextBox txt_OtherPay;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
		protected System.Web.UI.WebControls.DropDownList ddl_Sex;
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
        protected System.Web.UI.WebControls.CheckBox chk_AllUpdate;
        protected System.Web.UI.WebControls.DropDownList ddl_ResumeLang;
        protected System.Web.UI.WebControls.DropDownList ddl_LanguageLevel;
        protected System.Web.UI.WebControls.CheckBox chk_BestFlag;

        /// <summary>
        /// One instance of each helper is created per page object, so each request gets its own
        /// set.
        /// </summary>
        DranoVio.Components.Publics Publics = new DranoVio.Components.Publics();
        DranoVio.Components.Database DataBase = new DranoVio.Components.Database();
        DranoVio.Components.Systems Systems = new DranoVio.Components.Systems();
        DranoVio.Components.CompanyDB CompanyDB = new DranoVio.Components.CompanyDB();
    

        /// <summary>
        /// Returns the ViewState value if it is non-empty, otherwise the request's jobtypeid value,
        /// otherwise "". On a first request ViewState is empty, so the query string or form value
        /// decides. A non-empty result makes Page_Load answer as a lookup and end the response.
        /// </summary>
        private string GetJobTypeIDValue
        {
            get
            {
                if( ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "")
                    return ViewState["jobtypeid"].ToString();
                else
                    if(  Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
                    return Request["jobtypeid"];
                else
                    return "";
            }

            set { ViewState["jobtypeid"] = value;   }
        }

        /// <summary>
        /// Same lookup order as GetJobTypeIDValue, for the workplaceid key; a non-empty result
        /// makes Page_Load answer with a place list and stop.
        /// </summary>
        private string GetWorkPlaceIDValue
        {
            get
            {
                if( ViewState["workplaceid"] != null && ViewState["workplaceid"].ToString() != "")
                    return ViewState["workplaceid"].ToString();
                else
                    if(  Request["workplaceid"] != null && Request["workplaceid"].ToString() != "")
                    return Request["workplaceid"];
                else
                    return "";
            }

            set { ViewState["workplaceid"] = value;   }
        }


        /// <summary>
        /// 权限检查
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
		
            // Without Subid in the session the visitor goes back to the index page;
            // Response.Redirect with one argument also ends the response, so the else branch never
            // runs for such a request.
            if( Session["Subid"] == null)        
                Response.Redirect("../Index.aspx");
            else
            {
                pub_Subid  = Session["Subid"].ToString();

                // Only the first request loads settings and list contents; on postback the
                // controls keep their items and selections through ViewState.
                if(!Page.IsPostBack)
                {
                    // Company_Load_Setting runs first so a visitor without a company login is
                    // redirected before any query. Com_Load_System_Title may end the response when
                    // the site state is off.
                    Company_Load_Setting();
                    Com_Load_System_Title();
                    Load_System_JobType();

                    // Connects the dropdown's client-side change to the XmlPost_JobTypeBox script
                    // function, passing the dropdown element.
                    ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeBox(this);");

                    Load_System_Place();
                    ddl_WorkPlace.Attributes.Add("onchange", "XmlPost_WorkPlaceBox(this);");
                }


                // This check runs on every request, postback included. When an id is present,
                // XmlPostJobTypeSearch writes its list and ends the response, so nothing below and
                // no click handler runs.
                if(GetJobTypeIDValue != "")
                    XmlPostJobTypeSearch(GetJobTypeIDValue);

                if(GetWorkPlaceIDValue != "")
                    XmlPostWorkPlaceSearch(GetWorkPlaceIDValue);


                // Kept in a second first-request block after the lookup checks, so a lookup
                // request never reaches the job read. ReadCompanyJob goes last because it selects
                // values in the lists filled just before it.
                if(!Page.IsPostBack)
                {
                    Load_Degree();           
                    Load_Age();           
                    Load_Language_Sign();           
            	
                    ReadCompanyJob();
                }
            }			
        }        

        /// <summary>
        /// JobID stays "0" unless Jobid is present, non-empty and numeric; for example Jobid=abc
        /// leaves "0". Here it is only used to build the return address for the login page.
        /// </summary>
        private void Company_Load_Setting()
        {
            string JobID;

            JobID = "0";

            if (Request.Params["Jobid"] != null && Request.Params["Jobid"].ToString() != "" && Publics.IsNumeric(Request.Params["Jobid"].ToString()))
                JobID = Publics.ReplaceString(Request.Params["Jobid"].ToString());

            // Any of the four company session keys missing sends the visitor to Login.aspx,
            // carrying this page's path and the Jobid so they can come back after logging in.
            if(Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Jobid=" + JobID.ToString());

            string ComSetting = Session["comSetting"].ToString();
            string ComTerm = Session["comTerm"].ToString();

            // The best-flag checkbox stays enabled only when comSetting contains the substring
            // "21" and comTerm is not "0"; otherwise the stored flag is still shown but cannot be
            // changed.
            if(ComSetting.IndexOf("21") < 0 || ComTerm == "0")
                chk_BestFlag.Enabled = false;
        }

        /// <summary>
        /// Reads site parameters for pub_Subid. When the reader is null, pub_WebName and
        /// pub_WebDomain stay null and the page carries on.
        /// </summary>
        private void Com_Load_System_Title()
        {
            DranoVio.Components.Systems System = new DranoVio.Components.Systems();

            System.Data.SqlClient.SqlDataReader SqlReader = System.System_Parameter_Title(pub_Subid);

            if(SqlReader != null )
            {

                // WebState is compared as text, so only the exact string "False" closes the page.
                // In that case the closing message is written and Response.End stops all further
                // processing.
                if(SqlReader["WebState"].ToString() == "False")
                {
                    Response.Write(SqlReader["CloseInfo"].ToString());
                    SqlReader.Close();
                    Response.End();
                }

                pub_WebName = SqlReader["WebName"].ToString();
                pub_WebDomain = SqlReader["WebDomain"].ToString();

                SqlReader.Close();
            }

        }


                #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load before base.OnInit runs, so the Load event has
        /// its handler when the page lifecycle reaches it.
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        /// <summary>
        /// Binds the top-level categories (Parentid=0, Jid above 1000, in Orderid order) to
        /// ddl_JobType, then fills lib_JobTypeBox from the first of them. After DataBind with
        /// nothing selected, SelectedValue is the first item's value.
        /// </summary>
        private void Load_System_JobType()
        {
            string SqlString;
		
            SqlString = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
	        System.Data.DataView SqlDataView = new System.Data.DataView();
            SqlDataView = DataBase.ReaderDataView(SqlString);

            ddl_JobType.DataSource = SqlDataView;
            ddl_JobType.DataValueField = "Jid";
            ddl_JobType.DataTextField = "cnJobName";
            ddl_JobType.DataBind();
            SqlDataView.Dispose();

            string JobTypeID;        
		
            JobTypeID = ddl_JobType.SelectedValue.ToString();

            System.Data.SqlClient.SqlDataReader DataReader;
            // Fetches the chosen category and its direct children. The parent has Parentid 0, so
            // "Order By Parentid Asc" puts it first; for example, with 1001 selected, row 1001
            // comes first and then every row with Parentid 1001 in Orderid order.
            SqlString = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + JobTypeID + " or Parentid="  + JobTypeID + " Order By Parentid Asc,Orderid Asc";

            DataReader = DataBase.ReaderRows(SqlString);

            while(DataReader.Read())
            {
                // Only the row whose Jid equals the selected id is the parent and is shown
                // plainly. Children get a "- " prefix so the list reads as a small tree.
                if(JobTypeID == DataReader["Jid"].ToString())
                    lib_JobTypeBox.Items.Add(new System.Web.UI.WebControls.ListItem(DataReader["cnJobName"].ToString(),DataReader["Jid"].ToString()));
                else
                    lib_JobTypeBox.Items.Add(new System.Web.UI.WebControls.ListItem("- " + DataReader["cnJobName"].ToString(),DataReader["Jid"].ToString()));
            }

            DataReader.Close();
        }

        /// <summary>
        /// Answers a script lookup for one category: it writes "id|name" pairs joined by commas and
        /// always ends the response. Nothing after it in Page_Load runs.
        /// </summary>
        private void XmlPostJobTypeSearch(string JobTypeID)
        {

            string StringBoxValue = "";

            int JobTypeNumber;
            // A non-integer id ends the response with an empty body. Using the parsed int in the
            // SQL text means only digits and a sign can reach the query.
            if(!int.TryParse(JobTypeID, out JobTypeNumber))
            {
                Response.End();
                return;
            }

            string SqlString;
        
            SqlString = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + JobTypeNumber + " or Parentid="  + JobTypeNumber + " Order By Parentid Asc,Orderid Asc";
	        System.Data.DataSet SqlDataSet = new DataSet();
	
            SqlDataSet = DataBase.ReaderDataSet(SqlString);

            // No rows leaves StringBoxValue as "", so the response body is empty.
            if(SqlDataSet.Tables[0].Rows.Count != 0)
            {
                // Row 0 is the parent, because the query sorts Parentid ascending, and is written
                // without a prefix. Later rows get "|- ", matching the list box built in
                // Load_System_JobType.
                StringBoxValue = StringBoxValue + "," + SqlDataSet.Tables[0].Rows[0][0] + "|" + SqlDataSet.Tables[0].Rows[0][1];

                for(int i=1;i<SqlDataSet.Tables[0].Rows.Count;i++)
                    StringBoxValue = StringBoxValue + "," + SqlDataSet.Tables[0].Rows[i][0] + "|- " + SqlDataSet.Tables[0].Rows[i][1];


                // Every pair was written with a leading comma, so the first character is dropped.
                // For example rows (1001, A) and (1002, B) build ",1001|A,1002|- B" and return
                // "1001|A,1002|- B".
                StringBoxValue = StringBoxValue.Substring(1);
            }


            Response.Write(StringBoxValue);
            Response.End();
        }		

        /// <summary>
        /// Work place twin of Load_System_JobType: top-level places (Parentid=0, Pid above 1000) go
        /// into ddl_WorkPlace, and the first place plus its children fill lib_WorkPlaceBox.
        /// </summary>
        private void Load_System_Place()
        {
            string SqlString;
		
            SqlString = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
	        System.Data.DataView SqlDataView = new System.Data.DataView();
            SqlDataView = DataBase.ReaderDataView(SqlString);

            ddl_WorkPlace.DataSource = SqlDataView;
            ddl_WorkPlace.DataValueField = "Pid";
            ddl_WorkPlace.DataTextField = "cnPlaceName";
            ddl_WorkPlace.DataBind();
            SqlDataView.Dispose();

            string WorkPlaceID;        
		
            WorkPlaceID = ddl_WorkPlace.SelectedValue.ToString();

            System.Data.SqlClient.SqlDataReader DataReader;
            // The parent row sorts first because its Parentid is 0; child rows follow in Orderid
            // order.
            SqlString = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + WorkPlaceID + " or Parentid="  + WorkPlaceID + " Order By Parentid Asc,Orderid Asc";

            DataReader = DataBase.ReaderRows(SqlString);

            while(DataReader.Read())
            {
                if(WorkPlaceID == DataReader["Pid"].ToString())
                    lib_WorkPlaceBox.Items.Add(new System.Web.UI.WebControls.ListItem(DataReader["cnPlaceName"].ToString(),DataReader["Pid"].ToString()));
                else
                    lib_WorkPlaceBox.Items.Add(new System.Web.UI.WebControls.ListItem("- " + DataReader["cnPlaceName"].ToString(),DataReader["Pid"].ToString()));
            }

            DataReader.Close();
        }

        /// <summary>
        /// Work place twin of XmlPostJobTypeSearch. It writes "Pid|name" pairs with children
        /// prefixed "- ", and a non-integer id ends the response with an empty body.
        /// </summary>
        private void XmlPostWorkPlaceSearch(string WorkPlaceID)
        {

            string StringBoxValue = "";

            int WorkPlaceNumber;
            if(!int.TryParse(WorkPlaceID, out WorkPlaceNumber))
            {
                Response.End();
                return;
            }

            string SqlString;
        
            SqlString = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + WorkPlaceNumber + " or Parentid="  + WorkPlaceNumber + " Order By Parentid Asc,Orderid Asc";
	        System.Data.DataSet SqlDataSet = new DataSet();
	
            SqlDataSet = DataBase.ReaderDataSet(SqlString);

            if(SqlDataSet.Tables[0].Rows.Count != 0)
            {
                StringBoxValue = StringBoxValue + "," + SqlDataSet.Tables[0].Rows[0][0] + "|" + SqlDataSet.Tables[0].Rows[0][1];

                for(int i=1;i<SqlDataSet.Tables[0].Rows.Count;i++)
                    StringBoxValue = StringBoxValue + "," + SqlDataSet.Tables[0].Rows[i][0] + "|- " + SqlDataSet.Tables[0].Rows[i][1];


                // Drops the leading comma left by the first pair; an empty result skips this step
                // and writes "".
                StringBoxValue = StringBoxValue.Substring(1);
            }


            Response.Write(StringBoxValue);
            Response.End();
        }


        /// <summary>
        /// Appends one item per degree row, text cnName and value Mid. Items already in the list
        /// stay in front of them.
        /// </summary>
        private void Load_Degree()
        {

            string SqlString = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
            System.Data.SqlClient.SqlDataReader SqlReader = DataBase.ReaderRows(SqlString);
            while(SqlReader.Read())
                ddl_Degree.Items.Add(new System.Web.UI.WebControls.ListItem(SqlReader["cnName"].ToString(),SqlReader["Mid"].ToString()));

            SqlReader.Close();

        }

        private void Load_Age()
        {
            // Loops 18 to 60 inclusive, giving 43 entries in each list with matching text and
            // value. Nothing here keeps the minimum at or below the maximum.
            for(int i=18;i<=60;i++)
            {
                ddl_MinAge.Items.Add(new System.Web.UI.WebControls.ListItem(i.ToString(),i.ToString()));
                ddl_MaxAge.Items.Add(new System.Web.UI.WebControls.ListItem(i.ToString(),i.ToString()));
            }
        }        

        /// <summary>
        /// Appends one item per language row, text cnName and value LID, in Orderid order.
        /// </summary>
        private void Load_Language_Sign()
        {
            string SqlString = "Select LID,cnName From [bst_System_Language] Order by Orderid Asc";
            System.Data.SqlClient.SqlDataReader SqlReader = DataBase.ReaderRows(SqlString);
            while(SqlReader.Read())
                ddl_LanguageSign.Items.Add(new System.Web.UI.WebControls.ListItem(SqlReader["cnName"].ToString(),SqlReader["LID"].ToString()));

            SqlReader.Close();

        }

        //读取职位信息
        private void ReadCompanyJob()
        {
            // Loads the department list, then reads one job row by company id, user name and JobID
            // and copies each column into its control. A missing row sends the visitor to the
            // shared error page.
            string JobID,ComID,UserName;

            JobID = "0";

            // Parsed the same way as in Company_Load_Setting; a missing or non-numeric Jobid
            // becomes 0 and is passed on to Company_Job_Read as 0.
            if (Request.Params["Jobid"] != null && Request.Params["Jobid"].ToString() != "" && Publics.IsNumeric(Request.Params["Jobid"].ToString()))
                JobID = Publics.ReplaceString(Request.Params["Jobid"].ToString());

            if(Session["Comid"] == null || Session["comUsername"] == null)
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Jobid=" + JobID.ToString());
            
            ComID = Session["Comid"].ToString();
            UserName = Session["comUsername"].ToString();



            System.Data.SqlClient.SqlDataReader SqlReader;

            // Departments are filled before the job row is read so the stored Department value has
            // items to match against.
            SqlReader = CompanyDB.Company_Department_ListReader(ComID,UserName);
            while(SqlReader.Read())
                ddl_Department.Items.Add(new System.Web.UI.WebControls.ListItem(SqlReader["DeName"].ToString(),SqlReader["Mid"].ToString()));
            SqlReader.Close();
            

            SqlReader = CompanyDB.Company_Job_Read(ComID,UserName, Convert.ToInt32(JobID));
            if(SqlReader.Read())
            {

                string JobPropertyValue;
		        JobPropertyValue = SqlReader["JobProperty"].ToString();
                // DBNull.Value.ToString() is the empty string, so this skips both NULL and empty
                // columns and leaves the control's default selection in place.
                if (JobPropertyValue != System.DBNull.Value.ToString())
                    rbn_JobProperty.SelectedValue = JobPropertyValue;
				
		
                string DepartmentValue;
                DepartmentValue = SqlReader["Department"].ToString();
                // The loop selects the department only if its value is in the list, because
                // setting SelectedValue to a value missing from the items throws.
                if (DepartmentValue != System.DBNull.Value.ToString())
                    for(int i=0;i<ddl_Department.Items.Count;i++)
                        if(ddl_Department.Items[i].Value.ToString() == DepartmentValue )
                            ddl_Department.SelectedValue = DepartmentValue;
			
                string MonthPayValue;
                MonthPayValue = SqlReader["MonthPay"].ToString();
                if (MonthPayValue != System.DBNull.Value.ToString())
                    ddl_MonthPay.SelectedValue = MonthPayValue;
			
                chk_Astalk.Checked = false;
                // Only the stored text "1" checks the box; NULL or any other value leaves it
                // unchecked.
                if(SqlReader["Astalk"].ToString() == "1")
                    chk_Astalk.Checked = true;		

                string JobTypeValue;
                
                JobTypeValue = SqlReader["JobType"].ToString();
                if (JobTypeValue != System.DBNull.Value.ToString())
                {

                    // The stored value is a '|'-separated list whose last segment is ignored by
                    // the loop bound. For example "1001-1005|1002-1010|" splits into three parts,
                    // and only the first two are read.
                    string[] updateflag = JobTypeValue.Split('|');

                    for (int i=0; i<updateflag.Length-1; i++)
                    {
                        // Each segment must contain '-', or DataItem[1] is out of range. The two
                        // halves are passed with "1" to System_JobType_Read.
                        string[] DataItem = updateflag[i].ToString().Split('-');
                        
                        string cnJobName = "";
			
                        cnJobName = Systems.System_JobType_Read(DataItem[0].ToString(),DataItem[1].ToString(),"1");
                        // Only entries that resolve to a non-empty name are listed, each kept
                        // selected with the raw segment as its value. The hidden field below still
                        // holds the full stored string, names found or not.
                        if(cnJobName != "")
                        {
                            lib_JobType.Items.Add(new System.Web.UI.WebControls.ListItem(cnJobName,updateflag[i].ToString()));	
                            lib_JobType.Items[lib_JobType.Items.Count-1].Selected = true;
                        }
			
                    }

                    hid_JobType.Value = JobTypeValue;
                }

                string WorkPlaceValue;
                
                WorkPlaceValue = SqlReader["WorkPlace"].ToString();
                if (WorkPlaceValue != System.DBNull.Value.ToString())
                {

                    // Same segment format and skipped last part as the job type field above. Each
                    // "a-b" segment is resolved through System_Place_Read.
                    string[] updateflag = WorkPlaceValue.Split('|');

                    for (int i=0; i<updateflag.Length-1; i++)
                    {
                        string[] DataItem = updateflag[i].ToString().Split('-');
                        
                        string cnPlaceName = "";
			
                        cnPlaceName = Systems.System_Place_Read(DataItem[0].ToString(),DataItem[1].ToString(),"1");
                        if(cnPlaceName != "")
                        {
                            lib_WorkPlace.Items.Add(new System.Web.UI.WebControls.ListItem(cnPlaceName,updateflag[i].ToString()));	
                            lib_WorkPlace.Items[lib_WorkPlace.Items.Count-1].Selected = true;
                        }
			
                    }

                    hid_WorkPlace.Value = WorkPlaceValue;
                }

                //学历
                string DegreeValue;
                DegreeValue = SqlReader["Degree"].ToString();
                if (DegreeValue != System.DBNull.Value.ToString())
                    ddl_Degree.SelectedValue = DegreeValue;

                string WorkYearsValue;
                WorkYearsValue = SqlReader["WorkYears"].ToString();
                if (WorkYearsValue != System.DBNull.Value.ToString())
                    ddl_WorkYears.SelectedValue = WorkYearsValue;


                string SexValue;
                SexValue = SqlReader["Sex"].ToString();
                if (SexValue != System.DBNull.Value.ToString())
                    ddl_Sex.SelectedValue = SexValue;


                string MinValue;
                MinValue = SqlReader["MinAge"].ToString();
                // The stored age must match one of the 18 to 60 items added by Load_Age, because
                // SelectedValue takes only existing item values.
                if (MinValue != System.DBNull.Value.ToString())
                    ddl_MinAge.SelectedValue = MinValue;


                string MaxValue;
                MaxValue = SqlReader["MaxAge"].ToString();
                if (MaxValue != System.DBNull.Value.ToString())
                    ddl_MaxAge.SelectedValue = MaxValue;


                string LanguageSignValue;

                LanguageSignValue = SqlReader["LanguageSign"].ToString();
                if (LanguageSignValue != System.DBNull.Value.ToString())
                    ddl_LanguageSign.SelectedValue = LanguageSignValue;

                string LanguageLevelValue;
                LanguageLevelValue = SqlReader["LanguageLevel"].ToString();
                if (LanguageLevelValue != System.DBNull.Value.ToString())
                    ddl_LanguageLevel.SelectedValue = LanguageLevelValue;
	

                string ResumeLangValue;
                ResumeLangValue = SqlReader["ResumeLang"].ToString();
                if (ResumeLangValue != System.DBNull.Value.ToString())
                    ddl_ResumeLang.SelectedValue = ResumeLangValue;
        

                txt_JobName.Text = SqlReader["JobName"].ToString();
                txt_JobNo.Text = SqlReader["JobNo"].ToString();
                txt_ValidityDays.Text = SqlReader["ValidityDays"].ToString();
                txt_Mans.Text = SqlReader["Mans"].ToString();
                txt_JobDesc.Text = SqlReader["JobDesc"].ToString();
	            txt_OtherPay.Text = SqlReader["OtherPay"].ToString();
                txt_Linkman.Text = SqlReader["Linkman"].ToString();

                txt_Phone.Text = SqlReader["Phone"].ToString();
	            chk_PhoneKeep.Checked = false;
                // The stored flag is inverted for display: "0" checks the box. btn_Submit_Click
                // maps a checked box back to "0", so the value round-trips.
                if(SqlReader["PhoneKeep"].ToString() == "0")
                    chk_PhoneKeep.Checked = true;
			
                txt_Fax.Text = SqlReader["Fax"].ToString();

                txt_Email.Text = SqlReader["Email"].ToString();
	            chk_EmailKeep.Checked = false;
                // Same inverted mapping as PhoneKeep: stored "0" means checked.
                if(SqlReader["EmailKeep"].ToString() == "0")
                    chk_EmailKeep.Checked = true;	

	            txt_TestAddress.Text = SqlReader["TestAddress"].ToString();
                txt_PostCode.Text = SqlReader["PostCode"].ToString();
                txt_Address.Text = SqlReader["Address"].ToString();

    	        // Defaults to checked and clears only for an exact "0", so NULL or any other value
    	        // shows as checked. AutoReply below follows the same rule.
    	        chk_Accept.Checked = true;
                if(SqlReader["AcceptMail"].ToString() == "0")
                    chk_Accept.Checked = false;

	            chk_AutoReply.Checked = true;
                if(SqlReader["AutoReply"].ToString() == "0")
                    chk_AutoReply.Checked = false;			

    	        // Checked only for an exact "1"; this is the box Company_Load_Setting may have
    	        // disabled.
    	        chk_BestFlag.Checked = false;
                if(SqlReader["BestFlag"].ToString() == "1")
                    chk_BestFlag.Checked = true;



                SqlReader.Close();

            }
            else
            {
                // No matching row sends the visitor to the shared error page with Param=2001 and a
                // return link to the job list. The one-argument Redirect already ends the
                // response.
                Response.Redirect("../c_Public/Error.aspx?Param=2001&Prevurl=../c_Company/Com_Job_Manage.aspx");
                Response.End();
            }


            
        }
        
        //保存修改
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {


            // Runs on postback, where ReadCompanyJob was skipped, so each control holds the
            // visitor's posted value. JobID again comes from Request.Params, which includes the
            // query string, and falls back to "0" when missing or non-numeric.
            string JobID,ComID,UserName;

            JobID = "0";

            if (Request.Params["Jobid"] != null && Request.Params["Jobid"].ToString() != "" && Publics.IsNumeric(Request.Params["Jobid"].ToString()))
                JobID = Publics.ReplaceString(Request.Params["Jobid"].ToString());

            // Checks the session a second time because the session can expire between showing the
            // form and submitting it.
            if(Session["Comid"] == null || Session["comUsername"] == null)
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Jobid=" + JobID.ToString());
            
            ComID = Session["Comid"].ToString();
            UserName = Session["comUsername"].ToString();

            //获取输入值

	        string JobName=Publics.ReplaceString(txt_JobName.Text.ToString());
	        string JobProperty=Publics.ReplaceString(rbn_JobProperty.SelectedValue.ToString());
            string JobNo = Publics.ReplaceString(txt_JobNo.Text.ToString());
            string Department = Publics.ReplaceString(ddl_Department.SelectedValue.ToString());
            string Mans=Publics.ReplaceString(txt_Mans.Text.ToString());
            string ValidityDays = Publics.ReplaceString(txt_ValidityDays.Text.ToString());
            // Job type and work place are taken from the hidden fields, not the list boxes, so the
            // saved value is whatever string the hidden field carries.
            string	JobType=Publics.ReplaceString(hid_JobType.Value.ToString());
	        string	WorkPlace=Publics.ReplaceString(hid_WorkPlace.Value.ToString());        
            // The description goes through ReplaceRichString instead of ReplaceString, unlike
            // every other text field here.
            string	JobDesc=Publics.ReplaceRichString(txt_JobDesc.Text.ToString());            
	        string	MonthPay=Publics.ReplaceString(ddl_MonthPay.SelectedValue.ToString());
	        string	Astalk="0";
	        if(chk_Astalk.Checked)
		        Astalk = "1";            
	        string	OtherPay = Publics.ReplaceString(txt_OtherPay.Text.ToString());
	        string	ResumeLang=Publics.ReplaceString(ddl_ResumeLang.SelectedValue.ToString());
	        string	Degree=Publics.ReplaceString(ddl_Degree.SelectedValue.ToString());        
            string	WorkYears=Publics.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
	        string	Sex=Publics.ReplaceString(ddl_Sex.SelectedValue.ToString());
	        string	MinAge=Publics.ReplaceString(ddl_MinAge.SelectedValue.ToString());
	        string	MaxAge=Publics.ReplaceString(ddl_MaxAge.SelectedValue.ToString());
	        string	LanguageSign=Publics.ReplaceString(ddl_LanguageSign.SelectedValue.ToString());
            string	LanguageLevel = Publics.ReplaceString(ddl_LanguageLevel.SelectedValue.ToString());
            string	Linkman = Publics.ReplaceString(txt_Linkman.Text.ToString());
	        string  Phone = Publics.ReplaceString(txt_Phone.Text.ToString());
	        // A checked PhoneKeep box saves "0" and an unchecked one saves "1", the reverse of the
	        // other checkboxes; ReadCompanyJob reads it back the same way.
	        string	PhoneKeep="1";
	        if(chk_PhoneKeep.Checked)
		        PhoneKeep = "0";
	        string	Fax=Publics.ReplaceString(txt_Fax.Text.ToString());
	        string	Email=Publics.ReplaceString(txt_Email.Text.ToString());
	        // Same inverted mapping as PhoneKeep.
	        string	EmailKeep="1";
	        if(chk_EmailKeep.Checked)
		        EmailKeep = "0";	        
            string	TestAddress = Publics.ReplaceString(txt_TestAddress.Text.ToString());
	        string	PostCode=Publics.ReplaceString(txt_PostCode.Text.ToString());
            string	Address = Publics.ReplaceString(txt_Address.Text.ToString());
    
            string  AcceptMail="0";
            if(chk_Accept.Checked)
                AcceptMail = "1";
           
            string AutoReply="0";
            if(chk_AutoReply.Checked)
                AutoReply = "1";
           
	
	        // AllUpdate is not passed to Company_Job_Update. It only decides whether the contact
	        // fields are also sent to Company_Job_UpdateContact after a successful save.
	        string AllUpdate="0";
	        if(chk_AllUpdate.Checked)
		        AllUpdate="1";

            string  BestFlag="0";
            if(chk_BestFlag.Checked)
                BestFlag="1";
                
            string sMsg;

            //保存信息

            sMsg = CompanyDB.Company_Job_Update(
                ComID,UserName,JobID,
                JobName,
                JobProperty,
                JobNo,
                Department,
                Mans,
                ValidityDays,
                JobType,
                WorkPlace,
                JobDesc,
                MonthPay,
                Astalk,
                OtherPay,
                ResumeLang,
                Degree,
                WorkYears,
                Sex,
                MinAge,
                MaxAge,
                LanguageSign,
                LanguageLevel,
                Linkman,
                Phone,
                PhoneKeep,
                Fax,
                Email,
                EmailKeep,
                TestAddress,
                PostCode,
                Address,
                AcceptMail,
                AutoReply,
                BestFlag
                );


            // Company_Job_Update returning "0" is the only failure signal. The form stays on
            // screen with its posted values and the error label shows an HTML message.
            if(sMsg == "0")
            {
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您提交的数据是否符合标准";
            }
            else
            {
                // Runs only after the job itself saved, sending the same contact values that were
                // just stored on this job.
                if(AllUpdate == "1")
		            CompanyDB.Company_Job_UpdateContact(ComID,UserName,Linkman ,Phone ,PhoneKeep ,Fax ,Email ,EmailKeep ,TestAddress ,PostCode ,Address ,AcceptMail ,AutoReply);
	            
                // 生成HTML职位详细描述
                string Tag=CompanyDB.Build_HtmlJobDetail(ComID,JobID,pub_Subid);
                
                // The alert script is written before the page's own markup. It shows a success
                // message and moves the browser to Com_Job_Manage.aspx, after Build_HtmlJobDetail
                // has already run for this job.
                Response.Write("<script>alert('职位修改成功！');location.href='Com_Job_Manage.aspx';</script>");
            }
        }    
	}
}
