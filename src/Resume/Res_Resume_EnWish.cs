/*
 * Edits the English wish-job section of a logged-in person's resume. On first load it checks the
 * session, reads the site settings, fills the trade, job type, place and start-date lists, and
 * then loads the stored values for the Resid in the request. The same page also answers lookup
 * requests from its scripts: when a wishjobid, provinceid or currentjobid value arrives, Page_Load
 * writes a plain comma list of that item and its children and ends the response. Multi-select
 * choices travel in hidden fields as pipe-delimited strings, which LoadResume fills and
 * btn_Submit_Click saves back. Saving updates the resume row, recomputes its level, stamps the
 * account and rebuilds the HTML resume.
 */
using DranoVio.Components;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Caching;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace DranoVio.Resume
{
  public class Res_Resume_EnWish : Page
  {
    /// <summary>
    /// Site name read from the system parameters by LoadWebParameter. That call sits inside the
    /// first-load branch, so this field stays unset on postbacks.
    /// </summary>
    public string pub_WebName;
    protected DropDownList ddl_WorkYears;
    protected RadioButtonList rbn_Abroad;
    protected DropDownList ddl_CurrentPayType;
    protected DropDownList ddl_CurrentPayCurrency;
    protected DropDownList ddl_CurrentTrade;
    protected DropDownList ddl_OnJobYear;
    protected DropDownList ddl_OnJobMonth;
    protected DropDownList ddl_OnJobDay;
    protected TextBox txt_CurrentPay;
    protected RegularExpressionValidator rev_CurrentPay;
    protected TextBox txt_Require;
    protected Button btn_Submit;
    /// <summary>
    /// Holds the current job id chosen on the client. The onchange script set in Page_Load writes
    /// it, and btn_Submit_Click reads this field rather than ddl_CurrentJob.
    /// </summary>
    protected HtmlInputHidden hid_CurrentJob;
    /// <summary>
    /// Raw stored wish trade ids joined with '|', such as "3|7|". LoadResume fills it, and
    /// btn_Submit_Click saves it after passing it through ReplaceString.
    /// </summary>
    protected HtmlInputHidden hid_WishTrade;
    /// <summary>
    /// Raw stored wish job entries in the "a-b|" form. They are restored by LoadResume and saved
    /// back by btn_Submit_Click.
    /// </summary>
    protected HtmlInputHidden hid_WishJob;
    /// <summary>
    /// Raw stored wish work place entries in the "a-b|" form. They are restored by LoadResume and
    /// saved back by btn_Submit_Click.
    /// </summary>
    protected HtmlInputHidden hid_WishWorkPlace;
    protected DropDownList ddl_CurrentJobLevel;
    protected DropDownList ddl_CurrentJobType;
    protected DropDownList ddl_CurrentJob;
    protected RangeValidator rav_CurrentJobLevel;
    protected RequiredFieldValidator rfv_WorkYears;
    protected DropDownList ddl_WishPayType;
    protected DropDownList ddl_WishPayCurrency;
    protected TextBox txt_WishPay;
    protected CheckBox chk_WishConsult;
    protected RegularExpressionValidator rev_WishPay;
    protected DropDownList ddl_OnJobType;
    protected RequiredFieldValidator rfv_CurrentTrade;
    protected DropDownList ddl_WishWorkPlaceArea;
    protected ListBox lib_WishWorkPlaceCity;
    protected RequiredFieldValidator rfv_WishWorkPlace;
    protected ListBox lib_WishWorkPlace;
    protected ListBox lib_WishTradeBox;
    protected ListBox lib_WishTrade;
    protected DropDownList ddl_WishJob;
    protected ListBox lib_WishJobBox;
    protected RangeValidator rav_CurrentJobType;
    protected RangeValidator rav_CurrentJob;
    protected RadioButtonList rbn_WishJobProperty;
    protected RequiredFieldValidator rfv_WishTrade;
    protected RequiredFieldValidator rfv_WishJob;
    protected ListBox lib_WishJob;
    protected Label lbl_Error;
    /// <summary>
    /// Helper objects created with each page instance. mobjDB runs the SQL strings built below,
    /// mobjResumeDB reads resume rows, and mobjSystems turns stored ids into display names.
    /// </summary>
    private Publics mobjPubFun = new Publics();
    private Database mobjDB = new Database();
    private ResumeDB mobjResumeDB = new ResumeDB();
    private Systems mobjSystems = new Systems();

    /// <summary>
    /// Province id for the place lookup reply. It comes from ViewState when set there; otherwise it
    /// comes from Request["provinceid"], which searches the query string, form, cookies and server
    /// variables. It is empty when neither has it.
    /// </summary>
    private string ProvinceId
    {
      get
      {
        if (this.ViewState["provinceid"] != null && this.ViewState["provinceid"].ToString() != "")
          return this.ViewState["provinceid"].ToString();
        return this.Request["provinceid"] != null && this.Request["provinceid"].ToString() != "" ? this.Request["provinceid"] : "";
      }
      set
      {
        this.ViewState["provinceid"] = value;
      }
    }

    /// <summary>
    /// Same lookup order as ProvinceId, keyed by currentjobid; a non-empty value makes Page_Load
    /// answer with WriteCurrentJob.
    /// </summary>
    private string CurrentJobId
    {
      get
      {
        if (this.ViewState["currentjobid"] != null && this.ViewState["currentjobid"].ToString() != "")
          return this.ViewState["currentjobid"].ToString();
        return this.Request["currentjobid"] != null && this.Request["currentjobid"].ToString() != "" ? this.Request["currentjobid"] : "";
      }
      set
      {
        this.ViewState["currentjobid"] = value;
      }
    }

    /// <summary>
    /// Same lookup order as ProvinceId, keyed by wishjobid; a non-empty value makes Page_Load
    /// answer with WriteWishJob.
    /// </summary>
    private string WishJobId
    {
      get
      {
        if (this.ViewState["wishjobid"] != null && this.ViewState["wishjobid"].ToString() != "")
          return this.ViewState["wishjobid"].ToString();
        return this.Request["wishjobid"] != null && this.Request["wishjobid"].ToString() != "" ? this.Request["wishjobid"] : "";
      }
      set
      {
        this.ViewState["wishjobid"] = value;
      }
    }

    private void Page_Load(object sender, EventArgs e)
    {
      // Setup runs only on the first request; postbacks keep list items and selections through
      // ViewState.
      if (!this.Page.IsPostBack)
      {
        this.CheckLogin();
        this.LoadWebParameter();
        this.BindOnJobDate();
        this.BindTrade();
        this.BindCurrentJobType();
        // Control attributes are kept in ViewState, so attaching these client handlers once on
        // first load is enough.
        this.ddl_CurrentJobType.Attributes.Add("onchange", "XmlPost_CurrentJob(this);");
        // Copies the chosen job id into hid_CurrentJob on the client, because the server saves
        // from the hidden field.
        this.ddl_CurrentJob.Attributes.Add("onchange", "javascript:document.Form1.hid_CurrentJob.value=this.options[this.selectedIndex].value;");
        this.BindWishJob();
        this.ddl_WishJob.Attributes.Add("onchange", "XmlPost_WishJobBox(this);");
        this.BindWishWorkPlace();
        this.ddl_WishWorkPlaceArea.Attributes.Add("onchange", "XmlPost_WishWorkPlaceCity(this);");
      }
      // These lookup checks run on every request, postbacks included. Each Write* method ends the
      // response, so at most one reply is sent and the rest of the page is skipped.
      if (this.WishJobId != "")
        this.WriteWishJob(this.WishJobId);
      if (this.ProvinceId != "")
        this.WriteProvince(this.ProvinceId);
      // Without a current job id there is no reply, and ddl_CurrentJob gets a placeholder item
      // with value 1000.
      if (this.CurrentJobId != "")
        this.WriteCurrentJob(this.CurrentJobId);
      else
        this.ddl_CurrentJob.Items.Add(new ListItem("请选择", "1000"));
      // Postbacks stop here, so LoadResume does not overwrite the values the user just posted.
      if (this.Page.IsPostBack)
        return;
      this.LoadResume();
    }

    /// <summary>
    /// Sends visitors to the login page unless both Perid and perUsername are in session. The
    /// current path and its Resid (default "0") are passed as Prevurl so login can return here.
    /// Response.Redirect(url) ends the response, so nothing after it runs.
    /// </summary>
    private void CheckLogin()
    {
      string resid = "0";
      if (this.Request.Params["Resid"] != null && this.Request.Params["Resid"].ToString() != "")
        resid = this.mobjPubFun.ReplaceString(this.Request.Params["Resid"].ToString());
      if (this.Session["Perid"] == null || this.Session["perUsername"] == null)
      {
        this.Response.Redirect("../Person/Login.aspx?Prevurl=" + this.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
      }
    }

    /// <summary>
    /// Reads the site parameter row for sub id 0. When WebState reads "False", CloseInfo is written
    /// and Response.End stops the page; otherwise the site name goes into pub_WebName. A null
    /// reader leaves pub_WebName unset.
    /// </summary>
    private void LoadWebParameter()
    {
      int subid = 0;
      Systems systems = new Systems();
      SqlDataReader sqlDataReader = systems.System_Parameter_Title(subid.ToString());
      if (sqlDataReader == null)
        return;
      if (sqlDataReader["WebState"].ToString() == "False")
      {
        this.Response.Write(sqlDataReader["CloseInfo"].ToString());
        sqlDataReader.Close();
        this.Response.End();
      }
      this.pub_WebName = sqlDataReader["WebName"].ToString();
      sqlDataReader.Close();
    }

    /// <summary>
    /// Wires Page_Load to the Load event before base OnInit runs.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
      this.Load += new EventHandler(this.Page_Load);
      base.OnInit(e);
    }

    /// <summary>
    /// Fills every control from the stored English wish-job fields of one resume. It repeats the
    /// login check and turns a non-numeric Resid into "0". It then requires a resume row matching
    /// both the session's Perid and that Resid; otherwise the user is redirected to the error page.
    /// </summary>
    private void LoadResume()
    {
      string resid = "0";
      if (this.Request.Params["Resid"] != null && this.Request.Params["Resid"].ToString() != "")
        resid = this.mobjPubFun.ReplaceString(this.Request.Params["Resid"].ToString());
      if (this.Session["Perid"] == null || this.Session["perUsername"] == null)
      {
        this.Response.Redirect("../Person/Login.aspx?Prevurl=" + this.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
      }
      int residNumber;
      if (!int.TryParse(resid, out residNumber))
        resid = "0";
      string perid = this.Session["Perid"].ToString();
      string userName = this.Session["perUsername"].ToString();
      string checkSql = "Select Resid From [bst_Person_Resume] Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
      if (!this.mobjDB.ReaderFlag(checkSql))
      {
        this.Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
        this.Response.End();
      }
      SqlDataReader sqlDataReader = this.mobjResumeDB.Person_Resume_ReadEnWish(perid, userName, resid);
      // Only the first row is read; with no row, every control keeps the defaults set while
      // binding.
      if (!sqlDataReader.Read())
        return;
      string currentTrade = sqlDataReader["enCurrentTrade"].ToString();
      // A NULL column reads as DBNull, whose ToString equals DBNull.Value.ToString(), so these
      // checks keep the default selection for NULL fields. A stored value must be one of the
      // list's items, since SelectedValue rejects any other value with an exception.
      if (currentTrade != DBNull.Value.ToString())
        this.ddl_CurrentTrade.SelectedValue = currentTrade;
      string currentJobType = sqlDataReader["enCurrentJobType"].ToString();
      string currentJob = sqlDataReader["enCurrentJob"].ToString();
      if (currentJobType != DBNull.Value.ToString())
      {
        this.ddl_CurrentJobType.SelectedValue = currentJobType;
        // ddl_CurrentJob is refilled here because on first load it only holds the placeholder. The
        // stored type's own row is added unprefixed and its children get a "- " prefix.
        this.ddl_CurrentJob.Items.Clear();
        string jobSql = "Select JID,enJobName From [bst_System_JobType] Where Jid=" + currentJobType + " or Parentid=" + currentJobType + " Order by Jid Asc,Orderid Asc";
        SqlDataReader jobReader = this.mobjDB.ReaderRows(jobSql);
        while (jobReader.Read())
        {
          if (currentJobType == jobReader["Jid"].ToString())
            this.ddl_CurrentJob.Items.Add(new ListItem(jobReader["enJobName"].ToString(), jobReader["Jid"].ToString()));
          else
            this.ddl_CurrentJob.Items.Add(new ListItem("- " + jobReader["enJobName"].ToString(), jobReader["Jid"].ToString()));
        }
        jobReader.Close();
        if (currentJob != DBNull.Value.ToString())
        {
          // The stored job is selected only if it is among the refilled items. It is also copied
          // to hid_CurrentJob, so saving without changes keeps the job.
          for (int index = 0; index < this.ddl_CurrentJob.Items.Count; ++index)
          {
            if (this.ddl_CurrentJob.Items[index].Value.ToString() == currentJob)
            {
              this.ddl_CurrentJob.SelectedValue = currentJob;
              this.hid_CurrentJob.Value = currentJob;
            }
          }
        }
      }
      string currentJobLevel = sqlDataReader["enCurrentJobLevel"].ToString();
      if (currentJobLevel != DBNull.Value.ToString())
        this.ddl_CurrentJobLevel.SelectedValue = currentJobLevel;
      string workYears = sqlDataReader["enWorkYears"].ToString();
      if (workYears != DBNull.Value.ToString())
        this.ddl_WorkYears.SelectedValue = workYears;
      string abroad = sqlDataReader["enAbroad"].ToString();
      if (abroad != DBNull.Value.ToString())
        this.rbn_Abroad.SelectedValue = abroad;
      string currentPayType = sqlDataReader["enCurrentPayType"].ToString();
      if (currentPayType != DBNull.Value.ToString())
        this.ddl_CurrentPayType.SelectedValue = currentPayType;
      string currentPayCurrency = sqlDataReader["enCurrentPayCurrency"].ToString();
      if (currentPayCurrency != DBNull.Value.ToString())
        this.ddl_CurrentPayCurrency.SelectedValue = currentPayCurrency;
      this.txt_CurrentPay.Text = sqlDataReader["enCurrentPay"].ToString();
      string wishJobProperty = sqlDataReader["enWishJobProperty"].ToString();
      if (wishJobProperty != DBNull.Value.ToString())
        this.rbn_WishJobProperty.SelectedValue = wishJobProperty;
      string wishTrade = sqlDataReader["enWishTrade"].ToString();
      if (wishTrade != DBNull.Value.ToString())
      {
        string[] tradeIds = wishTrade.Split('|');
        // The stored string ends with '|', so Split leaves an empty last element that the loop
        // bound skips. For example, "3|7|" splits into "3", "7" and "", and the loop reads only
        // the first two.
        for (int index = 0; index < tradeIds.Length - 1; ++index)
        {
          // Ids whose name lookup comes back empty are left out of the list, while hid_WishTrade
          // below still keeps the full stored string.
          string tradevalue = this.mobjSystems.System_Trade_Read(tradeIds[index].ToString(), "2");
          if (tradevalue != "")
          {
            this.lib_WishTrade.Items.Add(new ListItem(tradevalue, tradeIds[index].ToString()));
            // Each restored item is marked selected.
            this.lib_WishTrade.Items[this.lib_WishTrade.Items.Count - 1].Selected = true;
          }
        }
        this.hid_WishTrade.Value = wishTrade;
      }
      string wishJob = sqlDataReader["enWishJob"].ToString();
      if (wishJob != DBNull.Value.ToString())
      {
        // Each wished job is stored as "a-b|". Both parts are passed on, so an entry without '-'
        // would fail at jobParts[1]. Work places below use the same "a-b|" form.
        string[] jobEntries = wishJob.Split('|');
        for (int index = 0; index < jobEntries.Length - 1; ++index)
        {
          string[] jobParts = jobEntries[index].ToString().Split('-');
          string jobvalue = this.mobjSystems.System_JobType_Read(jobParts[0].ToString(), jobParts[1].ToString(), "2");
          if (jobvalue != "")
          {
            // The item value is the whole "a-b" entry, not just its first part.
            this.lib_WishJob.Items.Add(new ListItem(jobvalue, jobEntries[index].ToString()));
            this.lib_WishJob.Items[this.lib_WishJob.Items.Count - 1].Selected = true;
          }
        }
        this.hid_WishJob.Value = wishJob;
      }
      string wishWorkPlace = sqlDataReader["enWishWorkPlace"].ToString();
      if (wishWorkPlace != DBNull.Value.ToString())
      {
        string[] placeEntries = wishWorkPlace.Split('|');
        for (int index = 0; index < placeEntries.Length - 1; ++index)
        {
          string[] placeParts = placeEntries[index].ToString().Split('-');
          string placevalue = this.mobjSystems.System_Place_Read(placeParts[0].ToString(), placeParts[1].ToString(), "2");
          if (placevalue != "")
          {
            this.lib_WishWorkPlace.Items.Add(new ListItem(placevalue, placeEntries[index].ToString()));
            this.lib_WishWorkPlace.Items[this.lib_WishWorkPlace.Items.Count - 1].Selected = true;
          }
        }
        this.hid_WishWorkPlace.Value = wishWorkPlace;
      }
      string wishPayType = sqlDataReader["enWishPayType"].ToString();
      if (wishPayType != DBNull.Value.ToString())
        this.ddl_WishPayType.SelectedValue = wishPayType;
      string wishPayCurrency = sqlDataReader["enWishPayCurrency"].ToString();
      if (wishPayCurrency != DBNull.Value.ToString())
        this.ddl_WishPayCurrency.SelectedValue = wishPayCurrency;
      this.txt_WishPay.Text = sqlDataReader["enWishPay"].ToString();
      // Only "1" checks the box; any other value, NULL included, leaves it clear.
      this.chk_WishConsult.Checked = false;
      if (sqlDataReader["enWishConsult"].ToString() == "1")
        this.chk_WishConsult.Checked = true;
      string onJobType = sqlDataReader["enOnJobType"].ToString();
      if (onJobType != DBNull.Value.ToString())
        this.ddl_OnJobType.SelectedValue = onJobType;
      string onJobDate = sqlDataReader["enOnJobDate"].ToString();
      if (onJobDate != DBNull.Value.ToString())
      {
        // The date is stored as year, month and day joined by '-', as btn_Submit_Click builds it.
        // Each part must equal a list value, and those have no leading zeros, so a part "09" would
        // not match "9".
        string[] dateParts = onJobDate.Split('-');
        this.ddl_OnJobYear.SelectedValue = dateParts[0].ToString();
        this.ddl_OnJobMonth.SelectedValue = dateParts[1].ToString();
        this.ddl_OnJobDay.SelectedValue = dateParts[2].ToString();
      }
      this.txt_Require.Text = sqlDataReader["enRequire"].ToString();
      sqlDataReader.Close();
    }

    /// <summary>
    /// Fills the start-date lists: years from next year down to 2007, months 1 to 12 and days 1 to
    /// 31. It then preselects the date one month from now. In December that date falls in January
    /// of the next year, which the year list still includes.
    /// </summary>
    private void BindOnJobDate()
    {
      int oldestYear = 2007;
      int newestYear = Convert.ToInt32(DateTime.Now.Year.ToString()) + 1;
      int defaultYear = Convert.ToInt32(DateTime.Now.AddMonths(1).Year.ToString());
      int defaultMonth = Convert.ToInt32(DateTime.Now.AddMonths(1).Month.ToString());
      // AddMonths keeps the day where possible and otherwise uses the target month's last day, so
      // that day is always in the 1 to 31 list.
      int defaultDay = Convert.ToInt32(DateTime.Now.AddMonths(1).Day.ToString());
      for (int index = newestYear; index >= oldestYear; --index)
        this.ddl_OnJobYear.Items.Add(new ListItem(index.ToString(), index.ToString()));
      for (int index = 1; index <= 12; ++index)
        this.ddl_OnJobMonth.Items.Add(new ListItem(index.ToString(), index.ToString()));
      for (int index = 1; index <= 31; ++index)
        this.ddl_OnJobDay.Items.Add(new ListItem(index.ToString(), index.ToString()));
      this.ddl_OnJobYear.SelectedValue = defaultYear.ToString();
      this.ddl_OnJobMonth.SelectedValue = defaultMonth.ToString();
      this.ddl_OnJobDay.SelectedValue = defaultDay.ToString();
    }

    /// <summary>
    /// Fills the current trade dropdown and the wish trade source box with the same rows in Orderid
    /// order, using TID as the value and enName as the text.
    /// </summary>
    private void BindTrade()
    {
      string sql = "Select TID,enName From [bst_System_Trade] Order by Orderid Asc";
      SqlDataReader sqlDataReader = this.mobjDB.ReaderRows(sql);
      while (sqlDataReader.Read())
      {
        this.ddl_CurrentTrade.Items.Add(new ListItem(sqlDataReader["enName"].ToString(), sqlDataReader["TID"].ToString()));
        this.lib_WishTradeBox.Items.Add(new ListItem(sqlDataReader["enName"].ToString(), sqlDataReader["TID"].ToString()));
      }
      sqlDataReader.Close();
    }

    /// <summary>
    /// Binds only top-level job types (Parentid=0); their children are loaded later through
    /// WriteCurrentJob or LoadResume.
    /// </summary>
    private void BindCurrentJobType()
    {
      string sql = "Select Jid,enJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
      DataView dataView = this.mobjDB.ReaderDataView(sql);
      this.ddl_CurrentJobType.DataSource = dataView;
      this.ddl_CurrentJobType.DataValueField = "Jid";
      this.ddl_CurrentJobType.DataTextField = "enJobName";
      this.ddl_CurrentJobType.DataBind();
      dataView.Dispose();
    }

    /// <summary>
    /// Answers the page script with "id|name,id|- name,...". Ordering by Parentid puts the
    /// requested row first and its children after it. Substring(1) drops the leading comma. When no
    /// rows match, an empty body is sent. A non-numeric jobTypeId parses to 0.
    /// </summary>
    private void WriteCurrentJob(string jobTypeId)
    {
      string reply = "";
      int id;
      int.TryParse(jobTypeId, out id);
      string sql = "Select Jid,enJobName From [bst_System_JobType] Where Jid=" + id.ToString() + " or Parentid=" + id.ToString() + " Order By Parentid Asc,Orderid Asc";
      DataSet sqlResults = this.mobjDB.ReaderDataSet(sql);
      if (sqlResults.Tables[0].Rows.Count != 0)
      {
        // For example, rows (5, Sales) then (12, Retail) give ",5|Sales,12|- Retail", and
        // Substring(1) turns that into "5|Sales,12|- Retail".
        reply = reply + "," + sqlResults.Tables[0].Rows[0][0].ToString() + "|" + sqlResults.Tables[0].Rows[0][1].ToString();
        for (int index = 1; index < sqlResults.Tables[0].Rows.Count; ++index)
          reply = reply + "," + sqlResults.Tables[0].Rows[index][0].ToString() + "|- " + sqlResults.Tables[0].Rows[index][1].ToString();
        reply = reply.Substring(1);
      }
      this.Response.Write(reply);
      // Response.End stops the page, so none of the normal page markup follows the reply.
      this.Response.End();
    }

    /// <summary>
    /// Gives the same reply as WriteCurrentJob, for a wishjobid request. The requested row comes
    /// first and unprefixed, the rest get "- ", all joined by commas; when no rows match the body
    /// is empty. Response.End then stops the page.
    /// </summary>
    private void WriteWishJob(string jobTypeId)
    {
      var reply = "";
      int id;
      int.TryParse(jobTypeId, out id);
      var sql = "Select Jid,enJobName From [bst_System_JobType] Where Jid=" + id.ToString() + " or Parentid=" + id.ToString() + " Order By Parentid Asc,Orderid Asc";
      var dataSet = new DataSet();
      dataSet = mobjDB.ReaderDataSet(sql);
      if (dataSet.Tables[0].Rows.Count != 0)
      {
        reply = reply + "," + dataSet.Tables[0].Rows[0][0].ToString() + "|" + dataSet.Tables[0].Rows[0][1].ToString();
        for (var index = 1; index < dataSet.Tables[0].Rows.Count; ++index)
          reply = reply + "," + dataSet.Tables[0].Rows[index][0].ToString() + "|- " + dataSet.Tables[0].Rows[index][1].ToString();
        reply = reply.Substring(1);
      }
      Response.Write(reply);
      Response.End();
    }

    /// <summary>
    /// Binds top-level job types with Jid above 1000 to ddl_WishJob. It then fills lib_WishJobBox
    /// with the selected type and its children, children prefixed "- ". After DataBind the
    /// dropdown's SelectedValue is its first item, and that id is used in the second query.
    /// </summary>
    private void BindWishJob()
    {
      var sql = "Select Jid,enJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
      var dataView = mobjDB.ReaderDataView(sql);
      ddl_WishJob.DataSource = dataView;
      ddl_WishJob.DataValueField = "Jid";
      ddl_WishJob.DataTextField = "enJobName";
      ddl_WishJob.DataBind();
      dataView.Dispose();
      var jobTypeId = ddl_WishJob.SelectedValue.ToString();
      var childSql = "Select Jid,enJobName From [bst_System_JobType] Where Jid=" + jobTypeId + " or Parentid=" + jobTypeId + " Order By Parentid Asc,Orderid Asc";
      var sqlDataReader = mobjDB.ReaderRows(childSql);
      while (sqlDataReader.Read())
      {
        if (jobTypeId == sqlDataReader["Jid"].ToString())
          lib_WishJobBox.Items.Add(new ListItem(sqlDataReader["enJobName"].ToString(), sqlDataReader["Jid"].ToString()));
        else
          lib_WishJobBox.Items.Add(new ListItem("- " + sqlDataReader["enJobName"].ToString(), sqlDataReader["Jid"].ToString()));
      }
      sqlDataReader.Close();
    }

    /// <summary>
    /// Does the same two steps as BindWishJob for places. Top-level areas with Pid above 1000 go to
    /// ddl_WishWorkPlaceArea, and the first area with its child places fills lib_WishWorkPlaceCity,
    /// children prefixed "- ".
    /// </summary>
    private void BindWishWorkPlace()
    {
      string sql = "Select Pid,enPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
      DataView dataView = this.mobjDB.ReaderDataView(sql);
      this.ddl_WishWorkPlaceArea.DataSource = dataView;
      this.ddl_WishWorkPlaceArea.DataValueField = "Pid";
      this.ddl_WishWorkPlaceArea.DataTextField = "enPlaceName";
      this.ddl_WishWorkPlaceArea.DataBind();
      dataView.Dispose();
      string areaId = this.ddl_WishWorkPlaceArea.SelectedValue.ToString();
      string childSql = "Select Pid,enPlaceName From [bst_System_Place] Where Pid=" + areaId + " or Parentid=" + areaId + " Order By Parentid Asc,Orderid Asc";
      SqlDataReader sqlDataReader = this.mobjDB.ReaderRows(childSql);
      while (sqlDataReader.Read())
      {
        if (areaId == sqlDataReader["Pid"].ToString())
          this.lib_WishWorkPlaceCity.Items.Add(new ListItem(sqlDataReader["enPlaceName"].ToString(), sqlDataReader["Pid"].ToString()));
        else
          this.lib_WishWorkPlaceCity.Items.Add(new ListItem("- " + sqlDataReader["enPlaceName"].ToString(), sqlDataReader["Pid"].ToString()));
      }
      sqlDataReader.Close();
    }

    /// <summary>
    /// Answers a provinceid request with that place and its children, using the reply format of
    /// WriteCurrentJob built from bst_System_Place, then ends the response. A non-numeric id parses
    /// to 0.
    /// </summary>
    private void WriteProvince(string provinceId)
    {
      string reply = "";
      int id;
      int.TryParse(provinceId, out id);
      string sql = "Select Pid,enPlaceName From [bst_System_Place] Where Pid=" + id.ToString() + " or Parentid=" + id.ToString() + " Order By Parentid Asc,Orderid Asc";
      DataSet sqlResults = this.mobjDB.ReaderDataSet(sql);
      if (sqlResults.Tables[0].Rows.Count != 0)
      {
        reply = reply + "," + sqlResults.Tables[0].Rows[0][0].ToString() + "|" + sqlResults.Tables[0].Rows[0][1].ToString();
        for (int index = 1; index < sqlResults.Tables[0].Rows.Count; ++index)
          reply = reply + "," + sqlResults.Tables[0].Rows[index][0].ToString() + "|- " + sqlResults.Tables[0].Rows[index][1].ToString();
        reply = reply.Substring(1);
      }
      this.Response.Write(reply);
      this.Response.End();
    }

    /// <summary>
    /// Saves the form to the resume named by Resid for the session's Perid. It repeats the login
    /// and Resid checks of LoadResume. The current job and the multi-select choices come from the
    /// hidden fields kept by the page scripts, not from the list controls.
    /// </summary>
    protected void btn_Submit_Click(object sender, EventArgs e)
    {
      string resid = "0";
      string subid = "0";
      if (this.Request.Params["Resid"] != null && this.Request.Params["Resid"].ToString() != "")
        resid = this.mobjPubFun.ReplaceString(this.Request.Params["Resid"].ToString());
      if (this.Session["Perid"] == null || this.Session["perUsername"] == null)
      {
        this.Response.Redirect("../Person/Login.aspx?Prevurl=" + this.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
      }
      int residNumber;
      if (!int.TryParse(resid, out residNumber))
        resid = "0";
      string perid = this.Session["Perid"].ToString();
      ResumeDB resumeDb = new ResumeDB();
      string enCurrentTrade = this.mobjPubFun.ReplaceString(this.ddl_CurrentTrade.SelectedValue.ToString());
      string enCurrentJobType = this.mobjPubFun.ReplaceString(this.ddl_CurrentJobType.SelectedValue.ToString());
      // Read from the hidden field, which the onchange script keeps in step with ddl_CurrentJob.
      string enCurrentJob = this.mobjPubFun.ReplaceString(this.hid_CurrentJob.Value.ToString());
      string enCurrentJobLevel = this.mobjPubFun.ReplaceString(this.ddl_CurrentJobLevel.SelectedValue.ToString());
      string enWorkYears = this.mobjPubFun.ReplaceString(this.ddl_WorkYears.SelectedValue.ToString());
      string enAbroad = this.mobjPubFun.ReplaceString(this.rbn_Abroad.SelectedValue.ToString());
      string enCurrentPayType = this.mobjPubFun.ReplaceString(this.ddl_CurrentPayType.SelectedValue.ToString());
      string enCurrentPayCurrency = this.mobjPubFun.ReplaceString(this.ddl_CurrentPayCurrency.SelectedValue.ToString());
      string enCurrentPay = this.mobjPubFun.ReplaceString(this.txt_CurrentPay.Text.ToString());
      string enWishJobProperty = this.mobjPubFun.ReplaceString(this.rbn_WishJobProperty.SelectedValue.ToString());
      string enWishTrade = this.mobjPubFun.ReplaceString(this.hid_WishTrade.Value.ToString());
      string enWishJob = this.mobjPubFun.ReplaceString(this.hid_WishJob.Value.ToString());
      string enWishWorkPlace = this.mobjPubFun.ReplaceString(this.hid_WishWorkPlace.Value.ToString());
      string enWishPayType = this.mobjPubFun.ReplaceString(this.ddl_WishPayType.SelectedValue.ToString());
      string enWishPayCurrency = this.mobjPubFun.ReplaceString(this.ddl_WishPayCurrency.SelectedValue.ToString());
      string enWishPay = this.mobjPubFun.ReplaceString(this.txt_WishPay.Text.ToString());
      // The checkbox is saved as "1" or "0", the values LoadResume reads back.
      string enWishConsult = "0";
      if (this.chk_WishConsult.Checked)
        enWishConsult = "1";
      string enOnJobType = this.mobjPubFun.ReplaceString(this.ddl_OnJobType.SelectedValue.ToString());
      // Joined as year-month-day with '-', the form LoadResume splits again.
      string enOnJobDate = this.mobjPubFun.ReplaceString(this.ddl_OnJobYear.SelectedValue.ToString() + "-" + this.ddl_OnJobMonth.SelectedValue.ToString() + "-" + this.ddl_OnJobDay.SelectedValue.ToString());
      // Free text goes through ReplaceRichString; every other field goes through ReplaceString.
      string enRequire = this.mobjPubFun.ReplaceRichString(this.txt_Require.Text.ToString());
      // Marks the wish-job section as filled in the update call.
      string EnStateWishJob = "1";
      string result = resumeDb.Person_Resume_EnUpdate(perid, resid, enCurrentTrade, enCurrentJobType, enCurrentJob, enCurrentJobLevel, enWorkYears, enAbroad, enCurrentPayType, enCurrentPayCurrency, enCurrentPay, enWishJobProperty, enWishTrade, enWishJob, enWishWorkPlace, enWishPayType, enWishPayCurrency, enWishPay, enWishConsult, enOnJobType, enOnJobDate, enRequire, EnStateWishJob);
      // Only the result "1" counts as success; any other value shows the error label and skips
      // every update below.
      if (result == "1")
      {
        // The state flag is set before the next statement, so the level sum below includes this
        // section.
        string stateSql = "Update [bst_Person_Resume] Set EnStateWishJob=1,EnResume=1,UpdateDate=Getdate() Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
        this.mobjDB.UpdateData(stateSql);
        // EnResumeLevel becomes the sum of five section state columns. For example, if four of
        // them hold 1 and one holds 0, the level is 4.
        string levelSql = "Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
        this.mobjDB.UpdateData(levelSql);
        // Stamps the person's account row with the time of this resume change.
        string accountSql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + perid.ToString();
        this.mobjDB.UpdateData(accountSql);
        // subid is always "0" here. The page is rebuilt after the totals are updated.
        resumeDb.Build_HtmlResume(perid, resid, subid);
        // On success the browser shows an alert and reloads this page with the same Resid, so
        // LoadResume shows the saved values.
        this.Response.Write("<script>alert('Save Succeed！');location.href='" + this.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString() + "';</script>");
      }
      else
        this.lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
    }
  }
}
