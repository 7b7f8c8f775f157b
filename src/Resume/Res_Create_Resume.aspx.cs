/*
 * Creates a new resume record for the logged-in person and routes to the first editing step for
 * its language. On first load it checks the session and the site state, then reads the account's
 * resume count. At five or more it writes an alert that steps the browser back, and at zero it
 * forces the default checkbox on. On submit it rejects a name the person already uses and adds the
 * resume through ResumeDB. It then moves the default and VisitState 1 marks onto the new resume,
 * recounts the account's resumes, builds the HTML resume and redirects to the Chinese or English
 * basic-info page.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace DranoVio.Resume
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
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				GetPersonIDCookie();
				Parameter_Title();
				Create_Session();
			}
		}

		#region GetPersonIDCookie
		public void GetPersonIDCookie()
		{
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
				return;
			}
		}
		#endregion

		#region Parameter_Title
		public void Parameter_Title()
		{
			int PItemID = 0;
			DranoVio.Components.Systems Systems = new DranoVio.Components.Systems();
			
			SqlDataReader dr_Parameter = Systems.System_Parameter_Title(PItemID.ToString());
			if (dr_Parameter != null)
			{
				if(dr_Parameter["WebState"].ToString() == "False")
				{
					Response.Write(dr_Parameter["CloseInfo"].ToString());
					dr_Parameter.Close();
					Response.End();
				}
				else
				{
					pub_WebName = dr_Parameter["WebName"].ToString();
				}	
				dr_Parameter.Close();
			}
		}
		#endregion

		#region Create_Session
		public void Create_Session()
		{
			DranoVio.Components.Publics DranoVio = new DranoVio.Components.Publics();
			DranoVio.Components.Database DatabaseCon = new DranoVio.Components.Database();
			
			string sql,perid;
			int ResumeNumber;
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
				return;
			}
			perid = Session["Perid"].ToString();

			//检索如果是系统第一次创建简历，将默认简历设置，[0]:没有；[1]:有。
			sql = "Select ResumeNum From [bst_Person_Account] Where Perid="+perid.ToString();
			SqlDataReader dr_Reader = DatabaseCon.ReaderRow(sql);
			if(dr_Reader != null)
			{
				ResumeNumber = Convert.ToInt32(dr_Reader["ResumeNum"].ToString());
				// Only a script is written here; the page still renders its form, and
				// btn_Submit_Click does not repeat this limit check.
				if(ResumeNumber >= 5)
				{
					Response.Write("<script>alert('您的简历数已达5份，不能再创建新简历！');history.back(-1);</script>");
				}
				else
				{
					// With no resumes yet, the first one is made the default, so the checkbox is
					// checked and locked.
					if(ResumeNumber == 0)
					{
						chk_DefaultSign.Checked = true;
						chk_DefaultSign.Enabled = false;
					}
				}
				dr_Reader.Close();
			}
		}
		#endregion

		#region btn_Submit_Click
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string sql;
			string htmlParame = "0";
			string perid,perusername,Resid = "0";
			string DefaultSign,States;
			int ResumeNumber=0;

			DranoVio.Components.Publics DranoVio = new DranoVio.Components.Publics();
			DranoVio.Components.Database DatabaseCon = new DranoVio.Components.Database();
			DranoVio.Components.ResumeDB Resume = new DranoVio.Components.ResumeDB();
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
				return;
			}
			perid = Session["Perid"].ToString();
			perusername = Session["perUsername"].ToString();

			string ResumeName =DranoVio.ReplaceString(txt_ResumeName.Text.ToString());
			string LanguageSign = rbn_LanguageSign.SelectedValue.ToString();
			string VisitState = rbn_VisitState.SelectedValue.ToString();
			DefaultSign = "0";
			if(chk_DefaultSign.Checked)
			{
				DefaultSign = "1";
			}
			// LanguageSign "1" gives States "1" and htmlParame "0"; any other choice gives States
			// "0" and htmlParame "1", and the same htmlParame is later passed to Build_HtmlResume.
			if(LanguageSign=="1")
			{
				States = "1";
				htmlParame="0";
			}
			else
			{
				States = "0";
				htmlParame="1";
			}
			//检测是否有相同简历名称
			string[] tmp0 = {"Select Resid From [bst_Person_Resume] Where Perid=",perid.ToString()," And ResumeName='",ResumeName.ToString(),"'"};
			sql=string.Concat(tmp0);
			if(DatabaseCon.ReaderFlag(sql))
			{
				lbl_Error.Text ="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 该简历名称已被占用，请使用其他简历名称！";
			}
			else
			{
				//创建简历
				string ResumeID = Resume.Person_Resume_Add(perid,perusername,ResumeName,LanguageSign,VisitState,DefaultSign,States,htmlParame);
				// A returned id of "0" is treated as failure; any other value is the new Resid
				// used by the updates and redirect below.
				if (ResumeID == "0")
				{
					lbl_Error.Text ="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 创建失败，请检测您的数据合法性！";
				}
				else
				{
					//检测Person_Account简历个数
					sql = "Select ResumeNum From [bst_Person_Account] Where Perid="+perid.ToString();
					SqlDataReader dr_Reader = DatabaseCon.ReaderRow(sql);
					if(dr_Reader != null)
					{
						ResumeNumber = Convert.ToInt32(dr_Reader["ResumeNum"].ToString());
						dr_Reader.Close();
					}
					if(ResumeNumber!=0 && DefaultSign=="1")
					{
						//更新简历默认状态字段
						sql = "Update [bst_Person_Resume] Set DefaultSign=0 Where Perid="+perid.ToString();
						DatabaseCon.UpdateData(sql);
						sql = "Update [bst_Person_Resume] Set DefaultSign=1 Where Perid="+perid.ToString()+" And Resid="+ResumeID.ToString();
						DatabaseCon.UpdateData(sql);
					}
					if(ResumeNumber!=0 && VisitState=="1")
					{
						//更新简历可见状态字段
						sql = "Update [bst_Person_Resume] Set VisitState=2 Where VisitState=1 And Perid="+perid.ToString();
						DatabaseCon.UpdateData(sql);
						sql = "Update [bst_Person_Resume] Set VisitState=1 Where Perid="+perid.ToString()+" And Resid="+ResumeID.ToString();
						DatabaseCon.UpdateData(sql);
					}
					//更新简历总表更新日期和简历个数
					sql = "Update [bst_Person_Account] Set ResumeNum=(Select Count(Resid) From [bst_Person_Resume] Where Perid="+perid.ToString()+"),ResumeUpdateDate=Getdate() Where Perid="+perid.ToString();
					DatabaseCon.UpdateData(sql);
					//更新简历 中文 & 非中文 状态
					string htmlURL = Resume.Build_HtmlResume(perid,ResumeID,htmlParame);
					// "1" leads to the Chinese basic-info page; any other language choice leads to
					// the English one.
					if(LanguageSign=="1")
					{
						Response.Redirect("Res_Create_Basic.aspx?Resid="+ResumeID);
					}
					else
					{
						Response.Redirect("Res_Create_EnBasic.aspx?Resid="+ResumeID);
					}	
				}
			}
		}
		#endregion
	}
}
