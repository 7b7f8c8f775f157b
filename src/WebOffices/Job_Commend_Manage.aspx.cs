/*
 * Lets an authorised back-office user view and change the top-placement settings of one job row in
 * bst_Company_Job, chosen by the Comid and Jobid request parameters. On the first GET,
 * Manage_Valid checks the session and then Load_Job fills the form from that row. On submit,
 * btn_Submit_Click repeats the check, normalises the form values and writes them back with one
 * UPDATE. It then sends the browser to PrevUrl if IsLocalUrl accepts it, and otherwise back to
 * this page.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;


namespace DranoVio.WebOffices
{
	/// <summary>
	/// Job_Commend_Manage 的摘要说明。
	/// </summary>
	public class Job_Commend_Manage : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_JobName;
		protected System.Web.UI.WebControls.RadioButtonList rbn_TopFlag;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_TopFlag;
		protected System.Web.UI.WebControls.TextBox txt_TopDate;
		protected System.Web.UI.WebControls.TextBox txt_TopDays;
		protected System.Web.UI.WebControls.Label lbl_Error;

		Publics		IBLL_Publics	=	new Publics();
		Offices		IBLL_Offices	=	new Offices();
		Database	IBLL_Database	=	new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Validation and loading happen only on the first request. A postback keeps the user's
			// edits in the controls, and the submit handler runs its own check.
			if (!Page.IsPostBack)
			{
				/*==> 页面验证与权限管理 <格式:IBLL_Offices.Security_Manage_Valid(Session["SuperName"].ToString(),Session["SuperCode"].ToString())==true+栏位权限 启用;否则==>*/
				Manage_Valid();

				Load_Job();
			}
		}

        #region 页面验证与权限管理
        //页面验证与权限管理
        private void Manage_Valid()
        {
            // All three session keys must be present. If any one is missing, the session is
            // abandoned and the user is sent to Login.aspx.
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string strGroup = Session["SuperName"].ToString();
                string strPwd = Session["SuperCode"].ToString();
                string strCase = Session["SuperSet"].ToString();

                if (IBLL_Offices.Security_Manage_Valid(strGroup, strPwd))
                {
                    // Passing the credential check is not enough: the permission string must also
                    // contain "0600", or the user is sent to the error page with code 9001.
                    if (strCase.IndexOf("0600") < 0)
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

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent hooks Page_Load before base.OnInit runs, so the handler is attached
		/// before the Load event fires.
		/// </summary>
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

		/// <summary>
		/// Accepts only a relative target for the post-submit redirect. It refuses empty input,
		/// quotes, angle brackets, backslashes, control characters and a leading "//". It allows a
		/// colon only after the first '/', '?' or '#'.
		/// </summary>
		private bool IsLocalUrl(string url)
		{
			if (url == null || url.Length == 0)
				return false;
			if (url.IndexOfAny(new char[] { '\'', '"', '<', '>', '\\', '\r', '\n' }) >= 0)
				return false;
			foreach (char c in url)
				if (c < ' ')
					return false;
			if (url.StartsWith("//"))
				return false;
			int colon = url.IndexOf(':');
			int slash = url.IndexOfAny(new char[] { '/', '?', '#' });
			return colon < 0 || (slash >= 0 && slash < colon);
		}

		private void Load_Job()
		{
			string strSQL;
			string strComid		= "0",
				strJobid		= "0";

			// Each ID falls back to "0" unless its parameter is present and numeric.
			if (Request.Params["Comid"] != null && IBLL_Publics.IsNumeric(Request.Params["Comid"].ToString()))
				strComid = IBLL_Publics.ReplaceString(Request.Params["Comid"].ToString());
			
			if (Request.Params["Jobid"] != null && IBLL_Publics.IsNumeric(Request.Params["Jobid"].ToString()))
				strJobid = IBLL_Publics.ReplaceString(Request.Params["Jobid"].ToString());


			strSQL=	"Select JobName,TopFlag,TopDate,TopDays From [bst_Company_Job] Where Comid=" + strComid + " And Jobid=" + strJobid.ToString();

			// Fields are read only when a reader is returned, and that reader is closed at the end
			// of this block.
			SqlDataReader dr = IBLL_Database.ReaderRow(strSQL);
			if (dr != null)
			{
				string strTopFlag,
					strTopDate;

				strTopFlag = dr["TopFlag"].ToString();
				// A NULL TopFlag leaves the radio list at its default selection.
				if (strTopFlag != System.DBNull.Value.ToString())
					rbn_TopFlag.SelectedValue = strTopFlag;

				lbl_JobName.Text = dr["JobName"].ToString();

				txt_TopDays.Text = dr["TopDays"].ToString();

				strTopDate = dr["TopDate"].ToString();
				// A NULL TopDate leaves the box empty. Otherwise the stored value is shown as a
				// short date.
				if (strTopDate != System.DBNull.Value.ToString())
					txt_TopDate.Text = Convert.ToDateTime(strTopDate).ToShortDateString();

				dr.Close();
			}
		}

        protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// The session and permission check runs again here because Page_Load skips it on
			// postbacks.
			Manage_Valid();

			string strSQL;
			string strComid		= "0",
				strJobid		= "0";

            // The default return target is this page's own path. PrevUrl replaces it only after
            // passing IsLocalUrl.
            string strReferralUrl	= Request.CurrentExecutionFilePath.ToString();

			if (Request.Params["Comid"] != null && IBLL_Publics.IsNumeric(Request.Params["Comid"].ToString()))
				strComid = IBLL_Publics.ReplaceString(Request.Params["Comid"].ToString());
			
			if (Request.Params["Jobid"] != null && IBLL_Publics.IsNumeric(Request.Params["Jobid"].ToString()))
				strJobid = IBLL_Publics.ReplaceString(Request.Params["Jobid"].ToString());

            if (Request.Params["PrevUrl"] != null && IsLocalUrl(Request.Params["PrevUrl"].ToString()))
                strReferralUrl = Request.Params["PrevUrl"].ToString();

			string strTopFlag,
				strTopDate,
				strTopDays;

			strTopFlag = IBLL_Publics.ReplaceString(rbn_TopFlag.SelectedValue.ToString());
			strTopDate = IBLL_Publics.ReplaceString(txt_TopDate.Text.ToString());
			strTopDays = IBLL_Publics.ReplaceString(txt_TopDays.Text.ToString());

			// Empty inputs get defaults before validation: the start date becomes today and the
			// days become 0.
			if (strTopDate == "")
				strTopDate = System.DateTime.Now.ToShortDateString();

			if (strTopDays == "")
			{
				strTopDays = "0";
			}

			if (strTopFlag == "1")
			{
				if (strTopDate == "")
				{
					Response.Write("<script>alert('请输入开始时间！');history.back(-1);</script>");
					return;
				}

				// When top placement is on, a non-numeric day count stops the save with an alert
				// and a step back in history.
				if (!IBLL_Publics.IsNumeric(strTopDays))
				{
					Response.Write("<script>alert('有效期限只能为数字！');history.back(-1);</script>");
					return;
				}
			}

			// When top placement is off, a non-numeric day count or flag is set to 0 instead of
			// being rejected.
			if (!IBLL_Publics.IsNumeric(strTopDays))
				strTopDays = "0";

			if (!IBLL_Publics.IsNumeric(strTopFlag))
				strTopFlag = "0";

			DateTime dtmTopDate;
			// A date that parses is rewritten in short-date form, and one that does not parse
			// becomes today.
			if (DateTime.TryParse(strTopDate, out dtmTopDate))
				strTopDate = dtmTopDate.ToShortDateString();
			else
				strTopDate = System.DateTime.Now.ToShortDateString();

			strSQL = "Update [bst_Company_Job] Set TopFlag=" + strTopFlag + 
				",TopDate='" + strTopDate + "',TopDays=" + strTopDays + 
				" Where Comid=" + strComid + " And Jobid=" + strJobid.ToString();
	
			IBLL_Database.UpdateData(strSQL);

			// Confirms with a script alert, then navigates to the return target chosen above.
			Response.Write("<script>alert('操作成功！');location.href='" + strReferralUrl + "';</script>");
		}
	}
}
