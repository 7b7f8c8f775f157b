/*
 * Builds a company's detail page. Requests with no Subid in session go to the site index. On a
 * first request it reads the site parameters, loads the company row chosen by the Comid query
 * value, and decides whether the video panel shows. It then binds the company profile, a paged job
 * list and a list of up to ten job titles, in that order. Each binding method reads Comid from the
 * request again and falls back to "0". The ItemDataBound handlers read columns by position and
 * build label text, and they choose between the contact panel and the login panel using session
 * keys and a system setting.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.c_Company.Browse
{
	public class CompanyDetail : System.Web.UI.Page
	{
        /// <summary>
        /// These public fields are filled only on the first (non-postback) load. On a postback they
        /// stay null, because the fields are rebuilt on every request and Page_Load skips the read
        /// and bind methods.
        /// </summary>
        public string pub_WebName, pub_WebDomain;
        public string pub_CompanyName, pub_VideoUrl, pub_Subid;

        Publics cls_Public = new Publics();
        Database cls_Database = new Database();
        Systems cls_Systems = new Systems();

        CompanyDB cls_CompanyDB = new CompanyDB();

        #region 加载
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置初始化页面的用户代码
            if (Session["Subid"] == null)
                Response.Redirect("../../Index.aspx");
            else
            {
                // The session value is read as text and passed to System_Parameter_Title and
                // nothing else here; the company lookup depends on Comid, not on Subid.
                pub_Subid = Session["Subid"].ToString();
                // On a postback nothing is read or bound again, so the lists and labels keep only
                // what view state carries back.
                if (!Page.IsPostBack)
                {
                    Read_SystemParameter_Title();
                    Bind_Grid();
                }
            }
        }
        #endregion

        #region 基本信息
        private void Read_SystemParameter_Title()
        {
            //取得各栏目标题
            Systems CS_S = new Systems();
            SqlDataReader objRd;
            // Columns are read straight off the returned reader with no Read call here. A null
            // result skips the whole block, which leaves the site name and domain null.
            objRd = CS_S.System_Parameter_Title(pub_Subid);
            if (objRd != null)
            {
                //读取网站关闭信息
                if (objRd["WebState"].ToString() == "False")
                {
                    // The reader is closed before Response.End because End aborts the thread, so
                    // the Close further down would never run on this path.
                    Response.Write(objRd["CloseInfo"].ToString());
                    objRd.Close();
                    Response.End();
                }

                // These fields are set only when the site is open, since the closed case ends the
                // request above.
                pub_WebName = objRd["WebName"].ToString();
                pub_WebDomain = objRd["WebDomain"].ToString();

                objRd.Close();
            }
        }
        #endregion

        #region  Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit so that Page_Load is attached to Load
            // before that event is raised.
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

        protected DataList lit_JobList;

        #region 读取公司简介Bind_Grid()
        /// <summary>
        /// Loads the company row and decides on the video, then binds the three lists. If the row
        /// is missing, it redirects to the error page instead.
        /// </summary>
        private void Bind_Grid()
        {
            SqlDataReader objRd;
            string strSql, Param, strVideoState;
            string strVideoFlag, strVideoUrl, strVideoDate, strVideoDays;

            // Param stays "0" when Comid is absent, empty or fails IsNumeric. The same fallback is
            // repeated in Bind_CompanyIntro, Bind_JobList and Bind_JobName, so all three read the
            // same company.
            Param = "0";
            if (Request.Params["Comid"] != null && Request.Params["Comid"].ToString() != "" && cls_Public.IsNumeric(Request.Params["Comid"].ToString()))
                Param = cls_Public.ReplaceString(Request.Params["Comid"].ToString());

            strSql = "Select Comid,Username,CompanyName,VideoFlag,VideoUrl,VideoDate,VideoDays,VideoState From [bst_Company_Account] Where Comid=" + Param;
            objRd = cls_Database.ReaderRow(strSql);
            // A null reader means no company row matched, which leads to the redirect in the else
            // branch.
            if (objRd != null)
            {
                pub_CompanyName = objRd["CompanyName"].ToString();

                strVideoFlag = objRd["VideoFlag"].ToString();
                strVideoUrl = objRd["VideoUrl"].ToString();
                strVideoDate = objRd["VideoDate"].ToString();
                strVideoDays = objRd["VideoDays"].ToString();
                strVideoState = objRd["VideoState"].ToString();

                // The panel starts hidden and is shown only when every check below passes.
                pan_Video.Visible = false;
                // A video needs a VideoFlag other than "0" and a non-empty URL. VideoState "1"
                // shows it to everyone; "2" shows it only when Perid or Comid is in session; any
                // other state hides it.
                if (strVideoFlag != "0" && strVideoUrl.Length > 0)
                {
                    //视频开通有效期判断

                    if (strVideoState == "1" || (strVideoState == "2" && (Session["Perid"] != null || Session["Comid"] != null)))
                    {
                        // The window is inclusive by calendar day, from VideoDate through
                        // VideoDate plus VideoDays. For example, starting on day 10 with 5 days
                        // shows the video on days 10 to 15. An empty or unparseable VideoDate or
                        // VideoDays throws here.
                        if (Convert.ToDateTime(strVideoDate).Date <= DateTime.Now.Date)
                        {
                            if (Convert.ToDateTime(strVideoDate).AddDays(Convert.ToInt32(strVideoDays)).Date >= DateTime.Now.Date)
                            {
                                pan_Video.Visible = true;
                                // This reads the same VideoUrl column as strVideoUrl above.
                                pub_VideoUrl = objRd["VideoUrl"].ToString();
                            }
                        }
                    }
                }

                // The reader is closed before the three bind calls, which run their own queries.
                objRd.Close();

                //绑定公司简介
                Bind_CompanyIntro();

                //绑定公司招聘
                Bind_JobList();

                //绑定职位标题
                Bind_JobName();
            }
            else
            {
                // The error page gets its code and return path through the query string.
                Response.Redirect("../../c_Public/Error.aspx?Param=2004&Prevurl=../../Person/Index.aspx");
                Response.End();
            }
        }
        #endregion

        protected DataList lit_CompanyDetail;
        #region Bind_CompanyIntro()
        /// <summary>
        /// Binds the company detail view to lit_CompanyDetail. CompanyDetail_ItemDataBound reads
        /// the columns of this view by position, so their order must match.
        /// </summary>
        private void Bind_CompanyIntro()
        {
            string Param;
            //读取公司基本信息
            Param = "0";
            if (Request.Params["Comid"] != null && Request.Params["Comid"].ToString() != "" && cls_Public.IsNumeric(Request.Params["Comid"].ToString()))
                Param = cls_Public.ReplaceString(Request.Params["Comid"].ToString());
            DataView objDv;
            objDv = cls_CompanyDB.Company_Account_Detail(Param);
            lit_CompanyDetail.DataSource = objDv;
            lit_CompanyDetail.DataBind();
            //将实体丢弃
            objDv.Dispose();
        }
        #endregion

        #region  Bind_JobList()

        /// <summary>
        /// Paging controls filled by Bind_JobList. The First/Prev/Next/Last links get a URL only
        /// when that direction exists.
        /// </summary>
        protected Label lbl_Page;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected Label lbl_CutPage;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;

        /// <summary>
        /// Wraps the company's job view in a PagedDataSource and picks the page from PageNo. It
        /// then builds the paging links and binds the current page to lit_JobList.
        /// </summary>
        private void Bind_JobList()
        {
            //绑定职位列表
            DataView objDV;
            string Param;

            Param = "0";
            if (Request.Params["Comid"] != null && Request.Params["Comid"].ToString() != "" && cls_Public.IsNumeric(Request.Params["Comid"].ToString()))
                Param = cls_Public.ReplaceString(Request.Params["Comid"].ToString());

            objDV = cls_CompanyDB.Company_Browse_JobList(Param);

            int InPages;
            // Despite its name, MaxPages is the number of rows per page. JobList_ItemDataBound
            // numbers rows with the same 10 written into its formula, so the two must change
            // together.
            const int MaxPages = 10;
            PagedDataSource MyPage = new PagedDataSource();
            MyPage.DataSource = objDV;
            MyPage.AllowPaging = true;
            MyPage.PageSize = MaxPages;
            // A missing, empty or non-numeric PageNo falls back to page 1.
            if (Request.Params["PageNo"] != null)
            {
                if (Request.Params["PageNo"].ToString() != "" && cls_Public.IsNumeric(Request.Params["PageNo"].ToString()))
                    InPages = Convert.ToInt32(Request.Params["PageNo"].ToString());
                else
                    InPages = 1;
            }
            else
                InPages = 1;

            // PageNo is clamped to the range 1..PageCount, so the index stays inside the page range.
            if (InPages > MyPage.PageCount)
                InPages = MyPage.PageCount;
            // The lower clamp runs after the upper one, so even when PageCount is 0 the page ends
            // at 1 and the index at 0.
            if (InPages < 1)
                InPages = 1;
            // CurrentPageIndex is zero-based. For example, 25 jobs with PageNo=3 gives PageCount 3
            // and index 2, which shows rows 21 to 25.
            MyPage.CurrentPageIndex = InPages - 1;
            // The label text shows the total number of jobs across all pages, not just the rows
            // shown, followed by the page count.
            lbl_Page.Text = "职位：" + objDV.Count.ToString() + " 条，共 " + MyPage.PageCount.ToString() + " 页";

            // The current page number is shown in bold between angle brackets.
            lbl_CutPage.Text = "<<b>" + InPages.ToString() + "</b>>";
            // Each link rebuilds the current path with the cleaned Comid and a PageNo, so any
            // other query values are dropped.
            if (!MyPage.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + Param + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + Param + "&PageNo=" + Convert.ToString(InPages - 1);
            }

            if (!MyPage.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + Param + "&PageNo=" + Convert.ToString(InPages + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + Param + "&PageNo=" + MyPage.PageCount.ToString();
            }

            // The paged source is bound, so only the current page's rows reach the item handler.
            lit_JobList.DataSource = MyPage;
            lit_JobList.DataBind();

            // The view is disposed after binding, once the DataList has its rows.
            objDV.Dispose();
        }
        #endregion

        #region JobList_ItemDataBound
        /// <summary>
        /// 绑定职位列表,查询职位地点
        /// </summary>
        protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Only data rows are handled. Header, footer and separator items have no DataRowView
            // to read.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //绑定职位编号
                Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");

                //绑定工作城市
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");

                //绑定截至日期
                Label lbl_EndDate = (Label)e.Item.FindControl("lbl_EndDate");

                //绑定招聘人数
                Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");

                //取得工作地区
                string strWorkProvince = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                // Positions 4, 5, 6 and 8 follow the column order of Company_Browse_JobList's
                // result; reordering that query changes what is read here.
                string strCreateDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string strValidityDays = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string strMans = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

                // This repeats the PageNo parsing from Bind_JobList, but without the 1..PageCount
                // clamp applied there.
                int InPages;
                if (Request.Params["PageNo"] != null)
                {
                    if (Request.Params["PageNo"].ToString() != "" && cls_Public.IsNumeric(Request.Params["PageNo"].ToString()))
                        InPages = Convert.ToInt32(Request.Params["PageNo"].ToString());
                    else
                        InPages = 1;
                }
                else
                    InPages = 1;

                // Numbers rows across pages. For example, page 3 and ItemIndex 4 give (3-1)*10+4+1
                // = 25.
                lbl_Orderid.Text = Convert.ToString((InPages - 1) * 10 + e.Item.ItemIndex + 1);

                // The work place value is a list of province-city pairs joined by '|'.
                if (strWorkProvince != DBNull.Value.ToString() && strWorkProvince != "")
                {
                    //工作地区
                    string[] strWorkArea = strWorkProvince.Split('|');
                    // The loop stops one element short, so it expects a trailing '|'. For example,
                    // "a-b|c-d|" splits into three parts, the last one empty, and two places are
                    // read. A part with no '-' throws at strTmpArea[1].
                    for (int i = 0; i < strWorkArea.Length - 1; i++)
                    {
                        string[] strTmpArea = strWorkArea[i].Split('-');
                        //取得省市信息
                        lbl_WorkPlace.Text = lbl_WorkPlace.Text + ";" + cls_Systems.System_Place_Read(strTmpArea[0], strTmpArea[1], "1");
                    }
                    // Each place is appended with a leading ';', so the first character is cut
                    // off: ";A;B" becomes "A;B".
                    if (lbl_WorkPlace.Text.ToString() != "")
                        lbl_WorkPlace.Text = lbl_WorkPlace.Text.ToString().Substring(1);
                }

                // The end date is CreateDate plus ValidityDays, shown in the server culture's
                // short date format.
                lbl_EndDate.Text = Convert.ToDateTime(strCreateDate).AddDays(Convert.ToInt32(strValidityDays)).ToShortDateString();

                // A headcount of "0" shows 若干 in place of a number.
                if (strMans == "0")
                    lbl_Mans.Text = "若干";
                else
                    lbl_Mans.Text = strMans;
            }
        }
        #endregion

        protected DataList lit_JobName;

        /// <summary>
        /// Binds up to ten active job titles (JobFlag=1) for the company, newest UpdateDate first.
        /// </summary>
        private void Bind_JobName()
        {
            string strSql, Param;

            //初始化绑定数据
            DataView objDV;

            Param = "0";
            if (Request.Params["Comid"] != null && Request.Params["Comid"].ToString() != "" && cls_Public.IsNumeric(Request.Params["Comid"].ToString()))
                Param = cls_Public.ReplaceString(Request.Params["Comid"].ToString());

            //绑定推荐职位标题
            strSql = "Select Top 10 Jobid,Comid,JobName,CreateDate From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,Getdate())<=ValidityDays"
                + " And Comid=" + Param + " Order By UpdateDate Desc";

            // The query keeps only jobs whose age in days since CreateDate is no more than
            // ValidityDays.
            objDV = cls_Database.ReaderDataView(strSql);
            lit_JobName.DataSource = objDV;
            lit_JobName.DataBind();
            objDV.Dispose();
        }

        /// <summary>
        /// Returns true for absolute http or https URIs. A string that does not parse as an
        /// absolute URI counts only if it has no ':' at all. For example, a bare host name passes
        /// and is used as a relative href, while "mailto:x" parses with a mailto scheme and fails.
        /// </summary>
        private static bool IsLinkableUrl(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                return url.IndexOf(':') < 0;
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }

        #region 公司简介绑定
        protected Panel pan_Video;
        /// <summary>
        /// Builds the profile labels from one company row. It then decides whether pan_Contact or
        /// pan_Login is visible from the system contact setting, an active service period,
        /// ownership and session keys.
        /// </summary>
        protected void CompanyDetail_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //绑定在职人数
                Label lbl_Employee = (Label)e.Item.FindControl("lbl_Employee");
                //绑定公司性质
                Label lbl_Property = (Label)e.Item.FindControl("lbl_Property");
                //绑定所属行业
                Label lbl_Trade = (Label)e.Item.FindControl("lbl_Trade");
                //绑定注册时间
                Label lbl_ExistDate = (Label)e.Item.FindControl("lbl_ExistDate");
                //绑定公司地址
                Label lbl_Locus = (Label)e.Item.FindControl("lbl_Locus");
                //绑定公司简介
                Label lbl_CompanyMemo = (Label)e.Item.FindControl("lbl_CompanyMemo");
                //绑定联络人
                Label lbl_Linkman = (Label)e.Item.FindControl("lbl_Linkman");
                //绑定公司电话
                Label lbl_Phone = (Label)e.Item.FindControl("lbl_Phone");
                //绑定公司传真
                Label lbl_Fax = (Label)e.Item.FindControl("lbl_Fax");
                //绑定电子邮件
                Label lbl_Email = (Label)e.Item.FindControl("lbl_Email");
                //绑定公司网址
                Label lbl_WebSite = (Label)e.Item.FindControl("lbl_WebSite");
                //绑定邮政编码
                Label lbl_PostCode = (Label)e.Item.FindControl("lbl_PostCode");
                //绑定企业Logo
                Label lbl_Logo = (Label)e.Item.FindControl("lbl_Logo");
                //联系方式处理
                Panel pan_Contact = (Panel)e.Item.FindControl("pan_Contact");
                // The login panel is shown only in the case where contact details are withheld and
                // the company has an active service.
                Panel pan_Login = (Panel)e.Item.FindControl("pan_Login");

                //取得数据源
                string strComid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                // Positions follow the column order of Company_Account_Detail's result. Positions
                // 1, 2, 9, 17, 22 and 23 are not read here.
                string strTrade = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string strProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string strEmployee = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string strCompanyShow = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string strLinkMan = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string strSex = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string strPhone = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string strFax = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string strPhoneFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string strEmail = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string strEmailFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string strProvince = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
                string strCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
                string strPostCode = ((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString().Trim();
                string strWebSite = ((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
                string strLogo = ((DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
                string strLogoFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
                string strExistDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();

                string strServiceFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
                string strUnitStartDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[26].ToString();
                string strUnitEndDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[27].ToString();

                //绑定公司基本情况
                if (strTrade != DBNull.Value.ToString() && strTrade != "0")
                    lbl_Trade.Text = "<tr><td height=20>公司行业：" + cls_Systems.System_Trade_Read(strTrade, "1") + "</td></tr>";
                // Throughout this handler, a code of "0" is treated as unset and its row is left
                // out.
                if (strProperty != DBNull.Value.ToString() && strProperty != "0")
                    lbl_Property.Text = "<tr><td height=20>公司性质：" + cls_Public.Company_Property(strProperty) + "</td></tr>";
                if (strEmployee != DBNull.Value.ToString() && strEmployee != "0")
                    lbl_Employee.Text = "<tr><td height=20>公司规模：" + cls_Public.Company_Employee(strEmployee) + "</td></tr>";

                string[] strTmpDate;
                // ExistDate holds "year-month". For example, "Y-M" gives Y年M月, "Y-0" gives Y年, and
                // "0-0" or a year of 0 leaves the label empty. A value with no '-' throws at
                // strTmpDate[1].
                if (strExistDate != DBNull.Value.ToString() && strExistDate != "0-0")
                {
                    strTmpDate = strExistDate.Split('-');
                    if (strTmpDate[0].ToString() != "0")
                    {
                        lbl_ExistDate.Text = strTmpDate[0].ToString() + "年";
                        if (strTmpDate[1].ToString() != "0")
                            lbl_ExistDate.Text = lbl_ExistDate.Text + strTmpDate[1].ToString() + "月";

                        lbl_ExistDate.Text = "<tr><td height=20>成立日期：" + lbl_ExistDate.Text + "</td></tr>";
                    }
                }

                // The location label is built only when both province and city are non-null.
                if (strProvince != DBNull.Value.ToString() && strCity != DBNull.Value.ToString())
                    lbl_Locus.Text = "<tr><td height=20>所在地区：" + cls_Systems.System_Place_Read(strProvince, strCity, "1") + "</td></tr>";

                //取得公司Logo
                if (strLogoFlag == "1")
                {
                    // A logo is shown only when LogoFlag is "1" and a file name is present. The
                    // file name is HTML-encoded into a fixed upload path and displayed at 240x80.
                    if (strLogo != DBNull.Value.ToString() && strLogo != "")
                    {
                        lbl_Logo.Text = "<table border=0 cellpadding=2 cellspacing=1 bgcolor=#dddddd>";
                        lbl_Logo.Text += "<tr>";
                        lbl_Logo.Text = lbl_Logo.Text + "<td bgcolor=#FFFFFF><img src=\"../../UploadFiles/Company/LogoFile/" + HttpUtility.HtmlEncode(strLogo.ToString()) + "\" width=240 height=80></td>";
                        lbl_Logo.Text += "</tr>";
                        lbl_Logo.Text += "</table>";
                    }
                    else
                        lbl_Logo.Text = "&nbsp;";
                }
                else
                    lbl_Logo.Text = "&nbsp;";

                //取得公司简介
                if (strCompanyShow != DBNull.Value.ToString() && strCompanyShow != "")
                {
                    // Encoding comes first, so the <br> and &nbsp; inserted next are not escaped
                    // themselves. Reversing the order would show them as literal text.
                    strCompanyShow = HttpUtility.HtmlEncode(strCompanyShow);
                    strCompanyShow = strCompanyShow.Replace("\n", "<br>");
                    strCompanyShow = strCompanyShow.Replace(" ", "&nbsp;");
                    lbl_CompanyMemo.Text = strCompanyShow;
                }

                //取得联系方式
                lbl_Linkman.Text = HttpUtility.HtmlEncode(strLinkMan);
                // Any Sex value other than "1", including an empty one, gets the 女士 suffix.
                if (strSex == "1")
                    lbl_Linkman.Text += " 先生";
                else
                    lbl_Linkman.Text += " 女士";

                // Phone and fax appear only when PhoneFlag is "1", and email only when EmailFlag
                // is "1".
                if (strPhoneFlag == "1")
                {
                    if (strPhone != DBNull.Value.ToString() && strPhone != "")
                        lbl_Phone.Text = "联系电话：" + HttpUtility.HtmlEncode(strPhone) + "<br>";
                    if (strFax != DBNull.Value.ToString() && strFax != "")
                        lbl_Fax.Text = "传真号码：" + HttpUtility.HtmlEncode(strFax) + "<br>";
                }
                if (strEmailFlag == "1" && strEmail != DBNull.Value.ToString() && strEmail != "")
                    lbl_Email.Text = "电子邮箱：<a href=\"mailto:" + HttpUtility.HtmlEncode(strEmail) + "\" class=uline><font color=#FF6600>" + HttpUtility.HtmlEncode(strEmail) + "</font></a><br>";
                // A website that fails IsLinkableUrl is still shown, but as plain encoded text
                // with no link.
                if (strWebSite != DBNull.Value.ToString() && strWebSite != "")
                {
                    if (IsLinkableUrl(strWebSite))
                        lbl_WebSite.Text = "公司网站：<a href=\"" + HttpUtility.HtmlEncode(strWebSite) + "\" target=_blank class=uline><font color=#FF6600>" + HttpUtility.HtmlEncode(strWebSite) + "</font></a><br>";
                    else
                        lbl_WebSite.Text = "公司网站：<font color=#FF6600>" + HttpUtility.HtmlEncode(strWebSite) + "</font><br>";
                }
                if (strPostCode != DBNull.Value.ToString() && strPostCode != "")
                    lbl_PostCode.Text = "邮政编码：" + HttpUtility.HtmlEncode(strPostCode.ToString()) + "<br>";

                //查询系统设置中联系方式的设置
                string strContact = "0";
                SqlDataReader objRd;
                // The contact setting is read from the Subid=0 parameter row, not the session's
                // Subid. Without a row, strContact stays "0".
                objRd = cls_Database.ReaderRow("Select CompanyContact From [bst_System_Parameter] Where Subid=0");
                if (objRd != null)
                {
                    strContact = objRd["CompanyContact"].ToString();
                    objRd.Close();
                }

                string strCompanyService;
                strCompanyService = "0";
                // Service is active when ServiceFlag contains "22" and the current time falls
                // between UnitStartDate and UnitEndDate, comparing full timestamps. The dates are
                // parsed only when "22" is present, because && stops at the first false test.
                if (strServiceFlag.IndexOf("22") >= 0 && Convert.ToDateTime(strUnitStartDate) <= DateTime.Now && Convert.ToDateTime(strUnitEndDate) >= DateTime.Now)
                {
                    strCompanyService = "1";
                }

                string strComidFlag;
                strComidFlag = "0";
                // The flag is set when the logged-in company is viewing its own page.
                if (Session["Comid"] != null && strComid == Session["Comid"].ToString())
                {
                    strComidFlag = "1";
                }

                // When the setting is "1" and the viewer has no Perid, no SuperName and is not the
                // owner, contacts are hidden. Otherwise the login panel is hidden and contacts
                // show for an active service, the owner or a SuperName session. For example, a
                // Perid viewer of a company without service sees neither panel.
                if (strContact == "1" && Session["Perid"] == null && Session["SuperName"] == null && strComidFlag == "0")
                {
                    pan_Contact.Visible = false;
                    if (strCompanyService == "1")
                        pan_Login.Visible = true;
                    else
                        pan_Login.Visible = false;
                }
                else
                {
                    pan_Login.Visible = false;
                    if (strCompanyService == "1" || strComidFlag == "1" || Session["SuperName"] != null)
                        pan_Contact.Visible = true;
                    else
                        pan_Contact.Visible = false;
                }

            }
        }
        #endregion
	}
}
