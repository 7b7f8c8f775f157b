/*
 * Lets a back-office user who has passed the session check edit one existing job posting and save
 * it. Every request first runs Check_Login. On a first load the page builds the job-type and
 * work-place pickers. If a jobtypeid or workplaceid value is present, the page writes a plain-text
 * child list and ends the response, which serves the client-side onchange calls. Otherwise, on
 * first load, the remaining lists are filled and then Show_Data selects the stored values, so the
 * lists must exist before it runs. On submit, btn_Submit_Click saves the fields, can copy the
 * contact details, builds the static page and redirects with a script to a checked return URL.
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

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Job_Update 的摘要说明。
	/// </summary>
	public class Job_Update : System.Web.UI.Page
	{
		/// <summary>
		/// These control fields are bound by ID to the controls declared in the page markup, so
		/// their names must match the markup IDs.
		/// </summary>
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
		/// The hidden fields hold the job-type and work-place selections as one '|'-terminated
		/// string, for example "1001-1005|1002-1010|". That raw string is what Show_Data loads into
		/// them and what btn_Submit_Click saves.
		/// </summary>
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
		protected System.Web.UI.WebControls.CheckBox chk_AllUpdate;
		protected System.Web.UI.WebControls.DropDownList ddl_ResumeLang;
		protected System.Web.UI.WebControls.DropDownList ddl_LanguageLevel;
		protected System.Web.UI.WebControls.CheckBox chk_BestFlag;

		//*****************************************
		//申明全局对象
		//*****************************************
		Publics My_Publics = new Publics();
		/// <summary>
		/// These helper objects are created fresh for each page instance and request, and every
		/// method below shares them.
		/// </summary>
		Offices My_Office = new Offices();
		Database My_Database = new Database();
		CompanyDB My_Company = new CompanyDB();
		Systems My_Sys = new Systems();


		//*****************************************
		//自定义属性
		//*****************************************
		//职位类别编号
		private string Jobtypeid
		{
			// The getter looks in ViewState first, then in Request, which searches the query
			// string, form, cookies and server variables. It returns "" when neither has a
			// non-empty value, and Page_Load treats "" as "not a child-list request".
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
				ViewState["jobtypeid"] =value;
			}
		}

		//地区类别编号
		private string Workplaceid
		{
			// This getter uses the same lookup order as Jobtypeid: ViewState, then Request, then
			// "". A non-empty result makes Page_Load answer with the work-place child list.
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
				ViewState["workplaceid"] =value;
			}
		}


		//*****************************************
		//当页面被载入时
		//*****************************************
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检测客户登录
			Check_Login();

			// The drop-downs and the onchange hooks are built only on the first GET, because view
			// state keeps them across postbacks.
			if (!this.Page.IsPostBack)
			{
				//生成职位类别下拉框
				Build_JobType();

				//Javascript请求
				ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeBox(this);");

				//生成地区类别下拉框
				Build_WorkPlace();


				//Javascript请求
				ddl_WorkPlace.Attributes.Add("onchange","XmlPost_WorkPlaceBox(this);");
			}


			//判断请求类型
			if (Jobtypeid != "")
			{
				// XmlPost_JobType calls Response.End, so for such a request nothing after this
				// line runs and the client receives only the child list text.
				XmlPost_JobType(Jobtypeid);
			}


			// This works like the job-type branch. If both ids are present, the job-type request
			// ends the response first, so this branch never runs.
			if (Workplaceid != "")
			{
				XmlPost_WorkPlace(Workplaceid);
			}


			// The degree, age and language lists are built before Show_Data because setting
			// SelectedValue needs the matching items to exist already.
			if (!this.Page.IsPostBack)
			{
				//生成下拉列表
				Build_Degree();
				Build_Age();
				Build_Language();

				//显示数据
				Show_Data();
			}
		}


		//*****************************************
		//初始化InitializeComponent
		//*****************************************
		protected override void OnInit(EventArgs e)
		{
			// Required method for Designer support (do not modify
			// the contents of this method with the code editor)
			this.Load += new System.EventHandler(this.Page_Load);
			// base.OnInit must still run so the framework's normal Init processing takes place
			// after Page_Load has been attached to Load.
			base.OnInit(e);
		}





//==================================== 自定义方法 ======================================


		//检测客户登录
		private void Check_Login()
		{
			// All three session keys must be present. If any one is missing, the session is
			// abandoned and the user is sent to the login page.
			if (Session ["SuperName"] != null && Session ["SuperCode"] != null && Session ["SuperSet"] != null)
			{
				//申明变量
				string username;
				string code;
				string pos;

				// The stored name and code are checked again through Security_Manage_Valid on
				// every request, not just once at login.
				username = Session ["SuperName"].ToString ();
				code = Session ["SuperCode"].ToString ();
				pos = Session["SuperSet"].ToString ();

				//验证用户
				if (My_Office.Security_Manage_Valid(username,code))
				{
					// This is a substring test on the stored permission text, so a value such as
					// "0100,0600" passes. A user who lacks it is redirected to the error page.
					if (pos.IndexOf("0600") < 0)
					{
						Response.Redirect ("Error.aspx?Param=9001");
					}
				}
				else
				{
					// Abandoning the session before redirecting clears the rejected credentials,
					// so the next request starts over at login.
					Session.Abandon ();
					Response.Redirect ("Login.aspx");
				}
			}
			else
			{
				Session.Abandon ();
				Response.Redirect ("Login.aspx");
			}
		}






//==================================== 生成下拉框 ======================================


		//生成职位类别下拉框
		private void Build_JobType()
		{
			string mySql;
			DataView myView = new DataView();

			// Only top-level rows (Parentid 0) with Jid above 1000 fill the drop-down, in Orderid
			// order. After DataBind the first item is selected, so its id seeds the box on the
			// right.
			mySql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			myView = My_Database.ReaderDataView(mySql);

			ddl_JobType.DataSource = myView;
			ddl_JobType.DataValueField = "Jid";
			ddl_JobType.DataTextField = "cnJobName";
			ddl_JobType.DataBind ();
			myView.Dispose ();


			//右框数据
			string id = ddl_JobType.SelectedValue.ToString ();
			SqlDataReader rs;

			// The rows are the chosen entry plus its direct children. Sorting by Parentid puts a
			// top-level entry (Parentid 0) ahead of its children, and the loop adds the children
			// with a "- " prefix.
			mySql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + id + " or Parentid=" + id + " Order By Parentid Asc,Orderid Asc";
			rs = My_Database.ReaderRows(mySql);
			while (rs.Read ())
			{
				if (id == rs ["Jid"].ToString())
				{
					lib_JobTypeBox.Items.Add (new ListItem(rs ["cnJobName"].ToString(),rs ["Jid"].ToString()));
				}
				else
				{
					lib_JobTypeBox.Items.Add (new ListItem("- " + rs ["cnJobName"].ToString(),rs ["Jid"].ToString()));
				}
			}
			rs.Close ();
		}



		//返回职位类别子项
		private void XmlPost_JobType(string id)
		{
			string result = "";
			string mySql;
			DataSet myDs;

			long number;
			// The id is sent back through TryParse, so only a number reaches the query.
			// Non-numeric input produces an empty response.
			if (long.TryParse(id, out number))
			{
				mySql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + number.ToString() + " or Parentid=" + number.ToString() + " Order By Parentid Asc,Orderid Asc";
				myDs = My_Database.ReaderDataSet(mySql);

				if (myDs.Tables[0].Rows.Count != 0)
				{
					// This builds "id|name" pairs joined by commas and prefixes every row after
					// the first with "- ". For example, the rows (1001,"A") and (1005,"B") give
					// ",1001|A,1005|- B", and Substring(1) removes the leading comma to leave
					// "1001|A,1005|- B".
					result = result + "," + myDs.Tables[0].Rows[0][0].ToString() + "|" + myDs.Tables[0].Rows[0][1].ToString();
					for (int i=1;i<myDs.Tables[0].Rows.Count;i++)
					{
						result = result + "," + myDs.Tables[0].Rows[i][0].ToString() + "|- " + myDs.Tables[0].Rows[i][1].ToString();
					}
					result = result.Substring(1);
				}
			}

			// An empty string is written when there are no rows or the id is not numeric.
			// Response.End stops all later page processing.
			Response.Write (result);
			Response.End ();
		}



		//生成地区类别下拉框
		private void Build_WorkPlace()
		{
			string mySql;
			DataView myView = new DataView();
				
			// This mirrors Build_JobType for work places: top-level rows with Pid above 1000 fill
			// the drop-down, and the first item's id seeds lib_WorkPlaceBox.
			mySql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			myView = My_Database.ReaderDataView(mySql);

			ddl_WorkPlace.DataSource = myView;
			ddl_WorkPlace.DataValueField = "Pid";
			ddl_WorkPlace.DataTextField = "cnPlaceName";
			ddl_WorkPlace.DataBind ();
			myView.Dispose ();


			//右框数据
			string id = ddl_WorkPlace.SelectedValue.ToString ();
			SqlDataReader rs;

			mySql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + id + " or Parentid=" + id + " Order By Parentid Asc,Orderid Asc";
			rs = My_Database.ReaderRows(mySql);
			while (rs.Read ())
			{
				if (id == rs ["Pid"].ToString())
				{
					lib_WorkPlaceBox.Items.Add (new ListItem(rs ["cnPlaceName"].ToString(),rs ["Pid"].ToString()));
				}
				else
				{
					lib_WorkPlaceBox.Items.Add (new ListItem("- " + rs ["cnPlaceName"].ToString(),rs ["Pid"].ToString()));
				}
			}
			rs.Close ();
		}



		//返回地区类别子项
		private void XmlPost_WorkPlace(string id)
		{
			string result = "";
			string mySql;
			DataSet myDs;

			long number;
			// This has the same parse guard and the same "id|name" comma format as
			// XmlPost_JobType, with children prefixed by "- ". The text is built from the
			// bst_System_Place rows.
			if (long.TryParse(id, out number))
			{
				mySql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + number.ToString() + " or Parentid=" + number.ToString() + " Order By Parentid Asc,Orderid Asc";
				myDs = My_Database.ReaderDataSet(mySql);

				if (myDs.Tables[0].Rows.Count != 0)
				{
					result = result + "," + myDs.Tables[0].Rows[0][0].ToString() + "|" + myDs.Tables[0].Rows[0][1].ToString();
					for (int i=1;i<myDs.Tables[0].Rows.Count;i++)
					{
						result = result + "," + myDs.Tables[0].Rows[i][0].ToString() + "|- " + myDs.Tables[0].Rows[i][1].ToString();
					}
					result = result.Substring(1);
				}
			}

			Response.Write (result);
			Response.End ();
		}



		//生成学历下拉
		private void Build_Degree()
		{
			// Each degree row becomes one item, with cnName as the visible text and Mid as the
			// value matched later by the stored Degree.
			string mySql = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			SqlDataReader rs;

			rs = My_Database.ReaderRows(mySql);
			while (rs.Read ())
			{
				ddl_Degree.Items.Add (new ListItem(rs ["cnName"].ToString(),rs ["Mid"].ToString()));
			}
			rs.Close ();
		}



		//生成年龄下拉
		private void Build_Age()
		{
			// This adds the ages 18 to 60 inclusive, 43 items in each list. A stored MinAge or
			// MaxAge outside that range has no item to select.
			for (int i=18;i<=60;i++)
			{
				ddl_MinAge.Items.Add (new ListItem(i.ToString(),i.ToString()));
				ddl_MaxAge.Items.Add (new ListItem(i.ToString(),i.ToString()));
			}
		}



		//生成语言下拉
		private void Build_Language()
		{
			// The items are filled from bst_System_Language in Orderid order, and their LID values
			// are what the stored LanguageSign must match.
			string mySql="Select LID,cnName From [bst_System_Language] Order by Orderid Asc";
			SqlDataReader rs;

			rs = My_Database.ReaderRows(mySql);
			while (rs.Read ())
			{
				ddl_LanguageSign.Items.Add (new ListItem(rs ["cnName"].ToString(), rs ["LID"].ToString()));
			}
			rs.Close ();
		}





//==================================== 载入原始数据 ======================================


		//显示数据
		private void Show_Data()
		{
			//定义参数
			string jobid = "0";
			// The ids default to "0" and the username defaults to "". A parameter is used only
			// when it is present, and for the ids only when IsNumeric accepts it.
			string comid = "0";
			string username = "";


			//获取域参
			if (Request.Params ["Comid"] != null && My_Publics.IsNumeric(Request.Params ["Comid"].ToString()))
			{
				comid = My_Publics.ReplaceString(Request.Params ["Comid"].ToString());
			}
			if (Request.Params ["Jobid"] != null && My_Publics.IsNumeric(Request.Params ["Jobid"].ToString()))
			{
				jobid = My_Publics.ReplaceString(Request.Params ["Jobid"].ToString());
			}
			if (Request.Params ["Username"] != null)
			{
				username = My_Publics.ReplaceString(Request.Params ["Username"].ToString());
			}


			//生成公司部门下拉框
			SqlDataReader rs;
			// The department list is filled from the company and username before the job is read,
			// so the stored Department can be matched against it.
			rs = My_Company.Company_Department_ListReader(comid,username);
			while (rs.Read ())
			{
				ddl_Department.Items.Add(new ListItem(rs["DeName"].ToString(),rs["Mid"].ToString()));
			}
			rs.Close ();


			//获取职位信息
			rs = My_Company.Company_Job_Read(comid,username,System.Convert.ToInt32(jobid));
			// When no row comes back, the else branch writes a message and ends the response
			// instead of showing an empty form.
			if (rs.Read ())
			{
				string tmp;
				

				//职位属性
				tmp = rs["JobProperty"].ToString ();
				// DBNull.Value.ToString() is the empty string, so this test skips both database
				// nulls and empty values and leaves the control's default selection.
				if (tmp != System.DBNull.Value.ToString())
				{
					rbn_JobProperty.SelectedValue = tmp;
				}


				//所属部门
				tmp = rs["Department"].ToString ();
				if (tmp != System.DBNull.Value.ToString())
				{
					// The department value is selected only if it is already in the list. The
					// ListControl SelectedValue setter throws when no item matches the value.
					for (int i=0;i<ddl_Department.Items.Count;i++)
					{
						if (ddl_Department.Items[i].Value.ToString() == tmp)
						{
							ddl_Department.SelectedValue = tmp;
						}
					}
				}


				//月薪范围
				tmp = rs["MonthPay"].ToString ();
				if (tmp != System.DBNull.Value.ToString())
				{
					ddl_MonthPay.SelectedValue = tmp;
				}


				//其他地区
				chk_Astalk.Checked = false;
				// Only the exact text "1" checks the box; null or any other value leaves it
				// unchecked.
				if (rs ["Astalk"].ToString () == "1")
				{
					chk_Astalk.Checked = true;
				}


				//职位类别
				tmp = rs["JobType"].ToString ();
				if (tmp != System.DBNull.Value.ToString())
				{
					//分解数据
					string[] jobtypelist;
					// Splitting "1001-1005|1002-1010|" on '|' gives three parts, the last one
					// empty. The loop stops at Length-1, so the trailing empty part is skipped.
					jobtypelist = tmp.Split ('|');

					string[] jobtype;
					string jobtypename;
					for (int i=0;i<jobtypelist.Length-1;i++)
					{
						// Each part is split on '-', and its first two pieces are passed to
						// System_JobType_Read. An entry whose returned name is "" is left out of
						// the list.
						jobtype = jobtypelist[i].ToString().Split ('-');
						jobtypename = My_Sys.System_JobType_Read(jobtype[0].ToString(),jobtype[1].ToString(),"1");
						if (jobtypename != "")
						{
							lib_JobType.Items.Add (new ListItem(jobtypename,jobtypelist[i].ToString()));
							lib_JobType.Items [lib_JobType.Items.Count -1].Selected = true;
						}
					}

					// The raw stored string is kept in the hidden field unchanged, even if some
					// entries were skipped above, because the save reads this field.
					hid_JobType.Value = tmp;
				}


				//工作地点
				tmp = rs["WorkPlace"].ToString ();
				if (tmp != System.DBNull.Value.ToString())
				{
					//分解数据
					string[] workplacelist;
					// The work-place string has the same '|'-terminated, '-'-separated format as
					// the job types, and names come from System_Place_Read.
					workplacelist = tmp.Split ('|');

					string[] workplace;
					string workplacename;
					for (int i=0;i<workplacelist.Length-1;i++)
					{
						workplace = workplacelist[i].ToString().Split ('-');
						workplacename = My_Sys.System_Place_Read(workplace[0].ToString(),workplace[1].ToString(),"1");
						if (workplacename != "")
						{
							lib_WorkPlace.Items.Add (new ListItem(workplacename,workplacelist[i].ToString()));
							lib_WorkPlace.Items [lib_WorkPlace.Items.Count -1].Selected = true;
						}
					}

					// As with job types, the unfiltered string goes into the hidden field for
					// btn_Submit_Click to save.
					hid_WorkPlace.Value = tmp;
				}




				//最低学历
				tmp = rs["Degree"].ToString ();
				if (tmp != System.DBNull.Value.ToString())
				{
					ddl_Degree.SelectedValue = tmp;
				}


				//工作经验
				tmp = rs["WorkYears"].ToString ();
				if (tmp != System.DBNull.Value.ToString())
				{
					ddl_WorkYears.SelectedValue = tmp;
				}


				//性别要求
				tmp = rs["Sex"].ToString ();
				if (tmp != System.DBNull.Value.ToString())
				{
					ddl_Sex.SelectedValue = tmp;
				}


				//最小年龄
				tmp = rs["MinAge"].ToString ();
				if (tmp != System.DBNull.Value.ToString())
				{
					ddl_MinAge.SelectedValue = tmp;
				}


				//最大年龄
				tmp = rs["MaxAge"].ToString ();
				if (tmp != System.DBNull.Value.ToString())
				{
					ddl_MaxAge.SelectedValue = tmp;
				}


				//语言要求
				tmp = rs["LanguageSign"].ToString ();
				if (tmp != System.DBNull.Value.ToString())
				{
					ddl_LanguageSign.SelectedValue = tmp;
				}


				//语言等级
				tmp = rs["LanguageLevel"].ToString ();
				if (tmp != System.DBNull.Value.ToString())
				{
					ddl_LanguageLevel.SelectedValue = tmp;
				}

				
				//简历语言
				tmp = rs["ResumeLang"].ToString ();
				if (tmp != System.DBNull.Value.ToString())
				{
					ddl_ResumeLang.SelectedValue = tmp;
				}


				//职位名称
				txt_JobName.Text = rs["JobName"].ToString ();

				//职位编号
				txt_JobNo.Text = rs["JobNo"].ToString ();

				//有效天数
				txt_ValidityDays.Text = rs["ValidityDays"].ToString ();

				//招聘人数
				txt_Mans.Text = rs["Mans"].ToString ();

				//职位描述
				txt_JobDesc.Text = rs  ["JobDesc"].ToString ();

				//其他工资
				txt_OtherPay.Text = rs["OtherPay"].ToString ();

				//联 系 人
				txt_Linkman.Text = rs["Linkman"].ToString ();

				//联系电话
				txt_Phone.Text = rs["Phone"].ToString ();

				//传   真
				txt_Fax.Text = rs["Fax"].ToString ();

				//电子邮件
				txt_Email.Text = rs["Email"].ToString ();

				//测试地址
				txt_TestAddress.Text = rs["TestAddress"].ToString ();

				//邮政编码
				txt_PostCode.Text = rs["PostCode"].ToString ();

				//公司地址
				txt_Address.Text = rs["Address"].ToString ();

				//保   密
				chk_PhoneKeep.Checked = false;
				// The mapping is inverted: a stored "0" shows the box checked. btn_Submit_Click
				// writes "0" back when the box is checked, so the two stay consistent.
				if (rs["PhoneKeep"].ToString() == "0")
				{
					chk_PhoneKeep.Checked = true;
				}

				chk_EmailKeep.Checked = false;
				// The e-mail flag follows the same inverted rule as PhoneKeep, where "0" means
				// checked.
				if (rs["EmailKeep"].ToString() == "0")
				{
					chk_EmailKeep.Checked = true;
				}


				//允许接收简历
				chk_Accept.Checked = true;
				// This box defaults to checked and is cleared only by an exact "0", so null or
				// unexpected values show as allowed.
				if (rs["AcceptMail"].ToString() == "0")
				{
					chk_Accept.Checked = false;
				}


				//允许发送面试通知
				chk_AutoReply.Checked = true;
				// AutoReply uses the same default-on rule as AcceptMail.
				if (rs["AutoReply"].ToString() == "0")
				{
					chk_AutoReply.Checked = false;
				}


				//推荐职位
				chk_BestFlag.Checked = false;
				// Only "1" marks the job as recommended.
				if (rs["BestFlag"].ToString() == "1")
				{
					chk_BestFlag.Checked = true;
				}


				//关闭对象
				rs.Close ();
			}
			else
			{
				// No matching job was found for this company, username and job id, so a plain
				// message replaces the whole page.
				Response.Write ("没有找到指定信息！");
				Response.End ();
			}
		}



//==================================== 保存数据 ======================================


		//主 过 程
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			//定义参数
			string jobid="0";
			// The return address defaults to this page's own path and is replaced only by a
			// PrevUrl that IsLocalUrl accepts.
			string flag;
			string comid="0";
			string username="";
			string backurl = Request.CurrentExecutionFilePath.ToString ();


			//获取域参
			if (Request.Params ["Comid"] != null && My_Publics.IsNumeric(Request.Params ["Comid"].ToString()))
			{
				// This reads the same parameters under the same rules as Show_Data, so the save
				// targets the job that was loaded.
				comid = My_Publics.ReplaceString(Request.Params ["Comid"].ToString());
			}
			if (Request.Params ["Jobid"] != null && My_Publics.IsNumeric(Request.Params ["Jobid"].ToString()))
			{
				jobid = My_Publics.ReplaceString(Request.Params ["Jobid"].ToString());
			}
			if (Request.Params ["Username"] != null)
			{
				username = My_Publics.ReplaceString(Request.Params ["Username"].ToString());
			}
			if (Request.Params ["PrevUrl"] != null)
			{
				string prevurl = My_Publics.ReplaceString(Request.Params ["PrevUrl"].ToString()).Trim();
				// PrevUrl is first passed through ReplaceString and Trim, then accepted only if
				// IsLocalUrl returns true.
				if (IsLocalUrl(prevurl))
				{
					backurl = prevurl;
				}
			}


			//获取参数
			string jobname = My_Publics.ReplaceString(txt_JobName.Text.ToString());
			string jobproperty = My_Publics.ReplaceString(rbn_JobProperty.SelectedValue.ToString());
			string jobno = My_Publics.ReplaceString(txt_JobNo.Text.ToString());
			string department = My_Publics.ReplaceString(ddl_Department.SelectedValue.ToString());
			string mans = My_Publics.ReplaceString(txt_Mans.Text.ToString());
			string validitydays = My_Publics.ReplaceString(txt_ValidityDays.Text.ToString());
			// Job types and places are saved from the hidden fields, not from the list boxes, so
			// whatever string the hidden fields hold is what gets stored.
			string jobtype = My_Publics.ReplaceString(hid_JobType.Value.ToString());
			string workplace = My_Publics.ReplaceString(hid_WorkPlace.Value.ToString());
			// The description goes through ReplaceRichString while the other text fields use
			// ReplaceString.
			string jobdesc = My_Publics.ReplaceRichString(txt_JobDesc.Text.ToString());
			string monthpay = My_Publics.ReplaceString(ddl_MonthPay.SelectedValue.ToString());
			string astalk = "0";
			if (chk_Astalk.Checked)
			{
				astalk = "1";
			}
			string otherpay = My_Publics.ReplaceString(txt_OtherPay.Text.ToString());
			string resumelang = My_Publics.ReplaceString(ddl_ResumeLang.SelectedValue.ToString());
			string degree = My_Publics.ReplaceString(ddl_Degree.SelectedValue.ToString());
			string workyears = My_Publics.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
			string sex = My_Publics.ReplaceString(ddl_Sex.SelectedValue.ToString());
			string minage = My_Publics.ReplaceString(ddl_MinAge.SelectedValue.ToString());
			string maxage = My_Publics.ReplaceString(ddl_MaxAge.SelectedValue.ToString());
			string languagesign = My_Publics.ReplaceString(ddl_LanguageSign.SelectedValue.ToString());
			string languagelevel = My_Publics.ReplaceString(ddl_LanguageLevel.SelectedValue.ToString());
			string linkman = My_Publics.ReplaceString(txt_Linkman.Text.ToString());
			string phone = My_Publics.ReplaceString(txt_Phone.Text.ToString());
			// A checked box is saved as "0", matching the inverted reading in Show_Data.
			string phonekeep = "1";
			if (chk_PhoneKeep.Checked)
			{
				phonekeep = "0";
			}
			string fax = My_Publics.ReplaceString(txt_Fax.Text.ToString());
			string email = My_Publics.ReplaceString(txt_Email.Text.ToString());
			string emailkeep = "1";
			if (chk_EmailKeep.Checked)
			{
				emailkeep = "0";
			}
			string testaddress = My_Publics.ReplaceString(txt_TestAddress.Text.ToString());
			string postcode = My_Publics.ReplaceString(txt_PostCode.Text.ToString());
			string address = My_Publics.ReplaceString(txt_Address.Text.ToString());
			string accept = "0";
			if (chk_Accept.Checked)
			{
				accept = "1";
			}
			string autoreply = "0";
			if (chk_AutoReply.Checked)
			{
				autoreply = "1";
			}
			// allupdate is not part of the job record; it only decides whether
			// Company_Job_UpdateContact runs after a successful save.
			string allupdate = "0";
			if (chk_AllUpdate.Checked)
			{
				allupdate = "1";
			}

			string bestflag = "0";
			if (chk_BestFlag.Checked)
			{
				bestflag = "1";
			}


			//保存数据
			flag = My_Company.Company_Job_Update(comid,username,jobid,jobname,jobproperty,jobno,department,mans,validitydays,jobtype,workplace,jobdesc,monthpay,astalk,otherpay,resumelang,degree,workyears,sex,minage,maxage,languagesign,languagelevel,linkman,phone,phonekeep,fax,email,emailkeep,testaddress,postcode,address,accept,autoreply,bestflag);


			//保存错误
			if (flag == "0")
			{
				lbl_Error.Text = "<br><br> 保存失败！请检测您提交的数据是否符合标准";
			}
			else
			{
				//同步联系信息
				if (allupdate == "1")
				{
					// When the box is checked, the same contact values are passed to
					// Company_Job_UpdateContact.
					My_Company.Company_Job_UpdateContact(comid,username,linkman,phone,phonekeep,fax,email,emailkeep,testaddress,postcode,address,accept,autoreply);
				}


				//生成静态页面
				string linkurl = My_Company.Build_HtmlJobDetail(comid,jobid,"0");


				// The return URL is escaped by ScriptString before it is placed inside the
				// single-quoted JavaScript string literal.
				Response.Write ("<script>alert('职位修改成功！');location.href='" + ScriptString(backurl) + "';</script>");
			}
		}


		//判断返回地址是否属于本站
		private bool IsLocalUrl(string url)
		{
			// A null or empty URL is rejected. So is any URL containing a character below a space,
			// which covers tab, CR and LF.
			if (url == null || url.Length == 0)
			{
				return false;
			}
			foreach (char c in url)
			{
				if (c < ' ')
				{
					return false;
				}
			}
			// Paths starting with two slashes, two backslashes, slash-backslash or backslash-slash
			// are rejected because browsers can treat them as protocol-relative and leave the site.
			if (url.StartsWith("//") || url.StartsWith("\\\\") || url.StartsWith("/\\") || url.StartsWith("\\/"))
			{
				return false;
			}
			Uri uri;
			// Text that Uri.TryCreate cannot parse as either a relative or an absolute URI is
			// rejected.
			if (!Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uri))
			{
				return false;
			}
			if (uri.IsAbsoluteUri)
			{
				return (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) && String.Compare(uri.Host, Request.Url.Host, true) == 0;
			}
			return true;
		}


		//转换为脚本字符串内容
		private static string ScriptString(string value)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (char c in value)
			{
				if (c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < ' ' || c == '\u2028' || c == '\u2029')
				{
					sb.AppendFormat("\\u{0:x4}", (int)c);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
