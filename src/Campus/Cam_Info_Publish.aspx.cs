/*
 * Lets a logged-in campus account publish a new information entry. On first load, Check_User sends
 * the visitor to the login page if any of four session values is missing. It sends them to the
 * error page if camSetting lacks "12" or camTerm is "0". Systems_Parameter then loads the site
 * name and domain, or ends the response with the close message when the site is switched off. On
 * submit, the page checks the user again, cleans the form fields through Publics and refuses a
 * picture name that UpFileTaken flags. It then hands the values to
 * CampusDB.Campus_Information_Add.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Campus
{
	public class Cam_Info_Publish : System.Web.UI.Page
	{
		public string         pub_WebName;                                              //网站名称
		public string         pub_WebDomain;                                            //网站域名
		protected System.Web.UI.WebControls.TextBox txt_Title;
		protected System.Web.UI.WebControls.DropDownList ddl_TitleColor;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Title;
		protected System.Web.UI.WebControls.TextBox txt_Content;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Content;
		protected System.Web.UI.WebControls.TextBox txt_PictureUrl;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
		Publics dsoPub               = new Publics();                   //公共函数
		Database dsoDb               = new Database();                  //数据库连接类
		CampusDB dsoCampus           = new CampusDB();                   //招聘方数据库
		
		//=================================================
		//升序排列法载入页面，检测用户是否登陆，初始化参数
		//=================================================
		private void Page_Load(object sender, System.EventArgs e)
		{
			// These checks run only on the first request; on postback, btn_Submit_Click calls
			// Check_User itself before saving.
			if(!this.Page.IsPostBack)
			{
				Check_User();                                                         //检测用户是否合法
				Systems_Parameter();                                                  //初始化系统参数
			}
		}

		//检测用户是否合法
		private void Check_User()
		{  
			// Response.Redirect(string) ends the response, so the ToString calls below are reached
			// only when all four session values exist.
			if(Session["Camid"]==null || Session["camUsername"]==null || Session["camSetting"]==null || Session["camTerm"]==null)                     //Session值为空跳转至用户登陆页面
			Response.Redirect("../Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string  varcamSetting   = Session["camSetting"].ToString();
			string  varcamTerm      = Session["camTerm"].ToString();
			// IndexOf is a substring test on the whole setting string, so "3,12" passes while
			// "3,1,2" does not.
			if(varcamSetting.IndexOf("12")<0 ||varcamTerm=="0")
				Response.Redirect("../Public/Error.aspx?Param=5912&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		
		//初始化系统参数
		private void Systems_Parameter()
		{
			int            Srl          = 0;
			Systems        dsoSystem    = new Systems();                   //系统参数类
			SqlDataReader  sdrSys;
			
			//系统参数
			sdrSys = dsoSystem.System_Parameter_Title(Srl.ToString());  
			// When the reader is null, pub_WebName and pub_WebDomain stay null for the page
			// markup.
			if(sdrSys!=null)
			{
                if (sdrSys["WebState"].ToString() == "False")
                {                                                                 //当系统关闭时始终关闭
                    // The reader is closed before Response.End, because End stops the page and the
                    // Close below would never run.
                    Response.Write(sdrSys["CloseInfo"].ToString()); sdrSys.Close(); Response.End();
                }
                pub_WebName             = sdrSys["WebName"].ToString();           //从系统参数表获得网站名
                pub_WebDomain           = sdrSys["WebDomain"].ToString();
				sdrSys.Close();                                                   //关闭对象
			}
		}

		#region Web Form 设计器生成的代码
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

		//===============
		//增加按钮
		//===============
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			///////////////////////////////////////////////Session处理//////////////////////////////////
			Check_User();                                                             //检测用户是否合法
			if(Session["Camid"]==null || Session["camUsername"]==null)                 //Session值为空跳转至用户登陆页面
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			
			//读取Session值
			string   Sql             = "";
			string   Id              = Session["Camid"].ToString();                         //读取Session值
			string   varUser         = Session["camUsername"].ToString();
			// Title, colour and picture name go through ReplaceString, while the content goes
			// through ReplaceRichString, so the body is cleaned by a separate rule.
			string   varTitle        = dsoPub.ReplaceString(txt_Title.Text.ToString());
			string   varContent      = dsoPub.ReplaceRichString(txt_Content.Text.ToString());
			string   varTitleColor   = dsoPub.ReplaceString(ddl_TitleColor.SelectedValue.ToString());
			string   varPictureUrl   = dsoPub.ReplaceString(txt_PictureUrl.Text.ToString());
			// When UpFileTaken returns true, the entry is not saved and only the message is shown.
			if(dsoPub.UpFileTaken("bst_Campus_Information","PictureUrl","Camid",varPictureUrl,Id))
			{
				lbl_Error.Text="<br><br>图片文件名无效！";
				return;
			}
			///////////////////////////////////////////////Session处理//////////////////////////////////
			Sql = dsoCampus.Campus_Information_Add(Id,varUser,varTitle,varContent,varTitleColor,varPictureUrl);

			// Any result other than "0" counts as success; the script shows an alert and then
			// sends the browser to Cam_Info.aspx.
			if(Sql!="0")                                                         //提交成功
				Response.Write("<script>alert('操作成功！');location.href='Cam_Info.aspx';</script>");
			else
				lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
		}
	}
}
