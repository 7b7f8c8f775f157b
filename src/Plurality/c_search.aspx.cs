/*
 * Lists search results from Plurality_Company_Search, filtered by job type, work place, publish
 * date and keyword taken from the request, twenty rows per page. On the first request Page_Load
 * checks the site state, fills the job type and place lists from the database and binds the
 * results. Filter and page state live only in the query string. The go-to-page button redirects
 * back to this page with the same filters and the typed page number, and the next load validates
 * that number. Job_ItemDataBound turns the stored place and property IDs of each row into display
 * text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DranoVio.Plurality
{
	/// <summary>
	/// 针对人才的公司搜索功能实现 创建于2007年07月16日
	/// </summary>
	public class Person_Search: Page
	{
		/// <summary>
		/// 该文件的状态信息
		/// </summary>
		public string pub_WebName, pub_WebDomain;
		
		/// <summary>
		/// Component instances shared by the handlers of one request; ASP.NET makes a new page
		/// object for each request, so these are made anew each time.
		/// </summary>
		DranoVio.Components.Publics bll=new DranoVio.Components.Publics();
		DranoVio.Components.Systems bllSystem=new DranoVio.Components.Systems();
		DranoVio.Components.Database bllDB=new Components.Database();
		DranoVio.Components.PluralityDB bllPlurality=new Components.PluralityDB();
				
		protected System.Web.UI.WebControls.DataList lit_Job;
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.TextBox txt_Key;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_GoPage;
						
		/// <summary>
		/// Nothing runs on a postback, so the lists and results come from view state until a
		/// handler redirects to a fresh request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e) 
		{
			//在此处放置代码，以初始化页面
			if(Page.IsPostBack==false)
			{
				//验证站点状态	
				DranoVioInit();

				//所属行业
				GetJobType();

				//工作地区
				GetWorkPlace();

				//人才数据绑定
				PersonSearchLoad();
			}
		}

		#region 验证站点状态以及绑定站点设置数据
		
		/// <summary>
		/// 读取站点状态信息以及提供其它页面调用的状态信息 创建于2007年08月28日
		/// </summary>
		private void DranoVioInit()
		{
			// Reads the settings for board 0. A null reader leaves pub_WebName and pub_WebDomain
			// null. When WebState is the text False, the closing message is written and
			// Response.End stops the request, so the rest of Page_Load does not run.
			int boardid=0;
			DranoVio.Components.Systems bllSystem=new DranoVio.Components.Systems();
			
			//绑定站点设置数据
			SqlDataReader myReader=bllSystem.System_Parameter_Title(boardid.ToString());
			if(myReader!=null)
			{
				//验证站点状态	
				if(myReader["WebState"].ToString()=="False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}

				this.pub_WebName=myReader["WebName"].ToString();
				this.pub_WebDomain=myReader["WebDomain"].ToString();				
				myReader.Close();
			}
		}		
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load to Load before base.OnInit runs, and this is the
		/// only place the shown code attaches it.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	
		#region 取得所属行业的信息

		/// <summary>
		/// 取得所属行业的信息 创建于2007年10月26日
		/// </summary>
		private void GetJobType()
		{
			// Each row appends an item that shows cnName and uses Mid as its value, in Orderid
			// order, after any items already in the list.
			string strSql="Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
			SqlDataReader myReader=bllDB.ReaderRows(strSql);
			while (myReader.Read()) 
			{
				ddl_JobType.Items.Add(new ListItem(myReader["cnName"].ToString(), myReader["Mid"].ToString()));
			}
			myReader.Close();
		}
		
		#endregion
	
		#region 取得工作地区的信息

		/// <summary>
		/// 取得工作地区的信息 创建于2007年07月29日
		/// </summary>
		private void GetWorkPlace()
		{
			// Only top-level places (Parentid 0) with Pid above 1000 are listed, in Orderid order.
			string strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader myReader=bllDB.ReaderRows(strSql);
			while (myReader.Read()) 
			{
				ddl_WorkPlace.Items.Add(new ListItem(myReader["cnPlaceName"].ToString(), myReader["Pid"].ToString()));
			}
			myReader.Close();
		}			
		#endregion

		#region 人才数据绑定方法
				
		/// <summary>
		/// 人才数据绑定方法 创建于2007年07月16日
		/// </summary>
		private void PersonSearchLoad()
		{
			// uid stays 0. Every filter defaults to 0, and the keyword defaults to empty when the
			// request leaves it out.
			string uid="0";
			string strJobType="0";
			string strWorkPlace="0";	
			string strPublishDate="0";
			string strKey="";						
			
			// A numeric filter is taken only when IsNumeric passes; any other value keeps the 0
			// default. The keyword has no such check and is only passed through ReplaceString.
			if(Request.Params["JobType"]!=null && bll.IsNumeric(Request.Params["JobType"].ToString())==true)
				strJobType=bll.ReplaceString(Request.Params["JobType"].ToString());

			if(Request.Params["WorkPlace"]!=null && bll.IsNumeric(Request.Params["WorkPlace"].ToString())==true)
				strWorkPlace=bll.ReplaceString(Request.Params["WorkPlace"].ToString());

			if(Request.Params["PublishDate"]!=null && bll.IsNumeric(Request.Params["PublishDate"].ToString())==true)
				strPublishDate=bll.ReplaceString(Request.Params["PublishDate"].ToString());

			if(Request.Params["Key"]!=null)
				strKey=bll.ReplaceString(Request.Params["Key"].ToString());
			
			DataView myView=bllPlurality.Plurality_Company_Search(strJobType, strWorkPlace, strPublishDate, strKey, uid);
			
			//分页属性
			PagedDataSource myPage = new PagedDataSource();
			// PageCount is known only after DataSource and PageSize are set, so these must come
			// before the PageNo check below.
			myPage.DataSource=myView;
			myPage.AllowPaging=true;
			myPage.PageSize=20;
			
			//定义作用页
			int currentPageNo=1;
			
			//新页码
			String postValue=""; 
	
			//判断Request下的参数
			if(Request.Params["PageNo"] != null)
			{
				postValue=bll.ReplaceString(Request.Params["PageNo"].ToString());        
				
				// For example, 45 rows give PageCount 3 (20, 20 and 5 rows). PageNo=2 selects rows
				// 21 to 40, while PageNo=5, 0 or abc falls back to page 1.
				if(bll.IsNumeric(postValue)==true && Convert.ToInt32(postValue)>=1 && Convert.ToInt32(postValue)<=myPage.PageCount)
				{
					currentPageNo=Convert.ToInt32(postValue);
				}
			}

			//设置作用页
			myPage.CurrentPageIndex=currentPageNo-1;

			//分页信息
			lbl_PageNo.Text="共<font color=#ff0000>"+myView.Count +"</font>条 分<font color=#ff0000>"+myPage.PageCount+"</font>页 | 当前第<font color=#ff0000>"+currentPageNo+"</font>页";

			//补充跳转页框数据
			txt_PageNo.Text=currentPageNo.ToString();
			
			//首页与尾页设置
			if(myPage.IsFirstPage!=true)
			{
				//首页设置
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath +"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo=1";
				//前一页设置
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath +"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo="+Convert.ToString(currentPageNo-1);
			}
			else
			{
				// On the first page, First and Prev get no NavigateUrl and are greyed out. Each
				// link rebuilds the full query string so the filters survive paging, and only the
				// keyword is URL-encoded because the other values passed IsNumeric.
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}

			// The same rule applies at the end: unless this is the last page, Next points to
			// currentPageNo+1 and Last points to PageCount.
			if(myPage.IsLastPage!=true)
			{
				//下一页设置
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath +"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo="+Convert.ToString(currentPageNo+1);
				//尾页设置
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath +"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo="+myPage.PageCount;
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}

			//绑定
			lit_Job.DataSource=myPage;
			lit_Job.DataBind();
			myView.Dispose();
		}
		#endregion

		/// <summary>
		/// 公司项绑定 创建于2007年09月12日
		/// </summary>
		protected void Job_ItemDataBound(Object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only Item and
			// AlternatingItem are filled.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_JobProperty=(Label)e.Item.FindControl("lbl_JobProperty");

				// Columns are read by position, with index 5 as the place ID and index 6 as the
				// property ID, so the search result must keep this column order.
				string strPlaceID=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString(); 
				string strPropertyID=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString(); 

				//工作地区
				if(strPlaceID.Length>0)
				{
					string[] sArray;
					// The place ID is expected as two parts joined by '-'. For example, '3-45'
					// passes '3' and '45' to System_Place_Read. An empty value leaves the label
					// untouched.
					sArray=strPlaceID.Split('-');
					lbl_WorkPlace.Text=bllSystem.System_Place_Read(sArray[0].Trim(), sArray[1].Trim(), "1");
				}
												
				//公司性质
				lbl_JobProperty.Text=bll.Plurality_JobProperty(strPropertyID);
			}
		}

		/// <summary>
		/// 搜索功能 创建于2007年08月02日
		/// </summary>
		protected void btn_GoPage_Click(Object sender, EventArgs e)
		{   
			// The filters are read again from the request so the redirect keeps the current
			// search. Only the page number comes from txt_PageNo, and it is not checked here:
			// PersonSearchLoad on the redirected request turns any invalid value into page 1.
			string PageNo;

			string strJobType="0";
			string strWorkPlace="0";			
			string strPublishDate="0";
			string strKey="";			
								
			if(Request.Params["JobType"]!=null && bll.IsNumeric(Request.Params["JobType"].ToString())==true)
				strJobType=bll.ReplaceString(Request.Params["JobType"].ToString());

			if(Request.Params["WorkPlace"]!=null && bll.IsNumeric(Request.Params["WorkPlace"].ToString())==true)
				strWorkPlace=bll.ReplaceString(Request.Params["WorkPlace"].ToString());

			if(Request.Params["PublishDate"]!=null && bll.IsNumeric(Request.Params["PublishDate"].ToString())==true)
				strPublishDate=bll.ReplaceString(Request.Params["PublishDate"].ToString());

			if(Request.Params["Key"]!=null)
				strKey=bll.ReplaceString(Request.Params["Key"].ToString());
			
			PageNo=bll.ReplaceString(txt_PageNo.Text.ToString());
			
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?JobType="+strJobType+"&WorkPlace="+strWorkPlace+"&PublishDate="+strPublishDate+"&Key="+Server.UrlEncode(strKey)+"&PageNo="+PageNo.ToString());						
		}
	}
}
