/*
 * Lets a logged-in sub-site administrator send one HTML mail to a chosen set of campus accounts.
 * On first load, GetCampus reads comma-separated account ids from the "Param" request value, looks
 * those accounts up and lists them as ticked checkboxes. On send, the still-ticked ids are joined
 * again, the sub-site's mail settings are read, each matching account's Email gets the same
 * subject and body through dbo.SendMail, and a script alert sends the browser back to PrevUrl or
 * to this page.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Campus_SendMail : Page
	{
		#region 系统创建的变量
		protected System.Web.UI.WebControls.TextBox txt_Subject;
		protected FreeTextBoxControls.FreeTextBox txt_Body;
		protected System.Web.UI.WebControls.Button btn_Send;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Subject;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Body;
		protected System.Web.UI.WebControls.CheckBoxList chk_Campus;
		#endregion

		public string pub_Subid;
		private Publics dbo=new Publics();
		private Offices ofc=new Offices();
		private Database data=new Database();
		private Systems sys=new Systems();

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
		#region 页面载入事件
		/// <summary>
		/// The null check must come before Subid is read, because ToString on a missing session
		/// value would throw; Response.Redirect ends the response by default, so later lines do not
		/// run after it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			CheckAdminLogined();
			// The list is built and ticked only on the first request; on postback it returns from
			// view state with the user's own ticks.
			if(!Page.IsPostBack)
			{
				txt_Body.AutoConfigure=FreeTextBoxControls.AutoConfigure.Alternate;
				GetCampus();
			}
		}
		#endregion

		#region 判断类别管理员是否已经成功登录的方法
		/// <summary>
		/// Both session values must exist and ofc.System_Subweb_Valid must accept the pair; every
		/// other case redirects to Login.aspx.
		/// </summary>
		private void CheckAdminLogined()
		{
			if(Session["SuperName"]!=null && Session["Subid"] !=null)
			{
				string Alias=Session["SuperName"].ToString();
				string Sub=Session["Subid"].ToString();
				if(!ofc.System_Subweb_Valid(Alias,Sub))
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
		}
		#endregion

		#region 页面提交控件事件
		private void GetCampus()
		{
			string sql;
			string Param="";
			// A missing "Param" writes an alert that closes the window and leaves the recipient
			// list empty.
			if(Request.Params["Param"]!=null)
				if(Request.Params["Param"].ToString()!=null)
					Param=dbo.ReplaceString(Request.Params["Param"].ToString());
				else
				{
					Response.Write("<script>alert('请选择院校会员！');window.close();</script>");
					return;
				}
			else
			{
				Response.Write("<script>alert('请选择院校会员！');window.close();</script>");
				return;
			}
			// Example: Param "12, x,7" gives "(Camid=12 or Camid=7)": "x" is skipped, and a
			// non-numeric first key becomes 0 so the clause still opens with a number.
			string[] KeyArr=Param.Split(',');
			string FirstKey=KeyArr[0].ToString().Trim();
			if(!dbo.IsNumeric(FirstKey))
				FirstKey="0";
			sql="Select Camid,SchoolName From [bst_Campus_Account] Where (Camid="+FirstKey;
			for(int i=1;i<KeyArr.Length;i++)
				if(dbo.IsNumeric(KeyArr[i].ToString().Trim()))
					sql=sql+" or Camid="+KeyArr[i].ToString().Trim();
			sql=sql+") Order By RegDate Desc";
			SqlDataReader dr=data.ReaderRows(sql);
			while(dr.Read())
			{
				chk_Campus.Items.Add(new ListItem(dr["SchoolName"].ToString(),dr["Camid"].ToString()));
				// Each account is ticked as it is added, so all listed accounts are recipients
				// unless the user unticks some.
				chk_Campus.Items[chk_Campus.Items.Count-1].Selected=true;
			}
			dr.Close();
		}

		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			string Camid="";
			string Email,Subject,Body;
			string PrevUrl=Request.CurrentExecutionFilePath.ToString();
			string Sub=pub_Subid;
			string MailFrom="",MailUsername="",MailPassword="",MailSmtp="";
			if(Request.Params["PrevUrl"]!=null && Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString()))
				PrevUrl=Request.Params["PrevUrl"].ToString();
			int HasSelected=0;
			// Each ticked value is added with a leading comma, e.g. ",12,7", and the first comma
			// is stripped below to give "12,7".
			for(int i=0;i<chk_Campus.Items.Count;i++)
				if(chk_Campus.Items[i].Selected)
				{
					Camid=Camid+","+chk_Campus.Items[i].Value.ToString();
					HasSelected=1;
				}
			// With nothing ticked, an alert steps the browser back and no mail is sent.
			if(HasSelected==0)
			{
				Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
				return;
			}
			if(Camid.Length>0)
				Camid=Camid.Substring(1);

			Subject=txt_Subject.Text.ToString();
			Body=txt_Body.Text.ToString();
			SqlDataReader sdr=sys.System_Parameter_Mail(Sub);
			// When a reader is returned, its four mail fields become the sender settings for every
			// message; otherwise they stay empty strings.
			if(sdr != null)
			{
				MailFrom=sdr["MailFrom"].ToString();
				MailUsername=sdr["MailUsername"].ToString();
				MailPassword=sdr["MailPassword"].ToString();
				MailSmtp=sdr["MailSmtp"].ToString();
			}
			sdr.Close();

			string sql;
			string[] KeyArr=Camid.Split(',');
			// The same OR chain as in GetCampus, now built from the ticked checkbox values and
			// also selecting Email.
			sql="Select Camid,SchoolName,Email From [bst_Campus_Account] Where (Camid="+KeyArr[0].ToString().Trim();
			for(int i=1;i<KeyArr.Length;i++)
				if(dbo.IsNumeric(KeyArr[i].ToString().Trim()))
					sql=sql+" or Camid="+KeyArr[i].ToString().Trim();
			sql=sql+") Order By RegDate Desc";
			sdr=data.ReaderRows(sql);

			while(sdr.Read())
			{
				Email=sdr["Email"].ToString();
				// One message per account row; the returned result is not inspected, so the
				// closing alert is shown whatever each send returned.
				string result=dbo.SendMail(Email,Subject,Body,MailFrom,MailUsername,MailPassword,MailSmtp,"html");
			}
			sdr.Close();

			// PrevUrl was taken from the request only when Publics.IsPlainLocalUrl accepted it,
			// and ScriptUrl escapes it before it is placed inside the single-quoted script string.
			Response.Write("<script>alert('邮件发送成功！');location.href='"+ScriptUrl(PrevUrl,Request.CurrentExecutionFilePath.ToString())+"';</script>");
		}

		private static string ScriptUrl(string url,string fallback)
		{
			if(url==null)
				url=fallback;
			int end=url.IndexOfAny(new char[]{'/','?','#'});
			string head=end<0?url:url.Substring(0,end);
			if(head.IndexOf(':')>=0)
				url=fallback;
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			foreach(char c in url)
			{
				if(c=='\\' || c=='\'' || c=='"' || c=='<' || c=='>' || c=='&' || c<' ')
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
		#endregion
	}
}
