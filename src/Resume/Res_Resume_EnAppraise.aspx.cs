/*
 * Code-behind for a page where a logged-in person edits two free-text fields of one of their own
 * resumes, EnAppraise and EnWorkObject. On first load it checks the session, stops with the
 * closure text if the site is switched off, confirms that the resume belongs to the person, and
 * fills both boxes. On submit it saves both texts through ResumeDB, sets the EnStateAppraise flag,
 * recomputes EnResumeLevel, touches the account's update date and rebuilds the resume's HTML copy.
 * It ends with a script alert that reloads the page.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Resume
{
	public class Res_Resume_EnAppraise : System.Web.UI.Page
	{
		/// <summary>
		/// Set from the WebName site parameter in Load_Webparam; it stays null when the parameter
		/// reader is null.
		/// </summary>
		public string pub_WebName;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.TextBox txt_Appraise;
		protected System.Web.UI.WebControls.TextBox txt_WorkObject;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Appraise;

		Publics M_Publics = new Publics();
		Database M_Database = new Database();
		ResumeDB M_Resume = new ResumeDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// On postback only btn_Submit_Click does work, so it repeats the session and Resid
			// checks itself.
			if(!this.Page.IsPostBack)
			{
				Read_Person();
				Load_Webparam();
				Page_Init();
			}
		}
		#region 装载用户信息
		private void Read_Person()
		{	
			string M_Resid = "0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				M_Resid = M_Publics.ReplaceString(Request.Params["Resid"].ToString());
			}
			//用户登录验证
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+M_Resid.ToString());
			}
		}
		#endregion
		#region 载入系统参数信息
		private void Load_Webparam()
		{
			string M_Tag = "0";
			DranoVio.Components.Systems M_Systems = new DranoVio.Components.Systems();
			SqlDataReader M_Read = M_Systems.System_Parameter_Title(M_Tag.ToString());
			if(M_Read!=null)
			{
				//若系统关闭,则进行系统维护说明，钩出不再执行
				if(M_Read["WebState"].ToString()=="False")
				{
					// The closure text is written and the request is ended, so the form never
					// renders.
					Response.Write(M_Read["CloseInfo"].ToString());
					M_Read.Close();
					Response.End();
				}
				else
				{
					pub_WebName=M_Read["WebName"].ToString();
				}

				M_Read.Close();
			}
		}
		#endregion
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
		#region 自定义用户子程序
		//简历号只允许为数字
		private string Check_Id(string M_Id)
		{
			long M_Num;
			// A non-numeric or out-of-range Resid such as "12a" becomes "0"; a numeric one is
			// normalised, so "007" becomes "7".
			if(!long.TryParse(M_Id, out M_Num))
			{
				return "0";
			}
			return M_Num.ToString();
		}

		private void Page_Init()
		{
			string M_SqlStr;
			string M_Perid;
			string M_Username;
			string M_Resid = "0";
			
			//获取用户提交过来的简历号参数
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				M_Resid = M_Publics.ReplaceString(Request.Params["Resid"].ToString());
			}
			M_Resid = Check_Id(M_Resid);

			//用户登录验证
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+M_Resid.ToString());
			}
			else
			{
				M_Perid = Session["Perid"].ToString();
				M_Username = Session["perUsername"].ToString();

				// The resume must belong to the logged-in person; otherwise the request goes to
				// error page 1001.
				M_SqlStr = "Select Resid From [bst_Person_Resume] Where Perid="+M_Perid.ToString()+" And Resid="+M_Resid.ToString()+"";
				if(!M_Database.ReaderFlag(M_SqlStr))
				{
					Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
					Response.End();
				}
				else
				{
                   
					SqlDataReader M_Read = M_Resume.Person_Resume_ReadAppraise(M_Perid,M_Username,M_Resid);
					// The boxes stay empty when no row comes back.
					if(M_Read.Read())
					{
						txt_Appraise.Text = M_Read["EnAppraise"].ToString();
						txt_WorkObject.Text = M_Read["EnWorkObject"].ToString();
					}
					M_Read.Close();
				}
			}
		}
		#endregion

		#region 用户事件
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string M_Action = "0";
			string M_Perid;
			string M_Resid = "0";
			string M_SqlStr,M_Return;
			
			//获取用户提交过来的简历号参数
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				M_Resid = M_Publics.ReplaceString(Request.Params["Resid"].ToString());
			}
			// Resid is forced to a number before it is put into the SQL text below.
			M_Resid = Check_Id(M_Resid);
			//判断用户登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+M_Resid.ToString());
			}
			M_Perid = Session["Perid"].ToString();
			//设置简历内容过滤非法字符串
			string M_Appraise = M_Publics.ReplaceRichString(txt_Appraise.Text.ToString());
			string M_WorkObject = M_Publics.ReplaceRichString(txt_WorkObject.Text.ToString());

			//更新数据表中简历内容表记录
			M_Return = M_Resume.Person_Resume_UpdateEnAppraise(M_Perid,M_Resid,M_Appraise,M_WorkObject);
			//等于1则表示修改记录执行成功
			if(M_Return=="1")
			{
				//更新简历状态字段
				M_SqlStr = "Update [bst_Person_Resume] Set EnStateAppraise=1 Where Perid="+M_Perid.ToString()+" And Resid="+M_Resid.ToString()+"";
				M_Database.UpdateData(M_SqlStr);

                // The level is the sum of five state flags. For example, Basic 1, Educate 1,
                // Appraise 1, WishJob 0 and Work 1 give 4. EnStateAddons is not part of the sum.
                M_SqlStr = "Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid=" + M_Perid.ToString() + " And Resid=" + M_Resid.ToString() + "";
                M_Database.UpdateData(M_SqlStr);

				M_SqlStr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+M_Perid.ToString()+"";
				M_Database.UpdateData(M_SqlStr);
				//取得简历HTML文件生成路径
				string M_Return2 = M_Resume.Build_HtmlResume(M_Perid,M_Resid,M_Action);
				// No server redirect is used: the browser shows the alert and then reloads the
				// page with only Resid, so the boxes are refilled from the saved row.
				Response.Write("<script>alert('Save Succeed！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"?Resid="+M_Resid.ToString()+"';</script>");
			}
			else
			{
				// On failure the page renders again with this message and the typed text.
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
			}
		}
		#endregion

	}
}
