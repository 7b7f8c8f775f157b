/*
 * Lists the job postings of the session's sub-site, joined with their company name, and lets an
 * operator mark checked rows as approved, unapproved, best or hot, or delete them. On the first
 * request Page_Load checks the login, Page_Data_Binding pages the query 15 rows at a time, and
 * JobList_ItemDataBound formats each row. Each action button walks the grid rows restored on
 * postback, updates the checked ones, then redirects back with the same Comid and PageNo so the
 * list is queried and bound again with the change. Comid and PageNo travel in the query string,
 * while Subid comes from the session.
 */
using System;
using System.Data 			    ;
using System.Drawing 			;
using System.Drawing.Drawing2D 	;
using System.Web 				;
using System.Web.Security 		;
using System.Web.UI 			;
using System.Web.UI.WebControls ;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls ;

using DranoVio.Components		;
using Discuz.Common		         	;
using FreeTextBoxControls;
using Discuz.Forum;
using Discuz.Config;
using Discuz.Entity;
using System.Data.SqlClient;
namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Job_User 的摘要说明。
	/// </summary>
	public class Job_User : System.Web.UI.Page
	{
		/// <summary>
		/// Sub-site id copied from the session in Page_Load and concatenated into the list query's
		/// a.Subid filter.
		/// </summary>
		public string pub_Subid;
		/// <summary>
		/// Helper objects created per request: bsp supplies numeric checks, ReplaceString and the
		/// display text for stored codes, bso the login check and job deletion, bsd the list query
		/// and flag updates.
		/// </summary>
		Publics bsp=new Publics();
		Offices bso=new Offices();
		Systems bss=new Systems();
		Database bsd=new Database();
		CompanyDB bcc=new CompanyDB();

		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.DataGrid grd_JobList;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.Button btn_Best;
		protected System.Web.UI.WebControls.Button btn_Hot;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用于生成页面的用户代码
			if(Session["Subid"]==null) {Response.Redirect("Login.aspx");}
			// Reached only when Subid is set, because Response.Redirect ends the response before
			// this line otherwise.
			pub_Subid=Session["Subid"].ToString();
			// Runs on every request, postbacks included, so the button handlers run only after the
			// SuperName and Subid pair has been checked.
			System_Subweb_Valid();	//检测是否登录
			// Binding happens only on the first GET; on postback the grid rows and their
			// checkboxes come back from view state, and those restored rows are what the button
			// handlers loop over.
			if(!this.Page.IsPostBack == true)
			{
				Page_Data_Binding();
				//防止误操作...
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中职位的审核资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		#region 检测是否登录
		private void System_Subweb_Valid()
		{
			// Both session keys are required; bso.System_Subweb_Valid then decides whether that
			// user may work with that sub-site, and any failure sends the browser to Login.aspx.
			if(Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string Username=Session["SuperName"].ToString();
				string Subid   =Session["Subid"].ToString();
				if(!bso.System_Subweb_Valid(Username,Subid)){ Response.Redirect("Login.aspx");}
			}
			else {Response.Redirect("Login.aspx");}
		}
		#endregion

		#region Web Form 设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 Web 窗体设计器所必需的。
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

		#region 数据绑定
		private void Page_Data_Binding()
		{
			string strSQL;
			string Subid	=pub_Subid;
			// Stays "0" when Comid is missing or not numeric, and that value goes straight into
			// the j.Comid filter below.
			string Comid	="0";	//读取公司所有职位
			if(Request.Params["Comid"]!=null && bsp.IsNumeric(Request.Params["Comid"].ToString()))
				{Comid	=bsp.ReplaceString(Request.Params["Comid"].ToString());}
			// Column order matters: JobList_ItemDataBound reads JobProperty through HotFlag by
			// position 5 to 9, so adding or reordering selected columns shifts those reads. Newest
			// postings come first.
			strSQL="Select j.Jobid,j.Comid,j.Username,a.CompanyName,j.JobName,j.JobProperty,j.JobFlag,j.BestFlag,j.TopFlag,j.HotFlag,j.CreateDate From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid "+
					" Where j.Comid="+Comid+" And a.Subid="+Subid+
					" Order By CreateDate Desc";
			DataView myDataView=bsd.ReaderDataView(strSQL);//读取数据集
			PagedDataSource objPds=new PagedDataSource();
			objPds.DataSource=myDataView; 
			objPds.AllowPaging=true;
			// The same 15 appears in JobList_ItemDataBound's row-number formula, so both must
			// change together.
			objPds.PageSize   =15;//每页显示个数

			////定义起始页码////////////////
			int PageNo=1;
			if(Request.Params["PageNo"]!=null)
			{
				string Strpage=bsp.ReplaceString(Request.Params["PageNo"].ToString());
				if(bsp.IsNumeric(Strpage))
				{
					// Non-numeric or out-of-range values leave PageNo at 1. Example: 40 rows give
					// PageCount 3, so PageNo=3 is kept but PageNo=5 shows page 1.
					if(Convert.ToInt32(Strpage)>=1 && Convert.ToInt32(Strpage) <= objPds.PageCount)
					{PageNo=Convert.ToInt32(Strpage);}
				}
			}
			// PagedDataSource page indexes are zero-based, hence the minus one.
			objPds.CurrentPageIndex=PageNo-1;

			///显示当前页信息/////////////
			lbl_Page.Text="共<font color=#ff0000>"+myDataView.Count.ToString()+
				"</font>条 分<font color=#ff0000>"+objPds.PageCount.ToString()+
				"</font>页 | 当前<font color=#ff0000>"+PageNo.ToString()+"</font>页";
			// Must be set before DataBind below, because JobList_ItemDataBound reads this box to
			// number rows; the posted value also carries the page number into the button handlers'
			// redirects.
			txt_PageNo.Text=PageNo.ToString();
			///分页控制////////////////
			if(!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Comid="+Comid+"&PageNo=1";
				hyl_Prev.NavigateUrl =Request.CurrentExecutionFilePath.ToString()+"?Comid="+Comid+"&PageNo="+Convert.ToString(PageNo-1);
			}else {hyl_First.ForeColor=System.Drawing.Color.Gray;hyl_Prev.ForeColor =System.Drawing.Color.Gray;}

			if(!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Comid="+Comid+"&PageNo="+Convert.ToString(PageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Comid="+Comid+"&PageNo="+objPds.PageCount.ToString();
			}else {hyl_Next.ForeColor =System.Drawing.Color.Gray;hyl_Last.ForeColor  =System.Drawing.Color.Gray;}

			///绑定数据记录集////////////
			grd_JobList.DataSource=objPds;
			grd_JobList.DataBind();
			
			// Disposed only after DataBind has read the rows.
			myDataView.Dispose();
		}

		protected void JobList_ItemDataBound(object sender,System.Web.UI.WebControls.DataGridItemEventArgs  e)
		{
			#region JobList_DataItemEven
			// Header and footer items have ItemIndex -1 and no data row, so only data rows are
			// formatted.
			if(e.Item.ItemIndex >= 0)
			{
				string JobProperty	=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string JobFlag		=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string BestFlag		=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string TopFlag		=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string HotFlag		=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();

				int PageNo=1;if(bsp.IsNumeric(txt_PageNo.Text.ToString())){PageNo=Convert.ToInt32(txt_PageNo.Text.ToString());}
				// Running row number across pages: on page 3, ItemIndex 4 gives (3-1)*15+4+1 = 35.
				e.Item.Cells[0].Text=Convert.ToString((PageNo-1)*15+e.Item.ItemIndex+1);
				// Cells 3 and 4 get display text that bsp builds from the stored property and
				// approval codes; these cell indexes must follow the grid's column order.
				e.Item.Cells[3].Text=bsp.Public_JobProperty(JobProperty);
				e.Item.Cells[4].Text=bsp.Company_JobFlag(JobFlag);
				
				// A flag equal to "1" shows a tick; any other value, including the empty string a
				// NULL column gives, shows a grey dash.
				if(BestFlag=="1"){e.Item.Cells[5].Text="√";}else
					{e.Item.Cells[5].Text="-";e.Item.Cells[5].ForeColor=System.Drawing.Color.Gray;}
				if(TopFlag=="1") {e.Item.Cells[6].Text="√";}else
					{e.Item.Cells[6].Text="-";e.Item.Cells[6].ForeColor=System.Drawing.Color.Gray;}
				if(HotFlag=="1") {e.Item.Cells[7].Text="√";}else
					{e.Item.Cells[7].Text="-";e.Item.Cells[7].ForeColor=System.Drawing.Color.Gray;}
			}
			#endregion
		}
		#endregion

		#region 页面事件
		/// <summary>
		/// 页面跳转
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string Comid="0";	//读取公司所有职位
			if(Request.Params["Comid"]!=null && bsp.IsNumeric(Request.Params["Comid"].ToString()))
			{Comid	=bsp.ReplaceString(Request.Params["Comid"].ToString());}

			// Not checked for being numeric here; after the redirect Page_Data_Binding falls back
			// to page 1 for a non-numeric or out-of-range value.
			string Pageid	=bsp.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Comid="+Comid+"&PageNo="+Pageid.ToString());
		}

		/// <summary>
		/// 认证职位
		/// </summary>
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			string Comid="0";			//读取公司所有职位
			if(Request.Params["Comid"]!=null && bsp.IsNumeric(Request.Params["Comid"].ToString()))
			{Comid	=bsp.ReplaceString(Request.Params["Comid"].ToString());}
			// Walks only the rows of the current page; DataKeys[i] is the key of Items[i], and
			// each checked row gets its own UPDATE setting JobFlag=1.
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				int Jobid=Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chd_Jobid=(CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if(chd_Jobid.Checked)
				{bsd.UpdateData("Update [bst_Company_Job] Set JobFlag=1 Where Jobid="+Jobid.ToString());}
			}
			// Redirecting instead of binding again makes the page query afresh and show the new
			// flags on the same page.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Comid="+Comid+"&PageNo="+txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// 取消认证职位
		/// </summary>
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			string Comid="0";			//读取公司所有职位
			if(Request.Params["Comid"]!=null && bsp.IsNumeric(Request.Params["Comid"].ToString()))
			{Comid	=bsp.ReplaceString(Request.Params["Comid"].ToString());}
			// Same loop as btn_Flag_Click but sets JobFlag to 0; the client asks for confirmation
			// before the postback.
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				int Jobid=Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chd_Jobid=(CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if(chd_Jobid.Checked)
				{bsd.UpdateData("Update [bst_Company_Job] Set JobFlag=0 Where Jobid="+Jobid.ToString());}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Comid="+Comid+"&PageNo="+txt_PageNo.Text.ToString());
		}
		
		/// <summary>
		/// 置顶职位
		/// </summary>
		protected void btn_Best_Click(object sender, System.EventArgs e)
		{
			string Comid="0";			//读取公司所有职位
			if(Request.Params["Comid"]!=null && bsp.IsNumeric(Request.Params["Comid"].ToString()))
			{Comid	=bsp.ReplaceString(Request.Params["Comid"].ToString());}
			// Sets BestFlag=1 on each checked row of the current page.
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				int Jobid=Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chd_Jobid=(CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if(chd_Jobid.Checked)
				{bsd.UpdateData("Update [bst_Company_Job] Set BestFlag=1 Where Jobid="+Jobid.ToString());}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Comid="+Comid+"&PageNo="+txt_PageNo.Text.ToString());

		}
		
		/// <summary>
		/// 推荐职位
		/// </summary>
		protected void btn_Hot_Click(object sender, System.EventArgs e)
		{
			string Comid="0";			//读取公司所有职位
			if(Request.Params["Comid"]!=null && bsp.IsNumeric(Request.Params["Comid"].ToString()))
			{Comid	=bsp.ReplaceString(Request.Params["Comid"].ToString());}
			// Sets HotFlag=1 on each checked row of the current page.
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				int Jobid=Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chd_Jobid=(CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if(chd_Jobid.Checked)
				{bsd.UpdateData("Update [bst_Company_Job] Set HotFlag=1 Where Jobid="+Jobid.ToString());}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Comid="+Comid+"&PageNo="+txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// 删除选中行操作
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string Comid="0";			//读取公司所有职位
			if(Request.Params["Comid"]!=null && bsp.IsNumeric(Request.Params["Comid"].ToString()))
			{Comid	=bsp.ReplaceString(Request.Params["Comid"].ToString());}
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				int Jobid=Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chd_Jobid=(CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				// One bso.Offices_Job_Delete call per checked row with the key as text; if a call
				// throws, rows already deleted stay deleted and the redirect below is not reached.
				if(chd_Jobid.Checked)
				{bso.Offices_Job_Delete(Jobid.ToString());}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Comid="+Comid+"&PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

	}
}
