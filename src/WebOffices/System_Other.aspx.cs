/*
 * Lets an administrator edit the four site texts kept in a single row of bst_System_About, whose
 * Subid is 0. On first load the page turns on every feature of the four rich-text editors and
 * fills them from Systems.System_About_Read. On submit it builds one UPDATE statement for that
 * row. It reloads the page when the result is "1", or shows an error label otherwise.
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
    /// System_Other 的摘要说明。
    /// </summary>
    public class System_Other : System.Web.UI.Page
    {
        #region 控件声明
            protected FreeTextBoxControls.FreeTextBox txt_AboutUs;
            protected FreeTextBoxControls.FreeTextBox txt_Statement;
            protected FreeTextBoxControls.FreeTextBox txt_Service;
            protected FreeTextBoxControls.FreeTextBox txt_Contact;
            protected RequiredFieldValidator          rfv_AboutUs;
            protected RequiredFieldValidator          rfv_Statement;
            protected RequiredFieldValidator          rfv_Service;
            protected RequiredFieldValidator          rfv_Contact;
            protected Button                          btn_Submit;
            protected Label                           lbl_Error;
        #endregion

        #region 内部变量声明        
            /// <summary>
            /// Systems reads the text, Database writes it, and Offices checks the login.
            /// </summary>
            Publics       publics     = new Publics();
            Offices       officesB    = new Offices();
            Database      data        = new Database();
            Systems       systems     = new Systems();
        #endregion

        #region 加载页面
        /// <summary>
        /// The session is checked before anything else on every request. A failed check redirects
        /// away.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            //验证权限
            CheckUser();
            if(!Page.IsPostBack)
            {
                // The editor setup and the loading of the text run only on the first request. On a
                // postback the editors keep the text the user posted.
                txt_AboutUs.AutoConfigure=FreeTextBoxControls.AutoConfigure.EnableAll;
                txt_Statement.AutoConfigure=FreeTextBoxControls.AutoConfigure.EnableAll;
                txt_Service.AutoConfigure=FreeTextBoxControls.AutoConfigure.EnableAll;
                txt_Contact.AutoConfigure=FreeTextBoxControls.AutoConfigure.EnableAll;

                SystemOther_Show();
            }
        }

        //验证权限
        private void CheckUser()
        {
            if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string uName = Session["SuperName"].ToString();
                string uPwd  = Session["SuperCode"].ToString();
                string uSet  = Session["SuperSet"].ToString();
                if(officesB.Security_Manage_Valid(uName,uPwd))
                {
                    // Credentials that are valid but lack the "0102" permission go to the error
                    // page. Invalid or missing credentials clear the session and go to the login
                    // page.
                    if(uSet.IndexOf("0102") < 0) {Response.Redirect("Error.aspx?Param=9001");}
                }
                else
                {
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

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        #endregion

        #region 显示基本信息
        private void SystemOther_Show()
        {
            // The texts live in the fixed row whose id is "0", and btn_Submit_Click writes to that
            // same row.
            string str_N = "0";
            SqlDataReader dr = systems.System_About_Read(str_N);
            // When no row is found the editors stay empty. The reader is closed in either case.
            if(dr.Read())
            {
                txt_AboutUs.Text      = dr["AboutUs"].ToString();
                txt_Statement.Text    = dr["Statement"].ToString();
                txt_Service.Text      = dr["Service"].ToString();
                txt_Contact.Text      = dr["Contact"].ToString();
            }
            dr.Close();
        }
        #endregion

        #region 保存设置
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string str_N = "0";
            string str_G;            
            // Each single quote in the editor text is doubled, so a text such as O'Neil is stored
            // as entered. The WHERE clause targets the same row as SystemOther_Show.
            string str   = "Update [bst_System_About] Set AboutUs='"+txt_AboutUs.Text.ToString().Replace("'","''")+"',Statement='"+txt_Statement.Text.ToString().Replace("'","''")+"',Service='"+txt_Service.Text.ToString().Replace("'","''")+"',Contact='"+txt_Contact.Text.ToString().Replace("'","''")+"' Where Subid="+str_N.ToString();            
            str_G = data.UpdateDataResult(str);
            // UpdateDataResult returns a string, and only "1" counts as success. On success the
            // page reloads from CurrentExecutionFilePath, which drops any query string.
            if(str_G == "1") {Response.Write("<script>alert('保存成功！');location.href='"+ Request.CurrentExecutionFilePath.ToString() +"';</script>");}
            else             {lbl_Error.Text = "<br>保存失败！请检测数据是否符合标准";}        
        }
        #endregion
    }
}
