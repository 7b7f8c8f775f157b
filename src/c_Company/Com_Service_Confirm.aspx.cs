/*
 * Shows one service level, chosen by the Levelid request parameter, so the user can confirm it
 * before moving on to Com_Service_Send.aspx. Levelid is read in three places with the same rule:
 * if the parameter is numeric by pub.IsNumeric, it is passed through pub.ReplaceString; otherwise
 * it is "0". The login redirect carries the Levelid, so after login the user returns to the same
 * level. The Submit handler only forwards the Levelid and writes nothing.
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
    public class Com_Service_Confirm : System.Web.UI.Page
    {
        Publics pub = new Publics();
        CompanyDB comDB = new CompanyDB();
        Database data = new Database();

        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_Subid;
               
        private void Page_Load(object sender, System.EventArgs e)
        {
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
            string Levelid="0";
            // Request.Params looks through the query string, form fields, cookies and server
            // variables for Levelid.
            if (Request.Params["Levelid"]!=null && pub.IsNumeric(Request.Params["Levelid"].ToString())==true)
            {
                Levelid=pub.ReplaceString(Request.Params["Levelid"].ToString());
            }
            if (Session["Comid"]==null || Session["comUsername"]==null)
            {
                // Example: for Levelid 3, Prevurl becomes the current path followed by
                // "?Levelid=3", so after login the same service is shown again.
                Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Levelid="+Levelid);
            }
        }

        private void Web_Property()
        {            
            Systems Sys = new Systems();
            SqlDataReader dr = Sys.System_Parameter_Title(pub_Subid);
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

        protected Button btn_Submit;
        protected DataList lit_Service;

        //申请服务
        private void Service_Show()
        {
            string Levelid="0";
            if (Request.Params["Levelid"]!=null && pub.IsNumeric(Request.Params["Levelid"].ToString())==true)
            {
                Levelid=pub.ReplaceString(Request.Params["Levelid"].ToString());
            }
            string strSql;
            // If no service row has this Levelid, including the "0" fallback case, the DataList
            // binds no items.
            strSql="Select Levelid,ServiceName,Setting,Terms,TermUnit,Currencys,JobNum,ResumeNum From [bst_Company_Service] Where Levelid="+Levelid;
            DataView dv=data.ReaderDataView(strSql);
            lit_Service.DataSource= dv;
            lit_Service.DataBind();
            dv.Dispose();
        }

        protected void Service_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
            {
                Label lbl_UserTerm=(Label)e.Item.FindControl("lbl_UserTerm");
                Label lbl_UserSetting=(Label)e.Item.FindControl("lbl_UserSetting");
                // Indexes 2, 3 and 4 match Setting, Terms and TermUnit in the column list of
                // Service_Show's query.
                string Setting=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                string Terms=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string TermUnit=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                lbl_UserTerm.Text=Terms+pub.Public_ServiceTerm(TermUnit);
                lbl_UserSetting.Text = "<table border=0 cellspacing=0 cellpadding=0>";
                if (Setting.Length>0)
                {
                    string[] list=Setting.Split(',');
                    for (int i=0;i<list.Length;i++)
                    {
                        // Three numbered settings per row: with four codes, cells 1–3 form one row
                        // and cell 4 starts another.
                        if ((i+1) % 3==1)
                        {
                            lbl_UserSetting.Text+="<tr>";
                        }
                        lbl_UserSetting.Text+="<td width=100>"+Convert.ToString(i+1)+"."+pub.Company_SettingName(list[i].Trim())+"</td>";
                        if ((i+1)%3==0)
                        {
                            lbl_UserSetting.Text+="</tr>";
                        }                        
                    } 
                }
                lbl_UserSetting.Text+="</table>";
            }          
        }
       
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string Levelid="0";
            // The form posts back to the same URL, query string included, so Levelid is read again
            // from the request instead of being kept in a field.
            if (Request.Params["Levelid"]!=null && pub.IsNumeric(Request.Params["Levelid"].ToString())==true)
            {
                Levelid=pub.ReplaceString(Request.Params["Levelid"].ToString());
            }
            Response.Redirect("Com_Service_Send.aspx?Levelid="+Levelid.ToString());
        }

    }
}
