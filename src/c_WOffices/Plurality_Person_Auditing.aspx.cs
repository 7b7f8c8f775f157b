/*
 * Lists the session Subid's plurality records whose Flag is 0, fifteen to a page, and lets the
 * operator delete checked rows or set their Flag to 1. Page_Load checks the session and
 * Check_Valid first. On a first request the private DataBind runs the query, picks the page from
 * the PageNo query value, fills the pager links and binds the grid, whose ItemDataBound handler
 * formats each row. The buttons act on the posted-back grid and finish by redirecting to the same
 * PageNo, so a fresh request rebuilds the list.
 */
using System;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Plurality_Person_Auditing 的摘要说明。
	/// </summary>
	public class Plurality_Person_Auditing : System.Web.UI.Page
	{
		//页面声明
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
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.DataGrid grd_Plurality;

		public string pub_Subid;

		private Publics cls_Pub = new Publics();
		private Offices cls_System = new Offices();
		private Database cls_Data = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 用户权限检查，请不要删除
			if(Session["Subid"] == null) Response.Redirect("Login.aspx");

			pub_Subid = Session["Subid"].ToString();

			Check_Valid();
			if(!Page.IsPostBack)
			{
				// This calls the page's own private DataBind, which hides Control.DataBind. It
				// runs only on a first request because postbacks rebuild the grid from view state
				// and every button handler redirects afterwards.
				this.DataBind();
				
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}


		/// <summary>
		/// Redirects to Login.aspx unless SuperName and Subid are both in session and
		/// System_Subweb_Valid accepts the pair. It runs on every request, postbacks included, so
		/// the buttons are covered too.
		/// </summary>
		private void Check_Valid()
		{
			if ((Session["SuperName"] != null && Session["Subid"] != null))
			{
				string v_Username = Session["SuperName"].ToString();
				string v_Subid = Session["Subid"].ToString();
				
				// 判断是否具有操作权限。防止非法用户的操作
				if(!cls_System.System_Subweb_Valid(v_Username,v_Subid))
				{
					Response.Redirect("Login.aspx");
				}
			}
			else Response.Redirect("Login.aspx");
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


		private void DataBind()
		{
			string strSql;
			string v_Subid;
			int v_SubidNo;
			
			// A non-numeric Subid leaves v_SubidNo at 0, and the round trip through int means only
			// integer text reaches the query built below.
			int.TryParse(pub_Subid, out v_SubidNo);
			v_Subid = v_SubidNo.ToString();
			strSql  = "Select p.Pluid,a.Perid,a.Username,b.RealName,p.JobName,p.WorkPlace,p.JobProperty,p.CreateDate,p.ValidityDays,p.Flag,p.VisitNum,p.UpdateDate"
				+ " From [bst_Person_Plurality] As p Inner Join [bst_Person_Account] As a On p.Perid=a.Perid"
				+ " Inner Join [bst_Person_Basic] As b On p.Perid=b.Perid"
				+ " Where a.Subid=" + v_Subid + " And p.Flag=0 Order By p.UpdateDate Desc";

			DataView mydata = cls_Data.ReaderDataView(strSql);

			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource = mydata;
			objPds.AllowPaging = true;
			// This must stay equal to the 15 used for row numbering in Plurality_ItemDataBound.
			objPds.PageSize = 15;

			// A PageNo outside 1..PageCount falls back to page 1. With 40 rows PageCount is 3, so
			// PageNo=2 shows rows 16 to 30, while PageNo=5 or PageNo=x shows page 1.
			int intCurrentPage = 1;

			if(Request.Params["PageNo"] != null)
			{
				string v_PageNo = cls_Pub.ReplaceString(Request.Params["PageNo"].ToString());
				if(cls_Pub.IsNumeric(v_PageNo) && Convert.ToInt32(v_PageNo)>=1 && Convert.ToInt32(v_PageNo)<=objPds.PageCount) intCurrentPage = Convert.ToInt32(v_PageNo);
			}

			objPds.CurrentPageIndex = intCurrentPage-1;

			lbl_Page.Text = "共<font color=#ff0000>" + mydata.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + intCurrentPage.ToString() + "</font>页";
			// ItemDataBound reads this box to number rows, so it must be set before the grid is
			// bound below.
			txt_PageNo.Text = intCurrentPage.ToString();
	
			// On the first page First and Prev get no URL and turn gray; Next and Last do the same
			// on the last page.
			if(!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intCurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}

			if(!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intCurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}

			grd_Plurality.DataSource = objPds;
			grd_Plurality.DataBind();
			mydata.Dispose();

		}
		

		/// <summary>
		/// 数据绑定事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Plurality_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are formatted.
			if(e.Item.ItemIndex>=0)
			{
				// The indexes follow the column order of the Select in DataBind: 6 is JobProperty,
				// 7 is CreateDate and 8 is ValidityDays. Changing that Select means changing
				// these.
				string v_JobProperty = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string v_UpdateDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string v_ValidityDays = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				int intCurrentPage = 1;

				if(cls_Pub.IsNumeric(txt_PageNo.Text.ToString())) intCurrentPage = Convert.ToInt32(txt_PageNo.Text.ToString());

				// Numbering continues across pages: the first row of page 3 gives (3-1)*15+0+1 =
				// 31.
				e.Item.Cells[0].Text= Convert.ToString((intCurrentPage-1)*15 + e.Item.ItemIndex+1);

				e.Item.Cells[4].Text = cls_Pub.Plurality_JobProperty(v_JobProperty);

				// ValidityDays 0 shows as never expiring. Otherwise the shown date is the column-7
				// date plus that many days, e.g. 30 days after CreateDate.
				if(v_ValidityDays == "0")
				{
					e.Item.Cells[6].Text = "(长期有效)";
					e.Item.Cells[6].ForeColor = Color.Gray;
				}
				else e.Item.Cells[6].Text = Convert.ToDateTime(v_UpdateDate).AddDays(Convert.ToInt32(v_ValidityDays)).ToShortDateString();

				// This compares the text the grid already rendered for cell 7: 0 becomes a red ×,
				// any other value a √.
				if(e.Item.Cells[7].Text == "0")
				{
					e.Item.Cells[7].Text = "×";
					e.Item.Cells[7].ForeColor = Color.Red;
				}
				else e.Item.Cells[7].Text = "√";
			}
		}


		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string v_PageNo = cls_Pub.ReplaceString(txt_PageNo.Text.ToString());
			// DataBind checks the number on the next request, so out-of-range text here ends up on
			// page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+v_PageNo.ToString());
		}


		/// <summary>
		/// 删除记录
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strSql;
			
			// DataKeys and Items share indexes, so row i's key belongs to row i's checkbox. Each
			// checked row gets its own statement.
			for(int i=0;i<grd_Plurality.Items.Count;i++)
			{
				int boundID = Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());

				CheckBox chk_ID = (CheckBox) grd_Plurality.Items[i].FindControl("chk_Pluid");

				if(chk_ID.Checked)
				{
					strSql = "Delete [bst_Person_Plurality] Where Pluid=" + boundID.ToString();
					cls_Data.UpdateData(strSql);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}


		/// <summary>
		/// 审核未通过的信息启用
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			string strSql;
			
			for(int i=0;i<grd_Plurality.Items.Count;i++)
			{
				int boundID = Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());

				CheckBox chk_ID = (CheckBox) grd_Plurality.Items[i].FindControl("chk_Pluid");

				if(chk_ID.Checked)
				{
					strSql = "Update [bst_Person_Plurality] Set Flag=1 Where Pluid=" + boundID.ToString();
					cls_Data.UpdateData(strSql);
				}
			}
			// Rows set to Flag 1 no longer match the Flag=0 filter, so they drop out of the list
			// after this redirect.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
