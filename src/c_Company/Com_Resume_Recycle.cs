/*
 * Shows the signed-in company account's recycle-bin resume records, 20 per page, filtered by a
 * numeric Param that the ddl_Source drop-down also sets. The page number travels as PageNo in the
 * query string. Result_Load builds the list on each first request. The Browse, Revert, Delete and
 * Clear buttons act on the checked rows or on the whole list. Each action ends with a redirect to
 * the same page with Param, which reloads the list on a fresh GET. Session Comid and comUsername
 * select the account in every step, and DataKeys supply each row's Mid.
 */
namespace DranoVio.c_Company{using System;using System.Data;using System.Drawing;using System.Web;using System.Web.UI;using System.Web.UI.HtmlControls;using System.Web.UI.WebControls;using System.Data.SqlClient;using System.Configuration;using DranoVio.Components;public class Com_Resume_Recycle : Page{
public string pub_WebName;
public string pub_WebDomain;

public string pub_Subid;

protected DataList lit_Resume;

protected DropDownList ddl_Source;

protected Label lbl_Page;

protected HyperLink hyl_First;

protected HyperLink hyl_Prev;

protected Label lbl_CutPage;

protected HyperLink hyl_Next;

protected HyperLink hyl_Last;

protected Button btn_Browse;

protected Button btn_Revert;

protected Button btn_Delete;

protected Button btn_Clear;

protected HtmlInputCheckBox chk_All;

Publics bll = new Publics();

Systems exp = new Systems();

Database Exp = new Database();

CompanyDB com = new CompanyDB();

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
Result_Load();
// Browse posts the form to a new window, so the multi-resume view opens without leaving this list.
btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
btn_Clear.Attributes.Add("onclick","return confirm('确认清空回收站记录？');");
}
}
}

private void CheckUser()
{
	// Param is checked here only so the login redirect can return to the same filter.
	string Param = "1";
	if (Request.Params["Param"] != null && bll.IsNumeric(Request.Params["Param"].ToString()) == true)
		Param = Request.Params["Param"].ToString();
	if (Session["Comid"] == null || Session["comUsername"] == null)
Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param);
}

private void Systems_Load()
{
Systems bll = new Systems();
SqlDataReader Reader = bll.System_Parameter_Title(pub_Subid);
if (Reader != null)
{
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
/// <summary>
/// Changing the source reloads the page with the new Param. PageNo is dropped, so the list starts
/// at page 1.
/// </summary>
protected void Source_SelectedIndexChanged(object sender, System.EventArgs e)
{
string Param=ddl_Source.SelectedValue.ToString();
Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param.ToString());
}
private void Result_Load()
{
string Comid;
string Username;
string Param = "1";
if (Session["Comid"] == null || Session["comUsername"] == null)
Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
Comid=Session["Comid"].ToString();
Username=Session["comUsername"].ToString();

if (Request.Params["Param"] != null && bll.IsNumeric(Request.Params["Param"].ToString()) == true)
Param=Request.Params["Param"].ToString();
// Any numeric Param is passed to the list query, but the drop-down is set only for values 1 to 4.
// For example, Param=7 filters by 7 and leaves the drop-down on its default.
if (bll.IsNumeric(Param) == true && Convert.ToInt32(Param)>=1 && Convert.ToInt32(Param)<=4)
ddl_Source.SelectedValue=Param;
DataView dtlist=com.Company_ResumeRecycle_List(Comid,Username,Param);

PagedDataSource pds = new PagedDataSource();
pds.DataSource = dtlist;
pds.AllowPaging = true;
pds.PageSize= 20;
int CurrentPage;
// A PageNo that is missing, empty or not numeric falls back to page 1.
if (Request.Params["PageNo"] != null)
{
if (Request.Params["PageNo"].ToString() != "" && bll.IsNumeric(Request.Params["PageNo"].ToString()) == true)
CurrentPage=Convert.ToInt32(Request.Params["PageNo"].ToString());
else
CurrentPage=1;
}
else
CurrentPage = 1;	
// The page is clamped to PageCount first and to 1 second, so it ends up at least 1. For example,
// 45 rows give 3 pages, and PageNo=9 becomes 3.
if (CurrentPage > pds.PageCount)
CurrentPage = pds.PageCount;
if (CurrentPage < 1)
CurrentPage = 1;
// PagedDataSource counts pages from zero, so page 3 is index 2.
pds.CurrentPageIndex = CurrentPage - 1;
lbl_Page.Text="简历： " + dtlist.Count + " 份，共 "+ pds.PageCount +" 页";
// Shows the current page number in bold between angle brackets.
lbl_CutPage.Text="<<b>" + CurrentPage + "</b>>";

// First and Prev get URLs only when not on the first page, and Next and Last only when not on the
// last page; otherwise their NavigateUrl stays unset. Every link carries Param so the filter
// survives paging.
if (!pds.IsFirstPage)
{
      hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param + "&PageNo=1";
      hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param + "&PageNo=" + Convert.ToString(CurrentPage-1);
}
if (!pds.IsLastPage)
{
    hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param + "&PageNo=" + Convert.ToString(CurrentPage + 1);
    hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param + "&PageNo=" + pds.PageCount;
}
lit_Resume.DataSource=pds;
lit_Resume.DataBind();
dtlist.Dispose();
}

protected void Resume_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
{
if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
{
Label lbl_Realname=(Label) e.Item.FindControl("lbl_Realname");
Label lbl_Sex=(Label) e.Item.FindControl("lbl_Sex");
Label lbl_Degree=(Label) e.Item.FindControl("lbl_Degree");
Label lbl_CurrentJob=(Label) e.Item.FindControl("lbl_CurrentJob");
Label lbl_WorkPlace=(Label) e.Item.FindControl("lbl_WorkPlace");
Label lbl_WorkYears=(Label) e.Item.FindControl("lbl_WorkYears");
// Columns are taken by position from the recycle list query ([0] Mid, [4] Perid, [6] Realname, up
// to [16] MediaID), so that query's column order must stay fixed.
string Mid=((DataRowView) e.Item.DataItem).Row.ItemArray[0].ToString();
string Classid=((DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString();
string Perid=((DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString();
string Realname=((DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();
string Sex=((DataRowView) e.Item.DataItem).Row.ItemArray[7].ToString();
string Degree=((DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString();
string CityCN=((DataRowView) e.Item.DataItem).Row.ItemArray[9].ToString();
string CityCode=((DataRowView) e.Item.DataItem).Row.ItemArray[10].ToString();
string JobType=((DataRowView) e.Item.DataItem).Row.ItemArray[11].ToString();
string TypeCN=((DataRowView) e.Item.DataItem).Row.ItemArray[12].ToString();
string WorkYears=((DataRowView) e.Item.DataItem).Row.ItemArray[13].ToString();
string Photo=((DataRowView) e.Item.DataItem).Row.ItemArray[14].ToString();
string PhotoSign=((DataRowView) e.Item.DataItem).Row.ItemArray[15].ToString();
string MediaID=((DataRowView) e.Item.DataItem).Row.ItemArray[16].ToString();
lbl_Realname.Text = "<a href=../Html/Resume/" + Perid + ".html target=_blank>" + HttpUtility.HtmlEncode(Realname) + "</a>";
// The photo icon needs PhotoSign "1" and a non-empty Photo. The video icon is added whenever
// MediaID is anything other than "0".
if (PhotoSign == "1" && Photo.Length>0)
lbl_Realname.Text += "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>";
if (MediaID != "0")
lbl_Realname.Text += "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>";
lbl_Sex.Text=bll.Person_Sex(Sex);
lbl_Degree.Text = exp.System_Degree_Read(Degree,"1");
lbl_CurrentJob.Text = exp.System_JobType_Read(JobType,TypeCN,"1");
lbl_WorkPlace.Text = exp.System_Place_Read(CityCN,CityCode,"1");
lbl_WorkYears.Text=bll.Public_WorkYears(WorkYears);
}
}
protected void btn_Browse_Click(object sender, System.EventArgs e)
{
// Resids are gathered with a leading comma that is cut off afterwards. For example, ",12,15"
// becomes "12,15", and with nothing checked the Param is empty.
string Resid_List="";
string Comid;
string Username;
if (Session["Comid"] == null || Session["comUsername"] == null)
Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
Comid=Session["Comid"].ToString();
Username=Session["comUsername"].ToString();
// The rows come back from view state on postback because Result_Load is not called then, so Items
// and DataKeys line up by index j.
for (int j=0; j<lit_Resume.Items.Count; j++)
{
int Mid=Convert.ToInt32(lit_Resume.DataKeys[j]);
CheckBox item=(CheckBox) lit_Resume.Items[j].FindControl("chk_Mid");
if (item.Checked == true)
{
SqlDataReader Reader=com.Company_ResumeRecycle_Read(Mid.ToString(),Comid,Username);
// A recycle record that no longer matches adds nothing to the list.
if (Reader.Read())
Resid_List=Resid_List + "," + Reader["Resid"].ToString();
Reader.Close();
}
}
if (Resid_List.Length>0)
Resid_List=Resid_List.Substring(1);
Response.Redirect("../c_Resume/Browse/ResumeMultiList.aspx?Param=" + Resid_List);
}

protected void btn_Revert_Click(object sender, System.EventArgs e)
{
string Param="1";
string Comid;
string Username;
if (Session["Comid"] == null || Session["comUsername"] == null)
Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
Comid=Session["Comid"].ToString();
Username=Session["comUsername"].ToString();
if (Request.Params["Param"] != null && bll.IsNumeric(Request.Params["Param"].ToString()) == true)
Param = Request.Params["Param"].ToString();
string Jobid;
string Perid;
string Resid;
string LetterDesc;
string VisitSign;
string ApplyClick;
string ResumeLanguage;
string Language;
string Classid;
string UpdateDate;
string ItemSource;
for (int j=0; j<lit_Resume.Items.Count; j++)
{
int Mid=Convert.ToInt32(lit_Resume.DataKeys[j].ToString());
CheckBox item=(CheckBox) lit_Resume.Items[j].FindControl("chk_Mid");
if (item.Checked == true)
{
SqlDataReader Reader=com.Company_ResumeRecycle_Read(Mid.ToString(),Comid,Username);
// ItemSource chooses where the record goes back to: "1" accept, "2" favorite, "3" download, "4"
// database. Any other value restores nothing. The FilterSign column is passed to the database add
// as its language value.
if (Reader.Read())
{
Jobid=Reader["Jobid"].ToString();
Perid=Reader["Perid"].ToString();
Resid=Reader["Resid"].ToString();
LetterDesc=Reader["LetterDesc"].ToString();
VisitSign=Reader["VisitSign"].ToString();
ApplyClick=Reader["ApplyClick"].ToString();
ResumeLanguage=Reader["ResumeLanguage"].ToString();
Language=Reader["FilterSign"].ToString();
Classid=Reader["Classid"].ToString();
UpdateDate=Reader["UpdateDate"].ToString();
ItemSource=Reader["ItemSource"].ToString();
switch (ItemSource)
{
case "1":
com.Company_ResumeAccept_Add(Comid,Username,Jobid,Perid,Resid,LetterDesc,ResumeLanguage);
break;
case "2":com.Company_ResumeFavorite_Add(Comid,Username,Perid,Resid);
break;
case "3":com.Company_ResumeDownload_Add(Comid,Username,Perid,Resid,ApplyClick);
break;
case "4":com.Company_ResumeDatabase_Add(Comid,Username,Perid,Resid,Classid,Language);
break;
}
}
// The reader is closed first, and then the recycle row is deleted for every checked item, whether
// or not a record was read or restored.
Reader.Close();
com.Company_ResumeRecycle_Delete(Comid,Username,Mid);
}
}
// Returning with Param only resets the list to page 1 with the same filter.
Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param);
}

protected void btn_Delete_Click(object sender, System.EventArgs e)
{
string Param="1";
if (Request.Params["Param"] != null && bll.IsNumeric(Request.Params["Param"].ToString()) == true)
Param = Request.Params["Param"].ToString();
if (Session["Comid"] == null || Session["comUsername"] == null)
Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
string Comid;
string Username;
Comid=Session["Comid"].ToString();
Username=Session["comUsername"].ToString();
for (int j=0; j<lit_Resume.Items.Count; j++)
{
int Mid=Convert.ToInt32(lit_Resume.DataKeys[j].ToString());
CheckBox item=(CheckBox) lit_Resume.Items[j].FindControl("chk_Mid");
// Only checked rows are removed, one delete call per Mid.
if (item.Checked == true)
com.Company_ResumeRecycle_Delete(Comid,Username,Mid);
}
Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param);
}

protected void btn_Clear_Click(object sender, System.EventArgs e)
{
string Param="1";
if (Request.Params["Param"] != null && bll.IsNumeric(Request.Params["Param"].ToString()) == true)
Param = Request.Params["Param"].ToString();
if (Session["Comid"] == null || Session["comUsername"] == null)
Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
string Comid;
string Username;
Comid=Session["Comid"].ToString();
Username=Session["comUsername"].ToString();
// The current Param goes to the clear call together with the account, and the redirect then
// reloads that same filter.
com.Company_ResumeRecycle_Clear(Comid,Username,Param);
Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Param=" + Param);
}
}
}
