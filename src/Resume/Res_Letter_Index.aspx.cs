/*
 * Lets a signed-in person list, add, edit and delete their cover letters, with at most five kept
 * per account. The list is bound on every GET. The Action and Mid query values then choose one of
 * three paths: delete and return, load a letter into the update panel, or show the add panel.
 * Adding and saving arrive as button postbacks that reuse the same session identity. After an add
 * or delete, the LetterNum counter in bst_Person_Account is recomputed from the letter table. The
 * add handler reads that counter to enforce the limit.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;

using DranoVio.Components;

namespace DranoVio.Resume
{
	/// <summary>
	/// Res_Letter_Index 的摘要说明。
	/// </summary>
	public class Res_Letter_Index : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList lit_MyLetter;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.TextBox txt_LetterName;
		protected System.Web.UI.WebControls.TextBox txt_LetterDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LetterName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LetterDesc;
		protected System.Web.UI.WebControls.Panel pan_Update;

		public String pub_WebName;
		Publics bll_pub = new Publics();
		Database bll_db = new Database ();
		Systems bll_system = new Systems();
		LetterDB let_db = new LetterDB();

		/// <summary>
		/// All work here happens on GET. Delete and edit are selected by links carrying Action and
		/// Mid, while adds and saves come back through the button handlers.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			if (!this.Page.IsPostBack)
			{
				mf_CheckPerlogin();
				mf_Systemtitle();
				mf_MyLetter();
				ShowFormData();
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
		#region 根据参数返回数据表结果，重写为自定义的函数

		/// <summary>
		/// A single-argument Response.Redirect ends the response, so a visitor without both session
		/// values never reaches the later steps.
		/// </summary>
		private void mf_CheckPerlogin()
		{
			//如果未登录则转向到登陆页
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+ Request.CurrentExecutionFilePath.ToString());
		}
		
		/// <summary>
		/// If WebState reads "False", the closed-site message is written and Response.End stops the
		/// page. Otherwise WebName is stored for the markup.
		/// </summary>
		private void mf_Systemtitle ()
		{
			//获取系统参数
			Int32 pub_ColumnID = 0;
			Systems bll_system = new Systems();
			System.Data.SqlClient.SqlDataReader dr_list=bll_system.System_Parameter_Title (pub_ColumnID.ToString());
			if (dr_list != null)
			{
				if (dr_list["WebState"].ToString() == "False")  //全局站点状态
				{
					Response.Write (dr_list["CloseInfo"].ToString());
					dr_list.Close();
					Response.End();
				}

				pub_WebName = dr_list["WebName"].ToString();//站点名称
				dr_list.Close();
			}
		}

		//----------------- 修改或者添加数据时Form显示数据 -----------------
		private void ShowFormData()
		{
			//初始化数据
			String pub_Mid="0";
			String dr_result,pub_Perid,pub_Username;
			String pub_Report="";
			//获取链接参数
			if(Request.Params["Mid"] != null && Request.Params["Mid"].ToString() !="")
			{	
				// Without a non-empty Mid the id stays "0". A given value passes through
				// ReplaceString before it reaches any letter query.
				pub_Mid = bll_pub.ReplaceString(Request.Params["Mid"].ToString ());
			}
			
			if (Request.Params["Action"]!=null)
			{  
				// Action is matched exactly against "delete" and "update". A missing or
				// differently spelled value, such as "Delete", falls through to the add form.
				pub_Report = Request.Params["Action"].ToString();
			}

			//如果未登录则转向到登陆页
			if (Session["Perid"]==null || Session["perUsername"]==null)
						Response.Redirect("../Person/Login.aspx?Prevurl="+ Request.CurrentExecutionFilePath.ToString());
			pub_Perid =Session["Perid"].ToString();
			pub_Username =Session["perUsername"].ToString();

			//判断用户操作类型   
            //删除数据
			if (pub_Report == "delete")
			{
				// Only a result of "1" counts as a successful delete, and only then is LetterNum
				// recounted.
				dr_result = let_db.Person_Letter_Delete(pub_Perid,pub_Username,pub_Mid);
				if (dr_result=="1")
				{
					String pub_Sql;
					// LetterNum is set to the person's actual row count in bst_Person_Letter
					// instead of being decremented, so it matches the table whatever it held
					// before. Single quotes in the user name are doubled to keep it inside its SQL
					// literal.
					pub_Sql="Update [bst_Person_Account] Set LetterNum=(Select Count(Mid) From [bst_Person_Letter] Where Perid=" + pub_Perid + " And Username='" + pub_Username.Replace("'", "''") + "') Where Perid=" + pub_Perid + " And Username='" + pub_Username.Replace("'", "''") + "'"; 
					bll_db.UpdateData(pub_Sql);
				}
				// The redirect drops Action and Mid, so reloading afterwards shows the add form
				// rather than repeating the delete.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString());
			}
			//修改数据
			else if (pub_Report == "update")
			{
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text = "修改求职信";

				System.Data.SqlClient.SqlDataReader dr_list=let_db.Person_Letter_Read(pub_Perid, pub_Username, pub_Mid);

				// If no letter matches this person and Mid, the text boxes stay empty while the
				// update panel still shows.
				if(dr_list.Read())
				{
					txt_LetterName.Text = dr_list["LetterName"].ToString();
					txt_LetterDesc.Text = dr_list["LetterDesc"].ToString();

				}
				dr_list.Close();
			}
			else
			{
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text = "新增求职信";
			}
		}

		#endregion

		#region 自定义的函数
		private void mf_MyLetter()
		{
			//如果未登录则转向到登陆页
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+ Request.CurrentExecutionFilePath.ToString());
			
			String pub_Perid =Session["Perid"].ToString();
			String pub_Username =Session["perUsername"].ToString();
			
			DataView dv_list =let_db.Person_Letter_List(pub_Perid,pub_Username);
			lit_MyLetter.DataSource=dv_list; 
			lit_MyLetter.DataBind ();
			dv_list.Dispose();
		}
		#endregion
		#region 完成ItemDataBinder 的序号加入
		protected void lit_MyLetter_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_OrderID=(Label)e.Item.FindControl ("lbl_Orderid");
				// Numbers rows from 1 by position in the current bind, so the third letter shown
				// gets "3". The number is not the letter's Mid.
				lbl_OrderID.Text=Convert.ToString (e.Item.ItemIndex +1);
			}
		}
		#endregion

		#region 添加数据
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			//如果未登录则转向到登陆页
			if (Session["Perid"]==null || Session["perUsername"]==null)
						Response.Redirect("../Person/Login.aspx?Prevurl="+ Request.CurrentExecutionFilePath.ToString());
			String pub_Perid =Session["Perid"].ToString();
			String pub_Username =Session["perUsername"].ToString();

			String pub_Sql,dr_result;

			String LetterName = bll_pub.ReplaceString(txt_LetterName.Text);
			// The name and the description are cleaned by different helpers: ReplaceString and
			// ReplaceRichString respectively.
			String LetterDesc = bll_pub.ReplaceRichString(txt_LetterDesc.Text);

			//判断是否可以继续添加求职信息  5条
			pub_Sql="Select LetterNum From [bst_Person_Account] Where Perid=" + pub_Perid + " And Username='" + pub_Username.Replace("'", "''") + "'"; 
			// The limit uses the stored LetterNum. With LetterNum 4 one more letter is allowed,
			// and the recount after it gives 5, which blocks the next attempt. If no account row
			// comes back, the check is skipped and the add goes ahead.
			System.Data.SqlClient.SqlDataReader dr_list=bll_db.ReaderRow(pub_Sql);
			if (dr_list!=null)
			{
				//总数字段
				int LetterNum=Convert.ToInt32(dr_list["LetterNum"].ToString());
				
				//5条控制
				if(LetterNum >= 5)
				{
					dr_list.Close();
					// The script alerts and steps the browser back, and return ends the handler
					// before any insert.
					Response.Write("<script>alert('您的求职信已经达到5份，不能创建新的求职信！');history.back(-1);</script>");
					return;
				}
				dr_list.Close();
			}

			//添加数据的SQL
			dr_result=let_db.Person_Letter_Add (pub_Perid,pub_Username,LetterName,LetterDesc);

			// Person_Letter_Add returning "0" means failure. Any other value is taken as success,
			// followed by the same recount used for delete and a redirect to the bare path.
			if (dr_result !="0")
			{

				pub_Sql="Update [bst_Person_Account] Set LetterNum=(Select Count(Mid) From [bst_Person_Letter] Where Perid=" + pub_Perid + " And Username='" + pub_Username.Replace("'", "''") + "') Where Perid=" + pub_Perid + " And Username='" + pub_Username.Replace("'", "''") + "'"; 
				bll_db.UpdateData(pub_Sql);
					
				Response.Redirect(Request.CurrentExecutionFilePath.ToString());
			}
			else
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
		}
		#endregion
		#region 更新数据
		/// <summary>
		/// Mid is read from the request again for the save and defaults to "0" when absent. A "0"
		/// result shows the error inside the update panel; anything else reloads the bare page.
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			//初始化数据
			String pub_Mid="0";
			String dr_result,pub_Perid,pub_Username;

			//获取链接参数
			if(Request.Params["Mid"] != null && Request.Params["Mid"].ToString() !="")
			{	
				pub_Mid = bll_pub.ReplaceString(Request.Params["Mid"].ToString ());
			}
			
			//如果未登录则转向到登陆页
			if (Session["Perid"]==null || Session["perUsername"]==null)
						Response.Redirect("../Person/Login.aspx?Prevurl="+ Request.CurrentExecutionFilePath.ToString());
			
			pub_Perid =Session["Perid"].ToString();
			pub_Username =Session["perUsername"].ToString();

			String LetterName = bll_pub.ReplaceString(txt_LetterName.Text);
			String LetterDesc = bll_pub.ReplaceRichString(txt_LetterDesc.Text);

			dr_result=let_db.Person_Letter_Update(pub_Perid,pub_Username,pub_Mid,LetterName,LetterDesc);
			
			if (dr_result=="0")
				lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
			else
				Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion
	}
}
