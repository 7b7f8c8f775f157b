/*
 * Serves a logged-in company's form for publishing a new job posting, and also answers the
 * city-list requests made while a work place is chosen. On first load Page_Load checks the
 * session, reads site settings, fills the area and job-type lists and prefills the contact fields
 * from the company account. On every request a non-empty provinceid sends control to
 * Post_CheckAreaCityID, which writes a plain-text list and ends the response. The city chosen on
 * the client travels in hid_WorkPlaceCity, and btn_Submit_Click joins it with the area into one
 * value before saving through PluralityDB.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Company
{
	public class Com_Plurality_Publish : System.Web.UI.Page
	{
		/// <summary>
		/// Site name and domain from Get_Site_Info, set only on the first, non-postback load.
		/// </summary>
		public	string	pub_WebName,pub_WebDomain;
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceArea;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.TextBox txt_JobName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobName;
		protected System.Web.UI.WebControls.RadioButtonList rbn_JobProperty;
		protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceArea;
		protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceCity;
		protected System.Web.UI.WebControls.DropDownList ddl_ValidityDays;
		protected System.Web.UI.WebControls.TextBox txt_Treatment;
		protected System.Web.UI.WebControls.TextBox txt_JobDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobDesc;
		protected System.Web.UI.WebControls.TextBox txt_Linkman;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		/// <summary>
		/// Written by the city list's client onchange handler; on submit the server reads the city
		/// from here, because ddl_WorkPlaceCity holds only the placeholder item on the server.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobType;
		protected System.Web.UI.WebControls.Label lbl_Error;

		/// <summary>
		/// Helpers used below: dsmsObj cleans submitted text, sysdb runs the lookup queries, and
		/// pludb stores the posting.
		/// </summary>
		Publics			dsmsObj	= new Publics();
		Database        sysdb   = new Database();
		PluralityDB		pludb   = new PluralityDB();

	

		
		/// <summary>
		/// The login check comes before the provinceid branch, so a city-list request from a
		/// session that is not logged in is redirected rather than answered.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.IsPostBack)
			{
				Test();//验证登录
				Get_Site_Info();		//站点初始化
				Load_WorkPlaceArea();	//载入工作地点
				// Changing the area calls the client function XmlPost_WorkPlaceCity; changing the
				// city copies its value into hid_WorkPlaceCity so the choice reaches the server on
				// submit.
				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
				Load_JobType();			//载入职位类型
			}
			// When provinceid is set, Post_CheckAreaCityID ends the response, so the rest of this
			// method runs only for ordinary page requests; otherwise the city list gets one
			// placeholder item with value 1000.
			if(!provinceid.Equals(""))	Post_CheckAreaCityID(provinceid);//Ajax载入工作地点
			else ddl_WorkPlaceCity.Items.Add(new ListItem("请选择","1000"));

			// Runs after the provinceid branch and only on first load, so a postback keeps the
			// contact fields as the user edited them.
			if(!this.IsPostBack)	BuildComPlurality(); //载入公司基本信息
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

		#region 载入职位类型
		/// <summary>
		/// Appends job types in Orderid order, with cnName as the text and Mid as the value, and
		/// closes the reader once every row is read.
		/// </summary>
		private void Load_JobType()
		{
			string sqlJobType="Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
			SqlDataReader dr_JobType=sysdb.ReaderRows(sqlJobType);
			while(dr_JobType.Read()){ ddl_JobType.Items.Add(new ListItem(dr_JobType["cnName"].ToString(),dr_JobType["Mid"].ToString()));}
			dr_JobType.Close();
		}
		#endregion

		#region 载入工作地点
		/// <summary>
		/// Binds every top-level place (Parentid 0) to the area list, with Pid as the value and
		/// cnPlaceName as the text.
		/// </summary>
		private void Load_WorkPlaceArea()
		{
			string		sqlWorkPlaceArea="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView	dv_WorkPlaceArea=new DataView ();
			dv_WorkPlaceArea=sysdb.ReaderDataView(sqlWorkPlaceArea);
			ddl_WorkPlaceArea.DataSource=dv_WorkPlaceArea;
			ddl_WorkPlaceArea.DataValueField="Pid";
			ddl_WorkPlaceArea.DataTextField="cnPlaceName";
			ddl_WorkPlaceArea.DataBind();
			dv_WorkPlaceArea.Dispose();
		}
		#endregion

		#region 客户端Ajax请求
		/// <summary>
		/// Answers with comma-separated "Pid|name" pairs for one place and its direct children,
		/// then ends the response so no page markup follows; an id with no rows gives an empty
		/// body.
		/// </summary>
		private void Post_CheckAreaCityID(string postString)
		{
			string strResponse="";
			long placeId;
			// Only a value that parses as a long is put into the query text; anything else gets an
			// empty body.
			if(!long.TryParse(postString,out placeId)){Response.Write(strResponse);Response.End();return;}
			// Ordering by Parentid puts a top-level area (Parentid 0) ahead of its children, whose
			// Parentid is the area's own Pid.
			string sqlString="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+placeId.ToString()+" or Parentid="+placeId.ToString()+" Order By Parentid Asc,Orderid Asc";
			DataSet ds_city=new DataSet();
			ds_city=sysdb.ReaderDataSet(sqlString);
			if(ds_city.Tables[0].Rows.Count!=0)
			{
				//载入第一个地区
				strResponse+=","+ds_city.Tables[0].Rows[0][0].ToString()+"|"+ds_city.Tables[0].Rows[0][1].ToString();
				// Child rows get a "- " prefix so they show under the area; e.g. rows (1001, A),
				// (1005, B), (1006, C) build ",1001|A,1005|- B,1006|- C".
				for(int i=1;i<ds_city.Tables[0].Rows.Count;i++)
				{
					strResponse+=","+ds_city.Tables[0].Rows[i][0].ToString()+"|- "+ds_city.Tables[0].Rows[i][1].ToString();
				}
				// Drops the leading comma, giving "1001|A,1005|- B,1006|- C".
				strResponse=strResponse.Substring(1);
			}
			Response.Write(strResponse);
			Response.End();
		}
		#endregion

		#region 获得登录状态
		/// <summary>
		/// Redirects to Login.aspx with the current path as Prevurl when either session key is
		/// missing; Response.Redirect ends the request, so no later step runs.
		/// </summary>
		private void Test()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());//未登录返回用户登陆
		}
		#endregion

		#region 获得企业连络信息
		/// <summary>
		/// Prefills the contact fields from the company account matched by the session Comid and
		/// comUsername; if no row comes back, the fields keep their markup values.
		/// </summary>
		void BuildComPlurality()
		{
			string comid,userId;
			CompanyDB compdb=new CompanyDB();
			if(Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());//未登录返回用户登陆
			comid=Session["Comid"].ToString();
			userId=Session["comUsername"].ToString();
			SqlDataReader dr=compdb.Company_Account_ReadBasic(comid,userId);
			if(dr.Read())
			{
				txt_Linkman.Text=dr["Linkman"].ToString();
				txt_Phone.Text=dr["Phone"].ToString();
				txt_Email.Text=dr["Email"].ToString();
			}
			dr.Close();
		}
		#endregion

		#region Button submit
		/// <summary>
		/// Each text goes through ReplaceString, and the description goes through
		/// ReplaceRichString, before Company_Plurality_Add. A return of "0" shows the error label
		/// and keeps the form; any other value writes a script alert and then opens
		/// Com_Plurality_Manage.aspx.
		/// </summary>
		protected void btn_Submit_Click(object sender,System.EventArgs e)
		{
			string comid,userId;
			string flag ;
			
			if(Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());//未登录返回用户登陆
			comid=Session["Comid"].ToString();
			userId=Session["comUsername"].ToString();
			string coJobName		=dsmsObj.ReplaceString(txt_JobName.Text.ToString());
			// The work place is stored as "area-city": area 1001 with hidden city 1005 gives
			// "1001-1005", which Com_Plurality_Update splits on the dash.
			string coWorkPlace		=dsmsObj.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString()+"-"+hid_WorkPlaceCity.Value.ToString());
			string coJobDesc		=dsmsObj.ReplaceRichString(txt_JobDesc.Text.ToString());
			string coTreatment		=dsmsObj.ReplaceString(txt_Treatment.Text.ToString());
			string coJobType		=dsmsObj.ReplaceString(ddl_JobType.SelectedValue.ToString());
			string coValidityDays	=dsmsObj.ReplaceString(ddl_ValidityDays.SelectedValue.ToString());
			string coJobProperty	=dsmsObj.ReplaceString(rbn_JobProperty.SelectedValue.ToString());
			string coLinkMan		=dsmsObj.ReplaceString(txt_Linkman.Text.ToString());
			string coPhone			=dsmsObj.ReplaceString(txt_Phone.Text.ToString());
			string coEmail			=dsmsObj.ReplaceString(txt_Email.Text.ToString());
			// An empty pay field is saved as a fixed default text instead of a blank.
			if(coTreatment	==""){coTreatment		="面议";}

			flag=pludb.Company_Plurality_Add(comid,userId,coJobName,coWorkPlace,coJobDesc,coTreatment,coJobType,coValidityDays,coJobProperty,coLinkMan,coPhone,coEmail,"0");
			if(flag=="0")	lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您提交的数据是否符合标准";
			else Response.Write("<script>alert('操作成功！');location.href='Com_Plurality_Manage.aspx';</script>");
		}
		#endregion

		#region 站点基本参数
		/// <summary>
		/// Reads site 0's settings. If WebState is "False", it writes CloseInfo as the whole
		/// response and ends it; otherwise it keeps the site name and domain. A null reader leaves
		/// both fields unset.
		/// </summary>
		void Get_Site_Info()
		{
			int pub_intSite = 0;
			Systems sysObj = new Systems();
			SqlDataReader sysRead = sysObj.System_Parameter_Title(pub_intSite.ToString());
			if(sysRead!=null)
			{
				if(sysRead["WebState"].ToString()=="False")	{Response.Write(sysRead["CloseInfo"].ToString());sysRead.Close();Response.End();}
				pub_WebName		= sysRead["WebName"].ToString();
				pub_WebDomain	= sysRead["WebDomain"].ToString();
				sysRead.Close();
			}
		}
		#endregion
		
		#region 省市联系传递数值
		/// <summary>
		/// A value kept in ViewState wins over the request, and Request's indexer searches the
		/// query string, form, cookies and server variables; an empty value in either place counts
		/// as absent.
		/// </summary>
		private string provinceid
		{
			//单独调用或者无地区传递参数
			get
			{
				//如果有回传值则获取回传值,否则取GET传递值
				if(ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")	return ViewState["provinceid"].ToString();
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="") return Request["provinceid"];
				else return "";
			}
			set
			{
				ViewState["provinceid"]=value;;//将传递数值加入ViewState
			}
		}
		#endregion


	}

}
