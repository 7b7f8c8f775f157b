/*
 * Lists the trainee accounts of the logged-in sub-site that have an uploaded video, in a paged
 * grid. Operators can mail the checked accounts, set their VideoFlag to 2 or 1, or clear the video
 * and remove its files. Session and privilege checks run on every request, and the grid binds only
 * on the first GET. Each action works on the checked rows and redirects back to the same page
 * number, except mail, which hands the ids to Train_SendMail.aspx.
 */
namespace DranoVio.c_WOffices
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	public class Video_Train : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid grd_Video;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_SendMail;
		protected System.Web.UI.WebControls.Button btn_Comment;
		protected System.Web.UI.WebControls.Button btn_NoComment;
		protected System.Web.UI.WebControls.Button btn_Delete;

		public string pub_Subid;
		private Publics pub=new Publics();
		private Offices ofc=new Offices();
		private Database dbase=new Database();

		/// <summary>
		/// Redirects to login when the session has no Subid, then checks the SuperName/Subid pair
		/// through Privilege_Check.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			Privilege_Check();
			if(!Page.IsPostBack)
			{
				DataBind();
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		private void Privilege_Check()
		{
			if(Session["SuperName"]==null || Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			else 
			{
				string spname=Session["SuperName"].ToString();
				string subid=Session["Subid"].ToString();
				if(!ofc.System_Subweb_Valid(spname,subid))
					Response.Redirect("Login.aspx");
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
		/// The query keeps only rows with VideoFlag not 0 and a non-empty VideoUrl, newest
		/// VideoDate first. Its column order matters, because Video_ItemDataBound reads VideoDate
		/// and VideoDays by position 7 and 8. Paging works as in the room list: 15 rows per page,
		/// and a PageNo outside 1 to PageCount shows page 1.
		/// </summary>
		private void DataBind()
		{
			string subid=pub_Subid;
			string strtmp="Select Traid,Username,TrainName,Linkman,Phone,RegDate,VideoFlag,VideoDate,VideoDays,VideoState,ServiceName From [bst_Train_Account] As a Inner Join [bst_Train_Service] As s On a.UserLevel=s.Levelid Where Subid="+subid+" And VideoFlag<>0 And VideoUrl<>'' Order By VideoDate Desc";

			DataView dvv=dbase.ReaderDataView(strtmp);
			PagedDataSource pds=new PagedDataSource();
			pds.DataSource=dvv;
			pds.AllowPaging=true;
			pds.PageSize=15;
			int CurPage=1;
			if(Request.Params["PageNo"]!=null)
			{
				string PageNo=pub.ReplaceString(Request.Params["PageNo"].ToString());
				if(pub.IsNumeric(PageNo) && Convert.ToInt32(PageNo)>=1 && Convert.ToInt32(PageNo)<=pds.PageCount)
					CurPage=Convert.ToInt32(PageNo);
			}
			pds.CurrentPageIndex=CurPage-1;
			lbl_Page.Text="共<font color=#ff0000>"+dvv.Count.ToString()+"</font>条 分<font color=#ff0000>"+pds.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+CurPage.ToString()+"</font>页";
			// Set before binding, because the row numbering in Video_ItemDataBound reads it.
			txt_PageNo.Text=CurPage.ToString();
			if(!pds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurPage-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if(!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			grd_Video.DataSource=pds;
			grd_Video.DataBind();
			dvv.Dispose();
		}
		/// <summary>
		/// For data items, cell 0 gets the running number, (page-1)*15+index+1. Cell 5 shows
		/// VideoDate plus VideoDays as a short date, so 30 days shows the day 30 days after
		/// VideoDate. Cell 6 passes through Public_VideoState, and cell 7 shows a check mark only
		/// for "2".
		/// </summary>
		protected void Video_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex>=0)
			{
				// Reads from the bound DataRowView instead of the cells, so VideoDate and
				// VideoDays need not be grid columns.
				string VideoDate=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string VideoDays=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				int CurPage=1;
				if(pub.IsNumeric(txt_PageNo.Text.ToString()))
					CurPage=Convert.ToInt32(txt_PageNo.Text.ToString());
				e.Item.Cells[0].Text=Convert.ToString((CurPage-1)*15+e.Item.ItemIndex+1);
				e.Item.Cells[5].Text=Convert.ToDateTime(VideoDate).AddDays(Convert.ToInt32(VideoDays)).ToShortDateString();
				e.Item.Cells[6].Text=pub.Public_VideoState(e.Item.Cells[6].Text);
				if(e.Item.Cells[7].Text=="2")
					e.Item.Cells[7].Text="√";
				else
					e.Item.Cells[7].Text="";

			}

		}
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string PageNo=pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PageNo.ToString());
		}
		/// <summary>
		/// Joins the Traid of each checked row with commas: checked 5, 9 and 12 build ",5,9,12",
		/// which becomes "5,9,12". With nothing checked, a script alert goes back one step in
		/// history and no redirect follows.
		/// </summary>
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			string str="";
			for(int i = 0; i < grd_Video.Items.Count; i++)
			{
				int traid=Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox chk_Traid = (CheckBox)grd_Video.Items[i].FindControl("chk_Traid");
				if(chk_Traid.Checked)
					str=str+","+traid.ToString();
			}
			if(str.Length>0)
				str=str.Substring(1);
			else
			{
				Response.Write ("<script>alert('请选择会员！');history.back(-1);</script>");
				return;
			}
			// PrevUrl's own "?PageNo=n" is not encoded, so the receiving page parses PrevUrl as
			// "path?PageNo=n" and Param as a separate value.
			Response.Redirect("Train_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+str);
		}

		/// <summary>
		/// For each checked account, deletes the video and photo files named in the row, then
		/// clears the video fields. VideoFlag=0 and a null VideoUrl drop the account from this
		/// list. The Update runs even when the reader is null.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for(int i = 0; i < grd_Video.Items.Count; i++)
			{
				int traid=Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox chk_Traid = (CheckBox)grd_Video.Items[i].FindControl("chk_Traid");
				if(chk_Traid.Checked)
				{
					string SqlString="Select VideoUrl,VideoPhotoUrl From [bst_Train_Account] Where Traid="+traid.ToString();
					SqlDataReader dr=dbase.ReaderRow(SqlString);
					if(dr !=null)
					{
						string VideoUrl=dr["VideoUrl"].ToString();
						string VideoPhotoUrl=dr["VideoPhotoUrl"].ToString();
						if(VideoUrl.Length>0)
						{
							// Files are deleted only when UploadFilePath returns a path inside the
							// upload folder and the file exists.
							string videoPath=UploadFilePath("../UpLoadFiles/Train/VideoFile/",VideoUrl);
							if(videoPath!=null && System.IO.File.Exists(videoPath))
								System.IO.File.Delete(videoPath);
						}

						if(VideoPhotoUrl.Length>0)
						{
							string photoPath=UploadFilePath("../UpLoadFiles/Train/VideoPhotoFile/",VideoPhotoUrl);
							if(photoPath!=null && System.IO.File.Exists(photoPath))
								System.IO.File.Delete(photoPath);
						}
					}
					if(dr!=null) dr.Close();
					SqlString="Update [bst_Train_Account] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Traid="+traid.ToString();
					dbase.UpdateData(SqlString);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Maps the folder to a full path ending in a separator, then resolves the name against it.
		/// A name whose resolved path falls outside that folder, such as one climbing out with
		/// "..", or a rooted name that Path.Combine keeps as is, fails the case-insensitive prefix
		/// test and yields null. The trailing separator stops a sibling folder that shares the
		/// prefix from matching.
		/// </summary>
		private string UploadFilePath(string folder, string name)
		{
			string basePath=System.IO.Path.GetFullPath(Server.MapPath(folder));
			if(!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
				basePath+=System.IO.Path.DirectorySeparatorChar;
			string fullPath=System.IO.Path.GetFullPath(System.IO.Path.Combine(basePath,name));
			if(!fullPath.StartsWith(basePath,StringComparison.OrdinalIgnoreCase))
				return null;
			return fullPath;
		}

		/// <summary>
		/// Sets VideoFlag to 2 on checked accounts, which the grid's cell 7 shows as a check mark
		/// when that cell holds the flag.
		/// </summary>
		protected void btn_Comment_Click(object sender, System.EventArgs e)
		{
			for(int i = 0; i < grd_Video.Items.Count; i++)
			{
				int traid=Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox chk_Traid = (CheckBox)grd_Video.Items[i].FindControl("chk_Traid");
				if(chk_Traid.Checked)
				{
					string SqlString="Update [bst_Train_Account] Set VideoFlag=2 Where Traid="+traid.ToString();
					dbase.UpdateData(SqlString);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Sets VideoFlag back to 1. The account stays listed, since only 0 is filtered out.
		/// </summary>
		protected void btn_NoComment_Click(object sender, System.EventArgs e)
		{
			for(int i = 0; i < grd_Video.Items.Count; i++)
			{
				int traid=Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox chk_Traid = (CheckBox)grd_Video.Items[i].FindControl("chk_Traid");
				if(chk_Traid.Checked)
				{
					string SqlString="Update [bst_Train_Account] Set VideoFlag=1 Where Traid="+traid.ToString();
					dbase.UpdateData(SqlString);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
