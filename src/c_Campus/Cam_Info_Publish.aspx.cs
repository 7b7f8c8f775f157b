/*
 * Lets a campus account with publish permission add an information item. Page_Load stores the site
 * id from session and, on the first load, checks permissions and loads site settings. The submit
 * handler checks permissions again, cleans the form values and passes them to CampusDB to be
 * saved.
 */
namespace DranoVio.c_Campus
{
	using System;
	using System.Data.SqlClient;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;
	
	/// <summary>
	///		Summary description for Cam_Info_Publish.
	/// </summary>
	public class Cam_Info_Publish : Page
	{
		protected TextBox txt_Title;
		protected DropDownList ddl_TitleColor;
		protected RequiredFieldValidator rfv_Title;
		protected TextBox txt_Content;
		protected RequiredFieldValidator rfv_Content;
		protected TextBox txt_PictureUrl;
		protected Button btn_Submit;
		protected Label lbl_Error;
		protected HtmlInputButton btn_UpLoad;

		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		Publics bll_Public = new Publics();
		Database data_conn = new Database();
		CampusDB bll_Info = new CampusDB();	

		#region 页面加载及初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack) 
				{
					PresentPage_Verify();
					WebSite_Parameter();
				}
			}
		}
		//验证页面
		private void PresentPage_Verify()
		{		
			// All four session values are required; the redirect ends the request, so the ToString
			// calls below run only when they are present.
			if (Session["Camid"]==null || Session["camUsername"]==null || Session["camSetting"]==null || Session["camTerm"]==null)
				Response.Redirect("../c_Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Setting = Session["camSetting"].ToString();
			string Term = Session["camTerm"].ToString();
			// Permission needs "12" somewhere in camSetting and a camTerm other than "0"; for
			// example, a setting containing 12 with term "1" passes, while term "0" goes to the
			// error page.
			if (Setting.IndexOf("12")<0 || Term=="0")
				Response.Redirect("../c_Public/Error.aspx?Param=5912&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		//参数
		private void WebSite_Parameter()
		{			
			DranoVio.Components.Systems bllParameter = new DranoVio.Components.Systems();
			SqlDataReader dr = bllParameter.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				// A closed site gets its close message and the response ends; otherwise the public
				// name and domain fields are filled.
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End() ;
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();				
				dr.Close();
			}
		}
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 按钮操作
		//操作
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Postbacks skip the check in Page_Load, so it runs again here before anything is
			// saved.
			PresentPage_Verify();
			if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());			
			string Camid = Session["Camid"].ToString();
			string Username = Session["camUsername"].ToString();
			//数据操作
			string Title = bll_Public.ReplaceString(txt_Title.Text.ToString());
			// Content goes through ReplaceRichString, while every other field goes through
			// ReplaceString.
			string Content = bll_Public.ReplaceRichString(txt_Content.Text.ToString());
			string TitleColor = bll_Public.ReplaceString(ddl_TitleColor.SelectedValue.ToString());
			string PictureUrl = bll_Public.ReplaceString(txt_PictureUrl.Text.ToString());
			// A true result from UpFileTaken stops the save and shows an error message.
			if (bll_Public.UpFileTaken("bst_Campus_Information", "PictureUrl", "Camid", PictureUrl, Camid))
			{
				lbl_Error.Text = "<br><br>图片文件名无效！";
				return;
			}
			string returnValue = bll_Info.Campus_Information_Add(Camid,Username,Title,Content,TitleColor,PictureUrl);
			// Only a return value of "0" counts as failure; any other value shows the success
			// alert and moves on to Cam_Info.aspx.
			if (returnValue!="0")
				Response.Write("<script>alert('操作成功！');location.href='Cam_Info.aspx';</script>");
			else
				lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
		}
		#endregion
	}
}
