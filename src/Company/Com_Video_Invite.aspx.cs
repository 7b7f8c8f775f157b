/*
 * Lists the video-interview records kept for the signed-in company user, twenty per page, with
 * bulk actions on checked rows. The first GET runs Checkuser, then the site-open check in
 * Private_setting_Title, then GetList, which binds Company_VideoInterview_List to lit_Resume and
 * builds the paging links. Resume_ItemDataBound turns each row's coded columns into icons and
 * text. The browse, interview and Com_ToPersonDB handlers map each checked Mid to a Resid and
 * redirect with the comma-joined list. The delete handler removes checked records directly.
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

namespace DranoVio.Company
{
	public class Com_Video_Invite : System.Web.UI.Page
	{
		/// <summary>
		/// Public so the page markup can read the site name and domain that Private_setting_Title
		/// stores.
		/// </summary>
		public string pub_WebName,pub_WebDomain,pub_VideoUrl;
		/// <summary>
		/// DataKeys of this list carry each record's Mid, matched by index to its items in the
		/// button handlers.
		/// </summary>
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
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;

		/// <summary>
		/// Per-request helpers: M_Pub checks PageNo and maps sex codes, Com_Data runs the DELETE
		/// text, Com_Cls reads the interview records, Sys_Cls maps degree codes.
		/// </summary>
		Components.Publics M_Pub				= new Components.Publics();
		Components.Database Com_Data			= new Components.Database();
		Components.CompanyDB Com_Cls			= new Components.CompanyDB();
		Components.Systems Sys_Cls				= new Components.Systems();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!this.IsPostBack)
			{
				// Runs only on the first GET. A redirect in Checkuser or Response.End in
				// Private_setting_Title stops the request before GetList is reached.
				Checkuser();
				Private_setting_Title();
				GetList();
				// Browse, interview and Com_ToPersonDB submit into a new window, so the page each
				// one redirects to opens beside this list.
				btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
				btn_Apply.Attributes.Add("onclick","this.form.target='_blank'");
				btn_ToPersonDB.Attributes.Add("onclick","this.form.target='_blank'");
				// Returning the confirm result lets the user cancel the delete postback.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");

			}
		}

		#region 系统验证
		/// <summary>
		/// 系统验证
		/// </summary>
		private void Checkuser()
		{
			// Redirect ends the response, so the ToString calls below never see a missing session
			// key.
			if (Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string value = Session["comSetting"].ToString();
			string value1 = Session["comTerm"].ToString();
			// The user needs "19" inside comSetting and a comTerm that isn't "0". Failing either
			// sends them to the error page.
			if(value.IndexOf("19")<0 || value1=="0")
				Response.Redirect("../Public/Error.aspx?Param=2919&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

		#region 基本参数设置
		/// <summary>
		/// 基本参数设置
		/// </summary>
		/// <returns></returns>
		private void Private_setting_Title()
		{
			int Param=Convert.ToInt32("0");
			Components.Systems cls=new Components.Systems();
			SqlDataReader dr=cls.System_Parameter_Title(Param.ToString());
			if(dr!=null)
			{
				// A site marked off returns only its closing text, and Response.End skips the list
				// entirely.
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
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			// Page_Load is attached to Load by InitializeComponent before base.OnInit runs.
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

		#region 数据绑定
		/// <summary>
		/// 数据绑定
		/// </summary>
		private void GetList()
		{
			if (Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid		= Session["Comid"].ToString();
			string Username		= Session["comUsername"].ToString();
			// Records are fetched for this company and user only.
			DataView objDV		= Com_Cls.Company_VideoInterview_List(Comid,Username);
			PagedDataSource objPDS=new PagedDataSource();
			objPDS.DataSource	=objDV;
			objPDS.AllowPaging	=true;
			objPDS.PageSize		=20;

			int CurrentPage;
			// A missing, empty or non-numeric PageNo means page 1.
			if(Request.Params["PageNo"]!=null)
				if (Request.Params["PageNo"].ToString()!="" && M_Pub.IsNumeric(Request.Params["PageNo"].ToString()))
					CurrentPage		=Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					CurrentPage		=1;
			else
				CurrentPage			=1;
			// The upper clamp must come first: with no records PageCount is 0, and the lower clamp
			// then restores 1. With 21 records there are 2 pages, so PageNo=5 shows page 2, index
			// 1.
			if(CurrentPage > objPDS.PageCount)
				CurrentPage = objPDS.PageCount;
			if(CurrentPage < 1)
				CurrentPage = 1;
			objPDS.CurrentPageIndex	=CurrentPage-1;
			lbl_Page.Text			="记录： "+objDV.Count+" 条，共 "+objPDS.PageCount+" 页";
			lbl_CutPage.Text		="<<b>"+CurrentPage+"</b>>";
			// First/Prev links are only given a URL away from page 1, and Next/Last only before
			// the last page.
			if(!objPDS.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage-1);
			}
			if(!objPDS.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPDS.PageCount;
			}
			//绑定
			lit_Resume.DataSource	=objPDS;
			lit_Resume.DataBind();
			// Disposed after DataBind has created the items, which later postbacks restore from
			// view state.
			objDV.Dispose();
		}
		#endregion

		#region 列表绑定
        /// <summary>
        /// 列表绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Resume_ItemDataBound(Object sender,DataListItemEventArgs e)
        {
            // Only data rows have a DataItem to read, so other item types are left alone.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_PhotoAndVideo = (Label)e.Item.FindControl("lbl_PhotoAndVideo");
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                // Values are taken by column position in the Company_VideoInterview_List row, so
                // they depend on that query's column order.
                string Resid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string status = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string progression = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string fldPageUrl = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string fldSex = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string fldDegree = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string fldPhotoTitle = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string fldPhotoShow = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string fldOther = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

                lbl_PhotoAndVideo.Text = "";
                // A photo icon needs column 12 to be "1" and column 11 to be non-empty. A video
                // icon is added whenever column 13 isn't "0", which also holds for a null value.
                if (fldPhotoShow == "1" && fldPhotoTitle.Length > 0) lbl_PhotoAndVideo.Text += ("<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>");
                if (fldOther != "0") lbl_PhotoAndVideo.Text += ("<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>");

                lbl_Sex.Text = M_Pub.Person_Sex(fldSex);
                lbl_Degree.Text = Sys_Cls.System_Degree_Read(fldDegree, "1");
            }
        }
		#endregion

		#region 批量浏览简历
		/// <summary>
		/// 批量浏览简历
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_Browse_Click(object sender, System.EventArgs e)
		{
			string paramvalue="";
			if (Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid		= Session["Comid"].ToString();
			string Username		= Session["comUsername"].ToString();
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				// GetList doesn't run on postback, so items and keys here are the ones restored
				// from view state.
				int Mid=Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid=(CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					// Reading by Mid plus company and user means only matching records add a
					// Resid. Others are silently skipped.
					SqlDataReader dr=Com_Cls.Company_VideoInterview_Read(Mid.ToString(),Comid,Username);
					if(dr.Read()){paramvalue=paramvalue+","+dr["Resid"].ToString();}
					dr.Close();
				}
			}
			// Drops the leading comma, so ",7,9" becomes "7,9". No checked rows leaves the
			// parameter empty.
			if(paramvalue.Length>0)
				paramvalue=paramvalue.Substring(1);
			Response.Redirect("../Resume/Browse/ResumeMultiList.aspx?Param="+paramvalue);
		}
		#endregion

		#region 批量面试邀请
		/// <summary>
		/// 批量面试邀请
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_Apply_Click(object sender, System.EventArgs e)
		{
			string Resid="";
			if (Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid		= Session["Comid"].ToString();
			string Username		= Session["comUsername"].ToString();
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid=(CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					// Checked rows are resolved to Resid values the same way as in the browse
					// handler.
					SqlDataReader dr=Com_Cls.Company_VideoInterview_Read(Mid.ToString(),Comid,Username);
					if(dr.Read()){Resid=Resid+","+dr["Resid"].ToString();}
					dr.Close();
				}
			}
			if(Resid.Length>0)
				Resid=Resid.Substring(1);
			// The interview page receives the comma-joined Resid list.
			Response.Redirect("../Company/Com_ToInterview.aspx?Resid="+Resid);
		}
		#endregion

		#region 批量加入人才库
		/// <summary>
		/// 批量加入人才库
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_ToPersonDB_Click(object sender, System.EventArgs e)
		{
			string paramvalue="";
			if (Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid		= Session["Comid"].ToString();
			string Username		= Session["comUsername"].ToString();
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid=(CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					SqlDataReader dr=Com_Cls.Company_VideoInterview_Read(Mid.ToString(),Comid,Username);
					if(dr.Read()){paramvalue=paramvalue+","+dr["Resid"].ToString();}
					dr.Close();
				}
			}
			if(paramvalue.Length>0)
				paramvalue=paramvalue.Substring(1);
			// Com_ToPersonDB receives the comma-joined Resid list.
			Response.Redirect("../Company/Com_ToPersonDB.aspx?Resid="+paramvalue);
		}
		#endregion

		#region 批量删除简历
		/// <summary>
		/// 批量删除简历
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if (Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			// Quotes are doubled because both values go straight into the DELETE text.
			string Comid		= Session["Comid"].ToString().Replace("'","''");
			string Username		= Session["comUsername"].ToString().Replace("'","''");
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int Mid			=	Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox chk_Mid=(CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					// One DELETE per checked Mid, restricted to this company and user.
					Com_Data.UpdateData("Delete [bst_Company_VideoInterview] Where Comid="+Comid+" And Username='"+Username+"' And Mid="+Mid);
				}
			}
			// Reloading the bare path rebinds the list on page 1 through a fresh first load.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion
	}
}
