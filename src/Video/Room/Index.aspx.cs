/*
 * Serves the video interview room page. On the first request it loads site settings and stops with
 * the closing message when the site is switched off. It then admits only a logged-in person or
 * company whose session already holds this room id from Room_Login.aspx. Finally it reads the
 * active room row and exposes its names through public fields for the markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;
using Discuz.Config;
using Discuz.Forum;
using Discuz.Entity;

namespace DranoVio.Video.Room 
{
	public class Index : System.Web.UI.Page
	{
        /// <summary>
        /// These public fields are filled during Page_Load and read by the page markup; the last
        /// two come from the room row.
        /// </summary>
        public string pub_WebName;                      //网站名称
        public string pub_WebDomain;                    //网站域名
        public string pub_CompanyName;                  //公司名称
        public string pub_RoomName;                     //房间名称

        Publics pub = new Publics();
        Database bdo = new Database();
        Systems sys = new Systems();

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

        /// <summary>
        /// Runs only on the first request; the order matters because System_Parameter can end the
        /// response before any session or room check.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack)
            {
                System_Parameter();
                Video_Room_List();
            }
        }

        private void System_Parameter()
        {
            int Subid = 0;
            Systems sys = new Systems();
            SqlDataReader RS = sys.System_Parameter_Title(Subid.ToString());
            if (RS != null)
            {
                if (RS["WebState"].ToString() == "False")
                {
                    Response.Write(RS["CloseInfo"].ToString());
                    RS.Close();
                    Response.End();
                }
                pub_WebName = RS["WebName"].ToString();
                pub_WebDomain = RS["WebDomain"].ToString();
                RS.Close();
            }
        }

        private void Video_Room_List()
        {
            string Subid = "0";

            //检查是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                // The visitor is rejected only when both pairs are incomplete, so either Perid
                // with perUsername or Comid with comUsername is enough.
                if (Session["Comid"] == null || Session["comUsername"] == null)
                {
                    Response.Write("<script>alert('请先登录到网站再参加视频招聘/面试！');window.close();</script>");
                    Response.End();
                }
            }

            // When both a company and a person user name are in session, the company name wins for
            // v_Username.
            if (Session["comUsername"] != null)
            {
                Session["v_Username"] = Session["comUsername"].ToString();
            }
            else if (Session["perUsername"] != null)
            {
                Session["v_Username"] = Session["perUsername"].ToString();
            }

            if (Request.Params["Roomid"] != null)
            {
                // A missing or non-numeric Roomid leaves Subid at 0, so the check below compares
                // the session against 0.
                if (pub.IsNumeric(Request.Params["Roomid"].ToString()))
                {
                    Subid = pub.ReplaceString(Request.Params["Roomid"].ToString());
                }
            }

            //只进入在Room_Login.aspx通过了时间和密码检查的房间
            if (Session["v_Roomid"] == null || Session["v_Roomid"].ToString() != Subid)
            {
                // The redirect ends the request, so a mismatched session never reaches the room
                // query; for example v_Roomid 5 with Roomid 7 sends the visitor to log in to room
                // 7.
                Response.Redirect("../Room_Login.aspx?Roomid=" + Subid);
            }

            // Only rows with Flag=1 are found, so an inactive room falls through to the not-found
            // alert.
            string strSql = "Select Mid,Comid,Jobid,RoomName,Password,CompanyName,JobName,BeginTime,EndTime From [bsv_Video_Room_List] Where Flag=1 And Mid=" + Subid.ToString() + "";
            SqlDataReader RS = bdo.ReaderRow(strSql);
            if (RS != null)
            {
                this.pub_CompanyName = RS["CompanyName"].ToString();
                this.pub_RoomName = RS["RoomName"].ToString();
                Session["v_Folder"] = RS["Mid"].ToString();
                RS.Close();
            }
            else
            {
                Response.Write("<script>alert('没有找到您指定的面试房间！');window.close();</script>");
                Response.End();
            }
        }
	}
}
