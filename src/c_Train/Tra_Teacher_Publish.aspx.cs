/*
 * Lets a logged-in training account submit a teacher profile. On the first load the page checks
 * the account's permission and reads the site settings; on submit it cleans each field, checks the
 * photo name with Publics.UpFileTaken, and passes everything to TrainDB.Train_Teacher_Add. The
 * session keys Subid, Traid, traUsername, traSetting and traTerm are shared state read at each
 * step, and a missing key sends the user to the index or login page. The result string decides
 * between a success alert that moves to Tra_Teacher.aspx and an error text in lbl_Error.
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

namespace DranoVio.c_Train
{
	/// <summary>
	/// Tra_Teacher_Publish 的摘要说明。
	/// </summary>
	public class Tra_Teacher_Publish : System.Web.UI.Page
	{
		/// <summary>
		/// Public so the .aspx markup can read them; pub_WebName and pub_WebDomain are filled only
		/// on the first load, so they stay null on postbacks.
		/// </summary>
		public string pub_WebName,pub_Subid,pub_WebDomain;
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

		Publics     bsp001=new Publics();
		Database    bsd001=new Database();
		TrainDB     bst001=new TrainDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect ends the response, so the else branch runs only when a site id is
			// in session.
			if (Session["Subid"]==null) Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid=Session["Subid"].ToString();
				// The permission check runs only on the first request, so btn_Submit_Click calls
				// sub_Right again itself.
				if (!Page.IsPostBack)
				{
					sub_Right();
					sub_Read_PubSet();
				}
			}
		}

		private void sub_Right()
		{
			// All four session keys are required; PrevUrl carries this page's path so the login
			// page can send the user back here.
			if (Session["Traid"]==null   || 
				Session["traUsername"]==null || 
				Session["traSetting"]==null || 
				Session["traTerm"]==null) 
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());  

			string staSetting=Session["traSetting"].ToString();
			string staTerm   =Session["traTerm"].ToString();
			// traSetting is searched as a substring for "13", so a value like "12,13" passes; a
			// traTerm of "0" fails either way, and both failures go to error page code 6913.
			if (staSetting.IndexOf("13")<0 || staTerm=="0")
				Response.Redirect("../c_Public/Error.aspx?Param=6913"+"&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}

		private void sub_Read_PubSet()
		{
			Systems bss001=new Systems();
			SqlDataReader bsr001=bss001.System_Parameter_Title(pub_Subid);
			if (bsr001!=null)
			{
				// WebState is compared as text with "False"; when it matches, the CloseInfo text
				// becomes the whole response and Response.End stops the page before any field is
				// set.
				if (bsr001["WebState"].ToString()=="False")
				{
					Response.Write(bsr001["CloseInfo"].ToString());
					bsr001.Close();
					Response.End();
				}
				pub_WebName     =bsr001["WebName"].ToString();
				pub_WebDomain   =bsr001["WebDomain"].ToString();
				bsr001.Close();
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

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if (Session["Traid"]==null   || 
				Session["traUsername"]==null) 
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());  
			sub_Right();

			string rtnStr;

			string bss_id   =Session["Traid"].ToString();
			string bss_userName=Session["traUsername"].ToString();	
			string txt_realname=bsp001.ReplaceString(txt_Realname.Text.ToString());
			string txt_lessons =bsp001.ReplaceString(txt_Lessons.Text.ToString());
			string txt_resumeDesc=bsp001.ReplaceRichString(txt_ResumeDesc.Text.ToString());
			string txt_photoUrl=bsp001.ReplaceString(txt_PhotoUrl.Text.ToString());
			// The photo name is checked against the PhotoUrl column of bst_Train_Teacher together
			// with this account's Traid; a true result stops the save before anything is written.
			if(bsp001.UpFileTaken("bst_Train_Teacher","PhotoUrl","Traid",txt_photoUrl,bss_id))
			{
				lbl_Error.Text="<br><br>照片文件名无效！";
				return;
			}
			string txt_phone   =bsp001.ReplaceString(txt_Phone.Text.ToString());
			string txt_email   =bsp001.ReplaceString(txt_Email.Text.ToString());

			rtnStr=bst001.Train_Teacher_Add(bss_id,bss_userName,txt_realname,txt_lessons,txt_resumeDesc,txt_photoUrl,txt_phone,txt_email);
			// Any return value other than "0" counts as success.
			if (rtnStr!="0")
				Response.Write("<script>alert('操作成功！');location.href='Tra_Teacher.aspx';</script>");
			else
				lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
		}
	}
}
