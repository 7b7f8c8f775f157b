/*
 * Lists the applications for one headhunting job in a paged grid and deletes the ones the user
 * selects. Page_Load requires a session Subid and validates the session on a first request.
 * JobApply_List then queries the applications for the Heaid in the query string, pages them 15 at
 * a time and binds the grid. The grid's ItemDataBound handler turns raw codes into display text.
 * The page-jump and delete buttons redirect back here with Heaid and PageNo, so every change
 * reloads the list through JobApply_List.
 */
using System;using System.Data;using System.Data.SqlClient;using System.Drawing;using System.Web;
using System.Web.UI;using System.Web.UI.WebControls;using DranoVio.Components;namespace DranoVio.c_WOffices{
public class Headhunt_Job_AppList:System.Web.UI.Page{protected System.Web.UI.WebControls.Label lbl_Page;
protected System.Web.UI.WebControls.HyperLink hyl_First;protected System.Web.UI.WebControls.HyperLink hyl_Prev;
protected System.Web.UI.WebControls.HyperLink hyl_Next;protected System.Web.UI.WebControls.HyperLink hyl_Last;
protected System.Web.UI.WebControls.TextBox txt_PageNo;protected System.Web.UI.WebControls.Button btn_GoPage;
protected System.Web.UI.WebControls.Button btn_Delete;protected System.Web.UI.WebControls.DataGrid grd_PersonList;
public string pub_Subid;Publics PUB=new Publics();Offices OFFICES=new Offices();Systems SYS=new Systems();
Database DB=new Database();private void Page_Load(object sender,System.EventArgs e){if(Session["Subid"]==null){
// Validation and the list build run only on a first request. On postbacks the grid is restored
// from view state, and the delete handler reads its checkboxes and keys from there.
Response.Redirect("Login.aspx");}pub_Subid=Session["Subid"].ToString();if(!this.Page.IsPostBack){Subweb_Referer();
JobApply_List();btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
}}void Subweb_Referer(){if(Session["SuperName"]!=null&&Session["Subid"]!=null){string SessionSuperName=Session["SuperName"].ToString();
string SessionSubid=Session["Subid"].ToString();if(!OFFICES.System_Subweb_Valid(SessionSuperName,SessionSubid)){
Response.Redirect("Login.aspx");}else{}}else{Response.Redirect("Login.aspx");}}override protected void OnInit(EventArgs e){
InitializeComponent();base.OnInit(e);}void InitializeComponent(){this.Load+=new System.EventHandler(this.Page_Load);
}private void JobApply_List(){string Heaid="0";if(Request.Params["Heaid"]!=null&&PUB.IsNumeric(Request.Params["Heaid"].ToString())){
// Heaid stays "0" unless the query value is numeric. The SELECT column order is the ordinal order
// that PersonList_ItemDataBound reads, so reordering the columns breaks that handler.
Heaid=PUB.ReplaceString(Request.Params["Heaid"].ToString());}string SelectString="Select h.Mid,h.Heaid,h.Perid,h.Advid,b.Username,b.Realname,b.Sex,b.Degree,b.Contactway1,"+" b.WorkPlaceArea,b.WorkPlaceCity,d.WorkYears,h.ApplyClick,h.ApplyDate"+" From [bst_Headhunt_JobApply] As h"+" Inner Join [bst_Person_Advance] As d On d.Advid=h.Advid"+" Inner Join [bst_Person_Basic] As b On h.Perid=b.Perid"+" Where h.Heaid="+Heaid+" Order By h.ApplyDate Desc";
DataView dv_JobApply=DB.ReaderDataView(SelectString);PagedDataSource ps_JobApply=new PagedDataSource();
ps_JobApply.DataSource=dv_JobApply;ps_JobApply.AllowPaging=true;ps_JobApply.PageSize=15;int CurrentPageNo=1;
if(Request.Params["PageNo"]!=null){string PageNo=PUB.ReplaceString(Request.Params["PageNo"].ToString());
// A requested page is used only if it is numeric and within 1..PageCount. For example, 40 rows
// give 3 pages, so PageNo=5 falls back to page 1.
if(PUB.IsNumeric(PageNo)&&Convert.ToInt32(PageNo)>=1&&Convert.ToInt32(PageNo)<=ps_JobApply.PageCount){CurrentPageNo=Convert.ToInt32(PageNo);
}}ps_JobApply.CurrentPageIndex=CurrentPageNo-1;lbl_Page.Text="共<font color=#ff0000>"+dv_JobApply.Count.ToString()+"</font>条 分<font color=#ff0000>"+ps_JobApply.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+CurrentPageNo.ToString()+"</font>页";
// txt_PageNo keeps the current page for the row numbering and for the delete redirect. First and
// Previous get links only when not on the first page and are greyed otherwise. Every link carries
// Heaid so paging stays on this job.
txt_PageNo.Text=CurrentPageNo.ToString();if(!ps_JobApply.IsFirstPage){hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Heaid="+Heaid+"&PageNo=1";
hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Heaid="+Heaid+"&PageNo="+System.Convert.ToString(CurrentPageNo-1);
}else{hyl_First.ForeColor=Color.Gray;hyl_Prev.ForeColor=Color.Gray;}if(!ps_JobApply.IsLastPage){
hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Heaid="+Heaid+"&PageNo="+System.Convert.ToString(CurrentPageNo+1);
hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Heaid="+Heaid+"&PageNo="+ps_JobApply.PageCount.ToString();
}else{hyl_Next.ForeColor=Color.Gray;hyl_Last.ForeColor=Color.Gray;}grd_PersonList.DataSource=ps_JobApply;
grd_PersonList.DataBind();dv_JobApply.Dispose();}protected void PersonList_ItemDataBound(object sender,DataGridItemEventArgs e){
// ItemIndex is -1 for header and footer rows, which are skipped. Positions 6, 7, 9, 10 and 11 are
// Sex, Degree, WorkPlaceArea, WorkPlaceCity and WorkYears in the SELECT.
if(e.Item.ItemIndex>=0){string Sex=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();string Degree=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
string ProvinceId=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();string CityId=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
string WorkYears=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();int CurrentPageNo=1;
// Numbering continues across pages as (page-1)*15+index+1, so the first row of page 3 is 31. The
// 15 must match PageSize.
if(PUB.IsNumeric(txt_PageNo.Text.ToString())){CurrentPageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
}e.Item.Cells[0].Text=Convert.ToString(((CurrentPageNo-1)*15+e.Item.ItemIndex+1));e.Item.Cells[3].Text=PUB.Person_Sex(Sex);
e.Item.Cells[4].Text=SYS.System_Degree_Read(Degree,"1");e.Item.Cells[5].Text=PUB.Public_WorkYears(WorkYears);
// The typed page is not checked here; JobApply_List validates it on the redirected request.
e.Item.Cells[6].Text=SYS.System_Place_Read(ProvinceId,CityId,"1");}}protected void btn_GoPage_Click(object sender,EventArgs e){
string Heaid="0";if(Request.Params["Heaid"]!=null&&PUB.IsNumeric(Request.Params["Heaid"].ToString())){
Heaid=PUB.ReplaceString(Request.Params["Heaid"].ToString());}string PageNo=PUB.ReplaceString(txt_PageNo.Text.ToString());
Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Heaid="+Heaid+"&PageNo="+PageNo.ToString());
}protected void btn_Delete_Click(object sender,EventArgs e){string Heaid="0";if(Request.Params["Heaid"]!=null&&PUB.IsNumeric(Request.Params["Heaid"].ToString())){
// DataKeys[i] is parsed as the application's Mid, and each checked row is deleted with its own
// statement. If the page in the redirect no longer exists after the deletes, JobApply_List shows
// page 1.
Heaid=PUB.ReplaceString(Request.Params["Heaid"].ToString());}for(int i=0;i<grd_PersonList.Items.Count;
i++){int Mid=Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());CheckBox chk_Mid=(CheckBox)grd_PersonList.Items[i].FindControl("chk_Mid");
if(chk_Mid.Checked){DB.UpdateData("Delete [bst_Headhunt_JobApply]"+" Where Mid="+Mid.ToString());
}}Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Heaid="+Heaid+"&PageNo="+txt_PageNo.Text.ToString());
}}}
