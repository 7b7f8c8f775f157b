/*
 * Builds the front page of the training download section. On the first request it reads the site
 * settings, which may end the response when the site is closed. It then fills four lists from
 * fixed SQL queries: recommended downloads, friend links, one banner ad and the newest downloads.
 * No list depends on request input, and each DataView is disposed right after binding.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace DranoVio.Train
{
	/// <summary>
	/// 页面名称：Download 
	/// 功能描述：文档下载 -- 文档下载首页
	/// 详细设置及修改记录：
	/// </summary>
	public class Download : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.DataList lit_AdsList_770; 
		
		protected override void OnInit(EventArgs e)
		{
            // Page_Load is attached by hand; without it the page would stay empty.
            this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}

		#region 菜单权限控制
		/// <summary>
		/// 菜单权限控制
		/// </summary>
		private void Page_Load(object sender, EventArgs e)
		{			
            // The lists are bound only on the first request and are not reloaded on postbacks.
            if (!Page.IsPostBack)
            {
                System_Parameter_Title();
                Download_Commend();
                Friend_List();
                Ads_List();
                Download_List();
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
                // The finally block closes the reader even when reading a column throws. It also
                // runs when Response.End aborts the request.
                try
                {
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
            // Takes the 20 newest downloads with both Flag and Commend set to 1, with titles cut
            // to 15 characters. Because of the inner join, a download whose provider account is
            // missing is left out.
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
            // Takes the first five links by OrderNum, with names cut to 12 characters.
            strSql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] ";
            strSql = strSql + "Where Flag=1 And Classid=0 And Style=0 And Subid=" + Subid + " Order By OrderNum Asc";
            DataView DataList = DbHelp.ReaderDataView(strSql);
            
            lit_Friend.DataSource = DataList;
            lit_Friend.DataBind(); 
            DataList.Dispose();
        }
        #endregion

        #region 广告调用
		/// <summary>
		/// 广告调用
		/// </summary>		
		private void Ads_List()
		{			
			string strSql;
			string Subid = "0";
			strSql = "Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] ";
			strSql = strSql + "Where Pageid=13 And AdWidth=770 And AdHeight=90 And ";//固定调用
			// Keeps only ads whose date range includes today. BeginDate must be today or earlier
			// and EndDate today or later, counted in whole days.
			strSql = strSql + "Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + Subid + " ";
			strSql = strSql + "Order By Orderid Asc";
            DataView DataList = DbHelp.ReaderDataView(strSql);

			lit_AdsList_770.DataSource = DataList;
			lit_AdsList_770.DataBind();
            DataList.Dispose();
		}
		#endregion

        #region 下载列表
        /// <summary>
        /// 下载列表
        /// </summary>
        private void Download_List()
        {
            // The same join as the recommended list, but without the Commend filter and without
            // title truncation, limited to 14 rows.
            string strSql = "Select Top 14 d.Mid,d.Traid,a.TrainName,d.Title,d.Filename,d.UpdateDate From [bst_Train_Download] As d ";
            strSql = strSql + "Inner Join [bst_Train_Account] As a On d.Traid=a.Traid ";
            strSql = strSql + "Where d.Flag=1 Order By d.UpdateDate Desc";
            DataView DataList = DbHelp.ReaderDataView(strSql);

            lit_DownloadList.DataSource = DataList;
            lit_DownloadList.DataBind();
            // The view is disposed once DataBind has consumed it.
            DataList.Dispose();
        }
        #endregion
	}
}
