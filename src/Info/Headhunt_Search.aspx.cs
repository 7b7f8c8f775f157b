/*
 * Runs a search over the information entries under parent type 1005, narrowed by the Classid and
 * Key query values, and shows the matches twenty per page. A category drop-down, a hot list and
 * friend links appear beside the results. Page_Load does all its work on the first request,
 * starting with WebInfo, which can end the response for a closed site, and ending with Show. The
 * search criteria and the page number travel only in the query string: Show writes Classid, the
 * URL-encoded Key and PageNo into the pager links, and btn_GoPage_Click redirects with the same
 * three values.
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

namespace DranoVio.Info
{
	public class Headhunt_Search : System.Web.UI.Page
	{

		/// <summary>
		/// Site name from the WebName column, set by WebInfo; stays null when no settings reader
		/// comes back.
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
       
        Publics bll = new Publics();
        InfoDB dll = new InfoDB();
        Database data = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Loading runs only on the first request; the go-page postback redirects instead of
			// rebinding, and the drop-down is not filled twice.
			if(!Page.IsPostBack)
			{
				// WebInfo goes first so that a closed site is stopped by Response.End before any
				// search or list query runs.
				WebInfo();
                Class_Load();
                Info_Hot();
                Frindly_Show();
                Show();
			}
		}

        #region 页头信息
        private void WebInfo()
        {
            int Mid = 0;
            Systems Web = new Systems();
            SqlDataReader dr = Web.System_Parameter_Title(Mid.ToString());
            if (dr != null)
            {
                // Only the exact text False closes the site; after Response.End nothing else in
                // the request runs.
                if (dr["WebState"].ToString() == "False")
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

        #region 显示类型
        private void Show()
        {
            string Keyword = "0";
            // The parent type is fixed at 1005, Classid defaults to 0, Key defaults to an empty
            // string, and Keyword is passed as 0.
            string Parentid = "1005";
            string Classid = "0";
            string Keys = "";
            // Classid is used only if bll.IsNumeric accepts it, while Key needs only to be
            // present; both go through ReplaceString.
            if (Request.Params["Classid"] != null && bll.IsNumeric(Request.Params["Classid"].ToString()))
                Classid = bll.ReplaceString(Request.Params["Classid"].ToString());
            if (Request.Params["Key"] != null)
                Keys = bll.ReplaceString(Request.Params["Key"].ToString());

            // The search results come back as one DataView, and paging is done in memory over it.
            DataView dlist = dll.Information_Search(Parentid, Classid, Keys, Keyword);
            PagedDataSource pds = new PagedDataSource();
            pds.DataSource = dlist;
            pds.AllowPaging = true;
            // Twenty rows per page: 45 matches give three pages, and page 3 shows rows 41 to 45.
            pds.PageSize = 20;

            int CurPage = 1;
            string NowPage;
            // PageNo is used only when it is numeric and within 1 to PageCount; anything else,
            // such as 0 or a value past the last page, shows page 1.
            if (Request.Params["PageNo"] != null)
            {
                NowPage = bll.ReplaceString(Request.Params["PageNo"].ToString());
                if (bll.IsNumeric(NowPage))
                {
                    if (Convert.ToInt32(NowPage) >= 1 && Convert.ToInt32(NowPage) <= pds.PageCount)
                        CurPage = Convert.ToInt32(NowPage);
                }
            }
            // CurrentPageIndex is zero-based, while the page numbers shown and linked are
            // one-based.
            pds.CurrentPageIndex = CurPage - 1;
            lbl_PageNo.Text = "共<font color=#ff0000>" + dlist.Count.ToString() + "</font>条 分<font color=#ff0000>" + pds.PageCount + "</font>页 | 当前第<font color=#ff0000>" + CurPage + "</font>页";
            // Prefilling the box with the current page means pressing the go button unchanged
            // reloads the same page.
            txt_PageNo.Text = CurPage.ToString();

            // Every pager link repeats Classid and the URL-encoded Key so that paging stays within
            // the same search. On the first or last page the matching pair gets no target and is
            // only grayed.
            if (!pds.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Classid + "&Key=" + Server.UrlEncode(Keys) + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Classid + "&Key=" + Server.UrlEncode(Keys) + "&PageNo=" + Convert.ToString(CurPage - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }

            if (!pds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Classid + "&Key=" + Server.UrlEncode(Keys) + "&PageNo=" + Convert.ToString(CurPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Classid + "&Key=" + Server.UrlEncode(Keys) + "&PageNo=" + pds.PageCount;
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            
            lit_Info_List.DataSource = pds;
            lit_Info_List.DataBind();
            // The view is disposed once DataBind has built the list items.
            dlist.Dispose();
        }
        #endregion

        #region 分页跳转
        /// <summary>
        /// Rebuilds the search from the current query string and the page typed into txt_PageNo,
        /// then redirects to this page.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string Classid;
            string Key;
            string Pageno;

            Classid = "0";
            Key = "";
            if (Request.Params["Classid"] != null && bll.IsNumeric(Request.Params["Classid"].ToString()))
                Classid = bll.ReplaceString(Request.Params["Classid"].ToString());
            if (Request.Params["Key"] != null)
                Key = bll.ReplaceString(Request.Params["Key"].ToString());
            
            Pageno = bll.ReplaceString(txt_PageNo.Text.ToString());
            // Key and the typed page number are both URL-encoded; an out-of-range or non-numeric
            // page becomes page 1 when Show runs on the next load.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + Server.UrlEncode(Pageno.ToString()));
        }
        #endregion

        #region 类别
        private void Class_Load()
        {
            string Sqlstr;
            // The drop-down entries are the child types of type 1005 in Orderid order, with
            // TypeName as the text and Mid as the value.
            string Parentid = "1005";
            Sqlstr = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + Parentid + " Order By Orderid Asc";
            SqlDataReader dr = data.ReaderRows(Sqlstr);
            while (dr.Read())
            {
                ddl_Classid.Items.Add(new ListItem(dr["TypeName"].ToString(), dr["Mid"].ToString()));
            }
            dr.Close();
        }
        #endregion

        #region 最热信息
        private void Info_Hot()
        {
            string Keyword = "0";
            string Parentid = "1005";
            // Hot items come from parent type 1005 whatever is being searched.
            DataView dlist = dll.Information_Hot(Parentid, Keyword);
            lit_Info_Hot.DataSource = dlist;
            lit_Info_Hot.DataBind();
            dlist.Dispose();
        }
        #endregion

        #region 友情链接
        private void Frindly_Show()
        {
            string Sqlstr;
            string Subid = "0";
            // Takes at most three links with Flag=1, Classid=0, Style=0 and Subid=0, ordered by
            // OrderNum; the database cuts each name to 12 characters.
            Sqlstr = "Select top 3 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Subid + " Order By OrderNum Asc";
            DataView dlist = data.ReaderDataView(Sqlstr);
            lit_Friend.DataSource = dlist;
            lit_Friend.DataBind();
            dlist.Dispose();
        }
        #endregion
	}
}
