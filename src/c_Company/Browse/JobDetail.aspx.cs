/*
 * Shows one job posting to a visitor. Page_Load requires a site id in session and, on the first
 * request only, checks that the site is open and then loads the posting named by the Comid and
 * Jobid request values. DataDetail confirms the posting is active and unexpired, counts the visit
 * unless the viewer is the owning company, and then binds the detail list and the company's ten
 * most recently updated open jobs. JobDetail_ItemDataBound turns each bound detail row into
 * display text. It also decides, from a global setting, an auditing window and the session,
 * whether the contact block or a login prompt is shown.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DranoVio.c_Company.Browse
{
    /// <summary>
    /// Code-behind page whose public string fields are filled during the first load: site name and
    /// domain in System_Parameter_Title, company and job name in DataDetail.
    /// </summary>
    public class JobDetail : System.Web.UI.Page
    {
        #region 声明
        public string pub_WebName;
        public string pub_WebDomain;

        public string pub_CompanyName;
        public string pub_JobName;

        /// <summary>
        /// Site id copied from session on every request; System_Parameter_Title passes it to the
        /// site parameter lookup.
        /// </summary>
        public string pub_Subid;

        /// <summary>
        /// Lists filled by JobName (other open jobs of the company) and JobDetails (the posting
        /// itself).
        /// </summary>
        protected System.Web.UI.WebControls.DataList lit_JobName;
        protected System.Web.UI.WebControls.DataList lit_JobDetail;

        /// <summary>
        /// Helper objects are created anew for each page instance and used by the data and binding
        /// methods below.
        /// </summary>
        Components.Publics DTPublic = new Components.Publics();
        Components.Database DTBase = new Components.Database();
        Components.Systems DTFunc = new Components.Systems();
        Components.CompanyDB DTComp = new Components.CompanyDB();
        #endregion

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit so that the Load handler is attached
            // before the page raises Load; without it Page_Load would never run.
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Page_Load(object sender, EventArgs e)
        {
            // Without a site id in session the visitor is sent to the home page; Response.Redirect
            // with a single argument ends the response, so nothing after it runs.
            if (Session["Subid"] == null)
                Response.Redirect("../../Index.aspx");
            else
                pub_Subid = Session["Subid"].ToString();

            // Queries and binding happen only on the first request; on a postback nothing is
            // re-read or re-bound.
            if (!Page.IsPostBack)
            {
                // The open/closed check runs first, so a closed site ends the response before any
                // job query is made.
                System_Parameter_Title();

                DataDetail();
            }
        }

        public void System_Parameter_Title()
        {
            Components.Systems DTSy = new Components.Systems();
            // A null reader skips the block, and pub_WebName and pub_WebDomain then stay null.
            SqlDataReader DR = DTSy.System_Parameter_Title(pub_Subid);
            if (DR != null)
            {
                // A false bit column converts to the string "False"; in that case the closing
                // message is written and the page stops.
                if (DR["WebState"].ToString() == "False")
                {
                    Response.Write(DR["CloseInfo"].ToString());
                    // The reader is closed before Response.End because End stops the page and the
                    // close further down would never run.
                    DR.Close();
                    Response.End();
                }

                pub_WebName = DR["WebName"].ToString();
                pub_WebDomain = DR["WebDomain"].ToString();
                DR.Close();
            }
        }

        void DataDetail()
        {
            // Both ids stay "0" when the request value is missing, empty or rejected by
            // DTPublic.IsNumeric; the query then looks for id 0.
            string Comid = "0";
            string Jobid = "0";
            if (Request.Params["Comid"] != null && Request.Params["Comid"].ToString() != "" && DTPublic.IsNumeric(Request.Params["Comid"].ToString())) Comid = DTPublic.ReplaceString(Request.Params["Comid"].ToString());
            if (Request.Params["Jobid"] != null && Request.Params["Jobid"].ToString() != "" && DTPublic.IsNumeric(Request.Params["Jobid"].ToString())) Jobid = DTPublic.ReplaceString(Request.Params["Jobid"].ToString());

            string Perid = "";
            // The logged-in company's id, if any, is compared below with the posting's owner so
            // that owners don't raise their own visit count.
            if (Session["Comid"] != null) Perid = Session["Comid"].ToString();

            // Only active (JobFlag=1), unexpired postings match. For example, with ValidityDays 30
            // a posting is still found 30 days after CreateDate and is gone on day 31.
            string Sql = "Select Comid,Username,CompanyName,JobName From [bsv_Company_Browse_JobDetail] Where JobFlag=1 And DateDiff(d,CreateDate,Getdate())<=ValidityDays And Comid=" + Comid.ToString() + " And Jobid=" + Jobid.ToString();
            SqlDataReader DR = DTBase.ReaderRow(Sql);
            if (DR != null)
            {
                pub_CompanyName = DR["CompanyName"].ToString();
                pub_JobName = DR["JobName"].ToString();				

				// Every viewer who is not the owning company, including anonymous visitors, adds
				// one to VisitNum.
				if(Perid!=DR["Comid"].ToString())
				{
                    Sql = "Update [bst_Company_Job] Set VisitNum=VisitNum+1 Where Comid=" + Comid.ToString() + " And Jobid=" + Jobid.ToString();
                    DTBase.UpdateData(Sql);
                }
                // The reader is closed before the two binding calls, which run their own queries.
                DR.Close();

                // The detail list is bound before the list of other jobs; both read the ids from
                // the request again.
                JobDetails();
                JobName();
            }
            else
            {
				// No matching active posting leads to the error page with code 2001 and a return
				// link to the person index.
				Response.Redirect("../../c_Public/Error.aspx?Param=2001&Prevurl=../../Person/Index.aspx");
				Response.End();
            }
        }

        private void JobName()
        {
            string Sql;
            string Comid = "0";
            // The company id is parsed with the same rule as in DataDetail, so both lists refer to
            // the same company.
            if (Request.Params["Comid"] != null && Request.Params["Comid"].ToString() != "" && DTPublic.IsNumeric(Request.Params["Comid"].ToString())) Comid = DTPublic.ReplaceString(Request.Params["Comid"].ToString());

            // Up to ten active, unexpired jobs of the company, newest update first; the current
            // posting is among them if it qualifies.
            Sql = "Select Top 10 Jobid,Comid,JobName,CreateDate From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,Getdate())<=ValidityDays " +
                " And Comid=" + Comid.ToString() + " Order By UpdateDate Desc";
            DataView DV = DTBase.ReaderDataView(Sql);

            lit_JobName.DataSource = DV;
            lit_JobName.DataBind();
            DV.Dispose();
        }

        void JobDetails()
        {
            string Comid = "0";
            string Jobid = "0";
            if (Request.Params["Comid"] != null && Request.Params["Comid"].ToString() != "" && DTPublic.IsNumeric(Request.Params["Comid"].ToString())) Comid = DTPublic.ReplaceString(Request.Params["Comid"].ToString());
            if (Request.Params["Jobid"] != null && Request.Params["Jobid"].ToString() != "" && DTPublic.IsNumeric(Request.Params["Jobid"].ToString())) Jobid = DTPublic.ReplaceString(Request.Params["Jobid"].ToString());

            // The posting's full row comes from DTComp; each row is formatted in
            // JobDetail_ItemDataBound.
            DataView DV = DTComp.Company_Browse_JobDetail(Comid, Jobid);
            lit_JobDetail.DataSource = DV;
            lit_JobDetail.DataBind();
            DV.Dispose();
        }

        
        /// <summary>
        /// Formats one bound detail row. Header, footer and separator items are skipped, because
        /// only Item and AlternatingItem carry a data row.
        /// </summary>
        protected void JobDetail_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label lbl_Employee = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Employee");
                System.Web.UI.WebControls.Label lbl_Property = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Property");
                System.Web.UI.WebControls.Label lbl_Trade = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Trade");
                System.Web.UI.WebControls.Label lbl_JobProperty = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_JobProperty");
                System.Web.UI.WebControls.Label lbl_Department = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Department");
                System.Web.UI.WebControls.Label lbl_Mans = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Mans");
                System.Web.UI.WebControls.Label lbl_MonthPay = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_MonthPay");
                System.Web.UI.WebControls.Label lbl_EndDate = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EndDate");
                System.Web.UI.WebControls.Label lbl_Degree = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Degree");
                System.Web.UI.WebControls.Label lbl_WorkYears = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkYears");
                System.Web.UI.WebControls.Label lbl_Age = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Age");
                System.Web.UI.WebControls.Label lbl_Sex = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Sex");
                System.Web.UI.WebControls.Label lbl_Language = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Language");
                System.Web.UI.WebControls.Label lbl_ResumeLang = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ResumeLang");
                System.Web.UI.WebControls.Label lbl_OtherPay = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_OtherPay");
                
                System.Web.UI.WebControls.Label lbl_WorkPlace = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkPlace");
                System.Web.UI.WebControls.Label lbl_JobDesc = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_JobDesc");

                System.Web.UI.WebControls.Label lbl_Phone = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Phone");
                System.Web.UI.WebControls.Label lbl_Fax = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Fax");
                System.Web.UI.WebControls.Label lbl_Email = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Email");
                System.Web.UI.WebControls.Label lbl_PostCode = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_PostCode");

                System.Web.UI.WebControls.Label lbl_WebSite = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WebSite");
                System.Web.UI.WebControls.Label lbl_TestAddress = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_TestAddress");
                System.Web.UI.WebControls.Label lbl_Address = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Address");

                System.Web.UI.WebControls.Panel pan_Contact = (System.Web.UI.WebControls.Panel)e.Item.FindControl("pan_Contact");
                System.Web.UI.WebControls.Panel pan_Login = (System.Web.UI.WebControls.Panel)e.Item.FindControl("pan_Login");


                // Values are read by column position, so the column order returned by
                // Company_Browse_JobDetail must match these indexes exactly; an inserted or
                // reordered column shifts every value read here.
                string _Comid = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[0].ToString();
                string _Username = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[1].ToString();
                string _Trade = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[4].ToString();
                string _Property = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[5].ToString();
                string _Employee = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[6].ToString();
                string _JobProperty = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[8].ToString();

                string _Department = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[10].ToString();
                string _Mans = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[11].ToString();
                string _ValidityDays = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[12].ToString();

                string _MonthPayNull = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[17].ToString();
                string _MonthPay = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[16].ToString();
                string _Degree = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[20].ToString();
                string _WorkYears = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[21].ToString();

                string _AgeLower = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[23].ToString();
                string _AgeUpper = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[24].ToString();
                string _Sex = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[22].ToString();
                string _Language = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[25].ToString();
                string _LanguageMastery = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[26].ToString();
                string _ResumeLang = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[19].ToString();
                string _OtherPay = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[18].ToString();

                string _WorkPlace = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[14].ToString();
                string _JobDesc = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[15].ToString();
                string _ShowContact = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[29].ToString();
                string _Phone = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[28].ToString();
                string _Fax = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[30].ToString();

                string _ShowEmail = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[32].ToString();
                string _Email = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[31].ToString();

                string _PostCode = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[34].ToString();
                string _TestAddress = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[33].ToString();
                string _Address = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[35].ToString();

                string _CreateDate = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[36].ToString();
                string _Auditing = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[39].ToString();
                string _AuditingStar = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[40].ToString();
                string _AuditingEnd = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[41].ToString();


                //公司信息
                if (_Employee != System.DBNull.Value.ToString() && _Employee != "0") lbl_Employee.Text = "公司规模：" + DTPublic.Company_Employee(_Employee) +"<br>";
                // DBNull.Value.ToString() is the empty string, so these checks are empty-string
                // tests; a NULL column and the code "0" both leave the label blank.
                if (_Property != System.DBNull.Value.ToString() && _Property != "0") lbl_Property.Text = "公司性质：" + DTPublic.Company_Property(_Property) + "<br>";
                if (_Trade != System.DBNull.Value.ToString() && _Trade != "0") lbl_Trade.Text = "公司行业：" + DTFunc.System_Trade_Read(_Trade, "1") + "<br>";

                //招聘信息
                if (_JobProperty != System.DBNull.Value.ToString()) lbl_JobProperty.Text = DTPublic.Public_JobProperty(_JobProperty);

                // Department "0" is shown as the head office; any other code is resolved to a name
                // together with the posting's username.
                if (_Department == "0") lbl_Department.Text = "本部"; else lbl_Department.Text = DTComp.Company_Department_DeName(_Department, _Username);
                // Head count "0" reads as an unspecified number; for example "5" becomes "5人";
                // NULL leaves the label empty.
                if (_Mans != System.DBNull.Value.ToString()) { if (_Mans == "0") lbl_Mans.Text = "若干人"; else lbl_Mans.Text = _Mans + "人"; }
                // MonthPayNull "1" means pay is negotiable and takes precedence over any stored
                // pay code.
                if (_MonthPayNull == "1") lbl_MonthPay.Text = "面议"; else if (_MonthPay != System.DBNull.Value.ToString()) lbl_MonthPay.Text = DTPublic.Company_MonthPay(_MonthPay);
                // The closing date is CreateDate plus ValidityDays, so it agrees with the expiry
                // filter in DataDetail; a NULL in either column makes the conversion throw.
                lbl_EndDate.Text = Convert.ToDateTime(_CreateDate).AddDays(Convert.ToInt32(_ValidityDays)).ToShortDateString();
                // Code "0" means no requirement ("不限") for degree, and likewise for work years
                // below.
                if (_Degree == "0") lbl_Degree.Text = "不限"; else lbl_Degree.Text = DTFunc.System_Degree_Read(_Degree, "1");
                if (_WorkYears == "0") lbl_WorkYears.Text = "不限"; else lbl_WorkYears.Text = DTPublic.Public_WorkYears(_WorkYears);
                lbl_Age.Text = DTPublic.Public_AgeRange(_AgeLower, _AgeUpper);
                if (_Sex != System.DBNull.Value.ToString()) lbl_Sex.Text = DTPublic.Public_Sex(_Sex);
                // A language mastery level is appended after "/" only when a language is set and
                // the mastery code is not "0".
                if (_Language == "0") lbl_Language.Text = "不限"; else
                {
                    lbl_Language.Text = DTFunc.System_Language_Read(_Language, "1");
                    if (_LanguageMastery != "0") lbl_Language.Text = lbl_Language.Text + "/" + DTPublic.Person_LanguageMastery(_LanguageMastery);
                }
                lbl_ResumeLang.Text = DTPublic.Resume_Language(_ResumeLang);

                // Other benefits are written as a complete HTML table row with an encoded value,
                // followed by a one-pixel divider row.
                if (_OtherPay != System.DBNull.Value.ToString() && _OtherPay.Length > 0)
                {
                    lbl_OtherPay.Text = "<tr>";
                    lbl_OtherPay.Text += "<td width=12% bgcolor=#f9f9f9>其他待遇：</td>";
                    lbl_OtherPay.Text = lbl_OtherPay.Text + "<td width=88%>" + Server.HtmlEncode(_OtherPay.ToString()) + "</td>";
                    lbl_OtherPay.Text += "</tr>";
                    lbl_OtherPay.Text += "<tr><td colspan=2 height=1 bgcolor=#dddddd></td></tr>";
                }

                string[] Array0;
                int i;
                string[] Array1;

                if (_WorkPlace != System.DBNull.Value.ToString() && _WorkPlace.Length > 0)
                {
                    // Each place entry is a pair of codes joined by '-', and entries end with '|'.
                    // For example, "3-12|5-7|" splits into "3-12", "5-7" and a trailing empty
                    // piece, which the loop skips; an entry without '-' throws on Array1[1].
                    Array0 = _WorkPlace.Split('|');
                    for (i = 0; i < Array0.Length - 1; i++)
                    {
                        Array1 = Array0[i].Split('-');
                        lbl_WorkPlace.Text = lbl_WorkPlace.Text + ";" + DTFunc.System_Place_Read(Array1[0], Array1[1], "1");
                    }
                    // Each place name is prefixed with ';'. For example, ";A;B" becomes "A;B" once
                    // the leading separator is removed.
                    if (lbl_WorkPlace.Text.ToString() != "") lbl_WorkPlace.Text = lbl_WorkPlace.Text.ToString().Substring(1);
                }

                if (_JobDesc != System.DBNull.Value.ToString() && _JobDesc.Length > 0)
                {
                    // The text is encoded first so that the <br> and &nbsp; added below are not
                    // themselves escaped. Doing the replacements before encoding would show them
                    // as literal text.
                    _JobDesc = Server.HtmlEncode(_JobDesc);
                    // Line breaks are replaced before spaces. For example, "a b\nc" ends up as
                    // "a&nbsp;b<br>c".
                    _JobDesc = _JobDesc.Replace("\n", "<br>");//替换换行符
                    _JobDesc = _JobDesc.Replace(" ", "&nbsp;");//替换空格

                    lbl_JobDesc.Text = _JobDesc;
                }

                // Phone and fax appear only when the posting's ShowContact flag is "1"; the email
                // below has its own ShowEmail flag.
                if (_ShowContact == "1")
                {
                    if (_Phone != System.DBNull.Value.ToString() && _Phone != "") lbl_Phone.Text = "联系电话：" + Server.HtmlEncode(_Phone) + "<br>"; ;
                    if (_Fax != System.DBNull.Value.ToString() && _Fax != "") lbl_Fax.Text = "传真号码：" + Server.HtmlEncode(_Fax) + "<br>";
                }

                if (_ShowEmail == "1")
                {
                    // The href value is single-quoted, so any apostrophe is turned into &#39; to
                    // keep it inside the attribute.
                    if (_Email != System.DBNull.Value.ToString() && _Email != "") lbl_Email.Text = "电子邮箱：<a href='mailto:" + System.Web.HttpUtility.HtmlAttributeEncode(_Email).Replace("'", "&#39;") + "' class=uline><font color=#FF6600>" + Server.HtmlEncode(_Email) + "</font></a><br>";
                }

                // Postcode and both addresses are HTML-encoded and skipped when empty; a NULL
                // address also converts to an empty string.
                if (_PostCode != System.DBNull.Value.ToString() && _PostCode != "") lbl_PostCode.Text = "邮政编码：" + Server.HtmlEncode(_PostCode.ToString()) + "<br>";

                if (_TestAddress.Length > 0) lbl_TestAddress.Text = "面试地址：" + Server.HtmlEncode(_TestAddress.ToString()) + "<br>";
                if (_Address.Length > 0) lbl_Address.Text = "通讯地址：" + Server.HtmlEncode(_Address.ToString()) + "<br>";

                string PBSetup = "0";
                // The CompanyContact setting is read from the parameter row with Subid 0, not from
                // the current site id, and is read again for every bound row. When no row exists,
                // PBSetup stays "0".
                SqlDataReader DRSet = DTBase.ReaderRow("Select CompanyContact From [bst_System_Parameter] Where Subid=0");
                if (DRSet != null)
                {
                    PBSetup = DRSet["CompanyContact"].ToString();
                    DRSet.Close();
                }

                string AuditingState = "0";
                // Auditing counts as active when its value contains "22" and the current time lies
                // within the start and end dates inclusive. The dates are converted only after the
                // "22" test passes.
                if (_Auditing.IndexOf("22") >= 0 && Convert.ToDateTime(_AuditingStar) <= DateTime.Now && Convert.ToDateTime(_AuditingEnd) >= DateTime.Now)
                {
                    AuditingState = "1";
                }

                string ComState = "0";
                // The viewer counts as the owner when the session company id equals the posting's
                // Username column.
                if (Session["Comid"] != null && _Username == Session["Comid"].ToString())
                {
                    ComState = "1";
                }

                // When CompanyContact is "1" and the viewer is anonymous (no Perid, no SuperName,
                // not the owner), contact details are hidden, and a login prompt appears only
                // during active auditing.
                if (PBSetup == "1" && Session["Perid"] == null && Session["SuperName"] == null && ComState == "0")
                {
                    pan_Contact.Visible = false;
                    if (AuditingState == "1") pan_Login.Visible = true; else pan_Login.Visible = false;
                }
                else
                {
                    pan_Login.Visible = false;
                    // In every other case the login prompt is hidden, and contact details show
                    // only during active auditing, to the owner, or in a SuperName session. An
                    // anonymous visitor with CompanyContact "0" and no active auditing therefore
                    // also sees no contacts.
                    if (AuditingState == "1" || ComState == "1" || Session["SuperName"] != null) pan_Contact.Visible = true; else pan_Contact.Visible = false;
                }
            }
        }

    }
}
