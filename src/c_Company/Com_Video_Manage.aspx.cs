/*
 * Lets a logged-in company account view and manage its stored video. On first load it checks the
 * session and the site state, then reads the account row to show either the video panel or the
 * no-video panel. Three postback handlers change that same bst_Company_Account row, keyed by the
 * session's Comid and comUsername: one clears the cover picture and deletes its file, one saves
 * the picture name and video state, and one deletes both files and resets every video column.
 * Every file they delete is first resolved through UploadPath.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.IO;
using DranoVio.Components;

namespace DranoVio.c_Company
{
public class Com_Video_Manage : System.Web.UI.Page
{
	/// <summary>
	/// pub_WebName and pub_WebDomain stay empty on postbacks, because Web_Parameter runs only on
	/// first load.
	/// </summary>
	public string pub_WebName="", pub_WebDomain="";
	/// <summary>
	/// pub_VideoUrl is filled only by ShowRecord when the account has a video; pub_Subid is filled
	/// on every request, including postbacks, so the handlers can pass it to Build_HtmlCompany.
	/// </summary>
	public string pub_VideoUrl="", pub_Subid="";
	protected Button btn_Submit;
	protected Button btn_DelPhoto;
	protected Label lbl_VideoString;
	protected TextBox txt_PhotoUrl;
	protected Button btn_Delete;
	protected RequiredFieldValidator rfv_PhotoUrl;
	protected CheckBox chk_PhotoKeep;
	protected System.Web.UI.HtmlControls.HtmlImage img_Photo;
	protected RadioButtonList rbl_VideoState;
	protected Panel pan_Video;
	protected Panel pan_UnVideo;
	protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
	DranoVio.Components.Publics ClassPub=new DranoVio.Components.Publics();
	
	private DranoVio.Components.Database Conn=new DranoVio.Components.Database();
	private DranoVio.Components.CompanyDB Company=new DranoVio.Components.CompanyDB();
	
	private void Page_Load(object sender, System.EventArgs e)
	{
		// Response.Redirect ends the request here, so the ToString below is never reached with a
		// null Subid.
		if (Session["Subid"]==null)
		{
			Response.Redirect("../Index.aspx");
		}
		pub_Subid=Session["Subid"].ToString();
		// Postbacks skip the login check, the parameter read and ShowRecord, which is why each
		// button handler re-checks Comid and comUsername itself.
		if (!this.Page.IsPostBack)
		{
			Manage_Login();
			Web_Parameter();
			ShowRecord();
			// Returning false from confirm cancels the click, so no postback reaches
			// btn_Delete_Click.
			btn_Delete.Attributes.Add("onclick","return confirm('确认删除您的企业视频？');");
		}
	}
	private void Manage_Login()
	{
		// All four session values must exist before any of them is read below.
		if (Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
		{
			Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}
		string strTemp=Session["comSetting"].ToString();
		string strTemp2=Session["comTerm"].ToString();
		// The test is a substring match, so a comSetting of "1,20,3" passes and so does "120"; a
		// comTerm of exactly "0" fails.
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
				// The reader is closed before Response.End, because End stops the request and the
				// Close after the if/else is never reached on this path.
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
	
	#region ShowRecord==>读取用户资料函数
	private void ShowRecord()
	{
		string strSql="";
		if (Session["Comid"]==null || Session["comUsername"]==null)
		{
			Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}
		string strCode=Session["Comid"].ToString();
		string strLogin=Session["comUsername"].ToString();
		string strVideoFlag="",strVideoUrl="",strVideoPhotoUrl="",strVideoDate="",strVideoDays="",strVideoState="";
		// SqlText doubles each single quote, so a value like a'b becomes a''b and stays inside the
		// quoted literal.
		strSql="Select VideoFlag,VideoUrl,VideoPhotoUrl,VideoDate,VideoDays,VideoState From [bst_Company_Account] Where Comid='"+SqlText(strCode.ToString())+"' And Username='"+SqlText(strLogin.ToString())+"'";
		SqlDataReader dr=Conn.ReaderRow(strSql);
		if(dr!=null)
		{
			strVideoFlag=dr["VideoFlag"].ToString();
			strVideoUrl=dr["VideoUrl"].ToString();
			strVideoPhotoUrl=dr["VideoPhotoUrl"].ToString();
			strVideoDate=dr["VideoDate"].ToString();
			strVideoDays=dr["VideoDays"].ToString();
			strVideoState=dr["VideoState"].ToString();
			// A non-empty VideoUrl alone decides which of the two panels is shown.
			if (strVideoUrl.Length>0)
			{	//显示企业视频
				pan_Video.Visible=true;pan_UnVideo.Visible=false;
				// A flag of "0" shows the pending-review text and skips the date check entirely.
				if (strVideoFlag=="0")
				{
					lbl_VideoString.Text="您的企业视频暂时还没有通过网站审核；";
				}
				else
				{
					// The window is inclusive at both ends. With VideoDays 30 and a start 10 days
					// ago, the end is 20 days ahead, so the active text is shown. With a start 40
					// days ago, the end was 10 days ago, so the expired text is shown. A start
					// date after today also lands in the expired branch.
					if (Convert.ToDateTime(strVideoDate).Date<=DateTime.Now.Date && Convert.ToDateTime(strVideoDate).AddDays(Convert.ToInt32(strVideoDays)).Date>=DateTime.Now.Date)
					{
						lbl_VideoString.Text="您的企业视频开通时间："+Convert.ToDateTime(strVideoDate).ToShortDateString()+" 截止时间："+Convert.ToDateTime(strVideoDate).AddDays(Convert.ToInt32(strVideoDays)).ToShortDateString();
					}
					else
					{
						lbl_VideoString.Text="您的企业视频已截止，截止时间："+Convert.ToDateTime(strVideoDate).AddDays(Convert.ToInt32(strVideoDays)).ToShortDateString();
					}
				}
				// By default the upload button is shown and the delete button hidden; they swap
				// only when the stored picture name resolves to a file that exists on disk.
				btn_UpLoad.Visible=true;btn_DelPhoto.Visible=false;
				if (strVideoPhotoUrl.Length>0)
				{
					string strtmppth=UploadPath("../UploadFiles/Company/VideoPhotoFile/",strVideoPhotoUrl);
					if ( strtmppth!=null && File.Exists(strtmppth) ) 
					{
						btn_UpLoad.Visible=false;btn_DelPhoto.Visible=true;
						img_Photo.Src="../UploadFiles/Company/VideoPhotoFile/"+strVideoPhotoUrl;
						txt_PhotoUrl.Text=strVideoPhotoUrl;
						btn_DelPhoto.Attributes.Add("onclick","return confirm('确认删除图片！');");
					}
				}
				
				pub_VideoUrl=strVideoUrl;
				// The stored VideoState must equal one of the list's item values, or setting
				// SelectedValue throws.
				rbl_VideoState.SelectedValue=strVideoState;
			}
			else
			{
				pan_Video.Visible=false;pan_UnVideo.Visible=true;
			}
			dr.Close();
		}
	}
	#endregion
	
	/// <summary>
	/// Deletes the picture file if it resolves inside its folder and exists, then always blanks
	/// VideoPhotoUrl, whether or not a file was found.
	/// </summary>
	protected void btn_DelPhoto_Click(object sender, System.EventArgs e)
	{
		if (Session["Comid"]==null || Session["comUsername"]==null)
		{
			Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}
		string strSql="";
		string strCode=Session["Comid"].ToString();
		string strLogin=Session["comUsername"].ToString();
		
		string strVideoPhotoUrl="";
		strSql="Select VideoPhotoUrl From [bst_Company_Account] Where Comid='"+SqlText(strCode.ToString())+"' And Username='"+SqlText(strLogin.ToString())+"'";
		SqlDataReader dr=Conn.ReaderRow(strSql);
		if (dr!=null)
		{
			strVideoPhotoUrl=dr["VideoPhotoUrl"].ToString();
			if (strVideoPhotoUrl!=System.DBNull.Value.ToString() && strVideoPhotoUrl!="")
			{
				string strtmppth=UploadPath("../UpLoadFiles/Company/VideoPhotoFile/",strVideoPhotoUrl);
				if ( strtmppth!=null && File.Exists(strtmppth) ) {
					File.Delete(strtmppth);
				}
			}
			dr.Close();
		}
		
		// Empty string, not NULL, is written here.
		strSql="Update [bst_Company_Account] Set VideoPhotoUrl='' Where Comid='"+SqlText(strCode.ToString())+"' And Username='"+SqlText(strLogin.ToString())+"'";
		Conn.UpdateData(strSql);
		// This call passes pub_Subid as its second argument, like the other handlers.
		string strTemp=Company.Build_HtmlCompany(strCode,pub_Subid);
		
		// Redirecting to the same path turns the postback into a fresh GET, so ShowRecord rebuilds
		// the panels from the updated row.
		Response.Redirect(Request.CurrentExecutionFilePath.ToString());
	}
	
	protected void btn_Submit_Click(object sender, System.EventArgs e)
	{	//设置企业视频图片
		if (Session["Comid"]==null || Session["comUsername"]==null)
		{
			Response.Redirect("../c_Company/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}
		string strSql="";
		string strCode=Session["Comid"].ToString();
		string strLogin=Session["comUsername"].ToString();
		
		// The same ReplaceString result feeds both the UpFileTaken check and the stored value.
		string strPhotoUrl=ClassPub.ReplaceString(txt_PhotoUrl.Text.ToString());
		// When UpFileTaken returns true, nothing is updated, Build_HtmlCompany is not called, and
		// the page reloads after an alert.
		if (ClassPub.UpFileTaken("bst_Company_Account","VideoPhotoUrl","Comid",strPhotoUrl,strCode))
		{
			Response.Write("<script>alert('视频图片文件名无效！');location.href='Com_Video_Manage.aspx';</script>");
			return;
		}
		string strState=ClassPub.ReplaceString(rbl_VideoState.SelectedValue.ToString());
		strSql="Update [bst_Company_Account] Set VideoPhotoUrl='"+SqlText(strPhotoUrl.ToString())+"',VideoState='"+SqlText(strState.ToString())+"' Where Comid='"+SqlText(strCode.ToString())+"' And Username='"+SqlText(strLogin.ToString())+"'";
		Conn.UpdateData(strSql);
		string strTemp=Company.Build_HtmlCompany(strCode,pub_Subid);
		
		Response.Redirect(Request.CurrentExecutionFilePath.ToString());
	}
	
	/// <summary>
	/// Removes the video file and the picture file, each only if it resolves inside its folder and
	/// exists, then resets the row.
	/// </summary>
	protected void btn_Delete_Click(object sender, System.EventArgs e)
	{
		if (Session["Comid"]==null || Session["comUsername"]==null)
		{
			Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}
		string strSql="";
		string strCode=Session["Comid"].ToString();
		string strLogin=Session["comUsername"].ToString();
		
		string strVideoUrl="",strVideoPhotoUrl="";
		strSql="Select VideoUrl,VideoPhotoUrl From [bst_Company_Account] Where Comid='"+SqlText(strCode.ToString())+"' And Username='"+SqlText(strLogin.ToString())+"'";
		SqlDataReader dr=Conn.ReaderRow(strSql);
		if (dr!=null)
		{
			strVideoUrl=dr["VideoUrl"].ToString();
			strVideoPhotoUrl=dr["VideoPhotoUrl"].ToString();
			if (strVideoUrl.Length>0)
			{
				string strtmppth=UploadPath("../UpLoadFiles/Company/VideoFile/",strVideoUrl);
				if ( strtmppth!=null && File.Exists(strtmppth) ) {
					File.Delete(strtmppth);
				}
			}
			if (strVideoPhotoUrl.Length>0)
			{
				string strtmppth=UploadPath("../UpLoadFiles/Company/VideoPhotoFile/",strVideoPhotoUrl);
				if ( strtmppth!=null && File.Exists(strtmppth) ) {
					File.Delete(strtmppth);
				}
			}
			dr.Close();
		}
		
		// After this reset VideoUrl is NULL, which reads as empty, so the next ShowRecord shows
		// the no-video panel.
		strSql="Update [bst_Company_Account] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Comid='"+SqlText(strCode.ToString())+"' And Username='"+SqlText(strLogin.ToString())+"'";
		Conn.UpdateData(strSql);
		string strTemp=Company.Build_HtmlCompany(strCode,pub_Subid);
		
		// A script alert followed by a navigation is used instead of Response.Redirect, so the
		// user sees the message before the page reloads.
		Response.Write("<script>alert('企业视频删除成功！');location.href='Com_Video_Manage.aspx';</script>");
	}
	
	/// <summary>
	/// Null becomes an empty string; otherwise each single quote is doubled for embedding in a
	/// quoted SQL literal.
	/// </summary>
	private static string SqlText(string value)
	{
		if (value==null)
		{
			return "";
		}
		return value.Replace("'","''");
	}
	
	/// <summary>
	/// Returns the full disk path of strName inside strFolder, or null when the name holds invalid
	/// path characters or resolves outside the folder.
	/// </summary>
	private string UploadPath(string strFolder, string strName)
	{
		// Rejecting invalid characters first keeps them away from GetFullPath.
		if (strName.IndexOfAny(Path.GetInvalidPathChars())>=0)
		{
			return null;
		}
		// The trailing backslash makes the prefix test exact, so a sibling folder such as
		// VideoPhotoFileX cannot pass as VideoPhotoFile.
		string strBase=Path.GetFullPath(Server.MapPath(strFolder)).TrimEnd('\\')+"\\";
		string strFull=Path.GetFullPath(Path.Combine(strBase,strName));
		// A name like ..\x.jpg, or a rooted name (which Path.Combine returns unchanged), resolves
		// outside strBase and gives null.
		if (!strFull.StartsWith(strBase,StringComparison.OrdinalIgnoreCase))
		{
			return null;
		}
		return strFull;
	}
}
}
