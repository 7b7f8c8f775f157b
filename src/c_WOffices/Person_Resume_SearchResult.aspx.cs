/*
 * Lists resume search results for a sub-site's back office in a DataGrid of 15 rows per page, and
 * lets a logged-in administrator mark selected resumes as reviewed, unmark them, or delete them.
 * Each request first checks the session's administrator and sub-site ids. On the first GET,
 * Resume_DataShow reads the filters and page number from the request, queries through Offices, and
 * builds first, prev, next and last links that carry the same filters. ResumeList_ItemDataBound
 * fills each row's serial number and status icons, using the page number that Resume_DataShow has
 * just written into txt_PageNo. The Go button and the three action buttons each end in a redirect,
 * so the grid is redrawn by a fresh GET through Resume_DataShow.
 */
using System;
using System.Data ;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Drawing;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// ASP.NET binds the protected control fields below to the markup controls that carry the same
	/// ids.
	/// </summary>
	public class Person_Resume_SearchResult : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;

		/// <summary>
		/// The action handlers read DataKeys[i] as the resume id of item i, and find a chk_Resid
		/// check box in each item.
		/// </summary>
		protected System.Web.UI.WebControls.DataGrid grd_ResumeList;

		/// <summary>
		/// Copied from the session in Page_Load; Resume_DataShow passes it to the search as the
		/// sub-site value.
		/// </summary>
		public string pub_Subid; 

		private Publics Pub=new Publics();
		private Offices Off=new Offices();
		private Systems Sys=new Systems();
		private Database DB=new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面

            if (Session["Subid"] == null)
            {
                // Response.Redirect(url) ends the response, so the ToString below is not reached
                // when the session has no sub-site id.
                Response.Redirect("Login.aspx");
            }
			pub_Subid=Session["Subid"].ToString();
				
			// Runs on every request, postbacks included, so the action buttons do nothing once the
			// session's rights stop validating.
			Page_Right();
			// On postback the grid is not rebound; its items and data keys come back from view
			// state, which the button handlers rely on.
			if (!this.Page.IsPostBack)		
			{		
				Resume_DataShow();
		
				//赋于按钮确认信息
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消审核选中的简历？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		/// <summary>
		/// 检查管理权限
		/// </summary>
		private void Page_Right()
		{
			
			// Both SuperName and Subid must be present. If either is missing, or Offices rejects
			// the pair, the user is sent to Login.aspx.
			if (Session["SuperName"]!=null & Session["Subid"]!=null)
			{
				string pub_Superid=Session["SuperName"].ToString();
				// This local shadows the field of the same name, which Page_Load has already set.
				string pub_Subid=Session["Subid"].ToString();

				//检查管理员、子站权限，正常则往下执行，不正常则执行 Response.Redirect("Login.aspx");
				if (!Off.System_Subweb_Valid(pub_Superid,pub_Subid)) 
				{ 
					Response.Redirect("Login.aspx"); 
				}
			}
			else
			{
				Response.Redirect("Login.aspx");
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




		/// <summary>
		/// 取数据信息
		/// </summary>
		private void Resume_DataShow()
		{	
			//子站编号
			string v_Sub=pub_Subid;

			//默认搜索条件
			string v_JobType="";
			string v_WishWorkPlace="";
			// Numeric filters default to "0" and text filters to empty. The search receives these
			// defaults when a parameter is absent or, for a numeric filter, not numeric.
			string v_Trade="0";
			string v_JobProperty="0";
			string v_Degree="0";
			string v_WorkYears="0";
			string v_Sex="0";
			string v_MinAge="0";
			string v_MaxAge="0";
			string v_PublishDate="0";
			string v_Language="0";
			string v_VisitState="0";
			string v_Key="";

			//搜索条件传值
			if(Request.Params["JobType"]!=null) v_JobType=Pub.ReplaceString(Request.Params["JobType"].ToString());
			if(Request.Params["WishWorkPlace"]!=null) v_WishWorkPlace=Pub.ReplaceString(Request.Params["WishWorkPlace"].ToString());
			// Trade, JobProperty, Degree, Sex, MinAge, MaxAge, PublishDate, Language and
			// VisitState keep their default unless Pub.IsNumeric accepts the value; JobType,
			// WishWorkPlace, WorkYears and Key only pass through Pub.ReplaceString.
			if(Request.Params["Trade"]!=null && Pub.IsNumeric(Request.Params["Trade"].ToString())) v_Trade=Pub.ReplaceString(Request.Params["Trade"].ToString());
			if(Request.Params["JobProperty"]!=null && Pub.IsNumeric(Request.Params["JobProperty"].ToString())) v_JobProperty=Pub.ReplaceString(Request.Params["JobProperty"].ToString());
			if(Request.Params["Degree"]!=null && Pub.IsNumeric(Request.Params["Degree"].ToString())) v_Degree=Pub.ReplaceString(Request.Params["Degree"].ToString());
			if(Request.Params["WorkYears"]!=null) v_WorkYears=Pub.ReplaceString(Request.Params["WorkYears"].ToString());
			if(Request.Params["Sex"]!=null && Pub.IsNumeric(Request.Params["Sex"].ToString())) v_Sex=Pub.ReplaceString(Request.Params["Sex"].ToString());
			if(Request.Params["MinAge"]!=null && Pub.IsNumeric(Request.Params["MinAge"].ToString())) v_MinAge=Pub.ReplaceString(Request.Params["MinAge"].ToString());
			if(Request.Params["MaxAge"]!=null  && Pub.IsNumeric(Request.Params["MaxAge"].ToString())) v_MaxAge=Pub.ReplaceString(Request.Params["MaxAge"].ToString());
			if(Request.Params["PublishDate"]!=null && Pub.IsNumeric(Request.Params["PublishDate"].ToString())) v_PublishDate=Pub.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["Language"]!=null && Pub.IsNumeric(Request.Params["Language"].ToString())) v_Language=Pub.ReplaceString(Request.Params["Language"].ToString());
			if(Request.Params["VisitState"]!=null && Pub.IsNumeric(Request.Params["VisitState"].ToString())) v_VisitState=Pub.ReplaceString(Request.Params["VisitState"].ToString());
			if(Request.Params["Key"]!=null) v_Key=Pub.ReplaceString(Request.Params["Key"].ToString());
			
			
			// The argument order differs from the order of the declarations above (Language and
			// VisitState come before PublishDate), so keep it matched to the Offices method when
			// editing.
			DataView dv_ResumeList=Off.Offices_Person_ResumeSearch(v_JobType,v_WishWorkPlace,v_Trade,v_JobProperty,v_Degree,v_WorkYears,v_Sex,v_MinAge,v_MaxAge,v_Language,v_VisitState,v_PublishDate,v_Key,v_Sub);

			PagedDataSource pds_ResumeList=new PagedDataSource();
			pds_ResumeList.DataSource=dv_ResumeList;

			pds_ResumeList.AllowPaging=true;
			// The value 15 is repeated in the serial-number formula in ResumeList_ItemDataBound,
			// so change both together.
			pds_ResumeList.PageSize=15;
			int curpage=1;

			if(Request.Params["PageNo"]!=null)
			{
				string strtmp=Pub.ReplaceString(Request.Params["PageNo"].ToString());
				// A PageNo outside 1..PageCount leaves page 1. For example, 40 rows give PageCount
				// 3, so PageNo=5 or PageNo=0 shows page 1. PageCount is read only after the data
				// source and page size are set, because it is derived from both.
				if (Pub.IsNumeric(strtmp) && Convert.ToInt32(strtmp)>=1 && Convert.ToInt32(strtmp)<=pds_ResumeList.PageCount)
				{curpage=Convert.ToInt32(strtmp);}
			}

			// PagedDataSource counts pages from zero, so page 3 becomes index 2.
			pds_ResumeList.CurrentPageIndex=curpage-1;
			lbl_Page.Text="共<font color=#ff0000>"+dv_ResumeList.Count+"</font>条 分<font color=#ff0000>"+pds_ResumeList.PageCount+"</font>页 | 当前<font color=#ff0000>"+curpage+"</font>页";
			// This is set before DataBind because ResumeList_ItemDataBound reads the box to number
			// rows. It also puts the current page into the Go box.
			txt_PageNo.Text=curpage.ToString();
			
			//首页
			if(!pds_ResumeList.IsFirstPage)
			{
				// Each paging link repeats every filter so the next GET rebuilds the same search;
				// only Key is URL-encoded.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?JobType="+v_JobType+"&WishWorkPlace="+v_WishWorkPlace+"&Trade="+v_Trade+"&JobProperty="+v_JobProperty+"&Degree="+v_Degree+"&WorkYears="+v_WorkYears+"&Sex="+v_Sex+"&MinAge="+v_MinAge+"&MaxAge="+v_MaxAge+"&Language="+v_Language+"&PublishDate="+v_PublishDate+"&VisitState="+v_VisitState+"&Key="+Server.UrlEncode(v_Key)+"&PageNo="+"1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?JobType="+v_JobType+"&WishWorkPlace="+v_WishWorkPlace+"&Trade="+v_Trade+"&JobProperty="+v_JobProperty+"&Degree="+v_Degree+"&WorkYears="+v_WorkYears+"&Sex="+v_Sex+"&MinAge="+v_MinAge+"&MaxAge="+v_MaxAge+"&Language="+v_Language+"&PublishDate="+v_PublishDate+"&VisitState="+v_VisitState+"&Key="+Server.UrlEncode(v_Key)+"&PageNo="+Convert.ToString(curpage-1);
			}
			else
			{
            // On the first page, First and Prev get no URL and are only shown in grey.
            hyl_First.ForeColor=Color.Gray;
            hyl_Prev.ForeColor=Color.Gray;
			}

			//下页
			if(!pds_ResumeList.IsLastPage)
			{				
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?JobType="+v_JobType+"&WishWorkPlace="+v_WishWorkPlace+"&Trade="+v_Trade+"&JobProperty="+v_JobProperty+"&Degree="+v_Degree+"&WorkYears="+v_WorkYears+"&Sex="+v_Sex+"&MinAge="+v_MinAge+"&MaxAge="+v_MaxAge+"&Language="+v_Language+"&PublishDate="+v_PublishDate+"&VisitState="+v_VisitState+"&Key="+Server.UrlEncode(v_Key)+"&PageNo="+Convert.ToString(curpage+1);
				// Last points at PageCount itself, which is the highest value the PageNo check
				// accepts.
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?JobType="+v_JobType+"&WishWorkPlace="+v_WishWorkPlace+"&Trade="+v_Trade+"&JobProperty="+v_JobProperty+"&Degree="+v_Degree+"&WorkYears="+v_WorkYears+"&Sex="+v_Sex+"&MinAge="+v_MinAge+"&MaxAge="+v_MaxAge+"&Language="+v_Language+"&PublishDate="+v_PublishDate+"&VisitState="+v_VisitState+"&Key="+Server.UrlEncode(v_Key)+"&PageNo="+pds_ResumeList.PageCount;
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}

			grd_ResumeList.DataSource=pds_ResumeList;
			grd_ResumeList.DataBind();

            // The view is disposed after DataBind has enumerated it for the grid.
            dv_ResumeList.Dispose();
		}

		/// <summary>
		/// Runs for each grid item while DataBind proceeds. Header, footer and separator items have
		/// ItemIndex -1 and are skipped by the check below.
		/// </summary>
		protected void ResumeList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			//首次和同步取数据
			if (e.Item.ItemIndex>=0)
			{					
				//定义控件
				Label lbl_Language=(Label)e.Item.FindControl("lbl_Language"); 
				Label lbl_ResumeLevel=(Label)e.Item.FindControl("lbl_ResumeLevel"); 

				//读取数据
				string v_ResumeLevel_CN=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string v_ResumeLevel_EN=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string v_ResumeLevel_CN_1=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string v_ResumeLevel_EN_1=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string v_VisitState=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string v_Flag=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
								
												
				//序号
				int intpage=1;
				if(Pub.IsNumeric(txt_PageNo.Text.ToString())) {intpage=Convert.ToInt32(txt_PageNo.Text.ToString());}
				// The serial number continues across pages: page 3 with item index 0 gives
				// (3-1)*15+0+1 = 31.
				e.Item.Cells[0].Text=Convert.ToString((intpage-1)*15+e.Item.ItemIndex+1);
				
				//显示语言能力
				lbl_Language.Text="";
				if (v_ResumeLevel_CN=="1") lbl_Language.Text+="中文 ";
				if (v_ResumeLevel_EN=="1") lbl_Language.Text+="英文 ";

				//显示简历完整度
				if (v_ResumeLevel_EN=="1" & v_ResumeLevel_CN=="0")
				{
					// The English level is used only for an English-only resume; every other
					// combination, including neither language, uses the Chinese level.
					lbl_ResumeLevel.Text="<img src=../Images/Resume/Star1_"+v_ResumeLevel_EN_1+".gif width=55 height=10 alt=简历完整度："+Pub.Resume_Level(v_ResumeLevel_EN_1)+">";
				}
				else
				{
					lbl_ResumeLevel.Text="<img src=../Images/Resume/Star1_"+v_ResumeLevel_CN_1+".gif width=55 height=10 alt=简历完整度："+Pub.Resume_Level(v_ResumeLevel_CN_1)+">";
				}

				//显示隐私权限状态
				e.Item.Cells[6].Text="<img src=../Images/Resume/Icon3_Lock"+v_VisitState+".gif width=16 height=15 alt="+Pub.Resume_VisitState(v_VisitState)+">";
				
				//显示审核状态
				if(v_Flag=="1")
					e.Item.Cells[8].Text="√";
				else
				{
					// Any value other than "1", including an empty one, counts as unreviewed and
					// is shown as a red cross.
					e.Item.Cells[8].Text="×";
					e.Item.Cells[8].ForeColor=Color.Red;
				}
				
			}
		}


		/// <summary>
		/// Rebuilds the filter query from the current request and redirects with the typed page
		/// number. Validation is left to Resume_DataShow, so "abc", or 99 on a 3-page result, ends
		/// on page 1.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string pageValue;

			//默认搜索条件
			string v_JobType="";
			string v_WishWorkPlace="";
			string v_Trade="0";
			string v_JobProperty="0";
			string v_Degree="0";
			string v_WorkYears="0";
			string v_Sex="0";
			string v_MinAge="0";
			string v_MaxAge="0";
			string v_PublishDate="0";
			string v_Language="0";
			string v_VisitState="0";
			string v_Key="";
			
			//搜索条件传值
			if(Request.Params["JobType"]!=null) v_JobType=Pub.ReplaceString(Request.Params["JobType"].ToString());
			if(Request.Params["WishWorkPlace"]!=null) v_WishWorkPlace=Pub.ReplaceString(Request.Params["WishWorkPlace"].ToString());
			if(Request.Params["Trade"]!=null && Pub.IsNumeric(Request.Params["Trade"].ToString())) v_Trade=Pub.ReplaceString(Request.Params["Trade"].ToString());
			if(Request.Params["JobProperty"]!=null && Pub.IsNumeric(Request.Params["JobProperty"].ToString())) v_JobProperty=Pub.ReplaceString(Request.Params["JobProperty"].ToString());
			if(Request.Params["Degree"]!=null && Pub.IsNumeric(Request.Params["Degree"].ToString())) v_Degree=Pub.ReplaceString(Request.Params["Degree"].ToString());
			if(Request.Params["WorkYears"]!=null) v_WorkYears=Pub.ReplaceString(Request.Params["WorkYears"].ToString());
			if(Request.Params["Sex"]!=null && Pub.IsNumeric(Request.Params["Sex"].ToString())) v_Sex=Pub.ReplaceString(Request.Params["Sex"].ToString());
			if(Request.Params["MinAge"]!=null && Pub.IsNumeric(Request.Params["MinAge"].ToString())) v_MinAge=Pub.ReplaceString(Request.Params["MinAge"].ToString());
			if(Request.Params["MaxAge"]!=null  && Pub.IsNumeric(Request.Params["MaxAge"].ToString())) v_MaxAge=Pub.ReplaceString(Request.Params["MaxAge"].ToString());
			if(Request.Params["PublishDate"]!=null && Pub.IsNumeric(Request.Params["PublishDate"].ToString())) v_PublishDate=Pub.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["Language"]!=null && Pub.IsNumeric(Request.Params["Language"].ToString())) v_Language=Pub.ReplaceString(Request.Params["Language"].ToString());
			if(Request.Params["VisitState"]!=null && Pub.IsNumeric(Request.Params["VisitState"].ToString())) v_VisitState=Pub.ReplaceString(Request.Params["VisitState"].ToString());
			if(Request.Params["Key"]!=null) v_Key=Pub.ReplaceString(Request.Params["Key"].ToString());
			
			//页数排除连接及数字化
			pageValue=Pub.ReplaceString(txt_PageNo.Text.ToString());

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?JobType="+v_JobType+"&WishWorkPlace="+v_WishWorkPlace+"&Trade="+v_Trade+"&JobProperty="+v_JobProperty+"&Degree="+v_Degree+"&WorkYears="+v_WorkYears+"&Sex="+v_Sex+"&MinAge="+v_MinAge+"&MaxAge="+v_MaxAge+"&Language="+v_Language+"&PublishDate="+v_PublishDate+"&VisitState="+v_VisitState+"&Key="+Server.UrlEncode(v_Key)+"&PageNo="+pageValue.ToString());
		}

		/// <summary>
		/// Sets Flag=1 for each checked row on the current page, using the row's data key as the
		/// Resid.
		/// </summary>
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<=grd_ResumeList.Items.Count-1;i++)
			{
				int v_Resid=Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
				CheckBox chk_Resid=(CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
				if (chk_Resid.Checked)
					DB.UpdateData("Update [bst_Person_Resume] Set Flag=1 Where Resid="+v_Resid.ToString());
			}
			// The same search and page are shown again. An out-of-range page falls back to page 1.
			Response.Redirect(Request.RawUrl);
		}

		/// <summary>
		/// Runs the same loop as btn_Flag_Click, but sets Flag back to 0.
		/// </summary>
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<=grd_ResumeList.Items.Count-1;i++)
			{
				int v_Resid=Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
				CheckBox chk_Resid=(CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
				if (chk_Resid.Checked)
					DB.UpdateData("Update [bst_Person_Resume] Set Flag=0 Where Resid="+v_Resid.ToString());
			}
			// The redirect reruns the GET so the grid shows the new flags; without it, the
			// postback page would show the unchanged view-state rows.
			Response.Redirect(Request.RawUrl);
		}

		/// <summary>
		/// For each checked row, finds the owning Perid, deletes the resume through Offices, and
		/// then recounts that person's resumes.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string v_Perid;

			for (int i=0;i<=grd_ResumeList.Items.Count-1;i++)
			{
				int v_Resid=Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
				CheckBox chk_Resid=(CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
								
				if (chk_Resid.Checked)
				{
					//取会员编号
					SqlDataReader dr_Resume=DB.ReaderRow("Select Perid From [bst_Person_Resume] Where Resid="+v_Resid.ToString());
					
					// A null reader skips the row, so the delete and the recount run only when the
					// lookup returns a reader.
					if (dr_Resume!=null)
					{
						// The Perid query is issued before this delete, so the owning account is
						// still known afterwards.
						Off.Offices_Person_ResumeDelete(v_Resid.ToString());

						//更新简历数量
						v_Perid=dr_Resume["Perid"].ToString();
						// Runs after the delete, so the subquery count no longer includes the
						// removed resume; ResumeUpdateDate is stamped with the database server's
						// time.
						DB.UpdateData("Update [bst_Person_Account] Set ResumeNum=(Select Count(Resid) From [bst_Person_Resume] Where Perid="+v_Perid+"),ResumeUpdateDate=Getdate() Where Perid="+v_Perid);
						dr_Resume.Close();
					}
				}
			}

			// If the deletions empty the last page, the old PageNo exceeds the new PageCount and
			// the list returns to page 1.
			Response.Redirect(Request.RawUrl);
		}
	}
}
