/*
 * Lets a logged-in campus user edit one student record. On first load it checks the session and
 * reads the site settings. It then fills the date, degree, place and job lists, attaches onchange
 * handlers for the cascading dropdowns, and loads the stored record into the form. Any request
 * carrying homeplaceid, wishjobid or provinceid instead gets a plain-text list of that entry and
 * its children, and the response ends there. On submit, the composite fields are joined into
 * dash-separated strings such as year-month-day and passed to the campus data layer, and Cam_Read
 * splits those same strings when refilling the form.
 */
namespace DranoVio.Campus
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		Cam_Student_Update 的摘要说明。
	/// </summary>
	public class Cam_Student_Update : System.Web.UI.Page
	{
	/// <summary>
	/// Set from the site parameter row by Systems_Title. That method runs only on first load, so on
	/// postbacks both fields stay null.
	/// </summary>
	public string pub_WebName,pub_WebDomain;  //网站名称，网站域名

	protected TextBox txt_Realname;
	protected RequiredFieldValidator rfv_Realname;
	protected RadioButtonList rbn_Sex;
	protected RequiredFieldValidator rfv_Sex;
	protected DropDownList ddl_Marriage;
	protected DropDownList ddl_BirthYear;
	protected DropDownList ddl_BirthMonth;
	protected DropDownList ddl_BirthDay;
	protected DropDownList ddl_HomePlaceArea;
	protected DropDownList ddl_HomePlaceCity;
	protected RangeValidator rav_HomePlaceArea;
	protected RangeValidator rav_HomePlaceCity;
	protected DropDownList ddl_Degree;
	protected TextBox txt_Specialty;
	protected DropDownList ddl_BYear;
	protected DropDownList ddl_BMonth;
	protected Button btn_Submit;
	protected Label lbl_Error;
	protected RequiredFieldValidator rfv_Specialty;
	protected DropDownList ddl_WishJobType;
	protected DropDownList ddl_WishJob;
	protected RangeValidator rav_WishJobType;
	protected RangeValidator rav_WishJob;
	protected DropDownList ddl_WishPay;
	protected TextBox txt_OnJobDate;
	/// <summary>
	/// Holds the chosen child job. The onchange handler on ddl_WishJob and Cam_Read both write it,
	/// and btn_Submit_Click saves this value rather than the dropdown's own selection.
	/// </summary>
	protected HtmlInputHidden hid_WishJob;
	protected DropDownList ddl_WishWorkPlaceArea;
	protected DropDownList ddl_WishWorkPlaceCity;
	protected RangeValidator rav_WishWorkPlaceArea;
	/// <summary>
	/// Holds the chosen work-place city. It is written by the ddl_WishWorkPlaceCity onchange
	/// handler and by Cam_Read, and it is read on submit.
	/// </summary>
	protected HtmlInputHidden hid_WishWorkPlaceCity;
	protected RequiredFieldValidator rfv_WishPay;
	protected TextBox txt_GradeDesc;
	protected RequiredFieldValidator rfv_GradeDesc;
	protected TextBox txt_WorkDesc;
	protected RequiredFieldValidator rfv_WorkDesc;
	protected TextBox txt_SkillDesc;
	protected RequiredFieldValidator rfv_SkillDesc;
	protected TextBox txt_CertDesc;
	protected TextBox txt_Memo;
	protected TextBox txt_Phone;
	protected RequiredFieldValidator rfv_Phone;
	protected RegularExpressionValidator rev_Phone;
	protected TextBox txt_Email;
	protected RequiredFieldValidator rfv_Email;
	protected RegularExpressionValidator rev_Email;
	protected TextBox txt_Mt;
	protected TextBox txt_Postcode;
	protected RegularExpressionValidator rev_PostCode;
	protected TextBox txt_Address;
	protected TextBox txt_PhotoUrl;
	protected HtmlInputButton btn_UpLoad;
	/// <summary>
	/// Holds the chosen home city. It is written by the ddl_HomePlaceCity onchange handler and by
	/// Cam_Read, and it is read on submit.
	/// </summary>
	protected HtmlInputHidden hid_HomePlaceCity;

	Components.Publics          cm  = new Components.Publics();
	Components.Database         dl  = new Components.Database();
	/// <summary>
	/// Used by Cam_Read and btn_Submit_Click to read and save the record keyed by Param, the
	/// session campus id and the user name.
	/// </summary>
	Components.CampusDB   dl_cam  = new Components.CampusDB();

	//*****变量定义
	private string Fv_HomePlaceid
	{
		// A non-empty ViewState value wins. Otherwise the Request indexer value is used, which
		// searches query string, form, cookies and server variables. An empty string means neither
		// is set.
		get
		{	if (ViewState["homeplaceid"]!=null && ViewState["homeplaceid"].ToString()!="")
				return ViewState["homeplaceid"].ToString();
			else if (Request["homeplaceid"]!=null && Request["homeplaceid"].ToString()!="")
				return Request["homeplaceid"];
			else
				return "";}
		// Writes only the ViewState slot, which the getter then prefers over the request value.
		set
		{ViewState["homeplaceid"]=value;}
	}
	/// <summary>
	/// Same lookup as Fv_HomePlaceid, for the key wishjobid.
	/// </summary>
	private string Fv_WishJobid
	{
		get
		{	if (ViewState["wishjobid"]!=null && ViewState["wishjobid"].ToString()!="")
				return ViewState["wishjobid"].ToString();
			else if (Request["wishjobid"]!=null && Request["wishjobid"].ToString()!="")
				return Request["wishjobid"];
			else
				return "";}
		set
		{ViewState["wishjobid"]=value;}
	}
	/// <summary>
	/// Same lookup, for the key provinceid, which drives the wished work-place city list rather
	/// than the home city list.
	/// </summary>
	private string Fv_Provinceid
	{
		get
		{	if (ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
				return ViewState["provinceid"].ToString();
			else if (Request["provinceid"]!=null && Request["provinceid"].ToString()!="")
				return Request["provinceid"];
			else
				return "";}
		set
		{ViewState["provinceid"]=value;}
	}

	//窗体初始化事件
	private void Page_Load(object sender, System.EventArgs e)
	{
		// First-load setup. Postbacks skip it, so the session check here does not cover them;
		// btn_Submit_Click repeats the check.
		if( !this.Page.IsPostBack )
		{
			//验证登录函数
			LoginCampusSQL();

			//系统显示设置函数
			Systems_Title();

			//注入年份,月份,几号
			Cam_InjectionYMD();

			//注入毕业年份,月份
			Cam_InjectionYM();

			//注入学历
			Cam_InjectionDegree();
			
			//注入地区
			Cam_InjectionPlaceArea();
			// Changing the area calls XmlPost_HomePlaceCity. Changing the city copies its value
			// into hid_HomePlaceCity, which is what the submit handler saves.
			ddl_HomePlaceArea.Attributes.Add("onchange", "XmlPost_HomePlaceCity(this);" );
			ddl_HomePlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_HomePlaceCity.value=this.options[this.selectedIndex].value;" );

			//注入职位
			Cam_InjectionWishJob();
			// Same cascade for jobs: the type change calls XmlPost_WishJob, and the sub-job change
			// copies its value into hid_WishJob.
			ddl_WishJobType.Attributes.Add("onchange", "XmlPost_WishJob(this);");
			ddl_WishJob.Attributes.Add("onchange", "javascript:document.Form1.hid_WishJob.value=this.options[this.selectedIndex].value;" );

			//注入工作地区
			Cam_InjectionWishWorkPlaceArea();
			// Same cascade for wished work places, feeding hid_WishWorkPlaceCity.
			ddl_WishWorkPlaceArea.Attributes.Add("onchange", "XmlPost_WishWorkPlaceCity(this);" );
			ddl_WishWorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WishWorkPlaceCity.value=this.options[this.selectedIndex].value;" );

		}

		// Runs on every request, postbacks included. When homeplaceid is set,
		// Cam_HomePlaceCitylist writes the list and ends the response, so nothing below runs,
		// including Cam_Read. Otherwise a placeholder item with value 1000 is appended.
		if (Fv_HomePlaceid != "") 
		{ Cam_HomePlaceCitylist(Fv_HomePlaceid); }
		else
		{ ddl_HomePlaceCity.Items.Add(new ListItem("请选择","1000")); }

		// Same pattern for the job sub-list, keyed by wishjobid.
		if (Fv_WishJobid != "") 
		{ Cam_WishJobSublist(Fv_WishJobid); }
		else
		{ ddl_WishJob.Items.Add(new ListItem("请选择","1000")); }

		// Same pattern for the work-place city list, keyed by provinceid.
		if (Fv_Provinceid != "") 
		{ Cam_WishWorkPlaceCitylist(Fv_Provinceid); }
		else
		{ ddl_WishWorkPlaceCity.Items.Add(new ListItem("请选择","1000")); }

		// Must stay after the placeholder steps. Cam_Read clears the child dropdowns and rebuilds
		// them from the stored record; run earlier, the placeholder would be appended after the
		// restored items.
		if( !this.Page.IsPostBack )
		{
		//********关联控件数据填充(这段程序一定要放在最下面)********
			//用学生信息填表
			Cam_Read();
		}
	}

	//验证登录函数
	private void LoginCampusSQL()
	{
		string Param;
		Param="0";
		// Param stays "0" unless Mid is present and passes cm.IsNumeric, in which case it takes
		// the cm.ReplaceString result.
		if (Request.Params["Mid"]!=null && cm.IsNumeric(Request.Params["Mid"].ToString()))
		{Param=cm.ReplaceString(Request.Params["Mid"].ToString());}

		if(Session["Camid"]==null || Session["camUsername"]==null)
		{
			// Response.Redirect with one argument ends the current response, so nothing after this
			// runs when Camid or camUsername is missing from the session. PrevUrl carries the
			// current path plus ?Mid=Param.
			Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + Param);
		}
	}

	//系统显示设置函数
	private void Systems_Title()
	{
		int Pid=0;
		DranoVio.Components.Systems DB_sys = new DranoVio.Components.Systems();
		// Site parameters are requested for id 0.
		SqlDataReader dr = DB_sys.System_Parameter_Title(Pid.ToString());
		if(dr!=null)
		{
			// When the site is closed, the close message is written and the response ends. The
			// reader is closed before the response ends.
			if (dr["WebState"].ToString()=="False")
			{ Response.Write(dr["CloseInfo"].ToString()); dr.Close(); Response.End(); }
			if(dr!=null)
			{
				// Copies the site name and domain into the public fields, then closes the reader.
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
			}
		}
	}
	#region Web 窗体设计器生成的代码
	/// <summary>
	/// InitializeComponent attaches Page_Load to Load before base.OnInit runs.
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

	//**********注入年份,月份,几号
	private void Cam_InjectionYMD()
	{
		// All three bounds are offsets from the server's current year.
		int sintFirstYear = Convert.ToInt32(System.DateTime.Now.Year.ToString())-100;
		int sintLastYear = Convert.ToInt32(System.DateTime.Now.Year.ToString())-16;
		int sintThisYear = Convert.ToInt32(System.DateTime.Now.Year.ToString())-24;
		
		// Descending, so the newest allowed year comes first. With current year Y the list holds
		// Y-16 down to Y-100 (85 entries), and Y-24 is preselected.
		for (int n=sintLastYear;n>=sintFirstYear;n-- )
		{ddl_BirthYear.Items.Add(new ListItem(n.ToString(), n.ToString()));}

		ddl_BirthYear.SelectedValue=sintThisYear.ToString();

		for (int n=1;n<=12;n++)
		{ddl_BirthMonth.Items.Add(new ListItem(n.ToString(), n.ToString()));}

		// Days 1 to 31 are offered for every month; nothing ties the day to the chosen month.
		for (int n=1;n<=31;n++)
		{ddl_BirthDay.Items.Add(new ListItem(n.ToString(), n.ToString()));}
	}

	//**********注入年份,月份
	private void Cam_InjectionYM()
	{
		int sintFirstYear = Convert.ToInt32(System.DateTime.Now.Year.ToString())-70;
		int sintLastYear = Convert.ToInt32(System.DateTime.Now.Year.ToString())+5;
		int sintThisYear = Convert.ToInt32(System.DateTime.Now.Year.ToString());
		
		// With current year Y the list runs from Y+5 down to Y-70 (76 entries). Y is preselected,
		// and month 7 is preselected below.
		for (int n=sintLastYear;n>=sintFirstYear;n-- )
		{ddl_BYear.Items.Add(new ListItem(n.ToString(), n.ToString()));}

		ddl_BYear.SelectedValue=sintThisYear.ToString();

		for (int n=1;n<=12;n++)
		{ddl_BMonth.Items.Add(new ListItem(n.ToString(), n.ToString()));}
		ddl_BMonth.SelectedValue="7";
	}

	//********注入地区
	private void Cam_InjectionPlaceArea()
	{
		// Only top-level places (Parentid 0), in Orderid order; the item value is Pid and the text
		// is cnPlaceName.
		string SqlCamPlace="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
		DataView DV_Res = new DataView();
		DV_Res = dl.ReaderDataView(SqlCamPlace);
		ddl_HomePlaceArea.DataSource = DV_Res;
		ddl_HomePlaceArea.DataValueField="Pid";
		ddl_HomePlaceArea.DataTextField="cnPlaceName";
		ddl_HomePlaceArea.DataBind();
		DV_Res.Dispose();
	}

	//********通过pid 取得地区最基本信息,并输出数据
	private void Cam_HomePlaceCitylist(string pid)
	{
		string rtStr="";
		int intPid;
		// A pid that does not parse leaves intPid at 0, so the query then matches Pid 0 or every
		// top-level row. Either way the SQL text gets an integer.
		int.TryParse(pid, out intPid);

		// Matches the place itself and its direct children. Ordering by Parentid puts a top-level
		// place (Parentid 0) ahead of its children, whose Parentid equals pid.
		string sqlCamPList = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + intPid.ToString() + " or Parentid=" + intPid.ToString() + " Order By Parentid Asc,Orderid Asc";
		DataSet da_CamPList = new DataSet();
		da_CamPList = dl.ReaderDataSet(sqlCamPList);
		if (da_CamPList.Tables[0].Rows.Count != 0)
		{
			// The first row gets no prefix and each later row gets "- ". Each entry is preceded by
			// a comma, which Substring(1) strips. Example: rows (3,A), (31,B), (32,C) give
			// "3|A,31|- B,32|- C".
			rtStr = rtStr + ',' + da_CamPList.Tables[0].Rows[0][0].ToString() + "|" + da_CamPList.Tables[0].Rows[0][1].ToString();
			for (int i=1; i < da_CamPList.Tables[0].Rows.Count; i++)
			{
				rtStr = rtStr + ',' + da_CamPList.Tables[0].Rows[i][0].ToString() + "|- " + da_CamPList.Tables[0].Rows[i][1].ToString();
			}
			rtStr=rtStr.Substring(1);
		}
		// An empty result writes an empty body. Response.End stops the page here, so control never
		// returns to Page_Load.
		Response.Write(rtStr);
		Response.End();
	}

	//********注入学历
	private void Cam_InjectionDegree()
	{
		string SqlDegree="Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
		DataView DV_Res = new DataView();
		DV_Res = dl.ReaderDataView(SqlDegree);
		ddl_Degree.DataSource = DV_Res;
		ddl_Degree.DataTextField="cnName";
		ddl_Degree.DataValueField="Mid";
		ddl_Degree.DataBind();
		// Preselects the degree whose Mid is 60. If no such row exists, the SelectedValue setter
		// throws after DataBind.
		ddl_Degree.SelectedValue="60";
		DV_Res.Dispose();
	}

	//********注入职位
	private void Cam_InjectionWishJob()
	{
		string SqlCamJob="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
		DataView DV_Res = new DataView();
		DV_Res = dl.ReaderDataView(SqlCamJob);
		ddl_WishJobType.DataSource = DV_Res;
		ddl_WishJobType.DataValueField="Jid";
		ddl_WishJobType.DataTextField="cnJobName";
		ddl_WishJobType.DataBind();
		DV_Res.Dispose();
	}

	//********通过jid 取得职位
	private void Cam_WishJobSublist(string jid)
	{
		// Same text format and early end as Cam_HomePlaceCitylist, over bst_System_JobType keyed
		// by Jid.
		string rtStr="";
		int intJid;
		int.TryParse(jid, out intJid);

		string sqlCamJobList = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + intJid.ToString() + " or Parentid=" + intJid.ToString() + " Order By Parentid Asc,Orderid Asc";
		DataSet da_CamJobList = new DataSet();
		da_CamJobList = dl.ReaderDataSet(sqlCamJobList);
		if (da_CamJobList.Tables[0].Rows.Count != 0)
		{
			rtStr = rtStr + ',' + da_CamJobList.Tables[0].Rows[0][0].ToString() + "|" + da_CamJobList.Tables[0].Rows[0][1].ToString();
			for (int i=1; i < da_CamJobList.Tables[0].Rows.Count; i++)
			{
				rtStr = rtStr + ',' + da_CamJobList.Tables[0].Rows[i][0].ToString() + "|- " + da_CamJobList.Tables[0].Rows[i][1].ToString();
			}
			rtStr=rtStr.Substring(1);
		}
		Response.Write(rtStr);
		Response.End();
	}

	//********注入工作地区
	private void Cam_InjectionWishWorkPlaceArea()
	{
		// Same top-level place query as the home area, bound to the wished work-place area
		// dropdown.
		string SqlCamAddress="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
		DataView DV_Res = new DataView();
		DV_Res = dl.ReaderDataView(SqlCamAddress);
		ddl_WishWorkPlaceArea.DataSource = DV_Res;
		ddl_WishWorkPlaceArea.DataValueField="Pid";
		ddl_WishWorkPlaceArea.DataTextField="cnPlaceName";
		ddl_WishWorkPlaceArea.DataBind();
		DV_Res.Dispose();
	}
	//********通过pid 取得工作地区单独输出列表
	private void Cam_WishWorkPlaceCitylist(string pid)
	{
		// Same steps as Cam_HomePlaceCitylist; only the triggering key differs (provinceid).
		string rtStr="";
		int intPid;
		int.TryParse(pid, out intPid);

		string sqlCamPList = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + intPid.ToString() + " or Parentid=" + intPid.ToString() + " Order By Parentid Asc,Orderid Asc";
		DataSet da_CamPList = new DataSet();
		da_CamPList = dl.ReaderDataSet(sqlCamPList);
		if (da_CamPList.Tables[0].Rows.Count != 0)
		{
			rtStr = rtStr + ',' + da_CamPList.Tables[0].Rows[0][0].ToString() + "|" + da_CamPList.Tables[0].Rows[0][1].ToString();
			for (int i=1; i < da_CamPList.Tables[0].Rows.Count; i++)
			{
				rtStr = rtStr + ',' + da_CamPList.Tables[0].Rows[i][0].ToString() + "|- " + da_CamPList.Tables[0].Rows[i][1].ToString();
			}
			rtStr=rtStr.Substring(1);
		}
		Response.Write(rtStr);
		Response.End();
	}

	//*************用学生信息填表
	private void Cam_Read()
	{
		// Repeats the session check because Camid and camUsername are read from the session right
		// after.
		string Param;
		Param="0";
		if (Request.Params["Mid"]!=null && cm.IsNumeric(Request.Params["Mid"].ToString()))
		{Param=cm.ReplaceString(Request.Params["Mid"].ToString());}

		if(Session["Camid"]==null || Session["camUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + Param);
			}
		
		string strSex,strBirthDate,strDegree,strMarriage,strGraduate,strHomeArea,strHomeCity,strWishJob,strWishWorkPlace,strWishPay;
		string Fv_CampusID = Session["Camid"].ToString();
		string Fv_Username = Session["camUsername"].ToString();
			
		// Only the first row is used. When no row comes back, the user is redirected to the error
		// page with Param 5002.
		SqlDataReader SDR = dl_cam.Campus_Student_Read(Param,Fv_CampusID,Fv_Username);
		if (SDR.Read())
		{
			txt_Realname.Text=SDR["Realname"].ToString();
			txt_Specialty.Text=SDR["Specialty"].ToString();
			txt_PhotoUrl.Text=SDR["PhotoUrl"].ToString();
			txt_OnJobDate.Text=SDR["OnJobDate"].ToString();
			txt_GradeDesc.Text=SDR["GradeDesc"].ToString();
			txt_WorkDesc.Text=SDR["WorkDesc"].ToString();
			txt_SkillDesc.Text=SDR["SkillDesc"].ToString();
			txt_CertDesc.Text=SDR["CertDesc"].ToString();
			txt_Memo.Text=SDR["Memo"].ToString();
			txt_Phone.Text=SDR["Phone"].ToString();
			txt_Email.Text=SDR["Email"].ToString();
			txt_Mt.Text=SDR["Mt"].ToString();
			txt_Postcode.Text=SDR["Postcode"].ToString().Trim();
			txt_Address.Text=SDR["Address"].ToString();
			
			//判断返回值
			strSex = SDR["Sex"].ToString();
			// DBNull.Value.ToString() is the empty string, so each of these checks skips null or
			// empty columns. A non-empty value missing from the target list makes the
			// SelectedValue setter throw.
			if (strSex !=System.DBNull.Value.ToString())
			{rbn_Sex.SelectedValue = strSex;}

			strMarriage = SDR["Marriage"].ToString();
			if (strMarriage !=System.DBNull.Value.ToString())
			{ddl_Marriage.SelectedValue = strMarriage;}

			strBirthDate = SDR["BirthDate"].ToString();
			if (strBirthDate !=System.DBNull.Value.ToString())
			{
				// Expects the unpadded Year-Month-Day form that btn_Submit_Click saves; for
				// example "Y-5-3" selects year Y, month 5, day 3. Fewer than three parts throws
				// IndexOutOfRangeException.
				string[] larrayBirthDate = strBirthDate.Split(Convert.ToChar("-"));
				ddl_BirthYear.SelectedValue = larrayBirthDate[0].ToString();
				ddl_BirthMonth.SelectedValue = larrayBirthDate[1].ToString();
				ddl_BirthDay.SelectedValue = larrayBirthDate[2].ToString();
			}

			strDegree = SDR["Degree"].ToString();
			if (strDegree !=System.DBNull.Value.ToString())
			{ddl_Degree.SelectedValue = strDegree;}

			strGraduate = SDR["Graduate"].ToString();
			if (strGraduate !=System.DBNull.Value.ToString())
			{
				// Expects the Year-Month form saved on submit; both parts must match list values
				// exactly.
				string[] larrayGraduate = strGraduate.Split(Convert.ToChar("-"));
				ddl_BYear.SelectedValue = larrayGraduate[0].ToString();
				ddl_BMonth.SelectedValue = larrayGraduate[1].ToString();
			}

			strWishPay = SDR["WishPay"].ToString();
			if (strWishPay !=System.DBNull.Value.ToString())
			{ddl_WishPay.SelectedValue = strWishPay;}

				strHomeArea = SDR["HomeArea"].ToString();
				strHomeCity = SDR["HomeCity"].ToString();
				if (strHomeArea !=System.DBNull.Value.ToString())
				{
					ddl_HomePlaceArea.SelectedValue=strHomeArea;
					// Rebuilds the city list on the server from the stored area, replacing the
					// placeholder item added in Page_Load.
					ddl_HomePlaceCity.Items.Clear();
					//还原居住地,并选择
					string sqlPlaceCityList;
					int intHomeArea;
					int.TryParse(strHomeArea, out intHomeArea);
					// Ordered by Pid, not Parentid, so the area row is recognised by comparing Pid
					// with strHomeArea rather than by position. That row is shown unprefixed and
					// each child with "- ".
					sqlPlaceCityList = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + intHomeArea.ToString() + " or Parentid=" + intHomeArea.ToString() + " Order By Pid Asc,Orderid Asc";
					SqlDataReader SDRPlaceCityList = dl.ReaderRows(sqlPlaceCityList);
					while (SDRPlaceCityList.Read())
					{
						if (strHomeArea==SDRPlaceCityList["Pid"].ToString())
						{ddl_HomePlaceCity.Items.Add(new ListItem(SDRPlaceCityList["cnPlaceName"].ToString(),SDRPlaceCityList["Pid"].ToString()));}
						else
						{ddl_HomePlaceCity.Items.Add(new ListItem("- " + SDRPlaceCityList["cnPlaceName"].ToString(),SDRPlaceCityList["Pid"].ToString()));}
					}
					SDRPlaceCityList.Close();
					// Selects the stored city only if it is in the rebuilt list, and mirrors it
					// into hid_HomePlaceCity so a form submitted unchanged still saves that city.
					if (strHomeCity !=System.DBNull.Value.ToString())
					{
						//循环选择已有城市
						for(int i=0; i<ddl_HomePlaceCity.Items.Count; i++)
						{
							if (ddl_HomePlaceCity.Items[i].Value.ToString()==strHomeCity)
							{ddl_HomePlaceCity.SelectedValue=strHomeCity;
							//赋值给页面显示
							hid_HomePlaceCity.Value=strHomeCity;}
						}
					}
				}

			strWishJob = SDR["WishJob"].ToString();
			if (strWishJob !=System.DBNull.Value.ToString())
			{
				// The stored value is "type-sub" as written on submit. An empty hidden value gives
				// something like "12-", which splits into "12" and "", so the sub-job selection
				// below is skipped. A value without a dash leaves larrayWishJob[1] out of range.
				string[] larrayWishJob = strWishJob.Split(Convert.ToChar("-"));
				ddl_WishJobType.SelectedValue=larrayWishJob[0];
				ddl_WishJob.Items.Clear();
				//下拉菜单
				string sqlWishJobList;
				int intWishJobType;
				int.TryParse(larrayWishJob[0], out intWishJobType);
				// Same rebuild as the home city: Jid ordering, with the type row matched by value
				// and shown without the "- " prefix.
				sqlWishJobList = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + intWishJobType.ToString() + " or Parentid=" + intWishJobType.ToString() + " Order By Jid Asc,Orderid Asc";
				SqlDataReader SDRWishJobList = dl.ReaderRows(sqlWishJobList);
				while (SDRWishJobList.Read())
				{
					if (larrayWishJob[0]==SDRWishJobList["Jid"].ToString())
					{ddl_WishJob.Items.Add(new ListItem(SDRWishJobList["cnJobName"].ToString(),SDRWishJobList["Jid"].ToString()));}
					else
					{ddl_WishJob.Items.Add(new ListItem("- " + SDRWishJobList["cnJobName"].ToString(),SDRWishJobList["Jid"].ToString()));}
				}
				SDRWishJobList.Close();

				if (larrayWishJob[1] !="")
				{
					//循环选择已有职位
					for(int i=0; i<ddl_WishJob.Items.Count; i++)
					{
						// Selects the stored sub-job if present and copies it into hid_WishJob,
						// because the submit handler reads the hidden field.
						if (ddl_WishJob.Items[i].Value.ToString()==larrayWishJob[1])
						{ddl_WishJob.SelectedValue=larrayWishJob[1];
						//赋值给页面显示
						hid_WishJob.Value=larrayWishJob[1];}
					}
				}
			}

			strWishWorkPlace = SDR["WishWorkPlace"].ToString();
			if (strWishWorkPlace !=System.DBNull.Value.ToString())
			{
				// Same "area-city" split and rebuild as the wish job, applied to the work-place
				// city list and hid_WishWorkPlaceCity.
				string[] larrayWorkPlace = strWishWorkPlace.Split(Convert.ToChar("-"));
				ddl_WishWorkPlaceArea.SelectedValue=larrayWorkPlace[0];
				ddl_WishWorkPlaceCity.Items.Clear();
				//下拉菜单
				string sqlWishWorkPlaceList;
				int intWorkPlaceArea;
				int.TryParse(larrayWorkPlace[0], out intWorkPlaceArea);
				sqlWishWorkPlaceList = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + intWorkPlaceArea.ToString() + " or Parentid=" + intWorkPlaceArea.ToString() + " Order By Pid Asc,Orderid Asc";
				SqlDataReader SDRWishWorkPlaceList = dl.ReaderRows(sqlWishWorkPlaceList);
				while (SDRWishWorkPlaceList.Read())
				{
					if (larrayWorkPlace[0]==SDRWishWorkPlaceList["Pid"].ToString())
					{ddl_WishWorkPlaceCity.Items.Add(new ListItem(SDRWishWorkPlaceList["cnPlaceName"].ToString(),SDRWishWorkPlaceList["Pid"].ToString()));}
					else
					{ddl_WishWorkPlaceCity.Items.Add(new ListItem("- " + SDRWishWorkPlaceList["cnPlaceName"].ToString(),SDRWishWorkPlaceList["Pid"].ToString()));}
				}
				SDRWishWorkPlaceList.Close();

				if (larrayWorkPlace[1] !="")
				{
					//循环选择已有城市
					for(int i=0; i<ddl_WishWorkPlaceCity.Items.Count; i++)
					{
						if (ddl_WishWorkPlaceCity.Items[i].Value.ToString()==larrayWorkPlace[1])
						{ddl_WishWorkPlaceCity.SelectedValue=larrayWorkPlace[1];
						//赋值给页面显示
						hid_WishWorkPlaceCity.Value=larrayWorkPlace[1];}
					}
				}

			}

			SDR.Close();
		}
		else
		{
		Response.Redirect("../Public/Error.aspx?Param=5002&PrevUrl=../Campus/");
		}
	}

	//*************更新
	protected void btn_Submit_Click(object sender, System.EventArgs e)
	{
		// Postbacks skip Page_Load's session check, so this handler repeats it before reading
		// Camid and camUsername.
		string Param;
		Param="0";
		if (Request.Params["Mid"]!=null && cm.IsNumeric(Request.Params["Mid"].ToString()))
		{Param=cm.ReplaceString(Request.Params["Mid"].ToString());}

		if(Session["Camid"]==null || Session["camUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + Param);
			}
		
		string strReturn;
		string Fv_CampusID = Session["Camid"].ToString();
		string Fv_Username = Session["camUsername"].ToString();

		string strRealname = cm.ReplaceString(txt_Realname.Text.ToString());
		string strSex = cm.ReplaceString(rbn_Sex.SelectedValue.ToString());
		// Joined without zero padding; for example year Y, month 5, day 3 becomes "Y-5-3", the
		// form Cam_Read splits.
		string strBirthDate = cm.ReplaceString(ddl_BirthYear.SelectedValue.ToString()+ "-" + ddl_BirthMonth.SelectedValue.ToString() + "-" + ddl_BirthDay.SelectedValue.ToString());
		string strGraduate = cm.ReplaceString(ddl_BYear.SelectedValue.ToString()+ "-" + ddl_BMonth.SelectedValue.ToString());
		string strDegree = cm.ReplaceString(ddl_Degree.SelectedValue.ToString());
		string strSpecialty = cm.ReplaceString(txt_Specialty.Text.ToString());
		string strMarriage = cm.ReplaceString(ddl_Marriage.SelectedValue.ToString());
		string strHomeArea = cm.ReplaceString(ddl_HomePlaceArea.SelectedValue.ToString());
		// The city comes from the hidden field filled by the onchange handler or by Cam_Read, not
		// from ddl_HomePlaceCity.
		string strHomeCity = cm.ReplaceString(hid_HomePlaceCity.Value.ToString());
		string strPhotoUrl = cm.ReplaceString(txt_PhotoUrl.Text.ToString());
		// When cm.UpFileTaken returns true for this photo name and campus id, the invalid-filename
		// message is shown and nothing is saved.
		if (cm.UpFileTaken("bst_Campus_Student", "PhotoUrl", "Camid", strPhotoUrl, Fv_CampusID))
		{
			lbl_Error.Text = "<br><br>照片文件名无效！";
			return;
		}
		// Type and sub-job are joined with "-". An empty hidden value leaves a trailing dash,
		// which Cam_Read tolerates.
		string strWishJob = cm.ReplaceString(ddl_WishJobType.SelectedValue.ToString() + "-" + hid_WishJob.Value.ToString());
		string strWishWorkPlace = cm.ReplaceString(ddl_WishWorkPlaceArea.SelectedValue.ToString() + "-" + hid_WishWorkPlaceCity.Value.ToString());
		string strWishPay = cm.ReplaceString(ddl_WishPay.SelectedValue.ToString());
		string strOnJobDate = cm.ReplaceString(txt_OnJobDate.Text.ToString());
		// The five free-text description fields go through ReplaceRichString; every other field
		// goes through ReplaceString.
		string strGradeDesc = cm.ReplaceRichString(txt_GradeDesc.Text.ToString());
		string strWorkDesc = cm.ReplaceRichString(txt_WorkDesc.Text.ToString());
		string strSkillDesc = cm.ReplaceRichString(txt_SkillDesc.Text.ToString());
		string strCertDesc = cm.ReplaceRichString(txt_CertDesc.Text.ToString());
		string strMemo = cm.ReplaceRichString(txt_Memo.Text.ToString());
		string strPhone = cm.ReplaceString(txt_Phone.Text.ToString());
		string strEmail = cm.ReplaceString(txt_Email.Text.ToString());
		string strMt = cm.ReplaceString(txt_Mt.Text.ToString());
		string strPostcode = cm.ReplaceString(txt_Postcode.Text.ToString());
		string strAddress = cm.ReplaceString(txt_Address.Text.ToString());

		strReturn = dl_cam.Campus_Student_Update(Param,Fv_CampusID,Fv_Username,strRealname,strSex,strBirthDate,strGraduate,strDegree,strSpecialty,strMarriage,strHomeArea,strHomeCity,
		strPhotoUrl,strWishJob,strWishWorkPlace,strWishPay,strOnJobDate,strGradeDesc,strWorkDesc,strSkillDesc,strCertDesc,strMemo,strPhone,strEmail,strMt,strPostcode,strAddress);

		// Only the return value "1" counts as success: it writes a script that alerts and then
		// navigates to Cam_Student.aspx. Any other value shows the save-failed message in
		// lbl_Error.
		if (strReturn == "1")
		{Response.Write("<script>alert('操作成功！');location.href='Cam_Student.aspx';</script>");}
		else
		{lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";}

	}
  
}
}
