/*
 * Lets a logged-in campus account view and edit its basic profile. On the first request the page
 * checks the session, reads site parameters, fills the year, month and province lists, and then
 * GetRecord loads the saved profile and rebuilds the city list under the saved province. Any
 * request that carries a provinceid value in view state or the request is answered by Xml_Get with
 * a plain-text city list, and the response ends there. The city choice is copied by script into
 * hid_LocusCity, which is what btn_Submit_Click saves after checking that no other username
 * already uses the email.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Mail;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using DranoVio.Components;


namespace DranoVio.Campus
{
	/// <summary>
	/// Cam_Account_Basic 的摘要说明。
	/// </summary>
	public class Cam_Account_Basic : System.Web.UI.Page
	{
		Publics	publicFun	= new Publics();
		Database	dataFun			= new Database();
		CampusDB		camFun				= new CampusDB();
		Systems	sparaFun		= new Systems();

		public	string	pub_WebName;
		public	string	pub_WebDomain;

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

		// 省份编号
		private string p_Provinceid
		{
			get
			{
				if(ViewState["provinceid"]!=null&&ViewState["provinceid"].ToString()!="")
					return ViewState["provinceid"].ToString();
				else if(Request["provinceid"]!=null&&Request["provinceid"].ToString()!="")
					return Request["provinceid"];
				else
					return "";
			}
			set
			{
				ViewState["provinceid"]	= value;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				//登陆检测
				UserLogin();

				// 系统参数标题
				Par_Title();

				// 日期
				Set_Date();

				// 可选城市列表
				Set_City();

				// Changing the area calls the client function XmlPost_LocusCity. Changing the city
				// copies its value into hid_LocusCity, so the chosen city reaches the server
				// through the hidden field.
				ddl_LocusArea.Attributes.Add("onchange","XmlPost_LocusCity(this);");
				ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
			}

			// This runs on every request, postbacks included. A request with a provinceid is fully
			// answered by Xml_Get, which ends the response, so the normal page never renders for
			// it. Without one, a placeholder city with value 1000 is added, and GetRecord later
			// clears it if a saved area exists.
			if(p_Provinceid!="")
			{
				Xml_Get(p_Provinceid);
			}
			else
			{
				ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));
			}

			if(!Page.IsPostBack)
			{
				//读取记录
				GetRecord();
			}
		}

		// 登陆检测
		private void UserLogin()
		{
			// Both session keys are required. Response.Redirect ends the current response, so
			// nothing after it runs for a visitor who is not logged in.
			if(this.Session["Camid"]==null||this.Session["camUsername"]==null)
				Response.Redirect("../Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}

		// 系统参数标题
		private void Par_Title()
		{
			int		spid	= 0;
			Systems	sparaFun	= new Systems();

			SqlDataReader	sdr;

			sdr	= sparaFun.System_Parameter_Title(spid.ToString());

			if(sdr!=null)
			{
				// Same closed-site check as the other pages: the message is written and
				// Response.End stops processing.
				if(sdr["WebState"].ToString()=="False")
				{
					Response.Write(sdr["CloseInfo"].ToString());
					sdr.Close();
					Response.End();
				}

				pub_WebName		= sdr["WebName"].ToString();
				pub_WebDomain	= sdr["WebDomain"].ToString();

				sdr.Close();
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

		// 读取记录
		private void GetRecord()
		{
			// Repeated here because the next lines read both session values directly.
			if(this.Session["Camid"]==null||this.Session["camUsername"]==null)
				Response.Redirect("../Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string	strSql;

			string	camid	= this.Session["Camid"].ToString();
			string	username	= this.Session["camUsername"].ToString();

			SqlDataReader sdr	= camFun.Campus_Account_Basic(camid,username);

			// If no row is read, the fields stay blank. The reader is closed in either case at the
			// end.
			if(sdr.Read())
			{
				// 基本信息

				txt_SchoolName.Text	= sdr["SchoolName"].ToString();
				txt_Email.Text		= sdr["Email"].ToString();
				txt_SchoolDesc.Text	= sdr["SchoolDesc"].ToString();
				txt_Linkman.Text	= sdr["Linkman"].ToString();
				txt_Phone.Text		= sdr["Phone"].ToString();
				txt_Fax.Text		= sdr["Fax"].ToString();
				txt_Postcode.Text	= sdr["Postcode"].ToString();
				txt_Website.Text	= sdr["Website"].ToString();
				txt_Address.Text	= sdr["Address"].ToString();

				// 学校性质
				string	property	= sdr["Property"].ToString();

				// A stored "0" or empty value leaves the default selection. Any other value must
				// match an existing list item, because assigning an unknown SelectedValue throws.
				if(property != System.DBNull.Value.ToString()&&property!="0")
					ddl_Property.SelectedValue	= property;

				// 校属
				string	employee	= sdr["Employee"].ToString();

				if(employee != System.DBNull.Value.ToString()&&employee!="0")
					ddl_Employee.SelectedValue	= employee;

				// 成立时间
				string	exsistdate	= sdr["ExistDate"].ToString();

				// ExistDate is expected in the "year-month" form that the submit handler composes,
				// for example "2001-9". Both parts must be among the items built by Set_Date.
				if(exsistdate != System.DBNull.Value.ToString())
				{
					string[]	exsarr	= exsistdate.Split('-');

					ddl_ExistYear.SelectedValue	= exsarr[0].ToString();
					ddl_ExistMonth.SelectedValue = exsarr[1].ToString();
				}

				// 所在地
				string	locusarea	= sdr["LocusArea"].ToString();
				string	locuscity	= sdr["LocusCity"].ToString();

				if(locusarea != System.DBNull.Value.ToString())
				{
					ddl_LocusArea.SelectedValue	= locusarea;

					// The list is rebuilt from the saved area and its children. The row whose Pid
					// equals the area is shown plain, and child rows get a "- " prefix.
					ddl_LocusCity.Items.Clear();
					int	count; 
					strSql	= "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+locusarea+" or Parentid="+locusarea+" Order By Pid Asc,Orderid Asc";
					SqlDataReader sdr_City	= dataFun.ReaderRows(strSql);
					while(sdr_City.Read())
					{
						if(locusarea == sdr_City["Pid"].ToString())
							ddl_LocusCity.Items.Add(new ListItem(sdr_City["cnPlaceName"].ToString(),sdr_City["Pid"].ToString()));
						else
							ddl_LocusCity.Items.Add(new ListItem("- "+sdr_City["cnPlaceName"].ToString(),sdr_City["Pid"].ToString()));
					}
					sdr_City.Close();

					// The saved city is selected only if it appears in the rebuilt list. It is
					// also mirrored into hid_LocusCity, so submitting the form unchanged keeps the
					// same city.
					if(locuscity != System.DBNull.Value.ToString())
					{
						for(count=0;count<ddl_LocusCity.Items.Count;count++)
						{
							if(ddl_LocusCity.Items[count].Value.ToString()==locuscity)
							{
								ddl_LocusCity.SelectedValue	= locuscity;
								hid_LocusCity.Value			= locuscity;
							}
						}
					}
				}
			}
			sdr.Close();
		}

		// 月 年选项
		private void Set_Date()
		{
			int		begin_year;
			int		year;

			begin_year	= 1900;
			// Years run from next year down to 1900, newest first. The same variable is then
			// reused to add months 1 through 12.
			year	= Convert.ToInt32(DateTime.Now.Year.ToString())+1;

			for(;year>=begin_year;year=year-1)
				ddl_ExistYear.Items.Add(new ListItem(year.ToString(),year.ToString()));

			for(year=1;year<=12;year++)
				ddl_ExistMonth.Items.Add(new ListItem(year.ToString(),year.ToString()));
		}

		// 学校所在地
		private void Set_City()
		{
			string	strSql;

			// Only top-level places (Parentid 0) fill the area list, with Pid as the value and
			// cnPlaceName as the text.
			strSql	= "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";

			DataView	dv	= new DataView();
			dv	= dataFun.ReaderDataView(strSql);

			ddl_LocusArea.DataSource		= dv;
			ddl_LocusArea.DataValueField	= "Pid";
			ddl_LocusArea.DataTextField	= "cnPlaceName";
			ddl_LocusArea.DataBind();

			dv.Dispose();
		}
		
		// 输出xml
		private void Xml_Get(string p0)
		{

			string strReturn	="";
			string strSql;
			int	i;
			int	pid;

			// A provinceid that is not an integer ends the response with an empty body, so only a
			// parsed integer reaches the query text.
			if(!int.TryParse(p0, out pid))
			{
				Response.End();
			}
		
			strSql	= "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+pid.ToString()+" or Parentid="+pid.ToString()+" Order By Parentid Asc,Orderid Asc";

			DataSet ds=new DataSet();   
			ds	= dataFun.ReaderDataSet(strSql);

			// Each row is appended as ",id|name", with "- " before the name for every row after
			// the first. Substring(1) then drops the leading comma. For example, rows (5,A) and
			// (51,B) give "5|A,51|- B". With no rows, an empty body is written.
			if(ds.Tables[0].Rows.Count!=0)
			{
				strReturn	+=","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for (i=1;i<ds.Tables[0].Rows.Count;i++)   
				{   
					strReturn	+= ","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
				}
				strReturn	= strReturn.Substring(1);
			}

			Response.Write(strReturn);
			Response.End();
		}

		// 修改
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if(this.Session["Camid"]==null||this.Session["camUsername"]==null)
				Response.Redirect("../Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string	strSql;
			string	returnStr;

			string	camid		= this.Session["Camid"].ToString();
			string	username	= this.Session["camUsername"].ToString();

			// 传递参数初始化
			string	schoolname	= publicFun.ReplaceString(txt_SchoolName.Text.ToString());
			string	email		= publicFun.ReplaceString(txt_Email.Text.ToString());
			string	property	= publicFun.ReplaceString(ddl_Property.SelectedValue.ToString());
			string	employee	= publicFun.ReplaceString(ddl_Employee.SelectedValue.ToString());
			string	locusarea	= publicFun.ReplaceString(ddl_LocusArea.SelectedValue.ToString());
			// The city is read from the hidden field, which both the city list's onchange script
			// and GetRecord keep in step with the selection.
			string	locuscity	= publicFun.ReplaceString(hid_LocusCity.Value.ToString());
			string	existdate;
			string	schooldesc	= publicFun.ReplaceRichString(txt_SchoolDesc.Text.ToString());
			string	linkman		= publicFun.ReplaceString(txt_Linkman.Text.ToString());
			string	phone		= publicFun.ReplaceString(txt_Phone.Text.ToString());
			string	fax			= publicFun.ReplaceString(txt_Fax.Text.ToString());
			string	postcode	= publicFun.ReplaceString(txt_Postcode.Text.ToString());
			string	website		= publicFun.ReplaceString(txt_Website.Text.ToString());
			string	address		= publicFun.ReplaceString(txt_Address.Text.ToString());

			// This produces the "year-month" string that GetRecord later splits on '-'.
			existdate	= publicFun.ReplaceString(ddl_ExistYear.SelectedValue.ToString()+"-"+ddl_ExistMonth.SelectedValue.ToString());

			// If any other username already has this email, an alert is shown, the browser goes
			// back, and no update is made.
			strSql	= "Select Email From [bst_Campus_Account] Where Username<>'"+username.ToString()+"' And Email='"+email.ToString()+"'";
			
			if(dataFun.ReaderFlag(strSql))
			{
				Response.Write("<script>alert('该邮件地址已被其他用户占用，请使用其他邮件地址！');history.back(-1);</script>");
			}
			else
			{
				returnStr	= camFun.Campus_Account_BasicUpdate(camid,username,schoolname,email,property,employee,locusarea,locuscity,existdate,schooldesc,linkman,phone,fax,postcode,website,address);
				
				// Only the result "1" counts as success, which shows an alert and reloads the
				// page. Any other result shows the error label instead.
				if(returnStr=="1")
					Response.Write("<script>alert('操作成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"';</script>");
				else
					lbl_Error.Text	= "<br><br>保存失败！请检测您填写的数据是否符合标准";
			}
		}
	}
}
