/*
 * Adds or edits one specialty category, depending on the Action query value. On the first load,
 * bst_Initialize shows the edit panel and fills the fields from the row named by Mid when Action
 * is "update", and shows the add panel otherwise. btn_Submit_Click adds and btn_Save_Click updates
 * through Systems; both then alert and return to the list page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class System_Specialty_Update : System.Web.UI.Page
	{
		protected Label                      lbl_Operate;
		protected TextBox                    txt_cnName;
		protected RequiredFieldValidator     rfv_cnName;
		protected TextBox                    txt_enName;
		protected RequiredFieldValidator     rfv_enName;
		protected TextBox                    txt_Orderid;
		protected RequiredFieldValidator     rfv_Orderid;
		protected RegularExpressionValidator rev_Orderid;
		protected Button                     btn_Submit;
		protected Label                      lbl_Error;
		protected Panel                      pan_Add;
		protected Button                     btn_Save;
		protected Panel                      pan_Update;
		protected HtmlInputHidden            hid_ParenMid;
		protected Publics           Public  = new Publics();
		protected Offices           Offices = new Offices();
		protected Database          data    = new Database();
		private Systems           Sys  = new Systems();


		private void Page_Load(object sender, System.EventArgs e)
		{
			cfg_Manage_Juris();
			if (!Page.IsPostBack)
			{
				bst_Initialize();
			}
		}


		#region 初始定义------------------------

		/// <summary>
		/// Uses the same "0105" permission as the list page.
		/// </summary>
		private void cfg_Manage_Juris()
		{
			//检查登录
			if ((Session["SuperName"]!=null) && (Session["SuperCode"]!=null) && (Session["SuperSet"]!=null)){
				string SuperName    = Session["SuperName"].ToString();
				string SuperCode    = Session["SuperCode"].ToString();
				string SuperSet     = Session["SuperSet"].ToString();
				if (Offices.Security_Manage_Valid(SuperName,SuperCode)){
					if (SuperSet.IndexOf("0105")<0){
						Response.Redirect("Error.aspx?Param=9001");
					}
				}else{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}else{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}

		#endregion




		#region 标题

		private void bst_Initialize()
		{
			string SqlStr;
			string Action = "";
			string Mid    = "0";
			if (Request.Params["Action"]!=null){Action=Request.Params["Action"].ToString();}
			// Mid stays "0" when the query value is missing or not numeric.
			if ((Request.Params["Mid"]!=null) && (Public.IsNumeric(Request.Params["Mid"].ToString()))){Mid=Public.ReplaceString(Request.Params["Mid"].ToString());}
			
			// Only the exact lowercase "update" selects edit mode.
			if (Action=="update"){
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text="编辑专业类别";
				SqlStr = "Select * From [bst_System_Specialty] Where Mid="+Mid.ToString();
				SqlDataReader MyData = data.ReaderRow(SqlStr);
				// If no row matches Mid, the fields stay empty.
				if (MyData!=null){
					txt_cnName.Text   = MyData["cnName"].ToString();
					txt_enName.Text   = MyData["enName"].ToString();
					txt_Orderid.Text  = MyData["Orderid"].ToString();
					MyData.Close();
				}
			}else{
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text="新增专业类别";	
			}
		}

		#endregion




		#region 专业管理

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string cnName,enName,Orderid;
			// Each value passes through Public.ReplaceString before Systems stores it.
			cnName   = Public.ReplaceString(txt_cnName.Text.ToString());
			enName   = Public.ReplaceString(txt_enName.Text.ToString());
			Orderid  = Public.ReplaceString(txt_Orderid.Text.ToString());
			Sys.System_Specialty_Add(cnName,enName,Orderid);
			Response.Write("<script>alert('操作成功！');location.href='System_Specialty.aspx';</script>");      
		}

		protected void btn_Save_Click(object sender, System.EventArgs e)
		{
			string Mid="0";
			string cnName,enName,Orderid;
			// Mid is read again from the query string, which the postback keeps, and not from a
			// form field.
			if ((Request.Params["Mid"]!=null) && (Public.IsNumeric(Request.Params["Mid"].ToString()))){Mid=Public.ReplaceString(Request.Params["Mid"].ToString());}
			cnName   = Public.ReplaceString(txt_cnName.Text.ToString());
			enName   = Public.ReplaceString(txt_enName.Text.ToString());
			Orderid  = Public.ReplaceString(txt_Orderid.Text.ToString());
			Sys.System_Specialty_Update(Mid,cnName,enName,Orderid);
			Response.Write("<script>alert('操作成功！');location.href='System_Specialty.aspx';</script>");    
		}

		#endregion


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
	}
}
