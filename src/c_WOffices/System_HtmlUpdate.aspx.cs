/*
 * Admin page that regenerates static HTML pages for one site's companies, company jobs, headhunt
 * jobs, advanced-person records, resumes and news items, either for every record or for an
 * inclusive numeric ID range typed into a pair of text boxes. Page_Load requires a Subid in
 * session, stores it in pub_Subid and calls CheckUser, which asks Offices to accept the
 * SuperName/Subid pair before any click handler can run. Each handler's main query filters by that
 * Subid and streams rows from a reader. Most handlers hand each row's IDs to a page builder on
 * CompanyDB, HeadhuntDB, PersonDB or ResumeDB, while the two news handlers fill an HTML template
 * themselves and write it to disk. Each handler ends by writing a script that alerts and then
 * either reloads this page or steps back in browser history.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Code-behind page whose protected control fields are bound by ID to the server controls of
	/// the same names when the page is built, so renaming a field breaks that binding.
	/// </summary>
	public class System_HtmlUpdate : System.Web.UI.Page
	{
		/// <summary>
		/// The six buttons ending in All rebuild every record of one kind for the current Subid,
		/// and each gets a browser confirm prompt in Page_Load; the buttons without All rebuild
		/// only the IDs between their Min and Max boxes.
		/// </summary>
		protected System.Web.UI.WebControls.Button btn_HeadhuntJobAll;
		protected System.Web.UI.WebControls.Button btn_AdvancePersonAll;
		protected System.Web.UI.WebControls.Button btn_InfoAll;
		protected System.Web.UI.WebControls.Button btn_ResumeAll;
		protected System.Web.UI.WebControls.Button btn_Resume;
		protected System.Web.UI.WebControls.TextBox txt_ResumeMin;
		protected System.Web.UI.WebControls.Button btn_CompanyAll;
		protected System.Web.UI.WebControls.Button btn_JobDetailAll;
		/// <summary>
		/// Each Min/Max pair holds the inclusive bounds read by its range handler; both boxes must
		/// be non-empty and numeric, and Max may not be below Min.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txt_CompanyMin;
		protected System.Web.UI.WebControls.TextBox txt_CompanyMax;
		protected System.Web.UI.WebControls.Button btn_Company;
		protected System.Web.UI.WebControls.TextBox txt_JobDetailMin;
		protected System.Web.UI.WebControls.TextBox txt_JobDetailMax;
		protected System.Web.UI.WebControls.Button btn_JobDetail;
		protected System.Web.UI.WebControls.TextBox txt_HeadhuntJobMin;
		protected System.Web.UI.WebControls.TextBox txt_HeadhuntJobMax;
		protected System.Web.UI.WebControls.Button btn_HeadhuntJob;
		protected System.Web.UI.WebControls.TextBox txt_AdvancePersonMin;
		protected System.Web.UI.WebControls.TextBox txt_AdvancePersonMax;
		protected System.Web.UI.WebControls.Button btn_AdvancePerson;
		protected System.Web.UI.WebControls.TextBox txt_InfoMin;
		protected System.Web.UI.WebControls.TextBox txt_InfoMax;
		protected System.Web.UI.WebControls.Button btn_Info;
		protected System.Web.UI.WebControls.TextBox txt_ResumeMax;

		/// <summary>
		/// The helper objects are created with each page instance, so nothing in them carries over
		/// between requests; sqlpub runs the SELECT statements while the *DB objects build the
		/// individual pages.
		/// </summary>
		Publics publics = new Publics();
        Offices offices = new Offices();
		Database sqlpub = new Database();
        ResumeDB resume = new ResumeDB();
        CompanyDB company = new CompanyDB();
        HeadhuntDB headhunt = new HeadhuntDB();
        PersonDB person = new PersonDB();
		/// <summary>
		/// Set from session in Page_Load before any click handler runs, and appended to the WHERE
		/// clause of each handler's main query.
		/// </summary>
		public string pub_Subid;

		#region 页面加载
		/// <summary>
		/// Runs on every request, postbacks included, so the session and user checks guard every
		/// button click as well as the first display.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检验用户登录
			if(Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			// Response.Redirect with one argument ends the response by throwing
			// ThreadAbortException, so this line runs only when Subid is present in session.
			pub_Subid=Session["Subid"].ToString();
            // Runs before the postback branch, so a click is rejected and redirected if the
            // SuperName/Subid pair is no longer accepted.
            CheckUser();
            // Control attributes are kept in view state once added during Load, so attaching the
            // confirm handlers only on the first request keeps them on later postbacks.
            if(!this.Page.IsPostBack)
			{	
				// The onclick returns the confirm result, and a false return cancels the submit,
				// so no postback reaches the All handlers when the user declines.
				btn_CompanyAll.Attributes.Add("onclick", "return confirm('确认重新生成所有企业内容页？');");
                btn_JobDetailAll.Attributes.Add("onclick", "return confirm('确认重新生成所有企业职位页？');");
                btn_HeadhuntJobAll.Attributes.Add("onclick", "return confirm('确认重新生成所有猎聘职位页？');");
                btn_AdvancePersonAll.Attributes.Add("onclick", "return confirm('确认重新生成所有高级人才页？');");
                btn_ResumeAll.Attributes.Add("onclick", "return confirm('确认重新生成所有简历页？');");
                btn_InfoAll.Attributes.Add("onclick", "return confirm('确认重新生成所有新闻页？');");
			}
		}
		#endregion

		#region 事件验证子站用户
		/// <summary>
		/// Redirects to Login.aspx unless both SuperName and Subid are in session and
		/// Offices.System_Subweb_Valid accepts the pair; on success it returns without changing any
		/// state.
		/// </summary>
		private void CheckUser()
		{
			if(Session["SuperName"]!=null&&Session["Subid"]!=null)
			{
				string sa_Name=Session["SuperName"].ToString();
				// This local shadows the pub_Subid field; the field keeps the value set in
				// Page_Load.
				string pub_Subid=Session["Subid"].ToString();
                if(!offices.System_Subweb_Valid(sa_Name,pub_Subid))
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler is attached before the
		/// page raises Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Subscribes Page_Load to the Load event; no other event is attached in this method.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        #region 页面重建
        /// <summary>
        /// Selects every Comid for the current Subid and calls Build_HtmlCompany for each row in
        /// reader order, then writes a script that alerts completion and reloads the page.
        /// </summary>
        protected void btn_CompanyAll_Click(object sender, System.EventArgs e)
        {
            string sqlstr;
            string subid = pub_Subid;
            sqlstr = "Select Comid From [bst_Company_Account] Where Subid=" + subid;
            string comid;
            string text;
            // Rows are handled one at a time while the reader is open; when no company matches, no
            // builder call is made but the completion alert still appears.
            SqlDataReader dr = sqlpub.ReaderRows(sqlstr);
            while (dr.Read())
            {
                comid = dr["Comid"].ToString();
                text = company.Build_HtmlCompany(comid, subid);
            }
            dr.Close();
            // CurrentExecutionFilePath is this page's own virtual path, so location.href loads the
            // page afresh with a GET instead of leaving the browser on the postback result.
            Response.Write("<script>alert('操作完成！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "'</script>");
        }
        /// <summary>
        /// Joins jobs to company accounts so that only jobs whose company carries this Subid are
        /// rebuilt; each row passes its Comid and Jobid together with the Subid to
        /// Build_HtmlJobDetail.
        /// </summary>
        protected void btn_JobDetailAll_Click(object sender, System.EventArgs e)
        {
            string sqlstr;
            string subid = pub_Subid;
            // Comid is qualified as j.Comid because both joined tables have that column, and the
            // site filter is on a.Subid from the account side.
            sqlstr = "Select Jobid,j.Comid From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where a.Subid=" + subid;
            string comid;
            string jobid;
            string text;
            SqlDataReader dr = sqlpub.ReaderRows(sqlstr);
            while (dr.Read())
            {
                comid = dr["Comid"].ToString();
                jobid = dr["Jobid"].ToString();
                text = company.Build_HtmlJobDetail(comid, jobid, subid);
            }
            dr.Close();
            Response.Write("<script>alert('操作完成！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "'</script>");
        }
        /// <summary>
        /// Headhunt jobs carry their own Subid column, so no join is needed, and only Heaid is
        /// passed to Build_HtmlHeadhuntJob.
        /// </summary>
        protected void btn_HeadhuntJobAll_Click(object sender, System.EventArgs e)
        {
            string sqlstr;
            string subid = pub_Subid;
            sqlstr = "Select Heaid From [bst_Headhunt_Job] Where Subid=" + subid;
            string heaid;
            string text;
            SqlDataReader dr = sqlpub.ReaderRows(sqlstr);
            while (dr.Read())
            {
                heaid = dr["Heaid"].ToString();
                text = headhunt.Build_HtmlHeadhuntJob(heaid);
            }
            dr.Close();
            Response.Write("<script>alert('操作完成！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "'</script>");
        }
        /// <summary>
        /// Advanced-person rows are tied to a site through the owning person account, hence the
        /// join on Perid; only Advid reaches Build_HtmlAdvacnePerson.
        /// </summary>
        protected void btn_AdvancePersonAll_Click(object sender, System.EventArgs e)
        {
            string sqlstr;
            string subid = pub_Subid;
            sqlstr = "Select Advid From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Where a.Subid=" + subid;
            string advid;
            string text;
            SqlDataReader dr = sqlpub.ReaderRows(sqlstr);
            while (dr.Read())
            {
                advid = dr["Advid"].ToString();
                text = person.Build_HtmlAdvacnePerson(advid);
            }
            dr.Close();
            Response.Write("<script>alert('操作完成！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "'</script>");
        }
        /// <summary>
        /// Resumes are matched to the site through bst_Person_Account, and Build_HtmlResume
        /// receives the owning Perid, the Resid and the Subid for each row.
        /// </summary>
        protected void btn_ResumeAll_Click(object sender, System.EventArgs e)
        {
            string sqlstr;
            string subid = pub_Subid;
            sqlstr = "Select Resid,r.Perid From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Where a.Subid=" + subid;
            string perid;
            string resid;
            string text;
            SqlDataReader dr = sqlpub.ReaderRows(sqlstr);
            while (dr.Read())
            {
                perid = dr["Perid"].ToString();
                resid = dr["Resid"].ToString();
                text = resume.Build_HtmlResume(perid, resid, subid);
            }
            dr.Close();
            Response.Write("<script>alert('操作完成！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "'</script>");
        }
        /// <summary>
        /// Rebuilds every news page for the Subid here instead of through a builder class: for each
        /// row it picks a template by Typeid, looks up the site name and the two category names,
        /// fills the placeholders and writes Html/Info/{Nid}.html.
        /// </summary>
        protected void btn_InfoAll_Click(object sender, System.EventArgs e)
        {
            string sqlstr;
            string subid = pub_Subid;
            sqlstr = "Select Nid,Title,Typeid,TypeSubid,Author,NewFrom,Content,UpdateDate From [bst_Information_Base] Where Subid=" + subid;
            string nid;
            string title;
            string typeid;
            string typesubid;
            string author;
            string from;
            string infocontent;
            string updatedate;
            SqlDataReader dr = sqlpub.ReaderRows(sqlstr);
            while (dr.Read())
            {
                nid = dr["Nid"].ToString();
                title = dr["Title"].ToString();
                typeid = dr["Typeid"].ToString();
                typesubid = dr["TypeSubid"].ToString();
                author = dr["Author"].ToString();
                from = dr["NewFrom"].ToString();
                infocontent = dr["Content"].ToString();
                updatedate = dr["UpdateDate"].ToString();
                // Default template, kept for any Typeid the switch below does not list.
                string infopath="../c_Public/Template/Info_Public.html";

                #region 类别
                // Typeid is matched as the string read from the row, so 1003 selects
                // Info_Train.html while 2000 or an empty value keeps Info_Public.html.
                switch (typeid)
                {
                    case "1001":
                        infopath = "../c_Public/Template/Info_Employment.html";
                        break;
                    case "1002":
                        infopath = "../c_Public/Template/Info_Hr.html";
                        break;
                    case "1003":
                        infopath = "../c_Public/Template/Info_Train.html";
                        break;
                    case "1004":
                        infopath = "../c_Public/Template/Info_Campus.html";
                        break;
                    case "1005":
                        infopath = "../c_Public/Template/Info_Headhunt.html";
                        break;

                }
                #endregion

                #region 页面内容
                // The template is read from disk again for each row and decoded with the server's
                // default ANSI code page; the page is later written with that same encoding.
                System.IO.StreamReader objhtml = new System.IO.StreamReader(Server.MapPath(infopath), System.Text.Encoding.Default);
                string ihtml = objhtml.ReadToEnd();
                objhtml.Close();
                string h_Webname;
                string h_Typename;
                string h_SubTypename;
                string htmlsql;
                SqlDataReader rs;
                h_Webname = "";
                h_Typename = "";
                h_SubTypename = "";
                // Three lookups per row, each reader closed before the next opens; a lookup that
                // finds no row leaves its value as an empty string, so the placeholder is replaced
                // by nothing.
                htmlsql = "Select WebName From [bst_System_Parameter] Where Subid=" + subid;
                rs = sqlpub.ReaderRows(htmlsql);
                if (rs.Read())
                    h_Webname = rs["WebName"].ToString();
                rs.Close();
                // Typeid and TypeSubid both index bst_Information_Type by its Mid column, giving
                // the main and the sub category names.
                htmlsql = "Select TypeName From [bst_Information_Type] Where Mid=" + typeid;
                rs = sqlpub.ReaderRows(htmlsql);
                if (rs.Read())
                    h_Typename = rs["TypeName"].ToString();
                rs.Close();
                htmlsql = "Select TypeName From [bst_Information_Type] Where Mid=" + typesubid;
                rs = sqlpub.ReaderRows(htmlsql);
                if (rs.Read())
                    h_SubTypename = rs["TypeName"].ToString();
                rs.Close();
                // The replacements run in this order on one growing string, so placeholder text
                // inside an earlier inserted value can be replaced by a later step: a literal
                // {html_NewFrom} inside Content becomes the source, while {html_Title} inside
                // Content stays as typed.
                ihtml = ihtml.Replace("{html_Title}", title);
                ihtml = ihtml.Replace("{html_WebName}", h_Webname);
                ihtml = ihtml.Replace("{html_Subid}", subid);
                ihtml = ihtml.Replace("{html_ClassName}", h_Typename);
                ihtml = ihtml.Replace("{html_ClassSubName}", h_SubTypename);
                ihtml = ihtml.Replace("{html_Author}", author);
                // UpdateDate is parsed back from its string form and printed with
                // ToShortDateString, so the format follows the server's current culture; an empty
                // or unparsable value throws here and ends the loop.
                ihtml = ihtml.Replace("{html_UpdateDate}", Convert.ToDateTime(updatedate).ToShortDateString());
                ihtml = ihtml.Replace("{html_Nid}", nid);
                ihtml = ihtml.Replace("{html_Content}", infocontent);
                ihtml = ihtml.Replace("{html_NewFrom}", from);
                // The file is named by Nid alone, so running the rebuild again for the same item
                // replaces the same page.
                string htmlfile = Server.MapPath("../Html/Info/" + nid + ".html");
                // Deleting any existing file and then opening with append set to false means the
                // new page fully replaces the earlier one.
                if (System.IO.File.Exists(htmlfile))
                    System.IO.File.Delete(htmlfile);
                // WriteLine adds a line break after the filled template, and Close flushes the
                // buffered text to the file.
                System.IO.StreamWriter writehtml = new System.IO.StreamWriter(htmlfile, false, System.Text.Encoding.Default, 1024);
                writehtml.WriteLine(ihtml);
                writehtml.Close();
                #endregion
            }
            dr.Close();
            // Same completion script as the other All handlers, reloading the page through its own
            // path.
            Response.Write("<script>alert('操作完成！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "'</script>");
        }
        /// <summary>
        /// Range form of the company rebuild: validates both text boxes, then rebuilds only
        /// companies whose Comid lies between them, inclusive, within this Subid.
        /// </summary>
        protected void btn_Company_Click(object sender, System.EventArgs e)
        {
            string sqlstr;
            string subid = pub_Subid;
            string comidMin;
            string comidMax;
            string comid;
            string text;
            comidMin = "0";
            comidMax = "0";
            // An empty start box stops with an alert and history.back before any query runs; the
            // end box is checked the same way below.
            if (txt_CompanyMin.Text.ToString() != "")
            {
                // IsNumeric checks the raw text, and the value kept for the query is what
                // ReplaceString returns for that text.
                if (publics.IsNumeric(txt_CompanyMin.Text.ToString()))
                    comidMin = publics.ReplaceString(txt_CompanyMin.Text.ToString());
                else
                {
                    Response.Write("<script>alert('起始ID只能为数字！');history.back(-1);</script>");
                    return;
                }
            }
            else
            {
                Response.Write("<script>alert('起始ID不能为空！');history.back(-1);</script>");
                return;
            }
            if (txt_CompanyMax.Text.ToString() != "")
            {
                if (publics.IsNumeric(txt_CompanyMax.Text.ToString()))
                    comidMax = publics.ReplaceString(txt_CompanyMax.Text.ToString());
                else
                {
                    Response.Write("<script>alert('截止ID只能为数字！');history.back(-1);</script>");
                    return;
                }
            }
            else
            {
                Response.Write("<script>alert('截止ID不能为空！');history.back(-1);</script>");
                return;
            }
            // Both kept values are checked as numeric again before the comparison; equal bounds
            // pass and select one ID. For example, start 10 and end 5 stop here, while start 5 and
            // end 10 go on to the query.
            if (publics.IsNumeric(comidMax) && publics.IsNumeric(comidMin) && Convert.ToInt32(comidMax) < Convert.ToInt32(comidMin))
            {
                Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");
                return;
            }
            // The bounds pass through Convert.ToInt32 and back to text, so 5 and 10 become
            // Comid>=5 And Comid<=10; a value Convert.ToInt32 cannot parse or fit into 32 bits
            // throws instead.
            sqlstr = "Select Comid From [bst_Company_Account] Where Comid>=" + Convert.ToInt32(comidMin).ToString() + " And Comid<=" + Convert.ToInt32(comidMax).ToString() + " And Subid=" + subid;
            SqlDataReader dr = sqlpub.ReaderRows(sqlstr);
            while (dr.Read())
            {
                comid = dr["Comid"].ToString();
                text = company.Build_HtmlCompany(comid, subid);
            }
            dr.Close();
            // Range handlers go back one history entry instead of reloading, returning to the page
            // as it was before the postback.
            Response.Write("<script>alert('操作完成！');history.back(-1);</script>");
        }
        /// <summary>
        /// Range form of btn_JobDetailAll_Click, filtering on Jobid between the bounds while still
        /// requiring the owning company to belong to this Subid.
        /// </summary>
        protected void btn_JobDetail_Click(object sender, System.EventArgs e)
        {
            string sqlstr;
            string subid = pub_Subid;
            string comid;
            string jobid;
            string text;
            string jobidMin;
            string jobidMax;
            jobidMin = "0";
            jobidMax = "0";
            // Same checks as the company range: an empty, non-numeric or reversed bound each stops
            // with an alert before the query runs.
            if (this.txt_JobDetailMin.Text.ToString() != "")
            {
                if (publics.IsNumeric(txt_JobDetailMin.Text.ToString()))
                    jobidMin = publics.ReplaceString(txt_JobDetailMin.Text.ToString());
                else
                {
                    Response.Write("<script>alert('起始ID只能为数字！');history.back(-1);</script>");
                    return;
                }
            }
            else
            {
                Response.Write("<script>alert('起始ID不能为空！');history.back(-1);</script>");
                return;
            }
            if (this.txt_JobDetailMax.Text.ToString() != "")
            {
                if (publics.IsNumeric(txt_JobDetailMax.Text.ToString()))
                    jobidMax = publics.ReplaceString(txt_JobDetailMax.Text.ToString());
                else
                {
                    Response.Write("<script>alert('截止ID只能为数字！');history.back(-1);</script>");
                    return;
                }
            }
            else
            {
                Response.Write("<script>alert('截止ID不能为空！');history.back(-1);</script>");
                return;
            }
            if (publics.IsNumeric(jobidMax) && publics.IsNumeric(jobidMin) && Convert.ToInt32(jobidMax) < Convert.ToInt32(jobidMin))
            {
                Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");
                return;
            }
            // Start 20 and end 30 rebuild jobs 20 through 30, but only those whose Comid has an
            // account with this Subid.
            sqlstr = "Select Jobid,j.Comid From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where Jobid>=" + Convert.ToInt32(jobidMin).ToString() + " And Jobid<=" + Convert.ToInt32(jobidMax).ToString() + " And a.Subid=" + subid;
            SqlDataReader dr = sqlpub.ReaderRows(sqlstr);
            while (dr.Read())
            {
                comid = dr["Comid"].ToString();
                jobid = dr["Jobid"].ToString();
                text = company.Build_HtmlJobDetail(comid, jobid, subid);
            }
            dr.Close();
            // Returns to the previous history entry after every matching job page has been
            // rebuilt.
            Response.Write("<script>alert('操作完成！');history.back(-1);</script>");
        }
        /// <summary>
        /// Range form of the headhunt rebuild; the bounds apply to Heaid, though the locals are
        /// named for jobs.
        /// </summary>
        protected void btn_HeadhuntJob_Click(object sender, System.EventArgs e)
        {
            string sqlstr;
            string subid = pub_Subid;
            string jobidMin;
            string jobidMax;
            string jobid;
            string text;
            jobidMin = "0";
            jobidMax = "0";
            // Start and end boxes pass the same empty, numeric and order checks as the other range
            // handlers.
            if (txt_HeadhuntJobMin.Text.ToString() != "")
            {
                if (publics.IsNumeric(txt_HeadhuntJobMin.Text.ToString()))
                    jobidMin = publics.ReplaceString(txt_HeadhuntJobMin.Text.ToString());
                else
                {
                    Response.Write("<script>alert('起始ID只能为数字！');history.back(-1);</script>");
                    return;
                }
            }
            else
            {
                Response.Write("<script>alert('起始ID不能为空！');history.back(-1);</script>");
                return;
            }
            if (txt_HeadhuntJobMax.Text.ToString() != "")
            {
                if (publics.IsNumeric(txt_HeadhuntJobMax.Text.ToString()))
                    jobidMax = publics.ReplaceString(txt_HeadhuntJobMax.Text.ToString());
                else
                {
                    Response.Write("<script>alert('截止ID只能为数字！');history.back(-1);</script>");
                    return;
                }
            }
            else
            {
                Response.Write("<script>alert('截止ID不能为空！');history.back(-1);</script>");
                return;
            }
            if (publics.IsNumeric(jobidMax) && publics.IsNumeric(jobidMin) && Convert.ToInt32(jobidMax) < Convert.ToInt32(jobidMin))
            {
                Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");
                return;
            }
            // Heaid and Subid both come from bst_Headhunt_Job, so the bounds and the site filter
            // act on the same row.
            sqlstr = "Select Heaid From [bst_Headhunt_Job] Where Heaid>=" + Convert.ToInt32(jobidMin).ToString() + " And Heaid<=" + Convert.ToInt32(jobidMax).ToString() + " And Subid=" + subid;
            SqlDataReader dr = sqlpub.ReaderRows(sqlstr);
            while (dr.Read())
            {
                jobid = dr["Heaid"].ToString();
                text = headhunt.Build_HtmlHeadhuntJob(jobid);
            }
            dr.Close();
            // Returns to the previous history entry after the rebuild.
            Response.Write("<script>alert('操作完成！');history.back(-1);</script>");
        }
        /// <summary>
        /// Range form of the advanced-person rebuild; the bounds apply to Advid, and each row still
        /// needs a person account with this Subid.
        /// </summary>
        protected void btn_AdvancePerson_Click(object sender, System.EventArgs e)
        {
            string sqlstr;
            string subid = pub_Subid;
            string jobidMin;
            string jobidMax;
            string jobid;
            string text;
            jobidMin = "0";
            jobidMax = "0";
            // Start and end boxes pass the same empty, numeric and order checks as the other range
            // handlers.
            if (txt_AdvancePersonMin.Text.ToString() != "")
            {
                if (publics.IsNumeric(txt_AdvancePersonMin.Text.ToString()))
                    jobidMin = publics.ReplaceString(txt_AdvancePersonMin.Text.ToString());
                else
                {
                    Response.Write("<script>alert('起始ID只能为数字！');history.back(-1);</script>");
                    return;
                }
            }
            else
            {
                Response.Write("<script>alert('起始ID不能为空！');history.back(-1);</script>");
                return;
            }
            if (txt_AdvancePersonMax.Text.ToString() != "")
            {
                if (publics.IsNumeric(txt_AdvancePersonMax.Text.ToString()))
                    jobidMax = publics.ReplaceString(txt_AdvancePersonMax.Text.ToString());
                else
                {
                    Response.Write("<script>alert('截止ID只能为数字！');history.back(-1);</script>");
                    return;
                }
            }
            else
            {
                Response.Write("<script>alert('截止ID不能为空！');history.back(-1);</script>");
                return;
            }
            if (publics.IsNumeric(jobidMax) && publics.IsNumeric(jobidMin) && Convert.ToInt32(jobidMax) < Convert.ToInt32(jobidMin))
            {
                Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");
                return;
            }
            // Advid bounds are inclusive, and the join on Perid keeps the bst_Person_Account Subid
            // filter.
            sqlstr = "Select Advid From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Where Advid>=" + Convert.ToInt32(jobidMin).ToString() + " And Advid<=" + Convert.ToInt32(jobidMax).ToString() + " And a.Subid=" + subid;
            SqlDataReader dr = sqlpub.ReaderRows(sqlstr);
            while (dr.Read())
            {
                jobid = dr["Advid"].ToString();
                text = person.Build_HtmlAdvacnePerson(jobid);
            }
            dr.Close();
            // Returns to the previous history entry after the rebuild.
            Response.Write("<script>alert('操作完成！');history.back(-1);</script>");
        }
        /// <summary>
        /// Range form of the resume rebuild; the bounds apply to Resid, and each row's Perid comes
        /// from the same resume row.
        /// </summary>
        protected void btn_Resume_Click(object sender, System.EventArgs e)
        {
            string sqlstr;
            string subid = pub_Subid;
            string perid;
            string resid;
            string text;
            string resumeMin;
            string resumeMax;
            resumeMin = "0";
            resumeMax = "0";
            // Start and end boxes pass the same empty, numeric and order checks as the other range
            // handlers.
            if (txt_ResumeMin.Text.ToString() != "")
            {
                if (publics.IsNumeric(txt_ResumeMin.Text.ToString()))
                    resumeMin = publics.ReplaceString(txt_ResumeMin.Text.ToString());
                else
                {
                    Response.Write("<script>alert('起始ID只能为数字！');history.back(-1);</script>");
                    return;
                }
            }
            else
            {
                Response.Write("<script>alert('起始ID不能为空！');history.back(-1);</script>");
                return;
            }
            if (txt_ResumeMax.Text.ToString() != "")
            {
                if (publics.IsNumeric(txt_ResumeMax.Text.ToString()))
                    resumeMax = publics.ReplaceString(txt_ResumeMax.Text.ToString());
                else
                {
                    Response.Write("<script>alert('截止ID只能为数字！');history.back(-1);</script>");
                    return;
                }
            }
            else
            {
                Response.Write("<script>alert('截止ID不能为空！');history.back(-1);</script>");
                return;
            }
            if (publics.IsNumeric(resumeMax) && publics.IsNumeric(resumeMin) && Convert.ToInt32(resumeMax) < Convert.ToInt32(resumeMin))
            {
                Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");
                return;
            }
            // Bounds 1 and 50 rebuild resumes with Resid from 1 through 50 whose person account
            // carries this Subid.
            sqlstr = "Select Resid,r.Perid From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Where Resid>=" + Convert.ToInt32(resumeMin).ToString() + " And Resid<=" + Convert.ToInt32(resumeMax).ToString() + " And a.Subid=" + subid;
            SqlDataReader dr = sqlpub.ReaderRows(sqlstr);
            while (dr.Read())
            {
                perid = dr["Perid"].ToString();
                resid = dr["Resid"].ToString();
                text = resume.Build_HtmlResume(perid, resid, subid);
            }
            dr.Close();
            // Returns to the previous history entry after the rebuild.
            Response.Write("<script>alert('操作完成！');history.back(-1);</script>");
        }
        /// <summary>
        /// Range form of btn_InfoAll_Click: after the same bound checks it selects news rows by Nid
        /// and runs the same template fill and file write for each row, so a change to one copy
        /// must be made in the other as well.
        /// </summary>
        protected void btn_Info_Click(object sender, System.EventArgs e)
        {
            string sqlstr;
            string subid = pub_Subid;
            string nid;
            string title;
            string typeid;
            string typesubid;
            string author;
            string from;
            string infocontent;
            string updatedate;
            string infoidMin;
            string infoidMax;
            infoidMin="0";
            infoidMax="0";
            // Start and end boxes pass the same empty, numeric and order checks as the other range
            // handlers.
            if (txt_InfoMin.Text.ToString() != "")
            {
                if (publics.IsNumeric(txt_InfoMin.Text.ToString()))
                    infoidMin = publics.ReplaceString(txt_InfoMin.Text.ToString());
                else
                {
                    Response.Write("<script>alert('起始ID只能为数字！');history.back(-1);</script>");
                    return;
                }
            }
            else
            {
                Response.Write("<script>alert('起始ID不能为空！');history.back(-1);</script>");
                return;
            }
            if (txt_InfoMax.Text.ToString() != "")
            {
                if (publics.IsNumeric(txt_InfoMax.Text.ToString()))
                    infoidMax = publics.ReplaceString(txt_InfoMax.Text.ToString());
                else
                {
                    Response.Write("<script>alert('截止ID只能为数字！');history.back(-1);</script>");
                    return;
                }
            }
            else
            {
                Response.Write("<script>alert('截止ID不能为空！');history.back(-1);</script>");
                return;
            }
            if (publics.IsNumeric(infoidMax) && publics.IsNumeric(infoidMin) && Convert.ToInt32(infoidMax) < Convert.ToInt32(infoidMin))
            {
                Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");
                return;
            }
            // Nid bounds are inclusive; bounds 100 and 100 rewrite only news item 100, to
            // Html/Info/100.html.
            sqlstr = "Select Nid,Title,Typeid,TypeSubid,Author,NewFrom,Content,UpdateDate From [bst_Information_Base] Where Nid>=" + Convert.ToInt32(infoidMin).ToString() + " And Nid<=" + Convert.ToInt32(infoidMax).ToString() + " And Subid=" + subid;
            SqlDataReader dr = sqlpub.ReaderRows(sqlstr);
            while (dr.Read())
            {
                nid = dr["Nid"].ToString();
                title = dr["Title"].ToString();
                typeid = dr["Typeid"].ToString();
                typesubid = dr["TypeSubid"].ToString();
                author = dr["Author"].ToString();
                from = dr["NewFrom"].ToString();
                infocontent = dr["Content"].ToString();
                updatedate = dr["UpdateDate"].ToString();
                string infopath = "../c_Public/Template/Info_Public.html";

                #region 类别
                // Same Typeid-to-template mapping as in btn_InfoAll_Click, with Info_Public.html
                // kept for unlisted values.
                switch (typeid)
                {
                    case "1001":
                        infopath = "../c_Public/Template/Info_Employment.html";
                        break;
                    case "1002":
                        infopath = "../c_Public/Template/Info_Hr.html";
                        break;
                    case "1003":
                        infopath = "../c_Public/Template/Info_Train.html";
                        break;
                    case "1004":
                        infopath = "../c_Public/Template/Info_Campus.html";
                        break;
                    case "1005":
                        infopath = "../c_Public/Template/Info_Headhunt.html";
                        break;

                }
                #endregion

                #region 页面内容
                // Template is read again for each row with the server's default encoding, matching
                // the writer below.
                System.IO.StreamReader objhtml = new System.IO.StreamReader(Server.MapPath(infopath), System.Text.Encoding.Default);
                string ihtml = objhtml.ReadToEnd();
                objhtml.Close();
                string h_Webname;
                string h_Typename;
                string h_SubTypename;
                string htmlsql;
                SqlDataReader rs;
                h_Webname = "";
                h_Typename = "";
                h_SubTypename = "";
                // Missing lookup rows leave empty strings, so those placeholders are replaced by
                // nothing.
                htmlsql = "Select WebName From [bst_System_Parameter] Where Subid=" + subid;
                rs = sqlpub.ReaderRows(htmlsql);
                if (rs.Read())
                    h_Webname = rs["WebName"].ToString();
                rs.Close();
                htmlsql = "Select TypeName From [bst_Information_Type] Where Mid=" + typeid;
                rs = sqlpub.ReaderRows(htmlsql);
                if (rs.Read())
                    h_Typename = rs["TypeName"].ToString();
                rs.Close();
                htmlsql = "Select TypeName From [bst_Information_Type] Where Mid=" + typesubid;
                rs = sqlpub.ReaderRows(htmlsql);
                if (rs.Read())
                    h_SubTypename = rs["TypeName"].ToString();
                rs.Close();
                // Same replacement order as in btn_InfoAll_Click, so text inside an earlier
                // inserted value can still be replaced by a later step.
                ihtml = ihtml.Replace("{html_Title}", title);
                ihtml = ihtml.Replace("{html_WebName}", h_Webname);
                ihtml = ihtml.Replace("{html_Subid}", subid);
                ihtml = ihtml.Replace("{html_ClassName}", h_Typename);
                ihtml = ihtml.Replace("{html_ClassSubName}", h_SubTypename);
                ihtml = ihtml.Replace("{html_Author}", author);
                // Culture-dependent short date; an empty or unparsable UpdateDate throws here.
                ihtml = ihtml.Replace("{html_UpdateDate}", Convert.ToDateTime(updatedate).ToShortDateString());
                ihtml = ihtml.Replace("{html_Nid}", nid);
                ihtml = ihtml.Replace("{html_Content}", infocontent);
                ihtml = ihtml.Replace("{html_NewFrom}", from);
                // Named by Nid alone, so the page written here is the same file the All handler
                // writes for that item.
                string htmlfile = Server.MapPath("../Html/Info/" + nid + ".html");
                if (System.IO.File.Exists(htmlfile))
                    System.IO.File.Delete(htmlfile);
                System.IO.StreamWriter writehtml = new System.IO.StreamWriter(htmlfile, false, System.Text.Encoding.Default, 1024);
                writehtml.WriteLine(ihtml);
                writehtml.Close();
                #endregion
            }
            dr.Close();
            // Returns to the previous history entry after the news pages have been written.
            Response.Write("<script>alert('操作完成！');history.back(-1);</script>");
        }
        #endregion
	}
}
