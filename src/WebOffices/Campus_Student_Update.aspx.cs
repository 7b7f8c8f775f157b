/*
 * Serves an admin page that loads one campus student record into an edit form and saves it back,
 * and also acts as a lookup endpoint for the cascading area/city and job-type/job lists. Page_Load
 * first calls Manage_Valid, which redirects unless the session holds accepted admin values. On the
 * first request it fills the fixed lists and then calls DataBind to select the stored values. When
 * a homeplaceid, wishjobid or provinceid value arrives, the matching *_Change method writes a
 * plain text list of child items and ends the response, so the form is not rendered for that
 * request. The chosen city and job values travel in hidden fields, which btn_Submit_Click reads to
 * build the values it passes to CamDB.Campus_Student_Update.
 */
namespace DranoVio.WebOffices
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using DranoVio.Components;

    /// <summary>
    /// Campus_Student_Update 的摘要说明。
    /// </summary>
    public class Campus_Student_Update : Page
    {
        Publics B = new Publics(); 
        Offices C = new Offices();
        Database DB = new Database();
        /// <summary>
        /// Supplies the record reader used in DataBind and the save call in btn_Submit_Click, whose
        /// result "1" counts as success.
        /// </summary>
        CampusDB CamDB= new CampusDB(); 

        /// <summary>
        /// Parent place id for the home-city lookup. A non-empty ViewState value wins; otherwise a
        /// non-empty request value is used (Request's indexer searches query string, form, cookies
        /// and server variables); otherwise the empty string, which Page_Load reads as "no lookup".
        /// </summary>
        private string HomePlaceID
        {
            get
            { 
                if (ViewState["homeplaceid"]!=null && ViewState["homeplaceid"].ToString()!="")
					return ViewState["homeplaceid"].ToString();
				else if (Request["homeplaceid"] !=null && Request["homeplaceid"].ToString()!="")
					return Request["homeplaceid"];
				else
					return "";
			}
			set{ViewState["homeplaceid"]=value;}
        }

        /// <summary>
        /// Same lookup order as HomePlaceID, using the key "wishjobid", and supplies the parent
        /// job-type id for WishJob_Change.
        /// </summary>
        private string WishJob
        {
            get
            { 
                if (ViewState["wishjobid"]!=null && ViewState["wishjobid"].ToString()!="")
					return ViewState["wishjobid"].ToString();
				else if (Request["wishjobid"] !=null && Request["wishjobid"].ToString()!="")
					return Request["wishjobid"];
				else
					return "";
			}
			set{ViewState["wishjobid"]=value;}
        }

        /// <summary>
        /// Same lookup order as HomePlaceID, but the key is "provinceid"; the value is the parent
        /// area id for WishPlace_Change.
        /// </summary>
        private string WishPlace
        {
            get
            { 
                if (ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
					return ViewState["provinceid"].ToString();
				else if (Request["provinceid"] !=null && Request["provinceid"].ToString()!="")
					return Request["provinceid"];
				else
					return "";
			}
			set{ViewState["provinceid"]=value;}
        }

		protected System.Web.UI.WebControls.TextBox txt_Realname;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Realname;
		protected System.Web.UI.WebControls.RadioButtonList rbn_Sex;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Sex;
		protected System.Web.UI.WebControls.DropDownList ddl_Marriage;
		protected System.Web.UI.WebControls.DropDownList ddl_BirthYear;
		protected System.Web.UI.WebControls.DropDownList ddl_BirthMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_BirthDay;
		protected System.Web.UI.WebControls.DropDownList ddl_HomePlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_HomePlaceCity;
		protected System.Web.UI.WebControls.RangeValidator rav_HomePlaceArea;
		protected System.Web.UI.WebControls.RangeValidator rav_HomePlaceCity;
		protected System.Web.UI.WebControls.DropDownList ddl_Degree;
		protected System.Web.UI.WebControls.TextBox txt_Specialty;
		protected System.Web.UI.WebControls.DropDownList ddl_BYear;
		protected System.Web.UI.WebControls.DropDownList ddl_BMonth;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Specialty;
		protected System.Web.UI.WebControls.DropDownList ddl_WishJobType;
		protected System.Web.UI.WebControls.DropDownList ddl_WishJob;
		protected System.Web.UI.WebControls.RangeValidator rav_WishJobType;
		protected System.Web.UI.WebControls.RangeValidator rav_WishJob;
		protected System.Web.UI.WebControls.DropDownList ddl_WishPay;
		protected System.Web.UI.WebControls.TextBox txt_OnJobDate;
		/// <summary>
		/// Holds the job picked in ddl_WishJob, copied by that list's onchange script;
		/// btn_Submit_Click uses this value, not the drop-down, as the part after the dash in Wjob.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishJob;
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.RangeValidator rav_WishWorkPlaceArea;
		/// <summary>
		/// Holds the wished work city copied by ddl_WishWorkPlaceCity's onchange script; it becomes
		/// the second part of Wworkplace on submit.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishPay;
		protected System.Web.UI.WebControls.TextBox txt_GradeDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_GradeDesc;
		protected System.Web.UI.WebControls.TextBox txt_WorkDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkDesc;
		protected System.Web.UI.WebControls.TextBox txt_SkillDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SkillDesc;
		protected System.Web.UI.WebControls.TextBox txt_CertDesc;
		protected System.Web.UI.WebControls.TextBox txt_Memo;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.TextBox txt_Mt;
		protected System.Web.UI.WebControls.TextBox txt_Postcode;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_PostCode;
		protected System.Web.UI.WebControls.TextBox txt_Address;
		protected System.Web.UI.WebControls.TextBox txt_PhotoUrl;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
		/// <summary>
		/// Holds the home city copied by ddl_HomePlaceCity's onchange script; btn_Submit_Click
		/// saves it as HomePlace.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_HomePlaceCity;

		/// <summary>
		/// 页面载入
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 验证管理员是否正确登录
			Manage_Valid();
			// The fixed lists are filled only on the first request, and before DataBind, because
			// DataBind selects values that must already be present as items. On postback the lists
			// come back from view state.
			if (!this.Page.IsPostBack)
			{
				EduBind();
				WorkBind();
				DegreeBind();
				HomeBind();
				// Changing the area calls the client function XmlPost_HomePlaceCity with the
				// select element.
				ddl_HomePlaceArea.Attributes.Add("onchange","XmlPost_HomePlaceCity(this);");
				// Copies the chosen city value into hid_HomePlaceCity; the script addresses the
				// form as document.Form1, so the form must carry that name.
				ddl_HomePlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_HomePlaceCity.value=this.options[this.selectedIndex].value;");

				JobBind();
				
				ddl_WishJobType.Attributes.Add("onchange","XmlPost_WishJob(this);");
				ddl_WishJob.Attributes.Add("onchange","javascript:document.Form1.hid_WishJob.value=this.options[this.selectedIndex].value;");

				WorkPlaceBind();

				ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");
				ddl_WishWorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WishWorkPlaceCity.value=this.options[this.selectedIndex].value;");


			}  

			// With a home place id present, this request is answered as a lookup: HomePlace_Change
			// writes the list and ends the response, so the checks below and DataBind do not run.
			if (this.HomePlaceID !="")
				HomePlace_Change(HomePlaceID); 				
			else
				ddl_HomePlaceCity.Items.Add(new ListItem("请选择","1000")); 
				
			if (this.WishJob !="")
				WishJob_Change(WishJob); 				
			else
				ddl_WishJob.Items.Add(new ListItem("请选择","1000")); 

			if (this.WishPlace !="")
				WishPlace_Change(WishPlace); 				
			else
				ddl_WishWorkPlaceCity.Items.Add(new ListItem("请选择","1000")); 

			// Calls the private DataBind declared in this class, which hides the base
			// Page.DataBind. It runs last so that the city placeholders added above are replaced
			// when the record supplies values.
			if (!this.Page.IsPostBack)
				DataBind(); 
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must attach Page_Load before the Load event fires; base.OnInit then
		/// raises Init as usual.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

		#region 管理员是否正确登录
		private void Manage_Valid()
		{
			// All three session keys must be present; if any one is missing, the session is
			// abandoned and the user is sent to Login.aspx.
			if (Session["SuperName"] !=null && Session["SuperCode"] !=null && Session["SuperSet"]!=null)
			{
				string SuperName=Session["SuperName"].ToString();
				string SuperPwd=Session["SuperCode"].ToString();
				string SuperSet=Session["SuperSet"].ToString();

				if (C.Security_Manage_Valid(SuperName,SuperPwd))
				{
					// The check passes when the substring "0408" appears anywhere in SuperSet;
					// otherwise the user is redirected to Error.aspx with Param=9001.
					if (SuperSet.IndexOf("0408")<0)
						Response.Redirect("Error.aspx?Param=9001"); 
				}
				else
				{
					// When C.Security_Manage_Valid returns false, the whole session is dropped
					// before redirecting, so the stored values are not reused.
					Session.Abandon();
					Response.Redirect("Login.aspx"); 								
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}
		#endregion

		#region 数据绑定
		/// <summary>
		/// Reads the record selected by Mid, Camid and Username from the request and fills the
		/// form. Each field that is stored as a composite string is split back into its drop-down
		/// parts. Runs only on the first request, after every list has been bound.
		/// </summary>
		private void DataBind()
		{ 
			string Cmdtext;
			string CamID="0";
			string Mid="0";
			string Username="";
			// Camid and Mid default to "0" when absent or when B.IsNumeric rejects them; Username
			// is taken whenever present.
			if (Request.Params["Camid"]!=null && B.IsNumeric(Request.Params["Camid"].ToString()))
				CamID=B.ReplaceString(Request.Params["Camid"].ToString());
			if (Request.Params["Mid"]!=null && B.IsNumeric(Request.Params["Mid"].ToString()))
				Mid=B.ReplaceString(Request.Params["Mid"].ToString());
			if (Request.Params["Username"]!=null)
				Username=B.ReplaceString(Request.Params["Username"].ToString());

			SqlDataReader dr1=CamDB.Campus_Student_Read(Mid,CamID,Username);
			try
			{
			// With no matching row, only a message is written and the form keeps its defaults.
			if (dr1.Read())
			{ 
				txt_Realname.Text=dr1["Realname"].ToString();
				txt_Specialty.Text=dr1["Specialty"].ToString();
				txt_PhotoUrl.Text=dr1["PhotoUrl"].ToString();
				txt_OnJobDate.Text=dr1["OnJobDate"].ToString();
				txt_GradeDesc.Text=dr1["GradeDesc"].ToString();
				txt_WorkDesc.Text=dr1["WorkDesc"].ToString();
				txt_SkillDesc.Text=dr1["SkillDesc"].ToString();	
				txt_CertDesc.Text=dr1["CertDesc"].ToString();	
				txt_Memo.Text=dr1["Memo"].ToString();	
				txt_Phone.Text=dr1["Phone"].ToString();	
				txt_Email.Text=dr1["Email"].ToString();	
				txt_Mt.Text=dr1["Mt"].ToString();	
				txt_Postcode.Text=dr1["Postcode"].ToString().Trim();	
				txt_Address.Text=dr1["Address"].ToString();	

				string mysex = dr1["Sex"].ToString(); 
				// DBNull.Value.ToString() is the empty string, so these checks skip empty or null
				// columns. A non-empty value that matches no item makes SelectedValue throw
				// ArgumentOutOfRangeException.
				if (mysex!=System.DBNull.Value.ToString())
					rbn_Sex.SelectedValue=mysex;

				string myMarr = dr1["Marriage"].ToString();
				if (myMarr!=System.DBNull.Value.ToString())
					ddl_Marriage.SelectedValue=myMarr;

				string Birth = dr1["BirthDate"].ToString();
				string myGrad;
				if (Birth!=System.DBNull.Value.ToString())
				{	
					// Expects "year-month-day" with unpadded parts, for example "1990-5-12" gives
					// 1990, 5 and 12, matching EduBind's items; btn_Submit_Click writes this same
					// shape.
					string[] bth=Birth.Split('-');
					ddl_BirthYear.SelectedValue=bth[0].ToString();
					ddl_BirthMonth.SelectedValue=bth[1].ToString();
					ddl_BirthDay.SelectedValue=bth[2].ToString();	
				}									

				string mydegr = dr1["Degree"].ToString();
				if (mydegr!=System.DBNull.Value.ToString())
					ddl_Degree.SelectedValue=mydegr;

				myGrad=dr1["Graduate"].ToString();
				if (myGrad!=System.DBNull.Value.ToString())
				{	
					// Expects "year-month", for example "2012-7", matching WorkBind's items.
					string[] grad=myGrad.Split('-');
					ddl_BYear.SelectedValue=grad[0].ToString();
					ddl_BMonth.SelectedValue=grad[1].ToString();
				}

				string mypay = dr1["WishPay"].ToString();
				if (mypay!=System.DBNull.Value.ToString())
					ddl_WishPay.SelectedValue=mypay;


				string myhplaceid = dr1["HomeArea"].ToString();
				string myhpcityid = dr1["HomeCity"].ToString();

				if (myhplaceid !=System.DBNull.Value.ToString())
				{  
					ddl_HomePlaceArea.SelectedValue = myhplaceid;	

					//--绑定二级
					ddl_HomePlaceCity.Items.Clear();

					// Loads the area itself plus its direct children, ordered by Pid; this
					// replaces the placeholder added in Page_Load.
					Cmdtext="Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + myhplaceid + " or Parentid=" + myhplaceid + " Order By Pid Asc,Orderid Asc";  
					SqlDataReader dr=DB.ReaderRows(Cmdtext);			
					while (dr.Read())
					{  
						// The prefix is chosen by comparing ids, not by row position: the area's
						// own row is shown plain and each child gets "- ".
						if (myhplaceid==dr["Pid"].ToString())
							ddl_HomePlaceCity.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
						else
							ddl_HomePlaceCity.Items.Add(new ListItem("- "+dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
					}
					dr.Close();

					// The city is selected only when it exists in the rebuilt list. The hidden
					// field is set too, because submit reads the city from it.
					if (myhpcityid !=System.DBNull.Value.ToString())
					{		
						for (int i=0;i<ddl_HomePlaceCity.Items.Count;i++)
						{ 			
							if (ddl_HomePlaceCity.Items[i].Value.ToString()==myhpcityid)
							{
								ddl_HomePlaceCity.SelectedValue = myhpcityid;	
								hid_HomePlaceCity.Value	= myhpcityid;	
							}
						}
					}  
				} 


				string myjobcode = dr1["WishJob"].ToString();
				if (myjobcode !=System.DBNull.Value.ToString())
				{ 
					// WishJob is stored as "type-job", for example "12-34" gives type 12 and job
					// 34. "12-" leaves an empty second part, which skips the job selection. The
					// value must contain a dash, or wjarr[1] is out of range.
					string[] wjarr = myjobcode.Split('-');
					ddl_WishJobType.SelectedValue = wjarr[0];		
					ddl_WishJob.Items.Clear(); 
					Cmdtext="Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + wjarr[0] + " or Parentid=" + wjarr[0] + " Order By Jid Asc,Orderid Asc";  
					SqlDataReader dr=DB.ReaderRows(Cmdtext);			
					while (dr.Read())
					{  
						if (wjarr[0]==dr["Jid"].ToString())
							ddl_WishJob.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));
						else
							ddl_WishJob.Items.Add(new ListItem("- "+dr["cnJobName"].ToString(),dr["Jid"].ToString()));
					}
					dr.Close();	

					if (wjarr[1]!="")
					{		
						for (int i=0;i<ddl_WishJob.Items.Count;i++)
						{ 			
							 if (ddl_WishJob.Items[i].Value.ToString()== wjarr[1])
							 {
								 ddl_WishJob.SelectedValue = wjarr[1];	
								 hid_WishJob.Value = wjarr[1];	
							 }
						}
					}
					
				} 


				string myworkcode = dr1["WishWorkPlace"].ToString();
				if (myworkcode !=System.DBNull.Value.ToString())
				{ 
					// WishWorkPlace uses the same "area-city" shape and rebuild steps as WishJob.
					string[] wpplarr = myworkcode.Split('-');
					ddl_WishWorkPlaceArea.SelectedValue = wpplarr[0];	
				    ddl_WishWorkPlaceCity.Items.Clear();
					Cmdtext="Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + wpplarr[0] + " or Parentid=" + wpplarr[0] + " Order By Pid Asc,Orderid Asc";  
					SqlDataReader dr=DB.ReaderRows(Cmdtext);			
					while (dr.Read())
					{  
						if (wpplarr[0]==dr["Pid"].ToString())
							ddl_WishWorkPlaceCity.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
						else
							ddl_WishWorkPlaceCity.Items.Add(new ListItem("- "+dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
					}
					dr.Close();				
					if (wpplarr[1]!="")
					{		
				    	for (int i=0;i<ddl_WishWorkPlaceCity.Items.Count;i++)
						{ 			
							if (ddl_WishWorkPlaceCity.Items[i].Value.ToString()== wpplarr[1])
							{
								ddl_WishWorkPlaceCity.SelectedValue = wpplarr[1];	
								hid_WishWorkPlaceCity.Value = wpplarr[1];	
							}
						}
					}  	
				} 

				// The reader is closed here and again in finally; the finally block also covers an
				// exception thrown by a SelectedValue assignment.
				dr1.Close(); 
			}
			else
				Response.Write("没有找到您指定的信息！");
			}
			finally
			{
				dr1.Close();
			}

		}
		#endregion
 
		#region 现居住地绑定(后绑定被绑定项)
		/// <summary>
		/// Fills the home area list with top-level places (Parentid=0) in Orderid order; the city
		/// list is filled later, either by the lookup or by DataBind.
		/// </summary>
		private void HomeBind()
		{
			string Cmdtext;
			Cmdtext="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";  
			DataView dv=new DataView();
			dv=DB.ReaderDataView(Cmdtext); 
			ddl_HomePlaceArea.DataSource=dv; 
			ddl_HomePlaceArea.DataValueField="Pid"; 
			ddl_HomePlaceArea.DataTextField="cnPlaceName"; 
			ddl_HomePlaceArea.DataBind(); 
			dv.Dispose();
		}
		#endregion

		#region 现居住地城市绑定(供ajax调用)
		/// <summary>
		/// Writes "id|name" pairs separated by commas and ends the response. For example, rows
		/// (5,A), (7,B), (8,C) build ",5|A,7|- B,8|- C", and trimming the first character leaves
		/// "5|A,7|- B,8|- C".
		/// </summary>
		private void HomePlace_Change(string objparentid)
		{ 
			string retStr="";
			int parentid;
			// A non-integer id writes an empty body and stops, so no query is built from it.
			if (!int.TryParse(objparentid, out parentid))
			{
				Response.Write(retStr); 
				Response.End();
				return;
			}
			// Ordering by Parentid puts a top-level place's own row (Parentid 0) before its
			// children, so only the first row is left without the "- " prefix.
			string Cmdtext="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+parentid+" or Parentid="+ parentid +" Order By Parentid Asc,Orderid Asc";			 
			DataSet ds=new DataSet();
			ds = DB.ReaderDataSet(Cmdtext); 

			// No rows leaves retStr empty, and an empty body is written.
			if (ds.Tables[0].Rows.Count !=0)
			{ 
				retStr = retStr+","+ds.Tables[0].Rows[0][0] +"|"+ ds.Tables[0].Rows[0][1];		
				for (int i=1; i<ds.Tables[0].Rows.Count; i++)
				{ 
					retStr = retStr+","+ds.Tables[0].Rows[i][0] +"|- "+ ds.Tables[0].Rows[i][1]; 
				} 
				retStr=retStr.Substring(1);
			} 
			
			Response.Write(retStr); 
			// Response.End stops page processing, so the lookup reply contains only this list.
			Response.End();
		}
		#endregion

		#region 教育程度－大专以上……高中以下
		/// <summary>
		/// Fills the degree list and preselects the item with value "60"; that value must exist in
		/// the table, or the assignment throws.
		/// </summary>
		private void DegreeBind()
		{ 
			string Cmdtext;
			Cmdtext="Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";  
			DataView dv=new DataView();
			dv=DB.ReaderDataView(Cmdtext); 
			ddl_Degree.DataSource=dv; 
			ddl_Degree.DataTextField="cnName"; 
			ddl_Degree.DataValueField="Mid"; 
			ddl_Degree.DataBind(); 
			ddl_Degree.SelectedValue="60";
			dv.Dispose();
		}
		#endregion

		#region 教育信息
		/// <summary>
		/// Birth years run from the current year minus 16 down to minus 100 (85 entries), with the
		/// current year minus 24 preselected. Days always run 1 to 31, whatever the month.
		/// </summary>
		private void EduBind()
		{ 
			int StartYear=Convert.ToInt32(DateTime.Now.Year.ToString())-100;
			int EndYear=Convert.ToInt32(DateTime.Now.Year.ToString())-16;
			int NormalYear=Convert.ToInt32(DateTime.Now.Year.ToString())-24;

			for (int i=EndYear;i>=StartYear;i--)
			{
				ddl_BirthYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			ddl_BirthYear.SelectedValue=NormalYear.ToString();


			for (int i=1;i<=12;i++)
			{
				ddl_BirthMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}

			for (int i=1;i<=31;i++)
			{
				ddl_BirthDay.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		#endregion 

		#region 工作信息
		/// <summary>
		/// Graduation years run from the current year plus 5 down to minus 70 (76 entries), with
		/// the current year and month "7" preselected.
		/// </summary>
		private void WorkBind()
		{ 
			int StartYear=Convert.ToInt32(DateTime.Now.Year.ToString())-70;
			int EndYear=Convert.ToInt32(DateTime.Now.Year.ToString())+5;
			int NormalYear=Convert.ToInt32(DateTime.Now.Year.ToString());
			for (int i=EndYear;i>=StartYear;i--)
			{
				ddl_BYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			ddl_BYear.SelectedValue=NormalYear.ToString();

			for (int i=1;i<=12;i++)
			{
				ddl_BMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			ddl_BMonth.SelectedValue="7";
		}		 
		#endregion


		#region 职位类别绑定(后绑定被绑定项)
		/// <summary>
		/// Fills the job-type list with top-level types (Parentid=0); the jobs themselves come from
		/// WishJob_Change or DataBind.
		/// </summary>
		private void JobBind()
		{
			string Cmdtext;
			Cmdtext="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";  
			DataView dv=new DataView();
			dv=DB.ReaderDataView(Cmdtext); 
			ddl_WishJobType.DataSource=dv; 
			ddl_WishJobType.DataValueField="Jid"; 
			ddl_WishJobType.DataTextField="cnJobName"; 
			ddl_WishJobType.DataBind(); 
			dv.Dispose();
		}
		#endregion

		#region 职位类别
		/// <summary>
		/// Same reply format and early exit as HomePlace_Change, over job types: "Jid|name", with
		/// "- " on every row after the first.
		/// </summary>
		private void WishJob_Change(string objparentid)
		{ 
			string retStr="";
			int parentid;
			if (!int.TryParse(objparentid, out parentid))
			{
				Response.Write(retStr); 
				Response.End();
				return;
			}
			string Cmdtext="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+parentid+" or Parentid="+ parentid +" Order By Parentid Asc,Orderid Asc";			 
			DataSet ds=new DataSet();
			ds = DB.ReaderDataSet(Cmdtext); 

			if (ds.Tables[0].Rows.Count !=0)
			{ 
				retStr = retStr+","+ds.Tables[0].Rows[0][0] +"|"+ ds.Tables[0].Rows[0][1];		
				for (int i=1; i<ds.Tables[0].Rows.Count; i++)
				{ 
					retStr = retStr+","+ds.Tables[0].Rows[i][0] +"|- "+ ds.Tables[0].Rows[i][1]; 
				} 
				retStr=retStr.Substring(1);
			} 
			
			Response.Write(retStr); 
			Response.End();
		}
		#endregion


		#region 工作地区绑定(后绑定被绑定项)
		/// <summary>
		/// Fills the wished work area list with top-level places, in the same way as HomeBind.
		/// </summary>
		private void WorkPlaceBind()
		{
			string Cmdtext;
			Cmdtext="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";  
			DataView dv=new DataView();
			dv=DB.ReaderDataView(Cmdtext); 
			ddl_WishWorkPlaceArea.DataSource=dv; 
			ddl_WishWorkPlaceArea.DataValueField="Pid"; 
			ddl_WishWorkPlaceArea.DataTextField="cnPlaceName"; 
			ddl_WishWorkPlaceArea.DataBind(); 
			dv.Dispose();
		}
		#endregion
 
		#region 工作地区
		/// <summary>
		/// Same reply as HomePlace_Change over places, triggered by the provinceid value.
		/// </summary>
		private void WishPlace_Change(string objparentid)
		{ 
			string retStr="";
			int parentid;
			if (!int.TryParse(objparentid, out parentid))
			{
				Response.Write(retStr); 
				Response.End();
				return;
			}
			string Cmdtext="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+parentid+" or Parentid="+ parentid +" Order By Parentid Asc,Orderid Asc";			 
			DataSet ds=new DataSet();
			ds = DB.ReaderDataSet(Cmdtext); 

			if (ds.Tables[0].Rows.Count !=0)
			{ 
				retStr = retStr+","+ds.Tables[0].Rows[0][0] +"|"+ ds.Tables[0].Rows[0][1];		
				for (int i=1; i<ds.Tables[0].Rows.Count; i++)
				{ 
					retStr = retStr+","+ds.Tables[0].Rows[i][0] +"|- "+ ds.Tables[0].Rows[i][1]; 
				} 
				retStr=retStr.Substring(1);
			} 
			
			Response.Write(retStr); 
			Response.End();
		}
		#endregion

		#region 提交
		/// <summary>
		/// Collects the form into strings, saves them, and on success returns to PrevUrl; on
		/// failure it shows lbl_Error instead.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string Result;
			string CamID="0";
			string Mid="0";
			string Username="";
			// PrevUrl starts as this page's own path and stays that way unless the request
			// supplies a value that IsPageUrl accepts.
			string PrevUrl=Request.CurrentExecutionFilePath.ToString();
			if (Request.Params["Camid"]!=null && B.IsNumeric(Request.Params["Camid"].ToString()))
				CamID=B.ReplaceString(Request.Params["Camid"].ToString());
			if (Request.Params["Mid"]!=null && B.IsNumeric(Request.Params["Mid"].ToString()))
				Mid=B.ReplaceString(Request.Params["Mid"].ToString());
			if (Request.Params["Username"]!=null)
				Username=B.ReplaceString(Request.Params["Username"].ToString());
			if (Request.Params["PrevUrl"]!=null)
				PrevUrl=B.ReplaceString(Request.Params["PrevUrl"].ToString());
			if (!IsPageUrl(PrevUrl))
				PrevUrl=Request.CurrentExecutionFilePath.ToString();

			string Realname=B.ReplaceString(txt_Realname.Text.ToString());
			string Sex=B.ReplaceString(rbn_Sex.SelectedValue.ToString());
			// Built in the same unpadded "year-month-day" and "year-month" shapes that DataBind
			// splits, for example "1990-5-12".
			string BirthDate=B.ReplaceString(ddl_BirthYear.SelectedValue.ToString()+ "-" + ddl_BirthMonth.SelectedValue.ToString()+ "-" + ddl_BirthDay.SelectedValue.ToString());
			string Graduate=B.ReplaceString(ddl_BYear.SelectedValue.ToString()+ "-" + ddl_BMonth.SelectedValue.ToString());
			string Degree=B.ReplaceString(ddl_Degree.SelectedValue.ToString());		
			string Specialty=B.ReplaceString(txt_Specialty.Text.ToString());
			string Marriage=B.ReplaceString(ddl_Marriage.SelectedValue.ToString());	 
			// The home area goes in as Icons; the city comes from the hidden field because its
			// list is filled on the client.
			string Icons=B.ReplaceString(ddl_HomePlaceArea.SelectedValue.ToString());
			string HomePlace=B.ReplaceString(hid_HomePlaceCity.Value.ToString());			
			string PhotoUrl=B.ReplaceString(txt_PhotoUrl.Text.ToString());			
			// Stored as "type-job", for example "12-34"; an empty hidden field yields "12-", which
			// DataBind reads as no job.
			string Wjob=B.ReplaceString(ddl_WishJobType.SelectedValue.ToString() + "-" + hid_WishJob.Value.ToString());
			string Wworkplace=B.ReplaceString(ddl_WishWorkPlaceArea.SelectedValue.ToString() + "-" + hid_WishWorkPlaceCity.Value.ToString());
			string WPay=B.ReplaceString(ddl_WishPay.SelectedValue.ToString());			
			string onjob=B.ReplaceString(txt_OnJobDate.Text.ToString()); 
			// The free-text description fields go through B.ReplaceRichString, while all other
			// fields use B.ReplaceString.
			string Gdesc=B.ReplaceRichString(txt_GradeDesc.Text.ToString());		
			string Wdesc=B.ReplaceRichString(txt_WorkDesc.Text.ToString());		
			string Sdesc=B.ReplaceRichString(txt_SkillDesc.Text.ToString());		
			string Cdesc=B.ReplaceRichString(txt_CertDesc.Text.ToString());		
			string Memo=B.ReplaceRichString(txt_Memo.Text.ToString());		
			string Phone=B.ReplaceString(txt_Phone.Text.ToString());		
			string Email=B.ReplaceString(txt_Email.Text.ToString());		
			string Mt=B.ReplaceString(txt_Mt.Text.ToString());		
			string Postcode=B.ReplaceString(txt_Postcode.Text.ToString());	
			string Address=B.ReplaceString(txt_Address.Text.ToString());			

			Result=CamDB.Campus_Student_Update(Mid,CamID,Username,Realname,Sex,BirthDate,Graduate,Degree,Specialty,Marriage,Icons,HomePlace,PhotoUrl,Wjob,Wworkplace,WPay,onjob,Gdesc,Wdesc,Sdesc,Cdesc,Memo,Phone,Email,Mt,Postcode,Address);
			if (Result=="1")
			{
				// PrevUrl is embedded in a single-quoted script string, so it is escaped by
				// ScriptString first.
				Response.Write("<script>alert('操作成功！');location.href='" + ScriptString(PrevUrl)  + "';</script>");
			}
			else
				lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
		}

		/// <summary>
		/// Accepts a relative URL, or an absolute one whose scheme is http or https; null, or a
		/// string Uri cannot parse, returns false.
		/// </summary>
		private static bool IsPageUrl(string url)
		{
			if (url==null)
				return false;
			Uri uri;
			if (!Uri.TryCreate(url.Trim(), UriKind.RelativeOrAbsolute, out uri))
				return false;
			if (!uri.IsAbsoluteUri)
				return url.IndexOf(':')<0 || (url.IndexOf('/')>=0 && url.IndexOf('/')<url.IndexOf(':'));
			return uri.Scheme==Uri.UriSchemeHttp || uri.Scheme==Uri.UriSchemeHttps;
		}

		/// <summary>
		/// Escapes text for a JavaScript string literal. Backslash is replaced first, so the
		/// backslashes added by later replacements are not doubled again.
		/// </summary>
		private static string ScriptString(string s)
		{
			// Turning < and > into \x3c and \x3e keeps a literal "</script>" out of the output;
			// U+2028 and U+2029 are escaped because they end lines in JavaScript source.
			return s.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e").Replace("\u2028","\\u2028").Replace("\u2029","\\u2029");
		}
		#endregion
		
	}
}
