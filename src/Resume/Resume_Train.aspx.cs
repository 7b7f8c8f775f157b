/*
 * Serves the page where a signed-in person manages the training entries of one resume, chosen by
 * the Resid query value. On the first request Page_Load checks the session, reads site settings,
 * binds the existing entries, fills the year and month lists, and then takes the add, edit or
 * delete path named by the Action query value. The edit path selects stored values in those lists,
 * so the lists must be filled first. Both button handlers read the same form fields, check the
 * date range, save through ResumeDB, stamp the resume and account update times, rebuild the HTML
 * resume and redirect back to the page. Page_Load and both button handlers send the user to the
 * login page when Perid or perUsername is missing from the session.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.Resume
{
	public class Res_Resume_Train : System.Web.UI.Page
	{
		/// <summary>
		/// Helper objects are created fresh for each request, because a new page instance is built
		/// for every request.
		/// </summary>
		Publics DTPage = new Publics();
        Database DTBase = new Database();
		Systems DTSys = new Systems();
        ResumeDB DTResume = new ResumeDB();

        /// <summary>
        /// Set only by Load_Webname, which runs only on the first request. On a postback that
        /// re-renders the page, for example after a failed date check, this value stays null.
        /// </summary>
        public string pub_WebName;

        #region Load page
        
		/// <summary>
		/// The whole setup runs only on the first request. On postbacks the list, the dropdown
		/// items and the panels come back from view state, and the button handlers do the work.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.Page.IsPostBack)
			{
                // Runs first so that a request without a session is redirected before any data is
                // read. Create_DropDownListDate must run before Load_Data, because Load_Data sets
                // SelectedValue on the dropdowns, and a value missing from the items throws.
                this.Check_State();
                this.Load_Webname();
                this.List_MyTrain();
                this.Create_DropDownListDate();
                this.Load_Data();
            }
		}

        #endregion

        #region Check state

        /// <summary>
        /// Sends a visitor without both session keys to the login page. The login URL carries the
        /// current page and Resid as Prevurl, so the user can return to the same resume.
        /// Response.Redirect ends the response, so nothing after the call runs.
        /// </summary>
        private void Check_State()
        {
            string pub_Structid = "0";

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_Structid = DTPage.ReplaceString(Request.Params["Resid"].ToString());

            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Structid.ToString());
        }

        #endregion

        #region Numeric id

        /// <summary>
        /// Parses the value as a long and returns the parsed number as text, or "0" when parsing
        /// fails. For example, "12" gives "12", " 7" gives "7" because surrounding spaces are
        /// allowed, "-5" gives "-5", and "abc", empty text or a number too large for a long gives
        /// "0".
        /// </summary>
        private static string ToNumericId(string value)
        {
            long id;
            if (long.TryParse(value, out id)) return id.ToString();
            return "0";
        }

        #endregion

        #region Load webname

        /// <summary>
        /// Reads the site parameters for structure id 0. When WebState reads "False", it writes the
        /// CloseInfo text and ends the response, so the page never renders. Otherwise it keeps
        /// WebName for the markup. In both branches the reader is closed before leaving.
        /// </summary>
        private void Load_Webname()
        {
            int pub_Sys_Structid = 0;
            Systems DTSys = new Systems();
            SqlDataReader SDRSys = DTSys.System_Parameter_Title(pub_Sys_Structid.ToString());
            if (SDRSys != null)
            {
                if (SDRSys["WebState"].ToString() == "False")
                {
                    Response.Write(SDRSys["CloseInfo"].ToString());
                    SDRSys.Close();
                    // Response.End stops the request here, so no later step of Page_Load runs
                    // while the site is closed.
                    Response.End();
                }
                else
                {
                    pub_WebName = SDRSys["WebName"].ToString();
                    SDRSys.Close();
                }
            }
        }

        #endregion

        #region Web from generated code

		override protected void OnInit(EventArgs e)
		{
			//CODEGEN: This call is required by the ASP.NET Web Form Designer.
			InitializeComponent();
			// InitializeComponent must run first, because it attaches Page_Load to the Load event
			// before the base class starts the page lifecycle.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

        #endregion

        #region List my train

        /// <summary>
        /// Binds the person's training entries for this resume to the DataList, passing "1" as the
        /// third argument. The session check is repeated here, so the method can redirect on its
        /// own when called without a session.
        /// </summary>
        private void List_MyTrain()
        {
            string pub_Perid;
            string pub_Structid = "0";

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_Structid = DTPage.ReplaceString(Request.Params["Resid"].ToString());

            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Structid.ToString());

            // Safe to read here only because the check above redirects, and ends the response,
            // when either key is missing.
            pub_Perid = Session["Perid"].ToString();

            DataView DataList = DTResume.Person_Train_List(pub_Perid, pub_Structid, "1");
            lit_MyTrain.DataSource = DataList;
            lit_MyTrain.DataBind();
            DataList.Dispose();
        }

        /// <summary>
        /// Formats each data row as the list binds. Only normal and alternating items have data, so
        /// header, footer and separator items are skipped.
        /// </summary>
        protected void lit_MyTrain_ItemDataBound(Object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
                Label lbl_Date = (Label)e.Item.FindControl("lbl_Date");

                // Reads the begin year, begin month, end year and end month by column position 3
                // to 6. Changing the column order of the list query would shift these values.
                string pub_BeginYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_BeginMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_EndYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_EndMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

                // ItemIndex starts at zero, so the first row shows 1, the second 2, and so on.
                lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex + 1);
                lbl_Date.Text = pub_BeginYear + "年" + pub_BeginMonth + "月 - ";
                // An end year of "0" marks an entry still in progress, so the end part becomes
                // fixed text instead of a year and month. For example, begin year Y, begin month 3
                // and end year 0 give "Y年3月 - " followed by that text.
                if (pub_EndYear == "0") lbl_Date.Text += "至今";
                else lbl_Date.Text += pub_EndYear + "年" + pub_EndMonth + "月";
            }
        }

        #endregion

        #region Generated drop-down list date

        /// <summary>
        /// Fills both year lists from the current year down to seventy years earlier, newest first.
        /// That makes 71 entries, Y down to Y-70 when the current year is Y. All four lists get the
        /// same values, so begin and end always offer matching choices.
        /// </summary>
        private void Create_DropDownListDate()
        {
            int pub_YearEnd = Convert.ToInt32(DateTime.Now.Year.ToString()) - 70;
            int pub_YearBegin = Convert.ToInt32(DateTime.Now.Year.ToString());

            for (int i = pub_YearBegin; i >= pub_YearEnd; i--)
            {
                ddl_eBeginYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
                ddl_eEndYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }

            // Month values are unpadded numbers 1 to 12, which must match how months are stored
            // for the edit path to select them.
            for (int i = 1; i <= 12; i++)
            {
                ddl_eBeginMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
                ddl_eEndMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
        }
        
        #endregion

        #region Load data

        /// <summary>
        /// Picks the page mode from Action: "delete" removes an entry and redirects, "update" shows
        /// the edit panel filled from the stored entry, and anything else, including no Action,
        /// shows the add panel. Resid and Mid pass through ToNumericId, so only numeric text, or
        /// "0", is built into the SQL below.
        /// </summary>
        private void Load_Data()
        {
            string pub_Perid, pub_Perusername;
            string pub_Action = "";
            string pub_Structid = "0";
            string pub_Mid = "0";
            
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_Structid = ToNumericId(DTPage.ReplaceString(Request.Params["Resid"].ToString()));
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                pub_Mid = ToNumericId(DTPage.ReplaceString(Request.Params["Mid"].ToString()));
            if (Request.Params["Action"] != null) pub_Action = Request.Params["Action"].ToString();

            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Structid.ToString());

            pub_Perid = Session["Perid"].ToString();
            pub_Perusername = Session["perUsername"].ToString();

            // Confirms that the resume belongs to the signed-in person. When ReaderFlag returns
            // false for this query, the user is sent to the error page before any delete or edit
            // runs.
            string SqlStr = "Select Resid From [bst_Person_Resume] Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Structid.ToString();
            bool SqlFlag = DTBase.ReaderFlag(SqlStr);
            if (SqlFlag == false)
            {
                Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
                Response.End();
            }

            if (pub_Action == "delete")
            {
                string pub_Flag;
                // Only a result of "1" counts as a successful delete. The follow-up updates run
                // only then, but the redirect below runs either way.
                pub_Flag = DTResume.Person_Train_Delete(pub_Perid, pub_Structid, pub_Mid);
                if (pub_Flag == "1")
                {
                    //判断是否需要修改个人账户表及简历状态

                    SqlStr = "Select Mid From [bst_Person_Train] Where Lang=1 And Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Structid.ToString();
                    // After the delete, the check looks for any remaining training row with
                    // Lang=1. When ReaderFlag returns false, the resume's StateTrain flag is
                    // cleared.
                    SqlFlag = DTBase.ReaderFlag(SqlStr);
                    if (SqlFlag == false)
                    {
                        SqlStr = "Update [bst_Person_Resume] Set StateTrain=0 Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Structid.ToString();
                        DTBase.UpdateData(SqlStr);
                    }

                    //修改个人账户表

                    SqlStr = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Structid.ToString();
                    DTBase.UpdateData(SqlStr);

                    SqlStr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + pub_Perid.ToString();
                    DTBase.UpdateData(SqlStr);

                    //重新生成HTML格式简历
                    string pub_HtmlResume = DTResume.Build_HtmlResume(pub_Perid, pub_Structid, "0");
                }

                // Redirecting without Action and Mid leaves a plain URL, so a browser refresh does
                // not repeat the delete.
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Structid.ToString());
            }
            else if (pub_Action == "update")
            {
                pan_Add.Visible = false;
                pan_Update.Visible = true;
                lbl_Operate.Text = "修改培训经历";

                //Load Edit Data

                SqlDataReader SDRResume = DTResume.Person_Train_Read(pub_Perid, pub_Structid, pub_Mid);
                // When no row matches the Mid, the edit panel stays visible with empty fields.
                if (SDRResume.Read())
                {
                    string pub_eBeginYear = SDRResume["BeginYear"].ToString();
                    string pub_eBeginMonth = SDRResume["BeginMonth"].ToString();
                    string pub_eEndYear = SDRResume["EndYear"].ToString();
                    string pub_eEndMonth = SDRResume["EndMonth"].ToString();

                    // Each value is set only when it differs from DBNull's string form. Setting
                    // SelectedValue to a year or month that is not in the list throws, for example
                    // a stored year older than seventy years before now.
                    if (pub_eBeginYear != System.DBNull.Value.ToString()) ddl_eBeginYear.SelectedValue = pub_eBeginYear;
                    if (pub_eBeginMonth != System.DBNull.Value.ToString()) ddl_eBeginMonth.SelectedValue = pub_eBeginMonth;
                    if (pub_eEndYear != System.DBNull.Value.ToString()) ddl_eEndYear.SelectedValue = pub_eEndYear;
                    if (pub_eEndMonth != System.DBNull.Value.ToString()) ddl_eEndMonth.SelectedValue = pub_eEndMonth;

                    txt_TrainName.Text = SDRResume["TrainName"].ToString();
                    txt_TrainPlace.Text = SDRResume["TrainPlace"].ToString();
                    txt_LessonName.Text = SDRResume["LessonName"].ToString();
                    txt_CertName.Text = SDRResume["CertName"].ToString();
                    txt_TrainDesc.Text = SDRResume["TrainDesc"].ToString();
                    // The checkbox is ticked for any State value except "0".
                    chk_State.Checked = true;
                    if (SDRResume["State"].ToString() == "0") chk_State.Checked = false;

                }
                SDRResume.Close();
            }
            else
            {
                pan_Add.Visible = true;
                pan_Update.Visible = false;
                lbl_Operate.Text = "新增培训经历";
            }
        }

        #endregion

        #region Add train info

        /// <summary>
        /// Saves a new entry from the add panel. On success it marks the resume as having training
        /// (StateTrain=1), stamps the update times, rebuilds the HTML resume and redirects, which
        /// clears the form and rebinds the list. On failure it stays on the page with an error
        /// message.
        /// </summary>
        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            string pub_Sys_Structid = "0";
            string pub_Perid, pub_Perusername;
            string pub_Structid = "0";
            string SqlStr;
            string pub_Flag;
            string pub_Mode = "1";

            string pub_BeginYear, pub_BeginMonth;
            string pub_EndYear, pub_EndMonth;
            string pub_TrainName, pub_TrainPlace;
            string pub_LessonName, pub_CertName;
            string pub_TrainDesc;
            string pub_State = "1";
            
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_Structid = ToNumericId(DTPage.ReplaceString(Request.Params["Resid"].ToString()));

            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Structid.ToString());

            pub_Perid = Session["Perid"].ToString();
            pub_Perusername = Session["perUsername"].ToString();

            pub_BeginYear = DTPage.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
            pub_BeginMonth = DTPage.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
            pub_EndYear = DTPage.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
            pub_EndMonth = DTPage.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
            pub_TrainName = DTPage.ReplaceString(txt_TrainName.Text.ToString());
            pub_TrainPlace = DTPage.ReplaceString(txt_TrainPlace.Text.ToString());
            pub_LessonName = DTPage.ReplaceString(txt_LessonName.Text.ToString());
            pub_CertName = DTPage.ReplaceString(txt_CertName.Text.ToString());
            pub_TrainDesc = DTPage.ReplaceRichString(txt_TrainDesc.Text.ToString());
            pub_State = "1";
            if (chk_State.Checked == false) pub_State = "0";

            // The date order is checked only when an end year is given. An end year of "0" means
            // the entry is ongoing and skips the check. Convert.ToInt32 throws on any non-numeric
            // dropdown value.
            if (pub_EndYear != "0" && DTPage.BeginAndEndDate_Validator(Convert.ToInt32(pub_BeginYear), Convert.ToInt32(pub_BeginMonth), Convert.ToInt32(pub_EndYear), Convert.ToInt32(pub_EndMonth)) == false)
            {
                lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
            }
            else
            {
                pub_Flag = DTResume.Person_Train_Add(pub_Perid, pub_Perusername, pub_Structid, pub_BeginYear, pub_BeginMonth, pub_EndYear, pub_EndMonth, pub_TrainName, pub_TrainPlace, pub_LessonName, pub_CertName, pub_TrainDesc, pub_Mode, pub_State);
                // Person_Train_Add signals failure with "0". Any other result counts as saved.
                if (pub_Flag != "0")
                {
                    //修改个人账户表及简历状态

                    SqlStr = "Update [bst_Person_Resume] Set StateTrain=1,UpdateDate=Getdate() Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Structid.ToString();
                    DTBase.UpdateData(SqlStr);

                    SqlStr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + pub_Perid.ToString();
                    DTBase.UpdateData(SqlStr);

                    //重新生成简历
                    string pub_HtmlResume = DTResume.Build_HtmlResume(pub_Perid, pub_Structid, pub_Sys_Structid);

                    Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Structid.ToString());
                }
                else lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }
        }

        #endregion

        #region Add modify

        /// <summary>
        /// Saves changes to the entry named by the Mid query value, through the same form reading
        /// and date check as the add handler. StateTrain is left as it is, since the resume already
        /// has at least this entry.
        /// </summary>
        protected void btn_Update_Click(object sender, EventArgs e)
        {
            //Local Sys-state

            string pub_Sys_Structid = "0";

            //Person data

            string pub_Perid, pub_Perusername;

            string pub_Structid = "0";
            string pub_Mid = "0";
            string pub_Flag;
            string SqlStr;

            string pub_BeginYear, pub_BeginMonth;
            string pub_EndYear, pub_EndMonth;
            string pub_TrainName, pub_TrainPlace;
            string pub_LessonName, pub_CertName;
            string pub_TrainDesc;
            string pub_State = "1";

            //Check Exist Person
            
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_Structid = ToNumericId(DTPage.ReplaceString(Request.Params["Resid"].ToString()));
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                pub_Mid = ToNumericId(DTPage.ReplaceString(Request.Params["Mid"].ToString()));

            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Structid.ToString());

            pub_Perid = Session["Perid"].ToString();
            pub_Perusername = Session["perUsername"].ToString();

            //From data

            pub_BeginYear = DTPage.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
            pub_BeginMonth = DTPage.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
            pub_EndYear = DTPage.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
            pub_EndMonth = DTPage.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
            pub_TrainName = DTPage.ReplaceString(txt_TrainName.Text.ToString());
            pub_TrainPlace = DTPage.ReplaceString(txt_TrainPlace.Text.ToString());
            pub_LessonName = DTPage.ReplaceString(txt_LessonName.Text.ToString());
            pub_CertName = DTPage.ReplaceString(txt_CertName.Text.ToString());
            pub_TrainDesc = DTPage.ReplaceRichString(txt_TrainDesc.Text.ToString());
            pub_State = "1";
            if (chk_State.Checked == false) pub_State = "0";

            if (pub_EndYear != "0" && DTPage.BeginAndEndDate_Validator(Convert.ToInt32(pub_BeginYear), Convert.ToInt32(pub_BeginMonth), Convert.ToInt32(pub_EndYear), Convert.ToInt32(pub_EndMonth)) == false)
            {
                lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
            }
            else
            {
                //Function modules

                pub_Flag = DTResume.Person_Train_Update(pub_Perid, pub_Perusername, pub_Structid, pub_Mid, pub_BeginYear, pub_BeginMonth, pub_EndYear, pub_EndMonth, pub_TrainName, pub_TrainPlace, pub_LessonName, pub_CertName, pub_TrainDesc, pub_State);
                // Person_Train_Update signals failure with "0". Any other result leads to the
                // timestamp updates, the resume rebuild and the redirect.
                if (pub_Flag != "0")
                {
                    //修改个人账户表及简历状态
                    SqlStr = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Structid.ToString();
                    DTBase.UpdateData(SqlStr);

                    SqlStr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + pub_Perid.ToString();
                    DTBase.UpdateData(SqlStr);

                    //重新生成简历
                    string pub_HtmlResume = DTResume.Build_HtmlResume(pub_Perid, pub_Structid, pub_Sys_Structid);

                    Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Structid.ToString());
                }
                else lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }
        }

        #endregion

        /// <summary>
        /// The protected control fields are matched by name to controls declared in the page
        /// markup, and are assigned when the page is built.
        /// </summary>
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
    }
}
