/*
 * Collects visitor feedback. On the first request it runs the site-open check and records the site
 * name. The submit button passes each form field through Publics, then hands the values to
 * Offices.Other_Feedback_Add with a spare type of 0. That call returns a string result, which
 * picks either a success alert or an error label.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.About
{
    public class Feedback : Page
    {
        public string pub_WebName;
        public string pub_TypeName;

        protected DropDownList ddl_Typeid;
        protected RequiredFieldValidator rfv_Typeid;
        protected TextBox txt_Memo;
        protected RequiredFieldValidator rfv_Memo;
        protected TextBox txt_Realname;
        protected RequiredFieldValidator rfv_Realname;
        protected TextBox txt_Email;
        protected RequiredFieldValidator rfv_Email;
        protected RegularExpressionValidator rev_Email;
        protected TextBox txt_Phone;
        protected TextBox txt_QQ;
        protected Button btn_Submit;
        protected Label lbl_Error;

        private Publics BLLPublic = new Publics();
        private Offices BLLOffice = new Offices();

        public Feedback()
        {

        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Only the first request checks the site state; postbacks go straight to the click
            // handler.
            if (!Page.IsPostBack)
                System_Params();
        }

        private void System_Params()
        {
            int id = 0;
            Systems BLLSystem = new Systems();
            SqlDataReader rdr = BLLSystem.System_Parameter_Title(id.ToString());
            if (rdr != null)
            {
                if (rdr["WebState"].ToString() == "False")
                {
                    // The close notice is copied out before the reader is closed, so the value is
                    // read while the reader can still supply columns; Response.End then stops the
                    // page.
                    string closeInfo = rdr["CloseInfo"].ToString();
                    rdr.Close();
                    Response.Write(closeInfo);
                    Response.End();
                }

                pub_WebName = rdr["WebName"].ToString();
                rdr.Close();
            }
        }

        #region Web Form 设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            string add_Result;

            // The spare type is always sent as 0 from this form.
            string pub_SpareType = "0";
            // The real name is passed in the unit position of Other_Feedback_Add; each plain field
            // goes through ReplaceString, while the memo alone uses ReplaceRichString.
            string add_Unit = BLLPublic.ReplaceString(txt_Realname.Text.ToString());
            string add_Phone = BLLPublic.ReplaceString(txt_Phone.Text.ToString());
            string add_Email = BLLPublic.ReplaceString(txt_Email.Text.ToString());
            string add_QQ = BLLPublic.ReplaceString(txt_QQ.Text.ToString());
            string add_TypeId = BLLPublic.ReplaceString(ddl_Typeid.SelectedValue.ToString());
            string add_Contact = BLLPublic.ReplaceRichString(txt_Memo.Text.ToString());

            add_Result = BLLOffice.Other_Feedback_Add(add_Unit, add_Phone, add_Email, add_QQ, add_TypeId, add_Contact, pub_SpareType);
            // Any result other than the string 0 counts as success: the script shows an alert and
            // reloads Feedback.aspx, which empties the form. A result of 0 leaves the entered
            // values in place and shows the error label.
            if (add_Result != "0")
                Response.Write("<script>alert('您的反馈信息已成功提交的网站！');location.href='Feedback.aspx';</script>");
            else
                lbl_Error.Text = "操作失败！请检测您的数据是否合法";

        }
    }
}
