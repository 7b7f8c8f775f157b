/*
 * Lets a signed-in company account create a saved search and stores it through
 * CompanyDB.Company_Searcher_Add. On first load it checks that the site is open and that the
 * session allows the feature. It then fills the dropdowns from lookup tables and wires onchange
 * scripts that request sub-lists. The same page answers those requests: when jobtypeid,
 * wishworkplace or provinceid is present, Page_Load writes a comma-separated "id|name" list and
 * ends the response instead of rendering. On submit it enforces a cap of five searches per
 * account, saves the fields, recounts the account's stored searches into bst_Company_Account and
 * redirects to Com_Searcher.aspx.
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
using Discuz.Config;

namespace DranoVio.c_Company
{
public class Com_Searcher_Add : System.Web.UI.Page
{
    /// <summary>
    /// The three pub_ fields are public so the page markup can read them; the name and domain stay
    /// null if Web_Config finds no parameter row.
    /// </summary>
    public string     pub_WebName;
    public string     pub_WebDomain;
    /// <summary>
    /// Taken from Session["Subid"] on every request and passed to System_Parameter_Title.
    /// </summary>
    public string     pub_Subid;
    protected TextBox                     txt_SearchName;
    protected RequiredFieldValidator      rfv_SearchName;
    protected DropDownList                ddl_JobType;
    protected DropDownList                ddl_JobTypeSub;
    protected DropDownList                ddl_WishWorkPlaceArea;
    protected DropDownList                ddl_WishWorkPlaceCity;
    protected DropDownList                ddl_Trade;
    protected DropDownList                ddl_JobProperty;
    protected DropDownList                ddl_Degree;
    protected DropDownList                ddl_WorkYears;
    protected DropDownList                ddl_Sex;
    protected DropDownList                ddl_MinAge;
    protected DropDownList                ddl_MaxAge;
    protected DropDownList                ddl_WorkPlaceArea;
    protected DropDownList                ddl_WorkPlaceCity;
    protected DropDownList                ddl_PublishDate;
    protected TextBox                     txt_Key;
    protected RadioButtonList             rbn_AgentFlag;
    protected DropDownList                ddl_MaxNum;
    protected TextBox                     txt_AcceptMail;
    protected Label                       lbl_AcceptMail;
    protected RegularExpressionValidator  rev_Email;
    protected Button                      btn_Submit;
    protected Label                       lbl_Error;
    protected HtmlInputHidden             hid_JobTypeSub;
    protected HtmlInputHidden             hid_WishWorkPlaceCity;
    protected RangeValidator              rav_JobType;
    protected RangeValidator              rav_JobTypeSub;
    protected HtmlInputHidden             hid_WorkPlaceCity;
    protected CheckBox                    chk_EnResume;
    /// <summary>
    /// These component instances are created for each request and are not shared between requests.
    /// </summary>
    DranoVio.Components.Publics     BLL_Pub = new DranoVio.Components.Publics();
    DranoVio.Components.Database    DB      = new DranoVio.Components.Database();
    DranoVio.Components.CompanyDB   C_DB    = new DranoVio.Components.CompanyDB();
    protected void Page_Load(object sender, EventArgs e)
        {
			// Runs before everything else, including sub-list requests, so a request without Subid
			// is redirected before any list is written.
			if(Session["Subid"]==null) { Response.Redirect("../Index.aspx"); } else { pub_Subid=Session["Subid"].ToString(); }
            // The lookup binding and script wiring run only on the first GET; on postbacks the
            // dropdown contents come back from view state.
            if (!Page.IsPostBack)
            {
                // Web_Config runs before Check_Privilege, so a closed site shows its closing
                // notice even to visitors who are not logged in.
                Web_Config();
                Check_Privilege();
				TradeBind();
                DegreeBind();
                YearsBind();
                JobTypeBind();
                // Changing the job type calls the page script XmlPost_JobTypeSub with the select
                // element.
                ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
                // Copies the chosen value into hid_JobTypeSub, because btn_Submit_Click reads that
                // hidden input and not this dropdown's SelectedValue.
                ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
                Xml_Post_WishWorkPlaceCity();
                ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");
                ddl_WishWorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WishWorkPlaceCity.value=this.options[this.selectedIndex].value;");
                Xml_Post_WorkPlaceCity();
                ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
                ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
            }
            // Runs on every request. If jobtypeid has a value, Post_JobTypeSubBind writes the list
            // and ends the response, so none of the later steps run. Otherwise one item with an
            // empty label and value 1000 is added.
            if (jobtypeid != "")
                Post_JobTypeSubBind(jobtypeid);
            else
                ddl_JobTypeSub.Items.Add(new ListItem("","1000"));
            // Same pattern for the wished place: a wishworkplace value returns its city list,
            // otherwise an item labelled 不限 with value 1000 is added.
            if (wishworkplace != "")
                Post_WishWorkPlaceCityBind(wishworkplace);
            else
                ddl_WishWorkPlaceCity.Items.Add(new ListItem("不限","1000"));
            // Same pattern for the work place, keyed by provinceid.
            if (provinceid != "")
                Post_WorkPlaceCityBind(provinceid);
            else
                ddl_WorkPlaceCity.Items.Add(new ListItem("不限","1000"));	                
        }
    /// <summary>
    /// Redirects to Login.aspx, with the current path as Prevurl, unless all four company session
    /// keys are set. It then requires comSetting to contain "11" and comTerm not to equal "0".
    /// </summary>
    private void Check_Privilege()
        {
            if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null) { Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString()); } 
            string tmp_comSetting=Session["comSetting"].ToString();
            string tmp_comTerm=Session["comTerm"].ToString();
			// IndexOf tests for a substring, so a comSetting of "3,11,4" passes and "1,2" does
			// not; either failed test goes to the error page with Param 2911.
			if (tmp_comSetting.IndexOf("11")<0 || tmp_comTerm=="0") { Response.Redirect("../c_Public/Error.aspx?Param=2911&PrevUrl="+Request.CurrentExecutionFilePath.ToString()); } 
        }
    // Web Config
    private void Web_Config()
        {
            DranoVio.Components.Systems BLL_Sys=new DranoVio.Components.Systems();	
            // When the reader is null the page continues with pub_WebName and pub_WebDomain unset.
            SqlDataReader dr_Sys=BLL_Sys.System_Parameter_Title(pub_Subid);
            if (dr_Sys!=null)
            {
                // WebState is compared as the text "False". When it matches, the page writes
                // CloseInfo, closes the reader and then calls Response.End, which stops the
                // request before the reader line below could run.
                if (dr_Sys["WebState"].ToString()=="False") { Response.Write(dr_Sys["CloseInfo"].ToString()); dr_Sys.Close(); Response.End(); }
                pub_WebName=dr_Sys["WebName"].ToString();
                pub_WebDomain=dr_Sys["WebDomain"].ToString();
                dr_Sys.Close();
            }
        }
    #region [ WebForm Designer generated code ]
    /// <summary>
    /// InitializeComponent must run before base.OnInit so Page_Load is attached to Load.
    /// </summary>
    override protected void OnInit(EventArgs e)
    {
        //
        // CODEGEN: This call is required by the ASP.NET Web Form Designer.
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

    #region ======== Xml_Post_JobTypeSub ========
    // 当前期望职位初始绑定
    private void JobTypeBind()
    {
        // Reads only top-level job types (Parentid=0) in Orderid order; the row whose Jid is 1000
        // is shown with an empty label.
        SqlDataReader Sqldr=DB.ReaderRows("Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc");
        while (Sqldr.Read())
            if (Sqldr["Jid"].ToString()=="1000")
                ddl_JobType.Items.Add(new ListItem("",Sqldr["Jid"].ToString()));
            else
                ddl_JobType.Items.Add(new ListItem(Sqldr["cnJobName"].ToString(),Sqldr["Jid"].ToString()));
        Sqldr.Close();
    }
    /// <summary>
    /// Prefers a non-empty ViewState value and otherwise falls back to Request["jobtypeid"], which
    /// searches the query string, form, cookies and server variables; it returns "" when neither
    /// has a value.
    /// </summary>
    private string jobtypeid
    {
        get
            {
                if (ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "")
                    return ViewState["jobtypeid"].ToString();
                else if (Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
                    return Request["jobtypeid"];
                else
                    return "";
            }
        set {ViewState["jobtypeid"]=value;}
    }
    /// <summary>
    /// Answers the sub-list request. Input that does not parse as an int ends the response with no
    /// body. Only the parsed integer goes into the SQL. Rows are the type itself (Jid=id) plus its
    /// children (Parentid=id), ordered by Parentid, so a top-level parent with Parentid 0 sorts
    /// ahead of its children.
    /// </summary>
    private void Post_JobTypeSubBind(string jobTypeId)
    {
        string returnValue="";
        int id;
        if (!int.TryParse(jobTypeId, out id))
        {
            Response.End();
            return;
        }
        string strSql="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+id+" or Parentid="+id+" Order By Parentid Asc,Orderid Asc";
        DataSet ds = new DataSet();
        ds=DB.ReaderDataSet(strSql);
        if (ds.Tables[0].Rows.Count!=0)
        {
            // For id 5 with children 12 and 13 this builds ",5|Name,12|- A,13|- B". Substring(1)
            // then drops the leading comma. Only rows after the first get the "- " prefix.
            returnValue+=","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
            for(int i=1;i<ds.Tables[0].Rows.Count;i++)
                returnValue+=","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
            returnValue=returnValue.Substring(1);
        }
        // When no rows match, an empty string is written.
        Response.Write(returnValue);
        // Ending here keeps the page HTML out of the reply, so the caller receives only the list
        // text.
        Response.End();
    }
    #endregion
    #region ======== Xml_Post_WishWorkPlaceCity ========
    // 期望地点初始绑定
    private void Xml_Post_WishWorkPlaceCity()
    {
        // Fills the wished-area dropdown with top-level places; the row whose Pid is 1000 gets the
        // fixed label 地区不限 instead of its stored name.
        SqlDataReader Sqldr=DB.ReaderRows("Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc");
        while (Sqldr.Read())
            if (Sqldr["Pid"].ToString()=="1000")
                ddl_WishWorkPlaceArea.Items.Add(new ListItem("地区不限",Sqldr["Pid"].ToString()));
            else
                ddl_WishWorkPlaceArea.Items.Add(new ListItem(Sqldr["cnPlaceName"].ToString(),Sqldr["Pid"].ToString()));
        Sqldr.Close();		
    }
    private string wishworkplace
    {
        get
            {
                if (ViewState["wishworkplace"] != null && ViewState["wishworkplace"].ToString() != "")
                    return ViewState["wishworkplace"].ToString();
                else if (Request["wishworkplace"] != null && Request["wishworkplace"].ToString() != "")
                    return Request["wishworkplace"];
                else
                    return "";
            }
        set {ViewState["wishworkplace"]=value;}
    }
    /// <summary>
    /// Same parse, query and "id|name" output as Post_JobTypeSubBind, read from bst_System_Place; a
    /// value that does not parse ends the response empty.
    /// </summary>
    private void Post_WishWorkPlaceCityBind(string provinceId)
    {
        string returnValue="";
        int id;
        if (!int.TryParse(provinceId, out id))
        {
            Response.End();
            return;
        }
        string strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+id+" or Parentid="+id+" Order By Parentid Asc,Orderid Asc";
        DataSet ds = new DataSet();
        ds=DB.ReaderDataSet(strSql);
        if (ds.Tables[0].Rows.Count!=0)
        {
            returnValue+=","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
            for(int i=1;i<ds.Tables[0].Rows.Count;i++)
                returnValue+=","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
            returnValue=returnValue.Substring(1);
        }
        Response.Write(returnValue);
        Response.End();
    }
    #endregion
    #region ======== Xml_Post_WorkPlaceCity ========
    // 工作地点初始绑定
    private void Xml_Post_WorkPlaceCity()
    {
        // Same top-level place binding as Xml_Post_WishWorkPlaceCity, but for ddl_WorkPlaceArea.
        SqlDataReader Sqldr=DB.ReaderRows("Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc");
        while (Sqldr.Read())
            if (Sqldr["Pid"].ToString()=="1000")
                ddl_WorkPlaceArea.Items.Add(new ListItem("地区不限",Sqldr["Pid"].ToString()));
            else
                ddl_WorkPlaceArea.Items.Add(new ListItem(Sqldr["cnPlaceName"].ToString(),Sqldr["Pid"].ToString()));
        Sqldr.Close();
    }
    /// <summary>
    /// Same ViewState-then-Request lookup as jobtypeid, using the key provinceid.
    /// </summary>
    private string provinceid
    {
        get
        {
                if (ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "")
                    return ViewState["provinceid"].ToString();
                else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
                    return Request["provinceid"];
            else return "";
        }
        set {ViewState["provinceid"]=value;}
    }
    /// <summary>
    /// Same as Post_WishWorkPlaceCityBind; it is called for provinceid requests from the work-place
    /// area dropdown.
    /// </summary>
    private void Post_WorkPlaceCityBind(string provinceId)
    {
        string returnValue="";
        int id;
        if (!int.TryParse(provinceId, out id))
        {
            Response.End();
            return;
        }
        string strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+id+" or Parentid="+id+" Order By Parentid Asc,Orderid Asc";
        DataSet ds = new DataSet();
        ds=DB.ReaderDataSet(strSql);
        if (ds.Tables[0].Rows.Count!=0)
        {
            returnValue+=","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
            for(int i=1;i<ds.Tables[0].Rows.Count;i++)
                returnValue+=","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
            returnValue=returnValue.Substring(1);
        }
        Response.Write(returnValue);
        Response.End();
    }
    #endregion

	#region ======== Bind DataTable ========
    // 从事行业
    private void TradeBind()
    {
        // Binds every trade row, with no filter and no placeholder item.
        SqlDataReader Sqldr=DB.ReaderRows("Select TID,cnName From [bst_System_Trade] Order by Orderid Asc");
        while (Sqldr.Read()) ddl_Trade.Items.Add(new ListItem(Sqldr["cnName"].ToString(),Sqldr["TID"].ToString()));
        Sqldr.Close();
    }
	// 学历要求
	private void DegreeBind()
	{
        // Binds every degree row in Orderid order.
        SqlDataReader Sqldr=DB.ReaderRows("Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc");
        while (Sqldr.Read()) ddl_Degree.Items.Add(new ListItem(Sqldr["cnName"].ToString(),Sqldr["Mid"].ToString()));
        Sqldr.Close();
	}
    // 年龄要求
	private void YearsBind()
	{
	    // Adds ages 18 through 60 inclusive, 43 items, to both dropdowns; this method does not
	    // compare the minimum with the maximum.
	    for(int i=18;i<=60;i++)
		{
            ddl_MinAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
            ddl_MaxAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
		}
	}
    #endregion

    #region ======== 提交数据 ========
    /// <summary>
    /// Saves the search. Only Comid and comUsername are checked again here; the setting and term
    /// checks from Check_Privilege are not repeated on postback.
    /// </summary>
    protected void btn_Submit_Click(object sender, System.EventArgs e)
    {
        if (Session["Comid"] == null || Session["comUsername"] == null)  { Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString()); }
        string Comid            = Session["Comid"].ToString();
        string comUsername      = Session["comUsername"].ToString();
        string SearchName       = BLL_Pub.ReplaceString(txt_SearchName.Text.ToString());
        // JobTypeSub and the two place values come from the hidden inputs that the onchange
        // scripts fill.
        string JobTypeSub       = BLL_Pub.ReplaceString(hid_JobTypeSub.Value.ToString());
        string WishWorkPlace    = BLL_Pub.ReplaceString(hid_WishWorkPlaceCity.Value.ToString());
		string Trade            = BLL_Pub.ReplaceString(ddl_Trade.SelectedValue.ToString());
        string JobProperty      = BLL_Pub.ReplaceString(ddl_JobProperty.SelectedValue.ToString());
        string Degree           = BLL_Pub.ReplaceString(ddl_Degree.SelectedValue.ToString());
        string WorkYears        = BLL_Pub.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
        string Sex              = BLL_Pub.ReplaceString(ddl_Sex.SelectedValue.ToString());
        string MinAge           = BLL_Pub.ReplaceString(ddl_MinAge.SelectedValue.ToString());
        string MaxAge           = BLL_Pub.ReplaceString(ddl_MaxAge.SelectedValue.ToString());
        string WorkPlace        = BLL_Pub.ReplaceString(hid_WorkPlaceCity.Value.ToString());
        string PublishDate      = BLL_Pub.ReplaceString(ddl_PublishDate.SelectedValue.ToString());
        string checkEnResume;
        string Key              = BLL_Pub.ReplaceString(txt_Key.Text.ToString());
        string AgentFlag        = BLL_Pub.ReplaceString(rbn_AgentFlag.SelectedValue.ToString());
        string AcceptMail       = BLL_Pub.ReplaceString(txt_AcceptMail.Text.ToString());
        string MaxNum           = BLL_Pub.ReplaceString(ddl_MaxNum.SelectedValue.ToString());
        string strSql;
        string returnValue;
		// The checkbox is stored as the text "1" or "0".
		if (chk_EnResume.Checked)
		    checkEnResume="1";
		else
		    checkEnResume="0";
        // When AgentFlag is "1" an address is required; otherwise it writes an alert script that
        // goes back in history, and nothing is saved.
        if (AgentFlag=="1" && AcceptMail=="") Response.Write("<script>alert('请输入接收邮件地址！');history.back(-1);</script>");            
        else
        {
            // Comid is concatenated as it comes from the session, while the username has its
            // single quotes doubled.
            strSql="Select SearcherNum From [bst_Company_Account] Where Comid="+Comid+" And Username='"+comUsername.Replace("'","''")+"'";
            SqlDataReader Sqldr=DB.ReaderRow(strSql);
            // When no account row is found the reader is null, the cap check is skipped and the
            // insert still runs.
            if (Sqldr!=null)
            {
                int tmp_SearcherNum=Convert.ToInt32(Sqldr["SearcherNum"].ToString());
                // The stored SearcherNum is compared with 5, so an account holding 5 gets the
                // alert and returns before any insert.
                if (tmp_SearcherNum>=5)
                {
                    Sqldr.Close();
                    Response.Write("<script>alert('您的搜索器已经达到5份，不能创建新的搜索器！');history.back(-1);</script>");	
                    return;
                }
                Sqldr.Close();
            }
            // Company_Searcher_Add returns a string, and "0" is treated as a failed save.
            returnValue=C_DB.Company_Searcher_Add(Comid,comUsername,SearchName,JobTypeSub,WishWorkPlace,Trade,JobProperty,Degree,WorkYears,Sex,MinAge,MaxAge,WorkPlace,PublishDate,checkEnResume,Key,AgentFlag,AcceptMail,MaxNum);
            if (returnValue!="0")
            {
                // SearcherNum is recomputed by counting the account's rows in bst_Company_Searcher
                // rather than adding one, so after a save with 3 rows already stored it becomes 4.
                strSql="Update [bst_Company_Account] Set SearcherNum=(Select Count(Mid) From [bst_Company_Searcher] Where Comid="+Comid+" And Username='"+comUsername.Replace("'","''")+"') Where Comid="+Comid+" And Username='"+comUsername.Replace("'","''")+"'";
                DB.UpdateData(strSql);
                // Redirect only after the count update, so the list page sees the new total.
                Response.Redirect("Com_Searcher.aspx");	
            }
            else
                lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
        }
    }
    #endregion
}
}
