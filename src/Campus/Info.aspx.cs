/*
 * Renders the campus news listing page. On the first request only, it checks the site switch, then
 * binds the friend links, the 15 newest published items and up to two recommended items that have
 * a picture. Info_Comment_ItemDataBound shortens each recommended item's body before it reaches
 * its label; nothing is rebound on a postback.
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


namespace DranoVio.Campus
{
    public class Info : System.Web.UI.Page
    {
        Publics Pub = new Publics();
        Database db = new Database();
        Systems Sys = new Systems();
        /// <summary>
        /// Set only by web_parameter on the first request; null on postbacks.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;

        protected DataList lit_Friend;
        protected DataList lit_Info_List;
        protected DataList lit_Info_Comment;
        
        private void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                web_parameter();
                Friend_DataList();
                Info_ListList();
                Info_CommentList();
            }
        }


        /// <summary>
        /// Same site switch as the home page: WebState False writes CloseInfo and ends the response
        /// before any list is bound.
        /// </summary>
        private void web_parameter()
        {
            int n = 0; Systems Sys = new Systems();
            SqlDataReader dr = Sys.System_Parameter_Title(n.ToString());
            if (dr != null)
            {
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString()); dr.Close(); Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
                dr.Close();
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Hooks Page_Load to Load; without it the page binds nothing.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        //友情链接
        private void Friend_DataList()
        {
            string p0, sql;
            p0 = "0"; 
            sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + p0 + " Order By OrderNum Asc";
            DataView dv = db.ReaderDataView(sql);
            lit_Friend.DataSource = dv;
            lit_Friend.DataBind();
            dv.Dispose();
        }

        //校园资讯列表
        private void Info_ListList()
        {
            // Full titles here, unlike the shortened home-page lists: newest 15 with Flag 1 and an
            // existing account row.
            string sql = "Select Top 15 i.Mid,i.Camid,i.Title,TitleColor,i.UpdateDate " +
                         "From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid " +
                         "Where i.Flag=1 " +
                         "Order By i.UpdateDate Desc";
            DataView dv = db.ReaderDataView(sql);
            lit_Info_List.DataSource = dv;
            lit_Info_List.DataBind();
            dv.Dispose();
        }

        //校园资讯推荐
        private void Info_CommentList()
        {
            // At most two recommended items with a non-empty PictureUrl. Content sits at position
            // 4, which Info_Comment_ItemDataBound reads by index.
            string sql = "Select Top 2 i.Mid,i.Camid,Left(i.Title,30) As Title,TitleColor,i.Content,i.PictureUrl,i.UpdateDate " +
                         "From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid " +
                         "Where i.Flag=1 And i.Commend=1 And i.PictureUrl<>'' " +
                         "Order By i.UpdateDate Desc";
            DataView dv = db.ReaderDataView(sql);
            lit_Info_Comment.DataSource = dv;
            lit_Info_Comment.DataBind();
            dv.Dispose();
        }
        protected void Info_Comment_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_Content = (Label)e.Item.FindControl("lbl_Content");

                string Content = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                // Text longer than 95 characters keeps only its first 94: a 95-character body is
                // shown whole, a 96-character one drops to 94.
                if (Content.Length > 95)
                    Content = Content.Substring(0, 94);
                lbl_Content.Text = Content;
            }
        }
    }
}
