/*
 * Lists information entries twenty to a page for the category given by Classid, within the site id
 * held in session. Without that session value the request is sent to the index page. On a first
 * load it binds the site name, a drop-down of the children of type 1006, type 1006 hot entries and
 * friend links. BindTypeName then looks up the category name and, when found, binds the paged
 * list. PageNo and Classid travel only in the query string, so every pager link and the go button
 * lead back here with both.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Info
{
	/// <summary>
	/// Public 的摘要说明。
	/// </summary>
	public class Public : System.Web.UI.Page
	{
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
		public string pub_WebName;
		public string pub_Subid;
		public string pub_TypeName;
		private DranoVio.Components.Publics su = new DranoVio.Components.Publics();
		private DranoVio.Components.Database sc2 = new DranoVio.Components.Database();
		private DranoVio.Components.InfoDB siD = new DranoVio.Components.InfoDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//需要访问权限判断
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				// Set before any binder runs, since each one filters by pub_Subid.
				pub_Subid=Session["Subid"].ToString();
				// Only the first GET binds. The go button replies with a redirect, so page changes
				// also come in as first loads.
				if (!this.IsPostBack)
				{
					GetWebTitle();
					BindClassList();
					BindHotInfo();
					BindFriendLinks();
					BindTypeName();
				}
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

		private void BindFriendLinks()
		{
			// A Subid that will not parse gives 0. At most five links with Flag=1 come back, names
			// cut to 12 characters, in OrderNum order.
			string Sql;long Subid;long.TryParse(pub_Subid,out Subid);string L0 = Subid.ToString();Sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+L0+" Order By OrderNum Asc";DataView dv=sc2.ReaderDataView(Sql);
			lit_Friend.DataSource=dv;
			lit_Friend.DataBind();dv.Dispose();
		}

		private void GetWebTitle()
		{
			Systems t=new Systems();
			SqlDataReader se=t.System_Parameter_Title(pub_Subid);
			if (se!=null)
			{
				// When the site is closed, its CloseInfo text replaces the page and Response.End
				// stops processing. That is why the reader is closed first.
				if(se["WebState"].ToString()=="False")
				{
					Response.Write(se["CloseInfo"].ToString());
					se.Close();
					Response.End();
				}
				pub_WebName=se["WebName"].ToString();
				se.Close();
			}	
		}

		private void BindTypeName()
		{
			string Sql,str;
			
			str = "0";
			if(Request.Params["Classid"]!=null)
			{
				if(su.IsNumeric(Request.Params["Classid"].ToString()))	str = su.ReplaceString(Request.Params["Classid"].ToString());
			}
			
			long Classid;
			long.TryParse(str,out Classid);
			// Normalises the id through long, so "05" becomes "5" and a rejected value becomes
			// "0".
			str = Classid.ToString();
			
			Sql = "Select TypeName From [bst_Information_Type] Where Mid="+str.ToString();
			SqlDataReader Reader=sc2.ReaderRow(Sql);
			
			// Only a found category binds the list. With no row, the list and pager stay as in the
			// markup.
			if (Reader!=null)
			{
				pub_TypeName=Reader["TypeName"].ToString();
				//分页展示数据
				BindInfoList(str);
				Reader.Close();
			}	

		}
		private void BindInfoList(string str)
		{
			string Subid=pub_Subid;
			DataView dv=siD.Information_List(str,Subid);
			
			PagedDataSource pds=new PagedDataSource();
			pds.DataSource=dv;
			pds.AllowPaging = true;
			pds.PageSize=20;

			int Page_Now=1;
			if(Request.Params["PageNo"]!=null)
			{
				string str_Now = su.ReplaceString(Request.Params["PageNo"].ToString());
				if(su.IsNumeric(str_Now))					
				{
					// Any PageNo outside 1 to PageCount shows page 1. For example, 30 rows give 2
					// pages, so PageNo=3 shows page 1.
					if(Convert.ToInt32(str_Now) >= 1 && Convert.ToInt32(str_Now)<=pds.PageCount)
						Page_Now=Convert.ToInt32(str_Now);
				}
			}
			// Converts the one-based page number to the zero-based index PagedDataSource uses.
			pds.CurrentPageIndex=Page_Now-1;

			lbl_PageNo.Text="共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+pds.PageCount.ToString()+"</font>页 | 当前第<font color=#ff0000>"+Page_Now.ToString()+"</font>页";
			this.txt_PageNo.Text=Page_Now.ToString();
			
			//首页上页控制
			if(pds.IsFirstPage==false)
			{
				// The links keep Classid so that paging stays in the same category.
				this.hyl_First.NavigateUrl=this.Request.CurrentExecutionFilePath+"?Classid="+str+"&PageNo=1";
				this.hyl_Prev.NavigateUrl=this.Request.CurrentExecutionFilePath+"?Classid="+str+"&PageNo="+Convert.ToString(Page_Now-1);
			}
			else
			{
				// On the first page, first and prev only turn grey and get no URL. Next and last
				// behave the same on the last page.
				this.hyl_First.ForeColor=Color.Gray;
				this.hyl_Prev.ForeColor=Color.Gray;
			}
			//下页末页控制
			if(pds.IsLastPage==false)
			{
				this.hyl_Next.NavigateUrl=this.Request.CurrentExecutionFilePath+"?Classid="+str+"&PageNo="+Convert.ToString(Page_Now+1);
				this.hyl_Last.NavigateUrl=this.Request.CurrentExecutionFilePath+"?Classid="+str+"&PageNo="+pds.PageCount.ToString();
			}
			else
			{
				this.hyl_Next.ForeColor=Color.Gray;
				this.hyl_Last.ForeColor=Color.Gray;
			}

			lit_Info_List.DataSource=pds;
			lit_Info_List.DataBind();
			// Disposing after DataBind is fine, because binding has already read the rows.
			dv.Dispose();
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string str;
			string Classid="0";

			if(Request.Params["Classid"]!=null)
			{
				if(su.IsNumeric(Request.Params["Classid"].ToString()))	Classid = su.ReplaceString(Request.Params["Classid"].ToString());
			}
			
			// The page number is passed through unchecked. BindInfoList resets an invalid one to
			// page 1 after the redirect.
			str=su.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Classid="+Classid+"&PageNo="+str.ToString()+"");
		}

		private void BindClassList()
		{
			// Lists only the direct children of type 1006, using Mid as the value and TypeName as
			// the text, ordered by Orderid.
			string Sql,L0 = "1006";Sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid="+L0+" Order By Orderid Asc";SqlDataReader Reader=sc2.ReaderRows(Sql);
			while(Reader.Read())
			{
				this.ddl_Classid.Items.Add(new ListItem(Reader["TypeName"].ToString(),Reader["Mid"].ToString()));
			}
			Reader.Close();
		}
		
		private void BindHotInfo()
		{
			string Subid=pub_Subid;
			string Newstype="1006";
			// Hot entries are read for type 1006 within the session site.
			DataView dv=siD.Information_Hot(Newstype,Subid);
			lit_Info_Hot.DataSource=dv;
			lit_Info_Hot.DataBind();
			dv.Dispose();
		}
	}
}
