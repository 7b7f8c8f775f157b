/*
 * Serves the company home page and, on the same URL, the option lists for two dependent dropdowns.
 * On a first load it checks the site-open flag, binds five DataLists from SQL queries and fills
 * three dropdowns, adding client onchange script so each child dropdown follows its parent and
 * hidden inputs carry the chosen child values. Then, on every request, a non-empty jobtypeid or
 * provinceid (read from ViewState first, then the request) makes the page write a comma-separated
 * list of child options and end the response. The full page is rendered only when neither id is
 * present.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Index 的摘要说明。
	/// </summary>
	public class Index : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList lit_Person_Advance;
		protected System.Web.UI.WebControls.DataList lit_Contact;
        protected System.Web.UI.WebControls.DropDownList ddl_JobType;
        protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
        protected System.Web.UI.WebControls.DropDownList ddl_Trade;
        protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		protected System.Web.UI.WebControls.DataList lit_Person_Showme;
		protected System.Web.UI.WebControls.DataList lit_Room_New;
		protected System.Web.UI.WebControls.DataList lit_AdsList_90;

		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_WebName2;

		Publics bll_Pub = new Publics();							//前台公共方法类
		Database bll_Fun = new Database();							//数据类
		Systems bll_Sys = new Systems();							//系统管理

		/// <summary>
		/// ViewState takes priority over the request, and Request[...] searches the query string,
		/// form, cookies and server variables in turn. The getter returns an empty string when both
		/// are missing or empty, which Page_Load treats as no child list requested.
		/// </summary>
		private string Url_JobTypeId
		{
			get
			{
				if (ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString()!="")
					return ViewState["jobtypeid"].ToString();
				else if (Request["jobtypeid"] != null && Request["jobtypeid"].ToString()!="")
					return Request["jobtypeid"];
				else
					return "";
			}
			set { ViewState["jobtypeid"] = value; }
		}

		/// <summary>
		/// Same lookup order as Url_JobTypeId, for the province key.
		/// </summary>
		private string Url_ProvinceId
		{
			get
			{
				if (ViewState["provinceid"] != null && ViewState["provinceid"].ToString()!="")
					return ViewState["provinceid"].ToString();
				else if (Request["provinceid"] != null && Request["provinceid"].ToString()!="")
					return Request["provinceid"];
				else
					return "";
			}
			set { ViewState["provinceid"] = value; }
		}


		/// <summary>
		/// The IsPostBack block runs only on the first load. The two checks after it run on every
		/// request. When an id is present, the Ajax_ method ends the response, so a request
		/// carrying a job type id never reaches the province check.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
			{
				// Runs first so that a closed site ends the response before any list query runs.
				Param_WebTitle();

				Data_PersonAdvance();					//猎头推荐简历
				Data_Contact();							//联系方式
				Data_PersonShowme();					//个人简历展示
				Data_RoomList_New();					//视频列表
				Data_Ads_90();							//广告代码
				ddl_Trade_List();						//行业菜单

				//职位信息类别菜单
				ddl_JobType_List();
				// The parent's change calls a client-side function. The child's change copies the
				// selected value into a hidden input so it goes back with the form post.
				ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
				ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");

				//工作地区菜单
				ddl_WorkPlaceArea_List();
				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}

			//绑定职位类别联动菜单
			if (Url_JobTypeId != "")
				Ajax_JobTypeOption(Url_JobTypeId);
			else
				ddl_JobTypeSub.Items.Add(new ListItem("--职位名称--","1000"));

			//绑定工作地区联动菜单
			if (Url_ProvinceId != "")
				Ajax_WorkPlaceOption(Url_ProvinceId);
			else
				ddl_WorkPlaceCity.Items.Add(new ListItem("--工作地区--","1000"));
		}

		/// <summary>
		/// 网站信息
		/// </summary>
		private void Param_WebTitle()
		{
			// SubID 0 selects the same parameter row that Data_Contact reads.
			int SubID = 0;
			SqlDataReader dr;

			//网站信息
			dr = bll_Sys.System_Parameter_Title(SubID.ToString());
			// The reader is indexed here without a Read call, so it is expected to arrive already
			// on its row. A null reader leaves the public fields null.
			if (dr != null)
			{
				// "False" is the ToString form of a false Boolean. When it matches, the closure
				// text replaces the whole page and Response.End stops the request.
				if (dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}

				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				pub_WebName2 = dr["WebName"].ToString();
				// The short form keeps at most five characters, so "ABCDEFG" becomes "ABCDE" and
				// shorter names pass unchanged.
				if (pub_WebName2.Length > 5) pub_WebName2 = pub_WebName2.Substring(0,5);

				dr.Close();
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

		#region 下拉菜单
		/// <summary>
		/// 职能类别菜单
		/// </summary>
		private void ddl_JobType_List()
		{
			//找出所有父类
			string strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader dr = bll_Fun.ReaderRows(strSql);
			while (dr.Read())
			{
				// The top-level row whose Jid is 1000 is listed under a placeholder label instead
				// of its name. Its value 1000 matches the placeholder value that Page_Load gives
				// the child dropdown.
				if (dr["Jid"].ToString() == "1000")
					ddl_JobType.Items.Add(new ListItem("--职能名称--",dr["Jid"].ToString()));
				else
					ddl_JobType.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));
			}
			dr.Close();
		}

		/// <summary>
		/// 联动菜单
		/// </summary>
		/// <param name="ParentID"></param>
		private void Ajax_JobTypeOption(string ParentID)
		{
			string Html="";			//当返回值为空时,取消Web服务
			string strSql;
			int pid;
			// A non-numeric id skips the query, so an empty body is written and the response still
			// ends.
			if (int.TryParse(ParentID, out pid))
			{
				// Returns the parent row plus its direct children. For a top-level parent
				// (Parentid 0), ordering by Parentid puts the parent first, so row 0 is written
				// without the "- " prefix and every later row gets it.
				strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + pid.ToString() + " or Parentid=" + pid.ToString() +" Order By Parentid Asc,Orderid Asc";

				DataSet ds = new DataSet();
				ds = bll_Fun.ReaderDataSet(strSql);
				if (ds.Tables[0].Rows.Count !=0)
				{
					// Rows (5,"A"), (51,"B") and (52,"C") build ",5|A,51|- B,52|- C". Substring(1)
					// then drops the leading comma, giving "5|A,51|- B,52|- C". With no rows, the
					// body stays empty.
					Html = Html + "," + ds.Tables[0].Rows[0][0].ToString() +  "|" + ds.Tables[0].Rows[0][1].ToString();
					for (int i=1; i<ds.Tables[0].Rows.Count; i++)
					{ 
						Html = Html + "," + ds.Tables[0].Rows[i][0].ToString() +  "|- " + ds.Tables[0].Rows[i][1].ToString();
					}
					Html = Html.Substring(1);
				}
			}

			Response.Write(Html);
			// Ending here means the page markup is never rendered for this request, and nothing
			// after the call in Page_Load runs.
			Response.End();
		}

		/// <summary>
		/// 工作地区菜单
		/// </summary>
		private void ddl_WorkPlaceArea_List()
		{
			//找出所有父类
			string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			// Same pattern as ddl_JobType_List over the place table. Pid 1000 gets a placeholder
			// label.
			SqlDataReader dr = bll_Fun.ReaderRows(strSql);
			while (dr.Read())
			{
				if (dr["Pid"].ToString() == "1000")
					ddl_WorkPlaceArea.Items.Add(new ListItem("--工作省份--",dr["Pid"].ToString()));
				else
					ddl_WorkPlaceArea.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();
		}

		/// <summary>
		/// 联动菜单
		/// </summary>
		/// <param name="ParentID"></param>
		private void Ajax_WorkPlaceOption(string ParentID)
		{
			string Html="";			//当返回值为空时,取消Web服务
			string strSql;
			int pid;
			// Same rules and output format as Ajax_JobTypeOption, applied to bst_System_Place
			// keyed by Pid.
			if (int.TryParse(ParentID, out pid))
			{
				strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + pid.ToString() + " or Parentid=" + pid.ToString() +" Order By Parentid Asc,Orderid Asc";

				DataSet ds = new DataSet();
				ds = bll_Fun.ReaderDataSet(strSql);
				if (ds.Tables[0].Rows.Count !=0)
				{
					Html = Html + "," + ds.Tables[0].Rows[0][0].ToString() +  "|" + ds.Tables[0].Rows[0][1].ToString();
					for (int i=1; i<ds.Tables[0].Rows.Count; i++)
					{ 
						Html = Html + "," + ds.Tables[0].Rows[i][0].ToString() +  "|- " + ds.Tables[0].Rows[i][1].ToString();
					}
					Html = Html.Substring(1);
				}
			}

			Response.Write(Html);
			Response.End();
		}

		/// <summary>
		/// 行业菜单
		/// </summary>
		private void ddl_Trade_List()
		{
			string strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			// Lists every trade with no placeholder row, in Orderid order.
			SqlDataReader dr = bll_Fun.ReaderRows(strSql);
			while (dr.Read())
			{
				ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			}
			dr.Close();
		}
		#endregion

		#region 数据绑定
		/// <summary>
		/// 猎头推荐简历
		/// </summary>
		private void Data_PersonAdvance()
		{
			string strSql;

			// Takes the 20 most recently updated rows with Flag=1. The inner joins drop any entry
			// whose Perid lacks an account or basic-info row. Keep the column order, because
			// Person_Advance_ItemDataBound reads WishJob at index 3.
			strSql = "Select Top 20 d.Advid,a.Perid,b.RealName,d.WishJob,d.UpdateDate From [bst_Person_Advance] As d";
			strSql = strSql + " Inner Join [bst_Person_Account] As a On d.Perid=a.Perid";
			strSql = strSql + " Inner Join [bst_Person_Basic] As b On d.Perid=b.Perid";
			strSql = strSql + " Where d.Flag=1";
			strSql = strSql + " Order By d.UpdateDate Desc";

			DataView dv = bll_Fun.ReaderDataView(strSql);
			lit_Person_Advance.DataSource = dv;	
			lit_Person_Advance.DataBind();
			// DataBind has already enumerated the view, so disposing it afterwards does not touch
			// the bound items.
			dv.Dispose();
		}

		protected void Person_Advance_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row and are skipped.
			if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_WishJob = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_WishJob");
				string wishjob = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();

				//求职意向
				if (wishjob != System.DBNull.Value.ToString() && wishjob.Length >0)
				{
					string[] tmp2,tmp3;
					// Only the first "|" segment is used, and it must contain a "-". For example,
					// "12-34|56-78" gives "12" and "34" as the first two arguments to
					// System_JobType_Read.
					tmp2 = wishjob.Split('|');
					tmp3 = tmp2[0].Split('-');
					lbl_WishJob.Text = bll_Sys.System_JobType_Read(tmp3[0],tmp3[1],"1");
					// The label text is cut to 11 characters.
					if (lbl_WishJob.Text.Length > 11) lbl_WishJob.Text = lbl_WishJob.Text.Substring(0,11);
				}
			}
		}

		/// <summary>
		/// 联系方式
		/// </summary>
		private void Data_Contact()
		{
            //查询选择项
			string strSql;
			string Subid = "0";

            //系统调用
			strSql = "Select Phone,Fax,Email From [bst_System_Parameter] Where Subid=" + Subid.ToString();

			DataView dv = bll_Fun.ReaderDataView(strSql);
			lit_Contact.DataSource = dv;	
			lit_Contact.DataBind();
			dv.Dispose();
		}

		/// <summary>
		/// 个人简历展示
		/// </summary>
		private void Data_PersonShowme()
		{
            //查询选择项
			string strSql;

            //系统调用
			strSql = "Select Top 10 r.Resid,r.Perid,r.CurrentJobType,r.CurrentJob,b.Realname,b.Sex,b.Degree,b.ShowmeAds,b.ShowmeDate";
			strSql = strSql + " From [bst_Person_Resume] As r ";
			strSql = strSql + " Inner Join [bst_Person_Account] As a On r.Perid=a.Perid";
			strSql = strSql + " Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid";
			// DateDiff(d, ShowmeEndDate, Getdate()) <= 0 keeps rows whose end date is today or
			// later, compared by calendar day.
			strSql = strSql + " Where r.Flag=1 And r.VisitState=1 And r.cnResume=1 And b.ShowmeFlag=1 And DateDiff(d,ShowmeEndDate,Getdate())<=0";
			strSql = strSql + " Order By b.ShowmeDate Desc";

			DataView dv = bll_Fun.ReaderDataView(strSql);
			lit_Person_Showme.DataSource = dv;	
			lit_Person_Showme.DataBind();
			dv.Dispose();
		}

		protected void Person_Showme_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_Sex			= (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Sex");
				System.Web.UI.WebControls.Label lbl_Degree		= (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Degree");
				System.Web.UI.WebControls.Label lbl_CurrentJob	= (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_CurrentJob");

				// The indexes follow the query's column order: 5 is Sex, 6 is Degree, 2 is
				// CurrentJobType and 3 is CurrentJob.
				string sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string jobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string jobAd = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();

				lbl_Sex.Text		= bll_Pub.Person_Sex(sex);
				lbl_Degree.Text		= bll_Sys.System_Degree_Read(degree,"1");

				//目前职业
				if (jobType != System.DBNull.Value.ToString() && jobAd != System.DBNull.Value.ToString())
					lbl_CurrentJob.Text = bll_Sys.System_JobType_Read(jobType,jobAd,"1");
			}
		}
		#endregion

		#region 数据绑定
		/// <summary>
		///	广告代码(90*31)
		/// </summary>
		private void Data_Ads_90()
		{
			//查询选择项
			string strSql;
			string Subid = "0";				//系统调用

			// Keeps only current ads, whose BeginDate is on or before today and EndDate on or
			// after today, compared by day. Results are limited to page 4, size 90 by 31, Subid 0
			// and at most 40 rows.
			strSql = "Select Top 40 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=4 And AdWidth=90 And AdHeight=31 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + Subid.ToString() + " Order By Orderid Asc";

			DataView dv = bll_Fun.ReaderDataView(strSql);
			lit_AdsList_90.DataSource = dv;	
			lit_AdsList_90.DataBind();
			dv.Dispose();
		}

		/// <summary>
		///	推荐视频列表
		/// </summary>
		private void Data_RoomList_New()
		{
			//查询选择项
			string strSql;			

			// Left() trims room and company names to 16 and 18 characters in SQL, so no trimming
			// is needed at bind time.
			strSql = "Select top 8 Mid,Comid,Jobid,Left(RoomName,16) As RoomName,Left(CompanyName,18) As CompanyName,BeginTime,UpdateDate From [bsv_Video_Room_List] Where Flag=1 Order By UpdateDate Desc";

			DataView dv = bll_Fun.ReaderDataView(strSql);
			lit_Room_New.DataSource = dv;	
			lit_Room_New.DataBind();
			dv.Dispose();
		}
		#endregion
	}
}
