/*
 * Takes a training request for a training account named by the Traid query value. The first load
 * reads the site settings, stopping with the closed-site text if the site is off. It then confirms
 * the account row exists and fills pub_Traid and pub_TrainName for the markup, or redirects to
 * error code 6001. On submit it collects title, course type, category, user type, head count, date
 * range, description and contact details, cleans each, and passes them to Train_Apply_Add. That
 * call's return code picks a confirmation script or an inline error.
 */
namespace DranoVio.Train.Browse
{
    using DranoVio.Components;
    using System;
    using System.Web.UI.WebControls;

    public class LessonApply : System.Web.UI.Page
    {
        /// <summary>
        /// Read by the markup and set only on the first load; a postback leaves them null.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_TrainName;
        public string pub_Traid;

        protected TextBox txt_Title;
        protected RequiredFieldValidator rfv_Title;
        protected RadioButtonList rbn_UserType;
        protected DropDownList ddl_Property;
        protected RequiredFieldValidator rfv_Property;
        protected DropDownList ddl_Type;
        protected RequiredFieldValidator rfv_Type;
        protected DropDownList ddl_Mans;
        protected TextBox txt_BeginDate;
        protected TextBox txt_EndDate;
        protected RequiredFieldValidator rfv_BeginDate;
        protected RequiredFieldValidator rfv_EndDate;
        protected TextBox txt_TrainDesc;
        protected RequiredFieldValidator rfv_TrainDesc;
        protected TextBox txt_Linkman;
        protected RequiredFieldValidator rfv_Linkman;
        protected TextBox txt_Phone;
        protected RequiredFieldValidator rfv_Phone;
        protected RegularExpressionValidator rev_Phone;
        protected TextBox txt_Email;
        protected RequiredFieldValidator rfv_Email;
        protected RegularExpressionValidator rev_Email;
        protected TextBox txt_Fax;
        protected TextBox txt_Mt;
        protected TextBox txt_Address;
        protected Button btn_Submit;
        protected Label lbl_Error;

        private Publics TorvevoCommon = new Publics();
        private Database TorvevoSQL = new Database();
        private Systems TorvevoParam = new Systems();
        private TrainDB TorvevoTrain = new TrainDB();

        public LessonApply()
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
        /// Same settings check as on the other browse pages; Response.End stops the request when
        /// WebState is "False".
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
            // Traid stays "0" unless it is present and IsNumeric accepts it.
            string strTraid = "0";
            if (Request.Params["Traid"] != null)
                if (TorvevoCommon.IsNumeric(Request.Params["Traid"].ToString()))
                    strTraid = TorvevoCommon.ReplaceString(Request.Params["Traid"].ToString());


            //检测并获取培训标识
            string strSQL;
            strSQL = "Select Traid,Username,TrainName From [bst_Train_Account] Where Traid=" + strTraid.ToString();
            System.Data.SqlClient.SqlDataReader TorvevoDataRead = TorvevoSQL.ReaderRow(strSQL);
            // A null reader means the account was not found, and the visitor is redirected before
            // the form can be used.
            if (TorvevoDataRead != null)
            {
                this.pub_Traid = TorvevoDataRead["Traid"].ToString();
                this.pub_TrainName = TorvevoDataRead["TrainName"].ToString();
                TorvevoDataRead.Close();
            }
            else
            {
                Response.Redirect("../../Public/Error.aspx?Param=6001&Prevurl=../../");
            }
        }

        protected void btn_Submit_Click(System.Object sender, System.EventArgs e)
        {
            string strReturnCode;
            string strTraid = "0";
            // Traid is read from the request again, because the fields set on the first load are
            // not kept across the postback.
            if (Request.Params["Traid"] != null)
                if (TorvevoCommon.IsNumeric(Request.Params["Traid"].ToString()))
                    strTraid = TorvevoCommon.ReplaceString(Request.Params["Traid"].ToString());

            string strTitle = TorvevoCommon.ReplaceString(txt_Title.Text.ToString());
            string strProperty = TorvevoCommon.ReplaceString(ddl_Property.SelectedValue.ToString());//课型
            string strType = TorvevoCommon.ReplaceString(ddl_Type.SelectedValue.ToString());//分类
            // SelectedValue is an empty string when no radio item is chosen, so an unselected user
            // type reaches Train_Apply_Add as "".
            string strUserType = TorvevoCommon.ReplaceString(rbn_UserType.SelectedValue.ToString());
            string strMans = TorvevoCommon.ReplaceString(ddl_Mans.SelectedValue.ToString());//人数
            // The dates are passed on as text and are not parsed on this page.
            string strBeginDate = TorvevoCommon.ReplaceString(txt_BeginDate.Text.ToString());
            string strEndDate = TorvevoCommon.ReplaceString(txt_EndDate.Text.ToString());
            // The description is the only field that goes through ReplaceRichString; the others
            // use ReplaceString.
            string strTrainDesc = TorvevoCommon.ReplaceRichString(txt_TrainDesc.Text.ToString());
            string strLinkman = TorvevoCommon.ReplaceString(txt_Linkman.Text.ToString());
            string strPhone = TorvevoCommon.ReplaceString(txt_Phone.Text.ToString());
            string strEmail = TorvevoCommon.ReplaceString(txt_Email.Text.ToString());
            string strFax = TorvevoCommon.ReplaceString(txt_Fax.Text.ToString());
            string strMt = TorvevoCommon.ReplaceString(txt_Mt.Text.ToString());
            string strAddress = TorvevoCommon.ReplaceString(txt_Address.Text.ToString());

            // The argument order must follow Train_Apply_Add. Here phone is followed by fax and
            // then email, unlike LessonAction, where email comes before fax.
            strReturnCode = TorvevoTrain.Train_Apply_Add(strTraid,
                                                        strTitle, strProperty, strType, strUserType, strMans
                                                        , strBeginDate, strEndDate, strTrainDesc
                                                        , strLinkman, strPhone, strFax, strEmail, strMt, strAddress);
            // Any code other than "0" counts as success: an alert, then a return to
            // TrainDetail.aspx for the same Traid. On "0" the form stays on screen with the
            // message in lbl_Error.
            if (strReturnCode != "0")
            {
                Response.Write("<script>alert('您的培训需求已成功提交到网站！');location.href='TrainDetail.aspx?Traid=" + strTraid + "';</script>");
            }
            else
            {
                lbl_Error.Text = "<br><br>提交失败！请检测您填写的数据是否符合标准";
            }
        }
    }
}
