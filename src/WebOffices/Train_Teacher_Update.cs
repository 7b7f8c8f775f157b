/*
 * Lets an administrator edit one training teacher's profile: name, lessons, resume text, photo
 * path, phone and email. The Mid, Traid and Username query values identify the teacher. Both the
 * first load and the submit read them again from the URL and pass them to TrainBLL. On first load
 * Get_TeacherData fills the text boxes; on submit the cleaned fields are saved with
 * Train_Teacher_Update, then the browser goes to a local return path. Every request first passes
 * CheckAdminLogin.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	///<summary>
	/// Train_Teacher_Update 的摘要说明。
	///</summary>
	public class Train_Teacher_Update : System.Web.UI.Page
	{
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

		DranoVio.Components.Publics		Functions	= new DranoVio.Components.Publics();
		DranoVio.Components.Offices		Offices		= new DranoVio.Components.Offices();
		DranoVio.Components.Database		SqlHelper	= new DranoVio.Components.Database();
		DranoVio.Components.Systems		Systems		= new DranoVio.Components.Systems();
		DranoVio.Components.TrainDB		TrainBLL	= new DranoVio.Components.TrainDB();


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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The login and permission check runs on every request, so a submit postback is
			// checked too.
			CheckAdminLogin();
			if (!this.Page.IsPostBack ) 
			{
				Get_TeacherData();

			}
		}

		//检查管理员的登陆情况
		private void CheckAdminLogin()
		{
			// All three session values must be present; otherwise the session is abandoned and the
			// user is sent to Login.aspx.
			if((Session["SuperName"]!=null)&&(Session["SuperCode"]!=null)&&(Session["SuperSet"]!=null))
			{
				string SuperName=Session["SuperName"].ToString();
				string SuperCode=Session["SuperCode"].ToString();
				string SuperSet=Session["SuperSet"].ToString();
				if(Offices.Security_Manage_Valid(SuperName,SuperCode)==true)
				{
					// The same 0510 code is required as on the teacher list page.
					if(SuperSet.IndexOf("0510")<0)
						Response.Redirect("Error.aspx?Param=9001");
				}
				else
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}


		//获取教师的数据
		private void Get_TeacherData()
		{
			// Mid and Traid default to "0" when missing or not numeric; Username is taken as given
			// after ReplaceString.
			String Mid="0";
			String Traid="0";
			String Username="";
			if(Request.Params["Traid"]!=null && Functions.IsNumeric(Request.Params["Traid"].ToString()))
				Traid=Functions.ReplaceString(Request.Params["Traid"].ToString());
			if(Request.Params["Mid"]!=null && Functions.IsNumeric(Request.Params["Mid"].ToString()))
				Mid=Functions.ReplaceString(Request.Params["Mid"].ToString());
			if(Request.Params["Username"]!=null)
				Username=Functions.ReplaceString(Request.Params["Username"].ToString());


			// Train_Teacher_Read receives all three keys, and its own query decides how they
			// combine.
			SqlDataReader myReader=TrainBLL.Train_Teacher_Read(Mid,Traid,Username);
			if(myReader.Read())
			{
                txt_Realname.Text=myReader["Realname"].ToString();
				txt_Lessons.Text=myReader["Lessons"].ToString();
				txt_ResumeDesc.Text=myReader["ResumeDesc"].ToString();
				txt_PhotoUrl.Text=myReader["PhotoUrl"].ToString();
				txt_Phone.Text=myReader["Phone"].ToString();
				txt_Email.Text=myReader["Email"].ToString();
			}
			else
			{
				// With no match, the reader is closed, a plain message is written and the boxes
				// stay empty, though the form is still rendered.
				myReader.Close();
				Response.Write("没有找到您指定的信息！");
				return;
			}
			myReader.Close();
		}


		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// The keys are read again from the query string because the page keeps no copy of them
			// between requests.
			String Mid="0";
			String ResultString;
			String Traid="0";
			String Username="";
			String PrevUrl=Request.CurrentExecutionFilePath.ToString();
			if(Request.Params["Traid"]!=null && Functions.IsNumeric(Request.Params["Traid"].ToString()))
				Traid=Functions.ReplaceString(Request.Params["Traid"].ToString());
			if(Request.Params["Mid"]!=null && Functions.IsNumeric(Request.Params["Mid"].ToString()))
				Mid=Functions.ReplaceString(Request.Params["Mid"].ToString());
			if(Request.Params["Username"]!=null)
				Username=Functions.ReplaceString(Request.Params["Username"].ToString());
			if(Request.Params["PrevUrl"]!=null)
			{
				String ReturnUrl=Functions.ReplaceString(Request.Params["PrevUrl"].ToString());
				// The return path replaces the current page only when IsLocalUrl accepts it.
				if(IsLocalUrl(ReturnUrl))
					PrevUrl=ReturnUrl;
			}

			String Realname=Functions.ReplaceString(txt_Realname.Text.ToString());
			String Lessons=Functions.ReplaceString(txt_Lessons.Text.ToString());
			// ResumeDesc alone goes through ReplaceRichString; the other fields use ReplaceString.
			String ResumeDesc=Functions.ReplaceRichString(txt_ResumeDesc.Text.ToString());
			String PhotoUrl=Functions.ReplaceString(txt_PhotoUrl.Text.ToString());
			String Phone=Functions.ReplaceString(txt_Phone.Text.ToString());
			String Email=Functions.ReplaceString(txt_Email.Text.ToString());



			ResultString=TrainBLL.Train_Teacher_Update(Mid,Traid,Username,Realname,
				Lessons,ResumeDesc,PhotoUrl,Phone,Email);
			// A result of "0" counts as failure and shows the error label; any other value counts
			// as success and triggers the alert and redirect.
			if(ResultString!="0")
				Response.Write("<script>alert('操作成功！');location.href='" + HttpUtility.JavaScriptStringEncode(PrevUrl) +"';</script>");
			else
				lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
		}

		//只接受站内的相对地址
		private static bool IsLocalUrl(string url)
		{
			// Refuses empty input and any path starting with //, /\ or \.
			if(String.IsNullOrEmpty(url))
				return false;
			if(url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
				return false;
			int colon=url.IndexOf(':');
			if(colon<0)
				return true;
			int end=url.IndexOfAny(new char[]{'/','?','#'});
			return end>=0 && end<colon;
		}
	}
}
