/*
 * Lists the lessons of one training account, 15 per page, and lets an administrator set or clear
 * the Flag and Comment marks on checked rows or delete them. Every request first passes CheckPage,
 * which ends the request with a redirect unless the session holds valid credentials. On a first
 * load, InitPageData reads the rows for the Traid in the query string, pages them, fills the pager
 * and binds the grid; LessonList_ItemDataBound then numbers and formats each row. Each button
 * handler walks the grid rows restored from view state, acts on the checked ones, and redirects to
 * the same Traid and page so the list is read again from the database.
 */
namespace DranoVio.WebOffices
{
　using System;
　using System.Data;
　using System.Data.SqlClient;
　using System.Drawing;
　using System.Web.UI.WebControls;
　using DranoVio.Components;

　public class Train_Lesson_User : System.Web.UI.Page
　{
　　　protected System.Web.UI.WebControls.Label lbl_Page;
　　　protected System.Web.UI.WebControls.HyperLink hyl_First;
　　　protected System.Web.UI.WebControls.HyperLink hyl_Prev;
　　　protected System.Web.UI.WebControls.HyperLink hyl_Next;
　　　protected System.Web.UI.WebControls.HyperLink hyl_Last;
　　　protected System.Web.UI.WebControls.TextBox txt_PageNo;
　　　protected System.Web.UI.WebControls.Button btn_GoPage;
　　　protected System.Web.UI.WebControls.Button btn_Delete;
　　　protected System.Web.UI.WebControls.Button btn_Flag;
　　　protected System.Web.UI.WebControls.Button btn_NoFlag;
　　　protected System.Web.UI.WebControls.Button btn_Commend;
　　　protected System.Web.UI.WebControls.Button btn_NoCommend;
　　　protected System.Web.UI.WebControls.DataGrid grd_LessonList;

　　　Publics cls_Pub = new Publics();
　　　Offices cls_Office = new Offices();
　　　Systems cls_System = new Systems();
　　　Database cls_Database = new Database();
　　　TrainDB cls_Train = new TrainDB();

/// <summary>
/// CheckPage runs on postbacks too, so no button handler runs until the session check has passed.
/// The list is built only on the first GET; on a postback the grid's rows, DataKeys and txt_PageNo
/// come back from view state.
/// </summary>
　　　private void Page_Load(object sender, System.EventArgs e)
　　　{
　　　　　// 在此处放置用户代码以初始化页面
　　　　　CheckPage();
　　　　　if(!this.Page.IsPostBack)
　　　　　{
　　　　　　　InitPageData();

// Returning false from confirm cancels the postback, so nothing changes unless the user accepts.
// btn_Flag and btn_Commend get no prompt and post back at once.
　　　　　　　btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中记录的审核资格？');");
　　　　　　　btn_NoCommend.Attributes.Add("onclick","return confirm('确认取消选中记录的推荐资格？');");
　　　　　　　btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
　　　　　}
　　　}

　　　//**************************************************
　　　//短信描述: 权限验证
　　　//**************************************************
　　　private void CheckPage()
　　　{
　　　　　string Super_Name;
　　　　　string Super_Code;
　　　　　string Super_Set;

　　　　　if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
　　　　　{
　　　　　　　Super_Name = Session["SuperName"].ToString();
　　　　　　　Super_Code = Session["SuperCode"].ToString();
　　　　　　　Super_Set = Session["SuperSet"].ToString();
                if(cls_Office.Security_Manage_Valid(Super_Name,Super_Code)==true)
　　　　　　　{
　　　　　　　　　//权限验证
　　　　　　　　　if(Super_Set.IndexOf("0500")<0)
　　　　　　　　　　　Response.Redirect("Error.aspx?Param=9001");
　　　　　　　}
　　　　　　　else
　　　　　　　{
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

　　　#region Web Form Designer generated code
　　　override protected void OnInit(EventArgs e)
　　　{
　　　　　//
　　　　　// CODEGEN: This call is required by the ASP.NET Web Form Designer.
　　　　　//
　　　　　InitializeComponent();
　　　　　base.OnInit(e);
　　　}

　　　private void InitializeComponent()
　　　{
　　　　　this.Load += new System.EventHandler(this.Page_Load);
　　　}
　　　#endregion

　　　//**************************************************
　　　//短信描述: 初始化页面数据
　　　//**************************************************
　　　private void InitPageData()
　　　{
　　　　　string strSql;
　　　　　string Traid = "0";
　　　　　if(Request.Params["Traid"]!=null && cls_Pub.IsNumeric(Request.Params["Traid"].ToString())==true)
　　　　　　　Traid = cls_Pub.ReplaceString(Request.Params["Traid"].ToString());

// The column order matters: LessonList_ItemDataBound reads Property, Flag and Comment by position
// (5, 7 and 8), so adding or moving a column here shifts those reads. Rows come newest UpdateDate
// first.
　　　　　strSql = "Select l.Mid,l.Traid,l.Username,a.TrainName,l.LessonName,l.Property,l.Price,l.Flag,l.Comment,l.UpdateDate From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid Where l.Traid="+Traid+" Order By l.UpdateDate Desc";
　　　　　DataView dvPageData = cls_Database.ReaderDataView(strSql);
　　　　　PagedDataSource objPDS = new PagedDataSource();
　　　　　objPDS.DataSource = dvPageData;
　　　　　objPDS.AllowPaging = true;
　　　　　objPDS.PageSize = 15;

// A requested page is used only if it is numeric and within 1..PageCount; anything else shows page
// 1. With 40 rows there are 3 pages (15, 15, 10), so PageNo=5 or PageNo=abc both show page 1.
　　　　　int PageNo = 1;
　　　　　string pageno;
　　　　　if(Request.Params["PageNo"]!=null)
　　　　　{
　　　　　　　pageno = cls_Pub.ReplaceString(Request.Params["PageNo"].ToString());
　　　　　　　if(cls_Pub.IsNumeric(pageno)==true && Convert.ToInt32(pageno)>=1 && Convert.ToInt32(pageno)<=objPDS.PageCount)
　　　　　　　　　PageNo = Convert.ToInt32(pageno);
　　　　　}
// CurrentPageIndex is zero-based, so page 1 is index 0.
　　　　　objPDS.CurrentPageIndex = PageNo-1;

　　　　　lbl_Page.Text = "共<font color=#ff0000>" + dvPageData.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPDS.PageCount.ToString()
　　　　　　　　　　+ "</font>页 | 当前<font color=#ff0000>" + PageNo.ToString() + "</font>页";

// txt_PageNo keeps the validated page number. It is set before DataBind so the row handler can
// number rows, and the button handlers read it back to return to the same page.
　　　　　txt_PageNo.Text = PageNo.ToString();
// First and Prev get a URL only when this is not the first page; otherwise they stay without a
// NavigateUrl and are greyed. Every link carries Traid so the list stays on the same account.
　　　　　if(objPDS.IsFirstPage==false)
　　　　　{
　　　　　　　hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + Traid + "&PageNo=1";
　　　　　　　hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + Traid + "&PageNo=" + Convert.ToString(PageNo-1);
　　　　　}
　　　　　else
　　　　　{
　　　　　　　hyl_First.ForeColor = Color.Gray;
　　　　　　　hyl_Prev.ForeColor = Color.Gray;
　　　　　}
　　　　　if(objPDS.IsLastPage==false)
　　　　　{
　　　　　　　hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + Traid + "&PageNo=" + Convert.ToString(PageNo+1);
　　　　　　　hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + Traid + "&PageNo=" + objPDS.PageCount.ToString();
　　　　　}
　　　　　else
　　　　　{
　　　　　　　hyl_Next.ForeColor = Color.Gray;
　　　　　　　hyl_Last.ForeColor = Color.Gray;
　　　　　}

　　　　　grd_LessonList.DataSource = objPDS;
　　　　　grd_LessonList.DataBind();

// The DataView is disposed only after DataBind has already enumerated the rows.
　　　　　dvPageData.Dispose();
　　　}

　　　//**************************************************
　　　//短信描述: 绑定列表行
　　　//**************************************************
　　　protected void LessonList_ItemDataBound(Object sender,DataGridItemEventArgs e)
　　　{
　　　　　if(e.Item.ItemIndex >= 0)
　　　　　{
　　　　　　　string Property = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
　　　　　　　string Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
　　　　　　　string Comment = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

　　　　　　　int PageNo = 1;
　　　　　　　if(cls_Pub.IsNumeric(txt_PageNo.Text.ToString())==true)
　　　　　　　　　PageNo = Convert.ToInt32(txt_PageNo.Text.ToString());

　　　　　　　e.Item.Cells[0].Text = Convert.ToString( (PageNo-1) * 15 + e.Item.ItemIndex + 1);
　　　　　　　e.Item.Cells[3].Text = cls_Pub.Train_Property(Property);
// Only the exact string "1" counts as set; 0, any other value, or a NULL (which becomes "") shows
// a red ×.
　　　　　　　if(Flag=="1")
　　　　　　　　　e.Item.Cells[5].Text = "√";
　　　　　　　else
　　　　　　　{
　　　　　　　　　e.Item.Cells[5].Text = "×";
　　　　　　　　　e.Item.Cells[5].ForeColor = System.Drawing.Color.Red;
　　　　　　　}
// Comment follows the same rule as Flag, but an unset value shows a grey dash.
　　　　　　　if(Comment=="1")
　　　　　　　　　e.Item.Cells[6].Text = "√";
　　　　　　　else
　　　　　　　{
　　　　　　　　　e.Item.Cells[6].Text = "-";
　　　　　　　　　e.Item.Cells[6].ForeColor = System.Drawing.Color.Gray;
　　　　　　　}
　　　　　}
　　　}

　　　//**************************************************
　　　//短信描述:　页面跳转
　　　//**************************************************
　　　protected void btn_GoPage_Click(object sender, System.EventArgs e)
　　　{
　　　　　string Traid = "0";
　　　　　if(Request.Params["Traid"]!=null && cls_Pub.IsNumeric(Request.Params["Traid"].ToString())==true)
　　　　　　　Traid = cls_Pub.ReplaceString(Request.Params["Traid"].ToString());

　　　　　string PageNo = cls_Pub.ReplaceString(txt_PageNo.Text.ToString());
　　　　　Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Traid=" + Traid + "&PageNo=" + PageNo.ToString());
　　　}

　　　//**************************************************
　　　//短信描述: 修改页面数据
　　　//**************************************************
　　　protected void btn_Flag_Click(object sender, System.EventArgs e)
　　　{
　　　　　string Traid = "0";
　　　　　if(Request.Params["Traid"]!=null && cls_Pub.IsNumeric(Request.Params["Traid"].ToString())==true)
　　　　　　　Traid = cls_Pub.ReplaceString(Request.Params["Traid"].ToString());

　　　　　for(int i=0;i<grd_LessonList.Items.Count;i++)
　　　　　{
　　　　　　　int Mid = Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
　　　　　　　CheckBox chk_Mid;
　　　　　　　chk_Mid = (CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
　　　　　　　if(chk_Mid.Checked==true)
　　　　　　　　　cls_Database.UpdateData("Update [bst_Train_Lesson] Set Flag=1 Where Mid=" + Mid.ToString());
　　　　　}
　　　　　
　　　　　Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Traid=" + Traid + "&PageNo=" + txt_PageNo.Text.ToString());

　　　}

/// <summary>
/// Same walk as btn_Flag_Click, but it sets Flag to 0 on each checked row.
/// </summary>
　　　protected void btn_NoFlag_Click(object sender, System.EventArgs e)
　　　{
　　　　　string Traid = "0";
　　　　　if(Request.Params["Traid"]!=null && cls_Pub.IsNumeric(Request.Params["Traid"].ToString())==true)
　　　　　　　Traid = cls_Pub.ReplaceString(Request.Params["Traid"].ToString());

　　　　　for(int i=0;i<grd_LessonList.Items.Count;i++)
　　　　　{
　　　　　　　int Mid = Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
　　　　　　　CheckBox chk_Mid;
　　　　　　　chk_Mid = (CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
　　　　　　　if(chk_Mid.Checked==true)
　　　　　　　　　cls_Database.UpdateData("Update [bst_Train_Lesson] Set Flag=0 Where Mid=" + Mid.ToString());
　　　　　}

　　　　　Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Traid=" + Traid + "&PageNo=" + txt_PageNo.Text.ToString());
　　　}

/// <summary>
/// Same walk, but it sets Comment to 1 on each checked row.
/// </summary>
　　　protected void btn_Commend_Click(object sender, System.EventArgs e)
　　　{
　　　　　string Traid = "0";
　　　　　if(Request.Params["Traid"]!=null && cls_Pub.IsNumeric(Request.Params["Traid"].ToString())==true)
　　　　　　　Traid = cls_Pub.ReplaceString(Request.Params["Traid"].ToString());

　　　　　for(int i=0;i<grd_LessonList.Items.Count;i++)
　　　　　{
　　　　　　　int Mid = Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
　　　　　　　CheckBox chk_Mid;
　　　　　　　chk_Mid = (CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
　　　　　　　if(chk_Mid.Checked==true)
　　　　　　　　　cls_Database.UpdateData("Update [bst_Train_Lesson] Set Comment=1 Where Mid=" + Mid.ToString());
　　　　　}

　　　　　Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Traid=" + Traid + "&PageNo=" + txt_PageNo.Text.ToString());
　　　}

/// <summary>
/// Same walk, but it sets Comment to 0 on each checked row.
/// </summary>
　　　protected void btn_NoCommend_Click(object sender, System.EventArgs e)
　　　{
　　　　　string Traid = "0";
　　　　　if(Request.Params["Traid"]!=null && cls_Pub.IsNumeric(Request.Params["Traid"].ToString())==true)
　　　　　　　Traid = cls_Pub.ReplaceString(Request.Params["Traid"].ToString());

　　　　　for(int i=0;i<grd_LessonList.Items.Count;i++)
　　　　　{
　　　　　　　int Mid = Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
　　　　　　　CheckBox chk_Mid;
　　　　　　　chk_Mid = (CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
　　　　　　　if(chk_Mid.Checked==true)
　　　　　　　　　cls_Database.UpdateData("Update [bst_Train_Lesson] Set Comment=0 Where Mid=" + Mid.ToString());
　　　　　}

　　　　　Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Traid=" + Traid + "&PageNo=" + txt_PageNo.Text.ToString());
　　　}

　　　//**************************************************
　　　//短信描述: 删除页面数据
　　　//**************************************************
　　　protected void btn_Delete_Click(object sender, System.EventArgs e)
　　　{
　　　　　string Traid = "0";
　　　　　if(Request.Params["Traid"]!=null && cls_Pub.IsNumeric(Request.Params["Traid"].ToString())==true)
　　　　　　　Traid = cls_Pub.ReplaceString(Request.Params["Traid"].ToString());

　　　　　for(int i=0;i<grd_LessonList.Items.Count;i++)
　　　　　{
　　　　　　　int Mid = Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
　　　　　　　CheckBox chk_Mid;
　　　　　　　chk_Mid = (CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
　　　　　　　if(chk_Mid.Checked==true)
　　　　　　　{
　　　　　　　　　SqlDataReader dr_Temp;
　　　　　　　　　dr_Temp = cls_Database.ReaderRow("Select Traid,Username From [bst_Train_Lesson] Where Mid=" + Mid.ToString());
　　　　　　　　　if(dr_Temp!=null)
　　　　　　　　　{
　　　　　　　　　　　cls_Train.Train_Lesson_Delete(dr_Temp["Traid"].ToString(),dr_Temp["Username"].ToString(),Mid.ToString());
　　　　　　　　　　　dr_Temp.Close();
　　　　　　　　　}
　　　　　　　}
　　　　　}

// Deleting can shrink the page count. If the stored page no longer exists, say the only row on
// page 3 was removed, InitPageData falls back to page 1.
　　　　　Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Traid=" + Traid + "&PageNo=" + txt_PageNo.Text.ToString());
　　　}
　}
}
