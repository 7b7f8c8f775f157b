/*
 * Creates a new resume record for the signed-in person and starts the fill-in steps. Page_Load
 * takes the sub-site from Session, else from a numeric Subid parameter, else "0", and writes it
 * back to Session. On the first load it checks login and site state, and reads the account's
 * ResumeNum to warn at five resumes or to force the first resume to be the default. On submit it
 * rejects a name the person already uses, adds the resume, and moves the default and VisitState 1
 * marks to it when the stored count is not zero. It then recounts ResumeNum, builds the HTML
 * resume and redirects to Res_Create_Basic or Res_Create_EnBasic by LanguageSign.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace DranoVio.c_Resume 
{
	/// <summary>
	/// Res_Create_Resume 的摘要说明。
	/// </summary>
	public class Res_Create_Resume : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_ResumeName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ResumeName;
		protected System.Web.UI.WebControls.RadioButtonList rbn_LanguageSign;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LanguageSign;
		protected System.Web.UI.WebControls.RadioButtonList rbn_VisitState;
		protected System.Web.UI.WebControls.CheckBox chk_DefaultSign;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		public string pub_WebName;
		public string pub_Subid;

		Components.Publics dll = new Components.Publics();
		Components.Database data = new Components.Database();
		Components.ResumeDB resume_dll = new Components.ResumeDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//cSubSite检测
			pub_Subid = "0";
			if (Session["Subid"]!=null) 
				pub_Subid = Session["Subid"].ToString();
			else if (Request.Params["Subid"] != null && dll.IsNumeric(Request.Params["Subid"].ToString())) 
				pub_Subid = dll.ReplaceString(Request.Params["Subid"].ToString());
			// Writing the value back means later steps such as Res_Create_EnWork and
			// Res_Create_Finish, which send users home when Session has no Subid, will find one.
			// With neither source present, the value is "0".
			Session["Subid"] = pub_Subid;
			
			if (!Page.IsPostBack)
			{
				web_UserDetect();
				web_SystemDetect();
				web_ResumeDetect();
			}
		}

		private void web_UserDetect()
		{
			if (Session["Perid"]==null || Session["perUsername"]==null) 
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
		}

		private void web_SystemDetect()
		{
			Components.Systems sys_dll = new Components.Systems();
			SqlDataReader dr = sys_dll.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				this.pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

		private void web_ResumeDetect()
		{
			string strSQL;
			string pub_Perid;
			int pub_ResumeNum;
			// These locals hide the page's dll and data fields inside this method.
			Components.Publics dll = new Components.Publics();
			Components.Database data = new Components.Database();

			if (Session["Perid"]==null || Session["perUsername"]==null) 
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			
			pub_Perid = Session["Perid"].ToString();
			strSQL = "Select ResumeNum From [bst_Person_Account] Where Perid=" + pub_Perid.ToString();
			SqlDataReader dr = data.ReaderRow(strSQL);
			if (dr != null)
			{
				pub_ResumeNum = Convert.ToInt32(dr["ResumeNum"].ToString());
				// At 5 or more resumes, an alert script is written and the browser goes back. The
				// response is not ended, so the page still renders. At 0, the default box is
				// forced on and locked, so the first resume becomes the default.
				if (pub_ResumeNum >= 5)
					Response.Write("<script>alert('您的简历数已达5份，不能再创建新简历！');history.back(-1);</script>");
				else
				{
					if (pub_ResumeNum == 0)
					{
						chk_DefaultSign.Checked = true;
						chk_DefaultSign.Enabled = false;
					}
				}
				dr.Close();
			}
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string pub_Subid = this.pub_Subid;
			string pub_Perid,pub_PerUsername;
			string pub_ResumeName,pub_LanguageSign,pub_VisitState,pub_DefaultSign,pub_AllowSearch,pub_AllowRefresh;
			string pub_Resid="0";
			int pub_ResumeNum=0;
			string pub_strSQL;

			if (Session["Perid"]==null || Session["perUsername"]==null) 
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			
			pub_Perid = Session["Perid"].ToString();
			pub_PerUsername = Session["perUsername"].ToString();
			pub_ResumeName = dll.ReplaceString(txt_ResumeName.Text.ToString());
			pub_LanguageSign = rbn_LanguageSign.SelectedValue.ToString();
			pub_VisitState = rbn_VisitState.SelectedValue.ToString();
			pub_DefaultSign="0";
			if (chk_DefaultSign.Checked)
			{
				pub_DefaultSign="1";
			}
			// LanguageSign "1" sets AllowSearch 1 and AllowRefresh 0. Every other value, including
			// no selection, gives the reverse.
			if (pub_LanguageSign=="1")
			{
				pub_AllowSearch="1";
				pub_AllowRefresh="0";
			}
			else
			{
				pub_AllowSearch="0";
				pub_AllowRefresh="1";
			}
			

			// Names only have to be unique per person. The ReplaceString output has its single
			// quotes doubled for the SQL literal, so it's becomes 'it''s'.
			pub_strSQL = "Select Resid From [bst_Person_Resume] Where Perid=" + pub_Perid.ToString() + " And ResumeName='" + pub_ResumeName.ToString().Replace("'", "''") + "'";
			if (data.ReaderFlag(pub_strSQL)==true)
			{
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 该简历名称已被占用，请使用其他简历名称！";
				return;
			}
			// Person_Resume_Add returns the new Resid, with "0" meaning the insert failed; in that
			// case nothing further runs.
			pub_Resid = resume_dll.Person_Resume_Add(pub_Perid,pub_PerUsername,pub_ResumeName,pub_LanguageSign,pub_VisitState,pub_DefaultSign,pub_AllowSearch,pub_AllowRefresh);
			if (pub_Resid=="0")
			{
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 创建失败，请检测您的数据合法性！";
				return;
			}
			else
			{
				// This count is read before the recount below. If no account row comes back, it
				// stays 0 and the flag changes are skipped, so the resume keeps the values passed
				// to Person_Resume_Add.
				pub_strSQL = "Select ResumeNum From [bst_Person_Account] Where Perid=" + pub_Perid.ToString() ;
				SqlDataReader dr = data.ReaderRow(pub_strSQL);
				if (dr != null)
				{
					pub_ResumeNum = Convert.ToInt32(dr["ResumeNum"].ToString());
					dr.Close();
				}
				// A new default resume first clears DefaultSign on all of the person's resumes,
				// then sets it on this one, leaving it the only default. Likewise, a VisitState of
				// "1" moves the existing 1s to 2 before marking this resume 1.
				if (pub_ResumeNum!=0)
				{
					if (pub_DefaultSign=="1")
					{
						pub_strSQL = "Update [bst_Person_Resume] Set DefaultSign=0 Where Perid=" + pub_Perid.ToString();
						data.UpdateData(pub_strSQL);
						pub_strSQL = "Update [bst_Person_Resume] Set DefaultSign=1 Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString() ;
						data.UpdateData(pub_strSQL);
					}

					if (pub_ResumeNum!=0 && pub_VisitState=="1")
					{
						pub_strSQL = "Update [bst_Person_Resume] Set VisitState=2 Where VisitState=1 And Perid=" + pub_Perid.ToString();
						data.UpdateData(pub_strSQL);
						pub_strSQL = "Update [bst_Person_Resume] Set VisitState=1 Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString() ;
						data.UpdateData(pub_strSQL);
					}
				}
				//更新当前会员简历数量
				pub_strSQL = "Update [bst_Person_Account] Set ResumeNum=(Select Count(Resid) From [bst_Person_Resume] Where Perid=" + pub_Perid.ToString() + "),ResumeUpdateDate=Getdate() Where Perid=" + pub_Perid.ToString();
				// The recount includes the new resume, so a person going from 2 to 3 resumes
				// stores 3, whatever was read above.
				data.UpdateData(pub_strSQL);

				//生成简历HTML文档
				string pub_content=resume_dll.Build_HtmlResume(pub_Perid,pub_Resid,pub_Subid);
				
				// Both redirects carry the new Resid and end the request.
				if (pub_LanguageSign=="1")
					Response.Redirect("Res_Create_Basic.aspx?Resid=" + pub_Resid.ToString());
				else
					Response.Redirect("Res_Create_EnBasic.aspx?Resid=" + pub_Resid.ToString());
			}
		}
	}
}
