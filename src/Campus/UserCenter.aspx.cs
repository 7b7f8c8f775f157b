/*
 * Shows the summary page for a logged-in campus account: its details with logo and service level,
 * plus counts of its active students and information items. On the first request Page_Load checks
 * the session, reads the site parameters and then calls Bind_Data. Bind_Data binds nothing until
 * the session id and username still match an account row. UserList_ItemDataBound then builds the
 * logo image and the service-level text for each bound row.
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
	public class UserCenter : System.Web.UI.Page
	{
	public	string pub_WebName;
	public	string pub_WebDomain;
		protected DataList lit_UserList;
		protected Label lbl_StudentNum;
		protected Label lbl_InfoNum;
		
		Publics MyBooks=new Publics();
		Database MyBase=new Database();
		CampusDB MyDB=new CampusDB();

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.Page.IsPostBack)
			{
				My_Debug();
				WebParameter_Title();
				Bind_Data();
			}
		}
		
		private void My_Debug()
		{
			// Redirect ends the response, so later steps can read both session values.
			if (Session["Camid"] == null || Session["camUsername"] == null)
			{
				Response.Redirect("../Campus/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}

		private void WebParameter_Title()
		{	

			int myClassid =0;
			Systems MySys=new Systems();
			SqlDataReader MyReader = MySys.System_Parameter_Title(myClassid.ToString());
			// Same closed-site handling as the other pages: write the closing text, close the
			// reader and end the request.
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

		private void Bind_Data()
		{
			// Repeats the session check so this method never calls ToString on a missing session
			// value.
			if (Session["Camid"] == null || Session["camUsername"] == null)
			{
				Response.Redirect("../Campus/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string mySQL;
			string myUserid = Session["Camid"].ToString();
			string myUsername = Session["camUsername"].ToString();
			// Single quotes in the username are doubled so a name containing a quote stays inside
			// one SQL string literal.
			mySQL = "Select Camid From [bst_Campus_Account] Where Camid=" + myUserid.ToString() + " And Username='" + myUsername.Replace("'", "''") + "'";
			// If no account row matches the id and username pair, the user is sent to the error
			// page and nothing is bound.
			if (!MyBase.ReaderFlag(mySQL))
			{
				Response.Redirect("../Public/Error.aspx?Param=6001&PrevUrl=../Campus/");
				Response.End();
			}
			else
			{
				MyBinding(myUserid,myUsername);

				// Counts only rows with Flag=1 for this account; each reader holds one value and
				// is closed before the variable is reused for the next query.
				mySQL = "Select Count(*) From [bst_Campus_Student] Where Flag=1 And Camid=" + myUserid.ToString();
				SqlDataReader MyReader;
				MyReader=MyBase.ReaderRow(mySQL);
				if (MyReader!=null)
				{
					lbl_StudentNum.Text=MyReader.GetValue(0).ToString();
					MyReader.Close();
				}
				mySQL = "Select Count(*) From [bst_Campus_Information] Where Flag=1 And Camid=" + myUserid.ToString();
				MyReader=MyBase.ReaderRow(mySQL);
				if (MyReader!=null)
				{
					lbl_InfoNum.Text=MyReader.GetValue(0).ToString();
					MyReader.Close();
				}

			}
		}

		private void MyBinding(string myCamid,string myUsername)
		{
			DataView MyDV;
			MyDV=MyDB.Campus_Account_UserCenter(myCamid,myUsername);
			lit_UserList.DataSource=MyDV;
			lit_UserList.DataBind();
			MyDV.Dispose();



		}

		protected void UserList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if ((e.Item.ItemType==ListItemType.AlternatingItem) || (e.Item.ItemType==ListItemType.Item))
			{
				Label MyLabel_UserLevel = (Label)e.Item.FindControl("lbl_UserLevel");
				Label MyLabel_Video = (Label)e.Item.FindControl("lbl_Video");
				Label MyLabel_LogoUrl = (Label)e.Item.FindControl("lbl_LogoUrl");
				// Columns are read by position: 3 logo file, 8 level, 9 begin date, 10 end date.
				string myTemp_Level = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[8].ToString();
				string myTemp_BeginDate = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[9].ToString();
				string myTemp_EndDate = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[10].ToString();
				string myTemp_LogoUrl;
				myTemp_LogoUrl= ((DataRowView)(e.Item.DataItem)).Row.ItemArray[3].ToString();
				// An empty logo name falls back to the default image; both cases are shown at a
				// fixed 240 by 80 size.
				if (myTemp_LogoUrl.Length>0)
				{
					MyLabel_LogoUrl.Text="<img src=../Uploadfiles/Campus/LogoFile/" + myTemp_LogoUrl + " width=240 height=80>";
				}
				else
				{
					MyLabel_LogoUrl.Text="<img src=../Uploadfiles/default/CampusLogo.gif width=240 height=80>";
				}
				string myServiceName="";
				SqlDataReader rdr=MyDB.Campus_Service_Read(myTemp_Level);
				// If no service row matches the level, the name stays empty and the label shows
				// only the text appended below.
				if(rdr.Read())
				{		
					myServiceName=rdr["ServiceName"].ToString();
				}
				rdr.Close();
				MyLabel_UserLevel.Text="<font color=#ff0000>" + myServiceName + "</font>";
				
				// Levels are compared as strings: "0" asks the user to update the registration or
				// upgrade, "1" shows only the upgrade link, and any other level shows its validity
				// dates.
				if (myTemp_Level==System.Convert.ToString(0))
				{
					MyLabel_UserLevel.Text=MyLabel_UserLevel.Text + " 请更新您的注册信息或<a href=Cam_Service_Apply.aspx class=uline>点击这里申请升级帐号</a>";
				}else if(myTemp_Level==System.Convert.ToString(1))
				{
					MyLabel_UserLevel.Text=MyLabel_UserLevel.Text +" <a href=Cam_Service_Apply.aspx class=uline>点击这里申请升级帐号</a>";
				}else if(System.Convert.ToDateTime(myTemp_EndDate).Date>=System.DateTime.Now.Date)
				{
					// Only dates are compared, so an end date of today still counts as valid and
					// shows the range, while one from yesterday falls through to the expired text.
					MyLabel_UserLevel.Text=MyLabel_UserLevel.Text + " [时间：" + System.Convert.ToDateTime(myTemp_BeginDate).ToShortDateString() + " 至 " + System.Convert.ToDateTime(myTemp_EndDate).ToShortDateString() + "]";
				}else
				{

					// Expired service shows only its end date.
					MyLabel_UserLevel.Text=MyLabel_UserLevel.Text + " [已截止，截止时间：" + System.Convert.ToDateTime(myTemp_EndDate).ToShortDateString() +"]";
				}


			}
		}		
	}
}
