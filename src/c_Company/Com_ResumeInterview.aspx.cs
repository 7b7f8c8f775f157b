/*
 * Lists interview records for the signed-in company user, twenty per page, and updates the rows
 * ticked on the current page. Page_Load checks Subid on every request. On first load only, it also
 * checks the login, loads the site title and binds the list, with Interview_ItemDataBound marking
 * each row's chat and result state. The handlers walk the DataList items alongside DataKeys under
 * the session's Comid and comUsername. Browse rereads each ticked record and redirects with its
 * Resids; the others call one CompanyDB update per ticked ID and reload the page.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace DranoVio.c_Company
{
	public class Com_Resume_Interview : System.Web.UI.Page
	{
		/// <summary>
		/// pub_Subid is refreshed every request; the name and domain are set only on first load and
		/// stay null on postbacks.
		/// </summary>
		public string pub_WebName,pub_WebDomain,pub_Subid;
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
		private DranoVio.Components.Publics DTPub = new DranoVio.Components.Publics();
		private DranoVio.Components.Systems DTSys = new DranoVio.Components.Systems();
		private DranoVio.Components.CompanyDB DTCompany = new DranoVio.Components.CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The redirect ends the response, so a missing Subid stops every request here,
			// postbacks included.
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();
			}
			// The handlers depend on the list restored on postback for their DataKeys and
			// checkboxes, so it is bound only here.
			if(!Page.IsPostBack)
			{
				Verification_User();
				SystemParameter_Title();
				Interview_Bind();
				// Browse opens its redirect in a new window; Delete posts back only if the user
				// confirms.
				btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
			}
		}

	
		private void Verification_User()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}
		private void SystemParameter_Title()
		{
			DranoVio.Components.Systems dtSys = new DranoVio.Components.Systems();
			SqlDataReader dr;
			dr=dtSys.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				// When WebState is "False" the CloseInfo text is written and Response.End stops
				// the page before binding; a null reader leaves the name and domain unset.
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
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
		/************************** 邀请列表 *************************/
		private void Interview_Bind()
		{
			// The check is repeated because both session values are converted with ToString just
			// below.
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string pub_Comid=Session["Comid"].ToString(),pub_Username=Session["comUsername"].ToString();
			DataView DataRow=DTCompany.Company_ResumeInterview_List(pub_Comid, pub_Username);
			PagedDataSource pds=new PagedDataSource();
			pds.DataSource=DataRow;
			pds.AllowPaging=true;
			pds.PageSize=20;
			int CurPage;
			// A missing, empty or non-numeric PageNo means page 1.
			if(Request.Params["PageNo"]!=null)
			{
				if(Request.Params["PageNo"].ToString()!="" && DTPub.IsNumeric(Request.Params["PageNo"].ToString()))
				{
					CurPage=Convert.ToInt32(Request.Params["PageNo"].ToString());
				}
				else
				{
					CurPage=1;
				}
			}
			else
			{
				CurPage=1;
			}
			// With 41 rows, PageCount is 3, so PageNo=9 shows page 3 and PageNo=0 shows page 1;
			// CurrentPageIndex is zero-based.
			if(CurPage>pds.PageCount)
				CurPage=pds.PageCount;
			if(CurPage<1)
				CurPage=1;
			pds.CurrentPageIndex=CurPage-1;
			lbl_Page.Text = "面试邀请： " + DataRow.Count.ToString() + " 份，共 " + pds.PageCount + " 页";
			// Renders the bold page number between literal < and >.
			lbl_CutPage.Text = "<<b>"+ CurPage.ToString() +"</b>>";
			//上一页，下一页
			if(!pds.IsFirstPage)
			{
				// On page 1 of 3 only Next (PageNo=2) and Last (PageNo=3) get URLs; on the last
				// page only First and Prev do.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage - 1);
			}
			if(!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage +1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pds.PageCount.ToString();
			}

			lit_Interview.DataSource=pds;
			lit_Interview.DataBind();
			DataRow.Dispose();
		}
		protected void Interview_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if ((e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem))
			{
				Label lbl_Realname = (Label)e.Item.FindControl("lbl_Realname");
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_ChatSign = (Label)e.Item.FindControl("lbl_ChatSign");
				Label lbl_ResultSign = (Label)e.Item.FindControl("lbl_ResultSign");

				// Fields are read by position, so the column order from
				// Company_ResumeInterview_List must match these indexes.
				string pub_Resid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string pub_Level = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_Userid = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_ChatSign = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string pub_isCommend = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string pub_Realname=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();			
                string pub_Sex=((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string pub_Degree=((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string pub_Photoview=((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string pub_Photo=((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string pub_isVideo=((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();

				lbl_Realname.Text = "<a href=../Html/Resume/" + pub_Userid + ".html target=_blank>" + HttpUtility.HtmlEncode(pub_Realname) + "</a>";
				// The photo icon needs Photo "1" and a non-empty Photoview; any isVideo but "0",
				// empty included, adds the video icon.
				if(pub_Photo=="1" && pub_Photoview.Length>0) lbl_Realname.Text += "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>";
				if(pub_isVideo!="0") lbl_Realname.Text += "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>";

				lbl_Sex.Text = DTPub.Person_Sex(pub_Sex);
				lbl_Degree.Text = DTSys.System_Degree_Read(pub_Degree,"1");
				// Only a ChatSign of "1" gets a tick. For isCommend, "1" is a green tick, "2" a
				// red cross, and any other value a plain dash.
				if(pub_ChatSign=="1") lbl_ChatSign.Text = "√"; else lbl_ChatSign.Text = "-";
				if(pub_isCommend=="1")
				{
					lbl_ResultSign.Text = "√";
					lbl_ResultSign.ForeColor=Color.Green;
				}
				else if(pub_isCommend=="2")
				{
					lbl_ResultSign.Text = "×";
					lbl_ResultSign.ForeColor=Color.Red;
				}
				else
				{
					lbl_ResultSign.Text = "-";
				}
			}
		}
		protected void btn_Browse_Click(object sender, System.EventArgs e)
		{
			string pub_Resids = ""; 
			SqlDataReader dr;
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string pub_Comid=Session["Comid"].ToString(),pub_Username=Session["comUsername"].ToString();
			// Items covers only the current page, and DataKeys[i] is the key of Items[i].
			for(int i=0;i<lit_Interview.Items.Count;i++)
			{
				int pub_ID=Convert.ToInt32(lit_Interview.DataKeys[i]);
				CheckBox chk_Mid= (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					// Each ticked ID is reread under the session's company and user; IDs without a
					// record are skipped.
					dr=DTCompany.Company_ResumeInterview_Read(pub_ID.ToString(),pub_Comid,pub_Username);
					if(dr.Read())
					{
						pub_Resids=pub_Resids + "," + dr["Resid"].ToString();
					}
					dr.Close();
				}
			}
			// The leading comma is dropped: Resids 8 and 31 build ",8,31" and send "8,31"; nothing
			// ticked sends an empty Param.
			if(pub_Resids.Length>0) pub_Resids=pub_Resids.Substring(1);
			Response.Redirect("../c_Resume/Browse/ResumeMultiList.aspx?Param=" + pub_Resids);
		}
		protected void btn_Already_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string pub_Comid=Session["Comid"].ToString(),pub_Username=Session["comUsername"].ToString();
			for(int i=0;i<lit_Interview.Items.Count;i++)
			{
				int pub_ID=Convert.ToInt32(lit_Interview.DataKeys[i].ToString());
				CheckBox chk_Mid= (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid");
				// Passes "1" for every ticked ID, then reloads the page.
				if(chk_Mid.Checked) DTCompany.Company_ResumeInterview_Already(pub_Comid,pub_Username,pub_ID,"1");
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		protected void btn_Succeed_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string pub_Comid=Session["Comid"].ToString(),pub_Username=Session["comUsername"].ToString();
			for(int i=0;i<lit_Interview.Items.Count;i++)
			{
				int pub_ID=Convert.ToInt32(lit_Interview.DataKeys[i].ToString());
				CheckBox chk_Mid= (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid");
				// Passes result code "1"; in the list, an isCommend of "1" is shown as a green
				// tick.
				if(chk_Mid.Checked) DTCompany.Company_ResumeInterview_Result(pub_Comid,pub_Username,pub_ID,"1");
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		protected void btn_Lost_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string pub_Comid=Session["Comid"].ToString(),pub_Username=Session["comUsername"].ToString();
			for(int i=0;i<lit_Interview.Items.Count;i++)
			{
				int pub_ID=Convert.ToInt32(lit_Interview.DataKeys[i].ToString());
				CheckBox chk_Mid= (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid");
				// Passes result code "2"; in the list, an isCommend of "2" is shown as a red
				// cross.
				if(chk_Mid.Checked) DTCompany.Company_ResumeInterview_Result(pub_Comid,pub_Username,pub_ID,"2");
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string pub_Comid=Session["Comid"].ToString(),pub_Username=Session["comUsername"].ToString();
			for(int i=0;i<lit_Interview.Items.Count;i++)
			{
				int pub_ID=Convert.ToInt32(lit_Interview.DataKeys[i].ToString());
				CheckBox chk_Mid= (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid");
				// Runs only after the client confirm added in Page_Load.
				if(chk_Mid.Checked) DTCompany.Company_ResumeInterview_Delete(pub_Comid,pub_Username,pub_ID);
			}
			// Redirecting to the bare path turns the postback into a GET and shows page 1 again.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
