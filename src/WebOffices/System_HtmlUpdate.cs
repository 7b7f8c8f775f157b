/*
 * An admin page that rebuilds static HTML pages for six kinds of content: companies, company jobs,
 * headhunt jobs, advanced persons, resumes and news items. Page_Load runs chk_ServerLogin on every
 * request, so no button handler is reached until the session passes the administrator and
 * permission check. Each "All" handler selects every matching ID for Subid 0 and passes each row
 * to a builder object from DranoVio.Components. Each ranged handler first checks its Min/Max text
 * boxes and then adds an inclusive ID range to the same query. News pages are built in this class:
 * a template is chosen by type ID, its placeholders are filled from the record and lookup tables,
 * and the result is written to ../Html/Info/{Nid}.html.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using DranoVio.Components;
namespace DranoVio.WebOffices
{
	/// <summary>
	/// 生成静态页
	/// </summary>
	public class System_HtmlUpdate : System.Web.UI.Page
	{
		/// <summary>
		/// Each content kind has an "All" button, a ranged button and a Min/Max pair of text boxes.
		/// ASP.NET fills these fields from the controls with the same IDs.
		/// </summary>
		protected System.Web.UI.WebControls.Button btn_HeadhuntJobAll;
		protected System.Web.UI.WebControls.Button btn_AdvancePersonAll;
		protected System.Web.UI.WebControls.Button btn_InfoAll;
		protected System.Web.UI.WebControls.Button btn_ResumeAll;
		protected System.Web.UI.WebControls.Button btn_Resume;
		protected System.Web.UI.WebControls.TextBox txt_ResumeMin;
		protected System.Web.UI.WebControls.Button btn_CompanyAll;
		protected System.Web.UI.WebControls.Button btn_JobDetailAll;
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
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load to the Load event. The login check therefore runs
		/// on every request, including the postbacks that the buttons raise.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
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
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// These helpers are created once per page instance and shared by all handlers. Public
		/// checks the text-box input, chkUser validates the administrator, Data runs SQL and
		/// returns readers, and the four *_add objects build the static pages.
		/// </summary>
		DranoVio.Components.Publics Public=new DranoVio.Components.Publics();
		DranoVio.Components.Offices chkUser=new DranoVio.Components.Offices();
		DranoVio.Components.Database Data=new DranoVio.Components.Database();
		DranoVio.Components.ResumeDB	Resume_add=new DranoVio.Components.ResumeDB();
		DranoVio.Components.CompanyDB Company_add=new DranoVio.Components.CompanyDB();
		DranoVio.Components.HeadhuntDB Headhunt_add=new DranoVio.Components.HeadhuntDB();
		DranoVio.Components.PersonDB	Person_add=new DranoVio.Components.PersonDB();
		/// <summary>
		/// Load happens before postback click events, so the login check always comes before any
		/// rebuild work. The confirm prompts are attached only to the six "All" buttons; the ranged
		/// buttons post back without asking.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A failed check redirects, and Response.Redirect ends the response, so the button
			// handler for this postback never runs.
			chk_ServerLogin();//管理员验证
			if(!this.Page.IsPostBack)
			{
				// If the user cancels, confirm returns false and the browser does not post back.
				// The prompts are added only when IsPostBack is false, which is why the "All"
				// handlers reload the page with a fresh GET afterwards.
				this.btn_CompanyAll.Attributes.Add("onclick","return confirm('确认重新生成所有企业内容页？');");
				this.btn_JobDetailAll.Attributes.Add("onclick","return confirm('确认重新生成所有企业职位页？');");
				this.btn_HeadhuntJobAll.Attributes.Add("onclick","return confirm('确认重新生成所有猎聘职位页？');");
				this.btn_AdvancePersonAll.Attributes.Add("onclick","return confirm('确认重新生成所有高级人才页？');");
				this.btn_ResumeAll.Attributes.Add("onclick","return confirm('确认重新生成所有简历页？');");
				this.btn_InfoAll.Attributes.Add("onclick","return confirm('确认重新生成所有新闻页？');");
			}
		}
		/// <summary>
		/// All three session keys must be present. The name and code are re-validated through
		/// chkUser on every request, and SuperSet must contain "0107" anywhere in the string. For
		/// example, "0101,0107" gives IndexOf 5 and passes. A missing key or bad credentials
		/// abandons the session and goes to Login.aspx.
		/// </summary>
		private void chk_ServerLogin()
		{
			if (Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string strUserName=Session["SuperName"].ToString();
				string strUserPass=Session["SuperCode"].ToString();
				string strUserSet=Session["SuperSet"].ToString();
				if (chkUser.Security_Manage_Valid(strUserName,strUserPass))    //登录判断
				{
					// The user's credentials are valid but lack the permission code. The session
					// is kept and the browser is sent to the error page instead of the login page.
					if (strUserSet.IndexOf("0107")<0)
					{
						Response.Redirect("Error.aspx?Param=9001");
					}
				}
				else
				{
					// The session is abandoned before the redirect so the stale credentials cannot
					// be used on the next request.
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}


		/// <summary>
		/// Rebuilds the page for every company whose account has Subid 0. The string returned by
		/// Build_HtmlCompany is stored but not checked, so a failing company does not stop the
		/// loop.
		/// </summary>
		protected void btn_CompanyAll_Click(object sender, System.EventArgs e)//1.企业内容页
		{
			// The sub-site ID is fixed at "0" here and in every other handler. It is appended to
			// the SQL text and also passed to the builders that take it.
			string strWebIds="0";
			string strWebWhere;
			strWebWhere = "Select Comid From [bst_Company_Account] Where Subid=" + strWebIds;	
			string strCompanyId,strMsg;
			// The reader stays open for the whole loop and is closed only after the last row has
			// been processed.
			SqlDataReader objRead = Data.ReaderRows( strWebWhere );
			while (objRead.Read())
			{
				strCompanyId = objRead["Comid"].ToString();
				strMsg = Company_add.Build_HtmlCompany(strCompanyId,strWebIds);
			}
			objRead.Close();
			// Setting location.href to the current page path loads it again as a GET, not a
			// postback. Page_Load then re-attaches the confirm prompts.
			Response.Write("<script>alert('操作完成！');location.href='"+ Request.CurrentExecutionFilePath.ToString() +"'</script>");
		}

		/// <summary>
		/// Rebuilds every job page. Build_HtmlJobDetail needs both the job ID and its company ID,
		/// so each row supplies both.
		/// </summary>
		protected void btn_JobDetailAll_Click(object sender, System.EventArgs e)//2.企业职位页
		{
			string strWebIds="0";
			string strWebWhere;
			// The join limits the rows to jobs whose company account has Subid 0; the job table's
			// own columns are not filtered by site.
			strWebWhere = "Select Jobid,j.Comid From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where a.Subid=" + strWebIds;	
			string strCompanyId,strJobId,strMsg;
			SqlDataReader objRead = Data.ReaderRows( strWebWhere );
			while (objRead.Read())
			{
				strCompanyId = objRead["Comid"].ToString();
				strJobId = objRead["Jobid"].ToString();
				strMsg = Company_add.Build_HtmlJobDetail(strCompanyId,strJobId,strWebIds);
			}
			objRead.Close();
			Response.Write("<script>alert('操作完成！');location.href='"+ Request.CurrentExecutionFilePath.ToString() +"'</script>");
		}

		/// <summary>
		/// Rebuilds every headhunt job page. The builder takes only Heaid, so the site filter comes
		/// from the job table's own Subid.
		/// </summary>
		protected void btn_HeadhuntJobAll_Click(object sender, System.EventArgs e)//3.猎取职位页
		{
			string strWebIds="0";
			string strWebWhere;
			strWebWhere = "Select Heaid From [bst_Headhunt_Job] Where Subid=" + strWebIds;	
			string strHeaId,strMsg;
			SqlDataReader objRead = Data.ReaderRows( strWebWhere );
			while (objRead.Read())
			{
				strHeaId = objRead["Heaid"].ToString();
				strMsg = Headhunt_add.Build_HtmlHeadhuntJob(strHeaId);
			}
			objRead.Close();
			Response.Write("<script>alert('操作完成！');location.href='"+ Request.CurrentExecutionFilePath.ToString() +"'</script>");
		}

		/// <summary>
		/// Rebuilds every advanced-person page. The Subid filter is taken from the owning person
		/// account through the join on Perid.
		/// </summary>
		protected void btn_AdvancePersonAll_Click(object sender, System.EventArgs e)//4.高级人才页
		{
			string strWebIds="0";
			string strWebWhere;
			strWebWhere = "Select Advid From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Where a.Subid=" + strWebIds;	
			string strAdvId,strMsg;
			SqlDataReader objRead = Data.ReaderRows( strWebWhere );
			while (objRead.Read())
			{
				strAdvId = objRead["Advid"].ToString();
				strMsg = Person_add.Build_HtmlAdvacnePerson(strAdvId);
			}
			objRead.Close();
			Response.Write("<script>alert('操作完成！');location.href='"+ Request.CurrentExecutionFilePath.ToString() +"'</script>");
		}

		/// <summary>
		/// Rebuilds every resume page. Build_HtmlResume takes the person ID, the resume ID and the
		/// sub-site ID, in that order.
		/// </summary>
		protected void btn_ResumeAll_Click(object sender, System.EventArgs e)//5.简历页
		{
			string strWebIds="0";
			string strWebWhere;
			strWebWhere = "Select Resid,r.Perid From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Where a.Subid=" + strWebIds;	
			string strPersonId,strResumeId,strMsg;
			SqlDataReader objRead = Data.ReaderRows( strWebWhere );
			while (objRead.Read())
			{
				strPersonId = objRead["Perid"].ToString();
				strResumeId = objRead["Resid"].ToString();
				strMsg = Resume_add.Build_HtmlResume(strPersonId,strResumeId,strWebIds);
			}
			objRead.Close();
			Response.Write("<script>alert('操作完成！');location.href='"+ Request.CurrentExecutionFilePath.ToString() +"'</script>");
		}

		/// <summary>
		/// Builds news pages in this method instead of calling a builder. For every news row with
		/// Subid 0 it reads a template, replaces the placeholders and overwrites the row's static
		/// file. The same steps are repeated in btn_Info_Click, so a change to templates or
		/// placeholders must be made in both.
		/// </summary>
		protected void btn_InfoAll_Click(object sender, System.EventArgs e)//6.新闻页
		{
			string strWebIds="0";
			string strWebWhere,strNid,strTitle,strTypeId,strTypeSubid,strAuthor,strNewFrom,strContent,strUpdateDate;
			strWebWhere = "Select Nid,Title,Typeid,TypeSubid,Author,NewFrom,Content,UpdateDate From [bst_Information_Base] Where Subid=" + strWebIds;	
			SqlDataReader objRead = Data.ReaderRows( strWebWhere );
			while (objRead.Read())
			{
				strNid = objRead["Nid"].ToString();
				strTitle = objRead["Title"].ToString();
				strTypeId = objRead["Typeid"].ToString();
				strTypeSubid = objRead["TypeSubid"].ToString();
				strAuthor = objRead["Author"].ToString();
				strNewFrom = objRead["NewFrom"].ToString();
				strContent = objRead["Content"].ToString();
				strUpdateDate = objRead["UpdateDate"].ToString();
				string strReader;
				// Info_Public.html is the default for any Typeid that no case matches. For
				// example, Typeid "1003" selects Info_Train.html, and "2001" keeps
				// Info_Public.html. The comparison is between strings.
				string strPath="../Public/Template/Info_Public.html";
				// C# case labels must be constants, which is why the type codes are declared as
				// const locals.
				const string strType01="1001";
				const string strType02="1002";
				const string strType03="1003";
				const string strType04="1004";
				const string strType05="1005";
				switch (strTypeId)
				{
					case strType01:
						strPath="../Public/Template/Info_Employment.html";
						break;
					case strType02:
						strPath="../Public/Template/Info_Hr.html";
						break;
					case strType03:
						strPath="../Public/Template/Info_Train.html";
						break;
					case strType04:
						strPath="../Public/Template/Info_Campus.html";
						break;
					case strType05:
						strPath="../Public/Template/Info_Headhunt.html";
						break;
				}

				//**************** HTML头部替换
				StreamReader objReader = new StreamReader(Server.MapPath(strPath),System.Text.Encoding.Default);
				// Encoding.Default is used both to read the template and to write the output file.
				// The template is therefore read and written in the server's default code page.
				strReader = objReader.ReadToEnd();
				objReader.Close();

				// These names stay empty when a lookup returns no row, so the matching placeholder
				// is replaced with an empty string.
				string strWebName="";
				string strClassName="";
				string strClassSubName="";

				//********************* 系统参数表取值
				SqlDataReader objSubRead;
				// Only the first row's WebName is used, and the value does not depend on the
				// current news item.
				objSubRead = Data.ReaderRows( "Select WebName From [bst_System_Parameter] Where Subid=" + strWebIds);
				if (objSubRead.Read()) strWebName = objSubRead["WebName"].ToString();
				objSubRead.Close();

				//********************* 新闻分类表取值
				objSubRead = Data.ReaderRows( "Select TypeName From [bst_Information_Type] Where Mid=" + strTypeId);
				// Typeid is matched against Mid in the type table to get the main category name;
				// only the first matching row is read.
				if (objSubRead.Read()) strClassName = objSubRead["TypeName"].ToString();
				objSubRead.Close();

				//********************* 新闻分类表取值
				objSubRead = Data.ReaderRows( "Select TypeName From [bst_Information_Type] Where Mid=" + strTypeSubid);
				// The same lookup with TypeSubid supplies the sub-category name.
				if (objSubRead.Read()) strClassSubName = objSubRead["TypeName"].ToString();
				objSubRead.Close();

				//**************** HTML其它替换
				strReader = strReader.Replace("{html_Title}",strTitle);
				// Replace substitutes every occurrence of each placeholder, and values are
				// inserted as stored. Order matters: Content is substituted before NewFrom, so a
				// literal {html_NewFrom} inside the article body would also be replaced.
				strReader = strReader.Replace("{html_WebName}",strWebName);
				strReader = strReader.Replace("{html_ClassName}",strClassName);
				strReader = strReader.Replace("{html_ClassSubName}",strClassSubName);
				strReader = strReader.Replace("{html_Author}",strAuthor);
				// UpdateDate goes through its string form. A DBNull value becomes "", and
				// Convert.ToDateTime throws FormatException for it, which stops the whole loop.
				// The short date is formatted with the current culture.
				strReader = strReader.Replace("{html_UpdateDate}",Convert.ToDateTime(strUpdateDate).ToShortDateString());
				strReader = strReader.Replace("{html_Nid}",strNid);
				strReader = strReader.Replace("{html_Content}",strContent);
				strReader = strReader.Replace("{html_NewFrom}",strNewFrom);

				//**************** 输出静态文件
				string strFilePath;
				StreamWriter objWriter;
				// The file name is the news ID. For example, Nid 57 maps to ../Html/Info/57.html,
				// resolved relative to this page.
				strFilePath = Server.MapPath("../Html/Info/" + strNid + ".html");
				// Any existing file is deleted first, and the writer opens with append set to
				// false, so the new page fully replaces the old one.
				if ( File.Exists( strFilePath )==true )
					File.Delete( strFilePath );
				// 1024 is the writer's buffer size. WriteLine adds a newline after the page text.
				objWriter = new StreamWriter ( strFilePath, false, System.Text.Encoding.Default, 1024 );
				objWriter.WriteLine(strReader);
				objWriter.Close();
			}
			// The outer reader is closed only after every news file has been written.
			objRead.Close();
			Response.Write("<script>alert('操作完成！');location.href='"+ Request.CurrentExecutionFilePath.ToString() +"'</script>");
		}

		/// <summary>
		/// Rebuilds company pages for an inclusive Comid range. Both boxes must be non-empty and
		/// accepted by Public.IsNumeric, otherwise an alert sends the user back and the method
		/// returns. For example, Min 10 and Max 20 rebuilds companies 10 through 20 with Subid 0,
		/// while Min 20 and Max 10 is rejected.
		/// </summary>
		protected void btn_Company_Click(object sender, System.EventArgs e)//1.企业内容页
		{
			string strWebIds="0";
			string strWebWhere,strCompanyId="0",strCompanyMsg,strCompanyIdMin="0",strCompanyIdMax="0";
			// Only an exactly empty box is caught here. Whitespace or other text goes on to the
			// IsNumeric check.
			if (txt_CompanyMin.Text.ToString()=="")
			{
				Response.Write("<script>alert('起始ID不能为空！');history.back(-1);</script>");
				return;
			}
			else
			{
				// The value is kept only if IsNumeric accepts it, and the output of ReplaceString
				// is what ends up in the SQL.
				if (Public.IsNumeric(txt_CompanyMin.Text.ToString()))
					strCompanyIdMin = Public.ReplaceString(txt_CompanyMin.Text.ToString());
				else
				{
					Response.Write("<script>alert('起始ID只能为数字！');history.back(-1);</script>");
					return;
				}
			}
			if (txt_CompanyMax.Text.ToString()=="")
			{
				Response.Write("<script>alert('截止ID不能为空！');history.back(-1);</script>");
				return;
			}
			else
			{
				if (Public.IsNumeric(txt_CompanyMax.Text.ToString()))
					strCompanyIdMax = Public.ReplaceString(txt_CompanyMax.Text.ToString());
				else
				{
					Response.Write("<script>alert('截止ID只能为数字！');history.back(-1);</script>");
					return;
				}
			}
			// The values are re-checked after ReplaceString before comparing. If either check
			// fails, the comparison is skipped and the query runs. Values that pass IsNumeric but
			// are not Int32 integers make Convert.ToInt32 throw.
			if (Public.IsNumeric(strCompanyIdMax)==true && Public.IsNumeric(strCompanyIdMin)==true && Convert.ToInt32(strCompanyIdMax)< Convert.ToInt32(strCompanyIdMin))
			{
				// No return is needed because the query is inside the else branch.
				Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");
			}
			else
			{
				// Both bounds are inclusive, and the Subid filter still applies, so IDs belonging
				// to other sub-sites inside the range are skipped.
				strWebWhere = "Select Comid From [bst_Company_Account] Where Comid>=" + strCompanyIdMin + " And Comid<=" + strCompanyIdMax + " And Subid=" + strWebIds;	
				SqlDataReader objRead = Data.ReaderRows( strWebWhere );
				while (objRead.Read())
				{
					strCompanyId = objRead["Comid"].ToString();
					strCompanyMsg = Company_add.Build_HtmlCompany(strCompanyId,strWebIds);
				}
				objRead.Close();
				// history.back returns the browser to the form with the entered range, instead of
				// reloading the page as the "All" handlers do.
				Response.Write("<script>alert('操作完成！');history.back(-1);</script>");
			}
		}
		/// <summary>
		/// Same validation as btn_Company_Click. The range applies to Jobid, and each row's Comid
		/// is passed along with it to Build_HtmlJobDetail.
		/// </summary>
		protected void btn_JobDetail_Click(object sender, System.EventArgs e)//2.企业职位页
		{
			string strWebIds="0";
			string strWebWhere,strCompanyId="0",strCompanyMsg,strJobId,strJobIdMin="0",strJobIdMax="0";
			if (txt_JobDetailMin.Text.ToString()=="")
			{
				Response.Write("<script>alert('起始ID不能为空！');history.back(-1);</script>");
				return;
			}
			else
			{
				if (Public.IsNumeric(txt_JobDetailMin.Text.ToString()))
					strJobIdMin = Public.ReplaceString(txt_JobDetailMin.Text.ToString());
				else
				{
					Response.Write("<script>alert('起始ID只能为数字！');history.back(-1);</script>");
					return;
				}
			}
			if (txt_JobDetailMax.Text.ToString()=="")
			{
				Response.Write("<script>alert('截止ID不能为空！');history.back(-1);</script>");
				return;
			}
			else
			{
				if (Public.IsNumeric(txt_JobDetailMax.Text.ToString()))
					strJobIdMax = Public.ReplaceString(txt_JobDetailMax.Text.ToString());
				else
				{
					Response.Write("<script>alert('截止ID只能为数字！');history.back(-1);</script>");
					return;
				}
			}
			if (Public.IsNumeric(strJobIdMax)==true && Public.IsNumeric(strJobIdMin)==true && Convert.ToInt32(strJobIdMax)< Convert.ToInt32(strJobIdMin))
			{
				Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");
			}
			else
			{
				// The range filters on Jobid, while Subid is still taken from the joined company
				// account.
				strWebWhere = "Select Jobid,j.Comid From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where Jobid>=" + strJobIdMin + " And Jobid<=" + strJobIdMax + " And a.Subid=" + strWebIds;	
				SqlDataReader objRead = Data.ReaderRows( strWebWhere );
				while (objRead.Read())
				{
					strCompanyId = objRead["Comid"].ToString();
					strJobId = objRead["Jobid"].ToString();
					strCompanyMsg = Company_add.Build_HtmlJobDetail(strCompanyId,strJobId,strWebIds);
				}
				objRead.Close();
				Response.Write("<script>alert('操作完成！');history.back(-1);</script>");
			}
		}

		/// <summary>
		/// Same validation flow. The range applies to Heaid on the headhunt job table, which also
		/// carries its own Subid.
		/// </summary>
		protected void btn_HeadhuntJob_Click(object sender, System.EventArgs e)//3.猎取职位页
		{
			string strWebIds="0";
			string strWebWhere,strHeaId,strMsg,strHeaIdMin="0",strHeaIdMax="0";
			if (txt_HeadhuntJobMin.Text.ToString()=="")
			{
				Response.Write("<script>alert('起始ID不能为空！');history.back(-1);</script>");
				return;
			}
			else
			{
				if (Public.IsNumeric(txt_HeadhuntJobMin.Text.ToString()))
					strHeaIdMin = Public.ReplaceString(txt_HeadhuntJobMin.Text.ToString());
				else
				{
					Response.Write("<script>alert('起始ID只能为数字！');history.back(-1);</script>");
					return;
				}
			}
			if (txt_HeadhuntJobMax.Text.ToString()=="")
			{
				Response.Write("<script>alert('截止ID不能为空！');history.back(-1);</script>");
				return;
			}
			else
			{
				if (Public.IsNumeric(txt_HeadhuntJobMax.Text.ToString()))
					strHeaIdMax = Public.ReplaceString(txt_HeadhuntJobMax.Text.ToString());
				else
				{
					Response.Write("<script>alert('截止ID只能为数字！');history.back(-1);</script>");
					return;
				}
			}
			if (Public.IsNumeric(strHeaIdMax)==true && Public.IsNumeric(strHeaIdMin)==true && Convert.ToInt32(strHeaIdMax)< Convert.ToInt32(strHeaIdMin))
			{
				Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");
			}
			else
			{
				// Inclusive Heaid range combined with the job table's Subid.
				strWebWhere = "Select Heaid From [bst_Headhunt_Job] Where Heaid>=" + strHeaIdMin + " And Heaid<=" + strHeaIdMax + " And Subid=" + strWebIds;	
				SqlDataReader objRead = Data.ReaderRows( strWebWhere );
				while (objRead.Read())
				{
					strHeaId = objRead["Heaid"].ToString();
					strMsg = Headhunt_add.Build_HtmlHeadhuntJob(strHeaId);
				}
				objRead.Close();
				Response.Write("<script>alert('操作完成！');history.back(-1);</script>");
			}
		}
		/// <summary>
		/// Same validation flow. The range applies to Advid, and the site filter comes from the
		/// joined person account.
		/// </summary>
		protected void btn_AdvancePerson_Click(object sender, System.EventArgs e)//4.高级人才页
		{
			string strWebIds="0";
			string strWebWhere,strAdvId,strMsg,strAdvIdMin="0",strAdvIdMax="0";
			if (txt_AdvancePersonMin.Text.ToString()=="")
			{
				Response.Write("<script>alert('起始ID不能为空！');history.back(-1);</script>");
				return;
			}
			else
			{
				if (Public.IsNumeric(txt_AdvancePersonMin.Text.ToString()))
					strAdvIdMin = Public.ReplaceString(txt_AdvancePersonMin.Text.ToString());
				else
				{
					Response.Write("<script>alert('起始ID只能为数字！');history.back(-1);</script>");
					return;
				}
			}
			if (txt_AdvancePersonMax.Text.ToString()=="")
			{
				Response.Write("<script>alert('截止ID不能为空！');history.back(-1);</script>");
				return;
			}
			else
			{
				if (Public.IsNumeric(txt_AdvancePersonMax.Text.ToString()))
					strAdvIdMax = Public.ReplaceString(txt_AdvancePersonMax.Text.ToString());
				else
				{
					Response.Write("<script>alert('截止ID只能为数字！');history.back(-1);</script>");
					return;
				}
			}
			if (Public.IsNumeric(strAdvIdMax)==true && Public.IsNumeric(strAdvIdMin)==true && Convert.ToInt32(strAdvIdMax)< Convert.ToInt32(strAdvIdMin))
			{
				Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");
			}
			else
			{
				// Inclusive Advid range; rows whose person account has another Subid are left out.
				strWebWhere = "Select Advid From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Where Advid>=" + strAdvIdMin + " And Advid<=" + strAdvIdMax + " And a.Subid=" + strWebIds;	
				SqlDataReader objRead = Data.ReaderRows( strWebWhere );
				while (objRead.Read())
				{
					strAdvId = objRead["Advid"].ToString();
					strMsg = Person_add.Build_HtmlAdvacnePerson(strAdvId);
				}
				objRead.Close();
				Response.Write("<script>alert('操作完成！');history.back(-1);</script>");
			}
		}
		/// <summary>
		/// Same validation flow. The range applies to Resid, and each row also supplies the Perid
		/// that Build_HtmlResume needs.
		/// </summary>
		protected void btn_Resume_Click(object sender, System.EventArgs e)//5.简历页
		{
			string strWebIds="0";
			string strWebWhere,strPersonId,strResumeId,strMsg,strResumeIdMin="0",strResumeIdMax="0";
			if (txt_ResumeMin.Text.ToString()=="")
			{
				Response.Write("<script>alert('起始ID不能为空！');history.back(-1);</script>");
				return;
			}
			else
			{
				if (Public.IsNumeric(txt_ResumeMin.Text.ToString()))
					strResumeIdMin = Public.ReplaceString(txt_ResumeMin.Text.ToString());
				else
				{
					Response.Write("<script>alert('起始ID只能为数字！');history.back(-1);</script>");
					return;
				}
			}
			if (txt_ResumeMax.Text.ToString()=="")
			{
				Response.Write("<script>alert('截止ID不能为空！');history.back(-1);</script>");
				return;
			}
			else
			{
				if (Public.IsNumeric(txt_ResumeMax.Text.ToString()))
					strResumeIdMax = Public.ReplaceString(txt_ResumeMax.Text.ToString());
				else
				{
					Response.Write("<script>alert('截止ID只能为数字！');history.back(-1);</script>");
					return;
				}
			}
			if (Public.IsNumeric(strResumeIdMax)==true && Public.IsNumeric(strResumeIdMin)==true && Convert.ToInt32(strResumeIdMax)< Convert.ToInt32(strResumeIdMin))
			{
				Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");
			}
			else
			{
				// Inclusive Resid range, filtered by the owning person account's Subid.
				strWebWhere = "Select Resid,r.Perid From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Where Resid>=" + strResumeIdMin + " And Resid<=" + strResumeIdMax + " And a.Subid=" + strWebIds;	
				SqlDataReader objRead = Data.ReaderRows( strWebWhere );
				while (objRead.Read())
				{
					strPersonId = objRead["Perid"].ToString();
					strResumeId = objRead["Resid"].ToString();
					strMsg = Resume_add.Build_HtmlResume(strPersonId,strResumeId,strWebIds);
				}
				objRead.Close();
				Response.Write("<script>alert('操作完成！');history.back(-1);</script>");
			}
		}
		/// <summary>
		/// Checks the Nid range the same way as the other ranged handlers. It then repeats the
		/// inline news build from btn_InfoAll_Click for the rows inside the range.
		/// </summary>
		protected void btn_Info_Click(object sender, System.EventArgs e)//6.新闻页
		{
			string strWebIds="0";
			string strWebWhere,strNid,strTitle,strTypeId,strTypeSubid,strAuthor,strNewFrom,strContent,strUpdateDate;
			string strInfoIdMin="0",strInfoIdMax="0";
			if (txt_InfoMin.Text.ToString()=="")
			{
				Response.Write("<script>alert('起始ID不能为空！');history.back(-1);</script>");
				return;
			}
			else
			{
				if (Public.IsNumeric(txt_InfoMin.Text.ToString()))
					strInfoIdMin = Public.ReplaceString(txt_InfoMin.Text.ToString());
				else
				{
					Response.Write("<script>alert('起始ID只能为数字！');history.back(-1);</script>");
					return;
				}
			}
			if (txt_InfoMax.Text.ToString()=="")
			{
				Response.Write("<script>alert('截止ID不能为空！');history.back(-1);</script>");
				return;
			}
			else
			{
				if (Public.IsNumeric(txt_InfoMax.Text.ToString()))
					strInfoIdMax = Public.ReplaceString(txt_InfoMax.Text.ToString());
				else
				{
					Response.Write("<script>alert('截止ID只能为数字！');history.back(-1);</script>");
					return;
				}
			}
			if (Public.IsNumeric(strInfoIdMax)==true && Public.IsNumeric(strInfoIdMin)==true && Convert.ToInt32(strInfoIdMax)< Convert.ToInt32(strInfoIdMin))
			{
				Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");
			}
			else
			{
				// Inclusive Nid range with the news table's own Subid filter.
				strWebWhere = "Select Nid,Title,Typeid,TypeSubid,Author,NewFrom,Content,UpdateDate From [bst_Information_Base] Where Nid>=" + strInfoIdMin + " And Nid<=" + strInfoIdMax + " And Subid=" + strWebIds;	
				SqlDataReader objRead = Data.ReaderRows( strWebWhere );
				while (objRead.Read())
				{
					strNid = objRead["Nid"].ToString();
					strTitle = objRead["Title"].ToString();
					strTypeId = objRead["Typeid"].ToString();
					strTypeSubid = objRead["TypeSubid"].ToString();
					strAuthor = objRead["Author"].ToString();
					strNewFrom = objRead["NewFrom"].ToString();
					strContent = objRead["Content"].ToString();
					strUpdateDate = objRead["UpdateDate"].ToString();
					string strReader;
					// Template choice matches btn_InfoAll_Click: Info_Public.html unless Typeid is
					// one of the five codes below.
					string strPath="../Public/Template/Info_Public.html";
					const string strType01="1001";
					const string strType02="1002";
					const string strType03="1003";
					const string strType04="1004";
					const string strType05="1005";
					switch (strTypeId)
					{
						case strType01:
							strPath="../Public/Template/Info_Employment.html";
							break;
						case strType02:
							strPath="../Public/Template/Info_Hr.html";
							break;
						case strType03:
							strPath="../Public/Template/Info_Train.html";
							break;
						case strType04:
							strPath="../Public/Template/Info_Campus.html";
							break;
						case strType05:
							strPath="../Public/Template/Info_Headhunt.html";
							break;
					}

					//**************** HTML头部替换
					StreamReader objReader = new StreamReader(Server.MapPath(strPath),System.Text.Encoding.Default);
					// The template is read fresh for every row; it is not cached between items.
					strReader = objReader.ReadToEnd();
					objReader.Close();

					string strWebName="";
					string strClassName="";
					string strClassSubName="";

					//********************* 系统参数表取值
					SqlDataReader objSubRead;
					// The lookups run per row in the same order as in btn_InfoAll_Click, and each
					// defaults to an empty string.
					objSubRead = Data.ReaderRows( "Select WebName From [bst_System_Parameter] Where Subid=" + strWebIds);
					if (objSubRead.Read()) strWebName = objSubRead["WebName"].ToString();
					objSubRead.Close();

					//********************* 新闻分类表取值
					objSubRead = Data.ReaderRows( "Select TypeName From [bst_Information_Type] Where Mid=" + strTypeId);
					if (objSubRead.Read()) strClassName = objSubRead["TypeName"].ToString();
					objSubRead.Close();

					//********************* 新闻分类表取值
					objSubRead = Data.ReaderRows( "Select TypeName From [bst_Information_Type] Where Mid=" + strTypeSubid);
					if (objSubRead.Read()) strClassSubName = objSubRead["TypeName"].ToString();
					objSubRead.Close();

					//**************** HTML其它替换
					strReader = strReader.Replace("{html_Title}",strTitle);
					strReader = strReader.Replace("{html_WebName}",strWebName);
					strReader = strReader.Replace("{html_ClassName}",strClassName);
					strReader = strReader.Replace("{html_ClassSubName}",strClassSubName);
					strReader = strReader.Replace("{html_Author}",strAuthor);
					// A DBNull UpdateDate throws here and stops the remaining items in the range.
					strReader = strReader.Replace("{html_UpdateDate}",Convert.ToDateTime(strUpdateDate).ToShortDateString());
					strReader = strReader.Replace("{html_Nid}",strNid);
					strReader = strReader.Replace("{html_Content}",strContent);
					strReader = strReader.Replace("{html_NewFrom}",strNewFrom);

					//**************** 输出静态文件
					string strFilePath;
					StreamWriter objWriter;
					// The output path is built only from Nid, so rebuilding an item overwrites its
					// previous page.
					strFilePath = Server.MapPath("../Html/Info/" + strNid + ".html");
					if ( File.Exists( strFilePath )==true )
						File.Delete( strFilePath );
					// The encoding and buffer size match the "All" version, so pages built either
					// way are identical for the same data.
					objWriter = new StreamWriter ( strFilePath, false, System.Text.Encoding.Default, 1024 );
					objWriter.WriteLine(strReader);
					objWriter.Close();
				}
				objRead.Close();
				// Unlike the "All" version, the browser returns to the filled-in form rather than
				// reloading.
				Response.Write("<script>alert('操作完成！');history.back(-1);</script>");
			}
		}
	}
}
