/*
 * Edits one headhunting job posting, chosen by the Heaid query value, after checking that the
 * session's admin account is still enabled. On first load Page_Load fills the trade and area
 * lists. Headhunt_Job_Read then copies the stored row into the form and rebuilds the city list for
 * the saved area. A request carrying a non-empty provinceid goes instead to
 * XmlHeadhunt_Place_Read, which writes a plain city list and ends the response, so the same page
 * also answers city lookups. On submit the area and the hidden city value are joined as
 * "area-city" and saved, and the browser is sent back to a relative return address.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Headhunt_Job_Update : System.Web.UI.Page
	{
		protected DropDownList ddl_Trade;
		protected DropDownList ddl_WorkPlaceArea;
		protected DropDownList ddl_WorkPlaceCity;
		protected HtmlInputHidden hid_WorkPlaceCity;
		protected Button btn_Submit;
		protected TextBox txt_JobName;
		protected RequiredFieldValidator rfv_JobName;
		protected TextBox txt_CompanyName;
		protected RequiredFieldValidator rfv_CompanyName;
		protected RequiredFieldValidator rfv_Trade;
		protected TextBox txt_Mans;
		protected RequiredFieldValidator rfv_Mans;
		protected RegularExpressionValidator rev_Mans;
		protected TextBox txt_YearPay;
		protected RangeValidator rav_WorkPlaceArea;
		protected TextBox txt_JobDesc;
		protected RequiredFieldValidator rfv_JobDesc;
		protected TextBox txt_Require;
		protected RequiredFieldValidator rfv_Require;
		protected TextBox txt_Linkman;
		protected TextBox txt_Phone;
		protected TextBox txt_Email;
		protected RequiredFieldValidator rfv_Email;
		protected RegularExpressionValidator rev_Email;
		protected TextBox txt_OtherContact;
		protected Label lbl_Error;

		public string pub_Subid;
		Publics bllPub = new Publics();
		Offices offices=new Offices();
		Database DataBase=new Database();
		HeadhuntDB bllHeadhunt=new HeadhuntDB();

		/// <summary>
		/// Province id for the city lookup. A non-empty ViewState value wins over the request's
		/// provinceid, and with neither the result is empty, which Page_Load treats as a normal
		/// page request.
		/// </summary>
		private string ProvinceId
		{
			get
			{
				if( ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="" )
					return ViewState["provinceid"].ToString();
				else if( Request["provinceid"] != null && Request["provinceid"].ToString()!="" )
					return Request["provinceid"];
				else
					return "";
			}
			set
			{
				ViewState["provinceid"] = value;
			}
		}
		/// <summary>
		/// 是否被启用,从Session中取得subid
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)			//如果Subid为空跳转
				Response.Redirect("Login.aspx");
			// Reached only when the session holds a Subid, because Redirect ends the request
			// before this line otherwise.
			pub_Subid=Session["Subid"].ToString();
			System_Subweb_Valid();
			if (!Page.IsPostBack)
			{
				Load_Trade();
				Load_Place();
				//处理javascript脚本
				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				// Copies each city pick into hid_WorkPlaceCity, because btn_Submit_Click reads the
				// city from that hidden field and not from the dropdown.
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}
			// Requests with a province id get only the city list text; XmlHeadhunt_Place_Read ends
			// the response, so nothing after this branch runs for them.
			if(ProvinceId!="")
				XmlHeadhunt_Place_Read(ProvinceId);
			else
				ddl_WorkPlaceCity.Items.Add(new ListItem("-","1000"));
			if(!Page.IsPostBack)
				Headhunt_Job_Read();
		}

		/// <summary>
		/// 判断当前管理员帐户是否被启用
		/// </summary>
		private void System_Subweb_Valid()
		{
			if(Session["SuperName"]==null || Session["Subid"]==null)
				Response.Redirect("Login.aspx");				//如果没有登录,转向登录页
			else
			{
				string _supername=Session["SuperName"].ToString();
				string _subid=Session["Subid"].ToString();
				if(!offices.System_Subweb_Valid(_supername,_subid))
					Response.Redirect("Login.aspx");			//如果当前管理员被锁定,转向登录页
				else
				{
					//当前管理员角色正常处理
				}
			}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// 读取招聘职位信息
		/// </summary>
		private void Headhunt_Job_Read()
		{
			// Heaid defaults to "0" when it is missing or not numeric. An id that matches no row
			// sends the user to the error page.
			string _heaid="0";
			if(Request.Params["Heaid"]!=null && bllPub.IsNumeric(Request.Params["Heaid"].ToString()))
				_heaid=bllPub.ReplaceString(Request.Params["Heaid"].ToString());
			SqlDataReader rsJob=bllHeadhunt.Headhunt_Job_Read(_heaid);
			if(rsJob.Read())
			{
				txt_JobName.Text=rsJob["JobName"].ToString();
				txt_CompanyName.Text=rsJob["CompanyName"].ToString();				
				txt_Mans.Text=rsJob["Mans"].ToString();
				txt_YearPay.Text=rsJob["YearPay"].ToString();
				txt_JobDesc.Text=rsJob["JobDesc"].ToString();
				txt_Require.Text=rsJob["Require"].ToString();
				txt_Linkman.Text=rsJob["Linkman"].ToString();
				txt_Phone.Text=rsJob["Phone"].ToString();
				txt_Email.Text=rsJob["Email"].ToString();
				txt_OtherContact.Text=rsJob["OtherContact"].ToString();
				ddl_Trade.SelectedValue=rsJob["Trade"].ToString();
				// WorkPlace is stored as "area-city". For example, "12-34" gives area 12 and city
				// 34, while "12-" keeps the area and leaves no city to select.
				string strPlace=rsJob["WorkPlace"].ToString();
				if(strPlace!=DBNull.Value.ToString())
				{
					String[] strListPlace=strPlace.Split('-');	//分割地区2字符串
					ddl_WorkPlaceArea.SelectedValue=strListPlace[0];
					//根据工作地区加载工作城市
					ddl_WorkPlaceCity.Items.Clear();
					// Loads the area itself and its child places. The area's own row is shown bare
					// and each child gets a "- " prefix, the same layout XmlHeadhunt_Place_Read
					// sends to the browser.
					string sql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+strListPlace[0]+" or Parentid="+strListPlace[0]+" Order By Pid Asc,Orderid Asc";
					SqlDataReader rsPlace=DataBase.ReaderRows(sql);
					while(rsPlace.Read())
					{
						if(strListPlace[0]==rsPlace["Pid"].ToString())
							ddl_WorkPlaceCity.Items.Add(new ListItem(rsPlace["cnPlaceName"].ToString(),rsPlace["Pid"].ToString()));
						else
							ddl_WorkPlaceCity.Items.Add(new ListItem("- "+rsPlace["cnPlaceName"].ToString(),rsPlace["Pid"].ToString()));
					}
					rsPlace.Close();
					//把工作城市存入hid_WorkPlaceCity.Value和ddl_WorkPlaceCity.SelectedValue中
					if(strListPlace[1]!="")
					{
						// The saved city is selected only if it is one of the loaded items;
						// otherwise the list keeps its default selection and the hidden field
						// stays unset.
						for(int i=0;i<ddl_WorkPlaceCity.Items.Count;i++)
						{
							if(ddl_WorkPlaceCity.Items[i].Value.ToString()==strListPlace[1])
							{
								ddl_WorkPlaceCity.SelectedValue=strListPlace[1];
								hid_WorkPlaceCity.Value=strListPlace[1];
							}
						}
					}
				}
			}
			else
			{
				Response.Redirect("Error.aspx?Param=9002");
				return;
			}
			rsJob.Close();
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string _heaid="0",strResult;
			// The return address defaults to this page and is replaced by PrevUrl when one is
			// given.
			string _prevurl=Request.CurrentExecutionFilePath.ToString();
			if(Request.Params["Heaid"]!=null && bllPub.IsNumeric(Request.Params["Heaid"].ToString()))
				_heaid=bllPub.ReplaceString(Request.Params["Heaid"].ToString());
			if(Request.Params["PrevUrl"]!=null)
				_prevurl=bllPub.ReplaceString(Request.Params["PrevUrl"].ToString());
			// PrevUrl is kept only when it is a well-formed relative URI that does not begin with
			// "//"; for anything else the current page path is used.
			if(!Uri.IsWellFormedUriString(_prevurl, UriKind.Relative) || _prevurl.StartsWith("//"))
				_prevurl=Request.CurrentExecutionFilePath.ToString();
			string _jobname=bllPub.ReplaceString(txt_JobName.Text.ToString());
			string _companyname=bllPub.ReplaceString(txt_CompanyName.Text.ToString());
			// Rebuilds the "area-city" format that Headhunt_Job_Read splits apart. An empty hidden
			// field gives, for example, "12-".
			string _workplace=bllPub.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString()+"-"+hid_WorkPlaceCity.Value.ToString());
			string _trade=bllPub.ReplaceString(ddl_Trade.SelectedValue.ToString());
			string _mans=bllPub.ReplaceString(txt_Mans.Text.ToString());
			string _yearpay=bllPub.ReplaceString(txt_YearPay.Text.ToString());
			string _jobdesc=bllPub.ReplaceRichString(txt_JobDesc.Text.ToString());
			string _require=bllPub.ReplaceRichString(txt_Require.Text.ToString());
			string _linkman=bllPub.ReplaceString(txt_Linkman.Text.ToString());
			string _phone=bllPub.ReplaceString(txt_Phone.Text.ToString());
			string _email=bllPub.ReplaceString(txt_Email.Text.ToString());
			string _othercontact=bllPub.ReplaceRichString(txt_OtherContact.Text.ToString());
			// An empty annual pay is stored as "面议" rather than left blank.
			if(_yearpay == "")
			{
				_yearpay = "面议";
			}
			strResult=bllHeadhunt.Headhunt_Job_Update(_heaid,_jobname,_companyname,_workplace,_trade,_mans,_yearpay,_jobdesc,_require,_linkman,_phone,_email,_othercontact);
            // A result of "0" counts as failure. Any other result calls Build_HtmlHeadhuntJob for
            // this job, then alerts and navigates to the return address in the browser.
            if (strResult != "0")
            {
                string _str = bllHeadhunt.Build_HtmlHeadhuntJob(_heaid);
                Response.Write("<script>alert('操作成功！');location.href='" + _prevurl + "';</script>");
            }
            else
            {
                lbl_Error.Text = "操作失败！请检测您的数据是否合法";
            }
		}
        #region Load_Trade
		/// <summary>
		/// 指定行业列表
		/// </summary>
		private void Load_Trade()
		{
			// Trades are listed in Orderid order with TID as the value, so a stored Trade must
			// equal a TID for Headhunt_Job_Read's selection to match.
			string sql="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader rsTrade=DataBase.ReaderRows(sql);
			while(rsTrade.Read())
			{
				ddl_Trade.Items.Add(new ListItem(rsTrade["cnName"].ToString(),rsTrade["TID"].ToString()));
			}
			rsTrade.Close();
		}
		#endregion

		#region Load_Place
		/// <summary>
		/// 指定职位地区列表
		/// </summary>
		private void Load_Place()
		{
			// Only top-level places (Parentid 0) go into the area list. Their Pid is the area part
			// of the stored work place.
			string sql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView dvArea=new DataView();
			dvArea=DataBase.ReaderDataView(sql);
			ddl_WorkPlaceArea.DataSource=dvArea;
			ddl_WorkPlaceArea.DataValueField="Pid";
			ddl_WorkPlaceArea.DataTextField="cnPlaceName";
			ddl_WorkPlaceArea.DataBind();
			dvArea.Dispose();
		}
		#endregion
		#region XmlHeadhunt_Place_Read
		/// <summary>
		/// Xml读取招聘城市或地区
		/// </summary>
		private void XmlHeadhunt_Place_Read(string Pid)
		{
			// Output is "pid|name" pairs joined by commas. A non-numeric id writes an empty body
			// and ends the response.
			string strOutput="";
			int _pid;
			if(!int.TryParse(Pid,out _pid))
			{
				Response.Write(strOutput);
				Response.End();
				return;
			}
			string sql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+_pid.ToString()+" or Parentid="+_pid.ToString()+" Order By Parentid Asc,Orderid Asc";
			DataSet dsPlace=new DataSet();
			dsPlace=DataBase.ReaderDataSet(sql);
			if(dsPlace.Tables[0].Rows.Count!=0)
			{
				// For example, rows (12,A),(13,B),(14,C) build ",12|A,13|- B,14|- C", and dropping
				// the leading comma leaves "12|A,13|- B,14|- C". No rows gives an empty body.
				strOutput=strOutput+","+dsPlace.Tables[0].Rows[0][0].ToString()+"|"+dsPlace.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<dsPlace.Tables[0].Rows.Count;i++)
				{
					strOutput=strOutput+","+dsPlace.Tables[0].Rows[i][0].ToString()+"|- "+dsPlace.Tables[0].Rows[i][1].ToString();
				}
				strOutput=strOutput.Substring(1);
			}
			Response.Write(strOutput);
			// Ending the response here keeps the page markup out of the reply.
			Response.End();
		}
		#endregion
	}
}
