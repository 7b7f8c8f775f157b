/*
 * Edits the skills section of a member's resume, which is a description plus a SkillKeep flag
 * shown as a checkbox. The first GET runs Verdict_User, Manage_Parameter and Page_Bind in that
 * order. Page_Bind confirms through Perid and Resid that the resume is the member's, then fills
 * the form from Person_Resume_ReadSkill. On submit, btn_Submit_Click saves through
 * Person_Resume_UpdateSkill. Only when that returns "1" does it set StateSkill, stamp the account
 * update time, call Build_HtmlResume and reload this page; any other result shows an error in
 * lbl_Error.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Discuz.Forum;
using Components = DranoVio.Components;

#region Start
namespace DranoVio.Resume {
    public   class Res_Resume_Skill : System.Web.UI.Page  {
        public string pub_WebName;
        #region 局部类实例
        Components.Publics Functions = new Components.Publics();
        Components.Database Functions_dlo = new Components.Database();
        Components.ResumeDB Functions_rdb = new Components.ResumeDB();
        #endregion
        
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        /// <summary>
        /// Its checked state is stored as "1" or "0" in SkillKeep.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox chk_SkillKeep;
        protected System.Web.UI.WebControls.TextBox txt_SkillDesc;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SkillDesc;

        #region 初始化页面
        /// <summary>
        /// 初始化时事件
        /// </summary>
        protected override void OnInit(EventArgs e) {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// 组件初始化
        /// </summary>
        private void InitializeComponent(){    
            this.Load += new System.EventHandler(this.Page_Load);
        }       
        #endregion

        #region 页面加载
        /// <summary>
        /// 加载
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e){
            // Page_Bind runs only on the first request, so on a postback the posted text and
            // checkbox state reach btn_Submit_Click unchanged.
            if (!this.Page.IsPostBack) {
                //验证会员登录
                Verdict_User();
                //管理系统参数
                Manage_Parameter();
                //绑定简历
                Page_Bind();
            }
        }
        #endregion

        #region 过程:Verdict_User()
        /// <summary>
        /// 过程:Verdict_User() 判断当前用户是否已经登录
        /// </summary>
        private void Verdict_User() {
            //转向链接
            string strPrivurl = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "") {
                strPrivurl = Functions.ReplaceString(Request.Params["Resid"].ToString());
            }
            //判断登录情况
            if (Session["Perid"] == null || Session["perUsername"] == null) {
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strPrivurl.ToString() + "");
            }
        }
        #endregion

        #region 过程:Manage_Parameter()

        /// <summary>
        /// 过程:Manage_Parameter() 管理系统参数加载
        /// </summary>
        private void Manage_Parameter() {
            // 在此处放置用户代码以初始化页面
            int Pid = 0;
            Components.Systems Functions_stm = new Components.Systems();
            SqlDataReader Tmp_Reader;
            // With Pid 0 this fetches the site parameter row; a WebState of "False" ends the
            // response with CloseInfo before any resume data is read.
            Tmp_Reader = Functions_stm.System_Parameter_Title(Pid.ToString());
            if (Tmp_Reader != null) {
                if (Tmp_Reader["WebState"].ToString() == "False") {
                    Response.Write(Tmp_Reader["CloseInfo"].ToString());
                    Tmp_Reader.Close();
                    Response.End();
                }
                //--------------------该站名称
                pub_WebName = Tmp_Reader["WebName"].ToString();
                Tmp_Reader.Close();
            }
        }
        #endregion

        #region 过程:Page_Bind()
        /// <summary>
        /// 过程:Page_Bind()
        /// </summary>
        private void Page_Bind() {
            //定义变量
            string strSelect, Perid, _Username;
            string Resid = "0";
            long _ResidNumber;
            //初始化变量

            Components.ResumeDB Functions_rdb = new Components.ResumeDB();
            //--------------------取得简历ID
            if (Request.Params["Resid"] != null && long.TryParse(Request.Params["Resid"].ToString(), out _ResidNumber)) {
                // A Resid that does not parse as a long leaves "0", which the ownership query then
                // looks up.
                Resid = Functions.ReplaceString(Request.Params["Resid"].ToString());
            }
            //--------------------验证登录

            if (Session["Perid"] == null || Session["perUsername"] == null) {
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString() + "");
            }

            Perid = Session["Perid"].ToString();
            // The username goes to Person_Resume_ReadSkill together with Perid and Resid; this
            // page does not use it otherwise.
            _Username = Session["perUsername"].ToString();

            //验证简历作者
            strSelect = "Select Resid From [bst_Person_Resume] Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString() + "";
            if (!Functions_dlo.ReaderFlag(strSelect)) {
                Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
                Response.End();
            }

            // This reader is advanced with Read, so a resume with no stored skills row leaves the
            // description and checkbox at their markup defaults.
            SqlDataReader Dr_Data = Functions_rdb.Person_Resume_ReadSkill(Perid, _Username, Resid);

            if (Dr_Data.Read()) {
                txt_SkillDesc.Text = Dr_Data["SkillDesc"].ToString();

                // A NULL column prints as the empty string, which is what DBNull.Value.ToString()
                // returns, so a NULL SkillKeep leaves the checkbox as it is. Otherwise "0" clears
                // the checkbox and any other value checks it.
                if (Dr_Data["SkillKeep"].ToString() != System.DBNull.Value.ToString()) {
                    if (Dr_Data["SkillKeep"].ToString() == "0")
                        chk_SkillKeep.Checked = false;
                    else
                        chk_SkillKeep.Checked = true;
                }
            }
            // The reader is closed whether or not a row was found.
            Dr_Data.Close();

        }
        #endregion

        #region 过程:btn_Submit_Click()
        /// <summary>
        /// 过程:btn_Submit_Click()
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e) {
            //定义变量
            string strSelect, strResult;
            string strResFileName = "0";
            string Resid = "0";
            string Perid;
            string SkillDesc;
            string SkillKeep;
            long _ResidNumber;

            Components.ResumeDB Functions_rdb = new Components.ResumeDB();
            //--------------------取得简历ID
            if (Request.Params["Resid"] != null && long.TryParse(Request.Params["Resid"].ToString(), out _ResidNumber)) {
                // Resid is parsed again from the query string, so the save targets the resume
                // named in the page's URL.
                Resid = Functions.ReplaceString(Request.Params["Resid"].ToString());
            }
            //--------------------验证登录

            if (Session["Perid"] == null || Session["perUsername"] == null) {
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString() + "");
            }

            Perid = Session["Perid"].ToString();

            //定义变量
            SkillDesc = Functions.ReplaceRichString(txt_SkillDesc.Text.ToString());
            // SkillKeep is saved as "1" when the box is checked and "0" otherwise, which Page_Bind
            // maps back to the same checkbox state. The description goes through
            // ReplaceRichString, not the ReplaceString used on the other fields of these pages.
            SkillKeep = "0";
            if (chk_SkillKeep.Checked == true) {
                SkillKeep = "1";
            }

            //--------------------简历更新

            strResult = Functions_rdb.Person_Resume_UpdateSkill(Perid, Resid, SkillDesc, SkillKeep);

            //--------------------验证是否写入成功
            if (strResult == "1") {
                //--------------------更新简历完整度
                strSelect = "Update [bst_Person_Resume] Set StateSkill=1 Where Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString() + "";
                // StateSkill=1 marks the skills section as filled for this resume, and it is set
                // only after a save that returned "1".
                Functions_dlo.UpdateData(strSelect);

                //-------------------更新会员数据表最近更新时间
                strSelect = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString() + "";
                // The account's ResumeUpdateDate is then stamped. The page rebuild and the
                // redirect back to this page with the same Resid follow.
                Functions_dlo.UpdateData(strSelect);

                //-------------------生成静态页面
                strResFileName = Functions_rdb.Build_HtmlResume(Perid, Resid, strResFileName);

                //--------------------转向页面
                Response.Redirect("Res_Resume_Skill.aspx?Resid=" + Resid.ToString() + "");
            }
            else {
                // On any result other than "1", none of the follow-up updates run, and the member
                // stays on the page with this message.
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }
        }
        #endregion
    }
}
#endregion
