/*
 * Edits four rich-text pages for one subsite: about us, statement, service and contact, stored in
 * the bst_System_About row for the session Subid. Each request first checks that the session holds
 * a valid SuperName/Subid pair and redirects to Login.aspx if not. On the first load the four
 * FreeTextBox editors are configured and filled from Systems.System_About_Read. Saving writes all
 * four fields back in a single UPDATE with single quotes doubled. Success is shown by an alert and
 * a reload; any other result leaves the edits on the page with an error message.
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
	/// System_Other 的摘要说明。
	/// </summary>
	public class System_Other : System.Web.UI.Page
	{
		protected FreeTextBoxControls.FreeTextBox txt_AboutUs;
		protected FreeTextBoxControls.FreeTextBox txt_Statement;
		protected FreeTextBoxControls.FreeTextBox txt_Service;
		protected FreeTextBoxControls.FreeTextBox txt_Contact;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_AboutUs;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Statement;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Service;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Contact;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		public string pub_Subid;
	    // 实例化类;
		DranoVio.Components.Publics            CommonPublics  = new DranoVio.Components.Publics();
        DranoVio.Components.Offices            CommonOffices  = new DranoVio.Components.Offices();
        DranoVio.Components.Database           CommonData     = new DranoVio.Components.Database();
        DranoVio.Components.Systems            CommonSystem   = new DranoVio.Components.Systems();

     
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
#endregion
        
// 验证登录
private void Page_Load(object sender, System.EventArgs e)
{
  // Response.Redirect ends the response, so the ToString call below is not reached without a
  // Subid.
  if( Session["Subid"]== null ) { Response.Redirect("Login.aspx"); }
  pub_Subid = Session["Subid"].ToString();
  Office_Valid_Read();
  if (!this.IsPostBack)
  {
	
    // Set only on the first request, together with the initial text, so a postback keeps the
    // user's content.
    txt_AboutUs.AutoConfigure=FreeTextBoxControls.AutoConfigure.JavaScriptUI;
    txt_Statement.AutoConfigure=FreeTextBoxControls.AutoConfigure.JavaScriptUI;
    txt_Service.AutoConfigure=FreeTextBoxControls.AutoConfigure.JavaScriptUI;
    txt_Contact.AutoConfigure=FreeTextBoxControls.AutoConfigure.JavaScriptUI;
    Read_System_About();    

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


// 读取相关资料
private void Read_System_About()
{
  String Sid = pub_Subid;
  SqlDataReader rs = CommonSystem.System_About_Read(Sid);
	// Only the first row is used; with no row, the editors stay empty.
	if (rs.Read())
	{
	 txt_AboutUs.Text     = rs["AboutUs"].ToString(); 
	 txt_Statement.Text   = rs["Statement"].ToString(); 
	 txt_Service.Text     = rs["Service"].ToString(); 
	 txt_Contact.Text    = rs["Contact"].ToString(); 
	}rs.Close();
}


// 保存
protected void btn_Submit_Click(object sender, System.EventArgs e)
{
    String Sql,Flag;
    String Sid,AboutUs,Statement,Service,Contact;


	Sid = pub_Subid;

    AboutUs    = txt_AboutUs.Text.ToString();
    Statement  = txt_Statement.Text.ToString();
    Service = txt_Service.Text.ToString();
    Contact  = txt_Contact.Text.ToString();


	
	  
	// The editors produce HTML that is placed inside SQL string literals, so each single quote is
	// doubled to keep the statement well formed. Every save overwrites all four columns at once.
	Sql = "Update [bst_System_About] Set AboutUs='" + AboutUs.Replace("'", "''") + "',Statement='" + Statement.Replace("'", "''") + "',Service='" + Service.Replace("'", "''") + "',Contact='" + Contact.Replace("'", "''") + "' Where Subid=" + Sid.ToString();
	Flag = CommonData.UpdateDataResult(Sql);

	 // The save counts as successful only when UpdateDataResult returns "1". Any other value keeps
	 // the posted content in the editors and shows the error label instead of reloading.
	 if (Flag == "1")
		Response.Write("<script>alert('保存成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "';</script>");
		else
		lbl_Error.Text = "<br>保存失败！请检测数据是否符合标准";

}
}
}
