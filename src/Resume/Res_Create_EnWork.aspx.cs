/*
 * Runs the step of English resume creation that collects one education entry, one language entry
 * and one work entry for the resume named by the Resid query value. On first load, Page_Load
 * checks the login session, stops the page when the site is closed, and confirms the resume
 * belongs to the logged-in person. It then fills the year, month and lookup drop-downs. On submit,
 * btn_Submit_Click rechecks the session and validates both date ranges. It then saves the three
 * entries through ResumeDB, sets the matching English completion flags on the resume row,
 * recomputes its level, builds the HTML resume and moves on to Res_Create_Finish.aspx.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace DranoVio.Resume
{
	/// <summary>
	/// Res_Create_EnWork 的摘要说明。
	/// </summary>
	public class Res_Create_EnWork : System.Web.UI.Page
	{
		/// <summary>
		/// Site name read from the system parameters by Parameter_Title; it stays null when no
		/// parameter reader comes back.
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
		protected System.Web.UI.WebControls.Label lbl_eDateValid;
		protected System.Web.UI.WebControls.Label lbl_wDateValid;
		/// <summary>
		/// Helper that every request and control value passes through before it goes into SQL text
		/// or ResumeDB calls; it also supplies the date-range check.
		/// </summary>
		DranoVio.Components.Publics DranoVio = new DranoVio.Components.Publics();
		DranoVio.Components.Database DatabaseCon = new DranoVio.Components.Database();
	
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
		/// Order matters: the session check runs before any database work, Parameter_Title ends the
		/// response when the site is closed, and Create_Session ends it when the resume isn't the
		/// person's, so the drop-downs are filled only for a valid owner.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The lists are filled only on the first request; a postback does not add their items
			// again.
			if(!Page.IsPostBack)
			{
				GetPersonIDCookie();
				Parameter_Title();
				Create_Session();
				Create_eBeginYear();
				Create_SpecialtyType();
				Create_Degree();
				Create_LanguageName();
				Create_CompanyTrade();
			}
		}

		#region GetPersonIDCookie
		/// <summary>
		/// Sends a visitor without Perid or perUsername in session to the login page, with this
		/// page and the Resid as Prevurl so login can return here; Response.Redirect ends the
		/// response, so the return is not reached.
		/// </summary>
		public void GetPersonIDCookie()
		{
			string Resid = "0";
			// Resid defaults to "0" when the query value is missing or empty; unlike
			// Create_Session, this method does not check that it is a number.
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
			{
				Resid = DranoVio.ReplaceString(Request.Params["Resid"].ToString());
			}
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
				return;
			}
		}
		#endregion

		#region Parameter_Title
		public void Parameter_Title()
		{
			int PItemID = 0;
			DranoVio.Components.Systems Systems = new DranoVio.Components.Systems();
			SqlDataReader dr_Parameter = Systems.System_Parameter_Title(PItemID.ToString());
			if (dr_Parameter != null)
			{
				// WebState is compared as the text "False"; on that branch the close message is
				// written and Response.End stops the request, so the Close below runs only when
				// the site is open.
				if(dr_Parameter["WebState"].ToString() == "False")
				{
					Response.Write(dr_Parameter["CloseInfo"].ToString());
					dr_Parameter.Close();
					Response.End();
				}
				else
				{
					pub_WebName = dr_Parameter["WebName"].ToString();
				}	
				dr_Parameter.Close();
			}
		}
		#endregion

		#region Create_Session
		public void Create_Session()
		{
			string Resid = "0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
			{
				Resid = DranoVio.ReplaceString(Request.Params["Resid"].ToString());
			}
			int ResidNumber;
			// Resid is kept only when it parses as an int; otherwise "0" goes into the login link
			// and the SQL below.
			if(!int.TryParse(Resid, out ResidNumber))
			{
				Resid = "0";
			}
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
				return;
			}
			string perid =Session["Perid"].ToString();
			// Matching on both Perid and Resid means a Resid that belongs to another person finds
			// no row, which shows an alert and sends the browser to the resume index.
			string strReader = "Select Resid From [bst_Person_Resume] Where Perid="+perid.ToString()+" And Resid="+Resid.ToString();
			if(!DatabaseCon.ReaderFlag(strReader))
			{
				Response.Write("<script>alert('没有找到该简历！');location.href='../Resume/Index.aspx';</script>");
				Response.End();
			}
		}
		#endregion

		#region Create_eBeginYear
		public void Create_eBeginYear()
		{
			// With current year Y, both begin-year lists and the work end-year list run from Y
			// down to Y-70 (71 items, newest first), while the education end-year list runs from
			// Y+5 down to Y-70 (76 items), so end years up to five years ahead can be picked.
			int Bastyear = Convert.ToInt32(System.DateTime.Now.Year.ToString())-70;
			int Nowyear  = Convert.ToInt32(System.DateTime.Now.Year.ToString());
			int Lastyear = Convert.ToInt32(System.DateTime.Now.Year.ToString())+5;
			for (int i=Nowyear;i>=Bastyear;i--)
			{
				ddl_eBeginYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_wBeginYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_wEndYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			for (int i=Lastyear;i>=Bastyear;i--)
			{
				ddl_eEndYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			// All four month lists hold 1 to 12, with each item's value equal to its text.
			for (int i=1;i<=12;i++)
			{
				ddl_eBeginMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_eEndMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_wBeginMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_wEndMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		#endregion

		#region Create_SpecialtyType
		public void Create_SpecialtyType()
		{
			// Each lookup list shows the enName column and stores the row id as its value, in
			// Orderid order; the degree, language and trade lists below follow the same pattern.
			string strSpecialty = "Select MID,enName From [bst_System_Specialty] Order by Orderid Asc";
			SqlDataReader dr_Specialty = DatabaseCon.ReaderRows(strSpecialty);
			while (dr_Specialty.Read())
			{
				ddl_SpecialtyType.Items.Add(new ListItem(dr_Specialty["enName"].ToString(),dr_Specialty["MID"].ToString()));
			}
			dr_Specialty.Close();
		}
		#endregion

		#region Create_Degree
		public void Create_Degree()
		{
			string strDegree = "Select MID,enName From [bst_System_Degree] Order by Orderid Asc";
			SqlDataReader dr_Degree = DatabaseCon.ReaderRows(strDegree);
			while (dr_Degree.Read())
			{
				ddl_Degree.Items.Add(new ListItem(dr_Degree["enName"].ToString(),dr_Degree["MID"].ToString()));
			}
			dr_Degree.Close();
		}
		#endregion

		#region Create_LanguageName
		public void Create_LanguageName()
		{
			string strLanguage = "Select LID,enName From [bst_System_Language] Order by Orderid Asc";
			SqlDataReader dr_Language = DatabaseCon.ReaderRows(strLanguage);
			while (dr_Language.Read())
			{
				ddl_LanguageName.Items.Add(new ListItem(dr_Language["enName"].ToString(),dr_Language["LID"].ToString()));
			}
			dr_Language.Close();
		}
		#endregion

		#region Create_CompanyTrade
		public void Create_CompanyTrade()
		{
			string strTrade = "Select TID,enName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr_Trade = DatabaseCon.ReaderRows(strTrade);
			while (dr_Trade.Read())
			{
				ddl_CompanyTrade.Items.Add(new ListItem(dr_Trade["enName"].ToString(),dr_Trade["TID"].ToString()));
			}
			dr_Trade.Close();
		}
		#endregion

		#region btn_Submit_Click
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Passed to Build_HtmlResume as its third argument after all saves succeed.
			string Limitmost = "0";
			string perid,perusername,Resid = "0";
			string sql;
			// The same States value "2" is passed to each of the three Person_*_Add calls on this
			// page.
			string States = "2";
			string eBeginYear,eBeginMonth,eEndYear,eEndMonth,SchoolName,SchoolPlace,DegreeName,CertNo,SpecialtyType,Specialty,SpecialtyDesc;
			string LanguageName,Mastery;
			string wBeginYear,wBeginMonth,wEndYear,wEndMonth,CompanyName,CompanyTrade,CompanyProperty,CompanyEmployee,CompanyPlace,Department,JobName,JobDesc,LeaveReason;
			DranoVio.Components.ResumeDB Resume = new DranoVio.Components.ResumeDB();
			
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
			{
				Resid = DranoVio.ReplaceString(Request.Params["Resid"].ToString());
			}
			int ResidNumber;
			if(!int.TryParse(Resid, out ResidNumber))
			{
				Resid = "0";
			}
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
				return;
			}
			perid = Session["Perid"].ToString();
			perusername = Session["perUsername"].ToString();

			
			// Every control value goes through ReplaceString, except the two description boxes,
			// which use ReplaceRichString.
			eBeginYear =DranoVio.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
			eBeginMonth =DranoVio.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
			eEndYear =DranoVio.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
			eEndMonth =DranoVio.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
			SchoolName =DranoVio.ReplaceString(txt_SchoolName.Text.ToString());
			SchoolPlace =DranoVio.ReplaceString(txt_SchoolPlace.Text.ToString());
			DegreeName =DranoVio.ReplaceString(ddl_Degree.SelectedValue.ToString());
			CertNo =DranoVio.ReplaceString(txt_CertNo.Text.ToString());
			SpecialtyType =DranoVio.ReplaceString(ddl_SpecialtyType.SelectedValue.ToString());
			Specialty =DranoVio.ReplaceString(txt_Specialty.Text.ToString());
			SpecialtyDesc =DranoVio.ReplaceRichString(txt_SpecialtyDesc.Text.ToString());

			LanguageName =DranoVio.ReplaceString(ddl_LanguageName.SelectedValue.ToString());
			Mastery =DranoVio.ReplaceString(ddl_Mastery.SelectedValue.ToString());

			wBeginYear =DranoVio.ReplaceString(ddl_wBeginYear.SelectedValue.ToString());
			wBeginMonth =DranoVio.ReplaceString(ddl_wBeginMonth.SelectedValue.ToString());
			wEndYear =DranoVio.ReplaceString(ddl_wEndYear.SelectedValue.ToString());
			wEndMonth =DranoVio.ReplaceString(ddl_wEndMonth.SelectedValue.ToString());
			CompanyName =DranoVio.ReplaceString(txt_CompanyName.Text.ToString());
			CompanyTrade =DranoVio.ReplaceString(ddl_CompanyTrade.SelectedValue.ToString());
			CompanyProperty =DranoVio.ReplaceString(ddl_CompanyProperty.SelectedValue.ToString());
			CompanyEmployee =DranoVio.ReplaceString(ddl_CompanyEmployee.SelectedValue.ToString());
			CompanyPlace =DranoVio.ReplaceString(txt_WorkPlace.Text.ToString());
			Department =DranoVio.ReplaceString(txt_Department.Text.ToString());
			JobName =DranoVio.ReplaceString(txt_JobName.Text.ToString());
			JobDesc =DranoVio.ReplaceRichString(txt_JobDesc.Text.ToString());
			LeaveReason =DranoVio.ReplaceString(txt_LeaveReason.Text.ToString());
			// Both date checks run before anything is saved, and only the first failing range gets
			// a message, so an education error hides any work error until the next submit. An end
			// year of "0" skips the check for that range; otherwise the four selections go through
			// Convert.ToInt32.
			if(eEndYear!="0" && !DranoVio.BeginAndEndDate_Validator(Convert.ToInt32(eBeginYear),Convert.ToInt32(eBeginMonth),Convert.ToInt32(eEndYear),Convert.ToInt32(eEndMonth)))
			{
				lbl_eDateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";				
			}
			else if(wEndYear!="0" && !DranoVio.BeginAndEndDate_Validator(Convert.ToInt32(wBeginYear),Convert.ToInt32(wBeginMonth),Convert.ToInt32(wEndYear),Convert.ToInt32(wEndMonth)))
			{
				lbl_wDateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";				
			}
			else
			{
				//添加基本教育信息
				string Totalstate=Resume.Person_Educate_Add(perid,perusername,Resid,eBeginYear,eBeginMonth,eEndYear,eEndMonth,SchoolName,SchoolPlace,DegreeName,CertNo,SpecialtyType,Specialty,SpecialtyDesc,States,"1");
				if(Totalstate!="0")
				{
					sql="Update [bst_Person_Resume] Set EnStateEducate=1 Where Perid="+perid.ToString()+" And Resid="+Resid.ToString();
					DatabaseCon.UpdateData(sql);
				}
				else
				{
					lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
					return;
				}
				//添加语言信息
				Totalstate=Resume.Person_Language_Add(perid,perusername,Resid,LanguageName,Mastery,States);
				if(Totalstate!="0")
				{
					sql="Update [bst_Person_Resume] Set EnStateLanguage=1 Where Perid="+perid.ToString()+" And Resid="+Resid.ToString();
					DatabaseCon.UpdateData(sql);
				}

				//添加工作经历信息
				Totalstate=Resume.Person_Work_Add(perid,perusername,Resid,wBeginYear,wBeginMonth,wEndYear,wEndMonth,CompanyName,CompanyTrade,CompanyProperty,CompanyEmployee,CompanyPlace,Department,JobName,JobDesc,LeaveReason,States);
				if(Totalstate!="0")
				{
					sql="Update [bst_Person_Resume] Set EnStateWork=1 Where Perid="+perid.ToString()+" And Resid="+Resid.ToString();
					DatabaseCon.UpdateData(sql);
				}
				else
				{
					lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
					return;
				}
				//更新简历水平
				sql="Update [bst_Person_Resume] Set UpdateDate=Getdate(),EnResumeLevel=EnStateBasic+EnStateWishJob+EnStateAppraise+EnStateEducate+EnStateWork Where Perid="+perid.ToString()+" And Resid="+Resid.ToString();
				DatabaseCon.UpdateData(sql);
				//更新帐户中的简历总表更新日期
				sql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+perid.ToString()+"";
				DatabaseCon.UpdateData(sql);
				//创建简历HTML
				string htmlURL = Resume.Build_HtmlResume(perid,Resid,Limitmost);

				Response.Redirect("Res_Create_Finish.aspx?Resid="+Resid);
			}
		}
		#endregion
	}
}
