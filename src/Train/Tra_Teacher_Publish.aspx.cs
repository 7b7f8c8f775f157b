/*
 * Lets a signed-in training account add a teacher record. On the first GET, Page_Load checks the
 * session and the "13" permission, then loads the site parameters; it may end the request if the
 * site is closed. A postback skips all of that in Page_Load, so the submit handler reruns the
 * permission check before it reads the form. It then passes each field through the Publics
 * helpers, rejects a photo name that UpFileTaken flags, and saves through TrainDB.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.Train
{
	/// <summary>
	/// Tra_Teacher_Publish 的摘要说明。
	/// </summary>
	public class Tra_Teacher_Publish : System.Web.UI.Page
	{
		/// <summary>
		/// Site name and domain, filled by BindParameter on the first request only.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.TextBox txt_Realname;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Realname;
		protected System.Web.UI.WebControls.TextBox txt_Lessons;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Lessons;
		protected System.Web.UI.WebControls.TextBox txt_ResumeDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ResumeDesc;
		protected System.Web.UI.WebControls.TextBox txt_PhotoUrl;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;

		//数据库操作层类
		private DranoVio.Components.Publics bsp0002=new DranoVio.Components.Publics();
		private DranoVio.Components.Database bsp0001=new DranoVio.Components.Database();
		private DranoVio.Components.TrainDB bsp0012=new DranoVio.Components.TrainDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first GET runs the checks; postbacks rely on each event handler to repeat
			// them.
			if (!this.Page.IsPostBack)
			{
				//权限检查
				CheckPower();
				BindParameter();
			}
		}
		//权限检查
		private void CheckPower()
		{
			// Response.Redirect ends the request, so the ToString calls below never run on a null
			// session value.
			if(Session["Traid"]==null || Session["traUsername"]==null || Session["traSetting"]==null || Session["traTerm"]==null)
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string traSetting=Session["traSetting"].ToString();
			string traTerm=Session["traTerm"].ToString();
			// IndexOf is a substring test, so a setting of "11,13" passes. A term of "0" is
			// refused whatever the setting.
			if (traSetting.IndexOf("13")<0 || traTerm=="0")
				Response.Redirect("../Public/Error.aspx?Param=6913&PrevUrl="+Request.CurrentExecutionFilePath.ToString());

		}
		//获取参数	
		private void BindParameter()
		{
			int intWebid=0;
			DranoVio.Components.Systems bllSystem=new DranoVio.Components.Systems();
			SqlDataReader reader=bllSystem.System_Parameter_Title(intWebid.ToString());
			if(reader!=null)
			{
				// A closed site has WebState "False": its CloseInfo text replaces the page, and
				// Response.End stops before the name and domain are read.
				if(reader["WebState"].ToString() == "False")
				{
					Response.Write(reader["CloseInfo"].ToString());
					reader.Close();
					Response.End();
				}
				pub_WebName=reader["WebName"].ToString();
				pub_WebDomain=reader["WebDomain"].ToString();	
				reader.Close();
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

		#region 新增师资
		/*新增*/
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			// CheckPower still runs here because Page_Load skips it on postback.
			CheckPower();

			string result;
			string traId=Session["Traid"].ToString();
			string traUsername=Session["traUsername"].ToString();
			string strRealname=bsp0002.ReplaceString(txt_Realname.Text.ToString());
			string strLessons=bsp0002.ReplaceString(txt_Lessons.Text.ToString());
			// The resume goes through ReplaceRichString, while the other fields use ReplaceString.
			string strResumeDesc=bsp0002.ReplaceRichString(txt_ResumeDesc.Text.ToString());
			string strPhotoUrl=bsp0002.ReplaceString(txt_PhotoUrl.Text.ToString());
			// When UpFileTaken returns true for this photo name and account, nothing is saved and
			// the error label says the file name is invalid.
			if(bsp0002.UpFileTaken("bst_Train_Teacher","PhotoUrl","Traid",strPhotoUrl,traId))
			{
				lbl_Error.Text="<br><br>照片文件名无效！";
				return;
			}
			string strPhone=bsp0002.ReplaceString(txt_Phone.Text.ToString());
			string strEmail=bsp0002.ReplaceString(txt_Email.Text.ToString());

			result=bsp0012.Train_Teacher_Add(traId,traUsername,strRealname,strLessons,strResumeDesc,strPhotoUrl,strPhone,strEmail);
			// Train_Teacher_Add signals failure with "0". Any other value shows a success alert
			// and sends the browser to Tra_Teacher.aspx.
			if(result!="0")
				Response.Write("<script>alert('操作成功！');location.href='Tra_Teacher.aspx';</script>");
			else
				lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
		}
		#endregion
	}
}
