/*
 * Adds or edits a manager account. Action=update with a Secid shows the edit panel filled from the
 * database, and any other request shows the add panel. Bind_Group_Class fills the group drop-down
 * first, so Bind_Data_List can select the stored group. Both save handlers hash the password with
 * MD5, read the chosen group's Setting, and pass it with the account fields to offices; a return
 * of "0" counts as failure. Access needs a valid session whose flag string contains 1201.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
    public class Security_Update : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lbl_Operate;
        protected System.Web.UI.WebControls.TextBox txt_Username;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
        protected System.Web.UI.WebControls.TextBox txt_Password;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
        protected System.Web.UI.WebControls.DropDownList ddl_Groupid;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Groupid;
        protected System.Web.UI.WebControls.DropDownList ddl_Flag;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.Label lbl_Password;
        protected System.Web.UI.WebControls.Panel pan_Add;
        protected System.Web.UI.WebControls.Button btn_Save;
        protected System.Web.UI.WebControls.Panel pan_Update;

        Publics mybll = new Publics();
        Offices offices = new Offices();
        Systems system = new Systems();
        Database data = new Database();

        private void Page_Load(object sender, System.EventArgs e)
        {
            Check_SuperUser();
            if (!this.Page.IsPostBack)
            {
                // Order matters here. Setting SelectedValue on a list that has items but no
                // matching value throws ArgumentOutOfRangeException, so the group items must exist
                // before Bind_Data_List selects one.
                Bind_Group_Class();
                Bind_Data_List();
            }
        }

        private void Check_SuperUser()
        {
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string strName = Session["SuperName"].ToString();
                string strPass = Session["SuperCode"].ToString();
                string strFlag = Session["SuperSet"].ToString();

                if (offices.Security_Manage_Valid(strName, strPass))
                {
                    // The flag string must contain 1201; valid credentials alone do not pass.
                    if (strFlag.IndexOf("1201") < 0)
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

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region + 操作前台权限管理员管理 +

        private void Bind_Group_Class()
        {
            string strSQL = "Select Mid,GroupName From [bst_Security_Group] Order By Mid Asc";
            SqlDataReader sdr = data.ReaderRows(strSQL);
            // Item text is the group name and item value is its Mid, which the save handlers read
            // back as Groupid.
            while (sdr.Read())
                this.ddl_Groupid.Items.Add(new System.Web.UI.WebControls.ListItem(sdr["GroupName"].ToString(), sdr["Mid"].ToString()));

            sdr.Close();
        }

        private void Bind_Data_List()
        {
            string strAction = "", strID = "0";

            if (Request.Params["Action"] != null)
                strAction = Request.Params["Action"].ToString();

            // Secid defaults to 0 when it is absent or not numeric.
            if (Request.Params["Secid"] != null && mybll.IsNumeric(Request.Params["Secid"].ToString()))
                strID = mybll.ReplaceString(Request.Params["Secid"].ToString());

            // Only the exact lowercase value "update" opens edit mode; anything else, or no Action
            // at all, shows the add form.
            if (strAction == "update")
            {
                this.pan_Add.Visible = false;
                this.pan_Update.Visible = true;

                this.lbl_Operate.Text = "编辑管理员";
                string strNews = "Select Secid,Username,Password,Groupid,Flag From [bst_Security_Manage] Where Secid=" + strID.ToString();
                SqlDataReader sdr = data.ReaderRows(strNews);
                if (sdr.Read())
                {
                    string strGroupId = sdr["Groupid"].ToString();
                    string strFlag = sdr["Flag"].ToString();

                    this.txt_Username.Text = sdr["Username"].ToString();

                    // The password is optional when editing, and btn_Save_Click writes a new hash
                    // only when the box is non-empty.
                    this.rfv_Password.Enabled = false;
                    // DBNull.Value.ToString() is the empty string, so a null column skips the
                    // selection and the list keeps its default item.
                    if (strGroupId != System.DBNull.Value.ToString())
                        this.ddl_Groupid.SelectedValue = strGroupId;
                    if (strFlag != System.DBNull.Value.ToString())
                        this.ddl_Flag.SelectedValue = strFlag;

                    this.lbl_Password.Text = "(不修改请保留为空)";
                }
                sdr.Close();
            }
            else
            {
                this.pan_Add.Visible = true;
                this.pan_Update.Visible = false;
                this.lbl_Operate.Text = "新增管理员";
            }
        }

        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string strSQL, strReturn;
            string strSetting = "";
            string strUsername, strPassword, strGroupid, strFlag;

            strUsername = mybll.ReplaceString(this.txt_Username.Text.ToString());
            strPassword = mybll.ReplaceString(this.txt_Password.Text.ToString());
            strGroupid = mybll.ReplaceString(this.ddl_Groupid.SelectedValue.ToString());
            strFlag = mybll.ReplaceString(this.ddl_Flag.SelectedValue.ToString());
            // Produces the hex text of the MD5 digest. An empty box still hashes to a non-empty
            // value.
            strPassword = FormsAuthentication.HashPasswordForStoringInConfigFile(strPassword.ToString(), "MD5");

            // A non-numeric group value becomes 0 before it is put into the query.
            if (!mybll.IsNumeric(strGroupid))
                strGroupid = "0";

            // The new account takes its group's Setting; if no group row matches, Setting stays
            // empty.
            strSQL = "Select Setting From [bst_Security_Group] Where Mid=" + strGroupid;
            SqlDataReader sdr = data.ReaderRows(strSQL);
            if (sdr.Read())
                strSetting = sdr["Setting"].ToString();
            sdr.Close();

            strReturn = offices.Security_Manage_Add(strUsername, strPassword, strGroupid, strFlag, strSetting);

            // Security_Manage_Add reports failure as "0"; any other return counts as success.
            if (strReturn != "0")
            {
                Response.Write("<script>alert('操作成功！');location.href='Security_Manage.aspx';</script>");
            }
            else
                this.lbl_Error.Text = "操作失败！请检测您的数据是否合法";
        }

        protected void btn_Save_Click(object sender, System.EventArgs e)
        {
            string strSQL, strReturn;
            string strMid = "0";
            string strUsername, strPassword, strGroupid, strFlag;
            string strSetting = "";

            // Secid comes from the query string, which the postback keeps; an absent or
            // non-numeric value gives 0.
            if (Request.Params["Secid"] != null && mybll.IsNumeric(Request.Params["Secid"].ToString()))
                strMid = mybll.ReplaceString(Request.Params["Secid"].ToString());

            strUsername = mybll.ReplaceString(this.txt_Username.Text.ToString());
            strPassword = mybll.ReplaceString(this.txt_Password.Text.ToString());
            strGroupid = mybll.ReplaceString(this.ddl_Groupid.SelectedValue.ToString());
            strFlag = mybll.ReplaceString(this.ddl_Flag.SelectedValue.ToString());
            // The password is hashed even when the box is empty, which is why the write below
            // tests the raw box instead of this value.
            strPassword = FormsAuthentication.HashPasswordForStoringInConfigFile(strPassword.ToString(), "MD5");

            if (!mybll.IsNumeric(strGroupid))
                strGroupid = "0";

            strSQL = "Select Setting From [bst_Security_Group] Where Mid=" + strGroupid;
            SqlDataReader sdr = data.ReaderRows(strSQL);
            if (sdr.Read())
                strSetting = sdr["Setting"].ToString();
            sdr.Close();

            // The password is not part of this call; it is written separately, and only after a
            // successful update.
            strReturn = offices.Security_Manage_Update(strMid, strUsername, strGroupid, strFlag, strSetting);

            if (strReturn != "0")
            {
                // Tests the unprocessed box text, so an empty box keeps the stored hash; otherwise
                // the hash of an empty string would replace it.
                if (this.txt_Password.Text.ToString() != "")
                    data.UpdateData("Update [bst_Security_Manage] Set Password='" + strPassword + "' Where Secid=" + strMid);

                Response.Write("<script>alert('操作成功！');location.href='Security_Manage.aspx';</script>");
            }
            else
                this.lbl_Error.Text = "操作失败！请检测您的数据是否合法";
        }

        #endregion
    }
}
