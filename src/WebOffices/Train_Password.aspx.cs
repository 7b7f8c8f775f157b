/*
 * Sets a new password for one or more training accounts, whose Traid values arrive comma-separated
 * in the Param query value, and can email the new password to them. A first load lists the
 * matching accounts as checkboxes, all checked. Submit collects the checked values, hashes the
 * typed password with MD5 through FormsAuthentication, and runs one UPDATE per account. When
 * chk_SendMail is checked it reads the mail settings via System_Parameter_Mail and sends each
 * account a plain-text message, then shows an alert and navigates to PrevUrl through ScriptUrl.
 */
namespace DranoVio.WebOffices
{
　using System;
　using System.Data;
　using System.Data.SqlClient;
　using System.Web.UI.WebControls;
　using DranoVio.Components;

　public class Train_Password : System.Web.UI.Page
　{
　　　protected System.Web.UI.WebControls.CheckBoxList chk_Train;
　　　protected System.Web.UI.WebControls.TextBox txt_Password;
　　　protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
　　　protected System.Web.UI.WebControls.CheckBox chk_SendMail;
　　　protected System.Web.UI.WebControls.Button btn_Submit;
　　　protected System.Web.UI.WebControls.Label lbl_Error;

　　　Publics cls_Pub = new Publics();
　　　Offices cls_Office = new Offices();
　　　Database cls_Database = new Database();
　　　Systems cls_System = new Systems();
　　
　　　private void Page_Load(object sender, System.EventArgs e)
　　　{
　　　　　// 在此处放置用户代码以初始化页面
　　　　　CheckPage();
　　　　　if(!this.Page.IsPostBack)
　　　　　{
　　　　　　　InitPageData();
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

/// <summary>
/// Without a Param value the page shows an alert and closes its window. Otherwise each
/// comma-separated part is trimmed and kept only if numeric. The first part becomes "0" when it is
/// not numeric, and later non-numeric parts are dropped, so "5, x,7" gives (Traid=5 or Traid=7).
/// </summary>
　　　private void InitPageData()
　　　{
　　　　　string Param = "";
　　　　　string strSql;
　　　　　int Counter=1;

　　　　　if(Request.Params["Param"]!=null)
　　　　　{
　　　　　　　if(Request.Params["Param"].ToString()!=null)
　　　　　　　　　Param = cls_Pub.ReplaceString(Request.Params["Param"].ToString());
　　　　　　　else
　　　　　　　　　Counter = 0;
　　　　　}
　　　　　else
　　　　　{
　　　　　　　Counter = 0;
　　　　　}

　　　　　if(Counter==0)
　　　　　{
　　　　　　　Response.Write("<script>alert('请选择培训机构！');window.close();</script>");
　　　　　}
　　　　　else
　　　　　{
　　　　　　　SqlDataReader dr_Temp;
　　　　　　　string[] MyResult = Param.Split(',');
　　　　　　　string FirstTraid = "0";
　　　　　　　if(cls_Pub.IsNumeric(MyResult[0].ToString().Trim())==true)
　　　　　　　　　FirstTraid = MyResult[0].ToString().Trim();
　　　　　　　strSql = "Select Traid,TrainName From [bst_Train_Account] Where (Traid=" + FirstTraid;
　　　　　　　for(int i=1;i<MyResult.Length;i++)
　　　　　　　{
　　　　　　　　　if(cls_Pub.IsNumeric(MyResult[i].ToString().Trim())==true)
　　　　　　　　　　　strSql = strSql + " or Traid=" + MyResult[i].ToString().Trim();
　　　　　　　}
　　　　　　　strSql = strSql + ") Order By RegDate Desc";
　　　　　　　dr_Temp = cls_Database.ReaderRows(strSql);
// Every account found is added already checked, so submitting without changes applies the password
// to all of them.
　　　　　　　while(dr_Temp.Read())
　　　　　　　{
　　　　　　　　　chk_Train.Items.Add(new ListItem(dr_Temp["TrainName"].ToString(),dr_Temp["Traid"].ToString()));
　　　　　　　　　chk_Train.Items[chk_Train.Items.Count-1].Selected=true;
　　　　　　　}
　　　　　　　dr_Temp.Close();
　　　　　}
　　　}

　　　//**************************************************
　　　//短信描述: 修改页面数据
　　　//**************************************************
　　　protected void btn_Submit_Click(object sender, System.EventArgs e)
　　　{
　　　　　string strSql,Param = "";
　　　　　string Password,NewMail,NewEmail,Subject,Content,strTemp;
　　　　　string PrevUrl = Request.CurrentExecutionFilePath.ToString();
　　　　　string Service_Mode = "0";
　　　　　string strWebName="",strMailFrom="",strMailUsername="",strMailPassword="",strMailSmtp="";

// PrevUrl is taken here as sent and is only checked when ScriptUrl builds the final script.
　　　　　if(Request.Params["PrevUrl"]!=null)
　　　　　　　PrevUrl = Request.Params["PrevUrl"].ToString();

// Counter becomes 1 once any box is checked. With none checked, the browser is sent back and
// nothing is written.
　　　　　int Counter = 0;
　　　　　for(int i=0;i<chk_Train.Items.Count;i++)
　　　　　{
　　　　　　　if(chk_Train.Items[i].Selected==true)
　　　　　　　{
　　　　　　　　　Param = Param + "," + chk_Train.Items[i].Value.ToString();
　　　　　　　　　Counter = 1;
　　　　　　　}
　　　　　}
　　　　　if(Counter==0)
　　　　　{
　　　　　　　Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
　　　　　}
　　　　　else
　　　　　{
　　　　　　　if(Param.Length>0)
　　　　　　　　　Param = Param.Substring(1);

// The stored hash is made from the ReplaceString result, while the mail body further down uses
// txt_Password.Text directly.
　　　　　　　Password = cls_Pub.ReplaceString(txt_Password.Text.ToString());
　　　　　　　Password = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(),"MD5");

　　　　　　　NewMail="0";
　　　　　　　if(chk_SendMail.Checked==true)
　　　　　　　{
　　　　　　　　　NewMail="1";
　　　　　　　}

　　　　　　　//读取系统参数资料
　　　　　　　SqlDataReader dr_Temp;
// If the reader is null, the site name and mail fields keep their empty defaults.
　　　　　　　dr_Temp = cls_System.System_Parameter_Mail(Service_Mode);
　　　　　　　if(dr_Temp!=null)
　　　　　　　{
　　　　　　　　　strWebName = dr_Temp["WebName"].ToString();
　　　　　　　　　strMailFrom = dr_Temp["MailFrom"].ToString();
　　　　　　　　　strMailUsername = dr_Temp["MailUsername"].ToString();
　　　　　　　　　strMailPassword = dr_Temp["MailPassword"].ToString();
　　　　　　　　　strMailSmtp = dr_Temp["MailSmtp"].ToString();
　　　　　　　}
　　　　　　　dr_Temp.Close();

// One UPDATE runs per checked account, and each value comes from the checkbox items built on the
// first load.
　　　　　　　string[] MyResult = Param.Split(',');
　　　　　　　for(int i=0;i<MyResult.Length;i++)
　　　　　　　{
　　　　　　　　　strSql = "Update [bst_Train_Account] Set Password='" + Password + "' Where Traid=" + MyResult[i].ToString().Trim();
　　　　　　　　　cls_Database.UpdateData(strSql);
　　　　　　　}

　　　　　　　if(NewMail=="1")
　　　　　　　{
// The address query is built with the same OR chain as InitPageData, with the first value put in
// without the numeric test, and it returns the accounts newest RegDate first.
　　　　　　　　　strSql = "Select Traid,TrainName,Email From [bst_Train_Account] Where (Traid=" + MyResult[0].ToString().Trim();
　　　　　　　　　for(int i=1;i<MyResult.Length;i++)
　　　　　　　　　{
　　　　　　　　　　　if(cls_Pub.IsNumeric(MyResult[i].ToString().Trim())==true)
　　　　　　　　　　　　　strSql = strSql + " or Traid=" + MyResult[i].ToString().Trim();
　　　　　　　　　}
　　　　　　　　　strSql = strSql + ") Order By RegDate Desc";
　　　　　　　　　dr_Temp = cls_Database.ReaderRows(strSql);
　　　　　　　　　while(dr_Temp.Read())
　　　　　　　　　{
　　　　　　　　　　　string UserName = dr_Temp["TrainName"].ToString();
　　　　　　　　　　　NewEmail = dr_Temp["Email"].ToString();
　　　　　　　　　　　Subject = "您的培训机构新密码 - 来自" + strWebName;
　　　　　　　　　　　Content = UserName + "，您好！\n\n您的培训机构在" + strWebName
　　　　　　　　　　　　　　　+ "的新密码是：" + txt_Password.Text.ToString() + "，请及时用新密码登陆到网站并修改该密码。\n\n"
　　　　　　　　　　　　　　　+ strWebName + "\n" + System.DateTime.Now.ToShortDateString();
// Each account gets its own mail, addressed to its Email column and greeting it by TrainName, with
// the SMTP settings read above and the "text" format.
　　　　　　　　　　　strTemp = cls_Pub.SendMail(NewEmail,Subject,Content,strMailFrom,strMailUsername,strMailPassword,strMailSmtp,"text");
　　　　　　　　　}
　　　　　　　　　dr_Temp.Close();
　　　　　　　}

　　　　　　　Response.Write("<script>alert('密码修改成功！');location.href='"+ ScriptUrl(PrevUrl) +"';</script>");
　　　　　}
　　　}

/// <summary>
/// Works the same way as ScriptUrl on the level page: a URL that does not parse, or an absolute one
/// that is not http or https, is replaced by the current page path before JavaScript string
/// encoding.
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
