/*
 * Lists a training account's applications 20 per page and deletes the ones the user checks. On
 * first load, Page_Load checks the session and permission, reads the site name, domain and closed
 * state, then builds a paged view from Train_Apply_List and binds it to lit_Apply.
 * Apply_ItemDataBound gives each row a read or unread icon, a people-count text and a popup link
 * to Tra_Apply_Read.aspx, which marks the record as read. Page links carry PageNo in the query
 * string. The delete button posts back, removes the checked rows for the session's Traid and
 * redirects to rebuild the list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;


namespace DranoVio.Train
{
	/// <summary>
	/// 简历申请查看
	/// </summary>
	public class Tra_Apply : System.Web.UI.Page
	{
		//版权、域名设置
		public string pub_WebName;
		/// <summary>
		/// Public so page markup can use them; SetWebSet fills both, and they stay null when no
		/// parameter reader comes back.
		/// </summary>
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;

		protected System.Web.UI.WebControls.Button btn_Delete;
		
		protected System.Web.UI.WebControls.DataList lit_Apply;

		Publics bll = new Publics();
		TrainDB ondb = new TrainDB();
		Database dal = new Database();
	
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

		#region 页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Postbacks skip this block, so btn_Delete_Click does its own session checks. The
			// DataList items it reads on postback come back from view state, not from a new bind.
			if (!Page.IsPostBack)
			{
				IsLogin();
				//版权、域名设置开始
				SetWebSet();
				//版权、域名设置结束
				Web_Read();
				// When the browser confirm returns false, the form is not submitted, so nothing is
				// deleted.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？')");
			}
		}
		#endregion

		#region 是否登录
		/// <summary>
		/// Response.Redirect ends the response, so when any of the four session keys is missing the
		/// lines after it never run.
		/// </summary>
		private void IsLogin()
		{
			//========================================================
			//是否登录，检查Session，没有登录转向到登录页面
			//========================================================
			if (Session["Traid"]==null || Session["traUsername"]==null || Session["traSetting"]==null || Session["traTerm"]==null)
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string traSetting;
			string traTerm;
			traSetting = Session["traSetting"].ToString();
			traTerm = Session["traTerm"].ToString();

			// A substring test: the permission passes when "16" appears anywhere in traSetting. A
			// traTerm of exactly "0" also sends the user to the error page.
			if (traSetting.IndexOf("16")<0 || traTerm=="0")
				Response.Redirect("../Public/Error.aspx?Param=6916&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

		#region 版权、域名设置
		private void SetWebSet()
		{
			//========================================================
			//读取参数设置,取得版权、域名、关闭设置
			//========================================================
			int Mid = 0;
			Systems bll = new Systems();
	
			// Reads the parameter row for Mid 0; a null reader leaves the name and domain unset
			// and lets the page go on.
			SqlDataReader dr = bll.System_Parameter_Title(Mid.ToString());
			if (dr != null)
			{
				//判断是否关闭
				if (dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					// The reader is closed before Response.End, since End stops execution and the
					// later Close would never run.
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();

				dr.Close();
			}
		}
		#endregion

		#region 读取申请列表
		private void Web_Read()
		{
			if (Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string Traid = Session["Traid"].ToString();

			// Only this account's applications are listed, because Traid comes from the session.
			DataView dv = ondb.Train_Apply_List(Traid);

			//绑定分页类
			PagedDataSource pds = new PagedDataSource(); 
			pds.DataSource = dv;
			pds.AllowPaging = true;
			pds.PageSize = 20;

			//判断istable是否存在id变量,如果不存在pageNo赋值为1
			int pageNo;
			// Request.Params also looks at form, cookie and server values. An empty or non-numeric
			// PageNo falls back to page 1.
			if(Request.Params["PageNo"] != null)
				if(Request.Params["PageNo"].ToString() != "" && bll.IsNumeric(Request.Params["PageNo"].ToString()))
					pageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					pageNo = 1;
			else
				pageNo = 1;

			// The upper clamp must come first. With 45 rows PageCount is 3, so PageNo=7 becomes 3
			// and PageNo=-2 becomes 1. If PageCount is 0, the first clamp gives 0 and the second
			// lifts it to 1.
			if (pageNo > pds.PageCount)
				pageNo = pds.PageCount;
			if (pageNo < 1)
				pageNo = 1;
			// PagedDataSource counts pages from zero, so page 1 is index 0.
			pds.CurrentPageIndex = pageNo - 1;

			//绑定当前是首页和尾页的页码
			lbl_Page.Text = "记录："+dv.Count+" 条，共 "+pds.PageCount+" 页";
			lbl_CutPage.Text = "<<b>"+pageNo+"</b>>";

			//判断并输出首页和前页
			if(!pds.IsFirstPage){
				// On the first page these links keep no NavigateUrl; on the last page the same
				// holds for next and last.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(pageNo-1);
			}

			//判断并输出下一页和过后
			if(!pds.IsLastPage){
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(pageNo+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pds.PageCount;
			}

			//数据绑定列表
			lit_Apply.DataSource = pds;
			lit_Apply.DataBind();
			dv.Dispose();
		}
		#endregion

		#region 加载时的操作
		protected void Apply_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Flag = (Label)e.Item.FindControl("lbl_Flag");
				Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
				Label lbl_Read = (Label)e.Item.FindControl("lbl_Read");

				// Positional reads: column 0 is the key, 6 the people count and 7 the flag, so
				// reordering the columns from Train_Apply_List breaks these lines.
				string Mid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string tMans = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				// Flag "0" shows the unread icon. Tra_Apply_Read sets Flag to 1 when the record is
				// opened, so the icon changes on the next list load.
				if (Flag=="0")
					lbl_Flag.Text = "<img src=../Images/Public/Icon4_UnRead.gif width=14 height=12 align=absMiddle>";
				else
					lbl_Flag.Text = "<img src=../Images/Public/Icon4_Read.gif width=14 height=12 align=absMiddle>";
				
				lbl_Mans.Text = bll.Train_Mans(tMans);

				// Opens the record in a fixed-size popup, passing this row's Mid.
				lbl_Read.Text = "<a href=javascript: onClick=javascript:window.open('Tra_Apply_Read.aspx?Mid="+Mid+"','rslt','width=580,height=600,resizable=no,scrollbars=yes'); class=uline>阅读</a>";
			}
		}
		#endregion

		#region 批量删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if (Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			// Repeats the permission check that Page_Load runs only on first load.
			IsLogin();

			string Traid = Session["Traid"].ToString();

			//循环列表
			for (int i=0;i<lit_Apply.Items.Count;i++)
			{
				//取得Mid
				int Mid = Convert.ToInt32(lit_Apply.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox) lit_Apply.Items[i].FindControl("chk_Mid");
				
				//判断是否选中
				if (chk_Mid.Checked==true)
				{
					//删除单条记录
					dal.UpdateData("Delete [bst_Train_Apply] Where Traid="+Traid+" And Mid="+Mid);
				}
			}
			//刷新页面
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion
	}
}
