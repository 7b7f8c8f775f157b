/*
 * Lists the records returned by myOff.Offices_Person_Advance for the session's Subid, 15 per page,
 * and lets the user set Flag to 1 or 0 on the rows ticked in the grid, or delete them. Page_Load
 * checks the session and binds only on the first request. PersonList_Bind picks the page from the
 * PageNo query value and stores it in txt_PageNo. ItemDataBound reads txt_PageNo for row numbers,
 * and each button handler reads it to redirect back to the same page. Every change ends with a
 * redirect, so the list is rebuilt by a fresh GET.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Person_Advance : System.Web.UI.Page
	{
		//引用***公共类***
		Publics myPub = new Publics();
		Offices myOff = new Offices();
		Systems mySystem = new Systems();
		Database	myData	= new Database();

		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.DataGrid grd_PersonList;
		public string pub_Subid;

		/// <summary>
		/// Without a Subid the request is redirected to Login.aspx and ends there, so the ToString
		/// below always has a value.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["Subid"]==null)
				Response.Redirect("Login.aspx");

			pub_Subid = Session["Subid"].ToString();
			SubwebIsValid();
			if(!Page.IsPostBack)
			{
				// Binding and the confirm prompts happen only on the first GET; on a postback the
				// grid's items are restored from view state, and those are what the button
				// handlers loop over.
				PersonList_Bind();
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中记录的审核资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		/// <summary>
		/// SuperName and Subid must both be in session and accepted together by
		/// myOff.System_Subweb_Valid, otherwise the user goes to Login.aspx.
		/// </summary>
		private void SubwebIsValid()
		{
			if(Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string pub_Superid = Session["SuperName"].ToString();
				string pub_SubidTemp = Session["Subid"].ToString();
				if(!myOff.System_Subweb_Valid(pub_Superid,pub_SubidTemp))
					Response.Redirect("Login.aspx");
			}
			else
			{
				Response.Redirect("Login.aspx");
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

		/// <summary>
		/// 简历库列表
		/// </summary>
		private void PersonList_Bind()
		{
			//读取参数
			string pub_Subid = this.pub_Subid;

			DataView myView = myOff.Offices_Person_Advance(pub_Subid);
			PagedDataSource myPage = new PagedDataSource();
			myPage.DataSource = myView;
			myPage.AllowPaging = true;
			// The 15 is repeated in the row-number formula of PersonList_ItemDataBound; changing
			// one without the other misnumbers the rows.
			myPage.PageSize = 15;
			int intPageNo = 1;
			// PageNo must be numeric and between 1 and PageCount, or page 1 is used: for 40 rows
			// PageCount is 3, so PageNo=5 falls back to 1, while PageNo=2 gives CurrentPageIndex
			// 1.
			if(Request.Params["PageNo"]!=null)
			{
				string strPage = myPub.ReplaceString(Request.Params["PageNo"].ToString());
				if(myPub.IsNumeric(strPage) && Convert.ToInt32(strPage)>=1 && Convert.ToInt32(strPage)<=myPage.PageCount)
					intPageNo = Convert.ToInt32(strPage);
			}
			myPage.CurrentPageIndex = intPageNo-1;
			lbl_Page.Text = "共<font color=#ff0000>"+myView.Count.ToString()+"</font>条 分<font color=#ff0000>"+myPage.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+intPageNo+"</font>页";
			txt_PageNo.Text = intPageNo.ToString();
			// On the first page, First and Prev get no URL and are greyed; otherwise they point to
			// page 1 and page intPageNo-1.
			if(!myPage.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intPageNo-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}

			// Next and Last mirror this at the end: on page 2 of 3 both link to PageNo=3.
			if(!myPage.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intPageNo+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+myPage.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}

			grd_PersonList.DataSource = myPage;
			grd_PersonList.DataBind();
			myView.Dispose();
		}

		protected void PersonList_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1 and are skipped, so only data rows are
			// rewritten.
			if(e.Item.ItemIndex >= 0)
			{
				// Fields are taken by position (4, 5, 7, 8, 9 and 10) from the underlying row, so
				// a change in the column order of the data source shifts every value below.
				string Sex		= ((DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString();
				string Degree	= ((DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString();
				string Area		= ((DataRowView) e.Item.DataItem).Row.ItemArray[7].ToString();
				string City		= ((DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString();
				string WorkYears= ((DataRowView) e.Item.DataItem).Row.ItemArray[9].ToString();
				string Flag	= ((DataRowView) e.Item.DataItem).Row.ItemArray[10].ToString();

				int intPageNo=1;
				if(myPub.IsNumeric(txt_PageNo.Text.ToString()))
					intPageNo=Convert.ToInt32(txt_PageNo.Text.ToString());

				// Running row number across pages: on page 3, item 0 gives (3-1)*15+0+1 = 31.
				e.Item.Cells[0].Text = Convert.ToString((intPageNo-1)*15+e.Item.ItemIndex+1);
				e.Item.Cells[3].Text = myPub.Person_Sex(Sex);
				e.Item.Cells[4].Text = mySystem.System_Degree_Read(Degree,"1");
				e.Item.Cells[5].Text = myPub.Public_WorkYears(WorkYears);
				e.Item.Cells[6].Text = mySystem.System_Place_Read(Area,City,"1");

				// A Flag of "1" shows a check mark; any other value, empty included, shows a red
				// cross.
				if(Flag=="1")
					e.Item.Cells[8].Text="√";
				else
				{
					e.Item.Cells[8].Text="×";
					e.Item.Cells[8].ForeColor=Color.Red;
				}
			}
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// The typed text is not range-checked here; on the next request PersonList_Bind falls
			// back to page 1 for a bad value.
			string strPage = myPub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+strPage.ToString());
		}

		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			// DataKeys[i] and Items[i] line up by index, and each key is converted to int before
			// it goes into the update, so a non-numeric key throws.
			for (int i=0;i<grd_PersonList.Items.Count;i++)
			{ 
				int intKey = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
				CheckBox chk_Advid = (CheckBox) grd_PersonList.Items[i].FindControl("chk_Advid");
				if(chk_Advid.Checked==true)
					myData.UpdateData("Update [bst_Person_Advance] Set Flag=1 Where Advid="+intKey.ToString());
			}
			// Redirecting with the current page reloads the list through a GET, which rebinds it
			// with the new Flag values.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			// Same loop as btn_Flag_Click, but it writes Flag=0 for each ticked row.
			for (int i=0;i<grd_PersonList.Items.Count;i++)
			{ 
				int intKey = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
				CheckBox chk_Advid = (CheckBox) grd_PersonList.Items[i].FindControl("chk_Advid");
				if(chk_Advid.Checked==true)
					myData.UpdateData("Update [bst_Person_Advance] Set Flag=0 Where Advid="+intKey.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			// Each ticked row is deleted by its own call to myOff.Offices_Person_AdvanceDelete
			// with the row's key.
			for (int i=0;i<grd_PersonList.Items.Count;i++)
			{ 
				int intKey = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
				CheckBox chk_Advid = (CheckBox) grd_PersonList.Items[i].FindControl("chk_Advid");
				if(chk_Advid.Checked==true)
					myOff.Offices_Person_AdvanceDelete(intKey.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
