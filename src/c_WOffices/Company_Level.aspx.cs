/*
 * Lets a logged-in back-office user view and change one company account's service level, feature
 * settings, start date, job and resume quotas, logo path and colour. Page_Load checks the session
 * and validates the login through CkSubwebSession. On the first request it fills the level
 * dropdown from bst_Company_Service before Users_LoadForm selects the account's stored values, so
 * the list must exist before anything can be selected in it. Picking a level runs
 * UserLevel_Changed, which copies that level's defaults into the checkboxes and quota boxes.
 * btn_Submit_Click reads the level's term, writes one UPDATE on bst_Company_Account for the Comid
 * in the request, and sends the browser back to a relative PrevUrl.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Company_Level 的摘要说明。
	/// </summary>
	public class Company_Level : System.Web.UI.Page
	{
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
		protected System.Web.UI.WebControls.DropDownList ddl_BestColor;
		/// <summary>
		/// Holds the login's Subid, read again from session on every request.
		/// </summary>
		public string pub_Subid;
		//use Public Function
		DranoVio.Components.Publics bsppub = new DranoVio.Components.Publics();
		DranoVio.Components.Offices bsofs = new DranoVio.Components.Offices();
		DranoVio.Components.Database  bspdb = new DranoVio.Components.Database();
		DranoVio.Components.CompanyDB bspcom = new DranoVio.Components.CompanyDB();
		/// <summary>
		/// Response.Redirect ends the response by default, so a missing Subid never reaches the
		/// ToString call below.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检测是否登陆
			if (Session["Subid"]==null) 
				Response.Redirect("Login.aspx");
			//取得登陆者SUBID
			pub_Subid=Session["Subid"].ToString();
			//##################权限认证##################
			CkSubwebSession();
			// The lists are filled only on the first request; on postback view state keeps the
			// dropdown items, checkbox states and the user's edits.
			if (!this.Page.IsPostBack)
			{
				Users_ServiceList();
				Users_LoadForm();
			}
		}
				
		#region 检测登陆账号
		/// <summary>
		/// Both SuperName and Subid must be in session and must pass System_Subweb_Valid, otherwise
		/// the user is sent to the login page.
		/// </summary>
		private void CkSubwebSession()
		{
			if (Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string pub_SuperName=Session["SuperName"].ToString();//登陆者姓名
				string pub_Subid=Session["Subid"].ToString();//登陆者CODE
				if(!bsofs.System_Subweb_Valid(pub_SuperName,pub_Subid))
					//检测当前登录超级管理员的有效性如果无效则跳转
					Response.Redirect("Login.aspx");	
			}
			else
				Response.Redirect("Login.aspx");
		}
		#endregion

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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 服务等级操作
		private void Users_ServiceList()
		{
			// Items are added in ascending Levelid order, with ServiceName as the text and Levelid
			// as the value.
			string strSql="Select Levelid,ServiceName From [bst_Company_Service] Order By Levelid Asc";
			SqlDataReader dr=bspdb.ReaderRows(strSql);
			while (dr.Read())
				ddl_UserLevel.Items.Add(new ListItem(dr["ServiceName"].ToString(),dr["Levelid"].ToString()));
			dr.Close();
		}

		/// <summary>
		/// Reads the service row for the newly selected level and replaces the form's settings and
		/// quotas with that level's defaults.
		/// </summary>
		protected void UserLevel_Changed(Object sender, EventArgs e)
		{
			string pub_UserLevel=ddl_UserLevel.SelectedValue.ToString();
			SqlDataReader dr=bspcom.Company_Service_Read(pub_UserLevel);
			if (dr.Read())
			{
				string pub_Setting=dr["Setting"].ToString();
				// Each box is cleared and then checked if its value occurs anywhere in Setting as
				// a substring. For example, Setting "1,3" checks values "1" and "3", but value "1"
				// would also match inside "12".
				for (int i=0;i<chk_Setting.Items.Count;i++)
				{
					chk_Setting.Items[i].Selected=false;
					if (pub_Setting.IndexOf(chk_Setting.Items[i].Value.ToString())>=0)
						chk_Setting.Items[i].Selected=true;
				}
				// The total and remaining boxes both take the level's JobNum and ResumeNum, so
				// changing level resets the remaining quota to the full amount.
				txt_JobTotal.Text=dr["JobNum"].ToString();
				txt_ResumeTotal.Text=dr["ResumeNum"].ToString();
				txt_JobNum.Text=dr["JobNum"].ToString();
				txt_ResumeNum.Text=dr["ResumeNum"].ToString();
			}
			dr.Close();
		}
		#endregion

		#region 取得用户资料
		private void Users_LoadForm()
		{
			// Comid stays "0" when the request value is missing or fails IsNumeric.
			string pub_Comid="0";
			if (Request.Params["Comid"]!=null && bsppub.IsNumeric(Request.Params["Comid"].ToString()))
				pub_Comid=bsppub.ReplaceString(Request.Params["Comid"].ToString());
			SqlDataReader dr=bspcom.Company_Account_Level(pub_Comid);
			if(dr.Read())
			{
				lbl_Username.Text=dr["Username"].ToString();
				lbl_CompanyName.Text=dr["CompanyName"].ToString();
				string pub_UserLevel=dr["UserLevel"].ToString();
				// DBNull's string form is empty, so a NULL level is skipped. The loop assigns
				// SelectedValue only when a matching item exists.
				if (pub_UserLevel!=System.DBNull.Value.ToString())
				{
					for (int i=0;i<ddl_UserLevel.Items.Count;i++)
						if (pub_UserLevel==ddl_UserLevel.Items[i].Value.ToString())
							ddl_UserLevel.SelectedValue=pub_UserLevel;
				}
				string pub_UserSetting=dr["UserSetting"].ToString();
				// Boxes are only set and never cleared, because on the first load they all start
				// unchecked.
				for (int j=0;j<chk_Setting.Items.Count;j++)
					if (pub_UserSetting.IndexOf(chk_Setting.Items[j].Value.ToString())>=0)
						chk_Setting.Items[j].Selected=true;
				string pub_BestColor=dr["BestColor"].ToString();
				// Only a value of exactly seven characters is applied to the colour list.
				if (pub_BestColor.Length.ToString()=="7")
					ddl_BestColor.SelectedValue=pub_BestColor;
				// A NULL BeginDate leaves the box empty. Otherwise the date is shown in the server
				// culture's short date format.
				if (dr["BeginDate"]!=System.DBNull.Value)
					txt_BeginDate.Text=Convert.ToDateTime(dr["BeginDate"].ToString()).ToShortDateString();
				txt_JobTotal.Text=dr["JobTotal"].ToString();
				txt_ResumeTotal.Text=dr["ResumeTotal"].ToString();
				txt_JobNum.Text=dr["JobNum"].ToString();
				txt_ResumeNum.Text=dr["ResumeNum"].ToString();
				txt_LogoIndexUrl.Text=dr["LogoIndexUrl"].ToString();
			}
			dr.Close();
		}
		#endregion

		#region Company_Level设置用户等级
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string pub_Comid="0";
			if (Request.Params["Comid"]!=null && bsppub.IsNumeric(Request.Params["Comid"].ToString()))
				pub_Comid=bsppub.ReplaceString(Request.Params["Comid"].ToString());
			// PrevUrl defaults to this page's own path.
			string pub_PrevUrl=Request.CurrentExecutionFilePath.ToString();
			if (Request.Params["PrevUrl"]!=null)
				pub_PrevUrl=bsppub.ReplaceString(Request.Params["PrevUrl"].ToString());
			if (!Uri.IsWellFormedUriString(pub_PrevUrl,UriKind.Relative) || pub_PrevUrl.StartsWith("//"))
				pub_PrevUrl=Request.CurrentExecutionFilePath.ToString();
			//##################开始检测##################
			string pub_UserLevel=bsppub.ReplaceString(ddl_UserLevel.SelectedValue.ToString());//服务等级ID
			// Checked values are joined with a leading comma, which is stripped afterwards.
			// Checking "2" and "5" gives ",2,5", which becomes "2,5"; with nothing checked the
			// string stays empty.
			string pub_UserSetting="";
			for (int i=0;i<chk_Setting.Items.Count;i++)
			{
				if (chk_Setting.Items[i].Selected)
					pub_UserSetting=pub_UserSetting+","+chk_Setting.Items[i].Value.ToString();	
			}
			if (pub_UserSetting.Length>1)
				pub_UserSetting=pub_UserSetting.Substring(1);
			string pub_BeginDate=bsppub.ReplaceString(txt_BeginDate.Text.ToString());//起始天数
			// These defaults of three months are used when the selected level has no service row.
			string pub_Terms="3";//套餐周期
			string pub_TermUnit="month";//周期单位
			SqlDataReader dr=bspcom.Company_Service_Read(pub_UserLevel);
			if (dr.Read())
			{
				pub_Terms=dr["Terms"].ToString();
				pub_TermUnit=dr["TermUnit"].ToString();
			}
			dr.Close();
			string pub_JobTotal=bsppub.ReplaceString(txt_JobTotal.Text.ToString());//发布职位
			string pub_ResumeTotal=bsppub.ReplaceString(txt_ResumeTotal.Text.ToString());//下载简历
			string pub_JobNum=bsppub.ReplaceString(txt_JobNum.Text.ToString());//剩余职位
			string pub_ResumeNum=bsppub.ReplaceString(txt_ResumeNum.Text.ToString());//剩余简历
			string pub_LogoIndexUrl=bsppub.ReplaceString(txt_LogoIndexUrl.Text.ToString());//Logo
			string pub_BestColor=bsppub.ReplaceString(ddl_BestColor.SelectedValue.ToString());//图片包
			int int_Number;
			// The level and the four quota values must all parse as int; otherwise the method
			// returns with no update and no message. The parsed number itself is discarded.
			if (!int.TryParse(pub_UserLevel,out int_Number) ||
				!int.TryParse(pub_JobTotal,out int_Number) ||
				!int.TryParse(pub_ResumeTotal,out int_Number) ||
				!int.TryParse(pub_JobNum,out int_Number) ||
				!int.TryParse(pub_ResumeNum,out int_Number))
				return;
			// EndDate is computed in SQL with DateAdd, using the level's TermUnit and Terms; month
			// and 3, for example, put EndDate three months after BeginDate.
			string strSql="Update [bst_Company_Account] Set UserLevel="+pub_UserLevel+
				",UserSetting='"+pub_UserSetting+
				"',BeginDate='"+pub_BeginDate+
				"',EndDate=DateAdd("+pub_TermUnit+","+pub_Terms.ToString()+",'"+pub_BeginDate+"')"+
				",JobTotal="+pub_JobTotal+
				",ResumeTotal="+pub_ResumeTotal+
				",JobNum="+pub_JobNum+
				",ResumeNum="+pub_ResumeNum+
				",LogoIndexUrl='"+pub_LogoIndexUrl+
				"',BestColor='"+pub_BestColor+
				"' Where Comid="+pub_Comid;
			bspdb.UpdateData(strSql);
			// Shows a success alert in the browser, then navigates to the checked PrevUrl.
			Response.Write("<script>alert('操作成功！');location.href='"+pub_PrevUrl+"';</script>");
		}
		#endregion
	}
}
