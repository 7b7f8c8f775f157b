/*
 * Shows a list of several job postings next to the full details of one of them. JobMultiRead takes
 * the comma-separated ids in Param and settles on one company and job id, either from the query
 * string or from the first listed job. It then calls JobMultiBind for the list and JobDetailBind
 * for the detail. As each detail row binds, JobDetail_ItemDataBound turns coded column values into
 * label text through the shared helpers and decides which contact panel, if any, is shown.
 * Sys_Parameter runs first and can end the page when the site is marked closed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.Company.Browse
{
	/// <summary>
	/// JobMultiList 的摘要说明。
	/// </summary>
	public class JobMultiList : System.Web.UI.Page
    {

        /// <summary>
        /// pub_Param holds the Param value as JobMultiBind sets it; the other two are filled by
        /// Sys_Parameter.
        /// </summary>
        public string pub_WebName,pub_WebDomain,pub_Param;

        protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
        protected System.Web.UI.WebControls.DataList lit_JobList;
        protected System.Web.UI.WebControls.DataList lit_JobDetail;

    	/// <summary>
    	/// systems and companyDB also serve the per-item lookups in JobDetail_ItemDataBound.
    	/// </summary>
    	Publics    publics   = new Publics();
        Systems    systems   = new Systems();
        Database   database  = new Database();
        CompanyDB  companyDB = new CompanyDB();

        /// <summary>
        /// Runs only on the first request, not on postbacks; Sys_Parameter goes first so a closed
        /// site stops before any job is read.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {            
            if(!Page.IsPostBack)
            {
                //系统参数(标题)
                Sys_Parameter();

                //记录信息
                JobMultiRead();                
            }
		}

        //系统参数(标题)
        private void Sys_Parameter()
        {
            int subid = 0;
            Systems system = new Systems();
            SqlDataReader reader = system.System_Parameter_Title(subid.ToString());

            if(reader != null)
            {
                // A WebState of False writes the closing message and stops the page; Close runs
                // first because Response.End skips everything after it.
                if(reader["WebState"].ToString() == "False")
                {
                    Response.Write(reader["CloseInfo"].ToString());
                    reader.Close();
                    Response.End();
                }

                pub_WebName   = reader["WebName"].ToString();
                pub_WebDomain = reader["WebDomain"].ToString();

                reader.Close();
            }
        }

        /// <summary>
        /// Attaches Page_Load to the Load event before the base initialization runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        //文本编码
        private string HtmlText(string value)
        {
            // HTML-encodes and then also replaces single quotes with &#39;, so the result can sit
            // inside single-quoted attributes such as the mailto href below; O'Neil becomes
            // O&#39;Neil.
            return Server.HtmlEncode(value).Replace("'", "&#39;");
        }

        //编号参数
        private string ToId(string value)
        {
            int id;
            // Any text that is not a whole number in Int32 range becomes "0": "42" stays "42",
            // while "abc" or an over-large number gives "0".
            if(!int.TryParse(value, out id))
                id = 0;
            return id.ToString();
        }

        //读出信息
        private void JobMultiRead()
        {
            string strSql, param = "";
            string comid = "0", jobid = "0";

            // Param is a comma-separated list of job ids; Comid and Jobid are taken only when
            // IsNumeric accepts them, otherwise they stay "0".
            if(Request.Params["Param"] != null)
                param = publics.ReplaceString(Request.Params["Param"].ToString());

            if(Request.Params["Comid"] != null && publics.IsNumeric(Request.Params["Comid"].ToString()))
                comid = publics.ReplaceString(Request.Params["Comid"].ToString());

            if(Request.Params["Jobid"] != null && publics.IsNumeric(Request.Params["Jobid"].ToString()))
                jobid = publics.ReplaceString(Request.Params["Jobid"].ToString());

            if(param != "")
            {
                //如果记录参数异常则读取参数
                if(comid == "0" || jobid == "0")
                {
                    string[] ids; SqlDataReader reader;
                    ids = param.Split(',');
                    strSql = "Select Jobid,Comid From [bst_Company_Job] Where Jobid=" + ToId(ids[0]);
                    reader = database.ReaderRow(strSql);
                    if(reader != null)
                    {
                        comid = reader["Comid"].ToString();
                        jobid = reader["Jobid"].ToString();
                        reader.Close();
                    }
                }

                //输出参数
                JobMultiBind();

                // The list of all ids in Param is bound first, then the single job chosen above
                // fills the detail list.
                JobDetailBind(comid,jobid);    
            }else{                
                // An empty or absent Param sends the visitor to the error page, so neither list is
                // bound.
                Response.Redirect("../../Public/Error.aspx?Param=2001&Prevurl=../../Person/Index.aspx");                
            }
        }

        //职位明细项绑定
        private void JobDetailBind(string comid,string jobid)
        {
            DataView dv;            
            // DataBind builds the items from the view at once, so the view is disposed right
            // after.
            dv = companyDB.Company_Browse_JobDetail(comid,jobid);
            lit_JobDetail.DataSource = dv;
            lit_JobDetail.DataBind();
            dv.Dispose();
        }

        //职位明细的标签替换
        protected void JobDetail_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                // Labels the handler does not set keep whatever the item template gives them.
                // Company size, type and trade are skipped when empty or "0"; for department, head
                // count, degree, work years and language a "0" instead yields fixed text (本部, 若干人
                // or 不限).
                Label
                lbl_Employee     = (Label)e.Item.FindControl("lbl_Employee"),
                lbl_Property     = (Label)e.Item.FindControl("lbl_Property"),
                lbl_Trade        = (Label)e.Item.FindControl("lbl_Trade"),
                lbl_JobProperty  = (Label)e.Item.FindControl("lbl_JobProperty"),
                lbl_Department   = (Label)e.Item.FindControl("lbl_Department"),
                lbl_Mans         = (Label)e.Item.FindControl("lbl_Mans"),
                lbl_MonthPay     = (Label)e.Item.FindControl("lbl_MonthPay"),
                lbl_EndDate      = (Label)e.Item.FindControl("lbl_EndDate"),
                lbl_Degree       = (Label)e.Item.FindControl("lbl_Degree"),
                lbl_WorkYears    = (Label)e.Item.FindControl("lbl_WorkYears"),
                lbl_Age          = (Label)e.Item.FindControl("lbl_Age"),
                lbl_Sex          = (Label)e.Item.FindControl("lbl_Sex"),
                lbl_Language     = (Label)e.Item.FindControl("lbl_Language"),
                lbl_ResumeLang   = (Label)e.Item.FindControl("lbl_ResumeLang"),
                lbl_OtherPay     = (Label)e.Item.FindControl("lbl_OtherPay"),
                lbl_WorkPlace    = (Label)e.Item.FindControl("lbl_WorkPlace"),
                lbl_JobDesc      = (Label)e.Item.FindControl("lbl_JobDesc"),
                lbl_Phone        = (Label)e.Item.FindControl("lbl_Phone"),
                lbl_Fax          = (Label)e.Item.FindControl("lbl_Fax"),
                lbl_Email        = (Label)e.Item.FindControl("lbl_Email"),
                lbl_PostCode     = (Label)e.Item.FindControl("lbl_PostCode"),
                lbl_WebSite      = (Label)e.Item.FindControl("lbl_WebSite"),
                lbl_TestAddress  = (Label)e.Item.FindControl("lbl_TestAddress"),
                lbl_Address      = (Label)e.Item.FindControl("lbl_Address");
                
                // At most one of these two panels ends up visible, decided at the end of the
                // handler from the site setting, the session and the posting dates.
                Panel
                pan_Contact      = (Panel)e.Item.FindControl("pan_Contact"),
                pan_Login        = (Panel)e.Item.FindControl("pan_Login");

                // All values are read by column position, so they depend on the exact column order
                // of Company_Browse_JobDetail. DBNull.Value.ToString() is the empty string, so the
                // null checks below compare each value with empty text. A PayFlag of "1" shows 面议
                // whatever the pay amount is. fld_Available is a day count added to fld_CreateDate
                // for the shown end date: a job created on day D with 30 shows D plus 30 days, and
                // both values must convert.
                string
                pic_Jobid        = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString(),
                pic_Comid        = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString(),
                fld_Trade        = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString(),
                fld_Property     = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString(),
                fld_Employee     = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString(),
                fld_JobProperty  = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString(),
                fld_Deid         = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString(),
                fld_Mans         = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString(),
                fld_Available    = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString(),
                fld_WorkPlace    = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString(),
                fld_JobDesc      = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString(),
                fld_MonthPay     = ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString(),
                fld_PayFlag      = ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString(),
                fld_OtherPay     = ((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString(),
                fld_ResumeLang   = ((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString(),
                fld_DegreeFrom   = ((DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString(),
                fld_FromYears    = ((DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString(),
                fld_Sex          = ((DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString(),
                fld_AgeFrom      = ((DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString(),
                fld_AgeTo        = ((DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString(),
                fld_LangFrom     = ((DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString(),
                fld_LangMastery  = ((DataRowView)e.Item.DataItem).Row.ItemArray[26].ToString(),
                fld_Phone        = ((DataRowView)e.Item.DataItem).Row.ItemArray[28].ToString(),
                fld_AddressState = ((DataRowView)e.Item.DataItem).Row.ItemArray[29].ToString(),
                fld_Fax          = ((DataRowView)e.Item.DataItem).Row.ItemArray[30].ToString(),
                fld_Email        = ((DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString(),
                fld_EmailState   = ((DataRowView)e.Item.DataItem).Row.ItemArray[32].ToString(),
                fld_TestAddress  = ((DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString(),
                fld_PostCode     = ((DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString(),
                fld_Address      = ((DataRowView)e.Item.DataItem).Row.ItemArray[35].ToString(),
                fld_CreateDate   = ((DataRowView)e.Item.DataItem).Row.ItemArray[36].ToString(),
                fld_RunDateFlag  = ((DataRowView)e.Item.DataItem).Row.ItemArray[39].ToString(),
                fld_StartDate    = ((DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString(),
                fld_EndDate      = ((DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();

                //公司规模
                if(fld_Employee != System.DBNull.Value.ToString() && fld_Employee != "0")
                    lbl_Employee.Text = "公司规模：" + publics.Company_Employee(fld_Employee) + "<br>";

                //公司性质
                if(fld_Property != System.DBNull.Value.ToString() && fld_Property != "0")
                    lbl_Property.Text = "公司性质：" + publics.Company_Property(fld_Property) + "<br>";

                //公司行业
                if(fld_Trade != System.DBNull.Value.ToString() && fld_Trade != "0")
                    lbl_Trade.Text = "公司行业：" + systems.System_Trade_Read(fld_Trade,"1") + "<br>";

                //职位性质                
                if(fld_JobProperty != System.DBNull.Value.ToString())
                    lbl_JobProperty.Text = publics.Public_JobProperty(fld_JobProperty);            
            
                //所属部门
                if(fld_Deid == "0")
                    lbl_Department.Text = "本部";
                else
                    lbl_Department.Text = companyDB.Company_Department_DeName(fld_Deid,pic_Comid);

                //需要人数
                if(fld_Mans != System.DBNull.Value.ToString())
                    if(fld_Mans == "0")
                        lbl_Mans.Text = "若干人";
                    else
                        lbl_Mans.Text = fld_Mans.ToString() + "人";

                //月薪
                if(fld_PayFlag == "1")
                    lbl_MonthPay.Text = "面议";
                else if(fld_MonthPay != System.DBNull.Value.ToString())                    
                    lbl_MonthPay.Text = publics.Company_MonthPay(fld_MonthPay);

                //有效期
                lbl_EndDate.Text = System.Convert.ToDateTime(fld_CreateDate).AddDays(System.Convert.ToInt32(fld_Available)).ToShortDateString();

                //学历要求
                if(fld_DegreeFrom == "0")
                    lbl_Degree.Text = "不限";
                else
                    lbl_Degree.Text = systems.System_Degree_Read(fld_DegreeFrom,"1");

                //工作年限
                if(fld_FromYears == "0")
                    lbl_WorkYears.Text = "不限";
                else
                    lbl_WorkYears.Text = publics.Public_WorkYears(fld_FromYears);


                //年龄要求
                lbl_Age.Text = publics.Public_AgeRange(fld_AgeFrom,fld_AgeTo);

                //性别要求
                if(fld_Sex != System.DBNull.Value.ToString())
                    lbl_Sex.Text = publics.Public_Sex(fld_Sex);

                //语言要求
                if(fld_LangFrom == "0")
                    lbl_Language.Text = "不限";
                else
                {
                    // The language name comes first, then "/" and the mastery text when mastery is
                    // not "0"; a mastery of "0" shows only the name.
                    lbl_Language.Text = systems.System_Language_Read(fld_LangFrom,"1");
                    if(fld_LangMastery != "0")
                        lbl_Language.Text = lbl_Language.Text + "/" + publics.Person_LanguageMastery(fld_LangMastery);
                }

                //简历要求
                lbl_ResumeLang.Text = publics.Resume_Language(fld_ResumeLang);

                //其他待遇
                if(fld_OtherPay != System.DBNull.Value.ToString() && fld_OtherPay.Length>0)
                    lbl_OtherPay.Text = "<tr><td height=25><strong>其他待遇</strong>：" + HtmlText(fld_OtherPay.ToString()) + "</td></tr>";

                //工作地区
                if(fld_WorkPlace != System.DBNull.Value.ToString() && fld_WorkPlace.Length>0)
                {
                    // WorkPlace is a '|'-separated list of "a-b" pairs whose last segment is never
                    // read, so each pair must be followed by '|': "3-12|5-7|" splits into "3-12",
                    // "5-7" and an empty tail, and the two pairs are looked up in turn.
                    string[] places = fld_WorkPlace.Split('|'), place;
                    for(int index=0;index<places.Length-1;index++)
                    {
                        // Each pair must contain '-' since place[1] is read.
                        place = places[index].Split('-');
                        lbl_WorkPlace.Text = lbl_WorkPlace.Text + ";" + systems.System_Place_Read(place[0],place[1],"1");
                    }
                    // Every name was added with a leading ';', so dropping the first character
                    // leaves "X;Y" for two places.
                    if(lbl_WorkPlace.Text.ToString() != "")
                        lbl_WorkPlace.Text = lbl_WorkPlace.Text.ToString().Substring(1);
                }

                //职位描述
                if(fld_JobDesc != System.DBNull.Value.ToString() && fld_JobDesc.Length>0)
                {
                    // Encoding runs before the line and space replacements, otherwise the inserted
                    // <br> and &nbsp; would themselves be encoded and shown as text.
                    fld_JobDesc = HtmlText(fld_JobDesc);
                    fld_JobDesc = fld_JobDesc.Replace("\n","<br>");
                    fld_JobDesc = fld_JobDesc.Replace(" ","&nbsp;");
                    lbl_JobDesc.Text = fld_JobDesc;
                }

            //============= 保密信息 =============

                //公开联系电话
                if(fld_AddressState == "1")
                {
                    // Phone and fax are published only together, when the address state is "1";
                    // the e-mail has its own state flag.
                    if(fld_Phone != System.DBNull.Value.ToString() && fld_Phone != "")
                        lbl_Phone.Text = "联系电话：" + HtmlText(fld_Phone) + "<br>";
                    if(fld_Fax != System.DBNull.Value.ToString() && fld_Fax != "")
                        lbl_Fax.Text = "传真号码：" + HtmlText(fld_Fax) + "<br>";
                }
                
                //公开电子邮件
                if(fld_EmailState == "1" && fld_Email != System.DBNull.Value.ToString() && fld_Email != "")
                    lbl_Email.Text = "电子邮箱：<a href='mailto:" + HtmlText(fld_Email) + "' class=uline><font color=#FF6600>" + HtmlText(fld_Email) + "</font></a><br>";

                //邮政编码
                if(fld_PostCode != System.DBNull.Value.ToString() && fld_PostCode != "")
                    lbl_PostCode.Text = "邮政编码：" + HtmlText(fld_PostCode.ToString()) + "<br>";

                //测试面试地址
                if(fld_TestAddress.Length > 0)
                    lbl_TestAddress.Text = "面试地址：" + HtmlText(fld_TestAddress.ToString()) + "<br>";

                //通讯地址
                if(fld_Address.Length > 0)
                    lbl_Address.Text = "通讯地址：" + HtmlText(fld_Address.ToString()) + "<br>";

                //================ 截止日期 ==================

                string contactFlag = "0", closedFlag = "0", ownerFlag = "0";
                
                // The site's CompanyContact flag is read once per bound item from the parameter
                // row with Subid 0; without that row it stays "0".
                SqlDataReader reader = database.ReaderRow("Select CompanyContact From [bst_System_Parameter] Where Subid=0");
                if(reader != null)
                {
                    contactFlag = reader["CompanyContact"].ToString();
                    reader.Close();
                }

                //是否截止
                if(fld_RunDateFlag.IndexOf("22") >= 0 && System.Convert.ToDateTime(fld_StartDate) <= System.DateTime.Now && System.Convert.ToDateTime(fld_EndDate) >= System.DateTime.Now)
                {
                    // Set when the run-date flag contains "22" and the current time lies between
                    // the start and end dates, both inclusive.
                    closedFlag = "1";
                }

                //判断显示哪一个面板
                                
                if(Session["Comid"] != null && pic_Comid == Session["Comid"].ToString())
                {
                    // The viewer owns the job when the session company id matches the job's
                    // company column.
                    ownerFlag = "1";
                }

                if(contactFlag == "1" && Session["Perid"] == null && Session["SuperName"] == null && ownerFlag == "0")      //只限已登录用户查看保密信息
                {
                    // This branch needs site flag "1", no Perid or SuperName in the session and a
                    // viewer who is not the owner; the login panel then shows only when closedFlag
                    // is "1".
                    pan_Contact.Visible = false;
                    if(closedFlag == "1")
                        pan_Login.Visible = true;
                    else
                        pan_Login.Visible = false;
                }else{
                    // Example: contactFlag "0", an anonymous viewer, closedFlag "0" and no
                    // ownership lands here and sees neither panel; a SuperName session always
                    // reaches this branch and sees the contact panel.
                    pan_Login.Visible = false;
                    if(closedFlag == "1" || ownerFlag == "1" || Session["SuperName"] != null)    //已截止的职位任何人都可查看保密信息
                        pan_Contact.Visible = true;
                    else
                        pan_Contact.Visible = false;
                }
            }
        }

        //职位列表
        private void JobMultiBind()
        {
            // Reads Param again on its own and keeps it in pub_Param.
            string strSql;

            string param = "";
            if(Request.Params["Param"] != null)
                param = publics.ReplaceString(Request.Params["Param"].ToString());

            pub_Param = param;

            string[] ids = param.Split(',');
                    
            // Only jobs with JobFlag 1 whose CreateDate is at most ValidityDays days old are
            // listed, newest UpdateDate first, with names cut to 14 characters.
            strSql = "Select Jobid,Comid,Left(JobName,14) As JobName,CreateDate From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays ";
            // Every id passes through ToId, so Param "15,27,x" gives (Jobid=15 or Jobid=27 or
            // Jobid=0); ids[0] always exists because Split returns at least one element.
            strSql = strSql + " And (Jobid=" + ToId(ids[0]);
            for(int index=1;index<ids.Length;index++)
            {
                strSql = strSql + " or Jobid=" + ToId(ids[index]);
            }
            strSql = strSql + ") Order By UpdateDate Desc";

            DataView dv;            
            dv = database.ReaderDataView(strSql);
            lit_JobList.DataSource = dv;
            lit_JobList.DataBind();
            dv.Dispose();            
        }

    }
}
