/*
 * Lists every row of bst_Campus_Service in Levelid order in a paged grid and deletes the groups an
 * administrator checks. It uses the same paging scheme as the free-account list: a PageNo query
 * value, echoed into txt_PageNo, 15 rows per page. The session and permission check runs only on
 * the first GET and again inside the delete handler. Groups 0 and 1 cannot be deleted, and neither
 * can any group that still has accounts.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Drawing;
	using DranoVio.Components;

	public class Campus_Group : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_SendMail;
		protected System.Web.UI.WebControls.Button btn_Auditing;
		protected System.Web.UI.WebControls.Button btn_Password;
		protected System.Web.UI.WebControls.DataGrid grd_ServiceList;

		Publics DT = new Publics();
		Offices Office = new Offices();
		Systems Sys = new Systems();
		Database SqlRow = new Database();
		CompanyDB Company = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Page.IsPostBack==false)
			{
				// Because the check sits inside the IsPostBack block, postbacks skip it.
				// btn_Delete_Click calls it itself, and btn_GoPage leads to a fresh GET that
				// checks again.
				Security_ManageName();
				
				Campus_ServiceList();
				// The confirm text lists the groups the server refuses to delete: levels 0 and 1,
				// and groups that still have accounts.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的机构组？(不能删除待审核会员、试用会员组以及已有机构会员的组)');");
			}
		}
		
		//根据后台管理员的编号和密码验证后台管理员权限
		private void Security_ManageName()
		{
			//职位管理员信息验证
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string superName = Session["SuperName"].ToString();
				string superCode = Session["SuperCode"].ToString();
				string superSet = Session["SuperSet"].ToString();
				if(Office.Security_Manage_Valid(superName,superCode))
				{if(superSet.IndexOf("0407")<0) Response.Redirect("Error.aspx?Param=9001");}
			else
			{Session.Abandon();Response.Redirect("Login.aspx");}
			}
			else
			{Session.Abandon();Response.Redirect("Login.aspx");}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		
		//院校组列表
		private void Campus_ServiceList()
		{
			// ServiceList_ItemDataBound reads columns by position (0 Levelid, 3 Terms, 4
			// TermUnit), so the select list order must stay as it is.
			string sql="Select Levelid,ServiceName,Setting,Terms,TermUnit,Currencys,StudentNum From [bst_Campus_Service] Order By Levelid Asc";
			DataView myDataView = SqlRow.ReaderDataView(sql);
			PagedDataSource pds = new PagedDataSource();
			pds.DataSource = myDataView;
			pds.AllowPaging = true;
			pds.PageSize = 15;
			int currentPage = 1;
			if (Request.Params["PageNo"]!=null)
			{
				string pageNo = DT.ReplaceString(Request.Params["PageNo"].ToString());
				// A PageNo that is not numeric or is outside 1..PageCount falls back to page 1.
				if(DT.IsNumeric(pageNo) && Convert.ToInt32(pageNo)>=1 && Convert.ToInt32(pageNo)<=pds.PageCount)
					currentPage = Convert.ToInt32(pageNo);
			}
			pds.CurrentPageIndex = currentPage-1;
			lbl_Page.Text = "共<font color=#ff0000>"+myDataView.Count.ToString()+"</font>条 分<font color=#ff0000>"+pds.PageCount+"</font>页 | 当前<font color=#ff0000>"+currentPage+"</font>页";
			// Set before DataBind because row numbering reads this box.
			txt_PageNo.Text = currentPage.ToString();
			if (!pds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(currentPage-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}
			if (!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(currentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pds.PageCount;
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}
			grd_ServiceList.DataSource = pds;
			grd_ServiceList.DataBind();
			myDataView.Dispose();
		}
		
		//DataGrid Bound事件
		protected void ServiceList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex>=0)
			{
				Label lbl_Terms = (Label)e.Item.FindControl("lbl_Terms");
				CheckBox chk_CheckBox = (CheckBox)e.Item.FindControl("chk_Levelid");
				string levelid =((DataRowView)(e.Item.DataItem)).Row.ItemArray[0].ToString();
				string terms = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[3].ToString();
				string termUnit = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[4].ToString();
				int currentPage = 1;
				if(DT.IsNumeric(txt_PageNo.Text.ToString()))
					currentPage =  Convert.ToInt32(txt_PageNo.Text.ToString());
				// Same cross-page numbering as the free-account list; for example, page 3, index 0
				// gives 31.
				e.Item.Cells[0].Text =  Convert.ToString((currentPage-1)*15+e.Item.ItemIndex+1);
				// Shows the term count followed by the unit text that DT.Public_ServiceTerm
				// returns for the stored unit.
				lbl_Terms.Text = terms+DT.Public_ServiceTerm(termUnit);
				// The checkbox is disabled for levels 0 and 1; btn_Delete_Click repeats this test
				// on the server.
				if(levelid=="0" || levelid=="1")
					chk_CheckBox.Enabled=false;
			}
		}
		
		//转到页
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string pageNo = DT.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pageNo.ToString());
		}

		//删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			// Re-authorises here because Page_Load skips the check on postback.
			Security_ManageName();
			for(int i=0;i<grd_ServiceList.Items.Count;i++)
			{
				int idKey = Convert.ToInt32(grd_ServiceList.DataKeys[i].ToString());
				CheckBox chk_Levelid = (CheckBox)grd_ServiceList.Items[i].FindControl("chk_Levelid");
				// Levels 0 and 1 are skipped even if their box is checked.
				if(chk_Levelid.Checked && idKey!=0 && idKey!=1)
				{	
					// A group is deleted only when ReaderFlag finds no account with that
					// UserLevel.
					if(!SqlRow.ReaderFlag("Select Camid From [bst_Campus_Account] Where UserLevel="+idKey.ToString()))
						SqlRow.UpdateData("Delete [bst_Campus_Service] Where Levelid="+idKey.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
