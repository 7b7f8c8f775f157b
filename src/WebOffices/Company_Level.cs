/*
 * Sets one company account's service group, feature settings, dates, quotas, logo URL and colour.
 * Access here requires "0200" in SuperSet. On first load ServiceList_Bind fills the level
 * drop-down with every group, and then DataState loads the account given by Comid and selects its
 * level; this order is needed because a value can only be selected once its item exists.
 * UserLevel_Changed copies a group's default settings and quotas into the form. btn_Submit_Click
 * takes the term from the chosen group, validates the numbers and date, writes one UPDATE to
 * bst_Company_Account, and then alerts and moves to PrevUrl when that passes IsLocalUrl.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.WebOffices {
  public class Company_Level : System.Web.UI.Page {
    protected System.Web.UI.WebControls.DropDownList ddl_UserLevel;
    protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobNum;
    protected System.Web.UI.WebControls.RegularExpressionValidator rev_JobNum;
    protected System.Web.UI.WebControls.TextBox txt_ResumeNum;
    protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ResumeNum;
    protected System.Web.UI.WebControls.RegularExpressionValidator rev_ResumeNum;
    protected System.Web.UI.WebControls.CheckBoxList chk_Setting;
    protected System.Web.UI.WebControls.Button btn_Submit;
    protected System.Web.UI.WebControls.Label lbl_Error;
    protected System.Web.UI.WebControls.Label lbl_Username;
    protected System.Web.UI.WebControls.TextBox txt_JobTotal;
    protected System.Web.UI.WebControls.TextBox txt_JobNum;
    protected System.Web.UI.WebControls.TextBox txt_BeginDate;
    protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobTotal;
    protected System.Web.UI.WebControls.RegularExpressionValidator rev_JobTotal;
    protected System.Web.UI.WebControls.TextBox txt_ResumeTotal;
    protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ResumeTotal;
    protected System.Web.UI.WebControls.RegularExpressionValidator rev_ResumeTotal;
    protected System.Web.UI.WebControls.RequiredFieldValidator rfv_UserLevel;
    protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginDate;
    protected System.Web.UI.WebControls.TextBox txt_LogoIndexUrl;
    protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;
    protected System.Web.UI.WebControls.Label lbl_CompanyName;
    protected System.Web.UI.WebControls.DropDownList ddl_BestColor;

    Publics ECShop = new Publics();
    Offices OfficeSystem = new Offices();
    Database DataBase = new Database();
    CompanyDB CompanyDate = new CompanyDB();

    private void Page_Load(object sender, System.EventArgs e) {
      SecurityState(); //安全验证
      if (!this.Page.IsPostBack) {
        // Must run before DataState, which can only select the account's level after the items
        // exist.
        ServiceList_Bind();
        DataState();
      }
    }

    #region 安全验证
    /// <summary>
    /// Same rules as the group pages, except the required substring in SuperSet is "0200".
    /// </summary>
    void SecurityState() {
      if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null) {
        string SuperName = Session["SuperName"].ToString();
        string SuperCode = Session["SuperCode"].ToString();
        string SuperSet = Session["SuperSet"].ToString();
        if (OfficeSystem.Security_Manage_Valid(SuperName, SuperCode)) {
          if (SuperSet.IndexOf("0200") < 0) Response.Redirect("Error.aspx?Param=9001");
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
    /// Each group becomes one item: ServiceName is the text and Levelid is the value, so
    /// SelectedValue is a level id.
    /// </summary>
    void ServiceList_Bind() {
      string SQLString = "Select Levelid,ServiceName From [bst_Company_Service] Order By Levelid Asc";
      SqlDataReader DataSetIn = DataBase.ReaderRows(SQLString);
      while (DataSetIn.Read()) {
        this.ddl_UserLevel.Items.Add(new ListItem(DataSetIn["ServiceName"].ToString(), DataSetIn["Levelid"].ToString()));
      }
      DataSetIn.Close();
    }
    
    /// <summary>
    /// A missing or non-numeric Comid leaves "0", and that account is loaded. If no row comes back,
    /// the form stays empty.
    /// </summary>
    void DataState() {
      string Comid = "0";
      if (Request.Params["Comid"] != null && ECShop.IsNumeric(Request.Params["Comid"].ToString())) Comid = ECShop.ReplaceString(Request.Params["Comid"].ToString());
      SqlDataReader DataSetIn = CompanyDate.Company_Account_Level(Comid);
      if (DataSetIn.Read()) {
        lbl_Username.Text = DataSetIn["Username"].ToString();
        lbl_CompanyName.Text = DataSetIn["CompanyName"].ToString();
        string UserLevel = DataSetIn["UserLevel"].ToString();
        // The level is selected only if an item with that value exists, e.g. an account on level 5
        // with no group 5 keeps the drop-down on its first item.
        if (UserLevel != DBNull.Value.ToString()) { 
          for (int i = 0; i < this.ddl_UserLevel.Items.Count; i++) if (UserLevel == this.ddl_UserLevel.Items[i].Value.ToString()) this.ddl_UserLevel.SelectedValue = UserLevel;
        }
        string UserSetting = DataSetIn["UserSetting"].ToString();
        // Substring match: a setting is ticked when its value appears anywhere in the stored list.
        for (int i = 0; i < this.chk_Setting.Items.Count; i++) if (UserSetting.IndexOf(this.chk_Setting.Items[i].Value.ToString()) >= 0) this.chk_Setting.Items[i].Selected = true;
        string BestColor = DataSetIn["BestColor"].ToString();
        // Only a seven-character value is selected. Any other length leaves the colour list on its
        // default.
        if (BestColor.Length.ToString() == "7") this.ddl_BestColor.SelectedValue = BestColor;
        // A null BeginDate leaves the box empty. Otherwise it is shown in the server culture's
        // short date format.
        if (DataSetIn["BeginDate"] != System.DBNull.Value)
            this.txt_BeginDate.Text = Convert.ToDateTime(DataSetIn["BeginDate"].ToString()).ToShortDateString();
        this.txt_JobTotal.Text = DataSetIn["JobTotal"].ToString();
        this.txt_ResumeTotal.Text = DataSetIn["ResumeTotal"].ToString();
        this.txt_JobNum.Text = DataSetIn["JobNum"].ToString();
        this.txt_ResumeNum.Text = DataSetIn["ResumeNum"].ToString();
        this.txt_LogoIndexUrl.Text = DataSetIn["LogoIndexUrl"].ToString();
      }
      DataSetIn.Close();
    }
    #endregion
    
    #region 自动生成设置项
    /// <summary>
    /// Each box is cleared before being re-ticked, so settings from the previously chosen group do
    /// not remain. The totals and the remaining counts are both filled from the group's JobNum and
    /// ResumeNum.
    /// </summary>
    protected void UserLevel_Changed(object sender, System.EventArgs e) {
      string Levelid = this.ddl_UserLevel.SelectedValue.ToString();
      SqlDataReader SqlReader = CompanyDate.Company_Service_Read(Levelid);
      if (SqlReader.Read()) {
        string Setting = SqlReader["Setting"].ToString();
        for (int i = 0; i < this.chk_Setting.Items.Count; i++) {
          this.chk_Setting.Items[i].Selected = false;
          if (Setting.IndexOf(this.chk_Setting.Items[i].Value.ToString()) >= 0) this.chk_Setting.Items[i].Selected = true;
        }
        this.txt_JobTotal.Text = SqlReader["JobNum"].ToString();
        this.txt_ResumeTotal.Text = SqlReader["ResumeNum"].ToString();
        this.txt_JobNum.Text = SqlReader["JobNum"].ToString();
        this.txt_ResumeNum.Text = SqlReader["ResumeNum"].ToString();
      }
      SqlReader.Close();
    }
    #endregion

    #region 操作数据
    /// <summary>
    /// Comid is taken from the query string again on postback, with "0" as the fallback.
    /// </summary>
    protected void btn_Submit_Click(object sender, System.EventArgs e) {
      string Comid = "0";
      if (Request.Params["Comid"] != null && ECShop.IsNumeric(Request.Params["Comid"].ToString())) Comid = ECShop.ReplaceString(Request.Params["Comid"].ToString());
      string SQLString;
      string PrevUrl = Request.CurrentExecutionFilePath.ToString();
      // PrevUrl may come from the request. If it fails IsLocalUrl, this page's own path is used.
      if (Request.Params["PrevUrl"] != null) PrevUrl = ECShop.ReplaceString(Request.Params["PrevUrl"].ToString());
      if (!IsLocalUrl(PrevUrl)) PrevUrl = Request.CurrentExecutionFilePath.ToString();
      string UserLevel = ECShop.ReplaceString(this.ddl_UserLevel.SelectedValue.ToString());
      string Setting = "";
      for (int i = 0; i < this.chk_Setting.Items.Count; i++) if (this.chk_Setting.Items[i].Selected) Setting = Setting + "," + this.chk_Setting.Items[i].Value.ToString();
      if (Setting.Length > 1) Setting = Setting.Substring(1);
      // These defaults are used when the chosen group has no row in bst_Company_Service.
      string Terms = "3"; //计时时长
      string TermUnit = "month"; //计时单位
      SqlDataReader SqlReader = CompanyDate.Company_Service_Read(UserLevel);
      if (SqlReader.Read()) {
        Terms = SqlReader["Terms"].ToString();
        TermUnit = SqlReader["TermUnit"].ToString();
      }
      SqlReader.Close();

      string BeginDate = ECShop.ReplaceString(this.txt_BeginDate.Text.ToString());
      string JobTotal = ECShop.ReplaceString(this.txt_JobTotal.Text.ToString());
      string ResumeTotal = ECShop.ReplaceString(this.txt_ResumeTotal.Text.ToString());
      string JobNum = ECShop.ReplaceString(this.txt_JobNum.Text.ToString());
      string ResumeNum = ECShop.ReplaceString(this.txt_ResumeNum.Text.ToString());
      string LogoIndexUrl = ECShop.ReplaceString(this.txt_LogoIndexUrl.Text.ToString());
      string BestColor = ECShop.ReplaceString(this.ddl_BestColor.SelectedValue.ToString());
      DateTime ParsedBeginDate;
      // Every numeric field must be numeric and BeginDate must parse as a date; otherwise the
      // error label is shown and nothing is written. The parsed date itself is not used, and the
      // cleaned text goes into the statement.
      if (!ECShop.IsNumeric(UserLevel) || !ECShop.IsNumeric(JobTotal) || !ECShop.IsNumeric(ResumeTotal) || !ECShop.IsNumeric(JobNum) || !ECShop.IsNumeric(ResumeNum) || !DateTime.TryParse(BeginDate, out ParsedBeginDate)) {
        lbl_Error.Text = "操作失败！请检测您的数据是否合法";
        return;
      }
      // EndDate is computed by SQL Server's DateAdd, using TermUnit as the date part and Terms as
      // the amount from BeginDate. With Terms 3 and TermUnit month, EndDate is three months after
      // BeginDate.
      SQLString = "Update [bst_Company_Account] Set UserLevel=" + UserLevel + ",UserSetting='" + Setting + "',BeginDate='" + BeginDate + "',EndDate=DateAdd(" + TermUnit + "," + Terms.ToString() + ",'" + BeginDate + "'),JobTotal=" + JobTotal + ",ResumeTotal=" + ResumeTotal + ",JobNum=" + JobNum + ",ResumeNum=" + ResumeNum + ",LogoIndexUrl='" + LogoIndexUrl + "',BestColor='" + BestColor + "' Where Comid=" + Comid.ToString();
      DataBase.UpdateData(SQLString);
      // The alert runs first, and then the browser goes to PrevUrl.
      Response.Write("<script>alert('操作成功！');location.href='" + PrevUrl + "';</script>");
    }

    private bool IsLocalUrl(string url) {
      if (string.IsNullOrEmpty(url) || url.StartsWith("//") || url.IndexOfAny(new char[] { '\\', '\'', '"', '<', '>' }) >= 0) return false;
      return Uri.IsWellFormedUriString(url, UriKind.Relative);
    }
    #endregion
  }
}
