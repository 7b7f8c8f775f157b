/*
 * Lets a signed-in sub-site operator import job postings by downloading detail pages for a range
 * of numeric IDs from a remote site, cutting fields out of the HTML between fixed text markers,
 * and saving them as company jobs. Page_Load checks the session first. On a first request it fills
 * the parent job-type list. Whenever a jobtypeid is present, the page answers with the child job
 * types as plain text and ends the response. btn_Submit_Click loops over the IDs and skips any
 * already imported. It maps scraped text to numeric codes, finds or creates the owning company
 * account, adds the job, tags it with its source IDs and rebuilds static pages.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Net;
using System.Text;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
    /// <summary>
    /// Code-behind for the import page; the protected control fields are bound by name to server
    /// controls in the markup.
    /// </summary>
    public class Collection_Job : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DropDownList ddl_JobType;
        protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
        protected System.Web.UI.WebControls.DropDownList ddl_SourceWeb;
        protected System.Web.UI.WebControls.RangeValidator rav_Typeid;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        /// <summary>
        /// Holds the child job type chosen on the client. The submit handler reads the child type
        /// from here, since the server-side child list only ever gets the "-" placeholder item.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
        protected System.Web.UI.WebControls.TextBox txt_IDMin;
        protected System.Web.UI.WebControls.TextBox txt_IDMax;
        protected System.Web.UI.WebControls.TextBox txt_DateMin;
        protected System.Web.UI.WebControls.TextBox txt_DateMax;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_IDMin;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_IDMax;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_IDMin;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_IDMax;
        protected System.Web.UI.WebControls.RangeValidator rav_JobType;
        protected System.Web.UI.WebControls.TextBox txt_Key;
        /// <summary>
        /// Copied from Session["Subid"] on every load and passed as the last argument when a new
        /// company is created during import.
        /// </summary>
        public string pub_Subid;
        /// <summary>
        /// Helper objects created once per page instance; they supply string cutting, numeric
        /// checks, database reads and writes, and company and job creation.
        /// </summary>
        private Publics cls_Pub = new Publics();
        private Offices cls_Offices = new Offices();
        private Database cls_DB = new Database();
        private InfoDB cls_InfoDB = new InfoDB();
        private Systems cls_Systems = new Systems();
        private CompanyDB cls_CompanyDB = new CompanyDB();

        /// <summary>
        /// Job type id used to switch the page into list-answer mode. A value stored in ViewState
        /// takes precedence, then the jobtypeid request parameter, which the Request indexer looks
        /// up across query string, form, cookies and server variables. An empty string means no id.
        /// </summary>
        private string pv_JobTypeid
        {
            get
            {
                if(ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "")
                {
                    return ViewState["jobtypeid"].ToString();
                }
                else if(Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
                {
                    return Request["jobtypeid"];
                }
                else
                {
                    return "";
                }
            }
            // Stores the id in ViewState so later postbacks of the same page see it before any
            // request parameter.
            set
            {
                ViewState["jobtypeid"] = value;
            }
        }

        /// <summary>
        /// The order matters: the session checks run before anything is read or written, the
        /// dropdowns are built only on the first request, and the jobtypeid branch runs on every
        /// request.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Response.Redirect with only a URL ends the response, so the session value below is
            // never read when it is missing.
            if(Session["Subid"] == null)
            {
                Response.Redirect("Login.aspx");
            }
            pub_Subid = Session["Subid"].ToString();
            // Check_Manage also requires SuperName in the session and validates it together with
            // Subid.
            Check_Manage();
            // Setup runs only on the first GET. On postbacks the parent list and its attributes
            // are restored from ViewState.
            if(!Page.IsPostBack)
            {
                Init_Page();
                // Changing the parent type calls a client-side script with the dropdown. That
                // script is expected to request this page again with a jobtypeid.
                ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
                // Copies the chosen child value into hid_JobTypeSub so it is posted with the form.
                ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
            }
            // A non-empty id makes XmlPost_JobTypeSub write the child list and end the response,
            // so no page markup is rendered for that request.
            if(pv_JobTypeid != "")
            {
                XmlPost_JobTypeSub(pv_JobTypeid);
            }
            else
            {
                // Placeholder child entry. Its value 1000 matches the Jid that Init_Page shows as
                // the "please select" parent.
                ddl_JobTypeSub.Items.Add(new ListItem("-","1000"));
            }
        }

        #region 检查用户是否从页面进入
        /// <summary>
        /// Redirects to Login.aspx unless both SuperName and Subid are in the session and
        /// System_Subweb_Valid accepts that pair.
        /// </summary>
        private void Check_Manage()
        {
            if(Session["SuperName"] != null && Session["Subid"] != null)
            {
                string chk_supername = Session["SuperName"].ToString();
                string chk_subid = Session["Subid"].ToString();
                if(!cls_Offices.System_Subweb_Valid(chk_supername,chk_subid))
                {
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Response.Redirect("Login.aspx");

            }
        }
        #endregion

        #region OnInit 代码生成
        /// <summary>
        /// InitializeComponent must run before base.OnInit so that Page_Load is attached to the
        /// Load event in time.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

        #region 初始化
        /// <summary>
        /// Fills ddl_JobType with top-level job types (Parentid=0) in Orderid order. The row whose
        /// Jid is 1000 is shown with the prompt text instead of its stored name, so it serves as
        /// the "choose one" entry. The reader is closed after the last row.
        /// </summary>
        private void Init_Page()
        {
            string sql_jobtype = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
            SqlDataReader dr_jobtype = cls_DB.ReaderRows(sql_jobtype);
            while(dr_jobtype.Read())
            {
                if(dr_jobtype["Jid"].ToString() == "1000")
                {
                    ddl_JobType.Items.Add(new ListItem("-请选择-",dr_jobtype["Jid"].ToString()));
                }
                else
                {
                    ddl_JobType.Items.Add(new ListItem(dr_jobtype["cnJobName"].ToString(),dr_jobtype["Jid"].ToString()));
                }
            }
            dr_jobtype.Close();
        }
        #endregion

        #region XmlPost 函数
        /// <summary>
        /// Writes the parent type and its children as one comma-separated line of "id|name" pairs,
        /// with a "- " prefix on child names, then ends the response. For example, parent 1002 with
        /// two children gives "1002|A,1101|- B,1102|- C". Non-numeric input or no matching rows
        /// writes an empty body.
        /// </summary>
        private void XmlPost_JobTypeSub(string in_parentid)
        {
            string tmp_jobtypes = "";
            int tmp_parentid;
            // Only an id that parses as an int is put into the SQL text, and it is written back
            // through ToString so just the digits appear.
            if(int.TryParse(in_parentid,out tmp_parentid))
            {
                // Matches the parent row itself and its direct children. Sorting by Parentid first
                // puts the parent row ahead of its children whenever the parent's own Parentid is
                // smaller than its Jid, as it is for top-level rows with Parentid 0.
                string tmp_sql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid="+tmp_parentid.ToString()+" or Parentid="+tmp_parentid.ToString()+" Order By Parentid Asc,Orderid Asc";
                DataSet ds_jobtype = new DataSet();
                ds_jobtype = cls_DB.ReaderDataSet(tmp_sql);
                if(ds_jobtype.Tables[0].Rows.Count != 0)
                {
                    // The first row is written without the "- " prefix because, after the sort, it
                    // is the parent entry.
                    tmp_jobtypes = tmp_jobtypes + "," + ds_jobtype.Tables[0].Rows[0][0].ToString() + "|" + ds_jobtype.Tables[0].Rows[0][1].ToString();
                    for(int i=1;i<ds_jobtype.Tables[0].Rows.Count;i++)
                    {
                        tmp_jobtypes = tmp_jobtypes + "," + ds_jobtype.Tables[0].Rows[i][0].ToString() + "|- " + ds_jobtype.Tables[0].Rows[i][1].ToString();
                    }
                    // Drops the leading comma that every pair was written with.
                    tmp_jobtypes = tmp_jobtypes.Substring(1);

                }
            }
            Response.Write(tmp_jobtypes);
            // Response.End stops the page lifecycle here, which keeps control rendering out of the
            // text answer.
            Response.End();
        }
        #endregion
        
        /// <summary>
        /// Imports jobs one ID at a time. Any failure or filter miss for an ID only skips that ID,
        /// and a count of jobs actually added is reported at the end through a script alert that
        /// also navigates back.
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            //获取后台数据
            string Get_Subid = pub_Subid;
            string Get_Html = "";
            string Get_IDUrl,Get_PubDate,Get_Title,Get_Sourceweb,Get_HttpUrl,Get_JobType,Get_JobTypeSub,Get_IDMin,Get_IDMax,Get_DateMin,Get_DateMax,Get_RxJobName; 
            
            //定义相关参数
            string in_Jobid,in_Comid,in_Username,in_Audit,in_Audituser,in_Display,in_ResumeNum,in_EndDate,in_JobType,in_JobCateType,in_Content;
            string in_Passdate,in_EmailPost,in_Sex,in_Age,in_Education,in_Cyyear,in_Sticktop,in_Recommend,in_Languages,in_Culture,in_LanguagesLevel;
            string in_Head,in_HeadTel,in_HeadTel2,in_HeadEmail,in_ComName,in_EmailWay,in_EmailSry,in_Address,in_HttpCom,in_Examine,in_JobCate,in_EmailPostType,in_FilterWord;
            string in_ComTitle,in_Trade,in_Nature,in_ComSize,in_Linkman,in_ComType,in_TagWord,in_WorkCity,in_WorkCityW,in_WebAddress,in_Picurl;
            // Job and company ids default to "0" and the username to empty. They are reassigned on
            // every path that reaches the job insert.
            in_Jobid = "0";	
            in_Comid = "0";
            in_Username = "";
            
            Get_Sourceweb = cls_Pub.ReplaceString(ddl_SourceWeb.SelectedValue.ToString());//数据来源
            int tmp_Sourceweb;
            // A source value that does not parse as an integer ends the handler with no message.
            // The parsed value is written back as digits because it is placed straight into SQL
            // text later.
            if(!int.TryParse(Get_Sourceweb,out tmp_Sourceweb))
            {
                return;
            }
            Get_Sourceweb = tmp_Sourceweb.ToString();
            Get_JobType = cls_Pub.ReplaceString(ddl_JobType.SelectedValue.ToString());//职位类别-父类
            Get_JobTypeSub = cls_Pub.ReplaceString(hid_JobTypeSub.Value.ToString());//职位类别-子类
            Get_IDMin = cls_Pub.ReplaceString(txt_IDMin.Text.ToString());//职位采集-起始ID
            Get_IDMax = cls_Pub.ReplaceString(txt_IDMax.Text.ToString());//职位采集-截止ID
            Get_DateMin = cls_Pub.ReplaceString(txt_DateMin.Text.ToString());//职位采集-起始日期
            Get_DateMax = cls_Pub.ReplaceString(txt_DateMax.Text.ToString());//职位采集-截止日期
            Get_RxJobName = cls_Pub.ReplaceString(txt_Key.Text.ToString());//职位采集-关键字
            //检查数据是否为用户输入错误
            if(cls_Pub.IsNumeric(Get_IDMax) && cls_Pub.IsNumeric(Get_IDMin))
            {
                if(Convert.ToInt32(Get_IDMax) < Convert.ToInt32(Get_IDMin))
                {
                    Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");
                    return;
                }
                else
                {
                    if(Convert.ToInt32(Get_IDMax)-Convert.ToInt32(Get_IDMin) > 1000)
                    {
                        Response.Write("<script>alert('起止ID范围不能超过1000！');history.back(-1);</script>");
                        return;
                    }
                }
            }
            // && binds tighter than ||, so this triggers when exactly one of the two dates is
            // filled in. Both empty means no date filter.
            if(Get_DateMin != "" && Get_DateMax == "" || Get_DateMin == "" && Get_DateMax != "")
            {
                Response.Write("<script>alert('请选择采集职位的日期范围！');history.back(-1);</script>");
                return;
            }
            else
            {
                int intCount = 0;
                // The loop converts the ID text with Convert.ToInt32, so it depends on both ID
                // boxes holding integers.
                for(int i=Convert.ToInt32(Get_IDMin);i<=Convert.ToInt32(Get_IDMax);i++)
                {
                    // The URL template comes from the CollectionJobUrl app setting, or a built-in
                    // template when the setting is absent. {0} is replaced by the current ID.
                    Get_IDUrl = String.Format(ConfigurationManager.AppSettings["CollectionJobUrl"] ?? "http://search.51job.com/jobsearch/show_job_detail.php?id=({0})", i);
                    // Any exception while creating, sending or reading the request skips this ID.
                    // The body is decoded with Encoding.Default, the system ANSI code page.
                    try
                    {
                        WebRequest req = WebRequest.Create(Get_IDUrl);
                        WebResponse response = req.GetResponse();
                        StreamReader sr = new StreamReader(response.GetResponseStream(),System.Text.Encoding.Default);
                        Get_Html = sr.ReadToEnd(); response.Close();
                    }
                    catch
                    {
                        continue;
                    }
                    //如网站无数据，则跳过
                    if(Get_Html.Length > 0)
                    {
                        // These replacements remove line breaks and tab runs between specific tags
                        // so that the marker pairs passed to CutString below match as contiguous
                        // text. Without them, most fields would come back empty.
                        Get_Html = Get_Html.Replace("style=\"padding-left:15px;\">\r\n\t","style=\"padding-left:15px;\">");
                        Get_Html = Get_Html.Replace("</td>\r\n\t\t<td width=\"14%\"","</td><td width=\"14%\"");
                        Get_Html = Get_Html.Replace("<strong>职位描述：</strong><br>\r\n\t\t    ","<strong>职位描述：</strong><br>");
                        // The 14-tab run is replaced before the 13-tab run. In the other order, a
                        // 14-tab run would keep one stray tab before <td>.
                        Get_Html = Get_Html.Replace("\t\t\t\t\t\t\t\t\t\t\t\t\t\t<td>","<td>");
                        Get_Html = Get_Html.Replace("\t\t\t\t\t\t\t\t\t\t\t\t\t<td>","<td>");
                        Get_Html = Get_Html.Replace("：</td>\n","：</td>");
                        Get_Html = Get_Html.Replace("\n\t\t\t\t\t\t<td>&nbsp;</td>","<td>&nbsp;</td>");
                        Get_Html = Get_Html.Replace("\n\t\t\t\t\t\t\t\t\t</tr>","</tr>");
                        Get_Html = Get_Html.Replace("\n\t\t\t\t\t\t\t\t\t<tr>","<tr>");
                        Get_Html = Get_Html.Replace("\n\t\t\t\t\t\t\t\t\t\t<td>","<td>");

                    }
                    else
                    {
                        continue;
                    }
                    
                    //判断数据是否已存在，如果存在，则跳过
                    string sql_GetData;
                    // Skips an ID already imported from the same source. The pair SourceWeb and
                    // SourceJobid is written onto each job after a successful insert further down.
                    sql_GetData = "Select Jobid From [bst_Company_Job] Where SourceWeb="+Get_Sourceweb+" And SourceJobid="+i.ToString();
                    if(cls_DB.ReaderFlag(sql_GetData))
                    {
                        continue;
                    }
                    // Get_IDUrl is reused to hold the job name cut from the page. This value is
                    // later checked against the keyword and saved as the job's name.
                    Get_IDUrl = cls_Pub.CutString(Get_Html,"style=\"padding-left:15px;\">","    </td></tr>");//职位名称

                    // Text of the title02 cell. It is only passed into company creation.
                    Get_Title = cls_Pub.CutString(Get_Html,"<td align=\"left\" class=\"title02\">","</TD><td>");
                    
                    // A page missing either value is skipped without further lookups.
                    if(Get_IDUrl.Length > 0 && Get_Title.Length > 0)
                    {
                        
                        //检查发布时间是否在给定日期范围内
                        Get_PubDate = cls_Pub.CutString(Get_Html,"发布日期：</td><td width=\"14%\" style=\"padding-left:8px;\">","</td>");//职位发布日期
                        // The date filter applies only when both bounds were given and the page
                        // shows a publish date. If any of the three fails DateTime.TryParse under
                        // the current culture, or the publish date falls outside the bounds, the
                        // job is skipped. Both bounds are inclusive.
                        if(Get_DateMin != "" && Get_DateMax != "" && Get_PubDate != "")
                        {
                            DateTime dt_PubDate, dt_DateMin, dt_DateMax;
                            if(!DateTime.TryParse(Get_PubDate, out dt_PubDate) || !DateTime.TryParse(Get_DateMin, out dt_DateMin) || !DateTime.TryParse(Get_DateMax, out dt_DateMax)
                                || dt_PubDate < dt_DateMin || dt_PubDate > dt_DateMax)
                            {
                                continue;
                            }
                        }

                        //检查标题是否含有用户输入关键字
                        if(Get_RxJobName.Length > 0)
                        {
                            if(Get_IDUrl.IndexOf(Get_RxJobName) < 0)
                            {
                                continue;
                            }
                        }

                        //职位信息赋值
                        in_Audit = "1";	
                        in_Audituser = "";
                        in_Display = "0";
                        in_EndDate = "365";
                        // Combined type in "parent-child|" form, for example "1002-1101|". If the
                        // hidden field is empty, this becomes "1002-|".
                        string tmp_JobType = Get_JobType+"-"+Get_JobTypeSub+"|";
                        in_JobType = tmp_JobType;
                        in_Content = cls_Pub.CutString(Get_Html,"<strong>职位描述：</strong><br>","</p>");
                        in_Sex = "";
                        in_Age = "0";
                        in_Sticktop = "0";
                        in_Recommend = "0";
                        in_Languages = "0";

                        // Contact fields come from labelled table cells. in_HeadEmail is filled
                        // from the fax cell and in_Address from the postal-code cell, and they are
                        // saved under those parameter names.
                        in_Head = cls_Pub.CutString(Get_Html,"联&nbsp;系&nbsp;人：</td><td>","</td>");
                        in_HeadTel = cls_Pub.CutString(Get_Html,"电&nbsp;&nbsp;&nbsp;&nbsp;话：</td><td>","</td>");
                        in_HeadTel2 = "1";
                        in_HeadEmail = cls_Pub.CutString(Get_Html,"传&nbsp;&nbsp;&nbsp;&nbsp;真：</td><td>","</td>");
                        in_ComName = cls_Pub.CutString(Get_Html,"subject=申请贵公司在51job发布的职位\">","</a>");
                        in_EmailWay = "1";
                        in_EmailSry = "";
                        in_Address = cls_Pub.CutString(Get_Html,"邮政编码：</td><td>","</td>");
                        in_HttpCom = cls_Pub.CutString(Get_Html,"line-height:17px\">","</span");
                        in_Examine = "1";
                        in_JobCate = "1";
                        in_EmailPostType = "1";
                        in_FilterWord = "0";

                        in_ResumeNum = "0";
                        // The headcount cell is used only when IsNumeric accepts it. Otherwise the
                        // job keeps "0".
                        string tmp_ResumeNum = cls_Pub.CutString(Get_Html,"招聘人数：</td><td width=\"14%\" style=\"padding-left:8px;\">","</td>");
                        if(cls_Pub.IsNumeric(tmp_ResumeNum) == true)
                        {
                            in_ResumeNum = tmp_ResumeNum;
                        }

                        // City 1001 and "1001-1001|" are the fallback when the location is empty
                        // or matches no place row.
                        in_WorkCity = "1001";
                        in_WorkCityW = "1001";
                        in_JobCateType = "1001-1001|";
                        string Get_Place = cls_Pub.CutString(Get_Html,"工作地点：</td><td width=\"14%\" style=\"padding-left:8px;\">","</td>");
                        if(Get_Place.Length > 0)
                        {
                            // Keeps the text before the first '-' and removes every 省 and 市
                            // character. Single quotes are doubled because the name goes inside a
                            // SQL string literal. For example, "广东省-深圳市" becomes "广东".
                            string[] tempCityrs = Get_Place.Split('-');
                            string tempCity = tempCityrs[0].ToString();
                            tempCity = tempCity.Replace("省","");
                            tempCity = tempCity.Replace("市","");
                            tempCity = tempCity.Replace("'","''");
                            SqlDataReader dr_Place = cls_DB.ReaderRows("Select Pid,Parentid,cnPlaceName From [bst_System_Place] Where cnPlaceName='"+tempCity+"'");
                            // Only the first matching place row is used. A top-level place
                            // (Parentid 0) fills both levels with its own Pid. Otherwise the
                            // parent is the city and the Pid is the district, so Pid 1205 under
                            // parent 1200 gives "1200-1205|".
                            if(dr_Place.Read())
                            {
                                string tmp_Parentid = dr_Place["Parentid"].ToString();
                                string tmp_Pid = dr_Place["Pid"].ToString();
                                if(tmp_Parentid == "0")
                                {
                                    in_WorkCity = tmp_Pid;
                                    in_WorkCityW = tmp_Pid;
                                    in_JobCateType = tmp_Pid+"-"+tmp_Pid+"|";
                                }
                                else
                                {
                                    in_WorkCity = tmp_Parentid;
                                    in_WorkCityW = tmp_Pid;
                                    in_JobCateType = tmp_Parentid+"-"+tmp_Pid+"|";
                                }
                            }
                            dr_Place.Close();
                        }

                        // The salary band text maps to its upper bound. For example, "3000-4499"
                        // maps to 3999 and "50000及以上" to 50000. Unrecognized text keeps 1999. An
                        // empty cell keeps 1999 and sets in_EmailPost to "1".
                        in_Passdate = "1999";
                        in_EmailPost = "0";
                        string Get_Salary = cls_Pub.CutString(Get_Html,"薪水范围：</td><td width=\"14%\" style=\"padding-left:8px;\">","</td>");
                        switch(Get_Salary)
                        {
                            case "1500以下":
                                in_Passdate = "999";
                                break;
                            case "1500-1999":
                                in_Passdate = "1999";
                                break;
                            case "2000-2999":
                                in_Passdate = "2999";
                                break;
                            case "3000-4499":
                                in_Passdate = "3999";
                                break;
                            case "4500-5999":
                                in_Passdate = "5999";
                                break;
                            case "6000-7999":
                                in_Passdate = "7999";
                                break;
                            case "8000-9999":
                                in_Passdate = "9999"; 
                                break;
                            case "10000-14999":
                                in_Passdate = "14999"; 
                                break;
                            case "15000-19999":
                                in_Passdate = "19999"; 
                                break;
                            case "20000-29999":
                                in_Passdate = "29999"; 
                                break;
                            case "30000-49999":
                                in_Passdate = "49999"; 
                                break;
                            case "50000及以上":
                                in_Passdate = "50000"; 
                                break;
                            case "":
                                in_EmailPost = "1";
                                break;
                        }

                        // Education labels map to codes 10 through 80 in steps of 10. Any other
                        // text, including an empty cell, stays 0.
                        in_Education = "0";
                        string Get_Education = cls_Pub.CutString(Get_Html,"学&nbsp;&nbsp;&nbsp;&nbsp;历：</td><td width=\"14%\" style=\"padding-left:8px;\">","</td>");
                        switch(Get_Education)
                        {
                            case "初中":
                                in_Education = "10";
                                break;
                            case "高中":
                                in_Education = "20";
                                break;
                            case "中技":
                                in_Education = "30";
                                break;
                            case "中专":
                                in_Education = "40";
                                break;
                            case "大专":
                                in_Education = "50";
                                break;
                            case "本科":
                                in_Education = "60";
                                break;
                            case "硕士":
                                in_Education = "70";
                                break;
                            case "博士":
                                in_Education = "80";
                                break;
                        }

						// Work-experience labels map to minimum years. Current students map to -2
						// and new graduates to -1. Unlisted text stays 0.
						in_Cyyear = "0";
                        string Get_WorkYear = cls_Pub.CutString(Get_Html,"工作年限：</td><td width=\"14%\" style=\"padding-left:8px;\">","</td>");
                        switch(Get_WorkYear)
                        {
                            case "在读学生":
                                in_Cyyear = "-2";
                                break;
                            case "应届毕业生":
                                in_Cyyear = "-1";
                                break;
                            case "一年以上":
                                in_Cyyear = "1";
                                break;
                            case "二年以上":
                                in_Cyyear = "2";
                                break;
                            case "三年以上":
                                in_Cyyear = "3";
                                break;
                            case "五年以上":
                                in_Cyyear = "5";
                                break;
                            case "八年以上":
                                in_Cyyear = "8";
                                break;
                            case "十年以上":
                                in_Cyyear = "10";
                                break;
                        }

                        in_Culture = "0";
                        in_LanguagesLevel = "0";
                        // The language cell is expected as "language&nbsp;level". The split always
                        // gives at least two parts when "&nbsp;" is present, so index 1 exists.
                        // Unlisted languages or levels keep 0, and this mapping never produces
                        // codes 6 or 8.
                        string Get_Language = cls_Pub.CutString(Get_Html,"外语要求：</td><td width=\"14%\" style=\"padding-left:8px;\">","</td>");
                        if(Get_Language.Length > 0)
                        {
                            if(Get_Language.IndexOf("&nbsp;") >= 0)
                            {
                                string[] tmp_spsLanguage = Get_Language.Split(new string[]{"&nbsp;"},StringSplitOptions.None);
                                switch(tmp_spsLanguage[0].ToString())
                                {
                                    case "英语":
                                        in_Culture = "1";
                                        break;
                                    case "日语":
                                        in_Culture = "2";
                                        break;
                                    case "法语":
                                        in_Culture = "3";
                                        break;
                                    case "德语":
                                        in_Culture = "4";
                                        break;
                                    case "俄语":
                                        in_Culture = "5";
                                        break;
                                    case "西班牙语":
                                        in_Culture = "7";
                                        break;
                                    case "阿拉伯语":
                                        in_Culture = "9";
                                        break;
                                }
                                switch(tmp_spsLanguage[1].ToString())
                                {
                                    case "一般":
                                        in_LanguagesLevel = "1";
                                        break;
                                    case "良好":
                                        in_LanguagesLevel = "2";
                                        break;
                                    case "熟练":
                                        in_LanguagesLevel = "3";
                                        break;
                                    case "精通":
                                        in_LanguagesLevel = "4";
                                        break;
                                }
                            }
                        }

                        // The text between "#gsjj" and the next quote is taken as the source
                        // company id. It must be numeric, as checked below, and is used both to
                        // find the existing account and to tag a new one.
                        Get_HttpUrl = cls_Pub.CutString(Get_Html,"#gsjj","\"");
                        in_ComTitle = "";
                        in_Linkman = cls_Pub.CutString(Get_Html,"class=\"htr\"></td></tr><tr><td>","</td>");
                        in_ComType = "1";
                        in_TagWord = "";
                        in_WebAddress = cls_Pub.CutString(Get_Html,"公司网站：</td><td><a href=\"","\"");//公司网站
                        // Defaults for company fields not read from the page. Trade 1038 is also
                        // the code that several unmatched-looking labels map to.
                        in_Picurl = "0-0";
                        in_Trade = "1038";
                        // The industry text runs up to the next six spaces.
                        string Get_Trade = cls_Pub.CutString(Get_Html,"公司行业：","      ");
                        if(Get_Trade.Length > 0)
                        {
                            // Split with a char array splits on every single space. The first
                            // token is therefore the text before the first space, then trimmed.
                            // Several labels share a code; for example, banking, insurance and
                            // finance all map to 1022. A label not listed keeps 1038.
                            string[] tmp_spsCateSub = Get_Trade.Split("    ".ToCharArray());
                            switch(tmp_spsCateSub[0].ToString().Trim())
                            {
                                case "计算机软件":
                                    in_Trade = "1002";
                                    break;
                                case "计算机硬件":
                                    in_Trade = "1003";
                                    break;
                                case "计算机服务(系统、数据服务，维修)":
                                    in_Trade = "1035";
                                    break;
                                case "通信/电信/网络设备":
                                    in_Trade = "1005";
                                    break;
                                case "通信/电信运营、增值服务":
                                    in_Trade = "1005";
                                    break;
                                case "互联网/电子商务":
                                    in_Trade = "1001";
                                    break;
                                case "网络游戏":
                                    in_Trade = "1038";
                                    break;
                                case "电子技术/半导体/集成电路":
                                    in_Trade = "1004";
                                    break;
                                case "仪器仪表/工业自动化":
                                    in_Trade = "1009";
                                    break;
                                case "会计/审计":
                                    in_Trade = "1021";
                                    break;
                                case "金融/投资/证券":
                                    in_Trade = "1022";
                                    break;
                                case "银行":
                                    in_Trade = "1022";
                                    break;
                                case "保险":
                                    in_Trade = "1022";
                                    break;
                                case "贸易/进出口":
                                    in_Trade = "1008";
                                    break;
                                case "批发/零售":
                                    in_Trade = "1007";
                                    break;
                                case "快速消费品(食品,饮料,化妆品)":
                                    in_Trade = "1019";
                                    break;
                                case "服装/纺织/皮革":
                                    in_Trade = "1020";
                                    break;
                                case "家具/家电/工艺品/玩具":
                                    in_Trade = "1020";
                                    break;
                                case "办公用品及设备":
                                    in_Trade = "1027";
                                    break;
                                case "机械/设备/重工":
                                    in_Trade = "1013";
                                    break;
                                case "汽车及零配件":
                                    in_Trade = "1014";
                                    break;
                                case "制药/生物工程":
                                    in_Trade = "1012";
                                    break;
                                case "医疗/护理/保健/卫生":
                                    in_Trade = "1031";
                                    break;
                                case "医疗设备/器械":
                                    in_Trade = "1031";
                                    break;
                                case "广告":
                                    in_Trade = "1016";
                                    break;
                                case "公关/市场推广/会展":
                                    in_Trade = "1016";
                                    break;
                                case "影视/媒体/艺术":
                                    in_Trade = "1017";
                                    break;
                                case "文字媒体/出版":
                                    in_Trade = "1017";
                                    break;
                                case "印刷/包装/造纸":
                                    in_Trade = "1028";
                                    break;
                                case "房地产开发":
                                    in_Trade = "1023";
                                    break;
                                case "建筑与工程":
                                    in_Trade = "1023";
                                    break;
                                case "家居/室内设计/装潢":
                                    in_Trade = "1037";
                                    break;
                                case "物业管理/商业中心":
                                    in_Trade = "1023";
                                    break;
                                case "中介服务":
                                    in_Trade = "1032";
                                    break;
                                case "专业服务(咨询，人力资源)":
                                    in_Trade = "1021";
                                    break;
                                case "检测，认证":
                                    in_Trade = "1038";
                                    break;
                                case "法律":
                                    in_Trade = "1021";
                                    break;
                                case "教育/培训":
                                    in_Trade = "1030";
                                    break;
                                case "学术/科研":
                                    in_Trade = "1030";
                                    break;
                                case "餐饮业":
                                    in_Trade = "1024";
                                    break;
                                case "酒店/旅游":
                                    in_Trade = "1024";
                                    break;
                                case "娱乐/休闲/体育":
                                    in_Trade = "1026";
                                    break;
                                case "美容/保健":
                                    in_Trade = "1031";
                                    break;
                                case "生活服务":
                                    in_Trade = "1038";
                                    break;
                                case "交通/运输/物流":
                                    in_Trade = "1025";
                                    break;
                                case "航天/航空":
                                    in_Trade = "1038";
                                    break;
                                case "石油/化工/矿产/地质":
                                    in_Trade = "1011";
                                    break;
                                case "采掘业/冶炼":
                                    in_Trade = "1011";
                                    break;
                                case "电力/水利":
                                    in_Trade = "1010";
                                    break;
                                case "原材料和加工":
                                    in_Trade = "1038";
                                    break;
                                case "政府":
                                    in_Trade = "1033";
                                    break;
                                case "非盈利机构":
                                    in_Trade = "1033";
                                    break;
                                case "环保":
                                    in_Trade = "1036";
                                    break;
                                case "农业/渔业/林业":
                                    in_Trade = "1034";
                                    break;
                                case "多元化业务集团公司":
                                    in_Trade = "1038";
                                    break;
                            }
                        }
                        // Company ownership type. European-or-not variants of foreign and joint
                        // ventures share codes 2 and 3. Anything else keeps 20.
                        in_Nature = "20";
                        string Get_Nature = cls_Pub.CutString(Get_Html,"公司性质：","      ");
                        switch(Get_Nature)
                        {
                            case "外资(欧美)":
                                in_Nature = "2";
                                break;
                            case "外资(非欧美)":
                                in_Nature = "2";
                                break;
                            case "合资(欧美)":
                                in_Nature = "3";
                                break;
                            case "合资(非欧美)":
                                in_Nature = "3";
                                break;
                            case "国企/上市公司":
                                in_Nature = "1";
                                break;
                            case "民营/私营公司":
                                in_Nature = "4";
                                break;
                        }
                        // Company size bands map to upper-bound codes, so "50-150人" gives 199. An
                        // unmatched or empty value keeps 49.
                        in_ComSize = "49";
                        string Get_ComSize = cls_Pub.CutString(Get_Html,"公司规模：","      ");
                        switch(Get_ComSize)
                        {
                            case "少于50人":
                                in_ComSize = "49";
                                break;
                            case "50-150人":
                                in_ComSize = "199";
                                break;
                            case "150-500人":
                                in_ComSize = "499";
                                break;
                            case "500人以上":
                                in_ComSize = "1000";
                                break;
                        }
                        //检查是否有该企业的信息，如果没有，则新增该企业
                        if(!cls_Pub.IsNumeric(Get_HttpUrl))
                        {
                            continue;
                        }
                        string sql_GetAccount;
						// An account already imported from the same source company is reused,
						// along with its Comid and Username.
						sql_GetAccount = "Select Comid,Username From [bst_Company_Account] Where SourceWeb="+Get_Sourceweb+" And SourceComid="+Get_HttpUrl;
						SqlDataReader dr_Account = cls_DB.ReaderRows(sql_GetAccount);
						if(dr_Account.Read())
						{
                            in_Comid = dr_Account["Comid"].ToString();
                            in_Username = dr_Account["Username"].ToString();
						}
						else
						{
                            // Fallback registration data for a new company: today as the start,
                            // three months ahead as the end, empty settings and zero quotas. These
                            // are used when no level-1 service row exists.
                            string in_ComInfo = "";
                            string in_jobnum = "0";
                            string in_resumenum = "0";
                            string in_RegDate = System.DateTime.Now.Date.ToShortDateString();
                            string in_EndDate0 = System.DateTime.Now.AddMonths(3).ToShortDateString();
                            string temp_RegDate,tmp_TermUnit;
                            //读取注册企业参数
                            SqlDataReader dr_Com = cls_DB.ReaderRows("Select Setting,TermUnit,Terms,JobNum,ResumeNum From [bst_Company_Service] Where Levelid=1");
                            if(dr_Com.Read())
                            {
                                in_ComInfo = dr_Com["Setting"].ToString();
                                tmp_TermUnit = dr_Com["TermUnit"].ToString();
                                temp_RegDate = dr_Com["Terms"].ToString();
                                in_RegDate = System.DateTime.Now.Date.ToShortDateString();
                                in_EndDate0 = cls_Pub.Public_ToDate(tmp_TermUnit,Convert.ToInt32(temp_RegDate));
                                in_jobnum = dr_Com["JobNum"].ToString();
                                in_resumenum = dr_Com["ResumeNum"].ToString();
                            }
                            dr_Com.Close();
                            // Creates the company with the scraped and mapped fields. A result of
                            // "0" is treated as failure below.
                            in_Comid = cls_Offices.Offices_Collection_CompanyAdd(in_ComName,Get_Title,in_ComTitle,in_Trade,in_Nature,in_ComSize,in_Linkman,in_Head,in_ComType,in_TagWord,in_HeadTel,in_HeadEmail,
                                in_HeadTel2,in_EmailWay,in_WorkCity,in_WorkCityW,in_HttpCom,in_Address,in_WebAddress,in_Picurl,"",in_RegDate,in_EndDate0,in_ComInfo,in_jobnum,in_resumenum,
                                "","",Get_Subid);

                            if(in_Comid != "0")
                            {
                                // The new account gets username "Com" plus its id. Its password is
                                // the MD5 hash of a fresh random GUID, and the GUID itself is not
                                // kept by this page. SourceWeb and SourceComid are set so that
                                // later imports find this account through the lookup above.
                                in_Username = "Com"+in_Comid;
                                string new_Password = FormsAuthentication.HashPasswordForStoringInConfigFile(Guid.NewGuid().ToString(),"MD5");
                                cls_DB.UpdateData("Update [bst_Company_Account] Set Username='"+in_Username+"',Password='"+new_Password+"',SourceWeb="+
                                    Get_Sourceweb+",SourceComid="+Get_HttpUrl+" Where Comid="+in_Comid);
                            }
                            else
                            {
                                // The reader must be closed here because continue skips the Close
                                // call after this block.
                                dr_Account.Close();
                                continue;
                            }

						}
                        dr_Account.Close();

						// Adds the job under the found or new company. A result of "0" means
						// nothing was added, and the ID is then neither tagged nor counted.
						in_Jobid = cls_CompanyDB.Company_Job_Add(in_Comid,in_Username,Get_IDUrl,in_Audit,in_Audituser,
                            in_Display,in_ResumeNum,in_EndDate,in_JobType,in_JobCateType,in_Content,in_Passdate,in_EmailPost,in_Sex,
                            in_Age,in_Education,in_Cyyear,in_Sticktop,in_Recommend,in_Languages,in_Culture,in_LanguagesLevel,in_Head,in_HeadTel,
                            in_HeadTel2,in_HeadEmail,in_ComName,in_EmailWay,in_EmailSry,in_Address,in_HttpCom,in_Examine,in_JobCate,in_EmailPostType,in_FilterWord);

                        if(in_Jobid != "0")
                        {
                            //更新数据来源
                            cls_DB.UpdateData("Update [bst_Company_Job] Set SourceWeb="+Get_Sourceweb+
                                ",SourceJobid="+i.ToString()+" Where Jobid="+in_Jobid);
                            //更新静态页面
                            string out_CompanyHtml = cls_CompanyDB.Build_HtmlCompany(in_Comid,"0");
                            out_CompanyHtml = cls_CompanyDB.Build_HtmlJobDetail(in_Comid,in_Jobid,"0");
                            // Only jobs whose insert returned a non-zero id are counted.
                            intCount++;
                        }
                    }

                }
                
                // Reports the total added and sends the browser back. IDs that were skipped for
                // any reason are not reported separately.
                Response.Write("<script>alert('共采集到 "+intCount.ToString()+" 条职位！');history.back(-1);</script>");
            }
        }
    }
}
