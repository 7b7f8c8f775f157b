/*
 * Adds one or more resumes to the logged-in company's favourites from request parameters and
 * reports the outcome with a script alert. Page_Load settles the site id from session or from a
 * numeric Subid parameter, storing "0" when neither exists. On first load it shows the site title
 * and runs Add_Resume. Add_Resume takes a comma-separated Resid list, refreshes the date of
 * favourites that already exist and adds the rest; Prev decides whether the alert then steps back
 * in history or closes the window.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	/// <summary>
	/// Com_ToFavorite 简历收藏
	/// </summary>
	public class Com_ToFavorite : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;

		private Publics dsoPub = new Publics();
		private Database dsoData = new Database();
		private CompanyDB dsoDB = new CompanyDB();

		public Com_ToFavorite()
		{
		}

		//Page_Load 事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			pub_Subid="0";
			if (Session["Subid"]!=null) 
				pub_Subid = Session["Subid"].ToString();
			else if (Request.Params["Subid"]!=null && dsoPub.IsNumeric(Request.Params["Subid"].ToString()))
				pub_Subid = dsoPub.ReplaceString(Request.Params["Subid"].ToString());
			// Writing the value back to session keeps the site id, even "0", for later pages.
			Session["Subid"] = pub_Subid;
			
			if (!Page.IsPostBack) 
			{
				//设置标题
				Set_Page_Title();
				
				//简历收藏
				Add_Resume();
			}
		}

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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//设置标题
		private void Set_Page_Title()
		{
			DranoVio.Components.Systems dsoSys = new DranoVio.Components.Systems();
			SqlDataReader dr = dsoSys.System_Parameter_Title(pub_Subid);
			// When the site is flagged closed, the closing text is written and the response ends
			// before any favourite is saved.
			if (dr!=null) 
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

		//简历收藏
		private void Add_Resume()
		{
			string strPrev,strResumeId;
			string strPerid;
			string strSQL;
			string [] aryResumeId;

			strPrev = "1";
			strResumeId="";
			strPerid="0";

			//选择的简历编号列表
			if (Request.Params["Resid"]!=null)
				strResumeId = dsoPub.ReplaceString(Request.Params["Resid"].ToString());

			//设置返回页面风格0弹出窗口1一般窗口
			if (Request.Params["Prev"]!=null) 				
				strPrev = Request.Params["Prev"].ToString();

			// The login redirect carries Resid and Prev so the same favourites request can repeat
			// after signing in; the redirect ends this request.
			if (Session["Comid"]==null || Session["comUsername"]==null) 
				Response.Redirect("../c_Company/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+strResumeId+"&Prev="+strPrev+"");
			string strComId = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();

			if (strResumeId!="") 
			{
				//编号数组
				aryResumeId = strResumeId.Split(',');
				for (int i=0;i<aryResumeId.Length;i++) 
				{
					// Non-numeric entries are skipped, so "12,ab,30" handles only 12 and 30; an id
					// with no resume row is skipped as well.
					if (!dsoPub.IsNumeric(aryResumeId[i]))
						continue;

					//检测是否存在
					strSQL = "Select Perid From [bst_Person_Resume] Where Resid="+aryResumeId[i];
					SqlDataReader dr = dsoData.ReaderRow(strSQL);
					if (dr!=null) 
					{
						strPerid = dr["Perid"].ToString();
						dr.Close();

						strSQL = "Select Mid From [bst_Company_ResumeFavorite] Where Comid="+strComId+" And Perid="+strPerid+" And Resid="+aryResumeId[i];
						// Each company, person and resume has one favourite row: an existing row
						// only gets its UpdateDate refreshed, so repeating the request adds no
						// duplicate.
						if (dsoData.ReaderFlag(strSQL)) 
						{
							//更新收藏日期
							strSQL = "Update [bst_Company_ResumeFavorite] Set UpdateDate=GetDate() Where Comid="+strComId+" And Perid="+strPerid+" And Resid="+aryResumeId[i];
							dsoData.UpdateData(strSQL);
						}
						else
						{
							//新增收藏
							dsoDB.Company_ResumeFavorite_Add(strComId,strUsername,strPerid,aryResumeId[i].ToString());
						}
					}
				}
				
				// The success alert shows whenever the list was non-empty, even if every entry was
				// skipped.
				if (strPrev=="1") 
					Response.Write("<script>alert('收藏成功！');history.back(-1);</script>");
				else
					Response.Write("<script>alert('收藏成功！');window.close();</script>");
			}
			else
			{
				if (strPrev=="1") 
					Response.Write("<script>alert('请选择要收藏的简历！');history.back(-1);</script>");
				else
					Response.Write("<script>alert('请选择要收藏的简历！');window.close();</script>");
			}
		}
	
	}
}
