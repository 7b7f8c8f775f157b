/*
 * Lets a signed-in office user edit one person's basic profile and then rebuilds that person's
 * HTML resumes. Each request first checks the session Subid and SuperName against Offices and
 * sends the user to Login.aspx if either is missing or invalid. On first load the page fills its
 * dropdowns from fixed number ranges and lookup tables, then Resume_Data loads the person named by
 * the Perid parameter and selects the stored values, so binding must come first. A request that
 * carries provinceid or homeplaceid gets back only a plain-text list of that place and its child
 * places, and the response ends there. On submit, btn_Submit_Click collects the form, checks
 * type-1 ID numbers against the birth date, and saves through PersonDB; the city choices are read
 * from hidden fields rather than from the city lists.
 */
namespace DranoVio.c_WOffices
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using DranoVio.Components;

	/// <summary>
	///		Person_Update 的摘要说明。
	/// </summary>
	public class Person_Update : System.Web.UI.Page
	{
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
		/// Session Subid copied on every load; btn_Submit_Click passes it to ResumeDB when it
		/// rebuilds resumes.
		/// </summary>
		public string pub_Subid ;
		/// <summary>
		/// Helper objects created once per page instance: Publics for input cleaning and checks,
		/// Offices for the permission check, and Database, PersonDB and ResumeDB for data access.
		/// </summary>
		private Publics Publics = new Publics();
		private Offices Offices = new Offices();
		private Database DataBase = new Database();
		private PersonDB PersonDB = new PersonDB();
		private ResumeDB ResumeDB = new ResumeDB();
		
		
		/// <summary>
		/// Work-place province id: a non-empty ViewState value wins over a non-empty request
		/// parameter, and the result is "" when neither is set. A non-empty result makes Page_Load
		/// answer with the city list and end the response.
		/// </summary>
		private string ProvinceId
		{
			get
			{
				if( ViewState["provinceid"] != null &&  ViewState["provinceid"].ToString() != "" )
				{
					return ViewState["provinceid"].ToString();
				}
				else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
				{
					return Request["provinceid"];
				}
				return "";
			}
			set
			{
				ViewState["provinceid"] = value ;
			}
		}
		/// <summary>
		/// Home-place province id, resolved the same way as ProvinceId: ViewState first, then the
		/// homeplaceid request parameter, else "".
		/// </summary>
		private string HomePlaceId
		{
			get
			{
				if( ViewState["homeplaceid"] != null && ViewState["homeplaceid"].ToString() != "" )
				{
					return ViewState["homeplaceid"].ToString();
				}
				else if (Request["homeplaceid"] != null && Request["homeplaceid"].ToString() != "")
				{
					return Request["homeplaceid"];
				}
				return "";
			}
			set
			{
				ViewState["homeplaceid"] = value ;
			}
		}
		

#region Web 窗体设计器生成的代码
		/// <summary>
		/// Wires Page_Load before base.OnInit runs, so the handler is attached before the Load
		/// event can fire.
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

		/// <summary>
		/// Order matters here: the permission check runs first, then the dropdowns are bound on
		/// first load, then any city-list request is answered, and only then does Resume_Data
		/// select the stored values in lists that already hold items.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查是否有权限
			if(Session["Subid"] == null) Response.Redirect("Login.aspx");
			// Response.Redirect ends the request by default, so this line is only reached when
			// Session["Subid"] is present.
			pub_Subid =  Session["Subid"].ToString();

                   Read_Check_Power();
                   // The lists keep their items in ViewState across postbacks, so they are bound
                   // only on the first load.
                   if(!this.Page.IsPostBack)
                   {
                      Bind_BirthYear();
                      Bind_BirthMonth();
                      Bind_BirthDay();
                      Nation();
                      Area1();
                      // The area lists call client-side scripts on change. The city lists copy
                      // their selected value into hidden fields, which are what the save handler
                      // reads for the city values.
                      ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
                      ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
                      Area2();
                      ddl_HomePlaceArea.Attributes.Add("onchange","XmlPost_HomePlaceCity(this);");
                      ddl_HomePlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_HomePlaceCity.value=this.options[this.selectedIndex].value;");
                      Bind_GraduateYear();
                      Bind_GraduateMonth();
                      Degree();
                      Contact();
                      Contact2();
                      Contact3();
                   }

                   //工作地点城市列表
                   if ( ProvinceId != "" )
                       GetCity_WorkPlace(ProvinceId);
                   else
                       ddl_WorkPlaceCity.Items.Add(new ListItem("请选择","1000"));

                   //户口所在地城市列表
                   if ( HomePlaceId != "" )
                       GetCity_HomePlace(HomePlaceId);
                   else
                       ddl_HomePlaceCity.Items.Add(new ListItem("请选择","1000"));
				
                 //绑定资料

                 if(!this.Page.IsPostBack)
					Resume_Data();
		 }

	#region 检查是否有权限
		/// <summary>
		/// Requires both session keys and a passing Offices.System_Subweb_Valid(name, subid). Every
		/// other case redirects to Login.aspx, which ends the request.
		/// </summary>
		private void Read_Check_Power()
		{
			if(Session["SuperName"] != null && Session["Subid"] != null)
			{
				string myName = Session["SuperName"].ToString();
				string mySubid = Session["Subid"].ToString();
				if(!Offices.System_Subweb_Valid(myName,mySubid))
				{
					Response.Redirect("Login.aspx");
				}
			}
			else 
			{
				Response.Redirect("Login.aspx");				
			}
		}
	#endregion

	#region 初始化

		/// <summary>
		/// Birth years run from 16 to 100 years before the current year, newest first. With the
		/// current year N, the items go from N-16 down to N-100, which is 85 entries, and N-24 is
		/// preselected.
		/// </summary>
		private void Bind_BirthYear()
		{
			int miny = System.Convert.ToInt32(System.DateTime.Now.Year.ToString())-100;
			int maxy = System.Convert.ToInt32(System.DateTime.Now.Year.ToString())-16;
			int nowy = System.Convert.ToInt32(System.DateTime.Now.Year.ToString())-24;
			for(int my=maxy;my>=miny;my--)
			{
				ddl_BirthYear.Items.Add(new ListItem(my.ToString(),my.ToString()));
			}
			ddl_BirthYear.SelectedValue=nowy.ToString();
		}
		private void Bind_BirthMonth()
		{
			for(int mm=1;mm<=12;mm++)
			{
				ddl_BirthMonth.Items.Add(new ListItem(mm.ToString(),mm.ToString()));
			}		   
		}
		/// <summary>
		/// Always offers days 1 to 31 whatever month is chosen; the ID check in btn_Submit_Click
		/// reads these values as they stand.
		/// </summary>
		private void Bind_BirthDay()
		{
			for(int md=1;md<=31;md++)
			{
				ddl_BirthDay.Items.Add(new ListItem(md.ToString(),md.ToString()));
			}		   
		}

		/// <summary>
		/// DataBind copies the rows into the list's items, so the view can be disposed once binding
		/// is done. The same pattern is used by the other lookup binders below.
		/// </summary>
		private void Nation()
		{
			string strSql=" Select Mid,cnName From [bst_System_Nation] Order By Orderid Asc";
			DataView myDataView = new DataView();
			myDataView = DataBase.ReaderDataView(strSql);
			ddl_Nation.DataSource = myDataView;
			ddl_Nation.DataTextField = "cnName";
			ddl_Nation.DataValueField = "Mid";
			ddl_Nation.DataBind();
			myDataView.Dispose();
		}
		/// <summary>
		/// Graduation years run from 5 years after the current year down to 70 years before it,
		/// which is 76 entries. The current year is preselected, and Bind_GraduateMonth preselects
		/// month 7.
		/// </summary>
		private void Bind_GraduateYear()
		{
			int miny = System.Convert.ToInt32(System.DateTime.Now.Year.ToString())-70;
			int maxy = System.Convert.ToInt32(System.DateTime.Now.Year.ToString())+5;
			int nowy = System.Convert.ToInt32(System.DateTime.Now.Year.ToString());
			for(int my=maxy;my>=miny;my--)
			{
				ddl_BYear.Items.Add(new ListItem(my.ToString(),my.ToString()));
			}
			ddl_BYear.SelectedValue=nowy.ToString();
		}
		private void Bind_GraduateMonth()
		{
			for(int mm=1;mm<=12;mm++)
			{
				ddl_BMonth.Items.Add(new ListItem(mm.ToString(),mm.ToString()));
			}		   
			ddl_BMonth.SelectedValue = "7";
		}
		/// <summary>
		/// Preselects value "60" as the default degree; Resume_Data replaces it when the person has
		/// a stored degree.
		/// </summary>
		private void Degree()
		{
			string strSql=" Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			DataView myDataView = new DataView();
			myDataView = DataBase.ReaderDataView(strSql);
			ddl_Degree.DataSource = myDataView;
			ddl_Degree.DataTextField = "cnName";
			ddl_Degree.DataValueField = "Mid";
			ddl_Degree.DataBind();
			ddl_Degree.SelectedValue = "60";
			myDataView.Dispose();
		}

		/// <summary>
		/// The first contact type only offers rows with Mid&lt;=4. The second and third lists offer
		/// every row and default to "2" and "3".
		/// </summary>
		private void Contact()
		{
            string strSql = " Select Mid,cnName From [bst_System_Contactway] Where Mid<=4 Order By Orderid Asc";
			DataView myDataView = new DataView();
			myDataView = DataBase.ReaderDataView(strSql);
			ddl_Contact1.DataSource = myDataView;
			ddl_Contact1.DataTextField = "cnName";
			ddl_Contact1.DataValueField = "Mid";
			ddl_Contact1.DataBind();
			myDataView.Dispose();
		}
		private void Contact2()
		{
			string strSql=" Select Mid,cnName From [bst_System_Contactway] Order By Orderid Asc";
			DataView myDataView = new DataView();
			myDataView = DataBase.ReaderDataView(strSql);
			ddl_Contact2.DataSource = myDataView;
			ddl_Contact2.DataTextField = "cnName";
			ddl_Contact2.DataValueField = "Mid";
			ddl_Contact2.DataBind();
			ddl_Contact2.SelectedValue="2";
			myDataView.Dispose();
		}
		private void Contact3()
		{
			string strSql=" Select Mid,cnName From [bst_System_Contactway] Order By Orderid Asc";
			DataView myDataView = new DataView();
			myDataView = DataBase.ReaderDataView(strSql);
			ddl_Contact3.DataSource = myDataView;
			ddl_Contact3.DataTextField = "cnName";
			ddl_Contact3.DataValueField = "Mid";
			ddl_Contact3.DataBind();
			ddl_Contact3.SelectedValue="3";
			myDataView.Dispose();
		}

		/// <summary>
		/// Top-level places are the rows with Parentid=0. Area2 binds the same query to the
		/// home-place list.
		/// </summary>
		private void Area1()
		{
			string strSql=" Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView myDataView = new DataView();
			myDataView = DataBase.ReaderDataView(strSql);
			ddl_WorkPlaceArea.DataSource = myDataView;
			ddl_WorkPlaceArea.DataValueField="Pid";
			ddl_WorkPlaceArea.DataTextField="cnPlaceName";
			ddl_WorkPlaceArea.DataBind();
			myDataView.Dispose();
		}

		/// <summary>
		/// Writes the place and its children as plain text and ends the response. A non-numeric id
		/// becomes -1 before it goes into the query. When the id is a top-level place, its own row
		/// has Parentid 0 and so sorts before its children, whose Parentid is the id.
		/// </summary>
		private void GetCity_WorkPlace(string strPlaceID)
		{
			string strList = "";	

			int intPlaceID;
			if (!int.TryParse(strPlaceID, out intPlaceID)) intPlaceID = -1;

			string strSql=" Select Pid,cnPlaceName From [bst_System_Place] Where "
				+" Pid=" + intPlaceID.ToString() +" or Parentid=" + intPlaceID.ToString() 
				+" Order By Parentid Asc,Orderid Asc";
			DataSet myDataSet = new DataSet();
			myDataSet = DataBase.ReaderDataSet(strSql);
			
			// Each row becomes ",Pid|Name", with children marked "- ". For example, rows (10,A),
			// (11,B), (12,C) build ",10|A,11|- B,12|- C", and Substring(1) drops the leading
			// comma. With no rows the response body is empty.
			if( myDataSet.Tables[0].Rows.Count != 0 )
			{
				strList = strList 
					+ "," + myDataSet.Tables[0].Rows[0][0].ToString() 
					+ "|" + myDataSet.Tables[0].Rows[0][1].ToString() ;					
				  for(int i=1;i<myDataSet.Tables[0].Rows.Count;i++)
				  {	   
					  strList = strList 
						  + "," + myDataSet.Tables[0].Rows[i][0].ToString() 
						  + "|- " + myDataSet.Tables[0].Rows[i][1].ToString() ;					
				  }
				strList = strList.Substring(1);
			}
			Response.Write(strList);
			Response.End();
		}

		private void Area2()
		{
			string strSql=" Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView myDataView = new DataView();
			myDataView = DataBase.ReaderDataView(strSql);
			ddl_HomePlaceArea.DataSource = myDataView;
			ddl_HomePlaceArea.DataValueField="Pid";
			ddl_HomePlaceArea.DataTextField="cnPlaceName";
			ddl_HomePlaceArea.DataBind();
			myDataView.Dispose();
        }

        /// <summary>
        /// Same as GetCity_WorkPlace, but for the home-place list, driven by the homeplaceid
        /// parameter.
        /// </summary>
        private void GetCity_HomePlace(string strPlaceID)
        {
            string strList = "";

            int intPlaceID;
            if (!int.TryParse(strPlaceID, out intPlaceID)) intPlaceID = -1;

            string strSql = " Select Pid,cnPlaceName From [bst_System_Place] Where "
                 + " Pid=" + intPlaceID.ToString() + " or Parentid=" + intPlaceID.ToString()
                 + " Order By Parentid Asc,Orderid Asc";
            DataSet myDataSet = new DataSet();
            myDataSet = DataBase.ReaderDataSet(strSql);

            if (myDataSet.Tables[0].Rows.Count != 0)
            {
                strList = strList
                    + "," + myDataSet.Tables[0].Rows[0][0].ToString()
                    + "|" + myDataSet.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < myDataSet.Tables[0].Rows.Count; i++)
                {
                    strList = strList
                        + "," + myDataSet.Tables[0].Rows[i][0].ToString()
                        + "|- " + myDataSet.Tables[0].Rows[i][1].ToString();
                }
                strList = strList.Substring(1);
            }
            Response.Write(strList);
            Response.End();
        }
        #endregion

    #region 资料绑定
		/// <summary>
		/// Loads the person given by the numeric Perid parameter; a missing or non-numeric Perid
		/// becomes "0". If no row comes back, nothing is filled in. A NULL or empty column turns
		/// into "" through ToString, which is why each selection is guarded by a comparison with
		/// DBNull.Value.ToString().
		/// </summary>
		private void Resume_Data()
		{
			string strSql;
			string strPerid = "0";			
			if ((Request.Params["Perid"] != null) && (Publics.IsNumeric(Request.Params["Perid"].ToString())))
				{
		   			strPerid = Publics.ReplaceString(Request.Params["Perid"].ToString());
				}
		SqlDataReader myDataReader = PersonDB.Person_Basic_Read(strPerid);
			if(myDataReader.Read())
			{
				//基本资料
				txt_Realname.Text = myDataReader["Realname"].ToString();				
				string strSex = myDataReader["Sex"].ToString();
				if(strSex != System.DBNull.Value.ToString())
				{
					rbn_Sex.SelectedValue = strSex;
				}
                string strMarriage = myDataReader["Marriage"].ToString();
				if(strMarriage != System.DBNull.Value.ToString())
				{
					ddl_Marriage.SelectedValue = strMarriage;
				}
				// Year, month and day come from the same parsed value. Because the lists hold
				// unpadded numbers, Month and Day are used as integers in string form, for example
				// "3" and not "03".
				string strBirthDate = myDataReader["BirthDate"].ToString();
				if(strBirthDate != System.DBNull.Value.ToString())
				{
					ddl_BirthYear.SelectedValue = System.Convert.ToDateTime(strBirthDate).Year.ToString();
					ddl_BirthMonth.SelectedValue = System.Convert.ToDateTime(strBirthDate).Month.ToString();
					ddl_BirthDay.SelectedValue = System.Convert.ToDateTime(strBirthDate).Day.ToString();
				}
				txt_Stature.Text = myDataReader["Stature"].ToString();
				txt_Country.Text = myDataReader["Country"].ToString();
				string strNation = myDataReader["Nation"].ToString();
				if(strNation != System.DBNull.Value.ToString())
				{
					ddl_Nation.SelectedValue = strNation;
				}								

				//工作区域城市地区绑定
				string strWorkPlaceArea = myDataReader["WorkPlaceArea"].ToString();
				string strWorkPlaceCity = myDataReader["WorkPlaceCity"].ToString();
				string strHomePlaceArea = myDataReader["HomePlaceArea"].ToString();
				string strHomePlaceCity = myDataReader["HomePlaceCity"].ToString();
				// The city list is rebuilt from the database here because the items from Page_Load
				// hold only the placeholder. The area row is picked by matching Pid, not by
				// position, so it stays unprefixed and its child rows get "- ".
				if(strWorkPlaceArea != System.DBNull.Value.ToString())
				{
					ddl_WorkPlaceArea.SelectedValue = strWorkPlaceArea;
					ddl_WorkPlaceCity.Items.Clear();
					//城市列表
					strSql=" Select Pid,cnPlaceName From [bst_System_Place] Where "
						+" Pid=" + strWorkPlaceArea +" or Parentid=" + strWorkPlaceArea 
						+" Order By Pid Asc,Orderid Asc";
					SqlDataReader myDataReader_WorkPlace ;
					myDataReader_WorkPlace = DataBase.ReaderRows(strSql);
					while(myDataReader_WorkPlace.Read())
					{
						if(strWorkPlaceArea == myDataReader_WorkPlace["Pid"].ToString())
						{
							ddl_WorkPlaceCity.Items.Add(new ListItem(myDataReader_WorkPlace["cnPlaceName"].ToString(),myDataReader_WorkPlace["Pid"].ToString()));
						}else
						{
							ddl_WorkPlaceCity.Items.Add(new ListItem("- "+myDataReader_WorkPlace["cnPlaceName"].ToString(),myDataReader_WorkPlace["Pid"].ToString()));
						}
					}
					myDataReader_WorkPlace.Close();
					//选定值
					if(strWorkPlaceCity != System.DBNull.Value.ToString())
					{
						for(int k=0;k<ddl_WorkPlaceCity.Items.Count;k++)
							if(ddl_WorkPlaceCity.Items[k].Value.ToString() == strWorkPlaceCity)
							{
								ddl_WorkPlaceCity.SelectedValue = strWorkPlaceCity;
								hid_WorkPlaceCity.Value = strWorkPlaceCity;
							}
					}
				}
				if(strHomePlaceArea != System.DBNull.Value.ToString())
				{
					ddl_HomePlaceArea.SelectedValue = strHomePlaceArea;
					ddl_HomePlaceCity.Items.Clear();
					//城市列表
					strSql=" Select Pid,cnPlaceName From [bst_System_Place] Where "
						+" Pid=" + strHomePlaceArea +" or Parentid=" + strHomePlaceArea 
						+" Order By Pid Asc,Orderid Asc";
					SqlDataReader myDataReader_HomePlace ;
					myDataReader_HomePlace = DataBase.ReaderRows(strSql);
					while(myDataReader_HomePlace.Read())
					{
						if(strHomePlaceArea == myDataReader_HomePlace["Pid"].ToString())
						{
							ddl_HomePlaceCity.Items.Add(new ListItem(myDataReader_HomePlace["cnPlaceName"].ToString(),myDataReader_HomePlace["Pid"].ToString()));
						}else
						{
							ddl_HomePlaceCity.Items.Add(new ListItem("- "+myDataReader_HomePlace["cnPlaceName"].ToString(),myDataReader_HomePlace["Pid"].ToString()));
						}
					}
					myDataReader_HomePlace.Close();
					//选定值
					if(strHomePlaceCity != System.DBNull.Value.ToString())
					{
						for(int k=0;k<ddl_HomePlaceCity.Items.Count;k++)
							if(ddl_HomePlaceCity.Items[k].Value.ToString() == strHomePlaceCity)
							{
								ddl_HomePlaceCity.SelectedValue = strHomePlaceCity;
								hid_HomePlaceCity.Value = strHomePlaceCity;
							}
					}
				}


				string strIdType = myDataReader["IdType"].ToString();
				if(strIdType != System.DBNull.Value.ToString())
				{
					ddl_IdType.SelectedValue = strIdType;
				}
				txt_IdCode.Text = myDataReader["IdCode"].ToString();
				string strPolity = myDataReader["Polity"].ToString();
				if(strPolity != System.DBNull.Value.ToString())
				{
					ddl_Polity.SelectedValue = strPolity;
				}
				//教育学历
				string strDegree = myDataReader["Degree"].ToString();
				if(strDegree != System.DBNull.Value.ToString())
				{
					ddl_Degree.SelectedValue = strDegree;
				}
				// Graduate is expected in "year-month" form, as the save handler writes it. For
				// example, "2001-7" splits into "2001" and "7". Index 1 requires a hyphen in the
				// value.
				string strGraduate = myDataReader["Graduate"].ToString();
				if(strGraduate != System.DBNull.Value.ToString())
				{
					string[] BYear;
					BYear=strGraduate.Split('-');
					ddl_BYear.SelectedValue = BYear[0].ToString() ;
					ddl_BMonth.SelectedValue = BYear[1].ToString() ;
				}
				//联系方式
				lbl_Email.Text = myDataReader["Email"].ToString();
				string strContact1 = myDataReader["Contact1"].ToString();
				string strContact2 = myDataReader["Contact2"].ToString();
				string strContact3 = myDataReader["Contact3"].ToString();
				if(strContact1 != System.DBNull.Value.ToString())
				{
					ddl_Contact1.SelectedValue = strContact1;
				}
				if(strContact2 != System.DBNull.Value.ToString())
				{
					ddl_Contact2.SelectedValue = strContact2;
				}
				if(strContact3 != System.DBNull.Value.ToString())
				{
					ddl_Contact3.SelectedValue = strContact3;
				}
				txt_Contactway1.Text = myDataReader["Contactway1"].ToString();
				txt_Contactway2.Text = myDataReader["Contactway2"].ToString();
				txt_Contactway3.Text = myDataReader["Contactway3"].ToString();
				// The post code is trimmed, so any padding in the stored value does not reach the
				// text box.
				txt_PostCode.Text = myDataReader["PostCode"].ToString().Trim();
				txt_Address.Text = myDataReader["Address"].ToString();
				//个人主页
				txt_HomePage.Text = myDataReader["HomePage"].ToString();
			}
			myDataReader.Close();
		}
	#endregion

	#region 保存按钮
		/// <summary>
		/// Builds the update from the current control values, then on success rebuilds every resume
		/// for the person and sends the browser back to the page it came from.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{	
		string strPerid="0";
		string retValues;
		string strSubid = pub_Subid;
		string strUrl = Request.CurrentExecutionFilePath.ToString();

                if ((Request.Params["Perid"] != null) && (Publics.IsNumeric(Request.Params["Perid"].ToString())))
				{
		   			strPerid = Publics.ReplaceString(Request.Params["Perid"].ToString());
				}
                // PrevUrl is used as the return address only if IsLocalUrl accepts it; otherwise
                // the user returns to this page's own path.
                if (Request.Params["PrevUrl"] != null && IsLocalUrl(Request.Params["PrevUrl"].ToString()))
                {
                    strUrl = Request.Params["PrevUrl"].ToString();
                }

            //************************基本资料***********************************
			string gRealname=Publics.ReplaceString(txt_Realname.Text.ToString());
			string gSex=Publics.ReplaceString(rbn_Sex.SelectedValue.ToString());
			string gMarriage=Publics.ReplaceString(ddl_Marriage.SelectedValue.ToString());
			// The birth date is stored unpadded as year-month-day, for example year-3-7.
			string gBirthDate=Publics.ReplaceString(ddl_BirthYear.SelectedValue.ToString()+"-"+ddl_BirthMonth.SelectedValue.ToString()+"-"+ddl_BirthDay.SelectedValue.ToString());
			string gStature=Publics.ReplaceString(txt_Stature.Text.ToString());
			string gNation=Publics.ReplaceString(ddl_Nation.SelectedValue.ToString());
			string gPolity=Publics.ReplaceString(ddl_Polity.SelectedValue.ToString());

			//工作地点及户口所在地
			string gWorkPlaceArea=Publics.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString());
			// The city values come from the hidden fields set by the onchange handlers or by
			// Resume_Data, not from the city dropdowns.
			string gWorkPlaceCity=Publics.ReplaceString(hid_WorkPlaceCity.Value.ToString());
			string gHomePlaceArea=Publics.ReplaceString(ddl_HomePlaceArea.SelectedValue.ToString());
			string gHomePlaceCity=Publics.ReplaceString(hid_HomePlaceCity.Value.ToString());

			//学历及证件资料
			string gDegree=Publics.ReplaceString(ddl_Degree.SelectedValue.ToString());
			string gGraduate=Publics.ReplaceString(ddl_BYear.SelectedValue.ToString()+"-"+ddl_BMonth.SelectedValue.ToString());
			string gIdType=Publics.ReplaceString(ddl_IdType.SelectedValue.ToString());
			string gIdCode=Publics.ReplaceString(txt_IdCode.Text.ToString());
			string gCountry=Publics.ReplaceString(txt_Country.Text.ToString());

			//联系方式
			string gContact1=Publics.ReplaceString(ddl_Contact1.SelectedValue.ToString());
			string gContact2=Publics.ReplaceString(ddl_Contact2.SelectedValue.ToString());
			string gContact3=Publics.ReplaceString(ddl_Contact3.SelectedValue.ToString());
			string gContactway1=Publics.ReplaceString(txt_Contactway1.Text.ToString());
			string gContactway2=Publics.ReplaceString(txt_Contactway2.Text.ToString());
			string gContactway3=Publics.ReplaceString(txt_Contactway3.Text.ToString());
			string gPostCode=Publics.ReplaceString(txt_PostCode.Text.ToString());
			string gAddress=Publics.ReplaceString(txt_Address.Text.ToString());
			string gHomePage=Publics.ReplaceString(txt_HomePage.Text.ToString());
			//身份证校验
			if(gIdType=="1")
			{
				string BirthYear=ddl_BirthYear.SelectedValue.ToString();
				string BirthMonth=ddl_BirthMonth.SelectedValue.ToString();
				string BirthDay=ddl_BirthDay.SelectedValue.ToString();
				if(BirthMonth.Length.ToString()=="1"){BirthMonth="0"+BirthMonth;}
				if(BirthDay.Length.ToString()=="1"){BirthDay="0"+BirthDay;}

				if(gIdCode!="" && Publics.IdCode_Validator(gIdCode,BirthYear+BirthMonth+BirthDay,1)==false)
				{
					// Stops before saving, so nothing is written when the ID check fails.
					lbl_IdCode.Text="<br>您填写的身份证号码不正确！";
					return;
				}
			}

            // The update returns "1" on success; any other value shows the generic error label.
            retValues = PersonDB.Person_Basic_Update(
			strPerid,gRealname,gSex,gMarriage,gBirthDate,gStature,gNation,gPolity,
			gWorkPlaceArea,gWorkPlaceCity,gHomePlaceArea,gHomePlaceCity,gDegree,gGraduate,gIdType,gIdCode,gCountry,gContact1,gContact2,gContact3,
			gContactway1,gContactway2,gContactway3,gPostCode,gAddress,gHomePage);

			if(retValues == "1") 
			{
		SqlDataReader myDataReader ;
		// Rebuilds the HTML for each resume row that belongs to this person, so the generated
		// pages pick up the changed basic data.
		myDataReader = DataBase.ReaderRows("Select Resid From [bst_Person_Resume] Where Perid="+ strPerid);
			while(myDataReader.Read())
			{
			string retCode = ResumeDB.Build_HtmlResume(strPerid,myDataReader["Resid"].ToString(),strSubid);
			}						
			myDataReader.Close();
			// The return URL is escaped with JsStringEncode because it is placed inside a
			// single-quoted JavaScript string within a script block.
			Response.Write("<script>alert('操作成功！');location.href='"+ JsStringEncode(strUrl) +"';</script>");
			}
			else lbl_Error.Text = "<br><br>操作失败，请检测您填写的数据是否符合标准！";
		}

		private static bool IsLocalUrl(string url)
		{
			if (url == null || url.Length == 0) return false;
			if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\")) return false;
			int colon = url.IndexOf(':');
			if (colon < 0) return true;
			int sep = url.IndexOfAny(new char[] { '/', '?', '#' });
			return sep >= 0 && sep < colon;
		}

		private static string JsStringEncode(string s)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (char c in s)
			{
				if (c < 0x20 || c == '\'' || c == '"' || c == '\\' || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
					sb.AppendFormat("\\u{0:x4}", (int)c);
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
	#endregion

	}
}
