/*
 * Builds a campus start page for the session's Subid: filter drop-downs for degree, job type and
 * work place, plus lists of friend links, latest information, latest jobs and latest students. On
 * a first load it fills the top-level drop-downs and attaches client onchange handlers that call
 * script functions or copy the chosen value into hidden fields. The same page also answers
 * requests that carry a job type or province id, from ViewState or the request. In that case
 * Page_Load writes a comma-separated list of child items and ends the response before any list is
 * bound. Student_New_ItemDataBound turns the coded student columns into display text.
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
using FreeTextBoxControls;
using DranoVio.Components;

namespace DranoVio.c_Campus
{
	/// <summary>
	/// 开始页面管理
	/// </summary>
	public class Student : System.Web.UI.Page
	{
		/// <summary>
		/// WebInit fills these from the site parameter row, and pub_Subid comes from session on
		/// every request. All are public so the markup can read them.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;


		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DropDownList ddl_Degree;
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
		protected System.Web.UI.WebControls.DataList lit_Info_New;
		protected System.Web.UI.WebControls.DataList lit_Student_New;
		protected System.Web.UI.WebControls.DataList lit_JobList;

		private Publics   bll_Publics   = new Publics();
		private Database  bll_Database  = new Database();
		private Systems   bll_Systems   = new Systems();

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();

				if(!Page.IsPostBack) 
				{
					WebInit();

					//获取学历要求
					Page_Load_Degree();

					//获取职位类型
					Page_Load_JobType();

					// The parent lists call client script on change, while the child lists copy
					// the selected value into hid_JobTypeSub and hid_WorkPlaceCity.
					this.ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
					this.ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
				
					//工作地点
					Page_Load_PlaceArea();

					this.ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
					this.ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
				}

				// This runs on every request, postbacks included, and before the content lists
				// below. A non-empty job type makes Page_Load_JobTypeReSubdataBind write the child
				// list and end the response, so nothing after it runs. When both ids are present,
				// only job types come back. Otherwise the sub drop-down gets one placeholder item
				// valued 1000.
				if(this.UserJobType!="")
					Page_Load_JobTypeReSubdataBind(this.UserJobType);
				else
					this.ddl_JobTypeSub.Items.Add(new ListItem("不限","1000"));

		
				// The same pattern applies to work place: a province id ends the response with its
				// city list, and otherwise the city drop-down gets the placeholder.
				if(this.UserProvince!="")
					Page_Load_WorkPlaceReCitydataBind(this.UserProvince);
				else
					this.ddl_WorkPlaceCity.Items.Add(new ListItem("不限","1000"));


				// Content lists are bound only on a first load, after the sub-list checks have had
				// their chance to end the response.
				if(!Page.IsPostBack) 
				{
					//获取友情链接
					Page_Load_FriendLink();
					//读取最新资讯
					Page_Load_Campus_New();
					//读取最新职位
					Page_Load_JobList();
					//读取最新学生信息
					Page_Load_Student_New();
				}
			}
		}


		/// <summary>
		/// A closed site gets only CloseInfo and the response stops. The reader is read without
		/// Read, so it must come back already on its row.
		/// </summary>
		private void WebInit()
		{
			Systems bll_Systems = new Systems();
			SqlDataReader  dr;

			dr=bll_Systems.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				//网站是否正常运行
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}

				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();

				dr.Close();
			}
		}

		/// <summary>
		/// 重载父级职位类型
		/// </summary>
		private string UserJobType
		{ 
			get{ 
				// ViewState takes priority over the request. Request[...] searches the query
				// string, form, cookies and server variables. An empty string means no job type,
				// which Page_Load treats as the placeholder case.
				if(ViewState["jobtypeid"]!=null && ViewState["jobtypeid"].ToString()!="") {return  ViewState["jobtypeid"].ToString();}
				else if(Request["jobtypeid"]!=null && Request["jobtypeid"].ToString()!="") {return  Request["jobtypeid"];}
				else {return "";}
			}
			set{ 
				ViewState["jobtypeid"]=value;
			}
		}


		/// <summary>
		/// 重载重父级工作地区
		/// </summary>
		private string UserProvince
		{ 
			get{ 
				// Same lookup order as UserJobType: ViewState first, then the request, and an
				// empty string when neither has a value.
				if(ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="") {return  ViewState["provinceid"].ToString();}
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="") {return  Request["provinceid"];}
				else {return "";}
			}
			set{ 
				ViewState["provinceid"]=value;
			}
		}


		/// <summary>
		/// 获取工作地点
		/// </summary>
		private void  Page_Load_PlaceArea()
		{ 
			string   TmpSqlStr="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader TmpArea=bll_Database.ReaderRows(TmpSqlStr);
			while(TmpArea.Read())
			{
				// The row with Pid 1000 gets a fixed label instead of its place name. Every item
				// keeps Pid as its value.
				if(TmpArea["Pid"].ToString()=="1000")
					this.ddl_WorkPlaceArea.Items.Add(new ListItem("省份不限",TmpArea["Pid"].ToString()));
				else
					this.ddl_WorkPlaceArea.Items.Add(new ListItem(TmpArea["cnPlaceName"].ToString(),TmpArea["Pid"].ToString()));
			}
			TmpArea.Close();
		}
	


		/// <summary>
		/// 获取工作地区重载
		/// </summary>
		private void Page_Load_WorkPlaceReCitydataBind(string p_key)
		{ 
			string TmpSqlStr="";
			string TmpWorkPlace="";
			int    TmpKeyId;

			// A key that is not an integer skips the query, and the response is then empty.
			if(int.TryParse(p_key,out TmpKeyId))
			{
				// Parentid ascending puts a top-level key row (Parentid 0) ahead of its children,
				// so it becomes the undashed first entry.
				TmpSqlStr="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+TmpKeyId+" or Parentid="+TmpKeyId+" Order By Parentid Asc,Orderid Asc";
			
				DataSet TmpSets;
				TmpSets=new DataSet();
				TmpSets=bll_Database.ReaderDataSet(TmpSqlStr);
				if(TmpSets.Tables[0].Rows.Count!=0)
				{
					// Trace: rows (5,A), (51,B), (52,C) build ",5|A,51|- B,52|- C". Substring(1)
					// then drops the leading comma and gives "5|A,51|- B,52|- C".
					TmpWorkPlace=TmpWorkPlace+","+TmpSets.Tables[0].Rows[0][0].ToString()+"|"+TmpSets.Tables[0].Rows[0][1].ToString();
					for(int i=1;i<TmpSets.Tables[0].Rows.Count;i++)
					{
						TmpWorkPlace=TmpWorkPlace+","+TmpSets.Tables[0].Rows[i][0].ToString()+"|- "+TmpSets.Tables[0].Rows[i][1].ToString();
					}
					TmpWorkPlace=TmpWorkPlace.Substring(1);
				}
			}

			// Response.End stops the page here, so this text is the whole response; no rows give
			// an empty body.
			Response.Write(TmpWorkPlace);
			Response.End();
		}



		/// <summary>
		/// 获取职位类型
		/// </summary>
		private void Page_Load_JobType()
		{ 
			string   TmpSqlStr="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader TmpType=bll_Database.ReaderRows(TmpSqlStr);
			while(TmpType.Read())
			{
				if(TmpType["Jid"].ToString()=="1000")
					this.ddl_JobType.Items.Add(new ListItem("职能不限",TmpType["Jid"].ToString()));
				else
					this.ddl_JobType.Items.Add(new ListItem(TmpType["cnJobName"].ToString(),TmpType["Jid"].ToString()));
			}
			TmpType.Close();
		}


		/// <summary>
		/// 获取职位类型重载
		/// </summary>
		private void Page_Load_JobTypeReSubdataBind(string p_key)
		{ 
			string TmpSqlStr="";
			string TmpSub="";
			int    TmpKeyId;

			if(int.TryParse(p_key,out TmpKeyId))
			{
				// This builds the same id|name list as the work place version, from the job type
				// table: the key row first with no dash, then each child with a "- " prefix.
				TmpSqlStr="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+TmpKeyId+" or Parentid="+TmpKeyId+" Order By Parentid Asc,Orderid Asc";
			
				DataSet TmpSets=new DataSet();
				TmpSets=bll_Database.ReaderDataSet(TmpSqlStr);
				if(TmpSets.Tables[0].Rows.Count!=0)
				{
					TmpSub=TmpSub+","+TmpSets.Tables[0].Rows[0][0].ToString()+"|"+TmpSets.Tables[0].Rows[0][1].ToString();
					for(int i=1;i<TmpSets.Tables[0].Rows.Count;i++)
					{
						TmpSub=TmpSub+","+TmpSets.Tables[0].Rows[i][0].ToString()+"|- "+TmpSets.Tables[0].Rows[i][1].ToString();
					}
					TmpSub=TmpSub.Substring(1);
				}
			}

			Response.Write(TmpSub);
			Response.End();
		}


		/// <summary>
		/// 读取学历
		/// </summary>
		private void Page_Load_Degree()
		{ 
			// Every degree is added in Orderid order, with no placeholder entry.
			string   TmpSqlStr="Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			SqlDataReader TmpType=bll_Database.ReaderRows(TmpSqlStr);
			while(TmpType.Read())
			{
				this.ddl_Degree.Items.Add(new ListItem(TmpType["cnName"].ToString(),TmpType["Mid"].ToString()));
			}
			TmpType.Close();
		}


		/// <summary>
		/// 读取友情链接
		/// </summary>
		private void Page_Load_FriendLink()
		{ 
			string   TmpSubid   = pub_Subid;
			string   TMpSqlStr  = "";

			// Returns at most five links for this Subid, ordered by OrderNum, with names cut to 12
			// characters.
			TMpSqlStr="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+TmpSubid+" Order By OrderNum Asc";

			DataView dr=bll_Database.ReaderDataView(TMpSqlStr);
			
			this.lit_Friend.DataSource=dr;
			this.lit_Friend.DataBind();
			dr.Dispose();

		}





		/// <summary>
		/// 读取最新资讯
		/// </summary>
		private void Page_Load_Campus_New()
		{ 
			string  TmpSubid        =   pub_Subid;
			string  TmpSqlStr       =   "";

			//新闻资讯
			TmpSqlStr="Select Top 6 i.Mid,i.Camid,Left(i.Title,15) As Title,TitleColor,i.UpdateDate From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid Where a.Subid="+TmpSubid+" And i.Flag=1 Order By i.UpdateDate Desc";
			
			// Binds the six newest information rows with Flag=1. The join limits them to accounts
			// of this Subid, and titles are cut to 15 characters.
			DataView dr=bll_Database.ReaderDataView(TmpSqlStr);
			this.lit_Info_New.DataSource=dr;
			this.lit_Info_New.DataBind();
			dr.Dispose();
		}


		/// <summary>
		/// 读取最新学生信息
		/// </summary>
		private void Page_Load_Student_New()
		{ 
			string  TmpSubid  =   pub_Subid;
			string  TmpSqlStr =   "";

			// Fetches the fifteen newest students with Flag=1 from accounts of this Subid. The
			// column order matters because Student_New_ItemDataBound reads Sex, Degree, WishJob
			// and WishWorkPlace by position.
			TmpSqlStr="Select Top 15 s.Mid,s.Camid,s.Realname,s.Sex,s.Degree,s.WishJob,s.WishWorkPlace,s.Graduate,Left(a.SchoolName,14) As SchoolName,s.UpdateDate From [bst_Campus_Student] As s Inner Join [bst_Campus_Account] As a On s.Camid=a.Camid Where s.Flag=1 And a.Subid="+TmpSubid+" Order by s.UpdateDate Desc";

			DataView dr=bll_Database.ReaderDataView(TmpSqlStr);
			this.lit_Student_New.DataSource=dr;
			this.lit_Student_New.DataBind();
			dr.Dispose();
		}



		protected void Student_New_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label   lbl_Sex                   =   (Label)e.Item.FindControl("lbl_Sex");
				Label   lbl_Degree                =   (Label)e.Item.FindControl("lbl_Degree");
				Label   lbl_WishJob               =   (Label)e.Item.FindControl("lbl_WishJob");
				Label   lbl_WorkPlace             =   (Label)e.Item.FindControl("lbl_WorkPlace");

				// Positions 3 to 6 match Sex, Degree, WishJob and WishWorkPlace in the
				// Page_Load_Student_New select list.
				string  TmpSex                    =   ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string  TmpDegree                 =   ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string  TmpNowJob                 =   ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string  TmpNowWorkPlace           =   ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				lbl_Sex.Text                      =   bll_Publics.Person_Sex(TmpSex);
				lbl_Degree.Text                   =   bll_Systems.System_Degree_Read(TmpDegree,"1");

				// WishJob is expected as two codes joined by "-": for example, "12-34" passes 12
				// and 34 to System_JobType_Read. A result longer than 14 characters is cut to its
				// first 12, so 15 characters become 12 while 14 stay whole.
				if(TmpNowJob!=System.DBNull.Value.ToString() && TmpNowJob!="")
				{
					string[] TmpJob;
					TmpJob                          =   TmpNowJob.Split('-');
					lbl_WishJob.Text                =   bll_Systems.System_JobType_Read(TmpJob[0],TmpJob[1],"1");
					if(lbl_WishJob.Text.Length>14){lbl_WishJob.Text=lbl_WishJob.Text.Substring(0,12);}
				}

				if(TmpNowWorkPlace!=System.DBNull.Value.ToString() && TmpNowWorkPlace.Length>0)
				{
					string TmpWorkPlace;
					string[]TmpArr;

					TmpWorkPlace                     =   TmpNowWorkPlace;
					// WishWorkPlace holds "|"-separated "province-city" pairs, and only the first
					// pair is shown; for example, "3-45|7-8" looks up 3 and 45.
					TmpArr                           =   TmpWorkPlace.Split('|');

					string[] TmpNowWorkPlace1;
					TmpNowWorkPlace1                 =   TmpArr[0].Split('-');

					lbl_WorkPlace.Text               =   bll_Systems.System_Place_Read(TmpNowWorkPlace1[0],TmpNowWorkPlace1[1],"1");
				}
			}
		}


		/// <summary>
		/// 读取最新职位
		/// </summary>
		private void Page_Load_JobList()
		{ 
			string  TmpSubid  =   pub_Subid;
			string  TmpSqlStr =   "";

			// Binds twenty jobs, newest UpdateDate first, that have JobFlag 1, are no more days
			// old than ValidityDays, have WorkYears below zero and belong to companies of this
			// Subid. For example, a job created 10 days ago with ValidityDays 7 is left out.
			TmpSqlStr="Select Top 20 j.Jobid,j.Comid,Left(j.JobName,13) As JobName,j.CreateDate From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where j.JobFlag=1 And DateDiff(d,j.CreateDate,GetDate())<=j.ValidityDays And j.WorkYears<0 And a.Subid="+TmpSubid+" Order by j.UpdateDate Desc";

			DataView dr=bll_Database.ReaderDataView(TmpSqlStr);
			this.lit_JobList.DataSource=dr;
			this.lit_JobList.DataBind();
			dr.Dispose();
		}

	}
}
