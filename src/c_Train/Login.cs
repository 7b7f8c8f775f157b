/*
 * Signs a training account in for the site held in session. Page_Load requires that site id and,
 * on first load, stops the page with the closing notice when the site is shut. On submit the
 * password is hashed and the account is looked up by name and hash. On a match, the login time,
 * count and client IP are recorded and session keys for the account are set. The browser is then
 * sent to a local Prevurl or to UserCenter.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web.Security;

using DranoVio.Components;

namespace DranoVio.c_Train
{
    #region C# 机构登录

    public class Login : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;

        protected System.Web.UI.WebControls.TextBox txt_Username;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
        protected System.Web.UI.WebControls.TextBox txt_Password;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
        protected System.Web.UI.WebControls.ImageButton ibn_Submit;

        DranoVio.Components.Publics    bll_Public = new DranoVio.Components.Publics();
        DranoVio.Components.Database   bll_Data   = new DranoVio.Components.Database();
        DranoVio.Components.TrainDB bll_Train = new DranoVio.Components.TrainDB();

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {   
            #region System参数
            // The redirect ends the request when no site id is in session.
            if (Session["Subid"] == null)            
                Response.Redirect("../Index.aspx");
            else
                pub_Subid = Session["Subid"].ToString();                
            #endregion

            if (!this.Page.IsPostBack)
                Get_System_Parameter();
        }

        #region 网站系统参数
        private void Get_System_Parameter()
        {
            DranoVio.Components.Systems  bll_Sys = new DranoVio.Components.Systems();

            SqlDataReader rs = bll_Sys.System_Parameter_Title(pub_Subid);
            if ( rs != null)
            {
                // A WebState of "False" writes CloseInfo as the whole reply and ends the page.
                if (rs["WebState"].ToString() == "False")
                {
                    Response.Write(rs["CloseInfo"].ToString());
                    rs.Close();
                    Response.End();
                }
                pub_WebName     = rs["WebName"].ToString();
                pub_WebDomain    = rs["WebDomain"].ToString();
                rs.Close();
            }
        }
        #endregion

        protected void ibn_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            #region 获取参数
            string sql_Tmp;
            string pub_Username = bll_Public.ReplaceString(txt_Username.Text.ToString());
            string pub_Password = bll_Public.ReplaceString(txt_Password.Text.ToString());
            string pub_Ip       = bll_Public.ReplaceString(Request.UserHostAddress.ToString());
            // The typed password becomes an uppercase MD5 hex string, and that string is both the
            // lookup value and what the stored Password must equal.
            pub_Password        = FormsAuthentication.HashPasswordForStoringInConfigFile(pub_Password.ToString(),"MD5");
            #endregion

            #region 查询库
            string Traid;
            string Url;
            string UserSetting;
            string BeginDate;
            string EndDate;
            SqlDataReader rs = bll_Train.Train_Account_Login(pub_Username,pub_Password);
            // A missing row and a wrong hash give the same alert and history.back, so the reply
            // never says which part failed.
            if ( rs.Read() )
            {
                // Exact, case-sensitive comparison of the computed hash with the stored one.
                if ( pub_Password == rs["Password"].ToString() )
                {
                    Traid       = rs["Traid"].ToString() ;
                    UserSetting = rs["UserSetting"].ToString() ;
                    BeginDate   = rs["BeginDate"].ToString() ;
                    EndDate     = rs["EndDate"].ToString() ;

                    // Stamps the login time, adds one to LoginNum and stores the client IP for
                    // this account.
                    sql_Tmp = "Update [bst_Train_Account] Set LoginDate=Getdate(),LoginNum=LoginNum+1,ClientIp='" + pub_Ip + "'"
                            + " Where Traid=" + Traid + " And Username='" + pub_Username + "'";

                    bll_Data.UpdateData(sql_Tmp);

                    // Logout later clears Traid and traUsername, but not traSetting or traTerm.
                    Session["Traid"]       = Traid ;
                    Session["traUsername"] = pub_Username ;
                    Session["traSetting"]  = UserSetting;
                    
                    
                    // traTerm is "1" only when now lies within BeginDate..EndDate, both ends
                    // included; before BeginDate or after EndDate it is "0".
                    if (Convert.ToDateTime(BeginDate) <= System.DateTime.Now && Convert.ToDateTime(EndDate) >= System.DateTime.Now)
                        Session["traTerm"]      = "1" ;
                    else
                        Session["traTerm"]      = "0" ;
                    
                    // Prevurl is followed only when IsLocalUrl accepts it; anything else goes to
                    // UserCenter.aspx.
                    if (Request.Params["Prevurl"] != null && Publics.IsLocalUrl(Request.Params["Prevurl"].ToString()))
                        Url = Request.Params["Prevurl"].ToString();
                    else
                        Url = "UserCenter.aspx";
                    
                    // The reader is closed first because Response.Redirect ends the request and
                    // the lines after it do not run.
                    rs.Close();
                    Response.Redirect(Url);
                }
                else
                {
                    rs.Close();
                    Response.Write ("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>"); 
                    return;
                }
                rs.Close();
            }
            else
            {
                rs.Close();
                Response.Write ("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>"); 
            }
            #endregion
        }
    }
    #endregion
}
