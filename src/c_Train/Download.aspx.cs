/*
 * Builds the training download landing page for the site whose Subid is in session. On the first
 * request it checks whether the site is open, then fills four lists in sequence: recommended
 * downloads, friend links, a single 770×90 advert and the latest downloads. Each loader builds SQL
 * that filters by the session Subid, binds the returned DataView to its DataList and disposes the
 * view after binding. Nothing is reloaded on postback.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using DranoVio.Components;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Train
{
    public class Download : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;

        protected DataList lit_Download_Commend;
        protected DataList lit_Friend;
        protected DataList lit_DownloadList;
        protected DataList lit_AdsList_770;

        private Publics Menus = new Publics();
        private Database TorvevoData = new Database();
        private Systems sys = new Systems();
        private TrainDB trainDB = new TrainDB();

        #region Load
        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(this.Page_Load);

            base.OnInit(e);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Every query below filters on Subid, so without it the visitor is sent back to the
            // home page.
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");

                return;
            }

            pub_Subid = Session["Subid"].ToString();

            if (!this.Page.IsPostBack)
            {
                // WebInfo_Load runs first, so a closed site ends the response before any list
                // queries run.
                WebInfo_Load();
                Download_Commend_Load();
                Friend_Load();
                Ads_770_Load();
                Download_Load();
            }
        }

        private void WebInfo_Load()
        {
            Systems BSys = new Systems();

            SqlDataReader rdm = BSys.System_Parameter_Title(pub_Subid);
            if (rdm != null)
            {
                // A closed site gets only its CloseInfo text, and Response.End stops the rest of
                // the page.
                if (rdm["WebState"].ToString() == "False")
                {
                    Response.Write(rdm["CloseInfo"].ToString());
                    rdm.Close();
                    Response.End();
                }

                pub_WebName = rdm["WebName"].ToString();
                pub_WebDomain = rdm["WebDomain"].ToString();
                rdm.Close();
            }
        }
        #endregion

        #region 推荐下载
        private void Download_Commend_Load()
        {
            string pub_Strsql;
            string pub_Subid = this.pub_Subid;
            // Selects up to 20 downloads that have both Flag=1 and Commend=1 and belong to units
            // of this site, newest first, with titles cut to 15 characters.
            pub_Strsql = "Select Top 20 d.Mid,d.Traid,a.TrainName,Left(d.Title,15) As Title,d.UpdateDate From [bst_Train_Download] As d";
            pub_Strsql = pub_Strsql + " Inner Join [bst_Train_Account] As a On d.Traid=a.Traid";
            pub_Strsql = pub_Strsql + " Where a.Subid=" + pub_Subid;
            pub_Strsql = pub_Strsql + " And d.Flag=1 And d.Commend=1";
            pub_Strsql = pub_Strsql + " Order By d.UpdateDate Desc";

            DataView dvDownload = TorvevoData.ReaderDataView(pub_Strsql);

            lit_Download_Commend.DataSource = dvDownload;
            lit_Download_Commend.DataBind();
            dvDownload.Dispose();
        }
        #endregion

        #region 友情链接
        private void Friend_Load()
        {
            string pub_Strsql;
            string pub_Subid = this.pub_Subid;
            // Selects up to 5 links with Flag=1, Classid=0 and Style=0 for this site, ordered by
            // OrderNum, with names cut to 12 characters.
            pub_Strsql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + pub_Subid + " Order By OrderNum Asc";

            DataView dvFriend = TorvevoData.ReaderDataView(pub_Strsql);

            lit_Friend.DataSource = dvFriend;
            lit_Friend.DataBind();
            dvFriend.Dispose();
        }
        #endregion

        #region 770广告位
        private void Ads_770_Load()
        {
            string pub_Strsql;
            string pub_Subid = this.pub_Subid;
            // The two DATEDIFF day checks keep only adverts whose BeginDate is today or earlier
            // and whose EndDate is today or later, counted in whole days; the lowest Orderid wins.
            pub_Strsql = "Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=13 And AdWidth=770 And AdHeight=90 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + pub_Subid + " Order By Orderid Asc";

            DataView dvAds = TorvevoData.ReaderDataView(pub_Strsql);

            lit_AdsList_770.DataSource = dvAds;
            lit_AdsList_770.DataBind();
            dvAds.Dispose();
        }
        #endregion

        #region 下载列表
        private void Download_Load()
        {
            string pub_Strsql;
            string pub_Subid = this.pub_Subid;
            // Selects the 14 newest downloads with Flag=1 for this site, without paging.
            pub_Strsql = "Select Top 14 d.Mid,d.Traid,a.TrainName,d.Title,d.Filename,d.UpdateDate From [bst_Train_Download] As d";
            pub_Strsql = pub_Strsql + " Inner Join [bst_Train_Account] As a On d.Traid=a.Traid";
            pub_Strsql = pub_Strsql + " Where a.Subid=" + pub_Subid;
            pub_Strsql = pub_Strsql + " And d.Flag=1";
            pub_Strsql = pub_Strsql + " Order By d.UpdateDate Desc";

            DataView dvDownload = TorvevoData.ReaderDataView(pub_Strsql);

            lit_DownloadList.DataSource = dvDownload;
            lit_DownloadList.DataBind();
            dvDownload.Dispose();
        }
        #endregion
    }
}
