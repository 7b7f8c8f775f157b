/*
 * Lists the companies of the current subweb whose VideoFlag is not 0 and whose VideoUrl is not
 * empty, newest VideoDate first, fifteen rows per page, and lets an administrator act on the
 * checked rows. Page_Load checks the session and the subweb login on every request. On the first
 * request it has btn_Get_Videos_Info load, page and bind the rows, and Video_ItemDataBound fills
 * the computed cells as each row binds. The page number travels in the PageNo query string and in
 * txt_PageNo. Each button handler reads the checkboxes, changes the database or builds a mail
 * link, then redirects to a page number so the list is rebuilt by a fresh request.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Video_Company 的摘要说明。
	/// </summary>
	public class Video_Company : Page
	{
		Publics publics=new Publics();
		Offices my_Offices=new Offices();
		Database my_Database=new Database();

		protected DataGrid grd_Video;
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		protected Button btn_SendMail;
		protected Button btn_Comment;
		protected Button btn_NoComment;
		protected Button btn_Delete;

		/// <summary>
		/// Set from the session in Page_Load and pasted into the listing query's Where clause.
		/// </summary>
		public string pub_Subid;			//子网编号

		private void Page_Load(object sender, EventArgs e)
		{
			// Response.Redirect with one argument ends the response, so the rest of Page_Load does
			// not run when the session has no Subid.
			if(Session["Subid"]==null)
				Response.Redirect("Login.aspx");

			pub_Subid=Session["Subid"].ToString();

			// Runs on postbacks too, so no button handler runs before the login check passes.
			this_Page_Valid();
			if(!this.Page.IsPostBack)
			{
				// On a postback the grid is not rebound; the handlers read the keys and checkboxes
				// that the DataGrid rebuilds from view state.
				btn_Get_Videos_Info();

				//绑定Javascript事件
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		/// <summary>
		/// Passes only when both SuperName and Subid are in the session and System_Subweb_Valid
		/// accepts the pair; otherwise it redirects to Login.aspx.
		/// </summary>
		private void this_Page_Valid()
		{
			if((Session["SuperName"]!=null)&&(Session["Subid"]!=null))
			{
				string vpub_SuperName=Session["SuperName"].ToString();
				string vpub_Subid=Session["Subid"].ToString();

				if(!my_Offices.System_Subweb_Valid(vpub_SuperName,vpub_Subid))
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
		}

		//WEB 窗体设计器生成的代码
		#region WEB 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 WEB 窗体设计器所必需的。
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

		private void btn_Get_Videos_Info()
		{
			string pub_Subid=this.pub_Subid;

			// The inner join drops any company whose UserLevel has no matching Levelid.
			// Video_ItemDataBound reads VideoDate and VideoDays by position, so the column order
			// here must stay.
			string SQL_Clause="Select Comid,Username,CompanyName,Linkman,Phone,RegDate,VideoFlag,VideoDate,VideoDays,VideoState,ServiceName From [bst_Company_Account] As a Inner Join [bst_Company_Service] As s On a.UserLevel=s.Levelid Where Subid="+pub_Subid+" And VideoFlag<>0 And VideoUrl<>'' Order By VideoDate Desc";

			DataView MyDataView=my_Database.ReaderDataView(SQL_Clause);

			PagedDataSource MyList=new PagedDataSource();
			
			MyList.DataSource = MyDataView;
			MyList.AllowPaging = true;
			MyList.PageSize=15;

			int pub_Page=1;					//初始化当前页数

			if(Request.Params["PageNo"]!=null)
			{
				string pub_PageNo=publics.ReplaceString(Request.Params["PageNo"].ToString());

				// PageNo is used only if it is numeric and between 1 and PageCount. With 31 rows
				// PageCount is 3, so PageNo=4 or a non-number falls back to page 1.
				if((publics.IsNumeric(pub_PageNo))&&(Convert.ToInt32(pub_PageNo)>=1)&&(Convert.ToInt32(pub_PageNo)<=MyList.PageCount))
					pub_Page=Convert.ToInt32(pub_PageNo);
			}

			// CurrentPageIndex is zero-based, so page 3 is index 2.
			MyList.CurrentPageIndex=pub_Page-1;			//绑定数据
	
			lbl_Page.Text="共<font color=#ff0000>"+MyDataView.Count.ToString()+"</font>条 分<font color=#ff0000>"+MyList.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+pub_Page.ToString()+"</font>页";

			// This must be set before the grid is bound, because Video_ItemDataBound numbers rows
			// from txt_PageNo.
			txt_PageNo.Text=pub_Page.ToString();		//设置页转向文本框默认值为当前页

			//控制 "第一页" 和 "上一页" 超链接的可操作性
			if(!MyList.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(pub_Page-1);
			}
			else
			{
				// On the first page these links get no URL and are only grayed.
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}

			//控制 "下一页" 和 "最后一页" 超链接的可操作性
			if(!MyList.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(pub_Page+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+MyList.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}

			//数据绑定
			grd_Video.DataSource=MyList;
			grd_Video.DataBind();

			MyDataView.Dispose();		//释放资源
		}

		protected void Video_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header, footer and pager items have a negative ItemIndex and are skipped.
			if(e.Item.ItemIndex>=0)
			{
				//取得认证到期日和认证天数
				string vpub_VideoDate=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				// Positions 7 and 8 of the row are VideoDate and VideoDays in the listing query's
				// column order.
				string vpub_VideoDays=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

				int vpub_PageNo=1;
				if(publics.IsNumeric(txt_PageNo.Text.ToString()))
					vpub_PageNo=Convert.ToInt32(txt_PageNo.Text.ToString());

				// Row numbers continue across pages: on page 3 the fifth item (ItemIndex 4) shows
				// (3-1)*15+4+1 = 35. The 15 must match PageSize.
				e.Item.Cells[0].Text=Convert.ToString((vpub_PageNo-1)*15+e.Item.ItemIndex+1);

				// The shown date is VideoDate plus VideoDays. A VideoDays of 30 shows the date
				// thirty days after VideoDate.
				e.Item.Cells[5].Text=Convert.ToDateTime(vpub_VideoDate).AddDays(Convert.ToInt32(vpub_VideoDays)).ToShortDateString();

				e.Item.Cells[6].Text=publics.Public_VideoState(e.Item.Cells[6].Text);

				// The check mark appears only when the cell text is exactly "2".
				if(e.Item.Cells[7].Text=="2")
					e.Item.Cells[7].Text="√";
				else
					e.Item.Cells[7].Text="";
			}
		}

		/// <summary>
		/// The typed value is not range-checked here; btn_Get_Videos_Info falls back to page 1 on
		/// the next load if it is invalid.
		/// </summary>
		protected void btn_GoPage_Click(object sender, EventArgs e)
		{
			//取得窗体信息
			string pub_PageNo=publics.ReplaceString(txt_PageNo.Text.ToString());

			//跳转到制定页面
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pub_PageNo.ToString());
		}

		protected void btn_SendMail_Click(object sender, EventArgs e)
		{
			string vpub_Param="";			//取得参数

			// DataKeys[i] holds the key of grid item i, so keys and checkboxes are read in step.
			for(int i=0;i<grd_Video.Items.Count;i++)
			{
				//初始化Comid,Checked
				int vpub_Comid=Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox MyCheckBox=(CheckBox)grd_Video.Items[i].FindControl("chk_Comid");

				if(MyCheckBox.Checked)
					vpub_Param=vpub_Param+","+vpub_Comid.ToString();
			}
		
			// Checked Comids 5 and 9 build ",5,9", and Substring(1) drops the leading comma to
			// give "5,9".
			if(vpub_Param.Length>0)
				vpub_Param=vpub_Param.Substring(1);
			else
			{
				// With nothing checked, a script alerts and goes back, and the return skips the
				// redirect.
				Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
				return;
			}

			// PrevUrl carries the current path with its PageNo so the mail page can return here.
			// Param carries the comma-separated Comids.
			Response.Redirect("Company_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+vpub_Param);
		}

		protected void btn_Delete_Click(object sender, EventArgs e)
		{
			string SQL_Clause,VideoUrl,VideoPhotoUrl;

			for(int i=0;i<grd_Video.Items.Count;i++)
			{
				//初始化Comid,Checked
				int vpub_Comid=Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox MyCheckBox=(CheckBox)grd_Video.Items[i].FindControl("chk_Comid");

				if(MyCheckBox.Checked)
				{
					//取得影音简历文件和影音图片简历文件
					SQL_Clause="Select VideoUrl,VideoPhotoUrl From [bst_Company_Account] Where Comid="+vpub_Comid.ToString();
					SqlDataReader MyDataReader=my_Database.ReaderRow(SQL_Clause);

					//判断文件是否存在,存在就删除
					if(MyDataReader!=null)
					{
						VideoUrl=MyDataReader["VideoUrl"].ToString();
						VideoPhotoUrl=MyDataReader["VideoPhotoUrl"].ToString();

						// A file is deleted only when its stored name is not empty and the file
						// exists under the upload folder.
						if((VideoUrl.Length>0)&&(File.Exists(Server.MapPath("../UpLoadFiles/Company/VideoFile/"+VideoUrl))))
							File.Delete(Server.MapPath("../UpLoadFiles/Company/VideoFile/"+VideoUrl));
						if((VideoPhotoUrl.Length>0)&&(File.Exists(Server.MapPath("../UpLoadFiles/Company/VideoPhotoFile/"+VideoPhotoUrl))))
							File.Delete(Server.MapPath("../UpLoadFiles/Company/VideoPhotoFile/"+VideoPhotoUrl));

						MyDataReader.Close();
					}

					//更新企业信息表字段
					SQL_Clause="Update [bst_Company_Account] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Comid="+vpub_Comid.ToString();
					my_Database.UpdateData(SQL_Clause);
				}
			}

			// If removals leave fewer pages than the current PageNo, the reload falls back to page
			// 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		protected void btn_Comment_Click(object sender, EventArgs e)
		{
			string SQL_Clause;

			for(int i=0;i<grd_Video.Items.Count;i++)
			{
				//初始化Comid,Checked
				int vpub_Comid=Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox MyCheckBox=(CheckBox)grd_Video.Items[i].FindControl("chk_Comid");

				if(MyCheckBox.Checked)
				{
					//更新企业信息表字段
					SQL_Clause="Update [bst_Company_Account] Set VideoFlag=2 Where Comid="+vpub_Comid.ToString();
					my_Database.UpdateData(SQL_Clause);
				}
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		protected void btn_NoComment_Click(object sender, EventArgs e)
		{
			string SQL_Clause;

			for(int i=0;i<grd_Video.Items.Count;i++)
			{
				//初始化Comid,Checked
				int vpub_Comid=Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox MyCheckBox=(CheckBox)grd_Video.Items[i].FindControl("chk_Comid");

				if(MyCheckBox.Checked)
				{
					//更新企业信息表字段
					SQL_Clause="Update [bst_Company_Account] Set VideoFlag=1 Where Comid="+vpub_Comid.ToString();
					my_Database.UpdateData(SQL_Clause);
				}
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
