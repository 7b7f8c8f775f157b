/*
 * Edits one training account's level, settings, start date and lesson count. After the same
 * session check as the other office pages, a first load fills ddl_UserLevel from bst_Train_Service
 * and then InitAccountData selects the account's stored values; the list has to be filled first or
 * there is nothing to select. UserLevel_Changed copies a chosen level's default settings and
 * lesson count into the form. Submit checks the input, joins the checked settings into a comma
 * list, looks up the term for the level, and updates bst_Train_Account with EndDate worked out in
 * SQL, then shows an alert and navigates to PrevUrl through ScriptUrl.
 */
namespace DranoVio.WebOffices
{
　using System;
　using System.Data;
　using System.Data.SqlClient;
　using System.Drawing;
　using System.Web.UI.WebControls;
　using DranoVio.Components;

　public class Train_Level : System.Web.UI.Page
　{
　　　protected System.Web.UI.WebControls.DropDownList ddl_UserLevel;
　　　protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LessonNum;
　　　protected System.Web.UI.WebControls.RegularExpressionValidator rev_LessonNum;
　　　protected System.Web.UI.WebControls.CheckBoxList chk_Setting;
　　　protected System.Web.UI.WebControls.Button btn_Submit;
　　　protected System.Web.UI.WebControls.Label lbl_Error;
　　　protected System.Web.UI.WebControls.Label lbl_Username;
　　　protected System.Web.UI.WebControls.TextBox txt_LessonNum;
　　　protected System.Web.UI.WebControls.TextBox txt_BeginDate;
　　　protected System.Web.UI.WebControls.RequiredFieldValidator rfv_UserLevel;
　　　protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginDate;
　　　protected System.Web.UI.WebControls.Label lbl_TrainName;

　　　Publics cls_Pub = new Publics();
　　　Offices cls_Office = new Offices();
　　　Database cls_Database = new Database();
　　　TrainDB cls_Train = new TrainDB();
　　
　　　private void Page_Load(object sender, System.EventArgs e)
　　　{
　　　　　// 在此处放置用户代码以初始化页面
　　　　　CheckPage();
　　　　　if(!this.Page.IsPostBack)
　　　　　{
　　　　　　　InitPageData();
　　　　　　　InitAccountData();
　　　　　}
　　　}

　　　//**************************************************
　　　//短信描述: 权限验证
　　　//**************************************************
　　　private void CheckPage()
　　　{
　　　　　string Super_Name;
　　　　　string Super_Code;
　　　　　string Super_Set;

　　　　　if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
　　　　　{
　　　　　　　Super_Name = Session["SuperName"].ToString();
　　　　　　　Super_Code = Session["SuperCode"].ToString();
　　　　　　　Super_Set = Session["SuperSet"].ToString();
                if(cls_Office.Security_Manage_Valid(Super_Name,Super_Code)==true)
　　　　　　　{
　　　　　　　　　//权限验证
　　　　　　　　　if(Super_Set.IndexOf("0500")<0)
　　　　　　　　　　　Response.Redirect("Error.aspx?Param=9001");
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

　　　#region Web Form Designer generated code
　　　override protected void OnInit(EventArgs e)
　　　{
　　　　　//
　　　　　// CODEGEN: This call is required by the ASP.NET Web Form Designer.
　　　　　//
　　　　　InitializeComponent();
　　　　　base.OnInit(e);
　　　}

　　　private void InitializeComponent()
　　　{
　　　　　this.Load += new System.EventHandler(this.Page_Load);
　　　}
　　　#endregion

　　　//**************************************************
　　　//短信描述: 初始化用户分类下拉列表
　　　//**************************************************
　　　private void InitPageData()
　　　{
　　　　　string strSql;
　　　　　strSql = "Select Levelid,ServiceName From [bst_Train_Service] Order By Levelid Asc";
　　　　　SqlDataReader dr_Temp;
　　　　　dr_Temp = cls_Database.ReaderRows(strSql);
　　　　　while(dr_Temp.Read())
　　　　　　　ddl_UserLevel.Items.Add(new ListItem(dr_Temp["ServiceName"].ToString(),dr_Temp["Levelid"].ToString()));
　　　　　dr_Temp.Close();
　　　}

/// <summary>
/// Resets every checkbox, then checks each one whose value appears within the level's Setting
/// string. The match is a substring search, so value 2 is found in a Setting of "1,2,3". If the
/// level has no service row, the form is left unchanged.
/// </summary>
　　　protected void UserLevel_Changed(object sender, System.EventArgs e)
　　　{
　　　　　string Levelid = ddl_UserLevel.SelectedValue.ToString();

　　　　　SqlDataReader dr_Temp;
　　　　　dr_Temp = cls_Train.Train_Service_Read(Levelid);
　　　　　if(dr_Temp.Read())
　　　　　{
　　　　　　　string Setting = dr_Temp["Setting"].ToString();

　　　　　　　for(int i=0;i<chk_Setting.Items.Count;i++)
　　　　　　　{
　　　　　　　　　chk_Setting.Items[i].Selected = false;
　　　　　　　　　if(Setting.IndexOf(chk_Setting.Items[i].Value.ToString())>=0)
　　　　　　　　　　　chk_Setting.Items[i].Selected = true;
　　　　　　　}

　　　　　　　txt_LessonNum.Text = dr_Temp["LessonNum"].ToString();
　　　　　}
　　　　　dr_Temp.Close();
　　　}

　　　//**************************************************
　　　//短信描述: 初始化页面账户数据
　　　//**************************************************
　　　private void InitAccountData()
　　　{
　　　　　string Traid = "0";
　　　　　if(Request.Params["Traid"]!=null && cls_Pub.IsNumeric(Request.Params["Traid"].ToString())==true)
　　　　　　　Traid = cls_Pub.ReplaceString(Request.Params["Traid"].ToString());

　　　　　SqlDataReader dr_Temp;
　　　　　dr_Temp = cls_Train.Train_Account_Level(Traid);
　　　　　if(dr_Temp.Read())
　　　　　{
　　　　　　　lbl_Username.Text = dr_Temp["Username"].ToString();
　　　　　　　lbl_TrainName.Text = dr_Temp["TrainName"].ToString();
　　　　　　　string UserLevel = dr_Temp["UserLevel"].ToString();
// DBNull.Value.ToString() is an empty string, so a NULL UserLevel is skipped. A value is selected
// only if it matches an existing item, since setting SelectedValue to a value the list lacks
// throws.
　　　　　　　if(UserLevel!=DBNull.Value.ToString())
　　　　　　　{
　　　　　　　　　for(int i=0;i<ddl_UserLevel.Items.Count;i++)
　　　　　　　　　　　if(UserLevel==ddl_UserLevel.Items[i].Value.ToString())
　　　　　　　　　　　　　ddl_UserLevel.SelectedValue = UserLevel;
　　　　　　　}

　　　　　　　string TArray = dr_Temp["UserSetting"].ToString();
// This loop only adds selections and never clears one, so it relies on the boxes starting
// unchecked on a first load.
　　　　　　　for(int i=0;i<chk_Setting.Items.Count;i++)
　　　　　　　{
　　　　　　　　　if(TArray.IndexOf(chk_Setting.Items[i].Value.ToString())>=0)
　　　　　　　　　　　chk_Setting.Items[i].Selected = true;
　　　　　　　}

// A NULL BeginDate leaves the box empty; otherwise it is shown as a short date in the server's
// culture.
　　　　　　　if(dr_Temp["BeginDate"]!=DBNull.Value)
　　　　　　　　　txt_BeginDate.Text = Convert.ToDateTime(dr_Temp["BeginDate"].ToString()).ToShortDateString();
　　　　　　　txt_LessonNum.Text = dr_Temp["LessonNum"].ToString();
　　　　　}
　　　　　dr_Temp.Close();
　　　}

　　　//**************************************************
　　　//短信描述: 修改页面数据
　　　//**************************************************
　　　protected void btn_Submit_Click(object sender, System.EventArgs e)
　　　{
　　　　　string Traid = "0";
　　　　　if(Request.Params["Traid"]!=null && cls_Pub.IsNumeric(Request.Params["Traid"].ToString())==true)
　　　　　　　Traid = cls_Pub.ReplaceString(Request.Params["Traid"].ToString());

　　　　　string strSql="";
　　　　　string PrevUrl = Request.CurrentExecutionFilePath.ToString();
　　　　　if(Request.Params["PrevUrl"]!=null)
　　　　　　　PrevUrl = cls_Pub.ReplaceString(Request.Params["PrevUrl"].ToString());

　　　　　//数据初始化
　　　　　string Levelid,UserSetting,BeginDate,LessonNum;
　　　　　string Terms = "3";
　　　　　string TermUnit="month";

　　　　　Levelid = cls_Pub.ReplaceString(ddl_UserLevel.SelectedValue.ToString());
　　　　　BeginDate = cls_Pub.ReplaceString(txt_BeginDate.Text.ToString());
　　　　　LessonNum = cls_Pub.ReplaceString(txt_LessonNum.Text.ToString());

　　　　　DateTime dtBegin;
　　　　　if(cls_Pub.IsNumeric(Levelid)==false || cls_Pub.IsNumeric(LessonNum)==false || DateTime.TryParse(BeginDate,out dtBegin)==false)
　　　　　{
　　　　　　　Response.Write("<script>alert('输入数据格式不正确！');history.back(-1);</script>");
　　　　　　　return;
　　　　　}

// Each checked value is prefixed with a comma, and the first comma is then cut off: checked values
// a and b give ",a,b" and then "a,b". With nothing checked the string stays empty, and a single
// value x gives ",x" (length 2) and then "x".
　　　　　UserSetting = "";
　　　　　for(int i=0;i<chk_Setting.Items.Count;i++)
　　　　　　　if(chk_Setting.Items[i].Selected==true)
　　　　　　　　　UserSetting = UserSetting + "," + chk_Setting.Items[i].Value.ToString();
　　　　　if(UserSetting.Length>1)
　　　　　　　UserSetting = UserSetting.Substring(1);

　　　　　SqlDataReader dr_Temp;
　　　　　dr_Temp = cls_Train.Train_Service_Read(Levelid);
　　　　　if(dr_Temp.Read())
　　　　　{
　　　　　　　Terms = dr_Temp["Terms"].ToString();
　　　　　　　TermUnit = dr_Temp["TermUnit"].ToString();
　　　　　}
　　　　　dr_Temp.Close();

// EndDate is computed by SQL Server as DateAdd(TermUnit, Terms, BeginDate), so with the defaults
// it falls three months after BeginDate. TermUnit goes into the SQL as a bare datepart keyword.
　　　　　strSql = "Update [bst_Train_Account] Set UserLevel=" + Levelid + ",UserSetting='" + UserSetting + "',BeginDate='" + BeginDate
　　　　　　　　　　+ "',EndDate=DateAdd("+TermUnit+"," + Terms + ",'" + BeginDate + "'),LessonNum=" + LessonNum + " Where Traid=" + Traid;
　　　　　cls_Database.UpdateData(strSql);

// The alert fires first, and then the script moves the browser to the cleaned PrevUrl.
　　　　　Response.Write("<script>alert('操作成功！');location.href='"+ ScriptUrl(PrevUrl) +"';</script>");
　　　}

/// <summary>
/// Removes every character at or below a space only to test the URL. If that test string is not a
/// valid URI, or is absolute with a scheme other than http or https, the current page path is used
/// instead; "javascript:x" therefore falls back. The string returned is the original URL or the
/// fallback, encoded for a single-quoted JavaScript string.
/// </summary>
　　　private string ScriptUrl(string url)
　　　{
　　　　　Uri uri;
　　　　　string probe = new string(Array.FindAll(url.ToCharArray(), c => c > ' '));
　　　　　if(!Uri.TryCreate(probe, UriKind.RelativeOrAbsolute, out uri) || (uri.IsAbsoluteUri && uri.Scheme!=Uri.UriSchemeHttp && uri.Scheme!=Uri.UriSchemeHttps))
　　　　　　　url = Request.CurrentExecutionFilePath.ToString();
　　　　　return System.Web.HttpUtility.JavaScriptStringEncode(url);
　　　}
　}
}
