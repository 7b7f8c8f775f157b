/*
 * Lets a logged-in campus user edit one student record, and also answers lookup requests for its
 * own cascading lists. On a first GET, Page_Load checks the session and site state, fills the
 * year, degree, province and job-type lists, and wires onchange scripts that call client functions
 * or copy a city or job pick into hidden fields; pri_BindData then loads the stored record into
 * the controls. Any request carrying homeplaceid, wishjobid or provinceid instead gets a bare
 * comma-separated option list, and the response ends there. On submit, btn_Submit_Click gathers
 * the controls and hidden fields and hands them to CampusDB.Campus_Student_Update.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Campus
{
	/// <summary>
	///Cam_Student_Update 的摘要说明
	/// </summary>
	public class Cam_Student_Update : System.Web.UI.Page
	{
		/// <summary>
		/// Public so the page markup can show them; pub_Subid is copied from the session on every
		/// request, while the other two are filled only on the first load by pri_GetWebInfo.
		/// </summary>
		public string pub_WebName,pub_WebDomain,pub_Subid;
		protected System.Web.UI.WebControls.TextBox txt_Realname;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Realname;
		protected System.Web.UI.WebControls.RadioButtonList rbn_Sex;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Sex;
		protected System.Web.UI.WebControls.DropDownList ddl_Marriage;
		protected System.Web.UI.WebControls.DropDownList ddl_BirthYear;
		protected System.Web.UI.WebControls.DropDownList ddl_BirthMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_BirthDay;
		protected System.Web.UI.WebControls.DropDownList ddl_HomePlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_HomePlaceCity;
		protected System.Web.UI.WebControls.RangeValidator rav_HomePlaceArea;
		protected System.Web.UI.WebControls.RangeValidator rav_HomePlaceCity;
		protected System.Web.UI.WebControls.DropDownList ddl_Degree;
		protected System.Web.UI.WebControls.TextBox txt_Specialty;
		protected System.Web.UI.WebControls.DropDownList ddl_BYear;
		protected System.Web.UI.WebControls.DropDownList ddl_BMonth;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Specialty;
		protected System.Web.UI.WebControls.DropDownList ddl_WishJobType;
		protected System.Web.UI.WebControls.DropDownList ddl_WishJob;
		protected System.Web.UI.WebControls.RangeValidator rav_WishJobType;
		protected System.Web.UI.WebControls.RangeValidator rav_WishJob;
		protected System.Web.UI.WebControls.DropDownList ddl_WishPay;
		protected System.Web.UI.WebControls.TextBox txt_OnJobDate;
		/// <summary>
		/// Hidden inputs like this one receive the value picked in a list that the browser refills;
		/// the submit handler reads these fields instead of the lists themselves.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishJob;
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.RangeValidator rav_WishWorkPlaceArea;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishPay;
		protected System.Web.UI.WebControls.TextBox txt_GradeDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_GradeDesc;
		protected System.Web.UI.WebControls.TextBox txt_WorkDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkDesc;
		protected System.Web.UI.WebControls.TextBox txt_SkillDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SkillDesc;
		protected System.Web.UI.WebControls.TextBox txt_CertDesc;
		protected System.Web.UI.WebControls.TextBox txt_Memo;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.TextBox txt_Mt;
		protected System.Web.UI.WebControls.TextBox txt_Postcode;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_PostCode;
		protected System.Web.UI.WebControls.TextBox txt_Address;
		protected System.Web.UI.WebControls.TextBox txt_PhotoUrl;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_HomePlaceCity;
		/// <summary>
		/// Helpers created per page instance: publics for the numeric check and Replace* string
		/// helpers, dsql for raw SQL reads, cs for reading and updating the student record.
		/// </summary>
		Publics publics=new Publics();
		Database dsql = new Database();
		CampusDB cs=new CampusDB();
		/// <summary>
		/// Looks in ViewState first, then in the request indexer (query string, form, cookies,
		/// server variables), and returns "" when neither holds a non-empty value; WishJobId and
		/// ProvinceId follow the same pattern.
		/// </summary>
		private string HomePlaceId
		{
			get
			{
				if(ViewState["homeplaceid"]!=null&&ViewState["homeplaceid"].ToString()!="")
				return ViewState["homeplaceid"].ToString();
				else if(Request["homeplaceid"]!=null&&Request["homeplaceid"].ToString()!="")
				return Request["homeplaceid"];
				else return "";
			}
			set{ViewState["homeplaceid"]=value;}
		}
		private string WishJobId
		{
			get
			{
				if(ViewState["wishjobid"]!=null&&ViewState["wishjobid"].ToString()!="")
				return ViewState["wishjobid"].ToString();
				else if(Request["wishjobid"]!=null&&Request["wishjobid"].ToString()!="")
				return Request["wishjobid"];
				else return "";
			}
			set{ViewState["wishjobid"]=value;}
		}
		private string ProvinceId
		{
			get
			{
				if(ViewState["provinceid"]!=null&&ViewState["provinceid"].ToString()!="")
				return ViewState["provinceid"].ToString();
				else if(Request["provinceid"]!=null&&Request["provinceid"].ToString()!="")
				return Request["provinceid"];
				else return "";
			}
			set{ViewState["provinceid"]=value;}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a Subid in session the user goes to the site index; Response.Redirect ends
			// the request, so nothing below runs.
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid=Session["Subid"].ToString();
				//在此处放置初始化页面的用户代码
				if (!Page.IsPostBack)
				{
					// The login check and the site-state check come first because either can end
					// the request before any list is filled.
					pri_CheckUserLogin(); 
					pri_GetWebInfo();
					pri_BirthYear();
					pri_BYear();
					pri_Degree();
					pri_JobArea();
					// The province list calls a client function to refill the city list, and the
					// city list's own onchange copies its value into hid_HomePlaceCity; the job
					// and work-place pairs below use the same pattern.
					ddl_HomePlaceArea.Attributes.Add("onchange","XmlPost_HomePlaceCity(this);");
					ddl_HomePlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_HomePlaceCity.value=this.options[this.selectedIndex].value;");
					pri_WishJob();
					ddl_WishJobType.Attributes.Add("onchange","XmlPost_WishJob(this);");
					ddl_WishJob.Attributes.Add("onchange","javascript:document.Form1.hid_WishJob.value=this.options[this.selectedIndex].value;");
					pri_WishWorkPlaceArea();
					ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");
					ddl_WishWorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WishWorkPlaceCity.value=this.options[this.selectedIndex].value;");
				}
				//住籍地区
				if(HomePlaceId!="") pri_getplace(HomePlaceId);
				else
					ddl_HomePlaceCity.Items.Add(new ListItem("请选择","1000"));

				//应聘类型
				if(WishJobId!="") pri_getwishjob(WishJobId);
				else
					ddl_WishJob.Items.Add(new ListItem("请选择","1000"));
				//工作地区
				if(ProvinceId!="") pri_GetWorkPlace(ProvinceId);
				else
					ddl_WishWorkPlaceCity.Items.Add(new ListItem("请选择","1000"));
				// Runs only after the three lookup checks above, which end the response through
				// the pri_get* handlers whenever a lookup id is present. By this point each
				// dependent list holds a "请选择" item with value 1000, and pri_BindData clears and
				// refills any list the stored record fills.
				if (!Page.IsPostBack) pri_BindData();
			}
		}
		/// <summary>
		/// Takes Mid from the request only when publics.IsNumeric accepts it, otherwise keeps "0".
		/// If Camid or camUsername is missing from the session, it redirects to Login.aspx with a
		/// PrevUrl pointing back to this page and that Mid.
		/// </summary>
		private void pri_CheckUserLogin()
		{
			string S_Mid="0";
			if(Request.Params["Mid"] != null && publics.IsNumeric(Request.Params["Mid"].ToString()))
				S_Mid=publics.ReplaceString(Request.Params["Mid"].ToString());
			if(Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+S_Mid);
		}


		/// <summary>
		/// Reads the site parameters for pub_Subid; when WebState is "False" the closing message is
		/// written and Response.End stops the request, so none of the form is built.
		/// </summary>
		private void pri_GetWebInfo()
		{
			DranoVio.Components.Systems Sys = new DranoVio.Components.Systems();
			SqlDataReader dr = Sys.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
			}
		}
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that Page_Load is attached before the
		/// Load event fires.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		//绑定数据
		private void pri_BindData()
		{
			// Same Mid parsing and session check as pri_CheckUserLogin; the resulting S_Mid, with
			// Camid and camUsername, selects the record read below.
			string S_Mid="0";
			if(Request.Params["Mid"] != null && publics.IsNumeric(Request.Params["Mid"].ToString()))
				S_Mid=publics.ReplaceString(Request.Params["Mid"].ToString());
			if(Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+S_Mid);
			string strSQL; 
			string Camid=Session["Camid"].ToString();
			string Camusername=Session["camUsername"].ToString();
			//绑定学生信息
			SqlDataReader dr = cs.Campus_Student_Read(S_Mid,Camid,Camusername);
			// When no row comes back the user is sent to the shared error page with Param 5002
			// instead of seeing an empty form.
			if(dr.Read())
			{
				
				//填充基本数据
				txt_Realname.Text=dr["Realname"].ToString();
				txt_Specialty.Text=dr["Specialty"].ToString();
				txt_PhotoUrl.Text=dr["PhotoUrl"].ToString();
				txt_OnJobDate.Text=dr["OnJobDate"].ToString();
				txt_GradeDesc.Text=dr["GradeDesc"].ToString();
				txt_WorkDesc.Text=dr["WorkDesc"].ToString();
				txt_SkillDesc.Text=dr["SkillDesc"].ToString();
				txt_CertDesc.Text=dr["CertDesc"].ToString();
				txt_Memo.Text=dr["Memo"].ToString();
				txt_Phone.Text=dr["Phone"].ToString();
				txt_Email.Text=dr["Email"].ToString();
				txt_Mt.Text=dr["Mt"].ToString();
				txt_Postcode.Text=dr["Postcode"].ToString().Trim();
				txt_Address.Text=dr["Address"].ToString();
				string S_Sex=dr["Sex"].ToString();
				// A NULL column gives DBNull, whose ToString is the empty string, so these checks
				// skip fields that were never stored; a stored value that is not among the list's
				// items makes the SelectedValue assignment throw.
				if(S_Sex!=System.DBNull.Value.ToString()) rbn_Sex.SelectedValue=S_Sex;

				string S_Marriage=dr["Marriage"].ToString();
				if(S_Marriage!=System.DBNull.Value.ToString()) ddl_Marriage.SelectedValue=S_Marriage;
				//出生日期
				string S_BirthDate=dr["BirthDate"].ToString();
				if(S_BirthDate!=System.DBNull.Value.ToString())
				{
					// The stored date must split on '-' into at least three parts whose text
					// matches the unpadded list values; for example, month part "5" matches while
					// "05" does not.
					string[] S_BirthDatePart=S_BirthDate.Split('-');
					ddl_BirthYear.SelectedValue=S_BirthDatePart[0].ToString();
					ddl_BirthMonth.SelectedValue=S_BirthDatePart[1].ToString();
					ddl_BirthDay.SelectedValue=S_BirthDatePart[2].ToString();
				}
				string S_Degree=dr["Degree"].ToString();
				if(S_Degree!=System.DBNull.Value.ToString()) ddl_Degree.SelectedValue=S_Degree;
				//毕业时间
				string S_Graduate=dr["Graduate"].ToString();
				if(S_Graduate!=System.DBNull.Value.ToString())
				{
					// Graduate is split the same way into year and month, which is the
					// "year-month" shape the submit handler writes.
					string[] S_GraduatePart=S_Graduate.Split('-');
					ddl_BYear.SelectedValue=S_GraduatePart[0].ToString();
					ddl_BMonth.SelectedValue=S_GraduatePart[1].ToString();
				}
				string S_WishPay=dr["WishPay"].ToString();
				if(S_WishPay!=System.DBNull.Value.ToString()) ddl_WishPay.SelectedValue=S_WishPay;
				string v_HomeArea=dr["HomeArea"].ToString();
				string v_HomeCity=dr["HomeCity"].ToString();
				//生成地区信息
				if(v_HomeArea!= System.DBNull.Value.ToString())
				{
					// The city list is rebuilt on the server from the stored area, holding the
					// area row and its child rows, so the stored city can be selected.
					ddl_HomePlaceArea.SelectedValue=v_HomeArea;
					ddl_HomePlaceCity.Items.Clear();
					int I_HomeArea=int.Parse(v_HomeArea);
					// Rows are ordered by Pid, so the area row is not always first; the prefix
					// test compares by value, so the area item stays unprefixed wherever it lands
					// and every child gets a leading "- ".
					strSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+I_HomeArea+" or Parentid="+I_HomeArea+" Order By Pid Asc,Orderid Asc";
					SqlDataReader drPlace=dsql.ReaderRows(strSQL);
					while(drPlace.Read())
					{
						if(v_HomeArea==drPlace["Pid"].ToString())
							ddl_HomePlaceCity.Items.Add(new ListItem(drPlace["cnPlaceName"].ToString(),drPlace["Pid"].ToString()));
						else
							ddl_HomePlaceCity.Items.Add(new ListItem("- "+drPlace["cnPlaceName"].ToString(),drPlace["Pid"].ToString()));
					}
					drPlace.Close();
					if(v_HomeCity!=System.DBNull.Value.ToString())
					{
						//根据城市赋值
						for (int i=0;i<ddl_HomePlaceCity.Items.Count;i++)
						{
							// A city is selected only if some item has its value; a stale stored
							// city leaves the list's default selection and the hidden field
							// untouched. The hidden field is set here because submit reads the
							// city from it.
							if(ddl_HomePlaceCity.Items[i].Value.ToString()==v_HomeCity)
							{
								ddl_HomePlaceCity.SelectedValue=v_HomeCity;
								hid_HomePlaceCity.Value=v_HomeCity;
							}
						}
					}
				}
				string v_WishJob=dr["WishJob"].ToString();
				if(v_WishJob!=System.DBNull.Value.ToString())
				{
					// WishJob is stored as "type-job"; for example, "12-35" selects type 12,
					// rebuilds the job list from type 12 and its children, then selects job 35,
					// while "12-" sets only the type.
					string[] v_WishJobPart=v_WishJob.Split('-');
					ddl_WishJobType.SelectedValue=v_WishJobPart[0];
					ddl_WishJob.Items.Clear();
					int I_WishJobType=int.Parse(v_WishJobPart[0]);
					// The same parent-plus-children query as for places, ordered by Jid, with the
					// same value-based prefix rule.
					strSQL="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+I_WishJobType+" or Parentid="+I_WishJobType+" Order By Jid Asc,Orderid Asc";
					SqlDataReader drJob=dsql.ReaderRows(strSQL);
					while(drJob.Read())
					{
						if(v_WishJobPart[0]==drJob["Jid"].ToString())
							ddl_WishJob.Items.Add(new ListItem(drJob["cnJobName"].ToString(),drJob["Jid"].ToString()));
						else
							ddl_WishJob.Items.Add(new ListItem("- "+drJob["cnJobName"].ToString(),drJob["Jid"].ToString()));
					}
					drJob.Close();
					if(v_WishJobPart[1]!="")
					{
						//根据应聘类型赋值
						for (int i=0;i<ddl_WishJob.Items.Count;i++)
						{
							if(ddl_WishJob.Items[i].Value.ToString()==v_WishJobPart[1])
							{
								ddl_WishJob.SelectedValue=v_WishJobPart[1];
								hid_WishJob.Value=v_WishJobPart[1];
							}
						}
					}
				}
				string v_WishWorkPlace=dr["WishWorkPlace"].ToString();
				if(v_WishWorkPlace!=System.DBNull.Value.ToString())
				{
					// WishWorkPlace uses the "area-city" shape and the same rebuild-then-select
					// steps as WishJob.
					string[] v_WishWorkPlacePart=v_WishWorkPlace.Split('-');
					ddl_WishWorkPlaceArea.SelectedValue=v_WishWorkPlacePart[0];
					ddl_WishWorkPlaceCity.Items.Clear();
					int I_WishWorkPlaceArea=int.Parse(v_WishWorkPlacePart[0]);
					strSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+I_WishWorkPlaceArea+" or Parentid="+I_WishWorkPlaceArea+" Order By Pid Asc,Orderid Asc";
					SqlDataReader drWorkPlace=dsql.ReaderRows(strSQL);
					while(drWorkPlace.Read())
					{
						if(v_WishWorkPlacePart[0]==drWorkPlace["Pid"].ToString())
							ddl_WishWorkPlaceCity.Items.Add(new ListItem(drWorkPlace["cnPlaceName"].ToString(),drWorkPlace["Pid"].ToString()));
						else
							ddl_WishWorkPlaceCity.Items.Add(new ListItem("- "+drWorkPlace["cnPlaceName"].ToString(),drWorkPlace["Pid"].ToString()));
					}
					drWorkPlace.Close();
					if(v_WishWorkPlacePart[1]!="")
					{
						//根据城市赋值
						for (int i=0;i<ddl_WishWorkPlaceCity.Items.Count;i++)
						{
							if(ddl_WishWorkPlaceCity.Items[i].Value.ToString()==v_WishWorkPlacePart[1])
							{
								ddl_WishWorkPlaceCity.SelectedValue=v_WishWorkPlacePart[1];
								hid_WishWorkPlaceCity.Value=v_WishWorkPlacePart[1];
							}
						}
					}
				}

				dr.Close();

			}
			else
				Response.Redirect("../c_Public/Error.aspx?Param=5002&PrevUrl=../c_Campus/");
		}
		//省份
		private void pri_WishWorkPlaceArea()
		{
			// Top-level places (Parentid 0), in Orderid order, fill the wished work-place province
			// list; pri_JobArea fills the home province list with the same query.
			string strSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView dv=new DataView();
			dv=dsql.ReaderDataView(strSQL);
			ddl_WishWorkPlaceArea.DataSource = dv;
			ddl_WishWorkPlaceArea.DataValueField="Pid";
			ddl_WishWorkPlaceArea.DataTextField="cnPlaceName";
			ddl_WishWorkPlaceArea.DataBind();
			dv.Dispose();
		}
	
		//获取工作地点
		private void pri_GetWorkPlace(string S_Pid)
		{
			// Lookup handler for the client-side refill of the work-place city list. It writes
			// "id|name" pairs joined by commas, with the first row unprefixed and the rest
			// prefixed "- ". For a top-level province, whose own Parentid is 0, ordering by
			// Parentid puts the province ahead of its children.
			string strSQL,strOption = "";			
			int I_Pid;
			if(int.TryParse(S_Pid,out I_Pid))
			{
				//获取并创建层次关系数据
				strSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+I_Pid+" or Parentid="+I_Pid+" Order By Parentid Asc,Orderid Asc";
				DataSet dss=new DataSet();
				dss=dsql.ReaderDataSet(strSQL);
				if(dss.Tables[0].Rows.Count!=0)
				{
					// For example, rows (5,A), (51,B) and (52,C) build ",5|A,51|- B,52|- C", and
					// Substring(1) drops the leading comma; a non-numeric id or an empty result
					// writes an empty body.
					strOption = strOption + "," + dss.Tables[0].Rows[0][0] + "|" + dss.Tables[0].Rows[0][1];
					for (int i =1;i<dss.Tables[0].Rows.Count ;i++)
					{
						strOption = strOption + "," + dss.Tables[0].Rows[i][0] + "|- " + dss.Tables[0].Rows[i][1];
					}
					strOption = strOption.Substring(1);
				}
			}
			Response.Write(strOption);
			// Response.End stops the page here, so on a lookup request nothing after this call in
			// Page_Load runs and no form HTML is rendered.
			Response.End();
		}
		//绑定出生年份
		private void pri_BirthYear()
		{
			//绑定出生日期数据
			int H_Year=Convert.ToInt32(DateTime.Now.Year.ToString())-100;
			// The birth-year list runs from 16 years down to 100 years before the current year, 85
			// entries with the newest first, and preselects the year 24 years back.
			int H_Month=Convert.ToInt32(DateTime.Now.Year.ToString())-16;
			int B_Month=Convert.ToInt32(DateTime.Now.Year.ToString())-24;
			for(int i=H_Month; i>=H_Year;i--)
			{
				ddl_BirthYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			ddl_BirthYear.SelectedValue=B_Month.ToString();
			// Months 1 to 12 and days 1 to 31 are unpadded strings, the form pri_BindData needs
			// the stored date parts in; the day list is the same for every month.
			for(int i=1; i<=12;i++)
			{
				ddl_BirthMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			for(int i=1; i<=31;i++)
			{
				ddl_BirthDay.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		//绑定毕业年份
		private void pri_BYear()
		{
			//绑定数据
			int Y_Month=Convert.ToInt32(DateTime.Now.Year.ToString())-70;
			// Graduation years run from five years ahead down to 70 years back, 76 entries, with
			// the current year and month 7 preselected until pri_BindData overrides them.
			int M_Month=Convert.ToInt32(DateTime.Now.Year.ToString())+5;
			int BY_Month=Convert.ToInt32(DateTime.Now.Year.ToString());
			for(int i=M_Month; i>=Y_Month;i--)
			{
				ddl_BYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			ddl_BYear.SelectedValue=BY_Month.ToString();
			for(int i=1; i<=12;i++)
			{
				ddl_BMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			ddl_BMonth.SelectedValue="7";
		}
		//绑定学历
		private void pri_Degree()
		{
			string strSQL="Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			DataView dv=new DataView();
			dv=dsql.ReaderDataView(strSQL);
			ddl_Degree.DataSource = dv;
			ddl_Degree.DataTextField="cnName";
			ddl_Degree.DataValueField="Mid";
			ddl_Degree.DataBind();
			// Preselects the degree whose Mid is "60"; that value has to be among the bound rows
			// or the assignment throws.
			ddl_Degree.SelectedValue="60";
			dv.Dispose();
		}
		//绑定工作类型 
		private void pri_WishJob()
		{
			// Only top-level job types (Parentid 0) fill the type list; their children come later
			// through pri_getwishjob or pri_BindData.
			string strSQL="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			DataView dv=new DataView();
			dv=dsql.ReaderDataView(strSQL);
			ddl_WishJobType.DataSource = dv;
			ddl_WishJobType.DataValueField="Jid";
			ddl_WishJobType.DataTextField="cnJobName";
			ddl_WishJobType.DataBind();
			dv.Dispose();
		}

		//获取应聘类型
		private void pri_getwishjob(string S_Jid)
		{
			// Lookup handler for the job list, reached through wishjobid. It builds the same
			// "id|name" format and row ordering as pri_GetWorkPlace, from the job type table, then
			// ends the response.
			string strSQL,strOption = "";			
			int I_Jid;
			if(int.TryParse(S_Jid,out I_Jid))
			{
				//获取并创建层次关系数据
				strSQL="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+I_Jid+" or Parentid="+I_Jid+" Order By Parentid Asc,Orderid Asc";
				DataSet ds=new DataSet();
				ds=dsql.ReaderDataSet(strSQL);
				if(ds.Tables[0].Rows.Count!=0)
				{
					strOption = strOption + "," + ds.Tables[0].Rows[0][0] + "|" + ds.Tables[0].Rows[0][1];
					for (int i =1;i<ds.Tables[0].Rows.Count ;i++)
					{
						strOption = strOption + "," + ds.Tables[0].Rows[i][0] + "|- " + ds.Tables[0].Rows[i][1];
					}
					strOption = strOption.Substring(1);
				}
			}
			Response.Write(strOption);
			Response.End();
		}
		//获取省份
		private void pri_JobArea()
		{
			// Fills the home province list; its city list is refilled through pri_getplace.
			string strSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView dv=new DataView();
			dv=dsql.ReaderDataView(strSQL);
			ddl_HomePlaceArea.DataSource = dv;
			ddl_HomePlaceArea.DataValueField="Pid";
			ddl_HomePlaceArea.DataTextField="cnPlaceName";
			ddl_HomePlaceArea.DataBind();
			dv.Dispose();
		}
		//获取城市列表
		private void pri_getplace(string S_Pid)
		{
			// Lookup handler for the home city list, reached through homeplaceid; it uses the same
			// format, ordering and empty-body cases as pri_GetWorkPlace.
			string strSQL,strOption = "";			
			int I_Pid;
			if(int.TryParse(S_Pid,out I_Pid))
			{
				//获取并创建层次关系数据
				strSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+I_Pid+" or Parentid="+I_Pid+" Order By Parentid Asc,Orderid Asc";
				DataSet ds=new DataSet();
				ds=dsql.ReaderDataSet(strSQL);
				if(ds.Tables[0].Rows.Count!=0)
				{
					strOption = strOption + "," + ds.Tables[0].Rows[0][0] + "|" + ds.Tables[0].Rows[0][1];
					for (int i =1;i<ds.Tables[0].Rows.Count ;i++)
					{
						strOption = strOption + "," + ds.Tables[0].Rows[i][0] + "|- " + ds.Tables[0].Rows[i][1];
					}
					strOption = strOption.Substring(1);
				}
			}
			Response.Write(strOption);
			Response.End();
		}


		//更新学生信息
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Same Mid parsing and session check as on load; S_Mid is passed to the update, so it
			// must match the Mid used when the record was read.
			string S_Mid="0";
			if(Request.Params["Mid"] != null && publics.IsNumeric(Request.Params["Mid"].ToString()))
				S_Mid=publics.ReplaceString(Request.Params["Mid"].ToString());
			if(Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+S_Mid);

			string strSQL;
			string Camid=Session["Camid"].ToString();
			string Camusername=Session["camUsername"].ToString();
			string S_Realname=publics.ReplaceString(txt_Realname.Text.ToString());
			string S_Sex=publics.ReplaceString(rbn_Sex.SelectedValue.ToString());
			// The lists are joined back into "year-month-day" and "year-month", the shapes
			// pri_BindData splits when loading.
			string S_BirthDate=publics.ReplaceString(ddl_BirthYear.SelectedValue.ToString()+"-"+ddl_BirthMonth.SelectedValue.ToString()+"-"+ddl_BirthDay.SelectedValue.ToString());
			string S_Graduate=publics.ReplaceString(ddl_BYear.SelectedValue.ToString()+"-"+ddl_BMonth.SelectedValue.ToString());
			string S_Degree=publics.ReplaceString(ddl_Degree.SelectedValue.ToString());
			string S_Specialty=publics.ReplaceString(txt_Specialty.Text.ToString());
			string S_Marriage=publics.ReplaceString(ddl_Marriage.SelectedValue.ToString());
			string S_HomeArea=publics.ReplaceString(ddl_HomePlaceArea.SelectedValue.ToString());
			// The city comes from the hidden field rather than the city list, because that list is
			// refilled in the browser and its onchange copies the pick into hid_HomePlaceCity.
			string S_HomeCity=publics.ReplaceString(hid_HomePlaceCity.Value.ToString());
			string S_PhotoUrl=publics.ReplaceString(txt_PhotoUrl.Text.ToString());
			// When UpFileTaken returns true for this photo path, table, column and Camid, the
			// error message is shown and nothing is saved.
			if(publics.UpFileTaken("bst_Campus_Student","PhotoUrl","Camid",S_PhotoUrl,Camid))
			{
				lbl_Error.Text="<br><br>照片文件名无效！";
				return;
			}
			// Stored as "type-job" and "area-city"; an empty hidden field gives a value like
			// "12-", which pri_BindData reads back as the type or area alone.
			string S_WishJob=publics.ReplaceString(ddl_WishJobType.SelectedValue.ToString()+"-"+hid_WishJob.Value.ToString());
			string S_WishWorkPlace=publics.ReplaceString(ddl_WishWorkPlaceArea.SelectedValue.ToString()+"-"+hid_WishWorkPlaceCity.Value.ToString());
			string S_WishPay=publics.ReplaceString(ddl_WishPay.SelectedValue.ToString());
			string S_OnJobDate=publics.ReplaceString(txt_OnJobDate.Text.ToString());
			// The five free-text descriptions go through ReplaceRichString, while every other
			// field goes through ReplaceString.
			string S_GradeDesc=publics.ReplaceRichString(txt_GradeDesc.Text.ToString());
			string S_WorkDesc=publics.ReplaceRichString(txt_WorkDesc.Text.ToString());
			string S_SkillDesc=publics.ReplaceRichString(txt_SkillDesc.Text.ToString());
			string S_CertDesc=publics.ReplaceRichString(txt_CertDesc.Text.ToString());
			string S_Memo=publics.ReplaceRichString(txt_Memo.Text.ToString());
			string S_Phone=publics.ReplaceString(txt_Phone.Text.ToString());
			string S_Email=publics.ReplaceString(txt_Email.Text.ToString());
			string S_Mt=publics.ReplaceString(txt_Mt.Text.ToString());
			string S_Postcode=publics.ReplaceString(txt_Postcode.Text.ToString());
			string S_Address=publics.ReplaceString(txt_Address.Text.ToString());
			//---------------------执行数据保存-----------------------------------//
			strSQL=cs.Campus_Student_Update(S_Mid,Camid,Camusername,S_Realname,S_Sex,S_BirthDate,S_Graduate,S_Degree,S_Specialty,S_Marriage,S_HomeArea,S_HomeCity,S_PhotoUrl,S_WishJob,S_WishWorkPlace,S_WishPay,S_OnJobDate,S_GradeDesc,S_WorkDesc,S_SkillDesc,S_CertDesc,S_Memo,S_Phone,S_Email,S_Mt,S_Postcode,S_Address);
			if(strSQL =="1") 
				Response.Write("<script>alert('操作成功！');location.href='Cam_Student.aspx';</script>");
			else
				lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
		}
	}
}
