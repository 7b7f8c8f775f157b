/*
 * Serves a page where a signed-in person lists, adds, edits and deletes the language entries with
 * code "2" on one resume. On first load, Page_Load checks the session and the site state, binds
 * the entry list and the language dropdown, and then calls pub_MoreList. pub_MoreList confirms the
 * resume belongs to the person and picks delete, edit or add from the Action query value. The save
 * buttons post back, read Resid and Mid again, write through ResumeDB, stamp the update dates,
 * rebuild the static resume HTML and redirect with only Resid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_Resume
{
    public class Res_Resume_EnLanguage : System.Web.UI.Page
    {
        #region ============Web 窗体设计器生成的代码===========

        /// <summary>
        /// Shared helper instances: publics cleans request and form values, database runs the SQL
        /// strings built below, systems turns language IDs into names, and resumedb reads and
        /// writes language entries and rebuilds the HTML resume.
        /// </summary>
        private Publics publics = new Publics();
        private Database database = new Database();
        private Systems systems = new Systems();
        private ResumeDB resumedb = new ResumeDB();

        /// <summary>
        /// Set by systems_Parameter_Title, and only when the site is open.
        /// </summary>
        public string pub_WebName;   //公共变量 WEB名称
        /// <summary>
        /// Copied from Session["Subid"] at the start of every request, postbacks included, so the
        /// button handlers can still pass it to Build_HtmlResume.
        /// </summary>
        public string pub_Subid;   //公共变量 站点ID

        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.Panel pan_Add;
        protected System.Web.UI.WebControls.Button btn_Update;
        protected System.Web.UI.WebControls.Label lbl_Error2;
        protected System.Web.UI.WebControls.Panel pan_Update;
        protected System.Web.UI.WebControls.DataList lit_MyLanguage;
        protected System.Web.UI.WebControls.Label lbl_Operate;
        protected System.Web.UI.WebControls.DropDownList ddl_LanguageName;
        protected System.Web.UI.WebControls.DropDownList ddl_Mastery;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LanguageName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Mastery;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without a site ID in the session nothing else runs, and the visitor is sent back to
            // the site index.
            if (Session["Subid"] == null)
            { Response.Redirect("../Index.aspx"); }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                // Binding and action dispatch run only on first load. On a postback only pub_Subid
                // is set here, and the clicked button's handler does the work.
                if (!this.Page.IsPostBack)
                {
                    Check_Users();
                    systems_Parameter_Title();
                    My_Language_Bind();      //绑定简历语言信息
                    // The language dropdown must be filled before pub_MoreList, because the edit
                    // branch preselects a value in it.
                    ddl_LanguageName_Bind();  //绑定语言名称
                    pub_MoreList(); //Get用户相关信息
                }
            }
        }

        //核查用户有效性
        private void Check_Users()
        { 
            //初始化
            string strResid = "0";   //简历ID

            //参数定义及初始化
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { strResid = publics.ReplaceString(Request.Params["Resid"].ToString()); }   //检索取得参数

            // Resid passes only through ReplaceString here. It is used only in the return address,
            // so the login page can send the person back to this resume.
            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString()); }	
        }

        //系统参数设置 —— 标题
        private void systems_Parameter_Title()
        {   
            Components.Systems mySystems = new Components.Systems(); //参数分析类
            System.Data.SqlClient.SqlDataReader sdr = mySystems.System_Parameter_Title(pub_Subid);

            //记录检出
            if (sdr != null)
            {
                // Columns are read straight from the reader. When WebState is "False", the closing
                // text is written and Response.End stops the page, so the reader is closed first
                // because the Close below is never reached on that path.
                if (sdr["WebState"].ToString() == "False")
                {
                    Response.Write(sdr["CloseInfo"].ToString());
                    sdr.Close();
                    Response.End();
                }
                else
                {   pub_WebName = sdr["WebName"].ToString();  }

                //关闭游标
				sdr.Close();
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent hooks Page_Load to the Load event before base.OnInit runs. Without
        /// this hook the page would do nothing on load.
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
        #endregion

        #region ============普通函数===============

        //Get用户相关信息
        private void pub_MoreList()
        {
            //参数定义及初始化
            string strSQL;
            string strPerid = "",strPerusername = "";
            // Resid and Mid default to "0" when absent and pass through pub_CheckId, so only whole
            // numbers reach the SQL below. For example, Mid=abc becomes 0.
            string strResid = "0";   //简历ID
            string strMid = "0";   //Mid
            string strAction = "";   //操作类型

            //参数接收
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { strResid = pub_CheckId(publics.ReplaceString(Request.Params["Resid"].ToString())); }   //检索取得参数
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
            { strMid = pub_CheckId(publics.ReplaceString(Request.Params["Mid"].ToString())); }   //检索取得参数
            // Action is compared case-sensitively below. Only "delete" and "update" pick those
            // branches; anything else, including "Delete" or no Action, shows the add panel.
            if (Request.Params["Action"] != null)
            { strAction = Request.Params["Action"].ToString(); }   //检索取得参数

            //参数检查
            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString()); }	
            else
            {
                 //参数初始化
                 strPerid = Session["Perid"].ToString();
                 strPerusername = Session["perUsername"].ToString();

                //简历有效性验证
                strSQL = "Select Resid From [bst_Person_Resume] Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                // A false ReaderFlag result for the person-and-resume query redirects to the error
                // page with code 1001, so no action runs on a resume outside this person's
                // records.
                if (database.ReaderFlag(strSQL))
                {}
                else
                {
                    Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
                    Response.End();
                }

                //操作函数分支
                if (strAction == "delete")
                {   pub_SubjectDel(strPerid,strResid,strMid);   }
                else if (strAction == "update")
                {   pub_SubjectModify(strPerid,strPerusername,strResid,strMid);   }
                else
                {   pub_SubjectAdd(strPerid,strPerusername,strResid);    }   //默认执行添加简历操作
            }
        }

        //参数数值校验
        private string pub_CheckId(string strValue)
        {
            // With the default integer style, TryParse accepts a sign and surrounding spaces: "
            // 12" gives "12" and "007" gives "7". Text such as "abc", or a value beyond the long
            // range such as 99999999999999999999, gives "0".
            long myValue;
            if (long.TryParse(strValue, out myValue))
            { return myValue.ToString(); }
            return "0";
        }

        #endregion

        #region ============用户函数=============

        //用户操作 —— 信息的删除
        private void pub_SubjectDel(string strPerid,string strResid,string strMid)
        {
            //执行删除
            string myState;
            string strSQL;
            // Person_Language_Delete reports success as "1". Any other result skips all follow-up
            // updates, but the page still reloads.
            myState = resumedb.Person_Language_Delete(strPerid,strResid,strMid);
            if (myState == "1")   //删除成功
            {
                //最后一条记录的删除操作
                strSQL = "Select Mid From [bst_Person_Language] Where Lang=2 And Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                // If no Lang=2 entry is left for this resume, EnStateLanguage is reset to 0, so
                // deleting the last entry marks the section empty again.
                if (database.ReaderFlag(strSQL))        
                {}
                else
                {
                    strSQL = "Update [bst_Person_Resume] Set EnStateLanguage=0 Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                    database.UpdateData(strSQL);
                }

                //执行更新简历信息——简历更新日期
                strSQL = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                // Both the resume row and the person's account row get the current date as their
                // resume update date.
                database.UpdateData(strSQL);
                //执行更新用户信息——简历更新日期
                strSQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + strPerid.ToString();
                database.UpdateData(strSQL);

                //生成建简历的静态html页面
                string myBuildHtml = resumedb.Build_HtmlResume(strPerid,strResid,pub_Subid);
            }
            // The redirect carries only Resid, so the reload drops Action and Mid and returns to
            // the add panel, whether or not the delete succeeded.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString());
        }

        //用户操作 —— 信息的修改
        private void pub_SubjectModify(string strPerid,string strPerusername,string strResid,string strMid)
        {
             // Edit mode shows only pan_Update, whose save goes through btn_Update_Click.
             pan_Add.Visible = false;   //添加面板 不可见
             pan_Update.Visible = true;  //修改面板 可见

             lbl_Operate.Text = "Edit Language";  //操作提示

             //根据参数取得相关信息
             System.Data.SqlClient.SqlDataReader sdr = resumedb.Person_Language_Read(strPerid,strResid,strMid);
             // If no entry matches person, resume and Mid, the dropdowns keep their defaults and
             // the edit panel still shows.
             if(sdr.Read())
             {
                 string myLanguageName = sdr["LanguageName"].ToString();
                 string myMastery = sdr["Mastery"].ToString();

                 // A null column is skipped so the dropdown keeps its selection. A non-null value
                 // has to match an existing item, which is why the language list is bound before
                 // this runs.
                 if (myLanguageName!=System.DBNull.Value.ToString()) ddl_LanguageName.SelectedValue = myLanguageName;
                 if (myMastery!=System.DBNull.Value.ToString()) ddl_Mastery.SelectedValue = myMastery;
                 //关闭游标
             }
             sdr.Close();
        }

        //用户操作 —— 信息的添加
        private void pub_SubjectAdd(string strPerid,string strPerusername,string strResid)
        {
             // Add mode is the default branch and shows only pan_Add, whose save goes through
             // btn_Submit_Click.
             pan_Add.Visible = true;   //添加面板 可见
             pan_Update.Visible = false;  //修改面板 不可见

             lbl_Operate.Text = "Add Language";  //操作提示
        }

        //绑定简历语言信息
        private void My_Language_Bind()
        {
            //初始化
            string strResid = "0";   //简历ID

            //参数定义及初始化
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { strResid = publics.ReplaceString(Request.Params["Resid"].ToString()); }   //检索取得参数

            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString()); }	
            else
            {
                 //参数初始化
                 string strPerid = Session["Perid"].ToString();

                 //取得简历语言信息
                 System.Data.DataView dvResList = resumedb.Person_Language_List(strPerid,pub_CheckId(strResid),"2");
                 // The list call above asks for code "2", the same code btn_Submit_Click stores,
                 // and passes Resid through pub_CheckId, so a non-numeric Resid lists resume 0.
                 lit_MyLanguage.DataSource = dvResList;
                 //绑定列表数据
                 lit_MyLanguage.DataBind();

                 // DataBind has already built the list items from the rows, so the view is no
                 // longer needed.
                 dvResList.Dispose();	
            }
        }

        //Item数据绑定过程
        protected void lit_MyLanguage_ItemDataBound(Object sender, DataListItemEventArgs e)
        {
            //参数定义
            Label my_Orderid;
            // Only Item and AlternatingItem rows are filled; header, footer and separator rows are
            // skipped by the type check below.
            Label my_My_Language_Name,my_My_Language_Mastery;
            string my_DLanguage,my_DMastery;

            //列表数据绑定过程
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //面板上控件的引用
                my_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
                my_My_Language_Name = (Label)e.Item.FindControl("lbl_LanguageName");
                my_My_Language_Mastery = (Label)e.Item.FindControl("lbl_Mastery");
                //取得数据绑定值
                my_DLanguage = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();  //语言ID
                // Columns are taken by position, index 3 for the language ID and index 4 for
                // mastery. A change in the column order returned by Person_Language_List would put
                // the wrong values in these labels.
                my_DMastery = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();  //熟练程度

                //执行数据绑定过程
                my_Orderid.Text = Convert.ToString(e.Item.ItemIndex+1);
                // The row number is the item index plus one, so the third row shows 3. The
                // language ID is turned into a name with code "2", and Person_EnLanguageMastery
                // turns the mastery code into its text.
                my_My_Language_Name.Text = systems.System_Language_Read(my_DLanguage,"2");    
                my_My_Language_Mastery.Text = publics.Person_EnLanguageMastery(my_DMastery);
            }
        }

        //信息的添加保存
        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            //参数定义及初始化
            string strResid = "0";   //简历ID
            string strSQL,strPerid,strPerusername,myState;
            string myBuildHtml;
            // Page_Load runs before this click handler, so pub_Subid is already set when it is
            // used for the HTML rebuild.
            string myWebName = pub_Subid;
            // The new entry is tagged with code "2", matching the list query and the Lang=2 check
            // in pub_SubjectDel.
            string myISO = "2";

            //参数定义及初始化
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { strResid = pub_CheckId(publics.ReplaceString(Request.Params["Resid"].ToString())); }   //检索取得参数

            // A session that expired between page load and click is caught again here. The person
            // goes to login with the resume kept in the return address.
            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString()); }	
            else
            {
                 //参数初始化
                 strPerid = Session["Perid"].ToString();
                 strPerusername = Session["perUsername"].ToString();

                 //参数接收
                 string stLanguageName = publics.ReplaceString(ddl_LanguageName.SelectedValue.ToString());
                 // The language value is the LID that ddl_LanguageName_Bind put in the dropdown.
                 string stMastery = publics.ReplaceString(ddl_Mastery.SelectedValue.ToString());
       
                 //执行添加
                 myState = resumedb.Person_Language_Add(strPerid,strPerusername,strResid,stLanguageName,stMastery,myISO);
                 // Any result other than "0" counts as success here, while the delete path
                 // requires "1".
                 if (myState != "0")   //添加成功
                 {
                      //执行更新简历信息——简历外语语言
                      strSQL = "Update [bst_Person_Resume] Set EnStateLanguage=1,UpdateDate=Getdate() Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                      // One statement sets EnStateLanguage to 1 and stamps UpdateDate. This is the
                      // counterpart of the reset to 0 in pub_SubjectDel.
                      database.UpdateData(strSQL);
                      //执行更新用户信息——简历更新日期
                      strSQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + strPerid.ToString();
                      database.UpdateData(strSQL);

                      //生成建简历的静态html页面
                      myBuildHtml = resumedb.Build_HtmlResume(strPerid,strResid,myWebName);
                      //返回刷新页面
                      Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString());
                 }
                 else
                 {
                     // On failure the page stays in add mode with this message, and no dates or
                     // HTML change.
                     lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
                 }
            }
        }

        //修改信息的保存
        protected void btn_Update_Click(object sender, EventArgs e)
        {
            //参数定义及初始化
            string strResid = "0",strMid = "0";   //参数ID
            string strSQL,strPerid,strPerusername,myState;
            string myBuildHtml;
            string myWebName = pub_Subid;

            //参数定义及初始化
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { strResid = pub_CheckId(publics.ReplaceString(Request.Params["Resid"].ToString())); }   //检索取得参数
            // Mid is read from the request again because pub_MoreList does not run on a postback.
            // It names the entry being changed, and a non-numeric value becomes "0".
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
            { strMid = pub_CheckId(publics.ReplaceString(Request.Params["Mid"].ToString())); }   //检索取得参数

            if (Session["Perid"] == null || Session["perUsername"] == null)
            { Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString()); }	
            else
            {
                 //参数初始化
                 strPerid = Session["Perid"].ToString();
                 strPerusername = Session["perUsername"].ToString();
                 string stLanguageName = publics.ReplaceString(ddl_LanguageName.SelectedValue.ToString());
                 string stMastery = publics.ReplaceString(ddl_Mastery.SelectedValue.ToString());
        
                 //执行修改
                 myState = resumedb.Person_Language_Update(strPerid,strPerusername,strResid,strMid,stLanguageName,stMastery);
                 // On success only the dates are stamped; EnStateLanguage is left as it is.
                 if (myState != "0")   //修改成功
                 {
                      //执行更新简历信息——简历更新日期
                      strSQL = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + strPerid.ToString() + " And Resid=" + strResid.ToString();
                      database.UpdateData(strSQL);
                      //执行更新用户信息——简历更新日期
                      strSQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + strPerid.ToString();
                      database.UpdateData(strSQL);

                      //生成建简历的静态html页面
                      myBuildHtml = resumedb.Build_HtmlResume(strPerid,strResid,myWebName);
                      //返回刷新页面
                      Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString());
                 }
                 else
                 {
                     // The failure message goes to the label inside the edit panel, and nothing
                     // else changes.
                     lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
                 }
            }
        }
        #endregion

        #region ============下拉选单==============

        //Get语言名称
        private void ddl_LanguageName_Bind()
        {
            // Options come from bst_System_Language in Orderid order, with enName as text and LID
            // as value. Items are appended, which is why this runs only on first load.
            string strSQL = "Select LID,enName From [bst_System_Language] Order by Orderid Asc";
            //取得列表数据
            System.Data.SqlClient.SqlDataReader sdr = database.ReaderRows(strSQL);
            //逐条累加，加入下拉控件
            while(sdr.Read())
            {
                ddl_LanguageName.Items.Add(new ListItem(sdr["enName"].ToString(),sdr["LID"].ToString()));
            }
            //关闭游标
            sdr.Close();	
        }

        #endregion
        
    }
    
}
