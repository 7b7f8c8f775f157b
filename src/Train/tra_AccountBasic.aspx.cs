/*
 * Lets a logged-in training account view and edit its basic profile. On the first request
 * Page_Load checks the login session, reads the site parameters, fills the year, month and
 * top-level area dropdowns, attaches client-side onchange scripts and then loads the saved
 * profile. Any request that carries a provinceid value is answered differently:
 * PageControl_LocusCity writes a plain comma-and-pipe list of places and ends the response instead
 * of rendering the form. The chosen city reaches the server through the hidden field
 * hid_LocusCity, which the city dropdown's onchange script sets. On submit, the handler rejects an
 * email already used by another username and otherwise passes all the fields to the update call.
 */
using Discuz.Config;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;
namespace DranoVio.Train
{
	public class Tra_Account_Basic : System.Web.UI.Page
	{
		//系统参数
		public string pub_WebName;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.TextBox txt_TrainName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_TrainName;
		protected System.Web.UI.WebControls.DropDownList ddl_Property;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Property;
		protected System.Web.UI.WebControls.DropDownList ddl_ExistYear;
		protected System.Web.UI.WebControls.DropDownList ddl_ExistMonth;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ExistYear;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ExistMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusArea;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusCity;
		protected System.Web.UI.WebControls.RangeValidator rav_LocusArea;
		protected System.Web.UI.WebControls.TextBox txt_TrainDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_TrainDesc;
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
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusCity;
		Publics dbfun = new Publics();
		Database dbdata= new Database();
		TrainDB tdbfun = new TrainDB();
		Systems syspm = new Systems();


		/// <summary>
		/// Returns the ViewState value if it is non-empty, otherwise the request's provinceid,
		/// otherwise "", so an empty string means no area was requested.
		/// </summary>
		private string p_provinceid
		{
			get
			{
				if(ViewState["provinceid"] !=null && ViewState["provinceid"].ToString() !="")
					return	ViewState["provinceid"].ToString();
				else if(Request["provinceid"] !=null && Request["provinceid"].ToString() !="")
					return	Request["provinceid"];
				else
					return "";
			}
			set
			{
				ViewState["provinceid"]=value;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			
            
            
            
            // The login check runs first, so a user without a session is redirected before any
            // data is read or bound.
            if(!Page.IsPostBack)
            {
                Page_CheckLogin();
                Get_SystemParameters();
                PageControl_Provinces();
                PageControl_LocusArea();
                
                //----输出返回的省市节点-----
                this.ddl_LocusArea.Attributes.Add("onchange","XmlPost_LocusCity(this);");
                this.ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
                
            }

            // This runs on every request, postbacks included; when provinceid is present,
            // PageControl_LocusCity ends the response, so Load_Data and the form never run for
            // that request. Otherwise a placeholder option with value 1000 is added.
            if (p_provinceid !="")
			{
				PageControl_LocusCity(p_provinceid);	//添加城市节点
			}
			else
			{
				//添加本页默认节点
				this.ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));
			}
            
			// Load_Data runs last so that it can clear and rebuild the city options added just
			// above when a saved area exists.
			if(!Page.IsPostBack)
                Load_Data();
		}


		/// <summary>
		/// When either session key is missing, redirects to the login page and passes the current
		/// path as PrevUrl so the user can come back.
		/// </summary>
		private void Page_CheckLogin()
		{
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		} 
		#region  Web 窗体设计器生成的代码
		private void Get_SystemParameters()
		{
			int i=0;
			Systems sys =new Systems();
			System.Data.SqlClient.SqlDataReader dr;
			dr =sys.System_Parameter_Title(i.ToString());
			if (dr!=null)
			{
				if(dr["WebState"].ToString()=="False" )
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

		private void Load_Data()
		{
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			// The account is looked up by both the session id and the username, and only the first
			// row read is used; if there is no row, the form stays blank.
			string Traid=Session["Traid"].ToString();
			string Username=Session["traUsername"].ToString();
			System.Data.SqlClient.SqlDataReader dr;
			dr = tdbfun.Train_Account_Basic (Traid,Username);
			if(dr.Read())
			{
				

				this.txt_TrainName.Text = dr["TrainName"].ToString();
				this.txt_Email.Text               = dr["Email"].ToString();
				this.txt_TrainDesc.Text=dr["TrainDesc"].ToString();
				this.txt_Linkman.Text   = dr["Linkman"].ToString();
				this.txt_Phone.Text     = dr["Phone"].ToString();
				this.txt_Fax.Text       = dr["Fax"].ToString();
				this.txt_Postcode.Text  = dr["Postcode"].ToString();
				this.txt_Website.Text   = dr["Website"].ToString();
				this.txt_Address.Text       = dr["Address"].ToString();
				string existdate;
				string locusarea;
				string locuscity;
				string[] str;
				string property;
				property=dr["Property"].ToString();
				// DBNull.Value.ToString() is the empty string, so a NULL or 0 property leaves the
				// dropdown's default selection.
				if(property != System.DBNull.Value.ToString() && property !="0")
                    this.ddl_Property.SelectedValue=property;
				
				//公司成立日期
				existdate=dr["ExistDate"].ToString();

				if(existdate != System.DBNull.Value.ToString())
				{
					// ExistDate is expected as "year-month", the same shape btn_Submit_Click
					// saves; for example, "2005-3" selects year 2005 and month 3.
					str=existdate.Split('-');
					this.ddl_ExistYear.SelectedValue=str[0].ToString();
					this.ddl_ExistMonth.SelectedValue=str[1].ToString();
				}

				//公司属地
				locusarea=dr["LocusArea"].ToString();
				locuscity=dr["LocusCity"].ToString();
				if(locusarea != System.DBNull.Value.ToString())
                {
                    this.ddl_LocusArea.SelectedValue = locusarea;
                    this.ddl_LocusCity.Items.Clear();
                    // Rebuilds the city list for the saved area: the area's own row is added
                    // without a prefix and its child places are marked with "- ".
                    string sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + locusarea + " or Parentid=" + locusarea + " Order By Pid Asc,Orderid Asc";
                    System.Data.SqlClient.SqlDataReader dr_temp = dbdata.ReaderRows(sql);
                    while (dr_temp.Read())
                        if (locusarea == dr_temp["Pid"].ToString())
                            this.ddl_LocusCity.Items.Add(new ListItem(dr_temp["cnPlaceName"].ToString(), dr_temp["Pid"].ToString()));
                        else
                            this.ddl_LocusCity.Items.Add(new ListItem("- " + dr_temp["cnPlaceName"].ToString(), dr_temp["Pid"].ToString()));
                    dr_temp.Close();
                    if (locuscity != System.DBNull.Value.ToString())
                    {
                        // Selects the saved city only if it is among the options, and copies it to
                        // the hidden field so that a submit without touching the dropdown keeps
                        // the city.
                        for (int i = 0; i < this.ddl_LocusCity.Items.Count; i++)
                        {
                            if (this.ddl_LocusCity.Items[i].Value.ToString() == locuscity)
                            {
                                this.ddl_LocusCity.SelectedValue = locuscity;
                                this.hid_LocusCity.Value = locuscity;
                            }
                        }
                    }
                }
			}
			dr.Close();

		}

		/// <summary>
		/// For current year Y, the year options run from Y+1 down to 1900; months are 1–12 with
		/// unpadded values, which matches the split done in Load_Data.
		/// </summary>
		private void PageControl_Provinces()
		{
			//---- 设置年及月------
			int ExistYear_From = 1900;
			int ExistYear_To=Convert.ToInt32(System.DateTime.Now.Year.ToString());
			int Date_Year_Now=Convert.ToInt32(System.DateTime.Now.Year.ToString());

			for (int i = ExistYear_To+1; i >= ExistYear_From; i--)
			{
				this.ddl_ExistYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
			}
			for (int i = 1; i <= 12; i++)
			{
				this.ddl_ExistMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
			}
			
		}
		/// <summary>
		/// Top-level places (Parentid=0) become the area options, using Pid as the value and
		/// cnPlaceName as the text.
		/// </summary>
		private void PageControl_LocusArea()
		{
			string sql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			System.Data.DataView dv = new System.Data.DataView();
			dv = dbdata.ReaderDataView(sql);
			this.ddl_LocusArea.DataSource = dv;
			this.ddl_LocusArea.DataValueField="Pid";
			this.ddl_LocusArea.DataTextField="cnPlaceName";
			this.ddl_LocusArea.DataBind();
			dv.Dispose();
		}

		private void PageControl_LocusCity(string sParentId)
		{

			string strXmlOut="";
			int iParentId;
			// A provinceid that is not an integer becomes -1, so only a number reaches the SQL,
			// and -1 returns no rows.
			sParentId = int.TryParse(sParentId, out iParentId) ? iParentId.ToString() : "-1";
			string sql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + sParentId + " or Parentid=" + sParentId + " Order By Parentid Asc,Orderid Asc";
			System.Data.DataSet ds = new System.Data.DataSet();
			ds = dbdata.ReaderDataSet(sql);
			// Produces "pid|name" pairs joined by commas, with the first row unprefixed and later
			// rows marked "- "; for example, area 10 with cities 11 and 12 gives "10|Area,11|-
			// A,12|- B". Substring(1) removes the leading comma, and no rows gives an empty
			// string.
			if(ds.Tables[0].Rows.Count !=0)
			{
				strXmlOut=strXmlOut+ "," + ds.Tables[0].Rows[0][0].ToString() 
					+ "|" + ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i < ds.Tables[0].Rows.Count;i++)
				{
					strXmlOut=strXmlOut+ "," + ds.Tables[0].Rows[i][0].ToString() 
                                        + "|- " + ds.Tables[0].Rows[i][1].ToString();
				}
			strXmlOut=strXmlOut.Substring(1);
			}
		
			
			// Response.End stops the page, so the caller receives only this list.
			Response.Write(strXmlOut);
			Response.End();
		}


		/// <summary>
		/// Text fields go through ReplaceString, and the description through ReplaceRichString,
		/// before they are used in SQL or passed to the update.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{

			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Traid=Session["Traid"].ToString();
			string Username=Session["traUsername"].ToString();
			string strSql,strResult;

			string trainname  =       dbfun.ReplaceString(this.txt_TrainName.Text.ToString());
			string email             =        dbfun.ReplaceString(this.txt_Email.Text.ToString());
			string property       		=       dbfun.ReplaceString(this.ddl_Property.SelectedValue.ToString());
			string locusarea      =       dbfun.ReplaceString(this.ddl_LocusArea.SelectedValue.ToString());
			// The city is taken from the hidden field, not from ddl_LocusCity.
			string locuscity      =      dbfun.ReplaceString(this.hid_LocusCity.Value.ToString());
			string existdate;
			string traindesc       =      dbfun.ReplaceRichString(this.txt_TrainDesc.Text.ToString());
			string linkman    =      dbfun.ReplaceString(this.txt_Linkman.Text.ToString());
			string phone          =       dbfun.ReplaceString(this.txt_Phone.Text.ToString());
			string fax= dbfun.ReplaceString(this.txt_Fax.Text.ToString());
			string postcode        =       dbfun.ReplaceString(this.txt_Postcode.Text.ToString());
			string website         =       dbfun.ReplaceString(this.txt_Website.Text.ToString());
			string address            =        dbfun.ReplaceString(this.txt_Address.Text.ToString());
			existdate=dbfun.ReplaceString(this.ddl_ExistYear.SelectedValue.ToString() + "-" + this.ddl_ExistMonth.SelectedValue.ToString());
    
			// Only counts as taken when a different Username holds the email, so a user who keeps
			// their own email passes this check.
			strSql="Select Email From [bst_Train_Account] Where Username<>'" + Username.ToString() + "' And Email='" + email.ToString() + "'";
			if(dbdata.ReaderFlag(strSql))
			{
				Response.Write("<script>alert('该邮件地址已被其他用户占用，请使用其他邮件地址！');history.back(-1);</script>");
			}
			else
			{
				// A result of "1" shows a success alert and reloads the page; any other result
				// shows the error label.
				strResult = tdbfun.Train_Account_BasicUpdate(Traid,Username,trainname,email,property,locusarea,locuscity,existdate,traindesc,linkman,phone,fax,postcode,website,address);
				if(strResult=="1")
				Response.Write("<script>alert('操作成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "';</script>");
				else
				this.lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
			}         
		}

	}
}
