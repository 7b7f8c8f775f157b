/*
 * Lets a logged-in company edit its basic profile. On the first request Page_Load checks login and
 * site state, fills the trade, year, month and top-level area lists, and attaches client scripts
 * to the area and city lists. It then loads the saved values into the form. The page also answers
 * city-list requests: whenever a provinceid is found, Return_SelectedItem writes the place and its
 * children as plain text and ends the response before any form loading. btn_Submit_Click rejects
 * an email used by another username, saves through CompanyDB, and on success rebuilds the
 * company's HTML page and one page per job.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	public class Com_Account_Basic : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		protected DropDownList ddl_LocusArea;
		protected DropDownList ddl_LocusCity;
		protected RangeValidator rav_LocusArea;
		protected RangeValidator rav_LocusCity;
		protected Button btn_Submit;
		protected HtmlInputHidden hid_LocusCity;

		protected TextBox txt_Licence;
		protected TextBox txt_Linkman;
		protected RequiredFieldValidator rfv_Linkman;
		protected TextBox txt_Phone;
		protected RequiredFieldValidator rfv_Phone;
		protected RegularExpressionValidator rev_Phone;

		protected TextBox txt_Email;
		protected RequiredFieldValidator rfv_Email;
		protected RegularExpressionValidator rev_Email;
		protected TextBox txt_Address;
		protected RequiredFieldValidator rfv_Address;
		protected DropDownList ddl_Trade;
		protected RequiredFieldValidator rfv_Trade;

		protected DropDownList ddl_Property;
		protected DropDownList ddl_Employee;
		protected DropDownList ddl_ExistYear;
		protected DropDownList ddl_ExistMonth;
		protected Label lbl_CompanyName;
		protected RequiredFieldValidator rfv_Property;
		protected RequiredFieldValidator rfv_Employee;
		protected TextBox txt_CompanyMemo;
		protected RequiredFieldValidator rfv_CompanyMemo;
		
		protected RadioButton rbn_Gender1;
		protected RadioButton rbn_Gender2;
		protected TextBox txt_LinkmanJob;
		protected CheckBox chk_PhoneKeep;
		protected TextBox txt_Fax;
		protected CheckBox chk_EmailKeep;
		protected TextBox txt_WebSite;
		protected TextBox txt_PostCode;
		protected RegularExpressionValidator rev_PostCode;
		protected Label lbl_Error;
		protected HtmlInputHidden hid_CompanyName;
		

		Publics pu				=new Publics();
		Database db				=new Database();
		CompanyDB cdb			=new CompanyDB();

		private string ProvinceId
		{
			// Returns the ViewState value first, then the provinceid request parameter, else an
			// empty string; a non-empty result switches Page_Load into Return_SelectedItem.
			get
			{
				if(ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
				{
					return ViewState["provinceid"].ToString();
				}
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="")
				{
					return Request["provinceid"];
				}
				else
				{
					return ("");
				}
			}
			set
			{
				ViewState["provinceid"]=value;
			}
		}


		protected override void OnInit(EventArgs e)
		{
			Load += new EventHandler(Page_Load);
			base.OnInit(e);
		}

		private void Page_Load(object sender, EventArgs e) 
		{
			if(Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();
				
			
				if(!Page.IsPostBack) 
				{
					//验证会员是否登录
					ComLogin();
					//验证站点，如果开通直接进入，未开通提示公告信息
					SiteState();
					//选择行业
					Trade_List();
					//日期
					Year_Month_List();
	
					//同链式地区城市选择
					FirstLevelPlace_List();
					ddl_LocusArea.Attributes.Add ("onchange", "XmlPost_LocusCity(this);");
					// Submit reads the city from hid_LocusCity, not ddl_LocusCity, so the city
					// list's onchange copies each choice into that hidden field.
					ddl_LocusCity.Attributes.Add ("onchange", "javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
				}
				
				// Runs on every request, postbacks included. Return_SelectedItem ends the
				// response, so Account below never runs for such a request; otherwise the city
				// list starts with the single item "请选择" valued 1000, which Account replaces when
				// a saved area exists.
				if (ProvinceId != "") 
				{
					Return_SelectedItem(ProvinceId);
				}
				else
				{
					ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));
				}

				if (!Page.IsPostBack) 
				{
					//帐号资料
					Account();	
				}
			}
		}

		//验证会员是否登录
		private void ComLogin()
		{
			if(Session["Comid"] == null || Session["comUsername"] == null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
		}

		//验证站点，如果开通直接进入，未开通提示公告信息
		private void SiteState()
		{
			Systems sys	=new Systems();
			SqlDataReader rdr=sys.System_Parameter_Title(pub_Subid);
			if (rdr!=null) 
			{
				if(rdr["WebState"].ToString()=="False")
				{
					Response.Write(rdr["CloseInfo"].ToString());
					rdr.Close();
					Response.End();					
				}
				//体和网站标题
				pub_WebName=rdr["WebName"].ToString();
				pub_WebDomain=rdr["WebDomain"].ToString();
				rdr.Close();
			}
		}

		//选择行业
		private void Trade_List()
		{
			string strSQL="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader rdr=db.ReaderRows(strSQL);
			while(rdr.Read())
			{
				ddl_Trade.Items.Add(new ListItem(rdr["cnName"].ToString(),rdr["TID"].ToString()));
			}
			rdr.Close();
		}
		//日期
		private void Year_Month_List()
		{
			//开始时间到结束时间
			int ReYear=1900;
			// Years run from next year down to 1900, newest first, followed by months 1 to 12;
			// submit joins the two as year-month.
			int TmpYears= Convert.ToInt32(System.DateTime.Now.Year.ToString())+1;
			int FnYears= Convert.ToInt32(System.DateTime.Now.Year.ToString());
			for(int i=TmpYears;i>=ReYear;i--)
			{
				ddl_ExistYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			for(int i=1;i<=12;i++)
			{
				ddl_ExistMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		

		//同链式地区城市选择
		private void FirstLevelPlace_List()
		{
			// Only top-level places (Parentid=0) are offered as areas; the city list holds their
			// children.
			string sSql  = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView dvCity=new DataView();
			dvCity = db.ReaderDataView(sSql);
			ddl_LocusArea.DataSource = dvCity;
			ddl_LocusArea.DataValueField = "Pid";
			ddl_LocusArea.DataTextField = "cnPlaceName";
			ddl_LocusArea.DataBind();
			dvCity.Dispose();
		}

		private void Return_SelectedItem(string type)
		{
			string Comboval = "";
			int placeId;
			// A non-integer provinceid gets an empty reply and ends the response.
			if(!int.TryParse(type, out placeId))
			{
				Response.Write(Comboval);
				Response.End();
				return;
			}
			// Fetches the place and its direct children; ordering by Parentid puts the place
			// itself first when its own Parentid is lower than its id, as for a top-level area
			// with Parentid 0.
			string sSql  = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + placeId.ToString() + " or Parentid=" + placeId.ToString() + " Order By Parentid ASC,Orderid Asc";

			DataSet Sortset = new DataSet();
			Sortset = db.ReaderDataSet(sSql);

			if(Sortset.Tables[0].Rows.Count !=0)
			{
				// Builds "pid|name" pairs, children prefixed with "- ", each preceded by a comma
				// that Substring(1) then drops: place 5 with children 51 and 52 gives "5|A,51|-
				// B,52|- C". No rows yields an empty reply.
				Comboval = Comboval+ ","+ Sortset.Tables[0].Rows[0][0].ToString() +"|"+Sortset.Tables[0].Rows[0][1].ToString();
				for (int i=1;i<Sortset.Tables[0].Rows.Count;i++)
				{
					Comboval = Comboval+ ","+ Sortset.Tables[0].Rows[i][0].ToString() +"|- "+Sortset.Tables[0].Rows[i][1].ToString();
				}
				Comboval = Comboval.Substring(1);
			}
			Response.Write(Comboval);
			// Ending the response keeps the page markup out of the reply, so the caller receives
			// only the list text.
			Response.End();
		}


		//读取会员基本资料
		private void Account()
		{
			if(Session["Comid"] == null || Session["comUsername"] == null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strComid		=Session["Comid"].ToString();
			string strUsername	=Session["comUsername"].ToString();

			// Only the first row is read; with none, the form keeps its defaults.
			SqlDataReader rdr=cdb.Company_Account_ReadBasic(strComid,strUsername);
			if(rdr.Read())
			{
				lbl_CompanyName.Text=rdr["CompanyName"].ToString();
				hid_CompanyName.Value=rdr["CompanyName"].ToString();
				txt_Licence.Text=rdr["Licence"].ToString();
				
				string strTrade=rdr["Trade"].ToString();
				// An empty or "0" value leaves the list's default selection.
				if(strTrade!=System.DBNull.Value.ToString() && strTrade!="0")
				{
					ddl_Trade.SelectedValue=strTrade;
				}
				
				string strProperty=rdr["Property"].ToString();
				if(strProperty!=System.DBNull.Value.ToString() && strProperty!="0")
				{
					ddl_Property.SelectedValue=strProperty;
				}
				
				string strEmployee=rdr["Employee"].ToString();
				if(strEmployee!=System.DBNull.Value.ToString() && strEmployee!="0")
				{
					ddl_Employee.SelectedValue=strEmployee;
				}
				
				//成立日期
				string strExistDate=rdr["ExistDate"].ToString();
				if(strExistDate!=System.DBNull.Value.ToString())
				{
					// ExistDate is expected as year-month, the form that submit writes; index 0
					// selects the year and index 1 the month, and a value without '-' throws
					// IndexOutOfRangeException.
					string[] strExistDateArray=strExistDate.Split('-');
					ddl_ExistYear.SelectedValue=strExistDateArray[0].ToString();
					ddl_ExistMonth.SelectedValue=strExistDateArray[1].ToString();
				}
				
				string strCity,strLocusArea,strLocusCity;
				strLocusArea=rdr["LocusArea"].ToString();
				strLocusCity=rdr["LocusCity"].ToString();

				if(strLocusArea!=System.DBNull.Value.ToString())
				{
					ddl_LocusArea.SelectedValue=strLocusArea;

					// The city list is rebuilt on the server for the saved area. The area's own
					// row keeps its plain name and children get the "- " prefix, as in
					// Return_SelectedItem. Here, though, rows sort by Pid, so the area sits
					// wherever its Pid falls.
					ddl_LocusCity.Items.Clear();
					strCity="Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + strLocusArea +" or Parentid=" + strLocusArea + " Order By Pid ASC,Orderid Asc";
					SqlDataReader rdr2=db.ReaderRows(strCity);
					while(rdr2.Read())
					{
						if(strLocusArea == rdr2["Pid"].ToString())
						{
							ddl_LocusCity.Items.Add(new ListItem(rdr2["cnPlaceName"].ToString(),rdr2["Pid"].ToString()));
						}
						else
						{
							ddl_LocusCity.Items.Add(new ListItem("- "+rdr2["cnPlaceName"].ToString(),rdr2["Pid"].ToString()));
						}
					}
					rdr2.Close();


					if(strLocusCity!=System.DBNull.Value.ToString())
					{
						// The saved city is selected only if it is in the rebuilt list, and it is
						// copied to hid_LocusCity so an unchanged form submits it again.
						for(int i=0;i<ddl_LocusCity.Items.Count;i++)
						{
							if(ddl_LocusCity.Items[i].Value.ToString()==strLocusCity)
							{
								ddl_LocusCity.SelectedValue=strLocusCity;
								hid_LocusCity.Value=strLocusCity;
							}
						}
					}
				}
				txt_CompanyMemo.Text=rdr["CompanyMemo"].ToString();
				txt_Linkman.Text=rdr["Linkman"].ToString();
				
				// Submit maps a checked rbn_Gender2 to "0" and anything else to "1", matching this
				// load.
				rbn_Gender1.Checked=true;
				if(rdr["Gender"].ToString()=="0")
				{
					rbn_Gender2.Checked=true;
				}

				txt_LinkmanJob.Text=rdr["LinkmanJob"].ToString();
				txt_Phone.Text=rdr["Phone"].ToString();

				// Keep flags are inverted: a stored "0" checks the box, and submit writes "0" for
				// a checked box and "1" otherwise.
				if(rdr["PhoneKeep"].ToString()=="0")
				{
					chk_PhoneKeep.Checked=true;
				}
				
				txt_Fax.Text=rdr["Fax"].ToString();
				txt_Email.Text=rdr["Email"].ToString();

				if(rdr["EmailKeep"].ToString()=="0")
				{
					chk_EmailKeep.Checked=true;
				}
				txt_WebSite.Text=rdr["WebSite"].ToString();
				txt_PostCode.Text=rdr["PostCode"].ToString().Trim();
				txt_Address.Text=rdr["Address"].ToString();
			}
			rdr.Close();
		}
		protected void btn_Submit_Click(object sender, System.EventArgs e) 
		{
			if(Session["Comid"] == null || Session["comUsername"] == null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strSQL,strResult;
			string Comid	=Session["Comid"].ToString();
			string Username	=Session["comUsername"].ToString();
			
			// The name comes from the hidden field filled by Account, since the label shows it but
			// is not posted back.
			string CompanyName			=pu.ReplaceString(hid_CompanyName.Value.ToString());
			string Licence				=pu.ReplaceString(txt_Licence.Text.ToString());
			string Trade				=pu.ReplaceString(ddl_Trade.SelectedValue.ToString());
			string Property				=pu.ReplaceString(ddl_Property.SelectedValue.ToString());
			string Employee				=pu.ReplaceString(ddl_Employee.SelectedValue.ToString());
			string CompanyMemo			=pu.ReplaceRichString(txt_CompanyMemo.Text.ToString());
			string Linkman				=pu.ReplaceString(txt_Linkman.Text.ToString());
			string Gender				="1";
			if(rbn_Gender2.Checked)
			{
				Gender					="0";
			}
			string LinkmanJob			=pu.ReplaceString(txt_LinkmanJob.Text.ToString());
			string Phone				=pu.ReplaceString(txt_Phone.Text.ToString());
			string Fax					=pu.ReplaceString(txt_Fax.Text.ToString());

			string tempPhoneKeep		="1";
			if(chk_PhoneKeep.Checked)
			{
				tempPhoneKeep			="0";
			}
			string tempEmailKeep		="1";
			if(chk_EmailKeep.Checked)
			{
				tempEmailKeep			="0";
			}

			string LocusArea			=pu.ReplaceString(ddl_LocusArea.SelectedValue.ToString());
			string LocusCity			=pu.ReplaceString(hid_LocusCity.Value.ToString());
			string Email				=pu.ReplaceString(txt_Email.Text.ToString());
			string Address				=pu.ReplaceString(txt_Address.Text.ToString());
			string PostCode				=pu.ReplaceString(txt_PostCode.Text.ToString());
			string WebSite				=pu.ReplaceString(txt_WebSite.Text.ToString());
			// Builds year-month, the format Account splits on '-'.
			string ExistDate			=pu.ReplaceString(ddl_ExistYear.SelectedValue.ToString()+"-"+ddl_ExistMonth.SelectedValue.ToString());

			// Any other username holding the same email blocks the save; single quotes are doubled
			// inside the SQL literals.
			strSQL="Select Email From [bst_Company_Account] Where Username<>'"+Username.ToString().Replace("'","''")+"' And Email='"+Email.ToString().Replace("'","''")+"'";
			
			if(db.ReaderFlag(strSQL))
			{
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 该邮件地址已经被其他用户占用，请使用其他邮件地址！";
				return;
			}
			else
			{
				strResult=cdb.Company_Account_BasicUpdate(Comid,Username,CompanyName,Licence,Trade,Property,Employee,CompanyMemo,Linkman,Gender,LinkmanJob,Phone,Fax,tempPhoneKeep,tempEmailKeep,LocusArea,LocusCity,Email,Address,PostCode,WebSite,ExistDate);
				// A result of "1" means saved; anything else shows the failure message and nothing
				// is rebuilt.
				if(strResult=="1")
				{
					//生成Html文件
					string Temphtml;
					Temphtml=cdb.Build_HtmlCompany(Comid,pub_Subid);
					// After the company page, each job row of this company gets its detail page
					// rebuilt with the same sub-site id.
					SqlDataReader rdr1=db.ReaderRows("Select Jobid,Comid From [bst_Company_Job] Where Comid="+Comid.ToString());
					while(rdr1.Read())
					{
						Temphtml=cdb.Build_HtmlJobDetail(Comid,rdr1["Jobid"].ToString(),pub_Subid);
					}
					rdr1.Close();

					// The script alerts and then reloads the same path as a fresh GET, so
					// Page_Load loads the saved values again.
					Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"';</script>");
				}
				else
				{
					lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您填写的数据是否符合标准";
					return;
				}
			}
			
		}




	}
}
