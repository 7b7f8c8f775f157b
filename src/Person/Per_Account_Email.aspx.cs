/*
 * Lets a logged-in person view and change the email on their account. On the first GET, Page_Load
 * checks the session, loads the site name (or stops with the closed-site notice) and shows the
 * stored address, while postbacks skip all three. The Submit handler repeats the session check and
 * rejects an address that another Perid already holds. Otherwise it stores the new address,
 * regenerates each HTML resume of that person, and sends a script that alerts and reloads the
 * page. The session keys Perid and perUsername are the state every step relies on.
 */
using System;
using System.Web.Security;
using System.Data.SqlClient;

namespace DranoVio.Person
{
	public class Per_Account_Email : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Email;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;

		/// <summary>
		/// Public so the page markup can render it; it is set only in Set_Page_Title and stays null
		/// if no parameter row comes back.
		/// </summary>
		public string pub_WebName;

		Components.Publics cmsPublic = new Components.Publics();
		Components.Database cmsPublicDB = new Components.Database();
		Components.PersonDB cmsPersonDB = new Components.PersonDB();
		Components.ResumeDB cmsResumeDB = new Components.ResumeDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Verify_Login();			//验证会员登录

				Set_Page_Title();		//设置网站名称

				Read_Person_Account();	//读取登录信息
			}
		}

		//验证会员登录
		private void Verify_Login()
		{
			// Both keys must be present. Response.Redirect(string) ends the response, so the steps
			// after it in Page_Load do not run for a visitor who is not logged in.
			if(Session["Perid"]==null||Session["perUsername"]==null) 
				Response.Redirect("../Person/Login.aspx?Prevurl=Per_Account_Email.aspx");
		}

		//设置网站名称
		private void Set_Page_Title()
		{
			int i=0;
			Components.Systems cmsSys=new Components.Systems();
			// i is 0, so the parameter lookup receives the string "0".
			SqlDataReader dr=cmsSys.System_Parameter_Title(i.ToString());
			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
                    Response.Write(dr["CloseInfo"].ToString());
					// The reader is closed before Response.End, because End stops the page and the
					// Close on the later line is never reached.
					dr.Close();
					Response.End();
				}
				this.pub_WebName=dr["WebName"].ToString();
				dr.Close();
			}
		}

		//读取登录信息
		private void Read_Person_Account()
		{
			string strPerid;
			string strSql;

			Components.Publics cmsPublic = new Components.Publics();
			Components.Database cmsPublicDB = new Components.Database();
			Components.PersonDB cmsPersonDB = new Components.PersonDB();

			if(Session["Perid"]==null||Session["perUsername"]==null) 
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);

			strPerid=Session["Perid"].ToString();

			//建立连接字符串
			strSql="Select Email From [bst_Person_Account] Where Perid="+strPerid.ToString();

			//执行SQL语句
			SqlDataReader dr=cmsPublicDB.ReaderRow(strSql);
			// A null reader leaves lbl_Email with its markup default.
			if(dr!=null)
			{
				lbl_Email.Text=dr["Email"].ToString();

				dr.Close();
			}			
		}


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//修改会员Email
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			int UpdateFlag=0;
			string strPerid,strEmail,strSql;
			string strResid,strResname;
			// UpdateFlag is 0, so strNoView is "0" when it reaches Build_HtmlResume.
			string strNoView=UpdateFlag.ToString();

			if(Session["Perid"]==null||Session["perUsername"]==null) 
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);
			
			strPerid=Session["Perid"].ToString();
			strEmail=cmsPublic.ReplaceString(txt_Email.Text.ToString());

			//验证Email是否被其他人占用
			strSql="Select Perid From [bst_Person_Account] Where Perid<>'"+strPerid+"' And Email='"+strEmail+"'";
			SqlDataReader dr=cmsPublicDB.ReaderRow(strSql);
			// Any returned row means the address is taken, and the handler stops before the
			// update.
			if(dr!=null)
			{
				dr.Close();
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 该邮箱已被其他用户占用！";
				return;
			}

			//修改会员Email
			strSql="Update [bst_Person_Account] Set Email='"+strEmail+"' Where Perid="+strPerid.ToString();
			cmsPublicDB.UpdateData(strSql);

			//读取会员简历
			dr=cmsPublicDB.ReaderRows("Select Resid From [bst_Person_Resume] Where Perid="+strPerid);
			// A person with no resumes skips the loop; otherwise every Resid of that Perid is
			// rebuilt once.
			while(dr.Read())
			{
				//生成HTML简历
				strResid=dr["Resid"].ToString();
				strResname=cmsResumeDB.Build_HtmlResume(strPerid,strResid,strNoView);
			}

			dr.Close();

			// Reloading with a fresh GET runs Read_Person_Account again, which shows the new
			// address.
			Response.Write("<script>alert('邮箱修改成功！');location.href='Per_Account_Email.aspx';</script>");
		}
	}
}
