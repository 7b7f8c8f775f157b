/*
 * Code-behind for a page where a logged-in person lists, adds, edits and deletes the
 * additional-info entries (stored with Lang 2) of one of their own resumes. On first load it
 * checks the session and stops with the closure text if the site is switched off. It then binds
 * the entry list and reads the Action query value to show either the add panel or a filled-in edit
 * panel, or to delete an entry. The button handlers run on postback and read Resid and Mid from
 * the query string again. They save through ResumeDB, refresh the resume's flag and timestamps,
 * rebuild its HTML copy and redirect back to the list. No state is kept in fields between
 * requests, so every method repeats the session check itself.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Resume
{
	public class Res_Resume_EnAddons : System.Web.UI.Page
	{
		/// <summary>
		/// Filled from the site parameters in Load_Webparam and readable from the page markup; it
		/// stays null when the parameter reader is null.
		/// </summary>
		public string pub_WebName;
		protected System.Web.UI.WebControls.DataList lit_MyAddons;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.DropDownList ddl_Topic;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Topic;
		protected System.Web.UI.WebControls.TextBox txt_AddonsDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_AddonsDesc;
		protected System.Web.UI.WebControls.CheckBox chk_State;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;

        Publics M_Publics = new Publics();
		Database M_Database = new Database();
		Systems M_Systems = new Systems();
        ResumeDB M_Resume = new ResumeDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Nothing here reruns on postback, so the button handlers must repeat the session and
			// Resid checks on their own.
			if(!this.Page.IsPostBack)
			{
				// The login check comes first so that later steps can read Session["Perid"].
				// Response.Redirect ends the request, so nothing after it runs for a visitor
				// without a session.
				Read_Person();
				Load_Webparam();
				DataList_Addonsbind();
				Page_Init();
			}
		}
		#region 装载用户信息
		private void Read_Person()
		{	
			string M_Resid = "0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				// Resid is carried only into the login return URL here, so the user comes back to
				// the same resume after logging in.
				M_Resid = M_Publics.ReplaceString(Request.Params["Resid"].ToString());
			}
			//用户登录验证
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+M_Resid.ToString());
			}
		}
		#endregion
		#region 载入系统参数信息
		private void Load_Webparam()
		{
			string M_Tag = "0";
			DranoVio.Components.Systems M_Systems = new DranoVio.Components.Systems();
			SqlDataReader M_Read = M_Systems.System_Parameter_Title(M_Tag.ToString());
			if(M_Read!=null)
			{
				//若系统关闭,则进行系统维护说明，钩出不再执行
				if(M_Read["WebState"].ToString()=="False")
				{
					Response.Write(M_Read["CloseInfo"].ToString());
					M_Read.Close();
					Response.End();
				}
				else
				{
					pub_WebName=M_Read["WebName"].ToString();
				}

				M_Read.Close();
			}
		}
		#endregion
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

		#region 自定义用户操作的执行程序
		/// <summary>
		/// Lists the session person's entries for the requested resume, passing the "2" flag to
		/// Person_Addons_List.
		/// </summary>
		private void DataList_Addonsbind()
		{
			string M_Resid = "0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				M_Resid = M_Publics.ReplaceString(Request.Params["Resid"].ToString());
			}

			//用户登录验证
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+M_Resid.ToString());
			}
			string M_Perid = Session["Perid"].ToString();
            DataView ldv_Addons = M_Resume.Person_Addons_List(M_Perid, M_Resid, "2");
			lit_MyAddons.DataSource = ldv_Addons;
			lit_MyAddons.DataBind();
			// Binding has finished by this point, so the list no longer needs the view.
			ldv_Addons.Dispose();
		}
		protected void lit_MyAddons_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only data rows are filled; header and footer items have no DataItem and are skipped.
			if(e.Item.ItemType == ListItemType.Item||e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lit_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
				Label lit_Topic = (Label)e.Item.FindControl("lbl_Topic");

				// Topic is read by position, as the fourth column (index 3) of the row, so the
				// column order returned by the list query must stay the same.
				string M_Topic = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				
				// Row numbers are 1-based: ItemIndex 0 shows "1" and ItemIndex 4 shows "5".
				lit_Orderid.Text = Convert.ToString(e.Item.ItemIndex+1);
                lit_Topic.Text = M_Publics.Person_EnAddonsTopic(M_Topic);
               
			}
		}
		#endregion
		
		#region 自定义用户子程序
		//简历号只允许为数字
		private string Check_Id(string M_Id)
		{
			long M_Num;
			// For example "15" gives "15" and "007" gives "7", while "12a" or a number beyond the
			// range of long gives "0". A bad Resid therefore becomes 0 and fails the ownership
			// check in Page_Init.
			if(!long.TryParse(M_Id, out M_Num))
			{
				return "0";
			}
			return M_Num.ToString();
		}

		private void Page_Init()
		{
			// Action picks the mode: "delete", "update", or anything else, including a missing
			// value, which shows the add form.
			string M_Action = "0";
			string M_SqlStr;
			string M_Perid;
			string M_Username;
			string M_Resid = "0";
			string M_Mid = "0";
			
			//获取用户提交过来的简历号参数
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				M_Resid = M_Publics.ReplaceString(Request.Params["Resid"].ToString());
			}
			// Resid is forced to a number before it is put into the SQL text below.
			M_Resid = Check_Id(M_Resid);
			//获取用户提交过来的附加信息记录号参数
			if(Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
			{
				M_Mid = M_Publics.ReplaceString(Request.Params["Mid"].ToString());
			}
			//获取Request中操作标志
			if(Request.Params["Action"]!=null)
			{
				M_Action = Request.Params["Action"].ToString();
			}
				
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+M_Resid.ToString());
			}
			else
			{
				M_Perid = Session["Perid"].ToString();
				M_Username = Session["perUsername"].ToString();

				// The resume must belong to the logged-in person; otherwise the request goes to
				// error page 1001 and no action runs.
				M_SqlStr = "Select Resid From [bst_Person_Resume] Where Perid="+M_Perid.ToString()+" And Resid="+M_Resid.ToString()+"";
				if(!M_Database.ReaderFlag(M_SqlStr))
				{
					Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
					Response.End();
				}
				else
				{
					if(M_Action=="delete")
					{	
						string M_Return;
						//删除记录
						M_Return=M_Resume.Person_Addons_Delete(M_Perid,M_Resid,M_Mid);
						// The follow-up updates run only when the delete reports "1".
						if(M_Return=="1")
						{
							//更新记录状态
							M_SqlStr = "Select Mid From [bst_Person_Addons] Where Lang=2 And Perid="+M_Perid+" And Resid="+M_Resid+"";
							if(!M_Database.ReaderFlag(M_SqlStr))
							{
								M_SqlStr = "Update [bst_Person_Resume] Set EnStateAddons=0 Where Perid="+M_Perid+" And Resid="+M_Resid+"";
								M_Database.UpdateData(M_SqlStr);
							}
							
							M_SqlStr = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+M_Perid+" And Resid="+M_Resid+"";
							M_Database.UpdateData(M_SqlStr);
							M_SqlStr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+M_Perid+"";
							M_Database.UpdateData(M_SqlStr);
							
							//取得简历HTML文件生成路径
							string M_Return2 = M_Resume.Build_HtmlResume(M_Perid,M_Resid,"0");
						}
						// This redirect runs whether or not the delete succeeded. Its URL keeps
						// only Resid, so reloading the page after a delete shows the add form
						// instead of deleting again.
						Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+M_Resid.ToString());
					}
					//修改简历中附加信息内容
					else if(M_Action=="update")
					{
						pan_Add.Visible=false;
						pan_Update.Visible=true;
						lbl_Operate.Text="Edit Additional Info";
						// The entry is looked up by Mid within this person's resume. If no row
						// comes back, the edit panel still shows, but with empty fields.
						SqlDataReader M_Read = M_Resume.Person_Addons_Read(M_Perid,M_Resid,M_Mid);
						if(M_Read.Read())
						{
							// DBNull.Value.ToString() is an empty string, so a null Topic leaves
							// the drop-down selection unchanged.
							if(M_Read["Topic"].ToString()!=System.DBNull.Value.ToString())
								ddl_Topic.SelectedValue = M_Read["Topic"].ToString();
							txt_AddonsDesc.Text = M_Read["AddonsDesc"].ToString();
							// Both "1" and "True" count as checked, so the State column reads
							// correctly whether it is stored as an integer or a bit.
							chk_State.Checked = (M_Read["State"].ToString()=="1" || M_Read["State"].ToString()=="True");
						}
						M_Read.Close();
						
					}
					//增加简历中附加信息内容
					else
					{
						pan_Add.Visible=true;
						pan_Update.Visible=false;
						lbl_Operate.Text="Add Additional Info";
					}
				}
			}
		}
		#endregion

		#region 用户事件
		/// <summary>
		/// Adds a new entry from the add panel. Resid comes from the page URL, which a postback
		/// keeps.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string M_Action = "0";
			string M_Perid,M_Username;
			string M_Resid = "0";
			string M_SqlStr,M_Return;
			// This is the same Lang value that the delete path counts with Lang=2, so entries
			// added here are the ones that keep EnStateAddons set.
			string M_Lang = "2";
			//获取用户提交过来的简历号参数
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				M_Resid = M_Publics.ReplaceString(Request.Params["Resid"].ToString());
			}
			M_Resid = Check_Id(M_Resid);
			//判断用户登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+M_Resid.ToString());
			}
			M_Perid = Session["Perid"].ToString();
			M_Username = Session["perUsername"].ToString();

			//设置过滤非法字符串
			string M_Topic = M_Publics.ReplaceString(ddl_Topic.SelectedValue.ToString());
			string M_AddonsDesc = M_Publics.ReplaceRichString(txt_AddonsDesc.Text.ToString());
            string M_State = "1";
            if (!chk_State.Checked)
            {
                M_State = "0";
            }
			// Person_Addons_Add returns "0" on failure; any other value counts as success.
			M_Return = M_Resume.Person_Addons_Add(M_Perid,M_Username,M_Resid,M_Topic,M_AddonsDesc,M_Lang,M_State);
			//不等于0则表示修改或新增记录执行成功
			if(M_Return!="0")
			{
				// At least one entry now exists, so the flag is set here. Together with the delete
				// path, this keeps EnStateAddons in step with whether any Lang 2 entries exist.
				M_SqlStr = "Update [bst_Person_Resume] Set EnStateAddons=1,UpdateDate=Getdate() Where Perid="+M_Perid.ToString()+" And Resid="+M_Resid.ToString()+"";
				M_Database.UpdateData(M_SqlStr);
				M_SqlStr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+M_Perid.ToString()+"";
				M_Database.UpdateData(M_SqlStr);
				//取得简历HTML文件生成路径
				string M_Return2 = M_Resume.Build_HtmlResume(M_Perid,M_Resid,M_Action);
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+M_Resid.ToString());
			}
			else
			{
				// On failure no redirect happens; the page renders again with this message and the
				// entered values.
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
			}
		}
		
		#endregion

		/// <summary>
		/// Saves the edit panel. Mid comes from the query string of the edit link, which the
		/// postback keeps in the page URL.
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			string M_Action = "0";
			string M_Perid,M_Username;
			string M_Resid = "0";
			string M_Mid = "0";
			string M_SqlStr,M_Return;
			//获取用户提交过来的简历号参数
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				M_Resid = M_Publics.ReplaceString(Request.Params["Resid"].ToString());
			}
			M_Resid = Check_Id(M_Resid);
			//获取用户提交过来的附加信息记录号参数
			if(Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
			{
				M_Mid = M_Publics.ReplaceString(Request.Params["Mid"].ToString());
			}
			//判断用户登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+M_Resid.ToString());
			}
			M_Perid = Session["Perid"].ToString();
			M_Username = Session["perUsername"].ToString();

			//设置过滤非法字符串
			string M_Topic = M_Publics.ReplaceString(ddl_Topic.SelectedValue.ToString());
			string M_AddonsDesc = M_Publics.ReplaceRichString(txt_AddonsDesc.Text.ToString());
            string M_State = "1";
            if (!chk_State.Checked)
            {
                M_State = "0";
            }
			//更新数据表中附加信息表记录
			M_Return = M_Resume.Person_Addons_Update(M_Perid,M_Username,M_Resid,M_Mid,M_Topic,M_AddonsDesc,M_State);
			//不等于0则表示修改或新增记录执行成功
			if(M_Return!="0")
			{

				// EnStateAddons is not touched here because the entry already existed, so the flag
				// is already set.
				M_SqlStr = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+M_Perid.ToString()+" And Resid="+M_Resid.ToString()+"";
				M_Database.UpdateData(M_SqlStr);
				M_SqlStr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+M_Perid.ToString()+"";
				M_Database.UpdateData(M_SqlStr);
				//取得简历HTML文件生成路径
				string M_Return2 = M_Resume.Build_HtmlResume(M_Perid,M_Resid,M_Action);
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+M_Resid.ToString());

			}
			else
			{
				// The edit panel has its own error label, because the add panel and its label are
				// hidden in edit mode.
				lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
			}
		}
	}
}
