/*
 * Lists the applications for one job, chosen by the Heaid query parameter, fifteen per page, and
 * deletes the applications whose boxes are checked. It requires the same session check as the job
 * list. Each application row is joined to the applicant's basic and advanced records. Row binding
 * turns the coded sex, degree, work years and place into text through Publics and Systems. Heaid
 * and PageNo are carried in every paging link and redirect, so each request rebuilds the same
 * job's list.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;
	/// <summary>
	/// 职位申请
	/// </summary>
	public class Headhunt_Job_AppList : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.DataGrid grd_PersonList;
		Publics dll_Publics =new Publics();
		Offices dll_Offices =new Offices();
		Systems dll_Systems =new Systems();
		Database dll_Database =new Database();

		#region 页面初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			Security_Manage_Valid();
			if(!this.Page.IsPostBack)
			{
				PersonList_Search();
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		void Security_Manage_Valid()
		{
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string GM=Session["SuperName"].ToString();
				string SM=Session["SuperCode"].ToString();
				string ML=Session["SuperSet"].ToString();
				if(dll_Offices.Security_Manage_Valid(GM,SM))
				{
					if(ML.IndexOf("0802")<0)
						Response.Redirect("Error.aspx?Param=9001");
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
		override protected void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		#endregion


		#region 查询申请列表
		void PersonList_Search()
		{
			string SQL;
			string vHeaid="0";

			// Heaid is used only when IsNumeric accepts it. Otherwise "0" is used.
			if(Request.Params["Heaid"]!=null && dll_Publics.IsNumeric(Request.Params["Heaid"].ToString()))
				vHeaid=dll_Publics.ReplaceString(Request.Params["Heaid"].ToString());

			// Inner joins drop any application whose Advid or Perid has no matching person row.
			// PersonList_ItemDataBound reads columns by position, so the select order (Sex 6,
			// Degree 7, WorkPlaceArea 9, WorkPlaceCity 10, WorkYears 11) must be kept. The newest
			// applications come first.
			SQL="Select h.Mid,h.Heaid,h.Perid,h.Advid,b.Username,b.Realname,b.Sex,b.Degree,b.Contactway1,b.WorkPlaceArea,b.WorkPlaceCity,d.WorkYears,h.ApplyClick,h.ApplyDate From [bst_Headhunt_JobApply] As h Inner Join [bst_Person_Advance] As d On d.Advid=h.Advid Inner Join [bst_Person_Basic] As b On h.Perid=b.Perid Where h.Heaid="+vHeaid+" Order By h.ApplyDate Desc";
			DataView dvPersonList=dll_Database.ReaderDataView(SQL);

			PagedDataSource pds=new PagedDataSource();
			pds.DataSource=dvPersonList;
			pds.AllowPaging=true;
			pds.PageSize=15;

			int CurrentPage=1;
			if(Request.Params["PageNo"]!=null)
			{
   				string strPage=dll_Publics.ReplaceString(Request.Params["PageNo"].ToString());
				// The same range rule as the job list applies: only 1..PageCount is accepted, and
				// anything else shows page 1.
				if(dll_Publics.IsNumeric(strPage) && Convert.ToInt32(strPage)>=1 && Convert.ToInt32(strPage)<=pds.PageCount)
					CurrentPage=Convert.ToInt32(strPage);
			}
			pds.CurrentPageIndex = CurrentPage-1;   
			lbl_Page.Text="共<font color=#ff0000>"+dvPersonList.Count+"</font>条 分<font color=#ff0000>"+pds.PageCount+"</font>页 | 当前<font color=#ff0000>"+CurrentPage+"</font>页"; 
			txt_PageNo.Text=CurrentPage.ToString();

			// 翻页设置
			if(!pds.IsFirstPage)
			{
				// Every paging link repeats Heaid so that changing pages stays on the same job.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Heaid="+vHeaid+"&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Heaid="+vHeaid+"&PageNo="+Convert.ToString(CurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if(!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Heaid="+vHeaid+"&PageNo="+Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Heaid="+vHeaid+"&PageNo="+pds.PageCount;
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			
			grd_PersonList.DataSource=pds; 
			grd_PersonList.DataBind(); 
			dvPersonList.Dispose();
		}
		#endregion

		#region 申请绑定
		protected void PersonList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex >= 0)
			{
				// These values are read by position from the data row, not by column name.
				string Sex=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Degree=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string WorkPlaceArea=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string WorkPlaceCity=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string WorkYears=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();

				int CurrentPage=1;
				if(dll_Publics.IsNumeric(txt_PageNo.Text.ToString()))
					CurrentPage=Convert.ToInt32(txt_PageNo.Text.ToString());
				
				// The running number continues across pages. For example, page 3 with ItemIndex 4
				// gives 35.
				e.Item.Cells[0].Text=Convert.ToString((CurrentPage-1)*15+e.Item.ItemIndex+1);
				// Cells 3 to 6 replace the raw codes with text returned by the lookup helpers.
				e.Item.Cells[3].Text=dll_Publics.Person_Sex(Sex);
				e.Item.Cells[4].Text=dll_Systems.System_Degree_Read(Degree,"1");
				e.Item.Cells[5].Text=dll_Publics.Public_WorkYears(WorkYears);
				e.Item.Cells[6].Text=dll_Systems.System_Place_Read(WorkPlaceArea,WorkPlaceCity,"1");
			}
		}
		#endregion

		
		#region 翻页跳转
		protected void btn_GoPage_Click(object sender, EventArgs e)
		{
			string vHeaid="0";

			// Heaid is read from the request again and gets the same numeric fallback to "0".
			if(Request.Params["Heaid"]!=null && dll_Publics.IsNumeric(Request.Params["Heaid"].ToString()))
				vHeaid=dll_Publics.ReplaceString(Request.Params["Heaid"].ToString());
			string PageNo=dll_Publics.ReplaceString(txt_PageNo.Text.ToString());
			
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Heaid="+vHeaid+"&PageNo="+PageNo.ToString());
		}
		#endregion

		#region 删除申请
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for(int i=0; i<grd_PersonList.Items.Count; i++)
			{
				// DataKeys holds each row's Mid, matched to Items by the same index.
				int Mid=Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
  				CheckBox chk_Mid=(CheckBox)grd_PersonList.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
					dll_Database.UpdateData("Delete [bst_Headhunt_JobApply] Where Mid="+Mid.ToString());
  			}
			string vHeaid="0";
			if(Request.Params["Heaid"]!=null && dll_Publics.IsNumeric(Request.Params["Heaid"].ToString()))
				vHeaid=dll_Publics.ReplaceString(Request.Params["Heaid"].ToString());
			// The redirect keeps Heaid and the current page. A page left empty by the delete falls
			// back to page 1 in PersonList_Search.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Heaid="+vHeaid+"&PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

	}
}
