/*
 * Lists the sub-site's information records fifteen to a page and applies bulk actions to the rows
 * ticked on the current page. Each request checks login and sub-site authorization, and only the
 * first, non-postback request binds the grid. The page number travels in the PageNo query string
 * and is echoed into txt_PageNo, which the row numbering and every action button read back. Each
 * action ends by redirecting to the same page number, so the list is rebuilt from current data.
 */
using System;
using System.Data;

using System.Data.SqlClient;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
 public class Info_All : System.Web.UI.Page
 {
  protected System.Web.UI.WebControls.DataGrid grd_Information;
  protected System.Web.UI.WebControls.Label lbl_Page;
  protected System.Web.UI.WebControls.HyperLink hyl_First;
  protected System.Web.UI.WebControls.HyperLink hyl_Prev;
  protected System.Web.UI.WebControls.HyperLink hyl_Next;
  protected System.Web.UI.WebControls.HyperLink hyl_Last;
  protected System.Web.UI.WebControls.TextBox txt_PageNo;
  protected System.Web.UI.WebControls.Button btn_GoPage;
  protected System.Web.UI.WebControls.Button btn_Flag;
  protected System.Web.UI.WebControls.Button btn_NoFlag;
  protected System.Web.UI.WebControls.Button btn_Delete;
  protected System.Web.UI.WebControls.Button btn_Commend;
  protected System.Web.UI.WebControls.Button btn_Hot;
  /// <summary>
  /// Copied from the session in Page_Load; Bind_Information passes it to Information_Base_All to
  /// choose which sub-site's records are listed.
  /// </summary>
  public string pub_Subid;
  public Info_All()
  {
  }
  Publics dsPublics=new Publics();
  Offices dsOffices=new Offices();
  Database dsDatabase=new Database();
  InfoDB dsInfoDB=new InfoDB();

  private void Page_Load(object sender, System.EventArgs e)
  {
//验证操作员是否已登录
   if(Session["Subid"]==null)
    Response.Redirect("Login.aspx");
   
   pub_Subid=Session["Subid"].ToString();
   
   //验证此分站是否授权给操作员
   Valid_Subweb();
   if(!this.Page.IsPostBack)
   {
    Bind_Information();
    
    btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
   }
  }

  //验证此分站是否授权给操作员
  private void Valid_Subweb()
  {
   if(Session["SuperName"] != null && Session["Subid"] != null)
   {
    string _strSuperName = Session["SuperName"].ToString();
    string _strSubid = Session["Subid"].ToString();
    if(!dsOffices.System_Subweb_Valid(_strSuperName,_strSubid))
     Response.Redirect("Login.aspx");
   }
   else
    Response.Redirect("Login.aspx");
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

//------------------------------------------
  //绑定资讯列表
  public void Bind_Information()
  {
   string _Subid=pub_Subid;
   DataView _dv=dsInfoDB.Information_Base_All(_Subid);
   
   //分页属性
   PagedDataSource objPds = new PagedDataSource();
   objPds.DataSource = _dv;
   objPds.AllowPaging=true;
   objPds.PageSize = 15;
   
   //处理页数
   int CurrentPage=1;
   if(Request.Params["PageNo"] != null)
   {
    string _PageNo = dsPublics.ReplaceString(Request.Params["PageNo"].ToString());
    // The page number is checked against the pager's PageCount: with 40 rows PageCount is 3, so
    // PageNo=5, 0 or text falls back to page 1 and CurrentPageIndex becomes 0.
    if(dsPublics.IsNumeric(_PageNo) && Convert.ToInt32(_PageNo) >= 1 && Convert.ToInt32(_PageNo) <= objPds.PageCount)
     CurrentPage = Convert.ToInt32(_PageNo);
   }
   objPds.CurrentPageIndex = CurrentPage-1;
   lbl_Page.Text = "共<font color=#ff0000>"+_dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+objPds.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+CurrentPage+"</font>页";
   // Set before DataBind so that Information_ItemDataBound numbers rows from the page being shown.
   txt_PageNo.Text=CurrentPage.ToString();
   // On the first page the First and Prev links get no URL and are only greyed; the Next and Last
   // links are handled the same way on the last page.
   if(!objPds.IsFirstPage)
   {
    hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
    hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage-1);
   }
   else
   {
    hyl_First.ForeColor=System.Drawing.Color.Gray;
    hyl_Prev.ForeColor=System.Drawing.Color.Gray;
   }
   if(!objPds.IsLastPage)
   {
    hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage+1);
    hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds.PageCount.ToString();
   }
   else
   {
    hyl_Next.ForeColor=System.Drawing.Color.Gray;
    hyl_Last.ForeColor=System.Drawing.Color.Gray;
   }

   grd_Information.DataSource=objPds;
   grd_Information.DataBind();
   _dv.Dispose();
  }

  //显示资讯列表
  protected void Information_ItemDataBound(object sender, DataGridItemEventArgs e)
  {
   // Header and footer items have a negative ItemIndex and are left as they are.
   if(e.Item.ItemIndex >= 0)
   {
    int _CurrentPage=1;
    if(dsPublics.IsNumeric(txt_PageNo.Text.ToString()))
     _CurrentPage=Convert.ToInt32(txt_PageNo.Text.ToString());

    // Numbering runs on across pages and uses the same 15 as PageSize: the first row of page 2
    // gives (2-1)*15+0+1 = 16.
    e.Item.Cells[0].Text = Convert.ToString((_CurrentPage-1)*15+e.Item.ItemIndex+1);
    // Cells 4 and 5 show a tick for "1" and are blanked otherwise; cell 6 shows a tick or a red
    // cross.
    if(e.Item.Cells[4].Text=="1")
     e.Item.Cells[4].Text="√";
    else
     e.Item.Cells[4].Text="";


    if(e.Item.Cells[5].Text=="1")
     e.Item.Cells[5].Text="√";
    else
     e.Item.Cells[5].Text="";
    if(e.Item.Cells[6].Text=="1")
     e.Item.Cells[6].Text="√";
    else
    {
     e.Item.Cells[6].Text="×";
     e.Item.Cells[6].ForeColor=System.Drawing.Color.Red;
    }
   }
  }

  //按页显示
  protected void btn_GoPage_Click(object sender, System.EventArgs e)
  {
   // Out-of-range or non-numeric input is not rejected here; Bind_Information falls back to page 1
   // for it.
   string _PageNo=dsPublics.ReplaceString(txt_PageNo.Text.ToString());
   Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+_PageNo.ToString());
  }

  //删除选中的项
  protected void btn_Delete_Click(object sender, System.EventArgs e) 
  {
   // The grid's data key at index i is taken as the Nid of row i, and only rows whose chk_Nid box
   // is ticked are changed.
   for(int i=0;i<grd_Information.Items.Count;i++)
   {
    int _Nid=Convert.ToInt32(this.grd_Information.DataKeys[i]);
    CheckBox _chk=(CheckBox)grd_Information.Items[i].FindControl("chk_Nid");
    if(_chk.Checked)
     dsInfoDB.Information_Base_Delete(_Nid.ToString());
   }
   // Redirecting instead of rebinding reloads the list on the same page, since Page_Load binds
   // only on non-postback requests.
   Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
  }

  protected void btn_Flag_Click(object sender, System.EventArgs e)
  {
   // Same row walk as deletion; btn_Flag sets the flag to "1" and btn_NoFlag sets it to "0".
   for(int i=0;i<grd_Information.Items.Count;i++)
   {
    int _Nid=Convert.ToInt32(this.grd_Information.DataKeys[i]);
    CheckBox _chk=(CheckBox)grd_Information.Items[i].FindControl("chk_Nid");
    if(_chk.Checked)
     dsInfoDB.Information_Base_Flag(_Nid.ToString(),"1");
   }
   Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
  }
  protected void btn_NoFlag_Click(object sender, System.EventArgs e)
  {
   for(int i=0;i<grd_Information.Items.Count;i++)
   {
    int _Nid=Convert.ToInt32(this.grd_Information.DataKeys[i]);
    CheckBox _chk=(CheckBox)grd_Information.Items[i].FindControl("chk_Nid");
    if(_chk.Checked)
     dsInfoDB.Information_Base_Flag(_Nid.ToString(),"0");
   }
   Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
  }
  /// <summary>
  /// Commend and Hot both set their mark to "1" for the ticked rows.
  /// </summary>
  protected void btn_Commend_Click(object sender, System.EventArgs e)
  {
   for(int i=0;i<grd_Information.Items.Count;i++)
   {
    int _Nid=Convert.ToInt32(this.grd_Information.DataKeys[i]);
    CheckBox _chk=(CheckBox)grd_Information.Items[i].FindControl("chk_Nid");
    if(_chk.Checked)
     dsInfoDB.Information_Base_CommendUpdate(_Nid.ToString(),"1");
   }
   Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
  }
  protected void btn_Hot_Click(object sender, System.EventArgs e)
  {
   for(int i=0;i<grd_Information.Items.Count;i++)
   {
    int _Nid=Convert.ToInt32(this.grd_Information.DataKeys[i]);
    CheckBox _chk=(CheckBox)grd_Information.Items[i].FindControl("chk_Nid");
    if(_chk.Checked)
     dsInfoDB.Information_Base_HotUpdate(_Nid.ToString(),"1");
   }
   Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
  }

 }
}
