/*
 * Renders a paged list of information entries for one type, chosen by the Classid query value,
 * beside a category drop-down, a hot list and friend links. On the first request Page_Load runs
 * WebInfo first, which can end the response when the site is marked closed. It then fills the side
 * panels and finally calls Show, which looks up the type name and passes the id to InfoBigList for
 * paging. Paging state lives only in the query string: the pager links and the go-page button both
 * come back to this page with Classid and PageNo, and InfoBigList checks PageNo on every load.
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
	public class Headhunt_List : System.Web.UI.Page
	{

		/// <summary>
		/// Site name from the WebName column, set by WebInfo; stays null when no settings reader
		/// comes back.
		/// </summary>
		public string pub_WebName;
        /// <summary>
        /// Name of the type being listed, set by Show only when its Mid lookup returns a reader.
        /// </summary>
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
       
        /// <summary>
        /// Supplies IsNumeric and ReplaceString, which every query-string or textbox value passes
        /// through before it is used here.
        /// </summary>
        Publics bll = new Publics();
        InfoDB dll = new InfoDB();
        Database data = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// All loading runs only on the first request; the go-page postback redirects instead,
			// so nothing here runs again and the drop-down is not filled twice.
			if(!Page.IsPostBack)
			{
				// WebInfo goes first so that, for a closed site, Response.End stops the request
				// before any other query runs.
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
                // The flag is compared as text, so only the exact string False closes the site;
                // Response.End stops processing, so the lines after it do not run in that case.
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
            string Sqlstr;
            string Parentid = "0";
            // A missing or non-numeric Classid leaves Parentid at 0, so the lookup is for the type
            // whose Mid is 0.
            if (Request.Params["Classid"] != null && bll.IsNumeric(Request.Params["Classid"].ToString()))
                Parentid = bll.ReplaceString(Request.Params["Classid"].ToString());

            Sqlstr = "Select TypeName From [bst_Information_Type] Where Mid=" + Parentid.ToString();
            SqlDataReader dr = data.ReaderRow(Sqlstr);
            // When ReaderRow returns null, nothing is bound and the pager controls keep their
            // markup defaults.
            if (dr != null)
            {
                pub_TypeName = dr["TypeName"].ToString();
                InfoBigList(Parentid);
                dr.Close();
            }
        }
        #endregion

        #region 信息列表
        private void InfoBigList(string Parentid)
        {
            string Keyword = "0";
            DataView dlist = dll.Information_List(Parentid, Keyword);
            PagedDataSource pds = new PagedDataSource();
            pds.DataSource = dlist;
            pds.AllowPaging = true;
            // Twenty rows per page: 45 matching rows give three pages, and page 2 shows rows 21 to
            // 40.
            pds.PageSize = 20;

            int CurPage = 1;
            string NowPage;
            // PageNo is used only when it is numeric and within 1 to PageCount; any other value,
            // such as 5 when there are three pages, falls back to page 1.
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
            // Prefilling the box with the current page means pressing the go button without
            // editing it reloads the same page.
            txt_PageNo.Text = CurPage.ToString();

            // On the first page, First and Prev get no target and are only grayed; Next and Last
            // are treated the same way on the last page.
            if (!pds.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Parentid + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Parentid + "&PageNo=" + Convert.ToString(CurPage - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }

            if (!pds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Parentid + "&PageNo=" + Convert.ToString(CurPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + Parentid + "&PageNo=" + pds.PageCount;
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            
            lit_Info_List.DataSource = pds;
            lit_Info_List.DataBind();
            // The view is disposed once DataBind has built the list items from the paged source.
            dlist.Dispose();
        }
        #endregion

        #region 分页跳转
        /// <summary>
        /// Jumps to the page typed into txt_PageNo by redirecting with Classid and PageNo. The
        /// range and numeric checks are left to InfoBigList on the next load, so a bad entry lands
        /// on page 1.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string Classid;
            string Pageno;

            Classid = "0";
            if (Request.Params["Classid"] != null && bll.IsNumeric(Request.Params["Classid"].ToString()))
                Classid = bll.ReplaceString(Request.Params["Classid"].ToString());

            Pageno = bll.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid + "&PageNo=" + Pageno.ToString());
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
            // Hot items always come from parent type 1005, whatever Classid is being listed.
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
            // OrderNum; the database cuts each name to its first 12 characters.
            Sqlstr = "Select top 3 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Subid + " Order By OrderNum Asc";
            DataView dlist = data.ReaderDataView(Sqlstr);
            lit_Friend.DataSource = dlist;
            lit_Friend.DataBind();
            dlist.Dispose();
        }
        #endregion
	}
}
