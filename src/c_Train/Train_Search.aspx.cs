/*
 * Serves a paged search of training-institution accounts for the site whose id is in
 * Session["Subid"], together with up to 20 recommended institutions and up to 5 friend links.
 * Page_Load copies that id into pub_Subid, and every binding method puts it into its query, so the
 * session check has to come first. On the first request Get_Webinfo can end the response for a
 * closed site before any list is bound. The search criteria and page number live only in the query
 * string: the paging links and the go-to-page button both rebuild a URL with Property, Key and
 * PageNo, and Bind_list reads those values back on the next request.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Train
{
	public class Train_Search : System.Web.UI.Page
	{
		/// <summary>
		/// pub_Subid is set from the session before any binding runs, and the other two fields come
		/// from Get_Webinfo.
		/// </summary>
		public string pub_WebName,pub_Subid,pub_WebDomain;

		protected DataList    lit_Train_Commend;
		protected DataList    lit_Friend;
		protected DataList    lit_TrainList;
		protected Label       lbl_PageNo;
		protected HyperLink   hyl_First;
		protected HyperLink   hyl_Prev;
		protected HyperLink   hyl_Next;
		protected HyperLink   hyl_Last;
		protected TextBox     txt_PageNo;
		protected Button      btn_GoPage;

		Publics       mypub  = new Publics();
		Database      mydb   = new Database();
		Systems       mysys  = new Systems();
		TrainDB       mytra  = new TrainDB();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//验证是否已被客户初始化
			if (Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
				pub_Subid     = Session["Subid"].ToString();

			// Lists are bound only on a first request. A postback from btn_GoPage does not need
			// them because its handler redirects to a fresh request, which binds them again.
			if(!Page.IsPostBack)
			{
				Get_Webinfo();
				Top_Commend();
				Bind_Friend();
				Bind_list();
			}
		}

		//刷新静态页面Web网站基本信息参数
		private void Get_Webinfo()
		{
			Systems mysys      = new Systems();
			SqlDataReader reader;
			reader             = mysys.System_Parameter_Title(pub_Subid);
			if(reader != null)
			{
				// When the site is marked closed, only its CloseInfo text is sent and the request
				// ends.
				if(reader["WebState"].ToString()=="False")
				{
					Response.Write(reader["CloseInfo"].ToString());
					reader.Close();
					Response.End();
				}
				pub_WebName    = reader["WebName"].ToString();
				pub_WebDomain  = reader["WebDomain"].ToString();
				reader.Close();
			}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		//推荐培训机构
		private void Top_Commend()
		{
			string strsql,a1;
			a1    = pub_Subid;
			// Picks at most 20 accounts with UserLevel above 1 whose BeginDate is today or earlier
			// and whose EndDate is today or later, counting whole days, newest UpdateDate first,
			// with each name cut to 15 characters.
			strsql= "Select Top 20 Traid,Left(TrainName,15) As TrainName,UpdateDate "+
				    "From [bst_Train_Account] Where Subid="+a1+" And UserLevel>1 And DateDiff(d,BeginDate,Getdate())>=0 "+
					"And DateDiff(d,EndDate,Getdate())<=0 Order By UpdateDate Desc";
			DataView dv = mydb.ReaderDataView(strsql);
			lit_Train_Commend.DataSource=dv;
			lit_Train_Commend.DataBind();
			dv.Dispose();
		}

		//友情链接
		protected void Bind_Friend()
		{
			// Takes up to 5 links with Flag 1, Classid 0 and Style 0 for this site, in ascending
			// OrderNum.
			string strsql,a1;
			a1     = pub_Subid;
			//友情联盟
			strsql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] "+
				"Where Flag=1 And Classid=0 And Style=0 And Subid="+a1+" Order By OrderNum Asc";
			DataView dvf  = mydb.ReaderDataView(strsql);
			lit_Friend.DataSource = dvf;
			lit_Friend.DataBind();
			dvf.Dispose();
		} 

		//查找培训机构
		private void Bind_list()
		{			
			//传入参数
			string parm0="",parm1="",parm2="";
			parm0 = pub_Subid;
			// Property stays "0" unless the query supplies a numeric value, and Key stays empty
			// when absent, so the search always gets three arguments.
			parm1 = "0";
            parm2 = "";
			if(Request.Params["Property"] != null  && mypub.IsNumeric(Request.Params["Property"].ToString()))
				  parm1 = mypub.ReplaceString(Request.Params["Property"].ToString());
			if(Request.Params["Key"] != null)
				  parm2 = mypub.ReplaceString(Request.Params["Key"].ToString());

			//分页
			DataView dv = mytra.Train_Account_Search(parm1,parm2,parm0);
			PagedDataSource pds = new PagedDataSource();
			pds.DataSource=dv;
			pds.AllowPaging=true;
			// PageSize must be set before PageCount is read in the PageNo check below, since
			// PageCount is derived from it.
			pds.PageSize=20;
			int CurPage=1;
			if(Request.Params["PageNo"] !=null)
			{
				string PageString=mypub.ReplaceString(Request.Params["PageNo"].ToString());
				// A PageNo that is not numeric or falls outside 1..PageCount leaves CurPage at 1.
				// For example, 45 rows make 3 pages, so PageNo=5 and PageNo=abc both show page 1.
				if(mypub.IsNumeric(PageString)==true && Convert.ToInt32(PageString)>=1 && Convert.ToInt32(PageString)<=pds.PageCount)
					CurPage=Convert.ToInt32(PageString);
			}
			// CurrentPageIndex is zero-based, so page 1 maps to index 0.
			pds.CurrentPageIndex=CurPage-1;
			lbl_PageNo.Text="共<font color=#ff0000>"+dv.Count+"</font>条 分<font color=#ff0000>"+pds.PageCount+"</font>页 | 当前第<font color=#ff0000>"+CurPage+"</font>页";
			txt_PageNo.Text=CurPage.ToString();

			//调试页码
			if(!pds.IsFirstPage)
			{
				// Each link keeps Property and the URL-encoded Key so every page repeats the same
				// search. On the first page, First and Prev are only greyed out.
				hyl_First.NavigateUrl  = Request.CurrentExecutionFilePath +"?Property="+parm1+"&Key="+Server.UrlEncode(parm2)+"&PageNo=1";
				hyl_Prev.NavigateUrl   = Request.CurrentExecutionFilePath +"?Property="+parm1+"&Key="+Server.UrlEncode(parm2)+"&PageNo="+Convert.ToString(CurPage-1);
			}
			else
			{
				hyl_First.ForeColor    = Color.Gray;
				hyl_Prev.ForeColor     = Color.Gray;
			}

			if(!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath+"?Property="+parm1+"&Key="+Server.UrlEncode(parm2)+"&PageNo="+Convert.ToString(CurPage+1);
				// Last points at PageCount. On page 3 of 3, both Next and Last are greyed out.
				hyl_Last.NavigateUrl  = Request.CurrentExecutionFilePath+"?Property="+parm1+"&Key="+Server.UrlEncode(parm2)+"&PageNo="+pds.PageCount;
			}
			else
			{
				hyl_Next.ForeColor    = Color.Gray;
				hyl_Last.ForeColor    = Color.Gray;
			}
			//输出结果
			lit_TrainList.DataSource=pds;
			lit_TrainList.DataBind();
			dv.Dispose();
		}

		//数据绑定
		protected void TrainList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            // Only data rows carry a DataRowView, so header, footer and separator items are
            // skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //计算变量
                Label lblProperty = (Label)e.Item.FindControl("lbl_Property");
                Label lblLocus = (Label)e.Item.FindControl("lbl_Locus");

                //取出行数据
                string dr_Traid = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                // Cells are read by position 2, 3 and 4 of the rows Train_Account_Search returns,
                // so changing its column order changes what these labels show.
                string dr_LocusArea = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string dr_LocusCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

                //编译数据
                lblProperty.Text = mypub.Train_Property(dr_Traid);
                lblLocus.Text = mysys.System_Place_Read(dr_LocusArea, dr_LocusCity, "1");
            }
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string PageNo;
			string property="0";
			string strkey="";
			
			// Property and Key come from the current query string rather than from form fields, so
			// a page jump keeps the search being viewed.
			if(Request.Params["Property"] != null  && mypub.IsNumeric(Request.Params["Property"].ToString()))
				  property = mypub.ReplaceString(Request.Params["Property"].ToString());

			if(Request.Params["Key"] != null)
				  strkey = mypub.ReplaceString(Request.Params["Key"].ToString());

			// The typed page number is not range-checked here. Bind_list checks it on the
			// redirected request and shows page 1 when it is out of range.
			PageNo= mypub.ReplaceString(this.txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Property="+property+"&Key="+Server.UrlEncode(strkey)+"&PageNo="+PageNo.ToString());
		}
	}
}
