/*
 * Builds the personal-edition home page and also serves as a plain-text source for the sub-lists
 * of two dropdowns. On the first GET it checks the site switch and fills the trade, job-type and
 * province dropdowns. It also binds the search, advertisement, job and course lists and attaches
 * onchange scripts to the dropdowns. On every request it then reads jobtypeid and provinceid from
 * ViewState or the request; if one is set, JobTypeSub or WorkPlaceCity writes a comma-separated
 * id|name list and ends the response instead of rendering the page. With neither set, each sub
 * dropdown gets a single 不限 item valued 1000.
 */
using System;
using System.Data.SqlClient;

using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;


namespace DranoVio.Person
{
	/// <summary>
	/// 个人版首页。
	/// </summary>
	public class Index : System.Web.UI.Page
	{
		#region 页面控件声明
		/// <summary>
		/// Site name set by Page_BBS; public so the page markup can output it.
		/// </summary>
		public string pub_WebName ;
		//声明Web控件
		protected System.Web.UI.WebControls.DropDownList ddl_Trade ;
		protected System.Web.UI.WebControls.DropDownList ddl_JobType ;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub ;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea ;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity ;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub ;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate ;
		protected System.Web.UI.WebControls.RadioButton rbn_Class1 ;
		protected System.Web.UI.WebControls.RadioButton rbn_Class2 ;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key ;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity ;
		protected System.Web.UI.WebControls.DataList lit_Search_JobType ;
		protected System.Web.UI.WebControls.DataList lit_Search_Trade ;
		protected System.Web.UI.WebControls.DataList lit_Search_Place ;
		protected System.Web.UI.WebControls.DataList lit_Job_Urgent ;
		protected System.Web.UI.WebControls.DataList lit_Job_Hot ;
		protected System.Web.UI.WebControls.DataList lit_Job_New ;
		protected System.Web.UI.WebControls.DataList lit_Lesson_New ;
		protected System.Web.UI.WebControls.DataList lit_AdsList_185 ;
		protected System.Web.UI.WebControls.DataList lit_AdsList_192 ;
		protected System.Web.UI.WebControls.DataList lit_AdsList_198 ;

		//声明类库
		Publics pub			= new Publics();
		/// <summary>
		/// dll runs the SQL of every query on this page.
		/// </summary>
		Database dll		= new Database();
		PersonDB pdb		= new PersonDB();

		#region 获得职位、地区ID
		/// <summary>
		/// Job-type id for the sub-list output. ViewState takes precedence over the request, and an
		/// empty value in either is treated as absent, so the getter returns "" rather than null.
		/// Request[] looks in the query string, form, cookies and server variables in that order.
		/// </summary>
		private string pJobtypeid
		{
			get
			{
				if( ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "" )
					return ViewState["jobtypeid"].ToString();
				else if( Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "" )
					return Request["jobtypeid"];
				else
					return "";
			}
			set
			{
				ViewState["jobtypeid"] = value;
			}
		}
		/// <summary>
		/// Same lookup order for the province id that drives WorkPlaceCity.
		/// </summary>
		private string pProvinceid
		{
			get
			{
				if( ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "" )
					return ViewState["provinceid"].ToString();
				else if( Request["provinceid"] != null && Request["provinceid"].ToString() != "" )
					return Request["provinceid"];
				else
					return "";
			}
			set
			{
				ViewState["provinceid"] = value;
			}
		}
		#endregion

		#endregion   
  
		/// <summary>
		/// Runs on every request. The jobtypeid check comes before the provinceid check, and
		/// JobTypeSub ends the response, so a request carrying both ids only gets the job-type
		/// list.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Everything in this block runs only on the first GET, not on postbacks.
			if (!Page.IsPostBack)
			{
				//调用函数
				Page_BBS();
				//载入行业
				Page_Trade();

				//获取【搜索】职能
				Search_JobType();

				//获取【行业】[地区]
				Search_Trade();
				Search_Place();

				//广告185*47
				Ads_Browse_List_185_47();
				//广告192*47
				Ads_Browse_List_192_47();
				//广告198*30
				Ads_Browse_List_198_30();

				//紧急职位
				Job_Urgent_Browse();

				//热门职位
				Job_Hot_Browse();

				//最新职位
				Job_New_Browse();
					
				//最新课程
				Lesson_New_Browse();

				//载入职能
				JobTypeMain();

				//JS获取职能
				ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
				// On change, the sub-list choice is copied into hid_JobTypeSub, so the selected
				// value is sent in a plain hidden form field.
				ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
				//载入省份，JS获取城市
				WorkPlaceArea();
				// Same pattern for places: the province dropdown calls the client function on
				// change, and the city choice is copied into hid_WorkPlaceCity.
				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");

			}		
			//进入页面数据处理
			//如果首页进来
			if(pJobtypeid != "")
				JobTypeSub(pJobtypeid);
			else
				ddl_JobTypeSub.Items.Add(new ListItem("职位不限","1000"));

			// Reached only when no job-type id was given; a province id turns this request into
			// the city-list text response.
			if(pProvinceid != "")
				WorkPlaceCity(pProvinceid);
			else
				ddl_WorkPlaceCity.Items.Add(new ListItem("地区不限","1000"));		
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
		#region 站点参数获取
		//获取站点名称，站点关闭时输出关闭信息
		private void Page_BBS()
		{
			// Reads the site parameters for record 0. When WebState is "False", the close message
			// is the whole response and Response.End stops the page, so nothing else in Page_Load
			// runs. Otherwise the site name is kept for the markup.
			Systems sys			= new Systems();
			int rPage			= 0;
			SqlDataReader Rows	= sys.System_Parameter_Title(rPage.ToString());
			if (Rows!=null)
			{
				if (Rows["WebState"].ToString()=="False")
				{
					Response.Write(Rows["CloseInfo"].ToString());
					Rows.Close();
					Response.End();
				}
                //seo增加
				pub_WebName = Rows["WebName"].ToString();
				Rows.Close();
			}
		}					       
		#endregion
		#region 职能XML获取
		//获取职能
		private void JobTypeMain()
		{		
			// Loads top-level job types only (Parentid 0), in display order. The entry with Jid
			// 1000 is shown as 职能不限 instead of its stored name.
			string StrSql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader Rows = dll.ReaderRows(StrSql);
			while (Rows.Read())
			{
				if(Rows["Jid"].ToString()=="1000")
					ddl_JobType.Items.Add(new ListItem("职能不限",Rows["Jid"].ToString()));
				else
					ddl_JobType.Items.Add(new ListItem(Rows["cnJobName"].ToString(),Rows["Jid"].ToString()));
			}
			Rows.Close();
		}
		//获取 子职能函数
		private void JobTypeSub(string fParentID)
		{
			string strValue = "";
			string strSql;
			System.Data.DataSet ds;
			int parentId;
			// A non-numeric id ends the response with an empty body; only a parsed integer is
			// joined into the query.
			if (!int.TryParse(fParentID, out parentId))
			{
				Response.End();
				return;
			}
			// Fetches the parent and its children. When the parent is top-level (Parentid 0),
			// ordering by Parentid puts its row first, followed by the children in Orderid order.
			strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid="+parentId+" or Parentid="+parentId+" Order By Parentid Asc,Orderid Asc";
			ds = new System.Data.DataSet();
			ds = dll.ReaderDataSet(strSql);
			if (ds.Tables[0].Rows.Count != 0)
			{								
				// The first row is written as id|name and each later row as id|- name, each entry
				// prefixed by a comma. Example: parent 1001 Sales with children 1005 A and 1006 B
				// gives ",1001|Sales,1005|- A,1006|- B" before trimming.
				strValue = strValue +","+ ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
				for (int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					strValue = strValue +","+ ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
				}
				
				// Drops the leading comma; with no rows the string stays empty.
				strValue = strValue.Substring(1);				

			}
			// The list is the entire response. Response.End stops the page from rendering, so any
			// request this method runs on ends here.
			Response.Write(strValue);
			Response.End();
		}
		#endregion	

		#region 城市XML获取
		//获取省份
		private void WorkPlaceArea()
		{		
			// Provinces are loaded the same way as in JobTypeMain: top level only, with Pid 1000
			// labelled 省份不限.
			string StrSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader Rows = dll.ReaderRows(StrSql);
			while (Rows.Read())
			{
				if(Rows["Pid"].ToString()=="1000")
					ddl_WorkPlaceArea.Items.Add(new ListItem("省份不限",Rows["Pid"].ToString()));
				else
					ddl_WorkPlaceArea.Items.Add(new ListItem(Rows["cnPlaceName"].ToString(),Rows["Pid"].ToString()));
			}
			Rows.Close();
		}
		//获取 城市函数
		private void WorkPlaceCity(string fParentID)
		{
			string strValue = "";
			string strSql;
			System.Data.DataSet ds;
			int parentId;
			if (!int.TryParse(fParentID, out parentId))
			{
				Response.End();
				return;
			}
			// Same parse, query and text format as JobTypeSub, applied to bst_System_Place with
			// Pid as the id.
			strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+parentId+" or Parentid="+parentId+" Order By Parentid Asc,Orderid Asc";
			ds = new System.Data.DataSet();
			ds = dll.ReaderDataSet(strSql);
			if (ds.Tables[0].Rows.Count != 0)
			{								
				strValue = strValue +","+ ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
				for (int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					strValue = strValue +","+ ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
				}
				
				strValue = strValue.Substring(1);				

			}
			Response.Write(strValue);
			Response.End();
		}
		#endregion
		#region 行业获取
		private void Page_Trade()
		{
			// Each trade row, in Orderid order, becomes an item whose value is TID.
			string StrSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader Rows = dll.ReaderRows(StrSql);
			while(Rows.Read())
			{
				ddl_Trade.Items.Add(new ListItem(Rows["cnName"].ToString(),Rows["TID"].ToString()));
			}
			Rows.Close();
		}					
		#endregion		

		//获取并显示广告图 185*47
		private void Ads_Browse_List_185_47()
		{
			string StrSql;
			string rPage = "0";
			// Selects ads for page 2 sized 185x47 whose day range covers today: BeginDate on or
			// before today and EndDate on or after it, compared in whole days. Returns at most 30,
			// sorted by Orderid, with Subid fixed at 0.
			StrSql = "Select Top 30 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=2 And AdWidth=185 And AdHeight=47 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+rPage+" Order By Orderid Asc";
			DataView dv = dll.ReaderDataView(StrSql);
			lit_AdsList_185.DataSource = dv;
			lit_AdsList_185.DataBind();
			dv.Dispose();
		}
		//获取并显示广告图 192*47
		private void Ads_Browse_List_192_47()
		{
			string StrSql;
			string rPage = "0";
			// Same filter for the 192x47 slots, capped at 10.
			StrSql = "Select Top 10 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=2 And AdWidth=192 And AdHeight=47 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+rPage+" Order By Orderid Asc";
			DataView dv = dll.ReaderDataView(StrSql);
			lit_AdsList_192.DataSource = dv;
			lit_AdsList_192.DataBind();
			dv.Dispose();
		}
		//获取并显示广告图 198*30
		private void Ads_Browse_List_198_30()
		{
			string StrSql;
			string rPage="0";
			// Same filter for the 198x30 slots, capped at 30.
			StrSql = "Select Top 30 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=2 And AdWidth=198 And AdHeight=30 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+rPage+" Order By Orderid Asc";
			DataView dv = dll.ReaderDataView(StrSql);
			lit_AdsList_198.DataSource = dv;
			lit_AdsList_198.DataBind();
			dv.Dispose();
		}
		//获取紧急职位
		private void Job_Urgent_Browse()
		{
			// Selects up to 20 active jobs (JobFlag 1) marked BestFlag that are still within
			// ValidityDays days of CreateDate, most recently updated first. Company and job names
			// are cut to 15 and 13 characters in the SQL.
			string StrSql = "Select Top 20 Jobid,Comid,Left(CompanyName,15) As CompanyName,Left(JobName,13) As JobName,Mans,CreateDate From [bsv_Company_Browse_JobDetail] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And BestFlag=1 Order by UpdateDate Desc";
			DataView dv = dll.ReaderDataView(StrSql);
			lit_Job_Urgent.DataSource = dv;
			lit_Job_Urgent.DataBind();
			dv.Dispose();
		}
		//获取热门职位
		private void Job_Hot_Browse()
		{
			// Same query with HotFlag in place of BestFlag.
			string StrSql = "Select Top 20 Jobid,Comid,Left(CompanyName,15) As CompanyName,Left(JobName,13) As JobName,Mans,CreateDate From [bsv_Company_Browse_JobDetail] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And HotFlag=1 Order by UpdateDate Desc";
			DataView dv = dll.ReaderDataView(StrSql);
			lit_Job_Hot.DataSource = dv;
			lit_Job_Hot.DataBind();
			dv.Dispose();
		}
		//获取最新职位
		private void Job_New_Browse()
		{
			// Selects up to 40 active, unexpired jobs regardless of flags. CreateDate is the
			// fourth column, which Job_New_ItemDataBound reads by index.
			string StrSql = "Select Top 40 Jobid,Comid,Left(JobName,12) As JobName,CreateDate From [bsv_Company_Browse_JobDetail] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays Order by UpdateDate Desc";
			DataView dv = dll.ReaderDataView(StrSql);
			lit_Job_New.DataSource = dv;
			lit_Job_New.DataBind();
			dv.Dispose();
		}

		/// <summary>
		/// Formats CreateDate as month-day without zero padding: month 3, day 5 shows as "3-5".
		/// Header, footer and separator items carry no data row and are skipped. Index 3 must stay
		/// CreateDate if the column list in Job_New_Browse changes.
		/// </summary>
		protected void Job_New_ItemDataBound(object sender, DataListItemEventArgs e) 
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{
				Label lbl_JobNew_Date;
				lbl_JobNew_Date		= ((Label)e.Item.FindControl("lbl_JobNew_Date"));
				string pPublishDate	= ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
	
				lbl_JobNew_Date.Text = Convert.ToDateTime(pPublishDate).Month.ToString()+"-"+Convert.ToDateTime(pPublishDate).Day.ToString();
			}
		}

		//最新课程
		private void Lesson_New_Browse()
		{
			// Selects the eight most recently updated enabled courses (Flag 1). The inner join
			// keeps only courses whose Traid has a row in bst_Train_Account.
			string StrSql = "Select Top 8 l.Mid,l.Traid,Left(l.LessonName,15) As LessonName,l.UpdateDate From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid Where l.Flag=1 Order By l.UpdateDate Desc";
			DataView dv = dll.ReaderDataView(StrSql);
			lit_Lesson_New.DataSource = dv;
			lit_Lesson_New.DataBind();
			dv.Dispose();
		}

		#region 获取 搜索 职能
		private void Search_JobType()
		{
			// Selects top-level job types with Jid above 1000, which leaves out the 1000 不限 entry;
			// capped at 48.
			string StrSql = "Select Top 48 Jid,cnJobName,enJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			DataView dv = dll.ReaderDataView(StrSql);
			lit_Search_JobType.DataSource = dv;
			lit_Search_JobType.DataBind();
			dv.Dispose();
		}
		#endregion
		
		#region 获取 搜索 行业
		private void Search_Trade()
		{
			// Selects the first 36 trades by Orderid for the search block.
			string StrSql			= "Select Top 36 Tid,cnName,enName From [bst_System_Trade] Order By Orderid Asc";
			DataView dv				= dll.ReaderDataView(StrSql);
			lit_Search_Trade.DataSource	= dv;
			lit_Search_Trade.DataBind();
			dv.Dispose();
		}

		/// <summary>
		/// Shows cnName (column 1) with each · replaced by / and cut to its first 14 characters, so
		/// a 20-character name keeps only the first 14.
		/// </summary>
		protected void Search_Trade_ItemDataBound(object sender, DataListItemEventArgs e) 
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{
				Label lbl_TradeName;
				lbl_TradeName			= ((Label)e.Item.FindControl("lbl_TradeName"));
				string pTradeName		= ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();				
				if (pTradeName.Length > 0) pTradeName = pTradeName.Replace("·","/");
				if(pTradeName.Length > 14) pTradeName = pTradeName.Substring(0,14);
				lbl_TradeName.Text		= pTradeName;
			}
		}
		#endregion

		#region 获取 搜索 地区
		private void Search_Place()
		{
			// Selects top-level places with Pid above 1000, which leaves out the 不限 entry; there
			// is no row limit.
			string StrSql			= "Select Pid,cnPlaceName,enPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			DataView dv				= dll.ReaderDataView(StrSql);
			lit_Search_Place.DataSource	= dv;
			lit_Search_Place.DataBind();
			dv.Dispose();
		}
		#endregion
	}
}
