/*
 * Builds a section landing page that combines search drop-downs, one top banner ad and the newest
 * published entries from bst_Person_Plurality. Page_Load needs a section id in the session. On the
 * first request only, it reads site settings, fills the job-type and work-place lists, binds the
 * ad and binds the entry list, in that order. The ad and entry queries are filtered by the section
 * id. Person_ItemDataBound turns each entry's sex, degree, work place and job-type codes into
 * display text.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Plurality
{
	/// <summary>
	/// Company 的摘要说明。
	/// </summary>
	public class Company : System.Web.UI.Page
	{
        public string pub_WebName = "";    //网站名称
        public string pub_Subid = "";      //栏目标识  
        /// <summary>
        /// Set from the WebDomain column in SystemPar_Init.
        /// </summary>
        public string pub_WebDomain = "";  //虚拟目录	
        private Publics publics = new Publics();
        private Systems systems = new Systems();
        private Database database = new Database();
        protected DataList lit_Person;
        protected DropDownList ddl_JobType;
        protected DropDownList ddl_PublishDate;
        protected TextBox txt_Key;
        protected DropDownList ddl_WorkPlace;
        protected DataList lit_AdsList_770;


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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

        private void Page_Load(object sender, EventArgs e)
        {
            // The redirect ends the response, so Subid is read only when it exists.
            if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
            pub_Subid = Session["Subid"].ToString(); //栏目标识

            if (!Page.IsPostBack)
            {
                // Settings come first, so a closed site ends the response before any list or ad
                // query runs.
                SystemPar_Init();    //系统参数
                this.Get_JobType();
                this.Get_WorkPlace();
                this.Get_Ad_770();
                this.Get_Data();
            }
        }

        //系统参数
        private void SystemPar_Init()
        {
            Systems systems = new Systems();
            SqlDataReader r = systems.System_Parameter_Title(this.pub_Subid);
            if (r != null)
            {
                if (r["WebState"].ToString()=="False")
                {
                    Response.Write(r["CloseInfo"].ToString());
                    r.Close();
                    Response.End();
                }
                this.pub_WebName = r["WebName"].ToString();
                this.pub_WebDomain = r["WebDomain"].ToString();
                r.Close();
            }
        }

        #region 读取职位类别
        private void Get_JobType()
        {            
            //职位类别列表            
            SqlDataReader dr=database.ReaderRows("Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc");
            while (dr.Read())
            {                
                // Each item shows cnName and carries Mid as its value, in Orderid order, after any
                // items declared in the markup.
                ddl_JobType.Items.Add(new ListItem(dr["cnName"].ToString(),dr["Mid"].ToString()));
	        }
            dr.Close();
        }
        #endregion

        #region 读取地区
        private void Get_WorkPlace()
        {
            //工作地区
            SqlDataReader dr = database.ReaderRows("Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc");            
            while (dr.Read())
            {                
                // Only top-level places (Parentid=0) with Pid above 1000 are listed. The item
                // value is the Pid.
                ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
            }
            dr.Close();
        }
        #endregion

        #region 读取页面广告
        //顶部图片广告
        private void Get_Ad_770()
        {
            string Subid = pub_Subid;
            // Picks at most one ad: page 10, exactly 770 by 90, with today between BeginDate and
            // EndDate inclusive, for this section. The lowest Orderid wins.
            string strSql = "Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=10 And AdWidth=770 And AdHeight=90 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + Subid + " Order By Orderid Asc";
            DataView myView = database.ReaderDataView(strSql);
            lit_AdsList_770.DataSource = myView;
            lit_AdsList_770.DataBind();
            myView.Dispose();
        }        
        #endregion 

        #region 读取曝光简历
        private void Get_Data()
        {
            string Subid = pub_Subid;
            // Takes up to 15 entries with Flag=1 whose account belongs to this section. An entry
            // qualifies if ValidityDays is 0 or its age in days is at most ValidityDays. Newest
            // UpdateDate comes first, and JobName is cut to 16 characters.
            string strSql = "Select Top 15 p.Pluid,a.Perid,a.Username,b.RealName,b.Sex,b.Degree,Left(p.JobName,16) As JobName,p.WorkPlace,p.JobProperty,p.CreateDate,p.UpdateDate From [bst_Person_Plurality] As p Inner Join [bst_Person_Account] As a On p.Perid=a.Perid Inner Join [bst_Person_Basic] As b On p.Perid=b.Perid Where a.Subid=" + Subid + " And p.Flag=1 And (p.ValidityDays=0 or DateDiff(d,p.CreateDate,Getdate())<=p.ValidityDays) Order By p.UpdateDate Desc";
            DataView myView = database.ReaderDataView(strSql);
            lit_Person.DataSource = myView;
            lit_Person.DataBind();
            myView.Dispose();
        }

        /// <summary>
        /// Positions 4, 5, 7 and 8 match Sex, Degree, WorkPlace and JobProperty in Get_Data's
        /// select list, so that list's order must not change.
        /// </summary>
        protected void Person_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                Label lbl_JobProperty = (Label)e.Item.FindControl("lbl_JobProperty");

                string Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string WorkPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string JobProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

                lbl_Sex.Text = publics.Person_Sex(Sex);
                lbl_Degree.Text = systems.System_Degree_Read(Degree, "1");
                // The whole value is split on '-' and both parts are trimmed. For example, "A - B"
                // passes A and B. The value therefore needs a '-' whenever it is non-empty.
                if (WorkPlace.Length > 0)
                {
                    string[] strZone = WorkPlace.Split(Convert.ToChar("-"));
                    lbl_WorkPlace.Text = systems.System_Place_Read(strZone[0].Trim(), strZone[1].Trim(), "1");  // 格式化地区
                }
                lbl_JobProperty.Text = publics.Plurality_JobProperty(JobProperty);
            }
        }
        #endregion
    }
}
