/*
 * Shows the logged-in company's current service settings. Page_Load first requires a Subid in
 * session. On the first request it then checks the company login, loads the site name and domain,
 * and binds the company's account data to a DataList. For each bound row, Service_ItemDataBound
 * turns the comma-separated setting codes into an HTML table with four numbered cells per row.
 * Each cell's label comes from Publics.Company_SettingName. The public pub_ fields are filled only
 * during Page_Load, so markup that reads them sees null on postbacks and until Web_Property has
 * run.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.Mail;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
    public class Com_Service : System.Web.UI.Page
    {
        Publics pub = new Publics();
        CompanyDB comDB = new CompanyDB();

        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_Subid;

        protected DataList lit_Service;
               
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without a Subid in session, the page sends the visitor to the site index and runs
            // none of the loading steps.
            if (Session["Subid"]==null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid=Session["Subid"].ToString();
                if (!Page.IsPostBack)   //如果是第一次访问本页
                {
                    Master_Load();           //母版页
                    Web_Property();          //网站属性
                    Service_Show();          //显示          
                }                
            }
        }

        private void Master_Load()
        {
            // The current path is passed as Prevurl so the login page can send the user back here.
            if (Session["Comid"]==null || Session["comUsername"]==null)
            {
                Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
            }
        }

        private void Web_Property()
        {            
            Systems Sys = new Systems();
            SqlDataReader dr = Sys.System_Parameter_Title(pub_Subid);
            // If System_Parameter_Title returns null, pub_WebName and pub_WebDomain stay null.
            // When WebState reads "False", the close message is written and Response.End stops the
            // request, so the reader is closed before that call.
            if (dr!=null)
            {
                if (dr["WebState"].ToString()=="False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName=dr["WebName"].ToString();
                pub_WebDomain=dr["WebDomain"].ToString();
                dr.Close();
            }
        }


        #region WebForm 设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        //服务列表
        private void Service_Show()
        {
            // Repeats the login check so the Session reads below have values.
            // Response.Redirect(string) ends the response, so without a login the code after this
            // block is not reached.
            if (Session["Comid"]==null || Session["comUsername"]==null)
            {
                Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
            }
            string Comid=Session["Comid"].ToString();
            string comUsername=Session["comUsername"].ToString();
            // DataBind reads the view at once, which is why it can be disposed straight after
            // binding.
            DataView dv=comDB.Company_Account_Read(Comid,comUsername);
            lit_Service.DataSource= dv;
            lit_Service.DataBind();
            dv.Dispose();
        }

        protected void Service_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            // Header, footer and separator items carry no data row, so only Item and
            // AlternatingItem are formatted.
            if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
            {
                Label lbl_UserSetting=(Label)e.Item.FindControl("lbl_UserSetting");                
                // Column 12 of the row returned by Company_Account_Read holds the setting codes.
                // This index depends on the column order of that query.
                string Setting=((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                lbl_UserSetting.Text = "<table border=0 cellspacing=0 cellpadding=0>";
                if (Setting.Length>0)
                {
                    string[] list=Setting.Split(',');
                    for (int i=0;i<list.Length;i++)
                    {
                        // Example with six codes: i=0 opens a row and i=3 closes it, giving cells
                        // 1–4. Then i=4 opens a second row for cells 5 and 6. A closing tag is
                        // written only when the cell count reaches a multiple of four.
                        if ((i+1) % 4==1)
                        {
                            lbl_UserSetting.Text+="<tr>";
                        }
                        // Cells are numbered from 1. Each code is trimmed so that a list like "a,
                        // b" still looks up "b".
                        lbl_UserSetting.Text+="<td width=100>"+Convert.ToString(i+1)+"."+pub.Company_SettingName(list[i].Trim())+"</td>";
                        if ((i+1)%4==0)
                        {
                            lbl_UserSetting.Text+="</tr>";
                        }                        
                    } 
                }
                lbl_UserSetting.Text+="</table>";
            }          
        }
    }
}
