/*
 * Lists the signed-in person's job applications, 20 to a page, with paging links driven by the
 * PageNo query value. For each row, Apply_ItemDataBound works out when the posting closes and
 * whether applying again is allowed. Both buttons act on the rows whose chk_Mid box is ticked,
 * matched to records through DataKeys. Delete removes each ticked application and rebinds the
 * list. Browse gathers the ticked rows' Jobid values into a comma list and redirects to the
 * multi-job list, which opens in a new window because of the onclick handler set on first load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Drawing;
using Discuz.Config;
using Discuz.Forum;

using DranoVio.Components;

namespace DranoVio.c_Resume
{
	public class Res_Job_AppList : System.Web.UI.Page
	{
		//输出参数
		public string pub_WebName;
		public string pub_Subid;

		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Browse;
		protected System.Web.UI.WebControls.Button btn_Apply;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.DataList lit_Apply;

		Publics fun = new Publics();
		ResumeDB resume = new ResumeDB();
		
		
		private void Page_Load(object sender, EventArgs e)
		{
			if (Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
				return ;
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				//验证用户是否登录
				//检测网站是否关闭
				if(!Page.IsPostBack)
				{
					UserLoginCheck();
					WebInfo();
					RebindData();
					//addAttribute
					btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
					btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
				}
			}

		}

		//用户登录验证
		void UserLoginCheck()
		{
			//验证用户是否登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}

		//输出网站的一些信息
		void WebInfo()
		{
			Systems Sys = new Systems();
			SqlDataReader Title_rsdr = Sys.System_Parameter_Title(this.pub_Subid);
			if(Title_rsdr!=null)
			{
				//检测网站是否开通
				if(Title_rsdr["WebState"].ToString()=="False")
				{
					Response.Write(Title_rsdr["CloseInfo"].ToString());
					Title_rsdr.Close();
					Response.End();
				}
				this.pub_WebName = Title_rsdr["WebName"].ToString();
				Title_rsdr.Close();
			}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		//重新加载数据
		void RebindData()
		{
			//验证用户是否登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}

			string Perid = Session["Perid"].ToString();
			string perUsername = Session["perUsername"].ToString();
			
			DataView dv = resume.Person_JobApply_List(Perid,perUsername);
			PagedDataSource ps = new PagedDataSource();
			ps.DataSource = dv;
			ps.AllowPaging = true;
			ps.PageSize = 20;
			int PageNo;
			// A missing, empty or non-numeric PageNo all fall back to page 1.
			if(Request.Params["PageNo"]!=null) 
			{
				if(Request.Params["PageNo"].ToString()!="" && fun.IsNumeric(Request.Params["PageNo"].ToString()))//数字型检测
				{
					PageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());
				}
				else
				{
					PageNo = 1;
				}
			}
			else
			{
				PageNo = 1;
			}

			// Page numbers past the end are clamped only when at least one page exists; for
			// example, 45 applications give 3 pages, so PageNo=7 becomes 3 and index 2.
			if(PageNo > ps.PageCount && ps.PageCount > 0) PageNo = ps.PageCount;
			ps.CurrentPageIndex = PageNo - 1;
			lbl_Page.Text = "已申请职位 " + dv.Count.ToString() + " 个，共 " + ps.PageCount.ToString() + " 页";
			// Shows the current page number in bold between angle-bracket characters.
			lbl_CutPage.Text = "<<b>" + PageNo.ToString() + "</b>>";
			
			//首,尾页
			if(!ps.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(PageNo - 1);
			}
			if(!ps.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(PageNo + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + ps.PageCount.ToString();
			}
			
			lit_Apply.DataSource = ps;
			lit_Apply.DataBind();
	
			dv.Dispose();
		}
		
		//绑定数据
		protected void Apply_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label JobName = (Label)e.Item.FindControl("lbl_JobName");
				Label EndDate = (Label)e.Item.FindControl("lbl_EndDate");
				Label Apply = (Label)e.Item.FindControl("lbl_Apply");
				
				string Jobid;
				// Values are read by column position (5, 6, 9, 10, 11) from the view returned by
				// Person_JobApply_List, so changing that column order changes what each variable
				// holds.
				Jobid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string AddDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string sJobName = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string BeginDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string Validday = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				
				// The closing day is the begin date plus Validday days; for example, 30 valid days
				// from day D gives D+30. Because the comparison below uses >=, the posting stays
				// open through that whole day.
				DateTime endDate = Convert.ToDateTime(BeginDate).AddDays(Convert.ToInt32(Validday)).Date;
				DateTime nowDate = System.DateTime.Now.Date;
				
				if(endDate>=nowDate)
				{
					JobName.Text = "<a href=../Html/JobDetail/" + Jobid + ".html target=_blank>" + HttpUtility.HtmlEncode(sJobName) + "</a>";
					EndDate.Text = endDate.ToShortDateString();
					//计算是否过了24小时
					if(Convert.ToDateTime(AddDate).AddHours(24)<System.DateTime.Now)
					{
						Apply.Text = "<a href=Res_ToApply.aspx?Jobid=" + Jobid + " target=_blank class=uline>申请</a>";
					}
					else
					{
						Apply.Text = "<u>申请</u>";
						Apply.ForeColor = Color.Gray;
					}
				}
				else
				{
					// For closed postings the name is shown without a link and the apply label is
					// greyed out.
					JobName.Text = HttpUtility.HtmlEncode(sJobName);
					EndDate.Text = "--";
					Apply.Text = "<u>申请</u>";
					Apply.ForeColor = Color.Gray;
				}
				
			}
		}

		//删除已申请职位
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			//验证用户是否登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}

			string Perid = Session["Perid"].ToString();
			string perUsername = Session["perUsername"].ToString();
				
			for(int i=0;i<lit_Apply.Items.Count;i++)
			{
				// DataKeys[i] lines up with Items[i], so each checkbox maps to the record id of
				// its own row.
				int mid = Convert.ToInt32(lit_Apply.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Apply.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					//删除记录
					resume.Person_JobApply_Delete(Perid,perUsername,mid.ToString());
				}
			}

			//重新加载数据
			RebindData();			
		}

		//浏览全部数据
		protected void btn_Browse_Click(object sender, System.EventArgs e)
		{
			string Param="";
			//验证用户是否登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			
			string Perid = Session["Perid"].ToString();
			string perUsername = Session["perUsername"].ToString();
			
			SqlDataReader dr;
			for(int i=0;i<lit_Apply.Items.Count;i++)
			{
				int mid = Convert.ToInt32(lit_Apply.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Apply.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					dr = resume.Person_JobApply_Read(Perid,perUsername,mid.ToString());
					// A record that is no longer found is skipped, so its Jobid is left out of the
					// list.
					if(dr.Read())
					{
						Param = Param + "," + dr["Jobid"].ToString();
					}
					dr.Close();
				}
			}

			// Removes the leading comma, so ",12,15" becomes "12,15". When nothing is ticked,
			// Param stays empty and the redirect still happens.
			if(Param.Length>0) Param = Param.Substring(1);

			Response.Redirect("../Company/Browse/JobMultiList.aspx?Param=" + Param);

		}


	}
}
