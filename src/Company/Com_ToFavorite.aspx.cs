/*
 * Adds one or more resumes to the logged-in company's favorites from a comma-separated Resid
 * parameter. It then shows an alert and either steps back in history or closes the window.
 * Everything runs on the first load: BuildTitle reads the site name and BuildBrowse does the
 * saving.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace DranoVio.Company 
{
	public class Com_ToFavorite : System.Web.UI.Page
	{
		public String pub_WebName;
		DranoVio.Components.Publics Cbpub = new DranoVio.Components.Publics();   //公共函数
		DranoVio.Components.Database Cbdata = new DranoVio.Components.Database();   //数据库操作函数
		DranoVio.Components.CompanyDB Cbcom = new DranoVio.Components.CompanyDB();   //企业操作函数

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				BuildTitle();  //获取站点属性
				BuildBrowse(); //获取简历信息
			}
		}

		/// <summary>
		/// A closed site writes its notice and ends the response before any favorite is saved.
		/// </summary>
		private void BuildTitle()
		{
			int strSubid = 0;
			string strWebState;
			
			DranoVio.Components.Systems Cblog = new DranoVio.Components.Systems();
			SqlDataReader dr = Cblog.System_Parameter_Title(strSubid.ToString());
      if (dr != null)
      {
        strWebState = dr["WebState"].ToString();
        if (strWebState == "False")
        {
          Response.Write(dr["CloseInfo"].ToString());
          dr.Close();
          Response.End();
        }
				pub_WebName = dr["WebName"].ToString(); 
        dr.Close();
      }
		}
		
		private void BuildBrowse()
		{
			string strSql;  //SQL语句
		  string strResid = "";
      string strPerid = "0";
      string strComid;
			string strUsername;
			string strPrev = "1";
				
			// A Prev of "1", which is the default, sends the user back with history.back; any
			// other value closes the window.
			if (Request.Params["Resid"] != null)
				strResid = Cbpub.ReplaceString(Request.Params["Resid"].ToString());
      if (Request.Params["Prev"] != null)
				strPrev = Request.Params["Prev"].ToString();
			
			// The login redirect keeps Resid and Prev, so the same request can be repeated after
			// signing in.
			if (Session["Comid"] == null || Session["comUsername"] == null)
			Response.Redirect("../Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid + "&Prev=" + strPrev);	
      strComid = Session["Comid"].ToString();
			strUsername = Session["comUsername"].ToString();
			
			if (strResid != "")
			{
				string[] Tmp;
				// Each id is handled on its own. With Resid "12,abc,15", "abc" is skipped and 12
				// and 15 are saved; an id with no resume row is skipped as well.
				Tmp = strResid.Split(System.Convert.ToChar(","));	
				for(int i=0;i<Tmp.Length;i++)
				{
					if (!Cbpub.IsNumeric(Tmp[i]))
						continue;
					strSql = "Select Perid From [bst_Person_Resume] Where Resid=" + Tmp[i];
					SqlDataReader dr = Cbdata.ReaderRow(strSql);
          if (dr != null)
          {
						strPerid = dr["Perid"].ToString();
						dr.Close();
						strSql = "Select Mid From [bst_Company_ResumeFavorite] Where Comid=" + strComid + " And Perid=" + strPerid + " And Resid=" + Tmp[i];
						// An existing favorite for this company, person and resume only gets its
						// UpdateDate refreshed. A repeated id, whether in the list or on a later
						// visit, therefore adds no second row.
						if (Cbdata.ReaderFlag(strSql))
						{
							strSql = "Update [bst_Company_ResumeFavorite] Set UpdateDate=GetDate() Where Comid=" + strComid + " And Perid=" + strPerid + " And Resid=" + Tmp[i];
							Cbdata.UpdateData(strSql);
						}
						else
							Cbcom.Company_ResumeFavorite_Add(strComid, strUsername, strPerid, Tmp[i].ToString());
					}
				}
				
				// The success alert is shown even when every id was skipped.
				if (strPrev == "1")
					Response.Write("<script>alert('收藏成功！');history.back(-1);</script>");
				else
					Response.Write("<script>alert('收藏成功！');window.close();</script>");
			}
      else
			{
        if (strPrev == "1")
          Response.Write("<script>alert('请选择要收藏的简历！');history.back(-1);</script>");
        else
          Response.Write("<script>alert('请选择要收藏的简历！');window.close();</script>");
      }
		}

		#region Web Form 设计器生成的代码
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
