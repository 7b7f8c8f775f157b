/*
 * Lists the signed-in campus account's information records 20 per page and deletes the ones the
 * user ticks. Info_List reads the records for the session's Camid and username and clamps the
 * PageNo query value into range. It fills the counters and the first, previous, next and last
 * links, then binds one page through a PagedDataSource. Info_ItemDataBound marks each row by its
 * flag column. The delete postback reads the ticked checkboxes with the DataList keys kept from
 * the first request, deletes those records, and redirects back without a page number.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Campus
{
	public class Cam_Info : System.Web.UI.Page
	{
		/// <summary>
		/// Set by Systems_Parameter on the first request only; on the delete postback it stays
		/// null.
		/// </summary>
		public string         pub_WebName;                                               //网站名称
		public string         pub_WebDomain;                                             //网站域名
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.DataList lit_Info;

		Publics dsoPub               = new Publics();                   //公共函数
		CampusDB dsoCampus           = new CampusDB();                  //招聘方数据库
		Database dsoDb               = new Database();                  //数据库连接类
		Systems  dsoSystem           = new Systems();                   //系统参数类
		
		//=================================================
		//升序排列法载入页面，检测用户是否登陆，初始化参数
		//=================================================
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Check_User();                                                         //检测用户是否合法
				Systems_Parameter();                                                  //初始化系统参数
				Info_List();                                                          //读取信息列表
				// The confirm runs in the browser before the postback, and returning false cancels
				// the click. Web control attributes are kept in view state, so adding it once on
				// the first request is enough.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？')");
			}
		}

		//检测用户是否合法
		private void Check_User()
		{  
			if(Session["Camid"]==null || Session["camUsername"]==null)                     //Session值为空跳转至用户登陆页面
			Response.Redirect("../Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		
		//初始化系统参数
		private void Systems_Parameter()
		{
			int            Srl          = 0;
			Systems        dsoSystem    = new Systems();                   //系统参数类
			SqlDataReader  sdrSys;	      	
			
			//系统参数
			sdrSys = dsoSystem.System_Parameter_Title(Srl.ToString()); 
			if(sdrSys!=null)
			{
                // When WebState is "False" the close message is written and Response.End stops the
                // page before the list is built.
                if (sdrSys["WebState"].ToString() == "False")
                {                                                                 //当系统关闭时始终关闭
                    Response.Write(sdrSys["CloseInfo"].ToString()); sdrSys.Close(); Response.End();
                }
				pub_WebName             = sdrSys["WebName"].ToString();           //从系统参数表获得网站名
				pub_WebDomain           = sdrSys["WebDomain"].ToString();
				sdrSys.Close();                                                   //关闭对象
			}
		}
		
		#region Web Form 设计器生成的代码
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
		
		//====================
		//信息列表
		//====================
		private void Info_List()
		{		
			///////////////////////////////////////////////Session处理//////////////////////////////////
			if(Session["Camid"]==null || Session["camUsername"]==null)                 //Session值为空跳转至用户登陆页面
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			//读取Session值
			string   Id           = Session["Camid"].ToString();                         //读取Session值
			string   varUser      = Session["camUsername"].ToString();	
			///////////////////////////////////////////////Session处理//////////////////////////////////
			
            DataView dv = dsoCampus.Campus_Information_List(Id, varUser);

			// PagedDataSource slices the full view into pages, and PageCount is the row count
			// divided by 20, rounded up. For example, 45 rows give 3 pages, and the last page
			// holds 5 rows.
			PagedDataSource objPds = new PagedDataSource();                               //分页类
            objPds.DataSource = dv;
            objPds.AllowPaging = true;
            objPds.PageSize = 20;                                                    //分页常数

			//iPageNo分页变量,CutPage分拆变量(包括将问题拆分,转换拆分字符串)[当前页码]
             int iPageNo;                                                               //当前页码
			// A missing, empty or non-numeric PageNo falls back to page 1.
			if(Request.Params["PageNo"]!=null)                                            //Request.Params["PageNo"]为空时的处理，修正“当单击最后一页，第二页不能返回”
			{
				if(Request.Params["PageNo"].ToString()!="" && dsoPub.IsNumeric(Request.Params["PageNo"].ToString()))
					iPageNo = System.Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					iPageNo = 1;
			}
			else
				iPageNo = 1;
			
			// Out-of-range numbers are clamped: with 3 pages, PageNo=7 shows page 3 and PageNo=0
			// shows page 1. The lower bound is checked second, so the page is at least 1 even when
			// PageCount is 0.
			if (iPageNo > objPds.PageCount)
				iPageNo = objPds.PageCount;
			if (iPageNo < 1)
				iPageNo = 1;
			// CurrentPageIndex is zero-based, so page 3 becomes index 2.
			objPds.CurrentPageIndex = iPageNo - 1;                                    //从0开始
			
			// dv.Count is the full row count, not the number of rows on this page.
			lbl_Page.Text       = "信息："+dv.Count.ToString()+" 条，共 "+objPds.PageCount.ToString()+" 页";
			// Renders as <3> with the number in bold; the outer angle brackets are literal text.
			lbl_CutPage.Text    = "<<b>" + iPageNo.ToString() + "</b>>";            //分页显示(1)
		
			// On the first page the First and Prev links get no URL, and on the last page Next and
			// Last get none, so those links render without a target.
			if(!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl= Request.CurrentExecutionFilePath.ToString()+"?PageNo="+System.Convert.ToString(iPageNo - 1);
			}
			
			if(!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl= Request.CurrentExecutionFilePath.ToString()+"?PageNo="+System.Convert.ToString(iPageNo+1);
				hyl_Last.NavigateUrl= Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds.PageCount.ToString();
			}
				
			// Binding objPds makes only the current page's rows into items, so lit_Info.DataKeys
			// lines up index by index with Items, which the delete handler relies on.
			lit_Info.DataSource  = objPds;   //绑定到数据表
			lit_Info.DataBind();             //绑定模板
            dv.Dispose();
        }

		//===================
		//格式化Item列表
		//===================
		protected void Info_ItemDataBound(object sender, DataListItemEventArgs e)
		{ 
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType ==ListItemType.AlternatingItem)
			{
				Label    lbl_Flag        = (Label)e.Item.FindControl("lbl_Flag");
				// Column index 4 of the bound row; only the exact string "1" shows a tick, and
				// anything else, including an empty value, shows a red cross.
				string   varFlag         = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				if(varFlag=="1")
					lbl_Flag.Text        = "√";
				else
				{
					lbl_Flag.Text        = "×";
					lbl_Flag.ForeColor   = Color.Red;
				}
			}
		}
		
		//===========
		//删除按钮
		//===========
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			///////////////////////////////////////////////Session处理//////////////////////////////////
			if(Session["Camid"]==null || Session["camUsername"]==null)                 //Session值为空跳转至用户登陆页面
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			//读取Session值
			string   Id              = Session["Camid"].ToString();                         //读取Session值
			///////////////////////////////////////////////Session处理//////////////////////////////////
			
			//判断哪个条目被选中
			int      i;
			// On this postback Items and DataKeys are rebuilt from view state, so index i in both
			// refers to the same displayed row.
			for(i=0;i<lit_Info.Items.Count;i++)
			{
				// Convert.ToInt32 throws if a key is not numeric.
				int    intMid     = System.Convert.ToInt32(lit_Info.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Info.Items[i].FindControl("chk_Mid");	
				
				// Each ticked row is deleted in its own call, scoped by the session's Camid as
				// well as the record id.
				if(chk_Mid.Checked)
					dsoCampus.Campus_Information_Delete(Id,intMid.ToString());                     
			}
			
             // Redirecting without PageNo returns to page 1 and rebinds from the database, so
             // deleted rows disappear and an emptied last page is not requested.
             Response.Redirect(Request.CurrentExecutionFilePath.ToString());            //当前页面重定向
		}
	}
}
