/*
 * Builds a paged search page over information records. On the first GET it checks the site switch,
 * fills the category drop-down and the hot and friend-link lists, then reads Classid, Key and
 * PageNo from the query string to bind one page of results. Page_NewsInit turns those values into
 * a PagedDataSource and builds first, previous, next and last links that carry the same Classid
 * and Key forward. btn_GoPage_Click posts back only to redirect to that same query string with the
 * typed page, so the page number is checked in Page_NewsInit on the next request.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

using DranoVio.Components;
using Discuz.Config;


namespace DranoVio.Info
{
	public class Train_Search : System.Web.UI.Page
	{
		/// <summary>
		/// Public so the page markup can read the site name that Is_Check_Setting stores here.
		/// </summary>
		public string pub_WebName;
		public string pub_TypeName;

		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Info_List;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;




		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that Page_Load is attached before the
		/// Load event fires.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
		/// <summary>
		/// Helpers used below: sp supplies IsNumeric and ReplaceString for request values, spinfo
		/// the hot-list and search queries, and sp2 raw SQL readers and views.
		/// </summary>
		private DranoVio.Components.Publics sp = new DranoVio.Components.Publics();
		private DranoVio.Components.InfoDB spinfo = new DranoVio.Components.InfoDB();
		private DranoVio.Components.Database sp2 = new DranoVio.Components.Database();
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Lists and links are built only on the first request; on a postback, such as the
			// go-to-page click, controls keep their state and the click handler redirects at once.
			if(!this.Page.IsPostBack)
			{
				// Runs first so that a closed site ends the response before any query below runs.
				Is_Check_Setting();
				this.Page_TypeLoad();
				this.Page_HotShow();
				this.Page_PhotoShow();
				this.Page_NewsInit();
			}

			
		}


		#region ## Page_TypeLoad ##
		/// <summary>
		/// 
		/// 加载显示
		/// </summary>
		private void Page_TypeLoad()
		{
			string Parentid;
			Parentid = "1003";
			
			// Parentid is fixed, so the drop-down offers only the child types of that one parent,
			// in Orderid order, with TypeName as text and Mid as value.
			string sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid="+Parentid+" Order By Orderid Asc";
			SqlDataReader dr = sp2.ReaderRows(sql);
			while(dr.Read())
			{
				this.ddl_Classid.Items.Add(new ListItem(dr["TypeName"].ToString(),dr["Mid"].ToString()));
			}
			dr.Close();
		}


		#endregion

		#region ## Page_HotShow() ####
		/// <summary>
		/// 显示热点新闻
		/// </summary>
		private void Page_HotShow()
		{
			string Subid;
			
			Subid = "0";

			string Mid;
			Mid = "1003";
			
			// Subid "0" and the same Mid that Page_NewsInit uses are passed to Information_Hot;
			// the view is disposed only after DataBind has read it.
			DataView dv = spinfo.Information_Hot(Mid,Subid); 

			lit_Info_Hot.DataSource = dv; 
			lit_Info_Hot.DataBind(); 
			
			dv.Dispose(); 

		}


		#endregion


		#region ## Page_PhotoShow() ####
		/// <summary>
		/// 显示友情连接
		/// </summary>
		private void Page_PhotoShow()
		{
			string Subid;

			Subid = "0";
			
			
			// Lists at most 5 enabled links, with names cut to 12 characters by SQL Left, ordered
			// by OrderNum.
			string sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+Subid+" Order By OrderNum Asc";
			DataView dv = sp2.ReaderDataView(sql);

			lit_Friend.DataSource = dv; 
			lit_Friend.DataBind(); 
			dv.Dispose(); 
		}


		#endregion


		#region ## Page_NewsInit() ####
		/// <summary>
		/// 信息列表
		/// </summary>
		private void Page_NewsInit()
		{
			string Intro;

			Intro = "0";

			string Mid;
			
			Mid="1003";

			string Classid = "0";
			string Key = "";
			
			// Classid is taken only when IsNumeric accepts it; otherwise the search runs with "0".
			if (Request.Params["Classid"]!=null && sp.IsNumeric(Request.Params["Classid"].ToString()))
			//指定类型0默认-按栏目搜索
			{Classid = sp.ReplaceString(Request.Params["Classid"].ToString());}

			// Key gets no format check, only ReplaceString; an absent Key searches with the empty
			// string.
			if (Request.Params["Key"]!=null)
			//指定关键词
			{Key = sp.ReplaceString(Request.Params["Key"].ToString());}


			
			//初始调取
			DataView dv = spinfo.Information_Search(Mid,Classid,Key,Intro);

			PagedDataSource ps = new PagedDataSource();
			ps.DataSource = dv;
			ps.AllowPaging=true;
			// With 20 rows per page, 45 results give PageCount 3 (pages of 20, 20 and 5).
			ps.PageSize=20;

			//默认页
			int intPage = 1;

			if(Request.Params["PageNo"]!=null)
			{
				string pageno;
				pageno = sp.ReplaceString(Request.Params["PageNo"].ToString());

				// A PageNo outside 1..PageCount, such as 5 when PageCount is 3, or a non-numeric
				// one, leaves intPage at 1 instead of failing.
				if(sp.IsNumeric(pageno) && System.Convert.ToInt32(pageno)>=1 && System.Convert.ToInt32(pageno)<=ps.PageCount)
				{
					intPage = System.Convert.ToInt32(pageno);
				}

            }


			// PagedDataSource counts pages from zero, so page 1 is index 0.
			ps.CurrentPageIndex = intPage - 1;
			//页码
			this.lbl_PageNo.Text = "共<font color=#ff0000>" + dv.Count + "</font>条 分<font color=#ff0000>" + ps.PageCount + "</font>页 | 当前第<font color=#ff0000>" + intPage + "</font>页";
			this.txt_PageNo.Text = intPage.ToString();
			// On the first page the First and Prev links get no URL and are only greyed; Next and
			// Last are handled the same way on the last page.
			if(!ps.IsFirstPage)
			{
				
				// Classid and Key are repeated in every link so paging stays within the same
				// search; Key is URL-encoded because it is free text.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Classid +  "&Key="+ Server.UrlEncode(Key) +"&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Classid +  "&Key="+ Server.UrlEncode(Key) +"&PageNo=" + Convert.ToString(intPage - 1) ;
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}
			if(!ps.IsLastPage)
			{
				
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Classid +  "&Key="+ Server.UrlEncode(Key) +"&PageNo=" + Convert.ToString(intPage + 1) ;
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Classid +  "&Key="+ Server.UrlEncode(Key) +"&PageNo=" + ps.PageCount;
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}

			lit_Info_List.DataSource = ps; 
			lit_Info_List.DataBind(); 
			dv.Dispose(); 

		}
		#endregion


		#region ## void btn_GoPage_Click(object sender, EventArgs e) ####
		protected void btn_GoPage_Click(object sender, EventArgs e)
		{
			string PageNo;
			string Classid="0";
			string Key="";

			// Classid and Key are read again from the query string, which the postback to the same
			// URL still carries, so the redirect keeps the current search.
			if (Request.Params["Classid"]!=null && sp.IsNumeric(Request.Params["Classid"].ToString()))
				//指定类型0默认-按栏目搜索
			{Classid = sp.ReplaceString(Request.Params["Classid"].ToString());}

			if (Request.Params["Key"]!=null)
				//指定关键词
			{Key = sp.ReplaceString(Request.Params["Key"].ToString());}


			PageNo = sp.ReplaceString(this.txt_PageNo.Text.ToString());
			
			// PageNo goes into the URL as typed, after ReplaceString and without encoding.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Classid=" + Classid + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + PageNo.ToString());
			
		}

		#endregion


		#region  ## 是否开启检测 ##
		/// <summary>
		/// 检测是否开启信息搜索系统
		/// </summary>
		private void Is_Check_Setting()
		{
			int ParameterID=0;
			DranoVio.Components.Systems aC10 = new DranoVio.Components.Systems();
			//'调出系统参数	
			SqlDataReader dr;
			dr = aC10.System_Parameter_Title(ParameterID.ToString());
			if(dr!=null)
			{
				// The WebState value is compared in string form. When it is "False", the closing
				// message is written and Response.End stops the request, so WebName is never read
				// and no list is built.
				if(dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());

					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();

				dr.Close();
			}
		}

		#endregion
		
	}
}
