/*
 * Collects and saves the basic profile of a training institution that has just registered. The
 * first load requires the Traid and traUsername session values and checks the site state. It then
 * fills the year, month and province lists, attaches client onchange handlers and prefills the
 * email from the account row. A provinceid from view state or the request turns the request into a
 * data reply: JavaScript_City writes a comma list of places and ends the response. The submit
 * click checks the session again, rejects an email held by another username and updates the
 * account before redirecting to UserCenter.aspx.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;

namespace DranoVio.Train
{
	/// <summary>
	/// 培训机构－基本资料
	/// </summary>
	public class Register_Ok : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;

		protected DropDownList ddl_LocusArea;
		protected DropDownList ddl_LocusCity;
		protected RangeValidator rav_LocusArea;
		protected RangeValidator rav_LocusCity;
		/// <summary>
		/// The city list is filled on the client, so an onchange handler copies the chosen city
		/// here and submit reads LocusCity from this field, not from the dropdown.
		/// </summary>
		protected HtmlInputHidden hid_LocusCity;
		protected DropDownList ddl_ExistYear;
		protected ImageButton img_Submit;
		protected TextBox txt_TrainName;
		protected DropDownList ddl_Property;
		protected TextBox txt_TrainDesc;
		protected TextBox txt_Linkman;
		protected TextBox txt_Phone;
		protected TextBox txt_Fax;
		protected TextBox txt_Email;
		protected TextBox txt_Website;
		protected TextBox txt_Postcode;
		protected TextBox txt_Address;
		protected RequiredFieldValidator rfv_ExistMonth;
		protected RequiredFieldValidator rfv_TrainName;
		protected RequiredFieldValidator rfv_Property;
		protected DropDownList ddl_ExistMonth;
		protected RequiredFieldValidator rfv_ExistYear;
		protected RequiredFieldValidator rfv_TrainDesc;
		protected RequiredFieldValidator rfv_Linkman;
		protected RequiredFieldValidator rfv_Phone;
		protected RegularExpressionValidator rev_Phone;
		protected RequiredFieldValidator rfv_Email;
		protected RegularExpressionValidator rev_Email;
		protected RequiredFieldValidator rfv_Postcode;
		protected RegularExpressionValidator rev_PostCode;
		protected RequiredFieldValidator rfv_Address;

		protected Label lbl_Error;
		
		Components.Publics			 cmsPublic		 = new Components.Publics();
		Components.Database			 cmsDatabase	 = new Components.Database();
		Components.TrainDB			 Init			 = new Components.TrainDB();
		Components.Systems           cmsSystem       = new Components.Systems();
		
		
		#region 页面调用
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				// The session check runs first so an anonymous request is redirected before any
				// list is built.
				Check_Member();  
				Register_Web();
				Pro_Select();
				City_Select();
				// A province change calls the client function XmlPost_LocusCity; a city change
				// stores its value in the hidden field.
				ddl_LocusArea.Attributes.Add("onchange","XmlPost_LocusCity(this);");
				ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
			}
			// Runs on every request, postbacks too: with a provinceid the request ends inside
			// JavaScript_City and nothing below runs; otherwise the city list gets one placeholder
			// item with value 1000.
			if (provinceid!="") JavaScript_City(provinceid);
			else ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));
			
			// The email prefill comes after the provinceid branch, which ends the response before
			// reaching it.
			if (!Page.IsPostBack) Form_Select();
		}
		protected override void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
			
			#region 会员检测
			private void Check_Member()
			{
				// Response.Redirect ends the request, so the later code never runs with a missing
				// session.
				if (Session["Traid"]==null || Session["traUsername"]==null)
				{
					Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
				}
			}
			#endregion

			#region 基站参数
			/// <summary>
			/// A closed site gets only its closing message; otherwise name and domain are loaded
			/// for the markup.
			/// </summary>
			private void Register_Web()
			{
				int         pid       =0;
				string      strSql    ="";
				Components.Systems cmsSystem  = new Components.Systems();
				SqlDataReader   sdrSystem = cmsSystem.System_Parameter_Title(pid.ToString());
				if (sdrSystem!=null)
				{
					if (sdrSystem["WebState"].ToString()=="False")
					{
						Response.Write(sdrSystem["CloseInfo"].ToString());
						sdrSystem.Close();
						Response.End();
					}
					pub_WebName   =sdrSystem["WebName"].ToString();
					pub_WebDomain =sdrSystem["WebDomain"].ToString();
					sdrSystem.Close();
					
				}

			}
			#endregion

			#region 联系Email
			private void Form_Select()
			{
				if (Session["Traid"]==null || Session["traUsername"]==null)
				{
					Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
				}
				string strSql;
				string Traid       =Session["Traid"].ToString();
				string Username    =Session["traUsername"].ToString();
				
				// Only the row matching both the session Traid and the username is used; if none
				// comes back, the user goes to the error page with Param 6001.
				strSql="Select Email From [bst_Train_Account] Where Traid="+Traid+" And Username='"+Username+"'";
				SqlDataReader sdr=cmsDatabase.ReaderRow(strSql);
				if (sdr!=null) txt_Email.Text=sdr["Email"].ToString();
				else 
				{
					Response.Redirect("../Public/Error.aspx?Param=6001&PrevUrl=../Train/");
					return;
				}
				sdr.Close();
			}
			#endregion
		
			#region 年成立下拉框
			private void Pro_Select()
			{
				// Years run from next year down to 1900, newest first, so for a current year Y the
				// list holds Y-1898 entries; months are 1 to 12.
				int  CurrMimmYear =1900;
				int  CurrMaxYear =Convert.ToInt32(System.DateTime.Now.Year.ToString())+1;
				int  CurrYear    =Convert.ToInt32(System.DateTime.Now.Year.ToString());
				for (int i=CurrMaxYear;i>=CurrMimmYear;i--)
				{
					ddl_ExistYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
				}
				for (int j=1;j<13;j++)
				{
					ddl_ExistMonth.Items.Add(new ListItem(j.ToString(),j.ToString()));
				}
			}
			#endregion

			#region 省份下拉框
			private void City_Select()
			{
				// Top-level places (Parentid 0) in Orderid order fill the province list, with Pid
				// as value and cnPlaceName as text.
				string        strSql     ="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
				DataView      cmsDataViwe=new DataView();
				cmsDataViwe=cmsDatabase.ReaderDataView(strSql);
				
				ddl_LocusArea.DataSource=cmsDataViwe;    
				ddl_LocusArea.DataValueField="Pid";
				ddl_LocusArea.DataTextField="cnPlaceName";
				ddl_LocusArea.DataBind();
				cmsDataViwe.Dispose();
			}
			#endregion

			#region 城市联动菜单Ajax
				#region 省份属性
				private string provinceid
				{
					get 
					{
						// View state is tried before the request, and an empty value in either
						// counts as absent, so the lookup ends in "" when neither has one.
						if (ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
							return ViewState["provinceid"].ToString();
						else if (Request["provinceid"]!=null && Request["provinceid"].ToString()!="")
							return Request["provinceid"];
						else
							return "";
					}
					set 
					{
						ViewState["provinceid"]=value;
					}
				}
				#endregion

				private void JavaScript_City(string strParentid)
				{
					string strHtml   ="";
					int    intParentid;
					// A non-numeric id writes an empty body. Otherwise the query returns the place
					// and its children, and for a top-level place (Parentid 0) its own row sorts
					// first.
					if (int.TryParse(strParentid,out intParentid))
					{
						string strSql    ="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+intParentid+" or Parentid="+intParentid+" Order By Parentid Asc,Orderid Asc";
						DataSet cmsDataSet =new DataSet();
						cmsDataSet  =cmsDatabase.ReaderDataSet(strSql);
						if (cmsDataSet.Tables[0].Rows.Count!=0)
						{
							// The first row is written as "pid|name" and each child as "pid|-
							// name", comma-joined; rows (5,A),(51,B),(52,C) give "5|A,51|- B,52|-
							// C" once Substring(1) drops the leading comma. An empty result leaves
							// "".
							strHtml =strHtml+","+cmsDataSet.Tables[0].Rows[0][0]+"|"+cmsDataSet.Tables[0].Rows[0][1];
							for (int i=1;i<cmsDataSet.Tables[0].Rows.Count;i++)
							{
								strHtml =strHtml+","+cmsDataSet.Tables[0].Rows[i][0]+"|- "+cmsDataSet.Tables[0].Rows[i][1];
							}
							strHtml =strHtml.Substring(1);
						}
					}
					Response.Write(strHtml);
					// Ending here sends only the list, not the page markup.
					Response.End();
				}
			#endregion

		#endregion

		#region 保存
		protected void img_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{

			#region 读取数据
			// The session is checked again because a postback can arrive after it has expired.
			if (Session["Traid"]==null || Session["traUsername"]==null)
			{
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strSql;                       
			string Traid       =Session["Traid"].ToString();
			string Username    =Session["traUsername"].ToString();
			string TrainName   =cmsPublic.ReplaceString(txt_TrainName.Text.ToString());
			string Email       =cmsPublic.ReplaceString(txt_Email.Text.ToString());
			string CompanyType =cmsPublic.ReplaceString(ddl_Property.SelectedValue.ToString());
			string LocusArea   =cmsPublic.ReplaceString(ddl_LocusArea.SelectedValue.ToString());
			string LocusCity   =cmsPublic.ReplaceString(hid_LocusCity.Value.ToString());
			string ExistDate;
			string TrainDesc   =cmsPublic.ReplaceRichString(txt_TrainDesc.Text.ToString());
			string Linkman     =cmsPublic.ReplaceString(txt_Linkman.Text.ToString());
			string Phone       =cmsPublic.ReplaceString(txt_Phone.Text.ToString());
			string Fax         =cmsPublic.ReplaceString(txt_Fax.Text.ToString());
			string Postcode    =cmsPublic.ReplaceString(txt_Postcode.Text.ToString());
			string Website     =cmsPublic.ReplaceString(txt_Website.Text.ToString());
			string Address     =cmsPublic.ReplaceString(txt_Address.Text.ToString());
			
			// ExistDate joins the year and month values without zero padding, so month 3 yields a
			// string ending in "-3".
			ExistDate =cmsPublic.ReplaceString(ddl_ExistYear.SelectedValue.ToString()+"-"+ddl_ExistMonth.SelectedValue.ToString());
			#endregion
			
			#region 执行资料
			//邮件地址检测
			strSql="Select Email From [bst_Train_Account] Where Username<>'"+Username.ToString()+"' And Email='"+Email.ToString()+"'";
			// The email is rejected only if an account with a different username holds it; the
			// user's own current email passes.
			if (cmsDatabase.ReaderFlag(strSql)==true) 
			{Response.Write("<script>alert('该邮件地址已被其他用户占用，请使用其他邮件地址！');history.back(-1);</script>");}
			else
			{
				string actFlag=Init.Train_Account_BasicUpdate(Traid,Username,TrainName,Email,CompanyType,LocusArea,LocusCity,ExistDate,TrainDesc,
															  Linkman,Phone,Fax,Postcode,Website,Address
															  );
				// Train_Account_BasicUpdate reports success with the string "1"; anything else
				// keeps the form and shows the error label.
				if (actFlag=="1") Response.Redirect("UserCenter.aspx");
				else lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
			}
			#endregion
		}
		#endregion
	}
}
