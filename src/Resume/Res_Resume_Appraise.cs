/*
 * Serves a page where a signed-in person edits the self-appraisal and work objective text of one
 * resume. On the first request it checks the session, reads the site state and name, confirms that
 * the Resid belongs to the person and fills both text boxes from Person_Resume_ReadAppraise. The
 * submit button saves both texts, marks the appraisal section with StateAppraise=1 and recomputes
 * ResumeLevel as a sum of section flags. It then bumps the account update date, rebuilds the
 * resume HTML and answers with a script that shows an alert and reloads the page.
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

namespace DranoVio.Resume
{
	/// <summary>
	/// 简历操作_自我评价
	/// </summary>
	public class Res_Resume_Appraise : System.Web.UI.Page
	{
		protected Button	btn_Submit ;
		protected Label	lbl_Error ;
		protected TextBox	txt_Appraise ;
		protected TextBox	txt_WorkObject ;
		protected RequiredFieldValidator	rfv_Appraise ;

		//页面安全类声明
		Publics dsmPub = new Publics() ;
		/// <summary>
		/// Set from the WebName column in WebPath_Read; it stays null when the parameter reader is
		/// null.
		/// </summary>
		public	string	pub_WebName ;
		//数据库类声明
		Database	data = new Database() ;

		//简历数据库
		ResumeDB resData = new ResumeDB() ;

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!this.Page.IsPostBack)
			{
				Check_Users() ;				//检查用户
				WebPath_Read() ;			//获取站点名称
				// Runs after WebPath_Read, so a closed site ends the response before any resume
				// data is read.
				Resume_Read() ;				//个人简历
			}
		}

		/// <summary>
		/// 检查用户。
		/// </summary>
		/// <returns>
		/// void
		/// </returns>
		private void Check_Users()
		{
			// Resid only builds the return URL for the login page; a missing or empty value
			// becomes "0".
			string Resid		= "0" ;
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid = dsmPub.ReplaceString(Request.Params["Resid"].ToString());
			if (Session["Perid"]==null || Session["perUsername"]==null )
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
		}

		/// <summary>
		/// 检查编号是否为数字。
		/// </summary>
		/// <returns>
		/// string
		/// </returns>
		private string Check_Id(string Id)
		{
			long	n ;
			// Text that parses as a 64-bit integer is returned unchanged, for example "15";
			// anything else, such as "15x", becomes "0".
			if (long.TryParse(Id, out n))
				return Id ;
			return "0" ;
		}

		/// <summary>
		/// 获取网站信息。
		/// </summary>
		/// <returns>
		/// void
		/// </returns>
		private void WebPath_Read()
		{
			int	 n = 0 ;
			//读取系统参数
			Systems	Syst = new Systems() ;
			SqlDataReader	dr = Syst.System_Parameter_Title(n.ToString()) ;
			if (dr!=null)
			{
				//站点是否开通
				if (dr["WebState"].ToString()=="False")
				{
					// The reader is closed before Response.End, because End stops the page and the
					// later Close would not run.
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString() ;
				dr.Close();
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

		/// <summary>
		/// 个人简历。
		/// </summary>
		/// <returns>
		/// void
		/// </returns>
		private void Resume_Read()
		{
		        string Perid,Perusername,Resid ;
		        string SqlString ; 
		       
		        Resid = "0" ;
		        // Check_Id turns a non-numeric Resid into "0" before it is placed in the ownership
		        // query.
		        if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			        Resid = Check_Id(dsmPub.ReplaceString(Request.Params["Resid"].ToString()));
		        if (Session["Perid"]==null || Session["perUsername"]==null )
			        Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
		        Perid = Session["Perid"].ToString() ;
		        Perusername = Session["perUsername"].ToString() ;

				//检测用户简历Resid
				SqlString = "Select Resid From [bst_Person_Resume] Where Perid="+Perid+" And Resid="+Resid+"" ;
				// ReaderFlag is false when this person has no resume with this Resid, which sends
				// the user to the error page before any resume text is read.
				if (data.ReaderFlag(SqlString)==false)
				{
					Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx") ;
					Response.End();
				}

				//获取数据
				System.Data.SqlClient.SqlDataReader dr = resData.Person_Resume_ReadAppraise(Perid,Perusername,Resid); 
				// When no row comes back, both boxes keep their empty defaults.
				if (dr.Read())
				{
					txt_Appraise.Text = dr["Appraise"].ToString();
					txt_WorkObject.Text = dr["WorkObject"].ToString();
				}
				dr.Close();
		}

		protected void btn_Submit_Click(object sender, EventArgs e)
		{
			string	Lang	 = "0" ;
		        string SqlString,Htmfiles,Perid,Resid;
		        string SqlErr ;
		        Resid = "0" ;
		        if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			        Resid = Check_Id(dsmPub.ReplaceString(Request.Params["Resid"].ToString()));
		        if (Session["Perid"]==null || Session["perUsername"]==null )
			        Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
		        Perid = Session["Perid"].ToString() ;

		        //初始化
		        string	wAppraise		= dsmPub.ReplaceRichString(txt_Appraise.Text.ToString()) ;
				string	wWorkObject		= dsmPub.ReplaceRichString(txt_WorkObject.Text.ToString()) ;
				
		        // Only a result of "1" counts as saved; any other value shows the error label and
		        // leaves the flags untouched.
		        SqlErr = resData.Person_Resume_UpdateAppraise(Perid,Resid,wAppraise,wWorkObject) ;
		        if (SqlErr=="1")
		        {
			        SqlString = "Update [bst_Person_Resume] Set StateAppraise=1 Where Perid="+Perid+" And Resid="+Resid+"" ;
			        data.UpdateData(SqlString) ;
			        // Runs after StateAppraise is set, so the new flag is counted. If the five
			        // flags hold 0 or 1, then basic, education and appraisal filled with work and
			        // wish-job empty gives 1+1+1+0+0 = 3.
			        SqlString = "Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid="+Perid+" And Resid="+Resid+"" ;
			        data.UpdateData(SqlString) ;
			        SqlString = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+Perid+"" ;
			        data.UpdateData(SqlString) ;
			        Htmfiles = resData.Build_HtmlResume(Perid,Resid,Lang)	;
			        // A script is written instead of a redirect, so the browser shows the alert
			        // first and then loads the page again by GET with only the Resid.
			        Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString()+"';</script>");
		        }
		        else
			        lbl_Error.Text	= "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！" ;
		}

	}
}
