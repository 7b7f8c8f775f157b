/*
 * Lets a logged-in person view and edit the self-appraisal and work-objective text of one of their
 * resumes, chosen by the Resid request parameter. On first load the page checks the site session,
 * the person's login, whether the site is open and whether the person owns the resume, then fills
 * the two text boxes. On submit it saves both texts, marks the appraisal section done, recomputes
 * the resume level and rebuilds the HTML resume. The session keys Subid, Perid and perUsername
 * carry the site and the person across requests.
 */
namespace DranoVio.c_Resume
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	public class Res_Resume_Appraise : System.Web.UI.Page
	{
		/// <summary>
		/// pub_Subid is set on every request, postbacks included, so the submit handler can read it
		/// from this field.
		/// </summary>
		public string
		pub_WebName, pub_Subid; protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.TextBox txt_Appraise;
		protected System.Web.UI.WebControls.TextBox txt_WorkObject;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Appraise;

		#region 公共对象

		Publics ypublic = new Publics();
		Database ydatabase = new Database();

		#endregion

		#region 页面加载及初始化

		//加载并初始化相关数据
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region*** 加载站点名称及Logo +++++
			// Nothing else can run without a site id; Redirect ends the response here, so the else
			// branch is reached only when a Subid exists.
			if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();

				// The order matters because the login check redirects before the site-state check
				// and the resume lookup use Perid.
				if (!Page.IsPostBack)
				{
					Check_User_Info();
					System_Parameter_Web();
					Check_Self_Modify();
				}
			}
			#endregion
		}

		//检查用户是否已登录
		private void Check_User_Info()
		{
			string pub_Resid = "0";
			// Resid is kept only so the login page can return to this resume afterwards; it
			// defaults to "0" when it is missing or empty.
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "") pub_Resid = ypublic.ReplaceString(Request.Params["Resid"].ToString());
			if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
		}

		//获取系统参数
		private void System_Parameter_Web()
		{

			Systems ysystems = new Systems();

			SqlDataReader sdParameter;
			sdParameter = ysystems.System_Parameter_Title(pub_Subid);
			if (sdParameter != null)
			{
				// A closed site writes its close message and ends the response, so WebName is not
				// set.
				if (sdParameter["WebState"].ToString() == "False")
				{
					Response.Write(sdParameter["CloseInfo"].ToString());
					sdParameter.Close();
					Response.End();
				}
				pub_WebName = sdParameter["WebName"].ToString();
				sdParameter.Close();
			}
		}

		#endregion

		#region WEB 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP+ 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// 设计器支持所必需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		//显示自我评价及工作目标信息。
		private void Check_Self_Modify()
		{
			string strSql, pub_Perid, pub_Username;
			string pub_Resid = "0";
			ResumeDB yresume = new ResumeDB();

			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "") pub_Resid = ypublic.ReplaceString(Request.Params["Resid"].ToString());
			long residValue;
			// A Resid that is not a whole number, such as "abc", becomes "0" before it is put into
			// the SQL below.
			if (!long.TryParse(pub_Resid, out residValue)) pub_Resid = "0";
			if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());

			pub_Perid = Session["Perid"].ToString();
			pub_Username = Session["perUsername"].ToString();

			strSql = "Select Resid From [bst_Person_Resume] Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
			// The resume must belong to the session's Perid; otherwise the error page is shown
			// with code 1001.
			if (!ydatabase.ReaderFlag(strSql))
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
				Response.End();
			}

			SqlDataReader sdAppraise = yresume.Person_Resume_ReadAppraise(pub_Perid, pub_Username, pub_Resid);
			// If no appraisal row comes back, the boxes stay empty.
			if (sdAppraise.Read())
			{
				txt_Appraise.Text = sdAppraise["Appraise"].ToString();
				txt_WorkObject.Text = sdAppraise["WorkObject"].ToString();
			}
			sdAppraise.Close();
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string pub_Subid = this.pub_Subid;
			string pub_Perid;
			string pub_Resid = "0";
			string sql, flagResult, strAppraise, strWorkObject;

			ResumeDB yresume = new ResumeDB();

			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "") pub_Resid = ypublic.ReplaceString(Request.Params["Resid"].ToString());
			long residValue;
			if (!long.TryParse(pub_Resid, out residValue)) pub_Resid = "0";
			if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());

			pub_Perid = Session["Perid"].ToString();

			//以下为修改的内容 ===========================================
			strAppraise = ypublic.ReplaceRichString(txt_Appraise.Text.ToString());
			strWorkObject = ypublic.ReplaceRichString(txt_WorkObject.Text.ToString());

			// Only the result "1" counts as saved; any other value shows the error label and skips
			// all of the updates below.
			flagResult = yresume.Person_Resume_UpdateAppraise(pub_Perid, pub_Resid, strAppraise,strWorkObject);
			//修改结束 --------------------------------------------------
			if (flagResult == "1")
			{
				sql = "Update [bst_Person_Resume] Set StateAppraise=1 Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
				ydatabase.UpdateData(sql);

				// This runs after StateAppraise is set so that the new flag is counted. For
				// example, if StateBasic and StateEducate were 1 and the rest 0 before saving, the
				// level becomes 3.
				sql = "Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_Resid.ToString();
				ydatabase.UpdateData(sql);

				sql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + pub_Perid.ToString();
				ydatabase.UpdateData(sql);

				string flagHtml = yresume.Build_HtmlResume(pub_Perid, pub_Resid, pub_Subid);
				// Reloads the page with the same Resid, so a fresh first load reads the saved
				// texts back into the boxes.
				Response.Write("<script>alert('保存成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString() + "';</script>");
			}
			else lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
		}
	}
}
