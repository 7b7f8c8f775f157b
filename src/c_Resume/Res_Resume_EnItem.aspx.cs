/*
 * Lets a logged-in person list, add, edit and delete the project-experience entries of one resume,
 * chosen by the Resid query parameter. On the first request Page_Load checks the session and
 * login, checks that the site is open, fills the year and month lists, binds the item list, and
 * then picks add or edit mode from the Action and Mid parameters. A delete action is carried out
 * during that same load and then redirected. The two buttons post back, rebuild their values from
 * the form, save through ResumeDB, stamp the resume and account update dates, call
 * Build_HtmlResume and redirect back to the list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Resume
{
    public class Res_Resume_EnItem : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DataList lit_MyItem;
        protected System.Web.UI.WebControls.Label lbl_Operate;
        protected System.Web.UI.WebControls.DropDownList ddl_eBeginYear;
        protected System.Web.UI.WebControls.DropDownList ddl_eBeginMonth;
        protected System.Web.UI.WebControls.DropDownList ddl_eEndYear;
        protected System.Web.UI.WebControls.DropDownList ddl_eEndMonth;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_eBeginYear;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_eBeginMonth;
        protected System.Web.UI.WebControls.CheckBox chk_State;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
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
        /// Helper components created per request: publics supplies the input-cleaning and
        /// date-check calls, data runs the SQL strings built below, and resume holds the item list,
        /// read, add, update, delete and HTML-build calls.
        /// </summary>
        DranoVio.Components.Publics publics = new DranoVio.Components.Publics();
        DranoVio.Components.Database data = new DranoVio.Components.Database();
        DranoVio.Components.Systems sys = new DranoVio.Components.Systems();
        DranoVio.Components.ResumeDB resume = new DranoVio.Components.ResumeDB();
        /// <summary>
        /// Set from Session["Subid"] in Page_Load before any binding method runs.
        /// </summary>
        public String pub_Subid;
        public string pub_WebName;

        private void Page_Load(object sender, EventArgs e)
        {
            // Without a Subid in the session the request goes to the index page, and
            // Response.Redirect ends it here, so nothing below runs.
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
            {
                pub_Subid = Session["Subid"].ToString();
                // Binding happens only on the first request. On postback the dropdowns and text
                // boxes keep their values through view state, and the button handlers read those
                // values.
                if (!Page.IsPostBack) 
                {
                    Check();
                    Bind_System();
                    // Get_YearMonth must run before Check_Get, because edit mode assigns
                    // SelectedValue on these dropdowns, and a value that is not among their items
                    // makes that assignment throw.
                    Get_YearMonth();
                    Get_Item();
                    Check_Get();
                }
            }
        }

        //判断Session是否存在，当前页不能直接访问
        private void Check()
        {
            String perResid = "0";

            //必须 Resid
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                perResid = publics.ReplaceString(Request.Params["Resid"].ToString());

            // Both Perid and perUsername must be in the session. Otherwise the visitor goes to
            // login with a Prevurl that points back to this page and Resid, so the same resume can
            // be reopened afterwards.
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + perResid.ToString());
        }

        /// <summary>
        /// Reads the site parameters for the current Subid; pub_WebName is set only when a reader
        /// is returned.
        /// </summary>
        private void Bind_System()
        {
            DranoVio.Components.Systems systems = new DranoVio.Components.Systems();
            SqlDataReader myreader = systems.System_Parameter_Title(pub_Subid);
            if (myreader != null)
            {
                // When WebState reads "False", the closing message is written out and Response.End
                // stops the request, so no list or form gets bound.
                if (myreader["WebState"].ToString() == "False")
                {
                    Response.Write(myreader["CloseInfo"].ToString());
                    myreader.Close();
                    Response.End();
                }
                pub_WebName = myreader["WebName"].ToString();
                myreader.Close();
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
        /// Decides between delete, edit and add mode from the Action parameter, after confirming
        /// the resume belongs to the logged-in person.
        /// </summary>
        private void Check_Get()
        {
            // Shadows the field of the same name with a fresh read of the session value.
            String pub_Subid = Session["Subid"].ToString();
            String strSql;
            String perAction = "";
            String perID;
            String perResid = "0";
            String perResItemid = "0";
            
            DranoVio.Components.ResumeDB resume = new DranoVio.Components.ResumeDB();

            //必须 Resid 
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                perResid = publics.ReplaceString(Request.Params["Resid"].ToString());
            int residNumber;
            // A Resid that is not an integer falls back to "0", so only digits reach the SQL
            // strings below; for example, "12abc" becomes "0". Mid is handled the same way.
            if (!int.TryParse(perResid, out residNumber))
                perResid = "0";

            //ItemId操作。
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                perResItemid = publics.ReplaceString(Request.Params["Mid"].ToString());
            int itemNumber;
            if (!int.TryParse(perResItemid, out itemNumber))
                perResItemid = "0";
            if (Request.Params["Action"] != null)
                perAction = Request.Params["Action"].ToString();  

            //判断Session session是否存在，当前页不能直接访问
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + perResid.ToString());
           
            perID = Session["Perid"].ToString();
            String perUserName = Session["perUsername"].ToString();
            
            // Ownership check: a resume row must exist with both this person's Perid and the given
            // Resid. A Resid of "0", or another person's resume, sends the visitor to the shared
            // error page.
            strSql = "Select Resid From [bst_Person_Resume] Where Perid=" + perID.ToString() + " And Resid=" + perResid.ToString();
            if (data.ReaderFlag(strSql) == false)   //不是此人的Res错误页
            {
                Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
                Response.End();
            }

            // Action=delete removes the item given by Mid. It then redirects to the same page with
            // only Resid, so reloading the list does not repeat the delete.
            if (perAction == "delete")
            {
                // The follow-up updates run only when the delete call returns "1". Any other
                // result skips them and just redirects.
                if (resume.Person_Item_Delete(perID, perResid, perResItemid) == "1")
                {
                    //更新 EnStateItem
                    strSql = "Select Mid From [bst_Person_Item] Where Lang=2 And Perid=" + perID.ToString() + " And Resid=" + perResid.ToString();
                    // If no Lang=2 item rows remain for this resume, EnStateItem is cleared to 0.
                    // btn_Submit_Click sets it back to 1 when an item is added, so the flag
                    // follows whether such an item exists.
                    if (data.ReaderFlag(strSql) == false)      //没有项目经验
                    {
                        strSql = "Update [bst_Person_Resume] Set EnStateItem=0 Where Perid=" + perID.ToString() + " And Resid=" + perResid.ToString();
                        data.UpdateData(strSql);
                    }

                    // Both the resume's UpdateDate and the account's ResumeUpdateDate are stamped
                    // with the database clock, the same pair written after add and after update.
                    strSql = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + perID.ToString() + " And Resid=" + perResid.ToString();
                    data.UpdateData(strSql);

                    strSql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + perID.ToString();
                    data.UpdateData(strSql);

                    // The HTML form of the resume is built again from the current rows after the
                    // change.
                    string reshtml = resume.Build_HtmlResume(perID,perResid,pub_Subid);
                }
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + perResid.ToString()); 
            }
            else if (perAction == "update")
            {
                // Edit mode: the update panel replaces the add panel, and the form is filled from
                // the stored item matched on person, resume and Mid.
                pan_Add.Visible = false;
                pan_Update.Visible = true;

                lbl_Operate.Text = "Edit Project Experience";

                SqlDataReader myreader = resume.Person_Item_Read(perID, perResid, perResItemid);
                if (myreader.Read())
                {
                    string beginYear = myreader["BeginYear"].ToString();
                    string beginMonth = myreader["BeginMonth"].ToString();
                    string endYear = myreader["EndYear"].ToString();
                    string endMonth = myreader["EndMonth"].ToString();

                    // DBNull.Value.ToString() is the empty string, so a NULL column is skipped and
                    // the dropdown keeps its first item.
                    if(beginYear!=System.DBNull.Value.ToString())
                        ddl_eBeginYear.SelectedValue = beginYear;
                    if(beginMonth!=System.DBNull.Value.ToString())
                        ddl_eBeginMonth.SelectedValue = beginMonth;
                    if(endYear!=System.DBNull.Value.ToString())
                        ddl_eEndYear.SelectedValue = endYear;
                    if(endMonth!=System.DBNull.Value.ToString())
                        ddl_eEndMonth.SelectedValue = endMonth;
                    txt_ItemName.Text =   myreader["ItemName"].ToString();
                    txt_Software.Text =  myreader["Software"].ToString();
                    txt_Hardware.Text = myreader["Hardware"].ToString();
                    txt_ToolName.Text = myreader["ToolName"].ToString();
                    txt_ItemDesc.Text = myreader["ItemDesc"].ToString();
                    txt_BurdenDesc.Text = myreader["BurdenDesc"].ToString();
                    // A stored State of "0" unchecks the box; any other value, NULL included,
                    // leaves it checked.
                    chk_State.Checked = true;
                    if (myreader["State"].ToString() == "0")
                        chk_State.Checked = false;
                }
                myreader.Close();
            }
            else
            {
                // Without a recognised action the page stays in add mode.
                pan_Add.Visible = true;
                pan_Update.Visible = false;
                lbl_Operate.Text = "Add Project Experience";
            }
        }

        //bind year，init month
        private void Get_YearMonth()
        {
            // Fills both year lists newest first, from the current year back 70 years: for a
            // current year Y that is Y, Y-1, …, Y-70, or 71 entries. Both month lists get 1 to 12
            // as unpadded numbers, so stored values must match those strings to be selected.
            int yearnumber = Convert.ToInt32(DateTime.Now.Year.ToString());   
            int stratyear = Convert.ToInt32(DateTime.Now.Year.ToString())-70;
            for (int i = yearnumber; i >= stratyear; i--)
            {
                ddl_eBeginYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
                ddl_eEndYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            for (int j = 1; j <= 12; j++)
            {
                ddl_eBeginMonth.Items.Add(new ListItem(j.ToString(), j.ToString()));
                ddl_eEndMonth.Items.Add(new ListItem(j.ToString(), j.ToString()));
            }
        }

        private void Get_Item()
        {
            String perResid="0";

            //必须 Resid
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                perResid = publics.ReplaceString(Request.Params["Resid"].ToString());

            //判断Session Perid 中的Sessionid是否存在，当前页不能直接访问
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + perResid.ToString());
            
            String perID = Session["Perid"].ToString();

            int residNumber;
            if (!int.TryParse(perResid, out residNumber))
                perResid = "0";

            // The view is bound straight to the DataList. lit_MyItem_ItemDataBound reads its
            // columns by position, so the column order returned here has to stay fixed.
            DataView dv = resume.Person_Item_List(perID,perResid,"2");
            lit_MyItem.DataSource = dv;
            lit_MyItem.DataBind();
            dv.Dispose();
        }

        protected void lit_MyItem_ItemDataBound(Object sender, DataListItemEventArgs e)
        {
            // Only data rows are formatted; header, footer and separator items carry no DataItem.
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                System.Web.UI.WebControls.Label lbl_Orderid = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Orderid");
                System.Web.UI.WebControls.Label lbl_Date = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Date");
                // Columns are taken by index: 3 and 4 hold the begin year and month, and 5 and 6
                // the end year and month.
                String strBeginYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                String strBeginMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                String strEndYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                String strEndMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

                // Row numbers start at 1, built from the zero-based ItemIndex.
                lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex + 1);

                lbl_Date.Text = strBeginYear + "/" + strBeginMonth + " - ";
                // An end year of "0" marks an ongoing item. Begin 2019/3 with end year 0 shows
                // "2019/3 - Present", while an end of 2021/7 shows "2019/3 - 2021/7".
                if (strEndYear == "0")
                    lbl_Date.Text = lbl_Date.Text + "Present";
                else
                    lbl_Date.Text = lbl_Date.Text + strEndYear + "/" + strEndMonth + "";
            }
        }

        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            // Resid is read from the request again on postback; the form posts back to the same
            // URL, so the query-string value is still present.
            String pub_Subid = Session["Subid"].ToString();
            String perID;
            String perUsername;
            String perResid = "0";
            // Items saved here carry the value "2", the same value Get_Item passes when listing.
            String perPmType = "2";
            String sqlStr;
            String sqlResult;
            
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                perResid = publics.ReplaceString(Request.Params["Resid"].ToString());
            int residNumber;
            if (!int.TryParse(perResid, out residNumber))
                perResid = "0";
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + perResid.ToString());

            perID = Session["Perid"].ToString();
            perUsername = Session["perUsername"].ToString();

            // Single-line inputs pass through publics.ReplaceString, while the two description
            // boxes go through ReplaceRichString.
            String perBeginYear = publics.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
            String perBeginMonth = publics.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
            String perEndYear = publics.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
            String perEndMonth = publics.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());

            String perItemName = publics.ReplaceString(txt_ItemName.Text.ToString());
            String perSoftware = publics.ReplaceString(txt_Software.Text.ToString());
            String perHardware = publics.ReplaceString(txt_Hardware.Text.ToString());
            String perToolName = publics.ReplaceString(txt_ToolName.Text.ToString());
            String perItemDesc = publics.ReplaceRichString (txt_ItemDesc.Text.ToString());
            String perBurdenDesc = publics.ReplaceRichString(txt_BurdenDesc.Text.ToString());
            // A checked box stores "1" and an unchecked one "0", matching how Check_Get reads
            // State back.
            String perState = "1";
            if (chk_State.Checked == false)
            {
                perState = "0";
            }
            //验证日期
            if (perEndYear != "0")
            {
                // The date check is skipped when the end year is "0", the ongoing case. Otherwise
                // all four values are parsed with Convert.ToInt32, and if
                // BeginAndEndDate_Validator rejects them the message is shown and nothing is
                // saved.
                if (!publics.BeginAndEndDate_Validator(Convert.ToInt32(perBeginYear), Convert.ToInt32(perBeginMonth), Convert.ToInt32(perEndYear), Convert.ToInt32(perEndMonth)))
                {
                    lbl_DateValid.Text = @"<br><img src=../Images/Public/Icon1.gif align=absbottom> " + "Start date must be before end date！";
                    return;
                }            
            }

            sqlResult = resume.Person_Item_Add(perID, perUsername, perResid, 
                perBeginYear, perBeginMonth, perEndYear, perEndMonth,
                perItemName,perSoftware,perHardware,perToolName,
                perItemDesc, perBurdenDesc,perPmType, perState);
            // Person_Item_Add returning "0" counts as failure. Any other value counts as success,
            // which sets EnStateItem to 1 together with the resume's UpdateDate.
            if (sqlResult != "0")
            { 
                sqlStr = "Update [bst_Person_Resume] Set EnStateItem=1,UpdateDate=Getdate() Where Perid=" + perID.ToString() + " And Resid=" + perResid.ToString() ;
                data.UpdateData(sqlStr);

                sqlStr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + perID.ToString() ;
                data.UpdateData(sqlStr);

                string reshtml = resume.Build_HtmlResume(perID, perResid, pub_Subid);

                // Redirecting after the save clears the form and brings back add mode with the
                // refreshed list.
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + perResid.ToString());
            }
            else{
                lbl_Error.Text = @"<br><br><img src=../Images/Public/Icon1.gif align=absbottom> " + "Save Unsucceed！";
            }
        }

        protected void btn_Update_Click(object sender, EventArgs e)
        {
            // Unlike the add handler, this one also needs Mid from the query string, which the
            // edit URL still carries on postback. EnStateItem is left alone because editing does
            // not change whether items exist.
            String pub_Subid = Session["Subid"].ToString();
            String perID;
            String perUsername;
            String perResid = "0";
            String perResItemid = "0";
            String sqlStr;
            String sqlResult;
            
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                perResid = publics.ReplaceString(Request.Params["Resid"].ToString());
            int residNumber;
            if (!int.TryParse(perResid, out residNumber))
                perResid = "0";
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                perResItemid = publics.ReplaceString(Request.Params["Mid"].ToString());
            int itemNumber;
            if (!int.TryParse(perResItemid, out itemNumber))
                perResItemid = "0";
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + perResid.ToString());

            perID = Session["Perid"].ToString();
            perUsername = Session["perUsername"].ToString();
 
            String perBeginYear = publics.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
            String perBeginMonth = publics.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
            String perEndYear = publics.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
            String perEndMonth = publics.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());

            String perItemName = publics.ReplaceString(txt_ItemName.Text.ToString());
            String perSoftware = publics.ReplaceString(txt_Software.Text.ToString());
            String perHardware = publics.ReplaceString(txt_Hardware.Text.ToString());
            String perToolName = publics.ReplaceString(txt_ToolName.Text.ToString());
            String perItemDesc = publics.ReplaceRichString(txt_ItemDesc.Text.ToString());
            String perBurdenDesc = publics.ReplaceRichString(txt_BurdenDesc.Text.ToString());

            String perState = "1";
            if (chk_State.Checked == false)
            {
                perState = "0";
            }
            //验证日期
            if (perEndYear != "0")
            {
                // Same date rule as the add handler: the check is skipped only for an end year of
                // "0".
                if (!publics.BeginAndEndDate_Validator(Convert.ToInt32(perBeginYear), Convert.ToInt32(perBeginMonth), Convert.ToInt32(perEndYear), Convert.ToInt32(perEndMonth)))
                {
                    lbl_DateValid.Text = @"<br><img src=../Images/Public/Icon1.gif align=absbottom> " + "Start date must be before end date！";
                    return;
                }
            }

            sqlResult = resume.Person_Item_Update(perID, perUsername, perResid, perResItemid,
                perBeginYear, perBeginMonth, perEndYear, perEndMonth,
                perItemName, perSoftware, perHardware, perToolName,
                perItemDesc, perBurdenDesc, perState);
            // A "0" result keeps the user on the filled form with the message in lbl_Error2. Any
            // other result stamps both update dates, builds the HTML resume again and redirects
            // with only Resid, which leaves edit mode.
            if (sqlResult != "0")
            { 
                sqlStr = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + perID.ToString() + " And Resid=" + perResid.ToString();
                data.UpdateData(sqlStr);

                sqlStr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + perID.ToString();
                data.UpdateData(sqlStr);

                string reshtml = resume.Build_HtmlResume(perID, perResid, pub_Subid);

                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + perResid.ToString());
            }
            else{
                lbl_Error2.Text = @"<br><br><img src=../Images/Public/Icon1.gif align=absbottom> " + "Save Unsucceed！";
            }
        }
    }
}
