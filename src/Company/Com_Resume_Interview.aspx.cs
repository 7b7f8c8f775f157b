/*
 * Lists the logged-in company's interview invitations twenty to a page, showing each row's
 * ChatSign and ResultSign as marks, and acts on the rows the user has checked. The first-load path
 * checks the session, reads the site settings row, binds the list and adds the onclick scripts. On
 * postback, btn_Browse_Click sends the checked rows' Resid values to the multi-resume view. The
 * other handlers update or delete each checked invitation by its DataKeys id and redirect back
 * here, and the list is then bound again on a first-load request. Each handler checks the session
 * itself, since Page_Load does nothing on postback.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;
using DranoVio.Components;

namespace DranoVio.Company
{
	public class Com_Resume_Interview : System.Web.UI.Page
	{
		// 当前栏目
		public string pub_WebName;
		/// <summary>
		/// Set by Page_Parameter from the settings row; both stay null when that call returns no
		/// reader.
		/// </summary>
		public string pub_WebDomain;

		// 控件定义
		protected System.Web.UI.WebControls.DataList lit_Interview;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Already;
		protected System.Web.UI.WebControls.Button btn_Succeed;
		protected System.Web.UI.WebControls.Button btn_Lost;
		protected System.Web.UI.WebControls.Button btn_Browse;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;

		// 公共类及变量
		Publics torritec_Pub = new Publics();
		Systems torritec_Sys = new Systems();
		CompanyDB torritec_Com = new CompanyDB();


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Page_Limits();
				Page_Parameter();
				Data_Bind();
				btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
				// Only Browse opens a new window. The status buttons and Delete post back in place
				// and redirect back to this page.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
			}
		}

		/// <summary>
		/// 页面权限验证
		/// </summary>
		private void Page_Limits()
		{
			// The redirect ends the response, so later steps never run without both session
			// values; Prevurl lets the login page return here.
			if(Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// 页面基本信息
		/// </summary>
		private void Page_Parameter()
		{
			int PID = 0;
			DranoVio.Components.Systems Torritec_Sys = new Systems();
			// Settings are read for ID "0". When WebState is "False", CloseInfo is written, the
			// reader is closed and Response.End stops the request before the field assignments.
			SqlDataReader dr = Torritec_Sys.System_Parameter_Title(Convert.ToString(PID));
			if (dr!=null)
			{
				if(dr["WebState"].ToString() == "False")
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

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 数据绑定
		private void Data_Bind()
		{
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string pub_Comid = Session["Comid"].ToString();
			string pub_Username = Session["comUsername"].ToString();
			
			// Returns only invitations for the current company and user; its row keys become the
			// DataKeys used by the action buttons.
			DataView myDV = torritec_Com.Company_ResumeInterview_List(pub_Comid,pub_Username);

			PagedDataSource myPDS = new PagedDataSource();
			myPDS.DataSource = myDV;
			myPDS.AllowPaging = true;
			myPDS.PageSize = 20;

			// A missing or non-numeric PageNo falls back to 1. The value is clamped to the page
			// count first and to 1 second, so an empty list or a PageNo of 0 still shows page 1.
			// Example: 21 rows make 2 pages, and PageNo=5 becomes 2, with index 1 showing row 21.
			int intPage = (Request.Params["PageNo"] != null && Request.Params["PageNo"].ToString() != "" && torritec_Pub.IsNumeric(Request.Params["PageNo"].ToString())) ? Convert.ToInt32(Request.Params["PageNo"].ToString()) : 1;
			if(intPage > myPDS.PageCount)
				intPage = myPDS.PageCount;
			if(intPage < 1)
				intPage = 1;
			myPDS.CurrentPageIndex = intPage - 1;
			lbl_Page.Text = "面试邀请： " + myDV.Count.ToString() + " 份，共 " + myPDS.PageCount.ToString() + " 页";
			lbl_CutPage.Text = "<<b>" + intPage.ToString() + "</b>>";
			// Navigation links get URLs only away from the matching end. Example: on page 1 of 2,
			// only Next and Last point to page 2.
			if (!myPDS.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPage-1 );
			}
			if (!myPDS.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPage+1 );
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + myPDS.PageCount.ToString();
			}

			lit_Interview.DataSource = myPDS;
			lit_Interview.DataBind();
			// Binding has already copied the rows into list items, so disposing the view here does
			// not affect the rendered page.
			myDV.Dispose();
		}

		/// <summary>
		/// Reads row fields by position, so Company_ResumeInterview_List must return Resid at 4,
		/// ChatSign at 6, ResultSign at 7 and the person fields from 11 to 16. Non-data rows are
		/// skipped.
		/// </summary>
		protected void Interview_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) {
				System.Web.UI.WebControls.Label lbl_Realname = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Realname");
				System.Web.UI.WebControls.Label lbl_Sex = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Sex");
				System.Web.UI.WebControls.Label lbl_Degree = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Degree");
				System.Web.UI.WebControls.Label lbl_ChatSign = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ChatSign");
				System.Web.UI.WebControls.Label lbl_ResultSign = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ResultSign");
				
				string Perid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString ();
				string Username = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString ();
				string Resid = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString ();
				string ChatSign = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string ResultSign = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string Realname = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString ();
				string Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString ();
				string Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string PhotoUrl = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string State = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string R_Video = ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();

				// Realname is HTML-encoded before being placed in the link; the icon rules are a
				// non-empty PhotoUrl with State "1", and any R_Video other than "0".
				lbl_Realname.Text = "<a href=../Html/Resume/"+Resid+".html target=_blank>"+HttpUtility.HtmlEncode(Realname)+"</a>";
				if(State == "1"  && PhotoUrl.Length > 0 ) 
				   lbl_Realname.Text += "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>";
				if (R_Video != "0") lbl_Realname.Text += "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>";
				lbl_Sex.Text = torritec_Pub.Person_Sex(Sex);
				lbl_Degree.Text = torritec_Sys.System_Degree_Read(Degree,"1");
				// ChatSign "1" shows a check and any other value a dash; "1" is also the value
				// btn_Already_Click passes to Company_ResumeInterview_Already.
				if(ChatSign == "1") lbl_ChatSign.Text = "√";
				else lbl_ChatSign.Text = "-";
				// ResultSign "1" shows a green check and "2" a red cross, the values that
				// btn_Succeed_Click and btn_Lost_Click pass to Company_ResumeInterview_Result. Any
				// other value shows a dash in the default color.
				if(ResultSign == "1")
				{
					lbl_ResultSign.Text = "√";
					lbl_ResultSign.ForeColor = System.Drawing.Color.Green;
				}
				else if(ResultSign == "2")
				{
					lbl_ResultSign.Text = "×";
					lbl_ResultSign.ForeColor = System.Drawing.Color.Red;
				}
				else lbl_ResultSign.Text = "-";
			}

		}
		#endregion

		#region 操作事件
		/// <summary>
		/// For each checked invitation found for this company and user, Resid is appended after a
		/// comma and the leading comma is then removed. Example: Resid 88 and 92 give "88,92". With
		/// no checked rows, Param is empty.
		/// </summary>
		protected void btn_Browse_Click(object sender, System.EventArgs e)
		{
			string Param = "";
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string pub_Comid = Session["Comid"].ToString();
			string pub_Username = Session["comUsername"].ToString();
			for(int i=0;i<lit_Interview.Items.Count;i++)
			{			
				// Convert.ToInt32 throws on a non-numeric DataKeys value.
				int Iid = Convert.ToInt32(lit_Interview.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					SqlDataReader dr = torritec_Com.Company_ResumeInterview_Read(Iid.ToString(),pub_Comid,pub_Username);
					if(dr.Read()) Param += "," + dr["Resid"].ToString();				
					dr.Close();
				}
			}
			if(Param.Length > 0) Param = Param.Substring(1);
			Response.Redirect("../Resume/Browse/ResumeMultiList.aspx?Param=" + Param);
		}

		/// <summary>
		/// Flags each checked invitation through Company_ResumeInterview_Already with "1", then
		/// reloads this page at page 1, since PageNo is dropped.
		/// </summary>
		protected void btn_Already_Click(object sender, System.EventArgs e)
		{
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string pub_Comid = Session["Comid"].ToString();
			string pub_Username = Session["comUsername"].ToString();
			for(int i=0;i<lit_Interview.Items.Count;i++)
			{			
				int Iid = Convert.ToInt32(lit_Interview.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
					torritec_Com.Company_ResumeInterview_Already(pub_Comid,pub_Username,Iid,"1");
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// Records a result of "1" for each checked invitation, which the list then shows as a
		/// green check.
		/// </summary>
		protected void btn_Succeed_Click(object sender, System.EventArgs e)
		{
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string pub_Comid = Session["Comid"].ToString();
			string pub_Username = Session["comUsername"].ToString();
			for(int i=0;i<lit_Interview.Items.Count;i++)
			{			
				int Iid = Convert.ToInt32(lit_Interview.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
					torritec_Com.Company_ResumeInterview_Result(pub_Comid,pub_Username,Iid,"1");
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// Records a result of "2" for each checked invitation, which the list then shows as a red
		/// cross.
		/// </summary>
		protected void btn_Lost_Click(object sender, System.EventArgs e)
		{
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string pub_Comid = Session["Comid"].ToString();
			string pub_Username = Session["comUsername"].ToString();
			for(int i=0;i<lit_Interview.Items.Count;i++)
			{			
				int Iid = Convert.ToInt32(lit_Interview.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
					torritec_Com.Company_ResumeInterview_Result(pub_Comid,pub_Username,Iid,"2");
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// Deletes each checked invitation by id within the session's company and user, after the
		/// confirm dialog added in Page_Load, then reloads page 1.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string pub_Comid = Session["Comid"].ToString();
			string pub_Username = Session["comUsername"].ToString();
			for(int i=0;i<lit_Interview.Items.Count;i++)
			{			
				int Iid = Convert.ToInt32(lit_Interview.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
					torritec_Com.Company_ResumeInterview_Delete(pub_Comid,pub_Username,Iid);
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion
	}
}
