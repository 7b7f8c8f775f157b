/*
 * Lists the logged-in person's plurality records in lit_JobList, twenty per page, with the page
 * chosen by the PageNo query value. The records come from PluralityDB.Person_Plurality_List, keyed
 * by the Perid and perUsername session values. A first GET redirects away when Subid or the login
 * is missing, then loads the site title and binds the list. Each bound row gets a status mark and
 * an end date built from fixed column positions. Deleting a single row rebinds the list in place,
 * while the bulk delete and refresh buttons act on checked rows and then redirect to the bare
 * path.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Person
{
	public class Per_Plurality_Manage : Page
	{
		DranoVio.Components.Publics bll = new DranoVio.Components.Publics();
		DranoVio.Components.Database db = new DranoVio.Components.Database();
		DranoVio.Components.PluralityDB PluralityDB = new DranoVio.Components.PluralityDB();
		public string pub_WebName;
		public string pub_Subid;
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Prev;
		protected Label lbl_CutPage;

		protected HyperLink hyl_Last;
		protected Button btn_Delete;
		protected Button btn_Refresh;
		protected Button btn_Publish;
		protected Button btn_Open;
		protected Button btn_Close;

		protected DataList lit_JobList;
        

		private void Page_Load(Object sender, System.EventArgs e) 
		{
			// Response.Redirect ends the request, so the ToString below runs only when Subid is
			// set, and it runs on postbacks too.
			if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
			pub_Subid=Session["Subid"].ToString();
			if(!Page.IsPostBack)
			{
				check_login();
				Title_Select_Model();
				List_Model();
				btn_Delete.Attributes.Add("onclick","return confirm('职位删除后将无法恢复，确认删除？')");
			}		  
		}
		private void check_login()
		{
			if(Session["Perid"]==null || Session["perUsername"]==null)Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}
		/// <summary>
		/// When WebState reads "False", CloseInfo becomes the whole response and the request stops,
		/// with the reader closed first; otherwise WebName is kept in pub_WebName. A null reader
		/// leaves pub_WebName unset.
		/// </summary>
		private void Title_Select_Model()
		{
			DranoVio.Components.Systems prj = new DranoVio.Components.Systems();
			System.Data.SqlClient.SqlDataReader registerReader = prj.System_Parameter_Title(pub_Subid);
			if( registerReader!=null)    
			{
				if(registerReader["WebState"].ToString()=="False")
				{
					Response.Write(registerReader["CloseInfo"].ToString());
					registerReader.Close();
					Response.End();
				}
				pub_WebName=registerReader["WebName"].ToString();
				registerReader.Close();		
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

		//主显示模块
		private void List_Model()
		{
			//得到登陆后的信息
			if(Session["Perid"]==null || Session["perUsername"]==null)Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string Pid=Session["Perid"].ToString();
			string Username=Session["perUsername"].ToString();	
			
			//读取信息		
			DataView Dv_Job=PluralityDB.Person_Plurality_List(Pid,Username);

			//生成分页
			PagedDataSource pds = new PagedDataSource();
			pds.DataSource = Dv_Job;
			pds.AllowPaging = true;
			pds.PageSize = 20;
			int CurPage;
			if(Request.Params["PageNo"]!=null)
				if(Request.Params["PageNo"].ToString()!="" && bll.IsNumeric(Request.Params["PageNo"].ToString()))
					CurPage=Convert.ToInt32(Request.Params["PageNo"].ToString()); 
				else	
					CurPage=1; 
			else	
				CurPage=1; 
			// Clamps a page number that is too large: 45 rows give PageCount 3, so PageNo=9 shows
			// page 3. With no rows PageCount is 0, so CurPage stays 1 and the index is 0.
			if (CurPage > pds.PageCount && pds.PageCount > 0) CurPage = pds.PageCount;
			pds.CurrentPageIndex = CurPage-1;

			lbl_Page.Text ="职位："+Dv_Job.Count+" 条，共 "+pds.PageCount+" 页";
			lbl_CutPage.Text ="<<b>"+CurPage+"</b>>";  
			// First/Prev get a URL only when off the first page, and Next/Last only when off the
			// last page. The URLs carry only PageNo, so any other query values are dropped.
			if (!pds.IsFirstPage) 
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurPage-1);
			}
			if (!pds.IsLastPage) 
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pds.PageCount;
			}

			lit_JobList.DataSource=pds;
			lit_JobList.DataBind();
			Dv_Job.Dispose();

		}

		//绑定状态
		protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if((e.Item.ItemType ==ListItemType.Item) || (e.Item.ItemType ==ListItemType.AlternatingItem))
			{
				Label lbl_JobFlag=(Label)e.Item.FindControl("lbl_JobFlag");	
				Label lbl_EndDate=(Label)e.Item.FindControl("lbl_EndDate");
				LinkButton lbn_Delete=(LinkButton)e.Item.FindControl("lbn_Delete");		
				lbn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录！')");				
				string p_Day,p_Date;
				// Columns are read by position, so the list query's column order is a contract:
				// column 4 is a day count, column 6 a flag and column 7 a start date, whatever the
				// local names say.
				string p_Pid=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                p_Day = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				p_Date=((DataRowView) e.Item.DataItem).Row.ItemArray[7].ToString();
				// Only a flag of exactly "1" shows the check mark; anything else, including an
				// empty value, shows a red cross.
				if (p_Day=="1")
					lbl_JobFlag.Text ="√";				
				else
				{
					lbl_JobFlag.Text ="×";
					lbl_JobFlag.ForeColor =Color.Red;
				}
				// A day count of "0" shows the long-term text; otherwise the end date is the start
				// plus that many days, so start D with 30 shows D + 30 days. Non-numeric values
				// make Convert throw.
				if (p_Pid=="0")
					lbl_EndDate.Text="<font color=#777777>(长期有效)</font>";
				else
					lbl_EndDate.Text =Convert.ToDateTime(p_Date).AddDays(Convert.ToInt32(p_Pid)).ToShortDateString();						
			}

		}

		//删除操作
		protected void JobList_ItemCommand(object sender, DataListCommandEventArgs e) 
		{
			if(Session["Perid"]==null || Session["perUsername"]==null)Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());	
			
			string Pid=Session["Perid"].ToString();
			string Username=Session["perUsername"].ToString();			
			// The DataKeys entry at the clicked row's index is that row's key. Only the "Delete"
			// command acts, and the list is then rebound so the same PageNo shows the reduced
			// data.
			int Pluid=Convert.ToInt32(lit_JobList.DataKeys[e.Item.ItemIndex].ToString());
			switch(e.CommandName.ToString())
			{
				case "Delete":	
					PluralityDB.Person_Plurality_Delete(Pid,Username,Pluid);			
					break;
			}
			List_Model();	
		}

		//删除操作
		protected void btn_Delete_Click(object sender, System.EventArgs e) 
		{
			if(Session["Perid"]==null || Session["perUsername"]==null)Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());	
			string Pid=Session["Perid"].ToString();
			string Username=Session["perUsername"].ToString();	
			
			// DataKeys and Items come from the same bind, so index i pairs each checkbox with its
			// row's key; each checked row gets one delete call.
			for (int i=0; i<lit_JobList.Items.Count; i++)
			{	
				int Pluid=Convert.ToInt32(lit_JobList.DataKeys[i]);
				CheckBox chk_Pluid=(CheckBox)lit_JobList.Items[i].FindControl("chk_Pluid");	
				if (chk_Pluid.Checked)		 
					PluralityDB.Person_Plurality_Delete(Pid,Username,Pluid);																												
			}
		
			// Redirecting to the path with no query gives a fresh GET on page 1, so a browser
			// refresh does not repost the deletes.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		//刷新职位
		protected void btn_Refresh_Click(object sender, System.EventArgs e) 
		{
			if(Session["Perid"]==null || Session["perUsername"]==null)Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());		
			string Pid=Session["Perid"].ToString();
			string Username=Session["perUsername"].ToString();	
			
			// Same walk as the bulk delete, but calling Person_Plurality_Refresh for each checked
			// row, followed by the same redirect back to page 1.
			for (int i=0; i<lit_JobList.Items.Count; i++)
			{		
				int Pluid=Convert.ToInt32(lit_JobList.DataKeys[i]);
				CheckBox chk_Pluid=(CheckBox)lit_JobList.Items[i].FindControl("chk_Pluid");	
				if (chk_Pluid.Checked)		 
					PluralityDB.Person_Plurality_Refresh(Pid,Username,Pluid);	
			}
		
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
