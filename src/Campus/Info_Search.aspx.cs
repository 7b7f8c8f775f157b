/*
 * Runs a paged search over campus information of class "0", filtered by a PublishDate number and a
 * free-text Key from the request, and lists twenty hits per page beside a friend-link sidebar.
 * Page_Load does the site check, binds the links and runs the search only on the first GET. Each
 * paging link and the go-to button rebuild the URL with PublishDate, Key and PageNo. The filter
 * therefore survives each page change, and the search runs again on every request instead of being
 * held between pages.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Campus
{
	/// <summary>
	/// Info_Search 的摘要说明。
	/// </summary>
	public class Info_Search : System.Web.UI.Page
	{
		#region 成员构造
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Info_List;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		public string pub_WebName;		//当前网站的名称
		public string pub_WebDomain;	//当前网站的域名

		#region 声明对象
        Publics cls_Publics    = new Publics();
        Database cls_Database  = new Database();
		Systems cls_Systems = new Systems();
		CampusDB cls_CampusDB = new CampusDB();
		#endregion
		#endregion


		#region 页面加载及绑定容器
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A postback from btn_GoPage does not rebind, because the click handler redirects to a
			// fresh GET.
			if (Page.IsPostBack==false)
			{
				Func_SystemParameter();
				Func_FriendLink();
				Func_CampusInformationBind();
			}
		}
		
		//取得网站参数
		private void Func_SystemParameter()
		{
			int par_State = 0;	//参数状态，0是获取[bst_System_Parameter]内容中的标题信息
			Systems cls_Systems = new Systems();
			SqlDataReader myReader = cls_Systems.System_Parameter_Title(par_State.ToString());
			if (myReader!=null)
			{
				// When the site is switched off, the closure text is the only output and
				// Response.End stops the page before the remaining binds.
				if (myReader["WebState"].ToString()=="False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}
				
				//读取信息
				//网站名称
				this.pub_WebName=myReader["WebName"].ToString();
				//网站域名
				this.pub_WebDomain=myReader["WebDomain"].ToString();

				myReader.Close();
			}
		}

		//友情链接
		private void Func_FriendLink ()
		{
			string par_sql;
			string par_subid = "0";
			// At most five enabled links in OrderNum order, with names cut to 12 characters.
			par_sql="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + par_subid + " Order By OrderNum Asc";

		//获取数据
			DataView obj_DataView = cls_Database.ReaderDataView(par_sql);
			
			//绑定数据容器
			lit_Friend.DataSource = obj_DataView;
			lit_Friend.DataBind();

		//销毁数据
			obj_DataView.Dispose();
		}


		//绑定容器
		private void Func_CampusInformationBind()
		{
			//公司通知
			string par_ClassID = "0";
			string par_PublishDate = "0";
			string par_key = "";
			// PublishDate is kept only if the raw value passes IsNumeric; otherwise it stays "0".
			// Key stays empty when absent. Both pass through ReplaceString before they reach
			// Campus_Information_Search.
			if(Request.Params["PublishDate"]!=null && cls_Publics.IsNumeric(Request.Params["PublishDate"].ToString())==true) par_PublishDate = cls_Publics.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["Key"]!=null) par_key = cls_Publics.ReplaceString(Request.Params["Key"].ToString());

			//获取数据集
			DataView obj_DataView = cls_CampusDB.Campus_Information_Search(par_PublishDate,par_key,par_ClassID);

			//定义分页类
			PagedDataSource obj_PagedDataSource = new PagedDataSource();

			//定义分页数据源
			obj_PagedDataSource.DataSource = obj_DataView;
			obj_PagedDataSource.AllowPaging = true;
			obj_PagedDataSource.PageSize = 20;

			// The page defaults to 1. Any PageNo that fails IsNumeric or lies outside 1..PageCount
			// is dropped: with 45 hits there are 3 pages, so PageNo=4 shows page 1.
			int par_PageNoFlag = 1;
			if(Request.Params["PageNo"]!=null)
			{
				string par_TempPageNo = cls_Publics.ReplaceString(Request.Params["PageNo"].ToString());
				if (cls_Publics.IsNumeric(par_TempPageNo)==true && Convert.ToInt32(par_TempPageNo)>=1 && Convert.ToInt32(par_TempPageNo)<=obj_PagedDataSource.PageCount)
					par_PageNoFlag = Convert.ToInt32(par_TempPageNo);
			}
			// CurrentPageIndex is zero-based, hence the minus one.
			obj_PagedDataSource.CurrentPageIndex = par_PageNoFlag - 1;

			//显示当前分页记录
			lbl_PageNo.Text="共<font color=#ff0000>"+obj_DataView.Count+"</font>条 分<font color=#ff0000>"+obj_PagedDataSource.PageCount+"</font>页 | 当前第<font color=#ff0000>"+par_PageNoFlag.ToString() +"</font>页";
			// Puts the page being shown into the box so the go button starts from it.
			txt_PageNo.Text=par_PageNoFlag.ToString();
			
			//显示首页按键
			if (!(obj_PagedDataSource.IsFirstPage))
			{
				// Key is URL-encoded because it is free text, and a space or & in it would
				// otherwise break the query string. PublishDate needs no encoding because it
				// passed IsNumeric.
				hyl_First.NavigateUrl =  Request.CurrentExecutionFilePath+"?PublishDate="+par_PublishDate+"&Key="+Server.UrlEncode(par_key)+"&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath+"?PublishDate="+par_PublishDate+"&Key="+Server.UrlEncode(par_key)+"&PageNo="+Convert.ToString(par_PageNoFlag-1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			//显示末页按键
			if (!(obj_PagedDataSource.IsLastPage))
			{
				// Next and last carry the same filter, so the search results stay the same while
				// only PageNo changes.
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath+"?PublishDate="+par_PublishDate+"&Key="+Server.UrlEncode(par_key)+"&PageNo="+Convert.ToString(par_PageNoFlag+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath+"?PublishDate="+par_PublishDate+"&Key="+Server.UrlEncode(par_key)+"&PageNo="+obj_PagedDataSource.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			
			//绑定容器
			lit_Info_List.DataSource=obj_PagedDataSource;
			lit_Info_List.DataBind();
			
			//销毁数据
			obj_DataView.Dispose();

		}
		#endregion

		#region 自动生成
		/// <summary>
		/// Page_Load is attached to Load only by InitializeComponent.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{
			this.Load += new EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Reads the filter from the request again, because a postback gets a new page instance and
		/// keeps no values from the first load. The typed page number goes out unchecked and is
		/// range-checked on the next load.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string par_PublishDate = "0";
			string par_key = "";
			if(Request.Params["PublishDate"]!=null && cls_Publics.IsNumeric(Request.Params["PublishDate"].ToString())==true) par_PublishDate = cls_Publics.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["Key"]!=null) par_key = cls_Publics.ReplaceString(Request.Params["Key"].ToString());

			string par_PageNo = cls_Publics.ReplaceString(txt_PageNo.Text.ToString());
			// The rebuilt URL matches the paging links, so the go button and the links reach the
			// same filtered result.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PublishDate=" + par_PublishDate + "&Key=" + Server.UrlEncode(par_key) + "&PageNo=" + par_PageNo.ToString());
		}
	}
}
