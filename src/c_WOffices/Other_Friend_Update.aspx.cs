/*
 * Serves a back-office form that adds or edits one partner link record for the logged-in sub-site.
 * Each request first passes the session checks in Page_Load and System_Subweb_Valid, which send
 * the browser to Login.aspx on failure. On the first, non-postback load, Link_Show reads the
 * Action and Mid request values and shows either the add panel or the update panel, filling the
 * update form from Offices_FriendLink_Read. The add button inserts a record through
 * Offices_FriendLink_Add and the save button rewrites the record named by Mid through
 * Offices_FriendLink_Update; both then send the browser back to Other_Friend.aspx.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Other_Friend_Update : System.Web.UI.Page
	{

		#region 控件申明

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

		#endregion


		#region 通用申明

		/// <summary>
		/// Sub-site ID copied from Session["Subid"] on every load; btn_Submit_Click passes it as
		/// the owner of a new record.
		/// </summary>
		public string pub_Subid;		

		//申明类
		Publics bc = new Publics();

		Offices myoffices = new Offices();
	
		#endregion


		#region 系统自动生成的代码

		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs, so the handler is in
		/// place for this request's Load event.
		/// </summary>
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

		#region 页面载入、权限检查
		/// <summary>
		/// Runs on every request, postbacks included, so the session checks happen before any
		/// button handler. Response.Redirect ends the response, so Subid's ToString is not reached
		/// when the session value is missing.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//系统页面权限设置[开始]
			if (Session["Subid"] == null)
				Response.Redirect("Login.aspx");	

			//操作权限
			pub_Subid = Session["Subid"].ToString();

			//分站用户权限检查
			System_Subweb_Valid();
			// Fills the form only on the first load; on postback the controls keep the user's
			// edits, which the click handlers read and which must not be overwritten first.
			if(!Page.IsPostBack)
			{
				//显示操作表单
				Link_Show();	
			}
		}
		#endregion

		#region 分站用户权限检查
		/// <summary>
		/// Both SuperName and Subid must be in the session and accepted by
		/// Offices.System_Subweb_Valid; every other case redirects to Login.aspx.
		/// </summary>
		private void System_Subweb_Valid()
		{

			if (Session["SuperName"] != null && Session["Subid"] != null)
			{				
				string subname = Session["SuperName"].ToString();
									
				string subid = Session["Subid"].ToString();
										
				if (!myoffices.System_Subweb_Valid(subname,subid))
				{
					Response.Redirect("Login.aspx");
				}
				else
				{          
									   
				}
			}
			else
			{
				Response.Redirect("Login.aspx"); 
			}
				
		}
		#endregion


		#region 载入操作表单
		private void Link_Show()
		{
			string tmaction="";

			// Stays "0" when Mid is absent or bc.IsNumeric rejects it, so the read below then
			// looks up ID 0.
			string tmmid = "0";

			//读取动作
			if(Request.Params["Action"] != null)
			{
				tmaction = Request.Params["Action"].ToString();
			}

			//读取ID
			if(Request.Params["Mid"] != null && bc.IsNumeric(Request.Params["Mid"].ToString()))
			{
				tmmid = bc.ReplaceString(Request.Params["Mid"].ToString());
			}
			
			// Only the exact, case-sensitive value "update" selects edit mode; any other Action,
			// or none, shows the add panel.
			if(tmaction=="update")
			{
				pan_Add.Visible = false;
				pan_Update.Visible = true;
				lbl_Operate.Text="编辑合作伙伴";


				//修改模式读取数据
				SqlDataReader dr = myoffices.Offices_FriendLink_Read(tmmid);
				if (dr.Read())
				{
					string tmlogofile = dr["LogoFile"].ToString();

					txt_LinkName.Text=dr["LinkName"].ToString();
					txt_WebUrl.Text = dr["WebUrl"].ToString();
					txt_LogoFile.Text = tmlogofile;

					txt_OrderNum.Text = dr["OrderNum"].ToString();
					// The stored Flag must match an item value in ddl_Flag, because ASP.NET
					// rejects a SelectedValue that is not in the list.
					ddl_Flag.SelectedValue = dr["Flag"].ToString();

					// Style1 is checked as the default and Style2 overrides it only for a stored
					// Style of "1"; btn_Save_Click maps the buttons back the same way.
					rbn_Style1.Checked=true;
					if(dr["Style"].ToString()=="1")
					rbn_Style2.Checked=true;


					// Sets the preview image only when a logo file name is stored, resolving it
					// under the link upload folder.
					if(tmlogofile.Length > 0)
						img_Logo.Src="../UploadFiles/Other/Link/" + tmlogofile.ToString();
					
				}
				// Closes the reader whether or not a row was found; with no row the update form
				// stays empty.
				dr.Close();				
			}
			else
			{
				pan_Add.Visible = true;
				pan_Update.Visible = false;
				lbl_Operate.Text="新增合作伙伴";
			}

		}
		#endregion

		#region 提交表单
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			//--------------取数据-------------------//
			//机构ID，UID
			string tminstituteid = this.pub_Subid;
			
			// Passes the fixed value "0" as the fourth argument of Offices_FriendLink_Add for
			// records created on this page.
			string tminterid="0";

			string tmlinkname = bc.ReplaceString(txt_LinkName.Text.ToString());

			string tmweburl = bc.ReplaceString(txt_WebUrl.Text.ToString());

			string tmlogofile = bc.ReplaceString(txt_LogoFile.Text.ToString());

			string tmstyle,tmflag;

			string tmordernum = bc.ReplaceString(txt_OrderNum.Text.ToString());


			tmflag = bc.ReplaceString(ddl_Flag.SelectedValue.ToString());


			// Style is "0" unless the second radio button is checked; for example, Style2 checked
			// gives "1".
			tmstyle="0";
			if (rbn_Style2.Checked == true)
			{
				tmstyle="1";
			}


			//添加数据库
			myoffices.Offices_FriendLink_Add(tminstituteid,tmlinkname,tmweburl,tminterid,tmlogofile,tmstyle,tmflag,tmordernum);
		
			// Writes a script that shows an alert and then navigates to the list page in the
			// browser; there is no server-side redirect.
			Response.Write("<script>alert('操作成功！');location.href='Other_Friend.aspx';</script>");
		}
		#endregion

		#region 保存表单
		protected void btn_Save_Click(object sender, System.EventArgs e)
		{
			// Reads Mid again from the request, because the ID Link_Show used was a local and is
			// not kept across the postback; a missing or non-numeric Mid gives "0".
			string tmmid="0";
			
			//读取ID
			if(Request.Params["Mid"] != null && bc.IsNumeric(Request.Params["Mid"].ToString()))
			{
				tmmid = bc.ReplaceString(Request.Params["Mid"].ToString());
			}



			//--------------取数据-------------------//
			string tmlinkname = bc.ReplaceString(txt_LinkName.Text.ToString());

			string tmweburl = bc.ReplaceString(txt_WebUrl.Text.ToString());

			string tmlogofile = bc.ReplaceString(txt_LogoFile.Text.ToString());

			string tmstyle,tmflag;


			string tmordernum = bc.ReplaceString(txt_OrderNum.Text.ToString());


			tmflag = bc.ReplaceString(ddl_Flag.SelectedValue.ToString());


			tmstyle="0";
			if (rbn_Style2.Checked == true)
			{
				tmstyle="1";
			}

			//更新数据库
			myoffices.Offices_FriendLink_Update(tmmid,tmlinkname,tmweburl,tmlogofile,tmstyle,tmflag,tmordernum);
		
			//保存成功，返回列表页面
			Response.Write("<script>alert('操作成功！');location.href='Other_Friend.aspx';</script>");
		}
		#endregion


	}
}
