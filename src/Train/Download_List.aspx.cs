/*
 * Lists training downloads twenty per page, beside the same recommended-download and friend-link
 * panels as the section front page. On the first request it reads the site settings, fills the
 * side lists, then pages the rows from TrainDB.Train_Download_New. The page number comes only from
 * the PageNo query string. The jump button turns the typed number into that query string by
 * redirecting, so every page view is a fresh first request.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace DranoVio.Train
{
	/// <summary>
	/// 页面名称：Download_List 
	/// 功能描述：文档下载 -- 文档列表
	/// 详细设置及修改记录：
	/// </summary>
	public class Download_List : System.Web.UI.Page
	{
        //
        // 公共变量
        public string pub_WebName;
        public string pub_WebDomain;
        //
        // 页内变量
        private DranoVio.Components.Publics ConfigPub = new DranoVio.Components.Publics();
        private DranoVio.Components.Database DbHelp = new DranoVio.Components.Database();
        private DranoVio.Components.Systems Syst = new DranoVio.Components.Systems();
        private DranoVio.Components.TrainDB Train = new DranoVio.Components.TrainDB();
        // 			          
        protected System.Web.UI.WebControls.DataList lit_Download_Commend;
        protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_DownloadList;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.DataList lit_Lesson_New;
        protected System.Web.UI.WebControls.Button btn_GoPage;		
		
		protected override void OnInit(EventArgs e)
		{
            this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}

		#region 菜单权限控制
		/// <summary>
		/// 菜单权限控制
		/// </summary>
		private void Page_Load(object sender, EventArgs e)
		{			
            // Everything binds on the first request. The jump button's postback only redirects,
            // which then triggers a new first request.
            if (!Page.IsPostBack)
            {
				System_Parameter_Title();
                Download_Commend();
                Friend_List();
                Download_List_Bind();
			}
		}
		#endregion
		
		#region 网站全局变量
		/// <summary>
		/// 网站全局变量
		/// </summary>
        private void System_Parameter_Title()
        {
            string Subid = "0";
            DranoVio.Components.Systems Sys = new DranoVio.Components.Systems();
            SqlDataReader SysDr = Sys.System_Parameter_Title(Subid);
            if (SysDr != null)
            {
                try
                {
                    // A closed site writes its closing message and ends the request before any
                    // list is bound.
                    if (SysDr["WebState"].ToString() == "False")
                    {
                        Response.Write(SysDr["CloseInfo"].ToString());
                        SysDr.Close();
                        Response.End();
                    }

                    pub_WebName = SysDr["WebName"].ToString();
                    pub_WebDomain = SysDr["WebDomain"].ToString();
                }
                finally
                {
                    SysDr.Close();
                }
            }
        }
        #endregion
		
        #region 最新推荐
        /// <summary>
        /// 最新推荐
        /// </summary>
        private void Download_Commend()
        {
            // Same query as on the download front page: the 20 newest recommended downloads, with
            // titles cut to 15 characters.
            string strSql = "Select Top 20 d.Mid,d.Traid,a.TrainName,Left(d.Title,15) As Title,d.UpdateDate From [bst_Train_Download] As d ";
            strSql = strSql + "Inner Join [bst_Train_Account] As a On d.Traid=a.Traid ";
            strSql = strSql + "Where d.Flag=1 And d.Commend=1 Order By d.UpdateDate Desc";
            DataView DataList = DbHelp.ReaderDataView(strSql);

            lit_Download_Commend.DataSource = DataList;
            lit_Download_Commend.DataBind();
            DataList.Dispose();
        }
        #endregion

        #region 友情链接
        /// <summary>
        /// 友情链接
        /// </summary>
        private void Friend_List()
        {
            string strSql;
            string Subid = "0";     // 栏目型友情链接
            // The top five links by OrderNum, with names cut to 12 characters.
            strSql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] ";
            strSql = strSql + "Where Flag=1 And Classid=0 And Style=0 And Subid=" + Subid + " Order By OrderNum Asc";
            DataView DataList = DbHelp.ReaderDataView(strSql);
            
            lit_Friend.DataSource = DataList;
            lit_Friend.DataBind(); 
            DataList.Dispose();
        }
        #endregion

		#region 下载列表
		/// <summary>
		/// 文档列表
		/// </summary>  
		private void Download_List_Bind()
		{ 
			string Subid = "0";
			DataView DataList = Train.Train_Download_New(Subid);
			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource = DataList;
			objPds.AllowPaging = true;
			// Twenty rows per page. A different value changes the page count shown and every pager
			// link.
			objPds.PageSize = 20;
			int PageNo = 1;
            if (Request.Params["PageNo"] != null)
            {
                string PageParameter = ConfigPub.ReplaceString(Request.Params["PageNo"].ToString());
                // A page outside 1..PageCount falls back to page 1 instead of being clamped. With
                // 45 rows there are 3 pages, so PageNo=4 or PageNo=0 shows page 1. An empty list
                // keeps page 1.
                if (ConfigPub.IsNumeric(PageParameter) == true && Convert.ToInt32(PageParameter) >= 1 && Convert.ToInt32(PageParameter) <= objPds.PageCount)
                    PageNo = Convert.ToInt32(PageParameter);
            }
			objPds.CurrentPageIndex = PageNo-1;
            
			// Shows the total row count, the page count and the current page, each number in red.
			lbl_PageNo.Text = "共<font color=#ff0000>" + DataList.Count.ToString() + "</font>条 "
				+ "分<font color=#ff0000>" + objPds.PageCount.ToString() + "</font>页 | "
				+ "当前第<font color=#ff0000>" + PageNo.ToString() + "</font>页";
			// Echoes the page actually shown, so a rejected number is replaced in the box.
			txt_PageNo.Text = PageNo.ToString();

			// On the first page, First and Prev get no URL and are greyed instead.
			if( !objPds.IsFirstPage )
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(PageNo - 1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}

			// On the last page, Next and Last are greyed the same way. With one page or none, all
			// four links are grey.
			if( !objPds.IsLastPage )
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(PageNo + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + objPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}
			// Binding the PagedDataSource hands the list only the current page's rows.
			lit_DownloadList.DataSource = objPds;
			lit_DownloadList.DataBind();
            DataList.Dispose();
		}
		#endregion

        #region 翻页代码
		/// <summary>
		/// 手工翻页
		/// </summary>
		protected void btn_GoPage_Click(object sender, EventArgs e)
		{
			// The typed text is passed on after ReplaceString without a range check.
			// Download_List_Bind validates it on the redirected request and falls back to page 1.
			string PageParameter = ConfigPub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + PageParameter.ToString());
		}
		#endregion
	}
}
