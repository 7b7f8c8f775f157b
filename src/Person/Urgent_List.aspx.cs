/*
 * Lists urgent job postings twenty per page, with first, previous, next and last links driven by a
 * PageNo query parameter. On the first request Page_Load loads the site settings, which can end
 * the response with a closing message, and then builds the list. Search_Job_Urgent wraps the view
 * from bll000009 in a PagedDataSource, checks the requested page, fills the pager label and links,
 * and binds the DataList. Job_Urgent_ItemDataBound turns each row's raw place and pay values into
 * text. The jump button redirects to this page with the typed number, so each page change is a
 * fresh GET.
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

namespace DranoVio.Person
{
	public class Urgent_List : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by System_Parameter_Title from the settings row; they stay null when that reader
		/// comes back null.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.DataList lit_Job_Urgent;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;

		Publics bll000002 = new Publics();
		Systems bll000004 = new Systems();
		Database bll000001 = new Database();
		PersonDB bll000009 = new PersonDB();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first request binds; the jump button's postback redirects instead of
			// rebinding.
			if (!this.Page.IsPostBack)
			{
			    System_Parameter_Title();
			    
				Search_Job_Urgent();
			}
		}

        #region 载入系统设置
        public void System_Parameter_Title()
        {
            int Mid = 0;
            Systems bll00064 = new Systems();
            // Settings are looked up with Mid 0, passed as the string "0".
            SqlDataReader dr = bll00064.System_Parameter_Title(Mid.ToString());
            if (dr!=null)
            {
                // A WebState of "False" writes CloseInfo and stops the page; the reader is closed
                // first because Response.End skips every line after it.
                if (dr["WebState"].ToString()=="False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName=dr["WebName"].ToString();
                pub_WebDomain=dr["WebDomain"].ToString();
                dr.Close();
            }           
        }
        #endregion

		#region Web 窗体设计器生成的代码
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

		#region 显示紧急招聘列表
		public void Search_Job_Urgent()
		{
			string Flag="0";         
			DataView dv = bll000009.Search_Job_Urgent(Flag);
			PagedDataSource pds = new PagedDataSource();

			pds.DataSource = dv;
			pds.AllowPaging = true;
			// PageCount comes from the row count and PageSize, e.g. 45 rows give pages of 20, 20
			// and 5, so PageCount is 3.
			pds.PageSize = 20;

			int CurPage=1;
			// Any PageNo that bll000002.IsNumeric rejects, or that falls outside 1..PageCount,
			// leaves page 1; e.g. PageNo=7 with 3 pages shows page 1.
			if (Request.Params["PageNo"]!=null)
			{
				string tmpPage=bll000002.ReplaceString(Request.Params["PageNo"].ToString());
				if (bll000002.IsNumeric(tmpPage))					
					if (Convert.ToInt32(tmpPage) >= 1 && Convert.ToInt32(tmpPage) <= pds.PageCount)
						CurPage=Convert.ToInt32(tmpPage);
			}

			// PagedDataSource counts pages from zero, while the URL and labels count from one.
			pds.CurrentPageIndex = CurPage - 1;

			lbl_PageNo.Text="共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+pds.PageCount.ToString()+"</font>页 | 当前第<font color=#ff0000>"+CurPage.ToString()+"</font>页";
			txt_PageNo.Text=CurPage.ToString();

			// On the first page the First and Prev links get no NavigateUrl and are only greyed
			// out.
			if (!pds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath +"?PageNo="+ Convert.ToString(CurPage-1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}

			// On the last page Next and Last stay unlinked and grey; a single page greys all four
			// links.
			if (!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath +"?PageNo="+ Convert.ToString(CurPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath +"?PageNo="+pds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor= System.Drawing.Color.Gray;
			}

			lit_Job_Urgent.DataSource=pds;			
			lit_Job_Urgent.DataBind();
			
			// The view is disposed only after DataBind has read its rows.
			dv.Dispose();
		}
		#endregion

		#region 紧急招聘职位明细
		protected void Job_Urgent_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_MonthPay = (Label)e.Item.FindControl("lbl_MonthPay");

				// Columns are read by position, so the select list behind Search_Job_Urgent must
				// keep place at 5, minimum pay at 6 and the negotiable flag at 7.
				string strWorkPlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strMonthPayMin=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string strMonthPayNeg=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

				if (strWorkPlace!=DBNull.Value.ToString() && strWorkPlace.Length>0)
				{
					// Only the first '|' entry is shown, and it must contain a '-'; e.g.
					// "12-34|56-78" looks up place "12","34".
					string[] sWorkPlaces=strWorkPlace.Split('|');
					string[] sWorkPlacess=sWorkPlaces[0].Split('-');
					lbl_WorkPlace.Text=bll000004.System_Place_Read(sWorkPlacess[0],sWorkPlacess[1],"1");					
				}

				// A negotiable flag of "1" shows 面议 whatever the minimum pay; otherwise an empty
				// minimum leaves the label blank.
				if (strMonthPayNeg=="1")
					lbl_MonthPay.Text="面议";
				else
				{
					if (strMonthPayMin!=DBNull.Value.ToString()) lbl_MonthPay.Text=bll000002.Company_MonthPay(strMonthPayMin);
				}
			}
		}
		#endregion

		#region 页面快速跳转
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// The typed value is not range-checked here; Search_Job_Urgent falls back to page 1 on
			// the next request if it is invalid.
			string iPageNo=bll000002.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() +"?PageNo="+ iPageNo.ToString());
		}
		#endregion

	}
}
