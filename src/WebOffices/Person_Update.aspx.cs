/*
 * Lets a logged-in operator edit one person's basic profile, chosen by the numeric Perid request
 * parameter, and save it back through PersonDB. Page_Load first checks the operator's session
 * credentials and permission code. On the first request it fills the dropdowns from lookup tables
 * and then loads the person's stored values into the controls. A request that carries a provinceid
 * or homeplaceid value is instead answered with a plain-text city list, and the response ends
 * there. On submit the form values are cleaned, an ID-card number is checked against the birth
 * date, the record is updated, every résumé of the person is rebuilt, and a script navigates to a
 * return address that LocalUrl keeps within this site.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// 操作员基本信息修改(//WebOffices/Person_Update.aspx)
	/// </summary>
	public class Person_Update : System.Web.UI.Page
	{
		/// <summary>
		/// Controls declared in the page markup; the names match the server control IDs there.
		/// </summary>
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
		/// The city dropdowns have no server-side change handling, so these hidden fields carry the
		/// chosen cities; btn_Submit_Click reads the cities from here, not from the dropdowns.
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
		/// Helper objects created once per page instance; bll supplies IsNumeric, ReplaceString and
		/// IdCode_Validator as used below.
		/// </summary>
		Publics			bll				= new Publics();
		Offices			bll_Offices		= new Offices();
		Database		bll_Database	= new Database();
		PersonDB		bll_PersonDB	= new PersonDB();
		ResumeDB		bll_ResumeDB	= new ResumeDB();

		//省份
		private string ProvinceID
		{
			// ViewState takes priority over the request, which lets a value stored through the
			// setter win on postbacks; with neither present the result is an empty string.
			get
			{ 
				if (ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
					return ViewState["provinceid"].ToString() ;
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="")
					return Request["provinceid"] ; 
				else
					return "";
			}
			set
			{
				// Stored in ViewState so the value is kept across postbacks of this page.
				ViewState["provinceid"] = value ;
			}
		}
		//城市
		private string HomePlaceID
		{
			// Same lookup order as ProvinceID; the value is used as the parent place ID for the
			// home city list.
			get
			{ 
				if (ViewState["homeplaceid"]!=null && ViewState["homeplaceid"].ToString()!="")
					return ViewState["homeplaceid"].ToString() ;
				else if(Request["homeplaceid"]!=null && Request["homeplaceid"].ToString()!="")
					return Request["homeplaceid"] ; 
				else
					return "";
			}
			set
			{
				ViewState["homeplaceid"] = value ;
			}
		}

		/// <summary>
		/// Response.Redirect ends the request, so when the credential check fails none of the
		/// binding or reading below runs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断操作员是否已经成功登录，验证操作员操作权限
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string Super_KeyName		= Session["SuperName"].ToString();
				string Super_KeyCode		= Session["SuperCode"].ToString();
				string Super_SetCode		= Session["SuperSet"].ToString();
				// Security_Manage_Valid must accept the session name and code pair; otherwise the
				// session is discarded and the operator is sent to Login.aspx.
				if(bll_Offices.Security_Manage_Valid(Super_KeyName,Super_KeyCode))
				{
					// The operator's permission string must contain the substring "0300"; without
					// it the request is sent to the error page with Param=9001.
					if(Super_SetCode.IndexOf("0300")<0)
					{
						Response.Redirect("Error.aspx?Param=9001");
					}
				}
				else
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
			//初始化基本信息
			if(!Page.IsPostBack) 
			{
				//绑定出生年月日
				ddl_BirthYear_Bind();
				// All lookup lists are bound before Person_Read, because assigning SelectedValue
				// there needs the matching items to exist already.
				ddl_BirthMonth_Bind();
				ddl_BirthDay_Bind();
				//绑定民族
				ddl_Nation_Bind();
				//绑定地区
				ddl_WorkPlaceArea_Bind();
				// Changing the work province calls the page script XmlPost_WorkPlaceCity, which is
				// defined in the markup and not in this class.
				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				// Copies each city choice into hid_WorkPlaceCity so the choice survives a submit.
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
				//绑定地区
				ddl_HomePlaceArea_Bind();
				ddl_HomePlaceArea.Attributes.Add("onchange","XmlPost_HomePlaceCity(this);");
				ddl_HomePlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_HomePlaceCity.value=this.options[this.selectedIndex].value;");
				//绑定毕业时间
				ddl_BYear_Bind();
				ddl_BMonth_Bind();
				//绑定学历
				ddl_Degree_Bind();
				//绑定联系方式
				ddl_Contact_Bind();
			}

			//默认城市值
			if(ProvinceID!="") 
			    ddl_WorkPlaceCity_Load(ProvinceID) ; 
			else
				ddl_WorkPlaceCity.Items.Add(new ListItem("请选择","1000"));
			
			// On any request with a parameter here, ddl_HomePlaceCity_Load writes the list and
			// ends the response. Otherwise a placeholder item is added on every request, first
			// loads and postbacks alike.
			if(HomePlaceID!="") 
				ddl_HomePlaceCity_Load(HomePlaceID) ; 
			else
				ddl_HomePlaceCity.Items.Add(new ListItem("请选择","1000"));

			// Runs after the placeholder city items are added; Person_Read clears the city lists
			// before it refills them from the stored province.
			if(!Page.IsPostBack)
			{
				//读取数据
				Person_Read();
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load to Load before the base OnInit runs.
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

		//绑定出生年月日
		private void ddl_BirthYear_Bind()
		{
			int i;
			// When the current year is Y, the list runs from Y-16 down to Y-100 (85 entries) and
			// preselects Y-24.
			int MinYear	= Convert.ToInt32(DateTime.Now.Year.ToString())-100;
			int MaxYear	= Convert.ToInt32(DateTime.Now.Year.ToString())-16;
			int	CurrYear= Convert.ToInt32(DateTime.Now.Year.ToString())-24;
			for(i=MaxYear;i>=MinYear;i--)
			{
				ddl_BirthYear.Items.Add(new ListItem(i.ToString(),i.ToString())) ;
			}
			ddl_BirthYear.SelectedValue	= CurrYear.ToString(); 
		}

		//绑定出生年月日
		private void ddl_BirthMonth_Bind()
		{
			// Values are unpadded ("1" to "12"); btn_Submit_Click pads them only for the ID-card
			// check.
			for(int i=1;i<=12;i++)
			{
				ddl_BirthMonth.Items.Add(new ListItem(i.ToString(),i.ToString())) ;
			}
		}

		//绑定出生年月日
		private void ddl_BirthDay_Bind()
		{
			// Always 31 days whatever the month, so a date such as the 31st of month 2 can be
			// chosen and submitted.
			for(int i=1;i<=31;i++)
			{
				ddl_BirthDay.Items.Add(new ListItem(i.ToString(),i.ToString())) ;
			}
		}

		//绑定民族
		private void ddl_Nation_Bind()
		{
			// Binds nation names as the text and Mid as the value, in Orderid order.
			string strSelect		= "Select Mid,cnName From [bst_System_Nation] Order By Orderid Asc" ;
			DataView dv_Nation		= new DataView();
			dv_Nation				= bll_Database.ReaderDataView(strSelect);
			ddl_Nation.DataSource	= dv_Nation;
			ddl_Nation.DataTextField= "cnName";
			ddl_Nation.DataValueField = "Mid";
			ddl_Nation.DataBind();
			dv_Nation.Dispose();
		}

		//绑定毕业时间
		private void ddl_BYear_Bind()
		{
			int i;
			// When the current year is Y, the list runs from Y+5 down to Y-70 (76 entries) and
			// preselects Y.
			int MinYear	= Convert.ToInt32(DateTime.Now.Year.ToString())-70;
			int MaxYear	= Convert.ToInt32(DateTime.Now.Year.ToString())+5;
			int	CurrYear= Convert.ToInt32(DateTime.Now.Year.ToString());
			for(i=MaxYear;i>=MinYear;i--)
			{
				ddl_BYear.Items.Add(new ListItem(i.ToString(),i.ToString())) ;
			}
			ddl_BYear.SelectedValue	= CurrYear.ToString(); 
		}

		//绑定毕业时间
		private void ddl_BMonth_Bind()
		{
			for(int i=1;i<=12;i++)
			{
				ddl_BMonth.Items.Add(new ListItem(i.ToString(),i.ToString())) ;
			}
			// Preselects month "7" until Person_Read overrides it with a stored graduation date.
			ddl_BMonth.SelectedValue	= "7";
		}


		//绑定学历
		private void ddl_Degree_Bind()
		{
			string strSelect		= "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc" ;
			DataView dv_Degree		= new DataView();
			dv_Degree				= bll_Database.ReaderDataView(strSelect);
			ddl_Degree.DataSource	= dv_Degree;
			ddl_Degree.DataTextField= "cnName";
			ddl_Degree.DataValueField	= "Mid";
			ddl_Degree.DataBind();
			// Preselects the item with value "60"; that Mid must be among the bound rows for the
			// assignment to succeed.
			ddl_Degree.SelectedValue= "60";
			dv_Degree.Dispose();
		}

		//绑定联系方式
		private void ddl_Contact_Bind()
		{
			//绑定联系方式1
			string strSelect		= "Select Mid,cnName From [bst_System_Contactway] Where Mid<=4 Order By Orderid Asc" ;
			// The first contact list holds only rows with Mid<=4. The second and third hold every
			// row and preselect "2" and "3".
			DataView dv_Contact		= new DataView();
			dv_Contact				= bll_Database.ReaderDataView(strSelect);
			ddl_Contact1.DataSource	= dv_Contact;
			ddl_Contact1.DataTextField= "cnName";
			ddl_Contact1.DataValueField = "Mid";
			ddl_Contact1.DataBind();
			dv_Contact.Dispose();
			//绑定联系方式2
			strSelect				= "Select Mid,cnName From [bst_System_Contactway] Order By Orderid Asc" ;
			dv_Contact				= new DataView();
			dv_Contact				= bll_Database.ReaderDataView(strSelect);
			ddl_Contact2.DataSource	= dv_Contact;
			ddl_Contact2.DataTextField= "cnName";
			ddl_Contact2.DataValueField = "Mid";
			ddl_Contact2.DataBind();
			ddl_Contact2.SelectedValue	= "2";
			dv_Contact.Dispose();
			//绑定联系方式3
			strSelect				= "Select Mid,cnName From [bst_System_Contactway] Order By Orderid Asc" ;
			dv_Contact				= new DataView();
			dv_Contact				= bll_Database.ReaderDataView(strSelect);
			ddl_Contact3.DataSource	= dv_Contact;
			ddl_Contact3.DataTextField= "cnName";
			ddl_Contact3.DataValueField = "Mid";
			ddl_Contact3.DataBind();
			ddl_Contact3.SelectedValue	= "3";
			dv_Contact.Dispose();
		}

		//绑定地区
		private void ddl_WorkPlaceArea_Bind()
		{
			// Top-level places (Parentid=0), with Pid as the value that the city queries take as
			// their parent ID.
			string strSelect			= "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc" ;
			DataView dv_Area			= new DataView();
			dv_Area						= bll_Database.ReaderDataView(strSelect);
			ddl_WorkPlaceArea.DataSource= dv_Area;
			ddl_WorkPlaceArea.DataValueField	= "Pid";
			ddl_WorkPlaceArea.DataTextField	= "cnPlaceName";
			ddl_WorkPlaceArea.DataBind();
			dv_Area.Dispose();
		}

		/// <summary>
		/// Writes the place and its children as plain text and ends the response. If ParentID is
		/// not an integer or no rows match, the body is empty. Rows are sorted by Parentid, so a
		/// top-level place (Parentid 0) comes before its children. For example, rows (5,A), (12,B)
		/// and (13,C) give "5|A,12|- B,13|- C".
		/// </summary>
		private void ddl_WorkPlaceCity_Load(string ParentID)
		{
			string strSQL = "";
			int intParentID;
			if(int.TryParse(ParentID, out intParentID))
			{
				string strSelect			= "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+intParentID+" or Parentid="+intParentID+" Order By Parentid Asc,Orderid Asc" ;
				DataSet ds	= new DataSet();
				ds			= bll_Database.ReaderDataSet(strSelect);
				if(ds.Tables[0].Rows.Count!=0)
				{
					// Each entry gets a leading comma, and Substring(1) removes the first one;
					// only the first row lacks the "- " prefix.
					strSQL += ","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString() ;
					for(int i=1;i<ds.Tables[0].Rows.Count;i++)
					{
						strSQL += ","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString() ;
					}
					strSQL = strSQL.Substring(1);
				}
			}
			Response.Write(strSQL);
			// Ending here keeps the rest of Page_Load from running and the page markup from being
			// written after the list.
			Response.End();
		}

		//绑定地区
		private void ddl_HomePlaceArea_Bind()
		{
			string strSelect			= "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc" ;
			DataView dv_Area			= new DataView();
			dv_Area						= bll_Database.ReaderDataView(strSelect);
			ddl_HomePlaceArea.DataSource= dv_Area;
			ddl_HomePlaceArea.DataValueField	= "Pid";
			ddl_HomePlaceArea.DataTextField	= "cnPlaceName";
			ddl_HomePlaceArea.DataBind();
			dv_Area.Dispose();
		}

		/// <summary>
		/// Same text format and early end as ddl_WorkPlaceCity_Load, for the home city list.
		/// </summary>
		private void ddl_HomePlaceCity_Load(string ParentID)
		{
			string strSQL = "";
			int intParentID;
			if(int.TryParse(ParentID, out intParentID))
			{
				string strSelect			= "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+intParentID+" or Parentid="+intParentID+" Order By Parentid Asc,Orderid Asc" ;
				DataSet ds	= new DataSet();
				ds			= bll_Database.ReaderDataSet(strSelect);

				if(ds.Tables[0].Rows.Count!=0)
				{
					strSQL += ","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString() ;
					for(int i=1;i<ds.Tables[0].Rows.Count;i++)
					{
						strSQL += ","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString() ;
					}
					strSQL = strSQL.Substring(1);
				}
			}
			Response.Write(strSQL);
			Response.End();
		}

		//读取数据
		private void Person_Read()
		{
			// Perid stays "0" unless the request value is numeric.
			string	strSQL;
			string	Perid			= "0";
			if(Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))	
				Perid	= bll.ReplaceString(Request.Params["Perid"].ToString());
			
			PersonDB	bll_PersonDB = new PersonDB();
			SqlDataReader dr	= bll_PersonDB.Person_Basic_Read(Perid);
			// At most one row is read; if there is none, every control keeps its bound default.
			if(dr.Read())
			{
				txt_Realname.Text	= dr["Realname"].ToString();
				//性别
				string strSex		= dr["Sex"].ToString();
				// DBNull.Value.ToString() is an empty string, so this test and the similar ones
				// below skip both NULL and empty columns.
				if(strSex!=System.DBNull.Value.ToString()) 
					rbn_Sex.SelectedValue		= strSex;
				//婚否
				string strMarriage		= dr["Marriage"].ToString();
				if(strMarriage!=System.DBNull.Value.ToString()) 
					ddl_Marriage.SelectedValue	= strMarriage;
				//出生年月日
				string strBirthDate		= dr["BirthDate"].ToString();
				if(strBirthDate!=System.DBNull.Value.ToString())
				{
					// The stored year must fall inside the bound range of Y-100 to Y-16 for these
					// assignments to succeed.
					ddl_BirthYear.SelectedValue	= Convert.ToDateTime(strBirthDate).Year.ToString();
					ddl_BirthMonth.SelectedValue= Convert.ToDateTime(strBirthDate).Month.ToString();
					ddl_BirthDay.SelectedValue	= Convert.ToDateTime(strBirthDate).Day.ToString();
				}
				//身高
				txt_Stature.Text	= dr["Stature"].ToString();
				//国籍
				txt_Country.Text	= dr["Country"].ToString();
				//民族
				string strNation	= dr["Nation"].ToString();
				if(strNation!=System.DBNull.Value.ToString()) 
					ddl_Nation.SelectedValue		= strNation;
				//现住省份、城市
				string strWorkPlaceArea	= dr["WorkPlaceArea"].ToString();
				string	strWorkPlaceCity= dr["WorkPlaceCity"].ToString();
				string strHomePlaceArea	= dr["HomePlaceArea"].ToString();
				string	strHomePlaceCity= dr["HomePlaceCity"].ToString();
				//现住省份、城市
				if(strWorkPlaceArea!=System.DBNull.Value.ToString())
				{
					// Rebuilds the city list on the server with the same rows as the text version,
					// but sorted by Pid; the row equal to the province gets no "- " prefix.
					ddl_WorkPlaceArea.SelectedValue	= strWorkPlaceArea;
					ddl_WorkPlaceCity.Items.Clear();
					strSQL			= "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+strWorkPlaceArea+" or Parentid="+strWorkPlaceArea+" Order By Pid Asc,Orderid Asc" ;
					SqlDataReader dr2	= bll_Database.ReaderRows(strSQL);
					while(dr2.Read())
					{
						if(strWorkPlaceArea==dr2["Pid"].ToString())
							ddl_WorkPlaceCity.Items.Add(new ListItem(dr2["cnPlaceName"].ToString(),dr2["Pid"].ToString())) ;
						else
							ddl_WorkPlaceCity.Items.Add(new ListItem("- "+dr2["cnPlaceName"].ToString(),dr2["Pid"].ToString())) ;
					}
					dr2.Close();
					// The city is selected only if it exists among the rebuilt items. It is also
					// mirrored into the hidden field, so saving without touching the dropdown
					// keeps the stored city.
					if(strWorkPlaceCity!=System.DBNull.Value.ToString())
					{
						for(int a=0;a<ddl_WorkPlaceCity.Items.Count;a++) 
						{  
							if(ddl_WorkPlaceCity.Items[a].Value.ToString() == strWorkPlaceCity)
							{
								ddl_WorkPlaceCity.SelectedValue	= strWorkPlaceCity;
								hid_WorkPlaceCity.Value			= strWorkPlaceCity;
							}
						} 
					}
				}
				//家乡省份、城市
				if(strHomePlaceArea!=System.DBNull.Value.ToString())
				{
					// Same rebuild and selection as for the work place, applied to the home
					// province and city.
					ddl_HomePlaceArea.SelectedValue	= strHomePlaceArea;
					ddl_HomePlaceCity.Items.Clear();
					strSQL			= "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+strHomePlaceArea+" or Parentid="+strHomePlaceArea+" Order By Pid Asc,Orderid Asc" ;
					SqlDataReader dr3	= bll_Database.ReaderRows(strSQL);
					while(dr3.Read())
					{
						if(strHomePlaceArea==dr3["Pid"].ToString())
							ddl_HomePlaceCity.Items.Add(new ListItem(dr3["cnPlaceName"].ToString(),dr3["Pid"].ToString())) ;
						else
							ddl_HomePlaceCity.Items.Add(new ListItem("- "+dr3["cnPlaceName"].ToString(),dr3["Pid"].ToString())) ;
					}
					dr3.Close();
					if(strHomePlaceCity!=System.DBNull.Value.ToString())
					{
						for(int a=0;a<ddl_HomePlaceCity.Items.Count;a++) 
						{  
							if(ddl_HomePlaceCity.Items[a].Value.ToString() == strHomePlaceCity)
							{
								ddl_HomePlaceCity.SelectedValue	= strHomePlaceCity;
								hid_HomePlaceCity.Value			= strHomePlaceCity;
							}
						} 
					}
				}
				//证件类型
				string	strIdType	= dr["IdType"].ToString();
				if(strIdType!=System.DBNull.Value.ToString()) 
					ddl_IdType.SelectedValue	= strIdType;
				//证件号码
				txt_IdCode.Text		= dr["IdCode"].ToString();
				//政治面貌
				string	strPolity	= dr["Polity"].ToString();
				if(strPolity!=System.DBNull.Value.ToString()) 
					ddl_Polity.SelectedValue	= strPolity;
				//最高学历
				string	strDegree	= dr["Degree"].ToString();
				if(strDegree!=System.DBNull.Value.ToString()) 
					ddl_Degree.SelectedValue	= strDegree;
				//毕业时间
				string	strGraduate	= dr["Graduate"].ToString();
				if(strGraduate!=System.DBNull.Value.ToString()) 
				{
					// Graduate is stored as "year-month", in the format btn_Submit_Click builds;
					// for example "Y-7" selects year Y and month 7.
					string [] arrGraduate	= strGraduate.Split('-');
					ddl_BYear.SelectedValue	= arrGraduate[0].ToString();
					ddl_BMonth.SelectedValue= arrGraduate[1].ToString();
				}
				//电子邮件
				lbl_Email.Text	= dr["Email"].ToString();
				//联系方式
				string	strContact1		= dr["Contact1"].ToString();
				string	strContact2		= dr["Contact2"].ToString();
				string	strContact3		= dr["Contact3"].ToString();
				if(strContact1!=System.DBNull.Value.ToString()) 
				{
					ddl_Contact1.SelectedValue	= strContact1;
				}
				if(strContact2!=System.DBNull.Value.ToString()) 
				{
					ddl_Contact2.SelectedValue	= strContact2;
				}
				if(strContact3!=System.DBNull.Value.ToString()) 
				{
					ddl_Contact3.SelectedValue	= strContact3;
				}

				txt_Contactway1.Text		= dr["Contactway1"].ToString();
				txt_Contactway2.Text		= dr["Contactway2"].ToString();
				txt_Contactway3.Text		= dr["Contactway3"].ToString();
				//邮政编码
				txt_PostCode.Text	= dr["PostCode"].ToString().Trim();
				//通讯地址
				txt_Address.Text	= dr["Address"].ToString();
				//个人网页
				txt_HomePage.Text	= dr["HomePage"].ToString();
			}
			// Closes the reader from Person_Basic_Read.
			dr.Close();
		}

		//更新数据
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Perid is taken the same way as in Person_Read, with "0" when the parameter is
			// missing or not numeric.
			string Perid	= "0";
			if(Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))	
				Perid	= bll.ReplaceString(Request.Params["Perid"].ToString());

			// The return address defaults to this page. PrevUrl is used only when LocalUrl accepts
			// it.
			string Url		= Request.CurrentExecutionFilePath.ToString();
			if(Request.Params["PrevUrl"]!=null)		Url		= LocalUrl(Request.Params["PrevUrl"].ToString(), Url);
			/* 获取数据*/
			string Realname		= bll.ReplaceString(txt_Realname.Text.ToString());//真实名称
			string Sex			= bll.ReplaceString(rbn_Sex.SelectedValue.ToString());//性别
			string Marriage		= bll.ReplaceString(ddl_Marriage.SelectedValue.ToString());//婚否
			// Builds the birth date as unpadded "year-month-day", for example "Y-3-9".
			string BirthDate	= bll.ReplaceString(ddl_BirthYear.SelectedValue.ToString()+"-"+ddl_BirthMonth.SelectedValue.ToString()+"-"+ddl_BirthDay.SelectedValue.ToString());
			string Stature		= bll.ReplaceString(txt_Stature.Text.ToString());//身高
			string Nation		= bll.ReplaceString(ddl_Nation.SelectedValue.ToString());//民族
			string Polity		= bll.ReplaceString(ddl_Polity.SelectedValue.ToString());//政治面貌
			string WorkPlaceArea= bll.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString());//现住省份
			// Cities come from the hidden fields that the client-side onchange handlers fill.
			string WorkPlaceCity= bll.ReplaceString(hid_WorkPlaceCity.Value.ToString());//现住城市
			string HomePlaceArea= bll.ReplaceString(ddl_HomePlaceArea.SelectedValue.ToString());//家乡省份
			string HomePlaceCity= bll.ReplaceString(hid_HomePlaceCity.Value.ToString());//家乡城市
			string Degree		= bll.ReplaceString(ddl_Degree.SelectedValue.ToString());//最高学历
			// Stored as "year-month", which Person_Read splits on '-'.
			string Graduate		= bll.ReplaceString(ddl_BYear.SelectedValue.ToString()+"-"+ddl_BMonth.SelectedValue.ToString());
			string IdType		= bll.ReplaceString(ddl_IdType.SelectedValue.ToString());//证件类型
			string IdCode		= bll.ReplaceString(txt_IdCode.Text.ToString());//证件号码
			string Country		= bll.ReplaceString(txt_Country.Text.ToString());//国籍
			string Contact1		= bll.ReplaceString(ddl_Contact1.SelectedValue.ToString());
			string Contact2		= bll.ReplaceString(ddl_Contact2.SelectedValue.ToString());
			string Contact3		= bll.ReplaceString(ddl_Contact3.SelectedValue.ToString());
			string Contactway1	= bll.ReplaceString(txt_Contactway1.Text.ToString());//联系方式1
			string Contactway2	= bll.ReplaceString(txt_Contactway2.Text.ToString());//联系方式2
			string Contactway3	= bll.ReplaceString(txt_Contactway3.Text.ToString());//联系方式3
			string PostCode		= bll.ReplaceString(txt_PostCode.Text.ToString());//邮政编码
			string Address		= bll.ReplaceString(txt_Address.Text.ToString());//通讯地址
			string HomePage		= bll.ReplaceString(txt_HomePage.Text.ToString());//个人网页

			// Only ID type "1" is checked. Month and day are padded to two digits, so month 3 and
			// day 9 give Year+"0309". An empty IdCode skips the check.
			if(IdType=="1")
			{
				string Year		= ddl_BirthYear.SelectedValue.ToString();
				string Month	= ddl_BirthMonth.SelectedValue.ToString();
				string Day		= ddl_BirthDay.SelectedValue.ToString();
				if(Month.Length.ToString()=="1"){ Month = "0" + Month; }
				if(Day.Length.ToString() =="1"){ Day = "0" + Day; }
				if(IdCode!="" && !bll.IdCode_Validator(IdCode,Year+Month+Day,1))
				{ 
					// Shows the message and returns without saving anything.
					lbl_IdCode.Text		= "<br>您填写的身份证号码不正确！";
					return;
				}
			}

			// A return value of "1" counts as success; any other value shows the general error
			// message.
			string reStr	= bll_PersonDB.Person_Basic_Update(Perid,Realname,Sex,Marriage,BirthDate,Stature,Nation,Polity,WorkPlaceArea,WorkPlaceCity,HomePlaceArea,HomePlaceCity,Degree,Graduate,IdType,IdCode,Country,Contact1,Contact2,Contact3,Contactway1,Contactway2,Contactway3,PostCode,Address,HomePage);
			if(reStr=="1") {
				//重建个人简历
				SqlDataReader dr	= bll_Database.ReaderRows("Select Resid From [bst_Person_Resume] Where Perid="+Perid);
				while (dr.Read())
				{
                    string remsg = bll_ResumeDB.Build_HtmlResume(Perid, dr["Resid"].ToString(), "0");
				}
				dr.Close();
				// Url is encoded with JavaScriptStringEncode because it is placed inside a
				// single-quoted script string.
				Response.Write("<script>alert('操作成功！');location.href='"+HttpUtility.JavaScriptStringEncode(Url)+"';</script>");
			}
			else
			{
				lbl_Error.Text		= "<br><br>操作失败，请检测您填写的数据是否符合标准！";
			}
		}

		//返回地址限于本站
		private string LocalUrl(string url, string fallback)
		{
			// Returns the original url when it is accepted; any control character makes it fall
			// back.
			string s = url.Trim();
			foreach(char c in s)
			{
				if(char.IsControl(c)) return fallback;
			}
			Uri uri;
			if(Uri.TryCreate(s, UriKind.RelativeOrAbsolute, out uri))
			{
				// A relative path is accepted unless it starts with "//", "/\" or "\", forms that
				// browsers may treat as a reference to another host. A value starting with a
				// single slash is accepted.
				if(!uri.IsAbsoluteUri)
				{
					if(!s.StartsWith("//") && !s.StartsWith("/\\") && !s.StartsWith("\\")) return url;
				}
				else if((uri.Scheme==Uri.UriSchemeHttp || uri.Scheme==Uri.UriSchemeHttps) && string.Equals(uri.Authority, Request.Url.Authority, StringComparison.OrdinalIgnoreCase))
				{
					return url;
				}
			}
			// Anything that fails to parse, or fails the checks above, returns the fallback.
			return fallback;
		}
	}
}
