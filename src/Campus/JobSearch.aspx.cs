/*
 * Builds a job search form with several side lists, and also answers the form's asynchronous
 * requests for dropdown sub-lists. On the first GET it checks the site state, fills the trade,
 * job-type and province dropdowns, and adds onchange scripts that ask this page for child items.
 * When a request carries jobtypeid or provinceid, Page_Load writes a plain "id|name" list of that
 * parent and its children and ends the response, so no page is rendered for those calls. Otherwise
 * the child dropdowns each get one unrestricted item, and on a first load the friend links, newest
 * information, newest jobs and hot jobs are bound.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Discuz.Forum;
using DranoVio.Components;

namespace DranoVio.Campus
{
	/// <summary>
	/// JobSearch 的摘要说明。
	/// </summary>
	public class JobSearch : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
		protected System.Web.UI.WebControls.DataList lit_Info_New;
		protected System.Web.UI.WebControls.DataList lit_JobList;
		protected System.Web.UI.WebControls.DataList lit_Job_Hot;


		public string pub_WebName;		//当前网站的名称
		public string pub_WebDomain;	//当前网站的域名

		#region 声明对象
        Publics cls_Publics    = new Publics();
        Database cls_Database  = new Database();
		Systems cls_Systems = new Systems();
		#endregion


		#region 页面加载及绑定容器
		/// <summary>
		/// A request with jobtypeid or provinceid still runs the first-load block. After that the
		/// Jobtypeid or Provinceid branch writes its sub-list and ends the response, and jobtypeid
		/// wins when both are present. Without either value, each child dropdown gets a single item
		/// valued 1000, the same id that the top-level binders relabel as unrestricted.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Page.IsPostBack==false)
			{
				Func_SystemParameter();	//取得网站参数
				Func_TradeBind();		//所属行业绑定(ddl_Trade)
				Func_BindJobType();		//职位类别绑定(ddl_JobType)
				
				//单击职能类别时js触发的xml异步递交DropDownList页面，返回下拉列表子类
				this.ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
				// Copies the chosen sub-item into the hidden input so the value is sent with the
				// form; the script depends on the form being named Form1.
				this.ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
				
				Func_BindPlaceArea();	//工作区域绑定(ddl_WorkPlaceArea)

				//单击工作地区时触发的xml异步递交DropDownList页面，返回下拉列表子类
				this.ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				// Same pattern for the city list and hid_WorkPlaceCity.
				this.ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}
			
			//绑定经过Xml异步后的子职位类别列表
			if (Jobtypeid!="")	Func_BindJobTypeSub(Jobtypeid);
			else ddl_JobTypeSub.Items.Add(new ListItem("职位不限", "1000"));

			//绑定经过Xml异步后的下右级列表
			if (Provinceid!="")		Func_BindPlaceCity(Provinceid);
			else ddl_WorkPlaceCity.Items.Add(new ListItem("地区不限", "1000"));

			// Side lists bind only on a first GET. An asynchronous sub-list request never reaches
			// this point, because the branch above already ended the response.
			if (Page.IsPostBack==false)
			{
		    	Func_FriendLink();		//友情链接
		    	Func_InformationNew();	//最新信息
		    	Func_CompanyNew();		//最新公司名录
		    	Func_JobHot();			//最热门职位
			}
		}
		
		//取得网站参数
		private void Func_SystemParameter()
		{
			int par_State = 0;	//参数状态，0是获取[bst_System_Parameter]内容中的标题信息
			Systems cls_Systems = new Systems();
			SqlDataReader myReader = cls_Systems.System_Parameter_Title(par_State.ToString());
			if (myReader!=null)
			{
				// With the site switched off, the closure text is the whole response and
				// Response.End skips every bind that follows.
				if (myReader["WebState"].ToString()=="False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}
				
				//读取信息
				//网站名称
				this.pub_WebName=myReader["WebName"].ToString();
				//网站域名
				this.pub_WebDomain=myReader["WebDomain"].ToString();

				myReader.Close();
			}
		}
		#endregion


		#region 绑定行业类别
		//绑定行业类别
		private void Func_TradeBind()
		{
			string par_sql;
			par_sql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";

			//获取数据
			SqlDataReader myReader = cls_Database.ReaderRows(par_sql);
			
			// Items appear in Orderid order, each with its TID as the value.
			while(myReader.Read())
			{
				//添加[bst_System_Trade]
				this.ddl_Trade.Items.Add(new ListItem(myReader["cnName"].ToString(), myReader["TID"].ToString()));
			}
			myReader.Close();
		}
		#endregion

		#region 绑定工作地区列表

		//工作区域绑定(ddl_PlaceArea)
		private void Func_BindPlaceArea()
		{
			string par_sql;
			par_sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			//获取数据
			SqlDataReader myReader = cls_Database.ReaderRows(par_sql);
			// The if/else is the whole loop body. The top-level row with Pid 1000 gets a fixed
			// unrestricted label instead of its stored name, and every other row uses cnPlaceName.
			while (myReader.Read())
			if (myReader["Pid"].ToString()=="1000")
			{
				this.ddl_WorkPlaceArea.Items.Add(new ListItem("省份不限", myReader["Pid"].ToString()));
			}
			else
			{
				this.ddl_WorkPlaceArea.Items.Add(new ListItem(myReader["cnPlaceName"].ToString(), myReader["Pid"].ToString()));
			}
			myReader.Close();
		}

		//绑定经过Xml异步后的下右级列表
		private void Func_BindPlaceCity(string Provinceid)
		{
			// Replies with the province and its children as one string and ends the response. Rows
			// sort by Parentid, so a top-level parent (Parentid 0) comes first without a dash, and
			// each child follows with "|- ": rows (5,A),(51,B),(52,C) give "5|A,51|- B,52|- C". A
			// non-integer id or no matching rows gives an empty reply.
			string show="";
			int par_Provinceid;
			// Only the parsed integer, not the raw text, is written into the query.
			if (!Int32.TryParse(Provinceid, out par_Provinceid))
			{
				Response.Write(show);
				Response.End();
				return;
			}
			string sql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + par_Provinceid.ToString() + " or Parentid=" + par_Provinceid.ToString() + " Order By Parentid Asc,Orderid Asc";
			DataSet ds=new DataSet();
			ds=cls_Database.ReaderDataSet(sql);
			
			if(ds.Tables[0].Rows.Count!=0)
			{
				show+=",";
				show+=ds.Tables[0].Rows[0][0].ToString();
				show+="|";
				show+=ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					show+=",";
					show+=ds.Tables[0].Rows[i][0].ToString();
					show+="|- ";
					show+=ds.Tables[0].Rows[i][1].ToString();
				}
				show=show.Substring(1);//去掉第一个逗号
			}
			Response.Write(show);
			Response.End();
		}

		//工作区域的动态id
		private string Provinceid
		{
			// A ViewState value takes precedence over the request value. An empty result means
			// this is not a sub-list request.
			get
			{
				if (ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="") return ViewState["provinceid"].ToString();
				else if (Request["provinceid"]!=null && Request["provinceid"].ToString()!="") return Request["provinceid"];
				else return "";
			}
			
			set
			{
				ViewState["provinceid"]=value;
			}
		}

		#endregion 绑定工作地区列表
		

		#region 绑定职位列表
		private void Func_BindJobType()
		{
			string par_sql;
			par_sql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";

			//获取数据
			SqlDataReader myReader = cls_Database.ReaderRows(par_sql);

			// The if/else is the whole loop body. Jid 1000 gets a fixed unrestricted label, and
			// every other top-level type uses cnJobName.
			while (myReader.Read())
			if (myReader["Jid"].ToString()=="1000")
			{
				this.ddl_JobType.Items.Add(new ListItem("职能不限", myReader["Jid"].ToString()));
			}
			else
			{
				//添加[bst_System_JobType]
				this.ddl_JobType.Items.Add(new ListItem(myReader["cnJobName"].ToString(), myReader["Jid"].ToString()));
			}
			myReader.Close();
		}

		//绑定经过Xml异步后的职位类别列表
		private void Func_BindJobTypeSub (string Jobtypeid)
		{
			// Uses the same reply format as Func_BindPlaceCity, built from bst_System_JobType: the
			// parent first, then children prefixed with "|- ". A non-integer id or no rows gives
			// an empty reply, and the response ends either way.
			string show="";
			int par_Jobtypeid;
			if (!Int32.TryParse(Jobtypeid, out par_Jobtypeid))
			{
				Response.Write(show);
				Response.End();
				return;
			}
			string sql="Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + par_Jobtypeid.ToString() + " or Parentid=" + par_Jobtypeid.ToString() + " Order By Parentid Asc,Orderid Asc";
			DataSet ds=new DataSet();
			ds=cls_Database.ReaderDataSet(sql);
			
			if(ds.Tables[0].Rows.Count!=0)
			{
				show+=",";
				show+=ds.Tables[0].Rows[0][0].ToString();
				show+="|";
				show+=ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					show+=",";
					show+=ds.Tables[0].Rows[i][0].ToString();
					show+="|- ";
					show+=ds.Tables[0].Rows[i][1].ToString();
				}
				show=show.Substring(1);//去掉第一个逗号
			}

			Response.Write(show);
			Response.End();
		}

		//所属职位动态id
		private string Jobtypeid
		{
			get
			{
				// ViewState is checked before the request, and an empty string means no sub-list
				// was asked for.
				if (ViewState["jobtypeid"]!=null && ViewState["jobtypeid"].ToString()!="") return ViewState["jobtypeid"].ToString();
				else if (Request["jobtypeid"]!=null && Request["jobtypeid"].ToString()!="") return Request["jobtypeid"];
				else return "";
			}
			
			set
			{
				ViewState["jobtypeid"]=value;
			}
		}
		#endregion 绑定职位列表

		#region 绑定友情链接
		private void Func_FriendLink ()
		{
			string par_sql;
			string par_subid = "0";
			// At most five enabled links in OrderNum order, with names cut to 12 characters.
			par_sql="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + par_subid + " Order By OrderNum Asc";

		//获取数据
			DataView obj_DataView = cls_Database.ReaderDataView(par_sql);
			
			//绑定数据容器
			lit_Friend.DataSource = obj_DataView;
			lit_Friend.DataBind();

		//销毁数据
			obj_DataView.Dispose();
		}
		
		#endregion 绑定友情链接

		#region 绑定最新招聘信息
		private void Func_InformationNew()
		{
			string par_sql;
			// Takes the six most recently updated published entries, with titles cut to 15
			// characters. The inner join drops entries that have no matching campus account.
			par_sql  = "Select Top 6 i.Mid,i.Camid,Left(i.Title,15) As Title,TitleColor,i.UpdateDate ";
			par_sql += "From [bst_Campus_Information] As i ";
			par_sql += "Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid ";
			par_sql += "Where i.Flag=1 Order By i.UpdateDate Desc";

		//获取数据
			DataView obj_DataView = cls_Database.ReaderDataView(par_sql);
			
			//绑定数据容器
			lit_Info_New.DataSource = obj_DataView;
			lit_Info_New.DataBind();

		//销毁数据
			obj_DataView.Dispose();
		}
		#endregion

		#region 绑定最新招聘职位
		private void Func_CompanyNew()
		{
			string par_sql;
			// Column order matters, because JobList_ItemDataBound reads WorkPlace and Mans by
			// positions 4 and 5. Only jobs with JobFlag 1 whose days since CreateDate have not
			// passed ValidityDays are kept, and the most recently updated come first.
			par_sql="Select Top 15 j.Jobid,j.Comid,Left(j.JobName,16) As JobName,Left(a.CompanyName,20) As CompanyName,j.WorkPlace,j.Mans,j.CreateDate ";
			par_sql+="From [bst_Company_Job] As j ";
			par_sql+="Inner Join [bst_Company_Account] As a On j.Comid=a.Comid ";
			par_sql+="Where j.JobFlag=1 And DateDiff(d,j.CreateDate,GetDate())<=j.ValidityDays And j.WorkYears<0 ";
			par_sql+="Order by j.UpdateDate Desc";
			
			//获取数据
			DataView obj_DataView = cls_Database.ReaderDataView(par_sql);
			
			//绑定数据容器
			lit_JobList.DataSource = obj_DataView;
			lit_JobList.DataBind();

			//销毁数据
			obj_DataView.Dispose();
		}
		
		// 新职位列表，截取工作地点
		protected void JobList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only item and alternating
			// rows are filled.
			if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label mans=(Label)e.Item.FindControl("lbl_Mans");
				Label lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace");
			
				// Positions 4 and 5 are WorkPlace and Mans in Func_CompanyNew's select list;
				// reordering that list changes what these read.
				string workplace=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string man=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
			
				// Only the first '|'-separated part is used, split on '-' into two ids for
				// System_Place_Read: "3-31|4-41" passes "3" and "31".
				if (workplace!=null && workplace!="" )
				{
					string[] s1=workplace.Split('|');
					string[] s2=s1[0].Split('-');
					lbl_WorkPlace.Text=cls_Systems.System_Place_Read(s2[0],s2[1],"1");
				}
				
				// A head count of "0" shows a fixed text in place of a number, "5" shows "5人", and
				// an empty value leaves the label untouched.
				if (man!="")
				{
					if (man=="0") mans.Text="若干人";
					else mans.Text=man.ToString()+"人";
				}
			}
		}
		#endregion 绑定最新招聘职位

		#region 绑定最热门招聘
		private void Func_JobHot()
		{
			string par_sql;
			// Uses the same validity filter as Func_CompanyNew plus HotFlag 1, returns up to 20
			// jobs, and cuts names to 13 characters.
			par_sql="Select Top 20 j.Jobid,j.Comid,Left(j.JobName,13) As JobName,j.CreateDate ";
			par_sql+="From [bst_Company_Job] As j ";
			par_sql+="Inner Join [bst_Company_Account] As a On j.Comid=a.Comid ";
			par_sql+="Where j.JobFlag=1 And j.HotFlag=1 And DateDiff(d,j.CreateDate,GetDate())<=j.ValidityDays And j.WorkYears<0 ";
			par_sql+="Order by j.UpdateDate Desc";

			//获取数据
			DataView obj_DataView = cls_Database.ReaderDataView(par_sql);
			
			//绑定数据容器
			lit_Job_Hot.DataSource = obj_DataView;
			lit_Job_Hot.DataBind();
			
			//销毁数据
			obj_DataView.Dispose();
		}
		#endregion

		#region 自动生成的代码
		/// <summary>
		/// Page_Load is attached to Load only by InitializeComponent.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{	
			this.Load += new EventHandler(this.Page_Load);
		}
		#endregion
	}

	
}
