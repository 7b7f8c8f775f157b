/*
 * Shows a company user a paged list of video-application records stored under that company and
 * user, and lets them act on the checked rows in bulk. On the first request, Page_Load checks
 * access through Checkuser and stops early if the site is switched off. GetList then binds twenty
 * rows per page to lit_Resume, and Resume_ItemDataBound fills each row's labels. Each button
 * handler walks the bound items and takes the Mid key of every checked row. It either turns that
 * key into a Resid for a redirect to another page, or deletes the record.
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
	public class Com_Video_Apply : System.Web.UI.Page
	{
		/// <summary>
		/// pub_WebName and pub_WebDomain are filled by Private_setting_Title on the first load and
		/// are public, so the page markup can read them.
		/// </summary>
		public string pub_WebName,pub_WebDomain,pub_VideoUrl;
		/// <summary>
		/// The DataKeys of this list hold each record's Mid, which every button handler reads back
		/// by item index.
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
		protected System.Web.UI.WebControls.Button btn_VideoApply;
		protected System.Web.UI.WebControls.Button btn_ToPersonDB;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;

		/// <summary>
		/// Helper components created per page instance: M_Pub for the numeric check and sex text,
		/// Com_Data for raw SQL updates, Com_Cls for the list and single-record reads, Sys_Cls for
		/// degree text.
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
				// Order matters: Checkuser may redirect away and Private_setting_Title may end the
				// response, both before GetList queries the list. None of this runs on a postback,
				// where the list comes back from view state.
				Checkuser();
				Private_setting_Title();
				GetList();
				// These four buttons switch the form target to a new window, so their postback and
				// the redirect it issues load there while this list stays in place.
				btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
				btn_Apply.Attributes.Add("onclick","this.form.target='_blank'");
				btn_VideoApply.Attributes.Add("onclick","this.form.target='_blank'");
				btn_ToPersonDB.Attributes.Add("onclick","this.form.target='_blank'");
				// The delete postback goes ahead only if the confirm dialog returns true.
				// Cancelling returns false and stops the submit.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");

			}
		}

		#region 系统验证
		/// <summary>
		/// 系统验证
		/// </summary>
		private void Checkuser()
		{
			// Response.Redirect ends the current response, so a missing session key stops here
			// before the ToString calls below could hit a null.
			if (Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string value = Session["comSetting"].ToString();
			string value1 = Session["comTerm"].ToString();
			// Access also needs the text "19" somewhere in comSetting and a comTerm other than
			// "0". Otherwise the user goes to the shared error page with the current path
			// attached.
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
			// Reads the site-wide settings for parameter set 0 as a data reader.
			SqlDataReader dr=cls.System_Parameter_Title(Param.ToString());
			if(dr!=null)
			{
				// When the site is flagged off, the stored closing message becomes the whole
				// response, and Response.End stops every later step, including GetList.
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
			// InitializeComponent runs first so Page_Load is attached to Load before base.OnInit.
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
			// Checked again here because GetList reads both session values directly.
			if (Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid		= Session["Comid"].ToString();
			string Username		= Session["comUsername"].ToString();
			DataView objDV		= Com_Cls.Company_VideoAccept_List(Comid,Username);
			PagedDataSource objPDS=new PagedDataSource();
			objPDS.DataSource	=objDV;
			objPDS.AllowPaging	=true;
			objPDS.PageSize		=20;

			int CurrentPage;
			// PageNo may come from the query string or the form. An empty or non-numeric value
			// falls back to page 1.
			if(Request.Params["PageNo"]!=null)
				if (Request.Params["PageNo"].ToString()!="" && M_Pub.IsNumeric(Request.Params["PageNo"].ToString()))
					CurrentPage		=Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					CurrentPage		=1;
			else
				CurrentPage			=1;
			// Clamps to the last page first, then to page 1. For an empty list PageCount is 0, so
			// the value drops to 0 and the second check lifts it to 1. Example: 45 records give 3
			// pages, so PageNo=7 becomes 3 and CurrentPageIndex 2.
			if(CurrentPage>objPDS.PageCount)
				CurrentPage			=objPDS.PageCount;
			if(CurrentPage<1)
				CurrentPage			=1;
			objPDS.CurrentPageIndex	=CurrentPage-1;
			lbl_Page.Text			="记录： "+objDV.Count+" 条，共 "+objPDS.PageCount+" 页";
			// Shows the current page number in bold between angle brackets.
			lbl_CutPage.Text		="<<b>"+CurrentPage+"</b>>";
			// Navigation links get a URL only where a move is possible. On the first or last page
			// those links keep no URL.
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
			// The view is disposed only after DataBind has built the list items from it.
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
            // Header, footer and separator items carry no data row, so only data items are filled.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_PhotoAndVideo = (Label)e.Item.FindControl("lbl_PhotoAndVideo");
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                // Columns are read by position in the row from Company_VideoAccept_List, so
                // changing that result's column order breaks these lines.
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
                // The photo icon needs column 12 equal to "1" and a non-empty column 11. The video
                // icon shows for any column 13 value other than "0", including a null, which
                // ToString turns into an empty string.
                if (fldPhotoShow == "1" && fldPhotoTitle.Length > 0) lbl_PhotoAndVideo.Text += ("<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>");
                if (fldOther != "0") lbl_PhotoAndVideo.Text += ("<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>");

                // Sex and degree codes become display text through the helper components.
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
			// Items and DataKeys come from view state here, since GetList runs only on the first
			// load. Item i matches key i.
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid=(CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					// Each checked Mid is read back together with the company and user, so a
					// record that doesn't match them returns no row and is skipped.
					SqlDataReader dr=Com_Cls.Company_VideoAccept_Read(Mid.ToString(),Comid,Username);
					if(dr.Read()){paramvalue=paramvalue+","+dr["Resid"].ToString();}
					dr.Close();
				}
			}
			// Strips the leading comma. Checked rows resolving to 12 and 40 build ",12,40", which
			// is sent as "12,40". With nothing checked, an empty Param is sent.
			if(paramvalue.Length>0)
				paramvalue=paramvalue.Substring(1);
			// Page_Load set this button's form target to a new window, so this redirect loads
			// there.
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
					SqlDataReader dr=Com_Cls.Company_VideoAccept_Read(Mid.ToString(),Comid,Username);
					// The Resid values are gathered the same way as in the browse handler.
					if(dr.Read()){Resid=Resid+","+dr["Resid"].ToString();}
					dr.Close();
				}
			}
			if(Resid.Length>0)
				Resid=Resid.Substring(1);
			// The joined Resid list goes to the interview page.
			Response.Redirect("../Company/Com_ToInterview.aspx?Resid="+Resid);
		}
		#endregion

		#region 批量视频面试邀请
		/// <summary>
		/// 批量视频面试邀请
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_VideoApply_Click(object sender, System.EventArgs e)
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
					SqlDataReader dr=Com_Cls.Company_VideoAccept_Read(Mid.ToString(),Comid,Username);
					if(dr.Read()){Resid=Resid+","+dr["Resid"].ToString();}
					dr.Close();
				}
			}
			if(Resid.Length>0)
				Resid=Resid.Substring(1);
			// The joined Resid list goes to the video-interview page.
			Response.Redirect("../Company/Com_ToVideoInterview.aspx?Resid="+Resid);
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
					SqlDataReader dr=Com_Cls.Company_VideoAccept_Read(Mid.ToString(),Comid,Username);
					if(dr.Read()){paramvalue=paramvalue+","+dr["Resid"].ToString();}
					dr.Close();
				}
			}
			if(paramvalue.Length>0)
				paramvalue=paramvalue.Substring(1);
			// The joined Resid list goes to the Com_ToPersonDB page.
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
			// Single quotes are doubled because both values are concatenated into the SQL text.
			// Mid is an int, so it needs no quoting.
			string Comid		= Session["Comid"].ToString().Replace("'","''");
			string Username		= Session["comUsername"].ToString().Replace("'","''");
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int Mid			=	Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox chk_Mid=(CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					// Issues one DELETE per checked row, limited to this company and user.
					Com_Data.UpdateData("Delete [bst_Company_VideoAccept] Where Comid="+Comid+" And Username='"+Username+"' And Mid="+Mid);
				}
			}
			// Redirecting to the bare path reloads the list as a fresh GET, so Page_Load binds it
			// again. The PageNo is dropped, so the list returns to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion
	}
}
