/*
 * Adds or edits an administrator group through one form. Every request, postbacks included, first
 * passes CheckLogin, which needs a valid session and 1202 in SuperSet. On the first load,
 * GroupInformation shows either the add panel or, for Action=update, the update panel filled with
 * the group's name and ticked settings. btn_Submit_Click inserts a new group and btn_Save_Click
 * rewrites an existing one. Both build the same comma-separated Setting string and send the
 * browser back to Security_Group.aspx through a script alert.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Security_Group_Update 的摘要说明。
	/// </summary>
	public class Security_Group_Update : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_GroupName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_GroupName;
		protected System.Web.UI.WebControls.CheckBoxList chk_Setting;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Save;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All2;
		protected System.Web.UI.WebControls.Panel pan_Update;

		private DranoVio.Components.Publics pub = new DranoVio.Components.Publics();
		private DranoVio.Components.Offices off = new DranoVio.Components.Offices();
		private DranoVio.Components.Systems sys = new DranoVio.Components.Systems();
		private DranoVio.Components.Database dataBase = new DranoVio.Components.Database();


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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


		/// <summary>
		/// 页面初始化函数
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs before the IsPostBack test so the submit and save postbacks are checked as
			// well.
			CheckLogin();
			if (!Page.IsPostBack)
			{
				GroupInformation();
			}		
		}


		/// <summary>
		/// 验证操作权限
		/// </summary>
		private void CheckLogin()
		{
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string SuperName = Session["SuperName"].ToString();
				string SuperCode = Session["SuperCode"].ToString();
				string SuperSet  = Session["SuperSet"].ToString();

				if (!off.Security_Manage_Valid(SuperName,SuperCode))
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");	
				}
				else
				{
					if (SuperSet.IndexOf("1202")<0)
					{
						Response.Redirect("Error.aspx?Param=9001");
					}
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}
        

		/// <summary>
		/// 详细资料
		/// </summary>
		private void GroupInformation()
		{
			string Action="";
			string Mid="0";
			
			if (Request.Params["Action"] !=null) Action=Request.Params["Action"].ToString();
			// A missing or non-numeric Mid stays "0".
			if (Request.Params["Mid"] !=null && pub.IsNumeric(Request.Params["Mid"].ToString())) Mid=pub.ReplaceString(Request.Params["Mid"].ToString());

			// Any other Action value, or none at all, opens the add form.
			if (Action=="update")
			{
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text="编辑管理组";

                string sqlText="Select Mid,GroupName,Setting,UpdateDate From [bst_Security_Group] Where Mid="+Mid.ToString();
				SqlDataReader reader = dataBase.ReaderRows(sqlText);
				// If no group has this Mid, the name stays empty and no box is ticked.
				if (reader.Read())
				{
					txt_GroupName.Text=reader["GroupName"].ToString();
					string Setting=reader["Setting"].ToString();
					// A box is ticked when its value appears anywhere in the stored string; for
					// example, value 1202 is ticked for "1202,0100".
					for (int i=0;i<chk_Setting.Items.Count;i++) if (Setting.IndexOf(chk_Setting.Items[i].Value.ToString())>=0) chk_Setting.Items[i].Selected=true;
				}
				reader.Close();
			}
			else
			{
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text="新增管理组";
			}
		}


		/// <summary>
		/// 新增管理组
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strSql;
			string GroupName=pub.ReplaceString(txt_GroupName.Text.ToString());
			string Setting="";
			int intI;
			// Each selected value gets a leading comma, so ticking two boxes gives ",1202,1203".
			for (intI=0; intI<chk_Setting.Items.Count; intI++) if (chk_Setting.Items[intI].Selected) Setting=Setting+","+chk_Setting.Items[intI].Value.ToString();
			// Appended whatever is ticked, so every saved group carries 0100 through 1300 in steps
			// of 100.
			Setting=Setting+",0100,0200,0300,0400,0500,0600,0700,0800,0900,1000,1100,1200,1300";		//-固定权限
			// Drops the leading comma: ",1202,0100,...,1300" becomes "1202,0100,...,1300"; with
			// the fixed codes appended, the string is always longer than one character.
			if (Setting.Length>1) Setting=Setting.Substring(1);

			strSql="Insert Into [bst_Security_Group] (GroupName,Setting,UpdateDate) values ('"+GroupName+"','"+Setting+"',Getdate())";
			dataBase.UpdateData(strSql);
			Response.Write("<script>alert('操作成功！');location.href='Security_Group.aspx';</script>");
		}


		protected void btn_Save_Click(object sender, System.EventArgs e)
		{
			string strSql;
			string Mid="0";
			// Mid is read again from the request on the postback; if it is absent or non-numeric,
			// both updates target Mid 0.
			if (Request.Params["Mid"] !=null && pub.IsNumeric(Request.Params["Mid"].ToString())) Mid=pub.ReplaceString(Request.Params["Mid"].ToString());

			string GroupName=pub.ReplaceString(txt_GroupName.Text.ToString());
			string Setting="";
			int intI;
			for (intI=0; intI<chk_Setting.Items.Count; intI++) if (chk_Setting.Items[intI].Selected) Setting=Setting+","+chk_Setting.Items[intI].Value.ToString();
			Setting=Setting+",0100,0200,0300,0400,0500,0600,0700,0800,0900,1000,1100,1200,1300";		//-固定权限
			if (Setting.Length>1) Setting=Setting.Substring(1);

			strSql="Update [bst_Security_Group] Set GroupName='"+GroupName+"',Setting='"+Setting+"',UpdateDate=Getdate() Where Mid="+Mid.ToString();
			dataBase.UpdateData(strSql);
            
			// Copies the new Setting onto every manager whose Groupid is this group, so their
			// permissions follow the group without a separate step.
			strSql="Update [bst_Security_Manage] Set Setting='"+Setting+"' Where Groupid="+Mid.ToString();
			dataBase.UpdateData(strSql);
            
			// The script shows an alert in the browser and then loads the list page, so the form
			// is not shown again.
			Response.Write("<script>alert('操作成功！');location.href='Security_Group.aspx';</script>");
		}
	}

}
