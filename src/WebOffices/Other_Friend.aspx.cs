/*
 * Serves an admin page that lists partner links of link type "0" from Offices_FriendLink_All, 15
 * per page, and deletes the ones the admin ticks. Page_Load first runs the session and permission
 * check, then binds the grid only on the first request. Link_Fill writes the current page number
 * into txt_PageNo, and both the row-numbering handler and the delete redirect read it back from
 * there. Deleting removes each ticked row's logo file, when it may be removed, before the database
 * row, then redirects so Link_Fill rebinds the list.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Other_Friend : System.Web.UI.Page
	{
		//系统类
		private Publics dsmcls = new Publics();
		//办公类
		private Offices dsoffcls = new Offices();
		//数据库类
		private Database dsocls = new Database();

		/**********************************************************控件申明部分********************************************************/
		protected System.Web.UI.WebControls.DataGrid grd_Link;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		
		//加载控件时触发
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查权限
			Security_Manage_Valid();
			// Postbacks skip rebinding, so the grid and its DataKeys are rebuilt from view state
			// for the delete handler.
			if(!this.Page.IsPostBack)
			{
				Link_Fill();
				//设置删除按钮属性
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		//检查权限
		private void Security_Manage_Valid()
		{
			// All three session values must exist; any missing one counts as not logged in.
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string supname = Session["SuperName"].ToString(); 
				string supcode = Session["SuperCode"].ToString();  
				string supset = Session["SuperSet"].ToString();  
                //验证管理员登陆信息
				if(dsoffcls.Security_Manage_Valid(supname,supcode)==true)
				{
					//检查权限
					if(supset.IndexOf("1402")<0) Response.Redirect("Error.aspx?Param=9001");
				}
				else
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}

		//构建GDLink控件
		private void Link_Fill()
		{
			string flagstr,linktype;
			// Both values go straight to Offices_FriendLink_All; linktype "0" selects this page's
			// list.
			flagstr = "0";
			linktype = "0";
			//合作伙伴
			DataView dv=dsoffcls.Offices_FriendLink_All(flagstr,linktype);
			PagedDataSource ps=new PagedDataSource();
			ps.DataSource=dv;
			ps.AllowPaging=true;
			ps.PageSize=15;
			int ipage=1;
			//检查是否存在参数Page
			if(Request.Params["PageNo"]!=null)
			{
				string pagestr=dsmcls.ReplaceString(Request.Params["PageNo"].ToString());
				// An out-of-range or non-numeric PageNo falls back to page 1. For example, 40 rows
				// give 3 pages, so PageNo=5 shows page 1.
				if(dsmcls.IsNumeric(pagestr))
					if (Convert.ToInt32(pagestr)>=1 && Convert.ToInt32(pagestr)<=ps.PageCount) ipage=Convert.ToInt32(pagestr);
			}
			// PagedDataSource counts pages from 0, while the URL and label count from 1.
			ps.CurrentPageIndex=ipage-1;
			this.lbl_Page.Text="共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+ps.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+ipage+"</font>页";
			// Stored for Link_ItemDataBound's row numbers and for the redirect after a delete.
			txt_PageNo.Text = ipage.ToString();
			// On the first page the links keep no URL and are only greyed; the last page is
			// handled the same way.
			if(!ps.IsFirstPage)
			{
				//设置首页和前一页连接
				this.hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				this.hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(ipage-1);
			}
			else
			{
				this.hyl_First.ForeColor=System.Drawing.Color.Gray;
				this.hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			if(!ps.IsLastPage)
			{
				//设置尾页和下一页连接
				this.hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(ipage+1);
				this.hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+ps.PageCount.ToString();
			}
			else
			{
				this.hyl_Next.ForeColor=System.Drawing.Color.Gray;
				this.hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			this.grd_Link.DataSource=ps;
			this.grd_Link.DataBind();
			//别忘记关闭数据集
			dv.Dispose();
		}
		//GDLink控件数据行输出处理
		protected void Link_ItemDataBound(Object sender,DataGridItemEventArgs e)
		{ 
			// Header and footer items have ItemIndex -1 and are left untouched.
			if(e.Item.ItemIndex>=0)
			{
				int iparm=1;
				if(dsmcls.IsNumeric(txt_PageNo.Text.ToString())) iparm=Convert.ToInt32(txt_PageNo.Text.ToString());
				// Gives the running row number across pages. For example, page 3 with ItemIndex 4
				// gives (3-1)*15+4+1 = 35. The 15 must match PageSize.
				e.Item.Cells[0].Text = Convert.ToString((iparm-1)*15+e.Item.ItemIndex+1);
				//输出
				if(e.Item.Cells[2].Text=="0") 
					e.Item.Cells[2].Text="文字";
				else
				{
					e.Item.Cells[2].Text="图片";
					e.Item.Cells[2].ForeColor = System.Drawing.Color.Red;
				}
				//输出
				if(e.Item.Cells[3].Text=="1") 
					e.Item.Cells[3].Text="通过";
				else
				{
					e.Item.Cells[3].Text="屏蔽";
					e.Item.Cells[3].ForeColor = System.Drawing.Color.Gray;
				}
			}
		}
		//分页转向
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string iparm=dsmcls.ReplaceString(txt_PageNo.Text.ToString());
			// The value is not range-checked here; Link_Fill does that on the redirected request.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+iparm.ToString());
		}

		/**********************************************************批量删除********************************************************/
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strSQL;
			int mid;
            
			for(int i=0;i<grd_Link.Items.Count;i++)
			{
				// DataKeys is indexed in step with Items, so key i is the Mid of row i.
				mid = Convert.ToInt32(grd_Link.DataKeys[i].ToString());
				CheckBox grd_Checkbox = (CheckBox) grd_Link.Items[i].FindControl("chk_Mid");
				if(grd_Checkbox.Checked==true)
				{
					string strFile;
					//先删除图片
					strSQL="Select LogoFile From [bst_Other_FriendLink] Where Mid="+mid.ToString();
					SqlDataReader dr=dsocls.ReaderRow(strSQL); 
					if(dr!=null)
					{
						strFile = dr["LogoFile"].ToString();
						// The logo is deleted only when a name is stored, UpFileTaken returns
						// false, and the path stays inside the upload folder.
						string strPath = strFile.Length>0 && !dsmcls.UpFileTaken("bst_Other_FriendLink","LogoFile","Mid",strFile,mid.ToString()) ? LogoFile_Path(strFile) : null;
						if(strPath!=null && File.Exists(strPath))  File.Delete(strPath);
						dr.Close();
					}
					//删除链接
					strSQL="Delete [bst_Other_FriendLink] Where Mid="+mid.ToString();
					// The row is deleted even when no reader was returned.
					dsocls.UpdateData(strSQL);
				}
			}
			// Returns to the same page. If deletions leave that page past the end, Link_Fill shows
			// page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		//取得图片文件的完整路径，超出图片目录时返回null
		private string LogoFile_Path(string strFile)
		{
			string basePath = Path.GetFullPath(Server.MapPath("../UploadFiles/Other/Link/"));
			// The trailing separator keeps the prefix test from accepting a sibling folder whose
			// name starts the same way.
			if(!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) basePath += Path.DirectorySeparatorChar;
			// GetFullPath resolves "..", and an absolute strFile makes Combine return strFile
			// itself. In both cases the prefix test below then rejects the result.
			string fullPath = Path.GetFullPath(Path.Combine(basePath, strFile));
			if(!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)) return null;
			return fullPath;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// Hooks Page_Load before base.OnInit runs, so the Load event reaches it.
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
