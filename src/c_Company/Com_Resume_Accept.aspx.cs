/*
 * Shows a company's received resumes in a paged list and runs bulk actions on the rows the user
 * ticks. On first load the page checks the session for a logged-in company, reads the site's title
 * data, and binds one page of records. Resume_ItemDataBound formats each bound row. Each button
 * handler walks the list items with their matching DataKeys and rereads every ticked record using
 * the company id and name from the session. It then either redirects to another page with the
 * collected resume ids, or moves or deletes the records and reloads this page.
 */
namespace DranoVio.c_Company
{
	#region Using Directives

	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web.UI.WebControls;
	using DranoVio.Components;

	#endregion
		
	/// <summary>
	/// Com_Resume_Accept 
	/// </summary>
	public class Com_Resume_Accept : System.Web.UI.Page
	{
		#region 页面变量
		/// <summary>
		/// Filled by GetWebInfo_Title on first load only, so on postbacks these stay null.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		/// <summary>
		/// Read from the session on every request, before GetWebInfo_Title passes it on.
		/// </summary>
		public string pub_Subid;
		protected System.Web.UI.WebControls.DataList lit_Resume;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.Button btn_Browse;
		protected System.Web.UI.WebControls.Button btn_Download;
		protected System.Web.UI.WebControls.Button btn_Apply;
		protected System.Web.UI.WebControls.Button btn_ToPersonDB;
		protected System.Web.UI.WebControls.Button btn_Recycle;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		#endregion

		#region 对象实例
		Publics bll = new Publics();
		Systems sysbll=new Systems();
		CompanyDB drBll = new CompanyDB();
		#endregion

		#region 代码块
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect ends the request here, so the else branch only runs when the
			// session value is present.
			if(Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
				pub_Subid = Session["Subid"].ToString();

			// The login check, site data and binding run only on the first request. On postback
			// the button handlers read the ticked rows from lit_Resume.Items without binding
			// again.
			if(!this.Page.IsPostBack)
			{
				#region 企业验证
				verifyComlogin();
				#endregion

				#region 站点信息
				GetWebInfo_Title();
				#endregion

				#region 绑定
				Data_Bind();
				#endregion

				// Pointing the form at a new window makes the postback from these three buttons,
				// and the redirect each one ends with, open in a separate window.
				btn_Browse.Attributes.Add("onclick", "this.form.target='_blank'");
				btn_Apply.Attributes.Add("onclick", "this.form.target='_blank'");
				btn_ToPersonDB.Attributes.Add("onclick", "this.form.target='_blank'");
				// When the user declines, confirm returns false, which cancels the click so no
				// postback happens.
				btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选择的记录？');");
			}
		}

		// 检验企业登陆
		private void verifyComlogin()
		{
			// If any of the four session values is missing, the user is sent to login with this
			// page's path as the return address.
			if(Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());  

			string comSetting = Session["comSetting"].ToString();
			string comTerm = Session["comTerm"].ToString();			
			// The setting string must contain the substring "15" and the term must not be "0".
			// Failing either sends the user to the error page.
			if(comSetting.IndexOf("15")<0 || comTerm=="0")
				Response.Redirect("../c_Public/Error.aspx?Param=2915&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}

		// 网站信息
		private void GetWebInfo_Title()
		{
			Systems myBll =new Systems();
			SqlDataReader dr=myBll.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{	
				// For a closed site the closing text is written and the response is ended, so no
				// page markup follows. The reader is closed first because Response.End stops
				// execution.
				if(dr["WebState"].ToString()=="False")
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
		#endregion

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

		// 绑定数据
		private void Data_Bind()
		{
			// Rechecks only the two values the list query needs, so this method can also be called
			// on its own.
			if(Session["Comid"]==null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid=Session["Comid"].ToString();
			string Comname=Session["comUsername"].ToString();

			DataView myDataView = drBll.Company_ResumeAccept_List(Comid,Comname);

			#region 分页
			PagedDataSource PDS = new PagedDataSource();
			PDS.DataSource = myDataView;
			PDS.AllowPaging = true;
			PDS.PageSize = 20;
			int CurrentPage;
			// A PageNo that is missing, empty or not numeric falls back to page 1.
			if(Request.Params["PageNo"]!=null)
				if(Request.Params["PageNo"].ToString()!="" && bll.IsNumeric(Request.Params["PageNo"].ToString()))
					CurrentPage=Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					CurrentPage=1;
			else
				CurrentPage=1;
			// The order of these two clamps matters. With 45 rows and 20 per page, PageCount is 3,
			// so PageNo=7 becomes 3. With no rows, if PageCount is 0 the first clamp gives 0 and
			// the second raises it back to 1.
			if(CurrentPage>PDS.PageCount)
				CurrentPage=PDS.PageCount;
			if(CurrentPage<1)
				CurrentPage=1;
			// PagedDataSource counts pages from zero, while the URL and the labels count from one.
			PDS.CurrentPageIndex = CurrentPage-1;
			lbl_Page.Text="简历： "+myDataView.Count+" 份，共 "+PDS.PageCount+" 页";
			lbl_CutPage.Text="<<b>"+CurrentPage+"</b>>";
			//首页，前页，下页，尾页
			if(!PDS.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage-1);
			}
			if(!PDS.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PDS.PageCount;
			}

			#endregion

			lit_Resume.DataSource = PDS;
			lit_Resume.DataBind();

			// Disposed after DataBind has already built the list items from the view.
			myDataView.Dispose();
		}

		// 处理简历样式
		protected void Resume_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only data rows are formatted; header, footer and separator items have no DataItem.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Visit			= (Label)e.Item.FindControl("lbl_Visit");
				Label lbl_Realname		= (Label)e.Item.FindControl("lbl_Realname");
				Label lbl_Sex			= (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree		= (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_ResumeLanguage= (Label)e.Item.FindControl("lbl_ResumeLanguage");
				Label lbl_Letter		= (Label)e.Item.FindControl("lbl_Letter");
				Label lbl_Read			= (Label)e.Item.FindControl("lbl_Read");
				
				// Fields are read by column position, so these indexes depend on the column order
				// returned by Company_ResumeAccept_List.
				string mid				= ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string Perid			= ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string Resid			= ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string LetterDesc		= ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string VisitSign		= ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();					
				string Language			= ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string Realname			= ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string Sex				= ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string Degree			= ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string Video            = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string Photo            = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string ResumeVideo      = ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();

				#region 简历状态
				// A VisitSign of "0" shows the unread icon; any other value shows the read icon.
				if(VisitSign=="0")
					lbl_Visit.Text="<img src=../Images/Public/Icon4_UnRead.gif width=14 height=12 align=absMiddle>";
				else
					lbl_Visit.Text="<img src=../Images/Public/Icon4_Read.gif width=14 height=12 align=absMiddle>";
				#endregion
				
				#region 基本信息
				// The ids and language are URL-encoded into the link, and the name is HTML-encoded
				// before it is shown.
				lbl_Realname.Text="<a href=../c_Resume/Browse/Index.aspx?Perid="+Server.UrlEncode(Perid)+"&Resid="+Server.UrlEncode(Resid)+"&Lang="+Server.UrlEncode(Language)+" target=_blank>"+Server.HtmlEncode(Realname)+"</a>";
				// The photo icon needs both a Photo value of "1" and a non-empty Video field. The
				// video icon appears for any ResumeVideo other than "0".
				if(Photo=="1" && Video.Length>0)
					lbl_Realname.Text=lbl_Realname.Text + "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>";
				if(ResumeVideo!="0")
					lbl_Realname.Text=lbl_Realname.Text + "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>";
				lbl_Sex.Text=bll.Person_Sex(Sex);
				lbl_Degree.Text=sysbll.System_Degree_Read(Degree,"1");
				lbl_ResumeLanguage.Text=bll.Person_ResumeLanguage(Language);
				if(LetterDesc.Length>0)
					lbl_Letter.Text="√";
				else
					lbl_Letter.Text="-";
				#endregion

				#region 阅读
				// The key from column 0 is passed to the read page, which opens in a fixed-size
				// popup window.
				lbl_Read.Text="<a href=javascript: onClick=javascript:window.open('Com_Resume_ReadAccept.aspx?Mid="+mid.ToString()+"','rslt','width=580,height=320,resizable=no,scrollbars=yes'); class=uline>阅读</a>";
				#endregion
			}
		}

		// 浏览
		protected void btn_Browse_Click(object sender, System.EventArgs e)
		{
			string Param="";

			if(Session["Comid"]==null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid=Session["Comid"].ToString();
			string Comname=Session["comUsername"].ToString();
			
			// DataKeys[i] holds the key of Items[i], both in display order, so the checkbox and
			// its key belong to the same row.
			for(int i=0; i<lit_Resume.Items.Count; i++)
			{
				int	 mID	 = Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox hyl_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(hyl_Mid.Checked)
				{
					SqlDataReader dr=drBll.Company_ResumeAccept_Read(mID.ToString(),Comid,Comname);
					// A Resid is added only when the record is found for this company. Two hits,
					// 12 and 30, build ",12,30".
					if(dr.Read())
						Param=Param+","+dr["Resid"].ToString();
					dr.Close();
				}
			}
			// Drops the leading comma, so ",12,30" becomes "12,30". With nothing ticked, Param
			// stays empty and the redirect carries an empty value.
			if(Param.Length>0)
				Param=Param.Substring(1);
			Response.Redirect("../c_Resume/Browse/ResumeMultiList.aspx?Param="+Param);
		}

		// 邀请面试
		protected void btn_Apply_Click(object sender, System.EventArgs e)
		{
			string Param="";

			if(Session["Comid"]==null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid=Session["Comid"].ToString();
			string Comname=Session["comUsername"].ToString();
			
			// Collects Resid values the same way as btn_Browse_Click; only the target page
			// differs.
			for(int i=0; i<lit_Resume.Items.Count; i++)
			{
				int	 mID	 = Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox hyl_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(hyl_Mid.Checked)
				{
					SqlDataReader dr=drBll.Company_ResumeAccept_Read(mID.ToString(),Comid,Comname);
					if(dr.Read())
						Param=Param+","+dr["Resid"].ToString();
					dr.Close();
				}
			}
			if(Param.Length>0)
				Param=Param.Substring(1);
			Response.Redirect("../c_Company/Com_ToInterview.aspx?Resid="+Param);
		}
		
		// 转入人才库
		protected void btn_ToPersonDB_Click(object sender, System.EventArgs e)
		{
			string Param="";

			if(Session["Comid"]==null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid=Session["Comid"].ToString();
			string Comname=Session["comUsername"].ToString();
			
			// Same collection as the two handlers above, sent to the talent-pool page instead.
			for(int i=0; i<lit_Resume.Items.Count; i++)
			{
				int	 mID	 = Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox hyl_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(hyl_Mid.Checked)
				{
					SqlDataReader dr=drBll.Company_ResumeAccept_Read(mID.ToString(),Comid,Comname);
					if(dr.Read())
						Param=Param+","+dr["Resid"].ToString();
					dr.Close();
				}
			}
			if(Param.Length>0)
				Param=Param.Substring(1);
			Response.Redirect("../c_Company/Com_ToPersonDB.aspx?Resid="+Param);
		}

		// 移入过滤箱
		protected void btn_Recycle_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid=Session["Comid"].ToString();
			string Comname=Session["comUsername"].ToString();
			
			for(int i=0; i<lit_Resume.Items.Count; i++)
			{
				int	 mID		= Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox hyl_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");

				if(hyl_Mid.Checked)
				{
					SqlDataReader dr=drBll.Company_ResumeAccept_Read(mID.ToString(),Comid,Comname);
					if(dr.Read())
					{
						// The recycle record copies the fields of the read row, adds the fixed
						// values "0", "0" and "1", and keeps the original ApplyDate.
						drBll.Company_ResumeRecycle_Add(Comid,Comname,dr["Jobid"].ToString(),dr["Perid"].ToString(),dr["Resid"].ToString(),dr["LetterDesc"].ToString(),dr["VisitSign"].ToString(),dr["ApplyClick"].ToString(),dr["ResumeLanguage"].ToString(),"0","0","1",dr["ApplyDate"].ToString());
					}
					dr.Close();
					// Runs for every ticked row after the reader is closed, whether or not a row
					// was read.
					drBll.Company_ResumeAccept_Delete(Comid,Comname,mID);
				}
			}
			// Redirecting to the bare path drops any PageNo, so the reloaded list opens on page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		
		// 删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid=Session["Comid"].ToString();
			string Comname=Session["comUsername"].ToString();

			for(int i=0; i<lit_Resume.Items.Count; i++)
			{
				// The key comes from DataKeys, not from a fresh read, so no record is loaded
				// before deleting.
				int	 mID	 = Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox hyl_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(hyl_Mid.Checked)
					drBll.Company_ResumeAccept_Delete(Comid,Comname,mID);
			}
			// Reloads the list without a query string, which starts again at page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
