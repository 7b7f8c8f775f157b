/*
 * Takes sign-ups for one lesson of a training account, named by Traid and Mid in the query. The
 * first load reads the site settings, ending with the closed-site text when the site is off. It
 * then checks that the lesson exists in the lesson detail view and fills the public name fields
 * used by the markup; an unknown lesson goes to the error page with code 6002. On submit, each
 * form value is cleaned and handed with Traid and Mid to Train_Action_Add, whose return code picks
 * a confirmation script or an inline error.
 */
namespace DranoVio.Train.Browse
{
    using DranoVio.Components;
    using System;
    using System.Web.UI.WebControls;

    public class LessonAction : System.Web.UI.Page
    {
        /// <summary>
        /// Read by the markup and set only on the first load; a postback leaves them unset, because
        /// Page_Load skips both lookups then.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_TrainName;
        public string pub_LessonName;
        public string pub_Traid;

        protected TextBox txt_Realname;
        protected RequiredFieldValidator rfv_Realname;
        protected TextBox txt_CompanyName;
        protected RequiredFieldValidator rfv_CompanyName;
        protected TextBox txt_JobName;
        protected DropDownList ddl_Mans;
        protected TextBox txt_Phone;
        protected RequiredFieldValidator rfv_Phone;
        protected RegularExpressionValidator rev_Phone;
        protected RequiredFieldValidator rfv_Email;
        protected RegularExpressionValidator rev_Email;
        protected TextBox txt_Fax;
        protected TextBox txt_Email;
        protected TextBox txt_Mt;
        protected TextBox txt_Address;
        protected TextBox txt_Memo;
        protected Button btn_Submit;
        protected Label lbl_Error;
        protected DataList lit_LessonDetail;

        private Publics TorvevoCommon = new Publics();
        private Database TorvevoSQL = new Database();
        private TrainDB TorvevoTrain = new TrainDB();

        public LessonAction()
        {
        }

        protected override void OnInit(System.EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!(this.Page.IsPostBack))
            {
                Browse_Parameter_Title();

                Browse_InfoList();
            }
        }

        /// <summary>
        /// Reads the settings row with id "0"; when WebState is "False" it writes CloseInfo and
        /// ends the response before the lesson lookup runs.
        /// </summary>
        private void Browse_Parameter_Title()
        {
            string strSelfid = "0";

            Systems TorvevoConfig = new Systems();
            System.Data.SqlClient.SqlDataReader TorvevoDataRead = TorvevoConfig.System_Parameter_Title(strSelfid);
            if (TorvevoDataRead != null)
            {
                if (TorvevoDataRead["WebState"].ToString() == "False")
                {
                    Response.Write(TorvevoDataRead["CloseInfo"].ToString());
                    TorvevoDataRead.Close();
                    Response.End();
                }
                this.pub_WebName = TorvevoDataRead["WebName"].ToString();
                this.pub_WebDomain = TorvevoDataRead["WebDomain"].ToString();
                TorvevoDataRead.Close();
            }
        }

        private void Browse_InfoList()
        {
            // Both ids default to "0" and take the query value only when IsNumeric accepts it.
            string strTraid = "0";
            string strMid = "0";

            if (Request.Params["Traid"] != null)
                if (TorvevoCommon.IsNumeric(Request.Params["Traid"].ToString()))
                    strTraid = TorvevoCommon.ReplaceString(Request.Params["Traid"].ToString());

            if (Request.Params["Mid"] != null)
                if (TorvevoCommon.IsNumeric(Request.Params["Mid"].ToString()))
                    strMid = TorvevoCommon.ReplaceString(Request.Params["Mid"].ToString());

            //检测并获取课程标识
            string strSQL;
            strSQL = "Select Traid,Username,TrainName,LessonName From [bsv_Train_Browse_LessonDetail] Where Traid=" + strTraid.ToString() + "And Mid=" + strMid.ToString();
            System.Data.SqlClient.SqlDataReader TorvevoDataRead = TorvevoSQL.ReaderRow(strSQL);
            // A row must exist for this Traid and Mid pair; with no row the visitor is sent to the
            // error page with code 6002.
            if (TorvevoDataRead != null)
            {
                this.pub_Traid = TorvevoDataRead["Traid"].ToString();
                this.pub_TrainName = TorvevoDataRead["TrainName"].ToString();
                this.pub_LessonName = TorvevoDataRead["LessonName"].ToString();
                TorvevoDataRead.Close();
            }
            else
            {
                Response.Redirect("../../Public/Error.aspx?Param=6002&Prevurl=../../");
            }
        }

        /// <summary>
        /// Reads Traid and Mid from the request again, because the fields set on the first load are
        /// not kept across the postback.
        /// </summary>
        protected void btn_Submit_Click(System.Object sender, System.EventArgs e)
        {
            string strReturnCode;
            string strTraid = "0";
            string strMid = "0";

            if (Request.Params["Traid"] != null)
                if (TorvevoCommon.IsNumeric(Request.Params["Traid"].ToString()))
                    strTraid = TorvevoCommon.ReplaceString(Request.Params["Traid"].ToString());

            if (Request.Params["Mid"] != null)
                if (TorvevoCommon.IsNumeric(Request.Params["Mid"].ToString()))
                    strMid = TorvevoCommon.ReplaceString(Request.Params["Mid"].ToString());

            // Every text field goes through ReplaceString before it is stored.
            string strRealname = TorvevoCommon.ReplaceString(txt_Realname.Text.ToString());
            string strPhone = TorvevoCommon.ReplaceString(txt_Phone.Text.ToString());
            string strEmail = TorvevoCommon.ReplaceString(txt_Email.Text.ToString());
            string strFax = TorvevoCommon.ReplaceString(txt_Fax.Text.ToString());
            string strMt = TorvevoCommon.ReplaceString(txt_Mt.Text.ToString());
            string strCompanyName = TorvevoCommon.ReplaceString(txt_CompanyName.Text.ToString());
            string strJobName = TorvevoCommon.ReplaceString(txt_JobName.Text.ToString());
            string strMans = TorvevoCommon.ReplaceString(ddl_Mans.SelectedValue.ToString());
            string strAddress = TorvevoCommon.ReplaceString(txt_Address.Text.ToString());
            // The memo is the only field that goes through ReplaceRichString instead of
            // ReplaceString.
            string strMemo = TorvevoCommon.ReplaceRichString(txt_Memo.Text.ToString());

            // The argument order must match Train_Action_Add: the two ids, then name, phone,
            // email, fax, Mt, company, job, Mans, address and memo. Here email comes before fax.
            strReturnCode = TorvevoTrain.Train_Action_Add(strTraid, strMid,
                                                         strRealname, strPhone, strEmail, strFax, strMt, strCompanyName, strJobName, strMans, strAddress, strMemo);
            // Any return code other than "0" counts as success: the script shows an alert, then
            // sends the browser back to LessonDetail.aspx for the same Traid and Mid.
            if (strReturnCode != "0")
            {
                Response.Write("<script>alert('您的报名信息已成功提交到网站！');location.href='LessonDetail.aspx?Traid=" + strTraid + "&Mid=" + strMid + "';</script>");
            }
            else
            {
                // When the code is "0", the form stays on screen with this message in lbl_Error.
                lbl_Error.Text = "<br><br>提交失败！请检测您填写的数据是否符合标准";
            }
        }
    }
}
