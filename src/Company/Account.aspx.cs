/*
 * Shows the signed-in company's account records on first load. Visitors without the company
 * session keys go to the login page, and a site parameter row that marks the site off stops the
 * page with its closing message. Otherwise the account rows are bound to a DataList, and as each
 * row binds, its label gets the level text, a closed marker once the end date has passed, and the
 * start and end dates.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.Company 
{
	/// <summary>
	/// Account 的摘要说明。
	/// </summary>
	public class Com_Account : System.Web.UI.Page
    {
        public string pub_WebName,pub_WebDomain;
        protected System.Web.UI.WebControls.DataList lit_Account;

		CompanyDB companyDB = new CompanyDB();

        private void Page_Load(object sender, System.EventArgs e)
        {
            if(!Page.IsPostBack)
            {
                //检查用户权限				
                Com_UserCheck();                

                //系统参数(标题)
                Sys_Parameter();         

                //账户管理列表
                Com_AccountList();
            }
		}

        //检查用户权限
        private void Com_UserCheck()
        {
            // Response.Redirect with one argument ends the request, so nothing after this call
            // runs for a visitor lacking either key.
            if(Session["Comid"] == null || Session["comUsername"] == null)
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        }

        //系统参数(标题)
        private void Sys_Parameter()
        {
            int subid = 0;
            Systems system = new Systems();
            SqlDataReader reader;
            reader = system.System_Parameter_Title(subid.ToString());

            if(reader != null)
            {
                if(reader["WebState"].ToString() == "False")
                {
                    Response.Write(reader["CloseInfo"].ToString());
                    // Closed before Response.End, because End stops the page and would skip the
                    // later Close.
                    reader.Close();
                    Response.End();
                }

                pub_WebName   = reader["WebName"].ToString();
                pub_WebDomain = reader["WebDomain"].ToString();

                reader.Close();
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

        private void Com_AccountList()
        {
            if(Session["Comid"] == null || Session["comUsername"] == null)
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            string comid = Session["Comid"].ToString();
            string username = Session["comUsername"].ToString();

            DataView dv;
            dv = companyDB.Company_Account_Read(comid,username);
            lit_Account.DataSource = dv;
            lit_Account.DataBind();
            dv.Dispose();
        }

        protected void lit_Account_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_UserLevel = (Label)e.Item.FindControl("lbl_UserLevel");
                string userLevel;        //会员级别
                string closed = ""; //是否截止                

                // Columns 9 to 11 are read by position, so they follow the column order of
                // Company_Account_Read; both dates must parse, since Convert.ToDateTime runs on
                // each.
                userLevel = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string startDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string endDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString(); 

                // Only the date parts are compared: an end date equal to today is not yet closed,
                // while one from yesterday is.
                if(System.Convert.ToDateTime(endDate).Date < System.DateTime.Now.Date)
                {
                    closed = " 已截止 ";
                }

                // Example: level text L with a past end date yields red "L 已截止" followed by the
                // two short dates in brackets.
                lbl_UserLevel.Text = "<font color=#ff0000>" + userLevel + closed + "</font> [" + System.Convert.ToDateTime(startDate).ToShortDateString() + " ～ " + System.Convert.ToDateTime(endDate).ToShortDateString() + "]";
            }
        }
    }   
}
