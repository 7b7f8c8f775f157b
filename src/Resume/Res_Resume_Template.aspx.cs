/*
 * Lets a member choose the display template for one of their resumes. The first GET runs
 * Verdict_User, Manage_Parameter, Page_BindSelect and Page_Bind in that order; Page_BindSelect has
 * to fill rbn_Template before Page_Bind can select the resume's saved TemplateID among its items.
 * Page_Bind shows pan_UnResume when the member has no resume; otherwise it lists their resumes
 * newest first in ddl_Resume and picks the requested Resid or the most recently updated one.
 * Changing the drop-down reloads the page for that resume, and btn_Submit_Click stores the chosen
 * Tid, calls Build_HtmlResume and confirms with a script alert.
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
    public   class Res_Resume_Template : System.Web.UI.Page  {
        public string pub_WebName;
        #region 局部类实例
        Components.Publics Functions = new Components.Publics();
        Components.Database Functions_dlo = new Components.Database();
        Components.ResumeDB Functions_rdb = new Components.ResumeDB();
        #endregion

        /// <summary>
        /// Holds the member's resumes, with ResumeName as the text and Resid as the value; the
        /// submit handler reads the selected value to find the resume to update.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddl_Resume;
        protected System.Web.UI.WebControls.RadioButtonList rbn_Template;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Panel pan_Resume;
        protected System.Web.UI.WebControls.Panel pan_UnResume;
        protected System.Web.UI.WebControls.Label lbl_CutResume;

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
            // Page_BindSelect must run before Page_Bind, because selecting the stored TemplateID
            // requires the template items to exist already.
            if (!this.Page.IsPostBack) {
                //验证会员登录
                Verdict_User();
                //管理系统参数
                Manage_Parameter();
                //绑定选择简历
                Page_BindSelect();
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
            // This page validates Resid with IsNumeric, not with the long.TryParse used on the
            // other resume pages.
            if (Request.Params["Resid"] != null && Functions.IsNumeric(Request.Params["Resid"].ToString())) {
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
            string strSelect, Perid;
            string Resid = "0";
            // The "0" default survives only if the listing query returns no rows.
            string _SelectedValue = "0";
            //初始化变量

            //--------------------加载选择简历
            if (Request.Params["Resid"] != null && Functions.IsNumeric(Request.Params["Resid"].ToString())) {
                Resid = Functions.ReplaceString(Request.Params["Resid"].ToString());
            }
            //--------------------验证登录

            if (Session["Perid"] == null || Session["perUsername"] == null) {
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString() + "");
            }

            Perid = Session["Perid"].ToString();


            //判断该会员有无简历，有直接显示简历层
            strSelect = "Select Resid From [bst_Person_Resume] Where Perid=" + Perid + "";
            // Any resume for this Perid shows the picker panel; a member with none sees only
            // pan_UnResume.
            if (Functions_dlo.ReaderFlag(strSelect)) {
                pan_Resume.Visible = true;
                pan_UnResume.Visible = false;

                //加载选择简历
                strSelect = "Select Resid,ResumeName From [bst_Person_Resume] Where Perid=" + Perid.ToString() + " Order By UpdateDate Desc";
                SqlDataReader Dr_Data = Functions_dlo.ReaderRows(strSelect);
                // Counts rows, so the first row, which has the latest UpdateDate, becomes the
                // fallback selection.
                int Variable = 0;
                while (Dr_Data.Read()) {
                    ddl_Resume.Items.Add(new ListItem(Dr_Data["ResumeName"].ToString(), Dr_Data["Resid"].ToString()));

                    // For example, with resumes 7, 5 and 3 in that order and Resid=3 in the query
                    // string, _SelectedValue becomes 7 on the first row and 3 on the third. With
                    // Resid=9, which is not one of the member's resumes, it stays 7.
                    if (Variable == 0) {
                        _SelectedValue = Dr_Data["Resid"].ToString();
                    }
                    // The values are compared as text, so the query value must match the printed
                    // id exactly; for instance, "07" does not match 7.
                    if (Resid == Dr_Data["Resid"].ToString()) {
                        _SelectedValue = Resid;
                    }

                    Variable++;
                }
                Dr_Data.Close();

                //加载简历
                strSelect = "Select ResumeName,TemplateID From [bst_Person_Resume] Where Perid=" + Perid + " And Resid=" + _SelectedValue.ToString() + "";
                // The chosen resume is read again by _SelectedValue so that the drop-down,
                // lbl_CutResume and the template choice all describe the same resume.
                Dr_Data = Functions_dlo.ReaderRow(strSelect);
                if (Dr_Data != null) {
                    ddl_Resume.SelectedValue = _SelectedValue;
                    lbl_CutResume.Text = Dr_Data["ResumeName"].ToString();

                    // The loop assigns SelectedValue only when an item with the stored TemplateID
                    // exists, because setting a value missing from the list throws. An unknown
                    // TemplateID therefore keeps the default "1".
                    for (int i = 0; i < rbn_Template.Items.Count; i++) {
                        if (rbn_Template.Items[i].Value.ToString() == Dr_Data["TemplateID"].ToString()) {
                            rbn_Template.SelectedValue = Dr_Data["TemplateID"].ToString();
                        }
                    }
                }
                Dr_Data.Close();

            } else {
                pan_Resume.Visible = false;
                pan_UnResume.Visible = true;
            }
        }
        #endregion

        #region 过程:Page_BindSelect()
        /// <summary>
        /// 过程:Page_BindSelect() 绑定简历模版选择
        /// </summary>
        private void Page_BindSelect() {
            //绑定简历模版选择
            string SqlTmp_Select = "Select Tid,TemplateName,StylePicture From [bst_Person_Template]";
            SqlDataReader Dr_Data = Functions_dlo.ReaderRows(SqlTmp_Select);
            while (Dr_Data.Read()) {
                // Each option's text is the template name followed by markup for a 120 by 140
                // preview image named by StylePicture, and its value is Tid.
                rbn_Template.Items.Add(new ListItem(Dr_Data["TemplateName"].ToString() + "<br><img src=../Images/Resume/Template/" + Dr_Data["StylePicture"].ToString() + " width=120 height=140>", Dr_Data["Tid"].ToString()));
            }
            Dr_Data.Close();
            // Template "1" is the default choice; setting SelectedValue requires an item with Tid
            // 1 among the loaded templates, otherwise it throws.
            rbn_Template.SelectedValue = "1"; //默认为第一个模版
        }
        #endregion

        #region 事件:ddl_Resume_SelectedIndexChanged
        /// <summary>
        /// 事件:ddl_Resume_SelectedIndexChanged
        /// </summary>
        protected void ddl_Resume_SelectedIndexChanged(object sender, System.EventArgs e) {
            string _Resume = ddl_Resume.SelectedValue.ToString();
            // The handler redirects, so Page_Bind runs again on a fresh GET with the chosen Resid,
            // and the label and template choice follow that resume.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + _Resume.ToString() + "");
        }
        #endregion

        #region 过程:btn_Submit_Click()
        /// <summary>
        /// 过程:btn_Submit_Click()
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e) {
            //定义变量
            string strSelect;
            string strResFileName = "0";
            string Resid;
            string Perid;
            string Tid;

            //--------------------验证登录

            if (Session["Perid"] == null || Session["perUsername"] == null) {
                // This return path carries no Resid, unlike the other login redirects on these
                // pages.
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }

            Perid = Session["Perid"].ToString();

            //定义变量
            Resid = Functions.ReplaceString(ddl_Resume.SelectedValue.ToString());
            // Both values come from controls that Page_Bind and Page_BindSelect filled from the
            // database; Tid is placed in the UPDATE without quotes.
            Tid = Functions.ReplaceString(rbn_Template.SelectedValue.ToString());

            //--------------------简历更新
            strSelect = "Update [bst_Person_Resume] Set TemplateID=" + Tid + " Where Perid=" + Perid + " And Resid=" + Resid.ToString() + "";
            // The WHERE clause on Perid as well as Resid limits the change to the member's own
            // resume. After Build_HtmlResume, the response is a script that alerts and reloads
            // this page for the same Resid, not a server redirect.
            Functions_dlo.UpdateData(strSelect);

            //-------------------生成静态页面
            strResFileName = Functions_rdb.Build_HtmlResume(Perid, Resid, strResFileName);
            
            //--------------------转向页面
            Response.Write("<script>alert('保存成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString() + "';</script>");
        }
        #endregion
    }
}
#endregion
