/*
 * Builds the company search page on first load. A site marked off stops the page with its closing
 * message, and companies without the required session values or setting go to the login or error
 * page. Otherwise four DataLists are bound: up to 20 showcased resumes, top-level job types, all
 * trades and top-level places. While resumes bind, each item's current job is looked up and cut to
 * ten characters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Class_Search 的静态页摘要说明。
	/// </summary>
	public class ClassSearch : System.Web.UI.Page
    {

        public string pub_WebName,pub_WebDomain;

        protected System.Web.UI.WebControls.DataList lit_Search_JobType;
        protected System.Web.UI.WebControls.DataList lit_Search_Trade;
        protected System.Web.UI.WebControls.DataList lit_Search_Place;
        protected System.Web.UI.WebControls.DataList lit_Person_Showme;
        
        Publics  publics  = new Publics();
        Database database = new Database();
        Systems  systems  = new Systems();
        private void Page_Load(object sender, System.EventArgs e)
        {
			// Unlike the account page, the site state is checked before the user, so a closed site
			// shows its message even to visitors who are not signed in.
			if(!Page.IsPostBack)
			{
                //系统参数(标题)
                Sys_Parameter();

                //检查用户权限
                Com_UserCheck();
                          
                //输出人才展示
                PersonShowme_Bind();

                //职位类型类别绑定
                Search_JobType_Bind();

                //行业分类绑定
                Search_Trade_Bind();

                //地区分类绑定
                Search_Place_Bind();
			}
		}

        //检查用户权限
        private void Com_UserCheck()
        {
            // All four session values must exist; Response.Redirect ends the request, so the
            // ToString calls below never see a null.
            if(Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            string comSetting = Session["comSetting"].ToString();
            string comTerm = Session["comTerm"].ToString();

            // A second gate: comSetting must contain the substring "11" and comTerm must not be
            // "0", otherwise the error page opens with this page as PrevUrl.
            if(comSetting.IndexOf("11") < 0 || comTerm == "0")      
                Response.Redirect("../Public/Error.aspx?Param=2911&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
        }

        //系统参数(标题)
        private void Sys_Parameter()
        {
            int subid = 0;
            Systems system = new Systems();
            SqlDataReader reader = system.System_Parameter_Title(subid.ToString());

            if(reader != null)
            {
                if(reader["WebState"].ToString() == "False")
                {
                    // Close runs before Response.End because End stops the page and would skip it.
                    Response.Write(reader["CloseInfo"].ToString());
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
        
        //展示显示
        private void PersonShowme_Bind()
        {
            string strSql;
            // At most 20 resumes with Flag, VisitState, cnResume and ShowmeFlag all 1 and a
            // ShowmeEndDate of today or later (DateDiff in days is then zero or negative), newest
            // ShowmeDate first.
            strSql = "Select Top 20 r.Resid,r.Perid,r.CurrentJobType,r.CurrentJob,b.Realname,b.ShowmeAds,b.ShowmeDate From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=1 And r.VisitState=1 And r.cnResume=1 And b.ShowmeFlag=1 And DateDiff(d,ShowmeEndDate,Getdate())<=0 Order By b.ShowmeDate Desc";

            DataView dv;            
            dv = database.ReaderDataView(strSql);
            lit_Person_Showme.DataSource = dv;
            lit_Person_Showme.DataBind();
            dv.Dispose();                        
        }

        //职位类型展开
        protected void Person_Showme_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_CurrentJob = (Label)e.Item.FindControl("lbl_CurrentJob");

                //现任职位
                string fld_CurrentJobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                // Positions 2 and 3 are CurrentJobType and CurrentJob in the select list of
                // PersonShowme_Bind, so both must stay in that order.
                string fld_CurrentJob = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                        
                // Both parts must be non-empty (DBNull prints as empty); the looked-up name is cut
                // to its first 10 characters, so a 14-character name keeps 10.
                if(fld_CurrentJobType != System.DBNull.Value.ToString() && fld_CurrentJob != System.DBNull.Value.ToString())
                {
                    lbl_CurrentJob.Text = systems.System_JobType_Read(fld_CurrentJobType,fld_CurrentJob,"1");
                    if(lbl_CurrentJob.Text.Length > 10)
                        lbl_CurrentJob.Text = lbl_CurrentJob.Text.Substring(0,10);
                }
            }
        }

        //职位类型
        private void Search_JobType_Bind()
        {
            string strSql;
            // Only top-level rows (Parentid 0) with Jid above 1000 are listed, in Orderid order;
            // the place list below filters the same way on Pid.
            strSql = "Select Jid,cnJobName,enJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
  
            DataView dv;            
            dv = database.ReaderDataView(strSql);
            lit_Search_JobType.DataSource = dv;
            lit_Search_JobType.DataBind();
            dv.Dispose();                                
        }

        //行业类型
        private void Search_Trade_Bind()
        {
            string strSql;
            // Every trade row is listed, with no parent filter, in Orderid order.
            strSql = "Select Tid,cnName,enName From [bst_System_Trade] Order By Orderid Asc";
  
            DataView dv;            
            dv = database.ReaderDataView(strSql);
            lit_Search_Trade.DataSource = dv;
            lit_Search_Trade.DataBind();
            dv.Dispose();                                
        }

        //地区类型
        private void Search_Place_Bind()
        {
            string strSql;
            strSql = "Select Pid,cnPlaceName,enPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
  
            DataView dv;            
            dv = database.ReaderDataView(strSql);
            lit_Search_Place.DataSource = dv;
            lit_Search_Place.DataBind();
            dv.Dispose();                                
        }
    }
}
