 /*
  * Manages the language entries of one resume for language code 2: it lists the person's languages
  * and adds, edits or deletes them through ResumeDB. All setup runs only on the first request:
  * login check, site parameters, the person's list, the language dropdown, and then Load_Methord,
  * which picks delete, edit or add mode from the Action parameter. The save buttons post back to
  * btn_Submit_Click or btn_Update_Click. After a successful change the resume and account
  * timestamps are updated, the static HTML resume is rebuilt and the browser goes back to the page
  * with Resid.
  */
 #region Using
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.XPath;
using System.Xml.Xsl;
using DranoVio.Components;
#endregion
namespace DranoVio.Resume{
	public class Res_Resume_EnLanguage : System.Web.UI.Page{
		#region 变量定义
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.DataList lit_MyLanguage;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.DropDownList ddl_LanguageName;
		protected System.Web.UI.WebControls.DropDownList ddl_Mastery;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LanguageName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Mastery;
		public string pub_WebName;
		Publics pub=new Publics();
		Database data=new Database();
		Systems sys=new Systems();
		ResumeDB resume=new ResumeDB();
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e){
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
		private void InitializeComponent(){    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 方法定义
		///<summary>
		///过程:WebForm页面载入
		///功能:页面加载时进行的操作
		///备注:正常情况为显示页面内容
		///</summary>
		private void Page_Load(object sender, System.EventArgs e){
			// Load_Languageid runs before Load_Methord so edit mode can select the stored language
			// among items that already exist; on postbacks the dropdown items come back from view
			// state and nothing here runs.
			if(!this.Page.IsPostBack){//非回发
				//检查是否登陆状态
				CheckMyLogin();
				//系统参数初始化
				Sys_Parameter();
				//载入个人语言
				Load_MyLanguage();
				//载入语言列表
				Load_Languageid();
				//载入操作方法
				Load_Methord();
			}
		}
		///<summary>
		///过程:检查是否"我"的登陆状态
		///功能:检查我的登陆状态
		///备注:无
		///</summary>
		private void CheckMyLogin(){	
			string enResid="0";
			// Resid defaults to "0" and is used only to build the return address for the login
			// page.
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!=""){
				enResid=pub.ReplaceString(Request.Params["Resid"].ToString());
			}
			if (Session["Perid"]==null || Session["perUsername"]==null){
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+enResid.ToString());
			}
		}
		///<summary>
		///过程:读取系统参数
		///功能:读取系统参数
		///备注:无
		///</summary>
		private void Sys_Parameter(){
			//设置网站语言
			int enLid=0;
			// The language id is converted to text because System_Parameter_Title takes a string.
			SqlDataReader dr=sys.System_Parameter_Title(enLid.ToString());
			if (dr!=null){
				// When the site is marked closed, only the closing text is written and the
				// response ends before any binding.
				if (dr["WebState"].ToString()=="False"){
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString();
				dr.Close();
			}
		}
		///<summary>
		///过程:数字参数
		///功能:将参数转为数字，非数字时返回0
		///备注:无
		///</summary>
		private string SafeNumber(string strValue){
			long lngValue;
			if (long.TryParse(strValue,out lngValue)){
				return lngValue.ToString();
			}
			return "0";
		}
		#endregion
		#region 业务逻辑组
		///<summary>
		///过程:载入操作方法
		///功能:根据不同操作进行不同处理
		///备注:操作方法分为添加，修改等
		///</summary>
		private void Load_Methord(){
			//获取变量
			string enLid="0";//模块多语言
			string strSQL;//SQL语句
			string strAction="";//动作
			string perid,perUsername;//个人ID登录用户名
			string enResid="0";//简历ID
			string enMid="0";//模块ID

			//校验简历
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!=""){
				// Resid is reduced to digits by SafeNumber before it goes into the ownership
				// query, so a value like "12x" becomes "0" and the check below fails.
				enResid=SafeNumber(pub.ReplaceString(Request.Params["Resid"].ToString()));
			}
			if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!=""){
				// Mid selects the language entry to delete or edit.
				enMid=pub.ReplaceString(Request.Params["Mid"].ToString());
			}
			if (Request.Params["Action"]!=null){
				strAction=Request.Params["Action"].ToString();
			}
			//检查是否登陆状态
			if (Session["Perid"]==null || Session["perUsername"]==null){
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+enResid.ToString());
			}
			perid=Session["Perid"].ToString();
			perUsername=Session["perUsername"].ToString();
			//鉴权验证
			strSQL="Select Resid From [bst_Person_Resume] Where Perid="+perid.ToString()+" And Resid="+enResid.ToString();
			// Both Perid from the session and Resid must match one resume row; when ReaderFlag
			// returns false for this query, the redirect to the error page ends processing.
			if (!data.ReaderFlag(strSQL)){
				Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
				Response.End();
			}
			//读取传值
			if (strAction=="delete"){//删除
				string strResult;
				strResult=resume.Person_Language_Delete(perid,enResid,enMid);
				if (strResult=="1"){
					//是否存在该住模块信息
					strSQL="Select Mid From [bst_Person_Language] Where Lang=2 And Perid="+perid.ToString()+" And Resid="+enResid.ToString();
					if (!data.ReaderFlag(strSQL)){
						strSQL="Update [bst_Person_Resume] Set EnStateLanguage=0 Where Perid="+perid.ToString()+" And Resid="+enResid.ToString();
						data.UpdateData(strSQL);
					}
					//更新状态
					strSQL="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+perid.ToString()+" And Resid="+enResid.ToString();
					data.UpdateData(strSQL);
					//更新时间
					strSQL="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+perid.ToString();
					data.UpdateData(strSQL);
					//制作静态页面
					string HtmlFile=resume.Build_HtmlResume(perid,enResid,enLid);
				}
				// The redirect carries only Resid, so the page reopens in add mode and a reload
				// does not repeat the delete.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+enResid.ToString());
			}
			else if(strAction=="update"){//修改
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text="Edit Language";
				SqlDataReader dr=resume.Person_Language_Read(perid,enResid,enMid);
				if (dr.Read()){
					string strLanguageName=dr["LanguageName"].ToString();
					// DBNull.Value.ToString() is an empty string, so empty stored values leave the
					// dropdowns on their defaults.
					if (strLanguageName!=System.DBNull.Value.ToString()){
						ddl_LanguageName.SelectedValue=strLanguageName;
					}
					string strMastery=dr["Mastery"].ToString();
					if (strMastery!=System.DBNull.Value.ToString()){
						ddl_Mastery.SelectedValue=strMastery;
					}
				}
				dr.Close();
			}
			else{//插入
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text="Add Language";
			}
		}
		///<summary>
		///过程:载入语言表
		///功能:查询出来语言表
		///备注:无
		///</summary>
		private void Load_Languageid(){
			string strSQL;
			// LID is the item value, so entries store and match the language by id, and the list
			// follows Orderid.
			strSQL="Select LID,enName From [bst_System_Language] Order by Orderid Asc";
			SqlDataReader dr=data.ReaderRows(strSQL);
			while(dr.Read()){
					// Items are appended, so this method must run once per first load for the list
					// to hold no duplicates.
					ddl_LanguageName.Items.Add(new ListItem(dr["enName"].ToString(),dr["LID"].ToString()));
			}
			dr.Close();
		}
		///<summary>
		///过程:载入个人语言
		///功能:载入个人语言列表
		///备注:无
		///</summary>
		private void Load_MyLanguage(){
			string enResid="0",perid;
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!=""){
				enResid=pub.ReplaceString(Request.Params["Resid"].ToString());
			}
			if (Session["Perid"]==null || Session["perUsername"]==null){
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+enResid.ToString());
			}
			perid=Session["Perid"].ToString();
			//查找Resume
			DataView dv=resume.Person_Language_List(perid,enResid,"2");
			lit_MyLanguage.DataSource=dv;
			lit_MyLanguage.DataBind();
			dv.Dispose();
		}
		///<summary>
		///过程:绑定个人语言
		///功能:绑定语言列表的每一项
		///备注:无
		///</summary>
		protected void lit_MyLanguage_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e){
			// Only data rows are filled; header and footer items have no DataItem.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem){
				Label lbl_Orderid=(Label) e.Item.FindControl("lbl_Orderid");//序号
				Label lbl_LanguageName=(Label) e.Item.FindControl("lbl_LanguageName");//语言名称
				Label lbl_Mastery=(Label) e.Item.FindControl("lbl_Mastery");//掌握程度
				// Columns 3 and 4 are read by position, so these values depend on the column order
				// returned by Person_Language_List.
				string strLanguageName=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strMastery=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				
				lbl_Orderid.Text=Convert.ToString(e.Item.ItemIndex + 1);
				lbl_LanguageName.Text=sys.System_Language_Read(strLanguageName,"2");
				lbl_Mastery.Text=pub.Person_EnLanguageMastery(strMastery);
			}
		}

		///<summary>
		///过程:保存记录
		///功能:添加操作
		///备注:模型插入
		///</summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e){
			//获取变量
			string enLid="0";
			string perid,perUsername,strSQL;
			string enResid="0";
			string enLang="2";
			
			//校验简历
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!=""){
				enResid=SafeNumber(pub.ReplaceString(Request.Params["Resid"].ToString()));
			}
			//检查是否登陆状态
			if (Session["Perid"]==null || Session["perUsername"]==null){
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+enResid.ToString());
			}
			perid=Session["Perid"].ToString();
			perUsername=Session["perUsername"].ToString();
			//团体控件定义
			string enLanguageName=pub.ReplaceString(ddl_LanguageName.SelectedValue.ToString());//语言名称
			string enMastery=pub.ReplaceString(ddl_Mastery.SelectedValue.ToString());//掌握程度

			string strResult;
			strResult=resume.Person_Language_Add(perid,perUsername,enResid,enLanguageName,enMastery,enLang);
			// Any result other than "0" is treated as success; then the resume's EnStateLanguage
			// flag is set to 1 together with its update date.
			if (strResult!="0"){
				//修改简历语言模块状态
				strSQL="Update [bst_Person_Resume] Set EnStateLanguage=1,UpdateDate=Getdate() Where Perid="+perid.ToString()+" And Resid="+enResid.ToString();
				data.UpdateData(strSQL);
				//修改个人语言冗余
				strSQL="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+perid.ToString();
				data.UpdateData(strSQL);
				//制作静态页面
				string HtmlFile=resume.Build_HtmlResume(perid,enResid,enLid);
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+enResid.ToString());
			}
			else{
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
			}
		}
		///<summary>
		///过程:修改记录
		///功能:更新操作
		///备注:模型更新
		///</summary>
		protected void btn_Update_Click(object sender, System.EventArgs e){
			//获取变量
			string enLid="0";
			string perid,perUsername,strSQL;
			string enResid="0",enMid="0";
			
			//校验简历
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!=""){
				enResid=SafeNumber(pub.ReplaceString(Request.Params["Resid"].ToString()));
			}
			if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!=""){
				enMid=pub.ReplaceString(Request.Params["Mid"].ToString());
			}
			//检查是否登陆状态
			if (Session["Perid"]==null || Session["perUsername"]==null){
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+enResid.ToString());
			}
			perid=Session["Perid"].ToString();
			perUsername=Session["perUsername"].ToString();
			//团体控件定义
			
			string enLanguageName=pub.ReplaceString(ddl_LanguageName.SelectedValue.ToString());//语言名称
			string enMastery=pub.ReplaceString(ddl_Mastery.SelectedValue.ToString());//掌握程度

			string strResult;
			// Mid from the URL identifies the entry; the state flag is not touched because the
			// entry already existed.
			strResult=resume.Person_Language_Update(perid,perUsername,enResid,enMid,enLanguageName,enMastery);
			if (strResult!="0"){
				//修改简历语言模块状态
				strSQL="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+perid.ToString()+" And Resid="+enResid.ToString();
				data.UpdateData(strSQL);
				//修改个人语言冗余
				strSQL="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+perid.ToString();
				data.UpdateData(strSQL);
				//制作静态页面
				string HtmlFile=resume.Build_HtmlResume(perid,enResid,enLid);
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+enResid.ToString());
			}
			else{
				lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
			}
		}
		#endregion
	}
}
