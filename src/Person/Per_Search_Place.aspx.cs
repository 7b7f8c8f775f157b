/*
 * Lists job postings for the WorkPlace query value, twenty per page, with identical pager controls
 * above and below the list. A first load runs Load_WebSite, which can end the response when the
 * site is closed, and then Show_Result, which searches through PersonDB, pages the resulting
 * DataView with a PagedDataSource and binds it to the DataList. JobList_ItemDataBound converts
 * each row's coded columns into display text. Both Go buttons only redirect to a GET URL with
 * WorkPlace and PageNo, so the query string carries all paging state.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Person
{
	/// <summary>
	/// Per_Search_Place 的摘要说明。
	/// </summary>
	public class Per_Search_Place : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by Load_WebSite and public so the markup can show the site name.
		/// </summary>
		public    string          pub_WebName;
		protected System.Web.UI.WebControls.Label    lbl_HeadPage;
		protected System.Web.UI.WebControls.HyperLink      hyl_HeadFirst;
		protected System.Web.UI.WebControls.HyperLink      hyl_HeadPrev;
		protected System.Web.UI.WebControls.HyperLink      hyl_HeadNext;
		protected System.Web.UI.WebControls.HyperLink      hyl_HeadLast;
		protected System.Web.UI.WebControls.TextBox  txt_HeadPageNo;
		protected System.Web.UI.WebControls.Button  btn_HeadGo;
		protected System.Web.UI.WebControls.Label      lbl_FootPage;
		protected System.Web.UI.WebControls.HyperLink      hyl_FootFirst;
		protected System.Web.UI.WebControls.HyperLink      hyl_FootPrev;
		protected System.Web.UI.WebControls.HyperLink      hyl_FootNext;
		protected System.Web.UI.WebControls.HyperLink      hyl_FootLast;
		protected System.Web.UI.WebControls.TextBox  txt_FootPageNo;
		protected System.Web.UI.WebControls.Button  btn_FootGo;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox   chk_All;
		/// <summary>
		/// Receives the current page of results; per-row formatting happens in
		/// JobList_ItemDataBound.
		/// </summary>
		protected System.Web.UI.WebControls.DataList       lit_JobList;

		//自定义方法的类
		Publics         pub     = new Publics();
		Systems         sys     = new Systems();
		/// <summary>
		/// Shared helpers for this request: pub for ReplaceString, IsNumeric and the Company_*
		/// formatters, sys for the parameter, place and degree lookups, and per for the job
		/// searches.
		/// </summary>
		PersonDB        per     = new PersonDB();
//************** 页面加载时显示页面 *****************  

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The Go buttons are the only postback sources, and they redirect, so results are
			// built only on GET requests.
			if(!this.Page.IsPostBack)			// 判断是否第一次加载
			{
				Load_WebSite();                 // 显示网站设置
				Show_Result();					// 显示查询记录
			}
		}
//************************ 显示网站设置 **********************  

		private void Load_WebSite()
		{
			int     Parent_ID     =0;             //网站设置参数ID
			Systems sys         =new Systems();
			// Group 0 is the site-wide settings record; this local Systems hides the field of the
			// same name.
			System.Data.SqlClient.SqlDataReader objRead=sys.System_Parameter_Title(Parent_ID.ToString());
			if(objRead!=null)
			{
				// A closed site gets only its CloseInfo text. The reader must be closed before
				// Response.End, because nothing after that call runs.
				if(objRead["WebState"].ToString()=="False")//站点状态
				{ 
					Response.Write(objRead["CloseInfo"].ToString());
					objRead.Close();
					Response.End();
				}
				// Only an open site reaches this line; the name is copied before the reader
				// closes.
				pub_WebName  =objRead["WebName"].ToString();//站点名称
				objRead.Close();
			}
		}
		#region Web Form Designer generated code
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
//********************** 显示查询记录 ********************

		private void Show_Result()
		{
			//参数说明： sWP（工作地点） sP（条件）
			String          sWP ="";
			// The condition sP is fixed. The WorkPlace value passes through pub.ReplaceString and
			// is reused in the search and in all pager URLs.
			String          sP  ="0";
			if(Request.Params["WorkPlace"]!=null)
				sWP   =pub.ReplaceString(Request.Params["WorkPlace"].ToString());
			
			// ItemArray indexes in JobList_ItemDataBound depend on the column order of this view.
			DataView dvJob = per.Search_Job_Place(sWP, sP);

			PagedDataSource ps =new PagedDataSource();
			ps.DataSource      =dvJob;			
			ps.AllowPaging     =true;
			// Twenty rows per page; PageCount and the first/last-page flags follow from this and
			// dvJob's row count.
			ps.PageSize        =20;
			
			//******** 检测输入的页数 ********  
			
			int iCurrentPage;
			if(Request.Params["PageNo"]!=null)
			{
				String str;
				str    =pub.ReplaceString(Request.Params["PageNo"].ToString());
				if(pub.IsNumeric(str))
				{
					// PageNo is accepted only when present, numeric and within 1..PageCount;
					// anything else shows page 1. With PageCount 0, every number is rejected.
					if(Convert.ToInt32(str)>=1&&Convert.ToInt32(str)<=ps.PageCount)
						iCurrentPage= Convert.ToInt32(str);
					else
						iCurrentPage = 1;
				}
				else
					iCurrentPage = 1;
			}
			else
				iCurrentPage = 1;
			
			// Converts the one-based PageNo to PagedDataSource's zero-based index.
			ps.CurrentPageIndex =iCurrentPage-1;					// 设置当前的页 
			
			//*********** 显示页数信息 ***********  
			
			int iBeginNo     =(ps.PageSize * (iCurrentPage-1) ) + 1;
			// Example: 45 rows on page 3 give iBeginNo 41, and because that page is last, iEndNo
			// is 45 rather than 60. A middle page such as 2 shows 21-40.
			int iEndNo;
			if( ps.IsLastPage == false )
				iEndNo =(iBeginNo -1 ) + ps.PageSize;
			else
				iEndNo =dvJob.Count;
			
			// The same summary of total rows, the range shown and the page count goes to both
			// labels.
			lbl_HeadPage.Text ="显示<font color=#FF3300>"+ dvJob.Count +"</font>条，第<font color=#FF3300>"+iBeginNo+"-"+iEndNo+"</font>条，共<font color=#FF3300>"+ps.PageCount+"</font>页";
			lbl_FootPage.Text ="显示<font color=#FF3300>"+ dvJob.Count +"</font>条，第<font color=#FF3300>"+iBeginNo+"-"+iEndNo+"</font>条，共<font color=#FF3300>"+ps.PageCount+"</font>页";
			
			//*********** 显示转页信息 ***********  		
			
			txt_HeadPageNo.Text  =iCurrentPage.ToString();
			txt_FootPageNo.Text  =iCurrentPage.ToString();

			//如果不是第一页则给上一页链接赋值
			if(ps.IsFirstPage == false)			// 显示首页和上一页
			{
				// The pager URLs repeat the current path and WorkPlace with a new PageNo, the two
				// parameters Show_Result reads back.
				hyl_HeadFirst.NavigateUrl=Request.CurrentExecutionFilePath+"?WorkPlace="+sWP+"&PageNo=1";
				hyl_FootFirst.NavigateUrl=Request.CurrentExecutionFilePath+"?WorkPlace="+sWP+"&PageNo=1";	
				hyl_HeadPrev.NavigateUrl =Request.CurrentExecutionFilePath+"?WorkPlace="+sWP+"&PageNo="+ Convert.ToString(iCurrentPage-1);
				hyl_FootPrev.NavigateUrl =Request.CurrentExecutionFilePath+"?WorkPlace="+sWP+"&PageNo="+ Convert.ToString(iCurrentPage-1);
			}
			else
			{
				// The first page leaves the first and previous links without a target and greys
				// them.
				hyl_HeadFirst.ForeColor =Color.Gray;				
				hyl_FootFirst.ForeColor =Color.Gray;
				hyl_HeadPrev.ForeColor  =Color.Gray;
				hyl_FootPrev.ForeColor  =Color.Gray;
			}
			
			// Apart from the last page, next targets iCurrentPage+1 and last targets PageCount.
			if(ps.IsLastPage == false)			// 显示尾页和下一页
			{  
				hyl_HeadNext.NavigateUrl =Request.CurrentExecutionFilePath+"?WorkPlace="+sWP+"&PageNo="+ Convert.ToString(iCurrentPage+1);
				hyl_FootNext.NavigateUrl =Request.CurrentExecutionFilePath+"?WorkPlace="+sWP+"&PageNo="+ Convert.ToString(iCurrentPage+1);
				hyl_HeadLast.NavigateUrl =Request.CurrentExecutionFilePath+"?WorkPlace="+sWP+"&PageNo="+ps.PageCount;
				hyl_FootLast.NavigateUrl =Request.CurrentExecutionFilePath+"?WorkPlace="+sWP+"&PageNo="+ps.PageCount;			
			}
			else
			{
				hyl_HeadNext.ForeColor  =Color.Gray;
				hyl_FootNext.ForeColor  =Color.Gray;
				hyl_HeadLast.ForeColor  =Color.Gray;
				hyl_FootLast.ForeColor  =Color.Gray;
			}
			
			//******** 显示查询记录的数据表格 ********  
			
			lit_JobList.DataSource   =ps;
			lit_JobList.DataBind();
			// Dispose comes after DataBind, since the DataList reads the view through ps while
			// binding.
			dvJob.Dispose();												//释放系统资源
		}

//************ 显示查询记录的数据表格时，列表的处理 ****************  

		protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)          
		{
			// Only data items have a DataRowView; header, footer and separator items are skipped.
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_WorkPlace         =(Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_MonthPay          =(Label)e.Item.FindControl("lbl_MonthPay");
				Label lbl_CompanyProperty   =(Label)e.Item.FindControl("lbl_CompanyProperty");
				Label lbl_CompanyEmployee   =(Label)e.Item.FindControl("lbl_CompanyEmployee");
				Label lbl_Degree            =(Label)e.Item.FindControl("lbl_Degree");
				Label lbl_Mans              =(Label)e.Item.FindControl("lbl_Mans");
				Label lbl_JobDesc           =(Label)e.Item.FindControl("lbl_JobDesc");
				
				// Positional reads: these indexes must line up with the columns Search_Job_Place
				// returns.
				String sJID   =((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();			//获取该职位信息ID
				String sCID   =((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();			//获取该公司信息ID
				String sCP    =((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();			//获取公司性质
				String sCE    =((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();			//获取公司规模
				String sWP    =((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();			//获取工作地点
				String sMP    =((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();			//获取月工资
				String sYN    =((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();			//获取月工资是否面议
				String sDG    =((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();			//获取学历
				String sJMa   =((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();			//获取人数
				String sJC    =((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();			//获取职位描述
				
				// Only the first '|' entry of the stored work place is shown, and its first two
				// '-' parts are passed to System_Place_Read. For example, "a-b|c-d" gives "a" and
				// "b", so that entry must contain a '-'.
				if(sWP!=DBNull.Value.ToString() && sWP.Length>0)			//显示地区
				{
					String[] sFatherID, sSonID;
					sFatherID=sWP.Split('|');
					sSonID   =sFatherID[0].Split('-');
					lbl_WorkPlace.Text =sys.System_Place_Read(sSonID[0], sSonID[1], "1");
				}
				
				// The negotiable flag "1" wins over any amount; otherwise a non-null amount is
				// formatted by pub.Company_MonthPay.
				if(sYN=="1")																//显示月工资			
				{
					lbl_MonthPay.Text ="面议";										//如果月工资协商
				}
				else if(sMP!=DBNull.Value.ToString())										//否则
					lbl_MonthPay.Text =pub.Company_MonthPay(sMP);					//获取显示方式
				
				// A "0" company type or size counts as unset, so no text is shown.
				if(sCP!=DBNull.Value.ToString() && sCP != "0")							//显示公司性质
					lbl_CompanyProperty.Text =pub.Company_Property(sCP);
				if(sCE!=DBNull.Value.ToString() && sCE != "0")							//显示公司规模
					lbl_CompanyEmployee.Text =pub.Company_Employee(sCE);
				
				// "0" means any degree; other codes are resolved by sys.System_Degree_Read.
				if(sDG=="0" )															//显示学历
					lbl_Degree.Text ="不限";											
				else
					lbl_Degree.Text =sys.System_Degree_Read(sDG, "1");
				
				// "0" people shows as an unspecified number; a null value shows nothing.
				if(sJMa!=DBNull.Value.ToString())										//显示人数
					if(sJMa == "0")
						lbl_Mans.Text ="若干";
					else
						lbl_Mans.Text =sJMa.ToString();
				// 显示职位描述
				if(sJC!=DBNull.Value.ToString() && sJC.Length>0)			
				{
					// Newlines and spaces are removed before measuring, so the 110-character cut
					// applies to the compacted text.
					sJC    = sJC.Replace("\n","");
					sJC    = sJC.Replace(" ","");
					// Longer text is cut to 110 characters and HTML-encoded, then followed by an
					// unencoded link to the job's static page ../Html/JobDetail/{job id}.html.
					if(sJC.Length>110)											
						lbl_JobDesc.Text =HttpUtility.HtmlEncode(sJC.Substring(0,110))+" <a href=../Html/JobDetail/"+sJID+".html target=_blank><u>更详细</u></a>...";
					else
						lbl_JobDesc.Text =HttpUtility.HtmlEncode(sJC);
				}
			}
		}
//********************* 头部的转页按钮动作 ********************  
		
		protected void btn_HeadGo_Click(object sender, System.EventArgs e)
		{
			// Keeps the current WorkPlace and redirects with the header box's page number, leaving
			// validation to Show_Result.
			String sWP         ="";
			if(Request.Params["WorkPlace"]!=null)
				sWP   =pub.ReplaceString(Request.Params["WorkPlace"].ToString());
			String sPageNo;
			sPageNo   =pub.ReplaceString(txt_HeadPageNo.Text.ToString());
			// The resulting GET request goes through Page_Load again and rebuilds the list.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?WorkPlace="+sWP+"&PageNo="+sPageNo.ToString() );
		}
//********************* 尾部的转页按钮动作 ********************  
		
		protected void btn_FootGo_Click(object sender, System.EventArgs e)
		{
			String sWP       =""; 
			if(Request.Params["WorkPlace"]!=null)
				sWP   =pub.ReplaceString(Request.Params["WorkPlace"].ToString());
			String sPageNo;
			sPageNo   =pub.ReplaceString(txt_FootPageNo.Text.ToString());
			// Footer counterpart of btn_HeadGo_Click, reading txt_FootPageNo instead.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?WorkPlace="+sWP+"&PageNo="+sPageNo.ToString() ); 
		}

	}
}
