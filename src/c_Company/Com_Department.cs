/*
 * Manages a company account's departments on one page: a list with a delete link on each row, plus
 * a form that adds a department. When the request carries Action=update and a Mid, the same form
 * edits that department instead. A first visit binds the list and then picks the form mode in
 * Operate_Form, and list postbacks run both again so the view follows the data. Adds and updates
 * go through CompanyDB and, on success, redirect to the bare page path. That drops Action and Mid
 * and returns the form to add mode. Deleting a department also sets Department to 0 on that
 * account's jobs that pointed to it.
 */
namespace DranoVio.c_Company
{
	using System;
	using System.Data;
#region Componets...
	using DranoVio.Components;
#endregion

	/// <summary>
	///		Com_Department 的摘要说明。
	/// </summary>
	public class Com_Department : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;
		protected System.Web.UI.WebControls.DataList lit_Department;
		protected System.Web.UI.WebControls.TextBox txt_DeName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_DeName;
		protected System.Web.UI.WebControls.TextBox txt_Linkman;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		/// <summary>
		/// Shared by all handlers; since a page object lives for one request, a new set is made
		/// each time.
		/// </summary>
		DranoVio.Components.Publics dobll = new DranoVio.Components.Publics();
		DranoVio.Components.Database usbll = new DranoVio.Components.Database();
		DranoVio.Components.CompanyDB dsbll = new DranoVio.Components.CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// Postbacks skip this block, so handlers that change data must rebind and reset
				// the form themselves.
				if (!Page.IsPostBack)
				{
					Member_Validate();
					Read_System();
					Page_Bind();
					Operate_Form();
				}
			}
		}

		/// <summary>
		/// 会员验证
		/// </summary>
		private void Member_Validate()
		{
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
		}

		/// <summary>
		/// 读取系统参数
		/// </summary>
		private void Read_System()
		{
			Systems bll = new Systems();
			System.Data.SqlClient.SqlDataReader dr = bll.System_Parameter_Title(pub_Subid);
			// Same site-state check as on the other company pages: when the site is closed, the
			// closing message is written and the request ends here.
			if (dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 绑定数据
		/// </summary>
		private void Page_Bind()
		{
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				// Redirect ends the request, so the session reads below never see null.
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strComid = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();
			//执行查询
			DataView myDataView = dsbll.Company_Department_List(strComid,strUsername);
			lit_Department.DataSource = myDataView;
			lit_Department.DataBind();
			// DataBind has already built the rows, so the view is not needed after this.
			myDataView.Dispose();
		}

		/// <summary>
		/// 下拉数据绑定
		/// </summary>
		protected void lit_Department_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only data rows carry the Orderid label and the delete link, so header, footer and
			// separator rows are left alone.
			if(e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType ==System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_Orderid = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Orderid");
				System.Web.UI.WebControls.LinkButton lbn_Delete = (System.Web.UI.WebControls.LinkButton) e.Item.FindControl("lbn_Delete");
				lbn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录！')");
				// Shows a 1-based position, not the department key: the third row displays 3
				// whatever its id is.
				lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex+1);
			}
		}

		/// <summary>
		/// 数据列表操作
		/// </summary>
		protected void lit_Department_ItemCommand(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strComid = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();
			// The clicked row's department key is taken from DataKeys at that row's ItemIndex.
			string key = lit_Department.DataKeys[e.Item.ItemIndex].ToString();
			string strSql;
#region Switch...
			switch(e.CommandName.ToString())
			{
				// Only Delete is handled; any other command just falls through to the rebind.
				case "Delete":
				dsbll.Company_Department_Delete(strComid,strUsername,key);
				// Runs after the delete: jobs of this account whose Department equals the removed
				// key are moved to 0.
				strSql = "Update [bst_Company_Job] Set Department=0 Where Comid="+strComid.ToString()+" And Username='"+strUsername.ToString().Replace("'","''")+"' And Department="+key.ToString();
				usbll.UpdateData(strSql);
				break;
			}
#endregion
			// Page_Load does not bind on postbacks, so both calls are made here to show the list
			// after the change and refill the form.
			Page_Bind();
			Operate_Form();
		}

		/// <summary>
		/// 判断操作类型
		/// </summary>
		private void Operate_Form()
		{
			//定义变量
			string stuMid = "0";
			string tmp_Action = "";
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strComid = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();
			if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
			{
				stuMid = dobll.ReplaceString(Request.Params["Mid"].ToString());
			}
			if(Request.Params["Action"]!=null)
			{
				tmp_Action = Request.Params["Action"].ToString();
			}
			// Only the exact lowercase value update gives edit mode; any other value, or no Action
			// at all, shows the add form.
			if(tmp_Action=="update")
			{
				pan_Add.Visible = false;
				pan_Update.Visible = true;
				lbl_Operate.Text = "修改部门";
				System.Data.SqlClient.SqlDataReader dr = dsbll.Company_Department_Read(strComid,strUsername,stuMid);
				// When no department matches Mid, edit mode is still shown, with whatever the
				// fields already hold.
				if (dr.Read())
				{
					txt_DeName.Text = dr["DeName"].ToString();
					txt_Linkman.Text = dr["Linkman"].ToString();
					txt_Phone.Text = dr["Phone"].ToString();
					txt_Email.Text = dr["Email"].ToString();
					dr.Close();
				}
			}
			else
			{
				pan_Add.Visible = true;
				pan_Update.Visible = false;
				lbl_Operate.Text = "新增部门";
			}
		}

		/// <summary>
		/// 保存添加部门
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string tmp_Result;
			string strComid = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();
			string txtDeName = dobll.ReplaceString(txt_DeName.Text.ToString());
			string txtLinkman = dobll.ReplaceString(txt_Linkman.Text.ToString());
			string txtPhone = dobll.ReplaceString(txt_Phone.Text.ToString());
			string txtEmail = dobll.ReplaceString(txt_Email.Text.ToString());
			// The code treats "0" as failure. Any other result reloads the bare path, which clears
			// the form and shows the new row in the list.
			tmp_Result = dsbll.Company_Department_Add(strComid,strUsername,txtDeName,txtLinkman,txtPhone,txtEmail);
			if (tmp_Result != "0")
			{
				Response.Redirect(Request.CurrentExecutionFilePath.ToString());
			}
			else
			{
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您填写的数据是否符合标准";
				return;
			}
		}

		/// <summary>
		/// 保存编辑的部门
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			//定义变量
			string stuMid = "0";
			//验证用户
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string tmp_Result;
			string strComid = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();
			// Mid is read from the request again on this postback; when it is missing, the update
			// is sent with "0".
			if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
			{
				stuMid = dobll.ReplaceString(Request.Params["Mid"].ToString());
			}
			string txtDeName = dobll.ReplaceString(txt_DeName.Text.ToString());
			string txtLinkman = dobll.ReplaceString(txt_Linkman.Text.ToString());
			string txtPhone = dobll.ReplaceString(txt_Phone.Text.ToString());
			string txtEmail = dobll.ReplaceString(txt_Email.Text.ToString());
			// Same result rule as adding: "0" shows the error label, and anything else reloads the
			// page in add mode.
			tmp_Result = dsbll.Company_Department_Update(strComid,strUsername,stuMid,txtDeName,txtLinkman,txtPhone,txtEmail);
			if (tmp_Result != "0")
			{
				Response.Redirect(Request.CurrentExecutionFilePath.ToString());
			}
			else
			{
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您填写的数据是否符合标准";
				return;
			}
		}
	}
}
