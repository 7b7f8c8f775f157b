/*
 * Edits one training account's basic profile. On first load it fills the year, month and top-level
 * area lists and attaches client handlers. Init_Train then loads the account picked by the Traid
 * and Username request values and preselects its stored values, rebuilding the city list for the
 * stored area. When a provinceid arrives in view state or the request, Page_Load instead writes
 * that area's place list as text and ends the response. On submit the handler rejects an email
 * held by another username, saves the fields, then either alerts and returns to a local URL or
 * shows an error label.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	/// <summary>
	///		Train_Update 的摘要说明。
	/// </summary>
	public class Train_Update : System.Web.UI.Page {
	
		protected System.Web.UI.WebControls.TextBox txt_TrainName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_TrainName;
		protected System.Web.UI.WebControls.DropDownList ddl_Property;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Property;
		protected System.Web.UI.WebControls.DropDownList ddl_ExistYear;
		protected System.Web.UI.WebControls.DropDownList ddl_ExistMonth;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ExistYear;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ExistMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusArea;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusCity;
		protected System.Web.UI.WebControls.RangeValidator rav_LocusArea;
		protected System.Web.UI.WebControls.TextBox txt_TrainDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_TrainDesc;
		protected System.Web.UI.WebControls.TextBox txt_Linkman;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Fax;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.TextBox txt_Website;
		protected System.Web.UI.WebControls.TextBox txt_Postcode;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Postcode;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_PostCode;
		protected System.Web.UI.WebControls.TextBox txt_Address;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Address;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;		
		/// <summary>
		/// Holds the chosen city. The city dropdown's onchange script and Init_Train set it, and
		/// submit reads the city from here instead of from ddl_LocusCity.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusCity;

		// 使用自定义组件
		private Publics			bsPub		= new Publics();
		private Offices			bsOff		= new Offices();
		private Database		bsDB		= new Database();
		private Systems			bsSys		= new Systems();
		private TrainDB			bsTra		= new TrainDB();

		/// <summary>
		/// 使用ViewState保存Provinceid
		/// </summary>
		private string Provinceid
		{
			// View state wins over the request value. An empty string means no province, which
			// Page_Load uses to pick its branch.
			get
			{
				if(ViewState["provinceid"] != null && ViewState["provinceid"].ToString()!="")
					return ViewState["provinceid"].ToString();

				if(Request["provinceid"] != null && Request["provinceid"].ToString() != "")
					return Request["provinceid"];

				return "";
			}
			set { ViewState["provinceid"] = value; }
		}

		/// <summary>
		/// 页面事件 Page_Load
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e) {
			// 验证登录
			UserValid();
			if(!Page.IsPostBack) {
				Init_Time();
				Init_Locus();

				// The area list calls a client function when it changes. The city list copies its
				// selected value into hid_LocusCity so the value reaches the server on submit.
				ddl_LocusArea.Attributes.Add("onchange","XmlPost_LocusCity(this);");
				ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
			}

			// A non-empty provinceid makes Fun_XmlHttpResponse_City_XML end the response, so
			// Init_Train never runs in that request. Otherwise a placeholder item with value 1000
			// is added, which Init_Train clears when the account has a stored area.
			if(Provinceid != "")
				Fun_XmlHttpResponse_City_XML(Provinceid);
			else
				ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));
			
			// 初始化
			if(!Page.IsPostBack)
				Init_Train();
		}

		/// <summary>
		/// 验证登录
		/// </summary>
		private void UserValid() {
			// All three session values must be present and the name and code must pass
			// Security_Manage_Valid, or the session is abandoned and the user goes to Login.aspx.
			// A valid user whose SuperSet lacks "0500" goes to the error page instead.
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null) {
				string SuperName = Session["SuperName"].ToString();
				string SuperCode = Session["SuperCode"].ToString();
				string SuperSet = Session["SuperSet"].ToString();
				if(bsOff.Security_Manage_Valid(SuperName,SuperCode)) {
					if(SuperSet.IndexOf("0500") < 0)
						Response.Redirect("Error.aspx?Param=9001");
				}
				else {
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else {
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		/// <summary>
		/// 页面初始化
		/// </summary>
		private void Init_Train() {
			string sqlText;

			// Traid stays "0" when it is missing or not numeric, and Username stays empty when it
			// is missing. Both values select the account to load.
			string Traid = "0";
			string Username = "";
			
			if(Request.Params["Traid"] != null && bsPub.IsNumeric(Request.Params["Traid"].ToString()))
				Traid = bsPub.ReplaceString(Request.Params["Traid"].ToString());

			if(Request.Params["Username"] != null)
				Username = bsPub.ReplaceString(Request.Params["Username"].ToString());

			SqlDataReader sdr = bsTra.Train_Account_Basic(Traid,Username);
			// Only the first row of the reader is used. If there is no row, the form keeps its
			// defaults.
			if(sdr.Read()) {
				txt_TrainName.Text = sdr["TrainName"].ToString();
				txt_Email.Text = sdr["Email"].ToString();
				txt_TrainDesc.Text = sdr["TrainDesc"].ToString();
				txt_Linkman.Text = sdr["Linkman"].ToString();
				txt_Phone.Text = sdr["Phone"].ToString();
				txt_Fax.Text = sdr["Fax"].ToString();
				txt_Postcode.Text = sdr["Postcode"].ToString();
				txt_Website.Text = sdr["Website"].ToString();
				txt_Address.Text = sdr["Address"].ToString();

				string property = sdr["Property"].ToString();
				// DBNull.Value.ToString() is an empty string, so this skips both empty values and
				// "0". In either case the dropdown keeps its default selection.
				if(property != System.DBNull.Value.ToString() && property != "0")
					ddl_Property.SelectedValue = property;
				
				string ExistDate = sdr["ExistDate"].ToString();
				if(ExistDate != System.DBNull.Value.ToString()) {
					// The stored value uses the year-month form that submit writes. For example,
					// "1998-7" selects year 1998 and month 7.
					string[] M_Type = ExistDate.Split('-');
					ddl_ExistYear.SelectedValue = M_Type[0].ToString();
					ddl_ExistMonth.SelectedValue = M_Type[1].ToString();
				}
				
				string LocusArea = sdr["LocusArea"].ToString();
				string LocusCity = sdr["LocusCity"].ToString();
				if(LocusArea != System.DBNull.Value.ToString()) {
					ddl_LocusArea.SelectedValue = LocusArea;

					// Drops the placeholder and reloads the list with the area itself (no prefix)
					// followed by its children (prefixed "- "), the same shape the text response
					// uses.
					ddl_LocusCity.Items.Clear();

					// 载入地区
					sqlText = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + LocusArea + " or Parentid=" + LocusArea + " Order By Pid Asc,Orderid Asc";
					SqlDataReader Locus_sdr = bsDB.ReaderRows(sqlText);
					while(Locus_sdr.Read()) {
						if(LocusArea == Locus_sdr["Pid"].ToString())
							ddl_LocusCity.Items.Add(new ListItem(Locus_sdr["cnPlaceName"].ToString(),Locus_sdr["Pid"].ToString()));
						else
							ddl_LocusCity.Items.Add(new ListItem("- "+Locus_sdr["cnPlaceName"].ToString(),Locus_sdr["Pid"].ToString()));
					}
					Locus_sdr.Close();
					// The stored city is selected only if it matches a loaded item. If it does
					// not, the hidden field stays empty and the first item is shown.
					if(LocusCity != System.DBNull.Value.ToString()) {
						for(int n=0;n<ddl_LocusCity.Items.Count;n++) {
							if(ddl_LocusCity.Items[n].Value.ToString() == LocusCity) {
								ddl_LocusCity.SelectedValue = LocusCity;
								hid_LocusCity.Value = LocusCity;
							}
						}
					}
				}

			}
			sdr.Close();
		}

		/// <summary>
		/// 初始化时间
		/// </summary>
		private void Init_Time() {
			// Years run from next year down to 1900, newest first. If the current year is Y, the
			// first item is Y+1.
			int begindateYear = 1900;
			int enddateYear = System.Convert.ToInt32(System.DateTime.Now.Year.ToString())+1;
			int nowDateYear = System.Convert.ToInt32(System.DateTime.Now.Year.ToString());
			for(int i=enddateYear;i>=begindateYear;i--)
				ddl_ExistYear.Items.Add(new ListItem(i.ToString(),i.ToString()));

			// Months are unpadded ("1" to "12"), so they match the month part split from the
			// stored date.
			for(int i=1;i<=12;i++)
				ddl_ExistMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
		}

		/// <summary>
		/// 初始化地区
		/// </summary>
		private void Init_Locus() {
			string sqlText;
			
			// 载入地区
			sqlText = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView dv = new DataView();
			dv = bsDB.ReaderDataView(sqlText);
			ddl_LocusArea.DataSource = dv;
			ddl_LocusArea.DataValueField = "Pid";
			ddl_LocusArea.DataTextField = "cnPlaceName";
			ddl_LocusArea.DataBind();
			dv.Dispose();
		}

		//----------------------- 读取城市列表 -----------------------
		private void Fun_XmlHttpResponse_City_XML(string N)
		{
			string cityContent = "";
			// A non-numeric id ends the response with an empty body.
			if(!bsPub.IsNumeric(N)) {
				Response.End();
				return;
			}
			string sqlText = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+N+" or Parentid="+N+" Order By Parentid Asc,Orderid Asc";
			DataSet ds = new DataSet();
			ds = bsDB.ReaderDataSet(sqlText);
			if(ds.Tables[0].Rows.Count!=0)
			{
				// Rows become "Pid|name" joined by commas, with "- " before every name after the
				// first. For rows (10,A) and (11,B) the result is "10|A,11|- B". A top-level area
				// has Parentid 0, so it sorts ahead of its children. Substring(1) removes the
				// leading comma, and no rows means an empty body.
				cityContent+=","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<ds.Tables[0].Rows.Count;i++) 
					cityContent+=","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
					
				cityContent = cityContent.Substring(1);
			}
			
			Response.Write(cityContent);
			Response.End();
		}

		/// <summary>
		/// 保存
		/// </summary>
		protected void btn_Submit_Click(object sender,System.EventArgs e) {
			string sqlText;
			string resultText;

			// 安全验证
			string Traid = "0";
			string Username = "";
			// The return address defaults to this page when PrevUrl is missing or fails
			// IsLocalUrl.
			string PrevUrl = Request.CurrentExecutionFilePath.ToString();
			
			if(Request.Params["Traid"] != null && bsPub.IsNumeric(Request.Params["Traid"].ToString()))
				Traid = bsPub.ReplaceString(Request.Params["Traid"].ToString());

			if(Request.Params["Username"] != null)
				Username = bsPub.ReplaceString(Request.Params["Username"].ToString());

			if(Request.Params["PrevUrl"] != null)
				PrevUrl = bsPub.ReplaceString(Request.Params["PrevUrl"].ToString());

			if(!IsLocalUrl(PrevUrl))
				PrevUrl = Request.CurrentExecutionFilePath.ToString();

			string f_TrainName = bsPub.ReplaceString(txt_TrainName.Text.ToString());
			string f_Email = bsPub.ReplaceString(txt_Email.Text.ToString());
			string f_Property = bsPub.ReplaceString(ddl_Property.SelectedValue.ToString());
			string f_LocusArea = bsPub.ReplaceString(ddl_LocusArea.SelectedValue.ToString());
			// The city comes from the hidden field that the client script keeps in step with the
			// city list.
			string f_LocusCity = bsPub.ReplaceString(hid_LocusCity.Value.ToString());
			string f_ExistDate;
			// The description goes through ReplaceRichString, while every other field uses
			// ReplaceString.
			string f_TrainDesc = bsPub.ReplaceRichString(txt_TrainDesc.Text.ToString());
			string f_Linkman = bsPub.ReplaceString(txt_Linkman.Text.ToString());
			string f_Phone = bsPub.ReplaceString(txt_Phone.Text.ToString());
			string f_Fax = bsPub.ReplaceString(txt_Fax.Text.ToString());
			string f_Postcode = bsPub.ReplaceString(txt_Postcode.Text.ToString());
			string f_Website = bsPub.ReplaceString(txt_Website.Text.ToString());
			string f_Address = bsPub.ReplaceString(txt_Address.Text.ToString());
			// Builds "year-month", the form that Init_Train splits on '-'.
			f_ExistDate = bsPub.ReplaceString(ddl_ExistYear.SelectedValue.ToString() +"-"+ ddl_ExistMonth.SelectedValue.ToString());

			// 检测是否有重复邮箱
			sqlText = "Select Email From [bst_Train_Account] Where Username<>'"+Username.ToString()+"' And Email='"+f_Email.ToString()+"'";
			if(bsDB.ReaderFlag(sqlText)) {
				Response.Write("<script>alert('该邮件地址已被其他用户占用，请使用其他邮件地址！');history.back(-1);</script>");
				return;
			}

			// 写入数据库
			resultText = bsTra.Train_Account_BasicUpdate(Traid,Username,f_TrainName,f_Email,f_Property,f_LocusArea,f_LocusCity,f_ExistDate,f_TrainDesc,f_Linkman,f_Phone,f_Fax,f_Postcode,f_Website,f_Address);
			// A result of "1" counts as success. Any other value shows the error label. PrevUrl is
			// escaped by JsString because it is placed inside a single-quoted script string.
			if(resultText == "1")
				Response.Write("<script>alert('操作成功！');location.href='"+JsString(PrevUrl)+"';</script>");
			else
				lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
			return;
		}

		/// <summary>
		/// 判断是否为站内地址
		/// </summary>
		private static bool IsLocalUrl(string url) {
			url = url.Trim();
			foreach(char c in url) {
				if(c < 0x20 || c == 0x7f)
					return false;
			}
			if(url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
				return false;
			int colon = url.IndexOf(':');
			int end = url.IndexOfAny(new char[]{'/','?','#'});
			return colon < 0 || (end >= 0 && colon > end);
		}

		/// <summary>
		/// 转义为脚本字符串
		/// </summary>
		private static string JsString(string s) {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach(char c in s) {
				if(c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < 0x20 || c == '\u2028' || c == '\u2029')
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
