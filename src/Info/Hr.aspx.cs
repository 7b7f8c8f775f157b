/*
 * Builds an overview page for parent type 1002. It shows a category drop-down, hot, best and
 * friend-link panels, a hot-top panel with shortened content, and one list for each of several
 * fixed child type ids, with the 1044 list showing a short update date. Page_Load fills every
 * panel only on the first request, after WebInfo, which can end the response for a closed site.
 * Each list method fetches a DataView from InfoDB for a hard-coded type id, binds it to its
 * DataList and disposes it. The two ItemDataBound handlers reformat the fourth column of a row as
 * each item is bound.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Info
{
	public class Hr : System.Web.UI.Page
	{
		/// <summary>
		/// Site name from the WebName column, set by WebInfo; stays null when no settings reader
		/// comes back.
		/// </summary>
		public string pub_WebName;

        protected System.Web.UI.WebControls.DropDownList ddl_Classid;

        protected System.Web.UI.WebControls.DataList lit_Info_Hot;
        protected System.Web.UI.WebControls.DataList lit_Info_Best;
        protected System.Web.UI.WebControls.DataList lit_Friend;

        protected System.Web.UI.WebControls.DataList lit_Info_HotTop;

        /// <summary>
        /// One list per child type id, each filled through Information_ListNew by the Info_ method
        /// with the same number.
        /// </summary>
        protected System.Web.UI.WebControls.DataList lit_Info_1019;
        protected System.Web.UI.WebControls.DataList lit_Info_1020;
        protected System.Web.UI.WebControls.DataList lit_Info_1021;
        protected System.Web.UI.WebControls.DataList lit_Info_1022;
        protected System.Web.UI.WebControls.DataList lit_Info_1023;
        protected System.Web.UI.WebControls.DataList lit_Info_1024;
        protected System.Web.UI.WebControls.DataList lit_Info_1025;
        protected System.Web.UI.WebControls.DataList lit_Info_1026;
        protected System.Web.UI.WebControls.DataList lit_Info_1044;

        InfoDB dll = new InfoDB();
        Database data = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// All panels are bound only on the first request; nothing here runs on a postback.
			if(!Page.IsPostBack)
			{
				// WebInfo goes first so that a closed site is stopped by Response.End before the
				// many list queries run.
				WebInfo();
                Class_Load();
                Info_Hot();
                Info_Best();
                Frindly_Show();

                // Apart from WebInfo, each panel depends only on its own query, so the order of
                // these calls does not change what is shown.
                Info_HotTop();
                Info_1019();
                Info_1020();
                Info_1021();
                Info_1022();
                Info_1023();
                Info_1024();
                Info_1025();
                Info_1026();
                Info_1044();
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

        #region 类别
        private void Class_Load()
        {
            string Sqlstr;
            // The drop-down entries are the child types of type 1002 in Orderid order, with
            // TypeName as the text and Mid as the value.
            string Parentid = "1002";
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
            string Parentid = "1002";
            DataView dlist = dll.Information_Hot(Parentid, Keyword);
            lit_Info_Hot.DataSource = dlist;
            lit_Info_Hot.DataBind();
            dlist.Dispose();
        }
        #endregion

        #region 专家帮帮忙
        private void Info_Best()
        {
            string Keyword = "0";
            string Parentid = "1002";
            // Fills the best panel from Information_Best for parent type 1002, with Keyword 0.
            DataView dlist = dll.Information_Best(Parentid, Keyword);
            lit_Info_Best.DataSource = dlist;
            lit_Info_Best.DataBind();
            dlist.Dispose();
        }
        #endregion

        #region 友情链接
        private void Frindly_Show()
        {
            string Sqlstr;
            string Subid = "0";
            // Unlike the list pages, this takes up to five links, with the same filters and the
            // same 12-character name cut.
            Sqlstr = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Subid + " Order By OrderNum Asc";
            DataView dlist = data.ReaderDataView(Sqlstr);
            lit_Friend.DataSource = dlist;
            lit_Friend.DataBind();
            dlist.Dispose();
        }
        #endregion

        #region 最热信息
        private void Info_HotTop()
        {
            string Keyword = "0";
            string Parentid = "1002";
            // Fills the hot-top panel from Information_HotTop for parent type 1002; each row's
            // content is shortened by the handler below.
            DataView dlist = dll.Information_HotTop(Parentid, Keyword);
            lit_Info_HotTop.DataSource = dlist;
            lit_Info_HotTop.DataBind();
            dlist.Dispose();
        }

        #region 直接截取信息
        /// <summary>
        /// Per-item handler for a DataList's ItemDataBound event. Header, footer and separator
        /// items are skipped, and the target label is found by the id lbl_Content inside each item.
        /// </summary>
        protected void Info_HotTop_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lb = (Label)e.Item.FindControl("lbl_Content");
                // Reads the fourth column of the bound row by position, so the column order of the
                // query result matters.
                string Content = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();

                // Empty content leaves the label as the template set it.
                if (Content.Length > 0)
                {
                    // Text longer than 100 characters keeps at most its first 99 plus "...",
                    // dropping a tag the cut splits. Text of exactly 100 is kept whole.
                    if (Content.Length > 100)
                    {
                        Content = Content.Substring(0, 99);
                        // If the 99-character cut ends inside a tag, such as text<fo, the last '<'
                        // comes after the last '>', so the text is trimmed back to just before
                        // that '<' and then gets the ellipsis.
                        if (Content.LastIndexOf('<') > Content.LastIndexOf('>'))
                            Content = Content.Substring(0, Content.LastIndexOf('<'));
                        Content = Content + "...";
                    }
                    // This clean-up runs after the cut, so removing newlines, every space and the
                    // br and p tags can leave the text shown well under 102 characters.
                    Content = Content.Replace("\n", "");
                    Content = Content.Replace(" ", "");
                    Content = Content.Replace("<br>", "");
                    Content = Content.Replace("<p>", "");
                    Content = Content.Replace("</p>", "");
                    lb.Text = Content;
                }
            }
        }
        #endregion

        #endregion

        #region 猎头职位
        private void Info_1044()
        {
            string Keyword = "0";
            string Parentid = "1044";
            // Fetches the latest entries of type 1044 through Information_ListNew, with Keyword 0.
            DataView dlist = dll.Information_ListNew(Parentid, Keyword);
            lit_Info_1044.DataSource = dlist;
            lit_Info_1044.DataBind();
            dlist.Dispose();
        }

        #region 截取显示日期
        /// <summary>
        /// Per-item handler that writes a short update date into the lbl_Update label of each data
        /// or alternating item.
        /// </summary>
        protected void Info_1044_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Update = (Label)e.Item.FindControl("lbl_Update");
                // The fourth column by position; a null value becomes an empty string, which
                // Convert.ToDateTime rejects with a FormatException.
                string Updatetime = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                // Month and day without padding or year: month 11 and day 5 become 11.5.
                lbl_Update.Text = Convert.ToDateTime(Updatetime).Month.ToString() + "." + Convert.ToDateTime(Updatetime).Day.ToString();
            }
        }
        #endregion

        #endregion

        #region 薪酬管理
        private void Info_1019()
        {
            string Keyword = "0";
            string Parentid = "1019";
            // Type 1019 into lit_Info_1019, using the same fetch, bind and dispose pattern as the
            // other numbered lists.
            DataView dlist = dll.Information_ListNew(Parentid, Keyword);
            lit_Info_1019.DataSource = dlist;
            lit_Info_1019.DataBind();
            dlist.Dispose();
        }
        #endregion

        #region 绩效考核
        private void Info_1020()
        {
            string Keyword = "0";
            string Parentid = "1020";
            // Type 1020 into lit_Info_1020.
            DataView dlist = dll.Information_ListNew(Parentid, Keyword);
            lit_Info_1020.DataSource = dlist;
            lit_Info_1020.DataBind();
            dlist.Dispose();
        }
        #endregion

        #region 劳动法规
        private void Info_1021()
        {
            string Keyword = "0";
            string Parentid = "1021";
            // Type 1021 into lit_Info_1021.
            DataView dlist = dll.Information_ListNew(Parentid, Keyword);
            lit_Info_1021.DataSource = dlist;
            lit_Info_1021.DataBind();
            dlist.Dispose();
        }
        #endregion

        #region 人力计划
        private void Info_1022()
        {
            string Keyword = "0";
            string Parentid = "1022";
            // Type 1022 into lit_Info_1022.
            DataView dlist = dll.Information_ListNew(Parentid, Keyword);
            lit_Info_1022.DataSource = dlist;
            lit_Info_1022.DataBind();
            dlist.Dispose();
        }
        #endregion

        #region 外聘培训
        private void Info_1023()
        {
            string Keyword = "0";
            string Parentid = "1023";
            // Type 1023 into lit_Info_1023.
            DataView dlist = dll.Information_ListNew(Parentid, Keyword);
            lit_Info_1023.DataSource = dlist;
            lit_Info_1023.DataBind();
            dlist.Dispose();
        }
        #endregion

        #region 长期预定
        private void Info_1024()
        {
            string Keyword = "0";
            string Parentid = "1024";
            // Type 1024 into lit_Info_1024.
            DataView dlist = dll.Information_ListNew(Parentid, Keyword);
            lit_Info_1024.DataSource = dlist;
            lit_Info_1024.DataBind();
            dlist.Dispose();
        }
        #endregion

        #region 定序版权
        private void Info_1025()
        {
            string Keyword = "0";
            string Parentid = "1025";
            // Type 1025 into lit_Info_1025.
            DataView dlist = dll.Information_ListNew(Parentid, Keyword);
            lit_Info_1025.DataSource = dlist;
            lit_Info_1025.DataBind();
            dlist.Dispose();
        }
        #endregion

        #region 升值任务
        private void Info_1026()
        {
            string Keyword = "0";
            string Parentid = "1026";
            // Type 1026 into lit_Info_1026; none of these numbered lists has its own item handler
            // except 1044.
            DataView dlist = dll.Information_ListNew(Parentid, Keyword);
            lit_Info_1026.DataSource = dlist;
            lit_Info_1026.DataBind();
            dlist.Dispose();
        }
        #endregion
	}
}
