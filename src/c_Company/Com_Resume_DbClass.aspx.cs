/*
 * Lets a logged-in company user list, add, rename and delete the categories of its resume
 * database. The first GET checks the site session, the user's privilege and whether the site is
 * open, binds the category list, and then picks the add or update panel from the Action parameter;
 * when Action is "delete" it deletes straight away. The submit and update buttons post back, write
 * one SQL statement each and redirect to the bare page path, so the next request is a plain GET
 * that shows the add panel again. Every statement is limited to the Comid held in session.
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

namespace DranoVio.c_Company
{
	/// <summary>
	/// Com_Resume_DbClass 的摘要说明。
	/// </summary>
	public class Com_Resume_DbClass : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.TextBox txt_ClassName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ClassName;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.DataList lit_DbClass;

		Publics dll=new Publics();
		/// <summary>
		/// Runs every SQL statement on this page: UpdateData for delete, insert and update,
		/// ReaderRow for the single row being edited, and ReaderDataView for the list.
		/// </summary>
		Database data=new Database();
		CompanyDB mydb=new CompanyDB();

		//Web站点信息
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			//验证客户端地址
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid=Session["Subid"].ToString();
			}

			// Privilege, site state, list and panels are set only on the first request. On
			// postback they keep their state and only the clicked button's handler does work.
			if (!Page.IsPostBack)
			{
			    Privilege_Read();
				Web_Info();
				Com_ClassRead();
				Pan_Show();
			}
		}

		//判断用户权限
		void Privilege_Read()
		{
			//论证该用户是否拥有当前操作的权限
			if(Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			// Reached only when all four session values are present, because Response.Redirect
			// ends the request.
			string strPrivilege = Session["comSetting"].ToString();
			string strTerm = Session["comTerm"].ToString();

			// The setting string passes when it contains "16" anywhere, as in "3,16,20"; a term of
			// "0" always fails.
			if(strPrivilege.IndexOf("16")<0 || strTerm=="0")
				Response.Redirect("../c_Public/Error.aspx?Param=2916&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}

		//读取并显示站点信息
		void Web_Info()
		{
			Systems sys=new Systems();
			SqlDataReader dr = sys.System_Parameter_Title(pub_Subid);
			// When no parameter row comes back, the site name and domain stay null. A closed site
			// gets its closing message written and the response ended, and the reader is closed
			// first.
			if (dr != null)
			{
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
			}
		}



		/*引入的代码*/
		#region"引入的代码"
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



		void Pan_Show()
		{
			string strSql,strId="0";

			if(Request.Params["Cid"]!=null)
				if(Request.Params["Cid"].ToString()!="")
					strId=dll.ReplaceString(Request.Params["Cid"].ToString());

			int intCid;
			// Cid falls back to "0" when it is absent, empty or not an integer after
			// ReplaceString. For example, "abc" becomes "0" and the statements below use Cid=0.
			if(!int.TryParse(strId,out intCid))
				strId="0";

			string strAction="";
			if(Request.Params["Action"]!=null)
				strAction=Request.Params["Action"].ToString();

			//验证用户是否登陆，取出用户ID和Name
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("../c_Company/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string strComid=Session["Comid"].ToString();
			string strUsername=Session["comUsername"].ToString();

			//执行操作
			//删除类别
			if(strAction=="delete")
			{
				//删除类别
				strSql="Delete [bst_Company_ResumeDbClass] Where Comid=" + strComid + " And Cid=" + strId.ToString();
				data.UpdateData(strSql);

				//所属的简历库分类变更为0
				strSql="Update [bst_Company_ResumeDatabase] Set Classid=0 Where Comid=" + strComid + " And Classid=" + strId.ToString();
				// Resumes filed under the deleted category are moved to Classid 0. The redirect to
				// the bare path drops Action, so refreshing the page does not repeat the delete.
				data.UpdateData(strSql);

				Response.Redirect(Request.CurrentExecutionFilePath.ToString());
			}
			//修改类别
			else if(strAction=="update")
			{
				pan_Add.Visible = false;
				pan_Update.Visible = true;
				lbl_Operate.Text="修改类别";

				//读取当前简历库类型
				strSql="Select Cid,ClassName From [bst_Company_ResumeDbClass] Where Comid=" + strComid + " And Cid=" + strId.ToString();
				// Fills the text box with the current name; with no matching row the box stays
				// empty. btn_Update_Click reads Cid from the request again, so Cid must still be
				// present on the postback.
				SqlDataReader objDR = data.ReaderRow(strSql);

				if(objDR!=null)
				{
					txt_ClassName.Text=objDR["ClassName"].ToString();

					objDR.Close();
				}
			}
			//增加类别
			else
			{
				pan_Add.Visible = true;
				pan_Update.Visible = false;
				lbl_Operate.Text="新增类别";
			}
		}

		void Com_ClassRead()
		{
			string strSql;

			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string strComid=Session["Comid"].ToString();

			// Lists only this company's categories, lowest Cid first. The view is disposed once
			// DataBind has built the items.
			strSql="Select Cid,ClassName From [bst_Company_ResumeDbClass] Where Comid=" + strComid + " Order By Cid Asc";

			DataView objDataView = data.ReaderDataView(strSql);

			lit_DbClass.DataSource=objDataView;
			lit_DbClass.DataBind();

			objDataView.Dispose();
		}


		//ItemDataBound、ItemCreated
		protected void DbClass_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			DataListItem item = e.Item;
			
			// Header and footer items are skipped. ItemIndex is zero-based, so the third row shows
			// "3".
			if ((item.ItemType == ListItemType.Item) || (item.ItemType == ListItemType.AlternatingItem))
			{
				//定义控件
				Label lbl_Orderid=(Label)item.FindControl("lbl_Orderid");

				//显示序号
				lbl_Orderid.Text=Convert.ToString(item.ItemIndex+1);
			}		
		}

		//新增类别
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strSql,strClassName;
			string strComid;

			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("../c_Company/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			strComid=Session["Comid"].ToString();

			//拼写简历库类型
			strClassName=dll.ReplaceString(txt_ClassName.Text.ToString());

			// The company id goes in unquoted and the name in single quotes. After the insert, the
			// redirect returns to add mode with the refreshed list.
			strSql="Insert Into [bst_Company_ResumeDbClass] (Comid,ClassName) Values (" + strComid + ",'" + strClassName + "')";
			data.UpdateData(strSql);

			//跳转
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			string strSql,strClassName;
			string strComid,strId="0";

			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("../c_Company/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			strComid=Session["Comid"].ToString();

			if(Request.Params["Cid"]!=null)
				if(Request.Params["Cid"].ToString()!="")
					strId=dll.ReplaceString(Request.Params["Cid"].ToString());

			int intCid;
			// Cid is taken from the request as in Pan_Show and falls back to "0" when missing or
			// not an integer. The update is limited to the session's Comid.
			if(!int.TryParse(strId,out intCid))
				strId="0";

			//拼写简历库类型
			strClassName=dll.ReplaceString(txt_ClassName.Text.ToString());


			strSql="Update [bst_Company_ResumeDbClass] Set ClassName='" + strClassName + "' Where Comid=" + strComid + " And Cid=" + strId.ToString();
			data.UpdateData(strSql);

			//跳转
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
