/*
 * Shows job seekers' video profiles for the session's Subid, using the same session check, Subid
 * normalisation and site-parameter load as the video index page. Friend links, a list of six with
 * a photo and a newest list of ten are each filled from a SQL query filtered by pub_Subid. The
 * ItemDataBound handlers turn sex, degree and work-place codes into text by reading row columns by
 * position.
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
	/// Person 的摘要说明。
	/// </summary>
	public class Person : System.Web.UI.Page
	{
		public string pub_WebName,pub_Subid,pub_WebDomain;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Video_Person;
		/// <summary>
		/// lit_Video_Person and lit_Video_PersonNew are bound by Video_Person_Bind and
		/// Video_PersonNew_Bind, and each has its own ItemDataBound handler.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_Video_PersonNew;

		private DranoVio.Components.Publics pub=new DranoVio.Components.Publics();
		private DranoVio.Components.Database db=new DranoVio.Components.Database();
		private DranoVio.Components.Systems bst_s=new DranoVio.Components.Systems();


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
				// A non-numeric Subid becomes "0" because every query splices it into its SQL
				// text.
				if(!long.TryParse(pub_Subid,out lngSubid)) pub_Subid="0";
				if(!IsPostBack)
				{
					//站点信息
					pub_WebSite();

					Friend_Bind();
					Video_Person_Bind();
					Video_PersonNew_Bind();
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
			// Without a reader the name and domain stay unset. With WebState "False", the closing
			// text is written and Response.End stops the page before any bind.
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
			// Returns up to four links, ordered by OrderNum, with names cut to 12 characters.
			strSql="Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+pub_Subid+" Order By OrderNum Asc";

			DataView myDataView;
			myDataView=db.ReaderDataView(strSql);
			lit_Friend.DataSource=myDataView;
			lit_Friend.DataBind();
			myDataView.Dispose();
		}

		/// <summary>
		/// 视频介绍 - 推荐
		/// </summary>
		private void Video_Person_Bind()
		{
			string strSql;
			string pub_Subid=this.pub_Subid;
			// VideoDate must fall between VideoDays days ago and today inclusive; with VideoDays
			// 7, a date 8 days back gives 8 and is dropped. Sex and Degree are columns 2 and 3 for
			// the handler below.
			strSql="Select Top 6 a.Perid,b.Realname,b.Sex,b.Degree,b.VideoUrl,b.VideoPhotoUrl,b.VideoDate From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where a.Subid="+pub_Subid+" And b.VideoFlag=2 And b.VideoPhotoUrl<>'' And b.VideoState<>3 And DateDiff(d,b.VideoDate,Getdate())>=0 And DateDiff(d,b.VideoDate,Getdate())<=VideoDays Order By b.VideoDate Desc";

			DataView myDataView;
			myDataView=db.ReaderDataView(strSql);
			lit_Video_Person.DataSource=myDataView;
			lit_Video_Person.DataBind();
			myDataView.Dispose();
		}

		protected void Video_Person_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only data rows are filled, since header and separator items have no DataItem.
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType ==ListItemType.AlternatingItem)
			{
				Label lbl_Sex,lbl_Degree;
				string pub_Sex,pub_Degree;
				lbl_Sex=(Label)e.Item.FindControl("lbl_Sex");
				lbl_Degree=(Label)e.Item.FindControl("lbl_Degree");
				pub_Sex=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				pub_Degree=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				//性别
				lbl_Sex.Text=pub.Person_Sex(pub_Sex);
				//学历
				lbl_Degree.Text=bst_s.System_Degree_Read(pub_Degree,"1");
			}
		}


		/// <summary>
		/// 视频介绍 - 推荐最新
		/// </summary>
		private void Video_PersonNew_Bind()
		{
			string strSql;
			string pub_Subid=this.pub_Subid;
			// Unlike the list above, any VideoFlag other than 0 qualifies and no photo is
			// required. WorkPlaceArea and WorkPlaceCity are added at positions 4 and 5.
			strSql="Select Top 10 a.Perid,b.Realname,b.Sex,b.Degree,b.WorkPlaceArea,b.WorkPlaceCity,b.VideoUrl,b.VideoPhotoUrl,b.VideoDate From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where a.Subid="+pub_Subid+" And b.VideoFlag<>0 And b.VideoState<>3 And DateDiff(d,b.VideoDate,Getdate())>=0 And DateDiff(d,b.VideoDate,Getdate())<=VideoDays Order By b.VideoDate Desc";

			DataView myDataView;
			myDataView=db.ReaderDataView(strSql);
			lit_Video_PersonNew.DataSource=myDataView;
			lit_Video_PersonNew.DataBind();
			myDataView.Dispose();
		}

		protected void Video_PersonNew_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType ==ListItemType.AlternatingItem)
			{
				Label lbl_SexNew,lbl_DegreeNew,lbl_WorkPlace;
				string pub_Sex,pub_Degree,pub_AreaCode,pub_City;
				lbl_SexNew=(Label)e.Item.FindControl("lbl_SexNew");
				lbl_DegreeNew=(Label)e.Item.FindControl("lbl_DegreeNew");
				lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace");
				pub_Sex=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				pub_Degree=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				pub_AreaCode=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				// The work-place lookup runs only when both area and city are non-empty, since a
				// null column reads as the empty string. Otherwise lbl_WorkPlace is not set here.
				pub_City=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				//性别
				lbl_SexNew.Text=pub.Person_Sex(pub_Sex);
				//学历
				lbl_DegreeNew.Text=bst_s.System_Degree_Read(pub_Degree,"1");
				//工作地点
				if(pub_AreaCode != DBNull.Value.ToString() && pub_City != DBNull.Value.ToString()) lbl_WorkPlace.Text=bst_s.System_Place_Read(pub_AreaCode,pub_City,"1");
			}
		}
		#endregion
	}
}
