/*
 * Runs a keyword and category search over type 1002 entries for the site id kept in session, and
 * shows the hits twenty to a page. Page_Load redirects requests that lack the session value. On a
 * first load it binds the site name, a category drop-down, a hot list and friend links, then the
 * search itself. The search reads Classid, Key and PageNo from the request. Every pager link and
 * the go button rebuild the URL with all three, so the search criteria persist only through the
 * query string.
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
	/// Hr_Search 的摘要说明。
	/// </summary>
	public class Hr_Search : System.Web.UI.Page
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
		private DranoVio.Components.InfoDB siD = new DranoVio.Components.InfoDB();
		private DranoVio.Components.Database sc2 = new DranoVio.Components.Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//需要访问权限判断
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				// Stored first because each binder scopes its query with pub_Subid.
				pub_Subid=Session["Subid"].ToString();
				// Postbacks skip binding. The go button redirects, and the resulting GET runs the
				// full bind again.
				if (!this.IsPostBack)
				{
					GetWebTitle();
					BindClassList();
					BindHotInfo();
					BindFriendLinks();
					BindSearchList();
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

		private void GetWebTitle()
		{
			Systems t=new Systems();
			SqlDataReader se=t.System_Parameter_Title(pub_Subid);
			if (se!=null)
			{
				// For a closed site, the CloseInfo text is written and the request ends. The
				// reader is closed first because nothing after Response.End runs.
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

		private void BindSearchList()
		{
			string Subid=pub_Subid;
			string Newstype="1002";
			string str_Typeid="0";
			string str_Key="";
			if(Request.Params["Classid"]!=null)
			{
				// A Classid that fails IsNumeric leaves the default "0".
				if(su.IsNumeric(Request.Params["Classid"].ToString()))	str_Typeid = su.ReplaceString(Request.Params["Classid"].ToString());
			}
			// Key is taken as cleaned by ReplaceString, and an absent Key searches with an empty
			// string.
			if(Request.Params["Key"]!=null)	str_Key=su.ReplaceString(Request.Params["Key"].ToString());

			long Typeid;
			// The long round-trip normalises the type id, so "012" becomes "12" and an unparsable
			// value gives "0".
			long.TryParse(str_Typeid,out Typeid);
			str_Typeid = Typeid.ToString();

			// The search is fixed to type 1002 and narrowed by the sub-type, the keyword and the
			// site.
			DataView dv=siD.Information_Search(Newstype,str_Typeid,str_Key,Subid);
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
					// Only values from 1 to PageCount are accepted. For example, with 41 hits (3
					// pages), PageNo=0 or PageNo=9 both show page 1.
					if(Convert.ToInt32(str_Now) >= 1 && Convert.ToInt32(str_Now)<=pds.PageCount)
						Page_Now=Convert.ToInt32(str_Now);
				}
			}
			// The one-based page number becomes PagedDataSource's zero-based index.
			pds.CurrentPageIndex=Page_Now-1;

			lbl_PageNo.Text="共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+pds.PageCount.ToString()+"</font>页 | 当前第<font color=#ff0000>"+Page_Now.ToString()+"</font>页";
			this.txt_PageNo.Text=Page_Now.ToString();
			//首页上页控制
			if(pds.IsFirstPage==false)
			{
				// Key is URL-encoded so that spaces, '&' or '=' in the keyword cannot split the
				// query string. Classid is already digits only.
				this.hyl_First.NavigateUrl=this.Request.CurrentExecutionFilePath+"?Classid="+str_Typeid+"&Key="+Server.UrlEncode(str_Key)+"&PageNo=1";
				this.hyl_Prev.NavigateUrl=this.Request.CurrentExecutionFilePath+"?Classid="+str_Typeid+"&Key="+Server.UrlEncode(str_Key)+"&PageNo="+Convert.ToString(Page_Now-1);
			}
			else
			{
				// The first page gets greyed links with no target. The last page does the same for
				// next and last.
				this.hyl_First.ForeColor=Color.Gray;
				this.hyl_Prev.ForeColor=Color.Gray;
			}
			//下页末页控制
			if(pds.IsLastPage==false)
			{
				this.hyl_Next.NavigateUrl=this.Request.CurrentExecutionFilePath+"?Classid="+str_Typeid+"&Key="+Server.UrlEncode(str_Key)+"&PageNo="+Convert.ToString(Page_Now+1);
				this.hyl_Last.NavigateUrl=this.Request.CurrentExecutionFilePath+"?Classid="+str_Typeid+"&Key="+Server.UrlEncode(str_Key)+"&PageNo="+pds.PageCount.ToString();
			}
			else
			{
				this.hyl_Next.ForeColor=Color.Gray;
				this.hyl_Last.ForeColor=Color.Gray;
			}

			lit_Info_List.DataSource=pds;
			lit_Info_List.DataBind();
			// Disposed after DataBind, which has already copied the rows into the list.
			dv.Dispose();
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string str;
			string str_Typeid="0";
			string str_Key="";

			if(Request.Params["Classid"]!=null)
			{
				if(su.IsNumeric(Request.Params["Classid"].ToString()))	str_Typeid = su.ReplaceString(Request.Params["Classid"].ToString());
			}
			// The criteria come from the current request, not from the drop-down, so the page jump
			// keeps the search that was shown.
			if(Request.Params["Key"]!=null)	str_Key=su.ReplaceString(Request.Params["Key"].ToString());

			str=su.ReplaceString(txt_PageNo.Text.ToString());
			// No range check is done here. BindSearchList resets a bad page number to 1 after the
			// redirect.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Classid="+str_Typeid+"&Key="+Server.UrlEncode(str_Key)+"&PageNo="+str.ToString()+"");
		}

		private void BindClassList()
		{
			// Fills the drop-down with the direct children of type 1002, using TypeName as the
			// text and Mid as the value, in Orderid order.
			string Sql,L0 = "1002";Sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid="+L0+" Order By Orderid Asc";SqlDataReader Reader=sc2.ReaderRows(Sql);
			while(Reader.Read())
			{
				this.ddl_Classid.Items.Add(new ListItem(Reader["TypeName"].ToString(),Reader["Mid"].ToString()));
			}
			Reader.Close();
		}
		
		private void BindHotInfo()
		{
			string Subid=pub_Subid;
			string Newstype="1002";
			// Hot entries for type 1002 in the session site.
			DataView dv=siD.Information_Hot(Newstype,Subid);
			lit_Info_Hot.DataSource=dv;
			lit_Info_Hot.DataBind();
			dv.Dispose();
		}

		private void BindFriendLinks()
		{
			// An unparsable Subid becomes 0, and at most five links with Flag=1 are returned,
			// names cut to 12 characters, ordered by OrderNum.
			string Sql;long Subid;long.TryParse(pub_Subid,out Subid);string L0 = Subid.ToString();Sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+L0+" Order By OrderNum Asc";DataView dv=sc2.ReaderDataView(Sql);
			lit_Friend.DataSource=dv;
			lit_Friend.DataBind();dv.Dispose();
		}
	}
}
