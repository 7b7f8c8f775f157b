/*
 * Sets one new password on a group of company accounts and can email it to them. Every load
 * requires a sub-site id and a valid admin/sub-site pair in session, or it redirects to
 * Login.aspx. On first load, the comma-separated Param query value is turned into company ids, and
 * the matching companies are listed as checkboxes, all checked. Submit takes the ids still
 * checked, stores the MD5 hash of the entered password on each account, and when asked sends each
 * of those companies the new password by email using the sub-site's mail settings.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Company_Password 的摘要说明。
	/// </summary>
	public class Company_Password : System.Web.UI.Page
	{
		/// <summary>
		/// Text is the company name and value is the Comid. Only the ids still checked at submit
		/// are changed.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBoxList chk_Company;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.CheckBox chk_SendMail;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		public string pub_Subid;

		Publics dll		= new Publics();
		Offices doff	= new Offices();
		Database data	= new Database();
		Systems dsy		= new Systems();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 获取子站ID
			if(Session["Subid"]==null){
				Response.Redirect("Login.aspx");
			}
			pub_Subid = Session["Subid"].ToString();
			//数据效验
			CheckData();
			if(!Page.IsPostBack){
				//数据绑定
				Company_List_Bind();
			}
		}

		private void CheckData()
		{
			if (Session["SuperName"]!=null&&Session["Subid"]!=null)
			{
				string SuperName	= Session["SuperName"].ToString();
				string Subid		= Session["Subid"].ToString();
				if(doff.System_Subweb_Valid(SuperName,Subid)==false){
					Response.Redirect("Login.aspx");
				}
			}else{
				Response.Redirect("Login.aspx");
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

		private void Company_List_Bind()
		{
			string sqlStr;
			
			string Param		= "";
			int row	= 1;
			// row becomes 0 when no Param value is in the request; the page then alerts and closes
			// the window without listing anything.
			if (Request.Params["Param"]!=null){if (Request.Params["Param"].ToString() != null){Param	= dll.ReplaceString(Request.Params["Param"].ToString());}else{row	= 0;}}else{row	= 0;}
			if (row==0){
				Response.Write("<script>alert('请选择企业！');window.close();</script>");
			}else{
				string[] iCompany	= Param.Split(',');
				int len;
				string FirstComid	= iCompany[0].ToString().Trim();
				// A non-numeric first id is replaced by 0 so the WHERE clause stays well formed,
				// and later non-numeric ids are skipped. For example, Param "5,x,7" builds
				// "(Comid=5 or Comid=7)".
				if(dll.IsNumeric(FirstComid)==false){FirstComid="0";}
				sqlStr				= "Select Comid,CompanyName From [bst_Company_Account] " +
					"Where (Comid="+FirstComid;
				for (len=1;len<iCompany.Length;len++){
					if(dll.IsNumeric(iCompany[len].ToString().Trim())==true){sqlStr+=" or Comid="+iCompany[len].ToString().Trim();}
				}sqlStr+=") Order By RegDate Desc";
				SqlDataReader dr	= data.ReaderRows(sqlStr);
				while(dr.Read()){
					this.chk_Company.Items.Add(new ListItem(dr["CompanyName"].ToString(),dr["Comid"].ToString()));
					// Every listed company starts checked, so by default the whole group is
					// changed.
					this.chk_Company.Items[this.chk_Company.Items.Count-1].Selected	= true;
				}
				dr.Close();
			}
		}
		
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string sqlStr;
			string PrevUrl		= Request.CurrentExecutionFilePath.ToString();	//当前页面文件
			string Param		= "";															//子栏目参数
			string Password;
			string SendMail;
			string CompanyName;
			string CompanyMail;
			string MailSubject;
			string MailBody;
			string subid			= this.pub_Subid;	//子站id
			string Website			/***公司、网（站）名称***/	= "";//公司、网（站）名称
			string MailFrom			= "";
			string MailUsername		= "";
			string MailPassword		= "";
			string MailSmtp			= "";
			if (Request.Params["PrevUrl"]!=null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString())){PrevUrl = Request.Params["PrevUrl"].ToString();}

			int i;
			int j=0;
			for (i=0;i<this.chk_Company.Items.Count;i++){
				if(this.chk_Company.Items[i].Selected==true){
					Param	= Param+","+this.chk_Company.Items[i].Value.ToString();
					j	= 1;
				}
			}
			// j records whether at least one company is checked. With none checked, the page
			// alerts and goes back without changing anything.
			if (j==0){
				Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
			}else{
				if(Param.Length>0){Param = Param.Substring(1);}

				Password		= dll.ReplaceString(txt_Password.Text.ToString());
				// The stored value is the MD5 hash of the ReplaceString result. The email below
				// quotes the raw text box contents instead.
				Password		= FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(),"MD5");

				SendMail		= "0";
				if(chk_SendMail.Checked==true){
					SendMail		= "1";
				}
				// When no mail settings row is returned, the site name and the mail settings stay
				// empty strings.
				SqlDataReader dr_86	= dsy.System_Parameter_Mail(subid);
				if(dr_86!=null){
					Website			= dr_86["WebName"].ToString();
					MailFrom		= dr_86["MailFrom"].ToString();
					MailUsername	= dr_86["MailUsername"].ToString();
					MailPassword	= dr_86["MailPassword"].ToString();
					MailSmtp		= dr_86["MailSmtp"].ToString();
					dr_86.Close();
				}
				
				//逐个更改企业密码
				string[] iCompany	= Param.Split(',');
				int k;
				// One UPDATE is run per selected id, and all of them get the same hash.
				for (k=0;k<iCompany.Length;k++){
					sqlStr	= "Update [bst_Company_Account] Set Password='"+Password+"' Where Comid="+iCompany[k].ToString().Trim();
					data.UpdateData(sqlStr);
				}
				if(SendMail=="1"){
					int len;
					sqlStr	= "Select Comid,CompanyName,Email From [bst_Company_Account] " +
						"Where (Comid="+iCompany[0].ToString().Trim();
					for (len=1;len<iCompany.Length;len++){
						if(dll.IsNumeric(iCompany[len].ToString().Trim())==true){sqlStr+=" or Comid="+iCompany[len].ToString().Trim();}
					}sqlStr+=") Order By RegDate Desc";
					// Reuses dr_86 for the company rows, selected with the same id filter that the
					// list binding uses.
					dr_86	= data.ReaderRows(sqlStr);
					while(dr_86.Read()){
						CompanyName	= dr_86["CompanyName"].ToString();		//企业名称
						CompanyMail	= dr_86["Email"].ToString();			//企业邮箱
						MailSubject	= "您的企业新密码 - 来自"+Website;					//邮件标题
						MailBody	= CompanyName+"，您好！\n"+
							"\n"+
							"您的企业在"+Website+"的新密码是："+txt_Password.Text.ToString()+"，请及时用新密码登陆到网站并修改该密码。\n"+
							"\n"+
							Website+"\n"+
							System.DateTime.Now.ToShortDateString();	//邮件内容
						// Each company gets its own plain-text message containing the unhashed
						// password.
						string MailResult	= dll.SendMail(CompanyMail,MailSubject,MailBody,MailFrom,MailUsername,MailPassword,MailSmtp,"text");
					}
					dr_86.Close();
				}
				//返回到上一页面
				Response.Write("<script>alert('密码修改成功！');location.href='"+PrevUrl+"';</script>");
			}
		}
	}
}
