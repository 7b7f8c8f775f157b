/*
 * Runs the English education, language and work-experience step of building a resume. On the first
 * GET, Page_Load requires a sub-site in Session. It then checks login, shows the closed-site
 * message if the site is off, confirms the Resid belongs to the signed-in person, and fills the
 * year, month and lookup drop-downs. On submit, btn_Submit_Click re-reads Resid and every field,
 * runs both date ranges through BeginAndEndDate_Validator, and saves the education, language and
 * work records in that order, setting an EnState flag on bst_Person_Resume after each one that
 * succeeds. It then recomputes EnResumeLevel, stamps the account's ResumeUpdateDate, rebuilds the
 * resume's HTML and redirects to Res_Create_Finish.aspx with the same Resid.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace DranoVio.c_Resume
{
	/// <summary>
	/// Res_Create_EnWork 的摘要说明。
	/// </summary>
	public class Res_Create_EnWork : System.Web.UI.Page
	{
		/// <summary>
		/// Site name taken from the sub-site's parameter row by web_SystemDetect. It is set only on
		/// the first load, so on a postback, or when no row comes back, it stays null.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Set from Session on every request, postbacks included, so btn_Submit_Click can pass it
		/// to Build_HtmlResume.
		/// </summary>
		public string pub_Subid;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.DropDownList ddl_eBeginYear;
		protected System.Web.UI.WebControls.DropDownList ddl_eBeginMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_eEndYear;
		protected System.Web.UI.WebControls.DropDownList ddl_eEndMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_wBeginYear;
		protected System.Web.UI.WebControls.DropDownList ddl_wBeginMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_wEndYear;
		protected System.Web.UI.WebControls.DropDownList ddl_wEndMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_SpecialtyType;
		protected System.Web.UI.WebControls.DropDownList ddl_Degree;
		protected System.Web.UI.WebControls.DropDownList ddl_LanguageName;
		protected System.Web.UI.WebControls.DropDownList ddl_Mastery;
		protected System.Web.UI.WebControls.DropDownList ddl_CompanyTrade;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_eBeginYear;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_eBeginMonth;
		protected System.Web.UI.WebControls.TextBox txt_SchoolName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SchoolName;
		protected System.Web.UI.WebControls.TextBox txt_SchoolPlace;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SpecialtyType;
		protected System.Web.UI.WebControls.TextBox txt_Specialty;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Specialty;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Degree;
		protected System.Web.UI.WebControls.TextBox txt_CertNo;
		protected System.Web.UI.WebControls.TextBox txt_SpecialtyDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_wBeginYear;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_wBeginMonth;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LanguageName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Mastery;
		protected System.Web.UI.WebControls.TextBox txt_CompanyName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CompanyName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CompanyTrade;
		protected System.Web.UI.WebControls.DropDownList ddl_CompanyProperty;
		protected System.Web.UI.WebControls.DropDownList ddl_CompanyEmployee;
		protected System.Web.UI.WebControls.TextBox txt_WorkPlace;
		protected System.Web.UI.WebControls.TextBox txt_Department;
		protected System.Web.UI.WebControls.TextBox txt_JobName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobName;
		protected System.Web.UI.WebControls.TextBox txt_JobDesc;
		protected System.Web.UI.WebControls.TextBox txt_LeaveReason;
		protected System.Web.UI.WebControls.Label lbl_eDateValid;
		protected System.Web.UI.WebControls.Label lbl_wDateValid;

		Components.Publics dll = new Components.Publics();
		Components.Database data = new Components.Database();
		/// <summary>
		/// btn_Submit_Click declares its own local ResumeDB, so this field is not the instance used
		/// for saving.
		/// </summary>
		Components.ResumeDB resume_dll = new Components.ResumeDB();

		/// <summary>
		/// Response.Redirect with one argument ends the request, so pub_Subid is only assigned when
		/// Session holds a Subid. The checks and list fills run only on the first load; on a
		/// postback the drop-downs keep their items and selections through view state, and
		/// btn_Submit_Click reads those selections.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//cSubSite检测
			if (Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
				pub_Subid = Session["Subid"].ToString();

			if (!Page.IsPostBack)
			{
				web_UserDetect();
				web_SystemDetect();
				web_ResumeDetect();
				web_DateDetect();
				web_SpecialtyDetect();
				web_DegreeDetect();
				web_LanguageDetect();
				web_TradeDetect();
			}
		}

		/// <summary>
		/// Resid defaults to "0" and here is only passed through ReplaceString, with no numeric
		/// check. Without both Perid and perUsername in Session, the user is sent to the login page
		/// with a Prevurl of this page's path plus ?Resid=, and the request ends.
		/// </summary>
		private void web_UserDetect()
		{
			string pub_Resid="0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				pub_Resid = dll.ReplaceString(Request.Params["Resid"].ToString());

			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
		}

		/// <summary>
		/// A null reader leaves pub_WebName unset. A WebState of "False" writes CloseInfo as the
		/// whole reply, closes the reader and ends the response; any other value records WebName.
		/// The reader is closed on both paths.
		/// </summary>
		private void web_SystemDetect()
		{
			Components.Systems sys_dll = new Components.Systems();
			SqlDataReader dr = sys_dll.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				this.pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}

		/// <summary>
		/// Unlike web_UserDetect, this method accepts Resid only if IsNumeric passes; otherwise the
		/// lookup uses Resid 0. The query pairs the session's Perid with the Resid, so a resume
		/// owned by another person fails ReaderFlag just like a missing one: an alert script is
		/// written, the browser is sent to the resume index, and the response ends.
		/// </summary>
		private void web_ResumeDetect()
		{
			string pub_Perid,pub_Resid="0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "" && dll.IsNumeric(Request.Params["Resid"].ToString()))
				pub_Resid = dll.ReplaceString(Request.Params["Resid"].ToString());

			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());

			pub_Perid = Session["Perid"].ToString();

			//检测当前简历是否存在
			string pub_strSQL = "Select Resid From [bst_Person_Resume] Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
			if (!data.ReaderFlag(pub_strSQL))
			{
				Response.Write("<script>alert('没有找到该简历！');location.href='../c_Resume/Index.aspx';</script>");
				Response.End();
			}
		}

		private void web_DateDetect()
		{
			// With current year Y, the begin years and the work end year run from Y down to Y-70
			// (71 entries, newest first). The education end year starts at Y+5, giving 76 entries,
			// so it can lie up to five years ahead. Items are appended after any entries the list
			// already holds.
			int pub_MinYear = Convert.ToInt32(DateTime.Now.Year.ToString()) - 70;
			int pub_NowYear = Convert.ToInt32(DateTime.Now.Year.ToString());
			int pub_MaxYear = Convert.ToInt32(DateTime.Now.Year.ToString()) + 5;

			for (int i = pub_NowYear; i >= pub_MinYear; i--)
			{
				ddl_eBeginYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
				ddl_wBeginYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
				ddl_wEndYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
			}
			for (int i = pub_MaxYear; i >= pub_MinYear; i--)
				ddl_eEndYear.Items.Add(new ListItem(i.ToString(), i.ToString()));

			// All four month lists get values "1" to "12"; btn_Submit_Click converts them with
			// Convert.ToInt32.
			for (int i = 1; i <= 12; i++)
			{
				ddl_eBeginMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
				ddl_eEndMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
				ddl_wBeginMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
				ddl_wEndMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
			}
		}

		/// <summary>
		/// Each lookup method lists its table's rows in Orderid order, with enName as the text and
		/// the row id as the value. That id, not the name, is what btn_Submit_Click saves. The
		/// reader is closed after the loop.
		/// </summary>
		private void web_SpecialtyDetect()
		{
			string strSQL = "Select MID,enName From [bst_System_Specialty] Order by Orderid Asc";
			SqlDataReader dr = data.ReaderRows(strSQL);
			while(dr.Read())
				ddl_SpecialtyType.Items.Add(new ListItem(dr["enName"].ToString(), dr["MID"].ToString()));
			dr.Close();
		}

		private void web_DegreeDetect()
		{
			string strSQL = "Select MID,enName From [bst_System_Degree] Order by Orderid Asc";
			SqlDataReader dr = data.ReaderRows(strSQL);
			while(dr.Read())
				ddl_Degree.Items.Add(new ListItem(dr["enName"].ToString(), dr["MID"].ToString()));
			dr.Close();
		}

		private void web_LanguageDetect()
		{
			string strSQL = "Select LID,enName From [bst_System_Language] Order by Orderid Asc";
			SqlDataReader dr = data.ReaderRows(strSQL);
			while(dr.Read())
				ddl_LanguageName.Items.Add(new ListItem(dr["enName"].ToString(), dr["LID"].ToString()));
			dr.Close();
		}

		private void web_TradeDetect()
		{
			string strSQL = "Select TID,enName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr = data.ReaderRows(strSQL);
			while(dr.Read())
				ddl_CompanyTrade.Items.Add(new ListItem(dr["enName"].ToString(), dr["TID"].ToString()));
			dr.Close();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
		/// Runs on postback, when Page_Load has set pub_Subid but none of the detect methods ran,
		/// so Resid and login are checked again here. Each save stands on its own: if a later save
		/// fails, the rows and flags already written stay in place.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string pub_Subid = this.pub_Subid;
			string pub_Perid,pub_PerUsername;
			string pub_Resid="0";
			// strResult "0" marks a failed save for each Add call. strStandard "2" is passed
			// unchanged to all three Add calls.
			string strResult="0",strStandard="2";
			string pub_eBeginYear,pub_eBeginMonth,pub_eEndYear,pub_eEndMonth;
			string pub_SchoolName,pub_SchoolPlace,pub_Degree,pub_CertNo,pub_SpecialtyType,pub_Specialty,pub_SpecialtyDesc;
			string pub_LanguageName,pub_Mastery;
			string pub_wBeginYear,pub_wBeginMonth,pub_wEndYear,pub_wEndMonth;
			string pub_CompanyName,pub_CompanyTrade,pub_CompanyProperty,pub_CompanyEmployee,pub_WorkPlace;
			string pub_Department,pub_JobName,pub_JobDesc,pub_LeaveReason;
			Components.ResumeDB resume_dll = new Components.ResumeDB();

			// A missing, empty or non-numeric Resid becomes "0", and every save and update below
			// targets that value.
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "" && dll.IsNumeric(Request.Params["Resid"].ToString()))
				pub_Resid = dll.ReplaceString(Request.Params["Resid"].ToString());

			if (Session["Perid"]==null || Session["perUsername"]==null) 
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());

			pub_Perid = Session["Perid"].ToString();
			pub_PerUsername = Session["perUsername"].ToString();
			// Every field passes through ReplaceString, except the two free-text descriptions,
			// which go through ReplaceRichString.
			pub_eBeginYear = dll.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
			pub_eBeginMonth = dll.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
			pub_eEndYear = dll.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
			pub_eEndMonth = dll.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
			pub_SchoolName = dll.ReplaceString(txt_SchoolName.Text.ToString());
			pub_SchoolPlace = dll.ReplaceString(txt_SchoolPlace.Text.ToString());
			pub_Degree = dll.ReplaceString(ddl_Degree.SelectedValue.ToString());
			pub_CertNo = dll.ReplaceString(txt_CertNo.Text.ToString());
			pub_SpecialtyType = dll.ReplaceString(ddl_SpecialtyType.SelectedValue.ToString());
			pub_Specialty = dll.ReplaceString(txt_Specialty.Text.ToString());
			pub_SpecialtyDesc = dll.ReplaceRichString(txt_SpecialtyDesc.Text.ToString());
			pub_LanguageName = dll.ReplaceString(ddl_LanguageName.SelectedValue.ToString());
			pub_Mastery = dll.ReplaceString(ddl_Mastery.SelectedValue.ToString());
			pub_wBeginYear = dll.ReplaceString(ddl_wBeginYear.SelectedValue.ToString());
			pub_wBeginMonth = dll.ReplaceString(ddl_wBeginMonth.SelectedValue.ToString());
			pub_wEndYear = dll.ReplaceString(ddl_wEndYear.SelectedValue.ToString());
			pub_wEndMonth = dll.ReplaceString(ddl_wEndMonth.SelectedValue.ToString());
			pub_CompanyName = dll.ReplaceString(txt_CompanyName.Text.ToString());
			pub_CompanyTrade = dll.ReplaceString(ddl_CompanyTrade.SelectedValue.ToString());
			pub_CompanyProperty = dll.ReplaceString(ddl_CompanyProperty.SelectedValue.ToString());
			pub_CompanyEmployee = dll.ReplaceString(ddl_CompanyEmployee.SelectedValue.ToString());
			pub_WorkPlace = dll.ReplaceString(txt_WorkPlace.Text.ToString());
			pub_Department = dll.ReplaceString(txt_Department.Text.ToString());
			pub_JobName = dll.ReplaceString(txt_JobName.Text.ToString());
			pub_JobDesc = dll.ReplaceRichString(txt_JobDesc.Text.ToString());
			pub_LeaveReason = dll.ReplaceString(txt_LeaveReason.Text.ToString());

			//日期验证
			if (pub_eEndYear!="0" && !dll.BeginAndEndDate_Validator(System.Convert.ToInt32(pub_eBeginYear),System.Convert.ToInt32(pub_eBeginMonth),System.Convert.ToInt32(pub_eEndYear),System.Convert.ToInt32(pub_eEndMonth)))
			{
				// A false result from the validator shows this message and returns before anything
				// is saved. An end year of "0" skips the check. Convert.ToInt32 throws
				// FormatException if a selected year or month is empty or not numeric.
				lbl_eDateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";
				return;
			}

			// This check is reached only when the education range passed, so at most one of the
			// two date labels is set per submit.
			if (pub_wEndYear!="0" && !dll.BeginAndEndDate_Validator(System.Convert.ToInt32(pub_wBeginYear),System.Convert.ToInt32(pub_wBeginMonth),System.Convert.ToInt32(pub_wEndYear),System.Convert.ToInt32(pub_wEndMonth)))
			{
				lbl_wDateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";
				return;
			}

			// The trailing "1" goes only to the education add. A non-"0" result sets
			// EnStateEducate; "0" shows the error and returns before language and work are tried.
			strResult = resume_dll.Person_Educate_Add(pub_Perid,pub_PerUsername,pub_Resid,pub_eBeginYear,pub_eBeginMonth,pub_eEndYear,pub_eEndMonth,pub_SchoolName,pub_SchoolPlace,pub_Degree,pub_CertNo,pub_SpecialtyType,pub_Specialty,pub_SpecialtyDesc,strStandard,"1");
			if (strResult!="0")
			{
				string pub_strSQL = "Update [bst_Person_Resume] Set EnStateEducate=1 Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString() ;
				data.UpdateData(pub_strSQL);
			}
			else
			{
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
				return;
			}
			// Language has no else branch: a failed add leaves EnStateLanguage untouched and the
			// method goes on to the work record.
			strResult = resume_dll.Person_Language_Add(pub_Perid,pub_PerUsername,pub_Resid,pub_LanguageName,pub_Mastery,strStandard);
			if (strResult!="0")
			{
				string pub_strSQL = "Update [bst_Person_Resume] Set EnStateLanguage=1 Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString() ;
				data.UpdateData(pub_strSQL);
			}

			// On failure this returns after education, and possibly language, were already saved
			// and flagged, so the level, date and HTML updates below are skipped.
			strResult = resume_dll.Person_Work_Add(pub_Perid,pub_PerUsername,pub_Resid,pub_wBeginYear,pub_wBeginMonth,pub_wEndYear,pub_wEndMonth,pub_CompanyName,pub_CompanyTrade,pub_CompanyProperty,pub_CompanyEmployee,pub_WorkPlace,pub_Department,pub_JobName,pub_JobDesc,pub_LeaveReason,strStandard);
			if (strResult!="0")
			{
				string pub_strSQL = "Update [bst_Person_Resume] Set EnStateWork=1 Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString() ;
				data.UpdateData(pub_strSQL);
			}
			else
			{
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
				return;
			}

			//修改简历最后修改日期
			//更新简历完整度，简历完整度 = 所填写的字段数 / 综合字段数 x 100%
			string pub_strSQL1 = "Update [bst_Person_Resume] Set UpdateDate=Getdate(),EnResumeLevel=EnStateBasic+EnStateWishJob+EnStateAppraise+EnStateEducate+EnStateWork Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString() ;
			// EnResumeLevel is the sum of five flags: Basic, WishJob, Appraise, Educate and Work.
			// EnStateLanguage is not part of it. For example, Basic 1, WishJob 1, Appraise 0, and
			// Educate and Work just set to 1 give 4.
			data.UpdateData(pub_strSQL1);

			//修改当前会员（简历建立修改时间）
			pub_strSQL1 = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + pub_Perid.ToString() ;
			data.UpdateData(pub_strSQL1);

			//生成简历静态HTML文档
			string pub_content=resume_dll.Build_HtmlResume(pub_Perid,pub_Resid,pub_Subid);
			
			// The HTML rebuild runs before this redirect, which ends the request. The finish page
			// reads the same Resid from the query string.
			Response.Redirect("Res_Create_Finish.aspx?Resid=" + pub_Resid);
		}
	}
}
