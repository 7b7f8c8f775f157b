/*
 * Shows the jobs of the company account held in session as a list of 20 rows per page, with the
 * page chosen by the PageNo request value. Row commands delete a job or copy it, and bulk buttons
 * delete, refresh, publish, open or close every checked row on the current page. Every handler
 * first checks the Comid and comUsername session values and redirects to Login.aspx when either is
 * missing. A copy reads JobNum from bst_Company_Account, refuses when it is at or below zero, then
 * adds a duplicate, decrements JobNum and builds the new job's HTML detail. Row commands rebind
 * the list in place. Bulk buttons redirect to the bare page path, which reloads the list at page
 * 1.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using DranoVio.Components;

namespace DranoVio.Company
{
	///功能：企业职位管理
	public class Com_Job_Manage : System.Web.UI.Page
	{
		/// <summary>
		/// Site name and domain, public for the page markup; Load_System sets them on the first
		/// request only.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;

    void Page_Load(object sender, System.EventArgs e)
    {
    	//验证页面权限
    	if (!this.Page.IsPostBack)
    	{
    		Check_Log();
    		Load_System();
    		Load_JobList();
    		// The confirm is attached only on the first load. WebControl attributes persist in
    		// view state, so the button keeps it across postbacks.
    		btn_Delete.Attributes.Add("onclick","return confirm('职位删除后将无法恢复，确认删除？')");
    	}
    }

    //验证权限
    void Check_Log()
    {
    	if (Session["Comid"] == null || Session["comUsername"] == null)
    	{
    		Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
    	}
    }

    //装载基本信息
    void Load_System()
    {
    	int Mid=0;
    	Systems cSys=new Systems();
    	SqlDataReader dr=cSys.System_Parameter_Title(Mid.ToString());
    	if (dr != null)
    	{
    		if (dr["WebState"].ToString() == "False")
    		{
    		Response.Write(dr["CloseInfo"].ToString());
    		dr.Close();
    		Response.End();
    		}
    	pub_WebName=dr["WebName"].ToString();
    	pub_WebDomain=dr["WebDomain"].ToString();
    	dr.Close();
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
	
    //装载列表
    void Load_JobList()
    {
    	//验证页面权限
    	if (Session["Comid"] == null || Session["comUsername"] == null)
    	{
    		Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
    	}
    	string Comid=Session["Comid"].ToString();
    	string Username=Session["comUsername"].ToString();

    	//通过Dataview函数取得表数据
    	DataView Result=cCompanyDB.Company_Job_List(Comid,Username);
    	// PagedDataSource cuts the full job view into pages of 20 rows.
    	PagedDataSource pds=new PagedDataSource();
    	pds.DataSource=Result;
    	pds.AllowPaging=true;
    	pds.PageSize=20;           //设定每页显示的记录数
    	int Pageno;
    	if (Request.Params["PageNo"]!=null)
    	{
    		// A missing, empty or non-numeric PageNo falls back to page 1.
    		if (Request.Params["PageNo"].ToString()!="" && cPublic.IsNumeric(Request.Params["PageNo"].ToString()))
    		{Pageno=Convert.ToInt32(Request.Params["PageNo"].ToString());}
    		else
    		{Pageno=1;}
    	}
    	else
    	{Pageno=1;}
    	// The upper clamp comes first and the lower clamp second, so a PageCount below 1 still
    	// ends at page 1. For example, 45 jobs give 3 pages, and PageNo=9 shows page 3.
    	if (Pageno>pds.PageCount)
    		Pageno=pds.PageCount;
    	if (Pageno<1)
    		Pageno=1;
    	// CurrentPageIndex is zero-based, so page 2 is index 1.
    	pds.CurrentPageIndex=Pageno-1;     //显示的当前记录索引
    	lbl_Page.Text="职位："+Result.Count.ToString()+" 条，共 "+pds.PageCount.ToString()+" 页";
    	// Produces the current page number in bold between angle brackets, for example
    	// "<<b>2</b>>".
    	lbl_CutPage.Text="<<b>"+Pageno.ToString()+"</b>>";   //  重要：页面跳转后，列表的指示
		// Links are set only when a neighbouring page exists; otherwise NavigateUrl keeps its
		// markup value. On page 2 of 3, First and Prev point to 1, and Next and Last point to 3.
		if (!pds.IsFirstPage)
		{
			hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
			hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(Pageno-1);
		}
		if (!pds.IsLastPage)
		{
			hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(Pageno+1);
			hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pds.PageCount.ToString();
		}
    	//列表与视图进行绑定DataKeyField
    	lit_JobList.DataSource=pds;
    	// The DataKeys from this bind are positions within the current page only. ItemCommand and
    	// the bulk buttons depend on that.
    	lit_JobList.DataBind();
    	Result.Dispose();
    }

    //列表事件
    protected void JobList_ItemDataBound(object sender,DataListItemEventArgs e)
    {
    	if (e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item)
    	{
    		Label lbl_JobFlag=(Label)e.Item.FindControl("lbl_JobFlag");
    		Label lbl_EndDate=(Label)e.Item.FindControl("lbl_EndDate");
    		LinkButton lbn_Delete=(LinkButton)e.Item.FindControl("lbn_Delete");
    		lbn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录！')");

    		// Columns are read by position (4 validity days, 7 job flag, 8 create date), so they
    		// depend on the column order that Company_Job_List returns.
    		string ValidityDays=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
    		string JobFlag=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
    		string CreateDate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
    		
    		lbl_JobFlag.Text=cPublic.Company_JobFlag(JobFlag);
    		// The end date is the create date plus the validity days; a validity of 30 shows the
    		// date 30 days after creation.
    		lbl_EndDate.Text=Convert.ToDateTime(CreateDate).AddDays(Convert.ToInt32(ValidityDays)).ToShortDateString();
    	}
    }

    //列表操作命令
    protected void JobList_ItemCommand(object sender,DataListCommandEventArgs e)
    {
    	//验证页面权限
    	if (Session["Comid"] == null || Session["comUsername"] == null)
    	{
    		Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
    	}
    	string Comid=Session["Comid"].ToString();
    	string Username=Session["comUsername"].ToString();
    	// The clicked row's job id, taken from DataKeys by its position on the page.
    	int Jobid=Convert.ToInt32(lit_JobList.DataKeys[e.Item.ItemIndex].ToString());
    	string Backstr;
	
    	switch (e.CommandName.ToString())
    	{
    		case "Delete":
    		  cCompanyDB.Company_Job_Delete(Comid,Username,Jobid);
    		  break;
    		case "Copy":
            // If no account row is found, OldJobNum stays "0", the quota check is skipped and the
            // copy goes ahead.
            string OldJobNum="0";
    		//检查职位数
            string sqlJobNum = "Select JobNum From [bst_Company_Account] Where Comid="+Comid;
    		SqlDataReader dr=cDatabase.ReaderRow(sqlJobNum);
    		if (dr!=null)
    		{
    			OldJobNum=dr["JobNum"].ToString();
    			// A company with zero or negative remaining posting quota is sent to the error
    			// page before any copy is made; Redirect ends the request, so the reader is
    			// closed first.
    			if (Convert.ToInt32(OldJobNum)<=0)
    			{
					dr.Close();
					Response.Redirect("../Public/Error.aspx?Param=2923&PrevUrl=../Company/UserCenter.aspx");
    
    		    }
    		    dr.Close();
    		}
    		string JobName;
    		string JobProperty;
    		string JobNo;
    		string Department;
    		string Mans;
    		string ValidityDays;
    		string JobType;
    		string WorkPlace;
    		string JobDesc;
    		string MonthPay;
    		string Astalk;
    		string OtherPay;
    		string ResumeLang;
    		string Degree;
    		string WorkYears;
    		string Sex;
    		string MinAge;
    		string MaxAge;
    		string LanguageSign;
    		string LanguageLevel;
    		string Linkman;
    		string Phone;
    		string PhoneKeep;
    		string Fax;
    		string Email;
    		string EmailKeep;
    		string TestAddress;
    		string PostCode;
    		string Address;
    		string AcceptMail;
    		string AutoReply;
    		string JobFlag;
    		string BestFlag;
    		// The same reader variable is reused for the source job. When Read returns false,
    		// nothing is copied and JobNum is unchanged.
    		dr=cCompanyDB.Company_Job_Read(Comid,Username,Jobid);
    		if (dr.Read())
    		{
				 JobName=dr["JobName"].ToString();
				 JobProperty=dr["JobProperty"].ToString();
				 JobNo=dr["JobNo"].ToString();
				 Department=dr["Department"].ToString();
				 Mans=dr["Mans"].ToString();								
				 ValidityDays=dr["ValidityDays"].ToString();
				 JobType=dr["JobType"].ToString();
				 WorkPlace=dr["WorkPlace"].ToString();
				 JobDesc=dr["JobDesc"].ToString();								
				 MonthPay=dr["MonthPay"].ToString();
				 Astalk=dr["Astalk"].ToString();
				 OtherPay=dr["OtherPay"].ToString();
				 ResumeLang=dr["ResumeLang"].ToString();								
				 Degree=dr["Degree"].ToString();
				 WorkYears=dr["WorkYears"].ToString();
				 Sex=dr["Sex"].ToString();
				 MinAge=dr["MinAge"].ToString();								
				 MaxAge=dr["MaxAge"].ToString();
				 LanguageSign=dr["LanguageSign"].ToString();
				 LanguageLevel=dr["LanguageLevel"].ToString();
				 Linkman=dr["Linkman"].ToString();								
				 Phone=dr["Phone"].ToString();
				 PhoneKeep=dr["PhoneKeep"].ToString();
				 Fax=dr["Fax"].ToString();
				 Email=dr["Email"].ToString();								
				 EmailKeep=dr["EmailKeep"].ToString();
				 TestAddress=dr["TestAddress"].ToString();
				 PostCode=dr["PostCode"].ToString();
				 Address=dr["Address"].ToString();								
				 AcceptMail=dr["AcceptMail"].ToString();
				 AutoReply=dr["AutoReply"].ToString();
				 JobFlag=dr["JobFlag"].ToString();
				 BestFlag=dr["BestFlag"].ToString();
				 // Copies every field unchanged, including ValidityDays, JobFlag and BestFlag. A
				 // result of "0" means failure; any other value is passed to Build_HtmlJobDetail
				 // as the new job.
				 Backstr=cCompanyDB.Company_Job_Add(Comid,Username,JobName,JobProperty,JobNo,
				                                    Department,Mans,ValidityDays,JobType,
				                                    WorkPlace,JobDesc,MonthPay,Astalk,
				                                    OtherPay,ResumeLang,Degree,WorkYears,
				                                    Sex,MinAge,MaxAge,LanguageSign,
				                                    LanguageLevel,Linkman,Phone,PhoneKeep,
				                                    Fax,Email,EmailKeep,TestAddress,PostCode,
				 Address,AcceptMail,AutoReply,JobFlag,BestFlag);
				 if (Backstr!="0")
				 {
				  	 // The quota drops only after a successful add, and the JobNum>0 condition
				  	 // stops it from going below zero.
				  	 string sqlJobString="Update [bst_Company_Account] Set JobNum=JobNum-1 Where Comid="+Comid+" And Username='"+Username.Replace("'","''")+"' And JobNum>0";
    		       	 cDatabase.UpdateData(sqlJobString);
				 	 cCompanyDB.Build_HtmlJobDetail(Comid,Backstr,"0");
				 }
				 dr.Close();
    		}
    		break;
    		default:
    		  break;
    	}
    	// Rebinding re-reads PageNo from the request, so the list stays on the same page.
    	Load_JobList();
    }

    /// <summary>
    /// Bulk delete walks only the items on the current page; DataKeys[i] lines up with Items[i],
    /// and unchecked rows are skipped.
    /// </summary>
    protected void btn_Delete_Click(object sender, System.EventArgs e)
    {
    	//验证页面权限
    	if (Session["Comid"] == null || Session["comUsername"] == null)
    	{
    		Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
    	}
    	string Comid=Session["Comid"].ToString();
    	string Username=Session["comUsername"].ToString();
    	int Jobid=0;
    	for (int i = 0; i < lit_JobList.Items.Count; i++)
    	{
    		Jobid = Convert.ToInt32(lit_JobList.DataKeys[i]);
    		CheckBox chk_Jobid = (CheckBox)lit_JobList.Items[i].FindControl("chk_Jobid");
    		if (chk_Jobid.Checked)
    		{
    		  cCompanyDB.Company_Job_Delete(Comid,Username,Jobid);
    		}
    	}
    	// The redirect drops PageNo, so the reloaded list opens at page 1 with fresh data.
    	Response.Redirect(Request.CurrentExecutionFilePath.ToString());
    }

    protected void btn_Refresh_Click(object sender, System.EventArgs e)
    {
    	//验证页面权限
    	if (Session["Comid"] == null || Session["comUsername"] == null)
    	{
    		Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
    	}
    	string Comid=Session["Comid"].ToString();
    	string Username=Session["comUsername"].ToString();
    	int Jobid=0;
    	for (int i = 0; i < lit_JobList.Items.Count; i++)
    	{
    		Jobid = Convert.ToInt32(lit_JobList.DataKeys[i]);
    		CheckBox chk_Jobid = (CheckBox)lit_JobList.Items[i].FindControl("chk_Jobid");
    		if (chk_Jobid.Checked)
    		{
    		  // Each checked job is refreshed one call at a time; a failure part way through
    		  // leaves the earlier rows done.
    		  cCompanyDB.Company_Job_Refresh(Comid,Username,Jobid);
    		}
    	}
    	Response.Redirect(Request.CurrentExecutionFilePath.ToString());
    }

    protected void btn_Publish_Click(object sender, System.EventArgs e)
    {
    	//验证页面权限
    	if (Session["Comid"] == null || Session["comUsername"] == null)
    	{
    		Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
    	}
    	string Comid=Session["Comid"].ToString();
    	string Username=Session["comUsername"].ToString();
    	int Jobid=0;
    	for (int i = 0; i < lit_JobList.Items.Count; i++)
    	{
    		Jobid = Convert.ToInt32(lit_JobList.DataKeys[i]);
    		CheckBox chk_Jobid = (CheckBox)lit_JobList.Items[i].FindControl("chk_Jobid");
    		if (chk_Jobid.Checked)
    		{
    		  // The end date shown is the create date plus the validity days, so moving the create
    		  // date here also moves the end date the list shows.
    		  cCompanyDB.Company_Job_UpdateCreateDate(Comid,Username,Jobid);
			}
    	}
    	Response.Redirect(Request.CurrentExecutionFilePath.ToString());
    }

    protected void btn_Open_Click(object sender, System.EventArgs e)
    {
    	//验证页面权限
    	if (Session["Comid"] == null || Session["comUsername"] == null)
    	{
    		Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
    	}
    	string Comid=Session["Comid"].ToString();
    	string Username=Session["comUsername"].ToString();
    	int Jobid=0;
    	for (int i = 0; i < lit_JobList.Items.Count; i++)
    	{
    		Jobid = Convert.ToInt32(lit_JobList.DataKeys[i]);
    		CheckBox chk_Jobid = (CheckBox)lit_JobList.Items[i].FindControl("chk_Jobid");
    		if (chk_Jobid.Checked)
    		{
    		  // Open sets JobFlag to "1", and btn_Close_Click sets "2". The list shows these flags
    		  // through Company_JobFlag.
    		  cCompanyDB.Company_Job_UpdateJobFlag(Comid,Username,Jobid,"1");
    		}
    	}
    	Response.Redirect(Request.CurrentExecutionFilePath.ToString());
    }

    protected void btn_Close_Click(object sender, System.EventArgs e)
    {
    	//验证页面权限
    	if (Session["Comid"] == null || Session["comUsername"] == null)
    	{
    		Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
    	}
    	string Comid=Session["Comid"].ToString();
    	string Username=Session["comUsername"].ToString();
    	int Jobid=0;
    	for (int i = 0; i < lit_JobList.Items.Count; i++)
    	{
    		Jobid = Convert.ToInt32(lit_JobList.DataKeys[i]);
    		CheckBox chk_Jobid = (CheckBox)lit_JobList.Items[i].FindControl("chk_Jobid");
    		if (chk_Jobid.Checked)
    		{
    		  cCompanyDB.Company_Job_UpdateJobFlag(Comid,Username,Jobid,"2");
    		}
    	}
    	Response.Redirect(Request.CurrentExecutionFilePath.ToString());
    }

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
		/// Helper objects are created fresh with each page instance.
		/// </summary>
		Publics cPublic=new Publics();
		Database cDatabase=new Database();
		CompanyDB cCompanyDB=new CompanyDB();


	}
}
