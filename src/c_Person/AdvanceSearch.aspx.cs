/*
 * Builds an advanced person search form. On first load it fills dropdowns for trade, degree, age,
 * job type and area, and gives the job type and area lists client onchange handlers that request
 * sub-options. The same page answers those requests. When the request carries a jobtypeid or
 * provinceid, Load_Jobtype or Load_Place writes a comma- and pipe-separated option list and ends
 * the response, so no page is rendered. The JobType and Provinceid properties supply these ids,
 * preferring ViewState over the request. Without such an id, the matching sub-list gets a single
 * 不限 item with value 1000.
 */
namespace DranoVio.c_Person
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;
	using System.Data.SqlClient;

	/// <summary>
	///		Search 的摘要说明。
	/// </summary>
	public class AdvanceSearch : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		/// <summary>
		/// Receives the chosen sub job type through the client onchange script attached in
		/// Page_Load.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DropDownList ddl_Degree;
		protected System.Web.UI.WebControls.DropDownList ddl_MinAge;
		protected System.Web.UI.WebControls.DropDownList ddl_MaxAge;
		protected System.Web.UI.WebControls.RadioButton rbn_Class1;
		protected System.Web.UI.WebControls.RadioButton rbn_Class2;
		protected System.Web.UI.HtmlControls.HtmlInputText  txt_Key;
		protected System.Web.UI.WebControls.DropDownList ddl_JobProperty;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
		protected System.Web.UI.WebControls.DropDownList ddl_Sex;
		protected System.Web.UI.WebControls.DropDownList ddl_MonthPay;
		/// <summary>
		/// Receives the chosen city through the client onchange script attached in Page_Load.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;

		Publics      PulicsDB     = new Publics();
		Database     DataBase     = new Database();
		PersonDB     PersonDB     = new PersonDB();


	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				// Every dropdown binder and Show_Title read pub_Subid, so it is set before they
				// run.
				pub_Subid = Session["Subid"].ToString();
				if(!Page.IsPostBack)
				{
					//公共调用部分
					Show_Title();
					//绑定函数
					Dropdown_Trade();
					Dropdown_Degree();
					Dropdown_Age();
					Dropdown_JobType();
					// Calls XmlPost_JobTypeSub with the select element on change; the sub-list in
					// turn copies its selected value into hid_JobTypeSub.
					ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
					ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
					Dropdown_WorkPlace();
					ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
					ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
				}
				//载入框架
				if(JobType != "")
				{
					// This check sits outside the first-load block, so it also runs on postbacks.
					// Load_Jobtype ends the response, so a request with jobtypeid returns only
					// option text and never reaches the province check below.
					Load_Jobtype(JobType);
				}
				else
				{
					// With no job type, the sub-list holds one item with value 1000 and text 不限.
					ddl_JobTypeSub.Items.Add(new ListItem("不限","1000"));
				}
				//判断地区选项
				if(Provinceid != "")
				{
					// Reached only when no job type ended the response; Load_Place likewise writes
					// its list and ends the request.
					Load_Place(Provinceid);
				}
				else
				{
					// With no province, the city list holds one item with value 1000 and text 不限.
					ddl_WorkPlaceCity.Items.Add(new ListItem("不限","1000"));
				}
			}
		}
		#region 公共Title
		private void Show_Title()
		{
			DranoVio.Components.Systems  SystemsDB = new DranoVio.Components.Systems();
			System.Data.SqlClient.SqlDataReader dr;
			dr = SystemsDB.System_Parameter_Title(pub_Subid);
			if(dr != null)
			{
				// A closed site writes CloseInfo and ends the response before the form is built.
				if(dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}
		#endregion

		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#region 职能选项绑定
		private void Dropdown_JobType()
		{
			//SQL语句
			string strSQL;
			strSQL = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader myReader = DataBase.ReaderRows(strSQL);
			while(myReader.Read())
			{
				// The top-level row with Jid 1000 is shown with a fixed label in place of its
				// cnJobName.
				if(myReader["Jid"].ToString() == "1000")
				{
					ddl_JobType.Items.Add(new ListItem("职能不限",myReader["Jid"].ToString()));
				}
				else
				{
					//添加列
					ddl_JobType.Items.Add(new ListItem(myReader["cnJobName"].ToString(),myReader["Jid"].ToString()));
				}
			}
			myReader.Close();
		}
		#endregion

		#region 异步选项
		private void Load_Jobtype(string Product)
		{
			//参数定义部分
			string JobCode = "";
			// An id failing IsNumeric yields an empty body, because the id is placed straight into
			// the SQL text below.
			if(!PulicsDB.IsNumeric(Product))
			{
				Response.Write(JobCode);
				Response.End();
				return;
			}
			//SQL语句
			string strSQL;
			int i;
			// Fetches the given row and its children. Ordering by Parentid puts the given row
			// first whenever its Parentid is below the id, as for a top-level row with Parentid 0.
			strSQL = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + Product + " or Parentid=" + Product + " Order By Parentid Asc,Orderid Asc";
			DataSet ds = new DataSet();
			ds = DataBase.ReaderDataSet(strSQL);
			// With no rows, JobCode stays empty and an empty body is written.
			if(ds.Tables[0].Rows.Count == 0){}else
			{
				// Rows (5, X), (7, Y), (9, Z) build ",5|X,7|- Y,9|- Z"; Substring(1) then drops
				// the leading comma. Only rows after the first get the "- " prefix.
				JobCode = JobCode + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
				for (i = 1;i<ds.Tables[0].Rows.Count;i++) 
				{
					JobCode = JobCode + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
				}
				JobCode = JobCode.Substring(1);
			}
			Response.Write(JobCode);
			// Ends the request so only this text is sent, not the page markup.
			Response.End();
		}
		#endregion

		#region 地区选项绑定
		private void Dropdown_WorkPlace()
		{
			//SQL语句
			string strSQL;
			strSQL = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader myReader = DataBase.ReaderRows(strSQL);
			while(myReader.Read())
			{
				// The top-level row with Pid 1000 gets a fixed label in place of its cnPlaceName.
				if(myReader["Pid"].ToString() == "1000")
				{
					ddl_WorkPlaceArea.Items.Add(new ListItem("地区不限",myReader["Pid"].ToString()));
				}
				else
				{
					//添加列
					ddl_WorkPlaceArea.Items.Add(new ListItem(myReader["cnPlaceName"].ToString(),myReader["Pid"].ToString()));
				}
			}
			myReader.Close();
		}
		#endregion

		#region 异步选项
		private void Load_Place(string Product)
		{
			//参数定义部分
			string PlaceCode = "";
			// An id failing IsNumeric writes an empty body and stops the request.
			if(!PulicsDB.IsNumeric(Product))
			{
				Response.Write(PlaceCode);
				Response.End();
				return;
			}
			//SQL语句
			string strSQL;
			int i;
			// The same query shape as Load_Jobtype: the given place first when its Parentid is
			// lower, then its children by Orderid.
			strSQL = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + Product + " or Parentid=" + Product + " Order By Parentid Asc,Orderid Asc";
			DataSet ds = new DataSet();
			ds = DataBase.ReaderDataSet(strSQL);
			if(ds.Tables[0].Rows.Count == 0){}else
			{
				PlaceCode = PlaceCode + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
				for (i = 1;i<ds.Tables[0].Rows.Count;i++) 
				{
					PlaceCode = PlaceCode + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
				}
				// The output has the same format as in Load_Jobtype: rows (3, P), (4, Q) give
				// "3|P,4|- Q".
				PlaceCode = PlaceCode.Substring(1);
			}
			Response.Write(PlaceCode);
			Response.End();
		}
		#endregion

		#region "行业类别"部分过程
		/// <summary>
		/// Appends items, so it runs only on first load, as do the other dropdown binders.
		/// </summary>
		private void Dropdown_Trade()
		{
			//SQL语句
			string strSQL;
			strSQL = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			System.Data.SqlClient.SqlDataReader myReader = DataBase.ReaderRows(strSQL);
			while(myReader.Read())
			{
				//添加列
				ddl_Trade.Items.Add(new ListItem(myReader["cnName"].ToString(),myReader["TID"].ToString()));
			}
			myReader.Close();
		}
		#endregion

		#region "学历不限"部分过程
		private void Dropdown_Degree()
		{
			//SQL语句
			string strSQL;
			strSQL = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader myReader = DataBase.ReaderRows(strSQL);
			while(myReader.Read())
			{
				//添加列
				ddl_Degree.Items.Add(new ListItem(myReader["cnName"].ToString(),myReader["Mid"].ToString()));
			}
			myReader.Close();
		}
		#endregion

		#region "年龄范围"部分过程
		private void Dropdown_Age()
		{
			//参数定义部分
			int i;
			// From 18 to 60 inclusive, 43 entries in each list; nothing here keeps the minimum
			// below the maximum.
			for(i = 18;i <= 60;i++)
			{
				ddl_MinAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_MaxAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		#endregion

		
		#region Get 变量值
		//取值
		private string JobType
		{
			get
			{
				// ViewState takes priority over the request. An empty string in either counts as
				// missing, and with neither the result is empty, which Page_Load treats as no job
				// type.
				if(ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "")
				{
					return ViewState["jobtypeid"].ToString();
				}
				else
				{
					// Request[] searches the query string, form, cookies and server variables, in
					// that order.
					if(Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
					{
						return Request["jobtypeid"];
					}
					else
					{
						//空条件
						return "";
					}
				}
			}
			set{ViewState["jobtypeid"] = value;}
		}

		//取值
		private string Provinceid
		{
			get
			{
				// Same lookup order as JobType: ViewState first, then the request, else an empty
				// string, which Page_Load treats as no province.
				if(ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "")
				{
					return ViewState["provinceid"].ToString();
				}
				else
				{
					if(Request["provinceid"] != null && Request["provinceid"].ToString() != "")
					{
						return Request["provinceid"];
					}
					else
					{
						//空条件
						return "";
					}
				}
			}
			set{ViewState["provinceid"] = value;}
		}
		#endregion
	}
}
