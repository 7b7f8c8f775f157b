/*
 * Lets a signed-in person list, add, edit and delete the training entries of one of their resumes,
 * chosen by the Resid request parameter. On first load, Page_Load checks the session and site
 * state, binds the saved entries, fills the year and month lists, and then hands off to ListData.
 * ListData reads the Action parameter and either deletes an entry, loads one into the edit panel,
 * or shows the add panel. The Submit and Update handlers read the form and check that the dates
 * are in order when an end year is given. They then save through ResumeDB, stamp the resume and
 * account update times, rebuild the HTML resume and redirect back with the same Resid. Every path
 * reads the session values Subid, Perid and perUsername.
 */
namespace DranoVio.c_Resume
{
	using System;
    using System.Data;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
	using DranoVio.Components;
	using System.Data.SqlClient;

	public class Res_Resume_Train : System.Web.UI.Page
	{
        /// <summary>
        /// Filled only by SystemCheck on the first request and public so the page markup can show
        /// it.
        /// </summary>
        public string pub_WebName;
		/// <summary>
		/// The site id from the session. It is set in Page_Load on every request, which runs before
		/// postback click events, so the handlers can rely on it.
		/// </summary>
		public string pub_Subid;

		protected System.Web.UI.WebControls.DataList lit_MyTrain;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.DropDownList ddl_eBeginYear;
		protected System.Web.UI.WebControls.DropDownList ddl_eBeginMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_eEndYear;
		protected System.Web.UI.WebControls.DropDownList ddl_eEndMonth;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_eBeginYear;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_eBeginMonth;
		protected System.Web.UI.WebControls.TextBox txt_TrainName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_TrainName;
		protected System.Web.UI.WebControls.TextBox txt_TrainPlace;
		protected System.Web.UI.WebControls.TextBox txt_LessonName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LessonName;
		protected System.Web.UI.WebControls.TextBox txt_CertName;
		protected System.Web.UI.WebControls.TextBox txt_TrainDesc;
		protected System.Web.UI.WebControls.CheckBox chk_State;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.Label lbl_DateValid;

		/// <summary>
		/// Helper instances created once per request and used by every method below.
		/// </summary>
		Publics           bsp = new Publics();
		Database          bsd = new Database();
		Systems           bss = new Systems();
		ResumeDB          brs = new ResumeDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Without a site id the request goes to the index page. Response.Redirect ends the
            // response, so nothing after it runs.
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
            {
                pub_Subid = Session["Subid"].ToString();
                // The setup runs only on the first GET; on postbacks the controls keep their
                // values through view state and only a click handler acts. YearMonthList must come
                // before ListData, because ListData selects stored values in those lists and a
                // DropDownList cannot select an item it does not yet hold.
                if (!Page.IsPostBack)
                {
                    UserValidate();
                    SystemCheck();
                    BindTrain();
                    YearMonthList();
                    ListData();
                }
            }
		}

		private void UserValidate()
		{
			string Resid = "0";
			// Resid falls back to "0" when the parameter is missing or empty, so the login return
			// address always carries a Resid value.
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());

			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
		}

		private void SystemCheck()
		{
			// Is Closed?
			SqlDataReader drWS = bss.System_Parameter_Title(pub_Subid);
			// A null reader leaves pub_WebName empty and lets the page continue.
			if (drWS != null)
			{
				// The WebState column compares as its text form, so a closed site reads "False".
				if (drWS["WebState"].ToString() == "False")
				{
					Response.Write(drWS["CloseInfo"].ToString());
					// The reader is closed before Response.End, because Response.End stops the
					// page and code after it never runs.
					drWS.Close();
					Response.End();
				}
				pub_WebName = drWS["WebName"].ToString();
				drWS.Close();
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

		private void ListData()
		{
			string strSql;
			string Perid, Username;
            string Resid = "0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());

			int ResidNumber;
			// Non-numeric input becomes "0", so the id joined into the SQL text below is a number.
			if (!int.TryParse(Resid, out ResidNumber))
				Resid = "0";

			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
			
			Perid    = Session["Perid"].ToString();
			Username = Session["perUsername"].ToString();

			// Validate is Owner's Resume?
            strSql = "Select Resid From [bst_Person_Resume] Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
			// When the lookup reports no row for this person and resume, the request goes to the
			// error page instead of touching the entries.
			if (!bsd.ReaderFlag(strSql))
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
				Response.End();
			}

			string Action = "";
			if (Request.Params["Action"] != null)
				Action = Request.Params["Action"].ToString();

			// Delete runs on a GET carrying Action=delete and Mid.
			if (Action == "delete")
			{
				string Mid;
				Mid      = "0";

                if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
				    Mid = bsp.ReplaceString(Request.Params["Mid"].ToString());

				string Flag;
				Flag = brs.Person_Train_Delete(Perid, Resid, Mid);

				if (Flag == "1")
				{
                    // After the delete, if no Lang=1 training row is left for this resume,
                    // StateTrain is cleared. This is the counterpart of the add handler setting it
                    // to 1.
                    strSql = "Select Mid From [bst_Person_Train] Where Lang=1 And Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
					if (!bsd.ReaderFlag(strSql))
					{
						strSql = "Update [bst_Person_Resume] Set StateTrain=0 Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
						bsd.UpdateData(strSql);
					}
                    strSql = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
					bsd.UpdateData(strSql);

                    strSql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString();
					bsd.UpdateData(strSql);

					//Build Person's Html Resume
					string strFlag = brs.Build_HtmlResume(Perid, Resid, pub_Subid);
				}

				// This redirect happens whether or not the delete returned "1". It drops Action
				// from the URL, so reloading the page does not repeat the delete.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
			}
			else if (Action == "update")
			{
				string Mid;
				Mid = "0";

                if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
				    Mid = bsp.ReplaceString(Request.Params["Mid"].ToString());

				// Update mode hides the add panel, so btn_Update_Click handles the next postback.
				pan_Add.Visible    = false;
				pan_Update.Visible = true;
				lbl_Operate.Text   = "修改培训经历";

				SqlDataReader dr = brs.Person_Train_Read(Perid, Resid, Mid);
				// If no row matches the person, resume and Mid, the edit panel is shown with an
				// empty form.
				if (dr.Read())
				{
					string BeginYear, BeginMonth, EndYear, EndMonth;
					BeginYear  = dr["BeginYear"].ToString();
					BeginMonth = dr["BeginMonth"].ToString();
					EndYear    = dr["EndYear"].ToString();
					EndMonth   = dr["EndMonth"].ToString();

					// NULL columns come back as the same text as DBNull.Value.ToString(). Those
					// lists are skipped, so a missing value is never selected.
					if (BeginYear != System.DBNull.Value.ToString()) ddl_eBeginYear.SelectedValue   = BeginYear;
					if (BeginMonth != System.DBNull.Value.ToString()) ddl_eBeginMonth.SelectedValue = BeginMonth;
					if (EndYear != System.DBNull.Value.ToString()) ddl_eEndYear.SelectedValue       = EndYear;
					if (EndMonth != System.DBNull.Value.ToString()) ddl_eEndMonth.SelectedValue     = EndMonth;
					
					txt_TrainName.Text  = dr["TrainName"].ToString();
					txt_TrainPlace.Text = dr["TrainPlace"].ToString();
					txt_LessonName.Text = dr["LessonName"].ToString();
					txt_CertName.Text   = dr["CertName"].ToString();
					txt_TrainDesc.Text  = dr["TrainDesc"].ToString();

					chk_State.Checked   = true;
					// Any State value other than "0" leaves the box checked.
					if (dr["State"].ToString() == "0") chk_State.Checked = false;

				}
				dr.Close();
			}
			else
			{
				pan_Add.Visible    = true;
				pan_Update.Visible = false;
				lbl_Operate.Text   = "新增培训经历";
			}
		}
	
		private void YearMonthList()
		{
			// For a current year Y, both year lists run from Y down to Y-70, giving 71 entries
			// with the newest first.
			int BeginYear = Convert.ToInt32(DateTime.Now.Year.ToString())-70;
			int NowYear   = Convert.ToInt32(DateTime.Now.Year.ToString());
			int i;
			for (i=NowYear; i>=BeginYear; i--)
			{
				ddl_eBeginYear.Items.Add(new ListItem(i.ToString(), i.ToString()));  
				ddl_eEndYear.Items.Add(new ListItem(i.ToString(), i.ToString()));  
			}
			for (i=1; i<=12; i++)
			{
				ddl_eBeginMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));  
				ddl_eEndMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));  
			}
		}

        //bind train data
        private void BindTrain()
        {
            string Perid;
            string Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());

            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

            Perid = Session["Perid"].ToString();

            // The result feeds the DataList, whose ItemDataBound handler formats each row.
            DataView dvPRJ = brs.Person_Train_List(Perid,Resid, "1");
            lit_MyTrain.DataSource = dvPRJ;
            lit_MyTrain.DataBind();
            // DataBind has already built the list items from the view, so the view can be disposed
            // here.
            dvPRJ.Dispose();
        }

        protected void lit_MyTrain_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Header, footer and separator items have no data row, so only item and alternating
            // rows are formatted.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
                Label lbl_Date = (Label)e.Item.FindControl("lbl_Date");

                // The columns are read by position, 3 to 6 as begin year, begin month, end year
                // and end month. Any change to the column order of the list query breaks this
                // mapping.
                string BeginYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string BeginMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string EndYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string EndMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

                // ItemIndex starts at zero, so the first row is shown as 1.
                lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex + 1);

                lbl_Date.Text = BeginYear + "年" + BeginMonth + "月 - "; 
                // An end year of "0" marks an ongoing entry. For begin year B and month 3, the
                // label becomes B年3月 followed by the ongoing text instead of an end date.
                if (EndYear == "0")
                    lbl_Date.Text += "至今";
                else
                    lbl_Date.Text += EndYear + "年" + EndMonth + "月";

            }
        }

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
            // pub_Subid is already set because Page_Load runs before this click event.
            string defaultLanguage = pub_Subid;
			string strSql;
			string Perid, Username;
            string Resid = "0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());

			int ResidNumber;
			if (!int.TryParse(Resid, out ResidNumber))
				Resid = "0";

			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
			
			Perid    = Session["Perid"].ToString();
			Username = Session["perUsername"].ToString();

			string Flag;
			string BeginYear, BeginMonth, EndYear, EndMonth;
			string TrainName, TrainPlace, LessonName, CertName, TrainDesc;
			// New entries are saved with Lang "1", which is the language the delete path checks
			// when deciding whether to clear StateTrain.
			string Lang  = "1";
			string State = "1";

			BeginYear   = bsp.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
			BeginMonth  = bsp.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
			EndYear     = bsp.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
			EndMonth    = bsp.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
			TrainName   = bsp.ReplaceString(txt_TrainName.Text.ToString());
			TrainPlace  = bsp.ReplaceString(txt_TrainPlace.Text.ToString());
			LessonName  = bsp.ReplaceString(txt_LessonName.Text.ToString());
			CertName    = bsp.ReplaceString(txt_CertName.Text.ToString());
			// The description goes through a different helper from the single-line fields.
			TrainDesc   = bsp.ReplaceRichString(txt_TrainDesc.Text.ToString());

			State       = "1";
			if (!chk_State.Checked)
			{
				State   = "0";
			}

			// An end year of "0" means the entry is ongoing, so the date order check is skipped.
			if (EndYear != "0")
			{
				//Check System Valid of Date
				Boolean BoolDate = bsp.BeginAndEndDate_Validator(System.Convert.ToInt32(BeginYear), System.Convert.ToInt32(BeginMonth), System.Convert.ToInt32(EndYear), System.Convert.ToInt32(EndMonth));

				if (!BoolDate)
				{
					lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
					// Returning here keeps the posted form values and shows only the date message.
					return;
				}
			}

            Flag = brs.Person_Train_Add(Perid, Username, Resid, BeginYear, BeginMonth, EndYear, EndMonth, TrainName, TrainPlace, LessonName, CertName, TrainDesc, Lang, State);
			
			// A Flag of "0" means the save failed, and any other value is treated as success.
			if (Flag != "0")
			{
                // StateTrain is set to 1 in the same statement as the update time, marking that
                // the resume now has training entries.
                strSql = "Update [bst_Person_Resume] Set StateTrain=1,UpdateDate=Getdate() Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
				bsd.UpdateData(strSql);

                strSql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString();
				bsd.UpdateData(strSql);

				//Build Person's Html Resume
				string strFlag = brs.Build_HtmlResume(Perid, Resid, defaultLanguage);

				// Redirecting after a successful save clears the form and keeps a browser refresh
				// from posting the same entry again.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
			}
			else
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
		}

		/// <summary>
		/// Mirrors btn_Submit_Click, but it edits the entry named by the Mid query parameter. It
		/// leaves StateTrain alone because the entry already counted.
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
            string defaultLanguage = pub_Subid;
			string strSql;
			string Perid, Username;
            string Resid = "0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());

			int ResidNumber;
			if (!int.TryParse(Resid, out ResidNumber))
				Resid = "0";

			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
			
			Perid    = Session["Perid"].ToString();
			Username = Session["perUsername"].ToString();

			string Flag;
			string Mid;
			string BeginYear, BeginMonth, EndYear, EndMonth;
			string TrainName, TrainPlace, LessonName, CertName, TrainDesc;
			string State = "1";

            
            Mid         = "0";

            // Mid defaults to "0" when the parameter is missing or empty.
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                Mid = bsp.ReplaceString(Request.Params["Mid"].ToString());

			BeginYear   = bsp.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
			BeginMonth  = bsp.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
			EndYear     = bsp.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
			EndMonth    = bsp.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
			TrainName   = bsp.ReplaceString(txt_TrainName.Text.ToString());
			TrainPlace  = bsp.ReplaceString(txt_TrainPlace.Text.ToString());
			LessonName  = bsp.ReplaceString(txt_LessonName.Text.ToString());
			CertName    = bsp.ReplaceString(txt_CertName.Text.ToString());
			TrainDesc   = bsp.ReplaceRichString(txt_TrainDesc.Text.ToString());

			State       = "1";
			if (!chk_State.Checked)
			{
				State   = "0";
			}

			if (EndYear != "0")
			{
				//Check System Valid of Date
				Boolean BoolDate = bsp.BeginAndEndDate_Validator(System.Convert.ToInt32(BeginYear), System.Convert.ToInt32(BeginMonth), System.Convert.ToInt32(EndYear), System.Convert.ToInt32(EndMonth));

				if (!BoolDate)
				{
					lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
					return;
				}
			}

			// Unlike the add call, no Lang is passed, so the update leaves the entry's language as
			// it was.
			Flag = brs.Person_Train_Update(Perid, Username, Resid, Mid, BeginYear, BeginMonth, EndYear, EndMonth, TrainName, TrainPlace, LessonName, CertName, TrainDesc, State);
			
			if (Flag != "0")
			{
                // Only the update time changes here; StateTrain was already set when the entry was
                // first added.
                strSql = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
				bsd.UpdateData(strSql);

                strSql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString();
				bsd.UpdateData(strSql);

				//Build Person's Html Resume
				string strFlag = brs.Build_HtmlResume(Perid, Resid, defaultLanguage);

				Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
            
            }
            else
                lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
		}
	}
}
