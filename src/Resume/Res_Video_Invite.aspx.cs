/*
 * Lists the logged-in person's video interview invitations twenty per page, and supports reading
 * one, batch-browsing the related jobs and batch-deleting. First load checks the login and site
 * state, then binds a PagedDataSource over ResumeDB's list at the page given by the PageNo
 * parameter. It also attaches client scripts to the Browse and Delete buttons. Each row shows a
 * read or unread icon from VisitSign and a popup link to the detail page. Both button handlers
 * walk the DataList rows, treat each row's DataKey as Mid, and act only on checked rows belonging
 * to the session's Perid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Resume
{
	/// <summary>
	/// Res_Video_Invite 的摘要说明。
	/// </summary>
	public class Res_Video_Invite : System.Web.UI.Page
	{
		//
		public string pub_WebName = "";					//网站名称
		//
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected Label lbl_CutPage;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected Button btn_Browse;
		protected Button btn_Apply;
		protected Button btn_Delete;
		protected HtmlInputCheckBox chk_All;
		protected DataList lit_Interview;
		//
		Publics				Common	= new Publics();
		ResumeDB			Res		= new ResumeDB();
		Database			DB		= new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!Page.IsPostBack){
				LoginCheck();
				Master_Init();
				VideoInterview_List();
				// Browse submits the form into a new window, so the redirect in btn_Browse_Click
				// opens there. Delete asks for confirmation, and declining cancels the postback.
				btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
			}
		}

		//检查该用户是否登录
		private void LoginCheck(){
			if (Session["Perid"] == null || Session["perUsername"] == null)	Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}

		//初始化
		private void Master_Init(){
			int		ID=0;

			Systems	SP = new Systems();
			System.Data.SqlClient.SqlDataReader	rSP = SP.System_Parameter_Title(ID.ToString());
			if (rSP != null){
				//判断网站是否关闭
				if (rSP["WebState"].ToString() == "False"){
					Response.Write(rSP["CloseInfo"].ToString());rSP.Close();Response.End();
				}
				this.pub_WebName = rSP["WebName"].ToString();
				rSP.Close();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e){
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
		private void InitializeComponent(){    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//视频面试邀请列表
		private void VideoInterview_List(){
			//检查用户是否已经登录
			if (Session["Perid"] == null || Session["perUsername"] == null)	Response.Redirect("../Person/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string		Perid = Session["Perid"].ToString();
			string		Username = Session["perUsername"].ToString();
			string		RequestPage = "1";
			int			pageNo;

			System.Data.DataView		dList = Res.Person_VideoInterview_List(Perid,Username);

			PagedDataSource	myPage = new PagedDataSource();
			myPage.DataSource = dList;
			myPage.AllowPaging = true;
			myPage.PageSize = 20;
			
			//指定页码
			if (Request.Params["PageNo"] != null){
				// An empty or non-numeric PageNo falls back to 1. IsNumeric is checked before
				// Convert.ToInt32 is called.
				if (Request.Params["PageNo"].ToString()!="" && Common.IsNumeric(Request.Params["PageNo"].ToString())){
					pageNo  = Convert.ToInt32(Request.Params["PageNo"].ToString());
				}else{
					pageNo = 1;
				}
			}else{
				pageNo = 1;
			}
			
			//设置当前页码
			if (pageNo > myPage.PageCount && myPage.PageCount > 0) pageNo = myPage.PageCount;
			// CurrentPageIndex is zero-based, hence the subtraction.
			myPage.CurrentPageIndex = pageNo - 1;
			//记录与页数
			lbl_Page.Text = "记录 " + dList.Count.ToString() + " 条，共 " + myPage.PageCount.ToString() + " 页";
			//显示超链接（当前页码）
			lbl_CutPage.Text = "<<b>" + pageNo.ToString() + "</b>>";
			//当不是第一页
			if (!myPage.IsFirstPage){
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(pageNo - 1);
			}
			//当不是最后一页
			if (!myPage.IsLastPage){
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(pageNo + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + myPage.PageCount.ToString();
			}
			
			//设置DataList数据显示
			lit_Interview.DataSource = myPage;
			lit_Interview.DataBind();
			dList.Dispose();
		}

		//绑定数据
		protected void Interview_ItemDataBound(object sender, DataListItemEventArgs e){
			//判断列表内容是否为空
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem){
				Label	lblVisitSign = (Label)e.Item.FindControl("lbl_VisitSign");
				Label	lblRead		 = (Label)e.Item.FindControl("lbl_Read");
				string	Mid			 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				// Column 0 is Mid and column 7 is VisitSign. VisitSign becomes "1" once
				// Res_Video_ReadInvite has shown the record, which switches the icon to the read
				// one.
				string	VisitSign	 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				if (VisitSign == "1")	lblVisitSign.Text = "<img src=../Images/Public/Icon4_Read.gif width=14 height=12 align=absMiddle>";
				else					lblVisitSign.Text = "<img src=../Images/Public/Icon4_UnRead2.gif width=14 height=12 align=absMiddle>";

				// The popup passes Mid to Res_Video_ReadInvite.aspx, which shows the invitation
				// and marks it read.
				lblRead.Text = "<a href=javascript: onClick=javascript:window.open('Res_Video_ReadInvite.aspx?Mid="+Mid.ToString()+"','rslt','width=580,height=580,resizable=no,scrollbars=yes'); class=uline>阅读</a>";
			}
		}

		//批量浏览
		protected void btn_Browse_Click(object sender, System.EventArgs e){
			string		Jobid = "";

			//检查用户是否已经登录
			if (Session["Perid"] == null || Session["perUsername"] == null)	Response.Redirect("../Person/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string	Perid = Session["Perid"].ToString();

			//声明变量
			System.Data.SqlClient.SqlDataReader rSql;

			for (int i=0;i<lit_Interview.Items.Count;i++){
				//搜索存在的远程ID
				int		iMid	= Convert.ToInt32(lit_Interview.DataKeys[i]);
				CheckBox	chkbtn	= (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid");
				if (chkbtn.Checked){
					// Perid in the query limits the lookup to this person's invitations. A Mid
					// that does not match returns null and is skipped.
					rSql = DB.ReaderRow("Select Jobid From [bst_Person_VideoInterview] Where Perid="+Perid+" And Mid="+iMid.ToString());
					if (rSql!=null){
						Jobid += ","+rSql["Jobid"].ToString();
						rSql.Close();
					}
				}
			}

			// Removes the leading comma. With nothing checked, Param is passed empty.
			if (Jobid.Length > 0) Jobid = Jobid.Substring(1);

			//声明
			Response.Redirect("../Company/Browse/JobMultiList.aspx?Param="+Jobid);
		}

		//批量删除
		protected void btn_Delete_Click(object sender, System.EventArgs e){
			//检查用户是否已经登录
			if (Session["Perid"] == null || Session["perUsername"] == null)	Response.Redirect("../Person/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string	Perid = Session["Perid"].ToString();

			//声明变量
			for (int i=0;i<lit_Interview.Items.Count;i++){
				//搜索存在的远程ID
				int			iMid	= Convert.ToInt32(lit_Interview.DataKeys[i]);
				CheckBox	chkbtn	= (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid");
				// Each checked row is deleted with its own statement, limited to the session's
				// Perid.
				if (chkbtn.Checked)	DB.UpdateData("Delete [bst_Person_VideoInterview] Where Perid="+Perid+" And Mid="+iMid.ToString());
			}

			//声明
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
