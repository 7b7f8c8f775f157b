/*
 * Lists ad records ten per page in a DataGrid, moves between pages through PageNo query-string
 * links, and deletes checked rows together with their uploaded ad files. Every request first
 * passes ValidateUserCookie, which checks the session credentials through Offices and requires
 * 1401 in the session's permission string. GetDataList binds only on the first request, and
 * Ads_ItemDataBound then rewrites the serial number, page name and status cells of each row. The
 * go-to-page and delete buttons both end with a redirect that carries PageNo, so the list is
 * rebuilt by a fresh request rather than rebound on the postback.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web.UI.WebControls;

using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Other_Ads : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid grd_Ads;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;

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
		/// A missing session value or a failed credential check abandons the session and sends the
		/// user to Login.aspx. A valid user whose SuperSet does not contain 1401 goes to the error
		/// page instead.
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
					if(userSet.IndexOf("1401") < 0 )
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
		/// <summary>
		/// Page_Load is private and is attached to Load here; without this subscription nothing on
		/// the page runs on load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		#endregion

		private void GetDataList()
		{
			string strSQL = "0";
			DataView myDV = off.Other_Ads_List(strSQL);

			PagedDataSource PDS = new PagedDataSource();
			PDS.DataSource = myDV; 
			PDS.AllowPaging = true; 
			// PageSize must be set before PageCount is read on the following lines, because
			// PageCount is computed from the row count and PageSize.
			PDS.PageSize = 10; 	
			int CurrentPage = 1;	
			if(this.Request.Params["PageNo"] != null)
			{
				string CurrPage = pub.ReplaceString(this.Request.Params["PageNo"].ToString());
				// PageNo is used only when it is numeric and between 1 and PageCount; anything
				// else falls back to page 1. Example: 23 rows give 3 pages, so PageNo=3 shows the
				// last page, while PageNo=5 or PageNo=abc show page 1.
				if(pub.IsNumeric(CurrPage) && Convert.ToInt32(CurrPage) >= 1 && Convert.ToInt32(CurrPage) <= PDS.PageCount)
					CurrentPage = Convert.ToInt32(CurrPage);
			}
			// PagedDataSource counts pages from zero, while PageNo and the label count from one.
			PDS.CurrentPageIndex = CurrentPage - 1; 
			lbl_Page.Text = "共<font color=#ff0000>" + myDV.Count.ToString() + "</font>条 分<font color=#ff0000>" + PDS.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + CurrentPage.ToString() + "</font>页";
			// txt_PageNo carries the current page to Ads_ItemDataBound for serial numbers and to
			// the buttons for returning to the same page.
			txt_PageNo.Text = CurrentPage.ToString();

			// On the first page the First and Prev links get no URL and are only greyed; Next and
			// Last are treated the same on the last page, so a single page greys all four.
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

			grd_Ads.DataSource = PDS;
			grd_Ads.DataBind();
			myDV.Dispose();			
		}

		protected void Ads_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have an ItemIndex of -1 and are skipped; only data rows are
			// rewritten.
			if(e.Item.ItemIndex >= 0)
			{
				// Columns are read by position, index 2 as the page id and index 6 as the end
				// date, so the column order returned by Other_Ads_List has to stay fixed.
				string strPageid  = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string strEndDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				int intPageNo = 1; 
				if(pub.IsNumeric(txt_PageNo.Text.ToString()))
					intPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());
				// Numbering continues across pages: on page 3 the first row, ItemIndex 0, shows
				// (3-1)*10+0+1 = 21. The 10 must match PageSize in GetDataList.
				e.Item.Cells[0].Text = Convert.ToString(((intPageNo-1)*10)+e.Item.ItemIndex+1);
				e.Item.Cells[1].Text = pub.Ads_PageName(strPageid);
				// The end date is compared with today at midnight, so an ad whose end date is
				// today still shows as active.
				if (Convert.ToDateTime(strEndDate) >= System.DateTime.Now.Date)
					e.Item.Cells[6].Text = "正常";
				else
				{
					e.Item.Cells[6].Text = "过期";
					e.Item.Cells[6].ForeColor = Color.Red;
				}
			}			
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string strPage = pub.ReplaceString(txt_PageNo.Text.ToString());
			// The typed page number is passed on as it stands; GetDataList checks it on the next
			// request.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPage.ToString());
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strSQL,strImg;
			int intMid;
			for(int i=0;i<grd_Ads.Items.Count;i++)
			{
				// DataKeys and Items share the same index, so position i gives the Mid of the row
				// whose checkbox is read next.
				intMid = Convert.ToInt32(this.grd_Ads.DataKeys[i].ToString());
				CheckBox myCheck = (CheckBox)grd_Ads.Items[i].FindControl("chk_Mid");
				if (myCheck.Checked == true)
				{
					strSQL = "Select AdFile From [bst_Other_Ads] Where Mid=" + intMid;
					SqlDataReader myReader = dtb.ReaderRow(strSQL); 
					if (myReader != null) 
					{
						// Only the bare file name is kept and joined to the AdFile upload folder
						// below.
						strImg = Path.GetFileName(myReader["AdFile"].ToString());
						// The file is removed only when the name is non-empty, UpFileTaken returns
						// false for this table, column, file name and Mid, and the file exists on
						// disk.
						if(strImg.Length > 0 && !pub.UpFileTaken("bst_Other_Ads","AdFile","Mid",strImg,intMid.ToString()) && File.Exists(Server.MapPath("../UploadFiles/Other/AdFile/" + strImg)))
							File.Delete(Server.MapPath("../UploadFiles/Other/AdFile/" + strImg));
					}
					// The reader is closed before the delete statement runs on the same Database
					// helper.
					if (myReader != null) myReader.Close();
					// The row is deleted whether or not a reader or file was found.
					dtb.UpdateData("Delete [bst_Other_Ads] Where Mid=" + intMid);
				}
			}
			// If the deletions leave fewer pages than the current page number, GetDataList falls
			// back to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
