/*
 * Edit form for one campus information record, behind the same session check and "0409" permission
 * as the list page. The record is picked by the Mid, Camid and Username query values. On the first
 * load, Campus_Information_Read fills the title, content, picture URL and title colour.
 * btn_Submit_Click reads the same three keys again, cleans the form values and passes them to
 * Campus_Information_Update. A result of "1" writes a script that alerts and then navigates to
 * PrevUrl once Return_Url has screened it; any other result shows an error label.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
namespace DranoVio.WebOffices
{
	/// <summary>
	/// Campus_Info_Update 的摘要说明。
	/// </summary>
	public class Campus_Info_Update : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_Title;
		protected System.Web.UI.WebControls.DropDownList ddl_TitleColor;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Title;
		protected System.Web.UI.WebControls.TextBox txt_Content;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Content;
		protected System.Web.UI.WebControls.TextBox txt_PictureUrl;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;

		private Publics B_Function = new Publics();
		private Offices B_Offices = new Offices();
		private Database B_DB = new Database();
		private Systems B_Systems = new Systems();
		private CampusDB B_CampusDB = new CampusDB();
 
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			User_Validation();
			if (!this.Page.IsPostBack)
			{
				Campus_Information_Read();
			}
		}

		private void User_Validation()
		{
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				String S_SuperName = Session["SuperName"].ToString();
				String S_SuperCode = Session["SuperCode"].ToString();
				String S_SuperSet = Session["SuperSet"].ToString();

				if (B_Offices.Security_Manage_Valid (S_SuperName, S_SuperCode))
				{
					if (S_SuperSet.IndexOf("0409") < 0) 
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

		/// <summary>
		/// Mid and Camid stay "0" unless the query value is numeric, and Username stays empty if it
		/// is absent. All three go to Campus_Information_Read as strings.
		/// </summary>
		void Campus_Information_Read()
		{
			String MyMid = "0";
			String MyCamid = "0";
			String MyUsername = "";

			if(Request.Params["Camid"] != null && B_Function.IsNumeric(Request.Params["Camid"].ToString()))
			{
				MyCamid = B_Function.ReplaceString(Request.Params["Camid"].ToString());
			}
			if(Request.Params["Mid"] != null && B_Function.IsNumeric(Request.Params["Mid"].ToString()))
			{
				MyMid = B_Function.ReplaceString(Request.Params["Mid"].ToString());
			}
			if(Request.Params["Username"] != null)
			{
				MyUsername = B_Function.ReplaceString(Request.Params["Username"].ToString());
			}

			SqlDataReader MyDataReader;
			MyDataReader = B_CampusDB.Campus_Information_Read(MyMid,MyCamid,MyUsername);
			if(MyDataReader.Read())
			{
				txt_Title.Text = MyDataReader["Title"].ToString();
				txt_Content.Text = MyDataReader["Content"].ToString();
				txt_PictureUrl.Text = MyDataReader["PictureUrl"].ToString();

				String MyColor = MyDataReader["TitleColor"].ToString();
				// A null column reads as the same text as DBNull.Value.ToString(), so the
				// drop-down then keeps its default item. A stored colour that is not among the
				// items makes the SelectedValue setter throw.
				if(MyColor != System.DBNull.Value.ToString()) ddl_TitleColor.SelectedValue = MyColor;
				MyDataReader.Close();
			}
			else Response.Write("没有找到您指定的信息！");
		}
  
		/// <summary>
		/// The keys are taken from the query string again, because the postback keeps the original
		/// URL. Content goes through ReplaceRichString, while the other fields go through
		/// ReplaceString.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			String MyMid = "0";
			String MyResult;
			String MyCamid = "0";
			String MyUsername = "";

			String PrevUrl = Request.CurrentExecutionFilePath;

			if(Request.Params["Camid"] != null && B_Function.IsNumeric(Request.Params["Camid"].ToString()))
			{
				MyCamid = B_Function.ReplaceString(Request.Params["Camid"].ToString());
			}
			if(Request.Params["Mid"] != null && B_Function.IsNumeric(Request.Params["Mid"].ToString()))
			{
				MyMid = B_Function.ReplaceString(Request.Params["Mid"].ToString());
			}
			if(Request.Params["Username"] != null)
			{
				MyUsername = B_Function.ReplaceString(Request.Params["Username"].ToString());
			}
			// The caller's return address defaults to this page and is checked by Return_Url
			// before it is used.
			if(Request.Params["PrevUrl"] != null) PrevUrl = B_Function.ReplaceString(Request.Params["PrevUrl"].ToString());

			String S_Title = B_Function.ReplaceString(txt_Title.Text.ToString());
			String S_Content = B_Function.ReplaceRichString(txt_Content.Text.ToString());
			String S_TitleColor = B_Function.ReplaceString(ddl_TitleColor.SelectedValue.ToString());
			String S_PictureUrl = B_Function.ReplaceString(txt_PictureUrl.Text.ToString());
			
			MyResult = B_CampusDB.Campus_Information_Update(MyMid,MyCamid,MyUsername,
			S_Title,S_Content,S_TitleColor,S_PictureUrl);

			if(MyResult == "1")
			{
				PrevUrl = Return_Url(PrevUrl, Request.CurrentExecutionFilePath);
				// JavaScriptStringEncode escapes the URL so that it stays inside the single-quoted
				// location.href string.
				Response.Write("<script>alert('操作成功！');location.href='" + HttpUtility.JavaScriptStringEncode(PrevUrl) + "';</script>");
			}
			else lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
		}

		/// <summary>
		/// Two kinds of URL are returned unchanged. One is a well-formed relative URL that, once
		/// trimmed, does not start with "//", "/\" or "\". The other is an absolute http or https
		/// URL whose host equals the request host, ignoring case. Anything else gives DefaultUrl.
		/// For example, "Campus_Info.aspx?PageNo=2" is kept, while "//host/x" falls back.
		/// </summary>
		private String Return_Url(String Url, String DefaultUrl)
		{
			Uri MyUri;
			String TrimUrl = Url.Trim();
			if (Uri.IsWellFormedUriString(Url, UriKind.Relative) && !TrimUrl.StartsWith("//") && !TrimUrl.StartsWith("/\\") && !TrimUrl.StartsWith("\\")) return Url;
			if (Uri.TryCreate(Url, UriKind.Absolute, out MyUri) && (MyUri.Scheme == Uri.UriSchemeHttp || MyUri.Scheme == Uri.UriSchemeHttps) && String.Equals(MyUri.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase)) return Url;
			return DefaultUrl;
		}
	}
}
