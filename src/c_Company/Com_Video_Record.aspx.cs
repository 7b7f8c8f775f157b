/*
 * Handles recording a company video. On first load it checks the session and the site state. It
 * then refuses when the account already has a VideoUrl, or, when Action is "save", copies the
 * recorded file named by Flvname into the company video folder. SaveRecoder reads the recording
 * folder from bst_System_Parameter, checks that the name is a bare file name and that the source
 * exists, then updates the account row and sends the browser to Com_Video_UpPhoto.aspx.
 */
using System;
using System.Data.SqlClient;
using System.IO;

namespace DranoVio.c_Company
{
public class Com_Video_Record : System.Web.UI.Page
{
	public string pub_WebName="", pub_WebDomain="";
	public string pub_Subid="";
	
	DranoVio.Components.Publics ClassPub=new DranoVio.Components.Publics();
	
	private DranoVio.Components.CompanyDB Company=new DranoVio.Components.CompanyDB();
	private DranoVio.Components.Database Conn=new DranoVio.Components.Database();
	
	private void Page_Load(object sender, System.EventArgs e)
	{
		if (Session["Subid"]==null)
		{
			Response.Redirect("../Index.aspx");
		}
		// Set on every request, and passed to Build_HtmlCompany after a save.
		pub_Subid=Session["Subid"].ToString();
		// All work, including the save, runs only on first load; Action and Flvname come from
		// Request.Params.
		if (!this.Page.IsPostBack)
		{
			Manage_Login();
			Web_Parameter();
			ShowRecord();
		}
	}
	private void Manage_Login()
	{
		if (Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
		{
			Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}
		string strTemp=Session["comSetting"].ToString();
		string strTemp2=Session["comTerm"].ToString();
		// Same access rule as the manage page: comSetting must contain "20" and comTerm must not
		// be "0".
		if (strTemp.IndexOf("20")<0 || strTemp2=="0")
		{
			Response.Redirect("../c_Public/Error.aspx?Param=2920&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
	}
	private  void Web_Parameter()
	{
		DranoVio.Components.Systems Web=new DranoVio.Components.Systems();
		SqlDataReader dr=Web.System_Parameter_Title(pub_Subid);
		if (dr!=null)
		{
			if (dr["WebState"].ToString()=="False")
			{
				Response.Write(dr["CloseInfo"].ToString());dr.Close();Response.End();
			}
			else
			{
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
			}
			dr.Close();
		}
	}
	#region Web 窗体设计器生成的代码
  override protected void OnInit(EventArgs e)
  {
   //
   // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
   //
   InitializeComponent();
   base.OnInit(e);
  }
  
  /// <summary>
  /// 设计器支持所需的方法 - 不要使用代码编辑器修改
  /// 此方法的内容。
  /// </summary>
  private void InitializeComponent()
  {    
   this.Load += new System.EventHandler(this.Page_Load);
  }
  #endregion
  
  #region ShowRecord==>视频录制函数
  private void ShowRecord()
  {
	string strCode="",strSql="",strAction="",strVideoName="",strVideoUrl="";
	if (Session["Comid"]==null || Session["comUsername"]==null)
	{
		Response.Redirect("../c_Company/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
	}
	strCode=Session["Comid"].ToString();
	string strLogin=Session["comUsername"].ToString();
	if (Request.Params["Action"]!=null)
	{
		strAction=Request.Params["Action"].ToString();
	}
	if (Request.Params["Flvname"]!=null)
	{
		strVideoName=Request.Params["Flvname"].ToString();
	}
	// The save path does not check for an existing VideoUrl.
	if (strAction=="save")
	{
		SaveRecoder(strCode,strLogin,strVideoName);
	}
	else
	{
		strSql="Select VideoUrl From [bst_Company_Account] Where Comid='"+SqlText(strCode)+"' And Username='"+SqlText(strLogin)+"'";
		SqlDataReader dr=Conn.ReaderRow(strSql);
		if(dr!=null)
		{
			strVideoUrl=dr["VideoUrl"].ToString();
			dr.Close();
		}
		// An account that already has a video gets an alert and is sent back to the previous page.
		if (strVideoUrl!="")
		{
			Response.Write("<script>alert('请先删除您的视频再重新录制！');history.back(-1);</script>");
		}
	}
  }
  private void SaveRecoder(string CompanyID, string UserName, string ParamFlv)
  {
	string strSql="",strPath="";
	string strVideoRecordPath="";
	// Flvname "abc" becomes "abc.flv"; a missing Flvname gives just ".flv".
	ParamFlv=ParamFlv + ".flv";
	
	// The recording folder is always read from the row with Subid 0, not from pub_Subid.
	strSql="Select VideoRecordPath From [bst_System_Parameter] Where Subid=0";
	SqlDataReader dr=Conn.ReaderRow(strSql);
	if(dr!=null)
	{
		// If no parameter row is found, the source path stays empty, File.Exists fails below, and
		// the failure alert is shown.
		strVideoRecordPath=dr["VideoRecordPath"].ToString()+"streams\\_definst_\\"+ParamFlv; //视频录制目录
		dr.Close();
	}
	// Both tests must pass: "a\b.flv" fails because the backslash is an invalid file-name
	// character, while "abc.flv" passes.
	bool blnFileName=ParamFlv.IndexOfAny(Path.GetInvalidFileNameChars())<0 && ParamFlv==Path.GetFileName(ParamFlv);
	if (blnFileName)
	{
		strPath=Server.MapPath("../UploadFiles/Company/VideoFile/"+ParamFlv);  //视频目标目录
	}
	
	//检测临时目录是否存在您的视频录制文件
	if (!blnFileName || !File.Exists(strVideoRecordPath))
	{
		Response.Write("<script>alert('您的企业视频没有录制成功，请联系网站客服人员！');history.back(-1);</script>");
    }
	else
	{
		// With overwrite false, File.Copy throws if a file of that name is already in the target
		// folder.
		File.Copy(strVideoRecordPath,strPath,false);
		// VideoFlag 0 makes the manage page show the pending-review text; the term is 365 days
		// counted from the database's current time.
		strSql="Update [bst_Company_Account] Set VideoFlag=0,VideoDate=Getdate(),VideoDays=365,VideoUrl='"+SqlText(ParamFlv.ToString())+"' Where Comid='"+SqlText(CompanyID)+"' And Username='"+SqlText(UserName)+"'";
		Conn.UpdateData(strSql);
		string strTemp=Company.Build_HtmlCompany(CompanyID,pub_Subid);
		Response.Write("<script>alert('您的企业视频已经录制成功，进入下一步...');location.href='Com_Video_UpPhoto.aspx';</script>");
	}
  }
  #endregion
  
  /// <summary>
  /// Null becomes an empty string; otherwise each single quote is doubled.
  /// </summary>
  private static string SqlText(string value)
  {
	if (value==null)
	{
		return "";
	}
	return value.Replace("'","''");
  }
}
}
