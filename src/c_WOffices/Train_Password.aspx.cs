/*
 * Sets one new password on several training accounts at once and can mail it to them. The Param
 * query value carries a comma-separated list of Traid values, and Train_Query shows the matching
 * accounts as a ticked list. On submit the ticked ids are collected again and the MD5 hash of the
 * password is written to each. If chk_SendMail is ticked, each account read back by a second query
 * is sent the typed password by email, using the Subid's mail settings.
 */
namespace DranoVio.c_WOffices
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.Security;
	using DranoVio.Components;

	/// <summary>
	/// Train_Password 的摘要说明。
	/// </summary>
	public class Train_Password : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.CheckBoxList chk_Train;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.CheckBox chk_SendMail;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		public string pub_Subid;

		Publics cmd = new Publics();
		Offices cmdO = new Offices();
		Database data = new Database();
		Systems cmdSys = new Systems();


		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			// 在此处放置用户代码以初始化页面
			if( Session["Subid"] == null )
				Response.Redirect("Login.aspx");
			else
				pub_Subid = Session["Subid"].ToString();

			Master_Right();
			if(!this.Page.IsPostBack)
			{
				Train_Query();
			}
		}

		private void Master_Right()
		{
			if( Session["SuperName"] != null && Session["Subid"] != null )
			{
				string strUsername = Session["SuperName"].ToString();
				string strSubid = Session["Subid"].ToString();
				if( !cmdO.System_Subweb_Valid(strUsername,strSubid) )
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
		}

		private void Train_Query()
		{
			if( Request.Params["Param"] != null )
			{
				string Param = cmd.ReplaceString(Request.Params["Param"].ToString());

				string strSql;
				// For example, Param "5,x,9" gives "(Traid=5 or Traid=9)". A non-numeric first
				// entry becomes Traid=0, so the clause keeps a first term; later non-numeric
				// entries are left out.
				string [] sTraid= Param.Split(new char[] {','});
				string strFirstTraid = "0";
				if( cmd.IsNumeric(sTraid[0].ToString().Trim()) )
					strFirstTraid = sTraid[0].ToString().Trim();
				strSql = "Select Traid,TrainName From [bst_Train_Account] Where (Traid=" + strFirstTraid;
				for(int i=1;i<sTraid.Length;i++)
				{ 
					if( cmd.IsNumeric(sTraid[i].ToString().Trim()) ) 
						strSql = strSql + " or Traid=" + sTraid[i].ToString().Trim() ; 
				} 
				strSql = strSql +") Order By RegDate Desc"; 
				
				SqlDataReader dr = data.ReaderRows(strSql);
				while(dr.Read())
				{
					this.chk_Train.Items.Add(new ListItem(dr["TrainName"].ToString(),dr["Traid"].ToString()));
					// Every listed account starts ticked, so submitting without changes applies
					// the password to all of them.
					this.chk_Train.Items[this.chk_Train.Items.Count-1].Selected = true;	// 设置所有选项为已选中
				}
				dr.Close();
			}
			else
			{
				// Without Param, the page shows an alert and closes its window.
				Response.Write("<script>alert('请选择培训机构！');window.close();</script>");
			}
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strSql;
			string Traid="";
			string strPassword;
			string strIsSend;
			string PrevUrl = Request.CurrentExecutionFilePath.ToString();

			// 邮件参数设置
			string pub_Subid = this.pub_Subid;
			string WebName = "";
			string MailFrom = "";
			string MailUsername = "";
			string MailPassword = "";
			string MailSmtp = "";

			// PrevUrl from the request is used only when IsPlainLocalUrl accepts it; otherwise the
			// target is this page.
			if( Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString()) )
				PrevUrl = Request.Params["PrevUrl"].ToString();

			// 获取被选中的培训机构ID
			int i_flag = 0;
			// Ticked values build a list such as ",5,9", and i_flag records that at least one was
			// ticked before the leading comma is cut.
			for(int i=0;i<this.chk_Train.Items.Count;i++)
				if( this.chk_Train.Items[i].Selected )
				{
					Traid = Traid + "," + this.chk_Train.Items[i].Value.ToString();
					i_flag = 1;
				}
			if( i_flag == 0 )
			{
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
			}
			else
			{
				if( Traid.Length>0 )
					Traid = Traid.Substring(1);

				strPassword = cmd.ReplaceString(this.txt_Password.Text.ToString());
				// The column receives the hex MD5 digest of the password after ReplaceString,
				// while the mail below quotes txt_Password as typed.
				strPassword = FormsAuthentication.HashPasswordForStoringInConfigFile(strPassword.ToString(),"MD5");
			
				strIsSend = "0";
				if( chk_SendMail.Checked ) {strIsSend = "1";}

				// 读取邮件配置信息
				SqlDataReader dr = cmdSys.System_Parameter_Mail(pub_Subid);
				if( dr != null )
				{
					WebName = dr["WebName"].ToString();
					MailFrom = dr["MailFrom"].ToString();
					MailUsername = dr["MailUsername"].ToString();
					MailPassword = dr["MailPassword"].ToString();
					MailSmtp = dr["MailSmtp"].ToString();
				}
				dr.Close();

				// 修改被选择培训机构的密码
				string [] sTraid= Traid.Split(new char[] {','});
				for(int i=0;i<sTraid.Length;i++)
				{ 
					// Non-numeric ids are skipped, so each UPDATE gets a numeric Traid.
					if( !cmd.IsNumeric(sTraid[i].ToString().Trim()) )
						continue;
					strSql = "Update [bst_Train_Account] Set Password='" + strPassword + "' Where Traid="+sTraid[i].ToString().Trim();
					data.UpdateData(strSql);
				}

				if( strIsSend == "1" )	// 发送EMAIL
				{
					// Rebuilds the same OR clause as Train_Query, this time also reading Email.
					string strFirstTraid = "0";
					if( cmd.IsNumeric(sTraid[0].ToString().Trim()) )
						strFirstTraid = sTraid[0].ToString().Trim();
					strSql = "Select Traid,TrainName,Email From [bst_Train_Account] Where (Traid=" + strFirstTraid;
					for(int i=1;i<sTraid.Length;i++)
					{ 
						if( cmd.IsNumeric(sTraid[i].ToString().Trim()) ) 
							strSql = strSql + " or Traid=" + sTraid[i].ToString().Trim() ; 
					} 
					strSql = strSql +") Order By RegDate Desc"; 
			
					string TrainName,Email,vSubject,vBody,vResult;
					dr = data.ReaderRows(strSql);
					while(dr.Read())
					{
						TrainName = dr["TrainName"].ToString();
						Email = dr["Email"].ToString();
						vSubject = "您的培训机构新密码 - 来自"+WebName;
						vBody = TrainName+"，您好！\n\n您的培训机构在"+WebName+"的新密码是："+this.txt_Password.Text.ToString()+"，请及时用新密码登陆到网站并修改该密码。\n\n"+WebName+"\n"+DateTime.Now.ToShortDateString();
						// Sends one plain-text mail per account, using the sender, login and SMTP
						// values read above.
						vResult = cmd.SendMail(Email,vSubject,vBody,MailFrom,MailUsername,MailPassword,MailSmtp,"text");
					}
					dr.Close();
				}

				Response.Write("<script>alert('密码修改成功！');location.href='"+PrevUrl+"';</script>");
			}
		}
	}
}
