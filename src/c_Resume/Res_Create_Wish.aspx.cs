/*
 * Serves the "wish" step of building a resume: the first GET binds the date, trade, job-category
 * and work-place lists and attaches client onchange scripts to them. Requests carrying a
 * wishjobid, provinceid or currentjobid value work as lookup calls: Page_Load writes a plain
 * "id|name" list of that category and its children, then ends the response. The submit handler
 * collects the form values, including hidden fields filled by client script, and saves them
 * through ResumeDB. It then updates the resume state flags, the derived ResumeLevel and the
 * account timestamp, and redirects to the next step.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace DranoVio.c_Resume
{
	public class Res_Create_Wish : System.Web.UI.Page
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
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_CurrentJob;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishTrade;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishJob;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishWorkPlace;

		/// <summary>
		/// Shared helpers: DbHelp runs every SQL statement on the page and Pub cleans each request
		/// or form string before use.
		/// </summary>
		Components.Database DbHelp = new Components.Database();
		Components.Publics Pub = new Components.Publics();
		Components.ResumeDB Resume = new Components.ResumeDB();
		/// <summary>
		/// Filled from the site parameters by Get_Title on the first GET; stays null on postbacks.
		/// </summary>
		public string pub_WebName;
		public string pub_Subid;

		/// <summary>
		/// Each of these three properties reads ViewState first, then the request value of the same
		/// name, and yields "" when both are absent or empty, so Page_Load can treat "" as "no
		/// lookup requested".
		/// </summary>
		private string ProvinceID
		{
			set
			{
				this.ViewState["provinceid"] = value;
			}
			get
			{
				if (this.ViewState["provinceid"] != null && this.ViewState["provinceid"].ToString() != "")
					return this.ViewState["provinceid"].ToString();
		        else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
					return Request["provinceid"];
				else
					return "";	
			}
		}

		private string CurrentJobID
		{
			set
			{
				this.ViewState["currentjobid"] = value;
			}
			get
			{
				if (this.ViewState["currentjobid"] != null && this.ViewState["currentjobid"].ToString() != "")
					return this.ViewState["currentjobid"].ToString();
				else if (Request["currentjobid"] != null && Request["currentjobid"].ToString() != "")
					return Request["currentjobid"];
				else
					return "";
			}
		}

		private string WishJobID
		{
			set
			{
				this.ViewState["wishjobid"] = value;
			}
			get
			{
				if (this.ViewState["wishjobid"] != null && this.ViewState["wishjobid"].ToString() != "")
					return this.ViewState["wishjobid"].ToString();
				else if (Request["wishjobid"] != null && Request["wishjobid"].ToString() != "")
					return Request["wishjobid"];
				else
					return "";
			}
		}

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

		#region 工作地点选择
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
		protected System.Web.UI.WebControls.ListBox lib_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishWorkPlace;
		protected System.Web.UI.WebControls.ListBox lib_WishWorkPlace;
		#endregion

		#region 期望行业选择
		protected System.Web.UI.WebControls.ListBox lib_WishTradeBox;
		protected System.Web.UI.WebControls.ListBox lib_WishTrade;
		#endregion

		#region 期望职位选择
		protected System.Web.UI.WebControls.DropDownList ddl_WishJob;
		protected System.Web.UI.WebControls.ListBox lib_WishJobBox;
		#endregion

		protected System.Web.UI.WebControls.RangeValidator rav_CurrentJobType;
		protected System.Web.UI.WebControls.RangeValidator rav_CurrentJob;
		protected System.Web.UI.WebControls.RadioButtonList rbn_WishJobProperty;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishTrade;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishJob;
		protected System.Web.UI.WebControls.ListBox lib_WishJob; 
		protected System.Web.UI.WebControls.Label lbl_Error;			
	
		#region WebForm 设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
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
		#endregion

		/// <summary>
		/// On every request the lookup checks run after the first-GET binding. Each lookup calls
		/// Response.End, so at most one of them answers, checked in the order wish job, province,
		/// current job. A request that carries one of these ids never reaches Get_Value or the
		/// button handler.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing Subid sends the user to the index; Response.Redirect ends the request
			// there, so pub_Subid is set for all code that follows.
			if (Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
				pub_Subid = Session["Subid"].ToString();

			// Binding and attribute setup run only on the first GET; on postbacks the controls
			// keep their items through view state.
			if (!Page.IsPostBack)
			{
				Perid_Exist();
				Get_Title();				
				
				ddl_OnJobDate_Bind();

				ddl_CurrentTrade_Bind();
				ddl_CurrentJobType_Bind();
				// The current-job category change is sent to a client script, which requests this
				// page with currentjobid and fills ddl_CurrentJob from the "id|name" reply.
				ddl_CurrentJobType.Attributes.Add("onchange", "XmlPost_CurrentJob(this);");
				// The chosen sub-job is copied into hid_CurrentJob, because ddl_CurrentJob is
				// filled on the client and the submit handler reads the hidden field instead.
				ddl_CurrentJob.Attributes.Add("onchange", "javascript:document.Form1.hid_CurrentJob.value=this.options[this.selectedIndex].value;");
				
				ddl_WishJob_Bind();
				ddl_WishJob.Attributes.Add("onchange", "XmlPost_WishJobBox(this);");

				ddl_WishWorkPlaceArea_Bind();
				ddl_WishWorkPlaceArea.Attributes.Add("onchange", "XmlPost_WishWorkPlaceCity(this);");
			}

			// Lookup requests: a numeric id writes its list and ends the response; a non-numeric
			// id ends it with no output.
			if (WishJobID != "")
				ddl_WishJob_Bind(WishJobID);

			if (ProvinceID != "")			
				ddl_WishWorkPlaceCity_Bind(ProvinceID);

			// With no current-job lookup, the list gets one placeholder item with value 1000, so
			// the control never posts back empty.
			if (CurrentJobID != "")
				ddl_CurrentJob_Bind(CurrentJobID);
			else
				ddl_CurrentJob.Items.Add(new ListItem("请选择", "1000"));
			
			// Ownership check, reached only on a first GET that was not answered as a lookup.
			if (!Page.IsPostBack)
				Get_Value();
 
		}
		
		/// <summary>
		/// Resid is cleaned only so it can be passed back through Prevurl; a missing login sends
		/// the user to the person login page, which can return here with the same Resid.
		/// </summary>
		private void Perid_Exist()
		{
			string resid = "0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				resid = Pub.ReplaceString(Request.Params["Resid"].ToString());

			// Both Perid and perUsername must be in the session; either one missing counts as
			// logged out.
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
		}
	
		//读出行业系统标题
		private void Get_Title()
		{
			// The reader is used as returned, with no Read call here, and its columns come from
			// the row it is on.
			Components.Systems sys = new Components.Systems();
			SqlDataReader rssys = sys.System_Parameter_Title(pub_Subid);
			if(rssys!=null)
			{
				// When the site is closed, the stored close notice is the whole response: the
				// reader is closed before Response.End stops the page.
				if(rssys["WebState"].ToString()=="False")
				{
					Response.Write(rssys["CloseInfo"].ToString());
					rssys.Close();
					Response.End();
				}
				pub_WebName=rssys["WebName"].ToString();
				rssys.Close();
			}
		}
		
		//个人读取数据
		private void Get_Value()
		{
			string PerID;
			string resid = "0";
			// A missing, empty or non-numeric Resid becomes "0", so the ownership query below
			// always gets an integer.
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				resid = Pub.ReplaceString(Request.Params["Resid"].ToString());

			int residValue;
			if (!int.TryParse(resid, out residValue))
				resid = "0";

			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
			PerID = Session["Perid"].ToString();

			// The resume must belong to the logged-in person: PerID and resid must both match one
			// row.
			string sql = "Select Resid From [bst_Person_Resume] Where Perid=" + PerID.ToString() + " And Resid=" + resid.ToString();
			// No matching row sends the user to the shared error page with code 1001 and a return
			// link to the resume index.
			if (!DbHelp.ReaderFlag(sql))
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
				Response.End();
			}
		}


		//绑定到岗日期
		private void ddl_OnJobDate_Bind()
		{
			// The year list runs from next year down to the fixed begin year, newest first.
			int beginyear = 2007;
			int endyear = Convert.ToInt32(System.DateTime.Now.Year.ToString()) + 1;
			// Each default part comes from the same date one month ahead, so a year boundary moves
			// the year as well. AddMonths clamps the day, so the 31st in a month followed by a
			// 30-day month gives the 30th.
			int TheYear = Convert.ToInt32(System.DateTime.Now.AddMonths(1).Year.ToString());
			int TheMonth = Convert.ToInt32(System.DateTime.Now.AddMonths(1).Month.ToString());
			int TheDate = Convert.ToInt32(System.DateTime.Now.AddMonths(1).Day.ToString());

			//ddl_On_JobDate_Year
			for (int thisyear = endyear;thisyear >= beginyear;thisyear--)
			{
				ddl_OnJobYear.Items.Add(new System.Web.UI.WebControls.ListItem(thisyear.ToString(),thisyear.ToString()));
			}

			//ddl_On_JobDate_Month
			for (int i = 1;i <= 12;i++)
			{
				ddl_OnJobMonth.Items.Add(new System.Web.UI.WebControls.ListItem(i.ToString(),i.ToString()));
			}

			//ddl_On_JobDate_Day
			for (int d = 1;d <= 31;d++)
			{
				ddl_OnJobDay.Items.Add(new System.Web.UI.WebControls.ListItem(d.ToString(),d.ToString()));
			}

			//One month from today
			ddl_OnJobYear.SelectedValue = TheYear.ToString();
			// The month and day lists hold 1 to 12 and 1 to 31 as unpadded strings, so the
			// unpadded Month and Day values always match an item.
			ddl_OnJobMonth.SelectedValue = TheMonth.ToString();
			ddl_OnJobDay.SelectedValue = TheDate.ToString();
		}
		
		//绑定行业
		private void ddl_CurrentTrade_Bind()
		{
			// One pass over the trades fills both the current-trade dropdown and the wish-trade
			// source box with the same TID values, in Orderid order.
			string strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";

			SqlDataReader dr = DbHelp.ReaderRows(strSql);
			while (dr.Read())
			{
				this.ddl_CurrentTrade.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
				this.lib_WishTradeBox.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			}
			dr.Close();
		}
		
		//绑定职能类别
		private void ddl_CurrentJobType_Bind()
		{
			// Only top-level categories (Parentid=0) appear; their children are fetched later by
			// the currentjobid lookup.
			string strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			DataView dr = new DataView();
			dr = DbHelp.ReaderDataView(strSql);
			this.ddl_CurrentJobType.DataSource = dr;
			this.ddl_CurrentJobType.DataValueField = "Jid";
			this.ddl_CurrentJobType.DataTextField = "cnJobName";
			this.ddl_CurrentJobType.DataBind();
			dr.Dispose();
		}
				
		//二级职能
		private void ddl_CurrentJob_Bind(string cid)
		{
			int id;
			// A non-numeric id ends the response with no body, so the client gets an empty reply.
			if (!int.TryParse(cid, out id))
			{
				Response.End();
				return;
			}

			string sql = "";
			// This fetches the category itself plus its direct children. Ordering by Parentid puts
			// a top-level category (Parentid 0) ahead of its children, which have Parentid equal
			// to cid.
			string strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + cid + " or Parentid=" + cid + " Order By Parentid Asc,Orderid Asc"; 
			DataSet ds = new DataSet();
			ds = DbHelp.ReaderDataSet(strSql);
			// With no rows the reply is an empty string.
			if (ds.Tables[0].Rows.Count != 0)
			{
				// The first row is written without a prefix and later rows get "- ". For cid 1001
				// with children 1005 and 1006 the text grows as ",1001|Name,1005|- A,1006|- B".
				sql = sql + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
				for (int r =1; r < ds.Tables[0].Rows.Count; r++)
				{
					sql = sql + "," + ds.Tables[0].Rows[r][0].ToString() + "|- " + ds.Tables[0].Rows[r][1].ToString();
				}
				// This drops the leading comma, giving "1001|Name,1005|- A,1006|- B".
				sql = sql.Substring(1);
			}
			// The reply is plain text, and Response.End stops the page so no form markup follows
			// it.
			Response.Write(sql);
			Response.End();
		}
		
		//绑定期望职位
		private void ddl_WishJob_Bind()
		{
			// Only top-level categories with Jid above 1000 fill the wish-job dropdown.
			string strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			DataView dr = new DataView();
			dr = DbHelp.ReaderDataView(strSql);
			this.ddl_WishJob.DataSource = dr;
			this.ddl_WishJob.DataValueField = "Jid";
			this.ddl_WishJob.DataTextField = "cnJobName";
			this.ddl_WishJob.DataBind();
			dr.Dispose();
			
			//Temp Parame
			string valvalue =this.ddl_WishJob.SelectedValue.ToString();
						
			// After DataBind the first category is selected by default, and its own entry plus
			// children pre-fill lib_WishJobBox. This mirrors the reply that the wishjobid lookup
			// later sends for other choices.
			SqlDataReader r;
			strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + valvalue + " or Parentid=" + valvalue + " Order By Parentid Asc,Orderid Asc"; 
			r = DbHelp.ReaderRows(strSql);
			while (r.Read())
			{
				// The chosen category is listed plain and each child gets a "- " prefix, matching
				// the lookup text format.
				if ((valvalue == r["Jid"].ToString()))
					this.lib_WishJobBox.Items.Add(new ListItem(r["cnJobName"].ToString(), r["Jid"].ToString()));
				else
					this.lib_WishJobBox.Items.Add(new ListItem("- " + r["cnJobName"].ToString(), r["Jid"].ToString()));
			}
			r.Close();
		}
		
		//期望职位  输出下级职能
		private void ddl_WishJob_Bind(string cid)
		{
			// Same lookup reply as ddl_CurrentJob_Bind, for the wish-job box: a non-numeric id
			// gives an empty reply, otherwise "id|name" pairs with children prefixed "- ".
			int id;
			if (!int.TryParse(cid, out id))
			{
				Response.End();
				return;
			}

			string sql = "";
			string strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + cid + " or Parentid=" + cid + " Order By Parentid Asc,Orderid Asc"; 
			DataSet ds = new DataSet();
			ds = DbHelp.ReaderDataSet(strSql);
			if (ds.Tables[0].Rows.Count != 0)
			{
				sql = sql + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
				for (int r =1; r < ds.Tables[0].Rows.Count; r++)
				{
					sql = sql + "," + ds.Tables[0].Rows[r][0].ToString() + "|- " + ds.Tables[0].Rows[r][1].ToString();
				}
				sql = sql.Substring(1);
			}
			Response.Write(sql);
			Response.End();
		}


		private void ddl_WishWorkPlaceArea_Bind()
		{
			// Top-level places with Pid above 1000 fill the area dropdown, and the first area's
			// own entry plus children pre-fill lib_WishWorkPlaceCity.
			string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			DataView dr = new DataView();
			dr = DbHelp.ReaderDataView(strSql);
			this.ddl_WishWorkPlaceArea.DataSource = dr;
			this.ddl_WishWorkPlaceArea.DataValueField = "Pid";
			this.ddl_WishWorkPlaceArea.DataTextField = "cnPlaceName";
			this.ddl_WishWorkPlaceArea.DataBind();
			dr.Dispose();
			
			//Temp Parame
			string valvalue =this.ddl_WishWorkPlaceArea.SelectedValue.ToString();
			
			SqlDataReader r;
			// The selected area's own row is listed plain and its children get "- ", as in the
			// provinceid lookup reply.
			strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + valvalue + " or Parentid=" + valvalue + " Order By Parentid Asc,Orderid Asc"; 
			r = DbHelp.ReaderRows(strSql);
			while (r.Read())
			{
				if ((valvalue == r["Pid"].ToString()))
					this.lib_WishWorkPlaceCity.Items.Add(new ListItem(r["cnPlaceName"].ToString(), r["Pid"].ToString()));
				else
					this.lib_WishWorkPlaceCity.Items.Add(new ListItem("- " + r["cnPlaceName"].ToString(), r["Pid"].ToString()));
			}
			r.Close();
		}
		
		//期望工作地点  绑定三级地区
		private void ddl_WishWorkPlaceCity_Bind(string cid)
		{
			// The provinceid lookup reply uses the same rules as the other lookups, applied to
			// bst_System_Place.
			int id;
			if (!int.TryParse(cid, out id))
			{
				Response.End();
				return;
			}

			string sql = "";
			string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + cid + " or Parentid=" + cid + " Order By Parentid Asc,Orderid Asc"; 
			DataSet ds = new DataSet();
			ds = DbHelp.ReaderDataSet(strSql);
			if (ds.Tables[0].Rows.Count != 0)
			{
				sql = sql + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
				for (int r =1; r < ds.Tables[0].Rows.Count; r++)
				{
					sql = sql + "," + ds.Tables[0].Rows[r][0].ToString() + "|- " + ds.Tables[0].Rows[r][1].ToString();
				}
				sql = sql.Substring(1);
			}
			Response.Write(sql);
			Response.End();
		}

		//保存简历
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// pub_Subid was set by Page_Load, which runs before this click handler.
			string subid = pub_Subid;
			string perID;
			string resid = "0";
			string sql;

			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				resid = Pub.ReplaceString(Request.Params["Resid"].ToString());

			// Resid gets the same cleaning and integer fallback as in Get_Value, so later SQL
			// always receives a number.
			int residValue;
			if (!int.TryParse(resid, out residValue))
				resid = "0";

			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
			perID = Session["Perid"].ToString();
			
			string trade,cid,currentjob,level,years,abroad,currentpaytype,currentpaycurrency,currentpay,jobproperty,trade_box,job_box,wishworkplace,wishpaytype,wishpaycurrency;
			string wishpay,ontype,ondate,require,excom,ds;
			Components.ResumeDB bll_resume = new Components.ResumeDB();

			// "1" is passed into Person_Resume_Update and then replaced by its result; only a
			// returned "1" runs the follow-up updates.
			string resume_flag = "1";
			
			trade = Pub.ReplaceString(this.ddl_CurrentTrade.SelectedValue.ToString());
			cid = Pub.ReplaceString(this.ddl_CurrentJobType.SelectedValue.ToString());
			// The current job, wish trades, wish jobs and work places come from hidden fields set
			// by client script, not from the list controls.
			currentjob = Pub.ReplaceString(this.hid_CurrentJob.Value.ToString());
			level = Pub.ReplaceString(this.ddl_CurrentJobLevel.SelectedValue.ToString());
			years = Pub.ReplaceString(this.ddl_WorkYears.SelectedValue.ToString());
			abroad = Pub.ReplaceString(this.rbn_Abroad.SelectedValue.ToString());
			currentpaytype = Pub.ReplaceString(this.ddl_CurrentPayType.SelectedValue.ToString());
			currentpaycurrency = Pub.ReplaceString(this.ddl_CurrentPayCurrency.SelectedValue.ToString());
			currentpay = Pub.ReplaceString(this.txt_CurrentPay.Text.ToString());
			jobproperty = Pub.ReplaceString(this.rbn_WishJobProperty.SelectedValue.ToString());

			trade_box = Pub.ReplaceString(this.hid_WishTrade.Value.ToString());
			job_box = Pub.ReplaceString(this.hid_WishJob.Value.ToString());
			wishworkplace = Pub.ReplaceString(this.hid_WishWorkPlace.Value.ToString());
			
			wishpaytype = Pub.ReplaceString(this.ddl_WishPayType.SelectedValue.ToString());
			wishpaycurrency = Pub.ReplaceString(this.ddl_WishPayCurrency.SelectedValue.ToString());
			wishpay = Pub.ReplaceString(this.txt_WishPay.Text.ToString());
			
			// The consult checkbox is stored as "1" or "0".
			excom = "0";
			if (this.chk_WishConsult.Checked)
			{
				excom = "1";
			}
			
			ontype = Pub.ReplaceString(this.ddl_OnJobType.SelectedValue.ToString());
			// The on-job date is joined as year-month-day with unpadded parts, so an example value
			// looks like "2010-3-7".
			ondate = Pub.ReplaceString(this.ddl_OnJobYear.SelectedValue.ToString() + "-" + this.ddl_OnJobMonth.SelectedValue.ToString() + "-" + this.ddl_OnJobDay.SelectedValue.ToString());
			// Free-text fields go through ReplaceRichString instead of ReplaceString; the
			// appraisal text is kept in ds for the update below.
			require = Pub.ReplaceRichString(this.txt_Require.Text.ToString());
			ds = Pub.ReplaceRichString(this.txt_Appraise.Text.ToString());
			
			//Wish State=1
			resume_flag = bll_resume.Person_Resume_Update(perID, resid, trade, cid, currentjob, level, years, abroad, currentpaytype, currentpaycurrency, currentpay, jobproperty, trade_box, job_box, wishworkplace, wishpaytype, wishpaycurrency, wishpay, excom, ontype, ondate, require, resume_flag);
			
			//update Appraise StateAppraise StateWishJob
			if (resume_flag=="1")
			{
				// Marks the appraisal and wish-job steps as done and stores the appraisal text.
				// This must run before the ResumeLevel update so that sum includes the new flags.
				sql = "Update [bst_Person_Resume] Set StateAppraise=1,StateWishJob=1,Appraise='" + ds + "' Where Perid=" + perID.ToString() + " And Resid=" + resid.ToString();
				DbHelp.UpdateData(sql);
				
				//update ResumeLevel
				sql = "Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid=" + perID.ToString() + " And Resid=" + resid.ToString();
				// ResumeLevel is the sum of the five step flags, so once every flag is 1 it equals
				// 5.
				DbHelp.UpdateData(sql);
				
				//update Person_Account
				sql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + perID.ToString();
				// The account's resume update time is touched after every successful save.
				DbHelp.UpdateData(sql);
				
				//Build HTML Page
				string txtState = bll_resume.Build_HtmlResume(perID, resid, subid);

				// The user moves on to the work-experience step for the same Resid; a failed save
				// instead shows lbl_Error and stays on this page.
				Response.Redirect("Res_Create_Work.aspx?Resid=" + resid);
				
			}
			else
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
		}
	}
}
