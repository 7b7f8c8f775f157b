/*
 * Renders the contact section of one resume, chosen by the Perid and Resid request parameters, and
 * decides whether the visitor may see it. On a first load, BindContact reads one joined row and
 * builds table-row HTML into the labels, with user values HTML-encoded. When that row exists, it
 * uses the session (Comid, Perid, SuperName), the company's download record and the company's
 * account to show exactly one of four panels. img_Download_Click checks the company's ResumeNum,
 * then either counts a repeat view or calls Company_ResumeDownload_Add and takes one from the
 * quota. It then redirects to the same page, so BindContact runs again and, with the record
 * present, shows the contact panel.
 */
namespace DranoVio.Controls.Template {
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class Resume_EnContact : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Contact1;
		protected System.Web.UI.WebControls.Label lbl_Contact2;
		protected System.Web.UI.WebControls.Label lbl_Contact3;
		protected System.Web.UI.WebControls.Label lbl_Email;
		protected System.Web.UI.WebControls.Label lbl_HomePage;
		protected System.Web.UI.WebControls.Label lbl_PostCode;
		protected System.Web.UI.WebControls.Label lbl_Address;
		protected System.Web.UI.WebControls.Panel pan_ViewContact;
		protected System.Web.UI.WebControls.Panel pan_ViewLogin;
		protected System.Web.UI.WebControls.Panel pan_ViewDownload;
		protected System.Web.UI.WebControls.Panel pan_ViewLost;
		protected System.Web.UI.WebControls.ImageButton img_Download;

		/// <summary>
		/// Helper components are created with each page instance. database runs every SQL string
		/// built here, and systems supplies the label text for each contact type.
		/// </summary>
		DranoVio.Components.Publics			publics = new DranoVio.Components.Publics();
		DranoVio.Components.Database		database = new DranoVio.Components.Database();
		DranoVio.Components.Systems			systems = new DranoVio.Components.Systems();
		DranoVio.Components.ResumeDB		resumeDB = new DranoVio.Components.ResumeDB();
		DranoVio.Components.CompanyDB		companyDB = new DranoVio.Components.CompanyDB();

		/// <summary>
		/// Binding only on the first request matters. The home page, postcode and address labels
		/// append with +=, and on a postback the label text and panel visibility come back from
		/// view state. Re-binding would duplicate rows and rerun the queries before
		/// img_Download_Click.
		/// </summary>
		private void HandleLoad(object sender, System.EventArgs e) {
			if(!this.Page.IsPostBack) BindContact();
		}
		/// <summary>
		/// HandleLoad is attached here, before the Load event fires; base.OnInit still runs
		/// afterwards to raise Init.
		/// </summary>
		protected override void OnInit(System.EventArgs e) {
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent() => base.Load += new System.EventHandler(HandleLoad);
		
		private static string HomePageUrl(string url) {
			string value = url.Trim();
			string lower = value.ToLowerInvariant();
			if(lower.StartsWith("http://") || lower.StartsWith("https://")) return value;
			return "http://" + value;
		}

		private void BindContact() {
			string SQLString;
			// Both ids stay "0" when the parameter is missing or publics.IsNumeric rejects it, so
			// the query text below stays well-formed. img_Download_Click repeats the same parsing.
			string Perid		= "0";
			string Resid		= "0";
			if(Request.Params["Perid"]!=null && publics.IsNumeric(Request.Params["Perid"].ToString())) Perid = publics.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && publics.IsNumeric(Request.Params["Resid"].ToString())) Resid = publics.ReplaceString(Request.Params["Resid"].ToString());
			// Joins resume, basic and account rows on Perid and filters on both ids; only the
			// first row returned is read below.
			SQLString = "Select Contact1,Contact2,Contact3,ContactWay1,ContactWay2,ContactWay3,Email,HomePage,PostCode,EnAddress From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Where r.Perid=" + Perid.ToString() + " And Resid=" + Resid.ToString();
			System.Data.SqlClient.SqlDataReader drResume; drResume = database.ReaderRows(SQLString);
			// With no matching row, nothing is written and the panels keep their initial
			// visibility; the reader is still closed at the end.
			if(drResume.Read()) {
				string temp_Contact1;
				string temp_Contact2;
				string temp_Contact3;
				string temp_ContactWay1;
				string temp_ContactWay2;
				string temp_ContactWay3;
				string temp_Email;
				string temp_HomePage;
				string temp_PostCode;
				string temp_Address;

				temp_Contact1 = drResume["Contact1"].ToString();
				temp_Contact2 = drResume["Contact2"].ToString();
				temp_Contact3 = drResume["Contact3"].ToString();
				temp_ContactWay1 = drResume["ContactWay1"].ToString();
				temp_ContactWay2 = drResume["ContactWay2"].ToString();
				temp_ContactWay3 = drResume["ContactWay3"].ToString();
				temp_Email = drResume["Email"].ToString();
				temp_HomePage = drResume["HomePage"].ToString();
				temp_PostCode = drResume["PostCode"].ToString();
				temp_Address = drResume["EnAddress"].ToString();
				// A NULL column reads back through ToString as the same text as
				// DBNull.Value.ToString(). A slot is therefore rendered only when its type is not
				// NULL and its value is non-empty, and slots 2 and 3 below follow the same rule
				// independently.
				if(temp_Contact1 != DBNull.Value.ToString() && temp_ContactWay1.Length > 0) {
					string TemPMessage;
					// The text returned for the type fills the left cell before a colon. The
					// stored contact value is HTML-encoded into the right cell, and a one-pixel
					// grey row follows as a divider.
					TemPMessage = systems.System_Contactway_Read(temp_Contact1,"2");
					this.lbl_Contact1.Text = "<tr>";
					this.lbl_Contact1.Text += "<td width=14% style=PADDING-LEFT:5px>" + TemPMessage + ":</td>";
					this.lbl_Contact1.Text += "<td width=86%>" + HttpUtility.HtmlEncode(temp_ContactWay1) + "</td>";
					this.lbl_Contact1.Text += "</tr>";
					this.lbl_Contact1.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}

				if(temp_Contact2 != DBNull.Value.ToString() && temp_ContactWay2.Length > 0) {
					string TemPMessage;
					TemPMessage = systems.System_Contactway_Read(temp_Contact2,"2");
					this.lbl_Contact2.Text = "<tr>";
					this.lbl_Contact2.Text += "<td width=14% style=PADDING-LEFT:5px>" + TemPMessage + ":</td>";
					this.lbl_Contact2.Text += "<td width=86%>" + HttpUtility.HtmlEncode(temp_ContactWay2) + "</td>";
					this.lbl_Contact2.Text += "</tr>";
					this.lbl_Contact2.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}

				if(temp_Contact3 != DBNull.Value.ToString() && temp_ContactWay3.Length > 0) {
					string TemPMessage;
					TemPMessage = systems.System_Contactway_Read(temp_Contact3,"2");
					this.lbl_Contact3.Text = "<tr>";
					this.lbl_Contact3.Text += "<td width=14% style=PADDING-LEFT:5px>" + TemPMessage + ":</td>";
					this.lbl_Contact3.Text += "<td width=86%>" + HttpUtility.HtmlEncode(temp_ContactWay3) + "</td>";
					this.lbl_Contact3.Text += "</tr>";
					this.lbl_Contact3.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// The email link is written even when the column is empty; the address is
				// HTML-encoded both in the mailto target and in the visible text.
				this.lbl_Email.Text = "<a href=\"mailto:" + HttpUtility.HtmlEncode(temp_Email) + "\">" + HttpUtility.HtmlEncode(temp_Email) + "</a>";

				if(temp_HomePage.Length > 0) 
				{
					this.lbl_HomePage.Text += "<tr><td width=14% style=PADDING-LEFT:5px>Web Page:</td>";
					// The link target is the stored value passed through HomePageUrl and then
					// encoded, while the visible text is the stored value encoded without the
					// added scheme.
					this.lbl_HomePage.Text += "<td width=86%><a href=\"" + HttpUtility.HtmlEncode(HomePageUrl(temp_HomePage)) + "\" target=_blank>" + HttpUtility.HtmlEncode(temp_HomePage) + "</a></td>";
					this.lbl_HomePage.Text += "</tr>";
					this.lbl_HomePage.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// Only the postcode is trimmed before both the emptiness test and display, so a
				// whitespace-only postcode yields no row.
				if(temp_PostCode.Trim().Length > 0) 
				{
					this.lbl_PostCode.Text += "<tr><td width=14% style=PADDING-LEFT:5px>Postcode:</td>";
					this.lbl_PostCode.Text += "<td width=86%>" + HttpUtility.HtmlEncode(temp_PostCode.Trim().ToString()) + "</td>";
					this.lbl_PostCode.Text += "</tr>";
					this.lbl_PostCode.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// The address row shows the EnAddress column.
				if(temp_Address.Length > 0) 
				{
					this.lbl_Address.Text += "<tr><td width=14% style=PADDING-LEFT:5px>Address:</td>";
					this.lbl_Address.Text += "<td width=86%>" + HttpUtility.HtmlEncode(temp_Address) + "</td>";
					this.lbl_Address.Text += "</tr>";
					this.lbl_Address.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}

				// These are "0"/"1" string flags. comid falls back to "0" without a company
				// session, so the lookups below still run. Lowercase perid marks that the
				// session's person owns the requested resume and is distinct from Perid, the
				// requested id.
				string comid		= "0";
				string perid		= "0";
				string IsDownload	= "0";
				string IsDown	= "0";
				
				if(Session["Comid"]!=null) comid = Session["Comid"].ToString();
				// Ownership is plain string equality between the filtered request value and the
				// session value.
				if(Session["Perid"]!=null && Perid==Session["Perid"].ToString()) perid = "1";
				SQLString = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + comid + " And Perid=" + Perid + " And Resid=" + Resid;
				// IsDownload becomes "1" when database.ReaderFlag reports a download record for
				// this company, person and resume.
				if(database.ReaderFlag(SQLString)) IsDownload = "1";
				SQLString = "Select ResumeNum,BeginDate,EndDate From [bst_Company_Account] Where Comid=" + comid;
				System.Data.SqlClient.SqlDataReader drAccount; drAccount = database.ReaderRows(SQLString);
				if(drAccount.Read()) {
					string temp_viewnum;
					string temp_begindate;
					string temp_enddate;
					temp_viewnum = drAccount["ResumeNum"].ToString();
					temp_begindate = drAccount["BeginDate"].ToString();
					temp_enddate = drAccount["EndDate"].ToString();
					// IsDown is "1" when the account has quota left and now lies within
					// BeginDate..EndDate inclusive. For example, ResumeNum 3 with a range from
					// yesterday to tomorrow gives "1", while ResumeNum 0 leaves "0". A NULL in any
					// of the three columns makes its Convert call throw.
					if(Convert.ToInt32(temp_viewnum) > 0 && Convert.ToDateTime(temp_begindate) <= DateTime.Now && Convert.ToDateTime(temp_enddate) >= DateTime.Now) IsDown = "1";
				}
				drAccount.Close();
				// A visitor with no company session, no SuperName and no ownership sees only the
				// login panel.
				if(Session["Comid"]==null && Session["SuperName"]==null && perid=="0")
				{
					this.pan_ViewLogin.Visible = true;
					this.pan_ViewDownload.Visible = false;
					this.pan_ViewLost.Visible = false;
					this.pan_ViewContact.Visible = false;
				}
				else
				{
					// All four panels are hidden first, so exactly one is shown. The contact panel
					// appears for a downloaded resume, a super user or the owner; otherwise the
					// download offer appears when the account is active with quota; otherwise the
					// lost panel.
					this.pan_ViewLogin.Visible = false;
					this.pan_ViewDownload.Visible = false;
					this.pan_ViewLost.Visible = false;
					this.pan_ViewContact.Visible = false;
					if(IsDownload == "1" || Session["SuperName"]!=null || perid=="1")
					{
						this.pan_ViewContact.Visible = true;
						// Each first-request view by a company that already downloaded this resume
						// adds one to Clicks, including the load that follows the redirect in
						// img_Download_Click.
						if(IsDownload == "1")
						{
							SQLString = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + comid + " And Perid=" + Perid + " And Resid=" + Resid;
							database.UpdateData(SQLString);//修改查看次数
						}
					}
					else if(IsDown == "1") this.pan_ViewDownload.Visible = true;
					else this.pan_ViewLost.Visible = true;
				}
			}
			drResume.Close();
		}

		/// <summary>
		/// Handles the download button. The ids are parsed as in BindContact, and the company must
		/// be in session under both Comid and comUsername.
		/// </summary>
		protected void img_Download_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string SQLString;
			string Comid;
			string Username;
			string Perid		= "0";
			string Resid		= "0";
			if(Request.Params["Perid"]!=null && publics.IsNumeric(Request.Params["Perid"].ToString())) Perid = publics.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && publics.IsNumeric(Request.Params["Resid"].ToString())) Resid = publics.ReplaceString(Request.Params["Resid"].ToString());
			// Without a company session, the response carries a script that shows an alert and
			// steps back in history; nothing is read or changed.
			if(Session["Comid"]==null || Session["comUsername"]==null) Response.Write("<script>alert('企业会员注册并登录后才能查看联系方式！');history.back(-1);</script>");
			else
			{
				Comid=Session["Comid"].ToString();
				Username=Session["comUsername"].ToString();

				//检测下载简历权限
				SQLString = "Select ResumeNum From [bst_Company_Account] Where Comid=" + Comid + " And Username='" + Username.Replace("'", "''") + "'";
				// A null reader is treated as a missing account and gets the same quota message as
				// an exhausted one.
				System.Data.SqlClient.SqlDataReader drCheck; drCheck = database.ReaderRow(SQLString);
				if(drCheck != null) {
					if(Convert.ToInt32(drCheck["ResumeNum"].ToString())<=0) 
					{
						Response.Write("<script>alert('您的帐号下载简历数已达限，暂时不能下载简历！');history.back(-1);</script>");
						// Response.End stops the request here, so the quota and the download
						// record are left untouched and the redirect below is never reached.
						Response.End();
					}
					drCheck.Close();
				}
				else
				{
					Response.Write("<script>alert('您的帐号下载简历数已达限，暂时不能下载简历！');history.back(-1);</script>");
					Response.End();
				}
				// A company that has already downloaded this resume is not charged again; only
				// Clicks and UpdateDate change.
				SQLString = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + Comid + " And Perid=" + Perid + " And Resid=" + Resid;
				if(database.ReaderFlag(SQLString))
				{
					SQLString = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + Comid + " And Perid=" + Perid + " And Resid=" + Resid;
					database.UpdateData(SQLString);//修改查看次数
				}
				else
				{
					companyDB.Company_ResumeDownload_Add(Comid, Username, Perid, Resid, "0");
					// For a first download the record is added, then one is taken from ResumeNum,
					// and the ResumeNum>0 guard keeps it from dropping below zero. Example:
					// ResumeNum 1 becomes 0, and the next new resume is refused at the check
					// above.
					SQLString = "Update [bst_Company_Account] Set ResumeNum=ResumeNum-1 Where Comid=" + Comid + " And Username='" + Username.Replace("'", "''") + "' And ResumeNum>0";
					database.UpdateData(SQLString);
				}
				// Redirecting to the same path with the ids makes the browser issue a fresh GET,
				// so HandleLoad calls BindContact. BindContact now finds the download record,
				// shows the contact panel and counts one more click.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString( ) + "?Perid=" + Perid + "&Resid=" + Resid);
			}
		}
	}
}
