/*
 * Serves a back-office resume search form and also answers lookups for it. Every request first
 * passes a session login and permission check, or is redirected away. On the first request the
 * page fills the trade, degree, age, top-level job type and area dropdowns from lookup tables. It
 * also wires script handlers that copy the chosen child value into hidden fields. When a request
 * carries a job type or place id, the page answers with a plain-text list of that item and its
 * children and ends the response.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Person_Resume_Search 的摘要说明。
	/// </summary>
	public class Person_Resume_Search : System.Web.UI.Page
	{
		DranoVio.Components.Publics bcp = new DranoVio.Components.Publics();
		//======================================================
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		/// <summary>
		/// These hidden fields receive the selected child value from the onchange scripts set in
		/// Page_Load, so the choice is carried with the form post.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.DropDownList ddl_JobProperty;
		protected System.Web.UI.WebControls.DropDownList ddl_Degree;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
		protected System.Web.UI.WebControls.DropDownList ddl_Sex;
		protected System.Web.UI.WebControls.DropDownList ddl_MinAge;
		protected System.Web.UI.WebControls.DropDownList ddl_MaxAge;
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.CheckBox chk_EnResume;
		protected System.Web.UI.WebControls.DropDownList ddl_Language;
		protected System.Web.UI.WebControls.DropDownList ddl_VisitState;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		//======================================================
		DranoVio.Components.Offices boc_Offices = new DranoVio.Components.Offices();
		DranoVio.Components.Database boc_Database = new DranoVio.Components.Database();
		//======================================================
		private void Page_Load(object sender, System.EventArgs e)
		{
			// This check runs before any binding or lookup, so a request that fails it is
			// redirected before any query is made.
			Security_Manage();
			// The dropdowns are bound and their onchange scripts attached only on the initial
			// request, not on postbacks.
			if(!this.Page.IsPostBack)
			{
				this.m_BindToDLL_Trade();
				this.m_BindToDLL_Degree();
				this.m_BindToDLL_Age();
				this.m_BindToDDL_JobType();
				ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
				ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
				this.m_BindToDDL_Place();
				ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");
				ddl_WishWorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WishWorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}
			// A non-empty job type id turns this request into a lookup that writes text and ends
			// the response, so the lines after it do not run. Without an id, the child list gets a
			// single placeholder whose value 1000 matches the id that m_BindToDDL_JobType
			// relabels.
			if(this.Post_JobTypeSub!="")
				this.m_Property_Post_JobTypeSub(this.Post_JobTypeSub);
			else
				ddl_JobTypeSub.Items.Add(new ListItem("不限","1000"));
			// This works the same as the job type branch, for the place id and the city list.
			if(this.Post_WorkPlace!="")
				this.m_Property_Post_WorkPlace(this.Post_WorkPlace);
			else
				ddl_WishWorkPlaceCity.Items.Add(new ListItem("不限","1000"));
		}
		#region 初始设置
		/// <summary>
		/// All three session values must exist, and the name and code must pass
		/// Security_Manage_Valid, or the session is abandoned and the user is sent to Login.aspx. A
		/// valid login whose permission string lacks the tested code is sent to Error.aspx instead.
		/// </summary>
		private void Security_Manage()
		{
			/* 登录的身份验证 */
			if (Session["SuperName"] !=null && Session["SuperCode"]!=null && Session["SuperSet"] != null)
			{
				string su_NAME =Session["SuperName"].ToString();
				string su_CODE=Session["SuperCode"].ToString();
				string su_SetS = Session["SuperSet"].ToString();

				if(boc_Offices.Security_Manage_Valid(su_NAME,su_CODE)==true)
				{
					// 增加管理权限验证

					if (su_SetS.IndexOf("0306")<0) 
					{	Response.Redirect("Error.aspx?Param=9001");	}
				}
				else{Session.Abandon();Response.Redirect("Login.aspx");}
			}
			else
			{
				Session.Abandon();Response.Redirect("Login.aspx");
			}
		}
		#endregion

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
		#region 读取职位类别
		private string Post_JobTypeSub
		{
			get
			{
				// A value held in ViewState wins over the request parameter. An empty string means
				// neither source holds a value and no lookup happens.
				if(this.ViewState["jobtypeid"]!=null && this.ViewState["jobtypeid"].ToString()!="")
					return this.ViewState["jobtypeid"].ToString();
				else if(Request["jobtypeid"]!=null && Request["jobtypeid"].ToString()!="")
					return Request["jobtypeid"];
				else
					return "";
			}
			set{this.ViewState["jobtypeid"]=value;}
		}
		private void m_Property_Post_JobTypeSub(string sql)
		{
			string strTemp = "";
			long id;
			// A non-numeric id ends the response with no output. Only the parsed number is placed
			// in the query text.
			if(!long.TryParse(sql,out id))
			{
				Response.End();
				return;
			}
			// Selecting the item and its direct children, ordered by Parentid, puts a top-level
			// item (Parentid 0) before its children, whose Parentid equals the id.
			string sqlSearch="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+id.ToString()+" or Parentid="+id.ToString()+" Order By Parentid Asc,Orderid Asc";
			DataSet JobTyp_ds= new DataSet();
			JobTyp_ds=boc_Database.ReaderDataSet(sqlSearch);
			if(JobTyp_ds.Tables[0].Rows.Count>0)
			{
				// For rows (5,"IT"), (51,"Dev") and (52,"QA") this builds ",5|IT,51|- Dev,52|-
				// QA", and Substring(1) then drops the leading comma. The "- " prefix marks every
				// row after the first. If there are no rows, an empty string is written.
				strTemp =strTemp + "," + JobTyp_ds.Tables[0].Rows[0][0].ToString() + "|" + JobTyp_ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<JobTyp_ds.Tables[0].Rows.Count;i++)
					strTemp = strTemp + "," + JobTyp_ds.Tables[0].Rows[i][0].ToString() + "|- " +JobTyp_ds.Tables[0].Rows[i][1].ToString();
				
				strTemp = strTemp.Substring(1);
			}
			Response.Write(strTemp);
			Response.End();			
		}
		private void m_BindToDDL_JobType()
		{
			string sqlSearch="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader JobType_Reader=boc_Database.ReaderRows(sqlSearch);
			while (JobType_Reader.Read())
			{
				// The row with Jid 1000 gets a fixed label instead of its stored name.
				if(JobType_Reader["Jid"].ToString()=="1000")
					ddl_JobType.Items.Add(new ListItem("职位不限",JobType_Reader["Jid"].ToString()));
				else
					ddl_JobType.Items.Add(new ListItem(JobType_Reader["cnJobName"].ToString(),JobType_Reader["Jid"].ToString()));
			}
			JobType_Reader.Close();
		}
		#endregion

		#region 请求工作地点
		private string Post_WorkPlace
		{
			get
			{
				if(this.ViewState["wishworkplace"]!=null && this.ViewState["wishworkplace"].ToString()!="")
					return this.ViewState["wishworkplace"].ToString();
				else if(Request["wishworkplace"]!=null && Request["wishworkplace"].ToString()!="")
					return Request["wishworkplace"];
				else
					return "";
			}
			set{this.ViewState["wishworkplace"]=value;}
		}
		/// <summary>
		/// This builds the same "id|name" format as m_Property_Post_JobTypeSub, but from the place
		/// table.
		/// </summary>
		private void m_Property_Post_WorkPlace(string sql)
		{
			string strTemp = "";
			long id;
			if(!long.TryParse(sql,out id))
			{
				Response.End();
				return;
			}
			string sqlSearch="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+id.ToString()+" or Parentid="+id.ToString()+" Order By Parentid Asc,Orderid Asc";
			DataSet pid_ds= new DataSet();
			pid_ds=boc_Database.ReaderDataSet(sqlSearch);
			if(pid_ds.Tables[0].Rows.Count>0)
			{
				strTemp =strTemp + "," + pid_ds.Tables[0].Rows[0][0].ToString() + "|" + pid_ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<pid_ds.Tables[0].Rows.Count;i++)
					strTemp = strTemp + "," + pid_ds.Tables[0].Rows[i][0].ToString() + "|- " +pid_ds.Tables[0].Rows[i][1].ToString();
				
				strTemp = strTemp.Substring(1);
			}
			Response.Write(strTemp);
			Response.End();			
		}
		private void m_BindToDDL_Place()
		{
			string sqlSearch="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader Place_Reader=boc_Database.ReaderRows(sqlSearch);
			while (Place_Reader.Read())
			{
				// The row with Pid 1000 gets a fixed label, matching the placeholder value
				// Page_Load adds to the city list.
				if(Place_Reader["Pid"].ToString()=="1000")
					ddl_WishWorkPlaceArea.Items.Add(new ListItem("地区不限",Place_Reader["Pid"].ToString()));
				else
					ddl_WishWorkPlaceArea.Items.Add(new ListItem(Place_Reader["cnPlaceName"].ToString(),Place_Reader["Pid"].ToString()));
			}
			Place_Reader.Close();
		}
		#endregion

		#region 根据条件查找
		private void m_BindToDLL_Trade()
		{
			// Trades are listed in full, with no parent filter, in Orderid order.
			string strSearch = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader sdr = boc_Database.ReaderRows(strSearch);
			while (sdr.Read())
			{
				ddl_Trade.Items.Add(new ListItem(sdr["cnName"].ToString(),sdr["TID"].ToString()));
			}
			sdr.Close();
		}

		private void m_BindToDLL_Degree()
		{
			string strSearch = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			SqlDataReader sdr = boc_Database.ReaderRows(strSearch);
			while (sdr.Read())
			{
				ddl_Degree.Items.Add(new ListItem(sdr["cnName"].ToString(),sdr["Mid"].ToString()));
			}
			sdr.Close();
		}

		private void m_BindToDLL_Age()
		{
			// The loop fills both lists with 18 through 60 inclusive, 43 entries each. Nothing
			// here ensures the minimum chosen is not above the maximum.
			for(int i=18;i<=60;i++)
			{
				ddl_MinAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_MaxAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		#endregion
	}
}
