/*
 * Serves a company page for creating a saved resume searcher, and also answers the page's own
 * dropdown refresh requests. On first load, Page_Load checks the site is open and the session has
 * rights, then fills the top-level dropdowns and wires client onchange scripts. On every request,
 * a non-empty jobtypeid, wishworkplace or provinceid value makes the matching Write* method return
 * a plain "id|name" list and end the response instead of rendering the page. Because the child
 * lists are filled in the browser, the submit handler reads their choices from hidden fields. It
 * enforces a limit of five searchers before inserting through CompanyDB, then recounts the stored
 * total.
 */
using Discuz.Common;
using Discuz.Forum;
using System;
using System.Web.UI.WebControls;
namespace DranoVio.Company
{
    public class Com_Searcher_Add : System.Web.UI.Page
    {
        /// <summary>
        /// Set by LoadSystemParameters from the parameter row; left null if that reader returns
        /// null.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        protected System.Web.UI.WebControls.TextBox txt_SearchName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SearchName;
        protected System.Web.UI.WebControls.DropDownList ddl_JobType;
        protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
        protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
        protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceCity;
        protected System.Web.UI.WebControls.DropDownList ddl_Trade;
        protected System.Web.UI.WebControls.DropDownList ddl_JobProperty;
        protected System.Web.UI.WebControls.DropDownList ddl_Degree;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
        protected System.Web.UI.WebControls.DropDownList ddl_Sex;
        protected System.Web.UI.WebControls.DropDownList ddl_MinAge;
        protected System.Web.UI.WebControls.DropDownList ddl_MaxAge;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
        protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
        protected System.Web.UI.WebControls.TextBox txt_Key;
        protected System.Web.UI.WebControls.RadioButtonList rbn_AgentFlag;
        protected System.Web.UI.WebControls.DropDownList ddl_MaxNum;
        protected System.Web.UI.WebControls.TextBox txt_AcceptMail;
        protected System.Web.UI.WebControls.Label lbl_AcceptMail;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishWorkPlaceCity;
        protected System.Web.UI.WebControls.RangeValidator rav_JobType;
        protected System.Web.UI.WebControls.RangeValidator rav_JobTypeSub;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
        protected System.Web.UI.WebControls.CheckBox chk_EnResume;
        /// <summary>
        /// Helper instances created once per page object and shared by the bind, write and submit
        /// methods below.
        /// </summary>
        DranoVio.Components.Publics publics = new DranoVio.Components.Publics();
        DranoVio.Components.Database database = new DranoVio.Components.Database();
        DranoVio.Components.CompanyDB companyDb = new DranoVio.Components.CompanyDB();
        #region Web 窗体设计器生成的代码
        protected override void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }    
        #endregion    
        // 职位分类编码
        private string JobTypeId
        {
            // Reads ViewState first, then the request value, and treats a missing or empty value
            // as "". Page_Load uses a non-empty result to switch the request into list-output
            // mode.
            get
            {
                // 优先读取 viewstate 数据
                if (this.ViewState["jobtypeid"] != null && this.ViewState["jobtypeid"].ToString() != "")
                    return this.ViewState["jobtypeid"].ToString();
                else if (Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
                    return Request["jobtypeid"];
                else
                    return "";
            }
            set { this.ViewState["jobtypeid"] = value; }
        }
        // 地区编码
        private string ProvinceId
        {
            // Same lookup order as JobTypeId, under the "provinceid" key. It drives the work-place
            // city list.
            get
            {
                // 优先读取 viewstate 数据
                if (this.ViewState["provinceid"] != null && this.ViewState["provinceid"].ToString() != "")
                    return this.ViewState["provinceid"].ToString();
                else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
                    return Request["provinceid"];
                else
                    return "";
            }
            set { this.ViewState["provinceid"] = value; }
        }
        // 意向工作地区编码
        private string WishWorkPlace
        {
            // Same lookup order, under the "wishworkplace" key. It drives the wished work-place
            // city list.
            get
            {
                // 优先读取 viewstate 数据
                if (this.ViewState["wishworkplace"] != null && this.ViewState["wishworkplace"].ToString() != "")
                    return this.ViewState["wishworkplace"].ToString();
                else if (Request["wishworkplace"] != null && Request["wishworkplace"].ToString() != "")
                    return Request["wishworkplace"];
                else
                    return "";
            }
            set { this.ViewState["wishworkplace"] = value; }
        }
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Binding and attribute wiring happen only on the first GET. On postbacks the controls
            // keep their items and attributes through ViewState.
            if (!this.Page.IsPostBack)
            {
                // 读取网站参数
                LoadSystemParameters();
                //验证权限
                CheckPermission();
                // 绑定行业类别数据
                BindTrade();
                // 绑定学历要求数据
                BindDegree();
                // 年龄段下拉数据绑定
                BindAgeRange();
                // 绑定职位分类数据
                BindJobType();
                //设置用来显示分类的值
                ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeSub(this);");
                // The child list is refilled in the browser, so its choice is copied into
                // hid_JobTypeSub for the server to read on submit.
                ddl_JobTypeSub.Attributes.Add("onchange", "javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
                BindWishWorkPlaceArea();//行政区域
                //初始化时设置
                ddl_WishWorkPlaceArea.Attributes.Add("onchange", "XmlPost_WishWorkPlaceCity(this);");
                // Copies the chosen wished city into hid_WishWorkPlaceCity, the value
                // btn_Submit_Click reads.
                ddl_WishWorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WishWorkPlaceCity.value=this.options[this.selectedIndex].value;");
                BindWorkPlaceArea();//工作区域
                //初始化时设置
                ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                // Copies the chosen work-place city into hid_WorkPlaceCity for the same reason.
                ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
            }
            //当点击 刷新下列职位分类 锚链接则执行
            if( JobTypeId != "")
                WriteJobTypeSub(JobTypeId);//输出下级职位分类列表
            else
                ddl_JobTypeSub.Items.Add(new ListItem("", "1000"));
            //当点击 刷新下列地区 锚链接则执行
            if( WishWorkPlace != "")
                WriteWishWorkPlaceCity(WishWorkPlace);
            else
                ddl_WishWorkPlaceCity.Items.Add(new ListItem("不限", "1000"));

            // These checks run on postbacks too. Any request carrying one of these keys receives
            // only the list text, because each Write* method ends the response.
            if(ProvinceId != "")
                WriteWorkPlaceCity(ProvinceId);//输出下级行政区域列表
            else
                ddl_WorkPlaceCity.Items.Add(new ListItem("不限", "1000"));
        }
        //验证权限
        private void CheckPermission()
        {
            // Response.Redirect(string) ends the response, so the reads below run only when all
            // four session keys are present.
            if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            // The checks below need both values, because either one alone can cause a redirect.
            String setting = Session["comSetting"].ToString(),term = Session["comTerm"].ToString();

            // Redirects when the setting string lacks the substring "11" or when the term equals
            // "0".
            if (setting.IndexOf("11") < 0 || term == "0" )
                Response.Redirect("../Public/Error.aspx?Param=2911&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
        }
        //读取系统参数
        private void LoadSystemParameters()
        {
            // The parameter row is always requested with id 0.
            Int32 paramId = 0;
            DranoVio.Components.Systems systems = new DranoVio.Components.Systems();
            System.Data.SqlClient.SqlDataReader dr = systems.System_Parameter_Title(paramId.ToString());
            if (dr != null)
            {
                // A WebState of "False" writes CloseInfo and ends the response. The reader is
                // closed first because Response.End stops execution here.
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                // Reached only when the site is open, since the closed branch never returns.
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
                dr.Close();
            }
        }
        /// <summary>
        /// Hooks Page_Load to Load. OnInit calls this before base.OnInit, so the handler is in
        /// place before Load fires.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        // 绑定职位分类数据
        private void BindJobType()
        {
            String sql;
            // Only top-level categories (Parentid 0) go into the first list. Child categories come
            // later from WriteJobTypeSub.
            sql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";

            System.Data.SqlClient.SqlDataReader dr = database.ReaderRows(sql);
            while(dr.Read())
            {
                // The row whose Jid is "1000" keeps its value but gets an empty label.
                if( dr["Jid"].ToString() == "1000")
                    ddl_JobType.Items.Add(new ListItem("",dr["Jid"].ToString()));
                else
                    ddl_JobType.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));
            }
            dr.Close();
        }
        //刷新下列职位分类数据
        private void WriteJobTypeSub(String parentId)
        {
            // Builds a comma-separated list of "id|name" pairs for the client-side
            // XmlPost_JobTypeSub script.
            string listText = "";//模拟aspx

            Int32 id;
            // A non-numeric value falls back to 0. The query then matches Jid 0 or every top-level
            // row.
            if (!Int32.TryParse(parentId, out id))
                id = 0;
            String sql;
            // Returns the category itself plus its direct children. For a top-level id the parent
            // row has Parentid 0, so it sorts ahead of the children.
            sql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + id.ToString() + " or Parentid=" + id.ToString() + " Order By Parentid Asc,Orderid Asc";
            System.Data.DataSet ds = new System.Data.DataSet();
            ds = database.ReaderDataSet(sql);
            if (ds.Tables[0].Rows.Count != 0)
            {
                // The first row gets no prefix and each later row gets "- ". For parent 12 with
                // children 13 and 14 the output is "12|A,13|- B,14|- C".
                listText = listText + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
                for (Int32 row = 1; row <ds.Tables[0].Rows.Count; row++)
                    listText = listText + "," + ds.Tables[0].Rows[row][0].ToString() + "|- " + ds.Tables[0].Rows[row][1].ToString();
                // Removes the leading comma added before the first pair. With no rows the output
                // is an empty string.
                listText = listText.Substring(1);
            }
            Response.Write(listText);
            // Ends the response so the caller gets only the list text. Response.End stops the rest
            // of Page_Load.
            Response.End();
        }
        //地区
        //绑定行政地区数据
        private void BindWishWorkPlaceArea()
        {
            String sql;
            // Top-level places only. Their cities come from WriteWishWorkPlaceCity.
            sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";

            System.Data.SqlClient.SqlDataReader dr = database.ReaderRows(sql);
            while(dr.Read())
            {
                // The row with Pid "1000" is labelled "地区不限" instead of its stored name.
                if (dr["Pid"].ToString() == "1000")
                    ddl_WishWorkPlaceArea.Items.Add(new ListItem("地区不限", dr["Pid"].ToString()));
                else
                    ddl_WishWorkPlaceArea.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
            }
            dr.Close();
        }
        //刷新下列行政地区数据
        private void WriteWishWorkPlaceCity(String parentId)
        {
            // Same "id|name" format and parent-first ordering as WriteJobTypeSub, but read from
            // bst_System_Place.
            string listText = "";//模拟aspx

            Int32 id;
            // A non-numeric value becomes 0, which selects Pid 0 and all top-level places.
            if (!Int32.TryParse(parentId, out id))
                id = 0;
            String sql;
            sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + id.ToString() + " or Parentid=" + id.ToString() + " Order By Parentid Asc,Orderid Asc";
            System.Data.DataSet ds = new System.Data.DataSet();
            ds = database.ReaderDataSet(sql);
            if (ds.Tables[0].Rows.Count != 0)
            {
                listText = listText + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
                for (Int32 row = 1; row < ds.Tables[0].Rows.Count; row++)
                    listText = listText + "," + ds.Tables[0].Rows[row][0].ToString() + "|- " + ds.Tables[0].Rows[row][1].ToString();
                // Drops the leading comma. An empty result writes an empty body.
                listText = listText.Substring(1);
            }
            Response.Write(listText);
            // Ends the response here, so the page itself is never rendered for this request.
            Response.End();
        }
        //工作地区
        //绑定行政地区数据
        private void BindWorkPlaceArea()
        {
            String sql;
            // Same query as BindWishWorkPlaceArea, bound to the separate work-place dropdown.
            sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";

            System.Data.SqlClient.SqlDataReader dr = database.ReaderRows(sql);
            while(dr.Read())
            {
                if (dr["Pid"].ToString() == "1000")
                    ddl_WorkPlaceArea.Items.Add(new ListItem("地区不限", dr["Pid"].ToString()));
                else
                    ddl_WorkPlaceArea.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
            }
            dr.Close();
        }
        //刷新下列行政地区数据
        private void WriteWorkPlaceCity(String parentId)
        {
            // Mirrors WriteWishWorkPlaceCity for the work-place list, which is keyed by
            // provinceid.
            string listText = "";//模拟aspx

            Int32 id;
            if (!Int32.TryParse(parentId, out id))
                id = 0;
            String sql;
            // Selects the chosen place and its direct children, ordered parent first and then by
            // Orderid.
            sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + id.ToString() + " or Parentid=" + id.ToString() + " Order By Parentid Asc,Orderid Asc";
            System.Data.DataSet ds = new System.Data.DataSet();
            ds = database.ReaderDataSet(sql);
            if (ds.Tables[0].Rows.Count != 0)
            {
                listText = listText + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
                for (Int32 row = 1; row < ds.Tables[0].Rows.Count; row++)
                    listText = listText + "," + ds.Tables[0].Rows[row][0].ToString() + "|- " + ds.Tables[0].Rows[row][1].ToString();
                listText = listText.Substring(1);
            }
            Response.Write(listText);
            // Ends the response, as the other Write* methods do.
            Response.End();
        }
        //绑定行业类别数据
        private void BindTrade()
        {
            String sql;
            // All trade rows are listed with no parent filter, in Orderid order.
            sql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";

            System.Data.SqlClient.SqlDataReader dr = database.ReaderRows(sql);
            while(dr.Read())
                ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(), dr["TID"].ToString()));
            dr.Close();
        }
        //绑定学历要求数据
        private void BindDegree()
        {
            String sql;
            // Degree values are the Mid column, which is passed to the insert as the degree.
            sql = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";

            System.Data.SqlClient.SqlDataReader dr = database.ReaderRows(sql);
            while(dr.Read())
                ddl_Degree.Items.Add(new ListItem(dr["cnName"].ToString(), dr["Mid"].ToString()));
            dr.Close();
        }
        //年龄段下拉数据绑定
        private void BindAgeRange()
        {
            // Fills both age lists with 18 through 60 inclusive, 43 items each, with text equal to
            // value.
            for (Int32 i = 18; i <= 60; i++)
            {
                ddl_MinAge.Items.Add(new ListItem(i.ToString(), i.ToString()));
                ddl_MaxAge.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
        }
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            // Redirect ends the response when either session key is missing, so the session reads
            // below do not run on null.
            if (Session["Comid"] == null || Session["comUsername"] == null)
                Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            string updateSql, result;
            string comId = Session["Comid"].ToString();
            string userName = Session["comUsername"].ToString();
            // Every form value passes through publics.ReplaceString before it reaches CompanyDB.
            string searchName = publics.ReplaceString(txt_SearchName.Text.ToString());
            // Reads the hidden field instead of ddl_JobTypeSub, because the client script fills
            // that dropdown and copies the choice here.
            string jobTypeSub = publics.ReplaceString(hid_JobTypeSub.Value.ToString());
            string wishWorkPlaceCity = publics.ReplaceString(hid_WishWorkPlaceCity.Value.ToString());
            string trade = publics.ReplaceString(ddl_Trade.SelectedValue.ToString());
            string jobProperty = publics.ReplaceString(ddl_JobProperty.SelectedValue.ToString());
            string degree = publics.ReplaceString(ddl_Degree.SelectedValue.ToString());
            string workYears = publics.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
            string sex = publics.ReplaceString(ddl_Sex.SelectedValue.ToString());
            string minAge = publics.ReplaceString(ddl_MinAge.SelectedValue.ToString());
            string maxAge = publics.ReplaceString(ddl_MaxAge.SelectedValue.ToString());
            string workPlaceCity = publics.ReplaceString(hid_WorkPlaceCity.Value.ToString());
            string publishDate = publics.ReplaceString(ddl_PublishDate.SelectedValue.ToString());
            string enResume;
            string key = publics.ReplaceString(txt_Key.Text.ToString());
            string agentFlag = publics.ReplaceString(rbn_AgentFlag.SelectedValue.ToString());
            string acceptMail = publics.ReplaceString(txt_AcceptMail.Text.ToString());
            string maxNum = publics.ReplaceString(ddl_MaxNum.SelectedValue.ToString());
            enResume = "0";
            // Maps the checkbox to "1" or "0" for the insert.
            if (chk_EnResume.Checked == true)
            {
                enResume = "1";
            }
            // When agentFlag is "1" an email address is required. The alert sends the user back
            // and nothing is saved.
            if (agentFlag == "1" && acceptMail == "")
                Response.Write("<script>alert('请输入接收邮件地址！');history.back(-1);</script>");
            else
            {
                String selectSql;
                System.Data.SqlClient.SqlDataReader dr;
                Int32 searcherNum;
                // Doubles single quotes so the user name can sit inside the quoted SQL literals
                // below.
                string userNameSql = userName.Replace("'", "''");
                selectSql = "Select SearcherNum From [bst_Company_Account] Where Comid=" + comId + " And Username='" + userNameSql + "'";
                dr = database.ReaderRow(selectSql);
                // With no matching account row the limit check is skipped and the insert still
                // runs.
                if (dr != null)
                {
                    searcherNum = Convert.ToInt32(dr["SearcherNum"].ToString());
                    // Five or more stored searchers blocks creation. Returning after the alert
                    // skips the insert.
                    if (searcherNum >= 5)
                    {
                        dr.Close();
                        Response.Write("<script>alert('您的搜索器已经达到5份，不能创建新的搜索器！');history.back(-1);</script>");
                        return;
                    }
                    dr.Close();
                }
                // The argument order must match Company_Searcher_Add's parameter list, since every
                // value is a positional string.
                result = companyDb.Company_Searcher_Add(comId, userName, searchName, jobTypeSub, wishWorkPlaceCity, trade, jobProperty,
                    degree, workYears, sex, minAge, maxAge, workPlaceCity,
                    publishDate, enResume, key, agentFlag, acceptMail, maxNum);
                // A result of "0" is treated as failure. Any other value counts as success.
                if (result != "0")
                {
                    // Recomputes SearcherNum from the actual rows in bst_Company_Searcher rather
                    // than adding one, so the stored count matches the table used by the next
                    // limit check.
                    updateSql = "Update [bst_Company_Account] Set SearcherNum=(Select Count(Mid) From [bst_Company_Searcher] Where Comid=" + comId + " And Username='" + userNameSql + "') Where Comid=" + comId + " And Username='" + userNameSql + "'";
                    database.UpdateData(updateSql);
                    // Redirect ends the response, so the error label below is set only when the
                    // insert returned "0".
                    Response.Redirect("Com_Searcher.aspx");
                }
                else
                    lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }
        }
    }
}
