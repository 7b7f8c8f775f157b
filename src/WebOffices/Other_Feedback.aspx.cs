/*
 * Lists feedback entries fifteen per page with the same PageNo paging as the ad list, and lets the
 * operator mark checked entries as handled or delete them. Access requires 1404 in the session's
 * permission string. Feedback_ItemDataBound maps the type column through pub.Feedback_Type and
 * shows the handled state from the Flag column. Both bulk actions loop over the grid rows, take
 * each record id from DataKeys, run one SQL statement per checked row, and then redirect back to
 * the current page.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web.UI.WebControls;

using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Other_Feedback : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid grd_Feedback;		
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Flag;

		private Publics pub = new Publics();
		private Offices off = new Offices();
		private Database dtb = new Database();
		
		/// <summary>
		/// Validation runs on every request, binding only on the first request; postbacks rely on
		/// view state for the grid.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			ValidateUserCookie();
			if(Page.IsPostBack == false )
			{
				GetDataList();
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		#region ValidateUserCookie
		/// <summary>
		/// Same session and credential test as the ad pages, but requires 1404 in SuperSet.
		/// </summary>
		private void ValidateUserCookie()
		{
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string userName=Session["SuperName"].ToString();
				string userPwd=Session["SuperCode"].ToString();
				string userSet=Session["SuperSet"].ToString();
				if(off.Security_Manage_Valid(userName,userPwd)== true )
				{
					if(userSet.IndexOf("1404") < 0 )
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
		#endregion
		
		#region 初始化
		override protected void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		#endregion

		private void GetDataList()
		{
			string strSQL = "0";
			DataView myDV = off.Other_Feedback_List(strSQL);

			PagedDataSource PDS = new PagedDataSource();
			PDS.DataSource = myDV; 
			PDS.AllowPaging = true; 
			// The 15 here must match the multiplier in Feedback_ItemDataBound, or serial numbers
			// would skip or repeat across pages.
			PDS.PageSize = 15; 	
			int CurrentPage = 1;	
			if(this.Request.Params["PageNo"] != null)
			{
				string CurrPage = pub.ReplaceString(this.Request.Params["PageNo"].ToString());
				// Out-of-range or non-numeric PageNo values fall back to page 1; with 31 rows
				// there are 3 pages, so PageNo=4 shows page 1.
				if(pub.IsNumeric(CurrPage) && Convert.ToInt32(CurrPage) >= 1 && Convert.ToInt32(CurrPage) <= PDS.PageCount)
					CurrentPage = Convert.ToInt32(CurrPage);
			}
			PDS.CurrentPageIndex = CurrentPage - 1; 
			lbl_Page.Text = "共<font color=#ff0000>" + myDV.Count.ToString() + "</font>条 分<font color=#ff0000>" + PDS.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + CurrentPage.ToString() + "</font>页";
			txt_PageNo.Text = CurrentPage.ToString();

			if (!PDS.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}
			if (!PDS.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + PDS.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}

			grd_Feedback.DataSource = PDS;
			grd_Feedback.DataBind();
			myDV.Dispose();			
		}

		protected void Feedback_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex >= 0)
			{
				// The type is read from column index 3 and the flag from index 4; the column order
				// of Other_Feedback_List has to stay fixed.
				string strType    = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				int intPageNo = 1; 
				if(pub.IsNumeric(txt_PageNo.Text.ToString()))
					intPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());
				// On page 2 the first row, ItemIndex 0, shows (2-1)*15+0+1 = 16.
				e.Item.Cells[0].Text = Convert.ToString(((intPageNo-1)*15)+e.Item.ItemIndex+1);
				e.Item.Cells[3].Text = pub.Feedback_Type(strType);
				// Only the exact text "1" counts as handled; every other value, including an empty
				// one, shows the unhandled text in red.
				if (strFlag == "1")
					e.Item.Cells[4].Text = "已处理";
				else
				{
					e.Item.Cells[4].Text = "未处理";
					e.Item.Cells[4].ForeColor = Color.Red;
				}
			}			
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string strPage = pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPage.ToString());
		}
		
		/// <summary>
		/// Sets Flag=1 on each checked row; rows that are already handled are written again with
		/// the same value.
		/// </summary>
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			string strSQL;
			int intMid;
			for(int i=0;i<grd_Feedback.Items.Count;i++)
			{
				intMid = Convert.ToInt32(this.grd_Feedback.DataKeys[i].ToString());
				CheckBox myCheck = (CheckBox)grd_Feedback.Items[i].FindControl("chk_Mid");
				if (myCheck.Checked == true)
				{
					strSQL = "Update [bst_Other_Feedback] Set Flag=1 Where Mid=" + intMid;
					dtb.UpdateData(strSQL);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Removes only the database rows; feedback entries have no uploaded file to clean up. The
		/// confirm dialog is attached to this button in Page_Load.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strSQL;
			int intMid;
			for(int i=0;i<grd_Feedback.Items.Count;i++)
			{
				intMid = Convert.ToInt32(this.grd_Feedback.DataKeys[i].ToString());
				CheckBox myCheck = (CheckBox)grd_Feedback.Items[i].FindControl("chk_Mid");
				if (myCheck.Checked == true)
				{
					strSQL = "Delete [bst_Other_Feedback] Where Mid=" + intMid;
					dtb.UpdateData(strSQL);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
