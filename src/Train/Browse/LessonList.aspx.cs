/*
 * Renders the lesson list of one training plan, twenty rows per page. On a first request Page_Load
 * checks the site parameters, which can end the response with a closing notice. GetTrainDetail
 * then reads the plan named by the Traid query value and passes that value on to GetLessonList.
 * GetLessonList wraps the lesson rows in a PagedDataSource, clamps the PageNo query value into the
 * page range, fills the page labels and navigation links, and binds the list.
 * LessonList_ItemDataBound then fills in each row's running number, property text and place name.
 */
namespace DranoVio.Train.Browse
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;
	using Discuz.Forum;

	public class LessonList : System.Web.UI.Page
	{
		DranoVio.Components.Publics		integerPublic = new Publics();
		DranoVio.Components.Database		integerData = new Database();
		DranoVio.Components.Systems		integerSystem = new Systems();
		DranoVio.Components.TrainDB       integerTrain = new TrainDB();

		public string pub_WebName;
		public string pub_WebDomain;

		public string pub_TrainName; 
		public string pub_Traid;

		protected System.Web.UI.WebControls.DataList lit_TrainDetail;
		protected System.Web.UI.WebControls.DataList lit_LessonList;

		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The loading runs only on the first request; on a postback none of it runs, so the
			// pub_ fields stay unset.
			if (!this.Page.IsPostBack)
			{
				this.GetWebParameter();
				this.GetTrainDetail();
			}
		}

		private void GetWebParameter()
		{
			int ID = 0;
			System.Data.SqlClient.SqlDataReader dr;
			DranoVio.Components.Systems	integerSystem = new Systems();
			dr = integerSystem.System_Parameter_Title( ID.ToString() );
			if (dr != null)
			{
				// When WebState reads "False", the closing text is written and Response.End stops
				// the request, so the site fields below are never set.
				if( dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				this.pub_WebName  = dr["WebName"].ToString();   
				this.pub_WebDomain= dr["WebDomain"].ToString();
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


		/// <summary>
		/// 取得培训方案的详细资料
		/// </summary>
		private void GetTrainDetail()
		{
			// "0" is the fallback when Traid is missing or not numeric, so the query then asks for
			// plan 0.
			string Traid="0";
						
			if ((Request.Params["Traid"]!=null)&&(integerPublic.IsNumeric(Request.Params["Traid"].ToString())))
				Traid= integerPublic.ReplaceString(Request.Params["Traid"].ToString());

			string SQL;

			SQL = "Select Traid,Username,TrainName ";
			SQL = SQL + " From [bst_Train_Account] ";
			SQL = SQL + " Where Traid=" + Traid.ToString()  ;
			
			System.Data.SqlClient.SqlDataReader dr;
			dr=integerData.ReaderRow(SQL);
			if(dr !=null)
			{
				this.pub_Traid = dr["Traid"].ToString();
				
				this.pub_TrainName = dr["TrainName"].ToString();  

				dr.Close();

				// Lessons are loaded only once the plan row was found; an unknown plan goes to the
				// error page instead.
				GetLessonList(Traid);
			}
			else
			{
				Response.Redirect("../../Public/Error.aspx?Param=6001&Prevurl=../../");
			}	
		}
		
		/// <summary>
		/// 取得课程详细清单
		/// </summary>
		/// <param name="iTraid">培训方案编号</param>
		private void GetLessonList(string iTraid)
		{
			DataView tempDataView;
			
			tempDataView=integerTrain.Train_Browse_LessonList( iTraid );
        
			// The view is split into pages of 20. For example, 45 lessons give a PageCount of 3.
			PagedDataSource tempPage=new PagedDataSource();

			tempPage.DataSource = tempDataView ;
			tempPage.AllowPaging = true;
			tempPage.PageSize = 20;

			int CurrentPage;
			if (Request.Params["PageNo"]!=null)
			{
				if ((Request.Params["PageNo"].ToString()!="")&&(integerPublic.IsNumeric(Request.Params["PageNo"].ToString())))
					CurrentPage = Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					CurrentPage =1;
			}
			else
				CurrentPage =1;

			// The upper clamp comes first, so if PageCount is 0 the lower clamp still leaves page
			// 1. For example, PageNo=9 with 3 pages shows page 3, and PageNo=0 shows page 1.
			if (CurrentPage > tempPage.PageCount)
				CurrentPage = tempPage.PageCount;
			if (CurrentPage < 1)
				CurrentPage = 1;

			// CurrentPageIndex is zero-based, so page 1 is index 0.
			tempPage.CurrentPageIndex = CurrentPage-1; 

			lbl_Page.Text = "课程："+ tempDataView.Count + " 条，共 " + tempPage.PageCount + " 页";
			// The number sits between literal angle brackets, so page 3 shows as <3> with a bold
			// digit.
			lbl_CutPage.Text = "<<b>" + CurrentPage + "</b>>";

			// A link gets a URL only when the shown page is not the first or not the last one;
			// otherwise it keeps whatever its markup gives it. Each URL repeats Traid so that the
			// next request reloads the same plan.
			if (!tempPage.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + iTraid.ToString()  + "&PageNo=1";
				hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + iTraid.ToString()  + "&PageNo=" + Convert.ToString(CurrentPage-1);
			}
			if (!tempPage.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + iTraid.ToString() + "&PageNo=" + Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + iTraid.ToString() + "&PageNo=" + tempPage.PageCount;		
			}
		
			lit_LessonList.DataSource = tempPage;
			lit_LessonList.DataBind();			
            
			// The view is disposed only after DataBind has built the list items from it.
			tempDataView.Dispose();
		}

		
		protected void LessonList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator rows carry no data item, so only item and alternating
			// rows are filled.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_Orderid   =(System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Orderid");
                System.Web.UI.WebControls.Label lbl_LessonProperty     =(System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_LessonProperty");  
		System.Web.UI.WebControls.Label lbl_LessonLocusPlace      =(System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_LessonLocusPlace");

		// Columns are read by position (the fifth and sixth), so the column order that
		// Train_Browse_LessonList returns must stay fixed.
		string LessonProperty    = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string LessonLocus             = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

		int CurrentPage = 1;

                // The page number is read again from PageNo. The 20 below is the page size that
                // GetLessonList sets, so the two values must change together.
                if ((Request.Params["PageNo"]!=null) && (integerPublic.IsNumeric( Request.Params["PageNo"].ToString() ) ) )
					CurrentPage = Convert.ToInt32( Request.Params["PageNo"].ToString() );

				// For example, the third row (ItemIndex 2) on page 3 gives (3-1)*20+2+1 = 43.
				lbl_Orderid.Text = Convert.ToString(( CurrentPage - 1) * 20 + e.Item.ItemIndex + 1);      
		lbl_LessonProperty.Text = integerPublic.Train_Property( LessonProperty );
		
		// DBNull.Value.ToString() is the empty string, so both tests skip an empty place.
		if( LessonLocus!=System.DBNull.Value.ToString() && LessonLocus!="")
		  {
		    // The locus holds two parts joined by '-', which are passed separately to
		    // System_Place_Read; for example, "12-34" gives "12" and "34".
		    String[] LessonLocusParm=LessonLocus.Split('-');
		    lbl_LessonLocusPlace.Text = integerSystem.System_Place_Read(LessonLocusParm[0],LessonLocusParm[1],"1");    
           	  }
            }
		
		}	
	}
}
