/*
 * Admits a logged-in member to one video interview room. On the first request it loads site
 * settings for the session's Subid and stops with the closing message when the site is switched
 * off. It then checks the member login and that the requested room matches the room held in the
 * session, redirecting otherwise. Finally it reads the active room row, exposing company and room
 * names through public fields and storing the room's Mid in the session.
 */
namespace DranoVio.c_Video.Room {
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;

    public class Index : System.Web.UI.Page {
        
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;
        public string pub_CompanyName;
        public string pub_RoomName;

        DranoVio.Components.Publics PublicFunc = new DranoVio.Components.Publics();
        DranoVio.Components.Database DatabaseFunc = new DranoVio.Components.Database();
        DranoVio.Components.Systems SystemsFunc = new DranoVio.Components.Systems();

        #region 页面初始化
        void Page_Load(object sender,EventArgs e) {
            // Redirect(string) ends the response, so nothing below runs without a Subid.
            if (Session["Subid"] == null) {
                Response.Redirect("../Index.aspx");
            } else {
                pub_Subid = Session["Subid"].ToString();
                // Only the first request loads data, so on postbacks the pub_ fields other than
                // pub_Subid stay null.
                if (!this.Page.IsPostBack) {
                    m_Parameter_Public();       //初始化参数
                    m_Load_Room();              //载入面试房间
                }
            }
        }

        private void m_Parameter_Public() {
            DranoVio.Components.Systems SystemsFunc = new DranoVio.Components.Systems();
            SqlDataReader dr = SystemsFunc.System_Parameter_Title(pub_Subid);
            if (dr != null) {
                // WebState is compared as text, so a false bit column reads "False"; Response.End
                // then stops the page before the room is loaded.
                if (dr["WebState"].ToString() == "False") {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
                dr.Close();
            }
        }

        override protected void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 载入面试房间
        private void m_Load_Room() {

            string prm_Mid = "0";
            string strSql;

            //检查是否已登录为会员
            if ((Session["Perid"] == null || Session["perUsername"] == null) && (Session["Comid"] == null || Session["comUsername"] == null)) {
                Response.Write("<script>alert('请先登录到网站再参加视频招聘/面试！');window.close();</script>");
                Response.End();
            }
            // When both a company and a person are logged in, the company username wins.
            if (Session["comUsername"] != null) Session["v_Username"] = Session["comUsername"].ToString();
            else if (Session["perUsername"] != null) Session["v_Username"] = Session["perUsername"].ToString();

            // prm_Mid stays "0" when Roomid is missing or fails the numeric check.
            if (Request.Params["Roomid"] != null && PublicFunc.IsNumeric(Request.Params["Roomid"].ToString())) {
                prm_Mid = PublicFunc.ReplaceString(Request.Params["Roomid"].ToString());
            }
            //只进入在Room_Login.aspx通过了时间和密码检查的房间
            if (Session["v_Roomid"] == null || Session["v_Roomid"].ToString() != prm_Mid) {
                // For example, with Roomid=12 and v_Roomid "12" the page goes on, while v_Roomid
                // "7" or an absent value sends the user back to log in to room 12.
                Response.Redirect("../Room_Login.aspx?Roomid=" + prm_Mid);
            }

            /* 查询面试房间 */
            strSql = "Select Mid,Comid,Jobid,RoomName,Password,CompanyName,JobName,BeginTime,EndTime From [bsv_Video_Room_List]"
                + " Where Flag=1 And Mid=" + prm_Mid.ToString();
            SqlDataReader dr;
            dr = DatabaseFunc.ReaderRow(strSql);
            // A non-null reader has its fields read directly, without Read, and only rooms with
            // Flag=1 can match.
            if (dr != null) {
                pub_CompanyName = dr["CompanyName"].ToString();
                pub_RoomName = dr["RoomName"].ToString();
                Session["v_Folder"] = dr["Mid"].ToString();
                dr.Close();
            } else {
                Response.Write("<script>alert('没有找到您指定的面试房间！');window.close();</script>");
                Response.End();
            }
        }
        #endregion
    }
}
