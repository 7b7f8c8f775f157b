/*
 * Admin page that edits three rich-text headhunting sections, intro, flow and fee, stored in the
 * bst_System_About row with Subid 0. On the first request it turns on all FreeTextBox features and
 * fills the editors from Sys.System_About_Read. Submit writes all three sections back in one
 * UPDATE and reports the result. Security_Load runs on every request and requires permission code
 * 0804.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Headhunt_Service : System.Web.UI.Page
	{
		protected FreeTextBoxControls.FreeTextBox txt_Intro;
		protected FreeTextBoxControls.FreeTextBox txt_Flow;
		protected FreeTextBoxControls.FreeTextBox txt_Fee;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Intro;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Flow;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Fee;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;

		//这里定义变量
		private Publics   Pub = new Publics();
		private Offices   Off = new Offices();
		private Database  Dba = new Database();
		private Systems   Sys = new Systems();

		//装入事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断权限
			Security_Load();
			if(!this.Page.IsPostBack)
			{
				// Editor setup and loading happen only on the first request, so submitted text is
				// not replaced by the stored copy on postback.
				txt_Intro.AutoConfigure=FreeTextBoxControls.AutoConfigure.EnableAll;
				txt_Flow.AutoConfigure =FreeTextBoxControls.AutoConfigure.EnableAll;
				txt_Fee.AutoConfigure  =FreeTextBoxControls.AutoConfigure.EnableAll;
				System_Load();
			}
		}

		//装入系统安全认证
		private void Security_Load()
		{
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string _superName=Session["SuperName"].ToString();
				string _superCode=Session["SuperCode"].ToString();
				string _superSet =Session["SuperSet"].ToString();

				if(Off.Security_Manage_Valid(_superName, _superCode)==true)
				{
					if(_superSet.IndexOf("0804")<0)
						Response.Redirect("Error.aspx?Param=9001");
				}
				else
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Session.Abandon();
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//读取配置信息
		private void System_Load()
		{
			string _Subid="0";

			SqlDataReader _dr=Sys.System_About_Read(_Subid);
			// If no row exists, the editors stay empty.
			if(_dr.Read())
			{
				txt_Intro.Text=_dr["Headhunt_Intro"].ToString();
				txt_Flow.Text=_dr["Headhunt_Flow"].ToString();
				txt_Fee.Text =_dr["Headhunt_Fee"].ToString();
			}
			_dr.Close();
		}

		//保存
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string _Subid="0";
			string _returnVal;
			// Single quotes are doubled so each value stays inside its SQL string literal. For
			// example, it's becomes it''s.
			string _strSql="Update [bst_System_About] Set Headhunt_Intro='"+
				txt_Intro.Text.ToString().Replace("'", "''")+
				"',Headhunt_Flow='"+txt_Flow.Text.ToString().Replace("'", "''")+
				"',Headhunt_Fee='"+txt_Fee.Text.ToString().Replace("'", "''")+
				"' Where Subid="+_Subid.ToString();

			_returnVal=Dba.UpdateDataResult(_strSql);
			// Only a result of "1" counts as saved, which then shows an alert and reloads this
			// page. Any other result shows a message in lbl_Error.
			if(_returnVal=="1")
				Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"';</script>");
			else
				lbl_Error.Text="<br>保存失败！请检测数据是否符合标准";
		}
	}

}
