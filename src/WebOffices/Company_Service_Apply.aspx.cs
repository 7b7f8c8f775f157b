/*
 * Lists service applications in a paged grid and lets an authorised back-office user delete the
 * checked rows. Page_Load first runs fun_Session, which redirects away any request whose session
 * fails the check, and only then binds data on first load. BindData takes the page number from the
 * PageNo query value, keeps it within range, and builds First/Prev/Next/Last links that reload
 * this page with a new PageNo. It stores the current page in txt_PageNo before DataBind, because
 * CompanyList_ItemDataBound reads that box to number the rows. The Go and Delete buttons both
 * redirect back with PageNo, so every rebind goes through the query string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Drawing;
using System.Data.SqlClient;

using DranoVio.Components;
	
namespace DranoVio.WebOffices
{
	public class Company_Service_Apply : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.DataGrid grd_CompanyList;

		Publics	publics = new Publics();
		Offices	offices = new Offices();
		Systems	systems = new Systems();
		Database database = new Database();
		CompanyDB	companyDB = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs on every request, postbacks included, and before any binding;
			// Response.Redirect ends the response, so button handlers never run for a session that
			// fails the check.
			fun_Session();
			if(!Page.IsPostBack)
			{
				BindData();
				// The prompt is attached only once, on first load, and is kept across postbacks in
				// the button's view state.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		private void fun_Session()
		{
			// All three session keys must be present, the name and code must pass
			// Security_Manage_Valid, and SuperSet must contain "0209"; a failed login check clears
			// the session, while a missing "0209" only leads to the error page.
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string suserid = Session["SuperName"].ToString();
				string scode = Session["SuperCode"].ToString();
				string sset = Session["SuperSet"].ToString();
				if (this.offices.Security_Manage_Valid(suserid,scode) == true)
				{
					if (sset.IndexOf("0209") < 0)
					{
						Response.Redirect("Error.aspx?Param=9001"); 
					}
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
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		
		#endregion

		private void BindData()
		{
			string	sMid		= "0";
			DataView Data_DataSource = this.offices.Offices_Company_ServiceApply(sMid);
			PagedDataSource ECPage = new PagedDataSource();
			ECPage.DataSource = Data_DataSource;
			ECPage.AllowPaging = true; 
			ECPage.PageSize = 15;
			Int32 n_CurrentPageNo = 1;
			string sPageNo ;
			// Example: 40 rows give 3 pages of 15, so PageNo=3 selects the last page, while
			// PageNo=5 or a non-numeric value falls back to page 1.
			if(Request.Params["PageNo"] != null)
			{
				sPageNo = this.publics.ReplaceString(Request.Params["PageNo"].ToString()) ;
				if(this.publics.IsNumeric(sPageNo) == true)
				{
					if (Convert.ToInt32(sPageNo)>=1 && Convert.ToInt32(sPageNo)<=ECPage.PageCount) n_CurrentPageNo =Convert.ToInt32(sPageNo);
				}
			}
			ECPage.CurrentPageIndex = n_CurrentPageNo-1;
			lbl_Page.Text = "共<font color=#ff0000>" + Data_DataSource.Count + "</font>条 分<font color=#ff0000>" + ECPage.PageCount  + "</font>页 | 当前<font color=#ff0000>" + n_CurrentPageNo + "</font>页";
			// This box must be set before DataBind below, because item binding reads it to work
			// out row numbers.
			txt_PageNo.Text = n_CurrentPageNo.ToString();

			// On the first page these links get no URL and are only greyed out; the last-page
			// branch below works the same way.
			if(!ECPage.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1"  ;
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=" + Convert.ToString(n_CurrentPageNo-1)  ;
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if(!ECPage.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(n_CurrentPageNo+1) ;
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + ECPage.PageCount.ToString() ;
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}

			grd_CompanyList.DataSource = ECPage;
			grd_CompanyList.DataBind();
			Data_DataSource.Dispose();
		}
		#region 编辑 grd_CompanyList
		protected void CompanyList_ItemDataBound(Object Sender, DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1 and are skipped.
			if(e.Item.ItemIndex>-1)
			{
				Label lbl_JobCount = (Label)e.Item.FindControl("lbl_JobCount");
				// The fifth field of the bound row decides the tick or red cross shown in the
				// seventh cell.
				string sUpFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				int	iPageNo = 1;
				if (this.publics.IsNumeric(txt_PageNo.Text.ToString())==true) iPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());
				// Row numbers continue across pages: page 2, item 0 gives (2-1)*15+0+1 = 16.
				e.Item.Cells[0].Text = Convert.ToString((iPageNo-1)*15 + e.Item.ItemIndex+1);
				if(sUpFlag == "1")
				{
                    e.Item.Cells[6].Text = "√";
				}
				else
				{
                    e.Item.Cells[6].Text = "×";
					e.Item.Cells[6].ForeColor = Color.Red;
				}
			}
		}
		#endregion
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// The typed value is not checked here; BindData validates PageNo after the redirect.
			string sPageNo = this.publics.ReplaceString(txt_PageNo.Text.ToString()) ;
			Response.Redirect( Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + sPageNo.ToString());
		}
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			// DataKeys[i] lines up with Items[i], so only rows on the current page are seen, and
			// each checked row is deleted with its own statement.
			for(int i=0;i<grd_CompanyList.Items.Count;i++)
			{
				Int32 iMid = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				CheckBox chk = (CheckBox) grd_CompanyList.Items[i].FindControl("chk_Mid");
				if(chk.Checked==true) this.database.UpdateData("Delete [bst_Company_ServiceApply] Where Mid=" + iMid.ToString());
			}
			Response.Redirect( Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
