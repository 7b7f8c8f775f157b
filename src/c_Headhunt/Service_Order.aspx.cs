/*
 * Serves a form for ordering a headhunting service for the subsite held in session, and also
 * answers city lookups for that form. A request with no Subid in session is sent to the index
 * page. A first request checks the site settings and loads the newest jobs, the contact data, the
 * trades and the top-level places into the page. Any request that carries a provinceid is cut
 * short by WriteWorkPlaceCity, which writes a bare text list of places and ends the response. On
 * submit, btn_Submit_Click cleans the fields, joins area and city, and passes them to
 * HeadhuntDB.Headhunt_Order_Add.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace DranoVio.c_Headhunt
{
	/// <summary>
	/// Service_Order 的摘要说明。
	/// </summary>
	public class Service_Order : System.Web.UI.Page
	{
		/// <summary>
		/// Set by InitSystemParameter only on the first request, so it stays null on postbacks.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		/// <summary>
		/// Copied from Session["Subid"] on every load, then spliced into the bind queries and
		/// passed with the order.
		/// </summary>
		public string pub_Subid;
		
		protected System.Web.UI.WebControls.DataList lit_Contact;
		protected System.Web.UI.WebControls.DataList lit_Job_New;
	    protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		/// <summary>
		/// Brings the chosen city to the server; the client onchange set on ddl_WorkPlaceCity
		/// copies the selected option value into it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden  hid_WorkPlaceCity;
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
		protected System.Web.UI.WebControls.TextBox txt_Fax;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.Label lbl_Error;
		
		private DranoVio.Components.Publics publics = new DranoVio.Components.Publics();
		private DranoVio.Components.Offices offices = new DranoVio.Components.Offices();
		private DranoVio.Components.Database database = new DranoVio.Components.Database();
		private DranoVio.Components.HeadhuntDB headhuntDB = new DranoVio.Components.HeadhuntDB();
		/// <summary>
		/// Reads the ViewState value first, then the provinceid request value, and yields "" when
		/// neither is present or both are empty; the setter writes only ViewState.
		/// </summary>
		private string ProvinceId
		{
			get { return (this.ViewState["provinceid"] != null && this.ViewState["provinceid"].ToString() != "") ? this.ViewState["provinceid"].ToString() : (Request["provinceid"] != null && Request["provinceid"].ToString() != "") ? Request["provinceid"] : ""; }
			set { this.ViewState["provinceid"] = value; }
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果域参数丢失，返回首页
			if( Session["Subid"]==null)
			{
				// Response.Redirect with one argument ends the response, so no code below runs for
				// a request without Subid.
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// 在此处放置初始化页的用户代码
				if (! Page.IsPostBack)
				{
					// Runs first because it may end the response for a closed site (WebState
					// "False") before any list is bound.
					InitSystemParameter();
					// 初始化默认显示
					BindJobNew();
					BindContact();
					BindTrade();
					BindWorkPlaceArea();
					
					// JS
					ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
					ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
				}

				// 区
				if(ProvinceId!="")
				{
					// A non-empty ProvinceId turns this request into a lookup: WriteWorkPlaceCity
					// ends the response, so none of the page is rendered.
					WriteWorkPlaceCity(ProvinceId);
				}
				else
				{
					// Without a province the city list gets a single placeholder item; this runs
					// on postbacks too, not only on the first request.
					ddl_WorkPlaceCity.Items.Add(new ListItem("-", "1000"));
				}
			}
		}

		private void InitSystemParameter()
		{	 
			// 系统参数
			DranoVio.Components.Systems systems = new DranoVio.Components.Systems();
			// A null reader skips all settings and leaves pub_WebName and pub_WebDomain null.
			SqlDataReader reader = systems.System_Parameter_Title(pub_Subid);
			if (reader!= null)
			{
				// A closed site gets only its CloseInfo text; the reader is closed before
				// Response.End because End stops the request and the later Close would not run.
				if (reader["WebState"].ToString()=="False")
				{
					Response.Write(reader["CloseInfo"].ToString());
					reader.Close();
					Response.End();
				}
				
				// 站点名称
				pub_WebName = reader["WebName"].ToString();
				// 站点域名
				pub_WebDomain = reader["WebDomain"].ToString();
				
				reader.Close();
			}
		}
	    
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		// InitializeComponent
		private void InitializeComponent()
		{    
			Load += new System.EventHandler(Page_Load);
		}
		
		#region + 热点信息
		private void BindJobNew()
		{
			// Takes the eight most recently updated jobs of this subsite, with names cut to 15
			// characters by SQL Left.
			string sql = "Select Top 8 Heaid,Left(JobName,15) As JobName,UpdateDate From [bst_Headhunt_Job] Where Subid="+ pub_Subid +" Order By UpdateDate Desc";
			DataView dataView = new DataView();
			dataView = database.ReaderDataView(sql);
			
			lit_Job_New.DataSource = dataView;
			lit_Job_New.DataBind();
			
			dataView.Dispose();
		}
	    #endregion

		#region + 联系方式
		private void BindContact()
		{
			// Reads the phone, fax and e-mail from this subsite's parameter row for the contact
			// list.
			string sql = "Select Phone,Fax,Email From [bst_System_Parameter] Where Subid="+pub_Subid.ToString();
			DataView dataView = new DataView();
			dataView = database.ReaderDataView(sql);
			
			lit_Contact.DataSource = dataView;
			lit_Contact.DataBind();
			
			dataView.Dispose();
		}
		#endregion

		#region + 行业类别
		private void BindTrade()
		{
			// Every trade is listed with no subsite filter, with cnName as the text and TID as the
			// value.
			string sql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader reader = database.ReaderRows(sql);
			while(reader.Read())
			{
				ddl_Trade.Items.Add(new ListItem(reader["cnName"].ToString(), reader["TID"].ToString()));
			}
			reader.Close();
		}
		#endregion

		#region + 工作地点
		private void BindWorkPlaceArea()
		{
			// Rows with Parentid=0 are the top-level places; Pid becomes each item's value.
			string sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView dataView = new DataView();
			dataView = database.ReaderDataView(sql);
			
			ddl_WorkPlaceArea.DataSource = dataView;
			ddl_WorkPlaceArea.DataValueField = "Pid";
			ddl_WorkPlaceArea.DataTextField = "cnPlaceName";
			ddl_WorkPlaceArea.DataBind();
			
			dataView.Dispose();
		}

		/// <summary>
		/// Builds a plain text reply holding the given place and its direct children as Pid|name
		/// pairs joined by commas, then ends the response with it.
		/// </summary>
		private void WriteWorkPlaceCity(string provinceId)
		{
			string result = "";
			
			int provinceNumber;
			// A non-numeric id falls back to 0, so the query then returns the places whose
			// Parentid is 0, plus any row whose Pid is 0.
			if (!int.TryParse(provinceId, out provinceNumber))
			{
				provinceNumber = 0;
			}
			// Ordering by Parentid puts a top-level parent, whose Parentid is 0, ahead of its
			// children; the code below shows row 0 without a dash.
			string sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+ provinceNumber.ToString() + " or Parentid="+ provinceNumber.ToString() +" Order By Parentid Asc,Orderid Asc";
			DataSet dataSet = new DataSet();
			dataSet = database.ReaderDataSet(sql);
			
			if (dataSet.Tables[0].Rows.Count != 0)
			{
				// Example: rows (10, A), (11, B) and (12, C) build ",10|A,11|- B,12|- C"; only the
				// rows after the first get the "- " prefix.
				result = result + (","+ dataSet.Tables[0].Rows[0][0].ToString() +"|" + dataSet.Tables[0].Rows[0][1].ToString());
				for( int i = 1; i < dataSet.Tables[0].Rows.Count; i++)
				{
					result = result + (","+ dataSet.Tables[0].Rows[i][0].ToString() +"|- " + dataSet.Tables[0].Rows[i][1].ToString());
				}
				// Drops the leading comma, giving "10|A,11|- B,12|- C"; with no rows the reply is
				// empty.
				result = result.Substring(1);
			}
			
			Response.Write(result);
			// Ending here keeps the page markup out of the reply.
			Response.End();
		}
	    #endregion
		
		// 提交发布
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string result;
			string subid = pub_Subid;
			
			// ReplaceString cleans the plain fields, while ReplaceRichString cleans the two long
			// text fields and the fax.
			string jobName = publics.ReplaceString(txt_JobName.Text.ToString());		//职位名称
			string companyName = publics.ReplaceString(txt_CompanyName.Text.ToString());	//企业名称	
			// Stored as the area value, a dash and then the hidden city value, e.g. area 12 and
			// city 34 give "12-34"; an empty hidden field gives "12-".
			string workPlace = publics.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString() +"-"+ hid_WorkPlaceCity.Value.ToString());//工作区域
			string trade = publics.ReplaceString(ddl_Trade.SelectedValue.ToString());	//行业类别
			string mans = publics.ReplaceString(txt_Mans.Text.ToString());			//招聘人数
			string yearPay = publics.ReplaceString(txt_YearPay.Text.ToString());		//年薪待遇
			string jobDesc = publics.ReplaceRichString(txt_JobDesc.Text.ToString());	//职位描述
			string require = publics.ReplaceRichString(txt_Require.Text.ToString());	//任职要求
			string linkman = publics.ReplaceString(txt_Linkman.Text.ToString());		// 联 系 人
			string phone = publics.ReplaceString(txt_Phone.Text.ToString());			// 联系电话
			string email = publics.ReplaceString(txt_Email.Text.ToString());			// 电子邮件
			string fax = publics.ReplaceRichString(txt_Fax.Text.ToString());		// 传真 
			// An empty salary is stored as the fixed text below instead of being left blank.
			if(yearPay=="")
			{
				yearPay="面议";
			}
			// Headhunt_Order_Add returns a string; "0" counts as failure and any other value as
			// success.
			result = headhuntDB.Headhunt_Order_Add(companyName, trade, jobName, workPlace, mans,yearPay, jobDesc, require, linkman, phone, email, fax, subid);
			if (result != "0")
			{
				// The script shows a confirmation and then loads the page afresh, so the form
				// comes back empty.
				Response.Write("<script>alert('您订单信息已成功提交到网站，网站客服人员将尽快与您联系！');location.href='Service_Order.aspx';</script>");
			}
			else
			{
				// On failure the entered values stay in the form and only the error label changes.
				lbl_Error.Text="操作失败！请检测您的数据是否合法";
			}
		}
	}
}
