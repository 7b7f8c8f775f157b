/*
 * Runs the page that lists, adds, edits and deletes the project-experience entries of one resume
 * owned by the signed-in person. On the first request, Page_Load checks the session and the site's
 * open state, binds the entry list, fills the date dropdowns and then sets up the add or edit
 * panel from the Action and Mid query values. Delete runs during that same first-request setup and
 * then redirects. The two buttons save through the resume component. After any successful change,
 * they stamp the update dates, rebuild the HTML resume and redirect back with only Resid, so a
 * refresh does not repeat the action.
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

namespace DranoVio.c_Resume
{
    /// <summary>
    /// ResumeItem 的摘要说明
    /// </summary>
    /// 
    public class Res_Resume_Item : System.Web.UI.Page
    {
        #region "----公共变量区域----"
        /// <summary>
        /// Site name read from the system parameters; public so code outside this class can read it
        /// after Read_System_Parameter has run.
        /// </summary>
        public string pub_WebName;
        /// <summary>
        /// Copied from Session["Subid"] on every request in Page_Load, then passed to the parameter
        /// lookup and to the HTML resume rebuild.
        /// </summary>
        public string pub_Subid;
        /// <summary>
        /// Bound by Read_List_MyItem; each row's order number and date range are filled in by
        /// lit_MyItem_ItemDataBound.
        /// </summary>
        protected System.Web.UI.WebControls.DataList lit_MyItem;
        protected System.Web.UI.WebControls.Label lbl_Operate;
        /// <summary>
        /// The four date dropdowns are shared by the add and edit forms; Read_DateValid fills them
        /// with years and months.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddl_eBeginYear;
        protected System.Web.UI.WebControls.DropDownList ddl_eBeginMonth;
        protected System.Web.UI.WebControls.DropDownList ddl_eEndYear;
        protected System.Web.UI.WebControls.DropDownList ddl_eEndMonth;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_eBeginYear;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_eBeginMonth;
        protected System.Web.UI.WebControls.CheckBox chk_State;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        /// <summary>
        /// Only one of pan_Add and pan_Update is shown at a time, chosen in Read_Operation from the
        /// Action value.
        /// </summary>
        protected System.Web.UI.WebControls.Panel pan_Add;
        protected System.Web.UI.WebControls.Button btn_Update;
        protected System.Web.UI.WebControls.Label lbl_Error2;
        protected System.Web.UI.WebControls.Panel pan_Update;
        protected System.Web.UI.WebControls.TextBox txt_ItemName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ItemName;
        protected System.Web.UI.WebControls.TextBox txt_Software;
        protected System.Web.UI.WebControls.TextBox txt_Hardware;
        protected System.Web.UI.WebControls.TextBox txt_ToolName;
        protected System.Web.UI.WebControls.TextBox txt_ItemDesc;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ItemDesc;
        protected System.Web.UI.WebControls.TextBox txt_BurdenDesc;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BurdenDesc;
        protected System.Web.UI.WebControls.Label lbl_DateValid;
        /// <summary>
        /// Helper components shared by the handlers: text cleaning and date checks, raw SQL reads
        /// and updates, system parameters, and resume item storage.
        /// </summary>
        private DranoVio.Components.Publics bst_Publics = new DranoVio.Components.Publics();
        private DranoVio.Components.Database bst_Database = new DranoVio.Components.Database();
        private DranoVio.Components.Systems bst_Systems = new DranoVio.Components.Systems();
        private DranoVio.Components.ResumeDB bst_Resume = new DranoVio.Components.ResumeDB();
        #endregion

        #region "----页面加载----"
        /// <summary>
        /// Entry point wired up in Init_Page; without Session["Subid"] the visitor is sent to the
        /// site index.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Response.Redirect(string) ends the response, so nothing below runs for a visitor
            // without a Subid.
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
            {
                // pub_Subid is set on postbacks too, because the button handlers need it for the
                // HTML resume rebuild.
                pub_Subid = Session["Subid"].ToString();
                // Setup runs only on the first request; on postbacks the list and dropdown items
                // come back from view state. Read_DateValid must run before Read_Operation, so the
                // year and month lists exist when the edit branch selects the saved values.
                if (!this.Page.IsPostBack)
                {
                    Read_Validate_Session();
                    Read_System_Parameter();
                    Read_List_MyItem();
                    Read_DateValid();
                    Read_Operation();
                }
            }
        }
        #endregion

        #region "----读取页面操作与验证类----"
        /// <summary>
        /// Sends a visitor whose person session is missing to the login page. The current page and
        /// Resid go along as the return address, with Resid defaulting to "0" when absent.
        /// </summary>
        private void Read_Validate_Session()
        {
            string VResid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                VResid = bst_Publics.ReplaceString(Request.Params["Resid"].ToString());
            //--SESSION VALIDATE------------------------------------------------
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" +
                    Request.CurrentExecutionFilePath.ToString() + "?Resid=" + VResid.ToString());
            //-------------------------------------------------------------------
        }
        #endregion

        #region "----读取系统参数----"
        /// <summary>
        /// If the site is marked closed, writes the closing notice and ends the response. Otherwise
        /// it stores the site name. A null reader leaves pub_WebName unset.
        /// </summary>
        private void Read_System_Parameter()
        {
            //--读取系统参数----------------------------------------------------------------
            DranoVio.Components.Systems bst_Systems = new DranoVio.Components.Systems();
            SqlDataReader dr_Title = bst_Systems.System_Parameter_Title(pub_Subid);
            if (dr_Title != null)
            {
                // WebState is compared as text, so only a value whose string form is exactly
                // "False" closes the page.
                if (dr_Title["WebState"].ToString() == "False")
                {
                    // The reader is closed before Response.End because Response.End stops the page
                    // and the Close further down would never run.
                    Response.Write(dr_Title["CloseInfo"].ToString());
                    dr_Title.Close();
                    Response.End();
                }
                this.pub_WebName = dr_Title["WebName"].ToString();
                dr_Title.Close();
            }
            //------------------------------------------------------------------------------
        }
        #endregion

        #region "----初始化页面----"
        /// <summary>
        /// Attaches Page_Load before the base OnInit runs, so the handler is in place when the Load
        /// event fires.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            Init_Page();        //--初始化页面基本事件-------------------
            base.OnInit(e);    //-------------------------------------
        }
        //个人资料页初始化页面定义
        private void Init_Page()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region "----读取操作----"
        /// <summary>
        /// Chooses the page mode from the Action query value. "delete" removes the entry given by
        /// Mid and redirects, "update" loads that entry into the edit panel, and anything else,
        /// including no Action, shows the empty add panel.
        /// </summary>
        private void Read_Operation()
        {
            string VPerid, VUsername;
            string strSqlPublic, ReturnValue;
            string VSubid = pub_Subid;
            string VResid = "0";
            string VMid = "0";
            string Action = "";
            DranoVio.Components.ResumeDB bst_Resume = new DranoVio.Components.ResumeDB();
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                VResid = bst_Publics.ReplaceString(Request.Params["Resid"].ToString());
            // A Resid that does not parse as a long becomes "0" before it is placed in any SQL
            // text; for example "12a" becomes "0".
            long ResidNumber;
            if (!long.TryParse(VResid, out ResidNumber))
                VResid = "0";
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                VMid = bst_Publics.ReplaceString(Request.Params["Mid"].ToString());
            if (Request.Params["Action"] != null)
                Action = Request.Params["Action"].ToString();
            //--SESSION VALIDATE-------------------------------------------------------
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" +
                    Request.CurrentExecutionFilePath.ToString() + "?Resid=" + VResid.ToString());
            // Read straight after the check; the redirect above ends the response when either
            // session value is missing, so these reads do not reach null.
            VPerid = Session["Perid"].ToString();
            VUsername = Session["perUsername"].ToString();
            //--ALL ID VALIDATE-------------------------------------------------------
            strSqlPublic = "Select Resid From [bst_Person_Resume] Where Perid=" + VPerid.ToString() + " And Resid=" + VResid.ToString() + "";
            // Ownership check: the resume must belong to this person. Otherwise the visitor goes
            // to the error page, as also happens for the "0" that a bad Resid produced.
            if (!bst_Database.ReaderFlag(strSqlPublic))
            {
                Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
                Response.End();
            }
            // DELETE ACTION ..........................................
            if (Action == "delete")
            {
                // A delete counts as done only when the component returns "1"; for any other value
                // no dates change and the page simply reloads.
                ReturnValue = bst_Resume.Person_Item_Delete(VPerid, VResid, VMid);
                if (ReturnValue == "1")
                {
                    strSqlPublic = "Select Mid From [bst_Person_Item] Where Lang=1 And Perid=" + VPerid.ToString() + " And Resid=" + VResid.ToString() + "";
                    // When no entry rows with Lang=1 remain for this resume, the resume's
                    // StateItem flag is cleared; btn_Submit_Click sets it back to 1 on the next
                    // add.
                    if (!bst_Database.ReaderFlag(strSqlPublic))
                    {
                        strSqlPublic = "Update [bst_Person_Resume] Set StateItem=0 Where Perid=" + VPerid.ToString() + " And Resid=" + VResid.ToString() + "";
                        bst_Database.UpdateData(strSqlPublic);
                    }
                    // Both the resume's and the account's update times are stamped, then the
                    // stored HTML copy of the resume is rebuilt so it no longer shows the deleted
                    // entry.
                    strSqlPublic = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + VPerid.ToString() + " And Resid=" + VResid.ToString() + "";
                    bst_Database.UpdateData(strSqlPublic);
                    strSqlPublic = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + VPerid.ToString() + "";
                    bst_Database.UpdateData(strSqlPublic);
                    string IsBuild_HtmlResume = bst_Resume.Build_HtmlResume(VPerid, VResid, VSubid);
                }
                // The redirect carries only Resid, so Action and Mid are dropped and reloading the
                // page cannot delete again.
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + VResid.ToString());
            }
            // UPDATE ACTION ..........................................
            else if (Action == "update")
            {
                pan_Add.Visible = false;
                pan_Update.Visible = true;
                this.lbl_Operate.Text = "修改项目经验";
                SqlDataReader dr;
                // The reader is expected to hold the entry selected by person, resume and Mid. If
                // Read finds no row, the edit panel stays empty and is still shown.
                dr = bst_Resume.Person_Item_Read(VPerid, VResid, VMid);
                if (dr.Read())
                {
                    string BeginYear = dr["BeginYear"].ToString();
                    string BeginMonth = dr["BeginMonth"].ToString();
                    string EndYear = dr["EndYear"].ToString();
                    string EndMonth = dr["EndMonth"].ToString();
                    // A NULL column turns into the same text as DBNull.Value.ToString(), so the
                    // dropdown keeps its default instead of being given that value.
                    if (BeginYear != System.DBNull.Value.ToString()) this.ddl_eBeginYear.SelectedValue = BeginYear;
                    if (BeginMonth != System.DBNull.Value.ToString()) this.ddl_eBeginMonth.SelectedValue = BeginMonth;
                    if (EndYear != System.DBNull.Value.ToString()) this.ddl_eEndYear.SelectedValue = EndYear;
                    if (EndMonth != System.DBNull.Value.ToString()) this.ddl_eEndMonth.SelectedValue = EndMonth;
                    this.txt_ItemName.Text = dr["ItemName"].ToString();
                    this.txt_Software.Text = dr["Software"].ToString();
                    this.txt_Hardware.Text = dr["Hardware"].ToString();
                    this.txt_ToolName.Text = dr["ToolName"].ToString();
                    this.txt_ItemDesc.Text = dr["ItemDesc"].ToString();
                    this.txt_BurdenDesc.Text = dr["BurdenDesc"].ToString();
                    // The checkbox is ticked unless the stored State is exactly "0"; a NULL or any
                    // other value still shows it as ticked.
                    this.chk_State.Checked = true;
                    if (dr["State"].ToString() == "0")
                        this.chk_State.Checked = false;
                }
                dr.Close();
            }
            // ADD ACTION ..........................................
            else
            {
                pan_Add.Visible = true;
                pan_Update.Visible = false;
                this.lbl_Operate.Text = "新增项目经验";
            }
        }
        #endregion

        #region "----列表项目经验----"
        /// <summary>
        /// Binds this resume's entries for the signed-in person to the DataList, passing "1" as the
        /// component's third argument. Resid here is not checked to be numeric, unlike in
        /// Read_Operation.
        /// </summary>
        private void Read_List_MyItem()
        {
            string VPerid;
            string VResid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                VResid = bst_Publics.ReplaceString(Request.Params["Resid"].ToString());
            //--SESSION VALIDATE-------------------------------------------------------
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" +
                    Request.CurrentExecutionFilePath.ToString() + "?Resid=" + VResid.ToString());
            VPerid = Session["Perid"].ToString();
            System.Data.DataView dataView1 = bst_Resume.Person_Item_List(VPerid, VResid, "1");
            this.lit_MyItem.DataSource = dataView1;
            this.lit_MyItem.DataBind();
            dataView1.Dispose();
        }
        #endregion

        #region"----项目经验数据绑定----"
        /// <summary>
        /// Runs for each DataList row and skips headers, footers and separators. It writes the
        /// 1-based position and a readable date range into the row's labels.
        /// </summary>
        protected void lit_MyItem_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)   //if datalist item
            {
                Label lbl_Orderid, lbl_Date;
                string BeginYear, BeginMonth, EndYear, EndMonth;
                lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
                lbl_Date = (Label)e.Item.FindControl("lbl_Date");
                // Columns are taken by position 3 to 6 of the row, so the column order returned by
                // Person_Item_List must stay begin year, begin month, end year, end month at those
                // places.
                BeginYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                BeginMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                EndYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                EndMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                // ItemIndex starts at 0, so the first row shows 1.
                lbl_Orderid.Text = System.Convert.ToString(e.Item.ItemIndex + 1);
                lbl_Date.Text = BeginYear + "年" + BeginMonth + "月 - ";
                // An end year of "0" means an ongoing entry. Begin year Y, month 3, end year 0
                // gives "Y年3月 - 至今" ("to date"). Otherwise the end year and month are appended in
                // the same form.
                if (EndYear == "0")
                    lbl_Date.Text += "至今";
                else
                    lbl_Date.Text += EndYear + "年" + EndMonth + "月";
            }
        }
        #endregion

        #region"----系统日期验证----"
        /// <summary>
        /// Appends year and month choices to both begin and end dropdowns. If the current year is
        /// Y, the year lists run Y, Y-1 … Y-70, which is 71 entries, newest first. The month lists
        /// run 1 to 12. Items are added, not replaced, which is why Page_Load calls this only on
        /// the first request.
        /// </summary>
        private void Read_DateValid()
        {
            //--预留年份--------------
            int DateYearStart = System.Convert.ToInt32(System.DateTime.Now.Year.ToString()) - 70;
            int DateYearEnd = System.Convert.ToInt32(System.DateTime.Now.Year.ToString());
            for (int intCounter = DateYearEnd; intCounter >= DateYearStart; intCounter--)
            {
                this.ddl_eBeginYear.Items.Add(new ListItem(intCounter.ToString(), intCounter.ToString()));
                this.ddl_eEndYear.Items.Add(new ListItem(intCounter.ToString(), intCounter.ToString()));
            }
            //--预留月份--------------
            for (int intCounter = 1; intCounter <= 12; intCounter++)
            {
                this.ddl_eBeginMonth.Items.Add(new ListItem(intCounter.ToString(), intCounter.ToString()));
                this.ddl_eEndMonth.Items.Add(new ListItem(intCounter.ToString(), intCounter.ToString()));
            }
        }
        #endregion

        #region "----新增操作----"
        /// <summary>
        /// Saves a new entry for the resume in the query string. It reads the form, checks the date
        /// order, calls Person_Item_Add and, on success, marks the resume as having entries and
        /// redirects back to the list.
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string VUsername, VPerid;
            string strSqlPublic, ReturnValue;
            string VResid = "0";
            // VStatus is always "1" for a new entry, while VIsplay follows the checkbox: "1" when
            // ticked, "0" when not.
            string VStatus = "1";
            string VSubid = pub_Subid;
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                VResid = bst_Publics.ReplaceString(Request.Params["Resid"].ToString());
            long ResidNumber;
            if (!long.TryParse(VResid, out ResidNumber))
                VResid = "0";
            //--SESSION VALIDATE------------------------------------------------
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" +
                    Request.CurrentExecutionFilePath.ToString() + "?Resid=" + VResid.ToString());
            VPerid = Session["Perid"].ToString();
            VUsername = Session["perUsername"].ToString();
            //-------------------------------------------------------------------
            string VBeginYear = bst_Publics.ReplaceString(this.ddl_eBeginYear.SelectedValue.ToString());
            string VBeginMonth = bst_Publics.ReplaceString(this.ddl_eBeginMonth.SelectedValue.ToString());
            string VEndYear = bst_Publics.ReplaceString(this.ddl_eEndYear.SelectedValue.ToString());
            string VEndMonth = bst_Publics.ReplaceString(this.ddl_eEndMonth.SelectedValue.ToString());
            string VItemName = bst_Publics.ReplaceString(this.txt_ItemName.Text.ToString());
            string VSoftware = bst_Publics.ReplaceString(this.txt_Software.Text.ToString());
            string VHardware = bst_Publics.ReplaceString(this.txt_Hardware.Text.ToString());
            string VToolName = bst_Publics.ReplaceString(this.txt_ToolName.Text.ToString());
            string VItemDesc = bst_Publics.ReplaceRichString(this.txt_ItemDesc.Text.ToString());
            string VBurdenDesc = bst_Publics.ReplaceRichString(this.txt_BurdenDesc.Text.ToString());
            string VIsplay="1"; //项目状态
            if(this.chk_State.Checked == false)
            {
                VIsplay="0";
            }
            // When the end year is "0" (ongoing), the order check is skipped. Otherwise all four
            // values are converted with Convert.ToInt32 and BeginAndEndDate_Validator must accept
            // them. A rejection shows the date message and saves nothing.
            if(VEndYear!="0")
            {
                if(bst_Publics.BeginAndEndDate_Validator(
                    System.Convert.ToInt32(VBeginYear),System.Convert.ToInt32(VBeginMonth),
                    System.Convert.ToInt32(VEndYear),System.Convert.ToInt32(VEndMonth))==false)
                {
                    this.lbl_DateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
                    return;
                }
            }
            //--新增项目经验--------------------------------------------------------------------
            ReturnValue = bst_Resume.Person_Item_Add(VPerid, VUsername, VResid,
                VBeginYear,VBeginMonth,VEndYear,VEndMonth,
                VItemName,VSoftware,VHardware,VToolName,VItemDesc,VBurdenDesc,
                VStatus,VIsplay);
            // Any return other than "0" counts as success. Setting StateItem=1 here pairs with the
            // delete branch, which clears it when the last entry is gone.
            if (ReturnValue != "0")
            {
                //--更新更新时间------------------------------------------------------------
                strSqlPublic = "Update [bst_Person_Resume] Set StateItem=1,UpdateDate=Getdate() Where Perid=" + VPerid.ToString() + " And Resid=" + VResid.ToString() + "";
                bst_Database.UpdateData(strSqlPublic);
                strSqlPublic = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + VPerid.ToString() + "";
                bst_Database.UpdateData(strSqlPublic);
                // The rebuild result is not checked; the redirect follows whatever it returns, and
                // the fresh GET reloads the list.
                string IsBuild_HtmlResume = bst_Resume.Build_HtmlResume(VPerid, VResid, VSubid);
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + VResid.ToString());
            }
            else
                this.lbl_Error.Text = "<br><br>" + "<img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
        }
        #endregion

        #region "----修改操作----"
        /// <summary>
        /// Saves changes to the entry named by Mid. It follows the same read, check and save
        /// sequence as btn_Submit_Click, but calls Person_Item_Update and writes errors to the edit
        /// panel's labels.
        /// </summary>
        protected void btn_Update_Click(object sender, System.EventArgs e)
        {
            string VUsername, VPerid;
            string strSqlPublic, ReturnValue;
            string VResid = "0";
            string VMid = "0";
            string VSubid = pub_Subid;
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                VResid = bst_Publics.ReplaceString(Request.Params["Resid"].ToString());
            long ResidNumber;
            if (!long.TryParse(VResid, out ResidNumber))
                VResid = "0";
            // Mid is passed on after ReplaceString only, without the numeric check applied to
            // Resid. Without a Mid query value it stays "0".
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                VMid = bst_Publics.ReplaceString(Request.Params["Mid"].ToString());
            //--SESSION VALIDATE------------------------------------------------
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" +
                    Request.CurrentExecutionFilePath.ToString() + "?Resid=" + VResid.ToString());
            VPerid = Session["Perid"].ToString();
            VUsername = Session["perUsername"].ToString();
            //-------------------------------------------------------------------
            string VBeginYear = bst_Publics.ReplaceString(this.ddl_eBeginYear.SelectedValue.ToString());
            string VBeginMonth = bst_Publics.ReplaceString(this.ddl_eBeginMonth.SelectedValue.ToString());
            string VEndYear = bst_Publics.ReplaceString(this.ddl_eEndYear.SelectedValue.ToString());
            string VEndMonth = bst_Publics.ReplaceString(this.ddl_eEndMonth.SelectedValue.ToString());
            string VItemName = bst_Publics.ReplaceString(this.txt_ItemName.Text.ToString());
            string VSoftware = bst_Publics.ReplaceString(this.txt_Software.Text.ToString());
            string VHardware = bst_Publics.ReplaceString(this.txt_Hardware.Text.ToString());
            string VToolName = bst_Publics.ReplaceString(this.txt_ToolName.Text.ToString());
            string VItemDesc = bst_Publics.ReplaceRichString(this.txt_ItemDesc.Text.ToString());
            string VBurdenDesc = bst_Publics.ReplaceRichString(this.txt_BurdenDesc.Text.ToString());
            string VIsplay="1"; //项目状态
            if(this.chk_State.Checked == false)
            {
                VIsplay="0";
            }
            // Same rule as for adding: an ongoing entry (end year "0") skips the check, and a
            // failed check shows the date message and returns before saving.
            if(VEndYear!="0")
            {
                if(bst_Publics.BeginAndEndDate_Validator(
                    System.Convert.ToInt32(VBeginYear),System.Convert.ToInt32(VBeginMonth),
                    System.Convert.ToInt32(VEndYear),System.Convert.ToInt32(VEndMonth))==false)
                {
                    this.lbl_DateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
                    return;
                }
            }
            //--修改项目经验--------------------------------------------------------------------
            ReturnValue = bst_Resume.Person_Item_Update(
                VPerid, VUsername, VResid, VMid,
                VBeginYear,VBeginMonth,VEndYear,VEndMonth,
                VItemName,VSoftware,VHardware,VToolName,VItemDesc,VBurdenDesc,
                VIsplay);
            // StateItem is not touched here, because an edit does not change how many entries the
            // resume has; only the update dates are stamped and the HTML resume rebuilt.
            if (ReturnValue != "0")
            {
                //--更新更新时间------------------------------------------------------------
                strSqlPublic = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + VPerid.ToString() + " And Resid=" + VResid.ToString() + "";
                bst_Database.UpdateData(strSqlPublic);
                strSqlPublic = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + VPerid.ToString() + "";
                bst_Database.UpdateData(strSqlPublic);
                string IsBuild_HtmlResume = bst_Resume.Build_HtmlResume(VPerid, VResid, VSubid);
                // The redirect drops Action and Mid, so the page reopens on the add panel with the
                // refreshed list.
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + VResid.ToString());
            }
            else
                this.lbl_Error2.Text = "<br><br>" + "<img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
        }
        #endregion
    }
}
