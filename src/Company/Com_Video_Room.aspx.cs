/*
 * Lets a logged-in company user list, create, edit and delete video interview rooms. On the first
 * request only, Page_Load checks the session and permission, reads site parameters, binds the room
 * list 20 per page, fills the job and time lists, and then acts on the Action query value. A value
 * of "delete" removes the room and its folder, "update" loads the room into the form, and anything
 * else shows the add form. The two button handlers rebuild begin and end times from a date box
 * plus hour and minute lists, reject bad ranges and duplicate names, then save through VideoDB.
 * Creating a room also makes a folder named by the new id under VideoRoomPath and copies main.asc
 * into it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;
using System.IO;

namespace DranoVio.Company
{
public partial class Com_Video_Room : System.Web.UI.Page
{
    /// <summary>
    /// Set by WebParameter from the site parameter row; they stay null when that row is missing.
    /// </summary>
    public string pub_WebName;
    public string pub_WebDomain;
    public string pub_VideoUrl;
    /// <summary>
    /// ObjPublic supplies the numeric check and ReplaceString, ObjPage runs raw SQL readers, and
    /// Obj does the room reads and writes.
    /// </summary>
    private Publics ObjPublic = new Publics();
    private Database ObjPage = new Database();
    private VideoDB Obj = new VideoDB();
    private void Page_Load(object sender, EventArgs e)
    {
        // On postback the lists keep their items and selections from view state, which is what the
        // button handlers read.
        if (!this.Page.IsPostBack)
        {
            // Check_Pop must run first because later steps read the session. The job and time
            // lists must be filled before Visible_Update so it can select saved values.
            // Visible_Update runs last because a delete redirects.
            Check_Pop();
            WebParameter();
            Visible_Panel();
            Visible_JobList();
            Visible_Time();
            Visible_Update();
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
    #region 检测用户权限操作
    private void Check_Pop()
    {
        // Response.Redirect ends the response here, so the reads below never see a missing key.
        if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
            Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        string Web_Setting = Session["comSetting"].ToString();
        string Web_Term = Session["comTerm"].ToString();
        // This is a plain substring test on the whole setting string, and a term of "0" also
        // blocks access.
        if (Web_Setting.IndexOf("19") < 0 || Web_Term == "0")
            Response.Redirect("../Public/Error.aspx?Param=2919&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
    }
    #endregion
    #region 调用参数记录
    private void WebParameter()
    {
        int Parent_Subid = 0;
        Systems objsys = new Systems();
        SqlDataReader dr = objsys.System_Parameter_Title(Parent_Subid.ToString());
        if (dr != null)
        {
            // When the site is closed, the close message is sent and the reader is closed before
            // Response.End stops the page.
            if (dr["WebState"].ToString() == "False")
            {
                Response.Write(dr["CloseInfo"].ToString()); dr.Close(); Response.End();
            }
            pub_WebName = dr["WebName"].ToString();
            pub_WebDomain = dr["WebDomain"].ToString();
            dr.Close();
        }
    }
    #endregion
    #region 绑定职位列表
    private void Visible_JobList()
    {
        // If the session keys are missing, the method returns and leaves the job list empty.
        if (Session["Comid"] == null || Session["comUsername"] == null)
            return;
        string WebSql; string Comid = Session["Comid"].ToString(); string Username = Session["comUsername"].ToString();
        // Only active jobs of this company and user are listed, newest update first, and only
        // while still within ValidityDays. For example, a job created 10 days ago with
        // ValidityDays 10 is listed, but at 11 days it is not.
        WebSql = "Select Jobid,JobName From [bst_Company_Job] Where Comid=" + Comid + " And Username='" + Username.Replace("'", "''") + "' And JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays Order By UpdateDate Desc";
        SqlDataReader dr = ObjPage.ReaderRows(WebSql);
        while (dr.Read())
        {
            // The value is Jobid, so SelectedValue gives the id that gets saved.
            ddl_JobList.Items.Add(new ListItem(dr["JobName"].ToString(), dr["Jobid"].ToString()));
        }
        dr.Close();
    }
    #endregion
    #region 时间控件
    private void Visible_Time()
    {
        // Values are unpadded, such as "9" or "5". They must match DateTime.Hour and Minute
        // ToString in Visible_Update and the "H:m:00" text the handlers build.
        for (int i = 0; i <= 23; i++)
        {
            ddl_BeginHour.Items.Add(new ListItem(i.ToString(), i.ToString()));
            ddl_EndHour.Items.Add(new ListItem(i.ToString(), i.ToString()));
        }
        for (int i = 0; i <= 59; i++)
        {
            ddl_BeginMinute.Items.Add(new ListItem(i.ToString(), i.ToString()));
            ddl_EndMinute.Items.Add(new ListItem(i.ToString(), i.ToString()));
        }
        // A new room defaults to 9 to 17 hours, and minutes default to the first item, 0.
        ddl_BeginHour.SelectedValue = "9";
        ddl_EndHour.SelectedValue = "17";
    }
    #endregion
    #region 房间列表显示
    private void Visible_Panel()
    {
        if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        string Comid = Session["Comid"].ToString();
        string Username = Session["comUsername"].ToString();
        DataView dv = new DataView();
        dv = Obj.Video_Room_List(Comid, Username);
        PagedDataSource objPage = new PagedDataSource();
        objPage.DataSource = dv;
        objPage.AllowPaging = true;
        objPage.PageSize = 20;
        int CurrentPageNo;
        // An empty or non-numeric PageNo falls back to 1.
        if (Request.Params["PageNo"] != null)
        {
            if ((Request.Params["PageNo"].ToString() != "") && ObjPublic.IsNumeric(Request.Params["PageNo"].ToString()))
                CurrentPageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());
            else
                CurrentPageNo = 1;
        }
        else { CurrentPageNo = 1; }
        // The value is capped at PageCount before being raised to 1, so if PageCount is 0 the
        // result is page 1. With 45 rooms there are 3 pages, so PageNo=7 becomes 3 and index 2.
        if (CurrentPageNo > objPage.PageCount)
            CurrentPageNo = objPage.PageCount;
        if (CurrentPageNo < 1)
            CurrentPageNo = 1;
        objPage.CurrentPageIndex = CurrentPageNo - 1;
        lbl_Page.Text = "面试房间：" + dv.Count.ToString() + " 个，共 " + objPage.PageCount.ToString() + " 页";
        lbl_CutPage.Text = "<<b>" + CurrentPageNo.ToString() + "</b>>";
        // Links are set only where they lead somewhere, so First/Prev stay empty on page 1 and
        // Next/Last on the last page. They carry only PageNo, which drops any Action or Mid.
        if (!objPage.IsFirstPage)
        {
            hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
            hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPageNo - 1);
        }
        if (!objPage.IsLastPage)
        {
            hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPageNo + 1);
            hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPage.PageCount.ToString();
        }
        lit_RoomList.DataSource = objPage;
        lit_RoomList.DataBind();
        dv.Dispose();
    }
    #endregion
    #region 绑定房间列表序号
    /// <summary>
    /// The row number is (page - 1) * 20 + ItemIndex + 1, so the third row of page 3 shows 43. The
    /// 20 must stay equal to PageSize in Visible_Panel.
    /// </summary>
    protected void RoomList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
        {
            Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
            int CurrentPageNo = 1;
            if (Request.Params["PageNo"] != null && Request.Params["PageNo"].ToString() != "" && ObjPublic.IsNumeric(Request.Params["PageNo"].ToString()))
                CurrentPageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());
            lbl_Orderid.Text = Convert.ToString((CurrentPageNo - 1) * 20 + e.Item.ItemIndex + 1);
        }
    }
    #endregion
    #region 面板显示操作
    private void Visible_Update()
    {
        string WebSql;
        string Action = "";
        // Mid stays "0" when the query value is missing or not numeric.
        string Mid = "0";
        if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("../Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
        string Comid = Session["Comid"].ToString();
        string Username = Session["comUsername"].ToString();
        if (Request.Params["Action"] != null)
            Action = Request.Params["Action"].ToString();
        if (Request.Params["Mid"] != null && ObjPublic.IsNumeric(Request.Params["Mid"].ToString()))
            Mid = ObjPublic.ReplaceString(Request.Params["Mid"].ToString());
        if (Action == "delete")
        {
            string Video_Path = "";
            WebSql = "Select VideoRoomPath From [bst_System_Parameter] Where Subid=0";
            SqlDataReader dr = ObjPage.ReaderRow(WebSql);
            if (dr != null)
                Video_Path = dr["VideoRoomPath"].ToString() + Mid.ToString();
            dr.Close();
            SqlDataReader drRoom = Obj.Video_Room_Read(Mid, Comid, Username);
            // Files are touched only if a room with this Mid belongs to this company and user.
            bool Is_Owner = drRoom.Read();
            drRoom.Close();
            // main.asc is deleted first, and then the whole folder is deleted recursively.
            if (Is_Owner && File.Exists(Video_Path + "\\main.asc"))
                File.Delete(Video_Path + "\\main.asc");                     //删除面试房间核心执行程序
            if (Is_Owner && Directory.Exists(Video_Path))
                Directory.Delete(Video_Path, true);                         //删除面试房间文件夹
            Obj.Video_Room_Delete(Comid, Username, Mid);
            // Redirecting to the bare page URL drops Action and Mid, so a refresh does not repeat
            // the delete.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }
        else if (Action == "update")
        {
            pan_Add.Visible = false;
            pan_Update.Visible = true;
            lbl_Operate.Text = "修改面试房间";
            SqlDataReader dr = Obj.Video_Room_Read(Mid, Comid, Username);
            if (dr.Read())
            {
                txt_Roomname.Text = dr["Roomname"].ToString();
                txt_Password.Text = dr["Password"].ToString();
                string BeginTime = dr["BeginTime"].ToString();
                string EndTime = dr["EndTime"].ToString();
                txt_BeginDate.Text = Convert.ToDateTime(BeginTime).ToShortDateString();
                txt_EndDate.Text = Convert.ToDateTime(EndTime).ToShortDateString();
                // The list values are unpadded numbers, so the Hour and Minute text matches an
                // item directly.
                ddl_BeginHour.SelectedValue = Convert.ToDateTime(BeginTime).Hour.ToString();
                ddl_BeginMinute.SelectedValue = Convert.ToDateTime(BeginTime).Minute.ToString();
                ddl_EndHour.SelectedValue = Convert.ToDateTime(EndTime).Hour.ToString();
                ddl_EndMinute.SelectedValue = Convert.ToDateTime(EndTime).Minute.ToString();
                // The saved job is selected only if it is still listed, because setting
                // SelectedValue to an absent value throws. An expired job leaves the first item
                // selected.
                for (int i = 0; i < ddl_JobList.Items.Count; i++)
                {
                    if (ddl_JobList.Items[i].Value.ToString() == dr["Jobid"].ToString())
                        ddl_JobList.SelectedValue = dr["Jobid"].ToString();
                }
                dr.Close();
            }
        }
        else
        {
            // Any other or empty Action shows the add form.
            pan_Add.Visible = true;
            pan_Update.Visible = false;
            lbl_Operate.Text = "新增面试房间";
        }
    }
    #endregion
    #region 按钮命令操作
    protected void btn_Submit_Click(object sender, EventArgs e)
    {
        if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("../Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
        string Sql;
        string Comid = Session["Comid"].ToString();
        string Username = Session["comUsername"].ToString();
        string Roomname = ObjPublic.ReplaceString(txt_Roomname.Text.ToString());
        string Password = ObjPublic.ReplaceString(txt_Password.Text.ToString());
        string Jobid = ObjPublic.ReplaceString(ddl_JobList.SelectedValue.ToString());
        // The begin time is built as "<date> H:m:00", for example hour "9" and minute "5" give
        // "<date> 9:5:00". A date box that Convert.ToDateTime cannot parse throws a
        // FormatException out of the handler.
        string BeginTime = ObjPublic.ReplaceString(txt_BeginDate.Text.ToString() + " " + ddl_BeginHour.SelectedValue.ToString() + ":" + ddl_BeginMinute.SelectedValue.ToString() + ":00");
        string EndTime = ObjPublic.ReplaceString(txt_EndDate.Text.ToString() + " " + ddl_EndHour.SelectedValue.ToString() + ":" + ddl_EndMinute.SelectedValue.ToString() + ":00");
        // The end must be strictly later than the begin, so equal times are rejected.
        if (Convert.ToDateTime(BeginTime) >= Convert.ToDateTime(EndTime))
        {
            Response.Write("<script>alert('面试结束时间必须大于开始时间！');history.back(-1);</script>");
        }
        else
        {
            // A name clashes with any room of the same company, whoever created it.
            Sql = "Select Mid From [bst_Video_Room] Where Comid=" + Comid + " And Roomname='" + Roomname + "'";
            if (ObjPage.ReaderFlag(Sql))
            {
                Response.Write("<script>alert('该面试房间已经存在，请使用其他名称！');history.back(-1);</script>");
            }
            else
            {
                string S_id = Obj.Video_Room_Add(Comid, Username, "0", "0", Roomname, Password, Jobid, BeginTime, EndTime);
                // Video_Room_Add returns the new id as text, and "0" means the insert failed.
                if (S_id != "0")
                {
                    string Room_Path;
                    string Video_Path = "";
                    Sql = "Select VideoRoomPath From [bst_System_Parameter] Where Subid=0";
                    SqlDataReader dr = ObjPage.ReaderRow(Sql);
                    if (dr != null)
                        Video_Path = dr["VideoRoomPath"].ToString() + S_id;
                    dr.Close();
                    Room_Path = Server.MapPath("../Flash/main.asc");           //获取面试房间核心执行程序（main.asc）路径
                    // The folder is created under VideoRoomPath with the new id as its name,
                    // matching the path that the delete action removes.
                    Directory.CreateDirectory(Video_Path);                   //创建面试房间文件夹
                    File.Copy(Room_Path, Video_Path + "\\main.asc");            //复制面试房间核心执行程序到该文件夹内
                    // The script reloads the page without a query string, which shows the add form
                    // and the refreshed list again.
                    Response.Write("<script>alert('视频面试房间创建成功！');location.href='Com_Video_Room.aspx';</script>");
                }
                else
                {
                    lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 新增面试房间失败！";
                }
            }
        }
    }
    protected void btn_Update_Click(object sender, EventArgs e)
    {
        string Sql;
        string Mid = "0";
        if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("../Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
        string Comid = Session["Comid"].ToString();
        string Username = Session["comUsername"].ToString();
        // Mid is read from the query string, which is still on the URL when the form posts back
        // from the update view.
        if (Request.Params["Mid"] != null && ObjPublic.IsNumeric(Request.Params["Mid"].ToString()))
            Mid = ObjPublic.ReplaceString(Request.Params["Mid"].ToString());
        string Roomname = ObjPublic.ReplaceString(txt_Roomname.Text.ToString());
        string Password = ObjPublic.ReplaceString(txt_Password.Text.ToString());
        string Jobid = ObjPublic.ReplaceString(ddl_JobList.SelectedValue.ToString());
        string BeginTime = ObjPublic.ReplaceString(txt_BeginDate.Text.ToString() + " " + ddl_BeginHour.SelectedValue.ToString() + ":" + ddl_BeginMinute.SelectedValue.ToString() + ":00");
        string EndTime = ObjPublic.ReplaceString(txt_EndDate.Text.ToString() + " " + ddl_EndHour.SelectedValue.ToString() + ":" + ddl_EndMinute.SelectedValue.ToString() + ":00");
        if (Convert.ToDateTime(BeginTime) >= Convert.ToDateTime(EndTime))
        {
            Response.Write("<script>alert('面试结束时间必须大于开始时间！');history.back(-1);</script>");
        }
        else
        {
            // Mid<> leaves the room itself out, so keeping the same name does not count as a
            // duplicate.
            Sql = "Select Mid From [bst_Video_Room] Where Comid=" + Comid + " And Roomname='" + Roomname + "' And Mid<>" + Mid + "";
            if (ObjPage.ReaderFlag(Sql))
            {
                Response.Write("<script>alert('该面试房间已经存在，请使用其他名称！');history.back(-1);</script>");
            }
            else
            {
                // No files are touched, since the folder name depends only on Mid, which does not
                // change.
                Obj.Video_Room_Update(Mid, Comid, Username, Roomname, Password, Jobid, BeginTime, EndTime);
                Response.Redirect(Request.CurrentExecutionFilePath.ToString());
            }
        }
    }
    #endregion
}
}
