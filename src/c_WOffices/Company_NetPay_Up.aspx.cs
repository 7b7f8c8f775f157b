/*
 * Applies a paid service-level upgrade to a company account from the back office. On every load it
 * requires a sub-site id and a valid admin/sub-site pair in session, or it redirects to
 * Login.aspx. On first load it fills the level dropdown, then loads the pay record named by the
 * Pid query value and pre-fills that record's level, settings and quotas. Changing the level
 * refills the settings and quotas from that level's row. Submit updates the account with the
 * chosen level, settings, quotas and a computed end date, marks the pay record as applied, then
 * alerts and returns to PrevUrl.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Company_NetPay_Up 的摘要说明。
	/// </summary>
	public class Company_NetPay_Up : System.Web.UI.Page
	{
		/// <summary>
		/// Each item shows a ServiceName and carries a Levelid as its value. It is filled only on
		/// first load; the level-change handler and the submit handler read its SelectedValue.
		/// </summary>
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
		/// <summary>
		/// Copied from Session["Subid"] on every load, after the null check.
		/// </summary>
		public string pub_Subid;

		Publics dll			= new Publics();
		Offices doff		= new Offices();
		Database data		= new Database();
		CompanyDB comdb		= new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 获取子站ID
			if(Session["Subid"]==null){
				// Response.Redirect(string) ends the response, so the ToString call below is never
				// reached with a null session value.
				Response.Redirect("Login.aspx");
			}
			pub_Subid = Session["Subid"].ToString();
			//数据效验
			CheckData();
			// Binding runs only on first load. On postback, view state keeps the dropdown items
			// and the posted edits; rebinding would add duplicate levels and overwrite the user's
			// values.
			if(!Page.IsPostBack){
				//更改类型绑定
				Company_UserLevel_Init();
				//企业服务条款绑定
				Company_Service_Init();
			}
		}

		private void CheckData()
		{
			if (Session["SuperName"]!=null&&Session["Subid"]!=null)
			{
				string SuperName	= Session["SuperName"].ToString();
				string Subid		= Session["Subid"].ToString();
				if(doff.System_Subweb_Valid(SuperName,Subid)==false){
					Response.Redirect("Login.aspx");
				}
			}else{
				Response.Redirect("Login.aspx");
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

		/// <summary>
		/// Must run before Company_Service_Init, which can only pre-select a level that is already
		/// in the list.
		/// </summary>
		private void Company_UserLevel_Init()
		{
			string sqlStr	= "Select Levelid,ServiceName From [bst_Company_Service] Order By Levelid Asc";
			SqlDataReader dr_Company_Service	= data.ReaderRows(sqlStr);
			while(dr_Company_Service.Read()){
				this.ddl_UserLevel.Items.Add(new ListItem(dr_Company_Service["ServiceName"].ToString(),dr_Company_Service["Levelid"].ToString()));
			}
			dr_Company_Service.Close();
		}
		
		/// <summary>
		/// Re-reads the selected level's row through Company_Service_Read. If no row comes back,
		/// the form is left as it was and the reader is still closed.
		/// </summary>
		protected void UserLevel_Changed(object sender, System.EventArgs e)
		{
			string Levelid			= this.ddl_UserLevel.SelectedValue.ToString();
			//获取服务条款
			SqlDataReader dr_Service	= comdb.Company_Service_Read(Levelid);
			if(dr_Service.Read()){
				string Setting			= dr_Service["Setting"].ToString();
				int i;
				// Every box is cleared first, then selected when its value text occurs anywhere in
				// the level's Setting string. For example, Setting "1,3" selects the items whose
				// values are 1 and 3.
				for (i=0;i<this.chk_Setting.Items.Count;i++){
					this.chk_Setting.Items[i].Selected	= false;
					if(Setting.IndexOf(this.chk_Setting.Items[i].Value.ToString())>=0){
						this.chk_Setting.Items[i].Selected	= true;
					}
				}
				// Both the total and the current counts are set to the level's quota, so changing
				// the level resets the remaining job and resume counts to the full amount.
				this.txt_JobTotal.Text		= dr_Service["JobNum"].ToString();
				this.txt_ResumeTotal.Text	= dr_Service["ResumeNum"].ToString();
				this.txt_JobNum.Text		= dr_Service["JobNum"].ToString();
				this.txt_ResumeNum.Text		= dr_Service["ResumeNum"].ToString();
			}
			dr_Service.Close();
		}

		/// <summary>
		/// Pid falls back to "0" when the query value is missing or not numeric. When ReaderRow
		/// returns null, only the level list is filled and nothing else is set.
		/// </summary>
		private void Company_Service_Init()
		{
			//初始化列表
			string Pid					= "0";
			if (Request.Params["Pid"]!=null&&dll.IsNumeric(Request.Params["Pid"].ToString())==true){Pid=dll.ReplaceString(Request.Params["Pid"].ToString());}
			
			//获取列表信息
			string sqlStr				= "Select l.Pid,l.Comid,l.Username,l.Levelid,a.CompanyName,a.LogoIndexUrl,s.Setting,s.JobNum,s.ResumeNum,s.ServiceName " +
				"From [bst_Company_ServicePay] As l " +
				"Inner Join [bst_Company_Account] As a On l.Comid=a.Comid " +
				"Inner Join [bst_Company_Service] As s On l.Levelid=s.Levelid " +
				"Where Pid="+Pid;
			SqlDataReader dr			= data.ReaderRow(sqlStr);
			if(dr!=null){
				this.lbl_Username.Text		= dr["Username"].ToString();
				this.lbl_CompanyName.Text	= dr["CompanyName"].ToString();
				//企业服务类型
				string Levelid	= dr["Levelid"].ToString();
				// DBNull.Value.ToString() is the empty string, so a null Levelid skips
				// pre-selection.
				if(Levelid!=System.DBNull.Value.ToString()){
					// SelectedValue is assigned only after finding a matching item, because
					// setting a value that is not in the list throws ArgumentOutOfRangeException.
					for (int i=0;i<this.ddl_UserLevel.Items.Count;i++){
						if(Levelid==this.ddl_UserLevel.Items[i].Value.ToString()){
							this.ddl_UserLevel.SelectedValue	= Levelid;
						}
					}
				}
				//服务条款
				string Setting	= dr["Setting"].ToString();
				for (int i=0;i<this.chk_Setting.Items.Count;i++){
					if(Setting.IndexOf(this.chk_Setting.Items[i].Value.ToString())>=0){
						this.chk_Setting.Items[i].Selected	= true;
					}
				}
				// The begin date defaults to today, formatted with the server culture's short date
				// pattern.
				this.txt_BeginDate.Text		= System.DateTime.Now.ToShortDateString();
				this.txt_JobTotal.Text		= dr["JobNum"].ToString();
				this.txt_JobNum.Text		= dr["JobNum"].ToString();
				this.txt_ResumeTotal.Text	= dr["ResumeNum"].ToString();
				this.txt_ResumeNum.Text		= dr["ResumeNum"].ToString();
				this.txt_LogoIndexUrl.Text	= dr["LogoIndexUrl"].ToString();
				// The reader is closed only in the non-null branch, because that is the only
				// branch that has one.
				dr.Close();
			}
		}
		
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Stops when any of the page's required-field or regular-expression validators failed.
			if(!Page.IsValid){return;}
			// Comid and Pid stay "0" unless the request carries numeric values for them.
			string Comid			= "0";
			string Pid				= "0";
			string Setting;
			// PrevUrl defaults to this page's own path. A PrevUrl from the request replaces it
			// only if IsPlainLocalUrl accepts it.
			string PrevUrl			= Request.CurrentExecutionFilePath.ToString();
			string sqlStr;

			int i;
			string Levelid;
			string BeginDate;
			string JobTotal;
			string ResumeTotal;
			string JobNum;
			string ResumeNum;
			string LogoIndexUrl;
			// The 3-month defaults are used when the chosen level has no service row.
			string Terms			= "3";
			string TermsUnit		= "month";
			if (Request.Params["Comid"]!=null&&dll.IsNumeric(Request.Params["Comid"].ToString())==true){Comid=dll.ReplaceString(Request.Params["Comid"].ToString());}
			if (Request.Params["Pid"]!=null&&dll.IsNumeric(Request.Params["Pid"].ToString())==true){Pid=dll.ReplaceString(Request.Params["Pid"].ToString());}
			if (Request.Params["PrevUrl"]!=null&&DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString())){PrevUrl=dll.ReplaceString(Request.Params["PrevUrl"].ToString());}
			
			//获取表单信息
			Levelid			= dll.ReplaceString(this.ddl_UserLevel.SelectedValue.ToString());
			BeginDate		= dll.ReplaceString(this.txt_BeginDate.Text.ToString());
			JobTotal		= dll.ReplaceString(this.txt_JobTotal.Text.ToString());
			ResumeTotal		= dll.ReplaceString(this.txt_ResumeTotal.Text.ToString());
			JobNum			= dll.ReplaceString(this.txt_JobNum.Text.ToString());
			ResumeNum		= dll.ReplaceString(this.txt_ResumeNum.Text.ToString());
			LogoIndexUrl	= dll.ReplaceString(this.txt_LogoIndexUrl.Text.ToString());
			// Only the level and the four counts are checked as numeric here, because they go into
			// the SQL unquoted. BeginDate and LogoIndexUrl go in quoted.
			if(dll.IsNumeric(Levelid)==false||dll.IsNumeric(JobTotal)==false||dll.IsNumeric(ResumeTotal)==false||dll.IsNumeric(JobNum)==false||dll.IsNumeric(ResumeNum)==false){
				this.lbl_Error.Text	= "数据格式不正确！";
				return;
			}
			//获取服务条款
			Setting						= "";
			// Each checked value is appended with a leading comma, and the first comma is then cut
			// off. For example, checked values 1 and 3 give ",1,3", which becomes "1,3". With
			// nothing checked, Setting stays empty.
			for (i=0;i<this.chk_Setting.Items.Count;i++){
				if(this.chk_Setting.Items[i].Selected==true){
					Setting	= Setting+","+this.chk_Setting.Items[i].Value.ToString();
				}
			}
			if(Setting.Length>1){Setting=Setting.Substring(1);}
			//获取账户期限
			SqlDataReader dr_5				= comdb.Company_Service_Read(Levelid);
			if(dr_5.Read()){
				Terms		= dr_5["Terms"].ToString();
				TermsUnit	= dr_5["TermUnit"].ToString();
			}
			dr_5.Close();

			//更新企业会员信息记录
			sqlStr	= "Update [bst_Company_Account] " +
				"Set UserLevel="+Levelid+"," +
				"UserSetting='"+Setting+"'," +
				"BeginDate='"+BeginDate+"'," +
				"EndDate=DateAdd("+TermsUnit+","+Terms+",'"+BeginDate+"')," +
				"JobTotal="+JobTotal+"," +
				"ResumeTotal="+ResumeTotal+"," +
				"JobNum="+JobNum+"," +
				"ResumeNum="+ResumeNum+"," +
				"LogoIndexUrl='"+LogoIndexUrl+"' " +	//站点logo
				"Where Comid="+Comid;
			// SQL Server's DateAdd takes TermsUnit unquoted as its datepart. For example, unit
			// month, Terms 3 and a January begin date give an April end date.
			data.UpdateData(sqlStr);
			
			//更新服务期限
			sqlStr	= "Update [bst_Company_ServicePay] Set UpState=1 Where Pid="+Pid;
			// Marks the pay record as applied with UpState=1. This runs only after the account
			// update call has returned.
			data.UpdateData(sqlStr);
			
			//返回到上一页面
			Response.Write("<script>alert('操作成功！');location.href='"+PrevUrl+"';</script>");
		}

	}
}
