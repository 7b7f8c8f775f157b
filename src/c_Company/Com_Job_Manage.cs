/*
 * Lists a company account's job postings twenty to a page. Each row has a delete and a copy
 * command, and checkboxes drive bulk delete, refresh, republish, open and close. Paging comes from
 * a PageNo value in the request, which Page_Bind clamps to the valid range and turns into first,
 * previous, next and last links. Copy checks the account's remaining JobNum and reads the job,
 * then adds it as a new posting. When the add succeeds, it decrements JobNum and builds the job's
 * HTML detail. Bulk buttons match rendered rows to DataKeys by index and then redirect to the bare
 * path, which drops PageNo and lands on page one.
 */
namespace DranoVio.c_Company
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web.UI.WebControls;
#region Componets...
	using DranoVio.Components;
#endregion

	/// <summary>
	///		Com_Job_Manage 的摘要说明。
	/// </summary>
	public class Com_Job_Manage : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Refresh;
		protected System.Web.UI.WebControls.Button btn_Publish;
		protected System.Web.UI.WebControls.Button btn_Open;
		protected System.Web.UI.WebControls.Button btn_Close;
		protected System.Web.UI.WebControls.DataList lit_JobList;
		/// <summary>
		/// Shared by every handler on this page; a new set is created each request along with the
		/// page object.
		/// </summary>
		DranoVio.Components.Publics dobll = new DranoVio.Components.Publics();
		DranoVio.Components.Database usbll = new DranoVio.Components.Database();
		DranoVio.Components.CompanyDB dsbll = new DranoVio.Components.CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					Member_Validate();
					Read_System();
					Page_Bind();
					// Set on the first visit only; the control's attributes are kept in view state
					// across postbacks.
					btn_Delete.Attributes.Add("onclick","return confirm('职位删除后将无法恢复，确认删除？')");
				}
			}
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

		/// <summary>
		/// 会员验证
		/// </summary>
		private void Member_Validate()
		{
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
		}

		/// <summary>
		/// 读取系统参数
		/// </summary>
		private void Read_System()
		{
			Systems bll = new Systems();
			System.Data.SqlClient.SqlDataReader dr = bll.System_Parameter_Title(pub_Subid);
			if (dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
			}
		}

		/// <summary>
		/// 绑定数据
		/// </summary>
		private void Page_Bind()
		{
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strComid = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();
			//执行查询
			DataView myDataView = dsbll.Company_Job_List(strComid,strUsername);
			#region PublicID Variable
			// PagedDataSource cuts the view into pages; PageCount follows from the row count and
			// PageSize.
			PagedDataSource myPage = new PagedDataSource();
			myPage.DataSource = myDataView;
			//记录集是否分页
			myPage.AllowPaging = true;
			//记录页显示行数
			myPage.PageSize = 20;
			#endregion
			// A missing, empty or non-numeric PageNo falls back to page 1.
			int stuPageNo;//当前页
			if (Request.Params["PageNo"]!=null)
			{
				if (Request.Params["PageNo"].ToString()!="" && dobll.IsNumeric(Request.Params["PageNo"].ToString()))
				{
					stuPageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());
				}
				else
				{
					stuPageNo = 1;
				}
			}
			else
			{
				stuPageNo = 1;
			}
			// Clamps in this order: too high goes to the last page, then anything below 1 is
			// lifted to 1, so the index below is never negative. For example, 45 jobs give 3
			// pages, and PageNo=9 becomes 3, which shows rows 41 to 45.
			if (stuPageNo > myPage.PageCount)
				stuPageNo = myPage.PageCount;
			if (stuPageNo < 1)
				stuPageNo = 1;
			// CurrentPageIndex counts from 0 while PageNo counts from 1.
			myPage.CurrentPageIndex = stuPageNo -1;
			lbl_Page.Text = "职位："+myDataView.Count+" 条，共 "+myPage.PageCount+" 页";
			// Shows the current page number in bold between angle brackets.
			lbl_CutPage.Text = "<<b>" + stuPageNo + "</b>>";
			// First and Prev get a URL only off the first page, and Next and Last only off the
			// last page, so a single page leaves all four without one.
			if (!myPage.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				// For example, on page 3 of 5, Prev points to PageNo=2, Next to PageNo=4 and Last
				// to PageNo=5.
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(stuPageNo-1);
			}
			if (!myPage.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(stuPageNo+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+myPage.PageCount;
			}
			lit_JobList.DataSource = myPage;
			lit_JobList.DataBind();
			myDataView.Dispose();
		}

		/// <summary>
		/// 下拉数据绑定
		/// </summary>
		protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType ==ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_JobFlag = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_JobFlag");
				System.Web.UI.WebControls.Label lbl_EndDate = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_EndDate");
				System.Web.UI.WebControls.LinkButton lbn_Delete = (System.Web.UI.WebControls.LinkButton) e.Item.FindControl("lbn_Delete");
				lbn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录！')");
				string strValidityDays;
				string strJobFlag;
				string strCreateDate;
				// Columns are read by position, as the notes mark: 4 is validity days, 7 is the
				// job flag and 8 is the creation date. Company_Job_List must keep that column
				// order.
				strValidityDays = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();//validity Days
				strJobFlag = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();//Job Flag
				strCreateDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();//create Date
				// The stored flag value is turned into display text by Company_JobFlag.
				lbl_JobFlag.Text = dobll.Company_JobFlag(strJobFlag);
				// The end date is the creation date plus the validity days, formatted in the
				// current culture. For example, a job created on day 10 with 30 validity days ends
				// 30 days later.
				lbl_EndDate.Text = Convert.ToDateTime(strCreateDate).AddDays(Convert.ToInt32(strValidityDays)).ToShortDateString();
			}
		}

		/// <summary>
		/// 数据列表操作
		/// </summary>
		protected void JobList_ItemCommand(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strComid;
			string strUsername;
			string tmp_Result;
			string strSql;
			int stuJobid;
			strComid = Session["Comid"].ToString();
			strUsername = Session["comUsername"].ToString();
			// The clicked job's key comes from DataKeys at that row's index and is parsed as an
			// int.
			stuJobid = Convert.ToInt32(lit_JobList.DataKeys[e.Item.ItemIndex].ToString());
#region Switch...
			switch(e.CommandName.ToString())
			{
				case "Delete":
				// Removes only the clicked job; the rebind at the end reads PageNo from the
				// request again.
				dsbll.Company_Job_Delete(strComid,strUsername,stuJobid);
				break;
				case "Copy":
				string tmp_JobName;
				string tmp_JobProperty;
				string tmp_JobNo;
				string tmp_Department;
				string tmp_Mans;
				string tmp_ValidityDays;
				string tmp_JobType;
				string tmp_WorkPlace;
				string tmp_JobDesc;
				string tmp_MonthPay;
				string tmp_Astalk;
				string tmp_OtherPay;
				string tmp_ResumeLang;
				string tmp_Degree;
				string tmp_WorkYears;
				string tmp_Sex;
				string tmp_MinAge;
				string tmp_MaxAge;
				string tmp_LanguageSign;
				string tmp_LanguageLevel;
				string tmp_Linkman;
				string tmp_Phone;
				string tmp_PhoneKeep;
				string tmp_Fax;
				string tmp_Email;
				string tmp_EmailKeep;
				string tmp_TestAddress;
				string tmp_PostCode;
				string tmp_Address;
				string tmp_AcceptMail;
				string tmp_AutoReply;
				string tmp_JobFlag;
				string tmp_BestFlag;
				string tmp_MonthPublish = "0";
				System.Data.SqlClient.SqlDataReader dr;
				//检测用户发布职位是否有剩余
				dr = usbll.ReaderRow("Select JobNum From [bst_Company_Account] Where Comid="+strComid.ToString());
				// When no account row comes back, the quota check is skipped and the copy still
				// goes ahead.
				if (dr!=null)
				{
					tmp_MonthPublish = dr["JobNum"].ToString();
					if (Convert.ToInt32(tmp_MonthPublish) <= 0)
					{
						dr.Close();
						Response.Redirect("../c_Public/Error.aspx?Param=2923&PrevUrl=../c_Company/UserCenter.aspx");
					}
					dr.Close();
				}
				// The source job is read within this account; when no row matches, nothing is
				// added and nothing is deducted.
				dr = dsbll.Company_Job_Read(strComid,strUsername,stuJobid);
				if (dr.Read())
				{
					tmp_JobName = dr["JobName"].ToString();
					tmp_JobProperty = dr["JobProperty"].ToString();
					tmp_JobNo = dr["JobNo"].ToString();
					tmp_Department = dr["Department"].ToString();
					tmp_Mans = dr["Mans"].ToString();
					tmp_ValidityDays = dr["ValidityDays"].ToString();
					tmp_JobType = dr["JobType"].ToString();
					tmp_WorkPlace = dr["WorkPlace"].ToString();
					tmp_JobDesc = dr["JobDesc"].ToString();
					tmp_MonthPay = dr["MonthPay"].ToString();
					tmp_Astalk = dr["Astalk"].ToString();
					tmp_OtherPay = dr["OtherPay"].ToString();
					tmp_ResumeLang = dr["ResumeLang"].ToString();
					tmp_Degree = dr["Degree"].ToString();
					tmp_WorkYears = dr["WorkYears"].ToString();
					tmp_Sex = dr["Sex"].ToString();
					tmp_MinAge = dr["MinAge"].ToString();
					tmp_MaxAge = dr["MaxAge"].ToString();
					tmp_LanguageSign = dr["LanguageSign"].ToString();
					tmp_LanguageLevel = dr["LanguageLevel"].ToString();
					tmp_Linkman = dr["Linkman"].ToString();
					tmp_Phone = dr["Phone"].ToString();
					tmp_PhoneKeep = dr["PhoneKeep"].ToString();
					tmp_Fax = dr["Fax"].ToString();
					tmp_Email = dr["Email"].ToString();
					tmp_EmailKeep = dr["EmailKeep"].ToString();
					tmp_TestAddress = dr["TestAddress"].ToString();
					tmp_PostCode = dr["PostCode"].ToString();
					tmp_Address = dr["Address"].ToString();
					tmp_AcceptMail = dr["AcceptMail"].ToString();
					tmp_AutoReply = dr["AutoReply"].ToString();
					tmp_JobFlag = dr["JobFlag"].ToString();
					tmp_BestFlag = dr["BestFlag"].ToString();
					// Every field is copied as read, including JobFlag and BestFlag.
					tmp_Result = dsbll.Company_Job_Add(strComid,strUsername,tmp_JobName,tmp_JobProperty,tmp_JobNo,tmp_Department,tmp_Mans,tmp_ValidityDays,tmp_JobType,tmp_WorkPlace,tmp_JobDesc,tmp_MonthPay,tmp_Astalk,tmp_OtherPay,tmp_ResumeLang,tmp_Degree,tmp_WorkYears,tmp_Sex,tmp_MinAge,tmp_MaxAge,tmp_LanguageSign,tmp_LanguageLevel,tmp_Linkman,tmp_Phone,tmp_PhoneKeep,tmp_Fax,tmp_Email,tmp_EmailKeep,tmp_TestAddress,tmp_PostCode,tmp_Address,tmp_AcceptMail,tmp_AutoReply,tmp_JobFlag,tmp_BestFlag);
					//成功后减1
					if (tmp_Result != "0")
					{
						// The deduction runs only after a successful add. JobNum>0 keeps the count
						// from going below zero. For example, 1 left becomes 0, and the next copy
						// attempt is refused above.
						strSql = "Update [bst_Company_Account] Set JobNum=JobNum-1 Where Comid="+strComid.ToString()+" And Username='"+strUsername.ToString().Replace("'","''")+"' And JobNum>0";
						usbll.UpdateData(strSql);
						// The add's result is passed on with Comid and Subid to build the detail
						// HTML.
						dsbll.Build_HtmlJobDetail(strComid,tmp_Result,pub_Subid);
					}
					dr.Close();
				}
				break;
			}
#endregion
			// Rebinds on the same page so the copy or removal shows at once.
			Page_Bind();
		}

		/// <summary>
		/// 批量删除
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strComid = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();
			// Rendered rows and DataKeys share indexes, so row i's chk_Jobid checkbox pairs with
			// DataKeys[i]. Only rows on the current page can be selected.
			for (int i=0; i < lit_JobList.Items.Count; i++) 
			{ 
				int key = Convert.ToInt32(lit_JobList.DataKeys[i]); 
				CheckBox CheckDel = ((CheckBox)lit_JobList.Items[i].FindControl("chk_Jobid")); 
				if (CheckDel.Checked) 
				{ 
					dsbll.Company_Job_Delete(strComid,strUsername,key);
				} 
			} 
			// Redirecting to the bare path reloads the list from page 1, with the deleted jobs
			// gone.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// 免费刷新
		/// </summary>
		protected void btn_Refresh_Click(object sender, System.EventArgs e)
		{
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strComid = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();
			for (int i=0; i < lit_JobList.Items.Count; i++) 
			{ 
				int key = Convert.ToInt32(lit_JobList.DataKeys[i]); 
				CheckBox CheckDel = ((CheckBox)lit_JobList.Items[i].FindControl("chk_Jobid")); 
				if (CheckDel.Checked) 
				{ 
					// Each checked job is refreshed one call at a time; unchecked rows are left
					// alone.
					dsbll.Company_Job_Refresh(strComid,strUsername,key);
				} 
			} 
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// 批量更新时间
		/// </summary>
		protected void btn_Publish_Click(object sender, System.EventArgs e)
		{
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strComid = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();
			for (int i=0; i < lit_JobList.Items.Count; i++) 
			{ 
				int key = Convert.ToInt32(lit_JobList.DataKeys[i]); 
				CheckBox CheckDel = ((CheckBox)lit_JobList.Items[i].FindControl("chk_Jobid")); 
				if (CheckDel.Checked) 
				{ 
					// The list works out each end date from the stored creation date, so a change
					// made here shows up as a new end date.
					dsbll.Company_Job_UpdateCreateDate(strComid,strUsername,key);
				} 
			} 
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// 开启招聘
		/// </summary>
		protected void btn_Open_Click(object sender, System.EventArgs e)
		{
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strComid = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();
			for (int i=0; i < lit_JobList.Items.Count; i++) 
			{ 
				int key = Convert.ToInt32(lit_JobList.DataKeys[i]); 
				CheckBox CheckDel = ((CheckBox)lit_JobList.Items[i].FindControl("chk_Jobid")); 
				if (CheckDel.Checked) 
				{ 
					// Open and Close differ only in the flag passed: "1" here and "2" in
					// btn_Close_Click.
					dsbll.Company_Job_UpdateJobFlag(strComid,strUsername,key,"1");
				} 
			} 
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// 关闭招聘
		/// </summary>
		protected void btn_Close_Click(object sender, System.EventArgs e)
		{
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strComid = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();
			for (int i=0; i < lit_JobList.Items.Count; i++) 
			{ 
				int key = Convert.ToInt32(lit_JobList.DataKeys[i]); 
				CheckBox CheckDel = ((CheckBox)lit_JobList.Items[i].FindControl("chk_Jobid")); 
				if (CheckDel.Checked) 
				{ 
					// Every checked job gets flag "2", and the list shows it through
					// Company_JobFlag after the redirect.
					dsbll.Company_Job_UpdateJobFlag(strComid,strUsername,key,"2");
				} 
			} 
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
