/*
 * Lets a person choose a display template for one of their resumes. On the first GET, the template
 * radio list is built from the template table before the resume dropdown is filled. The dropdown
 * lists the person's resumes with the most recently updated first. The page then selects one
 * resume, shows its name and checks the template stored for it; a person with no resumes sees
 * pan_UnResume instead. Picking another resume reloads the page with that Resid. Submit stores the
 * chosen template on the selected resume, rebuilds the HTML of every resume the person owns, and
 * then alerts and reloads.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
    public class Res_Resume_Template : System.Web.UI.Page
    {
        #region 变量声明
        public string pub_WebName;		    //网站名称
        public string pub_Subid;            //网站频道编号

        protected DropDownList ddl_Resume; 
        protected RadioButtonList rbn_Template; 
        protected Button btn_Submit; 
        /// <summary>
        /// Shown when the person has at least one resume; pan_UnResume is shown instead when they
        /// have none.
        /// </summary>
        protected Panel pan_Resume;
        protected Panel pan_UnResume;
        /// <summary>
        /// Shows the name of the resume whose template is being edited.
        /// </summary>
        protected Label lbl_CutResume;
        #endregion

        #region 对象声明
        Publics bll = new Publics();	            //公共函数
        Database data = new Database();	            //数据集
        ResumeDB resume = new ResumeDB();           //简历数据
        #endregion
        #region 加载页面
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null) { Response.Redirect("../Index.aspx"); }
            else
            {
                pub_Subid = Session["Subid"].ToString();

                if (!this.Page.IsPostBack)
                {
                    Check_Perid_And_PerUser();
                    GetParameter_Title();
                    // Get_Content_First must run before Get_Content: Get_Content can only select a
                    // template among the radio items that Get_Content_First adds.
                    Get_Content_First();
                    Get_Content();
                }
            }
        }
        void Check_Perid_And_PerUser()
        {
            string Resid = "0";
            if (Request.Params["Resid"] != null && bll.IsNumeric(Request.Params["Resid"].ToString())) { Resid = bll.ReplaceString(Request.Params["Resid"].ToString()); }

            if (Session["Perid"] == null || Session["perUsername"] == null) { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString()); }
        }
        void GetParameter_Title()
        {
            Systems sys = new Systems();
            SqlDataReader Dr = sys.System_Parameter_Title(pub_Subid);
            if (Dr != null)
            {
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
            String Sqlstr, Perid;
            String Resid = "0";
            // The resume shown: the first one listed, or the requested Resid if it is among this
            // person's resumes.
            String Defid = "0";

            if (Request.Params["Resid"] != null && bll.IsNumeric(Request.Params["Resid"].ToString())) { Resid = bll.ReplaceString(Request.Params["Resid"].ToString()); }
            if (Session["Perid"] == null || Session["perUsername"] == null) { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString()); }
            Perid = Session["Perid"].ToString();

            // Any row for this Perid switches on the resume panel; otherwise only the empty-state
            // panel is shown.
            Sqlstr = "Select Resid From [bst_Person_Resume] Where Perid=" + Perid;
            if (data.ReaderFlag(Sqlstr))
            {
                pan_Resume.Visible = true;
                pan_UnResume.Visible = false;

                Sqlstr = "Select Resid,ResumeName From [bst_Person_Resume] Where Perid=" + Perid.ToString() + " Order By UpdateDate Desc";
                SqlDataReader Dr = data.ReaderRows(Sqlstr);
                int i = 0;
                while (Dr.Read())
                {
                    ddl_Resume.Items.Add(new ListItem(Dr["ResumeName"].ToString(), Dr["Resid"].ToString()));
                    // Example: rows 9, 4, 7 in that order with ?Resid=4 give Defid 9 at the first
                    // row and then 4; with ?Resid=5, which is not in the list, Defid stays 9.
                    if (i == 0) { Defid = Dr["Resid"].ToString(); }
                    if (Resid == Dr["Resid"].ToString()) { Defid = Resid; }

                    i++;
                }
                Dr.Close();

                // Defid always comes from the person's own list, so this row is theirs.
                Sqlstr = "Select ResumeName,TemplateID From [bst_Person_Resume] Where Perid=" + Perid + " And Resid=" + Defid.ToString();
                Dr = data.ReaderRow(Sqlstr);
                if (Dr != null)
                {
                    // The selection is set only after the loop has added every resume item.
                    ddl_Resume.SelectedValue = Defid;
                    lbl_CutResume.Text = Dr["ResumeName"].ToString();
                    // Selects a template only when its TemplateID matches an item in the list;
                    // otherwise the default from Get_Content_First stays.
                    for (i = 0; i < rbn_Template.Items.Count; i++)
                    {
                        if (rbn_Template.Items[i].Value.ToString() == Dr["TemplateID"].ToString())
                        {
                            rbn_Template.SelectedValue = Dr["TemplateID"].ToString();
                        }
                    }
                }
                Dr.Close();
            }
            else
            {
                pan_Resume.Visible = false;
                pan_UnResume.Visible = true;
            }
        }
        void Get_Content_First()
        {
            // Loads every template row, with no ordering, as one radio item each.
            String Sqlstr = "Select Tid,TemplateName,StylePicture From [bst_Person_Template]";
            SqlDataReader Dr = data.ReaderRows(Sqlstr);
            while (Dr.Read())
            {
                // The item text embeds HTML: the template name, a line break and a 120×140 preview
                // image named by StylePicture; the item value is Tid.
                rbn_Template.Items.Add(new ListItem(Dr["TemplateName"].ToString() + "<br><img src=../Images/Resume/Template/" + Dr["StylePicture"].ToString() + " width=120 height=140>", Dr["Tid"].ToString()));
            }
            Dr.Close();
            // Preselects the item with value "1"; Get_Content replaces this when the resume's
            // TemplateID matches another item.
            rbn_Template.SelectedValue = "1";
        }
        #endregion

        #region 选择简历
        protected void ddl_Resume_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string Resid = ddl_Resume.SelectedValue.ToString();
            // Reloads with the chosen Resid, so the first-load path picks that resume and its
            // template.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
        }
        #endregion
        #region 提交简历模板
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            String Sqlstr, Perid;
            String Subid = pub_Subid;			//特殊情况下防止Session丢失，导致无法写入文件错误
            // Unlike the other redirects, this return URL carries no Resid.
            if (Session["Perid"] == null || Session["perUsername"] == null) { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString()); }
            Perid = Session["Perid"].ToString();

            String Resid = "0";
            // The Resid comes from the dropdown, not the query string; a non-numeric value leaves
            // "0", which matches no resume row.
            if (bll.IsNumeric(ddl_Resume.SelectedValue.ToString())) { Resid = bll.ReplaceString(ddl_Resume.SelectedValue.ToString()); }
            String Tid = rbn_Template.SelectedValue.ToString();

            // If no template is selected, SelectedValue is empty and the update is skipped, but
            // the HTML resumes are still rebuilt.
            if (bll.IsNumeric(Tid))
            {
                Tid = bll.ReplaceString(Tid);
                Sqlstr = "Update [bst_Person_Resume] Set TemplateID=" + Tid + " Where Perid=" + Perid + " And Resid=" + Resid.ToString();
                data.UpdateData(Sqlstr);
            }

            // Every resume this person owns is rebuilt, not only the one whose template changed.
            SqlDataReader Dr1 = data.ReaderRows("Select Resid From [bst_Person_Resume] Where Perid=" + Perid);
            while (Dr1.Read())
            {
                String HtmlName = resume.Build_HtmlResume(Perid, Dr1["Resid"].ToString(), Subid);
            }
            Dr1.Close();

            // A client-side alert confirms the save, then the browser reloads the page with the
            // same Resid.
            Response.Write("<script>alert('保存成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString() + "';</script>");
        }
        #endregion
    }
}
