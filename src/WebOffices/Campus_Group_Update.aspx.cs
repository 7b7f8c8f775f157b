/*
 * Serves one form that either adds a campus service group or edits one. Action=update in the query
 * string selects edit mode, and Levelid selects the record. On the first GET, Campus_Opera shows
 * the matching panel and, in edit mode, fills the fields from the stored row. The add panel's
 * btn_Submit goes through Campus_Service_Add, and the edit panel's btn_Save goes through
 * Campus_Service_Update. Both handlers collect the same fields and join the checked settings into
 * one comma list. The "0407" permission check runs on every request.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI;
	using DranoVio.Components;

	public class Campus_Group_Update : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.TextBox txt_ServiceName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ServiceName;
		protected System.Web.UI.WebControls.TextBox txt_Terms;
		protected System.Web.UI.WebControls.DropDownList ddl_TermUnit;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Terms;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Terms;
		protected System.Web.UI.WebControls.TextBox txt_Currencys;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Currencys;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Currencys;
		protected System.Web.UI.WebControls.TextBox txt_StudentNum;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_StudentNum;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_StudentNum;
		protected System.Web.UI.WebControls.TextBox txt_Memo;
		protected System.Web.UI.WebControls.CheckBoxList chk_Setting;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.Panel pan_Add ;
		protected System.Web.UI.WebControls.Button btn_Save;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.Label lbl_Error;
		Publics DT = new Publics();
		Offices Office = new Offices();
		Database SqlRow = new Database();
		CampusDB Campus = new CampusDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs before the IsPostBack test, so submits are authorised as well as the first
			// load.
			Security_ManageName();
			if (Page.IsPostBack==false)
			{
				Campus_Opera();
			}
		}
		
		//根据后台管理员的编号和密码验证后台管理员权限
		private void Security_ManageName()
		{
			//职位管理员信息验证
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string superName = Session["SuperName"].ToString();
				string superCode = Session["SuperCode"].ToString();
				string superSet = Session["SuperSet"].ToString();
				if(Office.Security_Manage_Valid(superName,superCode))
				{if(superSet.IndexOf("0407")<0) Response.Redirect("Error.aspx?Param=9001");}
			else
			{Session.Abandon();Response.Redirect("Login.aspx");}
			}
			else
			{Session.Abandon();Response.Redirect("Login.aspx");}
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
		
		//判断是新增，还是修改信息
		private void Campus_Opera()
		{
			string sAction = "";
			string sLevelid="0";
			
			if(Request.Params["Action"]!=null)
				sAction = Request.Params["Action"].ToString();
			// A non-numeric Levelid is ignored and "0" is used instead.
			if( Request.Params["Levelid"]!=null && DT.IsNumeric(Request.Params["Levelid"].ToString()) )
				sLevelid= DT.ReplaceString(Request.Params["Levelid"].ToString());
			// Any Action other than "update", including none, shows the add panel.
			if(sAction=="update")
			{
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text = "编辑院校组";
			
				SqlDataReader sdr = Campus.Campus_Service_Read(sLevelid);
				if (sdr.Read())
				{	
					txt_ServiceName.Text = sdr["ServiceName"].ToString();
					txt_Terms.Text = sdr["Terms"].ToString();
					string setting = sdr["Setting"].ToString();
					for(int i=0;i<chk_Setting.Items.Count;i++)
					{
						// A setting box is pre-checked when its value is found by a plain
						// substring test in the stored comma list.
						if (setting.IndexOf(chk_Setting.Items[i].Value.ToString())>=0)
							chk_Setting.Items[i].Selected = true;
					}
					string termUnit = sdr["TermUnit"].ToString();
					// The dropdown is left at its default when the stored unit reads back as
					// DBNull's string form.
					if (termUnit!=System.DBNull.Value.ToString())
						ddl_TermUnit.SelectedValue = termUnit;
					txt_Currencys.Text = sdr["Currencys"].ToString();
					txt_StudentNum.Text = sdr["StudentNum"].ToString();
					txt_Memo.Text = sdr["Memo"].ToString();
				}
				sdr.Close();
			}
			else
			{
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text = "新增院校组";
			}
		}
		
				
		//新增数据
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string myReturn;
			string serviceName = DT.ReplaceString(txt_ServiceName.Text.ToString());
			string setting ;
			string terms = DT.ReplaceString(txt_Terms.Text.ToString());
			string termUnit = DT.ReplaceString(ddl_TermUnit.SelectedValue.ToString());
			string currencys = DT.ReplaceString(txt_Currencys.Text.ToString());
			string studentNum = DT.ReplaceString(txt_StudentNum.Text.ToString());
			// The memo goes through ReplaceRichString, while every other field goes through
			// ReplaceString.
			string memo = DT.ReplaceRichString(txt_Memo.Text.ToString());
		
			setting ="";
			for(int i=0;i<chk_Setting.Items.Count;i++)
			{
				if (chk_Setting.Items[i].Selected) setting = setting+","+chk_Setting.Items[i].Value.ToString();
			}
			// Strips the leading comma from the joined values, so two checked items become "x,y".
			// With nothing checked the string stays empty.
			if(setting.Length>1) setting=setting.Substring(1);
	
			myReturn = Campus.Campus_Service_Add(serviceName,setting,terms,termUnit,currencys,studentNum,memo);
			// Campus_Service_Add signals failure with "0"; any other return counts as success and
			// sends the browser back to the group list.
			if(myReturn != "0")
				Response.Write("<script>alert('操作成功！');location.href='Campus_Group.aspx';</script>");
			else
				lbl_Error.Text = "操作失败！请检测您的数据是否合法";
		
		}
		
		//修改数据
		protected void btn_Save_Click(object sender, System.EventArgs e)
		{
			string sLevelid = "0";
			// A postback keeps the page's query string, so Levelid is read again here to target
			// the same record.
			if( Request.Params["Levelid"]!=null && DT.IsNumeric(Request.Params["Levelid"].ToString()) )
				sLevelid= DT.ReplaceString(Request.Params["Levelid"].ToString());
			string myReturn;
			string serviceName = DT.ReplaceString(txt_ServiceName.Text.ToString());
			string setting ;
			string terms = DT.ReplaceString(txt_Terms.Text.ToString());
			string termUnit = DT.ReplaceString(ddl_TermUnit.SelectedValue.ToString());
			string currencys = DT.ReplaceString(txt_Currencys.Text.ToString());
			string studentNum = DT.ReplaceString(txt_StudentNum.Text.ToString());
			string memo = DT.ReplaceRichString(txt_Memo.Text.ToString());
		
			setting ="";
			for(int i=0;i<chk_Setting.Items.Count;i++)
			{
				if (chk_Setting.Items[i].Selected) setting = setting+","+chk_Setting.Items[i].Value.ToString();
			}
			if(setting.Length>1) setting=setting.Substring(1);

			myReturn = Campus.Campus_Service_Update(sLevelid,serviceName,setting,terms,termUnit,currencys,studentNum,memo);
			// Here success must be exactly "1", unlike the add handler, which accepts anything
			// other than "0".
			if(myReturn == "1")
				Response.Write("<script>alert('操作成功！');location.href='Campus_Group.aspx';</script>");
			else
				lbl_Error2.Text = "操作失败！请检测您的数据是否合法";
		}

	}
}
