/*
 * Shows one action record in a popup and marks it as read. Check_Train ends the popup with an
 * alert and window.close script when there is no session. Action_Bind takes a numeric Aid,
 * confirms the record belongs to the session's trainee and joins to an existing lesson, flips Flag
 * from 0 to 1, then binds the full joined row. Action_ItemDataBound formats the Mans and Memo
 * columns for display.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient; 
using DranoVio.Components;

namespace DranoVio.Train
{
	public class Tra_Action_Read : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.DataList lit_Action;

		private DranoVio.Components.Publics Pub_Class = new DranoVio.Components.Publics();
		private DranoVio.Components.Database Da_Class = new DranoVio.Components.Database();
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (! Page.IsPostBack)
			{
				Check_Train();
				Check_State();
				Action_Bind();
			}
		}

		//检查是否登录学员中心
		private void Check_Train()
		{
			// This page is opened as a popup, so instead of redirecting it closes itself with an
			// alert.
			if (Session["Traid"] == null || Session["traUsername"] == null)
			{
				Response.Write("<script>alert('请先登录到网站再进行该操作！');window.close();</script>");
				Response.End();
			}
		}

		//检查系统参数
		private void Check_State()
		{
			int Flag = 0;

			DranoVio.Components.Systems sysClass = new DranoVio.Components.Systems();
			SqlDataReader sysSR = sysClass.System_Parameter_Title(Flag.ToString());
			
			if (sysSR != null)
			{
				if (sysSR["WebState"].ToString() == "False")
				{
					Response.Write(sysSR["CloseInfo"].ToString());
					sysSR.Close();
					Response.End();
				}

				pub_WebName = sysSR["WebName"].ToString();
				pub_WebDomain = sysSR["WebDomain"].ToString();
				
				sysSR.Close();
			}
		}

		#region Web Form Designer generated code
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


		//资料显示
		private void Action_Bind()
		{
			#region 参数传值
			// A missing or non-numeric Aid stays "0".
			string Aid = "0";
			if (Request.Params["Aid"] != null && Pub_Class.IsNumeric(Request.Params["Aid"].ToString()))
				Aid = Pub_Class.ReplaceString(Request.Params["Aid"]);
			#endregion

			#region 判断是否重新登录
			if (Session["Traid"] == null || Session["traUsername"] == null)
				Response.Redirect("../Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Aid=" + Aid.ToString());
			#endregion

			#region 参数定义
			string TSql;
			string Traid = Session["Traid"].ToString();
			#endregion

			//判断是否选择了相关信息
			TSql = "Select c.Aid,c.Flag From [bst_Train_Action] As c Inner Join [bst_Train_Lesson] As l On c.Lessonid=l.Mid Where c.Traid=" + Traid + " And c.Aid=" + Aid.ToString();

			// The inner join to the lesson table means a record whose lesson row is missing counts
			// as not found. A null reader takes the not-found branch.
			SqlDataReader aSR = Da_Class.ReaderRow(TSql);
			if (aSR != null)
			{
				#region 更新阅读标示
				// Only an unread record is updated, so reopening an already read one writes
				// nothing.
				if (aSR["Flag"].ToString() == "0")
				{
					TSql = "Update [bst_Train_Action] Set Flag=1 Where Traid=" + Traid + " And Aid=" + Aid.ToString();
					Da_Class.UpdateData(TSql);
				}
				#endregion

				#region 显示数据
				TSql = "Select c.Aid,c.Traid,c.Lessonid,l.LessonName,c.Realname,c.Phone,c.Email,c.Fax,c.Mt,c.CompanyName,c.JobName,c.Mans,c.Address,c.Memo,c.UpdateDate From [bst_Train_Action] As c Inner Join [bst_Train_Lesson] As l On c.Lessonid=l.Mid Where c.Traid=" + Traid + " And c.Aid=" + Aid.ToString();

				DataView myDV = Da_Class.ReaderDataView(TSql);
				
				lit_Action.DataSource = myDV;
				lit_Action.DataBind();
				
				myDV.Dispose();
				#endregion
			}
			else
			{
				Response.Write("没有找到该信息！");
				Response.End();
			}

			// Reached only when a row was found, because the else branch ends the response first.
			aSR.Close();
		}

		protected void Action_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.AlternatingItem || 
				e.Item.ItemType == ListItemType.Item)
			{
				#region 变量定义
				Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
				Label lbl_Memo = (Label)e.Item.FindControl("lbl_Memo");

				// Positions follow the second SELECT's column list: Mans is index 11 and Memo
				// index 13.
				string Mans = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string Memo = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				#endregion
				
				lbl_Mans.Text = Pub_Class.Train_Mans(Mans.ToString());

				//留言信息处理
				if (Memo != DBNull.Value.ToString() && Memo != "")
				{
					// Encoding comes first so the <br> and &nbsp; added next are not escaped: "a
					// b\nc" becomes "a&nbsp;b<br>c".
					Memo = HttpUtility.HtmlEncode(Memo);
					Memo = Memo.Replace("\n", "<br>");
					Memo = Memo.Replace(" ", "&nbsp;");
					
					lbl_Memo.Text = Memo.ToString();
				}
			}
		}
	}
}
