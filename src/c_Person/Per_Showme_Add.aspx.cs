/*
 * Lets a logged-in person apply for a self-recommendation listing. The first, non-postback load
 * needs Subid in the session. It then checks the person's session login and reads the site
 * parameters, writing the closing notice and ending the response when the site is switched off.
 * Next it checks eligibility and fills the service list. To be eligible a person must have no
 * basic row already flagged ShowmeFlag=1, a non-empty real name and at least one resume with
 * VisitState=1. Submitting reads the chosen service's term to get an end date, then writes the
 * text, service id and dates to the person's basic row with ShowmeFlag=0.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Person {
	public class Per_Showme_Add : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		protected TextBox txt_Realname;
		protected RequiredFieldValidator rfv_Realname;
		protected Button btn_Submit;
		protected Label lbl_Username;
		protected TextBox txt_ShowmeAds;
		protected RequiredFieldValidator rfv_ShowmeAds;
		protected DropDownList ddl_Showmeid;
		protected RequiredFieldValidator rfv_Showmeid;
		protected Label lbl_Error;
		private Publics bll = new Publics();
		private Database dal = new Database();
		/// <summary>
		/// Without Subid there is no site context, so the visitor goes to the home page;
		/// Response.Redirect ends the request, so nothing below it runs. On postbacks only
		/// pub_Subid is refreshed.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null) {
				Response.Redirect("../Index.aspx");
			}
			else {
				pub_Subid = Session["Subid"].ToString();
				if (!(this.Page.IsPostBack)) {
					Check_Login();
					Read_Parameter();
					Check_user();
					Read_Showme_all();
				}
			}
		}

		/// <summary>
		/// Visitors missing Perid or perUsername go to the login page, with this page's path passed
		/// as Prevurl.
		/// </summary>
		void Check_Login() {
			//--在用户没有正常登录进来的时候，让用户重新登录--//
			if (Session["Perid"]==null || Session["perUsername"]==null) {
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
		}
		//读取系统参数
		private void Read_Parameter()
		{
			DranoVio.Components.Systems bll = new DranoVio.Components.Systems();
			SqlDataReader dr=bll.System_Parameter_Title(pub_Subid);
			if ((dr!=null))
			{
				// WebState reads "False" when the site is closed; the closing notice is written,
				// and Response.End stops the page before WebName is read.
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				//网站名称
				pub_WebName=dr["WebName"].ToString();
				dr.Close();
			}
		}
		/// <summary>
		/// Failures write alert scripts instead of redirecting, so the server finishes the request
		/// and the browser navigates when it runs the script. The checks are chained so that at
		/// most one alert is written.
		/// </summary>
		private void Check_user() {
			if (Session["Perid"]==null || Session["perUsername"]==null) {
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string sql;
			string Perid = Session["Perid"].ToString();
			string perUsername = Session["perUsername"].ToString();
			//--读取用户信息
			lbl_Username.Text = perUsername;
			//--判断是否已申请自荐信息
			sql="Select Perid From [bst_Person_Basic] Where ShowmeFlag=1 And Perid="+Perid;
			if (dal.ReaderFlag(sql)) {
				Response.Write("<script>alert('您的自荐信息已经存在！');location.href='Per_Showme.aspx';</script>");
			}
			else {
				//--判断是否已填写基本信息
				sql = "Select RealName From [bst_Person_Basic] Where Perid="+Perid.ToString();
				SqlDataReader dr = dal.ReaderRow(sql);
				if (dr != null) {
					// An empty RealName sends the person to the basic-info page with this path as
					// PrevUrl; the return skips the resume check.
					if (dr["RealName"].ToString().Length<=0) {
						dr.Close();
						Response.Write("<script>alert('请先填写您的基本信息后再进行自荐！');location.href='../c_Person/Per_Account_Basic.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"';</script>");
						return;
					}
					dr.Close();
				}
				//--判断是否已创建简历
				sql = "Select Top 1 Resid,Perid,Username From [bst_Person_Resume] Where VisitState=1 And Perid="+Perid.ToString()+" Order By UpdateDate Desc";
				if (!dal.ReaderFlag(sql)) {
					Response.Write("<script>alert('请先创建和完善您的简历后再进行自荐！');location.href='../c_Resume/';</script>");
				}
			}
		}
		/// <summary>
		/// Each service row becomes a list item that shows ServiceName and carries Sid as its
		/// value, in ascending Sid order; the submit handler reads that value back as the service
		/// id.
		/// </summary>
		private void Read_Showme_all()
		{
			string sql = "Select Sid,ServiceName From [bst_Person_Showme] Order by Sid Asc";
			SqlDataReader dr = dal.ReaderRows(sql);
			while(dr.Read()) {
				ddl_Showmeid.Items.Add(new ListItem(dr["ServiceName"].ToString(),dr["Sid"].ToString()));
			}
			dr.Close();
		}
		protected void btn_Submit_Click(Object sender, EventArgs e)
		{
			// The session check is repeated because a postback can arrive after the session has
			// ended.
			if (Session["Perid"]==null || Session["perUsername"]==null) {
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string sql;
			string Perid = Session["Perid"].ToString();
			string perUsername = Session["perUsername"].ToString();
			//--自荐语
			string ShowmeAds = bll.ReplaceString(txt_ShowmeAds.Text.ToString()); 
			//--自荐时间
			string Showmeid = Convert.ToInt32(ddl_Showmeid.SelectedValue.ToString()).ToString();
			string Per_Format,Pre_Terms;
			// These defaults (today, and today plus one month) are kept when no service row
			// matches the chosen Sid.
			string ShowmeDate = DateTime.Now.Date.ToShortDateString();
			string ShowmeEndDate = DateTime.Now.AddMonths(1).ToShortDateString();
			//--根据传来的自荐服务项目得到自荐的服务时间
			sql="Select TermUnit,Terms From [bst_Person_Showme] Where Sid="+Showmeid.ToString();
			SqlDataReader dr = dal.ReaderRow(sql);
			if (dr!=null)
			{
				Per_Format=dr["TermUnit"].ToString();
				Pre_Terms=dr["Terms"].ToString();
				ShowmeDate=DateTime.Now.Date.ToShortDateString();
				// Public_ToDate gets the service's TermUnit and Terms as an integer;
				// Convert.ToInt32 throws when Terms is not numeric.
				ShowmeEndDate=bll.Public_ToDate(Per_Format,Convert.ToInt32(Pre_Terms));
				dr.Close();
			}
			// ShowmeFlag=0 is not the value Check_user looks for, so the person can submit again
			// until the flag becomes 1. The Where clause also matches the session username, with
			// its quotes doubled for the SQL literal.
			sql = "Update [bst_Person_Basic] Set ShowmeFlag=0,Showmeid="+Showmeid+",ShowmeAds='"+ShowmeAds+"',ShowmeDate='"+ShowmeDate+"',ShowmeEndDate='"+ShowmeEndDate+"' Where Perid="+Perid.ToString()+" And Username='"+perUsername.Replace("'","''")+"'";
			dal.UpdateData(sql);
			Response.Write("<script>alert('您的自荐信息已成功提交到网站，请等待审核！');location.href='Per_Showme.aspx';</script>");
		}	
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load+=new System.EventHandler(this.Page_Load);			
		}
	}
}
