/*
 * Builds the headhunt job listing page for site 0 on its first request. It checks whether the site
 * is open, fills the trade and region drop-downs, and binds one ad and the fifteen newest headhunt
 * jobs. As each job row is bound, its stored work-place codes are turned into text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Headhunt
{
	public class Job : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DataList lit_Job_New;
		protected System.Web.UI.WebControls.DataList lit_AdsList_770;

		Publics         dll = new Publics();
		Systems         dll1 = new Systems();
		Database        Dt = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Data is loaded only on the first request, and postbacks do not reload it.
			if(!Page.IsPostBack)
			{
				Param_Setting();
				Get_Trade();
				Get_WorkPlace();
				Get_Ads();
				Get_JobNew();
			}
		}

		private void Param_Setting()
		{
			int Subid=0;
			Systems aa=new Systems();
			SqlDataReader dr=aa.System_Parameter_Title(Subid.ToString());
			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					// The reader is closed before Response.End, which stops the page, so the later
					// Close would not be reached.
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}

				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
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
		private void Get_Trade()
		{
			string Sql="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr=Dt.ReaderRows(Sql);
			while(dr.Read())
			{
				ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			}
			dr.Close();
		}
		 
		private void Get_WorkPlace()
		{
			string Sql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr=Dt.ReaderRows(Sql);
			while(dr.Read())
			{
				ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();
		}

		private void Get_JobNew()
		{
			// WorkPlace must stay the fourth column, since Job_New_ItemDataBound reads it by
			// position 3.
			string Sql="Select Top 15 Heaid,Left(JobName,16) As JobName,Left(CompanyName,16) As CompanyName,WorkPlace,YearPay,UpdateDate From [bst_Headhunt_Job] Order By UpdateDate Desc";
			DataView dv=Dt.ReaderDataView(Sql);

			lit_Job_New.DataSource = dv;     
			lit_Job_New.DataBind();
			dv.Dispose();
		}

		protected void Job_New_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label Lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace");
				string tmpWorkPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				// An empty WorkPlace leaves the label unchanged. Otherwise the value is split on
				// '-', so "12-34" gives "12" and "34", which are trimmed and passed to
				// System_Place_Read.
				if(tmpWorkPlace.Length>0)
				{
					string[] tempWorkPlace=tmpWorkPlace.Split('-');
					Lbl_WorkPlace.Text=dll1.System_Place_Read(tempWorkPlace[0].Trim(),tempWorkPlace[1].Trim(),"1");
				}
			}
		}

		private void Get_Ads()
		{
			string Sql;
			string Subid=0.ToString();
			// Only the first active ad for the 770 by 90 slot is taken. Active means BeginDate on
			// or before today and EndDate on or after today, counted in whole days.
			Sql="Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=7 And AdWidth=770 And AdHeight=90 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+Subid+" Order By Orderid Asc";	
			DataView dv=Dt.ReaderDataView(Sql);

			lit_AdsList_770.DataSource = dv;     
			lit_AdsList_770.DataBind();
			// DataBind has already built the items, so the view is no longer needed.
			dv.Dispose();
		}
	} 
}
