/*
 * Runs the page where a logged-in person adds, edits and deletes the language entries of one of
 * their resumes. On the first request it checks the session and the site state, binds the existing
 * entries, fills the language dropdown and then picks a mode from the Action query value: delete
 * and reload, show the edit panel prefilled, or show the add panel. The two button handlers save
 * through ResumeDB. After a successful save or delete the code stamps the resume and account
 * update dates and rebuilds the HTML resume. The person comes from session Perid, while Resid and
 * Mid come from the query string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
	public class Res_Resume_Language : System.Web.UI.Page
	{
		/// <summary>
		/// pub_Subid is set from the session on every request, postbacks included, because
		/// Page_Load runs before the button click handlers that copy it into locals.
		/// </summary>
		public string pub_WebName,pub_Subid;
		protected Publics cls_person = new Publics();
		protected Database data = new Database();
		protected Systems sysconfig = new Systems();
		protected ResumeDB cls_rdb = new ResumeDB();
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.DataList lit_MyLanguage;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.DropDownList ddl_LanguageName;
		protected System.Web.UI.WebControls.DropDownList ddl_Mastery;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LanguageName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Mastery;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without Subid in the session the request goes to the site index, and nothing further
			// runs because Redirect ends the response.
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();
				// Select_Language must fill ddl_LanguageName before Load_Data sets its
				// SelectedValue, so that a stored language can match an existing item.
				if (!this.Page.IsPostBack)
				{
					Check_Person();
					Web_Parameter();	
					List_Data();
					Select_Language();
					Load_Data();
				}
			}
		}

		//只允许数字ID
		private static string SafeId(string value)
		{
			// Returns the parsed whole number as text, or "0" if the value does not parse into a
			// long: "007" gives "7", while "12abc" and "" give "0". This normalized text is what
			// later gets joined into the SQL strings.
			long id;
			return long.TryParse(value,out id) ? id.ToString() : "0";
		}

		//检查用户登录是否正确，防止非法用户
		private void Check_Person()
		{
			string pub_Resid="0";
			// Resid is only used here to build the login return URL, so that after signing in the
			// user comes back to the same resume.
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				pub_Resid=cls_person.ReplaceString(Request.Params["Resid"].ToString());
			}
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			}
		}

		//取得系统参数
		private void Web_Parameter()
		{
			Systems websys=new Systems();
			// If WebState reads "False", the close message is written and the response is ended;
			// otherwise the site name is kept in pub_WebName.
			SqlDataReader rsSys=websys.System_Parameter_Title(pub_Subid);
			if(rsSys!=null)
			{
				if(rsSys["WebState"].ToString()=="False")
				{
					Response.Write(rsSys["CloseInfo"].ToString());
					rsSys.Close();
					Response.End();
				}
				pub_WebName=rsSys["WebName"].ToString();
				rsSys.Close();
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

		//读取数据
		private void Load_Data()
		{
			string SQLStr,pub_Subid=this.pub_Subid,pub_Perid,pub_Username;
			string pub_Resid="0",pub_Mid="0",pub_Action="";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				pub_Resid=SafeId(cls_person.ReplaceString(Request.Params["Resid"].ToString()));
			}
			if(Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
			{
				pub_Mid=SafeId(cls_person.ReplaceString(Request.Params["Mid"].ToString()));
			}
			// Action is compared exactly: only "delete" and "update" pick a special mode, and any
			// other value or no value shows the add panel.
			if(Request.Params["Action"]!=null)
			{
				pub_Action=Request.Params["Action"].ToString();
			}

			//取得有效的session
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			}
			pub_Perid=Session["Perid"].ToString();
			pub_Username=Session["perUsername"].ToString();

			//检测简历合法性
			SQLStr="Select Resid From [bst_Person_Resume] Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
			// The resume must belong to this Perid before anything is shown or changed; with no
			// Resid the check runs against Resid 0. When ReaderFlag returns false the user is sent
			// to the error page.
			if(!data.ReaderFlag(SQLStr))
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
				Response.End();	
			}

			//执行操作
			if(pub_Action=="delete")
			{
				string ReturnedData;
				ReturnedData=cls_rdb.Person_Language_Delete(pub_Perid,pub_Resid,pub_Mid);
				// Only a return of "1" from the delete runs the follow-up updates; any other
				// result goes straight to the reload.
				if(ReturnedData=="1")
				{
					//更改语言状态
					SQLStr="Select Mid From [bst_Person_Language] Where Lang=1 And Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
					if(!data.ReaderFlag(SQLStr))
					{
						SQLStr="Update [bst_Person_Resume] Set StateLanguage=0 Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
						data.UpdateData(SQLStr);
					}

					//修改简历更改的日期
					SQLStr="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
					data.UpdateData(SQLStr);
					SQLStr="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+pub_Perid.ToString();
					data.UpdateData(SQLStr);

					//生成HTML简历
					string ReturnedHtml;
					ReturnedHtml=cls_rdb.Build_HtmlResume(pub_Perid,pub_Resid,pub_Subid);
				}
				// The reload keeps only Resid, dropping Action and Mid whether or not the delete
				// succeeded, so refreshing the page does not repeat the delete.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			}
			else if(pub_Action=="update")
			{
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text="修改语言能力";

				// If no row matches Perid, Resid and Mid, both dropdowns keep their default
				// selection.
				SqlDataReader rsPerson=cls_rdb.Person_Language_Read(pub_Perid,pub_Resid,pub_Mid);
				if(rsPerson.Read())
				{
					string pub_LanguageName=rsPerson["LanguageName"].ToString();
					string pub_Mastery=rsPerson["Mastery"].ToString();

					// SelectedValue is set only when the column text differs from DBNull.Value's
					// text, so a null column leaves the default item selected.
					if(pub_LanguageName!=DBNull.Value.ToString())	ddl_LanguageName.SelectedValue=pub_LanguageName;
					if(pub_Mastery!=DBNull.Value.ToString())		ddl_Mastery.SelectedValue=pub_Mastery;
				}
				rsPerson.Close();
			}
			else
			{
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text="新增语言能力"; 
			}
		}

		//取得语言列表
		private void Select_Language()
		{
			string SQLStr;

			// Items are added in Orderid order; cnName is the text shown and LID is the value that
			// gets stored.
			SQLStr="Select LID,cnName From [bst_System_Language] Order by Orderid Asc";
			SqlDataReader dr=data.ReaderRows(SQLStr);
			while(dr.Read())
			{
				ddl_LanguageName.Items.Add(new ListItem(dr["cnName"].ToString(),dr["LID"].ToString()));
			}
			dr.Close();
		}

		//取得数据列表
		private void List_Data()
		{
			string SQLStr,pub_Perid;
			string pub_Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				pub_Resid=SafeId(cls_person.ReplaceString(Request.Params["Resid"].ToString()));
			}

			//取得有效的session
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			}
			pub_Perid=Session["Perid"].ToString();

			// The returned view fills the DataList, and lit_MyLanguage_ItemDataBound then turns
			// each row's stored codes into display text.
			DataView myLanguage=cls_rdb.Person_Language_List(pub_Perid,pub_Resid,"1");
			lit_MyLanguage.DataSource=myLanguage;
			lit_MyLanguage.DataBind();
			myLanguage.Dispose();
		}

		protected void lit_MyLanguage_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only Item and
			// AlternatingItem are filled.
			if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_Orderid=(Label) e.Item.FindControl("lbl_Orderid");
				Label lbl_LanguageName=(Label) e.Item.FindControl("lbl_LanguageName");
				Label lbl_Mastery=(Label) e.Item.FindControl("lbl_Mastery");

				// The columns are read by position, 3 for the language and 4 for the mastery, so
				// the list query must keep this column order.
				string LanguageName=((DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString();
				string Mastery=((DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString();

				// ItemIndex starts at zero, so the third row shows 3.
				lbl_Orderid.Text=Convert.ToString(e.Item.ItemIndex+1);
				lbl_LanguageName.Text=sysconfig.System_Language_Read(LanguageName,"1");
				lbl_Mastery.Text=cls_person.Person_LanguageMastery(Mastery);
			}
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e) 
		{
			string SQLStr,pub_Subid=this.pub_Subid,pub_Perid,pub_Username;
			string pub_Resid="0";
			// Every entry added here gets Lang "1", which is the value the delete path looks for
			// when deciding whether StateLanguage stays 1.
			string pub_Lang="1";					//是否强势语言
			string ReturnedData;

			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				pub_Resid=SafeId(cls_person.ReplaceString(Request.Params["Resid"].ToString()));
			}

			//取得有效的session
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			}
			pub_Perid=Session["Perid"].ToString();
			pub_Username=Session["perUsername"].ToString();

			//取得表单提交数据
			string pub_LanguageName=cls_person.ReplaceString(ddl_LanguageName.SelectedValue.ToString());
			string pub_Mastery=cls_person.ReplaceString(ddl_Mastery.SelectedValue.ToString());

			//更新数据
			ReturnedData=cls_rdb.Person_Language_Add(pub_Perid,pub_Username,	//基本参数
													 pub_Resid,					//简历ID
													 pub_LanguageName,			//语言名称
													 pub_Mastery,				//熟练掌握程度
													 pub_Lang);					//是否强势语言
			// The add call reports failure as "0". Any other value counts as saved: it sets
			// StateLanguage to 1 with a new UpdateDate, stamps the account, rebuilds the HTML
			// resume and reloads the page.
			if(ReturnedData!="0")
			{
				//更改简历状态
				SQLStr="Update [bst_Person_Resume] Set StateLanguage=1,UpdateDate=Getdate() Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
				data.UpdateData(SQLStr);
				SQLStr="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+pub_Perid.ToString();
				data.UpdateData(SQLStr);

				//生成HTML简历
				string ReturnedHtml;
				ReturnedHtml=cls_rdb.Build_HtmlResume(pub_Perid,pub_Resid,pub_Subid);

				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			}
			else
			{
				// On failure the add panel stays visible and the message appears in lbl_Error.
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
			}
		}

		protected void btn_Update_Click(object sender, System.EventArgs e) 
		{
			string SQLStr,pub_Subid=this.pub_Subid,pub_Perid,pub_Username;
			string pub_Resid="0",pub_Mid="0";
			string ReturnedData;

			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				pub_Resid=SafeId(cls_person.ReplaceString(Request.Params["Resid"].ToString()));
			}
			if(Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
			{
				pub_Mid=SafeId(cls_person.ReplaceString(Request.Params["Mid"].ToString()));
			}

			//取得有效的session
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			}
			pub_Perid=Session["Perid"].ToString();
			pub_Username=Session["perUsername"].ToString();

			//取得表单提交数据
			string pub_LanguageName=cls_person.ReplaceString(ddl_LanguageName.SelectedValue.ToString());
			string pub_Mastery=cls_person.ReplaceString(ddl_Mastery.SelectedValue.ToString());

			//更新数据
			ReturnedData=cls_rdb.Person_Language_Update(pub_Perid,pub_Username,	//基本参数
														 pub_Resid,					//简历ID
														 pub_Mid,					//语言ID
														 pub_LanguageName,			//语言名称
														 pub_Mastery);				//熟练掌握程度
			// On success only the dates change and StateLanguage is left as it is. The browser
			// receives a script that shows an alert and then loads the page with only Resid.
			if(ReturnedData!="0")
			{
				//修改简历更改的日期
				SQLStr="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
				data.UpdateData(SQLStr);
				SQLStr="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+pub_Perid.ToString();
				data.UpdateData(SQLStr);

				//生成HTML简历
				string ReturnedHtml;
				ReturnedHtml=cls_rdb.Build_HtmlResume(pub_Perid,pub_Resid,pub_Subid);

				Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString()+"';</script>");
			}
			else
			{
					lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
			}
		}
	}
}
