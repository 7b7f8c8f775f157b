/*
 * Lets a logged-in company account list, add, edit and delete its video interview rooms. On the
 * first GET, Page_Load checks the session and access rights, then checks the site status. It then
 * binds the paged room list and fills the job and hour/minute dropdowns. Last, Operate reads
 * Action and Mid from the query string to delete a room or to pick the add or edit panel. Operate
 * has to run after the dropdowns are filled, because edit mode selects values in them. Button
 * postbacks go to btn_Submit_Click or btn_Update_Click, which check the times and the room name
 * before writing through VideoDB. Adding a room also creates a folder named by the new room id
 * under the configured VideoRoomPath, and deleting the room removes that folder.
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

namespace DranoVio.c_Company
{
	public class Com_Video_Room : System.Web.UI.Page
	{
		/// <summary>
		/// Helper instances created with each page object and shared by every method below.
		/// </summary>
		Publics Pub = new Publics();
		Database Dou = new Database();
		VideoDB Vid = new VideoDB();

		/// <summary>
		/// pub_WebName and pub_WebDomain are public so the markup can render them; WebInfo fills
		/// them only on the first, non-postback request.
		/// </summary>
		public string pub_WebName, pub_WebDomain, pub_VideoUrl;
		/// <summary>
		/// Set from Session["Subid"] on every request; WebInfo uses it to pick which site
		/// parameters to read.
		/// </summary>
		public string pub_Subid;

		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.TextBox txt_BeginDate;
		protected System.Web.UI.WebControls.TextBox txt_EndDate;
		protected System.Web.UI.WebControls.DropDownList ddl_JobList;
		protected System.Web.UI.WebControls.DropDownList ddl_BeginHour;
		protected System.Web.UI.WebControls.DropDownList ddl_BeginMinute;
		protected System.Web.UI.WebControls.DropDownList ddl_EndHour;
		protected System.Web.UI.WebControls.TextBox txt_Roomname;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Roomname;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobList;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_EndDate;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.DataList lit_RoomList;
		protected System.Web.UI.WebControls.DropDownList ddl_EndMinute;


		/// <summary>
		/// A session without Subid goes to the site index. On postbacks only pub_Subid is set, and
		/// the button handlers run after this method. The setup chain runs only on the first
		/// request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();

				if(!Page.IsPostBack)
				{
					// Response.Redirect ends the response by default, so each later step runs only
					// when CheckRight did not redirect.
					CheckRight();
					WebInfo();
					Page_Declare();
					List_Dispaly();
					Time_Declare();
					Operate();
				}
			}
		}

		/// <summary>
		/// All four company session keys must be present, or the user is sent to the company login
		/// with the current path as Prevurl. The setting string must contain "19" and the term must
		/// not be "0", otherwise the user is sent to the error page.
		/// </summary>
		private void CheckRight()
		{
			if(Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

			string comSetting = Session["comSetting"].ToString();
			string comTerm = Session["comTerm"].ToString();
			if(comSetting.IndexOf("19") < 0 || comTerm == "0")
				Response.Redirect("../c_Public/Error.aspx?Param=2919&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// Fields are read straight from the returned reader without a Read call here. When
		/// WebState is "False", CloseInfo is written and Response.End stops the page, so nothing
		/// else renders.
		/// </summary>
		private void WebInfo()
		{
			Systems Sys = new Systems();
			System.Data.SqlClient.SqlDataReader myReader;

			myReader = Sys.System_Parameter_Title(pub_Subid);

			if(myReader != null)
			{
				if(myReader["WebState"].ToString()=="False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}

				pub_WebName = myReader["WebName"].ToString();
				pub_WebDomain = myReader["WebDomain"].ToString();

				myReader.Close();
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


		#region [视频面试房间添加修改]
		/// <summary>
		/// Mid stays "0" unless the query value passes IsNumeric. Action selects one of three
		/// modes: delete, update, or the default add.
		/// </summary>
		private void Operate()
		{
			string StrSql;
			string myAction = "";
			string Mid = "0";

			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("../c_Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());

			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			if(Request.Params["Action"] != null)
				myAction = Request.Params["Action"].ToString();

			if(Request.Params["Mid"] != null && Pub.IsNumeric(Request.Params["Mid"].ToString()))
				Mid = Pub.ReplaceString(Request.Params["Mid"].ToString());

			if(myAction == "delete")
			{
				string strPath = "";
				// The room folder is the base VideoRoomPath plus the room id. For example, a base
				// of X\ and Mid 42 give the folder X\42.
				StrSql = "Select VideoRoomPath From [bst_System_Parameter] Where Subid=0";
				System.Data.SqlClient.SqlDataReader myReader = Dou.ReaderRow(StrSql);

				if(myReader != null)
					strPath = myReader["VideoRoomPath"].ToString() + Mid.ToString();

				myReader.Close();

				// Files are removed only when Video_Room_Read finds the room for this Comid and
				// Username. Video_Room_Delete is still called with the same Comid and Username.
				myReader = Vid.Video_Room_Read(Mid, Comid, Username);
				bool isOwner = myReader.Read();
				myReader.Close();

				if(isOwner && System.IO.File.Exists(strPath + "\\main.asc"))
					System.IO.File.Delete(strPath + "\\main.asc");

				if(isOwner && System.IO.Directory.Exists(strPath))
					System.IO.Directory.Delete(strPath, true);

				Vid.Video_Room_Delete(Comid, Username, Mid);

				// Redirecting to the bare path drops Action and Mid, so a refresh cannot repeat
				// the delete.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString());
			}
			else if(myAction == "update")
			{
				pan_Add.Visible = false;
				pan_Update.Visible = true;

				lbl_Operate.Text = "修改面试房间";

				// Hour and minute are set as unpadded strings to match the values Time_Declare
				// creates. For example, 09:05 selects "9" and "5".
				System.Data.SqlClient.SqlDataReader myReader = Vid.Video_Room_Read(Mid, Comid, Username);

				if(myReader.Read())
				{
					txt_Roomname.Text = myReader["Roomname"].ToString();
					txt_Password.Text = myReader["Password"].ToString();

					string BeginTime = myReader["BeginTime"].ToString();
					string EndTime = myReader["EndTime"].ToString();

					txt_BeginDate.Text = Convert.ToDateTime(BeginTime).ToShortDateString();
					txt_EndDate.Text = Convert.ToDateTime(EndTime).ToShortDateString();

					ddl_BeginHour.SelectedValue = Convert.ToDateTime(BeginTime).Hour.ToString();
					ddl_BeginMinute.SelectedValue = Convert.ToDateTime(BeginTime).Minute.ToString();

					ddl_EndHour.SelectedValue = Convert.ToDateTime(EndTime).Hour.ToString();
					ddl_EndMinute.SelectedValue = Convert.ToDateTime(EndTime).Minute.ToString();

					// DropDownList throws when SelectedValue is set to a value it does not hold.
					// The loop therefore selects the job only if it is still listed, which is not
					// the case for an expired job that List_Dispaly filtered out.
					for(int i=0;i<ddl_JobList.Items.Count;i++)
						if(ddl_JobList.Items[i].Value.ToString()==myReader["Jobid"].ToString())
							ddl_JobList.SelectedValue = myReader["Jobid"].ToString();

					myReader.Close();
				}
			}
			else
			{
				pan_Add.Visible = true;
				pan_Update.Visible = false;

				lbl_Operate.Text = "新增面试房间";
			}
		}
		#endregion


		#region [视频面试房间详细列表]
		/// <summary>
		/// Binds up to 20 rooms per page. PageNo is clamped into range: with 45 rooms (3 pages),
		/// PageNo=7 becomes 3 and PageNo=0 becomes 1. With no rooms PageCount is 0, so the first
		/// check yields 0. The second check must come after it to raise that back to 1.
		/// </summary>
		private void Page_Declare()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			System.Data.DataView myDataView = Vid.Video_Room_List(Comid, Username);

			PagedDataSource myPage = new PagedDataSource();

			myPage.DataSource = myDataView;
			myPage.AllowPaging = true;
			myPage.PageSize = 20;

			int iPageNo = 1;

			if(Request.Params["PageNo"] != null)
				if(Request.Params["PageNo"].ToString()!="" && Pub.IsNumeric(Request.Params["PageNo"].ToString()))
					iPageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					iPageNo = 1;
			else
				iPageNo = 1;

			if(iPageNo > myPage.PageCount)
				iPageNo = myPage.PageCount;
			if(iPageNo < 1)
				iPageNo = 1;
			myPage.CurrentPageIndex = iPageNo - 1;

			lbl_Page.Text = "面试房间：" + myDataView.Count.ToString() + " 个，共 " + myPage.PageCount.ToString() + " 页";
			// Shows the current page number in bold between angle brackets.
			lbl_CutPage.Text = "<<b>" + iPageNo.ToString() + "</b>>";

			// First/Prev links get a URL only when not on the first page, and Next/Last only when
			// not on the last page; otherwise NavigateUrl stays empty. These URLs carry only
			// PageNo, so paging leaves edit mode.
			if(!myPage.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(iPageNo - 1);
			}

			if(!myPage.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(iPageNo + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + myPage.PageCount.ToString();
			}

			lit_RoomList.DataSource = myPage;
			lit_RoomList.DataBind();

			// Disposed only after DataBind has copied the rows into the list.
			myDataView.Dispose();
		}

		/// <summary>
		/// Numbers rows across pages as (page-1)*20 + item index + 1. For example, the third item
		/// (index 2) on page 3 gets 43. The 20 has to match PageSize in Page_Declare.
		/// </summary>
		protected void RoomList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
				int iPageNo = 1;

				if(Request.Params["PageNo"]!=null && Request.Params["PageNo"].ToString()!="" && Pub.IsNumeric(Request.Params["PageNo"].ToString()))
					iPageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());

				lbl_Orderid.Text = Convert.ToString((iPageNo - 1) * 20 + e.Item.ItemIndex + 1);
			}
		}
		#endregion


		#region [时间选择下拉列表]
		/// <summary>
		/// Values are plain 0–23 and 0–59 with no leading zero. Defaults are 9 and 17 for the
		/// hours; the minutes stay on their first item, 0.
		/// </summary>
		private void Time_Declare()
		{
			for(int i=0;i<=23;i++)
			{
				ddl_BeginHour.Items.Add(new ListItem(i.ToString(), i.ToString()));
				ddl_EndHour.Items.Add(new ListItem(i.ToString(), i.ToString()));
			}

			for(int i=0;i<=59;i++)
			{
				ddl_BeginMinute.Items.Add(new ListItem(i.ToString(), i.ToString()));
				ddl_EndMinute.Items.Add(new ListItem(i.ToString(), i.ToString()));
			}

			ddl_BeginHour.SelectedValue = "9";
			ddl_EndHour.SelectedValue = "17";
		}
		#endregion


		#region [职位列表下拉列表]
		/// <summary>
		/// Lists this user's active jobs, newest update first: JobFlag=1, and no more than
		/// ValidityDays days since CreateDate. Quotes in the user name are doubled. Without a
		/// session it returns silently, leaving the dropdown empty.
		/// </summary>
		private void List_Dispaly()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
				return;

			string StrSql;
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			StrSql = "Select Jobid,JobName From [bst_Company_Job] Where Comid=" + Comid + " And Username='" + Username.Replace("'", "''") + "'";
			StrSql = StrSql + " And JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays";
			StrSql = StrSql + " Order By UpdateDate Desc";

			System.Data.SqlClient.SqlDataReader myReader;
			myReader = Dou.ReaderRows(StrSql);

			while(myReader.Read())
				ddl_JobList.Items.Add(new ListItem(myReader["JobName"].ToString(), myReader["Jobid"].ToString()));

			myReader.Close();
		}
		#endregion


		#region [视频面试房间添加]
		/// <summary>
		/// Start and end are built as "&lt;date&gt; H:M:00" from the text box and dropdowns. The
		/// start must be strictly earlier than the end, so equal times are rejected with an alert
		/// that goes back one page.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string StrSql;
			string iMid;

			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("../c_Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());

			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();
			string Roomname = Pub.ReplaceString(txt_Roomname.Text.ToString());
			string Password = Pub.ReplaceString(txt_Password.Text.ToString());

			string Jobid = Pub.ReplaceString(ddl_JobList.SelectedValue.ToString());
			string BeginTime = Pub.ReplaceString(txt_BeginDate.Text.ToString() + " " + ddl_BeginHour.SelectedValue.ToString() + ":" + ddl_BeginMinute.SelectedValue.ToString() + ":00");
			string EndTime = Pub.ReplaceString(txt_EndDate.Text.ToString() + " " + ddl_EndHour.SelectedValue.ToString() + ":" + ddl_EndMinute.SelectedValue.ToString() + ":00");

			if(Convert.ToDateTime(BeginTime) >= Convert.ToDateTime(EndTime))
			{
				Response.Write("<script>alert('面试结束时间必须大于开始时间！');history.back(-1);</script>");
				return;
			}
            
			// Room names must be unique per Comid across all of its users, not only per user.
			StrSql = "Select Mid From [bst_Video_Room] Where Comid=" + Comid + " And Roomname='" + Roomname + "'";
			if(Dou.ReaderFlag(StrSql))
			{
				Response.Write("<script>alert('该面试房间已经存在，请使用其他名称！');history.back(-1);</script>");
				return;
			}

			iMid = Vid.Video_Room_Add(Comid, Username, "0", "0", Roomname, Password, Jobid, BeginTime, EndTime);

			// Video_Room_Add returns "0" when the insert fails; any other value is used as the new
			// room id.
			if(iMid == "0")
			{
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 新增面试房间失败！";
			}
			else
			{
				string strPath = "";

				StrSql = "Select VideoRoomPath From [bst_System_Parameter] Where Subid=0";
				System.Data.SqlClient.SqlDataReader myReader = Dou.ReaderRow(StrSql);

				if(myReader != null)
					strPath = myReader["VideoRoomPath"].ToString() + iMid;

				myReader.Close();

				// CreateDirectory does nothing if the folder already exists. File.Copy without
				// overwrite throws if the folder already holds main.asc.
				string strSource = Server.MapPath("../Flash/main.asc");

				System.IO.Directory.CreateDirectory(strPath);
				System.IO.File.Copy(strSource, strPath + "\\main.asc");

				// Navigating to the page without a query string returns it to add mode.
				Response.Write("<script>alert('视频面试房间创建成功！');location.href='Com_Video_Room.aspx';</script>");
			}
		}
		#endregion


		#region [视频面试房间修改]
		/// <summary>
		/// Mid comes from the query string of the edit URL that posted back. If the value is absent
		/// or not numeric, iMid stays "0".
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			string StrSql;
			string iMid = "0";

			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("../c_Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());

			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			if(Request.Params["Mid"] != null && Pub.IsNumeric(Request.Params["Mid"].ToString()))
				iMid = Pub.ReplaceString(Request.Params["Mid"].ToString());

			string Roomname = Pub.ReplaceString(txt_Roomname.Text.ToString());
			string Password = Pub.ReplaceString(txt_Password.Text.ToString());

			string Jobid = Pub.ReplaceString(ddl_JobList.SelectedValue.ToString());
			string BeginTime = Pub.ReplaceString(txt_BeginDate.Text.ToString() + " " + ddl_BeginHour.SelectedValue.ToString() + ":" + ddl_BeginMinute.SelectedValue.ToString() + ":00");
			string EndTime = Pub.ReplaceString(txt_EndDate.Text.ToString() + " " + ddl_EndHour.SelectedValue.ToString() + ":" + ddl_EndMinute.SelectedValue.ToString() + ":00");

			if(Convert.ToDateTime(BeginTime) >= Convert.ToDateTime(EndTime))
			{
				Response.Write("<script>alert('面试结束时间必须大于开始时间！');history.back(-1);</script>");
				return;
			}
            
			// Excluding this room's own Mid lets a room keep its current name while other rooms of
			// the same company cannot share it.
			StrSql = "Select Mid From [bst_Video_Room] Where Comid=" + Comid + " And Roomname='" + Roomname + "' And Mid<>" + iMid.ToString();
			if(Dou.ReaderFlag(StrSql))
			{
				Response.Write("<script>alert('该面试房间已经存在，请使用其他名称！');history.back(-1);</script>");
				return;
			}

			Vid.Video_Room_Update(iMid, Comid, Username, Roomname, Password, Jobid, BeginTime, EndTime);

			// Redirecting to the bare path returns the page to add mode with the refreshed list.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion
	}
}
