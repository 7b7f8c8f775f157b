/*
 * Builds the headhunting home page for site 0 on its first request. It checks whether the site is
 * open, fills the trade and region drop-downs, and binds the latest items of two news categories,
 * the contact row, the newest headhunt jobs, the newest flagged person records and two ad strips.
 * Drop-downs are filled from readers row by row, while lists are bound to DataViews. Two handlers
 * with ItemDataBound signatures turn stored codes in job and person rows into display text,
 * relying on the column order of the matching queries.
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
	public class Index : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.DataList lit_Contact;
		protected System.Web.UI.WebControls.DataList lit_Job_New;
		protected System.Web.UI.WebControls.DataList lit_Person_New;
		protected System.Web.UI.WebControls.DataList lit_Info_1045;
		protected System.Web.UI.WebControls.DataList lit_Info_1047;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DataList lit_AdsList_185;
		protected System.Web.UI.WebControls.DataList lit_AdsList_192;

		Publics         dll = new Publics();
		Systems         dll1 = new Systems();
		Database        Dt = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Loading runs only on the first request, and postbacks do not reload the data.
			if(!Page.IsPostBack)
			{
				Param_Setting();
				Get_Trade();
				Get_WorkPlace();
				Get_Info_1045();
				Get_Info_1047();
				Get_Contact();
				Get_JobNew();
				Get_PersonNew();
				Get_Ads_1();
				Get_Ads_2();
			}
		}
		private void Param_Setting()
		{
			int Subid=0;
			Systems aa=new Systems();
			SqlDataReader dr=aa.System_Parameter_Title(Subid.ToString());
			if(dr!=null)
			{
				// The reader is closed before Response.End because End stops the page, so the
				// Close after it would not run.
				if(dr["WebState"].ToString()=="False")
				{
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
			// Only top-level places (Parentid 0) with Pid above 1000 are listed, in Orderid order.
			string Sql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr=Dt.ReaderRows(Sql);
			while(dr.Read())
			{
				ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();
		}
		private void Get_Info_1045()
		{
			string Subid="0";
			string TypeSubid="1045";
			// Takes up to eight flagged items of one category, newest first, with titles cut to 15
			// characters by SQL Left.
			string Sql="Select Top 8 Nid,Left(Title,15) As Title,TitleColor,UpdateDate From [bst_Information_Base] Where Flag=1 And TypeSubid="+TypeSubid+"  And Subid="+Subid+" Order By UpdateDate Desc";
			DataView dv=Dt.ReaderDataView(Sql);

			lit_Info_1045.DataSource = dv;     
			lit_Info_1045.DataBind();
			// DataBind has already created the list items from the view, so disposing it afterward
			// leaves the bound list intact.
			dv.Dispose();
		}
		private void Get_Info_1047()
		{
			string Subid="0";
			string TypeSubid="1047";
			string Sql="Select Top 8 Nid,Left(Title,15) As Title,TitleColor,UpdateDate From [bst_Information_Base] Where Flag=1 And TypeSubid="+TypeSubid+"  And Subid="+Subid+" Order By UpdateDate Desc";
			DataView dv=Dt.ReaderDataView(Sql);

			lit_Info_1047.DataSource = dv;     
			lit_Info_1047.DataBind();
			dv.Dispose();
		}

		private void Get_Contact()
		{
			string Subid="0";
			string Sql="Select Phone,Fax,Email From [bst_System_Parameter] Where Subid="+Subid;
			DataView dv=Dt.ReaderDataView(Sql);

			lit_Contact.DataSource = dv;     
			lit_Contact.DataBind();
			dv.Dispose();
		}
		private void Get_JobNew()
		{
			// Column order matters here, because Job_New_ItemDataBound reads WorkPlace by position
			// 3 of this select list.
			string Sql="Select Top 8 Heaid,Left(JobName,16) As JobName,Left(CompanyName,16) As CompanyName,WorkPlace,YearPay,UpdateDate From [bst_Headhunt_Job] Order By UpdateDate Desc";
			DataView dv=Dt.ReaderDataView(Sql);

			lit_Job_New.DataSource = dv;     
			lit_Job_New.DataBind();
			dv.Dispose();
		}

		protected void Job_New_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only normal and alternating
			// items are processed.
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label Lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace");
				string tmpWorkPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				if(tmpWorkPlace.Length>0)
				{
					// WorkPlace is expected as two codes joined by '-'. For example, "12 - 34"
					// gives "12" and "34" after Trim, and System_Place_Read turns them into the
					// label text. An empty value leaves the label unchanged.
					string[] tempWorkPlace=tmpWorkPlace.Split('-');
					Lbl_WorkPlace.Text=dll1.System_Place_Read(tempWorkPlace[0].Trim(),tempWorkPlace[1].Trim(),"1");
				}
			}
		}

		private void Get_Ads_1()
		{
			string Sql;
			string Subid=0.ToString();
			// Ads show only while today lies between BeginDate and EndDate by calendar day. With
			// BeginDate yesterday and EndDate today, the two Datediff values are 1 and 0, so the
			// ad passes both tests.
			Sql="Select Top 30 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=6 And AdWidth=185 And AdHeight=47 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+Subid+" Order By Orderid Asc";	
			DataView dv=Dt.ReaderDataView(Sql);

			lit_AdsList_185.DataSource = dv;     
			lit_AdsList_185.DataBind();
			dv.Dispose();
		}
		private void Get_Ads_2()
		{
			string Sql;
			string Subid=0.ToString();
			// Uses the same date window as Get_Ads_1, but for the 192 by 47 slot and at most ten
			// ads.
			Sql="Select Top 10 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=6 And AdWidth=192 And AdHeight=47 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+Subid+" Order By Orderid Asc";	
			DataView dv=Dt.ReaderDataView(Sql);

			lit_AdsList_192.DataSource = dv;     
			lit_AdsList_192.DataBind();
			dv.Dispose();
		}
		private void Get_PersonNew()
		{
			// The ItemArray positions in Person_New_ItemDataBound follow this select list: Sex 3,
			// Degree 4, WorkYears 5, WishJob 6, WishWorkPlace 7. The inner joins drop any advance
			// row that lacks an account or basic record.
			string Sql="Select Top 8 d.Advid,a.Perid,b.RealName,b.Sex,b.Degree,d.WorkYears,d.WishJob,d.WishWorkPlace,d.UpdateDate From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Inner Join [bst_Person_Basic] As b On d.Perid=b.Perid Where d.Flag=1 Order By d.UpdateDate Desc";
			DataView dv=Dt.ReaderDataView(Sql);
			
			lit_Person_New.DataSource = dv;     
			lit_Person_New.DataBind();
			dv.Dispose();
		}
		protected void Person_New_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label Lbl_Sex=(Label)e.Item.FindControl("lbl_Sex");
				Label Lbl_Degree=(Label)e.Item.FindControl("lbl_Degree");
				Label Lbl_WorkYears=(Label)e.Item.FindControl("lbl_WorkYears");
				Label Lbl_WishJob=(Label)e.Item.FindControl("lbl_WishJob");
				Label Lbl_WishWorkPlace=(Label)e.Item.FindControl("lbl_WishWorkPlace");
				
				string mySex=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string myDegree=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string myWorkYears=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string myWishJob=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string myWishWorkPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				
				Lbl_Sex.Text=dll.Person_Sex(mySex);
				Lbl_Degree.Text=dll1.System_Degree_Read(myDegree,"1");
				Lbl_WorkYears.Text=dll.Public_WorkYears(myWorkYears);
				
				// DBNull converts to an empty string, so this test and the length test both skip
				// empty or null columns.
				if(myWishJob!=System.DBNull.Value.ToString() && myWishJob.Length>0)
				{
					// Only the first '|'-separated entry is shown. For example, "3-12|5-7" gives
					// "3-12", and then "3" and "12" are passed to System_JobType_Read.
					string[] tmpWishJob=myWishJob.Split('|');
					string[] tempWishJob=tmpWishJob[0].Split('-');
					Lbl_WishJob.Text=dll1.System_JobType_Read(tempWishJob[0],tempWishJob[1],"1");
				}
				
				if(myWishWorkPlace!=System.DBNull.Value.ToString() && myWishWorkPlace.Length>0)
				{
					// The wished work place follows the same rule: the first '|' entry is split on
					// '-' into the two codes for System_Place_Read.
					string[] tmpWishWorkPlace=myWishWorkPlace.Split('|');
					string[] tempWorkPlace=tmpWishWorkPlace[0].Split('-');
					Lbl_WishWorkPlace.Text=dll1.System_Place_Read(tempWorkPlace[0],tempWorkPlace[1],"1");
				}
			}
		}
	} 
}
