/*
 * Shows the contact section of one résumé, chosen by the Perid and Resid query values, and lets a
 * signed-in company spend one download credit to unlock it. On the first request ContactInfo_Bind
 * loads the contact fields and builds table-row markup for each non-empty one. It then checks
 * whether the viewer has already downloaded the résumé, owns it, or has an active account with
 * credits left, and shows exactly one of four panels. img_Download_Click checks the company
 * session and remaining credits, then records a download or bumps the click count of an existing
 * one. It redirects to the same page, so ContactInfo_Bind runs again and finds the record.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Controls.Template
{
    public class Resume_CnContact : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lbl_Contact1;
        protected System.Web.UI.WebControls.Label lbl_Contact2;
        protected System.Web.UI.WebControls.Label lbl_Contact3;
        protected System.Web.UI.WebControls.Label lbl_Email;

        protected System.Web.UI.WebControls.Label lbl_HomePage;
        protected System.Web.UI.WebControls.Label lbl_PostCode;
        protected System.Web.UI.WebControls.Label lbl_Address;

        protected System.Web.UI.WebControls.Panel pan_ViewContact;
        protected System.Web.UI.WebControls.Panel pan_ViewLogin;
        protected System.Web.UI.WebControls.Panel pan_ViewDownload;
        protected System.Web.UI.WebControls.Panel pan_ViewLost;
        protected System.Web.UI.WebControls.ImageButton img_Download;
   
        private DranoVio.Components.Publics p = new DranoVio.Components.Publics();
        private DranoVio.Components.Database d = new DranoVio.Components.Database();

        private DranoVio.Components.Systems torvevo = new DranoVio.Components.Systems();
        private DranoVio.Components.ResumeDB resumeDB = new DranoVio.Components.ResumeDB();
        private DranoVio.Components.CompanyDB companyDB = new DranoVio.Components.CompanyDB();

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack) ContactInfo_Bind();
        }

        #region 联系方式绑定
        private void ContactInfo_Bind()
        {
            //strSql,strPerid,strResid;
            string strSql, strPerid, strResid;

            // Perid and Resid each stay "0" unless the query value passes p.IsNumeric. When the
            // join then finds no row, the whole method leaves the page at its markup defaults.
            strPerid = "0";
            strResid = "0";

            //Perid
            if (Request.Params["Perid"] != null && (p.IsNumeric(Request.Params["Perid"].ToString()))) strPerid = p.ReplaceString(Request.Params["Perid"].ToString());
            if (Request.Params["Resid"] != null && (p.IsNumeric(Request.Params["Resid"].ToString()))) strResid = p.ReplaceString(Request.Params["Resid"].ToString());
            
            //生成Sql
            strSql = "Select Contact1,Contact2,Contact3,ContactWay1,ContactWay2,ContactWay3,Email,HomePage,PostCode,Address ";
            strSql += "From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b ";
            strSql += "On r.Perid=b.Perid Inner Join [bst_Person_Account] As a On r.Perid=a.Perid ";
            // The row must match both Perid and Resid, so a Resid that belongs to another person
            // yields nothing.
            strSql += "Where r.Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString ();

            string strContact1, strContact2, strContact3, strContactWay1, strContactWay2, strContactWay3;
            string strEmail, strHomePage, strPostcode, strAddress;

            SqlDataReader dr = d.ReaderRows(strSql);
            if (dr.Read())
            {
                strContact1 = dr["Contact1"].ToString();
                strContact2 = dr["Contact2"].ToString();
                strContact3 = dr["Contact3"].ToString();

                strContactWay1 = HttpUtility.HtmlEncode(dr["ContactWay1"].ToString());
                strContactWay2 = HttpUtility.HtmlEncode(dr["ContactWay2"].ToString());
                strContactWay3 = HttpUtility.HtmlEncode(dr["ContactWay3"].ToString());
            
                strEmail = HttpUtility.HtmlEncode(dr["Email"].ToString());
                strHomePage = dr["HomePage"].ToString();
                strPostcode = HttpUtility.HtmlEncode(dr["PostCode"].ToString());
                strAddress = HttpUtility.HtmlEncode(dr["Address"].ToString());


                string strContact;
                // Each of the three contact slots becomes a two-cell table row plus a thin grey
                // separator row. This happens only when the type column is not null, since a null
                // column reads back as the same text as System.DBNull.Value.ToString(), and the
                // encoded value is non-empty. Type names come from torvevo.System_Contactway_Read.
                if (strContact1 != System.DBNull.Value.ToString() && strContactWay1.Length > 0)
                {
                    strContact = torvevo.System_Contactway_Read(strContact1, "1");
                    lbl_Contact1.Text = "<tr>";
                    lbl_Contact1.Text += "<td width=14% style=PADDING-LEFT:5px>" + strContact + "：</td>";
                    lbl_Contact1.Text += "<td width=86%>" + strContactWay1 + "</td>";
                    lbl_Contact1.Text += "</tr>";
                    lbl_Contact1.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                if (strContact2 != System.DBNull.Value.ToString() && strContactWay2.Length > 0)
                {
                    strContact = torvevo.System_Contactway_Read(strContact2, "1");
                    lbl_Contact2.Text = "<tr>";
                    lbl_Contact2.Text += "<td width=14% style=PADDING-LEFT:5px>" + strContact + "：</td>";
                    lbl_Contact2.Text += "<td width=86%>" + strContactWay2 + "</td>";
                    lbl_Contact2.Text += "</tr>";
                    lbl_Contact2.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                if (strContact3 != System.DBNull.Value.ToString() && strContactWay3.Length > 0)
                {
                    strContact = torvevo.System_Contactway_Read(strContact3, "1");
                    lbl_Contact3.Text = "<tr>";
                    lbl_Contact3.Text += "<td width=14% style=PADDING-LEFT:5px>" + strContact + "：</td>";
                    lbl_Contact3.Text += "<td width=86%>" + strContactWay3 + "</td>";
                    lbl_Contact3.Text += "</tr>";
                    lbl_Contact3.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }

                // The email label is filled on every path that reaches here, with the encoded
                // address used for both href and text.
                this.lbl_Email.Text = "<a href=\"mailto:" + strEmail + "\">" + strEmail + "</a>";
                
                // HomePage is read unencoded and encoded once into strHomePageText. It becomes an
                // anchor only when IsWebLink accepts the raw value; otherwise the encoded text is
                // shown plainly.
                if (strHomePage.Length > 0)
                {
                    this.lbl_HomePage.Text += "<tr><td width=14% style=PADDING-LEFT:5px>个人主页：</td>";
                    string strHomePageText = HttpUtility.HtmlEncode(strHomePage);
                    if (IsWebLink(strHomePage))
                        this.lbl_HomePage.Text += "<td width=86%><a href=\"" + strHomePageText + "\" target=_blank>" + strHomePageText + "</a></td>";
                    else
                        this.lbl_HomePage.Text += "<td width=86%>" + strHomePageText + "</td>";
                    this.lbl_HomePage.Text += "</tr>";
                    lbl_HomePage.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                // Postcode is tested and shown after Trim, so a value made only of spaces produces
                // no row.
                if (strPostcode.Trim().Length > 0)
                {
                    this.lbl_PostCode.Text += "<tr><td width=14% style=PADDING-LEFT:5px>邮政编码：</td>";
                    this.lbl_PostCode.Text += "<td width=86%>" + strPostcode.Trim().ToString() + "</td>";
                    this.lbl_PostCode.Text += "</tr>";
                    lbl_PostCode.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                if (strAddress.Length > 0)
                {
                    this.lbl_Address.Text += "<tr><td width=14% style=PADDING-LEFT:5px>通讯地址：</td>";
                    this.lbl_Address.Text += "<td width=86%>" + strAddress + "</td>";
                    this.lbl_Address.Text += "</tr>";
                    this.lbl_Address.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
               
                //变量
                string strComid, strResumeNum, strBeginDate, strEndDate;
                string strSite, stradmin, strDownload;
                // Without a company session strComid stays "0", so both the download lookup and
                // the account lookup below run with Comid 0.
                strComid = "0";
                strSite = "0";
                stradmin = "0";
                strDownload = "0";
                
                if (Session["Comid"] != null) strComid = Session["Comid"].ToString();
                // stradmin marks the résumé's own person: the session Perid must equal the query
                // Perid as text.
                if (Session["Perid"] != null && strPerid == Session["Perid"].ToString())
                {
                    stradmin = "1";
                }
                // d.ReaderFlag is asked whether this company already has a download record for
                // exactly this Perid and Resid pair.
                strSql = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + strComid + " And Perid=" + strPerid + " And Resid=" + strResid;
                if (d.ReaderFlag(strSql))
                {
                    strDownload = "1";
                }
                strSql = "Select ResumeNum,BeginDate,EndDate From [bst_Company_Account] Where Comid=" + strComid;
                SqlDataReader drCom = d.ReaderRows(strSql);
                if (drCom.Read())
                {
                    strResumeNum = drCom["ResumeNum"].ToString();
                    strBeginDate = drCom["BeginDate"].ToString();
                    strEndDate = drCom["EndDate"].ToString();
                    // strSite is "1" only if the account has a positive ResumeNum and the current
                    // time falls from BeginDate to EndDate inclusive. An account with ResumeNum 0
                    // and a current window stays at "0" and leads to pan_ViewLost.
                    if (Convert.ToInt32(strResumeNum) > 0 && Convert.ToDateTime(strBeginDate) <= System.DateTime.Now && Convert.ToDateTime(strEndDate) >= System.DateTime.Now)
                    {
                        strSite = "1";
                    }
                }
                drCom.Close();

                // Viewers with no company session and no SuperName session who are not the
                // résumé's owner get only the login panel.
                if (Session["Comid"] == null && Session["SuperName"] == null && stradmin == "0")
                {
                    this.pan_ViewLogin.Visible = true;
                    this.pan_ViewDownload.Visible = false;
                    this.pan_ViewLost.Visible = false;
                    this.pan_ViewContact.Visible = false;
                }
                else
                {
                    this.pan_ViewLogin.Visible = false;
                    this.pan_ViewDownload.Visible = false;
                    this.pan_ViewLost.Visible = false;
                    this.pan_ViewContact.Visible = false;

                    // A download record, a SuperName session or ownership shows the contact panel.
                    // Only the download case also increments Clicks and refreshes UpdateDate, once
                    // per first-request load. Otherwise an active account with credits gets the
                    // download button, and anyone else gets the lost panel.
                    if (strDownload == "1" || Session["SuperName"] != null || stradmin=="1")
                    {
                        pan_ViewContact.Visible = true;
                        if (strDownload == "1")
                        {
                            strSql = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + strComid + " And Perid=" + strPerid + " And Resid=" + strResid;
                            d.UpdateData(strSql);
                        }
                    }
                    else if (strSite == "1") pan_ViewDownload.Visible = true;
                    else pan_ViewLost.Visible = true;

                }

            }
            dr.Close();

        }
        #endregion

        /// <summary>
        /// Treats any text without a colon as a link target. Text with a colon must parse as an
        /// absolute URI whose scheme is http or https, so a value such as "mailto:x" is shown as
        /// plain text.
        /// </summary>
        private static bool IsWebLink(string url)
        {
            string strUrl = url.Trim();
            if (strUrl.IndexOf(':') < 0) return true;
            Uri uri;
            if (!Uri.TryCreate(strUrl, UriKind.Absolute, out uri)) return false;
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }

        #region 简历下载
        /// <summary>
        /// strJobid holds the Perid query value, and it and Resid fall back to "0" when not
        /// numeric. With no company session the method writes a browser alert and returns. It ends
        /// the response when credits are used up or the account row is missing. Otherwise it
        /// redirects to the same path with Perid and Resid, so the reload shows the contact panel.
        /// </summary>
        protected void img_Download_Click(Object sender, ImageClickEventArgs E)
        {
            string strSql, strJobid, strResid, strComid, strUsername;

            strJobid = "0";
            strResid = "0";

            //Jobid
            if (Request.Params["Perid"] != null && (p.IsNumeric(Request.Params["Perid"].ToString()))) strJobid = p.ReplaceString(Request.Params["Perid"].ToString());
            if (Request.Params["Resid"] != null && (p.IsNumeric(Request.Params["Resid"].ToString()))) strResid = p.ReplaceString(Request.Params["Resid"].ToString());

            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                Response.Write("<script>alert('企业会员注册并登录后才能查看联系方式！');history.back(-1);</script>");
                return;
            }

            strComid = Session["Comid"].ToString();
            strUsername = Session["comUsername"].ToString();

            //检测下载简历是否达限
            strSql = "Select ResumeNum From [bst_Company_Account] Where Comid=" + strComid + " And Username='" + strUsername.Replace("'", "''") + "'";
            // The account must match both the session Comid and Username, with single quotes in
            // the username doubled. A null reader is handled the same as an exhausted quota.
            // Columns are read without a Read call, and Response.End stops the request by
            // throwing, so nothing below runs when ResumeNum is 0 or less.
            SqlDataReader dr = d.ReaderRow(strSql);
            if (dr != null)
            {
                //Total
                if (Convert.ToInt32(dr["ResumeNum"].ToString()) <= 0)
                {
                    Response.Write("<script>alert('您的帐号下载简历数已达限，暂时不能下载简历！');history.back(-1);</script>");
                    Response.End();
                }
                dr.Close();
            }
            else
            {
                Response.Write("<script>alert('您的帐号下载简历数已达限，暂时不能下载简历！');history.back(-1);</script>");
                Response.End();
            }
            
            //检测记录是否存在
            strSql = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + strComid + " And Perid=" + strJobid + " And Resid=" + strResid;
            // A company that already downloaded this résumé is not charged again: the existing
            // record is touched and the request redirects before any credit is taken.
            if (d.ReaderFlag(strSql))
            {
                strSql = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + strComid + " And Perid=" + strJobid + " And Resid=" + strResid;
                d.UpdateData(strSql);
                
                //跳转
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Perid=" + strJobid + "&Resid=" + strResid);
                return;
            }

            // A first download adds the record through companyDB.Company_ResumeDownload_Add and
            // then takes one credit. The ResumeNum>0 condition means a count of 1 becomes 0, while
            // a count already at 0 is left unchanged.
            companyDB.Company_ResumeDownload_Add(strComid, strUsername, strJobid, strResid, "0");
            strSql = "Update [bst_Company_Account] Set ResumeNum=ResumeNum-1 Where Comid=" + strComid + " And Username='" + strUsername.Replace("'", "''") + "' And ResumeNum>0";
            d.UpdateData(strSql);
            
            //跳转
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Perid=" + strJobid + "&Resid=" + strResid);

        }

        #endregion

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
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
