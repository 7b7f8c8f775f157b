/*
 * Shows the signed-in training account's teacher records in a paged DataList and deletes the rows
 * the user ticks. On the first request the page checks the session, then reads site parameters,
 * which can end the response if the site is closed, then binds one page chosen by the PageNo query
 * value. Each bound row shows a tick or a red cross taken from its sixth column. Delete walks the
 * rendered items, then redirects to the bare page path, which lists page 1 again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.Train
{
	/// <summary>
	/// Tra_Teacher 的摘要说明。
	/// </summary>
	public class Tra_Teacher : System.Web.UI.Page
	{
		/// <summary>
		/// Filled only by BindParameter on the first request, so on postbacks they remain null.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.DataList lit_Teacher;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Delete;

		//数据库操作层类
		private DranoVio.Components.Publics bsp0002=new DranoVio.Components.Publics();
		private DranoVio.Components.TrainDB bsp0012=new DranoVio.Components.TrainDB();
		private DranoVio.Components.Database bsp0001=new DranoVio.Components.Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Binding only on the first request means the delete postback reads the items and keys
			// already rendered, not a fresh query.
			if (!this.Page.IsPostBack)
			{
				//权限检查
				CheckPower();
				BindParameter();
				BindList();

                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？')");

			}
		}
		//权限检查
		private void CheckPower()
		{
			// Redirect ends the response here, so later code never reads these session values as
			// null.
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

		}
		//获取参数	
		private void BindParameter()
		{
			int intWebid=0;
			DranoVio.Components.Systems bllSystem=new DranoVio.Components.Systems();
			// A null reader skips the block and leaves both public fields null.
			SqlDataReader reader=bllSystem.System_Parameter_Title(intWebid.ToString());
			if(reader!=null)
			{
				// When WebState reads "False", CloseInfo is written and Response.End stops the
				// page before the list is bound.
				if(reader["WebState"].ToString() == "False")
				{
					Response.Write(reader["CloseInfo"].ToString());
					reader.Close();
					Response.End();
				}
				pub_WebName=reader["WebName"].ToString();
				pub_WebDomain=reader["WebDomain"].ToString();	
				reader.Close();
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

		#region 师资列表
		/*绑定本学校的师资列表*/
		private void BindList()
		{
			if (Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string traid=Session["Traid"].ToString();
			string traUsername=Session["traUsername"].ToString();
			System.Data.DataView myDataView=bsp0012.Train_Teacher_List(traid,traUsername);

			PagedDataSource objPage=new PagedDataSource();
			objPage.DataSource=myDataView;
			objPage.AllowPaging=true;
			objPage.PageSize=20;
			int intCurrentPage;
			if(Request.Params["PageNo"]!=null)
				if(Request.Params["PageNo"].ToString()!="" && bsp0002.IsNumeric(Request.Params["PageNo"].ToString()))
					intCurrentPage=Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					intCurrentPage=1;
			else
				intCurrentPage=1;
			// Clamping order matters: with 45 rows PageCount is 3, so PageNo=7 becomes 3. With no
			// rows PageCount is 0, so the page first drops to 0 and the next check lifts it to 1.
			if (intCurrentPage > objPage.PageCount)
				intCurrentPage = objPage.PageCount;
			if (intCurrentPage < 1)
				intCurrentPage = 1;
			objPage.CurrentPageIndex=intCurrentPage-1;
			lbl_Page.Text="课程："+myDataView.Count.ToString()+" 条，共 "+objPage.PageCount.ToString()+" 页";
			lbl_CutPage.Text="<<b>"+intCurrentPage.ToString()+"</b>>";
			// On the first page, First and Prev keep no URL. Likewise Next and Last on the last
			// page.
			if(!objPage.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intCurrentPage-1);
			}
			if(!objPage.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intCurrentPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPage.PageCount.ToString();
			}
			lit_Teacher.DataSource=objPage;
			lit_Teacher.DataBind();
		
			// The DataList has already copied its rows during DataBind, so the view can be
			// disposed.
			myDataView.Dispose();
		}
		//绑定数据项
		protected void Teacher_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				//绑定审核状态显示
				Label lbl_Flag=(Label)e.Item.FindControl("lbl_Flag");
				// This reads column position 5, so the list query's column order decides the flag.
				// "1" shows a tick, and any other value, empty included, shows a red cross.
				string flag=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				if (flag=="1")
				{
					lbl_Flag.Text="√";
				}
				else
				{
					lbl_Flag.Text="×";
					lbl_Flag.ForeColor=Color.Red;
				}
				
			}
		}
		//删除选择的项目
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string traId=Session["Traid"].ToString();
			for(int i=0;i<lit_Teacher.Items.Count;i++)
			{
				// DataKeys[i] lines up with Items[i]. A non-numeric key makes Convert.ToInt32
				// throw.
				int mId=Convert.ToInt32(lit_Teacher.DataKeys[i]);
				CheckBox chk_Mid=(CheckBox)lit_Teacher.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
					bsp0012.Train_Teacher_Delete(traId,mId.ToString());
			}
			// Redirecting with no PageNo shows page 1, and refreshing the browser will not repost
			// the delete.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		#endregion
	}
}
