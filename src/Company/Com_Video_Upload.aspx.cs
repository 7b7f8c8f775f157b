/*
 * Stores a company's uploaded video and preview image file names. On first load it checks session
 * rights, reads site parameters and looks up the account's current VideoUrl. If a video is already
 * stored, a script alerts and goes back, so the old video must be deleted before a new upload. On
 * submit both names are checked with UpFileTaken, and one update stores them together with the
 * video status fields. The company page and every job detail page are then rebuilt before a script
 * moves to Com_Video_Manage.aspx.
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

namespace DranoVio.Company
{
public partial class Com_Video_Upload : System.Web.UI.Page
{
    /// <summary>
    /// Set from the site parameter row only on first load.
    /// </summary>
    public string pub_WebName;
    public string pub_WebDomain;
    public string pub_VideoUrl;
    private Publics ObjPublic = new Publics();
    private Database ObjPage = new Database();
    private CompanyDB Obj = new CompanyDB();
    private void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            Check_Pop();
            WebParameter();
            // Check_Content runs last, after the rights and site checks have had their chance to
            // redirect or end the page.
            Check_Content();         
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
        if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
            Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        string Web_Setting = Session["comSetting"].ToString();
        string Web_Term = Session["comTerm"].ToString();
        // The setting must contain "20" and the term must not be "0"; otherwise the visitor is
        // sent to the error page with Param 2920.
        if (Web_Setting.IndexOf("20") < 0 || Web_Term == "0")
            Response.Redirect("../Public/Error.aspx?Param=2920&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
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
            // A closed site writes its closing message and ends the page here.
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
    #region 检测视频信息
    private void Check_Content()
    {
        string WebSql;
        string VideoUrl="";
        if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("../Company/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        string Comid = Session["Comid"].ToString();
        string Username = Session["comUsername"].ToString();
        // The lookup matches both Comid and Username, so only the signed-in account's own row is
        // read.
        WebSql = "Select VideoUrl From [bst_Company_Account] Where Comid=" + Comid + " And Username='" + Username.Replace("'", "''") + "'";
        SqlDataReader dr = ObjPage.ReaderRow(WebSql);
        if (dr != null)
            VideoUrl = dr["VideoUrl"].ToString();
        dr.Close();
        // An empty VideoUrl lets the upload form show. Otherwise the alert script is written ahead
        // of the page, and the browser returns to the previous page.
        if (VideoUrl != "")
            Response.Write("<script>alert('请先删除您的企业视频再重新上传！');history.back(-1);</script>");
    }
    #endregion
    #region 提交按钮操作
    protected void btn_Submit_Click(object sender, EventArgs e)
    {
        // Checked again because the session may have expired between first load and submit.
        if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("../Company/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        string WebSql;
        string Comid = Session["Comid"].ToString();
        string Username = Session["comUsername"].ToString();
        string VideoUrl = ObjPublic.ReplaceString(txt_VideoUrl.Text.ToString());
        string PhotoUrl = ObjPublic.ReplaceString(txt_PhotoUrl.Text.ToString());
        // If either name fails, the whole submit is rejected, so the video and image are never
        // stored one without the other.
        if (ObjPublic.UpFileTaken("bst_Company_Account", "VideoUrl", "Comid", VideoUrl, Comid) || ObjPublic.UpFileTaken("bst_Company_Account", "VideoPhotoUrl", "Comid", PhotoUrl, Comid))
        {
            lbl_Error.Text = "视频文件名无效！";
            return;
        }
        // Every upload resets VideoFlag to 0, stamps VideoDate with the database's Getdate() and
        // sets VideoDays to 365.
        WebSql = "Update [bst_Company_Account] Set VideoFlag=0,VideoUrl='" + VideoUrl + "',VideoPhotoUrl='" + PhotoUrl + "',VideoDate=Getdate(),VideoDays=365 Where Comid='" + Comid.ToString() + "' And Username='" + Username.ToString().Replace("'", "''") + "'";
        ObjPage.UpdateData(WebSql);
        // The static company page is rebuilt after the update so that it reads the new video
        // fields.
        string HtmlSave = Obj.Build_HtmlCompany(Comid, "0");                            //更新企业资料
        SqlDataReader dr = ObjPage.ReaderRows("Select Jobid,Comid From [bst_Company_Job] Where Comid=" + Comid.ToString());
        // Each job row of this company gets its detail page rebuilt; with no jobs, nothing further
        // is regenerated.
        while (dr.Read())
        {
            HtmlSave = Obj.Build_HtmlJobDetail(Comid, dr["Jobid"].ToString(), "0");     //更新职位详情
        }
        dr.Close();
        Response.Write("<script>alert('您的企业视频上传成功！');location.href='Com_Video_Manage.aspx';</script>");
    }
    #endregion
}
}
