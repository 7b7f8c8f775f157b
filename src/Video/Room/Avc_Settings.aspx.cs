/*
 * On the first request, builds a flat, ampersand-separated list of name=value pairs for a video
 * client and writes it as the whole response. The streaming server host and a room folder come
 * from the system parameter row for Subid 0. The folder is extended with the session's folder
 * value, and the session user name is added. Together these fill the username and the rtmp
 * connection string in the list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;
using Discuz.Config;
using Discuz.Forum;

/// <summary>
/// 设置房间的参数。
/// </summary>
namespace DranoVio.Video.Room 
{
	public class Avc_Settings : System.Web.UI.Page
	{
        Database bdo = new Database();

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
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
            {
                string Subid = "0";
                string username = "";
                string fmsServer = "";
                string roomPath="";
                string folder="";
                SqlDataReader RS=bdo.ReaderRows("Select FmsServer,VideoRoomPath From [bst_System_Parameter] Where Subid=" + Subid + "");
                if(RS.Read())
                {
                    fmsServer=RS["FmsServer"].ToString();
                    roomPath=RS["VideoRoomPath"].ToString();
                    if (roomPath.Length > 0)
                    {
                        // Keeps only the last segment of the stored path, splitting on either kind
                        // of slash. For example, D:\fms\applications\avchat gives avchat, while a
                        // path ending in a separator gives an empty folder.
                        string[] path = roomPath.Split('\\', '/');
                        folder = path[path.Length - 1].Trim().ToString();
                    }
                }
                RS.Close();

                if (Session["v_Username"] != null) username = Session["v_Username"].ToString();
                // The session folder is appended with no separator, so a room folder avchat and a
                // session folder _7 yield avchat_7.
                if (Session["v_Folder"] != null) folder += Session["v_Folder"].ToString();


                // Only username, fmsServer and folder vary between requests; every other pair in
                // this string is fixed.
                Response.Write("&profileKey=username&siteId=1234&toggleRandomColors=1&disableGenderSelection=0&sortorder=alphabetical&tooltipsEnabled=0&highlightEmoteIcons=1&joinRoomsEnabled=1&toggleVisibilityEnabled=1&adminIsVisible=1&createRoomsEnabled=1&secondsBetweenBuzzez=10&freeVideoTime=86400&sDate=31_08_2007&maxIncomingVideoSpeed=-1&backgroundImageScale=tile&backgroundImageAlpha=100&backgroundImageUrl=Images/background.jpg&profileUrl=UserInfo.aspx%3Fusername%3D&coupleGenderEnabled=1&roomsListEnabled=0&dropInRoom=r0&allowSendAudioVideo=1&maxcams=4&showTimeStamps=1&playSoundOnmessage=1&bandwidthurl=audio_video_quality_profiles/512k_high_motion_low_picture_quality.xml&autoStartCameras=1&jlmessages=1&privatemessages=1&fontsize=12&autoStartMyCamera=1&usnminchars=3&changegender=1&changeuser=1&username=" + username + "&gender=1&connectionstring=rtmp://" + fmsServer + "/" + folder + "/&applyLangaugeFilter=1");
            }
        }
	}
}
