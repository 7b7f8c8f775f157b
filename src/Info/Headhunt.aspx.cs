/*
 * Builds a landing page that shows several fixed sections of entries under the 1005 parent, plus a
 * hot list and a short link list. Page_Load runs once per first request: Info_Param may end the
 * response, and then each section is bound from its own query. Pinned entries get their content
 * shortened and stripped in Info_HotTop_ItemDataBound. The 1044 section shows its date as
 * month.day in Info_1044_ItemDataBound. Sections 1045 to 1048 query bst_Information_Base directly,
 * while the others go through InfoDB.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI;
using DranoVio.Components;

namespace DranoVio.Info
{
    ///<summary>
    ///Headhunt 的摘要说明
    ///</summary>
    public class Headhunt : System.Web.UI.Page
    {

        protected DropDownList ddl_Classid;
        protected DataList lit_Info_Hot;
        protected DataList lit_Friend;
        protected DataList lit_Info_HotTop;
        protected DataList lit_Info_1045;
        protected DataList lit_Info_1046;
        protected DataList lit_Info_1047;
        protected DataList lit_Info_1048;
        protected DataList lit_Info_1044;

        public string pub_WebName;

        private InfoDB MyInfo = new InfoDB();
        private Database MyData = new Database();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // All sections are bound only on the first request; nothing here handles a postback.
            if (!Page.IsPostBack)
            {
                Info_Param();
                Classid_DataBind();
                Information_Hot();
                Friend_DataBind();
                Information_HotTop();

                Information_List_1045();
                Information_List_1046();
                Information_List_1047();
                Information_List_1048();

                Information_List_1044();
            }
        }

        private void Info_Param()
        {
            int Rid = 0;
            // A local Systems object, not a field, supplies the site parameter row.
            Systems MyPage = new Systems();
            SqlDataReader MyRead = MyPage.System_Parameter_Title(Rid.ToString());
            if (MyRead != null)
            {
                // With WebState "False", the page writes CloseInfo and Response.End aborts the
                // request, so no section is bound.
                if (MyRead["WebState"].ToString() == "False")
                {
                    Response.Write(MyRead["CloseInfo"].ToString());
                    MyRead.Close();
                    Response.End();
                }

                pub_WebName = MyRead["WebName"].ToString();
                MyRead.Close();
            }
        }

        /// <summary>
        /// Page_Load is wired in InitializeComponent ahead of base.OnInit.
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

        #region (下拉列表--Classid_DataBind)

        private void Classid_DataBind()
        {
            string StrTemp;
            string Comeback = "1005";

            // The drop-down takes the children of 1005 in Orderid order, each valued by its Mid.
            StrTemp = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + Comeback + " Order By Orderid Asc";
            SqlDataReader MyRead = MyData.ReaderRows(StrTemp);
            while (MyRead.Read())
            {
                ddl_Classid.Items.Add(new ListItem(MyRead["TypeName"].ToString(), MyRead["Mid"].ToString()));
            }
            MyRead.Close();
        }

        #endregion

        #region (热点信息--Information_Hot)

        private void Information_Hot()
        {
            string Columns = "0";
            string Comeback = "1005";
            DataView MyView = MyInfo.Information_Hot(Comeback, Columns);
            lit_Info_Hot.DataSource = MyView;
            lit_Info_Hot.DataBind();
            MyView.Dispose();
        }

        #endregion

        #region (友情链接--Friend_DataBind)

        private void Friend_DataBind()
        {
            string StrTemp;
            string Comeback = "0";
            // Unlike the listing pages, only three links are taken here: Flag=1, Classid=0,
            // Style=0, Subid 0, names cut to 12 characters.
            StrTemp = "Select top 3 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Comeback + " Order By OrderNum Asc";
            DataView MyView = MyData.ReaderDataView(StrTemp);
            lit_Friend.DataSource = MyView;
            lit_Friend.DataBind();
            MyView.Dispose();
        }

        #endregion

        #region (置顶信息--Information_HotTop)

        private void Information_HotTop()
        {
            string Columns = "0";
            string Comeback = "1005";
            DataView MyView = MyInfo.Information_HotTop(Comeback, Columns);
            lit_Info_HotTop.DataSource = MyView;
            lit_Info_HotTop.DataBind();
            MyView.Dispose();
        }

        protected void Info_HotTop_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            // Header, footer and separator items carry no DataItem, so only data rows are
            // processed.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Content = (Label)e.Item.FindControl("lbl_Content");
                // The fourth column of each row (index 3) is taken as the body text; an empty
                // value leaves the label untouched.
                string Content = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                if (Content.Length > 0)
                {
                    // Text over 100 characters keeps its first 99. If that cut leaves an opened
                    // tag without its closing '>', the text is cut back to the last '<' so no half
                    // tag is shown. Example: 150 characters with an unclosed "<a href" at index 95
                    // become 95 characters plus "...". Text of 100 characters or fewer is only
                    // cleaned, not shortened.
                    if (Content.Length > 100)
                    {
                        Content = Content.Substring(0, 99);
                        if (Content.LastIndexOf('<') > Content.LastIndexOf('>'))
                            Content = Content.Substring(0, Content.LastIndexOf('<'));
                        Content = Content + "...";
                    }
                    // Line breaks, every space and the exact strings <br>, <p> and </p> are
                    // removed; Replace is case-sensitive, so other spellings stay.
                    Content = Content.Replace("\n", "");	//删除换行
                    Content = Content.Replace(" ", "");		//删除空格
                    Content = Content.Replace("<br>", "");	//删除换行检查
                    Content = Content.Replace("<p>", "");		//删除段落检查
                    Content = Content.Replace("</p>", "");	//删除段落检查
                    lbl_Content.Text = Content;
                }
            }
        }

        #endregion

        #region (行业分析--Information_List_1044)

        private void Information_List_1044()
        {
            string Columns = "0";
            string Comeback = "1044";
            // This section goes through InfoDB.Information_ListNew, while 1045 to 1048 build their
            // SQL inline.
            DataView MyView = MyInfo.Information_ListNew(Comeback, Columns);
            lit_Info_1044.DataSource = MyView;
            lit_Info_1044.DataBind();
            MyView.Dispose();
        }

        protected void Info_1044_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Update = (Label)e.Item.FindControl("lbl_Update");
                // Index 3 is read as a date and shown as month.day without zero padding, e.g. the
                // 7th of March gives "3.7"; an empty or non-date value makes Convert.ToDateTime
                // throw.
                string GetDateTime = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                lbl_Update.Text = Convert.ToDateTime(GetDateTime).Month.ToString() + "." + Convert.ToDateTime(GetDateTime).Day.ToString();
            }
        }

        #endregion

        #region (前沿拓展--Information_List_1045)

        private void Information_List_1045()
        {
            string Columns = "0";
            string Comeback = "1045";
            // Takes up to eight entries with Flag=1, TypeSubid 1045 and Subid 0, newest UpdateDate
            // first, with titles cut to 26 characters by SQL Left.
            DataView MyView = MyData.ReaderDataView("Select Top 8 Nid,Left(Title,26) As Title,TitleColor,UpdateDate From [bst_Information_Base] Where Flag=1 And TypeSubid=" + Comeback + "  And Subid=" + Columns + " Order By UpdateDate Desc");
            lit_Info_1045.DataSource = MyView;
            lit_Info_1045.DataBind();
            MyView.Dispose();
        }

        #endregion

        #region (研究观察--Information_List_1046)

        private void Information_List_1046()
        {
            string Columns = "0";
            string Comeback = "1046";
            // Same query as section 1045, for TypeSubid 1046.
            DataView MyView = MyData.ReaderDataView("Select Top 8 Nid,Left(Title,26) As Title,TitleColor,UpdateDate From [bst_Information_Base] Where Flag=1 And TypeSubid=" + Comeback + "  And Subid=" + Columns + " Order By UpdateDate Desc");
            lit_Info_1046.DataSource = MyView;
            lit_Info_1046.DataBind();
            MyView.Dispose();
        }

        #endregion

        #region (择优推介--Information_List_1047)

        private void Information_List_1047()
        {
            string Columns = "0";
            string Comeback = "1047";
            // Same query again, for TypeSubid 1047.
            DataView MyView = MyData.ReaderDataView("Select Top 8 Nid,Left(Title,26) As Title,TitleColor,UpdateDate From [bst_Information_Base] Where Flag=1 And TypeSubid=" + Comeback + "  And Subid=" + Columns + " Order By UpdateDate Desc");
            lit_Info_1047.DataSource = MyView;
            lit_Info_1047.DataBind();
            MyView.Dispose();
        }

        #endregion

        #region (政策法规--Information_List_1048)

        private void Information_List_1048()
        {
            string Columns = "0";
            string Comeback = "1048";
            // Same query, for TypeSubid 1048.
            DataView MyView = MyData.ReaderDataView("Select Top 8 Nid,Left(Title,26) As Title,TitleColor,UpdateDate From [bst_Information_Base] Where Flag=1 And TypeSubid=" + Comeback + "  And Subid=" + Columns + " Order By UpdateDate Desc");
            lit_Info_1048.DataSource = MyView;
            lit_Info_1048.DataBind();
            MyView.Dispose();
        }

        #endregion
    }
}
