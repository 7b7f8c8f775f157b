/*
 * Lists the company service groups from bst_Company_Service in a paged grid of 15 rows and lets an
 * administrator delete the groups ticked in it. Every request first runs SecurityState, which
 * redirects away unless the session holds a validated administrator whose SuperSet contains
 * "0208". On first load ServiceList_Bind reads all groups, picks the page from the PageNo query
 * value, sets up the pager links and stores the page number in txt_PageNo.
 * ServiceList_ItemDataBound reads that number back to number the rows. Going to a page and
 * deleting both end in a redirect carrying PageNo, so the grid is rebuilt by a fresh first load.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.WebOffices {
  public class Company_Group : System.Web.UI.Page {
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
    protected System.Web.UI.WebControls.DataGrid grd_ServiceList;
    /// <summary>
    /// ASP.NET creates a new page instance for each request, so these helper objects are created
    /// again each time.
    /// </summary>
    Publics ECShop = new Publics();
    Offices OfficeSystem = new Offices();
    Systems SysteMail = new Systems();
    Database DataBase = new Database();
    CompanyDB CompanyDate = new CompanyDB();
    
    private void Page_Load(object sender, System.EventArgs e) {
      // Runs on postbacks too, before any button handler; Response.Redirect ends the request, so
      // btn_Delete_Click never runs for a session that fails the check.
      SecurityState(); //安全验证
      if (!this.Page.IsPostBack) {
        ServiceList_Bind();
        // When the user cancels the confirm box, the script returns false and the postback is not
        // sent, so btn_Delete_Click runs only after the user agrees.
        this.btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的企业组？(不能删除待审核会员、试用会员组以及已有企业会员的组)');");
      }
    }
    
    #region 安全验证
    /// <summary>
    /// All three session values must exist. Name and code must then pass Security_Manage_Valid, or
    /// the session is abandoned and the user is sent to Login.aspx. A valid user whose SuperSet
    /// lacks "0208" is sent to the error page instead. IndexOf is a substring test, so "0208"
    /// counts anywhere in the string, e.g. "0100,0208".
    /// </summary>
    void SecurityState() {
      if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null) {
        string SuperName = Session["SuperName"].ToString();
        string SuperCode = Session["SuperCode"].ToString();
        string SuperSet = Session["SuperSet"].ToString();
        if (OfficeSystem.Security_Manage_Valid(SuperName, SuperCode)) {
          if (SuperSet.IndexOf("0208") < 0) Response.Redirect("Error.aspx?Param=9001");
        }
        else {
          Session.Abandon();
          Response.Redirect("Login.aspx");
        }
      }
      else {
        Session.Abandon();
        Response.Redirect("Login.aspx");
      }
    }
    #endregion
    
    #region OnInit初始化
    override protected void OnInit(EventArgs e) {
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
    private void InitializeComponent() {
      this.Load += new System.EventHandler(this.Page_Load);
    }
    #endregion
    
    #region 绑定数据
    /// <summary>
    /// Loads every group ordered by Levelid and lets PagedDataSource cut out one page of 15.
    /// PageCount is only meaningful once DataSource and PageSize are set.
    /// </summary>
    void ServiceList_Bind() {
      string SQLString = "Select Levelid,ServiceName,Setting,Terms,TermUnit,Currencys,JobNum,ResumeNum From [bst_Company_Service] Order By Levelid Asc";
      DataView DataSetIn = DataBase.ReaderDataView(SQLString);
      PagedDataSource pdsDataBind = new PagedDataSource();  //实例化分页对象
      pdsDataBind.DataSource = DataSetIn;
      pdsDataBind.AllowPaging = true;
      pdsDataBind.PageSize = 15;

      // The page number is taken only when it is numeric and between 1 and PageCount; anything
      // else falls back to 1. With 40 rows there are 3 pages, so PageNo=5 or PageNo=abc shows page
      // 1.
      int CurrentPageIndex = 1;
      if (Request.Params["PageNo"] != null) {
        string PageNo = ECShop.ReplaceString(Request.Params["PageNo"].ToString());
        if (ECShop.IsNumeric(PageNo) && Convert.ToInt32(PageNo) >= 1 && Convert.ToInt32(PageNo) <= pdsDataBind.PageCount) CurrentPageIndex = Convert.ToInt32(PageNo);
      }
      // PagedDataSource counts pages from zero, while the URL and label count from one.
      pdsDataBind.CurrentPageIndex = CurrentPageIndex - 1;
      lbl_Page.Text = "共<font color=#ff0000>" + DataSetIn.Count.ToString() + "</font>条 分<font color=#ff0000>" + pdsDataBind.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + CurrentPageIndex.ToString() + "</font>页";
      // Must be set before DataBind at the end of this method, because ServiceList_ItemDataBound
      // reads the page number from this box to number each row.
      this.txt_PageNo.Text = CurrentPageIndex.ToString();
      // Links on the edge pages get no URL and are only greyed. Example: on page 1 of 3, First and
      // Prev are grey, Next points to PageNo=2 and Last points to PageNo=3.
      if (!pdsDataBind.IsFirstPage) {
        this.hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
        this.hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPageIndex - 1);
      }
      else {
        this.hyl_First.ForeColor = System.Drawing.Color.Gray;
        this.hyl_Prev.ForeColor = System.Drawing.Color.Gray;
      }
      if (!pdsDataBind.IsLastPage) {
        this.hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPageIndex + 1);
        this.hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pdsDataBind.PageCount.ToString();
      }
      else {
        this.hyl_Next.ForeColor = System.Drawing.Color.Gray;
        this.hyl_Last.ForeColor = System.Drawing.Color.Gray;
      }
      this.grd_ServiceList.DataSource = pdsDataBind;
      this.grd_ServiceList.DataBind();
      DataSetIn.Dispose();
    }
    #endregion
   
    #region 数据绑定
    /// <summary>
    /// Header and footer items have ItemIndex -1, so only data rows are handled. The ItemArray
    /// positions follow the column order of the select in ServiceList_Bind: 0 is Levelid, 3 is
    /// Terms and 4 is TermUnit.
    /// </summary>
    protected void ServiceList_ItemDataBound(object sender, DataGridItemEventArgs e) {
      if (e.Item.ItemIndex >= 0) {
        Label lbl_Terms = (Label)e.Item.FindControl("lbl_Terms");
        CheckBox chk_Levelid = (CheckBox)e.Item.FindControl("chk_Levelid");
        string ff_Levelid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
        string ff_Terms = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
        string ff_TermUnit = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
        int CurrentPageIndex = 1;
        if (ECShop.IsNumeric(this.txt_PageNo.Text.ToString())) CurrentPageIndex = Convert.ToInt32(this.txt_PageNo.Text.ToString());
        // Numbers rows across pages as (page - 1) * 15 + index + 1, e.g. the second row on page 3
        // gets 32. The 15 has to match PageSize in ServiceList_Bind.
        e.Item.Cells[0].Text = Convert.ToString(((CurrentPageIndex - 1) * 15) + e.Item.ItemIndex + 1);
        lbl_Terms.Text = ff_Terms + ECShop.Public_ServiceTerm(ff_TermUnit);
        // Levels 0 and 1 cannot be ticked. btn_Delete_Click checks the same two levels again on
        // the server.
        if (ff_Levelid == "0" || ff_Levelid == "1") chk_Levelid.Enabled = false;
      }
    }
    #endregion
   
    #region 翻页操作
    /// <summary>
    /// The typed value is passed on unchecked; ServiceList_Bind validates it, so an out-of-range
    /// number shows page 1.
    /// </summary>
    protected void btn_GoPage_Click(object sender, System.EventArgs e) {
      string strPageNo = ECShop.ReplaceString(this.txt_PageNo.Text.ToString());
      Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPageNo.ToString()); 
    }
    #endregion
   
    #region 操作数据
    /// <summary>
    /// For each grid row, the grid's data key is read as the level id. A group is deleted only when
    /// it is ticked, is not level 0 or 1, and ReaderFlag returns false for accounts whose UserLevel
    /// equals that id. Each group is deleted with its own statement.
    /// </summary>
    protected void btn_Delete_Click(object sender, System.EventArgs e) {
      for (int i = 0; i < grd_ServiceList.Items.Count; i++) {
        int ff_Levelid = Convert.ToInt32(this.grd_ServiceList.DataKeys[i].ToString());
        CheckBox chk_Levelid = (CheckBox)(grd_ServiceList.Items[i]).FindControl("chk_Levelid");
        if (chk_Levelid.Checked && ff_Levelid != 0 && ff_Levelid != 1 && !DataBase.ReaderFlag("Select Comid From [bst_Company_Account] Where UserLevel=" + ff_Levelid.ToString()))
          DataBase.UpdateData("Delete [bst_Company_Service] Where Levelid=" + ff_Levelid.ToString());
      }
      // Returns to the same page number. If deletions leave fewer pages than that,
      // ServiceList_Bind falls back to page 1.
      Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + this.txt_PageNo.Text.ToString()); 
    }
    #endregion
  }
}
