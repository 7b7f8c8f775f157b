/*
 * Renders one page of a job listing, 20 rows per page, with matching navigation bars above and
 * below the list. On the first request, the page reads site settings and may stop with a closure
 * message; otherwise it binds the requested page of jobs. Each bound row is then formatted by
 * JobList_ItemDataBound. The Go buttons post back only to redirect, so every page change arrives
 * as a fresh GET request that carries a PageNo query value.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using DranoVio;
using DranoVio.Components;
namespace DranoVio.Campus
{
	public class JobSearch_List : System.Web.UI.Page
	{
		protected Label lbl_HeadPage;
		protected HyperLink hyl_HeadFirst;
		protected HyperLink hyl_HeadPrev;
		protected HyperLink hyl_HeadNext;
		protected HyperLink hyl_HeadLast;
		protected TextBox txt_HeadPageNo;
		protected Button btn_HeadGo;
		protected Label lbl_FootPage;
		protected HyperLink hyl_FootFirst;
		protected HyperLink hyl_FootPrev;
		protected HyperLink hyl_FootNext;
		protected HyperLink hyl_FootLast;
		protected TextBox txt_FootPageNo;
		protected Button btn_FootGo;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected DataList lit_JobList;
		public string pub_WebName;
		Publics publics=new Publics();
		Systems systems=new Systems();
		CampusDB campusDB=new CampusDB();
		/// <summary>
		/// Binding runs only on a GET request, so a postback from a Go button reaches its click
		/// handler without rebinding; the handler's redirect then triggers the bind.
		/// </summary>
		void Page_Load(object sender,EventArgs e){
			if(!Page.IsPostBack){
				page_load();
				lit_JobList_BindData();
			}
		}
		/// <summary>
		/// Reads the site parameter record. When WebState is "False", the response is cut off with
		/// CloseInfo before any list is bound; otherwise the record supplies pub_WebName.
		/// </summary>
		void page_load(){
			int SuccessTag;
			SuccessTag=0;
			Systems Set=new Systems();
			System.Data.SqlClient.SqlDataReader dr=Set.System_Parameter_Title(SuccessTag.ToString());
			if(dr!=null){
				if(dr["WebState"].ToString()=="False"){
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				this.pub_WebName=dr["WebName"].ToString();
				dr.Close();
			}
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Hooks Page_Load before the base OnInit runs, so the handler is in place when the page
		/// raises Load.
		/// </summary>
		override protected void OnInit(EventArgs e){
			InitializeComponent();
			base.OnInit(e);
		}
		void InitializeComponent(){
			this.Load+=new EventHandler(Page_Load);
		}
		#endregion
		/// <summary>
		/// Builds a PagedDataSource over the job view and uses it both to bind the list and to fill
		/// the two navigation bars.
		/// </summary>
		private void lit_JobList_BindData(){
			string strParentid;
			strParentid="0";
			System.Data.DataView dv=campusDB.Search_Job_CampusNew(strParentid);
			System.Web.UI.WebControls.PagedDataSource ps=new PagedDataSource();
			(ps).DataSource=dv;
			(ps).AllowPaging=true;
			(ps).PageSize=20;
			int CurPage;
			string strPageNo;
			// Any missing, non-numeric or out-of-range PageNo falls back to page 1. For example,
			// PageNo=7 with 3 pages shows page 1.
			if(Request.Params["PageNo"]!=null){
				strPageNo=publics.ReplaceString(Request.Params["PageNo"].ToString());
				if(publics.IsNumeric(strPageNo)){
					// Compared against PageCount, which is available only after DataSource and
					// PageSize are set above.
					if((Convert.ToInt32(strPageNo)>=1)&&(Convert.ToInt32(strPageNo)<=ps.PageCount)){
						CurPage=Convert.ToInt32(strPageNo);
					}
					else{
						CurPage=1;
					}
				}
				else{
					CurPage=1;
				}
			}
			else{
				CurPage=1;
			}
			(ps).CurrentPageIndex=CurPage-1;
			// Example with 45 rows: page 2 gives 21-40. Page 3 is the last page, so the range runs
			// from 41 to dv.Count, giving 41-45.
			int numStart=(ps).PageSize*(CurPage-1)+1;
			int numEnd;
			if(!(ps).IsLastPage){
				numEnd=numStart-1+(ps).PageSize;
			}
			else{
				numEnd=dv.Count;
			}
			lbl_HeadPage.Text="显示<font color=#FF3300>"+dv.Count.ToString()+"</font>条，第<font color=#FF3300>"+numStart.ToString()+"-"+numEnd.ToString()+"</font>条，共<font color=#FF3300>"+(ps).PageCount.ToString()+"</font>页";
			lbl_FootPage.Text="显示<font color=#FF3300>"+dv.Count.ToString()+"</font>条，第<font color=#FF3300>"+numStart.ToString()+"-"+numEnd.ToString()+"</font>条，共<font color=#FF3300>"+(ps).PageCount.ToString()+"</font>页";
			txt_HeadPageNo.Text=CurPage.ToString();
			txt_FootPageNo.Text=CurPage.ToString();
			// On the first page the First and Prev links get no URL and are only greyed. The last
			// page treats Next and Last the same way.
			if(!(ps).IsFirstPage){
				hyl_HeadFirst.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo=1";
				hyl_FootFirst.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo=1";
				hyl_HeadPrev.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+Convert.ToString(CurPage-1);
				hyl_FootPrev.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+Convert.ToString(CurPage-1);
			}
			else{
				hyl_HeadFirst.ForeColor=Color.Gray;
				hyl_FootFirst.ForeColor=Color.Gray;
				hyl_HeadPrev.ForeColor=Color.Gray;
				hyl_FootPrev.ForeColor=Color.Gray;
			}
			if(!(ps).IsLastPage){
				hyl_HeadNext.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+Convert.ToString(CurPage+1);
				hyl_FootNext.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+Convert.ToString(CurPage+1);
				hyl_HeadLast.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+(ps).PageCount.ToString();
				hyl_FootLast.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+(ps).PageCount.ToString();
			}
			else{
				hyl_HeadNext.ForeColor=Color.Gray;
				hyl_FootNext.ForeColor=Color.Gray;
				hyl_HeadLast.ForeColor=Color.Gray;
				hyl_FootLast.ForeColor=Color.Gray;
			}
			lit_JobList.DataSource=ps;
			lit_JobList.DataBind();
			// The view is disposed only after DataBind, because the list reads its rows while
			// binding.
			dv.Dispose();
		}
		/// <summary>
		/// Fills the labels of each data row from fixed column positions in the bound row. Header,
		/// footer and separator items are skipped.
		/// </summary>
		protected void JobList_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e){
			if(e.Item.ItemType==System.Web.UI.WebControls.ListItemType.Item||e.Item.ItemType==System.Web.UI.WebControls.ListItemType.AlternatingItem){
				Label lbl_workplace=(Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_monthpay=(Label)e.Item.FindControl("lbl_MonthPay");
				Label lbl_companyProperty=(Label)e.Item.FindControl("lbl_CompanyProperty");
				Label lbl_companyEmployees=(Label)e.Item.FindControl("lbl_CompanyEmployee");
				Label lbl_degree=(Label)e.Item.FindControl("lbl_Degree");
				Label lbl_mans=(Label)e.Item.FindControl("lbl_Mans");
				Label lbl_jobdesc=(Label)e.Item.FindControl("lbl_JobDesc");
				string strCompanyid=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string strComid=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string strProvince=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strNumber=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string strPlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string strLowPay=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string strNegotiable=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string strDegree=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string strNeedNum=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string strContent=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				// Only the first '|'-separated place entry is shown, and its two '-'-separated
				// parts are passed to System_Place_Read.
				if(strPlace!=System.DBNull.Value.ToString()&&strPlace.Length>0){
					string[] arrPlace=strPlace.Split('|');
					string[] arrPlace2=arrPlace[0].Split('-');
					lbl_workplace.Text=systems.System_Place_Read(arrPlace2[0],arrPlace2[1],"1");
				}
				// A Negotiable value of "1" takes precedence over any LowPay value.
				if(strNegotiable=="1"){
					lbl_monthpay.Text="面议";
				}
				else if(strLowPay!=System.DBNull.Value.ToString()){
					lbl_monthpay.Text=publics.Company_MonthPay(strLowPay);
				}
				// A value of "0" in these columns leaves the label unset.
				if(strProvince!=System.DBNull.Value.ToString()&&strProvince!="0"){
					lbl_companyProperty.Text=publics.Company_Property(strProvince);
				}
				if(strNumber!=System.DBNull.Value.ToString()&&strNumber!="0"){
					lbl_companyEmployees.Text=publics.Company_Employee(strNumber);
				}
				if(strDegree=="0"){
					lbl_degree.Text="不限";
				}
				else{
					lbl_degree.Text=systems.System_Degree_Read(strDegree,"1");
				}
				// A need count of "0" shows a fixed word instead of the number.
				if(strNeedNum!=System.DBNull.Value.ToString()){
					if(strNeedNum=="0"){
						lbl_mans.Text="若干";
					}
					else{
						lbl_mans.Text=strNeedNum.ToString();
					}
				}
				if(strContent!=System.DBNull.Value.ToString()&&strContent.Length>0){
					// Newlines and spaces are removed before the length test, so the 110-character
					// limit counts only the remaining characters.
					strContent=strContent.Replace("\n","");
					strContent=strContent.Replace(" ","");
					if(strContent.Length>110){
						// The text is HTML-encoded and the query values are URL-encoded before
						// going into the label, which renders its text as markup. Column 0
						// supplies Jobid and column 1 supplies Comid.
						lbl_jobdesc.Text=HttpUtility.HtmlEncode(strContent.Substring(0,110))+" <a href=../Company/Browse/JobDetail.aspx?Comid="+HttpUtility.UrlEncode(strComid)+"&Jobid="+HttpUtility.UrlEncode(strCompanyid)+" target=_blank><u>更详细</u></a>...";
					}
					else{
						lbl_jobdesc.Text=HttpUtility.HtmlEncode(strContent);
					}
				}
			}
		}
		/// <summary>
		/// The typed page number is not checked here. The bind that runs after the redirect
		/// validates it and falls back to page 1.
		/// </summary>
		protected void btn_HeadGo_Click(object sender,EventArgs e){
			string strPageNo=publics.ReplaceString((this.txt_HeadPageNo.Text).ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+strPageNo.ToString());
		}
		protected void btn_FootGo_Click(object sender,EventArgs e){
			string strPageNo=publics.ReplaceString((this.txt_FootPageNo.Text).ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+strPageNo.ToString());
		}
	}
}
