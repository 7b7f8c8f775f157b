/*
 * Runs the page where a logged-in person lists, adds, edits and deletes the project-experience
 * items of one resume, chosen by the Resid query value. On a first request Page_Load checks the
 * session, reads the site parameters, binds the item list, fills the date dropdowns and then lets
 * Handle_Request act on the Action query value: delete, update (prefill the edit panel from the
 * stored item) or, for any other value, show the add panel. On postback the submit and update
 * button handlers read Resid and Mid from the request again and Perid and perUsername from the
 * session. After each successful change they refresh the resume and account update times, rebuild
 * the HTML resume and redirect back to the page.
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
    public class Res_Resume_Item : System.Web.UI.Page
    {
        /// <summary>
        /// Item list bound in Initialize_Data; each row's order number and date range are filled in
        /// by lit_MyItem_ItemDataBound.
        /// </summary>
        protected DataList lit_MyItem;
        protected Label lbl_Operate;
        /// <summary>
        /// The four date dropdowns get their items from Initialize_DropMenu, which Page_Load calls
        /// before Handle_Request so that the update branch can preselect stored values.
        /// </summary>
        protected DropDownList ddl_eBeginYear;
        protected DropDownList ddl_eBeginMonth;
        protected DropDownList ddl_eEndYear;
        protected DropDownList ddl_eEndMonth;
        protected RequiredFieldValidator rfv_eBeginYear;
        protected RequiredFieldValidator rfv_eBeginMonth;
        protected CheckBox chk_State;
        protected Button btn_Submit;
        protected Label lbl_Error;
        /// <summary>
        /// Only one of pan_Add and pan_Update is made visible, chosen in Handle_Request by the
        /// Action value.
        /// </summary>
        protected Panel pan_Add;
        protected Button btn_Update;
        protected Label lbl_Error2;
        protected Panel pan_Update;
        protected TextBox txt_ItemName;
        protected RequiredFieldValidator rfv_ItemName;
        protected TextBox txt_Software;
        protected TextBox txt_Hardware;
        protected TextBox txt_ToolName;
        protected TextBox txt_ItemDesc;
        protected RequiredFieldValidator rfv_ItemDesc;
        protected TextBox txt_BurdenDesc;
        protected RequiredFieldValidator rfv_BurdenDesc;
        protected Label lbl_DateValid;
        /// <summary>
        /// Set from the WebName column in Initialize_Page.
        /// </summary>
        public string pub_WebName;

        public Res_Resume_Item()
        {
        }

        /// <summary>
        /// Helper component instances created once for each page instance and shared by all the
        /// methods below.
        /// </summary>
        Publics CustomCom = new Publics();
        Database DBCallCom = new Database();
        Systems SysteCom = new Systems();
        ResumeDB ResumeCom = new ResumeDB();
        /// <summary>
        /// Runs InitializeComponent before base.OnInit so that Page_Load is attached before the
        /// Load event fires.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        //控件初始化属性
        private void Page_Load(System.Object sender, System.EventArgs e)
        {
            // All setup runs only on the first GET; on postback only the button handlers act,
            // using the dropdown items and panel state the page restores from the earlier request.
            if (!this.Page.IsPostBack)
            {
                //0401.校验是否合法用户
                Validate();
                //0402.初始化系统模块参数
                Initialize_Page();
                //0404.初始化简历项目列表
                Initialize_Data();
                //0403.初始化下拉菜单
                Initialize_DropMenu();
                //0405.处理各种请求的方式
                Handle_Request();
            }
        }
        //===>0401.校验是否合法用户
        private void Validate()
        {
            // Resid defaults to "0" when the parameter is missing or empty; it is only used to
            // build the return URL for the login page.
            string s_Resid = "0";
            //Param[0].简历区别
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "") s_Resid = CustomCom.ReplaceString(Request.Params["Resid"].ToString());

            //Check Page变量
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + s_Resid.ToString());
        }
        //===>0402.初始化系统模块参数
        private void Initialize_Page()
        {
            //首先加载系统模块
            int i_Moduleid = 0;
            // Module id 0 selects the site-wide parameter row.
            Systems SysteParameter = new Systems();
            SqlDataReader dr = SysteParameter.System_Parameter_Title(i_Moduleid.ToString());
            
            //加载系统模块
            if (dr != null)
            {
                //Fun.1 网站状态
                if (dr["WebState"].ToString() == "False")
                {
                    // When the site is switched off, the page writes the close message in place of
                    // its content. The reader is closed before Response.End, because End stops the
                    // request and the later Close would not run.
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }

                //Fun.2 模块名称
                pub_WebName = dr["WebName"].ToString();               

                //Close DataReader Const
                dr.Close();
            }
        }
        //===>0403.初始化下拉菜单
        private void Initialize_DropMenu()
        {
            //Init Page.变量
            int i_CurCount = Convert.ToInt32(DateTime.Now.Year.ToString()) - 70;
            // The year range runs from the current year Y down to Y − 70, newest first, so there
            // are 71 entries.
            int i_MaxCount = Convert.ToInt32(DateTime.Now.Year.ToString());

            //Code
            for (int iCount = i_MaxCount; iCount >= i_CurCount; iCount--)
            {
                // Text and value are the same number, so the handlers can pass SelectedValue
                // straight to Convert.ToInt32.
                ddl_eBeginYear.Items.Add(new ListItem(iCount.ToString(), iCount.ToString()));
                ddl_eEndYear.Items.Add(new ListItem(iCount.ToString(), iCount.ToString()));
            }

            //Code
            for (int iCount = 1; iCount <= 12; iCount++)
            {
                // Months are added without leading zeros ("1" to "12"), so a stored month such as
                // "3" matches an item when Handle_Request preselects it.
                ddl_eBeginMonth.Items.Add(new ListItem(iCount.ToString(), iCount.ToString()));
                ddl_eEndMonth.Items.Add(new ListItem(iCount.ToString(), iCount.ToString()));
            }
        }
        //===>0404.初始化简历项目列表
        private void Initialize_Data()
        {
            string s_Perid = "";
            // Unlike Handle_Request, this Resid is passed to Person_Item_List without an integer
            // check.
            string s_Resid = "0";

            //Param[0].简历区别
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "") s_Resid = CustomCom.ReplaceString(Request.Params["Resid"].ToString());

            //Check Page变量
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + s_Resid.ToString());
            // Reading the session is reached only when both keys exist, because the redirect above
            // ends the request otherwise.
            s_Perid = Session["Perid"].ToString();

            //Call 简历项目列表
            DataView dv_MyItem = ResumeCom.Person_Item_List(s_Perid, s_Resid, "1");
            // DataBind builds the list items right away, so the view can be disposed once it
            // returns.
            lit_MyItem.DataSource = dv_MyItem; lit_MyItem.DataBind(); dv_MyItem.Dispose();
        }
        //===>0405.处理各种请求的方式
        private void Handle_Request()
        {
            string s_Perid = "";
            string s_Action = "";
            string s_SqlStr;
            string s_ResultID;
            // Mid identifies the item inside the resume and defaults to "0" when it is not given.
            string s_Mid = "0";
            string s_PageType = "0";
            string s_Resid = "0";

            //Param[0].简历区别
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "") s_Resid = CustomCom.ReplaceString(Request.Params["Resid"].ToString());
            int i_Resid;
            // A Resid that is not a whole number becomes "0", and the ownership query below must
            // then match it.
            if (!int.TryParse(s_Resid, out i_Resid)) s_Resid = "0";
            //Param[1].简历项目表中ID
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "") s_Mid = CustomCom.ReplaceString(Request.Params["Mid"].ToString());
            //Param[2].操作类型
            if (Request.Params["Action"] != null) s_Action = Request.Params["Action"].ToString();

            //Check Page变量
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + s_Resid.ToString());
            s_Perid = Session["Perid"].ToString();

            //Call.检测是否存在该 Resume 简历
            s_SqlStr = "Select Resid From [bst_Person_Resume] Where Perid=" + s_Perid.ToString() + " And Resid=" + s_Resid.ToString();
            // Every action requires the resume to belong to the session's person. If no row
            // matches, the page sends the user to the error page with code 1001 and a link back to
            // the resume index.
            if (DBCallCom.ReaderFlag(s_SqlStr) == false)
            {
                Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
                Response.End();
            }

            //Fun.1 删除简历项目 
            if (s_Action == "delete")
            {
                //Call.删除筒历项目
                s_ResultID = ResumeCom.Person_Item_Delete(s_Perid, s_Resid, s_Mid);

                // The follow-up updates run only when the delete returns "1"; any other result
                // still reaches the redirect below.
                if (s_ResultID == "1")
                {
                    //完整度状态统计
                    s_SqlStr = "Select Mid From [bst_Person_Item] Where Lang=1 And Perid=" + s_Perid.ToString() + " And Resid=" + s_Resid.ToString();
                    // If no item with Lang=1 is left for this resume, the resume's item state is
                    // reset to 0.
                    if (DBCallCom.ReaderFlag(s_SqlStr) == false)
                    {
                        //修改简历完整度状态为 0 - 未填写
                        s_SqlStr = "Update [bst_Person_Resume] Set StateItem=0 Where Perid=" + s_Perid.ToString() + " And Resid=" + s_Resid.ToString();
                        DBCallCom.UpdateData(s_SqlStr);
                    }

                    //1.修改简历的修改时间
                    s_SqlStr = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + s_Perid.ToString() + " And Resid=" + s_Resid.ToString();
                    // The resume's UpdateDate and the account's ResumeUpdateDate are both
                    // refreshed after a delete, the same as after an add or an update.
                    DBCallCom.UpdateData(s_SqlStr);

                    //2.更新简历创建日期[系统首页使用条件]
                    s_SqlStr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + s_Perid.ToString();
                    DBCallCom.UpdateData(s_SqlStr);

                    //创建统一Html简历
                    string s_ResultFlag = ResumeCom.Build_HtmlResume(s_Perid, s_Resid, s_PageType);
                }

                //Redirect
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + s_Resid.ToString());
            }
            //Fun.2 更新简历项目
            else if (s_Action == "update")
            {
                //Init Panel
                pan_Add.Visible = false; pan_Update.Visible = true;
                //Select
                lbl_Operate.Text = "修改项目经验";

                //Call.读取指定简历项目
                SqlDataReader dr_Person_Item = ResumeCom.Person_Item_Read(s_Perid, s_Resid, s_Mid);
                // When the item is not found, the update panel is still shown with empty fields,
                // and saving would post that Mid.
                if (dr_Person_Item.Read())
                {
                    string s_eBeginYear = dr_Person_Item["BeginYear"].ToString();
                    string s_eBeginMonth = dr_Person_Item["BeginMonth"].ToString();
                    string s_eEndYear = dr_Person_Item["EndYear"].ToString();
                    string s_eEndMonth = dr_Person_Item["EndMonth"].ToString();

                    //Select
                    if (s_eBeginYear != System.DBNull.Value.ToString()) ddl_eBeginYear.SelectedValue = s_eBeginYear;
                    if (s_eBeginMonth != System.DBNull.Value.ToString()) ddl_eBeginMonth.SelectedValue = s_eBeginMonth;
                    if (s_eEndYear != System.DBNull.Value.ToString()) ddl_eEndYear.SelectedValue = s_eEndYear;
                    if (s_eEndMonth != System.DBNull.Value.ToString()) ddl_eEndMonth.SelectedValue = s_eEndMonth;

                    //Init TextBox.
                    txt_ItemName.Text = dr_Person_Item["ItemName"].ToString();
                    txt_Software.Text = dr_Person_Item["Software"].ToString();
                    txt_Hardware.Text = dr_Person_Item["Hardware"].ToString();
                    txt_ToolName.Text = dr_Person_Item["ToolName"].ToString();
                    txt_ItemDesc.Text = dr_Person_Item["ItemDesc"].ToString();
                    txt_BurdenDesc.Text = dr_Person_Item["BurdenDesc"].ToString();

                    //Init CheckBox
                    chk_State.Checked = true;
                    // Only a stored "0" unchecks the box; "1", NULL or any other value leaves it
                    // checked.
                    if (dr_Person_Item["State"].ToString() == "0") chk_State.Checked = false;

                    //Close DataReader Object
                }
                // The reader is closed whether or not a row was read.
                dr_Person_Item.Close();
            }
            //Fun.3 增加简历项目
            else
            {
                //Init Panel
                pan_Add.Visible = true; pan_Update.Visible = false;
                //Select
                lbl_Operate.Text = "新增项目经验";
            }
        }
        //===>Fun.2 增加简历项目
        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            string s_Perid;
            string s_UserName;

            string s_SqlStr;
            string s_Resid = "0";
            string s_ResultID;

            //Init Page.变量
            string s_PageType = "0";

            //Param[0].简历区别
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "") s_Resid = CustomCom.ReplaceString(Request.Params["Resid"].ToString());
            int i_Resid;
            // Non-numeric Resid falls back to "0", the same as in Handle_Request.
            if (!int.TryParse(s_Resid, out i_Resid)) s_Resid = "0";

            //Check Page变量
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + s_Resid.ToString());
            s_Perid = Session["Perid"].ToString();
            s_UserName = Session["perUsername"].ToString();

            //处理数据
            string s_eBeginYear = CustomCom.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
            string s_eBeginMonth = CustomCom.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
            string s_eEndYear = CustomCom.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
            string s_eEndMonth = CustomCom.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());

            //净化数据
            string s_ItemName = CustomCom.ReplaceString(txt_ItemName.Text.ToString());
            string s_Software = CustomCom.ReplaceString(txt_Software.Text.ToString());
            string s_Hardware = CustomCom.ReplaceString(txt_Hardware.Text.ToString());
            string s_ToolName = CustomCom.ReplaceString(txt_ToolName.Text.ToString());
            // The two description fields go through ReplaceRichString, while the single-line
            // fields above go through ReplaceString.
            string s_ItemDesc = CustomCom.ReplaceRichString(txt_ItemDesc.Text.ToString());
            string s_BurdenDesc = CustomCom.ReplaceRichString(txt_BurdenDesc.Text.ToString());
            // Items added here always get item type "1".
            string s_ItemType = "1";
            string s_State = "1";
            if (chk_State.Checked == false)
            {
                s_State = "0";
            }

            //结束时间必须大于开始时间
            if (s_eEndYear!="0" && (CustomCom.BeginAndEndDate_Validator(Convert.ToInt32(s_eBeginYear), Convert.ToInt32(s_eBeginMonth), Convert.ToInt32(s_eEndYear), Convert.ToInt32(s_eEndMonth))) == false)
            {
                lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
            }
            else
            {

                //Call.增加简历项目
                s_ResultID = ResumeCom.Person_Item_Add(s_Perid, s_UserName, s_Resid, s_eBeginYear, s_eBeginMonth, s_eEndYear, s_eEndMonth, s_ItemName, s_Software,
                    s_Hardware, s_ToolName, s_ItemDesc, s_BurdenDesc, s_ItemType, s_State);

                //Return Value
                if (s_ResultID != "0")
                {
                    //1.更新简历修改状态和时间
                    s_SqlStr = "Update [bst_Person_Resume] Set StateItem=1,UpdateDate=Getdate() Where Perid=" + s_Perid.ToString() + " And Resid=" + s_Resid.ToString();
                    DBCallCom.UpdateData(s_SqlStr);

                    //2.更新简历创建日期[系统首页使用条件]
                    s_SqlStr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + s_Perid.ToString();
                    DBCallCom.UpdateData(s_SqlStr);

                    //创建统一Html简历
                    string s_ResultFlag = ResumeCom.Build_HtmlResume(s_Perid, s_Resid, s_PageType);

                    //Redirect
                    Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + s_Resid.ToString());
                }
                else lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }
        }
        //===>Fun3.1 更新简历项目
        protected void btn_Update_Click(object sender, EventArgs e)
        {
            string s_Perid;
            string s_UserName;

            string s_SqlStr;
            string s_Resid = "0";
            // Mid comes from the query string, which stays in the URL on postback because the
            // update form was opened through an Action=update link.
            string s_Mid = "0";
            string s_ResultID;

            //Init Page.变量
            string s_PageType = "0";

            //Param[0].简历区别
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "") s_Resid = CustomCom.ReplaceString(Request.Params["Resid"].ToString());
            int i_Resid;
            if (!int.TryParse(s_Resid, out i_Resid)) s_Resid = "0";
            //Param[1].简历项目区别
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "") s_Mid = CustomCom.ReplaceString(Request.Params["Mid"].ToString());

            //Check Page变量
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + s_Resid.ToString());
            s_Perid = Session["Perid"].ToString();
            s_UserName = Session["perUsername"].ToString();

            //处理数据
            string s_eBeginYear = CustomCom.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
            string s_eBeginMonth = CustomCom.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
            string s_eEndYear = CustomCom.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
            string s_eEndMonth = CustomCom.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());

            //净化数据
            string s_ItemName = CustomCom.ReplaceString(txt_ItemName.Text.ToString());
            string s_Software = CustomCom.ReplaceString(txt_Software.Text.ToString());
            string s_Hardware = CustomCom.ReplaceString(txt_Hardware.Text.ToString());
            string s_ToolName = CustomCom.ReplaceString(txt_ToolName.Text.ToString());
            string s_ItemDesc = CustomCom.ReplaceRichString(txt_ItemDesc.Text.ToString());
            string s_BurdenDesc = CustomCom.ReplaceRichString(txt_BurdenDesc.Text.ToString());
            string s_State = "1";
            if (chk_State.Checked == false)
            {
                s_State = "0";
            }

            //结束时间必须大于开始时间
            if (s_eEndYear != "0" && (CustomCom.BeginAndEndDate_Validator(Convert.ToInt32(s_eBeginYear), Convert.ToInt32(s_eBeginMonth), Convert.ToInt32(s_eEndYear), Convert.ToInt32(s_eEndMonth))) == false)
            {
                lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
            }
            else
            {
                //Call.更新简历项目
                s_ResultID = ResumeCom.Person_Item_Update(s_Perid, s_UserName, s_Resid, s_Mid, s_eBeginYear, s_eBeginMonth, s_eEndYear, s_eEndMonth, 
                    s_ItemName, s_Software, s_Hardware, s_ToolName, s_ItemDesc, s_BurdenDesc, s_State);

                //Return Value
                if (s_ResultID != "0")
                {
                    //1.修改简历的修改时间
                    s_SqlStr = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + s_Perid.ToString() + " And Resid=" + s_Resid.ToString();
                    DBCallCom.UpdateData(s_SqlStr);

                    //2.更新简历创建日期[系统首页使用条件]
                    s_SqlStr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + s_Perid.ToString();
                    DBCallCom.UpdateData(s_SqlStr);

                    //创建统一Html简历
                    string s_ResultFlag = ResumeCom.Build_HtmlResume(s_Perid, s_Resid, s_PageType);

                    //Redirect
                    Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + s_Resid.ToString());
                }
                else lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }
        }
        //===>fun1.2 加载项目经验
        protected void lit_MyItem_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Header, footer and separator rows have no data row, so only item and alternating
            // rows are filled.
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
                Label lbl_Date = (Label)e.Item.FindControl("lbl_Date");

                //Date Set
                string s_BeginYear = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[3].ToString();
                string s_BeginMonth = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[4].ToString();
                string s_EndYear = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[5].ToString();
                string s_EndMonth = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[6].ToString();

                //Bind DataTable Tag
                lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex + 1);

                //Select Date
                lbl_Date.Text = s_BeginYear + "年" + s_BeginMonth + "月 - ";
                // An end year of "0" is shown as 至今. For example, begin year B with month 3 and
                // end year 0 gives "B年3月 - 至今", and end year E with month 6 gives "B年3月 - E年6月".
                if (s_EndYear == "0") lbl_Date.Text += "至今";
                else lbl_Date.Text += s_EndYear + "年" + s_EndMonth + "月";
            }
        }
    }
}
