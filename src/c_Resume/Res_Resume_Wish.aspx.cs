/*
 * Serves the job-wish section of a signed-in person's resume. On first load it fills the trade,
 * job-type, work-place and start-date lists, then selects the stored wish values in them. On
 * submit it saves the fields and recomputes the resume's level. The same page also answers
 * lookups: when a wishjobid, provinceid or currentjobid value is present, Page_Load writes a
 * comma-separated list of child entries and ends the response, so no markup is rendered. Hidden
 * fields carry the multi-value picks and the current job to btn_Submit_Click, and the lists must
 * be filled before Page_Load_Data selects values in them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;

namespace DranoVio.c_Resume
{
	/// <summary>
	/// Every request needs Subid in the session. Reading or saving resume data also needs Perid and
	/// perUsername there.
	/// </summary>
	public class Res_Resume_Wish : System.Web.UI.Page
	{
		/// <summary>
		/// Site name, taken from the parameter record for the current Subid in
		/// Page_Initialize_Title; it stays unset when that record is not found.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Copied from Session["Subid"] at the start of every request, then passed to the title
		/// lookup and to the HTML resume build.
		/// </summary>
		public string pub_Subid;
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
		protected System.Web.UI.WebControls.Button btn_Submit;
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
		/// String-cleaning helper applied to request and form values before they are stored or
		/// joined into queries.
		/// </summary>
		private DranoVio.Components.Publics ClassPub=new DranoVio.Components.Publics();
		/// <summary>
		/// Query helper behind all direct SQL on this page: readers, data views, data sets and
		/// updates.
		/// </summary>
		private DranoVio.Components.Database ClassData=new DranoVio.Components.Database();

		/// <summary>
		/// Key for a province-to-city lookup. View state wins over the request value, and a value
		/// missing or empty in both gives an empty string, which Page_Load treats as no lookup.
		/// </summary>
		private string pub_ProvinceId
		{
			get
			{
				if(ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
				{
					return ViewState["provinceid"].ToString();
				}
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="")
				{
					return Request["provinceid"];
				}
				else
				{
					return "";
				}
			}
			set{ViewState["provinceid"]=value;}
		}
		/// <summary>
		/// Same rule as pub_ProvinceId, for the current-job lookup. A non-empty value makes
		/// Page_Load answer with the job list instead of the page.
		/// </summary>
		private string pub_CurrentJobId
		{
			get
			{
				if(ViewState["currentjobid"]!=null && ViewState["currentjobid"].ToString()!="")
				{
					return ViewState["currentjobid"].ToString();
				}
				else if(Request["currentjobid"]!=null && Request["currentjobid"].ToString()!="")
				{
					return Request["currentjobid"];
				}
				else
				{
					return "";
				}
			}
			set{ViewState["currentjobid"]=value;}
		}
		/// <summary>
		/// Same rule as pub_ProvinceId, for the wish-job lookup. It is checked first in Page_Load.
		/// </summary>
		private string pub_WishJobId
		{
			get
			{
				if(ViewState["wishjobid"]!=null && ViewState["wishjobid"].ToString()!="")
				{
					return ViewState["wishjobid"].ToString();
				}
				else if(Request["wishjobid"]!=null && Request["wishjobid"].ToString()!="")
				{
					return Request["wishjobid"];
				}
				else
				{
					return "";
				}
			}
			set{ViewState["wishjobid"]=value;}
		}
		
		/// <summary>
		/// Runs on every request, and sessions without Subid go to the site index. The three lookup
		/// checks run on postbacks too. Each Xml_ method ends the response, so at most one answers,
		/// in the order wish job, province, current job.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();
				
				if(!Page.IsPostBack)
				{
					// The login check comes before any list is built, so a visitor without a
					// person session is redirected before any list query runs.
					Page_Verification();
					Page_Initialize_Title();
					Page_Initialize_Date();
					Page_Initialize_Trade();
					Page_Initialize_JobType();
					ddl_CurrentJobType.Attributes.Add("onchange","XmlPost_CurrentJob(this);");
					// The submit handler reads the current job from hid_CurrentJob rather than
					// from this drop-down, so this script copies each new selection into the
					// hidden field.
					ddl_CurrentJob.Attributes.Add("onchange","javascript:document.Form1.hid_CurrentJob.value=this.options[this.selectedIndex].value;");
					Page_Initialize_JobType_Box();
					ddl_WishJob.Attributes.Add("onchange","XmlPost_WishJobBox(this);");
					Page_Initialize_WorkPlace();
					ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");
				}
				// Only reached on a lookup request; the called method writes the answer and ends
				// the response, so the code below it does not run.
				if(pub_WishJobId!="")
				{
					Xml_WishJobBox(pub_WishJobId);
				}
				if(pub_ProvinceId!="")
				{
					Xml_WishWorkPlaceCity(pub_ProvinceId);
				}
				if(pub_CurrentJobId!="")
				{
					Xml_CurrentJob(pub_CurrentJobId);
				}
				else
				{
					// With no lookup key, the current-job list gets a placeholder item whose value
					// is 1000. Page_Load_Data clears and refills the list when the stored resume
					// has a job type.
					ddl_CurrentJob.Items.Add(new ListItem("请选择","1000"));
				}
				// Must come after the initializers above, because it selects stored values in the
				// lists they fill.
				if(!Page.IsPostBack)
				{
					Page_Load_Data();
				}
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

		/// <summary>
		/// Turns a value into a whole-number string for building queries. Anything long.TryParse
		/// accepts comes back in canonical form: "007" gives "7" and " 12 " gives "12". Null, "12a"
		/// or a number beyond the long range gives "0".
		/// </summary>
		private string SafeNumber(string Value)
		{
			long Number;
			if(Value!=null && long.TryParse(Value,out Number))
			{
				return Number.ToString();
			}
			return "0";
		}

		/// <summary>
		/// Loads the stored wish section of one resume into the controls. Each column is compared
		/// with DBNull.Value.ToString(), an empty string, so null or empty columns keep the
		/// control's default selection.
		/// </summary>
		private void Page_Load_Data()
		{
			string Sql;
			// Resid defaults to "0" and is cleaned, then made numeric, before it goes into the
			// ownership query.
			string Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				Resid=SafeNumber(ClassPub.ReplaceString(Request.Params["Resid"].ToString()));
			}
			string Perid,Perusername;
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				// The login page gets this page's path plus Resid as Prevurl, so it can send the
				// person back to the same resume.
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}
			Perid=Session["Perid"].ToString();
			Perusername=Session["perUsername"].ToString();

			// Ownership check: the resume must belong to the session's Perid, otherwise the
			// visitor goes to the error page with code 1001.
			Sql="Select Resid From [bst_Person_Resume] Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString();
			if(ClassData.ReaderFlag(Sql)==false)
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
				Response.End();
			}
			DranoVio.Components.ResumeDB ClassResume=new DranoVio.Components.ResumeDB();
			// The reader is closed at the end whether or not a row was read.
			SqlDataReader Reader=ClassResume.Person_Resume_ReadWish(Perid,Perusername,Resid);
			if(Reader.Read())
			{
				string CurrentTrade,CurrentJobType,CurrentJob,CurrentJobLevel,WorkYears,Abroad;
				string CurrentPayType,CurrentPayCurrency,WishJobProperty;
				CurrentTrade=Reader["CurrentTrade"].ToString();
				if(CurrentTrade!=System.DBNull.Value.ToString())
				{
					ddl_CurrentTrade.SelectedValue=CurrentTrade;
				}
				CurrentJobType=Reader["CurrentJobType"].ToString();
				CurrentJob=Reader["CurrentJob"].ToString();
				if(CurrentJobType!=System.DBNull.Value.ToString())
				{
					ddl_CurrentJobType.SelectedValue=CurrentJobType;
					// The list is rebuilt from the stored job type so the stored job can be
					// selected; this also removes the placeholder added in Page_Load.
					ddl_CurrentJob.Items.Clear();
					string CurrentJobTypeId=SafeNumber(CurrentJobType);
					// Returns the type itself and its children ordered by Jid. The row whose Jid
					// equals the type is shown plain, the others with a "- " prefix.
					Sql="Select JID,cnJobName From [bst_System_JobType] Where Jid="+CurrentJobTypeId+" or Parentid="+CurrentJobTypeId+" Order by Jid Asc,Orderid Asc";
					SqlDataReader JobTypeReader=ClassData.ReaderRows(Sql);
					while(JobTypeReader.Read())
					{
						if(CurrentJobType==JobTypeReader["Jid"].ToString())
						{
							ddl_CurrentJob.Items.Add(new ListItem(JobTypeReader["cnJobName"].ToString(),JobTypeReader["Jid"].ToString()));
						}
						else
						{
							ddl_CurrentJob.Items.Add(new ListItem("- "+JobTypeReader["cnJobName"].ToString(),JobTypeReader["Jid"].ToString()));
						}
					}
					JobTypeReader.Close();
					if(CurrentJob!=System.DBNull.Value.ToString())
					{
						// The stored job is selected only if it exists among the rebuilt items;
						// otherwise both the list and the hidden field keep their defaults.
						for(int jJob=0;jJob<ddl_CurrentJob.Items.Count;jJob++)
						{
							if(ddl_CurrentJob.Items[jJob].Value.ToString()==CurrentJob)
							{
								ddl_CurrentJob.SelectedValue=CurrentJob;
								hid_CurrentJob.Value=CurrentJob;
							}
						}
					}
				}
				CurrentJobLevel=Reader["CurrentJobLevel"].ToString();
				if(CurrentJobLevel!=System.DBNull.Value.ToString())
				{
					ddl_CurrentJobLevel.SelectedValue=CurrentJobLevel;
				}
				WorkYears=Reader["WorkYears"].ToString();
				if(WorkYears!=System.DBNull.Value.ToString())
				{
					ddl_WorkYears.SelectedValue=WorkYears;
				}
				Abroad=Reader["Abroad"].ToString();
				if(Abroad!=System.DBNull.Value.ToString())
				{
					rbn_Abroad.SelectedValue=Abroad;
				}
				CurrentPayType=Reader["CurrentPayType"].ToString();
				if(CurrentPayType!=System.DBNull.Value.ToString())
				{
					ddl_CurrentPayType.SelectedValue=CurrentPayType;
				}
				CurrentPayCurrency=Reader["CurrentPayCurrency"].ToString();
				if(CurrentPayCurrency!=System.DBNull.Value.ToString())
				{
					ddl_CurrentPayCurrency.SelectedValue=CurrentPayCurrency;
				}
				// Pay amounts go straight into the text boxes; a null column shows as an empty
				// box.
				txt_CurrentPay.Text=Reader["CurrentPay"].ToString();
				WishJobProperty=Reader["WishJobProperty"].ToString();
				if(WishJobProperty!=System.DBNull.Value.ToString())
				{
					rbn_WishJobProperty.SelectedValue=WishJobProperty;
				}
				string WishTrade;
				WishTrade=Reader["WishTrade"].ToString();
				if(WishTrade!=System.DBNull.Value.ToString())
				{
					// Stored as ids each followed by '|'. For example, "3|7|" splits into "3", "7"
					// and "", and the loop stops at Length-1, so only 3 and 7 are restored. Ids
					// whose name lookup returns empty are left out of the box, but the hidden
					// field gets the whole stored string.
					string[] TempWishTrade=WishTrade.Split('|');
					DranoVio.Components.Systems WClass=new DranoVio.Components.Systems();
					string WishTradeName="";
					for(int WishTemp=0;WishTemp<TempWishTrade.Length-1;WishTemp++)
					{
						WishTradeName="";
						WishTradeName=WClass.System_Trade_Read(TempWishTrade[WishTemp].ToString(),"1");
						if(WishTradeName!="")
						{
							lib_WishTrade.Items.Add(new ListItem(WishTradeName,TempWishTrade[WishTemp].ToString()));
							// Each restored entry is selected so the box shows it as chosen.
							lib_WishTrade.Items[lib_WishTrade.Items.Count-1].Selected=true;
						}
					}	
					hid_WishTrade.Value=WishTrade;
				}
				string WishJob;
				WishJob=Reader["WishJob"].ToString();
				if(WishJob!=System.DBNull.Value.ToString())
				{
					// Each entry before the last '|' is a parent-child pair. For example,
					// "1001-1005|" looks up the name with "1001" and "1005". An entry must contain
					// a '-', since its second part is read directly.
					string[] TempWishJob=WishJob.Split('|');
					DranoVio.Components.Systems JClass=new DranoVio.Components.Systems();
					string[] TempJob;
					string WishJobName="";
					for(int JobTemp=0;JobTemp<TempWishJob.Length-1;JobTemp++)
					{
						TempJob=TempWishJob[JobTemp].ToString().Split('-');
						WishJobName="";
						WishJobName=JClass.System_JobType_Read(TempJob[0].ToString(),TempJob[1].ToString(),"1");
						if(WishJobName!="")
						{
							lib_WishJob.Items.Add(new ListItem(WishJobName,TempWishJob[JobTemp].ToString()));
							lib_WishJob.Items[lib_WishJob.Items.Count-1].Selected=true;
						}
					}
					hid_WishJob.Value=WishJob;
				}
				string WishWorkPlace;
				WishWorkPlace=Reader["WishWorkPlace"].ToString();
				if(WishWorkPlace!=System.DBNull.Value.ToString())
				{
					// Same pair format as the wish jobs, looked up as places. The raw stored
					// string again goes to the hidden field read on submit.
					string[] TempWishPlace=WishWorkPlace.Split('|');
					DranoVio.Components.Systems JClass=new DranoVio.Components.Systems();
					string[] TempPlace;
					string WishPlaceName="";
					for(int PlaceTemp=0;PlaceTemp<TempWishPlace.Length-1;PlaceTemp++)
					{
						TempPlace=TempWishPlace[PlaceTemp].ToString().Split('-');
						WishPlaceName="";
						WishPlaceName=JClass.System_Place_Read(TempPlace[0].ToString(),TempPlace[1].ToString(),"1");
						if(WishPlaceName!="")
						{
							lib_WishWorkPlace.Items.Add(new ListItem(WishPlaceName,TempWishPlace[PlaceTemp].ToString()));
							lib_WishWorkPlace.Items[lib_WishWorkPlace.Items.Count-1].Selected=true;
						}
					}
					hid_WishWorkPlace.Value=WishWorkPlace;
				}
				string WishPayType,WishPayCurrency,OnJobType,OnJobDate;
				WishPayType=Reader["WishPayType"].ToString();
				if(WishPayType!=System.DBNull.Value.ToString())
				{
					ddl_WishPayType.SelectedValue=WishPayType;
				}
				WishPayCurrency=Reader["WishPayCurrency"].ToString();
				if(WishPayCurrency!=System.DBNull.Value.ToString())
				{
					ddl_WishPayCurrency.SelectedValue=WishPayCurrency;
				}
				txt_WishPay.Text=Reader["WishPay"].ToString();
				// Only a stored "1" checks the box; any other value, including null, leaves it
				// clear.
				chk_WishConsult.Checked=false;
				if(Reader["WishConsult"].ToString()=="1")
				{
					chk_WishConsult.Checked=true;
				}
				OnJobType=Reader["OnJobType"].ToString();
				if(OnJobType!=System.DBNull.Value.ToString())
				{
					ddl_OnJobType.SelectedValue=OnJobType;
				}
				OnJobDate=Reader["OnJobDate"].ToString();
				if(OnJobDate!=System.DBNull.Value.ToString())
				{
					// Read as year-month-day split on '-'. Each part must match a list value:
					// unpadded numbers, with the year inside the range built by
					// Page_Initialize_Date.
					string[] TempOnJobDate=OnJobDate.Split('-');
					ddl_OnJobYear.SelectedValue=TempOnJobDate[0].ToString();
					ddl_OnJobMonth.SelectedValue=TempOnJobDate[1].ToString();
					ddl_OnJobDay.SelectedValue=TempOnJobDate[2].ToString();
				}
				txt_Require.Text=Reader["Require"].ToString();

			}
			Reader.Close();
		}
		/// <summary>
		/// Fills the start-date lists: years from the current year plus one down to 2007, months 1
		/// to 12, and days 1 to 31 for any month. It preselects the date one month ahead, and
		/// AddMonths clamps the day, so the 31st before a 30-day month gives the 30th.
		/// </summary>
		private void Page_Initialize_Date()
		{
			int MinYear=2007;
			int MaxYear=Convert.ToInt32(System.DateTime.Now.Year.ToString())+1;
			
			int DefYear=Convert.ToInt32(System.DateTime.Now.AddMonths(1).Year.ToString());
			int DefMonth=Convert.ToInt32(System.DateTime.Now.AddMonths(1).Month.ToString());
			int DefDay=Convert.ToInt32(System.DateTime.Now.AddMonths(1).Day.ToString());

			int ip;
			for(ip=MaxYear;ip>=MinYear;ip--)
			{
				ddl_OnJobYear.Items.Add(new ListItem(ip.ToString(),ip.ToString()));
			}
			for(ip=1;ip<=12;ip++)
			{
				ddl_OnJobMonth.Items.Add(new ListItem(ip.ToString(),ip.ToString()));
			}
			for(ip=1;ip<=31;ip++)
			{
				ddl_OnJobDay.Items.Add(new ListItem(ip.ToString(),ip.ToString()));
			}
			ddl_OnJobYear.SelectedValue=DefYear.ToString();
			ddl_OnJobMonth.SelectedValue=DefMonth.ToString();
			ddl_OnJobDay.SelectedValue=DefDay.ToString();

		}
		/// <summary>
		/// Redirects to login, carrying Resid back, when Perid or perUsername is missing from the
		/// session; it reads no resume data.
		/// </summary>
		private void Page_Verification()
		{
			string Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				Resid=ClassPub.ReplaceString(Request.Params["Resid"].ToString());
			}
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}
		}
		/// <summary>
		/// Reads the site parameters for Subid. If WebState is "False", the close notice is written
		/// and the response ends, so nothing else on the page runs.
		/// </summary>
		private void Page_Initialize_Title()
		{
			DranoVio.Components.Systems TitleClass=new DranoVio.Components.Systems();
			SqlDataReader Reader=TitleClass.System_Parameter_Title(pub_Subid);
			if(Reader!=null)
			{
				if(Reader["WebState"].ToString()=="False")
				{
					Response.Write(Reader["CloseInfo"].ToString());
					Reader.Close();
					Response.End();
				}
				pub_WebName=Reader["WebName"].ToString();
				Reader.Close();
			}		
		}

		/// <summary>
		/// One query fills both the current-trade drop-down and the box wish trades are picked
		/// from, so both list the same TID values in Orderid order.
		/// </summary>
		private void Page_Initialize_Trade()
		{
			string Sql="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader Reader=ClassData.ReaderRows(Sql);
			while(Reader.Read())
			{
				ddl_CurrentTrade.Items.Add(new ListItem(Reader["cnName"].ToString(),Reader["TID"].ToString()));
				lib_WishTradeBox.Items.Add(new ListItem(Reader["cnName"].ToString(),Reader["TID"].ToString()));
			}
			Reader.Close();		
		}
		/// <summary>
		/// Binds top-level job types (Parentid 0) to the current-job-type list; the children for a
		/// chosen type come through Xml_CurrentJob.
		/// </summary>
		private void Page_Initialize_JobType()
		{
			string Sql="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			DataView dataView1=new DataView();
			dataView1=ClassData.ReaderDataView(Sql);
			ddl_CurrentJobType.DataSource=dataView1;
			ddl_CurrentJobType.DataValueField="Jid";
			ddl_CurrentJobType.DataTextField="cnJobName";
			ddl_CurrentJobType.DataBind();
			dataView1.Dispose();
		}

		/// <summary>
		/// Answers a current-job lookup. It writes the type and its children as "id|name" pairs
		/// joined by commas, prefixes every row after the first with "- ", then ends the response.
		/// Rows (1001, A) and (1005, B) give "1001|A,1005|- B"; no rows gives an empty answer.
		/// </summary>
		private void Xml_CurrentJob(string SelectValue)
		{
			SelectValue=SafeNumber(SelectValue);
			string str="";
			string strTemp="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+SelectValue+" or Parentid="+SelectValue+" Order By Parentid Asc,Orderid Asc";
			DataSet dataSet1= new DataSet();
			dataSet1=ClassData.ReaderDataSet(strTemp);
			if(dataSet1.Tables[0].Rows.Count != 0)
			{
				str=str+","+dataSet1.Tables[0].Rows[0][0].ToString()+"|"+dataSet1.Tables[0].Rows[0][1].ToString();
				for(int jx=1;jx<dataSet1.Tables[0].Rows.Count;jx++)
				{
					str=str+","+dataSet1.Tables[0].Rows[jx][0].ToString()+"|- "+dataSet1.Tables[0].Rows[jx][1].ToString();
				}
				// Drops the leading comma added before the first pair.
				str=str.Substring(1);
			}	
			Response.Write(str);
			Response.End();
		}
		/// <summary>
		/// Binds top-level job types with Jid above 1000 to the wish-job drop-down. It then fills
		/// the pick box with the first bound type and its children, because DataBind leaves the
		/// first item selected.
		/// </summary>
		private void Page_Initialize_JobType_Box()
		{
			string Sql="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			DataView dataView1=new DataView();
			dataView1=ClassData.ReaderDataView(Sql);
			ddl_WishJob.DataSource=dataView1;
			ddl_WishJob.DataValueField="Jid";
			ddl_WishJob.DataTextField="cnJobName";
			ddl_WishJob.DataBind();
			dataView1.Dispose();

			string WishJobInitType=ddl_WishJob.SelectedValue.ToString();
			Sql="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+WishJobInitType+" or Parentid="+WishJobInitType+" Order By Parentid Asc,Orderid Asc";
			SqlDataReader Reader=ClassData.ReaderRows(Sql);
			while(Reader.Read())
			{
				if(WishJobInitType==Reader["Jid"].ToString())
				{
					lib_WishJobBox.Items.Add(new ListItem(Reader["cnJobName"].ToString(),Reader["Jid"].ToString()));
				}
				else
				{
					lib_WishJobBox.Items.Add(new ListItem("- "+Reader["cnJobName"].ToString(),Reader["Jid"].ToString()));
				}
			}
			Reader.Close();
		}
		/// <summary>
		/// Same query and output format as Xml_CurrentJob, answering the wish-job drop-down's
		/// change with entries for the pick box.
		/// </summary>
		private void Xml_WishJobBox(string SelectValue)
		{
			SelectValue=SafeNumber(SelectValue);
			string str="";
			string strTemp="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+SelectValue+" or Parentid="+SelectValue+" Order By Parentid Asc,Orderid Asc";
			DataSet dataSet1= new DataSet();
			dataSet1=ClassData.ReaderDataSet(strTemp);
			if(dataSet1.Tables[0].Rows.Count != 0)
			{
				str=str+","+dataSet1.Tables[0].Rows[0][0].ToString()+"|"+dataSet1.Tables[0].Rows[0][1].ToString();
				for(int jx=1;jx<dataSet1.Tables[0].Rows.Count;jx++)
				{
					str=str+","+dataSet1.Tables[0].Rows[jx][0].ToString()+"|- "+dataSet1.Tables[0].Rows[jx][1].ToString();
				}
				str=str.Substring(1);
			}	
			Response.Write(str);
			Response.End();
		}

		/// <summary>
		/// Binds top-level places with Pid above 1000 to the area drop-down. It then fills the city
		/// box with the first area and its children, shown plain for the area and with "- " for
		/// children.
		/// </summary>
		private void Page_Initialize_WorkPlace()
		{
			string Sql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			DataView dataView1=new DataView();
			dataView1=ClassData.ReaderDataView(Sql);
			ddl_WishWorkPlaceArea.DataSource=dataView1;
			ddl_WishWorkPlaceArea.DataValueField="Pid";
			ddl_WishWorkPlaceArea.DataTextField="cnPlaceName";
			ddl_WishWorkPlaceArea.DataBind();
			dataView1.Dispose();

			string WishWorkPlaceInitArea=ddl_WishWorkPlaceArea.SelectedValue.ToString();
			Sql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+WishWorkPlaceInitArea+" or Parentid="+WishWorkPlaceInitArea+" Order By Parentid Asc,Orderid Asc";
			SqlDataReader Reader=ClassData.ReaderRows(Sql);
			while(Reader.Read())
			{
				if(WishWorkPlaceInitArea==Reader["Pid"].ToString())
				{
					lib_WishWorkPlaceCity.Items.Add(new ListItem(Reader["cnPlaceName"].ToString(),Reader["Pid"].ToString()));
				}
				else
				{
					lib_WishWorkPlaceCity.Items.Add(new ListItem("- "+Reader["cnPlaceName"].ToString(),Reader["Pid"].ToString()));
				}
			}
			Reader.Close();
		}
		/// <summary>
		/// Same output format as Xml_CurrentJob, built from bst_System_Place for the chosen area.
		/// </summary>
		private void Xml_WishWorkPlaceCity(string SelectValue)
		{
			SelectValue=SafeNumber(SelectValue);
			string str="";
			string strTemp="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+SelectValue+" or Parentid="+SelectValue+" Order By Parentid Asc,Orderid Asc";
			DataSet dataSet1= new DataSet();
			dataSet1=ClassData.ReaderDataSet(strTemp);
			if(dataSet1.Tables[0].Rows.Count != 0)
			{
				str=str+","+dataSet1.Tables[0].Rows[0][0].ToString()+"|"+dataSet1.Tables[0].Rows[0][1].ToString();
				for(int jx=1;jx<dataSet1.Tables[0].Rows.Count;jx++)
				{
					str=str+","+dataSet1.Tables[0].Rows[jx][0].ToString()+"|- "+dataSet1.Tables[0].Rows[jx][1].ToString();
				}
				str=str.Substring(1);
			}	
			Response.Write(str);
			Response.End();
		}

		/// <summary>
		/// Saves the wish section. Multi-value fields and the current job come from the hidden
		/// fields, not the list controls. Every value except Require goes through ReplaceString;
		/// Require uses ReplaceRichString, and cnResume is always "1".
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			//验证个人用户
			string SID=pub_Subid;
			string Sql;
			string Resid="0";
			string Perid;
			string flag;
			string CurrentTrade,CurrentJobType,CurrentJob;
			string CurrentJobLevel,WorkYears,Abroad;
			string CurrentPayType,CurrentPayCurrency,CurrentPay;
			string WishJobProperty,WishTrade,WishJob;
			string WishWorkPlace,WishPayType,WishPayCurrency;
			string WishPay,WishConsult,OnJobType;
			string OnJobDate,Require,cnResume="1";

			DranoVio.Components.ResumeDB ClassResume=new DranoVio.Components.ResumeDB();

			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				// Resid is cleaned and made numeric as in Page_Load_Data; it defaults to "0" when
				// absent.
				Resid=SafeNumber(ClassPub.ReplaceString(Request.Params["Resid"].ToString()));
			}
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}
			Perid=Session["Perid"].ToString();
			CurrentTrade=ClassPub.ReplaceString(ddl_CurrentTrade.SelectedValue.ToString());
			CurrentJobType=ClassPub.ReplaceString(ddl_CurrentJobType.SelectedValue.ToString());
			CurrentJob=ClassPub.ReplaceString(hid_CurrentJob.Value.ToString());
			CurrentJobLevel=ClassPub.ReplaceString(ddl_CurrentJobLevel.SelectedValue.ToString());
			WorkYears=ClassPub.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
			Abroad=ClassPub.ReplaceString(rbn_Abroad.SelectedValue.ToString());
			CurrentPayType=ClassPub.ReplaceString(ddl_CurrentPayType.SelectedValue.ToString());
			CurrentPayCurrency=ClassPub.ReplaceString(ddl_CurrentPayCurrency.SelectedValue.ToString());
			CurrentPay=ClassPub.ReplaceString(txt_CurrentPay.Text.ToString());
			WishJobProperty=ClassPub.ReplaceString(rbn_WishJobProperty.SelectedValue.ToString());
			WishTrade=ClassPub.ReplaceString(hid_WishTrade.Value.ToString());
			WishJob=ClassPub.ReplaceString(hid_WishJob.Value.ToString());
			WishWorkPlace=ClassPub.ReplaceString(hid_WishWorkPlace.Value.ToString());
			WishPayType=ClassPub.ReplaceString(ddl_WishPayType.SelectedValue.ToString());
			WishPayCurrency=ClassPub.ReplaceString(ddl_WishPayCurrency.SelectedValue.ToString());
			WishPay=ClassPub.ReplaceString(txt_WishPay.Text.ToString());
			WishConsult="0";
			if(chk_WishConsult.Checked==true)
			{
				WishConsult="1";
			}
			OnJobType=ClassPub.ReplaceString(ddl_OnJobType.SelectedValue.ToString());
			// Joined as year-month-day from the three lists, the same form Page_Load_Data splits
			// on '-' when reloading.
			OnJobDate=ClassPub.ReplaceString(ddl_OnJobYear.SelectedValue.ToString()+"-"+ddl_OnJobMonth.SelectedValue.ToString()+"-"+ddl_OnJobDay.SelectedValue.ToString());
			Require=ClassPub.ReplaceRichString(txt_Require.Text.ToString());

			// Only a return of "1" counts as success. Anything else shows the error label and
			// skips the follow-up updates.
			flag=ClassResume.Person_Resume_Update(Perid,Resid,CurrentTrade,CurrentJobType,CurrentJob,CurrentJobLevel,WorkYears,Abroad,CurrentPayType,CurrentPayCurrency,CurrentPay,WishJobProperty,WishTrade,WishJob,WishWorkPlace,WishPayType,WishPayCurrency,WishPay,WishConsult,OnJobType,OnJobDate,Require,cnResume);

			if(flag=="1")
			{
				//修改更新个人简历状态值
				Sql="Update [bst_Person_Resume] Set StateWishJob=1,CnResume=1,UpdateDate=Getdate() Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString();
				// Marks the wish section as filled and stamps the update time before the level is
				// recomputed.
				ClassData.UpdateData(Sql);
				//更新简历显示等级
				Sql="Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString();
				// ResumeLevel is the sum of five state columns, so it must run after StateWishJob
				// is set to 1. For example, states 1, 1, 0, 1, 0 give a level of 3.
				ClassData.UpdateData(Sql);
				//更新个人用户最后简历更新时间
				Sql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+Perid.ToString();
				// Also records the time on the person's account row, keyed by Perid only.
				ClassData.UpdateData(Sql);
				string Html;
				// Rebuilds the HTML resume for this site from the data just saved.
				Html=ClassResume.Build_HtmlResume(Perid,Resid,SID);
				// Shows an alert, then reloads the page with the same Resid, so Page_Load_Data
				// shows the saved values.
				Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString()+"';</script>");
			}
			else
			{
				// On failure the form keeps its posted values and this message appears in the
				// error label.
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
			}
		}
	}
}
