/*
 * Lists a signed-in company's job templates 20 per page and lets it delete them one at a time or
 * in bulk. The first request runs the same login check, site-settings and paged bind as the report
 * page, then adds a browser confirm prompt to the bulk delete button; TemplateList_ItemDataBound
 * adds one to each row's delete link. TemplateList_ItemCommand deletes the clicked row by its
 * DataKeys id and rebinds, while btn_Delete_Click deletes every checked row and then redirects to
 * the bare page path. Both delete handlers check the session keys Comid and comUsername before
 * using them.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Discuz.Entity;
using Discuz.Forum;
using Discuz.Common;
using Discuz.Config;

using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Com_Job_Template 的摘要说明。
	/// </summary>
	public class Com_Job_Template : System.Web.UI.Page
	{
        public string pub_WebName ;  //站点名称
        public string pub_WebDomain ;  //站点域名
        Publics cls_Pub = new Publics();
		Database cls_DB = new Database();
		CompanyDB cls_com = new CompanyDB();
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.DataList lit_TemplateList;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
				Page_Chk();
				PageSetting();
				Com_Job_Show();

				// Added only on first load; WebControl attributes are kept in view state, so the
				// prompt persists across postbacks.
				btn_Delete.Attributes.Add("onclick","return confirm('职位删除后将无法恢复，确认删除？')");
			}
		}
		//检测用户是否登录*************
		private void Page_Chk()
		{
			// Response.Redirect ends the request, so nothing after this runs without both session
			// keys.
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}
		//设定网站参数
		private void PageSetting()
		{
			int pub_Class=0;
			Systems sysSetting = new Systems();
			System.Data.SqlClient.SqlDataReader dr_Pub = sysSetting.System_Parameter_Title(pub_Class.ToString());
			if(dr_Pub != null)
			{		
				// A closed site writes CloseInfo and stops here; the reader is closed first
				// because Response.End does not return.
				if(dr_Pub["WebState"].ToString()=="False")
				{
					Response.Write(dr_Pub["CloseInfo"].ToString());
					dr_Pub.Close();
					Response.End();
				}	
				pub_WebName = dr_Pub["WebName"].ToString();
				pub_WebDomain = dr_Pub["WebDomain"].ToString();
				dr_Pub.Close();
			}
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
		//职位列表********************
		private void Com_Job_Show()
		{
			// Needed again because ItemCommand calls this method on postback, where Page_Chk is
			// not run.
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string Comusername = Session["comUsername"].ToString();
			// Paging below works as on the report page: missing or bad PageNo means page 1, then
			// the value is clamped to 1..PageCount.
			DataView lit_JobList_dv = cls_com.Company_JobTemplate_List(Comid,Comusername);
			PagedDataSource objPds =new PagedDataSource();
			objPds.DataSource = lit_JobList_dv;
			objPds.AllowPaging = true; 
			objPds.PageSize = 20 ;
			int CurrentPage;
			if(Request.Params["PageNo"] !=null)
			{
				if(Request.Params["PageNo"].ToString()!="")
				{
					if(cls_Pub.IsNumeric(Request.Params["PageNo"].ToString()))
						CurrentPage = Convert.ToInt32(Request.Params["PageNo"].ToString());
					else
						CurrentPage = 1;
				}
				else
					CurrentPage = 1;
			}
			else
				CurrentPage = 1;
			// E.g. 30 templates give PageCount 2, so PageNo=5 becomes 2; a PageCount of 0 ends as
			// page 1.
			if(CurrentPage > objPds.PageCount)
				CurrentPage = objPds.PageCount;
			if(CurrentPage < 1)
				CurrentPage = 1;
			objPds.CurrentPageIndex = CurrentPage-1;  //当前页,从0开始

			lbl_Page.Text = "职位："+lit_JobList_dv.Count.ToString()+" 条，共 "+objPds.PageCount+" 页";
			lbl_CutPage.Text = "<<b>"+CurrentPage+"</b>>";
			if(!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage-1);	
			}
			if(!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds.PageCount;
			}

			// DataBind fires TemplateList_ItemDataBound for each row before the view is disposed.
			lit_TemplateList.DataSource = objPds;
			lit_TemplateList.DataBind();
			lit_JobList_dv.Dispose();
		}
		//删除确认**********************
		protected void TemplateList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only data rows have a lbn_Delete link to wire up.
			if(e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item)
			{
				LinkButton lbn_Delete = (LinkButton)e.Item.FindControl("lbn_Delete");
				lbn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录！')");
			}
		}
		//处理操作*******************
		protected void TemplateList_ItemCommand(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string Comusername = Session["comUsername"].ToString();
			// DataKeys holds one key per bound row in item order, so ItemIndex picks the clicked
			// row's template id.
			int Tmpid = Convert.ToInt32(lit_TemplateList.DataKeys[e.Item.ItemIndex].ToString());
			// Only "Delete" changes data; any other command just falls through to the rebind.
			switch(e.CommandName.ToString())
			{
				case "Delete":
					cls_com.Company_JobTemplate_Delete(Comid,Comusername,Tmpid);
					break;
			}
			// Rebinds so the list reflects the deletion in this same response.
			Com_Job_Show();
		}
		//删除职位***************
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string Comusername = Session["comUsername"].ToString();
			// Walks the rows of the current page only; Items[x] and DataKeys[x] refer to the same
			// row.
			for(int x=0;x<lit_TemplateList.Items.Count;x++)
			{
				int Tmpid = Convert.ToInt32(lit_TemplateList.DataKeys[x]);
				CheckBox chk = (CheckBox)lit_TemplateList.Items[x].FindControl("chk_Tmpid");
				if(chk.Checked == true)					
					cls_com.Company_JobTemplate_Delete(Comid,Comusername,Tmpid);
			}			
			// Redirecting to the path without a query string reloads page 1 as a fresh GET, which
			// also rebinds through Page_Load.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
