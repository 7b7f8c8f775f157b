/*
 * Second registration step, where a logged-in campus account fills in its school details. The
 * first GET checks the session, loads site parameters, fills the founding year, month and province
 * lists, and loads the account's email. The province list carries an onchange handler that calls
 * XmlPost_LocusCity. On every request, a non-empty provinceid in view state or the request makes
 * Page_Load write a plain comma-separated list of that province and its cities, then end the
 * response. Submit checks that no other username uses the email, then saves through
 * Campus_Account_BasicUpdate and redirects to UserCenter.aspx.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.Campus
{
	public class Register_Ok : System.Web.UI.Page
	{
		/// <summary>
		/// Like the other campus pages, these are set only on the first GET by Page_InitControl and
		/// are null on postbacks.
		/// </summary>
		public string pub_WebName;			//网站名称
		public string pub_WebDomain;		//网站路径

		private Publics dsoPublic=new Publics();
		private Database dsoDatabase=new Database();
		private CampusDB dsoCampus=new CampusDB();
		private Systems dsoSystem=new Systems();

		/// <summary>
		/// The getter checks view state first and the request second. An empty string at either
		/// source counts as absent, and "" means no province was chosen.
		/// </summary>
		private string ProvinceId
		{  
			
			get
			{
				if (this.ViewState["provinceid"] != null && this.ViewState["provinceid"].ToString() != "")
				{
					return  this.ViewState["provinceid"].ToString();
				}
				// this.Request[...] looks in the query string, form, cookies and server variables,
				// so any of them can supply provinceid.
				if (this.Request["provinceid"] != null && this.Request["provinceid"].ToString() != "")
				{
					return this.Request["provinceid"];
				}
				return "";      
			}

			set
			{
				this.ViewState["provinceid"] = value;
			} 
		}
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
		protected System.Web.UI.WebControls.ImageButton img_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusCity;

		/// <summary>
		/// The first-request steps run in this order: session check, site parameters, date lists,
		/// province list, client handlers. Then, on every request, a non-empty ProvinceId sends the
		/// city-list response and ends processing. Otherwise a single "请选择" item with value 1000 is
		/// added to the city list.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.IsPostBack)
			{
				Page_InitSession();			
				Page_InitControl();
				Page_InitControl_Date();
				Page_InitPlace();
				ddl_LocusArea.Attributes.Add("onchange","XmlPost_LocusCity(this);");
				// The selected city is copied into hid_LocusCity on the client. The submit handler
				// reads the city from that hidden field.
				ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
			}
			//绑定省级
			if(ProvinceId!="")
				Page_InitPlaceCityXmlHttp(ProvinceId);
			else
				ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));
			


			// Because the province branch ends the response, the account data is loaded only on a
			// first request that has no provinceid.
			if(!this.IsPostBack)
				Page_InitControlData();
		}


		//鉴定用户是否登录
		private void Page_InitSession()
		{
			// PrevUrl carries this page's path to the login page. Response.Redirect ends the
			// response, so the steps after it do not run.
			if(this.Session["Camid"]==null || this.Session["camUsername"]==null)
			{
				Response.Redirect("../Campus/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}
		//初始化参数
		private void Page_InitControl()
		{
			int Parentid=0;
			
			//读取单位标题
			Systems dsoSystem= new Systems();
			SqlDataReader myReader=dsoSystem.System_Parameter_Title(Parentid.ToString());
			if (myReader!=null)
			{
				if(myReader["WebState"].ToString()=="False" )
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}
				pub_WebName=myReader["WebName"].ToString();
				pub_WebDomain=myReader["WebDomain"].ToString();

				myReader.Close();
			}
		}		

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


		//初始化院校数据
		private void Page_InitControlData()
		{
			// Guards the two session reads just below. Without it, a missing key would throw at
			// ToString.
			if(this.Session["Camid"]==null || this.Session["camUsername"]==null)
			{
				Response.Redirect("../Campus/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}

			//初始化相关的资料
			string strQuery;
			string campusID=this.Session["Camid"].ToString();
			string campusUsername=this.Session["camUsername"].ToString();
			SqlDataReader myReader;			
			// The account is looked up by both Camid and username, so the session pair must match
			// the same row. If nothing is returned, the visitor goes to the error page with
			// Param=5001.
			strQuery="Select Email From [bst_Campus_Account] Where Camid=" + campusID + " And Username='" + campusUsername + "'";
			myReader=dsoDatabase.ReaderRow(strQuery);
			if (myReader!=null)
			{
				txt_Email.Text=myReader["Email"].ToString();
			}
			else
			{
				Response.Redirect("../Public/Error.aspx?Param=5001&PrevUrl=../Campus/");
				return;
			}
			myReader.Close();
		}


		//绑定成立时间
		private void Page_InitControl_Date()
		{
			//成立时间 年
			int MinYear=1900;
			// The year list runs from next year down to 1900, newest first. In year Y it holds Y+1
			// down to 1900, which is Y-1898 items.
			int MaxYear=Convert.ToInt32(DateTime.Now.Year.ToString())+1;
			int CurYear=Convert.ToInt32(DateTime.Now.Year.ToString());
			for(int i=MaxYear;i>=MinYear;i--)
				ddl_ExistYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			//成立时间 月
			for(int i=1;i<=12;i++)
				ddl_ExistMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
		}
		//初始化区域
		private void Page_InitPlace()
		{
			//绑定省级
			string strQuery="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			// Only rows with Parentid 0 are bound, ordered by Orderid. Pid becomes each item's
			// value and cnPlaceName its text.
			System.Data.DataView dsoData=new System.Data.DataView();
			dsoData=dsoDatabase.ReaderDataView(strQuery);
			ddl_LocusArea.DataSource=dsoData;
			ddl_LocusArea.DataValueField="Pid";
			ddl_LocusArea.DataTextField="cnPlaceName";
			ddl_LocusArea.DataBind();
			dsoData.Dispose();
		}
		//绑定省级
		private void Page_InitPlaceCityXmlHttp(string strParam)
		{
			string strResult="";
			int provinceId;
			// A provinceid that is not an integer becomes -1 before it is put into the query text.
			if(!int.TryParse(strParam,out provinceId))
				provinceId=-1;
			// Ordering by Parentid first puts the row whose Pid equals the id ahead of its child
			// rows, since bound provinces have Parentid 0. The first row is then written without
			// the "- " prefix. For example, province 3 with cities 31 and 32 gives "3|Name,31|-
			// CityA,32|- CityB".
			string strQuery="Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + provinceId.ToString() + " or Parentid=" + provinceId.ToString() + " Order By Parentid Asc,Orderid Asc";
			DataSet dcSource=new DataSet();
			dcSource=dsoDatabase.ReaderDataSet(strQuery);
			if(dcSource.Tables[0].Rows.Count!=0)
			{
				strResult=strResult  +  "," + dcSource.Tables[0].Rows[0][0].ToString() + "|" + dcSource.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<dcSource.Tables[0].Rows.Count;i++)
				{
					strResult=strResult  +  "," + dcSource.Tables[0].Rows[i][0].ToString() + "|- " + dcSource.Tables[0].Rows[i][1].ToString();
				}
				// Each entry is written with a leading comma, and Substring(1) removes the first
				// one. When no rows match, the output is empty.
				strResult=strResult.Substring(1);
			}
			// Response.End stops the page, so the reply is only this list, not the rendered form.
			Response.Write(strResult);
			Response.End();
		}


		/// <summary>
		/// Runs the same session guard before it reads both session keys.
		/// </summary>
		protected void img_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if(this.Session["Camid"]==null || this.Session["camUsername"]==null)
			{
				Response.Redirect("../Campus/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}

			string strQuery;
			string strResult;

			//获取登录信息
			string campusID=this.Session["Camid"].ToString();
			string campusUsername=this.Session["camUsername"].ToString();
			//获取用户输入项目
			string campusSchoolName=dsoPublic.ReplaceString(txt_SchoolName.Text.ToString());		//获取学校名称
			string campusEmail=dsoPublic.ReplaceString(txt_Email.Text.ToString());					//获取用户邮箱
			string campusProperty=dsoPublic.ReplaceString(ddl_Property.SelectedValue.ToString());	//获取院校性质
			string campusEmployee=dsoPublic.ReplaceString(ddl_Employee.SelectedValue.ToString());	//获取师生人数
			string locusArea=dsoPublic.ReplaceString(ddl_LocusArea.SelectedValue.ToString());	    //获取院校区域
			// The city comes from the hidden field that the client script fills, not from
			// ddl_LocusCity.
			string locusCity=dsoPublic.ReplaceString(hid_LocusCity.Value.ToString());	            //获取院校区域
			string campusExist;								
			// The school description goes through ReplaceRichString, while every other field goes
			// through ReplaceString.
			string campusSchoolIntr=dsoPublic.ReplaceRichString(txt_SchoolDesc.Text.ToString());	//获取院校简介
			string campusLinkman=dsoPublic.ReplaceString(txt_Linkman.Text.ToString());				//获取负责人
			string campusPhone=dsoPublic.ReplaceString(txt_Phone.Text.ToString());				    //获取联系电话
			string campusFax=dsoPublic.ReplaceString(txt_Fax.Text.ToString());						//get campusFax
			string campusPostcode=dsoPublic.ReplaceString(txt_Postcode.Text.ToString());			//get campusPostcode
			string campusWebsite=dsoPublic.ReplaceString(txt_Website.Text.ToString());				//get campusWebsite
			string campusAddress=dsoPublic.ReplaceString(txt_Address.Text.ToString());				//get campusAddress
			// The founding date is stored as "year-month" with the month unpadded, for example
			// "1985-9".
			campusExist=dsoPublic.ReplaceString(ddl_ExistYear.SelectedValue.ToString() + "-" + ddl_ExistMonth.SelectedValue.ToString());            //获取成立时间
			//捡查邮箱地址是否被使用
			strQuery="Select Email From [bst_Campus_Account] Where Username<>'" + campusUsername.ToString() + "' And Email='" + campusEmail.ToString() + "'";
			// Rows with the current username are excluded, so keeping your own email passes the
			// check.
			if(dsoDatabase.ReaderFlag(strQuery))
			{
				Response.Write("<script>alert('该邮件地址已被其他用户占用，请使用其他邮件地址！');history.back(-1);</script>");
				return;
			}
			else
			{
				//基本资料写入 bst_Campus_Account
				strResult=dsoCampus.Campus_Account_BasicUpdate(campusID,campusUsername,campusSchoolName,campusEmail,campusProperty,campusEmployee,locusArea,locusCity,campusExist,campusSchoolIntr,campusLinkman,campusPhone,campusFax,campusPostcode,campusWebsite,campusAddress);
				// Campus_Account_BasicUpdate signals success with the string "1". Any other result
				// shows the error label and leaves the form in place.
				if(strResult=="1")	//资料保存成功
				{
					Response.Redirect("UserCenter.aspx");
				}
				else
				{
					lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
				}
			}
		}		
	}
}
