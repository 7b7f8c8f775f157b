/*
 * Shows the logged-in company user the resumes it has received, 20 per page, and acts on the ones
 * ticked in the list. On first load Page_Load checks the session and permission, reads site
 * settings, binds the current page and sets client-side onclick behaviour on the buttons.
 * Resume_ItemDataBound turns each row's columns into icons, links and labels. Each button handler
 * walks the posted list items, pairs each ticked checkbox with its DataKeys entry and calls
 * CompanyDB again with the session's Comid and comUsername. It then either redirects to another
 * page with the joined resume IDs or moves or deletes records and reloads this page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Com_Resume_Accept 的摘要说明。
	/// </summary>
	public class Com_Resume_Accept : System.Web.UI.Page
	{
		/// <summary>
		/// Set by Webinit from the site parameter row, and only on the first, non-postback load.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;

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
		/// <summary>
		/// Helper objects created once per request; dsCom supplies every read, insert and delete on
		/// received resumes.
		/// </summary>
		Publics dsql              = new Publics();
		Systems dsSys             = new Systems();
		DranoVio.Components.CompanyDB dsCom = new DranoVio.Components.CompanyDB();


		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so Page_Load is attached before the
			// Load event can fire.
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
		/// <summary>
		/// All setup happens only on the first GET; on postbacks the DataList is rebuilt from view
		/// state, which is what lets the button handlers read its items and DataKeys.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
			{
				//是否具有查看简历的权限
				Com_PopedomCheck();
			
				Webinit();
				Loader();   
          
				// Browse, Apply and ToPersonDB submit the form into a new window, so their
				// redirect results open there and the list stays in place.
				btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
				btn_Apply.Attributes.Add("onclick","this.form.target='_blank'");
				btn_ToPersonDB.Attributes.Add("onclick","this.form.target='_blank'");
				// Delete only posts back if the user confirms the browser dialog.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
			}
		}
		private void Com_PopedomCheck()
		{
			// Response.Redirect ends the request, so the ToString calls below never run on a
			// missing session value.
			if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
			{
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string Setting = Session["comSetting"].ToString();
			string Term    = Session["comTerm"].ToString();
			// Access needs the text "15" somewhere in comSetting and a comTerm other than "0";
			// failing either sends the user to the error page.
			if (Setting.IndexOf("15") < 0 || Term == "0")
			{
				Response.Redirect("../Public/Error.aspx?Param=2915&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}	
		//网站初始化
		private void Webinit()
		{
			int Recid = 0;
			Systems dsParam = new Systems();
			SqlDataReader dr = dsParam.System_Parameter_Title(Recid.ToString());
			if (null != dr)
			{
				// When the site is marked closed, the closing message is written and the response
				// ends, so nothing after this runs.
				if (dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString()); 
					dr.Close();
					Response.End();
				}	
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();	
			}
		}		

		//数据列表
		private void Loader()
		{
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string Comid  = Session["Comid"].ToString();
			string Uname  = Session["comUsername"].ToString();
			// The list is scoped to the session's company ID and user name, so each user sees only
			// their own received resumes.
			DataView myDataView = dsCom.Company_ResumeAccept_List(Comid,Uname);
			PagedDataSource myPageDataSource = new PagedDataSource();
			myPageDataSource.DataSource = myDataView;
			myPageDataSource.AllowPaging = true;
			myPageDataSource.PageSize = 20;
			int CurrentPage;
			if (Request.Params["PageNo"] != null && Request.Params["PageNo"].ToString() != "" && dsql.IsNumeric(Request.Params["PageNo"].ToString()))
			{
				CurrentPage = Convert.ToInt32(Request.Params["PageNo"].ToString());
			}
			else
			{
				CurrentPage = 1;
			}
			// Clamps the requested page into range: with 45 rows PageCount is 3, so PageNo=7
			// becomes 3 and PageNo=0 becomes 1.
			if (CurrentPage > myPageDataSource.PageCount)
			{
				CurrentPage = myPageDataSource.PageCount;
			}
			// This runs after the upper clamp, so even when PageCount is 0 for an empty list
			// CurrentPage stays at least 1 and the index at least 0.
			if (CurrentPage < 1)
			{
				CurrentPage = 1;
			}
			myPageDataSource.CurrentPageIndex = CurrentPage - 1;
			lbl_Page.Text = "简历： " + myDataView.Count.ToString() + " 份，共 " + myPageDataSource.PageCount.ToString() + " 页";
			// Shows the page number in bold between angle brackets, e.g. page 3 renders as <3>.
			lbl_CutPage.Text = "<<b>"+CurrentPage+"</b>>";

			//上一页，下一页控制
			if (!myPageDataSource.IsFirstPage)
			{
				// First and Prev get a URL only when not on page 1, and Next and Last only when
				// not on the last page; otherwise they keep whatever the markup gives them.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPage-1);
			}
			if (!myPageDataSource.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + myPageDataSource.PageCount.ToString();
			}
			lit_Resume.DataSource = myPageDataSource;
			lit_Resume.DataBind();
			// Disposed only after DataBind, which has already built the items from the view.
			myDataView.Dispose();
		}

		protected void Resume_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{		
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
                Label lbl_Visit         = (Label)e.Item.FindControl("lbl_Visit");           //查看标记
				Label lbl_Realname      = (Label)e.Item.FindControl("lbl_Realname");        //姓名
				Label lbl_Sex           = (Label)e.Item.FindControl("lbl_Sex");             //性别
				Label lbl_Degree        = (Label)e.Item.FindControl("lbl_Degree");          //学历
			    Label lbl_ResumeLanguage= (Label)e.Item.FindControl("lbl_ResumeLanguage"); //简历语言
				Label lbl_Letter        = (Label)e.Item.FindControl("lbl_Letter");          //自荐信
				Label lbl_Read          = (Label)e.Item.FindControl("lbl_Read");            //阅读
               
				// Columns are read by position, so these indexes must match the column order
				// returned by Company_ResumeAccept_List; a reordered query would put wrong values
				// in every label.
				string accept_Mid       = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();//暂存的ID号
				string per_Perid        = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString(); //会员ID号
				string per_Resid        = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString(); //简历ID号
				string letter_Desc      = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString(); //自荐信
				string visit_Sign       = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString(); //查看标记
				string resume_Realname  = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();//姓名
				string resume_Sex       = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();//性别
				string resume_EduDegree = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();//学历
				string resume_Photo     = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();//照片
				string resume_Type      = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();//简历类型
				string resume_HavePhoto = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();//是否有照片
				string resume_HaveVideo = ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();//视频简历
                  
				//查看标记
				if (visit_Sign == "0")
				{
					// A visit sign of "0" shows the unread icon; any other value, including empty,
					// shows the read icon.
					lbl_Visit.Text = "<img src=../Images/Public/Icon4_UnRead.gif width=14 height=12 align=absMiddle>";
				}
				else
				{
					lbl_Visit.Text = "<img src=../Images/Public/Icon4_Read.gif width=14 height=12 align=absMiddle>";
				}
				//姓名，照片
				lbl_Realname.Text = "<a href=../Resume/Browse/Index.aspx?Perid="+per_Perid+"&Resid="+per_Resid+"&Lang="+resume_Type+" target=_blank>"+HttpUtility.HtmlEncode(resume_Realname)+"</a>";
				// The photo icon needs both the flag "1" and a non-empty photo value; the video
				// icon appears for any flag other than "0".
				if (resume_HavePhoto == "1" && resume_Photo.Length >0)
				{
					lbl_Realname.Text = lbl_Realname.Text + "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>";
				}
				if (resume_HaveVideo != "0")
				{
					lbl_Realname.Text = lbl_Realname.Text + "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>";
				}
				// Sex, degree and language codes are turned into display text by the helper
				// classes rather than shown raw.
				lbl_Sex.Text      = dsql.Person_Sex(resume_Sex);
				lbl_Degree.Text   = dsSys.System_Degree_Read(resume_EduDegree,"1");
				lbl_ResumeLanguage.Text = dsql.Person_ResumeLanguage(resume_Type);
				//自荐信
				if (letter_Desc.Length >0)
				{
					// A tick marks rows with any cover letter text, and a dash marks rows with
					// none.
					lbl_Letter.Text = "√";
				}
				else
				{
					lbl_Letter.Text = "-";
				}
				
				
				//阅读
				lbl_Read.Text = "<a href=javascript: onClick=javascript:window.open('Com_Resume_ReadAccept.aspx?Mid="+accept_Mid.ToString()+"','rslt','width=580,height=320,resizable=no,scrollbars=yes'); class=uline>阅读</a>";
			
			}	
		}

		//浏览简历
		protected void btn_Browse_Click(object sender, System.EventArgs e)
		{
			String ResumeID = "";
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string Comid   = Session["Comid"].ToString();
			string UserID  = Session["comUsername"].ToString();
			for (int i=0; i < lit_Resume.Items.Count; i++)
			{
				// DataKeys[i] holds the key of Items[i], so each checkbox is matched to its own
				// record ID; only items on the current page can be ticked.
				int Mid                        = Convert.ToInt32(lit_Resume.DataKeys[i]);
				System.Web.UI.WebControls.CheckBox chk_Mid = (System.Web.UI.WebControls.CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if (chk_Mid.Checked)
				{
					// Each ticked record is read again with the session's company and user, so a
					// key not found for this user adds nothing.
					SqlDataReader dr = dsCom.Company_ResumeAccept_Read(Mid.ToString(),Comid,UserID);
					if (dr.Read())
					{
						ResumeID = ResumeID + "," +dr["Resid"].ToString();
					}
					dr.Close();
				}
			}
			if (ResumeID.Length > 0)
			{
				// Drops the leading comma: ticked resumes 12 and 40 give ",12,40", then "12,40";
				// with nothing ticked the redirect gets an empty Param.
				ResumeID = ResumeID.Substring(1);
			}
			Response.Redirect("../Resume/Browse/ResumeMultiList.aspx?Param="+ResumeID);
		}
		
		//申请面试
		protected void btn_Apply_Click(object sender, System.EventArgs e)
		{
			// Builds the same joined resume ID list as Browse, but hands it to the interview page.
			String ResumeID = "";
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string Comid  = Session["Comid"].ToString();
			string UserID = Session["comUsername"].ToString();        
			for (int i=0; i< lit_Resume.Items.Count; i++)
			{
				int Mid                        = Convert.ToInt32(lit_Resume.DataKeys[i]);
				System.Web.UI.WebControls.CheckBox chk_Mid = (System.Web.UI.WebControls.CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if (chk_Mid.Checked)
				{
					SqlDataReader dr = dsCom.Company_ResumeAccept_Read(Mid.ToString(),Comid,UserID);
					if (dr.Read())
					{
						ResumeID = ResumeID + "," +dr["Resid"].ToString();
					}
					dr.Close();
				}
			}
			if (ResumeID.Length > 0)
			{
				ResumeID = ResumeID.Substring(1);
			}
			Response.Redirect("../Company/Com_ToInterview.aspx?Resid="+ResumeID);
		}
		
		//转入人才库
		protected void btn_ToPersonDB_Click(object sender, System.EventArgs e)
		{
			// Builds the same joined resume ID list as Browse, but hands it to the talent pool
			// page.
			String ResumeID = "";
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string Comid  = Session["Comid"].ToString();
			string UserID = Session["comUsername"].ToString();        
			for (int i=0; i< lit_Resume.Items.Count; i++)
			{
				int Mid                        = Convert.ToInt32(lit_Resume.DataKeys[i]);
				System.Web.UI.WebControls.CheckBox chk_Mid = (System.Web.UI.WebControls.CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if (chk_Mid.Checked)
				{
					SqlDataReader dr = dsCom.Company_ResumeAccept_Read(Mid.ToString(),Comid,UserID);
					if (dr.Read())
					{
						ResumeID = ResumeID + "," +dr["Resid"].ToString();
					}
					dr.Close();
				}
			}
			if (ResumeID.Length > 0)
			{
				ResumeID = ResumeID.Substring(1);
			}
			Response.Redirect("../Company/Com_ToPersonDB.aspx?Resid="+ResumeID);
		}

		//转入回收站
		protected void btn_Recycle_Click(object sender, System.EventArgs e)
		{
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string Comid  = Session["Comid"].ToString();
			string UserID = Session["comUsername"].ToString();            
			for (int i=0; i< lit_Resume.Items.Count; i++)
			{
				int Mid                        = Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				System.Web.UI.WebControls.CheckBox chk_Mid = (System.Web.UI.WebControls.CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if (chk_Mid.Checked)
				{
					SqlDataReader dr = dsCom.Company_ResumeAccept_Read(Mid.ToString(),Comid,UserID);
					if (dr.Read())
					{
						// Copies the received record into the recycle store before it is deleted,
						// keeping its job, person, resume, letter, visit and apply data along with
						// three fixed values.
						dsCom.Company_ResumeRecycle_Add(Comid,UserID,dr["Jobid"].ToString(),dr["Perid"].ToString(),dr["Resid"].ToString(),dr["LetterDesc"].ToString(),dr["VisitSign"].ToString(),dr["ApplyClick"].ToString(),dr["ResumeLanguage"].ToString(),"0","0","1",dr["ApplyDate"].ToString());
					}
					dr.Close();
					// The delete runs for every ticked item, even when the read above returned no
					// row to copy.
					dsCom.Company_ResumeAccept_Delete(Comid,UserID,Mid);
				}
			}
			// Redirects to the bare path without PageNo, so the list reloads at page 1 with the
			// removed rows gone.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		//删除简历
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string Comid  = Session["Comid"].ToString();
			string UserID = Session["comUsername"].ToString();            
			for (int i=0; i < lit_Resume.Items.Count; i++)
			{
				  int Mid                        = Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				  System.Web.UI.WebControls.CheckBox chk_Mid = (System.Web.UI.WebControls.CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				  if (chk_Mid.Checked)
				  {
					 // Deletes directly, with no copy to the recycle store; the only check is the
					 // client-side confirm added in Page_Load.
					 dsCom.Company_ResumeAccept_Delete(Comid,UserID,Mid);
				  }
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
