/*
 * Shows one training action record in a popup and marks it read on first view. Page_Load needs
 * Subid, then Check_User closes the window when login keys are missing, Check_WebState loads the
 * site names, and BindData does the work. BindData takes Aid from the query string and confirms
 * the record belongs to the session's Traid. It sets Flag to 1 if still 0, then binds the full
 * joined row to the DataList. Action_ItemDataBound formats Mans and an HTML-encoded Memo.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;

using DranoVio.Components;

namespace DranoVio.c_Train
{
	/// <summary>
	/// Tra_Action_Read 的摘要说明。
	/// </summary>
	public class Tra_Action_Read : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList lit_Action;
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;

		DranoVio.Components.Publics M_pub	= new DranoVio.Components.Publics();
		DranoVio.Components.Database	Db	= new DranoVio.Components.Database();

		#region 检查状态
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null) 
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid		= Session["Subid"].ToString();
				if(!this.Page.IsPostBack)
				{
					Check_User();
					Check_WebState();
					BindData();
				}
			}
		}

		#region 检查用户是否登录，否则导向登录页面
		private void Check_User()
		{
			if ((Session["Traid"]==null) || (Session["traUsername"]==null))
			{
				// Runs in a popup, so instead of redirecting it alerts and closes the window;
				// Response.End stops the rest of the page.
				Response.Write("<script>alert('请先登录到网站再进行该操作！');window.close();</script>");
				Response.End();
			}
		}
		#endregion

		#region 检查是否关闭网站
		private void Check_WebState()
		{
			DranoVio.Components.Systems Sys	= new DranoVio.Components.Systems();
			SqlDataReader rdr;
			rdr=Sys.System_Parameter_Title(pub_Subid);
			if(rdr!=null)
			{
				if(rdr["WebState"].ToString()=="False")
				{
					Response.Write(rdr["CloseInfo"].ToString());
					rdr.Close();
					Response.End();
				}
				pub_WebName					= rdr["WebName"].ToString();
				pub_WebDomain				= rdr["WebDomain"].ToString();
				rdr.Close();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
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
		#endregion

		private void BindData()
		{
			string strSql;
			// Aid stays "0" unless the query value is numeric, so a missing or bad value simply
			// finds no record.
			string Aid	= "0";
			if(Request.Params["Aid"] != null && M_pub.IsNumeric(Request.Params["Aid"].ToString()))
				Aid				= M_pub.ReplaceString(Request.Params["Aid"].ToString());
			
			// Second guard after Check_User; on this path the current Aid rides along inside
			// PrevUrl.
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString() + "?Aid=" + Aid.ToString());

			string Traid		= Session["Traid"].ToString();

			// The inner join with bst_Train_Lesson and the Traid filter mean a record of another
			// account, or one whose lesson row is gone, counts as not found.
			strSql	="Select c.Aid,c.Flag From [bst_Train_Action] As c Inner Join [bst_Train_Lesson] As l On c.Lessonid=l.Mid Where c.Traid=" + Traid.ToString() + " And c.Aid=" + Aid.ToString();
			SqlDataReader rdr	= Db.ReaderRow(strSql);
			// Null means no row; columns are read straight off the reader, so ReaderRow must
			// return it already on its row.
			if (rdr!=null)
			{
				// First view flips Flag from 0 to 1, which turns the list icon in Tra_Action to
				// read.
				if(rdr["Flag"].ToString()=="0")
				{
					strSql="Update [bst_Train_Action] Set Flag=1 Where Traid=" + Traid.ToString() + " And Aid=" + Aid.ToString();
					Db.UpdateData(strSql);
				}

				// Action_ItemDataBound reads Mans at position 11 and Memo at 13, so this column
				// order must stay.
				strSql			="Select c.Aid,c.Traid,c.Lessonid,l.LessonName,c.Realname,c.Phone,c.Email,c.Fax,c.Mt,c.CompanyName,c.JobName,c.Mans,c.Address,c.Memo,c.UpdateDate From [bst_Train_Action] As c Inner Join [bst_Train_Lesson] As l On c.Lessonid=l.Mid Where c.Traid=" + Traid.ToString() + " And c.Aid=" + Aid.ToString();
				DataView dtv	= Db.ReaderDataView(strSql);
				lit_Action.DataSource=dtv;
				lit_Action.DataBind();
				dtv.Dispose();
			}
			else
			{
			// Response.End stops here, so the Close below only runs for a found row.
			Response.Write("没有找到该信息！");
			Response.End();              
			}
			rdr.Close();
		}

		protected void Action_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item)
			{
				Label lbl_Mans			= (Label)e.Item.FindControl("lbl_Mans");
				Label lbl_Memo			= (Label)e.Item.FindControl("lbl_Memo");

				string Mans				= ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string Memo				= ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

				lbl_Mans.Text			=M_pub.Train_Mans(Mans);
				
				// A null or empty Memo leaves lbl_Memo as the markup set it.
				if(Memo != System.DBNull.Value.ToString() && Memo !="")
				{
					// Encoding comes first so the <br> and &nbsp; added after stay markup; e.g. "a
					// b\nc" becomes "a&nbsp;&nbsp;b<br>c".
					Memo				= HttpUtility.HtmlEncode(Memo).Replace("\n","<br>");
					Memo				= Memo.Replace(" ","&nbsp;");
					lbl_Memo.Text		= Memo;
				}
			}
		}
	}
}
