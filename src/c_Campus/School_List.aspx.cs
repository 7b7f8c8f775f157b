/*
 * Lists the current subsite's campus accounts, 20 per page, beside up to five friend links. Both
 * are loaded only on first load, after the subsite state check, which can end the response. The
 * page number comes from the PageNo query string. The go-to button redirects with the typed
 * number, so paging always runs on a fresh GET. Per-row property and location labels are filled in
 * School_New_ItemDataBound.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;


namespace DranoVio.c_Campus
{
	public class School_List : Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		protected DataList lit_Friend;
		protected DataList lit_School_New;
		protected Label lbl_PageNo;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		
		DranoVio.Components.Publics bPublic = new DranoVio.Components.Publics();
		DranoVio.Components.Database bData = new DranoVio.Components.Database();
		DranoVio.Components.Systems bSys = new DranoVio.Components.Systems();
		DranoVio.Components.CampusDB bTrain = new DranoVio.Components.CampusDB();

		#region Web 窗体设计器生成的代码

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if(!Page.IsPostBack)
				{
					PageLoad_Subsite();
					PageLoad_FriendLink();
					PageLoad_School_New();
				}
			}
		}
		private void PageLoad_Subsite()
		{
			DranoVio.Components.Systems bSys = new DranoVio.Components.Systems();
			SqlDataReader sdr;
			sdr = bSys.System_Parameter_Title(pub_Subid);
			if(sdr!=null)
			{
				if(sdr["WebState"].ToString() == "False")
				{
					Response.Write(sdr["CloseInfo"].ToString());
					sdr.Close();
					Response.End();
				}
				pub_WebName = sdr["WebName"].ToString();
				pub_WebDomain = sdr["WebDomain"].ToString();
				sdr.Close();
			}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void PageLoad_FriendLink()
		{
			string sql,Subid;
			Subid = pub_Subid;
			// Takes at most five active links for this subsite, with names cut to 12 characters in
			// SQL.
			sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Subid + " Order By OrderNum Asc";
			DataView dv = new DataView();
			dv = bData.ReaderDataView(sql);
			lit_Friend.DataSource = dv;
			lit_Friend.DataBind();
			dv.Dispose();
		}
		private void PageLoad_School_New()
		{
			string Subid = pub_Subid;
			DataView dv = bTrain.Campus_Account_New(Subid);
			PagedDataSource pds = new PagedDataSource();
			pds.DataSource = dv;
			pds.AllowPaging = true;
			pds.PageSize = 20;
				
			int pageno = 1;
			string pd;
			if(Request.Params["PageNo"] != null)
			{
				pd = bPublic.ReplaceString(Request.Params["PageNo"].ToString());
				// PageCount is known only after DataSource and PageSize are set. A value that is
				// not numeric or lies outside 1..PageCount falls back to page 1. For example, 45
				// rows make 3 pages, so PageNo=4 shows page 1.
				if(bPublic.IsNumeric(pd) && Convert.ToInt32(pd) >=1 && Convert.ToInt32(pd) <= pds.PageCount)
					pageno = Convert.ToInt32(pd);
			}
			pds.CurrentPageIndex = pageno-1;
			lbl_PageNo.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + pds.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + pageno.ToString() + "</font>页";
			txt_PageNo.Text = pageno.ToString();

			// On the first page the First and Prev links get no URL and are greyed. The same
			// applies to Next and Last on the last page.
			if(pds.IsFirstPage != true)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(pageno-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}
					
			if(pds.IsLastPage != true)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(pageno+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + pds.PageCount;
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}
		
			lit_School_New.DataSource = pds;
			lit_School_New.DataBind();
			dv.Dispose();
		}


		#endregion
	
		/// <summary>
		/// Columns 3, 4 and 5 of each row hold the property code and the two location codes.
		/// DBNull.Value.ToString() is "", so the location label is set only when both codes are
		/// non-empty.
		/// </summary>
		protected void School_New_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_Locus = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Locus");
				System.Web.UI.WebControls.Label lbl_Property = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Property");
				string Property = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Loc1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string Loc2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				lbl_Property.Text = bPublic.Campus_Property(Property);
				if(Loc1 !=System.DBNull.Value.ToString() && Loc2 !=System.DBNull.Value.ToString())
					lbl_Locus.Text = bSys.System_Place_Read(Loc1,Loc2,"1");
			}
					
		}

		/// <summary>
		/// The typed text is passed through unchecked. PageLoad_School_New then falls back to page
		/// 1 for any invalid value.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string pd = bPublic.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pd.ToString());
		}


	}
}
