/*
 * Shows the logged-in company account's Plurality records in pages of 20 and lets the user delete
 * or refresh them. On the first request, Page_Load checks the session and site settings, then
 * Build_Data fetches a DataView from PluralityDB and binds the page named by the PageNo query
 * value to the DataList. JobList_ItemDataBound formats each row's flag and end date.
 * JobList_ItemCommand handles a single-row Delete and rebinds. The batch buttons act on every
 * checked row by matching Items to DataKeys by index, then redirect back to the first page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	public class Com_Plurality_Manage : Page
	{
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// Set by Load_Config from the site parameter row; they remain null if no row is returned.
		/// </summary>
		public string pub_WebName, pub_WebDomain, pub_Subid;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Refresh;
		protected System.Web.UI.WebControls.Button btn_Publish;
		protected System.Web.UI.WebControls.Button btn_Open;
		protected System.Web.UI.WebControls.Button btn_Close;
		protected System.Web.UI.WebControls.DataList lit_JobList;
		private Publics myPublics = new Publics();
		private Database myDatabase = new Database();
		private PluralityDB myPluralityDB = new PluralityDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect(string) ends the response, so nothing below runs without a Subid.
			if (Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if(!this.Page.IsPostBack)
				{
					Check_Login();
					Load_Config();
					Build_Data();
					// The confirmation is attached to the batch delete button; if the user cancels
					// the dialog, btn_Delete_Click is not posted.
					btn_Delete.Attributes.Add("onclick","return confirm('职位删除后将无法恢复，确认删除？')");
				}
			}
		}

		//检测用户帐号是否已经登录
		private void Check_Login()
		{
			if (Session["Comid"] == null||Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}
		
		//读取网站配置信息
		void Load_Config()
		{
			Systems inSys = new Systems();
			SqlDataReader indr = inSys.System_Parameter_Title(pub_Subid);
			if (indr!=null)
			{
				// When WebState reads "False", only CloseInfo is written and Response.End stops
				// the page, so the reader is closed before that call.
				if (indr["WebState"].ToString()=="False")
				{
						Response.Write(indr["CloseInfo"].ToString());
						indr.Close();
						Response.End();
				}

				pub_WebName = indr["WebName"].ToString();
				pub_WebDomain = indr["WebDomain"].ToString();
				indr.Close();
			}
		}

		#region 分页浏览部分
		void Build_Data()
		{
			//检测用户帐号是否已经登录
			if (Session["Comid"] == null||Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string _Curid=Session["Comid"].ToString();
			string _Username=Session["comUsername"].ToString();
			DataView dvInfo;
			PagedDataSource pds = new PagedDataSource();
			int intCurrpage;

			// The list is filtered by the session's Comid and comUsername, so each account sees
			// only its own records.
			dvInfo = myPluralityDB.Company_Plurality_List(_Curid,_Username);
			pds.DataSource=dvInfo;
			//允许分页浏览
			pds.AllowPaging = true;
			//设定每页显示记录
			pds.PageSize = 20;
			// A missing, empty or non-numeric PageNo falls back to page 1.
			if (Request.Params["PageNo"]!=null) 
				if (Request.Params["PageNo"].ToString()!="" && myPublics.IsNumeric(Request.Params["PageNo"].ToString())) 
					intCurrpage=Convert.ToInt32(Request.Params["PageNo"].ToString()); 
				else 
					intCurrpage=1; 
			else 
				intCurrpage=1;
			// The upper limit is applied before the lower one, so a PageCount of 0 still ends at
			// page 1. For example, with 45 rows PageCount is 3: PageNo=7 becomes 3 and PageNo=0
			// becomes 1.
			if (intCurrpage>pds.PageCount)
				intCurrpage=pds.PageCount;
			if (intCurrpage<1)
				intCurrpage=1;
			//设定当前所在页
			pds.CurrentPageIndex = intCurrpage-1;
			lbl_Page.Text="职位："+dvInfo.Count.ToString()+" 条，共 "+pds.PageCount.ToString()+" 页";
			lbl_CutPage.Text="<<b>"+intCurrpage.ToString()+"</b>>";
		
			// The First and Prev links only get a URL when there is an earlier page. On page 2 of
			// 3, Prev points to PageNo=1 and Next points to PageNo=3.
			if(!pds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intCurrpage-1);
			}
			if(!pds.IsLastPage) 
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intCurrpage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pds.PageCount;
			}
		
			lit_JobList.DataSource=pds;
			lit_JobList.DataBind();
			// DataBind has already enumerated the page, so the view can be disposed afterwards.
			dvInfo.Dispose();
		}
		#endregion

		protected void JobList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_JobFlag = (Label)e.Item.FindControl("lbl_JobFlag");
				Label lbl_EndDate = (Label)e.Item.FindControl("lbl_EndDate");
				LinkButton lbn_Delete = (LinkButton)e.Item.FindControl("lbn_Delete");
				// Each row's delete link asks for confirmation before it posts its Delete command.
				lbn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录！')");
				string _Validity;
				string _CreateDate;
				// Columns are read by position, so these indexes depend on the column order of the
				// list query: 4 is the validity in days, 7 is the creation date and 6 is the flag.
				_Validity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				_CreateDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				lbl_JobFlag.Text = myPublics.Company_JobFlag(((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString());
				// A validity of "0" means the record never expires. Otherwise, the end date is the
				// creation date plus that many days; for example, a validity of 30 shows the date
				// 30 days after creation.
				if (_Validity=="0")
					lbl_EndDate.Text="<font color=#777777>(长期有效)</font>";
				else
					lbl_EndDate.Text=Convert.ToDateTime(_CreateDate).AddDays(Convert.ToInt32(_Validity)).ToShortDateString();
			}
		}

		protected void JobList_ItemCommand(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			//检测用户帐号是否已经登录
			if (Session["Comid"] == null||Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			string _Curid=Session["Comid"].ToString();
			string _Username=Session["comUsername"].ToString();
			// The key stored at the clicked item's index identifies the record to act on.
			int _Pluid = Convert.ToInt32(lit_JobList.DataKeys[e.Item.ItemIndex].ToString());

			// Only "Delete" changes data; any other command just leads to the rebind below.
			switch(e.CommandName.ToString())
			{
				case "Delete":
					myPluralityDB.Company_Plurality_Delete(_Curid,_Username,_Pluid);
					break;
			}
			// Rebinding removes the deleted row from the list. The page number is again taken from
			// the request's PageNo value.
			Build_Data();
		}

		/// <summary>
		/// 批量删除
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			//检测用户帐号是否已经登录
			if (Session["Comid"] == null||Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			string _Curid=Session["Comid"].ToString();
			string _Username=Session["comUsername"].ToString();
			// Items and DataKeys share indexes, so the key at i belongs to the checkbox found in
			// item i. Each checked row is deleted with a separate call.
			for(int i=0;i<lit_JobList.Items.Count;i++)
			{
				int _Pluid=Convert.ToInt32(lit_JobList.DataKeys[i]);
				CheckBox chk_Pluid=(CheckBox)lit_JobList.Items[i].FindControl("chk_Pluid");
				if(chk_Pluid.Checked)
				{
					myPluralityDB.Company_Plurality_Delete(_Curid,_Username,_Pluid);
				}
			}
			// CurrentExecutionFilePath has no query string, so the user returns to page 1 with a
			// fresh list.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		
		/// <summary>
		/// 批量刷新
		/// </summary>
		protected void btn_Refresh_Click(object sender, System.EventArgs e)
		{
			//检测用户帐号是否已经登录
			if (Session["Comid"] == null||Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			string _Curid=Session["Comid"].ToString();
			string _Username=Session["comUsername"].ToString();
			for(int i=0;i<lit_JobList.Items.Count;i++)
			{
				int _Pluid=Convert.ToInt32(lit_JobList.DataKeys[i]);
				CheckBox chk_Pluid=(CheckBox)lit_JobList.Items[i].FindControl("chk_Pluid");
				if(chk_Pluid.Checked)
				{
					// Each checked row is refreshed with a separate call, using the same account
					// filter as the delete.
					myPluralityDB.Company_Plurality_Refresh(_Curid,_Username,_Pluid);
				}
			}
			// Redirecting reloads the list from the database and drops the PageNo value, so the
			// user lands on page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
