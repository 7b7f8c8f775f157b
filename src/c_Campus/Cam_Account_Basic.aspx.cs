/*
 * Lets a logged-in campus account view and edit its basic profile, and also answers a city lookup.
 * On the first request Page_Load checks the login, loads site settings, fills the founding
 * year/month and area lists and attaches client onchange handlers. On every request, a non-empty
 * provinceid (from view state, then from the request) makes BindJavaScript write that area's
 * places as plain text and end the response, so the form is not rendered for that request.
 * Otherwise the city list gets a placeholder, and on the first request BindCampusBasic fills the
 * form from the account. btn_Submit_Click rejects an email held by another username and otherwise
 * saves every field.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_Campus
{
	/// <summary>
	/// Cam_Account_Basic 的摘要说明。
	/// </summary>
	public class Cam_Account_Basic : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;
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
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusCity;

		private Publics publics = new Publics();
		private Database database = new Database();
		private CampusDB campusdb = new CampusDB();
		private Systems systems = new Systems();

		#region 接受参数

		/// <summary>
		/// View state is checked before the request value. An empty result means no province was
		/// asked for, which Page_Load uses to choose between the lookup reply and the normal page.
		/// </summary>
		private string provinceid
		{
			get 
			{
				if (ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "")
				{
					//从视图状态获得
					return ViewState["provinceid"].ToString(); 
				}
				else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
				{
					//从请求参数获得
					return Request["provinceid"];
				}
				else
				{
					return "";
				}
			}
			set {ViewState["provinceid"] = value;}
		}

		#endregion

		#region 加载事情

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();

				if (!Page.IsPostBack)
				{
					CampusLogin();
					LoadParametersPulic();
					LoadParametersSchool();
					LoadParametersLocus();
					//判断值是否为空，进行事件转换
					ddl_LocusArea.Attributes.Add("onchange","XmlPost_LocusCity(this);");
					ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;"); 
				}
				// Runs on postbacks too, after the first-load setup. Once BindJavaScript is
				// reached, its Response.End means BindCampusBasic below never runs for that
				// request.
				if (provinceid!="")
				{
					BindJavaScript(provinceid);
				}
				else
				{
					ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));
				}
				
				if (!Page.IsPostBack)
				{
					BindCampusBasic();
				}
			}
		}

		#endregion

		#region 校验用户是否已登录

		/// <summary>
		/// Response.Redirect ends the current response, so a request without Camid or camUsername
		/// in session stops here.
		/// </summary>
		private void CampusLogin()
		{
			if(Session["Camid"] == null || Session["camUsername"] == null)
			{
				Response.Redirect("../c_Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
		}

		#endregion

		#region 加载参数

		/// <summary>
		/// Same site-settings load as the other pages: a closed site writes CloseInfo and ends the
		/// response.
		/// </summary>
		private void LoadParametersPulic()
		{
			Systems systems = new Systems();
			SqlDataReader dr;
			dr = systems.System_Parameter_Title(pub_Subid);
			if(dr != null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
			}
		}

		//加载学校参数
		private void LoadParametersSchool()
		{
			//加载创办年月
			int intYear = 1900;
			int intYearNow = Convert.ToInt32(System.DateTime.Now.Year.ToString())+1;
			int intYearLast = Convert.ToInt32(System.DateTime.Now.Year.ToString());
			// Years run from next year down to 1900, newest first; if the current year is Y, the
			// list starts Y+1, Y, Y-1.
			for (int i = intYearNow; i >= intYear; i--)
			{
				ddl_ExistYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
			}
			// Month values are plain numbers without a leading zero, the same text
			// btn_Submit_Click joins into ExistDate.
			for (int i = 1; i <= 12; i++)
			{
				ddl_ExistMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
			}
		}

		//加载工作地区
		private void LoadParametersLocus()
		{
			// Only top-level places (Parentid 0) fill the area list, ordered by Orderid, and Pid
			// is the value saved as LocusArea.
			string strSQLlocus = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView dv_locus= new DataView();
			dv_locus = database.ReaderDataView(strSQLlocus);
			ddl_LocusArea.DataSource = dv_locus;
			ddl_LocusArea.DataValueField = "Pid";
			ddl_LocusArea.DataTextField = "cnPlaceName";
			ddl_LocusArea.DataBind();
			dv_locus.Dispose();
		}
		
		//绑定JavaScript
		private void BindJavaScript(string provinceid) 
		{ 
			string rvs_string="";
			string lin_flg;
			DataSet ds_rows = new DataSet();
			int gi_i;
			int intProvinceid;
			// A value that is not an integer becomes -1, so the query below is built only from a
			// parsed number.
			if (!int.TryParse(provinceid, out intProvinceid))
			{
				intProvinceid = -1;
			}

			// Returns the place itself plus its direct children. Ordering by Parentid first puts
			// the place's own row ahead of its children whenever its Parentid is lower than its
			// Pid, as for top-level places with Parentid 0.
			lin_flg="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+intProvinceid.ToString()+" or Parentid="+intProvinceid.ToString()+" Order By Parentid Asc,Orderid Asc";
			
			ds_rows=database.ReaderDataSet(lin_flg);

			// Example: rows (5, A), (51, B), (52, C) build ",5|A,51|- B,52|- C", and Substring(1)
			// drops the leading comma to give "5|A,51|- B,52|- C". The first row gets no "- "
			// prefix, and no rows writes an empty body.
			if (ds_rows.Tables[0].Rows.Count!=0)
			{
				rvs_string=rvs_string+","+ds_rows.Tables[0].Rows[0][0].ToString()+"|"+ds_rows.Tables[0].Rows[0][1].ToString();
				for(gi_i=1;gi_i<ds_rows.Tables[0].Rows.Count;gi_i++) 
				{
					rvs_string=rvs_string+","+ds_rows.Tables[0].Rows[gi_i][0].ToString()+"|- "+ds_rows.Tables[0].Rows[gi_i][1].ToString(); 
				}
				rvs_string=rvs_string.Substring(1);
			}
			// Response.End stops the page here, so none of the form is sent with the list.
			Response.Write(rvs_string);
			Response.End();
		}
		#endregion

		#region 加载加盟单位信息

		private void BindCampusBasic()
		{
			// Same guard as CampusLogin; because Redirect ends the response, both session keys are
			// present for the reads below.
			if (Session["Camid"] == null || Session["camUsername"] == null)
			{
				Response.Redirect("../c_Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strCamid = Session["Camid"].ToString();
			string strUsername = Session["camUsername"].ToString();
			
			SqlDataReader dr;
			dr = campusdb.Campus_Account_Basic(strCamid,strUsername);

			// The reader is advanced once. With no row, every control keeps its loaded default and
			// the reader is only closed.
			if(dr.Read())
			{
				//学校名称
				txt_SchoolName.Text = dr["SchoolName"].ToString();
				//学校性质
				string intProperty = dr["Property"].ToString();
				// Property and Employee are selected only when the text differs from
				// DBNull.Value's text and from "0"; the value then has to be one of the list's
				// items.
				if (((intProperty!=System.DBNull.Value.ToString())&(intProperty!="0")))
				{
					ddl_Property.SelectedValue=intProperty;
				}
				//员工人数
				string intEmployee = dr["Employee"].ToString();
				if (((intEmployee!=System.DBNull.Value.ToString())&(intEmployee!="0")))
				{
					ddl_Employee.SelectedValue=intEmployee;
				}
				//创办年份
				string strExistDate = dr["ExistDate"].ToString();
				if (strExistDate!=System.DBNull.Value.ToString())
				{
					// ExistDate is split on '-' into year and month, the form btn_Submit_Click
					// stores, so split[0] and split[1] select the two lists.
					String[] split = strExistDate.Split(new Char[] {'-'});
					ddl_ExistYear.SelectedValue=split[0].ToString();
					ddl_ExistMonth.SelectedValue=split[1].ToString();
				}
				//工作地区
				string strLocusArea = dr["LocusArea"].ToString();
				string strLocusCity = dr["LocusCity"].ToString();
				if (strLocusArea!=System.DBNull.Value.ToString())
				{
					ddl_LocusArea.SelectedValue=strLocusArea;
					//绑定工作地点
					ddl_LocusCity.Items.Clear();
					// The city list is rebuilt for the saved area in the same shape BindJavaScript
					// sends: the area row plain and its children prefixed "- ", ordered here by
					// Pid.
					String strSQLcity="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+strLocusArea+" or Parentid="+strLocusArea+" Order By Pid Asc,Orderid Asc";
					SqlDataReader schoolDataReader = database.ReaderRows(strSQLcity);
					while(schoolDataReader.Read())
					{
						if (strLocusArea==schoolDataReader["Pid"].ToString())
						{
							ddl_LocusCity.Items.Add(new ListItem(schoolDataReader["cnPlaceName"].ToString(), schoolDataReader["Pid"].ToString()));
						}
						else
						{
							ddl_LocusCity.Items.Add(new ListItem("- "+schoolDataReader["cnPlaceName"].ToString(), schoolDataReader["Pid"].ToString()));
						}
					}
					schoolDataReader.Close();
					
					// The saved city is selected only if it is among the rebuilt options.
					// hid_LocusCity gets the same value, so saving without touching the city list
					// keeps that city.
					if (strLocusCity!=System.DBNull.Value.ToString())
					{
						for(int i=0;i<ddl_LocusCity.Items.Count;i++) 
						{
							if (ddl_LocusCity.Items[i].Value.ToString()==strLocusCity)
							{
								ddl_LocusCity.SelectedValue=strLocusCity; 
								hid_LocusCity.Value=strLocusCity;
							}
						}
					}
				}
				//学校描述
				txt_SchoolDesc.Text = dr["SchoolDesc"].ToString();
				//联系人
				txt_Linkman.Text = dr["Linkman"].ToString();
				//联系电话
				txt_Phone.Text = dr["Phone"].ToString();
				//联系传真
				txt_Fax.Text = dr["Fax"].ToString();
				//电子邮件
				txt_Email.Text = dr["Email"].ToString();
				//学校网址
				txt_Website.Text = dr["Website"].ToString();
				//邮政编码
				txt_Postcode.Text = dr["Postcode"].ToString();
				//联系地址
				txt_Address.Text = dr["Address"].ToString();
			}
			dr.Close();
		}

		#endregion

		#region 编辑目标学校

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if (Session["Camid"] == null || Session["camUsername"] == null)
			{
				Response.Redirect("../c_Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strCamid = Session["Camid"].ToString();
			string strUsername = Session["camUsername"].ToString();
			// Every field except the description goes through ReplaceString; the description uses
			// ReplaceRichString.
			string strSchoolName = publics.ReplaceString(txt_SchoolName.Text.ToString());
			string strEmail = publics.ReplaceString(txt_Email.Text.ToString());
			string strProperty = publics.ReplaceString(ddl_Property.SelectedValue.ToString());
			string strEmployee = publics.ReplaceString(ddl_Employee.SelectedValue.ToString());
			string strLocusArea = publics.ReplaceString(ddl_LocusArea.SelectedValue.ToString());
			string strLocusCity = publics.ReplaceString(hid_LocusCity.Value.ToString());
			// Year and month are joined by '-', which BindCampusBasic splits back apart.
			string strExistDate = publics.ReplaceString(ddl_ExistYear.SelectedValue.ToString()+"-"+ddl_ExistMonth.SelectedValue.ToString());
			string strSchoolDesc = publics.ReplaceRichString(txt_SchoolDesc.Text.ToString());
			string strLinkman = publics.ReplaceString(txt_Linkman.Text.ToString());
			string strPhone = publics.ReplaceString(txt_Phone.Text.ToString());
			string strFax = publics.ReplaceString(txt_Fax.Text.ToString());
			string strPostcode = publics.ReplaceString(txt_Postcode.Text.ToString());
			string strWebsite = publics.ReplaceString(txt_Website.Text.ToString());
			string strAddress = publics.ReplaceString(txt_Address.Text.ToString());

			//校验电子邮件是否已被占用
			String strSQLmail="Select Email From [bst_Campus_Account] Where Username<>'"+strUsername.Replace("'","''")+"' And Email='"+strEmail.Replace("'","''")+"'";
			if(database.ReaderFlag(strSQLmail)==true)
			{
				Response.Write("<script>alert('该邮件地址已被其他用户占用，请使用其他邮件地址！');history.back(-1);</script>");
			}
			else
			{
				string strBasic = campusdb.Campus_Account_BasicUpdate(strCamid,strUsername,strSchoolName,strEmail,strProperty,strEmployee,strLocusArea,strLocusCity,strExistDate,strSchoolDesc,strLinkman,strPhone,strFax,strPostcode,strWebsite,strAddress);
				// Campus_Account_BasicUpdate returning "1" reloads this page through a script. Any
				// other result shows the error label and leaves the form as posted.
				if (strBasic=="1")
				{
					Response.Write("<script>alert('操作成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"';</script>");
				}
				else
				{
					lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
				}
			}
		}

		#endregion

		#region 代码生成器: Web 窗体设计器生成的代码

		/// <summary>
		/// InitializeComponent hooks Page_Load before base.OnInit raises Init.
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
	}
}
