/*
 * Serves a page that lists person records in pages of 20, filtered by the Trade, PublishDate, Key
 * and PageNo request parameters. It needs Session["Subid"] and, on the first load, reads the site
 * title settings, fills the trade drop-down, binds up to four friend links and runs the search.
 * Search_PersonDB builds First, Prev, Next and Last links that repeat the same filters with a new
 * PageNo. The go-to-page button sends the typed page number back the same way, so paging state
 * lives only in the query string and is never kept in view state.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Company{
	public class Showme_Search: System.Web.UI.Page{
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		protected System.Web.UI.WebControls.DataList lit_Person_Showme;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;

		/// <summary>
		/// These helper objects are created per page instance. Systems is also created again
		/// locally in Page_Set.
		/// </summary>
		private Publics cls_Publics = new Publics();
		private Database cls_Database = new Database();
		private Systems cls_Systems = new Systems();
		private PersonDB cls_PersonDB = new PersonDB();

        /// <summary>
        /// These fields are filled by Page_Set on the first load only and stay null on postbacks.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_Subid;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                // pub_Subid is set on every request, including postbacks, but the binding below
                // runs only on the first load.
                pub_Subid = Session["Subid"].ToString();
                if (!this.Page.IsPostBack)
                {
                    // Page_Set runs first because it may end the response when the site is closed,
                    // so nothing is bound in that case.
                    Page_Set();
                    Trade_DDL_Bind();

                    Friend_LIT_Bind();
                    Search_PersonDB();
                }
            }
        }

        /// <summary>
        /// WEB参数
        /// </summary>
        private void Page_Set()
        {
            Systems clsSystem = new Systems();
            SqlDataReader drdInfo = clsSystem.System_Parameter_Title(pub_Subid);
            if (drdInfo != null)
            {
                // WebState is compared with "False", the string form of a false boolean.
                // Response.End stops the page after CloseInfo is written, so the title fields are
                // never set for a closed site.
                if (drdInfo["WebState"].ToString() == "False")
                {
                    Response.Write(drdInfo["CloseInfo"].ToString());
                    drdInfo.Close();
                    Response.End();
                }
                pub_WebName = drdInfo["WebName"].ToString();
                pub_WebDomain = drdInfo["WebDomain"].ToString();
                drdInfo.Close();
            }
        }

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e){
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
		private void InitializeComponent(){    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        /// <summary>
        /// 友情链接
        /// </summary>
        private void Friend_LIT_Bind()
        {
            string strSql;
            string strStyle = pub_Subid;
            // The query takes at most 4 links with Flag=1, Classid=0 and Style=0 for this
            // sub-site, in ascending OrderNum order. SQL Left cuts LinkName to 12 characters, and
            // the sub-site id goes in as text from the session.
            strSql = "Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + strStyle + " Order By OrderNum Asc";
            DataView dvInfo = cls_Database.ReaderDataView(strSql);
            lit_Friend.DataSource = dvInfo;
            lit_Friend.DataBind();
            dvInfo.Dispose();
        }

        /// <summary>
        /// 行业类别
        /// </summary>
        private void Trade_DDL_Bind()
        {
            string strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
            SqlDataReader drInfo = cls_Database.ReaderRows(strSql);
            while (drInfo.Read())
            {
                // Each item shows cnName and carries TID as its value, in Orderid order.
                ddl_Trade.Items.Add(new ListItem(drInfo["cnName"].ToString(), drInfo["TID"].ToString()));
            }
            drInfo.Close();
        }

        /// <summary>
        /// 人才搜索
        /// </summary>
        private void Search_PersonDB()
        {
            string strSubid = pub_Subid;
            // Trade and PublishDate default to "0", and Key defaults to empty, whenever a
            // parameter is missing. Trade and PublishDate also keep the default when IsNumeric
            // rejects the value. Request.Params looks up query string, form, cookie and server
            // variables together.
            string strTrade = "0";
            string strPubDate = "0";
            string strKey = "";

            if (Request.Params["Trade"] != null)
            {
                if (cls_Publics.IsNumeric(Request.Params["Trade"].ToString()))
                {
                    strTrade = cls_Publics.ReplaceString(Request.Params["Trade"].ToString());
                }
            }

            if (Request.Params["PublishDate"] != null)
            {
                if (cls_Publics.IsNumeric(Request.Params["PublishDate"].ToString()))
                {
                    strPubDate = cls_Publics.ReplaceString(Request.Params["PublishDate"].ToString());
                }
            }

            if (Request.Params["Key"] != null)
            {
                strKey = cls_Publics.ReplaceString(Request.Params["Key"].ToString());
            }

            DataView dvList = cls_PersonDB.Person_Showme_Search(strTrade, strPubDate, strKey, strSubid);

            PagedDataSource pdsData = new PagedDataSource();
            pdsData.DataSource = dvList;
            pdsData.AllowPaging = true;
            // PageCount comes from the row count and this size. For example, 45 rows give 3 pages
            // of 20, 20 and 5 rows.
            pdsData.PageSize = 20;

            int intPageNo = 1;
            string strPageNo;
            if (Request.Params["PageNo"] != null)
            {
                strPageNo = cls_Publics.ReplaceString(Request.Params["PageNo"].ToString());
                if (cls_Publics.IsNumeric(strPageNo))
                {
                    // A page number is used only if it is numeric and within 1 to PageCount, and
                    // anything else falls back to page 1. For example, PageNo=5 with 3 pages shows
                    // page 1.
                    if (Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= pdsData.PageCount)
                    {
                        intPageNo = Convert.ToInt32(strPageNo);
                    }
                }
            }
            // CurrentPageIndex is zero-based, so page 1 maps to index 0.
            pdsData.CurrentPageIndex = intPageNo - 1;

            // The label shows the total row count, the page count and the current page, with each
            // number in red.
            lbl_PageNo.Text = "共<font color=#ff0000>" + dvList.Count + "</font>条 分<font color=#ff0000>" + pdsData.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + intPageNo + "</font>页";
            txt_PageNo.Text = intPageNo.ToString();
            // Key is URL-encoded once here, so every navigation link below carries it as a query
            // value.
            strKey = Server.UrlEncode(strKey);

            // On the first page, First and Prev get no address and are greyed. On page 2 of 3,
            // Prev points to PageNo=1, while Next and Last both point to PageNo=3.
            if (!pdsData.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + strTrade + "&PublishDate=" + strPubDate + "&Key=" + strKey + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + strTrade + "&PublishDate=" + strPubDate + "&Key=" + strKey + "&PageNo=" + Convert.ToString(intPageNo - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            if (!pdsData.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + strTrade + "&PublishDate=" + strPubDate + "&Key=" + strKey + "&PageNo=" + Convert.ToString(intPageNo + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + strTrade + "&PublishDate=" + strPubDate + "&Key=" + strKey + "&PageNo=" + pdsData.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }

            lit_Person_Showme.DataSource = pdsData;
            lit_Person_Showme.DataBind();
            dvList.Dispose();
        }

        /// <summary>
        /// Fills the per-row labels for data rows only, since header, footer and separator items
        /// have no DataItem.
        /// </summary>
        protected void Person_Showme_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                Label lbl_CurrentJob = (Label)e.Item.FindControl("lbl_CurrentJob");

                // The columns are read by position: 5 is sex, 6 is degree class, 2 is trade and 3
                // is job. Changing the column order of the view from Person_Showme_Search shifts
                // these values.
                string strSex = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[5].ToString();
                string strDegreeClass = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[6].ToString();
                string strTrade = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[2].ToString();
                string strJob = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[3].ToString();

                lbl_Sex.Text = cls_Publics.Person_Sex(strSex);
                lbl_Degree.Text = cls_Systems.System_Degree_Read(strDegreeClass, "1");
                // DBNull.Value.ToString() is an empty string, so the job label is set only when
                // both trade and job are non-empty.
                if (strTrade != DBNull.Value.ToString() && strJob != DBNull.Value.ToString())
                {
                    lbl_CurrentJob.Text = cls_Systems.System_JobType_Read(strTrade, strJob, "1");
                }

                
            }
        }

        /// <summary>
        /// Rebuilds the current filters from the request in the same way as Search_PersonDB and
        /// redirects to this page with the typed page number.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string strPageNo;
            string strTrade = "0";
            string strPubDate = "0";
            string strKey = "";

            if (Request.Params["Trade"] != null)
            {
                if (cls_Publics.IsNumeric(Request.Params["Trade"].ToString()))
                {
                    strTrade = cls_Publics.ReplaceString(Request.Params["Trade"].ToString());
                }
            }

            if (Request.Params["PublishDate"] != null)
            {
                if (cls_Publics.IsNumeric(Request.Params["PublishDate"].ToString()))
                {
                    strPubDate = cls_Publics.ReplaceString(Request.Params["PublishDate"].ToString());
                }
            }

            if (Request.Params["Key"] != null)
            {
                strKey = cls_Publics.ReplaceString(Request.Params["Key"].ToString());
            }

            // The typed page number is passed on as it is, and Search_PersonDB checks its range on
            // the next load.
            strPageNo = cls_Publics.ReplaceString(txt_PageNo.Text.ToString());
            // Key is URL-encoded here because strKey still holds the raw text at this point.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Trade=" + strTrade + "&PublishDate=" + strPubDate + "&Key=" + Server.UrlEncode(strKey) + "&PageNo=" + strPageNo.ToString());
        }


		
	}
}
