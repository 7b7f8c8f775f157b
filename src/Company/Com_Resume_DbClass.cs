/*
 * Lets a logged-in company maintain the categories of its resume database, scoped by the Comid
 * held in session. On the first GET, Page_Load checks the session and permission, loads the site
 * parameters, binds the category list, and then acts on the Action query value. That value can
 * delete a category, prefill the edit panel, or show the add panel. The Submit and Update buttons
 * post back to insert or rename a category. Every write ends with a redirect to the bare page
 * path, which drops the query string, so the next load rebinds the list and shows the add panel
 * again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using DranoVio.Components;

namespace DranoVio.Company
{
    public class Com_Resume_DbClass : System.Web.UI.Page
    {
        /// <summary>
        /// Filled by Get_Parameter from the site parameter row; these stay null when no reader
        /// comes back.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;

        protected System.Web.UI.WebControls.Label lbl_Operate;
        protected System.Web.UI.WebControls.TextBox txt_ClassName;

        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ClassName;

        protected System.Web.UI.WebControls.Button btn_Submit;

        protected System.Web.UI.WebControls.Label lbl_Error;

        protected System.Web.UI.WebControls.Panel pan_Add;
        protected System.Web.UI.WebControls.Button btn_Update;

        protected System.Web.UI.WebControls.Label lbl_Error2;

        protected System.Web.UI.WebControls.Panel pan_Update;

        protected System.Web.UI.WebControls.DataList lit_DbClass;

        Publics bll = new DranoVio.Components.Publics();
        /// <summary>
        /// Runs the SQL text built in this class; every query here is filtered by the session
        /// Comid, so a company only touches its own rows.
        /// </summary>
        Database doSql = new DranoVio.Components.Database();
        CompanyDB comDb = new DranoVio.Components.CompanyDB();

        /// <summary>
        /// Order matters: the session check must redirect before anything reads Session values, and
        /// the list is bound before Get_Param so a delete's redirect produces a fresh listing. None
        /// of this runs on postback, where the button handlers do the work.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                Check_Users();
                Get_Parameter();
                Get_ResumeDbClass();
                Get_Param();
            }
        }
        /// <summary>
        /// Response.Redirect ends the response, so the session values read below are only reached
        /// when all four keys exist.
        /// </summary>
        void Check_Users()
        {
            //读取用户权限
            if ((Session["Comid"] == null) || (Session["comUsername"] == null) || (Session["comSetting"] == null) || (Session["comTerm"] == null))
            {
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string comSetting;
            string comTerm;
            comSetting = Session["comSetting"].ToString();
            comTerm = Session["comTerm"].ToString();
            // The page needs "16" to appear somewhere in comSetting and comTerm to be anything
            // other than "0"; otherwise the user is sent to the shared error page.
            if ((comSetting.IndexOf("16") < 0) || (comTerm == "0"))
            {
                Response.Redirect("../Public/Error.aspx?Param=2916&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            }
        }
        /// <summary>
        /// Reads the parameter row for account id 0. A false WebState prints CloseInfo and ends the
        /// response, so nothing after this runs while the site is closed.
        /// </summary>
        private void Get_Parameter()
        {
            int accid = 0;
            Systems sys = new DranoVio.Components.Systems();
            SqlDataReader srd = sys.System_Parameter_Title(accid.ToString());
            if (srd != null)
            {
                if (srd["WebState"].ToString() == "False")
                {
                    Response.Write(srd["CloseInfo"].ToString());
                    srd.Close();
                    Response.End();
                }
                pub_WebName = srd["WebName"].ToString();
                pub_WebDomain = srd["WebDomain"].ToString();
                srd.Close();
            }
        }
        override protected void OnInit(EventArgs e)
        {
            // Page_Load runs only because it is attached here, before base.OnInit raises Init.
            this.Load += new System.EventHandler(Page_Load);
            base.OnInit(e);
        }
        private void Get_Param()
        {
            string SqlStr;
            string usercase = "";
            string ComidTemp;
            string UsernameTemp;
            string cidTemp = "0";
            // Cid stays "0" unless it is present, non-empty and numeric, so a missing or malformed
            // id matches no category.
            if (Request.Params["Cid"] != null)
            {
                if ((Request.Params["Cid"].ToString() != "") && bll.IsNumeric(Request.Params["Cid"].ToString()))
                {
                    cidTemp = bll.ReplaceString(Request.Params["Cid"].ToString());
                }
            }
            if (Request.Params["Action"] != null)
            {
                usercase = Request.Params["Action"].ToString();
            }
            if ((Session["Comid"] == null) || (Session["comUsername"] == null))
            {
                Response.Redirect("../Company/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
            ComidTemp = Session["Comid"].ToString();
            UsernameTemp = Session["comUsername"].ToString();
            // Deleting a category clears Classid to 0 on every resume that pointed at it, so those
            // resumes become uncategorised instead of referring to a missing class.
            if (usercase == "delete")
            {
                //删除指定简历类别
                SqlStr = "Delete [bst_Company_ResumeDbClass] Where Comid=" + ComidTemp + " And Cid=" + cidTemp.ToString();
                doSql.UpdateData(SqlStr);
                SqlStr = "Update [bst_Company_ResumeDatabase] Set Classid=0 Where Comid=" + ComidTemp + " And Classid=" + cidTemp.ToString();
                doSql.UpdateData(SqlStr);
                // Redirecting to the path without a query string stops a refresh from repeating
                // the delete and reloads the list without the removed row.
                Response.Redirect(Request.CurrentExecutionFilePath.ToString());
            }
            else if (usercase == "update")
            {
                //显示修改操作
                pan_Add.Visible = false;
                pan_Update.Visible = true;
                lbl_Operate.Text = "修改类别";
                // Prefills the text box with the current name; if no row matches, the box stays
                // empty but the edit panel is still shown.
                SqlStr = "Select Cid,ClassName From [bst_Company_ResumeDbClass] Where Comid=" + ComidTemp + " And Cid=" + cidTemp.ToString();
                SqlDataReader srd = doSql.ReaderRow(SqlStr);
                if (srd != null)
                {
                    txt_ClassName.Text = srd["ClassName"].ToString();
                    srd.Close();
                }
            }
            else
            {
                //显示新增操作
                pan_Add.Visible = true;
                pan_Update.Visible = false;
                lbl_Operate.Text = "新增类别";
            }
        }
        /// <summary>
        /// Binds every category of the session company to the list in ascending Cid order.
        /// </summary>
        private void Get_ResumeDbClass()
        {
            //读取用户权限
            if ((Session["Comid"] == null) || (Session["comUsername"] == null))
            {
                Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string SqlStr;
            string ComidTemp;
            ComidTemp = Session["Comid"].ToString();
            SqlStr = "Select Cid,ClassName From [bst_Company_ResumeDbClass] Where Comid=" + ComidTemp + " Order By Cid Asc";
            DataView myDR;
            myDR = doSql.ReaderDataView(SqlStr);
            lit_DbClass.DataSource = myDR;
            lit_DbClass.DataBind();
            myDR.Dispose();
        }
        /// <summary>
        /// Numbers only data rows, skipping header and footer; the third row gets 1-based number 3
        /// from ItemIndex 2.
        /// </summary>
        protected void DbClass_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                System.Web.UI.WebControls.Label lbl_Orderid;
                lbl_Orderid = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Orderid");
                lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex + 1);
            }
        }
        /// <summary>
        /// Inserts a new category under the session company with the cleaned name, then reloads the
        /// bare page.
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            if ((Session["Comid"] == null) || (Session["comUsername"] == null))
            {
                Response.Redirect("../Company/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string SqlStr;
            string ComidTemp;
            string ClassTemp;
            ComidTemp = Session["Comid"].ToString();
            ClassTemp = bll.ReplaceString(txt_ClassName.Text.ToString());
            SqlStr = "Insert Into [bst_Company_ResumeDbClass] (Comid,ClassName) Values (" + ComidTemp + ",'" + ClassTemp + "')";
            doSql.UpdateData(SqlStr);
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }
        protected void btn_Update_Click(object sender, System.EventArgs e)
        {
            string SqlStr, ComidTemp, ClassTemp;
            string cidTemp = "0";
            if ((Session["Comid"] == null) || (Session["comUsername"] == null))
            {
                Response.Redirect("../Company/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
            ComidTemp = Session["Comid"].ToString();
            // On postback Cid is read from the request again, so the rename applies to the Cid in
            // the page's query string; without one it stays "0" and no row is updated.
            if (Request.Params["Cid"] != null)
            {
                if ((Request.Params["Cid"].ToString() != "") && bll.IsNumeric(Request.Params["Cid"].ToString()))
                {
                    cidTemp = bll.ReplaceString(Request.Params["Cid"].ToString());
                }
            }
            ClassTemp = bll.ReplaceString(txt_ClassName.Text.ToString());
            SqlStr = "Update [bst_Company_ResumeDbClass] Set ClassName='" + ClassTemp + "' Where Comid=" + ComidTemp + " And Cid=" + cidTemp.ToString();
            doSql.UpdateData(SqlStr);
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }
    }
}
