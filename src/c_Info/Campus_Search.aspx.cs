/*
 * Searches items under parent category 1004 for the session's sub-site, optionally narrowed to one
 * child category and a keyword, and shows the hits 20 per page. Page_Load redirects visitors
 * without a sub-site id. On the first request it loads site parameters, the dropdown, recommended
 * items and friend links before Load_InfoSearch binds the results. Classid, Key and PageNo travel
 * in the query string. The Go button and every pager link rebuild that string, so each page of
 * results is a new GET that repeats the search.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Info
{
	/// <summary>
	/// 校园风采信息搜索
	/// </summary>
	public class Campus_Search : System.Web.UI.Page
	{
		public string pub_WebName; //系统参数
		public string pub_Subid; //系统编号
		public string pub_TypeName; //父栏目名

		protected DropDownList ddl_Classid;
		protected DataList lit_Info_Hot;
		protected DataList lit_Friend;
		protected DataList lit_Info_List;
		protected Label lbl_PageNo;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
	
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 页面加载
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without the session's sub-site id nothing can be scoped, so the visitor goes back to
			// the index.
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
				return;
			}
			pub_Subid=Session["Subid"].ToString();

			// Only the first GET loads data; the Go button's postback ends in a redirect instead.
			if(!this.Page.IsPostBack)
			{
				Load_Webinfo();
				Load_Class();
				Load_Info_Hot();
				Load_FriendLink();
				Load_InfoSearch();
			}
		}

		/// <summary>
		/// Created at page construction, before Page_Load, despite being declared after it.
		/// </summary>
		DranoVio.Components.Publics Public = new DranoVio.Components.Publics();
		DranoVio.Components.InfoDB User = new InfoDB();
		Database Data = new Database();

		/// <summary>
		/// 系统参数
		/// </summary>
		protected void Load_Webinfo()
		{
			Systems Sys = new Systems();
			SqlDataReader BFD=Sys.System_Parameter_Title(pub_Subid);
			// A missing parameter row leaves pub_WebName null and the page renders anyway.
			if(BFD!=null)
			{
				//首先的判断该子站的状态
				if(BFD["WebState"].ToString()=="False")
				{
					//休息一会或者是程序正在维护
					Response.Write(BFD["CloseInfo"].ToString());
					// Closing before Response.End matters because End stops execution, skipping
					// every later loader for a closed sub-site.
					BFD.Close();
					Response.End();
				}

				//系统站点
				pub_WebName=BFD["WebName"].ToString(); //子站点名称
				BFD.Close();
			}
		}

		/// <summary>
		/// 搜索信息列表
		/// </summary>
		protected void Load_InfoSearch()
		{
			//子系统编号
			string Subid=pub_Subid;

			//类别
			string Parentid="1004";

			//栏目
			string Classid="0";

			//关键词
			string SearchKey="";

			// Classid must pass the numeric check to replace 0. Key is only passed through
			// ReplaceString, and an absent Key sends an empty string to Information_Search.
			if(Request.Params["Classid"]!=null && Public.IsNumeric(Request.Params["Classid"].ToString()))
				Classid=Public.ReplaceString(Request.Params["Classid"].ToString());
			if(Request.Params["Key"]!=null)
				SearchKey=Public.ReplaceString(Request.Params["Key"].ToString());

			// The search combines parent 1004, the chosen Classid, the keyword and the sub-site.
			DataView BFD=User.Information_Search(Parentid,Classid,SearchKey,Subid);
			PagedDataSource objPds=new PagedDataSource();
			objPds.DataSource=BFD;
			objPds.AllowPaging=true;
			objPds.PageSize=20;

			int intCurrenpage=1;
			if(Request.Params["PageNo"]!=null)
			{
				string strPageNo=Public.ReplaceString(Request.Params["PageNo"].ToString());
				// Out-of-range or non-numeric PageNo shows page 1; e.g. PageNo=0 or PageNo=abc
				// both give the first page.
				if(Public.IsNumeric(strPageNo) && Convert.ToInt32(strPageNo)>=1 && Convert.ToInt32(strPageNo)<=objPds.PageCount)
					intCurrenpage=Convert.ToInt32(strPageNo); //页数有效
			}
			// Zero-based index: page 3 becomes index 2, rows 41 to 60.
			objPds.CurrentPageIndex=intCurrenpage - 1;

			/* 显示控制 */
			lbl_PageNo.Text="共<font color=#ff0000>"+BFD.Count.ToString()+"</font>条 分<font color=#ff0000>"+objPds.PageCount.ToString()+"</font>页 | 当前第<font color=#ff0000>"+intCurrenpage.ToString()+"</font>页";
			txt_PageNo.Text=intCurrenpage.ToString();

			// Key is URL-encoded in every pager link so that spaces or & in the keyword do not
			// break the query string. Classid has passed the numeric check and is appended as is.
			if(!objPds.IsFirstPage)
			{
					hyl_First.NavigateUrl=Request.CurrentExecutionFilePath+"?Classid="+Classid+"&Key="+Server.UrlEncode(SearchKey)+"&PageNo=1";
					hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath+"?Classid="+Classid+"&Key="+Server.UrlEncode(SearchKey)+"&PageNo="+Convert.ToString(intCurrenpage-1)+"";
			}
			else
			{
					hyl_First.ForeColor=Color.Gray;
					hyl_Prev.ForeColor=Color.Gray;
			}

			// Next and Last get URLs except on the last page, where they stay unlinked and grey.
			if(!objPds.IsLastPage)
			{
					hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath+"?Classid="+Classid+"&Key="+Server.UrlEncode(SearchKey)+"&PageNo="+Convert.ToString(intCurrenpage+1)+"";
					hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath+"?Classid="+Classid+"&Key="+Server.UrlEncode(SearchKey)+"&PageNo="+objPds.PageCount.ToString()+"";
			}
			else
			{
					hyl_Next.ForeColor=Color.Gray;
					hyl_Last.ForeColor=Color.Gray;
			}
			lit_Info_List.DataSource=objPds;
			lit_Info_List.DataBind();
			// Disposed only after DataBind has read the rows into the DataList.
			BFD.Dispose();
		}

		/// <summary>
		/// 跳转按钮
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// Carries Classid and Key from the current URL into the redirect so the search
			// survives the jump. The typed page is checked against PageCount on the next request.
			string Classid="0";
			string SearchKey="";
			if(Request.Params["Classid"]!=null && Public.IsNumeric(Request.Params["Classid"].ToString()))
				Classid=Public.ReplaceString(Request.Params["Classid"].ToString());
			if(Request.Params["Key"]!=null)
				SearchKey=Public.ReplaceString(Request.Params["Key"].ToString());

			string PageNo=Public.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Classid="+Classid+"&Key="+Server.UrlEncode(SearchKey)+"&PageNo="+PageNo.ToString()+"");
		}

		/// <summary>
		/// 信息栏目下拉菜单
		/// </summary>
		protected void Load_Class()
		{
			//大类别
			string Parentid="1004";

			// Dropdown of the children of parent 1004 by Orderid: TypeName as text, Mid as value.
			string strSql="Select Mid,TypeName From [bst_Information_Type] Where Parentid="+Parentid+" Order By Orderid Asc";
			SqlDataReader BFD=Data.ReaderRows(strSql);
			while(BFD.Read())
			{
				ddl_Classid.Items.Add(new ListItem(BFD["TypeName"].ToString(),BFD["Mid"].ToString()));
			}
			BFD.Close();
		}

		/// <summary>
		/// 大类推荐信息
		/// </summary>
		protected void Load_Info_Hot()
		{
			//子系统编号
			string Subid=pub_Subid;	

			//类别
			string Parentid="1004";

			// Recommended items of parent 1004 for this sub-site, independent of the search terms.
			DataView BFD=User.Information_Hot(Parentid,Subid);
			lit_Info_Hot.DataSource=BFD;
			lit_Info_Hot.DataBind();
			BFD.Dispose();
		}

		/// <summary>
		/// 友情链接
		/// </summary>
		protected void Load_FriendLink()
		{
			//子系统编号
			string Subid=pub_Subid;

			// Up to five enabled friend links of this sub-site, names cut to 12 characters,
			// ordered by OrderNum.
			string strSql="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+Subid+" Order By OrderNum Asc";
			DataView BFD=Data.ReaderDataView(strSql);
			lit_Friend.DataSource=BFD;
			lit_Friend.DataBind();
			BFD.Dispose();
		}
	}
}
