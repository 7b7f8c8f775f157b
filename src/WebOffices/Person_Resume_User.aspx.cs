/*
 * Back-office page that lists the resumes of one person account, chosen by the Perid query value,
 * fifteen to a page, and lets an administrator mark the checked resumes as reviewed, clear that
 * mark, or delete them. Page_Load runs Security_Check first and builds the list only on a first
 * request; ResumeList_ItemDataBound then fills each row's number, language, completeness,
 * visibility and review cells as the grid binds. Each button handler reads Perid again and acts on
 * the checked rows through the grid's DataKeys. It then redirects back to this path with Perid and
 * the current page number, so the list is rebuilt by a fresh GET.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.WebOffices
{
	public class Person_Resume_User : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First, hyl_Prev, hyl_Next, hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete, btn_SendMail, btn_Flag, btn_NoFlag;
		protected System.Web.UI.WebControls.DataGrid grd_ResumeList;

		/// <summary>
		/// Helper components created with each page instance: bsp does input checks, escaping and
		/// label text, bso does login validation and resume deletion, and bsd runs the SQL.
		/// </summary>
		DranoVio.Components.Publics bsp = new DranoVio.Components.Publics();
		DranoVio.Components.Offices bso = new DranoVio.Components.Offices();
		DranoVio.Components.Systems bss = new DranoVio.Components.Systems();
		DranoVio.Components.Database bsd = new DranoVio.Components.Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查用户是否已经登录，有无权限和权限是否正确
			Security_Check();
			// On a postback the grid's rows, DataKeys and checkbox states come back from view
			// state, which is what the button handlers read.
			if(!Page.IsPostBack)
			{
				//显示该用户所拥有的简历列表
				Show_Person_ResumeList();

				//加入客户端确认脚本
                btn_NoFlag.Attributes.Add("onclick", "return confirm('确认取消审核选中的简历？');");
				// When the confirm dialog returns false the submit is cancelled and the click
				// handler never runs.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		/// <summary>
		/// Response.Redirect(string) ends the response, so the final return is reached only when
		/// the session holds all three values, the credentials pass, and the permission code is
		/// present.
		/// </summary>
		private bool Security_Check()
		{
			if(Session["SuperName"] != null & Session["SuperCode"] != null & Session["SuperSet"] != null)
			{
				string AdminName = Session["SuperName"].ToString();
				string AdminCode = Session["SuperCode"].ToString();
				string Articleet = Session["SuperSet"].ToString();

				if(bso.Security_Manage_Valid(AdminName,AdminCode))
				{
					//检验权限是否合法
                    if (Articleet.IndexOf("0300") < 0)
						Response.Redirect("Error.aspx?Param=9001") ;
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
			return true;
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

		//显示该用户所拥有的简历列表
		private void Show_Person_ResumeList()
		{
			// Perid stays "0" unless it is present and passes bsp.IsNumeric; it is then passed
			// through bsp.ReplaceString and reused in the query and in every paging link.
			string Perid="0";
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());

			// The inner joins list only resumes whose Perid has both an account row and a basic
			// row, with the newest UpdateDate first.
			string strSql="Select r.Resid,a.Perid,a.Username,b.RealName,r.ResumeName,r.VisitNum,r.VisitState,r.Flag,r.cnResume,r.enResume,r.ResumeLevel,r.enResumeLevel,r.UpdateDate From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where a.Perid="+Perid+" Order By r.UpdateDate Desc";
			DataView dvwResumeList;
			dvwResumeList = bsd.ReaderDataView(strSql);
					
			PagedDataSource pdsResumeList = new PagedDataSource();
			pdsResumeList.DataSource = dvwResumeList;
			pdsResumeList.AllowPaging = true;
			// The row numbering in ResumeList_ItemDataBound also assumes 15, so change both
			// together.
			pdsResumeList.PageSize =15;
					
			int PageNo = 1;
			string LoadPageNo;
			if(Request.Params["PageNo"] != null)
			{
				LoadPageNo=bsp.ReplaceString(Request.Params["PageNo"].ToString());
				// A page number is kept only if it is numeric and between 1 and PageCount; for
				// example, 40 rows give 3 pages, so PageNo=5 falls back to 1.
				if (bsp.IsNumeric(LoadPageNo) && Convert.ToInt32(LoadPageNo)>=1 && Convert.ToInt32(LoadPageNo)<=pdsResumeList.PageCount)
					PageNo = Convert.ToInt32(LoadPageNo);
			}
			pdsResumeList.CurrentPageIndex=PageNo-1;
			lbl_Page.Text ="共<font color=#ff0000>"+dvwResumeList.Count.ToString()+"</font>条 分<font color=#ff0000>"+pdsResumeList.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+PageNo.ToString()+"</font>页";
			txt_PageNo.Text =PageNo.ToString();
			
			// On the first page First and Prev get no URL and are only greyed; the links carry
			// Perid so they stay on the same account.
			if(!pdsResumeList.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Perid="+Perid+"&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Perid="+Perid+"&PageNo="+Convert.ToString(PageNo-1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}

			if(!pdsResumeList.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Perid="+Perid+"&PageNo="+Convert.ToString(PageNo+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Perid="+Perid+"&PageNo="+pdsResumeList.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			grd_ResumeList.DataSource = pdsResumeList;
			grd_ResumeList.DataBind();

			dvwResumeList.Dispose();
		}

		//数据绑定
		protected void ResumeList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer items have a negative ItemIndex, so only data rows are filled.
			if(e.Item.ItemIndex >= 0)
			{
				Label lbl_Language = (Label)e.Item.FindControl("lbl_Language");
				Label lbl_ResumeLevel = (Label)e.Item.FindControl("lbl_ResumeLevel");

				string cnResume = DataBinder.Eval(e.Item.DataItem, "[cnResume]").ToString() ;
				string enResume  = DataBinder.Eval(e.Item.DataItem, "[enResume]").ToString() ;
				string ResumeLevel     = DataBinder.Eval(e.Item.DataItem, "[ResumeLevel]").ToString() ;
				string enResumeLevel     = DataBinder.Eval(e.Item.DataItem, "[enResumeLevel]").ToString() ;
				string VisitState     = DataBinder.Eval(e.Item.DataItem, "[VisitState]").ToString() ;
				string Flag     = DataBinder.Eval(e.Item.DataItem, "[Flag]").ToString();

				int PageNo=1;
				if(bsp.IsNumeric(txt_PageNo.Text.ToString()))
					PageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
				// txt_PageNo was set before DataBind, so on page 3 the row with ItemIndex 4 is
				// numbered (3-1)*15+4+1 = 35.
				e.Item.Cells[0].Text = Convert.ToString((PageNo-1)*15+e.Item.ItemIndex + 1);

				//语言版本
				lbl_Language.Text = "";
				if(cnResume=="1") lbl_Language.Text +="中文 ";
				if (enResume=="1") lbl_Language.Text +="英文 ";

				// The English completeness level is shown only for an English-only resume; every
				// other case, including neither flag being "1", uses ResumeLevel.
				if(enResume=="1" && cnResume=="0")
					lbl_ResumeLevel.Text = "<img src=../Images/Resume/Star1_"+enResumeLevel+".gif width=55 height=10 alt=简历完整度："+bsp.Resume_Level(enResumeLevel)+">";
				else
					lbl_ResumeLevel.Text = "<img src=../Images/Resume/Star1_"+ResumeLevel+".gif width=55 height=10 alt=简历完整度："+bsp.Resume_Level(ResumeLevel)+">";

				//简历可见状态
				e.Item.Cells[6].Text = "<img src=../Images/Resume/Icon3_Lock"+VisitState+".gif width=16 height=15 alt="+bsp.Resume_VisitState(VisitState)+">";

				//简历审核状态
				if(Flag=="1"){
					// Only Flag "1" shows a tick; any other value, including an empty one, shows a
					// red cross.
					e.Item.Cells[8].Text = "√";}
				else
				{   e.Item.Cells[8].Text = "×";
					e.Item.Cells[8].ForeColor = System.Drawing.Color.Red;
				}
			}
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string Param="0";
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Param = bsp.ReplaceString(Request.Params["Perid"].ToString());

			string strPageNo;
			strPageNo= bsp.ReplaceString(txt_PageNo.Text.ToString());
			// The typed page number is not checked here; out-of-range or non-numeric values fall
			// back to page 1 when the redirected request rebuilds the list.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Perid="+Param+"&PageNo="+strPageNo.ToString());
		}

		//简历审核通过
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			string Param="0";
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Param = bsp.ReplaceString(Request.Params["Perid"].ToString());

			int i,t;
			CheckBox chk_Resid;
			for(i=0;i<grd_ResumeList.Items.Count;i++)
			{
				// DataKeys[i] belongs to the row Items[i]; the key is converted to int, so only
				// its digits reach the UPDATE statement.
				t=Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
				chk_Resid = (CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
				if(chk_Resid.Checked==true)
					bsd.UpdateData("Update [bst_Person_Resume] Set Flag=1 Where Resid="+t.ToString());
			}
			// The redirect reloads the same page number, so the changed flags show at once.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Perid="+Param+"&PageNo="+txt_PageNo.Text.ToString());
		}
		//简历审核未通过
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			string Param="0";
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Param = bsp.ReplaceString(Request.Params["Perid"].ToString());

			int i,t;
			CheckBox chk_Resid;
			for(i=0;i<grd_ResumeList.Items.Count;i++)
			{
				// This mirrors the review-approval loop but sets Flag to 0.
				t=Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
				chk_Resid = (CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
				if(chk_Resid.Checked==true)
					bsd.UpdateData("Update [bst_Person_Resume] Set Flag=0 Where Resid="+t.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Perid="+Param+"&PageNo="+txt_PageNo.Text.ToString());
		}

		//删除简历
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string Param="0";
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Param = bsp.ReplaceString(Request.Params["Perid"].ToString());

			int i,t;
			CheckBox chk_Resid;
			for(i=0;i<grd_ResumeList.Items.Count;i++)
			{
				t=Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
				chk_Resid = (CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
				if(chk_Resid.Checked==true){
					// After each deletion, the account's ResumeNum is recounted from the remaining
					// resumes and ResumeUpdateDate is set to the server time; with several rows
					// checked this runs once per row.
					bso.Offices_Person_ResumeDelete(t.ToString());
					bsd.UpdateData("Update [bst_Person_Account] Set ResumeNum=(Select Count(Resid) From [bst_Person_Resume] Where Perid="+Param+"),ResumeUpdateDate=Getdate() Where Perid="+Param);}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Perid="+Param+"&PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
