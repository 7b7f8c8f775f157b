/*
 * Loads and saves the basic personal details shown on a resume page: name, sex, birth date,
 * places, degree, ID and contact data. Page_Load checks the session, fills every drop-down on the
 * first load, then pre-selects them from the stored person record through Read_Person_Basic. A
 * request carrying provinceid or homeplaceid is answered differently: only a plain-text list of
 * the places under that area is written, and the response ends. The submit handler gathers the
 * form values and checks the ID code when the ID type is "1". It then saves through PersonDB,
 * marks the resume's basic section done, recomputes its level and rebuilds its HTML copy.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
namespace DranoVio.c_Resume
{
	/// <summary>
	/// Code-behind for the resume basic-info form; the protected control fields are bound by name
	/// to the controls declared in the page markup.
	/// </summary>
	public class Res_Resume_Basic : System.Web.UI.Page
	{
		/// <summary>
		/// pub_Subid is copied from Session["Subid"] on every request that gets past the session
		/// check; pub_WebName is set from the site parameters only on the first load.
		/// </summary>
		public string pub_WebName, pub_Subid;
		protected TextBox txt_Realname;
		protected Button btn_Submit;
		protected DropDownList ddl_Marriage;
		protected DropDownList ddl_BirthYear;
		protected DropDownList ddl_BirthMonth;
		protected DropDownList ddl_BirthDay;
		protected DropDownList ddl_Nation;
		protected TextBox txt_Stature;
		protected TextBox txt_Country;
		protected DropDownList ddl_BYear;
		protected DropDownList ddl_BMonth;
		protected DropDownList ddl_Degree;
		protected DropDownList ddl_Contact1;
		protected DropDownList ddl_Contact2;
		protected DropDownList ddl_Contact3;
		protected DropDownList ddl_IdType;
		protected DropDownList ddl_WorkPlaceArea;
		protected DropDownList ddl_HomePlaceArea;
		protected DropDownList ddl_WorkPlaceCity;
		protected DropDownList ddl_HomePlaceCity;
		protected TextBox txt_IdCode;
		protected DropDownList ddl_Polity;
		protected TextBox txt_Contactway1;
		protected TextBox txt_Contactway2;
		protected TextBox txt_Contactway3;
		protected TextBox txt_PostCode;
		protected TextBox txt_Address;
		protected TextBox txt_HomePage;
		protected Label lbl_WebPhone;
		protected Label lbl_Email;
		protected Label lbl_IdCode;
		protected Label lbl_Error;
		/// <summary>
		/// The submit handler reads the chosen cities from these hidden inputs instead of from the
		/// city drop-downs; the onchange scripts set in Page_Load copy each selection into them.
		/// </summary>
		protected HtmlInputHidden hid_WorkPlaceCity;
		protected HtmlInputHidden hid_HomePlaceCity;
		protected RequiredFieldValidator rfv_Realname;
		protected RadioButtonList rbn_Sex;
		protected RequiredFieldValidator rfv_Sex;
		protected RangeValidator rav_WorkPlaceArea;
		protected RangeValidator rav_HomePlaceArea;
		protected RequiredFieldValidator rfv_Contactway1;
		protected RegularExpressionValidator rev_Stature;
		protected RegularExpressionValidator rev_PostCode;
		protected RangeValidator rav_WorkPlaceCity;
		protected RangeValidator rav_HomePlaceCity;
		protected RegularExpressionValidator rev_Contactway1;

		/// <summary>
		/// Order matters here: lists must be filled before Read_Person_Basic sets their
		/// SelectedValue, and the place-list branch can end the response before anything else is
		/// rendered.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a site id in the session nothing else runs and the visitor is sent to the
			// site index.
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid=Session["Subid"].ToString();
				// Drop-down contents and client scripts are set only on the first GET; on postback
				// they come back from view state.
				if(!Page.IsPostBack)
				{
					Build_Resume();
					Read_Web_Public();
					Read_System_BirthYear();
					Read_System_BirthMonth();
					Read_System_BirthDay();
					Read_System_Nation();
					Read_System_Place_Province1();
					// Changing the area calls a client-side script; changing the city copies the
					// chosen option's value into hid_WorkPlaceCity, so the server can read it on
					// submit.
					ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
					ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
					Read_System_Place_Province2();
					ddl_HomePlaceArea.Attributes.Add("onchange","XmlPost_HomePlaceCity(this);");
					ddl_HomePlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_HomePlaceCity.value=this.options[this.selectedIndex].value;");
					Read_System_Year();
					Read_System_Month();
					Read_System_Degree();
					Read_System_Contactway1();
					Read_System_Contactway2();
					Read_System_Contactway3();
				}
				//如果本站省份不为空,则输出城市列表
				if(Province!="")
				{
					// When provinceid is present, this writes the city list as text and ends the
					// response. A request of that kind never reaches the lines below.
					Read_System_Place_City1(Province);
				}
				else
				{
					// Without a province the city list holds only a "请选择" prompt with value
					// "1000"; Read_Person_Basic clears it and refills the list when a work area is
					// stored.
					ddl_WorkPlaceCity.Items.Add(new ListItem("请选择","1000"));
				}
				if(Homeplace!="")
				{
					Read_System_Place_City2(Homeplace);
				}
				else
				{
					ddl_HomePlaceCity.Items.Add(new ListItem("请选择","1000"));
				}
				// Runs last on the first load, because it selects values in lists that the steps
				// above have filled and it replaces the placeholder city items.
				if(!Page.IsPostBack) Read_Person_Basic();
			}
		}
		//调用本站省份
		private string Province
		{
			set{ViewState["provinceid"]=value;}
			// View state is checked first, then the request's provinceid parameter; an empty
			// string means no province, which Page_Load uses to choose between the city text list
			// and the placeholder.
			get
			{
				if(ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
					return ViewState["provinceid"].ToString();
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="")
					return Request["provinceid"];
				else
					return "";
			}
		}
        //调用当前省份
		private string Homeplace
		{
			// Same lookup as Province, but for homeplaceid, driving the home-place city list.
			set{ViewState["homeplaceid"]=value;}
			get
			{
				if(ViewState["homeplaceid"]!=null && ViewState["homeplaceid"].ToString()!="")
					return ViewState["homeplaceid"].ToString();
				else if(Request["homeplaceid"]!=null && Request["homeplaceid"].ToString()!="")
					return Request["homeplaceid"];
				else
					return "";
			}
		}
		//页面基本方法
		private DranoVio.Components.Publics bpublic=new DranoVio.Components.Publics();
		/// <summary>
		/// Helper instances created once per page object: string cleaning and ID checks, SQL
		/// access, and HTML resume building.
		/// </summary>
		private DranoVio.Components.Database bdatabase=new DranoVio.Components.Database();
		private DranoVio.Components.ResumeDB bresume=new DranoVio.Components.ResumeDB();
		//读取当前简历ID中的Resid
		private void Build_Resume()
		{
			// Despite its name, this only checks the login; the Resid value is cleaned and used
			// solely to build the return address for the login page.
			string bstrResid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				bstrResid=bpublic.ReplaceString(Request.Params["Resid"].ToString());
			// A missing person id or user name sends the user to the person login with a Prevurl
			// pointing back to this page and resume.
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+bstrResid.ToString());
		}
        //读取公司网站名称
		private void Read_Web_Public()
		{
			Systems bs=new Systems();
			// Reads the site's parameters for pub_Subid; a null reader leaves pub_WebName unset.
			SqlDataReader br=bs.System_Parameter_Title(pub_Subid);
			if(br!=null)
			{
				// When the site state is "False", the closing message is written and the response
				// ends, so the form is never shown.
				if(br["WebState"].ToString()=="False")
				{
					Response.Write(br["CloseInfo"].ToString());
					br.Close();
					Response.End();
				}
				pub_WebName=br["WebName"].ToString();
				br.Close();
			}
		}
		#region 初始化验证
		/// <summary>
		/// Hooks Page_Load to the Load event before the base Page initialisation runs.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{
			this.Load+=new System.EventHandler(this.Page_Load);
		}
        //读取当前生日年份
		private void Read_System_BirthYear()
		{
			// The birth-year list runs from the current year minus 16 down to the current year
			// minus 100, newest first. The year 24 years back is preselected; for a current year Y
			// that gives Y-16 … Y-100 with Y-24 chosen.
			int bintBirthYear1=Convert.ToInt32(DateTime.Now.Year.ToString())-100;
			int bintBirthYear2=Convert.ToInt32(DateTime.Now.Year.ToString())-16;
			int bintBirthYear4=Convert.ToInt32(DateTime.Now.Year.ToString())-24;
			for(int i=bintBirthYear2;i>=bintBirthYear1;i--)
				ddl_BirthYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			ddl_BirthYear.SelectedValue=bintBirthYear4.ToString();
		}
        //读取当前生日月份
		private void Read_System_BirthMonth()
		{
			for(int i=1;i<=12;i++)
				ddl_BirthMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
		}
        //读取当前生日天数
		private void Read_System_BirthDay()
		{
			for(int i=1;i<=31;i++)
				ddl_BirthDay.Items.Add(new ListItem(i.ToString(),i.ToString()));
		}
        //读取现有户籍类型
		private void Read_System_Nation()
		{
			// Nation choices come from a lookup table in its Orderid order, shown by cnName and
			// valued by Mid; Read_Person_Basic later matches stored values against Mid.
			string bstrNation="Select Mid,cnName From [bst_System_Nation] Order By Orderid Asc";
			DataView bDataView=new DataView();
			bDataView=bdatabase.ReaderDataView(bstrNation);
			ddl_Nation.DataSource=bDataView;
			ddl_Nation.DataTextField="cnName";
			ddl_Nation.DataValueField="Mid";
			ddl_Nation.DataBind();
			bDataView.Dispose();
		}
        //读取当前毕业年份
		private void Read_System_Year()
		{
			// Graduation years run from five years ahead down to seventy years back, with the
			// current year preselected; for year Y that is Y+5 … Y-70, Y chosen.
			int bintYear1=Convert.ToInt32(DateTime.Now.Year.ToString())-70;
			int bintYear2=Convert.ToInt32(DateTime.Now.Year.ToString())+5;
			int bintYear3=Convert.ToInt32(DateTime.Now.Year.ToString());
			for(int i=bintYear2;i>=bintYear1;i--)
				ddl_BYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			ddl_BYear.SelectedValue=bintYear3.ToString();
		}
        //读取当前毕业月份
		private void Read_System_Month()
		{
			for(int i=1;i<=12;i++)
				ddl_BMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			// Month 7 is the default graduation month until a stored value replaces it.
			ddl_BMonth.SelectedValue="7";
		}
        //读取当前最高学历
		private void Read_System_Degree()
		{
			string bstrDegree="Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			DataView bDataView=new DataView();
			bDataView=bdatabase.ReaderDataView(bstrDegree);
			ddl_Degree.DataSource=bDataView;
			ddl_Degree.DataTextField="cnName";
			ddl_Degree.DataValueField="Mid";
			ddl_Degree.DataBind();
			// Degree "60" is preselected; a stored degree overrides it in Read_Person_Basic.
			ddl_Degree.SelectedValue="60";
			bDataView.Dispose();
		}
        //读取当前常用联系方式类型
		private void Read_System_Contactway1()
		{
			// The main contact type is limited to rows with Mid up to 4, while the two other
			// contact lists show every type.
			string bstrContact="Select Mid,cnName From [bst_System_Contactway] Where Mid<=4 Order By Orderid Asc";
			DataView bDataView=new DataView();
			bDataView=bdatabase.ReaderDataView(bstrContact);
			ddl_Contact1.DataSource=bDataView;
			ddl_Contact1.DataTextField="cnName";
			ddl_Contact1.DataValueField="Mid";
			ddl_Contact1.DataBind();
			bDataView.Dispose();
		}
        //读取当前备用联系方式类型
		private void Read_System_Contactway2()
		{
			string bstrContact="Select Mid,cnName From [bst_System_Contactway] Order By Orderid Asc";
			DataView bDataView=new DataView();
			bDataView=bdatabase.ReaderDataView(bstrContact);
			ddl_Contact2.DataSource=bDataView;
			ddl_Contact2.DataTextField="cnName";
			ddl_Contact2.DataValueField="Mid";
			ddl_Contact2.DataBind();
			// The second contact type defaults to "2" and the third to "3" below; stored values
			// override both.
			ddl_Contact2.SelectedValue="2";
			bDataView.Dispose();
		}
        //读取当前私人联系方式类型
		private void Read_System_Contactway3()
		{
			string bstrContact="Select Mid,cnName From [bst_System_Contactway] Order By Orderid Asc";
			DataView bDataView=new DataView();
			bDataView=bdatabase.ReaderDataView(bstrContact);
			ddl_Contact3.DataSource=bDataView;
			ddl_Contact3.DataTextField="cnName";
			ddl_Contact3.DataValueField="Mid";
			ddl_Contact3.DataBind();
			ddl_Contact3.SelectedValue="3";
			bDataView.Dispose();
		}
        //当前目前工作所在地
		private void Read_System_Place_Province1()
		{
			// Top-level places (Parentid=0) fill the work-area list with Pid as the value; the
			// same query feeds the home-area list in Read_System_Place_Province2.
			string bstrPlace="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView bDataView=new DataView();
			bDataView=bdatabase.ReaderDataView(bstrPlace);
			ddl_WorkPlaceArea.DataSource=bDataView;
			ddl_WorkPlaceArea.DataValueField="Pid";
			ddl_WorkPlaceArea.DataTextField="cnPlaceName";
			ddl_WorkPlaceArea.DataBind();
			bDataView.Dispose();
		}
        //当前优先工作地点
		private void Read_System_Place_City1(string bintProvince)
		{
			// Builds the text reply for one area. The output is "id|name" pairs joined by commas;
			// the first row is written as is and every later row gets a "- " prefix on its name.
			string bstrArea="";
			int bintProvinceId;
			// A non-numeric id leaves bintProvinceId at 0, so the query matches Pid=0 or all
			// top-level places.
			int.TryParse(bintProvince,out bintProvinceId);
			// The area's own row and its children are both selected; ordering by Parentid puts a
			// top-level area (Parentid 0) before its children.
			string bstrPlace="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+bintProvinceId.ToString()+" or Parentid="+bintProvinceId.ToString()+" Order By Parentid Asc,Orderid Asc";
			DataSet bDataSet=new DataSet();
			bDataSet=bdatabase.ReaderDataSet(bstrPlace);
			if(bDataSet.Tables[0].Rows.Count!=0)
			{
				bstrArea=bstrArea+","+bDataSet.Tables[0].Rows[0][0].ToString()+"|"+bDataSet.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<bDataSet.Tables[0].Rows.Count;i++)
				{
					bstrArea=bstrArea+","+bDataSet.Tables[0].Rows[i][0].ToString()+"|- "+bDataSet.Tables[0].Rows[i][1].ToString();
				}
				// Each pair is added with a leading comma, so one character is cut off the front.
				// Rows (5,"A"), (51,"B"), (52,"C") give ",5|A,51|- B,52|- C", which becomes
				// "5|A,51|- B,52|- C".
				bstrArea=bstrArea.Substring(1);
			}
			// With no matching rows an empty body is written. Either way the response ends here,
			// so no page markup follows the list.
			Response.Write(bstrArea);
			Response.End();
		}
        //当前目前居住地
		private void Read_System_Place_Province2()
		{
			string bstrPlace="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView bDataView=new DataView();
			bDataView=bdatabase.ReaderDataView(bstrPlace);
			ddl_HomePlaceArea.DataSource=bDataView;
			ddl_HomePlaceArea.DataValueField="Pid";
			ddl_HomePlaceArea.DataTextField="cnPlaceName";
			ddl_HomePlaceArea.DataBind();
			bDataView.Dispose();
		}
        //当前目前居住地
		private void Read_System_Place_City2(string bintProvince)
		{
			// Same text reply as Read_System_Place_City1, used for the homeplaceid parameter.
			string bstrArea="";
			int bintProvinceId;
			int.TryParse(bintProvince,out bintProvinceId);
			string bstrPlace="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+bintProvinceId.ToString()+" or Parentid="+bintProvinceId.ToString()+" Order By Parentid Asc,Orderid Asc";
			DataSet bDataSet=new DataSet();
			bDataSet=bdatabase.ReaderDataSet(bstrPlace);
			if(bDataSet.Tables[0].Rows.Count!=0)
			{
				bstrArea=bstrArea+","+bDataSet.Tables[0].Rows[0][0].ToString()+"|"+bDataSet.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<bDataSet.Tables[0].Rows.Count;i++)
				{
					bstrArea=bstrArea+","+bDataSet.Tables[0].Rows[i][0].ToString()+"|- "+bDataSet.Tables[0].Rows[i][1].ToString();
				}
				bstrArea=bstrArea.Substring(1);
			}
			Response.Write(bstrArea);
			Response.End();
		}
		#endregion
		//读取个人简历信息
		private void Read_Person_Basic()
		{
			string bstrWhere;
			string bstrResid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				int bintResid;
				// A Resid that does not parse becomes "0" rather than being passed through as
				// text.
				int.TryParse(Request.Params["Resid"].ToString().Trim(),out bintResid);
				bstrResid=bintResid.ToString();
			}
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+bstrResid.ToString());
			string bstrJobid=Session["Perid"].ToString();
			// The resume must belong to the logged-in person: a row with both this Perid and Resid
			// must exist, otherwise the user is sent to the error page with Param=1001.
			bstrWhere="Select Resid From [bst_Person_Resume] Where Perid="+bstrJobid.ToString()+" And Resid="+bstrResid.ToString();
			if(!bdatabase.ReaderFlag(bstrWhere))
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
				Response.End();
			}
			PersonDB bp=new PersonDB();
			// Basic data is read by person id only, so every resume of the same person shows the
			// same basic fields.
			SqlDataReader br=bp.Person_Basic_Read(bstrJobid);
			if(br.Read())
			{
				txt_Realname.Text=br["Realname"].ToString();
				string bstrSex=br["Sex"].ToString();
				// DBNull.Value.ToString() is the empty string, so these checks skip both NULL and
				// empty columns and keep the defaults set while filling the lists.
				if(bstrSex!=System.DBNull.Value.ToString()) rbn_Sex.SelectedValue=bstrSex;
				string bstrMarriage=br["Marriage"].ToString();
				if(bstrMarriage!=System.DBNull.Value.ToString()) ddl_Marriage.SelectedValue=bstrMarriage;
				string bstrBirthDate=br["BirthDate"].ToString();
				if(bstrBirthDate!=System.DBNull.Value.ToString())
				{
					// The stored birth date is split into year, month and day to match the values
					// of the three birth drop-downs.
					ddl_BirthYear.SelectedValue=Convert.ToDateTime(bstrBirthDate).Year.ToString();
					ddl_BirthMonth.SelectedValue=Convert.ToDateTime(bstrBirthDate).Month.ToString();
					ddl_BirthDay.SelectedValue=Convert.ToDateTime(bstrBirthDate).Day.ToString();
				}
				txt_Stature.Text=br["Stature"].ToString();
				txt_Country.Text=br["Country"].ToString();
				string bstrNation=br["Nation"].ToString();
				if(bstrNation!=System.DBNull.Value.ToString()) ddl_Nation.SelectedValue=bstrNation;
				string bstrWorkPlaceArea=br["WorkPlaceArea"].ToString();
				string bstrWorkPlaceCity=br["WorkPlaceCity"].ToString();
				string bstrHomePlaceArea=br["HomePlaceArea"].ToString();
				string bstrHomePlaceCity=br["HomePlaceCity"].ToString();
				if(bstrWorkPlaceArea!=System.DBNull.Value.ToString())
				{
					ddl_WorkPlaceArea.SelectedValue=bstrWorkPlaceArea;
					// The placeholder city items are replaced by the stored area and its
					// sub-places, read directly from the database.
					ddl_WorkPlaceCity.Items.Clear();
					string bstrWorkPlace="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+bstrWorkPlaceArea+" or Parentid="+bstrWorkPlaceArea+" Order By Pid Asc,Orderid Asc";
					SqlDataReader brWorkPlace=bdatabase.ReaderRows(bstrWorkPlace);
					while(brWorkPlace.Read())
					{
						// The area's own row is listed plainly and its children get a "- " prefix,
						// matching the text format the city reply produces.
						if(bstrWorkPlaceArea==brWorkPlace["Pid"].ToString())
							ddl_WorkPlaceCity.Items.Add(new ListItem(brWorkPlace["cnPlaceName"].ToString(),brWorkPlace["Pid"].ToString()));
						else
							ddl_WorkPlaceCity.Items.Add(new ListItem("- "+brWorkPlace["cnPlaceName"].ToString(),brWorkPlace["Pid"].ToString()));
					}
					brWorkPlace.Close();
					if(bstrWorkPlaceCity!=System.DBNull.Value.ToString())
					{
						// Setting SelectedValue to a value not in the list raises an exception, so
						// the stored city is selected only after it is found. The hidden field is
						// filled too, so a submit without any change keeps the city.
						for(int i=0;i<ddl_WorkPlaceCity.Items.Count;i++)
						{
							if(ddl_WorkPlaceCity.Items[i].Value.ToString()==bstrWorkPlaceCity)
							{
								ddl_WorkPlaceCity.SelectedValue=bstrWorkPlaceCity;
								hid_WorkPlaceCity.Value=bstrWorkPlaceCity;
							}
						}
					}
				}
				if(bstrHomePlaceArea!=System.DBNull.Value.ToString())
				{
					ddl_HomePlaceArea.SelectedValue=bstrHomePlaceArea;
					ddl_HomePlaceCity.Items.Clear();
					string bstrHomePlace="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+bstrHomePlaceArea+" or Parentid="+bstrHomePlaceArea+" Order By Pid Asc,Orderid Asc";
					SqlDataReader brHomePlace=bdatabase.ReaderRows(bstrHomePlace);
					while(brHomePlace.Read())
					{
						if(bstrHomePlaceArea==brHomePlace["Pid"].ToString())
							ddl_HomePlaceCity.Items.Add(new ListItem(brHomePlace["cnPlaceName"].ToString(),brHomePlace["Pid"].ToString()));
						else
							ddl_HomePlaceCity.Items.Add(new ListItem("- "+brHomePlace["cnPlaceName"].ToString(),brHomePlace["Pid"].ToString()));
					}
					brHomePlace.Close();
					if(bstrHomePlaceCity!=System.DBNull.Value.ToString())
					{
						for(int i=0;i<ddl_HomePlaceCity.Items.Count;i++)
						{
							if(ddl_HomePlaceCity.Items[i].Value.ToString()==bstrHomePlaceCity)
							{
								ddl_HomePlaceCity.SelectedValue=bstrHomePlaceCity;
								hid_HomePlaceCity.Value=bstrHomePlaceCity;
							}
						}
					}
				}
				string bstrIdType=br["IdType"].ToString();
				if(bstrIdType!=System.DBNull.Value.ToString()) ddl_IdType.SelectedValue=bstrIdType;
				txt_IdCode.Text=br["IdCode"].ToString();
				string bstrPolity=br["Polity"].ToString();
				if(bstrPolity!=System.DBNull.Value.ToString()) ddl_Polity.SelectedValue=bstrPolity;
				string bstrDegree=br["Degree"].ToString();
				if(bstrDegree!=System.DBNull.Value.ToString()) ddl_Degree.SelectedValue=bstrDegree;
				string bstrGraduate=br["Graduate"].ToString();
				if(bstrGraduate!=System.DBNull.Value.ToString())
				{
					// Graduate is stored as year and month joined by '-', as the submit handler
					// writes it; part 0 selects the year and part 1 the month.
					string[] bstrDateTemp=bstrGraduate.Split('-');
					ddl_BYear.SelectedValue=bstrDateTemp[0].ToString();
					ddl_BMonth.SelectedValue=bstrDateTemp[1].ToString();
				}
				lbl_Email.Text=br["Email"].ToString();
				string bstrContact1=br["Contact1"].ToString();
				string bstrContact2=br["Contact2"].ToString();
				string bstrContact3=br["Contact3"].ToString();
				if(bstrContact1!=System.DBNull.Value.ToString()) ddl_Contact1.SelectedValue=bstrContact1;
				if(bstrContact2!=System.DBNull.Value.ToString()) ddl_Contact2.SelectedValue=bstrContact2;
				if(bstrContact3!=System.DBNull.Value.ToString()) ddl_Contact3.SelectedValue=bstrContact3;
				txt_Contactway1.Text=br["Contactway1"].ToString();
				txt_Contactway2.Text=br["Contactway2"].ToString();
				txt_Contactway3.Text=br["Contactway3"].ToString();
				// The post code is trimmed, unlike the other text fields.
				txt_PostCode.Text=br["PostCode"].ToString().Trim();
				txt_Address.Text=br["Address"].ToString();
				txt_HomePage.Text=br["HomePage"].ToString();
			}
			br.Close();
		}
        //提交数据更新个人简历信息
		protected void btn_Submit_Click(object sender,EventArgs e)
		{
			// Resid is parsed again here because each postback handles its own request parameters.
			string bstrSubid=pub_Subid;
			string bstrResid="0";
			PersonDB bp=new PersonDB();
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				int bintResid;
				int.TryParse(Request.Params["Resid"].ToString().Trim(),out bintResid);
				bstrResid=bintResid.ToString();
			}
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+bstrResid.ToString());
			string bstrJobid=Session["Perid"].ToString();
			string bstrRealname=bpublic.ReplaceString(txt_Realname.Text.ToString());
			string bstrSex=bpublic.ReplaceString(rbn_Sex.SelectedValue.ToString());
			string bstrMarriage=bpublic.ReplaceString(ddl_Marriage.SelectedValue.ToString());
			string bstrBirthDate=bpublic.ReplaceString(ddl_BirthYear.SelectedValue.ToString()+"-"+ddl_BirthMonth.SelectedValue.ToString()+"-"+ddl_BirthDay.SelectedValue.ToString());
			string bstrStature=bpublic.ReplaceString(txt_Stature.Text.ToString());
			string bstrNation=bpublic.ReplaceString(ddl_Nation.SelectedValue.ToString());
			string bstrPolity=bpublic.ReplaceString(ddl_Polity.SelectedValue.ToString());
			string bstrWorkPlaceArea=bpublic.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString());
			// Cities come from the hidden inputs, which carry the value last chosen on the client
			// or preloaded by Read_Person_Basic.
			string bstrWorkPlaceCity=bpublic.ReplaceString(hid_WorkPlaceCity.Value.ToString());
			string bstrHomePlaceArea=bpublic.ReplaceString(ddl_HomePlaceArea.SelectedValue.ToString());
			string bstrHomePlaceCity=bpublic.ReplaceString(hid_HomePlaceCity.Value.ToString());
            string bstrDegree = bpublic.ReplaceString(ddl_Degree.SelectedValue.ToString());
			string bstrGraduate=bpublic.ReplaceString(ddl_BYear.SelectedValue.ToString()+"-"+ddl_BMonth.SelectedValue.ToString());
			string bstrIdType=bpublic.ReplaceString(ddl_IdType.SelectedValue.ToString());
			string bstrIdCode=bpublic.ReplaceString(txt_IdCode.Text.ToString());
			string bstrCountry=bpublic.ReplaceString(txt_Country.Text.ToString());
			string bstrContact1=bpublic.ReplaceString(ddl_Contact1.SelectedValue.ToString());
			string bstrContact2=bpublic.ReplaceString(ddl_Contact2.SelectedValue.ToString());
			string bstrContact3=bpublic.ReplaceString(ddl_Contact3.SelectedValue.ToString());
			string bstrContactway1=bpublic.ReplaceString(txt_Contactway1.Text.ToString());
			string bstrContactway2=bpublic.ReplaceString(txt_Contactway2.Text.ToString());
			string bstrContactway3=bpublic.ReplaceString(txt_Contactway3.Text.ToString());
			string bstrPostCode=bpublic.ReplaceString(txt_PostCode.Text.ToString());
			string bstrAddress=bpublic.ReplaceString(txt_Address.Text.ToString());
			string bstrHomePage=bpublic.ReplaceString(txt_HomePage.Text.ToString());
			// For ID type "1" the ID code is checked against the chosen birth date before anything
			// is saved; an empty code skips the check.
			if(bstrIdType=="1")
			{
				string bstrBirthDate_Year=ddl_BirthYear.SelectedValue.ToString();
				string bstrBirthDate_Month=ddl_BirthMonth.SelectedValue.ToString();
				string bstrBirthDate_Day=ddl_BirthDay.SelectedValue.ToString();
				// Month and day are padded to two digits, so month "7" and day "3" become "07" and
				// "03", giving an eight-character yearMonthDay string.
				if(bstrBirthDate_Month.Length.ToString()=="1")
				{
					bstrBirthDate_Month="0"+bstrBirthDate_Month;
				}
				if(bstrBirthDate_Day.Length.ToString()=="1")
				{
					bstrBirthDate_Day="0"+bstrBirthDate_Day;
				}
				// A failed check shows a message next to the ID field and returns, so nothing is
				// written.
				if(bstrIdCode!="" && !bpublic.IdCode_Validator(bstrIdCode,bstrBirthDate_Year+bstrBirthDate_Month+bstrBirthDate_Day,1))
				{
					lbl_IdCode.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> 您填写的身份证号码不正确！";
					return;
				}
			}
			// The updated fields are tied to the person id, not to the resume id.
			string bReturn=bp.Person_Basic_Update(bstrJobid,bstrRealname,bstrSex,bstrMarriage,bstrBirthDate,bstrStature,bstrNation,bstrPolity,bstrWorkPlaceArea,bstrWorkPlaceCity,bstrHomePlaceArea,bstrHomePlaceCity,bstrDegree,bstrGraduate,bstrIdType,bstrIdCode,bstrCountry,bstrContact1,bstrContact2,bstrContact3,bstrContactway1,bstrContactway2,bstrContactway3,bstrPostCode,bstrAddress,bstrHomePage);
			// Only a return of "1" counts as success; any other value shows the general error
			// message.
			if(bReturn=="1")
			{
				string bstrWhere="Update [bst_Person_Resume] Set StateBasic=1,CnResume=1,UpdateDate=Getdate() Where Perid="+bstrJobid.ToString()+" And Resid="+bstrResid.ToString();
				bdatabase.UpdateData(bstrWhere);
				// This runs after StateBasic has been set to 1, so the new ResumeLevel, the sum of
				// the five section flags, counts the basic section.
				bstrWhere="Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid="+bstrJobid.ToString()+" And Resid="+bstrResid.ToString();
				bdatabase.UpdateData(bstrWhere);
				bstrWhere="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+bstrJobid.ToString();
				bdatabase.UpdateData(bstrWhere);
				// Regenerates the stored HTML copy of the resume after the database changes above.
				string bHTMLPath=bresume.Build_HtmlResume(bstrJobid,bstrResid,bstrSubid);
				// Shows a confirmation and reloads this page for the same resume, which runs the
				// first-load path again with fresh data.
				Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"?Resid="+bstrResid.ToString()+"';</script>");
			}
			else
			{
				// Shown when the person update reports anything other than "1".
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 操作失败，请检测您填写的数据是否符合标准！";
				return;
			}
		}
	}
}
