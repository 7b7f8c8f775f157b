/*
 * Shows one news item picked by the Newid query value, along with the site name, the category
 * drop-down and the hot and recommended lists. On first load, m_Site checks the site state, then
 * m_Title looks up the item's title and redirects to the error page when no row comes back. When
 * the title is found, m_Title adds one to the item's hit count and binds the full item to
 * lit_Detail before closing its reader. The side lists load last through the shared InfoDB and
 * Database objects.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Info
{
	/// <summary>
	/// Detail 的摘要说明。
	/// </summary>
	public class Campus_Detail : System.Web.UI.Page
	{
		public string pub_WebName; //系统标题
		/// <summary>
		/// Filled by m_Title from the Title column of the requested item.
		/// </summary>
		public string pub_Title; //新闻标题
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_Best;
		protected System.Web.UI.WebControls.DataList lit_Detail;

		Publics bstCommon = new Publics();
		InfoDB infoDB = new InfoDB();
		DranoVio.Components.Database bstDB = new DranoVio.Components.Database();
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Page.IsPostBack == false)
			{
				m_Site();//加载系统标题
				// m_Title runs before the side lists, so a missing item redirects before those
				// queries run.
				m_Title();//加载页标题
				Type_DropDownList();//加载下拉选项
				Info_Hot();//加载热门资讯
				Info_Best();//加载推荐资讯
			}
		}

		#region 加载系统标题
		private void m_Site()
		{
			string Parameterid = "0";
			Systems bstSys = new Systems();
			SqlDataReader rdr = bstSys.System_Parameter_Title(Parameterid);
			if(rdr != null)
			{
				if(rdr["WebState"].ToString()=="False")
				{
					Response.Write(rdr["CloseInfo"].ToString());
					rdr.Close();
					Response.End();
				}
				pub_WebName = rdr["WebName"].ToString() ;
				rdr.Close();
			}
		}
		#endregion


		#region OnInit
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}

		#endregion

		#region 【新闻标题】
		private void m_Title()
		{
			string pub_SQLString;
			string pub_Nid = "0";
            int intID;
            // Newid is used only when it is present, passes IsNumeric and parses as an int after
            // ReplaceString; otherwise the lookup uses "0", e.g. "12a" falls back to "0".
            if (Request.Params["Newid"] != null && bstCommon.IsNumeric(Request.Params["Newid"].ToString()) && int.TryParse(bstCommon.ReplaceString(Request.Params["Newid"].ToString()), out intID))
	           pub_Nid = intID.ToString();

			//Title
			pub_SQLString = "Select Title From [bst_Information_Base] Where Nid="+pub_Nid.ToString();
			SqlDataReader m_rd = bstDB.ReaderRow(pub_SQLString);
			// A null reader means no item row for this id, which takes the redirect branch below.
			if(m_rd != null)
			{
				pub_Title = m_rd["Title"].ToString();
				//首页新闻浏览数
				pub_SQLString = "Update [bst_Information_Base] Set Hits=Hits+1 Where Nid=" + pub_Nid.ToString() ;
				bstDB.UpdateData(pub_SQLString);

				// The detail is bound while the title reader is still open, and the reader is
				// closed only afterwards.
				Information_Detail(pub_Nid);//加载详细内容
				m_rd.Close() ;
			}
			else
			{
				// PrevUrl points the error page back to the campus index page.
				Response.Redirect("../Public/Error.aspx?Param=9001&PrevUrl=../Info/Campus.aspx");
				Response.End();
			}
		}
		#endregion

		#region 【Info 下拉选项】
		private void Type_DropDownList()
		{
			string pub_SQLString;
			string pub_Parentid="1004"; //resources[BllNew.Info.Information.Types]

			pub_SQLString = "Select Mid,TypeName From [bst_Information_Type] Where Parentid="+pub_Parentid+" Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader m_rds=bstDB.ReaderRows(pub_SQLString);
			while(m_rds.Read())
			{
				ddl_Classid.Items.Add(new ListItem(m_rds["TypeName"].ToString(),m_rds["Mid"].ToString()));
			}
			m_rds.Close();
		}
		#endregion

		#region 资讯列表
		private void Info_Hot()
		{
			string pub_Style = "0"; //热门资讯
			string pub_Classid ="1004"; //resources[BllNew.Info.Information.Types]

			System.Data.DataView m_rds=infoDB.Information_Hot(pub_Classid,pub_Style);
			lit_Info_Hot.DataSource = m_rds;
			lit_Info_Hot.DataBind();
			m_rds.Dispose();
		}

		private void Info_Best()
		{
			string pub_Style = "0"; //热门资讯
			string pub_Classid = "1004"; //resources[BllNew.Info.Information.Types]

			System.Data.DataView m_rds=infoDB.Information_Best(pub_Classid,pub_Style);
			lit_Info_Best.DataSource = m_rds;
			lit_Info_Best.DataBind();
			m_rds.Dispose();
		}
		#endregion

		#region 资讯详细
		private void Information_Detail(string pub_Nid)
		{
			// Fetches the full item by the same Nid that was validated in m_Title.
			System.Data.DataView m_rds=infoDB.Information_Detail(pub_Nid);
			lit_Detail.DataSource = m_rds;
			lit_Detail.DataBind();
			m_rds.Dispose();
		}
		#endregion
	}
}
