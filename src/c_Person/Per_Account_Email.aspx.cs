/*
 * Lets a signed-in person view and change the email on their account. Page_Load needs a Subid in
 * session on every request and, on first load only, a Perid and perUsername before fun_Load_Title
 * checks the site state and fun_Load_Main shows the stored address. On submit, btn_Submit_Click
 * turns away an address held by another account, writes the new one to bst_Person_Account, then
 * rebuilds each of the person's HTML resumes before reloading the page.
 */
namespace DranoVio.c_Person
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using System.Web.UI.HtmlControls;
	using System.Drawing.Imaging;

	public class Per_Account_Email : System.Web.UI.Page
	{
		protected Label lbl_Email;
		protected TextBox txt_Email;
		protected RequiredFieldValidator rfv_Email;
		protected RegularExpressionValidator rev_Email;
		protected Button btn_Submit;
		protected Label lbl_Error;
		Components.Publics pf = new Components.Publics();
		Components.Database df = new Components.Database();
		Components.PersonDB pef = new Components.PersonDB();
		Components.ResumeDB rdf = new Components.ResumeDB();
		public string pub_WebName;
		public string pub_Subid;

		//<summary>
		//Page Load
		//</summary>
		private void Page_Load(object sender , System.EventArgs e)
		{
			// Runs on postbacks too, so pub_Subid is set before btn_Submit_Click reads it, since
			// Load fires ahead of control events.
			if(Session["Subid"] == null){Response.Redirect("../Index.aspx");return;}
			pub_Subid = Session["Subid"].ToString();
			
			if(!Page.IsPostBack)
			{
				if(Session["Perid"] == null || Session["perUsername"] == null){Response.Redirect("../c_Person/Login.aspx?Prevurl=Per_Account_Email.aspx");return;}
                
				fun_Load_Title();
				fun_Load_Main();
			}//END 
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void fun_Load_Title()
		{
			Components.Systems main=new Components.Systems();
					
			SqlDataReader dr = main.System_Parameter_Title(pub_Subid) ;
			if(dr!=null)
			{
				// Columns are read straight off the returned reader without calling Read; when
				// WebState is "False" the closing notice replaces the page and Response.End stops
				// it, so fun_Load_Main never runs.
				if(dr["WebState"].ToString()=="False"){Response.Write(dr["CloseInfo"].ToString());dr.Close();Response.End();}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}

		private void fun_Load_Main()
		{
			string Perid,sql;
			if(Session["Perid"]==null || Session["perUsername"]==null){Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());return;} //验证cookie是否过期
			Perid = Session["Perid"].ToString();
			sql = "Select Email From [bst_Person_Account] Where Perid="+Perid.ToString();
			SqlDataReader dr=df.ReaderRow(sql);
			// A null reader means no row came back for this Perid, and the label is left as it is.
			if(dr!=null)
			{
				lbl_Email.Text = dr["Email"].ToString();
				dr.Close();
			}
			
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			
			string Perid,sql;
			string Subid = pub_Subid;
			
			//Is Login
			if(Session["Perid"]==null || Session["perUsername"]==null){Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());return;} //验证cookie是否过期
			Perid = Session["Perid"].ToString();

			//Accept Parameters
			string vEmail = pf.ReplaceString(txt_Email.Text.ToString());

			//Verdict Email
			sql = "Select Perid From [bst_Person_Account] Where Perid<>'"+Perid+"' And Email='"+vEmail+"'";
			SqlDataReader dr=df.ReaderRow(sql);
			// Any non-null reader counts as a clash with a different Perid, so the update below is
			// skipped and the old address stays.
			if(dr!=null)
			{
				dr.Close();
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 该邮箱已被其他用户占用！";return;
			}
			
			//Update Info
			sql = "Update [bst_Person_Account] Set Email='"+vEmail+"' Where Perid="+Perid.ToString()+"";
			df.UpdateData(sql);

			#region Create Resume
			// Every resume row of this person gets one Build_HtmlResume call, made only after the
			// email update has been issued.
			dr = df.ReaderRows("Select Resid From [bst_Person_Resume] Where Perid="+Perid);
			while(dr.Read())
			{
				string htmlUrl = rdf.Build_HtmlResume(Perid,dr["Resid"].ToString(),Subid);
			}
			dr.Close();
			#endregion

			// Reloads the page with a fresh request, so the label is filled again from the saved
			// address.
			Response.Write("<script>alert('邮箱修改成功！');location.href='Per_Account_Email.aspx';</script>");

		}
	}
}
