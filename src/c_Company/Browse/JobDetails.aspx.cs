/*
 * Shows one company's profile and its open jobs to a visitor whose session already holds a Subid.
 * Page_Load sends anyone without that session value to the site index. On a first request it runs
 * Title_Load, which can end the response when the site is closed, and then Object_Load.
 * Object_Load reads the company row for the Comid query value and, only when that row exists,
 * fills the profile labels and binds a paged job list and a short list of job names; otherwise it
 * redirects to an error page. Comid and PageNo travel in the query string between pages.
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
	public class JobDetails : System.Web.UI.Page
	{
		/* 声明默认变量 */
		public string pub_WebName;
		/// <summary>
		/// Set together with pub_WebName by Title_Load; both stay null when no parameter row comes
		/// back.
		/// </summary>
		public string pub_WebDomain;
		/// <summary>
		/// Holds the Comid query value only when it passed the numeric check; otherwise it stays
		/// null, even though the company lookup then falls back to id 0.
		/// </summary>
		public string pub_Comid;
		public string pub_CompanyName;
		/// <summary>
		/// Copied from the session on every request before any loading runs, and passed to
		/// Title_Load's parameter lookup.
		/// </summary>
		public string pub_Subid;

		/* 声明网页类构件 */
		Publics dsl = new Publics();
		Database dll = new Database();
		/// <summary>
		/// Used for trade and place lookups; Title_Load declares its own local instance under the
		/// same name.
		/// </summary>
		Systems sys = new Systems();
		CompanyDB cd = new CompanyDB();
		
		protected System.Web.UI.WebControls.DataList lit_JobName;
		protected System.Web.UI.WebControls.DataList lit_JobList;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		/// <summary>
		/// The three profile labels are filled only when the matching column holds a code other
		/// than "0", so an unset value leaves its line out.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_Trade;
		protected System.Web.UI.WebControls.Label lbl_Property;
		protected System.Web.UI.WebControls.Label lbl_Employee;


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
				// Redirect ends the response by default, so none of the loading below runs without
				// a Subid in session.
				Response.Redirect("../../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// Data is bound only on the first request, not on postbacks.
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
			// A null reader means no parameter row; the site name fields then stay null and the
			// page goes on loading.
			if (dr != null)
			{
				// When WebState reads False, the closing message is written in place of the page
				// and Response.End stops the request, so Object_Load is never reached. The reader
				// is closed before End because End does not return.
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
			/* 接收参数初始化 */
			string Subid="0";
			string sqlCompany;
			string Tmp_Logincomid="";

			// Subid keeps its default of "0" unless Comid is present, non-empty and numeric, so a
			// missing or bad Comid still runs the query below, against company 0.
			if ((Request.Params["Comid"]!=null) && (Request.Params["Comid"].ToString()!="") && (dsl.IsNumeric(Request.Params["Comid"].ToString())))
			{
				Subid = dsl.ReplaceString(Request.Params["Comid"].ToString());
				pub_Comid = dsl.ReplaceString(Request.Params["Comid"].ToString());
			}

			if (Session["Comid"]!=null)
			{
				Tmp_Logincomid = Session["Comid"].ToString();
			}

			/***判断是否为公司库用户***/
			sqlCompany = "Select Comid,Username,CompanyName,Trade,Employee,Property From [bst_Company_Account] Where Comid=" + Subid.ToString();
			SqlDataReader drCompany = dll.ReaderRow(sqlCompany);
			// A null reader is treated as no such company and leads to the error redirect in the
			// else branch.
			if (drCompany != null)
			{
				pub_CompanyName = drCompany["CompanyName"].ToString();
				string tmp_Trade = drCompany["Trade"].ToString();
				string tmp_Employee = drCompany["Employee"].ToString();
				string tmp_Property = drCompany["Property"].ToString();
				// Each code is turned into text by a lookup helper, prefixed with a fixed caption
				// and closed with a line break.
				if (tmp_Employee!=System.DBNull.Value.ToString() && tmp_Employee!="0") lbl_Employee.Text = "公司规模：" + dsl.Company_Employee(tmp_Employee) + "<br>";
				if (tmp_Property!=System.DBNull.Value.ToString() && tmp_Property!="0") lbl_Property.Text = "公司性质：" + dsl.Company_Property(tmp_Property) + "<br>";
				if (tmp_Trade!=System.DBNull.Value.ToString() && tmp_Trade!="0") lbl_Trade.Text = "公司行业：" + sys.System_Trade_Read(tmp_Trade,"1") + "<br>";
				// The reader is closed before the two list loaders issue their own queries.
				drCompany.Close();
								
				/* 读取列表 */
				Browse_JobList_Load();
				
				/* 读取职位名称列表 */
				Browse_JobName_Load();
				
			}
			else
			{
				Response.Redirect("../../c_Public/Error.aspx?Param=2001&Prevurl=../../Person/Index.aspx");
				Response.End();
			}
		}
		
		
		/***********************************************************
		*职位列表
		***********************************************************/
		private void Browse_JobList_Load()
		{
			string Subid = "0";
			// Comid is re-read with the same check as Object_Load instead of a shared value, so
			// the checks must be kept in step.
			if ((Request.Params["Comid"]!=null) && (Request.Params["Comid"].ToString()!="") && (dsl.IsNumeric(Request.Params["Comid"].ToString())))
			{
				Subid = dsl.ReplaceString(Request.Params["Comid"].ToString());
			}
			
			DataView dvJob = cd.Company_Browse_JobList(Subid);
			
			//分页
			PagedDataSource ps = new PagedDataSource();
			ps.DataSource = dvJob;
			ps.AllowPaging = true;
			// Twenty rows per page; JobList_ItemDataBound numbers rows with the same 20, so both
			// must change together.
			ps.PageSize = 20;
			//获取页码
			int iPageNo;
			// PageNo falls back to 1 when it is missing, empty or not numeric.
			if (Request.Params["PageNo"]!=null)
			{
				if ((Request.Params["PageNo"].ToString()!="") && (dsl.IsNumeric(Request.Params["PageNo"].ToString())))
				{
					iPageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());
				}
				else
				{
					iPageNo = 1;
				}
			}
			else
			{
				iPageNo = 1;
			}
			// The upper clamp runs first and the lower one second, so a PageCount of 0 would still
			// end on page 1. Example: 45 jobs give 3 pages, and PageNo=7 becomes 3, which is index
			// 2.
			if (iPageNo > ps.PageCount)
				iPageNo = ps.PageCount;
			if (iPageNo < 1)
				iPageNo = 1;
			ps.CurrentPageIndex = iPageNo - 1;
			//显示分页
			lbl_Page.Text = "职位：" + dvJob.Count + " 条，共 " + ps.PageCount + " 页";
			lbl_CutPage.Text = "<<b>" + iPageNo + "</b>>";
			// First and Prev get a target only away from page 1, and Next and Last only before the
			// last page; each URL is rebuilt from the current path, Comid and a page number.
			if (ps.IsFirstPage == false)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + Subid.ToString() + "&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + Subid.ToString() + "&PageNo=" + Convert.ToString(iPageNo - 1);
			}
			if (ps.IsLastPage == false)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + Subid.ToString() + "&PageNo=" + Convert.ToString(iPageNo + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + Subid.ToString() + "&PageNo=" + ps.PageCount;
			}
			
			lit_JobList.DataSource = ps;
			lit_JobList.DataBind();
			
			dvJob.Dispose();
		}
		
		/**********************************************************
		*列表绑定事件
		**********************************************************/
		protected void JobList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only data rows are formatted, because header, footer and separator items have no
			// DataItem to read.
			if((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem)) 
			{
				Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_EndDate = (Label)e.Item.FindControl("lbl_EndDate");
				Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
		
				//取得数据
				string tmp_Place = (((DataRowView)e.Item.DataItem).Row.ItemArray[6]).ToString();
				string tmp_CreateDate =(((DataRowView)e.Item.DataItem).Row.ItemArray[8]).ToString();
				string tmp_ValidityDays =(((DataRowView)e.Item.DataItem).Row.ItemArray[5]).ToString();
				string tmp_JobMans =(((DataRowView)e.Item.DataItem).Row.ItemArray[4]).ToString();
				
				int pub_PageNo;
				//获取页码
				if (Request.Params["PageNo"]!=null)
				{
					if ((Request.Params["PageNo"].ToString()!="") && (dsl.IsNumeric(Request.Params["PageNo"].ToString())))
					{
						pub_PageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());
					}
					else
					{
						pub_PageNo = 1;
					}
				}
				else
				{
					pub_PageNo = 1;
				}
				lbl_Orderid.Text = Convert.ToString((pub_PageNo - 1) * 20 + e.Item.ItemIndex + 1);
			
				//工作地点解码
				if (tmp_Place != System.DBNull.Value.ToString() && tmp_Place != "")
				{
					// Place is a '|'-separated list of 'a-b' pairs, and the loop stops before the
					// last piece, which is empty when the list ends with '|'. For "1-2|3-4|" the
					// pairs 1-2 and 3-4 are looked up, giving ";X;Y", and Substring(1) drops the
					// leading ';'.
					string[] tmpPlace=tmp_Place.Split('|');
					for (int i=0;i<tmpPlace.Length-1;i++)
					{
						string[] tmpPlaceName=tmpPlace[i].Split('-');
						lbl_WorkPlace.Text = lbl_WorkPlace.Text + ";" + sys.System_Place_Read(tmpPlaceName[0],tmpPlaceName[1],"1");
					}
					if (lbl_WorkPlace.Text.ToString() != "") lbl_WorkPlace.Text = lbl_WorkPlace.Text.ToString().Substring(1);
				}
				
				//截止日期
				lbl_EndDate.Text = Convert.ToDateTime(tmp_CreateDate).AddDays(Convert.ToInt32(tmp_ValidityDays)).ToShortDateString();
				
				//招聘人数解码
				if (tmp_JobMans == "0") lbl_Mans.Text = "若干";
				else lbl_Mans.Text = tmp_JobMans;
			}
		}
		
		/**********************************************************
		//职位名称列表
		**********************************************************/
		private void Browse_JobName_Load()
		{
			string Subid = "0";
			if ((Request.Params["Comid"]!=null) && (Request.Params["Comid"].ToString()!="") && (dsl.IsNumeric(Request.Params["Comid"].ToString())))
			{
				Subid = dsl.ReplaceString(Request.Params["Comid"].ToString());
			}
			
			//设置SQL语句
			string sqlJobName = "";
			// Lists at most ten jobs with JobFlag=1 whose age in days is within ValidityDays, most
			// recently updated first.
			sqlJobName = "Select Top 10 Jobid,Comid,JobName,CreateDate From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,Getdate())<=ValidityDays ";
			sqlJobName = sqlJobName + " And Comid=" + Subid + " Order By UpdateDate Desc";
			DataView dvJobName = dll.ReaderDataView(sqlJobName);
			lit_JobName.DataSource = dvJobName;
			lit_JobName.DataBind();
			dvJobName.Dispose();
		}
		
	}
}
