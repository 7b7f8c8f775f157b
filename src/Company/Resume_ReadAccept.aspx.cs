/*
 * Shows one received application record that belongs to the signed-in company, chosen by the Mid
 * query value, and marks it as visited the first time it is opened. A first load runs
 * ComSigned_Valid, WebState, then DataBinder. A missing session ends the response with a script
 * alert, a closed site ends it with the closing text, and a record that is not found ends it with
 * a message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Company
{
	public class Com_Resume_ReadAccept : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;

		protected Label lbl_Realname;
		protected Label lbl_ResumeLanguage;
		protected Label lbl_JobName;
		protected Label lbl_Letter;
		protected Label lbl_ApplyClick;
		protected Label lbl_ApplyDate;

		private Publics Pub = new Publics();
		private Database Dba = new Database();

		void Page_Load(object sender, EventArgs e)
		{
			if(!Page.IsPostBack)
			{
                ComSigned_Valid();
				WebState();
				DataBinder();
			}
		}

		/// <summary>
		/// Instead of redirecting, writes a script that alerts and closes the window, then ends the
		/// response so no record is rendered.
		/// </summary>
		protected void ComSigned_Valid()
		{
			if((Session["Comid"] == null) || (Session["comUsername"] == null))
			{
				Response.Write("<script>alert('请先登录到网站再进行该操作！');window.close();</script>");
				Response.End();
			}
		}

		protected void WebState()
		{
			int Param = 0;
			Systems Sys = new Systems();
			SqlDataReader Dr = Sys.System_Parameter_Title(Param.ToString());
			if(Dr != null)
			{
				if(Dr["WebState"].ToString() == "False")
				{
					Response.Write(Dr["CloseInfo"].ToString());
					Dr.Close();
					Response.End();
				}
				pub_WebName = Dr["WebName"].ToString();
				pub_WebDomain = Dr["WebDomain"].ToString();
				Dr.Close();
			}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		void DataBinder()
		{
			// Mid stays "0" when the parameter is missing or not numeric.
			string Mid = "0";
			if((Request.Params["Mid"] != null) && (Pub.IsNumeric(Request.Params["Mid"].ToString()))) Mid = Pub.ReplaceString(Request.Params["Mid"].ToString());

			if((Session["Comid"] == null) || Session["comUsername"] == null) Response.Redirect("../Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + Mid.ToString());
			string Comid = Session["Comid"].ToString();
			string comUsername = Session["comUsername"].ToString();

			string Sql;
			SqlDataReader Dr;
			Sql = "Select Mid,Jobid,Perid,Resid,LetterDesc,VisitSign,ApplyDate,ApplyClick,ResumeLanguage,RealName,JobName From [bsv_Company_ResumeAccept_List] Where Comid=" + Comid + " And Username='" + comUsername.Replace("'", "''") + "' And Mid=" + Mid.ToString();
			Dr = Dba.ReaderRow(Sql);
			// A null reader means no row matched this Mid for this company and username; the else
			// branch reports that and ends the response.
			if(Dr != null)
			{
				// VisitSign is set to 1 only while it is still 0, so the update runs once per
				// record. The reader keeps the old value, which is not read again.
				if(Dr["VisitSign"].ToString() == "0")
				{
					Sql = "Update [bst_Company_ResumeAccept] Set VisitSign=1 Where Comid=" + Comid + " And Username='" + comUsername.Replace("'", "''") + "' And Mid=" + Mid.ToString();
					Dba.UpdateData(Sql);
				}

				// The name and job title are HTML-encoded, while the ids from the row go into the
				// links as they are.
				lbl_Realname.Text = "<a href=../Resume/Browse/Index.aspx?Perid=" + Dr["Perid"].ToString() + "&Resid=" + Dr["Resid"].ToString() + "&Lang=" + Dr["ResumeLanguage"].ToString() + " target=_blank><u>" + HttpUtility.HtmlEncode(Dr["Realname"].ToString()) + "</u></a>";
				lbl_ResumeLanguage.Text = Pub.Person_ResumeLanguage(Dr["ResumeLanguage"].ToString());
				lbl_JobName.Text = "<a href=../Html/JobDetail/" + Dr["Jobid"].ToString() + ".html target=_blank><u>" + HttpUtility.HtmlEncode(Dr["JobName"].ToString()) + "</u></a>";
				lbl_ApplyClick.Text = Dr["ApplyClick"].ToString();
				// The date is parsed from its string form with the current culture and then shown
				// in short date form.
				lbl_ApplyDate.Text = Convert.ToDateTime(Dr["ApplyDate"].ToString()).ToShortDateString();

				string Content = Dr["LetterDesc"].ToString();
				if(Content.Length > 0)
				{
					// Encoding must come before the replacements, or the added <br> tags would be
					// escaped: "a b\nc" becomes "a&nbsp;b<br>c".
					Content = HttpUtility.HtmlEncode(Content);
					Content = Content.Replace("\n","<br>");
					Content = Content.Replace(" ","&nbsp;");
					lbl_Letter.Text = Content;
				}
				else
				{
					lbl_Letter.Text = "--";
				}

				Dr.Close();
			}
			else
			{
				Response.Write("没有找到该信息！");
				Response.End();
			}
		}
	}
}
