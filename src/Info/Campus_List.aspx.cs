/*
 * Lists the news items of one category, chosen by the Classid query value, in pages of 20 rows,
 * with first, previous, next and last links and a jump-to-page box. On first load the site check
 * runs first, then the drop-down, the hot list and the friend links, then the category list. The
 * list is loaded only when a type row exists for Classid; that row's TypeName becomes the page
 * heading. The page number comes from the PageNo query value, and the jump button redirects back
 * to this page with new Classid and PageNo values, so every page change is a fresh GET.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Info
{
	/// <summary>
	/// Campus_List 的摘要说明。
	/// </summary>
	public class Campus_List : System.Web.UI.Page
	{
		public string pub_WebName; //系统标题
		/// <summary>
		/// Holds the category name; it stays null when Classid matches no type row.
		/// </summary>
		public string pub_TypeName; //资讯分类
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Info_List;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;

		Publics bstCommon = new Publics();
		InfoDB infoDB = new InfoDB();
		DranoVio.Components.Database bstDB = new DranoVio.Components.Database();
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Page.IsPostBack == false)
			{
				m_Site();//加载系统标题
				Type_DropDownList();//加载下拉选项
				Info_Hot();//加载热门资讯
				Friend();//友情链接资讯
				// The list loads last, so a closed site has already ended the request before the
				// paging query runs.
				Information_List();//列表
			}
		}

		#region 加载系统标题
		private void m_Site()
		{
			string Parameterid = "0";
			Systems bstSys = new Systems();
			SqlDataReader rdr = bstSys.System_Parameter_Title(Parameterid);
			if(rdr != null)
			{
				if(rdr["WebState"].ToString()=="False")
				{
					Response.Write(rdr["CloseInfo"].ToString());
					rdr.Close();
					Response.End();
				}
				pub_WebName = rdr["WebName"].ToString() ;
				rdr.Close();
			}
		}
		#endregion
		#region OnInit
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		#endregion

		#region 【资讯列表】
		private void Information_List()
		{
			string pub_SQLString;
			string pub_Classid = "0";
            int intID;
            // Same check as Newid on the detail page: a missing or non-integer Classid becomes
            // "0".
            if (Request.Params["Classid"] != null && bstCommon.IsNumeric(Request.Params["Classid"].ToString()) && int.TryParse(bstCommon.ReplaceString(Request.Params["Classid"].ToString()), out intID))
	           pub_Classid = intID.ToString();

			//分类名称
			pub_SQLString = "Select TypeName From [bst_Information_Type] Where Mid="+pub_Classid.ToString();
			SqlDataReader m_rd = bstDB.ReaderRow(pub_SQLString);
			// When no type row matches, the list, pager label and links are all left unset.
			if(m_rd != null)
			{
				pub_TypeName = m_rd["TypeName"].ToString() ;

				Information_List(pub_Classid.ToString());//加载列表
				m_rd.Close();
			}
		}

		private void Information_List(string pub_Classid)
		{
			//分页
			string pub_Style = "0";
			// Style "0" is fixed; the whole category comes back in one view and PagedDataSource
			// slices it in memory.
			System.Data.DataView m_rds=infoDB.Information_List(pub_Classid,pub_Style);
			PagedDataSource pds = new PagedDataSource();
			pds.DataSource = m_rds;
			pds.AllowPaging = true;
			// PageSize must be set before PageCount is read below, because PageCount is derived
			// from the row count and PageSize.
			pds.PageSize = 20;
			int intPageNo = 1;
			string pub_Ntype;
			//检查用户输入是否有效
            if (Request.Params["PageNo"] != null)
            {
                pub_Ntype = bstCommon.ReplaceString(Request.Params["PageNo"].ToString());
                // Only values from 1 to PageCount are accepted; e.g. with 45 rows PageCount is 3,
                // so PageNo=5 or PageNo=0 falls back to page 1.
                if (bstCommon.IsNumeric(pub_Ntype) && Convert.ToInt32(pub_Ntype) >= 1 && Convert.ToInt32(pub_Ntype) <= pds.PageCount)	//若用户输入正确
                    intPageNo = Convert.ToInt32(pub_Ntype);		//按用户输入的值进行显示
            }
			
			// PagedDataSource counts pages from zero, so page 1 maps to index 0.
			pds.CurrentPageIndex = intPageNo-1;
			// The label embeds HTML font tags with the total row count, the page count and the
			// current page.
			lbl_PageNo.Text = "共<font color=#ff0000>"+m_rds.Count+"</font>条 分<font color=#ff0000>"+pds.PageCount+"</font>页 | 当前第<font color=#ff0000>"+intPageNo+"</font>页";
			txt_PageNo.Text = intPageNo.ToString();
			// On the first page the First and Prev links get no NavigateUrl and are only greyed
			// out.
			if(!pds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + pub_Classid + "&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + pub_Classid + "&PageNo=" + Convert.ToString(intPageNo-1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}
			// On the last page Next and Last are greyed out the same way; Last links to PageCount.
			if(!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + pub_Classid + "&PageNo=" + Convert.ToString(intPageNo+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Classid=" + pub_Classid + "&PageNo=" + pds.PageCount;
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}
			// The DataList is bound to the paged source, so only the current page's rows are
			// rendered.
			lit_Info_List.DataSource = pds;
			lit_Info_List.DataBind();
			m_rds.Dispose();
		}

		//转到指定页
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string pub_Classid = "0";
            string pub_PageNo;
            // Here Classid is only checked with IsNumeric, and the text box value is passed
            // through unchanged except for ReplaceString; Information_List validates PageNo again
            // on the redirected request.
            if (Request.Params["Classid"] != null && bstCommon.IsNumeric(Request.Params["Classid"].ToString()))
                pub_Classid = bstCommon.ReplaceString(Request.Params["Classid"].ToString());
			pub_PageNo = bstCommon.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + pub_Classid + "&PageNo=" + pub_PageNo.ToString());
		}
		#endregion

		#region 【Info 下拉选项】
		private void Type_DropDownList()
		{
			string pub_SQLString;
			string pub_Parentid="1004"; //resources[BllNew.Info.Information.Types]

			pub_SQLString = "Select Mid,TypeName From [bst_Information_Type] Where Parentid="+pub_Parentid+" Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader m_rds=bstDB.ReaderRows(pub_SQLString);
			while(m_rds.Read())
			{
				ddl_Classid.Items.Add(new ListItem(m_rds["TypeName"].ToString(),m_rds["Mid"].ToString()));
			}
			m_rds.Close();
		}
		#endregion

		#region 资讯列表
		/// <summary>
		/// Hot list for parent 1004, bound and disposed in the same way as on the index page.
		/// </summary>
		private void Info_Hot()
		{
			string pub_Style = "0"; //热门资讯
			string pub_Classid ="1004"; //resources[BllNew.Info.Information.Types]

			System.Data.DataView m_rds=infoDB.Information_Hot(pub_Classid,pub_Style);
			lit_Info_Hot.DataSource = m_rds;
			lit_Info_Hot.DataBind();
			m_rds.Dispose();
		}
		#endregion

		#region 【友情链接】
		private void Friend()
		{
			string pub_SQLString;
			string pub_Subid="0"; //0为相关资讯


			//Top5
			pub_SQLString = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+pub_Subid+" Order By OrderNum Asc";
			System.Data.DataView m_rds=bstDB.ReaderDataView(pub_SQLString);
			lit_Friend.DataSource = m_rds ;
			lit_Friend.DataBind();
			m_rds.Dispose();
		}
		#endregion

	}
}
