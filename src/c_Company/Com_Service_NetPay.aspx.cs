/*
 * First step of buying a service online. The first load lists every service with Levelid above 1
 * in a DataGrid, one radio button per row, with a settings table and a term text. Submit takes the
 * data key of the checked row and redirects to Com_Service_Confirm.aspx with it as Levelid. If
 * nothing is checked, an alert sends the browser back. This page writes nothing to the database.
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
    public class Com_Service_NetPay : System.Web.UI.Page
    {
        Publics pub = new Publics();
        Database data = new Database();
        CompanyDB comDB = new CompanyDB();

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
                    // Submit does not repeat the login check; the confirm page checks the login
                    // again itself.
                    Service_Show();          //显示服务列表
                }                
            }
        }

        private void Master_Load()
        {
            if (Session["Comid"]==null || Session["comUsername"]==null)
            {
                Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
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
        protected DataGrid grd_ServiceList;

        //服务列表
        private void Service_Show()
        {
            // The column order must match the positional reads (2, 3, 4) in
            // ServiceList_ItemDataBound.
            string strSql="Select Levelid,ServiceName,Setting,Terms,TermUnit,Currencys,JobNum,ResumeNum From [bst_Company_Service] Where Levelid>1 Order By Levelid Asc";
            DataView dv=data.ReaderDataView(strSql);
            grd_ServiceList.DataSource= dv;
            grd_ServiceList.DataBind();
            dv.Dispose();
        }

        protected void ServiceList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            // ItemIndex is -1 for header and footer items, so only data rows are filled.
            if (e.Item.ItemIndex>=0)
            {
                RadioButton rbn_Levelid=(RadioButton)e.Item.FindControl("rbn_Levelid");
                Label lbl_Setting=(Label)e.Item.FindControl("lbl_Setting");
                Label lbl_Terms=(Label)e.Item.FindControl("lbl_Terms");
                string Setting=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                string Terms=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string TermUnit=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                // Each radio button runs the client-side RadioClick function when clicked.
                rbn_Levelid.Attributes.Add("onclick","RadioClick();");
                lbl_Setting.Text = "<table width=100% border=0 cellspacing=0 cellpadding=0>";
                if (Setting.Length>0)
                {
                    string[] list=Setting.Split(',');
                    for (int i=0;i<list.Length;i++)
                    {
                        // Three setting names per row. For example, seven codes give two full rows
                        // and a third row holding only cell 7.
                        if ((i+1) % 3==1)
                        {
                            lbl_Setting.Text+="<tr>";
                        }
                        lbl_Setting.Text=lbl_Setting.Text+"<td width=33%>"+pub.Company_SettingName(list[i].Trim())+"</td>";
                        if ((i+1)%3==0)
                        {
                            lbl_Setting.Text+="</tr>";
                        }                        
                    } 
                }
                lbl_Setting.Text+="</table>";
                // The term shows the number of units followed by the unit text from
                // Public_ServiceTerm.
                lbl_Terms.Text=Terms+pub.Public_ServiceTerm(TermUnit);
            }          
        }


        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string Levelid="0";            
            int Flag=0;
            // If several radios were checked, the last checked row's data key is the one used.
            for (int i=0;i<grd_ServiceList.Items.Count;i++)
            {
                RadioButton rbn_Levelid=(RadioButton)grd_ServiceList.Items[i].FindControl("rbn_Levelid");
                if (rbn_Levelid.Checked==true)
                {
                    Levelid=Convert.ToString(grd_ServiceList.DataKeys[i]);
                    Flag=1;
                }
            }
            // Flag 0 means no row was selected. An alert returns to the previous page and the
            // handler stops.
            if (Flag==0)
            {
                Response.Write("<script>alert('请选择您购买的服务项目！');history.back(-1);</script>");
                return;
            }
            else
            {
                // Only the level id is forwarded; the confirm page validates it again with
                // IsNumeric and ReplaceString.
                Response.Redirect("Com_Service_Confirm.aspx?Levelid="+Levelid.ToString());
            }
        }
    }
}
