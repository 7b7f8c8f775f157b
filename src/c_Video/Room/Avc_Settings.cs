/*
 * Writes a settings string of name=value pairs, each preceded by "&", for the current subsite's
 * video room. It reads the server host and the room folder from the subsite's parameters. It then
 * adds the session's user name and optional folder and embeds them in the username and rtmp
 * connectionstring entries. All other settings are fixed text.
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

    public class Avc_Settings : System.Web.UI.Page {

        DranoVio.Components.Database DatabaseFunc = new DranoVio.Components.Database();

        #region 页面初始化
        void Page_Load(object sender,EventArgs e) {
            if (Session["Subid"] == null) {
                // This path is relative to the Room folder, so it leads to the c_Video index page.
                Response.Redirect("../Index.aspx");
            } else {
                string pub_Subid = Session["Subid"].ToString();            //子站ID
                if (!this.Page.IsPostBack) {
                    string pub_Username = "";
                    string pub_FmsServer = "";
                    string pub_VideoRoomPath = "";
                    SqlDataReader dr = DatabaseFunc.ReaderRows("Select FmsServer,VideoRoomPath From [bst_System_Parameter]"
                        + " Where Subid=" + pub_Subid);
                    // ReaderRows needs Read before its fields are usable. With no parameter row,
                    // the host and folder stay empty.
                    if (dr.Read()) {
                        pub_FmsServer = dr["FmsServer"].ToString();
                        string tmpstr;
                        string[] str_Array;
                        tmpstr = dr["VideoRoomPath"].ToString();
                        if (tmpstr.Length > 0) {
                            // Only the last path segment is kept, splitting on either slash:
                            // D:\apps\room gives "room". A trailing separator leaves an empty last
                            // segment and so an empty folder.
                            str_Array = tmpstr.Split('\\', '/');
                            pub_VideoRoomPath = str_Array[str_Array.Length - 1].Trim().ToString();
                        }
                    }
                    dr.Close();

                    if (Session["v_Username"] != null) pub_Username = Session["v_Username"].ToString();         //用户名
                    // v_Folder is appended with no separator, so "room" plus "A1" yields "roomA1".
                    if (Session["v_Folder"] != null) pub_VideoRoomPath = pub_VideoRoomPath + Session["v_Folder"].ToString();      //存储目录

                    Response.Write("&profileKey=username&siteId=1234&toggleRandomColors=1&disableGenderSelection=0"
                        + "&sortorder=alphabetical&tooltipsEnabled=0&highlightEmoteIcons=1&joinRoomsEnabled=1"
                        + "&toggleVisibilityEnabled=1&adminIsVisible=1&createRoomsEnabled=1&secondsBetweenBuzzez=10"
                        + "&freeVideoTime=86400&sDate=31_08_2007&maxIncomingVideoSpeed=-1&backgroundImageScale=tile&"
                        + "backgroundImageAlpha=100&backgroundImageUrl=Images/background.jpg&profileUrl=UserInfo.aspx%3Fusername%3D"
                        + "&coupleGenderEnabled=1&roomsListEnabled=0&dropInRoom=r0&allowSendAudioVideo=1&maxcams=4&"
                        + "showTimeStamps=1&playSoundOnmessage=1&bandwidthurl=audio_video_quality_profiles/512k_high_motion_"
                        + "low_picture_quality.xml&autoStartCameras=1&jlmessages=1&privatemessages=1&fontsize=12&"
                        + "autoStartMyCamera=1&usnminchars=3&changegender=1&changeuser=1&username="
                        + pub_Username + "&gender=1&connectionstring=rtmp://" + pub_FmsServer + "/" + pub_VideoRoomPath + "/&applyLangaugeFilter=1");
                }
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
    }
}
