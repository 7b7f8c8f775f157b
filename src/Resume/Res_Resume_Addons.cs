/*
 * Serves a page where a signed-in person lists, adds, edits and deletes the add-on entries of one
 * of their resumes. On the first request, Page_Load checks the session, reads the site state and
 * name, and binds the existing entries. Addons_Action then reads Resid, Mid and Action from the
 * request and either deletes an entry and redirects, fills the edit panel, or shows the add panel.
 * The two buttons post back, save through ResumeDB, bump the resume and account update dates,
 * rebuild the resume HTML and redirect to the same page with the Resid. Each method reads Resid
 * and Perid again from the request and session instead of sharing them through fields.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Resume
{
	/// <summary>
	/// 简历操作_附加信息
	/// </summary>
	public class Res_Resume_Addons : System.Web.UI.Page
	{
		protected DataList	lit_MyAddons ;
		protected Label	lbl_Operate ;
		protected DropDownList	ddl_Topic ;
		protected RequiredFieldValidator	rfv_Topic ;
		protected TextBox	txt_AddonsDesc ;
		protected RequiredFieldValidator	rfv_AddonsDesc ;
		protected CheckBox	chk_State ;
		protected Button	btn_Submit ;
		protected Label	lbl_Error ;
		protected Panel	pan_Add ;
		protected Button	btn_Update ;
		protected Label	lbl_Error2 ;
		protected Panel	pan_Update ;

		//页面安全类声明
		Publics dsmPub = new Publics() ;
		/// <summary>
		/// Set from the WebName column in WebPath_Read; it stays null when the parameter reader is
		/// null.
		/// </summary>
		public	string	pub_WebName ;
		//数据库类声明
		Database	data = new Database() ;
		//系统参数类声明
		Systems	Syst = new Systems() ;

		//简历数据库
		ResumeDB resData = new ResumeDB() ;

		protected void Page_Load(object sender, EventArgs e)
		{
			// Setup runs only on the first request; on a postback only the clicked button's
			// handler does work.
			if (!this.Page.IsPostBack)
			{
				Check_Users() ;				//检查用户
				WebPath_Read() ;			//获取站点名称
				Resume_Addons_List() ;	//成功附加信息列表
				// Runs after the list is bound; for a delete it redirects, so the new request
				// rebinds the list without the removed entry.
				Addons_Action() ;		//附加信息操作
			}
		}

		/// <summary>
		/// 检查用户。
		/// </summary>
		/// <returns>
		/// void
		/// </returns>
		private void Check_Users()
		{
			// Resid only feeds the return URL for the login page; a missing or empty value becomes
			// "0".
			string Resid		= "0" ;
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid = dsmPub.ReplaceString(Request.Params["Resid"].ToString());
			// Both session keys must be present; Response.Redirect ends the response, so the later
			// steps in Page_Load do not run for a signed-out user.
			if (Session["Perid"]==null || Session["perUsername"]==null )
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
		}

		/// <summary>
		/// 检查编号是否为数字。
		/// </summary>
		/// <returns>
		/// string
		/// </returns>
		private string Check_Id(string Id)
		{
			long	n ;
			// Any text that parses as a 64-bit integer comes back unchanged, so "42" stays "42"
			// while "4a" becomes "0"; callers splice the result into SQL text as a number.
			if (long.TryParse(Id, out n))
				return Id ;
			return "0" ;
		}

		/// <summary>
		/// 获取网站信息。
		/// </summary>
		/// <returns>
		/// void
		/// </returns>
		private void WebPath_Read()
		{
			int	 n = 0 ;
			//读取系统参数
			Systems	Syst = new Systems() ;
			SqlDataReader	dr = Syst.System_Parameter_Title(n.ToString()) ;
			if (dr!=null)
			{
				//站点是否开通
				if (dr["WebState"].ToString()=="False")
				{
					// When the site is closed, the stored closing text becomes the response. The
					// reader is closed before Response.End because End stops the page, and the
					// later Close would never run.
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString() ;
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
		/// 附加信息操作。
		/// </summary>
		/// <returns>
		/// void
		/// </returns>
		private void Addons_Action()
		{
			string	Lang		= "0" ;
			string	SqlString ;
			string	Action		= "" ;
			string	sqlErr,Perid,Perusername,Htmfiles ;
			string	Resid		= "0" ;
			string	Mid			= "0" ;
			// Resid and Mid both pass through ReplaceString and then Check_Id, so a non-numeric
			// value becomes "0" before it reaches any query.
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid = Check_Id(dsmPub.ReplaceString(Request.Params["Resid"].ToString()));
			if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
				Mid = Check_Id(dsmPub.ReplaceString(Request.Params["Mid"].ToString()));
			// Action is compared exactly: only "delete" and "update" pick a branch, and anything
			// else, including a missing value, shows the add panel.
			if (Request.Params["Action"]!=null)
				Action = Request.Params["Action"].ToString();
			if (Session["Perid"]==null || Session["perUsername"]==null )
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			Perid = Session["Perid"].ToString() ;
			Perusername = Session["perUsername"].ToString() ;

			//检测用户简历Resid
			SqlString = "Select Resid From [bst_Person_Resume] Where Perid="+Perid+" And Resid="+Resid+"" ;
			// ReaderFlag is false when no resume row matches both this person and the Resid, so a
			// Resid that isn't one of this person's resumes goes to the error page before any
			// delete or read by Mid.
			if (data.ReaderFlag(SqlString)==false)
			{
				Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx") ;
				Response.End();
			}

			if (Action=="delete")
			{
				//删除附加信息
				sqlErr = resData.Person_Addons_Delete(Perid,Resid,Mid) ;
				// Only a result of "1" counts as a deletion; any other value skips the bookkeeping
				// but still redirects back to the list.
				if (sqlErr=="1")
				{
					// If no Lang=1 add-on rows remain for this resume, StateAddons is set back to
					// 0, the reverse of the 1 that btn_Submit_Click sets after an add.
					SqlString = "Select Mid From [bst_Person_Addons] Where Lang=1 And Perid="+Perid+" And Resid="+Resid+"" ;
					if (data.ReaderFlag(SqlString)==false)
					{
						SqlString = "Update [bst_Person_Resume] Set StateAddons=0 Where Perid="+Perid+" And Resid="+Resid+"" ;
						data.UpdateData(SqlString) ;
					}
					SqlString = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+Perid+" And Resid="+Resid+"" ;
					data.UpdateData(SqlString) ;
					SqlString = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+Perid+"" ;
					data.UpdateData(SqlString) ;
					Htmfiles = resData.Build_HtmlResume(Perid,Resid,Lang)	;
				}
				// The redirect keeps only Resid and drops Action and Mid, so a browser refresh
				// does not repeat the delete.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString()) ;
			}
			else if (Action=="update")
			{
				//修改附加信息
				pan_Add.Visible = false ;
				pan_Update.Visible = true ;
				lbl_Operate.Text = "修改附加信息" ;
				// When the read returns no row, the form keeps its empty defaults while the update
				// panel is still shown.
				SqlDataReader dr = resData.Person_Addons_Read(Perid,Resid,Mid) ;
				if (dr.Read())
				{
					// DBNull.Value.ToString() is the empty string, so a NULL or empty Topic leaves
					// the drop-down at its default selection.
					if (dr["Topic"].ToString()!=DBNull.Value.ToString())
						ddl_Topic.SelectedValue = dr["Topic"].ToString() ;
					txt_AddonsDesc.Text = dr["AddonsDesc"].ToString() ;
					// Both "1" and "True" tick the box, which covers an integer or a bit column;
					// "0", "False" or NULL leave it clear.
					chk_State.Checked = (dr["State"].ToString()=="1" || dr["State"].ToString()=="True") ;
				}
				dr.Close() ;
			}
			else
			{
				//新增附加信息
				pan_Add.Visible = true ;
				pan_Update.Visible = false ;
				lbl_Operate.Text = "新增附加信息" ;
			}
		}

		/// <summary>
		/// 成功附加信息列表。
		/// </summary>
		/// <returns>
		/// void
		/// </returns>
		private void Resume_Addons_List()
		{
			string	Resid			= "0" ;
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid = dsmPub.ReplaceString(Request.Params["Resid"].ToString());
			if (Session["Perid"]==null || Session["perUsername"]==null )
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			string Perid = Session["Perid"].ToString() ;
			//获取简历附加信息列表
			DataView dv = resData.Person_Addons_List(Perid,Resid,"1") ;
			lit_MyAddons.DataSource = dv ;
			lit_MyAddons.DataBind() ;
			dv.Dispose() ;
		}

		/// <summary>
		/// Numbers each data row from 1 and turns the stored topic code into display text through
		/// Person_AddonsTopic.
		/// </summary>
		protected void lit_MyAddons_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row or these labels, so only items
			// and alternating items are filled.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{
				Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid") ;
				Label lbl_Topic = (Label)e.Item.FindControl("lbl_Topic") ;
				
				// The topic code is taken by position as the fourth column, so the column order
				// returned by Person_Addons_List must keep it there.
				string Dic	= ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString() ;
				// ItemIndex counts from 0, so the first row shows 1.
				lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex+1);
				lbl_Topic.Text = dsmPub.Person_AddonsTopic(Dic) ;
			}
		}

		protected void btn_Submit_Click(object sender, EventArgs e)
		{
			string	Lang	 = "0" ;
			string	Htmfiles,Perid,Perusername;
			string	Resid			= "0" ;
			// New entries are stored with state "1", while the checkbox controls the separate
			// display value.
			string	wState		= "1" ;
			
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid = Check_Id(dsmPub.ReplaceString(Request.Params["Resid"].ToString()));
			if (Session["Perid"]==null || Session["perUsername"]==null )
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			Perid = Session["Perid"].ToString() ;
			Perusername = Session["perUsername"].ToString() ;

			//初始化
			string	wTopic		= dsmPub.ReplaceString(ddl_Topic.SelectedValue.ToString()) ;
			// The description goes through ReplaceRichString, whereas the topic uses
			// ReplaceString.
			string	wAddonsDesc		= dsmPub.ReplaceRichString(txt_AddonsDesc.Text.ToString()) ;
			
			string SqlString;
			string sqlErr;
			//判断是否显示简历

			string wDisplay = "1";
			// A ticked box stores display "1" and an unticked one stores "0".
			if (!chk_State.Checked)
			{
				wDisplay = "0";
			}

			sqlErr = resData.Person_Addons_Add(Perid,Perusername,Resid,wTopic,wAddonsDesc,wState,wDisplay) ;
			// Add treats any result other than "0" as success, unlike delete, which looks for "1".
			// On success, one statement sets StateAddons to 1 and bumps the resume date.
			if (sqlErr!="0")
			{
				SqlString = "Update [bst_Person_Resume] Set StateAddons=1,UpdateDate=Getdate() Where Perid="+Perid+" And Resid="+Resid+"" ;
				data.UpdateData(SqlString) ;
				SqlString = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+Perid+"" ;
				data.UpdateData(SqlString) ;
				Htmfiles = resData.Build_HtmlResume(Perid,Resid,Lang)	;
				// Redirecting after the save reloads the list and keeps a browser refresh from
				// posting the form again.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString()) ;
			}
			else
				lbl_Error.Text	= "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！" ;
			
		}

		/// <summary>
		/// Saves edits to the entry named by Mid from the query string; Mid falls back to "0" when
		/// it is missing or not numeric.
		/// </summary>
		protected void btn_Update_Click(object sender, EventArgs e)
		{
			string	Htmfiles,Perid,Perusername,sqlErr ;
			string	Resid			= "0" ;
			string	Mid				= "0" ;
			string	Lang	 = "0" ;

			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid = Check_Id(dsmPub.ReplaceString(Request.Params["Resid"].ToString()));
			if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
				Mid = Check_Id(dsmPub.ReplaceString(Request.Params["Mid"].ToString()));
			if (Session["Perid"]==null || Session["perUsername"]==null )
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			Perid = Session["Perid"].ToString() ;
			Perusername = Session["perUsername"].ToString() ;

			//初始化
			string	wTopic		= dsmPub.ReplaceString(ddl_Topic.SelectedValue.ToString()) ;
			string	wAddonsDesc		= dsmPub.ReplaceRichString(txt_AddonsDesc.Text.ToString()) ;
			string	SqlString ;

			//判断是否显示简历

			string wDisplay = "1";
			if (!chk_State.Checked)
			{
				wDisplay = "0";
			}

			// No state value is passed here, only display. On success only the update dates are
			// bumped and StateAddons is left alone, since an edit does not change how many entries
			// exist.
			sqlErr = resData.Person_Addons_Update(Perid,Perusername,Resid,Mid,wTopic,wAddonsDesc,wDisplay) ;
			if (sqlErr!="0")
			{
				SqlString = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+Perid+" And Resid="+Resid+"" ;
				data.UpdateData(SqlString) ;
				SqlString = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+Perid+"" ;
				data.UpdateData(SqlString) ;
				Htmfiles = resData.Build_HtmlResume(Perid,Resid,Lang)	;
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString()) ;
			}
			else
				lbl_Error2.Text	= "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！" ;
		}

	}
}
