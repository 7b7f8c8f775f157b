/*
 * Lists candidate résumés for the current site, twenty per page, to a company session that passes
 * the setting and term checks. Page_Load needs Subid in session. On a first request it checks
 * access, loads the site title, fills the friend-link list and the trade and place drop-downs, and
 * binds the page picked by the PageNo query value. PersonList_ItemDataBound turns each row's codes
 * into names and shows only the first wished job type and place. The go-to-page button redirects
 * with PageNo, so every page change is a fresh GET.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


using DranoVio.Components;

namespace DranoVio.c_Headhunt
{

	public class Person_List : Page
	{
		/// <summary>
		/// Column positions in the rows from Person_Advance_New. PersonList_ItemDataBound reads
		/// ItemArray by these numbers, so they must follow that query's column order.
		/// </summary>
		enum Person_List_Item : int
		{
			Sex = 3, Degree = 4, WorkYears = 5, WishJobType = 6, WorkPlace = 7
		};
		public string pub_WebName;						   
		public string pub_WebDomain;						   
		public string pub_Subid;

		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DataList lit_PersonList;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
        	
		private Publics _public = new Publics();
		private Systems _sy = new Systems();
		private Database _sql = new Database();
		private PersonDB _pe = new PersonDB();

		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					// Access is checked before any data loads. Get_PubData can end the response
					// for a closed site before the lists are bound.
					Get_Purview();
					Get_PubData();
					Get_Friend();//友情链接
					Get_Area1();//行业
					Get_Place();//地区
					Get_Result();
				}

			}
		}
        
		protected void Get_Purview()
		{
			// There is no SuperName bypass here: every visitor needs the four company session
			// values. The login return URL carries no query string.
			if( Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
				Response.Redirect("../Company/Login.aspx?Prevurl=" +Request.CurrentExecutionFilePath.ToString());
			else
			{
				string comSetting = Session["comSetting"].ToString();
				string comTerm = Session["comTerm"].ToString();
				if(comSetting.IndexOf("12")<0 || comTerm=="0")
					Response.Redirect("../c_Public/Error.aspx?Param=2912&PrevUrl=" +Request.CurrentExecutionFilePath.ToString());
			}
		}

		protected void Get_PubData()
		{
			Systems objSystem = new Systems();
			SqlDataReader objRead = objSystem.System_Parameter_Title(pub_Subid);
			if(objRead!=null)
			{			
				if(objRead["WebState"].ToString() == "False")
				{
					Response.Write(objRead["CloseInfo"].ToString());																																										
					objRead.Close();
					Response.End();   
				}
				pub_WebName=objRead["WebName"].ToString();						   
				pub_WebDomain=objRead["WebDomain"].ToString();
				objRead.Close();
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

		/// <summary>
		/// 友情链接
		/// </summary>
		protected void Get_Friend()
		{
			string InitVarSubid = pub_Subid;
			// Takes at most three links for this site, filtered by flag, class and style. The SQL
			// Left call cuts each link name to 12 characters.
			string strSQL = "Select top 3 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + InitVarSubid + " Order By OrderNum Asc";
			DataView myDataView = _sql.ReaderDataView(strSQL);
			lit_Friend.DataSource=myDataView;
			lit_Friend.DataBind();
			myDataView.Dispose();
		}

		/// <summary>
		/// 列表
		/// </summary>
		protected void Get_Area1()
		{	
			string strSQL = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader objRead = _sql.ReaderRows(strSQL);
			while(objRead.Read())
			{
				ddl_Trade.Items.Add(new ListItem(objRead["cnName"].ToString(),objRead["TID"].ToString()));
			}
			objRead.Close();
		}			
		
		/// <summary>
		/// 地区列表
		/// </summary>
		protected void Get_Place()
		{	
			string strSQL = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader objRead = _sql.ReaderRows(strSQL);
			while(objRead.Read())
			{
				ddl_WorkPlace.Items.Add(new ListItem(objRead["cnPlaceName"].ToString(),objRead["Pid"].ToString()));
			}
			objRead.Close();
		}			
		
		/// <summary>
		/// 初始化
		/// </summary>
		protected void Get_Result()
		{			
			string InitVarSubid = pub_Subid;
		
			DataView dtListA = _pe.Person_Advance_New(InitVarSubid);
			// Paging runs in memory over the whole DataView, twenty rows per page.
			PagedDataSource poPage = new PagedDataSource();poPage.DataSource=dtListA;poPage.AllowPaging=true;poPage.PageSize=20;
			int intPageNo=1;

			string strParam;
			if(Request.Params["PageNo"]!=null)
			{
				strParam = _public.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo is used only if it is numeric and within 1 to PageCount; otherwise page 1
				// stays. For example, with 45 rows PageCount is 3: PageNo=3 gives index 2 with
				// rows 41 to 45, while PageNo=7 falls back to page 1.
				if(_public.IsNumeric(strParam) && Convert.ToInt32(strParam)>= 1 && Convert.ToInt32(strParam)<=poPage.PageCount)
					intPageNo = Convert.ToInt32(strParam);
			}
			poPage.CurrentPageIndex = intPageNo-1;
			// The label shows the total row count, the page count and the current page number.
			lbl_PageNo.Text = "共<font color=#ff0000>"+ dtListA.Count.ToString()+"</font>条 分<font color=#ff0000>"+ poPage.PageCount.ToString() +"</font>页 | 当前第<font color=#ff0000>"+intPageNo.ToString()+ "</font>页";
			txt_PageNo.Text = intPageNo.ToString();
			
			// First and Prev get URLs only when the current page is not the first; on the first
			// page they are grayed out and keep no target. Next and Last follow the same rule for
			// the last page.
			if(!poPage.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath+"?PageNo=1";
				hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath+"?PageNo="+Convert.ToString(intPageNo - 1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			if(!poPage.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath+"?PageNo="+Convert.ToString(intPageNo + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath+"?PageNo="+ poPage.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			
			lit_PersonList.DataSource=poPage;
			lit_PersonList.DataBind();

			// The view is disposed only after DataBind has run PersonList_ItemDataBound on every
			// row of the current page.
			dtListA.Dispose();
		}
		
		/// <summary>
		/// 题目
		/// </summary>
		protected void PersonList_ItemDataBound(Object sender, DataListItemEventArgs e) 
		{  
			if ((e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item))
			{
				Label lbl_Sex = (Label) e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label) e.Item.FindControl("lbl_Degree");
				Label lbl_WorkYears = (Label) e.Item.FindControl("lbl_WorkYears");
				Label lbl_WishJob = (Label) e.Item.FindControl("lbl_WishJob");
				Label lbl_WorkPlace = (Label) e.Item.FindControl("lbl_WorkPlace");
				
				string strSex = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_List_Item.Sex].ToString(); //性别
				string strDegree = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_List_Item.Degree].ToString(); //学历
				lbl_Sex.Text = _public.Person_Sex(strSex);
				lbl_Degree.Text = _sy.System_Degree_Read(strDegree,"1");
				string strWorkYears = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_List_Item.WorkYears].ToString(); //工作年限
				lbl_WorkYears.Text = _public.Public_WorkYears(strWorkYears); 
				string strWishJob = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_List_Item.WishJobType].ToString(); //期望职位类型
				// Only the first bar-separated entry is shown. For example, "5-12|6-3|" gives
				// "5-12", and its halves 5 and 12 are passed to the job type lookup.
				if (strWishJob!= System.DBNull.Value.ToString() && strWishJob.Length>0)
				{        
					string[] arrList1;
					
					arrList1 = strWishJob.Split(Convert.ToChar("|"));//第1元替符
					string[] arrList2;
					arrList2=arrList1[0].Split(Convert.ToChar("-"));//第2元替符
					lbl_WishJob.Text = _sy.System_JobType_Read(arrList2[0],arrList2[1],"1");
				}
			
				string strWishPalce = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_List_Item.WorkPlace].ToString(); //期望工作地点
				// Wished places are handled like job types: only the first entry's two codes are
				// looked up.
				if (strWishPalce!= System.DBNull.Value.ToString() && strWishPalce.Length>0)
				{        
					string[] arrList3;
					
					arrList3 = strWishPalce.Split(Convert.ToChar("|"));//第1元替符
					string[] arrList4;
					arrList4=arrList3[0].Split(Convert.ToChar("-"));//第2元替符
					lbl_WorkPlace.Text = _sy.System_Place_Read(arrList4[0],arrList4[1],"1");
				}
			}
		}
				
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string strParam;
			// The typed value is not range-checked here. Get_Result checks it on the redirected
			// request, so any invalid number lands on page 1.
			strParam = _public.ReplaceString(txt_PageNo.Text.ToString());//页码检测			
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strParam.ToString());
		}

	}

}
