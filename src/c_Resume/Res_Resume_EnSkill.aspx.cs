/*
 * Serves a page where a signed-in person edits the English skill text of one resume and a keep
 * flag shown as a checkbox. On first load, Page_Load checks the session and the site state, and
 * query_Read confirms the resume belongs to the person before filling both controls. The submit
 * button saves through Person_Resume_UpdateEnSkill. On result "1" it marks EnStateSkill, stamps
 * the account's resume date, rebuilds the static HTML and returns to the page through a script
 * alert.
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

namespace DranoVio.c_Resume
{
    public class Res_Resume_EnSkill : System.Web.UI.Page
    {
        #region ============Web 窗体设计器生成的代码===========

        private Publics publics = new Publics();
        private Database database = new Database();
        
        /// <summary>
        /// Set by systems_Parameter_Title, and only when the site is open.
        /// </summary>
        public string pub_WebName;   //公共变量 WEB名称
        /// <summary>
        /// Copied from Session["Subid"] on every request, postbacks included, for the HTML rebuild
        /// on save.
        /// </summary>
        public string pub_Subid;   //公共变量 站点ID

        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.CheckBox chk_SkillKeep;
        protected System.Web.UI.WebControls.TextBox txt_SkillDesc;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SkillDesc;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without a site ID in the session the visitor goes back to the site index and nothing
            // else runs.
            if (Session["Subid"] == null)
            { Response.Redirect("../Index.aspx"); }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                // Controls are filled only on first load, so a postback keeps the person's edits
                // for btn_Submit_Click.
                if (!this.Page.IsPostBack)
                {
                    Check_Users();
                    systems_Parameter_Title();
                    query_Read();
                }
            }
        }

        //核查用户有效性
        private void Check_Users()
        { 
            //初始化
            string strResid = "0";   //简历ID

            //参数定义及初始化
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { strResid = publics.ReplaceString(Request.Params["Resid"].ToString()); }   //检索取得参数

            // Resid is cleaned only for the return address, so login can send the person back to
            // this resume.
            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString()); }	
        }

        //系统参数设置 —— 标题
        private void systems_Parameter_Title()
        {   
            Components.Systems mySystems = new Components.Systems(); //参数分析类
            System.Data.SqlClient.SqlDataReader sdr = mySystems.System_Parameter_Title(pub_Subid);

            //记录检出
            if (sdr != null)
            {
                // When WebState is "False", the closing text is written, the reader is closed and
                // Response.End stops the page before the Close below.
                if (sdr["WebState"].ToString() == "False")
                {
                    Response.Write(sdr["CloseInfo"].ToString());
                    sdr.Close();
                    Response.End();
                }
                else
                {   pub_WebName = sdr["WebName"].ToString();  }

                //关闭游标
				sdr.Close();
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent hooks Page_Load to the Load event before base.OnInit runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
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
        #endregion

        #region ============普通函数===============

        //参数数值校验
        private string pub_CheckId(string strValue)
        {
            // A whole number comes back in canonical form ("007" gives "7"). Anything that fails
            // to parse as a long gives "0".
            long myValue;
            if (long.TryParse(strValue, out myValue))
            { return myValue.ToString(); }
            return "0";
        }

        #endregion

        #region ============用户函数=============

        //用户操作 —— 信息阅读
        private void query_Read()
        {
            //参数定义及初始化
            string strSQL;  
            string strPerid,strPerusername;
            string strResid = "0";   //简历ID

            //参数接收
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { strResid = pub_CheckId(publics.ReplaceString(Request.Params["Resid"].ToString())); }   //检索取得参数

            //参数检查
            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString()); }	
            else
            {
                 //参数初始化
                 strPerid = Session["Perid"].ToString();
                 strPerusername = Session["perUsername"].ToString();

                //简历有效性验证
                strSQL = "Select Resid From [bst_Person_Resume] Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                // A false ReaderFlag result for the person-and-resume query redirects to the error
                // page with code 1001 before any skill data is read.
                if (database.ReaderFlag(strSQL))
                {}
                else
                {
                    Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
                    Response.End();
                }

                 //读取简历技能信息
                 Components.ResumeDB myResume = new Components.ResumeDB();
                 // The reader is opened with person, user name and resume, and at most its first
                 // row fills the form.
                 System.Data.SqlClient.SqlDataReader sdr = myResume.Person_Resume_ReadSkill(strPerid,strPerusername,strResid);

                 //记录检出
                 if (sdr.Read())
                 {
                     //数据绑定
                     txt_SkillDesc.Text = sdr["enSkillDesc"].ToString();
                     // A null keep flag leaves the checkbox as it is. "0" clears it, and any other
                     // value ticks it.
                     if (sdr["enSkillKeep"].ToString()!=System.DBNull.Value.ToString())
                     { 
                        if (sdr["enSkillKeep"].ToString()=="0")
                        { chk_SkillKeep.Checked = false; }
                        else
                        { chk_SkillKeep.Checked = true; }
                     }	 

					//关闭游标
				 } 
				 sdr.Close();
            }
        }

        //信息的添加保存
        protected void btn_Submit_Click(object sender, EventArgs e)
        { 
            //参数定义及初始化
            string strResid = "0";   //简历ID
            // Page_Load runs before this handler, so the site ID is already set for the HTML
            // rebuild.
            string myWebName = pub_Subid; 
            string strSQL,strPerid,myState;

            //参数定义及初始化
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { strResid = pub_CheckId(publics.ReplaceString(Request.Params["Resid"].ToString())); }   //检索取得参数

            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString()); }	
            else
            {
                //参数初始化
                strPerid = Session["Perid"].ToString();

                //参数接收
                string stResumeSkill = publics.ReplaceRichString(txt_SkillDesc.Text.ToString());
                // The checkbox maps to "1" when ticked and "0" otherwise, which matches how
                // query_Read reads the flag back.
                string myKeepSkill = "0";

                if (chk_SkillKeep.Checked)
                {
                    myKeepSkill = "1"; 
                }      
                 
                //执行添加
                ResumeDB myResume = new ResumeDB();
                // Only a result of "1" counts as saved; anything else shows the error label.
                myState = myResume.Person_Resume_UpdateEnSkill(strPerid,strResid,stResumeSkill,myKeepSkill);
                if (myState == "1")   //添加成功
                {
                     //执行更新简历信息——简历附属信息完成状态
                     strSQL = "Update [bst_Person_Resume] Set EnStateSkill=1 Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                     // After saving, EnStateSkill is set to 1 and the account's resume update date
                     // is stamped.
                     database.UpdateData(strSQL);
                     //执行更新用户信息——简历更新日期
                     strSQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + strPerid.ToString();
                     database.UpdateData(strSQL);

                     //生成建简历的静态html页面
                     string myBuildHtml = myResume.Build_HtmlResume(strPerid,strResid,myWebName);
                     //执行成功，返回页面进行刷新
                     Response.Write("<script>alert('Save Succeed！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString() +"';</script>");    
                }
                else
                {
                    // On failure the text box and checkbox keep the person's input and only this
                    // message is added.
                    lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
                }
             }
        }

        #endregion
    }
    
}
