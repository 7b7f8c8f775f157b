/*
 * Shows one application in the popup opened from the application list. On first load it ends the
 * popup if nobody is logged in and reads the site settings. SetApplyRead then finds the row by Mid
 * and the session's Traid, sets an unread row's Flag to 1 and binds the full record to lit_Apply.
 * Apply_ItemDataBound turns the coded columns into display text and renders the description as
 * encoded HTML with line breaks kept.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Train
{
	/// <summary>
	/// 简历申请查看阅读
	/// </summary>
	public class Tra_Apply_Read : System.Web.UI.Page
	{
		//版权、域名设置
		public string pub_WebName;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.DataList lit_Apply;

		Publics bll = new Publics();
		Database dal = new Database();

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

		#region 页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				IsLogin();
				//版权、域名设置开始
				SetWebSet();
				//版权、域名设置结束
				SetApplyRead();
			}
		}
		#endregion

		#region 是否登录
		private void IsLogin()
		{
			//========================================================
			//是否登录，检查Session，没有登录转向到登录页面
			//========================================================
			if (Session["Traid"]==null || Session["traUsername"]==null)
			{
				// In the popup an alert is shown and the window closes, instead of a redirect;
				// Response.End stops the rest of the page.
				Response.Write("<script>alert('请先登录到网站再进行该操作！');window.close();</script>");
				Response.End();
			}
		}
		#endregion

		#region 版权、域名设置
		private void SetWebSet()
		{
			//========================================================
			//读取参数设置,取得版权、域名、关闭设置
			//========================================================
			int Mid = 0;
			Systems bll = new Systems();
	
			// Parameter row for Mid 0; when WebState is "False", CloseInfo is written and the
			// response ends after the reader is closed.
			SqlDataReader dr = bll.System_Parameter_Title(Mid.ToString());
			if (dr != null)
			{
				//判断是否关闭
				if (dr["WebState"].ToString() == "False")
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
		#endregion

		#region 阅读文章
		private void SetApplyRead()
		{
			// Mid stays "0" when the parameter is missing or not numeric, so the queries below
			// always get a value.
			string Mid = "0";
			if(Request.Params["Mid"] != null && bll.IsNumeric(Request.Params["Mid"].ToString()))
				Mid = bll.ReplaceString(Request.Params["Mid"].ToString());

			if (Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+Mid);

			string Traid = Session["Traid"].ToString();

			// This first query only checks that the record exists for this account and reads its
			// Flag.
			string tSql = "Select Mid,Flag From [bst_Train_Apply] Where Traid="+Traid+" And Mid="+Mid;
			SqlDataReader dr = dal.ReaderRow(tSql);
			// A null reader counts as no matching record: the message is written and Response.End
			// stops the page, so the Close at the end only runs for a real reader.
			if (dr != null)
			{
				//更新状态为已读
				if (dr["Flag"].ToString()=="0")
				{
					// Marks the record as read, which switches its icon on the list page.
					tSql = "Update [bst_Train_Apply] Set Flag=1 Where Traid="+Traid+" And Mid="+Mid;
					dal.UpdateData(tSql);
				}

				//查询出数据(阅读类)
				tSql = "Select Mid,Traid,Title,Property,Type,UserType,Mans,BeginDate,EndDate,TrainDesc,Linkman,Phone,Fax,Email,Mt,Address,UpdateDate From [bst_Train_Apply] Where Traid="+Traid+" And Mid="+Mid;

				DataView dv = dal.ReaderDataView(tSql);

				//绑定
				lit_Apply.DataSource = dv;
				lit_Apply.DataBind();

				dv.Dispose();
			}
			else
			{
				Response.Write("没有找到该信息！");
				Response.End();
			}
			dr.Close();
		}
		#endregion

		#region 加载时的操作
		protected void Apply_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Property = (Label)e.Item.FindControl("lbl_Property");
				Label lbl_Type = (Label)e.Item.FindControl("lbl_Type");
				Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
				Label lbl_TrainDesc = (Label)e.Item.FindControl("lbl_TrainDesc");

				//取得列值
				string tProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string tType = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string tMans = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				// Index 9 must stay TrainDesc in the select list above.
				string tTrainDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();

				lbl_Property.Text = bll.Train_Property(tProperty);
				lbl_Type.Text = bll.Train_Type(tType);
				lbl_Mans.Text = bll.Train_Mans(tMans);

				//文章内容参数替换
				if (tTrainDesc!=System.DBNull.Value.ToString() && tTrainDesc!="")
				{
					// Encoding runs before the replacements so the added tags stay markup. For
					// example, "a  b\n<c>" becomes "a&nbsp;&nbsp;b<br>&lt;c&gt;".
					tTrainDesc=Server.HtmlEncode(tTrainDesc);
					tTrainDesc=tTrainDesc.Replace("\n","<br>");
					tTrainDesc=tTrainDesc.Replace(" ","&nbsp;");
					lbl_TrainDesc.Text = tTrainDesc;
				}
			}
		}
		#endregion
	}
}
