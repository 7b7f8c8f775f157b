/*
 * Shows and saves the basic profile of one campus account, picked by the Camid and Username
 * request parameters. On first load it fills the year, month and top-level region lists, adds
 * client-side onchange handlers to the two place lists, and then copies the stored account row
 * into the form. Any request with a non-empty provinceid instead gets a plain-text list of that
 * region's places from Render_LocusCity and ends there. On submit it rejects an email already used
 * by another username, saves through Campus_Account_BasicUpdate, and redirects to PrevUrl only if
 * IsLocalUrl accepts it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;
namespace DranoVio.c_WOffices
{
	public class Campus_Update : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_SchoolName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SchoolName;
		protected System.Web.UI.WebControls.DropDownList ddl_Property;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Property;
		protected System.Web.UI.WebControls.DropDownList ddl_Employee;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Employee;
		protected System.Web.UI.WebControls.DropDownList ddl_ExistYear;
		protected System.Web.UI.WebControls.DropDownList ddl_ExistMonth;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ExistYear;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ExistMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusArea;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusCity;
		protected System.Web.UI.WebControls.RangeValidator rav_LocusArea;
		protected System.Web.UI.WebControls.TextBox txt_SchoolDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SchoolDesc;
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
		/// The onchange script set in Page_Load copies the chosen city into this field, and
		/// btn_Submit_Click reads the city from here, not from ddl_LocusCity.SelectedValue.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusCity;

		/// <summary>
		/// Set from Session["Subid"] at the start of every request.
		/// </summary>
		public string pub_Subid;
		Publics _pub = new Publics();
		Offices _dbof = new Offices();
		Database _db = new Database ();
		Systems _sys = new Systems ();
		CampusDB _cmpDB = new CampusDB();

		/// <summary>
		/// ViewState wins over the request value, and a missing or empty value in both yields "".
		/// Whitespace is not trimmed, so any non-empty text counts as a province.
		/// </summary>
		private string p_provinceid
		{			
			get 
			{ 
				if (ViewState["provinceid"]!=null && ViewState["provinceid"].ToString() != "" )
					return ViewState["provinceid"].ToString();
				else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "" )
					return Request["provinceid"];
				else return "";
			}
			set { ViewState["provinceid"] = value; }
		}

		#region 网页加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect ends the request here, so the next line only runs when the session
			// key exists.
			if(Session["Subid"] == null ) Response.Redirect ("Login.aspx");
			pub_Subid =Session["Subid"].ToString();

			//检查管理员是否登录
			Check_Administrator ();
			if (!this.Page.IsPostBack) 
			{
				Load_YearMonth ();
				Load_LocusArea ();
				ddl_LocusArea.Attributes.Add("onchange","XmlPost_LocusCity(this);");
				// Keeps hid_LocusCity in step with the city list on the browser side.
				ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
			}

			//变化归属
			if (p_provinceid!="" )
			{
				// Render_LocusCity always calls Response.End. Any request carrying a provinceid,
				// postback or not, stops here, before the data binding below and before event
				// handlers such as btn_Submit_Click run.
				Render_LocusCity (p_provinceid);
			}
			else ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));

			//绑定数据表行
			if (!this.Page.IsPostBack) Contrl_CampusBasic_Update();
		}
		#endregion
		
		#region 检查管理员是否登录
		/// <summary>
		/// Each failing case redirects, which ends the request. An empty else branch means success
		/// just returns.
		/// </summary>
		private void Check_Administrator ()
		{
			if (Session["SuperName"]!=null && Session["Subid"]!=null) 
			{
				String username = Session["SuperName"].ToString();
				String pp = Session["Subid"].ToString();
				if (!_dbof.System_Subweb_Valid(username, pp)) Response.Redirect ("Login.aspx");
				else 
				{
				}
			}
			else Response.Redirect ("Login.aspx");
		}
		#endregion
		
		#region Web 窗体设计器生成的代码
		override protected void OnInit(System.EventArgs e)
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

		#region 载入学校详细信息
		/// <summary>
		/// A Camid is used only if IsNumeric accepts it, otherwise "0" is passed. Only the first
		/// row returned is read. The DBNull.Value.ToString() comparisons skip columns that came
		/// back null, because a null column converts to that same text.
		/// </summary>
		private void Contrl_CampusBasic_Update ()
		{	
			string tmp_Camid="0";
			string tmp_Username="";

			if (Request.Params["Camid"]!=null && _pub.IsNumeric(Request.Params["Camid"].ToString()))
				tmp_Camid = _pub.ReplaceString(Request.Params["Camid"].ToString());
			if (Request.Params["Username"]!=null )
				tmp_Username = _pub.ReplaceString (Request.Params["Username"].ToString());

			SqlDataReader dt = _cmpDB.Campus_Account_Basic (tmp_Camid,tmp_Username);
			if (dt.Read()) 
			{
				txt_SchoolName.Text = dt["SchoolName"].ToString();
				txt_Email.Text = dt["Email"].ToString();
				txt_SchoolDesc.Text = dt["SchoolDesc"].ToString();
				txt_Linkman.Text = dt["Linkman"].ToString();
				txt_Phone.Text = dt["Phone"].ToString();
				txt_Fax.Text = dt["Fax"].ToString();
				txt_Postcode.Text = dt["Postcode"].ToString();
				txt_Website.Text = dt["Website"].ToString();
				txt_Address.Text = dt["Address"].ToString();
				
				string Property = dt["Property"].ToString();
				// A Property or Employee of "0" is treated as unset and leaves the list on its
				// default item.
				if (Property!=System.DBNull.Value.ToString() && Property!="0") ddl_Property.SelectedValue=Property;
				string Employee = dt["Employee"].ToString();
				if (Employee!=System.DBNull.Value.ToString() && Employee!="0") ddl_Employee.SelectedValue=Employee;
				string ExistDate = dt["ExistDate"].ToString();
				if (ExistDate!=System.DBNull.Value.ToString()) 
				{
					// ExistDate is expected as year-dash-month, the shape btn_Submit_Click saves.
					// For example "1998-3" selects year 1998 and month 3, which matches the
					// unpadded month items. A value without a dash fails at index 1.
					string[] Existdate = ExistDate.Split('-');
					ddl_ExistYear.SelectedValue = Existdate[0].ToString();
					ddl_ExistMonth.SelectedValue = Existdate[1].ToString();
				}
				string LocusArea = dt["LocusArea"].ToString();
				string LocusCity = dt["LocusCity"].ToString();
				if (LocusArea!=System.DBNull.Value.ToString()) 
				{
					ddl_LocusArea.SelectedValue = LocusArea;
					ddl_LocusCity.Items.Clear();
					// Uses the same query shape as Render_LocusCity, but the dash prefix is chosen
					// by comparing Pid with LocusArea, not by row position. So the region itself
					// stays unprefixed whatever the sort order.
					string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+LocusArea+" or Parentid="+LocusArea+" Order By Pid Asc,Orderid Asc";
					SqlDataReader cDR = _db.ReaderRows (strSql);
					while (cDR.Read()) 
					{
						if (LocusArea == cDR["Pid"].ToString()) 
							ddl_LocusCity.Items.Add(new ListItem(cDR["cnPlaceName"].ToString(),cDR["Pid"].ToString()));
						else
							ddl_LocusCity.Items.Add(new ListItem("- "+cDR["cnPlaceName"].ToString(),cDR["Pid"].ToString()));
					}
					cDR.Close();
					
					// Selects the stored city only if it is one of the items just loaded. The
					// hidden field is set too, so a save without touching the city list keeps the
					// stored city.
					if (LocusCity!=System.DBNull.Value.ToString()) 
					{
						for (int i=0;i < ddl_LocusCity.Items.Count; i++)
						{
							if (ddl_LocusCity.Items[i].Value.ToString() == LocusCity)
							{
								ddl_LocusCity.SelectedValue = LocusCity;
								hid_LocusCity.Value = LocusCity;
							}
						}
					}
				}				
			}
			dt.Close();
		}
		#endregion
		
		#region 载入年月
		/// <summary>
		/// Years run from next year down to 1900, newest first. If the current year is Y, that
		/// gives Y minus 1898 items. Months are 1 to 12 without zero padding.
		/// </summary>
		private void Load_YearMonth ()
		{
			int fromYear = 1900;
			int toYear = Convert.ToInt32(System.DateTime.Now.Year.ToString())+1;
			int curYear = Convert.ToInt32(System.DateTime.Now.Year.ToString());
			for (int i = toYear; i >= fromYear; i--) 
				ddl_ExistYear.Items.Add(new ListItem(i.ToString(),i.ToString()));

			for (int i = 1; i <= 12; i++)
			{
				ddl_ExistMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		#endregion
			
		#region 载入地区
		private void Load_LocusArea () 
		{
			// Parentid=0 selects the top-level places, sorted by Orderid, as the region list.
			string strSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView dv = new DataView();                
			dv=_db.ReaderDataView (strSQL);
			//绑定数据
			ddl_LocusArea.DataSource=dv;
			ddl_LocusArea.DataValueField="Pid";
			ddl_LocusArea.DataTextField="cnPlaceName";
			ddl_LocusArea.DataBind();
			dv.Dispose();
		}
		#endregion

		#region XML数据处理
		#region 呈现地区城市信息
		/// <summary>
		/// 呈现地区城市信息
		/// </summary>
		private void Render_LocusCity (string pid) 
		{
			// Builds "pid|name" pairs joined by commas, and every row after the first gets a "- "
			// prefix. For rows (10,A),(11,B),(12,C) the loop makes ",10|A,11|- B,12|- C", and
			// Substring(1) drops the leading comma. A non-numeric pid or no rows gives an empty
			// body.
			string returnStr="";

			if (_pub.IsNumeric(pid))
			{
				string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+pid+" or Parentid="+pid+" Order By Parentid Asc,Orderid Asc";
				DataSet listDS = new DataSet();
				//把DataReader中的记录赋给DataSet
				listDS = _db.ReaderDataSet (strSql);
				//如果listDS.Tables[0].Rows.Count不等于0的话
				if (listDS.Tables[0].Rows.Count!=0)
				{
					returnStr = returnStr + "," + listDS.Tables[0].Rows[0][0].ToString() + "|"+ listDS.Tables[0].Rows[0][1].ToString();
					int i = 1;
					for (i = 1;i < listDS.Tables[0].Rows.Count;i++)
					{
						returnStr = returnStr + "," + listDS.Tables[0].Rows[i][0].ToString()+"|- "+listDS.Tables[0].Rows[i][1].ToString();
					}
					returnStr = returnStr.Substring(1);
	                
				}
			}
			// The list is the whole response, and Response.End stops the page before any form
			// markup is rendered.
			Response.Write(returnStr);
			Response.End(); 
		}
		#endregion
		#endregion

		#region 本站地址判断
		private bool IsLocalUrl (string url)
		{
			string s = url.TrimStart();
			if (s.StartsWith("//")) return false;
			foreach (char c in s) if (c<' ' || c=='\'' || c=='"' || c=='\\' || c=='<' || c=='>') return false;
			int i = s.IndexOfAny(new char[]{'/','?','#'});
			return (i<0 ? s : s.Substring(0,i)).IndexOf(':')<0;
		}
		#endregion

		#region 保存学校信息
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{	
			string tmp = ""; 
			string tmp_Camid="0";
			string tmp_Username="";
			// Falls back to this page itself when PrevUrl is missing or not local.
			string tmp_PrevUrl = Request.CurrentExecutionFilePath.ToString();

			if (Request.Params["Camid"]!=null && _pub.IsNumeric(Request.Params["Camid"].ToString()))
				tmp_Camid = _pub.ReplaceString (Request.Params["Camid"].ToString());
			if (Request.Params["Username"]!=null )
				tmp_Username = _pub.ReplaceString (Request.Params["Username"].ToString());
			if (Request.Params["PrevUrl"]!=null )
				tmp_PrevUrl = _pub.ReplaceString (Request.Params["PrevUrl"].ToString());
			if (!IsLocalUrl (tmp_PrevUrl)) tmp_PrevUrl = Request.CurrentExecutionFilePath.ToString();

			string txt_schoolname = _pub.ReplaceString(txt_SchoolName.Text.ToString());
			string txt_email = _pub.ReplaceString(txt_Email.Text.ToString());
			string ddl_property = _pub.ReplaceString(ddl_Property.SelectedValue.ToString());
			string ddl_employee = _pub.ReplaceString(ddl_Employee.SelectedValue.ToString());
			string ddl_locusarea = _pub.ReplaceString(ddl_LocusArea.SelectedValue.ToString());
			// The city comes from the hidden field kept in step by the client-side onchange
			// handler.
			string ddl_locuscity = _pub.ReplaceString(hid_LocusCity.Value.ToString());
			string tmp_existdate;
			// The description goes through ReplaceRichString, while every other field goes through
			// ReplaceString.
			string txt_schooldesc = _pub.ReplaceRichString(txt_SchoolDesc.Text.ToString());
			string txt_linkman = _pub.ReplaceString(txt_Linkman.Text.ToString());
			string txt_phone = _pub.ReplaceString(txt_Phone.Text.ToString());
			string txt_fax = _pub.ReplaceString(txt_Fax.Text.ToString());
			string txt_postcode = _pub.ReplaceString(txt_Postcode.Text.ToString());
			string txt_website = _pub.ReplaceString(txt_Website.Text.ToString());
			string txt_address = _pub.ReplaceString(txt_Address.Text.ToString());

			// Saved as year-dash-month, the form Contrl_CampusBasic_Update splits again on load.
			tmp_existdate = _pub.ReplaceString(ddl_ExistYear.SelectedValue.ToString()+"-"+ddl_ExistMonth.SelectedValue.ToString());
			
			//检查E-mail
			tmp="Select Email From [bst_Campus_Account] Where Username<>'"+tmp_Username.ToString()+"' And Email='"+txt_email.ToString()+"'";
			// The query matches accounts with a different Username and the same Email. If
			// ReaderFlag reports true, the page alerts, sends the browser back and saves nothing.
			if (_db.ReaderFlag(tmp))
			{
				Response.Write("<script>alert('该邮件地址已被其他用户占用，请使用其他邮件地址！');history.back(-1);</script>");
				return;
			}

			tmp = _cmpDB.Campus_Account_BasicUpdate(tmp_Camid,tmp_Username,txt_schoolname,txt_email,
				ddl_property,ddl_employee,ddl_locusarea,ddl_locuscity,tmp_existdate,txt_schooldesc,
				txt_linkman,txt_phone,txt_fax,txt_postcode,txt_website,txt_address);
			// Only a return of "1" counts as success. The earlier IsLocalUrl check has already
			// kept quotes and angle brackets out of tmp_PrevUrl before it goes into the script
			// string.
			if (tmp=="1") 
			{
				Response.Write("<script>alert('操作成功！');location.href='"+tmp_PrevUrl+"';</script>");
			}
			else lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
		}
		#endregion
	}
}
