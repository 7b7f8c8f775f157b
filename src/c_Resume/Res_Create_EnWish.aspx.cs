/*
 * Edits the current-job and job-wish part of one resume. On first load it checks the subdomain
 * session, the login and that the resume belongs to the user, then fills the date, trade, job and
 * place lists from the system tables. The same page also answers the client-side list requests:
 * when a wishjobid, provinceid or currentjobid value arrives, Page_Load passes it to Pro_JobType,
 * Pro_PlaceCity or Pro_JobBox, which write a plain comma-separated list and end the response
 * before any markup renders. On submit, btn_Submit_Click saves the form, updates the completion
 * flags and level, rebuilds the HTML resume and moves on to the work page.
 */
namespace DranoVio.c_Resume
{
	using System;
	using System.Data.SqlClient;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;
	using System.Web.UI;


	/// <summary>
	/// Res_Create_EnWish 的摘要说明。
	/// </summary>
	public class Res_Create_EnWish : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
		protected System.Web.UI.WebControls.RadioButtonList rbn_Abroad;
		protected System.Web.UI.WebControls.DropDownList ddl_CurrentPayType;
		protected System.Web.UI.WebControls.DropDownList ddl_CurrentPayCurrency;
		protected System.Web.UI.WebControls.DropDownList ddl_CurrentTrade;
		protected System.Web.UI.WebControls.DropDownList ddl_OnJobYear;
		protected System.Web.UI.WebControls.DropDownList ddl_OnJobMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_OnJobDay;
		protected System.Web.UI.WebControls.TextBox txt_CurrentPay;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_CurrentPay;
		protected System.Web.UI.WebControls.TextBox txt_Require;
		protected System.Web.UI.WebControls.TextBox txt_Appraise;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Appraise;
		protected System.Web.UI.WebControls.Button btn_Submit;
		/// <summary>
		/// Holds the chosen current job id. The onchange script added to ddl_CurrentJob in
		/// Page_Initlal copies the selected option value here, and btn_Submit_Click reads this
		/// field instead of ddl_CurrentJob.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_CurrentJob;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishTrade;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishJob;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishWorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_CurrentJobLevel;
		protected System.Web.UI.WebControls.DropDownList ddl_CurrentJobType;
		protected System.Web.UI.WebControls.DropDownList ddl_CurrentJob;
		protected System.Web.UI.WebControls.RangeValidator rav_CurrentJobLevel;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkYears;
		protected System.Web.UI.WebControls.DropDownList ddl_WishPayType;
		protected System.Web.UI.WebControls.DropDownList ddl_WishPayCurrency;
		protected System.Web.UI.WebControls.TextBox txt_WishPay;
		protected System.Web.UI.WebControls.CheckBox chk_WishConsult;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_WishPay;
        protected System.Web.UI.WebControls.DropDownList ddl_OnJobType;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CurrentTrade;
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
		protected System.Web.UI.WebControls.ListBox lib_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishWorkPlace;
		protected System.Web.UI.WebControls.ListBox lib_WishWorkPlace;
		protected System.Web.UI.WebControls.ListBox lib_WishTradeBox;
		protected System.Web.UI.WebControls.ListBox lib_WishTrade;
		protected System.Web.UI.WebControls.DropDownList ddl_WishJob;
		protected System.Web.UI.WebControls.ListBox lib_WishJobBox;
		protected System.Web.UI.WebControls.RangeValidator rav_CurrentJobType;
		protected System.Web.UI.WebControls.RangeValidator rav_CurrentJob;
		protected System.Web.UI.WebControls.RadioButtonList rbn_WishJobProperty;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishTrade;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishJob;
		protected System.Web.UI.WebControls.ListBox lib_WishJob;
		protected System.Web.UI.WebControls.Label lbl_Error;
		/// <summary>
		/// Data helpers created once per request and shared by every method below; DB runs the raw
		/// SQL strings, Pub processes form text before it goes into SQL, and RDB does the resume
		/// save and the HTML build.
		/// </summary>
		Database DB=new Database();
		Publics Pub=new Publics();
		ResumeDB RDB=new ResumeDB();

		/// <summary>
		/// Set by Sub_Initlal from the WebName column of the system parameters, and only on a first
		/// load.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Copied from Session["Subid"] at the start of each request; Sub_Initlal and
		/// btn_Submit_Click both pass it on.
		/// </summary>
		public string pub_Subid;

		/// <summary>
		/// Top-level place id for the city list request. The getter prefers a non-empty ViewState
		/// value, then a non-empty request value, and otherwise returns "", which Page_Load treats
		/// as no request.
		/// </summary>
		private string pro_ProvinceId
		{
			set{ViewState["provinceid"]=value;}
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

		/// <summary>
		/// Parent job id for the current-job list request; same ViewState-then-request lookup, with
		/// "" meaning the request carries none.
		/// </summary>
		private string pro_CurrentJobId
		{
			set{ViewState["currentjobid"]=value;}
		    get
			{
				if(ViewState["currentjobid"]!=null && ViewState["currentjobid"].ToString()!="")
					return ViewState["currentjobid"].ToString();
				else if(Request["currentjobid"]!=null && Request["currentjobid"].ToString()!="")
					return Request["currentjobid"];
				else
					return "";
			}
		}

		/// <summary>
		/// Parent job id for the wish-job list request; same lookup order as the two properties
		/// above.
		/// </summary>
		private string pro_WishJobId
		{
			set{ViewState["wishjobid"]=value;}
		    get
		    {
					if(ViewState["wishjobid"]!=null && ViewState["wishjobid"].ToString()!="")
						return ViewState["wishjobid"].ToString();
					else if(Request["wishjobid"]!=null && Request["wishjobid"].ToString()!="")
						return Request["wishjobid"];
					else
						return "";
			}
		}
	
		/// <summary>
		/// 页面初始化方法
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断是否有二级域名分机构管理权限
			if(Session["Subid"]==null)
			{
				// Response.Redirect ends the response here, so no later step runs without a Subid;
				// the return also stops the method.
				Response.Redirect("../Index.aspx");
				return;
			}
			// Read on every request, postbacks included, so the submit handler always has it.
			pub_Subid=Session["Subid"].ToString();	


			if(!this.Page.IsPostBack)
			{
				// Order matters: the login check runs before any list is filled, and the three
				// list requests below also go through these steps, since they arrive as
				// non-postback requests.
				Page_Check();//返回上一页登录URL参数
				Sub_Initlal();//返回二级域名的默认值
				Page_Initlal();
			}

			// Only one list request is answered per call, because each Pro_ method ends the
			// response. If several ids are present, the wish-job id wins, then the province id,
			// then the current-job id.
			if(pro_WishJobId!="")Pro_JobType(pro_WishJobId);//根据Ajax异步，返回职能
			if(pro_ProvinceId!="")Pro_PlaceCity(pro_ProvinceId);//根据Ajax异步，返回城市
			
			// Without a current-job id the dependent list gets a single default item with value
			// 1000; the client script bound to ddl_CurrentJobType refills it later.
			if(pro_CurrentJobId!="")
				Pro_JobBox(pro_CurrentJobId);//根据Ajax异步，返回目前从事职位ID
			else
				ddl_CurrentJob.Items.Add(new ListItem("Please Select","1000"));//添加：目前从事职位 默认的Item项
			
			// Runs after the list-request checks, so a list request ends before the resume
			// ownership check is reached.
			if(!this.Page.IsPostBack)InitlalPosition();//根据简历ID，定位表单数据对象
			

		}

		/// <summary>
		/// 检查个人账户登录状态
		/// </summary>
		private void Page_Check()
		{
			// Falls back to "0" when no Resid is given, so the login URL always carries a Resid
			// value to come back with.
			string pub_Resid="0";
			//检查简历ID
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				pub_Resid=Pub.ReplaceString(Request.Params["Resid"].ToString());

			// Both Perid and perUsername must be in the session. Otherwise the user goes to the
			// login page with Prevurl set to this page plus its Resid, and the redirect ends the
			// request.
			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString()+"?Resid=" + pub_Resid.ToString());
		}		


		/******************************************************
		//过程名：Sub_Initlal
		//作  用：返回二级域名的默认值
		//参  数：无
		//说  明：定义页面初始化
		//语  法：Exec Sub_Initlal(）
		******************************************************/
		private void Sub_Initlal()
		{
			// Loads the site parameters for the current subdomain id; a null reader skips both the
			// closed-site check and the site name.
			Systems Sy=new Systems();
			//系统参数表
			SqlDataReader sdr=null;
			sdr=Sy.System_Parameter_Title(pub_Subid);
			if(sdr != null)
			{
				// When WebState reads "False" the site is closed. Only the CloseInfo text is sent,
				// the reader is closed and Response.End stops the request, so nothing else on the
				// page runs.
				if(sdr["WebState"].ToString()=="False")
				{
					Response.Write(sdr["CloseInfo"].ToString());
					sdr.Close();
					Response.End();
				}

				//绑定网站名称
				pub_WebName=sdr["WebName"].ToString();

				// Closes the reader on the normal path; the closed-site path closes it before
				// ending.
				sdr.Close();
			}
		}




		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that Page_Load is attached to the
		/// Load event before it fires.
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

		/******************************************************
		//过程名：Page_Initlal
		//作  用：绑定表单默认 初始值
		//参  数：无
		//说  明：定义页面初始化
		//语  法：Exec Page_Initlal()
		******************************************************/
		private void Page_Initlal()
		{
			int i;
			// The start-date year list runs down from next year (iYear) to this fixed first year.
			// For a current year Y it holds Y-2005 entries.
			int tYear=2007;
			int iYear=Convert.ToInt32(DateTime.Now.Year.ToString())+1;
			// The default start date is one month from today. AddMonths clamps the day to the end
			// of a shorter month, so the 31st becomes the 30th when the next month has 30 days.
			// dYear is at most iYear, because December rolls into next year, so the default is
			// always in the list.
			int dYear=Convert.ToInt32(DateTime.Now.AddMonths(1).Year.ToString());
			int dMonth=Convert.ToInt32(DateTime.Now.AddMonths(1).Month.ToString());
			int dDay=Convert.ToInt32(DateTime.Now.AddMonths(1).Day.ToString());

			//绑定年月日
			for(i=iYear;i>=tYear;i--)ddl_OnJobYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			for(i=1;i<=12;i++)ddl_OnJobMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			// Days 1 to 31 are listed for every month; nothing here limits the day to the chosen
			// month's length.
			for(i=1;i<=31;i++)ddl_OnJobDay.Items.Add(new ListItem(i.ToString(),i.ToString()));

			ddl_OnJobYear.SelectedValue=dYear.ToString();
			ddl_OnJobMonth.SelectedValue=dMonth.ToString();
			ddl_OnJobDay.SelectedValue=dDay.ToString();	


			//绑定意向行业及与当前行业
			string strSQL="Select TID,enName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader sdr=DB.ReaderRows(strSQL);
			while(sdr.Read())
			{
				// Both trade lists are filled from a single read of the trade table, so they have
				// the same order and values.
				lib_WishTradeBox.Items.Add(new ListItem(sdr["enName"].ToString(),sdr["TID"].ToString()));
				ddl_CurrentTrade.Items.Add(new ListItem(sdr["enName"].ToString(),sdr["TID"].ToString()));
			}
			sdr.Close();
			
			//绑定目前从事职位级别
			strSQL="Select Jid,enJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			DataView dv=new DataView();
			dv=DB.ReaderDataView(strSQL);
			ddl_CurrentJobType.DataSource=dv;
			ddl_CurrentJobType.DataValueField="Jid";
			ddl_CurrentJobType.DataTextField="enJobName";
			ddl_CurrentJobType.DataBind();
			dv.Dispose();
			

			//目前职位职位职能列表切换
			ddl_CurrentJobType.Attributes.Add("onchange","XmlPost_CurrentJob(this);");
			// Keeps hid_CurrentJob in step with the list, because the options of ddl_CurrentJob
			// are replaced by the script and the submit handler reads the hidden field.
			ddl_CurrentJob.Attributes.Add("onchange","javascript:document.Form1.hid_CurrentJob.value=this.options[this.selectedIndex].value;");


			//绑定期望职位
			strSQL="Select Jid,enJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			dv=DB.ReaderDataView(strSQL);
			ddl_WishJob.DataSource=dv;
			ddl_WishJob.DataValueField="Jid";
			ddl_WishJob.DataTextField="enJobName";
			ddl_WishJob.DataBind();
			dv.Dispose();

			
			//根据第1项期望职位ID，绑定职能列表
			string WishJobId=ddl_WishJob.SelectedValue.ToString();
			// The parent row has Parentid 0 and its children have Parentid equal to that id, which
			// is above 1000, so ordering by Parentid puts the parent first. The loop below shows
			// the parent as a plain heading and indents each child with "- ".
			strSQL="Select Jid,enJobName From [bst_System_JobType] Where Jid=" + WishJobId + " or Parentid=" + WishJobId + " Order By Parentid Asc,Orderid Asc";
			sdr=DB.ReaderRows(strSQL);
			while(sdr.Read())
			{
				if(WishJobId == sdr["Jid"].ToString())
					lib_WishJobBox.Items.Add(new ListItem(sdr["enJobName"].ToString(), sdr["Jid"].ToString()));
				else
					lib_WishJobBox.Items.Add(new ListItem("- " + sdr["enJobName"].ToString(), sdr["Jid"].ToString()));
	
			}
			sdr.Close();
			
			//期望职位职能列表切换
			ddl_WishJob.Attributes.Add("onchange","XmlPost_WishJobBox(this);");
			
			//期望工作地区
			strSQL="Select Pid,enPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			dv=DB.ReaderDataView(strSQL);
			ddl_WishWorkPlaceArea.DataSource=dv;
			ddl_WishWorkPlaceArea.DataValueField="Pid";
			ddl_WishWorkPlaceArea.DataTextField="enPlaceName";
			ddl_WishWorkPlaceArea.DataBind();
			dv.Dispose();


			//根据第1项期望地区，绑定地区列表
			string WishAreaId=ddl_WishWorkPlaceArea.SelectedValue.ToString();
			// Same parent-then-children layout as the job box: the chosen area comes first,
			// followed by its places prefixed with "- ".
			strSQL="Select Pid,enPlaceName From [bst_System_Place] Where Pid=" + WishAreaId + " or Parentid=" + WishAreaId + " Order By Parentid Asc,Orderid Asc";
			sdr=DB.ReaderRows(strSQL);
			while(sdr.Read())
			{
				if(WishAreaId == sdr["Pid"].ToString())
					lib_WishWorkPlaceCity.Items.Add(new ListItem(sdr["enPlaceName"].ToString(),sdr["Pid"].ToString()));
				else
					lib_WishWorkPlaceCity.Items.Add(new ListItem("- " + sdr["enPlaceName"].ToString(),sdr["Pid"].ToString()));
			}
			sdr.Close();


			//期望工作地区列表切换
			ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");




		}//Page_Initlal

		/******************************************
		; 期望职位与职能JS列表的服务器端返回JS字符串过程代码 Pro_JobType(p0)
		******************************************/
		private void Pro_JobType(string WishJobId)
		{
			// Output format is "id|name" pairs joined by commas, with "- " before each name after
			// the first. For rows (1001, A) and (1002, B) it writes "1001|A,1002|- B".
			string retStr="";//Ajax异步调用，回传字符串

			int jobId;
			// A value that is not an integer becomes -1, so only a numeric id reaches the query;
			// rows matching -1, if any, are returned like any others.
			if(!int.TryParse(WishJobId,out jobId))jobId=-1;

			string strSQL;
			strSQL="Select Jid,enJobName From [bst_System_JobType] Where Jid=" + jobId.ToString() + " or Parentid=" + jobId.ToString() + " Order By Parentid Asc,Orderid Asc";
			//从数据库里提取数据
			DataSet sdrset=new DataSet();
			sdrset=DB.ReaderDataSet(strSQL);
			if(sdrset.Tables[0].Rows.Count !=0)
			{
				// The first row is written without the dash because the Parentid ordering puts the
				// top-level row first when it exists.
				retStr=retStr + "," + sdrset.Tables[0].Rows[0][0].ToString() + "|" + sdrset.Tables[0].Rows[0][1].ToString() ;
				int i;
				for(i=1;i<sdrset.Tables[0].Rows.Count;i++)
					retStr = retStr + "," + sdrset.Tables[0].Rows[i][0].ToString() + "|- " +sdrset.Tables[0].Rows[i][1].ToString();
				// Each pair was written with a leading comma, so this drops only the first one.
				// With no rows the response stays empty.
				retStr=retStr.Substring(1);
			}

			Response.Write(retStr);
			// Ends the request after writing, so the list text is the whole response and no page
			// markup follows.
			Response.End();
		}

		/******************************************
		; 期望工作地址地区与城市JS列表的服务器端返回JS字符串过程代码 Pro_PlaceCity(p0)
		******************************************/
		private void Pro_PlaceCity(string ProvinceId)
		{
			// Same comma and pipe format as Pro_JobType, built from the place table instead.
			string retStr="";//Ajax异步调用，回传字符串

			int placeId;
			if(!int.TryParse(ProvinceId,out placeId))placeId=-1;

			string strSQL;
			strSQL="Select Pid,enPlaceName From [bst_System_Place] Where Pid=" + placeId.ToString() + " or Parentid=" + placeId.ToString() + " Order By Parentid Asc,Orderid Asc";
			//从数据库里提取数据
			DataSet sdrset=new DataSet();
			sdrset=DB.ReaderDataSet(strSQL);
			if(sdrset.Tables[0].Rows.Count !=0)
			{
				retStr=retStr + "," + sdrset.Tables[0].Rows[0][0].ToString() + "|" + sdrset.Tables[0].Rows[0][1].ToString() ;
				int i;
				for(i=1;i<sdrset.Tables[0].Rows.Count;i++)
					retStr = retStr + "," + sdrset.Tables[0].Rows[i][0].ToString() + "|- " +sdrset.Tables[0].Rows[i][1].ToString();
				// Drops the leading comma; an empty result sends an empty body.
				retStr=retStr.Substring(1);
			}

			Response.Write(retStr);
			Response.End();
		}


		/******************************************
		; 目前职位JS列表的服务器端返回JS字符串过程代码 Pro_JobBox(p0)
		******************************************/
		private void Pro_JobBox(string p0)
		{
			// Answers the current-job request from the job table in the same format, with the
			// first row shown plainly and the rest prefixed with "- ".
			string retStr="";//Ajax异步调用，回传字符串
			
			int jobId;
			if(!int.TryParse(p0,out jobId))jobId=-1;

			string strSQL;
			strSQL="Select Jid,enJobName From [bst_System_JobType] Where Jid=" + jobId.ToString() + " or Parentid=" + jobId.ToString() + " Order By Parentid Asc,Orderid Asc";
			//从数据库里提取数据
			DataSet sdrset=new DataSet();
			sdrset=DB.ReaderDataSet(strSQL);
			if(sdrset.Tables[0].Rows.Count !=0)
			{
				retStr=retStr + "," + sdrset.Tables[0].Rows[0][0].ToString() + "|" + sdrset.Tables[0].Rows[0][1].ToString() ;
				int i;
				for(i=1;i<sdrset.Tables[0].Rows.Count;i++)
					retStr = retStr + "," + sdrset.Tables[0].Rows[i][0].ToString() + "|- " +sdrset.Tables[0].Rows[i][1].ToString();
				retStr=retStr.Substring(1);
			}

			Response.Write(retStr);
			// Ends the response so the client script gets only the list text.
			Response.End();
		}



		/******************************************
		//过程名：InitlalPosition
		//作  用：绑定表单数据，定位简历ID数据
		//参  数：无
		//说  明：无
		//语  法：Exec InitlalPosition()
		******************************************/
		private void InitlalPosition()
		{
            // Repeats the Resid and login checks from Page_Check because it reads Session["Perid"]
            // directly and needs the same Resid value.
            string pub_Perid;
            string pub_Resid="0";
			//检查简历ID
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				pub_Resid=Pub.ReplaceString(Request.Params["Resid"].ToString());

			//检查个人账户
			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString()+"?Resid=" + pub_Resid.ToString());

			pub_Perid=Session["Perid"].ToString();

			int residValue;
			// A Resid that is not an integer is replaced by "0" before it goes into the SQL text.
			if(!int.TryParse(pub_Resid,out residValue))pub_Resid="0";

			//检查是否为有该简历
			string strSQL="Select Resid From [bst_Person_Resume] Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
			// The resume must exist and belong to the logged-in person. Otherwise the user is sent
			// to the shared error page with code 1001 and a link back to the resume index.
			if(DB.ReaderFlag(strSQL)==false)
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
				Response.End();
			}
		}


		/***********************************************
		'过程名：btn_Submit_Click
		'作 用：保存求职意向，更新简历完成程度并生成HTML简历
		'参 数：无
		***********************************************/
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Takes the Subid that Page_Load set on this postback so the HTML build uses the
			// current subdomain.
			string pub_Subid=this.pub_Subid;
			string pub_Perid;
			string pub_Resid="0";
			// Passed to the save as the basic-state value, always "1" from this page.
			string pub_StateBasic="1";
			//检查简历ID
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				pub_Resid=Pub.ReplaceString(Request.Params["Resid"].ToString());
			
			//检查个人账户
			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
			
			pub_Perid=Session["Perid"].ToString();

			int residValue;
			// Same integer guard as InitlalPosition, so a bad Resid becomes "0" and matches no row
			// in the updates below.
			if(!int.TryParse(pub_Resid,out residValue))pub_Resid="0";

			//检查各项参数可接受范围与数据格式正确		
			string pub_CurrentTrade=Pub.ReplaceString(this.ddl_CurrentTrade.SelectedValue.ToString());
			string pub_CurrentJobType=Pub.ReplaceString(this.ddl_CurrentJobType.SelectedValue.ToString());
			string pub_CurrentJobId=Pub.ReplaceString(this.hid_CurrentJob.Value.ToString());
			string pub_CurrentJobLevel=Pub.ReplaceString(this.ddl_CurrentJobLevel.SelectedValue.ToString());
			string pub_WorkYears=Pub.ReplaceString(this.ddl_WorkYears.SelectedValue.ToString());
			string pub_Abroad=Pub.ReplaceString(this.rbn_Abroad.SelectedValue.ToString());
			string pub_CurrentPayType=Pub.ReplaceString(this.ddl_CurrentPayType.SelectedValue.ToString());
			string pub_CurrentPayCurrency=Pub.ReplaceString(this.ddl_CurrentPayCurrency.SelectedValue.ToString());
			string pub_CurrentPayCount=Pub.ReplaceString(this.txt_CurrentPay.Text.ToString());
			string pub_WishJobProperty=Pub.ReplaceString(this.rbn_WishJobProperty.SelectedValue.ToString());
			// The wish trade, job and place choices come from hidden inputs rather than from the
			// list boxes, so the saved values are whatever the page put in those fields.
			string pub_WishTradeArray=Pub.ReplaceString(this.hid_WishTrade.Value.ToString());
			string pub_WishJobArray=Pub.ReplaceString(this.hid_WishJob.Value.ToString());
			string pub_WishWorkPlaceArray=Pub.ReplaceString(this.hid_WishWorkPlace.Value.ToString());
			string pub_WishPayType=Pub.ReplaceString(this.ddl_WishPayType.SelectedValue.ToString());
			string pub_WishPayCurrency=Pub.ReplaceString(this.ddl_WishPayCurrency.SelectedValue.ToString());
			string pub_WishPayCount=Pub.ReplaceString(this.txt_WishPay.Text.ToString());
			// The consult checkbox is stored as "1" when ticked and "0" otherwise.
			string pub_WishConsult="0";
			if(this.chk_WishConsult.Checked)
			{
				pub_WishConsult="1";
			}
			string pub_WishJobPocisition=Pub.ReplaceString(this.ddl_OnJobType.SelectedValue.ToString());
			// Joins the three start-date lists as year-month-day with no zero padding, so month 3
			// and day 5 give "-3-5" in the string.
			string pub_OnJobTime=Pub.ReplaceString(this.ddl_OnJobYear.SelectedValue.ToString() + "-" + this.ddl_OnJobMonth.SelectedValue.ToString() + "-" + this.ddl_OnJobDay.SelectedValue.ToString());
			string pub_Require=Pub.ReplaceRichString(this.txt_Require.Text.ToString());
			string pub_Appraise=Pub.ReplaceRichString(this.txt_Appraise.Text.ToString());
			string strSQL;//SQL命令字符串

			string Flag="0";
			// The save reports success only by returning "1"; any other value leaves the resume
			// flags unchanged and shows the error label.
			Flag=RDB.Person_Resume_EnUpdate(pub_Perid,pub_Resid,pub_CurrentTrade,pub_CurrentJobType,pub_CurrentJobId,pub_CurrentJobLevel,pub_WorkYears,pub_Abroad,pub_CurrentPayType,pub_CurrentPayCurrency,pub_CurrentPayCount,pub_WishJobProperty,pub_WishTradeArray,pub_WishJobArray,pub_WishWorkPlaceArray,pub_WishPayType,pub_WishPayCurrency,pub_WishPayCount,pub_WishConsult,pub_WishJobPocisition,pub_OnJobTime,pub_Require,pub_StateBasic);			
			if(Flag=="1")//插入更新成功后，检查是否成功，如果成功，返回1，转向到工作经历页面
			{
				//修改评估标志位，更新简历完成程度
				strSQL="Update [bst_Person_Resume] Set EnStateAppraise=1,EnStateWishJob=1,EnAppraise='" + pub_Appraise + "' Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
				DB.UpdateData(strSQL);

				// Must run after the update above so the two flags just set count. With basic 1,
				// educate 0 and work 0, the level becomes 1+0+1+1+0 = 3.
				strSQL="Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
				DB.UpdateData(strSQL);

				// Stamps the account's resume update time with the database server's clock.
				strSQL="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + pub_Perid.ToString() ;//更新用户帐户的简历刷新时间
				DB.UpdateData(strSQL);
				
				string FilePath;
				//生成HTML简历
				FilePath=RDB.Build_HtmlResume(pub_Perid,pub_Resid,pub_Subid);

				//转向到工作经历页面
				Response.Redirect("Res_Create_EnWork.aspx?Resid=" + pub_Resid);
			}
			else//如果不成功，提示相关的错误信息
			{
				// Shown when the save does not return "1"; the message asks the user to check that
				// the entered data meets the required format.
				this.lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
			}
		}





	}
}
