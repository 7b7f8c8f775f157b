/*
 * Checks the session for a valid login and a permission key, then runs an advanced search and
 * shows the results fifty to a page in a DataGrid with first, previous, next and last links. The
 * verifycode and area request parameters are added to every paging link and redirect, so each page
 * request repeats the same search. Page_Load runs the check on every request but binds data only
 * on the first, and JobList_ItemDataBound formats each bound row. btn_Send_Click walks the grid's
 * checked rows, reads each row's record, builds a message body from key strings and mails it to
 * the address stored for verifycode.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Person_Search_Auto : System.Web.UI.Page
	{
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

		/// <summary>
		/// Helper objects are fields of the page instance, and ASP.NET creates a new instance for
		/// each request, so they are rebuilt every time.
		/// </summary>
		Publics pub = new Publics();
		Offices ofc = new Offices();
		Systems sys = new Systems();
		Database dtb = new Database();
		CompanyDB cpn = new CompanyDB();
		ResumeDB rsm = new ResumeDB();
		PersonDB pen = new PersonDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Validation runs before the postback test, so button clicks are checked as well as
			// first loads; Data_Load runs only on the first request and is not repeated on
			// postback.
			Validate_Load();
			if (!this.Page.IsPostBack)
			{
				Data_Load();
			}
		}

		/// <summary>
		/// Three session entries must all be present, or the session is abandoned and the user is
		/// redirected; Response.Redirect with one argument ends the response, so nothing after a
		/// redirect runs.
		/// </summary>
		private void Validate_Load()
		{
			if (Session[About.About.Keys(73)] != null
				&& Session[About.About.Keys(6)] != null
				&& Session[About.About.Keys(15)] != null)
			{
				string validate = Session[About.About.Keys(74)].ToString();
				string verifycode = Session[About.About.Keys(7)].ToString();
				string otherpower = Session[About.About.Keys(27)].ToString();

				// A login that passes Security_Manage_Valid must also contain the key 75 string in
				// otherpower, or the user is sent to the key 76 page; a login that fails
				// validation loses its session.
				if (ofc.Security_Manage_Valid(validate,verifycode) == true)
				{
					if (otherpower.IndexOf(About.About.Keys(75)) < 0)
					{
						Response.Redirect(About.About.Keys(76));
					}
				}
				else
				{
					Session.Abandon();
					Response.Redirect(About.About.Keys(77));
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect(About.About.Keys(78));
			}
		}

		#region Web_Render
		
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit so that Page_Load is already
			// attached when the Load event fires.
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

		#region 	Load	人才搜索
		//	Load	人才搜索
		
		private void Data_Load()
		{
			// Most search filters start as fixed key strings; area, the two age bounds and get
			// start empty and may be filled from the request or the looked-up row.
			string sort = About.About.Keys(173);
			string verifycode = About.About.Keys(15);
			string area = "";
			string startage = "";
			string endage = "";
			string worlyear = About.About.Keys(82);
			string startsex = About.About.Keys(79);
			string degree = About.About.Keys(83);
			string marriage = About.About.Keys(84);
			string special = About.About.Keys(85);
			string lang = About.About.Keys(86);
			string add = About.About.Keys(87);
			string and = About.About.Keys(88);
			string for1 = About.About.Keys(89);
			string get = "";
		
			// verifycode keeps its default unless the request carries the parameter and it is
			// numeric; the value is passed through ReplaceString before use.
			if (Request.Params[About.About.Keys(90)] != null 
				&& pub.IsNumeric(Request.Params[About.About.Keys(91)].ToString())
				&& Request.Params[About.About.Keys(92)] != null
				&& pub.IsNumeric(Request.Params[About.About.Keys(92)].ToString()))
			{
				verifycode = pub.ReplaceString(Request.Params[About.About.Keys(92)].ToString());
			}
			if (Request.Params[About.About.Keys(93)] != null)
			{
				area = pub.ReplaceString(Request.Params[About.About.Keys(94)].ToString());
			}

			// The key 95 string with verifycode appended is read as one row, and that row supplies
			// the age and work-year bounds for the search.
			SqlDataReader dr1 = dtb.ReaderRows(About.About.Keys(95) + verifycode);
			
			if (dr1.Read())
			{
				string age1 = dr1[About.About.Keys(96)].ToString();
				string age2 = dr1[About.About.Keys(97)].ToString();
				string age3 = dr1[About.About.Keys(174)].ToString();
				
				// Only values of at least ten characters are used, and characters 5 to 8 are
				// taken; for "abcde1234fgh" the bound becomes "1234". Shorter values leave the
				// defaults.
				if (age1.Length >= 10) startage = age1.Substring(5,4);
				if (age2.Length >= 10) endage = age2.Substring(5,4);
				if (age3.Length >= 10) worlyear = age3.Substring(5,4);

			}
			else
			{
				// If no row matches, a message is written and Response.End stops the page, so the
				// search and binding below never run.
				Response.Write(About.About.Keys(98));
				Response.End();
			}
			dr1.Close();
			DataView dv = pen.Search_Job_Advance(startage,endage,worlyear,startsex,degree,marriage,special,
				lang,add,and,for1,get,sort);

			PagedDataSource objPds = new PagedDataSource();	
			objPds.DataSource = dv;
			objPds.AllowPaging = true;
			// The page size of 50 is repeated in the row numbering in JobList_ItemDataBound;
			// change both together.
			objPds.PageSize = 50;
			int CurPage = 1;
			if (Request.Params[About.About.Keys(36)] != null)
			{
				string page = pub.ReplaceString(Request.Params[About.About.Keys(99)].ToString());
				// A page number that is not numeric or lies outside 1 to PageCount leaves CurPage
				// at 1; with 3 pages, page=5 shows page 1.
				if (pub.IsNumeric(page) 
					&& Int32.Parse(page) >= 1 
					&& Int32.Parse(page) <= objPds.PageCount)
				{
					CurPage = Int32.Parse(page);
				}
			}
			// CurrentPageIndex counts from zero, while CurPage counts from one.
			objPds.CurrentPageIndex = CurPage-1;

			lbl_Page.Text = About.About.Keys(11) + dv.Count + About.About.Keys(0)
				+ objPds.PageCount + About.About.Keys(40) + CurPage + About.About.Keys(12);
			// The page box is set before DataBind, because JobList_ItemDataBound reads it to
			// number rows.
			txt_PageNo.Text = CurPage.ToString();
			// On the first page the First and Previous links are only grayed and get no
			// NavigateUrl; each link that is built carries verifycode and area so the next request
			// repeats the same search.
			if (!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + About.About.Keys(100)
					+ verifycode + About.About.Keys(18) + area + About.About.Keys(1);
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + About.About.Keys(101)
					+ verifycode + About.About.Keys(34) + area + About.About.Keys(102) + Convert.ToString(CurPage-1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}
			if (!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + About.About.Keys(23)
					+ verifycode + About.About.Keys(103) + area + About.About.Keys(35) + Convert.ToString(CurPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + About.About.Keys(104)
					+ verifycode + About.About.Keys(58) + area + About.About.Keys(105) + objPds.PageCount;
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}
			
			grd_JobList.DataSource = objPds;
			grd_JobList.DataBind();
			// The view is disposed after DataBind, when the grid has already read the current
			// page's rows.
			dv.Dispose();
		}
		
		protected void JobList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are formatted.
			if (e.Item.ItemIndex >= 0) 
			{
				// Columns are read by position in the row (0, 1, 5, 6, 8 to 12), so reordering the
				// search result's columns shifts every value.
				string username = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string area = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string age = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string job = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string place = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string industry = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string wage = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();

				int page = 1;
				if (pub.IsNumeric(txt_PageNo.Text.ToString()))
					page = Convert.ToInt32(txt_PageNo.Text.ToString());
				// Row number = (page-1)*50 + ItemIndex + 1; page 3, item 4 shows 105.
				e.Item.Cells[0].Text = Convert.ToString((page-1)*50 + e.Item.ItemIndex + 1);
				if (degree == About.About.Keys(106))
					e.Item.Cells[3].Text = About.About.Keys(107);
				else
					e.Item.Cells[3].Text = sys.System_Degree_Read(degree,About.About.Keys(32));
				
				// Only the first '|'-separated place is shown, split on '-' into the two parts
				// passed to System_Place_Read; "A-B|C-D" gives "A" and "B".
				if (place != System.DBNull.Value.ToString()
					&& place.Length > 0)
				{
					string[] list = null;
					//	多地点
					list = place.Split('|');
					string str = list[0];
					//	单地点
					string[] detail = null;
					detail = str.Split('-');
					e.Item.Cells[4].Text = sys.System_Place_Read(detail[0],detail[1],About.About.Keys(47));
				}
				// Cell 5 gets the key 108 text when the sex field equals key 25; otherwise, when
				// wage has a value, it gets the wage formatted by Company_MonthPay.
				if (sex == About.About.Keys(25))
					e.Item.Cells[5].Text = About.About.Keys(108);
				else if (wage != System.DBNull.Value.ToString())
					e.Item.Cells[5].Text = pub.Company_MonthPay(wage);
				
				if (age != System.DBNull.Value.ToString())
					if (age == About.About.Keys(38))
						e.Item.Cells[6].Text = About.About.Keys(109);
					else
						e.Item.Cells[6].Text = age.ToString();
			}
		}
		//		GoPage			跳到指定页
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// The typed page number is not checked here; Data_Load on the redirected request falls
			// back to page 1 if it is invalid.
			string page;
			string verifycode = About.About.Keys(110);
			string area = "";
			if (Request.Params[About.About.Keys(111)] != null 
				&& pub.IsNumeric(Request.Params[About.About.Keys(112)].ToString())
				&& Request.Params[About.About.Keys(113)] != null
				&& pub.IsNumeric(Request.Params[About.About.Keys(113)].ToString())) 
				verifycode = pub.ReplaceString(Request.Params[About.About.Keys(113)].ToString());
			if (Request.Params[About.About.Keys(114)] != null)
				area = pub.ReplaceString(Request.Params[About.About.Keys(115)].ToString());

			page = pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + About.About.Keys(116)
				+ verifycode + About.About.Keys(28) + area + About.About.Keys(29) + page.ToString());
		}
		#endregion

		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			string content;
			string subject;
			string verifycode = About.About.Keys(117);
			string area = "";
			string email = "";
			string adminemail = About.About.Keys(118);
			string hostmail = "";
			string sitename = "";
			string siteinfo = "";
			string siteurl = "";
			string add_1 = "";
			string and_1 = "";
			string for_1 = "";
			if (Request.Params[About.About.Keys(119)] != null 
				&& pub.IsNumeric(Request.Params[About.About.Keys(120)].ToString())
				&& Request.Params[About.About.Keys(121)] != null
				&& pub.IsNumeric(Request.Params[About.About.Keys(121)].ToString())) 
				verifycode = pub.ReplaceString(Request.Params[About.About.Keys(121)].ToString());
			if (Request.Params[About.About.Keys(122)] != null)
				area = pub.ReplaceString(Request.Params[About.About.Keys(123)].ToString());

			// Mail server settings and the site name, info and URL come from the mail parameter
			// record; these fields stay empty if the reader is null.
			SqlDataReader dr1 = sys.System_Parameter_Mail(adminemail);
			if (dr1 != null)
			{
				hostmail = dr1[About.About.Keys(57)].ToString();
				add_1 = dr1[About.About.Keys(24)].ToString();
				and_1 = dr1[About.About.Keys(27)].ToString();
				for_1 = dr1[About.About.Keys(89)].ToString();
				sitename = dr1[About.About.Keys(124)].ToString();
				siteinfo = dr1[About.About.Keys(16)].ToString();
				siteurl = dr1[About.About.Keys(3)].ToString();
			}
			dr1.Close();
			// The recipient address is read from the basic record for verifycode.
			dr1 = pen.Person_Basic_Read(verifycode);
			if (dr1.Read())
			{
				email = dr1[About.About.Keys(45)].ToString();
			}
			dr1.Close();

			// The message header is built from fixed key strings before any selected rows are
			// added.
			content = About.About.Keys(125);
			content += About.About.Keys(126);
			content += About.About.Keys(127);
			content += About.About.Keys(128);
			content += About.About.Keys(129);
			content += About.About.Keys(130);
			content += About.About.Keys(131);
			content += About.About.Keys(132);
			content += About.About.Keys(133);
			content += About.About.Keys(134);
			content += About.About.Keys(135);
			content += About.About.Keys(136);

			int i = 1;
			string tempdata, tempcode;
			string tempjob, tempplace, tempwage, tempage, tempdegree, tempoccup, temppay, tempdate;
			string showdegree, showplace, showwage, showage;
			SqlDataReader data;
			char[] datafgf = {'|'};
			char[] data1269 = {'-'};
			// Grid items come from the last bound page, so only rows shown on that page can be
			// selected and sent.
			for (int theIts = 0; theIts < grd_JobList.Items.Count; theIts++)
			{
				// The grid's data key for the row is parsed as an integer and appended to the key
				// 138 string to read that row's full record.
				int isChoose = Convert.ToInt32(grd_JobList.DataKeys[theIts].ToString());
				CheckBox my_Chk = (CheckBox)grd_JobList.Items[theIts].FindControl(About.About.Keys(13));

				if (my_Chk.Checked)
				{
					// The display defaults are reset for every checked row so that values from the
					// previous row do not carry over when a field is empty.
					showdegree = About.About.Keys(24);
					showplace = About.About.Keys(4);
					showwage = About.About.Keys(38);
					showage = About.About.Keys(41);
					tempcode = About.About.Keys(138) + isChoose;
					data = dtb.ReaderRows(tempcode);
					if (data.Read())
					{
						tempdata = data[About.About.Keys(139)].ToString();
						tempoccup = data[About.About.Keys(140)].ToString();
						tempjob = data[About.About.Keys(44)].ToString();
						tempplace = data[About.About.Keys(60)].ToString();
						tempwage = data[About.About.Keys(141)].ToString();
						temppay = data[About.About.Keys(142)].ToString();
						tempdegree = data[About.About.Keys(143)].ToString();
						tempage = data[About.About.Keys(175)].ToString();
						// The date field is parsed with Convert.ToDateTime and reduced to its
						// short date form.
						tempdate = Convert.ToDateTime(data[About.About.Keys(176)].ToString()).ToShortDateString();
						if (tempdegree == About.About.Keys(144))
							showdegree = About.About.Keys(145);
						else
							showdegree = sys.System_Degree_Read(tempdegree,About.About.Keys(73));
						if (tempplace != System.DBNull.Value.ToString()
							&& tempplace.Length > 0)
						{
							string str;
							string[] list;
							string[] detail;
							//	多地点
							str = tempplace;
							// As in the grid, only the first '|'-separated place is used, split on
							// '-' into two parts.
							list = str.Split(datafgf);
							//	单地点
							str = list[0];
							detail = str.Split(data1269);
							showplace = sys.System_Place_Read(detail[0],detail[1],About.About.Keys(146));
						}
						
						if (temppay == About.About.Keys(147))
							showwage = About.About.Keys(19);
						else if (tempwage != System.DBNull.Value.ToString())
							showwage = pub.Company_MonthPay(tempwage);
						
						if (tempage != System.DBNull.Value.ToString())
							if (tempage == About.About.Keys(39))
								showage = About.About.Keys(30);
							else
								showage = tempage.ToString();
						
						content += About.About.Keys(148);
						content += About.About.Keys(149) + i + About.About.Keys(150);
						content += About.About.Keys(151) + siteurl + About.About.Keys(152) + isChoose + About.About.Keys(153) + tempjob + About.About.Keys(154);
						content += About.About.Keys(155) + siteurl + About.About.Keys(152) + tempdata + About.About.Keys(156) + tempoccup + About.About.Keys(157);
						content += About.About.Keys(177) + showdegree + About.About.Keys(178);
						content += About.About.Keys(158) + showplace + About.About.Keys(159);
						content += About.About.Keys(160) + showwage + About.About.Keys(161);
						content += About.About.Keys(162) + showage + About.About.Keys(163);
						content += About.About.Keys(179) + tempdate + About.About.Keys(180);
						content += About.About.Keys(164);
						// i counts only rows whose record was found, so the numbering in the
						// message has no gaps.
						i++;
					}
					data.Close();
				}
			}
			// The footer and the site signature close the message after all rows.
			content += About.About.Keys(165);
			content += About.About.Keys(166);
			content += sitename + About.About.Keys(167) + siteinfo;

			subject = sitename + About.About.Keys(14);
			string str1 = pub.SendMail(email,subject,content,hostmail,add_1,and_1,for_1,About.About.Keys(17));
			// The written response holds the page path, verifycode, area and current page number,
			// so the same result page can be reached again after sending.
			Response.Write(About.About.Keys(168)+Request.CurrentExecutionFilePath.ToString()
				+ About.About.Keys(169) + verifycode + About.About.Keys(170) + area 
				+ About.About.Keys(171) + txt_PageNo.Text.ToString() + About.About.Keys(172));
		}
	}
}
