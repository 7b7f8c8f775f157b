/*
 * Code-behind for a paged list of training service applications that belong to the session's
 * sub-site. Every request validates the session. On first load the page joins each application to
 * its account and service rows, shows them 15 at a time from the PageNo query value, and sets the
 * pager text and the first, previous, next and last links. TrainList_ItemDataBound numbers rows
 * across pages and turns UpFlag into a mark. Both going to a page and deleting redirect with a
 * PageNo value, so the list is rebuilt by a fresh request.
 */
using System;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Train_Service_Apply:System.Web.UI.Page
	{

		#region 定义控件和变量
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.DataGrid grd_TrainList;

		public String pub_Subid;

		Publics cls_Pub=new Publics();
		Offices cls_Offices=new Offices();
		Systems cls_Systems=new Systems();
		Database cls_Database=new Database();
		TrainDB cls_TrainDB=new TrainDB();
		#endregion

		#region 初始事件定义

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			
			Private_SSLogin();
			if(!Page.IsPostBack)
			{
				Private_BindTrainList();

				// A client-side confirm means the delete postback happens only when the user
				// accepts.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		#region SSLogin

		private void Private_SSLogin()
		{
			if(Session["SuperName"]!=null&&Session["Subid"]!=null)
			{
				string SuperName=Session["SuperName"].ToString();
				string Subid=Session["Subid"].ToString();
				if(!cls_Offices.System_Subweb_Valid(SuperName,Subid))
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");					
		}
		#endregion

		#endregion



		#region Private_BindTrainList

		private void Private_BindTrainList()
		{
			String SQLString;

			string Subid=pub_Subid;

			// Subid comes from the session, and ordering by ApplyDate descending puts the newest
			// applications first.
			SQLString="Select l.Mid,l.Traid,l.Username,l.Levelid,l.UpFlag,l.ApplyDate,a.TrainName,a.Linkman,a.Phone,s.ServiceName From [bst_Train_ServiceApply] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid Inner Join [bst_Train_Service] As s On l.Levelid=s.Levelid Where a.Subid="+Subid+" Order By ApplyDate Desc";

			DataView dv=cls_Database.ReaderDataView(SQLString);
			
			PagedDataSource objPds=new PagedDataSource();
			objPds.DataSource=dv;
			objPds.AllowPaging=true;
			objPds.PageSize=15;
			
			int CurrentPage=1;
			String str_CurrentPage;
			// PageNo is used only when it is numeric and within 1..PageCount, and otherwise page 1
			// is shown. For example, 40 rows give PageCount 3, so PageNo=5 falls back to 1.
			if(Request.Params["PageNo"]!=null)
			{
				str_CurrentPage=cls_Pub.ReplaceString(Request.Params["PageNo"].ToString());
				if(cls_Pub.IsNumeric(str_CurrentPage))
					if(Convert.ToInt32(str_CurrentPage)>=1 && Convert.ToInt32(str_CurrentPage)<=objPds.PageCount)
					{
						CurrentPage=Convert.ToInt32(str_CurrentPage);
					}
			}
			// CurrentPageIndex is zero-based, hence the minus one.
			objPds.CurrentPageIndex=CurrentPage-1;
			lbl_Page.Text="共<font color=#ff0000>"+dv.Count+"</font>条 分<font color=#ff0000>"+objPds.PageCount+"</font>页 | 当前<font color=#ff0000>"+CurrentPage+"</font>页";
			// txt_PageNo carries the page number to TrainList_ItemDataBound and to the delete
			// redirect.
			txt_PageNo.Text =CurrentPage.ToString();

			// On the first page the First and Prev links get no URL and are greyed, and Next and
			// Last are handled the same way on the last page. A single page greys all four.
			if(!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";        
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;				
				hyl_Prev.ForeColor=Color.Gray;
			}
			if (!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds.PageCount;
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			grd_TrainList.DataSource=objPds ;
			grd_TrainList.DataBind();

			// Disposed only after DataBind has read the current page.
			dv.Dispose();
		}

		protected void TrainList_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			// ItemIndex is -1 for header and footer items, so they are skipped.
			if(e.Item.ItemIndex>=0)
			{
				// Position 4 in the selected columns is l.UpFlag.
				string UpFlag=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

				int CurrentPage=1;
				if(cls_Pub.IsNumeric(txt_PageNo.Text.ToString()))
					CurrentPage=Convert.ToInt32(txt_PageNo.Text.ToString());
				// Numbering continues across pages. On page 3 the first row shows (3-1)*15+0+1 =
				// 31. The 15 must match PageSize.
				e.Item.Cells[0].Text=Convert.ToString((CurrentPage-1)*15+e.Item.ItemIndex+1);
				// UpFlag "1" shows a check mark, and any other value shows a red cross.
				if(UpFlag=="1")
					e.Item.Cells[6].Text="√";
				else
				{
					e.Item.Cells[6].Text="×";
					e.Item.Cells[6].ForeColor=Color.Red;
				}
			}
		}
		#endregion

		#region 翻页事件定义

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{			
			// The typed value is passed on unchecked, and Private_BindTrainList falls back to page
			// 1 when it is not a valid page.
			string str_CurrentPage=cls_Pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+str_CurrentPage.ToString());
		}

		#endregion



		#region -删除信息-

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			// DataKeys[i] holds each row's key, converted to int so that only a number reaches the
			// Delete text. Each checked row gets its own Delete statement.
			for (int i=0;i<grd_TrainList.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());	
				CheckBox chk_Mid=(CheckBox)grd_TrainList.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					cls_Database.UpdateData("Delete [bst_Train_ServiceApply] Where Mid="+Mid.ToString());
				}
			}
			// Returns to the same page number, and if deletions shrink the page count, the range
			// check in Private_BindTrainList shows page 1 instead.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

		#region Web Form Designer generated code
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
