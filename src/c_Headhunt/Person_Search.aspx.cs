/*
 * Lists candidate records for a headhunting user, filtered by trade, work place, publish date and
 * keyword, and shown twenty to a page. Page_Load first checks the session. On a first request it
 * then runs the account check, loads the site settings, fills the link list and the trade and
 * place lists, and binds the current page. Every filter and the page number travel in the query
 * string, so the Go button does not rebind the list; it redirects to a new URL that the next first
 * request reads again. PersonList_ItemDataBound turns each bound row's sex, degree, years and
 * first wished job and place into display text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace DranoVio.c_Headhunt
{
	/// <summary>
	/// 猎头服务、搜索人才类
	/// </summary>
	public class Person_Search : System.Web.UI.Page
	{
		/// <summary>
		/// Load_Parameter fills pub_WebName and pub_WebDomain only on a first request, so they stay
		/// null on postbacks; pub_Subid is read from the session on every request.
		/// </summary>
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

		DranoVio.Components.Publics bll = new DranoVio.Components.Publics();
		DranoVio.Components.Systems sys = new DranoVio.Components.Systems();
		DranoVio.Components.Database data = new DranoVio.Components.Database();
		DranoVio.Components.PersonDB psdb = new DranoVio.Components.PersonDB();

		private void Page_Load(object sender, System.EventArgs e) 
		{
			// With no Subid in the session the user is sent to the index page, and the else branch
			// reads the value only when it exists.
			if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// The lists and the result page are built only on a first request; postbacks keep
				// what view state holds, and btn_GoPage_Click leaves by redirect.
				if (!Page.IsPostBack)
				{
					// The account check comes before any data is loaded, so a user who is
					// redirected never reaches the queries below.
					Headhunt_validate();
					Load_Parameter();

					LinkList();
					Load_Trade();
					Load_WorkPlace();
					Get_CurrentPage();
				}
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
		/// 验证猎头服务是否填写网站到期时间
		/// </summary>
		private void Headhunt_validate()
		{
			// All four company session values must be present; if any is missing the redirect ends
			// the request, so the ToString calls below never meet a null.
			if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
				Response.Redirect("../Company/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

			string str_Setting = Session["comSetting"].ToString();
			string str_Term = Session["comTerm"].ToString();
			// The setting is tested as a substring, so the check passes wherever those two
			// characters appear in it; a term of "0" also sends the user to the error page.
			if (str_Setting.IndexOf("12") < 0 || str_Term == "0") 
				Response.Redirect("../c_Public/Error.aspx?Param=2912&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// 装载系统参数
		/// </summary>
		private void Load_Parameter()
		{
			// This local instance hides the sys field for the rest of the method.
			DranoVio.Components.Systems sys = new DranoVio.Components.Systems();
			SqlDataReader dr = sys.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				// The reader is indexed without a Read call here, so System_Parameter_Title must
				// return it already on a row. When WebState reads "False", CloseInfo is written,
				// the reader is closed and Response.End stops the page.
				if (dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
			}

		}

		/// <summary>
		/// 装载友情链接
		/// </summary>
		private void LinkList()
		{
			string str_Sql;
			string str_Subid = pub_Subid;
			// At most three links are taken, in OrderNum order, and SQL Left cuts each name to 12
			// characters.
			str_Sql = "Select top 3 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink]"
				+ " Where Flag=1 And Classid=0 And Style=0 And Subid=" + str_Subid + " Order By OrderNum Asc";
			DataView dv1 = data.ReaderDataView(str_Sql);
			lit_Friend.DataSource = dv1;
			lit_Friend.DataBind();
			dv1.Dispose();
		}

		/// <summary>
		/// 装载行业类别
		/// </summary>
		private void Load_Trade()
		{
			string str_Sql;
			str_Sql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr = data.ReaderRows(str_Sql);
			// One item is appended per trade row, in Orderid order, after any items the list
			// already holds; TID becomes the item value.
			while (dr.Read())
			{
				this.ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(), dr["TID"].ToString()));
			}
			dr.Close();
		}

		/// <summary>
		/// 装载工作地区
		/// </summary>
		private void Load_WorkPlace()
		{
			string str_Sql;
			// Only top-level places (Parentid 0) with Pid above 1000 are offered.
			str_Sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr = data.ReaderRows(str_Sql);
			while (dr.Read())
			{
				this.ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
			}
			dr.Close();
		}

		/// <summary>
		/// 获取当前页码
		/// </summary>
		private void Get_CurrentPage()
		{
			string str_Subid = pub_Subid;
			
			// Each filter defaults to "0" and keeps that value unless its query parameter passes
			// IsNumeric; the keyword is taken as given after ReplaceString.
			string str_Trade = "0";
			string str_WorkPlace = "0";
			string str_PublishDate = "0";
			string str_Keys ="";
			if (Request.Params["Trade"] != null)
			{
				if (bll.IsNumeric(Request.Params["Trade"].ToString())) str_Trade = bll.ReplaceString(Request.Params["Trade"].ToString());
			}
			if (Request.Params["WorkPlace"] != null)
			{
				if (bll.IsNumeric(Request.Params["WorkPlace"].ToString())) str_WorkPlace = bll.ReplaceString(Request.Params["WorkPlace"].ToString());
			}
			if (Request.Params["PublishDate"] != null)
			{
				if (bll.IsNumeric(Request.Params["PublishDate"].ToString())) str_PublishDate = bll.ReplaceString(Request.Params["PublishDate"].ToString());
			}
			if (Request.Params["Key"] != null) str_Keys = bll.ReplaceString(Request.Params["Key"].ToString());
			DataView dv = psdb.Person_Advance_Search(str_Trade,str_WorkPlace,str_PublishDate,str_Keys,str_Subid);
			PagedDataSource ps = new PagedDataSource();
			ps.DataSource = dv;
			ps.AllowPaging = true;
			ps.PageSize = 20;
			int intPos = 1;
			string str_PageNo;
			if (Request.Params["PageNo"] != null)
			{
				str_PageNo = bll.ReplaceString(Request.Params["PageNo"].ToString());
				// The page number is accepted only when it is numeric and within 1..PageCount, and
				// anything else falls back to page 1. For example, 45 rows give PageCount 3, so
				// PageNo=3 shows rows 41–45 and PageNo=5 shows page 1.
				if (bll.IsNumeric(str_PageNo) && Convert.ToInt32(str_PageNo) >= 1 && Convert.ToInt32(str_PageNo) <= ps.PageCount) intPos = Convert.ToInt32(str_PageNo);
			}
			// PagedDataSource counts pages from zero, so page 1 is index 0.
			ps.CurrentPageIndex = intPos - 1;
			this.lbl_PageNo.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + ps.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + intPos.ToString() + "</font>页";
			this.txt_PageNo.Text = intPos.ToString();
			// On the first page, First and Prev get no URL and are only greyed. Otherwise they
			// point to page 1 and the page before, carrying every filter and the URL-encoded
			// keyword so that the next load rebuilds the same result.
			if (!ps.IsFirstPage)
			{
				this.hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + str_Trade + "&WorkPlace=" + str_WorkPlace + "&PublishDate=" + str_PublishDate + "&Key=" + Server.UrlEncode(str_Keys) + "&PageNo=1";
				this.hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + str_Trade + "&WorkPlace=" + str_WorkPlace + "&PublishDate=" + str_PublishDate + "&Key=" + Server.UrlEncode(str_Keys) + "&PageNo=" + Convert.ToString((intPos-1));
			}
			else
			{
				this.hyl_First.ForeColor = System.Drawing.Color.Gray;
				this.hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}
			// Next and Last point to intPos+1 and PageCount, or are greyed on the last page.
			if (!ps.IsLastPage)
			{
				this.hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + str_Trade + "&WorkPlace=" + str_WorkPlace + "&PublishDate=" + str_PublishDate + "&Key=" + Server.UrlEncode(str_Keys) + "&PageNo=" + Convert.ToString((intPos+1));
				this.hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + str_Trade + "&WorkPlace=" + str_WorkPlace + "&PublishDate=" + str_PublishDate + "&Key=" + Server.UrlEncode(str_Keys) + "&PageNo=" + ps.PageCount.ToString();
			}
			else
			{
				this.hyl_Next.ForeColor = System.Drawing.Color.Gray;
				this.hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}
			this.lit_PersonList.DataSource = ps;
			this.lit_PersonList.DataBind();
			// The view is disposed only after DataBind has read it.
			dv.Dispose();
		}
		
		/// <summary>
		/// 重定浏览器
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string str_PageNo;

			// As in Get_CurrentPage, the filters come from the request parameters of the current
			// URL, not from the drop-down lists.
			string str_Trade = "0";
			string str_WorkPlace = "0";
			string str_PublishDate = "0";
			string str_Keys ="";
			if (Request.Params["Trade"] != null)
			{
				if (bll.IsNumeric(Request.Params["Trade"].ToString())) str_Trade = bll.ReplaceString(Request.Params["Trade"].ToString());
			}
			if (Request.Params["WorkPlace"] != null)
			{
				if (bll.IsNumeric(Request.Params["WorkPlace"].ToString())) str_WorkPlace = bll.ReplaceString(Request.Params["WorkPlace"].ToString());
			}
			if (Request.Params["PublishDate"] != null)
			{
				if (bll.IsNumeric(Request.Params["PublishDate"].ToString())) str_PublishDate = bll.ReplaceString(Request.Params["PublishDate"].ToString());
			}
			if (Request.Params["Key"] != null) str_Keys = bll.ReplaceString(Request.Params["Key"].ToString());
			// The typed number is passed on as entered; Get_CurrentPage checks it on the
			// redirected request and falls back to page 1.
			str_PageNo = bll.ReplaceString(this.txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Trade=" + str_Trade + "&WorkPlace=" + str_WorkPlace + "&PublishDate=" + str_PublishDate + "&Key=" + Server.UrlEncode(str_Keys) + "&PageNo=" + str_PageNo.ToString());
		}
		
		/// <summary>
		/// 数据列表捆绑操作
		/// </summary>
		protected void PersonList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only item and alternating
			// rows are filled.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_Sex = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Sex");
				System.Web.UI.WebControls.Label lbl_Degree = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Degree");
				System.Web.UI.WebControls.Label lbl_WorkYears = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkYears");
				System.Web.UI.WebControls.Label lbl_WishJob = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WishJob");
				System.Web.UI.WebControls.Label lbl_WorkPlace = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkPlace");
				// Columns are read by position, so indexes 3 to 7 depend on the column order that
				// Person_Advance_Search returns.
				string str_Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string str_Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string str_WorkYears = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string str_WishJob = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string str_WishPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string[] arr_WishJob, arr_Job, arr_WishPlace, arr_HomePlace;
				lbl_Sex.Text = bll.Person_Sex(str_Sex);
				lbl_Degree.Text = sys.System_Degree_Read(str_Degree,"1");
				lbl_WorkYears.Text = bll.Public_WorkYears(str_WorkYears);

				// Only a non-empty value is parsed; otherwise the label keeps its markup text. A
				// value such as "A-B|C-D" splits to "A-B" and then to "A" and "B", and only that
				// first pair is looked up, so the first segment must contain a '-' for arr_Job[1]
				// to exist.
				if (str_WishJob != System.DBNull.Value.ToString() && str_WishJob.Length>0)
				{
					arr_WishJob = str_WishJob.Split('|');
					arr_Job = arr_WishJob[0].Split('-');
					lbl_WishJob.Text = sys.System_JobType_Read(arr_Job[0],arr_Job[1],"1");
				}
				// Wished places use the same "x-y|..." format, and only the first pair is looked
				// up.
				if (str_WishPlace != System.DBNull.Value.ToString() && str_WishPlace.Length>0)
				{
					arr_WishPlace = str_WishPlace.Split('|');
					arr_HomePlace = arr_WishPlace[0].Split('-');
					lbl_WorkPlace.Text = sys.System_Place_Read(arr_HomePlace[0],arr_HomePlace[1],"1");
				}

			}
		}
	}
}
