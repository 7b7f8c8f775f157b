/*
 * Lists, adds, edits and deletes the Lang 2 add-on entries of one resume that belongs to the
 * signed-in person. Page_Load checks the session Subid on every request. Only on the first request
 * does it check the login, read the site parameters, bind the list, and then call SystemUtility.
 * SystemUtility confirms that the resume belongs to the person and uses the Action query value to
 * pick delete, edit or add mode. The Submit and Update handlers save through ResumeDB, stamp the
 * resume and account update dates, call Build_HtmlResume and redirect back with only Resid.
 */
using System;
using System.Data;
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
    /// Res_Resume_EnAddons 的摘要说明。
	/// </summary>
    public class Res_Resume_EnAddons : System.Web.UI.Page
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
        protected System.Web.UI.WebControls.DataList lit_MyAddons;
        protected System.Web.UI.WebControls.Label lbl_Operate;
        protected System.Web.UI.WebControls.DropDownList ddl_Topic;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Topic;
        protected System.Web.UI.WebControls.TextBox txt_AddonsDesc;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_AddonsDesc;
        protected System.Web.UI.WebControls.CheckBox chk_State;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        /// <summary>
        /// SystemUtility makes one of pan_Add and pan_Update visible, chosen by the Action query
        /// value.
        /// </summary>
        protected System.Web.UI.WebControls.Panel pan_Add;
        protected System.Web.UI.WebControls.Button btn_Update;
        protected System.Web.UI.WebControls.Label lbl_Error2;
        protected System.Web.UI.WebControls.Panel pan_Update;

        /// <summary>
        /// Publics声明。
        /// </summary>
        Publics bsPublic = new Publics();
        /// <summary>
        /// Database声明。
        /// </summary>
        Database data = new Database();
        /// <summary>
        /// Systems声明。
        /// </summary>
        Systems bsSystem = new Systems();
        /// <summary>
        /// ResumeDB声明。
        /// </summary>
        ResumeDB bsResume = new ResumeDB();

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load to the Load event; without it none of the
        /// first-request logic would run.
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
            // A missing Subid sends the visitor to the site index; otherwise pub_Subid is set for
            // SystemParameter and for the Build_HtmlResume calls in the handlers.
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
            // Only checks the login; the cleaned Resid is not parsed here and serves only to build
            // the Prevurl that brings the user back to this page after signing in.
            string vResid = "0";
            //判断参数resid是否有效
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                vResid = bsPublic.ReplaceString(Request.Params["Resid"].ToString());
            //判断session是否有效
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid="+vResid.ToString());
        }

        /// <summary>
        /// 获得Web系统参数。
        /// </summary>
        void SystemParameter()
        {
            // This local Systems instance is the one used below, not the bsSystem field.
            Systems bsSystem = new Systems();
            //查询参数
            SqlDataReader dr = bsSystem.System_Parameter_Title(pub_Subid);
            // A null reader leaves pub_WebName unset and the page carries on.
            if (dr != null)
            {   
                //是否关闭
                if (dr["WebState"].ToString() == "False")
                {
                    // Response.End stops the request here, so WebName is read only when the site
                    // is open.
                    System.Web.HttpContext.Current.Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    System.Web.HttpContext.Current.Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                dr.Close();
            }
        }

		/// <summary>
		/// SessionParameter runs on postbacks too because the button handlers need pub_Subid. The
		/// first-request steps run in order: the list is bound before SystemUtility, which may
		/// delete a row and redirect.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            //初始化SessionParameter
            SessionParameter();
            if (!this.Page.IsPostBack)
            {
                //保存被Response.Redirect函数带来的值
                InitParameter();
                //获得Web系统参数
                SystemParameter();

                //初始化列表内容
                DataBind(); 

                //由栏目判断权限
                SystemUtility();
            }
		}

        /// <summary>
        /// 首次打开页面读取模块参数
        /// </summary>
        void SystemUtility()
        {
            string vSql;
            string vPerid;
            string vUsername;
            string vResid = "0";
            string vAction;
            string vMid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                vResid = bsPublic.ReplaceString(Request.Params["Resid"].ToString());
            // TryParse leaves 0 on failure, so Resid=abc becomes "0" and Resid=0012 becomes "12".
            // The normalised number is what goes into the SQL below.
            long vResidValue;
            long.TryParse(vResid, out vResidValue);
            vResid = vResidValue.ToString();

            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                vMid = bsPublic.ReplaceString(Request.Params["Mid"].ToString());
            long vMidValue;
            long.TryParse(vMid, out vMidValue);
            vMid = vMidValue.ToString();

            // The Action match is case-sensitive: only "delete" and "update" are special, and any
            // other value, including none, selects add mode.
            if (Request.Params["Action"] != null)
                vAction = Request.Params["Action"].ToString();
            else
                vAction = "";

            //由Sessiond的保存值判断权限
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + vResid.ToString());

            // Reached only after the login redirect above, so both session values are present
            // here.
            vPerid = Session["Perid"].ToString();
            vUsername = Session["perUsername"].ToString();

            //判断参数resid是否有效
            vSql = "Select Resid From [bst_Person_Resume] Where Perid=" + vPerid.ToString() + " And Resid=" + vResid.ToString();
            // When ReaderFlag reports false for this Perid and Resid pair, the user goes to the
            // error page with Param=1001 and nothing below runs.
            if (!data.ReaderFlag(vSql))
            {
                Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
                Response.End();
            }

            //操作选项
            if (vAction == "delete")
            {
                // Only a return of "1" counts as a successful delete and triggers the follow-up
                // updates.
                string vReturn = bsResume.Person_Addons_Delete(vPerid, vResid, vMid);
                if (vReturn == "1")
                {
                    // If no Lang 2 add-on rows remain for this resume after the delete,
                    // EnStateAddons is reset to 0, the reverse of btn_Submit setting it to 1.
                    vSql = "Select Mid From [bst_Person_Addons] Where Lang=2 And Perid=" + vPerid.ToString() + " And Resid=" + vResid.ToString();
                    if (!data.ReaderFlag(vSql))
                    {
                        vSql = "Update [bst_Person_Resume] Set EnStateAddons=0 Where Perid=" + vPerid.ToString() + " And Resid=" + vResid.ToString();
                        data.UpdateData(vSql);
                    }
                
                    //最后的修改时间
                    vSql = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + vPerid.ToString() + " And Resid=" + vResid.ToString();
                    // Both the resume UpdateDate and the account ResumeUpdateDate are stamped, and
                    // then the resume HTML is rebuilt with the session Subid.
                    data.UpdateData(vSql);
                    vSql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + vPerid.ToString();
                    data.UpdateData(vSql);

                    //更新html
                    string vHtml = bsResume.Build_HtmlResume(vPerid, vResid, pub_Subid);
                }
                // The redirect drops Action and Mid, so the reload comes back in add mode whether
                // or not the delete succeeded.
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + vResid.ToString());
            }
            else if (vAction == "update")
            {
                //隐藏其它panel
                pan_Add.Visible = false;
                pan_Update.Visible = true;

                lbl_Operate.Text = "Edit Additional Info";

                // The row is looked up by Perid, Resid and Mid, so a Mid from another person's
                // resume returns nothing.
                SqlDataReader dr = bsResume.Person_Addons_Read(vPerid, vResid, vMid);
                // If no row matches this Mid for the person, the form is left empty.
                if (dr.Read())
                {
                    // A NULL or empty Topic leaves the drop-down at its default item.
                    if (dr["Topic"].ToString() != System.DBNull.Value.ToString())
                        ddl_Topic.SelectedValue = dr["Topic"].ToString();
                    txt_AddonsDesc.Text = dr["AddonsDesc"].ToString();
                    // State may come back as "1" or as a bit value rendered "True"; either one
                    // ticks the box.
                    chk_State.Checked = (dr["State"].ToString() == "1" || dr["State"].ToString() == "True");
                }
                dr.Close();
            }
            else
            {
                // Add mode is the fallback for any Action other than delete or update.
                pan_Add.Visible = true;
                pan_Update.Visible = false;

                lbl_Operate.Text = "Add Additional Info";
            }
        }

        /// <summary>
        /// 初始化列表内容。
        /// </summary>
		void DataBind()
		{
            // This private DataBind hides Page.DataBind, so the call in Page_Load binds only
            // lit_MyAddons rather than the whole control tree.
            string vSql;
            string vResid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                vResid = bsPublic.ReplaceString(Request.Params["Resid"].ToString());
            long vResidValue;
            long.TryParse(vResid, out vResidValue);
            vResid = vResidValue.ToString();

            //判断session是否有效
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + vResid.ToString());

            // vSql holds the Perid here, not SQL text.
            vSql = Session["Perid"].ToString();

            // "2" is the same language value as Lang=2 in SystemUtility and vLang in
            // btn_Submit_Click.
            DataView myDataView = bsResume.Person_Addons_List(vSql, vResid, "2");
            lit_MyAddons.DataSource = myDataView;
            lit_MyAddons.DataBind();

            myDataView.Dispose();
		}

        /// <summary>
        /// 求Topic和Orderid。
        /// </summary>
		protected void lit_MyAddons_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
            // Header, footer and separator items have no data row and are skipped.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lblOrderid = (Label)e.Item.FindControl("lbl_Orderid");
                Label lblTopic = (Label)e.Item.FindControl("lbl_Topic");

                // The topic code is taken by position as column 3 of the row, so it depends on the
                // column order returned by Person_Addons_List.
                string vTopic = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();

                // The shown number is the 1-based position in the list, not the row id: the third
                // item shows 3.
                lblOrderid.Text = Convert.ToString(e.Item.ItemIndex + 1);
                // Person_EnAddonsTopic turns the stored topic code into the text shown in the
                // list.
                lblTopic.Text = bsPublic.Person_EnAddonsTopic( vTopic );
            }
		}

        /// <summary>
        /// 新增记录。
        /// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
            //声明变量
            string vSubid = pub_Subid;
            string vPerid;
            string vUsername;
            string vSql;
            string vResid = "0";
            string vReturn;
            // New rows get Lang 2, so they show up in this page's list and in the EnStateAddons
            // check after a delete.
            string vLang = "2";

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                vResid = bsPublic.ReplaceString(Request.Params["Resid"].ToString());
            long vResidValue;
            long.TryParse(vResid, out vResidValue);
            vResid = vResidValue.ToString();

            //取当前Id
            if( Session["Perid"] == null || Session["perUsername"] == null )
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + vResid.ToString());

            vPerid = Session["Perid"].ToString();
            vUsername = Session["perUsername"].ToString();

            //从表单获得参数
            string vTopic = bsPublic.ReplaceString(ddl_Topic.SelectedValue.ToString());
            // The description goes through ReplaceRichString while the topic goes through
            // ReplaceString.
            string vAddonsDesc = bsPublic.ReplaceRichString(txt_AddonsDesc.Text.ToString());
            string vState = "1";
            if (!chk_State.Checked)
                vState = "0";

            //保存记录
            vReturn = bsResume.Person_Addons_Add(vPerid, vUsername, vResid, vTopic, vAddonsDesc, vLang, vState);
            
            // Any return other than "0" counts as success here, while the delete path needs
            // exactly "1".
            if (vReturn != "0")
            {
                //更新时间
                vSql = "Update [bst_Person_Resume] Set EnStateAddons=1,UpdateDate=Getdate() Where Perid=" + vPerid.ToString() + " And Resid=" + vResid.ToString();
                // A single statement marks the English add-ons section as filled and stamps the
                // resume update date.
                data.UpdateData(vSql);
                vSql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + vPerid.ToString();
                data.UpdateData(vSql);

                //更新html
                string vHtml = bsResume.Build_HtmlResume(vPerid, vResid, vSubid);
                // After a save the redirect reloads the list and resets the form to add mode. On
                // failure the page stays as it is, shows lbl_Error, and the list comes back from
                // view state.
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + vResid.ToString());
            }else
                 lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
		}

        /// <summary>
        /// Saves the edit form for the add-on whose Mid came in the query string, which the
        /// postback keeps from the Action=update link.
        /// </summary>
        protected void btn_Update_Click(object sender, System.EventArgs e)
        {
            //声明变量
            string vSubid = pub_Subid;
            string vPerid;
            string vUsername;
            string vSql;
            string vResid = "0";
            string vAddonsId = "0";
            string vReturn;

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                vResid = bsPublic.ReplaceString(Request.Params["Resid"].ToString());
            long vResidValue;
            long.TryParse(vResid, out vResidValue);
            vResid = vResidValue.ToString();

            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                vAddonsId = bsPublic.ReplaceString(Request.Params["Mid"].ToString());
            long vAddonsIdValue;
            long.TryParse(vAddonsId, out vAddonsIdValue);
            // A missing or non-numeric Mid becomes "0".
            vAddonsId = vAddonsIdValue.ToString();

            //取当前Id
            if( Session["Perid"] == null || Session["perUsername"] == null )
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + vResid.ToString());

            vPerid = Session["Perid"].ToString();
            vUsername = Session["perUsername"].ToString();

            //从表单获得参数
            string vTopic = bsPublic.ReplaceString(ddl_Topic.SelectedValue.ToString());
            string vAddonsDesc = bsPublic.ReplaceRichString(txt_AddonsDesc.Text.ToString());
            string vState = "1";
            if (!chk_State.Checked)
                vState = "0";

            //保存记录
            vReturn = bsResume.Person_Addons_Update(vPerid, vUsername, vResid, vAddonsId, vTopic, vAddonsDesc, vState);
            
            // EnStateAddons is left alone here because an edit does not change how many add-ons
            // exist.
            if (vReturn != "0")
            {
                //更新时间
                vSql = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + vPerid.ToString() + " And Resid=" + vResid.ToString();
                data.UpdateData(vSql);
                vSql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + vPerid.ToString();
                data.UpdateData(vSql);

                //更新html
                string vHtml = bsResume.Build_HtmlResume(vPerid, vResid, vSubid);
                // The redirect drops Action and Mid, so the page returns in add mode.
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + vResid.ToString());
            }else
                lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
        }
	}
}
