/*
 * Maintains the education entries of one resume, chosen by the Resid query value and owned by the
 * signed-in person. On the first request, Page_Load checks the session and site state, binds the
 * existing entries and fills the dropdowns. m_Initialize then uses Action to delete an entry, load
 * one into the edit form, or show the empty add form. The add and update buttons check that the
 * end date is not before the start and write through ResumeDB. They then refresh the resume's
 * flags, timestamps and generated HTML before redirecting back with the same Resid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.Resume
{
    /// <summary>
    /// 在线简历 - 教育背景
    /// </summary>
    public class Res_Resume_Educate : Page
    {
        Publics ss_Person = new Publics();
        Database ss_Data = new Database();
        /// <summary>
        /// Used by lit_MyEducate_ItemDataBound to turn a stored degree id into its name.
        /// </summary>
        Systems ss_Sys = new Systems();
        /// <summary>
        /// Loads the entry list in Get_RsTxt; the other methods create their own ResumeDB.
        /// </summary>
        ResumeDB ss_Rdb = new ResumeDB();
        public string pub_WebName;	//模板上的用标题


        // 控件定义 ---------------------------------------------------------------
        protected Button btn_Submit;
        protected Label lbl_Error;
        protected DropDownList ddl_eBeginYear;
        protected DropDownList ddl_eBeginMonth;
        protected DropDownList ddl_eEndYear;
        protected DropDownList ddl_eEndMonth;
        protected DropDownList ddl_SpecialtyType;
        protected DropDownList ddl_Degree;
        protected RequiredFieldValidator rfv_eBeginYear;
        protected RequiredFieldValidator rfv_eBeginMonth;
        protected TextBox txt_SchoolName;
        protected RequiredFieldValidator rfv_SchoolName;
        protected TextBox txt_SchoolPlace;
        protected RequiredFieldValidator rfv_SpecialtyType;
        protected TextBox txt_Specialty;
        protected RequiredFieldValidator rfv_Specialty;
        protected RequiredFieldValidator rfv_Degree;
        protected TextBox txt_CertNo;
        protected TextBox txt_SpecialtyDesc;
        protected CheckBox chk_State;
        /// <summary>
        /// m_Initialize shows either pan_Add or pan_Update, depending on whether Action is
        /// "update".
        /// </summary>
        protected Panel pan_Add;
        protected Button btn_Update;
        protected Label lbl_Error2;
        protected Panel pan_Update;
        /// <summary>
        /// Lists the resume's existing entries; each row is formatted in
        /// lit_MyEducate_ItemDataBound.
        /// </summary>
        protected DataList lit_MyEducate;
        protected Label lbl_Operate;
        /// <summary>
        /// Receives the end-before-start message from both save handlers.
        /// </summary>
        protected Label lbl_DateValid;

        // 页面加载 ---------------------------------------------------------------
        private void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                UserLogin_Check();
                CloseWeb();

                Get_RsTxt();
                DdlValue();
                DdlSpecialty();
                DdlDegree();
                // m_Initialize runs last because update mode selects stored values in the
                // dropdowns, and that needs the items the three Ddl methods have already added.
                m_Initialize();
            }
        }
        // 检查用户是否已经登录 ---------------------------------------------------
        private void UserLogin_Check()
        {
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            {
                pub_Resid = ss_Person.ReplaceString(Request.Params["Resid"].ToString());
            }
            if ((Session["Perid"] == null || Session["perUsername"] == null))
            {
                // Resid travels inside Prevurl so that after login the person returns to the same
                // resume.
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
        }
        // 关闭站点判断 -----------------------------------------------------------
        private void CloseWeb()
        {
            int pub_Site = 0;
            Systems ss_Sys = new Systems();
            SqlDataReader p_Read = ss_Sys.System_Parameter_Title(pub_Site.ToString());
            if (p_Read != null)
            {
                if (p_Read["WebState"].ToString() == "False")
                {
                    Response.Write(p_Read["CloseInfo"].ToString());
                    p_Read.Close();
                    Response.End();
                }
                pub_WebName = p_Read["WebName"].ToString();
                p_Read.Close();
            }
        }

        // 事件绑定 ---------------------------------------------------------------
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        // 编号只允许数字 ---------------------------------------------------------
        private string CheckId(string p_Id)
        {
            long p_Value;
            if (long.TryParse(p_Id, out p_Value))
            {
                return p_Value.ToString();
            }
            return "0";
        }

        // 页面初始化 -------------------------------------------------------------
        private void m_Initialize()
        {
            string pub_Site = "0";
            string sqlstr;
            string pub_Action = "";
            string pub_Perid;
            string pub_UserName;
            string pub_Result;
            string pub_Resid = "0";
            string pub_Mid = "0";
            ResumeDB dbtool = new ResumeDB();

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            {
                // Resid is reduced to digits by CheckId, while Mid and Action only pass through
                // ReplaceString.
                pub_Resid = CheckId(ss_Person.ReplaceString(Request.Params["Resid"].ToString()));
            }
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
            {
                pub_Mid = ss_Person.ReplaceString(Request.Params["Mid"].ToString());
            }
            if (Request.Params["Action"] != null)
            {
                pub_Action = Request.Params["Action"].ToString();			//基本状态
            }

            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            pub_Perid = Session["Perid"].ToString();
            pub_UserName = Session["perUsername"].ToString();

            // Confirms the Resid belongs to this Perid before any delete or edit; otherwise the
            // person is sent to the error page with code 1001.
            sqlstr = "Select Resid From [bst_Person_Resume] Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
            if (ss_Data.ReaderFlag(sqlstr) == false)		//检查Resid是否正确
            {
                Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
                Response.End();
            }


            if (pub_Action == "delete")			//删除教育背景
            {
                // The follow-up updates run only when the delete reports "1". The redirect below
                // happens either way, so the page reloads without the Action parameter.
                pub_Result = dbtool.Person_Educate_Delete(pub_Perid, pub_Resid, pub_Mid);
                if (pub_Result == "1")
                {
                    //---生成此简历的静态Html代码---
                    sqlstr = "Select Mid From [bst_Person_Educate] Where Lang=1 And Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
                    // When no Lang=1 entry is left, the resume loses its education flag and
                    // ResumeLevel is summed again from the five State columns; for example, flags
                    // 1, 0, 1, 1, 0 give a level of 3.
                    if (ss_Data.ReaderFlag(sqlstr) == false)
                    {
                        sqlstr = "Update [bst_Person_Resume] Set StateEducate=0 Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
                        ss_Data.UpdateData(sqlstr);

                        sqlstr = "Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
                        ss_Data.UpdateData(sqlstr);
                    }

                    sqlstr = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
                    ss_Data.UpdateData(sqlstr);
                    sqlstr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + pub_Perid.ToString();
                    ss_Data.UpdateData(sqlstr);
                    // Rebuilds the resume's static HTML so it matches the remaining entries.
                    string ResumeHtml = dbtool.Build_HtmlResume(pub_Perid, pub_Resid, pub_Site);
                    //---生成此简历的静态Html代码---
                }
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            else if (pub_Action == "update")	//修改教育背景
            {
                pan_Add.Visible = false;
                pan_Update.Visible = true;
                lbl_Operate.Text = "修改教育背景";

                SqlDataReader reader = dbtool.Person_Educate_Read(pub_Perid, pub_Resid, pub_Mid);
                // If Mid matches no entry of this resume, Read returns false and the edit form
                // keeps its default selections.
                if (reader.Read())
                {
                    string pub_BeginYear = reader["BeginYear"].ToString();
                    string pub_BeginMonth = reader["BeginMonth"].ToString();
                    string pub_EndYear = reader["EndYear"].ToString();
                    string pub_EndMonth = reader["EndMonth"].ToString();
                    string pub_SpecialtyType = reader["SpecialtyType"].ToString();
                    string pub_Degree = reader["Degree"].ToString();

                    // A null column converts to the same text as DBNull.Value, so these checks
                    // leave the dropdown on its current item instead of selecting an empty value.
                    if (pub_BeginYear != System.DBNull.Value.ToString())
                    {
                        ddl_eBeginYear.SelectedValue = pub_BeginYear;
                    }
                    if (pub_BeginMonth != System.DBNull.Value.ToString())
                    {
                        ddl_eBeginMonth.SelectedValue = pub_BeginMonth;
                    }
                    if (pub_EndYear != System.DBNull.Value.ToString())
                    {
                        ddl_eEndYear.SelectedValue = pub_EndYear;
                    }
                    if (pub_EndMonth != System.DBNull.Value.ToString())
                    {
                        ddl_eEndMonth.SelectedValue = pub_EndMonth;
                    }

                    txt_SchoolName.Text = reader["SchoolName"].ToString();
                    txt_SchoolPlace.Text = reader["SchoolPlace"].ToString();
                    if (pub_SpecialtyType != System.DBNull.Value.ToString())
                    {
                        ddl_SpecialtyType.SelectedValue = pub_SpecialtyType;
                    }
                    if (pub_Degree != System.DBNull.Value.ToString())
                    {
                        ddl_Degree.SelectedValue = pub_Degree;
                    }

                    txt_Specialty.Text = reader["Specialty"].ToString();
                    txt_SpecialtyDesc.Text = reader["SpecialtyDesc"].ToString();
                    txt_CertNo.Text = reader["CertNo"].ToString();

                    // The entry counts as shown unless State is exactly "0".
                    chk_State.Checked = true;
                    if (reader["State"].ToString() == "0") { chk_State.Checked = false; }
                }
                reader.Close();
            }
            else
            {
                pan_Add.Visible = true;
                pan_Update.Visible = false;
                lbl_Operate.Text = "新增教育背景";
            }
        }

        // 下拉框绑定值 -----------------------------------------------------------
        private void DdlValue()
        {
            // Begin years run from the current year down to 70 years earlier, giving 71 items. End
            // years also include the next 5 years, giving 76 items. Both lists are newest first.
            int pub_YearStart = Convert.ToInt32(DateTime.Now.Year.ToString()) - 70;
            int pub_YearThis = Convert.ToInt32(DateTime.Now.Year.ToString());
            int pub_YearEnd = Convert.ToInt32(DateTime.Now.Year.ToString()) + 5;
            for (int i = pub_YearThis; i >= pub_YearStart; i--)
            {
                ddl_eBeginYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            for (int i = pub_YearEnd; i >= pub_YearStart; i--)
            {
                ddl_eEndYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            // Both month lists get the values 1 to 12, with text and value equal.
            for (int i = 1; i <= 12; i++)
            {
                ddl_eBeginMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
                ddl_eEndMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
        }
        // 专业类型 ---------------------------------------------------------------
        private void DdlSpecialty()
        {
            string sqlstr;
            // The text is cnName and the value is the MID that is saved as SpecialtyType; Orderid
            // sets the display order.
            sqlstr = "Select MID,cnName From [bst_System_Specialty] Order by Orderid Asc";
            SqlDataReader reader = ss_Data.ReaderRows(sqlstr);
            while (reader.Read())
            {
                ddl_SpecialtyType.Items.Add(new ListItem(reader["cnName"].ToString(), reader["MID"].ToString()));
            }
            reader.Close();
        }
        // 学位 -------------------------------------------------------------------
        private void DdlDegree()
        {
            string sqlstr;
            // Same pattern as DdlSpecialty: the MID value is what gets stored as Degree.
            sqlstr = "Select MID,cnName From [bst_System_Degree] Order by Orderid Asc";
            SqlDataReader reader = ss_Data.ReaderRows(sqlstr);
            while (reader.Read())
            {
                ddl_Degree.Items.Add(new ListItem(reader["cnName"].ToString(), reader["MID"].ToString()));
            }
            reader.Close();
        }

        // 读入数据库中的记录 -----------------------------------------------------
        private void Get_RsTxt()
        {
            string pub_Perid;
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            {
                pub_Resid = ss_Person.ReplaceString(Request.Params["Resid"].ToString());
            }
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            pub_Perid = Session["Perid"].ToString();

            // Binds the entries returned for this Perid and Resid, with "1" as the third argument.
            DataView dataview = ss_Rdb.Person_Educate_List(pub_Perid, pub_Resid, "1");
            lit_MyEducate.DataSource = dataview;
            lit_MyEducate.DataBind();
            dataview.Dispose();
        }
        protected void lit_MyEducate_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Header, footer and separator rows are skipped; only data rows carry a DataRowView.
            if ((e.Item.ItemType == ListItemType.Item) | (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
                Label lbl_Date = (Label)e.Item.FindControl("lbl_Date");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                // Columns are read by position (3 to 6 for the dates, 8 for the degree), so this
                // depends on the column order of Person_Educate_List's result.
                string p_eBeginYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string p_eBeginMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string p_eEndYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string p_eEndMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string p_Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

                // Numbering is 1-based. An end year of "0" marks an ongoing period: a begin of Y
                // and M with end year 0 renders "Y年M月 - 至今", and otherwise both ends are shown.
                lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex + 1);
                lbl_Date.Text = p_eBeginYear + "年" + p_eBeginMonth + "月 - ";
                if (p_eEndYear == "0") { lbl_Date.Text += "至今"; }
                else { lbl_Date.Text += p_eEndYear + "年" + p_eEndMonth + "月"; }
                // The stored degree id is turned into its display name through System_Degree_Read.
                lbl_Degree.Text = ss_Sys.System_Degree_Read(p_Degree, "1");
            }
        }

        // 保存教育背景 -----------------------------------------------------------
        protected void btn_Submit_Click(object sender, EventArgs e)		//增加按钮事件
        {
            string pub_Site = "0";
            string sqlstr;
            string pub_Perid;
            string pub_UserName;
            string pub_Result;

            string pub_Resid = "0";
            ResumeDB dbtool = new ResumeDB();

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            {
                pub_Resid = CheckId(ss_Person.ReplaceString(Request.Params["Resid"].ToString()));
            }
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            pub_Perid = Session["Perid"].ToString();
            pub_UserName = Session["perUsername"].ToString();

            // Each field passes through ReplaceString before use, except the description, which
            // uses ReplaceRichString.
            string pub_eBeginYear = ss_Person.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());	//开始年份
            string pub_eBeginMonth = ss_Person.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());	//开始月份
            string pub_eEndYear = ss_Person.ReplaceString(ddl_eEndYear.SelectedValue.ToString());			//结束年份
            string pub_eEndMonth = ss_Person.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());		//结束月份

            string pub_SchoolName = ss_Person.ReplaceString(txt_SchoolName.Text.ToString());	//学校名称=0
            string pub_SchoolPlace = ss_Person.ReplaceString(txt_SchoolPlace.Text.ToString());	//学校地区=1
            string pub_Degree = ss_Person.ReplaceString(ddl_Degree.SelectedValue.ToString());			//学位=2
            string pub_CertNo = ss_Person.ReplaceString(txt_CertNo.Text.ToString());			//证书编号=3
            string pub_SpecialtyType = ss_Person.ReplaceString(ddl_SpecialtyType.SelectedValue.ToString());	//专业类型=4
            string pub_Specialty = ss_Person.ReplaceString(txt_Specialty.Text.ToString());			//专业名称=5
            string pub_SpecialtyDesc = ss_Person.ReplaceRichString(txt_SpecialtyDesc.Text.ToString());	//专业概述=6
            string pub_Lang = "1";					//语言
            string pub_State = "1";
            if (chk_State.Checked == false)			//是否显示
            {
                pub_State = "0";
            }

            // The order check is skipped when the end year is "0". Otherwise
            // BeginAndEndDate_Validator decides, and a failure fills lbl_DateValid and returns
            // before anything is written.
            if (pub_eEndYear != "0" && ss_Person.BeginAndEndDate_Validator(Convert.ToInt32(pub_eBeginYear), Convert.ToInt32(pub_eBeginMonth), Convert.ToInt32(pub_eEndYear), Convert.ToInt32(pub_eEndMonth)) == false)
            {
                lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
                return;
            }

            // Person_Educate_Add returns "0" on failure; any other value counts as saved.
            pub_Result = dbtool.Person_Educate_Add(pub_Perid, pub_UserName, pub_Resid, pub_eBeginYear, pub_eBeginMonth, pub_eEndYear, pub_eEndMonth, pub_SchoolName, pub_SchoolPlace, pub_Degree, pub_CertNo, pub_SpecialtyType, pub_Specialty, pub_SpecialtyDesc, pub_Lang, pub_State);
            if (pub_Result != "0")
            {
                // StateEducate is set to 1 first because the ResumeLevel update below sums the
                // five State columns and must see the new value.
                sqlstr = "Update [bst_Person_Resume] Set StateEducate=1,UpdateDate=Getdate() Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
                ss_Data.UpdateData(sqlstr);

                sqlstr = "Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
                ss_Data.UpdateData(sqlstr);

                sqlstr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + pub_Perid.ToString();
                ss_Data.UpdateData(sqlstr);

                // After the static HTML is rebuilt, the redirect reloads the page with a fresh
                // GET, which clears the form and lists the new entry.
                string ResumeHtml = dbtool.Build_HtmlResume(pub_Perid, pub_Resid, pub_Site);
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            else
            {
                // On failure there is no redirect, so the form keeps the entered values for
                // correction.
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }
        }
        // 修改教育背景 -----------------------------------------------------------
        protected void btn_Update_Click(object sender, EventArgs e)	//修改按钮事件
        {
            string pub_Site = "0";
            string sqlstr;
            string pub_Perid;
            string pub_UserName;
            string pub_Result;

            string pub_Resid = "0";
            string pub_Mid = "0";
            ResumeDB dbtool = new ResumeDB();

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            {
                pub_Resid = CheckId(ss_Person.ReplaceString(Request.Params["Resid"].ToString()));
            }
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
            {
                // Mid names the entry being edited and comes from the query string that opened
                // update mode.
                pub_Mid = ss_Person.ReplaceString(Request.Params["Mid"].ToString());
            }
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            pub_Perid = Session["Perid"].ToString();
            pub_UserName = Session["perUsername"].ToString();

            string pub_eBeginYear = ss_Person.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());	//开始年份
            string pub_eBeginMonth = ss_Person.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());	//开始月份
            string pub_eEndYear = ss_Person.ReplaceString(ddl_eEndYear.SelectedValue.ToString());			//结束年份
            string pub_eEndMonth = ss_Person.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());		//结束月份

            string pub_SchoolName = ss_Person.ReplaceString(txt_SchoolName.Text.ToString());	//学校名称=0
            string pub_SchoolPlace = ss_Person.ReplaceString(txt_SchoolPlace.Text.ToString());	//学校地区=1
            string pub_Degree = ss_Person.ReplaceString(ddl_Degree.SelectedValue.ToString());				//学位=2
            string pub_CertNo = ss_Person.ReplaceString(txt_CertNo.Text.ToString());			//证书编号=3
            string pub_SpecialtyType = ss_Person.ReplaceString(ddl_SpecialtyType.SelectedValue.ToString());	//专业类型=4
            string pub_Specialty = ss_Person.ReplaceString(txt_Specialty.Text.ToString());			//专业名称=5
            string pub_SpecialtyDesc = ss_Person.ReplaceRichString(txt_SpecialtyDesc.Text.ToString());	//专业概述=6
            string pub_State = "1";
            if (chk_State.Checked == false)			//是否显示
            {
                pub_State = "0";
            }

            // Same rule as in btn_Submit_Click: an end year of "0" bypasses the order check.
            if (pub_eEndYear != "0" && ss_Person.BeginAndEndDate_Validator(Convert.ToInt32(pub_eBeginYear), Convert.ToInt32(pub_eBeginMonth), Convert.ToInt32(pub_eEndYear), Convert.ToInt32(pub_eEndMonth)) == false)
            {
                lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
                return;
            }

            // Unlike the add path, no language is passed and StateEducate is left alone, because
            // an edit does not change whether the resume has entries.
            pub_Result = dbtool.Person_Educate_Update(pub_Perid, pub_UserName, pub_Resid, pub_Mid, pub_eBeginYear, pub_eBeginMonth, pub_eEndYear, pub_eEndMonth, pub_SchoolName, pub_SchoolPlace, pub_Degree, pub_CertNo, pub_SpecialtyType, pub_Specialty, pub_SpecialtyDesc, pub_State);
            if (pub_Result != "0")
            {
                // Only the timestamps and the static HTML are refreshed here, since ResumeLevel
                // cannot change on an edit.
                sqlstr = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
                ss_Data.UpdateData(sqlstr);

                sqlstr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + pub_Perid.ToString();
                ss_Data.UpdateData(sqlstr);

                string ResumeHtml = dbtool.Build_HtmlResume(pub_Perid, pub_Resid, pub_Site);
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            else
            {
                lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }
        }
    }
}
