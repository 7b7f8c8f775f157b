/*
 * Edits the permission string of one manager account, chosen by the Secid query parameter and
 * shown as a checkbox list. On first load, Bind_Data_List ticks each box whose value occurs in the
 * stored Setting. The submit handler rebuilds Setting from the ticked boxes plus a fixed list of
 * codes and writes it back with a new UpdateDate. Access needs a valid session whose flag string
 * contains 1201.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
    public class Security_Setting : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.CheckBoxList chk_Setting;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
        protected System.Web.UI.WebControls.Label lbl_Username;

        Publics mybll = new Publics();
        Offices offices = new Offices();
        Systems system = new Systems();
        Database data = new Database();

        private void Page_Load(object sender, System.EventArgs e)
        {
            Check_SuperUser();
            // Boxes are ticked only on the first load, so the user's changes survive the submit
            // postback.
            if (!this.Page.IsPostBack)
            {
                Bind_Data_List();
            }
        }

        private void Check_SuperUser()
        {
            // All three session keys must be present; otherwise the session is dropped and the
            // user is sent to the login page.
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string strName = Session["SuperName"].ToString();
                string strPass = Session["SuperCode"].ToString();
                string strFlag = Session["SuperSet"].ToString();

                if (offices.Security_Manage_Valid(strName, strPass))
                {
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

        #region + 操作前台权限设置 +

        private void Bind_Data_List()
        {
            string strID = "0";
            // A missing or non-numeric Secid leaves 0, and Secid 0 is queried instead; when no row
            // comes back, the label and boxes keep their markup defaults.
            if (Request.Params["Secid"] != null && mybll.IsNumeric(Request.Params["Secid"].ToString()))
                strID = mybll.ReplaceString(Request.Params["Secid"].ToString());

            SqlDataReader sdr = data.ReaderRows("Select Username,Setting From [bst_Security_Manage] Where Secid=" + strID.ToString());
            if (sdr.Read())
            {
                this.lbl_Username.Text = sdr["Username"].ToString();

                string strSetting = sdr["Setting"].ToString();
                // A box is ticked when its Value occurs anywhere in Setting (a substring test, not
                // a split on commas).
                for (int i = 0; i < this.chk_Setting.Items.Count; i++)
                    if (strSetting.IndexOf(this.chk_Setting.Items[i].Value.ToString()) >= 0)
                        this.chk_Setting.Items[i].Selected = true;
            }
            sdr.Close();
        }

        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string strSQL, strID = "0";
            // Uses the same Secid rule as on load; the posted form keeps the page's query string,
            // so Secid is still available here.
            if (Request.Params["Secid"] != null && mybll.IsNumeric(Request.Params["Secid"].ToString()))
                strID = mybll.ReplaceString(Request.Params["Secid"].ToString());

            string strSelect = "";
            // Each ticked value is added with a leading comma.
            for (int i = 0; i < this.chk_Setting.Items.Count; i++)
                if (this.chk_Setting.Items[i].Selected)
                    strSelect = strSelect + "," + this.chk_Setting.Items[i].Value.ToString();

            // The fixed codes are appended to every saved string, whatever was ticked. Ticking
            // 0101 gives ",0101,0100,...,1300", and cutting the leading comma leaves
            // "0101,0100,...,1300".
            strSelect = strSelect + ",0100,0200,0300,0400,0500,0600,0700,0800,0900,1000,1100,1200,1300";
            if (strSelect.Length > 1)
                strSelect = strSelect.Substring(1);

            // Refreshes UpdateDate, which changes this account's place in the Security_Manage
            // list.
            strSQL = "Update [bst_Security_Manage] Set Setting='" + strSelect + "',UpdateDate=Getdate() Where Secid=" + strID.ToString();
            data.UpdateData(strSQL);

            // Shows an alert, then the browser navigates back to the account list.
            Response.Write("<script>alert('操作成功！');location.href='Security_Manage.aspx';</script>");
        }

        #endregion
    }
}
