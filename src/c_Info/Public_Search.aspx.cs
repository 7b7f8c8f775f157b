/*
 * Lists search results for information under parent id 1006 in the session's channel, 20 per page,
 * with links to move between pages. On the first request Page_Load checks the site state, then
 * fills the category drop-down, the hot list, up to five links and the result list. Show_ListInfo
 * rebuilds the search from the Classid, Key and PageNo request values. Every paging link and the
 * go-to-page button carry those three values in the URL, so each page is a fresh request that runs
 * the search again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_Info
{
	/// <summary>
	/// 搜索
	/// </summary>
	public class Public_Search : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		public string pub_WebName;
		public string pub_Subid;
		public string pub_TypeName;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		Publics                VelraNex           = new Publics();
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Info_List;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		InfoDB                 VelraNexInfo       = new InfoDB();
		Database               VelraNexDB         = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//如果为空,返回首页
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				// All lists on this page use this channel value, so it is read before any of them.
				pub_Subid        = Session["Subid"].ToString();

				if (!Page.IsPostBack)
				{
					// Checked first, so a closed site ends the response before the search runs.
					Show_WebState_Title();
					Show_TypeDdl();
					Show_ListHot();
					Show_Friendlink();
					Show_ListInfo();
			}
		}
		}

		protected void Show_WebState_Title()
		{
			DranoVio.Components.Systems    EySystem = new DranoVio.Components.Systems();
			SqlDataReader          sdr      = EySystem.System_Parameter_Title(pub_Subid);
			if (sdr!=null)
			{
				// The reader is used without Read, so it must already be on a row. It is closed
				// before Response.End, which stops the request.
				if(sdr["WebState"].ToString()=="False")
				{
					Response.Write(sdr["CloseInfo"].ToString());
					sdr.Close();
					Response.End();
				}
				pub_WebName            = sdr["WebName"].ToString();
				sdr.Close();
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

		#region Show_ListInfo 读取资讯信息
		
		private void Show_ListInfo()
		{
			string  Subid        = pub_Subid;		//频道标志
			string  Parentid     = "1006";			//栏目ID
			string  sClassid     = "0";			    //栏目ID
			string  sKey         = "";				//搜索内容

			// Classid stays "0" unless IsNumeric accepts the request value. Key goes through
			// ReplaceString only, with no format check.
			if (Request.Params["Classid"]!=null)
			{
				//过滤数据格式
				if (VelraNex.IsNumeric(Request.Params["Classid"].ToString()))
				{
					sClassid  = VelraNex.ReplaceString(Request.Params["Classid"].ToString());
				}
			}
			if (Request.Params["Key"]!=null)
			{
				sKey  = VelraNex.ReplaceString(Request.Params["Key"].ToString());
			}
			
			DataView objDV     = VelraNexInfo.Information_Search(Parentid,sClassid,sKey,Subid);
			PagedDataSource ps = new PagedDataSource();
			ps.DataSource = objDV;
			ps.AllowPaging = true;
			ps.PageSize = 20; //设置页面显示记录数

			// The requested page is kept only when it lies between 1 and PageCount, and otherwise
			// page 1 is shown. For example, 45 matches give a PageCount of 3. PageNo=2 selects
			// index 1, rows 21 to 40, while PageNo=5 or PageNo=0 leaves page 1.
			int pageNo=1;
			if (Request.Params["PageNo"]!=null)
			{
				string str = VelraNex.ReplaceString(Request.Params["PageNo"].ToString());

				//过滤数据格式
				if (VelraNex.IsNumeric(str))
				{
					if (Convert.ToInt32(str)>=1 && Convert.ToInt32(str)<=ps.PageCount)
						pageNo = Convert.ToInt32(str);
				}
			}
			ps.CurrentPageIndex = pageNo-1;
			// The label shows the total matches, the page count and the current page, each number
			// wrapped in red font markup. txt_PageNo echoes the page, so the go-to box starts from
			// it.
			lbl_PageNo.Text      = "共<font color=#ff0000>"+objDV.Count.ToString()+"</font>条 分<font color=#ff0000>"+ps.PageCount.ToString()+"</font>页 | 当前第<font color=#ff0000>"+pageNo.ToString()+"</font>页";
			txt_PageNo.Text      = pageNo.ToString();

			//首页
			if (!ps.IsFirstPage)
			{
				// On page 1 the First and Prev links get no URL and are grayed. On later pages
				// they point to page 1 and to pageNo-1, with Key URL-encoded so spaces and symbols
				// survive the query string.
				hyl_First.NavigateUrl  = Request.CurrentExecutionFilePath+"?Classid="+sClassid+"&Key="+Server.UrlEncode(sKey)+"&PageNo=1";
				hyl_Prev.NavigateUrl   = Request.CurrentExecutionFilePath+"?Classid="+sClassid+"&Key="+Server.UrlEncode(sKey)+"&PageNo="+Convert.ToString(pageNo-1);
			}
			else
			{
				hyl_First.ForeColor    = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor     = System.Drawing.Color.Gray;
			}
			//尾页
			if (!ps.IsLastPage)
			{
				// On the last page Next and Last are grayed instead. For example, on page 2 of 3
				// both Next and Last point to PageNo=3.
				hyl_Next.NavigateUrl   = Request.CurrentExecutionFilePath+"?Classid="+sClassid+"&Key="+Server.UrlEncode(sKey)+"&PageNo="+Convert.ToString(pageNo+1);
				hyl_Last.NavigateUrl   = Request.CurrentExecutionFilePath+"?Classid="+sClassid+"&Key="+Server.UrlEncode(sKey)+"&PageNo="+ps.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor     = System.Drawing.Color.Gray;
				hyl_Last.ForeColor     = System.Drawing.Color.Gray;
			}

			// Binding the paged source, not the view, renders only the current page's rows.
			lit_Info_List.DataSource = ps;
			lit_Info_List.DataBind();
			objDV.Dispose();
		}

		#endregion

		#region btn_GoPage_Click:指定页

		/// <summary>
		/// Reads Classid and Key the same way Show_ListInfo does and redirects with the typed page
		/// number. That number is checked only when Show_ListInfo runs on the new request, so a
		/// number outside 1 to PageCount shows page 1.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string str;
			string sClassid      = "0";	//搜索类别
			string sKey          = "";	//搜索内容
			if (Request.Params["Classid"]!=null)
			{
				//过滤数据格式
				if (VelraNex.IsNumeric(Request.Params["Classid"].ToString()))
				{
					sClassid  = VelraNex.ReplaceString(Request.Params["Classid"].ToString());
				}
			}
			if (Request.Params["Key"]!=null)
			{
				sKey  = VelraNex.ReplaceString(Request.Params["Key"].ToString());
			}
			str = VelraNex.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Classid="+sClassid+"&Key="+Server.UrlEncode(sKey)+"&PageNo="+str.ToString());
		}

		#endregion

		#region Show_TypeDdl:读取下拉列表项
		void Show_TypeDdl()
		{
			string sParentid = "1006";	//栏目ID
			string sSQL      = "Select Mid,TypeName From [bst_Information_Type] Where Parentid="+sParentid+" Order By Orderid Asc";
			SqlDataReader sdr	= VelraNexDB.ReaderRows(sSQL);
			// Items are appended, not cleared, which is why this runs only on the first request.
			while(sdr.Read())
			{
				ddl_Classid.Items.Add(new ListItem(sdr["TypeName"].ToString(),sdr["Mid"].ToString()));
			}
			sdr.Close();
		}
		#endregion

		#region Show_ListHot 读取热门资讯
		private void Show_ListHot()
		{	
			string sSubid      = pub_Subid;		//频道标志
			string sParentid   = "1006";			//栏目ID
			DataView objDV     = VelraNexInfo.Information_Hot(sParentid,sSubid);
			lit_Info_Hot.DataSource = objDV;
			lit_Info_Hot.DataBind();
			objDV.Dispose();
		}
		#endregion

		#region 友情链接
		private void Show_Friendlink()
		{
			string sSQL  = "";
			string sSubid      = pub_Subid;		//频道标志
			long lSubid;
			// A Subid that does not parse as a long becomes 0 before it goes into the SQL.
			if (!long.TryParse(sSubid, out lSubid))
				sSubid         = "0";
			// Returns at most five rows with Flag=1, Classid=0 and Style=0, with link names cut to
			// 12 characters, in OrderNum order.
			sSQL        = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+sSubid+" Order By OrderNum Asc";
			DataView objDV           = VelraNexDB.ReaderDataView(sSQL);
			lit_Friend.DataSource    = objDV;
			lit_Friend.DataBind();
			objDV.Dispose();
		}
		#endregion
	}
}
