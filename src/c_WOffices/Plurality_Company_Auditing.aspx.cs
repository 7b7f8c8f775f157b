/*
 * Shows a site's part-time posts whose JobFlag is 0 in a paged grid, most recently updated first,
 * and lets an operator delete the ticked posts or set their flag to 1. Access needs a session site
 * id, plus a session name that ClassOffice accepts for it; otherwise the request goes to
 * Login.aspx. Plurality_List runs its own join query, pages it 15 rows at a time and writes the
 * page number to txt_PageNo for the row formatter and the handlers. The list holds only JobFlag 0,
 * so flagged posts drop out after the handler redirects back to the same page.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Plurality_Company_Auditing : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_SendMail;
		protected System.Web.UI.WebControls.Button btn_Auditing;
		protected System.Web.UI.WebControls.Button btn_Password;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.DataGrid grd_Plurality;

		/// <summary>
		/// Site id read from the session on every load and used as the query filter.
		/// </summary>
		public string pub_Subid;
		Publics ClassPub=new Publics();
		Offices ClassOffice = new Offices();
		Database ClassDB=new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Redirect ends the request here, so a missing site id never reaches the ToString
			// below.
			if (Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid = Session["Subid"].ToString();
			Master_Valid();
			// On postbacks the grid comes from view state instead of a fresh query, which keeps
			// the handlers' row indexes matched to what was shown.
			if (!Page.IsPostBack)
			{
				Plurality_List();
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		#region 招聘会职位管理程序集------------------------------------------------------
		/// <summary>
		/// Sends the request to Login.aspx if either session value is missing or ClassOffice
		/// rejects the pair.
		/// </summary>
		private void Master_Valid()
		{
			if ((Session["SuperName"] != null) & (Session["Subid"] != null))
			{
				String pubSuperName = Session["SuperName"].ToString();
				String pubSubid = Session["Subid"].ToString();
				if (!ClassOffice.System_Subweb_Valid(pubSuperName,pubSubid))
					Response.Redirect("Login.aspx");
				else
				{
					//合法用户
				}
			}
			else
				Response.Redirect("Login.aspx");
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
		#endregion

		#region 列表程序集----------------------------------------------------------------
		private void Plurality_List()
		{
			string pubSubid = pub_Subid;
			int intSubid;
			// TryParse leaves 0 when the session value is not an integer, and only the parsed
			// integer goes into the query.
			int.TryParse(pubSubid, out intSubid);
			//站点下JobFlag为0的兼职职位列表
			string SqlStr = "Select p.Pluid,a.Comid,a.Username,a.CompanyName,p.JobName,p.WorkPlace,p.JobProperty,p.CreateDate,p.ValidityDays,p.JobFlag,p.VisitNum,p.UpdateDate From [bst_Company_Plurality] As p Inner Join [bst_Company_Account] As a On p.Comid=a.Comid Where a.Subid="+intSubid.ToString()+" And p.JobFlag=0 Order By p.UpdateDate Desc";
			DataView ReaderClass;
			ReaderClass=ClassDB.ReaderDataView(SqlStr);
			//指定对象属性
			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource=ReaderClass;
			objPds.AllowPaging = true;
			// Must match the 15 used for serial numbers in Plurality_ItemDataBound.
			objPds.PageSize=15;
			//分页
			int intCurrentPage;//定义PageNo
			if (Request.Params["PageNo"] != null)
			{
				string strPageNo;//定义名为strPageNo的变量存放转换类型后的值
				strPageNo=ClassPub.ReplaceString(Request.Params["PageNo"].ToString());//验证参数来自外部网页
				// Any page outside 1..PageCount becomes 1. For example, if flagging empties the
				// last page, the redirect back to it lands on page 1.
				if (ClassPub.IsNumeric(strPageNo))//判断所获参数
					if (Convert.ToInt32(strPageNo)>=1 & Convert.ToInt32(strPageNo)<=objPds.PageCount)
						intCurrentPage=Convert.ToInt32(strPageNo);
					else
						intCurrentPage=1;
				else
					intCurrentPage=1;
			}
			else
				intCurrentPage=1;
			//开始显示
			objPds.CurrentPageIndex=intCurrentPage-1;
			lbl_Page.Text="共<font color=#ff0000>"+ReaderClass.Count.ToString()+"</font>条 分<font color=#ff0000>"+objPds.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+intCurrentPage.ToString()+"</font>页";
			// Written before DataBind because the row formatter computes serial numbers from it.
			txt_PageNo.Text=intCurrentPage.ToString();
			if (!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+System.Convert.ToString(intCurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if (!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+System.Convert.ToString(intCurrentPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			grd_Plurality.DataSource=objPds;
			grd_Plurality.DataBind();
			ReaderClass.Dispose();
		}

		/// <summary>
		/// Skips items with a negative index, which are header and footer. Example serial: page 2,
		/// first row gives (2-1)*15+0+1 = 16.
		/// </summary>
		protected void Plurality_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if (e.Item.ItemIndex>= 0)
			{
				string JobProperty=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string CreateDate=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string ValidityDays=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				int PageNo=1;
				if (ClassPub.IsNumeric(txt_PageNo.Text.ToString()))
					PageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
				//显示序号
				e.Item.Cells[0].Text=Convert.ToString((PageNo-1)*15+e.Item.ItemIndex+1);
				//显示性质
				e.Item.Cells[3].Text=ClassPub.Plurality_JobProperty(JobProperty);
				//有效日期
				if (ValidityDays=="0")
				{
					// A validity of "0" shows as long-term in grey. Otherwise the days are added
					// to the creation date, which must parse as a date.
					e.Item.Cells[5].Text="(长期有效)";
					e.Item.Cells[5].ForeColor=Color.Gray;
				}
				else
					e.Item.Cells[5].Text=System.Convert.ToDateTime(CreateDate).AddDays(Convert.ToInt32(ValidityDays)).ToShortDateString();
				//审核显示
				if (e.Item.Cells[6].Text=="0")
				{
					// "0" in the bound cell becomes a red cross and any other text a tick. Since
					// the query keeps JobFlag 0 only, the shown value comes from whichever field
					// that column binds.
					e.Item.Cells[6].Text="×";
					e.Item.Cells[6].ForeColor=Color.Red;
				}
				else
					e.Item.Cells[6].Text="√";
			}
		}
		
		/// <summary>
		/// Redirects with the typed value; Plurality_List does the range checking on the next
		/// request.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string strPageNo;
			strPageNo=ClassPub.ReplaceString(txt_PageNo.Text.ToString());//转换表单输入的PageNo
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+strPageNo.ToString());
		}
		#endregion

		#region 站点拥护删除------------------------------------------------------------
		/// <summary>
		/// One delete per ticked row, keyed by DataKeys[i]. The redirect then reloads the page
		/// number kept in txt_PageNo.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string SqlStr;
			for(int i=0;i<grd_Plurality.Items.Count;i++)
			{
				int Pluid=System.Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
				CheckBox Chk_Pluid=(CheckBox) grd_Plurality.Items[i].FindControl("chk_Pluid");
				if (Chk_Pluid.Checked)
				{
					SqlStr="Delete [bst_Company_Plurality] Where Pluid="+Pluid.ToString();
					ClassDB.UpdateData(SqlStr);				
				}
			}
			//返回数据
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		//设置选中职位的标志
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			string SqlStr;
			for(int i=0;i<grd_Plurality.Items.Count;i++)
			{
				int Pluid=System.Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
				CheckBox Chk_Pluid=(CheckBox) grd_Plurality.Items[i].FindControl("chk_Pluid");
				if (Chk_Pluid.Checked)
				{
					// Sets JobFlag to 1 for this post, so after the redirect it no longer matches
					// the JobFlag=0 filter and leaves the list.
					SqlStr="Update [bst_Company_Plurality] Set JobFlag=1 Where Pluid="+Pluid.ToString();
					ClassDB.UpdateData(SqlStr);				
				}
			}
			//返回数据
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

	}
}
