/*
 * Lets a logged-in sub-site operator add an information article. Each request first checks the
 * session login and sub-site authorization, and the first load fills the top-level category list
 * and wires client scripts on both category lists. Any request carrying a typeid is answered by
 * Bind_Subtype with a plain-text list of that category's child types and ended there, so the full
 * page is not rendered. Submitting looks up the chosen child category's name, inserts the base
 * record, then stores the editor content and calls Build_Info for the new id.
 */
using System;
using System.Data;

using System.Data.SqlClient;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
 public class Info_Add : System.Web.UI.Page
 {
  protected FreeTextBoxControls.FreeTextBox txt_Content;
  protected System.Web.UI.WebControls.DropDownList ddl_Typeid;
  protected System.Web.UI.WebControls.TextBox txt_Title;
  protected System.Web.UI.WebControls.DropDownList ddl_TitleColor;
  protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Title;
  protected System.Web.UI.WebControls.RangeValidator rav_Typeid;
  protected System.Web.UI.WebControls.TextBox txt_NewFrom;
  protected System.Web.UI.WebControls.TextBox txt_Author;
  protected System.Web.UI.WebControls.CheckBox chk_Best;
  protected System.Web.UI.WebControls.CheckBox chk_Hot;
  protected System.Web.UI.WebControls.CheckBox chk_Flag;
  protected System.Web.UI.WebControls.Button btn_Submit;
  protected System.Web.UI.WebControls.Label lbl_Error;
  protected System.Web.UI.HtmlControls.HtmlInputHidden hid_TypeSubid;
  protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Content;
  protected System.Web.UI.WebControls.DropDownList ddl_TypeSubid;
  public string pub_Subid;
  public Info_Add()
  {
  }
  Publics dsPublics=new Publics();
  Offices dsOffices=new Offices();
  Database dsDatabase=new Database();
  InfoDB dsInfoDB=new InfoDB();

  /// <summary>
  /// View state takes precedence over the request value; an empty string means no category has been
  /// chosen.
  /// </summary>
  private string Request_typeid
  {
   get
   {
    if(ViewState["typeid"]!=null && ViewState["typeid"].ToString()!="")
     return ViewState["typeid"].ToString();
    else if(Request["typeid"]!=null && Request["typeid"].ToString()!="")
     return Request["typeid"];
    else
     return "";
   }
   set
   {
    ViewState["typeid"]=value;
   }
  }

//------------------------------------------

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
    txt_Content.AutoConfigure=FreeTextBoxControls.AutoConfigure.CpNews;

    Bind_DropDownList_Typeid();
    
    ddl_Typeid.Attributes.Add("onchange","XmlPost_TypeSubid(this);");
    // The chosen child category reaches the server through hid_TypeSubid, which this script keeps
    // in step with the list, not through ddl_TypeSubid's own selection.
    ddl_TypeSubid.Attributes.Add("onchange","javascript:document.Form1.hid_TypeSubid.value=this.options[this.selectedIndex].value;");
   }

   // Bind_Subtype ends the response, so when a typeid is present nothing after this call runs for
   // the request; otherwise the child list gets one placeholder item valued 1000.
   if(Request_typeid!="")
    Bind_Subtype(Request_typeid);
   else
    this.ddl_TypeSubid.Items.Add(new ListItem("-","1000"));//无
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

  //绑定资讯类别框
  private void Bind_DropDownList_Typeid()
  {
   string _sql="Select Mid,TypeName From [bst_Information_Type] Where Parentid=0 Order By Orderid Asc";
   DataView dv=new DataView();
   dv=dsDatabase.ReaderDataView(_sql);
   ddl_Typeid.DataSource=dv;
   ddl_Typeid.DataValueField="Mid";
   ddl_Typeid.DataTextField="TypeName";
   ddl_Typeid.DataBind();
   dv.Dispose();
  }


  //按Typeid绑定下级菜单
  private void Bind_Subtype(string _subtype)
  {
   string _field="";
   int _parentid;
   // A non-numeric typeid becomes parent id -1 in the query.
   if(!int.TryParse(_subtype,out _parentid))
    _parentid=-1;
   string _sql="Select Mid,TypeName From [bst_Information_Type] Where Parentid="+_parentid.ToString()+" Order By Orderid Asc";
   DataSet ds=new DataSet();
   ds=dsDatabase.ReaderDataSet(_sql);
   if(ds.Tables[0].Rows.Count!=0)
   {
    for(int i=0;i<ds.Tables[0].Rows.Count;i++)
    {
     // Appends ",Mid|- TypeName" per row: for rows (5,A) and (6,B) the loop gives ",5|- A,6|- B",
     // and Substring(1) drops the leading comma to give "5|- A,6|- B". With no rows the output is
     // empty.
     _field=_field+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
    }
    _field=_field.Substring(1);
   }
   Response.Write(_field);
   Response.End();
  }

//------------------------------------------

  protected void btn_Submit_Click(object sender, System.EventArgs e)
  {
   string _Subid=pub_Subid;
   string _sql,_Back;
   string _Title=dsPublics.ReplaceString(txt_Title.Text.ToString());
   string _Titlecolor=dsPublics.ReplaceString(ddl_TitleColor.SelectedValue.ToString());
   string _Typeid=dsPublics.ReplaceString(ddl_Typeid.SelectedValue.ToString());
   string _TypeSubid=dsPublics.ReplaceString(hid_TypeSubid.Value.ToString());
   string _TypeName;
   string _Author=dsPublics.ReplaceString(txt_Author.Text.ToString());
   string _NewFrom=dsPublics.ReplaceString(txt_NewFrom.Text.ToString());
   string _flageMark,_commendMark,_hotMark;
   // Each flag becomes the string "1" when its box is checked and "0" otherwise.
   _flageMark="1";
   if(!chk_Flag.Checked)
   {
    _flageMark="0";
   }
   _commendMark="0";
   if(chk_Best.Checked)
   {
    _commendMark="1";
   }
   _hotMark="0";
   if(chk_Hot.Checked)
   {
    _hotMark="1";
   }
   _TypeName="";
   SqlDataReader _Reader=null;
   int _iTypeid,_iTypeSubid;
   // The category name is looked up only when both ids parse as integers and the child row belongs
   // to the chosen parent; if either parse fails, _Reader stays null and the alert branch runs.
   if(int.TryParse(_Typeid,out _iTypeid) && int.TryParse(_TypeSubid,out _iTypeSubid))
   {
    _sql="Select TypeName From [bst_Information_Type] Where Parentid="+_iTypeid.ToString()+" And Mid="+_iTypeSubid.ToString();
    _Reader=dsDatabase.ReaderRow(_sql);
   }
   if(_Reader!=null)
   {
    _TypeName=_Reader["TypeName"].ToString();
    _Reader.Close();
   }
   else
   {
    Response.Write("<script>alert('请选择资讯类别');history.back(-1);</script>");
    return;
   }
   _Back=dsInfoDB.Information_Base_Add(_Title,_Typeid,_TypeSubid,_TypeName,_flageMark,_commendMark,_hotMark,_Author,_NewFrom,_Titlecolor,"0","0",_Subid);
   // A return of "0" is treated as failure; any other value is used as the new record's Nid.
   if(_Back!="0")
   {
    // The content is written in a separate update, with single quotes doubled for the SQL string
    // literal.
    _sql="Update [bst_Information_Base] Set Content='"+txt_Content.Text.ToString().Replace("'","''")+"' Where Nid="+_Back.ToString();
    dsDatabase.UpdateData(_sql);
    string _temps=dsInfoDB.Build_Info(_Back);
    Response.Write("<script>alert('操作成功！');location.href='Info_All.aspx';</script>");
   }
   else
    lbl_Error.Text="<br>操作失败！请检测数据是否合法";
  }

 }
}
