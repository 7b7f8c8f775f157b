/*
 * Plays one training account's video, chosen by the Traid request parameter. It first checks that
 * the site is open, the video exists, is still within its viewing period and is allowed for the
 * current visitor. Each refusal writes a script alert that closes the window and ends the
 * response; a missing row redirects to the error page instead. On success it fills the public
 * fields for the id, name and video URL and binds the account's latest lessons before closing the
 * reader.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Video
{
	/// <summary>
	/// Train_Play 的摘要说明。
	/// </summary>
	public class Train_Play : System.Web.UI.Page
	{
        Publics Bll = new Publics();
        Database Db = new Database();
        Systems Sys = new Systems();

        public string pub_WebName;
        public string pub_WebDomain;
        /// <summary>
        /// Also filled by PageBase, from the WebUrl column.
        /// </summary>
        public string pub_WebUrl;
        public string pub_Traid;
        public string pub_TrainName;
        public string pub_VideoUrl;

        protected System.Web.UI.WebControls.DataList lit_Video_Play;
        protected System.Web.UI.WebControls.DataList lit_LessonList;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                PageBase();
                PageTrain_Load();
            }
        }

        #region 页面初始化

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 注册页面事件
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 基础函数

        /// <summary>
        /// 系统全局变量
        /// </summary>
        private void PageBase()
        {
            int TitleID = 0;

            DranoVio.Components.Systems Sys = new DranoVio.Components.Systems();
            SqlDataReader SqlRow = Sys.System_Parameter_Title(TitleID.ToString());

            if (SqlRow != null)
            {
                if (SqlRow["WebState"].ToString() == "False")
                {
                    Response.Write(SqlRow["CloseInfo"].ToString());
                    SqlRow.Close();
                    Response.End();
                }

                pub_WebName = SqlRow["WebName"].ToString();
                pub_WebDomain = SqlRow["WebDomain"].ToString();  
                pub_WebUrl = SqlRow["WebUrl"].ToString();  

                SqlRow.Close();
            }
        }
        #endregion

	    #region 视频信息

        private void PageTrain_Load()
        {
            string Traid;
            Traid = "0";
            int TraidValue;
            // Traid stays "0" unless the parameter passes both IsNumeric and int.TryParse; the
            // parsed int is written back, so the query gets formatted integer text, for example
            // "007" becomes "7".
            if (Request.Params["Traid"] != null && Bll.IsNumeric(Request.Params["Traid"].ToString())==true && int.TryParse(Request.Params["Traid"].ToString(), out TraidValue))
                Traid = TraidValue.ToString();
        
            string SqlStr;

            // VideoFlag<>0 limits playback to accounts with a video flag set; if no row matches,
            // the reader is null and the request goes to the error page with Param=6005.
            SqlStr = "Select Traid,Left(TrainName,25) As TrainName,VideoUrl,VideoDate,VideoDays,VideoState " +
                     "From [bst_Train_Account] Where VideoFlag<>0 And Traid="+ Traid.ToString();

            SqlDataReader SqlRow = Db.ReaderRow(SqlStr);
            if (SqlRow != null)
            {
                string VideoDate,VideoDays,VideoState;
                VideoDate  = SqlRow["VideoDate"].ToString();
                VideoDays  = SqlRow["VideoDays"].ToString();
                VideoState = SqlRow["VideoState"].ToString(); 
                // Expiry is VideoDate plus VideoDays, time of day included: with VideoDays 30 the
                // video stops playing once 30 full days have passed since VideoDate.
                if (Convert.ToDateTime(VideoDate).AddDays(Convert.ToInt32(VideoDays)) < DateTime.Now)
                {
                    Response.Write("<script>alert('您指定播放的视频已过期，暂时不能播放！');window.close();</script>");
                    SqlRow.Close();
                    Response.End();
                }
                
                // State 3 blocks everyone. State 2 blocks visitors with no Perid or Traid session
                // value. Each refusal closes the reader before Response.End, because nothing after
                // it runs.
                if (VideoState=="3")    // 完全屏蔽
                {
                    Response.Write("<script>alert('该用户已将视频设置为完全屏蔽，暂时不能播放！');window.close();</script>");
                    SqlRow.Close();
                    Response.End();
                }                
                else if (VideoState=="2" && Session["Perid"]==null && Session["Traid"]==null && Session["Traid"]==null)    // 会员屏蔽
                {
                    Response.Write("<script>alert('您指定播放的视频只对会员开放，请登录后再播放！');window.close();</script>");
                    SqlRow.Close();
                    Response.End();
                }                
                
                pub_Traid      = Traid;
                pub_TrainName  = SqlRow["TrainName"].ToString();
                pub_VideoUrl   = SqlRow["VideoUrl"].ToString();

                // 讲堂信息
                PageTrainLesson_Load(Traid);
				
                // The reader is closed only after the lesson list is bound, so it stays open while
                // that second query runs.
                SqlRow.Close();
            }
            else
                Response.Redirect("../Public/Error.aspx?Param=6005&PrevUrl=../Video/Train.aspx");

        }
        #endregion
		
		#region 讲堂信息
		
        private void PageTrainLesson_Load(string Traid)
        {
            string SqlStr;
           
            // Up to 12 lessons with Flag=1 for this Traid, newest first, with names cut to 15
            // characters; Traid is the integer text already checked in PageTrain_Load.
            SqlStr = "Select Top 12 Mid,Traid,Username,Left(LessonName,15) As LessonName,UpdateDate From [bst_Train_Lesson] " +
                     "Where Flag=1 And Traid="+ Traid + " Order By UpdateDate Desc";

            DataView DvLesson = Db.ReaderDataView(SqlStr);
            lit_LessonList.DataSource = DvLesson;
            lit_LessonList.DataBind();

            DvLesson.Dispose();
        }
        #endregion
    }
}
