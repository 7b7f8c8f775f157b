/*
 * Sends one HTML mail to every account email of the session's Subid in the group picked from
 * ddl_UserType. Page_Load checks the session first. The send button then reads the subject and
 * body and loads the mail settings through mySystem. It picks the account table from the chosen
 * group and mails each address through myPub.SendMail.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Other_SendMail : System.Web.UI.Page
	{
		//引用***公共类***
		Publics myPub = new Publics();
		Offices myOff = new Offices();
		Database myData = new Database();
		Systems mySystem = new Systems();

		protected System.Web.UI.WebControls.TextBox txt_Subject;
		protected FreeTextBoxControls.FreeTextBox txt_Body;
		protected System.Web.UI.WebControls.Button btn_Send;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Subject;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Body;
		protected System.Web.UI.WebControls.DropDownList ddl_UserType;
		public string pub_Subid;

		/// <summary>
		/// A missing Subid sends the user to Login.aspx, and Response.Redirect(string) ends the
		/// request there, so the ToString below only runs with a Subid present.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["Subid"]==null)
				Response.Redirect("Login.aspx");

			pub_Subid = Session["Subid"].ToString();
			SubwebIsValid();
			if(!Page.IsPostBack)
			{
				txt_Body.AutoConfigure = FreeTextBoxControls.AutoConfigure.Alternate;
			}
		}

		/// <summary>
		/// Both SuperName and Subid must be in session and the pair must pass
		/// myOff.System_Subweb_Valid; any other case redirects to Login.aspx.
		/// </summary>
		private void SubwebIsValid()
		{
			if(Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string pub_Superid = Session["SuperName"].ToString();
				string pub_SubidTemp = Session["Subid"].ToString();
				if(!myOff.System_Subweb_Valid(pub_Superid,pub_SubidTemp))
					Response.Redirect("Login.aspx");
			}
			else
			{
				Response.Redirect("Login.aspx");
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent hooks Page_Load to Load before base.OnInit runs, so the handler is
		/// attached before the page raises Load.
		/// </summary>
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

		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			string strSql;
			string strArea,strMailTo,strSubject,strBody;
			string pub_Subid=this.pub_Subid;
			string strMailFrom="",strMailUsername="",strMailPassword="",strMailSmtp="";

			//读取参数
			strArea=myPub.ReplaceString(ddl_UserType.SelectedValue.ToString());
			// Area and subject go through myPub.ReplaceString, while the body keeps the editor's
			// markup as typed, since it is sent with the "html" format below.
			strSubject=myPub.ReplaceString(txt_Subject.Text.ToString());
			strBody=txt_Body.Text.ToString();

			// If no reader comes back, all four mail settings stay empty strings and are passed on
			// to SendMail as such.
			SqlDataReader myReader = mySystem.System_Parameter_Mail(pub_Subid);
			if(myReader!=null)
			{
				strMailFrom = myReader["MailFrom"].ToString();
				strMailUsername = myReader["MailUsername"].ToString();
				strMailPassword = myReader["MailPassword"].ToString();
				strMailSmtp	= myReader["MailSmtp"].ToString();
				myReader.Close();
			}

			// The company account table is the default: a selected value other than Person, Train
			// or Campus leaves this query as it is.
			strSql="Select Email From [bst_Company_Account] Where Subid="+pub_Subid;
			const string pub_Area_Person="Person";
			const string pub_Area_Train="Train";
			const string pub_Area_Campus="Campus";
			switch(strArea)
			{
				case pub_Area_Person:
					strSql="Select Email From [bst_Person_Account] Where Subid="+pub_Subid;
					break;
				case pub_Area_Train:
					strSql="Select Email From [bst_Train_Account] Where Subid="+pub_Subid;
					break;
				case pub_Area_Campus:
					strSql="Select Email From [bst_Campus_Account] Where Subid="+pub_Subid;
					break;
			}
			myReader = myData.ReaderRows(strSql);
			// One mail goes out per returned row, so an address listed on two rows is mailed
			// twice.
			while(myReader.Read())
			{
				strMailTo = myReader["Email"].ToString();
				string success=myPub.SendMail(strMailTo,strSubject,strBody,strMailFrom,strMailUsername,strMailPassword,strMailSmtp,"html");
			}
			myReader.Close();
			// The alert and the reload of this page are written after the loop, whatever each send
			// returned.
			Response.Write("<script>alert('邮件群发成功！');location.href='Other_SendMail.aspx';</script>");
		}
	}
}
