/*
 * Lets a signed-in back-office user edit one stored job posting, chosen by the Comid, Jobid and
 * Username request parameters. Page_Load checks the session first. A request that carries
 * jobtypeid or workplaceid gets back only a comma-separated list of that category and its
 * children, and the response ends there. Otherwise, on a first load the lookup lists are filled
 * and Job_Read copies the stored row into the form. The multi-level job types and places are kept
 * as encoded strings in two hidden fields, which Job_Read fills and btn_Submit_Click passes to the
 * update call. After a successful save the browser is sent back to a checked PrevUrl through a
 * script whose URL passes through EncodeJsString.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_WOffices
{
    /// <summary>
	/// c_WOffices_Job_Update 的摘要说明。
    /// 后台修改职位的页面
	/// </summary>
    public class Job_Update : System.Web.UI.Page
    {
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
        /// <summary>
        /// Shows the first top-level job type and its children; JobType_Bind fills it on the first
        /// load.
        /// </summary>
        protected System.Web.UI.WebControls.ListBox lib_JobTypeBox;
        /// <summary>
        /// Lists the job's saved type entries, each preselected, with the raw "a-b" entry as the
        /// item value; Job_Read fills it.
        /// </summary>
        protected System.Web.UI.WebControls.ListBox lib_JobType;
        /// <summary>
        /// Holds the whole '|'-separated job-type string; btn_Submit_Click saves this value, not
        /// the items of lib_JobType.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobType;

        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
        /// <summary>
        /// Shows the first top-level place and its children; ddl_WorkPlace_Bind fills it on the
        /// first load.
        /// </summary>
        protected System.Web.UI.WebControls.ListBox lib_WorkPlaceBox;
        protected System.Web.UI.WebControls.ListBox lib_WorkPlace;
        /// <summary>
        /// Holds the whole '|'-separated work-place string that btn_Submit_Click saves.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlace;

        protected System.Web.UI.WebControls.DropDownList ddl_Department;
        protected System.Web.UI.WebControls.DropDownList ddl_Degree;
        /// <summary>
        /// MinAge and MaxAge both get the values 18 to 60 from ddl_MinMaxAge_Bind.
        /// </summary>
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
        /// <summary>
        /// Checked when the stored PhoneKeep is "0"; Job_Read and btn_Submit_Click both use this
        /// inverted mapping.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox chk_PhoneKeep;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
        protected System.Web.UI.WebControls.TextBox txt_Fax;
        protected System.Web.UI.WebControls.TextBox txt_Email;
        /// <summary>
        /// Checked when the stored EmailKeep is "0", with the same inverted mapping as
        /// chk_PhoneKeep.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox chk_EmailKeep;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
        protected System.Web.UI.WebControls.TextBox txt_PostCode;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_PostCode;
        protected System.Web.UI.WebControls.TextBox txt_Address;
        protected System.Web.UI.WebControls.TextBox txt_TestAddress;

        protected System.Web.UI.WebControls.CheckBox chk_Accept;
        protected System.Web.UI.WebControls.CheckBox chk_AutoReply;
        /// <summary>
        /// Read only on submit. When it is checked, a successful save also passes the contact
        /// fields to Company_Job_UpdateContact for the same company and user.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox chk_AllUpdate;
        protected System.Web.UI.WebControls.DropDownList ddl_ResumeLang;
        protected System.Web.UI.WebControls.DropDownList ddl_LanguageLevel;
        /// <summary>
        /// Checked only for a stored BestFlag of "1"; saved back as "1" or "0".
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox chk_BestFlag;
        
        /// <summary>
        /// Helper objects created once per page instance. bll supplies the IsNumeric and
        /// ReplaceString calls applied to request and form values.
        /// </summary>
        private Publics bll = new Publics();
        private Components.Offices Offices = new Components.Offices();
        private Database DB = new Database();
        private CompanyDB CompanyDB = new CompanyDB();
        private Systems bllSystems = new Systems();
        /// <summary>
        /// Copied from Session["Subid"] on every load and passed to Build_HtmlJobDetail after a
        /// save.
        /// </summary>
        public string pub_Subid;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Response.Redirect with a single argument ends the response, so the ToString below
            // does not run when the session value is null.
            if (Session["Subid"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            pub_Subid = Session["Subid"].ToString();
			// Runs before the XmlPost_* calls below, so the session is checked before any list
			// is written out or a postback is handled.
			System_Subweb_Valid();		//验证该子站正确性
			// Only the first GET binds the type and place lists and attaches their client-side
			// onchange handlers; they are not rebound on postbacks.
			if(!this.Page.IsPostBack)
			{
                JobType_Bind();
                ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeBox(this);");
                ddl_WorkPlace_Bind();
                ddl_WorkPlace.Attributes.Add("onchange","XmlPost_WorkPlaceBox(this);");
			}
            // Runs on every request, postbacks included. A non-empty jobtypeid from view state or
            // the request makes XmlPost_JobTypeBox write its list and end the response, so nothing
            // after it runs for that request.
            if(jobtypeid != "")
            {
                XmlPost_JobTypeBox(jobtypeid);
            }
            if(workplaceid != "")
            {
                XmlPost_WorkPlaceBox(workplaceid);
            }

            // Job_Read must come after these binds, because it selects stored values in the
            // degree, age, language and department lists that these calls fill.
            if(!this.Page.IsPostBack)
			{
				ddl_Degree_Bind();
				ddl_MinMaxAge_Bind();
				ddl_LanguageSign_Bind();
				ddl_Department_Bind();

				Job_Read();
			}
		}

        //验证该子站正确性
        private void System_Subweb_Valid()
        {
            // Both session values must be present and the pair must be accepted by
            // Offices.System_Subweb_Valid; in any other case the user is sent to Login.aspx.
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string strSuperName = Session["SuperName"].ToString();
                string strSubid = Session["Subid"].ToString();
                if (!Offices.System_Subweb_Valid(strSuperName, strSubid))
                {
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load to the Load event before base.OnInit runs.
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

        #region 行业类别
        //绑定"行业类别"
        private void JobType_Bind()
        {
            // Selects top-level types only: Parentid 0 and Jid above 1000, in Orderid order.
            string strSource = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
            DataView dvSource = new DataView();
            dvSource = DB.ReaderDataView(strSource);
            ddl_JobType.DataSource = dvSource;
            ddl_JobType.DataValueField = "Jid";
            ddl_JobType.DataTextField = "cnJobName";
            ddl_JobType.DataBind();
            dvSource.Dispose();

            // After DataBind the first item is selected, so the box below shows that type followed
            // by its children.
            string strJid = ddl_JobType.SelectedValue.ToString ();
            SqlDataReader dr;
		    // The parent row is told apart from its children by comparing Jid with strJid, and
		    // children get a "- " prefix. For example, selecting 1001 (Sales) with children 1005
		    // (Retail) and 1006 (Online) gives the items "Sales", "- Retail", "- Online": the
		    // parent's Parentid 0 sorts before the children's 1001.
		    strSource = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + strJid + " or Parentid=" + strJid + " Order By Parentid Asc,Orderid Asc";
            dr = DB.ReaderRows(strSource);
            while (dr.Read()) 
            {
                if (strJid == dr["Jid"].ToString ())
                {
                    lib_JobTypeBox.Items.Add(new ListItem(dr["cnJobName"].ToString (), dr["Jid"].ToString ()));
                }
                else 
                {
                    lib_JobTypeBox.Items.Add(new ListItem("- " + dr["cnJobName"].ToString (), dr["Jid"].ToString ()));
                }
			}
            dr.Close();
        }

        //Post该树型菜单值
        private string jobtypeid
        {
            get
            {
                // View state takes precedence over the request, and an empty string in either
                // place counts as absent. When neither holds a value the getter returns "".
                if (ViewState["jobtypeid"] != null && (ViewState["jobtypeid"]).ToString () != "")
                {
                    return ViewState["jobtypeid"].ToString();
                }
                else 
                {
                    if (Request["jobtypeid"] != null && (Request["jobtypeid"]).ToString () != "")
                    {
                        return Request["jobtypeid"];
                    } 
                    else 
                    {
                        return ""; 
                    }
                }
            }
            set
            {
                ViewState["jobtypeid"] = value;
            }
        }

        //Post该树型菜单值
        private void XmlPost_JobTypeBox(string jobtypeid)
        {
            string strOut = "";
            int intJobTypeId;
            // A non-numeric id produces an empty body, and the request still ends.
            if (!int.TryParse(jobtypeid, out intJobTypeId))
            {
                Response.Write(strOut);
                Response.End();
                return;
            }
            // Runs the same parent-plus-children query as JobType_Bind, using the parsed integer
            // id.
            string strSource = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + intJobTypeId + " or Parentid=" + intJobTypeId + " Order By Parentid Asc,Orderid Asc";
            DataSet dsSource = new DataSet();
            dsSource = DB.ReaderDataSet(strSource);
            int i;
            // Traced example: the rows (1001, Sales), (1005, Retail) and (1006, Online) build
            // ",1001|Sales,1005|- Retail,1006|- Online", and Substring(1) then drops the leading
            // comma. Only the first row is left unprefixed, so the parent row is expected to sort
            // first. With no rows the body is empty.
            if (dsSource.Tables[0].Rows.Count != 0)
            {
                strOut += "," + dsSource.Tables[0].Rows[0][0].ToString () + "|" + dsSource.Tables[0].Rows[0][1].ToString ();
                for (i = 1; i < dsSource.Tables[0].Rows.Count; i ++)
                {
                    strOut += "," + dsSource.Tables[0].Rows[i][0].ToString () + "|- " + dsSource.Tables[0].Rows[i][1].ToString ();
                }
                strOut = strOut.Substring(1);            
            }
            // Response.End stops page processing, so Page_Load's later binding and Job_Read do not
            // run for these requests.
            Response.Write(strOut);
            Response.End();
        }
        #endregion

        #region 工作地点
        //绑定"工作地点"
        private void ddl_WorkPlace_Bind()
        {
            // Follows the same pattern as JobType_Bind over bst_System_Place: top-level places
            // with Pid above 1000, then the first place and its children go into lib_WorkPlaceBox.
            string strSource = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            DataView dvSource = new DataView();
            dvSource = DB.ReaderDataView(strSource);
            ddl_WorkPlace.DataSource = dvSource;
            ddl_WorkPlace.DataValueField = "Pid";
            ddl_WorkPlace.DataTextField = "cnPlaceName";
            ddl_WorkPlace.DataBind();
            dvSource.Dispose();

            string strPid = ddl_WorkPlace.SelectedValue.ToString();
            SqlDataReader dr;
		    strSource = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + strPid + " or Parentid=" + strPid + " Order By Parentid Asc,Orderid Asc";
            dr = DB.ReaderRows(strSource);
            while (dr.Read()) 
            {
                if (strPid == dr["Pid"].ToString ())
                {
                    lib_WorkPlaceBox.Items.Add(new ListItem(dr["cnPlaceName"].ToString (), dr["Pid"].ToString ()));
                }
                else 
                {
                    lib_WorkPlaceBox.Items.Add(new ListItem("- " + dr["cnPlaceName"].ToString (), dr["Pid"].ToString ()));
                }
			}
            dr.Close();
        }

        //Post该树型菜单值
        private string workplaceid
        {
            get
            {
                // Same lookup order as jobtypeid: view state first, then the request, and "" when
                // neither has a non-empty value.
                if (ViewState["workplaceid"] != null && (ViewState["workplaceid"]).ToString () != "")
                {
                    return ViewState["workplaceid"].ToString();
                }
                else 
                {
                    if (Request["workplaceid"] != null && (Request["workplaceid"]).ToString () != "")
                    {
                        return Request["workplaceid"];
                    } 
                    else 
                    {
                        return ""; 
                    }
                }
            }
            set
            {
                ViewState["workplaceid"] = value;
            }
        }

        //Post该树型菜单值
        private void XmlPost_WorkPlaceBox(string workplaceid)
        {
            string strOut = "";		
            int intWorkPlaceId;
            // Mirrors XmlPost_JobTypeBox, with Pid and cnPlaceName in each id|name pair and a "- "
            // prefix on every row after the first.
            if (!int.TryParse(workplaceid, out intWorkPlaceId))
            {
                Response.Write(strOut);
                Response.End();
                return;
            }
            string strSource = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + intWorkPlaceId + " or Parentid=" + intWorkPlaceId + " Order By Parentid Asc,Orderid Asc";
            DataSet dsSource = new DataSet();
            dsSource = DB.ReaderDataSet(strSource);
            int i;
            if (dsSource.Tables[0].Rows.Count != 0)
            {
                strOut += "," + dsSource.Tables[0].Rows[0][0].ToString () + "|" + dsSource.Tables[0].Rows[0][1].ToString ();
                for (i = 1; i < dsSource.Tables[0].Rows.Count; i ++)
                {
                    strOut += "," + dsSource.Tables[0].Rows[i][0].ToString () + "|- " + dsSource.Tables[0].Rows[i][1].ToString ();
                }
                strOut = strOut.Substring(1);            
            }
            Response.Write(strOut);
            Response.End();
        }
        #endregion

        //绑定"最低学位要求"
        private void ddl_Degree_Bind()
        {
            // Items are added in Orderid order with Mid as the value, so a stored Degree must
            // match a Mid for Job_Read to select it.
            string strSource = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
            SqlDataReader dr;
            dr = DB.ReaderRows(strSource);
            while (dr.Read())
            {
                ddl_Degree.Items.Add(new ListItem(dr["cnName"].ToString(), dr["Mid"].ToString()));
            }
            dr.Close();
        }

        //绑定"年龄限制"
        private void ddl_MinMaxAge_Bind()
        {
            int i;
            // The bounds are inclusive, giving 43 entries from 18 to 60 in each list.
            for (i = 18; i <= 60; i++)
            {
                ddl_MinAge.Items.Add(new ListItem (i.ToString (),i.ToString ()));
                ddl_MaxAge.Items.Add(new ListItem (i.ToString (),i.ToString ()));
            }
        }

        //绑定"外语语种"
        private void ddl_LanguageSign_Bind()
        {
            string strSource = "Select LID,cnName From [bst_System_Language] Order by Orderid Asc" ;
		    SqlDataReader dr;
		    dr = DB.ReaderRows(strSource);
            while (dr.Read()) 
            {
                // LID is the item value, so the stored LanguageSign must match an LID to be
                // selected.
                ddl_LanguageSign.Items.Add(new ListItem(dr["cnName"].ToString(),dr["LID"].ToString()));
			}
            dr.Close();
        }

        //读出"部门"
        private void ddl_Department_Bind()
        {
            string strJid = "0";		//职位id
			string strComid = "0";		//企业id
            string strUsername = "";
            // A Comid or Jobid that fails bll.IsNumeric keeps its "0" default, while Username is
            // taken whenever it is present. The same three reads appear in Job_Read and
            // btn_Submit_Click, so a change to one should be made in all three.
            if (Request.Params["Comid"] != null && bll.IsNumeric(Request.Params["Comid"].ToString())) { strComid = bll.ReplaceString(Request.Params["Comid"].ToString()); }
            if (Request.Params["Jobid"] != null && bll.IsNumeric(Request.Params["Jobid"].ToString())) { strJid = bll.ReplaceString(Request.Params["Jobid"].ToString()); }
            if (Request.Params["Username"] != null) { strUsername = bll.ReplaceString(Request.Params["Username"].ToString()); }

            SqlDataReader dr;
            // Lists the departments for this company and user, with Mid as the value that Job_Read
            // compares against the stored Department.
            dr = CompanyDB.Company_Department_ListReader(strComid, strUsername);
            while (dr.Read())
			{
                ddl_Department.Items.Add(new ListItem(dr["DeName"].ToString(), dr["Mid"].ToString()));
			}
            dr.Close();
        }

		//数据绑定
        private void Job_Read()
		{
			string strJid = "0";		//职位id
			string strComid = "0";		//企业id
            string strUsername = "";
            if (Request.Params["Comid"] != null && bll.IsNumeric(Request.Params["Comid"].ToString())) { strComid = bll.ReplaceString(Request.Params["Comid"].ToString()); }
            if (Request.Params["Jobid"] != null && bll.IsNumeric(Request.Params["Jobid"].ToString())) { strJid = bll.ReplaceString(Request.Params["Jobid"].ToString()); }
            if (Request.Params["Username"] != null) { strUsername = bll.ReplaceString(Request.Params["Username"].ToString()); }

            SqlDataReader dr;
            // Convert.ToInt32 receives either a value that bll.IsNumeric accepted or the default
            // "0".
            dr = CompanyDB.Company_Job_Read(strComid, strUsername, Convert.ToInt32(strJid));
			if (dr.Read())  
			{
                string strJobProperty = dr["JobProperty"].ToString();
                // DBNull.Value.ToString() is the empty string, so each of these tests skips both
                // NULL and empty columns.
                if (strJobProperty != System.DBNull.Value.ToString()) { rbn_JobProperty.SelectedValue = strJobProperty; }
                string strDepartment = dr["Department"].ToString();
                if (strDepartment != System.DBNull.Value.ToString())
                {
                    // The stored department is looked up in the list before it is assigned, so a
                    // department missing from the list leaves the default selection in place.
                    for (int i = 0; i < ddl_Department.Items.Count; i++)
                    {
                        if (ddl_Department.Items[i].Value.ToString() == strDepartment) { ddl_Department.SelectedValue = strDepartment; }
                    }
                }
                string strMonthPay = dr["MonthPay"].ToString();
                if (strMonthPay != System.DBNull.Value.ToString()) { ddl_MonthPay.SelectedValue = strMonthPay; }
                chk_Astalk.Checked = false;
                // Only "1" checks the box; any other value, NULL included, leaves it clear.
                if (dr["Astalk"].ToString() == "1") { chk_Astalk.Checked = true; }

                #region 工作分类(树型结构)
                string strJobType = dr["JobType"].ToString();
                if (strJobType != System.DBNull.Value.ToString())
                {
                    // Entries are separated by '|' and the loop stops one piece short, so the
                    // string is expected to end with '|'. For example, "1001-1005|2001-2003|"
                    // splits into three pieces, and the two real entries are each split on '-'
                    // into the two parts passed to System_JobType_Read.
                    string[] arrayJobType = strJobType.Split('|');
                    for (int i = 0; i < arrayJobType.Length - 1; i++)
                    {
                        string[] arrayNode = arrayJobType[i].ToString().Split('-');
                        string strNode = "";
                        // Each entry must contain a '-', because part [1] is read. An entry whose
                        // lookup returns "" is left out of the list but stays in the hidden field.
                        strNode = bllSystems.System_JobType_Read(arrayNode[0].ToString(), arrayNode[1].ToString(), "1");
                        if (strNode != "")
                        {
                            lib_JobType.Items.Add(new ListItem(strNode, arrayJobType[i].ToString()));
                            lib_JobType.Items[lib_JobType.Items.Count - 1].Selected = true;
                        }
                    }
                    // The hidden field keeps the full stored string, including any entries left
                    // out of the list above, and a later submit saves exactly this string.
                    hid_JobType.Value = strJobType;
                }
                #endregion

                #region 工作地点(树型结构)
                string strWorkPlace = dr["WorkPlace"].ToString();
                if (strWorkPlace != System.DBNull.Value.ToString())
                {
                    string[] arrayWorkPlace = strWorkPlace.Split('|');
                    // Uses the same '|' and '-' entry format as the job types, resolved through
                    // System_Place_Read.
                    for (int i = 0; i < arrayWorkPlace.Length - 1; i++)
                    {
                        string[] arrayNode = arrayWorkPlace[i].ToString().Split('-');
                        string strNode = "";
                        strNode = bllSystems.System_Place_Read(arrayNode[0].ToString(), arrayNode[1].ToString(), "1");
                        if (strNode != "")
                        {
                            lib_WorkPlace.Items.Add(new ListItem(strNode, arrayWorkPlace[i].ToString()));
                            lib_WorkPlace.Items[lib_WorkPlace.Items.Count - 1].Selected = true;
                        }
                    }
                    hid_WorkPlace.Value = strWorkPlace;
                }
                #endregion

                string strDegree = dr["Degree"].ToString();
                // In these lists the stored value must match an existing item value to be
                // selected.
                if (strDegree != System.DBNull.Value.ToString()) { ddl_Degree.SelectedValue = strDegree; }
                string strWorkYears = dr["WorkYears"].ToString();
                if (strWorkYears != System.DBNull.Value.ToString()) { ddl_WorkYears.SelectedValue = strWorkYears; }
                string strSex = dr["Sex"].ToString();
                if (strSex != System.DBNull.Value.ToString()) { ddl_Sex.SelectedValue = strSex; }
                string strMinAge = dr["MinAge"].ToString();
                if (strMinAge != System.DBNull.Value.ToString()) { ddl_MinAge.SelectedValue = strMinAge; }
                string strMaxAge = dr["MaxAge"].ToString();
                if (strMaxAge != System.DBNull.Value.ToString()) { ddl_MaxAge.SelectedValue = strMaxAge; }

                #region 语言要求
                string strLanguageSign = dr["LanguageSign"].ToString();
                if (strLanguageSign != System.DBNull.Value.ToString()) { ddl_LanguageSign.SelectedValue = strLanguageSign; }
                string strLanguageLevel = dr["LanguageLevel"].ToString();
                if (strLanguageLevel != System.DBNull.Value.ToString()) { ddl_LanguageLevel.SelectedValue = strLanguageLevel; }
                string strResumeLang = dr["ResumeLang"].ToString();
                if (strResumeLang != System.DBNull.Value.ToString()) { ddl_ResumeLang.SelectedValue = strResumeLang; }
                #endregion 语言要求
                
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
                chk_PhoneKeep.Checked = false;
                // A stored "0" means the box is checked. btn_Submit_Click writes "0" back for a
                // checked box, so the inverted meaning survives a load and save.
                if (dr["PhoneKeep"].ToString() == "0") { chk_PhoneKeep.Checked = true; }
                chk_EmailKeep.Checked = false;
                if (dr["EmailKeep"].ToString() == "0") { chk_EmailKeep.Checked = true; }

                // Defaults to checked, and only a stored "0" clears it, so NULL or any other value
                // shows as accepting.
                chk_Accept.Checked = true;		//接受应聘
                if (dr["AcceptMail"].ToString() == "0") { chk_Accept.Checked = false; }
                chk_AutoReply.Checked = true;	//自动回复邮件
                if (dr["AutoReply"].ToString() == "0") { chk_AutoReply.Checked = false; }
                chk_BestFlag.Checked = false;
                if (dr["BestFlag"].ToString() == "1") { chk_BestFlag.Checked = true; }
				dr.Close();
			}
            else 
            {
                // When no row matches, the page writes a not-found message and ends the response
                // instead of showing the form.
                Response.Write("没有找到指定信息！");
                Response.End();
            }
		}

		//提交"修改"
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string strJid = "0";		//职位id
            string strComid = "0";		//企业id
            string strBackData;
            string strUsername = "";
            // If PrevUrl is missing, leads to another host or has a scheme other than http/https, the
            // browser returns to this page's own path.
            string strPrevUrl = Request.CurrentExecutionFilePath.ToString();
            // Comid and Jobid fall back to "0" when missing or non-numeric, and those defaults are
            // passed on to Company_Job_Update.
            if (Request.Params["Comid"] != null && bll.IsNumeric(Request.Params["Comid"].ToString())) { strComid = bll.ReplaceString(Request.Params["Comid"].ToString()); }
            if (Request.Params["Jobid"] != null && bll.IsNumeric(Request.Params["Jobid"].ToString())) { strJid = bll.ReplaceString(Request.Params["Jobid"].ToString()); }
            if (Request.Params["Username"] != null) { strUsername = bll.ReplaceString(Request.Params["Username"].ToString()); }
            if (Request.Params["PrevUrl"] != null)
            {
                string strRequestUrl = bll.ReplaceString(Request.Params["PrevUrl"].ToString());
                // A PrevUrl replaces the default only if it passes IsHttpOrRelativeUrl. The check
                // runs on the value after bll.ReplaceString, and that same value is the one used.
                if (IsHttpOrRelativeUrl(strRequestUrl)) { strPrevUrl = strRequestUrl; }
            }

            string strJobName = bll.ReplaceString(txt_JobName.Text.ToString());
            string strJobProperty = bll.ReplaceString(rbn_JobProperty.SelectedValue.ToString());
            string strJobNo = bll.ReplaceString(txt_JobNo.Text.ToString());
            string strDepartment = bll.ReplaceString(ddl_Department.SelectedValue.ToString());
            string strMans = bll.ReplaceString(txt_Mans.Text.ToString());
            string strValidityDays = bll.ReplaceString(txt_ValidityDays.Text.ToString());
            // Job types and places are taken from the hidden fields, not the list boxes, so edits
            // reach the database only through those field values.
            string strJobType = bll.ReplaceString(hid_JobType.Value.ToString());
            string strWorkPlace = bll.ReplaceString(hid_WorkPlace.Value.ToString());
            // The description alone goes through ReplaceRichString instead of ReplaceString.
            string strJobDesc = bll.ReplaceRichString(txt_JobDesc.Text.ToString());
            string strMonthPay = bll.ReplaceString(ddl_MonthPay.SelectedValue.ToString());
            string strAstalk = "0";
            if (chk_Astalk.Checked) { strAstalk = "1"; }
            string strOtherPay = bll.ReplaceString(txt_OtherPay.Text.ToString());
            string strResumeLang = bll.ReplaceString(ddl_ResumeLang.SelectedValue.ToString());
            string strDegree = bll.ReplaceString(ddl_Degree.SelectedValue.ToString());
            string strWorkYears = bll.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
            string strSex = bll.ReplaceString(ddl_Sex.SelectedValue.ToString());
            string strMinAge = bll.ReplaceString(ddl_MinAge.SelectedValue.ToString());
            string strMaxAge = bll.ReplaceString(ddl_MaxAge.SelectedValue.ToString());
            string strLanguageSign = bll.ReplaceString(ddl_LanguageSign.SelectedValue.ToString());
            string strLanguageLevel = bll.ReplaceString(ddl_LanguageLevel.SelectedValue.ToString());
            string strLinkman = bll.ReplaceString(txt_Linkman.Text.ToString());
            string strPhone = bll.ReplaceString(txt_Phone.Text.ToString());
            // The keep flags are inverted: a checked box is saved as "0", matching how Job_Read
            // reads them.
            string strPhoneKeep = "1";
            if (chk_PhoneKeep.Checked) { strPhoneKeep = "0"; }
            string strFax = bll.ReplaceString(txt_Fax.Text.ToString());
            string strEmail = bll.ReplaceString(txt_Email.Text.ToString());
            string strEmailKeep = "1";
            if (chk_EmailKeep.Checked) { strEmailKeep = "0"; }
            string strTestAddress = bll.ReplaceString(txt_TestAddress.Text.ToString());
            string strPostCode = bll.ReplaceString(txt_PostCode.Text.ToString());
            string strAddress = bll.ReplaceString(txt_Address.Text.ToString());
            string strAcceptMail = "0";
            if (chk_Accept.Checked) { strAcceptMail = "1"; }
            string strAutoReply = "0";
            if (chk_AutoReply.Checked) { strAutoReply = "1"; }
            string strAllUpdate = "0";
            if (chk_AllUpdate.Checked) { strAllUpdate = "1"; }
            string strBestFlag = "0"; ;
            if (chk_BestFlag.Checked) { strBestFlag = "1"; }

            // A return value of "0" counts as failure, and any other string counts as success.
            strBackData = CompanyDB.Company_Job_Update(strComid, strUsername, strJid, strJobName, strJobProperty, strJobNo, strDepartment, strMans, strValidityDays, strJobType, strWorkPlace, strJobDesc,
                                         strMonthPay, strAstalk, strOtherPay, strResumeLang, strDegree, strWorkYears, strSex, strMinAge, strMaxAge, strLanguageSign, strLanguageLevel,
                                           strLinkman, strPhone, strPhoneKeep, strFax, strEmail, strEmailKeep, strTestAddress, strPostCode, strAddress, strAcceptMail, strAutoReply, strBestFlag);
            if (strBackData == "0") { lbl_Error.Text = "<br><br> 保存失败！请检测您提交的数据是否符合标准"; }
            else
            {
                 // The contact update runs only after the job update succeeds, using the same
                 // contact values just saved.
                 if(strAllUpdate == "1")
                 {
                     CompanyDB.Company_Job_UpdateContact(strComid, strUsername, strLinkman, strPhone, strPhoneKeep, strFax, strEmail, strEmailKeep, strTestAddress, strPostCode, strAddress, strAcceptMail, strAutoReply);
                 }
                 // Called after every successful update with the company id, the job id and the
                 // current pub_Subid.
                 string strHtmlFile = CompanyDB.Build_HtmlJobDetail(strComid, strJid, pub_Subid);
                 // The target URL is encoded by EncodeJsString before it is placed between the
                 // single quotes of location.href.
                 Response.Write("<script>alert('职位修改成功！');location.href='" + EncodeJsString(strPrevUrl) + "';</script>");
            }
        }

        //判断地址是否为相对地址或本站的 http/https 地址
        private bool IsHttpOrRelativeUrl(string url)
        {
            // Control characters, and paths starting with two slashes, a backslash or slash-backslash,
            // would lead off the site.
            foreach (char c in url) { if (c < ' ') { return false; } }
            if (url.StartsWith("//") || url.StartsWith("\\") || url.StartsWith("/\\")) { return false; }
            int colon = url.IndexOf(':');
            // With no colon there is no scheme, so the value is treated as a relative path.
            if (colon < 0) { return true; }
            int delim = url.IndexOfAny(new char[] { '/', '?', '#' });
            if (delim >= 0 && delim < colon) { return true; }
            Uri uri;
            // An absolute URL must be http or https and must name the current request's host,
            // compared without regard to case; the port is not compared.
            return Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                && string.Equals(uri.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
        }

        //将文本编码为 JavaScript 字符串内容
        private static string EncodeJsString(string value)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
            foreach (char c in value)
            {
                // The c < 128 test stops char.IsLetterOrDigit from letting non-ASCII letters
                // through unencoded.
                if (c < 128 && (char.IsLetterOrDigit(c) || "/.?=&_-%:#,;+~".IndexOf(c) >= 0)) { sb.Append(c); }
                else { sb.Append("\\u").Append(((int)c).ToString("x4")); }
            }
            return sb.ToString();
        }
    }
}
