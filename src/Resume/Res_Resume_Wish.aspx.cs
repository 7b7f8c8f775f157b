/*
 * Lets a person signed in through the session edit the current-job and job-wish part of a resume
 * chosen by the Resid query value. On a first request the page checks the session and the site
 * state, fills its lookup lists and then copies the saved resume values into the controls. Any
 * request that carries a wishjobid, provinceid or currentjobid value is answered with a plain-text
 * list of that item and its children, and the response ends before the page renders. On submit,
 * the control and hidden-field values are passed to the resume update. If it succeeds, the state
 * flag, completion level and account update time are written and the browser is sent back to this
 * page.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Data.OleDb;


namespace DranoVio.Resume
{
	public class Res_Resume_Wish : System.Web.UI.Page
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
		public string pub_WebName;
		/// <summary>
		/// Helper components used for string cleaning, raw SQL calls and resume reads and updates;
		/// each page instance creates its own.
		/// </summary>
		DranoVio.Components.Publics xMpublics=new DranoVio.Components.Publics();
		DranoVio.Components.Database xMData=new DranoVio.Components.Database();
		DranoVio.Components.ResumeDB xMResume=new DranoVio.Components.ResumeDB();
		/// <summary>
		/// The stored ViewState value wins over the request value, and "" means neither was given;
		/// Page_Load uses "" to tell a normal page request from a list request.
		/// </summary>
		private string Provinceid
		{
			get
			{
				if (ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
					return ViewState["provinceid"].ToString(); 
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="")
					return Request["provinceid"]; 
				else
					return "";
			}
			set { ViewState["provinceid"] = value; }
		}
		/// <summary>
		/// Same lookup order as Provinceid; a non-empty value makes Page_Load answer with the child
		/// jobs of that job type.
		/// </summary>
		private string CurrentJobId
		{
			get
			{
				if (ViewState["currentjobid"]!=null && ViewState["currentjobid"].ToString()!="")
					return ViewState["currentjobid"].ToString(); 
				else if(Request["currentjobid"]!=null && Request["currentjobid"].ToString()!="")
					return Request["currentjobid"]; 
				else
					return "";
			}
			set { ViewState["currentjobid"] = value; }
		}
		/// <summary>
		/// Same lookup order as Provinceid; a non-empty value makes Page_Load answer with the child
		/// jobs of that wish-job category.
		/// </summary>
		private string WishJobId
		{
			get
			{
				if (ViewState["wishjobid"]!=null && ViewState["wishjobid"].ToString()!="")
					return ViewState["wishjobid"].ToString(); 
				else if(Request["wishjobid"]!=null && Request["wishjobid"].ToString()!="")
					return Request["wishjobid"]; 
				else
					return "";
			}
			set { ViewState["wishjobid"] = value; }
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Setup runs only on the first GET. The order matters: the lists must be filled before
			// Verify_Parameter sets SelectedValue on them at the end of this method.
			if(!Page.IsPostBack)
			{
				//验证参数有效性//////////////////////////////////////////////////////
				Param_Test();
				//GetWebName//////////////////////////////////////////////////////////
				SystemParam();
				//绑定年月////////////////////////////////////////////////////////////
				Resume_Build_Init();
				//GetSysData//////////////////////////////////////////////////////////
				GetSysData();
				//目前从事行业职别///////////////////////////////////////////////////
				Build_CurrTradeJob();
				// The onchange hooks are the client side of the list requests handled further down
				// in Page_Load.
				ddl_CurrentJobType.Attributes.Add("onchange", "XmlPost_CurrentJob(this);");
				// Copies the chosen current job into hid_CurrentJob, because btn_Submit_Click
				// reads the job from that hidden field and not from the drop-down.
				ddl_CurrentJob.Attributes.Add("onchange", "javascript:document.Form1.hid_CurrentJob.value=this.options[this.selectedIndex].value;");
				//GetWishJobType//////////////////////////////////////////////////////
				Resume_Build_WishJob();
				ddl_WishJob.Attributes.Add("onchange", "XmlPost_WishJobBox(this);");
				//GetCityAndArea//////////////////////////////////////////////////////	
				Build_CityAndArea();
				ddl_WishWorkPlaceArea.Attributes.Add("onchange", "XmlPost_WishWorkPlaceCity(this);");
			}
			//GetWishJob//////////////////////////////////////////////////////////
			if(WishJobId!="")
				WishJobSelect(WishJobId);
			//GetWishWorkPlace////////////////////////////////////////////////////
			if(Provinceid!="")
				WishWorkPlaceSelect(Provinceid);
			//GetCurrJob/////////////////////////////////////////////////////////
			if(CurrentJobId!="")
				CurrJobSelect(CurrentJobId);
			else
				ddl_CurrentJob.Items.Add(new ListItem("请选择","1000"));
			//判断参数有效性//////////////////////////////////////////////////////
			if(!Page.IsPostBack) Verify_Parameter();
		}
		/// <summary>
		/// Only ensures a logged-in person. Resid is cleaned here just so it can be carried in the
		/// login return URL.
		/// </summary>
		private void Param_Test()
		{
			string Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid=xMpublics.ReplaceString(Request.Params["Resid"].ToString());
			if(Session["Perid"]==null||Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
		}
		/// <summary>
		/// Returns Resid as a normalised integer string, or "0" when it is missing or not a number.
		/// For example, "12abc" gives "0" and " 7" gives "7", because int.TryParse accepts
		/// surrounding white space. The result is concatenated into SQL.
		/// </summary>
		private string ResumeIdParam()
		{
			int ResidValue;
			if(Request.Params["Resid"]!=null && int.TryParse(Request.Params["Resid"].ToString(),out ResidValue))
				return ResidValue.ToString();
			return "0";
		}
		/// <summary>
		/// Reads the parameters for record 0. When WebState reads "False", the closing message is
		/// written and the request ends before any page work.
		/// </summary>
		private void SystemParam()
		{
			int Pid=0;
			DranoVio.Components.Systems xmSystem=new DranoVio.Components.Systems();
			SqlDataReader knifeSysPar=xmSystem.System_Parameter_Title(Pid.ToString());
			if(knifeSysPar!=null)
			{
				if(knifeSysPar["WebState"].ToString()=="False")						//是否关闭系统
				{
					Response.Write(knifeSysPar["CloseInfo"].ToString());
					knifeSysPar.Close();
					Response.End();
				}
				pub_WebName=knifeSysPar["WebName"].ToString();
				knifeSysPar.Close();
			}
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load here, so the handler is in place before the Load
		/// event fires.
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
		//验证参数有效性/////////////////////////////////////////////////////////
		private void Verify_Parameter()
		{
			string SQLString,Pid,CurrTradeid; 
			string CurrJobTypeID,CurrJobID;
			string CurrJobLevel;
			string WorkYearID;
			string AbroadID,CurrPayTypeID;
			string CurrPayCurrencyID;
			string WislJopPropertyID;
			string WishWorkPlace,WishPlaceID1st;
			string WishPlaceID2nd,WishPlaceName_2nd;
			string WishTrade,WishTradeIDName;
			string WishJob;string WishJobPro,WishJobPro1st,WishJobPro2nd;
			string WishJobIDName;
			string WishPayTypeID;
			string WishPayCurrencyID;
			string OnJobTypeID,OnJobDate,OnJobYear,OnJobMonth,OnJobDay;
			DranoVio.Components.Systems xmSystem=new DranoVio.Components.Systems();
			// Pid is the numeric resume id, with "0" for anything invalid. The session check
			// repeats the one in Param_Test because this method can be reached on its own path.
			Pid=ResumeIdParam();
			if(Session["Perid"]==null||Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Pid.ToString());
			string Perid=Session["Perid"].ToString();
			string perUsername=Session["perUsername"].ToString();
			// The resume must belong to the signed-in person; if it does not, the user is
			// redirected to the error page with code 1001 and nothing is loaded.
			SQLString="Select Resid From [bst_Person_Resume] Where Perid="+Perid.ToString()+" And Resid="+Pid.ToString();	//判断会员与简历是否匹配
			if(!xMData.ReaderFlag(SQLString))
			{
				Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
				Response.End();
			}
			SqlDataReader knifeResume=xMResume.Person_Resume_ReadWish(Perid,perUsername,Pid);	//读取基本简历资料
			if(knifeResume.Read())
			{
				CurrTradeid=knifeResume["CurrentTrade"].ToString();
				// DBNull.Value.ToString() is the empty string, so each of these checks skips null
				// or empty columns and leaves the default choice in place. A value that is not
				// empty must match an item already in its list.
				if(CurrTradeid!=DBNull.Value.ToString())
					ddl_CurrentTrade.SelectedValue=CurrTradeid;
				CurrJobTypeID=knifeResume["CurrentJobType"].ToString();
				CurrJobID=knifeResume["CurrentJob"].ToString();
				if(CurrJobTypeID!=DBNull.Value.ToString())
				{
					ddl_CurrentJobType.SelectedValue=CurrJobTypeID;
					// Rebuilds the current-job list from the stored type and its children: the
					// type itself without a prefix and the children with "- ". This replaces the
					// placeholder added in Page_Load.
					ddl_CurrentJob.Items.Clear();
					SQLString="Select JID,cnJobName From [bst_System_JobType] Where Jid="+CurrJobTypeID+" or Parentid="+CurrJobTypeID+" Order by Jid Asc,Orderid Asc";
					SqlDataReader knifeCurrJobUp=xMData.ReaderRows(SQLString);
					while (knifeCurrJobUp.Read())
					{
						if(CurrJobTypeID==knifeCurrJobUp["Jid"].ToString())
							ddl_CurrentJob.Items.Add(new ListItem(knifeCurrJobUp["cnJobName"].ToString(),knifeCurrJobUp["Jid"].ToString()));
						else
							ddl_CurrentJob.Items.Add(new ListItem("- "+knifeCurrJobUp["cnJobName"].ToString(),knifeCurrJobUp["Jid"].ToString()));
					}
					knifeCurrJobUp.Close();
					if(CurrJobID!=DBNull.Value.ToString())
					{
						// The job is selected only if it is among the rebuilt items. The hidden
						// field is set to the same value so that a save without changes writes the
						// same job back.
						for (int i=0;i<ddl_CurrentJob.Items.Count;i++)
						{
							if(ddl_CurrentJob.Items[i].Value.ToString()==CurrJobID)
							{
								ddl_CurrentJob.SelectedValue=CurrJobID;
								hid_CurrentJob.Value=CurrJobID;
							}
						}
					}
				}
				CurrJobLevel=knifeResume["CurrentJobLevel"].ToString();
				if(CurrJobLevel!=DBNull.Value.ToString())
					ddl_CurrentJobLevel.SelectedValue=CurrJobLevel;
				WorkYearID=knifeResume["WorkYears"].ToString();
				if(WorkYearID!=DBNull.Value.ToString())
					ddl_WorkYears.SelectedValue=WorkYearID;
				AbroadID=knifeResume["Abroad"].ToString();
				if(AbroadID!=DBNull.Value.ToString())
					rbn_Abroad.SelectedValue=AbroadID;
				CurrPayTypeID=knifeResume["CurrentPayType"].ToString();
				if(CurrPayTypeID!=DBNull.Value.ToString())
					ddl_CurrentPayType.SelectedValue=CurrPayTypeID;
				CurrPayCurrencyID=knifeResume["CurrentPayCurrency"].ToString();
				if(CurrPayCurrencyID!=DBNull.Value.ToString())
					ddl_CurrentPayCurrency.SelectedValue=CurrPayCurrencyID;
				txt_CurrentPay.Text=knifeResume["CurrentPay"].ToString();
				WislJopPropertyID=knifeResume["WishJobProperty"].ToString();
				if(WislJopPropertyID!=DBNull.Value.ToString())
					rbn_WishJobProperty.SelectedValue=WislJopPropertyID;
				WishTrade=knifeResume["WishTrade"].ToString();
				if(WishTrade!=DBNull.Value.ToString())//期望从事行业
				{
					// WishTrade is stored as ids that each end with '|'. For "3|7|", Split gives
					// "3", "7" and "", and the loop stops before the trailing empty piece.
					string[] WishTradeList=WishTrade.Split('|');
					for(int i=0;i<WishTradeList.Length-1;i++)
					{
						WishTradeIDName="";
						// Ids whose name lookup returns "" are left out of the list. The hidden
						// field still gets the whole raw string, so they are written back on save.
						WishTradeIDName=xmSystem.System_Trade_Read(WishTradeList[i].ToString(),"1");
						if(WishTradeIDName!="")
						{
							lib_WishTrade.Items.Add(new ListItem(WishTradeIDName,WishTradeList[i].ToString()));
							lib_WishTrade.Items[lib_WishTrade.Items.Count-1].Selected=true;
						}
					}
					hid_WishTrade.Value=WishTrade;
				}
				WishJob=knifeResume["WishJob"].ToString();
				if(WishJob!=DBNull.Value.ToString())//期望从事职业
				{
					string[] WishJobList=WishJob.Split('|');
					for(int i=0;i<WishJobList.Length-1;i++)
					{
						WishJobPro=WishJobList[i].ToString();
						// Each wish-job entry has the form "parent-child", such as "1001-1005",
						// and must contain a '-'; otherwise index 1 does not exist.
						string[] WishJobProList=WishJobPro.Split('-');
						WishJobPro1st=WishJobProList[0].ToString();
						WishJobPro2nd=WishJobProList[1].ToString();
						WishJobIDName="";
						WishJobIDName=xmSystem.System_JobType_Read(WishJobPro1st,WishJobPro2nd,"1");
						if(WishJobIDName!="")
						{
							// The list value keeps the full "parent-child" text, and every added
							// item is pre-selected.
							lib_WishJob.Items.Add(new ListItem(WishJobIDName,WishJobList[i].ToString()));
							lib_WishJob.Items[lib_WishJob.Items.Count-1].Selected=true;
						}
					}
					hid_WishJob.Value=WishJob;
				}
				WishWorkPlace=knifeResume["WishWorkPlace"].ToString();
				if(WishWorkPlace!=DBNull.Value.ToString())//期望工作地点
				{
					string[] WishPlaceList=WishWorkPlace.Split('|');
					for(int i=0;i<WishPlaceList.Length-1;i++)
					{
						// Work-place entries use the same "area-city" form, with a trailing '|'
						// after each one.
						string[] WishPlaceProList=WishPlaceList[i].ToString().Split('-');
						WishPlaceID1st=WishPlaceProList[0].ToString();
						WishPlaceID2nd=WishPlaceProList[1].ToString();
						WishPlaceName_2nd="";
						WishPlaceName_2nd=xmSystem.System_Place_Read(WishPlaceID1st,WishPlaceID2nd,"1");
						if(WishPlaceName_2nd!="")
						{
							lib_WishWorkPlace.Items.Add(new ListItem(WishPlaceName_2nd,WishPlaceList[i].ToString()));
							lib_WishWorkPlace.Items[lib_WishWorkPlace.Items.Count-1].Selected=true;
						}
					}
					hid_WishWorkPlace.Value=WishWorkPlace;
				}
				WishPayTypeID=knifeResume["WishPayType"].ToString();
				if(WishPayTypeID!=DBNull.Value.ToString())
					ddl_WishPayType.SelectedValue=WishPayTypeID;
				WishPayCurrencyID=knifeResume["WishPayCurrency"].ToString();
				if(WishPayCurrencyID!=DBNull.Value.ToString())
					ddl_WishPayCurrency.SelectedValue=WishPayCurrencyID;
				txt_WishPay.Text=knifeResume["WishPay"].ToString();
				chk_WishConsult.Checked = false;
				
				// Only a stored "1" ticks the box; any other value leaves it clear. Submit writes
				// "1" or "0".
				if(knifeResume["WishConsult"].ToString()=="1")chk_WishConsult.Checked = true;

				OnJobTypeID=knifeResume["OnJobType"].ToString();
				if(OnJobTypeID!=DBNull.Value.ToString())
					ddl_OnJobType.SelectedValue=OnJobTypeID;
				OnJobDate=knifeResume["OnJobDate"].ToString();
				if(OnJobDate!=DBNull.Value.ToString())
				{
					// OnJobDate is split as year-month-day, which is the form submit builds. Each
					// part must equal an unpadded list value, so month three must be "3".
					string[] OnJobDateList=OnJobDate.Split('-');
					OnJobYear=OnJobDateList[0].ToString();
					OnJobMonth=OnJobDateList[1].ToString();
					OnJobDay=OnJobDateList[2].ToString();
					ddl_OnJobYear.SelectedValue=OnJobYear;
					ddl_OnJobMonth.SelectedValue=OnJobMonth;
					ddl_OnJobDay.SelectedValue=OnJobDay;
				}
				txt_Require.Text=knifeResume["Require"].ToString();
			}
			knifeResume.Close();
		}
		//绑定年月//////////////////////////////////////////////////////////////
		private void Resume_Build_Init()
		{
			// The year list runs from next year down to the fixed lower bound, newest first. Month
			// and day lists are plain 1–12 and 1–31.
			int YearMin=2007;
			int YearMax=Convert.ToInt32(DateTime.Now.Year.ToString())+1;
			// By default the start date is one month ahead. AddMonths clamps the day, so the 31st
			// of a month followed by a 30-day month gives the 30th, and the chosen year is never
			// above YearMax.
			int Year=Convert.ToInt32(DateTime.Now.AddMonths(1).Year.ToString());
			int Month=Convert.ToInt32(DateTime.Now.AddMonths(1).Month.ToString());
			int Day=Convert.ToInt32(DateTime.Now.AddMonths(1).Day.ToString());
			for (int i=YearMax;i>=YearMin;i--)
				ddl_OnJobYear.Items.Add(new ListItem(i.ToString(),i.ToString()));//入职年份
			for(int i=1;i<=12;i++)
				ddl_OnJobMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));//入职月份
			for (int i=1;i<=31;i++)
				ddl_OnJobDay.Items.Add(new ListItem(i.ToString(),i.ToString()));//入职日期
			ddl_OnJobYear.SelectedValue=Year.ToString();
			ddl_OnJobMonth.SelectedValue=Month.ToString();
			ddl_OnJobDay.SelectedValue=Day.ToString();
		}
		//从事行业//////////////////////////////////////////////////////////////
		private void GetSysData()
		{
			// One query fills both the wish-trade source box and the current-trade drop-down, so
			// both use the same TID values in Orderid order.
			string SQLString="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader knifeResume=xMData.ReaderRows(SQLString);
			while(knifeResume.Read())
			{
				lib_WishTradeBox.Items.Add(new ListItem(knifeResume["cnName"].ToString(),knifeResume["TID"].ToString()));
				ddl_CurrentTrade.Items.Add(new ListItem(knifeResume["cnName"].ToString(),knifeResume["TID"].ToString()));
			}
			knifeResume.Close();
		}
		//GetTitle//////////////////////////////////////////////////////////////
		private void Build_CurrTradeJob()
		{
			// Only top-level job types (Parentid=0) go into the current-job-type list. Their
			// children come from CurrJobSelect or Verify_Parameter.
			string SQLString="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			DataView knifeTitle=new DataView();
			knifeTitle=xMData.ReaderDataView(SQLString);
			ddl_CurrentJobType.DataSource=knifeTitle;
			ddl_CurrentJobType.DataValueField="Jid";
			ddl_CurrentJobType.DataTextField="cnJobName";
			ddl_CurrentJobType.DataBind();
			knifeTitle.Dispose();
		}
		//目前职业//////////////////////////////////////////////////////////////
		private void CurrJobSelect(string a)
		{
			string a8="";
			string SQLString;
			DataSet knifeResume;
			int k;
			int Id;
			// A non-numeric id ends the response with no output. A numeric id is placed directly
			// into the query.
			if(!int.TryParse(a,out Id))
				Response.End();
			// Ordering by Parentid puts the row for the id itself first, since it is top level,
			// followed by its children in Orderid order.
			SQLString="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+a+" or Parentid="+a+" Order By Parentid Asc,Orderid Asc";
			knifeResume=new DataSet();
			knifeResume=xMData.ReaderDataSet(SQLString);
			if(knifeResume.Tables[0].Rows.Count!=0)
			{
				// Builds "id|name" pairs joined by commas, with "- " added before every name after
				// the first. For id 1001 with one child 1005, the output is "1001|X,1005|- Y".
				// Substring(1) removes the leading comma, and no rows gives "".
				a8=a8+","+knifeResume.Tables[0].Rows[0][0].ToString()+"|"+knifeResume.Tables[0].Rows[0][1].ToString(); 
				for(k=1;k<knifeResume.Tables[0].Rows.Count;k++)
				{
					a8=a8+","+knifeResume.Tables[0].Rows[k][0].ToString()+"|"+"- "+knifeResume.Tables[0].Rows[k][1].ToString(); 
				}
				a8=a8.Substring(1,a8.Length-1);
			}
			Response.Write(a8);
			// Ending here stops the page markup, so the reply holds only the list text.
			Response.End();
		}

		//期望职业//////////////////////////////////////////////////////////////
		private void Resume_Build_WishJob()
		{
			// Only top-level categories with Jid above 1000 are offered. After DataBind the first
			// category is selected, and its children preload lib_WishJobBox.
			string SQLString="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			DataView knifeWishJob=new DataView();
			knifeWishJob=xMData.ReaderDataView(SQLString);
			ddl_WishJob.DataSource=knifeWishJob;
			ddl_WishJob.DataValueField="Jid";
			ddl_WishJob.DataTextField="cnJobName";
			ddl_WishJob.DataBind();
			knifeWishJob.Dispose();
			string Pid=ddl_WishJob.SelectedValue.ToString();
			SqlDataReader knifeResume;
			SQLString="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+Pid+" or Parentid="+Pid+" Order By Parentid Asc,Orderid Asc";
			knifeResume=xMData.ReaderRows(SQLString);
			while (knifeResume.Read())
			{
				// The category row is listed plainly and its children get "- ", the same layout as
				// the text lists sent for wishjobid requests.
				if(Pid==knifeResume["Jid"].ToString())
					lib_WishJobBox.Items.Add(new ListItem(knifeResume["cnJobName"].ToString(),knifeResume["Jid"].ToString()));
				else
					lib_WishJobBox.Items.Add(new ListItem("- "+knifeResume["cnJobName"].ToString(),knifeResume["Jid"].ToString()));
			}
			knifeResume.Close();
		}
		//期望职业//////////////////////////////////////////////////////////////
		private void WishJobSelect(string a)
		{
			string a5="";
			string SQLString;
			DataSet knifeResume;
			int k;
			int Id;
			if(!int.TryParse(a,out Id))
				Response.End();
			// Same reply format as CurrJobSelect: "id|name" pairs joined by commas, with "- "
			// before each child name.
			SQLString="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+a+" or Parentid="+a+" Order By Parentid Asc,Orderid Asc";
			knifeResume=new DataSet();
			knifeResume=xMData.ReaderDataSet(SQLString);
			if(knifeResume.Tables[0].Rows.Count!=0)
			{
				a5=a5+","+knifeResume.Tables[0].Rows[0][0].ToString()+"|"+knifeResume.Tables[0].Rows[0][1].ToString(); 
				for(k=1;k<knifeResume.Tables[0].Rows.Count;k++)
				{
					a5=a5+","+knifeResume.Tables[0].Rows[k][0].ToString()+"|"+"- "+knifeResume.Tables[0].Rows[k][1].ToString(); 
				}
				a5=a5.Substring(1,a5.Length-1);
			}
			Response.Write(a5);
			Response.End();
		}
		//期望地点//////////////////////////////////////////////////////////////
		private void Build_CityAndArea()
		{
			// Top-level places with Pid above 1000 fill the area list. The first area is selected
			// by the bind, and its cities preload lib_WishWorkPlaceCity.
			string SQLString="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			DataView knifeCityP=new DataView();
			knifeCityP=xMData.ReaderDataView(SQLString);
			ddl_WishWorkPlaceArea.DataSource=knifeCityP;
			ddl_WishWorkPlaceArea.DataValueField="Pid";
			ddl_WishWorkPlaceArea.DataTextField="cnPlaceName";
			ddl_WishWorkPlaceArea.DataBind();
			knifeCityP.Dispose();
			string WishPlaceID=ddl_WishWorkPlaceArea.SelectedValue.ToString();
			SqlDataReader knifeCity;
			SQLString="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+WishPlaceID+" or Parentid="+WishPlaceID+" Order By Parentid Asc,Orderid Asc";
			knifeCity=xMData.ReaderRows(SQLString);
			while (knifeCity.Read())
			{
				if(WishPlaceID==knifeCity["Pid"].ToString())
					lib_WishWorkPlaceCity.Items.Add(new ListItem(knifeCity["cnPlaceName"].ToString(),knifeCity["Pid"].ToString()));
				else
					lib_WishWorkPlaceCity.Items.Add(new ListItem("- "+knifeCity["cnPlaceName"].ToString(),knifeCity["Pid"].ToString()));
			}
			knifeCity.Close();
		}
		//期望地点//////////////////////////////////////////////////////////////
		private void WishWorkPlaceSelect(string a)
		{
			string a9="";
			string SQLString;
			DataSet knifeResume;
			int k;
			int Id;
			if(!int.TryParse(a,out Id))
				Response.End();
			// Same "id|name" comma-joined reply as the job lists, built from the place table for
			// one area and its cities.
			SQLString="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+a+" or Parentid="+a+" Order By Parentid Asc,Orderid Asc";
			knifeResume=new DataSet();
			knifeResume=xMData.ReaderDataSet(SQLString);
			if(knifeResume.Tables[0].Rows.Count!=0)
			{
				//区域
				a9=a9+","+knifeResume.Tables[0].Rows[0][0].ToString()+"|"+knifeResume.Tables[0].Rows[0][1].ToString(); 
				for(k=1;k<knifeResume.Tables[0].Rows.Count;k++)
				{
					a9=a9+","+knifeResume.Tables[0].Rows[k][0].ToString()+"|"+"- "+knifeResume.Tables[0].Rows[k][1].ToString(); 
				}
				a9=a9.Substring(1,a9.Length-1);
			}
			Response.Write(a9);
			Response.End();
		}
		//更新简历信息/////////////////////////////////////////////////////////////				
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string Location="0";
			string SQLString;
			// The resume id is parsed again from the query string, so a non-numeric Resid saves
			// against resume "0".
			string CurrResID=ResumeIdParam();
			if(Session["Perid"]==null||Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+CurrResID.ToString());
			string Perid=Session["Perid"].ToString();
			string CurrTradeID=xMpublics.ReplaceString(ddl_CurrentTrade.SelectedValue.ToString());
			string CurrJobTypeID=xMpublics.ReplaceString(ddl_CurrentJobType.SelectedValue.ToString());
			// The current job comes from the hidden field kept in step by the drop-down's onchange
			// script.
			string CurrJobID=xMpublics.ReplaceString(hid_CurrentJob.Value.ToString());
			string CurrJobLevelID=xMpublics.ReplaceString(ddl_CurrentJobLevel.SelectedValue.ToString());
			string WorkYearID=xMpublics.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
			string AbroadID=xMpublics.ReplaceString(rbn_Abroad.SelectedValue.ToString());
			string CurrPayTypeID=xMpublics.ReplaceString(ddl_CurrentPayType.SelectedValue.ToString());
			string CurrPayCurrencyID=xMpublics.ReplaceString(ddl_CurrentPayCurrency.SelectedValue.ToString());
			string CurrPay=xMpublics.ReplaceString(txt_CurrentPay.Text.ToString());
			string WishJopPropertyID=xMpublics.ReplaceString(rbn_WishJobProperty.SelectedValue.ToString());
			// The wish lists arrive as the hidden fields' pipe-joined strings, in the formats
			// Verify_Parameter splits.
			string WishTrade = xMpublics.ReplaceString(hid_WishTrade.Value.ToString());//期望从事行业

			string WishJob=xMpublics.ReplaceString(hid_WishJob.Value.ToString());//期望从事职业
			string WishWorkPlace=xMpublics.ReplaceString(hid_WishWorkPlace.Value.ToString());//期望工作地点
			string WishPayTypeID=xMpublics.ReplaceString(ddl_WishPayType.SelectedValue.ToString());
			string WishPayCurrencyID=xMpublics.ReplaceString(ddl_WishPayCurrency.SelectedValue.ToString());
			string WishPay=xMpublics.ReplaceString(txt_WishPay.Text.ToString());
			string WishConsult = "0";
			if(chk_WishConsult.Checked)
			{
				WishConsult = "1";
			}
			string OnJobDate="";
			string OnJobTypeID=xMpublics.ReplaceString(ddl_OnJobType.SelectedValue.ToString());
			// The date is joined as year-month-day without padding, which matches both the list
			// values and the split in Verify_Parameter.
			OnJobDate=xMpublics.ReplaceString(ddl_OnJobYear.SelectedValue.ToString()+"-"+ddl_OnJobMonth.SelectedValue.ToString()+"-"+ddl_OnJobDay.SelectedValue.ToString());
			// Free-text requirements go through ReplaceRichString, while the other fields use
			// ReplaceString.
			string BackRequire=xMpublics.ReplaceRichString(txt_Require.Text.ToString());
			string CnResume="1";
			string strBackMsg = xMResume.Person_Resume_Update(Perid,CurrResID,CurrTradeID,CurrJobTypeID,CurrJobID,CurrJobLevelID,WorkYearID,AbroadID,
				CurrPayTypeID,CurrPayCurrencyID,CurrPay,
				WishJopPropertyID,WishTrade,WishJob,WishWorkPlace,WishPayTypeID,WishPayCurrencyID,WishPay,WishConsult,
				OnJobTypeID,OnJobDate,BackRequire,CnResume);
			// Only a return of "1" counts as success; any other value shows the error label and
			// writes nothing more.
			if(strBackMsg=="1")
			{
				//完善简历，填写人才意向。
				SQLString="Update [bst_Person_Resume] Set StateWishJob=1,CnResume=1,UpdateDate=Getdate() Where Perid="+Perid.ToString()+" And Resid="+CurrResID.ToString();
				xMData.UpdateData(SQLString);
				//计算简历完成度
				SQLString="Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid="+Perid.ToString()+" And Resid="+CurrResID.ToString();
				xMData.UpdateData(SQLString);

				SQLString="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+Perid.ToString();
				xMData.UpdateData(SQLString);
				
				string Content=xMResume.Build_HtmlResume(Perid,CurrResID,Location);
				// The alert script sends the browser to a fresh GET for the same Resid, so the
				// page reloads the saved values through Verify_Parameter.
				Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"?Resid="+CurrResID.ToString()+"';</script>");
			}
			else
			{
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
			}
		}

	}
}
