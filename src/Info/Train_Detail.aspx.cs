/*
 * Shows one information entry, chosen by the Newid request value, next to the category drop-down
 * and the hot and best lists for type 1003. Parameter runs first, so a closed site ends the
 * request before the entry's hit count is raised. Information_Detail then either binds the entry
 * or redirects to the shared error page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.Info {
	/// <summary>
	/// Train_Detail 的摘要说明
	/// </summary>
	public class Train_Detail:System.Web.UI.Page {
		#region 定义变量
		//--公共类
		Database oData=new Database();
		InfoDB oInfo=new InfoDB();
		Publics oPublics=new Publics();
		//--公共属性
		public string pub_WebName,pub_Title;
		//--页面
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_Best;
		protected System.Web.UI.WebControls.DataList lit_Detail;
		#endregion
		
		#region Page_Load事件
		/// <summary>
		/// Information_Detail runs before the side lists, so an unknown entry redirects before
		/// those lists are queried.
		/// </summary>
		private void Page_Load(object Sender,System.EventArgs E) {
			//--验证页面
			if(!Page.IsPostBack) {
				//--系统参数
				Parameter();
				//--版块详细
				Information_Detail();
				//--栏目类别
				Flash_Banner_Type("1003");
				Information_Hot("1003");
				Information_Best("1003");
			}
		}
		#endregion
		
		#region 页面初始化
		override protected void OnInit(EventArgs e) {
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent() {
			this.Load+=new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		#region 系统参数
		private void Parameter() {
			int Param_Mid=0;
			Systems bst_Systems=new Systems();
			SqlDataReader sdr=bst_Systems.System_Parameter_Title(Param_Mid.ToString());
			if(sdr!=null) {
				if(sdr["WebState"].ToString()=="False") {
					Response.Write(sdr["CloseInfo"].ToString());
					sdr.Close();
					Response.End();
				}
				pub_WebName=sdr["WebName"].ToString();
				sdr.Close();
			}
		}
		#endregion
		
		#region 类别详细
		private void Information_Detail() {
			string sSql;
			string PubFun_ID="0";
			// Request.Params merges the query string, form, cookies and server variables. A
			// missing or non-numeric Newid leaves the id at 0.
			if(Request.Params["Newid"]!=null&&oPublics.IsNumeric(Request.Params["Newid"].ToString())) {
				PubFun_ID=oPublics.ReplaceString(Request.Params["Newid"].ToString());
			}
			sSql="Select Title From [bst_Information_Base] Where Nid="+PubFun_ID.ToString();
			SqlDataReader sdr=oData.ReaderRow(sSql);
			// A reader from ReaderRow means the title was found. The title is kept for the markup,
			// Hits rises by one on every first-load view, and the detail list is bound.
			if(sdr!=null) {
				pub_Title=sdr["Title"].ToString();
				//--点击加 1
				sSql="Update [bst_Information_Base] Set Hits=Hits+1 Where Nid="+PubFun_ID.ToString();
				oData.UpdateData(sSql);
				BindData(PubFun_ID);
				sdr.Close();
			}else {
				// Without a reader the visitor is sent to the error page with code 9001 and a
				// return link to Train.aspx, and nothing after this runs.
				Response.Redirect("../Public/Error.aspx?Param=9001&PrevUrl=../Info/Train.aspx");
				Response.End();
			}
		}
		/// <summary>
		/// Binds the detail rows for the given id to lit_Detail and disposes the view once DataBind
		/// has read it.
		/// </summary>
		private void BindData(string PramNid) {
			DataView sdr=oInfo.Information_Detail(PramNid);
			lit_Detail.DataSource=sdr;
			lit_Detail.DataBind();
			sdr.Dispose();
		}
		#endregion
		
		#region 栏目类别
		private void Flash_Banner_Type(string Param_ClassID) {
			string sSql;
			string PubFun_ClassTypeID=Param_ClassID;
			sSql="Select Mid,TypeName From [bst_Information_Type] Where Parentid="+PubFun_ClassTypeID+" Order By Orderid Asc";
			SqlDataReader sdr=oData.ReaderRows(sSql);
			while(sdr.Read()) {
				ddl_Classid.Items.Add(new ListItem(sdr["TypeName"].ToString(),sdr["Mid"].ToString()));
			}
			sdr.Close();
		}
		#endregion

		#region 人气排行榜
		private void Information_Hot(string Param_ClassType) {
			string PubFun_MenuType="0";
			string PubFun_ClassType=Param_ClassType;
			DataView sdr=oInfo.Information_Hot(PubFun_ClassType,PubFun_MenuType);
			lit_Info_Hot.DataSource=sdr;
			lit_Info_Hot.DataBind();
			sdr.Dispose();
		}
		#endregion

		#region 推荐排行榜
		private void Information_Best(string Param_ClassType) {
			string PubFun_MenuType="0";
			string PubFun_ClassType=Param_ClassType;
			DataView sdr=oInfo.Information_Best(PubFun_ClassType,PubFun_MenuType);
			lit_Info_Best.DataSource=sdr;
			lit_Info_Best.DataBind();
			sdr.Dispose();
		}
		#endregion
	}
}
