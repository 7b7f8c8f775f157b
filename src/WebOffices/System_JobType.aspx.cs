/*
 * Lists and deletes top-level job types, those with Parentid 0 and Jid above 1000. subGetList
 * shows them 15 per page, using the PageNo from the query string. btn_GoPage_Click and
 * btn_Delete_Click both redirect back to this page with a PageNo, so each result is shown by a
 * fresh first load. A type is deleted only when it has no child types and no company job or resume
 * refers to it. Access requires a valid session whose SuperSet contains 0104.
 */
using System;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace DranoVio.WebOffices
{
	///<summary>
	///System_JobType 的摘要说明
	///</summary>
	public class System_JobType : System.Web.UI.Page
	{
		//控件声明
		protected System.Web.UI.WebControls.DataGrid grd_JobType;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		//调用组件
		private DranoVio.Components.Publics objPublics = new DranoVio.Components.Publics();
		private DranoVio.Components.Offices objOffices = new DranoVio.Components.Offices();
		private DranoVio.Components.Database objDatabase = new DranoVio.Components.Database();
		//页面加载
		private void Page_Load(Object Src, EventArgs E)
		{
			subPopedomParam();
			if(!this.Page.IsPostBack)
			{
				// The grid is bound only on first load; on postback btn_Delete_Click reads the
				// rows and checkboxes rendered before.
				subGetList();
				//确认删除
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		//检查管理权限
		private void subPopedomParam()
		{
			// A missing session value abandons the session and redirects to Login.aspx; a valid
			// user lacking 0104 goes to Error.aspx.
			if(Session["SuperName"]!=null &Session["SuperCode"]!=null &Session["SuperSet"]!=null)
			{
				string SuperName=Session["SuperName"].ToString();
				string SuperCode=Session["SuperCode"].ToString();
				string SuperSet=Session["SuperSet"].ToString();
				if(objOffices.Security_Manage_Valid(SuperName,SuperCode))
				{
					if(SuperSet.IndexOf("0104")<0)
					{
						Response.Redirect("Error.aspx?Param=9001");
					}
				}
				else
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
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
		

		//获取列表
		private void subGetList()
		{
			string strSQL,intno;
			intno="0";
			strSQL="Select Jid,cnJobName,enJobName,Orderid From [bst_System_JobType] Where Parentid="+intno.ToString()+" And Jid>1000 Order By Orderid Asc";
			DataView objDataView=objDatabase.ReaderDataView(strSQL);
			PagedDataSource objPds=new PagedDataSource();
			objPds.DataSource=objDataView;
			objPds.AllowPaging=true;
			// Example: 40 rows give a PageCount of 3, so PageNo=5 or PageNo=abc falls back to page
			// 1.
			objPds.PageSize=15;
			int intPageNo=1;
			string strPageNo;
			if(Request.Params["PageNo"]!=null)
			{
				strPageNo=objPublics.ReplaceString(Request.Params["PageNo"].ToString());
				if(objPublics.IsNumeric(strPageNo) && Convert.ToInt32(strPageNo)>=1 && Convert.ToInt32(strPageNo)<=objPds.PageCount)
					intPageNo=Convert.ToInt32(strPageNo);
			}
			// PagedDataSource pages are zero-based, while the URL and label use one-based numbers.
			objPds.CurrentPageIndex=intPageNo-1;
			lbl_Page.Text="共<font color=#ff0000>"+objDataView.Count.ToString()+"</font>条 分<font color=#ff0000>"+objPds.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+intPageNo.ToString()+"</font>页";
			txt_PageNo.Text=intPageNo.ToString();
			//分页链接
			if(!objPds.IsFirstPage)
			{
			    hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intPageNo-1);
			}
			else
			{
				// On the first page, First and Prev get no URL and are only grayed; Next and Last
				// are treated the same way on the last page.
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;									
			}
			if(!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intPageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;									
			}					
			grd_JobType.DataSource=objPds;
			grd_JobType.DataBind();
	        objDataView.Dispose();
		}


		//页码跳转
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string tmpPageNo;
			tmpPageNo=objPublics.ReplaceString(txt_PageNo.Text.ToString());
			// The typed page number is passed on as entered; subGetList shows page 1 when it is
			// not a valid page.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+tmpPageNo.ToString());
		}


		//删除记录
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strSQL,strSQL1;
            int i;
			// DataKeys[i] gives the Jid of grid row i; only rows with chk_Jid checked are
			// considered.
			for(i=0;i<grd_JobType.Items.Count;i++)
			{
				int Jid=Convert.ToInt32(grd_JobType.DataKeys[i].ToString());
				CheckBox chk_Jid=(CheckBox)grd_JobType.Items[i].FindControl("chk_Jid");
				if(chk_Jid.Checked)
				{
					strSQL="Select Jid From [bst_System_JobType] Where Parentid="+Jid.ToString();
					if(objDatabase.ReaderFlag(strSQL))
					{
						Response.Write("<script>alert('选中类别存在子类别，暂时不能删除！');history.back(-1);</script>");
						// Response.End stops the request, so rows checked later are skipped, while
						// rows already deleted earlier in this loop stay deleted.
						Response.End();
					}
					// Company jobs match when the Jid digits appear anywhere in the JobType text;
					// resumes match by exact column value or by substring of WishJob.
					strSQL="Select Jobid From [bst_Company_Job] Where JobType Like '%"+Jid.ToString()+"%'";
					strSQL1="Select Resid From [bst_Person_Resume] Where (CurrentJobType="+Jid.ToString()+
						" or CurrentJob="+Jid.ToString()+
						" or enCurrentJobType="+Jid.ToString()+
						" or enCurrentJob="+Jid.ToString()+
						" or WishJob Like '%"+Jid.ToString()+"%'"+
						" or enWishJob Like '%"+Jid.ToString()+"%')";
					if(objDatabase.ReaderFlag(strSQL) || objDatabase.ReaderFlag(strSQL1))
					{
						Response.Write("<script>alert('选中类别已被会员使用，暂时不能删除！');history.back(-1);</script>");
						Response.End();						
					}
					objDatabase.UpdateData("Delete [bst_System_JobType] Where Jid="+Jid.ToString());
				}
			}
			// Returns to the page shown before; if deletions leave fewer pages, subGetList falls
			// back to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
