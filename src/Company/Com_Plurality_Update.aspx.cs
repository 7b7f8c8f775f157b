/*
 * Serves a logged-in company's form for editing one job posting, chosen by the numeric Pluid
 * request parameter, and answers city-list requests the same way the publish page does. On first
 * load it checks the session, reads site settings and fills the area and job-type lists.
 * Get_Com_Plurality then loads the posting, selects the stored values and rebuilds the city list
 * for the stored area. Each step that needs Pluid reads and checks it again from the request,
 * falling back to "0". btn_Submit_Click saves the edited fields through PluralityDB under the same
 * company, user and Pluid.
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
	public class Com_Plurality_Update : System.Web.UI.Page
	{
		/// <summary>
		/// Site name and domain from Get_Site_Info, set only on first load.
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
		/// Set by the city list's client handler and by Get_Com_Plurality; submit reads the city
		/// from here, not from ddl_WorkPlaceCity.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobType;
		protected System.Web.UI.WebControls.Label lbl_Error;

		Publics		dsmsObj	= new Publics();
		Database        sysdb   = new Database();
		PluralityDB		pludb   = new PluralityDB();

	

		// 在此处放置用户代码以初始化页面
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The login check runs first, so a city-list request without a login is redirected
			// instead of answered.
			if(!this.IsPostBack)
			{
				Test();//验证登录
				Get_Site_Info();	//站点初始化
				Load_WorkPlaceArea();
				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
				Load_JobType();
			}
			// A provinceid request is answered and ended by Post_CheckAreaCityID. Otherwise the
			// city list starts with a placeholder item (value 1000), which Get_Com_Plurality
			// clears when the posting has a stored work place.
			if(!provinceid.Equals(""))	Post_CheckAreaCityID(provinceid);//Ajax载入工作地点
			else ddl_WorkPlaceCity.Items.Add(new ListItem("请选择","1000"));

			// Runs after the lists are filled because it selects values in them; it runs on first
			// load only, so a postback keeps the user's edits.
			if(!this.IsPostBack)	Get_Com_Plurality(); //载入职位资料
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
		/// Must run before Get_Com_Plurality, which sets ddl_JobType.SelectedValue from the stored
		/// type and so needs the matching item.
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
		/// Binds the top-level places (Parentid 0) with Pid as the value; Get_Com_Plurality later
		/// selects the stored area among them.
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
		/// Gives the same reply as the publish page: "Pid|name" pairs joined by commas, with the
		/// area first and its children prefixed "- ", then the response ends. A non-numeric id
		/// gives an empty body.
		/// </summary>
		private void Post_CheckAreaCityID(string postString)
		{
			string strResponse="";
			long placeId;
			if(!long.TryParse(postString,out placeId)){Response.Write(strResponse);Response.End();return;}
			// Parentid ordering puts a top-level area (Parentid 0) before its children.
			string sqlString="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+placeId.ToString()+" or Parentid="+placeId.ToString()+" Order By Parentid Asc,Orderid Asc";
			DataSet ds_city=new DataSet();
			ds_city=sysdb.ReaderDataSet(sqlString);
			if(ds_city.Tables[0].Rows.Count!=0)
			{
				//载入第一个地区
				strResponse+=","+ds_city.Tables[0].Rows[0][0].ToString()+"|"+ds_city.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<ds_city.Tables[0].Rows.Count;i++)
				{
					strResponse+=","+ds_city.Tables[0].Rows[i][0].ToString()+"|- "+ds_city.Tables[0].Rows[i][1].ToString();
				}
				// Strips the leading comma left by the loop.
				strResponse=strResponse.Substring(1);
			}
			Response.Write(strResponse);
			Response.End();
		}
		#endregion

		#region 获得登录状态
		/// <summary>
		/// A Pluid that is absent, empty or fails IsNumeric becomes "0". Missing session keys
		/// redirect to Login.aspx, and Prevurl carries the Pluid so the same posting can be reached
		/// again.
		/// </summary>
		private void Test()
		{
			string Pluid="0";
			if(Request.Params["Pluid"]!=null && Request.Params["Pluid"].ToString()!="") if(dsmsObj.IsNumeric(Request.Params["Pluid"].ToString())) Pluid=dsmsObj.ReplaceString(Request.Params["Pluid"].ToString());
			if(Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString() + "?Pluid="+Pluid.ToString());//未登录返回用户登录
		}
		#endregion

		#region 载入职位资料
		/// <summary>
		/// Reads the posting by the session Comid, comUsername and Pluid. If no row comes back, the
		/// user is redirected to the shared error page with Param 2003 and a return link to
		/// Com_Plurality_Manage.aspx.
		/// </summary>
		private void Get_Com_Plurality()
		{
			//获得Pluid
			string Pluid="0";
			if(Request.Params["Pluid"]!=null && Request.Params["Pluid"].ToString()!="") if(dsmsObj.IsNumeric(Request.Params["Pluid"].ToString())) Pluid=dsmsObj.ReplaceString(Request.Params["Pluid"].ToString());
			//判断登录
			if(Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString() + "?Pluid="+Pluid.ToString());//未登录返回用户登录

			string comid,userId;
			comid=Session["Comid"].ToString();
			userId=Session["comUsername"].ToString();
			// With no valid Pluid in the request, the read is made for id 0.
			SqlDataReader dr=pludb.Company_Plurality_Read(comid,userId,System.Convert.ToInt32(Pluid));
			if(dr.Read())
			{
				string strJobType=dr["JobType"].ToString();
				// DBNull.Value.ToString() is the empty string, so an empty or null column leaves
				// the list's default selection in place.
				if(strJobType!=System.DBNull.Value.ToString()) ddl_JobType.SelectedValue=strJobType;

				string strJobProperty=dr["JobProperty"].ToString();
				if(strJobProperty!=System.DBNull.Value.ToString()) rbn_JobProperty.SelectedValue=strJobProperty;

				string strValidityDays	=dr["ValidityDays"].ToString();
				if(strValidityDays!=System.DBNull.Value.ToString()) ddl_ValidityDays.SelectedValue=strValidityDays;

				string strWorkPlace=dr["WorkPlace"].ToString();
				if(strWorkPlace!=System.DBNull.Value.ToString())
				{
					//定位省市
					string[] workPlace=strWorkPlace.Split(char.Parse("-"));
					ddl_WorkPlaceArea.SelectedValue=workPlace[0];
					//根据省市data其余数据
					ddl_WorkPlaceCity.Items.Clear();
					long areaId;
					if(long.TryParse(workPlace[0],out areaId))
					{
						// This query orders by Pid, unlike Post_CheckAreaCityID, so the area row
						// is found by comparing its Pid with the stored area rather than by
						// position; only that row gets no "- " prefix.
						string sqlWorkPlaceCity="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+areaId.ToString()+" or Parentid="+areaId.ToString()+" Order By Pid Asc,Orderid Asc";
						SqlDataReader dr_WorkPlaceCity=sysdb.ReaderRows(sqlWorkPlaceCity);
						while(dr_WorkPlaceCity.Read())
						{   
							if(workPlace[0]==dr_WorkPlaceCity["Pid"].ToString())ddl_WorkPlaceCity.Items.Add(new ListItem(dr_WorkPlaceCity["cnPlaceName"].ToString(),dr_WorkPlaceCity["Pid"].ToString()));
							else ddl_WorkPlaceCity.Items.Add(new ListItem("- "+dr_WorkPlaceCity["cnPlaceName"].ToString(),dr_WorkPlaceCity["Pid"].ToString()));
						}
						dr_WorkPlaceCity.Close();
					}
					//定位市区
					if(workPlace[1]!="")
					{
						for(int i=0;i<ddl_WorkPlaceCity.Items.Count;i++)
						{
							if(ddl_WorkPlaceCity.Items[i].Value.ToString()==workPlace[1])
							{
								ddl_WorkPlaceCity.SelectedValue=workPlace[1];
								// Copying into the hidden field matters because submit reads the
								// city from hid_WorkPlaceCity; without this, an untouched city
								// list would save "1001-".
								hid_WorkPlaceCity.Value=workPlace[1];//隐藏HTML栏自动定位
							}
						}
					}
				}
				txt_JobName.Text = dr["JobName"].ToString();
				txt_Treatment.Text = dr["Treatment"].ToString();
				txt_JobDesc.Text = dr["JobDesc"].ToString();
				txt_Linkman.Text = dr["Linkman"].ToString();
				txt_Phone.Text = dr["Phone"].ToString();
				txt_Email.Text = dr["Email"].ToString();
				dr.Close();
			}
			else
			{
				Response.Redirect("../Public/Error.aspx?Param=2003&Prevurl=../Company/Com_Plurality_Manage.aspx");
				Response.End();
			}
		}

		#endregion

		#region Button submit
		/// <summary>
		/// Reads Pluid again with the same numeric check, then saves every field for that Pluid
		/// under the session company and user. The text cleaning, the area-city join and the
		/// empty-pay default follow the publish page. A return of "0" shows the error label and
		/// keeps the form; any other value alerts and opens Com_Plurality_Manage.aspx.
		/// </summary>
		protected void btn_Submit_Click(object sender,System.EventArgs e)
		{
			//获得Pluid
			string Pluid="0";
			if(Request.Params["Pluid"]!=null && Request.Params["Pluid"].ToString()!="")if(dsmsObj.IsNumeric(Request.Params["Pluid"].ToString()))Pluid=dsmsObj.ReplaceString(Request.Params["Pluid"].ToString());
			//判断登录
			if(Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString() + "?Pluid="+Pluid.ToString());//未登录返回用户登录
			
			string		flag;
			string comid,userId;
			comid=Session["Comid"].ToString();
			userId=Session["comUsername"].ToString();
			string coJobName		=dsmsObj.ReplaceString(txt_JobName.Text.ToString());
			// The city comes from hid_WorkPlaceCity, set either by Get_Com_Plurality or by the
			// client handler when the city changes.
			string coWorkPlace		=dsmsObj.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString()+"-"+hid_WorkPlaceCity.Value.ToString());
			string coJobDesc		=dsmsObj.ReplaceRichString(txt_JobDesc.Text.ToString());
			string coTreatment		=dsmsObj.ReplaceString(txt_Treatment.Text.ToString());
			string coJobType		=dsmsObj.ReplaceString(ddl_JobType.SelectedValue.ToString());
			string coValidityDays	=dsmsObj.ReplaceString(ddl_ValidityDays.SelectedValue.ToString());
			string coJobProperty	=dsmsObj.ReplaceString(rbn_JobProperty.SelectedValue.ToString());
			string coLinkMan		=dsmsObj.ReplaceString(txt_Linkman.Text.ToString());
			string coPhone			=dsmsObj.ReplaceString(txt_Phone.Text.ToString());
			string coEmail			=dsmsObj.ReplaceString(txt_Email.Text.ToString());
			// Empty pay is saved as the same fixed default text the publish page uses.
			if(coTreatment	==""){coTreatment		="面议";}

			flag=pludb.Company_Plurality_Update(comid,userId,Pluid,coJobName,coWorkPlace,coJobDesc,coTreatment,coJobType,coValidityDays,coJobProperty,coLinkMan,coPhone,coEmail);
			if(flag=="0")	lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您提交的数据是否符合标准";
			else Response.Write("<script>alert('操作成功！');location.href='Com_Plurality_Manage.aspx';</script>");
		}
		#endregion

		#region 站点基本参数
		/// <summary>
		/// Reads site 0's settings: a WebState of "False" writes CloseInfo and ends the response,
		/// and otherwise the name and domain are kept.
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
		/// A ViewState value comes first, then provinceid from any collection Request searches; an
		/// empty value counts as absent.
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
