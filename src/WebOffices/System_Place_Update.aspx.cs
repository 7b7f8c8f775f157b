/*
 * Adds a new place under a chosen top-level parent, or edits an existing place; Action=update
 * decides whether pan_Update or pan_Add is shown. After Security_Valid, a first request fills the
 * parent drop-down with top-level places. Data_Load then preselects a parent and, for an edit,
 * copies the stored row into the text boxes and keeps its original parent in hid_Parentid.
 * btn_Submit_Click inserts a place, and btn_Save_Click updates one after checking that a place
 * with children or member references is not moved to another parent. Both handlers end with a
 * script alert that navigates to PrevUrl when Is_LocalUrl accepts it, and to System_Place.aspx
 * otherwise.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// System_Place_Update 的摘要说明。
	/// </summary>
	public class System_Place_Update : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.Label lbl_Operate;
        protected System.Web.UI.WebControls.TextBox txt_cnPlaceName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_cnPlaceName;
        protected System.Web.UI.WebControls.TextBox txt_enPlaceName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_enPlaceName;
        protected System.Web.UI.WebControls.DropDownList ddl_ParentType;
        protected System.Web.UI.WebControls.TextBox txt_Orderid;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Orderid;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Orderid;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.Panel pan_Add;
        protected System.Web.UI.WebControls.Button btn_Save;
        protected System.Web.UI.WebControls.Panel pan_Update;
        /// <summary>
        /// Holds the parent the place had when the edit form was loaded; btn_Save_Click compares it
        /// with the drop-down to tell whether the place is being moved.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_Parentid;

        Publics bstPublic = new Publics();
        Offices bstOffice = new Offices();
        Database bstData = new Database();
        Systems bstSystem = new Systems();

		private void Page_Load(object sender, System.EventArgs e)
		{
            Security_Valid();
            if (!Page.IsPostBack)
            {
                // Get_ParentType must run before Data_Load, because Data_Load sets
                // ddl_ParentType.SelectedValue, which has to match one of the items added here.
                Get_ParentType();
                Data_Load();
            }
		}

        private void Security_Valid()
        {
            // Missing or rejected session values abandon the session and redirect to Login.aspx. A
            // SuperSet value without the substring 0106 redirects to Error.aspx with Param=9001.
            if (Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)      
            {
                string strName = Session["SuperName"].ToString();
                string strCode = Session["SuperCode"].ToString();
                string strSuperSet = Session["SuperSet"].ToString();

                if (bstOffice.Security_Manage_Valid(strName, strCode))
                {
                    if (strSuperSet.IndexOf("0106") < 0)
                        Response.Redirect("Error.aspx?Param=9001");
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

        //=================================================================
        //加载查询
        //=================================================================
        private void Get_ParentType()
        {
            string strSql;

            // Only top-level places (Parentid 0) with Pid above 1000 are offered, so a place can
            // be added or moved only directly under one of them.
            strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            SqlDataReader drItem = bstData.ReaderRows(strSql);
            while (drItem.Read())
            {
                ddl_ParentType.Items.Add(new ListItem(drItem["cnPlaceName"].ToString(), drItem["Pid"].ToString()));
            }
            drItem.Close();
        }

        private void Data_Load()
        {
            string strSql;
            string strParentid = "0";
            string strAction = "";
            string strPid = "0";

            // Any Action other than exactly the lowercase "update", including no Action at all,
            // shows the add form.
            if (Request.Params["Action"] != null)
                strAction = Request.Params["Action"].ToString();

            if (Request.Params["Parentid"] != null)
                if (bstPublic.IsNumeric(Request.Params["Parentid"].ToString()))
                    strParentid = bstPublic.ReplaceString(Request.Params["Parentid"].ToString());

            // Like Parentid, Pid defaults to 0 when it is absent or not numeric.
            if (Request.Params["Pid"] != null)
                if (bstPublic.IsNumeric(Request.Params["Pid"].ToString()))
                    strPid = bstPublic.ReplaceString(Request.Params["Pid"].ToString());

            if (strAction == "update")
            {
                pan_Add.Visible = false;
                pan_Update.Visible = true;

                lbl_Operate.Text = "编辑地区";

                strSql = "Select * From [bst_System_Place] Where Pid=" + strPid.ToString();
                // When the Pid matches no row, the update panel is still shown, but with empty
                // fields, and hid_Parentid stays empty.
                SqlDataReader drPlace = bstData.ReaderRow(strSql);
                if (drPlace != null)
                {
                    txt_cnPlaceName.Text = drPlace["cnPlaceName"].ToString();
                    txt_enPlaceName.Text = drPlace["enPlaceName"].ToString();
                    txt_Orderid.Text = drPlace["Orderid"].ToString();

                    ddl_ParentType.SelectedValue = drPlace["Parentid"].ToString();
                    hid_Parentid.Value = drPlace["Parentid"].ToString();

                   
                    drPlace.Close();
                }                
            }
            else
            {
                pan_Add.Visible = true;
                pan_Update.Visible = false;

                lbl_Operate.Text = "新增地区";

                // A new place starts out preselected under the Parentid taken from the query
                // string.
                ddl_ParentType.SelectedValue = strParentid;
            }
        }

        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string strCnPlaceName  = bstPublic.ReplaceString(txt_cnPlaceName.Text.ToString());
            string strEnPlaceName  = bstPublic.ReplaceString(txt_enPlaceName.Text.ToString());
            string strParentid; 
            string strOrderid      = bstPublic.ReplaceString(txt_Orderid.Text.ToString());

            // The parent comes from the posted drop-down selection, not from the query string, so
            // the user's choice decides where the new place goes.
            strParentid = bstPublic.ReplaceString(ddl_ParentType.SelectedValue.ToString());

            bstSystem.System_Place_Add(strCnPlaceName, strEnPlaceName, strParentid, strOrderid);

            string strPrevUrl = "System_Place.aspx";
            // PrevUrl is used only when it is present and Is_LocalUrl accepts it; otherwise the
            // user returns to System_Place.aspx.
            if (Request.Params["PrevUrl"] != null && Is_LocalUrl(Request.Params["PrevUrl"].ToString()))
                strPrevUrl = Request.Params["PrevUrl"].ToString();

            // The URL sits inside a single-quoted JavaScript string in an inline script, which is
            // why it goes through Js_Encode first.
            Response.Write("<script>alert('操作成功！');location.href='" + Js_Encode(strPrevUrl) + "';</script>");
        }

        protected void btn_Save_Click(object sender, System.EventArgs e)
        {
            string strSql;

            string strPid = "0";
            if (Request.Params["Pid"] != null)
                if (bstPublic.IsNumeric(Request.Params["Pid"].ToString()))
                    strPid = bstPublic.ReplaceString(Request.Params["Pid"].ToString());

            string strCnPlaceName  = bstPublic.ReplaceString(txt_cnPlaceName.Text.ToString());
            string strEnPlaceName  = bstPublic.ReplaceString(txt_enPlaceName.Text.ToString());
            string strParentid;
            string strOrderid      = bstPublic.ReplaceString(txt_Orderid.Text.ToString());

            strParentid = bstPublic.ReplaceString(ddl_ParentType.SelectedValue.ToString());
            // The original parent is read back from the hidden field. It is compared with the
            // drop-down value as a plain string, so "1002" against "1002" means the place is not
            // being moved.
            string strOldParentid = hid_Parentid.Value.ToString();

            strSql = "Select Pid From [bst_System_Place] Where Parentid=" + strPid.ToString();
            // Having children blocks only a move. With the same parent the edit goes ahead; with a
            // different parent an alert is written and Response.End stops the request before the
            // update.
            if (bstData.ReaderFlag(strSql))
            {
                if (strParentid != strOldParentid)
                {
                    Response.Write("<script>alert('该类别存在子类别，不能被转移到其他类别！');history.back(-1);</script>");
                    Response.End();
                }
            }


            string strSqlA1, strSqlA2, strSqlA3, strSqlA4, strSqlA5, strSqlA6, strSqlA7, strSqlA8;
            string strSqlA9, strSqlA10, strSqlA11, strSqlA12;
            // The same twelve usage queries as the delete check on the list page, here run with
            // the Pid from the query string.
            strSqlA1 = "Select Comid From [bst_Company_Account] Where LocusArea=" + strPid.ToString() + " or LocusCity=" + strPid.ToString(); 
            strSqlA2 = "Select Jobid From [bst_Company_Job] Where WorkPlace Like '%" + strPid.ToString() + "%'";
            strSqlA3 = "Select Pluid From [bst_Company_Plurality] Where WorkPlace Like '%" + strPid.ToString() + "%'";

            strSqlA4 = "Select Perid From [bst_Person_Basic] Where WorkPlaceArea=" + strPid.ToString() + " or WorkPlaceCity=" + strPid.ToString() + " or HomePlaceArea=" + strPid.ToString() + " or HomePlaceCity=" + strPid.ToString();
            strSqlA5 = "Select Resid From [bst_Person_Resume] Where WishWorkPlace Like '%" + strPid.ToString() + "%' or enWishWorkPlace Like '%" + strPid.ToString() + "%'";
            strSqlA6 = "Select Advid From [bst_Person_Advance] Where WishWorkPlace Like '%" + strPid.ToString() + "%'";
            strSqlA7 = "Select Pluid From [bst_Person_Plurality] Where WorkPlace Like '%" + strPid.ToString() + "%'";

            strSqlA8 = "Select Heaid From [bst_Headhunt_Job] Where WorkPlace Like '%" + strPid.ToString() + "%'";
            
            strSqlA9 = "Select Camid From [bst_Campus_Account] Where LocusArea=" + strPid.ToString() + " or LocusCity=" + strPid.ToString();
            strSqlA10 = "Select Mid   From [bst_Campus_Student] Where  WishWorkPlace Like '%" + strPid.ToString() + "%'";

            strSqlA11 = "Select Traid From [bst_Train_Account] Where LocusArea=" + strPid.ToString() + " or LocusCity=" + strPid.ToString();
            strSqlA12 = "Select Mid   From [bst_Train_Lesson] Where  LocusPlace Like '%" + strPid.ToString() + "%'";


            if (bstData.ReaderFlag(strSqlA1) || bstData.ReaderFlag(strSqlA2) || bstData.ReaderFlag(strSqlA3) ||
                bstData.ReaderFlag(strSqlA4) || bstData.ReaderFlag(strSqlA5) || bstData.ReaderFlag(strSqlA6) ||
                bstData.ReaderFlag(strSqlA7) || bstData.ReaderFlag(strSqlA8) || bstData.ReaderFlag(strSqlA9) || bstData.ReaderFlag(strSqlA10) || bstData.ReaderFlag(strSqlA11) || bstData.ReaderFlag(strSqlA12))
            {
                // A place already used by members may still be renamed or reordered, but it may
                // not be moved to another parent.
                if (strParentid != strOldParentid)
                {
                    Response.Write("<script>alert('该类别已被会员使用，不能被转移到其他类别！');history.back(-1);</script>");
                    Response.End();
                }
            }


            // Reached only when neither check has ended the response.
            bstSystem.System_Place_Update(strPid, strCnPlaceName, strEnPlaceName, strParentid, strOrderid);

            string strPrevUrl = "System_Place.aspx";
            if (Request.Params["PrevUrl"] != null && Is_LocalUrl(Request.Params["PrevUrl"].ToString()))
                strPrevUrl = Request.Params["PrevUrl"].ToString();

            Response.Write("<script>alert('操作成功！');location.href='" + Js_Encode(strPrevUrl) + "';</script>");
        }

        private static bool Is_LocalUrl(string strUrl)
        {
            foreach (char c in strUrl)
            {
                if (c < ' ' || c == '\\')
                    return false;
            }
            if (strUrl.StartsWith("//"))
                return false;
            int iColon = strUrl.IndexOf(':');
            int iEnd = strUrl.IndexOfAny(new char[] { '/', '?', '#' });
            return iColon < 0 || (iEnd >= 0 && iColon > iEnd);
        }

        private static string Js_Encode(string strValue)
        {
            System.Text.StringBuilder sbValue = new System.Text.StringBuilder();
            foreach (char c in strValue)
            {
                if (c == '\'' || c == '"' || c == '\\' || c == '<' || c == '>' || c == '&' || c < ' ' || c == '\u2028' || c == '\u2029')
                    sbValue.AppendFormat("\\u{0:x4}", (int)c);
                else
                    sbValue.Append(c);
            }
            return sbValue.ToString();
        }
    }
}
