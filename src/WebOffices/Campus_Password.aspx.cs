/*
 * Lets an administrator set one new password for one or more campus accounts chosen by id. On
 * first load, Param_Valid reads a comma-separated id list from the Param request value, loads the
 * matching rows into chk_Campus and ticks each one. On submit, btn_Submit_Click stores the MD5
 * hash of the typed password for every ticked id. If chk_SendMail is checked, it also mails the
 * plain password to each account's address, using mail settings from Torvevo_Systems.
 * Security_Valid runs on every request, postbacks included, before either step, and the closing
 * alert sends the browser to a local PrevUrl or back to this page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
    public class Campus_Password : System.Web.UI.Page
    {
        protected CheckBoxList chk_Campus;
        protected TextBox txt_Password;
        protected RequiredFieldValidator rfv_Password;
        protected CheckBox chk_SendMail;
        protected Button btn_Submit;
        protected Label lbl_Error;

        /// <summary>
        /// Helpers are created with each page instance: Publics filters input and sends mail,
        /// Database runs SQL text, Offices checks the session login and Systems supplies the mail
        /// settings.
        /// </summary>
        Publics Torvevo_Publics = new Publics();
        Offices Torvevo_Offices = new Offices();
        Database Torvevo_Database = new Database();
        Systems Torvevo_Systems = new Systems();

        private void Page_Load(object sender, EventArgs e)
        {
            Security_Valid();
            if (!Page.IsPostBack)
            {
                Param_Valid();
            }
        }

        private void Security_Valid()
        {
            // All three session values must be present, or the session is abandoned and the user
            // is sent to Login.aspx. A valid login still goes to Error.aspx with Param=9001 unless
            // SuperSet contains the code 0400, and Response.Redirect ends the response so nothing
            // after it runs.
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string _SuperName = Session["SuperName"].ToString();
                string _SuperCode = Session["SuperCode"].ToString();
                string _SuperSet = Session["SuperSet"].ToString();
                if (Torvevo_Offices.Security_Manage_Valid(_SuperName, _SuperCode))
                {
                    if (_SuperSet.IndexOf("0400") < 0)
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

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void Param_Valid()
        {
            string _Sql;
            string _Camid = "";
            int i = 1;

            // i stays 1 only when Param is supplied; otherwise an alert script closes the window
            // and chk_Campus stays empty.
            if (Request.Params["Param"] != null)
            {
                if (Request.Params["Param"].ToString() != null)
                    _Camid = Torvevo_Publics.ReplaceString(Request.Params["Param"].ToString());
                else
                    i = 0;
            }
            else
                i = 0;
            if (i == 0)
            {
                Response.Write("<script>alert('请选择院校会员！');window.close();</script>");
                return;
            }

            // A non-numeric first id becomes 0, and later non-numeric ids are dropped, so Param
            // "12,ab,7" yields "Where (Camid=12 or Camid=7) Order By RegDate Desc".
            string[] _Param_Camid = _Camid.Split(new Char[] { ',' });
            string _FirstCamid = _Param_Camid[0].ToString().Trim();
            if (!Torvevo_Publics.IsNumeric(_FirstCamid))
                _FirstCamid = "0";
            _Sql = "Select Camid,SchoolName From [bst_Campus_Account] Where (Camid=" + _FirstCamid;
            for (int j = 1; j < _Param_Camid.Length; j++)
            {
                if (Torvevo_Publics.IsNumeric(_Param_Camid[j].ToString().Trim()))
                    _Sql += " or Camid=" + _Param_Camid[j].ToString().Trim();
            }
            _Sql += ") Order By RegDate Desc";
            SqlDataReader _DataReader = Torvevo_Database.ReaderRows(_Sql);
            while (_DataReader.Read())
            {
                chk_Campus.Items.Add(new ListItem(_DataReader["SchoolName"].ToString(), _DataReader["Camid"].ToString()));
                // Every loaded account starts ticked, so submitting without changes applies the
                // password to all of them.
                chk_Campus.Items[chk_Campus.Items.Count - 1].Selected = true;
            }
            _DataReader.Close();
        }

        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            string _Sql;
            string _Camid = "";
            string _Password = "";
            string _SendMail = "";
            string _WebName = "";
            string _FromAddr = "";
            string _Username = "";
            string _MailPassword = "";
            string _Smtp = "";
            string _ToAddr, _Subject, _Body;

            string _PrevUrl = Request.CurrentExecutionFilePath.ToString();
            string _ParentId = "0";

            if (Request.Params["PrevUrl"] != null && IsLocalPath(Request.Params["PrevUrl"].ToString()))
                _PrevUrl = Request.Params["PrevUrl"].ToString();

            string _Flag = "";
            // Ticked ids 12 and 7 build ",12,7", and the leading comma is cut below; _Flag only
            // records whether anything was ticked.
            for (int i = 0; i < chk_Campus.Items.Count; i++)
            {
                if (chk_Campus.Items[i].Selected)
                {
                    _Camid += "," + chk_Campus.Items[i].Value.ToString();
                    _Flag = "1";
                }
            }
            if (_Flag == "")
            {
                Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
                return;
            }

            if (_Camid.Length > 0)
                _Camid = _Camid.Substring(1);

            _Password = Torvevo_Publics.ReplaceString(txt_Password.Text.ToString());
            // Only the hash is stored, as hex text from HashPasswordForStoringInConfigFile; the
            // unfiltered txt_Password text is what goes into the mail body.
            _Password = FormsAuthentication.HashPasswordForStoringInConfigFile(_Password.ToString(), "MD5");

            _SendMail = "0";
            if (chk_SendMail.Checked)
            {
                _SendMail = "1";
            }

            // A _ParentId of "0" selects the mail settings; when the reader is null the mail
            // fields keep their empty strings.
            SqlDataReader _DataReader = Torvevo_Systems.System_Parameter_Mail(_ParentId);
            if (_DataReader != null)
            {
                _WebName = _DataReader["WebName"].ToString();
                _FromAddr = _DataReader["MailFrom"].ToString();
                _Username = _DataReader["MailUsername"].ToString();
                _MailPassword = _DataReader["MailPassword"].ToString();
                _Smtp = _DataReader["MailSmtp"].ToString();
            }
            _DataReader.Close();

            string[] _Param_Camid = _Camid.Split(new Char[] { ',' });
            // One UPDATE is issued per id, so three ticked accounts mean three UpdateData calls.
            for (int i = 0; i < _Param_Camid.Length; i++)
            {
                _Sql = "Update [bst_Campus_Account] Set Password='" + _Password + "' Where Camid=" + _Param_Camid[i].ToString().Trim();
                Torvevo_Database.UpdateData(_Sql);
            }
            // The accounts are read again to get each school name and Email, and one plain-text
            // mail is sent per returned row.
            if (_SendMail == "1")
            {
                _Sql = "Select Camid,SchoolName,Email From [bst_Campus_Account] Where (Camid=" + _Param_Camid[0].ToString().Trim();
                for (int j = 1; j < _Param_Camid.Length; j++)
                {
                    if (Torvevo_Publics.IsNumeric(_Param_Camid[j].ToString().Trim()))
                        _Sql += " or Camid=" + _Param_Camid[j].ToString().Trim();
                }
                _Sql += ") Order By RegDate Desc";
                _DataReader = Torvevo_Database.ReaderRows(_Sql);
                while (_DataReader.Read())
                {
                    // _Camid is reused here to hold the school name used in the greeting.
                    _Camid = _DataReader["SchoolName"].ToString();
                    _ToAddr = _DataReader["Email"].ToString();
                    _Subject = "您的院校新密码 - 来自" + _WebName;
                    _Body = _Camid + "，您好！\n\n您的院校在" + _WebName + "的新密码是：" + txt_Password.Text.ToString() + "，请及时用新密码登陆到网站并修改该密码。\n\n" + _WebName + "\n" + System.DateTime.Now.ToShortDateString();
                    _Flag = Torvevo_Publics.SendMail(_ToAddr, _Subject, _Body, _FromAddr, _Username, _MailPassword, _Smtp, "text");
                }
                _DataReader.Close();
            }
            // _PrevUrl is escaped by ScriptString before it is placed inside the single-quoted
            // JavaScript string.
            Response.Write("<script>alert('密码修改成功！');location.href='" + ScriptString(_PrevUrl) + "';</script>");
        }

        /// <summary>
        /// Accepts only paths starting with a single '/'. It rejects empty values and values
        /// starting with "//" or "/\", which browsers read as a path on another host.
        /// </summary>
        private static bool IsLocalPath(string url)
        {
            if (url.Length == 0 || url[0] != '/')
                return false;
            if (url.Length > 1 && (url[1] == '/' || url[1] == '\\'))
                return false;
            return true;
        }

        private static string ScriptString(string value)
        {
            StringBuilder _Builder = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9'))
                    _Builder.Append(c);
                else
                    _Builder.Append("\\u").Append(((int)c).ToString("x4"));
            }
            return _Builder.ToString();
        }
    }
}
