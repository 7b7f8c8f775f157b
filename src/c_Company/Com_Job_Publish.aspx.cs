/*
 * Lets a logged-in company publish a job posting. On first load it checks the session and the
 * remaining JobNum count, loads site settings and fills every dropdown and list, then prefills
 * contact details. When ViewState or the request supplies a jobtypeid or workplaceid, the same
 * page answers a lookup instead: it writes the child categories as plain text and ends the
 * response. Picking a template copies a saved job into the form. Submitting passes every field to
 * Company_Job_Add; on success it decrements JobNum, may store the contact details, builds the
 * static detail page and sends the browser to Com_Job_Manage.aspx.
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

namespace DranoVio.c_Company
{
	public class Com_Job_Publish : System.Web.UI.Page
	{

		/// <summary>
		/// A new helper instance of each kind is created per page request. bll_d runs the raw SQL
		/// strings built below, bll_c wraps the company job, template and account calls, and bll_s
		/// turns category ids into names. Every text value passes through bll_p's ReplaceString or
		/// ReplaceRichString before it is stored.
		/// </summary>
		private Publics bll_p=new Publics();
		private Database bll_d=new Database();
		private Systems bll_s=new Systems();
		private CompanyDB bll_c=new CompanyDB();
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
		protected System.Web.UI.WebControls.CheckBox chk_AllUpdate;
		protected System.Web.UI.WebControls.DropDownList ddl_ResumeLang;
		protected System.Web.UI.WebControls.DropDownList ddl_LanguageLevel;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTemplate;
		protected System.Web.UI.WebControls.CheckBox chk_BestFlag;
		/// <summary>
		/// pub_Subid is set from Session on every request. The other two are filled only on first
		/// load by fill_WebParameter, so they stay null on postbacks.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;
		/// <summary>
		/// A non-empty ViewState value wins, then the request's jobtypeid, which the Request
		/// indexer looks up across query string, form, cookies and server variables. An empty
		/// string means no job-type lookup was asked for, and Page_Load tests for exactly that.
		/// </summary>
		private string pro_jobtypeid
		{ 
			get 
			{ 
				if(this.ViewState["jobtypeid"]!=null && this.ViewState["jobtypeid"].ToString()!="")
				{
					return this.ViewState["jobtypeid"].ToString(); 
				}
				else
				{
					if(Request["jobtypeid"]!=null && Request["jobtypeid"].ToString()!="")
					{
						return Request["jobtypeid"]; 
					}
					else
					{
						return ""; 
					}					
				}
			} 
			set { this.ViewState["jobtypeid"]=value; }
		}
		/// <summary>
		/// Same lookup order as pro_jobtypeid, using the workplaceid key, and it drives the place
		/// lookup in Page_Load.
		/// </summary>
		private string pro_workplaceid 
		{ 
			get 		
				{
				if(this.ViewState["workplaceid"]!=null && this.ViewState["workplaceid"].ToString()!="")
				{
					return this.ViewState["workplaceid"].ToString(); 
				}
				else
				{
					if(Request["workplaceid"]!=null && Request["workplaceid"].ToString()!="")
					{
						return Request["workplaceid"]; 
					}
					else
					{
						return ""; 
					}					
				}
			} 
			set { this.ViewState["workplaceid"]=value; }
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect with one argument ends the response, so nothing below runs for a
			// request without Subid.
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();
			}

			// The first-load block must run before the lookup checks so the identity and
			// site-state redirects still apply to lookup requests.
			if(!this.Page.IsPostBack)
			{
				valid_Identity();
				fill_WebParameter();
				Select_JobTemplateType();
				Select_JobType();
				ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeBox(this);");
				Select_Place();
				ddl_WorkPlace.Attributes.Add("onchange","XmlPost_WorkPlaceBox(this);");
			}

			// These checks run on every request. A lookup request on first load therefore still
			// does all the queries of the block above before ForReadJobTypeBox writes its list and
			// calls Response.End. If both ids are present, only the job-type list is returned.
			if(pro_jobtypeid!=""){ ForReadJobTypeBox(pro_jobtypeid); }
			if(pro_workplaceid!=""){ ForReadPlaceBox(pro_workplaceid); }

			// Reached only when no lookup ended the response, so degree, age, language and the
			// contact prefill are filled just for real page views.
			if(!this.Page.IsPostBack)
			{				
				Select_Degree();//学历
				Select_Age();//年龄
				Select_PostLanguage();//语种
				For_ReadData();//预设读取
			}
		}


		#region 代码块
		/// <summary>
		/// Redirects to Login with the current path unless all four session keys exist. It then
		/// reads the company's JobNum and sends the user to the error page when JobNum is zero or
		/// less or comTerm is "0". Convert.ToInt32 throws if JobNum is not numeric.
		/// </summary>
		private void valid_Identity()
		{
			//验证身份
			if(Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
			Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
	
			string comid=Session["Comid"].ToString();
			string setting=Session["comSetting"].ToString();
			string Term=Session["comTerm"].ToString();

			string jobnum="0";
			//读取[含有效期限的点数]
			string jssql="Select JobNum From [bst_Company_Account] Where Comid="+comid.ToString();
			// The returned reader is read from directly without Read(), so ReaderRow is used as
			// already positioned on the single row. A null reader skips the JobNum check.
			SqlDataReader jsdr=bll_d.ReaderRow(jssql);
			if(jsdr!=null)
			{
				jobnum=jsdr["JobNum"].ToString();
				if(Convert.ToInt32(jobnum)<=0 || Term=="0") Response.Redirect("../c_Public/Error.aspx?Param=2923&PrevUrl=../c_Company/UserCenter.aspx");
				jsdr.Close();
			}
			// The top-listing checkbox stays enabled only when comSetting contains "21" and
			// comTerm is not "0". For example, "5,21" with term "1" keeps it enabled.
			// btn_Submit_Click repeats the same test, so disabling it here is not the only guard.
			if(setting.IndexOf("21")<0 || Term=="0") chk_BestFlag.Enabled=false;
		}
		/// <summary>
		/// The local bll_s hides the field of the same name. When WebState reads "False", the
		/// stored CloseInfo text is written and Response.End stops the page before any form is
		/// built.
		/// </summary>
		private void fill_WebParameter()
		{
			DranoVio.Components.Systems bll_s=new DranoVio.Components.Systems();
			SqlDataReader dr;
			dr=bll_s.System_Parameter_Title(pub_Subid); 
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
		/// InitializeComponent attaches Page_Load before base.OnInit raises Init.
		/// JobTemplate_Changed and btn_Submit_Click are not attached in this class.
		/// </summary>
		protected override void OnInit(EventArgs e)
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

		#region 模板
		/// <summary>
		/// Appends one item per saved template, with TemplateName as text and Tmpid as value, to
		/// whatever items ddl_JobTemplate already has. JobTemplate_Changed reads that value back.
		/// </summary>
		private void Select_JobTemplateType()
		{
			//验证身份
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			string comid=Session["Comid"].ToString();
			string username=Session["comUsername"].ToString();
	
			SqlDataReader dr;			
			dr=bll_c.Company_JobTemplate_ListReader(comid,username); 
			while(dr.Read())
			{	
				this.ddl_JobTemplate.Items.Add(new ListItem(dr["TemplateName"].ToString(),dr["Tmpid"].ToString()));
			}
			dr.Close();		
		}
		/// <summary>
		/// Copies a saved template into the form. Convert.ToInt32 throws if the selected value is
		/// not numeric. Throughout, each string is compared with DBNull.Value.ToString(), which is
		/// String.Empty, so a field is applied only when its column is neither null nor empty.
		/// </summary>
		protected void JobTemplate_Changed(object sender, EventArgs e)
		{
			//验证身份
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			string comid=Session["Comid"].ToString();
			string username=Session["comUsername"].ToString();

			string tmpid;
			string department;
			string jobtype;
			string jobtypehidvalue;
			string monthpay;
			string workplace;
			string workplacehidvalue;
			string degree;
			string workyears;
			string sex;
			string minage;
			string maxage;
			string languagesign;
			string languagelevel;
			string resumelang;

			tmpid=bll_p.ReplaceString(ddl_JobTemplate.SelectedValue.ToString());
			SqlDataReader dr=bll_c.Company_JobTemplate_Read(comid,username,Convert.ToInt32(tmpid));			
			if(dr.Read())
			{
				//职位属性
				jobtypehidvalue=dr["JobProperty"].ToString();
				// jobtypehidvalue is reused here for JobProperty before it holds the JobType
				// column further down.
				if(jobtypehidvalue!=System.DBNull.Value.ToString())
				this.rbn_JobProperty.SelectedValue=jobtypehidvalue;

				//部门、职称
				department=dr["Department"].ToString();
				if(department!=System.DBNull.Value.ToString())
				{
					// Walks the items and selects the department only if one carries that value. A
					// department missing from the list leaves the current selection unchanged
					// instead of raising from the SelectedValue setter.
					for(int i=0;i<this.ddl_Department.Items.Count;i++)
					{
						if(this.ddl_Department.Items[i].Value.ToString()==department)
						this.ddl_Department.SelectedValue=department;
					}
				}

				//月工资
				monthpay=dr["MonthPay"].ToString();
				if(monthpay!=System.DBNull.Value.ToString())
					this.ddl_MonthPay.SelectedValue=monthpay;

				//工资面议
				this.chk_Astalk.Checked=false;
				// Astalk "1" maps to checked. Submit writes the same encoding back.
				if(dr["Astalk"].ToString()=="1")
					this.chk_Astalk.Checked=true;

				//职业类别
				jobtypehidvalue=dr["JobType"].ToString();
				this.lib_JobType.Items.Clear();
				if(jobtypehidvalue!=System.DBNull.Value.ToString())
				{
					// JobType is stored as "x-y|" pieces with a trailing '|', so Split leaves an
					// empty last element that Length-1 skips. For example, "1100-1101|1200-1203|"
					// gives three elements and the loop reads two. Each piece must contain a '-'
					// or jobIDArray[1] throws.
					string[] jobtype_array=jobtypehidvalue.Split('|');
					for(int i=0;i<(jobtype_array.Length-1);i++)
					{
						string[] jobIDArray=jobtype_array[i].ToString().Split('-');
						jobtype="";
						// Both id parts and "1" go to System_JobType_Read. An empty name drops the
						// piece from the list, but the raw string still goes to hid_JobType below.
						jobtype=bll_s.System_JobType_Read(jobIDArray[0].ToString(),jobIDArray[1].ToString(),"1");
						if(jobtype!="")
						{
							this.lib_JobType.Items.Add(new ListItem(jobtype,jobtype_array[i].ToString()));	
							this.lib_JobType.Items[this.lib_JobType.Items.Count-1].Selected=true;
						}
					}
					// The hidden field, not the list box, is what btn_Submit_Click sends to
					// Company_Job_Add, so it must hold the full pipe-delimited string.
					this.hid_JobType.Value =jobtypehidvalue;
				}

				//工作地
				workplacehidvalue=dr["WorkPlace"].ToString();
				this.lib_WorkPlace.Items.Clear();
				if(workplacehidvalue!=System.DBNull.Value.ToString())
				{
					// Same "x-y|" parsing as the job-type block, resolved through
					// System_Place_Read into lib_WorkPlace and hid_WorkPlace.
					string[] workplace_array=workplacehidvalue.Split('|');
					for(int i=0;i<(workplace_array.Length-1);i++)
					{
						string[] locationIDArray=workplace_array[i].ToString().Split('-');
						workplace="";
						workplace=bll_s.System_Place_Read(locationIDArray[0].ToString(),locationIDArray[1].ToString(),"1");
						if(workplace!="")
						{
							this.lib_WorkPlace.Items.Add(new ListItem(workplace,workplace_array[i].ToString()));
							this.lib_WorkPlace.Items[this.lib_WorkPlace.Items.Count-1].Selected=true;
						}
					}
					this.hid_WorkPlace.Value =workplacehidvalue;
				}
		
				//学历
				degree=dr["Degree"].ToString();
				if(degree!=System.DBNull.Value.ToString())
					this.ddl_Degree.SelectedValue=degree;

				//经验
				workyears=dr["WorkYears"].ToString();
				if(workyears!=System.DBNull.Value.ToString())
					this.ddl_WorkYears.SelectedValue=workyears;

				//性别
				sex=dr["Sex"].ToString();
				if(sex!=System.DBNull.Value.ToString())
					this.ddl_Sex.SelectedValue=sex;
	
				//年龄
				minage=dr["MinAge"].ToString();
				if(minage!=System.DBNull.Value.ToString())
					this.ddl_MinAge.SelectedValue=minage;
				maxage=dr["MaxAge"].ToString();
				if(maxage!=System.DBNull.Value.ToString())
					this.ddl_MaxAge.SelectedValue=maxage;
		
				//语种
				languagesign=dr["LanguageSign"].ToString();
				if(languagesign!=System.DBNull.Value.ToString())
					this.ddl_LanguageSign.SelectedValue=languagesign;
				languagelevel=dr["LanguageLevel"].ToString();
				if(languagelevel!=System.DBNull.Value.ToString())
					this.ddl_LanguageLevel.SelectedValue=languagelevel;
				resumelang=dr["ResumeLang"].ToString();
				if(resumelang!=System.DBNull.Value.ToString())
					this.ddl_ResumeLang.SelectedValue=resumelang;
		
				//职位名称
				this.txt_JobName.Text=dr["JobName"].ToString();
				//职位编号
				this.txt_JobNo.Text=dr["JobNo"].ToString();
				//有效天数
				this.txt_ValidityDays.Text=dr["ValidityDays"].ToString();
				//招聘人数
				this.txt_Mans.Text=dr["Mans"].ToString();
				//职位描述
				this.txt_JobDesc.Text=dr["JobDesc"].ToString();
				//其他薪酬
				this.txt_OtherPay.Text=dr["OtherPay"].ToString();
		
				//联 系 人
				this.txt_Linkman.Text=dr["Linkman"].ToString();
				//电话号码
				this.txt_Phone.Text=dr["Phone"].ToString();
				//传真号码
				this.txt_Fax.Text=dr["Fax"].ToString();
				//电子邮件
				this.txt_Email.Text=dr["Email"].ToString();
				//邮政编码
				this.txt_PostCode.Text=dr["PostCode"].ToString();
				//通讯地址
				this.txt_Address.Text=dr["Address"].ToString();
				//面试地址
				this.txt_TestAddress.Text=dr["TestAddress"].ToString();
		
				//电话保密
				this.chk_PhoneKeep.Checked=false;
				// The keep flags are inverted: "0" means checked. btn_Submit_Click stores "0" when
				// these boxes are ticked.
				if(dr["PhoneKeep"].ToString()=="0") 
					this.chk_PhoneKeep.Checked=true;
				//邮箱保密
				this.chk_EmailKeep.Checked=false;
				if(dr["EmailKeep"].ToString()=="0") 
					this.chk_EmailKeep.Checked=true;
				//接受E-mail
				this.chk_Accept.Checked=true;
				// AcceptMail and AutoReply default to checked and are cleared only by an explicit
				// "0", so a null or other value leaves them on.
				if(dr["AcceptMail"].ToString()=="0") 
					this.chk_Accept.Checked=false;
				//自动回复
				this.chk_AutoReply.Checked=true;
				if(dr["AutoReply"].ToString()=="0") 
					this.chk_AutoReply.Checked=false;
				//置顶职位
				this.chk_BestFlag.Checked=false;
				if(dr["BestFlag"].ToString()=="1") 
					this.chk_BestFlag.Checked=true;
			
				dr.Close();
			}
		}
		#endregion	

		#region 职位类别

		/// <summary>
		/// Binds top-level job types, those with Parentid 0 and Jid above 1000, into ddl_JobType.
		/// It then takes the first one, which DataBind leaves selected, and lists it and its
		/// children in lib_JobTypeBox.
		/// </summary>
		private void Select_JobType()
		{
			//职位
			String strSql="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			DataView dv=new DataView();
			dv=bll_d.ReaderDataView(strSql);
			ddl_JobType.DataSource =dv;
			ddl_JobType.DataValueField="Jid";
			ddl_JobType.DataTextField="cnJobName";
			ddl_JobType.DataBind();
			dv.Dispose();
		
			SqlDataReader dr;
			string sJobID=ddl_JobType.SelectedValue.ToString();
			// Ordering by Parentid Asc puts the parent row (Parentid 0) ahead of its children,
			// whose Parentid equals sJobID. So the unprefixed item comes first and the children
			// follow with "- ".
			strSql="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+sJobID+" or Parentid="+sJobID+" Order By Parentid Asc,Orderid Asc";
			dr=bll_d.ReaderRows(strSql); 
			while(dr.Read())
			{
				if(sJobID==dr["Jid"].ToString())
				this.lib_JobTypeBox.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));
				else
				this.lib_JobTypeBox.Items.Add(new ListItem("- "+dr["cnJobName"].ToString(),dr["Jid"].ToString()));	
			}
			dr.Close();
		}
		/// <summary>
		/// Answers the client lookup. An unparsable id becomes 0, so the query then matches the
		/// Parentid=0 rows. Rows come out as "id|name" pairs joined by commas, with "- " before
		/// every name after the first.
		/// </summary>
		private void ForReadJobTypeBox(string _sJobID)
		{
			string JobTypeRValue="";

			int iJobID;
			int.TryParse(_sJobID,out iJobID);
			String strSql="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+iJobID+" or Parentid="+iJobID+" Order By Parentid Asc,Orderid Asc";
			DataSet ds=new DataSet();
			ds=bll_d.ReaderDataSet(strSql);
			if(ds.Tables[0].Rows.Count!=0)
			{
				// Every pair is prefixed with a comma and Substring(1) drops the first one. For
				// example, rows (1100,A) and (1101,B) build ",1100|A,1101|- B", which becomes
				// "1100|A,1101|- B". No rows write an empty body.
				JobTypeRValue=JobTypeRValue+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for(int k=1;k<ds.Tables[0].Rows.Count;k++)
				{
					JobTypeRValue=JobTypeRValue+","+ds.Tables[0].Rows[k][0].ToString()+"|- "+ds.Tables[0].Rows[k][1].ToString();	
				}
				JobTypeRValue=JobTypeRValue.Substring(1);
			}
			Response.Write(JobTypeRValue);
			// Response.End stops the page here, so the caller receives only this text, never the
			// form.
			Response.End();
		}
		#endregion	
		
		#region 工作地点
		/// <summary>
		/// Mirrors Select_JobType for places, with Pid above 1000 at the top level.
		/// lib_WorkPlaceBox gets the first place followed by its children.
		/// </summary>
		private void Select_Place()
		{
			//地点
			String strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			DataView dv=new DataView();
			dv=bll_d.ReaderDataView(strSql);
			ddl_WorkPlace.DataSource =dv;
			ddl_WorkPlace.DataValueField="Pid";
			ddl_WorkPlace.DataTextField="cnPlaceName";
			ddl_WorkPlace.DataBind();
			dv.Dispose();

			SqlDataReader dr;
			string sPlaceID=ddl_WorkPlace.SelectedValue.ToString();
			strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+sPlaceID+" or Parentid="+sPlaceID+" Order By Parentid Asc,Orderid Asc";
			dr=bll_d.ReaderRows(strSql); 
			while(dr.Read())
			{
				if(sPlaceID==dr["Pid"].ToString())
				this.lib_WorkPlaceBox.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
				else
				this.lib_WorkPlaceBox.Items.Add(new ListItem("- "+dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));	
			}
			dr.Close();
		}
		/// <summary>
		/// Mirrors ForReadJobTypeBox over bst_System_Place, with the same "id|name" and "- " format
		/// and the same Response.End.
		/// </summary>
		private void ForReadPlaceBox(string _sPlaceID)
		{
			string PlaceRValue="";
			int iPlaceID;
			int.TryParse(_sPlaceID,out iPlaceID);
			String strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+iPlaceID+" or Parentid="+iPlaceID+" Order By Parentid Asc,Orderid Asc";
			DataSet ds=new DataSet();
			ds=bll_d.ReaderDataSet(strSql);
			if(ds.Tables[0].Rows.Count!=0)
			{
				PlaceRValue=PlaceRValue+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for(int k=1;k<ds.Tables[0].Rows.Count;k++)
				{
					PlaceRValue=PlaceRValue+","+ds.Tables[0].Rows[k][0].ToString()+"|- "+ds.Tables[0].Rows[k][1].ToString();	
				}
				PlaceRValue=PlaceRValue.Substring(1);
			}
			Response.Write(PlaceRValue);
			Response.End();
		}
		#endregion

		#region 学历
		/// <summary>
		/// Appends degrees in Orderid order, with Mid as the value that JobTemplate_Changed and
		/// submit use.
		/// </summary>
		private void Select_Degree()
		{
			//学历
			String strSql="Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			SqlDataReader dr;			
			dr=bll_d.ReaderRows(strSql); 
			while(dr.Read())
			{	
				this.ddl_Degree.Items.Add(new ListItem(dr["cnName"].ToString(),dr["Mid"].ToString()));
			}
			dr.Close();		
		}

		#endregion
		
		#region 年龄
		/// <summary>
		/// Both age lists receive the same 43 values, 18 through 60 inclusive, as text and value. A
		/// template age outside that range has no matching item.
		/// </summary>
		private void Select_Age()
		{
			//起始年龄
			for(int AgeCounter=18;AgeCounter<=60;AgeCounter++)
			{
				this.ddl_MinAge.Items.Add(new ListItem(AgeCounter.ToString(),AgeCounter.ToString()));
				this.ddl_MaxAge.Items.Add(new ListItem(AgeCounter.ToString(),AgeCounter.ToString()));
			}
		}
		#endregion

		#region 语种
		/// <summary>
		/// Only ddl_LanguageSign is filled here. The level and resume-language lists keep whatever
		/// items they already have.
		/// </summary>
		private void Select_PostLanguage()
		{
			//企业语种
			String strSql="Select LID,cnName From [bst_System_Language] Order by Orderid Asc";
			SqlDataReader dr;			
			dr=bll_d.ReaderRows(strSql);
			while(dr.Read())
			{	
				this.ddl_LanguageSign.Items.Add(new ListItem(dr["cnName"].ToString(),dr["LID"].ToString()));
			}
			dr.Close();		
		}
		#endregion
		
		#region 预设读取
		/// <summary>
		/// Runs only on first load. Departments must be loaded here before JobTemplate_Changed can
		/// match template department values against them.
		/// </summary>
		private void For_ReadData()
		{
			//验证身份
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			string comid=Session["Comid"].ToString();
			string username=Session["comUsername"].ToString();


			//部门、职称
			SqlDataReader dr;
			dr=bll_c.Company_Department_ListReader(comid,username); 
			while(dr.Read())
			{	
				this.ddl_Department.Items.Add(new ListItem(dr["DeName"].ToString(),dr["Mid"].ToString()));
			}
			dr.Close();

			//读取基本联系信息
			dr=bll_c.Company_Account_ReadBasic(comid,username); 
			if(dr.Read())
			{
				this.txt_Linkman.Text=dr["Linkman"].ToString();
				this.txt_Phone.Text=dr["Phone"].ToString();
				this.txt_Fax.Text=dr["Fax"].ToString();
				this.txt_Email.Text=dr["Email"].ToString();
				this.txt_PostCode.Text=dr["PostCode"].ToString();
				this.txt_Address.Text=dr["Address"].ToString();
			}
			dr.Close();
		}
		#endregion

		#region 递交数据
		/// <summary>
		/// Identity is checked again because a postback skips Page_Load's first-load checks. JobNum
		/// is not read again here.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			//验证身份
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			string comid=Session["Comid"].ToString();
			string username=Session["comUsername"].ToString();

			string jobname=bll_p.ReplaceString(this.txt_JobName.Text.ToString());//职位名称::::::::::
			string jobproperty=bll_p.ReplaceString(this.rbn_JobProperty.SelectedValue.ToString());//职位性质::::::::::
			string jobno=bll_p.ReplaceString(this.txt_JobNo.Text.ToString());//职位编号::::::::::
			string department=bll_p.ReplaceString(this.ddl_Department.SelectedValue.ToString());//所属部门::::::::::
			string mans=bll_p.ReplaceString(this.txt_Mans.Text.ToString());//需求人数::::::::::
			string validitydays=bll_p.ReplaceString(this.txt_ValidityDays.Text.ToString());//有效天数::::::::::
			// Job type and work place come from the hidden fields, which hold the pipe-delimited
			// strings, not from the list boxes.
			string jobtype=bll_p.ReplaceString(this.hid_JobType.Value.ToString());//职位类别::::::::::
			string workplace=bll_p.ReplaceString(this.hid_WorkPlace.Value.ToString());//地区分类::::::::::
			string jobdesc=bll_p.ReplaceRichString(this.txt_JobDesc.Text.ToString());//职位描述::::::::::
			string monthpay=bll_p.ReplaceString(this.ddl_MonthPay.SelectedValue.ToString());//月工资::::::::::
			string astalk="0";if(this.chk_Astalk.Checked){astalk="1";}//工资面议::::::::::
			string otherpay=bll_p.ReplaceString(this.txt_OtherPay.Text.ToString());//其他薪酬::::::::::
			string resumelang=bll_p.ReplaceString(this.ddl_ResumeLang.SelectedValue.ToString());//简历语言::::::::::
			string degree=bll_p.ReplaceString(this.ddl_Degree.SelectedValue.ToString());//学历要求::::::::::
			string workyears=bll_p.ReplaceString(this.ddl_WorkYears.SelectedValue.ToString());//需要经验::::::::::
			string sex=bll_p.ReplaceString(this.ddl_Sex.SelectedValue.ToString());//性别::::::::::
			string minage=bll_p.ReplaceString(this.ddl_MinAge.SelectedValue.ToString());//起始年龄::::::::::
			string maxage=bll_p.ReplaceString(this.ddl_MaxAge.SelectedValue.ToString());//截至年龄::::::::::
			string languagesign=bll_p.ReplaceString(this.ddl_LanguageSign.SelectedValue.ToString());//语种::::::::::
			string languagelevel=bll_p.ReplaceString(this.ddl_LanguageLevel.SelectedValue.ToString());//水平::::::::::
			string linkman=bll_p.ReplaceString(this.txt_Linkman.Text.ToString());//联系人::::::::：
			string phone=bll_p.ReplaceString(this.txt_Phone.Text.ToString());//联系电话::::::::：
			// Checked keep boxes store "0", the same inverted encoding that JobTemplate_Changed
			// reads.
			string phonekeep="1";if(this.chk_PhoneKeep.Checked){phonekeep="0";}//电话保密::::::::：
			string fax=bll_p.ReplaceString(this.txt_Fax.Text.ToString());//传真号码::::::::：
			string email=bll_p.ReplaceString(this.txt_Email.Text.ToString());//电子邮箱::::::::：
			string emailkeep="1";if(this.chk_EmailKeep.Checked){emailkeep="0";}//邮箱保密
			string testaddress=bll_p.ReplaceString(this.txt_TestAddress.Text.ToString());//面试地点::::::::：
			string postcode=bll_p.ReplaceString(this.txt_PostCode.Text.ToString());//邮政编码::::::::：
			string address=bll_p.ReplaceString(this.txt_Address.Text.ToString());//通讯地址::::::::：
			string acceptmail="0";if(this.chk_Accept.Checked){acceptmail="1";}//接受邮件::::::::：
			string autoreply="0";if(this.chk_AutoReply.Checked){autoreply="1";}//自动回复::::::::：
			string astemplate="0";if(this.chk_AllUpdate.Checked){astemplate="1";}//自动模板
			// The checkbox alone is not enough; the session must also show "21" in comSetting and
			// a comTerm other than "0". For example, checked with setting "5,21" and term "1"
			// gives "1", while term "0" gives "0" even if the box was ticked.
			string bestflag="0";if(this.chk_BestFlag.Checked && Session["comSetting"]!=null && Session["comSetting"].ToString().IndexOf("21")>=0 && Session["comTerm"]!=null && Session["comTerm"].ToString()!="0"){bestflag="1";}//置顶职位::::::::：
			string indepayment="1";//独立付费::::::::：
			
			string JobID;
			// The returned JobID is the new job's id, and "0" is treated as failure below.
			JobID=bll_c.Company_Job_Add(
			comid,username,jobname,jobproperty,jobno,department,mans,validitydays,jobtype,workplace,jobdesc,
			monthpay,astalk,otherpay,resumelang,degree,workyears,sex,minage,
			maxage,languagesign,languagelevel,linkman,phone,
			phonekeep,fax,email,emailkeep,testaddress,postcode,address,acceptmail,autoreply,indepayment,bestflag);

			if(JobID=="0")
			{
				this.lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您提交的数据是否符合标准";
			}
			else
			{
				string sJobResumeSql;
				// The JobNum>0 condition keeps the counter from going below zero, and apostrophes
				// in the username are doubled inside the quoted literal. The job has already been
				// added before this runs.
				sJobResumeSql="Update [bst_Company_Account] Set JobNum=JobNum-1 Where Comid="+comid.ToString()+" And Username='"+username.ToString().Replace("'","''")+"' And JobNum>0";
				// When chk_AllUpdate is ticked, the submitted contact fields are also written back
				// through Company_Job_UpdateContact.
				bll_d.UpdateData(sJobResumeSql);

				//自动模板
				if(astemplate=="1")bll_c.Company_Job_UpdateContact(comid,username,linkman,phone,phonekeep,fax,email,emailkeep,testaddress,postcode,address,acceptmail,autoreply);

				//生成静态
				string sFileRPath=bll_c.Build_HtmlJobDetail(comid,JobID,pub_Subid);

				//返回提示
				Response.Write("<script>alert('职位发布成功！');location.href='Com_Job_Manage.aspx';</script>");
			}
		}
		#endregion
	}
}
