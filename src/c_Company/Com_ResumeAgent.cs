/*
 * Lists the signed-in company account's searcher rows from CompanyDB.Company_Searcher_List in the
 * lit_Searcher DataList, and lets the user delete a row or set its AgentFlag back to 0. On the
 * first request, Page_Load runs three steps in order: Systems_Load checks whether the site is
 * closed and reads the site name and domain, CheckUser checks the login and the permission values,
 * and Result_Load binds the list. On a postback, Searcher_ItemCommand writes SQL through Database
 * and then calls Result_Load again to rebind. The Session keys Subid, Comid and comUsername carry
 * the shared state between these steps.
 */
namespace DranoVio.c_Company{using System;using System.Data;using System.Drawing;using System.Web;using System.Web.UI;using System.Web.UI.HtmlControls;using System.Web.UI.WebControls;using System.Data.SqlClient;using System.Configuration;using DranoVio.Components;public class Com_ResumeAgent : Page{
private void Page_Load(object sender, System.EventArgs e)
{
// Response.Redirect ends the request, so no code after it runs for a visitor without Subid.
if (Session["Subid"] == null)
Response.Redirect("../Index.aspx");
else
{
pub_Subid = Session["Subid"].ToString();
// Setup runs only on the first request; a postback keeps the bound rows from view state until
// ItemCommand rebinds them.
if (!Page.IsPostBack)
{
Systems_Load();
CheckUser();
Result_Load();
}
}
}
public string pub_WebName;
public string pub_WebDomain;

public string pub_Subid;

protected DataList lit_Searcher;

Database Exp = new Database();

CompanyDB bll = new CompanyDB();

private void CheckUser()
{
	if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
string Setting=Session["comSetting"].ToString();
string Term=Session["comTerm"].ToString();
// The permission check is a substring test, so any comSetting that contains "11" passes (for
// example "3,11,12"). A comTerm of "0" always fails and goes to the error page with the current
// path.
if (Setting.IndexOf("11")<0 || Term=="0")
Response.Redirect("../c_Public/Error.aspx?Param=2911&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
}

private void Systems_Load()
{
Systems bll = new Systems();
SqlDataReader Reader = bll.System_Parameter_Title(pub_Subid);
if (Reader != null)
{
// No Read call happens here before the columns are read. WebState is compared as the text "False",
// and a match writes CloseInfo and stops the response.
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
private void Result_Load()
{
if (Session["Comid"]==null || Session["comUsername"]==null)
Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
string Comid=Session["Comid"].ToString();
string Username=Session["comUsername"].ToString();
DataView dtlist=bll.Company_Searcher_List(Comid,Username);
lit_Searcher.DataSource=dtlist;
lit_Searcher.DataBind();
dtlist.Dispose();
}

protected void Searcher_ItemDataBound(object sender, DataListItemEventArgs e)
{
// Header, footer and separator items have no DataItem, so only data rows are filled.
if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
{
Label lbl_Orderid=(Label) e.Item.FindControl("lbl_Orderid");
Label lbl_Agent=(Label) e.Item.FindControl("lbl_Agent");
Label lbl_Bespeak=(Label) e.Item.FindControl("lbl_Bespeak");
LinkButton btn_Delete=(LinkButton) e.Item.FindControl("btn_Delete");
LinkButton btn_Quit=(LinkButton) e.Item.FindControl("btn_Quit");
btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？')");
// Shows a 1-based row number, so ItemIndex 0 is shown as "1".
lbl_Orderid.Text=Convert.ToString(e.Item.ItemIndex+1);
// Columns are taken by position: [0] is used as Mid and [4] as AgentFlag, so the list query must
// keep that column order.
string Mid=((DataRowView) e.Item.DataItem).Row.ItemArray[0].ToString();
string AgentFlag=((DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString();
// When AgentFlag is "1", the subscribe text is greyed plain text. Otherwise it becomes a link to
// Com_ResumeAgent_Bespeak.aspx with this Mid, and the Quit button is disabled.
if (AgentFlag=="1")
{
lbl_Agent.Text="已订阅";
lbl_Bespeak.Text="订阅";
lbl_Bespeak.ForeColor=Color.Gray;
}
else
{
lbl_Agent.Text="未订阅";
lbl_Agent.ForeColor=Color.Gray;
lbl_Bespeak.Text="<a href=Com_ResumeAgent_Bespeak.aspx?Mid=" + Mid + " class=uline>订阅</a>";
btn_Quit.Enabled=false;
}
}
}
protected void Searcher_ItemCommand(object sender, DataListCommandEventArgs e)
{
if (Session["Comid"]==null || Session["comUsername"]==null)
Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
string Sql;
string Comid=Session["Comid"].ToString();
// Doubling single quotes keeps the user name inside its SQL string literal.
string Username=Session["comUsername"].ToString().Replace("'", "''");
// Mid comes from DataKeys at the clicked row's index, not from the row's controls.
string Mid=Convert.ToString(lit_Searcher.DataKeys[e.Item.ItemIndex]);
switch(e.CommandName.ToString())
{
case "Delete":
Sql="Delete [bst_Company_Searcher] Where Comid=" + Comid + " And Username='" + Username + "' And Mid=" + Mid;
Exp.UpdateData(Sql);
// Each delete lowers the account's SearcherNum by one, so the counter stays in step with the
// removed row.
Sql="Update [bst_Company_Account] Set SearcherNum=SearcherNum-1 Where Comid=" + Comid + " And Username='" + Username + "'";
Exp.UpdateData(Sql);
break;
case "Quit":
// Quit keeps the row and only sets its AgentFlag to 0.
Sql="Update [bst_Company_Searcher] Set AgentFlag=0 Where Comid=" + Comid + " And Username='" + Username + "' And Mid=" + Mid;
Exp.UpdateData(Sql);
break;
}
// Rebinding shows the changed rows, because a postback does not reload the list in Page_Load.
Result_Load();
}
}
}
