/*
 * Records a logged-in person's application to the headhunt job given by the Heaid request value,
 * then shows a success alert and goes back. It needs Perid and perUsername in session and an
 * active advanced resume; without them it ends with an alert. A repeat application for the same
 * job and resume is counted again, in both ApplyClick and the job's SendNum, only once 24 hours
 * have passed since the last one.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.c_Headhunt
{
	/// <summary>
	/// Job_Apply 的摘要说明。
	/// </summary>
	public class Job_Apply : System.Web.UI.Page
	{
		Publics bll_Pub = new Publics();
		Database bll_DB = new Database();
		HeadhuntDB bll_HDB=new HeadhuntDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)Function_Init ();
		}

		#region Private Function section
		private void Function_Init()
		{
			string strSql,strMessage;
			// These stay "0" when the request or lookups supply nothing, so a missing or
			// non-numeric Heaid reaches the queries as "0".
			string Heaid = "0";
			string Perid = "0";
			string Advid = "0";

			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Write ("<script>alert('请先登录到网站再申请猎聘职位！');history.back(-1);</script>");
				Response.End ();
			}
			else
			{
				Perid = Session ["Perid"].ToString();
			}

			if(Request.Params ["Heaid"]!=null && bll_Pub.IsNumeric(Request.Params["Heaid"].ToString()))
			{
				Heaid = bll_Pub.ReplaceString(Request.Params["Heaid"].ToString());
			}

			// 判断该人才是否已经注册了高级简历
			strSql="Select Advid From [bst_Person_Advance] Where Flag=1 And Perid=" + Perid;
			// Looks for the person's Flag=1 advanced resume; without one, the script sends the
			// browser to the resume form and Response.End stops here.
			SqlDataReader dr = bll_DB.ReaderRow(strSql);
			if(dr!=null)
			{
				Advid = dr["Advid"].ToString();
				dr.Close();
			}
			else
			{
				Response.Write ("<script>alert('您没有高级人才简历，暂时不能申请猎聘职位！');location.href='../Person/Per_Advance_Add.aspx';</script>");
				Response.End ();
			}

			//判断该简历是否对该职位已经申请过了
			strSql="Select Mid,ApplyDate From [bst_Headhunt_JobApply] Where Heaid=" + Heaid.ToString() + " And Perid=" + Perid.ToString() + " And Advid=" + Advid.ToString();
			dr = bll_DB.ReaderRow(strSql);
			if(dr!=null)
			{
				// For example, after applying at 09:00, a new try at 08:00 the next day is 23
				// hours later and is not counted, while one at 10:00 is; in both cases the success
				// alert below is still written.
				if(Convert.ToDateTime(dr["ApplyDate"].ToString()).AddHours(24)<DateTime.Now)
				{
					//如果当前日期超过了24小时,那么就再次申请就行
					strSql="Update [bst_Headhunt_JobApply] Set ApplyClick=ApplyClick+1,ApplyDate=Getdate() Where Mid=" + dr["Mid"].ToString() + " And Perid=" + Perid.ToString();
					bll_DB.UpdateData(strSql);

					//增加简历申请数量
					strSql="Update [bst_Headhunt_Job] Set SendNum=SendNum+1 Where Heaid=" + Heaid.ToString();
					bll_DB.UpdateData(strSql);
				}

				dr.Close();
				
			}
			else
			{
				//否则初始化申请数据表
				strMessage = bll_HDB.Headhunt_JobApply_Add(Heaid,Perid,Advid);
				//增加简历申请数量
				strSql="Update [bst_Headhunt_Job] Set SendNum=SendNum+1 Where Heaid=" + Heaid.ToString();
				bll_DB.UpdateData(strSql);

			}
			Response.Write ("<script>alert('猎聘职位申请成功！');history.back(-1);</script>");

		}


		#endregion

		#region Web Form Designer generated code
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
	}
}
