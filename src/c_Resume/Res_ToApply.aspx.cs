/*
 * Runs the page where a logged-in person applies to one or more jobs. On first load it checks that
 * the site is open and the person is logged in, then binds the jobs named in the Jobid query
 * value, the person's resumes and their cover letters to the page controls. When the apply button
 * posts back, btn_Apply_Click reads the ticked jobs and the one checked resume with its Chinese
 * and/or English versions. For each job it records or refreshes an acceptance row and a personal
 * application row, then may mail the company a filled MailResume.htm copy of the resume and mail
 * the applicant the company's auto-reply. Session["Perid"] and Session["perUsername"] identify the
 * person at every stage, and Session["Subid"] carries the section number between requests.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.IO;

using DranoVio.Components;

namespace DranoVio.c_Resume
{
	/// <summary>
	/// Res_ToApply 的摘要说明。
	/// </summary>
	public class Res_ToApply : System.Web.UI.Page
	{
		/// <summary>
		/// Posts the form; its click handler btn_Apply_Click does all database writes and mail
		/// sending.
		/// </summary>
		protected System.Web.UI.WebControls.Button btn_Apply;
		/// <summary>
		/// Filled with the person's letters by Page_CvLetterList; each item's value is the letter's
		/// Mid, which also names the matching hidden input written into lbl_LetterDesc.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddl_Letter;
		/// <summary>
		/// Used as a carrier for hidden inputs, one per letter, holding the letter text for client
		/// script rather than showing visible text.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_LetterDesc;
		/// <summary>
		/// When checked at submit time, txt_Letter's text is added to the resume mail and stored
		/// with each application.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox chk_Letter;
		/// <summary>
		/// Its text is HTML-encoded into the mail letter block and separately passed through
		/// ReplaceRichString for storage.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txt_Letter;
		/// <summary>
		/// Bound to the requested jobs; on postback its DataKeys supply the job id of each row
		/// whose chk_Jobid box is ticked.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_JobList;
		/// <summary>
		/// Bound to the person's resumes; on postback its DataKeys supply the resume id of the row
		/// whose rbn_Resid is checked.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_ResumeList;
	
		/// <summary>
		/// Set from the WebName column of the site parameter row in Page_Config; stays null if that
		/// row is not returned.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Section number resolved in Page_Load; it is passed to System_Parameter_Title to read the
		/// site parameters.
		/// </summary>
		public string pub_Subid;

		/// <summary>
		/// Helper objects for string checks, lookups, raw SQL and resume, letter, person and
		/// company records; one set is created for each page instance, that is, for each request.
		/// </summary>
		Publics bll_pub = new Publics();
		Systems bll_sys = new Systems();
		Database bll_db = new Database();
		ResumeDB bll_res = new ResumeDB();
		LetterDB bll_lt = new LetterDB();
		PersonDB bll_per = new PersonDB();
		CompanyDB bll_com = new CompanyDB();

		/// <summary>
		/// Runs on every request to settle the section number, and on first load only to check
		/// access and site state and to fill the three lists and the letter controls.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 栏目编号
			pub_Subid = "0";
			// Session wins over the query string: with Session["Subid"]="3" and ?Subid=5 the
			// result is "3". A query value is used only when IsNumeric accepts it, otherwise the
			// value stays "0".
			if (Session["Subid"] != null)
				pub_Subid = Session["Subid"].ToString();
			else if (Request.Params["Subid"] != null && bll_pub.IsNumeric(Request.Params["Subid"].ToString()))
				pub_Subid = bll_pub.ReplaceString(Request.Params["Subid"].ToString());
			// Written back every time, so later requests and pages see the same section even when
			// the query string no longer carries it.
			Session["Subid"] = pub_Subid;

			// On postback the lists are not rebound, so btn_Apply_Click works on the DataList
			// items and DataKeys restored from view state together with the user's ticks.
			if (!Page.IsPostBack)
			{
				// Runs first so an anonymous visitor is redirected to login before any site or
				// list query runs; Response.Redirect ends the response.
				Page_Estate();
				// If the site is closed, Page_Config writes the close notice and ends the
				// response, so none of the binding below happens.
				Page_Config();
				// Client-side LetterChanged handles the checkbox click; the server only starts
				// both letter inputs disabled, so their state after that is up to the browser
				// script.
				chk_Letter.Attributes.Add("onclick","LetterChanged();");
				txt_Letter.Enabled = false;
				ddl_Letter.Enabled = false;
				// Job list first, then resumes, then letters; each later method checks the login
				// again on its own before reading session values.
				Page_JobList();
				Page_ResumeList();
				Page_CvLetterList();
			}
		}

		/// <summary>
		/// Sends a visitor without Perid or perUsername in session to the login page, passing this
		/// page's path plus the Jobid value so the login can return to the same job selection.
		/// </summary>
		private void Page_Estate()
		{
			// Stays empty when no Jobid is given, giving a return address ending in "?Jobid=" with
			// nothing after it.
			string vPrevUrl = "";
			if (Request.Params["Jobid"] != null)
				vPrevUrl = bll_pub.ReplaceString(Request.Params["Jobid"].ToString());
			// Both keys must be present; either one missing counts as logged out.
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Jobid=" + vPrevUrl);
		}

		/// <summary>
		/// Reads the site parameter row for the current section, stops the page when the site is
		/// marked closed, and otherwise stores the site name in pub_WebName.
		/// </summary>
		private void Page_Config()
		{
			// A local Systems instance is used here instead of the bll_sys field; both are new
			// objects of the same type.
			Systems bll_sys = new Systems();
			// The returned reader is read by column straight away without calling Read, so
			// System_Parameter_Title hands it back already on its row, or null when there is none.
			SqlDataReader sdr_title = bll_sys.System_Parameter_Title(pub_Subid);
			if(sdr_title != null)
			{
				// WebState is compared with the text "False", the string form of a false boolean;
				// any other value, including an empty one, lets the page continue.
				if (sdr_title["WebState"].ToString()=="False")
				{
					Response.Write(sdr_title["CloseInfo"].ToString());
					// Closed before Response.End, because End stops the request and the Close
					// further down would not run.
					sdr_title.Close();
					Response.End();
				}

				// Only reached when the site is open; the reader is closed right after the one
				// remaining read.
				pub_WebName		= sdr_title["WebName"].ToString();
				sdr_title.Close();
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Attaches the Load handler before base.OnInit runs the rest of page initialization.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Only Page_Load is attached here; the item and click handlers below are protected and are
		/// not attached in this class.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Reads the comma-separated Jobid query value, builds one SQL query for the active,
		/// unexpired jobs among those ids, and binds the result to lit_JobList.
		/// </summary>
		private void Page_JobList()
		{
			// Becomes 0 when Jobid is missing or empty; in that case no query runs.
			int vExistJob=1;
			string strSql="",vJobid="";
			if (Request.Params["Jobid"] != null)
			{
				// An empty Jobid is handled like a missing one, so "?Jobid=" also produces the
				// alert.
				if (Request.Params["Jobid"].ToString()!="")
					vJobid = bll_pub.ReplaceString(Request.Params["Jobid"].ToString());
				else
					vExistJob = 0;
			}
			else
				vExistJob = 0;

			// Response.Write does not stop the request, so Page_Load still goes on to bind the
			// resume and letter lists after the alert script is written.
			if (vExistJob == 0)
				Response.Write("<script>alert('请选择职位！');window.close();</script>");
			else
			{
				string[] arr_newsID;
				// Example: "12,15,abc" splits into three entries; only numeric entries become
				// conditions.
				arr_newsID = vJobid.Split(',');

				// Joins each job to its company account and keeps only jobs with JobFlag 1 whose
				// age in whole days, from CreateDate to now, is at most ValidityDays.
				strSql = "Select c.Comid,c.CompanyName,j.Jobid,j.JobName,j.WorkPlace,j.CreateDate " + 
						"From [bst_Company_Job] As j Inner Join [bst_Company_Account] As c On j.Comid=c.Comid " + 
						"Where j.JobFlag=1 And DateDiff(d,j.CreateDate,GetDate())<=j.ValidityDays ";
					// The first entry opens the parenthesised OR group; when it is not numeric,
					// "j.Jobid=0" keeps the group valid so later numeric ids can still be added
					// with "or".
					if (bll_pub.IsNumeric(arr_newsID[0].ToString()))
						strSql=strSql + " And (j.Jobid=" + arr_newsID[0].ToString();
					else
						strSql=strSql + " And (j.Jobid=0";
					// Trace: "12,x,15" gives "And (j.Jobid=12 or j.Jobid=15)"; "x,7" gives "And
					// (j.Jobid=0 or j.Jobid=7)".
					for(int j=1;j<arr_newsID.Length;j++)
					{
						if(bll_pub.IsNumeric(arr_newsID[j].ToString()))
							strSql = strSql + " or j.Jobid=" + arr_newsID[j].ToString();
					}
					// Closes the OR group and lists the most recently updated jobs first.
					strSql=strSql + ") Order By j.UpdateDate Desc";
				DataView dv = bll_db.ReaderDataView(strSql);
				lit_JobList.DataSource = dv;
				lit_JobList.DataBind();
				// Disposed once DataBind has copied the rows into the list items.
				dv.Dispose();
			}
		}
	
		/// <summary>
		/// Fills each job row's lbl_WorkPlace with readable place names built from the raw
		/// WorkPlace column.
		/// </summary>
		protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e) 
		{
			// Header, footer and separator items have no data row, so only normal and alternating
			// items are processed.
			if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item ) 
			{
				Label lbl_WorkPlace =(Label)e.Item.FindControl("lbl_WorkPlace");
				// Index 4 is WorkPlace in the Page_JobList select list (Comid, CompanyName, Jobid,
				// JobName, WorkPlace, CreateDate).
				string vWorkPlaceArea = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				// DBNull.Value.ToString() is the empty string, so both tests here check for an
				// empty value.
				if (vWorkPlaceArea != DBNull.Value.ToString() && vWorkPlaceArea != "")
				{
					string[] arr_newsID1;
					// The value is a '|'-separated list with a trailing '|'; the loop stops one
					// short of the end to skip the empty piece after the last separator.
					arr_newsID1 = vWorkPlaceArea.Split('|');
					for(int i=0;i<(arr_newsID1.Length-1);i++)
					{
						string[] arr_newsID2;
						arr_newsID2 = arr_newsID1[i].Split('-');
						// Each piece must hold area and city joined by '-', since index 1 of its
						// split is read. Example: "1-2|3-4|" gives ";A;B", where A and B are the
						// two looked-up names.
						lbl_WorkPlace.Text = lbl_WorkPlace.Text + ";" + bll_sys.System_Place_Read(arr_newsID2[0],arr_newsID2[1],"1");
				  }
					// Drops the leading ';' left by the loop, turning ";A;B" into "A;B"; an empty
					// label is left as it is.
					if (lbl_WorkPlace.Text.ToString()!="")
						lbl_WorkPlace.Text = lbl_WorkPlace.Text.ToString().Substring(1);
				}
			}
		}




		/// <summary>
		/// Binds the person's resumes from Person_Resume_ApplyList to lit_ResumeList, redirecting
		/// to login first if the session has no person.
		/// </summary>
		private void Page_ResumeList()
		{
			// 用户基本信息
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			// Reached only when both keys exist, because Response.Redirect above ends the response
			// otherwise.
			string vPerid		= Session["Perid"].ToString();
			string vPerUsername = Session["perUsername"].ToString();

			DataView dv = bll_res.Person_Resume_ApplyList(vPerid,vPerUsername);
			lit_ResumeList.DataSource = dv;
			lit_ResumeList.DataBind();
			// Disposed after binding, as with the job list.
			dv.Dispose();
		}

		/// <summary>
		/// Sets up each resume row: shows a panel for each language version that exists, marks
		/// incomplete versions, and enables the row's radio button only when at least one version
		/// is complete.
		/// </summary>
		protected void ResumeList_ItemDataBound(object sender, DataListItemEventArgs e) 
		{
			if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item ) 
			{
				// All seven controls are looked up by ID in the item template; none is checked for
				// null.
				RadioButton rbn_Resid = (RadioButton)e.Item.FindControl("rbn_Resid");
				Panel pan_CnResume		= (Panel)e.Item.FindControl("pan_CnResume");
				Panel pan_EnResume	= (Panel)e.Item.FindControl("pan_EnResume");
				CheckBox chk_CnResume  = (CheckBox)e.Item.FindControl("chk_CnResume");
				CheckBox chk_EnResume  = (CheckBox)e.Item.FindControl("chk_EnResume");
				Label lbl_CnLevel		= (Label)e.Item.FindControl("lbl_CnLevel");
				Label lbl_EnLevel		= (Label)e.Item.FindControl("lbl_EnLevel");

				// Columns are read by position from the Person_Resume_ApplyList row: 7 valid flag,
				// 8 and 12 Chinese and English presence flags, 9, 10, 13 and 14 the name and
				// work-years state flags.
				string vValid			= ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string vCnResume		= ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string vStateName		= ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string vStateWorkYears	= ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string vEnResume		= ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string vEnStateName		= ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string vEnStateWorkYears = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
			
				// Both panels start hidden and are shown only for a version whose presence flag is
				// "1".
				pan_CnResume.Visible = false;
				pan_EnResume.Visible = false;
				if (vCnResume == "1")
				{
					// 中文简历状态
					pan_CnResume.Visible = true;
					// A version counts as complete only when both its name state and work-years
					// state are "1"; otherwise its label shows the text meaning incomplete.
					if (vStateName != "1" || vStateWorkYears != "1")
						lbl_CnLevel.Text = "不完整";
				}

				if (vEnResume == "1")
				{
					// 英文简历状态
					pan_EnResume.Visible = true;
					if (vEnStateName != "1" || vEnStateWorkYears != "1")
						lbl_EnLevel.Text = "不完整";
				}
				// Registered under one fixed key, so the page emits the PageChkLoad call once
				// however many rows are bound.
				this.Page.RegisterStartupScript("PageChkLoad","<script>PageChkLoad();</script>");
				// At least one language version must be complete for the row to be selectable; if
				// neither is, the radio button is disabled in the else branch.
				if ((vStateName == "1" && vStateWorkYears == "1") || (vEnStateName == "1" && vEnStateWorkYears == "1"))
				{
					// ItemIndex is zero-based, so the first row passes "1" to the client script.
					string vIndex = Convert.ToString(e.Item.ItemIndex+1);
					string vCnChkResume,vEnChkResume;
					if (vStateName == "1" && vStateWorkYears == "1")
					{
						vCnChkResume = "1";
					}
					else
					{
						vCnChkResume = "0";
					}
					if (vEnStateName == "1" && vEnStateWorkYears == "1")
					{
						vEnChkResume = "1";
					}
					else
					{
						vEnChkResume = "0";
					}
					// Example: the first row with a complete Chinese version and an incomplete
					// English one gets onclick RadioClick('1','1','0').
					rbn_Resid.Attributes.Add("onclick","RadioClick('" + vIndex + "','" + vCnChkResume + "','" + vEnChkResume + "');");
					// A row whose valid flag is "1" is preselected, along with the checkbox of
					// each complete version.
					if (vValid == "1")
					{
						rbn_Resid.Checked = true;
						// These branches set vCnChkResume and vEnChkResume to the same values
						// already worked out for the onclick script.
						if (vStateName == "1" && vStateWorkYears == "1")
						{
							chk_CnResume.Checked = true;
							vCnChkResume = "1";
						}
						else
						{
							vCnChkResume = "0";
						}
						if (vEnStateName == "1" && vEnStateWorkYears == "1")
						{
							chk_EnResume.Checked = true;
							vEnChkResume = "1";
						}
						else
						{
							vEnChkResume = "0";
						}
						// Uses the fixed key "PageCutChkLoad", so when several rows are marked
						// valid only the first one's call is registered.
						this.Page.RegisterStartupScript("PageCutChkLoad","<script>PageCutChkLoad('" + vIndex + "','" + vCnChkResume + "','" + vEnChkResume + "');</script>");
					}
				}
				else
					rbn_Resid.Enabled=false;
			}
		}

		/// <summary>
		/// Loads the person's cover letters into ddl_Letter and writes each letter's text into a
		/// hidden input for the client-side ChangeLetter script.
		/// </summary>
		private void Page_CvLetterList()
		{
			// 用户基本信息
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			string vPerid		= Session["Perid"].ToString();
			string vPerUsername = Session["perUsername"].ToString();

			// The reader is expected to be non-null; Read is called on it directly.
			SqlDataReader sdr = bll_lt.Person_Letter_ReadList(vPerid,vPerUsername);
			// Starts at 1 and rises once per letter, so after n letters it equals n + 1.
			int i=1;
			while (sdr.Read())
			{
				ddl_Letter.Items.Add(new ListItem(sdr["LetterName"].ToString(),sdr["Mid"].ToString()));
				// Each hidden input is named "Hidden" plus the letter's Mid, matching the dropdown
				// item value, so script can find a letter's text from the selected value.
				lbl_LetterDesc.Text = lbl_LetterDesc.Text + "<input type='hidden' name='Hidden" + sdr["Mid"].ToString() +
					"' value='" + sdr["LetterDesc"].ToString() + "' />";
				i++;
			}
			sdr.Close();
			// Example: three letters give onchange "ChangeLetter(4);"; with none the call is
			// "ChangeLetter(1);".
			ddl_Letter.Attributes.Add("onchange","ChangeLetter(" + i.ToString() + ");");
		}


		/// <summary>
		/// Handles the apply post: checks the login, checks the job and resume selections, then for
		/// each selected job records the application, updates counters and sends the optional
		/// company and applicant mails before a success alert.
		/// </summary>
		protected void btn_Apply_Click(object sender, System.EventArgs e)
		{
			string strSql = "";
			// vEmailTemplete holds the full company mail body and is later reused for the
			// auto-reply body.
			string vCompanyEmail = "",vEmailTemplete = "";
			
			string vEmailSubject = "";				// 求职信邮件内容
			string vLetterDesc = "";				// 求职信
			// Reused: first the subject of the company resume mail, then the subject of the
			// auto-reply.
			string vSubjectReplace = "";			// 电子邮件主题
			// Receives each SendMail return value.
			string vResult = "";
			string vJobName = "";					// 职位名称
			string vCompanyName = "";				// 公司名称
			// The mail settings are read for section "0" here, not for pub_Subid.
			string vSubid = "0";

			string vPrevJobid		= "";
			string vAppPerid		= "";
			string strAcceptJobid	= "";
			// Stays "0" only if no resume row is checked, a case that returns early below.
			string strAcceptResid	= "0";
			string vCompanyComid		= "";
			string vCompanyUsername	= "";
			string vAcceptMail		= "";
			string vAutoReply		= "";
			string vAutoReplySubject= "";
			string vAutoReplyBody	= "";


			// Read only to rebuild the login return address if the session has expired.
			if (Request.Params["Jobid"] != null)
				vPrevJobid = bll_pub.ReplaceString(Request.Params["Jobid"].ToString());

			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Jobid=" + vPrevJobid);
			// Reached only when both session keys exist, as Response.Redirect ends the response
			// otherwise.
			vAppPerid		= Session["Perid"].ToString();
			string vAppPerUsername	= Session["perUsername"].ToString();
			// 遍历职位
			int vSelectJob = 0;
			// Builds a comma-led list of the ticked job ids from the list's DataKeys; ticks come
			// from the posted form over the view-state items.
			for(int i=0;i<lit_JobList.Items.Count;i++)
			{
				CheckBox chk_Jobid = (CheckBox)lit_JobList.Items[i].FindControl("chk_Jobid");
				if (chk_Jobid.Checked)
				{
					// Example: ticking the rows whose keys are 12 and 15 gives ",12,15".
					strAcceptJobid = strAcceptJobid + "," + lit_JobList.DataKeys[i].ToString();
					vSelectJob = 1;
				}
			}
			// No ticked job writes an alert that goes back a page and stops before any database
			// work.
			if (vSelectJob == 0)
			{
				Response.Write("<script>alert('请选择职位！');history.back(-1);</script>");
				return;
			}

			// Removes the leading comma: ",12,15" becomes "12,15".
			if (strAcceptJobid.Length>0)
				strAcceptJobid = strAcceptJobid.Substring(1);
			// 遍历简历
			int vSelectRes = 0;
			// Each flag becomes "1" when its language checkbox is ticked on the checked resume
			// row.
			string vCnState = "0",vEnState = "0";
			// Stored with the application: "1" for Chinese only, "2" for English only, "0" for
			// both.
			string vResumeLanguage="0";
			// Finds the checked resume row; if more than one row reports Checked, the later row's
			// key replaces strAcceptResid while vCnState and vEnState keep any "1" already set.
			for(int i=0;i<lit_ResumeList.Items.Count;i++)
			{
				RadioButton rbn_Resid	= (RadioButton)lit_ResumeList.Items[i].FindControl("rbn_Resid");
				CheckBox chk_CnResume	= (CheckBox)lit_ResumeList.Items[i].FindControl("chk_CnResume");
				CheckBox chk_EnResume	= (CheckBox)lit_ResumeList.Items[i].FindControl("chk_EnResume");
				if (rbn_Resid.Checked)
				{
					strAcceptResid = Convert.ToString(lit_ResumeList.DataKeys[i]);
					if (chk_CnResume.Checked)
					{
						vCnState = "1";
						vResumeLanguage="1";
					}
					if (chk_EnResume.Checked)
					{
						vEnState = "1";
						vResumeLanguage="2";
					}
					// When both boxes are ticked, the "2" set just above is replaced by "0".
					if (chk_CnResume.Checked && chk_EnResume.Checked)
					{
						vResumeLanguage="0";
					}
					// A checked resume with neither language ticked ends the request with an alert
					// before anything is written.
					if (vCnState == "0" && vEnState == "0")
					{
						Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
						return;
					}

					vSelectRes = 1;
				}
			}
			// No checked resume row also ends the request before anything is written.
			if (vSelectRes == 0)
			{
				Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
				return;
			}

			// 简历邮件摘要
			if (chk_Letter.Checked)
			{
				// The block's table colour is left as the {html_Border} placeholder, which is
				// filled when the whole template is completed further down.
				vEmailSubject = "<table width=700 border=0 align=center cellpadding=10 cellspacing=1 bgcolor={html_Border}>";
				vEmailSubject = vEmailSubject + "<tr><td bgcolor=#FFFFFF>";
				vEmailSubject = vEmailSubject + "<table width=100% border=0 cellspacing=0 cellpadding=4>";
				vEmailSubject = vEmailSubject + "<tr><td><strong>求职信</strong></td></tr>";
				// The letter text is HTML-encoded here, so markup typed by the person is shown as
				// text in the mail.
				vEmailSubject = vEmailSubject + "<tr><td>" + Server.HtmlEncode(txt_Letter.Text.ToString()) + "</td></tr>";
				vEmailSubject = vEmailSubject + "</table>";
				vEmailSubject = vEmailSubject + "</td></tr>";
				vEmailSubject = vEmailSubject + "</table>";
				vEmailSubject = vEmailSubject + "<table width=700 border=0 align=center cellpadding=0 cellspacing=0>";
				vEmailSubject = vEmailSubject + "<tr><td height=10 align=right></td></tr></table>";
				// A separate copy processed by ReplaceRichString is what gets stored with each
				// application row; it stays empty when the letter box is unchecked.
				vLetterDesc = bll_pub.ReplaceRichString(txt_Letter.Text.ToString());
			}

			// 读取站内邮件
			SqlDataReader sdr_com=null;
			string vWebsiteName="";
			string vWebsiteDomain="";
			string vWebsiteUrl="";
			string vSmtpMail			= "";
			string vSmtpUser			= "";
			string vSmtpPassword		= "";
			string vSmtpHost			= "";
			// As with the title row, the reader is read by column without Read and closed inside
			// the null check; if null, every mail setting stays empty.
			sdr_com = bll_sys.System_Parameter_Mail(vSubid);
			if(sdr_com != null)
			{
				vWebsiteName				= sdr_com["WebName"].ToString();
				vWebsiteDomain				= sdr_com["WebDomain"].ToString();
				vWebsiteUrl					= sdr_com["WebUrl"].ToString();
				vSmtpMail					= sdr_com["MailFrom"].ToString();
				vSmtpUser					= sdr_com["MailUsername"].ToString();
				vSmtpPassword				= sdr_com["MailPassword"].ToString();
				vSmtpHost					= sdr_com["MailSmtp"].ToString();
				sdr_com.Close();
			}
	
			string[] arr_Jobid;
			// Each id in the list produced by the job loop is handled in turn below.
			arr_Jobid = strAcceptJobid.Split(',');

			// Every job is processed on its own: its acceptance row, counters, personal row and
			// mails are finished before the next id starts.
			foreach (string item in arr_Jobid)
			{
				string vJobid = item.ToString();
				// Loads the company account and job settings that decide the recipient address,
				// the auto-reply text and whether the resume mail and auto-reply are sent.
				strSql = "Select c.Comid,c.Username,c.Email,c.CompanyName,c.AutoReplySubject,c.AutoReplyBody, " + 
						"j.JobName,j.AcceptMail,j.AutoReply From [bst_Company_Job] As j " + 
						"Inner Join [bst_Company_Account] As c On j.Comid=c.Comid " + 
						"Where j.Jobid=" + vJobid.ToString();
				sdr_com = bll_db.ReaderRow(strSql);
				// A job without a row ends the handler at once; jobs handled before it keep their
				// writes and mails, and no success alert is written.
				if (sdr_com == null)
				{
					return;
				}	

				vCompanyComid				= sdr_com["Comid"].ToString();
				vCompanyUsername			= sdr_com["Username"].ToString();
				vCompanyEmail				= sdr_com["Email"].ToString();
				vCompanyName				= sdr_com["CompanyName"].ToString();
				vAutoReplySubject			= sdr_com["AutoReplySubject"].ToString();
				vAutoReplyBody				= sdr_com["AutoReplyBody"].ToString();
				vJobName					= sdr_com["JobName"].ToString();
				vAcceptMail					= sdr_com["AcceptMail"].ToString();
				vAutoReply					= sdr_com["AutoReply"].ToString();
				sdr_com.Close();

				// Set to 1 only when an acceptance row is added or refreshed; both the SendNum
				// count and the two mails depend on it.
				int IsAppRes = 0;

				// Looks for an earlier acceptance of this same resume by this person for this
				// company and job.
				strSql = "Select Mid,ApplyDate From [bst_Company_ResumeAccept] Where Comid=" + vCompanyComid + 
						" And Jobid=" + vJobid + " And Perid=" + vAppPerid + " And Resid=" + strAcceptResid;
				sdr_com = bll_db.ReaderRow(strSql);
				if (sdr_com != null)	// 简历重投 24小时
				{
					// Re-applying counts only after 24 hours. Example: applied yesterday at 10:00,
					// now 09:00: 10:00 today is not earlier than now, so nothing changes and
					// IsAppRes stays 0.
					if(Convert.ToDateTime(sdr_com["ApplyDate"].ToString()).AddHours(24) < DateTime.Now)
					{
						// A refresh raises ApplyClick, resets ApplyDate and VisitSign, and
						// replaces the stored letter and resume language with the current choice.
						strSql = "Update [bst_Company_ResumeAccept] Set ApplyClick=ApplyClick+1,ApplyDate=Getdate()";
						strSql = strSql + ",LetterDesc='" + vLetterDesc + "'";
						strSql = strSql + ",VisitSign=0";
						strSql = strSql + ",ResumeLanguage=" + vResumeLanguage;
						strSql = strSql + " Where Mid=" + sdr_com["Mid"].ToString();
						strSql = strSql + " And Perid=" + vAppPerid;
						bll_db.UpdateData(strSql);
						IsAppRes = 1;
					}
					sdr_com.Close();
				}
				else
				{
					// First application for this combination: a new acceptance row is added
					// through the company component.
					bll_com.Company_ResumeAccept_Add(vCompanyComid,vCompanyUsername,
						vJobid,vAppPerid,strAcceptResid.ToString(),vLetterDesc,vResumeLanguage);
					IsAppRes = 1;
				}
				
				if (IsAppRes == 1)
				{
					// 更新日接受简历数
					strSql = "Update [bst_Company_Job] Set SendNum=SendNum+1 Where Comid=" + vCompanyComid + " And Jobid=" + vJobid;
					bll_db.UpdateData(strSql);
				}

				// The personal application record is kept apart from the company acceptance row
				// and follows the same 24-hour rule.
				strSql = "Select Mid,ApplyDate From [bst_Person_JobApply] Where Comid=" + vCompanyComid + 
						" And Jobid=" + vJobid + " And Perid=" + vAppPerid + " And Resid=" + strAcceptResid;
				sdr_com = bll_db.ReaderRow(strSql);
				if(sdr_com != null)
				{
					// 职位连续投递 24小时后重发职位
					if(Convert.ToDateTime(sdr_com["ApplyDate"].ToString()).AddHours(24) < DateTime.Now)
					{
						strSql = "Update [bst_Person_JobApply] Set ApplyDate=Getdate() Where Mid=" + sdr_com["Mid"].ToString();
						strSql = strSql + " And Perid=" + vAppPerid;
						bll_db.UpdateData(strSql);
					}
					sdr_com.Close();
				}
				else
					bll_res.Person_JobApply_Add(vAppPerid,vAppPerUsername,strAcceptResid.ToString(),vCompanyComid,vJobid,vResumeLanguage);


				// 自动邮件
				if (vAcceptMail == "1" && IsAppRes == 1)
				{
					// Loads the section switches for both language versions, plus the template id,
					// for the chosen resume; a resume with Flag 1 and at least one language
					// present is required, otherwise no mail is sent.
					strSql = "Select cnResume,StateWishJob,StateAppraise,StateEducate,StateWork," + 
									"StateLanguage,StateTrain,StateSkill,StateIt,StateItem,StateCert,StateAddons,SkillKeep," + 
									"EnResume,EnStateWishJob,EnStateAppraise,EnStateEducate,EnStateWork,EnStateLanguage,EnStateTrain,EnStateSkill," + 
									"EnStateIt,EnStateItem,EnStateCert,EnStateAddons,EnSkillKeep,TemplateID " + 
									"From [bst_Person_Resume] Where Flag=1 And (cnResume=1 or enResume=1) ";
					strSql = strSql + "And Perid=" + vAppPerid + " And Resid=" + strAcceptResid;
					sdr_com = bll_db.ReaderRow(strSql);
					if (sdr_com != null)
					{
						// The four colours come from the resume's display template row, or from
						// the fixed set below when no template row is found.
						string BackColor, Border, ModlueColor, ModlueFontColor;
						strSql = "Select * From [bst_Person_Template] Where Tid=" + sdr_com["TemplateID"].ToString();
						SqlDataReader sdr_tpl = bll_db.ReaderRow(strSql);
						if(sdr_tpl != null)					
						{
							BackColor			= sdr_tpl["BackColor"].ToString();
							Border				= sdr_tpl["Border"].ToString();
							ModlueColor			= sdr_tpl["ModlueColor"].ToString();
							ModlueFontColor		= sdr_tpl["ModlueFontColor"].ToString();
							sdr_tpl.Close();
						}
						else	// 默认显示模板
						{
							// Fixed colours used when TemplateID matches no row in
							// bst_Person_Template.
							BackColor			= "#226995";
							Border				= "#134A71";
							ModlueColor			= "#226995";
							ModlueFontColor		= "#1F6087";
						}

						// The mail layout is read from MailResume.htm on each pass, so every job
						// starts from a fresh copy with all placeholders in place.
						StreamReader mySR = new StreamReader(Server.MapPath("../Public/MailResume.htm"),System.Text.Encoding.Default);
						vEmailTemplete = mySR.ReadToEnd();
						mySR.Close();

						// 读取中文基本信息
						if (vCnState == "1")
						{
							string vEducate, vWork, vLanguage, vTrain, vItSkill, vItem, vCert, vAddons;
							// Every section placeholder below becomes "display:" or
							// "display:none"; a table placeholder is filled only when its section
							// is shown and is otherwise left inside the hidden block.
							vEmailTemplete = vEmailTemplete.Replace("{html_CnResume}","style='display:'");

							// 个人模块信息
							if (sdr_com["StateWishJob"].ToString() == "1")
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_WishJobDiv}","display:");
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_WishJobDiv}","display:none");
							}
							if (sdr_com["StateAppraise"].ToString() == "1")
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_AppraiseDiv}","display:");
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_AppraiseDiv}","display:none");
							}

							// Each shown section gets its HTML from the matching Chinese helper,
							// which queries the rows with language code "1".
							if (sdr_com["StateEducate"].ToString() == "1")
							{
								vEducate = this.Page_Educate(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_EducateDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_EducateTable}",vEducate);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EducateDiv}","display:none");
							}

							if (sdr_com["StateWork"].ToString() == "1")
							{
								vWork = this.Page_Work(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_WorkDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_WorkTable}",vWork);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_WorkDiv}","display:none");
							}

							if (sdr_com["StateLanguage"].ToString() == "1")
							{
								vLanguage = Page_Language(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_LanguageDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_LanguageTable}",vLanguage);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_LanguageDiv}","display:none");
							}

							// The skill section shows only when both its state flag and the
							// SkillKeep flag are "1".
							if (sdr_com["StateSkill"].ToString() == "1" && sdr_com["SkillKeep"].ToString() == "1")
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_SkillDiv}","display:");
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_SkillDiv}","display:none");
							}

							if (sdr_com["StateTrain"].ToString() == "1")
							{
								vTrain = Page_Train(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_TrainDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_TrainTable}",vTrain);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_TrainDiv}","display:none");
							}

							if (sdr_com["StateIt"].ToString() == "1")
							{
								vItSkill = Page_ItSkill(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_ItSkillDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_ItSkillTable}",vItSkill);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_ItSkillDiv}","display:none");
							}

							if (sdr_com["StateItem"].ToString() == "1")
							{
								vItem = Page_Project(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_ItemDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_ItemTable}",vItem);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_ItemDiv}","display:none");
							}

							if (sdr_com["StateCert"].ToString() == "1")
							{
								vCert = Page_Cert(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_CertDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_CertTable}",vCert);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_CertDiv}","display:none");
							}

							if (sdr_com["StateAddons"].ToString() == "1")
							{
								vAddons = Page_Addons(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_AddonsDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_AddonsTable}",vAddons);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_AddonsDiv}","display:none");
							}

							SqlDataReader sdr = null; 
							// Reads the Chinese detail row; if Read finds no row, every detail
							// placeholder stays in the template and the reader is still closed.
							sdr = bll_res.Person_Browse_CResumeDetail_Read(vAppPerid,strAcceptResid);
							if(sdr.Read())
							{
								string vDegree = "";
								string vGraduate = "";
								string vHomePlace = "";
								string vWorkPlace = "";
								string vPhotoUrl = "";
								string vCurrentIndustry = "";
								string vWorkYears = "";
								string vCurrentPay = "";
								string vWishPay = "";
								string vWishTrade = "";
								string vTrade = "";
								string vWishJobName = "";
								string vWishJob = "";
								string vWishWorkPlace = "";
								string vPlace = "";
								string vOnJobDate = "";
								string vRequire = "";
								string vBaseInfo = "";
								string vTitle = "";
								string vAppraise = "";
								string vAppraiseHTML = "";
								string vWorkObject = "";
								string vWorkObjectHTML = "";
								string vSkillDesc = "";
								string vSkillDescHTML = "";
								string vContact1 = "";
								string vContact2 = "";
								string vContact3 = "";
								string vContactWay1 = "",vContactWay2 = "",vContactWay3 = "";
								string vContact = "";
								string vContactHTML = "",vContactHTML1 = "",vContactHTML2 = "";
								string vHomePage = "";
								string vHomePageHTML = "";
								string vPostCode = "";
								string vPostCodeHTML = "";
								string vAddress = "";
								string vAddressHTML = "";
								string vEmailHTML = "";
								string[] arr_newsID, arr_newsID1;
								// Lookup calls in this block pass "1" to get Chinese display names
								// from stored codes.
								vDegree = bll_sys.System_Degree_Read(sdr["Degree"].ToString(),"1");
								vGraduate = sdr["Graduate"].ToString();
								// Example: a Graduate value "2005-07" becomes "2005年07月"; the
								// value must use '-' between year and month.
								vGraduate = vGraduate.Replace("-","年") + "月";
								vWorkPlace = bll_sys.System_Place_Read(sdr["WorkPlaceArea"].ToString(),sdr["WorkPlaceCity"].ToString(),"1");
								vHomePlace = bll_sys.System_Place_Read(sdr["HomePlaceArea"].ToString(),sdr["HomePlaceCity"].ToString(),"1");
								// The photo is linked only when PhotoKeep is "1" and a file name
								// exists; otherwise a default image under the site URL is used.
								if (sdr["PhotoKeep"].ToString() == "1" && sdr["PhotoUrl"].ToString().Length>0)
									vPhotoUrl = vWebsiteUrl + "UpLoadfiles/Person/PhotoFile/" + sdr["PhotoUrl"].ToString();
								else
									vPhotoUrl = vWebsiteUrl + "UpLoadfiles/Default/PersonPhoto.gif";
								vCurrentIndustry = bll_sys.System_Trade_Read(sdr["CurrentTrade"].ToString(),"1");
								vWorkYears = bll_pub.Public_WorkYears(sdr["WorkYears"].ToString());
								// Pay text is pay type label + amount + currency label, built only
								// when the amount is not empty; otherwise it stays empty.
								if (sdr["CurrentPay"].ToString().Length>0)
									vCurrentPay = bll_pub.Public_PayType(sdr["CurrentPayType"].ToString()) + 
											sdr["CurrentPay"].ToString() + bll_pub.Public_PayCurrency(sdr["CurrentPayCurrency"].ToString());
								if (sdr["WishPay"].ToString().Length>0)
									vWishPay = bll_pub.Public_PayType(sdr["WishPayType"].ToString()) + 
											sdr["WishPay"].ToString() + bll_pub.Public_PayCurrency(sdr["WishPayCurrency"].ToString());
						
								// 意向行业
								if (sdr["WishTrade"].ToString() != DBNull.Value.ToString())
								{
									arr_newsID = sdr["WishTrade"].ToString().Split('|');
									for(int i=0;i<(arr_newsID.Length-1);i++)
									{
										vTrade = "";
										vTrade = bll_sys.System_Trade_Read(arr_newsID[i].ToString(),"1");
										if (vTrade != "")
											vWishTrade = vWishTrade + vTrade + "<br>";
									}
								}
						
								// 意向职位
								if (sdr["WishJob"].ToString() != DBNull.Value.ToString())
								{
									// Each intended-job entry holds a job type and a job code
									// joined by '-'; both parts are needed for the lookup.
									arr_newsID = sdr["WishJob"].ToString().Split('|');
									for(int i=0;i<(arr_newsID.Length-1);i++)
									{
										arr_newsID1 = arr_newsID[i].Split('-');
										vWishJob="";
										vWishJob = bll_sys.System_JobType_Read(arr_newsID1[0].ToString(),arr_newsID1[1].ToString(),"1");
										if (vWishJob != "")
											vWishJobName = vWishJobName + vWishJob + "<br>";
									}
								}

								// 意向地点
								if (sdr["WishWorkPlace"].ToString() != DBNull.Value.ToString())
								{
									// Places are joined with "、" instead of line breaks;
									// Substring(1) removes the separator in front of the first
									// name.
									arr_newsID = sdr["WishWorkPlace"].ToString().Split('|');
									for(int i=0;i<(arr_newsID.Length-1);i++)
									{
										arr_newsID1 = arr_newsID[i].Split('-');
										vPlace = "";
										vPlace = bll_sys.System_Place_Read(arr_newsID1[0].ToString(),arr_newsID1[1].ToString(),"1");
										if (vPlace != "")
											vWishWorkPlace = vWishWorkPlace + "、" + vPlace;
									}
									if (vWishWorkPlace.Length > 0)
										vWishWorkPlace = vWishWorkPlace.Substring(1).ToString();
								}

								// 到职日期
								if (sdr["OnJobType"].ToString() != "0")
									vOnJobDate = bll_pub.Person_OnDateType(sdr["OnJobType"].ToString());
								else
									vOnJobDate = sdr["OnJobDate"].ToString();

								vRequire = sdr["Require"].ToString();
								if (vRequire.Length>0)
								{
									// Free text is shown by turning newlines into <br> and spaces
									// into &nbsp;; no other encoding is applied.
									vRequire = vRequire.Replace("\n","<br>");
									vRequire = vRequire.Replace(" ","&nbsp;");
									vBaseInfo = "<tr valign=top><td width=14% style=padding-left:5px;>其他要求：</td>" + 
												"<td colspan=3>" + vRequire + "</td></tr>";
									vBaseInfo = vBaseInfo + "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
								}
								// Each non-empty part is added with a leading " | "; Substring(3)
								// removes the first one. Example: industry A and degree B give " |
								// A | B", then "A | B".
								if (vCurrentIndustry.Length>0)
									vTitle = vTitle + " | " + vCurrentIndustry.ToString();
								if (vWorkYears.Length>0)
									vTitle = vTitle + " | " + vWorkYears.ToString();
								if (vDegree.Length>0)
									vTitle = vTitle + " | " + vDegree.ToString();
								if (vWorkPlace.Length>0)
									vTitle = vTitle + " | " + vWorkPlace.ToString();
								// The length test keeps an empty title from reaching Substring.
								if (vTitle.Length>3)
									vTitle = vTitle.Substring(3);

								vAppraise = sdr["Appraise"].ToString();
								vWorkObject = sdr["WorkObject"].ToString();
								if (vAppraise.Length>0)
								{
									vAppraise = vAppraise.Replace("\n","<br>");
									vAppraise = vAppraise.Replace(" ","&nbsp;");
									vAppraiseHTML = vAppraise;
								}
								if (vWorkObject.Length>0)
								{
									vWorkObject = vWorkObject.Replace("\n","<br>");
									vWorkObject = vWorkObject.Replace(" ","&nbsp;");
									vWorkObjectHTML = "<TR vAlign=top>";
									vWorkObjectHTML = vWorkObjectHTML + "<TD style=PADDING-LEFT: 5px width=14%>职业目标：</TD>" + 
										"<TD>" + vWorkObject + "</TD>";
									vWorkObjectHTML = vWorkObjectHTML + "</TR>";
									vWorkObjectHTML = vWorkObjectHTML + "<TR>";
									vWorkObjectHTML = vWorkObjectHTML + "<TD bgColor=#eaeaea colSpan=2 height=1></TD>";
									vWorkObjectHTML = vWorkObjectHTML + "</TR>";
								}
								vSkillDesc = sdr["SkillDesc"].ToString();
								if (vSkillDesc.Length > 0)
								{
									vSkillDesc = vSkillDesc.Replace("\n","<br>");
									vSkillDesc = vSkillDesc.Replace(" ","&nbsp;");
									vSkillDescHTML = vSkillDesc;
								}
								
								// The three contact slots are separate: each becomes a row only
								// when its type is set and its value is not empty, and each fills
								// its own placeholder.
								vContact1 = sdr["Contact1"].ToString();
								vContact2 = sdr["Contact2"].ToString();
								vContact3 = sdr["Contact3"].ToString();
								vContactWay1 = sdr["ContactWay1"].ToString();
								vContactWay2 = sdr["ContactWay2"].ToString();
								vContactWay3 = sdr["ContactWay3"].ToString();
								// 联系方式1
								if (vContact1 != DBNull.Value.ToString() && vContactWay1.Length > 0)
								{
									// The contact type code is turned into its Chinese label,
									// which heads the row.
									vContact = bll_sys.System_Contactway_Read(vContact1,"1");
									vContactHTML = "<tr>";
									vContactHTML = vContactHTML + "<td width=14% style=PADDING-LEFT:5px>" + vContact + "：</td>";
									vContactHTML = vContactHTML + "<td width=86%>" + vContactWay1 + "</td>";
									vContactHTML = vContactHTML + "</tr>";
									vContactHTML = vContactHTML + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
								}
								// 联系方式2
								if (vContact2 != DBNull.Value.ToString() && vContactWay2.Length > 0)
								{
									vContact = bll_sys.System_Contactway_Read(vContact2,"1");
									vContactHTML1 = "<tr>";
									vContactHTML1 = vContactHTML1 + "<td width=14% style=PADDING-LEFT:5px>" + vContact + "：</td>";
									vContactHTML1 = vContactHTML1 + "<td width=86%>" + vContactWay2 + "</td>";
									vContactHTML1 = vContactHTML1 + "</tr>";
									vContactHTML1 = vContactHTML1 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
								}
								// 联系方式3
								if (vContact3 != DBNull.Value.ToString() && vContactWay3.Length > 0)
								{
									vContact = bll_sys.System_Contactway_Read(vContact3,"1");
									vContactHTML2 = "<tr>";
									vContactHTML2 = vContactHTML2 + "<td width=14% style=PADDING-LEFT:5px>" + vContact + "：</td>";
									vContactHTML2 = vContactHTML2 + "<td width=86%>" + vContactWay3 + "</td>";
									vContactHTML2 = vContactHTML2 + "</tr>";
									vContactHTML2 = vContactHTML2 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
								}
								// 个人主页
								vHomePage = sdr["HomePage"].ToString();
								if (vHomePage.Length>0)
								{
									vHomePageHTML = vHomePageHTML + "<tr><td width=14% style=PADDING-LEFT:5px>个人主页：</td>";
									vHomePageHTML = vHomePageHTML + "<td width=86%><a href=" + vHomePage + 
												" target=_blank>" + vHomePage + "</a></td>";
									vHomePageHTML = vHomePageHTML + "</tr>";
									vHomePageHTML = vHomePageHTML + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
								}
								// 邮政编码
								vPostCode = sdr["PostCode"].ToString();
								if (vPostCode.Trim().Length>0)
								{
									vPostCodeHTML = vPostCodeHTML + "<tr><td width=14% style=PADDING-LEFT:5px>邮政编码：</td>";
									vPostCodeHTML = vPostCodeHTML + "<td width=86%>" + vPostCode.Trim().ToString() + "</td>";
									vPostCodeHTML = vPostCodeHTML + "</tr>";
									vPostCodeHTML = vPostCodeHTML + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
								}
								// 通讯地址
								vAddress = sdr["Address"].ToString();
								if (vAddress.Length>0)
								{
									vAddressHTML = vAddressHTML + "<tr><td width=14% style=PADDING-LEFT:5px>通讯地址：</td>";
									vAddressHTML = vAddressHTML + "<td width=86%>" + vAddress + "</td>";
									vAddressHTML = vAddressHTML + "</tr>";
									vAddressHTML = vAddressHTML + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
								}
								// 电子邮件
								vEmailHTML = "<a href=mailto:" + sdr["Email"].ToString() + ">" + sdr["Email"].ToString() + "</a>";
								
								
								// 公用替换
								vEmailTemplete = vEmailTemplete.Replace("{html_Resumeid}","21000" + strAcceptResid);
								// UpdateDate goes through a DateTime to show only the date, in the
								// server's short date format.
								vEmailTemplete = vEmailTemplete.Replace("{html_UpdateDate}",Convert.ToDateTime(sdr["UpdateDate"].ToString()).ToShortDateString());
								vEmailTemplete = vEmailTemplete.Replace("{html_ResumeName}",sdr["ResumeName"].ToString());
								vEmailTemplete = vEmailTemplete.Replace("{html_ResumeSign}",vTitle);
								vEmailTemplete = vEmailTemplete.Replace("{html_RealName}",sdr["RealName"].ToString());
								vEmailTemplete = vEmailTemplete.Replace("{html_Sex}",bll_pub.Person_Sex(sdr["Sex"].ToString()));
								vEmailTemplete = vEmailTemplete.Replace("{html_BirthDate}",sdr["BirthDate"].ToString());
								vEmailTemplete = vEmailTemplete.Replace("{html_Marriage}",bll_pub.Person_Marriage(sdr["Marriage"].ToString()));
								vEmailTemplete = vEmailTemplete.Replace("{html_Country}",sdr["Country"].ToString());
								vEmailTemplete = vEmailTemplete.Replace("{html_Nation}",bll_sys.System_Nation_Read(sdr["Nation"].ToString(),"1"));
								vEmailTemplete = vEmailTemplete.Replace("{html_Stature}",sdr["Stature"].ToString() + "CM");
								vEmailTemplete = vEmailTemplete.Replace("{html_Polity}",bll_pub.Person_Polity(sdr["Polity"].ToString()));
								vEmailTemplete = vEmailTemplete.Replace("{html_Degree}",vDegree );
								vEmailTemplete = vEmailTemplete.Replace("{html_Graduate}",vGraduate);
								vEmailTemplete = vEmailTemplete.Replace("{html_HomePlace}",vHomePlace);
								vEmailTemplete = vEmailTemplete.Replace("{html_WorkPlace}",vWorkPlace );
								vEmailTemplete = vEmailTemplete.Replace("{html_Photo}",vPhotoUrl);
								vEmailTemplete = vEmailTemplete.Replace("{html_CurrentTrade}",vCurrentIndustry);
								vEmailTemplete = vEmailTemplete.Replace("{html_CurrentJob}",bll_sys.System_JobType_Read(sdr["CurrentJobType"].ToString(),sdr["CurrentJob"].ToString(),"1"));
								vEmailTemplete = vEmailTemplete.Replace("{html_CurrentJobLevel}",bll_pub.Person_CurrentJobLevel(sdr["CurrentJobLevel"].ToString()));
								vEmailTemplete = vEmailTemplete.Replace("{html_WorkYears}",vWorkYears );
								vEmailTemplete = vEmailTemplete.Replace("{html_CurrentPay}",vCurrentPay );
								vEmailTemplete = vEmailTemplete.Replace("{html_Abroad}",bll_pub.Person_Abroad(sdr["Abroad"].ToString()));
								vEmailTemplete = vEmailTemplete.Replace("{html_WishJobProperty}",bll_pub.Public_JobProperty(sdr["WishJobProperty"].ToString()));
								vEmailTemplete = vEmailTemplete.Replace("{html_WishWorkPlace}",vWishWorkPlace);
								vEmailTemplete = vEmailTemplete.Replace("{html_WishTrade}",vWishTrade);
								vEmailTemplete = vEmailTemplete.Replace("{html_WishJob}",vWishJobName);
								vEmailTemplete = vEmailTemplete.Replace("{html_WishPay}",vWishPay );
								vEmailTemplete = vEmailTemplete.Replace("{html_OnJobDate}",vOnJobDate);
								vEmailTemplete = vEmailTemplete.Replace("{html_Require}",vBaseInfo);
								vEmailTemplete = vEmailTemplete.Replace("{html_Appraise}",vAppraiseHTML);
								vEmailTemplete = vEmailTemplete.Replace("{html_WorkObject}",vWorkObjectHTML);
								vEmailTemplete = vEmailTemplete.Replace("{html_SkillDesc}",vSkillDescHTML);
								vEmailTemplete = vEmailTemplete.Replace("{html_Contact1}",vContactHTML);
								vEmailTemplete = vEmailTemplete.Replace("{html_Contact2}",vContactHTML1);
								vEmailTemplete = vEmailTemplete.Replace("{html_Contact3}",vContactHTML2);
								vEmailTemplete = vEmailTemplete.Replace("{html_Email}",vEmailHTML);
								vEmailTemplete = vEmailTemplete.Replace("{html_HomePage}",vHomePageHTML);
								vEmailTemplete = vEmailTemplete.Replace("{html_PostCode}",vPostCodeHTML);
								vEmailTemplete = vEmailTemplete.Replace("{html_Address}",vAddressHTML);
							}
							sdr.Close();
						}
						else
						{
							// The whole Chinese part is hidden when its language box was not
							// ticked.
							vEmailTemplete = vEmailTemplete.Replace("{html_CnResume}","style='display:none'");
						}

						// 读取英文文基本信息
						if (vEnState == "1")
						{
							string vEnEducate, vEnWork, vEnLanguage, vEnTrain, vEnItSkill, vEnItem, vEnCert, vEnAddons;
							vEmailTemplete = vEmailTemplete.Replace("{html_EnResume}","style='display:'");

							// 个人模块信息
							if (sdr_com["EnStateWishJob"].ToString() == "1")
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EnWishJobDiv}","display:");
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EnWishJobDiv}","display:none");
							}
							if (sdr_com["EnStateAppraise"].ToString() == "1")
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EnAppraiseDiv}","display:");
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EnAppraiseDiv}","display:none");
							}

							// Section tables here come from the English helpers, which query with
							// language code "2" and use English labels.
							if (sdr_com["EnStateEducate"].ToString() == "1")
							{
								vEnEducate = this.Page_EnEducate(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnEducateDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_EnEducateTable}",vEnEducate);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EnEducateDiv}","display:none");
							}

							if (sdr_com["EnStateWork"].ToString() == "1")
							{
								vEnWork = this.Page_EnWork(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnWorkDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_EnWorkTable}",vEnWork);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EnWorkDiv}","display:none");
							}

							if (sdr_com["EnStateLanguage"].ToString() == "1")
							{
								vEnLanguage = Page_EnLanguage(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnLanguageDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_EnLanguageTable}",vEnLanguage);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EnLanguageDiv}","display:none");
							}

							if (sdr_com["EnStateSkill"].ToString() == "1" && 
								sdr_com["EnSkillKeep"].ToString() == "1")
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EnSkillDiv}","display:");
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EnSkillDiv}","display:none");
							}

							if (sdr_com["EnStateTrain"].ToString() == "1")
							{
								vEnTrain = Page_EnTrain(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnTrainDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_EnTrainTable}",vEnTrain);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EnTrainDiv}","display:none");
							}

							if (sdr_com["EnStateIt"].ToString() == "1")
							{
								vEnItSkill = Page_EnItSkill(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnItSkillDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_EnItSkillTable}",vEnItSkill);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EnItSkillDiv}","display:none");
							}

							if (sdr_com["EnStateItem"].ToString() == "1")
							{
								vEnItem = Page_EnProject(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnItemDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_EnItemTable}",vEnItem);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EnItemDiv}","display:none");
							}

							if (sdr_com["EnStateCert"].ToString() == "1")
							{
								vEnCert = Page_EnCert(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnCertDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_EnCertTable}",vEnCert);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EnCertDiv}","display:none");
							}

							if (sdr_com["EnStateAddons"].ToString() == "1")
							{
								vEnAddons = Page_EnAddons(vAppPerid,strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnAddonsDiv}","display:");
								vEmailTemplete = vEmailTemplete.Replace("{html_EnAddonsTable}",vEnAddons);
							}
							else
							{
								vEmailTemplete = vEmailTemplete.Replace("{html_EnAddonsDiv}","display:none");
							}


							SqlDataReader sdr = null; 
							// Reads the English detail row; as with the Chinese part, no row
							// leaves the English placeholders untouched.
							sdr = bll_res.Person_Browse_EResumeDetail_Read(vAppPerid,strAcceptResid);
							if(sdr.Read())
							{
								string vDegree = "";
								string vGraduate = "";
								string vHomePlace = "";
								string vWorkPlace = "";
								string vPhotoUrl = "";
								string vCurrentIndustry = "";
								string vWorkYears = "";
								string vCurrentPay = "";
								string vWishPay = "";
								string vEnWishTrade = "";
								string vEnTrade = "";
								string vEnWishJobName = "";
								string vEnJobName = "";
								string vEnWishWorkPlace = "";
								string vEnWorkPlace = "";
								string vOnJobDate = "";
								string vRequire = "";
								string vBaseInfo = "";
								string vEnTitle = "";
								string vAppraise = "";
								string vEnAppraiseHTML = "";
								string vWorkObject = "";
								string vEnWorkObjectHTML = "";
								string vSkillDesc = "";
								string vEnSkillDescHTML = "";
								string vContact1 = "";
								string vContact2 = "";
								string vContact3 = "";
								string vContactWay1 = "",vContactWay2 = "",vContactWay3 = "";
								string vContact = "";
								string vEnContactHTML = "",vEnContactHTML1 = "",vEnContactHTML2 = "";
								string vHomePage = "";
								string vEnHomePageHTML = "";
								string vPostCode = "";
								string vEnPostCodeHTML = "";
								string vAddress = "";
								string vEnAddressHTML = "";
								string vEnEmailHTML = "";
								string[] arr_newsID, arr_newsID1;
								vDegree = bll_sys.System_Degree_Read(sdr["Degree"].ToString(),"2");
								vGraduate = sdr["Graduate"].ToString();
								// The graduation value is given the same "年"/"月" replacement as in
								// the Chinese part.
								vGraduate = vGraduate.Replace("-","年") + "月";
								vWorkPlace = bll_sys.System_Place_Read(sdr["WorkPlaceArea"].ToString(),sdr["WorkPlaceCity"].ToString(),"2");
								vHomePlace = bll_sys.System_Place_Read(sdr["HomePlaceArea"].ToString(),sdr["HomePlaceCity"].ToString(),"2");
								if (sdr["PhotoKeep"].ToString() == "1" && sdr["PhotoUrl"].ToString().Length>0)
									vPhotoUrl = vWebsiteUrl + "UpLoadfiles/Person/PhotoFile/" + sdr["PhotoUrl"].ToString();
								else
									vPhotoUrl = vWebsiteUrl + "UpLoadfiles/Default/PersonPhoto.gif";
								// Industry, work years and pay come from En-prefixed columns;
								// degree, places and nation use the shared columns with the code
								// "2" lookups.
								vCurrentIndustry = bll_sys.System_Trade_Read(sdr["EnCurrentTrade"].ToString(),"2");
								vWorkYears = bll_pub.Public_EnWorkYears(sdr["EnWorkYears"].ToString());
								if (sdr["EnCurrentPay"].ToString().Length>0)
									vCurrentPay = bll_pub.Public_EnPayType(sdr["EnCurrentPayType"].ToString()) + 
											sdr["EnCurrentPay"].ToString() + bll_pub.Public_EnPayCurrency(sdr["EnCurrentPayCurrency"].ToString());
								if (sdr["EnWishPay"].ToString().Length>0)
									vWishPay = bll_pub.Public_EnPayType(sdr["EnWishPayType"].ToString()) + 
											sdr["EnWishPay"].ToString() + bll_pub.Public_EnPayCurrency(sdr["EnWishPayCurrency"].ToString());
								
								// 意向行业
								if (sdr["EnWishTrade"].ToString() != DBNull.Value.ToString())
								{
									// Each list is parsed the same way as its Chinese counterpart,
									// with the trailing '|' skipped and looked-up names in
									// English.
									arr_newsID = sdr["EnWishTrade"].ToString().Split('|');
									for(int i=0;i<(arr_newsID.Length-1);i++)
									{
										vEnTrade = "";
										vEnTrade = bll_sys.System_Trade_Read(arr_newsID[i].ToString(),"2");
										if (vEnTrade != "")
											vEnWishTrade = vEnWishTrade + vEnTrade + "<br>";
									}
								}
						
								// 意向职位
								if (sdr["EnWishJob"].ToString() != DBNull.Value.ToString())
								{
									arr_newsID = sdr["EnWishJob"].ToString().Split('|');
									for(int i=0;i<(arr_newsID.Length-1);i++)
									{
										arr_newsID1 = arr_newsID[i].Split('-');
										vEnJobName="";
										vEnJobName = bll_sys.System_JobType_Read(arr_newsID1[0].ToString(),arr_newsID1[1].ToString(),"2");
										if (vEnJobName != "")
											vEnWishJobName = vEnWishJobName + vEnJobName + "<br>";
									}
								}

								// 意向地点
								if (sdr["EnWishWorkPlace"].ToString() != DBNull.Value.ToString())
								{
									arr_newsID = sdr["EnWishWorkPlace"].ToString().Split('|');
									for(int i=0;i<(arr_newsID.Length-1);i++)
									{
										arr_newsID1 = arr_newsID[i].Split('-');
										vEnWorkPlace = "";
										vEnWorkPlace = bll_sys.System_Place_Read(arr_newsID1[0].ToString(),arr_newsID1[1].ToString(),"2");
										if (vEnWorkPlace != "")
											vEnWishWorkPlace = vEnWishWorkPlace + "、" + vEnWorkPlace;
									}
									if (vEnWishWorkPlace.Length > 0)
										vEnWishWorkPlace = vEnWishWorkPlace.Substring(1).ToString();
								}

								// 到职日期
								if (sdr["EnOnJobType"].ToString() != "0")
									vOnJobDate = bll_pub.Person_EnOnDateType(sdr["EnOnJobType"].ToString());
								else
									vOnJobDate = sdr["EnOnJobDate"].ToString();

								// EnRequire, EnAppraise, EnWorkObject and EnSkillDesc get the same
								// newline and space replacement as the Chinese texts.
								vRequire = sdr["EnRequire"].ToString();
								if (vRequire.Length>0)
								{
									vRequire = vRequire.Replace("\n","<br>");
									vRequire = vRequire.Replace(" ","&nbsp;");
									vBaseInfo = "<tr valign=top><td width=14% style=padding-left:5px;>Other Requires:</td>" +
										"<td colspan=3>" + vRequire + "</td></tr>";
									vBaseInfo = vBaseInfo + "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
								}
								
								if (vCurrentIndustry.Length>0)
									vEnTitle = vEnTitle + " | " + vCurrentIndustry.ToString();
								if (vWorkYears.Length>0)
									vEnTitle = vEnTitle + " | " + vWorkYears.ToString();
								if (vDegree.Length>0)
									vEnTitle = vEnTitle + " | " + vDegree.ToString();
								if (vWorkPlace.Length>0)
									vEnTitle = vEnTitle + " | " + vWorkPlace.ToString();
								if (vEnTitle.Length>3)
									vEnTitle = vEnTitle.Substring(3);

								vAppraise = sdr["EnAppraise"].ToString();
								if (vAppraise.Length>0)
								{
									vAppraise = vAppraise.Replace("\n","<br>");
									vAppraise = vAppraise.Replace(" ","&nbsp;");
									vEnAppraiseHTML = vAppraise;
								}
								vWorkObject = sdr["EnWorkObject"].ToString();
								if (vWorkObject.Length>0)
								{
									vWorkObject = vWorkObject.Replace("\n","<br>");
									vWorkObject = vWorkObject.Replace(" ","&nbsp;");
									vEnWorkObjectHTML = "<TR vAlign=top>";
									vEnWorkObjectHTML = vEnWorkObjectHTML + "<TD style=PADDING-LEFT: 5px width=14%>Objective:</TD>" + 
										"<TD>" + vWorkObject + "</TD>";
									vEnWorkObjectHTML = vEnWorkObjectHTML + "</TR>";
									vEnWorkObjectHTML = vEnWorkObjectHTML + "<TR>";
									vEnWorkObjectHTML = vEnWorkObjectHTML + "<TD bgColor=#eaeaea colSpan=2 height=1></TD>";
									vEnWorkObjectHTML = vEnWorkObjectHTML + "</TR>";
								}
								
								vSkillDesc = sdr["EnSkillDesc"].ToString();
								if (vSkillDesc.Length>0)
								{
									vSkillDesc = vSkillDesc.Replace("\n","<br>");
									vSkillDesc = vSkillDesc.Replace(" ","&nbsp;");
									vEnSkillDescHTML = vSkillDesc;
								}
								
								// Contacts, home page, post code and email come from the same
								// columns as the Chinese part; only the address uses EnAddress.
								vContact1 = sdr["Contact1"].ToString();
								vContact2 = sdr["Contact2"].ToString();
								vContact3 = sdr["Contact3"].ToString();
								vContactWay1 = sdr["ContactWay1"].ToString();
								vContactWay2 = sdr["ContactWay2"].ToString();
								vContactWay3 = sdr["ContactWay3"].ToString();
						
								// 联系方式1
								if (vContact1 != DBNull.Value.ToString() && vContactWay1.Length > 0)
								{
									vContact = bll_sys.System_Contactway_Read(vContact1,"2");
									vEnContactHTML = "<tr>";
									vEnContactHTML = vEnContactHTML + "<td width=14% style=PADDING-LEFT:5px>" + vContact + "：</td>";
									vEnContactHTML = vEnContactHTML + "<td width=86%>" + vContactWay1 + "</td>";
									vEnContactHTML = vEnContactHTML + "</tr>";
									vEnContactHTML = vEnContactHTML + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
								}
								// 联系方式2
								if (vContact2 != DBNull.Value.ToString() && vContactWay2.Length > 0)
								{
									vContact = bll_sys.System_Contactway_Read(vContact2,"2");
									vEnContactHTML1 = "<tr>";
									vEnContactHTML1 = vEnContactHTML1 + "<td width=14% style=PADDING-LEFT:5px>" + vContact + "：</td>";
									vEnContactHTML1 = vEnContactHTML1 + "<td width=86%>" + vContactWay2 + "</td>";
									vEnContactHTML1 = vEnContactHTML1 + "</tr>";
									vEnContactHTML1 = vEnContactHTML1 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
								}
								// 联系方式3
								if (vContact3 != DBNull.Value.ToString() && vContactWay3.Length > 0)
								{
									vContact = bll_sys.System_Contactway_Read(vContact3,"2");
									vEnContactHTML2 = "<tr>";
									vEnContactHTML2 = vEnContactHTML2 + "<td width=14% style=PADDING-LEFT:5px>" + vContact + "：</td>";
									vEnContactHTML2 = vEnContactHTML2 + "<td width=86%>" + vContactWay3 + "</td>";
									vEnContactHTML2 = vEnContactHTML2 + "</tr>";
									vEnContactHTML2 = vEnContactHTML2 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
								}
								// 个人主页
								vHomePage = sdr["HomePage"].ToString();
								if (vHomePage.Length>0)
								{
									vEnHomePageHTML = vEnHomePageHTML + "<tr><td width=14% style=PADDING-LEFT:5px>Web Page:</td>";
									vEnHomePageHTML = vEnHomePageHTML + "<td width=86%><a href=" + vHomePage + 
										" target=_blank>" + vHomePage + "</a></td>";
									vEnHomePageHTML = vEnHomePageHTML + "</tr>";
									vEnHomePageHTML = vEnHomePageHTML + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
								}
								// 邮政编码
								vPostCode = sdr["PostCode"].ToString();
								if (vPostCode.Trim().Length>0)
								{
									vEnPostCodeHTML = vEnPostCodeHTML + "<tr><td width=14% style=PADDING-LEFT:5px>Postcode:</td>";
									vEnPostCodeHTML = vEnPostCodeHTML + "<td width=86%>" + vPostCode.Trim().ToString() + "</td>";
									vEnPostCodeHTML = vEnPostCodeHTML + "</tr>";
									vEnPostCodeHTML = vEnPostCodeHTML + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
								}
								// 通讯地址
								vAddress = sdr["EnAddress"].ToString();
								if (vAddress.Length>0)
								{
									vEnAddressHTML = vEnAddressHTML + "<tr><td width=14% style=PADDING-LEFT:5px>Address:</td>";
									vEnAddressHTML = vEnAddressHTML + "<td width=86%>" + vAddress + "</td>";
									vEnAddressHTML = vEnAddressHTML + "</tr>";
									vEnAddressHTML = vEnAddressHTML + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
								}
								// 电子邮件
								vEnEmailHTML = "<a href=mailto:" + sdr["Email"].ToString() + ">" + sdr["Email"].ToString() + "</a>";
								
								// 公用替换
								vEmailTemplete = vEmailTemplete.Replace("{html_EnResumeid}","21000" + strAcceptResid);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnUpdateDate}",Convert.ToDateTime(sdr["UpdateDate"].ToString()).ToShortDateString());
								vEmailTemplete = vEmailTemplete.Replace("{html_EnResumeName}",sdr["ResumeName"].ToString());
								vEmailTemplete = vEmailTemplete.Replace("{html_EnResumeSign}",vEnTitle);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnRealName}",sdr["EnRealName"].ToString());
								vEmailTemplete = vEmailTemplete.Replace("{html_EnSex}",bll_pub.Person_EnSex(sdr["Sex"].ToString()));
								vEmailTemplete = vEmailTemplete.Replace("{html_EnBirthDate}",sdr["BirthDate"].ToString());
								vEmailTemplete = vEmailTemplete.Replace("{html_EnMarriage}",bll_pub.Person_EnMarriage(sdr["Marriage"].ToString()));
								vEmailTemplete = vEmailTemplete.Replace("{html_EnCountry}",sdr["EnCountry"].ToString());
								vEmailTemplete = vEmailTemplete.Replace("{html_EnNation}",bll_sys.System_Nation_Read(sdr["Nation"].ToString(),"2"));
								vEmailTemplete = vEmailTemplete.Replace("{html_EnStature}",sdr["Stature"].ToString() + "CM");
								vEmailTemplete = vEmailTemplete.Replace("{html_EnPolity}",bll_pub.Person_EnPolity(sdr["Polity"].ToString()));
								vEmailTemplete = vEmailTemplete.Replace("{html_EnDegree}",vDegree );
								vEmailTemplete = vEmailTemplete.Replace("{html_EnGraduate}",vGraduate);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnHomePlace}",vHomePlace);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnWorkPlace}",vWorkPlace );
								vEmailTemplete = vEmailTemplete.Replace("{html_EnPhoto}",vPhotoUrl);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnCurrentTrade}",vCurrentIndustry);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnCurrentJob}",bll_sys.System_JobType_Read(sdr["EnCurrentJobType"].ToString(),sdr["EnCurrentJob"].ToString(),"2"));
								vEmailTemplete = vEmailTemplete.Replace("{html_EnCurrentJobLevel}",bll_pub.Person_EnCurrentJobLevel(sdr["EnCurrentJobLevel"].ToString()));
								vEmailTemplete = vEmailTemplete.Replace("{html_EnWorkYears}",vWorkYears);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnCurrentPay}",vCurrentPay);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnAbroad}",bll_pub.Person_EnAbroad(sdr["EnAbroad"].ToString()));
								vEmailTemplete = vEmailTemplete.Replace("{html_EnWishJobProperty}",bll_pub.Public_EnJobProperty(sdr["EnWishJobProperty"].ToString()));
								vEmailTemplete = vEmailTemplete.Replace("{html_EnWishWorkPlace}",vEnWishWorkPlace);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnWishTrade}",vEnWishTrade);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnWishJob}",vEnWishJobName);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnWishPay}",vWishPay);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnOnJobDate}",vOnJobDate);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnRequire}",vBaseInfo);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnAppraise}",vEnAppraiseHTML);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnWorkObject}",vEnWorkObjectHTML);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnSkillDesc}",vEnSkillDescHTML);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnContact1}",vEnContactHTML);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnContact2}",vEnContactHTML1);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnContact3}",vEnContactHTML2);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnEmail}",vEnEmailHTML);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnHomePage}",vEnHomePageHTML);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnPostCode}",vEnPostCodeHTML);
								vEmailTemplete = vEmailTemplete.Replace("{html_EnAddress}",vEnAddressHTML);
							}
							sdr.Close();
						}
						else
						{
							vEmailTemplete = vEmailTemplete.Replace("{html_EnResume}","style='display:none'");
						}

						// 特殊申请状态
						string vSpeVstate = "0";
						// Contact details are shown only when a download row exists for this
						// company, person and resume; otherwise both the Chinese and English
						// contact blocks are hidden.
						strSql = "Select Mid From [bst_Company_ResumeDownload] Where ";
						strSql += "Comid=" + vCompanyComid + " And Perid=" + vAppPerid + " And Resid=" + strAcceptResid;
						if (bll_db.ReaderFlag(strSql))
						{
							vSpeVstate = "1";
						}
						
						if (vSpeVstate == "1")
						{
							vEmailTemplete = vEmailTemplete.Replace("{html_ContactDiv}","display:");
							vEmailTemplete = vEmailTemplete.Replace("{html_EnContactDiv}","display:");
						}
						else
						{
							vEmailTemplete = vEmailTemplete.Replace("{html_ContactDiv}","display:none");
							vEmailTemplete = vEmailTemplete.Replace("{html_EnContactDiv}","display:none");
						}
						// Subject is job name, fixed wording and the site name from the mail
						// parameters.
						vSubjectReplace = vJobName + " 收到应聘简历 - 来自" + vWebsiteName;

						// 简历特色自定义
						if (vEmailSubject != "")
							vEmailSubject = vEmailSubject.Replace("{html_BackColor}",Border);

						// An unchecked letter box leaves vEmailSubject empty, so the letter
						// placeholder is removed.
						vEmailTemplete = vEmailTemplete.Replace("{html_Letter}",vEmailSubject);
						vEmailTemplete = vEmailTemplete.Replace("{html_BackColor}",BackColor);
						vEmailTemplete = vEmailTemplete.Replace("{html_Border}",Border);
						vEmailTemplete = vEmailTemplete.Replace("{html_ModlueColor}",ModlueColor);
						vEmailTemplete = vEmailTemplete.Replace("{html_ModlueFontColor}",ModlueFontColor);

						// Site URL, domain, name and logo URL come from the mail parameter row
						// read before the loop.
						vEmailTemplete = vEmailTemplete.Replace("{html_WebUrl}",vWebsiteUrl);
						vEmailTemplete = vEmailTemplete.Replace("{html_WebDomain}",vWebsiteDomain);
						vEmailTemplete = vEmailTemplete.Replace("{html_WebName}",vWebsiteName);
						vEmailTemplete = vEmailTemplete.Replace("{html_ResumeLogo}",vWebsiteUrl + "Images/Public/Logo_Resume.jpg");

						
						// 发送邮件
						vResult = bll_pub.SendMail(vCompanyEmail,vSubjectReplace,vEmailTemplete,vSmtpMail,vSmtpUser,vSmtpPassword,vSmtpHost,"html");
	
						// The resume switch reader stays open until here because its columns are
						// read throughout the mail assembly.
						sdr_com.Close();
					}
				}
						
				// 自动回复
				if (vAutoReply == "1" && IsAppRes == 1)
				{
					// Loads the applicant's own email and real name; the reader is closed below
					// whether Read found a row or not.
					sdr_com = bll_per.Person_Basic_Read(vAppPerid);
					if(sdr_com.Read())
					{
						string vPersonEmail = sdr_com["Email"].ToString();
						string vPersonName = sdr_com["RealName"].ToString();

						// Subject and body are the company's stored auto-reply texts; {AppName},
						// {CompanyName} and {JobName} are replaced only in non-empty texts.
						vSubjectReplace = vAutoReplySubject;
						vEmailTemplete = vAutoReplyBody;
						if (vSubjectReplace.Length>0)
						{
							vSubjectReplace = vSubjectReplace.Replace("{AppName}",vPersonName);
							vSubjectReplace = vSubjectReplace.Replace("{CompanyName}",vCompanyName);
							vSubjectReplace = vSubjectReplace.Replace("{JobName}",vJobName);
						}
						if (vEmailTemplete.Length>0)
						{
							vEmailTemplete = vEmailTemplete.Replace("{AppName}",vPersonName);
							vEmailTemplete = vEmailTemplete.Replace("{CompanyName}",vCompanyName);
							vEmailTemplete = vEmailTemplete.Replace("{JobName}",vJobName);
						}
						// The auto-reply goes to the applicant as plain text with the same SMTP
						// settings.
						vResult = bll_pub.SendMail(vPersonEmail,vSubjectReplace,vEmailTemplete,
										vSmtpMail,vSmtpUser,vSmtpPassword,vSmtpHost,"text");
					}
					sdr_com.Close();
				}
			}

			// Reached only when every selected job was found; the alert closes the window.
			Response.Write("<script>alert('职位申请成功！');window.close();</script>");
		}

		// 中文教育背景
		private string Page_Educate(string vPerid,string vResid)
		{
			string vResult = "";
			SqlDataReader sdr = null;
			string vYearStart = "",vMonthStart = "";
			string vYearEnd = "",vMonthEnd = "";
			string vDate = "",vDegree = "",vPlace = "";
			string vCertNo = "",vSpecialtyDesc = "";

			sdr = bll_res.Person_Browse_Educate_Read(vPerid,vResid,"1");
			while (sdr.Read())
			{
				vYearStart			= sdr["BeginYear"].ToString();
				vMonthStart			= sdr["BeginMonth"].ToString();
				vYearEnd			= sdr["EndYear"].ToString();
				vMonthEnd			= sdr["EndMonth"].ToString();
				vPlace				= sdr["SchoolPlace"].ToString();
				vCertNo				= sdr["CertNo"].ToString();
				vSpecialtyDesc		= sdr["SpecialtyDesc"].ToString();
				vDate				= vYearStart + "年" + vMonthStart + "月 - ";
				// An EndYear of "0" marks an ongoing period. Example: 2001, 9, 0 gives "2001年9月 -
				// 至今"; 2001, 9, 2005, 7 gives "2001年9月 - 2005年7月".
				if (vYearEnd == "0")
					vDate = vDate + "至今";
				else
					vDate = vDate + vYearEnd + "年" + vMonthEnd + "月";
				vDegree				= bll_sys.System_Degree_Read(sdr["Degree"].ToString(),"1");
				
				vResult = vResult + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				vResult = vResult + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>学校名称：</td><td colspan=3 bgcolor=#f3f3f3>" + 
						"<b>" + sdr["SchoolName"].ToString() +  "</b> ( " + vDate + " )</td></tr>";
				vResult = vResult + "<tr bgcolor=#FFFFFF> " + 
						"<td width=14%>专业名称：</td><td width=36%>" + sdr["Specialty"].ToString() + "</td>" + 
						"<td width=14%>学历：</td><td>" + vDegree + "</td>" +  
						"</tr>";
				// The location and certificate row is added when either value exists; a missing
				// one leaves its cell empty.
				if (vPlace.Length>0 || vCertNo.Length>0)
				{
					vResult = vResult + "<tr bgcolor=#FFFFFF> " + 
								"<td width=14%>所 在 地：</td>" + 
								"<td width=36%>" + vPlace +  "</td>" + 
								"<td width=14%>证书：</td>" + 
								"<td>" + vCertNo + "</td>" + 
								"</tr>";
				}
				// The description row appears only when text exists, with newlines as <br> and
				// spaces as &nbsp;.
				if (vSpecialtyDesc.Length>0)
				{
					vSpecialtyDesc = vSpecialtyDesc.Replace("\n","<br>");
					vSpecialtyDesc = vSpecialtyDesc.Replace(" ","&nbsp;");
					vResult = vResult + "<tr bgcolor=#FFFFFF>" + 
								"<td width=14%>专业描述：</td>" + 
								"<td colspan=3>" + vSpecialtyDesc + "</td>" + 
								"</tr>";
				}
				vResult = vResult  + "</table>";

				vResult = vResult + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				vResult = vResult + "<TR><TD height=5></TD></TR>";
				vResult = vResult + "</table>";
			}
			sdr.Close();
			return vResult;
		}

		// 中文工作经验
		private string Page_Work(string vPerid,string vResid)
		{
			string vResult = "";
			SqlDataReader sdr = null;
			string vYearStart = "",vMonthStart = "";
			string vYearEnd = "",vMonthEnd = "";
			string vDate = "";
			string vCompanyTrade = "",vCompanyProperty = "";
			string vWorkPlace = "",vCompanyEmployee = "";
			string vJobDesc = "",vLeavereason = "";

			sdr = bll_res.Person_Browse_Work_Read(vPerid,vResid,"1");
			while (sdr.Read())
			{
				// Cleared on each row so a previous job's industry or company type does not carry
				// over to a row that has none.
				vCompanyTrade = "";vCompanyProperty = "";
				vYearStart			= sdr["BeginYear"].ToString();
				vMonthStart			= sdr["BeginMonth"].ToString();
				vYearEnd			= sdr["EndYear"].ToString();
				vMonthEnd			= sdr["EndMonth"].ToString();
				vWorkPlace			= sdr["WorkPlace"].ToString();
				vCompanyEmployee	= sdr["CompanyEmployee"].ToString();
				vJobDesc				= sdr["JobDesc"].ToString();
				vLeavereason			= sdr["Leavereason"].ToString();
				vDate				= vYearStart + "年" + vMonthStart + "月 - ";
				if (vYearEnd == "0")
					vDate = vDate + "至今";
				else
					vDate = vDate + vYearEnd + "年" + vMonthEnd + "月";
				if (sdr["CompanyTrade"].ToString() != DBNull.Value.ToString())
					vCompanyTrade       = bll_sys.System_Trade_Read(sdr["CompanyTrade"].ToString(),"1");
				// A company type of "0" counts as not set and leaves the cell empty.
				if (sdr["CompanyProperty"].ToString() != DBNull.Value.ToString() && sdr["CompanyProperty"].ToString() != "0")
					vCompanyProperty	= bll_pub.Company_Property(sdr["CompanyProperty"].ToString());
				
				vResult = vResult + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				vResult = vResult + "<tr bgcolor=#f5f5f5>";
				vResult = vResult + "<td width=14% bgcolor=#f3f3f3>公司名称：</td>";
				vResult = vResult + "<td colspan=3 bgcolor=#f3f3f3><b>" + sdr["CompanyName"].ToString() + "</b> ( " + vDate + " )</td>";
				vResult = vResult + "</tr>";
				vResult = vResult + "<tr bgcolor=#FFFFFF>";
				vResult = vResult + "<td width=14%>所属行业：</td>" + 
							"<td width=36%>" + vCompanyTrade + "</td>" + 
							"<td width=14%>公司性质：</td>" + 
							"<td>" + vCompanyProperty + "</td>";
				vResult = vResult + "</tr>";
    
				// && binds tighter than ||, so the size and location row shows when a work place
				// exists, or when the employee count is set and not "0"; with only a place set,
				// Company_Employee still gets the raw value.
				if (vWorkPlace.Length >0 || vCompanyEmployee != DBNull.Value.ToString() && vCompanyEmployee != "0")
				{
					vResult = vResult + "<tr bgcolor=#FFFFFF>";
					vResult = vResult + "<td width=14%>公司规模：</td>" + 
						"<td width=36%>" + bll_pub.Company_Employee(vCompanyEmployee) + "</td>" + 
						"<td width=14%>工作地点：</td>" + 
						"<td>" + vWorkPlace + "</td>";
					vResult = vResult + "</tr>";
				}
				// The job title row is added for every job, even when JobName is empty.
				vResult = vResult  + 
							"<tr bgcolor=#FFFFFF><td width=14%>职位名称：</td><td colspan=3>" + sdr["JobName"].ToString() + "</td></tr>";
				if (vJobDesc.Length>0)
				{
					vJobDesc = vJobDesc.Replace("\n","<br>");
					vJobDesc = vJobDesc.Replace(" ","&nbsp;");
					vResult = vResult  + 
								"<tr bgcolor=#FFFFFF><td width=14%>工作描述：</td><td colspan=3>" + vJobDesc + "</td></tr>";
				}
				// The leaving reason is added as stored, with no newline or space replacement.
				if (vLeavereason.Length>0)
					vResult = vResult  + 
								"<tr bgcolor=#FFFFFF><td width=14%>离职原因：</td><td colspan=3>" + vLeavereason + "</td></tr>";
				vResult = vResult  + "</table>";

				vResult = vResult + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				vResult = vResult + "<TR><TD height=5></TD></TR>";
				vResult = vResult + "</table>";
			}
			sdr.Close();
			return vResult;
		}

		// 中文语言能力
		private string Page_Language(string vPerid,string vResid)
		{
			string vResult = "";
			vResult = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
			vResult = vResult + "<tr bgcolor=#f3f3f3><td width=80%>语种名称</td>" + 
							"<td bgcolor=#f3f3f3>掌握程度</td></tr>";
			SqlDataReader sdr = null;
			sdr = bll_res.Person_Language_List_Read(vPerid,vResid,"1");
			while (sdr.Read())
				{
					// Language code and mastery code are each turned into Chinese labels.
					vResult = vResult + "<tr bgcolor=#FFFFFF><td width=80%>" + 
						bll_sys.System_Language_Read(sdr["LanguageName"].ToString(),"1") + 
						"</td><td bgcolor=#FFFFFF>" + bll_pub.Person_LanguageMastery(sdr["Mastery"].ToString()) + "</td></tr>";
				}
			sdr.Close();
			vResult = vResult + "</table>";
			return vResult;
		}

		// 中文培训经历
		private string Page_Train(string vPerid,string vResid)
		{
			string vResult = "";
			SqlDataReader sdr = null;
			string vYearStart = "",vMonthStart = "";
			string vYearEnd = "",vMonthEnd = "";
			string vDate = "";
			string vTrainDesc = "";

			sdr = bll_res.Person_Browse_Train_Read(vPerid,vResid,"1");
			while (sdr.Read())
			{
				vYearStart			= sdr["BeginYear"].ToString();
				vMonthStart			= sdr["BeginMonth"].ToString();
				vYearEnd			= sdr["EndYear"].ToString();
				vMonthEnd			= sdr["EndMonth"].ToString();
				vTrainDesc			= sdr["TrainDesc"].ToString();
				vDate				= vYearStart + "年" + vMonthStart + "月 - ";
				if (vYearEnd == "0")
					vDate = vDate + "至今";
				else
					vDate = vDate + vYearEnd + "年" + vMonthEnd + "月";
				
				vResult = vResult + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				vResult = vResult + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>培训机构：</td><td colspan=3 bgcolor=#f3f3f3>" + 
						"<b>" + sdr["TrainName"].ToString() +  "</b> ( " + vDate + " )</td></tr>";
				vResult = vResult + "<tr bgcolor=#FFFFFF> " + 
						"<td width=14%>课程名称：</td><td width=36%>" + sdr["LessonName"].ToString() + "</td>" + 
						"<td width=14%>证书：</td><td>" + sdr["CertName"].ToString() + "</td>" +  
						"</tr>";
				if (vTrainDesc.Length>0)
				{
					vTrainDesc = vTrainDesc.Replace("\n","<br>");
					vTrainDesc = vTrainDesc.Replace(" ","&nbsp;");
					vResult = vResult + "<tr bgcolor=#FFFFFF>" + 
							"<td width=14%>课程描述：</td>" + 
							"<td colspan=3>" + vTrainDesc + "</td>" + 
							"</tr>";
				}
				vResult = vResult  + "</table>";

				vResult = vResult + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				vResult = vResult + "<TR><TD height=5></TD></TR>";
				vResult = vResult + "</table>";
			}
			sdr.Close();
			return vResult;
		}

		// 中文IT技能
		private string Page_ItSkill(string vPerid,string vResid)
		{
			string vResult = "";
			vResult = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
			vResult = vResult + "<tr bgcolor=#f3f3f3><td width=65%>技能名称</td>" + 
				"<td width=15%>使用时间</td><td bgcolor=#f3f3f3>掌握程度</td></tr>";
			SqlDataReader sdr = null;
			sdr = bll_res.Person_Browse_ItSkill_Read(vPerid,vResid,"1");
			while (sdr.Read())
			{
				vResult = vResult + "<tr bgcolor=#FFFFFF>";
				vResult = vResult + "<td>" + 
					bll_sys.System_ItSkill_Read(sdr["SkillType"].ToString(),sdr["SkillName"].ToString(),"1") + 
					"</td>";
				// The raw UseMonth value is followed by the Chinese word for months.
				vResult = vResult + "<td>" + sdr["UseMonth"].ToString() + "个月</td>";
				// Skill level uses the same mastery labels as the language table.
				vResult = vResult + "<td bgcolor=#FFFFFF>" + bll_pub.Person_LanguageMastery(sdr["Mastery"].ToString()) + "</td>";
				vResult = vResult + "</tr>";
			}
			sdr.Close();
			vResult = vResult + "</table>";
			return vResult;
		}

		// 中文项目经验
		private string Page_Project(string vPerid,string vResid)
		{
			string vResult = "";
			SqlDataReader sdr = null;
			string vYearStart = "",vMonthStart = "";
			string vYearEnd = "",vMonthEnd = "";
			string vDate = "";
			string vSoftware = "",vHardware = "";
			string vToolName = "",vItemDesc = "",vBurdenDesc = "";

			sdr = bll_res.Person_Browse_Item_Read(vPerid,vResid,"1");
			while (sdr.Read())
			{
				vYearStart			= sdr["BeginYear"].ToString();
				vMonthStart			= sdr["BeginMonth"].ToString();
				vYearEnd			= sdr["EndYear"].ToString();
				vMonthEnd			= sdr["EndMonth"].ToString();
				vSoftware			= sdr["Software"].ToString();
				vHardware			= sdr["Hardware"].ToString();
				vToolName			= sdr["ToolName"].ToString();
				vItemDesc			= sdr["ItemDesc"].ToString();
				vBurdenDesc			= sdr["BurdenDesc"].ToString();
				vDate				= vYearStart + "年" + vMonthStart + "月 - ";
				if (vYearEnd == "0")
					vDate = vDate + "至今";
				else
					vDate = vDate + vYearEnd + "年" + vMonthEnd + "月";
				
				vResult = vResult + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				vResult = vResult + "<tr bgcolor=#f3f3f3><td>项目名称：</td><td width=86%><b>" + 
						sdr["ItemName"].ToString() +  "</b> ( " + vDate + " )</td></tr>";
				if (vSoftware.Length>0)
					vResult = vResult + "<tr bgcolor=#FFFFFF><td width=14%>软件环境：</td>" + 
								"<td width=86%>" + vSoftware + "</td></tr>";
				if (vHardware.Length>0)
					vResult = vResult + "<tr bgcolor=#FFFFFF><td width=14%>硬件环境：</td><td>" + vHardware + "</td></tr>";
				if (vToolName.Length>0)
					vResult = vResult + "<tr bgcolor=#FFFFFF><td width=14%>开发工具：</td>" + 
								"<td>" + vToolName + "</td></tr>";
				if (vItemDesc.Length>0)
				{
					vItemDesc = vItemDesc.Replace("\n","<br>");
					vItemDesc = vItemDesc.Replace(" ","&nbsp;");
					vResult = vResult + "<tr bgcolor=#FFFFFF><td width=14%>项目描述：</td>" + 
								"<td>" + vItemDesc + "</td></tr>";
				}
				if (vBurdenDesc.Length>0)
				{
					vBurdenDesc = vBurdenDesc.Replace("\n","<br>");
					vBurdenDesc = vBurdenDesc.Replace(" ","&nbsp;");
					vResult = vResult + "<tr bgcolor=#FFFFFF><td width=14%>责任描述：</td>" + 
						"<td>" + vBurdenDesc + "</td></tr>";
				}
				vResult = vResult  + "</table>";

				vResult = vResult + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				vResult = vResult + "<TR><TD height=5></TD></TR>";
				vResult = vResult + "</table>";
			}
			sdr.Close();
			return vResult;
		}

		// 中文证书
		private string Page_Cert(string vPerid,string vResid)
		{
			string vResult = "";
			vResult = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
			vResult = vResult + "<tr bgcolor=#f3f3f3>";
			vResult = vResult + "<td width=65%>技能名称</td><td width=15%>获得时间</td><td bgcolor=#f3f3f3>成绩</td>";
			vResult = vResult + "</tr>";
			SqlDataReader sdr = null;
			sdr = bll_res.Person_Browse_Certificate_Read(vPerid,vResid,"1");
			while (sdr.Read())
			{
				string vYearObtain = sdr["ObtainYear"].ToString();
				string vMonthObtain = sdr["ObtainMonth"].ToString();
				string vType = sdr["CertType"].ToString();
				string vSub = sdr["CertSub"].ToString();

				string vDate = vYearObtain + "年" + vMonthObtain + "月";
				string vCertName;

				// A typed certificate name wins; only when it is empty is the name looked up from
				// the type and sub-type codes.
				if (sdr["CertName"].ToString().Length>0)
					vCertName = sdr["CertName"].ToString();
				else
					vCertName = bll_sys.System_Certificate_Read(vType,vSub,"1");

				vResult = vResult + "<tr bgcolor=#FFFFFF>";
				vResult = vResult + "<td width=65%>" +  vCertName + "</td>";
				vResult = vResult + "<td width=15%>" + vDate + "</td>";
				vResult = vResult + "<td>" + sdr["Grade"].ToString() + "</td>";
				vResult = vResult + "</tr>";
			}
			sdr.Close();
			vResult = vResult + "</table>";
			return vResult;
		}

		// 中文附加说明
		private string Page_Addons(string vPerid,string vResid)
		{
			string vResult = "";
			SqlDataReader sdr = null;
			string vDesc = "",vTopic = "";

			sdr = bll_res.Person_Browse_Addons_Read(vPerid,vResid,"1");
			while (sdr.Read())
			{
				vDesc				= sdr["AddonsDesc"].ToString();
				vTopic				= bll_pub.Person_AddonsTopic(sdr["Topic"].ToString());
				// Only non-empty notes get the newline and space replacement; an empty note still
				// produces a row with just its topic.
				if (vDesc.Length>0)
				{
					vDesc = vDesc.Replace("\n","<br>");
					vDesc = vDesc.Replace(" ","&nbsp;");
				}
				vResult = vResult + "<TABLE cellSpacing=0 cellPadding=4 width=100% border=0>";
				vResult = vResult + "<TR valign=top>";
				vResult = vResult + "<TD style=PADDING-LEFT: 5px width=14%>" + vTopic + "：</TD>";
				vResult = vResult + "<TD>" + vDesc + "</TD>";
				vResult = vResult + "</TR>";
				vResult = vResult + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				vResult = vResult + "</TABLE>";
			}
			sdr.Close();
			return vResult;
		}


		// 英文教育背景
		private string Page_EnEducate(string vPerid,string vResid)
		{
			string vResult = "";
			SqlDataReader sdr = null;
			string vYearStart = "",vMonthStart = "";
			string vYearEnd = "",vMonthEnd = "";
			string vDate = "",vDegree = "",vPlace = "";
			string vCertNo = "",vSpecialtyDesc = "";

			sdr = bll_res.Person_Browse_Educate_Read(vPerid,vResid,"2");
			while (sdr.Read())
			{
				vYearStart			= sdr["BeginYear"].ToString();
				vMonthStart			= sdr["BeginMonth"].ToString();
				vYearEnd			= sdr["EndYear"].ToString();
				vMonthEnd			= sdr["EndMonth"].ToString();
				vPlace				= sdr["SchoolPlace"].ToString();
				vCertNo				= sdr["CertNo"].ToString();
				vSpecialtyDesc		= sdr["SpecialtyDesc"].ToString();
				// Dates use '/' and "Present". Example: 2001, 9, 0 gives "2001/9 - Present"; with
				// an end of 2005, 7 it gives "2001/9 - 2005/7".
				vDate				= vYearStart + "/" + vMonthStart + " - ";
				if (vYearEnd == "0")
					vDate = vDate + "Present";
				else
					vDate = vDate + vYearEnd + "/" + vMonthEnd;
				vDegree				= bll_sys.System_Degree_Read(sdr["Degree"].ToString(),"2");
				
				vResult = vResult + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				vResult = vResult + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>School:</td><td colspan=3 bgcolor=#f3f3f3>" + 
						"<b>" + sdr["SchoolName"].ToString() +  "</b> ( " + vDate + " )</td></tr>";
				vResult = vResult + "<tr bgcolor=#FFFFFF> " + 
						"<td width=14%>Ma:</td><td width=36%>" + sdr["Specialty"].ToString() + "</td>" + 
						"<td width=14%>Degree:</td><td>" + vDegree + "</td>" +  
						"</tr>";
				if (vPlace.Length>0 || vCertNo.Length>0)
				{
					vResult = vResult + "<tr bgcolor=#FFFFFF> " + 
								"<td width=14%>City:</td>" + 
								"<td width=36%>" + vPlace +  "</td>" + 
								"<td width=14%>Certificate:</td>" + 
								"<td>" + vCertNo + "</td>" + 
								"</tr>";
				}
				if (vSpecialtyDesc.Length>0)
				{
					vSpecialtyDesc = vSpecialtyDesc.Replace("\n","<br>");
					vSpecialtyDesc = vSpecialtyDesc.Replace(" ","&nbsp;");
					vResult = vResult + "<tr bgcolor=#FFFFFF>" + 
								"<td width=14%>Description:</td>" + 
								"<td colspan=3>" + vSpecialtyDesc + "</td>" + 
								"</tr>";
				}
				vResult = vResult  + "</table>";

				vResult = vResult + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				vResult = vResult + "<TR><TD height=5></TD></TR>";
				vResult = vResult + "</table>";
			}
			sdr.Close();
			return vResult;
		}

		// 英文工作经验
		private string Page_EnWork(string vPerid,string vResid)
		{
			string vResult = "";
			SqlDataReader sdr = null;
			string vYearStart = "",vMonthStart = "";
			string vYearEnd = "",vMonthEnd = "";
			string vDate = "",vCompanyTrade = "",vCompanyProperty = "";
			string vWorkPlace = "",vCompanyEmployee = "";
			string vJobDesc = "",vLeavereason = "";

			sdr = bll_res.Person_Browse_Work_Read(vPerid,vResid,"2");
			while (sdr.Read())
			{
				vCompanyTrade = "";vCompanyProperty = "";
				vYearStart			= sdr["BeginYear"].ToString();
				vMonthStart			= sdr["BeginMonth"].ToString();
				vYearEnd			= sdr["EndYear"].ToString();
				vMonthEnd			= sdr["EndMonth"].ToString();
				vWorkPlace			= sdr["WorkPlace"].ToString();
				vCompanyEmployee	= sdr["CompanyEmployee"].ToString();
				vJobDesc				= sdr["JobDesc"].ToString();
				vLeavereason			= sdr["Leavereason"].ToString();
				vDate				= vYearStart + "/" + vMonthStart + " - ";
				if (vYearEnd == "0")
					vDate = vDate + "Present";
				else
					vDate = vDate + vYearEnd + "/" + vMonthEnd;
				if (sdr["CompanyTrade"].ToString() != DBNull.Value.ToString())
					vCompanyTrade = bll_sys.System_Trade_Read(sdr["CompanyTrade"].ToString(),"2");
				if (sdr["CompanyProperty"].ToString() != DBNull.Value.ToString() && sdr["CompanyProperty"].ToString() != "0")
					vCompanyProperty	= bll_pub.Company_EnProperty(sdr["CompanyProperty"].ToString());
				
				vResult = vResult + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				vResult = vResult + "<tr bgcolor=#f5f5f5>";
				vResult = vResult + "<td width=14% bgcolor=#f3f3f3>Company:</td>";
				vResult = vResult + "<td colspan=3 bgcolor=#f3f3f3><b>" + sdr["CompanyName"].ToString() + "</b> ( " + vDate + " )</td>";
				vResult = vResult + "</tr>";
				vResult = vResult + "<tr bgcolor=#FFFFFF>";
				vResult = vResult + "<td width=14%>Industry:</td>" + 
							"<td width=36%>" + vCompanyTrade + "</td>" + 
							"<td width=14%>Company Type:</td>" + 
							"<td>" + vCompanyProperty + "</td>";
				vResult = vResult + "</tr>";

				if (vWorkPlace.Length >0 || vCompanyEmployee != DBNull.Value.ToString() && vCompanyEmployee != "0")
				{
					vResult = vResult + "<tr bgcolor=#FFFFFF>";
					vResult = vResult + "<td width=14%>Company Size:</td>" + 
						"<td width=36%>" + bll_pub.Company_EnEmployee(vCompanyEmployee) + "</td>" + 
						"<td width=14%>Location:</td>" + 
						"<td>" + vWorkPlace + "</td>";
					vResult = vResult + "</tr>";
				}
				vResult = vResult + "<tr bgcolor=#FFFFFF><td width=14%>Job Title:</td><td colspan=3>" + 
							sdr["JobName"].ToString() + "</td></tr>";
				if (vJobDesc.Length>0)
				{
					vJobDesc = vJobDesc.Replace("\n","<br>");
					vJobDesc = vJobDesc.Replace(" ","&nbsp;");
					vResult = vResult + "<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td colspan=3>" + 
								vJobDesc + "</td></tr>";
				}
				if (vLeavereason.Length>0)
					vResult = vResult + "<tr bgcolor=#FFFFFF><td width=14%>Reason for Quit:</td><td colspan=3>" + vLeavereason + "</td></tr>";
				vResult = vResult  + "</table>";

				vResult = vResult + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				vResult = vResult + "<TR><TD height=5></TD></TR>";
				vResult = vResult + "</table>";
			}
			sdr.Close();
			return vResult;
		}

		// 英文语言能力
		private string Page_EnLanguage(string vPerid,string vResid)
		{
			string vResult = "";
			vResult = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
			vResult = vResult + "<tr bgcolor=#f3f3f3><td width=80%>Language</td>" + 
							"<td bgcolor=#f3f3f3>Level</td></tr>";
			SqlDataReader sdr = null;
			sdr = bll_res.Person_Language_List_Read(vPerid,vResid,"2");
			while (sdr.Read())
			{
				vResult = vResult + "<tr bgcolor=#FFFFFF><td width=80%>" + 
						bll_sys.System_Language_Read(sdr["LanguageName"].ToString(),"2") + 
						"</td><td bgcolor=#FFFFFF>" + bll_pub.Person_EnLanguageMastery(sdr["Mastery"].ToString()) + "</td></tr>";
			}
			sdr.Close();
			vResult = vResult + "</table>";
			return vResult;
		}

		// 英文培训经历
		private string Page_EnTrain(string vPerid,string vResid)
		{
			string vResult = "";
			SqlDataReader sdr = null;
			string vYearStart = "",vMonthStart = "";
			string vYearEnd = "",vMonthEnd = "";
			string vDate = "";
			string vTrainDesc = "";

			sdr = bll_res.Person_Browse_Train_Read(vPerid,vResid,"2");
			while (sdr.Read())
			{
				vYearStart			= sdr["BeginYear"].ToString();
				vMonthStart			= sdr["BeginMonth"].ToString();
				vYearEnd			= sdr["EndYear"].ToString();
				vMonthEnd			= sdr["EndMonth"].ToString();
				vTrainDesc			= sdr["TrainDesc"].ToString();
				vDate				= vYearStart + "/" + vMonthStart + " - ";
				if (vYearEnd == "0")
					vDate = vDate + "Present";
				else
					vDate = vDate + vYearEnd + "/" + vMonthEnd;
				
				vResult = vResult + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				vResult = vResult + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>Institution:</td><td colspan=3 bgcolor=#f3f3f3>" + 
						"<b>" + sdr["TrainName"].ToString() +  "</b> ( " + vDate + " )</td></tr>";
				vResult = vResult + "<tr bgcolor=#FFFFFF> " + 
						"<td width=14%>Course:</td><td width=36%>" + sdr["LessonName"].ToString() + "</td>" + 
						"<td width=14%>Certification:</td><td>" + sdr["CertName"].ToString() + "</td>" +  
						"</tr>";
				if (vTrainDesc.Length>0)
				{
					vTrainDesc = vTrainDesc.Replace("\n","<br>");
					vTrainDesc = vTrainDesc.Replace(" ","&nbsp;");
					vResult = vResult + "<tr bgcolor=#FFFFFF>" + 
							"<td width=14%>Description:</td>" + 
							"<td colspan=3>" + vTrainDesc + "</td>" + 
							"</tr>";
				}
				vResult = vResult  + "</table>";

				vResult = vResult + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				vResult = vResult + "<TR><TD height=5></TD></TR>";
				vResult = vResult + "</table>";
			}
			sdr.Close();
			return vResult;
		}

		// 英文IT技能
		private string Page_EnItSkill(string vPerid,string vResid)
		{
			string vResult = "";
			vResult = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
			vResult = vResult + "<tr bgcolor=#f3f3f3><td width=65%>Skill</td>" + 
				"<td width=15%>Experience</td><td bgcolor=#f3f3f3>Level</td></tr>";
			SqlDataReader sdr = null;
			sdr = bll_res.Person_Browse_ItSkill_Read(vPerid,vResid,"2");
			while (sdr.Read())
			{
				vResult = vResult + "<tr bgcolor=#FFFFFF>";
				vResult = vResult + "<td>" + 
					bll_sys.System_ItSkill_Read(sdr["SkillType"].ToString(),sdr["SkillName"].ToString(),"2") + 
					"</td>";
				vResult = vResult + "<td>" + sdr["UseMonth"].ToString() + " Months</td>";
				vResult = vResult + "<td bgcolor=#FFFFFF>" + bll_pub.Person_EnLanguageMastery(sdr["Mastery"].ToString()) + "</td>";
				vResult = vResult + "</tr>";
			}
			sdr.Close();
			vResult = vResult + "</table>";
			return vResult;
		}

		// 英文项目经验
		private string Page_EnProject(string vPerid,string vResid)
		{
			string vResult = "";
			SqlDataReader sdr = null;
			string vYearStart = "",vMonthStart = "";
			string vYearEnd = "",vMonthEnd = "";
			string vDate = "";
			string vSoftware = "",vHardware = "";
			string vToolName = "",vItemDesc = "",vBurdenDesc = "";

			sdr = bll_res.Person_Browse_Item_Read(vPerid,vResid,"2");
			while (sdr.Read())
			{
				vYearStart			= sdr["BeginYear"].ToString();
				vMonthStart			= sdr["BeginMonth"].ToString();
				vYearEnd			= sdr["EndYear"].ToString();
				vMonthEnd			= sdr["EndMonth"].ToString();
				vSoftware			= sdr["Software"].ToString();
				vHardware			= sdr["Hardware"].ToString();
				vToolName			= sdr["ToolName"].ToString();
				vItemDesc			= sdr["ItemDesc"].ToString();
				vBurdenDesc			= sdr["BurdenDesc"].ToString();
				vDate				= vYearStart + "/" + vMonthStart + " - ";
				if (vYearEnd == "0")
					vDate = vDate + "Present";
				else
					vDate = vDate + vYearEnd + "/" + vMonthEnd;
				
				vResult = vResult + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				vResult = vResult + "<tr bgcolor=#f3f3f3><td>Project Name:</td><td width=86%><b>" + 
						sdr["ItemName"].ToString() +  "</b> ( " + vDate + " )</td></tr>";
				if (vSoftware.Length>0)
					vResult = vResult + "<tr bgcolor=#FFFFFF><td width=14%>Software:</td>" + 
								"<td width=86%>" + vSoftware + "</td></tr>";
				if (vHardware.Length>0)
					vResult = vResult + "<tr bgcolor=#FFFFFF><td width=14%>Hardware:</td><td>" + vHardware + "</td></tr>";
				if (vToolName.Length>0)
					vResult = vResult + "<tr bgcolor=#FFFFFF><td width=14%>Tools:</td>" + 
								"<td>" + vToolName + "</td></tr>";
				if (vItemDesc.Length>0)
				{
					vItemDesc = vItemDesc.Replace("\n","<br>");
					vItemDesc = vItemDesc.Replace(" ","&nbsp;");
					vResult = vResult + "<tr bgcolor=#FFFFFF><td width=14%>Description:</td>" + 
								"<td>" + vItemDesc + "</td></tr>";
				}
				if (vBurdenDesc.Length>0)
				{
					vBurdenDesc = vBurdenDesc.Replace("\n","<br>");
					vBurdenDesc = vBurdenDesc.Replace(" ","&nbsp;");
					vResult = vResult + "<tr bgcolor=#FFFFFF><td width=14%>Responsibility:</td>" + 
						"<td>" + vBurdenDesc + "</td></tr>";
				}
				vResult = vResult  + "</table>";

				vResult = vResult + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				vResult = vResult + "<TR><TD height=5></TD></TR>";
				vResult = vResult + "</table>";
			}
			sdr.Close();
			return vResult;
		}

		// 英文证书
		private string Page_EnCert(string vPerid,string vResid)
		{
			string vResult = "";
			vResult = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
			vResult = vResult + "<tr bgcolor=#f3f3f3>";
			vResult = vResult + "<td width=65%>Certification</td><td width=15%>Date Obtained</td><td bgcolor=#f3f3f3>Score</td>";
			vResult = vResult + "</tr>";
			SqlDataReader sdr = null;
			sdr = bll_res.Person_Browse_Certificate_Read(vPerid,vResid,"2");
			while (sdr.Read())
			{
				string vYearObtain = sdr["ObtainYear"].ToString();
				string vMonthObtain = sdr["ObtainMonth"].ToString();
				string vType = sdr["CertType"].ToString();
				string vSub = sdr["CertSub"].ToString();

				string vDate = vYearObtain + "/" + vMonthObtain + "";
				string vCertName;

				// As in the Chinese table, a typed name wins over the lookup with code "2".
				if (sdr["CertName"].ToString().Length>0)
					vCertName = sdr["CertName"].ToString();
				else
					vCertName = bll_sys.System_Certificate_Read(vType,vSub,"2");

				vResult = vResult + "<tr bgcolor=#FFFFFF>";
				vResult = vResult + "<td width=65%>" +  vCertName + "</td>";
				vResult = vResult + "<td width=15%>" + vDate + "</td>";
				vResult = vResult + "<td>" + sdr["Grade"].ToString() + "</td>";
				vResult = vResult + "</tr>";
			}
			sdr.Close();
			vResult = vResult + "</table>";
			return vResult;
		}

		// 英文附加说明
		private string Page_EnAddons(string vPerid,string vResid)
		{
			string vResult = "";
			SqlDataReader sdr = null;
			string vDesc = "",vTopic = "";

			sdr = bll_res.Person_Browse_Addons_Read(vPerid,vResid,"2");
			while (sdr.Read())
			{
				vDesc				= sdr["AddonsDesc"].ToString();
				vTopic				= bll_pub.Person_EnAddonsTopic(sdr["Topic"].ToString());
				if (vDesc.Length>0)
				{
					vDesc = vDesc.Replace("\n","<br>");
					vDesc = vDesc.Replace(" ","&nbsp;");
				}
				vResult = vResult + "<TABLE cellSpacing=0 cellPadding=4 width=100% border=0>";
				vResult = vResult + "<TR valign=top>";
				vResult = vResult + "<TD style=PADDING-LEFT: 5px width=14%>" + vTopic + "：</TD>";
				vResult = vResult + "<TD>" + vDesc + "</TD>";
				vResult = vResult + "</TR>";
				vResult = vResult + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				vResult = vResult + "</TABLE>";
			}
			sdr.Close();
			return vResult;
		}
	}
}
