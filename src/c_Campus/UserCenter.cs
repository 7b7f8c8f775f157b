/*
 * Shows the account center of a logged-in campus account: its account details, its count of
 * enabled résumés and its count of enabled information items. Page_Load runs only on the first
 * request. It checks that the campus session holds an id and a username, then loads site settings.
 * Get_Campus_CenterInfo confirms that this id and username belong to one account row before
 * binding and counting. UserList_ItemDataBound builds the logo image, the service level name and a
 * level-specific note for each bound account row.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using DranoVio.Components;


namespace DranoVio.c_Campus
{
    public class UserCenter : System.Web.UI.Page
    {
        public String pub_WebName;
        public String pub_WebDomain;
        public String pub_Subid;

        protected DataList lit_UserList;
        protected Label lbl_StudentNum;
        protected Label lbl_InfoNum;

        private Publics _publics = new Publics();
        private Database _database = new Database();
        private CampusDB _campusDB = new CampusDB();

        private void Page_Load(object sender, EventArgs e)
        {
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
            {
                pub_Subid = Session["Subid"].ToString();
                if (!this.Page.IsPostBack)
                {
                    Check_CamUser();
                    System_Parameter_Title();
                    Get_Campus_CenterInfo();
                }
            }
        }


        /// <summary>
        /// 检查登录会员参数
        /// </summary>
        private void Check_CamUser()
        {
            // Either session value missing sends the user to the campus login with this page as
            // PrevUrl; Redirect ends the request.
            if (Session["Camid"] == null || Session["camUsername"] == null)
                Response.Redirect("../c_Campus/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
        }


        /// <summary>
        /// 取得网站设置参数
        /// </summary>
        private void System_Parameter_Title()
        {
            Systems _company1 = new Systems();
            SqlDataReader _read1 = _company1.System_Parameter_Title(pub_Subid);
            if (_read1 != null)
            {
                // When the site is off, its closing text is written and Response.End stops the
                // page before any account data is read.
                if (_read1["WebState"].ToString() == "False")
                {
                    Response.Write(_read1["CloseInfo"].ToString());
                    _read1.Close();
                    Response.End();
                }
                pub_WebName = _read1["WebName"].ToString();
                pub_WebDomain = _read1["WebDomain"].ToString();
                _read1.Close();
            }
        }


        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }


        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }


        /// <summary>
        /// 取得基本数据
        /// </summary>
        private void Get_Campus_CenterInfo()
        {
            // The session check is repeated so this method holds its own precondition before the
            // session values are read.
            if (Session["Camid"] == null || Session["camUsername"] == null)
                Response.Redirect("../c_Campus/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            String _sql;
            String _pub_Camid = Session["Camid"].ToString();
            String _pub_Username = Session["camUsername"].ToString();
            //--判断所选数据是否属于当前登录用户,防止乱发变量
            _sql = "Select Camid From [bst_Campus_Account] Where Camid=" + _pub_Camid.ToString() + " And Username='" + _pub_Username.Replace("'", "''") + "'";
            // When no account row has both this id and this username, the user is sent to the
            // error page and nothing is bound. The username has its quotes doubled before being
            // placed in the SQL.
            if (_database.ReaderFlag(_sql) == false)
            {
                Response.Redirect("../c_Public/Error.aspx?Param=6001&PrevUrl=../c_Campus/");
                Response.End();
            }

            //--取得网校账户信息
            Campus_Account_UserCenter(_pub_Camid, _pub_Username);

            //--取得有效简历数目
            _sql = "Select Count(*) From [bst_Campus_Student] Where Flag=1 And Camid=" + _pub_Camid.ToString();
            // A null reader leaves the label as the template has it; otherwise the first column,
            // the count, is shown.
            SqlDataReader _read = _database.ReaderRow(_sql);
            if (_read != null)
            {
                lbl_StudentNum.Text = _read.GetValue(0).ToString();
                _read.Close();
            }

            //--取得有效政策信息数目
            _sql = "Select Count(*) From [bst_Campus_Information] Where Flag=1 And Camid=" + _pub_Camid.ToString();
            // The same reader variable is reused for the information count, after the first reader
            // was closed.
            _read = _database.ReaderRow(_sql);
            if (_read != null)
            {
                lbl_InfoNum.Text = _read.GetValue(0).ToString();
                _read.Close();
            }
        }


        /// <summary>
        /// 账户信息
        /// </summary>
        private void Campus_Account_UserCenter(String p1, String p2)
        {
            DataView _dr1 = _campusDB.Campus_Account_UserCenter(p1, p2);
            lit_UserList.DataSource = _dr1;
            lit_UserList.DataBind();
            _dr1.Dispose();
        }


        /// <summary>
        /// Builds the display for each bound account row from positional columns: logo at 3,
        /// service level at 8, start date at 9 and cut-off date at 10.
        /// </summary>
        protected void UserList_ItemDataBound(Object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label _userlevel = (Label)e.Item.FindControl("lbl_UserLevel");
                Label _video = (Label)e.Item.FindControl("lbl_Video");
                Label _logoURL = (Label)e.Item.FindControl("lbl_LogoUrl");
                String _userlevel1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                String _overdate = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                String _cutoffdate = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                String _logoURL1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                // An empty logo value falls back to the default logo image; either way the image
                // is drawn at 240 by 80.
                if (_logoURL1.Length > 0)
                    _logoURL.Text = "<img src=../Uploadfiles/Campus/LogoFile/" + _logoURL1 + " width=240 height=80>";
                else
                    _logoURL.Text = "<img src=../Uploadfiles/default/CampusLogo.gif width=240 height=80>";

                String _rank = "";
                // The level code is looked up in the service table; with no matching row the name
                // stays empty.
                SqlDataReader _read3 = _campusDB.Campus_Service_Read(_userlevel1);
                if (_read3.Read())
                {
                    _rank = _read3["ServiceName"].ToString();
                    _read3.Close();
                }

                _userlevel.Text = "<font color=#ff0000>" + _rank + "</font>";
                // Level "0" gets a prompt to update details or apply for an upgrade, and level "1"
                // gets only the upgrade link. Every other level shows its service dates instead.
                if (_userlevel1 == "0")   //--普通会员
                    _userlevel.Text += " 请更新您的注册信息或<a href=Cam_Service_Apply.aspx class=uline>点击这里申请升级帐号</a>";
                else if (_userlevel1 == "1")  //--普通用户申请
                    _userlevel.Text += " <a href=Cam_Service_Apply.aspx class=uline>点击这里申请升级帐号</a>";
                else  //--升级正常用户
                {
                    // Only dates are compared, so an account whose cut-off is today still shows
                    // its period. Any level other than "0" and "1" needs parseable dates in
                    // columns 9 and 10.
                    if (Convert.ToDateTime(_cutoffdate).Date >= DateTime.Now.Date)
                        _userlevel.Text += " [时间：" + Convert.ToDateTime(_overdate).ToShortDateString() + " 至 " + Convert.ToDateTime(_cutoffdate).ToShortDateString() + "]";
                    else
                        _userlevel.Text += " [已截止，截止时间：" + Convert.ToDateTime(_cutoffdate).ToShortDateString() + "]";
                }
            }
        }
    }
}
