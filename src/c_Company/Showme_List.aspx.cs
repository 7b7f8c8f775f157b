/*
 * Lists current promoted resumes for the session's sub-site, twenty per page, with the same site
 * title, trade dropdown and friend links as the showcase page. Page_Load sends visitors without a
 * Subid to the index. On the first request it runs the loaders, with Get_WebSystem first so a
 * closed site stops before the rest. Get_PersonShowme takes rows from Person_Showme_New, picks the
 * page from the PageNo query value, builds the counter text and navigation links, and binds that
 * page. The go-to button redirects with PageNo, so every page change is a new GET request.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using FreeTextBoxControls;


namespace DranoVio.c_Company
{
	public class Showme_List : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		/// <summary>
		/// Copied from session on each request and used as the sub-site filter for every query.
		/// </summary>
		public string pub_Subid;

		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		protected System.Web.UI.WebControls.DataList lit_Person_Showme;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;

		Components.Publics     DLL_P  = new DranoVio.Components.Publics();
		Components.Database    DLL_DB = new DranoVio.Components.Database();
		Components.Systems     DLL_S  = new DranoVio.Components.Systems();
		Components.PersonDB    DLL_Per= new DranoVio.Components.PersonDB();

		/// <summary>
		/// Response.Redirect ends the request, so loaders run only with a Subid and only when the
		/// request is not a postback.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null) {
				Response.Redirect("../Index.aspx");
			} else {
				pub_Subid=Session["Subid"].ToString();

				if (!this.Page.IsPostBack) {
					Get_WebSystem();
					Get_Trade();
					Get_Friend();
					Get_PersonShowme();
				}
			}
		}


		private void Get_WebSystem()
		{
			Components.Systems DLL=new Components.Systems();
			SqlDataReader DR=DLL.System_Parameter_Title(pub_Subid);
			if (DR!=null) {
				// A closed site writes CloseInfo and Response.End stops the request before any
				// list loads.
				if (DR["WebState"].ToString()=="False") {
					Response.Write(DR["CloseInfo"].ToString());
					DR.Close();
					Response.End();
				}
				
				pub_WebName=DR["WebName"].ToString();
				pub_WebDomain=DR["WebDomain"].ToString();
				DR.Close();  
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

		private void Get_Friend()
		{
			string SqlStr;
		
			// Four friend links by OrderNum, with names cut to 12 characters.
			SqlStr="Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+pub_Subid+" Order By OrderNum Asc";
			DataView DV=DLL_DB.ReaderDataView(SqlStr);
			lit_Friend.DataSource=DV;
			lit_Friend.DataBind();
			DV.Dispose();
		}


		private void Get_Trade()
		{
			string SqlStr;

			SqlStr="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader DR=DLL_DB.ReaderRows(SqlStr);
			while(DR.Read())
			{
				// Appended after any items declared in markup.
				ddl_Trade.Items.Add(new ListItem(DR["cnName"].ToString(),DR["TID"].ToString())); 
			}
			DR.Close();
		}


		private void Get_PersonShowme()
		{
			string sSubid=pub_Subid;					//分站编号

			// The whole result loads here and PagedDataSource only slices it, so DV.Count is the
			// total shown in the counter.
			DataView DV=DLL_Per.Person_Showme_New(sSubid);
		
			PagedDataSource PDS=new PagedDataSource();
			PDS.DataSource=DV;
			PDS.AllowPaging=true;
			// With 20 per page, 45 rows give a PageCount of 3.
			PDS.PageSize=20;											//每页显示记录数
			
			//页面传值并且检查传递过来的值的合据性
			int CurPageNum=1;
			// A PageNo that is not numeric after ReplaceString, or falls outside 1..PageCount, is
			// ignored and page 1 is shown; PageNo=5 with 3 pages shows page 1.
			if (Request.Params["PageNo"] != null)
			{
				string getPageNum=DLL_P.ReplaceString(Request.Params["PageNo"].ToString());
				if (DLL_P.IsNumeric(getPageNum) && Convert.ToInt32(getPageNum) >= 1 && Convert.ToInt32(getPageNum) <= PDS.PageCount)
					CurPageNum=Convert.ToInt32(getPageNum);
			}
			// CurrentPageIndex is zero-based, hence the minus one.
			PDS.CurrentPageIndex=CurPageNum-1;

			//显示当前是第几页
			lbl_PageNo.Text="共<font color=#ff0000>"+DV.Count.ToString()+"</font>条 分<font color=#ff0000>"+ PDS.PageCount.ToString() +"</font>页 | 当前第<font color=#ff0000>" + CurPageNum.ToString() + "</font>页";
			// Echoes the current page in the go-to box so btn_GoPage resubmits it unless the
			// visitor edits it.
			txt_PageNo.Text=CurPageNum.ToString();

			//前1页和首页处理
			if (!PDS.IsFirstPage)
			{
				// The links carry only PageNo, so paging reloads by GET and Get_PersonShowme runs
				// again through the first-request path.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath + "?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(CurPageNum-1);
			}
			else
			{   
				// On the first page, First and Prev get no URL and are greyed; Next and Last are
				// handled the same way on the last page.
				hyl_First.ForeColor=Color.Gray;   
				hyl_Prev.ForeColor=Color.Gray;
			}
			//后1页和尾页处理
			if (!PDS.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(CurPageNum+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath + "?PageNo=" + PDS.PageCount.ToString();
			}
			else
			{   
				hyl_Next.ForeColor=Color.Gray;   
				hyl_Last.ForeColor=Color.Gray;
			}

			// Binds the paged source, so ItemDataBound fires only for the rows of the current
			// page.
			lit_Person_Showme.DataSource=PDS;
			lit_Person_Showme.DataBind();
			DV.Dispose();
		}


		protected void Person_Showme_ItemDataBound(object sender, DataListItemEventArgs e) 
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Sex          = (Label)e.Item.FindControl("lbl_Sex");				//性别
				Label lbl_Degree  = (Label)e.Item.FindControl("lbl_Degree");			//学历
				Label lbl_CurrentJob  = (Label)e.Item.FindControl("lbl_CurrentJob");        //当前职位
                
				// Columns are read by position, so these values depend on the column order
				// returned by Person_Showme_New.
				string sSex     = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string sDegree  = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				string sJobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				// A null job type or id matches DBNull.Value's string, which skips the job lookup
				// below.
				string sJobid   = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();  

				lbl_Sex.Text          = DLL_P.Person_Sex(sSex);
				lbl_Degree.Text   = DLL_S.System_Degree_Read(sDegree,"1");
				
				//当前职位
				if (sJobType!=System.DBNull.Value.ToString() && sJobid!=System.DBNull.Value.ToString())
					lbl_CurrentJob.Text=DLL_S.System_JobType_Read(sJobType,sJobid,"1");
			}
		}


		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// The typed value is only cleaned by ReplaceString here; the number and range checks
			// happen in Get_PersonShowme on the redirected request, which falls back to page 1.
			string getPageNum=DLL_P.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + getPageNum.ToString());
		}
	}
}
