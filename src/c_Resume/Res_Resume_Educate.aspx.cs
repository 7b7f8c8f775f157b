/*
 * Lists, adds, edits and deletes the education entries of one resume, chosen by Resid in the query
 * string. The first load checks the session and whether the site is open, then binds the person's
 * entries and fills the year, month, specialty and degree drop-downs. Only after that does
 * User_Validate check that the resume belongs to the session person and act on Action. "delete"
 * removes the Mid entry, "update" loads it into the edit panel, and anything else shows the add
 * panel. On success, the add and update buttons refresh the resume's dates, recompute its
 * completeness score where needed, rebuild its static HTML copy, and redirect with only Resid.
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
using DranoVio.Components;

namespace DranoVio.c_Resume
{
	/// <summary>
	///Res_Resume_Educate 的摘要说明
	/// </summary>
	public class Res_Resume_Educate : System.Web.UI.Page
	{
        public string pub_WebName;
        public string pub_Subid;

        /// <summary>
        /// The add panel uses btn_Submit and lbl_Error; the edit panel uses btn_Update and
        /// lbl_Error2. Both panels share the same input controls.
        /// </summary>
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
        protected Panel pan_Add;
        protected Button btn_Update;
        protected Label lbl_Error2;
        protected Panel pan_Update;
        protected DataList lit_MyEducate;
        protected Label lbl_Operate;
        /// <summary>
        /// Receives the message shown when the end date comes before the start date.
        /// </summary>
        protected Label lbl_DateValid;

        Publics mypub = new Publics();
        Database dll = new Database();
        Systems mysys = new Systems();
        ResumeDB myResume = new ResumeDB();

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null)
            { Response.Redirect("../Index.aspx"); }
            else { pub_Subid = Session["Subid"].ToString(); }

            // User_Validate has to run after the Create_ methods, because CreateData sets
            // SelectedValue on the drop-downs, and a list control throws when that value is not
            // among its items.
            if (!Page.IsPostBack)
            {
                flash_Message();
                Read_Parameter_Title();
                My_Educate();
                Create_BeginYear();
                Create_BeginMonth();
                Create_SpecialtyType();
                Create_Degree();
                User_Validate();
            }
        }
        //通用信息截获件
        #region 通用信息截获件
        //闪信提示信息
        private void flash_Message()
        {
            // This Resid is used only to build the return address for the login page. It passes
            // through ReplaceString alone, not SafeId.
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_Resid = mypub.ReplaceString(Request.Params["Resid"].ToString());
            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString()); }
        }
        //读取前台参数
        private void Read_Parameter_Title()
        {
            Systems mysystem = new Systems();
            SqlDataReader reader_parameter;
            reader_parameter = mysystem.System_Parameter_Title(pub_Subid);
            if (reader_parameter != null)
            {
                if (reader_parameter["WebState"].ToString() == "False")
                {
                    Response.Write(reader_parameter["CloseInfo"].ToString());
                    reader_parameter.Close();
                    Response.End();
                }
                pub_WebName = reader_parameter["WebName"].ToString();
                reader_parameter.Close();
            }
        }
        #endregion

        //仅保留数字编号
        private static string SafeId(string value)
        {
            long id;
            if (value != null && long.TryParse(value, out id) && id >= 0)
                return id.ToString();
            return "0";
        }

        /// <summary>
        /// OnInit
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

        private void User_Validate()
        {
            string strSubid = pub_Subid;
            string strSql;
            string strAction = "";
            string pub_Resid = "0";
            string pub_Mid = "0";
            Components.ResumeDB mydb = new Components.ResumeDB();
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_Resid = SafeId(mypub.ReplaceString(Request.Params["Resid"].ToString()));
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                pub_Mid = SafeId(mypub.ReplaceString(Request.Params["Mid"].ToString()));
            if (Request.Params["Action"] != null)
                strAction = Request.Params["Action"].ToString();


            //检查闪信提示信息
            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString()); }

            string strPerid = Session["Perid"].ToString();
            string strUsername = Session["perUsername"].ToString();

            //验证此简历与个人账号的有效性
            strSql = "Select Resid From [bst_Person_Resume] Where Perid=" + strPerid.ToString() + " And Resid=" + pub_Resid.ToString() + "";
            // The resume must belong to the session person; otherwise the request goes to the
            // shared error page and stops there.
            if (!dll.ReaderFlag(strSql))
            {
                Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
                Response.End();
            }

            if (strAction == "delete")
            {
                string strMessage;
                strMessage = mydb.Person_Educate_Delete(strPerid, pub_Resid, pub_Mid);
                // Person_Educate_Delete reports success with "1"; any other value skips the
                // bookkeeping and only reloads the page.
                if (strMessage == "1")
                {
                    //更新简历完整状态
                    strSql = "Select Mid From [bst_Person_Educate] Where Lang=1 And Perid=" + strPerid.ToString() + " And Resid=" + pub_Resid.ToString() + "";
                    // StateEducate drops to 0 only when the resume has no Lang 1 education entry
                    // left. The score update that follows has to run after it, because it reads
                    // that flag.
                    if (!dll.ReaderFlag(strSql))
                    {
                        strSql = "Update [bst_Person_Resume] Set StateEducate=0 Where Perid=" + strPerid.ToString() + " And Resid=" + pub_Resid.ToString() + "";
                        dll.UpdateData(strSql);
                        // ResumeLevel is the sum of the five section flags. For example, flags 1,
                        // 0, 1, 1, 0 give 3.
                        strSql = "Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid=" + strPerid.ToString() + " And Resid=" + pub_Resid.ToString() + "";
                        dll.UpdateData(strSql);
                    }
                    //更新简历更新日期
                    strSql = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + strPerid.ToString() + " And Resid=" + pub_Resid.ToString() + "";
                    dll.UpdateData(strSql);
                    //更新账户简历重新生成日期
                    strSql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + strPerid.ToString() + "";
                    dll.UpdateData(strSql);
                    //重新生成静态HTML简历
                    string strHTMLResume = mydb.Build_HtmlResume(strPerid, pub_Resid, strSubid);
                }
                // The redirect drops Action and Mid, so reloading the page afterwards does not
                // repeat the delete.
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString() + "");
            }
            else if (strAction == "update")
            {
                pan_Add.Visible = false;
                pan_Update.Visible = true;
                lbl_Operate.Text = "修改教育背景";
                CreateData(mydb, strPerid, pub_Resid, pub_Mid);
            }
            else
            {
                pan_Add.Visible = true;
                pan_Update.Visible = false;
                lbl_Operate.Text = "新增教育背景";
            }
        }

        /// <summary>
        /// 创建起始年份
        /// </summary>
        private void Create_BeginYear()
        {
            // For a current year Y, start years run from Y down to Y-70 (71 items). End years run
            // from Y+5 down to Y-70 (76 items), leaving room for study still in progress.
            int YearFrom = Convert.ToInt32(System.DateTime.Now.Year.ToString()) - 70;
            int YearTo = Convert.ToInt32(System.DateTime.Now.Year.ToString());
            int YearTo_add = Convert.ToInt32(System.DateTime.Now.Year.ToString()) + 5;

            int i;
            for (i = YearTo; i >= YearFrom; i--)
            {
                ddl_eBeginYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            for (i = YearTo_add; i >= YearFrom; i--)
            {
                ddl_eEndYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
        }
        /// <summary>
        /// 创建起始月份
        /// </summary>
        private void Create_BeginMonth()
        {
            // Month values are unpadded, from "1" to "12", so stored months such as "3" can be
            // selected directly in CreateData.
            for (int i = 1; i <= 12; i++)
            {
                ddl_eBeginMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
                ddl_eEndMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
        }
        /// <summary>
        /// 创建专业
        /// </summary>
        private void Create_SpecialtyType()
        {
            string strSql;
            strSql = "Select MID,cnName From [bst_System_Specialty] Order by Orderid Asc";
            SqlDataReader reader = dll.ReaderRows(strSql);
            while (reader.Read())
            {
                // Items show cnName and carry MID as their value. The saved SpecialtyType is that
                // MID, and CreateData selects by it.
                ddl_SpecialtyType.Items.Add(new ListItem(reader["cnName"].ToString(), reader["MID"].ToString()));
            }
            reader.Close();
        }
        /// <summary>
        /// 创建学历
        /// </summary>
        private void Create_Degree()
        {
            string strSql;
            strSql = "Select MID,cnName From [bst_System_Degree] Order by Orderid Asc";
            SqlDataReader reader = dll.ReaderRows(strSql);
            while (reader.Read())
            {
                // The Degree value stored with an entry is this MID. The list's ItemDataBound
                // turns it back into a name through System_Degree_Read.
                ddl_Degree.Items.Add(new ListItem(reader["cnName"].ToString(), reader["MID"].ToString()));
            }
            reader.Close();
        }
        /// <summary>
        /// 我已填写的教育背景列表
        /// </summary>
        private void My_Educate()
        {
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_Resid = SafeId(mypub.ReplaceString(Request.Params["Resid"].ToString()));

            //检查闪信提示信息
            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString()); }

            string strPerid = Session["Perid"].ToString();
            // Only Lang "1" entries of this resume are listed. The view is disposed after
            // DataBind, because binding has already copied its rows into the list items.
            DataView myview = myResume.Person_Educate_List(strPerid, pub_Resid, "1");
            lit_MyEducate.DataSource = myview;
            lit_MyEducate.DataBind();
            myview.Dispose();
        }

        protected void lit_MyEducate_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Header, footer and separator rows have no data item, so only item rows are filled.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
                Label lbl_Date = (Label)e.Item.FindControl("lbl_Date");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                // Columns are taken by position, so ItemDataBound depends on the column order that
                // Person_Educate_List returns: 3 to 6 are the start and end year and month, and 8
                // is the degree id.
                string strBeginYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string strBeginMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string strEndYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string strEndMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string strDegree = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                // Numbering starts at 1 and follows display order: the third row shows 3.
                lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex + 1);
                lbl_Date.Text = strBeginYear + "年" + strBeginMonth + "月 - ";
                // An end year of "0" means the entry is ongoing, so the range ends with the text
                // for "now" instead of an end year and month.
                if (strEndYear == "0") lbl_Date.Text += "至今";
                else lbl_Date.Text += strEndYear + "年" + strEndMonth + "月";
                lbl_Degree.Text = mysys.System_Degree_Read(strDegree, "1");
            }
        }

        private void CreateData(Components.ResumeDB mydb, string tmpPerid, string tmpResid, string tmpMid)
        {
            SqlDataReader reader = mydb.Person_Educate_Read(tmpPerid, tmpResid, tmpMid);
            if (reader.Read())
            {
                string BeginYear = reader["BeginYear"].ToString();
                string BeginMonth = reader["BeginMonth"].ToString();
                string EndYear = reader["EndYear"].ToString();
                string EndMonth = reader["EndMonth"].ToString();
                string SpecialtyType = reader["SpecialtyType"].ToString();
                string Degree = reader["Degree"].ToString();
                // DBNull.Value.ToString() is the empty string, so empty or null columns leave the
                // drop-down at its default instead of throwing on an unknown value.
                if (BeginYear != System.DBNull.Value.ToString())
                    ddl_eBeginYear.SelectedValue = BeginYear;
                if (BeginMonth != System.DBNull.Value.ToString())
                    ddl_eBeginMonth.SelectedValue = BeginMonth;
                if (EndYear != System.DBNull.Value.ToString())
                    ddl_eEndYear.SelectedValue = EndYear;
                if (EndMonth != System.DBNull.Value.ToString())
                    ddl_eEndMonth.SelectedValue = EndMonth;
                txt_SchoolName.Text = reader["SchoolName"].ToString();
                txt_SchoolPlace.Text = reader["SchoolPlace"].ToString();
                if (SpecialtyType != System.DBNull.Value.ToString())
                    ddl_SpecialtyType.SelectedValue = SpecialtyType;
                if (Degree != System.DBNull.Value.ToString())
                    ddl_Degree.SelectedValue = Degree;
                txt_Specialty.Text = reader["Specialty"].ToString();
                txt_SpecialtyDesc.Text = reader["SpecialtyDesc"].ToString();
                txt_CertNo.Text = reader["CertNo"].ToString();
                // The box starts checked; only a stored State of "0" clears it.
                chk_State.Checked = true;
                if (reader["State"].ToString() == "0") chk_State.Checked = false;
            }
            // If no row matches, the edit form stays blank and the reader is still closed.
            reader.Close();
        }

        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            string strSubid = pub_Subid;
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_Resid = SafeId(mypub.ReplaceString(Request.Params["Resid"].ToString()));

            //检查闪信提示信息
            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString()); }

            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();
            string Lang = "1";
            string Message;
            string strSql;
            // All text fields pass through ReplaceString; only SpecialtyDesc uses
            // ReplaceRichString.
            string eBeginYear = mypub.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
            string eBeginMonth = mypub.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
            string eEndYear = mypub.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
            string eEndMonth = mypub.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
            string SchoolName = mypub.ReplaceString(txt_SchoolName.Text.ToString());
            string SchoolPlace = mypub.ReplaceString(txt_SchoolPlace.Text.ToString());
            string Degree = mypub.ReplaceString(ddl_Degree.SelectedValue.ToString());
            string CertNo = mypub.ReplaceString(txt_CertNo.Text.ToString());
            string SpecialtyType = mypub.ReplaceString(ddl_SpecialtyType.SelectedValue.ToString());
            string Specialty = mypub.ReplaceString(txt_Specialty.Text.ToString());
            // The description goes through ReplaceRichString instead of ReplaceString.
            string SpecialtyDesc = mypub.ReplaceRichString(txt_SpecialtyDesc.Text.ToString());
            string State = "1";
            if (chk_State.Checked == false)
            {
                State = "0";
            }

            // The order of the dates is checked only when the end year is not "0", because an
            // ongoing entry has no end date to compare.
            if (eEndYear != "0")
            {
                //验证起始时间
                if (!mypub.BeginAndEndDate_Validator(Convert.ToInt32(eBeginYear), Convert.ToInt32(eBeginMonth), Convert.ToInt32(eEndYear), Convert.ToInt32(eEndMonth)))
                {
                    lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
                    // Returning here saves nothing and keeps the form as entered, with the date
                    // message shown.
                    return;
                }
            }



            Message = myResume.Person_Educate_Add(Perid, Username, pub_Resid, eBeginYear, eBeginMonth, eEndYear, eEndMonth, SchoolName, SchoolPlace, Degree, CertNo, SpecialtyType, Specialty, SpecialtyDesc, Lang, State);
            // Person_Educate_Add signals failure with "0"; any other result counts as saved.
            if (Message != "0")
            {
                //更新简历完整状态
                strSql = "Update [bst_Person_Resume] Set StateEducate=1,UpdateDate=Getdate() Where Perid=" + Perid.ToString() + " And Resid=" + pub_Resid.ToString() + "";
                dll.UpdateData(strSql);
                strSql = "Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid=" + Perid.ToString() + " And Resid=" + pub_Resid.ToString() + "";
                dll.UpdateData(strSql);

                //更新账户简历重新生成日期
                strSql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString() + "";
                dll.UpdateData(strSql);
                //重新生成静态HTML简历
                string strHTMLResume = myResume.Build_HtmlResume(Perid, pub_Resid, strSubid);

                // Redirecting with only Resid reloads the list and clears the add form.
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString() + "");
            }
            else
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
        }

        protected void btn_Update_Click(object sender, EventArgs e)
        {
            string strSubid = pub_Subid;
            string pub_Resid = "0";
            // The entry to change comes from Mid in the query string, set by the link that opened
            // the edit panel.
            string pub_Mid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_Resid = SafeId(mypub.ReplaceString(Request.Params["Resid"].ToString()));
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                pub_Mid = SafeId(mypub.ReplaceString(Request.Params["Mid"].ToString()));

            //检查闪信提示信息
            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString()); }

            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();
            string Message;
            string strSql;
            string eBeginYear = mypub.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
            string eBeginMonth = mypub.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
            string eEndYear = mypub.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
            string eEndMonth = mypub.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
            string SchoolName = mypub.ReplaceString(txt_SchoolName.Text.ToString());
            string SchoolPlace = mypub.ReplaceString(txt_SchoolPlace.Text.ToString());
            string Degree = mypub.ReplaceString(ddl_Degree.SelectedValue.ToString());
            string CertNo = mypub.ReplaceString(txt_CertNo.Text.ToString());
            string SpecialtyType = mypub.ReplaceString(ddl_SpecialtyType.SelectedValue.ToString());
            string Specialty = mypub.ReplaceString(txt_Specialty.Text.ToString());
            string SpecialtyDesc = mypub.ReplaceRichString(txt_SpecialtyDesc.Text.ToString());
            string State = "1";
            if (chk_State.Checked == false)
            {
                State = "0";
            }

            if (eEndYear != "0")
            {
                //验证起始时间
                if (!mypub.BeginAndEndDate_Validator(Convert.ToInt32(eBeginYear), Convert.ToInt32(eBeginMonth), Convert.ToInt32(eEndYear), Convert.ToInt32(eEndMonth)))
                {
                    lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
                    return;
                }
            }

            Message = myResume.Person_Educate_Update(Perid, Username, pub_Resid, pub_Mid, eBeginYear, eBeginMonth, eEndYear, eEndMonth, SchoolName, SchoolPlace, Degree, CertNo, SpecialtyType, Specialty, SpecialtyDesc, State);
            if (Message != "0")
            {
                //更新简历更新日期
                strSql = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + Perid.ToString() + " And Resid=" + pub_Resid.ToString() + "";
                dll.UpdateData(strSql);
                //更新账户简历重新生成日期
                strSql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString() + "";
                dll.UpdateData(strSql);
                //重新生成静态HTML简历
                string strHTMLResume = myResume.Build_HtmlResume(Perid, pub_Resid, strSubid);

                // The redirect drops Action and Mid, so the page returns to the add panel with the
                // updated list.
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString() + "");
            }
            else
                lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
        }
    }
}
