/*
 * Admin page that edits one headhunting job record. On the first request it fills the trade list
 * and the top-level area list from the database, loads the job named by the Heaid request value
 * into the form, and rebuilds the city list for the job's stored area. When a provinceid value is
 * present, the page instead writes a comma-separated Pid|name option list and ends the response.
 * The area list's onchange calls XmlPost_WorkPlaceCity. On submit, each field passes through Pub's
 * string routines and goes to Headhunter.Headhunt_Job_Update. On success the job's HTML page is
 * rebuilt and the browser returns to a local URL. Every request first passes Security_Load.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{

	public class Headhunt_Job_Update : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		/// <summary>
		/// Holds the chosen city value that btn_Submit_Click reads, instead of reading
		/// ddl_WorkPlaceCity, because the city options are filled on the client side.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.TextBox txt_JobName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobName;
		protected System.Web.UI.WebControls.TextBox txt_CompanyName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CompanyName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Trade;
		protected System.Web.UI.WebControls.TextBox txt_Mans;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Mans;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Mans;
		protected System.Web.UI.WebControls.TextBox txt_YearPay;
		protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceArea;
		protected System.Web.UI.WebControls.TextBox txt_JobDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobDesc;
		protected System.Web.UI.WebControls.TextBox txt_Require;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Require;
		protected System.Web.UI.WebControls.TextBox txt_Linkman;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.TextBox txt_OtherContact;
		protected System.Web.UI.WebControls.Label lbl_Error;

		//这里定义变量
		private Publics    Pub        = new Publics();
		private Offices    Off        = new Offices();
		private Database   Dba        = new Database();
		private HeadhuntDB Headhunter = new HeadhuntDB();

		//传递参数
		private string p_provinceid
		{
			// Prefers a value kept in ViewState, then the provinceid request value. It returns ""
			// when neither is set, which Page_Load reads as meaning no city lookup was asked for.
			get
			{
				if ((ViewState["provinceid"]!=null) && (ViewState["provinceid"].ToString()!=""))
					return(ViewState["provinceid"].ToString());
				else
				{
					if((Request["provinceid"]!=null) && (Request["provinceid"].ToString()!=""))
						return(Request["provinceid"]);
					else
						return("");
				}
			}
			set
			{
				ViewState["provinceid"]=value;
			}
		}

		//装入事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			//参数安全验证
			Security_Load();
			// Lists and client handlers are set only on the first request, and view state carries
			// them across postbacks.
			if(!this.Page.IsPostBack)
			{
				ddl_Trade_Load();
				ddl_WorkPlaceArea_Load();
				ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
				// Copies the selected city into hid_WorkPlaceCity, so the value reaches
				// btn_Submit_Click.
				ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}

			// Runs on every request, postbacks included. With a provinceid, ddl_WorkPlaceCity_Xml
			// ends the response, so Job_Read never runs. Otherwise a "-" item with value 1000 is
			// appended.
			if(p_provinceid!="")
				ddl_WorkPlaceCity_Xml(p_provinceid);
			else
				ddl_WorkPlaceCity.Items.Add(new ListItem("-", "1000"));

			//载入基本资料
			if(!this.Page.IsPostBack)
			{
				// Job_Read must follow the list loading, because its SelectedValue assignments
				// need the items to exist.
				Job_Read();
			}
		}

		//安全验证
		private void Security_Load()
		{
			// All three session values must be present. If any is missing, the session is
			// abandoned and the user goes to Login.aspx.
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string _superName=Session["SuperName"].ToString();
				string _superCode=Session["SuperCode"].ToString();
				string _superSet =Session["SuperSet"].ToString();

				if(Off.Security_Manage_Valid(_superName, _superCode)==true)
				{
					// The manager's permission string must contain 0801, or the request is sent to
					// the error page with Param=9001.
					if(_superSet.IndexOf("0801")<0)
						Response.Redirect("Error.aspx?Param=9001");
				}
				else
				{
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//岗位职务
		private void ddl_Trade_Load()
		{
			// Each trade becomes an item with cnName as text and TID as value, in Orderid order.
			// Job_Read later selects one of these items by the stored Trade.
			string _strSql="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader _dr=Dba.ReaderRows(_strSql);

			while(_dr.Read())
			{
				ddl_Trade.Items.Add(new ListItem(_dr["cnName"].ToString(), _dr["TID"].ToString()));
			}
			_dr.Close();
		}

		//工作地区
		private void ddl_WorkPlaceArea_Load()
		{
			// Rows with Parentid=0 are the top-level areas. Their Pid is the part of WorkPlace
			// before the '-'.
			string _strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView _dv=new DataView();
			_dv=Dba.ReaderDataView(_strSql);
			ddl_WorkPlaceArea.DataSource=_dv;
			ddl_WorkPlaceArea.DataValueField="Pid";
			ddl_WorkPlaceArea.DataTextField="cnPlaceName";
			ddl_WorkPlaceArea.DataBind();
			_dv.Dispose();
		}

		/// <summary>
		/// Writes the area and its child places as Pid|name pairs joined by commas, then ends the
		/// response. For example, rows (5,A), (12,B), (13,C) give "5|A,12|- B,13|- C". Ordering by
		/// Parentid puts the lower-Parentid row first, which for a top-level area is the area
		/// itself.
		/// </summary>
		private void ddl_WorkPlaceCity_Xml(string _PlaceId)
		{
			string _strOption="";
			// A non-numeric id writes an empty body and stops before the id is built into the SQL
			// text.
			if(Pub.IsNumeric(_PlaceId)==false)
			{
				Response.Write(_strOption);
				Response.End();
				return;
			}
			string _strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+_PlaceId+" or Parentid="+_PlaceId+" Order By Parentid Asc,Orderid Asc";
			DataSet _dv =new DataSet();
			_dv=Dba.ReaderDataSet(_strSql);

			// With no matching rows, the body is an empty string.
			if(_dv.Tables[0].Rows.Count!=0)
			{
				// The first row gets no dash and every later row gets "- ". Each entry starts with
				// a comma, and the leading comma is cut off after the loop.
				_strOption=_strOption+","+_dv.Tables[0].Rows[0][0]+"|"+_dv.Tables[0].Rows[0][1];
				for(int _i=1; _i<_dv.Tables[0].Rows.Count; _i++)
				{
					_strOption=_strOption+","+_dv.Tables[0].Rows[_i][0]+"|- "+_dv.Tables[0].Rows[_i][1];
				}
				_strOption=_strOption.Substring(1);
			}
			Response.Write(_strOption);
			// Ending here keeps the page markup out of the option list.
			Response.End();
		}

		//装入基本资料
		private void Job_Read()
		{
			// Heaid stays "0" when the request value is missing or not numeric.
			string _Heaid="0";
			if((Request.Params["Heaid"]!=null) && Pub.IsNumeric(Request.Params["Heaid"].ToString())==true)
				_Heaid=Pub.ReplaceString(Request.Params["Heaid"].ToString());

			SqlDataReader _dr=Headhunter.Headhunt_Job_Read(_Heaid);
			if(_dr.Read())
			{
				txt_JobName.Text=_dr["JobName"].ToString();
				txt_CompanyName.Text=_dr["CompanyName"].ToString();
				txt_Mans.Text=_dr["Mans"].ToString();
				txt_YearPay.Text=_dr["YearPay"].ToString();
				txt_JobDesc.Text=_dr["JobDesc"].ToString();
				txt_Require.Text=_dr["Require"].ToString();
				txt_Linkman.Text=_dr["Linkman"].ToString();
				txt_Phone.Text=_dr["Phone"].ToString();
				txt_Email.Text=_dr["Email"].ToString();
				txt_OtherContact.Text=_dr["OtherContact"].ToString();
                // Selects the trade whose TID equals the stored Trade value.
                ddl_Trade.SelectedValue=_dr["Trade"].ToString();

				string[] _aryWorkPlace;
				string _strSql="";
				int _i;

				string _strWorkPlace=_dr["WorkPlace"].ToString();
				// A null WorkPlace column reads as DBNull.Value.ToString(), so place handling is
				// skipped for it.
				if(_strWorkPlace!=System.DBNull.Value.ToString())
				{
					// WorkPlace is stored as "area-city". For example, "5-12" selects area 5 and
					// city 12. Both parts are expected to be present.
					_aryWorkPlace=_strWorkPlace.Split('-');
                    ddl_WorkPlaceArea.SelectedValue = _aryWorkPlace[0];

                    // Replaces the placeholder item added in Page_Load with the real cities of the
                    // stored area.
                    ddl_WorkPlaceCity.Items.Clear();
                    if (Pub.IsNumeric(_aryWorkPlace[0]) == true)
                    {
                        // This is the same query as ddl_WorkPlaceCity_Xml but ordered by Pid. The
                        // area row gets no prefix and its children get "- ".
                        _strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + _aryWorkPlace[0] + " or Parentid=" + _aryWorkPlace[0] + " Order By Pid Asc,Orderid Asc";
                        SqlDataReader _dr_child = Dba.ReaderRows(_strSql);
                        while (_dr_child.Read())
                        {
                            if (_aryWorkPlace[0] == _dr_child["Pid"].ToString())
                                ddl_WorkPlaceCity.Items.Add(new ListItem(_dr_child["cnPlaceName"].ToString(), _dr_child["Pid"].ToString()));
                            else
                                ddl_WorkPlaceCity.Items.Add(new ListItem("- " + _dr_child["cnPlaceName"].ToString(), _dr_child["Pid"].ToString()));
                        }
                        _dr_child.Close();
                    }

					// The stored city is selected only if it appears in the rebuilt list. It is
					// also copied into hid_WorkPlaceCity, so an unchanged form submits the same
					// city.
					if(_aryWorkPlace[1]!="")
					{
						_i=0;
						for(; _i<ddl_WorkPlaceCity.Items.Count; _i++)
						{
							if(ddl_WorkPlaceCity.Items[_i].Value.ToString()==_aryWorkPlace[1])
							{
								ddl_WorkPlaceCity.SelectedValue=_aryWorkPlace[1];
								hid_WorkPlaceCity.Value=_aryWorkPlace[1];
							}
						}
					}
				}
			}
			else
			{
				// A Heaid with no matching record goes to the error page with Param=9002.
				Response.Redirect("Error.aspx?Param=9002");
				return;
			}
			_dr.Close();
		}

		//提交更新
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// The return target defaults to this page's own path. PrevUrl replaces it only when
			// IsLocalUrl accepts it.
			string _Heaid="0";
			string _strBackPage; //返回页面
			_strBackPage=Request.CurrentExecutionFilePath.ToString();

			if((Request.Params["Heaid"]!=null) && Pub.IsNumeric(Request.Params["Heaid"].ToString())==true)
				_Heaid=Pub.ReplaceString(Request.Params["Heaid"].ToString());
			if(Request.Params["PrevUrl"]!=null && IsLocalUrl(Pub.ReplaceString(Request.Params["PrevUrl"].ToString())))
				_strBackPage=Pub.ReplaceString(Request.Params["PrevUrl"].ToString());

			//获取参数
			string _JobName   =Pub.ReplaceString(txt_JobName.Text.ToString());
			string _CompanyName=Pub.ReplaceString(txt_CompanyName.Text.ToString());
			// Combines the area value and the hidden city value into "area-city", for example
			// "5-12", which is the format Job_Read splits on '-'.
			string _WorkPlace =Pub.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString()+"-"+hid_WorkPlaceCity.Value.ToString());
            string _Trade     = Pub.ReplaceString(ddl_Trade.SelectedValue.ToString());
			string _Mans      =Pub.ReplaceString(txt_Mans.Text.ToString());
			string _YearPay   =Pub.ReplaceString(txt_YearPay.Text.ToString());
			// The three free-text fields use ReplaceRichString instead of ReplaceString.
			string _JobDesc   =Pub.ReplaceRichString(txt_JobDesc.Text.ToString());
			string _Require   =Pub.ReplaceRichString(txt_Require.Text.ToString());
			string _Linkman   =Pub.ReplaceString(txt_Linkman.Text.ToString());
			string _Phone     =Pub.ReplaceString(txt_Phone.Text.ToString());
			string _Email     =Pub.ReplaceString(txt_Email.Text.ToString());
			string _OtherContact=Pub.ReplaceRichString(txt_OtherContact.Text.ToString());

			if (_YearPay=="")
			{
				// An empty yearly pay is saved as the text "面议".
				_YearPay="面议";
			}

			string _returnVal;
			_returnVal=Headhunter.Headhunt_Job_Update(_Heaid, 
				_JobName, _CompanyName, _WorkPlace, _Trade, 
				_Mans, _YearPay, _JobDesc, _Require, _Linkman, 
				_Phone, _Email, _OtherContact); //调用相关

			// Any result other than "0" counts as success. The job's HTML page is then rebuilt
			// before the alert and redirect.
			if(_returnVal!="0")
			{
				string _returnStr;
				_returnStr=Headhunter.Build_HtmlHeadhuntJob(_Heaid); //生成HTML文件

				// The return URL sits inside a single-quoted JavaScript string, so it passes
				// through JsEncode first.
				Response.Write("<script>alert('操作成功！');location.href='"+JsEncode(_strBackPage)+"';</script>");
			}
			else
				lbl_Error.Text="操作失败！请检测您的数据是否合法";
		}

		//仅允许站内相对地址
		private bool IsLocalUrl(string _url)
		{
			// Accepts relative URLs only and rejects ones starting with "//", "/\" or "\", which
			// browsers can treat as pointing to another host. For example, "/jobs/list.aspx"
			// passes and "//host/x" fails.
			return Uri.IsWellFormedUriString(_url, UriKind.Relative) && !_url.StartsWith("//") && !_url.StartsWith("/\\") && !_url.StartsWith("\\");
		}

		//脚本字符串转义
		private string JsEncode(string _str)
		{
			// The backslash is escaped first, so the backslashes added by later replacements are
			// not doubled. The angle brackets become \x3C and \x3E so the text cannot close the
			// surrounding script tag.
			return _str.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"").Replace("<", "\\x3C").Replace(">", "\\x3E").Replace("\r", "\\r").Replace("\n", "\\n");
		}
	}

}
