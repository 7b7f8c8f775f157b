/*
 * Builds the headhunting information front page for the site code held in the session. Visitors
 * with no site code are sent back to the index. On the first request (not on postbacks), Sys_Para
 * runs first: it can stop the whole response with a closing message, and it sets pub_WebName. The
 * page then fills a category drop-down, a hot list, up to three friend links, a top list with a
 * text excerpt, and five lists for fixed category IDs 1044 to 1048. Each fill queries the
 * database, binds one DataList and disposes the view, and two ItemDataBound handlers reshape the
 * text shown on each row.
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
	public class Headhunt: System.Web.UI.Page
	{
		/// <summary>
		/// Site name set by Sys_Para; stays null when no parameter reader comes back.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Site code copied from the session on every load; each fill method concatenates it into
		/// its query, so it must be set before any of them runs.
		/// </summary>
		public string pub_Subid;
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Info_HotTop;
		protected System.Web.UI.WebControls.DataList lit_Info_1045;
		protected System.Web.UI.WebControls.DataList lit_Info_1046;
		protected System.Web.UI.WebControls.DataList lit_Info_1047;
		protected System.Web.UI.WebControls.DataList lit_Info_1048;
		protected System.Web.UI.WebControls.DataList lit_Info_1044;
		Components.InfoDB Infoobj = new Components.InfoDB();
		Components.Database Dbobj = new Components.Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// With no site code in the session the visitor is redirected, and the return keeps
			// Page_Load from going on with a null pub_Subid.
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
				return;
			}
			pub_Subid = Session["Subid"].ToString();
			
			// 在此处放置用户代码以初始化页面			
			if(!this.Page.IsPostBack)
			{
				// Sys_Para comes first so that a closed site ends the response before any list is
				// queried.
				Sys_Para();
				Classid_Show();//在用户控件中调用
				Info_Hot();//资讯热点
				Friend_Info();//友情链接要
				Info_HotTop();//一级标题

				Info_1045();//猎头趋势
				Info_1046();//国际趋势
				Info_1047();//专注测查
				Info_1048();//热点关注

				Info_1044();//猎头最新公告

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
            // The reader's fields are read directly, with no Read() call here.
            System.Data.SqlClient.SqlDataReader dr = SPobj.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				// The flag is compared as text, so only the exact string "False" closes the site;
				// CloseInfo is written out and Response.End stops the page.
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
		private void Classid_Show()
		{
			string lsParentid="1005";//父类ID
			string Sql; 
			// Children of category 1005, in Orderid order, become drop-down items with TypeName as
			// text and Mid as value.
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
            // 12 characters by SQL Left, in OrderNum order.
            Sql = "Select top 3 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Subid + " Order By OrderNum Asc";

            DataView dv = Dbobj.ReaderDataView(Sql);
			lit_Friend.DataSource = dv;
			lit_Friend.DataBind();
			dv.Dispose();
		}
		#endregion	
	#endregion

	#region 最新资讯/显示图片

		#region 显示图片的资讯
		private void Info_HotTop()
		{
			string Subid=pub_Subid;//属站点代码   
			string lsParentid="1005";//父类ID
			DataView dv = Infoobj.Information_HotTop(lsParentid,Subid);
			lit_Info_HotTop.DataSource = dv;
			lit_Info_HotTop.DataBind();
			dv.Dispose();
		}
		protected void Info_HotTop_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only data rows are handled; header, footer and separator rows carry no DataItem.
			if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{				
				System.Web.UI.WebControls.Label lb = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Content");
				System.Data.DataRowView drv=(System.Data.DataRowView) e.Item.DataItem;
				// The text is taken by position (column 3), so changing the column order returned
				// by Information_HotTop changes what is shown.
				string sTitle = drv.Row.ItemArray[3].ToString();
				if (sTitle.Length > 0)
				{
					// Over 100 characters the text is cut to its first 99. If the last '<' now
					// comes after the last '>', a tag was split and everything from that '<' is
					// dropped: "see <a hr" becomes "see ". Then "..." is appended. Text of exactly
					// 100 characters is kept whole.
					if (sTitle.Length > 100)
					{
						sTitle=sTitle.Substring(0,99);
						if (sTitle.LastIndexOf('<') > sTitle.LastIndexOf('>'))
							sTitle=sTitle.Substring(0,sTitle.LastIndexOf('<'));
						sTitle=sTitle + "...";
					}
					// The cleanup runs after truncation. It removes newlines, every space, and
					// lower-case <br>, <p> and </p> tags, so the shown text can end up shorter
					// than the cut length.
					sTitle=sTitle.Replace("\n","");
					sTitle=sTitle.Replace(" ","");
					sTitle=sTitle.Replace("<br>","");
					sTitle=sTitle.Replace("<p>","");
					sTitle=sTitle.Replace("</p>","");
					lb.Text=sTitle;   
				}
			}
		}
		#endregion

		#region 最新信息公告
		private void Info_1044()
		{
			string Subid=pub_Subid;//属站点代码   
			string lsParentid="1044";//信息分类ID
			DataView dv = Infoobj.Information_ListNew(lsParentid,Subid);
			lit_Info_1044.DataSource = dv;
			lit_Info_1044.DataBind();
			dv.Dispose();
		}
		protected void Info_1044_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{				
				System.Web.UI.WebControls.Label lb = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Update");
				System.Data.DataRowView drv=(System.Data.DataRowView) e.Item.DataItem;
				// Column 3 must parse as a date or Convert.ToDateTime throws. The label shows
				// month.day with no zero padding, so month 3, day 7 gives "3.7".
				string sUpdate = drv.Row.ItemArray[3].ToString();
				lb.Text=Convert.ToDateTime(sUpdate).Month.ToString() +"." + Convert.ToDateTime(sUpdate).Day.ToString(); 
			}
		}
		#endregion

		#region 1045
		/// <summary>
		/// Info_1045 to Info_1048 differ only in category ID and target list. Each shows the eight
		/// newest enabled items of that sub-type for this site, ordered by UpdateDate descending,
		/// with titles cut to 26 characters.
		/// </summary>
		private void Info_1045()
		{
			string Subid=pub_Subid;//属站点代码   
			string lsParentid="1045";//信息分类ID
			DataView dv = Dbobj.ReaderDataView("Select Top 8 Nid,Left(Title,26) As Title,TitleColor,UpdateDate " + 
				"From [bst_Information_Base] Where Flag=1 And TypeSubid=" + lsParentid + "  And Subid=" + Subid + " Order By UpdateDate Desc");
			lit_Info_1045.DataSource = dv;
			lit_Info_1045.DataBind();
			dv.Dispose();
		}
		#endregion

		#region 1046
		/// <summary>
		/// Same query as Info_1045, for category 1046.
		/// </summary>
		private void Info_1046()
		{
			string Subid=pub_Subid;//属站点代码   
			string lsParentid="1046";//信息分类ID
			DataView dv = Dbobj.ReaderDataView("Select Top 8 Nid,Left(Title,26) As Title,TitleColor,UpdateDate " + 
				"From [bst_Information_Base] Where Flag=1 And TypeSubid=" + lsParentid + "  And Subid=" + Subid + " Order By UpdateDate Desc");
			lit_Info_1046.DataSource = dv;
			lit_Info_1046.DataBind();
			dv.Dispose();
		}
		#endregion	
		
		#region 1047
		/// <summary>
		/// Same query as Info_1045, for category 1047.
		/// </summary>
		private void Info_1047()
		{
			string Subid=pub_Subid;//属站点代码   
			string lsParentid="1047";//信息分类ID
			DataView dv = Dbobj.ReaderDataView("Select Top 8 Nid,Left(Title,26) As Title,TitleColor,UpdateDate " + 
				"From [bst_Information_Base] Where Flag=1 And TypeSubid=" + lsParentid + "  And Subid=" + Subid + " Order By UpdateDate Desc");
			lit_Info_1047.DataSource = dv;
			lit_Info_1047.DataBind();
			dv.Dispose();
		}
		#endregion
		
	    #region 1048
		/// <summary>
		/// Same query as Info_1045, for category 1048.
		/// </summary>
		private void Info_1048()
		{
			string Subid=pub_Subid;//属站点代码   
			string lsParentid="1048";//信息分类ID
			DataView dv = Dbobj.ReaderDataView("Select Top 8 Nid,Left(Title,26) As Title,TitleColor,UpdateDate " + 
				"From [bst_Information_Base] Where Flag=1 And TypeSubid=" + lsParentid + "  And Subid=" + Subid + " Order By UpdateDate Desc");
			lit_Info_1048.DataSource = dv;
			lit_Info_1048.DataBind();
			dv.Dispose();
		}
		#endregion

	#endregion

	}
}
