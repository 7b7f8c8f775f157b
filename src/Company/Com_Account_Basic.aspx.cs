/*
 * Lets a logged-in company account view and edit its basic profile. On first load, Page_Load
 * checks the session, reads site parameters, and fills the trade, founding year/month and province
 * lists. It then fills the form from the stored account row. On every request, a non-empty
 * ProvinceID makes GetXmlCity write a plain "id|name" city list and end the response, which is how
 * the province dropdown's client script fetches cities. Submitting rejects an email held by
 * another username. Otherwise it saves through CompanyDB and regenerates the company's HTML page
 * plus one detail page per job of that company.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.Company
{
	public class Com_Account_Basic : System.Web.UI.Page
	{
		public string pub_WebName;   //网站名称
		public string pub_WebDomain; //网站域名

		protected System.Web.UI.WebControls.DropDownList ddl_LocusArea;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusCity;
		protected System.Web.UI.WebControls.RangeValidator rav_LocusArea;
		protected System.Web.UI.WebControls.RangeValidator rav_LocusCity;
		protected System.Web.UI.WebControls.Button btn_Submit;
		/// <summary>
		/// Filled by the city dropdown's onchange script and by form_basic_data; the submit handler
		/// reads the city from here rather than from ddl_LocusCity.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusCity;
		protected System.Web.UI.WebControls.TextBox txt_Licence;
		protected System.Web.UI.WebControls.TextBox txt_Linkman;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.TextBox txt_Address;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Address;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_Property;
		protected System.Web.UI.WebControls.DropDownList ddl_Employee;
		protected System.Web.UI.WebControls.DropDownList ddl_ExistYear;
		protected System.Web.UI.WebControls.DropDownList ddl_ExistMonth;
		protected System.Web.UI.WebControls.Label lbl_CompanyName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Property;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Employee;
		protected System.Web.UI.WebControls.TextBox txt_CompanyMemo;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CompanyMemo;
		protected System.Web.UI.WebControls.RadioButton rbn_Gender1;
		protected System.Web.UI.WebControls.RadioButton rbn_Gender2;
		protected System.Web.UI.WebControls.TextBox txt_LinkmanJob;
		protected System.Web.UI.WebControls.CheckBox chk_PhoneKeep;
		protected System.Web.UI.WebControls.TextBox txt_Fax;
		protected System.Web.UI.WebControls.CheckBox chk_EmailKeep;
		protected System.Web.UI.WebControls.TextBox txt_WebSite;
		protected System.Web.UI.WebControls.TextBox txt_PostCode;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_PostCode;
		protected System.Web.UI.WebControls.Label lbl_Error;
		/// <summary>
		/// Carries the company name back on submit, because lbl_CompanyName is a label and its text
		/// is not posted with the form.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_CompanyName;
		
		Publics ClassPublic = new Publics();
		Database ClassDataBase = new Database();
		CompanyDB ClassCompany = new CompanyDB();

		/// <summary>
		/// Looks first in ViewState, then in the request value named provinceid (query string or
		/// form), and returns "" when both are missing or empty.
		/// </summary>
		private string ProvinceID       //显示城市所需的省份ID
		{
			get
			{
				if (ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
				{
					return ViewState["provinceid"].ToString();
				}
				else  if (Request["provinceid"]!=null && Request["provinceid"].ToString()!="")
				{
					return Request["provinceid"];
				}
				else
				{
					return "";
				}
			}
			set
			{
				ViewState["provinceid"]=value;
			}	
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				check_Session();
				basedata();
				Trade_List();
				ExistYear_Class();
				Function_Locus();
			    // Province changes go to the client function XmlPost_LocusCity, and city changes
			    // copy the chosen value into hid_LocusCity so it is posted.
			    ddl_LocusArea.Attributes.Add("onchange","XmlPost_LocusCity(this);");
			    ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
			}

			// This runs on postbacks too, so any request carrying a provinceid is answered with
			// the city list and ends here, before form_basic_data or a click handler can run.
			if (ProvinceID!="")
		    {
			    GetXmlCity(ProvinceID);
		    }
			else
		    {
			    // The placeholder with value "1000" stays the only city option until a province is
			    // chosen or form_basic_data clears and rebuilds the list.
			    ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));
		    }

			// This must follow the city step, so the stored area's cities replace the placeholder
			// added just above.
			if(!Page.IsPostBack)
			{
				form_basic_data();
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

		#region 初始化数据
		/// <summary>
		/// 检查是否登录
		/// </summary>
		private void check_Session()
		{	
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				// Response.Redirect with one argument ends the current response, so no later step
				// of the page runs for a visitor without both session keys.
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
		}
		/// <summary>
		/// 取出基本参数
		/// </summary>
		private void basedata()
		{
			// Parameter row 0 is read. When WebState is "False", the close message is written and
			// Response.End stops the page; when the reader is null, both name fields stay null.
			int Paraid=0;
			Systems Param=new Systems();
			System.Data.SqlClient.SqlDataReader dr=Param.System_Parameter_Title(Paraid.ToString());
			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
			}
		}
		#endregion

		//第一步：初始化数据====开始
		#region 行业类别list
		private void Trade_List()
		{	
			// Options show cnName and carry TID as the value, in Orderid order.
			string strSql="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			System.Data.SqlClient.SqlDataReader dr=ClassDataBase.ReaderRows(strSql);
			while (dr.Read())
			{
				ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			}
			dr.Close();
		}
		#endregion

		#region 从业时间List
		private void ExistYear_Class()
		{	
			// Years run downward from next year to 1900, so with current year Y there are Y - 1898
			// entries. Months are 1 to 12 with no leading zero, which matches how form_basic_data
			// splits ExistDate.
			int A_Year=1900;
			int B_Year=Convert.ToInt32(DateTime.Now.Year.ToString())+1;
			int C_Year=Convert.ToInt32(DateTime.Now.Year.ToString());
			for(int i=B_Year;i>=A_Year;i--)
			{
				ddl_ExistYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}

			for(int i=1;i<=12;i++)
			{
				ddl_ExistMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		#endregion

		#region 地区类别list
		private void Function_Locus()
		{
			// Only top-level places (Parentid = 0) become province options, with Pid as the value.
			string strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView dv=new DataView();
			dv=ClassDataBase.ReaderDataView(strSql);
			ddl_LocusArea.DataSource        = dv;
			ddl_LocusArea.DataValueField = "Pid";
			ddl_LocusArea.DataTextField  = "cnPlaceName";
			ddl_LocusArea.DataBind();
			dv.Dispose();	
		}
		#endregion
	
		#region 填充城市生成XML
		/// <summary>
		/// Writes plain text, not XML. A non-numeric id leaves Pid at 0, which selects the
		/// top-level places. The first row is taken as the province itself and later rows get a "-
		/// " prefix. For example, rows (5, A), (12, B), (13, C) give "5|A,12|- B,13|- C" after
		/// Substring(1) drops the leading comma. No rows writes an empty body. Response.End then
		/// stops the page so the form is never rendered.
		/// </summary>
		private void GetXmlCity(string Provinceid)
		{
			int Pid;
			int.TryParse(Provinceid, out Pid);
			string strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+Pid.ToString()+" or Parentid="+Pid.ToString()+" Order By Parentid Asc,Orderid Asc";
			DataSet Sp=new DataSet();
			Sp = ClassDataBase.ReaderDataSet(strSql);
			string strOut="";
			if (Sp.Tables[0].Rows.Count!=0)
			{
				strOut=strOut+","+Sp.Tables[0].Rows[0][0].ToString()+"|"+Sp.Tables[0].Rows[0][1].ToString();
				for (int i=1;i<Sp.Tables[0].Rows.Count;i++)
				{
					strOut=strOut+","+Sp.Tables[0].Rows[i][0].ToString()+"|- "+Sp.Tables[0].Rows[i][1].ToString();
				}
				strOut=strOut.Substring(1);
			}
			Response.Write(strOut);
			Response.End();

		}
		#endregion


		#region 初始化表单数据
		private void form_basic_data()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
		
			string strSql;
			string Comid=Session["Comid"].ToString();
			string Username=Session["comUsername"].ToString();
			
			// Only the first row returned is used; with no row the form keeps its defaults.
			System.Data.SqlClient.SqlDataReader dr=ClassCompany.Company_Account_ReadBasic(Comid,Username);
			if (dr.Read())
			{
				lbl_CompanyName.Text=dr["CompanyName"].ToString();
				hid_CompanyName.Value=dr["CompanyName"].ToString();
				txt_Licence.Text=dr["Licence"].ToString();
				string trade=dr["Trade"].ToString();
				// DBNull.Value.ToString() is the empty string, so empty and "0" values leave the
				// default selection; any other stored value must exist among the options.
				if (trade!=System.DBNull.Value.ToString() && trade!="0")
				{
					ddl_Trade.SelectedValue=trade;
				}
				
				string property=dr["Property"].ToString();
				if (property!=System.DBNull.Value.ToString() && property!="0")
				{
					ddl_Property.SelectedValue=property;
				}
				
				string employee=dr["Employee"].ToString();
				if (employee!=System.DBNull.Value.ToString() && employee!="0")
				{
					ddl_Employee.SelectedValue=employee;
				}
				
				
				// Split on '-': the first part picks the year option and the second the month
				// option, so a month stored as "07" would not match the "7" option.
				string existdate=dr["ExistDate"].ToString();
				if (existdate!=System.DBNull.Value.ToString())
				{
					string[] arrExist=existdate.Split('-');
					ddl_ExistYear.SelectedValue=arrExist[0].ToString();
					ddl_ExistMonth.SelectedValue=arrExist[1].ToString();
				}
				

				string LocusArea=dr["LocusArea"].ToString();
				string LocusCity=dr["LocusCity"].ToString();

				// Rebuilds the city list on the server in the same shape GetXmlCity produces, but
				// the province row is found by matching its Pid rather than by position.
				if (LocusArea!=System.DBNull.Value.ToString())
				{
					ddl_LocusArea.SelectedValue=LocusArea;
					ddl_LocusCity.Items.Clear();

					strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+LocusArea+" or Parentid="+LocusArea+" Order By Pid Asc,Orderid Asc";
					System.Data.SqlClient.SqlDataReader dr2=ClassDataBase.ReaderRows(strSql);
					while (dr2.Read())
					{
						if (LocusArea==dr2["Pid"].ToString())
						{
							ddl_LocusCity.Items.Add(new ListItem(dr2["cnPlaceName"].ToString(),dr2["Pid"].ToString()));
						}
						else
						{
							ddl_LocusCity.Items.Add(new ListItem("- "+dr2["cnPlaceName"].ToString(),dr2["Pid"].ToString()));
						}
					}
					dr2.Close();

					// The stored city is selected only when it appears in the rebuilt list, and it
					// is copied into hid_LocusCity so an unchanged submit keeps it.
					if (LocusCity!=System.DBNull.Value.ToString())
					{
						for (int i=0;i<ddl_LocusCity.Items.Count;i++)
						{
							if (ddl_LocusCity.Items[i].Value.ToString()==LocusCity)
							{
								ddl_LocusCity.SelectedValue=LocusCity;
								hid_LocusCity.Value=LocusCity;
							}
						}
					}
				}
				
				txt_CompanyMemo.Text=dr["CompanyMemo"].ToString();
				txt_Linkman.Text=dr["Linkman"].ToString();
				
				// Gender "0" selects the second button and anything else leaves the first; the
				// submit handler maps the buttons back to "1" and "0" the same way.
				rbn_Gender1.Checked=true;
				if (dr["Gender"].ToString()=="0")
				{
					rbn_Gender2.Checked=true;
				}
				
				txt_LinkmanJob.Text=dr["LinkmanJob"].ToString();

				txt_Phone.Text=dr["Phone"].ToString();
				// The keep flags are inverted: a stored "0" checks the box, and on submit a
				// checked box is saved as "0" and an unchecked one as "1".
				if (dr["PhoneKeep"].ToString()=="0")
				{
					chk_PhoneKeep.Checked=true;
				}
				
				txt_Fax.Text=dr["Fax"].ToString();

				txt_Email.Text=dr["Email"].ToString();
				if (dr["EmailKeep"].ToString()=="0")
				{
					chk_EmailKeep.Checked=true;
				}
				
				txt_WebSite.Text=dr["WebSite"].ToString();
				txt_PostCode.Text=dr["PostCode"].ToString().Trim();
				txt_Address.Text=dr["Address"].ToString();
			}
			dr.Close();
		}
		#endregion
		//第一步：初始化数据====结束

		//第二步：处理过程====开始
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{	
			// Re-checks the session, gathers the form into strings, rejects an email used by
			// another username, then saves and regenerates pages.
			string strSql;
			string sReturn;
			
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
		
			string Comid=Session["Comid"].ToString();
			string Username=Session["comUsername"].ToString();
			// The company name comes from the hidden field filled at load, because the label is
			// not posted.
			string CompanyName=ClassPublic.ReplaceString(hid_CompanyName.Value.ToString());
			string Licence=ClassPublic.ReplaceString(txt_Licence.Text.ToString());
			string Trade=ClassPublic.ReplaceString(ddl_Trade.SelectedValue.ToString());
			string Property=ClassPublic.ReplaceString(ddl_Property.SelectedValue.ToString());
			string Employee=ClassPublic.ReplaceString(ddl_Employee.SelectedValue.ToString());
			string CompanyMemo=ClassPublic.ReplaceRichString(txt_CompanyMemo.Text.ToString());
			string Linkman=ClassPublic.ReplaceString(txt_Linkman.Text.ToString());
			
			string Gender="1";
			if (rbn_Gender2.Checked==true)
			{
				Gender="0";
			}
			
			string LinkmanJob=ClassPublic.ReplaceString(txt_LinkmanJob.Text.ToString());
			string Phone=ClassPublic.ReplaceString(txt_Phone.Text.ToString());
			string Fax=ClassPublic.ReplaceString(txt_Fax.Text.ToString());

			string PhoneKeep="1";
			if (chk_PhoneKeep.Checked==true)
			{
				PhoneKeep="0";
			}

			string EmailKeep="1";
			if (chk_EmailKeep.Checked==true)
			{
				EmailKeep="0";
			}
			
			string LocusArea=ClassPublic.ReplaceString(ddl_LocusArea.SelectedValue.ToString());
			// The city comes from the hidden field kept in step with the client-side city list.
			string LocusCity=ClassPublic.ReplaceString(hid_LocusCity.Value.ToString());
			string Email=ClassPublic.ReplaceString(txt_Email.Text.ToString());
			string Address=ClassPublic.ReplaceString(txt_Address.Text.ToString());
			string PostCode=ClassPublic.ReplaceString(txt_PostCode.Text.ToString());
			string WebSite=ClassPublic.ReplaceString(txt_WebSite.Text.ToString());
			// Rebuilt as "year-month", the same format form_basic_data splits at load.
			string ExistDate=ClassPublic.ReplaceString(ddl_ExistYear.SelectedValue.ToString()+"-"+ddl_ExistMonth.SelectedValue.ToString());
			
			//*判断站点此邮件地址是否已占用
			strSql="Select Email From [bst_Company_Account] Where Username<>'"+SqlText(Username.ToString())+"' And Email='"+SqlText(Email.ToString())+"'";
			// When ReaderFlag reports a match, only the error is shown and nothing is saved.
			if (ClassDataBase.ReaderFlag(strSql))
			{
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 该邮件地址已经被其他用户占用，请使用其他邮件地址！";
			}
			else
			{
				sReturn=ClassCompany.Company_Account_BasicUpdate(Comid,Username,CompanyName,Licence,Trade,Property,Employee,CompanyMemo,Linkman,Gender,LinkmanJob,Phone,Fax,PhoneKeep,EmailKeep,LocusArea,LocusCity,Email,Address,PostCode,WebSite,ExistDate);

				// Only a return of "1" counts as success; any other value shows the failure
				// message and leaves the pages as they were.
				if (sReturn=="1")
				{
					//首先编译公司分站的主页文件
					string Htmlpath=ClassCompany.Build_HtmlCompany(Comid,"0");
					strSql="Select Jobid,Comid From [bst_Company_Job] Where Comid="+Comid.ToString();
					System.Data.SqlClient.SqlDataReader dr=ClassDataBase.ReaderRows(strSql);
						while(dr.Read())
						{
							Htmlpath=ClassCompany.Build_HtmlJobDetail(Comid,dr["Jobid"].ToString(),"0");
						}
						dr.Close();
					// The alert then reloads this page with a plain GET, so the form is refilled
					// from the saved data.
					Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"';</script>");
				}
				else
				{
					lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您填写的数据是否符合标准";
				}
			}
		}
		//第二步：处理过程====结束

		private static string SqlText(string value)
		{
			// Doubles single quotes so the value can sit inside a '...' SQL literal, for example
			// it's becomes it''s; null gives "".
			return value==null ? "" : value.Replace("'","''");
		}
	}
}
