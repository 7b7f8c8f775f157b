/*
 * Adds or edits one advertisement row in bst_Other_Ads for the sub-site whose id is held in
 * Session["Subid"]. Each request checks the session, and then Page_Valid checks SuperName and
 * Subid through offices.System_Subweb_Valid. On the first GET, LoadPageProperty reads Action and
 * Mid from the request and shows either the add panel or the update panel, filling the fields when
 * editing. btn_Submit_Click inserts through offices.Other_Ads_Add. btn_Save_Click first checks
 * that the ad belongs to this sub-site with Ads_OwnSite and then updates it through
 * offices.Other_Ads_Update. Both handlers pass every field through publics.ReplaceString and
 * require the begin date to be earlier than the end date.
 */
namespace DranoVio.c_WOffices
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using DranoVio.Components;
    using System.Data.SqlClient;

    public class Other_Ads_Update: System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_AdName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_AdName;
		protected System.Web.UI.WebControls.DropDownList ddl_Pageid;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Pageid;
		protected System.Web.UI.WebControls.TextBox txt_AdWidth;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_AdWidth;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_AdWidth;
		protected System.Web.UI.WebControls.TextBox txt_AdHeight;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_AdHeight;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_AdHeight;
		protected System.Web.UI.WebControls.TextBox txt_BeginDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginDate;
		protected System.Web.UI.WebControls.TextBox txt_EndDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_EndDate;
		protected System.Web.UI.WebControls.TextBox txt_AdUrl;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_AdUrl;
		protected System.Web.UI.WebControls.TextBox txt_AdFile;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_AdFile;
		protected System.Web.UI.WebControls.TextBox txt_Orderid;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Orderid;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Save;
		protected System.Web.UI.WebControls.Panel pan_Update;
		/// <summary>
		/// Copied from Session["Subid"] in Page_Load on every request, so the click handlers and
		/// Ads_OwnSite can read it during postbacks as well.
		/// </summary>
		public string pub_Subid;
		Publics publics = new Publics();
		Offices offices = new Offices();
		Database database = new Database();

		#region  Web 窗体设计器生成的代码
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
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"] == null)
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			Page_Valid();
			// Fields are filled only on the first request. On a postback the user's edits arrive
			// through view state and form data, and refilling from the database would overwrite
			// them before the click handler runs.
			if(!Page.IsPostBack)
			{
				LoadPageProperty();				
			}
		}
		
		// 加盟(合作)会员权限验证
		private void Page_Valid()
		{
			// Both session values must be present and accepted by System_Subweb_Valid. Otherwise
			// the browser is sent to Login.aspx.
			if(Session["SuperName"] != null && Session["Subid"]!= null)
			{
				string rName = Session["SuperName"].ToString();
				string rSubid = Session["Subid"].ToString();
				if(!offices.System_Subweb_Valid(rName,rSubid))
					Response.Redirect("Login.aspx");	
				else
				{}
			}
			else
				Response.Redirect("Login.aspx");	
		}
		
		// 加载页面属性
		private void LoadPageProperty()
		{
			// rMid stays "0" when Mid is missing or fails publics.IsNumeric, so the later query
			// always gets some number.
			string rAction="",rMid="0";			
			if(Request.Params["Action"] != null)
				rAction=Request.Params["Action"].ToString();
			if(Request.Params["Mid"] != null)
			{
				if(publics.IsNumeric(Request.Params["Mid"].ToString()))
					rMid=publics.ReplaceString(Request.Params["Mid"].ToString());
			}
			// Only the exact value "update" selects edit mode. A missing or different Action shows
			// the add panel.
			if(rAction=="update")
			{
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text="编辑广告";					
				// If the requested ad is not owned by this sub-site, the lookup is switched to Mid
				// 0 instead of the requested record.
				if(!Ads_OwnSite(rMid))
					rMid="0";
				string Sql="Select Mid,AdName,Pageid,AdUrl,AdWidth,AdHeight,AdFile,BeginDate,EndDate,Orderid From [bst_Other_Ads] Where Mid="+rMid.ToString();
				SqlDataReader myReader=database.ReaderRow(Sql);
				// When the reader is null, the fields stay empty and the edit panel is shown
				// blank.
				if(myReader!=null)
				{
					// 获取广告的属性值
					txt_AdName.Text=myReader["AdName"].ToString();
					// The stored Pageid has to match one of the drop-down's item values for
					// SelectedValue to accept it.
					ddl_Pageid.SelectedValue=myReader["Pageid"].ToString();
					txt_AdWidth.Text=myReader["AdWidth"].ToString();
					txt_AdHeight.Text=myReader["AdHeight"].ToString();
					// The stored value is parsed and reformatted with ToShortDateString, so any
					// time-of-day part is dropped. The text follows the server culture's short
					// date pattern, which the later DateTime.TryParse reads back.
					txt_BeginDate.Text=Convert.ToDateTime(myReader["BeginDate"].ToString()).ToShortDateString();
					txt_EndDate.Text=Convert.ToDateTime(myReader["EndDate"].ToString()).ToShortDateString();
					txt_AdUrl.Text=myReader["AdUrl"].ToString();
					txt_AdFile.Text=myReader["AdFile"].ToString();					
					txt_Orderid.Text=myReader["Orderid"].ToString();					
					myReader.Close();
				}
			}
			else
			{
				pan_Add.Visible=true;
				pan_Update.Visible=false;	
				lbl_Operate.Text="新增广告";
			}
		}

		// 增加广告
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Reads the form, rejects unparseable or out-of-order dates, and then inserts under
			// the current sub-site id.
			string rErr;
			string rSubid=pub_Subid;
			string rAdName=publics.ReplaceString(txt_AdName.Text.ToString());
			string rPageid=publics.ReplaceString(ddl_Pageid.SelectedValue.ToString());
			string rAdUrl=publics.ReplaceString(txt_AdUrl.Text.ToString());
			string rAdWidth=publics.ReplaceString(txt_AdWidth.Text.ToString());
			string rAdHeight=publics.ReplaceString(txt_AdHeight.Text.ToString());
			string rAdFile=publics.ReplaceString(txt_AdFile.Text.ToString());
			string rBeginDate=publics.ReplaceString(txt_BeginDate.Text.ToString());
			string rEndDate=publics.ReplaceString(txt_EndDate.Text.ToString());
			string rOrderid=publics.ReplaceString(txt_Orderid.Text.ToString());
			DateTime dtBegin, dtEnd;
			// Because || short-circuits, dtEnd is only parsed when the begin date parsed. Either
			// failure returns before the comparison below.
			if(!DateTime.TryParse(rBeginDate, out dtBegin) || !DateTime.TryParse(rEndDate, out dtEnd))
			{
				lbl_Error.Text="操作失败！请检测您的数据是否合法";
				return;
			}
			// Equal dates are rejected too, so the end must be strictly later. For example, begin
			// and end on the same day give dtBegin == dtEnd and the alert.
			if(dtBegin>=dtEnd)
			{
				Response.Write("<script>alert('广告截止时间必须大于开始时间！');history.back(-1);</script>");
				return;
			}
			// The cleaned strings are passed on, not the parsed DateTime values.
			rErr=offices.Other_Ads_Add(rAdName,rPageid,rAdUrl,rAdWidth,rAdHeight,rAdFile,rBeginDate,rEndDate,rOrderid,rSubid);
			// Any result other than "0" counts as success here. The update path below accepts only
			// "1".
			if(rErr != "0")
				Response.Write("<script>alert('操作成功！');location.href='Other_Ads.aspx';</script>");		
			else
				lbl_Error.Text="操作失败！请检测您的数据是否合法";
		}
		
		// 修改广告
		protected void btn_Save_Click(object sender, System.EventArgs e)
		{
			string rErr;
			// Mid comes from the request, which on a postback still carries the query string of
			// the edit URL. It defaults to "0" as in LoadPageProperty.
			string rMid="0";	
			if(Request.Params["Mid"] != null)
			{
				if(publics.IsNumeric(Request.Params["Mid"].ToString()))
					rMid=publics.ReplaceString(Request.Params["Mid"].ToString());
			}
			string rAdName=publics.ReplaceString(txt_AdName.Text.ToString());
			string rPageid=publics.ReplaceString(ddl_Pageid.SelectedValue.ToString());
			string rAdUrl=publics.ReplaceString(txt_AdUrl.Text.ToString());
			string rAdWidth=publics.ReplaceString(txt_AdWidth.Text.ToString());
			string rAdHeight=publics.ReplaceString(txt_AdHeight.Text.ToString());
			string rAdFile=publics.ReplaceString(txt_AdFile.Text.ToString());
			string rBeginDate=publics.ReplaceString(txt_BeginDate.Text.ToString());
			string rEndDate=publics.ReplaceString(txt_EndDate.Text.ToString());
			string rOrderid=publics.ReplaceString(txt_Orderid.Text.ToString());
			DateTime dtBegin, dtEnd;
			if(!DateTime.TryParse(rBeginDate, out dtBegin) || !DateTime.TryParse(rEndDate, out dtEnd))
			{
				lbl_Error2.Text="操作失败！请检测您的数据是否合法";
				return;
			}
			if(dtBegin>=dtEnd)
			{
				Response.Write("<script>alert('广告截止时间必须大于开始时间！');history.back(-1);</script>");
				return;
			}
			// Ownership is checked after the date checks and before any write, so an ad of another
			// sub-site is never passed to Other_Ads_Update.
			if(!Ads_OwnSite(rMid))
			{
				lbl_Error2.Text="操作失败！请检测您的数据是否合法";
				return;
			}
			rErr=offices.Other_Ads_Update(rMid,rAdName,rPageid,rAdUrl,rAdWidth,rAdHeight,rAdFile,rBeginDate,rEndDate,rOrderid);
			// Only the exact result "1" is treated as success.
			if(rErr == "1")
				Response.Write("<script>alert('操作成功！');location.href='Other_Ads.aspx';</script>");		
			else
				lbl_Error2.Text="操作失败！请检测您的数据是否合法";
		}

		// 广告是否属于本分站
		private bool Ads_OwnSite(string rMid)
		{
			// Counts the rows with this Mid and the current pub_Subid, using SQL parameters, and
			// reports ownership when the count is above zero. The connection is opened and closed
			// inside each call.
			SqlConnection connAds=new SqlConnection(publics.ConnectionString);
			SqlCommand cmdAds=new SqlCommand("Select Count(*) From [bst_Other_Ads] Where Mid=@Mid And Subid=@Subid",connAds);
			cmdAds.Parameters.AddWithValue("@Mid",rMid);
			cmdAds.Parameters.AddWithValue("@Subid",pub_Subid);
			connAds.Open();
			bool blnOwn=Convert.ToInt32(cmdAds.ExecuteScalar())>0;
			connAds.Close();
			return blnOwn;
		}
	}
}
