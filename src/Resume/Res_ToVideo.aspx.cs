/*
 * Lets a logged-in person pick one or more jobs and one resume, then apply for a video interview
 * with each job's company. On first load it checks the login and the site state. It then binds the
 * jobs named in the comma-separated Jobid parameter that are active and still valid, along with
 * the person's resumes. The two ItemDataBound handlers format the work place text and enable only
 * resumes that pass their flags. The Apply postback reads the checked job rows and the checked
 * resume, then refreshes or adds a VideoAccept record for each job.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Resume
{
	/// <summary>
	/// Res_ToVideo 的摘要说明。
	/// </summary>
	public class Res_ToVideo : System.Web.UI.Page
	{
		//
		public string pub_WebName = "";					//网站名称
		//
		protected Button btn_Apply;
		protected DataList lit_JobList;
		protected DataList lit_ResumeList;
		//
		Publics				Common = new Publics();
		Systems				Sys = new Systems();
		Database			DB = new Database();
		ResumeDB			Res = new ResumeDB();
		LetterDB			Lett = new LetterDB();
		PersonDB			Pers = new PersonDB();
		CompanyDB			Comp = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!Page.IsPostBack){
				// LoginCheck runs first, so an anonymous visitor is redirected before any query.
				// Response.Redirect ends the request, so the later steps run only with a session.
				LoginCheck();
				Master_Init();
				JobList();
				MasterResumeList();
			}
		}

		//检查该用户是否登录
		private void LoginCheck(){
			string		Jobid = "";					//
			//接收
			if (Request.Params["Jobid"] != null)	Jobid=Common.ReplaceString(Request.Params["Jobid"].ToString());

			if (Session["Perid"] == null || Session["perUsername"] == null)	Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Jobid="+Jobid);
		}

		//初始化
		private void Master_Init(){
			int		ID=0;

			Systems	SP = new Systems();
			System.Data.SqlClient.SqlDataReader	rSP = SP.System_Parameter_Title(ID.ToString());
			if (rSP != null){
				//判断网站是否关闭
				if (rSP["WebState"].ToString() == "False"){
					Response.Write(rSP["CloseInfo"].ToString());rSP.Close();Response.End();
				}
				this.pub_WebName = rSP["WebName"].ToString();
				rSP.Close();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e){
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
		private void InitializeComponent(){    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//职位邀请列表
		private void JobList(){
			// Flag stays 1 only when Jobid is present and non-empty. Otherwise the page alerts and
			// closes, and the job list is never bound.
			int		Flag = 1;
			string	Jobid = "";
			string	Sql;
			//接收
			if (Request.Params["Jobid"] != null){
				if (Request.Params["Jobid"].ToString() != ""){
					Jobid = Common.ReplaceString(Request.Params["Jobid"].ToString());
				}else{
					Flag = 0;
				}
			}else{
				Flag = 0;
			}
			if (Flag == 0) Response.Write("<script>alert('请选择职位！');window.close();</script>");
			else{
				string[]	sJobid = Jobid.Split(',');
				// Lists only jobs with JobFlag=1 whose age in days since CreateDate is at most
				// ValidityDays, joined to their company account for the name.
				Sql="Select c.Comid,c.CompanyName,j.Jobid,j.JobName,j.WorkPlace,j.CreateDate From [bst_Company_Job] As j Inner Join [bst_Company_Account] As c On j.Comid=c.Comid Where j.JobFlag=1 And DateDiff(d,j.CreateDate,GetDate())<=j.ValidityDays ";
				// The first id opens the parenthesised OR list. A non-numeric first id becomes 0
				// so the clause stays well-formed, while later non-numeric ids are dropped.
				// Example: "5,x,7" gives "(j.Jobid=5 or j.Jobid=7)".
				Sql = Sql + " And (j.Jobid="+(Common.IsNumeric(sJobid[0].ToString()) ? sJobid[0].ToString() : "0");
				for (int i=1;i<sJobid.Length;i++) if (Common.IsNumeric(sJobid[i].ToString()))Sql = Sql + " or j.Jobid="+sJobid[i].ToString();
				Sql += ") Order By j.UpdateDate Desc";
				System.Data.DataView	dList = DB.ReaderDataView(Sql);
				lit_JobList.DataSource = dList;
				lit_JobList.DataBind();
				dList.Dispose();
			}
		}

		//工作地
		protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e){
			//判断CheckBox是否为空
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem){
				Label	lblWorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				// Column 4 of the row is WorkPlace, a "|"-separated list of "a-b" pairs. The loop
				// stops before the last piece, so "1-2|3-4|" yields two place lookups. Each result
				// is prefixed with ";", and Substring(1) later drops the leading one.
				string	myValue = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				if (myValue != System.DBNull.Value.ToString() && myValue != ""){
					string[]	mySplit = myValue.Split('|');
					for (int ii=0;ii<mySplit.Length-1;ii++){
						string[]	tSplit = mySplit[ii].Split('-');
						lblWorkPlace.Text = lblWorkPlace.Text + ";" + Sys.System_Place_Read(tSplit[0],tSplit[1],"1");
					}
					if (lblWorkPlace.Text.ToString() != "")	lblWorkPlace.Text = lblWorkPlace.Text.ToString().Substring(1);
				}
			}
		}

		//网站管理员简历邀请和HR简历邀请
		private void MasterResumeList(){	
			//检查用户是否已经登录
			if (Session["Perid"] == null || Session["perUsername"] == null)	Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string		Perid	= Session["Perid"].ToString();
			string		Username= Session["perUsername"].ToString();

			System.Data.DataView	dList = Res.Person_Resume_ApplyList(Perid,Username);
			lit_ResumeList.DataSource = dList;
			lit_ResumeList.DataBind();
			dList.Dispose();
		}

		//绑定简历记录
		protected void ResumeList_ItemDataBound(object sender, DataListItemEventArgs e){
			//判断RadioButton是否为空
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem){
				RadioButton	rbtnResid = (RadioButton)e.Item.FindControl("rbn_Resid");
				// Columns are read by position: 0 is the resume id, 7 the default flag, 9 and 10
				// one enable/audit pair, and 13 and 14 the other pair.
				string		Resid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string		Selects = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string		Masters = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string		Enables = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string		AuditFlag = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string		Organs = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string		Amastr = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string		Aenabl = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string		AlibraryManageFlag = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string		ToResVideo = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();

				// A resume is selectable when either flag pair is both "1". Other rows get a
				// disabled radio button, so btn_Apply_Click can never see them checked. The
				// onclick passes the 1-based row index to the client-side RadioClick2.
				if ((Enables=="1" && AuditFlag=="1")||(Aenabl=="1" && AlibraryManageFlag=="1")){
					//客户端
					rbtnResid.Attributes.Add("onclick","RadioClick2('"+Convert.ToString(e.Item.ItemIndex + 1)+"');");

					//默认简历
					if (Selects == "1")	rbtnResid.Checked=true;
				}else{
					rbtnResid.Enabled=false;
				}
			}
		}

		//申请视频面试
		protected void btn_Apply_Click(object sender, System.EventArgs e){
			string		Jobid = "";					//
			//接收
			if (Request.Params["Jobid"] != null)	Jobid=Common.ReplaceString(Request.Params["Jobid"].ToString());

			//检查用户是否已经登录
			if (Session["Perid"] == null || Session["perUsername"] == null)	Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Jobid="+Jobid);
			//
			string		sSql;
			string		Perid = Session["Perid"].ToString();
			string		perUsername = Session["perUsername"].ToString();
			string		RecList = "";									//记录的多个数值
			string		Resid = "0";

			//职位
			int	ii = 0;
			// Job ids come from the DataList's DataKeys for checked rows, not from the query
			// string. They are joined with a leading comma each, so "5" and "7" give ",5,7".
			for (int i=0;i<lit_JobList.Items.Count;i++){
				CheckBox	chkbtn_Jobid = (CheckBox)lit_JobList.Items[i].FindControl("chk_Jobid");
				if (chkbtn_Jobid.Checked){
					RecList = RecList + "," + lit_JobList.DataKeys[i].ToString();
					ii=1;
				}
			}
			if (ii==0){
				Response.Write("<script>alert('请选择职位！');history.back(-1);</script>");
				return;
			}

			// Drops the leading comma, turning ",5,7" into "5,7" for the split below.
			if (RecList.Length > 0) RecList = RecList.Substring(1);

			//简历
			int	jj=0;
			// Every row is scanned, so if several radios arrive checked, the last one wins.
			for (int i=0;i<lit_ResumeList.Items.Count;i++){
				RadioButton	rbndefault		= (RadioButton)lit_ResumeList.Items[i].FindControl("rbn_Resid");
				if (rbndefault.Checked){
					Resid = Convert.ToString(lit_ResumeList.DataKeys[i]);
					jj=1;
				}
			}
			if (jj == 0){
				Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
				return;
			}

			string[]	RecSplit = RecList.Split(',');
			for (int i=0;i<RecSplit.Length;i++){
				string	Jobidm = RecSplit[i].ToString();
				//首先检索该证职位所属公司
				sSql="Select Comid,Username From [bst_Company_Job] Where Jobid="+Jobidm.ToString();
				System.Data.SqlClient.SqlDataReader	rSql = DB.ReaderRow(sSql);
				// A job that is no longer found ends the handler without a message, skipping the
				// remaining jobs and the success alert.
				if (rSql == null) return;

				string	Comid = rSql["Comid"].ToString();
				string	comUsername = rSql["Username"].ToString();
				rSql.Close();
				
				//检查是否已经存在职位应聘
				sSql="Select Mid,UpdateDate From [bst_Company_VideoAccept] Where Comid="+Comid+" And Jobid="+Jobidm+" And Perid="+Perid+" And Resid="+Resid.ToString();
				System.Data.SqlClient.SqlDataReader	rSqlm = DB.ReaderRow(sSql);
				if (rSqlm != null){
					// A repeat application refreshes the record at most once in 24 hours after the last
					// UpdateDate.
					if (Convert.ToDateTime(rSqlm["UpdateDate"].ToString()).AddHours(24) < System.DateTime.Now){
						// Example: with UpdateDate at 09:00, a repeat application at 08:59 the
						// next day changes nothing, while one at 09:01 sets UpdateDate to the
						// database's current time.
						sSql="Update [bst_Company_VideoAccept] Set UpdateDate=Getdate() Where Mid="+rSqlm["Mid"].ToString()+" And Perid="+Perid;
						DB.UpdateData(sSql);
					}
					rSqlm.Close();
				}else{
					// With no prior record, adds one through CompanyDB, passing the company
					// account name read from the job row.
					string	sAccept = Comp.Company_VideoAccept_Add(Comid,comUsername,Jobidm,Perid,Resid);
				}
			}
			// Reached after every selected job has been refreshed, left unchanged or added.
			Response.Write("<script>alert('视频面试申请成功！');window.close();</script>");
		}
	}
}
