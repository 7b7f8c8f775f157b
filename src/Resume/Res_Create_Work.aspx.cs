/*
 * Lets a logged-in person add one education entry, one language entry and one work entry to a
 * resume they own, then sends them to the finishing step. On the first GET, Page_Load checks the
 * session, whether the site is open and that the Resid in the query belongs to the session's
 * Perid, then fills the dropdowns from year and month ranges and four lookup tables. On postback,
 * btn_Submit_Click repeats the session and Resid checks, validates both date ranges and saves
 * education, language and work through ResumeDB in that order. After each successful save it sets
 * a state flag on the resume row, then recomputes ResumeLevel, stamps the account and calls
 * Build_HtmlResume before redirecting.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using DranoVio.Components;


namespace DranoVio.Resume
{
	/// <summary>
	/// Res_Create_Work 的摘要说明。
	/// </summary>
	public class Res_Create_Work : System.Web.UI.Page
	{
		/// <summary>
		/// Set from the WebName column in Check_WebIsOpen; it stays null if System_Parameter_Title
		/// returns null.
		/// </summary>
		public string pub_WebName;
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
		/// <summary>
		/// This label and lbl_wDateValid hold the date-order error for the education and the work
		/// range; the submit returns right after setting one, so at most one is filled per click.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_eDateValid;
		protected System.Web.UI.WebControls.Label lbl_wDateValid;
		
		/// <summary>
		/// bsPublic cleans every submitted value and checks date order; bsDatabase runs the lookup
		/// queries and the resume updates.
		/// </summary>
		Publics bsPublic = new Publics();
		Database bsDatabase = new Database();
		
		/// <summary>
		/// The checks and dropdown filling run only on the first request, so a postback keeps its
		/// dropdown items from view state and btn_Submit_Click has to repeat the session and Resid
		/// checks itself.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
			{
                Check_Session();                                //验证Session			
				Check_WebIsOpen();								//检测网站是否开放
				// Runs after Check_Session, though it repeats the session null test before it
				// reads Session["Perid"].
				Check_Resume();									//检测是否有权限浏览该简历
				Init_BirthYear();
				Init_SpecialtyType();
				Init_Degree();
				Init_Language();
				Init_CompanyTrade();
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
		/// 初始化
		/// </summary>
		private void Init_BirthYear()
		{
			// For current year Y, the begin years and the work end years run from Y down to Y-70
			// (71 items), and the education end years run from Y+5 down to Y-70 (76 items).
			int MinYear = Convert.ToInt32(DateTime.Now.Year.ToString()) - 70;
			int MaxYear = Convert.ToInt32(DateTime.Now.Year.ToString());
			int MaxBeginYear = Convert.ToInt32(DateTime.Now.Year.ToString()) + 5;
				
			//出生年份
			for (int Year=MaxYear; Year >= MinYear; Year--)
			{
				ddl_eBeginYear.Items.Add(new ListItem(Year.ToString(),Year.ToString()));
				ddl_wBeginYear.Items.Add(new ListItem(Year.ToString(),Year.ToString()));
				ddl_wEndYear.Items.Add(new ListItem(Year.ToString(),Year.ToString()));
			}
			
			//结束年份
			for (int Year=MaxBeginYear; Year >= MinYear; Year--)
			{
				ddl_eEndYear.Items.Add(new ListItem(Year.ToString(),Year.ToString()));
			}

			//起始月份结束月份
			for (int Month=1; Month <= 12; Month++)
			{
				ddl_eBeginMonth.Items.Add(new ListItem(Month.ToString(),Month.ToString()));
				ddl_eEndMonth.Items.Add(new ListItem(Month.ToString(),Month.ToString()));
				ddl_wBeginMonth.Items.Add(new ListItem(Month.ToString(),Month.ToString()));
				ddl_wEndMonth.Items.Add(new ListItem(Month.ToString(),Month.ToString()));
			}
		}
		/// <summary>
		/// Each lookup loader adds one item per row, with cnName as text and the ID column as
		/// value, in Orderid order; an empty table adds nothing, and the reader is closed after the
		/// loop.
		/// </summary>
		private void Init_SpecialtyType()
		{
			string strSQL = "Select MID,cnName From [bst_System_Specialty] Order by Orderid Asc";
			SqlDataReader rsSql = bsDatabase.ReaderRows(strSQL);
			while (rsSql.Read())
			{
				ddl_SpecialtyType.Items.Add(new ListItem(rsSql["cnName"].ToString(),rsSql["MID"].ToString()));
			}
			rsSql.Close();
		}
		private void Init_Degree()
		{
			string strSQL = "Select MID,cnName From [bst_System_Degree] Order by Orderid Asc";
			SqlDataReader rsSql = bsDatabase.ReaderRows(strSQL);
			while (rsSql.Read())
			{
				ddl_Degree.Items.Add(new ListItem(rsSql["cnName"].ToString(),rsSql["MID"].ToString()));
			}
			rsSql.Close();
		}
		private void Init_Language()
		{
			string strSQL = "Select LID,cnName From [bst_System_Language] Order by Orderid Asc";
			SqlDataReader rsSql = bsDatabase.ReaderRows(strSQL);
			while (rsSql.Read())
			{
				ddl_LanguageName.Items.Add(new ListItem(rsSql["cnName"].ToString(),rsSql["LID"].ToString()));
			}
			rsSql.Close();
		}
		private void Init_CompanyTrade()
		{
			string strSQL = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader rsSql = bsDatabase.ReaderRows(strSQL);
			while (rsSql.Read())
			{
				ddl_CompanyTrade.Items.Add(new ListItem(rsSql["cnName"].ToString(),rsSql["TID"].ToString()));
			}
			rsSql.Close();
		}

		/// <summary>
		/// 状态检测
		/// </summary>
		private void Check_Session()
		{
			// Resid is only passed through ReplaceString here and not parsed, because it is only
			// carried in Prevurl so the login page can return to this resume.
			string intResid = "0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				intResid = bsPublic.ReplaceString(Request.Params["Resid"].ToString());

			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + intResid.ToString());
		}

		/// <summary>
		/// Parameter row "0" supplies the site state; columns are read without calling Read, so
		/// this relies on the returned reader already being on a row. When WebState is "False",
		/// CloseInfo is written and Response.End stops the page before anything else renders.
		/// </summary>
		private void Check_WebIsOpen()
		{
			string intMid = "0";
			Systems bsSystems = new Systems();
			SqlDataReader rsSys = bsSystems.System_Parameter_Title(intMid.ToString());
			if (rsSys != null)
			{
				if(rsSys["WebState"].ToString() == "False")
				{
					Response.Write(rsSys["CloseInfo"].ToString());
					rsSys.Close();
					Response.End();
				}
				pub_WebName = rsSys["WebName"].ToString();
				rsSys.Close();
			}
		}
		private void Check_Resume()
		{			
			string strSQL;
			string intResid = "0";			
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				intResid = bsPublic.ReplaceString(Request.Params["Resid"].ToString());
			int numResid;
			// A Resid that int.TryParse rejects becomes "0", which the query below then fails to
			// match, so the user is sent back to the index.
			if (!int.TryParse(intResid, out numResid))
				intResid = "0";

			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + intResid.ToString());
			
			string intPerid = Session["Perid"].ToString();

			//载入简历
			strSQL = "Select Resid From [bst_Person_Resume] Where Perid=" + intPerid.ToString() + " And Resid=" + intResid.ToString();
			// When ReaderFlag returns false for this Perid and Resid pair, a script alert sends
			// the browser to the resume index and Response.End stops the page.
			if (!bsDatabase.ReaderFlag(strSQL))
			{
				Response.Write("<script>alert('没有找到该简历！');location.href='../Resume/Index.aspx';</script>");
				Response.End();
			}
		}
		
		/// <summary>
		/// 创建简历（第三步）工作经验信息
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// intUpdate "1" is passed to every Add call and intBuild "0" to Build_HtmlResume.
			string strResult;
			string strSQL;
			string intBuild = "0";
			string intUpdate = "1";
			string intResid = "0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				intResid = bsPublic.ReplaceString(Request.Params["Resid"].ToString());
			int numResid;
			if (!int.TryParse(intResid, out numResid))
				intResid = "0";
			// Repeated here because postbacks do not run the Page_Load checks; Response.Redirect
			// ends the request, so the session reads below run only with a session present.
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + intResid.ToString());

			string intPerid = Session["Perid"].ToString();
			string strOpenid = Session["perUsername"].ToString();
			
			// Single-line fields go through ReplaceString, while the two description fields
			// (SpecialtyDesc, JobDesc) go through ReplaceRichString.
			string eBeginYear = bsPublic.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
			string eBeginMonth = bsPublic.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
			string eEndYear = bsPublic.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
			string eEndMonth = bsPublic.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
			string SchoolName = bsPublic.ReplaceString(txt_SchoolName.Text.ToString());
			string SchoolPlace = bsPublic.ReplaceString(txt_SchoolPlace.Text.ToString());
			string ddlDegree = bsPublic.ReplaceString(ddl_Degree.SelectedValue.ToString());
			string CertNo = bsPublic.ReplaceString(txt_CertNo.Text.ToString());
			string ddlSpecialtyType = bsPublic.ReplaceString(ddl_SpecialtyType.SelectedValue.ToString());
			string Specialty = bsPublic.ReplaceString(txt_Specialty.Text.ToString());
			string SpecialtyDesc = bsPublic.ReplaceRichString(txt_SpecialtyDesc.Text.ToString());
			string ddlLanguage = bsPublic.ReplaceString(ddl_LanguageName.SelectedValue.ToString());
			string ddlMastery = bsPublic.ReplaceString(ddl_Mastery.SelectedValue.ToString());
			string wBeginYear = bsPublic.ReplaceString(ddl_wBeginYear.SelectedValue.ToString());
			string wBeginMonth = bsPublic.ReplaceString(ddl_wBeginMonth.SelectedValue.ToString());
			string wEndYear = bsPublic.ReplaceString(ddl_wEndYear.SelectedValue.ToString());
			string wEndMonth = bsPublic.ReplaceString(ddl_wEndMonth.SelectedValue.ToString());
			string CompanyName = bsPublic.ReplaceString(txt_CompanyName.Text.ToString());
			string ddlCompanyTrade = bsPublic.ReplaceString(ddl_CompanyTrade.SelectedValue.ToString());
			string ddlCompanyProperty = bsPublic.ReplaceString(ddl_CompanyProperty.SelectedValue.ToString());
			string ddlCompanyEmployee = bsPublic.ReplaceString(ddl_CompanyEmployee.SelectedValue.ToString());
			string WorkPlace = bsPublic.ReplaceString(txt_WorkPlace.Text.ToString());
			string Department = bsPublic.ReplaceString(txt_Department.Text.ToString());
			string JobName = bsPublic.ReplaceString(txt_JobName.Text.ToString());
			string JobDesc = bsPublic.ReplaceRichString(txt_JobDesc.Text.ToString());
			string LeaveReason = bsPublic.ReplaceString(txt_LeaveReason.Text.ToString());
			
			// An end year of "0" skips the range check; otherwise all four values are converted
			// with Convert.ToInt32, and a failed check returns before anything is saved.
			if (eEndYear != "0" && !bsPublic.BeginAndEndDate_Validator(Convert.ToInt32(eBeginYear),Convert.ToInt32(eBeginMonth),Convert.ToInt32(eEndYear),Convert.ToInt32(eEndMonth)))
			{
				lbl_eDateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
				return;
			}

			if (wEndYear != "0" && !bsPublic.BeginAndEndDate_Validator(Convert.ToInt32(wBeginYear),Convert.ToInt32(wBeginMonth),Convert.ToInt32(wEndYear),Convert.ToInt32(wEndMonth)))
			{
				lbl_wDateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
				return;
			}
			

			// The saves below are not rolled back: if the work save fails, the education and
			// language rows already written stay, and their flags stay set.
			ResumeDB bsResume = new ResumeDB();
			
			//保存简历-教育背景
			strResult = bsResume.Person_Educate_Add(intPerid,strOpenid,intResid,eBeginYear,eBeginMonth,eEndYear,eEndMonth,SchoolName,SchoolPlace,ddlDegree,CertNo,ddlSpecialtyType,Specialty,SpecialtyDesc,intUpdate,"1");
			if (strResult != "0")
			{
				strSQL = "Update [bst_Person_Resume] Set StateEducate=1 Where Perid=" + intPerid.ToString() + " And Resid=" + intResid.ToString();
				bsDatabase.UpdateData(strSQL);
			}
			else
			{
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
				return;
			}
			
			//保存简历-语言能力
			strResult = bsResume.Person_Language_Add(intPerid,strOpenid,intResid,ddlLanguage,ddlMastery,intUpdate);
			if (strResult != "0")
			{
				strSQL = "Update [bst_Person_Resume] Set StateLanguage=1 Where Perid=" + intPerid.ToString() + " And Resid=" + intResid.ToString();
				bsDatabase.UpdateData(strSQL);
			}

			//保存简历-工作经验
			strResult = bsResume.Person_Work_Add(intPerid,strOpenid,intResid,wBeginYear,wBeginMonth,wEndYear,wEndMonth,CompanyName,ddlCompanyTrade,ddlCompanyProperty,ddlCompanyEmployee,WorkPlace,Department,JobName,JobDesc,LeaveReason,intUpdate);
			if (strResult != "0")
			{
				strSQL = "Update [bst_Person_Resume] Set StateWork=1 Where Perid=" + intPerid.ToString() + " And Resid=" + intResid.ToString();
				bsDatabase.UpdateData(strSQL);
			}
			else
			{
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
				return;
			}

			//简历完整度计算
			strSQL = "Update [bst_Person_Resume] Set UpdateDate=Getdate(),ResumeLevel=StateBasic+StateWishJob+StateAppraise+StateEducate+StateWork Where Perid=" + intPerid.ToString() + " And Resid=" + intResid.ToString();
			bsDatabase.UpdateData(strSQL);
			
			// Marks the account as having a changed resume, filtered by Perid only.
			strSQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + intPerid.ToString();
			bsDatabase.UpdateData(strSQL);
			
			//生成简历页面
			string strHtml = bsResume.Build_HtmlResume(intPerid,intResid,intBuild);
			
			// Carries the same Resid on to the finishing step.
			Response.Redirect("Res_Create_Finish.aspx?Resid="+intResid);
		}
	}
}
