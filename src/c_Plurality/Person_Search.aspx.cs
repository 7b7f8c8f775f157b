/*
 * Lists search results for the session's site, filtered by job type, work place, publish date and
 * keyword taken from the request, twenty rows per page in a DataList. On the first GET, Page_Load
 * checks the session and site state, fills the two filter drop-downs, then runs Fun_GetJob, which
 * queries, pages and binds the results. Fun_GetJob also builds the First/Prev/Next/Last links so
 * that every page URL carries the same filters. Job_ItemDataBound turns the stored place and
 * property values of each row into display text. The page-jump button does not rebind; it
 * redirects to the same page with the typed page number, so the next GET does the binding.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
namespace DranoVio.c_Plurality
{
	public class Person_Search : System.Web.UI.Page
	{
		protected DataList lit_Job;
		protected DropDownList ddl_JobType;
		protected DropDownList ddl_PublishDate;
		protected DropDownList ddl_WorkPlace;
		protected TextBox txt_Key;
		protected Label lbl_PageNo;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		/// <summary>
		/// Component instances shared by the methods below; Job_ItemDataBound uses Bst_Systems for
		/// every bound row, while Fun_SystemParameterTitle creates its own local instance instead.
		/// </summary>
		DranoVio.Components.Publics Bst_Publics=new DranoVio.Components.Publics();
		DranoVio.Components.Systems Bst_Systems=new DranoVio.Components.Systems();
		DranoVio.Components.Database Bst_Database=new DranoVio.Components.Database();
		DranoVio.Components.PluralityDB Bst_Plurality=new DranoVio.Components.PluralityDB();
		/// <summary>
		/// These are set only by Fun_SystemParameterTitle on the first GET; on postbacks they stay
		/// null.
		/// </summary>
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect(string) ends the response, so the Subid read below runs only when
			// the session holds a site id.
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			pub_Subid=Session["Subid"].ToString();
			// All lookups and binding happen only on a plain GET; btn_GoPage_Click answers its
			// postback with a redirect, which brings the browser back here as a GET.
			if (!Page.IsPostBack)
			{
				Fun_SystemParameterTitle();
				Fun_SystemPluralityType();
				Fun_SystemPlace();
				Fun_GetJob();
			}
		}
		void Fun_SystemParameterTitle()
		{
			DranoVio.Components.Systems Bst_Systems=new DranoVio.Components.Systems();
			// The fields are read without calling Read, so the returned reader must already be on
			// its row; a null reader leaves the pub_ fields unset.
			SqlDataReader Bst_Data=Bst_Systems.System_Parameter_Title(pub_Subid);
			if(Bst_Data!=null)
			{
				// When the site is switched off, only its closing message is written, and
				// Response.End stops the page before any list is filled.
				if(Bst_Data["WebState"].ToString()=="False")
				{
					Response.Write(Bst_Data["CloseInfo"].ToString());
					Bst_Data.Close();
					Response.End();
				}
				pub_WebName=Bst_Data["WebName"].ToString();
				pub_WebDomain=Bst_Data["WebDomain"].ToString();
				Bst_Data.Close();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		private void Fun_SystemPluralityType()
		{
			// Items are appended after any items the markup declares, with Mid as the value and
			// cnName as the text, in Orderid order.
			string sqlStr="Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
			SqlDataReader Bst_Data=Bst_Database.ReaderRows(sqlStr);
			while(Bst_Data.Read())
			{
				this.ddl_JobType.Items.Add(new ListItem(Bst_Data["cnName"].ToString(),Bst_Data["Mid"].ToString()));
			}
			Bst_Data.Close();
		}
		private void Fun_SystemPlace()
		{
			// Only rows with Parentid 0 and Pid above 1000 are offered as work places.
			string sqlStr="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader Bst_Data=Bst_Database.ReaderRows(sqlStr);
			while(Bst_Data.Read())
			{
				this.ddl_WorkPlace.Items.Add(new ListItem(Bst_Data["cnPlaceName"].ToString(),Bst_Data["Pid"].ToString()));
			}
			Bst_Data.Close();
		}
		private void Fun_GetJob()
		{
			// The session's site id is passed as the last search argument, so results are limited
			// to that site.
			string Pid=pub_Subid;
			// A "0" or empty value is the default for a filter that is absent or non-numeric, and
			// it is also what the paging links carry onward.
			string JobType="0";
			string WorkPlace="0";
			string PublishDate="0";
			string Key="";
			// A filter value is used only if IsNumeric accepts it; otherwise the default stays.
			if(Request.Params["JobType"]!=null)
			{
				if(Bst_Publics.IsNumeric(Request.Params["JobType"].ToString()))
				{
					JobType=Bst_Publics.ReplaceString(Request.Params["JobType"].ToString());
				}
			}
			if(Request.Params["WorkPlace"]!=null)
			{
				if(Bst_Publics.IsNumeric(Request.Params["WorkPlace"].ToString()))
				{
					WorkPlace=Bst_Publics.ReplaceString(Request.Params["WorkPlace"].ToString());
				}
			}
			if(Request.Params["PublishDate"]!=null)
			{
				if(Bst_Publics.IsNumeric(Request.Params["PublishDate"].ToString()))
				{
					PublishDate=Bst_Publics.ReplaceString(Request.Params["PublishDate"].ToString());
				}
			}
			if(Request.Params["Key"]!=null)
			{
				// The keyword is free text and gets no numeric check, only ReplaceString.
				Key=Bst_Publics.ReplaceString(Request.Params["Key"].ToString());
			}
			DataView Bst_Data=Bst_Plurality.Plurality_Company_Search(JobType,WorkPlace,PublishDate,Key,Pid);
			PagedDataSource Bst_Pager=new PagedDataSource();
			Bst_Pager.DataSource=Bst_Data;
			Bst_Pager.AllowPaging=true;
			// With 45 matching rows and a page size of 20, PageCount is 3 and the last page holds
			// 5 rows.
			Bst_Pager.PageSize=20;
			int intCurrentPageNumber=1;
			// A PageNo outside 1..PageCount, or one that is not numeric, falls back to page 1; for
			// example, with 3 pages PageNo=5 shows page 1 and PageNo=2 shows page 2.
			if(Request.Params["PageNo"]!=null)
			{
				string CurrentPageNumber=Bst_Publics.ReplaceString(Request.Params["PageNo"].ToString());
				if(Bst_Publics.IsNumeric(CurrentPageNumber))
				{
					if(Convert.ToInt32(CurrentPageNumber)>=1 && Convert.ToInt32(CurrentPageNumber)<=Bst_Pager.PageCount)
					{
						intCurrentPageNumber=Convert.ToInt32(CurrentPageNumber);
					}
				}
			}
			// CurrentPageIndex is zero-based, so page 2 becomes index 1.
			Bst_Pager.CurrentPageIndex=intCurrentPageNumber-1;
			// The label shows the total row count, the page count and the current page number.
			lbl_PageNo.Text="共<font color=#ff0000>"+Bst_Data.Count.ToString()+"</font>条 分<font color=#ff0000>"+Bst_Pager.PageCount.ToString()+"</font>页 | 当前第<font color=#ff0000>"+intCurrentPageNumber.ToString()+"</font>页";
			txt_PageNo.Text=intCurrentPageNumber.ToString();
			// On the first page the First and Prev links get no NavigateUrl and are only greyed
			// out; Next and Last follow the same rule on the last page.
			if(!Bst_Pager.IsFirstPage)
			{
				// Only Key is URL-encoded because it is free text; the other filters are numeric
				// or defaults.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath+"?JobType="+JobType+"&WorkPlace="+WorkPlace+"&PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+"1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath+"?JobType="+JobType+"&WorkPlace="+WorkPlace+"&PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+Convert.ToString(intCurrentPageNumber-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if(!Bst_Pager.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath+"?JobType="+JobType+"&WorkPlace="+WorkPlace+"&PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+Convert.ToString(intCurrentPageNumber+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath+"?JobType="+JobType+"&WorkPlace="+WorkPlace+"&PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+Bst_Pager.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			lit_Job.DataSource=Bst_Pager;
			lit_Job.DataBind();
			// The view is disposed only after DataBind has enumerated it into the list items.
			Bst_Data.Dispose();
		}
		protected void Job_ItemDataBound(Object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items have no data row, so only item and alternating
			// item rows are handled.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_JobProperty=(Label)e.Item.FindControl("lbl_JobProperty");
				// The columns are taken by position (6th and 7th) from the search result, so a
				// change in the result's column order changes what these labels show.
				string WorkPlace=((DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString();
				string JobProperty=((DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();
				// The stored place is expected as two parts joined by '-', and both trimmed parts
				// go to System_Place_Read; an empty value leaves the label as the markup sets it.
				if(WorkPlace.Length>0)
				{
					string[] WorkPlaceArray=WorkPlace.Split('-');
					lbl_WorkPlace.Text=Bst_Systems.System_Place_Read(WorkPlaceArray[0].Trim(),WorkPlaceArray[1].Trim(),"1");
				}
				lbl_JobProperty.Text=Bst_Publics.Plurality_JobProperty(JobProperty);
			}
		}
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string CurrentPageNumber;
			string JobType="0";
			string WorkPlace="0";
			string PublishDate="0";
			string Key="";
			// The filters come back from Request.Params, so they are the ones carried in the
			// current URL by the paging links.
			if(Request.Params["JobType"]!=null)
			{
				if(Bst_Publics.IsNumeric(Request.Params["JobType"].ToString()))
				{
					JobType=Bst_Publics.ReplaceString(Request.Params["JobType"].ToString());
				}
			}
			if(Request.Params["WorkPlace"]!=null)
			{
				if(Bst_Publics.IsNumeric(Request.Params["WorkPlace"].ToString()))
				{
					WorkPlace=Bst_Publics.ReplaceString(Request.Params["WorkPlace"].ToString());
				}
			}
			if(Request.Params["PublishDate"]!=null)
			{
				if(Bst_Publics.IsNumeric(Request.Params["PublishDate"].ToString()))
				{
					PublishDate=Bst_Publics.ReplaceString(Request.Params["PublishDate"].ToString());
				}
			}
			if(Request.Params["Key"]!=null)
			{
				Key=Bst_Publics.ReplaceString(Request.Params["Key"].ToString());
			}
			// The typed page number is not range-checked here; Fun_GetJob checks it on the
			// redirected request and falls back to page 1.
			CurrentPageNumber=Bst_Publics.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?JobType="+JobType+"&WorkPlace="+WorkPlace+"&PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+CurrentPageNumber.ToString());
		}
	}
}
