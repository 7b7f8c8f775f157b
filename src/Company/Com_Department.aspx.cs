/*
 * Lists the departments of the company account held in session, deletes one on request, and shows
 * either an add form or an edit form for a department. The Comid and comUsername session values
 * identify the account, and every handler checks them before use; if either is missing it
 * redirects to Login.aspx with the current path. A first, non-postback request checks the login,
 * loads the site settings, binds the list and then picks the add or edit panel from the Action and
 * Mid request values. Deleting a department also sets Department to 0 on that account's job rows
 * that pointed at it. Saving redirects back to the bare page path on success or fills lbl_Error on
 * failure.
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
	///功能：企业部门设置（删除操作）
	public class Com_Department : System.Web.UI.Page
	{
		/// <summary>
		/// Site name and domain, public so the page markup can read them; in this file only
		/// Load_System sets them, and it runs only on the first, non-postback request.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;

    void Page_Load(object sender, System.EventArgs e)
    {
    	//验证页面权限
    	if (!this.Page.IsPostBack)
    	{
    		// Check_Log runs first so a request without a login is redirected before any data is
    		// read; Response.Redirect with one argument ends the request, so the later calls never
    		// run for it.
    		Check_Log();
    		Load_System();
    		Load_List();
    		Init_And_EditField();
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
    	// Mid is the int 0 and is passed as the string "0".
    	SqlDataReader dr=cSys.System_Parameter_Title(Mid.ToString());
    	if (dr != null)
    	{
    		// When WebState reads as "False", the CloseInfo text is written out, the reader is
    		// closed and Response.End stops the page before the site name and domain are set.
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
	
    void Load_List()
    {
    	//验证页面权限
    	if (Session["Comid"] == null || Session["comUsername"] == null)
    	{
    		Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
    	}
    	// Past the guard both session values are present, because the redirect would have ended
    	// the request.
    	string Comid=Session["Comid"].ToString();
    	string Username=Session["comUsername"].ToString();
    	
    	//取得部门列表
    	DataView dataItem=cCompanyDB.Company_Department_List(Comid,Username);
    	// This bind fills lit_Department.DataKeys, which lit_Department_ItemCommand uses to find
    	// the department of a clicked row.
    	lit_Department.DataSource=dataItem;
    	lit_Department.DataBind();
    	dataItem.Dispose();
    }

    /// <summary>
    /// Numbers data rows from 1: an ItemIndex of 0 shows "1" and 2 shows "3". Header, footer and
    /// separator items are skipped. The delete link gets a browser confirm, so choosing cancel
    /// stops the postback.
    /// </summary>
    protected void lit_Department_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
    {
    	if (e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item)
    	{
    		Label lbl_Orderid=(Label)e.Item.FindControl("lbl_Orderid");
    		LinkButton lbn_Delete=(LinkButton)e.Item.FindControl("lbn_Delete");
    		lbn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录！')");
    		lbl_Orderid.Text=Convert.ToString(e.Item.ItemIndex+1);	
    	}
    }

    //列表操作命令
    protected void lit_Department_ItemCommand(object sender,DataListCommandEventArgs e)
    {
    	//验证页面权限
    	if (Session["Comid"] == null || Session["comUsername"] == null)
    	{
    		Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
    	}
    	string Comid=Session["Comid"].ToString();
    	string Username=Session["comUsername"].ToString();
    	// Row position maps to a department id through DataKeys.
    	string Mid=lit_Department.DataKeys[e.Item.ItemIndex].ToString();
    	switch (e.CommandName.ToString())
    	{
    		//删除选择的记录名单
    		case "Delete":
    		  cCompanyDB.Company_Department_Delete(Comid,Username,Mid);
    		  // Jobs of this account that used the deleted department are moved to Department 0.
    		  // Doubling apostrophes keeps the user name inside its SQL literal, so O'Neil becomes
    		  // O''Neil.
    		  string sqlString="Update [bst_Company_Job] Set Department=0 Where Comid="+Comid+" And Username='"+Username.Replace("'","''")+"' And Department="+Mid;
    		  cDatabase.UpdateData(sqlString);
    		  break;
    		default:
    		  break;
    	}
    	// Rebinding removes the deleted row from view, and Init_And_EditField keeps the panel in
    	// step with the request's Action value.
    	Load_List();
    	Init_And_EditField();
    }
 
    //初值操作
    void Init_And_EditField()
    {
    	// These defaults (Mid "0", empty action) lead to the add panel.
    	string Mid="0";
    	string EditAction="";
    	
    	//验证页面权限
    	if (Session["Comid"] == null || Session["comUsername"] == null)
    	{
    		Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
    	}
    	string Comid=Session["Comid"].ToString();
    	string Username=Session["comUsername"].ToString();

    	if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
    	{
    		Mid=cPublic.ReplaceString(Request.Params["Mid"].ToString());
    	}
    	if (Request.Params["Action"]!=null)
    	{
    		EditAction=Request.Params["Action"].ToString();
    	}
    		
    	// Only the exact lowercase "update" opens the edit panel. For example,
    	// ?Action=update&Mid=5 reads department 5 into the four text boxes. Any other value, or
    	// none, shows the add panel.
    	if (EditAction=="update")
    	{
			pan_Add.Visible=false;
			pan_Update.Visible=true;
			lbl_Operate.Text="修改部门";
			
    		SqlDataReader dr=cCompanyDB.Company_Department_Read(Comid,Username,Mid);
    		// If no row matches, the text boxes keep whatever they held.
    		if (dr.Read())
    		{
    			txt_DeName.Text=dr["DeName"].ToString();
    			txt_Linkman.Text=dr["Linkman"].ToString();
    			txt_Phone.Text=dr["Phone"].ToString();
    			txt_Email.Text=dr["Email"].ToString();
    			dr.Close();
    		}
    	}
    	else
    	{
			pan_Add.Visible=true;
			pan_Update.Visible=false;
			lbl_Operate.Text="新增部门";
    	}
    }
 
    //插入记录
    protected void btn_Submit_Click(object sender,EventArgs e) 
    {
    	//验证页面权限
    	if (Session["Comid"] == null || Session["comUsername"] == null)
    	{
    		Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
    	}
    	string Backstr;
    	string Comid=Session["Comid"].ToString();
    	string Username=Session["comUsername"].ToString();

    	// Each field passes through ReplaceString before it reaches CompanyDB.
    	string DeName=cPublic.ReplaceString(txt_DeName.Text.ToString());
    	string Linkman=cPublic.ReplaceString(txt_Linkman.Text.ToString());
    	string Phone=cPublic.ReplaceString(txt_Phone.Text.ToString());
    	string Email=cPublic.ReplaceString(txt_Email.Text.ToString());
    	Backstr=cCompanyDB.Company_Department_Add(Comid,Username,DeName,Linkman,Phone,Email);
    	// Any return other than "0" counts as saved. The redirect to the path without a query
    	// string reloads the page in add mode.
    	if (Backstr!="0")
    	{
    	Response.Redirect(Request.CurrentExecutionFilePath.ToString());
    	}
    	else
    	{lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您填写的数据是否符合标准";}
    }
    
    //更新记录
    protected void btn_Update_Click(object sender,EventArgs e) 
    {
    	string Backstr;
    	string Mid="0";

    	//验证页面权限
    	if (Session["Comid"] == null || Session["comUsername"] == null)
    	{
    		Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
    	}
    	string Comid=Session["Comid"].ToString();
    	string Username=Session["comUsername"].ToString();

    	if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
    	{
    		// Request.Params includes the query string, and a postback from a
    		// ?Action=update&Mid=... URL keeps it, so the edited id is available here.
    		Mid=cPublic.ReplaceString(Request.Params["Mid"].ToString());
    	}

    	string DeName=cPublic.ReplaceString(txt_DeName.Text.ToString());
    	string Linkman=cPublic.ReplaceString(txt_Linkman.Text.ToString());
    	string Phone=cPublic.ReplaceString(txt_Phone.Text.ToString());
    	string Email=cPublic.ReplaceString(txt_Email.Text.ToString());
    	// The update goes through the same "0" means failure rule as the add.
    	Backstr=cCompanyDB.Company_Department_Update(Comid,Username,Mid,DeName,Linkman,Phone,Email);
    	if (Backstr!="0")
    	{
    	Response.Redirect(Request.CurrentExecutionFilePath.ToString());
    	}
    	else
    	{lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您填写的数据是否符合标准";}
	}

		protected System.Web.UI.WebControls.DataList lit_Department;
		protected System.Web.UI.WebControls.TextBox txt_DeName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_DeName;
		protected System.Web.UI.WebControls.TextBox txt_Linkman;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Label lbl_Operate;

		/// <summary>
		/// Helper objects are created fresh with each page instance.
		/// </summary>
		Publics cPublic=new Publics();
		Database cDatabase=new Database();
		CompanyDB cCompanyDB=new CompanyDB();


	}
}
