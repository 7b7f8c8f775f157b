/*
 * Lets a logged-in person pick one of their resumes and set its VisitState. The first request
 * checks the session and site state, lists the person's resumes with the most recently updated
 * first, and preselects one of them. Changing the dropdown reloads the page with that Resid.
 * Saving first moves any of the person's resumes in state 1 to state 2 when state 1 is chosen, so
 * afterwards the chosen resume is their only one in state 1.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
	public class Res_Resume_Open : System.Web.UI.Page
	{
		public string pub_WebName,pub_Subid;
		protected Publics cls_person = new Publics();
		protected Database data = new Database();
		protected System.Web.UI.WebControls.DropDownList ddl_Resume;
		protected System.Web.UI.WebControls.Label lbl_CutResume;
		protected System.Web.UI.WebControls.RadioButtonList rbn_VisitState;
		protected System.Web.UI.WebControls.Panel pan_Resume;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Panel pan_UnResume;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				// Page_Load sets pub_Subid on postbacks too, but the setup calls run only on the
				// first request.
				pub_Subid=Session["Subid"].ToString();
				if (!this.Page.IsPostBack)
				{
					Check_Person();
					Web_Parameter();	
					Load_Data();
				}
			}
		}

		//只允许数字值
		private static string SafeId(string value)
		{
			// Used on the dropdown and radio values before they go into SQL: "2" stays "2", and
			// "abc" becomes "0".
			long id;
			return long.TryParse(value,out id) ? id.ToString() : "0";
		}

		//检查用户登录是否正确，防止非法用户
		private void Check_Person()
		{
			string pub_Resid="";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				pub_Resid=cls_person.ReplaceString(Request.Params["Resid"].ToString());
			}
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			}
		}

		//取得系统参数
		private void Web_Parameter()
		{
			Systems websys=new Systems();
			SqlDataReader rsSys=websys.System_Parameter_Title(pub_Subid);
			if(rsSys!=null)
			{
				// A closed site writes its close message and ends the response; otherwise the site
				// name is kept in pub_WebName.
				if(rsSys["WebState"].ToString()=="False")
				{
					Response.Write(rsSys["CloseInfo"].ToString());
					rsSys.Close();
					Response.End();
				}
				pub_WebName=rsSys["WebName"].ToString();
				rsSys.Close();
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

		//数据加载
		private void Load_Data()
		{
			string SQLStr,pub_Perid;
			string pub_Resid="0",pub_ResumeId="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				pub_Resid=cls_person.ReplaceString(Request.Params["Resid"].ToString());
			}

			//取得有效的session
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			}

			//是否已有简历
			pub_Perid=Session["Perid"].ToString();
			SQLStr="Select Resid From [bst_Person_Resume] Where Perid="+pub_Perid.ToString();
			// A person with no resumes sees pan_UnResume instead of the selection form.
			if(data.ReaderFlag(SQLStr))
			{
				pan_Resume.Visible=true;
				pan_UnResume.Visible=false;

				SQLStr="Select Resid,ResumeName From [bst_Person_Resume] Where Perid="+pub_Perid.ToString()+" Order By UpdateDate Desc";
				SqlDataReader drs=data.ReaderRows(SQLStr);
				// Selection rule: the first row, the newest, is the default, and a row equal to
				// the query Resid overrides it. With rows 9, 4, 7, Resid=7 selects 7, while
				// Resid=5 or no Resid selects 9.
				int i=0;
				while (drs.Read())
				{
					ddl_Resume.Items.Add(new ListItem(drs["ResumeName"].ToString(),drs["Resid"].ToString()));
					if(i==0) pub_ResumeId=drs["Resid"].ToString();					//取得最近更新的简历
					if(pub_Resid==drs["Resid"].ToString()) pub_ResumeId=pub_Resid;	//取得传输ID的简历
					i++;
				}
				drs.Close();

				// The chosen resume is read again, filtered by Perid, to set the dropdown, the
				// name label and the current VisitState radio.
				SQLStr="Select Resid,ResumeName,LanguageSign,VisitState From [bst_Person_Resume] Where Perid="+pub_Perid.ToString()+" And Resid="+pub_ResumeId.ToString();
				drs=data.ReaderRow(SQLStr);
				if(drs!=null)
				{
					ddl_Resume.SelectedValue=pub_ResumeId;
					lbl_CutResume.Text=drs["ResumeName"].ToString();
					rbn_VisitState.SelectedValue=drs["VisitState"].ToString();

					drs.Close();
				}
			}
			else
			{
				pan_Resume.Visible=false;
				pan_UnResume.Visible=true;
			}
		}

		protected void ddl_Resume_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string pub_Resid=ddl_Resume.SelectedValue.ToString();
			// Reloads rather than updating in place, so Load_Data runs again for the newly chosen
			// resume.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid);
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e) 
		{
			string SQLStr,pub_Perid;
			string pub_Resid="";

			//取得有效的session
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			}
			pub_Perid=Session["Perid"].ToString();

			// The resume is taken from the dropdown here, not from the query string.
			pub_Resid=SafeId(ddl_Resume.SelectedValue.ToString());
			string pub_VisitState=SafeId(rbn_VisitState.SelectedValue.ToString());
			// When state 1 is chosen, every other resume of this person in state 1 drops to 2
			// first. For example, A=1 and B=2, saving B as 1, leaves A=2 and B=1.
			if(pub_VisitState=="1")
			{
				SQLStr="Update [bst_Person_Resume] Set VisitState=2 Where VisitState=1 And Perid="+pub_Perid.ToString();
				data.UpdateData(SQLStr);
			}

			// The Perid filter keeps the update to the person's own resume.
			SQLStr="Update [bst_Person_Resume] Set VisitState="+pub_VisitState+" Where Resid="+pub_Resid.ToString()+" And Perid="+pub_Perid.ToString();
			data.UpdateData(SQLStr);

			// An alert script, rather than a server redirect, returns the browser to the page with
			// the saved Resid.
			Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString()+"';</script>");
		}
	}
}
