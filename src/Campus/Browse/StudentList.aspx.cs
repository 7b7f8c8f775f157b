/*
 * Shows a paged list of student résumés for one campus account, chosen by the Camid query value.
 * On the first request, Par_Title loads site parameters and stops the response if the site is
 * marked closed. SetList_Page then confirms the account row exists, wraps the résumé rows in a
 * PagedDataSource of 20 per page, and builds first/previous/next/last links that carry Camid and
 * PageNo. While the list binds, StudentList_ItemDataBound fills each row's labels, reading the
 * current page back from the list's data source to number the rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Mail;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using DranoVio.Components;


namespace DranoVio.Campus.Browse
{
	/// <summary>
	/// StudentList 的摘要说明。
	/// </summary>
	public class StudentList : System.Web.UI.Page
	{
		Publics	publicFun	= new Publics();
		Database	dataFun			= new Database();
		Systems	sparaFun		= new Systems();
		CampusDB		camFun				= new CampusDB();

		public string	pub_WebName;
		public string	pub_WebDomain;
		public string 	pub_SchoolName;
		public string	pub_Camid;		
		protected System.Web.UI.WebControls.DataList lit_StudentList;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				Par_Title();
				SetList_Page();
			}
		}

		// 系统参数标题
		private void Par_Title()
		{
			int		spid	= 0;
			Systems	sparaFun	= new Systems();

			SqlDataReader	sdr;

			sdr	= sparaFun.System_Parameter_Title(spid.ToString());

			if(sdr!=null)
			{
				// When WebState reads "False", the closed-site text is written and Response.End
				// stops the page, so the name and domain fields are never set.
				if(sdr["WebState"].ToString()=="False")
				{
					Response.Write(sdr["CloseInfo"].ToString());
					sdr.Close();
					Response.End();
				}

				pub_WebName		= sdr["WebName"].ToString();
				pub_WebDomain	= sdr["WebDomain"].ToString();

				sdr.Close();
			}
		}

		#region Web 窗体设计器生成的代码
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

		// 读取学生简历列表
		private void SetList_Page()
		{
			string	strSql;
			string	camid	= "0";
			int	nPageCurr;

			// A missing or non-numeric Camid leaves "0", and that value is what goes into the
			// query text and the paging links.
			if((Request.Params["Camid"]!=null)&&(publicFun.IsNumeric(Request.Params["Camid"].ToString())))
			{
				camid = publicFun.ReplaceString(Request.Params["Camid"].ToString());
			}

			strSql	= "Select Camid,Username,SchoolName From [bst_Campus_Account] Where Camid="+camid.ToString();

			SqlDataReader sdr;

			//执行查询
			sdr	= dataFun.ReaderRow(strSql);

			// A null reader means no account row came back, so the visitor is sent to the error
			// page with code 6001 instead.
			if(sdr!=null)
			{
				pub_Camid		= sdr["Camid"].ToString();
				pub_SchoolName	= sdr["SchoolName"].ToString();

				sdr.Close();

				DataView	dvPage	= camFun.Campus_Browse_StudentList(camid);

				PagedDataSource	pds	= new PagedDataSource();
				pds.DataSource	= dvPage;
				pds.AllowPaging	= true;
				pds.PageSize	= 20;

				// A missing, empty or non-numeric PageNo gives page 1. The number is then clamped
				// to 1..PageCount. For example, with 45 résumés PageCount is 3, so PageNo=7
				// becomes 3 and PageNo=0 becomes 1. The lower clamp runs second, so if PageCount
				// is 0 the page still ends as 1.
				if((Request.Params["PageNo"]!=null)&&Request.Params["PageNo"].ToString()!="")
				{
					if(publicFun.IsNumeric(Request.Params["PageNo"].ToString()))
					{
						nPageCurr	=  Convert.ToInt32(Request.Params["PageNo"].ToString());
					}
					else
						nPageCurr	=1;
				}
				else
					nPageCurr	= 1;
				if(nPageCurr > pds.PageCount)
					nPageCurr	= pds.PageCount;
				if(nPageCurr < 1)
					nPageCurr	= 1;

				// CurrentPageIndex is zero-based, while nPageCurr counts from 1.
				pds.CurrentPageIndex	= nPageCurr-1;
				lbl_Page.Text = "简历："+ dvPage.Count.ToString() + " 条，共 " + pds.PageCount.ToString() + " 页";
				lbl_CutPage.Text = "<<b>"+ nPageCurr.ToString() +"</b>>";

				// Links get a NavigateUrl only when a page exists in that direction; otherwise
				// they keep no target.
				if(!pds.IsFirstPage)
				{
					hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Camid="+camid.ToString()+"&PageNo=1";
					hyl_Prev.NavigateUrl	= Request.CurrentExecutionFilePath.ToString()+"?Camid="+camid.ToString()+"&PageNo="+ Convert.ToString(nPageCurr-1);
				}

				if(!pds.IsLastPage)
				{
					hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Camid="+camid.ToString()+"&PageNo="+Convert.ToString(nPageCurr+1);
					hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Camid="+camid.ToString()+"&PageNo="+pds.PageCount.ToString();
				}
		
				// DataBind raises the item event for each row, and that handler casts DataSource
				// back to PagedDataSource, so the list must be bound to pds rather than to the
				// DataView.
				lit_StudentList.DataSource	= pds;
				lit_StudentList.DataBind();

				dvPage.Dispose();
			}			
			else
				Response.Redirect("../../Public/Error.aspx?Param=6001&Prevurl=../../");
		}

		// 简历调用
		protected void StudentList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
			{
				// 找到控件
				Label lbl_Orderid	= (Label) e.Item.FindControl("lbl_Orderid");
				Label lbl_Sex		= (Label) e.Item.FindControl("lbl_Sex");
				Label lbl_Degree	= (Label) e.Item.FindControl("lbl_Degree");
				Label lbl_WishJob	= (Label) e.Item.FindControl("lbl_WishJob");
				Label lbl_WishWorkPlace= (Label) e.Item.FindControl("lbl_WishWorkPlace");
				Label lbl_Photo		= (Label) e.Item.FindControl("lbl_Photo");

				// 获取绑定值
				string	sex			= ((DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString();
				string	degree		= ((DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString();
				string	wishjob		= ((DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();
				string	wishworkplace= ((DataRowView) e.Item.DataItem).Row.ItemArray[7].ToString();
				string	photourl	= ((DataRowView) e.Item.DataItem).Row.ItemArray[9].ToString();

				// Rows are numbered across pages. On page 2, item index 3 gives (2-1)*20+3+1 = 24.
				// The 20 repeats PageSize and must change with it.
				int	nPageNo		= ((PagedDataSource)lit_StudentList.DataSource).CurrentPageIndex+1;

				// 记录序号
				lbl_Orderid.Text	= Convert.ToString((nPageNo-1)*20+e.Item.ItemIndex+1);

				// 是否有照片
				if(photourl.Length>0)
					lbl_Photo.Text	= "<img src=../../Images/Public/Icon_Photo.gif width=17 height=13 align=absmiddle>";

				// 权限转换
				lbl_Sex.Text		= publicFun.Person_Sex(sex);
				lbl_Degree.Text		= sparaFun.System_Degree_Read(degree,"1");

				// 求职类型
				if(wishjob != System.DBNull.Value.ToString()&&wishjob!="")
				{
					string[]	wjarr	= wishjob.Split('-');

					lbl_WishJob.Text	= sparaFun.System_JobType_Read(wjarr[0],wjarr[1],"1");
				}

				// 期望工作地
				if(wishworkplace != System.DBNull.Value.ToString()&&wishworkplace!="")
				{
					string[]	wparr	= wishworkplace.Split('-');

					lbl_WishWorkPlace.Text	= sparaFun.System_Place_Read(wparr[0],wparr[1],"1");
				}
			}
		}
	}
}
