/*
 * Lists the items of one category for the session's site, 20 per page. The category comes from the
 * Classid query parameter, which becomes 0 when missing or non-numeric. Data_Bind puts the
 * category name into pub_TypeName and binds the list only when that lookup finds a row. Info_List
 * wraps the rows in a PagedDataSource, picks the page from PageNo, writes a count summary and
 * builds first, previous, next and last links that carry Classid and PageNo. The go-to-page button
 * just redirects to the same URL with the typed number, so every page change arrives as a new
 * request.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Info
{
	/// <summary>
	///		Headhunt_List 的摘要说明。
	/// </summary>
	public class Headhunt_List : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		/// <summary>
		/// Category name; stays null when no category matches Classid.
		/// </summary>
		public string pub_TypeName;
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Info_List;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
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
				Sys_Para();
				Classid_Show();//在用户控件中调用
				Info_Hot();//资讯热点
				Friend_Info();//友情链接要
				Data_Bind();//绑定数据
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

		#region 受聘信息
		private void Data_Bind()
		{
			string Sql;
			string param="0";
			// Same validation as the detail page: only a numeric Classid replaces "0", after
			// Bsobj.ReplaceString.
			if(Request.Params["Classid"]!=null && Bsobj.IsNumeric(Request.Params["Classid"].ToString()))
			{
				param= Bsobj.ReplaceString(Request.Params["Classid"].ToString());
			}			
			Sql="Select TypeName From [bst_Information_Type] Where Mid=" + param.ToString() + "";
            System.Data.SqlClient.SqlDataReader dr = Dbobj.ReaderRow(Sql);
			// With no category row, the list, page label and links are all left unset.
			if(dr!=null)
			{
				pub_TypeName=dr["TypeName"].ToString();
				//调用用户控件信息
				Info_List(param);

				dr.Close();
			}
		}
		#endregion

		#region 受聘列表
		private void Info_List(string lsTypeSubid)
		{	
			string Subid=pub_Subid;//属站点代码  

			DataView dv = Infoobj.Information_List(lsTypeSubid,Subid);//BindGrid		
			//分页代码   
			PagedDataSource objPds1 = new PagedDataSource();
			objPds1.DataSource = dv;
			objPds1.AllowPaging = true;
			// The page count follows from the row count: 45 rows give 3 pages of 20, 20 and 5.
			objPds1.PageSize = 20;			
			int CurPage = 1;
			// PageNo is used only when it is numeric and between 1 and PageCount; anything else,
			// such as 0 or a page past the end, shows page 1.
			if(Request.Params["PageNo"]!=null)
			{
				string lsPageNo = Bsobj.ReplaceString(Request.Params["PageNo"].ToString());
				if(Bsobj.IsNumeric(lsPageNo) && Convert.ToInt32(lsPageNo)>=1 && Convert.ToInt32(lsPageNo)<=objPds1.PageCount)
				{
					CurPage = Convert.ToInt32(lsPageNo);
				}
			}		
			// CurrentPageIndex is zero-based, hence CurPage - 1, and it must be set before
			// IsFirstPage and IsLastPage are read below.
			objPds1.CurrentPageIndex = CurPage - 1;
			
			// The summary shows the total row count, the page count and the current page, with
			// each number in red.
			lbl_PageNo.Text="共<font color=#ff0000>" + dv.Count.ToString() + 
				"</font>条 分<font color=#ff0000>" + objPds1.PageCount.ToString() + 
				"</font>页 | 当前第<font color=#ff0000>" + CurPage.ToString() + "</font>页";
		
			txt_PageNo.Text=CurPage.ToString();
			        
			// On the first page, First and Prev get no URL and are greyed, and the same holds for
			// Next and Last on the last page. On page 2 of 3, First and Prev point to PageNo=1,
			// and Next and Last to PageNo=3.
			if (!objPds1.IsFirstPage) 
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath + "?Classid=" + lsTypeSubid + "&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath + "?Classid=" + lsTypeSubid + "&PageNo=" + Convert.ToString(CurPage - 1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			if (!objPds1.IsLastPage) 
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath + "?Classid=" + lsTypeSubid + "&PageNo=" + Convert.ToString(CurPage + 1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath + "?Classid=" + lsTypeSubid + "&PageNo=" + objPds1.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}			
			// Binding the paged source gives the DataList only the current page's rows.
			lit_Info_List.DataSource =objPds1;
			lit_Info_List.DataBind();
			dv.Dispose();			
		}
		#endregion		

		#region 页码跳转

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// Classid is read again from the request with the same default of "0", so the redirect
			// keeps the current category.
			string lsTypeSubid="0";
			if(Request.Params["Classid"]!=null && Bsobj.IsNumeric(Request.Params["Classid"].ToString()))
			{
				lsTypeSubid= Bsobj.ReplaceString(Request.Params["Classid"].ToString());
			}
			// The typed page number is not range-checked here; Info_List checks it after the
			// redirect, so an invalid entry lands on page 1.
			string CurPage = Bsobj.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + lsTypeSubid + "&PageNo=" + CurPage.ToString());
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

		#region 友情链接
		private void Friend_Info()
		{
			string Sql;
            string Subid = pub_Subid;
            // At most three enabled links of class 0 and style 0 for this site, with names cut to
            // 12 characters, in OrderNum order.
            Sql = "Select top 3 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Subid + " Order By OrderNum Asc";
            DataView dv = Dbobj.ReaderDataView(Sql);
			lit_Friend.DataSource = dv;
			lit_Friend.DataBind();
			dv.Dispose();
		}
		#endregion	
	#endregion	
	}
}
