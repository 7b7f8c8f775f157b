/*
 * Lets a logged-in company edit one of its saved job templates, chosen by the numeric Tmpid
 * request parameter, and also answers script requests for child category lists. On first load
 * Page_Load checks the session, loads site settings, fills every option list, then calls
 * displaydata to copy the stored template into the controls; that fill order matters because a
 * stored value can only be selected once its list has items. Any request carrying jobtypeid or
 * workplaceid is cut short by ajax_jobtype or ajax_workplace, which write a plain-text list and
 * end the response. btn_Submit_Click passes the edited fields through ReplaceString and saves them
 * through CompanyDB.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	///		Com_Job_TemplateUpdate 的摘要说明。
	/// </summary>
	public class Com_Job_TemplateUpdate : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by SystemConfig only on the first load; on a postback they are not set again and
		/// stay null.
		/// </summary>
		public string pub_WebName, pub_WebDomain;
		protected System.Web.UI.WebControls.TextBox txt_TemplateName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_TemplateName;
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
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.ListBox lib_WorkPlaceBox;
		protected System.Web.UI.WebControls.ListBox lib_WorkPlace;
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
		protected System.Web.UI.WebControls.DropDownList ddl_ResumeLang;
		protected System.Web.UI.WebControls.DropDownList ddl_LanguageLevel;
		protected System.Web.UI.WebControls.CheckBox chk_BestFlag;

		/// <summary>
		/// Helpers used below: dsmete for the numeric check and input cleaning, data for the raw
		/// SQL lookups, dssys for turning stored ids into names, and cmsys for the template and
		/// department reads and the template update.
		/// </summary>
		Publics        dsmete = new Publics();
		Database       data   = new Database();
		Systems        dssys  = new Systems();
		CompanyDB      cmsys  = new CompanyDB();

		/// <summary>
		/// Category id whose children are asked for; view state wins over the request, and an empty
		/// string means nothing was asked.
		/// </summary>
		private string _jobtypeid
		{
			get
			{
				if(this.ViewState["jobtypeid"]!=null && this.ViewState["jobtypeid"].ToString() !="")
				{
					return this.ViewState["jobtypeid"].ToString();
				}
				else if(Request["jobtypeid"]!=null && Request["jobtypeid"].ToString()!="")
				{
					return Request["jobtypeid"];
				}
				else
					return "";
			}
			// No code in this page calls this setter, so the value normally comes from the
			// request.
			set
			{
				this.ViewState["jobtypeid"] = value; 
			}
		}

		/// <summary>
		/// Same lookup as _jobtypeid, but for the work place tree; an empty string means no
		/// request.
		/// </summary>
		private string _workplaceid
		{
			get
			{
				if(this.ViewState["workplaceid"]!=null && this.ViewState["workplaceid"].ToString() !="")
				{
					return this.ViewState["workplaceid"].ToString();
				}
				else if(Request["workplaceid"]!=null && Request["workplaceid"].ToString()!="")
				{
					return Request["workplaceid"];
				}
				else
					return "";
			}
			set
			{
				this.ViewState["workplaceid"] = value; 
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				CheckCom();
				SystemConfig();
				binddata_jobtype();
				ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeBox(this);");
				binddata_workplace();
				ddl_WorkPlace.Attributes.Add("onchange","XmlPost_WorkPlaceBox(this);");
			}

			// Runs on every request, postbacks included, and after the first-load binding; when an
			// id is present the ajax method ends the response, so the code after it never runs for
			// that request.
			if(_jobtypeid!="")
				ajax_jobtype(_jobtypeid);

			if(_workplaceid!="")
				ajax_workplace(_workplaceid);

			// Degree, age and language lists must be filled before displaydata so that it can
			// select the stored values in them.
			if(!Page.IsPostBack)
			{
				binddata_Degree();
				binddata_age();
				binddata_language();
				displaydata();
			}
		}

		#region 权限控制
		private void CheckCom()
		{
			// Stays "0" unless the parameter passes IsNumeric; it is only used here to rebuild the
			// return URL for the login page.
			string Tmpid = "0";
			if(Request.Params["Tmpid"]!=null && Request.Params["Tmpid"].ToString()!="" && dsmete.IsNumeric(Request.Params["Tmpid"].ToString()))
			{
				Tmpid = dsmete.ReplaceString(Request.Params["Tmpid"].ToString());
			}

			// All four session values must exist; Response.Redirect ends the request by default,
			// so the reads below never see a missing value.
			if(Session["Comid"]==null||Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
			{
				Response.Redirect ("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString()+"?Tmpid="+Tmpid.ToString());
			}

			#region 检测当前登录企业所属会员组权限
			string comSetting = Session["comSetting"].ToString();
			string comTerm = Session["comTerm"].ToString();
			// Leaves the best-flag box enabled only when comSetting contains "21" and comTerm is
			// not "0"; CanSetBestFlag repeats this rule for the submit, so both must change
			// together.
			if(comSetting.IndexOf("21")<0 || comTerm=="0")
			{
				chk_BestFlag.Enabled= false;
			}
			#endregion
		}

		/// <summary>
		/// Applies the same rule as CheckCom, and returns false when either session value is
		/// missing, so the submit keeps the stored flag.
		/// </summary>
		private bool CanSetBestFlag()
		{
			if(Session["comSetting"]==null || Session["comTerm"]==null)
				return false;
			string comSetting = Session["comSetting"].ToString();
			string comTerm = Session["comTerm"].ToString();
			return !(comSetting.IndexOf("21")<0 || comTerm=="0");
		}
		#endregion

		#region 网站配置
		private void SystemConfig()
		{
			int DataId=0;
			Systems ds = new DranoVio.Components.Systems();
			// DataId 0 selects the row of site settings; a null reader means the settings are
			// skipped and the page carries on.
			SqlDataReader dr = ds.System_Parameter_Title(DataId.ToString());
			if (dr != null)
			{
				// A WebState of "False" replaces the whole page with CloseInfo; the reader is
				// closed first because Response.End stops the request.
				if (dr["WebState"].ToString()==("False"))
				{
					Response.Write (dr["CloseInfo"].ToString());
					dr.Close ();
					Response.End ();
				}

				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close ();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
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

		#region Database 选项绑定
		/// <summary>
		/// Fills the top-level category drop-down, then puts the first category and its children
		/// into the companion list box so that it matches the drop-down's default selection.
		/// </summary>
		private void binddata_jobtype()
		{
			int TypeID=0;
			string strSql;

			// Parentid 0 picks the top-level rows, and Jid>1000 narrows them further by id.
			strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid="+TypeID+" And Jid>1000 Order By Orderid Asc";

			DataView myDataView=new DataView();
			myDataView=data.ReaderDataView(strSql);

			ddl_JobType.DataSource=myDataView; 
			ddl_JobType.DataValueField="Jid"; 
			ddl_JobType.DataTextField="cnJobName"; 
			ddl_JobType.DataBind();
			myDataView.Dispose();

			// After DataBind the selected value is the first row's Jid, since nothing has been
			// selected yet.
			string FirstValue = ddl_JobType.SelectedValue.ToString();
			strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid="+FirstValue+" or Parentid="+FirstValue+" Order By Parentid Asc,Orderid Asc";
			SqlDataReader dr = data.ReaderRows(strSql);
			while(dr.Read())
			{
				// The parent row keeps its plain name and each child gets a "- " prefix, giving an
				// indented list.
				if(FirstValue==dr["Jid"].ToString())
					lib_JobTypeBox.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));
				else
					lib_JobTypeBox.Items.Add(new ListItem("- "+dr["cnJobName"].ToString(),dr["Jid"].ToString()));
			}
			dr.Close();
		}

		/// <summary>
		/// Serves the drop-down's script request: writes the chosen category and its children as
		/// "id|name" pairs joined by commas, then ends the response so no page markup follows.
		/// </summary>
		private void ajax_jobtype(string parent_id)
		{
			string strhl="";
			string strSql;

			int parentId;
			// An id that is not an integer ends the response with an empty body.
			if(!int.TryParse(parent_id, out parentId))
			{
				Response.End();
				return;
			}

			// For a top-level id from the drop-down the parent row has Parentid 0, which sorts it
			// ahead of its children, whose Parentid equals the id itself.
			strSql="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+parentId+" or Parentid="+parentId+" Order By Parentid Asc,Orderid Asc";
			DataSet myDataSet=new DataSet();
			myDataSet=data.ReaderDataSet(strSql);

			// Example: rows (1001,"A") and (1002,"B") build ",1001|A,1002|- B", and the Substring
			// gives "1001|A,1002|- B"; with no rows the body is empty.
			if(myDataSet.Tables[0].Rows.Count>0)
			{
				strhl = strhl+","+myDataSet.Tables[0].Rows[0][0].ToString() +"|"+myDataSet.Tables[0].Rows[0][1].ToString();
				for(int ti=1;ti<myDataSet.Tables[0].Rows.Count;ti++)
				{
					strhl = strhl+","+myDataSet.Tables[0].Rows[ti][0].ToString() +"|- "+myDataSet.Tables[0].Rows[ti][1].ToString();
				}
				strhl = strhl.Substring(1);//清除第一个",".
			}

			Response.Write(strhl);
			Response.End();
		}

		/// <summary>
		/// Work place twin of binddata_jobtype, using bst_System_Place, with Pid as the id.
		/// </summary>
		private void binddata_workplace()
		{
			int TypeID=0;
			string strSql;

			strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid="+TypeID+" And Pid>1000 Order By Orderid Asc";

			DataView myDataView=new DataView();
			myDataView=data.ReaderDataView(strSql);

			ddl_WorkPlace.DataSource=myDataView; 
			ddl_WorkPlace.DataValueField="Pid"; 
			ddl_WorkPlace.DataTextField="cnPlaceName"; 
			ddl_WorkPlace.DataBind();
			myDataView.Dispose();

			string FirstValue = ddl_WorkPlace.SelectedValue.ToString();
			strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+FirstValue+" or Parentid="+FirstValue+" Order By Parentid Asc,Orderid Asc";
			SqlDataReader dr = data.ReaderRows(strSql);
			while(dr.Read())
			{
				if(FirstValue==dr["Pid"].ToString())
					lib_WorkPlaceBox.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
				else
					lib_WorkPlaceBox.Items.Add(new ListItem("- "+dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();
		}

		/// <summary>
		/// Work place twin of ajax_jobtype, giving the same "id|name" comma list format and the
		/// same early end on a non-integer id.
		/// </summary>
		private void ajax_workplace(string parent_id)
		{
			string strhl="";
			string strSql;

			int parentId;
			if(!int.TryParse(parent_id, out parentId))
			{
				Response.End();
				return;
			}

			strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+parentId+" or Parentid="+parentId+" Order By Parentid Asc,Orderid Asc";
			DataSet myDataSet=new DataSet();
			myDataSet=data.ReaderDataSet(strSql);

			if(myDataSet.Tables[0].Rows.Count>0)
			{
				strhl = strhl+","+myDataSet.Tables[0].Rows[0][0].ToString() +"|"+myDataSet.Tables[0].Rows[0][1].ToString();
				for(int ti=1;ti<myDataSet.Tables[0].Rows.Count;ti++)
				{
					strhl = strhl+","+myDataSet.Tables[0].Rows[ti][0].ToString() +"|- "+myDataSet.Tables[0].Rows[ti][1].ToString();
				}
				strhl = strhl.Substring(1);//清除第一个",".
			}

			Response.Write(strhl);
			Response.End();
		}

		/// <summary>
		/// Degree options keep the order given by Orderid, with Mid as the value.
		/// </summary>
		private void binddata_Degree()
		{
			string strSql;
			strSql="Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			SqlDataReader dr = data.ReaderRows(strSql);
			while(dr.Read())	
			{
				ddl_Degree.Items.Add(new ListItem(dr["cnName"].ToString(),dr["Mid"].ToString()));
			}
			dr.Close();
		}

		/// <summary>
		/// Adds the ages 18 to 60 inclusive, 43 entries, to both the minimum and maximum lists,
		/// which share the same values.
		/// </summary>
		private void binddata_age()
		{
			for(int ti=18;ti<=60;ti++)
			{
				ddl_MinAge.Items.Add(new ListItem(ti.ToString(),ti.ToString()));
				ddl_MaxAge.Items.Add(new ListItem(ti.ToString(),ti.ToString()));
			}
		}

		/// <summary>
		/// Language options are keyed by LID; displaydata selects the stored LanguageSign among
		/// them.
		/// </summary>
		private void binddata_language()
		{
			string strSql;
			strSql="Select LID,cnName From [bst_System_Language] Order by Orderid Asc";
			SqlDataReader dr = data.ReaderRows(strSql);
			while(dr.Read())	
			{
				ddl_LanguageSign.Items.Add(new ListItem(dr["cnName"].ToString(),dr["LID"].ToString()));
			}
			dr.Close();
		}
		#endregion

		#region 选项显示
		/// <summary>
		/// Loads the template that belongs to this company and user into the controls; an unknown
		/// Tmpid, or one held by another company, sends the user to the error page.
		/// </summary>
		private void displaydata()
		{
			#region 基本变量设置
			string Comid,Username;

			//传递参数安全检查
			string Tmpid = "0";
			// Tmpid defaults to "0" and is replaced only by a value that passes IsNumeric;
			// Convert.ToInt32 below turns it into the template key.
			if(Request.Params["Tmpid"]!=null && Request.Params["Tmpid"].ToString()!="" && dsmete.IsNumeric(Request.Params["Tmpid"].ToString()))
			{
				Tmpid = dsmete.ReplaceString(Request.Params["Tmpid"].ToString());
			}

			// Response.Redirect ends the request, so the session reads below run only when both
			// values exist.
			if(Session["Comid"]==null||Session["comUsername"]==null)
			{
				Response.Redirect ("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString()+"?Tmpid="+Tmpid.ToString());
			}
			Comid = Session["Comid"].ToString();
			Username = Session["comUsername"].ToString();
			#endregion

			//所属部门
			SqlDataReader dr_department = cmsys.Company_Department_ListReader(Comid,Username);
			// The departments must be in the list before the stored Department value is matched
			// below.
			while(dr_department.Read())
			{
				ddl_Department.Items.Add(new ListItem(dr_department["DeName"].ToString(),dr_department["Mid"].ToString()));
			}
			dr_department.Close();

			SqlDataReader dr = cmsys.Company_JobTemplate_Read(Comid,Username,Convert.ToInt32(Tmpid));
			if(dr.Read())
			{
				//企业请选择
				string JobProperty = dr["JobProperty"].ToString();		
				// DBNull.Value.ToString() is the empty string, so each check of this kind skips a
				// column whose text is empty or null.
				if(JobProperty!= System.DBNull.Value.ToString())
					rbn_JobProperty.SelectedValue = JobProperty;

				string Department = dr["Department"].ToString();		
				if(Department!= System.DBNull.Value.ToString())
				{
					// The value is set only when a matching item exists, so a department that is
					// no longer in the list leaves the default selection.
					for(int i=0;i<ddl_Department.Items.Count;i++)
					{
						if(ddl_Department.Items[i].Value.ToString()==Department)
						ddl_Department.SelectedValue = Department;
					}
				}

				string MonthPay = dr["MonthPay"].ToString();
				if(MonthPay!= System.DBNull.Value.ToString())
					ddl_MonthPay.SelectedValue = MonthPay;

				// Only "1" ticks the box; any other stored value leaves it clear.
				string Astalk = dr["Astalk"].ToString();
				chk_Astalk.Checked = false;
				if(Astalk == "1")
					chk_Astalk.Checked =true;

				#region 职位类别
				// JobType is stored as "jid-parentid" pairs, each ending in "|"; for example
				// "1001-0|1005-1001|" splits into two pairs and a trailing empty entry.
				string oldJobType = dr["JobType"].ToString();
				string[] jobtypeid; string[] jobtypecnname;
				string tmpjobtype;

				if(oldJobType!=System.DBNull.Value.ToString())
				{
					jobtypeid = oldJobType.Split('|');
					// The bound Length-1 skips the empty entry that follows the last "|".
					for(int ti=0;ti<jobtypeid.Length-1;ti++)
					{
						string strjobid = jobtypeid[ti].ToString();
						jobtypecnname = strjobid.Split('-');//0-jid 1-parentid
						tmpjobtype = "";
						// The "1" is passed through to System_JobType_Read unchanged; an empty
						// name means the pair is not shown.
						tmpjobtype = dssys.System_JobType_Read(jobtypecnname[0].ToString(),jobtypecnname[1].ToString(),"1");

						if(tmpjobtype!="")
						{
							lib_JobType.Items.Add(new ListItem(tmpjobtype,jobtypeid[ti].ToString()));
							lib_JobType.Items[lib_JobType.Items.Count-1].Selected = true;
						}
					}	
					// The raw stored string goes into the hidden field, and that field, not the
					// list box, is what the submit handler saves.
					hid_JobType.Value = oldJobType;		
				}
				#endregion

				#region 工作地区
				string oldWorkPlace = dr["WorkPlace"].ToString();
				string[] workplaceid; string[] workplacecnname;
				string tmpworkplace;

				if(oldWorkPlace!=System.DBNull.Value.ToString())
				{
					// Same "id-parentid|" layout as JobType, with the trailing empty entry skipped
					// by the Length-1 bound.
					workplaceid = oldWorkPlace.Split('|');
					for(int ti=0;ti<workplaceid.Length-1;ti++)
					{
						string strworkid = workplaceid[ti].ToString();
						workplacecnname = strworkid.Split('-');
						tmpworkplace = "";
						tmpworkplace = dssys.System_Place_Read(workplacecnname[0].ToString(),workplacecnname[1].ToString(),"1");

						if(tmpworkplace!="")
						{
							lib_WorkPlace.Items.Add(new ListItem(tmpworkplace,workplaceid[ti].ToString()));
							lib_WorkPlace.Items[lib_WorkPlace.Items.Count-1].Selected = true;
						}
					}		
					// Kept raw, as with hid_JobType, because btn_Submit_Click saves this hidden
					// value.
					hid_WorkPlace.Value = oldWorkPlace;	
				}
				#endregion

				string Degree = dr["Degree"].ToString();
				if(Degree!= System.DBNull.Value.ToString())
					ddl_Degree.SelectedValue = Degree;

				string WorkYears = dr["WorkYears"].ToString();
				if(WorkYears!= System.DBNull.Value.ToString())
					ddl_WorkYears.SelectedValue = WorkYears;
				
				string Sex = dr["Sex"].ToString();
				if(Sex!= System.DBNull.Value.ToString())
					ddl_Sex.SelectedValue = Sex;

				string MinAge = dr["MinAge"].ToString();
				if(MinAge!= System.DBNull.Value.ToString())
					ddl_MinAge.SelectedValue = MinAge;

				string MaxAge = dr["MaxAge"].ToString();
				if(MaxAge!= System.DBNull.Value.ToString())
					ddl_MaxAge.SelectedValue = MaxAge;
				
				string LanguageSign = dr["LanguageSign"].ToString();
				if(LanguageSign!= System.DBNull.Value.ToString())
					ddl_LanguageSign.SelectedValue = LanguageSign;

					// Unlike the Department list, these selections are set directly from the
					// stored value without a search of the items.
					string LanguageLevel = dr["LanguageLevel"].ToString();
				if(LanguageLevel!= System.DBNull.Value.ToString())
					ddl_LanguageLevel.SelectedValue = LanguageLevel;

				string ResumeLang = dr["ResumeLang"].ToString();
				if(ResumeLang!= System.DBNull.Value.ToString())
					ddl_ResumeLang.SelectedValue = ResumeLang;

				//文本框
				txt_TemplateName.Text = dr["TemplateName"].ToString();

				txt_JobName.Text = dr["JobName"].ToString();
				txt_JobNo.Text = dr["JobNo"].ToString();
				txt_ValidityDays.Text = dr["ValidityDays"].ToString();
				txt_Mans.Text = dr["Mans"].ToString();
				txt_JobDesc.Text = dr["JobDesc"].ToString();

				txt_OtherPay.Text = dr["OtherPay"].ToString();	

				txt_Linkman.Text = dr["Linkman"].ToString();

				txt_Phone.Text = dr["Phone"].ToString();
				// The stored flag is inverted: "0" ticks the box, and the submit writes "0" back
				// when it is ticked; EmailKeep below works the same way.
				chk_PhoneKeep.Checked = false;
				if(dr["PhoneKeep"].ToString() == "0")
					chk_PhoneKeep.Checked=true;

				txt_Fax.Text = dr["Fax"].ToString();

				txt_Email.Text = dr["Email"].ToString();
				chk_EmailKeep.Checked = false;
				if(dr["EmailKeep"].ToString() == "0")
					chk_EmailKeep.Checked = true;

				txt_PostCode.Text = dr["PostCode"].ToString();
				txt_Address.Text = dr["Address"].ToString();
				txt_TestAddress.Text = dr["TestAddress"].ToString();

				// Mail acceptance and auto reply start ticked and are cleared only by a stored
				// "0".
				chk_Accept.Checked = true;
				if(dr["AcceptMail"].ToString() == "0")
					chk_Accept.Checked=false;
				chk_AutoReply.Checked = true;
				if(dr["AutoReply"].ToString() == "0")
					chk_AutoReply.Checked=false;

				// Shows the stored flag even when CheckCom has disabled the box.
				chk_BestFlag.Checked = false;
				if(dr["BestFlag"].ToString() == "1")
					chk_BestFlag.Checked=true;

				dr.Close ();
			}
			else
			{
				// Reached when Company_JobTemplate_Read returns no row for this company, user and
				// Tmpid.
				Response.Redirect ("../Public/Error.aspx?Param=2002&Prevurl=../Company/Com_Job_Template.aspx");
				Response.End ();
			}
		}
		#endregion

		#region 信息更新
		/// <summary>
		/// Saves the edited template; the same Tmpid, Comid and comUsername that displaydata used
		/// pick the row to update.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string Comid,Username;
			string UpdateReturn;

			// Validators failing on the server stop the save without a message from this method.
			if(!Page.IsValid)
				return;

			//传递参数安全检查
			string Tmpid = "0";
			if(Request.Params["Tmpid"]!=null && Request.Params["Tmpid"].ToString()!="" && dsmete.IsNumeric(Request.Params["Tmpid"].ToString()))
			{
				Tmpid = dsmete.ReplaceString(Request.Params["Tmpid"].ToString());
			}

			if(Session["Comid"]==null||Session["comUsername"]==null)
			{
				Response.Redirect ("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString()+"?Tmpid="+Tmpid.ToString());
			}
			Comid = Session["Comid"].ToString();
			Username = Session["comUsername"].ToString();

			#region 字段检查及赋值
			// Text and list values pass through ReplaceString before they reach
			// Company_JobTemplate_Update.
			string TemplateName = dsmete.ReplaceString(txt_TemplateName.Text.ToString());

			string JobName = dsmete.ReplaceString(txt_JobName.Text.ToString());
			string JobProperty = dsmete.ReplaceString(rbn_JobProperty.SelectedValue.ToString());
			string JobNo =  dsmete.ReplaceString(txt_JobNo.Text.ToString());
			string Department = dsmete.ReplaceString(ddl_Department.SelectedValue.ToString());
			string Mans =  dsmete.ReplaceString(txt_Mans.Text.ToString());
			string ValidityDays =  dsmete.ReplaceString(txt_ValidityDays.Text.ToString());

			// Category and place come from the hidden fields, in the same "id-parentid|" layout
			// that displaydata loads.
			string JobType =  dsmete.ReplaceString(hid_JobType.Value.ToString());	
			string WorkPlace =  dsmete.ReplaceString(hid_WorkPlace.Value.ToString());

			// The description uses ReplaceRichString rather than ReplaceString.
			string JobDesc = dsmete.ReplaceRichString(txt_JobDesc.Text.ToString());

			string MonthPay = dsmete.ReplaceString(ddl_MonthPay.SelectedValue.ToString());
			string Astalk = "0";
			if(chk_Astalk.Checked)
			{
				Astalk = "1";
			}

			string OtherPay =  dsmete.ReplaceString(txt_OtherPay.Text.ToString());	
			
			string ResumeLang = dsmete.ReplaceString(ddl_ResumeLang.SelectedValue.ToString());

			string Degree = dsmete.ReplaceString(ddl_Degree.SelectedValue.ToString());
			string WorkYears = dsmete.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
			string Sex = dsmete.ReplaceString(ddl_Sex.SelectedValue.ToString());
			string MinAge = dsmete.ReplaceString(ddl_MinAge.SelectedValue.ToString());
			string MaxAge = dsmete.ReplaceString(ddl_MaxAge.SelectedValue.ToString());

			string LanguageSign = dsmete.ReplaceString(ddl_LanguageSign.SelectedValue.ToString());
			string LanguageLevel = dsmete.ReplaceString(ddl_LanguageLevel.SelectedValue.ToString());

			string Linkman = dsmete.ReplaceString(txt_Linkman.Text.ToString());

			string Phone =  dsmete.ReplaceString(txt_Phone.Text.ToString());
			// Inverted as in displaydata: a ticked box stores "0" and a clear box stores "1".
			string PhoneKeep = "1";
			if(chk_PhoneKeep.Checked)
			{
				PhoneKeep= "0";
			}
			string Fax =  dsmete.ReplaceString(txt_Fax.Text.ToString());
			string Email =  dsmete.ReplaceString(txt_Email.Text.ToString());
			string EmailKeep = "1";
			if(chk_EmailKeep.Checked)
			{
				EmailKeep= "0";
			}
			string TestAddress = dsmete.ReplaceString(txt_TestAddress.Text.ToString());
			string PostCode =  dsmete.ReplaceString(txt_PostCode.Text.ToString());
			string Address =  dsmete.ReplaceString(txt_Address.Text.ToString());

			string AcceptMail = "0";
			if(chk_Accept.Checked)
			{
				AcceptMail= "1";
			}
			string AutoReply = "0";
			if(chk_AutoReply.Checked)
			{
				AutoReply= "1";
			}

			// When the rule allows it, the checkbox decides; otherwise the stored flag is read
			// again and kept, so whatever the disabled box posts cannot change it.
			string BestFlag = "0";
			if(CanSetBestFlag())
			{
				if(chk_BestFlag.Checked)
				{
					BestFlag= "1";
				}
			}
			else
			{
				// If the template row is not found the flag stays "0".
				SqlDataReader dr_best = cmsys.Company_JobTemplate_Read(Comid,Username,Convert.ToInt32(Tmpid));
				if(dr_best.Read() && dr_best["BestFlag"].ToString() == "1")
				{
					BestFlag= "1";
				}
				dr_best.Close();
			}
			#endregion

			// The arguments must keep the order of the Company_JobTemplate_Update parameters,
			// since they are all passed as strings by position.
			UpdateReturn = cmsys.Company_JobTemplate_Update(Comid,Username,Tmpid,TemplateName,JobName,JobProperty,JobNo,
				Department,Mans,ValidityDays,JobType,WorkPlace,JobDesc,MonthPay,Astalk,OtherPay,ResumeLang,
				Degree,WorkYears,Sex,MinAge,MaxAge,LanguageSign,LanguageLevel,Linkman,Phone,PhoneKeep,Fax,Email,
				EmailKeep,TestAddress,PostCode,Address,AcceptMail,AutoReply,BestFlag);

			// A return of "0" means the save failed and the form stays open with the message; any
			// other value shows an alert and goes back to Com_Job_Template.aspx.
			if(UpdateReturn =="0")
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您提交的数据是否符合标准";
			else
				Response.Write("<script>alert('职位模板保存成功！');location.href='Com_Job_Template.aspx';</script>");	
		}
		#endregion
	}
}
