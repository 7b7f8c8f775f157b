/*
 * Shows the form for posting a new headhunting job. When a request carries provinceid, it answers
 * the browser's city lookup instead. A first request fills the trade and province dropdowns and
 * wires the client handlers: changing the province calls XmlPost_WorkPlaceCity, and choosing a
 * city copies its value into hid_WorkPlaceCity. btn_Submit_Click cleans each field through
 * Publics, joins the province and the hidden city value into WorkPlace, and saves the job through
 * HeadhuntDB.
 */
using System;using System.Data;using System.Data.SqlClient;using System.Web;using System.Web.UI;
using System.Web.UI.WebControls;using System.Web.UI.HtmlControls;using DranoVio.Components;
namespace DranoVio.c_WOffices{public class Headhunt_Job_Add:System.Web.UI.Page{
protected System.Web.UI.WebControls.DropDownList ddl_Trade;protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
protected System.Web.UI.WebControls.Button btn_Submit;protected System.Web.UI.WebControls.TextBox txt_JobName;
protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobName;protected System.Web.UI.WebControls.TextBox txt_CompanyName;
protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CompanyName;protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Trade;
protected System.Web.UI.WebControls.TextBox txt_Mans;protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Mans;
protected System.Web.UI.WebControls.RegularExpressionValidator rev_Mans;protected System.Web.UI.WebControls.TextBox txt_YearPay;
protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceArea;protected System.Web.UI.WebControls.TextBox txt_JobDesc;
protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobDesc;protected System.Web.UI.WebControls.TextBox txt_Require;
protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Require;protected System.Web.UI.WebControls.TextBox txt_Linkman;
protected System.Web.UI.WebControls.TextBox txt_Phone;protected System.Web.UI.WebControls.TextBox txt_Email;
protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
protected System.Web.UI.WebControls.TextBox txt_OtherContact;protected System.Web.UI.WebControls.Label lbl_Error;
public string pub_Subid;Publics PUB=new Publics();Offices OFFICES=new Offices();Database DB=new Database();
/// <summary>
/// provinceid is taken from view state first, then from the request. The getter returns an empty
/// string when neither holds a non-empty value.
/// </summary>
HeadhuntDB HEADHUNTDB=new HeadhuntDB();private string pub_provinceid{get{if(ViewState["provinceid"]!=null&&ViewState["provinceid"].ToString()!=""){
return ViewState["provinceid"].ToString();}else if(Request["provinceid"]!=null&&Request["provinceid"].ToString()!=""){
return Request["provinceid"];}return "";}set{ViewState["provinceid"]=value;}}private void Page_Load(object sender,System.EventArgs e){
if(Session["Subid"]==null){Response.Redirect("Login.aspx");}pub_Subid=Session["Subid"].ToString();Subweb_Referer();
if(!this.Page.IsPostBack){Headhunt_Job_Trade();Headhunt_Job_WorkPlaceArea();
// On any request with a province id, Headhunt_Job_WorkPlaceCity writes the city list and ends the
// response, so the form is never rendered for that request. Otherwise the city dropdown gets a "-"
// placeholder with value 1000.
ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
}if(pub_provinceid!="")Headhunt_Job_WorkPlaceCity(pub_provinceid);else ddl_WorkPlaceCity.Items.Add(new ListItem("-","1000"));
}void Subweb_Referer(){if(Session["SuperName"]!=null&&Session["Subid"]!=null){string SessionSuperName=Session["SuperName"].ToString();
string SessionSubid=Session["Subid"].ToString();if(!OFFICES.System_Subweb_Valid(SessionSuperName,SessionSubid)){
Response.Redirect("Login.aspx");}else{}}else{Response.Redirect("Login.aspx");}}override protected void OnInit(EventArgs e){
InitializeComponent();base.OnInit(e);}void InitializeComponent(){this.Load+=new System.EventHandler(this.Page_Load);
}private void Headhunt_Job_Trade(){string SelectString="Select TID,cnName"+" From [bst_System_Trade]"+" Order by Orderid Asc";
SqlDataReader dr_Trade=DB.ReaderRows(SelectString);while(dr_Trade.Read()){ddl_Trade.Items.Add(new ListItem(dr_Trade["cnName"].ToString(),dr_Trade["TID"].ToString()));
}dr_Trade.Close();}private void Headhunt_Job_WorkPlaceArea(){string SelectString="Select Pid,cnPlaceName"+" From [bst_System_Place]"+" Where Parentid=0"+" Order By Orderid Asc";
// Only top-level places (Parentid 0) are offered as provinces, using Pid as the value and
// cnPlaceName as the text.
DataView dv_Subject=new DataView();dv_Subject=DB.ReaderDataView(SelectString);ddl_WorkPlaceArea.DataSource=dv_Subject;
ddl_WorkPlaceArea.DataValueField="Pid";ddl_WorkPlaceArea.DataTextField="cnPlaceName";ddl_WorkPlaceArea.DataBind();
// A non-numeric id becomes -1 before it goes into the query. The query returns the place itself
// plus its children, and for a top-level province (Parentid 0), ordering by Parentid puts it ahead
// of its children.
dv_Subject.Dispose();}private void Headhunt_Job_WorkPlaceCity(string ParentId){string Html="";int ParentNo;if(!int.TryParse(ParentId,out ParentNo)){ParentNo=-1;}string SelectString="Select Pid,cnPlaceName"+" From [bst_System_Place]"+" Where Pid="+ParentNo.ToString()+" or Parentid="+ParentNo.ToString()+" Order By Parentid Asc,Orderid Asc";
System.Data.DataSet ds=new System.Data.DataSet();ds=DB.ReaderDataSet(SelectString);int i;if(ds.Tables[0].Rows.Count!=0){
// The reply is comma-separated Pid|Name pairs: the first row is plain, later rows are prefixed
// with "- ", and the leading comma is cut off afterwards. For example, rows (5,A) and (51,B) give
// "5|A,51|- B". No rows give an empty reply.
Html=Html+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
for(i=1;i<ds.Tables[0].Rows.Count;i++){Html=Html+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
}Html=Html.Substring(1);}Response.Write(Html);Response.End();}protected void btn_Submit_Click(object sender,System.EventArgs e){
string Subid=pub_Subid;string JobName=PUB.ReplaceString(txt_JobName.Text.ToString());string CompanyName=PUB.ReplaceString(txt_CompanyName.Text.ToString());
// The city is read from the hidden field because the city options are filled in the browser.
// WorkPlace becomes province-city, for example "5-51".
string WorkPlace=PUB.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString()+"-"+hid_WorkPlaceCity.Value.ToString());
string Trade=PUB.ReplaceString(ddl_Trade.SelectedValue.ToString());string Mans=PUB.ReplaceString(txt_Mans.Text.ToString());
// Multi-line fields go through ReplaceRichString, and single-line fields go through ReplaceString.
string YearPay=PUB.ReplaceString(txt_YearPay.Text.ToString());string JobDesc=PUB.ReplaceRichString(txt_JobDesc.Text.ToString());
string Require=PUB.ReplaceRichString(txt_Require.Text.ToString());string Linkman=PUB.ReplaceString(txt_Linkman.Text.ToString());
string Phone=PUB.ReplaceString(txt_Phone.Text.ToString());string Email=PUB.ReplaceString(txt_Email.Text.ToString());
// An empty annual pay is stored as the fixed negotiable-pay text.
string OtherContact=PUB.ReplaceRichString(txt_OtherContact.Text.ToString());if(YearPay==""){
YearPay="面议";}string Heaid=HEADHUNTDB.Headhunt_Job_Add(JobName,CompanyName,WorkPlace,Trade,Mans,YearPay,JobDesc,Require,Linkman,Phone,Email,OtherContact,Subid);
// Headhunt_Job_Add returns the new Heaid as a string, and "0" means the insert failed. On success,
// Build_HtmlHeadhuntJob is called with that id, and a script alerts and navigates to
// Headhunt_Job.aspx; on failure, lbl_Error shows a message.
if(Heaid!="0"){string hhtmlfile=HEADHUNTDB.Build_HtmlHeadhuntJob(Heaid);Response.Write("<script>alert('操作成功！');location.href='Headhunt_Job.aspx';</script>");
}else{lbl_Error.Text="操作失败！请检测您的数据是否合法";}}}}
