/*
 * Shows a paged training-course search on the first GET of the page, alongside recommended courses
 * and friend links. Page_Load first checks the site parameter record. If the site is off, it
 * writes the closing notice and ends the response. Otherwise it stores the site name and domain
 * and binds the three lists. The search reads Property, Key and PageNo from the request, shows 20
 * rows per page and builds every paging link with the same Property and Key. The go-page button
 * turns the typed number into a redirect, so each page change comes back through Page_Load as a
 * new request.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;

namespace DranoVio.Train
{
	/// <summary>
	/// Train_Search 的摘要说明
	/// </summary>
	public class Train_Search : System.Web.UI.Page
	{
		/// <summary>
		/// WebName 网站名称
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// WebDomain 网站域名
		/// </summary>
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.DataList lit_Train_Commend;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_TrainList;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;

		//自定义函数及变量
		private DranoVio.Components.Publics publics1 = new DranoVio.Components.Publics();
		/// <summary>
		/// Database helper whose ReaderDataView fills the recommended-course and friend-link lists.
		/// </summary>
		private DranoVio.Components.Database db1 = new DranoVio.Components.Database();
		/// <summary>
		/// Shared instance used by TrainList_ItemDataBound for place names; System_Parameter_Title
		/// creates its own local Systems instead.
		/// </summary>
		private DranoVio.Components.Systems sys1 = new DranoVio.Components.Systems();
		private DranoVio.Components.TrainDB trainDB = new DranoVio.Components.TrainDB();
              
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// All loading happens on the first GET only; a go-page postback binds nothing, because
			// btn_GoPage_Click answers it with a redirect to a fresh GET.
			if (!this.Page.IsPostBack) 
			{
				this.System_Parameter_Title();
				this.Train_Commend_Read();
				this.Friend_Read();
				this.Train_Account_Read();
			}
		}

		//取得基本配制信息
		void System_Parameter_Title() 
		{
			int param=0;
		    DranoVio.Components.Systems sys1 = new DranoVio.Components.Systems();
			SqlDataReader dr=sys1.System_Parameter_Title(param.ToString());
			if(dr!=null)
				{
				// WebState is compared as text. When it reads "False", CloseInfo is written and
				// Response.End stops the request, so neither the name and domain nor any list is
				// filled.
				if(dr["WebState"].ToString()=="False")
			       {
					 Response.Write(dr["CloseInfo"].ToString());
					 dr.Close();
					 Response.End();
			       }
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
			}
		}

		//推荐课程
		void Train_Commend_Read()
		{
			string strSelect="";
			// Picks at most 20 accounts with UserLevel above 1 whose BeginDate is today or earlier
			// and EndDate today or later, counted in whole days. Newest UpdateDate comes first,
			// and names are cut to 15 characters.
			strSelect="Select Top 20 Traid,Left(TrainName,15) As TrainName,UpdateDate From [brivonor_Train_Account] Where UserLevel>1 And DateDiff(d,BeginDate,Getdate())>=0 And DateDiff(d,EndDate,Getdate())<=0 Order By UpdateDate Desc";
			DataView dv=db1.ReaderDataView(strSelect);
			lit_Train_Commend.DataSource = dv;
			lit_Train_Commend.DataBind();
			dv.Dispose();
		}
			
		//友情链接
		void Friend_Read()
		{
			string strSelect;
			string classID="0";
			// classID stays "0", so Subid is always filtered to 0; at most five enabled links are
			// returned in OrderNum order.
			strSelect="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [brivonor_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+classID+" Order By OrderNum Asc";
			DataView dv=db1.ReaderDataView(strSelect);
			lit_Friend.DataSource=dv;
			this.lit_Friend.DataBind();
			dv.Dispose();
		}

		//培训课程
		void Train_Account_Read()
		{
			string property="0";
			string strkeys="0";
			string strKey="";
			// Property falls back to "0" unless the query value passes IsNumeric; strkeys is
			// always passed as "0".
			if(Request.Params["Property"]!=null&&publics1.IsNumeric(Request.Params["Property"].ToString())) property=publics1.ReplaceString(Request.Params["Property"].ToString());
			if(Request.Params["Key"]!=null) strKey=publics1.ReplaceString(Request.Params["Key"].ToString());
			DataView dv=trainDB.Train_Account_Search(property,strKey,strkeys);
			PagedDataSource ps=new PagedDataSource();
			ps.DataSource=dv;
			ps.AllowPaging=true;
			ps.PageSize=20;
			int pageNo=1;
			if(Request.Params["PageNo"]!=null) 
			{
				string strPageNo=publics1.ReplaceString(Request.Params["PageNo"].ToString());
				// PageCount is known only after DataSource and PageSize are set, so this check
				// must stay below them. Out-of-range or non-numeric values leave pageNo at 1: with
				// 45 rows PageCount is 3, so PageNo=5 shows page 1 and PageNo=2 shows rows 21 to
				// 40.
				if(publics1.IsNumeric(strPageNo) && Convert.ToInt32(strPageNo)>=1 && Convert.ToInt32(strPageNo)<=ps.PageCount) pageNo=Convert.ToInt32(strPageNo);
			}
			// PagedDataSource counts pages from zero while the URLs count from one.
			ps.CurrentPageIndex = pageNo-1;
			this.lbl_PageNo.Text="共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+ps.PageCount.ToString()+"</font>页 | 当前第<font color=#ff0000>"+pageNo.ToString()+"</font>页";
			this.txt_PageNo.Text=pageNo.ToString();
			// Key is encoded again with the request's encoding so every paging link repeats the
			// same search.
			string urlKey=HttpUtility.UrlEncode(strKey,Request.ContentEncoding);
			// On page 1, First and Prev get no NavigateUrl and are only greyed; Next and Last work
			// the same way on the last page. For page 2 of 3, Prev points to PageNo=1 and both
			// Next and Last to PageNo=3.
			if(!ps.IsFirstPage)
			{
				this.hyl_First.NavigateUrl=this.Request.CurrentExecutionFilePath+"?Property="+property+"&Key="+urlKey+"&PageNo=1";
				this.hyl_Prev.NavigateUrl=this.Request.CurrentExecutionFilePath+"?Property="+property+"&Key="+urlKey+"&PageNo="+Convert.ToString(pageNo-1);
			}
			else 
			{
				this.hyl_First.ForeColor=Color.Gray;
				this.hyl_Prev.ForeColor=Color.Gray;
			}
			if(!ps.IsLastPage)
			{
				this.hyl_Next.NavigateUrl=this.Request.CurrentExecutionFilePath+"?Property="+property+"&Key="+urlKey+"&PageNo="+Convert.ToString(pageNo+1);
				this.hyl_Last.NavigateUrl=this.Request.CurrentExecutionFilePath+"?Property="+property+"&Key="+urlKey+"&PageNo="+ps.PageCount.ToString();
			}
			else 
			{
				this.hyl_Next.ForeColor=Color.Gray;
				this.hyl_Last.ForeColor=Color.Gray;
			}
			this.lit_TrainList.DataSource=ps;
			this.lit_TrainList.DataBind();
			dv.Dispose();
		}
		//转为枚举属性
		protected void TrainList_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e) 
		{
			// Header, footer and separator items carry no data row, so only item and alternating
			// rows are formatted.
			if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lb_Property=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Property");
				Label lb_Locus=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Locus");
				// Columns are read by position: index 2 is the property code, 3 and 4 are area and
				// city. These indexes must follow the column order of the Train_Account_Search
				// result.
				string property=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string strArea=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strCity=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				lb_Property.Text=publics1.Train_Property(property);
				lb_Locus.Text=sys1.System_Place_Read(strArea,strCity,"1");
			}
		}

		//跳转选中的页
		protected void btn_GoPage_Click(object sender,System.EventArgs e) 
		{
			string property="0";
			string strKey="";
			if(Request.Params["Property"]!=null&&publics1.IsNumeric(Request.Params["Property"].ToString())) property=publics1.ReplaceString(Request.Params["Property"].ToString());
			if(Request.Params["Key"]!=null) strKey=publics1.ReplaceString(Request.Params["Key"].ToString());
			string strPageNo;
			strPageNo=publics1.ReplaceString(this.txt_PageNo.Text.ToString());
			// Property and Key come from the current URL, and the typed page number is only
			// encoded, not checked. On the redirected request, Train_Account_Read falls back to
			// page 1 for a bad value.
			this.Response.Redirect(this.Request.CurrentExecutionFilePath.ToString()+"?Property="+property+"&Key="+HttpUtility.UrlEncode(strKey,Request.ContentEncoding)+"&PageNo="+HttpUtility.UrlEncode(strPageNo.ToString(),Request.ContentEncoding));
		}
	}
}
