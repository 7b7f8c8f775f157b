/*
 * Lets a logged-in company account fill in its basic profile, and also answers city-list requests
 * for a chosen province. A first load checks the session, reads site parameters, fills the trade
 * and province lists and preloads the account's email. When a provinceid is present in ViewState
 * or the request, Read_City writes a plain-text list and ends the response before any markup is
 * rendered. Submitting checks that the email is not used under another username and saves through
 * CompanyDB.Company_Account_BasicUpdate. It then rebuilds the company's generated HTML pages and
 * redirects to UserCenter.aspx.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	/// <summary>
	/// Register_Ok 的摘要说明。
	/// </summary>
	public class Register_Ok : System.Web.UI.Page
	{
		/// <summary>
		/// Set from the site-parameter row in System_Parameter_Title; pub_Subid comes from the
		/// session in Page_Load.
		/// </summary>
		public  string pub_WebName;
		public  string pub_WebDomain;
		public  string pub_Subid;
		protected System.Web.UI.WebControls.TextBox txt_CompanyName;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_Property;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Property;
		protected System.Web.UI.WebControls.DropDownList ddl_Employee;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Employee;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusArea;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusCity;
		protected System.Web.UI.WebControls.RangeValidator rav_LocusArea;
		protected System.Web.UI.WebControls.RangeValidator rav_LocusCity;
		protected System.Web.UI.WebControls.TextBox txt_CompanyMemo;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CompanyMemo;
		protected System.Web.UI.WebControls.TextBox txt_Linkman;
		protected System.Web.UI.WebControls.RadioButton rbn_Gender1;
		protected System.Web.UI.WebControls.RadioButton rbn_Gender2;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.CheckBox chk_PhoneKeep;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Fax;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.CheckBox chk_EmailKeep;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.TextBox txt_WebSite;
		protected System.Web.UI.WebControls.TextBox txt_PostCode;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_PostCode;
		protected System.Web.UI.WebControls.TextBox txt_Address;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Address;
		protected System.Web.UI.WebControls.ImageButton img_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		/// <summary>
		/// Carries the chosen city back on submit; the city list's onchange script copies the
		/// selected value into it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusCity;

		Publics       publics = new Publics();
		Database      data    = new Database();
		CompanyDB     myRst   = new CompanyDB();

		#region 页面参数
		//省份ID
		private string provinceid
		{
			// ViewState wins over the request, and an empty value in either counts as absent, so
			// the result is empty only when neither holds a non-empty id.
			get
			{
				if(ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
					return ViewState["provinceid"].ToString();
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="")
					return Request["provinceid"];
				else
					return "";
			}
			set
			{
				ViewState["provinceid"] = value;
			}
		}

		#endregion
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Every request, postback or not, needs Subid in the session; without it the user is
			// sent to the site index.
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
				return;
			}
			pub_Subid = Session["Subid"].ToString();
			if (!IsPostBack)
			{
				// Response.Redirect ends the request, so a missing Comid or comUsername never
				// reaches the later steps that read them.
				Check_Members();
				System_Parameter_Title();
				Read_HY();
				Read_Place();
				// The province list's onchange calls XmlPost_LocusCity, and the city list's
				// onchange copies its value into hid_LocusCity for img_Submit_Click.
				ddl_LocusArea.Attributes.Add("onchange","XmlPost_LocusCity(this);");
				ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
			}

			// This runs on every request. With a provinceid, Read_City ends the response, so
			// Read_Info below never runs for that call. Without one, the city list gets a single
			// placeholder item with value 1000.
			if(provinceid != "")
				Read_City(provinceid);
			else
				ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));

			if(!IsPostBack)
			{
				// Read_Info comes after the provinceid check, so it only runs on first loads that
				// were not city-list requests.
				Read_Info();
			}
		}
		//检查用户帐号
		private void Check_Members()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}

		//站点参数
		private void System_Parameter_Title()
		{
			Systems        mySystems   = new Systems();
			SqlDataReader  myReader    = mySystems.System_Parameter_Title(pub_Subid);
			if(myReader!=null)
			{
				// A closed site (WebState "False") shows CloseInfo and stops; Response.End ends
				// the request, so the name and domain below are not read.
				if(myReader["WebState"].ToString()=="False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}
				pub_WebName   = myReader["WebName"].ToString();
				pub_WebDomain = myReader["WebDomain"].ToString();
				myReader.Close();
			}
		}
		//读取会员信息
		private void Read_Info()
		{
			// Repeats the session guard because Read_Info dereferences both keys directly below.
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string strComid    = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();
			string strSQL;
			// The query matches both Comid and Username, so a session whose two keys do not belong
			// together finds no row.
			strSQL = "Select Email From [bst_Company_Account] Where Comid="+strComid+" And Username='"+strUsername+"'";
			//执行查询语句

			SqlDataReader myReader;
			myReader = data.ReaderRow(strSQL);
			// No row sends the user to the shared error page with Param 2004; otherwise the stored
			// email is preloaded into txt_Email.
			if(myReader!=null)
				txt_Email.Text       = myReader["Email"].ToString();
			else
			{
				Response.Redirect("../c_Public/Error.aspx?Param=2004&PrevUrl=../Train/");
				return;
			}
			myReader.Close();
		}
		//读取行业
		private void Read_HY()
		{
			//添加行业类别
			string strSQL = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader myReader = data.ReaderRows(strSQL);
			while(myReader.Read())
			{
				ddl_Trade.Items.Add(new ListItem(myReader["cnName"].ToString(),myReader["TID"].ToString()));
			}
			myReader.Close();
		}
		//读取联系地点
		private void Read_Place()
		{
			string strSQL = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView dvt = new DataView();
			dvt = data.ReaderDataView(strSQL);
			ddl_LocusArea.DataSource = dvt;
			ddl_LocusArea.DataValueField = "Pid";
			ddl_LocusArea.DataTextField = "cnPlaceName";
			// Province options use Pid as value and cnPlaceName as text; this list is bound only
			// on first load.
			ddl_LocusArea.DataBind();
			dvt.Dispose();
		}
		//读取城市
		private void Read_City(string matrix)
		{
			long matrixId;
			// A non-numeric id ends the response with an empty body before the id is placed in the
			// query.
			if(!long.TryParse(matrix, out matrixId))
			{
				Response.End();
				return;
			}
			string strOut              = "";
			// Returns the province itself plus its children. Ordering by Parentid puts a top-level
			// province (Parentid 0) ahead of its cities, whose Parentid equals the province id.
			string strSQL              = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+matrix+" or Parentid="+matrix+" Order By Parentid Asc,Orderid Asc";
			DataSet    myDataSet       = new DataSet();
                       myDataSet       = data.ReaderDataSet(strSQL);
			if(myDataSet.Tables[0].Rows.Count!=0)
			{
				// Output is comma-separated Pid|name pairs, the first row plain and the rest
				// prefixed with "- ". Rows (20,A), (21,B), (22,C) give "20|A,21|- B,22|- C". Each
				// entry adds a leading comma, and Substring(1) drops the first one. With no rows
				// the body stays empty.
				strOut             = strOut + "," + myDataSet.Tables[0].Rows[0][0].ToString() + "|" + myDataSet.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<myDataSet.Tables[0].Rows.Count;++i)
				{
					strOut         = strOut + "," + myDataSet.Tables[0].Rows[i][0].ToString() + "|- " + myDataSet.Tables[0].Rows[i][1].ToString();
				}
				strOut             = strOut.Substring(1);
			}
			Response.Write(strOut);
			// Ending here keeps the page markup out of the response, so the caller receives only
			// the list text.
			Response.End();
		}
		//提交资料
		protected void img_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Same guard as Check_Members, which a postback skips.
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			string strSQL,strRST;
			string pub_Comid        = Session["Comid"].ToString();
			string pub_Username     = Session["comUsername"].ToString();
			string pub_CompanyName;
			string pub_Trade        = "";
			string pub_Property     = "";
			string pub_StaffSize    = "";
			string pub_Memo         = "";
			string pub_Linkman;
			string pub_Gender       = "";
			string pub_Title        = "";
			string pub_Telephone;
			string pub_Fax;
			string pub_PhoneKeep;
			string pub_EmailKeep;
			string pub_Location     = "";
			string pub_LocationCity = "";
			string pub_Email;
			string pub_Address      = "";
			string pub_Postalcode   = "";
			string pub_Website      = "";
			string pub_Spare1       = "";
			
			pub_CompanyName         = publics.ReplaceString(txt_CompanyName.Text.ToString());
			// Dropdown values are passed through ReplaceString like the text boxes; the memo alone
			// goes through ReplaceRichString.
			pub_Trade               = publics.ReplaceString(ddl_Trade.SelectedValue.ToString());
			pub_Property            = publics.ReplaceString(ddl_Property.SelectedValue.ToString());
			pub_StaffSize           = publics.ReplaceString(ddl_Employee.SelectedValue.ToString());
			pub_Memo                = publics.ReplaceRichString(txt_CompanyMemo.Text.ToString());
			pub_Linkman             = publics.ReplaceString(txt_Linkman.Text.ToString());
			
			// Gender is "1" unless the second radio button is checked, which gives "0".
			pub_Gender              = "1";
			if(rbn_Gender2.Checked==true)
			{
				pub_Gender          = "0";
			}
			pub_Title               = "";
			pub_Telephone           = publics.ReplaceString(txt_Phone.Text.ToString());
			pub_Fax                 = publics.ReplaceString(txt_Fax.Text.ToString());
			// The keep flags are inverted against their checkboxes: checked gives "0", unchecked
			// "1". The same holds for the email flag below.
			pub_PhoneKeep           = "1";
			if(chk_PhoneKeep.Checked==true)
			{
				pub_PhoneKeep       = "0";
			}
			pub_EmailKeep           = "1";
			if(chk_EmailKeep.Checked==true)
			{
				pub_EmailKeep       = "0";
			}
			pub_Location            = publics.ReplaceString(ddl_LocusArea.SelectedValue.ToString());
			// The city comes from the hidden field because the city options are filled by the
			// browser-side script.
			pub_LocationCity        = publics.ReplaceString(hid_LocusCity.Value.ToString());
			pub_Email               = publics.ReplaceString(txt_Email.Text.ToString());
			pub_Address             = publics.ReplaceString(txt_Address.Text.ToString());
			pub_Postalcode          = publics.ReplaceString(txt_PostCode.Text.ToString());
			pub_Website             = publics.ReplaceString(txt_WebSite.Text.ToString());
			pub_Spare1              = "";
			
			// Looks for the same email under a different username, so keeping one's own email
			// passes. A match shows an alert and sends the browser back without saving.
			strSQL                  = "Select Email From [bst_Company_Account] Where Username<>'" + pub_Username.ToString() + "' And Email='" + pub_Email.ToString() + "'";
			if(data.ReaderFlag(strSQL)==true)
			{
				Response.Write("<script>alert('该邮件地址已经被其他用户占用，请使用其他邮件地址！');history.back(-1);</script>");
				return;
			}
			else
			{	
				// Only the result "1" counts as success; any other value leaves the user on the
				// page with lbl_Error set.
				strRST                  = myRst.Company_Account_BasicUpdate(pub_Comid,pub_Username,pub_CompanyName,pub_Title,pub_Trade,pub_Property,pub_StaffSize,pub_Memo,pub_Linkman,pub_Gender,pub_Title,pub_Telephone,pub_Fax,pub_PhoneKeep,pub_EmailKeep,pub_Location,pub_LocationCity,pub_Email,pub_Address,pub_Postalcode,pub_Website,pub_Spare1);

				if(strRST=="1")
				{
					//执行HTML生成
					string strHTML    = myRst.Build_HtmlCompany(pub_Comid,pub_Subid);
					SqlDataReader  myReader = data.ReaderRows("Select Jobid,Comid From [bst_Company_Job] Where Comid="+pub_Comid.ToString());
					while(myReader.Read())
					{
						strHTML       = myRst.Build_HtmlJobDetail(pub_Comid,myReader["Jobid"].ToString(),pub_Subid);
					}
					// The reader is closed before the redirect, which ends the request.
					myReader.Close();
					//执行HTML生成
					Response.Redirect("UserCenter.aspx");
				}
				else
					lbl_Error.Text    = "<br><br>保存失败！请检测您填写的数据是否符合标准";
			}
		}
	}
}
