/*
 * Lists the companies returned by Offices.Offices_Company_All in a grid of 15 rows per page, and
 * lets an administrator act on the rows ticked in that grid: grant a service level, delete them,
 * or pass their ids to the password or mail pages. Security_Valid runs on every request, and
 * Super_Row builds the grid only on the first, non-postback request. Super_Row writes the current
 * page number into txt_PageNo, and the row-binding handler and every button handler read it back.
 * The button handlers walk grid Items alongside DataKeys, both restored from the last binding.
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
using DranoVio.Components;


namespace DranoVio.WebOffices
{
	/// <summary>
	/// 企业管理－全部企业
	/// </summary>
	public class Company_All : System.Web.UI.Page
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
		
		//对象参数
		protected System.Web.UI.WebControls.DataGrid grd_CompanyList;
		private Publics publics = new Publics();
        private Offices offices = new Offices();
        private Systems systems = new Systems();	
        private Database database = new Database();		
		private CompanyDB companyDB = new CompanyDB();

		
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
		/// Security_Valid runs before anything else, on postbacks too, so a button handler only
		/// runs for a session that passed the check; Response.Redirect ends the request at that
		/// point.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Security_Valid();
			// On postback the grid is not rebound; its items, keys and checkbox states come back
			// from view state, which the button handlers rely on.
			if (!this.Page.IsPostBack)
			{
				Super_Row();			
				// When the user declines the browser dialog, the click returns false and no delete
				// postback is sent.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		//超级管理员认证
		private void Security_Valid()
		{
			// All three session values must exist; if any one is missing, the session is dropped
			// and the user is sent to Login.aspx.
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string SuperName = Session["SuperName"].ToString();
				string SuperCode = Session["SuperCode"].ToString();
				string SuperSet = Session["SuperSet"].ToString();
	
				// The name and code are checked again on each request, and a valid pair still
				// needs "0201" somewhere in SuperSet, otherwise Error.aspx is shown with
				// Param=9001.
				if(offices.Security_Manage_Valid(SuperName,SuperCode))
				{
					if(SuperSet.IndexOf("0201") < 0)
					    Response.Redirect("Error.aspx?Param=9001");			//操作未授权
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
        // 显示
		private void Super_Row()
		{			
			string Sqlstr_Super = "0";
			//更新DataList绑定数据集	
			DataView PageDataSource = offices.Offices_Company_All(Sqlstr_Super);	
			
			PagedDataSource pds = new  PagedDataSource();
            pds.DataSource = PageDataSource;
			pds.AllowPaging = true;
			// This page size must match the 15 used to number rows in CompanyList_ItemDataBound;
			// change both together.
			pds.PageSize = 15;

			int CurPage;
			if (Request.Params["PageNo"] != null)
			{
				string Str_Page = publics.ReplaceString(Request.Params["PageNo"].ToString());
				// A PageNo is used only if it is numeric and between 1 and PageCount, otherwise
				// page 1 is shown; e.g. 40 rows give 3 pages, so PageNo=5 (say, after deletions)
				// falls back to 1.
				if(publics.IsNumeric(Str_Page) && Convert.ToInt32(Str_Page) >= 1 && Convert.ToInt32(Str_Page) <= pds.PageCount)
					CurPage = Convert.ToInt32(Str_Page);
				else
					CurPage =1;
			}
			else
			{
				CurPage =1;
			}		
			// CurrentPageIndex is zero-based, while CurPage, the label and the links are
			// one-based.
			pds.CurrentPageIndex = CurPage - 1;
			
			// The total comes from the full view, not from the current page.
			this.lbl_Page.Text = "共<font color=#ff0000>" + PageDataSource.Count.ToString() + "</font>条 分<font color=#ff0000>" + pds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + CurPage.ToString() + "</font>页";
			// This must be set before DataBind, because CompanyList_ItemDataBound reads it while
			// binding to number the rows; on postback the handlers use it to return to this page.
			this.txt_PageNo.Text = CurPage.ToString();
			//首/前页
			if(!pds.IsFirstPage)
			{
				// The first and previous links get a URL only when an earlier page exists; on page
				// 1 they have none and are shown grey, and the same holds for next and last on the
				// final page.
				this.hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				this.hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage - 1);					
			}
			else
			{
				this.hyl_First.ForeColor = Color.Gray;
				this.hyl_Prev.ForeColor = Color.Gray;
			}
			//最后/后页
			if(!pds.IsLastPage)
			{
				this.hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage + 1);
				this.hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pds.PageCount.ToString();
			}
			else
			{
				this.hyl_Next.ForeColor = Color.Gray;
				this.hyl_Last.ForeColor = Color.Gray;
			}
			
			this.grd_CompanyList.DataSource = pds;			
			this.grd_CompanyList.DataBind();
            
			// The view is disposed only after DataBind has gone through it.
			PageDataSource.Dispose();
		}

		
		//绑定数据集
		protected void CompanyList_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows get here.
			if(e.Item.ItemIndex >= 0)
			{
				Label lbl_JobCount = (Label)(e.Item.FindControl("lbl_JobCount"));
				
				// Position 0 of the row is taken as the company id, and position 6 as the mail
				// state; both depend on the column order of the query behind Offices_Company_All.
				string TmpComid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string TmpCount = "";
				// A mail state of "1" shows a tick, "2" a grey dash, and any other value leaves
				// the cell empty.
				string TmpMailsend = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				
				int CurPage = 1;
				if(publics.IsNumeric(txt_PageNo.Text.ToString()))
					CurPage = Convert.ToInt32(txt_PageNo.Text.ToString());
				// Gives a running number across pages; e.g. page 3 with ItemIndex 2 gives
				// (3-1)*15+2+1 = 33.
				e.Item.Cells[0].Text = Convert.ToString((CurPage-1)*15 + e.Item.ItemIndex + 1);
				
				//职位数量
				string Sqlstr_JobCount = "Select Count(*) From [bst_Company_Job] Where Comid=" + TmpComid.ToString();
				// One count query runs per grid row, and the reader is read without a Read call,
				// so ReaderRow is used as returning a reader already on its row, or null.
				SqlDataReader TRd_JobCount =database.ReaderRow(Sqlstr_JobCount);				
				if(TRd_JobCount != null)
				{
					TmpCount = TRd_JobCount.GetValue(0).ToString();				
					// A count of zero is shown as plain text; any other count links to
					// Job_User.aspx for this company.
					if(TmpCount == "0")
						lbl_JobCount.Text = TmpCount;
					else
						lbl_JobCount.Text = "<a href=Job_User.aspx?Comid=" + TmpComid + " class=uline>" + TmpCount + "</a>";
				}
				TRd_JobCount.Close();
				
				//邮件发送状态
				if(TmpMailsend == "1")
					e.Item.Cells[6].Text = "√";
				else if(TmpMailsend == "2")
				{
					e.Item.Cells[6].Text = "-";
					e.Item.Cells[6].ForeColor = Color.Gray;
				}
				else
					e.Item.Cells[6].Text = "";
			}
		}

		//导航跳转
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{		
			// The page number is only filtered here; on the redirected request Super_Row checks
			// its range and falls back to page 1.
			string Str_PageNo = publics.ReplaceString(txt_PageNo.Text.ToString());
		    Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Str_PageNo.ToString());
		}	

		//开通空间
		protected void btn_Auditing_Click(object sender, System.EventArgs e)
		{
			string Sqlstr_UpdateData;
			string TmpTermUnit = "month";
			string TmpSetting = "";
			// These defaults stay in force when no service row exists for level 1: a term of 2
			// months, 3 jobs, 0 resumes and an empty setting.
			int TmpLevelid = 1;
			int TmpTerms = 2;
			int TmpJobNum = 3;
			int TmpResumeNum = 0;
			
			SqlDataReader TRd_Security = companyDB.Company_Service_Read(TmpLevelid.ToString());
			// Only the first row returned for the level is used.
			if(TRd_Security.Read())
			{
				TmpSetting = TRd_Security["Setting"].ToString();
				TmpTerms = Convert.ToInt32(TRd_Security["Terms"].ToString());
				TmpTermUnit = TRd_Security["TermUnit"].ToString();
				TmpJobNum = Convert.ToInt32(TRd_Security["JobNum"].ToString());
				TmpResumeNum = Convert.ToInt32(TRd_Security["ResumeNum"].ToString());
			}
			TRd_Security.Close();
			
			for(int i=0;i<grd_CompanyList.Items.Count;i++)
			{
				// DataKeys[i] belongs to grid item i, since both come from the same binding.
				int TmpComid = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				CheckBox chk_Comid = (CheckBox)(grd_CompanyList.Items[i].FindControl("chk_Comid"));
					
				if(chk_Comid.Checked)
				{				
					//检查是否已参加
					Sqlstr_UpdateData = "Select UserLevel From [bst_Company_Account] Where Comid=" +  TmpComid.ToString();
					TRd_Security = database.ReaderRow(Sqlstr_UpdateData);
					if(TRd_Security != null)
					{
						// Only accounts still at UserLevel 0 are upgraded, so running this again
						// on an upgraded company does not reset its dates or quotas.
						if(TRd_Security["UserLevel"].ToString() == "0")
						{
							// EndDate is the current time plus TmpTerms units of TmpTermUnit, e.g.
							// month and 2 give two months from now; the total and remaining job
							// and resume counts are both set from the service row.
							Sqlstr_UpdateData = "Update [bst_Company_Account] Set UserLevel=" + TmpLevelid.ToString() + ",UserSetting='" + TmpSetting + "',BeginDate=Getdate(),EndDate=DateAdd("+ TmpTermUnit+","+ TmpTerms +",Getdate()),JobTotal=" + TmpJobNum.ToString() + ",ResumeTotal=" + TmpResumeNum.ToString() + ",JobNum=" + TmpJobNum.ToString() + ",ResumeNum=" + TmpResumeNum.ToString() + " Where Comid=" + TmpComid.ToString();
							database.UpdateData(Sqlstr_UpdateData);
						}
					}
					if (TRd_Security != null) TRd_Security.Close();
				}
			}
			// Redirecting, rather than rebinding in place, reloads the same page with a fresh GET.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString()); 		
		}
		
		//密码管理
		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			string Param = "";
			
			// Builds a comma list of ticked ids: ticks on 5 and 9 give ",5,9", and Substring(1)
			// turns it into "5,9".
			for(int i=0;i<grd_CompanyList.Items.Count;i++)
			{
				int TmpComid = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				CheckBox chk_Comid = (CheckBox)(grd_CompanyList.Items[i].FindControl("chk_Comid"));
					
				if(chk_Comid.Checked)
					Param = Param + "," + TmpComid.ToString();
			}	
			if(Param.Length > 0)
				Param = Param.Substring(1);
			else
			{
			    // With nothing ticked, the browser gets an alert and goes back, and return stops
			    // the redirect below.
			    Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
			    return;
		    }
			
			// PrevUrl carries this path and page number so the target page can return here; Param
			// stays a separate query parameter, because a second "?" inside a value does not start
			// a new query.
			Response.Redirect("Company_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+Param);
		}

		//发送邮件
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			string Param = "";
			
			for(int i=0;i<grd_CompanyList.Items.Count;i++)
			{
				int TmpComid = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				CheckBox chk_Comid = (CheckBox)(grd_CompanyList.Items[i].FindControl("chk_Comid"));
					
				if(chk_Comid.Checked)
					Param = Param + "," + TmpComid.ToString();
			}	
			if(Param.Length > 0)
				Param = Param.Substring(1);
			else
			{
			    Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
			    return;
		    }
			
			// Passes the ticked ids the same way as btn_Password_Click, here to the mail page.
			Response.Redirect("Company_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+Param);
		}

		//企业删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{			
			for(int i=0;i<grd_CompanyList.Items.Count;i++)
			{
				int TmpComid = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				CheckBox chk_Comid = (CheckBox)(grd_CompanyList.Items[i].FindControl("chk_Comid"));
					
				if(chk_Comid.Checked)
				{				
					// Each ticked company is deleted on its own call, and then the same page
					// number is reloaded; if that page no longer exists, Super_Row shows page 1.
					offices.Offices_Company_Delete(TmpComid.ToString());				
				}
			}	
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString()); 
		}

	}
}
