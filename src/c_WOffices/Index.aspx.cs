/*
 * Guards the sub-site management home page: a visitor without a session Subid is sent to
 * Login.aspx, and on the first (non-postback) request the page also checks that the session's
 * SuperName may manage that Subid and reads the site name into pub_WebName for the page markup.
 */
using System;

using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
 public class Index : System.Web.UI.Page
 {
  public string pub_WebName;
  public string pub_Subid;
  Systems dsSystem = new Systems();
  Offices dsOffices = new Offices();
  public Index()
  {
  }
  private void Page_Load(object sender, System.EventArgs e)
  {
//验证操作员是否已登录
   if(Session["Subid"]==null)
    Response.Redirect("Login.aspx");

   // Only reached with a session Subid, because Response.Redirect ends the request by default.
   pub_Subid=Session["Subid"].ToString();
   
   if(!this.Page.IsPostBack)
   {
//验证此分站是否授权给操作员
    string _strSuperName,_strSubid;
    if(Session["SuperName"] != null && Session["Subid"] != null)
    { 
     _strSuperName = Session["SuperName"].ToString();
     _strSubid = Session["Subid"].ToString();
     if(!dsOffices.System_Subweb_Valid(_strSuperName,_strSubid))
     {
      Response.Redirect("Login.aspx");
      return;
     }
    }
    else
    {
     Response.Redirect("Login.aspx");
     return;
    }
    
//取站点名称
    SqlDataReader objDataReader=dsSystem.System_Parameter_Title(pub_Subid);
    if(objDataReader!=null)
    {
     pub_WebName=objDataReader["WebName"].ToString();
     objDataReader.Close();
    }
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
 }
}
