/*
 * Edits the skill description and the keep flag of one resume. Page_Load goes through the same
 * steps as the other resume pages: a channel check, a login check, the site-closed check, and then
 * loading on the first GET only. Get_Content confirms the resume belongs to the person, then reads
 * the section through ResumeDB.Person_Resume_ReadSkill. Submit saves through
 * Person_Resume_UpdateSkill. Only when that returns "1" does it set StateSkill, stamp the account,
 * rebuild the HTML resume and reload the page; any other return shows an error in lbl_Error.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Imaging;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
    public class Res_Resume_Skill : System.Web.UI.Page
    {
        #region 变量声明
        public string pub_WebName;		    //网站名称
        public string pub_Subid;            //网站频道编号

        protected Button btn_Submit; 
        protected Label lbl_Error;
        /// <summary>
        /// Bound to the SkillKeep column: "0" unchecks it and any other non-null value checks it;
        /// on save, checked is written as "1" and unchecked as "0".
        /// </summary>
        protected CheckBox chk_SkillKeep;
        protected TextBox txt_SkillDesc;
        protected RequiredFieldValidator rfv_SkillDesc;
        #endregion

        #region 对象声明
        Publics bll = new Publics();	            //公共函数
        Database data = new Database();	            //数据集
        #endregion
        #region 加载页面
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null) { Response.Redirect("../Index.aspx"); }
            else
            {
                // Set on postbacks too, since btn_Submit_Click copies it into Subid.
                pub_Subid = Session["Subid"].ToString();
                
                // Skipping the load on postback keeps the user's edits in the text box and check
                // box when the click handler reads them.
                if (!this.Page.IsPostBack)
                {
                    Check_Perid_And_PerUser();
                    GetParameter_Title();
                    Get_Content();
                }
            }
        }
        void Check_Perid_And_PerUser()
        {
            string Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "") { Resid = bll.ReplaceString(Request.Params["Resid"].ToString()); }

            if (Session["Perid"] == null || Session["perUsername"] == null) { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString()); }
        }
        void GetParameter_Title()
        {
            Systems sys = new Systems();
            SqlDataReader Dr = sys.System_Parameter_Title(pub_Subid);
            if (Dr != null)
            {
                // A closed site shows only CloseInfo; the response ends before any resume data is
                // read.
                if (Dr["WebState"].ToString() == "False") { Response.Write(Dr["CloseInfo"].ToString()); Dr.Close(); Response.End(); }
                pub_WebName = Dr["WebName"].ToString();
                Dr.Close();
            }
        }
        #endregion
        #region Web 窗体设计器生成的代码
        override protected void OnInit(System.EventArgs e)
        {
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }
        #endregion
        #region 读取页面内容
        void Get_Content()
        {
            String Sqlstr, Perid, Perusername, Resid = "0";
            ResumeDB resume = new ResumeDB();
            // A non-numeric or missing Resid leaves "0", which the ownership query below uses as
            // is.
            if (Request.Params["Resid"] != null && bll.IsNumeric(Request.Params["Resid"].ToString())) { Resid = bll.ReplaceString(Request.Params["Resid"].ToString()); }
            if (Session["Perid"] == null || Session["perUsername"] == null) { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString()); }
            Perid = Session["Perid"].ToString();
            Perusername = Session["perUsername"].ToString();

            Sqlstr = "Select Resid From [bst_Person_Resume] Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
            // Stops here unless a resume with this Resid belongs to the session's Perid.
            if (!data.ReaderFlag(Sqlstr)) { Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx"); Response.End(); }

            // Both the person id and the user name from session are passed along with Resid.
            SqlDataReader Dr = resume.Person_Resume_ReadSkill(Perid, Perusername, Resid);
            // Only the first row is used; with no row, the controls keep their defaults.
            if (Dr.Read())
            {
                txt_SkillDesc.Text = Dr["SkillDesc"].ToString();
                // A NULL SkillKeep converts to the same string as DBNull.Value, so the check box
                // is left untouched in that case.
                if (Dr["SkillKeep"].ToString() != System.DBNull.Value.ToString())
                {
                    // "0" unchecks the box; any other value, e.g. "1", checks it.
                    if (Dr["SkillKeep"].ToString() == "0") { chk_SkillKeep.Checked = false; }
                    else { chk_SkillKeep.Checked = true; }
                }
            }
            Dr.Close();
        }
        #endregion

        #region 保存专业技能
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string Subid = pub_Subid;			//特殊情况下防止Session丢失，导致无法写入文件错误
            String Resid = "0", Sqlstr, Perid, Perusername, Succeed;
            ResumeDB resume = new ResumeDB();
            if (Request.Params["Resid"] != null && bll.IsNumeric(Request.Params["Resid"].ToString())) { Resid = bll.ReplaceString(Request.Params["Resid"].ToString()); }
            if (Session["Perid"] == null || Session["perUsername"] == null) { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString()); }
            Perid = Session["Perid"].ToString();

            // The description goes through bll.ReplaceRichString rather than the ReplaceString
            // used for ids and plain names.
            String Skill = bll.ReplaceRichString(txt_SkillDesc.Text.ToString());
            String SkillKeep = "0";
            if (chk_SkillKeep.Checked) { SkillKeep = "1"; }

            Succeed = resume.Person_Resume_UpdateSkill(Perid, Resid, Skill, SkillKeep);
            // Only the exact string "1" counts as success; any other return, including null, takes
            // the error branch and writes nothing more.
            if (Succeed == "1")
            {
                // StateSkill is set to 1 only after the skill row has been saved.
                Sqlstr = "Update [bst_Person_Resume] Set StateSkill=1 Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
                data.UpdateData(Sqlstr);
                Sqlstr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString();
                data.UpdateData(Sqlstr);

                String HtmlName = resume.Build_HtmlResume(Perid, Resid, Subid);

                // Redirecting with the same Resid makes a fresh GET, so the form shows the values
                // just saved.
                Response.Redirect("Res_Resume_Skill.aspx?Resid=" + Resid.ToString());
            }
            else
            {
                // The error is shown inline and the page stays as posted, so the user's text is
                // not lost.
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }
        }
        #endregion
    }
}
