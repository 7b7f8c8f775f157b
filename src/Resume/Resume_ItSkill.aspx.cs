/*
 * Lets a logged-in person list, add, edit and delete the IT-skill entries of one of their resumes,
 * chosen by the Resid query value. A first load checks login and site state, binds the skill list
 * and the skill-type dropdown, and then either shows the add panel or, for Action=update or
 * Action=delete, loads or removes the entry named by Mid. Any request carrying a skillid value is
 * answered instead as a bare text list of that type's skill names, which the type dropdown's
 * onchange script can request. After each successful add, edit or delete, the resume's and
 * account's update times are refreshed, the HTML resume is rebuilt, and the browser is redirected
 * back to this page for the same Resid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using System.Data.SqlClient;

namespace DranoVio.Resume
{
	/// <summary>
	/// IT技能
	/// </summary>
	public class Res_Resume_ItSkill : System.Web.UI.Page
	{
		#region 表单声明
		protected System.Web.UI.WebControls.Button btn_Submit; 
		protected System.Web.UI.WebControls.Label lbl_Error; 
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update; 
		protected System.Web.UI.WebControls.Label lbl_Error2; 
		protected System.Web.UI.WebControls.Panel pan_Update; 
		protected System.Web.UI.WebControls.DataList lit_MyItSkill; 
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.DropDownList ddl_Mastery; 
		protected System.Web.UI.WebControls.DropDownList ddl_SkillType; 
		protected System.Web.UI.WebControls.DropDownList ddl_SkillName; 
		protected System.Web.UI.WebControls.RangeValidator rav_SkillType; 
		protected System.Web.UI.WebControls.RangeValidator rav_SkillName; 
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Mastery; 
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_UseMonth; 
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_UseMonth; 
		/// <summary>
		/// Submit handlers read the chosen skill name from this hidden field, not from
		/// ddl_SkillName; the onchange script on ddl_SkillName copies each selection into it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_SkillName; 
		protected System.Web.UI.WebControls.TextBox txt_UseMonth; 
		protected System.Web.UI.WebControls.CheckBox chk_State;
		public string pub_WebName;

		Publics bPublics = new Publics();
		Database bDatabase = new Database();
		Systems bSystem = new Systems();
		ResumeDB bResume = new ResumeDB();
		/// <summary>
		/// Looks in ViewState first, then in the request (query, form, cookie or server variables);
		/// an empty value in either place counts as absent. A non-empty result in Page_Load
		/// switches the whole request to the skill-name text reply.
		/// </summary>
		private string SkillID
		{
			get
			{
				if (ViewState["skillid"] != null && ViewState["skillid"].ToString() != "")
					return ViewState["skillid"].ToString();
				else if (Request["skillid"] != null && Request["skillid"].ToString() != "")
					return Request["skillid"];
				else
					return "";
			}
			set
			{
				ViewState["skillid"] = value;
			}
		}
		#endregion
		
		/// <summary>
		/// On a first load the login check and site-state check run before any binding, so a closed
		/// site or a missing session stops the request early. The skillid test runs on postbacks
		/// too; when it fires, the text reply ends the response before func_Update or any click
		/// handler runs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				func_Page_Persons();
				func_Page_Viewstate();
				func_List_MyItSkill();
				func_List_SkillType();
				ddl_SkillType.Attributes.Add("onchange","XmlPost_Skill(this);");
				ddl_SkillName.Attributes.Add("onchange","javascript:document.Form1.hid_SkillName.value=this.options[this.selectedIndex].value;");
			}
			if (SkillID!="")
				func_Response_SkillName(SkillID);
			else
				ddl_SkillName.Items.Add(new ListItem("请选择","1000"));

			if (!Page.IsPostBack)  func_Update();
		}


		#region 数据检测
		/// <summary>
		/// Resid is used here only to build the login return URL, so a visitor sent to log in comes
		/// back to the same resume.
		/// </summary>
		private void func_Page_Persons()
		{
			string the_Resid="0";

			//GET 方式获得参数
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="") 
			{the_Resid=bPublics.ReplaceString(Request.Params["Resid"].ToString());}

			//检查是否 Login
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+the_Resid.ToString());}
		}

		/// <summary>
		/// Returns the canonical integer text, or "0" when Resid is missing or not a whole number.
		/// For example, "007" gives "7", while "12abc" and "" give "0". Callers build SQL with this
		/// value.
		/// </summary>
		private string func_Request_Resid()
		{
			int the_Value;
			if (Request.Params["Resid"]!=null && int.TryParse(Request.Params["Resid"].ToString(),out the_Value))
				return the_Value.ToString();
			return "0";
		}
		#endregion


		#region 页面参数 Viewstate 处理
		/// <summary>
		/// Reads the site parameters row for id 0. If WebState is "False", the close message is
		/// written and the response ends. The reader is closed first because Response.End stops the
		/// page at that point.
		/// </summary>
		private void func_Page_Viewstate()
		{
			//网站名称、标题
			int the_ID=0;
			Systems bSystem = new Systems();
			SqlDataReader myDataReader = bSystem.System_Parameter_Title(the_ID.ToString());
			if (myDataReader!=null)
			{ 
				//如果网站关闭则 Response
				if (myDataReader["WebState"].ToString()=="False")
				{
					Response.Write(myDataReader["CloseInfo"].ToString());
					myDataReader.Close();
					Response.End();
				}
				pub_WebName=myDataReader["WebName"].ToString();
				myDataReader.Close();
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


		#region 加载简历
		/// <summary>
		/// Picks the mode from the Action value: "delete", "update", or anything else for add. It
		/// runs only after login is confirmed and after the resume is found to belong to the
		/// session's Perid; otherwise it redirects to the error page with Param=1001.
		/// </summary>
		private void func_Update()
		{
			string the_Action="";
			string the_SqlWhere="";
			string the_Perid,the_Perusername;
			string the_Resid="0";
			string the_Mid="0";
			string the_Pagecode="0";

			//GET 方式获得参数
			the_Resid=func_Request_Resid();
			if(Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="") 
			{the_Mid=bPublics.ReplaceString(Request.Params["Mid"].ToString());}

			if (Request.Params["Action"]!=null)  the_Action=Request.Params["Action"].ToString();

			//检查是否 Login
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+the_Resid.ToString());}
			the_Perid=Session["Perid"].ToString();
			the_Perusername=Session["perUsername"].ToString();

			//检查是否存在此编号
			the_SqlWhere="Select Resid From [bst_Person_Resume] Where Perid="+the_Perid.ToString()+" And Resid="+the_Resid.ToString();
			if (!bDatabase.ReaderFlag(the_SqlWhere))
			{Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");Response.End();}

			//删除
			if (the_Action=="delete")
			{
				the_Action=bResume.Person_ItSkill_Delete(the_Perid,the_Resid,the_Mid);
				// The follow-up updates run only when the delete reports "1".
				if (the_Action=="1")
				{
					//更新状态
					the_SqlWhere="Select Mid From [bst_Person_ItSkill] Where Lang=1 And Perid="+the_Perid.ToString()+" And Resid="+the_Resid.ToString();
					// StateIt is cleared only when no Lang=1 skill rows remain for this resume.
					// Deleting one of several skills leaves the flag set.
					if (!bDatabase.ReaderFlag(the_SqlWhere))
					{
						the_SqlWhere="Update [bst_Person_Resume] Set StateIt=0 Where Perid="+the_Perid.ToString()+" And Resid="+the_Resid.ToString();
						bDatabase.UpdateData(the_SqlWhere);
					}
					the_SqlWhere="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+the_Perid.ToString()+" And Resid="+the_Resid.ToString();
					bDatabase.UpdateData(the_SqlWhere);

					//修改时间
					the_SqlWhere="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+the_Perid.ToString();
					bDatabase.UpdateData(the_SqlWhere);

					//重新生成静态文件
					string the_FileRes=bResume.Build_HtmlResume(the_Perid,the_Resid,the_Pagecode);
				}
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+the_Resid.ToString());
			}
			else if (the_Action=="update")
			{
                pan_Add.Visible = false;
                pan_Update.Visible = true;
				lbl_Operate.Text="修改IT技能";

				SqlDataReader dr = bResume.Person_ItSkill_Read(the_Perid,the_Resid,the_Mid);
				if (dr.Read())
				{
					string the_SkillType;
					string the_SkillName;
					the_SkillType=dr["SkillType"].ToString();
					the_SkillName=dr["SkillName"].ToString();
					// DBNull.Value.ToString() is the empty string, so each of these tests just
					// skips empty or NULL columns.
					if (the_SkillType!=System.DBNull.Value.ToString())
					{
						ddl_SkillType.SelectedValue=the_SkillType;
						ddl_SkillName.Items.Clear();
						
						the_SqlWhere="Select Mid,cnName From [bst_System_ItSkill] Where Parentid="+the_SkillType+" Order by Orderid Asc";
						SqlDataReader mdr=bDatabase.ReaderRows(the_SqlWhere);
						while (mdr.Read())
						{
							ddl_SkillName.Items.Add(new ListItem("- "+mdr["cnName"].ToString(),mdr["Mid"].ToString()));
						}
						mdr.Close();

						if (the_SkillName!=System.DBNull.Value.ToString())
						{
							// If the stored name is among the type's children, it is selected and
							// also copied to hid_SkillName. That way, saving without touching the
							// dropdown keeps the name. If there is no match, the hidden field
							// stays empty.
							for (int i=0;i<ddl_SkillName.Items.Count;i++)
							{
								if (ddl_SkillName.Items[i].Value.ToString()==the_SkillName)
								{
									ddl_SkillName.SelectedValue=the_SkillName;
									hid_SkillName.Value=the_SkillName;
								}
							}
						}
					}

					string the_Mastery;
					the_Mastery=dr["Mastery"].ToString();
					if (the_Mastery!=System.DBNull.Value.ToString())
					{ddl_Mastery.SelectedValue=the_Mastery;}

					txt_UseMonth.Text=dr["UseMonth"].ToString();

					// The checkbox is ticked for every State value except "0". A NULL State reads
					// as "" and so counts as ticked.
					chk_State.Checked=true;
                    if (dr["State"].ToString() == "0") { chk_State.Checked = false; }
				}
				dr.Close();
			}
			else
			{
                pan_Add.Visible = true;
                pan_Update.Visible = false;
				lbl_Operate.Text="新增IT技能";
			}
		}
		#endregion


		#region 加载技能类型
		/// <summary>
		/// Rows with Parentid=0 are the top-level skill types. Their Mid values become the option
		/// values, and the same Mids act as Parentid for the names requested through skillid.
		/// </summary>
		private void func_List_SkillType()
		{
			string the_SqlWhere="Select Mid,cnName From [bst_System_ItSkill] Where Parentid=0 Order By Orderid Asc";
			DataView myData_View=new DataView();
			myData_View=bDatabase.ReaderDataView(the_SqlWhere);
			ddl_SkillType.DataSource=myData_View;
			ddl_SkillType.DataValueField="Mid";
			ddl_SkillType.DataTextField="cnName";
			ddl_SkillType.DataBind();

			myData_View.Dispose();
		}
		#endregion


		#region AJAX - XmlHttp 相应参数
		/// <summary>
		/// An argument that is not a number becomes -1, which yields an empty list. Each row is
		/// written as Mid, then "|- ", then cnName, and rows are joined by commas. For example,
		/// rows (12,"C#") and (13,"Java") give "12|- C#,13|- Java". Substring(1) drops the leading
		/// comma. With no rows, an empty body is written.
		/// </summary>
		private void func_Response_SkillName(string p_Action)
		{
			string the_StrFlag="";
			int the_Parentid;
			if (!int.TryParse(p_Action,out the_Parentid)) {the_Parentid=-1;}
			string the_SqlWhere="Select Mid,cnName From [bst_System_ItSkill] Where Parentid="+the_Parentid.ToString()+" Order By Orderid Asc";
			DataSet myData_Set=new DataSet();
			myData_Set=bDatabase.ReaderDataSet(the_SqlWhere);

			//ResponseFlag
			if (myData_Set.Tables[0].Rows.Count!=0)
			{
				for (int i=0;i<myData_Set.Tables[0].Rows.Count;i++)
				{
					the_StrFlag+=","+myData_Set.Tables[0].Rows[i][0].ToString()+"|- "+myData_Set.Tables[0].Rows[i][1].ToString();
				}
				the_StrFlag=the_StrFlag.Substring(1);
			}

			//回应请求
			Response.Write(the_StrFlag);
			Response.End();
		}
		#endregion


		#region 加载我的技能
		/// <summary>
		/// Binds this resume's skills for the session's Perid, passing "1" as the third argument,
		/// to the DataList. Each row is then formatted in lit_MyItSkill_ItemDataBound.
		/// </summary>
		private void func_List_MyItSkill()
		{
			string the_Perid;
			string the_Resid="0";

			//GET 方式获得参数
			the_Resid=func_Request_Resid();

			//检查是否 Login
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+the_Resid.ToString());}
			the_Perid=Session["Perid"].ToString();

			DataView myData_View = bResume.Person_ItSkill_List(the_Perid,the_Resid,"1");
			lit_MyItSkill.DataSource		= myData_View;
			lit_MyItSkill.DataBind();
			myData_View.Dispose();
		}

		/// <summary>
		/// Reads the columns by position (3, 4 and 5), so it depends on the column order of
		/// Person_ItSkill_List. Header and footer items are skipped. Numbering is ItemIndex + 1, so
		/// the first row shows 1.
		/// </summary>
		protected void lit_MyItSkill_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Orderid			= (Label)e.Item.FindControl("lbl_Orderid");
				Label lbl_SkillName			= (Label)e.Item.FindControl("lbl_SkillName");
				Label lbl_Mastery			= (Label)e.Item.FindControl("lbl_Mastery");

				string the_SkillID			= ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string the_SkillName		= ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string the_Lang				= ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				
				lbl_Orderid.Text			= Convert.ToString(e.Item.ItemIndex + 1);
				
				// The label text comes from a lookup keyed on the ids in columns 3 and 4. The
				// mastery label is built from the value in column 5.
				lbl_SkillName.Text			= bSystem.System_ItSkill_Read(the_SkillID,the_SkillName,"1");
				lbl_Mastery.Text			= bPublics.Person_LanguageMastery(the_Lang);
			}
		}
		#endregion


		#region 新增简历
		/// <summary>
		/// Adds a new skill row with Lang fixed at "1" and State "0" when the box is unticked.
		/// Person_ItSkill_Add returns the new Mid, or "0" on failure. Only a non-"0" result sets
		/// StateIt=1, updates the timestamps, rebuilds the resume and redirects. A failure leaves
		/// the form as posted and shows lbl_Error.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string the_Perid;
			string the_Perusername;
			string the_Resid="0";
			string the_SqlWhere,the_Mid;
			string the_Pagecode="0";


			//GET 方式获得参数
			the_Resid=func_Request_Resid();

			//检查是否 Login
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+the_Resid.ToString());}
			the_Perid=Session["Perid"].ToString();
			the_Perusername=Session["perUsername"].ToString();

			//
			//接受提交的数据
			//
			string the_SkillType		= bPublics.ReplaceString(ddl_SkillType.SelectedValue.ToString());
			string the_SkillName		= bPublics.ReplaceString(hid_SkillName.Value.ToString());
			string the_UseMonth			= bPublics.ReplaceString(txt_UseMonth.Text.ToString());
			string the_Mastery			= bPublics.ReplaceString(ddl_Mastery.SelectedValue.ToString());
			string the_Lang				= "1";
			string the_State			= "1";
			if (!chk_State.Checked)	{the_State="0";}

			//Funs
			the_Mid=bResume.Person_ItSkill_Add(the_Perid,the_Perusername,the_Resid,the_SkillType,the_SkillName,the_UseMonth,the_Mastery,the_Lang,the_State);
			if (the_Mid!="0")
			{
				//更新最近更新时间
				the_SqlWhere="Update [bst_Person_Resume] Set StateIt=1,UpdateDate=Getdate() Where Perid="+the_Perid.ToString()+" And Resid="+the_Resid.ToString();
				bDatabase.UpdateData(the_SqlWhere);
				the_SqlWhere="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+the_Perid.ToString();
				bDatabase.UpdateData(the_SqlWhere);

				//重新生成静态文件
				string the_FileRes=bResume.Build_HtmlResume(the_Perid,the_Resid,the_Pagecode);

				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+the_Resid.ToString());
			}
			else
			{
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
			}
		}
		#endregion


		#region 更新简历
		/// <summary>
		/// Edits the row whose Mid comes from the query string, which still carries Action=update
		/// on the postback. It follows the same flow as an add, except that StateIt is left as it
		/// is. A "0" result shows the message in lbl_Error2 on the edit panel.
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			string the_Perid;
			string the_Perusername;
			string the_Resid="0";
			string the_Mid="0";
			string the_SqlWhere;
			string the_Pagecode="0";

			//GET 方式获得参数
			the_Resid=func_Request_Resid();
			if(Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="") 
			{the_Mid=bPublics.ReplaceString(Request.Params["Mid"].ToString());}

			//检查是否 Login
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+the_Resid.ToString());}
			the_Perid=Session["Perid"].ToString();
			the_Perusername=Session["perUsername"].ToString();

			//
			//接受提交的数据
			//
			string the_SkillType		= bPublics.ReplaceString(ddl_SkillType.SelectedValue.ToString());
			string the_SkillName		= bPublics.ReplaceString(hid_SkillName.Value.ToString());
			string the_UseMonth			= bPublics.ReplaceString(txt_UseMonth.Text.ToString());
			string the_Mastery			= bPublics.ReplaceString(ddl_Mastery.SelectedValue.ToString());
			string the_State			= "1";
			if (!chk_State.Checked)	{the_State="0";}

			//Funs
			the_Mid=bResume.Person_ItSkill_Update(the_Perid,the_Perusername,the_Resid,the_Mid,the_SkillType,the_SkillName,the_UseMonth,the_Mastery,the_State);
			if (the_Mid!="0")
			{
				//更新最近更新时间
				the_SqlWhere="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+the_Perid.ToString()+" And Resid="+the_Resid.ToString();
				bDatabase.UpdateData(the_SqlWhere);
				the_SqlWhere="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+the_Perid.ToString();
				bDatabase.UpdateData(the_SqlWhere);

				//重新生成静态文件
				string the_FileRes=bResume.Build_HtmlResume(the_Perid,the_Resid,the_Pagecode);

				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+the_Resid.ToString());
			}
			else
			{
				lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
			}
		}
		#endregion
	}
}
