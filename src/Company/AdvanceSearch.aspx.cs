/*
 * Renders an advanced search form for signed-in company accounts and also answers list requests
 * sent to the same URL. On a first load it checks that the site is open and that the session has
 * the needed company keys. It then fills the recommended-people list, the link list and every
 * top-level dropdown from database tables. On every load, a non-empty jobtypeid, wishworkplace or
 * provinceid value (ViewState first, then the request) makes the page write a comma-separated list
 * for that id and end the response. These are checked in that order, so at most one list is
 * written. Without such a value, each second-level dropdown gets a single 不限 entry with value
 * 1000.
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

namespace DranoVio.Company
{
	public class AdvanceSearch : System.Web.UI.Page
	{
		//网站配置信息 Web Info
		public string pub_WebName;
		/// <summary>
		/// Both public fields are set only by Page_Load_WebInfo, which runs on non-postback
		/// requests, so they are null during postbacks.
		/// </summary>
		public string pub_WebDomain;

		protected DropDownList ddl_JobType;
		protected DropDownList ddl_JobTypeSub;
		protected DropDownList ddl_WorkPlaceArea;
		protected DropDownList ddl_WorkPlaceCity;
		protected DropDownList ddl_Trade;
		protected DropDownList ddl_PublishDate;
		/// <summary>
		/// The three hidden inputs receive the value picked in the matching second-level list,
		/// through the onchange scripts set in Page_Load.
		/// </summary>
		protected HtmlInputHidden hid_JobTypeSub;
		protected HtmlInputHidden hid_WorkPlaceCity;
		protected HtmlInputHidden hid_WishWorkPlaceCity;
		protected DropDownList ddl_JobProperty;
		protected DropDownList ddl_Degree;
		protected DropDownList ddl_WorkYears;
		protected DropDownList ddl_Sex;
		protected DropDownList ddl_MinAge;
		protected DropDownList ddl_MaxAge;
		protected DropDownList ddl_WishWorkPlaceArea;
		protected DropDownList ddl_WishWorkPlaceCity;
		protected CheckBox chk_EnResume;
		protected HtmlInputText txt_Key;
		protected DataList lit_Person_Showme;
		protected DataList lit_Friend;

		//初始化类
		private Components.Publics bapubs=new Components.Publics();
		private Components.Database badata=new Components.Database();
		private Components.Systems basystem=new Components.Systems();

		public AdvanceSearch()
		{
		}

		#region  Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion


		/// <summary>
		/// Returns the ViewState value if present and non-empty, otherwise the jobtypeid request
		/// value, otherwise an empty string. Request searches the query string, form, cookies and
		/// server variables. ViewState only wins after the setter has stored a value.
		/// </summary>
		private string JobTypeId
		{
			get
			{		
				if(ViewState[String.Intern("jobtypeid")]!=null && ViewState[String.Intern("jobtypeid")].ToString()!="")
					return ViewState[String.Intern("jobtypeid")].ToString();
				else if(Request[String.Intern("jobtypeid")]!=null && Request[String.Intern("jobtypeid")].ToString()!="")
					return Request[String.Intern("jobtypeid")];
				else
					return "";
			}
			set{ViewState[String.Intern("jobtypeid")]=value;}
		}

		/// <summary>
		/// Same lookup order as JobTypeId, under the provinceid key.
		/// </summary>
		private string ProvinceId
		{
			get
			{		
				if(ViewState[String.Intern("provinceid")]!=null && ViewState[String.Intern("provinceid")].ToString()!="")
					return ViewState[String.Intern("provinceid")].ToString();
				else if(Request[String.Intern("provinceid")]!=null && Request[String.Intern("provinceid")].ToString()!="")
					return Request[String.Intern("provinceid")];
				else
					return "";
			}
			set{ViewState[String.Intern("provinceid")]=value;}
		}

		/// <summary>
		/// Same lookup order as JobTypeId, under the wishworkplace key.
		/// </summary>
		private string WishWorkPlace
		{
			get
			{		
				if(ViewState[String.Intern("wishworkplace")]!=null && ViewState[String.Intern("wishworkplace")].ToString()!="")
					return ViewState[String.Intern("wishworkplace")].ToString();
				else if(Request[String.Intern("wishworkplace")]!=null && Request[String.Intern("wishworkplace")].ToString()!="")
					return Request[String.Intern("wishworkplace")];
				else
					return "";
			}
			set{ViewState[String.Intern("wishworkplace")]=value;}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{			
			// Bindings run only on the first request, so ViewState keeps the dropdown items across
			// postbacks. Page_Load_WebInfo comes before Authen_Load, so a closed site answers with
			// its notice before any login redirect.
			if(!Page.IsPostBack)
			{
				Page_Load_WebInfo();
				//初始化判断是否有此权限
				Authen_Load();

				//推荐人才
				Person_Showme_Bind();

				//友情链接
				FriendLink_Bind();

				//绑定行业
				Trade_Bind();

				//绑定学历
				Degree_Bind();

				//绑定年龄
				Age_Bind();
			
				//绑定职位类型
				JobType_Bind();
				
				//职位类型-二级联动
				ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeSub(this);");
				// Copies the chosen sub-item's value into hid_JobTypeSub, so the selection reaches
				// the server as that hidden input's value. Both place lists below use the same
				// pattern.
				ddl_JobTypeSub.Attributes.Add("onchange", "javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");

				//期待工作地区-二级联动
				WishWorkPlaceArea_Bind();
				ddl_WishWorkPlaceArea.Attributes.Add("onchange", "XmlPost_WishWorkPlaceCity(this);");
				ddl_WishWorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WishWorkPlaceCity.value=this.options[this.selectedIndex].value;");				

				//目前工作地区-二级联动
				WorkPlaceArea_Bind();
				ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
				ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}
		
			//职位类型
			if(JobTypeId!="")			
				JobTypeSub_UltraBinding(JobTypeId);			
			else
				ddl_JobTypeSub.Items.Add(new ListItem("不限","1000"));
			
			//期待地区
			if(WishWorkPlace!="") 			
				WishWorkPlaceCity_UltraBinding(WishWorkPlace);
			else
				ddl_WishWorkPlaceCity.Items.Add(new ListItem("不限","1000"));

			//工作地区
			if(ProvinceId!="")			
				WorkPlaceCity_UltraBinding(ProvinceId);			
			else
				ddl_WorkPlaceCity.Items.Add(new ListItem("不限","1000"));
		}
		//-----------------------------------------------------
		#region 初始化
		//初始化判断
		private void Authen_Load()
		{		
			// If any of the four session keys is missing, the user is sent to Login.aspx with the
			// current path as Prevurl. Response.Redirect ends the response, so the ToString calls
			// below only run when all keys are set.
			if(Session["Comid"]==null ||
				Session["comUsername"]==null || 
				Session["comSetting"]==null ||
				Session["comTerm"]==null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			
			string commsg=Session["comSetting"].ToString();
			string varterm=Session["comTerm"].ToString();
			// Access needs the text 11 somewhere in comSetting and a comTerm other than 0. IndexOf
			// is a plain substring test, so 10,11 and 110 pass while 1,12 does not.
			if(commsg.IndexOf("11")<0 || varterm=="0")
				Response.Redirect("../Public/Error.aspx?Param=2911&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());		
		}	

		//初始化系统设置		
		private void Page_Load_WebInfo()
		{
			// The id passed is always 0, sent as the string 0.
			int CompanyId = 0;
			Components.Systems basys=new Components.Systems();
			SqlDataReader rd=basys.System_Parameter_Title(CompanyId.ToString());		
			if(rd!=null)
			{
				// When WebState reads False, the CloseInfo text becomes the whole response. The
				// reader is closed first because Response.End stops the request, and no later line
				// runs.
				if(rd["WebState"].ToString() == "False")
				{
					Response.Write (rd["CloseInfo"].ToString());
					rd.Close();
					Response.End();
				}

				//写入meta值---
				pub_WebName = rd["WebName"].ToString();
				pub_WebDomain = rd["WebDomain"].ToString();

				rd.Close();
			}
		}
		#endregion
		//-----------------------------------------------------
		#region 资料读取
		//推荐人才
		private void Person_Showme_Bind()
		{
			// Selects up to 20 resumes whose flags are all 1 and whose ShowmeEndDate is today or
			// later (DateDiff in days <= 0), newest ShowmeDate first. Columns 2 and 3 of this
			// select are read by position in Person_Showme_ItemDataBound.
			string strsql="Select Top 20 r.Resid,r.Perid,r.CurrentJobType,r.CurrentJob,b.Realname,b.ShowmeAds,b.ShowmeDate From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=1 And r.VisitState=1 And r.cnResume=1 And b.ShowmeFlag=1 And DateDiff(d,ShowmeEndDate,Getdate())<=0 Order By b.ShowmeDate Desc";
			DataView dv=badata.ReaderDataView(strsql);
			lit_Person_Showme.DataSource=dv;
			lit_Person_Showme.DataBind();
			dv.Dispose();
		}

		protected void Person_Showme_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator rows are skipped; only data rows carry a DataRowView.
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_CurrentJob=(Label)e.Item.FindControl("lbl_CurrentJob");
				string jobtype=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string job=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				// DBNull.Value.ToString() is an empty string, so this skips rows where either
				// value is null or empty. The looked-up job name is then cut to its first 10
				// characters.
				if(jobtype!=DBNull.Value.ToString() && job!=DBNull.Value.ToString())
				{
					lbl_CurrentJob.Text=basystem.System_JobType_Read(jobtype, job, "1");
					if(lbl_CurrentJob.Text.Length>10)
						lbl_CurrentJob.Text=lbl_CurrentJob.Text.Substring(0,10);
				}
			}
		}

		//友情链接
		private void FriendLink_Bind()
		{
			string strsql;
			string subid="0";
			// subid is fixed at 0. The query therefore selects up to four links with Classid 0,
			// Style 0 and Subid 0, in OrderNum order, with names cut to 12 characters by SQL Left.
			strsql="Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + subid + " Order By OrderNum Asc";
			DataView dv=badata.ReaderDataView(strsql);
			lit_Friend.DataSource=dv;
			lit_Friend.DataBind();
			dv.Dispose();
		}
		#endregion
		//-----------------------------------------------------
		#region 绑定函数
		//绑定职位类型
		private void JobType_Bind()
		{
			string strsql="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader dr=badata.ReaderRows(strsql);
			// The row whose Jid is 1000 is listed as 职位不限 in place of its stored name; the others
			// use cnJobName, in Orderid order.
			while(dr.Read())
				if(dr["Jid"].ToString()=="1000")
					ddl_JobType.Items.Add(new ListItem("职位不限", dr["Jid"].ToString()));
				else
					ddl_JobType.Items.Add(new ListItem(dr["cnJobName"].ToString(), dr["Jid"].ToString()));
			dr.Close();
		}

		//绑定选中的职位类型-ajax读取
		private void JobTypeSub_UltraBinding(string Pid)
		{
			string strfolderid="";
			int id;

			// Only a Pid that parses as an int reaches the query, written back as its integer
			// text. If parsing fails or no rows come back, an empty string is written.
			if(int.TryParse(Pid, out id))
			{
				// Selects the row itself and its direct children, ordered by Parentid. For a
				// positive top-level id (Parentid 0), the row itself sorts ahead of the children,
				// whose Parentid equals id.
				string strsql="Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + id.ToString() + " or Parentid=" + id.ToString() + " Order By Parentid Asc,Orderid Asc";
				DataSet ds=new DataSet();
				ds=badata.ReaderDataSet(strsql);

				if(ds.Tables[0].Rows.Count!=0)
				{
					// Builds id|name pairs joined by commas, prefixes children with "- ", then
					// drops the leading comma. For example, id 5 named A with children 51 B and 52
					// C gives 5|A,51|- B,52|- C.
					strfolderid="," + ds.Tables[0].Rows[0][0].ToString() + "|"  +  ds.Tables[0].Rows[0][1].ToString();
					for(int i=1; i<ds.Tables[0].Rows.Count; i++)
						strfolderid=strfolderid + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " +  ds.Tables[0].Rows[i][1].ToString();
					strfolderid=strfolderid.Substring(1);
				}
			}

			//打印strfolderid,此为ajax读取文件夹关键词
			Response.Write(strfolderid);
			// Ending the response here makes this list the page's whole output, so no HTML is
			// rendered when this method runs.
			Response.End();
		}

		//期待工作地区
		private void WishWorkPlaceArea_Bind()
		{
			string strsql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader dr=badata.ReaderRows(strsql);
			// Same 1000 special case as JobType_Bind, labeled 地区不限.
			while(dr.Read())
				if(dr["Pid"].ToString()=="1000")
					ddl_WishWorkPlaceArea.Items.Add(new ListItem("地区不限", dr["Pid"].ToString()));
				else
					ddl_WishWorkPlaceArea.Items.Add(new ListItem(dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
			dr.Close();
		}

		/// <summary>
		/// 绑定期待工作地区的二级城市
		/// </summary>
		private void WishWorkPlaceCity_UltraBinding(string Pid)
		{
			// Same output format and empty cases as JobTypeSub_UltraBinding, over bst_System_Place
			// rows.
			string strfolderid="";
			int id;

			if(int.TryParse(Pid, out id))
			{
				string strsql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + id.ToString() + " or Parentid=" + id.ToString() + " Order By Parentid Asc,Orderid Asc";
				DataSet ds=new DataSet();
				ds=badata.ReaderDataSet(strsql);

				if(ds.Tables[0].Rows.Count!=0)
				{
					strfolderid="," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
					for(int i=1; i<ds.Tables[0].Rows.Count; i++)
						strfolderid=strfolderid + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
					strfolderid=strfolderid.Substring(1);
				}
			}

			//打印strfolderid,此为ajax读取文件夹关键词
			Response.Write(strfolderid);
			Response.End();
		}

		//目前工作地区
		private void WorkPlaceArea_Bind()
		{
			// Same query and 1000 label as WishWorkPlaceArea_Bind, filling the current work-place
			// list.
			string strsql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader dr=badata.ReaderRows(strsql);
			while(dr.Read())
				if(dr["Pid"].ToString()=="1000")
					ddl_WorkPlaceArea.Items.Add(new ListItem("地区不限", dr["Pid"].ToString()));
				else
					ddl_WorkPlaceArea.Items.Add(new ListItem(dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
			dr.Close();
		}

		/// <summary>
		/// 绑定目前工作地区的二级城市
		/// </summary>
		private void WorkPlaceCity_UltraBinding(string Pid)
		{
			// Same output format and empty cases as WishWorkPlaceCity_UltraBinding, used for the
			// provinceid value.
			string strfolderid = "";
			int id;

			if (int.TryParse(Pid, out id))
			{
				string strsql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + id.ToString() + " or Parentid=" + id.ToString() + " Order By Parentid Asc,Orderid Asc";
				DataSet ds = new DataSet();
				ds = badata.ReaderDataSet(strsql);

				if (ds.Tables[0].Rows.Count != 0)
				{
					strfolderid = "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
					for (int i = 1; i < ds.Tables[0].Rows.Count; i++)
						strfolderid = strfolderid + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
					strfolderid = strfolderid.Substring(1);
				}
			}

			//打印strfolderid,此为ajax读取文件夹关键词
			Response.Write(strfolderid);
			Response.End();
		}

		//绑定行业
		private void Trade_Bind()
		{
			string strsql="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr=badata.ReaderRows(strsql);
			while(dr.Read())
				ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(), dr["TID"].ToString()));
			dr.Close();
		}

		//绑定学历
		private void Degree_Bind()
		{
			string strsql="Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			SqlDataReader dr=badata.ReaderRows(strsql);
			while(dr.Read())
				ddl_Degree.Items.Add(new ListItem(dr["cnName"].ToString(), dr["Mid"].ToString()));
			dr.Close();
		}

		//绑定年龄
		private void Age_Bind()
		{
			// Both age lists get 18 to 60 inclusive, 43 items each, with text and value equal.
			for(int w=18; w<=60; w++)
			{
				ddl_MinAge.Items.Add(new ListItem(w.ToString(), w.ToString()));
				ddl_MaxAge.Items.Add(new ListItem(w.ToString(), w.ToString()));
			}
		}
		#endregion
	}
}
