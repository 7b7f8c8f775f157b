/*
 * Lists resumes whose industry matches the numeric Trade query value, for a logged-in company
 * account, 30 per page. On the first request Page_Load reads the site parameters, which can end
 * the response when the service is paused. It then checks the session login and search permission
 * before Bind_ResumeList runs. Bind_ResumeList fetches the whole result view, pages it in memory
 * with PagedDataSource, clamps the requested PageNo and builds the header and footer counters and
 * links. ResumeList_ItemDataBound turns each row's coded columns into display text. The two Go
 * buttons only redirect, so paging always travels through the query string.
 */
namespace DranoVio.Company
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Data.SqlClient;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// 类名：Com_Search_Trade
	/// 描述：显示行业匹配的简历信息
	/// </summary>
	public class Com_Search_Trade : System.Web.UI.Page
	{
				#region 属性申明

		//公共属性(用于母版)
		public string pub_WebName;
		/// <summary>
		/// Filled together with pub_WebName by System_Parameter_Title and public so the page markup
		/// can read both.
		/// </summary>
		public string pub_WebDomain;

		//控件声明
		protected Label lbl_HeadPage;					//页面导航信息
		protected HyperLink hyl_HeadFirst;				//首页
		protected HyperLink hyl_HeadPrev;				//上一页
		protected HyperLink hyl_HeadNext;				//下一页
		protected HyperLink hyl_HeadLast;				//未页
		protected TextBox txt_HeadPageNo;				//页码输入控件
		protected Button btn_HeadGo;					//页码无书跳转

		protected System.Web.UI.WebControls.DataList lit_ResumeList;//查询结果
		protected Label lbl_FootPage;					//页面导航信息
		protected HyperLink hyl_FootFirst;				//首页
		protected HyperLink hyl_FootPrev;				//上一页
		protected HyperLink hyl_FootNext;				//下一页
		protected HyperLink hyl_FootLast;				//未页
		protected TextBox txt_FootPageNo;				//页码输入控件
		protected Button btn_FootGo;					//页码无书跳转
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;//全选

		#endregion
		//定义组件层类
		DranoVio.Components.Publics dsql = new DranoVio.Components.Publics();
		DranoVio.Components.Database dbc = new DranoVio.Components.Database();
		/// <summary>
		/// Serves both the site parameter read and the decoding of degree, job type and place codes
		/// for each row.
		/// </summary>
		DranoVio.Components.Systems systeminfo = new DranoVio.Components.Systems();
		DranoVio.Components.CompanyDB bll = new DranoVio.Components.CompanyDB();

		#region 页面加载
		/// <summary>
		/// The order matters: a paused service ends the response before the login redirect, and the
		/// list is bound only after both checks pass. Postbacks do no work here because the Go
		/// buttons redirect to a fresh GET.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
			{
				//读取公共设置
				System_Parameter_Title();
				//判断有没有登陆
				Login_Check_Company();
				Bind_ResumeList();
			}
		}
		#endregion

		#region 读取详细列表
		private void Bind_ResumeList()
		{
			string comtrade;
			string comid;
			string trade;
			string pagenumber = "0";//普通检索
			int pageid;
			string pages;
			trade = "0";
			// Trade is kept only when IsNumeric accepts it; otherwise "0" stays and is carried
			// into every link this method builds.
			if (Request.Params["Trade"] !=null && dsql.IsNumeric(Request.Params["Trade"].ToString()))
			{
				trade = dsql.ReplaceString(Request.Params["Trade"].ToString());
			}

			//验证权限
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				// Response.Redirect(string) ends the response by default, so the session reads
				// below are not reached without a login.
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath+"?Trade="+trade.ToString());
			}
			comid = Session["Comid"].ToString();

			//检索行业简历
			DataView dv = bll.Search_Resume_Trade(comid,trade,pagenumber);

			//绑定数据
			PagedDataSource pds = new PagedDataSource();//用来分页
			pds.DataSource = dv;
			pds.AllowPaging = true;
			// Paging happens in memory over the full view: PagedDataSource exposes only the
			// current 30-row slice to the DataList.
			pds.PageSize=30;
			
			//判断页数
			if (Request.Params["PageNo"] !=null)
			{
				pages = dsql.ReplaceString(Request.Params["PageNo"].ToString());
				if (dsql.IsNumeric(pages))
				{
					// The page number must lie between 1 and PageCount, which is only known after
					// PageSize is set; with 75 rows PageCount is 3, so PageNo=5 or PageNo=0 falls
					// back to page 1.
					if (Convert.ToInt32(pages)>=1 && Convert.ToInt32(pages)<=pds.PageCount)
					{
						pageid = Convert.ToInt32(pages);
					}
					else
					{
						pageid = 1;
					}
				}
				else
				{
					pageid = 1;
				}
			}
			else
			{
				pageid=1;
			}
			// CurrentPageIndex is zero-based while pageid and the URLs are one-based.
			pds.CurrentPageIndex = pageid-1;

			//用于显示当前页数
			int curpagecount=pds.PageSize*(pageid-1)+1;
			int nextpagecount;
			// Worked range: with 75 rows, page 2 gives 31-60; page 3 is the last page, so the
			// upper bound is dv.Count, giving 61-75 rather than 61-90.
			if (!pds.IsLastPage)
			{
				nextpagecount = curpagecount-1+pds.PageSize;
			}
			else
			{
				nextpagecount = dv.Count;
			}
			//显示显示控件
			lbl_HeadPage.Text = "显示<font color=#FF3300>"+dv.Count+"</font>条，第<font color=#FF3300>"+curpagecount+"-"+nextpagecount+"</font>条，共<font color=#FF3300>"+pds.PageCount+"</font>页";
			// Both labels carry the same HTML markup in their Text, so the header and footer
			// always show matching figures.
			lbl_FootPage.Text = "显示<font color=#FF3300>"+dv.Count+"</font>条，第<font color=#FF3300>"+curpagecount+"-"+nextpagecount+"</font>条，共<font color=#FF3300>"+pds.PageCount+"</font>页";
			//显示页号
			txt_HeadPageNo.Text = pageid.ToString();
			txt_FootPageNo.Text = pageid.ToString();
			//显示链接
			//首页,上一页
			if (!pds.IsFirstPage)
			{
				// First and Previous get a URL only off the first page; on page 1 they keep no
				// NavigateUrl and are only greyed.
				hyl_HeadFirst.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+trade+"&PageNo=1";
				hyl_FootFirst.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+trade+"&PageNo=1";
				hyl_HeadPrev.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+trade+"&PageNo="+Convert.ToString(pageid-1);
				hyl_FootPrev.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+trade+"&PageNo="+Convert.ToString(pageid-1);
			}
			else
			{
				//显示灰色
				hyl_HeadFirst.ForeColor = Color.Gray;
				hyl_FootFirst.ForeColor = Color.Gray;
				hyl_HeadPrev.ForeColor = Color.Gray;
				hyl_FootPrev.ForeColor = Color.Gray;
			}
			//下一页/末页
			if (!pds.IsLastPage)
			{
				hyl_HeadNext.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+trade+"&PageNo="+Convert.ToString(pageid+1);
				hyl_FootNext.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+trade+"&PageNo="+Convert.ToString(pageid+1);
				// Last points at PageCount, so it reaches the final partial page.
				hyl_HeadLast.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+trade+"&PageNo="+pds.PageCount;
				hyl_FootLast.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+trade+"&PageNo="+pds.PageCount;
			}
			else
			{
				//显示灰色
				hyl_HeadNext.ForeColor = Color.Gray;
				hyl_FootNext.ForeColor = Color.Gray;
				hyl_HeadLast.ForeColor = Color.Gray;
				hyl_FootLast.ForeColor = Color.Gray;
			}

			// Binding the PagedDataSource rather than dv gives the DataList only the current page,
			// and each of those rows raises ResumeList_ItemDataBound.
			lit_ResumeList.DataSource = pds;
			lit_ResumeList.DataBind();

			// The view is disposed only after DataBind has finished enumerating it.
			dv.Dispose();
		}
		#endregion

		#region 选择绑定
		protected void ResumeList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Only data rows carry a DataRowView; header, footer and separator items are skipped.
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				//显示控件
				Label lbl_Photo;
				Label lbl_Video;
				Label lbl_Sex;						//性别
				Label lbl_Degree;					//学历
				Label lbl_CurrentJob;				//现工作职能
				Label lbl_WorkPlace;				//求职地区
				Label lbl_WorkYears;				//工作年限

				lbl_Photo = (Label) e.Item.FindControl("lbl_Photo");
				lbl_Video = (Label) e.Item.FindControl("lbl_Video");
				lbl_Sex = (Label) e.Item.FindControl("lbl_Sex");
				lbl_Degree = (Label) e.Item.FindControl("lbl_Degree");
				lbl_CurrentJob = (Label) e.Item.FindControl("lbl_CurrentJob");
				lbl_WorkPlace = (Label) e.Item.FindControl("lbl_WorkPlace");
				lbl_WorkYears = (Label) e.Item.FindControl("lbl_WorkYears");

				//读取变量数据
				string strsex,strdegree,strjob,strjobsub,strplace,strplacesub;
				string workyears;
				string photo;					//免费照片
				string photostatus;				//照片状态
				string videostatus;				//视频简历
				string uptime;					//上次更新时间
				string validity;				//有效期
				// Columns are read by position 3 through 14, so the column order returned by
				// Search_Resume_Trade must not change.
				strsex = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				strdegree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				strjob = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				strjobsub = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				strplace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				strplacesub = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				workyears = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				photo = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				photostatus = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				videostatus = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				uptime = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				validity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();

				//判断免费简历照片
				if (photostatus == "1" && photo.Length>0)
				{
					// The photo icon needs both photostatus "1" and a non-empty photo value.
					lbl_Photo.Text = "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 alt=照片 align=absmiddle>";
				}
				//判断视频简历
				if (videostatus != "0")
				{
					// The video icon shows only when videostatus is not "0", the update date is
					// not in the future and it plus validity days reaches today: updated 10 days
					// ago with validity 30 shows it, with validity 5 it does not.
					if (Convert.ToDateTime(uptime)<=DateTime.Now.Date)
					{
						if (Convert.ToDateTime(uptime).AddDays(Convert.ToInt32(validity))>=DateTime.Now.Date)
						{
							lbl_Video.Text = "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 alt=视频简历 align=absmiddle>";
						}
					}
				}
				
				//现工作职能
				lbl_Sex.Text = dsql.Person_Sex(strsex);
				// The trailing "1" argument is passed through unchanged to each decoder.
				lbl_Degree.Text = systeminfo.System_Degree_Read(strdegree,"1");
				lbl_CurrentJob.Text = systeminfo.System_JobType_Read(strjob,strjobsub,"1");
				//求职地区
				lbl_WorkPlace.Text = systeminfo.System_Place_Read(strplace,strplacesub,"1");
				//工作年限
				lbl_WorkYears.Text = dsql.Public_WorkYears(workyears);
			}
		}
		#endregion

		#region 绑定数据
		#region 页面跳转
		/// <summary>
		/// The typed page number is not checked here; the redirected GET runs Bind_ResumeList,
		/// which clamps it, so "abc" or 99 opens page 1.
		/// </summary>
		protected void btn_HeadGo_Click(object sender, System.EventArgs e)
		{
			string pagenumber;
			string trade = "0";
			if (Request.Params["Trade"] !=null && dsql.IsNumeric(Request.Params["Trade"].ToString()))
			{
				trade = dsql.ReplaceString(Request.Params["Trade"].ToString());
			}
			pagenumber = dsql.ReplaceString(txt_HeadPageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Trade="+trade+"&PageNo="+pagenumber.ToString());
		}
		/// <summary>
		/// Same as the header button, but it reads the footer text box.
		/// </summary>
		protected void btn_FootGo_Click(object sender, System.EventArgs e)
		{
			string pagenumber;
			string trade = "0";
			if (Request.Params["Trade"] !=null && dsql.IsNumeric(Request.Params["Trade"].ToString()))
			{
				trade = dsql.ReplaceString(Request.Params["Trade"].ToString());
			}
			pagenumber = dsql.ReplaceString(txt_FootPageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Trade="+trade+"&PageNo="+pagenumber.ToString());
		}
		#endregion

		#region 系统设置
		//参数设置(读取设置的标题)
		private void System_Parameter_Title()
		{
			int parameterid = 0;
			SqlDataReader dr = systeminfo.System_Parameter_Title(parameterid.ToString());
			// With a null reader nothing is set and pub_WebName and pub_WebDomain stay null.
			if (dr!=null)
			{
				//读取企业设置参数
				if (dr["WebState"].ToString()=="False")//暂停企业服务
				{
					// The reader is closed before Response.End because Response.End stops the
					// page, so the close on the later line would never run.
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();	//当前名称
				pub_WebDomain = dr["WebDomain"].ToString();	//当前域名
				dr.Close();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs.
		/// </summary>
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

		#region 验证登陆用户
		#region 判断登陆(.aspx)

		//判断登陆
		private void Login_Check_Company()
		{
			// Needs all four session keys, while Bind_ResumeList checks again for only Comid and
			// comUsername.
			string trade = "0";
			if (Request.Params["Trade"] !=null && dsql.IsNumeric(Request.Params["Trade"].ToString()))
			{
				trade = dsql.ReplaceString(Request.Params["Trade"].ToString());
			}

			//验证权限
			if (Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Trade="+trade.ToString());
			}

			//读取设置
			string SettingInfo;
			SettingInfo = Session["comSetting"].ToString();
			string Term = Session["comTerm"].ToString();
			//会员是否具备检索简历的能力
			if (SettingInfo.IndexOf("11")<0 || Term=="0")
			{
				// Searching requires that comSetting contain the substring "11" and that comTerm
				// is not "0"; otherwise the user goes to the error page with code 2911 and a
				// return URL that keeps Trade.
				Response.Redirect("../Public/Error.aspx?Param=2911&PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Trade="+trade.ToString());
			}
		}
		#endregion
		#endregion
	}
}
