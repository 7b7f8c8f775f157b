/*
 * Manages the IT skill entries of one resume for language code 2: it lists the person's entries,
 * shows an add or edit form, and deletes, inserts or updates entries through ResumeDB. A first
 * request checks the session, reads site parameters, binds the list and the skill-type dropdown,
 * then Load_Methord picks delete, edit or add mode from the Action parameter. Skill names depend
 * on the chosen type, so a request carrying skillid gets only a comma-separated list of names and
 * the response ends there. Each successful change updates timestamps on the resume and account
 * rows, rebuilds the static HTML resume and redirects back to the page with Resid.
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
	/// <summary>
	/// The form keeps two panels, pan_Add with btn_Submit and pan_Update with btn_Update, and
	/// Load_Methord shows exactly one of them.
	/// </summary>
	public class Res_Resume_EnItSkill : System.Web.UI.Page{
		#region 变量定义
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.DataList lit_MyItSkill;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.DropDownList ddl_Mastery;
		protected System.Web.UI.WebControls.DropDownList ddl_SkillType;
		protected System.Web.UI.WebControls.DropDownList ddl_SkillName;
		protected System.Web.UI.WebControls.RangeValidator rav_SkillType;
		protected System.Web.UI.WebControls.RangeValidator rav_SkillName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Mastery;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_UseMonth;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_UseMonth;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_SkillName;
		protected System.Web.UI.WebControls.TextBox txt_UseMonth;
		protected System.Web.UI.WebControls.CheckBox chk_State;
		public string pub_WebName;
		Publics pub=new Publics();
		Database data=new Database();
		Systems sys=new Systems();
		ResumeDB resume=new ResumeDB();
		/// <summary>
		/// Reads ViewState first and the request (query string, form, cookies or server variables)
		/// second, and returns an empty string when neither holds a non-empty value, so callers
		/// test against "" rather than null.
		/// </summary>
		private string skillid{
			set{ViewState["skillid"]=value;}
			get{
				if (ViewState["skillid"]!=null && ViewState["skillid"].ToString()!=""){
					return ViewState["skillid"].ToString();
				}
				else{
					if (Request["skillid"]!=null && Request["skillid"].ToString()!=""){
						return Request["skillid"];
					}
					else{
						return "";
					}
				}
			}
		}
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
			// The login check comes before any query, and Load_SkillType runs before Load_Methord
			// so the skill types are bound before edit mode selects the stored type.
			if(!this.Page.IsPostBack){//非回发
				//检查是否登陆状态
				CheckMyLogin();
				//系统参数初始化
				Sys_Parameter();
				//载入it技能
				GetResume();
				//载入IT技能类型
				Load_SkillType();
				//关联控件事件
				ddl_SkillType.Attributes.Add("onchange","XmlPost_Skill(this);");
				// The submit handlers read the skill name from hid_SkillName rather than from this
				// dropdown, and this script copies each new selection into that hidden field.
				ddl_SkillName.Attributes.Add("onchange","javascript:document.Form1.hid_SkillName.value=this.options[this.selectedIndex].value;");
			}
			// Runs on postbacks too. When skillid is present, Load_Custom_Skills ends the
			// response, so neither the placeholder item nor Load_Methord is reached.
			if (skillid!=""){
				Load_Custom_Skills(skillid);//根据技能类型自动载入技能名称
			}
			else{
				// This placeholder is what the name dropdown holds until a type is chosen; edit
				// mode clears it and refills the list from the stored type.
				ddl_SkillName.Items.Add(new ListItem("Please Select","1000"));
			}
			// Placed after the skillid branch so the edit-mode refill of ddl_SkillName replaces
			// the placeholder added just above.
			if(!this.Page.IsPostBack){//非回发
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
			// Resid defaults to "0" and is only carried into the login return address here, so the
			// person comes back to the same resume after signing in.
			string enResid="0";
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
			string enLid="0";
			SqlDataReader dr=sys.System_Parameter_Title(enLid);
			if (dr!=null){
				// When the site is marked closed, the closing text is the whole response and the
				// page stops before anything is bound.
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
			// long.TryParse accepts surrounding whitespace and leading zeros, so " 007" becomes
			// "7"; "abc", "" and values beyond the long range all become "0".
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
			string enLid="0";//界面显示类语言
			string strSQL;//SQL语句
			string strAction="";//动作
			string perid;//个人ID
			string perUsername;//登录用户名
			string enResid="0";//简历ID
			string enMid="0";//模块名称

			//校验简历
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!=""){
				// Resid goes through SafeNumber before it is placed in the SQL below; Mid, in the
				// next step, passes through ReplaceString only.
				enResid=SafeNumber(pub.ReplaceString(Request.Params["Resid"].ToString()));
			}
			if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!=""){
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
			if (!data.ReaderFlag(strSQL)){
				Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
				Response.End();
			}
			//读取传值
			if (strAction=="delete"){//删除
				string strResult;
				strResult=resume.Person_ItSkill_Delete(perid,enResid,enMid);
				if (strResult=="1"){
					//是否存在该住模块信息
					strSQL="Select Mid From [bst_Person_ItSkill] Where Lang=2 And Perid="+perid.ToString()+" And Resid="+enResid.ToString();
					if (!data.ReaderFlag(strSQL)){
						strSQL="Update [bst_Person_Resume] Set EnStateIt=0 Where Perid="+perid.ToString()+" And Resid="+enResid.ToString();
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
				// Reached whether or not the delete succeeded, and the URL drops Action and Mid,
				// so a reload does not repeat the delete.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+enResid.ToString());
			}
			else if(strAction=="update"){//修改
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text="Edit It Skills";
				SqlDataReader dr=resume.Person_ItSkill_Read(perid,enResid,enMid);
				if (dr.Read()){
					string SkillType=dr["SkillType"].ToString();
					string SkillName=dr["SkillName"].ToString();
					// DBNull.Value.ToString() is an empty string, so this test and the ones below
					// skip empty stored values instead of setting an empty SelectedValue.
					if (SkillType!=System.DBNull.Value.ToString()){
						ddl_SkillType.SelectedValue=SkillType;
						ddl_SkillName.Items.Clear();
						// Rebuilds the name list from the children of the stored type, each text
						// prefixed with "- ", the same format Load_Custom_Skills writes.
						strSQL="Select Mid,enName From [bst_System_ItSkill] Where Parentid="+SafeNumber(SkillType)+" Order by Orderid Asc";
						SqlDataReader drSub=data.ReaderRows(strSQL);
						while(drSub.Read()){
							ddl_SkillName.Items.Add(new ListItem("- "+drSub["enName"].ToString(),drSub["Mid"].ToString()));
						}
						drSub.Close();
						// The stored name is selected only if it is among the refilled items, and
						// the hidden field is set too, so saving without touching the dropdown
						// keeps the same name.
						if (SkillName!=System.DBNull.Value.ToString()){
							for(int i=0;i<ddl_SkillName.Items.Count;i++){
								if (ddl_SkillName.Items[i].Value.ToString()==SkillName){
									ddl_SkillName.SelectedValue=SkillName;
									hid_SkillName.Value=SkillName;
								}
							}
						}
					}
                    
					//IT熟悉程度
					string Mastery=dr["Mastery"].ToString();
					if (Mastery!=System.DBNull.Value.ToString()){
						ddl_Mastery.SelectedValue=Mastery;
					}
					//使用年数
					txt_UseMonth.Text=dr["UseMonth"].ToString();
					//状态，默认选中
					chk_State.Checked=true;
					// The checkbox starts checked and is cleared only when the stored State is
					// exactly "0"; any other value, empty included, leaves it checked.
					if (dr["State"].ToString()=="0"){
						chk_State.Checked=false;
					}
				}
				dr.Close();
			}
			else{//插入
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text="Add It Skills";
			}
		}
		///<summary>
		///过程:载入IT技能类型
		///功能:载入IT技能类型表
		///备注:无
		///</summary>
		private void Load_SkillType(){
			//查询SkillType
			string strSQL="Select Mid,enName From [bst_System_ItSkill] Where Parentid=0 Order By Orderid Asc";
			// Binds only top-level rows (Parentid=0) in Orderid order, with Mid as the item value
			// that edit mode matches against the stored SkillType.
			DataView dv=new DataView();
			dv=data.ReaderDataView(strSQL);
			ddl_SkillType.DataSource=dv;
			ddl_SkillType.DataValueField="Mid";
			ddl_SkillType.DataTextField="enName";
			ddl_SkillType.DataBind();
			dv.Dispose();
		}
		///<summary>
		///过程:载入自定义类型
		///功能:根据SkillType载入技能名称
		///备注:输出技能名称列表并结束页面
		///</summary>
		private void Load_Custom_Skills(string Mid){
			string strSQL,strResult="";
			strSQL="Select Mid,enName From [bst_System_ItSkill] Where Parentid="+SafeNumber(Mid)+" Order By Orderid Asc";
			DataSet ds=new DataSet();
			ds=data.ReaderDataSet(strSQL);
			// Each row adds ",Mid|- enName", and the leading comma is cut afterwards: rows (5,
			// "Java") and (6, "C#") give "5|- Java,6|- C#". With no rows an empty string is
			// written.
			if(ds.Tables[0].Rows.Count!=0){
				for(int i=0;i<ds.Tables[0].Rows.Count;i++){
					strResult=strResult+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
				}				
				strResult=strResult.Substring(1);//去除第一个字符
			}
			Response.Write(strResult);
			// Ending here means the request returns only the list, with no page markup.
			Response.End();
		}
		///<summary>
		///过程:载入IT技能
		///功能:载入个人IT技能列表
		///备注:无
		///</summary>
		private void GetResume(){
			string enResid="0",perid;
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!=""){
				enResid=pub.ReplaceString(Request.Params["Resid"].ToString());
			}
			if (Session["Perid"]==null || Session["perUsername"]==null){
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+enResid.ToString());
			}
			perid=Session["Perid"].ToString();
			//查找Resume
			DataView dv=resume.Person_ItSkill_List(perid,enResid,"2");
			lit_MyItSkill.DataSource=dv;
			lit_MyItSkill.DataBind();
			dv.Dispose();
		}
		///<summary>
		///过程:绑定IT技能
		///功能:绑定IT技能列表的每一项
		///备注:无
		///</summary>
		protected void lit_MyItSkill_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e){
			// Header, footer and separator items have no data row, so only Item and
			// AlternatingItem are filled.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem){
				Label lbl_Orderid=(Label) e.Item.FindControl("lbl_Orderid");//序号
				Label lbl_Mastery=(Label) e.Item.FindControl("lbl_Mastery");//技能熟悉度
				Label lbl_SkillName=(Label) e.Item.FindControl("lbl_SkillName");//技能名称
				// Columns are taken by position 3, 4 and 5, so the column order returned by
				// Person_ItSkill_List must stay the same for these values to be right.
				string strSkillType=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strSkillName=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string strMastery=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				
				// ItemIndex is zero-based, so the first row shows 1.
				lbl_Orderid.Text=Convert.ToString(e.Item.ItemIndex + 1);
				lbl_SkillName.Text=sys.System_ItSkill_Read(strSkillType,strSkillName,"2");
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
			string enSkillType=pub.ReplaceString(ddl_SkillType.SelectedValue.ToString());//技能类型
			// The name comes from the hidden field that the dropdown's onchange script fills, not
			// from ddl_SkillName.
			string enSkillName=pub.ReplaceString(hid_SkillName.Value.ToString());//技能名称
			string enUseMonth=pub.ReplaceString(txt_UseMonth.Text.ToString());//使用时间
			string enMastery=pub.ReplaceString(ddl_Mastery.SelectedValue.ToString());//掌握程度
			// State is "1" when the checkbox is ticked and "0" otherwise, matching the "0" test
			// used when the edit form is loaded.
			string enState="1";
			if (!chk_State.Checked){
				enState="0";
			}
			string strResult;
			strResult=resume.Person_ItSkill_Add(perid,perUsername,enResid,enSkillType,enSkillName,enUseMonth,enMastery,enLang,enState);
			// Any result other than "0" counts as success; on success the resume's EnStateIt flag
			// is set to 1 together with its update date, since it now has at least one entry.
			if (strResult!="0"){
				//修改简历技能模块状态
				strSQL="Update [bst_Person_Resume] Set EnStateIt=1,UpdateDate=Getdate() Where Perid="+perid.ToString()+" And Resid="+enResid.ToString();
				data.UpdateData(strSQL);
				//修改个人冗余
				strSQL="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+perid.ToString();
				data.UpdateData(strSQL);
				//制作静态页面
				string HtmlFile=resume.Build_HtmlResume(perid,enResid,enLid);
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+enResid.ToString());
			}
			else{
				// On failure the form stays on the page with the entered values and shows this
				// message.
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
				// Mid names the entry being edited; it comes from the same URL that opened the
				// edit form.
				enMid=pub.ReplaceString(Request.Params["Mid"].ToString());
			}
			//检查是否登陆状态
			if (Session["Perid"]==null || Session["perUsername"]==null){
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+enResid.ToString());
			}
			perid=Session["Perid"].ToString();
			perUsername=Session["perUsername"].ToString();
            
			//团体控件定义
			string enSkillType=pub.ReplaceString(ddl_SkillType.SelectedValue.ToString());//技能类型
			string enSkillName=pub.ReplaceString(hid_SkillName.Value.ToString());//技能名称
			string enUseMonth=pub.ReplaceString(txt_UseMonth.Text.ToString());//使用时间
			string enMastery=pub.ReplaceString(ddl_Mastery.SelectedValue.ToString());//掌握程度
			string enState="1";
			if (!chk_State.Checked){
				enState="0";
			}
			string strResult;
			// Unlike the add path, the EnStateIt flag is left as it is, because the edited entry
			// already existed.
			strResult=resume.Person_ItSkill_Update(perid,perUsername,enResid,enMid,enSkillType,enSkillName,enUseMonth,enMastery,enState);
			if (strResult!="0"){
				//修改简历技能模块状态
				strSQL="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+perid.ToString()+" And Resid="+enResid.ToString();
				data.UpdateData(strSQL);
				//修改个人冗余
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
