/*
 * Lists the sub-site's links fetched with flag "1" in a DataGrid of 15 rows per page, and deletes
 * the checked rows along with their logo files. Every load requires Session "Subid" and
 * "SuperName", validated by Offices.System_Subweb_Valid, or it redirects to Login.aspx. Only the
 * first load binds the grid. Pager links, the go-to button and the redirect after a delete all
 * pass the page in the PageNo query string, which Link_All checks against the page count.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using System.IO;

using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Other_Link : System.Web.UI.Page
	{

		#region 控件申明

		protected System.Web.UI.WebControls.DataGrid grd_Link;

		protected System.Web.UI.WebControls.Label lbl_Page;

		protected System.Web.UI.WebControls.HyperLink hyl_First;

		protected System.Web.UI.WebControls.HyperLink hyl_Prev;

		protected System.Web.UI.WebControls.HyperLink hyl_Next;

		protected System.Web.UI.WebControls.HyperLink hyl_Last;

		protected System.Web.UI.WebControls.TextBox txt_PageNo;

		protected System.Web.UI.WebControls.Button btn_GoPage;

		protected System.Web.UI.WebControls.Button btn_Delete;
		
		#endregion


		#region 通用申明

		/// <summary>
		/// Set from Session "Subid" on every load and used as the institute id in the link query.
		/// </summary>
		public string pub_Subid;		

		//申明类
		Publics bc = new Publics();

		Offices myoffices = new Offices();

		/// <summary>
		/// Database helper for the delete handler; Link_All's local DataView of the same name hides
		/// it there.
		/// </summary>
		Database mydata = new Database();
		
		#endregion



		#region 系统自动生成的代码

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 页面载入、权限检查
		/// <summary>
		/// The redirect ends the response, so Session "Subid" is never null at the ToString below.
		/// The grid is bound only outside post-backs, so a delete acts on the rows restored with
		/// the posted page.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//系统页面权限设置[开始]
			if (Session["Subid"] == null)
				Response.Redirect("Login.aspx");	

			//操作权限
			pub_Subid = Session["Subid"].ToString();

			//分站用户权限检查
			System_Subweb_Valid();
			if(!Page.IsPostBack)
			{
				//首先加载数据
				Link_All();		

				//删除按钮添加客户端确认
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		#endregion

		#region 分站用户权限检查
		/// <summary>
		/// Both session values must exist and be accepted by System_Subweb_Valid; any missing value
		/// or refusal redirects to Login.aspx.
		/// </summary>
		private void System_Subweb_Valid()
		{

			if (Session["SuperName"] != null && Session["Subid"] != null)
			{				
				string subname = Session["SuperName"].ToString();
									
				string subid = Session["Subid"].ToString();
										
				if (!myoffices.System_Subweb_Valid(subname,subid))
				{
					Response.Redirect("Login.aspx");
				}
				else
				{          
									   
				}
			}
			else
			{
				Response.Redirect("Login.aspx"); 
			}
				
		}
		#endregion


		#region 绑定数据
		private void Link_All()
		{
			//加载所有链接
			string tminstituteid = this.pub_Subid;

			// Flag "1" picks this page's set of links from the same query that Other_Friend calls
			// with "0".
			string gqflag = "1";

			DataView mydata = myoffices.Offices_FriendLink_All(tminstituteid,gqflag);


			//分页
			PagedDataSource objPage = new PagedDataSource();

			objPage.DataSource = mydata ;

			objPage.AllowPaging = true ;

			objPage.PageSize = 15 ;


			int currentPage ;

			if (Request.Params["PageNo"] != null)
			{
				string s_PageNo = bc.ReplaceString(Request.Params["PageNo"].ToString());
				// The range check needs PageCount, so it follows the setup above. For example, 31
				// rows give 3 pages: PageNo=3 is kept, while PageNo=4 or "x" falls back to 1.
				if (bc.IsNumeric(s_PageNo) && Convert.ToInt32(s_PageNo) >= 1 && Convert.ToInt32(s_PageNo) <= objPage.PageCount)
					currentPage = Convert.ToInt32(s_PageNo) ;
				else
					currentPage = 1 ;
			}
			else
			{
				currentPage = 1 ;
			}

			// Zero-based index from the one-based page number.
			objPage.CurrentPageIndex = currentPage-1 ;


			lbl_Page.Text = "共<font color=#ff0000>" + mydata.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPage.PageCount.ToString() 
				+ "</font>页 | 当前<font color=#ff0000>" + currentPage + "</font>页" ;
			// Set before DataBind, since the row numbering in Link_ItemDataBound reads it.
			txt_PageNo.Text = currentPage.ToString();


			// At either end the links keep no URL and are only grayed.
			if (!objPage.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(currentPage - 1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}
	
	
			if (!objPage.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(currentPage + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPage.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}


			grd_Link.DataSource = objPage ;
			grd_Link.DataBind();
		
			//释放资源
			mydata.Dispose();

		}
		#endregion


		#region 显示行
		/// <summary>
		/// Header and footer items have ItemIndex -1 and are skipped. The row number is the global
		/// position: the third row of page 3 gets (3-1)*15+2+1 = 33.
		/// </summary>
		protected void Link_ItemDataBound (object sender, DataGridItemEventArgs e)
		{
			if (e.Item.ItemIndex >= 0)
			{
				//计算第几行
				int s_PageNo = 1 ;
				if (bc.IsNumeric(txt_PageNo.Text.ToString()))
					s_PageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
				e.Item.Cells[0].Text = Convert.ToString( (s_PageNo - 1) * 15 +  e.Item.ItemIndex + 1 );


				// "0" maps to text; any other value maps to image, in red.
				if(e.Item.Cells[2].Text=="0")
					e.Item.Cells[2].Text="文字";
				else
				{
					e.Item.Cells[2].Text="图片";
					e.Item.Cells[2].ForeColor = System.Drawing.Color.Red;
				}


				// "1" maps to passed; any other value maps to blocked, in gray.
				if(e.Item.Cells[3].Text=="1")
					e.Item.Cells[3].Text="通过";
				else
				{
					e.Item.Cells[3].Text="屏蔽";
					e.Item.Cells[3].ForeColor = System.Drawing.Color.Gray;
				}
			}
		}
		#endregion

		#region 跳到指定页
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string s_PageNo = bc.ReplaceString(txt_PageNo.Text.ToString());

			// Any value is sent on; Link_All turns an invalid or out-of-range page into 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + s_PageNo.ToString());
		}
		#endregion

		#region 删除选定信息
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strSQL,strLogo;
			SqlDataReader dr;

			for(int i = 0; i < grd_Link.Items.Count; i++)
			{
				// The grid's data key for row i is the Mid used by both the SELECT and the DELETE.
				int pkid = Convert.ToInt32(grd_Link.DataKeys[i].ToString());
				CheckBox ck = (CheckBox)grd_Link.Items[i].FindControl("chk_Mid");
				
				if (ck.Checked == true)
				{

					strSQL = "Select LogoFile From [bst_Other_FriendLink] Where Mid=" + pkid.ToString();

					dr = mydata.ReaderRow(strSQL);
					if(dr!=null)
					{
						// GetFileName keeps only the last segment of the stored name, so "a/b.gif"
						// becomes "b.gif". That bare name is what goes to UpFileTaken and into the
						// upload path.
						strLogo = Path.GetFileName(dr["LogoFile"].ToString());
						// The file is deleted only for a non-empty name for which UpFileTaken
						// returns false; the row itself is always deleted.
						if(strLogo.Length > 0 && !bc.UpFileTaken("bst_Other_FriendLink","LogoFile","Mid",strLogo,pkid.ToString()))
						{
							//删除图片
							if (File.Exists(Server.MapPath("../UploadFiles/Other/Link/" + strLogo)))
								File.Delete(Server.MapPath("../UploadFiles/Other/Link/" + strLogo));

						}
					}
					// Closed before the DELETE for this row runs.
					if (dr!=null) dr.Close();								


					//执行删除记录 
					mydata.UpdateData("Delete [bst_Other_FriendLink] Where Mid=" + pkid.ToString());
					
				}
			}


			//返回至当前页
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());

		}
		#endregion


	}
}
