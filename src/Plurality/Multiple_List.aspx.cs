/*
 * Builds the public part-time page: job-type and province dropdowns, one 770x90 banner ad, and the
 * 15 most recently updated approved part-time seeker entries. Page_Load fills all of these once,
 * on the first request, after the site settings are loaded. Person_ItemDataBound turns each listed
 * row's stored sex, degree, place and job-property codes into display text through bll000002 and
 * bll000004.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Security ;
using DranoVio.Components;

namespace DranoVio.Plurality
{
	public class Company : System.Web.UI.Page
	{
        public string pub_WebName;
        public string pub_WebDomain;
	    
		protected System.Web.UI.WebControls.DataList lit_Person;
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.TextBox txt_Key;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;		
		protected System.Web.UI.WebControls.DataList lit_AdsList_770;

		Publics bll000002 = new Publics();
		Systems bll000004 = new Systems();
		Database bll000001 = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.Page.IsPostBack)
			{
			    System_Parameter_Title();
				ddl_Job_Type();
				ddl_Work_Place();
				
				///显示兼职招聘广告
				Search_Ads_770();
				
				Search_Plurality();
			}
		}

        #region 载入系统设置
        public void System_Parameter_Title()
        {
            int Mid = 0;
            Systems bll00064 = new Systems();
            // A WebState of "False" writes CloseInfo and ends the response before any dropdown or
            // list is filled.
            SqlDataReader dr = bll00064.System_Parameter_Title(Mid.ToString());
            if (dr!=null)
            {
                if (dr["WebState"].ToString()=="False")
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
        #endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
        
		#region 显示职位类型
		public void ddl_Job_Type()
		{
			// Each item shows cnName and carries Mid as its value, in Orderid order.
			string sql="Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
			SqlDataReader dr = bll000001.ReaderRows(sql);
			while (dr.Read())
				ddl_JobType.Items.Add(new ListItem(dr["cnName"].ToString(),dr["Mid"].ToString()));
			dr.Close();
		}
		#endregion

		#region 显示省市地名
		public void ddl_Work_Place()
		{
			// Only top-level places (Parentid 0) with Pid above 1000 are offered.
			string sql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr = bll000001.ReaderRows(sql);
			while (dr.Read())
				ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			dr.Close();
		}
		#endregion

		#region 显示兼职招聘广告
		public void Search_Ads_770()
		{
			string strSubid="0";
			string sql;
			// The ad must be running today, with both date ends included; e.g. EndDate of today
			// gives Datediff 0 and is shown, EndDate of yesterday gives 1 and is left out. Only
			// the lowest Orderid match is used.
			sql="Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=10 And AdWidth=770 And AdHeight=90 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+ strSubid +" Order By Orderid Asc";
			
			DataView dv = bll000001.ReaderDataView(sql);
			lit_AdsList_770.DataSource=dv;
			lit_AdsList_770.DataBind();
			dv.Dispose();
		}
		#endregion

		#region 载入简历列表
		public void Search_Plurality()
		{
			// Entries must have Flag 1 and still be valid, where ValidityDays 0 means they never
			// expire; JobName is cut to 16 characters.
			string sql = "Select Top 15 p.Pluid,a.Perid,a.Username,b.RealName,b.Sex,b.Degree,Left(p.JobName,16) As JobName,p.WorkPlace,p.JobProperty,p.CreateDate,p.UpdateDate From [bst_Person_Plurality] As p Inner Join [bst_Person_Account] As a On p.Perid=a.Perid Inner Join [bst_Person_Basic] As b On p.Perid=b.Perid Where p.Flag=1 And (p.ValidityDays=0 or DateDiff(d,p.CreateDate,Getdate())<=p.ValidityDays) Order By p.UpdateDate Desc";

			DataView dv = bll000001.ReaderDataView(sql);
			lit_Person.DataSource=dv;
			lit_Person.DataBind();
			dv.Dispose();
		}
		#endregion

		#region 兼职求职详细内容
		protected void Person_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_JobProperty = (Label)e.Item.FindControl("lbl_JobProperty");

				// Positions 4, 5, 7 and 8 match Sex, Degree, WorkPlace and JobProperty in
				// Search_Plurality's select list, so reordering those columns changes what is
				// shown.
				string Sex = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string Degree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string WorkPlace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string JobProperty = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

				lbl_Sex.Text=bll000002.Person_Sex(Sex);
				lbl_Degree.Text=bll000004.System_Degree_Read(Degree,"1");

				if (WorkPlace.Length > 0)
				{
					// WorkPlace must be one "a-b" pair, e.g. "12 - 34" is trimmed to "12","34";
					// unlike the urgent list, no '|' split is made.
					string[] strWorkPlace=WorkPlace.Split('-');
					lbl_WorkPlace.Text=bll000004.System_Place_Read(strWorkPlace[0].Trim(),strWorkPlace[1].Trim(),"1");
				}

				lbl_JobProperty.Text=bll000002.Plurality_JobProperty(JobProperty);
			}
		}
		#endregion
	}
}
