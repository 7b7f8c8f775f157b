/*
 * Lets a signed-in sub-site operator email members picked by id. On first load it reads a
 * comma-separated id list from the "Param" request value and shows each matching member as a
 * pre-checked box. On Send it collects the still-checked ids, reads the sub-site's mail server
 * settings, mails the subject and HTML body to each member's stored address, then alerts and
 * returns to a local previous page. Session values "Subid" and "SuperName" gate every request, and
 * pub_Subid carries the sub-site id from Page_Load into the send handler.
 */
namespace DranoVio.c_WOffices
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;
	using FreeTextBoxControls;

	public class Person_SendMail : System.Web.UI.Page
	{
				
		private Publics cls_Publics=new Publics();
		private Offices cls_Offices=new Offices();
		private Database cls_Database=new Database();
		private Systems cls_Systems=new Systems();

		protected System.Web.UI.WebControls.TextBox txt_Subject;
		protected FreeTextBoxControls.FreeTextBox txt_Body;
		protected System.Web.UI.WebControls.Button btn_Send;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Subject;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Body;
		protected System.Web.UI.WebControls.CheckBoxList chk_Person;
		/// <summary>
		/// Set in Page_Load from the session on every request and read by btn_Send_Click to choose
		/// the mail settings.
		/// </summary>
		public string pub_Subid;

		private void Page_Load(object sender, System.EventArgs e)
		{

			if (Session["Subid"]==null)
			{
				// Redirect(string) ends the response, so the rest of the page does not run without
				// a session.
				Response.Redirect("Login.aspx");
			}
			else
			{

				pub_Subid=Session["Subid"].ToString();
			}

			// Runs on postbacks too, so each Send click is checked against the session again.
			SysCheck();
			if (!this.Page.IsPostBack)
			{

				//绑定信息
				txt_Body.AutoConfigure=AutoConfigure.EnableAll;				
				// Only on first load; on postback the list items come back from view state,
				// keeping the operator's unchecked boxes.
				BindData();
			}

		}

		#region WEB 窗体设计器生成的代码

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


		#region 方法列表

		/// <summary>
		/// 绑定收件会员列表
		/// </summary>	
		private void BindData()
		{
			string pub_StrParam="";
			int pub_Param=1;

			if (Request.Params["Param"]!=null && Request.Params["Param"].ToString()!=null)
			{
				pub_StrParam=cls_Publics.ReplaceString(Request.Params["Param"].ToString());
			}
			else
			{
				pub_Param=0;
			}

			if (pub_Param==0)
			{
				Response.Write("<script>alert('请选择会员！');window.close();</script>");
			}
			else
			{

				string pub_Sql;
				string[] pub_StrParamArray=pub_StrParam.Split(',');
				SqlDataReader dr;

				// The first id seeds the OR clause and becomes 0 if it is not numeric. For
				// example, Param "5,abc,9" gives "(a.Perid=5 or a.Perid=9)".
				string pub_FirstPerid=pub_StrParamArray[0].ToString().Trim();
				if (cls_Publics.IsNumeric(pub_FirstPerid)==false) pub_FirstPerid="0";

				pub_Sql="Select a.Perid,a.UserName,b.Realname From [bst_Person_Basic] As b Inner Join [bst_Person_Account] As a On b.Perid=a.Perid"
					+" Where (a.Perid="+pub_FirstPerid;

				// Later ids are appended only when numeric; any others are dropped silently.
				for (int i=1;i<=pub_StrParamArray.Length-1;i++)
				{
					if (cls_Publics.IsNumeric(pub_StrParamArray[i].ToString().Trim())==true) pub_Sql=pub_Sql+" or a.Perid="+pub_StrParamArray[i].ToString().Trim();
				}

				pub_Sql=pub_Sql+") Order By a.RegDate Desc";

				dr=cls_Database.ReaderRows(pub_Sql);

				while (dr.Read())
				{	
					chk_Person.Items.Add(new ListItem(dr["Realname"].ToString()+"["+dr["UserName"].ToString()+"]",dr["Perid"].ToString()));
					// Every listed member starts selected, so all of them are recipients unless
					// unchecked.
					chk_Person.Items[chk_Person.Items.Count-1].Selected=true;

				}	
				dr.Close();					
			}
		}

		/// <summary>
		/// 检查会员资格
		/// </summary>
		private void SysCheck()
		{
			if (Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string pub_SuperName=Session["SuperName"].ToString();
				string pub_Subid=Session["Subid"].ToString();
				if (cls_Offices.System_Subweb_Valid(pub_SuperName,pub_Subid)==false)	Response.Redirect("Login.aspx");
			}
			else
			{
				Response.Redirect("Login.aspx");
			}
		}

		#endregion

		#region 事件操作

		/// <summary>
		/// 发送 按钮
		/// </summary>
		protected void btn_Send_Click(object sender,EventArgs e)
		{
			
			string pub_StrPrevUrl=Request.CurrentExecutionFilePath.ToString();
			string pub_StrMail="";
			string pub_StrSubject;
			string pub_StrContent;
			string pub_Subid=this.pub_Subid;
			string pub_MailFrom="";
			string pub_MailUsername="";
			string pub_MailPassword="";
			string pub_MailSmtp="";

			//读取上一页面地址
			if (Request.Params["PrevUrl"]!=null && IsLocalUrl(Request.Params["PrevUrl"].ToString())) pub_StrPrevUrl=Request.Params["PrevUrl"].ToString();

			//获取会员ID
			int pub_Accept=0;
			for (int i=0;i<chk_Person.Items.Count;i++)
			{
				if (chk_Person.Items[i].Selected==true)
				{
					// Builds a string with a leading comma, which is removed below; checked 5 and
					// 9 give ",5,9", then "5,9".
					pub_StrMail=pub_StrMail+","+chk_Person.Items[i].Value.ToString();
					pub_Accept=1;
				}
			}
			if (pub_Accept==0)
			{
				Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
			}
			else
			{

				if (pub_StrMail.Length>0) pub_StrMail=pub_StrMail.Substring(1);
				pub_StrSubject=txt_Subject.Text.ToString();
				pub_StrContent=txt_Body.Text.ToString();

				//获取邮件服务器配置
				SqlDataReader dr=cls_Systems.System_Parameter_Mail(pub_Subid);
				// With no settings row the four mail values stay empty strings.
				if (dr!=null)
				{
					pub_MailFrom=dr["MailFrom"].ToString();
					pub_MailUsername=dr["MailUsername"].ToString();
					pub_MailPassword=dr["MailPassword"].ToString();
					pub_MailSmtp=dr["MailSmtp"].ToString();
				}
				dr.Close();

				string pub_Sql;
				string[] pub_StrMailArray=pub_StrMail.Split(',');
				string pub_StrToUser;
			
				pub_Sql="Select Perid,Username,Email From [bst_Person_Account] Where (Perid="+pub_StrMailArray[0].ToString().Trim();

				// Same OR building as BindData, with the numeric check applied to all ids after
				// the first.
				for (int i=1;i<=pub_StrMailArray.Length-1;i++)
				{
					if (cls_Publics.IsNumeric(pub_StrMailArray[i].ToString().Trim())==true) pub_Sql=pub_Sql+" or Perid="+pub_StrMailArray[i].ToString().Trim();
				}

				pub_Sql=pub_Sql+") Order By RegDate Desc";

				dr=cls_Database.ReaderRows(pub_Sql);
				while (dr.Read())
				{
					pub_StrToUser=dr["Email"].ToString();
					// One call per member row, always as HTML with the sub-site's sender and SMTP
					// settings.
					pub_StrToUser=cls_Publics.SendMail(pub_StrToUser,pub_StrSubject,pub_StrContent,pub_MailFrom,pub_MailUsername,pub_MailPassword,pub_MailSmtp,"html");
				}
				dr.Close();

				// The return URL is escaped so it stays inside the quoted script string.
				Response.Write("<script>alert('邮件发送成功！');location.href='"+ScriptString(pub_StrPrevUrl)+"';</script>");

			}
		}

		/// <summary>
		/// 判断地址是否为本站地址
		/// </summary>
		private static bool IsLocalUrl(string url)
		{
			// Rejects empty input, leading spaces or control characters, and "//" or backslash
			// starts that browsers treat as another host.
			if (url.Length==0 || url[0]<=' ' || url.StartsWith("//") || url.StartsWith("\\") || url.StartsWith("/\\")) return false;
			foreach (char c in url)
			{
				if (char.IsControl(c)) return false;
			}
			int end=url.IndexOfAny(new char[]{'/','?','#'});
			int colon=url.IndexOf(':');
			return colon<0 || (end>=0 && colon>end);
		}

		/// <summary>
		/// 转换为脚本字符串内容
		/// </summary>
		private static string ScriptString(string value)
		{
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			foreach (char c in value)
			{
				if (c=='\\' || c=='\'' || c=='"' || c=='<' || c=='>' || c=='&' || c<' ' || c=='\u2028' || c=='\u2029')
					sb.AppendFormat("\\u{0:x4}",(int)c);
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		#endregion

	}
}
