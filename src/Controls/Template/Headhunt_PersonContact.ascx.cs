/*
 * Shows a personal consultant's contact details, chosen by the Advid query value, but only to a
 * viewer whose session qualifies; other viewers see a login panel or a different notice panel. On
 * the first request Page_Load calls LabelControl_Bind. That method chooses which of the three
 * panels is visible from session values, and it calls ContactInfo_Bind to fill the labels from one
 * joined query only when pan_Contact is shown. Exactly one of the three panels is visible on every
 * path.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Controls.Template
{
    public class Headhunt_PersonContact : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lbl_Contact1;
        protected System.Web.UI.WebControls.Label lbl_Contact2;
        protected System.Web.UI.WebControls.Label lbl_Contact3;
        protected System.Web.UI.WebControls.Label lbl_Email;
        protected System.Web.UI.WebControls.Label lbl_Postcode;
        protected System.Web.UI.WebControls.Label lbl_Address;

        protected System.Web.UI.WebControls.Panel pan_Contact;
        protected System.Web.UI.WebControls.Panel pan_Login;
        protected System.Web.UI.WebControls.Panel pan_Valid;

        private DranoVio.Components.Publics p = new DranoVio.Components.Publics();
        private DranoVio.Components.Systems torvevo = new DranoVio.Components.Systems();
        private DranoVio.Components.Database d = new DranoVio.Components.Database();

        private DranoVio.Components.PersonDB personDB = new DranoVio.Components.PersonDB();

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack) LabelControl_Bind();
        }

        #region 个人咨询顾问信息
        /**************************
	     * 个人咨询顾问信息
	     ***************************/
        private void LabelControl_Bind()
        {
            //advert
            string strAdvert = "0";
            // Advid stays "0" unless the request value passes p.IsNumeric. An accepted value goes
            // through p.ReplaceString before ContactInfo_Bind puts it into the query.
            if (Request.Params["Advid"] != null && (p.IsNumeric(Request.Params["Advid"].ToString()))) strAdvert = p.ReplaceString(Request.Params["Advid"].ToString());

            //普通
            if (Session["SuperName"] != null)
            {
                // A SuperName session sees the contact panel straight away, with no company
                // checks.
                pan_Contact.Visible = true;
                pan_Login.Visible = false;
                pan_Valid.Visible = false;
                ContactInfo_Bind(strAdvert);

            }
            else
            {
                // Without SuperName the login panel is the default, and it stays the only visible
                // panel unless all four company session keys are present.
                pan_Contact.Visible = false;
                pan_Login.Visible = true;
                pan_Valid.Visible = false;

                if (Session["Comid"] != null && Session["comUsername"] != null && Session["comSetting"] != null && Session["comTerm"] != null)
                {
                    string p0 = Session["comSetting"].ToString();
                    string p1 = Session["comTerm"].ToString();

                    // This is a plain substring test on comSetting. With comSetting "3,12" and
                    // comTerm "5" the contact panel shows, while the same setting with comTerm "0"
                    // shows pan_Valid instead.
                    if (p0.IndexOf("12") >= 0 && p1 != "0")
                    {
                        pan_Contact.Visible = true;
                        pan_Login.Visible = false;
                        pan_Valid.Visible = false;
                        ContactInfo_Bind(strAdvert);
                    }
                    else
                    {
                        pan_Contact.Visible = false;
                        pan_Login.Visible = false;
                        pan_Valid.Visible = true;
                    }
                }
            }

        }
        #endregion

        #region 联系方式绑定
        /// <summary>
        /// Reads one row that joins advance, account and basic person data for the given Advid and
        /// writes it into the labels. If no row matches, every label keeps its markup default.
        /// </summary>
        private void ContactInfo_Bind(string p0)
        {
            string strSql;

            strSql = "Select Advid,Contact1,Contact2,Contact3,ContactWay1,ContactWay2,ContactWay3,Email,PostCode,Address ";
            strSql += "From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid ";
            strSql += "Inner Join [bst_Person_Basic] As b On d.Perid=b.Perid Where Advid=" + p0.ToString();

            string strContact1, strContact2, strContact3, strContactWay1, strContactWay2;
            string strContactWay3, strEmail, strPostcode, strAddress;

            SqlDataReader dr = d.ReaderRows(strSql);

            if (dr.Read())
            {
                strContact1 = dr["Contact1"].ToString();
                strContact2 = dr["Contact2"].ToString();
                strContact3 = dr["Contact3"].ToString();

                // Contact values, email, postcode and address are HTML-encoded before they go into
                // label text. The three type columns are passed unencoded to
                // System_Contactway_Read.
                strContactWay1 = HttpUtility.HtmlEncode(dr["ContactWay1"].ToString());
                strContactWay2 = HttpUtility.HtmlEncode(dr["ContactWay2"].ToString());
                strContactWay3 = HttpUtility.HtmlEncode(dr["ContactWay3"].ToString());

                strEmail = HttpUtility.HtmlEncode(dr["Email"].ToString());
                strPostcode = HttpUtility.HtmlEncode(dr["PostCode"].ToString());
                strAddress = HttpUtility.HtmlEncode(dr["Address"].ToString());


                // A contact line is written only when its type column is not null and its encoded
                // value is non-empty. A null column reads back as the same text as
                // System.DBNull.Value.ToString(), and that is what this comparison tests. The type
                // becomes a display name through torvevo.System_Contactway_Read with the argument
                // "1", and each line ends in a <br> so up to three lines stack.
                if (strContact1 != System.DBNull.Value.ToString() && strContactWay1.Length > 0)
                {
                    string strContact = torvevo.System_Contactway_Read(strContact1, "1");
                    this.lbl_Contact1.Text = strContact + "：" + strContactWay1 + "<br>";
                }
                if (strContact2 != System.DBNull.Value.ToString() && strContactWay2.Length > 0)
                {
                    string strContact = torvevo.System_Contactway_Read(strContact2, "1");
                    this.lbl_Contact2.Text = strContact + "：" + strContactWay2 + "<br>";
                }
                if (strContact3 != System.DBNull.Value.ToString() && strContactWay3.Length > 0)
                {
                    string strContact = torvevo.System_Contactway_Read(strContact3, "1");
                    this.lbl_Contact3.Text = strContact + "：" + strContactWay3 + "<br>";
                }

                this.lbl_Email.Text = strEmail;
                this.lbl_Postcode.Text = strPostcode;
                this.lbl_Address.Text = strAddress;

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
