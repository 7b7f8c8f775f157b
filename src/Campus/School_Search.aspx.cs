/*
 * Shows a paged list of school accounts that match a numeric property filter and a text key taken
 * from the query string, next to a short list of friend links. On the first request Page_Load runs
 * Web_Info first, which ends the response when the site is marked closed, and then binds the links
 * and the search results. Paging state lives only in the URL. The navigation links and the
 * go-to-page button each rebuild the Property, Key and PageNo query values, so every page change
 * is a fresh GET that SchoolSearch handles again.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Drawing;

using DranoVio.Components;

namespace DranoVio.Campus
{
	public class School_Search : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;

		
		protected System.Web.UI.WebControls.DataList lit_Friend;

		
		protected System.Web.UI.WebControls.DataList lit_School_New;


		protected System.Web.UI.WebControls.Label lbl_PageNo;
		
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		
		protected System.Web.UI.WebControls.Button btn_GoPage;


		Publics g_Publics = new Publics();
		Database g_Database = new Database();
		Systems g_Systems = new Systems();
		CampusDB g_Campus = new CampusDB();


		/// <summary>
		/// Binding happens only on a first GET; on a postback the lists are not rebuilt here.
		/// </summary>
		private void Page_Load(object sender,System.EventArgs e)
		{
			if (!this.Page.IsPostBack)
			{
				//0-网站信息.
				Web_Info();

				//友情链接设置.
				SchoolFriendLink();
				
				//搜索学校设置.
				SchoolSearch();
			}

		}


		#region Web_Info 网站信息设置.
		/// <summary>
		/// Web_Info 网站信息设置.
		/// </summary>
		private void Web_Info()
		{
			int Iid=0;

			Systems CacheInfo = new Systems();
			System.Data.SqlClient.SqlDataReader dr=CacheInfo.System_Parameter_Title(Iid.ToString());
			if (dr != null)
			{
				// When WebState is "False", only CloseInfo is sent. The reader is closed before
				// Response.End because End stops the request, so the code below never runs.
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}

                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();

				dr.Close();
			}
		}
		#endregion


		#region OnInit 初始化Inittalize Component.
		/// <summary>
		/// OnInit 初始化Inittalize Component.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


		#region SchoolFriendLink 友情链接设置.
		/// <summary>
		/// SchoolFriendLink 友情链接设置.
		/// </summary>
		private void SchoolFriendLink()
		{
			string strSQL;
			string Classid="0";

			// Takes at most five active links in OrderNum order, with each name cut to 12
			// characters; Subid is fixed at 0 through Classid.
			strSQL="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+Classid+" Order By OrderNum Asc";
			System.Data.DataView dv=g_Database.ReaderDataView(strSQL);
			lit_Friend.DataSource=dv;
			lit_Friend.DataBind();
			dv.Dispose();
		}
		#endregion


        #region SchoolSearch 广告：搜索学校设置.
        private void SchoolSearch()
        {
            // Sid stays "0" unless Property is numeric, and Fkey is always "0" here. Key passes
            // through ReplaceString before it reaches the search and the page links.
            string Sid = "0";
            string Fkey = "0";
            string strWhere = "";

            //搜索学校.
            if (Request.Params["Property"] != null && g_Publics.IsNumeric(Request.Params["Property"].ToString()))
                Sid = g_Publics.ReplaceString(Request.Params["Property"].ToString());

            if (Request.Params["Key"] != null)
                strWhere = g_Publics.ReplaceString(Request.Params["Key"].ToString());

            System.Data.DataView dv = g_Campus.Campus_Account_Search(Sid, strWhere, Fkey);

            // PageCount depends on DataSource and PageSize, so both are set before the PageNo
            // check below reads it.
            System.Web.UI.WebControls.PagedDataSource ps = new System.Web.UI.WebControls.PagedDataSource();
            ps.DataSource = dv;
            ps.AllowPaging = true;
            ps.PageSize = 20;

            // PageNo is used only if it is numeric and within 1..PageCount; otherwise page 1 is
            // shown. With 45 rows at 20 per page, PageCount is 3, so PageNo=5 or PageNo=abc falls
            // back to page 1.
            int CurPage = 1;
            if (Request.Params["PageNo"] != null)
            {
                string PageNo = g_Publics.ReplaceString(Request.Params["PageNo"].ToString());
                if ((g_Publics.IsNumeric(PageNo)) && ((System.Convert.ToInt32(PageNo) >= 1) && (System.Convert.ToInt32(PageNo) <= ps.PageCount)))
                    CurPage = System.Convert.ToInt32(PageNo);
            }

            // CurrentPageIndex is zero-based.
            ps.CurrentPageIndex = CurPage - 1;
            lbl_PageNo.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + ps.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + CurPage.ToString() + "</font>页";

            #region Set PageNo
            txt_PageNo.Text = CurPage.ToString();

            // Each link repeats Property and the URL-encoded Key so the next GET runs the same
            // search. On the first page First and Prev get no target and turn gray, as Next and
            // Last do on the last page.
            if (!ps.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Property=" + Sid + "&Key=" + Server.UrlEncode(strWhere) + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Property=" + Sid + "&Key=" + Server.UrlEncode(strWhere) + "&PageNo=" + Convert.ToString(CurPage - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }

            if (!ps.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Property=" + Sid + "&Key=" + Server.UrlEncode(strWhere) + "&PageNo=" + Convert.ToString(CurPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Property=" + Sid + "&Key=" + Server.UrlEncode(strWhere) + "&PageNo=" + ps.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            #endregion


            lit_School_New.DataSource = ps;
            lit_School_New.DataBind();
            // The view is disposed only after DataBind has read the current page.
            dv.Dispose();
        }

        /// <summary>
        /// Only Item and AlternatingItem rows carry a DataRowView, so header and footer rows are
        /// skipped. Columns 3, 4 and 5 are read by position and follow the column order that
        /// Campus_Account_Search returns.
        /// </summary>
        protected void School_New_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Locus = (Label)e.Item.FindControl("lbl_Locus");
                Label lbl_Property = (Label)e.Item.FindControl("lbl_Property");

                string strProvinceID = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string strCityID = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string strAreaID = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

                lbl_Property.Text = g_Publics.Campus_Property(strProvinceID);

                // A null cell gives the same text as DBNull.Value, so the place is looked up only
                // when columns 4 and 5 both hold a value.
                if (strCityID != System.DBNull.Value.ToString() && strAreaID != System.DBNull.Value.ToString())
                    lbl_Locus.Text = g_Systems.System_Place_Read(strCityID, strAreaID, "1");
            }
        }
        #endregion


        /// <summary>
        /// btn_GoPage_Click 
        /// </summary>
        protected void btn_GoPage_Click(object sender, EventArgs e)
        {
            // Rebuilds the search URL from the current Property and Key plus the typed page
            // number, then redirects. SchoolSearch checks PageNo on the following GET and falls
            // back to page 1 when it is out of range.
            string PageNo;
            string Sid = "0";
            string Fkey = "";

            if (Request.Params["Property"] != null && g_Publics.IsNumeric(Request.Params["Property"].ToString()))
                Sid = g_Publics.ReplaceString(Request.Params["Property"].ToString());

            if (Request.Params["Key"] != null)
                Fkey = g_Publics.ReplaceString(Request.Params["Key"].ToString());

            PageNo = g_Publics.ReplaceString(txt_PageNo.Text.ToString());

            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Property=" + Sid + "&Key=" + Server.UrlEncode(Fkey) + "&PageNo=" + PageNo.ToString());	
        }
	}
}
