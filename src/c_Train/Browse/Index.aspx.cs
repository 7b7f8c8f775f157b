/*
 * Serves as the entry point for an organisation's pages. It checks that the Traid query value
 * names an existing organisation, adds one to that organisation's VisitNum, and then redirects to
 * TrainDetail.aspx. The count is not raised when the session's Traid is the same organisation, and
 * an unknown Traid goes to the error page.
 */
namespace DranoVio.c_Train.Browse
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	///		Index 的摘要说明。
	/// </summary>
	public class Index : System.Web.UI.Page
	{
		DranoVio.Components.Publics bjpub=new DranoVio.Components.Publics();
		DranoVio.Components.Database bjdata=new DranoVio.Components.Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(! Page.IsPostBack)
			{
				BuildContent();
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
		///查看机构首页
		///</summary>
		private void BuildContent()
		{
			/****************************机构参数***********************/
			string traid="0";
			// Built only when a visit is counted.
			string sqlVisitNum;
			string sessionTraid="";
			
			// 在此处放置用户代码以初始化页面
			// 参数检测
			if(Request.Params["Traid"]!=null && bjpub.IsNumeric(Request.Params["Traid"].ToString()))
				traid=bjpub.ReplaceString(Request.Params["Traid"].ToString());
			// An empty string here means the session has no Traid, so the comparison below counts
			// the visit.
			if(Session["Traid"]!=null)
				sessionTraid=Session["Traid"].ToString();
			
			string sqlTrain="Select Traid,Username "
				+"From [bst_Train_Account] "
				+"Where Traid="+traid.ToString();
			// A null reader means no organisation has this Traid.
			SqlDataReader dr=bjdata.ReaderRow(sqlTrain);
			// 如果找到符合条件的记录
			if(dr!=null)
			{
				// 更新用户点击数
				if(sessionTraid!=dr["Traid"].ToString())
				{
					// The increment is done in SQL, so the current count never has to be read
					// first.
					sqlVisitNum="Update [bst_Train_Account] "
					+"Set VisitNum=VisitNum+1 "
					+"Where Traid="+traid.ToString();
					bjdata.UpdateData(sqlVisitNum);
				}

				dr.Close();
				// The reader is closed before Redirect, because Redirect ends the response and
				// later lines would not run.
				Response.Redirect("TrainDetail.aspx?Traid="+traid.ToString());
			}

			// 如果未找到符合条件的记录，则提示参数无效页面
			else
			{
				Response.Redirect("../../c_Public/Error.aspx?Param=6001&Prevurl=../../");
				// Response.Redirect with one argument has already ended the response, so this line
				// is not reached.
				Response.End();
			}
		}

	}
}
