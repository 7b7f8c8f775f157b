/*
 * Lists the service levels from bst_Campus_Service in a grid with a radio button per row, and
 * records an application for the chosen level. Page_Load checks Subid. On first load it then runs
 * the login check, loads site settings and binds the grid, and ServiceList_ItemDataBound builds
 * each row's settings and term text. The apply handler reads the checked row's data key and
 * refuses a second application for the same account and level while one with UpFlag=0 exists.
 * Otherwise it calls Campus_ServiceApply_Add.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Campus
{
    public class Cam_Service_Apply : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_Subid;

        private DranoVio.Components.Publics       xPublic   = new DranoVio.Components.Publics();
        private DranoVio.Components.Database      xDatabase = new DranoVio.Components.Database();
        private DranoVio.Components.CampusDB      xCampus   = new DranoVio.Components.CampusDB ();

        protected System.Web.UI.WebControls.Button btn_Apply;
        protected System.Web.UI.WebControls.DataGrid grd_ServiceList;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"]==null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();

                if (! Page.IsPostBack)
                {
                    Power_Check ();
                    SystemInfo_Get ();
                    ServiseList_Bind ();
                }
            }
        }

        #region 权限验证

        private void Power_Check ()
        {
			// When either session value is missing, the visitor goes to the campus login with this
			// page as the return address, and the redirect ends the response.
			if (Session["Camid"]==null || Session["camUsername"]==null)
                Response.Redirect ("../c_Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
        }
        #endregion

        //系统配置信息<取标题>
        private void SystemInfo_Get()
        {
            Components.Systems xSystem = new Components.Systems ();
            SqlDataReader reader = xSystem.System_Parameter_Title (pub_Subid);

            if(reader != null) 
            {
                if (reader["WebState"].ToString()=="False")
                {
                    Response.Write (reader["CloseInfo"].ToString());
                    reader.Close ();
                    Response.End ();
                }

                pub_WebName   = reader["WebName"].ToString();
                pub_WebDomain = reader["WebDomain"].ToString();

                reader.Close ();
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion


        private void ServiseList_Bind()
        {
            // Rows with Levelid 1 or less are not offered. The column order matters because
            // ServiceList_ItemDataBound reads Setting, Terms and TermUnit by position as items 2,
            // 3 and 4.
            string xSql = "Select Levelid,ServiceName,Setting,Terms,TermUnit,Currencys,StudentNum From [bst_Campus_Service] Where Levelid>1 Order By Levelid Asc";
            DataView xView = xDatabase.ReaderDataView (xSql);

            grd_ServiceList.DataSource = xView;
            grd_ServiceList.DataBind ();
            xView.Dispose();
        }

        protected void ServiceList_ItemDataBound (Object sender, DataGridItemEventArgs e)
        {
            // ItemIndex is -1 for header and footer items, which have no data row, so only data
            // rows are filled.
            if (e.Item.ItemIndex>=0)
            {
                RadioButton xLevelid    = (RadioButton)e.Item.FindControl("rbn_Levelid");
                Label       xSetting    = (Label)e.Item.FindControl("lbl_Setting");
                Label       xTerms      = (Label)e.Item.FindControl("lbl_Terms");
                string      xSettingList="";
                string      xTermUnit   ="2";
                string      xTerm       = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();

                xSettingList = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                xTerm        = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                xTermUnit    = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                
                // Each radio button runs the client script RadioClick when clicked.
                xLevelid.Attributes.Add ("onclick","RadioClick();");


                // Setting holds a comma-separated list. Each piece is trimmed and mapped through
                // Campus_SettingName, and each name is followed by a space. For example, "1, 3"
                // splits into "1" and " 3", which become the names for "1" and "3". An empty
                // Setting leaves the label blank.
                if (xSettingList.Length>0)
				{	
					string[] xItem=xSettingList.Split(',');
					
					for(int j=0;j<xItem.Length;j++)
						xSetting.Text += xPublic.Campus_SettingName(xItem[j].Trim())+" ";
				}

                // The term text is the Terms number followed by the unit text that
                // Public_ServiceTerm gives for TermUnit.
                xTerms.Text = xTerm + xPublic.Public_ServiceTerm(xTermUnit);
            }
        }

        protected void btn_Apply_Click(object sender, System.EventArgs e)
        {
            string xLevelid    = "0";
            string xCamid,xCamUserName;
            bool   xChecked    = false;

            if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect ("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

            xCamid       = Session["Camid"].ToString ();
            xCamUserName = Session["camUsername"].ToString ();

            // Every row is examined, so if more than one radio button were checked, the last one
            // in grid order would win. xChecked records whether any was checked.
            for(int i=0;i<grd_ServiceList.Items.Count;i++)
            {
                RadioButton rbn_Levelid = (RadioButton)grd_ServiceList.Items[i].FindControl("rbn_Levelid");

                if (rbn_Levelid.Checked)
                {
                    // The grid's data key for row i is taken as the level id.
                    xLevelid = Convert.ToString (grd_ServiceList.DataKeys[i]);
                    xChecked = true;
                }
            }

            if (!xChecked)
            {
                Response.Write ("<script>alert('请选择您申请的服务项目！');history.back(-1);</script>");
            }
            else
            {
                long xCamidNo, xLevelidNo;
                // TryParse leaves 0 when the text is not a whole number, so only the numeric forms
                // of Camid and the level reach the SQL text.
                long.TryParse (xCamid, out xCamidNo);
                long.TryParse (xLevelid, out xLevelidNo);

                string xSql = "Select Mid From [bst_Campus_ServiceApply] Where Camid="+xCamidNo.ToString()+" And Levelid="+xLevelidNo.ToString()+" And UpFlag=0";

                // A matching row with UpFlag=0 for this account and level makes ReaderFlag true,
                // and the duplicate-application message is shown instead of adding a row.
                if (xDatabase.ReaderFlag(xSql))
                {
                    Response.Write ("<script>alert('您已申请该服务项目，客服人员会尽快联系您，请不要重复申请！');history.back(-1);</script>");
                }
                else
                {
                    xCampus.Campus_ServiceApply_Add (xCamid,xCamUserName,xLevelid);
                    // After the insert, the alert reloads this page by its path alone, dropping
                    // any query string.
                    Response.Write ("<script>alert('申请成功，客服人员会尽快联系您！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"';</script>");
                }
            }
        }
    }
}
