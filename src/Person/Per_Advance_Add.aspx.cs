/*
 * Serves both as the form where a logged-in person creates an advanced resume and as the endpoint
 * that answers its own dropdown change scripts. A first GET checks the session, loads site
 * settings, fills the trade, job and work-place lists, and wires onchange handlers to the two
 * dropdowns. Any request carrying wishjobid or provinceid is answered by GetJobBox or GetCity,
 * which write an "id|name" list and end the response before Check_Resume runs. btn_Submit_Click
 * saves the form through PersonDB and builds the resume's HTML.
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
using System.Data.SqlTypes;
using System.Web.Mail;
using System.Xml.Xsl;
using Discuz.Config;
using Discuz.Forum;
using Discuz.Common;
using Discuz.Entity;
using DranoVio.Components;

namespace DranoVio.Person
{
	public class Per_Advance_Add : System.Web.UI.Page
	{
		private Publics et = new Publics();
		private Database data = new Database();
		private PersonDB pData = new PersonDB();
		
		/// <summary>
		/// Set by Init_ParameterTitle only on first load, so it stays null on postbacks.
		/// </summary>
		public string pub_WebName;

		protected DropDownList ddl_WorkYears;
		protected RequiredFieldValidator rfv_WorkYears;
		protected ListBox lib_WishTradeBox;
		protected ListBox lib_WishTrade;
		protected RequiredFieldValidator rfv_WishTrade;
		protected DropDownList ddl_WishJob;
		protected ListBox lib_WishJobBox;
		protected ListBox lib_WishJob;
		protected RequiredFieldValidator rfv_WishJob;
		protected DropDownList ddl_WishWorkPlaceArea;
		protected ListBox lib_WishWorkPlaceCity;
		protected ListBox lib_WishWorkPlace;
		protected RequiredFieldValidator rfv_WishWorkPlace;
		protected DropDownList ddl_WishPayType;
		protected DropDownList ddl_WishPayCurrency;
		protected TextBox txt_WishPay;
		protected CheckBox chk_WishConsult;
		protected RegularExpressionValidator rev_WishPay;
		protected TextBox txt_EduDesc;
		protected TextBox txt_WorkDesc;
		protected TextBox txt_Achievement;
		protected TextBox txt_Appraise;
		protected Button btn_Submit;
		protected Label lbl_Error;
		protected HtmlInputHidden hid_WishTrade;
		protected HtmlInputHidden hid_WishJob;
		protected HtmlInputHidden hid_WishWorkPlace;
		protected RequiredFieldValidator rfv_EduDesc;
		protected RequiredFieldValidator rfv_WorkDesc;
		protected RequiredFieldValidator rfv_Achievement;
		protected DataList lit_Account;

		#region 传递参数
		/// <summary>
		/// Returns the area id whose places are requested. A ViewState value wins, then the
		/// request's provinceid (query string, form, cookies or server variables), else empty,
		/// which Page_Load treats as no request.
		/// </summary>
		private string sProvinceid {
			get { //获得参数
				if ((ViewState["provinceid"] != null) && (ViewState["provinceid"].ToString() != "")) {
					return ViewState["provinceid"].ToString();
				} else {
					if ((Request["provinceid"] != null) && (Request["provinceid"].ToString() != "")) {
						return Request["provinceid"];
					} else {
						return "";
					}
				}
			}
			
			set {
				ViewState["provinceid"] = value;
			}			
		}		
		
		/// <summary>
		/// Same lookup as sProvinceid for the job category id; a non-empty result makes Page_Load
		/// answer with GetJobBox instead of rendering the page.
		/// </summary>
		private string sWishJobid {
			get { //获得参数
				if ((ViewState["wishjobid"] != null) && (ViewState["wishjobid"].ToString() != "")) {
					return ViewState["wishjobid"].ToString();
				} else {
					if ((Request["wishjobid"] != null) && (Request["wishjobid"].ToString() != "")) {
						return Request["wishjobid"];
					} else {
						return "";
					}
				}
			}
			
			set {
				ViewState["wishjobid"] = value;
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!Page.IsPostBack) {				
				// Runs before any query, so an anonymous visitor is redirected and
				// Response.Redirect ends the request.
				Check_Right();							
				Init_ParameterTitle();
				Bind_TradeList();
				Bind_JobType();
				ddl_WishJob.Attributes.Add("onchange","XmlPost_WishJobBox(this);");
				Bind_WorkPlaceArea();
				ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");
			}
			
			// Runs on postbacks too. GetJobBox ends the response, so when wishjobid is present
			// nothing below runs and the page itself is not rendered; GetCity does the same for
			// provinceid.
			if (sWishJobid!="") {
				GetJobBox(sWishJobid);
			}
			
			if (sProvinceid!="") {
				GetCity(sProvinceid);
			}

			
			// Kept apart from the first block so that it runs only after the wishjobid and
			// provinceid branches have had their chance to end the response.
			if (!Page.IsPostBack) {				
				Check_Resume();	
			}
			
			

		}

		#region 初始化系统参数设置 传入变量
		/// <summary>
		/// Reads the settings row for parameter id 0. When WebState is "False", CloseInfo replaces
		/// the page and Response.End stops processing; otherwise WebName goes to pub_WebName. A
		/// null reader skips both.
		/// </summary>
		private void Init_ParameterTitle() { 
			int iParaid=0; //系统参数			
			Systems syt=new Systems();
			
			SqlDataReader dr=syt.System_Parameter_Title(iParaid.ToString());
			if (dr!=null) {
				if (dr["WebState"].ToString()=="False") {
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString(); 			
				dr.Close();
			}
		}
		#endregion

		#region 验证用户权限
		private void Check_Right() { 
			if ((Session["Perid"]==null) || (Session["perUsername"]==null)) {
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}
		#endregion

		#region 验证是否填写简历信息 传入变量
		/// <summary>
		/// If a bst_Person_Advance row already exists for this Perid and Username, the method
		/// writes an alert script that sends the browser to Per_Advance.aspx, but the rest of the
		/// page still renders. Otherwise, an empty RealName in bst_Person_Basic redirects to the
		/// basic account page with this page as PrevUrl. A null reader lets the form show.
		/// </summary>
		private void Check_Resume() { 
			if ((Session["Perid"]==null) || (Session["perUsername"]==null)) {
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}			
			
			string strPerid = Session["Perid"].ToString();			
			string strUsername = Session["perUsername"].ToString();
			string strTSQL;			
			SqlDataReader dr;
			
			//判断是否已有简历
			strTSQL="Select Advid From [bst_Person_Advance] Where Perid=" + strPerid + " And Username='" + strUsername.ToString() + "'";
			if (data.ReaderFlag(strTSQL)) {
				Response.Write("<script>alert('您的高级人才简历已经存在！');location.href='Per_Advance.aspx';</script>");	
			} else {//尚无简历，取得真实姓名
				strTSQL="Select RealName From [bst_Person_Basic] Where Perid=" + strPerid + " And Username='" + strUsername.ToString() + "'";
				dr=data.ReaderRow(strTSQL);
				if (dr!=null) {
					if (dr["RealName"].ToString().Length <= 0) {
						dr.Close();
						Response.Redirect("../Person/Per_Account_Basic.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
					} else {
						dr.Close();
					}						
				}				
			}
		}
		#endregion

		#region 期望行业 绑定
		private void Bind_TradeList() { 
			string strTSQL="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr=data.ReaderRows(strTSQL);
			while(dr.Read())
			{
				lib_WishTradeBox.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			}
			dr.Close();			
		}
		#endregion

		#region 期望职能父项 绑定
		/// <summary>
		/// Binds top-level categories (Parentid 0, Jid above 1000) to the dropdown. It then fills
		/// lib_WishJobBox from the first category, because after DataBind the first item is the
		/// selected one.
		/// </summary>
		private void Bind_JobType() { 
			string strTSQL="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			DataView dv=new DataView();
			dv=data.ReaderDataView(strTSQL);

			ddl_WishJob.DataSource=dv;
			ddl_WishJob.DataValueField="Jid";
			ddl_WishJob.DataTextField="cnJobName";
			ddl_WishJob.DataBind();
			dv.Dispose();
			
			string strTemp=ddl_WishJob.SelectedValue.ToString();
			strTSQL="Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + strTemp + " or Parentid=" + strTemp + " Order By Parentid Asc,Orderid Asc";			
			SqlDataReader dr=data.ReaderRows(strTSQL);
			
			while(dr.Read()) 
			{
				// The category's own row is recognised by its Jid matching the selected id; child
				// rows get a "- " prefix, the same marking GetJobBox writes.
				if (strTemp==dr["Jid"].ToString()) {
					lib_WishJobBox.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));
				} else {
					lib_WishJobBox.Items.Add(new ListItem("- " + dr["cnJobName"].ToString(),dr["Jid"].ToString()));
				}
			}
			dr.Close();
		}
		#endregion

		#region 期望职能选择联动 传出代码
		/// <summary>
		/// A non-numeric id is replaced with -1 before it goes into the query. Rows are ordered by
		/// Parentid, so a top-level category's own row (Parentid 0) comes first and stays
		/// unprefixed. For example, 1001 with children 1005 and 1006 gives "1001|A,1005|- B,1006|-
		/// C". With no rows, an empty body is written.
		/// </summary>
		private void GetJobBox(string JobParentid) { 
			string strOption="";			
			if (!et.IsNumeric(JobParentid)) {
				JobParentid="-1";
			}
			string strTSQL="Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + JobParentid + " or Parentid=" + JobParentid + " Order By Parentid Asc,Orderid Asc";
			DataSet ds=new DataSet();
			ds=data.ReaderDataSet(strTSQL);
			if (ds.Tables[0].Rows.Count!=0) 
     		{  
				strOption += "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString() ; 
				for(int i=1;i<ds.Tables[0].Rows.Count;i++)  
    			{        
					strOption += "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString() ;
				}         
				// Drops the comma that was put before the first pair.
				strOption=strOption.Substring(1);
			}
			Response.Write(strOption);
			Response.End();		
		}
		#endregion

		#region 期望工作地点 绑定
		/// <summary>
		/// Same pattern as Bind_JobType, applied to bst_System_Place, with lib_WishWorkPlaceCity as
		/// the list box.
		/// </summary>
		private void Bind_WorkPlaceArea() { 
			string strTSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			DataView dv=new DataView();
			dv=data.ReaderDataView(strTSQL);

			ddl_WishWorkPlaceArea.DataSource=dv;
			ddl_WishWorkPlaceArea.DataValueField="Pid";
			ddl_WishWorkPlaceArea.DataTextField="cnPlaceName";
			ddl_WishWorkPlaceArea.DataBind();
			dv.Dispose();
			
			string strTemp=ddl_WishWorkPlaceArea.SelectedValue.ToString();
			strTSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + strTemp + " or Parentid=" + strTemp + " Order By Parentid Asc,Orderid Asc";			
			SqlDataReader dr=data.ReaderRows(strTSQL);
			
			while(dr.Read()) 
			{
				if (strTemp==dr["Pid"].ToString()) {
					lib_WishWorkPlaceCity.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
				} else {
					lib_WishWorkPlaceCity.Items.Add(new ListItem("- " + dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
				}
			}
			dr.Close();
		}
		#endregion

		#region 期望工作地点选择联动 传出代码
		/// <summary>
		/// Place counterpart of GetJobBox, with the same -1 fallback, ordering and "id|name"
		/// output.
		/// </summary>
		private void GetCity(string AreaParentid) { 
			string strOption="";			
			if (!et.IsNumeric(AreaParentid)) {
				AreaParentid="-1";
			}
			string strTSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + AreaParentid + " or Parentid=" + AreaParentid + " Order By Parentid Asc,Orderid Asc";
			DataSet ds=new DataSet();
			ds=data.ReaderDataSet(strTSQL);
			if (ds.Tables[0].Rows.Count!=0) 
     		{  
				strOption += "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString() ; 
				for(int i=1;i<ds.Tables[0].Rows.Count;i++)  
    			{        
					strOption += "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString() ;
				}         
				strOption=strOption.Substring(1);
			}
			Response.Write(strOption);
			Response.End();		
		}
		#endregion

		#region 保存简历 传入变量
		/// <summary>
		/// Rechecks the session because a postback can arrive after it expired.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{			
			//判断Session
			if ((Session["Perid"]==null) || (Session["perUsername"]==null)) {
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
			
			//传递变量			
			string strPerid = Session["Perid"].ToString();			
			string strUsername = Session["perUsername"].ToString();		
			string strWorkYears=et.ReplaceString(ddl_WorkYears.SelectedValue.ToString());			
			// Trade, job and work place come from hidden inputs; the list boxes' selections are
			// not read.
			string strWishTrade=et.ReplaceString(hid_WishTrade.Value.ToString());
			string strWishJob=et.ReplaceString(hid_WishJob.Value.ToString());
			string strWishWorkPlace=et.ReplaceString(hid_WishWorkPlace.Value.ToString());
			string strWishPayType=et.ReplaceString(ddl_WishPayType.SelectedValue.ToString());
			string strWishPayCurrency=et.ReplaceString(ddl_WishPayCurrency.SelectedValue.ToString());
			string strWishPay=et.ReplaceString(txt_WishPay.Text.ToString());
			string strWishConsult="0";
			string strResult;			
			// The four free-text descriptions go through ReplaceRichString, while the single-line
			// fields go through ReplaceString.
			string strEduDesc=et.ReplaceRichString(txt_EduDesc.Text.ToString());
			string strWorkDesc=et.ReplaceRichString(txt_WorkDesc.Text.ToString());
			string strAchievement=et.ReplaceRichString(txt_Achievement.Text.ToString());
			string strAppraise=et.ReplaceRichString(txt_Appraise.Text.ToString());
			if (chk_WishConsult.Checked == true) {
				strWishConsult="1";
			}
			
			//执行操作
			strResult = pData.Person_Advance_Add(strPerid,strUsername,strWorkYears,strWishTrade,strWishJob,strWishWorkPlace,strWishPayType,strWishPayCurrency,strWishPay,strWishConsult,strEduDesc,strWorkDesc,strAchievement,strAppraise);
						
			// Person_Advance_Add returns "0" on failure. Any other value is passed to
			// Build_HtmlAdvacnePerson, and an alert script then sends the browser to
			// Per_Advance.aspx.
			if (strResult!="0") {	
				//生成最新版简历
				string strBuildResult = pData.Build_HtmlAdvacnePerson(strResult);
				Response.Write("<script>alert('操作成功！');location.href='Per_Advance.aspx';</script>");
			} else {//简历保存不成功				
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
			}		
			
		}
		#endregion
	}
}
