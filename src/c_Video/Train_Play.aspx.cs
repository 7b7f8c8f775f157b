/*
 * Shows one trainer's video, chosen by the Traid query value, together with that trainer's latest
 * lessons. Page_Load needs a session Subid and then, on first load, runs Url_Read, which may end
 * the response for a closed site, and Video_Play. Video_Play loads the account row and refuses
 * playback with a script alert that closes the window when the video has expired, is fully
 * blocked, or is for members only and nobody is logged in. Otherwise it fills the public fields
 * and binds the lesson list, and a missing account row sends the visitor to the shared error page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using Discuz.Common;
using Discuz.Common.XML;
using Discuz.Config;
using Discuz.Entity;
using Discuz.Common.Generic;
using Discuz.Forum;

namespace DranoVio.c_Video
{
  /// <summary>
  /// Train_Play 的摘要说明。
  /// </summary>
  public class Train_Play : System.Web.UI.Page
  {
    /// <summary>
    /// Set on first load only: the site fields by Url_Read, and the trainer fields and video path
    /// by Video_Play once every check has passed.
    /// </summary>
    public string pub_WebName;                                                                      //网站名称
    public string pub_Subid;                                                                        //用户分公司号
    public string pub_WebDomain;                                                                    //网站域
    public string pub_WebUrl;                                                                       //网站根路径
    public string pub_Traid;                                                                        //用户自动编号
    public string pub_TrainName;                                                                    //真实姓名
    public string pub_VideoUrl;                                                                     //视频文件路径

    protected System.Web.UI.WebControls.DataList lit_Video_Play;                                    //视频介绍
    protected System.Web.UI.WebControls.DataList lit_LessonList;                                    //视频列表

    Publics Pub = new Publics();
    Database Data = new Database();
    Systems Sys = new Systems();

    #region 页面载入事件
    private void Page_Load(object sender, System.EventArgs e)
    {
      // Without a session Subid the redirect ends the request.
      if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
      else
      {
        pub_Subid = Session["Subid"].ToString();                                                    //用户分公司号
        if (!this.Page.IsPostBack)                                                                  //当IsPostBack等於false也就是此頁之前完全没被执行过
        {
          Url_Read();                                                                               //调出参数信息
          Video_Play();                                                                             //调出视频
        }
      }
    }
    #endregion

    #region 栏目初始化结构
    override protected void OnInit(EventArgs e)
    {
      //
      // 编画必需的呼叫。
      //
      InitializeComponent();
      base.OnInit(e);
    }
    
    /// <summary>
    ///		设计器支持所需的方法 - 不要使用代码编辑器修改
    ///		此方法的内容。
    /// </summary>
    private void InitializeComponent()
    {    
      this.Load += new System.EventHandler(this.Page_Load);
    }
    #endregion

    #region 调出网站参数
    private void Url_Read()
    {
      Systems Sys = new Systems();
      SqlDataReader dr = Sys.System_Parameter_Title(this.pub_Subid);
      if (dr != null)
      {
        // A closed site writes CloseInfo and stops before Video_Play runs; the reader is closed
        // first because Response.End aborts the method.
        if (dr["WebState"].ToString() == "False")
        {
          Response.Write(dr["CloseInfo"].ToString());
          dr.Close();
          Response.End();
        }
        this.pub_WebName = dr["WebName"].ToString();                                                //网站名称
        this.pub_WebDomain = dr["WebDomain"].ToString();                                            //网站地址url
        // Needed here besides the name and domain that the list pages also read.
        this.pub_WebUrl = dr["WebUrl"].ToString();                                                  //网站根目录地址
        dr.Close();
      }
    }
    #endregion

    #region 播放视频
    private void Video_Play()
    {
      string sql;
      string reqTraid = "0";                                                                                    //视频播放员Traid
      long traidValue;
      // Traid is kept only when present, accepted by Pub.IsNumeric and parsable as a long; the
      // query then gets the long's own ToString, so "007" becomes "7". Anything else leaves "0".
      if (Request.Params["Traid"] != null && Pub.IsNumeric(Request.Params["Traid"].ToString()) && long.TryParse(Pub.ReplaceString(Request.Params["Traid"].ToString()), out traidValue)) reqTraid = traidValue.ToString();

      // Only accounts with VideoFlag other than 0 match, and names are cut to 25 characters.
      sql = "Select Traid,Left(TrainName,25) As TrainName,VideoUrl,VideoDate,VideoDays,VideoState From [bst_Train_Account] Where VideoFlag<>0 And Traid=" + reqTraid.ToString();
      SqlDataReader dr = Data.ReaderRow(sql);
      // A null reader counts as no matching account and leads to the error page with Param=6005.
      if (dr != null)
      {
        string videoDate = dr["VideoDate"].ToString();
        string videoDays = dr["VideoDays"].ToString();
        string videoState = dr["VideoState"].ToString();
        // The video expires VideoDays days after VideoDate: with VideoDays 30, playback is refused
        // once 30 days from VideoDate have passed.
        if (Convert.ToDateTime(videoDate).AddDays(Convert.ToInt32(videoDays)) < System.DateTime.Now)
        {
          Response.Write("<script>alert('您指定播放的视频已过期，暂时不能播放！');window.close();</script>");
          dr.Close();
          Response.End();
        }
        // State 3 is refused outright, state 2 only when the session has neither Perid nor Traid,
        // and any other state plays.
        if (videoState == "3")
        {
          Response.Write("<script>alert('该用户已将视频设置为完全屏蔽，暂时不能播放！');window.close();</script>");
          dr.Close();
          Response.End();
        }
        else if (videoState == "2" && Session["Perid"] == null && Session["Traid"] == null && Session["Traid"] == null)
        {
          Response.Write("<script>alert('您指定播放的视频只对会员开放，请登录后再播放！');window.close();</script>");
          dr.Close();
          Response.End();
        }
        // Set only after every refusal branch, so these stay null on a refused request.
        this.pub_Traid = reqTraid;                                                                          //播放员自动编号
        this.pub_TrainName = dr["TrainName"].ToString();                                                    //播放员真实姓名
        this.pub_VideoUrl = dr["VideoUrl"].ToString();                                                      //播放员视频地址
        // The lesson list is bound while the account reader is still open; it is closed right
        // after.
        Lesson_Player_Bind(reqTraid);
        dr.Close();
      }
      else Response.Redirect("../c_Public/Error.aspx?Param=6005&PrevUrl=../c_Video/Train.aspx");
    }
    #endregion

    #region 调出播放员课程列表
    /// <summary>
    /// Lists up to 12 Flag=1 lessons of one trainer, newest UpdateDate first, names cut to 15
    /// characters; the Traid arrives already reduced to digits by Video_Play.
    /// </summary>
    private void Lesson_Player_Bind(string Traid)
    {
      string sql;
      sql = "Select Top 12 Mid,Traid,Username,Left(LessonName,15) As LessonName,UpdateDate From [bst_Train_Lesson] Where Flag=1 And Traid="
        + Traid + " Order By UpdateDate Desc";

      DataView dv = Data.ReaderDataView(sql);
      lit_LessonList.DataSource = dv;
      lit_LessonList.DataBind();
      dv.Dispose();
    }
    #endregion
  }
}
