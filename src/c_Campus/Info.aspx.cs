/*
 * Renders the campus news page for the sub-site in Session["Subid"]. Page_Load redirects visitors
 * without that value. On first load only, it checks the site state, which may end the request,
 * then binds friend links, the latest 15 news items and two recommended items with pictures. All
 * lists are filtered through the campus account's Subid.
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

namespace DranoVio.c_Campus
{
    public class Info : System.Web.UI.Page
    {
        public string pub_WebName = "";
        public string pub_WebDomain = "";
        public string pub_Subid = "";

        /// <summary>
        /// Bound only on first load; on postbacks they rely on the page's saved state and the name
        /// fields stay empty.
        /// </summary>
        protected DataList lit_Friend;
        protected DataList lit_Info_List;
        protected DataList lit_Info_Comment;

        Publics pub = new Publics();
        Database data = new Database();
        Systems info = new Systems();

        override protected void OnInit(EventArgs e)
        {
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Response.Redirect ends the request, so the Subid read below is never null.
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
            }

            if (!Page.IsPostBack)
            {
                // Runs before the lists so a closed site is answered and ended before any query.
                Read_System_Parameter();
                Load_FriendLink();//加载友情链接
                Load_InfoList();//推荐资讯
                Load_Info_Comment();//资讯评论内容
            }
        }

        #region 加载系统信息
        private void Read_System_Parameter()
        {
            Systems info = new Systems();
            SqlDataReader read;

            read = info.System_Parameter_Title(pub_Subid);
            if (read != null)
            {
                // Only the exact text "False" closes the site; the closing message is written and
                // the request ends.
                if (read["WebState"].ToString() == "False")
                {
                    Response.Write(read["CloseInfo"].ToString());
                    read.Close();
                    Response.End();
                }

                pub_WebName = read["WebName"].ToString();
                pub_WebDomain = read["WebDomain"].ToString();

                read.Close();
            }
        }
        #endregion

        #region 加载友情链接
        private void Load_FriendLink()
        {
            string sqlstr = "";
            string p0 = pub_Subid;

            sqlstr = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + p0 + " Order By OrderNum Asc";
            DataView dv = data.ReaderDataView(sqlstr);

            lit_Friend.DataSource = dv;
            lit_Friend.DataBind();
            dv.Dispose();
        }
        #endregion

        #region 加载推荐资讯
        /// <summary>
        /// Same join and filter as the home page's news list, but with 15 rows and full titles.
        /// </summary>
        private void Load_InfoList()
        {
            string sqlstr = "";
            string p0 = pub_Subid;

            sqlstr = "Select Top 15 i.Mid,i.Camid,i.Title,TitleColor,i.UpdateDate From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid Where a.Subid=" + p0 + " And i.Flag=1 Order By i.UpdateDate Desc";
            DataView dv = data.ReaderDataView(sqlstr);

            lit_Info_List.DataSource = dv;
            lit_Info_List.DataBind();
            dv.Dispose();
        }
        #endregion

        #region 内容页评论文章
        private void Load_Info_Comment()
        {
            string sqlstr = "";
            string p0 = pub_Subid;

            // The newest two recommended items that have a non-empty PictureUrl; titles are cut to
            // 30 characters.
            sqlstr = "Select Top 2 i.Mid,i.Camid,Left(i.Title,30) As Title,TitleColor,i.Content,i.PictureUrl,i.UpdateDate From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid Where a.Subid=" + p0 + " And i.Flag=1 And i.Commend=1 And i.PictureUrl<>'' Order By i.UpdateDate Desc";
            DataView dv = data.ReaderDataView(sqlstr);

            lit_Info_Comment.DataSource = dv;
            lit_Info_Comment.DataBind();
            dv.Dispose();
        }

        /// <summary>
        /// Column 4 is Content by its position in Load_Info_Comment's select list. Text longer than
        /// 95 characters is cut to its first 94, so 100 characters give 94 while exactly 95 stay
        /// whole.
        /// </summary>
        protected void Info_Comment_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_Content = (Label)e.Item.FindControl("lbl_Content");

                string tmp = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                if (tmp.Length > 95) tmp = tmp.Substring(0, 94);

                lbl_Content.Text = tmp;
            }
        }
        #endregion
    }
}
