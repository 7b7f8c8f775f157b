/*
 * Renders an admin list of person accounts fifteen to a page and lets the operator act on the rows
 * ticked in the grid. Every request first passes Security_Manage, which either lets it through or
 * redirects. On first load, Person_Browse binds the current page and writes its number into
 * txt_PageNo. PersonList_ItemDataBound then reads that number while binding to format each row.
 * The button handlers run on postback and pair each DataKeys entry with its chk_Perid checkbox by
 * row index. They then change the Flag column, delete, or hand the chosen ids to another page, and
 * end with a redirect unless Password or SendMail find nothing ticked.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;
	
	public class Person_All : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First, hyl_Prev, hyl_Next, hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete, btn_Flag, btn_NoFlag;
		protected System.Web.UI.WebControls.Button btn_SendMail, btn_Auditing, btn_Password;
		protected System.Web.UI.WebControls.DataGrid grd_PersonList;

		/// <summary>
		/// Component objects created with each page instance and used for the session check,
		/// lookups, updates and deletes.
		/// </summary>
		private DranoVio.Components.Publics bll_Publics = new DranoVio.Components.Publics();
		private DranoVio.Components.Offices bll_Offices = new DranoVio.Components.Offices();
		private DranoVio.Components.Systems bll_Systems = new DranoVio.Components.Systems();
		private DranoVio.Components.Database bll_Database = new DranoVio.Components.Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs before the IsPostBack test, so button postbacks are checked too;
			// Response.Redirect(url) ends the response, so a rejected request never reaches
			// Person_Browse or a click handler.
			Security_Manage();
			if(! this.Page.IsPostBack)
			{
				// The grid is bound only on first load; on postback its rows come back from view
				// state, which the click handlers need in order to read DataKeys and checkbox
				// states.
				Person_Browse();
				// The confirm script returns false when the user cancels, which stops the button's
				// postback.
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中记录的审核资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		private void Security_Manage()
		{
			// All three session values must be present; if any is missing the session is abandoned
			// and the user goes to Login.aspx.
			if((Session["SuperName"] != null) && (Session["SuperCode"] != null) && (Session["SuperSet"] != null))
			{
				string strSuperName = Session["SuperName"].ToString();
				string strSuperCode = Session["SuperCode"].ToString();
				string strSuperSet = Session["SuperSet"].ToString();
				// Name and code are validated again on every request, then the permission string
				// must contain "0301" somewhere, tested as a substring, or the request goes to the
				// error page.
				if(bll_Offices.Security_Manage_Valid(strSuperName,strSuperCode))
				{
					if(strSuperSet.IndexOf("0301") < 0)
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
		protected override void OnInit(EventArgs e)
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
		/// Loads the rows through Offices_Person_All with operation "0", wraps them in a
		/// PagedDataSource of 15 rows, and picks the page from the PageNo query value. Anything
		/// non-numeric, below 1 or above PageCount falls back to page 1: with 40 rows PageCount is
		/// 3, so PageNo=5 shows page 1 and PageNo=3 shows rows 31 to 40.
		/// </summary>
		private void Person_Browse()
		{
			string strOperate="0";
			DataView dv_Person = bll_Offices.Offices_Person_All(strOperate);
			
			PagedDataSource ps=new PagedDataSource();
			ps.DataSource=dv_Person;
			ps.AllowPaging=true;
			ps.PageSize=15;
			
			int intCurrentPage = 1;
			string strCurrentPage;
			if(Request.Params["PageNo"] != null)
			{
				strCurrentPage = bll_Publics.ReplaceString(Request.Params["PageNo"].ToString());
				if(bll_Publics.IsNumeric(strCurrentPage))
				{
					if((Convert.ToInt32(strCurrentPage)>=1) && (Convert.ToInt32(strCurrentPage)<=ps.PageCount))
					{
						intCurrentPage=Convert.ToInt32(strCurrentPage);
					}
				}
			}
			
			// PagedDataSource counts pages from zero while PageNo counts from one.
			ps.CurrentPageIndex=intCurrentPage-1;
			lbl_Page.Text="共<font color=#ff0000>" + dv_Person.Count.ToString() + "</font>条 分<font color=#ff0000>" + ps.PageCount.ToString() + "</font>页" + " | 当前<font color=#ff0000>" + intCurrentPage.ToString() + "</font>页";
			// Must be set before DataBind: PersonList_ItemDataBound reads it to number rows, and
			// the click handlers send it back in their redirects.
			txt_PageNo.Text = intCurrentPage.ToString();
			
			// At the ends the links keep no NavigateUrl and are only greyed; when there is a
			// single page, all four are greyed.
			if(!ps.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intCurrentPage - 1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			
			if(!ps.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intCurrentPage + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + ps.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			
			grd_PersonList.DataSource=ps;
			grd_PersonList.DataBind();
			// Disposed only after DataBind has built the grid items from it.
			dv_Person.Dispose();
		}
		
		/// <summary>
		/// ItemIndex is -1 for header, footer and pager items, so only data rows are formatted.
		/// </summary>
		protected void PersonList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex >= 0)
			{
				Label lbl_ResumeNum = (Label)e.Item.FindControl("lbl_ResumeNum");
				
				// Fields are read by position in the bound row, so the column order returned by
				// Offices_Person_All must stay matched to these indexes.
				string strPerid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string strResumeNum = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strSex = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strDegree = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string strCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string strInland = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string strFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				
				int intCurrentPage = 1;
				if(bll_Publics.IsNumeric(txt_PageNo.Text.ToString()))
				{
					intCurrentPage = Convert.ToInt32(txt_PageNo.Text.ToString());
				}

				// Running row number across pages: on page 2 the fifth row (ItemIndex 4) shows
				// (2-1)*15+4+1 = 20. The 15 must equal PageSize in Person_Browse.
				e.Item.Cells[0].Text = Convert.ToString((intCurrentPage-1)*15 + e.Item.ItemIndex+1);
				e.Item.Cells[3].Text = bll_Publics.Person_Sex(strSex);
				e.Item.Cells[4].Text = bll_Systems.System_Degree_Read(strDegree,"1");
				e.Item.Cells[5].Text = bll_Systems.System_Place_Read(strCity,strInland,"1");
				
				// A count of "0" stays plain text; any other count becomes a link to
				// Person_Resume_User.aspx for that Perid.
				if(strResumeNum == "0")
				{
					lbl_ResumeNum.Text=strResumeNum;
				}
				else
				{
					lbl_ResumeNum.Text="<a href=Person_Resume_User.aspx?Perid=" + strPerid + " class=uline>" + strResumeNum + "</a>";
				}
				
				// Only "1" shows a check mark; any other value, empty included, shows a red cross.
				if(strFlag == "1")
				{
					e.Item.Cells[9].Text="√";
				}
				else
				{
					e.Item.Cells[9].Text="×";
					e.Item.Cells[9].ForeColor=Color.Red;
				}
			}
		}

		/// <summary>
		/// Redirects instead of rebinding, so Person_Browse validates the typed number on the next
		/// request and bad input lands on page 1.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string strPageNo = bll_Publics.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPageNo.ToString());
		}
		
		// 批量审核 //
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			// Rows and DataKeys share the index n; each ticked row gets its own Flag=1 update, and
			// with nothing ticked only the redirect back happens.
			for(int n=0;n<grd_PersonList.Items.Count;n++)
			{
				int intPerid = Convert.ToInt32(grd_PersonList.DataKeys[n].ToString());
				CheckBox chk_Perid = (CheckBox)grd_PersonList.Items[n].FindControl("chk_Perid");
				if(chk_Perid.Checked)
				{
					bll_Database.UpdateData("Update [bst_Person_Account] Set Flag=1 Where Perid=" + intPerid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
		
		// 批量撤销 //
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			// Same walk as btn_Flag_Click, setting Flag back to 0 for each ticked row.
			for(int n=0;n<grd_PersonList.Items.Count;n++)
			{
				int intPerid = Convert.ToInt32(grd_PersonList.DataKeys[n].ToString());
				CheckBox chk_Perid = (CheckBox)grd_PersonList.Items[n].FindControl("chk_Perid");
				if(chk_Perid.Checked)
				{
					bll_Database.UpdateData("Update [bst_Person_Account] Set Flag=0 Where Perid=" + intPerid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
		
		// 密码设置 //
		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			// Builds a comma list with a leading comma and drops it afterwards: ticked ids 7 and
			// 12 give ",7,12" and then "7,12".
			string strParam = "";
			for(int n=0;n<grd_PersonList.Items.Count;n++)
			{
				int intPerid = Convert.ToInt32(grd_PersonList.DataKeys[n].ToString());
				CheckBox chk_Perid = (CheckBox)grd_PersonList.Items[n].FindControl("chk_Perid");
				if(chk_Perid.Checked)
				{
					strParam = strParam + "," + intPerid.ToString();
				}
			}
			if(strParam.Length > 0)
			{
				strParam = strParam.Substring(1);
			}
			else
			{
				// With nothing ticked, a script alerts and steps the browser back, and the method
				// returns before any redirect.
				Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
				return;
			}
			// PrevUrl is not encoded, so its ?PageNo=N stays inside PrevUrl while &Param reads as
			// a separate parameter of Person_Password.aspx.
			Response.Redirect("Person_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + strParam);
		}

		// 发送邮件 //
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			// Same selection and empty check as btn_Password_Click, ending at
			// Person_SendMail.aspx.
			string strParam = "";
			for(int n=0;n<grd_PersonList.Items.Count;n++)
			{
				int intPerid = Convert.ToInt32(grd_PersonList.DataKeys[n].ToString());
				CheckBox chk_Perid = (CheckBox)grd_PersonList.Items[n].FindControl("chk_Perid");
				if(chk_Perid.Checked)
				{
					strParam = strParam + "," + intPerid.ToString();
				}
			}
			if(strParam.Length > 0)
			{
				strParam = strParam.Substring(1);
			}
			else
			{
				Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
				return;
			}
			Response.Redirect("Person_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + strParam);
		}

		// 批量删除 //
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			// Each ticked id goes to Offices_Person_Delete in its own call. After the reload,
			// Person_Browse falls back to page 1 if the deletions pushed PageCount below the old
			// PageNo.
			for(int n=0;n<grd_PersonList.Items.Count;n++)
			{
				int intPerid = Convert.ToInt32(grd_PersonList.DataKeys[n].ToString());
				CheckBox chk_Perid = (CheckBox)grd_PersonList.Items[n].FindControl("chk_Perid");
				if(chk_Perid.Checked)
				{
					bll_Offices.Offices_Person_Delete(intPerid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
