/*
 * Shows one part-time job posting, chosen by the Pluid request parameter, for the subsite id held
 * in the session. Read_System loads the site name and domain or ends the request when the site is
 * closed. Read_Plurality looks up the posting, counts the visit and binds its details, or
 * redirects to the error page. The job-type and work-place drop-downs are filled and the eight
 * newest active postings are bound. Plurality_ItemDataBound turns the coded fields of the detail
 * row into display text.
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
	public class Person_Detail:Page
	{   
		public string pub_WebName;
		public string pub_Subid;
        public string pub_WebDomain;
		/// <summary>
		/// Name of the shown posting, set by Read_Plurality once an active posting is found.
		/// </summary>
		public string pub_JobName;

		protected System.Web.UI.WebControls.DataList lit_Plurality;
		protected System.Web.UI.WebControls.DataList lit_Plurality_New;
		
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.TextBox txt_Key;
		
		Publics BLL_Pub=new Publics();
		Systems BLL_Sys=new Systems();
		Database BLL_Db=new Database();
		PluralityDB BLL_Plural=new PluralityDB();

 
 
		/// <summary>
		/// Read_System runs before Read_Plurality, so a closed site ends the request before the
		/// visit count is raised.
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
					Read_Plurality();
					Get_JobType();
					Get_WorkPlace();					
					Get_JobNew();
				}
			}
		} 

    
		private void Read_System()
		{ 
			Systems Sys=new Systems(); 
			SqlDataReader dr=Sys.System_Parameter_Title(pub_Subid);
			if (dr!=null)
			{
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
		
		
		private void Read_Plurality()
		{ 
			string strSql; 
			// Stays "0" when Pluid is missing or fails IsNumeric. The value is then cleaned with
			// ReplaceString.
			string pub_Pluid="0";

			if (Request.Params["Pluid"]!=null)
				if (BLL_Pub.IsNumeric(Request.Params["Pluid"].ToString()))
					pub_Pluid=BLL_Pub.ReplaceString(Request.Params["Pluid"].ToString()); 

			long pluidValue;
			// Re-parsing as a long means only a plain integer is added to the SQL. For example,
			// "0042" becomes "42", and a value that does not parse, such as one too large for a
			// long, becomes "0".
			if (long.TryParse(pub_Pluid, out pluidValue))
				pub_Pluid=pluidValue.ToString();
			else
				pub_Pluid="0";
			
            // Applies the same active rule as the list pages (JobFlag 1, and ValidityDays 0 or not
            // yet used up) but with no subsite filter.
            strSql = "Select p.JobName From [bst_Company_Plurality] As p Inner Join [bst_Company_Account] As a On p.Comid=a.Comid Where p.JobFlag=1 And (ValidityDays=0 or DateDiff(d,CreateDate,Getdate())<=ValidityDays) And Pluid=" + pub_Pluid.ToString(); 
			    
			SqlDataReader dr=BLL_Db.ReaderRow(strSql);
			// A null reader is handled as no active posting with this Pluid, which leads to the
			// redirect in the else branch.
			if (dr!=null)
			{
				pub_JobName=dr["JobName"].ToString();	
				
				// The visit count goes up only for a found, active posting, and once per first
				// load, since postbacks skip Read_Plurality.
				strSql="Update [bst_Company_Plurality] Set VisitNum=VisitNum+1 Where Pluid=" + pub_Pluid.ToString(); 				
				BLL_Db.UpdateData(strSql); 			
				DataView dv=BLL_Plural.Plurality_Company_Detail(pub_Pluid.ToString()); 
				lit_Plurality.DataSource=dv; 
				lit_Plurality.DataBind();
				dv.Dispose();  

				dr.Close();   
			}
			else
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1002&PrevUrl=../Person/");
			}
		
		}
		
		 
		protected void Plurality_ItemDataBound(object sender, DataListItemEventArgs e)  
		{   
			if (e.Item.ItemType==ListItemType.AlternatingItem||e.Item.ItemType==ListItemType.Item)
			{      
				Label lbl_JobType=(Label)e.Item.FindControl("lbl_JobType");
				Label lbl_JobProperty=(Label)e.Item.FindControl("lbl_JobProperty");
				Label lbl_EndDate=(Label)e.Item.FindControl("lbl_EndDate");
				Label lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_JobDesc=(Label)e.Item.FindControl("lbl_JobDesc");
 
				// Indexes 5, 6, 8, 9, 10 and 14 follow the column order of the view returned by
				// Plurality_Company_Detail, so they must change if its columns move.
				string pub_JobType=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();  
				string pub_JobProperty=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString(); 
				string pub_CreateDate=((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString(); 
				string pub_ValidityDays=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				
				string pub_WorkPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString(); 
				string pub_JobDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				
				lbl_JobType.Text=BLL_Sys.System_Plurality_Read(pub_JobType,"1");
				lbl_JobProperty.Text=BLL_Pub.Plurality_JobProperty(pub_JobProperty);
				// A ValidityDays of "0" shows the long-term label. Otherwise the end date is
				// CreateDate plus ValidityDays, for example 30 days after the creation day.
				if (pub_ValidityDays=="0") 
				  lbl_EndDate.Text="长期有效";
				else 
					lbl_EndDate.Text=Convert.ToDateTime(pub_CreateDate).AddDays(Convert.ToInt32(pub_ValidityDays)).ToShortDateString() ; 
				
				if (pub_WorkPlace.Length>0)
				{ 
					string[] pub_Pid=pub_WorkPlace.Split('-');
					// Expects two ids joined by '-'. A non-empty value with no '-' makes index 1
					// throw.
					lbl_WorkPlace.Text=BLL_Sys.System_Place_Read(pub_Pid[0].Trim(),pub_Pid[1].Trim(),"1");
				} 
				
				if (pub_JobDesc.Length>0)
				{
					// The text is encoded before the tags are added, so the inserted <br> and
					// &nbsp; stay markup while any markup in the description itself is shown as
					// text.
					pub_JobDesc=HttpUtility.HtmlEncode(pub_JobDesc);
					pub_JobDesc=pub_JobDesc.Replace("\n","<br>");
					pub_JobDesc=pub_JobDesc.Replace(" ","&nbsp;"); 
					lbl_JobDesc.Text=pub_JobDesc;
				}
				
			}
		}   
		 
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
		
		
		private void Get_JobNew()
		{ 
			string strSql;
			string sqlSubid=pub_Subid;
			
			// Lists the eight most recently updated active postings of this subsite, with names
			// cut to 15 characters.
			strSql="Select Top 8 p.Pluid,Left(p.JobName,15) As JobName,p.UpdateDate From [bst_Company_Plurality] As p Inner Join [bst_Company_Account] As a On p.Comid=a.Comid Where a.Subid=" + sqlSubid + " And p.JobFlag=1 And (ValidityDays=0 or DateDiff(d,CreateDate,Getdate())<=ValidityDays) Order By p.UpdateDate Desc"; 
			DataView dv=BLL_Db.ReaderDataView(strSql);	 
			lit_Plurality_New.DataSource=dv; 
			lit_Plurality_New.DataBind();
			dv.Dispose();
			 
		}
 
 
	}
}
