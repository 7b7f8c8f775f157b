/*
 * Shows one information record, picked by the Newid request value, for the channel held in
 * Session["Subid"]. The page is filled only on the first, non-postback request. Page_Load first
 * lets Show_WebState_Title end the response when the site is closed. Show_Detail then reads the
 * record's title, adds one to its hit count and binds its detail. After that the category
 * drop-down and the hot and recommended lists under parent id 1006 are filled. A missing session
 * sends the visitor to the index page, and a missing record sends them to the error page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;
using FreeTextBoxControls;
namespace DranoVio.c_Info
{
	/// <summary>
	/// Public_Detail 的摘要说明。
	/// </summary>
	public class Public_Detail : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		public string pub_WebName;
		public string pub_Subid;
		public string pub_Title;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_Best;
		protected System.Web.UI.WebControls.DataList lit_Detail;
		Publics           VelraNex        = new Publics();
		Database          VelraNexDB      = new Database();
		InfoDB            VelraNexInfo    = new InfoDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//如果为空,返回首页
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				// Every query below takes its channel from this value, so it has to be set before
				// any Show_ call.
				pub_Subid        = Session["Subid"].ToString();

				if (!Page.IsPostBack)
				{
					// Runs first, so a closed site ends the response before any record is read or
					// its hit count changes.
					Show_WebState_Title();
					Show_Detail();
					Show_TypeDdl();
					Show_ListHot();
					Show_ListBest();
				}
			}
		}

		protected void Show_WebState_Title()
		{
			DranoVio.Components.Systems    EySystem = new DranoVio.Components.Systems();
			SqlDataReader          sdr      = EySystem.System_Parameter_Title(pub_Subid);
			if (sdr!=null)
			{
				// Fields are read without calling Read, so the reader handed back must already be
				// on a row. The reader is closed before Response.End because End stops the rest of
				// the request.
				if(sdr["WebState"].ToString()=="False")
				{
					Response.Write(sdr["CloseInfo"].ToString());
					sdr.Close();
					Response.End();
				}
				pub_WebName            = sdr["WebName"].ToString();
				sdr.Close();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region Show_Detail:显示详细资料

		private void Show_Detail()
		{
			string sNid      = "0";
			string sSQL      = "";

			//防止注入式攻击,只允许为数字格式
			if (Request.Params["Newid"]!=null)
			{
				//过滤数据格式
				if (VelraNex.IsNumeric(Request.Params["Newid"].ToString()))
				{
					sNid    = VelraNex.ReplaceString(Request.Params["Newid"].ToString());
				}
			}
			long lNid;
			// A value that passed IsNumeric but is not a long, such as "1.5" or one beyond long's
			// range, falls back to 0. For example, Newid=42 gives "Where Nid=42".
			if (!long.TryParse(sNid, out lNid))
				sNid    = "0";
			
			sSQL     = "Select Title From [bst_Information_Base] Where Nid="+sNid.ToString();

			SqlDataReader sdr = VelraNexDB.ReaderRow(sSQL);
			// The title reader stays open while the hit count is updated and the detail is bound.
			if (sdr!=null)
			{
				pub_Title	= sdr["Title"].ToString();
				sSQL     = "Update [bst_Information_Base] Set Hits=Hits+1 Where Nid="+sNid.ToString();
				//执行更新
				VelraNexDB.UpdateData(sSQL);

				Show_InfoDetail(sNid);
				sdr.Close();
			}
			else
			{
				Response.Redirect("../c_Public/Error.aspx?Param=9001&PrevUrl=../c_Info/Employment.aspx");
				Response.End();
			}
		}
		#endregion
		
		#region 显示用户自定义栏目
		
		private void Show_InfoDetail(string Nid)
		{
			// The DataList reads the rows during DataBind, which is why the view is disposed only
			// afterwards.
			DataView objDV = VelraNexInfo.Information_Detail(Nid);
			lit_Detail.DataSource = objDV;
			lit_Detail.DataBind();
			objDV.Dispose();
		}

		#endregion

		#region Show_TypeDdl:读取下拉列表项
		private void Show_TypeDdl()
		{
			string sParentid = "1006";	//资讯类
			string sSQL      = "Select Mid,TypeName From [bst_Information_Type] Where Parentid="+sParentid+" Order By Orderid Asc";
			SqlDataReader sdr	= VelraNexDB.ReaderRows(sSQL);
			// Items are appended, not cleared, so this must run only on the first request. Each
			// item shows TypeName with Mid as its value, in Orderid order.
			while(sdr.Read())
			{
				ddl_Classid.Items.Add(new ListItem(sdr["TypeName"].ToString(),sdr["Mid"].ToString()));
			}
			sdr.Close();
		}
		#endregion

		#region Show_ListHot 读取热门资讯
		private void Show_ListHot()
		{	
			string sSubid      = pub_Subid;		//频道标志
			string sParentid   = "1006";			//资讯类
			DataView objDV     = VelraNexInfo.Information_Hot(sParentid,sSubid);
			lit_Info_Hot.DataSource = objDV;
			lit_Info_Hot.DataBind();
			objDV.Dispose();
		}
		#endregion

		#region Show_ListBest 读取推荐资讯
		private void Show_ListBest()
		{	
			string sSubid      = pub_Subid;		//频道标志
			string sParentid   = "1006";			//资讯类
			DataView objDV     = VelraNexInfo.Information_Best(sParentid,sSubid);
			lit_Info_Best.DataSource = objDV;
			lit_Info_Best.DataBind();
			objDV.Dispose();
		}
		#endregion
	}
}
