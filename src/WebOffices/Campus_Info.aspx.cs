/*
 * Admin page that lists campus information records in a paged grid of 15 rows and lets the
 * operator flag, unflag, recommend, un-recommend or delete the rows whose check box is ticked.
 * Every request first goes through User_Validation, which needs three session values, a passing
 * Security_Manage_Valid check and "0409" in the permission string. On the first load,
 * Campus_Information_Read binds the page picked by the PageNo query value and sets up the
 * navigation links, and InfoList_ItemDataBound then fills in row numbers and status marks. Each
 * bulk handler walks the grid rows, acts on the ticked ones, and redirects to the same PageNo,
 * which rebinds the list with fresh data.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;
namespace DranoVio.WebOffices
{
	/// <summary>
	/// Campus_Info 的摘要说明。
	/// </summary>
	public class Campus_Info : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		/// <summary>
		/// Holds the page number being shown. InfoList_ItemDataBound reads it back to number the
		/// rows, and the bulk handlers read it to redirect to the same page.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.Button btn_Commend;
		protected System.Web.UI.WebControls.Button btn_NoCommend;
		protected System.Web.UI.WebControls.DataGrid grd_InfoList;

		/// <summary>
		/// Supplies ReplaceString and IsNumeric, which clean and check page numbers taken from the
		/// query string or the text box.
		/// </summary>
		private Publics B_Function = new Publics();
		private Offices B_Offices = new Offices();
		private Systems B_Systems = new Systems();
		/// <summary>
		/// Runs the per-row UPDATE and SELECT statements built by the bulk handlers.
		/// </summary>
		private Database B_DB = new Database();
		private CampusDB B_CampusDB = new CampusDB();

		/// <summary>
		/// The grid is bound only on the first request. On postbacks the rows are rebuilt from view
		/// state, so the handlers can still read DataKeys and the chk_Mid boxes.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			User_Validation();
			if (!this.Page.IsPostBack)
			{
				Campus_Information_Read();

				// When the client onclick returns false, the postback is cancelled. So unflag,
				// un-recommend and delete ask for confirmation, while btn_Flag and btn_Commend
				// submit straight away.
				btn_NoFlag.Attributes.Add("onclick" , "return confirm('确认取消选中记录的审核资格？');");
				btn_NoCommend.Attributes.Add("onclick" , "return confirm('确认取消选中记录的推荐资格？');");
				btn_Delete.Attributes.Add("onclick" , "return confirm('确认删除选中的记录？');");
			}
		}
		
		/// <summary>
		/// There are three outcomes. Missing session values or failed credentials abandon the
		/// session and go to Login.aspx. Valid credentials without "0409" go to Error.aspx with
		/// code 9001. Otherwise the page continues. Response.Redirect(string) ends the response, so
		/// Page_Load does not go on after a redirect.
		/// </summary>
		private void User_Validation()
		{
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				String S_SuperName = Session["SuperName"].ToString();
				String S_SuperCode = Session["SuperCode"].ToString();
				String S_SuperSet = Session["SuperSet"].ToString();

				if (B_Offices.Security_Manage_Valid (S_SuperName, S_SuperCode))
				{
					// This is a substring test, so "0409" passes anywhere in the string, for
					// example in "0101,0409".
					if (S_SuperSet.IndexOf("0409") < 0) 
						Response.Redirect("Error.aspx?Param=9001");
				}
				else
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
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

		
		/// <summary>
		/// The page number defaults to 1. A PageNo value is used only if it is numeric and between
		/// 1 and PageCount. For example, 40 rows give 3 pages (40 / 15 rounded up), so PageNo=5
		/// falls back to page 1.
		/// </summary>
		void Campus_Information_Read()
		{
			String Param = "0";
			DataView MyDataSource = B_Offices.Offices_Campus_Info(Param);
			
			PagedDataSource PDS = new PagedDataSource();
			PDS.DataSource = MyDataSource;
			PDS.AllowPaging = true;
			// The grid numbering in InfoList_ItemDataBound assumes this same page size of 15.
			PDS.PageSize = 15;
			int ShowPage = 1;
			if(Request.Params["PageNo"] != null)
			{
				String PageNo = B_Function.ReplaceString(Request.Params["PageNo"].ToString());
				if(B_Function.IsNumeric(PageNo))
				{
					if((Convert.ToInt32(PageNo) >= 1) && (Convert.ToInt32(PageNo) <= PDS.PageCount)) ShowPage = Convert.ToInt32(PageNo);
				}
			}
			// CurrentPageIndex is zero-based, while ShowPage counts from 1.
			PDS.CurrentPageIndex = ShowPage-1;
			lbl_Page.Text = "共<font color=#ff0000>" + MyDataSource.Count.ToString() + "</font>条 分<font color=#ff0000>" + PDS.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + ShowPage.ToString() + "</font>页";
			// Must be set before DataBind below, because InfoList_ItemDataBound reads this box
			// while the rows are bound.
			txt_PageNo.Text = ShowPage.ToString();
			// On the first page the First and Prev links get no NavigateUrl and are only greyed
			// out, so they cannot be followed.
			if(!PDS.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(ShowPage-1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}
			if(!PDS.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(ShowPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + PDS.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}
			grd_InfoList.DataSource = PDS;
			grd_InfoList.DataBind();
			// DataBind has already built the grid items from the view, so the view is no longer
			// needed.
			MyDataSource.Dispose();
		}


		/// <summary>
		/// ItemIndex is -1 for header and footer items, so only data rows are filled. Columns 5 and
		/// 6 of the source row are read by position, as the flag and recommend values.
		/// </summary>
		protected void InfoList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if (e.Item.ItemIndex >= 0)
			{
				String MyIsFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				String MyIsCommend = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				int ShowPage = 1;
				if(B_Function.IsNumeric(txt_PageNo.Text.ToString())) ShowPage = Convert.ToInt32(txt_PageNo.Text.ToString());
				// Gives a running number across pages. For example, page 3 with item index 4 gives
				// (3-1)*15+4+1 = 35.
				e.Item.Cells[0].Text = Convert.ToString((ShowPage-1)*15+e.Item.ItemIndex+1);

				// Only the text "1" counts as set. Any other value shows a red cross in cell 3, or
				// a grey dash in cell 4.
				if(MyIsFlag == "1") e.Item.Cells[3].Text = "√";
				else
				{
					e.Item.Cells[3].Text = "×";
					e.Item.Cells[3].ForeColor = System.Drawing.Color.Red;
				}

				if(MyIsCommend == "1") e.Item.Cells[4].Text = "√";
				else
				{
					e.Item.Cells[4].Text = "-";
					e.Item.Cells[4].ForeColor = System.Drawing.Color.Gray;
				}
			}
		}

		/// <summary>
		/// The range check happens in Campus_Information_Read on the redirected request, so
		/// non-numeric or out-of-range input lands on page 1.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			String PageNo = B_Function.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath + "?PageNo=" + PageNo.ToString());
		}

		/// <summary>
		/// DataKeys[i] lines up with Items[i], so each ticked box gives its own record's Mid. Each
		/// ticked row is updated with its own statement.
		/// </summary>
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_InfoList.Items.Count;i++)
			{
				int Mid = Convert.ToInt32(grd_InfoList.DataKeys[i].ToString());
				CheckBox MyCheckBox=(CheckBox)grd_InfoList.Items[i].FindControl("chk_Mid");
				if(MyCheckBox.Checked)
				{
					B_DB.UpdateData("Update [bst_Campus_Information] Set Flag=1 Where Mid=" + Mid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Same walk as btn_Flag_Click, but it sets Flag back to 0.
		/// </summary>
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_InfoList.Items.Count;i++)
			{
				int Mid = Convert.ToInt32(grd_InfoList.DataKeys[i].ToString());
				CheckBox MyCheckBox=(CheckBox)grd_InfoList.Items[i].FindControl("chk_Mid");
				if(MyCheckBox.Checked)
				{
					B_DB.UpdateData("Update [bst_Campus_Information] Set Flag=0 Where Mid=" + Mid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Same walk, but it sets Commend to 1 for the ticked rows.
		/// </summary>
		protected void btn_Commend_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_InfoList.Items.Count;i++)
			{
				int Mid = Convert.ToInt32(grd_InfoList.DataKeys[i].ToString());
				CheckBox MyCheckBox=(CheckBox)grd_InfoList.Items[i].FindControl("chk_Mid");
				if(MyCheckBox.Checked)
				{
					B_DB.UpdateData("Update [bst_Campus_Information] Set Commend=1 Where Mid=" + Mid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Same walk, but it sets Commend back to 0.
		/// </summary>
		protected void btn_NoCommend_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_InfoList.Items.Count;i++)
			{
				int Mid = Convert.ToInt32(grd_InfoList.DataKeys[i].ToString());
				CheckBox MyCheckBox=(CheckBox)grd_InfoList.Items[i].FindControl("chk_Mid");
				if(MyCheckBox.Checked)
				{
					B_DB.UpdateData("Update [bst_Campus_Information] Set Commend=0 Where Mid=" + Mid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// For each ticked row it looks up the record's Camid and passes both Camid and Mid to
		/// Campus_Information_Delete. Rows for which ReaderRow returns null are skipped.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			SqlDataReader MyDataReader;
			for(int i=0;i<grd_InfoList.Items.Count;i++)
			{
				int Mid = Convert.ToInt32(grd_InfoList.DataKeys[i].ToString());
				CheckBox MyCheckBox=(CheckBox)grd_InfoList.Items[i].FindControl("chk_Mid");
				if(MyCheckBox.Checked)
				{
					MyDataReader = B_DB.ReaderRow("Select Camid From [bst_Campus_Information] Where Mid=" + Mid.ToString());
					if(MyDataReader != null)
					{
						B_CampusDB.Campus_Information_Delete(MyDataReader["Camid"].ToString(),Mid.ToString());
						MyDataReader.Close();
					}
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath + "?PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
