/*
 * Lists the graduate records of the logged-in campus account, twenty per page, and lets the user
 * delete the rows they tick. On the first load, Page_Load runs three steps in order: it checks the
 * session, reads the site parameters, and then ListBind pages the DataView from
 * Campus_Student_List into the DataList. Student_ItemDataBound turns the raw sex, degree and flag
 * columns of each row into display text. The PageNo query string picks the page. btn_Delete_Click
 * walks the list's DataKeys and items in step, deletes each checked row and then redirects to the
 * bare page path.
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

using DranoVio.Components;

namespace DranoVio.Campus
{
	/// <summary>
	/// Cam_Student Class
	/// </summary>
	public class Cam_Student : System.Web.UI.Page
	{

		/// <summary>
		/// Filled by Bind_SysParameter on the first load and public, so the page markup can read
		/// the site name and domain.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.DataList lit_Student;

		Publics		ObjPublic		= new Publics();
		CampusDB	ObjCampusDB =	new CampusDB();
		Database		ObjDatabase		=		new Database();
		Systems		ObjSystem =		new Systems();
		
		private void Page_Load( object sender , System.EventArgs e )
		{
            if (!Page.IsPostBack)
            {
                //防止用户还没有登陆就输入此页面的网址
                Is_UserLogin();

                //读取系统数据库中的信息
                Bind_SysParameter();

                //主体部分
                ListBind();

                // The postback only happens when the browser confirm returns true, so
                // btn_Delete_Click runs only after the user accepts.
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？')");   // 删除确认                           
            }
		}

		#region 检测用户是否已经登录==Is_UserLogin()
		private void Is_UserLogin()
		{
			// Both session keys must be present. Response.Redirect ends the request here, so the
			// rest of the first-load steps never run for a visitor who is not logged in.
			if(Session["Camid"]==null || Session["camUsername"]==null) Response.Redirect("../Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		#endregion
		
		#region 读取系统数据库中的信息--Bind_SysParameter
		private void Bind_SysParameter()
		{
			int id = 0;
			Systems scl	=	new Systems();
			SqlDataReader dr = scl.System_Parameter_Title(id.ToString());
			if(dr != null)
			{
				// When the site is switched off, only CloseInfo is sent. The reader is closed
				// before Response.End because End stops the page at once.
				if(dr["WebState"].ToString() == "False") {Response.Write(dr["CloseInfo"].ToString());dr.Close();Response.End();}
				pub_WebName		=	dr["WebName"].ToString();
				pub_WebDomain		=	dr["WebDomain"].ToString();
				dr.Close();
			}
		}
		#endregion
		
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

		#region 显示主体部分--ListBind()
		private void ListBind()
		{
			// ListBind reads both session keys directly below, so the same guard is repeated here
			// before the ToString calls.
			if(Session["Camid"]==null || Session["camUsername"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string Camid = Session["Camid"].ToString();
			string Username = Session["camUsername"].ToString();

			DataView dv = new DataView();
			dv = ObjCampusDB.Campus_Student_List(Camid,Username);

			//分页开始
			PagedDataSource objPds1 = new PagedDataSource();
			objPds1.DataSource = dv;
			objPds1.AllowPaging = true;
			// With 20 rows a page, 45 records give PageCount 3, and the third page shows 5 rows.
			objPds1.PageSize = 20;

			//设置初始化第一页开始的时候为第一页
			int intCurpage;
			// A missing, empty or non-numeric PageNo falls back to page 1. PageNo=3 gives
			// CurrentPageIndex 2, because the index is zero-based.
			if(Request.Params["PageNo"]!=null)
				if(Request.Params["PageNo"].ToString()!="" && ObjPublic.IsNumeric(Request.Params["PageNo"].ToString()) )
					intCurpage=Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					intCurpage=1;
			else
				intCurpage=1;
			objPds1.CurrentPageIndex = intCurpage-1;

			//分页输出
			lbl_Page.Text		=	"毕业生："+dv.Count.ToString()+" 位，共 "+objPds1.PageCount.ToString()+" 页";
			lbl_CutPage.Text	=	"<<b>"+intCurpage.ToString()+"</b>>";

			//首页和尾页的设置
			//如果不是第一页
			if(!objPds1.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intCurpage - 1);
			}
			//如果不是最后一页
			if(!objPds1.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intCurpage + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds1.PageCount.ToString();
			}

			// Binding the PagedDataSource, not the view, so the DataList only receives the rows of
			// the current page.
			lit_Student.DataSource = objPds1;
			lit_Student.DataBind();
			
			dv.Dispose();
		}
		#endregion
		
		//绑定list的数据库到lable
		protected void Student_ItemDataBound(object sender, DataListItemEventArgs e)
		{  
			// Only data rows carry a DataItem; header, footer and separator items are skipped.
			if( e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{ 
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_Flag = (Label)e.Item.FindControl("lbl_Flag");
				
				// The columns are read by position (4, 5 and 8), so the column order returned by
				// Campus_Student_List must stay as it is.
				string lbl_Sex1 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string lbl_Degree1 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string lbl_Flag1 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				
				
				lbl_Sex.Text = ObjPublic.Person_Sex(lbl_Sex1);
				lbl_Degree.Text = ObjSystem.System_Degree_Read(lbl_Degree1,"1");
				// A flag of "1" shows a tick. Any other value, including an empty one, shows a red
				// cross.
				if(lbl_Flag1=="1") lbl_Flag.Text = "√";
				else
				{
					lbl_Flag.Text = "×";
					lbl_Flag.ForeColor = System.Drawing.Color.Red;
				}
			 }
		 }
		
		#region 批量删除事件 --btn_Delete_Click
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if(Session["Camid"]==null || Session["camUsername"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string Camid = Session["Camid"].ToString();

			// Items[i] and DataKeys[i] refer to the same row, so the key and the checkbox are read
			// at the same index. A delete call is made for each checked row.
			for (int i=0;i<lit_Student.Items.Count;i++)
			{
				int Mid = Convert.ToInt32(lit_Student.DataKeys[i]);
				CheckBox cb = (CheckBox)lit_Student.Items[i].FindControl("chk_Mid");
				if (cb.Checked) ObjCampusDB.Campus_Student_Delete(Camid,Mid.ToString());
			}
		    //更新完毕后转向：
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

	}
}
