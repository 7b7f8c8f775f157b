/*
 * Second registration step, where a logged-in campus account fills in its school profile. On first
 * load, Page_Load checks the login session and subsite state, fills the year, month and province
 * lists, and wires client-side change handlers. On any request that carries a provinceid, it
 * instead writes a plain-text city list and ends the response. That list feeds the script behind
 * XmlPost_LocusCity. On submit, the handler checks that the email is unused by other usernames,
 * calls Campus_Account_BasicUpdate and redirects to UserCenter.aspx when the result is "1".
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using FreeTextBoxControls;


namespace DranoVio.c_Campus
{
	public class Register_Ok : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;
	
		protected TextBox txt_SchoolName;
		protected RequiredFieldValidator rfv_SchoolName;
		protected DropDownList ddl_Property;
		protected RequiredFieldValidator rfv_Property;
		protected DropDownList ddl_Employee;
		protected RequiredFieldValidator rfv_Employee;
		protected DropDownList ddl_ExistYear;
		protected DropDownList ddl_ExistMonth;
		protected RequiredFieldValidator rfv_ExistYear;
		protected RequiredFieldValidator rfv_ExistMonth;
		protected DropDownList ddl_LocusArea;
		protected DropDownList ddl_LocusCity;
		protected RangeValidator rav_LocusArea;
		protected TextBox txt_SchoolDesc;
		protected RequiredFieldValidator rfv_SchoolDesc;
		protected TextBox txt_Linkman;
		protected RequiredFieldValidator rfv_Linkman;
		protected TextBox txt_Phone;
		protected RequiredFieldValidator rfv_Phone;
		protected RegularExpressionValidator rev_Phone;
		protected TextBox txt_Fax;
		protected TextBox txt_Email;
		protected RequiredFieldValidator rfv_Email;
		protected RegularExpressionValidator rev_Email;
		protected TextBox txt_Website;
		protected TextBox txt_Postcode;
		protected RequiredFieldValidator rfv_Postcode;
		protected RegularExpressionValidator rev_PostCode;
		protected TextBox txt_Address;
		protected RequiredFieldValidator rfv_Address;
		protected ImageButton img_Submit;
		protected Label lbl_Error;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusCity;

		DranoVio.Components.Publics bPublic = new DranoVio.Components.Publics();
		DranoVio.Components.Database bData = new DranoVio.Components.Database();
		DranoVio.Components.CampusDB bCam = new DranoVio.Components.CampusDB();
		DranoVio.Components.Systems bSys = new DranoVio.Components.Systems();

		/// <summary>
		/// A non-empty ViewState value takes precedence. Otherwise Request["provinceid"] is used,
		/// which searches query string, form, cookies and server variables. The property returns ""
		/// when neither has a value.
		/// </summary>
		private string provinceid
		{
			get
			{
				if(ViewState["provinceid"] != null && ViewState["provinceid"].ToString() !="")
					return ViewState["provinceid"].ToString();
				else if(Request["provinceid"] != null && Request["provinceid"].ToString() !="")
					return Request["provinceid"];
				else
					return "";
			}
			set
			{
				ViewState["provinceid"] = value;
			}
		}

		#region Web 窗体设计器生成的代码

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if(!Page.IsPostBack)
				{
					PageLoad_Session();
					PageLoad_Subsite();
					PageLoad_ExistYear();
					PageLoad_Location();
					ddl_LocusArea.Attributes.Add("onchange","XmlPost_LocusCity(this);");
					// The submit handler reads the city from hid_LocusCity, not from
					// ddl_LocusCity. This handler keeps the hidden field in step with the visible
					// list.
					ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
				}
				//省份城市两级联动参数
				if(provinceid	!="")
					PageLoad_LocusCity(provinceid);
				else
					ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));
				if(!Page.IsPostBack)
					PageLoad_Userinfo();
			}

		}
		/// <summary>
		/// Sends a visitor without Camid or camUsername in session to the login page, passing this
		/// page's path as PrevUrl.
		/// </summary>
		private void PageLoad_Session()
		{
			if(Session["Camid"] == null || Session["camUsername"] == null)
				Response.Redirect("../Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
		}
		private void PageLoad_Subsite()
		{
			DranoVio.Components.Systems bSys = new DranoVio.Components.Systems();
			SqlDataReader sdr;
			sdr = bSys.System_Parameter_Title(pub_Subid);
			if(sdr!=null)
			{
				if(sdr["WebState"].ToString() == "False")
				{
					Response.Write(sdr["CloseInfo"].ToString());
					sdr.Close();
					Response.End();
				}
				pub_WebName = sdr["WebName"].ToString();
				pub_WebDomain = sdr["WebDomain"].ToString();
				sdr.Close();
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

		#endregion

		/// <summary>
		/// Prefills the email only if a row matches both the session's Camid and its username. If
		/// no row matches, the visitor goes to the error page with Param=5001.
		/// </summary>
		private void PageLoad_Userinfo()
		{
			if(Session["Camid"] == null || Session["camUsername"] == null)
				Response.Redirect("../c_Campus/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string sql;
			string Camid = Session["Camid"].ToString();
			string Username = Session["camUsername"].ToString();
			SqlDataReader sdr;

			//判断用户是否已经登陆并取得E-mail地址
			sql = "Select Email From [bst_Campus_Account] Where Camid=" + Camid + " And Username='" + Username + "'";
			sdr = bData.ReaderRow(sql);
			if(sdr != null)
				txt_Email.Text = sdr["Email"].ToString();
			else
			{
				Response.Redirect("../c_Public/Error.aspx?Param=5001&PrevUrl=../c_Campus/");
				return;
			}
			sdr.Close();
		
		}
		/// <summary>
		/// With current year Y, the year list runs from Y+1 down to 1900, newest first, giving
		/// Y-1898 entries. Months run from 1 to 12.
		/// </summary>
		private void PageLoad_ExistYear()
		{
			int yearStrat = 1900;//默认起始年月
			int yearEnd = Convert.ToInt32(DateTime.Now.Year.ToString()) + 1;//默认结束年月
			int YearNow = Convert.ToInt32(DateTime.Now.Year.ToString());

			//详细年月信息
			for(int i=yearEnd;i>=yearStrat;i--)
				ddl_ExistYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			for(int i=1;i<=12;i++)
				ddl_ExistMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
		}
		/// <summary>
		/// Only top-level places (Parentid=0) are listed, ordered by Orderid, with Pid as each
		/// item's value.
		/// </summary>
		private void PageLoad_Location()
		{
			string sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView dv = new DataView();
			dv = bData.ReaderDataView(sql);
			ddl_LocusArea.DataSource = dv;
			ddl_LocusArea.DataValueField = "Pid";
			ddl_LocusArea.DataTextField = "cnPlaceName";
			ddl_LocusArea.DataBind();
			dv.Dispose();
		}
		/// <summary>
		/// Writes comma-joined "Pid|Name" pairs. Sorting by Parentid puts the province row first
		/// and its children after it, each child prefixed with "- ". For example, rows (5,A),
		/// (51,B) and (52,C) give "5|A,51|- B,52|- C". Substring(1) drops the leading comma. A
		/// non-numeric id or no rows gives an empty body.
		/// </summary>
		private void PageLoad_LocusCity(string provinceid)
		{
			string strReturn = "";
			string sql;
			DataSet ds;
			if(bPublic.IsNumeric(provinceid))
			{
				int pid = Convert.ToInt32(provinceid);
				sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + pid.ToString() + " or Parentid=" + pid.ToString() + " Order By Parentid Asc,Orderid Asc";
				ds = new DataSet();
				ds = bData.ReaderDataSet(sql);
				if(ds.Tables[0].Rows.Count > 0)
				{
					strReturn = strReturn + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
					for(int j=1;j<ds.Tables[0].Rows.Count;j++) 
					{   
						strReturn = strReturn + "," + ds.Tables[0].Rows[j][0].ToString() + "|- " + ds.Tables[0].Rows[j][1].ToString();
					}
					strReturn = strReturn.Substring(1); 
				}
			}
			Response.Write(strReturn);
			Response.End();
		}
		protected void img_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if(Session["Camid"] == null || Session["camUsername"] == null)
				Response.Redirect("../c_Campus/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
		
			string sql;
			string currentState;
			string Camid = Session["Camid"].ToString();
			string Username = Session["camUsername"].ToString();
			string SchoolName = bPublic.ReplaceString(txt_SchoolName.Text.ToString());
			string Email = bPublic.ReplaceString(txt_Email.Text.ToString());
			string Property= bPublic.ReplaceString(ddl_Property.SelectedValue.ToString());
			string Employee = bPublic.ReplaceString(ddl_Employee.SelectedValue.ToString());
			string LocusArea = bPublic.ReplaceString(ddl_LocusArea.SelectedValue.ToString());
			string LocusCity = bPublic.ReplaceString(hid_LocusCity.Value.ToString());
			string SchoolDesc = bPublic.ReplaceRichString(txt_SchoolDesc.Text.ToString());
			string Linkman = bPublic.ReplaceString(txt_Linkman.Text.ToString());
			string Phone = bPublic.ReplaceString(txt_Phone.Text.ToString());
			string Fax = bPublic.ReplaceString(txt_Fax.Text.ToString());
			string Postcode = bPublic.ReplaceString(txt_Postcode.Text.ToString());
			string Website = bPublic.ReplaceString(txt_Website.Text.ToString());
			string Address = bPublic.ReplaceString(txt_Address.Text.ToString());
			// The founding date is joined as "year-month", for example "1998-6".
			string ExistDate = bPublic.ReplaceString(ddl_ExistYear.SelectedValue.ToString() + "-" + ddl_ExistMonth.SelectedValue.ToString());
			
			//检测新Email是否被占用
			sql = "Select Email From [bst_Campus_Account] Where Username<>'"+ Username.ToString() +"' And Email='" + Email.ToString() + "'";
			if(bData.ReaderFlag(sql))
			{
				Response.Write("<script>alert('该邮件地址已被其他用户占用，请使用其他邮件地址！');history.back(-1);</script>");
				return;
			}
			//修改数据库
			currentState = bCam.Campus_Account_BasicUpdate(Camid,Username,SchoolName,Email,Property,Employee,LocusArea,LocusCity,ExistDate,SchoolDesc,Linkman,Phone,Fax,Postcode,Website,Address);
			if(currentState == "1")
				Response.Redirect("UserCenter.aspx");
			else
				lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";

		}
	}
}
