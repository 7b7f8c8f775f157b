/*
 * Shows a company's summary and a paged list of its jobs for the numeric Comid request parameter.
 * On first load it checks the site-closed setting the same way the single-job page does. Load_Data
 * then reads the company's account row, fills the size, type and trade labels, and binds the job
 * list and the recent-jobs list. An unknown company is redirected to the error page. JobList_Load
 * pages the rows twenty at a time using PageNo and builds the first, previous, next and last
 * links. JobList_ItemDataBound parses PageNo again so that row numbers run on across pages.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using DranoVio.Components;

// 读取数据

namespace DranoVio.Company.Browse
{
 public class JobDetails : Page
 {
  protected DataList lit_JobName,lit_JobList;
  protected Label lbl_Page, lbl_CutPage,lbl_Trade,lbl_Property,lbl_Employee;
  protected HyperLink hyl_First,hyl_Prev,hyl_Next,hyl_Last;

  Publics        publics = new Publics();
  Database       database = new Database();
  Systems        systems = new Systems();
  CompanyDB      companyDB = new CompanyDB();

  #region PageLoad
  /// <summary>
  /// pub_Comid is set only when the Comid parameter is present and numeric. Otherwise it stays
  /// null.
  /// </summary>
  public string pub_WebName,pub_WebDomain, pub_Comid, pub_CompanyName;

  protected override void OnInit(EventArgs e)
  {
   Load += new EventHandler(Page_Load);
   base.OnInit(e);
  }

  private void Page_Load(object sender, EventArgs e)
  {
   if (!this.Page.IsPostBack)
   {
    Systems_Parameter_Title();
    Load_Data();
   }
  }

  /// <summary>
  /// The reader is closed before Response.End, because the later Close would not run once the
  /// request is aborted.
  /// </summary>
  private void Systems_Parameter_Title()
  {
   //读取系统设置
   int Subid=0;
   Systems obj = new Systems();
   SqlDataReader read_g = obj.System_Parameter_Title(Subid.ToString());
   if(read_g!=null)
   {
    //关站设置
    if(read_g["WebState"].ToString()=="False")
    {
     Response.Write(read_g["CloseInfo"].ToString());
     read_g.Close();
     Response.End();
    }
 
    pub_WebName = read_g["WebName"].ToString();
    pub_WebDomain = read_g["WebDomain"].ToString();
    read_g.Close();
   }
  }

  #endregion

  #region 读取数据
  private void Load_Data()
  {
   string Comid="0";
   string Sqlstr;
   string Seekid="";
   if(Request.Params["Comid"]!=null && Request.Params["Comid"].ToString()!="" && publics.IsNumeric(Request.Params["Comid"].ToString()))
   {
    Comid = publics.ReplaceString(Request.Params["Comid"].ToString());
    pub_Comid = publics.ReplaceString(Request.Params["Comid"].ToString());
   }

   if(Session["Comid"]!=null)
   {
    Seekid=Session["Comid"].ToString();
   }

   // Unlike the single-job page, this reads the account row with no active or validity filter.
   Sqlstr="Select Comid,Username,CompanyName,Trade,Employee,Property From [bst_Company_Account] Where Comid="+Comid;
   SqlDataReader sr=database.ReaderRow(Sqlstr);
   if(sr!=null)
   {
    pub_CompanyName=sr["CompanyName"].ToString();

    string Trade     = sr["Trade"].ToString();
    string Employee  = sr["Employee"].ToString();
    string Property  = sr["Property"].ToString();

    if(Employee != DBNull.Value.ToString() && Employee != "0")
    {
     lbl_Employee.Text         = "公司规模："+publics.Company_Employee(Employee)+"<br>";
    }

    if(Property != DBNull.Value.ToString() && Property != "0")
    {
     lbl_Property.Text         = "公司性质："+publics.Company_Property(Property)+"<br>";
    }
    
    if(Trade != DBNull.Value.ToString() && Trade != "0")
    {
     lbl_Trade.Text            = "公司行业："+systems.System_Trade_Read(Trade,"1")+"<br>";
    }

    // The reader is closed before the two bind methods run their own queries.
    sr.Close();
    JobList_Load(); 
    JobName_Load();
   }
   else
   {
    Response.Redirect("../../Public/Error.aspx?Param=2001&Prevurl=../../Person/Index.aspx");
    Response.End();
   }
  }

  /// <summary>
  /// The list source is wrapped in a PagedDataSource with 20 rows per page. The same 20 is
  /// hard-coded into the row numbering in JobList_ItemDataBound.
  /// </summary>
  private void JobList_Load()
  {
   string Comid="0";
   if(Request.Params["Comid"]!=null && Request.Params["Comid"].ToString()!="" && publics.IsNumeric(Request.Params["Comid"].ToString()))
   {
    Comid = publics.ReplaceString(Request.Params["Comid"].ToString());
   }
   DataView dv=companyDB.Company_Browse_JobList(Comid);
   PagedDataSource pdv =new PagedDataSource();
   pdv.DataSource=dv;
   pdv.AllowPaging=true;
   pdv.PageSize=20;

   int i_pageno;
   if(Request.Params["PageNo"]!=null)
   {

    if(Request.Params["PageNo"].ToString()!="" && publics.IsNumeric(Request.Params["PageNo"].ToString()))
    {
     i_pageno  = Convert.ToInt32(Request.Params["PageNo"].ToString());
    }
    else
    {
     i_pageno = 1;
    }
   }
   else
   {
    i_pageno = 1;
   }
   // The page number is clamped into range. PageNo 9 with 3 pages becomes 3, and 0 becomes 1. With
   // no rows, PageCount is 0, so the first clamp gives 0 and the second raises it back to 1.
   if(i_pageno>pdv.PageCount)
       i_pageno=pdv.PageCount;
   if(i_pageno<1)
       i_pageno=1;
   pdv.CurrentPageIndex=i_pageno-1;

   //显示信息
   lbl_Page.Text="职位："+dv.Count.ToString()+" 条，共 "+pdv.PageCount.ToString()+" 页";
   // This renders the current page number in bold between angle brackets, for example <3>.
   lbl_CutPage.Text = "<<b>"+i_pageno.ToString()+"</b>>";

   //首页、上一页
   if(!pdv.IsFirstPage)
   {
    hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Comid="+Comid.ToString()+"&PageNo=1";
    hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Comid="+Comid.ToString()+"&PageNo="+Convert.ToString(i_pageno-1);
   }
   //下一页、末页
   if(!pdv.IsLastPage)
   {
    hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Comid="+Comid.ToString()+"&PageNo="+Convert.ToString(i_pageno+1);
    hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Comid="+Comid.ToString()+"&PageNo="+pdv.PageCount.ToString();
   }

   lit_JobList.DataSource=pdv;
   lit_JobList.DataBind();  
   dv.Dispose();
  }

  /// <summary>
  /// Fills the row number, places, end date and count for one list row. Header and footer items are
  /// skipped.
  /// </summary>
  protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
  {
   if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
   {	   

	Label lbl_Orderid    = (Label) e.Item.FindControl("lbl_Orderid");
	Label lbl_WorkPlace  = (Label) e.Item.FindControl("lbl_WorkPlace");
	Label lbl_EndDate    = (Label) e.Item.FindControl("lbl_EndDate");
	Label lbl_Mans       = (Label) e.Item.FindControl("lbl_Mans");
	
	
	// Columns are read by position from the Company_Browse_JobList result. Index 4, held as
	// Employee, fills lbl_Mans.
	string WorkPlace     = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();
	string CreateDate    = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString();
	string EndDays       = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString();
	string Employee    = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString();	
	
	int i_pageno;
	if(Request.Params["PageNo"]!=null)
	{

		if(Request.Params["PageNo"].ToString()!="" && publics.IsNumeric(Request.Params["PageNo"].ToString()))
		{
			i_pageno  = Convert.ToInt32(Request.Params["PageNo"].ToString());
		}
		else
		{
			i_pageno = 1;
		}
	}
	else
	{
		i_pageno = 1;
	}
	// Row numbers continue across pages. On page 2, item index 4 gives (2-1)*20+4+1 = 25.
	lbl_Orderid.Text     = Convert.ToString((i_pageno - 1) * 20 + e.Item.ItemIndex + 1);
	
	//工作地点
	if(WorkPlace != DBNull.Value.ToString() && WorkPlace !="")
	{
		string[] provinceArr = WorkPlace.Split('|');
		// The loop skips the last piece after the final '|'. So "a-b|c-d|" yields two places, and
		// the leading semicolon is trimmed below.
		for(int i=0; i<(provinceArr.Length-1); i++)
		{
		 string[] provCity = provinceArr[i].Split('-');
		 lbl_WorkPlace.Text   = lbl_WorkPlace.Text+";"+systems.System_Place_Read(provCity[0],provCity[1],"1");
		}
		if(lbl_WorkPlace.Text.ToString()!="")
		{
			lbl_WorkPlace.Text = lbl_WorkPlace.Text.ToString().Substring(1);
		}
	}
	// The end date is CreateDate plus EndDays days. Both must hold values, or Convert throws.
	lbl_EndDate.Text = Convert.ToDateTime(CreateDate).AddDays(Convert.ToInt32(EndDays)).ToShortDateString();

	if(Employee=="0")
	{
		lbl_Mans.Text="若干";
	}
	else
	{
		lbl_Mans.Text=Employee;
	}
   }
  }

  /// <summary>
  /// Binds up to ten active, still-valid jobs of the company, newest UpdateDate first. Comid falls
  /// back to "0" when the parameter is invalid.
  /// </summary>
  private void JobName_Load()
	{
		string Comid="0";
		if(Request.Params["Comid"]!=null && Request.Params["Comid"].ToString()!="" && publics.IsNumeric(Request.Params["Comid"].ToString()))
	 {
		Comid = publics.ReplaceString(Request.Params["Comid"].ToString());
	 }
		string Sqlstr="Select Top 10 Jobid,Comid,JobName,CreateDate From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,Getdate())<=ValidityDays  And Comid="+Comid+" Order By UpdateDate Desc";
		DataView dv=database.ReaderDataView(Sqlstr);
		lit_JobName.DataSource=dv;
		lit_JobName.DataBind();
		dv.Dispose();
	}
  #endregion
 }
}
