/*
 * Lists the teachers of one training plan, twenty per page. Page_Load runs the site check and
 * GetTrainDetail only on the first request. GetTrainDetail confirms the plan from Traid and calls
 * GetTeacherList, which pages the teacher rows and clamps PageNo into range. It then writes the
 * count, the current page and the first, previous, next and last links, and binds the list.
 * TeacherList_ItemDataBound numbers each row from the bound PagedDataSource, so the numbering
 * follows the clamped page.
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

	public class TeacherList : System.Web.UI.Page
	{
		DranoVio.Components.Publics		integerPublic = new Publics();
        DranoVio.Components.Database		integerData = new Database();
        DranoVio.Components.Systems		integerSystem = new Systems();
		DranoVio.Components.TrainDB        integerTrain = new TrainDB();

		public string pub_WebName;
		public string pub_WebDomain;

		public string pub_TrainName; 
		public string pub_Traid;

		protected System.Web.UI.WebControls.DataList lit_TeacherList;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
	      
	    	private void Page_Load(object sender, System.EventArgs e)
		{
			// Nothing is reloaded on a postback.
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
				// If the site is marked closed, the request ends after the closing text is
				// written.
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
			// A missing or non-numeric Traid falls back to "0".
			string Traid="0";
						
			if ((Request.Params["Traid"]!=null)&&(integerPublic.IsNumeric(Request.Params["Traid"].ToString())))
				Traid = integerPublic.ReplaceString(Request.Params["Traid"].ToString());

			string SQL;

			SQL = "Select Traid,Username,TrainName ";
			SQL = SQL + " From [bst_Train_Account] ";
			SQL = SQL + " Where Traid=" + Traid.ToString()  ;
			
			System.Data.SqlClient.SqlDataReader dr;
			dr = integerData.ReaderRow(SQL);
			if( dr != null)
			{
				this.pub_Traid = dr["Traid"].ToString();
				this.pub_TrainName = dr["TrainName"].ToString();  

				dr.Close();

				// Teachers are listed only for a plan that was found; otherwise the request goes
				// to the error page.
				GetTeacherList(Traid);
			}
			else
			{
				Response.Redirect("../../Public/Error.aspx?Param=6001&Prevurl=../../");
			}	
		}
		
        	

        		/// <summary>
		///取得讲师清单 /// </summary>
		/// <param name="iTraid">培训方案编号</param>
		private void GetTeacherList(string iTraid)
		{
			DataView tempDataView;

			tempDataView=integerTrain.Train_Browse_TeacherList( iTraid );

			// The teachers are split into pages of 20. For example, 41 teachers give a PageCount
			// of 3.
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

			// The upper clamp runs before the lower one, so a PageCount of 0 still leaves page 1.
			// For example, PageNo=7 with 3 pages shows page 3.
			if (CurrentPage > tempPage.PageCount)
				CurrentPage = tempPage.PageCount;
			if (CurrentPage < 1)
				CurrentPage = 1;
			// The PageNo value is one-based, while CurrentPageIndex is zero-based.
			tempPage.CurrentPageIndex = CurrentPage-1; 

			lbl_Page.Text = "讲师："+ tempDataView.Count + " 位，共 " + tempPage.PageCount + " 页";
			// The current page is shown between literal angle brackets, with a bold number.
			lbl_CutPage.Text = "<<b>" + CurrentPage + "</b>>";

			// The first and previous links are set only away from the first page, and the next and
			// last links only away from the last page. Each link carries Traid forward.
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
		
			lit_TeacherList.DataSource = tempPage;
			lit_TeacherList.DataBind();			
            
			// The view is disposed only after DataBind has built the items from it.
			tempDataView.Dispose();

		}
        protected void TeacherList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Only data rows have a DataItem and an order label to fill.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_Orderid   =(System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Orderid");
                
				// The page GetTeacherList shows, after it was kept within the pages.
				int CurrentPage = ((PagedDataSource)lit_TeacherList.DataSource).CurrentPageIndex + 1;

				// The 20 must match PageSize in GetTeacherList. For example, the first row
				// (ItemIndex 0) on page 2 gives (2-1)*20+0+1 = 21.
				lbl_Orderid.Text = Convert.ToString(( CurrentPage - 1) * 20 + e.Item.ItemIndex + 1);               
		
            }
		
		}	
	}
}
