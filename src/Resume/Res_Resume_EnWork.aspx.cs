/*
 * Lets a logged-in person list, add, edit and delete the English-language (language code 2)
 * work-experience entries of one resume. On the first request, Page_Load checks the session and
 * site state, binds the entry list, fills the date and trade dropdowns, and then lets FormSubmit
 * pick a mode from the Action query value: "delete" removes an entry and redirects, "update" loads
 * one entry into the edit panel, and anything else shows the add panel. On postback, the two
 * button handlers read Resid and Mid from the request again and the person from the session, then
 * check the dates unless the end year is "0". They save through resumeDB and, on success, refresh
 * the resume's timestamps and flags, rebuild the HTML resume and redirect back to the page with
 * only Resid. Resid and the session values Perid and perUsername are the state that ties all these
 * steps together.
 */
using System; 
using System.Data; 
using System.Data.SqlClient; 
using System.Text.RegularExpressions; 
using System.Security.Cryptography; 
using System.Web; 
using System.Web.UI; 
using System.Web.UI.WebControls; 
using System.Web.UI.HtmlControls; 
using DranoVio.Components; 

namespace DranoVio.Resume
{
    /// <summary>
    /// 工作经历
    /// </summary>
    public class Res_Resume_EnWork : System.Web.UI.Page
    {
        #region 成员定义

        // 类定义
        private Publics           publics = new Publics();
        /// <summary>
        /// Runs the raw SQL strings this page builds itself; resumeDB handles the add, read,
        /// update, delete and list calls for work entries.
        /// </summary>
        private Database          database = new Database();
        private Systems           systems = new Systems();
        private ResumeDB          resumeDB = new ResumeDB();
 
        // 控件定义
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Button btn_Update;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.Label lbl_wDateValid;
        protected System.Web.UI.WebControls.Label lbl_DateValid;
        protected System.Web.UI.WebControls.Label lbl_Error2;
        protected System.Web.UI.WebControls.DropDownList ddl_wBeginYear;
        protected System.Web.UI.WebControls.DropDownList ddl_wBeginMonth;
        protected System.Web.UI.WebControls.DropDownList ddl_wEndYear;
        protected System.Web.UI.WebControls.DropDownList ddl_wEndMonth;
        protected System.Web.UI.WebControls.DropDownList ddl_CompanyTrade;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_wBeginYear;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_wBeginMonth;
        protected System.Web.UI.WebControls.TextBox txt_CompanyName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CompanyName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CompanyTrade;
        protected System.Web.UI.WebControls.DropDownList ddl_CompanyProperty;
        protected System.Web.UI.WebControls.DropDownList ddl_CompanyEmployee;
        protected System.Web.UI.WebControls.TextBox txt_WorkPlace;
        protected System.Web.UI.WebControls.TextBox txt_Department;
        protected System.Web.UI.WebControls.TextBox txt_JobName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobName;
        protected System.Web.UI.WebControls.TextBox txt_JobDesc;
        protected System.Web.UI.WebControls.TextBox txt_LeaveReason;
        protected System.Web.UI.WebControls.DataList lit_MyWork;
        protected System.Web.UI.WebControls.Panel pan_Add;
        protected System.Web.UI.WebControls.Panel pan_Update;
        protected System.Web.UI.WebControls.Label lbl_Operate;
        /// <summary>
        /// Set by Public_Init from the WebName column, which runs on the first request only, so on
        /// postbacks this keeps its default null.
        /// </summary>
        public string pub_WebName;
        #endregion

        #region 窗体载入

        /// <summary>
        /// All setup runs only on the first request; postbacks keep list items and labels from view
        /// state and do their work in the button handlers.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack) 
            {

            	// Runs first so a missing login redirects before any database work.
            	// Response.Redirect(string) ends the response, so nothing after it runs.
            	Page_Check();

                // 参数初始化
                Public_Init();

                // 列表显示
                DataList_List();

                // 下拉列表初始化
                DropDownList_Init();

                // 下拉列表初始化
                DropDownList_Trade();

                // 表单状态处理
                FormSubmit();
            }
        }
        #endregion

        #region Web 窗体设计器生成的代码

        /// <summary>
        /// Hooks Page_Load to the Load event before the base class raises its own Init handling.
        /// </summary>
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

        #region 表单状态处理

        private void DropDownList_Init()
        {
            // Years run from the current year Y down to Y-70, newest first. Both ends are
            // inclusive, so each year list gains 71 items, with text and value equal.
            int iBeginYear = System.Convert.ToInt32(System.DateTime.Now.Year.ToString()) - 70;
            int iEndYear = System.Convert.ToInt32(System.DateTime.Now.Year.ToString());
            for (int i = iEndYear; i >= iBeginYear; i--)
            {
                this.ddl_wBeginYear.Items.Add(new ListItem(i.ToString(),i.ToString())); 
                this.ddl_wEndYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
            }
            // Months 1 to 12 are added with value equal to text, so a stored month number can be
            // selected directly by SelectedValue.
            for (int i = 1; i <= 12; i++) 
            {
                this.ddl_wBeginMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
                this.ddl_wEndMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
            }
        }

        private void DropDownList_Trade()
        {
        	// Each trade item shows enName and carries TID as its value, in Orderid order. Items
        	// are appended after any that the list already has.
        	string strSQL="Select TID,enName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr = database.ReaderRows(strSQL);
			while (dr.Read()) 
			{
				ddl_CompanyTrade.Items.Add(new ListItem(dr["enName"].ToString(),dr["TID"].ToString())); 	
			}
			// The reader is closed only after the loop has read every row.
			dr.Close();
	    }
	    
        #endregion

        #region 公共参数处理

        private void Page_Check()
        {  
            string strResid="0";
            // Here Resid is only carried into the login return URL, so it is not reduced to "0"
            // when it contains non-digits.
            if((Request.Params["Resid"]!=null)&&(Request.Params["Resid"].ToString()!="")) {strResid=publics.ReplaceString(Request.Params["Resid"].ToString());}           
			// Both session keys must be present. If either is missing, the visitor is sent to the
			// login page with this page and Resid as the return address.
			if (Session["Perid"]==null || Session["perUsername"]==null) {Response.Redirect("../Person/Login.aspx" + "?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString()); }

        }

        private void Public_Init()
        {
	    	int    Tid = 0;
			Systems   Sys_Info = new Systems();
			// The site parameters are looked up with the key "0" from Tid.
			SqlDataReader drWeb = Sys_Info.System_Parameter_Title(Tid.ToString());
			// When no reader comes back, nothing is checked and pub_WebName stays null.
			if (drWeb!=null)
			{
				// A boolean column read through ToString gives "False", which marks the site as
				// closed. In that case the close message is written and Response.End stops the
				// page, so the WebName line below is never reached.
				if (drWeb["WebState"].ToString()=="False") 
				{
					Response.Write(drWeb["CloseInfo"].ToString());
					drWeb.Close();
					Response.End();
				}
				pub_WebName=drWeb["WebName"].ToString();		
				drWeb.Close();
			}
        }
        #endregion

        #region 表单状态处理

        /// <summary>
        /// Chooses the page mode from the Action query value and, for delete, does the whole delete
        /// and redirect here, after checking that the resume belongs to the session's person.
        /// </summary>
        private void FormSubmit()
        {  
            string Tid="0";
            string strSQL="";
            string strAction="";
            string strResid="0";
            string strMid="0";

            string strPerid;
            string strPerusername;

            if((Request.Params["Resid"]!=null)&&(Request.Params["Resid"].ToString()!="")) {strResid=publics.ReplaceString(Request.Params["Resid"].ToString());}
            // Any value that is not all digits is reset, so "12a" becomes "0" before it is put
            // into SQL.
            if (!Regex.IsMatch(strResid,"^[0-9]+$")) {strResid="0";}
            if((Request.Params["Mid"]!=null)&&(Request.Params["Mid"].ToString()!="")) {strMid=publics.ReplaceString(Request.Params["Mid"].ToString());}
            if (!Regex.IsMatch(strMid,"^[0-9]+$")) {strMid="0";}
            // Action is only compared with the literals "delete" and "update". A missing or
            // unknown value falls through to add mode.
            if(Request.Params["Action"]!=null) {strAction=Request.Params["Action"].ToString();}

			// This method reads Perid and perUsername from the session just below, so it repeats
			// the login check before those reads.
			if (Session["Perid"]==null || Session["perUsername"]==null) {Response.Redirect("../Person/Login.aspx" + "?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString()); }
            strPerid = Session["Perid"].ToString();
            strPerusername = Session["perUsername"].ToString();          

            // 检查该用户是否是简历所有者 
            string strExits; 
            // Ownership check: the resume row must match both the session's Perid and the
            // requested Resid. If ReaderFlag finds nothing, the visitor goes to the error page
            // with code 1001, and neither delete nor update mode is reached.
            strSQL="Select Resid From [bst_Person_Resume] Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
            if (!(database.ReaderFlag(strSQL)))
            {
                Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
                Response.End();
            }        

            // 检索
            if (strAction=="delete")
            {
                // Delete is scoped by Perid, Resid and Mid. Only a return of "1" triggers the
                // follow-up updates below.
                strExits = resumeDB.Person_Work_Delete(strPerid,strResid,strMid);
                if (strExits=="1")
                {

                    // After a delete, checks whether any English (Lang=2) entry is left. If none
                    // is, EnStateWork drops to 0 and EnResumeLevel is recomputed as the sum of the
                    // five section flags, so flags 1,1,1,1 plus the new 0 give a level of 4.
                    strSQL="Select Mid From [bst_Person_Work] Where Lang=2 And Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                    if (!(database.ReaderFlag(strSQL)))
                    {
                        strSQL="Update [bst_Person_Resume] Set EnStateWork=0 Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                        database.UpdateData(strSQL);
                        strSQL="Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                        database.UpdateData(strSQL);
                    }
                    // The timestamps are refreshed after every delete that returned "1", whether
                    // or not the section became empty.
                    strSQL="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                    database.UpdateData(strSQL); 
                    strSQL="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + strPerid.ToString();
                    database.UpdateData(strSQL);
                    // Rebuilds the HTML form of the resume after its data has changed.
                    string strInfo = resumeDB.Build_HtmlResume(strPerid,strResid,Tid);
                }
                // Runs whether or not the delete succeeded. Dropping Action reloads the page in
                // add mode with a fresh list.
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString());
            }
            else if (strAction=="update")
            {
               
                pan_Add.Visible=false;
                pan_Update.Visible=true;
                lbl_Operate.Text="Edit Work Experience";
                // The entry is read by Perid, Resid and Mid. If no row comes back, the edit panel
                // still shows, but with empty fields.
                SqlDataReader dr = resumeDB.Person_Work_Read(strPerid,strResid,strMid);
                if(dr.Read())
                {
                    string wBeginYear=dr["BeginYear"].ToString();
                    string wBeginMonth=dr["BeginMonth"].ToString();
                    string wEndYear=dr["EndYear"].ToString();
                    string wEndMonth=dr["EndMonth"].ToString();
                    string wCompanyTrade=dr["CompanyTrade"].ToString();
                    string wCompanyProperty=dr["CompanyProperty"].ToString();
                    string wCompanyEmployee=dr["CompanyEmployee"].ToString();
                  
                    // DBNull.Value.ToString() is the empty string, so a null or empty column
                    // leaves the dropdown's current selection in place.
                    if (wBeginYear!=System.DBNull.Value.ToString()) ddl_wBeginYear.SelectedValue=wBeginYear;
                    if (wBeginMonth!=System.DBNull.Value.ToString()) ddl_wBeginMonth.SelectedValue=wBeginMonth;
                    if (wEndYear!=System.DBNull.Value.ToString()) ddl_wEndYear.SelectedValue=wEndYear;
                    if (wEndMonth!=System.DBNull.Value.ToString()) ddl_wEndMonth.SelectedValue=wEndMonth;
                    
                    if (wCompanyTrade!=System.DBNull.Value.ToString()) ddl_CompanyTrade.SelectedValue=wCompanyTrade;
                    if (wCompanyProperty!=System.DBNull.Value.ToString()) ddl_CompanyProperty.SelectedValue=wCompanyProperty;
                    if (wCompanyEmployee!=System.DBNull.Value.ToString()) ddl_CompanyEmployee.SelectedValue=wCompanyEmployee;
                    
                    txt_CompanyName.Text=dr["CompanyName"].ToString();
                    txt_WorkPlace.Text=dr["WorkPlace"].ToString();
                    txt_Department.Text=dr["Department"].ToString();
                    txt_JobName.Text=dr["JobName"].ToString();
                    txt_JobDesc.Text=dr["JobDesc"].ToString();
                    txt_LeaveReason.Text=dr["LeaveReason"].ToString();           
                }   
                dr.Close();
            
            }
            else
            {
                // Default mode when Action is neither "delete" nor "update".
                pan_Add.Visible=true;
                pan_Update.Visible=false;
                lbl_Operate.Text="Add Work Experience";
            }      
        }    

        #endregion

       
        #region 列表显示

        /// <summary>
        /// Binds the resume's English entries to the list. It redirects to login when there is no
        /// session, and reduces a non-digit Resid to "0".
        /// </summary>
        private void DataList_List()
        {
            string strResid="0";
	    	if((Request.Params["Resid"]!=null)&&(Request.Params["Resid"].ToString()!="")) {strResid=publics.ReplaceString(Request.Params["Resid"].ToString());}
	    	if (!Regex.IsMatch(strResid,"^[0-9]+$")) {strResid="0";}
			if (Session["Perid"]==null || Session["perUsername"]==null) {Response.Redirect("../Person/Login.aspx" + "?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString()); }
	    	string strPerid=Session["Perid"].ToString();
	    	// "2" selects English entries, the same language code as Lang=2 in FormSubmit and
	    	// strState in btn_Submit_Click.
	    	DataView dst = resumeDB.Person_Work_List(strPerid,strResid,"2");
            lit_MyWork.DataSource = dst;
            lit_MyWork.DataBind();
            // DataBind has already built the list items, so the view can be disposed here.
            dst.Dispose();
        }

        /// <summary>
        /// 显示行
        /// </summary>
        protected void lit_MyWork_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Only data rows are filled; header, footer and separator items are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Orderid = (Label) e.Item.FindControl("lbl_Orderid");
                Label lbl_Date = (Label) e.Item.FindControl("lbl_Date");
                // Columns are read by position, so indexes 3 to 6 must stay begin year, begin
                // month, end year and end month in the list query's column order. Reordering that
                // query would show the wrong values.
                string wBeginYear = ((DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString();
                string wBeginMonth = ((DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString();
                string wEndYear = ((DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString();
                string wEndMonth = ((DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();
                // ItemIndex is zero-based, so the first row is numbered 1.
                lbl_Orderid.Text=System.Convert.ToString(e.Item.ItemIndex+1);
                lbl_Date.Text=wBeginYear + "/" + wBeginMonth + " - ";
                // An end year of "0" means the job is ongoing. With begin year Y, month 3 and end
                // year 0, the label reads "Y/3 - Present"; with end year Z and month 7, it reads
                // "Y/3 - Z/7".
                if(wEndYear=="0") lbl_Date.Text += "Present";
                else lbl_Date.Text += wEndYear + "/" + wEndMonth + "";      
            }   
        }   

        #endregion


        #region Button事件

        /// <summary>
        /// Adds a new English work entry from the add panel.
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
           
            string Tid="0";
            string strExits;         
            string strResid="0";
            // Language code stored with the new entry; "2" is English, matching the list and
            // delete queries.
            string strState="2";// 2.简历语言-英文

            string strPerid;
            string strPerusername;

            string strSQL;

	    	if((Request.Params["Resid"]!=null)&&(Request.Params["Resid"].ToString()!="")) {strResid=publics.ReplaceString(Request.Params["Resid"].ToString());}
	    	if (!Regex.IsMatch(strResid,"^[0-9]+$")) {strResid="0";}
			if (Session["Perid"]==null || Session["perUsername"]==null) {Response.Redirect("../Person/Login.aspx" + "?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString()); }

		 
            strPerid = Session["Perid"].ToString();
            strPerusername = Session["perUsername"].ToString();

            string wBeginYear=publics.ReplaceString(this.ddl_wBeginYear.SelectedValue.ToString());
            string wBeginMonth=publics.ReplaceString(this.ddl_wBeginMonth.SelectedValue.ToString());
            string wEndYear=publics.ReplaceString(this.ddl_wEndYear.SelectedValue.ToString());
            string wEndMonth=publics.ReplaceString(this.ddl_wEndMonth.SelectedValue.ToString());
            string wCompanyName=publics.ReplaceString(this.txt_CompanyName.Text.ToString());
            string wCompanyTrade=publics.ReplaceString(this.ddl_CompanyTrade.SelectedValue.ToString());
            string wCompanyProperty=publics.ReplaceString(this.ddl_CompanyProperty.SelectedValue.ToString());
            string wCompanyEmployee=publics.ReplaceString(this.ddl_CompanyEmployee.SelectedValue.ToString());
            string wWorkPlace=publics.ReplaceString(this.txt_WorkPlace.Text.ToString());
            string wDepartment=publics.ReplaceString(this.txt_Department.Text.ToString());
            string wJobName=publics.ReplaceString(this.txt_JobName.Text.ToString());
            // The job description goes through ReplaceRichString, while every other field uses
            // ReplaceString.
            string wJobDesc=publics.ReplaceRichString(this.txt_JobDesc.Text.ToString());
            string wLeaveReason=publics.ReplaceString(this.txt_LeaveReason.Text.ToString());

            // End year "0" skips the date check, since an ongoing job has no end date. Otherwise
            // all four values are converted to integers and checked for begin before end. On
            // failure only the message is set, nothing is saved, and the form is shown again.
            if(wEndYear!="0") {
                    if(!(publics.BeginAndEndDate_Validator(System.Convert.ToInt32(wBeginYear),System.Convert.ToInt32(wBeginMonth),System.Convert.ToInt32(wEndYear),System.Convert.ToInt32(wEndMonth)))) {
                            lbl_DateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";
                    }
                    else {
                            // 添加
                            strExits = resumeDB.Person_Work_Add(strPerid,strPerusername,strResid,wBeginYear,wBeginMonth,wEndYear,wEndMonth,wCompanyName,wCompanyTrade,wCompanyProperty,wCompanyEmployee,wWorkPlace,wDepartment,wJobName,wJobDesc,wLeaveReason,strState);
                            // Person_Work_Add returns "0" on failure, and that shows the save
                            // error in the add panel. Any other value counts as saved.
                            if (strExits!="0")
                            {
                                // EnStateWork must be set to 1 before EnResumeLevel is summed, so
                                // the new flag is counted: five flags of 1 give a level of 5.
                                strSQL="Update [bst_Person_Resume] Set EnStateWork=1,UpdateDate=Getdate() Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                                database.UpdateData(strSQL);
                                strSQL="Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                                database.UpdateData(strSQL);
                                strSQL="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + strPerid.ToString();
                                database.UpdateData(strSQL);
                                string strInfo = resumeDB.Build_HtmlResume(strPerid,strResid,Tid);
                                // The redirect drops Action, so the page reloads in add mode with
                                // the new entry in the list.
                                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString());
                            }
                            else lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";           
                    }			
	    	}
	    	else {
                            // 添加
                            strExits = resumeDB.Person_Work_Add(strPerid,strPerusername,strResid,wBeginYear,wBeginMonth,wEndYear,wEndMonth,wCompanyName,wCompanyTrade,wCompanyProperty,wCompanyEmployee,wWorkPlace,wDepartment,wJobName,wJobDesc,wLeaveReason,strState);
                            // The ongoing-job branch runs the same save steps as above, without
                            // the date check.
                            if (strExits!="0")
                            {
                                strSQL="Update [bst_Person_Resume] Set EnStateWork=1,UpdateDate=Getdate() Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                                database.UpdateData(strSQL);
                                strSQL="Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                                database.UpdateData(strSQL);
                                strSQL="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + strPerid.ToString();
                                database.UpdateData(strSQL);
                                string strInfo = resumeDB.Build_HtmlResume(strPerid,strResid,Tid);
                                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString());
                            }
                            else lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
            }
        }

        /// <summary>
        /// Saves changes to the entry named by Mid from the edit panel. Unlike an add, it leaves
        /// EnStateWork and EnResumeLevel alone, because the number of entries does not change.
        /// </summary>
        protected void btn_Update_Click(object sender, System.EventArgs e)
        {
            string Tid="0";
            string strExits;         
            string strResid="0";
            string strMid="0";

            string strPerid;
            string strPerusername;

            string strSQL;

	    	if((Request.Params["Resid"]!=null)&&(Request.Params["Resid"].ToString()!="")) {strResid=publics.ReplaceString(Request.Params["Resid"].ToString());}
	    	if (!Regex.IsMatch(strResid,"^[0-9]+$")) {strResid="0";}
	      	if((Request.Params["Mid"]!=null)&&(Request.Params["Mid"].ToString()!="")) {strMid=publics.ReplaceString(Request.Params["Mid"].ToString());}
	      	// A Mid that is not all digits becomes "0" before it reaches Person_Work_Update.
	      	if (!Regex.IsMatch(strMid,"^[0-9]+$")) {strMid="0";}
			if (Session["Perid"]==null || Session["perUsername"]==null) {Response.Redirect("../Person/Login.aspx" + "?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString()); }
		    strPerid = Session["Perid"].ToString();
			strPerusername = Session["perUsername"].ToString();



            string wBeginYear=publics.ReplaceString(this.ddl_wBeginYear.SelectedValue.ToString());
            string wBeginMonth=publics.ReplaceString(this.ddl_wBeginMonth.SelectedValue.ToString());
            string wEndYear=publics.ReplaceString(this.ddl_wEndYear.SelectedValue.ToString());
            string wEndMonth=publics.ReplaceString(this.ddl_wEndMonth.SelectedValue.ToString());
            string wCompanyName=publics.ReplaceString(this.txt_CompanyName.Text.ToString());
            string wCompanyTrade=publics.ReplaceString(this.ddl_CompanyTrade.SelectedValue.ToString());
            string wCompanyProperty=publics.ReplaceString(this.ddl_CompanyProperty.SelectedValue.ToString());
            string wCompanyEmployee=publics.ReplaceString(this.ddl_CompanyEmployee.SelectedValue.ToString());
            string wWorkPlace=publics.ReplaceString(this.txt_WorkPlace.Text.ToString());
            string wDepartment=publics.ReplaceString(this.txt_Department.Text.ToString());
            string wJobName=publics.ReplaceString(this.txt_JobName.Text.ToString());
            string wJobDesc=publics.ReplaceRichString(this.txt_JobDesc.Text.ToString());
            string wLeaveReason=publics.ReplaceString(this.txt_LeaveReason.Text.ToString());
     
         

            if(wEndYear!="0") {
                // A failed date check shows the message and saves nothing; the edit panel keeps
                // the posted values.
                if(!(publics.BeginAndEndDate_Validator(System.Convert.ToInt32(wBeginYear),System.Convert.ToInt32(wBeginMonth),System.Convert.ToInt32(wEndYear),System.Convert.ToInt32(wEndMonth)))) {
                        lbl_DateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";
                }
                else {
                        // 更新
                        strExits = resumeDB.Person_Work_Update(strPerid,strPerusername,strResid,strMid,wBeginYear,wBeginMonth,wEndYear,wEndMonth,wCompanyName,wCompanyTrade,wCompanyProperty,wCompanyEmployee,wWorkPlace,wDepartment,wJobName,wJobDesc,wLeaveReason);
                        // "0" from Person_Work_Update means failure, shown in lbl_Error2, which is
                        // the edit panel's own error label.
                        if (strExits!="0")
                        {
                            // Only the resume and account timestamps are refreshed, and then the
                            // HTML resume is rebuilt.
                            strSQL="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                            database.UpdateData(strSQL);
                            strSQL="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + strPerid.ToString();
                            database.UpdateData(strSQL);
                            string strInfo = resumeDB.Build_HtmlResume(strPerid,strResid,Tid);
                            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString());
                        }
                        else lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";                     
                }		
	    	}
	    	else {
                        // 更新
                        strExits = resumeDB.Person_Work_Update(strPerid,strPerusername,strResid,strMid,wBeginYear,wBeginMonth,wEndYear,wEndMonth,wCompanyName,wCompanyTrade,wCompanyProperty,wCompanyEmployee,wWorkPlace,wDepartment,wJobName,wJobDesc,wLeaveReason);
                        // The ongoing-job branch runs the same update steps as above, without the
                        // date check.
                        if (strExits!="0")
                        {
                            strSQL="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                            database.UpdateData(strSQL);
                            strSQL="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + strPerid.ToString();
                            database.UpdateData(strSQL);
                            string strInfo = resumeDB.Build_HtmlResume(strPerid,strResid,Tid);
                            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString());
                        }
                        else lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
	    	}
        }
        #endregion
    }
}
