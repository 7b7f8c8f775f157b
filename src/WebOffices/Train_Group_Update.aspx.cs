/*
 * Adds or edits one bst_Train_Service group through two panels. On first load, Update_Init handles
 * both modes. With Action=update, it shows pan_Update and fills the fields from Train_Service_Read
 * for the query's Levelid. Otherwise it shows the empty pan_Add. btn_Submit_Click and
 * btn_Save_Click each join the ticked chk_Setting values with commas and pass all inputs to
 * Train_Service_Add or Train_Service_Update. Each treats the returned string as the outcome. The
 * session is checked on every request before either handler runs.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Train_Group_Update 的摘要说明。
	/// </summary>
	public class Train_Group_Update : System.Web.UI.Page
	{
		protected Label lbl_Operate;
		protected Panel pan_Add;
		protected TextBox txt_ServiceName;
		protected RequiredFieldValidator rfv_ServiceName;
		protected TextBox txt_Terms;
		protected DropDownList ddl_TermUnit;
		protected RequiredFieldValidator rfv_Terms;
		protected RegularExpressionValidator rev_Terms;
		protected TextBox txt_Currencys;
		protected RequiredFieldValidator rfv_Currencys;
		protected RegularExpressionValidator rev_Currencys;
		protected TextBox txt_LessonNum;
		protected RequiredFieldValidator rfv_LessonNum;
		protected RegularExpressionValidator rev_LessonNum;
		protected TextBox txt_Memo;
		protected CheckBoxList chk_Setting;
		protected Button btn_Submit;
		protected Panel pan_Update;
		protected Button btn_Save;
		protected Label lbl_Error2;
		protected Label lbl_Error;

		Publics DTPub      =new Publics();
		Offices DTOff      =new Offices();
		Database DTBase    =new Database();
		TrainDB DTTra      =new TrainDB();


		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			//验证用户身份
			Security_User();
			// Fields are filled only on first load, so values typed before Submit or Save survive
			// the postback.
			if(Page.IsPostBack==false)
			{
				//添加或编辑
				Update_Init();
			}
		}

//验证用户身份============================================================================
		private void Security_User()
		{
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string Su_Name1    =Session["SuperName"].ToString();
				string Su_Code2    =Session["SuperCode"].ToString();
				string Su_Module1  =Session["SuperSet"].ToString();
				//验证超级管理员
				if(DTOff.Security_Manage_Valid(Su_Name1,Su_Code2)==true)
				{
					//验证模块权限
					if(Su_Module1.IndexOf("0507")<0) Response.Redirect("Error.aspx?Param=9001");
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

//添加,编辑初始化==============================================================================
		private void Update_Init()
		{
			// Any Action other than exactly "update" means add mode. Levelid stays "0" unless the
			// query value passes IsNumeric.
			string Action       ="";
			string Levelid      ="0";//默认增加
			if(Request.Params["Action"]!=null) Action=Request.Params["Action"].ToString();
			if(Request.Params["Levelid"]!=null && DTPub.IsNumeric(Request.Params["Levelid"].ToString())==true) Levelid=DTPub.ReplaceString(Request.Params["Levelid"].ToString());

			if(Action=="update")
			{
				pan_Add.Visible  =false;
				pan_Update.Visible=true;
				lbl_Operate.Text ="编辑机构组";
				// The reader is read once; if no row matches, the edit panel keeps empty fields.
				SqlDataReader dr =DTTra.Train_Service_Read(Levelid);
				if(dr.Read())
				{
					txt_ServiceName.Text   =dr["ServiceName"].ToString();
					txt_Terms.Text         =dr["Terms"].ToString();
					string sSetting        =dr["Setting"].ToString();
					// An item is ticked when its value occurs in the stored comma-joined Setting
					// string, found by IndexOf.
					for(int i=0;i<chk_Setting.Items.Count;i++)
						if(sSetting.IndexOf(chk_Setting.Items[i].Value.ToString())>=0) chk_Setting.Items[i].Selected=true;
					string sTermUnit       =dr["TermUnit"].ToString();
					// DBNull.Value.ToString() yields an empty string, so a null TermUnit leaves
					// the drop-down at its default selection.
					if(sTermUnit!=System.DBNull.Value.ToString()) ddl_TermUnit.SelectedValue=sTermUnit;
					txt_Currencys.Text     =dr["Currencys"].ToString();
					txt_LessonNum.Text     =dr["LessonNum"].ToString();
					txt_Memo.Text          =dr["Memo"].ToString();
				}
				dr.Close();
			}
			else
			{
				pan_Add.Visible  =true;
				pan_Update.Visible=false;
				lbl_Operate.Text ="新增机构组";
			}
		}

//事件:增加信息==============================================================================
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string sql,sSetting;
			// Text inputs pass through ReplaceString and the memo through ReplaceRichString before
			// being handed on.
			string txt_ServiceName0       =DTPub.ReplaceString(txt_ServiceName.Text.ToString());
			string txt_Terms0             =DTPub.ReplaceString(txt_Terms.Text.ToString());
			string ddl_TermUnit0          =DTPub.ReplaceString(ddl_TermUnit.SelectedValue.ToString());
			string txt_Currencys0         =DTPub.ReplaceString(txt_Currencys.Text.ToString());
			string txt_LessonNum0         =DTPub.ReplaceString(txt_LessonNum.Text.ToString());
			string txt_Memo0              =DTPub.ReplaceRichString(txt_Memo.Text.ToString());
			sSetting      ="";
			for(int i=0;i<chk_Setting.Items.Count;i++)
				if(chk_Setting.Items[i].Selected==true) sSetting+=","+chk_Setting.Items[i].Value.ToString();
			// Ticked values build up as ",a,b", and the leading comma is dropped. For example,
			// items 1 and 3 give "1,3". With nothing ticked, sSetting stays empty.
			if(sSetting.Length>1) sSetting=sSetting.Substring(1);
			
			// A result of "0" counts as failure. Any other value shows the alert and goes to
			// Train_Group.aspx.
			sql           =DTTra.Train_Service_Add(txt_ServiceName0,sSetting,txt_Terms0,ddl_TermUnit0,txt_Currencys0,txt_LessonNum0,txt_Memo0);
			if(sql!="0")  Response.Write("<script>alert('操作成功！');location.href='Train_Group.aspx';</script>"); 
			else          lbl_Error.Text="操作失败！请检测您的数据是否合法";
		}

//事件:修改数据==============================================================================
		protected void btn_Save_Click(object sender, System.EventArgs e)
		{
			// Levelid is read from the query string again on this postback and falls back to "0",
			// so the edit URL must still carry it.
			string Levelid                ="0";
			if(Request.Params["Levelid"]!=null && DTPub.IsNumeric(Request.Params["Levelid"].ToString())==true) Levelid=DTPub.ReplaceString(Request.Params["Levelid"].ToString());

			string sql;
			string txt_ServiceName0       =DTPub.ReplaceString(txt_ServiceName.Text.ToString());
			string sSetting;
			string txt_Terms0             =DTPub.ReplaceString(txt_Terms.Text.ToString());
			string ddl_TermUnit0          =DTPub.ReplaceString(ddl_TermUnit.SelectedValue.ToString());
			string txt_Currencys0         =DTPub.ReplaceString(txt_Currencys.Text.ToString());
			string txt_LessonNum0         =DTPub.ReplaceString(txt_LessonNum.Text.ToString());
			string txt_Memo0              =DTPub.ReplaceRichString(txt_Memo.Text.ToString());
			sSetting                      ="";
			for(int i=0;i<chk_Setting.Items.Count;i++)
				if(chk_Setting.Items[i].Selected==true) sSetting+=","+chk_Setting.Items[i].Value.ToString();
			if(sSetting.Length>1) sSetting=sSetting.Substring(1);

			// Unlike the add path, only "1" counts as success here.
			sql                           =DTTra.Train_Service_Update(Levelid,txt_ServiceName0,sSetting,txt_Terms0,ddl_TermUnit0,txt_Currencys0,txt_LessonNum0,txt_Memo0);
			if(sql=="1") Response.Write("<script>alert('操作成功！');location.href='Train_Group.aspx';</script>");
			else         lbl_Error.Text="操作失败！请检测您的数据是否合法";
		}
	}
}
