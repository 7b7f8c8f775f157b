/*
 * Code-behind for a page that emails a chosen set of training accounts. On first load it reads a
 * comma-separated id list from the Param request value and fills a check-box list with the
 * matching accounts, all pre-checked. The send button collects the ids still checked and loads the
 * sender's mail settings for the session's sub-site through System_Parameter_Mail. It then reads
 * each account's email and calls SendMail once per row. Last, it alerts and redirects to PrevUrl
 * when that is a local path, and otherwise back to this page.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Train_SendMail:System.Web.UI.Page
	{

		#region 定义控件和变量
		protected System.Web.UI.WebControls.TextBox txt_Subject;
		protected FreeTextBoxControls.FreeTextBox txt_Body;
		protected System.Web.UI.WebControls.Button btn_Send;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Subject;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Body;
		protected System.Web.UI.WebControls.CheckBoxList chk_Train;

		public String pub_Subid;

		Publics cls_Pub=new Publics();
		Offices cls_Offices=new Offices();
		Database cls_Database=new Database();
		Systems cls_Systems=new Systems();
		#endregion

		#region 初始事件定义

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			
			// Runs on postbacks too, so the send click also revalidates the session.
			Private_SSLogin();
			if(!Page.IsPostBack)
			{
				txt_Body.AutoConfigure=FreeTextBoxControls.AutoConfigure.Minimal;
				Private_BindTrainList();
			}
		}

		#region SSLogin

		private void Private_SSLogin()
		{
			if(Session["SuperName"]!=null&&Session["Subid"]!=null)
			{
				string SuperName=Session["SuperName"].ToString();
				string Subid=Session["Subid"].ToString();
				if(!cls_Offices.System_Subweb_Valid(SuperName,Subid))
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");					
		}
		#endregion

		#endregion



		#region Private_BindTrainList

		private void Private_BindTrainList()
		{
			String SQLString;
			String Param="";
			int flag=1;
			// flag stays 1 only when Param is present in the request. ReplaceString is applied to
			// the value before it is split.
			if(Request.Params["Param"]!=null)
				if(Request.Params["Param"].ToString()!=null)
					Param=cls_Pub.ReplaceString(Request.Params["Param"].ToString());
				else
					flag=0;
			else
				flag=0;

			if(flag==0)
				Response.Write("<script>alert('请选择培训机构！');window.close();</script>");
			else
			{
				// Only parsed integers are written into the query. For "12, 7,x", 12 opens the
				// clause, 7 is appended as an OR and x fails TryParse and is dropped, giving Where
				// (Traid=12 or Traid=7). A non-numeric first part becomes Traid=0.
				string[] Traids=Param.Split(',');
				int FirstTraid;
				if(!int.TryParse(Traids[0].ToString().Trim(),out FirstTraid))
					FirstTraid=0;
				SQLString="Select Traid,TrainName From [bst_Train_Account] Where (Traid="+FirstTraid.ToString();
				for (int i=1;i<Traids.Length;i++)
				{
					int Traid;
					if(int.TryParse(Traids[i].ToString().Trim(),out Traid))
						SQLString=SQLString+" or Traid="+Traid.ToString();
				}
				SQLString=SQLString+") Order By RegDate Desc";
				SqlDataReader dr=cls_Database.ReaderRows(SQLString);
				while(dr.Read())
				{
					chk_Train.Items.Add(new ListItem(dr["TrainName"].ToString(),dr["Traid"].ToString()));
					// Selects the item just added, so every account found starts checked.
					chk_Train.Items[chk_Train.Items.Count-1].Selected=true;
				}
				dr.Close();	
			}
		}
		#endregion

		#region - 发送邮件 -

		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			String SQLString="";
			String Email;
			String Subject;
			String Body;
			// Default return address is this page.
			String cPath=Request.CurrentExecutionFilePath.ToString();
			String MailerSubid=pub_Subid;

			String MailFrom="";
			String MailUsername="";
			String MailPassword="";
			String MailSmtp="";
			String Results;
			int j=0;
			// PrevUrl replaces the return address only when Private_IsLocalPath accepts it.
			if(Request.Params["PrevUrl"]!=null && Private_IsLocalPath(Request.Params["PrevUrl"].ToString()))
				cPath=Request.Params["PrevUrl"].ToString();
			// Builds ",a,b" from the checked values, and j records that at least one was checked.
			// Substring(1) below drops the leading comma.
			for(int i=0;i<chk_Train.Items.Count;i++)
			{
				if(chk_Train.Items[i].Selected)
				{
					SQLString=SQLString+","+chk_Train.Items[i].Value.ToString();
					j=1;
				}
			}
			if(j==0)
			{
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
			}
			else
			{
				if(SQLString.Length>0)
					SQLString=SQLString.Substring(1);
				//-标题和内容-
				Subject=txt_Subject.Text.ToString();
				Body=txt_Body.Text.ToString();

				//-邮件发送人资料-
				SqlDataReader dr=cls_Systems.System_Parameter_Mail(MailerSubid);
				if(dr!=null)
				{
					MailFrom=dr["MailFrom"].ToString();
					MailUsername=dr["MailUsername"].ToString();
					MailPassword=dr["MailPassword"].ToString();
					MailSmtp=dr["MailSmtp"].ToString();
				}
				dr.Close();					

				//-发邮件-
				string[] Traids=SQLString.Split(',');
				int FirstTraid;
				if(!int.TryParse(Traids[0].ToString().Trim(),out FirstTraid))
					FirstTraid=0;
				SQLString="Select Traid,TrainName,Email From [bst_Train_Account] Where (Traid="+FirstTraid.ToString();
				for (int i=1;i<Traids.Length;i++)
				{
					int Traid;
					if(int.TryParse(Traids[i].ToString().Trim(),out Traid))
						SQLString=SQLString+" or Traid="+Traid.ToString();
				}
				SQLString=SQLString+") Order By RegDate Desc";
				dr=cls_Database.ReaderRows(SQLString);
				// One SendMail call per account row. Results is overwritten each time, and the
				// success alert is written whatever SendMail returns.
				while(dr.Read())
				{
					Email=dr["Email"].ToString();
					Results=cls_Pub.SendMail(Email,Subject,Body,MailFrom,MailUsername,MailPassword,MailSmtp,"html");
				}
				dr.Close();	
			
				// JavaScriptStringEncode escapes cPath so it can sit inside the single-quoted
				// script literal.
				Response.Write("<script>alert('邮件发送成功！');location.href='"+HttpUtility.JavaScriptStringEncode(cPath)+"';</script>");
			}
		}

		/// <summary>
		/// Accepts only root-relative paths. "/a.aspx" passes, while "//host/a" and "/\host/a" are
		/// rejected, since browsers can read both as addresses on another host. A path without a
		/// leading slash also fails.
		/// </summary>
		private static bool Private_IsLocalPath(string url)
		{
			return url.StartsWith("/") && !url.StartsWith("//") && !url.StartsWith("/\\");
		}
		#endregion

		#region Web Form Designer generated code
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

	}
}
