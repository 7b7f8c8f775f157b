/*
 * Lists a signed-in company's saved résumés, filtered by a Classid query parameter and shown in
 * pages of 20, and runs bulk actions on the rows the user ticks. Page_Load checks the session,
 * then on the first GET it checks permission, loads the site settings, fills both category lists
 * and binds the résumé list. On postback the DataList items come back from view state, so each
 * button handler walks those items and acts on the rows whose chk_Mid box is checked. Each action
 * then redirects, and the resulting fresh GET rebuilds the list from the database.
 */
using System;

using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	/// <summary>
	/// 公司简历库
	/// </summary>
	public class Com_Resume_Database : System.Web.UI.Page
	{
		/// <summary>
		/// Site name and domain are filled by Web_Config_Read; pub_Subid is copied from
		/// Session["Subid"] on every request before anything else runs.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		/// <summary>
		/// Renders one row per résumé through Resume_ItemDataBound; its DataKeys give each row's
		/// Mid, which the button handlers use.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_Resume;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Browse;
		protected System.Web.UI.WebControls.Button btn_FilterSucceed;
		protected System.Web.UI.WebControls.Button btn_Apply;
		protected System.Web.UI.WebControls.Button btn_FilterLost;
		protected System.Web.UI.WebControls.Button btn_Recycle;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.DropDownList ddl_DbClass;
		protected System.Web.UI.WebControls.DropDownList ddl_objDbClass;
		protected System.Web.UI.WebControls.Button btn_Move;
		
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All; 
		//定义公共类
		Publics publicclass = new Publics();
		/// <summary>
		/// Used by Resume_ItemDataBound to turn stored codes for degree, job type and place into
		/// display text.
		/// </summary>
		Systems systemclass = new Systems();
		Database dbclass = new Database();
		CompanyDB comdbclass = new CompanyDB();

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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{   
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// A missing Subid sends the visitor to the site index. Response.Redirect ends the request,
		/// so the else branch only runs when the session value exists.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if (Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// Binding only on the first load keeps postbacks from rebuilding the list, so the
				// checkbox states the user set survive until a button handler reads them.
				if (!this.Page.IsPostBack)
				{
					Check_Company();
					Web_Config_Read();
					Company_ResumeDbClass_Bind();
					Company_ResumeDatabase_List();

					// Browse and Apply set the form target to a new window, so their postback and
					// its redirect open in a separate tab. Delete asks for confirmation and
					// cancels the postback if the user declines.
					btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
					btn_Apply.Attributes.Add("onclick","this.form.target='_blank'");							
					btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
				}
			}
		}
		#region 验证用户是否经有权限查看此页

		/// <summary>
		/// Classid defaults to "0" when it is missing or non-numeric and is carried into both
		/// redirect URLs, so the user comes back to the same category.
		/// </summary>
		private void Check_Company()
		{
			string Param="0";
			if (Request.Params["Classid"]!=null && publicclass.IsNumeric(Request.Params["Classid"].ToString())==true)
			{
				Param=Request.Params["Classid"].ToString();
			}
			// All four company session values must be present, or the user is sent to the login
			// page. The redirect ends the request before the ToString calls below can hit a null.
			if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
			{	
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Classid="+Param.ToString());
			}
			string pare = Session["comSetting"].ToString();
			string term = Session["comTerm"].ToString();

			// Access needs comSetting to contain the substring "16" and comTerm to differ from
			// "0". Otherwise the user goes to the shared error page.
			if (pare.IndexOf("16") < 0 || term =="0")
			{
				Response.Redirect("../c_Public/Error.aspx?Param=2916&PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Classid="+Param.ToString());
			}
		}
		#endregion
		#region 读取网站配置
		/// <summary>
		/// This local Systems instance hides the field of the same name; only this method uses it.
		/// </summary>
		private void Web_Config_Read()
		{
			Systems systemclass = new Systems();
			SqlDataReader myReader = systemclass.System_Parameter_Title(pub_Subid);
			if (myReader != null)
			{
				// When WebState reads "False", the page prints CloseInfo in place of its content.
				// Response.End then stops the request, so the name and domain are never read.
				if (myReader["WebState"].ToString() == "False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}							
				pub_WebName = myReader["WebName"].ToString();
				pub_WebDomain = myReader["WebDomain"].ToString();
				myReader.Close();
			}
		}
		#endregion

		#region 绑定简历下载分类

		/// <summary>
		/// Fills the filter list and the move-target list with the same Cid/ClassName pairs in
		/// ascending Cid order. If the query holds a non-zero Classid, both lists preselect it.
		/// </summary>
		private void Company_ResumeDbClass_Bind()
		{
			string Param="0";
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{	
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
			string Comid = Session["Comid"].ToString();
			if (Request.Params["Classid"]!=null && publicclass.IsNumeric(Request.Params["Classid"].ToString())==true)
			{
				Param=Request.Params["Classid"].ToString();
			}

			// Comid comes from the session and is placed directly into the SQL text.
			string strExec = "Select Cid,ClassName From [bst_Company_ResumeDbClass] Where Comid="+Comid+" Order By Cid Asc";
			SqlDataReader myReader = dbclass.ReaderRows(strExec);
			while(myReader.Read())
			{
				ddl_DbClass.Items.Add(new ListItem(myReader["ClassName"].ToString(),myReader["Cid"].ToString()));
				ddl_objDbClass.Items.Add(new ListItem(myReader["ClassName"].ToString(),myReader["Cid"].ToString()));
			}
			myReader.Close();
			if (Param.ToString() !="0")
			{
				ddl_DbClass.SelectedValue = Param.ToString();
				ddl_objDbClass.SelectedValue = Param.ToString();
			}
		}

		/// <summary>
		/// Reloads the page with a GET carrying the chosen Cid. Page_Load then rebinds everything
		/// for that category, starting at page 1.
		/// </summary>
		protected void DbClass_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string Param = ddl_DbClass.SelectedValue.ToString();
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Classid="+Param.ToString());
		}
		#endregion

		#region 绑定简历库
		/// <summary>
		/// Gets the company's résumé rows for the current Classid from CompanyDB and shows one page
		/// of them. It also sets the four navigation links and the count labels.
		/// </summary>
		private void Company_ResumeDatabase_List()
		{
			string Param="0";
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{	
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();
			if (Request.Params["Classid"]!=null && publicclass.IsNumeric(Request.Params["Classid"].ToString())==true)
			{
				Param=Request.Params["Classid"].ToString();
			}

			DataView Resume_List = comdbclass.Company_ResumeDatabase_List(Comid,Username,Param);
			PagedDataSource PageData = new PagedDataSource();
			PageData.DataSource = Resume_List; 
			PageData.AllowPaging = true;
			PageData.PageSize = 20;

			// PageNo is accepted only when it is present, non-empty and numeric; anything else
			// means page 1.
			int CurrentPage;
			if (Request.Params["PageNo"]!=null)
			{
				if(Request.Params["PageNo"].ToString()!="" && publicclass.IsNumeric(Request.Params["PageNo"].ToString())==true)
				{
					CurrentPage = Convert.ToInt32(Request.Params["PageNo"].ToString());
				}
				else
				{
					CurrentPage = 1;
				}
			}
			else
			{
				CurrentPage = 1;
			}
			// Clamps the page into range. With 45 résumés PageCount is 3, so PageNo=7 becomes 3
			// and CurrentPageIndex becomes 2. If PageCount were 0, the first clamp would give 0
			// and the second lifts it back to 1.
			if (CurrentPage > PageData.PageCount)
				CurrentPage = PageData.PageCount;
			if (CurrentPage < 1)
				CurrentPage = 1;
			PageData.CurrentPageIndex = CurrentPage-1;
			// The total counts every row in the view, not just the page shown; the current page
			// number is wrapped in angle brackets with a bold tag.
			lbl_Page.Text = "简历： "+Resume_List.Count.ToString()+" 份，共 "+PageData.PageCount.ToString()+" 页";
			lbl_CutPage.Text = "<<b>"+CurrentPage.ToString()+"</b>>";

			// Links are given a URL only when a page exists in that direction, so on the first or
			// last page those links keep whatever URL they already had. Every link keeps the
			// current Classid.
			if(!PageData.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Classid="+Param+"&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Classid="+Param+"&PageNo="+Convert.ToString(CurrentPage-1);
			}
			if(!PageData.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Classid="+Param+"&PageNo="+Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Classid="+Param+"&PageNo="+PageData.PageCount.ToString();
			}
			lit_Resume.DataSource=PageData;
			lit_Resume.DataBind();
			// The DataList has already copied the page's rows during DataBind, so the view can be
			// disposed here.
			Resume_List.Dispose();
		}

		/// <summary>
		/// Fills each data row's labels from the bound DataRowView. Header and footer rows have no
		/// data item, so they are skipped.
		/// </summary>
		protected void Resume_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_Filter = (Label)e.Item.FindControl("lbl_Filter");
				Label lbl_Realname = (Label)e.Item.FindControl("lbl_Realname");
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_CurrentJob = (Label)e.Item.FindControl("lbl_CurrentJob");
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_WorkYears = (Label)e.Item.FindControl("lbl_WorkYears");

				// Columns are read by position, so these indexes must match the column order of
				// the view returned by Company_ResumeDatabase_List. Inserting or reordering a
				// column there would shift every value here.
				string Fid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string Perid = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Resumeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string Realname = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string Provinceid = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string Cityid = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string Trade = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string Job = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string WorkYears = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string Photo = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string Privacy = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string Video = ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
				string FilterSign = ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
				// FilterSign "1" and "2" are the values written by the FilterSucceed and
				// FilterLost buttons. Any other value, including empty, shows the unfiltered icon.
				if (FilterSign == "1")
				{
					lbl_Filter.Text = "<img src=../Images/Company/Icon1_FilterSucceed.gif width=12 height=12 alt=通过筛选>";
				}
				else if (FilterSign == "2")
				{
					lbl_Filter.Text = "<img src=../Images/Company/Icon1_FilterLost.gif width=12 height=12 alt=未通过筛选>";
				}
				else
				{
					lbl_Filter.Text = "<img src=../Images/Company/Icon1_FilterNo.gif width=12 height=12 alt=未筛选>";
				}
				// The name links to a static HTML page named after Resumeid and is HTML-encoded
				// before insertion. The photo icon needs Privacy "1" and a non-empty Photo; the
				// video icon is added for any Video value other than "0".
				lbl_Realname.Text = "<a href=../Html/Resume/"+Resumeid +".html target=_blank>"+Server.HtmlEncode(Realname) +"</a>";
				if (Privacy == "1" && Photo.Length>0)
				{
					lbl_Realname.Text = lbl_Realname.Text + "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>";
				}
				if (Video != "0")
				{
					lbl_Realname.Text = lbl_Realname.Text + "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>";
				}
				lbl_Sex.Text = publicclass.Person_Sex(Sex);
				lbl_Degree.Text = systemclass.System_Degree_Read(Degree,"1");
				lbl_CurrentJob.Text = systemclass.System_JobType_Read(Trade,Job,"1");
				lbl_WorkPlace.Text = systemclass.System_Place_Read(Provinceid,Cityid,"1");
				lbl_WorkYears.Text = publicclass.Public_WorkYears(WorkYears);
			}
		}

		#endregion

		/// <summary>
		/// Collects the Resid of each checked row into a comma-separated list and opens the
		/// multi-résumé viewer with it. A Mid that no longer returns a row is skipped.
		/// </summary>
		protected void btn_Browse_Click(object sender, System.EventArgs e)
		{
			string Param="";
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{	
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();
			for (int i = 0; i < lit_Resume.Items.Count; i++)
			{ 
				// DataKeys and Items share the same index, so key i belongs to the checkbox found
				// in item i.
				int Mid = System.Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid"); 
				if (chk_Mid.Checked)
				{
					SqlDataReader myReader = comdbclass.Company_ResumeDatabase_Read(Mid.ToString(),Comid,Username);
					if(myReader.Read())
					{
						Param = Param + ","+myReader["Resid"].ToString();
					}
					myReader.Close();
				}
			}
			// Each Resid was added with a leading comma, so ",12,40" becomes "12,40". With nothing
			// checked, Param stays empty and the redirect still happens with an empty value.
			if (Param.Length>0)
			{
				Param = Param.Substring(1);
			}
			Response.Redirect("../c_Resume/Browse/ResumeMultiList.aspx?Param="+Param.ToString());
		}

		/// <summary>
		/// Builds the same Resid list as btn_Browse_Click but sends it to the interview page as
		/// Resid.
		/// </summary>
		protected void btn_Apply_Click(object sender, System.EventArgs e)
		{
			string Param="";
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{	
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();
			for (int i = 0; i < lit_Resume.Items.Count; i++)
			{ 
				int Mid = System.Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid"); 
				if (chk_Mid.Checked)
				{
					SqlDataReader myReader = comdbclass.Company_ResumeDatabase_Read(Mid.ToString(),Comid,Username);
					if(myReader.Read())
					{
						Param = Param + ","+myReader["Resid"].ToString();
					}
					myReader.Close();
				}
			}
			if (Param.Length>0)
			{
				Param = Param.Substring(1);
			}
			Response.Redirect("../c_Company/Com_ToInterview.aspx?Resid="+Param.ToString());
		}

		/// <summary>
		/// Marks each checked row with FilterSign "1", then reloads the same category so the icons
		/// refresh.
		/// </summary>
		protected void btn_FilterSucceed_Click(object sender, System.EventArgs e)
		{
			string Param="0";
			if (Request.Params["Classid"]!=null && publicclass.IsNumeric(Request.Params["Classid"].ToString())==true)
			{
				Param=Request.Params["Classid"].ToString();
			}
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{	
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			for (int i = 0; i < lit_Resume.Items.Count; i++)
			{ 
				int Mid = System.Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid"); 
				if (chk_Mid.Checked)
				{
					comdbclass.Company_ResumeDatabase_Filter(Comid,Username,Mid,"1");
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Classid="+Param);
		}

		/// <summary>
		/// Same as btn_FilterSucceed_Click but writes FilterSign "2".
		/// </summary>
		protected void btn_FilterLost_Click(object sender, System.EventArgs e)
		{
			string Param="0";
			if (Request.Params["Classid"]!=null && publicclass.IsNumeric(Request.Params["Classid"].ToString())==true)
			{
				Param=Request.Params["Classid"].ToString();
			}
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{	
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			for (int i = 0; i < lit_Resume.Items.Count; i++)
			{ 
				int Mid = System.Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid"); 
				if (chk_Mid.Checked)
				{
					comdbclass.Company_ResumeDatabase_Filter(Comid,Username,Mid,"2");
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Classid="+Param);
		}
		
		/// <summary>
		/// For each checked row, copies its Perid, Resid, FilterSign, Classid and UpdateDate into
		/// the recycle store, then deletes it from the résumé database.
		/// </summary>
		protected void btn_Recycle_Click(object sender, System.EventArgs e)
		{
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{	
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			for (int i = 0; i < lit_Resume.Items.Count; i++)
			{ 
				int Mid = System.Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid"); 
				if (chk_Mid.Checked)
				{
					SqlDataReader myReader = comdbclass.Company_ResumeDatabase_Read(Mid.ToString(),Comid,Username);
					if(myReader.Read())
					{
						comdbclass.Company_ResumeRecycle_Add(Comid,Username,"0",myReader["Perid"].ToString(),myReader["Resid"].ToString(),"","0","0","0",myReader["FilterSign"].ToString(),myReader["Classid"].ToString(),"4",myReader["UpdateDate"].ToString());
					}	
					// The reader is closed before the delete call. The delete runs whether or not
					// the read found a row.
					myReader.Close();
					comdbclass.Company_ResumeDatabase_Delete(Comid,Username,Mid);
				}
			}
			// Redirects to the bare page path with no Classid, so the reloaded list uses category
			// "0".
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// Deletes each checked row outright without copying it anywhere, then reloads the current
		/// category.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string Param="0";
			if (Request.Params["Classid"]!=null && publicclass.IsNumeric(Request.Params["Classid"].ToString())==true)
			{
				Param=Request.Params["Classid"].ToString();
			}
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{	
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			for (int i = 0; i < lit_Resume.Items.Count; i++)
			{ 
				int Mid = System.Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid"); 
				if (chk_Mid.Checked)
				{
					comdbclass.Company_ResumeDatabase_Delete(Comid,Username,Mid);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Classid="+Param);
		}
		
		/// <summary>
		/// Moves each checked row to the category chosen in ddl_objDbClass, then reloads the
		/// category the user was viewing.
		/// </summary>
		protected void btn_Move_Click(object sender, System.EventArgs e)
		{
			string strExec;
			string Param="0";
			if (Request.Params["Classid"]!=null && publicclass.IsNumeric(Request.Params["Classid"].ToString())==true)
			{
				Param=Request.Params["Classid"].ToString();
			}
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{	
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
			string Cid;
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();
			int CidValue;
			// A target value that is not an integer sends the user back without changes; the
			// redirect ends the request, so the loop is not reached.
			if (!int.TryParse(ddl_objDbClass.SelectedValue.ToString(), out CidValue))
			{
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Classid="+Param.ToString());
			}
			Cid = CidValue.ToString();

			for (int i = 0; i < lit_Resume.Items.Count; i++)
			{ 
				int Mid = System.Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid"); 
				if (chk_Mid.Checked)
				{
					// Cid and Mid are integers here. Single quotes in the user name are doubled so
					// it fits inside the quoted SQL literal. Comid and Username limit the update
					// to the current company's own rows.
					strExec = "Update [bst_Company_ResumeDatabase] Set Classid="+Cid+" Where Comid="+Comid+" And Username='"+Username.Replace("'","''")+"' And Mid="+Mid.ToString()+"";
					dbclass.UpdateData(strExec);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Classid="+Param.ToString());
		}
	}
}
