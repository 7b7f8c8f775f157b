/*
 * Lets a sub-site administrator edit one company job posting. On first load it checks the session
 * and the sub-site permission, then fills the job-type and top-level area lists. It also reads the
 * posting named by the Pluid, Comid and Username request values into the form, and sends the
 * browser to the error page when no row is found. A request that carries a provinceid (from view
 * state or the request) instead gets only a plain-text city list, and the page ends there. On
 * submit, the form values go to the plurality update component; the city is taken from a hidden
 * field because the city list can change in the browser.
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

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// 批量管理_更新职位 的摘要说明。
	/// </summary>
	public class Plurality_Company_Update : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceArea;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.TextBox txt_JobName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobName;
		protected System.Web.UI.WebControls.RadioButtonList rbn_JobProperty;
		protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceArea;
		protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceCity;
		protected System.Web.UI.WebControls.DropDownList ddl_ValidityDays;
		protected System.Web.UI.WebControls.TextBox txt_Treatment;
		protected System.Web.UI.WebControls.TextBox txt_JobDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobDesc;
		protected System.Web.UI.WebControls.TextBox txt_Linkman;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		/// <summary>
		/// Carries the chosen city id between browser and server: the city list's onchange script
		/// and Plurality_Company_Read both set it, and btn_Submit_Click reads the city only from
		/// here.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;

		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobType;
		protected System.Web.UI.WebControls.Label lbl_Error;
		/// <summary>
		/// Filled from the session on every load, after the redirect check for a missing session.
		/// </summary>
		public string pub_Subid;      //二级域名id
		private DranoVio.Components.Publics myPub = new DranoVio.Components.Publics();
		private DranoVio.Components.Offices myOff = new DranoVio.Components.Offices();
		private DranoVio.Components.Database myDB = new DranoVio.Components.Database();
		private DranoVio.Components.PluralityDB myPly = new DranoVio.Components.PluralityDB();

        //记录省份id
        private string _provinceid
        {
            // View state wins over the request value, and an empty string counts as absent in
            // both; with neither set the result is "", which Page_Load treats as no province
            // chosen.
            get
            {
                if (this.ViewState["provinceid"] != null && this.ViewState["provinceid"].ToString() != "")
                    return this.ViewState["provinceid"].ToString();
                else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
                    return Request["provinceid"];
                else
                    return "";
            }
            set
            {
                this.ViewState["provinceid"] = value;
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        

        //----------------------------------------------
		//载入窗体
		//----------------------------------------------
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect with only a URL ends the request, so the next line runs only when
			// the session value exists.
			if (Session["Subid"]==null) Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			
			//验证操作权限
			Valid_Action();
			if(!Page.IsPostBack)
			{
				Offices_WorkPlaceArea_Select();
				Plurality_JobType_Select();

				// Changing the area calls the client function XmlPost_WorkPlaceCity with the list
				// element.
				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				// Copies the picked city value into hid_WorkPlaceCity so the submit handler sees a
				// choice made in the browser.
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}
            // Runs on postbacks too. With a province id, Offices_WorkPlaceCity_Select writes its
            // list and ends the response, so the read below never runs. Otherwise a "-" item with
            // value 1000 is added to the city list.
            if (_provinceid != "") Offices_WorkPlaceCity_Select(_provinceid);
            else ddl_WorkPlaceCity.Items.Add(new ListItem("-", "1000"));

			//显示Post过来的值
			if (!Page.IsPostBack) Plurality_Company_Read();
		}
        
        /// <summary>
        /// 验证管理员是否有管理该子网站的权限
        /// </summary>
        private void Valid_Action()
        {
            // Both session values must exist, and System_Subweb_Valid must accept the pair; any
            // other case redirects to the login page.
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string Passport = Session["SuperName"].ToString();
                string Subid = Session["Subid"].ToString();
                //验证操作权限
                if (!myOff.System_Subweb_Valid(Passport, Subid))
                    Response.Redirect("Login.aspx");
                else
                {
                }
            }
            else
                Response.Redirect("Login.aspx");
        }
		#region 下拉列表数据绑定
		//工作性质
		private void Plurality_JobType_Select()
		{
			// Job types are listed in Orderid order, with cnName as the text and Mid as the value.
			string Comstr="Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader Rstr;
			Rstr=myDB.ReaderRows(Comstr);
			while (Rstr.Read()) ddl_JobType.Items.Add(new System.Web.UI.WebControls.ListItem(Rstr["cnName"].ToString(),Rstr["Mid"].ToString()));
			Rstr.Close();
		}
        //工作地区
        private void Offices_WorkPlaceArea_Select()
        {
            // Only places with Parentid 0 go into the area list, with Pid as the value and
            // cnPlaceName as the text.
            string Comstr = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            DataView Rstr = new DataView();
            Rstr = myDB.ReaderDataView(Comstr);

            ddl_WorkPlaceArea.DataSource = Rstr;
            ddl_WorkPlaceArea.DataValueField = "Pid";
            ddl_WorkPlaceArea.DataTextField = "cnPlaceName";
            ddl_WorkPlaceArea.DataBind();

            Rstr.Dispose();
        }

		//工作城市 - XML
		//------------------------------
		//绑定工作省份及城市 XML
        private void Offices_WorkPlaceCity_Select(string Pid)
        {
            string Comstr = "";
            int pidValue;
            // TryParse leaves pidValue at 0 for non-numeric text, so the query then matches Pid 0
            // or Parentid 0.
            int.TryParse(Pid, out pidValue);
            string ComOne = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + pidValue + " or Parentid=" + pidValue + " Order By Parentid Asc,Orderid Asc";
            DataSet Rstr = new DataSet();
            Rstr = myDB.ReaderDataSet(ComOne);
            int r;
            if (Rstr.Tables[0].Rows.Count != 0)
            {
                // Row 0 is written without the "- " prefix; for a province whose Parentid is 0,
                // ordering by Parentid puts its own row first. Example: rows (5,A), (51,B), (52,C)
                // give "5|A,51|- B,52|- C".
                Comstr = Comstr + "," + Rstr.Tables[0].Rows[0][0].ToString() + "|" + Rstr.Tables[0].Rows[0][1].ToString();
                for (r = 1; r < Rstr.Tables[0].Rows.Count; r++) Comstr = Comstr + "," + Rstr.Tables[0].Rows[r][0].ToString() + "|- " + Rstr.Tables[0].Rows[r][1].ToString();
                // Drops the leading comma that every appended entry starts with. With no rows, the
                // response body stays empty.
                Comstr = Comstr.Substring(1);
            }

            Response.Write(Comstr);
            // Ends the response here, so this method only serves the text list and never returns
            // into normal page rendering.
            Response.End();
        }
		#endregion

		//编辑数据
		#region Plurality_Company_Read
		private void Plurality_Company_Read()
		{
			// These defaults are used when the request values are missing or non-numeric; Pluid
			// "0" is then passed to the read as record 0.
			string exeModel="0"; //获取待编辑数据模型
			string exeComid="0";  //获取商家管理码
			string exeUsername="";//获取商家管理码

			string Comstr;
			SqlDataReader Rstr;
			int i;
			if (Request.Params["Pluid"]!=null && myPub.IsNumeric(Request.Params["Pluid"].ToString())) exeModel=myPub.ReplaceString(Request.Params["Pluid"].ToString());
			if (Request.Params["Comid"]!=null && myPub.IsNumeric(Request.Params["Comid"].ToString())) exeComid=myPub.ReplaceString(Request.Params["Comid"].ToString());
			if (Request.Params["Username"]!=null) exeUsername=myPub.ReplaceString(Request.Params["Username"].ToString());

            
			// The reader's first row, if any, fills the form; Convert.ToInt32 works because
			// exeModel is either "0" or text that passed IsNumeric.
			Rstr=myPly.Company_Plurality_Read(exeComid,exeUsername,Convert.ToInt32(exeModel));
			if (Rstr.Read())
			{
				//工种类别
				string Plu_JobType=Rstr["JobType"].ToString();
				// DBNull.Value.ToString() is an empty string, so this skips columns that are null
				// or empty, and a value the list doesn't contain is never set.
				if (Plu_JobType!=System.DBNull.Value.ToString())
				{
					ddl_JobType.SelectedValue=Plu_JobType;
				}
				//工作性质
				string Plu_JobProperty=Rstr["JobProperty"].ToString();
				if (Plu_JobProperty!=System.DBNull.Value.ToString())
				{
					rbn_JobProperty.SelectedValue=Plu_JobProperty;
				}
				//信息有效期
				string Plu_ValidityDays=Rstr["ValidityDays"].ToString();
				if (Plu_ValidityDays!=System.DBNull.Value.ToString())
				{
					ddl_ValidityDays.SelectedValue=Plu_ValidityDays;
				}

                //工作地点
                string Plu_WorkPlace = Rstr["WorkPlace"].ToString();
				if (Plu_WorkPlace!=System.DBNull.Value.ToString())
				{
                    string[] pWork;
                    SqlDataReader RstrPlace;
					// WorkPlace is stored as "area-city", as built in btn_Submit_Click; "12-34"
					// gives area "12" and city "34".
					pWork=Plu_WorkPlace.Split('-');

					ddl_WorkPlaceArea.SelectedValue=pWork[0];

                    //绑定工作城市列表
                    ddl_WorkPlaceCity.Items.Clear();
                    int areaId;
                    int.TryParse(pWork[0], out areaId);
                    // The city list is rebuilt for the stored area, so the list matches that area
                    // rather than the placeholder added in Page_Load.
                    Comstr="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+areaId+" or Parentid="+areaId+" Order By Pid Asc,Orderid Asc";
                    RstrPlace=myDB.ReaderRows(Comstr);
                    // The prefix depends on whether the row's Pid equals the area id, not on the
                    // row's position, because this query orders by Pid.
                    while (RstrPlace.Read()) 
                        if (pWork[0]==RstrPlace["Pid"].ToString()) 
                            ddl_WorkPlaceCity.Items.Add(new System.Web.UI.WebControls.ListItem(RstrPlace["cnPlaceName"].ToString(),RstrPlace["Pid"].ToString()));
                        else
                            ddl_WorkPlaceCity.Items.Add(new System.Web.UI.WebControls.ListItem("- "+RstrPlace["cnPlaceName"].ToString(),RstrPlace["Pid"].ToString()));
					RstrPlace.Close();
                    // The city is selected only when it is among the rebuilt items. The hidden
                    // field is set too, so submitting without touching the list keeps the stored
                    // city.
                    if (pWork[1]!="")
                    {
                        for (i = 0; i < ddl_WorkPlaceCity.Items.Count; i++)
                            if (ddl_WorkPlaceCity.Items[i].Value.ToString() == pWork[1])
                            {
                                ddl_WorkPlaceCity.SelectedValue = pWork[1];
                                hid_WorkPlaceCity.Value = pWork[1];
                            }
                    }
				}
				//编辑数据
				txt_JobName.Text=Rstr["JobName"].ToString();
				txt_Treatment.Text=Rstr["Treatment"].ToString();
				txt_JobDesc.Text=Rstr["JobDesc"].ToString();
				txt_Linkman.Text=Rstr["Linkman"].ToString();
				txt_Phone.Text=Rstr["Phone"].ToString();
				txt_Email.Text=Rstr["Email"].ToString();

				Rstr.Close();
			}
			else
			{
				// Reached when no posting matches the request's Pluid, Comid and Username.
				Response.Redirect("Error.aspx?Param=9002");
			}
		}
		#endregion


		//提交更新数据数据
		#region btn_Submit_Click
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string Exestr;
			string exeModel="0";  //获取待编辑数据模型
			string exeComid="0";  //获取商家管理码
			string exeUsername="";//获取商家管理码
			// Without an accepted PrevUrl, success returns to this page's own path.
			string exePrevUrl     //可选：若提供则直接返回指定路径
                = Request.CurrentExecutionFilePath.ToString();

            if (Request.Params["Pluid"]!=null && myPub.IsNumeric(Request.Params["Pluid"].ToString())) exeModel=myPub.ReplaceString(Request.Params["Pluid"].ToString());
			if (Request.Params["Comid"]!=null && myPub.IsNumeric(Request.Params["Comid"].ToString())) exeComid=myPub.ReplaceString(Request.Params["Comid"].ToString());
			if (Request.Params["Username"]!=null) exeUsername=myPub.ReplaceString(Request.Params["Username"].ToString());
            if (Request.Params["PrevUrl"]!=null)
            {
                string paraPrevUrl=myPub.ReplaceString(Request.Params["PrevUrl"].ToString());
                // PrevUrl replaces the default only when IsLocalReturnUrl accepts it after
                // ReplaceString.
                if (IsLocalReturnUrl(paraPrevUrl)) exePrevUrl=paraPrevUrl;
            }

			string exeJobName=myPub.ReplaceString(txt_JobName.Text.ToString());//职位名称
            // The city comes from hid_WorkPlaceCity rather than ddl_WorkPlaceCity, whose items may
            // have been replaced in the browser.
            string exeWorkPlace = myPub.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString() + "-" + hid_WorkPlaceCity.Value.ToString());//工作地点
			// The job description goes through ReplaceRichString; all other fields go through
			// ReplaceString.
			string exeJobDesc=myPub.ReplaceRichString(txt_JobDesc.Text.ToString());//职位描述
			string exeTreatment=myPub.ReplaceString(txt_Treatment.Text.ToString());//薪资待遇
			string exeJobType=myPub.ReplaceString(ddl_JobType.SelectedValue.ToString());//工作性质
			string exeValidityDays=myPub.ReplaceString(ddl_ValidityDays.SelectedValue.ToString());//信息有效期
			string exeJobProperty=myPub.ReplaceString(rbn_JobProperty.SelectedValue.ToString());//职位性质
			string exeLinkman=myPub.ReplaceString(txt_Linkman.Text.ToString());//联系人
			string exePhone=myPub.ReplaceString(txt_Phone.Text.ToString());//联系电话
			string exeEmail=myPub.ReplaceString(txt_Email.Text.ToString());//电子邮件
			// An empty salary field is stored as a fixed default text instead of blank.
			if (exeTreatment=="")
			{
				exeTreatment="面议";
			}

			Exestr=myPly.Company_Plurality_Update(exeComid,exeUsername,exeModel,exeJobName,exeWorkPlace,exeJobDesc,exeTreatment,exeJobType,
				exeValidityDays,exeJobProperty,exeLinkman,exePhone,exeEmail);
			// The update component returns "0" for failure; the form then stays on screen with a
			// message in lbl_Error.
			if (Exestr=="0")
				lbl_Error.Text="<br>保存失败！请检测您提交的数据是否符合标准";
			else
                Response.Write("<script>alert('操作成功！');location.href='" + HttpUtility.JavaScriptStringEncode(exePrevUrl) + "';</script>");
		}
		#endregion

		/// <summary>
		/// Accepts a return URL only if it is an http or https URL on the current request's host,
		/// or a relative reference without a scheme. It returns false for empty input and for input
		/// containing any control character or space.
		/// </summary>
		private bool IsLocalReturnUrl(string url)
		{
			if (string.IsNullOrEmpty(url)) return false;
			foreach (char c in url) if (char.IsControl(c) || c == ' ') return false;
			Uri absolute;
			if (Uri.TryCreate(url, UriKind.Absolute, out absolute) && url.IndexOf(':') >= 0)
				return (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps)
					&& string.Equals(absolute.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
			// Rejects inputs starting with two slashes or backslashes in any mix, such as
			// "//host/x" or "\\host", which name another host.
			if (url.Length > 1 && (url[0] == '/' || url[0] == '\\') && (url[1] == '/' || url[1] == '\\')) return false;
			int colon = url.IndexOf(':');
			int sep = url.IndexOfAny(new char[] { '/', '\\', '?', '#' });
			// A colon is allowed only after a '/', '\\', '?' or '#', so "list.aspx?a=b:c" passes,
			// while "x:y" would be read as a scheme.
			return colon < 0 || (sep >= 0 && sep < colon);
		}
    }
}
