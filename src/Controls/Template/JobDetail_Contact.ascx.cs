/*
 * Shows the contact block of one job posting, chosen by the Jobid query value, and decides whether
 * the viewer sees the details, a login panel or neither. ContactInfo_Bind loads the posting joined
 * with its company account and fills the labels, following the posting's PhoneKeep and EmailKeep
 * flags. It then reads the CompanyContact parameter and combines it with the company's service
 * window and the session to set the two panels.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Controls.Template
{
    public class JobDetail_Contact : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lbl_Linkman;
        protected System.Web.UI.WebControls.Label lbl_Phone;
        protected System.Web.UI.WebControls.Label lbl_Fax;
        protected System.Web.UI.WebControls.Label lbl_Email;
        protected System.Web.UI.WebControls.Label lbl_WebSite;
        protected System.Web.UI.WebControls.Label lbl_PostCode;
        protected System.Web.UI.WebControls.Label lbl_TestAddress;
        protected System.Web.UI.WebControls.Label lbl_Address;

        protected System.Web.UI.WebControls.Panel pan_Contact;
        protected System.Web.UI.WebControls.Panel pan_Login;

        private DranoVio.Components.Publics p = new DranoVio.Components.Publics();
        private DranoVio.Components.Database d = new DranoVio.Components.Database();
        private DranoVio.Components.Systems torvevo = new DranoVio.Components.Systems();
        private DranoVio.Components.CompanyDB companyDB = new DranoVio.Components.CompanyDB();

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack) ContactInfo_Bind();
        }

        #region 联系方式绑定
        private void ContactInfo_Bind()
        {
            //strSql,strJobid,strSubid;
            string strSql, strJobid, strSubid, strComid;

            // Jobid falls back to "0" when the request value fails p.IsNumeric. strSubid is never
            // reassigned, so the parameter lookup below always reads the row whose Subid is 0.
            strJobid = "0";
            strSubid = "0";

            //Jobid
            if (Request.Params["Jobid"] != null && (p.IsNumeric(Request.Params["Jobid"].ToString()))) strJobid = p.ReplaceString(Request.Params["Jobid"].ToString());

            //生成Sql
            strSql = "Select j.Jobid,j.Comid,j.Linkman,j.Phone,j.Fax,j.PhoneKeep,j.Email,j.EmailKeep,";
            strSql += "j.TestAddress,j.Postcode,j.Address,a.UserSetting,a.BeginDate,a.EndDate ";
            strSql += "From [bst_Company_Job] As j Inner Join ";
            strSql += "[bst_Company_Account] As a On j.Comid=a.Comid ";
            strSql += "Where Jobid=" + strJobid.ToString();

            string strUserSetting, strBeginDate, strEndDate;
            string strLinkman, strPhone, strFax, strEmail;
            string strTestAddress, strPostcode, strAddress;
            string strPhoneKeep, strEmailKeep;

            SqlDataReader dr = d.ReaderRows(strSql);
            // When no posting matches, nothing below runs, so every label and both panels keep
            // their markup defaults.
            if (dr.Read())
            {
                strComid = dr["Comid"].ToString();
                strUserSetting = dr["UserSetting"].ToString();
                strBeginDate = dr["BeginDate"].ToString();
                strEndDate = dr["EndDate"].ToString();

                strLinkman = HttpUtility.HtmlEncode(dr["Linkman"].ToString());
                strPhone = HttpUtility.HtmlEncode(dr["Phone"].ToString());
                strFax = HttpUtility.HtmlEncode(dr["Fax"].ToString());
                strPhoneKeep = dr["PhoneKeep"].ToString();
                strEmail = HttpUtility.HtmlEncode(dr["Email"].ToString());
                strEmailKeep = dr["EmailKeep"].ToString();
                strAddress = HttpUtility.HtmlEncode(dr["Address"].ToString());
                strPostcode = HttpUtility.HtmlEncode(dr["Postcode"].ToString());
                strTestAddress = HttpUtility.HtmlEncode(dr["TestAddress"].ToString());

                this.lbl_Linkman.Text = strLinkman;

                // Phone and fax appear only when PhoneKeep is exactly "1" and the value is
                // present. Email needs EmailKeep "1" in the same way. Postcode, interview address
                // and mailing address are shown whenever they are non-empty.
                if (strPhoneKeep == "1")
                {
                    if (strPhone != System.DBNull.Value.ToString() && strPhone != "") this.lbl_Phone.Text = "联系电话：" + strPhone + "<br>";
                    if (strFax != System.DBNull.Value.ToString() && strFax != "") this.lbl_Fax.Text = "传真号码：" + strFax + "<br>";
                }
                if (strEmailKeep == "1" && strEmail != System.DBNull.Value.ToString() && strEmail != "")
                {
                    // strEmail is already HTML-encoded, and the same text goes into both the
                    // mailto href and the visible link.
                    this.lbl_Email.Text = "电子邮箱：<a href=\"mailto:" + strEmail + "\" class=uline><font color=#FF6600>" + strEmail + "</font></a><br>";
                }

                if (strPostcode != System.DBNull.Value.ToString() && strPostcode != "") this.lbl_PostCode.Text = "邮政编码：" + strPostcode.ToString() + "<br>";
                if (strTestAddress.Length > 0) this.lbl_TestAddress.Text = "面试地址：" + strTestAddress.ToString() + "<br>";
                if (strAddress.Length > 0) this.lbl_Address.Text = "通讯地址：" + strAddress.ToString() + "<br>";

                string strCompanyContact;
                strCompanyContact = "0";
                // CompanyContact stays "0" when no parameter row exists.
                SqlDataReader drPar = d.ReaderRows("Select CompanyContact From [bst_System_Parameter] Where Subid=" + strSubid);
                if (drPar.Read()) strCompanyContact = drPar["CompanyContact"].ToString();
                drPar.Close();
                
               
                //Site
                string strSite;
                strSite = "0";
                // strSite becomes "1" when UserSetting contains the substring "22" and the current
                // time lies from BeginDate to EndDate, both ends inclusive. A null date column
                // makes Convert.ToDateTime throw here.
                if (strUserSetting.IndexOf("22") >= 0 && Convert.ToDateTime(strBeginDate) <= System.DateTime.Now && Convert.ToDateTime(strEndDate) >= System.DateTime.Now)
                {
                    strSite = "1";
                }
                //stradmin
                string stradmin;
                stradmin = "0";
                // stradmin is "1" only when the signed-in company owns this posting, compared as
                // text.
                if (Session["Comid"] != null && strComid == Session["Comid"].ToString())
                {
                    stradmin = "1";
                }
                // With CompanyContact "1", an anonymous viewer (no Perid, no SuperName, not the
                // owner) never sees contact details, and sees the login panel only when the
                // service is active. In every other case the login panel is hidden, and contact
                // details show for an active service, the owning company or a SuperName session.
                // For example, a viewer signed in with Perid whose posting's service has lapsed
                // sees neither panel.
                if (strCompanyContact == "1" && Session["Perid"] == null && Session["SuperName"] == null && stradmin == "0")
                {
                    this.pan_Contact.Visible = false;
                    if (strSite == "1") this.pan_Login.Visible = true; else this.pan_Login.Visible = false;
                }
                else
                {
                    this.pan_Login.Visible = false;
                    if (strSite == "1" || stradmin == "1" || Session["SuperName"] !=null) this.pan_Contact.Visible = true; else this.pan_Contact.Visible = false;
                }

            }
            dr.Close();
                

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
