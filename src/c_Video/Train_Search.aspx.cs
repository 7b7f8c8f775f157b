/*
 * Searches the branch's training videos by a numeric PublishDate value and a free-text Key from
 * the query string, pages the matches 20 at a time, and shows recommended lessons and friend links
 * beside them. Page_Load needs a session Subid and binds everything only on first load, after
 * Url_Read has had the chance to end the response for a closed site. Each paging link and the page
 * button's redirect carry PublishDate and Key along with PageNo, so the search survives page
 * changes. Video_Train_ItemDataBound turns each row's type and province and city columns into
 * label text.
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
  /// Train_Search 的摘要说明。
  /// </summary>
  public class Train_Search : System.Web.UI.Page
  {
    /// <summary>
    /// pub_WebName and pub_WebDomain come from Url_Read on a first load only; pub_Subid is set on
    /// every load that has a session Subid.
    /// </summary>
    public string pub_WebName;                                                                      //网站名称
    public string pub_Subid;                                                                        //用户分公司号
    public string pub_WebDomain;                                                                    //网站域

    protected System.Web.UI.WebControls.DataList lit_Lesson_Commend;                                //课程视频推荐列表控件
    protected System.Web.UI.WebControls.DataList lit_Friend;
    protected System.Web.UI.WebControls.DataList lit_Video_Train;                              //视频培训列表
    protected System.Web.UI.WebControls.Label lbl_PageNo;                                           //当前页码
    protected System.Web.UI.WebControls.HyperLink hyl_First;                                        //首页超级链接
    protected System.Web.UI.WebControls.HyperLink hyl_Prev;                                         //上页超级链接
    protected System.Web.UI.WebControls.HyperLink hyl_Next;                                         //下页超级链接
    protected System.Web.UI.WebControls.HyperLink hyl_Last;                                         //末页超级链接
    protected System.Web.UI.WebControls.TextBox txt_PageNo;                                         //转入页码文本框
    protected System.Web.UI.WebControls.Button btn_GoPage;                                          //转入页码按钮

    /// <summary>
    /// Sys also serves Video_Train_ItemDataBound for the place lookup; Url_Read creates its own
    /// instance.
    /// </summary>
    Publics Pub = new Publics();
    Database Data = new Database();
    Systems Sys = new Systems();
    VideoDB Video = new VideoDB();

    #region 页面载入事件
    private void Page_Load(object sender, System.EventArgs e)
    {
      // The redirect ends the request, so a missing Subid never reaches the queries.
      if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
      else
      {
        pub_Subid = Session["Subid"].ToString();                                                    //用户分公司号
        // On a postback nothing is rebound; the page button handler redirects instead.
        if (!this.Page.IsPostBack)                                                                  //当IsPostBack等於false也就是此頁之前完全没被执行过
        {
          // Called first so a closed site stops the page before any list query runs.
          Url_Read();                                                                               //调出参数信息
          Video_Lesson_Commend();                                                                   //调出课程精彩列表
          Friend_Bind();                                                                            //友情链接列表
          Video_Train_Bind();                                                                       //调出视频培训视频列表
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
      // A null reader leaves the site name and domain unset without stopping the page.
      SqlDataReader dr = Sys.System_Parameter_Title(this.pub_Subid);
      if (dr != null)
      {
        // A closed site gets only its CloseInfo text; the reader is closed before Response.End
        // because End aborts what follows.
        if (dr["WebState"].ToString() == "False")
        {
          Response.Write(dr["CloseInfo"].ToString());
          dr.Close();
          Response.End();
        }
        this.pub_WebName = dr["WebName"].ToString();                                                //网站名称
        this.pub_WebDomain = dr["WebDomain"].ToString();                                            //网站地址url
        dr.Close();
      }
    }
    #endregion

    #region 调出课程宣传推荐列表
    private void Video_Lesson_Commend()
    {
      string sql;
      string sqlSubid = this.pub_Subid;
      // The 20 newest lessons marked Flag=1 and Comment=1 whose trainer account, joined on Traid,
      // belongs to this Subid; names cut to 15 characters.
      sql = "Select Top 20 l.Mid,l.Traid,Left(l.LessonName,15) As LessonName,l.UpdateDate From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid Where a.Subid="
        + sqlSubid + " And l.Flag=1 And l.Comment=1 Order By l.UpdateDate Desc";

      DataView dv = Data.ReaderDataView(sql);
      lit_Lesson_Commend.DataSource = dv;
      lit_Lesson_Commend.DataBind();
      // The DataList has already read the view during DataBind, so it is disposed here.
      dv.Dispose();
    }
    #endregion

    #region 调出友情链接
    private void Friend_Bind()
    {
      string sql;
      string sqlSubid = this.pub_Subid;
      // At most four links with Flag=1, Classid=0 and Style=0 for this Subid, ordered by OrderNum
      // ascending, names cut to 12 characters.
      sql = "Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + sqlSubid + " Order By OrderNum Asc";

      DataView dv = Data.ReaderDataView(sql);
      lit_Friend.DataSource = dv;
      lit_Friend.DataBind();
      dv.Dispose();
    }
    #endregion

    #region 调出视频培训视频列表
    private void Video_Train_Bind()
    {
      string sqlSubid = this.pub_Subid;
      // PublishDate stays "0" unless Pub.IsNumeric accepts it; Key stays empty unless present.
      // Both go to Video.Video_Train_Search with the Subid, which decides what "0" or an empty Key
      // selects.
      string reqPublishDate = "0";
      string reqKey = "";
      if (Request.Params["PublishDate"] != null && Pub.IsNumeric(Request.Params["PublishDate"].ToString())) reqPublishDate = Pub.ReplaceString(Request.Params["PublishDate"].ToString());
      if (Request.Params["Key"] != null) reqKey = Pub.ReplaceString(Request.Params["Key"].ToString());

      DataView dv = Video.Video_Train_Search(reqPublishDate, reqKey, sqlSubid);
      PagedDataSource objPds = new PagedDataSource();
      objPds.DataSource = dv;
      objPds.AllowPaging = true;
      objPds.PageSize = 20;                                                                                                                                     //设置一页显示的记录数

      int intPageNo = 1;
      if (Request.Params["PageNo"] != null)
      {
        string reqPageNo = Pub.ReplaceString(Request.Params["PageNo"].ToString());
        // A PageNo outside 1 to PageCount, or one rejected by Pub.IsNumeric, shows page 1; with 41
        // matches there are 3 pages, so PageNo=3 shows only row 41.
        if (Pub.IsNumeric(reqPageNo) && Convert.ToInt32(reqPageNo) >= 1 && Convert.ToInt32(reqPageNo) <= objPds.PageCount) intPageNo = Convert.ToInt32(reqPageNo);
      }
      // CurrentPageIndex counts from zero, so page 1 is index 0.
      objPds.CurrentPageIndex = intPageNo - 1;
      // Reports the match count, page count and current page, e.g. 41 matches on page 2 of 3.
      lbl_PageNo.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPds.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + intPageNo.ToString() + "</font>页";
      txt_PageNo.Text = intPageNo.ToString();
      // Each link repeats PublishDate and the URL-encoded Key so the next request searches the
      // same set; on page 2 of 3, First and Prev both point to PageNo=1.
      if (!objPds.IsFirstPage)                                                                                                                                  //不是首页
      {
        hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + reqPublishDate + "&Key=" + Server.UrlEncode(reqKey) + "&PageNo=1";                          //首页
        hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + reqPublishDate + "&Key=" + Server.UrlEncode(reqKey) + "&PageNo=" + Convert.ToString(intPageNo - 1);     //上页
      }
      else
      {
        hyl_First.ForeColor = System.Drawing.Color.Gray;
        hyl_Prev.ForeColor = System.Drawing.Color.Gray;
      }
      // On the last page Next and Last are greyed instead; a single page of matches greys all four
      // links.
      if (!objPds.IsLastPage)                                                                                                                                   //不是末页
      {
        hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + reqPublishDate + "&Key=" + Server.UrlEncode(reqKey) + "&PageNo=" + Convert.ToString(intPageNo + 1);    //下页
        hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + reqPublishDate + "&Key=" + Server.UrlEncode(reqKey) + "&PageNo=" + objPds.PageCount.ToString();         //末页
      }
      else
      {
        hyl_Next.ForeColor = System.Drawing.Color.Gray;
        hyl_Last.ForeColor = System.Drawing.Color.Gray;
      }

      // Bound to the paged source so only the current 20 or fewer matches become items.
      lit_Video_Train.DataSource = objPds;
      lit_Video_Train.DataBind();
      dv.Dispose();
    }
    #endregion

    #region 视频培训列表事件
    /// <summary>
    /// Only Item and AlternatingItem rows carry a data row; other item types are skipped.
    /// </summary>
    protected void Video_Train_ItemDataBound(object sender, DataListItemEventArgs e)
    {
      if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
      {
        System.Web.UI.WebControls.Label obj_Property = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_PropertyNew");
        System.Web.UI.WebControls.Label obj_Locus = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_LocusNew");

        // Columns are taken by position 2, 3 and 4, so they depend on the column order
        // Video_Train_Search returns.
        string TrainProperty = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
        string Province = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
        string City = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

        obj_Property.Text = Pub.Train_Property(TrainProperty);
        // The place text is looked up only when both province and city are non-empty.
        if ((Province != String.Empty) && (City != String.Empty))
          obj_Locus.Text = Sys.System_Place_Read(Province, City, "1");
      }
    }
    #endregion

    #region 页码确定
    protected void btn_GoPage_Click(object sender, System.EventArgs e)
    {
      // Reads the search values again with the same defaults as Video_Train_Bind so the redirect
      // keeps them; Key is URL-encoded since it is free text.
      string reqPublishDate = "0";
      string reqKey = "";
      if (Request.Params["PublishDate"] != null && Pub.IsNumeric(Request.Params["PublishDate"].ToString())) reqPublishDate = Pub.ReplaceString(Request.Params["PublishDate"].ToString());
      if (Request.Params["Key"] != null) reqKey = Pub.ReplaceString(Request.Params["Key"].ToString());
      // The typed page is not range-checked here; the redirected request falls back to page 1 when
      // it is out of range.
      string PageNo = Pub.ReplaceString(txt_PageNo.Text.ToString());
      Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PublishDate=" + reqPublishDate + "&Key=" + Server.UrlEncode(reqKey) + "&PageNo=" + PageNo.ToString());
    }
    #endregion

  }
}
