/*
 * Edits the sub-site chosen by the Webid query value, for a super administrator whose permission
 * set contains "1100". On a first load, Page_Read fills the form and logo preview from
 * Systems.System_SubWeb_Read. On submit, btn_Submit_Click reads Webid from the query again and
 * rejects a domain used by a different sub-site. It then updates the record through
 * Systems.System_SubWeb_Update and overwrites the stored password hash only when the password box
 * is not empty. A missing or non-numeric Webid becomes "0" in both methods.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data.SqlClient;
	using System.Drawing.Imaging;
	using Discuz.Forum;
	using Discuz.Config;
	using Discuz.Entity;
	using DranoVio.Components;

	/// <summary>
	/// 分站修改
	/// </summary>
	public class Web_Manage_Update : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_cnName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_cnName;
		protected System.Web.UI.WebControls.TextBox txt_enName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_enName;
		protected System.Web.UI.WebControls.TextBox txt_SupperName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SupperName;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.TextBox txt_LogoUrl;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LogoUrl;
		protected System.Web.UI.WebControls.DropDownList ddl_Flag;
		protected System.Web.UI.WebControls.TextBox txt_Orderid;
		protected System.Web.UI.WebControls.TextBox txt_DomainName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Orderid;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Orderid;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.HtmlControls.HtmlImage img_Logo;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
		private Publics      publics	      = new Publics();
		private Offices      offices	      = new Offices();
		private Systems      systems	      = new Systems();
		private Database     database        = new Database();

		private void Page_Load( object sender, System.EventArgs e )
		{ 
			// Runs on every request, including the submit postback, before any event handler.
			SuperValid();
			if ( ! Page.IsPostBack )
			{
				// Only on the first load, so a postback does not overwrite the user's edits with
				// stored values.
				Page_Read();
			}
		}
		/// <summary>
		/// 超管合法性验证
		/// </summary>
		private void SuperValid()
		{
			if ( Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null )
			{
				string username = Session["SuperName"].ToString();
				string userpass = Session["SuperCode"].ToString();
				string userset  = Session["SuperSet"].ToString();
 
				if ( offices.Security_Manage_Valid( username,userpass) )
				{
					if ( userset.IndexOf("1100")<0 ) Response.Redirect("Error.aspx?Param=9001");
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
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		/// <summary>
		/// Page_Read
		/// </summary>
		private void Page_Read()
		{
			string Webid    = "0";
			// IsNumeric is checked before ReplaceString. If no row matches, the form stays empty.
			if ( Request["Webid"] != null && publics.IsNumeric(Request["Webid"].ToString()) ) Webid = publics.ReplaceString(Request["Webid"].ToString());

			SqlDataReader sr    = systems.System_SubWeb_Read(Webid);
			if ( sr.Read() )
			{
				txt_cnName.Text      = sr["cnName"].ToString();
				txt_enName.Text      = sr["enName"].ToString();
				txt_SupperName.Text  = sr["SupperName"].ToString();

				txt_LogoUrl.Text     = sr["LogoUrl"].ToString();
				// SelectedValue must equal one of the list's item values; ASP.NET throws
				// otherwise.
				ddl_Flag.SelectedValue = sr["Flag"].ToString();
				txt_Orderid.Text     = sr["Orderid"].ToString();
				txt_DomainName.Text  = sr["DomainName"].ToString();

				// The preview path is the same folder that Web_Manage deletes logos from.
				img_Logo.Src          = "../UploadFiles/Other/CityLogo/"+sr["LogoUrl"].ToString();
			}
			sr.Close();
		}

		/// <summary>
		/// btn_Submit 的 Click事件处理
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strSql;
			string Subid       = "0";
			// The form posts back to the same URL, so the Webid query value is still there on
			// submit.
			if ( Request["Webid"] != null && publics.IsNumeric(Request["Webid"].ToString()) ) Subid = publics.ReplaceString(Request["Webid"].ToString());

			string cnName      = publics.ReplaceString(txt_cnName.Text.ToString());
			string enName      = publics.ReplaceString(txt_enName.Text.ToString());
			string Flag;
			string SupperName  = publics.ReplaceString(txt_SupperName.Text.ToString());
			string Password    = publics.ReplaceString(txt_Password.Text.ToString());
			string DomainName  = publics.ReplaceString(txt_DomainName.Text.ToString());
			string Orderid     = publics.ReplaceString(txt_Orderid.Text.ToString());
			string LogoUrl     = publics.ReplaceString(txt_LogoUrl.Text.ToString());
                   Flag        = publics.ReplaceString(ddl_Flag.SelectedValue.ToString());

			// The hash is always computed, but it is stored only when the password box is not
			// empty.
			Password           = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile( Password.ToString(),"MD5" );

			// This sub-site's own row is excluded. For example, if sub-site 5 resubmits its own
			// domain, only row 5 matches, so there is no conflict.
			if ( database.ReaderFlag("Select Webid From [bst_System_Subweb] Where DomainName='" + DomainName.Replace("'", "''") + "' And Webid<>" + Subid) )
			{
				Response.Write("<script>alert('该分站域名已经存在，请使用其他域名！');history.back(-1);</script>");
			}
			else
			{
				// The password is not passed here. A result of "0" means the update failed.
				strSql = systems.System_SubWeb_Update(Subid,cnName,enName,Flag,SupperName,DomainName,Orderid,LogoUrl);
				if ( strSql != "0" ) 
				{
					// Tests the raw box text. A blank password keeps the existing hash.
					if ( txt_Password.Text.ToString()!="" ) database.UpdateData("Update [bst_System_Subweb] Set Password='" + Password + "' Where Webid=" + Subid);

					Response.Write("<script>alert('操作成功！');location.href='Web_Manage.aspx';</script>");;
				}
				else lbl_Error.Text = "操作失败！请检测您的数据是否合法";
			}
		}
	}
}
