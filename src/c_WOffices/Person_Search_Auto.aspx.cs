/*
 * Lists job-search results for a logged-in sub-site user and mails the ticked rows. On first load
 * the page reads a Region row picked by the Code query value and cuts search terms from its three
 * age fields. It then runs the advanced job search and shows fifty rows per page in a DataGrid,
 * with first, previous, next and last links. Every paging URL carries Code, Condition and PageNo,
 * so each page is rebuilt from the query string. The send button rereads each ticked row by its
 * grid key, builds an HTML table and mails it using the sub-site's SMTP settings.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// 企业版搜索人员
	/// </summary>
	public class Person_Search_Auto : System.Web.UI.Page
	{
		#region 自动向导代码

		/// <summary>
		/// Helper objects are created for each page instance; every request gets fresh ones.
		/// </summary>
		private Publics publics = new Publics();
		private Offices offices = new Offices();
		private Systems systems = new Systems();
		private Database database = new Database();
		private CompanyDB companyDB = new CompanyDB();
		private ResumeDB resumeDB = new ResumeDB();
		private PersonDB personDB = new PersonDB();
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.Button btn_Best;
		protected System.Web.UI.WebControls.Button btn_Hot;
		protected System.Web.UI.WebControls.Button btn_Refresh;
		protected System.Web.UI.WebControls.Button btn_Send;
		protected System.Web.UI.WebControls.DataGrid grd_JobList;

		#endregion

		//前台网站子域
		public string pub_Subid;

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// This binds the event-handler overload of Page_Load; the parameterless overload below
			// is only called from it.
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}	
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect with one argument ends the response, so when the sub-site key is
			// missing the session read below does not run.
			if (Session[DranoVio.WSystem.DefaultSubweb] == null)
				Response.Redirect("../SubSite_Login.aspx");

			pub_Subid = Session[DranoVio.WSystem.DefaultSubweb].ToString();

			// Validation runs on every request, postbacks included, but the grid is bound only on
			// the first load. On postbacks the button handlers read grd_JobList.Items as restored
			// from view state.
			Session_Validation();
			if (!this.Page.IsPostBack)
			{
				Page_Load();
			}
		}


		/// <summary>
		/// Both the user name and the password must be in the session; if either is missing the
		/// user goes to the person login. If both are present they are checked again against the
		/// sub-site on each request.
		/// </summary>
		private void Session_Validation()
		{
			if (Session[DranoVio.WUser.UserName] != null && Session[DranoVio.WUser.UserPass] != null)
			{
				string sUserName = Session[DranoVio.WUser.UserName].ToString();
				string sUserPass = Session[DranoVio.WUser.UserPass].ToString();
				if (!this.offices.System_Subweb_Valid(sUserName, sUserPass))
				{
					Response.Redirect("SubSite_Login.aspx");
				}
			}
			else
			{
				Response.Redirect("../../cUsers/Person_Login.aspx");
			}
		}


		/// <summary>
		/// Builds the search from the region row and binds one page of results. Fields set here,
		/// such as txt_PageNo, are later read by the item-bound handler during the DataBind call at
		/// the end.
		/// </summary>
		private void Page_Load()
		{
			string sSubid = pub_Subid;
			string sCode = WSystem.DefaultRegion;
			string sCondition = "";

			string sAge_Small = "";
			string sAge_Large = "";
			string sAge_Current = "";

			// These are the values sent to the search unless they are replaced. Only sHouseArea,
			// sHouseNature and sKeyword_Key can be overwritten, and only from the region row.
			string sKeyword_Key = Resources.Lang.Search_Default_Key;

			string sHouseArea = "";
			string sHouseNature = "";
			string sJobDegree = Resources.Lang.Search_Default_Key;
			string sJobPlace = Resources.Lang.Search_Default_Key;
			string sJobKind = Resources.Lang.Search_Default_Key;
			string sJobCategory = Resources.Lang.Resumes_All;
			string sJobDuty = Resources.Lang.Search_Default_Key;
			string sKeyword_Position = Resources.Lang.Search_Default_Key;
			string sKeyword_Company = Resources.Lang.Search_Default_Key;
			string sKeyword_Trade = Resources.Lang.Search_Default_Key;
			string sKeyword_Extra = "";

			// Code replaces the default region only when IsNumeric accepts it; otherwise the
			// default region is used.
			if (Request.Params["Code"] != null && publics.IsNumeric(Request.Params["Code"].ToString()))
				sCode = publics.ReplaceString(Request.Params["Code"].ToString());
			if (Request.Params["Condition"] != null)
				sCondition = publics.ReplaceString(Request.Params["Condition"].ToString());

			// If no Region row matches, an error prompt is written and Response.End stops the
			// page, so the search below never runs.
			SqlDataReader dr = this.database.ReaderRows("Select * From Region Where Code=" + sCode);
			if (dr.Read())
			{
				sAge_Small = dr["Age_Small"].ToString();
				sAge_Large = dr["Age_Large"].ToString();
				sAge_Current = dr["Age_Current"].ToString();

				// Each field is used only when it is at least ten characters long. Substring(5, 4)
				// takes zero-based characters 5 to 8; for a ten-character value "abcdefghij" the
				// slice is "fghi".
				if (sAge_Small.Length >= 10)
					sHouseArea = sAge_Small.Substring(5, 4);
				if (sAge_Large.Length >= 10)
					sHouseNature = sAge_Large.Substring(5, 4);
				if (sAge_Current.Length >= 10)
					sKeyword_Key = sAge_Current.Substring(5, 4);
			}
			else
			{
				Response.Write(Resources.Prompt.Common_Error_Site);
				Response.End();
			}
			dr.Close();


			// The three region slices fill the first three search parameters; the other parameters
			// keep the defaults set above.
			System.Data.DataView dookJob = this.personDB.Search_Job_Advance(sHouseArea, sHouseNature, sKeyword_Key, sJobDegree, sJobPlace, sJobKind, sJobCategory, sJobDuty, sKeyword_Position, sKeyword_Company, sKeyword_Trade, sKeyword_Extra, sSubid);
			PagedDataSource dooPage = new PagedDataSource();
			dooPage.DataSource = dookJob;
			dooPage.AllowPaging = true;
			// The row numbering in JobList_ItemDataBound also assumes 50 rows per page, so both
			// must change together.
			dooPage.PageSize = 50;
			int iCurrentPage = 1;
			string sPageNo;
			if (Request.Params["PageNo"] != null)
			{
				sPageNo = publics.ReplaceString(Request.Params["PageNo"].ToString());
				// Any PageNo that is not numeric or is outside 1..PageCount falls back to page 1.
				// For example, with 3 pages, PageNo=7 shows page 1.
				if (publics.IsNumeric(sPageNo) && Convert.ToInt32(sPageNo) >= 1 && Convert.ToInt32(sPageNo) <= dooPage.PageCount)
					iCurrentPage = Convert.ToInt32(sPageNo);
			}
			// PagedDataSource counts pages from zero, while the URLs and the text box count from
			// one.
			dooPage.CurrentPageIndex = iCurrentPage - 1;

			lbl_Page.Text = Resources.Gartevio.Page_Record + dookJob.Count + Resources.Gartevio.Page_Separator + dooPage.PageCount + Resources.Gartevio.Page_Sheet + Resources.Gartevio.Page_No + iCurrentPage + Resources.Gartevio.Page_Page;
			txt_PageNo.Text = iCurrentPage.ToString();
			// On the first page the links keep no NavigateUrl and are only greyed; the last-page
			// branch below works the same way.
			if (!dooPage.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Code=" + sCode + "&Condition=" + sCondition + "&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Code=" + sCode + "&Condition=" + sCondition + "&PageNo=" + Convert.ToString(iCurrentPage - 1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}
			if (!dooPage.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Code=" + sCode + "&Condition=" + sCondition + "&PageNo=" + Convert.ToString(iCurrentPage + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Code=" + sCode + "&Condition=" + sCondition + "&PageNo=" + dooPage.PageCount;
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}
			grd_JobList.DataSource = dooPage;
			grd_JobList.DataBind();

			// The view is disposed only after DataBind has already built the grid items from it.
			dookJob.Dispose();
		}


		/// <summary>
		/// ItemIndex is -1 for header and footer items, so only data rows are filled. Row values
		/// are read by column position in the search result, so the result's column order must stay
		/// fixed.
		/// </summary>
		protected void JobList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if (e.Item.ItemIndex >= 0)
			{
				string sCompany_Name = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string sCompany_ID = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string sGov_Min = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string sGov_Max = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string sStudy = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string sOffice = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string sMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string sDegree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string iWage = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();

				int iPageNo = 1;
				if (publics.IsNumeric(txt_PageNo.Text.ToString()))
					iPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());
				// Gives the number across all pages. For example, on page 2 the fifth row
				// (ItemIndex 4) shows (2-1)*50+4+1 = 55. txt_PageNo is set before DataBind, so it
				// holds the page being bound.
				e.Item.Cells[0].Text = Convert.ToString((iPageNo - 1) * 50 + e.Item.ItemIndex + 1);

				if (sDegree == "")
					e.Item.Cells[3].Text = WResume_Temp._Resume_Degree_null;
				else
					e.Item.Cells[3].Text = this.systems.System_Degree_Read(sDegree, "False");

				// The study value is split at '|', and its first part at '-'. The first two pieces
				// go to the place reader, so a value like "A-B|C" reads place "A","B". The first
				// part must contain a '-'.
				if (sStudy != System.DBNull.Value.ToString() && sStudy.Length > 0)
				{
					string[] sStudy_City = sStudy.Split('|');
					string[] sStudy_Region = sStudy_City[0].Split('-');
					e.Item.Cells[4].Text = this.systems.System_Place_Read(sStudy_Region[0], sStudy_Region[1], "True");
				}

				// A month value of "0" shows negotiable; otherwise the office column is formatted
				// by Company_MonthPay.
				if (sMonth == "0")
					e.Item.Cells[5].Text = Resources.Gartevio.Common_Item_Negotiable;
				else if (sOffice != System.DBNull.Value.ToString())
					e.Item.Cells[5].Text = publics.Company_MonthPay(sOffice);

				// A wage of "0" shows the intention label and separator before negotiable; any
				// other value is shown as stored.
				if (iWage != System.DBNull.Value.ToString())
				{
					if (iWage == "0")
						e.Item.Cells[6].Text = Resources.Gartevio.Resumes_Job_IntentionWay + Resources.Gartevio.Common_Separator + " " + Resources.Gartevio.Common_Item_Negotiable;
					else
						e.Item.Cells[6].Text = iWage.ToString();
				}
			}
		}

		/// <summary>
		/// Only moves to the typed page number; the range check happens in Page_Load on the next
		/// request, where an out-of-range number becomes page 1.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{	
			string sCode = WSystem.DefaultRegion;
			string sCodeSkip;
			string sCondition = "";
			
			if(Request.Params["Code"] != null && publics.IsNumeric(Request.Params["Code"].ToString()))
				sCode = publics.ReplaceString(Request.Params["Code"].ToString());
			if(Request.Params["Condition"] != null)
				sCondition = publics.ReplaceString(Request.Params["Condition"].ToString());
			sCodeSkip = publics.ReplaceString(txt_PageNo.Text.ToString());
			
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Code="+sCode+"&Condition="+sCondition+"&PageNo="+sCodeSkip.ToString());
		}

		/// <summary>
		/// Builds one mail from the ticked rows of the current grid page and sends it to the
		/// address found by the Code value. The page then reloads at the same page.
		/// </summary>
		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			string sMessage;
			string sSubject;
			string sCode = WSystem.DefaultRegion;
			string sCondition = "";
			
			string sSubid=pub_Subid;
			string sSMTP_Server = "";
			string sSMTP_Mail = "";
			string sSMTP_Pwd = "";
			string sSMTP_Name = "";
			string sSMTP_Cc = "";
			string sSMTP_Bcc = "";
			string sSMTP_Reply = "";

			string sCompany_Name = "";
			string sPerson_Name = "";
			string sJob_Degree = "";
			string sJob_Place = "";
			string sStudy_Month = "";
			string sJob_Wage = "";
			string sEmail = "";
			int iNo = 1;

			if(Request.Params["Code"] != null && publics.IsNumeric(Request.Params["Code"].ToString()))
				sCode = publics.ReplaceString(Request.Params["Code"].ToString());
			if(Request.Params["Condition"] != null)
				sCondition = publics.ReplaceString(Request.Params["Condition"].ToString());

			// When the reader is null, every SMTP value stays at its empty starting value and is
			// still passed to SendMail.
			SqlDataReader dr = this.systems.System_Parameter_Mail(sSubid);
			if (dr != null)
			{
				sSMTP_Server = dr["SMTP_Server"].ToString();
				sSMTP_Mail = dr["SMTP_Mail"].ToString();
				sSMTP_Pwd = dr["SMTP_Pwd"].ToString();
				sSMTP_Name = dr["SMTP_Name"].ToString();
				sSMTP_Cc = dr["SMTP_Cc"].ToString();
				sSMTP_Bcc = dr["SMTP_Bcc"].ToString();
				sSMTP_Reply = dr["SMTP_Reply"].ToString();
				dr.Close();
			}

			// The recipient address is read using the same Code value that picked the region; if
			// no row is found, sEmail stays empty.
			dr = this.personDB.Person_Basic_Read(sCode);
			if (dr.Read())
				sEmail = dr["Email"].ToString();
			dr.Close();

			//信头
			sMessage = Resources.Prompt.Send_Mail_System + Gartevio.Comp.Name_Full + Resources.Prompt.Send_Mail_Item_1	//邮件正文
				+ "<table width='98%' border='0' align='center' cellpadding='2' cellspacing='2' bgcolor='#000000'>"
				+ "<tr><td width='30'><div align='center'>" + Resources.Prompt.Mail_Column_No + "</div></td>"
				+ "<td width='110'><div align='center'>" + Resources.Prompt.Mail_Column_Company + "</div></td>"
				+ "<td width='70'><div align='center'>" + Resources.Prompt.Mail_Column_Name + "</div></td>"
				+ "<td width='70'><div align='center'>" + Resources.Prompt.Mail_Column_Degree + "</div></td>"
				+ "<td width='120'><div align='center'>" + Resources.Prompt.Mail_Column_Place + "</div></td>"
				+ "<td width='70'><div align='center'>" + Resources.Prompt.Mail_Column_Range + "</div></td>"
				+ "<td width='130'><div align='center'>" + Resources.Prompt.Mail_Column_Wage + "</div></td>"
				+ "<td width='70'><div align='center'>" + Resources.Prompt.Mail_Column_Date + "</div></td>"
				+ "<td width='60'><div align='center'>" + Resources.Prompt.Mail_Column_Details + "</div></td>"
				+ "</tr>";

			//信体
			for (int i=0; i < grd_JobList.Items.Count; i++)
			{
				//信体循环头
				int iResume_ID = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				// DataKeys and Items share the same index, so the key at i belongs to the row at
				// i. The key is converted for every row, ticked or not.
				CheckBox ckb_Mail = (CheckBox) grd_JobList.Items[i].FindControl("ckb_Email");

				if (ckb_Mail.Checked)
				{
					//信体循环生成
					string sDegree_Text = Resources.Lang.Send_Recruit_Undisclosed;
					// Each text starts as undisclosed and stays so when the row lookup finds
					// nothing or a field is absent.
					string sPlace_Text = Resources.Lang.Send_Recruit_Undisclosed;
					string sMonth_Text = Resources.Lang.Send_Recruit_Undisclosed;
					string sWage_Text = Resources.Lang.Send_Recruit_Undisclosed;

					// Mail content comes from a fresh read by key, not from the grid cells, so it
					// reflects the database at send time.
					SqlDataReader dr2 = this.database.ReaderRows(SQLString.JobView_Row + iResume_ID);
					if (dr2.Read())
					{
						string sCompany_ID = dr2["Company_ID"].ToString();
						sCompany_Name = dr2["Company_Name"].ToString();
                        sPerson_Name = dr2["Content"].ToString();
						sStudy_Month = dr2["StudyMonth"].ToString();
						sJob_Place = dr2["JobPlace"].ToString();
						string sMonth_Pay = dr2["MonthPay"].ToString();
                        sJob_Degree = dr2["Degree"].ToString();
						sJob_Wage = dr2["WageType"].ToString();
						// CreateDate is parsed from its string form and printed as a short date in
						// the server's current culture.
						string sCreateDate = Convert.ToDateTime(dr2["CreateDate"].ToString()).ToShortDateString();

						if (sJob_Degree == "")
							sDegree_Text = WResume_Temp._Resume_Degree_null;
						else
							sDegree_Text = this.systems.System_Degree_Read(sJob_Degree, "False");

						if (sStudy_Month != System.DBNull.Value.ToString() && sStudy_Month.Length > 0)
						{
							string[] sStudy_City = sStudy_Month.Split('|');
							string[] sStudy_Region = sStudy_City[0].Split('-');
							sPlace_Text = this.systems.System_Place_Read(sStudy_Region[0], sStudy_Region[1], "True");
						}

						// These rules mirror the grid's, except that a wage of "0" shows only
						// negotiable, without the intention label.
						if (sMonth_Pay == "0")
							sMonth_Text = Resources.Gartevio.Common_Item_Negotiable;
						else if (sJob_Place != System.DBNull.Value.ToString())
							sMonth_Text = publics.Company_MonthPay(sJob_Place);

						if (sJob_Wage != System.DBNull.Value.ToString())
							if (sJob_Wage == "0")
								sWage_Text = Resources.Gartevio.Common_Item_Negotiable;
							else
								sWage_Text = sJob_Wage.ToString();

						// Links use sSMTP_Reply as the host, followed by the shared sources path,
						// so that setting must hold a host name.
						sMessage = sMessage 
							+ "<tr><td><div align='center'>" + iNo
							+ "</div></td><td><div align='center'><a href='http://" + sSMTP_Reply + Gartevio.Path.Sources + "WResumes/Resume_Details_No.aspx?Code=" + WSystem.DefaultRegion + "&ResumeID=" + iResume_ID + "&OpenTag=0' target='_blank'>" + sPerson_Name + "</a></div></td>"
							+ "<td><div align='center'><a href='http://" + sSMTP_Reply + Gartevio.Path.Sources + "WCompanies/Company_Profile.aspx?CID=" + sCompany_ID + "&Code=" + WSystem.DefaultRegion + "' target='_blank'>"+ sCompany_Name + "</a></div></td>"
							+ "<td><div align='center'>" + sDegree_Text + "</div></td>"
							+ "<td><div align='center'>" + sPlace_Text + "</div></td>"
							+ "<td><div align='center'>" + sMonth_Text + "</div></td>"
							+ "<td><div align='center'>" + sWage_Text + "</div></td>"
							+ "<td><div align='center'>" + sCreateDate + "</div></td>"
							+ "</tr>";
						// Only rows that were ticked and found advance the counter, so mail rows
						// are numbered 1, 2, 3 with no gaps.
						iNo++;
					}
					// The reader is closed whether or not a row was read.
					dr2.Close();
				}
			}

			//信尾
			sMessage = sMessage + "</table><BR>";
			// The footer adds the Cc and Bcc values as visible text, and the subject starts with
			// the Cc value.
			sMessage = sMessage + Resources.Prompt.Send_Mail_Item_2;
			sMessage = sMessage + sSMTP_Cc + "<br>" + sSMTP_Bcc;
			sSubject = sSMTP_Cc + Resources.Lang.Send_Subject_Send;
			
			publics.SendMail(sEmail,
				sSubject,
				sMessage,
				sSMTP_Server,
				sSMTP_Mail,
				sSMTP_Pwd,
				sSMTP_Name,
				Resources.Prompt.Send_Mail_Item_3);

			// The page reloads through a script so that Code, Condition and PageNo are kept.
			// JavaScriptStringEncode keeps the URL from ending the script string early.
			Response.Write("<script> location=\"" + HttpUtility.JavaScriptStringEncode(Request.CurrentExecutionFilePath.ToString() + "?Code=" + sCode + "&Condition=" + sCondition + "&PageNo=" + txt_PageNo.Text.ToString()) + "\";</script>");
		}
	}
}
