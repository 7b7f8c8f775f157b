/*
 * Lists information records that match type, publish-date and keyword query parameters, fifteen
 * rows per page, for an administrator whose session passes the check and whose permission set
 * contains "1005". Page_Load runs the check on every request. On first load, Get_Information
 * queries through InfoDB, pages the result with a PagedDataSource, builds first/prev/next/last
 * links carrying the same query string, and binds the grid. Each button handler re-reads that
 * query string, applies one action to every checked row, then redirects back to the same filtered
 * page, so the list is rebuilt by a fresh first load.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// WebOffices_Info_Search_Result 的摘要说明。
	/// </summary>
	public class Info_Search_Result : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid grd_Information;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.Button btn_Commend;
		protected System.Web.UI.WebControls.Button btn_Hot;
		protected System.Web.UI.WebControls.Button btn_Delete;

		/// <summary>
		/// Pub supplies IsNumeric and ReplaceString for every request value, Of performs the
		/// credential check, and Info runs every search and update on the records.
		/// </summary>
		Publics Pub=new Publics();
		Offices Of=new Offices();
		Database DB=new Database();
		InfoDB Info=new InfoDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Security_Manage_Valid();
			// The grid is bound only on the first load; on a postback it is restored from view
			// state, so the handlers can read the shown rows' DataKeys and checkbox states, which
			// a rebind here would reset.
			if (!Page.IsPostBack)
			{
				Get_Information();
				// If the confirm dialog returns false, the browser cancels the delete postback.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		#region 管理员验证子程序
		/// <summary>
		/// Redirects to Login.aspx after abandoning the session when any of the three session
		/// values is missing or Of rejects the name and code, and to Error.aspx with code 9001 when
		/// the permission set lacks "1005"; Response.Redirect ends the response, so Page_Load goes
		/// no further.
		/// </summary>
		private void Security_Manage_Valid()
		{
			if (Session["SuperName"] !=null && Session["SuperCode"] !=null && Session["SuperSet"] !=null)
			{
				string Super_Name=Session["SuperName"].ToString();
				string Super_Code=Session["SuperCode"].ToString();
				string Super_Set=Session["SuperSet"].ToString();
				if (Of.Security_Manage_Valid(Super_Name,Super_Code)==true)
				{
					// The permission test is a substring search of the whole SuperSet string, not
					// a comparison of separate entries.
					if (Super_Set.IndexOf("1005")<0)
					{
						Response.Redirect("Error.aspx?Param=9001");//没有权限
					}
				}
				else
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}
		#endregion

		#region OnInit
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

		//获取信息
		private void Get_Information()
		{
			// Flag is always passed as "0" to the search; the other three are defaults kept when a
			// parameter is absent or, for Typeid and PublishDate, not numeric.
			string Flag="0";
			string Typeid="1000";
			string PublishDate="0";
			string Key="";
			if (Request.Params["Typeid"]!=null)
			{
				if (Pub.IsNumeric(Request.Params["Typeid"].ToString()))
					Typeid=Pub.ReplaceString(Request.Params["Typeid"].ToString());
			}
			if (Request.Params["PublishDate"]!=null)
			{
				if (Pub.IsNumeric(Request.Params["PublishDate"].ToString()))
					PublishDate=Pub.ReplaceString(Request.Params["PublishDate"].ToString());
			}
			// Key gets no numeric check, only ReplaceString, and is URL-encoded wherever it is put
			// back into a link.
			if (Request.Params["Key"]!=null)
			{
				Key=Pub.ReplaceString(Request.Params["Key"].ToString());
			}
			DataView dv=new DataView();
			dv=Info.Information_Base_Search(Typeid,PublishDate,Key,Flag);
			PagedDataSource objPds=new PagedDataSource();
			objPds.DataSource=dv;
			objPds.AllowPaging=true;
			objPds.PageSize=15;
			int CurrentPage=1;
			if (Request.Params["PageNo"]!=null)
			{
				string Param=Pub.ReplaceString(Request.Params["PageNo"].ToString());
				// A PageNo that is non-numeric or outside 1..PageCount leaves CurrentPage at 1;
				// with 40 rows PageCount is 3, so PageNo=5 shows page 1.
				if (Pub.IsNumeric(Param) && Convert.ToInt32(Param)>=1 && Convert.ToInt32(Param)<=objPds.PageCount)
					CurrentPage=Convert.ToInt32(Param);
			}
			// CurrentPageIndex is zero-based, hence the minus one.
			objPds.CurrentPageIndex=CurrentPage-1;
			lbl_Page.Text="共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"
				+objPds.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+CurrentPage.ToString()+"</font>页";
			// This must be set before DataBind, because Information_ItemDataBound computes row
			// numbers from this text box.
			txt_PageNo.Text=CurrentPage.ToString();
			// On the first page the First and Prev links get no NavigateUrl and are only greyed;
			// Next and Last follow the same rule on the last page.
			if (!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Typeid="+Typeid
					+"&PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Typeid="+Typeid
					+"&PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+Convert.ToString(CurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if (!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Typeid="+Typeid
					+"&PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Typeid="+Typeid
					+"&PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+objPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			//绑定数据
			grd_Information.DataSource=objPds;
			grd_Information.DataBind();
			// Disposed only after DataBind has built the grid items from the view.
			dv.Dispose();
		}

		//绑定行序号及状态标记
		protected void Information_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are numbered and
			// marked.
			if (e.Item.ItemIndex>=0)
			{
				int Param=1;
				if (Pub.IsNumeric(txt_PageNo.Text.ToString()))
					Param=Convert.ToInt32(txt_PageNo.Text.ToString());
				// The 15 must match PageSize; on page 3 the first row (ItemIndex 0) gets
				// (3-1)*15+0+1 = 31.
				e.Item.Cells[0].Text=Convert.ToString((Param-1)*15+e.Item.ItemIndex+1);
				// Cells 4 and 5 show a tick for "1" and are blank otherwise; cell 6 shows a tick
				// for "1" and otherwise a red cross.
				if (e.Item.Cells[4].Text=="1")
					e.Item.Cells[4].Text="√";
				else
					e.Item.Cells[4].Text="";
				if (e.Item.Cells[5].Text=="1")
					e.Item.Cells[5].Text="√";
				else
					e.Item.Cells[5].Text="";
				if (e.Item.Cells[6].Text=="1")
					e.Item.Cells[6].Text="√";
				else
				{
					e.Item.Cells[6].Text="×";
					e.Item.Cells[6].ForeColor=Color.Red;
				}
			}
		}

		//转到
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// The typed page number is not checked here; the reload's range check in
			// Get_Information sends any bad value to page 1.
			string PageNo;
			string Typeid="1000";
			string PublishDate="0";
			string Key="";
			if (Request.Params["Typeid"]!=null)
			{
				if (Pub.IsNumeric(Request.Params["Typeid"].ToString()))
					Typeid=Pub.ReplaceString(Request.Params["Typeid"].ToString());
			}
			if (Request.Params["PublishDate"]!=null)
			{
				if (Pub.IsNumeric(Request.Params["PublishDate"].ToString()))
					PublishDate=Pub.ReplaceString(Request.Params["PublishDate"].ToString());
			}
			if (Request.Params["Key"]!=null)
				Key=Pub.ReplaceString(Request.Params["Key"].ToString());
			PageNo=Pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Typeid="+Typeid
				+"&PublishDate="+PublishDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+PageNo.ToString());
		}

		//删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			// Param, Param1 and Param2 hold Typeid, PublishDate and Key, with the same defaults
			// and checks as in Get_Information, so the redirect keeps the filter.
			string Param="1000";
			string Param1="0";
			string Param2="";
			if (Request.Params["Typeid"]!=null)
			{
				if (Pub.IsNumeric(Request.Params["Typeid"].ToString()))
					Param=Pub.ReplaceString(Request.Params["Typeid"].ToString());
			}
			if (Request.Params["PublishDate"]!=null)
			{
				if (Pub.IsNumeric(Request.Params["PublishDate"].ToString()))
					Param1=Pub.ReplaceString(Request.Params["PublishDate"].ToString());
			}
			if (Request.Params["Key"]!=null)
			{
				Param2=Pub.ReplaceString(Request.Params["Key"].ToString());
			}
			int i,Nid;
			DataGridItem dgi;
			CheckBox chk_Nid;
			// DataKeys and Items share the same index, so each key belongs to the row whose
			// checkbox is read; both come from the page as it was last shown.
			for (i=0;i<grd_Information.Items.Count;i++)
			{
				Nid=Convert.ToInt32(grd_Information.DataKeys[i]);
				dgi=grd_Information.Items[i];
				chk_Nid=(CheckBox)dgi.FindControl("chk_Nid");
				if (chk_Nid.Checked==true)
					Info.Information_Base_Delete(Nid.ToString());
			}
			// Returning to the same page number can go out of range after a delete: 31 rows on
			// page 3, delete the single row there, 30 rows make 2 pages, so the reload shows page
			// 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Typeid="+Param+"&PublishDate="+Param1+"&Key="+Server.UrlEncode(Param2)+"&PageNo="+txt_PageNo.Text.ToString());
		}

		//发布
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			// Same query-string reading and checked-row loop as the delete handler.
			string Param="1000";
			string Param1="0";
			string Param2="";
			if (Request.Params["Typeid"]!=null)
			{
				if (Pub.IsNumeric(Request.Params["Typeid"].ToString()))
					Param=Pub.ReplaceString(Request.Params["Typeid"].ToString());
			}
			if (Request.Params["PublishDate"]!=null)
			{
				if (Pub.IsNumeric(Request.Params["PublishDate"].ToString()))
					Param1=Pub.ReplaceString(Request.Params["PublishDate"].ToString());
			}
			if (Request.Params["Key"]!=null)
				Param2=Pub.ReplaceString(Request.Params["Key"].ToString());
			int i,Nid;
			DataGridItem dgi;
			CheckBox chk_Nid;
			for (i=0;i<grd_Information.Items.Count;i++)
			{
				Nid=Convert.ToInt32(grd_Information.DataKeys[i]);
				dgi=grd_Information.Items[i];
				chk_Nid=(CheckBox)dgi.FindControl("chk_Nid");
				// Checked rows get their flag set to "1" through Information_Base_Flag.
				if (chk_Nid.Checked==true)
					Info.Information_Base_Flag(Nid.ToString(),"1");
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Typeid="+Param+"&PublishDate="+Param1+"&Key="+Server.UrlEncode(Param2)+"&PageNo="+txt_PageNo.Text.ToString());
		}

		//没发布
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			// Mirror of btn_Flag_Click except that the flag written is "0".
			string Param="1000";
			string Param1="0";
			string Param2="";
			if (Request.Params["Typeid"]!=null)
			{
				if (Pub.IsNumeric(Request.Params["Typeid"].ToString()))
					Param=Pub.ReplaceString(Request.Params["Typeid"].ToString());
			}
			if (Request.Params["PublishDate"]!=null)
			{
				if (Pub.IsNumeric(Request.Params["PublishDate"].ToString()))
					Param1=Pub.ReplaceString(Request.Params["PublishDate"].ToString());
			}
			if (Request.Params["Key"]!=null)
				Param2=Pub.ReplaceString(Request.Params["Key"].ToString());
			int i,Nid;
			DataGridItem dgi;
			CheckBox chk_Nid;
			for (i=0;i<grd_Information.Items.Count;i++)
			{
				Nid=Convert.ToInt32(grd_Information.DataKeys[i]);
				dgi=grd_Information.Items[i];
				chk_Nid=(CheckBox)dgi.FindControl("chk_Nid");
				// Checked rows get their flag set to "0".
				if (chk_Nid.Checked==true)
					Info.Information_Base_Flag(Nid.ToString(),"0");
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Typeid="+Param+"&PublishDate="+Param1+"&Key="+Server.UrlEncode(Param2)+"&PageNo="+txt_PageNo.Text.ToString());
		}

		//推荐
		protected void btn_Commend_Click(object sender, System.EventArgs e)
		{
			// Same pattern again; the commend value is only ever written as "1" by this page.
			string Param="1000";
			string Param1="0";
			string Param2="";
			if (Request.Params["Typeid"]!=null)
			{
				if (Pub.IsNumeric(Request.Params["Typeid"].ToString()))
					Param=Pub.ReplaceString(Request.Params["Typeid"].ToString());
			}
			if (Request.Params["PublishDate"]!=null)
			{
				if (Pub.IsNumeric(Request.Params["PublishDate"].ToString()))
					Param1=Pub.ReplaceString(Request.Params["PublishDate"].ToString());
			}
			if (Request.Params["Key"]!=null)
				Param2=Pub.ReplaceString(Request.Params["Key"].ToString());
			int i,Nid;
			DataGridItem dgi;
			CheckBox chk_Nid;
			for (i=0;i<grd_Information.Items.Count;i++)
			{
				Nid=Convert.ToInt32(grd_Information.DataKeys[i]);
				dgi=grd_Information.Items[i];
				chk_Nid=(CheckBox)dgi.FindControl("chk_Nid");
				// Each checked row's commend value is updated individually, one call per row.
				if (chk_Nid.Checked==true)
					Info.Information_Base_CommendUpdate(Nid.ToString(),"1");
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Typeid="+Param+"&PublishDate="+Param1+"&Key="+Server.UrlEncode(Param2)+"&PageNo="+txt_PageNo.Text.ToString());
		}

		//热门
		protected void btn_Hot_Click(object sender, System.EventArgs e)
		{
			// Same pattern; the hot value is only ever written as "1" by this page.
			string Param="1000";
			string Param1="0";
			string Param2="";
			if (Request.Params["Typeid"]!=null)
			{
				if (Pub.IsNumeric(Request.Params["Typeid"].ToString()))
					Param=Pub.ReplaceString(Request.Params["Typeid"].ToString());
			}
			if (Request.Params["PublishDate"]!=null)
			{
				if (Pub.IsNumeric(Request.Params["PublishDate"].ToString()))
					Param1=Pub.ReplaceString(Request.Params["PublishDate"].ToString());
			}
			if (Request.Params["Key"]!=null)
				Param2=Pub.ReplaceString(Request.Params["Key"].ToString());
			int i,Nid;
			DataGridItem dgi;
			CheckBox chk_Nid;
			for (i=0;i<grd_Information.Items.Count;i++)
			{
				Nid=Convert.ToInt32(grd_Information.DataKeys[i]);
				dgi=grd_Information.Items[i];
				chk_Nid=(CheckBox)dgi.FindControl("chk_Nid");
				// Each checked row's hot value is updated individually, one call per row.
				if (chk_Nid.Checked==true)
					Info.Information_Base_HotUpdate(Nid.ToString(),"1");
			}
			// Redirecting rather than rebinding reloads the list as a first load, so the updated
			// marks in cells 4 to 6 show.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Typeid="+Param+"&PublishDate="+Param1+"&Key="+Server.UrlEncode(Param2)+"&PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
