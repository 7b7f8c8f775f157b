/*
 * Lets an office user edit one person's advanced job-seeking record: work years, wished trades,
 * jobs and places, pay, and four free-text descriptions. It also answers lookups for job and place
 * subcategories. Page_Load checks the session and sub-site on every request. On first load it
 * fills the trade list and the job and place dropdowns, then fills the form from the matching
 * bst_Person_Advance row. A request carrying wishjobid or provinceid instead gets a plain
 * "id|name" list and the response ends. The multi-select choices come back in hidden fields as
 * pipe-terminated strings, which btn_Submit_Click saves along with the other fields.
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

namespace DranoVio.c_WOffices
{
	public class Person_Advance_Update : System.Web.UI.Page
	{
		#region 变量与属性

		/// <summary>
		/// Helper objects created once per page instance. bll supplies the numeric check and string
		/// cleaning applied to every request value, and bllDataBse runs the SQL text built in this
		/// class.
		/// </summary>
		Publics bll = new Publics();
		Offices bllOffice = new Offices();
		Database bllDataBse = new Database();
		Systems bllSys = new Systems();
		PersonDB bllPerson = new PersonDB();

		protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkYears;

		protected System.Web.UI.WebControls.ListBox lib_WishTradeBox;
		protected System.Web.UI.WebControls.ListBox lib_WishTrade;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishTrade;

		protected System.Web.UI.WebControls.DropDownList ddl_WishJob;
		protected System.Web.UI.WebControls.ListBox lib_WishJobBox;
		protected System.Web.UI.WebControls.ListBox lib_WishJob;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishJob;

		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
		protected System.Web.UI.WebControls.ListBox lib_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.ListBox lib_WishWorkPlace;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishWorkPlace;

		protected System.Web.UI.WebControls.DropDownList ddl_WishPayType;
		protected System.Web.UI.WebControls.DropDownList ddl_WishPayCurrency;
		protected System.Web.UI.WebControls.TextBox txt_WishPay;
		protected System.Web.UI.WebControls.CheckBox chk_WishConsult;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_WishPay;

		protected System.Web.UI.WebControls.TextBox txt_EduDesc;
		protected System.Web.UI.WebControls.TextBox txt_WorkDesc;
		protected System.Web.UI.WebControls.TextBox txt_Achievement;
		protected System.Web.UI.WebControls.TextBox txt_Appraise;

		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Label lbl_Error;

		/// <summary>
		/// Each of these hidden fields holds a selection string such as "12|15|". The terminating
		/// '|' leaves an empty last element after Split, which is why the reading loops stop at
		/// Length - 1.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishTrade;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishJob;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishWorkPlace;

		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_EduDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Achievement;

		/// <summary>
		/// Copied from Session["Subid"] in Page_Load on every request.
		/// </summary>
		public string pub_Subid;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_Flag;

		/// <summary>
		/// The view state value takes precedence over the request value. The getter returns "" when
		/// neither holds a non-empty value. WishJobId below follows the same rule.
		/// </summary>
		private string ProvinceId
		{
			set
			{
				ViewState["provinceid"] = value;
			}
			get
			{
				if((ViewState["provinceid"] != null) && (ViewState["provinceid"].ToString() != ""))
				{
					return ViewState["provinceid"].ToString();
				}
				if((Request["provinceid"] != null) && (Request["provinceid"].ToString() != ""))
				{
					return Request["provinceid"];
				}
				return "";
			}
		}
		private string WishJobId
		{
			set
			{
				ViewState["wishjobid"] = value;
			}
			get
			{
				if((ViewState["wishjobid"] != null) && (ViewState["wishjobid"].ToString() != ""))
				{
					return ViewState["wishjobid"].ToString();
				}
				if((Request["wishjobid"] != null) && (Request["wishjobid"].ToString() != ""))
				{
					return Request["wishjobid"];
				}
				return "";
			}
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect with only a URL ends the response, so the ToString below is not
			// reached when the session lacks Subid.
			if(Session["Subid"] == null)
			{
				Response.Redirect("Login.aspx");
			}
			pub_Subid = Session["Subid"].ToString();

			// Runs before the IsPostBack check, so postbacks and lookup requests are checked too.
			Valid_Office();
			if(!Page.IsPostBack)
			{
				Load_TradeCls();
				Load_TradeBox();

				// The job and place dropdowns are wired to client script on first load only, after
				// they have been bound.
				ddl_WishJob.Attributes.Add("onchange","XmlPost_WishJobBox(this);");
				Load_WishWorkPlaceArea();
				ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");
			}
			/*当前分类*/
			if(WishJobId != "") Xml_Return_WishJob(WishJobId);
			// Both lookups write their list and end the response. So when either key is present,
			// Load_PersonAdvance is not reached. When both keys are present, only the job list is
			// written, because it is checked first.
			if(ProvinceId != "") Xml_Return_WishWorkPlace(ProvinceId);
			// The form is filled only on first load, so posted edits are not overwritten before
			// btn_Submit_Click reads them.
			if(!Page.IsPostBack) Load_PersonAdvance();
		}
		#region 检测用户所属分站检测
		private void Valid_Office()
		{
			if((Session["SuperName"] != null) && (Session["Subid"] != null))
			{
				string SuperName = Session["SuperName"].ToString();
				string Subid = Session["Subid"].ToString();
				if(!bllOffice.System_Subweb_Valid(SuperName, Subid))
				{
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Response.Redirect("Login.aspx");
			}
		}
		#endregion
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// Finds the record by Perid (used only when numeric, otherwise "0") and by Username. When
		/// ReaderRow returns null, the form keeps its default values.
		/// </summary>
		private void Load_PersonAdvance()
		{
			string strSql;
			string Perid = "0";
			string Username = "";
			if((Request.Params["Perid"] != null) && (bll.IsNumeric(Request.Params["Perid"].ToString())))
			{
				Perid = bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if(Request.Params["Username"] != null)
			{
				Username = bll.ReplaceString(Request.Params["Username"].ToString());
			}
			strSql = "Select Advid,Perid,Username,WorkYears,WishTrade,WishJob,WishWorkPlace,WishPayType,WishPayCurrency,WishPay,WishConsult,EduDesc,WorkDesc,Achievement,Appraise,Flag From [bst_Person_Advance] Where Perid=" + Perid.ToString() + " And Username='" + Username.ToString() + "'";
			SqlDataReader dr = bllDataBse.ReaderRow(strSql);
			if(dr != null)
			{
				string WorkYears = dr["WorkYears"].ToString();
				// DBNull.Value.ToString() is an empty string, so a NULL or empty column leaves the
				// dropdown unchanged.
				if(WorkYears != System.DBNull.Value.ToString())
				{
					ddl_WorkYears.SelectedValue = WorkYears;
				}
				string WishTrade = dr["WishTrade"].ToString();
				if(WishTrade != System.DBNull.Value.ToString())
				{
					string[] RuleTrade = WishTrade.Split('|');
					for(int i = 0;i < RuleTrade.Length - 1;i++)
					{
						string tid = "";
						// Ids with no name returned are left out of the list box. hid_WishTrade
						// still keeps the full stored string, so those ids are saved again on
						// submit.
						tid = bllSys.System_Trade_Read(RuleTrade[i].ToString(), "1");
						if(tid != "")
						{
							lib_WishTrade.Items.Add(new ListItem(tid, RuleTrade[i].ToString()));
							lib_WishTrade.Items[lib_WishTrade.Items.Count - 1].Selected = true;
						}
					}
					hid_WishTrade.Value = WishTrade;
				}
				string WishJob = dr["WishJob"].ToString();
				if(WishJob != System.DBNull.Value.ToString())
				{
					string[] WishJobArray = WishJob.Split('|');
					for(int i = 0;i < WishJobArray.Length - 1;i++)
					{/*主分类Jid-子分类Jid|*/
						// Each element has the form "mainJid-subJid", so ClsIds[1] requires a '-'
						// in every element.
						string[] ClsIds = WishJobArray[i].ToString().Split('-');
						string JobName = "";
						JobName = bllSys.System_JobType_Read(ClsIds[0].ToString(), ClsIds[1].ToString(), "1");
						if(JobName != "")
						{
							lib_WishJob.Items.Add(new ListItem(JobName, WishJobArray[i].ToString()));
							lib_WishJob.Items[lib_WishJob.Items.Count - 1].Selected = true;
						}
					}
					hid_WishJob.Value = WishJob;
				}
				string WishWorkPlace = dr["WishWorkPlace"].ToString();
				if(WishWorkPlace != System.DBNull.Value.ToString())
				{
					string[] WishWorkPlaceArray = WishWorkPlace.Split('|');
					for(int i = 0;i < WishWorkPlaceArray.Length - 1;i++)
					{/*省市-市区|*/
						// Same pattern as the job loop: each element is "province-city", looked up
						// through System_Place_Read.
						string[] ClsIds = WishWorkPlaceArray[i].ToString().Split('-');
						string WorkPlaceName = "";
						WorkPlaceName = bllSys.System_Place_Read(ClsIds[0].ToString(), ClsIds[1].ToString(), "1");
						if(WorkPlaceName != "")
						{
							lib_WishWorkPlace.Items.Add(new ListItem(WorkPlaceName, WishWorkPlaceArray[i].ToString()));
							lib_WishWorkPlace.Items[lib_WishWorkPlace.Items.Count - 1].Selected = true;
						}
					}
					hid_WishWorkPlace.Value = WishWorkPlace;
				}
				string WishPayType = dr["WishPayType"].ToString();
				if(WishPayType != System.DBNull.Value.ToString())
				{
					ddl_WishPayType.SelectedValue = WishPayType;
				}
				string WishPayCurrency = dr["WishPayCurrency"].ToString();
				if(WishPayCurrency != System.DBNull.Value.ToString())
				{
					ddl_WishPayCurrency.SelectedValue = WishPayCurrency;
				}
				txt_WishPay.Text = dr["WishPay"].ToString();
				// Reset first, so any stored value other than "1" leaves the box unchecked.
				chk_WishConsult.Checked = false;
				if(dr["WishConsult"].ToString() == "1")
				{
					chk_WishConsult.Checked = true;
				}
				txt_EduDesc.Text = dr["EduDesc"].ToString();
				txt_WorkDesc.Text = dr["WorkDesc"].ToString();
				txt_Achievement.Text = dr["Achievement"].ToString();
				txt_Appraise.Text = dr["Appraise"].ToString();
				// Flag round-trips through this hidden field and is passed back unchanged by
				// btn_Submit_Click.
				hid_Flag.Value = dr["Flag"].ToString();
				dr.Close();
			}
		}
		#region 加载专业分类
		/// <summary>
		/// Fills the source list of all trades in Orderid order. The chosen trades appear in
		/// lib_WishTrade, loaded in Load_PersonAdvance.
		/// </summary>
		private void Load_TradeBox()
		{
			string strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr = bllDataBse.ReaderRows(strSql);
			while(dr.Read())
			{
				lib_WishTradeBox.Items.Add(new ListItem(dr["cnName"].ToString(), dr["TID"].ToString()));
			}
			dr.Close();
		}
		#endregion
		#region 期望职位类别
		/// <summary>
		/// Binds the top-level job types (Parentid 0, Jid above 1000). It then fills lib_WishJobBox
		/// with whichever type DataBind leaves selected, which is the first one, followed by its
		/// children.
		/// </summary>
		private void Load_TradeCls()
		{
			string strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			DataView dvi = new DataView();
			dvi = bllDataBse.ReaderDataView(strSql);
			ddl_WishJob.DataSource = dvi;
			ddl_WishJob.DataValueField = "Jid";
			ddl_WishJob.DataTextField = "cnJobName";
			ddl_WishJob.DataBind();
			dvi.Dispose();
			string ClsId = ddl_WishJob.SelectedValue.ToString();
			strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + ClsId + " or Parentid=" + ClsId + " Order By Parentid Asc,Orderid Asc";
			SqlDataReader dr = bllDataBse.ReaderRows(strSql);
			while(dr.Read())
			{
				// The row whose Jid equals ClsId is the category itself and is shown plain. Its
				// children get a "- " prefix.
				if(ClsId == dr["Jid"].ToString())
				{
					lib_WishJobBox.Items.Add(new ListItem(dr["cnJobName"].ToString(), dr["Jid"].ToString()));
				}
				else
				{
					lib_WishJobBox.Items.Add(new ListItem("- " + dr["cnJobName"].ToString(), dr["Jid"].ToString()));
				}
			}
			dr.Close();
		}
		#endregion
		#region 返回期望职位数据
		/// <summary>
		/// Returns the category and its children as text instead of a page. A ClsId that is not a
		/// whole number gets an empty body.
		/// </summary>
		private void Xml_Return_WishJob(string ClsId)
		{
			string strText = "";
			long ClsNum;
			if(!long.TryParse(ClsId, out ClsNum))
			{
				Response.Write(strText);
				Response.End();
				return;
			}
			string strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + ClsId + " or Parentid=" + ClsId + " Order By Parentid Asc,Orderid Asc";
			DataSet dsRules = new DataSet();
			dsRules = bllDataBse.ReaderDataSet(strSql);
			if(dsRules.Tables[0].Rows.Count != 0)
			{//主分类Jid|主分类名字,子分类Jid|- 子分类名字
				// Row 0 is taken as the parent: ordering by Parentid ascending puts the top-level
				// row (Parentid 0) ahead of children whose Parentid is ClsId. For example, rows
				// (1001, Sales) and (1005, Retail) build ",1001|Sales,1005|- Retail", and
				// Substring(1) then drops the leading comma.
				strText = strText + "," + dsRules.Tables[0].Rows[0][0].ToString() + "|" + dsRules.Tables[0].Rows[0][1].ToString();
				for(int i = 1;i < dsRules.Tables[0].Rows.Count;i++)
				{
					strText = strText + "," + dsRules.Tables[0].Rows[i][0].ToString() + "|- " + dsRules.Tables[0].Rows[i][1].ToString();
				}
				strText = strText.Substring(1);
			}
			Response.Write(strText);
			// Response.End stops the page here, so none of the form's HTML follows the list.
			Response.End();
		}
		#endregion
		#region 期望工作地点
		/// <summary>
		/// Same pattern as Load_TradeCls, but over bst_System_Place. It fills the area dropdown,
		/// then lib_WishWorkPlaceCity with the first area and its "- "-prefixed sub-places.
		/// </summary>
		private void Load_WishWorkPlaceArea()
		{
			string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			DataView dvi = new DataView();
			dvi = bllDataBse.ReaderDataView(strSql);
			ddl_WishWorkPlaceArea.DataSource = dvi;
			ddl_WishWorkPlaceArea.DataValueField = "Pid";
			ddl_WishWorkPlaceArea.DataTextField = "cnPlaceName";
			ddl_WishWorkPlaceArea.DataBind();
			dvi.Dispose();
			string ClsId = ddl_WishWorkPlaceArea.SelectedValue.ToString();
			strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + ClsId + " or Parentid=" + ClsId + " Order By Parentid Asc,Orderid Asc";
			SqlDataReader dr = bllDataBse.ReaderRows(strSql);
			while(dr.Read())
			{
				if(ClsId == dr["Pid"].ToString())
				{
					lib_WishWorkPlaceCity.Items.Add(new ListItem(dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
				}
				else
				{
					lib_WishWorkPlaceCity.Items.Add(new ListItem("- " + dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
				}
			}
			dr.Close();
		}
		#endregion
		#region 返回期望工作地点数据
		/// <summary>
		/// Same output format as Xml_Return_WishJob, built from bst_System_Place: "Pid|name", then
		/// ",Pid|- name" for each child.
		/// </summary>
		private void Xml_Return_WishWorkPlace(string ClsId)
		{
			string strText = "";
			long ClsNum;
			if(!long.TryParse(ClsId, out ClsNum))
			{
				Response.Write(strText);
				Response.End();
				return;
			}
			string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + ClsId + " or Parentid=" + ClsId + " Order By Parentid Asc,Orderid Asc";
			DataSet dsRules = new DataSet();
			dsRules = bllDataBse.ReaderDataSet(strSql);
			if(dsRules.Tables[0].Rows.Count != 0)
			{//主分类Id|主分类名字,子分类Id|- 子分类名字
				strText = strText + "," + dsRules.Tables[0].Rows[0][0].ToString() + "|" + dsRules.Tables[0].Rows[0][1].ToString();
				for(int i = 1;i < dsRules.Tables[0].Rows.Count;i++)
				{
					strText = strText + "," + dsRules.Tables[0].Rows[i][0].ToString() + "|- " + dsRules.Tables[0].Rows[i][1].ToString();
				}
				strText = strText.Substring(1);
			}
			Response.Write(strText);
			Response.End();
		}
		#endregion
		#region 提交
		/// <summary>
		/// Advid and Perid default to "0" unless the request gives numeric values. PrevUrl defaults
		/// to this page's own path and is replaced only when IsPlainLocalUrl accepts the supplied
		/// value.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string Advid = "0";
			string ReturnValue;
			string Perid = "0";
			string Username = "";
			string PrevUrl = Request.CurrentExecutionFilePath.ToString();
			if((Request.Params["Perid"] != null) && (bll.IsNumeric(Request.Params["Perid"].ToString())))
			{
				Perid = bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if((Request.Params["Advid"] != null) && (bll.IsNumeric(Request.Params["Advid"].ToString())))
			{
				Advid = bll.ReplaceString(Request.Params["Advid"].ToString());
			}
			if(Request.Params["Username"] != null)
			{
				Username = bll.ReplaceString(Request.Params["Username"].ToString());
			}
			if(Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString()))
			{
				PrevUrl = bll.ReplaceString(Request.Params["PrevUrl"].ToString());
			}
			string WorkYears = bll.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
			// The pipe-terminated selection strings are read from the hidden fields, not from the
			// list boxes.
			string WishTrade = bll.ReplaceString(hid_WishTrade.Value.ToString());
			string WishJob = bll.ReplaceString(hid_WishJob.Value.ToString());
			string WishWorkPlace = bll.ReplaceString(hid_WishWorkPlace.Value.ToString());
			string WishPayType = bll.ReplaceString(ddl_WishPayType.SelectedValue.ToString());
			string WishPayCurrency = bll.ReplaceString(ddl_WishPayCurrency.SelectedValue.ToString());
			string WishPay = bll.ReplaceString(txt_WishPay.Text.ToString());
			string WishConsult;
			// The four description fields go through ReplaceRichString, while all other values go
			// through ReplaceString.
			string EduDesc = bll.ReplaceRichString(txt_EduDesc.Text.ToString());
			string WorkDesc = bll.ReplaceRichString(txt_WorkDesc.Text.ToString());
			string Achievement = bll.ReplaceRichString(txt_Achievement.Text.ToString());
			string Appraise = bll.ReplaceRichString(txt_Appraise.Text.ToString());
			string Flag = bll.ReplaceString(hid_Flag.Value.ToString());
			WishConsult = "0";
			if(chk_WishConsult.Checked)
			{
				WishConsult = "1";
			}
			ReturnValue = bllPerson.Person_Advance_Update(Advid, Perid, Username, WorkYears, WishTrade, WishJob, WishWorkPlace, WishPayType, WishPayCurrency, WishPay, WishConsult, EduDesc, WorkDesc, Achievement, Appraise, Flag);
			// A result of "0" counts as failure. Any other result builds the static page for Advid
			// and then redirects.
			if(ReturnValue != "0")
			{/*生成静态*/
				string s = "";
				s = bllPerson.Build_HtmlAdvacnePerson(Advid);
				// Shows an alert, then sends the browser to PrevUrl by script rather than by
				// server redirect.
				Response.Write("<script>alert('操作成功！');location.href='" + PrevUrl + "';</script>");
			}
			else
			{
				// On failure the page re-renders with the posted values and this message.
				lbl_Error.Text = "<br><br> 保存失败，请检测您填写的数据是否符合标准！";
			}
		}
		#endregion
	}
}
