/*
 * Serves an admin form that either adds or edits one partner link record. Every request first
 * passes the session check, which can redirect to the login or error page. Only the first,
 * non-postback load fills the form. When the Action parameter equals "update", that load reads the
 * record named by Mid and shows the update panel instead of the add panel. Each button handler
 * reads the controls back, passes the values to the Offices insert or update method, then writes a
 * script that alerts and returns to Other_Friend.aspx.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Code-behind page; the protected control fields below are bound to the markup controls that
	/// have the same id.
	/// </summary>
	public class Other_Friend_Update : System.Web.UI.Page
	{
		//系统类
		private Publics dsmcls = new Publics();
		//办公类
		private Offices dsoffcls = new Offices();

		/**********************************************************控件申明部分********************************************************/
		protected System.Web.UI.WebControls.TextBox txt_LinkName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LinkName;
		protected System.Web.UI.WebControls.RadioButton rbn_Style1;
		protected System.Web.UI.WebControls.RadioButton rbn_Style2;
		protected System.Web.UI.WebControls.TextBox txt_WebUrl;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WebUrl;
		protected System.Web.UI.WebControls.TextBox txt_LogoFile;
		protected System.Web.UI.WebControls.DropDownList ddl_Flag;
		protected System.Web.UI.WebControls.TextBox txt_OrderNum;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_OrderNum;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_OrderNum;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Save;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.HtmlControls.HtmlImage img_Logo;
		
		//加载控件时触发
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查权限
			Security_Manage_Valid();
			// Filling the form only on the first request keeps a postback from overwriting what
			// the user typed before the click handlers read the controls.
			if(!this.Page.IsPostBack)
			{
				//页面变量处理
				Varible_Operation();
			}
		}
		//检查权限
		private void Security_Manage_Valid()
		{
			// All three session values must be present; if any is missing, the session is
			// abandoned and the user goes to Login.aspx.
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string supname = Session["SuperName"].ToString(); 
				string supcode = Session["SuperCode"].ToString();  
				// After Offices.Security_Manage_Valid accepts the name and code, supset must
				// contain "1402" as a substring, or the user is sent to Error.aspx with
				// Param=9001.
				string supset = Session["SuperSet"].ToString();  
                //验证管理员登陆信息
				if(dsoffcls.Security_Manage_Valid(supname,supcode)==true)
				{
					//检查权限
					if(supset.IndexOf("1402")<0) Response.Redirect("Error.aspx?Param=9001");
				}
				else
				{
					// Reached when the stored name and code are rejected; Response.Redirect ends
					// the response here, so Page_Load goes no further.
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
		//页面变量处理
		private void Varible_Operation()
		{
			SqlDataReader dr;
			string strTitle;
			string strAction=""; 
			// Mid stays "0" unless the request supplies it and IsNumeric accepts it.
			string strMid="0";
						
			//检查是否存在参数Action
			if(Request.Params["Action"]!=null) strAction=Request.Params["Action"].ToString();
			//检查是否存在参数Mid
			if(Request.Params["Mid"]!=null)
			if(dsmcls.IsNumeric(Request.Params["Mid"].ToString())) strMid=dsmcls.ReplaceString(Request.Params["Mid"].ToString());
			if(strAction=="update")
			{
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text="编辑合作伙伴";
				// Reads the record for strMid; when no row comes back, the fields stay empty but
				// the update panel is still shown.
				dr=dsoffcls.Offices_FriendLink_Read(strMid);
				if(dr.Read())
				{
					// The logo file name fills the text box and, when non-empty, the preview
					// image; for example, "a.gif" gives "../UploadFiles/Other/Link/a.gif".
					strTitle = dr["LogoFile"].ToString();
					txt_LinkName.Text = dr["LinkName"].ToString();
					txt_WebUrl.Text = dr["WebUrl"].ToString();
					txt_LogoFile.Text = strTitle;
					txt_OrderNum.Text = dr["OrderNum"].ToString();
					ddl_Flag.SelectedValue = dr["Flag"].ToString();
					//超级链接
					rbn_Style1.Checked=true;
					// Style1 is checked first as the default; only a stored Style of "1" checks
					// Style2, which matches the "0"/"1" values the click handlers save.
					if(dr["Style"].ToString()=="1") rbn_Style2.Checked=true;
					//输出图片
					if(strTitle.Length>0) img_Logo.Src="../UploadFiles/Other/Link/"+strTitle.ToString();
				}
				// Closes the reader whether or not a row was read.
				dr.Close(); 
			}
			else
			{
				// Any Action other than "update", including none, shows the add form.
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text="新增合作伙伴";
			}
		}
		//新增链接
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strMid,linktype;
			string strLinkName,strWebUrl,strLogoFile;
			string strStyle,strFlag,strOrderNum;
			// Inserts always pass Mid "0"; this page passes linktype "0" to
			// Offices_FriendLink_Add, while Other_Link_Update passes "1" to the same method.
			strMid = "0";
			linktype = "0";

			// Each text value goes through ReplaceString before it reaches the insert call.
			strLinkName = dsmcls.ReplaceString(txt_LinkName.Text.ToString());
			strWebUrl = dsmcls.ReplaceString(txt_WebUrl.Text.ToString());
			strLogoFile = dsmcls.ReplaceString(txt_LogoFile.Text.ToString());
			strOrderNum = dsmcls.ReplaceString(txt_OrderNum.Text.ToString());
			strFlag = dsmcls.ReplaceString(ddl_Flag.SelectedValue.ToString());
			//超级链接
			strStyle="0";
			// Saves "1" when the second radio button is checked and "0" otherwise.
			if(rbn_Style2.Checked==true) strStyle="1";
			//执行插入
			dsoffcls.Offices_FriendLink_Add(strMid,strLinkName,strWebUrl,linktype,strLogoFile,strStyle,strFlag,strOrderNum);
			//输出提示
			Response.Write("<script>alert('操作成功！');location.href='Other_Friend.aspx';</script>");
		}
		//更新链接
		protected void btn_Save_Click(object sender, System.EventArgs e)
		{
			string strMid;
			string strLinkName,strWebUrl,strLogoFile;
			string strStyle,strFlag,strOrderNum;
			// Mid is not kept on the page across the postback, so it is read again from the
			// request; a missing or non-numeric value leaves "0".
			strMid = "0";
			//检查是否存在参数Mid
			if(Request.Params["Mid"]!=null)
			if(dsmcls.IsNumeric(Request.Params["Mid"].ToString())) strMid=dsmcls.ReplaceString(Request.Params["Mid"].ToString());

			strLinkName = dsmcls.ReplaceString(txt_LinkName.Text.ToString());
			strWebUrl = dsmcls.ReplaceString(txt_WebUrl.Text.ToString());
			strLogoFile = dsmcls.ReplaceString(txt_LogoFile.Text.ToString());
			strOrderNum = dsmcls.ReplaceString(txt_OrderNum.Text.ToString());
			strFlag = dsmcls.ReplaceString(ddl_Flag.SelectedValue.ToString());
			//超级链接
			strStyle="0";
			if(rbn_Style2.Checked==true) strStyle="1";
			//执行更新
			dsoffcls.Offices_FriendLink_Update(strMid,strLinkName,strWebUrl,strLogoFile,strStyle,strFlag,strOrderNum);
			//输出提示
			Response.Write("<script>alert('操作成功！');location.href='Other_Friend.aspx';</script>");
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Page_Load is private and runs only because InitializeComponent subscribes it to the Load
		/// event before base.OnInit.
		/// </summary>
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
