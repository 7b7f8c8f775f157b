/*
 * Lists all records from Plurality_Person_All, 20 to a page, with first, previous, next and last
 * links and a box for jumping to a page. On the first request it checks the site state, fills the
 * job-type and place dropdowns, and binds the current page. Every page change, including one typed
 * into the box, goes through a fresh request carrying ?PageNo=N, and Get_PluralityInfo checks that
 * number against the page count. Person_ItemDataBound fills the per-row labels.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;  
using System.Web;  
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;  
using DranoVio.Components;

namespace DranoVio.Plurality
{
	
	public class Company_List : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		
		// 定义公用类
		Publics       cls_Pub = new Publics();
		Systems       cls_Sys = new Systems();
		Database      cls_DB  = new Database();
		PluralityDB   cls_Pld = new PluralityDB();

		protected DropDownList   ddl_PublishDate;
		protected TextBox        txt_Key;

		private void Page_Load(object sender, EventArgs e)
		{
			// Nothing is loaded on a postback; the Go button's handler redirects to a fresh
			// request instead.
			if (! Page.IsPostBack)
			{
				Get_DetailBasic_Parameter();

				Get_Mid_All();
				Get_Pid_All();
				
				Get_PluralityInfo();
			}
		}
		
		#region 获取详细信息
		private void Get_DetailBasic_Parameter()
		{
			int		i = 0;
			
			SqlDataReader	dr = cls_Sys.System_Parameter_Title(i.ToString());
			if (dr != null)
			{
				// A "False" WebState writes the closing message and ends the request, so the
				// dropdowns and list are never built.
				if (dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				
				pub_WebName   = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
			}
		}
		#region 职位类别、工作地点
		protected DropDownList   ddl_JobType;
		private void Get_Mid_All()
		{
			string v_SQLStr = "Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
			SqlDataReader dr = cls_DB.ReaderRows(v_SQLStr);
			while (dr.Read())
				ddl_JobType.Items.Add(new ListItem(dr["cnName"].ToString(), dr["Mid"].ToString()));
			dr.Close();
		}
		protected DropDownList   ddl_WorkPlace;
		private void Get_Pid_All()
		{
			string v_SQLStr = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr = cls_DB.ReaderRows(v_SQLStr);
			while (dr.Read())
				ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),  dr["Pid"].ToString()));
			dr.Close();
		}
		#endregion
		
		protected DataList   lit_Person;
		protected Label      lbl_PageNo;
		protected HyperLink  hyl_First;
		protected HyperLink  hyl_Prev;
		protected HyperLink  hyl_Next;
		protected HyperLink  hyl_Last;
		protected TextBox    txt_PageNo;
		protected Button     btn_GoPage;
		private void Get_PluralityInfo()
		{
			// 获取页面传递参数
			string	str_Perid = "0";
			
			// The helper is always passed "0" here, so the whole list comes back unfiltered by
			// this page.
			DataView dv = cls_Pld.Plurality_Person_All(str_Perid);
			
			// 使用分页类
			PagedDataSource pds = new PagedDataSource();
			pds.DataSource = dv;
			pds.AllowPaging = true;
			pds.PageSize = 20;

			int CurPage = 1;
			string Temp_Str;
			if (Request.Params["PageNo"]!=null)
			{
				Temp_Str = cls_Pub.ReplaceString(Request.Params["PageNo"].ToString());
				// IsNumeric is checked before Convert.ToInt32 so that non-numeric input falls back
				// to page 1 instead of throwing. Numbers outside 1..PageCount also fall back to
				// page 1; for example, 45 rows give 3 pages, so PageNo=5 shows page 1.
				if (cls_Pub.IsNumeric(Temp_Str) && Convert.ToInt32(Temp_Str)>=1 && Convert.ToInt32(Temp_Str)<=pds.PageCount)
					CurPage = Convert.ToInt32(Temp_Str);
			}
			// The page index is zero-based, so PageNo=2 becomes index 1 and shows rows 21 to 40.
			pds.CurrentPageIndex = CurPage-1;
			
			lbl_PageNo.Text      = "共<font color=#ff0000>" + dv.Count + "</font>条 分<font color=#ff0000>" + pds.PageCount + "</font>页 | 当前第<font color=#ff0000>" + CurPage + "</font>页";
			txt_PageNo.Text		 = CurPage.ToString();
			// On the first page the First and Previous links get no URL and are greyed out; the
			// last page does the same for Next and Last.
			if (! pds.IsFirstPage)
			{
				hyl_First.NavigateUrl =Request.CurrentExecutionFilePath + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(CurPage-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}
						
			if (! pds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(CurPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + pds.PageCount;
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}
			
			lit_Person.DataSource = pds;
			lit_Person.DataBind();
			// The view is disposed only after DataBind has built the list items from it.
			dv.Dispose();
		}

		protected void Person_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Only data items are filled; header and footer items carry no row.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Sex	= (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree	= (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_WorkPlace	= (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_JobProperty	= (Label)e.Item.FindControl("lbl_JobProperty");
				
				// Positions 4, 5, 7 and 8 follow the column order of Plurality_Person_All, which
				// differs from the detail view's order.
				string	str_Sex		= ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string	str_Degree	= ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string	str_WorkPlace	= ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string	str_JobProperty	= ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

				lbl_Sex.Text		= cls_Pub.Person_Sex(str_Sex);
				lbl_Degree.Text		= cls_Sys.System_Degree_Read(str_Degree, "1");
				
				if (str_WorkPlace.Length > 0)
				{
					// The place value is two codes joined by '-', and both parts are trimmed
					// before the lookup.
					string[]	str_Place = str_WorkPlace.Split('-');
					lbl_WorkPlace.Text	= cls_Sys.System_Place_Read(str_Place[0].Trim(), str_Place[1].Trim(), "1");
				}
				lbl_JobProperty.Text	= cls_Pub.Plurality_JobProperty(str_JobProperty);
			}
		}
		#endregion

		/// <summary>
		/// Redirects to the typed page number instead of rebinding on the postback. A value that is
		/// out of range or not a number is changed to page 1 by the range check on the next
		/// request.
		/// </summary>
		protected void btn_GoPage_Click(object sender, EventArgs e)
		{
			string	str_PageNo = cls_Pub.ReplaceString(txt_PageNo.Text.ToString());
			
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + str_PageNo.ToString());
		}
		

		override protected void OnInit(EventArgs e)
		{
			
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
