/*
 * Shows a paged list of person records for the signed-in sub-site, filtered by the WorkPlace, Sex,
 * Degree, RegDate and Key request parameters, and runs bulk actions on checked rows. Page_Load
 * sends users without a session Subid to Login.aspx and calls SysCheck on every request. Only the
 * first request calls BindData, which searches, pages 15 rows at a time, builds the navigation
 * links and binds the grid; PersonList_ItemDataBound fills each row's display columns. Filters and
 * page number travel in the query string, so each button handler reads them back from the request
 * and redirects to reload the list.
 */
namespace DranoVio.c_WOffices
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	public class Person_Search_Result : System.Web.UI.Page
	{
		/// <summary>
		/// Helper objects for this page: cls_Publics for input checks and text lookups, cls_Offices
		/// for search, validation and deletion, cls_Systems for degree and place names, and
		/// cls_Database for direct updates.
		/// </summary>
		private Publics cls_Publics=new Publics();
		private Offices cls_Offices=new Offices();
		private Systems cls_Systems=new Systems();
		private Database cls_Database=new Database();


		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.DataGrid grd_PersonList;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.Button btn_SendMail;
		protected System.Web.UI.WebControls.Button btn_Auditing;
		protected System.Web.UI.WebControls.Button btn_Password;
		/// <summary>
		/// Sub-site id copied from the session in Page_Load and passed to the search in BindData.
		/// </summary>
		public string pub_Subid;

		private void Page_Load(object sender, System.EventArgs e)
		{

			// Response.Redirect with one argument ends the request, so the code below runs only
			// when the session holds a Subid.
			if (Session["Subid"]==null)
			{
				Response.Redirect("Login.aspx");
			}
			else
			{

				pub_Subid=Session["Subid"].ToString();

			}

			// Runs before binding and before any button handler, on postbacks as well as first
			// requests.
			SysCheck();
			// The grid is bound only on the first request; button handlers then work on the grid
			// rows restored on postback.
			if (!this.Page.IsPostBack)
			{

				//绑定信息
				BindData();
				// The button's click runs the browser confirm, and returning false cancels the
				// postback.
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中记录的审核资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");

			}

		}

		#region WEB 窗体设计器生成的代码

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

		#region 方法列表

		/// <summary>
		/// 绑定会员数据
		/// </summary>
		private void BindData()
		{

			// This local copy hides the field of the same name.
			string pub_Subid=this.pub_Subid;
			// Defaults used when a parameter is missing or fails IsNumeric: "0" for each numeric
			// filter and an empty key. The paging links repeat the values that result.
			string Param_StrWorkPlace="0";
			string Param_StrSex="0";
			string Param_StrDegree="0";
			string Param_StrRegDate="0";
			string Param_StrKey="";

			// Request.Params looks in the query string, form, cookies and server variables.
			if (Request.Params["WorkPlace"]!=null && cls_Publics.IsNumeric(Request.Params["WorkPlace"].ToString()))
				Param_StrWorkPlace=cls_Publics.ReplaceString(Request.Params["WorkPlace"].ToString());

			if (Request.Params["Sex"]!=null && cls_Publics.IsNumeric(Request.Params["Sex"].ToString()))
				Param_StrSex=cls_Publics.ReplaceString(Request.Params["Sex"].ToString());

			if (Request.Params["Degree"]!=null && cls_Publics.IsNumeric(Request.Params["Degree"].ToString()))
				Param_StrDegree=cls_Publics.ReplaceString(Request.Params["Degree"].ToString());

			if (Request.Params["RegDate"]!=null && cls_Publics.IsNumeric(Request.Params["RegDate"].ToString()))
				Param_StrRegDate=cls_Publics.ReplaceString(Request.Params["RegDate"].ToString());

			// Key gets no numeric check; any text passes through ReplaceString.
			if (Request.Params["Key"]!=null )
				Param_StrKey=cls_Publics.ReplaceString(Request.Params["Key"].ToString());

			
			DataView dataView = cls_Offices.Offices_Person_Search(Param_StrWorkPlace,Param_StrSex,Param_StrDegree,Param_StrRegDate,Param_StrKey,pub_Subid);
			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource = dataView;
			objPds.AllowPaging=true;
			// The page size must match the 15 used for row numbering in PersonList_ItemDataBound.
			objPds.PageSize=15;
			
			// Page numbers are 1-based; a non-numeric or out-of-range PageNo falls back to 1.
			// Example: 40 rows give PageCount 3; PageNo=5 shows page 1, and PageNo=2 sets
			// CurrentPageIndex 1, which shows rows 16–30.
			int CurPageIndex=1;
			if (Request.Params["PageNo"]!=null)
			{
				string PageNo=cls_Publics.ReplaceString(Request.Params["PageNo"].ToString());
				if (cls_Publics.IsNumeric(PageNo)==true && Convert.ToInt32(PageNo)>=1 && Convert.ToInt32(PageNo)<=objPds.PageCount)
					CurPageIndex=Convert.ToInt32(PageNo);
			}
			objPds.CurrentPageIndex = CurPageIndex - 1;
			
			//绑定当前页数,总记录,总页数，页码等数据
			lbl_Page.Text="共<font color=#ff0000>"+dataView.Count+"</font>条 分<font color=#ff0000>"+objPds.PageCount+"</font>页 | 当前<font color=#ff0000>"+CurPageIndex+"</font>页";
			// Must be set before DataBind below, because PersonList_ItemDataBound reads the page
			// number from this box.
			txt_PageNo.Text=CurPageIndex.ToString();
				
			// On the first page, First and Prev get no NavigateUrl and are only greyed out.
			if (objPds.IsFirstPage==false)
			{
				// Each link repeats all the filters, with Key URL-encoded, so the next request
				// runs the same search.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?WorkPlace="+Param_StrWorkPlace+"&Sex="+Param_StrSex+"&Degree="+Param_StrDegree+"&RegDate="+Param_StrRegDate+"&Key="+Server.UrlEncode(Param_StrKey)+"&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?WorkPlace="+Param_StrWorkPlace+"&Sex="+Param_StrSex+"&Degree="+Param_StrDegree+"&RegDate="+Param_StrRegDate+"&Key="+Server.UrlEncode(Param_StrKey)+"&PageNo="+Convert.ToString(CurPageIndex-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			// On the last page, Next and Last likewise stay without a URL and are greyed out.
			if (objPds.IsLastPage== false)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?WorkPlace="+Param_StrWorkPlace+"&Sex="+Param_StrSex+"&Degree="+Param_StrDegree+"&RegDate="+Param_StrRegDate+"&Key="+Server.UrlEncode(Param_StrKey)+"&PageNo="+Convert.ToString(CurPageIndex+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?WorkPlace="+Param_StrWorkPlace+"&Sex="+Param_StrSex+"&Degree="+Param_StrDegree+"&RegDate="+Param_StrRegDate+"&Key="+Server.UrlEncode(Param_StrKey)+"&PageNo="+objPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			
			grd_PersonList.DataSource=objPds;
			grd_PersonList.DataBind();
			// The view is disposed only after DataBind has read it.
			dataView.Dispose();

		}

		/// <summary>
		/// 检查会员资格
		/// </summary>
		private void SysCheck()
		{
			if (Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string pub_SuperName=Session["SuperName"].ToString();
				string pub_Subid=Session["Subid"].ToString();
				if (cls_Offices.System_Subweb_Valid(pub_SuperName,pub_Subid)==false)	Response.Redirect("Login.aspx");
			}
			else
			{
				Response.Redirect("Login.aspx");
			}
		}

		#endregion

		#region 绑定数据操作

		/// <summary>
		/// 绑定列表数据 
		/// </summary>
		protected void PersonList_ItemDataBound(Object sender,DataGridItemEventArgs e)
		{
				
			// Header and footer items have ItemIndex -1, so only data rows are filled.
			if (e.Item.ItemIndex >=0)
			{
				
				Label pub_Label = (Label)e.Item.FindControl("lbl_ResumeNum");
				// Fields are read by position: 0 Perid, 3 resume count, 5 sex, 6 degree, 8
				// province, 9 city, 11 flag. A change in the column order of the search result
				// shifts all of these.
				string pub_Perid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string pub_ResumeNum = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string pub_Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string pub_Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string pub_Provinceid = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string pub_Cityid = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string pub_Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();

				//获取当前页码
				int CurPageIndex=1;
				// Reads the page number that BindData wrote into txt_PageNo just before binding.
				if (cls_Publics.IsNumeric(txt_PageNo.Text.ToString())==true) CurPageIndex=Convert.ToInt32(txt_PageNo.Text.ToString());
				
				//自动填充编号
				e.Item.Cells[0].Text=Convert.ToString((CurPageIndex-1)*15+e.Item.ItemIndex+1);
				e.Item.Cells[3].Text=cls_Publics.Person_Sex(pub_Sex);
				e.Item.Cells[4].Text=cls_Systems.System_Degree_Read(pub_Degree,"1");
				e.Item.Cells[5].Text=cls_Systems.System_Place_Read(pub_Provinceid,pub_Cityid,"1");

				// A count of "0" is shown as plain text; any other count links to
				// Person_Resume_User.aspx with the row's Perid.
				if (pub_ResumeNum=="0")
					pub_Label.Text=pub_ResumeNum;
				else
					pub_Label.Text="<a href=Person_Resume_User.aspx?Perid="+pub_Perid+" class=uline>"+pub_ResumeNum+"</a>";

				//会员审核状态
				if (pub_Flag=="1")
					e.Item.Cells[9].Text="√";
				else
				{
					e.Item.Cells[9].Text="×";
					e.Item.Cells[9].ForeColor=Color.Red;
				}

			}

		}
		#endregion

		#region 事件操作
		/// <summary>
		/// Jump 链接按钮
		/// </summary>
		protected void btn_GoPage_Click(object sender,EventArgs e)
		{
			// Rebuilds the same filters as BindData from the posted request so that the redirect
			// keeps the current search.
			string pub_WorkPlace="0";
			string pub_Sex="0";
			string pub_Degree="0";
			string pub_RegDate="0";
			string pub_Key="";
			string pub_PageNo;
			
			if (Request.Params["WorkPlace"]!=null && cls_Publics.IsNumeric(Request.Params["WorkPlace"].ToString()))
				pub_WorkPlace=cls_Publics.ReplaceString(Request.Params["WorkPlace"].ToString());

			if (Request.Params["Sex"]!=null && cls_Publics.IsNumeric(Request.Params["Sex"].ToString()))
				pub_Sex=cls_Publics.ReplaceString(Request.Params["Sex"].ToString());

			if (Request.Params["Degree"]!=null && cls_Publics.IsNumeric(Request.Params["Degree"].ToString()))
				pub_Degree=cls_Publics.ReplaceString(Request.Params["Degree"].ToString());

			if (Request.Params["RegDate"]!=null && cls_Publics.IsNumeric(Request.Params["RegDate"].ToString()))
				pub_RegDate=cls_Publics.ReplaceString(Request.Params["RegDate"].ToString());

			if (Request.Params["Key"]!=null )
				pub_Key=cls_Publics.ReplaceString(Request.Params["Key"].ToString());

			// The typed page number is not checked here; BindData on the reloaded page shows page
			// 1 if it is invalid.
			pub_PageNo=cls_Publics.ReplaceString(txt_PageNo.Text.ToString());

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?WorkPlace="+pub_WorkPlace+"&Sex="+pub_Sex+"&Degree="+pub_Degree+"&RegDate="+pub_RegDate+"&Key="+Server.UrlEncode(pub_Key)+"&PageNo="+pub_PageNo.ToString());

		}

		/// <summary>
		/// 标记 按钮
		/// </summary>
		protected void btn_Flag_Click(object sender,EventArgs e)
		{
			
			// DataKeys[i] holds the Perid of Items[i]; Convert.ToInt32 throws if a key is not
			// numeric.
			for(int i=0;i<grd_PersonList.Items.Count;i++)
			{	
				int pub_Perid=System.Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
				CheckBox chk = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
				// Each checked row gets its own UPDATE that sets Flag=1; unchecked rows are left
				// alone.
				if (chk.Checked == true) cls_Database.UpdateData("Update [bst_Person_Account] Set Flag=1 Where Perid="+pub_Perid.ToString());
			
			}

			// Reloading the same URL makes BindData run again with the same filters and page, so
			// the new flags show.
			Response.Redirect(Request.RawUrl);		

		}

		/// <summary>
		/// 打回 按钮
		/// </summary>
		protected void btn_NoFlag_Click(object sender,EventArgs e)
		{

			for(int i=0;i<grd_PersonList.Items.Count;i++)
			{	
				int pub_Perid=System.Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
				CheckBox chk = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
				// Same loop as btn_Flag_Click, but sets Flag=0 on each checked row.
				if (chk.Checked == true) cls_Database.UpdateData("Update [bst_Person_Account] Set Flag=0 Where Perid="+pub_Perid.ToString());
			
			}

			Response.Redirect(Request.RawUrl);		

		}


		/// <summary>
		/// 密码 按钮
		/// </summary>
		protected void btn_Password_Click(object sender,EventArgs e)
		{
			// Builds a comma-separated id list. Example: checked ids 7 and 12 give ",7,12", and
			// removing the leading comma gives "7,12".
			string strParam="";

			for(int i=0;i<grd_PersonList.Items.Count;i++)
			{	
				int pub_Perid=System.Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
				CheckBox chk = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
				if (chk.Checked == true) strParam=strParam+","+pub_Perid.ToString();
			}

			if (strParam.Length>0)
				strParam=strParam.Substring(1);
			else
			{
				// With nothing checked, a script alerts and goes back a page; the return skips the
				// redirect.
				Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
				return;
			}

			// The inner query string is not encoded, so "&Param" belongs to the outer URL: PrevUrl
			// gets only the path and PageNo, without the filters, and Param gets the id list.
			Response.Redirect("Person_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+strParam);

		}

		/// <summary>
		/// 发邮件 按钮
		/// </summary>
		protected void btn_SendMail_Click(object sender,EventArgs e)
		{

			string strParam="";

			for(int i=0;i<grd_PersonList.Items.Count;i++)
			{	
				int pub_Perid=System.Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
				CheckBox chk = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
				if (chk.Checked == true) strParam=strParam+","+pub_Perid.ToString();
			}

			if (strParam.Length>0)
				strParam=strParam.Substring(1);
			else
			{
				Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
				return;
			}

			// Same URL layout as btn_Password_Click, sent to Person_SendMail.aspx.
			Response.Redirect("Person_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+strParam);

		}

		/// <summary>
		/// 删除 按钮
		/// </summary>
		protected void btn_Delete_Click(object sender,EventArgs e)
		{

			// Filters are read before deleting so the redirect returns to the same search.
			string Param_StrWorkPlace="0";
			string Param_StrSex="0";
			string Param_StrDegree="0";
			string Param_StrRegDate="0";
			string Param_StrKey="";

			if (Request.Params["WorkPlace"]!=null && cls_Publics.IsNumeric(Request.Params["WorkPlace"].ToString()))
				Param_StrWorkPlace=cls_Publics.ReplaceString(Request.Params["WorkPlace"].ToString());

			if (Request.Params["Sex"]!=null && cls_Publics.IsNumeric(Request.Params["Sex"].ToString()))
				Param_StrSex=cls_Publics.ReplaceString(Request.Params["Sex"].ToString());

			if (Request.Params["Degree"]!=null && cls_Publics.IsNumeric(Request.Params["Degree"].ToString()))
				Param_StrDegree=cls_Publics.ReplaceString(Request.Params["Degree"].ToString());

			if (Request.Params["RegDate"]!=null && cls_Publics.IsNumeric(Request.Params["RegDate"].ToString()))
				Param_StrRegDate=cls_Publics.ReplaceString(Request.Params["RegDate"].ToString());

			if (Request.Params["Key"]!=null )
				Param_StrKey=cls_Publics.ReplaceString(Request.Params["Key"].ToString());

			for(int i=0;i<grd_PersonList.Items.Count;i++)
			{	
				int pub_Perid=System.Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
				CheckBox chk = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
				// Each checked row is deleted through a separate Offices_Person_Delete call.
				if (chk.Checked == true) cls_Offices.Offices_Person_Delete(pub_Perid.ToString());
			}

			// Reuses the page number from txt_PageNo. If the deletions empty the last page, that
			// number exceeds PageCount and BindData falls back to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?WorkPlace="+Param_StrWorkPlace+"&Sex="+Param_StrSex+"&Degree="+Param_StrDegree+"&RegDate="+Param_StrRegDate+"&Key="+Server.UrlEncode(Param_StrKey)+"&PageNo="+txt_PageNo.Text.ToString());		

		}

		#endregion

	}
}
