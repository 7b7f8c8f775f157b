/*
 * Lets the signed-in subsite administrator change the login name, and optionally the password, on
 * the bst_System_Subweb row whose Webid equals the session Subid. Access is checked on every
 * request the same way as the other back-office pages. The password is stored as an MD5 hex digest
 * from FormsAuthentication.HashPasswordForStoringInConfigFile.
 */
using System;
using System.Web;
using System.Web.Security; 
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls; 
using System.Web.UI.WebControls; 
using System.Data.SqlClient;
using DranoVio.Components;
namespace DranoVio.c_WOffices
{
	/// <summary>
	/// System_Manage 的摘要说明。
	/// </summary>
	public class System_Manage : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		public string pub_Subid;
		    // 实例化类;
		DranoVio.Components.Publics            CommonPublics  = new DranoVio.Components.Publics();
        DranoVio.Components.Offices            CommonOffices  = new DranoVio.Components.Offices();
        DranoVio.Components.Database           CommonData     = new DranoVio.Components.Database(); 	
	#region 代码  	 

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

  
#region 页面

// 验证登录
private void Page_Load(object sender, System.EventArgs e)
{
  // Response.Redirect ends the response, so the Subid read below runs only when the key exists.
  if( Session["Subid"]== null ) { Response.Redirect("Login.aspx"); }
  pub_Subid = Session["Subid"].ToString();
  Office_Valid_Read();
  if (!this.IsPostBack)
  {
  }
}

// 判断是否登录
private void Office_Valid_Read()
{
   if ( Session["SuperName"]!=null && Session["Subid"]!=null )
   {
    String SuperName = Session["SuperName"].ToString();
    String Subid     = Session["Subid"].ToString();

      if(!CommonOffices.System_Subweb_Valid(SuperName,Subid))
        {
       	  Response.Redirect("Login.aspx");
			return;
		}		

   }
   else
   {
   	Response.Redirect("Login.aspx");
   }
}
#endregion
#endregion
// 保存
protected void btn_Submit_Click(object sender, System.EventArgs e)
{
    String Subid;
    String Username, Password; 
    String Sql;

 
	Subid = pub_Subid;
	// Both values pass through ReplaceString first, so the stored hash is of the processed text,
	// not the raw input.
	Username  = CommonPublics.ReplaceString(txt_Username.Text.ToString());
	Password  = CommonPublics.ReplaceString(txt_Password.Text.ToString());

	//密码
	Password = FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(), "MD5");


	// The name is written on every save, even if it is unchanged.
	Sql = "Update [bst_System_Subweb] Set SupperName='" + Username + "' Where Webid=" + Subid.ToString();
	CommonData.UpdateDataResult(Sql);

	// Tests the raw textbox, so leaving the password blank keeps the current stored hash.
	if(txt_Password.Text.ToString()!="")
	{
	 Sql = "Update [bst_System_Subweb] Set Password='" + Password + "' Where Webid=" + Subid.ToString();
	 CommonData.UpdateDataResult(Sql);	
	}

	 // Reloads the same page so that its fields start from a fresh request.
	 Response.Write("<script>alert('保存成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "';</script>");

}
}
}
