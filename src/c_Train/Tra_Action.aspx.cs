/*
 * Lists the signed-in account's training action records twenty to a page and deletes the ones
 * ticked. Page_Load needs Subid. On the first request it runs Check_User, which also requires a
 * group containing "15" and a nonzero term, then Check_WebState and BindData, and adds a delete
 * confirmation. BindData pages Train_Action_List for the session's Traid through a PagedDataSource
 * and clamps PageNo from the query string. Action_ItemDataBound fills each row's labels from
 * column positions. btn_Delete_Click deletes the checked rows by their DataKeys and reloads the
 * page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;

using DranoVio.Components;

namespace DranoVio.c_Train
{
	/// <summary>
	/// Tra_Action 的摘要说明。
	/// </summary>
	public class Tra_Action : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.DataList lit_Action;
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;

		DranoVio.Components.Publics M_pub =new DranoVio.Components.Publics();
		DranoVio.Components.TrainDB Train = new DranoVio.Components.TrainDB();
		DranoVio.Components.Database	Db	= new DranoVio.Components.Database();

		#region 检查状态
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null) 
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid		= Session["Subid"].ToString();
				if(!this.Page.IsPostBack)
				{
					Check_User();
					Check_WebState();
					BindData();
					btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？')");
				}
			}
		}
	
		#region 检查用户是否登录，否则导向登录页面
		private void Check_User()
		{
			// Besides the login keys the account needs traSetting and traTerm; Response.Redirect
			// ends the request, so the reads below never see null.
			if ((Session["Traid"]==null) || (Session["traUsername"]==null) || (Session["traSetting"]==null) || (Session["traTerm"]==null))
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string Member_Group	= Session["traSetting"].ToString();
			string Member_Term		= Session["traTerm"].ToString();
			// The group test is a substring search: a traSetting of "3,15,20" passes, as does any
			// text containing "15"; a traTerm of "0" is refused whatever the group.
			if(Member_Group.IndexOf("15")<0 || Member_Term=="0")
				Response.Redirect("../c_Public/Error.aspx?Param=6915&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

		#region 检查是否关闭网站
		private void Check_WebState()
		{
			DranoVio.Components.Systems Sys	= new DranoVio.Components.Systems();
			SqlDataReader rdr;
			rdr=Sys.System_Parameter_Title(pub_Subid);
			if(rdr!=null)
			{
				if(rdr["WebState"].ToString()=="False")
				{
					Response.Write(rdr["CloseInfo"].ToString());
					rdr.Close();
					Response.End();
				}
				pub_WebName					= rdr["WebName"].ToString();
				pub_WebDomain				= rdr["WebDomain"].ToString();
				rdr.Close();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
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
		#endregion

		private void BindData()
		{
			if ((Session["Traid"]==null) || (Session["traUsername"]==null))
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string Traid		= Session["Traid"].ToString();
			// Rows come from Train_Action_List for the session's Traid only.
			DataView dtv		= Train.Train_Action_List(Traid);

			PagedDataSource objPds	= new PagedDataSource();
			objPds.DataSource		= dtv;
			objPds.AllowPaging		= true;
			objPds.PageSize			= 20;

			int PageNo;
			// A missing, empty or non-numeric PageNo falls back to page 1.
			if(Request.Params["PageNo"] != null)
			{
				if(Request.Params["PageNo"].ToString()!="" && M_pub.IsNumeric(Request.Params["PageNo"].ToString()))
					PageNo		= Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					PageNo		= 1;
			}
			else
				PageNo			= 1;

			// Order matters: with 45 rows PageCount is 3, so PageNo 9 becomes 3 and index 2; if
			// PageCount is 0, PageNo drops to 0 and the next test lifts it back to 1.
			if (PageNo > objPds.PageCount)
				PageNo = objPds.PageCount;
			if (PageNo < 1)
				PageNo = 1;
			objPds.CurrentPageIndex	= PageNo-1;
			lbl_Page.Text		= "记录：" + dtv.Count.ToString() + " 条，共 " + objPds.PageCount.ToString() + " 页";
			// Shows the page number in bold between angle brackets, e.g. <3>.
			lbl_CutPage.Text	= "<<b>" + PageNo.ToString() + "</b>>";

			// First/Prev and Next/Last get a URL only away from that end of the list; otherwise
			// their NavigateUrl is left as it was.
			if(!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl	= Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl	= Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(PageNo-1);
			}
			if(!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl	= Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(PageNo+1);
				hyl_Last.NavigateUrl	= Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount.ToString();
			}

			lit_Action.DataSource	= objPds;
			lit_Action.DataBind();

			// DataBind has already read the rows, so the view can be released here.
			dtv.Dispose();
		}

		protected void Action_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator rows carry no data row or these labels, so only item
			// rows are handled.
			if (e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item)
			{
				Label lbl_Flag			= (Label)e.Item.FindControl("lbl_Flag");
				Label lbl_Mans			= (Label)e.Item.FindControl("lbl_Mans");
				Label lbl_Read			= (Label)e.Item.FindControl("lbl_Read");

				// Columns are read by position, so these indexes follow the column order
				// Train_Action_List returns: 0 is Aid, 6 is Mans, 7 is Flag.
				string Aid				= ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string Flag				= ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string Mans				= ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				// Flag "0" shows the unread icon; any other value, including an empty one, shows
				// the read icon. Tra_Action_Read sets Flag to 1 on first view.
				if(Flag=="0")
					lbl_Flag.Text	="<img src=../Images/Public/Icon4_UnRead.gif width=14 height=12 align=absMiddle>";
				else
					lbl_Flag.Text	="<img src=../Images/Public/Icon4_Read.gif width=14 height=12 align=absMiddle>";

				lbl_Mans.Text		=M_pub.Train_Mans(Mans);

				// Opens the record in a popup window; Tra_Action_Read matches Aid again against
				// the session's Traid.
				lbl_Read.Text	="<a href=javascript: onClick=javascript:window.open('Tra_Action_Read.aspx?Aid=" + Aid + "','rslt','width=580,height=600,resizable=no,scrollbars=yes'); class=uline>阅读</a>";
			}
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if ((Session["Traid"]==null) || (Session["traUsername"]==null))
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			// Check_User repeats the group and term test, since Page_Load ran its checks only on
			// the first request.
			Check_User();

			string Traid	= Session["Traid"].ToString();
			// On postback the list is restored from view state, so DataKeys[i] is the key of
			// Items[i] and the checkbox states come from the post.
			for(int i=0;i<lit_Action.Items.Count;i++)
			{
				// Convert.ToInt32 makes the key numeric before it enters the SQL, and the Traid
				// filter limits deletion to this account's rows.
				int Aid					= Convert.ToInt32(lit_Action.DataKeys[i]);
				CheckBox chk_Aid		= (CheckBox)lit_Action.Items[i].FindControl("chk_Aid");
				if(chk_Aid.Checked)
					Db.UpdateData("Delete [bst_Train_Action] Where Traid=" + Traid + " And Aid=" + Aid.ToString());
			}
			// Redirecting without PageNo reloads the list at page 1 as a fresh GET request.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
