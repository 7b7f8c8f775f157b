/*
 * Shows the companies that match search criteria read from the query string, 15 to a page, with
 * pager links that carry the same criteria. Each grid row gets a serial number, a job count and a
 * status mark. Buttons act on the checked rows: they open accounts, delete companies, or pass the
 * checked IDs to the password and mail pages. The access check runs on every request, including
 * postbacks, before any handler runs.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	public class Company_Search_Result : System.Web.UI.Page
    {
		#region 定义变量及控件
		Publics DTPub = new Publics();
		Offices DTOff = new Offices();
		Systems DTSys = new Systems();
		Database DataConn = new Database();
		CompanyDB DBCom = new CompanyDB();
		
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
		protected System.Web.UI.WebControls.Button btn_Auditing;
		protected System.Web.UI.WebControls.Button btn_Password;
		#endregion

	    private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs before the IsPostBack test, so every button handler needs the "0204"
			// permission too. Response.Redirect ends the response, so a failed check stops the
			// request here.
			CheckAdminLogin();
			if (!Page.IsPostBack)
			{
				Company_Bind();
				// If the user cancels the confirm dialog it returns false, and the delete postback
				// is never sent.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		#region 检查管理员权限
		private void CheckAdminLogin()
		{
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string strSuperName=Session["SuperName"].ToString();
				string strSuperCode=Session["SuperCode"].ToString();
				string strSuperSet=Session["SuperSet"].ToString();
				if (DTOff.Security_Manage_Valid(strSuperName,strSuperCode) == true)
				{
					if(strSuperSet.IndexOf("0204")<0) Response.Redirect("Error.aspx?Param=9001");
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 列表
		private void Company_Bind()
		{
			// Each filter defaults to "0" when its parameter is missing or not numeric.
			// strEmailCheck is always "0" on this page.
			string strEmailCheck="0",strTrade="0",strProperty="0",strEmployee="0",strWorkPlace="0",strRegDate="0",strKey="";
			
			// Numeric filters are tested before ReplaceString. A value like "abc" leaves the
			// filter at "0", and Key is passed on without a numeric test.
			if (Request.Params["Trade"]	!= null && DTPub.IsNumeric(Request.Params["Trade"].ToString()))
			{
				strTrade=DTPub.ReplaceString(Request.Params["Trade"].ToString());
			}

			if (Request.Params["Property"]	!= null && DTPub.IsNumeric(Request.Params["Property"].ToString()))
			{
				strProperty=DTPub.ReplaceString(Request.Params["Property"].ToString());
			}

			if (Request.Params["Employee"]	!= null && DTPub.IsNumeric(Request.Params["Employee"].ToString()))
			{
				strEmployee=DTPub.ReplaceString(Request.Params["Employee"].ToString());
			}

			if (Request.Params["WorkPlace"]	!= null && DTPub.IsNumeric(Request.Params["WorkPlace"].ToString()))
			{
				strWorkPlace=DTPub.ReplaceString(Request.Params["WorkPlace"].ToString());
			}

			if (Request.Params["RegDate"]	!= null && DTPub.IsNumeric(Request.Params["RegDate"].ToString()))
			{
				strRegDate=DTPub.ReplaceString(Request.Params["RegDate"].ToString());
			}

			if (Request.Params["Key"]	!= null)
			{
				strKey=DTPub.ReplaceString(Request.Params["Key"].ToString());
			}

			DataView dvList = DTOff.Offices_Company_Search(strTrade,strProperty,strEmployee,strWorkPlace,strRegDate,strKey,strEmailCheck);
	
			//绑定数据显示分页
			PagedDataSource objPDS = new PagedDataSource();
			objPDS.DataSource = dvList;
			objPDS.AllowPaging = true;
			// The 15 here must match the 15 used for row numbering in CompanyList_ItemDataBound.
			objPDS.PageSize = 15;

			int intPageNo=1;
			if (Request.Params["PageNo"] !=null)
			{
				string strPageNo = DTPub.ReplaceString(Request.Params["PageNo"].ToString());
				// PageCount is only valid once DataSource and PageSize are set. A non-numeric or
				// out-of-range PageNo falls back to page 1: with 40 rows there are 3 pages, so
				// PageNo=5 shows page 1.
				if(DTPub.IsNumeric(strPageNo)==true && Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= objPDS.PageCount) intPageNo = Convert.ToInt32(strPageNo);
			}

			// CurrentPageIndex is zero-based, so page 1 is index 0.
			objPDS.CurrentPageIndex = intPageNo - 1;
			
			lbl_Page.Text = "共<font color=#ff0000>" + dvList.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPDS.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + intPageNo.ToString() + "</font>页" ;
			// The text box keeps the current page. It is set before DataBind so
			// CompanyList_ItemDataBound can read it, and the password and mail buttons put it in
			// their return address.
			txt_PageNo.Text=intPageNo.ToString();
			
			// Pager links reuse the cleaned criteria with Key URL-encoded. On the first page First
			// and Prev get no URL and turn gray; the same happens to Next and Last on the last
			// page.
			if (objPDS.IsFirstPage == false)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?Trade=" + strTrade + "&Property=" + strProperty + "&Employee=" + strEmployee + "&WorkPlace=" + strWorkPlace +"&RegDate="+ strRegDate + "&Key="+ Server.UrlEncode(strKey) + "&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?Trade=" + strTrade + "&Property=" + strProperty + "&Employee=" + strEmployee + "&WorkPlace=" + strWorkPlace +"&RegDate="+ strRegDate + "&Key="+ Server.UrlEncode(strKey) + "&PageNo=" + Convert.ToString(intPageNo-1);
			}
            else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}                    

			if (objPDS.IsLastPage == false)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?Trade=" + strTrade + "&Property=" + strProperty + "&Employee=" + strEmployee + "&WorkPlace=" + strWorkPlace +"&RegDate="+ strRegDate + "&Key="+ Server.UrlEncode(strKey) + "&PageNo=" + Convert.ToString(intPageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?Trade=" + strTrade + "&Property=" + strProperty + "&Employee=" + strEmployee + "&WorkPlace=" + strWorkPlace +"&RegDate="+ strRegDate + "&Key="+ Server.UrlEncode(strKey) + "&PageNo=" + objPDS.PageCount;
			}
            else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}

			//设置 DataGrid控件的数据源
			grd_CompanyList.DataSource = objPDS;
			grd_CompanyList.DataBind();
			dvList.Dispose();
		}

		protected void CompanyList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are filled in.
			if (e.Item.ItemIndex >= 0)
			{
				Label lbl_JobCount=(Label)e.Item.FindControl("lbl_JobCount");

				// Cell values are read by position: item 0 of the row is the company ID and item 6
				// is the user-job flag, so the column order of the search result matters.
				string strID=((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string strSql;

				string strJobCount = "0";
				string strUserJob=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				int intPageNo=1;
				if(DTPub.IsNumeric(txt_PageNo.Text.ToString())) intPageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
				
				// Rows are numbered across pages. Page 3, item index 4 gives (3-1)*15+4+1 = 35.
				e.Item.Cells[(int)Cols.int_SortID].Text = Convert.ToString((intPageNo-1)*15+e.Item.ItemIndex+1);
				
				// A count of 0 is shown as plain text. Any other count becomes a link to
				// Job_User.aspx for this company.
				strSql="Select Count(*) From [bst_Company_Job] Where Comid=" + strID.ToString();
				SqlDataReader sdr = DataConn.ReaderRow(strSql);
				if (sdr != null)
				{
					strJobCount=sdr.GetValue(0).ToString();
					if(strJobCount=="0") lbl_JobCount.Text=strJobCount;
                    else
					{
						lbl_JobCount.Text="<a href=Job_User.aspx?Comid=" + strID + " class=uline>" + strJobCount + "</a>";
					}
				}
				sdr.Close();

				// Flag "1" shows a check mark, "2" a gray dash, and any other value leaves the
				// cell blank.
				if (strUserJob=="1")
				{
					e.Item.Cells[(int)Cols.int_UserJob].Text = "√";
				}
                else if (strUserJob=="2")
				{
					e.Item.Cells[(int)Cols.int_UserJob].Text = "-";
					e.Item.Cells[(int)Cols.int_UserJob].ForeColor=Color.Gray;
				}
                else
				{
					e.Item.Cells[(int)Cols.int_UserJob].Text = "";
				}
			}
		}
		#endregion     

		#region 转到指定页
		/// <summary>
		/// A postback goes to the same URL, so the criteria are read again from the query string.
		/// The typed page number goes out unchecked, and Company_Bind falls back to page 1 if it is
		/// out of range.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string strPageNo;
			string strTrade="0",strProperty="0",strEmployee="0",strWorkPlace="0",strRegDate="0",strKey="";
			
			if (Request.Params["Trade"]	!= null && DTPub.IsNumeric(Request.Params["Trade"].ToString()))
			{
				strTrade=DTPub.ReplaceString(Request.Params["Trade"].ToString());
			}

			if (Request.Params["Property"]	!= null && DTPub.IsNumeric(Request.Params["Property"].ToString()))
			{
				strProperty=DTPub.ReplaceString(Request.Params["Property"].ToString());
			}

			if (Request.Params["Employee"]	!= null && DTPub.IsNumeric(Request.Params["Employee"].ToString()))
			{
				strEmployee=DTPub.ReplaceString(Request.Params["Employee"].ToString());
			}

			if (Request.Params["WorkPlace"]	!= null && DTPub.IsNumeric(Request.Params["WorkPlace"].ToString()))
			{
				strWorkPlace=DTPub.ReplaceString(Request.Params["WorkPlace"].ToString());
			}

			if (Request.Params["RegDate"]	!= null && DTPub.IsNumeric(Request.Params["RegDate"].ToString()))
			{
				strRegDate=DTPub.ReplaceString(Request.Params["RegDate"].ToString());
			}

			if (Request.Params["Key"]	!= null)
			{
				strKey=DTPub.ReplaceString(Request.Params["Key"].ToString());
			}

			strPageNo=DTPub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Trade=" + strTrade + "&Property=" + strProperty + "&Employee=" + strEmployee + "&WorkPlace=" + strWorkPlace +"&RegDate="+ strRegDate + "&Key="+ Server.UrlEncode(strKey) + "&PageNo=" + strPageNo.ToString());
		}
		#endregion

		#region 开通企业
		protected void btn_Auditing_Click(object sender, System.EventArgs e)
		{
			string strSql;
			string strTerms="month";
			string strSetting="";
			int intLevel=1;
			int intTerms=2;
			int intJobNum=3;
			int intResumeNum=0;

			// Reads the service settings for level 1. If no row comes back, the defaults above
			// apply: 2 months, 3 jobs, 0 resumes and an empty setting.
			SqlDataReader sdr=DBCom.Company_Service_Read(intLevel.ToString());
			if(sdr.Read())
			{
				strSetting=sdr["Setting"].ToString();
				intTerms=Convert.ToInt32(sdr["Terms"].ToString());
				strTerms=sdr["TermUnit"].ToString();
				intJobNum=Convert.ToInt32(sdr["JobNum"].ToString());
				intResumeNum=Convert.ToInt32(sdr["ResumeNum"].ToString());
			}
			sdr.Close();

			
			for(int i=0;i<grd_CompanyList.Items.Count;i++)
			{
				// DataKeys[i] belongs to the grid item Items[i], so the key and the checkbox
				// describe the same company.
				int intchkID = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				CheckBox chkID = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
				if(chkID.Checked)
				{
					strSql="Select UserLevel From [bst_Company_Account] Where Comid=" + intchkID.ToString();
					sdr = DataConn.ReaderRow(strSql);
					// Only accounts whose UserLevel is "0" are opened. Accounts already opened are
					// skipped, so clicking again does not reset their dates or quotas.
					if (sdr != null && sdr["UserLevel"].ToString()=="0")
					{
						// The term runs from now. Unit "month" with terms 2 gives EndDate =
						// DateAdd(month,2,Getdate()). Single quotes in the setting are doubled,
						// and the total and remaining counts for jobs and resumes start equal.
						strSql="Update [bst_Company_Account] " +
							" Set UserLevel=" + intLevel.ToString() +
							",UserSetting='" + strSetting.Replace("'","''") + 
							"',BeginDate=Getdate(),EndDate=DateAdd(" + strTerms +
							"," + intTerms.ToString() +
							",Getdate())" + 
							",JobTotal=" + intJobNum.ToString() +
							",ResumeTotal=" + intResumeNum.ToString() +
							",JobNum=" + intJobNum.ToString() +
							",ResumeNum=" + intResumeNum.ToString() +
							" Where Comid=" + intchkID.ToString();
						DataConn.UpdateData(strSql);
					}
					sdr.Close();
				}
			}
			// After the action the same search and page are shown again.
			Response.Redirect(Request.RawUrl);
		}
		#endregion

		#region 批量密码初始化
		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			string strParam="";
			int intID;

			for(int i=0;i<grd_CompanyList.Items.Count;i++)
			{
				intID = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				CheckBox chkID = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
				if(chkID.Checked)
				{
					// Checked IDs are joined with a leading comma. IDs 12 and 15 give ",12,15",
					// which becomes "12,15" below.
					strParam=strParam + "," + intID.ToString();
				}
			}

			if(strParam.Length>0) strParam=strParam.Substring(1);
			else
			{
				// When nothing is checked, a script alert goes back one page and the redirect is
				// skipped.
				Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
				return;
			}

			// The return address carries the page number but not the search criteria. Because
			// PrevUrl is not encoded, its "?PageNo=" stays inside the PrevUrl value, and "&Param="
			// arrives as a separate parameter.
			Response.Redirect("Company_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + strParam);
		}
		#endregion

		#region 电邮群发
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			string strParam="";
			int intID;

			for(int i=0;i<grd_CompanyList.Items.Count;i++)
			{
				intID = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				CheckBox chkID = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
				if(chkID.Checked)
				{
					strParam=strParam + "," + intID.ToString();
				}
			}

			if(strParam.Length>0) strParam=strParam.Substring(1);
			else
			{
				Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
				return;
			}

			// This matches the password button: the checked IDs go in Param, and the return
			// address with the page number goes in PrevUrl.
			Response.Redirect("Company_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + strParam);
		}
		#endregion

		#region 延迟删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_CompanyList.Items.Count;i++)
			{
				//当前循环 的序列号
				int intchkID = Convert.ToInt32(grd_CompanyList.DataKeys[i].ToString());
				CheckBox chkID = (CheckBox)grd_CompanyList.Items[i].FindControl("chk_Comid");
				if(chkID.Checked)
				{
					// Each checked company is passed by ID to Offices_Company_Delete, one call per
					// row.
					DTOff.Offices_Company_Delete(intchkID.ToString());
				}
			}
			// Redirecting to RawUrl repeats the same search and page, so the list reflects the
			// changes.
			Response.Redirect(Request.RawUrl);
		}
		#endregion

		#region 列
		/// <summary>
		/// The values are cell positions in the grid and must follow the order of the grid's
		/// columns.
		/// </summary>
		enum Cols : int
		{
			int_SortID = 0,
			int_ID,
			int_Account,
			int_Name,
			int_LinkMan,
			int_ServeLevel,
			int_UserJob,
			int_EndDate,
			int_JobCount
		};
		#endregion
	}
}
