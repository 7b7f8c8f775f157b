/*
 * Edits an existing teacher profile chosen by the numeric Mid request value. On the first load it
 * checks the login, reads the site settings and fills the form from TrainDB.Train_Teacher_Read; on
 * submit it cleans the fields and saves them through TrainDB.Train_Teacher_Update. Mid falls back
 * to "0" when it is absent or not numeric, and each method rebuilds it the same way from
 * Request.Params. Every read and update passes the session's Traid and traUsername along with Mid,
 * and access here depends only on those two session keys.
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
	/// Tra_Teacher_Update 的摘要说明。
	/// </summary>
	public class Tra_Teacher_Update : System.Web.UI.Page
	{
		/// <summary>
		/// Read by the .aspx markup; pub_WebName and pub_WebDomain are set only on the first load.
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
			// The redirect ends the response, so the else branch always has a site id.
			if (Session["Subid"]==null) Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid=Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					sub_Right();
					sub_Read_PubSet();
					// sub_Data_Read runs after sub_Read_PubSet, so on a closed site Response.End
					// stops the page before any profile is loaded.
					sub_Data_Read();
				}
			}
		}

		private void sub_Right()
		{
			// Mid is kept only when IsNumeric accepts it: "?Mid=42" gives "42", while "?Mid=abc"
			// or no Mid gives "0".
			string strid="0";
			if (Request.Params["Mid"]!=null && bsp001.IsNumeric(Request.Params["Mid"].ToString()))
				strid=bsp001.ReplaceString(Request.Params["Mid"].ToString());
			// PrevUrl carries the page path plus ?Mid=, so after logging in the user can come back
			// to the same record.
			if (Session["Traid"]==null   || 
				Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+strid.ToString());
		}

		private void sub_Read_PubSet()
		{
			Systems bss001=new Systems();
			SqlDataReader bsr001=bss001.System_Parameter_Title(pub_Subid);
			if (bsr001!=null)
			{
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

		private void sub_Data_Read()
		{
			// Repeats the Mid parsing and the login check from sub_Right, so this method does not
			// depend on values left by another method.
			string strid="0";
			if (Request.Params["Mid"]!=null && bsp001.IsNumeric(Request.Params["Mid"].ToString()))
				strid=bsp001.ReplaceString(Request.Params["Mid"].ToString());
			if (Session["Traid"]==null   || 
				Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+strid.ToString()); 
			
			string bss_id   =Session["Traid"].ToString();
			string bss_userName=Session["traUsername"].ToString();	

			// The record id is sent together with the session's account id and username, so the
			// lookup is tied to the current account.
			SqlDataReader bsr001=bst001.Train_Teacher_Read(strid,bss_id,bss_userName);
			// When no row comes back, the user is sent to error page 6003, which points back to
			// Tra_Lesson.aspx; because the redirect ends the response, Close below is reached only
			// after a successful read.
			if (bsr001.Read())
			{
				txt_Realname.Text  =bsr001["Realname"].ToString();
				txt_Lessons.Text   =bsr001["Lessons"].ToString();
				txt_ResumeDesc.Text=bsr001["ResumeDesc"].ToString();
				txt_PhotoUrl.Text  =bsr001["PhotoUrl"].ToString();
				txt_Phone.Text     =bsr001["Phone"].ToString();
				txt_Email.Text     =bsr001["Email"].ToString();
			}
			else
			{
				Response.Redirect("../c_Public/Error.aspx?Param=6003&PrevUrl=../c_Train/Tra_Lesson.aspx");
				return;
			}
			bsr001.Close();
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Mid is parsed again from this postback's request, since no value is kept from the
			// first load.
			string strid="0";
			if (Request.Params["Mid"]!=null && bsp001.IsNumeric(Request.Params["Mid"].ToString()))
				strid=bsp001.ReplaceString(Request.Params["Mid"].ToString());
			if (Session["Traid"]==null   || 
				Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+strid.ToString());

			string rtnStr;

			string bss_id   =Session["Traid"].ToString();
			string bss_userName=Session["traUsername"].ToString();	
			string txt_realname=bsp001.ReplaceString(txt_Realname.Text.ToString());
			string txt_lessons =bsp001.ReplaceString(txt_Lessons.Text.ToString());
			string txt_resumeDesc=bsp001.ReplaceRichString(txt_ResumeDesc.Text.ToString());
			string txt_photoUrl=bsp001.ReplaceString(txt_PhotoUrl.Text.ToString());
			// Uses the same photo-name check as the publish page; a true result shows the
			// invalid-name message and nothing is saved.
			if(bsp001.UpFileTaken("bst_Train_Teacher","PhotoUrl","Traid",txt_photoUrl,bss_id))
			{
				lbl_Error.Text="<br><br>照片文件名无效！";
				return;
			}
			string txt_phone   =bsp001.ReplaceString(txt_Phone.Text.ToString());
			string txt_email   =bsp001.ReplaceString(txt_Email.Text.ToString());

			// Mid comes first, followed by the account identity and the cleaned fields; a result
			// of "0" means the save failed, and anything else is success.
			rtnStr=bst001.Train_Teacher_Update(strid,bss_id,bss_userName,txt_realname,txt_lessons,txt_resumeDesc,txt_photoUrl,txt_phone,txt_email);
			if (rtnStr!="0")
				Response.Write("<script>alert('操作成功！');location.href='Tra_Teacher.aspx';</script>");
			else
				lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
		}
	}
}
