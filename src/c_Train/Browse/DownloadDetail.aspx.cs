/*
 * Shows one downloadable item of a training organisation, found by the Traid and Mid query values.
 * A Subid must be in the session first. On the first GET the page loads site settings through
 * parameter_Par, which stops the response if the site is closed. BuildContent then reads the
 * organisation and item names for the page header and binds the item rows to lit_DownloadDetail.
 * DownloadDetail_ItemDataBound turns each row's text column into HTML for display.
 */
namespace DranoVio.c_Train.Browse
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	///		DownloadDetail 的摘要说明。
	/// </summary>
	public class DownloadDetail : System.Web.UI.Page
	{
		/// <summary>
		/// Public so the .aspx markup can print them; they are filled only on the first GET, so on
		/// a postback they stay null.
		/// </summary>
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		public string pub_TrainName;
		public string pub_DownloadName;
		protected System.Web.UI.WebControls.DataList lit_DownloadDetail;

		DranoVio.Components.Publics bjpub=new DranoVio.Components.Publics();
		DranoVio.Components.Database bjdata=new DranoVio.Components.Database();
		DranoVio.Components.TrainDB bjtra=new DranoVio.Components.TrainDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//参数检测
			if(Session["Subid"]==null)
				Response.Redirect("../../Index.aspx");
			else 
			{
				// Both helpers below run only on the first request, and in this order: a closed
				// site ends the response before any content query runs.
				pub_Subid=Session["Subid"].ToString();
				
				// 在此处放置用户代码以初始化页面
				if (! Page.IsPostBack)
				{
					parameter_Par();
					BuildContent();
				}
			}
		}

		///<summary>
		///查看人才系统参数
		///</summary>
		private void parameter_Par()
		{
			DranoVio.Components.Systems bjsys=new DranoVio.Components.Systems();
			// The columns are indexed straight away, so the returned reader must already sit on a
			// row; a null reader leaves the site name and domain unset and the page goes on.
			SqlDataReader dr=bjsys.System_Parameter_Title(pub_Subid);

			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					// The reader is closed before Response.End, because End aborts the request and
					// the lines below are never reached.
					Response.Write(dr["CloseInfo"].ToString());dr.Close();Response.End();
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

		///<summary>
		///查看课件详细信息
		///</summary>
		private void BuildContent()
		{
			// Both ids stay "0" when the query value is missing or fails bjpub.IsNumeric.
			string traid="0";
			string mid="0";

			// 在此处放置用户代码以初始化页面
			// 参数检测
			if(Request.Params["Traid"]!=null && bjpub.IsNumeric(Request.Params["Traid"].ToString()))
				traid=bjpub.ReplaceString(Request.Params["Traid"].ToString());
			if(Request.Params["Mid"]!=null && bjpub.IsNumeric(Request.Params["Mid"].ToString()))
				mid=bjpub.ReplaceString(Request.Params["Mid"].ToString());

			string sqlTrain="Select Traid,Username,TrainName,Title "
				+"From [bsv_Train_Browse_DownloadDetail] "
				+"Where Traid="+traid.ToString()
				+"And Mid="+mid.ToString();
			
			// A null reader means no row matched this Traid and Mid pair, and the else branch
			// sends the user to the error page.
			SqlDataReader dr=bjdata.ReaderRow(sqlTrain);
			// 如果找到符合条件的记录
			if(dr!=null)
			{
				pub_TrainName=dr["TrainName"].ToString();
				pub_DownloadName=dr["Title"].ToString();
				dr.Close();

				///<summary>
				///查看课件详细信息
				///</summary>
				DataView dv = bjtra.Train_Browse_DownloadDetail(traid,mid);
				// The header reader is closed before this second query, so only one reader from
				// this page is open at a time.
				lit_DownloadDetail.DataSource=dv;
				lit_DownloadDetail.DataBind();
				dv.Dispose();

			}

			// 如果未找到符合条件的记录，则提示参数无效页面
			else
			{
				// Response.Redirect with a single argument ends the response, so nothing is
				// rendered after this line.
				Response.Redirect("../../c_Public/Error.aspx?Param=6004&Prevurl=../../");
			}
		}

		///<summary>
		///对栏目内容进行格式化
		///</summary>
		protected void DownloadDetail_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items have no data row, so only normal and alternating
			// items are formatted.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{  
				Label lbl_Content = (Label)e.Item.FindControl("lbl_Content");
				// The column is taken by position (index 5) in the bound row, so reordering the
				// columns that Train_Browse_DownloadDetail returns changes what is shown.
				string it_Content=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				// DBNull.Value.ToString() is an empty string, so both tests catch a null or empty
				// value, and the label then keeps its markup default.
				if(it_Content!=System.DBNull.Value.ToString() && it_Content!="")
				{
					// Encoding runs before the replacements so the inserted <br> and &nbsp; are
					// not escaped; for example "a b\nc" becomes "a&nbsp;b<br>c".
					it_Content=HttpUtility.HtmlEncode(it_Content);
					it_Content=it_Content.Replace("\n","<br>");	
					it_Content=it_Content.Replace(" ","&nbsp;");	

					lbl_Content.Text=it_Content;
				}
			}
		}

	}
}
