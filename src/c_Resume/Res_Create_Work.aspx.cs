/*
 * Lets a signed-in person add an education record, a language record and a work record to an
 * existing resume, chosen by the Resid query value, in one form. On first load, Page_Load sends
 * the visitor away unless Session holds Subid, Perid and perUsername and the resume belongs to
 * that Perid. It then fills the year, month and lookup dropdowns from the database. On submit,
 * btn_Submit_Click checks both date ranges, saves the three records in order and sets a completion
 * flag on the resume row for each one that succeeds. It then recomputes ResumeLevel, stamps update
 * dates, builds the HTML resume and redirects to the finish page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Discuz.Config;
using Discuz.Forum;
using Discuz.Entity;

using DranoVio.Components;


namespace DranoVio.c_Resume
{
	public class Res_Create_Work : System.Web.UI.Page
	{
		//输出参数
		public string pub_WebName;
		/// <summary>
		/// Copied from Session["Subid"] on every request, postbacks included, so WebInfo and
		/// btn_Submit_Click both see the current site id.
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

		Publics fun = new Publics();
		Database data = new Database();
		ResumeDB resume = new ResumeDB();

	
		
		private void Page_Load(object sender, EventArgs e)
		{
			// Without Subid none of the site-specific lookups below can run, so the visitor is
			// sent to the site index first.
			if (Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
				return ;
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				//验证用户是否登录
				//检测网站是否关闭
				if(!Page.IsPostBack)
				{
					// Order matters: the login check runs before ResumeCheck reads
					// Session["Perid"], and WebInfo may end the response for a closed site before
					// any dropdown is filled. The lists are only filled on the first request, so
					// postbacks depend on view state to keep their items.
					UserLoginCheck();
					WebInfo();
					ResumeCheck();
					PutYear();
					PutSpecialty();
					PutDegree();
					PutLanguage();
					PutTrade();
				}
			}

		}

		//用户登录验证
		void UserLoginCheck()
		{
			// Stays "0" when no Resid is given, so the login return URL still carries a Resid
			// value.
			string cResid = "0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				cResid = fun.ReplaceString(Request.Params["Resid"].ToString());
			}
			//验证用户是否登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				// The return address is the page path plus the resume id, for example
				// "/c_Resume/Res_Create_Work.aspx?Resid=12" appended after "Prevurl=".
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + cResid.ToString());
			}
		}

		//输出网站的一些信息
		void WebInfo()
		{
			Systems Sys = new Systems();
			// A null reader means no site settings row was returned, in which case the site name
			// is left unset and the page carries on.
			SqlDataReader Title_rsdr = Sys.System_Parameter_Title(this.pub_Subid);
			if(Title_rsdr!=null)
			{
				//检测网站是否开通
				if(Title_rsdr["WebState"].ToString()=="False")
				{
					Response.Write(Title_rsdr["CloseInfo"].ToString());
					Title_rsdr.Close();
					// The reader is closed before Response.End because End stops the page and the
					// WebName read below is never reached.
					Response.End();
				}
				this.pub_WebName = Title_rsdr["WebName"].ToString();
				Title_rsdr.Close();
			}
		}

		//检测简历是否存在
		void ResumeCheck()
		{
			string Perid;
			string cResid = "0";
			// Here Resid must also pass the numeric check; anything else stays "0", so the lookup
			// below only matches a resume stored with Resid 0.
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="" && fun.IsNumeric(Request.Params["Resid"].ToString()))
			{
				cResid = fun.ReplaceString(Request.Params["Resid"].ToString());
			}
			//验证用户是否登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + cResid.ToString());
			}
			Perid = Session["Perid"].ToString();
			// Matching on both Perid and Resid means a resume id that belongs to another person
			// finds no row and is treated as missing.
			string strSql = "Select Resid From [bst_Person_Resume] Where Perid=" + Perid.ToString() + " And Resid=" + cResid.ToString();
			if(!data.ReaderFlag(strSql))
			{
				// When no row is found, a script alert is shown and the browser is sent back to
				// the resume index instead of the form.
				Response.Write("<script>alert('没有找到该简历！');location.href='../c_Resume/Index.aspx';</script>");
				Response.End();
			}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		//年份加载
		void PutYear()
		{
			// With a current year Y, the start and work lists run from Y down to Y-70 (71
			// entries), and the education end list runs from Y+5 down to Y-70 (76 entries).
			int iBeginYear = Convert.ToInt32(System.DateTime.Now.Year.ToString()) - 70;
			int iEndYear = Convert.ToInt32(System.DateTime.Now.Year.ToString());
			int iEndYear1 = Convert.ToInt32(System.DateTime.Now.Year.ToString()) + 5;

			for(int i=iEndYear;i>=iBeginYear;i--)
			{
				ddl_eBeginYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_wBeginYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_wEndYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			// Only the education end year reaches five years into the future, so an expected
			// completion year can be chosen.
			for(int i=iEndYear1;i>=iBeginYear;i--)
			{
				ddl_eEndYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}

			//月份
			for(int i=1;i<=12;i++)
			{
				ddl_eBeginMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_eEndMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));

				ddl_wBeginMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_wEndMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		
		//填充专业类别
		void PutSpecialty()
		{
			// Each lookup list shows cnName as the text and stores the row id as the value, in
			// Orderid order. The id is what btn_Submit_Click saves.
			string strSql = "Select MID,cnName From [bst_System_Specialty] Order by Orderid Asc";
			SqlDataReader rsdr = data.ReaderRows(strSql);
			while(rsdr.Read())
			{
				ddl_SpecialtyType.Items.Add(new ListItem(rsdr["cnName"].ToString(),rsdr["MID"].ToString()));
			}
			rsdr.Close();
		}

		//填充学位
		void PutDegree()
		{
			string strSql = "Select MID,cnName From [bst_System_Degree] Order by Orderid Asc";
			SqlDataReader rsdr = data.ReaderRows(strSql);
			while(rsdr.Read())
			{
				ddl_Degree.Items.Add(new ListItem(rsdr["cnName"].ToString(),rsdr["MID"].ToString()));
			}
			rsdr.Close();
		}

		//填充语言
		void PutLanguage()
		{
			string strSql = "Select LID,cnName From [bst_System_Language] Order by Orderid Asc";
			SqlDataReader rsdr = data.ReaderRows(strSql);
			while(rsdr.Read())
			{
				ddl_LanguageName.Items.Add(new ListItem(rsdr["cnName"].ToString(),rsdr["LID"].ToString()));
			}
			rsdr.Close();
		}

		//填充行业
		void PutTrade()
		{
			string strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader rsdr = data.ReaderRows(strSql);
			while(rsdr.Read())
			{
				ddl_CompanyTrade.Items.Add(new ListItem(rsdr["cnName"].ToString(),rsdr["TID"].ToString()));
			}
			rsdr.Close();
		}

		//保存个人信息
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// pub_Subid is set again by Page_Load on this postback, so the site id is available
			// when the HTML resume is built.
			string subid = pub_Subid;
			string Perid;//用户id
			string perUsername;//用户名
			// Falls back to "0" when the query Resid is missing or not numeric, just as
			// ResumeCheck does.
			string Resid="0";//默认简历ID
			string Return;//执行SQL语句判定
			string strSql;
			// The same state value "1" is passed to all three Add calls.
			string State = "1";//默认状态
			
			string eBeginYear,eBeginMonth,eEndYear,eEndMonth,SchoolName,SchoolPlace,Degree,CertNo,SpecialtyType,Specialty,SpecialtyDesc;
			string LanguageName,Mastery;
			string wBeginYear,wBeginMonth,wEndYear,wEndMonth,CompanyName,CompanyTrade,CompanyProperty,CompanyEmployee,WorkPlace,Department,JobName,JobDesc,LeaveReason;
			
			ResumeDB ResDB = new ResumeDB();
			//参数获取
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="" && fun.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid = fun.ReplaceString(Request.Params["Resid"].ToString());
			}
			//验证用户是否登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
			}
			Perid = Session["Perid"].ToString();
			perUsername = Session["perUsername"].ToString();

			eBeginYear = fun.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
			eBeginMonth = fun.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
			eEndYear = fun.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
			eEndMonth = fun.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
			SchoolName = fun.ReplaceString(txt_SchoolName.Text.ToString());
			SchoolPlace = fun.ReplaceString(txt_SchoolPlace.Text.ToString());
			Degree = fun.ReplaceString(ddl_Degree.SelectedValue.ToString());
			CertNo = fun.ReplaceString(txt_CertNo.Text.ToString());
			SpecialtyType = fun.ReplaceString(ddl_SpecialtyType.SelectedValue.ToString());
			Specialty = fun.ReplaceString(txt_Specialty.Text.ToString());
			// The two free-text description fields go through ReplaceRichString, while every other
			// field goes through ReplaceString.
			SpecialtyDesc = fun.ReplaceRichString(txt_SpecialtyDesc.Text.ToString());
			LanguageName = fun.ReplaceString(ddl_LanguageName.SelectedValue.ToString());
			Mastery = fun.ReplaceString(ddl_Mastery.SelectedValue.ToString());

			wBeginYear = fun.ReplaceString(ddl_wBeginYear.SelectedValue.ToString());
			wBeginMonth = fun.ReplaceString(ddl_wBeginMonth.SelectedValue.ToString());
			wEndYear = fun.ReplaceString(ddl_wEndYear.SelectedValue.ToString());
			wEndMonth = fun.ReplaceString(ddl_wEndMonth.SelectedValue.ToString());
			CompanyName = fun.ReplaceString(txt_CompanyName.Text.ToString());
			CompanyTrade = fun.ReplaceString(ddl_CompanyTrade.SelectedValue.ToString());
			CompanyProperty = fun.ReplaceString(ddl_CompanyProperty.SelectedValue.ToString());
			CompanyEmployee = fun.ReplaceString(ddl_CompanyEmployee.SelectedValue.ToString());
			WorkPlace = fun.ReplaceString(txt_WorkPlace.Text.ToString());
			Department = fun.ReplaceString(txt_Department.Text.ToString());
			JobName = fun.ReplaceString(txt_JobName.Text.ToString());
			JobDesc = fun.ReplaceRichString(txt_JobDesc.Text.ToString());
			LeaveReason = fun.ReplaceString(txt_LeaveReason.Text.ToString());

			// An end year of "0" skips the comparison. The education range is checked first, and
			// only when it passes is the work range checked, so at most one date message is shown.
			if(eEndYear!="0" && !fun.BeginAndEndDate_Validator(Convert.ToInt32(eBeginYear),Convert.ToInt32(eBeginMonth),Convert.ToInt32(eEndYear),Convert.ToInt32(eEndMonth)))
			{
				lbl_eDateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
			}
			else if(wEndYear!="0" && !fun.BeginAndEndDate_Validator(Convert.ToInt32(wBeginYear),Convert.ToInt32(wBeginMonth),Convert.ToInt32(wEndYear),Convert.ToInt32(wEndMonth)))
			{
				lbl_wDateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
			}
			else
			{
				//保存简历教育情况
				Return = ResDB.Person_Educate_Add(Perid,perUsername,Resid,eBeginYear,eBeginMonth,eEndYear,eEndMonth,SchoolName,SchoolPlace,Degree,CertNo,SpecialtyType,Specialty,SpecialtyDesc,State,"1");
				//返回成功，则修改状态
				if(Return!="0")
				{
					// A return of "0" means the save failed; any other value counts as success and
					// marks the education section done on this resume.
					strSql = "Update [bst_Person_Resume] Set StateEducate=1 Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
					data.UpdateData(strSql);
				}
				else
				{
					lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
					// An education failure stops the click here, so neither the language nor the
					// work record is saved.
					return ;
				}
				//保存语言能力
				Return = ResDB.Person_Language_Add(Perid,perUsername,Resid,LanguageName,Mastery,State);
				//返回成功，则修改状态
				if(Return!="0")
				{
					// The language save has no failure branch; when it returns "0" the flag is
					// simply left unset and the work save still runs.
					strSql = "Update [bst_Person_Resume] Set StateLanguage=1 Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
					data.UpdateData(strSql);
				}
				
				//保存工作情况
				Return = ResDB.Person_Work_Add(Perid,perUsername,Resid,wBeginYear,wBeginMonth,wEndYear,wEndMonth,CompanyName,CompanyTrade,CompanyProperty,CompanyEmployee,WorkPlace,Department,JobName,JobDesc,LeaveReason,State);
				//返回成功，则修改状态
				if(Return!="0")
				{
					strSql = "Update [bst_Person_Resume] Set StateWork=1 Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
					data.UpdateData(strSql);
				}
				else
				{
					lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
					// A work failure returns after the education and language saves have already
					// been written, and skips the date, level and HTML steps.
					return ;
				}

				//修改更新日期
				strSql = "Update [bst_Person_Resume] Set UpdateDate=Getdate(),ResumeLevel=StateBasic+StateWishJob+StateAppraise+StateEducate+StateWork Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
				// Must run after the flag updates above. ResumeLevel is the sum of five flags and
				// does not include StateLanguage; for example, basic 1, wish job 1, appraise 0,
				// education 1 and work 1 give 4.
				data.UpdateData(strSql);

				//修改用户表中的简历更新时间
				strSql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString();
				// The account row gets its own resume update timestamp, separate from the one on
				// the resume row.
				data.UpdateData(strSql);

				//生成HTML简历
				string strReturn = ResDB.Build_HtmlResume(Perid,Resid,subid);

				//跳转到下一个页面
				Response.Redirect("Res_Create_Finish.aspx?Resid=" + Resid);

			}



		}




	}
}
