/*
 * Shows one received resume record, chosen by the Mid query value, for the signed-in company
 * account, and marks it as visited the first time it is opened. Page_Load needs Session Subid,
 * then calls CheckUser, Systems_Load and Read_Load in that order, and only on the first request.
 * Read_Load reads one row from the bsv_Company_ResumeAccept_List view, filtered by Comid, Username
 * and Mid, and fills the labels from that row. If no row is found, a plain message is written and
 * the response ends.
 */
namespace DranoVio.c_Company{using System;using System.Data;using System.Drawing;using System.Web;using System.Web.UI;using System.Web.UI.HtmlControls;using System.Web.UI.WebControls;using System.Data.SqlClient;using System.Configuration;using DranoVio.Components;public class Com_Resume_ReadAccept : Page{
public string pub_WebName;
public string pub_WebDomain;

public string pub_Subid;

protected Label lbl_Realname;

protected Label lbl_ResumeLanguage;

protected Label lbl_JobName;

protected Label lbl_Letter;

protected Label lbl_ApplyClick;

protected Label lbl_ApplyDate;

Publics bll = new Publics();

Database Exp = new Database();

private void Page_Load(object sender, System.EventArgs e)
{
if (Session["Subid"] == null)
Response.Redirect("../Index.aspx");
else
{
pub_Subid = Session["Subid"].ToString();
if (!Page.IsPostBack)
{
CheckUser();
Systems_Load();
Read_Load();
}
}
}

private void CheckUser()
{
	if (Session["Comid"] == null || Session["comUsername"] == null)
{
		// Without a login, the page writes a script that alerts the user and closes the window,
		// and Response.End stops the page there.
		Response.Write("<script>alert('请先登录到网站再进行该操作！');window.close();</script>");
		Response.End();
}
}

private void Systems_Load()
{
Systems bll = new Systems();
SqlDataReader Reader = bll.System_Parameter_Title(pub_Subid);
if (Reader != null)
{
// A closed site writes CloseInfo and ends the response before any record is read.
if (Reader["WebState"].ToString() == "False")
{
Response.Write(Reader["CloseInfo"].ToString());
Reader.Close();
Response.End();
}
pub_WebName = Reader["WebName"].ToString();
pub_WebDomain = Reader["WebDomain"].ToString();
Reader.Close();
}
}
override protected void OnInit(EventArgs e)
{
	InitializeComponent();
	base.OnInit(e);
}		
private void InitializeComponent()
{
	Load += new System.EventHandler(Page_Load);
}

private void Read_Load()
{
// A missing Mid, or one that fails IsNumeric, stays "0", and the query runs with Mid=0.
string Mid = "0";
if (Request.Params["Mid"] != null && bll.IsNumeric(Request.Params["Mid"].ToString()) == true)
Mid = bll.ReplaceString(Request.Params["Mid"].ToString());
if (Session["Comid"] == null || Session["comUsername"] == null)
Response.Redirect("../c_Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + Mid.ToString());
string SQL;
string Comid = Session["Comid"].ToString();
string Username = Session["comUsername"].ToString().Replace("'", "''");
SqlDataReader Reader;
SQL = "Select Mid,Jobid,Perid,Resid,LetterDesc,VisitSign,ApplyDate,ApplyClick,ResumeLanguage,RealName,JobName From [bsv_Company_ResumeAccept_List] Where Comid=" + Comid + " And Username='" + Username + "' And Mid=" + Mid;
Reader = Exp.ReaderRow(SQL);
if (Reader!= null)
{
// The view row was read before this update, so the page still sees VisitSign as 0. Only the base
// table is set to 1, so later visits skip the update.
if (Reader["VisitSign"].ToString() == "0")
{
SQL = "Update [bst_Company_ResumeAccept] Set VisitSign=1 Where Comid=" + Comid + " And Username='" + Username + "' And Mid=" + Mid;
Exp.UpdateData(SQL);
}
// Only the name is HTML-encoded; Perid, Resid and ResumeLanguage go into the link as they were
// read.
lbl_Realname.Text = "<a href=../c_Resume/Browse/Index.aspx?Perid=" + Reader["Perid"].ToString() + "&Resid=" + Reader["Resid"].ToString() + "&Lang=" + Reader["ResumeLanguage"].ToString() + " target=_blank><u>" + HttpUtility.HtmlEncode(Reader["Realname"].ToString()) + "</u></a>";

lbl_ResumeLanguage.Text=bll.Person_ResumeLanguage(Reader["ResumeLanguage"].ToString());

lbl_JobName.Text = "<a href=../Html/JobDetail/" + Reader["Jobid"].ToString() + ".html target=_blank><u>" + HttpUtility.HtmlEncode(Reader["JobName"].ToString()) + "</u></a>";

lbl_ApplyClick.Text=Reader["ApplyClick"].ToString();

// The date goes through its string form and is shown as a short date in the current culture.
lbl_ApplyDate.Text=Convert.ToDateTime(Reader["ApplyDate"].ToString()).ToShortDateString();

string Letter = Reader["LetterDesc"].ToString();
// The text is encoded first, so the inserted <br> and &nbsp; are not escaped. For example, "a
// b\nc" becomes "a&nbsp;b<br>c". An empty letter shows "--".
if (Letter.Length > 0)
{
Letter = HttpUtility.HtmlEncode(Letter);
Letter = Letter.Replace("\n", "<br>");
Letter = Letter.Replace(" ", "&nbsp;");
lbl_Letter.Text = Letter;
}
else 
lbl_Letter.Text = "--";

Reader.Close();
}
else
{
Response.Write("没有找到该信息！");
Response.End();
}
}
}

}
