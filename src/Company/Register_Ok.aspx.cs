/*
 * Lets a logged-in company account edit and save its basic profile, then rebuilds its static
 * company page and job pages. On a first request Page_Load checks the session, reads the site
 * settings, fills the trade and area lists and attaches client scripts. When a provinceid arrives
 * through ViewState or the request, the page does not render the form: it replies with a
 * plain-text city list and ends. The area list's onchange script uses that reply to fill the city
 * list, and the chosen city travels back in hid_LocusCity. img_Submit_Click gathers the fields,
 * rejects an e-mail held by another account, and saves.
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
using DranoVio.Components;

namespace DranoVio.Company
{
	public class Register_Ok : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		/// <summary>
		/// Checks ViewState first, then the request value, and otherwise returns an empty string,
		/// so any non-empty result means a province was asked for.
		/// </summary>
		private string p_ProvinceId
		{
			set {this.ViewState["provinceid"]=value;}
			get {return (this.ViewState["provinceid"]!=null && this.ViewState["provinceid"].ToString()!="") ? this.ViewState["provinceid"].ToString() : ((Request["provinceid"]==null || Request["provinceid"].ToString()=="") ? "" : Request["provinceid"]);}
		}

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
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusCity;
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

		DranoVio.Components.Publics B_Function = new DranoVio.Components.Publics();
		DranoVio.Components.Database B_DB = new DranoVio.Components.Database();
		DranoVio.Components.CompanyDB B_Company = new DranoVio.Components.CompanyDB();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
				// Response.Redirect ends the request when the session is missing, so the binding
				// steps after it only run for a logged-in account.
				pub_Is_Login();
				pub_GetWebInfo();
				ddl_Trade_BindData();
				ddl_LocusArea_BindData();
				// The city list is filled in the browser from this page's text reply, so its
				// server-side items do not hold the choice; the second script copies the picked
				// value into hid_LocusCity, which img_Submit_Click reads.
				ddl_LocusArea.Attributes.Add("onchange","XmlPost_LocusCity(this);");
				ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
			}

			// With a province id this call writes the city list and ends the response, so the form
			// is not rendered and GetEmail below is never reached; without one the city list gets
			// a single placeholder item.
			if(p_ProvinceId != "")
				ddl_LocusCity_BindData(p_ProvinceId);
			else
				ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));		

			// Only on a full page request is the e-mail box pre-filled from the account.
			if(!Page.IsPostBack)
			{
				GetEmail();
			}
		}

		#region 装载时数据有效性验证
		private void pub_Is_Login()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// Loads the site parameter row for flag 0. A WebState of "False" writes CloseInfo as the
		/// whole reply and ends the response; otherwise WebName and WebDomain are kept in the
		/// public fields. A null reader leaves both fields null.
		/// </summary>
		private void pub_GetWebInfo()
		{
			int _Flag = 0;
			DranoVio.Components.Systems DranoVio = new DranoVio.Components.Systems();
			SqlDataReader dr = DranoVio.System_Parameter_Title(_Flag.ToString());
			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());dr.Close();Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
			}	
		}
		#endregion

		#region Web Form 设计器生成的代码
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

		#region 获取注册账户的邮件地址
		/// <summary>
		/// Repeats the session check because it reads both keys directly, then looks up the stored
		/// e-mail by Comid and Username, with single quotes in the name doubled for the SQL
		/// literal. A null reader, meaning no matching account, sends the user to the error page
		/// with Param=2004.
		/// </summary>
		private void GetEmail()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string _Comid=Session["Comid"].ToString();
			string _Username=Session["comUsername"].ToString();
			
			string _Select="Select Email From [bst_Company_Account] Where Comid="+ _Comid +" And Username='"+ _Username.Replace("'","''") +"'";
			SqlDataReader dr = B_DB.ReaderRow(_Select);
			if(dr!=null)
				txt_Email.Text=dr["Email"].ToString();
			else
			{
				Response.Redirect("../Public/Error.aspx?Param=2004&PrevUrl=../Train/");
				return;
			}
			dr.Close();
		}
		#endregion

		#region 绑定DropDownList数据项
		/// <summary>
		/// Appends one item per trade in Orderid order, with cnName as the text and TID as the
		/// value, after any items already in the list.
		/// </summary>
		private void ddl_Trade_BindData()
		{
			string _Select="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr = B_DB.ReaderRows(_Select);
			while(dr.Read())
				ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			dr.Close();
		}
		/// <summary>
		/// Binds only top-level places (Parentid 0) as the area list, with Pid as the value and
		/// cnPlaceName as the text.
		/// </summary>
		private void ddl_LocusArea_BindData()
		{
			string _Select="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView dv = new DataView();
			dv = B_DB.ReaderDataView(_Select);
			ddl_LocusArea.DataSource=dv;
			ddl_LocusArea.DataValueField="Pid";
			ddl_LocusArea.DataTextField="cnPlaceName";
			ddl_LocusArea.DataBind();
			dv.Dispose();
		}
		/// <summary>
		/// Answers the browser's city request. The id is parsed as an integer and anything else
		/// becomes -1, so only a number reaches the query text. Rows are joined as id|name
		/// separated by commas, and child rows get a "- " prefix. Example: rows (5,A), (51,B),
		/// (52,C) build ",5|A,51|- B,52|- C", and Substring(1) drops the leading comma. No rows
		/// gives an empty reply, and Response.End stops the page either way.
		/// </summary>
		private void ddl_LocusCity_BindData(string _ProvinceId)
		{
			string _XML="";
			int _Id;
			_ProvinceId = int.TryParse(_ProvinceId, out _Id) ? _Id.ToString() : "-1";
			// Ordering by Parentid puts a top-level place (Parentid 0) ahead of its children,
			// which is why row 0 is written without the "- " prefix.
			string _Select="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+ _ProvinceId +" or Parentid="+ _ProvinceId +" Order By Parentid Asc,Orderid Asc";
			DataSet Data = new DataSet();
			Data = B_DB.ReaderDataSet(_Select);
			if(Data.Tables[0].Rows.Count > 0)
			{
				_XML=_XML+","+Data.Tables[0].Rows[0][0].ToString()+"|"+Data.Tables[0].Rows[0][1].ToString()+"";
				for(int i=1;i<Data.Tables[0].Rows.Count;i = i+1)
				{
					_XML=_XML+","+Data.Tables[0].Rows[i][0].ToString()+"|- "+Data.Tables[0].Rows[i][1].ToString()+"";
				}
				_XML = _XML.Substring(1);
			}
			Response.Write(_XML);
			Response.End();
		}
		#endregion

		#region 事件声明块
		/// <summary>
		/// Reads every field and passes the text through ReplaceString (the memo through
		/// ReplaceRichString) before saving; Logo and Title are sent as empty strings.
		/// </summary>
		protected void img_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			//检测会员登录状态
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		
			string _Select;
			
			string _Return;
			string _Comid=Session["Comid"].ToString();
			string _Username=Session["comUsername"].ToString();
			string _CompanyName;
			string _Trade=B_Function.ReplaceString(ddl_Trade.SelectedValue.ToString());
			string _Property=B_Function.ReplaceString(ddl_Property.SelectedValue.ToString());
			string _Employee=B_Function.ReplaceString(ddl_Employee.SelectedValue.ToString());
			string _CompanyMemo;
			string _Linkman=txt_Linkman.Text.ToString();
			string _Gender;
			string _Title="";
			string _Phone=txt_Phone.Text.ToString();
			string _Fax=txt_Fax.Text.ToString();
			string _PhoneKeep;
			string _EmailKeep;
			string _ProvinceId=B_Function.ReplaceString(ddl_LocusArea.SelectedValue.ToString());
			// The city comes from the hidden field set by the client script, not from
			// ddl_LocusCity.
			string _CityId=B_Function.ReplaceString(hid_LocusCity.Value.ToString());
			string _Email=txt_Email.Text.ToString();
			string _Address=txt_Address.Text.ToString();
			string _PostCode=txt_PostCode.Text.ToString();
			string _WebSite=txt_WebSite.Text.ToString();
			string _Logo="";

			_CompanyName=B_Function.ReplaceString(txt_CompanyName.Text.ToString());
			_CompanyMemo=B_Function.ReplaceRichString(txt_CompanyMemo.Text.ToString());
			_Linkman=B_Function.ReplaceString(_Linkman);
			// Gender is "1" unless rbn_Gender2 is checked, which gives "0".
			_Gender="1";
			if(rbn_Gender2.Checked)
			{
				_Gender="0";
			}
			_Phone=B_Function.ReplaceString(_Phone);
			_Fax=B_Function.ReplaceString(_Fax);
			// The keep flags are inverted: a checked box stores "0" and an unchecked one "1".
			_PhoneKeep="1";
			if(chk_PhoneKeep.Checked)
			{
				_PhoneKeep="0";
			}
			_EmailKeep="1";
			if(chk_EmailKeep.Checked)
			{
				_EmailKeep="0";
			}
			_Email=B_Function.ReplaceString(_Email);
			_Address=B_Function.ReplaceString(_Address);
			_PostCode=B_Function.ReplaceString(_PostCode);
			_WebSite=B_Function.ReplaceString(_WebSite);

			//检验邮件地址是否可用
			_Select="Select Email From [bst_Company_Account] Where Username<>'"+ _Username.Replace("'","''") +"' And Email='"+ _Email.Replace("'","''") +"'";
			// Looks for the same e-mail on any account with a different Username. A match writes
			// an alert script that sends the browser back, and nothing is saved.
			if(B_DB.ReaderFlag(_Select))
				Response.Write("<script>alert('该邮件地址已经被其他用户占用，请使用其他邮件地址！');history.back(-1);</script>");
			else
			{
				//保存基础资料
				_Return=B_Company.Company_Account_BasicUpdate(_Comid,_Username,_CompanyName,_Logo,_Trade,_Property,
					_Employee,_CompanyMemo,_Linkman,_Gender,_Title,_Phone,_Fax,_PhoneKeep,_EmailKeep,_ProvinceId,
					_CityId,_Email,_Address,_PostCode,_WebSite,"");
				// Only a return of "1" counts as saved. The company page is then rebuilt, one job
				// detail page for each bst_Company_Job row of this Comid, and the user is
				// redirected to UserCenter.aspx; any other result shows the error label.
				if(_Return=="1")
				{
					string _CompanyHtml=B_Company.Build_HtmlCompany(_Comid,"0");//静态化公司信息页面
					//静态化发布职位信息页面
					SqlDataReader dr = B_DB.ReaderRows("Select Jobid,Comid From [bst_Company_Job] Where Comid="+ _Comid);
					while(dr.Read())
						_CompanyHtml=B_Company.Build_HtmlJobDetail(_Comid,dr["Jobid"].ToString(),"0");
					dr.Close();

					Response.Redirect("UserCenter.aspx");
				}
				else
					lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
			}
		}
		#endregion

	}
}
