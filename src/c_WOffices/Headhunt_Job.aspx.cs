/*
 * Lists the headhunting jobs of the session's Subid in a paged grid and deletes the selected jobs.
 * On a first request, Headhunt_Job_List fetches the jobs through HeadhuntDB, pages them 15 at a
 * time and binds them. The page-jump and delete handlers redirect here with PageNo, so the list is
 * rebuilt on the following request.
 */
using System;using System.Data;using System.Data.SqlClient;using System.Drawing;using System.Web;
using System.Web.UI;using System.Web.UI.WebControls;using System.Web.UI.HtmlControls;using DranoVio.Components;
namespace DranoVio.c_WOffices{public class Headhunt_Job:System.Web.UI.Page{protected System.Web.UI.WebControls.Label lbl_Page;
protected System.Web.UI.WebControls.HyperLink hyl_First;protected System.Web.UI.WebControls.HyperLink hyl_Prev;
protected System.Web.UI.WebControls.HyperLink hyl_Next;protected System.Web.UI.WebControls.HyperLink hyl_Last;
protected System.Web.UI.WebControls.TextBox txt_PageNo;protected System.Web.UI.WebControls.Button btn_GoPage;
protected System.Web.UI.WebControls.Button btn_Delete;protected System.Web.UI.WebControls.Button btn_SendMail;
protected System.Web.UI.WebControls.Button btn_Auditing;protected System.Web.UI.WebControls.Button btn_Password;
protected System.Web.UI.WebControls.DataGrid grd_Headhunt;public string pub_Subid;Publics PUB=new Publics();
Offices OFFICES=new Offices();Database DB=new Database();HeadhuntDB HEADHUNTDB=new HeadhuntDB();
/// <summary>
/// Subweb_Referer runs on postbacks as well, so button clicks also need a valid SuperName and Subid
/// pair.
/// </summary>
private void Page_Load(object sender,System.EventArgs e){if(Session["Subid"]==null){Response.Redirect("Login.aspx");
}pub_Subid=Session["Subid"].ToString();Subweb_Referer();if(!Page.IsPostBack){Headhunt_Job_List();
btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");}}void Subweb_Referer(){
if(Session["SuperName"]!=null&&Session["Subid"]!=null){string SessionSuperName=Session["SuperName"].ToString();
string SessionSubid=Session["Subid"].ToString();if(!OFFICES.System_Subweb_Valid(SessionSuperName,SessionSubid)){
Response.Redirect("Login.aspx");}else{}}else{Response.Redirect("Login.aspx");}}override protected void OnInit(EventArgs e){
InitializeComponent();base.OnInit(e);}void InitializeComponent(){this.Load+=new System.EventHandler(this.Page_Load);}
private void Headhunt_Job_List(){string Subid=pub_Subid;DataView dv_Headhunt=HEADHUNTDB.Headhunt_Job_List(Subid);
PagedDataSource ps_Headhunt=new PagedDataSource();ps_Headhunt.DataSource=dv_Headhunt;ps_Headhunt.AllowPaging=true;
ps_Headhunt.PageSize=15;int CurrentPageNo=1;if(Request.Params["PageNo"]!=null){string PageNo=PUB.ReplaceString(Request.Params["PageNo"].ToString());
// A non-numeric PageNo, or one outside 1..PageCount, leaves page 1. For example, 16 jobs give 2
// pages, so PageNo=3 shows page 1.
if(PUB.IsNumeric(PageNo)&&Convert.ToInt32(PageNo)>=1&&Convert.ToInt32(PageNo)<=ps_Headhunt.PageCount){CurrentPageNo=Convert.ToInt32(PageNo);
}}ps_Headhunt.CurrentPageIndex=CurrentPageNo-1;lbl_Page.Text="共<font color=#ff0000>"+dv_Headhunt.Count.ToString()+"</font>条 分<font color=#ff0000>"+ps_Headhunt.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+CurrentPageNo.ToString()+"</font>页";
// txt_PageNo stores the page for Headhunt_ItemDataBound and the delete redirect. The links carry
// only PageNo because the list is scoped by the session Subid, not by the query.
txt_PageNo.Text=CurrentPageNo.ToString();if(!ps_Headhunt.IsFirstPage){hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+System.Convert.ToString(CurrentPageNo-1);
}else{hyl_First.ForeColor=Color.Gray;hyl_Prev.ForeColor=Color.Gray;}if(!ps_Headhunt.IsLastPage){
hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+System.Convert.ToString(CurrentPageNo+1);
hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+ps_Headhunt.PageCount.ToString();
}else{hyl_Next.ForeColor=Color.Gray;hyl_Last.ForeColor=Color.Gray;}grd_Headhunt.DataSource=ps_Headhunt;
grd_Headhunt.DataBind();dv_Headhunt.Dispose();}protected void Headhunt_ItemDataBound(object sender,DataGridItemEventArgs e){
// Only data rows are changed. Column 0 gets (page-1)*15+index+1, so the second row of page 2 is
// 17; this relies on PageSize being 15.
if(e.Item.ItemIndex>=0){int CurrentPageNo=1;if(PUB.IsNumeric(txt_PageNo.Text.ToString())){CurrentPageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
}e.Item.Cells[0].Text=Convert.ToString(((CurrentPageNo-1)*15+e.Item.ItemIndex+1));if(e.Item.Cells[3].Text=="0"){
// A head-count cell of "0" is shown as the text for an unspecified number, and any other value
// gets the people suffix.
e.Item.Cells[3].Text="若干人";}else{e.Item.Cells[3].Text=e.Item.Cells[3].Text+"人";}}}
/// <summary>
/// The page number is passed on unchecked; Headhunt_Job_List validates it after the redirect.
/// </summary>
protected void btn_GoPage_Click(object sender,EventArgs e){string PageNo=PUB.ReplaceString(txt_PageNo.Text.ToString());
Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PageNo.ToString());
}protected void btn_Delete_Click(object sender,EventArgs e){for(int i=0;i<grd_Headhunt.Items.Count;
i++){int Heaid=Convert.ToInt32(grd_Headhunt.DataKeys[i].ToString());CheckBox chk_Heaid=(CheckBox)grd_Headhunt.Items[i].FindControl("chk_Heaid");
// Each checked row's data key is parsed as its Heaid and deleted through HeadhuntDB one at a time,
// then the page redirects back to the same page number.
if(chk_Heaid.Checked){HEADHUNTDB.Headhunt_Job_Delete(Heaid.ToString());}}Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
}}}
