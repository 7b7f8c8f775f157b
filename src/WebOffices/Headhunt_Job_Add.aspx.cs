/*
 * Publishes a new job from an admin form after the same session check as the list page, here
 * requiring "0801" in SuperSet. On the first request it fills the trade and region lists. The same
 * page also answers the city list's script request: when provinceid is present, Page_Load writes a
 * plain "id|name" list and ends the response. The chosen city comes back in hid_WorkPlaceCity, not
 * from the city dropdown. The submit handler combines it with the area and sends all fields to
 * HeadhuntDB.Headhunt_Job_Add. On success it builds the HTML page for the new record.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	/// <summary>
	/// 发布职位
	/// </summary>
	public class Headhunt_Job_Add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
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
		Publics dll_Publics =new Publics();
		Offices dll_Offices =new Offices();
		Database dll_Database =new Database();
		HeadhuntDB dll_HeadhuntDB =new HeadhuntDB();

		#region 页面初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			Security_Manage_Valid();
			if(!this.Page.IsPostBack)
			{
				Trade_Bind();
				Place_Bind();
				// Changing the area calls the client function XmlPost_WorkPlaceCity. Choosing a
				// city copies its value into hid_WorkPlaceCity, which is the only place
				// btn_Submit_Click reads the city from.
				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}
			// This runs on every request, postbacks included. A non-empty provinceid turns the
			// request into the city-list reply, which ends the response. Otherwise a single "-"
			// item with value 1000 is added.
			if(provinceid!="")
				Place_Next_Bind(provinceid);
			else
				ddl_WorkPlaceCity.Items.Add(new ListItem("-","1000"));
		}
		void Security_Manage_Valid()
		{
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string GM=Session["SuperName"].ToString();
				string SM=Session["SuperCode"].ToString();
				string ML=Session["SuperSet"].ToString();
				if(dll_Offices.Security_Manage_Valid(GM,SM))
				{
					if(ML.IndexOf("0801")<0)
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
		override protected void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		#endregion


		#region 传递参数
		/// <summary>
		/// ViewState takes priority over the request value. An empty or missing value in both gives
		/// "".
		/// </summary>
		string provinceid
		{
			get
			{
				if (this.ViewState["provinceid"] != null && this.ViewState["provinceid"].ToString() != "")
					return this.ViewState["provinceid"].ToString();
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString() != "")
					return Request["provinceid"];
				else
					return "";
			}
			set
			{
				this.ViewState["provinceid"] = value;
			}
		}
		#endregion


		#region 职位属性
		void Trade_Bind()
		{
			string SQL="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr=dll_Database.ReaderRows(SQL);
			while(dr.Read())
				ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			dr.Close();
		}
		void Place_Bind()
		{
			// Parentid=0 selects the top-level places that fill the area list.
			string SQL="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView dv=new DataView();
			dv=dll_Database.ReaderDataView(SQL);
			ddl_WorkPlaceArea.DataSource=dv;
			ddl_WorkPlaceArea.DataValueField="Pid";
			ddl_WorkPlaceArea.DataTextField="cnPlaceName";
			ddl_WorkPlaceArea.DataBind();
			dv.Dispose();
		}
		void Place_Next_Bind(string Pid)
		{
			string Result="";
			int vPid;
			// A provinceid that is not an integer gets an empty body and the response ends. The
			// query below is built only from the parsed integer.
			if(!int.TryParse(Pid,out vPid))
			{
				Response.Write(Result);
				Response.End();
				return;
			}
			// This selects the place itself plus its children. Sorting by Parentid first puts a
			// top-level place (Parentid 0) ahead of its children, whose Parentid is vPid.
			string SQL="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+vPid+" or Parentid="+vPid+" Order By Parentid Asc,Orderid Asc";
			DataSet ds=new DataSet();
			ds=dll_Database.ReaderDataSet(SQL);
			if(ds.Tables[0].Rows.Count!=0)
			{
				// The first row is written as is and later rows get a "- " prefix; Substring(1)
				// then drops the leading comma. For example, rows (5,A), (12,B), (13,C) give
				// "5|A,12|- B,13|- C". No rows gives an empty body.
				Result=Result+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for (int i=1; i<ds.Tables[0].Rows.Count;i++)
					Result=Result+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
				Result=Result.Substring(1);
			}
			Response.Write(Result);
			// Ending the response here keeps the page markup out of the script's reply.
			Response.End();
		}
		#endregion


		#region 提交发布
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string Result;
			
			// Jobs published from this page are always stored with Perid "0".
			string Perid="0";
			string JobName=dll_Publics.ReplaceString(txt_JobName.Text.ToString());
			string CompanyName=dll_Publics.ReplaceString(txt_CompanyName.Text.ToString());
			// The work place is stored as "area-city", for example "5-12".
			string WorkPlace=dll_Publics.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString()+"-"+hid_WorkPlaceCity.Value.ToString());
			string Trade=dll_Publics.ReplaceString(ddl_Trade.SelectedValue.ToString());
			string Mans=dll_Publics.ReplaceString(txt_Mans.Text.ToString());
			string YearPay=dll_Publics.ReplaceString(txt_YearPay.Text.ToString());
			string JobDesc=dll_Publics.ReplaceRichString(txt_JobDesc.Text.ToString());
			string Require=dll_Publics.ReplaceRichString(txt_Require.Text.ToString());
			string Linkman=dll_Publics.ReplaceString(txt_Linkman.Text.ToString());
			string Phone=dll_Publics.ReplaceString(txt_Phone.Text.ToString());
			string Email=dll_Publics.ReplaceString(txt_Email.Text.ToString());
			string OtherContact=dll_Publics.ReplaceRichString(txt_OtherContact.Text.ToString());
			// An empty annual pay is stored as "面议".
			if(YearPay=="")
			{
				YearPay="面议";
			}

			Result=dll_HeadhuntDB.Headhunt_Job_Add(JobName,CompanyName,WorkPlace,Trade,Mans,YearPay,JobDesc,Require,Linkman,Phone,Email,OtherContact,Perid);
			// Headhunt_Job_Add returns "0" on failure. Any other value is passed on as the
			// identifier for Build_HtmlHeadhuntJob.
			if(Result!="0")
			{
				string strHtmlHeadhuntJob=dll_HeadhuntDB.Build_HtmlHeadhuntJob(Result);
				// The alert script then navigates to Headhunt_Job.aspx.
				Response.Write("<script>alert('操作成功！');location.href='Headhunt_Job.aspx';</script>");
			}
			else
				lbl_Error.Text="操作失败！请检测您的数据是否合法";
		}
		#endregion
	}
}
