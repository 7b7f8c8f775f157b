/*
 * Serves a form where a signed-in company account builds a job template, and also answers small
 * lookups for job-type and work-place subcategories. On the first GET it checks the session and
 * reads site settings. It fills the top-level job-type and place dropdowns, plus list boxes of the
 * first entry's children. It then fills the degree, age, language and department lists and
 * prefills contact fields from the account. A request carrying a jobtypeid or workplaceid value
 * gets only a comma-separated id|name list, and the response ends there. Submitting sends every
 * field as a string to Company_JobTemplate_Add, whose result "0" means failure.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Discuz.Config;
using System.Data.SqlClient;

namespace DranoVio.Company
{
	public class Com_Job_TemplateAdd : Page
	{
		protected Label lbl_Error,lbl_Language;
		protected TextBox txt_TemplateName,txt_JobName,txt_JobNo,txt_ValidityDays,txt_Mans,txt_JobDesc,txt_Linkman,txt_Phone,txt_Fax,txt_Email,txt_PostCode,txt_Address,txt_OtherPay,txt_TestAddress;
		protected DropDownList ddl_JobType,ddl_WorkPlace,ddl_Department,ddl_Degree,ddl_MinAge,ddl_MaxAge,ddl_LanguageSign,ddl_MonthPay,ddl_WorkYears,ddl_Sex,ddl_LanguageLevel,ddl_ResumeLang;
		protected ListBox lib_JobTypeBox,lib_JobType,lib_WorkPlaceBox,lib_WorkPlace;
		protected HtmlInputHidden hid_JobType,hid_WorkPlace;
		protected RadioButtonList rbn_JobProperty;
		protected CheckBox chk_PhoneKeep,chk_EmailKeep,chk_Accept,chk_Astalk,chk_BestFlag,chk_AutoReply;
		protected Button btn_Submit;
		protected RequiredFieldValidator rfv_TemplateName,rfv_JobName,rfv_ValidityDays,rfv_Mans,rfv_JobType,rfv_WorkPlace,rfv_MonthPay,rfv_Phone,rfv_JobDesc,rfv_Email,rfv_Linkman;
		protected RegularExpressionValidator rev_ValidityDays,rev_Mans,rev_PostCode,rev_Phone,rev_Email;
		protected RangeValidator rav_ValidityDays;
		public string pub_WebName,pub_WebDomain;

		/// <summary>
		/// Helper that cleans submitted text before it is stored; ReplaceRichString is used only
		/// for the job description.
		/// </summary>
		private DranoVio.Components.Publics bll = new DranoVio.Components.Publics();
		/// <summary>
		/// Runs raw SQL strings and returns readers, views or data sets for the lookup lists.
		/// </summary>
		private DranoVio.Components.Database inc = new DranoVio.Components.Database();
		private DranoVio.Components.CompanyDB comdb = new DranoVio.Components.CompanyDB();

		/// <summary>
		/// Parent job-type id for a subcategory lookup: ViewState wins, then the Request
		/// collections (query string, form, cookies, server variables), else "". A non-empty value
		/// makes Page_Load answer with the lookup text instead of the page.
		/// </summary>
		private string jobtypeid
		{
			get
			{
				if(ViewState["jobtypeid"]!=null && ViewState["jobtypeid"].ToString()!="")
					return ViewState["jobtypeid"].ToString();
				else if(Request["jobtypeid"]!=null && Request["jobtypeid"].ToString()!="")
					return Request["jobtypeid"];
				else
					return "";
			}
			set { ViewState["jobtypeid"] = value; }
		}

		/// <summary>
		/// Same lookup rule as jobtypeid, but for the work-place tree.
		/// </summary>
		private string workplaceid
		{
			get
			{
				if(ViewState["workplaceid"]!=null && ViewState["workplaceid"].ToString()!="")
					return ViewState["workplaceid"].ToString();
				else if(Request["workplaceid"]!=null && Request["workplaceid"].ToString()!="")
					return Request["workplaceid"];
				else
					return "";
			}
			set { ViewState["workplaceid"] = value; }
		}

	//页面初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			// First-load setup; IsBest runs first so a missing session redirects before any data
			// is loaded.
			if(!this.Page.IsPostBack)
			{
				IsBest();
				Systemconfig();
				JobType_Data();
				ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeBox(this);");
				WorkPlace_Data();
				ddl_WorkPlace.Attributes.Add("onchange","XmlPost_WorkPlaceBox(this);");
			}

			// Placed between the two first-load blocks, so a lookup request still runs the session
			// check and top-level binding above, but Response.End stops it before the lists below
			// are filled.
			if(jobtypeid != "")
			{ 
				ResponseJobTypeXML(jobtypeid); 
			} 

			if(workplaceid != "")
			{ 
				ResponseWorkPlaceXML(workplaceid); 
			} 

			if (!this.Page.IsPostBack)
			{
				Academic_Data();
				Age_Data();
				Language_Data();
				Department_Data();
			}
		
		}

		/// <summary>
		/// Response.Redirect(string) ends the response, so the session reads below only run when
		/// all four keys exist.
		/// </summary>
		private void IsBest()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string comSetting = Session["comSetting"].ToString();
			string comTerm = Session["comTerm"].ToString();

			// The best-flag option stays enabled only when comSetting contains the substring "21"
			// and comTerm is not "0"; for example comSetting "11,21" with comTerm "3" keeps it on.
			if(comSetting.IndexOf("21")< 0 || comTerm == "0")
				chk_BestFlag.Enabled = false;
				
		}

		private void Systemconfig()
		{
			int types = 0;
			DranoVio.Components.Systems systemdb = new DranoVio.Components.Systems();
			// Site parameters are fetched with the type string "0".
			SqlDataReader reader = systemdb.System_Parameter_Title(types.ToString());
			if(reader!=null)
			{ 
				// When the site is switched off, the closing message is the whole response and the
				// page stops here.
				if(reader["WebState"].ToString()=="False")
				{
					Response.Write(reader["CloseInfo"].ToString());
					reader.Close();
					Response.End();
				}

				// Set only on first load, since Systemconfig is not called on postback.
				pub_WebName=reader["WebName"].ToString(); 
				pub_WebDomain = reader["WebDomain"].ToString();
				reader.Close();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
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

		private void JobType_Data()
		{ 
			// Only top-level types (Parentid 0) above 1000 go in the dropdown, in Orderid order.
			string strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc"; 
			DataView dr = new DataView();
			dr = inc.ReaderDataView(strSql);
			ddl_JobType.DataSource = dr;
			ddl_JobType.DataValueField = "Jid";
			ddl_JobType.DataTextField = "cnJobName";
			ddl_JobType.DataBind();
			dr.Dispose();

			// After DataBind the first item is selected, so the list box starts with that type's
			// children.
			string jid = ddl_JobType.SelectedValue.ToString();

			// Ordering by Parentid puts the parent (Parentid 0) ahead of its children. The parent
			// is listed plain and each child with a "- " prefix, matching the text from
			// ResponseJobTypeXML.
			strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid="+jid+" or Parentid="+jid+" Order By Parentid Asc,Orderid Asc"; 
			SqlDataReader reader;
			reader = inc.ReaderRows(strSql);
			while(reader.Read())
			{ 
				if(jid == reader["Jid"].ToString()){
					lib_JobTypeBox.Items.Add(new ListItem(reader["cnJobName"].ToString(),reader["Jid"].ToString()));
				}else{
					lib_JobTypeBox.Items.Add(new ListItem("- "+reader["cnJobName"].ToString(),reader["Jid"].ToString()));
				}
			}
			reader.Close();
		}

		private void ResponseJobTypeXML(string ztid)
		{ 
			string ArrStr="";

			int id;
			// A non-numeric id ends the response with an empty body; reparsing also normalises the
			// id, so "0042" becomes "42" before it goes into the SQL.
			if(!int.TryParse(ztid,out id))
			{
				Response.End();
				return;
			}
			ztid = id.ToString();

			string StrSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid="+ztid+" or Parentid="+ztid+" Order By Parentid Asc,Orderid Asc"; 
			DataSet myDS = new DataSet();
			myDS = inc.ReaderDataSet(StrSql);
			// Example: rows (1001, Sales), (1005, Retail), (1006, Online) give "1001|Sales,1005|-
			// Retail,1006|- Online". Each entry is built with a leading comma, which Substring(1)
			// drops once at the end. With no rows an empty string is written.
			if(myDS.Tables[0].Rows.Count!=0)
			{
				ArrStr = ArrStr + "," + myDS.Tables[0].Rows[0][0].ToString() + "|" + myDS.Tables[0].Rows[0][1].ToString();

				for(int i=1;i<myDS.Tables[0].Rows.Count;i++)
				{
					ArrStr = ArrStr + "," + myDS.Tables[0].Rows[i][0].ToString() + "|- " + myDS.Tables[0].Rows[i][1].ToString();
				}

				ArrStr = ArrStr.Substring(1);
			}
			Response.Write(ArrStr);
			// Ends the request so none of the page markup follows the list text.
			Response.End();
		}

		/// <summary>
		/// Same two-step fill as JobType_Data, over the place table and its Pid column.
		/// </summary>
		private void WorkPlace_Data()
		{ 
			string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc"; 
			DataView dr = new DataView();
			dr = inc.ReaderDataView(strSql);
			ddl_WorkPlace.DataSource = dr;
			ddl_WorkPlace.DataValueField = "Pid";
			ddl_WorkPlace.DataTextField = "cnPlaceName";
			ddl_WorkPlace.DataBind();
			dr.Dispose();

			string pid = ddl_WorkPlace.SelectedValue.ToString();

			strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+pid+" or Parentid="+pid+" Order By Parentid Asc,Orderid Asc"; 
			SqlDataReader reader;
			reader = inc.ReaderRows(strSql);
			while(reader.Read())
			{ 
				if(pid == reader["Pid"].ToString()){
					lib_WorkPlaceBox.Items.Add(new ListItem(reader["cnPlaceName"].ToString(),reader["Pid"].ToString()));
				}else{
					lib_WorkPlaceBox.Items.Add(new ListItem("- "+reader["cnPlaceName"].ToString(),reader["Pid"].ToString()));
				}
			}
			reader.Close();
		}

		/// <summary>
		/// Place-tree twin of ResponseJobTypeXML: same parsing, ordering and "id|name" / "id|-
		/// name" output.
		/// </summary>
		private void ResponseWorkPlaceXML(string ztid)
		{ 
			string ArrStr="";

			int id;
			if(!int.TryParse(ztid,out id))
			{
				Response.End();
				return;
			}
			ztid = id.ToString();

			string StrSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+ztid+" or Parentid="+ztid+" Order By Parentid Asc,Orderid Asc"; 
			DataSet myDS = new DataSet();
			myDS = inc.ReaderDataSet(StrSql);
			if(myDS.Tables[0].Rows.Count!=0)
			{
				ArrStr = ArrStr + "," + myDS.Tables[0].Rows[0][0].ToString() + "|" + myDS.Tables[0].Rows[0][1].ToString();

				for(int i=1;i<myDS.Tables[0].Rows.Count;i++)
				{
					ArrStr = ArrStr + "," + myDS.Tables[0].Rows[i][0].ToString() + "|- " + myDS.Tables[0].Rows[i][1].ToString();
				}

				ArrStr = ArrStr.Substring(1);
			}
			Response.Write(ArrStr);
			Response.End();
		}

		private void Academic_Data()
		{
			string strSql = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc"; 
			SqlDataReader reader;
			reader = inc.ReaderRows(strSql);
			while(reader.Read())
			{ 
				ddl_Degree.Items.Add(new ListItem(reader["cnName"].ToString(),reader["Mid"].ToString()));
			}
			reader.Close();
		}

		private void Age_Data()
		{
			// Bounds are inclusive, so each age list gets 43 entries, 18 through 60, text and
			// value alike.
			for(int i=18;i<=60;i++)
			{
				ddl_MinAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_MaxAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}

		private void Language_Data()
		{
			string strSql = "Select LID,cnName From [bst_System_Language] Order by Orderid Asc"; 
			SqlDataReader reader;
			reader = inc.ReaderRows(strSql);
			while(reader.Read())
			{ 
				ddl_LanguageSign.Items.Add(new ListItem(reader["cnName"].ToString(),reader["LID"].ToString()));
			}
			reader.Close();
		}

		private void Department_Data()
		{
			// Repeats the login check because this method reads Comid and comUsername directly.
			if(Session["Comid"]==null || Session["comUsername"]==null )
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			SqlDataReader reader;
			reader = comdb.Company_Department_ListReader(Comid,Username);
			while(reader.Read())
			{ 
				ddl_Department.Items.Add(new ListItem(reader["DeName"].ToString(),reader["Mid"].ToString()));
			}
			reader.Close();

			// Contact fields are prefilled from the account's basic record only when a row comes
			// back; otherwise they stay blank.
			reader = comdb.Company_Account_ReadBasic(Comid,Username);
			if(reader.Read())
			{
				txt_Linkman.Text = reader["Linkman"].ToString();
				txt_Phone.Text = reader["Phone"].ToString();
				txt_Fax.Text = reader["Fax"].ToString();
				txt_Email.Text = reader["Email"].ToString();
				txt_PostCode.Text = reader["PostCode"].ToString();
				txt_Address.Text = reader["Address"].ToString();
			}
			reader.Close();

		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			#region code

			// The session is checked again on submit, since a postback skips the first-load check
			// in IsBest.
			if(Session["Comid"]==null || Session["comUsername"]==null )
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			string Results;

			string tmp_TemplateName = bll.ReplaceString(txt_TemplateName.Text.ToString());
			string tmp_JobName = bll.ReplaceString(txt_JobName.Text.ToString());
			string tmp_JobProperty = bll.ReplaceString(rbn_JobProperty.SelectedValue.ToString());
			string tmp_JobNo = bll.ReplaceString(txt_JobNo.Text.ToString());
			string tmp_Department = bll.ReplaceString(ddl_Department.SelectedValue.ToString());
			string tmp_Mans = bll.ReplaceString(txt_Mans.Text.ToString());
			string tmp_ValidityDays = bll.ReplaceString(txt_ValidityDays.Text.ToString());
			// Job type and work place come from the hidden fields, not from the list boxes.
			string tmp_JobType = bll.ReplaceString(hid_JobType.Value.ToString());
			string tmp_WorkPlace = bll.ReplaceString(hid_WorkPlace.Value.ToString());
			// The description alone goes through ReplaceRichString, the variant used for rich
			// text; every other text goes through ReplaceString.
			string tmp_JobDesc = bll.ReplaceRichString(txt_JobDesc.Text.ToString());
			string tmp_MonthPay = bll.ReplaceString(ddl_MonthPay.SelectedValue.ToString());
			string tmp_Astalk="0";
			if(chk_Astalk.Checked){
				tmp_Astalk="1";
			}
			string tmp_OtherPay = bll.ReplaceString(txt_OtherPay.Text.ToString());
			string tmp_ResumeLang = bll.ReplaceString(ddl_ResumeLang.SelectedValue.ToString());
			string tmp_Degree = bll.ReplaceString(ddl_Degree.SelectedValue.ToString());
			string tmp_WorkYears = bll.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
			string tmp_Sex = bll.ReplaceString(ddl_Sex.SelectedValue.ToString());
			string tmp_MinAge = bll.ReplaceString(ddl_MinAge.SelectedValue.ToString());
			string tmp_MaxAge = bll.ReplaceString(ddl_MaxAge.SelectedValue.ToString());
			string tmp_LanguageSign = bll.ReplaceString(ddl_LanguageSign.SelectedValue.ToString());
			string tmp_LanguageLevel = bll.ReplaceString(ddl_LanguageLevel.SelectedValue.ToString());
			string tmp_Linkman = bll.ReplaceString(txt_Linkman.Text.ToString());
			string tmp_Phone = bll.ReplaceString(txt_Phone.Text.ToString());
			// The keep flags are inverted: a checked phone or e-mail keep box stores "0" and an
			// unchecked one stores "1". Every other checkbox stores "1" when checked.
			string tmp_PhoneKeep = "1";
			if(chk_PhoneKeep.Checked){
				tmp_PhoneKeep="0";
			}
			string tmp_Fax = bll.ReplaceString(txt_Fax.Text.ToString());
			string tmp_Email = bll.ReplaceString(txt_Email.Text.ToString());
			string tmp_EmailKeep = "1";
			if(chk_EmailKeep.Checked){
				tmp_EmailKeep="0";
			}
			string tmp_TestAddress = bll.ReplaceString(txt_TestAddress.Text.ToString());
			string tmp_PostCode = bll.ReplaceString(txt_PostCode.Text.ToString());
			string tmp_Address = bll.ReplaceString(txt_Address.Text.ToString());

			string tmp_Accept="0";
			if(chk_Accept.Checked){
				tmp_Accept="1";
			}
			string tmp_AutoReply = "0";
			if(chk_AutoReply.Checked){
				tmp_AutoReply="1";
			}

			string tmp_BestFlag="0";
			if(chk_BestFlag.Checked){
				tmp_BestFlag="1";
			}

			// All 35 values are passed in this fixed order, with Comid and Username first and
			// BestFlag last.
			Results = comdb.Company_JobTemplate_Add(Comid,Username,tmp_TemplateName,tmp_JobName,tmp_JobProperty,tmp_JobNo,tmp_Department,tmp_Mans,tmp_ValidityDays,tmp_JobType,tmp_WorkPlace,tmp_JobDesc,tmp_MonthPay,tmp_Astalk,tmp_OtherPay,tmp_ResumeLang,tmp_Degree,tmp_WorkYears,tmp_Sex,tmp_MinAge,tmp_MaxAge,tmp_LanguageSign,tmp_LanguageLevel,tmp_Linkman,tmp_Phone,tmp_PhoneKeep,tmp_Fax,tmp_Email,tmp_EmailKeep,tmp_TestAddress,tmp_PostCode,tmp_Address,tmp_Accept,tmp_AutoReply,tmp_BestFlag);

			// "0" is treated as failure and shown in the error label while the form stays as
			// filled in. Any other result shows an alert and moves the browser to
			// Com_Job_Template.aspx.
			if(Results=="0")
			{
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您提交的数据是否符合标准";
			}else{
				Response.Write("<script>alert('操作成功！');location.href='Com_Job_Template.aspx';</script>");
			}

			#endregion
		}
	}
}
