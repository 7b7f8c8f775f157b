/*
 * Lets a logged-in manager edit one campus account's basic profile, and also answers the browser's
 * requests for a province's city list. Page_Load first runs verify_User. On the first load it
 * fills the year, month and top-level area dropdowns. When ProvinceId is set, GetProvince_Select
 * writes a plain-text city list and ends the response, so the request renders no page. Otherwise
 * get_Localtion loads the account named by the Camid and Username parameters into the form.
 * btn_Submit_Click re-reads the form, refuses an email used by another username, saves through
 * Campus_Account_BasicUpdate, and sends the browser to a PrevUrl that IsLocalUrl accepts.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
//--扩展引用
using System.Data;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Campus_Update 的摘要说明。
	/// </summary>
	public class Campus_Update : System.Web.UI.Page
	{
		///--Webcontrol
		protected System.Web.UI.WebControls.TextBox txt_SchoolName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SchoolName;
		protected System.Web.UI.WebControls.DropDownList ddl_Property;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Property;
		protected System.Web.UI.WebControls.DropDownList ddl_Employee;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Employee;
		protected System.Web.UI.WebControls.DropDownList ddl_ExistYear;
		protected System.Web.UI.WebControls.DropDownList ddl_ExistMonth;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ExistYear;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ExistMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusArea;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusCity;
		protected System.Web.UI.WebControls.RangeValidator rav_LocusArea;
		protected System.Web.UI.WebControls.TextBox txt_SchoolDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SchoolDesc;
		protected System.Web.UI.WebControls.TextBox txt_Linkman;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Fax;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.TextBox txt_Website;
		protected System.Web.UI.WebControls.TextBox txt_Postcode;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Postcode;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_PostCode;
		protected System.Web.UI.WebControls.TextBox txt_Address;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Address;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		///--HtmlControl
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusCity;

		///--类实例化
		Publics publics = new Publics();
		Offices offices = new Offices();
		Database database = new Database();
		Systems systems = new Systems();
		CampusDB campusDB = new CampusDB();

		/// <summary>
		/// 使用省份ID变量
		/// </summary>
		private string ProvinceId
		{
			set
			{
				// ViewState keeps the id across postbacks of this page.
				this.ViewState["provinceid"]=value;
			}
			// ViewState wins over the request. Request[...] looks in the query string, form,
			// cookies and server variables, and an empty string means no province was asked for.
			get
			{
				if ((this.ViewState["provinceid"]!=null) && (this.ViewState["provinceid"].ToString()!=""))
				{
					return this.ViewState["provinceid"].ToString();
				}
				else if ((Request["provinceid"]!=null) && (Request["provinceid"].ToString()!=""))
				{
					return Request["provinceid"];
				}
				else
				{
					return "";
				}
			}
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect with one argument ends the request, so a rejected user never
			// reaches the binding below.
			verify_User();
			if (!this.Page.IsPostBack)
			{str_Year_Month_Day();Location_Country();
				////--绑定校区
				ddl_LocusArea.Attributes.Add("onchange","XmlPost_LocusCity(this);");
				// XmlPost_LocusCity can replace the city options in the browser, and the server
				// does not know those options. The selected city therefore travels back in
				// hid_LocusCity, which this handler keeps equal to the dropdown's value.
				ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
			}

			////--下级联动判断
			if (ProvinceId!="")
			{
				// GetProvince_Select calls Response.End, so for a city-list request get_Localtion
				// and page rendering never run.
				GetProvince_Select(ProvinceId);
			}
			else
			{
				// The placeholder uses value "1000". On a first load, get_Localtion clears it
				// again when the account has an area.
				ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));
			}

			////--填充基本数据
			if (!this.Page.IsPostBack) get_Localtion();
		}

		#region "用户安全验证"
		//--用户安全验证
		private void verify_User()
		{
			// All three session keys must be present. If any is missing, the session is dropped
			// and the user goes to Login.aspx.
			if (Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string Session_Super_Name=Session["SuperName"].ToString();
				string Session_Super_Code=Session["SuperCode"].ToString();
				string Session_Super_Set=Session["SuperSet"].ToString();
				if (offices.Security_Manage_Valid(Session_Super_Name,Session_Super_Code))
				{
					// The credentials are valid but SuperSet lacks the "0400" code, so the user
					// gets the error page and keeps the session.
					if (Session_Super_Set.IndexOf("0400")<0) Response.Redirect("Error.aspx?Param=9001");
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
		}
		#endregion

		#region "Web 窗体设计器生成的代码"
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region "数据类函数"
		//--显示基本数据
		private void get_Localtion()
		{
			string var_SQL;
			string var_Camid="0",var_Username="";
			// A non-numeric Camid is ignored and "0" is used, so only a numeric value goes to
			// Campus_Account_BasicUpdate and Campus_Account_BasicUpdate.
			if (Request.Params["Camid"]!=null && publics.IsNumeric(Request.Params["Camid"].ToString())) var_Camid=publics.ReplaceString(Request.Params["Camid"].ToString());
			if (Request.Params["Username"]!=null) var_Username=publics.ReplaceString(Request.Params["Username"].ToString());
			// The reader stays open until the Close after this block, and the nested reader for
			// the city list runs while it is open.
			SqlDataReader var_Param= campusDB.Campus_Account_Basic(var_Camid,var_Username);
			if(var_Param.Read())
			{
				txt_SchoolName.Text=var_Param["SchoolName"].ToString();
				txt_Email.Text=var_Param["Email"].ToString();
				txt_SchoolDesc.Text=var_Param["SchoolDesc"].ToString();
				txt_Linkman.Text=var_Param["Linkman"].ToString();
				txt_Phone.Text=var_Param["Phone"].ToString();
				txt_Fax.Text=var_Param["Fax"].ToString();
				txt_Postcode.Text=var_Param["Postcode"].ToString();
				txt_Website.Text=var_Param["Website"].ToString();
				txt_Address.Text=var_Param["Address"].ToString();
				////----性质编码
				string str_Property=var_Param["Property"].ToString();
				// DBNull.Value.ToString() is the empty string, so this test skips empty values and
				// "0". A value that is not among the dropdown's items makes SelectedValue throw.
				if (str_Property!=System.DBNull.Value.ToString() && str_Property!="0") ddl_Property.SelectedValue=str_Property;
				////----单位规模
				string str_Employee=var_Param["Employee"].ToString();
				if (str_Employee!=System.DBNull.Value.ToString() && str_Employee!="0") ddl_Employee.SelectedValue=str_Employee;
				////----建校时间
				string str_ExistDate=var_Param["ExistDate"].ToString();
				if (str_ExistDate!=System.DBNull.Value.ToString())
				{
					// ExistDate is expected as "year-month", matching what btn_Submit_Click saves.
					// "1998-9" selects year 1998 and month 9. A value without '-' makes index [1]
					// throw, and "09" would not match the month items "1" to "12".
					string[] Arr_Temp=str_ExistDate.Split('-');
					ddl_ExistYear.SelectedValue=Arr_Temp[0].ToString();
					ddl_ExistMonth.SelectedValue=Arr_Temp[1].ToString();
				}
				////----分类编码
				string str_LocusArea=var_Param["LocusArea"].ToString();
				string str_LocusCity=var_Param["LocusCity"].ToString();
				////----默认地区绑定
				if (str_LocusArea!=System.DBNull.Value.ToString())
				{
					ddl_LocusArea.SelectedValue=str_LocusArea;
					ddl_LocusCity.Items.Clear();
					// This returns the area itself plus its direct children. For area 5 with
					// children 51 and 52, the list becomes "Name", "- Child51", "- Child52".
					var_SQL="Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + str_LocusArea + " or Parentid=" + str_LocusArea + " Order By Pid Asc,Orderid Asc";
					SqlDataReader Student_Job = database.ReaderRows(var_SQL);
					while (Student_Job.Read()) 
					{   
						// The area row is shown plain and each child gets a "- " prefix. This is
						// the same shape GetProvince_Select sends to the browser, so the
						// server-built list and the client-built list look alike.
						if (str_LocusArea==Student_Job["Pid"].ToString())
						{
							ddl_LocusCity.Items.Add(new ListItem(Student_Job["cnPlaceName"].ToString(),Student_Job["Pid"].ToString()));
						}
						else
						{
							ddl_LocusCity.Items.Add(new ListItem("- "+Student_Job["cnPlaceName"].ToString(),Student_Job["Pid"].ToString()));
						}
					}
					Student_Job.Close();
					////----默认省份下级选择
					if (str_LocusCity!=System.DBNull.Value.ToString())
					{
						// The city is selected only if it appears in the list just built. The
						// hidden field is set too, so a submit that never touches the dropdown
						// still saves this city.
						for (int i=0;i<ddl_LocusCity.Items.Count;i++)
						{
							if (ddl_LocusCity.Items[i].Value.ToString()==str_LocusCity) 
							{
								ddl_LocusCity.SelectedValue=str_LocusCity;
								hid_LocusCity.Value=str_LocusCity;
							}
						}
					}
				}
			}
			var_Param.Close();
		}
		////--日期绑定
		private void str_Year_Month_Day()
		{
			////--默认年份
			int i_First_Year=1900;
			// Years run from next year down to 1900 in descending order. If the current year is Y,
			// that gives Y-1900+2 items.
			int i_Now_Year=Convert.ToInt32(System.DateTime.Now.Year.ToString())+1;
			int i_Student_Year=Convert.ToInt32(System.DateTime.Now.Year.ToString());
			for(int n=i_Now_Year;n>=i_First_Year;n--)
			{
				ddl_ExistYear.Items.Add(new ListItem(n.ToString(),n.ToString()));
			}
			// Months have no leading zero, so the stored ExistDate parts must be plain numbers
			// such as "9".
			for(int m=1;m<=12;m++)
			{
				ddl_ExistMonth.Items.Add(new ListItem(m.ToString(),m.ToString()));
			}
		}
		////---地区绑定
		private void Location_Country()
		{
			// Only places with Parentid 0 appear in the area dropdown. Each item's value is the
			// place's Pid.
			string var_SQL="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			System.Data.DataView var_Country = new System.Data.DataView();
			var_Country = database.ReaderDataView(var_SQL);
			ddl_LocusArea.DataSource=var_Country;
			ddl_LocusArea.DataValueField="Pid";
			ddl_LocusArea.DataTextField="cnPlaceName";
			ddl_LocusArea.DataBind();
			var_Country.Dispose();
		}
		#endregion

		#region "省份处理函数"
		////--读取省份信息
		private void GetProvince_Select(string LocalProvinceID)
		{
			string var_Result="";
			// A non-numeric id is replaced by -1 before it is put into the SQL text.
			if (!publics.IsNumeric(LocalProvinceID)) LocalProvinceID="-1";
			string var_SQL="Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + LocalProvinceID + " or Parentid=" + LocalProvinceID + " Order By Parentid Asc,Orderid Asc";
			System.Data.DataSet var_ProSet = new System.Data.DataSet();
			var_ProSet = database.ReaderDataSet(var_SQL);
			// The output is "pid|name" pairs joined by commas. For province 5 with children 51 and
			// 52 it is "5|Name,51|- A,52|- B". With no rows it is an empty string.
			if (var_ProSet.Tables[0].Rows.Count!=0)
			{
				// Ordering by Parentid puts the province first when its Parentid is lower than its
				// children's, which is the province's own id. Only that first row goes without the
				// "- " prefix.
				var_Result=var_Result + "," + var_ProSet.Tables[0].Rows[0][0].ToString(); //pid
				var_Result=var_Result + "|" + var_ProSet.Tables[0].Rows[0][1].ToString(); //名称
				for (int i=1;i<var_ProSet.Tables[0].Rows.Count;i++)
				{    
					var_Result=var_Result + "," + var_ProSet.Tables[0].Rows[i][0].ToString();
					var_Result=var_Result + "|- " + var_ProSet.Tables[0].Rows[i][1].ToString();
				}
				// Each pair was written with a leading comma, so this removes the single extra
				// comma at the front.
				var_Result=var_Result.Substring(1);
			}
			Response.Write (var_Result);
			// Response.End stops the page here, so the client script receives only this text.
			Response.End();
		}
		#endregion

		////--本站地址判断
		private bool IsLocalUrl(string url)
		{
			// Leading whitespace is dropped before the checks. "//", "\" and "/\" are rejected at
			// the start, and so are quotes, angle brackets, backslashes and any character below a
			// space anywhere in the string.
			string s=url.TrimStart();
			if (s.StartsWith("//") || s.StartsWith("\\") || s.StartsWith("/\\")) return false;
			// Quotes matter because the value is later placed inside the single-quoted
			// location.href string written by btn_Submit_Click.
			if (s.IndexOfAny(new char[]{'\'','"','\\','<','>','\r','\n','\t'})>=0) return false;
			foreach (char c in s) if (c<' ') return false;
			int i=s.IndexOfAny(new char[]{'/','?','#'});
			string head=(i<0)?s:s.Substring(0,i);
			return head.IndexOf(':')<0;
		}

		////--提交数据
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string var_Flag;
			string var_SQL;
			string var_Camid="0",var_Username="";
			// Without an acceptable PrevUrl, success returns the browser to this same page.
			string var_PrevUrl=Request.CurrentExecutionFilePath.ToString();
			if (Request.Params["Camid"]!=null && publics.IsNumeric(Request.Params["Camid"].ToString())) var_Camid=publics.ReplaceString(Request.Params["Camid"].ToString());
			if (Request.Params["Username"]!=null) var_Username=publics.ReplaceString(Request.Params["Username"].ToString());
			if (Request.Params["PrevUrl"]!=null) var_PrevUrl=publics.ReplaceString(Request.Params["PrevUrl"].ToString());
			// The check runs after ReplaceString, so the string tested is the one written into the
			// script.
			if (!IsLocalUrl(var_PrevUrl)) var_PrevUrl=Request.CurrentExecutionFilePath.ToString();
			string var_SchoolName = publics.ReplaceString(txt_SchoolName.Text.ToString());
			string var_Email = publics.ReplaceString(txt_Email.Text.ToString());
			string var_Property = publics.ReplaceString(ddl_Property.SelectedValue.ToString());
			string var_Employee = publics.ReplaceString(ddl_Employee.SelectedValue.ToString());
			////----获取地区	
			string var_LocusArea = publics.ReplaceString(ddl_LocusArea.SelectedValue.ToString());
			// The city comes from the hidden field, not ddl_LocusCity, because the dropdown's
			// options may have been built in the browser.
			string var_LocusCity = publics.ReplaceString(hid_LocusCity.Value.ToString());
			string var_ExistDate;
			// The description goes through ReplaceRichString, while every other field goes through
			// ReplaceString.
			string var_SchoolDesc = publics.ReplaceRichString(txt_SchoolDesc.Text.ToString());
			string var_Linkman = publics.ReplaceString(txt_Linkman.Text.ToString());
			string var_Phone = publics.ReplaceString(txt_Phone.Text.ToString());
			string var_Fax = publics.ReplaceString(txt_Fax.Text.ToString());
			string var_Postcode = publics.ReplaceString(txt_Postcode.Text.ToString());
			string var_Website = publics.ReplaceString(txt_Website.Text.ToString());
			string var_Address = publics.ReplaceString(txt_Address.Text.ToString());
			// The "year-month" string built here is the format get_Localtion splits on '-' when
			// the form is filled again.
			var_ExistDate = publics.ReplaceString(ddl_ExistYear.SelectedValue.ToString() + "-" + ddl_ExistMonth.SelectedValue.ToString());
			////---验证是否有重复邮件地址
			var_SQL="Select Email From [bst_Campus_Account] Where Username<>'" + var_Username.ToString() + "' And Email='" + var_Email.ToString() + "'";
			// This finds a clash when any account with another Username already has this email.
			// The alert goes back one history step without saving.
			if (database.ReaderFlag(var_SQL))
			{
				Response.Write ("<script>alert('该邮件地址已被其他用户占用，请使用其他邮件地址！');history.back(-1);</script>");}
			else
			{
				var_Flag=campusDB.Campus_Account_BasicUpdate(var_Camid,var_Username,var_SchoolName,var_Email,var_Property,var_Employee,var_LocusArea,var_LocusCity,var_ExistDate,var_SchoolDesc,var_Linkman,var_Phone,var_Fax,var_Postcode,var_Website,var_Address);
				// Campus_Account_BasicUpdate returns "1" on success. Any other value leaves the
				// user on the form with lbl_Error set.
				if(var_Flag=="1") //保存成功
				{Response.Write ("<script>alert('操作成功！');location.href='" + var_PrevUrl + "';</script>");}
				else 
				{lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";}
			}
		}
	}
}
