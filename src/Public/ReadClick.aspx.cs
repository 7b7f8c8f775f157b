/*
 * Records one view of an item chosen by the TypeName and Param request values, raising a hit or
 * visit counter in the matching table. For "Info" and "HeadhuntJob" it also writes a JavaScript
 * document.write of the new count, so the response is meant to run as a script. For "Resume",
 * "Company" and "Job", the counter is skipped when the viewer's session id matches the item's
 * owner. A resume view made while a company session exists is also logged per company in
 * bst_Person_ViewList.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.Public
{
	public class ReadClick : System.Web.UI.Page
	{
		Components.Publics ClsPublic = new Components.Publics();
		Components.Database ClsDB = new Components.Database();
		Components.ResumeDB ClsResumeDB = new Components.ResumeDB();

        /// <summary>
        /// Page_Load runs only because it is attached to Load here.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

		private void Page_Load(object sender, System.EventArgs e)
		{
			string SqlStr;
			string PubType="";
			// Stays "0" unless Param passes IsNumeric, so every query below always gets a value.
			string PubParam="0";
			// Holds the count that is shown. It starts at "0", so a missing row still yields a
			// number.
			string PubNum="0";

			//读取传来的参数
			if (Request.Params["TypeName"] != null)
			{
				PubType = ClsPublic.ReplaceString(Request.Params["TypeName"].ToString());
			}
			if (Request.Params["Param"] != null)
			{
				if (ClsPublic.IsNumeric(Request.Params["Param"].ToString()))
				{
					PubParam = ClsPublic.ReplaceString(Request.Params["Param"].ToString());
				}
			}

			// An unknown or empty TypeName matches no case, so the response stays empty.
			switch (PubType)
			{
				case "Info"://信息浏览
							SqlStr = "Select Hits From [bst_Information_Base] Where Nid=" + PubParam;
							SqlDataReader SqlReaderInfo = ClsDB.ReaderRows(SqlStr);
							if (SqlReaderInfo.Read())
							{
								// The old Hits value is still taken from the reader opened before
								// this update.
								SqlStr = "Update [bst_Information_Base] Set Hits=Hits+1 Where Nid=" + PubParam;
								ClsDB.UpdateData(SqlStr);
								PubNum = SqlReaderInfo.GetValue(0).ToString();
							}
							SqlReaderInfo.Close();

							// The number shown is the old value plus one, matching the row after
							// its update. For example, Hits 41 becomes 42 and
							// "document.write(42);" is written. With no matching row,
							// "document.write(1);" is written.
							PubNum = Convert.ToString(Convert.ToInt32(PubNum) + 1);
							Response.Write("document.write(" + PubNum + ");");
							break;
				case "Resume"://简历浏览
							// VisitState is selected but not read below.
							SqlStr = "Select Resid,Perid,Username,VisitState From [bst_Person_Resume] Where Resid=" + PubParam;
							SqlDataReader SqlReaderResume = ClsDB.ReaderRows(SqlStr);
							if (SqlReaderResume.Read())
							{
								string BookResid = SqlReaderResume["Resid"].ToString();
								string BookPerid = SqlReaderResume["Perid"].ToString();
								string BookUsername = SqlReaderResume["Username"].ToString();
								//增加简历浏览数
								string SessionPerid = "";
								if (Session["Perid"] != null)
								{
									SessionPerid = Session["Perid"].ToString();
								}
								// An owner viewing their own resume does not raise its count; an
								// anonymous viewer (empty session id) always does.
								if (SessionPerid != BookPerid)
								{
									SqlStr = "Update [bst_Person_Resume] Set VisitNum=VisitNum+1 Where Perid=" + BookPerid + " And Resid=" + BookResid;
									ClsDB.UpdateData(SqlStr);
								}

								//保存简历浏览日志
								if (Session["Comid"] != null)
								{
									string BookComid = Session["Comid"].ToString();

									// Each combination of person, resume and company has at most
									// one log row. It is updated if found and added through
									// ResumeDB otherwise.
									SqlStr = "Select Mid From [bst_Person_ViewList] Where Perid=" + BookPerid + " And Resid=" + BookResid + " And Comid=" + BookComid;
									if (ClsDB.ReaderFlag(SqlStr))
									{
										SqlStr = "Update [bst_Person_ViewList] Set VisitNum=VisitNum+1,VisitDate=GetDate() Where Perid=" + BookPerid + " And Resid=" + BookResid + " And Comid=" + BookComid;
										ClsDB.UpdateData(SqlStr);
									}
									else
									{
										ClsResumeDB.Person_ViewList_Add(BookPerid, BookUsername, BookResid, BookComid);
									}
								}
							}
							SqlReaderResume.Close();
							break;
				case "Company"://公司查看
							SqlStr = "Select Comid,Username,UrlSign,WebUrl From [bst_Company_Account] Where Comid=" + PubParam;
							SqlDataReader SqlReaderCompany = ClsDB.ReaderRows(SqlStr);
							if (SqlReaderCompany.Read())
							{
								string BookComid = SqlReaderCompany["Comid"].ToString();
								//增加浏览数
								string SessionComid = "";
								if (Session["Comid"] != null)
								{
									SessionComid = Session["Comid"].ToString();
								}
								// A company viewing its own page is not counted.
								if (SessionComid != BookComid)
								{
									SqlStr = "Update [bst_Company_Account] Set VisitNum=VisitNum+1 Where Comid=" + BookComid.ToString();
									ClsDB.UpdateData(SqlStr);
								}
							}
							SqlReaderCompany.Close();
							break;
				case "Job"://职位浏览
							SqlStr = "Select Comid,Jobid From [bst_Company_Job] Where Jobid=" + PubParam;
							SqlDataReader SqlReaderJob = ClsDB.ReaderRows(SqlStr);
							if (SqlReaderJob.Read())
							{
								string BookComid = SqlReaderJob["Comid"].ToString();
								string BookJobid = SqlReaderJob["Jobid"].ToString();
								//增加浏览数
								string SessionComid = "";
								if (Session["Comid"] != null)
								{
									SessionComid = Session["Comid"].ToString();
								}
								// The job's owning company is compared, so a company browsing its
								// own jobs does not raise their counts.
								if (SessionComid != BookComid)
								{
									SqlStr = "Update [bst_Company_Job] Set VisitNum=VisitNum+1 Where Comid=" + BookComid.ToString() + " And Jobid=" + BookJobid.ToString();
									ClsDB.UpdateData(SqlStr);
								}
							}
							SqlReaderJob.Close();
							break;
				case "HeadhuntJob"://高薪聘请浏览
							SqlStr = "Select VisitNum From [bst_Headhunt_Job] Where Heaid=" + PubParam;
							SqlDataReader SqlReaderHeadhuntJob = ClsDB.ReaderRows(SqlStr);
							if (SqlReaderHeadhuntJob.Read())
							{
								SqlStr = "Update [bst_Headhunt_Job] Set VisitNum=VisitNum+1 Where Heaid=" + PubParam;
								ClsDB.UpdateData(SqlStr);
								PubNum = SqlReaderHeadhuntJob.GetValue(0).ToString();
							}
							SqlReaderHeadhuntJob.Close();

							// Like the Info case: the shown number is the old VisitNum plus one,
							// or 1 when no row exists.
							PubNum = Convert.ToString(Convert.ToInt32(PubNum) + 1);
							Response.Write("document.write(" + PubNum + ");");
							break;
			}
		}
	}
}
