/*
 * Lists job seekers with videos for the session's Subid, twenty per page, with the page chosen by
 * the PageNo query-string value. Page_Load applies the same Subid check, normalisation and
 * site-parameter load as the other video pages, then binds friend links and the paged list.
 * Video_Person_Bind validates PageNo and sets the pager label, the page box and the four
 * navigation links. The jump button turns the typed page into a new request carrying PageNo.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using DranoVio.Components;

namespace DranoVio.c_Video
{
	/// <summary>
	/// Person_List 的摘要说明。
	/// </summary>
	public class Person_List : System.Web.UI.Page
	{
		public string pub_WebName,pub_Subid,pub_WebDomain;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Video_Person;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;

		private DranoVio.Components.Publics pub=new DranoVio.Components.Publics();
		private DranoVio.Components.Database db=new DranoVio.Components.Database();
		private DranoVio.Components.Systems bst_s=new DranoVio.Components.Systems();
		private DranoVio.Components.VideoDB bst_v=new DranoVio.Components.VideoDB();


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();
				long lngSubid;
				if(!long.TryParse(pub_Subid,out lngSubid)) pub_Subid="0";
				// The paged list is built only on a first request. Because the jump button
				// redirects, the list is rebuilt on the following GET.
				if(!IsPostBack)
				{
					//站点信息
					pub_WebSite();
					
					Friend_Bind();
				
					Video_Person_Bind();
				}
			}
		}


		/// <summary>
		/// 站点信息
		/// </summary>
		private void pub_WebSite()
		{
			DranoVio.Components.Systems bst_s = new DranoVio.Components.Systems();
			SqlDataReader dr;
			dr = bst_s.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				//关闭网站
				if(dr["WebState"].ToString()=="False")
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



		#region 绑定数据
		/// <summary>
		/// 友情链接
		/// </summary>
		private void Friend_Bind()
		{
			string strSql;
			string pub_Subid=this.pub_Subid;
			strSql="Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+pub_Subid+" Order By OrderNum Asc";

			DataView myDataView;
			myDataView=db.ReaderDataView(strSql);
			lit_Friend.DataSource=myDataView;
			lit_Friend.DataBind();
			myDataView.Dispose();
		}


		/// <summary>
		/// 视频求职者 - 最新
		/// </summary>
		private void Video_Person_Bind()
		{
			string pub_Subid=this.pub_Subid;
			DataView myDataView;
			// The view comes from Video_Person_New, and its columns 2 to 5 are read by position in
			// Video_Person_ItemDataBound.
			myDataView=bst_v.Video_Person_New(pub_Subid);

			PagedDataSource myPage = new PagedDataSource();
			myPage.DataSource=(myDataView);
			myPage.AllowPaging=true;
			myPage.PageSize=20;
			// CurPage is one-based and stays 1 unless PageNo passes every check below.
			int CurPage=1;

			string strPageNo;
			//获取页码信息
			if(Request.Params["PageNo"]!=null)
			{
				strPageNo=pub.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo must be numeric and between 1 and PageCount. With 45 rows and 20 per
				// page, PageCount is 3, so PageNo=2 selects index 1, while PageNo=5 or PageNo=abc
				// falls back to page 1.
				if(pub.IsNumeric(strPageNo) && Convert.ToInt32(strPageNo)>=1 && Convert.ToInt32(strPageNo)<=myPage.PageCount) CurPage=Convert.ToInt32(strPageNo);
			}
			myPage.CurrentPageIndex=CurPage - 1;
			lbl_PageNo.Text="共<font color=#ff0000>"+myDataView.Count.ToString()+"</font>条 分<font color=#ff0000>"+myPage.PageCount.ToString()+"</font>页 | 当前第<font color=#ff0000>"+CurPage.ToString()+"</font>页";
			txt_PageNo.Text=CurPage.ToString();

			// First and Prev get a URL only when a previous page exists; otherwise they are greyed
			// and given no target by this code.
			if(!myPage.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+Convert.ToString(CurPage - 1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}

			// Next and Last likewise link only when a later page exists, and Last points at
			// PageCount.
			if(!myPage.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+Convert.ToString(CurPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+myPage.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}

			lit_Video_Person.DataSource=myPage;
			lit_Video_Person.DataBind();
			myDataView.Dispose();
		}

		protected void Video_Person_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType ==ListItemType.AlternatingItem)
			{
				Label lbl_Sex,lbl_Degree;
				Label lbl_WorkPlace;
				string pub_Sex,pub_Degree,pub_AreaCode,pub_City;
				// The template's controls carry the New suffix, so these IDs differ from the local
				// variable names.
				lbl_Sex=(Label)e.Item.FindControl("lbl_SexNew");
				lbl_Degree=(Label)e.Item.FindControl("lbl_DegreeNew");
				lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace");
				pub_Sex=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				pub_Degree=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				pub_AreaCode=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				pub_City=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				//性别
				lbl_Sex.Text=pub.Person_Sex(pub_Sex);
				//学历
				lbl_Degree.Text=bst_s.System_Degree_Read(pub_Degree,"1");
				//工作地点
				if(pub_AreaCode != DBNull.Value.ToString() && pub_City != DBNull.Value.ToString()) lbl_WorkPlace.Text=bst_s.System_Place_Read(pub_AreaCode,pub_City,"1");
			}
		}

		/// <summary>
		/// The typed text is passed on after ReplaceString and is checked only when
		/// Video_Person_Bind reads PageNo on the redirected request. There, an out-of-range value
		/// shows page 1.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string strPageNo=pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+strPageNo);

		}
		#endregion
	}
}
