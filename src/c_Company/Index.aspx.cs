/*
 * Builds the company-area home page for the site whose id is in Session["Subid"]. It stops with
 * the closing notice when the site is off, fills DataLists with recent candidates, featured
 * résumés, contact details, recruitment rooms and ads, and loads the job type, province and trade
 * dropdowns. On every request Page_Load also checks jobtypeid and provinceid. When either is
 * present, Build_JobType or Build_NewWorkPlace replaces the whole response with a plain list of
 * that item and its children. Dropdown change handlers call client functions, and hidden inputs
 * carry the chosen sub values back with the form.
 */
namespace DranoVio.c_Company
{
    using FreeTextBoxControls;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.Security;
    using DranoVio.Components;

    /// <summary>
    /// Summary description for Index
    /// </summary>
    public class Index : System.Web.UI.Page
    {
        /// <summary>
        /// Set by Init_Title from the site parameter row on the first load only, so they stay null
        /// on postbacks.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_WebName2 ;
        /// <summary>
        /// Copied from the session on every load and spliced into the listing queries as the site
        /// filter.
        /// </summary>
        public string pub_Subid ;

        protected DataList lit_Person_Advance ;
        protected DataList lit_Contact ;
        protected DropDownList ddl_JobType ;
        protected DropDownList ddl_JobTypeSub ;
        protected DropDownList ddl_WorkPlaceArea ;
        protected DropDownList ddl_WorkPlaceCity ;
        protected DropDownList ddl_Trade ;
        protected DropDownList ddl_PublishDate ;
        protected HtmlInputHidden hid_JobTypeSub ;
        protected HtmlInputHidden hid_WorkPlaceCity ;
        protected HtmlInputText txt_Key ;
        protected DataList lit_Person_Showme;
        protected DataList lit_Room_New ;
        protected DataList lit_AdsList_90;

        /// <summary>
        /// Helper instances shared by the list loaders and the item-bound handlers.
        /// </summary>
        private Publics           publics  = new Publics() ;
        private DranoVio.Components.Database       database  = new DranoVio.Components.Database() ;
        private Systems           systems  = new Systems() ;

        /// <summary>
        /// JobType 变量
        /// </summary>
        private string P_JobTypeId 
        {
            get 
            {
                // ViewState wins over the request value, and a value missing or empty in both
                // comes back as an empty string, which Page_Load treats as no selection. For
                // example, with nothing in ViewState and ?jobtypeid=12, the getter returns "12".
                if ( ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "" )
                    return ViewState["jobtypeid"].ToString() ;
                else if ( Request["jobtypeid"] != null &&  Request["jobtypeid"].ToString() != "" )
                    return Request["jobtypeid"] ;
                else
                    return "" ;
            }
            set { ViewState["jobtypeid"] = value;}
        }
        /// <summary>
        /// PlaceProvince 变量
        /// </summary>
        private string P_ProvinceId 
        {
            get 
            {
                if ( ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "" )
                    return ViewState["provinceid"].ToString() ;
                else if ( Request["provinceid"] != null &&  Request["provinceid"].ToString() != "" )
                    return Request["provinceid"] ;
                else
                    return "" ;
            }
            set { ViewState["provinceid"] = value;}
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without a site id in the session the visitor goes to the root index page, and
            // Redirect ends the request there.
            if ( Session["Subid"] == null )
                Response.Redirect ("../Index.aspx") ;
            else
            {
                pub_Subid = Session["Subid"].ToString() ;
                if (!Page.IsPostBack)
                {
                    // Init_Title runs first because it may write the closing notice and end the
                    // response before any list query is made; it also sets the pub_Web fields.
                    Init_Title ();
                    //人才库
                    Init_Person_Advance () ;
                    Init_ContactList () ;
                    //秀才库
                    Init_CommendJobList ();
                    //最新招聘会
                    Init_Room_New();
                    Init_AdsList_90();
                    //行业类别
                    Init_Trade () ;

                    //职位类别
                    Init_JobType () ;
                    // Change handlers pass the select element to a client function, and the sub
                    // dropdown copies its chosen value into hid_JobTypeSub through document.Form1,
                    // so the form must stay reachable under that name.
                    ddl_JobType.Attributes.Add ("onchange","XmlPost_JobTypeSub(this);") ;
                    ddl_JobTypeSub.Attributes.Add ("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;") ;
                    //工作地区
                    Init_WorkPlace () ;
                    ddl_WorkPlaceArea.Attributes.Add ("onchange","XmlPost_WorkPlaceCity(this);") ;
                    ddl_WorkPlaceCity.Attributes.Add ("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;") ;
                }
                // Runs on postbacks too. A job type id from ViewState or the request makes
                // Build_JobType write its list and end the response, so nothing after it runs and
                // the page is not rendered. Otherwise the sub dropdown gets a placeholder item
                // whose value is "1000".
                if ( P_JobTypeId != "" )
                    Build_JobType (P_JobTypeId) ;
                else
                    ddl_JobTypeSub.Items.Add (new ListItem ("--职位名称--","1000")) ;

                // Same pattern for provinces, reached only when no job type id was given, since
                // Build_JobType ends the response.
                if ( P_ProvinceId != "" )
                    Build_NewWorkPlace (P_ProvinceId) ;
                else
                    ddl_WorkPlaceCity.Items.Add (new ListItem ("--工作地区--","1000")) ;
            }
        }

        private void Init_Title ()
        {
            Systems sys = new Systems () ;
            SqlDataReader sdrTitle ;
            // When the reader is null, the closing check is skipped and the pub_Web fields stay
            // unset.
            sdrTitle = sys.System_Parameter_Title (pub_Subid) ;
            if ( sdrTitle != null )
            {
                // WebState is compared by its text form, so a false bit column stops the page:
                // CloseInfo is written and Response.End halts the request, which is why the reader
                // is closed first.
                if ( sdrTitle["WebState"].ToString () == "False" )
                {
                    Response.Write (sdrTitle["CloseInfo"].ToString ()) ;
                    sdrTitle.Close () ;
                    Response.End () ;
                }
                pub_WebName = sdrTitle["WebName"].ToString () ;
                pub_WebDomain = sdrTitle["WebDomain"].ToString () ;
                pub_WebName2 = sdrTitle["WebName"].ToString () ;
                // A seven-character name keeps its first five characters, while a name of five or
                // fewer is left whole.
                if ( pub_WebName2.Length > 5 )
                    pub_WebName2 = pub_WebName2.Substring (0,5) ;
                sdrTitle.Close () ;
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler (this.Page_Load);
        }
        #endregion

        /// <summary>
        /// 职位类别
        /// </summary>
        private void Init_JobType ()
        {
            string strSQL ;
            SqlDataReader sdrJobType ;
            // Only top-level job types (Parentid 0) are loaded, in Orderid order. The row whose
            // Jid is 1000 gets the placeholder label but keeps its id as the value.
            strSQL = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc" ;
            sdrJobType = database.ReaderRows (strSQL) ;
            while ( sdrJobType.Read () )
            {
                if ( sdrJobType["Jid"].ToString () == "1000" )
                     ddl_JobType.Items.Add (new ListItem ("--职能名称--",sdrJobType["Jid"].ToString ()) ) ;
                else
                     ddl_JobType.Items.Add (new ListItem (sdrJobType["cnJobName"].ToString () ,sdrJobType["Jid"].ToString () ) );
            }
            // ReaderRows hands back an open reader, so the caller closes it after the loop.
            sdrJobType.Close () ;
        }

        private void Build_JobType (string p_JobTypeId )
        {
            string strResponse = "" ;
            string tmpSQL ;
            DataSet tmpDataSet ;
            int i ;
            int jobTypeId ;
            // A non-numeric id ends the response with an empty body, and only the parsed integer,
            // formatted again, reaches the SQL text.
            if ( !int.TryParse (p_JobTypeId ,out jobTypeId) )
            {
                Response.End () ;
                return ;
            }
            // Fetches the chosen type and its direct children. For a top-level type the parent row
            // sorts first, because its Parentid is 0 while its children carry the parent's id.
            tmpSQL = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + jobTypeId.ToString () + " or Parentid=" + jobTypeId.ToString () + " Order By Parentid Asc,Orderid Asc" ;
            tmpDataSet = new DataSet () ;
            tmpDataSet = database.ReaderDataSet (tmpSQL) ;
            if ( tmpDataSet.Tables [0].Rows.Count != 0 ) 
            {
                // The first row is written as id|name and every later row as id|- name, each
                // behind a comma that Substring(1) then strips. For example, type 12 IT with
                // children 13 Dev and 14 QA gives "12|IT,13|- Dev,14|- QA". No rows leaves an
                // empty body.
                strResponse = strResponse + "," + tmpDataSet.Tables [0].Rows [0] [0].ToString () + "|" + tmpDataSet.Tables [0].Rows [0] [1].ToString () ;
                for ( i=1 ; i < tmpDataSet.Tables [0].Rows.Count ; i ++ )
                {
                    strResponse = strResponse  + "," + tmpDataSet.Tables [0].Rows [i] [0].ToString () + "|- " + tmpDataSet.Tables [0].Rows [i] [1].ToString () ;
                }
                strResponse = strResponse.Substring (1) ;
            }

            // Ending here keeps the page markup out of the response, so the body holds only the
            // list.
            Response.Write (strResponse) ;
            Response.End () ;
        }

        /// <summary>
        /// 工作地区
        /// </summary>
        private void Init_WorkPlace ()
        {
            string strSQL ;
            SqlDataReader sdrWorkPlace ;
            // Top-level places (Parentid 0) are loaded in Orderid order, with the Pid 1000 row
            // shown as the placeholder label.
            strSQL = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc" ;
            sdrWorkPlace = database.ReaderRows (strSQL) ;
            while ( sdrWorkPlace.Read () )
            {
                if ( sdrWorkPlace["Pid"].ToString () == "1000" )
                     ddl_WorkPlaceArea.Items.Add (new ListItem ("--工作省份--",sdrWorkPlace["Pid"].ToString ()) ) ;
                else
                     ddl_WorkPlaceArea.Items.Add (new ListItem (sdrWorkPlace["cnPlaceName"].ToString () ,sdrWorkPlace["Pid"].ToString () ) );
            }
            sdrWorkPlace.Close () ;
        }

        private void Build_NewWorkPlace (string p_ProvinceId )
        {
            string strResponse = "" ;
            string tmpSQL ;
            DataSet tmpDataSet ;
            int i ;
            int provinceId ;
            // Same guard as Build_JobType: a non-numeric province id ends the response empty.
            if ( !int.TryParse (p_ProvinceId ,out provinceId) )
            {
                Response.End () ;
                return ;
            }
            // Returns the province and its cities in the same id|name, id|- name list as
            // Build_JobType, then ends the response.
            tmpSQL = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + provinceId.ToString () + " or Parentid=" + provinceId.ToString () + " Order By Parentid Asc,Orderid Asc" ;
            tmpDataSet = new DataSet () ;
            tmpDataSet = database.ReaderDataSet (tmpSQL) ;
            if ( tmpDataSet.Tables [0].Rows.Count != 0 ) 
            {
                strResponse = strResponse + "," + tmpDataSet.Tables [0].Rows [0] [0].ToString () + "|" + tmpDataSet.Tables [0].Rows [0] [1].ToString () ;
                for ( i=1 ; i < tmpDataSet.Tables [0].Rows.Count ; i ++ )
                {
                    strResponse = strResponse  + "," + tmpDataSet.Tables [0].Rows [i] [0].ToString () + "|- " + tmpDataSet.Tables [0].Rows [i] [1].ToString () ;
                }
                strResponse = strResponse.Substring (1) ;
            }

            Response.Write (strResponse) ;
            Response.End () ;
        }

        protected void Person_Showme_ItemDataBound (object sender , DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only data items are filled.
			if ( ( e.Item.ItemType == ListItemType.Item ) || ( e.Item.ItemType == ListItemType.AlternatingItem) )
			{
                Label lbl_Sex = (Label) e.Item.FindControl ("lbl_Sex") ;
                Label lbl_Degree = (Label) e.Item.FindControl ("lbl_Degree") ;
                Label lbl_CurrentJob = (Label) e.Item.FindControl ("lbl_CurrentJob") ;
                // Columns are read by position from the Init_CommendJobList query: 2 is
                // CurrentJobType, 3 CurrentJob, 5 Sex and 6 Degree. Changing that SELECT's column
                // order shifts these values.
                string Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string JobTypeId = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                string JobTypeSubId = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                
                lbl_Sex.Text = publics.Person_Sex (Sex) ;
                lbl_Degree.Text = systems.System_Degree_Read (Degree,"1") ;
                // A NULL column converts to the same text as DBNull.Value, so the job label is
                // filled only when both job ids are present; otherwise it is left as it was.
                if ( JobTypeId != System.DBNull.Value.ToString () && JobTypeSubId != System.DBNull.Value.ToString () )
                    lbl_CurrentJob.Text = systems.System_JobType_Read (JobTypeId,JobTypeSubId,"1") ;
            }
        }

        /// <summary>
        /// 人才库
        /// </summary>
        private void Init_Person_Advance ()
        {
            string strSQL ,p_Subid ;
            p_Subid = pub_Subid ;
            // Loads the 20 most recently updated entries with Flag 1 whose account belongs to this
            // site. Column 3 is WishJob, which Person_Advance_ItemDataBound reads by position.
            strSQL = "Select Top 20 d.Advid,a.Perid,b.RealName,d.WishJob,d.UpdateDate From [bst_Person_Advance] As d " ;
            strSQL += "Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Inner Join [bst_Person_Basic] As b On d.Perid=b.Perid " ;
            strSQL += "Where a.Subid=" + p_Subid + " And d.Flag=1 Order By d.UpdateDate Desc" ;
            DataView myDataView =  database.ReaderDataView(strSQL);
            this.lit_Person_Advance.DataSource = myDataView;
            this.lit_Person_Advance.DataBind();
            myDataView.Dispose();
        }

        protected void Person_Advance_ItemDataBound (object sender , DataListItemEventArgs e)
		{
			if ( ( e.Item.ItemType == ListItemType.Item ) || ( e.Item.ItemType == ListItemType.AlternatingItem) )
			{
                Label lbl_WishJob = (Label) e.Item.FindControl ("lbl_WishJob") ;
                // Read by position: index 3 is WishJob in the Init_Person_Advance column list, and
                // a NULL or empty value leaves the label untouched.
                string WishJob = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string [] Strs ,Jid ;
                if ( WishJob != System.DBNull.Value.ToString () && WishJob.Length > 0 )
                {
                    // WishJob holds |-separated entries of the form type-subtype, and only the
                    // first is shown. For example, "12-34|15-40" passes 12 and 34 to
                    // System_JobType_Read, and the text is then cut to 11 characters.
                    Strs = WishJob.Split ("|".ToCharArray());
                    Jid = Strs [0].Split ("-".ToCharArray()) ;
                    lbl_WishJob.Text = systems.System_JobType_Read (Jid [0],Jid [1] ,"1");
                    if ( lbl_WishJob.Text.Length > 11 )
                        lbl_WishJob.Text = lbl_WishJob.Text.Substring(0,11);
                }
            }
        }


        private void Init_ContactList ()
        {
            string strSQL ,p_Subid ;
            p_Subid = pub_Subid ;
            // The phone, fax and email of this site's parameter row feed the contact list.
            strSQL = "Select Phone,Fax,Email From [bst_System_Parameter] Where Subid=" + p_Subid.ToString () ;
            DataView myDataView =  database.ReaderDataView(strSQL);
            this.lit_Contact.DataSource = myDataView;
            this.lit_Contact.DataBind();
            myDataView.Dispose();
        }

        /// <summary>
        /// 最新简历/秀才库
        /// </summary>
        private void Init_CommendJobList ()
        {
            string strSQL ,p_Subid;
            p_Subid = pub_Subid ;
            strSQL = "Select Top 10 r.Resid,r.Perid,r.CurrentJobType,r.CurrentJob,b.Realname,b.Sex,b.Degree,b.ShowmeAds,b.ShowmeDate From [bst_Person_Resume] As r ";
            strSQL += "Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid " ;
            // Loads up to 10 résumés of this site's users that pass Flag, VisitState, cnResume and
            // ShowmeFlag and whose ShowmeEndDate is today or later (a day difference of zero or
            // less), newest ShowmeDate first.
            strSQL += "Where a.Subid=" + p_Subid + " And r.Flag=1 And r.VisitState=1 And r.cnResume=1 And b.ShowmeFlag=1 And DateDiff(d,ShowmeEndDate,Getdate())<=0 Order By b.ShowmeDate Desc" ;
            DataView myDataView =  database.ReaderDataView(strSQL);
            this.lit_Person_Showme.DataSource = myDataView;
            this.lit_Person_Showme.DataBind();
            myDataView.Dispose();
        }

        private void Init_AdsList_90 ()
        {
            string strSQL ,strColumn1;
            // The Subid filter is fixed at 0 rather than this site's id, so the ad set does not
            // depend on the session's site.
            strColumn1 = "0" ;
            // Loads at most 40 ads sized 90 by 31 for Pageid 4 whose run has begun and not yet
            // ended, counted in whole days, in Orderid order.
            strSQL = "Select Top 40 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=4 And AdWidth=90 And AdHeight=31 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + strColumn1 + " Order By Orderid Asc" ;
            DataView myDataView =  database.ReaderDataView(strSQL);
            this.lit_AdsList_90.DataSource = myDataView;
            this.lit_AdsList_90.DataBind();
            myDataView.Dispose();
        }

        /// <summary>
        /// 最新招聘会
        /// </summary>
        private void Init_Room_New()
        {
            string strSQL, strcolumn1;
            strcolumn1 = pub_Subid;

            // Loads the 8 most recently updated rooms with Flag 1 for this site. Room and company
            // names are cut in SQL to 16 and 18 characters.
            strSQL = "Select top 8 Mid,Comid,Jobid,Left(RoomName,16) As RoomName,Left(CompanyName,18) As CompanyName,BeginTime,UpdateDate From [bsv_Video_Room_List] Where Flag=1 And Subid=" + strcolumn1 + " Order By UpdateDate Desc";

            DataView myDataView = database.ReaderDataView(strSQL);
            this.lit_Room_New.DataSource = myDataView;
            this.lit_Room_New.DataBind();
            myDataView.Dispose();
        }

        /// <summary>
        /// 行业类别
        /// </summary>
        private void Init_Trade ()
        {
            string strSQL ;
            SqlDataReader sdrTrade ;
            // Every trade is loaded in Orderid order; unlike job types and places, there is no
            // placeholder row.
            strSQL = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc" ;
            sdrTrade = database.ReaderRows (strSQL) ;
            while ( sdrTrade.Read () )
            {
                ddl_Trade.Items.Add ( new ListItem ( sdrTrade["cnName"].ToString () , sdrTrade["TID"].ToString () ) ) ;
            }
            sdrTrade.Close ();
        }

    }
}
