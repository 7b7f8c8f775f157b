/*
 * Edits the headhunting service texts held in the bst_System_About row for the session's Subid, in
 * three rich-text editors. On first load the editors are set to AutoConfigure.EnableAll and filled
 * from System_About_Read. On submit the three texts are written back with one UPDATE, and the page
 * reloads on success.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Headhunt_Service : System.Web.UI.Page
	{
		protected FreeTextBoxControls.FreeTextBox txt_Intro;
		protected FreeTextBoxControls.FreeTextBox txt_Flow;
		protected FreeTextBoxControls.FreeTextBox txt_Fee;
		protected RequiredFieldValidator rfv_Intro;
		protected RequiredFieldValidator rfv_Flow;
		protected RequiredFieldValidator rfv_Fee;
		protected Button btn_Submit;
		protected Label lbl_Error;

		public string pub_Subid;
		Publics bllPub = new Publics();
		Offices offices=new Offices();
		Database DataBase=new Database();
		Systems system=new Systems();

		/// <summary>
		/// 是否被启用,从Session中取得subid
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)			//如果Subid为空跳转
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			System_Subweb_Valid();
			if (!Page.IsPostBack)
			{
				txt_Intro.AutoConfigure=FreeTextBoxControls.AutoConfigure.EnableAll;
				txt_Flow.AutoConfigure=FreeTextBoxControls.AutoConfigure.EnableAll;
				txt_Fee.AutoConfigure=FreeTextBoxControls.AutoConfigure.EnableAll;
				Headhunt_Service_Read();
			}
		}

		/// <summary>
		/// 判断当前管理员帐户是否被启用
		/// </summary>
		private void System_Subweb_Valid()
		{
			if(Session["SuperName"]==null || Session["Subid"]==null)
				Response.Redirect("Login.aspx");				//如果没有登录,转向登录页
			else
			{
				string _supername=Session["SuperName"].ToString();
				string _subid=Session["Subid"].ToString();
				if(!offices.System_Subweb_Valid(_supername,_subid))
					Response.Redirect("Login.aspx");			//如果当前管理员被锁定,转向登录页
				else
				{
					//当前管理员角色正常处理
				}
			}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// 读取服务说明信息
		/// </summary>
		private void Headhunt_Service_Read()
		{
			string _subid=pub_Subid;
			SqlDataReader rsAbout=system.System_About_Read(_subid);
			// If no About row exists for this Subid, the editors stay empty.
			if(rsAbout.Read())
			{
				txt_Intro.Text=rsAbout["Headhunt_Intro"].ToString();
				txt_Flow.Text=rsAbout["Headhunt_Flow"].ToString();
				txt_Fee.Text=rsAbout["Headhunt_Fee"].ToString();
			}
			rsAbout.Close();
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strResult,_sql;
			string _subid=pub_Subid;
			// Single quotes are doubled to fit the quoted SQL literals, e.g. it's becomes it''s.
			// The Subid comes from the session, not the form.
			_sql="Update [bst_System_About] Set Headhunt_Intro='"+txt_Intro.Text.ToString().Replace("'","''")+"',Headhunt_Flow='"+txt_Flow.Text.ToString().Replace("'","''")+"',Headhunt_Fee='"+txt_Fee.Text.ToString().Replace("'","''")+"' Where Subid="+_subid.ToString();
			strResult=DataBase.UpdateDataResult(_sql);
			// Success means UpdateDataResult returned "1"; the script then alerts and reloads this
			// page. Any other result fills the error label instead.
			if(strResult=="1")
				Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"';</script>");
			else
				lbl_Error.Text="<br>保存失败！请检测数据是否符合标准";
		}
	}
}
