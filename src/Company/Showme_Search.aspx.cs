/*
 * Runs a filtered search over showcased résumés and shows twenty per page. The filters are trade,
 * publish date and a keyword, read from the Trade, PublishDate and Key request values, and the
 * page comes from PageNo. On first load, Get_Parameter may end the response for a closed site.
 * After that, the trade list and friend links bind, and Person_Showme_Bind sanitises the filters,
 * passes them to PersonDB.Person_Showme_Search and pages the result. Every paging link and the
 * go-to button's redirect repeat all three filters in the query string. That is the only way the
 * search survives page changes, since no field or view state holds it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Company
{
	public class Showme_Search : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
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


		#region  公共函数     
		Publics ConfigPublic = new Publics();
		Database ConfigData = new Database();
		Systems ConfigSystem = new Systems();
		/// <summary>
		/// Provides Person_Showme_Search, the only source of the résumé rows on this page.
		/// </summary>
		PersonDB ConfigPerson = new PersonDB();
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果是第一次打开该页面
			if (!Page.IsPostBack)
			{
				// Binding only on first load; a go-to-page postback redirects rather than
				// rebinding.
				Get_Parameter();
				Ddl_Trade_Bind();
				Friend_Bind();
				Person_Showme_Bind();
			}
		}

		#region 获取配置
		public void Get_Parameter()
		{
			int intRadom=0;
			Systems Syssystem=new Systems();
			SqlDataReader dr=Syssystem.System_Parameter_Title(intRadom.ToString());

			if(dr!=null)
			{
				// A WebState of "False" writes CloseInfo and ends the response; the reader is
				// closed first because nothing after Response.End runs.
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
			}
		}
		#endregion
		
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	
		#region 好友链接
		/// <summary>
		/// Up to four friend links ordered by OrderNum, names cut to 12 characters.
		/// </summary>
		private void Friend_Bind()
		{
			string Classid = "0";
			string strSql = "Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Classid + " Order By OrderNum Asc";
			DataView myDataSet = ConfigData.ReaderDataView(strSql); 
			lit_Friend.DataSource = myDataSet;
			lit_Friend.DataBind();
			myDataSet.Dispose();
		}
		#endregion

		#region 行业下拉框
		/// <summary>
		/// Trade items are appended in Orderid order, each valued by TID.
		/// </summary>
		private void Ddl_Trade_Bind()
		{
			string strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader sqlRead = ConfigData.ReaderRows(strSql);
			while(sqlRead.Read()) ddl_Trade.Items.Add(new ListItem(sqlRead["cnName"].ToString(),sqlRead["TID"].ToString())); 
			sqlRead.Close();
		}
		#endregion

		#region 最新展示简历
		private void Person_Showme_Bind()
		{
			// Trade and PublishDate default to "0" and Key to empty when absent; a Trade or
			// PublishDate that fails IsNumeric also keeps "0".
			string ShowmeFlag="0";
			string Trade="0";
			string PublishDate="0";
			string Key="";
			if(Request.Params["Trade"]!=null && ConfigPublic.IsNumeric(Request.Params["Trade"].ToString())) Trade = ConfigPublic.ReplaceString(Request.Params["Trade"].ToString());
			if(Request.Params["PublishDate"]!=null && ConfigPublic.IsNumeric(Request.Params["PublishDate"].ToString())) PublishDate = ConfigPublic.ReplaceString(Request.Params["PublishDate"].ToString());
			// Key is passed through ReplaceString but not checked as numeric, since it is free
			// text.
			if(Request.Params["Key"]!=null) Key = ConfigPublic.ReplaceString(Request.Params["Key"].ToString());
			// Key is still unencoded here; it is only URL-encoded further down for the links.
			DataView myDataSet = ConfigPerson.Person_Showme_Search(Trade,PublishDate,Key,ShowmeFlag); 
			PagedDataSource ps=new PagedDataSource();
			ps.DataSource=myDataSet;
			ps.AllowPaging=true;
			ps.PageSize=20;   //每页显示20条记录

			int currentPage=1;
			string strPageNo;
			
			if (Request.Params["PageNo"]!=null)
			{
				//验证为整形
				strPageNo=ConfigPublic.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo is accepted only when numeric and between 1 and PageCount; anything else
				// shows page 1.
				if (ConfigPublic.IsNumeric(strPageNo) && int.Parse(strPageNo)>=1 && int.Parse(strPageNo)<=ps.PageCount) 
					currentPage=int.Parse(strPageNo);	
			}
			// Setting the zero-based index here is required before IsFirstPage and IsLastPage are
			// read.
			ps.CurrentPageIndex=currentPage-1;
			lbl_PageNo.Text="共<font color=#ff0000>" + myDataSet.Count.ToString() + "</font>条 分<font color=#ff0000>" + ps.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>"+currentPage+"</font>页";
			txt_PageNo.Text=currentPage.ToString();
			// Encoding after the search keeps the query using the raw keyword, while links carry
			// it safely in a URL; a space becomes "+", for example.
			Key=Server.UrlEncode(Key);

			if(!ps.IsFirstPage)
			{
				// Each link repeats Trade, PublishDate and Key so the next request rebuilds the
				// same search; dropping one would reset that filter to its default.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath+"?Trade="+Trade+"&PublishDate="+PublishDate+"&Key="+Key+"&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath+"?Trade="+Trade+"&PublishDate="+PublishDate+"&Key="+Key+"&PageNo="+Convert.ToString(currentPage-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			// Past the last page no URL is set; Next and Last are only greyed.
			if(!ps.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath+"?Trade="+Trade+"&PublishDate="+PublishDate+"&Key="+Key+"&PageNo="+Convert.ToString(currentPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath+"?Trade="+Trade+"&PublishDate="+PublishDate+"&Key="+Key+"&PageNo="+ps.PageCount;
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}

			// The DataList gets only the current page's twenty rows through the PagedDataSource.
			lit_Person_Showme.DataSource = ps;
			lit_Person_Showme.DataBind();
			myDataSet.Dispose();
		}

		protected void Person_Showme_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_CurrentJob = (Label)e.Item.FindControl("lbl_CurrentJob");

				// These indexes expect Person_Showme_Search to return Sex, Degree, CurrentJobType
				// and CurrentJob at positions 5, 6, 2 and 3.
				String Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				String Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				String CurrentJobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				String CurrentJob = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();

				lbl_Sex.Text = ConfigPublic.Person_Sex(Sex);
				lbl_Degree.Text = ConfigSystem.System_Degree_Read(Degree,"1");
				// The job label is filled only when both job fields hold text other than DBNull's.
				if(CurrentJobType!=System.DBNull.Value.ToString() && CurrentJob!=System.DBNull.Value.ToString())
					lbl_CurrentJob.Text = ConfigSystem.System_JobType_Read(CurrentJobType,CurrentJob,"1");
			}
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// Rebuilds the filters from the request because Page_Load skips Person_Showme_Bind on
			// a postback, and the values from the last bind are not kept anywhere.
			string Trade="0";
			string PublishDate="0";
			string Key="";
			if(Request.Params["Trade"]!=null && ConfigPublic.IsNumeric(Request.Params["Trade"].ToString())) Trade = ConfigPublic.ReplaceString(Request.Params["Trade"].ToString());
			if(Request.Params["PublishDate"]!=null && ConfigPublic.IsNumeric(Request.Params["PublishDate"].ToString())) PublishDate = ConfigPublic.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["Key"]!=null) Key = ConfigPublic.ReplaceString(Request.Params["Key"].ToString());
			// The typed number is not range-checked here; the redirected load falls back to page 1
			// if it is invalid.
			string strPageNo=ConfigPublic.ReplaceString(txt_PageNo.Text.ToString());
			// The keyword is encoded here, since at this point it holds the raw sanitised text,
			// unlike the link URLs built in Person_Showme_Bind.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Trade="+Trade+"&PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+strPageNo.ToString());
		}	
		#endregion
	}
}
