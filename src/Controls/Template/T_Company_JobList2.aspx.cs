/*
 * Lists one company's jobs twenty rows per page, driven by the Comid and PageNo query values,
 * showing only the first work place for each row. On a first, non-postback load, JobList queries
 * the rows, pages them, fills the count and page labels, and builds the first, previous, next and
 * last links to this same page. It then binds the DataList, whose per-row handler
 * JobList_ItemDataBound fills the number, place, end date and head count. The page size and the
 * PageNo parsing appear in both methods and must agree.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;
using DranoVio.Components;

namespace DranoVio.Controls.Template
{
	public class Company_JobList2 : System.Web.UI.Page
	{
    Publics ClPublic= new Publics();
    Database DataBase= new Database();
    Systems cl_System= new Systems();
    CompanyDB cl_CompanyDB= new CompanyDB();
    protected System.Web.UI.WebControls.DataList lit_JobList;
    protected System.Web.UI.WebControls.Label lbl_Page;
    protected System.Web.UI.WebControls.HyperLink hyl_First;
    protected System.Web.UI.WebControls.HyperLink hyl_Prev;
    protected System.Web.UI.WebControls.Label lbl_CutPage;
    protected System.Web.UI.WebControls.HyperLink hyl_Next;
    protected System.Web.UI.WebControls.HyperLink hyl_Last;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Builds the list only on a first request; postbacks leave the bound list as it is.
			if(!this.Page.IsPostBack)
			{
				JobList();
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

    //职位列表
    private void JobList()
    {
      // Defaults to "0" when Comid is missing or not numeric; the same value is reused in every
      // pager link.
      string Comid="0";
      if(Request.Params["Comid"]!=null && ClPublic.IsNumeric(Request.Params["Comid"].ToString()))
      {
        Comid=ClPublic.ReplaceString(Request.Params["Comid"].ToString());
      }

      DataView dv_OutPut= cl_CompanyDB.Company_Browse_JobList(Comid);
      PagedDataSource myPagedDataSource= new PagedDataSource();
      myPagedDataSource.DataSource=dv_OutPut;
      myPagedDataSource.AllowPaging=true;
      // Twenty rows per page, matching the row-number formula in JobList_ItemDataBound.
      myPagedDataSource.PageSize=20;	
      //职位分页,当前显示的分页序号。
      int pageNo;
      // An absent, empty or non-numeric PageNo falls back to page 1.
      if(Request.Params["PageNo"]!=null)
        pageNo=(((Request.Params["PageNo"].ToString()!="")&&(ClPublic.IsNumeric(Request.Params["PageNo"].ToString())))?Convert.ToInt32(Request.Params["PageNo"].ToString()):1);
      else
        pageNo=1;
                   
      // The page index is zero-based, so PageNo=2 gives index 1, which holds rows 21 to 40.
      myPagedDataSource.CurrentPageIndex= pageNo-1;
      // PageCount rounds up: 41 rows make 3 pages.
      lbl_Page.Text="职位："+dv_OutPut.Count +" 条，共 "+ myPagedDataSource.PageCount +" 页";
      lbl_CutPage.Text="<<b>"+pageNo.ToString()+"</b>>";

      // Links are given a URL only when there is a page to move to in that direction.
      if(!myPagedDataSource.IsFirstPage )
      {
        // Each pager URL keeps the current path and Comid and changes only PageNo.
        hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + Comid.ToString() + "&PageNo=1";
        hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Comid="+ Comid.ToString()+ "&PageNo=" + Convert.ToString(pageNo-1);
      }
      if(!myPagedDataSource.IsLastPage )
      {
        hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Comid="+ Comid.ToString()+ "&PageNo=" + Convert.ToString(pageNo+1);
        hyl_Last.NavigateUrl= Request.CurrentExecutionFilePath.ToString()+"?Comid="+ Comid.ToString()+ "&PageNo=" +myPagedDataSource.PageCount.ToString();
      }

      // Binding fires JobList_ItemDataBound for each row on the current page.
      this.lit_JobList.DataSource=myPagedDataSource;
      this.lit_JobList.DataBind();
      dv_OutPut.Dispose();
    }

    protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
    {
      // Only data rows are filled; header, footer and separator items carry no DataItem.
      if((e.Item.ItemType == ListItemType.Item)||(e.Item.ItemType == ListItemType.AlternatingItem))
      {
        System.Web.UI.WebControls.Label lbl_Orderid			= (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Orderid");
        System.Web.UI.WebControls.Label lbl_WorkPlace				= (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkPlace");
        System.Web.UI.WebControls.Label lbl_EndDate				= (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EndDate");
        System.Web.UI.WebControls.Label lbl_Mans				= (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Mans");

        // Fields are read by column position (6, 8, 5, 4), so the result's column order is fixed.
        string WorkPlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
        string CreateDate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
        string ValidityDays=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
        string Jobmans=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

        int pageNo;
        if(Request.Params["PageNo"]!=null)
          pageNo=(((Request.Params["PageNo"].ToString()!="")&&(ClPublic.IsNumeric(Request.Params["PageNo"].ToString())))?Convert.ToInt32(Request.Params["PageNo"].ToString()):1);
        else
          pageNo=1;
        // The number continues across pages: page 2, index 0 gives (2-1)*20+0+1 = 21.
        lbl_Orderid.Text=Convert.ToString((pageNo-1)*20+e.Item.ItemIndex+1);

        // DBNull.Value.ToString() is "", so this skips both null and empty work places.
        if (WorkPlace!=System.DBNull.Value.ToString() && WorkPlace!="")
        {
          string[] arrWorkPlace= WorkPlace.Split(Convert.ToChar("|"));
          // Only the first "|"-separated entry is used; it must contain "-" because arrPlace[1] is
          // read.
          string[] arrPlace= arrWorkPlace[0].Split(Convert.ToChar("-"));
          lbl_WorkPlace.Text=cl_System.System_Place_Read(arrPlace[0],arrPlace[1],"1");          
        }
        // The end date is the creation date plus the validity days: day 10 with 15 days shows day
        // 25.
        lbl_EndDate.Text=Convert.ToDateTime(CreateDate).AddDays(Convert.ToInt32(ValidityDays)).ToShortDateString();
        // A stored head count of "0" displays 若干 instead of a figure.
        if (Jobmans=="0")
        {
          lbl_Mans.Text="若干";
        }
        else
        {
          lbl_Mans.Text=Jobmans;
        }
      }
    }
	}
}
