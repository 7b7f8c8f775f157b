/*
 * Lists the training teacher records of the logged-in trainee account, 20 per page, and deletes
 * the rows the user ticks. Page_Load needs a Subid in the session. On first load it checks the
 * trainee login, reads the site settings, which can end the response when the site is closed, and
 * then binds the list. Paging uses a PageNo query string value rather than postbacks. Deleting
 * posts back, removes each checked row, then redirects to the bare page path.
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
using DranoVio.Components;

namespace DranoVio.c_Train
{
	/// <summary>
	/// Tra_Teacher 的摘要说明。
	/// </summary>
	public class Tra_Teacher : System.Web.UI.Page
	{
		/// <summary>
		/// pub_Subid is set on every request, but pub_WebName and pub_WebDomain are filled only on
		/// the first load, by sub_Read_PubSet.
		/// </summary>
		public string pub_WebName,pub_Subid,pub_WebDomain;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.DataList lit_Teacher;

		Publics     bsp001=new Publics();
		TrainDB     bst001=new TrainDB();
		Database    bsd001=new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null) Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid=Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					sub_Right();
					sub_Read_PubSet();
					sub_Data_List();
					// If the user cancels the confirm dialog it returns false, which stops the
					// postback, so btn_Delete_Click never runs.
					btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？')");
				}
			}
		}

		private void sub_Right()
		{
			// Sends the current path as PrevUrl so the login page can send the user back here.
			if (Session["Traid"]==null   || 
				Session["traUsername"]==null) 
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}

		private void sub_Read_PubSet()
		{
			Systems bss001=new Systems();
			SqlDataReader bsr001=bss001.System_Parameter_Title(pub_Subid);
			if (bsr001!=null)
			{
				// When the site is switched off, the reader is closed before Response.End, and
				// only the close message is written out.
				if (bsr001["WebState"].ToString()=="False")
				{
					string strCloseInfo=bsr001["CloseInfo"].ToString();
					bsr001.Close();
					Response.Write(strCloseInfo);
					Response.End();
				}
				pub_WebName     =bsr001["WebName"].ToString();
				pub_WebDomain   =bsr001["WebDomain"].ToString();
				bsr001.Close();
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

		private void sub_Data_List()
		{
			// Response.Redirect ends the request, so the session reads below never see a null.
			if (Session["Traid"]==null  
				|| Session["traUsername"]==null) 
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());  

			string strid=Session["Traid"].ToString();
			string strUsername=Session["traUsername"].ToString();
				
			DataView dvMyhr=bst001.Train_Teacher_List(strid,strUsername);

			PagedDataSource pds = new PagedDataSource();
			pds.DataSource = dvMyhr;
			pds.AllowPaging=true;
			pds.PageSize=20;
			int curPage;
			// A missing, empty or non-numeric PageNo falls back to page 1.
			if (Request.Params["PageNo"]!=null)
				if (Request.Params["PageNo"].ToString()!="" && bsp001.IsNumeric(Request.Params["PageNo"].ToString()))
					curPage=Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					curPage=1;
			else
				curPage=1;
			// The two clamps run in this order so that an empty list ends on page 1. For example,
			// 45 rows give 3 pages, so PageNo=7 becomes 3. With 0 rows PageCount is 0, so curPage
			// drops to 0 and is then raised to 1.
			if (curPage > pds.PageCount)
				curPage = pds.PageCount;
			if (curPage < 1)
				curPage = 1;
			// PagedDataSource counts pages from zero.
			pds.CurrentPageIndex = curPage-1;
			lbl_Page.Text="课程："+dvMyhr.Count.ToString()+" 条，共 "+pds.PageCount.ToString()+" 页";
			lbl_CutPage.Text="<<b>"+curPage.ToString()+"</b>>";
			// On the first or last page these links get no NavigateUrl, so they go nowhere.
			if (!pds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(curPage-1);
			}
			if (!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(curPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pds.PageCount.ToString();
			}
			lit_Teacher.DataSource=pds;
			lit_Teacher.DataBind();
			dvMyhr.Dispose();
		}
		
		protected void Teacher_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item)
			{
				Label lbl_Flag=(Label)e.Item.FindControl("lbl_Flag");
				// Column 5 of the bound row holds the flag: "1" shows a tick, and any other value
				// shows a red cross.
				string strFlag=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				if (strFlag=="1")
					lbl_Flag.Text="√";
				else
				{
					lbl_Flag.Text="×";
					lbl_Flag.ForeColor=System.Drawing.Color.Red;
				}
			}
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if (Session["Traid"]==null  
				|| Session["traUsername"]==null) 
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string bss_id   =Session["Traid"].ToString();

			for (int i=0;i<lit_Teacher.Items.Count;i++)
			{
				// DataKeys and Items share the same index, so row i's key matches row i's
				// checkbox.
				int intid=Convert.ToInt32(lit_Teacher.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox) lit_Teacher.Items[i].FindControl("chk_Mid");
				if (chk_Mid.Checked)
					bst001.Train_Teacher_Delete(bss_id,intid.ToString());
			}
			// The redirect drops PageNo, so the list reloads on page 1 with the deleted rows gone.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
