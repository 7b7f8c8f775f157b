/*
 * Shows the logged-in company's job postings 20 to a page, and adds four per-job counts to each
 * row: applications, interviews sent, chats, and interview results. Page_Load needs a Subid in
 * session on every request. On the first request it checks the company login, then loads the site
 * parameters, then binds the list. Private_SystemParameters ends the response with the closing
 * message when the site is switched off, so the list is never bound in that case.
 * JobList_ItemDataBound runs once per bound row and sends four count queries for that row.
 */
namespace DranoVio.c_Company
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using DranoVio.Components;

	/// <summary>
	///		Com_Job_Report 的摘要说明。
	/// </summary>
	public class Com_Job_Report : System.Web.UI.Page
	{
		Publics mypub = new Publics();
		Database mydb = new Database();
		CompanyDB mycomdb = new CompanyDB();
		public string pub_WebName, pub_WebDomain;
		public string pub_Subid;

		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First, hyl_Prev, hyl_Next, hyl_Last;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.DataList lit_JobList;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// This check runs on postbacks too, and before the login check; Response.Redirect ends
			// the request, so the else branch is skipped only by leaving the page.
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
				// Runs before binding so that a closed site stops the request before any list
				// query is made.
				Private_SystemParameters();
				Private_BindData();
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
				// Compares the text form of the value, so only the exact string "False" closes the
				// site; any other value lets the page continue.
				if (myReader["WebState"].ToString()=="False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					// The reader is closed before Response.End because End stops the rest of this
					// method.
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
			DataView MyData = mycomdb.Company_Job_List(myComid,myUsername);
			PagedDataSource ps = new PagedDataSource();
			ps.DataSource = MyData; 
			ps.AllowPaging = true; 
			// This page size must stay equal to the 20 used for row numbering in
			// JobList_ItemDataBound.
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
			// Clamps the requested page, upper bound first: with 45 rows, PageCount is 3, so
			// PageNo=9 becomes 3; with no rows PageCount is 0, giving 0, which the next test
			// raises to 1.
			if (CurPage > ps.PageCount)
				CurPage = ps.PageCount;
			if (CurPage < 1)
				CurPage = 1;
			ps.CurrentPageIndex = CurPage-1;
			
			///设置当前页码和总页数,以及设置控制按钮状态

			lbl_Page.Text="职位：" + MyData.Count.ToString() + " 条，共 " + ps.PageCount.ToString() + " 页";
			lbl_CutPage.Text="<<b>"+  CurPage.ToString() + "</b>>";
			// On the first or last page these links get no NavigateUrl, so they render without a
			// target.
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

			lit_JobList.DataSource=ps;
			lit_JobList.DataBind();
			// DataBind has already raised ItemDataBound for every row, so the view is no longer
			// needed here.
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

		#region event
		/// <summary>
		/// 聊天面试 查询量
		/// </summary>
		protected void JobList_ItemDataBound(object sender,DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row and are skipped.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{
				Label Lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
				Label Lbl_AcceptNum=(Label)e.Item.FindControl("lbl_AcceptNum");
				Label Lbl_Interview=(Label)e.Item.FindControl("lbl_Interview");
				Label Lbl_ChatSign=(Label)e.Item.FindControl("lbl_ChatSign");
				Label Lbl_ResultSign=(Label)e.Item.FindControl("lbl_ResultSign");
				string MyStr;
				// Relies on the column order of the Company_Job_List view: column 1 is used as the
				// company id and column 0 as the job id.
				string MyComid = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string MyJobid= ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				// Continues the numbering across pages; for example, on page 3, item index 4 is
				// shown as (3-1)*20+4+1 = 45.
				int CurPage=1;
				if(Request.Params["PageNo"]!=null && mypub.IsNumeric(Request.Params["PageNo"].ToString())==true)
					CurPage = Convert.ToInt32(Request.Params["PageNo"].ToString());

				///索引
				Lbl_Orderid.Text=Convert.ToString((CurPage-1)*20 + e.Item.ItemIndex + 1);
				///应聘数量
				MyStr="Select Count(*) From [bst_Company_ResumeAccept] Where Comid=" + MyComid
					+ " And Jobid=" + MyJobid.ToString();
				// The count comes from column 0 of the returned reader; if the reader is null, the
				// label keeps its markup text.
				SqlDataReader MyReader=mydb.ReaderRow(MyStr);
				if (MyReader != null)
				{
					Lbl_AcceptNum.Text=MyReader.GetValue(0).ToString();
					// A zero count is greyed out to set it apart.
					if (Lbl_AcceptNum.Text=="0")
						Lbl_AcceptNum.ForeColor=System.Drawing.Color.Gray;
					MyReader.Close();
				}
				///发送面试数量
				MyStr="Select Count(*) From [bst_Company_ResumeInterview] Where Comid=" + MyComid
					+ " And Jobid=" + MyJobid.ToString();
				MyReader=mydb.ReaderRow(MyStr);
				if (MyReader != null)
				{
					Lbl_Interview.Text=MyReader.GetValue(0).ToString();
					if (Lbl_Interview.Text=="0")
						Lbl_Interview.ForeColor=System.Drawing.Color.Gray;
					MyReader.Close();
				}
				///聊天数量
				MyStr="Select Count(*) From [bst_Company_ResumeInterview] Where ChatSign=1 And Comid=" + MyComid
					+ " And Jobid=" + MyJobid.ToString();
				// Counts only the interview rows with ChatSign=1, a subset of the count above.
				MyReader=mydb.ReaderRow(MyStr);
				if (MyReader != null)
				{
					Lbl_ChatSign.Text=MyReader.GetValue(0).ToString();
					if (Lbl_ChatSign.Text=="0")
						Lbl_ChatSign.ForeColor=System.Drawing.Color.Gray;
					MyReader.Close();
				}
				
				///面试结果数量
				MyStr="Select Count(*) From [bst_Company_ResumeInterview] Where ResultSign=1 And Comid=" + MyComid
					+ " And Jobid=" + MyJobid.ToString();
				// Counts only the interview rows with ResultSign=1.
				MyReader=mydb.ReaderRow(MyStr);
				if (MyReader != null)
				{
					Lbl_ResultSign.Text=MyReader.GetValue(0).ToString();
					if (Lbl_ResultSign.Text=="0")
						Lbl_ResultSign.ForeColor=System.Drawing.Color.Gray;
					MyReader.Close();
				}
														
			}
		}

		#endregion




		
	}
}
