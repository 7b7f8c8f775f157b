/*
 * Adds a new company service group. Page_Load only runs the same "0208" access check as the group
 * list. The form posts back to btn_Submit_Click, which cleans each field, joins the ticked
 * settings into a comma-separated list and passes everything to CompanyDB.Company_Service_Add. Any
 * result other than "0" shows a success alert and sends the browser to Company_Group.aspx. A
 * result of "0" keeps the form and shows an error label.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.WebOffices {
  public class Company_Group_Add : System.Web.UI.Page {
    protected System.Web.UI.WebControls.Button btn_Submit;

    protected System.Web.UI.WebControls.TextBox txt_ServiceName;
    protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ServiceName;
    protected System.Web.UI.WebControls.TextBox txt_Terms;
    protected System.Web.UI.WebControls.DropDownList ddl_TermUnit;
    protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Terms;
    protected System.Web.UI.WebControls.RegularExpressionValidator rev_Terms;
    protected System.Web.UI.WebControls.TextBox txt_Currencys;
    protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Currencys;
    protected System.Web.UI.WebControls.RegularExpressionValidator rev_Currencys;
    protected System.Web.UI.WebControls.TextBox txt_JobNum;
    protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobNum;
    protected System.Web.UI.WebControls.RegularExpressionValidator rev_JobNum;
    protected System.Web.UI.WebControls.TextBox txt_ResumeNum;
    protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ResumeNum;
    protected System.Web.UI.WebControls.RegularExpressionValidator rev_ResumeNum;
    protected System.Web.UI.WebControls.TextBox txt_Memo;
    protected System.Web.UI.WebControls.CheckBoxList chk_Setting;
    protected System.Web.UI.WebControls.Label lbl_Error;

    Publics ECShop = new Publics();
    Offices OfficeSystem = new Offices();
    Database DataBase = new Database();
    CompanyDB CompanyDate = new CompanyDB();
    
    private void Page_Load(object sender, System.EventArgs e) {
      // This page loads no data. The check still runs on the submit postback, so an unauthorized
      // session is redirected before btn_Submit_Click.
      SecurityState(); //安全验证
    }

    #region 安全验证
    /// <summary>
    /// The session must hold name, code and SuperSet, and name and code must pass
    /// Security_Manage_Valid, or the session is abandoned and Login.aspx is shown. A SuperSet
    /// without the substring "0208" leads to Error.aspx with Param=9001.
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
   
    #region 操作数据
    /// <summary>
    /// Text fields pass through ReplaceString before being stored. Memo alone goes through
    /// ReplaceRichString instead.
    /// </summary>
    protected void btn_Submit_Click(object sender, System.EventArgs e) {
      string SQLString;
      string ServiceName = ECShop.ReplaceString(this.txt_ServiceName.Text.ToString());
      string Terms = ECShop.ReplaceString(this.txt_Terms.Text.ToString());
      string TermUnit = ECShop.ReplaceString(this.ddl_TermUnit.SelectedValue.ToString());
      string Currencys = ECShop.ReplaceString(this.txt_Currencys.Text.ToString());
      string JobNum = ECShop.ReplaceString(this.txt_JobNum.Text.ToString());
      string ResumeNum = ECShop.ReplaceString(this.txt_ResumeNum.Text.ToString());
      string Memo = ECShop.ReplaceRichString(txt_Memo.Text.ToString());
      string Setting = "";
      // Each ticked value is appended with a leading comma. Ticking values A and B gives ",A,B",
      // which the next line trims to "A,B". With nothing ticked, Setting stays empty.
      for (int i = 0; i < this.chk_Setting.Items.Count; i++) if (this.chk_Setting.Items[i].Selected) Setting = Setting + "," + this.chk_Setting.Items[i].Value.ToString();
      if (Setting.Length > 1) Setting = Setting.Substring(1);
      SQLString = CompanyDate.Company_Service_Add(ServiceName,Setting,Terms,TermUnit,Currencys,JobNum,ResumeNum,Memo);
      // Success here is any result other than "0"; the update page instead requires exactly "1".
      if (SQLString != "0")
        Response.Write("<script>alert('操作成功！');location.href='Company_Group.aspx';</script>");
      else
        lbl_Error.Text = "操作失败！请检测您的数据是否合法";
    }
    #endregion
  }
}
