/*
 * Edits the English appraisal and work-objective text of one resume that belongs to the signed-in
 * person. Page_Load checks the session Subid on every request. On the first request it checks the
 * login and site state, and DataBind then confirms ownership and fills the two text boxes. Submit
 * saves both texts, marks the appraisal section done, recomputes EnResumeLevel, stamps the account
 * update date, rebuilds the HTML resume, and reloads the page through a script alert.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
	/// <summary>
	/// ResEnAppraise 的摘要说明。
	/// </summary>
	public class Res_Resume_EnAppraise : System.Web.UI.Page
	{
        /// <summary>
        /// Web站点名称变量。
        /// </summary>
        public string pub_WebName;
        /// <summary>
        /// Subid栏目变量。
        /// </summary>
        public string pub_Subid;

        /// <summary>
        /// 服务器控件声明。
        /// </summary>
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.TextBox txt_Appraise;
        protected System.Web.UI.WebControls.TextBox txt_WorkObject;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Appraise;

        /// <summary>
        /// Publics声明。
        /// </summary>
        Publics bsPublic = new Publics();
        /// <summary>
        /// Database声明。
        /// </summary>
        Database data = new Database();

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load to the Load event before the base Init work runs.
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

        /// <summary>
        /// 初始化SessionParameter。
        /// </summary>
        void SessionParameter()
        {
            // A missing Subid sends the visitor to the site index; pub_Subid is needed later by
            // SystemParameter and Build_HtmlResume.
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
                pub_Subid = Session["Subid"].ToString();
        }

        /// <summary>
        /// 保存被Response.Redirect函数带来的值。
        /// </summary>
        void InitParameter()
        {
            // Resid is cleaned but not parsed here; it serves only in the login return URL.
            string vResid = "0";
            //判断参数resid是否有效
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                vResid = bsPublic.ReplaceString(Request.Params["Resid"].ToString());

            //判断session是否有效
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + vResid.ToString());
        }

        /// <summary>
        /// 获得Web系统参数。
        /// </summary>
        void SystemParameter()
        {
            Systems bsSystem = new Systems();
            //查询参数
            SqlDataReader dr = bsSystem.System_Parameter_Title(pub_Subid);
            // A null reader leaves pub_WebName unset and the page carries on.
            if (dr != null)
            {   
                //是否关闭
                if (dr["WebState"].ToString() == "False")
                {
                    System.Web.HttpContext.Current.Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    // Response.End stops the request here, so WebName is read only when the site
                    // is open.
                    System.Web.HttpContext.Current.Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                dr.Close();
            }
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            //初始化SessionParameter
            SessionParameter();
            // On postbacks the text boxes keep the user's input from view state instead of being
            // reloaded.
            if (!this.Page.IsPostBack)
            {
                //保存被Response.Redirect函数带来的值
                InitParameter();
                //获得Web系统参数
                SystemParameter();

                //获得数据
                DataBind();
            }
        }

        /// <summary>
        /// 初始化评价内容。
        /// </summary>
        void DataBind()
        {
            // This private DataBind hides Page.DataBind, so the call in Page_Load runs only this
            // method.
            string vSql;
            string vPerid;
            string vUsername;
            string vResid = "0";

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                vResid = bsPublic.ReplaceString(Request.Params["Resid"].ToString());
            // A non-numeric Resid becomes 0; for example, "7x" fails to parse and becomes "0".
            long vResidValue;
            long.TryParse(vResid, out vResidValue);
            vResid = vResidValue.ToString();

            //判断session是否有效
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + vResid.ToString());

            vPerid = Session["Perid"].ToString();
            vUsername = Session["perUsername"].ToString();

            //判断参数resid是否有效
            vSql = "Select Resid From [bst_Person_Resume] Where Perid=" + vPerid.ToString() + " And Resid=" + vResid.ToString();
            // When ReaderFlag reports false for this Perid and Resid pair, the user goes to the
            // error page with Param=1001.
            if (!data.ReaderFlag(vSql))
            {
                Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
                Response.End();
            }

            ResumeDB bsResume = new ResumeDB();
            SqlDataReader dr = bsResume.Person_Resume_ReadAppraise(vPerid, vUsername, vResid);
            // If no row comes back, the text boxes stay empty.
            if (dr.Read())
            {
                // The E-prefixed columns are loaded, matching the EnAppraise text saved by
                // btn_Submit_Click.
                txt_Appraise.Text = dr["EnAppraise"].ToString();
                txt_WorkObject.Text = dr["EnWorkObject"].ToString();

            }
            dr.Close();
        }

        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            //声明变量
            string vSubid = pub_Subid;
            string vPerid;
            string vSql;
            string vResid = "0";
            string vReturn;

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                vResid = bsPublic.ReplaceString(Request.Params["Resid"].ToString());
            long vResidValue;
            long.TryParse(vResid, out vResidValue);
            vResid = vResidValue.ToString();

            //取当前Id
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + vResid.ToString());

            vPerid = Session["Perid"].ToString();

            //从表单获得参数
            string vAppraise = bsPublic.ReplaceRichString(txt_Appraise.Text.ToString());
            // Both texts go through ReplaceRichString before saving.
            string vWorkObject = bsPublic.ReplaceRichString(txt_WorkObject.Text.ToString());

            //更新记录
            ResumeDB bsResume = new ResumeDB();
            vReturn = bsResume.Person_Resume_UpdateEnAppraise(vPerid, vResid, vAppraise, vWorkObject);

            // Only a return of "1" counts as success.
            if (vReturn == "1")
            {
                //更新状态
                vSql = "Update [bst_Person_Resume] Set EnStateAppraise=1 Where Perid=" + vPerid.ToString() + " And Resid=" + vResid.ToString();
                // Setting EnStateAppraise first means the level sum below already counts this
                // section.
                data.UpdateData(vSql);

                //更新简历状态
                vSql = "Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid=" + vPerid.ToString() + " And Resid=" + vResid.ToString();
                // EnResumeLevel is the sum of five section flags: with Basic, Educate and Appraise
                // at 1 and WishJob and Work at 0, the level becomes 3.
                data.UpdateData(vSql);
    
                //更新时间
                vSql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + vPerid.ToString();
                // Here only the account ResumeUpdateDate is stamped; this handler sets no
                // UpdateDate on the resume row.
                data.UpdateData(vSql);

                //更新html
                string vHtml = bsResume.Build_HtmlResume( vPerid, vResid, vSubid );

                // The script shows an alert and then loads the page again as a fresh GET, so
                // DataBind re-reads the saved text. No Response.End follows, so the rest of the
                // page still renders after the script.
                Response.Write("<script>alert('Save Succeed！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + vResid.ToString() + "';</script>");
            }
            else
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
        }
	}
}
