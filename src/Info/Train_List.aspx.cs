/*
 * Lists the entries of one information category in pages of 20, next to the category drop-down,
 * the hot list for type 1003 and the friend links. The category comes from the Classid request
 * value and the page from PageNo. BindData builds the First, Prev, Next and Last links from both,
 * and the Go button turns a typed page number back into a Classid and PageNo URL. Page numbers are
 * checked only in BindData, so every move to another page goes through a fresh request that reruns
 * Page_Load.
 */
using System;
using System.Drawing;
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
	/// Train_List 的摘要说明
	/// </summary>
	public class Train_List:System.Web.UI.Page {
		#region 定义变量
		//--公共类
		Database oData=new Database();
		InfoDB oInfo=new InfoDB();
		Publics oPublics=new Publics();
		//--公共属性
		public string pub_WebName,pub_TypeName;
		//--列表
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Info_List;
		//--分页
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		#endregion
		
		#region Page_Load事件
		/// <summary>
		/// Binding happens only on the first request; the Go button's postback skips it and
		/// redirects instead.
		/// </summary>
		private void Page_Load(object Sender,System.EventArgs E) {
			//--验证页面
			if(!Page.IsPostBack) {
				//--系统参数
				Parameter();
				Flash_Banner_Type("1003");
				Information_Hot("1003");
				Info_Friend();
				//--信息列表
				Information_ListType();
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
		
		#region 信息列表
		private void Information_ListType() {
			string sSql;
			string PubFun_ClassTypeID="0";
			string Param_ClassType=PubFun_ClassTypeID.ToString();
			// Classid falls back to 0 when missing or non-numeric. The list is bound only when the
			// type-name lookup returns a reader, so an unknown category leaves pub_TypeName null
			// and the list empty, without a redirect.
			if(Request.Params["Classid"]!=null&&oPublics.IsNumeric(Request.Params["Classid"].ToString())) {
				Param_ClassType=oPublics.ReplaceString(Request.Params["Classid"].ToString());
			}			
			sSql="Select TypeName From [bst_Information_Type] Where Mid="+Param_ClassType.ToString();
			SqlDataReader sdr=oData.ReaderRow(sSql);
			if(sdr!=null) {
				pub_TypeName=sdr["TypeName"].ToString();
				BindData(Param_ClassType);
				sdr.Close();
			}
		}
		private void BindData(string PramClass) {
			string PubFun_MenuType="0";
			string PubFun_ClassType=PramClass;
			DataView sdr=oInfo.Information_List(PubFun_ClassType,PubFun_MenuType);
			PagedDataSource pds=new PagedDataSource();
			pds.DataSource=sdr;
			pds.AllowPaging=true;
			// PageCount follows from the row count: for example, 45 rows give 3 pages.
			pds.PageSize=20;
			int CurPage=1;
			string Param_PageNo;
			if(Request.Params["PageNo"]!=null) {
				Param_PageNo=oPublics.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo is accepted only when it is numeric and between 1 and PageCount. The &&
				// short-circuits, so Convert.ToInt32 only sees text that passed IsNumeric. With 3
				// pages, PageNo=5 or a non-numeric PageNo falls back to page 1.
				if(oPublics.IsNumeric(Param_PageNo)&&Convert.ToInt32(Param_PageNo)>=1&&Convert.ToInt32(Param_PageNo)<=pds.PageCount) {
					CurPage=Convert.ToInt32(Param_PageNo);
				}
			}
			// CurrentPageIndex is zero-based, so page 2 shows rows 21 to 40.
			pds.CurrentPageIndex=CurPage-1;
			// The label shows the total row count of the whole view, the page count and the
			// current page, with each number wrapped in a red HTML font tag.
			lbl_PageNo.Text="共<font color=#ff0000>"+sdr.Count.ToString()+"</font>条 分<font color=#ff0000>"+pds.PageCount.ToString()+"</font>页 | 当前第<font color=#ff0000>"+CurPage.ToString()+"</font>页";
			txt_PageNo.Text=CurPage.ToString();
			// On the first page, First and Prev get no NavigateUrl and are only greyed. Otherwise
			// they point back at this same file with the current Classid.
			if(!pds.IsFirstPage) {
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath+"?Classid="+PramClass+"&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath+"?Classid="+PramClass+"&PageNo="+Convert.ToString(CurPage-1);
			} else {
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			// The same rule applies to Next and Last on the last page. A single page counts as
			// both first and last, so all four links are greyed.
			if(!pds.IsLastPage) {
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath+"?Classid="+PramClass+"&PageNo="+Convert.ToString(CurPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath+"?Classid="+PramClass+"&PageNo="+pds.PageCount.ToString();
			} else {
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			// The DataList is bound to the PagedDataSource, so it renders only the current page's
			// rows.
			lit_Info_List.DataSource=pds;
			lit_Info_List.DataBind();
			sdr.Dispose();
		}
		/// <summary>
		/// Rebuilds the list URL from Classid (default 0) and the typed page number, then
		/// redirects. The number is not range-checked here, because BindData on the next load sends
		/// any invalid value to page 1.
		/// </summary>
		protected void btn_GoPage_Click(object sender,EventArgs e) {
			string sClassid="0";
			if(Request.Params["Classid"]!=null&&oPublics.IsNumeric(Request.Params["Classid"].ToString())) {
				sClassid=oPublics.ReplaceString(Request.Params["Classid"].ToString());
			}
			string Param_PageNo=oPublics.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Classid="+sClassid+"&PageNo="+Param_PageNo.ToString());
		}
		#endregion

		#region 栏目类别
		/// <summary>
		/// Appends the child types of the given parent to the drop-down in Orderid order, with
		/// TypeName as text and Mid as value.
		/// </summary>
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
		
		#region 友情连接
		private void Info_Friend() {
			string sSql;			
			string PubFun_SubClassID="0";
			// Takes at most five enabled links, ordered by OrderNum, with each name cut to 12
			// characters by the SQL Left function.
			sSql="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+PubFun_SubClassID+" Order By OrderNum Asc";
			DataView sdr=oData.ReaderDataView(sSql);
			lit_Friend.DataSource=sdr;
			lit_Friend.DataBind();
			sdr.Dispose();			
		}
		#endregion
	}
}
