/*
 * Sets one new password on several campus accounts at once and can mail it to each of them. The
 * account ids arrive as a comma-separated Param query value. On first load they are shown as a
 * checked list of school names, and the user can uncheck some before submitting. On submit the
 * checked ids are joined again and each account is updated with the hashed password. If asked,
 * each selected school is then sent a message with the new password, using the mail settings
 * stored for the current Subid.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Campus_Password : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.CheckBoxList chk_Campus;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.CheckBox chk_SendMail;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;

		public string pub_Subid;

		private Publics mypub = new Publics();
		private Offices myoff = new Offices();
		private Database data = new Database();
		private Systems mysys = new Systems();

		private void Page_Load(object sender, EventArgs e)
		{
			if (Session["Subid"] == null) {Response.Redirect("Login.aspx");}
			pub_Subid = Session["Subid"].ToString();
			// Runs on every request, so postbacks are checked as well.
			Valid_User();
			if (!Page.IsPostBack)
			{
				Campus_Read();
			}
		}


		private void Valid_User()
		{
			if (Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string Username = Session["SuperName"].ToString();
				string Subid = Session["Subid"].ToString();
				if (myoff.System_Subweb_Valid(Username,Subid) == false) {Response.Redirect("Login.aspx");}
			}
			else 
			{Response.Redirect("Login.aspx");}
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

		private void Campus_Read()
		{
			//显示会员信息
			string Param = "";
			int Error = 1;
			if (Request.Params["Param"]!=null)
			{
				if (Request.Params["Param"].ToString() != null)
				{Param = mypub.ReplaceString(Request.Params["Param"].ToString());}
				else {Error = 0;}
			}
			else {Error = 0;}
			// Without Param the page shows an alert and closes its window instead of listing
			// accounts.
			if (Error == 0) {Response.Write("<script>alert('请选择院校会员！');window.close();</script>");}
			else
			{
				string sql;
				SqlDataReader dr;
				string[] theparam ;
				theparam = Param.Split(',');
				string FirstCamid = theparam[0].ToString().Trim();
				// The first id opens the "(Camid=..." clause, so a non-numeric value becomes 0 to
				// keep the SQL well formed; later non-numeric ids are skipped.
				if (!mypub.IsNumeric(FirstCamid)) {FirstCamid = "0";}
				sql = "Select Camid,SchoolName From [bst_Campus_Account] Where (Camid="+FirstCamid;
				for (int i=1; i<theparam.Length; i++)
				{if (mypub.IsNumeric(theparam[i].ToString().Trim())) {sql = sql + " or Camid="+theparam[i].ToString().Trim();}}
				sql = sql + ") Order By RegDate Desc";
				dr = data.ReaderRows(sql);
				while (dr.Read())
				{
					chk_Campus.Items.Add(new ListItem(dr["SchoolName"].ToString(),dr["Camid"].ToString()));
					// Every listed account starts checked.
					chk_Campus.Items[chk_Campus.Items.Count-1].Selected = true;
				}
				dr.Close();
			}
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string sql;
			string Param = "";
			string Password,SendMail;
			string PrevUrl = Request.CurrentExecutionFilePath.ToString();
			string Subid = pub_Subid;
			string SmtpServer="";
			string SmtpName="";
			string SmtpPass="";
			string SmtpMail="";
			string WebName="";
			if (Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString())) {PrevUrl = Request.Params["PrevUrl"].ToString();}

			int Error=0;
			for (int i=0; i<chk_Campus.Items.Count; i++)
			{
				if (chk_Campus.Items[i].Selected) {Param = Param + "," + chk_Campus.Items[i].Value.ToString();Error=1;}
			}
			// With nothing checked the browser is sent back and no update runs.
			if (Error==0) {Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");}
			else
			{
				// Drops the leading comma, so ",5,9" becomes "5,9".
				if (Param.Length > 0) {Param = Param.Substring(1);}
				Password = mypub.ReplaceString(txt_Password.Text.ToString());
				// The hash is taken of the ReplaceString result, while the mail body below uses
				// the text as typed.
				Password = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(),"MD5");
				SendMail = "0";
				if (chk_SendMail.Checked) {SendMail = "1";}
				SqlDataReader dr = mysys.System_Parameter_Mail(Subid);
				// When the reader is null, the mail fields stay empty strings.
				if (dr != null)
				{
					WebName = dr["WebName"].ToString();
					SmtpMail = dr["MailFrom"].ToString();
					SmtpName = dr["MailUsername"].ToString();
					SmtpPass = dr["MailPassword"].ToString();
					SmtpServer = dr["MailSmtp"].ToString();
					dr.Close();
				}
				string[] theparam ;
				theparam = Param.Split(',');
				for (int i=0; i<theparam.Length; i++)
				{
					// Each id gets its own UPDATE statement.
					sql = "Update [bst_Campus_Account] Set Password='"+Password+"' Where Camid="+theparam[i].ToString().Trim();
					data.UpdateData(sql);
				}
				if (SendMail==Convert.ToString("1"))
				{
					// Reads the same ids again to get each school's name and Email for its
					// message.
					sql = "Select Camid,SchoolName,Email From [bst_Campus_Account] Where (Camid="+theparam[0].ToString().Trim();
					for (int i=1; i<theparam.Length; i++)
					{if (mypub.IsNumeric(theparam[i].ToString().Trim())) {sql = sql + " or Camid="+theparam[i].ToString().Trim();}}
					sql = sql + ") Order By RegDate Desc";
					dr = data.ReaderRows(sql);
					while (dr.Read())
					{
						string SchoolName,Email,MailSubject,MailBody,SendTest;
						SchoolName = dr["SchoolName"].ToString();
						Email = dr["Email"].ToString();
						MailSubject = "您的院校新密码 - 来自"+WebName;
						MailBody = SchoolName+"，您好！"+"\n\n"+"您的院校在"+WebName+"的新密码是："+txt_Password.Text.ToString()+"，请及时用新密码登陆到网站并修改该密码。"+"\n\n"+WebName+"\n"+System.DateTime.Now.ToShortDateString();
						// Each row gets its own message to its Email, sent with the stored SMTP
						// settings and format "text".
						SendTest = mypub.SendMail(Email,MailSubject,MailBody,SmtpMail,SmtpName,SmtpPass,SmtpServer,"text");
					}
					dr.Close();
				}
				// Shows a confirmation and then navigates to PrevUrl, which defaults to the
				// current page path.
				Response.Write("<script>alert('密码修改成功！');location.href='"+PrevUrl+"';</script>");
			}
		}
	}
}
