/*
 * Serves an admin page for viewing and editing the site-wide parameter record. On the first
 * request, Page_Load runs Security_Check and then Read_Info, which fills the text boxes, radio
 * pairs and dropdown from the record with id "0" that Sys returns. On submit, btn_Submit_Click
 * runs the session check again and passes each field through Pub's string routines. It turns each
 * radio pair into a flag string and hands every value to Sys.System_Parameter_Update for the same
 * record id. The flag strings written here must match the ones Read_Info tests for, or the radio
 * buttons will not round-trip.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.WebOffices
{
    /// <summary>
    /// 系统参数配置
    /// </summary>

    public class System_Base : System.Web.UI.Page
    {
        /// <summary>
        /// Controls bound by ID from the page markup; each rfv_ field is a required-field validator
        /// for the text box of the matching name.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txt_WebName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WebName;
        protected System.Web.UI.WebControls.RadioButton rbn_WebState1;
        protected System.Web.UI.WebControls.RadioButton rbn_WebState2;
        protected System.Web.UI.WebControls.TextBox txt_CloseInfo;
        protected System.Web.UI.WebControls.TextBox txt_WebDomain;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WebDomain;
        protected System.Web.UI.WebControls.TextBox txt_WebUrl;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WebUrl;
        protected System.Web.UI.WebControls.TextBox txt_CopyRight;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CopyRight;
        protected System.Web.UI.WebControls.TextBox txt_WebTitle;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WebTitle;
        protected System.Web.UI.WebControls.TextBox txt_Phone;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
        protected System.Web.UI.WebControls.TextBox txt_Fax;
        protected System.Web.UI.WebControls.TextBox txt_Email;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
        protected System.Web.UI.WebControls.TextBox txt_Msn;
        protected System.Web.UI.WebControls.TextBox txt_PostCode;
        protected System.Web.UI.WebControls.TextBox txt_Address;
        protected System.Web.UI.WebControls.TextBox txt_IcpCode;
        protected System.Web.UI.WebControls.TextBox txt_MetaKeyword;
        protected System.Web.UI.WebControls.TextBox txt_MetaDesc;
        protected System.Web.UI.WebControls.TextBox txt_Payid;
        protected System.Web.UI.WebControls.TextBox txt_Paykey;
        protected System.Web.UI.WebControls.TextBox txt_FmsServer;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_IcpCode;
        protected System.Web.UI.WebControls.TextBox txt_MailSmtp;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_MailStmp;
        protected System.Web.UI.WebControls.TextBox txt_MailUsername;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_MailUsername;
        protected System.Web.UI.WebControls.TextBox txt_MailPassword;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_MailPassword;
        protected System.Web.UI.WebControls.TextBox txt_MailFrom;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_MailFrom;
        protected System.Web.UI.WebControls.RadioButton rbn_MailRegister1;
        protected System.Web.UI.WebControls.RadioButton rbn_MailRegister2;
        protected System.Web.UI.WebControls.RadioButton rbn_CompanyContact1;
        protected System.Web.UI.WebControls.RadioButton rbn_CompanyContact2;
        protected System.Web.UI.WebControls.TextBox txt_VideoRecordPath;
        protected System.Web.UI.WebControls.TextBox txt_VideoRoomPath;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Payid;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Paykey;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_FmsServer;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.DropDownList ddl_BbsFlag;

        #region
        /// <summary>
        /// Helper objects used across requests of this page: Pub cleans posted strings, Off checks
        /// admin credentials, and Sys reads and writes the parameter record.
        /// </summary>
        Components.Publics Pub = new Components.Publics();
        Components.Offices Off = new Components.Offices();
        Components.Systems Sys = new Components.Systems();
        #endregion

        #region Windows 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit so that Page_Load is attached before the
            // page reaches its load phase.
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

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Only the first GET loads from the database; on a postback, reloading would overwrite
            // the user's edits before btn_Submit_Click reads them.
            if (!Page.IsPostBack)
            {
                //身份验证
                Security_Check();

                Read_Info();
            }
        }
        private void Security_Check()
        {
            // All three session keys must be present; if any one is missing, the session is
            // dropped and the user is sent to the login page.
            if ((Session["SuperName"] != null)&&(Session["SuperCode"] != null)&&(Session["SuperSet"] != null))
            {
                string StrName=Session["SuperName"].ToString();
                string StrCode=Session["SuperCode"].ToString();
                // StrSet holds permission codes, and access needs the substring "0101" in it. For
                // example, "0101,0203" passes, while "0102" gives IndexOf -1 and redirects to
                // Error.aspx with Param=9001.
                string StrSet=Session["SuperSet"].ToString();
                //超级管理员验证
                if(Off.Security_Manage_Valid(StrName,StrCode))
                {
                    //管理员是否具有该权限
                    if(StrSet.IndexOf("0101")<0)
                        Response.Redirect("Error.aspx?Param=9001");
                }
                //其它情况都属非法
                else
                {
                    // Credentials that fail validation end the session before the redirect, so
                    // stale session values cannot be reused.
                    Session.Abandon();
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Session.Abandon();
                Response.Redirect("Login.aspx");
            }
        }
        private void Read_Info()
        {
            // Reads and updates both target the record keyed "0"; btn_Submit_Click uses the same
            // id.
            string StrId="0";

            SqlDataReader rdr=Sys.System_Parameter_Read(StrId);

            // If no row comes back, every control keeps its markup default, and the reader is
            // still closed below.
            if(rdr.Read())
            {
                //基本信息
                txt_WebName.Text=rdr["WebName"].ToString();
                txt_CloseInfo.Text=rdr["CloseInfo"].ToString();
                txt_WebDomain.Text=rdr["WebDomain"].ToString();
                txt_WebTitle.Text=rdr["WebTitle"].ToString();
                txt_CopyRight.Text=rdr["CopyRight"].ToString();
                txt_WebUrl.Text=rdr["WebUrl"].ToString();
                txt_MetaKeyword.Text=rdr["MetaKeyword"].ToString();
                txt_MetaDesc.Text=rdr["MetaDesc"].ToString();

                //联系信息
                txt_Phone.Text=rdr["Phone"].ToString();
                txt_Email.Text=rdr["Email"].ToString();
                txt_Msn.Text=rdr["Msn"].ToString();
                txt_Fax.Text=rdr["Fax"].ToString();
                txt_Address.Text=rdr["Address"].ToString();
                // Only the post code is trimmed, so whitespace stored around it does not show up
                // in the box.
                txt_PostCode.Text=rdr["PostCode"].ToString().Trim();
                txt_IcpCode.Text=rdr["IcpCode"].ToString();

                //邮件信息
                txt_MailFrom.Text=rdr["MailFrom"].ToString();
                txt_MailSmtp.Text=rdr["MailSmtp"].ToString();
                txt_MailUsername.Text=rdr["MailUsername"].ToString();
                txt_MailPassword.Text=rdr["MailPassword"].ToString();

                //网校信息
                txt_Payid.Text=rdr["Payid"].ToString();
                txt_Paykey.Text=rdr["Paykey"].ToString();
                txt_FmsServer.Text=rdr["FmsServer"].ToString();
                txt_VideoRecordPath.Text=rdr["VideoRecordPath"].ToString();
                txt_VideoRoomPath.Text=rdr["VideoRoomPath"].ToString();

                //开启关闭
                rbn_WebState1.Checked=true;
                // The first radio is checked by default and the second only when the stored value
                // renders as "False". Any other text, including an empty value from a null column,
                // keeps the site marked as open.
                if(rdr["WebState"].ToString()=="False")
                    rbn_WebState2.Checked=true;

                rbn_MailRegister1.Checked=true;
                // Same default-then-override pattern: "0" selects the second choice, while "1" or
                // any other value leaves the first. btn_Submit_Click writes these back as "1"/"0".
                if(rdr["MailRegister"].ToString()=="0")
                    rbn_MailRegister2.Checked=true;

                rbn_CompanyContact1.Checked=true;
                if(rdr["CompanyContact"].ToString()=="0")
                    rbn_CompanyContact2.Checked=true;

                //论坛集成控制标志
                string StrNull=rdr["BbsFlag"].ToString();
                // A null column skips selection and leaves the dropdown at its default item. A
                // non-null value must match one of the list's item values, or setting
                // SelectedValue throws.
                if(StrNull!=System.DBNull.Value.ToString())
                    ddl_BbsFlag.SelectedValue=StrNull;
            }
            rdr.Close();
        }
        /// <summary>
        /// Saves the form. The session check runs again here because a postback skips the one in
        /// Page_Load.
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            //身份验证
            Security_Check();

            // Same record id that Read_Info loads, so the update overwrites the row the form was
            // filled from.
            string StrID="0";
            string StrResult;

            //表单提交信息预处理
            string pWebName=Pub.ReplaceString(txt_WebName.Text.ToString());
            string pWebState;
            // Close info, meta keyword, meta description and the forum flag go through the rich
            // variant; the other fields use ReplaceString.
            string pCloseInfo=Pub.ReplaceRichString(txt_CloseInfo.Text.ToString());
            string pWebDomain=Pub.ReplaceString(txt_WebDomain.Text.ToString());
            string pWebTitle=Pub.ReplaceString(txt_WebTitle.Text.ToString());
            string pCopyRight=Pub.ReplaceString(txt_CopyRight.Text.ToString());
            string pWebUrl=Pub.ReplaceString(txt_WebUrl.Text.ToString());

            string pPhone=Pub.ReplaceString(txt_Phone.Text.ToString());
            string pEmail=Pub.ReplaceString(txt_Email.Text.ToString());
            string pMsn=Pub.ReplaceString(txt_Msn.Text.ToString());
            string pFax=Pub.ReplaceString(txt_Fax.Text.ToString());
            string pAddress=Pub.ReplaceString(txt_Address.Text.ToString());
            string pPostCode=Pub.ReplaceString(txt_PostCode.Text.ToString());
            string pIcpCode=Pub.ReplaceString(txt_IcpCode.Text.ToString());

            string pMailFrom=Pub.ReplaceString(txt_MailFrom.Text.ToString());
            string pMailSmtp=Pub.ReplaceString(txt_MailSmtp.Text.ToString());
            string pMailUsername=Pub.ReplaceString(txt_MailUsername.Text.ToString());
            string pMailPassword=Pub.ReplaceString(txt_MailPassword.Text.ToString());
            string pMailRegister;
            string pCompanyContact;

            string pVideoRecordPath=Pub.ReplaceString(txt_VideoRecordPath.Text.ToString());
            string pVideoRoomPath=Pub.ReplaceString(txt_VideoRoomPath.Text.ToString());

            string pPayid=Pub.ReplaceString(txt_Payid.Text.ToString());
            string pPaykey=Pub.ReplaceString(txt_Paykey.Text.ToString());
            string pFmsServer=Pub.ReplaceString(txt_FmsServer.Text.ToString());

            string pMetaKeyword=Pub.ReplaceRichString(txt_MetaKeyword.Text.ToString());
            string pMetaDesc=Pub.ReplaceRichString(txt_MetaDesc.Text.ToString());
            string pBbsFlag=Pub.ReplaceRichString(ddl_BbsFlag.SelectedValue.ToString());

            // Each pair defaults to its first choice and flips only if the second radio is
            // checked. WebState is written as "True"/"False" text, and the other two as "1"/"0",
            // matching the tests in Read_Info.
            pWebState="True";
            if(rbn_WebState2.Checked)
            {
                pWebState="False";
            }
            pMailRegister="1";
            if(rbn_MailRegister2.Checked)
            {
                pMailRegister="0";
            }
            pCompanyContact="1";
            if(rbn_CompanyContact2.Checked)
            {
                pCompanyContact="0";
            }
            // Every cleaned value is passed in a fixed positional order, so adding or moving a
            // field means changing both this call and the update method's parameter list.
            StrResult=Sys.System_Parameter_Update(StrID,pWebName,pWebState,pCloseInfo,
                pWebDomain,pWebTitle,pCopyRight,pWebUrl,pPhone,pEmail,pMsn,pFax,pAddress,
                pPostCode,pIcpCode,pMailFrom,pMailSmtp,pMailUsername,pMailPassword,
                pMailRegister,pCompanyContact,pPayid,pPaykey,pFmsServer,pVideoRecordPath,
                pVideoRoomPath,pMetaKeyword,pMetaDesc,pBbsFlag);

            // Any result other than "0" counts as success. The script shows an alert and then
            // reloads the current path with a fresh GET, so Read_Info shows the saved values. On
            // failure the posted values stay on the form and the message appears in lbl_Error.
            if(StrResult!="0")
                Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"';</script>");
            else
                lbl_Error.Text="<br>保存失败！请检测数据是否符合标准";
        }
    }
}
