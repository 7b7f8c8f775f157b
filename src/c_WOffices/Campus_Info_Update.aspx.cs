/*
 * Edits one campus information record, chosen by the Mid, Camid and Username query values, after
 * the same login and Subid check as the list pages. On the first request Offices_Campus_Info_Read
 * fills the form from the stored record. On submit, btn_Submit_Click parses the same query values
 * again, saves the cleaned form fields through CampusDB.Campus_Information_Update, and on success
 * returns to an address that IsLocalUrl has accepted.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Campus_Info_Update 的摘要说明。
	/// </summary>
	public class Campus_Info_Update : System.Web.UI.Page
	{
		protected TextBox txt_Title;
		protected DropDownList ddl_TitleColor;
		protected RequiredFieldValidator rfv_Title;
		protected TextBox txt_Content;
		protected RequiredFieldValidator rfv_Content;
		protected TextBox txt_PictureUrl;
		protected Button btn_Submit;
		protected Label lbl_Error;
		protected HtmlInputButton btn_UpLoad;
		public string pub_Subid;
        Publics DranoVio = new Publics();
        Offices Offices = new Offices();
        Database DataBase = new Database();
        Systems Systems = new Systems();
        CampusDB CampusDB = new CampusDB();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查身份和权限
			if(Session["Subid"] == null) Response.Redirect("Login.aspx");
			// Pages other than the first request still run the login check before the submit
			// handler.
			pub_Subid = Session["Subid"].ToString();
			System_Subweb_Valid();
			if(!Page.IsPostBack)
			{
				// The form is filled only on the first request, so on submit the text the user
				// entered is not overwritten by the stored values.
				Offices_Campus_Info_Read();
			}
		}
		
		//检测管理员的身份和修改权限
		private void System_Subweb_Valid()
		{
			if(Session["SuperName"] != null && Session["Subid"] != null)
			{
				string pub_SuperName = Session["SuperName"].ToString();
				string pub_Subid = Session["Subid"].ToString();
				if(!Offices.System_Subweb_Valid(pub_SuperName,pub_Subid)) Response.Redirect("Login.aspx");
			}
            else { Response.Redirect("Login.aspx"); }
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
		
/*自定义方法函数部分开始==============================================================================*/ 
		//读取院校信息
		private void Offices_Campus_Info_Read()
		{
			string pub_Mid = "0";
			string pub_Camid = "0";
			string pub_Username = "";
			// Camid and Mid are taken only when they are numeric; otherwise they stay "0".
			// Username has no numeric check.
			if(Request.Params["Camid"] != null && DranoVio.IsNumeric(Request.Params["Camid"].ToString())) pub_Camid = DranoVio.ReplaceString(Request.Params["Camid"].ToString());
			if(Request.Params["Mid"] != null && DranoVio.IsNumeric(Request.Params["Mid"].ToString())) pub_Mid = DranoVio.ReplaceString(Request.Params["Mid"].ToString());
			if(Request.Params["Username"] != null) pub_Username = DranoVio.ReplaceString(Request.Params["Username"].ToString());
			SqlDataReader Read = CampusDB.Campus_Information_Read(pub_Mid,pub_Camid,pub_Username);
			if(Read.Read())	
			{	
				txt_Title.Text = Read["Title"].ToString();
				txt_Content.Text = Read["Content"].ToString();
				txt_PictureUrl.Text=Read["PictureUrl"].ToString();
				string ReadSelectNum = Read["TitleColor"].ToString();
				// The colour is selected only when the stored value is not null, so a record
				// without a colour keeps the list's default.
				if(ReadSelectNum != System.DBNull.Value.ToString()) ddl_TitleColor.SelectedValue=ReadSelectNum;
				Read.Close();
			}
			else
				{Response.Write("没有找到您指定的信息！");return;}
		}

		//修改信息
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string pub_Mid = "0";
			string pub_Camid = "0";
			string pub_Username = "";
			string pub_Msg=Request.CurrentExecutionFilePath.ToString();
			if(Request.Params["Camid"] != null && DranoVio.IsNumeric(Request.Params["Camid"].ToString())) pub_Camid = DranoVio.ReplaceString(Request.Params["Camid"].ToString());
			if(Request.Params["Mid"] != null && DranoVio.IsNumeric(Request.Params["Mid"].ToString())) pub_Mid = DranoVio.ReplaceString(Request.Params["Mid"].ToString());
			if(Request.Params["Username"] != null) pub_Username = DranoVio.ReplaceString(Request.Params["Username"].ToString());
			if(Request.Params["PrevUrl"] != null)
			{
				string pub_PrevUrl = DranoVio.ReplaceString(Request.Params["PrevUrl"].ToString());
				// The return address starts as this page's own path. A PrevUrl replaces it only
				// when IsLocalUrl accepts it.
				if(IsLocalUrl(pub_PrevUrl)) pub_Msg = pub_PrevUrl;
			}
			string pub_Title = DranoVio.ReplaceString(txt_Title.Text.ToString());
			// The body goes through ReplaceRichString, while the other fields go through
			// ReplaceString.
			string pub_Content = DranoVio.ReplaceRichString(txt_Content.Text.ToString());
			string pub_TitleColor=DranoVio.ReplaceString(ddl_TitleColor.SelectedValue.ToString());
			string pub_pictureUrl=DranoVio.ReplaceString(txt_PictureUrl.Text.ToString());
			string Update = CampusDB.Campus_Information_Update(pub_Mid,pub_Camid,pub_Username,pub_Title,pub_Content,pub_TitleColor,pub_pictureUrl);
			// Only the result "1" counts as saved. The target address is encoded as a JavaScript
			// string before it is put inside the quoted location.href.
			if(Update == "1")  
				Response.Write("<script>alert('操作成功！');location.href='"+HttpUtility.JavaScriptStringEncode(pub_Msg)+"';</script>"); 
			else
				lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
		}

		//返回地址只允许本站内的路径
		private bool IsLocalUrl(string url)
		{
			// Input that is empty or starts with whitespace is rejected at once, and so is input
			// that contains any control character.
			if(string.IsNullOrEmpty(url) || url != url.TrimStart()) return false;
			foreach(char c in url) { if(char.IsControl(c)) return false; }
			// Addresses that start with "//", "/\" or "\" are rejected.
			if(url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\")) return false;
			int end = url.IndexOfAny(new char[]{'/','?','#'});
			string head = end >= 0 ? url.Substring(0,end) : url;
			// Only the part before the first '/', '?' or '#' is checked for a colon.
			// "Campus_Info.aspx?PageNo=2" passes because its first part is "Campus_Info.aspx".
			// "abc:def/x" fails because its first part is "abc:def".
			return head.IndexOf(':') < 0;
		}
		
/*自定义方法函数部分结束==============================================================================*/
	}
}
