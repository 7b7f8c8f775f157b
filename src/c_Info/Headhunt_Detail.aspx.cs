/*
 * Shows one information item for the session's site. When the session has no site code, the
 * visitor goes to the index. Otherwise, on the first request, the page checks site status and
 * finds the item named by the Newid query parameter. It counts a hit, binds the item's detail, and
 * fills the category drop-down, hot list and recommended list. A missing or non-numeric Newid
 * falls back to 0, and when no row matches, the visitor is sent to the error page with code 9001
 * and a link back to Headhunt.aspx.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DranoVio.c_Info
{
	public class Headhunt_Detail: System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
        /// <summary>
        /// Title of the requested item; stays null when the lookup fails and the page redirects.
        /// </summary>
        public string pub_Title;
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_Best;
		protected System.Web.UI.WebControls.DataList lit_Detail;

		Components.Publics Bsobj = new  Components.Publics();		
		Components.InfoDB Infoobj = new Components.InfoDB();
		Components.Database Dbobj = new Components.Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
				return;
			}
			pub_Subid = Session["Subid"].ToString();
			
			// 在此处放置用户代码以初始化页面			
			if(!this.Page.IsPostBack)
			{
				// Sys_Para runs before Get_Title, so a closed site stops the response before any
				// hit is counted.
				Sys_Para();
				Get_Title();//相关信息
				Classid_Show();//在用户控件中调用
				Info_Hot();//资讯热点
				Info_Best();//推荐信息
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	#region 公共控件
		#region 系统参数
		/// <summary>
		/// 系统参数
		/// </summary>
		private void Sys_Para()
		{
			Components.Systems SPobj = new Components.Systems();
            System.Data.SqlClient.SqlDataReader dr = SPobj.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}

				pub_WebName=dr["WebName"].ToString();//网站名称

				dr.Close();
			}
		}
		#endregion

		#region 得到相关信息
		private void Get_Title()
		{
			string Sql;
			string param="0";
			// Newid replaces the default "0" only when present and numeric by Bsobj.IsNumeric, and
			// it is passed through Bsobj.ReplaceString before going into the query.
			if(Request.Params["Newid"]!=null && Bsobj.IsNumeric(Request.Params["Newid"].ToString()))
			{
				param= Bsobj.ReplaceString(Request.Params["Newid"].ToString());
			}			
			Sql="Select Title From [bst_Information_Base] Where Nid=" + param.ToString() + "";
            System.Data.SqlClient.SqlDataReader dr = Dbobj.ReaderRow(Sql);
			// A null reader means no item has that Nid, which leads to the error redirect below.
			if(dr!=null)
			{	//以下为数据				
				pub_Title=dr["Title"].ToString();
				//更新点击量
				Sql="Update [bst_Information_Base] Set Hits=Hits+1 Where Nid=" + param.ToString() + "";            
				Dbobj.UpdateData(Sql);
				//调用用户控件信息
				Information_Detail(param);
				
				dr.Close();
			}
			else
			{
				Response.Redirect("../c_Public/Error.aspx?Param=9001&PrevUrl=../c_Info/Headhunt.aspx");
				Response.End();
			}
		}
		#endregion

		#region 信息详细
		private void Information_Detail(string Params)
		{
			// Binds the detail list with the same Nid string that was validated in Get_Title.
			DataView dv = Infoobj.Information_Detail(Params);
			lit_Detail.DataSource = dv;
			lit_Detail.DataBind();
			dv.Dispose();
		}
		#endregion

		#region 受聘信息
		private void Classid_Show()
		{
			string lsParentid="1005";//父类ID
			string Sql; 
			Sql="Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + lsParentid + " Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader dr = Dbobj.ReaderRows(Sql);
			while(dr.Read())
			{
				ddl_Classid.Items.Add(new ListItem(dr["TypeName"].ToString(),dr["Mid"].ToString()));
			}
			dr.Close();	
		}
		#endregion

		#region 资讯热点
		private void Info_Hot()
		{
			string Subid=pub_Subid;//属站点代码   
			string lsParentid="1005";//父类ID
			DataView dv = Infoobj.Information_Hot(lsParentid,Subid);
			lit_Info_Hot.DataSource = dv;
			lit_Info_Hot.DataBind();
			dv.Dispose();
		}
		#endregion 

		#region 推荐信息
		private void Info_Best()
		{
			string Subid=pub_Subid;//属站点代码   
			string lsParentid="1005";//父类ID
			// Recommended items come from category 1005 for this site.
			DataView dv = Infoobj.Information_Best(lsParentid,Subid);
			lit_Info_Best.DataSource = dv;
			lit_Info_Best.DataBind();
			dv.Dispose();
		}
		#endregion
	#endregion

	}
}
