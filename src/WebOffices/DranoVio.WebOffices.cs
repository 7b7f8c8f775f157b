/*
 * Shows back-office staff a paged grid of company accounts returned by CL.Offices_Company_Vip, and
 * runs bulk actions on the rows they tick. Every request first passes MenuData, which sends the
 * user to Login.aspx or Error.aspx unless the session holds a manager login that
 * CL.Security_Manage_Valid accepts and a menu set containing "0202". On the first request LoadData
 * binds the page named by the PageNo query value, and CompanyList_ItemDataBound fills in each
 * row's number, job count and status. Postbacks don't rebind, so the button handlers read the
 * ticked rows and their DataKeys from the grid as restored from view state. Each handler ends by
 * redirecting, either back to the same page number or to Company_Password.aspx or
 * Company_SendMail.aspx with the chosen ids.
 */
using System;
using System.Configuration;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Caching;
using System.Web.Mail;
using DranoVio.Components;
namespace DranoVio.WebOffices
{
	///<summary>
	///Company_Vip 的摘要说明。
	///</summary>
	public class Company_Vip : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.DataGrid grd_CompanyList;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_SendMail;
		protected System.Web.UI.WebControls.Button btn_NoVip;
		protected System.Web.UI.WebControls.Button btn_Password;
		public Company_Vip()
		{}
		/// <summary>
		/// These helper objects are created with each page instance, so every request gets its own
		/// set, shared by the handlers below.
		/// </summary>
		Publics pub = new Publics();
		Offices CL = new Offices();	
		Systems SL = new Systems();
		Database DL = new Database();
		CompanyDB CDL = new CompanyDB();	
		/// <summary>
		/// MenuData runs on every request, postback or not, so its checks come before any button
		/// handler. Loading the list and adding the confirm prompts happen only on the first
		/// request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			MenuData();
			if(!IsPostBack)
			{
				LoadData();
				// The onclick script returns the user's answer to confirm, so choosing Cancel
				// stops the postback and the server handler never runs.
				this.btn_NoVip.Attributes.Add("onclick", "return confirm('确认取消选中企业的收费资格？');");
				this.btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
			}
		}

		//权限检验
		private void MenuData()
		{
			// All three session values must be present. If any is missing, the session is
			// abandoned and the browser is sent to Login.aspx.
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string UserName=Session["SuperName"].ToString();
				string PassWord=Session["SuperCode"].ToString();
				string MenuSet=Session["SuperSet"].ToString();
				if(CL.Security_Manage_Valid(UserName,PassWord))
				{
					// A valid login still needs "0202" somewhere in the menu set string.
					// Error.aspx shows the no-permission text for Param 9001. Response.Redirect
					// ends the response here, so Page_Load never reaches LoadData.
					if(MenuSet.IndexOf("0202")<0){Response.Redirect("Error.aspx?Param=9001");}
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
		/// <summary>
		/// InitializeComponent attaches Page_Load to the Load event; without it Page_Load would
		/// never run.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		///<summary>
		///设计器支持所需的方法 - 不要使用代码编辑器修改
		///此方法的内容。
		///</summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//加载数据
		private void LoadData()
		{
			// The argument "0" goes unchanged to CL.Offices_Company_Vip. Whatever view comes back
			// is what PagedDataSource splits into pages of 15.
			string Sql="0";
			DataView dvCompanyList=CL.Offices_Company_Vip(Sql);
			PagedDataSource objPds=new PagedDataSource();
			objPds.DataSource=dvCompanyList;
			objPds.AllowPaging=true;
			objPds.PageSize=15;
			int iPageNo=1;
			if(Request.Params["PageNo"]!=null)
			{
				string PageNo=pub.ReplaceString(Request.Params["PageNo"].ToString());
				// A requested page is used only when it is numeric and within 1..PageCount;
				// otherwise page 1 is shown. Example: 40 rows make 3 pages, so PageNo=5 or
				// PageNo=abc both show page 1.
				if(pub.IsNumeric(PageNo) && Convert.ToInt32(PageNo)>=1 && Convert.ToInt32(PageNo)<=objPds.PageCount) 
					iPageNo=Convert.ToInt32(PageNo);
			}
			// CurrentPageIndex is zero-based, so page 3 becomes index 2.
			objPds.CurrentPageIndex=iPageNo-1;
			// Shows total rows, page count and current page, with the numbers in red.
			lbl_Page.Text="共<font color=#ff0000>"+dvCompanyList.Count+"</font>条 分<font color=#ff0000>"+objPds.PageCount
				+"</font>页 | 当前<font color=#ff0000>"+iPageNo+"</font>页";
			// This must be set before DataBind below, because CompanyList_ItemDataBound reads
			// txt_PageNo to number the rows.
			txt_PageNo.Text=iPageNo.ToString();

			// On the first page, First and Prev get no URL and are only greyed out. Next and Last
			// are treated the same way on the last page.
			if(!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(iPageNo-1);
			}
			else
			{
				this.hyl_First.ForeColor=Color.Gray;
				this.hyl_Prev.ForeColor=Color.Gray;
			}
			if(!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(iPageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds.PageCount;
			}
			else
			{
				this.hyl_Next.ForeColor=Color.Gray;
				this.hyl_Last.ForeColor=Color.Gray;
			}	
			grd_CompanyList.DataSource=objPds;
			grd_CompanyList.DataBind();
			dvCompanyList.Dispose();
		}

		protected void CompanyList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are filled in.
			if(e.Item.ItemIndex>=0)
			{
				Label lbl_JobCount=(Label)e.Item.FindControl("lbl_JobCount");
				// Fields are read by position: column 0 is used as the company id, and columns 8
				// and 9 are parsed as start and end dates. The column order of the returned rows
				// must therefore stay fixed.
				string Comid=((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();	
				string TotalCount;
			    string BeginDate=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string EndDate=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();

				int iPageNo=1;
				if(pub.IsNumeric(txt_PageNo.Text.ToString())) iPageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
				// The row number runs on across pages: (page-1)*15 + ItemIndex + 1. On page 3 the
				// fifth row (ItemIndex 4) shows 35. The 15 must match PageSize in LoadData.
				e.Item.Cells[0].Text=Convert.ToString((iPageNo-1)*15+e.Item.ItemIndex+1);

				string strSQL;
				strSQL="Select Count(*) From [bst_Company_Job] Where Comid="+Comid.ToString();
				// A job count of zero is shown as plain text. Any other count becomes a link to
				// Job_User.aspx for this company.
				SqlDataReader objDr=DL.ReaderRow(strSQL);
				if(objDr!=null)
				{
					TotalCount=objDr.GetValue(0).ToString();
					if(TotalCount=="0")
						lbl_JobCount.Text=TotalCount;
					else
						lbl_JobCount.Text="<a href=Job_User.aspx?Comid="+Comid+" class=uline>"+TotalCount+"</a>";
				}
				objDr.Close();

				// Dates are compared by day only, so an account whose EndDate is today still shows
				// "正常" (normal). Outside the range the cell shows "过期" (expired) in red.
				if(Convert.ToDateTime(BeginDate).Date<=DateTime.Now.Date && Convert.ToDateTime(EndDate).Date>=DateTime.Now.Date)
					e.Item.Cells[7].Text="正常";
				else
				{
					e.Item.Cells[7].Text="过期";
					e.Item.Cells[7].ForeColor=Color.Red;
				}
			}
		}

		//转到指定页
		protected void btn_GoPage_Click(Object sender, EventArgs e)
		{
			// The typed value is only passed through pub.ReplaceString and redirected. LoadData on
			// the next request range-checks it and falls back to page 1.
			string PageNo=pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PageNo.ToString());
		}
		
		//取消VIP资格
		protected void btn_NoVip_Click(Object sender, EventArgs e)
		{		
			int iComid;
			string Sql;
			string TermUnit="month";
			string Setting="";
			// These defaults (3 months, 5 jobs, 5 resumes, empty setting) stand only when
			// CDL.Company_Service_Read returns no row for level 1.
			int Levelid=1;
			int TermNum=3;
			int JobNum=5;
			int ResumeNum=5;

			//会员等级
			SqlDataReader objDr=CDL.Company_Service_Read(Levelid.ToString());
			if(objDr.Read())
			{
				Setting=objDr["Setting"].ToString();
				TermNum=Convert.ToInt32(objDr["Terms"].ToString());
				TermUnit=objDr["TermUnit"].ToString();
				JobNum=Convert.ToInt32(objDr["JobNum"].ToString());
				ResumeNum=Convert.ToInt32(objDr["ResumeNum"].ToString());
			}
			objDr.Close();
			// TermUnit goes unquoted into DateAdd as the datepart, so any value that is not
			// letters only is replaced by month.
			if(!Regex.IsMatch(TermUnit,"^[A-Za-z]+$")) TermUnit="month";

			// Items and DataKeys share indexes, so DataKeys[i] is the id of row i. Only ticked
			// rows are changed.
			for(int i=0;i<grd_CompanyList.Items.Count;i++)
			{						
				iComid=Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				CheckBox chk=(CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
				
				if(chk.Checked)
				{
					Sql="Select UserLevel From [bst_Company_Account] Where Comid="+iComid.ToString();
					// The account is updated only when DL.ReaderFlag returns true for this select.
					if(DL.ReaderFlag(Sql))
					{
						// Resets the account to level 1. BeginDate becomes now, and EndDate
						// becomes now plus TermNum units of TermUnit, so month and 3 give three
						// months ahead. Both the totals and the current job and resume counts are
						// set to the level's numbers. Single quotes in Setting are doubled so it
						// stays a single SQL string literal.
						Sql="Update [bst_Company_Account] Set UserLevel="+Levelid.ToString()
							+",UserSetting='"+Setting.Replace("'","''")+"',BeginDate=Getdate(),EndDate=DateAdd("+TermUnit+","+TermNum.ToString()+",Getdate()),JobTotal="+JobNum.ToString()
							+",ResumeTotal="+ResumeNum.ToString()+",JobNum="+JobNum.ToString()+",ResumeNum="+ResumeNum.ToString()+" Where Comid="+iComid.ToString();
						DL.UpdateData(Sql);
					}
					objDr.Close();
				}
			}
			// Reloads the same page number so the grid shows the changed accounts.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		//发送密码
		protected void btn_Password_Click(Object sender, EventArgs e)
		{		
			string Param="";
			int i,iComid;
			CheckBox chk;

			// Ticked ids are joined with a leading comma that is stripped below: ids 12 and 40
			// give ",12,40", then "12,40".
			for(i=0;i<grd_CompanyList.Items.Count;i++)
			{						
				iComid=Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				chk=(CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
				
				if(chk.Checked)Param=Param+","+iComid.ToString();
			}
			if(Param.Length>0)
				Param=Param.Substring(1);
			else
			{
				// With nothing ticked, a script shows an alert ("请选择企业！", choose a company) and
				// steps back in history, and no redirect happens.
				Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
				return;
			}
			// The query is split at each &, so the target reads PrevUrl as "list path?PageNo=n"
			// and Param as its own value, e.g. Param=12,40.
			Response.Redirect("Company_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString() 
				+ "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + Param );
		}

		//发送邮件
		protected void btn_SendMail_Click(Object sender, EventArgs e)
		{		
			// Builds the id list the same way as btn_Password_Click and hands it to
			// Company_SendMail.aspx in the same PrevUrl form.
			string Param="";
			int i,iComid;
			CheckBox chk;

			for(i=0;i<grd_CompanyList.Items.Count;i++)
			{						
				iComid=Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				chk=(CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
				
				if(chk.Checked)Param=Param+","+iComid.ToString();
			}
			if(Param.Length>0)
				Param=Param.Substring(1);
			else
			{
				Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
				return;
			}
			Response.Redirect("Company_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString() 
				+ "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + Param );
		}

		//删除企业用户
		protected void btn_Delete_Click(Object sender, EventArgs e)
		{		
			int i,iComid;
			CheckBox chk;

			for(i=0;i<grd_CompanyList.Items.Count;i++)
			{						
				iComid=Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				chk=(CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
				
				// Each ticked id is passed to CL.Offices_Company_Delete one at a time, and then
				// the same page number is reloaded.
				if(chk.Checked)CL.Offices_Company_Delete(iComid.ToString());				
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
