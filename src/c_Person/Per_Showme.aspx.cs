/*
 * Shows the logged-in person's self-recommendation status and lets them remove it. On the first
 * request Page_Load checks the session and reads the site parameters, then V_LoadData picks one of
 * three panels from the person's bst_Person_Basic row. The delete button asks for confirmation in
 * the browser, clears the self-recommendation columns and reloads the page.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Person
{
	/// <summary>
	/// 个人自推荐信息页面。
	/// </summary>
	public class Per_Showme : System.Web.UI.Page
	{
		#region 公共变量区域
		public string pub_WebName;   
		/// <summary>
		/// Subid copied from the session, passed to System_Parameter_Title in V_Open.
		/// </summary>
		public string pub_Subid="";
		#endregion

		#region 页面控件
		protected Panel pan_NoShowme;
		protected Panel pan_Showme;
		protected Panel pan_ShowmeNoFlag;
		protected Label lbl_Username;
		protected Label lbl_ShowmeAds;
		protected Label lbl_ShowmeName;
		protected Label lbl_BeginDate;
		protected Label lbl_EndDate;
		protected Button btn_Delete;
		#endregion
		
		#region 类非共享变量
		Publics dll = new Publics();
		Database data = new Database();
		PersonDB persondb = new PersonDB();
		#endregion
		
		#region ASP.NET生成代码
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
		#region 页面运行控件
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing Subid goes to the home page; the rest of Page_Load runs only when it is
			// present.
			if (Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// 在此处放置用户代码以初始化页面
				if (!Page.IsPostBack)
				{
					V_CheckLogin();
					V_Open();
					V_LoadData();
					// The confirm returns false when cancelled, which stops the postback to
					// btn_Delete_Click.
					btn_Delete.Attributes.Add("onclick","return confirm('确认删除您的自推荐信息？');");
				}
			}
		}
		#endregion
		#region 私有方法
		//检测登录状态
		private void V_CheckLogin()
		{
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}

		//系统参数初始化
		private void V_Open()
		{
			Systems sfun = new Systems();
			SqlDataReader dr;
			dr = sfun.System_Parameter_Title(pub_Subid);
			if(dr != null)
			{
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}

		//显示自推荐信息
		private void V_LoadData()
		{
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string Perid = Session["Perid"].ToString();
            string mysql;
            mysql = "Select Perid,Username,ShowmeFlag,ShowmeId,ShowmeAds,ShowmeDate,ShowmeEndDate From [bst_Person_Basic] Where Perid=" + Perid.ToString();
			SqlDataReader drBoss = data.ReaderRow(mysql);
			if (drBoss!=null)
			{
				//显示信息
				string v_shflag = drBoss["ShowmeFlag"].ToString();
				string v_shid = drBoss["ShowmeId"].ToString();
				// ShowmeFlag "1" shows the active details; a flag other than "1" with a ShowmeId
				// set shows pan_ShowmeNoFlag; with neither, pan_NoShowme is shown. Each branch
				// leaves exactly one panel visible.
				if (v_shflag=="1")
				{
					pan_Showme.Visible=true;
					pan_NoShowme.Visible=false;
					pan_ShowmeNoFlag.Visible=false;
					lbl_Username.Text = drBoss["Username"].ToString();
					lbl_ShowmeAds.Text = drBoss["ShowmeAds"].ToString();
					lbl_ShowmeName.Text = persondb.Person_Showme_Name(drBoss["Showmeid"].ToString());
					// Both dates are converted from their string form and shown as short dates.
					lbl_BeginDate.Text = Convert.ToDateTime(drBoss["ShowmeDate"].ToString()).ToShortDateString();
					lbl_EndDate.Text = Convert.ToDateTime(drBoss["ShowmeEndDate"].ToString()).ToShortDateString();
				}
				else if (v_shid != DBNull.Value.ToString())
				{
					pan_Showme.Visible=false;
					pan_NoShowme.Visible=false;
					pan_ShowmeNoFlag.Visible=true;
				}
				else
				{
					pan_Showme.Visible=false;
					pan_NoShowme.Visible=true;
					pan_ShowmeNoFlag.Visible=false;
				}
				//关闭
				drBoss.Close();
			}
		}
		#endregion
		#region 页面按钮类
		//删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string mysql;
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();
			// Sets the flag to 0 and nulls the id, text and dates, which puts the row into the
			// pan_NoShowme state; the redirect reloads the page so V_LoadData shows that state.
			mysql = "Update [bst_Person_Basic] Set ShowmeFlag=0,Showmeid=Null,ShowmeAds=Null,ShowmeDate=Null,ShowmeEndDate=Null Where Perid=" + Perid.ToString() + " And Username='" + Username.Replace("'", "''") + "'";
			data.UpdateData(mysql);
			Response.Redirect("Per_Showme.aspx");
		}
		#endregion
	}
}
