/*
 * Shows one campus account's student resumes in a paged list of 20 per page. On the first request
 * Page_Load requires a Subid in session and loads site title settings. BrowseStudentList then
 * takes a numeric Camid from the query (otherwise "0"), looks the account up and passes the id to
 * BindCamStudentList. That method clamps the PageNo query value to the available pages and builds
 * first/previous/next/last links that carry Camid and PageNo. During binding,
 * StudentList_ItemDataBound fills each row's labels and reads the current page back from the
 * list's PagedDataSource to number rows across pages.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_Campus.Browse
{
	/// <summary>
	/// StudentList 的摘要说明。
	/// </summary>
	public class StudentList : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_SchoolName;
		public string pub_Camid;
		public string pub_Subid;
		protected System.Web.UI.WebControls.DataList lit_StudentList;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;

		private Publics publics = new Publics();
		private Database database = new Database();
		private Systems systems = new Systems();
		private CampusDB campusdb = new CampusDB();

		#region 加载事件

		/// <summary>
		/// Without Subid in session the request is redirected, and nothing is rebound on postbacks.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null)
			{
				Response.Redirect("../../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();

				if (!Page.IsPostBack)
				{
					LoadParametersPulic();
					BrowseStudentList();
				}
			}
		}

		protected void StudentList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
			{
				Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_WishJob = (Label)e.Item.FindControl("lbl_WishJob");
				Label lbl_WishWorkPlace = (Label)e.Item.FindControl("lbl_WishWorkPlace");
				Label lbl_Photo = (Label)e.Item.FindControl("lbl_Photo");

				// Columns are read by position, so these indexes depend on the column order
				// Campus_Browse_StudentList returns. Index 4 goes to Person_Sex, and index 9 only
				// decides whether the photo icon is shown.
				string strPhoto = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string strDegree = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strWishJob = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string strWishWorkPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string strPersonFile = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();

				// PageNo is the page BindCamStudentList shows, after it was kept within the pages.
				int PageNo = ((PagedDataSource)lit_StudentList.DataSource).CurrentPageIndex + 1;
				// Numbers rows across pages: on page 2 the fourth item (ItemIndex 3) gets
				// (2-1)*20+3+1 = 24. The 20 must match PageSize in BindCamStudentList.
				lbl_Orderid.Text = Convert.ToString((PageNo - 1) * 20 + e.Item.ItemIndex + 1);
				if (strPersonFile.Length > 0)
				{
					lbl_Photo.Text = "<img src=../../Images/Public/Icon_Photo.gif width=17 height=13 align=absmiddle>";
				}
				lbl_Sex.Text = publics.Person_Sex(strPhoto);
				lbl_Degree.Text = systems.System_Degree_Read(strDegree, "1");

				// Both wish fields are read as two parts joined by '-' (type then job, city then
				// area), and split[1] exists only when the value holds a '-'.
				if (strWishJob != System.DBNull.Value.ToString() && strWishJob != "")
				{
					String[] split = strWishJob.Split(new Char[] { '-' });
					//类型--职位
					lbl_WishJob.Text = systems.System_JobType_Read(split[0], split[1], "1");
				}
				if (strWishWorkPlace != System.DBNull.Value.ToString() && strWishWorkPlace != "")
				{
					String[] split = strWishWorkPlace.Split(new Char[] { '-' });
					//城市--区域
					lbl_WishWorkPlace.Text = systems.System_Place_Read(split[0], split[1], "1");
				}
			}
		}

		#endregion

		#region 加载参数

		/// <summary>
		/// Reads site title settings for this Subid. When WebState is "False", CloseInfo is written
		/// and Response.End stops the page, so the reader is closed first. A null reader leaves
		/// pub_WebName and pub_WebDomain unset.
		/// </summary>
		private void LoadParametersPulic()
		{
			Systems systems = new Systems();
			SqlDataReader dr;
			dr = systems.System_Parameter_Title(pub_Subid);
			if(dr != null)
			{
				if(dr["WebState"].ToString()=="False")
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

		#region 浏览允许学生查看的系列简历

		private void BrowseStudentList()
		{
			//加盟单位用户简历
			string strCamid = "0";
			//判断非法字符
			if (Request.Params["Camid"] != null)
			{
				// Camid stays "0" unless the request value passes IsNumeric, and only then is it
				// put into the account query.
				if (publics.IsNumeric((Request.Params["Camid"].ToString())))
				{
					strCamid = publics.ReplaceString(Request.Params["Camid"].ToString());
				}
			}
			string strLog = "Select Camid,Username,SchoolName From [bst_Campus_Account] Where Camid=" + strCamid;
			SqlDataReader objDataReader = database.ReaderRow(strLog);
			// A returned reader sets pub_Camid and pub_SchoolName for the page and binds the list;
			// a null reader sends the visitor to the error page with code 6001.
			if(objDataReader != null)
			{
				pub_Camid = objDataReader["Camid"].ToString();
				pub_SchoolName = objDataReader["SchoolName"].ToString();
				objDataReader.Close();
				//浏览加载页面
				BindCamStudentList(strCamid);
			}
			else
			{
				//错误页面处理
				Response.Redirect("../../c_Public/Error.aspx?Param=6001&Prevurl=../../");
			}
		}
		#endregion

		#region 分页显示简历

		private void BindCamStudentList(string Camid)
		{
			DataView dataView = campusdb.Campus_Browse_StudentList(Camid);
			PagedDataSource objPage = new PagedDataSource();
			objPage.DataSource = dataView;
			objPage.AllowPaging=true;
			objPage.PageSize=20;
			int PageNo;
			if (Request.Params["PageNo"] != null)
			{
				if (Request.Params["PageNo"].ToString() != "" && publics.IsNumeric((Request.Params["PageNo"].ToString())))
				{
					PageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());
				}
				else
				{
					PageNo = 1;
				}
			}
			else
			{
				PageNo = 1;
			}
			// Clamps the requested page. With 45 resumes PageCount is 3, so PageNo=7 becomes 3.
			// With no resumes PageCount is 0, so PageNo drops to 0 and the next check raises it to
			// 1.
			if (PageNo > objPage.PageCount)
			{
				PageNo = objPage.PageCount;
			}
			if (PageNo < 1)
			{
				PageNo = 1;
			}
			objPage.CurrentPageIndex = PageNo - 1;				
			lbl_Page.Text = "简历："+dataView.Count.ToString()+" 条，共 "+objPage.PageCount.ToString()+" 页";
			lbl_CutPage.Text = "<<b>"+PageNo.ToString()+"</b>>";
			// Links are set only where they lead to another page; on the first or last page the
			// matching links keep whatever NavigateUrl they already had.
			if (!objPage.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Camid="+Camid.ToString()+"&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Camid="+Camid.ToString()+"&PageNo="+Convert.ToString(PageNo-1);
			}
			if (!objPage.IsLastPage) 
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Camid="+Camid.ToString()+"&PageNo="+Convert.ToString(PageNo+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Camid="+Camid.ToString()+"&PageNo="+objPage.PageCount.ToString();
			}
			//绑定数据
			lit_StudentList.DataSource=objPage;
			lit_StudentList.DataBind();
			// DataBind has already run ItemDataBound for every row, so the view can be disposed
			// here.
			dataView.Dispose();
		}
		#endregion

		#region 代码生成器: Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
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
		#endregion
	}
}
