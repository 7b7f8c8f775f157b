/*
 * Lets a signed-in sub-site operator set the recommend (top) flag, start date and day count of one
 * job row, chosen by the Comid and Jobid query values. Page_Load checks the session and sub-site
 * first. On the first request DataBind reads the row into the form. btn_Submit_Click reads the
 * same two ids again, validates the form, writes the row back, and sends the browser to PrevUrl or
 * back to this page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// 举荐职位操作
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

		public string pub_Subid;
		Publics bll = new Publics();
		Offices bllOffice = new Offices();
		Database bllData = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect with one argument ends the request, so the ToString below is not
			// reached with an empty session.
			if(Session["Subid"]==null)
			{
				Response.Redirect("Login.aspx");
			}
			pub_Subid=Session["Subid"].ToString();
			//判断当前申请人是否已经取得Subid会员网站编号
			Check_Users();
			// The form is filled only on the first request, so the operator's edits are not
			// overwritten before the submit handler reads them.
			if(!this.IsPostBack)
			{
				//加载初始数据
				DataBind();
			}
		}
		#region 判断当前申请人是否已经取得Subid会员网站编号
		private void Check_Users()
		{
			if(Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string sSuperName = Session["SuperName"].ToString();
				string sSubid = Session["Subid"].ToString();
				if(!bllOffice.System_Subweb_Valid(sSuperName,sSubid))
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
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//===============================================================
		//加载页面初始数据
		//===============================================================
		private void DataBind()
		{
			string sql;
			string sComid = "0";
			string sJobid = "0";
			// A missing or non-numeric id stays "0" and is not placed in the query; Jobid is
			// handled the same way.
			if(Request.Params["Comid"]!=null && bll.IsNumeric(Request.Params["Comid"].ToString())) sComid = bll.ReplaceString(Request.Params["Comid"].ToString());
			if(Request.Params["Jobid"]!=null && bll.IsNumeric(Request.Params["Jobid"].ToString())) sJobid = bll.ReplaceString(Request.Params["Jobid"].ToString());
			sql = "Select JobName,TopFlag,TopDate,TopDays From [bst_Company_Job] Where Comid=" + sComid + " And Jobid=" + sJobid.ToString();
			string sFlag,sDate;
			System.Data.SqlClient.SqlDataReader dr=bllData.ReaderRow(sql);
			// When ReaderRow returns null, the controls keep their designer defaults.
			if(dr!=null)
			{
				sFlag = dr["TopFlag"].ToString();
				// A null TopFlag converts to the same text as DBNull.Value, so it leaves the radio
				// list unselected; TopDate below is handled the same way.
				if(sFlag!=System.DBNull.Value.ToString()) rbn_TopFlag.SelectedValue = sFlag;
				lbl_JobName.Text = dr["JobName"].ToString();
				txt_TopDays.Text = dr["TopDays"].ToString();
				sDate = dr["TopDate"].ToString();
				if(sDate!=System.DBNull.Value.ToString()) txt_TopDate.Text = System.Convert.ToDateTime(sDate).ToShortDateString();
				dr.Close();
			}
		}

		//===============================================================
		//确认提交
		//===============================================================
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string sql;
			string sComid = "0";
			string sJobid = "0";
			string prevUrl = Request.CurrentExecutionFilePath.ToString();
			if(Request.Params["Comid"]!=null && bll.IsNumeric(Request.Params["Comid"].ToString())) sComid = bll.ReplaceString(Request.Params["Comid"].ToString());
			if(Request.Params["Jobid"]!=null && bll.IsNumeric(Request.Params["Jobid"].ToString())) sJobid = bll.ReplaceString(Request.Params["Jobid"].ToString());
			if(Request.Params["PrevUrl"]!=null) prevUrl = Request.Params["PrevUrl"].ToString();
			// PrevUrl is kept only when it is a well-formed relative URI that does not begin with
			// "//" and holds no single quote, because it is later placed inside a single-quoted
			// script string; otherwise the page returns to itself.
			if(!Uri.IsWellFormedUriString(prevUrl, UriKind.Relative) || prevUrl.StartsWith("//") || prevUrl.IndexOf('\'') >= 0) prevUrl = Request.CurrentExecutionFilePath.ToString();

			string sTopFlag = bll.ReplaceString(rbn_TopFlag.SelectedValue.ToString());
			string sTopDate = bll.ReplaceString(txt_TopDate.Text.ToString());
			string sTopDays = bll.ReplaceString(txt_TopDays.Text.ToString());
			//排除不合法的操作
			if(sTopDate=="") sTopDate = System.DateTime.Now.ToShortDateString();
			if(sTopDays=="")
			{
				sTopDays = "0";
			}
			//判断是否有填写不完整的信息
			if(sTopFlag=="1")
			{
				if(sTopDate=="")
				{
					Response.Write("<script>alert('请输入开始时间！');history.back(-1);</script>");
					return;
				}
				if(!bll.IsNumeric(sTopDays))
				{
					Response.Write("<script>alert('有效期限只能为数字！');history.back(-1);</script>");
					return;
				}
			}
			if(!bll.IsNumeric(sTopDays))
			{
				Response.Write("<script>alert('有效期限只能为数字！');history.back(-1);</script>");
				return;
			}
			int iTopFlag;
			// Parsing and re-formatting the flag and the date means only an integer and a
			// normalised short date reach the UPDATE text.
			if(!int.TryParse(sTopFlag, out iTopFlag))
			{
				Response.Write("<script>alert('请选择举荐状态！');history.back(-1);</script>");
				return;
			}
			sTopFlag = iTopFlag.ToString();
			System.DateTime dTopDate;
			if(!System.DateTime.TryParse(sTopDate, out dTopDate))
			{
				Response.Write("<script>alert('开始时间格式不正确！');history.back(-1);</script>");
				return;
			}
			sTopDate = dTopDate.ToShortDateString();
			
			//执行操作
			sql = "Update [bst_Company_Job] Set TopFlag=" + sTopFlag + ",TopDate='" + sTopDate + "',TopDays=" + sTopDays + " Where Comid=" + sComid + " And Jobid=" + sJobid.ToString();
			bllData.UpdateData(sql);
			// The alert and the redirect run in the browser after the update has been sent.
			Response.Write("<script>alert('操作成功！');location.href='" + prevUrl + "';</script>");
		}
	}
}
