/*
 * Shows the details of one teacher within a training plan. After the site check, GetTeacherDetail
 * reads the plan and teacher names for the Traid and Mid query values. If that row exists,
 * GetTeacherDetailList binds the teacher's detail rows without paging. TeacherDetail_ItemDataBound
 * then adds a photo tag and turns the résumé text into HTML that keeps its line breaks and
 * spacing.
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

	public class TeacherDetail : System.Web.UI.Page
	{
		DranoVio.Components.Publics		integerPublic = new Publics();
		DranoVio.Components.Database		integerData = new Database();
        DranoVio.Components.TrainDB        integerTrain = new TrainDB();

		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_TrainName;
		public string pub_TeacherName;

		protected System.Web.UI.WebControls.DataList lit_TeacherDetail;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The loading runs only on the first request, not on postbacks.
			if (!this.Page.IsPostBack)
			{
				this.GetWebParameter();
				this.GetTeacherDetail();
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
				// A site marked closed gets only its closing text, and Response.End stops the
				// request before the names are read.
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
		/// 取得培训方案详细资料
		/// </summary>
		private void GetTeacherDetail()
		{
			// Both ids fall back to "0" when they are missing or not numeric.
			string Traid="0";
			string Mid ="0";
						
			if ((Request.Params["Traid"]!=null)&&(integerPublic.IsNumeric(Request.Params["Traid"].ToString())))
				Traid = integerPublic.ReplaceString(Request.Params["Traid"].ToString());

			if( ( Request.Params["Mid"] !=null) && (integerPublic.IsNumeric(Request.Params["Mid"].ToString()) ) )
                Mid = integerPublic.ReplaceString( Request.Params["Mid"].ToString() );
			
			string SQL;
			SQL = "Select Traid,Username,TrainName,RealName ";

			SQL = SQL + " From [bsv_Train_Browse_TeacherDetail] ";
			// The plan and the teacher must both match a row of the view. If ReaderRow returns
			// null, the request goes to the error page with code 6002.
			SQL = SQL + " Where Traid=" + Traid.ToString() +"And Mid=" + Mid.ToString();
			
			System.Data.SqlClient.SqlDataReader dr;
			dr=integerData.ReaderRow(SQL);
			if(dr !=null)
			{
				this.pub_TrainName = dr["TrainName"].ToString();   
				this.pub_TeacherName = dr["RealName"].ToString();

				dr.Close();

				// Detail rows are bound only once the header row was found.
				GetTeacherDetailList(Traid,Mid);
			}
			else
			{
				Response.Redirect("../../Public/Error.aspx?Param=6002&Prevurl=../../");
			}	
		}	

		/// <summary>
		///取得讲师的详细资料 /// </summary>
		/// <param name="iMid">讲师编号</param>
		private void GetTeacherDetailList(string iTraid,string iMid)
		{
			DataView tempDataView;

			tempDataView=integerTrain.Train_Browse_TeacherDetail(iTraid,iMid);

			lit_TeacherDetail.DataSource = tempDataView ;
			lit_TeacherDetail.DataBind();			
            
			// The view is disposed only after DataBind has built the items from it.
			tempDataView.Dispose();
		}

		protected void TeacherDetail_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_ResumeDesc   =(System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_ResumeDesc");
				System.Web.UI.WebControls.Label lbl_PhotoUrl     =(System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_PhotoUrl");
                
				// Columns are read by position (the seventh and eighth), so the view's column
				// order must stay fixed.
				string ResumeDesc    = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string PhotoUrl      = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
		
		// No image tag is written when the photo name is empty. The folder and the name are
		// attribute-encoded together, so a quote in the name cannot close the src attribute.
		if(PhotoUrl.Length>0)
		{
		  lbl_PhotoUrl.Text="<img src=\"" + HttpUtility.HtmlAttributeEncode("../../UploadFiles/Train/TeacherFile/" + PhotoUrl) + "\" width=75 height=90>";
		}

		// DBNull.Value.ToString() is the empty string, so both tests skip empty résumé text.
		if( ResumeDesc!=System.DBNull.Value.ToString() && ResumeDesc!="")
		  {    
		    // The text is HTML-encoded first, so the <br> and &nbsp; added next are kept as markup
		    // while everything the user typed is shown as plain text.
		    ResumeDesc = HttpUtility.HtmlEncode(ResumeDesc);
		    // Only "\n" is replaced, so "a\nb" becomes "a<br>b"; a preceding "\r" stays in the
		    // text, where HTML treats it as whitespace.
		    ResumeDesc = ResumeDesc.Replace("\n","<br>");
		    // Replacing spaces with &nbsp; keeps the spacing of the résumé, because HTML would
		    // otherwise merge runs of spaces.
		    ResumeDesc = ResumeDesc.Replace(" ","&nbsp;");
		    lbl_ResumeDesc.Text = ResumeDesc;        
           	  }
            }
		
		}	
	}
}
