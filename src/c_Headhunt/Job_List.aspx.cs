/*
 * Shows the newest job postings for the site named by the session's Subid, 20 per page. Page_Load
 * sends visitors without a Subid back to the index page. On the first request it reads the site
 * settings, fills the trade and work-place drop-downs, and binds the list. The page number comes
 * only from the PageNo query value, and every paging link and the Go button lead back here with a
 * new PageNo. Job_ItemDataBound fills each row's work-place label while the DataList binds.
 */
using System;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Headhunt
{
	public class Job_List : System.Web.UI.Page 
	{

		/// <summary>
		/// Public so the .aspx markup can read them. pub_Subid has to be set before subReadSysPara
		/// and subDataBind run, because both query by it.
		/// </summary>
		public string pub_WebName,pub_WebDomain,pub_Subid;//设置公共变量
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DataList lit_Job;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;

		Publics		_Publics =new Publics();
		Systems		_Systems =new Systems();
		Database	_Database =new DranoVio.Components.Database();

		HeadhuntDB  _HeadhuntDB = new HeadhuntDB();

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

		private void Page_Load(object sender, System.EventArgs e)
		{

			if (Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				//检查浏览者授权信息
                pub_Subid = Session["Subid"].ToString();
				
				// Binding runs only on the first request. A postback from the Go button relies on
				// view state, and btn_GoPage_Click turns it into a redirect.
				if (!Page.IsPostBack)
				{
					this.subReadSysPara();
					this.subListTrade();
					this.subListJobPlace();
					this.subDataBind();
				}
			}
		}

		//读取网站参数
		private void subReadSysPara()
		{
			Systems _System  =new Systems();
			SqlDataReader _Reader =_System.System_Parameter_Title(pub_Subid);
					
			if (_Reader!=null)
			{
				// WebState is compared as the text "False". On a match only CloseInfo is written,
				// and Response.End stops the request before the name and domain are read.
				if (_Reader["WebState"].ToString()=="False")
				{
					Response.Write(_Reader["CloseInfo"].ToString());_Reader.Close();Response.End();//关闭网站
				}
				
				pub_WebName	 =_Reader["WebName"].ToString();
				pub_WebDomain=_Reader["WebDomain"].ToString();
			
				_Reader.Close();
			}
		}

		#region 绑定下拉菜单

		//专业类别
		private void subListTrade()
		{
			string		Sql;
			SqlDataReader reader;

			Sql="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			reader=_Database.ReaderRows(Sql);
			while (reader.Read())
			{
				this.ddl_Trade.Items.Add(new ListItem(reader["cnName"].ToString(),reader["TID"].ToString()));
			}
			reader.Close();
		}

		//工作地点
		private void subListJobPlace()
		{
			string		Sql;
			SqlDataReader reader;

			Sql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			reader=_Database.ReaderRows(Sql);
			while (reader.Read())
			{
				this.ddl_WorkPlace.Items.Add(new ListItem(reader["cnPlaceName"].ToString(),reader["Pid"].ToString()));
			}
			reader.Close();
		}

		#endregion

		//列表最新职位信息(分页)
		public void subDataBind()
		{
			string		subid;
			DataView	adobject;
			PagedDataSource pds	=new	PagedDataSource();
			int	CurPage		=	1;
			int datacount;		

			subid = pub_Subid;

			adobject=_HeadhuntDB.Headhunt_Job_New(subid);
			pds.DataSource = adobject;
			pds.AllowPaging = true;
			pds.PageSize = 20;
			// PageCount is valid here because DataSource and PageSize are already set. Example: 45
			// records give 3 pages, so PageNo=2 is used, while 5, 0 or a non-number leave CurPage
			// at 1.
			if (Request.Params["PageNo"]!=null)
			{
				string PageNo;
				PageNo=_Publics.ReplaceString(Request.Params["PageNo"].ToString());
				if (_Publics.IsNumeric(PageNo))
				{
					if ((Convert.ToInt32(PageNo) >= 1) && (Convert.ToInt32(PageNo) <= pds.PageCount))
					{
						CurPage = Convert.ToInt32(PageNo);
					}
				}
			}
			
			pds.CurrentPageIndex = CurPage - 1;
			// Counted on the full view, so the label shows all records, not only the 20 on this
			// page.
			datacount = adobject.Count;//取得记录总数
			
			//显示记录数,总页数，当前页等
			lbl_PageNo.Text="共<font color=#ff0000>"+datacount+"</font>条 分<font color=#ff0000>"+pds.PageCount+"</font>页 | 当前第<font color=#ff0000>"+CurPage+"</font>页";
			txt_PageNo.Text = CurPage.ToString();
			//处理页索引
			if (!pds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+Convert.ToString(CurPage-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if (!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+Convert.ToString(CurPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath+"?PageNo="+pds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}

			lit_Job.DataSource=pds;
			lit_Job.DataBind();
			adobject.Dispose();
		}
		
		//ItemDataBound
		protected void Job_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if ((e.Item.ItemType == ListItemType.AlternatingItem) || (e.Item.ItemType == ListItemType.Item))
			{
				System.Web.UI.WebControls.Label lbl_WorkPlace = (System.Web.UI.WebControls.Label)(e.Item.FindControl("lbl_WorkPlace"));
				DataRowView drv = (DataRowView) e.Item.DataItem;
				// Reads the fourth column of the bound row by position and splits it on '-'. For
				// "1001-1005", the trimmed "1001" and "1005" go to System_Place_Read with "1". An
				// empty value leaves the label as the template set it.
				string str = drv.Row.ItemArray[3].ToString();
				if (str.Length > 0)
				{
					string strPlace = str;
					string[] strArrPlace = strPlace.Split('-');
					lbl_WorkPlace.Text = _Systems.System_Place_Read(strArrPlace[0].Trim(),strArrPlace[1].Trim(),"1");
				}
			}
		}
		
		//跳转到。。页
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string MyPage;
			// Whatever is typed is passed on as PageNo, and subDataBind falls back to page 1 when
			// it is not a number in range.
			MyPage=_Publics.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+MyPage.ToString());
		}

	}
}
