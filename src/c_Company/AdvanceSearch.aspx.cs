/*
 * Builds the advanced resume search form for a logged-in company user, and also serves the lists
 * that form's dropdowns load on the client. Page_Load needs a site id in Session. On a first load
 * it checks that the site is open and that the company may search, then fills the lists and
 * dropdowns from the database and attaches client onchange scripts. On every request, a jobtypeid,
 * wishworkplace or provinceid value (from ViewState or the request) sends the request to the
 * matching *_XmlPost method instead. That method writes a comma-separated "id|name" list and ends
 * the response, so at most one of the three lists is returned.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Discuz.Config;
using Discuz.Entity;
using Discuz.Common;
using Discuz.Forum;
using Discuz.Common.Generic;

namespace DranoVio.c_Company
{
	public class AdvanceSearch : System.Web.UI.Page
	{
		/// <summary>
		/// Set only on a first, non-postback load while the site is open; on postbacks both stay
		/// null.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		/// <summary>
		/// Read from Session on each request; passed to System_Parameter_Title and spliced into the
		/// SQL of LoadQuickSearch and LoadFriend.
		/// </summary>
		public string pub_Subid;

		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		/// <summary>
		/// These hidden fields are filled by the onchange scripts set in Page_Load, so the sub-list
		/// choice made on the client travels back with the form.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.DropDownList ddl_JobProperty;
		protected System.Web.UI.WebControls.DropDownList ddl_Degree;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
		protected System.Web.UI.WebControls.DropDownList ddl_Sex;
		protected System.Web.UI.WebControls.DropDownList ddl_MinAge;
		protected System.Web.UI.WebControls.DropDownList ddl_MaxAge;
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.CheckBox chk_EnResume;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		protected System.Web.UI.WebControls.DataList lit_Person_Showme;
		protected System.Web.UI.WebControls.DataList lit_Friend;

		/// <summary>
		/// fn_Systems is used by Person_Showme_ItemDataBound; Page_Load declares a local variable
		/// with the same name that hides this field there.
		/// </summary>
		DranoVio.Components.Publics		fn_Publics  = new DranoVio.Components.Publics();
		DranoVio.Components.Database		fn_Database = new DranoVio.Components.Database();
		DranoVio.Components.Systems		fn_Systems  = new DranoVio.Components.Systems();


		#region 检测参数

		/// <summary>
		/// A non-empty ViewState value wins over the request parameter; if neither holds a
		/// non-empty value, the getter returns an empty string.
		/// </summary>
		private string pr_Jobtypeid
		{
			set { ViewState["jobtypeid"] = value; }
			get
			{ 
				if(ViewState["jobtypeid"]!=null && ViewState["jobtypeid"].ToString()!="")
				{
					return ViewState["jobtypeid"].ToString();
				}
				else if(Request["jobtypeid"]!=null && Request["jobtypeid"].ToString()!="")
				{
					return Request["jobtypeid"];
				}
				else
				{
					return "";
				}
			}
		}

		/// <summary>
		/// Same lookup order as pr_Jobtypeid, under the key "provinceid".
		/// </summary>
		private string pr_Provinceid
		{
			set { ViewState["provinceid"] = value; }
			get
			{ 
				if(ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
				{
					return ViewState["provinceid"].ToString();
				}
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="")
				{
					return Request["provinceid"];
				}
				else
				{
					return "";
				}
			}
		}

		/// <summary>
		/// Same lookup order as pr_Jobtypeid, under the key "wishworkplace".
		/// </summary>
		private string pr_WishWorkPlace
		{
			set { ViewState["wishworkplace"] = value; }
			get
			{ 
				if(ViewState["wishworkplace"]!=null && ViewState["wishworkplace"].ToString()!="")
				{
					return ViewState["wishworkplace"].ToString();
				}
				else if(Request["wishworkplace"]!=null && Request["wishworkplace"].ToString()!="")
				{
					return Request["wishworkplace"];
				}
				else
				{
					return "";
				}
			}
		}

		#endregion


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 检测参数
			if(Session["Subid"] == null)
			{
				// Without a site id no query can be scoped; Response.Redirect(string) also ends
				// the response.
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();

				if (!Page.IsPostBack)
				{
					DranoVio.Components.Systems fn_Systems = new DranoVio.Components.Systems();
					// The fields are read without calling Read, so the reader is expected to come
					// back already on its row.
					SqlDataReader myReader=fn_Systems.System_Parameter_Title(pub_Subid);
					if(myReader!=null)
					{
						// The text "False" marks a closed site: the close message is written and
						// the response ends before any form is built.
						if(myReader["WebState"].ToString() == "False")
						{
							Response.Write(myReader["CloseInfo"].ToString());
							myReader.Close();
							Response.End();
						}
						pub_WebName = myReader["WebName"].ToString();
						pub_WebDomain = myReader["WebDomain"].ToString();
						myReader.Close();
					}

					// 检测登录
					CheckCorpLogin();

					// 快速找简历
					LoadQuickSearch();

					// 友情链接
					LoadFriend();

					// 加载行业信息
					LoadTrade();

					// 加载学历信息
					LoadDegree();

					// 加载年龄限制
					for(int i=18;i<=60;i++)
					{
						// Ages 18 through 60 inclusive, 43 items in each list, with the same text
						// and value.
						ddl_MinAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
						ddl_MaxAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
					}

					// 加载职位顶级分类
					LoadJobType();

					// 客户端
					ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
					// Copies the chosen sub-category value into hid_JobTypeSub, because that list
					// is filled on the client.
					ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");

					LoadWishWorkPlaceArea();
					// 客户端
					ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");
					ddl_WishWorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WishWorkPlaceCity.value=this.options[this.selectedIndex].value;");

					LoadWorkPlaceArea();
					// 客户端
					ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
					ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
				}

				// Runs on postbacks too. When a parent id is present, Jobtype_XmlPost ends the
				// response, so the checks below are skipped. Otherwise a single "不限" item with
				// value 1000 stands in for the sub-list.
				if(pr_Jobtypeid!="")
				{
					Jobtype_XmlPost(pr_Jobtypeid);
				}
				else
				{
					// 面向职位类别
					ddl_JobTypeSub.Items.Add(new ListItem("不限","1000"));
				}

				// Checked only when no jobtypeid was given, since that branch ends the response.
				if(pr_WishWorkPlace!="")
				{
					WishWorkPlaceCity_XmlPost(pr_WishWorkPlace);
				}
				else
				{
					// 期望工作地点
					ddl_WishWorkPlaceCity.Items.Add(new ListItem("不限","1000"));
				}

				// Reached only when neither earlier parameter was present.
				if(pr_Provinceid!="")
				{
					WorkPlaceCity_XmlPost(pr_Provinceid);
				}
				else
				{
					// 工作地点
					ddl_WorkPlaceCity.Items.Add(new ListItem("不限","1000"));
				}
			}
		}	

		#region WebForm 设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first so that the Load handler is attached before the base
			// class raises Init.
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
		/// Needs all four company session keys. comSetting must contain the substring "11" and
		/// comTerm must not be "0". For example, setting "3,11" with term "5" passes, while setting
		/// "3,12" goes to the error page with Param=2911.
		/// </summary>
		private void CheckCorpLogin()
		{
			// 检测登录
			if(Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
			{
				// Prevurl carries this page's path so the login page can come back here.
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
				return;
			}
	
			string str_Setting = Session["comSetting"].ToString();
			string str_Term = Session["comTerm"].ToString();
			if(str_Setting.IndexOf("11")<0 || str_Term=="0")
			{
				Response.Redirect("../c_Public/Error.aspx?Param=2911&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
		}


		// 快速找简历
		private void LoadQuickSearch()
		{	
			// Takes the 20 most recent entries by ShowmeDate for this site that pass the four flag
			// checks. DateDiff(d,ShowmeEndDate,Getdate())<=0 keeps rows whose end date is today or
			// later: an end date of tomorrow gives -1 and is kept, yesterday gives 1 and is
			// dropped.
			string strSql = "Select Top 20 r.Resid,r.Perid,r.CurrentJobType,r.CurrentJob,b.Realname,b.ShowmeAds,b.ShowmeDate From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where a.Subid="+pub_Subid+" And r.Flag=1 And r.VisitState=1 And r.cnResume=1 And b.ShowmeFlag=1 And DateDiff(d,ShowmeEndDate,Getdate())<=0 Order By b.ShowmeDate Desc";

			DataView dv_Person_Showme = fn_Database.ReaderDataView(strSql);
			lit_Person_Showme.DataSource=dv_Person_Showme;
			lit_Person_Showme.DataBind();
			// Binding has already copied the rows into the DataList items before the view is
			// disposed.
			dv_Person_Showme.Dispose();
		}

		/// <summary>
		/// Replaces each bound row's job label with the text from System_JobType_Read, cut to at
		/// most 10 characters; header and footer items are skipped.
		/// </summary>
		protected void Person_Showme_ItemDataBound(Object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{ 				
				Label lbl_CurrentJob = (Label)e.Item.FindControl("lbl_CurrentJob");
				// Indexes 2 and 3 depend on the column order of the select in LoadQuickSearch, so
				// reordering that select breaks this method.
				string str_CurrentJobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string str_CurrentJob = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				// DBNull.Value.ToString() is an empty string, so a row where either value is null
				// or empty keeps the label's markup text.
				if(str_CurrentJobType!=System.DBNull.Value.ToString() && str_CurrentJob!=System.DBNull.Value.ToString())
				{
					lbl_CurrentJob.Text = fn_Systems.System_JobType_Read(str_CurrentJobType,str_CurrentJob,"1");
					if(lbl_CurrentJob.Text.Length > 10) lbl_CurrentJob.Text = lbl_CurrentJob.Text.Substring(0,10);
				}
			}
		}

		private void LoadFriend()
		{
			// At most 4 links, ordered by OrderNum; the SQL cuts each name to 12 characters.
			string strSql = "Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+pub_Subid+" Order By OrderNum Asc";

			DataView dv_Friend = fn_Database.ReaderDataView(strSql);
			lit_Friend.DataSource=dv_Friend;
			lit_Friend.DataBind();
			dv_Friend.Dispose();
		}


		// 加载职位顶级分类
		private void LoadJobType()
		{
			// Top-level categories only (Parentid=0). The row with Jid 1000 is shown as "职位不限"
			// instead of its stored name.
			string strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader dr = fn_Database.ReaderRows(strSql);
			while(dr.Read())
			{
				if(dr["Jid"].ToString()=="1000")
				{
					ddl_JobType.Items.Add(new ListItem("职位不限",dr["Jid"].ToString()));
				}
				else
				{
					ddl_JobType.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));
				}
			}
			dr.Close();
		}

		// 职位分类或子分类选择后返回二级子分类
		private void Jobtype_XmlPost(string strParent)
		{
			// A non-numeric parent becomes 0, which returns the top-level categories (Parentid=0)
			// and any row with Jid 0.
			string str="";
			int int_Parent;
			if(!int.TryParse(strParent, out int_Parent)) int_Parent = 0;
			// Sorting by Parentid ascending puts the parent row ahead of its children when its own
			// Parentid is smaller than its id. For example, parent 5 "IT" with Parentid 0 and
			// children 51 "Dev" and 52 "QA" give "5|IT,51|- Dev,52|- QA".
			string strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid="+int_Parent+" or Parentid="+int_Parent+" Order By Parentid Asc,Orderid Asc";

			DataSet ds = new DataSet();
			ds = fn_Database.ReaderDataSet(strSql);
			if(ds.Tables[0].Rows.Count>0)
			{
				str = str + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();

				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					str = str + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString() ;
				}
				// Drops the leading comma; with no rows the written text is empty.
				str = str.Substring(1);
			}
			Response.Write(str);
			// Ends the page here so the client receives only this list and no form markup.
			Response.End();
		}


		// 加载期望工作地点
		private void LoadWishWorkPlaceArea()
		{
			// Same pattern as LoadJobType over top-level places, with id 1000 labelled "地区不限".
			string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader dr = fn_Database.ReaderRows(strSql);
			while(dr.Read())
			{
				if(dr["Pid"].ToString()=="1000")
				{
					ddl_WishWorkPlaceArea.Items.Add(new ListItem("地区不限",dr["Pid"].ToString()));
				}
				else
				{
					ddl_WishWorkPlaceArea.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
				}
			}
			dr.Close();
		}

		// 期望工作地点选择后返回二级子分类
		private void WishWorkPlaceCity_XmlPost(string str_Parent)
		{
			// Same output format as Jobtype_XmlPost, built from Pid and cnPlaceName in
			// bst_System_Place.
			string str="";
			int int_Parent;
			if(!int.TryParse(str_Parent, out int_Parent)) int_Parent = 0;
			string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+int_Parent+" or Parentid="+int_Parent+" Order By Parentid Asc,Orderid Asc";

			DataSet ds = new DataSet();
			ds = fn_Database.ReaderDataSet(strSql);
			if(ds.Tables[0].Rows.Count>0)
			{
				str = str + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();

				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					str = str + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString() ;
				}
				str = str.Substring(1);
			}
			Response.Write(str);
			Response.End();
		}


		// 加载目前工作地点
		private void LoadWorkPlaceArea()
		{
			// Same query and labels as LoadWishWorkPlaceArea, but fills the current-workplace
			// dropdown.
			string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader dr = fn_Database.ReaderRows(strSql);
			while(dr.Read())
			{
				if(dr["Pid"].ToString()=="1000")
				{
					ddl_WorkPlaceArea.Items.Add(new ListItem("地区不限",dr["Pid"].ToString()));
				}
				else
				{
					ddl_WorkPlaceArea.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
				}
			}
			dr.Close();
		}

		// 目前工作地点选择后返回二级子分类
		private void WorkPlaceCity_XmlPost(string str_Parent)
		{
			// Same output format as WishWorkPlaceCity_XmlPost, serving the current-workplace city
			// list.
			string str="";
			int int_Parent;
			if(!int.TryParse(str_Parent, out int_Parent)) int_Parent = 0;
			string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+int_Parent+" or Parentid="+int_Parent+" Order By Parentid Asc,Orderid Asc";

			DataSet ds = new DataSet();
			ds = fn_Database.ReaderDataSet(strSql);
			if(ds.Tables[0].Rows.Count>0)
			{
				str = str + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();

				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					str = str + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString() ;
				}
				str = str.Substring(1);
			}
			Response.Write(str);
			Response.End();
		}

		
		// 加载行业信息
		private void LoadTrade()
		{
			// Lists every trade in Orderid order; unlike the job type and place lists, no row is
			// relabelled.
			string strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr = fn_Database.ReaderRows(strSql);
			while(dr.Read())
				ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			dr.Close();
		}


		// 加载学历信息
		private void LoadDegree()
		{
			// Lists every degree in Orderid order, using Mid as the item value.
			string strSql = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			SqlDataReader dr = fn_Database.ReaderRows(strSql);
			while(dr.Read())
				ddl_Degree.Items.Add(new ListItem(dr["cnName"].ToString(),dr["Mid"].ToString()));
			dr.Close();
		}
	}
}
