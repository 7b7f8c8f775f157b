/*
 * Builds a browse-by-category page. On the first GET it stops if the site is closed, then binds
 * three DataLists to top-level job types, all trades and top-level places, each row carrying
 * Chinese and English names for the markup.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.Person
{
	/// <summary>
	/// PerClassSearch 的摘要说明。
	/// </summary>
	public class ClassSearch : System.Web.UI.Page
	{
		public string pub_WebName;

		protected System.Web.UI.WebControls.DataList lit_Search_JobType;
		protected System.Web.UI.WebControls.DataList lit_Search_Trade;
		protected System.Web.UI.WebControls.DataList lit_Search_Place;
		
		DranoVio.Components.Publics sp = new DranoVio.Components.Publics();
		DranoVio.Components.Database sp2 = new DranoVio.Components.Database();
		DranoVio.Components.PersonDB spp = new DranoVio.Components.PersonDB();

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Lists are bound only on the first request; on a postback the DataLists rebuild from
			// ViewState.
			if(!this.Page.IsPostBack)
			{
				Is_Check_Setting();

				this.TypeJobType_DB();

				this.TypeTrade_DB();

				this.TypeWorkPlace_DB();
			}
		}

		#region ## 是否开启检测 ##
		/// <summary>
		/// 检测是否开启系统
		/// </summary>
		private void Is_Check_Setting()
		{
			int ParameterID=0;
			DranoVio.Components.Systems aC10 = new DranoVio.Components.Systems();
			//'调出系统参数	
			SqlDataReader dr;
			dr = aC10.System_Parameter_Title(ParameterID.ToString());
			if(dr!=null)
			{
				if(dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());

					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
			
				dr.Close();
			}
		}

		#endregion

		#region ## 职能类别 ####
		/// <summary>
		/// 分类
		/// </summary>
		void TypeJobType_DB()
		{
			#region 调用列表
			// Parentid 0 keeps only top-level job types, and Jid>1000 drops rows with Jid up to
			// 1000, including the Jid 1000 row that AdvanceSearch shows under a fixed label.
			string sql = "Select Jid,cnJobName,enJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			DataView dv = sp2.ReaderDataView(sql); 

			//绑定DataList控件

			this.lit_Search_JobType.DataSource = dv; 
			this.lit_Search_JobType.DataBind(); 

			// Dispose follows DataBind, which has already built the list items from the view.
			dv.Dispose(); 

			#endregion
		}
		#endregion

		#region ## 行业类型 ####
		/// <summary>
		/// 行业类型
		/// </summary>
		void TypeTrade_DB()
		{
			// Trades are not filtered, so every row appears, in Orderid order.
			string sql = "Select Tid,cnName,enName From [bst_System_Trade] Order By Orderid Asc";
            DataView dv = sp2.ReaderDataView(sql); 

			//绑定DataList控件

			this.lit_Search_Trade.DataSource = dv; 
			this.lit_Search_Trade.DataBind(); 

			dv.Dispose(); 
		}
		#endregion

		#region ## 工作地区 ####
		/// <summary>
		/// 工作地区
		/// </summary>
		void TypeWorkPlace_DB()
		{
			//省市(一级类)
			string sql = "Select Pid,cnPlaceName,enPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            // The query above keeps only top-level places with Pid above 1000, the same rule as
            // the job-type list.
            DataView dv = sp2.ReaderDataView(sql); 

			//绑定DataList控件

			this.lit_Search_Place.DataSource = dv; 
			this.lit_Search_Place.DataBind(); 

			dv.Dispose(); 
		}
		#endregion
	}
}
