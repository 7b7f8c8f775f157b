/*
 * Lets a signed-in person submit a self-recommendation listing for review. On first load it checks
 * the session, then reads site settings and stops with the closing message if the site is closed.
 * It then checks that no active listing exists, that a real name is on file and that a visible
 * resume exists, and fills the package dropdown. On submit it reads the session again and uses the
 * chosen package's term to work out an end date. It then writes the listing into the person's
 * basic record with flag 0 and alerts that review is pending.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;
/// <summary>
/// 功能：个人自荐-发布
/// </summary>
namespace DranoVio.Person
{
	public class Per_Showme_Add : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by Web_Status from the site settings, and public so the page markup can print it.
		/// </summary>
		public string pub_WebName;
		protected System.Web.UI.WebControls.TextBox txt_Realname;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Realname;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Username;
		protected System.Web.UI.WebControls.TextBox txt_ShowmeAds;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ShowmeAds;
		protected System.Web.UI.WebControls.DropDownList ddl_Showmeid;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Showmeid;
		protected System.Web.UI.WebControls.Label lbl_Error;
		Publics Pub = new Publics();
		Database Data = new Database();
		private void Page_Load(Object sender, EventArgs e)
		{
			// All checks and binding run only on the first request; on postback the dropdown keeps
			// its items through view state, and btn_Submit_Click checks the session itself.
			if (!Page.IsPostBack)
			{
				// Runs before Page_Load_Validate, because that method reads both session values
				// with ToString and needs them present.
				Page_Validate();
				Web_Status();
				Page_Load_Validate();
				DDL_Showme();
			}
		}
		private void Page_Validate()
		{
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{
				// Response.Redirect with only a URL ends the response, so nothing after it runs;
				// the current path goes along as Prevurl.
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}
		private void Web_Status()
		{
			int Sign = 0;
			Systems Sys = new Systems();
			// A null reader skips the site check entirely and leaves pub_WebName null.
			SqlDataReader dr = Sys.System_Parameter_Title(Sign.ToString());
			if (dr != null)
			{
				// WebState is compared as the text "False"; the reader is closed before
				// Response.End because End stops the request at once.
				if (dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		///<summary>
		///	设计器支持所需的方法 - 不要使用代码编辑器修改
		///	此方法的内容。
		///</summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <Summary>
		/// 页面载入时所作的验证
		/// </Summary>
		private void Page_Load_Validate()
		{
			//判断权限
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
			//变量
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();
			lbl_Username.Text = Username;
			//判断个性信息是否已经存在
			string strSql = "Select Perid From [bst_Person_Basic] Where ShowmeFlag=1 And Perid=" + Perid.ToString();
			// A true result from ReaderFlag means the person already has a listing with
			// ShowmeFlag=1. Response.Write does not end the request, so DDL_Showme still runs
			// after this alert.
			if (Data.ReaderFlag(strSql))
			{
				Response.Write("<script>alert('您的自荐信息已经存在！');location.href='Per_Showme.aspx';</script>");
			}
			else
			{
				//判断基本资料是否已填写
				strSql = "Select RealName From [bst_Person_Basic] Where Perid=" + Perid.ToString();
				// If no basic row is found, dr1 is null and the code moves straight on to the
				// resume check.
				SqlDataReader dr1 = Data.ReaderRow(strSql);
				if (dr1 != null)
				{
					if (dr1["RealName"].ToString().Length <= 0)
					{
						Response.Write("<script>alert('请先填写您的基本信息后再进行自荐！');location.href='../Person/Per_Account_Basic.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "';</script>");
						// Returning here skips the resume check, so only one alert script is
						// written.
						return;
					}
					else
					{
						dr1.Close();
					}
				}
				//判断是否至少有一份简历存在
				strSql = "Select Top 1 Resid,Perid,Username From [bst_Person_Resume] Where VisitState=1 And Perid=" + Perid.ToString() + " Order By UpdateDate Desc";
				// Only resumes with VisitState=1 count; Top 1 and the ordering just pick the
				// newest one.
				if (!Data.ReaderFlag(strSql))
				{
					Response.Write("<script>alert('请先创建和完善您的简历后再进行自荐！');location.href='../Resume/';</script>");
				}
			}
		}
		/// <Summary>
		/// 绑定套餐名称
		/// </Summary>
		private void DDL_Showme()
		{
			string strSql = "Select Sid,ServiceName From [bst_Person_Showme] Order by Sid Asc";
			SqlDataReader dr = Data.ReaderRows(strSql);
			while (dr.Read())
			{
				// Each package's Sid becomes the item value that btn_Submit_Click reads back as
				// Showmeid.
				ddl_Showmeid.Items.Add(new ListItem(dr["ServiceName"].ToString(), dr["Sid"].ToString()));
			}
			dr.Close();
		}

		//提交
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();

			// The ad text is passed through ReplaceString before it is placed inside the quoted
			// SQL value.
			string ShowmeAds = Pub.ReplaceString(txt_ShowmeAds.Text.ToString());
			string Showmeid = Pub.ReplaceString(ddl_Showmeid.SelectedValue.ToString());
			// A non-numeric selection returns silently, with no message and no update.
			if (!Pub.IsNumeric(Showmeid))
			{
				return;
			}
			string Sql;
			//写入新信息
			Sql = "Select TermUnit,Terms From [bst_Person_Showme] Where Sid=" + Showmeid.ToString();
			SqlDataReader reader = Data.ReaderRow(Sql);
			string TermUnit, Terms;
			// Fallback dates apply when the package row is missing: today and one month ahead,
			// both in the current culture's short date format.
			string ShowmeDate = DateTime.Now.Date.ToShortDateString();
			string ShowmeEndDate = DateTime.Now.AddMonths(1).ToShortDateString();
			if (reader != null)
			{
				TermUnit = reader["TermUnit"].ToString();
				Terms = reader["Terms"].ToString();
				ShowmeDate = DateTime.Now.Date.ToShortDateString();
				// The end date comes from Public_ToDate using the package's unit and count; Terms
				// must convert to Int32.
				ShowmeEndDate = Pub.Public_ToDate(TermUnit, Convert.ToInt32(Terms));
				reader.Close();
			}
			//更新基本信息
			Sql = "Update [bst_Person_Basic] Set ShowmeFlag=0,Showmeid=" + Showmeid + ",ShowmeAds='" + ShowmeAds + "',ShowmeDate='" + ShowmeDate + "',ShowmeEndDate='" + ShowmeEndDate + "' Where Perid=" + Perid.ToString() + " And Username='" + Username.Replace("'", "''") + "'";
			Data.UpdateData(Sql);
			Response.Write("<script>alert('您的自荐信息已成功提交到网站，请等待审核！');location.href='Per_Showme.aspx';</script>");
		}

	}//Class_End
}//Namespace_End
