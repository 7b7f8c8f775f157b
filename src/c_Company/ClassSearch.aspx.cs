/*
 * Fills a job-search page for a company member of the sub-site in Session["Subid"]. Page_Load
 * stores that id in pub_Subid first, since SiteState and the featured résumé query both use it.
 * Then, on the first request only, it checks that the site is open and that the member's session
 * rights allow access. After that it binds four DataLists: featured résumés, top-level job types,
 * trades and top-level places.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	public class ClassSearch : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		protected DataList lit_Search_JobType;
		protected DataList lit_Search_Trade;
		protected DataList lit_Search_Place;
		protected DataList lit_Person_Showme;

		Publics pu				=new Publics();
		Database db				=new Database();
		Systems sys				=new Systems();

		protected override void OnInit(EventArgs e)
		{
			Load += new EventHandler(Page_Load);
			base.OnInit(e);
		}
		private void Page_Load(object sender, EventArgs e) 
		{
			if(Session["Subid"] == null)
			{
				// Response.Redirect ends the request here, so the else branch only runs when a
				// sub-site id is present.
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();
				
				if(!Page.IsPostBack) 
				{
					//验证站点，如果开通直接进入，未开通提示公告信息
					SiteState();
					//验证会员的相关权限
					Comsetting();
					Person_Showme();
					Search_JobType();
					Search_Trade();
					Search_Place();
				}
			}
		}

		//验证会员的相关权限
		private void Comsetting()
		{
			// All four session keys must exist; any missing one sends the user to Login.aspx with
			// the current path in Prevurl, and the reads below never run.
			if(Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strSetting=Session["comSetting"].ToString();
			string strTerm=Session["comTerm"].ToString();
			// Access needs comSetting to contain the substring "11" and comTerm to differ from
			// "0"; for example "0110" passes the first test and "1010" fails it.
			if(strSetting.IndexOf("11")<0 || strTerm=="0")
			{
				Response.Redirect("../c_Public/Error.aspx?Param=2911&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
		}



		//验证站点，如果开通直接进入，未开通提示公告信息
		private void SiteState()
		{
			Systems sys	=new Systems();
			SqlDataReader rdr=sys.System_Parameter_Title(pub_Subid);
			if (rdr!=null) 
			{
				// A closed site writes its CloseInfo text and ends the response, so no list is
				// bound; a null reader leaves pub_WebName and pub_WebDomain null.
				if(rdr["WebState"].ToString()=="False")
				{
					Response.Write(rdr["CloseInfo"].ToString());
					rdr.Close();
					Response.End();					
				}
				//体和网站标题
				pub_WebName=rdr["WebName"].ToString();
				pub_WebDomain=rdr["WebDomain"].ToString();
				rdr.Close();
			}

		}


		//职位搜索框中显示热门人才
		private void Person_Showme()
		{
			string strSQL="Select Top 20 r.Resid,r.Perid,r.CurrentJobType,r.CurrentJob,b.Realname,b.ShowmeAds,b.ShowmeDate From ";
			strSQL=strSQL + "[bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid ";
			// Keeps only this sub-site's persons whose ShowmeEndDate is today or later: DateDiff
			// in days is -1 for tomorrow (kept) and 1 for yesterday (dropped); newest ShowmeDate
			// first, at most 20 rows.
			strSQL=strSQL + "Where a.Subid=" + pub_Subid + " And r.Flag=1 And r.VisitState=1 And r.cnResume=1 And b.ShowmeFlag=1 And DateDiff(d,ShowmeEndDate,Getdate())<=0 Order By b.ShowmeDate Desc";
			DataView dv=db.ReaderDataView(strSQL);
			lit_Person_Showme.DataSource=dv;
			lit_Person_Showme.DataBind();
			dv.Dispose();
		}
		//显示推荐简历的现任职位等信息
		protected void Person_Showme_ItemDataBound(Object sender,DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{
				Label lbl_CurrentJob			=(Label)e.Item.FindControl("lbl_CurrentJob");
				// Positions 2 and 3 match CurrentJobType and CurrentJob in the Person_Showme
				// SELECT, so reordering its columns breaks this.
				string strCurrentJobType	=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string strCurrentJob		=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				// The lookup runs only when both codes are present; a null column converts to the
				// same string as DBNull.Value and is skipped.
				if(strCurrentJobType != System.DBNull.Value.ToString() && strCurrentJob != System.DBNull.Value.ToString())
				{
					lbl_CurrentJob.Text=sys.System_JobType_Read(strCurrentJobType,strCurrentJob,"1");
					if(lbl_CurrentJob.Text.Length>10)
					{
						lbl_CurrentJob.Text=lbl_CurrentJob.Text.Substring(0,10);
					}
				}
			}
		}
		//职位搜索框中显示职位类别列表
		private void Search_JobType()
		{
			// Only top-level rows (Parentid=0) with Jid above 1000 are listed, in Orderid order;
			// Search_Place filters places the same way.
			string strSQL="Select Jid,cnJobName,enJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			DataView dv=db.ReaderDataView(strSQL);
			lit_Search_JobType.DataSource=dv;
			lit_Search_JobType.DataBind();
			dv.Dispose();
		}
		//职位搜索框中显示行业类别列表
		private void Search_Trade()
		{
			string strSQL="Select Tid,cnName,enName From [bst_System_Trade] Order By Orderid Asc";
			DataView dv=db.ReaderDataView(strSQL);
			lit_Search_Trade.DataSource=dv;
			lit_Search_Trade.DataBind();
			dv.Dispose();
		}
		//职位搜索框中显示工作地点列表
		private void Search_Place()
		{
			string strSQL="Select Pid,cnPlaceName,enPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			DataView dv=db.ReaderDataView(strSQL);
			lit_Search_Place.DataSource=dv;
			lit_Search_Place.DataBind();
			dv.Dispose();
		}
		

	}
}
