/*
 * Shows the same 20-per-page person list as the plain listing page, filtered by Trade, WorkPlace,
 * PublishDate and Key values taken from the request. Person_List_Get reads and checks those
 * filters, passes them to the search query, and writes them back into every paging link. The
 * go-to-page handler does the same in its redirect, so a search stays in force while the user
 * moves between pages. Each page change is a fresh GET through Page_Load, which on a first request
 * runs the session check, the site title read, the side lists and drop-downs, and then the search.
 */
using System;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;
using System.Data.SqlClient;

namespace DranoVio.Headhunt
{
	/// <summary>
	/// peson_search 的摘要说明。
	/// </summary>
	public class Person_Search : System.Web.UI.Page 
	{
		/// <summary>
		/// Set by Parameter_Title_Get from the site parameter row; stays null when that read
		/// returns no reader.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		/// <summary>
		/// TorvevoCls supplies ReplaceString, IsNumeric and the formatters, TorvevoSys the code
		/// lookups, TorvevoDB the raw SQL reads, and TorvevoPDB the search query.
		/// </summary>
		Publics                    TorvevoCls = new Publics();
		Systems                    TorvevoSys = new Systems();
		Database                   TorvevoDB  = new Database();
		PersonDB                   TorvevoPDB = new PersonDB();

		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;

		protected System.Web.UI.WebControls.DataList lit_PersonList;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
				// Must run first: a Response.Redirect given only a URL ends the request, so a
				// visitor without a company session never reaches the search.
				Login_Check();
				//pub_WebName
				Parameter_Title_Get();
				//lit_Friend
				Friend_Get();
				//ddl_Trade
				Trade_Get();
				//ddl_WorkPlace
				WorkPlace_Get();
				Person_List_Get();
			}	
		}

		private void Login_Check()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
			{
				Response.Redirect("../Company/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());			
			}
			// These ToString calls rely on the redirect above having ended the request when any
			// key is null.
			string sSetting =Session["comSetting"].ToString();
			string sTerm    =Session["comTerm"].ToString();
			// The setting text must contain "12" as a substring, and the term must differ from
			// "0"; "3,12" passes and "3,15" is sent to the error page.
			if(sSetting.IndexOf("12")<0 || sTerm=="0")
			{
				Response.Redirect("../Public/Error.aspx?Param=2912&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
		}

		private void Parameter_Title_Get()
		{
			int iSubid=0;
			Systems TorvevoSys =new Systems();
			// The title reader is assumed to be already on its row. When the site is closed,
			// the reader is closed and Response.End stops the page.
			SqlDataReader dr=TorvevoSys.System_Parameter_Title(iSubid.ToString());
			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				// Reached when WebState is anything other than the exact text "False".
				pub_WebName     =dr["WebName"].ToString();
				pub_WebDomain   =dr["WebDomain"].ToString();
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

		private void Friend_Get()
		{
			string sSql;
			string sStyle="0";
			// Takes at most three links in OrderNum order, with names cut to 12 characters by SQL
			// Left.
			sSql="Select top 3 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+sStyle+" Order By OrderNum Asc";
			DataView dv=TorvevoDB.ReaderDataView(sSql);
			lit_Friend.DataSource=dv;
			lit_Friend.DataBind();
			// DataBind runs before Dispose, so the items already hold their values.
			dv.Dispose();
		}

		private void Trade_Get()
		{
			string sSql="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr=TorvevoDB.ReaderRows(sSql);
			while(dr.Read())
			{
				// Each row becomes one option, with cnName as its text and TID as its value, in
				// Orderid order.
				ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			}
			dr.Close();
		}

		private void WorkPlace_Get()
		{
			// Only top-level places (Parentid=0) with Pid above 1000 are listed.
			string sSql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr=TorvevoDB.ReaderRows(sSql);
			while(dr.Read())
			{
				ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();
		}

		private void Person_List_Get()
		{
			string sSentry="0";
			//Search_Param
			string sTrade="0";
			// A missing or rejected filter keeps its default: "0" for the three numeric filters
			// and an empty key.
			string sWorkPlace="0";
			string sPublishDate="0";
			string sKey="";
			if(Request.Params["Trade"]!=null)
			{
				// The raw value must pass IsNumeric before it is cleaned with ReplaceString. A
				// non-numeric Trade such as "x" leaves the default "0", and the same holds for
				// WorkPlace and PublishDate below.
				if(TorvevoCls.IsNumeric(Request.Params["Trade"].ToString()))
				{
					sTrade=TorvevoCls.ReplaceString(Request.Params["Trade"].ToString());
				}
			}
			if(Request.Params["WorkPlace"]!=null)
			{
				if(TorvevoCls.IsNumeric(Request.Params["WorkPlace"].ToString()))
				{
					sWorkPlace=TorvevoCls.ReplaceString(Request.Params["WorkPlace"].ToString());
				}
			}
			if(Request.Params["PublishDate"]!=null)
			{
				if(TorvevoCls.IsNumeric(Request.Params["PublishDate"].ToString()))
				{
					sPublishDate=TorvevoCls.ReplaceString(Request.Params["PublishDate"].ToString());
				}
			}
			if(Request.Params["Key"]!=null)
			{
				// Key has no numeric check; it only goes through ReplaceString. It is URL-encoded
				// wherever it goes back into a link, so spaces or '&' in it cannot split the query
				// string.
				sKey=TorvevoCls.ReplaceString(Request.Params["Key"].ToString());
			}
			// The DataView returned here also supplies the total count shown in lbl_PageNo.
			DataView dv=TorvevoPDB.Person_Advance_Search(sTrade,sWorkPlace,sPublishDate,sKey,sSentry);
			PagedDataSource objPDS=new PagedDataSource();
			objPDS.DataSource=dv;
			objPDS.AllowPaging=true;
			objPDS.PageSize=20;
			int iPageNo=1;
			string sPageNo;
			if(Request.Params["PageNo"]!=null)
			{
				sPageNo=TorvevoCls.ReplaceString(Request.Params["PageNo"].ToString());
				// IsNumeric comes first, so Convert.ToInt32 sees only numeric text. A PageNo
				// outside 1 to PageCount falls back to 1: with 45 matches PageCount is 3, so
				// PageNo=4 shows page 1.
				if( TorvevoCls.IsNumeric(sPageNo) && Convert.ToInt32(sPageNo)>=1 && Convert.ToInt32(sPageNo)<=objPDS.PageCount)
				{
					iPageNo=Convert.ToInt32(sPageNo);
				}
			}
			// CurrentPageIndex is zero-based, hence iPageNo-1.
			objPDS.CurrentPageIndex=iPageNo-1;
			lbl_PageNo.Text="共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+objPDS.PageCount.ToString()+"</font>页 | 当前第<font color=#ff0000>"+iPageNo.ToString()+"</font>页";
			txt_PageNo.Text=iPageNo.ToString();
			if(!objPDS.IsFirstPage)
			{
				// Every paging link repeats all four filters; dropping one would widen the search
				// when the user changes page.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath+"?Trade="+sTrade+"&WorkPlace="+sWorkPlace+"&PublishDate="+sPublishDate+"&Key="+Server.UrlEncode(sKey)+"&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath+"?Trade="+sTrade+"&WorkPlace="+sWorkPlace+"&PublishDate="+sPublishDate+"&Key="+Server.UrlEncode(sKey)+"&PageNo="+Convert.ToString(iPageNo-1);
			}
			else
			{
				// On the first page First and Prev get no target and are only grayed.
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			if(!objPDS.IsLastPage)
			{
				// Next uses iPageNo+1 and Last uses PageCount, both with the same filter string.
				// On the last page these two are grayed instead.
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath+"?Trade="+sTrade+"&WorkPlace="+sWorkPlace+"&PublishDate="+sPublishDate+"&Key="+Server.UrlEncode(sKey)+"&PageNo="+Convert.ToString(iPageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath+"?Trade="+sTrade+"&WorkPlace="+sWorkPlace+"&PublishDate="+sPublishDate+"&Key="+Server.UrlEncode(sKey)+"&PageNo="+objPDS.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			// Only the current slice of up to 20 rows becomes DataList items.
			lit_PersonList.DataSource=objPDS;
			lit_PersonList.DataBind();
			dv.Dispose(); 
		}

		protected void PersonList_ItemDataBound(Object sender,DataListItemEventArgs e)
		{
			// Only plain and alternating items carry a data row to fill.
			if (e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item)
			{
				Label lbl_Sex       =(Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree    =(Label)e.Item.FindControl("lbl_Degree");
				Label lbl_WorkYears =(Label)e.Item.FindControl("lbl_WorkYears");
				Label lbl_WishJob   =(Label)e.Item.FindControl("lbl_WishJob");
				Label lbl_WorkPlace =(Label)e.Item.FindControl("lbl_WorkPlace");
				// Positions 3 to 7 must match the column order of the search query's result.
				string sSex         =((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string sDegree      =((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string sWorkYears   =((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string sWishJob     =((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string sWorkPlace   =((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				
				lbl_Sex.Text =TorvevoCls.Person_Sex(sSex);
				lbl_Degree.Text =TorvevoSys.System_Degree_Read(sDegree,"1");
				lbl_WorkYears.Text=TorvevoCls.Public_WorkYears(sWorkYears);
				// Only the first "a-b" pair of a '|'-separated value is shown: "12-305|14-2"
				// passes "12" and "305" to the lookup. A value with no text leaves the label
				// untouched.
				if(sWishJob!=DBNull.Value.ToString() && sWishJob.Length>0)
				{
					string[]SplitWishJob=sWishJob.Split('|');
					string[]WishJob=SplitWishJob[0].Split('-');
					lbl_WishJob.Text=TorvevoSys.System_JobType_Read(WishJob[0],WishJob[1],"1");
				}
				if(sWorkPlace!=DBNull.Value.ToString() && sWorkPlace.Length>0)
				{
					string[]SplitWorkPlace=sWorkPlace.Split('|');
					string[]WorkPlace=SplitWorkPlace[0].Split('-');
					lbl_WorkPlace.Text=TorvevoSys.System_Place_Read(WorkPlace[0],WorkPlace[1],"1");
				}
			}
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string sTrade="0";
			string sWorkPlace="0";
			string sPublishDate="0";
			string sKey="";
			// Request.Params merges query string, form, cookie and server values. The filters are
			// read again with the same defaults and checks as in Person_List_Get so that the
			// redirect keeps the search.
			if(Request.Params["Trade"]!=null)
			{
				if(TorvevoCls.IsNumeric(Request.Params["Trade"].ToString()))
				{
					sTrade=TorvevoCls.ReplaceString(Request.Params["Trade"].ToString());
				}
			}
			if(Request.Params["WorkPlace"]!=null)
			{
				if(TorvevoCls.IsNumeric(Request.Params["WorkPlace"].ToString()))
				{
					sWorkPlace=TorvevoCls.ReplaceString(Request.Params["WorkPlace"].ToString());
				}
			}
			if(Request.Params["PublishDate"]!=null)
			{
				if(TorvevoCls.IsNumeric(Request.Params["PublishDate"].ToString()))
				{
					sPublishDate=TorvevoCls.ReplaceString(Request.Params["PublishDate"].ToString());
				}
			}
			if(Request.Params["Key"]!=null)
			{
				sKey=TorvevoCls.ReplaceString(Request.Params["Key"].ToString());
			}
			// The page number is cleaned but not range-checked; the redirected request falls back
			// to page 1 for a bad value.
			string sPageNo=TorvevoCls.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Trade="+sTrade+"&WorkPlace="+sWorkPlace+"&PublishDate="+sPublishDate+"&Key="+Server.UrlEncode(sKey)+"&PageNo="+sPageNo.ToString());
		}

	}
}
