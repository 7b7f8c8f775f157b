/*
 * Lets a signed-in member list, add, edit and delete addon entries of one résumé, chosen by the
 * Resid query parameter. On the first request Page_Load checks login, applies the sub-site
 * settings and binds the entries in ShowResume. LoadData then checks that the résumé belongs to
 * the member and branches on Action. A delete runs at once and redirects, an update fills the edit
 * form from the entry named by Mid, and any other value shows the add form. btn_Submit_Click and
 * btn_Update_Click save through ResumeDB, stamp the update times, rebuild the HTML résumé and
 * redirect back to the list for the same Resid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using DranoVio.Components;
using Discuz.Common;
using Discuz.Entity;
using Discuz.Config;

namespace DranoVio.c_Resume 
{
	public class Res_Resume_Addons : Page 
	{
		/// <summary>
		/// Filled by LoadSubSystem from the WebName column; stays null when no parameter reader is
		/// returned.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Copied from session on every request and later passed as the skin argument when the HTML
		/// résumé is rebuilt.
		/// </summary>
		public string pub_Subid;

		#region 代码

		protected System.Web.UI.WebControls.DataList lit_MyAddons;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.DropDownList ddl_Topic;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Topic;
		protected System.Web.UI.WebControls.TextBox txt_AddonsDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_AddonsDesc;
		protected System.Web.UI.WebControls.CheckBox chk_State;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		/// <summary>
		/// pan_Add and pan_Update are switched by LoadData so that only one of them is visible at a
		/// time.
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;

		Publics dsql = new Publics();
		Database dbc = new Database();
		Systems syst = new Systems();
		ResumeDB RD = new ResumeDB();
   
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a Subid in session the request goes to the site index, and return keeps the
			// rest of Page_Load from running.
			if(Session["Subid"]==null){ Response.Redirect("../Index.aspx"); return; }
			pub_Subid = Session["Subid"].ToString();
			if (!Page.IsPostBack)
			{
				LoginState();
				LoadSubSystem();
				ShowResume();
				// LoadData runs after the list is bound; its delete branch and its failed
				// ownership check both leave the page by redirect.
				LoadData();
			} 
		}

		private void LoginState()
		{
			// Resid is carried into Prevurl, defaulting to "0", so that logging in returns to the
			// same résumé.
			string strResid = "0";
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				strResid = dsql.ReplaceString(Request.Params["Resid"].ToString());

			//登录验证
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + (Request.CurrentExecutionFilePath).ToString()+"?Resid="+strResid.ToString());
		}

		private void LoadSubSystem()
		{
			//子系统设置
			Systems SD = new Systems();
			SqlDataReader dr = SD.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				// The WebState value is compared as the text "False"; a closed sub-site gets its
				// CloseInfo text written and Response.End stops the request.
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		#endregion

		#region 简历管理
		/// <summary>
		/// 数据操作模块
		/// </summary>
		private void LoadData()
		{
			string strSQL;
			string action = "";
			string strState, perid, username;
			string resid = "0";
			string mid = "0";
			int residValue;
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				resid = dsql.ReplaceString(Request.Params["Resid"].ToString());
			// A Resid that is not an integer becomes "0" before it is placed unquoted in SQL; "0"
			// then normally fails the ownership check below.
			if (!int.TryParse(resid, out residValue))
				resid = "0";
			if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
				mid = dsql.ReplaceString(Request.Params["Mid"].ToString());
			if (Request.Params["Action"]!=null)
				action = Request.Params["Action"].ToString();

			//登录验证
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + (Request.CurrentExecutionFilePath).ToString()+"?Resid="+resid.ToString());
			perid = Session["Perid"].ToString();
			username = Session["perUsername"].ToString();
		
			// The résumé must exist under this member's Perid; otherwise the visitor goes to the
			// error page with Param=1001.
			strSQL ="Select Resid From [bst_Person_Resume] Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
			if(!dbc.ReaderFlag(strSQL))
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
				Response.End();
			}

			if (action == "delete")
			{
				//删除操作，并返回简历列表
				strState = RD.Person_Addons_Delete(perid,resid,mid);
				// Only a delete result of "1" triggers the follow-up updates, but every result
				// ends in the redirect back to the list.
				if (strState == "1")
				{
					//是否已经包含中文附加信息
					strSQL = "Select Mid From [bst_Person_Addons] Where Lang=1 And Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
					// StateAddons is cleared only when no Lang=1 entry remains; new entries are
					// always saved with lang "1" and set it back to 1.
					if(!dbc.ReaderFlag(strSQL))
					{
						strSQL = "Update [bst_Person_Resume] Set StateAddons=0 Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
						dbc.UpdateData(strSQL);
					}

					//更新简历刷新时间
					strSQL = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
					dbc.UpdateData(strSQL);

					strSQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + perid.ToString();
					dbc.UpdateData(strSQL);
					
					//自动生成当前简历HTML版
					string returnValue = RD.Build_HtmlResume(perid,resid,pub_Subid);
				}
				// The redirect keeps only Resid, so Action and Mid are dropped and the reloaded
				// page shows the add form.
				Response.Redirect(Request.CurrentExecutionFilePath + "?Resid=" + resid.ToString());
			}
			else if (action == "update")
			{
				pan_Add.Visible = false;
				pan_Update.Visible = true;
				lbl_Operate.Text = "修改附加信息";

				SqlDataReader dr_List = RD.Person_Addons_Read(perid,resid,mid);
				// Unlike the settings reader, this reader is advanced with Read; if no entry
				// matches, the edit form stays empty.
				if (dr_List.Read())
				{                            
					// DBNull.Value.ToString() is the empty string, so an empty Topic leaves the
					// dropdown selection unchanged.
					if (dr_List["Topic"].ToString()!= System.DBNull.Value.ToString())
						ddl_Topic.SelectedValue = dr_List["Topic"].ToString();

					txt_AddonsDesc.Text= dr_List["AddonsDesc"].ToString();
					// Both "1" and "True" count as checked, covering an integer or a bit State
					// column.
					chk_State.Checked = (dr_List["State"].ToString()=="1" || dr_List["State"].ToString()=="True");

				}
				dr_List.Close();
			}
			else
			{
				pan_Add.Visible = true;
				pan_Update.Visible = false;
				lbl_Operate.Text = "新增附加信息";
			}
		}
      
		private void ShowResume()
		{
			string perid;
			string resid = "0";
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				resid = dsql.ReplaceString(Request.Params["Resid"].ToString());
			//登录验证
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + (Request.CurrentExecutionFilePath).ToString()+"?Resid="+resid.ToString());
			perid = Session["Perid"].ToString();

			//取得设置项目
			DataView dv_MyAddons = RD.Person_Addons_List(perid,resid,"1");
			lit_MyAddons.DataSource =dv_MyAddons;
			lit_MyAddons.DataBind();
			dv_MyAddons.Dispose();
		}

		protected void lit_MyAddons_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
				Label lbl_Topic = (Label)e.Item.FindControl("lbl_Topic");

				// Column 3 holds the topic code, which Person_AddonsTopic turns into display text.
				string topic = ((DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString();

				// Numbering starts at 1 from the zero-based ItemIndex, so the third row shows 3.
				lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex + 1);
				lbl_Topic.Text = dsql.Person_AddonsTopic(topic);
			}
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string perid,username;
			string resid = "0";
			string strSQL, strState;
			string skinid;
			int residValue;
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			resid = dsql.ReplaceString(Request.Params["Resid"].ToString());
			if (!int.TryParse(resid, out residValue))
				resid = "0";
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + (Request.CurrentExecutionFilePath).ToString()+"?Resid="+resid.ToString());
			perid = Session["Perid"].ToString();
			username = Session["perUsername"].ToString();
			skinid = pub_Subid;

			string topic = dsql.ReplaceString(ddl_Topic.SelectedValue.ToString());
			string addonsdesc = dsql.ReplaceRichString(txt_AddonsDesc.Text.ToString());
			// Every entry added here is saved with lang "1".
			string lang = "1";
			string state = "1";
			if (chk_State.Checked ==false)
			{
				state = "0";
			}

			//保存操作，并返回简历列表
			strState = RD.Person_Addons_Add(perid,username,resid,topic,addonsdesc,lang,state);
			// Any result other than "0" counts as saved, unlike the delete path, which tests for
			// "1".
			if (strState != "0")
			{
				//更新简历刷新时间
				strSQL = "Update [bst_Person_Resume] Set StateAddons=1,UpdateDate=Getdate() Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
				dbc.UpdateData(strSQL);

				strSQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + perid.ToString();
				dbc.UpdateData(strSQL);
				
				//自动生成当前简历HTML版
				string returnValue = RD.Build_HtmlResume(perid,resid,skinid);
				// Redirecting with only Resid reloads the page as a plain request, which rebinds
				// the list and shows the add form again.
				Response.Redirect(Request.CurrentExecutionFilePath + "?Resid=" + resid.ToString());
			}
			else
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
		}
      
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			string perid,username;
			string resid = "0";
			string mid = "0";
			string strSQL, strState;
			string skinid;
			int residValue;
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			resid = dsql.ReplaceString(Request.Params["Resid"].ToString());
			if (!int.TryParse(resid, out residValue))
				resid = "0";
			// Mid is read from the query string, which the postback keeps because the form posts
			// back to the same URL.
			if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
			mid = dsql.ReplaceString(Request.Params["Mid"].ToString());
			//验证
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + (Request.CurrentExecutionFilePath).ToString()+"?Resid="+resid.ToString());
			perid = Session["Perid"].ToString();
			username = Session["perUsername"].ToString();
			skinid = pub_Subid;

			string topic = dsql.ReplaceString(ddl_Topic.SelectedValue.ToString());
			string addonsdesc = dsql.ReplaceRichString(txt_AddonsDesc.Text.ToString());
			string state = "1";
			if (chk_State.Checked ==false)
			{
				state = "0";
			}

			//更新操作，并返回简历列表
			strState = RD.Person_Addons_Update(perid,username,resid,mid,topic,addonsdesc,state);
			if (strState != "0")
			{
				//更新简历刷新时间
				strSQL = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
				dbc.UpdateData(strSQL);

				strSQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + perid.ToString();
				dbc.UpdateData(strSQL);
				
				//自动生成当前简历HTML版
				string returnValue = RD.Build_HtmlResume(perid,resid,skinid);
				// As after adding, the redirect drops Action and Mid so the page returns to
				// list-and-add mode.
				Response.Redirect(Request.CurrentExecutionFilePath + "?Resid=" + resid.ToString());
			}
			else
				lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
		}
		#endregion
	}
}
