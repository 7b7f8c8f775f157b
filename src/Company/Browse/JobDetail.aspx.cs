/*
 * Renders one job posting page for the numeric Comid and Jobid request parameters. On first load
 * it reads the site parameters, and if the site is closed it writes the closing message and ends
 * the response. Load_Data then checks that the job is active and still inside its validity days,
 * counts the visit, and redirects to the error page when no row matches. Only a matched job goes
 * on to bind the detail list, whose ItemDataBound handler formats every field and chooses between
 * the contact panel and the login panel. It also binds the list of the company's recent jobs. The
 * pub_ fields are public so the page markup can print them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

// 读取数据

namespace DranoVio.Company.Browse
{
 public class JobDetail : Page
 {
  /// <summary>
  /// Filled by JobName_Load and JobDetail_Load, and only after Load_Data has found the job row.
  /// </summary>
  protected DataList lit_JobName, lit_JobDetail;

  /// <summary>
  /// Helper instances are created once per page instance and shared by every method below.
  /// </summary>
  Publics        publics = new Publics();
  Database       database = new Database();
  Systems        systems = new Systems();
  CompanyDB      companyDB = new CompanyDB();

  #region PageLoad
  /// <summary>
  /// pub_WebName and pub_WebDomain stay null when no parameter row comes back.
  /// </summary>
  public string pub_WebName, pub_WebDomain, pub_CompanyName, pub_JobName;

  /// <summary>
  /// Page_Load is private, so it is attached to the Load event here, before base.OnInit runs.
  /// </summary>
  protected override void OnInit(EventArgs e)
  {
   Load += new EventHandler(Page_Load);
   base.OnInit(e);
  }

  private void Page_Load(object sender, EventArgs e)
  {
   // On a postback, neither the settings nor the data are read again.
   if (!this.Page.IsPostBack)
   {
    Systems_Parameter_Title();
    Load_Data();
   }
  }

  /// <summary>
  /// Reads the site parameter row for Subid 0. WebState is compared with the text "False", which is
  /// what a false bit column gives through ToString.
  /// </summary>
  private void Systems_Parameter_Title()
  {
   //读取系统设置
   int Subid=0;
   Systems obj = new Systems();
   SqlDataReader read_g = obj.System_Parameter_Title(Subid.ToString());
   if(read_g!=null)
   {
    //关站设置
    if(read_g["WebState"].ToString()=="False")
    {
     Response.Write(read_g["CloseInfo"].ToString());
     // The reader is closed before Response.End, because Response.End aborts the request and the
     // Close call further down would never run.
     read_g.Close();
     Response.End();
    }
 
    pub_WebName = read_g["WebName"].ToString();
    pub_WebDomain = read_g["WebDomain"].ToString();
    read_g.Close();
   }
  }

  #endregion

  #region 读取数据
  private void Load_Data()
  {
   // Comid and Jobid stay "0" when their parameter is missing, empty or rejected by
   // publics.IsNumeric, and the lookup then runs with 0.
   string Comid="0";
   string Jobid="0";
   string Sqlstr;
   string Seekid="";
   if(Request.Params["Comid"]!=null && Request.Params["Comid"].ToString()!="" && publics.IsNumeric(Request.Params["Comid"].ToString()))
   {
    Comid = publics.ReplaceString(Request.Params["Comid"].ToString());
   }

   if(Request.Params["Jobid"]!=null && Request.Params["Jobid"].ToString()!="" && publics.IsNumeric(Request.Params["Jobid"].ToString()))
   {
    Jobid = publics.ReplaceString(Request.Params["Jobid"].ToString());
   }

   if(Session["Comid"]!=null)
   {
    Seekid=Session["Comid"].ToString();
   }

   // A job shows only while JobFlag is 1 and the day boundaries passed since CreateDate are at
   // most ValidityDays. For example, with ValidityDays 30 the job still shows at 30 days and
   // redirects at 31.
   Sqlstr="Select Comid,Username,CompanyName,JobName From [bsv_Company_Browse_JobDetail] Where JobFlag=1 And DateDiff(d,CreateDate,Getdate())<=ValidityDays And Comid="+Comid+" And Jobid="+Jobid;
   SqlDataReader sr=database.ReaderRow(Sqlstr);
   // The columns are read straight away, so ReaderRow has to hand back a reader already on its
   // row, or null when nothing matched.
   if(sr!=null)
   {
    pub_CompanyName = sr["CompanyName"].ToString();
	pub_JobName     = sr["JobName"].ToString();

    // The visit is not counted when the session Comid equals the row's Comid. With no session
    // value, Seekid is empty and the visit counts.
    if(Seekid!= sr["Comid"].ToString() )
    {
     //记录数增1
     Sqlstr  = "Update [bst_Company_Job] Set VisitNum=VisitNum+1 Where Comid="+Comid+" And Jobid="+Jobid;
     database.UpdateData(Sqlstr);
    }
    // The reader is closed before the two bind methods open their own queries.
    sr.Close();
    JobDetail_Load();
	JobName_Load();
   }
   else
   {
    Response.Redirect("../../Public/Error.aspx?Param=2001&Prevurl=../../Person/Index.aspx");
    Response.End();
   }
  }

  /// <summary>
  /// Parses Comid and Jobid exactly as Load_Data does. Any change to that parsing has to be kept in
  /// step here and in JobName_Load. DataBind raises JobDetail_ItemDataBound for each row.
  /// </summary>
  private void JobDetail_Load()
  {
   string Comid="0";
   string Jobid="0";
   
   if(Request.Params["Comid"]!=null && Request.Params["Comid"].ToString()!="" && publics.IsNumeric(Request.Params["Comid"].ToString()))
   {
    Comid = publics.ReplaceString(Request.Params["Comid"].ToString());
   }

   if(Request.Params["Jobid"]!=null && Request.Params["Jobid"].ToString()!="" && publics.IsNumeric(Request.Params["Jobid"].ToString()))
   {
    Jobid = publics.ReplaceString(Request.Params["Jobid"].ToString());
   }
   
   DataView dv=companyDB.Company_Browse_JobDetail(Comid,Jobid);
   lit_JobDetail.DataSource=dv;
   lit_JobDetail.DataBind();  
   dv.Dispose();
  }

  /// <summary>
  /// Formats one job row into the labels and panels of the item. Header, footer and separator items
  /// are skipped because they carry no data row.
  /// </summary>
  protected void JobDetail_ItemDataBound(object sender, DataListItemEventArgs e)
  {
   if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
   {	   
	Label lbl_Employee       = (Label) e.Item.FindControl("lbl_Employee");
	Label lbl_Property       = (Label) e.Item.FindControl("lbl_Property");
	Label lbl_Trade          = (Label) e.Item.FindControl("lbl_Trade");
	Label lbl_JobProperty    = (Label) e.Item.FindControl("lbl_JobProperty");
	Label lbl_Department     = (Label) e.Item.FindControl("lbl_Department");
	Label lbl_Mans           = (Label) e.Item.FindControl("lbl_Mans");
	Label lbl_MonthPay       = (Label) e.Item.FindControl("lbl_MonthPay");
	Label lbl_EndDate        = (Label) e.Item.FindControl("lbl_EndDate");
	Label lbl_Degree         = (Label) e.Item.FindControl("lbl_Degree");
	Label lbl_WorkYears      = (Label) e.Item.FindControl("lbl_WorkYears");
	Label lbl_Age            = (Label) e.Item.FindControl("lbl_Age");
	Label lbl_Sex            = (Label) e.Item.FindControl("lbl_Sex");
	Label lbl_Language       = (Label) e.Item.FindControl("lbl_Language");
	Label lbl_ResumeLang     = (Label) e.Item.FindControl("lbl_ResumeLang");
	Label lbl_OtherPay       = (Label) e.Item.FindControl("lbl_OtherPay");
	Label lbl_WorkPlace      = (Label) e.Item.FindControl("lbl_WorkPlace");
	Label lbl_JobDesc        = (Label) e.Item.FindControl("lbl_JobDesc");
	Label lbl_Phone	         = (Label) e.Item.FindControl("lbl_Phone");
	Label lbl_Fax	         = (Label) e.Item.FindControl("lbl_Fax");
	Label lbl_Email		     = (Label) e.Item.FindControl("lbl_Email");
	Label lbl_PostCode	     = (Label) e.Item.FindControl("lbl_PostCode");
	Label lbl_WebSite		 = (Label) e.Item.FindControl("lbl_WebSite");
	Label lbl_TestAddress	 = (Label) e.Item.FindControl("lbl_TestAddress");
	Label lbl_Address		 = (Label) e.Item.FindControl("lbl_Address");

	Panel pan_Contact		 = (Panel) e.Item.FindControl("pan_Contact");
	Panel pan_Login		     = (Panel) e.Item.FindControl("pan_Login");

	// Columns are read by position from the Company_Browse_JobDetail result, so that source's
	// column order must not change. The code treats index 0 as Comid and index 1 as Username.
	string Comid = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[0].ToString();
	string Username  = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[1].ToString();
	string Trade     = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString();
	string Property  = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString();
	string Employee  = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();
	string JobProperty  = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString();
	string Department  = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[10].ToString();
	string Mans      = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[11].ToString();
	string EndDays   = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[12].ToString();
	string WorkPlace = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[14].ToString();
	string JobDesc   = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[15].ToString();
	string MonthPay  = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[16].ToString();
	string Negotiable= ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[17].ToString();
	string OtherPay  = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[18].ToString();
	string ResumeLang= ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[19].ToString();
	string Degree    = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[20].ToString();
	string WorkYears = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[21].ToString();
	string Sex       = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[22].ToString();
	string MinAge    = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[23].ToString();
	string MaxAge    = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[24].ToString();
	string Language  = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[25].ToString();
	string LangMastery = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[26].ToString();
	string TelePhone = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[28].ToString();
	string ContactJob= ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[29].ToString();
	string Fax       = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[30].ToString();
	string Email     = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[31].ToString();
	string ContactEmail = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[32].ToString();
	string TestAddress  = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[33].ToString();
	string Postcode  = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[34].ToString();
	string Address   = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[35].ToString();
	string JobDatetime   = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[36].ToString();

	string ChargeItem= ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[39].ToString();
	string BeginDate = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[40].ToString();
	string EndDate   = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[41].ToString();

	// DBNull.Value.ToString() is the empty string. These tests therefore skip null columns, and
	// the "0" check also skips zero codes.
	if(Employee != DBNull.Value.ToString() && Employee != "0")
	{
		lbl_Employee.Text         = "公司规模："+publics.Company_Employee(Employee)+"<br>";
	}

	if(Property != DBNull.Value.ToString() && Property != "0")
	{
		lbl_Property.Text         = "公司性质："+publics.Company_Property(Property)+"<br>";
	}
 
	if(Trade != DBNull.Value.ToString() && Trade != "0")
	{
		lbl_Trade.Text            = "公司行业："+systems.System_Trade_Read(Trade,"1")+"<br>";
	}
  
	if(JobProperty != DBNull.Value.ToString())
	{
		lbl_JobProperty.Text      = publics.Public_JobProperty(JobProperty);
	}
	
	// "0" shows the head office label. Any other value is looked up by department code together
	// with the row's Username.
	if(Department=="0")
	{
		lbl_Department.Text       = "本部";
	}
	else
	{
		lbl_Department.Text       = companyDB.Company_Department_DeName(Department,Username);
	}
	
	// A null count leaves the label empty, and "0" shows an unspecified-count text. Any other
	// value is suffixed, so 3 becomes "3人".
	if(Mans != DBNull.Value.ToString())
	{
		if(Mans=="0")
		{
			lbl_Mans.Text="若干人";
		}
		else
		{
			lbl_Mans.Text=Mans.ToString()+"人";
		}
	}

	// Negotiable "1" wins over MonthPay, even when MonthPay holds a value.
	if(Negotiable=="1")
	{
		lbl_MonthPay.Text         = "面议";
	}
	else if(MonthPay != DBNull.Value.ToString())
	{
		lbl_MonthPay.Text         = publics.Company_MonthPay(MonthPay);
	}

	// The end date is JobDatetime plus EndDays days, so day D with EndDays 30 shows D+30. Both
	// columns must hold values, because Convert throws on an empty string.
	lbl_EndDate.Text              = Convert.ToDateTime(JobDatetime).AddDays(Convert.ToInt32(EndDays)).ToShortDateString();

	// A "0" code in degree, work years and language shows the no-requirement label instead of a
	// lookup.
	if(Degree=="0")
	{
		lbl_Degree.Text           = "不限";
	}
	else
	{
		lbl_Degree.Text           = systems.System_Degree_Read(Degree,"1");
	}

	if(WorkYears=="0")
	{
		lbl_WorkYears.Text        = "不限";
	}
	else
	{
		lbl_WorkYears.Text        = publics.Public_WorkYears(WorkYears);
	}

	lbl_Age.Text                  = publics.Public_AgeRange(MinAge,MaxAge);  
 
 if(Sex != DBNull.Value.ToString())
	{
		lbl_Sex.Text              = publics.Public_Sex(Sex);
	}
	
	if(Language=="0")
	{
		lbl_Language.Text      = "不限";
	}
	else
	{
		lbl_Language.Text      = systems.System_Language_Read(Language,"1");

		// Mastery is appended after a slash only when its code is not "0".
		if(LangMastery !="0")
		{
			lbl_Language.Text  = lbl_Language.Text+"/"+publics.Person_LanguageMastery(LangMastery);		
		}	
	}

	lbl_ResumeLang.Text           = publics.Resume_Language(ResumeLang);
	 
	// The label is given raw table-row markup. Only the OtherPay value is HTML-encoded, so the
	// user's text cannot add its own tags.
	if(OtherPay != DBNull.Value.ToString() && OtherPay.Length>0)
	{
		lbl_OtherPay.Text ="<tr>";
		lbl_OtherPay.Text +="<td width=12% bgcolor=#f9f9f9>其他待遇：</td>";
		lbl_OtherPay.Text = lbl_OtherPay.Text+"<td width=88%>"+HttpUtility.HtmlEncode(OtherPay.ToString())+"</td>";
		lbl_OtherPay.Text +="</tr>";
		lbl_OtherPay.Text +="<tr><td colspan=2 height=1 bgcolor=#dddddd></td></tr>";
	}
	 
	if(WorkPlace != DBNull.Value.ToString() && WorkPlace.Length>0)
	{
		// For example, "a-b|c-d|" splits into "a-b", "c-d" and "". The loop stops before the last
		// piece, reads two places, and builds ";X;Y", which Substring(1) trims to "X;Y". Every
		// piece read needs a '-', or provCity[1] throws.
		string[] provinceArr = WorkPlace.Split('|');
		for(int i=0; i<(provinceArr.Length-1); i++)
		{
		 string[] provCity = provinceArr[i].Split('-');
		 lbl_WorkPlace.Text   = lbl_WorkPlace.Text+";"+systems.System_Place_Read(provCity[0],provCity[1],"1");
		}
		if(lbl_WorkPlace.Text.ToString()!="")
		{
			lbl_WorkPlace.Text = lbl_WorkPlace.Text.ToString().Substring(1);
		}
	}
	
	if(JobDesc != DBNull.Value.ToString() && JobDesc.Length>0)
	{
		// The text is encoded before the newlines and spaces are replaced, so the inserted <br>
		// and &nbsp; are not escaped themselves.
		JobDesc = HttpUtility.HtmlEncode(JobDesc);
		JobDesc = JobDesc.Replace("\n","<br>");
		JobDesc = JobDesc.Replace(" ","&nbsp;");
		lbl_JobDesc.Text   = JobDesc;
	}

	// The row's ContactJob flag must be "1" for phone and fax to show. Email is gated separately
	// by ContactEmail.
	if(ContactJob=="1")
	{
		if(TelePhone != DBNull.Value.ToString() && TelePhone!="")
		{
			lbl_Phone.Text        = "联系电话："+HttpUtility.HtmlEncode(TelePhone)+"<br>";
		}
		if(Fax != DBNull.Value.ToString() && Fax!="")
		{
			lbl_Fax.Text          = "传真号码："+HttpUtility.HtmlEncode(Fax)+"<br>";
		}
	}

	if(ContactEmail=="1" && Email != DBNull.Value.ToString() && Email!="")
	{
		lbl_Email.Text        = "电子邮箱："+"<a href=\"mailto:"+HttpUtility.HtmlEncode(Email)+"\" class=uline><font color=#FF6600>"+HttpUtility.HtmlEncode(Email)+"</font></a><br>";
	}
	if(Postcode != DBNull.Value.ToString() && Postcode!="")
	{
		lbl_PostCode.Text      = "邮政编码："+HttpUtility.HtmlEncode(Postcode.ToString())+"<br>";
	}
	// These checks test only Length, which is enough because a null column has already become ""
	// through ToString.
	if(TestAddress.Length>0)
	{
		lbl_TestAddress.Text  = "面试地址："+HttpUtility.HtmlEncode(TestAddress.ToString())+"<br>";
	}
	
	if(Address.Length>0)
	{
		lbl_Address.Text      = "通讯地址："+HttpUtility.HtmlEncode(Address.ToString())+"<br>";
	}

	#region 是否显示联系方式
	// The site-wide contact switch stays "0" when no parameter row is found.
	string i_CompanyContact = "0";
	SqlDataReader sr_data=database.ReaderRow("Select CompanyContact From [bst_System_Parameter] Where Subid=0");
	if(sr_data!=null)
	{
		i_CompanyContact  = sr_data["CompanyContact"].ToString();
	}
	sr_data.Close();

	string M_Validity="0";
	// M_Validity is "1" only when ChargeItem contains "22" and the current time falls between
	// BeginDate and EndDate inclusive. Both dates must parse whenever "22" is present.
	if(ChargeItem.IndexOf("22")>=0)
	{
		//判断是否在开始日与结束日之内
		if(Convert.ToDateTime(BeginDate)<= DateTime.Now && Convert.ToDateTime(EndDate)>= DateTime.Now )
			{
				M_Validity="1";
			}		
	}
	
	//判断是否是本公司
	string Flags="0";
	// The session Comid is compared here with the row's Username column, not with its Comid.
	if(Session["Comid"] != null && Username == Session["Comid"].ToString())
	  {
	   Flags="1";
	  }

	// With the switch on and a viewer who is neither a person, a SuperName user nor the owner, the
	// contact panel is hidden and the login panel shows only under M_Validity. In every other case
	// the login panel is hidden and the contact panel shows for M_Validity, the owner or a
	// SuperName user. For example, with the switch off, an anonymous viewer and M_Validity "0",
	// both panels are hidden.
	if(i_CompanyContact=="1" && Session["Perid"]==null && Session["SuperName"]==null && Flags=="0")
	{
		pan_Contact.Visible = false;
		if(M_Validity == "1")
		{
			pan_Login.Visible	 = true;
		}
		else
		{
			pan_Login.Visible	 = false;
		}
	}
	else
	{
		pan_Login.Visible	 = false;
		if(M_Validity=="1" || Flags=="1" || Session["SuperName"]!=null)
		{
		pan_Contact.Visible	 = true;
		}
		else
		{
			pan_Contact.Visible	 = false;
		}
	}

	#endregion
   }
  }

/// <summary>
/// Binds up to ten of the company's jobs, newest UpdateDate first. It uses the same active and
/// validity filter as Load_Data, so the current job can appear among them.
/// </summary>
private void JobName_Load()
	{
		string Comid="0";
		if(Request.Params["Comid"]!=null && Request.Params["Comid"].ToString()!="" && publics.IsNumeric(Request.Params["Comid"].ToString()))
	 {
		Comid = publics.ReplaceString(Request.Params["Comid"].ToString());
	 }
		string Sqlstr="Select Top 10 Jobid,Comid,JobName,CreateDate From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,Getdate())<=ValidityDays  And Comid="+Comid+" Order By UpdateDate Desc";
		DataView dv=database.ReaderDataView(Sqlstr);
		lit_JobName.DataSource=dv;
		lit_JobName.DataBind();
		dv.Dispose();
	}
  #endregion
 }
}
