/*
 * An ASP.NET Web Forms page where a logged-in company account publishes a job posting. On the
 * first request it checks the session and the account's remaining job quota, then fills the
 * template, category, region, degree, age, language and department lists and pre-fills contact
 * fields from the account. On any request that carries a jobtypeid or workplaceid, it instead
 * writes a comma-separated list of that entry and its children and ends the response; the linked
 * menus use this list. Picking a template copies its stored values into the form. Submitting saves
 * the job, takes one from the account's JobNum quota and builds the job's HTML detail page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Discuz.Entity;
using Discuz.Config;
using Discuz.Common;
using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Code-behind page; the protected control fields are bound by name to the server controls
	/// declared in the matching .aspx markup.
	/// </summary>
	public class Com_Job_Publish : System.Web.UI.Page
	{
		
		/// <summary>
		/// Filled by SetPageTitle from the system parameter row; public so the markup can render
		/// the site name.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Filled together with pub_WebName from the same system parameter row.
		/// </summary>
		public string pub_WebDomain;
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
        /// Holds the raw "a-b|a-b|" selection string for job types; btn_Submit_Click reads this
        /// field rather than the list box.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobType;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
        protected System.Web.UI.WebControls.ListBox lib_WorkPlaceBox;
        protected System.Web.UI.WebControls.ListBox lib_WorkPlace;
        /// <summary>
        /// Counterpart of hid_JobType for work places, in the same "a-b|" format.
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
        protected System.Web.UI.WebControls.DropDownList ddl_JobTemplate;
        protected System.Web.UI.WebControls.CheckBox chk_BestFlag;
		/// <summary>
		/// Supplies ReplaceString and ReplaceRichString, which every form value passes through
		/// before it is saved.
		/// </summary>
		Publics bll=new Publics();
		/// <summary>
		/// Runs the raw SQL strings built in this page and returns readers, data views or data
		/// sets.
		/// </summary>
		Database data=new Database();	
		/// <summary>
		/// Used to turn stored job type and place id pairs back into display names when a template
		/// is loaded.
		/// </summary>
		Systems syst=new Systems();
		/// <summary>
		/// Wraps the company-specific queries: templates, departments, account basics, job insert,
		/// contact update and HTML build.
		/// </summary>
		CompanyDB Company= new CompanyDB();
	
		/// <summary>
		/// ViewState wins over the request value; Request[...] searches the query string, form,
		/// cookies and server variables. Returns an empty string when neither holds text. A
		/// non-empty value makes Page_Load answer with the child list and end the response.
		/// </summary>
		private string jobtypeid
		{
			get
			{
				if(ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "")
				{
					return ViewState["jobtypeid"].ToString();
				}
				else if(Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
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
				ViewState["jobtypeid"]  = value;
			}			
		}

		/// <summary>
		/// Same lookup as jobtypeid, for the region menu: ViewState first, then the request, else
		/// an empty string.
		/// </summary>
		private string workplaceid
		{
			get
			{
				if(ViewState["workplaceid"] != null && ViewState["workplaceid"].ToString() != "")
				{
					return ViewState["workplaceid"].ToString();
				}
				else if(Request["workplaceid"] != null && Request["workplaceid"].ToString() != "")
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
				ViewState["workplaceid"]  = value;
			}			
		}

		#region 页面加载

		/// <summary>
		/// Order matters here. The first-load block runs before the menu checks, so CheckLogin and
		/// SetPageTitle still run on a GET that carries jobtypeid. The list methods end the
		/// response, so the degree, age, language and department binding below never runs for such
		/// a request. The menu checks sit outside IsPostBack, so a postback that carries either id
		/// is also answered with a list.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{ 
			if(!this.Page.IsPostBack)
			{
			   CheckLogin();
			   SetPageTitle();	   
			   JobTemplate_List();
			   JobType();
			   // Calls the client-side XmlPost_JobTypeBox function whenever the top-level category
			   // selection changes.
			   ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeBox(this);");
			   WorkPlace();
			   ddl_WorkPlace.Attributes.Add("onchange","XmlPost_WorkPlaceBox(this);");
			}

			//显示职位类别联动菜单所需步骤
			if(jobtypeid!="")
			{
			  // Writes the list and calls Response.End, which stops the rest of the page lifecycle
			  // for this request.
			  ddl_JobType_List(jobtypeid);
			}

			//显示职位地区联动菜单所需步骤
			if(workplaceid!="")
			{
			  ddl_WorkPlace_List(workplaceid);
			}

			if(!this.Page.IsPostBack)
			{
			  Com_Degree_DataBind();
			  Com_Age_DataBind();
			  Com_Language_DataBind();
			  Com_Department_DataBind();
			}
		}

		#endregion
			
		#region SetPageTitle() 检测访问权限/设置页标题
		
		/// <summary>
		/// Needs all four session keys, and Response.Redirect ends the request when any key is
		/// missing. Redirects to the error page when the account's JobNum is zero or less, or when
		/// comTerm is "0". Example: JobNum "3" with comTerm "1" passes. comSetting is matched as a
		/// substring, so "11,21" contains "21" at index 3 and keeps the recommend box enabled.
		/// </summary>
		private void CheckLogin()
		{
			if(Session["Comid"]==null||Session["comUsername"]==null||Session["comSetting"]==null||Session["comTerm"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}

			string Comid=Session["Comid"].ToString();
			string comSetting=Session["comSetting"].ToString();			
			string comTerm=Session["comTerm"].ToString();			
            string JobNum = "0";
			//检测发布职位数是否已满及是否到达有效期
            SqlDataReader dr = data.ReaderRow("Select JobNum From [bst_Company_Account] Where Comid=" + Comid.ToString());
			// The column is read without calling Read(), so the reader ReaderRow returns must
			// already be positioned on a row.
			if(dr != null)
			{
				JobNum = dr["JobNum"].ToString();
				// Convert.ToInt32 throws on non-numeric text. When the redirect fires, it ends the
				// request before dr.Close runs.
				if(Convert.ToInt32(JobNum)<=0 || comTerm=="0")
				{
                    Response.Redirect("../Public/Error.aspx?Param=2923&PrevUrl=../Company/UserCenter.aspx");
				}
			    dr.Close();
			}

			//检测是否有发布推荐职位服务
			if(comSetting.IndexOf("21")<0||comTerm=="0")
			{
				chk_BestFlag.Enabled=false;
			}
		}

		/// <summary>
		/// Reads the system parameter row with id 0. When WebState is "False", it outputs CloseInfo
		/// and ends the response, so the page itself is never shown.
		/// </summary>
		private void SetPageTitle()
		{
			int id=0;			
			Systems sys=new Systems();					
			SqlDataReader reader =sys.System_Parameter_Title(id.ToString());
			if(reader != null)
			{
				if(reader["WebState"].ToString()=="False")
				{
					Response.Write(reader["CloseInfo"].ToString());
					reader.Close();
					Response.End();
				}
				pub_WebName  = reader["WebName"].ToString();
				pub_WebDomain  = reader["WebDomain"].ToString();
				reader.Close();
			}
		}
		
		#endregion
		
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// InitializeComponent runs before base.OnInit so that Page_Load is subscribed before
			// the Load event fires.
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
	
		#region JobTemplate_List() 调用职位模板列表
		/// <summary>
		/// Appends one item per template row, with TemplateName as the text and Tmpid as the value,
		/// after any items already declared in markup.
		/// </summary>
		private void JobTemplate_List()
		{
			if(Session["Comid"]==null||Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}

			string Comid=Session["Comid"].ToString();
			string Username=Session["comUsername"].ToString();
			
			SqlDataReader reader = Company.Company_JobTemplate_ListReader(Comid,Username);
			while(reader.Read())
			{
				ddl_JobTemplate.Items.Add(new ListItem(reader["TemplateName"].ToString(),reader["Tmpid"].ToString()));
			}
			reader.Close();
		}
		#endregion

		#region JobTemplate_Changed
		/// <summary>
		/// Copies a saved template's fields into the form. The selected value goes through
		/// Convert.ToInt32, so an empty or non-numeric value throws FormatException. Every form
		/// field is touched only when the template row exists.
		/// </summary>
		protected void JobTemplate_Changed(object sender, System.EventArgs e)
		{
			//检测登录状态
			if(Session["Comid"]==null||Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			
			//获取session
			string Comid=Session["Comid"].ToString();
			string Username=Session["comUsername"].ToString();

			//开始修改
			string Tmpid=bll.ReplaceString(ddl_JobTemplate.SelectedValue.ToString());

			SqlDataReader reader = Company.Company_JobTemplate_Read(Comid,Username,Convert.ToInt32(Tmpid));

	
			if(reader.Read())
			{
				
				//Changed JobProperty
				string JobProperty=reader["JobProperty"].ToString();
				// A NULL column's ToString gives the same text as DBNull.Value.ToString(), so NULL
				// columns leave the current selection untouched. Assigning a value that is not
				// among the items makes DropDownList throw.
				if(JobProperty!=DBNull.Value.ToString()) rbn_JobProperty.SelectedValue=JobProperty;
				
				//Changed Department
				string Department=reader["Department"].ToString();
				if(Department!=DBNull.Value.ToString()) 
				{
					// Department lists are per company, so a stored id is selected only if it
					// still exists. Example: a stored "5" that was removed leaves the current
					// department as it was.
					for(int i=0; i < ddl_Department.Items.Count; i++)
					{
						if(ddl_Department.Items[i].Value.ToString()==Department)
						{
							ddl_Department.SelectedValue=Department;
						}
					}
				}

				//Changed MonthPay
				string MonthPay=reader["MonthPay"].ToString();
				if(MonthPay!=DBNull.Value.ToString()) ddl_MonthPay.SelectedValue=MonthPay;
				
				//Changed Astalk
				chk_Astalk.Checked=false;
				// Only the stored "1" checks the box; any other value, NULL included, leaves it
				// unchecked.
				if(reader["Astalk"].ToString()=="1") chk_Astalk.Checked=true;

				//Changed JobType
				string JobType=reader["JobType"].ToString();
				// Cleared first so entries from a previously chosen template do not stay selected.
				lib_JobType.Items.Clear();
				if(JobType!=DBNull.Value.ToString()) 
				{
  			        // The stored text ends with '|', so Split yields one trailing empty part that
  			        // the loop bound skips. Example: "1001-1005|1002-1010|" gives three parts, and
  			        // the first two are processed. Each part must contain a '-'; otherwise
  			        // indexing [1] throws.
  			        string[] Total=JobType.Split('|');
					for(int x=0;x<Total.Length-1;x++)
					{
						string[] Jobid_Type=Total[x].ToString().Split('-');
						string Job1=syst.System_JobType_Read(Jobid_Type[0].ToString(),Jobid_Type[1].ToString(),"1");
						// An empty name means the lookup found nothing, and that pair is left out
						// of the list.
						if(Job1!="")
						{
							lib_JobType.Items.Add(new ListItem(Job1,Total[x].ToString()));
							lib_JobType.Items[lib_JobType.Items.Count-1].Selected = true;
						}
					}
					// The raw string is kept even when some pairs were dropped, because submit
					// reads this hidden field.
					hid_JobType.Value=JobType;
				}
				
			    //Changed WorkPlace
				string WorkPlace=reader["WorkPlace"].ToString();
				lib_WorkPlace.Items.Clear();
				if(WorkPlace!=DBNull.Value.ToString()) 
				{
					// Same "a-b|" format and trailing-part skip as the job type string above.
					string[] WorkTotal=WorkPlace.Split('|');
					for(int x=0;x<WorkTotal.Length-1;x++)
					{
						string[] PlaceArr=WorkTotal[x].ToString().Split('-');
						string NewTr="";
						NewTr=syst.System_Place_Read(PlaceArr[0].ToString(),PlaceArr[1].ToString(),"1");
						if(NewTr!="")
						{
						  lib_WorkPlace.Items.Add(new ListItem(NewTr,WorkTotal[x].ToString()));
						  lib_WorkPlace.Items[lib_WorkPlace.Items.Count-1].Selected = true;
						}
					}
					// Submit reads this hidden value, not the list box items.
					hid_WorkPlace.Value=WorkPlace;
				}
				
				//Changed Degree
				string Degree=reader["Degree"].ToString();
				if(Degree!=DBNull.Value.ToString()) ddl_Degree.SelectedValue=Degree;
				
				//Changed WorkYears
				string WorkYears=reader["WorkYears"].ToString();
				if(WorkYears!=DBNull.Value.ToString()) ddl_WorkYears.SelectedValue=WorkYears;
				
				//Changed Sex
				string Sex=reader["Sex"].ToString();
				if(Sex!=DBNull.Value.ToString()) ddl_Sex.SelectedValue=Sex;

				//Changed MinAge
				string MinAge=reader["MinAge"].ToString();
				if(MinAge!=DBNull.Value.ToString()) ddl_MinAge.SelectedValue=MinAge;
				
				//Changed MaxAge
				string MaxAge=reader["MaxAge"].ToString();
				if(MaxAge!=DBNull.Value.ToString()) ddl_MaxAge.SelectedValue=MaxAge;
				
				//Changed LanguageSign
				string LanguageSign=reader["LanguageSign"].ToString();
				if(LanguageSign!=DBNull.Value.ToString()) ddl_LanguageSign.SelectedValue=LanguageSign;
				
				//Changed LanguageLevel
				string LanguageLevel=reader["LanguageLevel"].ToString();
				if(LanguageLevel!=DBNull.Value.ToString()) ddl_LanguageLevel.SelectedValue=LanguageLevel;

				//Changed ResumeLang
				string ResumeLang=reader["ResumeLang"].ToString();
				if(ResumeLang!=DBNull.Value.ToString()) ddl_ResumeLang.SelectedValue=ResumeLang;

				//Changed JobName
				txt_JobName.Text=reader["JobName"].ToString();
				//Changed JobNo
				txt_JobNo.Text=reader["JobNo"].ToString();
				//Changed ValidityDays
				txt_ValidityDays.Text=reader["ValidityDays"].ToString();
				//Changed Mans
				txt_Mans.Text=reader["Mans"].ToString();
				//Changed JobDesc
				txt_JobDesc.Text=reader["JobDesc"].ToString();
			    //Changed OtherPay
				txt_OtherPay.Text=reader["OtherPay"].ToString();
				//Changed Linkman
				txt_Linkman.Text=reader["Linkman"].ToString();
				//Changed Phone
				txt_Phone.Text=reader["Phone"].ToString();
				//Changed Fax
				txt_Fax.Text=reader["Fax"].ToString();
				//Changed Email
				txt_Email.Text=reader["Email"].ToString();
				//Changed PostCode
				txt_PostCode.Text=reader["PostCode"].ToString();
				//Changed Address
				txt_Address.Text=reader["Address"].ToString();
				//Changed TestAddress
				txt_TestAddress.Text=reader["TestAddress"].ToString();
			
				//Changed PhoneKeep
				chk_PhoneKeep.Checked=false;
				// PhoneKeep is stored inverted: "0" means the box is checked, which matches how
				// btn_Submit_Click writes it.
				if(reader["PhoneKeep"].ToString()=="0") chk_PhoneKeep.Checked=true;
				//Changed EmailKeep
				chk_EmailKeep.Checked=false;
				// EmailKeep uses the same inverted mapping as PhoneKeep.
				if(reader["EmailKeep"].ToString()=="0") chk_EmailKeep.Checked=true;
				//Changed AcceptMail
				chk_Accept.Checked=true;
				// AcceptMail defaults to checked; only a stored "0" clears it.
				if(reader["AcceptMail"].ToString()=="0") chk_Accept.Checked=false;
				//Changed AutoReply
				chk_AutoReply.Checked=true;
				// AutoReply also defaults to checked; only a stored "0" clears it.
				if(reader["AutoReply"].ToString()=="0") chk_AutoReply.Checked=false;

				//Changed BestFlag
				chk_BestFlag.Checked=false;
				// This can tick the box even when CheckLogin disabled it. Submit checks the
				// entitlement again before saving BestFlag.
				if(reader["BestFlag"].ToString()=="1") chk_BestFlag.Checked=true;
				reader.Close();
			  
			}
		}
		#endregion

		#region JobType() 生成职位类别下拉菜单
		/// <summary>
		/// Binds the top-level categories (Parentid 0, Jid above 1000) in Orderid order. It then
		/// reads the dropdown's SelectedValue, which right after DataBind is the first item. That
		/// category and its children go into lib_JobTypeBox. Sorting by Parentid ascending places
		/// the parent, whose Parentid is 0, ahead of its children.
		/// </summary>
		private void JobType()
		{	
		  string strSql="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";

		  DataView dv = new DataView();
		  dv = data.ReaderDataView(strSql);
	      ddl_JobType.DataSource = dv;          
	      ddl_JobType.DataValueField="Jid";
	      ddl_JobType.DataTextField="cnJobName";
		  ddl_JobType.DataBind();
		  dv.Dispose();	
		  
		  string Value=ddl_JobType.SelectedValue.ToString();
		  strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid="+Value+" or Parentid="+Value+" Order By Parentid Asc,Orderid Asc";
		  SqlDataReader reader;
		  reader = data.ReaderRows(strSql);		
		  while(reader.Read())
		  {
		     // The parent row is added unprefixed and children get "- ", which shows the hierarchy
		     // in the flat list box.
		     if(Value==reader["Jid"].ToString())
		     {
				lib_JobTypeBox.Items.Add(new ListItem(reader["cnJobName"].ToString(),reader["Jid"].ToString()));
			 }
		     else
		     {
				lib_JobTypeBox.Items.Add(new ListItem("- "+reader["cnJobName"].ToString(),reader["Jid"].ToString()));
			 }
		  }
		  reader.Close();
		 }
		 
		 /// <summary>
		 /// Answers the linked-menu request with plain text, not a page. Text that is not an
		 /// integer ends the response with an empty body. Parsing and re-formatting puts only the
		 /// integer's digits into the SQL, so "007" becomes "7".
		 /// </summary>
		 private void ddl_JobType_List(string Value)
		 {
		  int ValueId;
		  if(!int.TryParse(Value, out ValueId))
		  {
			Response.End();
			return;
		  }
		  Value=ValueId.ToString();
		  string NewTr="";
		  string strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid="+Value+" or Parentid="+Value+" Order By Parentid Asc,Orderid Asc";
		  DataSet Ds = new DataSet();
		  Ds = data.ReaderDataSet(strSql);
		  if( Ds.Tables[0].Rows.Count != 0)
		  {
		    // Example: rows (1001,"IT") and (1005,"Dev") build ",1001|IT,1005|- Dev", and
		    // Substring(1) drops the leading comma. With zero rows, nothing is written.
		    NewTr = NewTr + ","+Ds.Tables[0].Rows[0][0].ToString()+"|"+Ds.Tables[0].Rows[0][1].ToString();
			for(int i=1; i<Ds.Tables[0].Rows.Count; i++)
			{
			   // For a top-level id the first row is the item itself, so only the rows after it
			   // get the "- " prefix.
			   NewTr = NewTr + ","+Ds.Tables[0].Rows[i][0].ToString()+"|- "+Ds.Tables[0].Rows[i][1].ToString();
			}
			NewTr = NewTr.Substring(1); }
			Response.Write(NewTr);
			// This runs whether or not rows were found, so every call ends the request here.
			Response.End();
		 }
		 #endregion
		
		#region WorkPlace() 生成职位地区下拉菜单
		/// <summary>
		/// Mirrors JobType for regions: top-level places with Pid above 1000 go into the dropdown,
		/// and the first one's children fill lib_WorkPlaceBox.
		/// </summary>
		private void WorkPlace()
		{	
		  string strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";

		  DataView dv = new DataView();
		  dv = data.ReaderDataView(strSql);
	      ddl_WorkPlace.DataSource = dv;          
	      ddl_WorkPlace.DataValueField="Pid";
	      ddl_WorkPlace.DataTextField="cnPlaceName";
		  ddl_WorkPlace.DataBind();
		  dv.Dispose();	
		  
		  string Value=ddl_WorkPlace.SelectedValue.ToString();
		  strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+Value+" or Parentid="+Value+" Order By Parentid Asc,Orderid Asc";
		  SqlDataReader reader;
		  reader = data.ReaderRows(strSql);		
		  while(reader.Read())
		  {
		     if(Value==reader["Pid"].ToString())
		     {
				lib_WorkPlaceBox.Items.Add(new ListItem(reader["cnPlaceName"].ToString(),reader["Pid"].ToString()));
			 }
		     else
		     {
				lib_WorkPlaceBox.Items.Add(new ListItem("- "+reader["cnPlaceName"].ToString(),reader["Pid"].ToString()));
			 }
		  }
		  reader.Close();
		 }

		 /// <summary>
		 /// Mirrors ddl_JobType_List with Pid/cnPlaceName rows, the same "id|name,id|- name"
		 /// output, and the same forced Response.End.
		 /// </summary>
		 private void ddl_WorkPlace_List(string Value)
		 {
		  int ValueId;
		  if(!int.TryParse(Value, out ValueId))
		  {
			Response.End();
			return;
		  }
		  Value=ValueId.ToString();
		  string NewTr="";
		  string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+Value+" or Parentid="+Value+" Order By Parentid Asc,Orderid Asc";
		  DataSet Ds = new DataSet();
		  Ds = data.ReaderDataSet(strSql);
		  if( Ds.Tables[0].Rows.Count != 0)
		  {
		    NewTr = NewTr + ","+Ds.Tables[0].Rows[0][0].ToString()+"|"+Ds.Tables[0].Rows[0][1].ToString();
			for(int i=1; i<Ds.Tables[0].Rows.Count; i++)
			{
			   NewTr = NewTr + ","+Ds.Tables[0].Rows[i][0].ToString()+"|- "+Ds.Tables[0].Rows[i][1].ToString();
			}
			NewTr = NewTr.Substring(1); }
			Response.Write(NewTr);
			Response.End();
		}
		#endregion

		#region Com_Degree_DataBind() 学历需求下拉菜单
		/// <summary>
		/// Appends degree rows, with cnName as the text and Mid as the value, to whatever
		/// ddl_Degree already holds.
		/// </summary>
		private void Com_Degree_DataBind()
		{
			string strSql = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			SqlDataReader reader;
			reader = data.ReaderRows(strSql);
			while(reader.Read())
			{
				ddl_Degree.Items.Add(new ListItem(reader["cnName"].ToString(),reader["Mid"].ToString()));
			}
			reader.Close();
		}
		#endregion
	
		#region Com_Age_DataBind() 年龄需求下拉菜单
		private void Com_Age_DataBind()
		{
		  // Ages 18 through 60 inclusive give 43 identical items in each list. Nothing here makes
		  // the minimum no greater than the maximum.
		  for(int i=18; i<=60; i++)
		  {
			ddl_MinAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
			ddl_MaxAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
		  }
		}
		#endregion
		
		#region Com_Language_DataBind() 语言要求列表下拉列表
		private void Com_Language_DataBind()
		{
			// Language ids (LID) become the item values, and these are what templates store in
			// LanguageSign.
			string strSql = "Select LID,cnName From [bst_System_Language] Order by Orderid Asc";
			SqlDataReader reader;
			reader = data.ReaderRows(strSql);
			while(reader.Read())
			{
				ddl_LanguageSign.Items.Add(new ListItem(reader["cnName"].ToString(),reader["LID"].ToString()));
			}
			reader.Close();
		}
		#endregion

		#region Com_Department_DataBind() 使用部门列表
		/// <summary>
		/// Runs on first load only, after the other lists. A template chosen later overwrites the
		/// contact fields pre-filled here.
		/// </summary>
		private void Com_Department_DataBind()
		{	
			//检测登录状态
			if(Session["Comid"]==null||Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			
			//获取ID号
			string Comid=Session["Comid"].ToString();
			string Username=Session["comUsername"].ToString();
			SqlDataReader reader = Company.Company_Department_ListReader(Comid,Username);
			while(reader.Read())
			{
				ddl_Department.Items.Add(new ListItem(reader["DeName"].ToString(),reader["Mid"].ToString()));
			}
			reader.Close();

			//绑定基本信息
			reader = Company.Company_Account_ReadBasic(Comid,Username);
			// Only the first basic-info row is used; with no row the contact boxes stay blank.
			if(reader.Read())
			{
				txt_Linkman.Text=reader["Linkman"].ToString();
				txt_Phone.Text=reader["Phone"].ToString();
				txt_Fax.Text=reader["Fax"].ToString();
				txt_Email.Text=reader["Email"].ToString();
				txt_PostCode.Text=reader["PostCode"].ToString();
				txt_Address.Text=reader["Address"].ToString();
			}
			reader.Close();
		}
		#endregion

		#region btn_Submit_Click() 发布职位
		/// <summary>
		/// Every text and selection goes through ReplaceString, except the description, which uses
		/// ReplaceRichString. Checkboxes become "0"/"1", with PhoneKeep and EmailKeep inverted as
		/// in the template load. JobType and WorkPlace come from the hidden fields, so they hold
		/// only what client script or a template put there. PassState is always "1".
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null||Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}

			string RequestState;
			string sqlStr;
			string Comid=Session["Comid"].ToString();
			string Username=Session["comUsername"].ToString();
			string JobName=bll.ReplaceString(txt_JobName.Text.ToString());
			string JobProperty=bll.ReplaceString(rbn_JobProperty.SelectedValue.ToString());
			string JobNo=bll.ReplaceString(txt_JobNo.Text.ToString());
			string Department=bll.ReplaceString(ddl_Department.SelectedValue.ToString());
			string Mans=bll.ReplaceString(txt_Mans.Text.ToString());
			string ValidityDays=bll.ReplaceString(txt_ValidityDays.Text.ToString());
			string JobType=bll.ReplaceString(hid_JobType.Value.ToString());
			string WorkPlace=bll.ReplaceString(hid_WorkPlace.Value.ToString());
			string JobDesc=bll.ReplaceRichString(txt_JobDesc.Text.ToString());
			string MonthPay=bll.ReplaceString(ddl_MonthPay.SelectedValue.ToString());
			string Astalk="0";if(chk_Astalk.Checked) {Astalk="1";}
			string OtherPay=bll.ReplaceString(txt_OtherPay.Text.ToString());
			string ResumeLang=bll.ReplaceString(ddl_ResumeLang.SelectedValue.ToString());
			string Degree=bll.ReplaceString(ddl_Degree.SelectedValue.ToString());
			string WorkYears=bll.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
			string Sex=bll.ReplaceString(ddl_Sex.SelectedValue.ToString());
			string MinAge=bll.ReplaceString(ddl_MinAge.SelectedValue.ToString());
			string MaxAge=bll.ReplaceString(ddl_MaxAge.SelectedValue.ToString());
			string LanguageSign=bll.ReplaceString(ddl_LanguageSign.SelectedValue.ToString());
			string LanguageLevel=bll.ReplaceString(ddl_LanguageLevel.SelectedValue.ToString());
			string Linkman=bll.ReplaceString(txt_Linkman.Text.ToString());
			string Phone=bll.ReplaceString(txt_Phone.Text.ToString());string PhoneKeep="1";if(chk_PhoneKeep.Checked) {PhoneKeep="0";}
			string Fax=bll.ReplaceString(txt_Fax.Text.ToString());
			string Email=bll.ReplaceString(txt_Email.Text.ToString());string EmailKeep="1";if(chk_EmailKeep.Checked) {EmailKeep="0";}
			string TestAddress=bll.ReplaceString(txt_TestAddress.Text.ToString());
			string PostCode=bll.ReplaceString(txt_PostCode.Text.ToString());
			string Address=bll.ReplaceString(txt_Address.Text.ToString());
			string AcceptMail="0"; if(chk_Accept.Checked){AcceptMail="1";}
			string AutoReply="0"; if(chk_AutoReply.Checked){AutoReply="1";}
			string AllUpdate="0";if(chk_AllUpdate.Checked){AllUpdate="1";}
			// Missing session values fall back to "" and "0", and with those BestFlag cannot
			// become "1".
			string comSetting=Session["comSetting"]==null?"":Session["comSetting"].ToString();
			string comTerm=Session["comTerm"]==null?"0":Session["comTerm"].ToString();
			// The checkbox alone is not enough: the session must still show service "21" and a
			// term other than "0". This covers a box ticked by a template.
			string BestFlag="0";if(chk_BestFlag.Checked && comSetting.IndexOf("21")>=0 && comTerm!="0"){BestFlag="1";}
			string PassState="1";			
													
		   RequestState=Company.Company_Job_Add(Comid,Username,JobName,JobProperty,JobNo,Department,Mans,ValidityDays,JobType,WorkPlace,JobDesc,MonthPay,Astalk,OtherPay,ResumeLang,Degree,WorkYears,Sex,MinAge,MaxAge,LanguageSign,LanguageLevel,Linkman,Phone,PhoneKeep,Fax,Email,EmailKeep,TestAddress,PostCode,Address,AcceptMail,AutoReply,PassState,BestFlag);

		   // Company_Job_Add signals failure with "0". On success the same value is passed to
		   // Build_HtmlJobDetail as the job's identifier.
		   if(RequestState=="0")
		   {
		     lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您提交的数据是否符合标准";
		   }
		   else
		   {
			 // The quota is reduced only after a successful insert. The JobNum>0 guard keeps it
			 // from going below zero. Username has its single quotes doubled because it is placed
			 // inside a SQL string literal.
			 sqlStr="Update [bst_Company_Account] Set JobNum=JobNum-1 Where Comid="+Comid.ToString()+" And Username='"+Username.ToString().Replace("'","''")+"' And JobNum>0";
			 data.UpdateData(sqlStr);
				
			 // Runs only when chk_AllUpdate was ticked, passing the submitted contact fields to
			 // Company_Job_UpdateContact.
			 if(AllUpdate=="1") Company.Company_Job_UpdateContact(Comid,Username,Linkman,Phone,PhoneKeep, Fax,Email,EmailKeep,TestAddress,PostCode,Address,AcceptMail,AutoReply);	
 
             Company.Build_HtmlJobDetail(Comid, RequestState, "0");

             // Output as script, so the browser shows the alert and then navigates to the job
             // management page.
             Response.Write("<script>alert('职位发布成功！');location.href='Com_Job_Manage.aspx';</script>");
		  }
		}
		#endregion
	}
}
