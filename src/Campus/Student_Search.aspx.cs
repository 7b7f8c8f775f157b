/*
 * Serves a paged student search page. On a first (non-postback) request it checks the session
 * login and permission and loads the site title parameters. It then binds five friend links, the
 * six newest campus information items and the search results. Results are filtered by query-string
 * values and shown 20 rows per page through a PagedDataSource, and the pager links rebuild the
 * same query string with another PageNo. As each result row binds, its sex, degree, wished job and
 * work place codes are turned into display text. The go-to-page button redirects back to the page
 * instead of rebinding during the postback.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using System.Data.SqlClient;

namespace DranoVio.Campus
{
	public class Student_Search : System.Web.UI.Page
	{
	/// <summary>
	/// Set from the parameter record in WebParameter_Title and left null when that reader is null.
	/// </summary>
	public	string pub_WebName;
	public	string pub_WebDomain;
		protected DataList lit_Friend;
		protected DataList lit_Info_New;
		protected DataList lit_Student_New;
		protected Label lbl_PageNo;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		/// <summary>
		/// Helper objects are created fresh for each page request and are used for string cleanup,
		/// numeric checks, queries and code-to-text lookups.
		/// </summary>
		Publics MyBooks=new Publics();
		Database MyBase=new Database();
		Systems MySystem=new Systems();
		CampusDB MyCampus=new CampusDB();

		override protected void OnInit(EventArgs e)
		{
			// The Load handler must be attached here, before base.OnInit, so that Page_Load is
			// wired up before the Load event fires.
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Binding happens only on the first request; a postback from btn_GoPage redirects, and
			// the page then loads again as a new non-postback request.
			if (!this.Page.IsPostBack)
			{
				// The access check runs before any data is loaded, so a redirect ends the response
				// before the queries run.
				MDebug();
				WebParameter_Title();
				Bind_Friend();
				Bind_Info_New();
				Student_Search_Read();
			}
		}

		private void MDebug()
		{
			if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
			{
				Response.Redirect("../Company/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}

			//-------------权限判断---------------
			string MySetting=Session["comSetting"].ToString();
			string myTerm=Session["comTerm"].ToString();
			// Access requires that the setting string contain "13" somewhere and that the term is
			// not "0".
			if(MySetting.IndexOf("13")<0 || myTerm=="0")
			{
				Response.Redirect("../Public/Error.aspx?Param=2913&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}

		private void WebParameter_Title()
		{	

			int MyClassid =0;
			Systems MySys=new Systems();
			// Class id 0 is passed as the string "0".
			SqlDataReader MyReader = MySys.System_Parameter_Title(MyClassid.ToString());
			if (MyReader != null)
			{	if (MyReader["WebState"].ToString()=="False")
				{
					Response.Write(MyReader["CloseInfo"].ToString());
					MyReader.Close();
					Response.End();
				}
				pub_WebName=MyReader["WebName"].ToString();
				pub_WebDomain=MyReader["WebDomain"].ToString();
				MyReader.Close();
			}
		}

		private void Bind_Friend()
		{
			string mySQL;
			string myClassid =System.Convert.ToString(0);
 			// Takes at most five active links ordered by OrderNum, with LinkName cut to 12
 			// characters.
 			mySQL = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + myClassid +" Order By OrderNum Asc";
			DataView MyDV;
			MyDV=MyBase.ReaderDataView(mySQL);
			lit_Friend.DataSource=MyDV;
			lit_Friend.DataBind();
			MyDV.Dispose();
		}

		private void Bind_Info_New()
		{
			string mySQL;
			// The inner join keeps only information whose Camid has an account row; titles are cut
			// to 15 characters and the newest six are taken.
			mySQL = "Select Top 6 i.Mid,i.Camid,Left(i.Title,15) As Title,TitleColor,i.UpdateDate From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid ";
 			mySQL = mySQL + " Where i.Flag=1 Order By i.UpdateDate Desc";
			DataView MyDV;
			MyDV=MyBase.ReaderDataView(mySQL);
			lit_Info_New.DataSource=MyDV;
			lit_Info_New.DataBind();
			MyDV.Dispose();
		}

		private void Student_Search_Read()
		{
			// Degree and PublishDate default to "0" and are replaced only by numeric input, while
			// JobType, WorkPlace and Key pass through ReplaceString unchecked.
			string myCamid =System.Convert.ToString(0);
			string myJobType="";
			string myWorkPlace="";
			string myDegree=System.Convert.ToString(0);	
			string myPublishDate=System.Convert.ToString(0);
			string myKey="";

			if (Request.Params["JobType"]!=null)
			{
				myJobType = MyBooks.ReplaceString(Request.Params["JobType"].ToString());
			}

			if (Request.Params["WorkPlace"]!=null)
			{
				myWorkPlace =MyBooks.ReplaceString(Request.Params["WorkPlace"].ToString());
			}

			if (Request.Params["Degree"]!=null)
			{
				if (MyBooks.IsNumeric(Request.Params["Degree"].ToString()))
				{
					myDegree = MyBooks.ReplaceString(Request.Params["Degree"].ToString());
				}
			}		

			if (Request.Params["PublishDate"]!=null)
			{
				if (MyBooks.IsNumeric(Request.Params["PublishDate"].ToString()))
				{
					myPublishDate = MyBooks.ReplaceString(Request.Params["PublishDate"].ToString());
				}
			}	
			if (Request.Params["Key"]!=null)
			{
				myKey =MyBooks.ReplaceString(Request.Params["Key"].ToString());
			}
			DataView LidDV;
			LidDV=MyCampus.Campus_Student_Search(myJobType,myWorkPlace,myDegree,myPublishDate,myKey,myCamid);
			PagedDataSource MyPDS=new PagedDataSource();
			MyPDS.DataSource=LidDV;
			MyPDS.AllowPaging=true;
			// PageCount is derived from the row count; for example, 45 rows gives 3 pages.
			MyPDS.PageSize=20;
			int myPageNo=1;
			string myPageParam;
			if (Request.Params["PageNo"]!=null)
			{
				myPageParam = MyBooks.ReplaceString(Request.Params["PageNo"].ToString());
				if (MyBooks.IsNumeric(myPageParam))
				{
					// A page outside 1..PageCount or a non-numeric page falls back to 1; for
					// example, PageNo=5 with 3 pages shows page 1.
					if (System.Convert.ToInt32(myPageParam)>=1 && System.Convert.ToInt32(myPageParam)<=MyPDS.PageCount)
					{
						myPageNo=System.Convert.ToInt32(myPageParam);
					}
				}
			}
			MyPDS.CurrentPageIndex=myPageNo-1;
			// Shows the total rows, the page count and the current page, each number in red.
			lbl_PageNo.Text="共<font color=#ff0000>" + LidDV.Count.ToString() + "</font>条 分<font color=#ff0000>" + MyPDS.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + myPageNo.ToString() + "</font>页";
			txt_PageNo.Text=myPageNo.ToString();
			// On the first page, First and Prev get no URL and are grayed; Next and Last are
			// handled the same way on the last page.
			if (MyPDS.IsFirstPage!=true)
			{
				// Every pager link repeats all five filters so the search survives paging; only
				// Key goes through Server.UrlEncode.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath + "?JobType=" + myJobType + "&WorkPlace=" + myWorkPlace + "&Degree=" + myDegree + "&PublishDate=" + myPublishDate + "&Key=" + Server.UrlEncode(myKey) + "&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath + "?JobType=" + myJobType + "&WorkPlace=" + myWorkPlace + "&Degree=" + myDegree + "&PublishDate=" + myPublishDate + "&Key=" + Server.UrlEncode(myKey) + "&PageNo=" + System.Convert.ToString(myPageNo-1);
			}
			else
			{
				hyl_First.ForeColor =System.Drawing.Color.Gray;
				hyl_Prev.ForeColor =System.Drawing.Color.Gray;
			}
			if (MyPDS.IsLastPage!=true)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath + "?JobType=" + myJobType + "&WorkPlace=" + myWorkPlace + "&Degree=" + myDegree + "&PublishDate=" + myPublishDate + "&Key=" + Server.UrlEncode(myKey) + "&PageNo=" + System.Convert.ToString(myPageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath + "?JobType=" + myJobType + "&WorkPlace=" + myWorkPlace + "&Degree=" + myDegree + "&PublishDate=" + myPublishDate + "&Key=" + Server.UrlEncode(myKey) + "&PageNo=" + MyPDS.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor =System.Drawing.Color.Gray;
				hyl_Last.ForeColor =System.Drawing.Color.Gray;
			}

			lit_Student_New.DataSource=MyPDS;
			lit_Student_New.DataBind();
			// The view is disposed only after DataBind has enumerated it into the list items.
			LidDV.Dispose();
		}
		
		protected void Student_New_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Only data rows carry a DataItem; header, footer and separator items are skipped.
			if ((e.Item.ItemType==ListItemType.AlternatingItem) || (e.Item.ItemType==ListItemType.Item))
			{
				Label MyLabel_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label MyLabel_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label MyLabel_WishJob = (Label)e.Item.FindControl("lbl_WishJob");
				Label MyLabel_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				// Columns are read by position, so the search result must keep sex, degree, wished
				// job and work place at indexes 3 to 6.
				string myTemp_Sex = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[3].ToString();
				string myTemp_Degree = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[4].ToString();
				string myTemp_WishJob = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[5].ToString();
				string myTemp_WorkPlace = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[6].ToString();
/////职位类型//////////
				MyLabel_Sex.Text=MyBooks.Person_Sex(myTemp_Sex);
				MyLabel_Degree.Text=MySystem.System_Degree_Read(myTemp_Degree,"1");
				// A null column becomes empty text through ToString, so only non-empty values are
				// parsed.
				if(myTemp_WishJob != System.DBNull.Value.ToString() && myTemp_WishJob != "")
				{
					string [] Str1;
					// The value holds two codes joined by '-'; for example, "3-15" is looked up as
					// "3" and "15".
					Str1=myTemp_WishJob.Split('-');
					MyLabel_WishJob.Text=MySystem.System_JobType_Read(Str1[0],Str1[1],"1");
					// Text longer than 14 characters is cut to its first 12.
					if(MyLabel_WishJob.Text.Length>14)
					{
						MyLabel_WishJob.Text =MyLabel_WishJob.Text.Substring(0,12);
					}
				}
				if(myTemp_WorkPlace != System.DBNull.Value.ToString() && myTemp_WorkPlace.Length >0)
				{
					string [] Str1;
					string [] Str2;
					// Several places may be joined by '|', and only the first is shown; for
					// example, "1-2|3-4" is looked up as "1" and "2".
					Str1=myTemp_WorkPlace.Split('|');
					Str2=Str1[0].Split('-');
					MyLabel_WorkPlace.Text=MySystem.System_Place_Read(Str2[0],Str2[1],"1");
				}
			}
		}

		protected void btn_GoPage_Click(object sender, EventArgs e)
		{
			// Rebuilds the same filters from the posted URL, using the same defaults and checks as
			// Student_Search_Read.
			string myJobType="";
			string myWorkPlace="";
			string myDegree="0";	
			string myPublishDate="0";
			string myKey="";

			if (Request.Params["JobType"]!=null)
			{
				myJobType = MyBooks.ReplaceString(Request.Params["JobType"].ToString());
			}

			if (Request.Params["WorkPlace"]!=null)
			{
				myWorkPlace =MyBooks.ReplaceString(Request.Params["WorkPlace"].ToString());
			}

			if (Request.Params["Degree"]!=null)
			{
				if (MyBooks.IsNumeric(Request.Params["Degree"].ToString()))
				{
					myDegree = MyBooks.ReplaceString(Request.Params["Degree"].ToString());
				}
			}		

			if (Request.Params["PublishDate"]!=null)
			{
				if (MyBooks.IsNumeric(Request.Params["PublishDate"].ToString()))
				{
					myPublishDate = MyBooks.ReplaceString(Request.Params["PublishDate"].ToString());
				}
			}	
			if (Request.Params["Key"]!=null)
			{
				myKey =MyBooks.ReplaceString(Request.Params["Key"].ToString());
			}
			// The typed page number is not checked here; Student_Search_Read falls back to page 1
			// when it is out of range or not numeric.
			string myPageNo= MyBooks.ReplaceString(txt_PageNo.Text.ToString());
			// The redirect makes a fresh request, which runs the non-postback binding path for the
			// chosen page.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?JobType=" + myJobType + "&WorkPlace=" + myWorkPlace + "&Degree=" + myDegree + "&PublishDate=" + myPublishDate + "&Key=" + Server.UrlEncode(myKey) + "&PageNo=" +  myPageNo.ToString());
		}
	}
}
