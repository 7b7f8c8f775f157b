/*
 * Shows a set of jobs chosen by a comma-separated list of job ids in the Param query value: a
 * short list of all of them and the full details of one. Page_Load requires a Subid in session
 * and, on a first request, runs Title_Load, which ends the response when the site is closed, and
 * then Object_Load. Object_Load takes Comid and Jobid from the query string, or from the first id
 * in Param when either is missing, and then binds both lists. JobDetail_ItemDataBound turns coded
 * columns into text and decides whether contact data or a login prompt is shown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company.Browse
{
	public class JobMultiList : System.Web.UI.Page
	{
		/* 声明默认变量 */
		public string pub_WebName;
		public string pub_WebDomain;
		/// <summary>
		/// Set by Browse_JobList_Load to the Param value; it stays null when Param is empty,
		/// because that path redirects before the list loads.
		/// </summary>
		public string pub_Param;
		/// <summary>
		/// Copied from the session on every request and passed to Title_Load's parameter lookup.
		/// </summary>
		public string pub_Subid;

		/* 声明网页类构件 */
		Publics dsl = new Publics();
		Database dll = new Database();
		/// <summary>
		/// Title_Load uses its own local Systems; this field serves the decoding in
		/// JobDetail_ItemDataBound.
		/// </summary>
		Systems sys = new Systems();
		CompanyDB cd = new CompanyDB();
		
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.DataList lit_JobList;
		protected System.Web.UI.WebControls.DataList lit_JobDetail;


		/************************************************
		//窗体初始化
		************************************************/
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

		/************************************************
		//页面装载
		************************************************/
		private void Page_Load(object sender, System.EventArgs e)
		{
			/* 转向集团版首页处理 */
			if (Session["Subid"] == null)
			{
				// Redirect ends the response by default, so nothing below runs without a Subid in
				// session.
				Response.Redirect("../../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					/* 读取标题标签 */
					Title_Load();
					
					/* 对象初始化 */
					Object_Load();
				}
			}
		}


		/*****************************************************
		//读取标题标签
		*****************************************************/
		private void Title_Load()
		{
			Systems sys = new Systems();
			SqlDataReader dr=sys.System_Parameter_Title(pub_Subid);
			// A null reader leaves the site name fields null, and the page goes on loading.
			if (dr != null)
			{
				// When WebState reads False, the closing message replaces the page and
				// Response.End stops the request before Object_Load. The reader is closed first
				// because End does not return.
				if (dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
			}
		}

		
		/*****************************************************
		//对象初始化
		*****************************************************/		
		private void Object_Load()
		{
			string Param="";
			string Comid="0";
			string Jobid="0";
			
			/* 接收参数初始化 */
			if (Request.Params["Param"]!=null)
			{
				// An absent Param leaves this empty, which sends the request to the error page
				// below.
				Param = dsl.ReplaceString(Request.Params["Param"].ToString());
			}
			// Comid and Jobid become "0" when absent or not numeric, and "0" then triggers the
			// lookup from Param.
			if ((Request.Params["Comid"]!=null) && (dsl.IsNumeric(Request.Params["Comid"].ToString())))
			{
				Comid = dsl.ReplaceString(Request.Params["Comid"].ToString());
			}
			else
			{
				Comid = "0";
			}

			if ((Request.Params["Jobid"]!=null) && (dsl.IsNumeric(Request.Params["Jobid"].ToString())))
			{
				Jobid = dsl.ReplaceString(Request.Params["Jobid"].ToString());
			}
			else
			{
				Jobid = "0";
			}
			
			if (Param != "")
			{
				// If either id is "0", both are taken from the job row of the first id in Param.
				// Example: Param "15,8" with no Jobid reads job 15 and takes its Comid and Jobid.
				// When no row matches, the ids keep their earlier values and the detail is queried
				// with them.
				if ((Comid == "0") || (Jobid == "0"))
				{
					//如果公司为0，则通过职位查出公司
					string[] tmpArr=Param.Split(',');
					// The first id passes through SafeJobid, so a non-integer entry becomes 0.
					string sqlJob = "Select Jobid,Comid From [bst_Company_Job] Where Jobid=" + SafeJobid(tmpArr[0].ToString());
					SqlDataReader drJob = dll.ReaderRow(sqlJob);
					if (drJob != null)
					{
						Comid = drJob["Comid"].ToString();
						Jobid = drJob["Jobid"].ToString();
						drJob.Close();
					}
				}

				/* 读取列表 */
				Browse_JobList_Load();
				
				/* 读取详细内容 */
				Browse_JobDetail_Load(Comid,Jobid);
			} 
			else 
			{
				// Redirect ends the response, so nothing is bound when Param is empty.
				Response.Redirect("../../c_Public/Error.aspx?Param=2001&Prevurl=../../Person/Index.aspx");
			}
		}
		
		
		/**********************************************************
		//职位详细信息
		**********************************************************/
		private void Browse_JobDetail_Load(string Comid, string Jobid)
		{
			// The view is bound at once and disposed right after DataBind.
			DataView dv = cd.Company_Browse_JobDetail(Comid,Jobid);
			lit_JobDetail.DataSource = dv;
			lit_JobDetail.DataBind();
			dv.Dispose();
		}
		
		/**********************************************************
		//绑定事件
		**********************************************************/
		protected void JobDetail_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only data rows are formatted; other item types carry no DataItem.
			if((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem)) 
			{
				Label lbl_Employee = (Label)e.Item.FindControl("lbl_Employee");
				Label lbl_Property = (Label)e.Item.FindControl("lbl_Property");
				Label lbl_Trade = (Label)e.Item.FindControl("lbl_Trade");
				Label lbl_JobProperty = (Label)e.Item.FindControl("lbl_JobProperty");
				Label lbl_Department = (Label)e.Item.FindControl("lbl_Department");
				Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
				Label lbl_MonthPay = (Label)e.Item.FindControl("lbl_MonthPay");
				Label lbl_EndDate = (Label)e.Item.FindControl("lbl_EndDate");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_WorkYears = (Label)e.Item.FindControl("lbl_WorkYears");
				Label lbl_Age = (Label)e.Item.FindControl("lbl_Age");
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Language = (Label)e.Item.FindControl("lbl_Language");
				Label lbl_ResumeLang = (Label)e.Item.FindControl("lbl_ResumeLang");
				Label lbl_OtherPay = (Label)e.Item.FindControl("lbl_OtherPay");
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_JobDesc = (Label)e.Item.FindControl("lbl_JobDesc");
				Label lbl_Phone = (Label)e.Item.FindControl("lbl_Phone");
				Label lbl_Fax = (Label)e.Item.FindControl("lbl_Fax");
				Label lbl_Email = (Label)e.Item.FindControl("lbl_Email");
				Label lbl_PostCode = (Label)e.Item.FindControl("lbl_PostCode");
				Label lbl_WebSite = (Label)e.Item.FindControl("lbl_WebSite");
				Label lbl_TestAddress = (Label)e.Item.FindControl("lbl_TestAddress");
				Label lbl_Address = (Label)e.Item.FindControl("lbl_Address");
				Panel pan_Contact = (Panel)e.Item.FindControl("pan_Contact");
				Panel pan_Login = (Panel)e.Item.FindControl("pan_Login");
		
				//取得数据
				string tmp_JobID = (((DataRowView)e.Item.DataItem).Row.ItemArray[0]).ToString();
				string tmp_Comid = (((DataRowView)e.Item.DataItem).Row.ItemArray[1]).ToString();
				string tmp_Trade =(((DataRowView)e.Item.DataItem).Row.ItemArray[4]).ToString();
				string tmp_Property =(((DataRowView)e.Item.DataItem).Row.ItemArray[5]).ToString();
				string tmp_Employee =(((DataRowView)e.Item.DataItem).Row.ItemArray[6]).ToString();
				string tmp_JobProperty =(((DataRowView)e.Item.DataItem).Row.ItemArray[8]).ToString();
				string tmp_Linkdepartment =(((DataRowView)e.Item.DataItem).Row.ItemArray[10]).ToString();
				string tmp_Mans =(((DataRowView)e.Item.DataItem).Row.ItemArray[11]).ToString();
				string tmp_ValidityDays =(((DataRowView)e.Item.DataItem).Row.ItemArray[12]).ToString();
				string tmp_Place =(((DataRowView)e.Item.DataItem).Row.ItemArray[14]).ToString();
				string tmp_JobDesc =(((DataRowView)e.Item.DataItem).Row.ItemArray[15]).ToString();
				string tmp_MonthPay =(((DataRowView)e.Item.DataItem).Row.ItemArray[16]).ToString();
				string tmp_PayState =(((DataRowView)e.Item.DataItem).Row.ItemArray[17]).ToString();
				string tmp_OtherPay =(((DataRowView)e.Item.DataItem).Row.ItemArray[18]).ToString();
				string tmp_ResumeLang =(((DataRowView)e.Item.DataItem).Row.ItemArray[19]).ToString();
				string tmp_Degree =(((DataRowView)e.Item.DataItem).Row.ItemArray[20]).ToString();
				string tmp_WorkYears =(((DataRowView)e.Item.DataItem).Row.ItemArray[21]).ToString();
				string tmp_Sex =(((DataRowView)e.Item.DataItem).Row.ItemArray[22]).ToString();
				string tmp_MinAge =(((DataRowView)e.Item.DataItem).Row.ItemArray[23]).ToString();
				string tmp_MaxAge =(((DataRowView)e.Item.DataItem).Row.ItemArray[24]).ToString();
				string tmp_Language =(((DataRowView)e.Item.DataItem).Row.ItemArray[25]).ToString();
				string tmp_LanguageMastery =(((DataRowView)e.Item.DataItem).Row.ItemArray[26]).ToString();
				string tmp_Phone =(((DataRowView)e.Item.DataItem).Row.ItemArray[28]).ToString();
				string tmp_ShowPhone =(((DataRowView)e.Item.DataItem).Row.ItemArray[29]).ToString();
				string tmp_Fax =(((DataRowView)e.Item.DataItem).Row.ItemArray[30]).ToString();
				string tmp_Email =(((DataRowView)e.Item.DataItem).Row.ItemArray[31]).ToString();
				string tmp_ShowEmail =(((DataRowView)e.Item.DataItem).Row.ItemArray[32]).ToString();
				string tmp_TestAddress =(((DataRowView)e.Item.DataItem).Row.ItemArray[33]).ToString();
				string tmp_PostCode =(((DataRowView)e.Item.DataItem).Row.ItemArray[34]).ToString();
				string tmp_Address =(((DataRowView)e.Item.DataItem).Row.ItemArray[35]).ToString();
				string tmp_CreateDate =(((DataRowView)e.Item.DataItem).Row.ItemArray[36]).ToString();
				string tmp_Stick =(((DataRowView)e.Item.DataItem).Row.ItemArray[39]).ToString();
				string tmp_StickStart =(((DataRowView)e.Item.DataItem).Row.ItemArray[40]).ToString();
				string tmp_StickEnd =(((DataRowView)e.Item.DataItem).Row.ItemArray[41]).ToString();
				
				//公司信息解码
				if (tmp_Employee!=System.DBNull.Value.ToString() && tmp_Employee!="0") lbl_Employee.Text = "公司规模：" + dsl.Company_Employee(tmp_Employee) + "<br>";
				if (tmp_Property!=System.DBNull.Value.ToString() && tmp_Property!="0") lbl_Property.Text = "公司性质：" + dsl.Company_Property(tmp_Property) + "<br>";
				if (tmp_Trade!=System.DBNull.Value.ToString() && tmp_Trade!="0") lbl_Trade.Text = "公司行业：" + sys.System_Trade_Read(tmp_Trade,"1") + "<br>";
				
				//职位信息解码
				if (tmp_JobProperty != System.DBNull.Value.ToString()) lbl_JobProperty.Text = dsl.Public_JobProperty(tmp_JobProperty);
				
				// Department "0" gets a fixed label; any other value is looked up by department id
				// together with the job's company id.
				if (tmp_Linkdepartment == "0") 
					lbl_Department.Text = "本部";
				else 
					lbl_Department.Text = cd.Company_Department_DeName(tmp_Linkdepartment,tmp_Comid);
				
				// Headcount "0" gets a fixed word; any other number is shown with a unit suffix.
				if (tmp_Mans != System.DBNull.Value.ToString())
					if (tmp_Mans == "0") lbl_Mans.Text = "若干人";
					else lbl_Mans.Text = tmp_Mans.ToString() + "人";
				
				// PayState "1" takes priority: the fixed label is shown even when a MonthPay code
				// is stored.
				if (tmp_PayState == "1") lbl_MonthPay.Text = "面议";
				else if (tmp_MonthPay != System.DBNull.Value.ToString()) lbl_MonthPay.Text = dsl.Company_MonthPay(tmp_MonthPay);
				
				//截止日期
				lbl_EndDate.Text = Convert.ToDateTime(tmp_CreateDate).AddDays(Convert.ToInt32(tmp_ValidityDays)).ToShortDateString();
				
				//学历解码
				if (tmp_Degree == "0") lbl_Degree.Text = "不限";
				else lbl_Degree.Text = sys.System_Degree_Read(tmp_Degree,"1");
				
				//工作经验解码
				if (tmp_WorkYears == "0") lbl_WorkYears.Text = "不限";
				else lbl_WorkYears.Text = dsl.Public_WorkYears(tmp_WorkYears);
				
				//年龄解码
				lbl_Age.Text = dsl.Public_AgeRange(tmp_MinAge,tmp_MaxAge);
				
				//性别解码
				if (tmp_Sex != System.DBNull.Value.ToString()) lbl_Sex.Text = dsl.Public_Sex(tmp_Sex);
				
				//语言解码
				if (tmp_Language == "0")
				{
					lbl_Language.Text = "不限";
				}
				else
				{
					// A language code other than "0" is looked up, and the mastery text is
					// appended after '/' only when mastery is not "0"; code 2 with mastery "0"
					// shows just the language name.
					lbl_Language.Text = sys.System_Language_Read(tmp_Language,"1");
					if (tmp_LanguageMastery!="0") lbl_Language.Text = lbl_Language.Text + "/" + dsl.Person_LanguageMastery(tmp_LanguageMastery);
				}
				
				//简历语言
				lbl_ResumeLang.Text = dsl.Resume_Language(tmp_ResumeLang);
				
				//其他待遇
				if (tmp_OtherPay != System.DBNull.Value.ToString() && tmp_OtherPay.Length > 0) lbl_OtherPay.Text = "<tr><td height=25><strong>其他待遇</strong>：" + HttpUtility.HtmlEncode(tmp_OtherPay.ToString()) + "</td></tr>";
				
				//工作地点解码
				if (tmp_Place != System.DBNull.Value.ToString()  && tmp_Place.Length > 0)
				{
					// Same place decoding as the job list: pieces split on '|', the last piece
					// skipped, each 'a-b' pair looked up, and the leading ';' removed afterwards.
					string[] tmpPlace=tmp_Place.Split('|');
					for (int i=0;i<tmpPlace.Length-1;i++)
					{
						string[] tmpPlaceName=tmpPlace[i].Split('-');
						lbl_WorkPlace.Text = lbl_WorkPlace.Text + ";" + sys.System_Place_Read(tmpPlaceName[0],tmpPlaceName[1],"1");
					}
					if (lbl_WorkPlace.Text.ToString() != "") lbl_WorkPlace.Text = lbl_WorkPlace.Text.ToString().Substring(1);
				}
				
				
				//职责要求
				if (tmp_JobDesc != System.DBNull.Value.ToString() && tmp_JobDesc.Length > 0)
				{
					// The text is encoded before line breaks and spaces become markup. This way
					// the added <br> and &nbsp; survive while the stored text stays escaped.
					tmp_JobDesc = HttpUtility.HtmlEncode(tmp_JobDesc);
					tmp_JobDesc = tmp_JobDesc.Replace("\n","<br>");
					tmp_JobDesc = tmp_JobDesc.Replace(" ","&nbsp;");
					lbl_JobDesc.Text = tmp_JobDesc;
				}
									
				//联系方式
				if (tmp_ShowPhone == "1")
				{
					// Phone and fax appear only when ShowPhone is "1", and each stored value is
					// HTML-encoded before it is wrapped in markup.
					if (tmp_Phone != System.DBNull.Value.ToString() && tmp_Phone != "") lbl_Phone.Text = "联系电话：" + HttpUtility.HtmlEncode(tmp_Phone) + "<br>";
					if (tmp_Fax != System.DBNull.Value.ToString() && tmp_Fax != "") lbl_Fax.Text = "传真号码：" + HttpUtility.HtmlEncode(tmp_Fax) + "<br>";
				}
				
				// The address is encoded with HtmlAttributeEncode inside the mailto attribute and
				// with HtmlEncode in the link text, so each encoder matches where the text lands.
				if (tmp_ShowEmail == "1" && tmp_Email != System.DBNull.Value.ToString() && tmp_Email != "") lbl_Email.Text = "电子邮箱：<a href=\"mailto:" + HttpUtility.HtmlAttributeEncode(tmp_Email) + "\" class=uline><font color=#FF6600>" + HttpUtility.HtmlEncode(tmp_Email) + "</font></a><br>";
								
				if (tmp_PostCode != System.DBNull.Value.ToString() && tmp_PostCode != "") lbl_PostCode.Text = "邮政编码：" + HttpUtility.HtmlEncode(tmp_PostCode.ToString()) + "<br>";
				
				// Interview and mailing addresses are tested only by length, unlike the fields
				// above.
				if (tmp_TestAddress.Length > 0) lbl_TestAddress.Text = "面试地址：" + HttpUtility.HtmlEncode(tmp_TestAddress.ToString()) + "<br>";
				if (tmp_Address.Length > 0) lbl_Address.Text = "通讯地址：" + HttpUtility.HtmlEncode(tmp_Address.ToString()) + "<br>";
				
				//如果公司信息指定的默认查看权限为显示联系方式，则个人账户登录可以，否则附属账户登录才能查看
				string Tmp_ContactState = "0";
				// The contact rule comes from the parameter row with Subid 0 and is read again for
				// every bound item; when no row exists it stays "0".
				SqlDataReader SDR=dll.ReaderRow("Select CompanyContact From [bst_System_Parameter] Where Subid=0");
				if (SDR!=null)
				{
					Tmp_ContactState = SDR["CompanyContact"].ToString();
					SDR.Close();
				}
				
				//推广
				string Tmp_Stick = "0";
				// Promotion counts only when Stick contains "22" and the current time lies between
				// StickStart and StickEnd inclusive; the two dates are parsed only in that case.
				if (tmp_Stick.IndexOf("22")>=0)
				{
					if (Convert.ToDateTime(tmp_StickStart)<=DateTime.Now && Convert.ToDateTime(tmp_StickEnd)>=DateTime.Now)
					{
						Tmp_Stick = "1";
					}
				}
				
				//判断为公司自身
				string Tmp_IsCompany = "0";
				// The viewer counts as the company itself when the session Comid equals the job's
				// Comid.
				if (Session["Comid"]!=null && tmp_Comid==Session["Comid"].ToString())
				{
					Tmp_IsCompany="1";
				}
				
				// With CompanyContact "1" and a viewer who has no Perid or SuperName in session
				// and is not the company, contacts are hidden and the login panel shows only for a
				// promoted job. In every other case the login panel is hidden, and contacts show
				// only for a promoted job, the company itself or a SuperName session. Example:
				// CompanyContact "0", a Perid visitor and no promotion leave contacts hidden.
				if (Tmp_ContactState=="1" && Session["Perid"]==null && Session["SuperName"]==null && Tmp_IsCompany=="0")
				{
					pan_Contact.Visible = false;
					if (Tmp_Stick=="1")	pan_Login.Visible = true;				
					else pan_Login.Visible = false;	
				}
				else
				{
					pan_Login.Visible = false;
					if (Tmp_Stick=="1" || Tmp_IsCompany=="1" || Session["SuperName"]!=null) pan_Contact.Visible = true;
					else pan_Contact.Visible = false;
				}

			}
		}
		
		
		/***********************************************************
		*职位列表
		***********************************************************/
		private void Browse_JobList_Load()
		{
			string Tmp_Param="";
			
			/* 接收参数初始化 */
			if (Request.Params["Param"]!=null)
			{
				// Param is read again here, apart from Object_Load, and exposed through pub_Param.
				Tmp_Param = dsl.ReplaceString(Request.Params["Param"].ToString());
			}
			
			pub_Param = Tmp_Param;
			
			//设置SQL语句
			string sqlJob = "";
			// Only jobs with JobFlag=1 that are within their ValidityDays are listed, with names
			// cut to 14 characters and the most recently updated first.
			sqlJob = "Select Jobid,Comid,Left(JobName,14) As JobName,CreateDate From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays ";
			
			// Each comma piece becomes one Jobid term inside a single parenthesised OR group:
			// Param "5,9" yields "And (Jobid=5 or Jobid=9)", and an empty piece, as in "5,", adds
			// "Jobid=0".
			string[] tmpArr=Tmp_Param.Split(',');
			sqlJob = sqlJob + " And (Jobid=" + SafeJobid(tmpArr[0].ToString());
			for (int i=1;i<tmpArr.Length;i++)
			{
				sqlJob = sqlJob + " or Jobid=" + SafeJobid(tmpArr[i].ToString());
			}
			sqlJob = sqlJob + ") Order By UpdateDate Desc";
			DataView dvJob = dll.ReaderDataView(sqlJob);
			lit_JobList.DataSource = dvJob;
			lit_JobList.DataBind();
			dvJob.Dispose();
		}
		
		/**********************************************************
		//职位编号过滤
		**********************************************************/
		private string SafeJobid(string value)
		{
			// Uses int.TryParse with default integer rules: "12" gives "12", " 7 " gives "7" and
			// "-3" gives "-3", while "abc", "" or a value beyond the int range gives "0". The
			// result is always a plain integer string.
			int tmpJobid;
			if (int.TryParse(value, out tmpJobid)) return tmpJobid.ToString();
			return "0";
		}
		
	}
}
