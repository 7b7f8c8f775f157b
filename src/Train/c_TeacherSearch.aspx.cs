/*
 * Lists teachers matching a search, 20 per page. On a first (non-postback) request it reads site
 * parameters, binds up to 20 recommended lessons and up to 5 links, then runs the teacher search
 * from the PublishDate and Key query values and builds paging links that carry those values. The
 * go-to-page button redirects back to this page with the typed page number, so each page change
 * arrives as a new non-postback request and Page_Load rebinds everything.
 */
using Discuz.Config;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;
namespace DranoVio.Train
{
	public class Teacher_Search : System.Web.UI.Page
	{
		//系统参数
		public string pub_WebName;
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.DataList lit_Lesson_Commend;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_TeacherList;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;


		Publics dbfun = new Publics();
		Database dbdata= new Database();
		Systems syspm = new Systems();

		TrainDB tdbfun = new TrainDB();

		private void Page_Load(object sender, System.EventArgs e)
		{

                
                    
                    // Binding happens only on a non-postback request; a postback from the Go
                    // button skips it and depends on the redirect in btn_GoPage_Click.
                    if (!Page.IsPostBack)
                    {
                        Get_SystemParameters();
                        Get_LessonCommend();
                        Get_Friend();
                        Load_Data();
                    }
		}

		#region  Web 窗体设计器生成的代码
		private void Get_SystemParameters()
		{
			int i=0;
			Systems sys =new Systems();
			System.Data.SqlClient.SqlDataReader dr;
			// The parameter row is requested with key "0"; if the reader is null, pub_WebName and
			// pub_WebDomain stay null.
			dr =sys.System_Parameter_Title(i.ToString());
			if (dr!=null)
			{
				// When WebState reads False, the close message is written and Response.End stops
				// the page, so the reader is closed before ending.
				if(dr["WebState"].ToString()=="False" )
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

		private void Get_LessonCommend()
		{
			//系统推荐课程
			string strSql = "Select Top 20 l.Mid,l.Traid,Left(l.LessonName,15) As LessonName,l.UpdateDate ";
			strSql += "From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid ";
			strSql += "Where l.Flag=1 And l.Comment=1 ";   //0为审核1为发布
			strSql +="Order By l.UpdateDate Desc";
			DataView dv = dbdata.ReaderDataView(strSql);
			lit_Lesson_Commend.DataSource = dv;
			lit_Lesson_Commend.DataBind();
			dv.Dispose();
		}
		private void Get_Friend()
		{
			string sql;
			string classid = "0";
			// classid is fixed at "0", so only links with Subid=0 are selected.
			sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + classid + " Order By OrderNum Asc" ;
			DataView dv = dbdata.ReaderDataView(sql);
			lit_Friend.DataSource = dv;
			lit_Friend.DataBind();
			dv.Dispose();

		}

		private void Load_Data()
		{
			string tcid="0";
			string pdate ="0";
			string strkey="";
			// PublishDate is used only when numeric; otherwise pdate stays "0". tcid is always "0"
			// here.
			if(Request.Params["PublishDate"] !=null && dbfun.IsNumeric(Request.Params["PublishDate"].ToString()))
				pdate = dbfun.ReplaceString(Request.Params["PublishDate"].ToString());
				

			if(Request.Params["Key"] !=null)
				strkey=dbfun.ReplaceString(Request.Params["Key"].ToString());




			DataView dv=tdbfun.Train_Teacher_Search(pdate,strkey,tcid);

			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource =dv;
			objPds.AllowPaging = true;
			// PageCount depends on this size: for example, 45 rows gives 3 pages.
			objPds.PageSize = 20;
			int CurrentPage = 1;//初始化当前页码为第一页
			string MyRequest;
			if(Request.Params["PageNo"] != null)
			{
				MyRequest = dbfun.ReplaceString(Request.Params["PageNo"].ToString());
				if(dbfun.IsNumeric(MyRequest))
				{
					// A page number that is non-numeric or outside 1..PageCount is ignored,
					// leaving page 1; with 45 rows, PageNo=5 shows page 1.
					if(Convert.ToInt32(MyRequest)>=1 && Convert.ToInt32(MyRequest)<=objPds.PageCount)
						CurrentPage = Convert.ToInt32(MyRequest);
				}
			}

			// CurrentPageIndex is zero-based, so page 1 maps to index 0.
			objPds.CurrentPageIndex = CurrentPage-1;
			lbl_PageNo.Text = "共<font color=#ff0000>" + dv.Count + "</font>条 分<font color=#ff0000>" + objPds.PageCount + "</font>页 | 当前第<font color=#ff0000>" + CurrentPage + "</font>页";
			txt_PageNo.Text=CurrentPage.ToString() ;
			//如果是第一页或不是第一页，分别处理分页连接地址
			if (!(objPds.IsFirstPage))
			{
				// Each link repeats PublishDate and the URL-encoded Key, so moving between pages
				// keeps the same search; on the first page no URL is set and these links are
				// greyed instead.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + pdate + "&Key=" +Server.UrlEncode(strkey)+ "&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + pdate + "&Key=" +Server.UrlEncode(strkey)+ "&PageNo=" + Convert.ToString(CurrentPage - 1);
			}
			else
			{
					hyl_First.ForeColor =System.Drawing.Color.Gray;
					hyl_Prev.ForeColor =System.Drawing.Color.Gray;
			}
			//如果是最后一页或不是最后一页，分别处理分页连接地址
			if (!(objPds.IsLastPage))
			{
				// On the last page Next and Last get no URL and are greyed; Last points at
				// PageCount.
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + pdate + "&Key=" +Server.UrlEncode(strkey)+ "&PageNo=" + Convert.ToString(CurrentPage + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PublishDate=" + pdate + "&Key=" +Server.UrlEncode(strkey)+ "&PageNo=" + objPds.PageCount.ToString();
			}
			else
			{
					hyl_Next.ForeColor =System.Drawing.Color.Gray;
					hyl_Last.ForeColor =System.Drawing.Color.Gray;
			}
			lit_TeacherList.DataSource = objPds;
			lit_TeacherList.DataBind();
			dv.Dispose();
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			
			string pdate ="0";
			string key="";
			if(Request.Params["PublishDate"] !=null && dbfun.IsNumeric(Request.Params["PublishDate"].ToString()))
				pdate = dbfun.ReplaceString(Request.Params["PublishDate"].ToString());
				
			if(Request.Params["Key"] !=null)
				key=dbfun.ReplaceString(Request.Params["Key"].ToString());
			
			
			// The typed number is not range-checked here; Load_Data falls back to page 1 after the
			// redirect if it is invalid.
			string PageNo = dbfun.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect (Request.CurrentExecutionFilePath.ToString() + "?PublishDate="+pdate+"&Key="+Server.UrlEncode(key)+"&PageNo=" + PageNo.ToString());
		}       
}
}
