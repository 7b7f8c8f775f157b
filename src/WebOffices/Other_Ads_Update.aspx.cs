/*
 * Serves one form for both creating and editing an ad. Action=update shows the edit panel filled
 * from the bst_Other_Ads row chosen by Mid, and any other request shows the add panel. Access is
 * checked on every request with the same session test and 1401 code as the ad list.
 * btn_Submit_Click and btn_Save_Click read the same fields, pass each through pub.ReplaceString,
 * require both dates to parse and the end to be later than the start, and then call Offices to
 * insert or update. On success a script alert sends the browser to Other_Ads.aspx; on failure the
 * error label of the panel in use is filled.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Other_Ads_Update : System.Web.UI.Page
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

		private Publics pub = new Publics();
		private Offices off = new Offices();
		private Database dtb = new Database();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			ValidateUserCookie();
			if(Page.IsPostBack == false )
			{
				EditPane();
			}
		}

		#region ValidateUserCookie
		/// <summary>
		/// Identical to the ad list's check, including the required 1401 code, so both pages admit
		/// the same users.
		/// </summary>
		private void ValidateUserCookie()
		{
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string userName=Session["SuperName"].ToString();
				string userPwd=Session["SuperCode"].ToString();
				string userSet=Session["SuperSet"].ToString();
				if(off.Security_Manage_Valid(userName,userPwd)== true )
				{
					if(userSet.IndexOf("1401") < 0 )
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
		#endregion
		
		#region 初始化
		/// <summary>
		/// Attaches the private Page_Load to Load; without it the page would neither check access
		/// nor fill the form.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		#endregion

		/// <summary>
		/// Called only on the first request, so on a postback the values the user typed, held in
		/// view state, are not overwritten by the stored row.
		/// </summary>
		private void EditPane()
		{
			string strAct = "";
			string strMid = "0"; 
			if (Request.Params["Action"] != null)
				strAct = Request.Params["Action"].ToString();
			// Mid is used only when numeric; otherwise it stays "0" and the update query selects
			// Mid=0.
			if(Request.Params["Mid"] != null && pub.IsNumeric(Request.Params["Mid"].ToString()))
				strMid = pub.ReplaceString(Request.Params["Mid"].ToString());
			// Only the exact lowercase value "update" selects the edit panel; every other Action
			// value, or none, gives the add panel.
			if(strAct == "update")
			{
				pan_Add.Visible = false;
				pan_Update.Visible = true;
				lbl_Operate.Text = "编辑广告";
				string strSQL = "Select Mid,AdName,Pageid,AdUrl,AdWidth,AdHeight,AdFile,BeginDate,EndDate,Orderid From [bst_Other_Ads] Where Mid=" + strMid.ToString();
				SqlDataReader myReader = dtb.ReaderRow(strSQL); 
				// With no reader the edit panel still shows, but every field stays empty.
				if (myReader != null)
				{
					txt_AdName.Text = myReader["AdName"].ToString();
					// ddl_Pageid must already contain an item with the stored Pageid value for
					// this selection to take.
					ddl_Pageid.SelectedValue = myReader["Pageid"].ToString();
					txt_AdWidth.Text = myReader["AdWidth"].ToString();
					txt_AdHeight.Text = myReader["AdHeight"].ToString();
					// Both dates are cut to the short date form of the current culture, so any
					// time part stored with them is not shown in the form.
					txt_BeginDate.Text = Convert.ToDateTime(myReader["BeginDate"].ToString()).ToShortDateString();
					txt_EndDate.Text = Convert.ToDateTime(myReader["EndDate"].ToString()).ToShortDateString();
					txt_AdUrl.Text = myReader["AdUrl"].ToString();
					txt_AdFile.Text = myReader["AdFile"].ToString();
					txt_Orderid.Text = myReader["Orderid"].ToString();
					// The reader is closed only inside the non-null branch.
					myReader.Close();
				}
			}
			else
			{
				pan_Add.Visible = true;
				pan_Update.Visible = false;
				lbl_Operate.Text = "新增广告";
			}
		}

		/// <summary>
		/// strMid stays "0" and goes to Other_Ads_Add as its last argument; any result other than
		/// "0" counts as success.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strOut;
			string strMid = "0";
			string strAdName = pub.ReplaceString(txt_AdName.Text.ToString());
			string strPageid = pub.ReplaceString(ddl_Pageid.SelectedValue.ToString());
			string strAdUrl = pub.ReplaceString(txt_AdUrl.Text.ToString());
			string strAdWidth = pub.ReplaceString(txt_AdWidth.Text.ToString());
			string strAdHeight = pub.ReplaceString(txt_AdHeight.Text.ToString());
			string strAdFile = pub.ReplaceString(txt_AdFile.Text.ToString());
			string strBeginDate = pub.ReplaceString(txt_BeginDate.Text.ToString());
			string strEndDate = pub.ReplaceString(txt_EndDate.Text.ToString());
			string strOrderid = pub.ReplaceString(txt_Orderid.Text.ToString());
			DateTime dtBegin, dtEnd;
			// Both dates are parsed with the current culture; if either fails nothing is saved and
			// lbl_Error in the add panel shows the message.
			if(!DateTime.TryParse(strBeginDate, out dtBegin) || !DateTime.TryParse(strEndDate, out dtEnd))
			{ lbl_Error.Text = "操作失败！请检测您的数据是否合法"; return; }
			// The end must be strictly later than the start, so equal values are rejected as well.
			// The script alert and history.back return the browser to the filled form.
			if(dtBegin >= dtEnd)
			{ Response.Write("<script>alert('广告截止时间必须大于开始时间！');history.back(-1);</script>"); return; }
			// The cleaned date strings are passed on, not the parsed DateTime values; the parse
			// above only checks them.
			strOut = off.Other_Ads_Add(strAdName,strPageid,strAdUrl,strAdWidth,strAdHeight,strAdFile,strBeginDate,strEndDate,strOrderid,strMid);					
			if(strOut != "0")
				Response.Write("<script>alert('操作成功！');location.href='Other_Ads.aspx';</script>");
			else
				lbl_Error.Text = "操作失败！请检测您的数据是否合法";
		}

		/// <summary>
		/// The postback keeps the page's query string, so Mid is read again here instead of being
		/// stored in the form.
		/// </summary>
		protected void btn_Save_Click(object sender, System.EventArgs e)
		{
			string strOut;
			string strMid = "0"; 
			if(Request.Params["Mid"] != null && pub.IsNumeric(Request.Params["Mid"].ToString()))
				strMid = pub.ReplaceString(Request.Params["Mid"].ToString());
			string strAdName = pub.ReplaceString(txt_AdName.Text.ToString());
			string strPageid = pub.ReplaceString(ddl_Pageid.SelectedValue.ToString());
			string strAdUrl = pub.ReplaceString(txt_AdUrl.Text.ToString());
			string strAdWidth = pub.ReplaceString(txt_AdWidth.Text.ToString());
			string strAdHeight = pub.ReplaceString(txt_AdHeight.Text.ToString());
			string strAdFile = pub.ReplaceString(txt_AdFile.Text.ToString());
			string strBeginDate = pub.ReplaceString(txt_BeginDate.Text.ToString());
			string strEndDate = pub.ReplaceString(txt_EndDate.Text.ToString());
			string strOrderid = pub.ReplaceString(txt_Orderid.Text.ToString());
			DateTime dtBegin, dtEnd;
			// A failed parse writes to lbl_Error2, the label of the edit panel, not lbl_Error.
			if(!DateTime.TryParse(strBeginDate, out dtBegin) || !DateTime.TryParse(strEndDate, out dtEnd))
			{ lbl_Error2.Text = "操作失败！请检测您的数据是否合法"; return; }
			if(dtBegin >= dtEnd)
			{ Response.Write("<script>alert('广告截止时间必须大于开始时间！');history.back(-1);</script>"); return; }
			strOut = off.Other_Ads_Update(strMid,strAdName,strPageid,strAdUrl,strAdWidth,strAdHeight,strAdFile,strBeginDate,strEndDate,strOrderid);					
			// The update counts as successful only when the result is exactly "1", a stricter test
			// than the add path's check against "0".
			if(strOut == "1")
				Response.Write("<script>alert('操作成功！');location.href='Other_Ads.aspx';</script>");
			else
				lbl_Error2.Text = "操作失败！请检测您的数据是否合法";
		}
	}
}
