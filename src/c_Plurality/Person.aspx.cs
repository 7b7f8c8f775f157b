/*
 * Shows the start page of one subsite's part-time job listings, with the subsite id taken from the
 * session. Read_System loads the site name and domain, or ends the request with the closed-site
 * message. The next steps fill the job-type and work-place drop-downs, bind one banner ad and bind
 * the 15 most recently updated active postings. Job_ItemDataBound then turns each row's coded work
 * place and job property into display text through the Systems and Publics helpers.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
 
namespace DranoVio.c_Plurality
{
	public class Person:Page
	{ 
		/// <summary>
		/// Set by Read_System from the subsite's parameter row; stays null when no row comes back.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Subsite id copied from the session in Page_Load before any loader runs; the ad and job
		/// queries are filtered by it.
		/// </summary>
		public string pub_Subid;
        public string pub_WebDomain;

		protected System.Web.UI.WebControls.DataList lit_Job;
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.TextBox txt_Key;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DataList lit_AdsList_770;
  
		Publics BLL_Pub=new Publics();
		Systems BLL_Sys=new Systems();
		Database BLL_Db=new Database();
 
		/// <summary>
		/// With no Subid in session the request is redirected and nothing is loaded. The loaders
		/// run only on the first request, not on postbacks.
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
                    Get_Ads();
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
				// A WebState of False writes CloseInfo and Response.End stops the request, so the
				// name and domain below are not read.
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}

				pub_WebName=dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();

				// The reader is closed here when the site is open; when the site is closed, it is
				// closed before Response.End leaves.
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

		/// <summary>
		/// Hooks Page_Load to the Load event; without this line the page loads and binds nothing.
		/// </summary>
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
 
 
		private void Get_Ads()
		{
			// Takes the first ad by Orderid for this subsite, sized 770 by 90, whose BeginDate is
			// today or earlier and whose EndDate is today or later.
			string strSql = "Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=9 And AdWidth=770 And AdHeight=90 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + pub_Subid + " Order By Orderid Asc";
            DataView dv = BLL_Db.ReaderDataView(strSql);
			lit_AdsList_770.DataSource = dv;
			lit_AdsList_770.DataBind();	
			dv.Dispose();
		}
		
		
		 
		private void Get_JobList()
		{  
			string strSql;
            string sqlSubid = pub_Subid;
            // A posting counts as active when JobFlag is 1 and ValidityDays is 0 or not yet used
            // up. For example, one created 10 days ago with ValidityDays 7 is left out. Company
            // and job names are cut to 16 characters.
            strSql = "Select Top 15 p.Pluid,a.Comid,a.Username,Left(a.CompanyName,16) As CompanyName,Left(p.JobName,16) As JobName,p.WorkPlace,p.JobProperty,p.CreateDate,p.UpdateDate From [bst_Company_Plurality] As p Inner Join [bst_Company_Account] As a On p.Comid=a.Comid Where a.Subid=" + sqlSubid + " And p.JobFlag=1 And (ValidityDays=0 or DateDiff(d,CreateDate,Getdate())<=ValidityDays) Order By p.UpdateDate Desc";

            DataView dv = BLL_Db.ReaderDataView(strSql);	
			lit_Job.DataSource=dv; 
			lit_Job.DataBind();
			dv.Dispose();
			 
		}



		protected void Job_ItemDataBound(object sender, DataListItemEventArgs e)  
		{  
			if (e.Item.ItemType==ListItemType.AlternatingItem||e.Item.ItemType==ListItemType.Item)
			{      
				Label lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_JobProperty=(Label)e.Item.FindControl("lbl_JobProperty");

				// Indexes 5 and 6 are WorkPlace and JobProperty in the column order of
				// Get_JobList's select, so reordering those columns changes what is read here.
				string pub_WorkPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString(); 
				string pub_JobProperty=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();  
				
				if (pub_WorkPlace.Length>0)
				{ 
					// WorkPlace holds two ids joined by '-', and both are passed to
					// System_Place_Read. A non-empty value with no '-' has no second part, so
					// index 1 throws.
					string[] pub_Pid=pub_WorkPlace.Split('-');
					lbl_WorkPlace.Text=BLL_Sys.System_Place_Read(pub_Pid[0].Trim(),pub_Pid[1].Trim(),"1");
				} 
				lbl_JobProperty.Text=BLL_Pub.Plurality_JobProperty(pub_JobProperty);

			}
		} 
 
	}
}
