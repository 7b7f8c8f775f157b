/*
 * Lists the logged-in company's job templates 20 to a page, and deletes them either one row at a
 * time or in bulk through checkboxes. Page load, the site-parameter check and the paging work the
 * same way as on the job report page. A row's delete command removes that template by its DataKeys
 * entry and then rebinds the current page. The bulk button deletes every checked row, then
 * redirects to the page path with no query string, so the list reloads on page 1.
 */
namespace DranoVio.c_Company
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using DranoVio.Components;

	/// <summary>
	///		Com_Job_Template 的摘要说明。
	/// </summary>
	public class Com_Job_Template : Page
	{
		Publics mypub = new Publics();
		Database mydb = new Database();
		CompanyDB mycomdb = new CompanyDB();
		public string pub_WebName, pub_WebDomain;
		public string pub_Subid;

		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First, hyl_Prev, hyl_Next, hyl_Last;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.DataList lit_TemplateList;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
			}
			if(!Page.IsPostBack)
			{
				//是否企业登录
				SignCheck();
				Private_SystemParameters();
				Private_BindData();
				// Returning false from confirm cancels the postback, so btn_Delete_Click runs only
				// after the user agrees.
				btn_Delete.Attributes.Add("onclick","return confirm('职位删除后将无法恢复，确认删除？')");
			}
		}

		/// <summary>
		/// 会员是否登录
		/// </summary>
		private void SignCheck()
		{
			///会员身份判断
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
		}


		/// <summary>
		/// 系统参数
		/// </summary>
		private void Private_SystemParameters()
		{
			Systems myData = new Systems();
			SqlDataReader myReader = myData.System_Parameter_Title(pub_Subid);
			if (myReader != null)
			{
				if (myReader["WebState"].ToString()=="False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}
				///title data
				pub_WebName = myReader["WebName"].ToString();
				pub_WebDomain = myReader["WebDomain"].ToString();
				myReader.Close();
			}
		}
		private void Private_BindData()
		{
			///会员身份判断
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			string myComid = Session["Comid"].ToString();
			string myUsername = Session["comUsername"].ToString();
			DataView MyData = mycomdb.Company_JobTemplate_List(myComid,myUsername);
			PagedDataSource ps = new PagedDataSource();
			ps.DataSource = MyData; 
			ps.AllowPaging = true; 
			ps.PageSize = 20;
			int CurPage;
			if(Request.Params["PageNo"]!=null)
			{
				if(Request.Params["PageNo"].ToString()!="" && mypub.IsNumeric(Request.Params["PageNo"].ToString())==true)
					CurPage = Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					CurPage = 1;
			}
			else 
				CurPage = 1;
			// Same clamp as the job report: an empty list gives page 1, and a page past the end
			// gives the last page.
			if(CurPage > ps.PageCount)
				CurPage = ps.PageCount;
			if(CurPage < 1)
				CurPage = 1;
			ps.CurrentPageIndex = CurPage-1;
			
			///设置当前页码和总页数,以及设置控制按钮状态

			lbl_Page.Text="职位：" + MyData.Count.ToString() + " 条，共 " + ps.PageCount.ToString() + " 页";
			lbl_CutPage.Text="<<b>"+  CurPage.ToString() + "</b>>";
			if(!ps.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage-1);
			}
			if(!ps.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + ps.PageCount.ToString();
			}

			lit_TemplateList.DataSource=ps;
			lit_TemplateList.DataBind();
			MyData.Dispose();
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
		#region Event

		protected void TemplateList_ItemDataBound(object sender,DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{
				LinkButton Lbn_Delete=(LinkButton)e.Item.FindControl("lbn_Delete");
				// Each row's link button asks for its own confirmation before posting its command.
				Lbn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录！')");	
			}
		}
		/// <summary>
		/// 删除，会员有效性判断
		/// </summary>
		protected void TemplateList_ItemCommand(object sender,DataListCommandEventArgs e)
		{
			///会员身份判断
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			string myComid = Session["Comid"].ToString();
			string myUsername = Session["comUsername"].ToString();
			// Reads the template id by the item's index in DataKeys, so DataKeys must line up with
			// the bound items.
			int MyTmpid=Convert.ToInt32(lit_TemplateList.DataKeys[e.Item.ItemIndex].ToString());
			// Only the "Delete" command changes data; any other command just falls through to the
			// rebind.
			switch(e.CommandName.ToString())
			{
				////删除
				case "Delete":
					mycomdb.Company_JobTemplate_Delete(myComid, myUsername, MyTmpid);
					break;
			}
			// Rebinding reads PageNo from the request again, so the user stays on the same page
			// unless it no longer exists.
			Private_BindData();
		}
		#endregion

		#region Event
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			///会员身份判断
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			string myComid = Session["Comid"].ToString();
			string myUsername = Session["comUsername"].ToString();
			// Walks the items rebuilt on postback, so the checkboxes reflect what the user ticked.
			for(int i=0;i<lit_TemplateList.Items.Count;i++)
			{
				// The key is read for every row, whether or not it is checked.
				int MyID=Convert.ToInt32(lit_TemplateList.DataKeys[i]);

				CheckBox MyChk=(CheckBox)lit_TemplateList.Items[i].FindControl("chk_Tmpid");
				if (MyChk.Checked==true)
					/// 删除选择的记录			
					mycomdb.Company_JobTemplate_Delete(myComid, myUsername, MyID);
			}
			// Leaves out PageNo, so the fresh request shows page 1, and Page_Load binds the list
			// again because it is not a postback.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		#endregion
	}
}
