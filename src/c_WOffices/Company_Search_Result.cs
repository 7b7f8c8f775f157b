/*
 * An ASP.NET admin page that lists companies matching query-string filters in a paged grid and
 * runs bulk actions on the rows the user ticks. Page_Load checks the session login, and on the
 * first request Company_Search reads the filters, gets a DataView from Offices, shows it 15 rows
 * per page and builds first/prev/next/last links that carry the same filters.
 * CompanyList_ItemDataBound fills in each row's running number, job count and state mark. The
 * button handlers read the ticked chk_Comid boxes through DataKeys, then update accounts, delete
 * companies, or redirect to other pages with a comma-separated id list.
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

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Company_Search_Result 的摘要说明。
	/// </summary>
	public class Company_Search_Result : System.Web.UI.Page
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

		/// <summary>
		/// Set from Session["Subid"] on every load and passed to Offices_Company_Search to scope
		/// the results.
		/// </summary>
		public string pub_Subid;
		private Publics pub = new Publics();
		private Offices off = new Offices();
		private Systems sys = new Systems();
		private Database dbs = new Database();
		private CompanyDB compdb = new CompanyDB();

		public Company_Search_Result()
		{
		}

		// 在此处放置用户代码以初始化页面
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect(url) ends the response, so the ToString below is not reached when
			// Subid is missing.
			if (Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid = Session["Subid"].ToString();
			// Runs on postbacks too, so every button handler also requires a valid login.
			Super_Validation();
			// The grid is bound only on the first load; on postback it is restored from view
			// state, which is what lets the handlers read DataKeys and the checkboxes.
			if(!Page.IsPostBack)
			{
				Company_Search();
				// Returning false from the confirm dialog cancels the delete postback.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		/// <summary>
		/// Needs both SuperName and Subid in session, and Offices must accept the pair; any other
		/// case goes to Login.aspx.
		/// </summary>
		private void Super_Validation()
		{
			if (Session["SuperName"] != null && Session["Subid"] != null)
			{
				string strSuperName = Session["SuperName"].ToString();
				string strSuperNum = Session["Subid"].ToString();
				if (!off.System_Subweb_Valid(strSuperName,strSuperNum))
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
		}

		#region Web窗体设计器生成的代码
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

		private void Company_Search()
		{
			//Get Requests Params
			string strTrade = "0";
			string strProperty = "0";
			string strEmployee = "0";
			string strWorkPlace = "0";
			string strRegDate = "0";
			string strKey = "";
			// Each numeric filter stays "0" unless the request value passes IsNumeric; Key is free
			// text and is taken whenever present.
			if (Request.Params["Trade"] != null && pub.IsNumeric(Request.Params["Trade"].ToString()))
				strTrade = pub.ReplaceString(Request.Params["Trade"].ToString());
			if (Request.Params["Property"] != null && pub.IsNumeric(Request.Params["Property"].ToString()))
				strProperty = pub.ReplaceString(Request.Params["Property"].ToString());
			if (Request.Params["Employee"] != null && pub.IsNumeric(Request.Params["Employee"].ToString()))
				strEmployee = pub.ReplaceString(Request.Params["Employee"].ToString());
			if (Request.Params["WorkPlace"] != null && pub.IsNumeric(Request.Params["WorkPlace"].ToString()))
				strWorkPlace = pub.ReplaceString(Request.Params["WorkPlace"].ToString());
			if (Request.Params["RegDate"] != null && pub.IsNumeric(Request.Params["RegDate"].ToString()))
				strRegDate = pub.ReplaceString(Request.Params["RegDate"].ToString());
			if (Request.Params["Key"] != null)
				strKey = pub.ReplaceString(Request.Params["Key"].ToString());
			//Datagrid Paged
			DataView myDataView = off.Offices_Company_Search(strTrade,strProperty,strEmployee,strWorkPlace,strRegDate,strKey,pub_Subid);
			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource = myDataView;
			objPds.AllowPaging = true;
			// The page size 15 is also hard-coded in the row numbering in
			// CompanyList_ItemDataBound, so both must change together.
			objPds.PageSize = 15;				
			int intPageNo = 1;
			string sPageNo;
			if (Request.Params["PageNo"] != null)
			{	
				sPageNo = pub.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo is used only if numeric and within 1..PageCount, otherwise page 1 is
				// shown; e.g. 40 rows give 3 pages, so PageNo=5 falls back to 1.
				if (pub.IsNumeric(sPageNo) && System.Convert.ToInt32(sPageNo) >= 1 && System.Convert.ToInt32(sPageNo) <= objPds.PageCount)
					intPageNo = System.Convert.ToInt32(sPageNo);
			}
			// CurrentPageIndex is zero-based, hence the minus one.
			objPds.CurrentPageIndex = intPageNo - 1;
			lbl_Page.Text = "共<font color=#ff0000>" + myDataView.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + intPageNo.ToString() + "</font>页";
			// ItemDataBound reads this box back to number the rows, so it must be set before
			// DataBind below.
			txt_PageNo.Text = intPageNo.ToString();
			if (!objPds.IsFirstPage)
			{	
				// Key is URL-encoded because it is free text; the numeric filters go in as they
				// are.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Trade=" + strTrade + "&Property=" + strProperty + "&Employee=" + strEmployee + "&WorkPlace=" + strWorkPlace + "&RegDate=" + strRegDate + "&Key=" + Server.UrlEncode(strKey) + "&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Trade=" + strTrade + "&Property=" + strProperty + "&Employee=" + strEmployee + "&WorkPlace=" + strWorkPlace + "&RegDate=" + strRegDate + "&Key=" + Server.UrlEncode(strKey) + "&PageNo=" + System.Convert.ToString(intPageNo-1);
			}
			else
			{
				// On the first page these links get no NavigateUrl and are only greyed out; the
				// same applies to Next and Last on the last page.
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}				
			if (!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Trade=" + strTrade + "&Property=" + strProperty + "&Employee=" + strEmployee + "&WorkPlace=" + strWorkPlace + "&RegDate=" + strRegDate + "&Key=" + Server.UrlEncode(strKey) + "&PageNo=" + System.Convert.ToString(intPageNo+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Trade=" + strTrade + "&Property=" + strProperty + "&Employee=" + strEmployee + "&WorkPlace=" + strWorkPlace + "&RegDate=" + strRegDate + "&Key=" + Server.UrlEncode(strKey) + "&PageNo=" + objPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}
			grd_CompanyList.DataSource = objPds;
			grd_CompanyList.DataBind();
			// Disposed only after DataBind has read the rows for the current page.
			myDataView.Dispose();
		}
		

		protected void CompanyList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are filled. Column 0 of
			// the row is the company id and column 6 its state.
			if (e.Item.ItemIndex >= 0)
			{
				Label lbl_JobCount = (Label)e.Item.FindControl("lbl_JobCount");
				SqlDataReader dr;
				string strComid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string strJobCount, strCompanyState;
				strCompanyState = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				int intPageNo = 1;
				if (pub.IsNumeric(txt_PageNo.Text.ToString()))
					intPageNo = System.Convert.ToInt32(txt_PageNo.Text.ToString());
				// Running number across pages: on page 3 the third row (index 2) gets (3-1)*15+2+1
				// = 33.
				e.Item.Cells[0].Text = System.Convert.ToString((intPageNo-1)*15+e.Item.ItemIndex+1);
				// One count query per row, so a full page runs 15 extra queries. A count of 0 is
				// shown as plain text; any other count links to Job_User.aspx for that company.
				string sSql = "Select Count(*) From [bst_Company_Job] Where Comid=" + strComid.ToString();
				dr = dbs.ReaderRow(sSql);
				if (dr != null)
				{
					strJobCount = dr.GetValue(0).ToString();
					if (strJobCount == "0")
						lbl_JobCount.Text = strJobCount;
					else
						lbl_JobCount.Text = "<a href=Job_User.aspx?Comid=" + strComid + " class=uline>" + strJobCount + "</a>";
				}
				dr.Close();
				// State 1 shows a tick, 2 a grey dash, and any other value leaves cell 6 blank.
				if (strCompanyState == "1")
					e.Item.Cells[6].Text = "√";
				else if (strCompanyState == "2")
				{
					e.Item.Cells[6].Text = "-";
					e.Item.Cells[6].ForeColor = Color.Gray;
				}
				else
					e.Item.Cells[6].Text = "";
			}
		}

		/// <summary>
		/// Reads the filters the same way as Company_Search and redirects with the typed page
		/// number. Company_Search then validates that number, so an out-of-range or non-numeric
		/// entry shows page 1.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string sPage;
			//Get Requests Params
			string strTrade = "0";
			string strProperty = "0";
			string strEmployee = "0";
			string strWorkPlace = "0";
			string strRegDate = "0";
			string strKey = "";
			if (Request.Params["Trade"] != null && pub.IsNumeric(Request.Params["Trade"].ToString()))
				strTrade = pub.ReplaceString(Request.Params["Trade"].ToString());
			if (Request.Params["Property"] != null && pub.IsNumeric(Request.Params["Property"].ToString()))
				strProperty = pub.ReplaceString(Request.Params["Property"].ToString());
			if (Request.Params["Employee"] != null && pub.IsNumeric(Request.Params["Employee"].ToString()))
				strEmployee = pub.ReplaceString(Request.Params["Employee"].ToString());
			if (Request.Params["WorkPlace"] != null && pub.IsNumeric(Request.Params["WorkPlace"].ToString()))
				strWorkPlace = pub.ReplaceString(Request.Params["WorkPlace"].ToString());
			if (Request.Params["RegDate"] != null && pub.IsNumeric(Request.Params["RegDate"].ToString()))
				strRegDate = pub.ReplaceString(Request.Params["RegDate"].ToString());
			if (Request.Params["Key"] != null)
				strKey = pub.ReplaceString(Request.Params["Key"].ToString());
			sPage = pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Trade=" + strTrade + "&Property=" + strProperty + "&Employee=" + strEmployee + "&WorkPlace=" + strWorkPlace + "&RegDate=" + strRegDate + "&Key=" + Server.UrlEncode(strKey) + "&PageNo=" + sPage.ToString());
		}

		/// <summary>
		/// Loads the level-1 service plan. If no row is found it falls back to 2 months, 3 jobs and
		/// 0 resumes.
		/// </summary>
		protected void btn_Auditing_Click(object sender, System.EventArgs e)
		{
			string sSql;
			string strTermUnit = "month";
			string strSetting = "";
			int intLevel = 1;
			int intTerms = 2;
			int intJobNum = 3;
			int intResumeNum = 0;
			SqlDataReader dr = compdb.Company_Service_Read(intLevel.ToString());
			if (dr.Read())
			{
				strSetting = dr["Setting"].ToString();
				intTerms = System.Convert.ToInt32(dr["Terms"].ToString());
				strTermUnit = dr["TermUnit"].ToString();
				intJobNum = System.Convert.ToInt32(dr["JobNum"].ToString());
				intResumeNum = System.Convert.ToInt32(dr["ResumeNum"].ToString());
			}
			dr.Close();
			int i;
			int intComid;
			CheckBox cb;
			for (i=0;i<grd_CompanyList.Items.Count;i++)
			{		
				// DataKeys[i] lines up with Items[i] because both come from the current page of
				// the grid.
				intComid = System.Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				cb = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
				if (cb.Checked)
				{
					sSql = "Select UserLevel From [bst_Company_Account] Where Comid=" + intComid.ToString();
					dr = dbs.ReaderRow(sSql);
					// Only companies still at UserLevel 0 are upgraded; accounts already above
					// level 0 are left unchanged.
					if (dr != null && dr["UserLevel"].ToString() == "0")
					{	
						// Sets the level and setting, starts the term now and ends it Terms
						// TermUnits later through DateAdd, and sets both the totals and the
						// remaining counts to the plan values.
						sSql = "Update [bst_Company_Account] Set UserLevel=" + intLevel.ToString() + 
							",UserSetting='" + strSetting + "'" + 
							",BeginDate=Getdate(),EndDate=DateAdd(" + strTermUnit + "," + intTerms.ToString() + ",Getdate())" + 
							",JobTotal=" + intJobNum.ToString() + 
							",ResumeTotal=" + intResumeNum.ToString() + 
							",JobNum=" + intJobNum.ToString() + 
							",ResumeNum=" + intResumeNum.ToString() + 
							" Where Comid=" + intComid.ToString();
						dbs.UpdateData(sSql);
					}
					dr.Close();
				}
			}
			// Redirecting to the same URL rebuilds the list from fresh data with the same filters
			// and page.
			Response.Redirect(Request.RawUrl);
		}

		/// <summary>
		/// Joins the ticked ids as ",12,45" and then drops the leading comma to get "12,45".
		/// </summary>
		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			string strParam = "";
			int i;
			int intComid;
			CheckBox cb;
			for (i=0;i<grd_CompanyList.Items.Count;i++)
			{		
				intComid = System.Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				cb = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
				if (cb.Checked)
					strParam = strParam + "," + intComid.ToString();
			}
			if (strParam.Length > 0)
				strParam = strParam.Substring(1);
			else
			{
				// If no company is ticked, it shows an alert, goes back in the browser and skips
				// the redirect.
				Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
				return;
			}
			// PrevUrl carries only the path and page number, not the search filters.
			Response.Redirect("Company_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + strParam);
		}

		/// <summary>
		/// Builds the same id list as btn_Password_Click and sends it to Company_SendMail.aspx.
		/// </summary>
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			string strParam = "";
			int i;
			int intComid;
			CheckBox cb;
			for (i=0;i<grd_CompanyList.Items.Count;i++)
			{		
				intComid = System.Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				cb = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
				if (cb.Checked)
					strParam = strParam + "," + intComid.ToString();
			}
			if (strParam.Length > 0)
				strParam = strParam.Substring(1);
			else
			{
				Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
				return;
			}
			Response.Redirect("Company_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + strParam);
		}

		/// <summary>
		/// Deletes each ticked company with a separate Offices_Company_Delete call, then reloads
		/// the same URL.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			int i;
			int intComid;
			CheckBox cb;
			for (i=0;i<grd_CompanyList.Items.Count;i++)
			{		
				intComid = System.Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				cb = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
				if (cb.Checked)
					off.Offices_Company_Delete(intComid.ToString());
			}
			Response.Redirect(Request.RawUrl);
		}
	}
}
