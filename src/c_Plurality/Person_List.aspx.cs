/*
 * Lists all active part-time postings of the session's subsite, 20 to a page, with the page number
 * carried in the PageNo query parameter. After the same site check and drop-down filling as the
 * other job pages, Get_JobList pages the view from Plurality_Company_All and sets the pager label
 * and links. Job_ItemDataBound turns the coded work place and job property into text.
 * btn_GoPage_Click only redirects with the typed number, and the next load checks it.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
 
namespace DranoVio.c_Plurality
{ 
	public class Person_List:Page
	{ 
		public string pub_WebName;
		public string pub_Subid;
        public string pub_WebDomain;			 

		protected System.Web.UI.WebControls.DataList lit_Job;
 
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.TextBox txt_Key;

		/// <summary>
		/// Pager controls, set by Get_JobList on every first load.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;

		 
		Publics BLL_Pub=new Publics();
		Systems BLL_Sys=new Systems();
		Database BLL_Db=new Database();
		PluralityDB BLL_Plural=new PluralityDB(); 
 
		/// <summary>
		/// The loaders, including paging, run only on non-postback requests, so each page change
		/// arrives as a new GET with PageNo.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null)
			{ 
				Response.Redirect("../Index.aspx");
			}
			else
			{  
				pub_Subid=Session["Subid"].ToString();

				if (!this.Page.IsPostBack)
				{ 
					Read_System();
					Get_JobType();
					Get_WorkPlace();
					Get_JobList();
				}
			}
		}

		 
		private void Read_System()
		{ 
			Systems Sys=new Systems(); 
			SqlDataReader dr=Sys.System_Parameter_Title(pub_Subid);
			if (dr!=null)
			{
				// A WebState of False writes CloseInfo and ends the request before the name and
				// domain are read.
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}

				pub_WebName=dr["WebName"].ToString(); 
                pub_WebDomain = dr["WebDomain"].ToString(); 

				dr.Close();
			} 

		}



		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
 
		private void Get_JobType()
		{ 
			string strSql="Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
			SqlDataReader dr=BLL_Db.ReaderRows(strSql);
			while(dr.Read())
			{
				ddl_JobType.Items.Add(new ListItem(dr["cnName"].ToString(),dr["Mid"].ToString()));
			} 
			dr.Close();
		}


		private void Get_WorkPlace()
		{ 
			string strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr=BLL_Db.ReaderRows(strSql);
			while(dr.Read())
			{
				ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			} 
			dr.Close();
		}

		
		 
		/// <summary>
		/// The full result is loaded and PagedDataSource picks out the current page, so each
		/// request reads every active posting of the subsite.
		/// </summary>
		private void Get_JobList()
		{ 			
			string pub_Subid=this.pub_Subid;
			DataView dv=BLL_Plural.Plurality_Company_All(pub_Subid);
			PagedDataSource ps=new PagedDataSource();
			ps.DataSource=dv; 
			ps.AllowPaging=true;
			ps.PageSize=20;
			int currentPage=1;
			if (Request.Params["PageNo"]!=null)
			{
				string pageno=BLL_Pub.ReplaceString(Request.Params["PageNo"].ToString());
				// A PageNo is used only when it is numeric and from 1 to PageCount. Otherwise page
				// 1 is shown; for example, with 45 rows there are 3 pages, so PageNo=5 shows page
				// 1.
				if (BLL_Pub.IsNumeric(pageno)&&Convert.ToInt32(pageno)>=1 &&Convert.ToInt32(pageno)<=ps.PageCount) 
					currentPage=Convert.ToInt32(pageno);
			}
			// PagedDataSource counts pages from zero while PageNo counts from one.
			ps.CurrentPageIndex=currentPage-1;
			lbl_PageNo.Text="共<font color=#ff0000>" + dv.Count.ToString() +"</font>条 分<font color=#ff0000>" + ps.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>"+ currentPage.ToString() +"</font>页";
			txt_PageNo.Text=currentPage.ToString(); 
			// On the first page First and Prev get no URL and are greyed out, and on the last page
			// the same happens to Next and Last. The links carry only PageNo.
			if (!ps.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath+ "?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath+ "?PageNo=" + Convert.ToString(currentPage - 1);
			}
			else 
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			if (!ps.IsLastPage)
			{ 
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(currentPage + 1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath + "?PageNo=" + ps.PageCount.ToString();
			}
			else 
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			lit_Job.DataSource=ps; 
			lit_Job.DataBind();
			dv.Dispose();
			 
		}

		
		protected void Job_ItemDataBound(object sender, DataListItemEventArgs e)  
		{  
			if (e.Item.ItemType==ListItemType.AlternatingItem||e.Item.ItemType==ListItemType.Item)
			{      
				Label lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_JobProperty=(Label)e.Item.FindControl("lbl_JobProperty");

				// Indexes 5 and 6 must match the WorkPlace and JobProperty positions in
				// Plurality_Company_All's columns. A WorkPlace with no '-' makes index 1 below
				// throw.
				string pub_WorkPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString(); 
				string pub_JobProperty=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();  
				
				if (pub_WorkPlace.Length>0)
				{ 
					string[] pub_Pid=pub_WorkPlace.Split('-');
					lbl_WorkPlace.Text=BLL_Sys.System_Place_Read(pub_Pid[0].Trim(),pub_Pid[1].Trim(),"1");
				} 
				lbl_JobProperty.Text=BLL_Pub.Plurality_JobProperty(pub_JobProperty);

			}
		} 
  
		 
		/// <summary>
		/// The typed value is not checked here. It is passed through ReplaceString into the URL,
		/// and Get_JobList falls back to page 1 when it is out of range or not numeric.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string pagename=BLL_Pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pagename.ToString());
		}

	}
}
