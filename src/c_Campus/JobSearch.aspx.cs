/*
 * Builds a job search form for the session's Subid, with drop-downs for trade, job category and
 * region, alongside friend links, the newest campus information, hot jobs and recent jobs. The
 * same page also answers a request carrying jobtypeid or provinceid. In that case Page_Load calls
 * Xml_ppost_jobtype or Xml_ppost_place, which write a comma-separated list of id|name pairs and
 * end the response before any list is bound. The category and region drop-downs run client script
 * on change, and the sub-lists copy their choice into hidden fields.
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

namespace DranoVio.c_Campus
{
	public class JobSearch : System.Web.UI.Page 
	{
		Publics Com = new Publics();
		Database DB = new Database();
		Systems SYS = new Systems();

		public string pub_WebName;       
		public string pub_WebDomain;
		public string pub_Subid;
		protected DataList lit_Friend;
		protected DropDownList ddl_Trade;
		protected DropDownList ddl_JobType;
		protected DropDownList ddl_JobTypeSub;
		protected DropDownList ddl_WorkPlaceArea;
		protected DropDownList ddl_WorkPlaceCity;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		protected DropDownList ddl_PublishDate;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
		protected DataList lit_Info_New;
		protected DataList lit_JobList;
		protected DataList lit_Job_Hot;
		/// <summary>
		/// Reads the job type id from ViewState first, then from Request (query string, form,
		/// cookies or server variables). An empty value in either source counts as absent and
		/// yields an empty string.
		/// </summary>
		private string p_jobtypeid
		{
			get
			{
				if(this.ViewState["jobtypeid"]!=null && this.ViewState["jobtypeid"].ToString()!="")
				{
					return this.ViewState["jobtypeid"].ToString();
				}
                else if (Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
				{
					return Request["jobtypeid"];
				}
				else
				{
					return "";
				}
			}
			set
			{
				this.ViewState["jobtypeid"]=value;
			}
		}
		/// <summary>
		/// Same lookup order as p_jobtypeid, for the province id.
		/// </summary>
		private string p_provinceid
		{
			get
			{
				if(this.ViewState["provinceid"]!=null && this.ViewState["provinceid"].ToString()!="")
				{
					return this.ViewState["provinceid"].ToString();
				}
                else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
				{
					return Request["provinceid"];
				}
				else
				{
					return "";
				}
			}
			set
			{
				this.ViewState["provinceid"]=value;
			}
		}
		private void Page_Load(object sender, EventArgs e)
		{
			if(Session["Subid"]==null)
			{
				// A one-argument Redirect ends the response, so nothing below runs without a
				// Subid.
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();

				if(!Page.IsPostBack)
				{
					System_Parameter_Title();

					Wcm_trade();
					
					JobType();

					ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeSub(this);");
					// These handlers refer to document.Form1.hid_JobTypeSub and hid_WorkPlaceCity,
					// so the form and hidden fields must keep those ids.
					ddl_JobTypeSub.Attributes.Add("onchange", "javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");

					Wcm_area();

					ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
					ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
				}

				// Runs on every request, postbacks included, ahead of the remaining bindings. When
				// a job type id is present the call ends the response, so the page never renders
				// and the lists below are not bound. Otherwise the sub-category list gets a single
				// fallback item with value "1000".
				if(p_jobtypeid!="")
				{
					Xml_ppost_jobtype(p_jobtypeid);
				}
				else
				{
					ddl_JobTypeSub.Items.Add(new ListItem("职位不限","1000"));
				}

				// Same for the province id and the city list.
				if(p_provinceid!="")
				{
					Xml_ppost_place(p_provinceid);
				}
				else
				{
					ddl_WorkPlaceCity.Items.Add(new ListItem("地区不限","1000"));
				}

				if(!Page.IsPostBack)
				{
					Wcm_friendlink_top();

					Wcm_information_new();

					Wcm_joblist_hot();
					Wcm_joblist();
				}
			}
		}

		#region 取得单位的基本信息(网站名称等)
		//=============================================================================
		//取得网站名称及描述性信息
		//=============================================================================
		private void System_Parameter_Title()
		{
			Systems SYS=new Systems();

			SqlDataReader SDR=SYS.System_Parameter_Title(pub_Subid);
			if(SDR!=null)
			{
				// A closed site writes CloseInfo and stops with Response.End after the reader is
				// closed.
				if(SDR["WebState"].ToString()=="False")	
				{
					Response.Write(SDR["CloseInfo"].ToString());
					SDR.Close();
					Response.End();
				}
				pub_WebName=SDR["WebName"].ToString();
				pub_WebDomain=SDR["WebDomain"].ToString();

				SDR.Close();
			}
		}
		//=============================================================================
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region  工作地区
		//=============================================================================
		private void Wcm_area()
		{
			string strSql;

			// Only top-level places (Parentid=0) fill the province list; the row with Pid 1000
			// gets a fixed caption instead of its stored name.
			strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader SDR=DB.ReaderRows(strSql);

			while(SDR.Read())
			{
				if(SDR["Pid"].ToString()=="1000")
				{
					ddl_WorkPlaceArea.Items.Add(new ListItem("省份不限", SDR["Pid"].ToString()));
				}
				else
				{
					ddl_WorkPlaceArea.Items.Add(new ListItem(SDR["cnPlaceName"].ToString(), SDR["Pid"].ToString()));
				}
			}
			SDR.Close();
		}
		//=============================================================================

		private void Xml_ppost_place(string CityID)
		{
			string Xml_Ppost="";
			int PlaceID;
			// A non-numeric id becomes -1, so only an integer is concatenated into the query.
			if(!int.TryParse(CityID,out PlaceID))
			{
				PlaceID=-1;
			}
			// Selects the place itself plus its direct children, ordered by Parentid and then
			// Orderid.
			string strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+PlaceID+" or Parentid="+PlaceID+" Order By Parentid Asc,Orderid Asc";
			
			DataSet ds=new DataSet();
			ds=DB.ReaderDataSet(strSql);

			// Builds "id|name" for the first row and "id|- name" for the rest, joined by commas,
			// and Substring(1) drops the leading comma. E.g. province 5 with Parentid 0 and
			// children 12 and 13 gives "5|name,12|- name,13|- name". With no rows the body is
			// empty.
			if(ds.Tables[0].Rows.Count!=0)
			{
				Xml_Ppost+=","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					Xml_Ppost+=","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
				}
				Xml_Ppost=Xml_Ppost.Substring(1);
			}
			// Response.End stops the page here, so the body holds only this text.
			Response.Write (Xml_Ppost);
			Response.End();
		}
		//=============================================================================
		#endregion

		#region  职业分类
		//=============================================================================
		private void JobType()
		{
			string strSql;

			// Top-level job categories; Jid 1000 gets a fixed caption in place of its name.
			strSql="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader SDR=DB.ReaderRows(strSql);

			while(SDR.Read())
			{
				if(SDR["Jid"].ToString()=="1000")
				{
					ddl_JobType.Items.Add(new ListItem("职能不限", SDR["Jid"].ToString()));
				}
				else
				{
					ddl_JobType.Items.Add(new ListItem(SDR["cnJobName"].ToString(), SDR["Jid"].ToString()));
				}
			}
			SDR.Close();
		}
		//=============================================================================

		private void Xml_ppost_jobtype(string JobTypeID)
		{
			string Xml_Ppost="";
			int TypeID;
			// Same id guard and output format as Xml_ppost_place, over the job type table.
			if(!int.TryParse(JobTypeID,out TypeID))
			{
				TypeID=-1;
			}
			string strSql="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+TypeID+" or Parentid="+TypeID+" Order By Parentid Asc,Orderid Asc";
			
			DataSet ds=new DataSet();
			ds=DB.ReaderDataSet(strSql);

			if(ds.Tables[0].Rows.Count!=0)
			{
				Xml_Ppost+=","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					Xml_Ppost+=","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
				}
				Xml_Ppost=Xml_Ppost.Substring(1);
			}
			Response.Write (Xml_Ppost);
			Response.End();
		}
		//=============================================================================
		#endregion

		#region  所属行业
		//=============================================================================
		private void Wcm_trade()
		{
			string strSql;

			// Every trade row is listed in Orderid order, with no Subid filter.
			strSql="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader SDR=DB.ReaderRows(strSql);

			while(SDR.Read())
			{
				ddl_Trade.Items.Add(new ListItem(SDR["cnName"].ToString(), SDR["TID"].ToString()));
			}
			SDR.Close();
		}
		#endregion

		#region 友情链接
		//=============================================================================
		private void Wcm_friendlink_top()
		{
			string strSql;
			string pub_Subid=this.pub_Subid;

			strSql="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+pub_Subid+" Order By OrderNum Asc";
			DataView RowsList=DB.ReaderDataView(strSql);

			lit_Friend.DataSource=RowsList;
			lit_Friend.DataBind();

			RowsList.Dispose();
		}
		//=============================================================================
		#endregion

		#region  最新资讯
		//=============================================================================
		private void Wcm_information_new()
		{
			string strSql;
			string pub_Subid=this.pub_Subid;

			// Six newest active information items whose campus account belongs to this Subid, with
			// titles cut to 15 characters.
			strSql="Select Top 6 i.Mid,i.Camid,Left(i.Title,15) As Title,TitleColor,i.UpdateDate From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid Where a.Subid="+pub_Subid+" And i.Flag=1 Order By i.UpdateDate Desc";
			DataView RowsList=DB.ReaderDataView(strSql);

			lit_Info_New.DataSource=RowsList;
			lit_Info_New.DataBind();

			RowsList.Dispose();
		}
		//=============================================================================
		#endregion

		#region  今日职位
		//=============================================================================
		private void Wcm_joblist()
		{
			string strSql;
			string pub_Subid=this.pub_Subid;

			// Fifteen most recently updated jobs that are active, still within ValidityDays of
			// CreateDate, have WorkYears below zero and belong to a company of this Subid.
			// WorkPlace and Mans must stay the fifth and sixth selected columns, since
			// JobList_ItemDataBound reads them at index 4 and 5.
			strSql="Select Top 15 j.Jobid,j.Comid,Left(j.JobName,16) As JobName,Left(a.CompanyName,20) As CompanyName,j.WorkPlace,j.Mans,j.CreateDate From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where j.JobFlag=1 And DateDiff(d,j.CreateDate,GetDate())<=j.ValidityDays And j.WorkYears<0 And a.Subid="+pub_Subid+" Order by j.UpdateDate Desc";
			DataView RowsList=DB.ReaderDataView(strSql);

			lit_JobList.DataSource=RowsList;
			lit_JobList.DataBind();

			RowsList.Dispose();
		}

		protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only item and alternating
			// rows are handled.
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_Mans=(Label)e.Item.FindControl("lbl_Mans");
				Label lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace");
				string wcm_WorkPlace,Mans;
				wcm_WorkPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				Mans=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

				// DBNull converts to an empty string, so these tests skip a null or blank value.
				// Only the first '|' segment is used, split on '-' into two parts for
				// System_Place_Read; e.g. "3-25|4-30" passes "3" and "25".
				if(wcm_WorkPlace!=System.DBNull.Value.ToString() && wcm_WorkPlace.Length>0)
				{
					string[] SelectPlace=wcm_WorkPlace.Split('|');
					string[] SelectPlaceStat=SelectPlace[0].Split('-');
					lbl_WorkPlace.Text=SYS.System_Place_Read(SelectPlaceStat[0],SelectPlaceStat[1],"1");
				}
				if(Mans!=System.DBNull.Value.ToString())
				{
					// A zero count gets fixed text instead of a number; any other count is
					// followed by a unit suffix.
					if(Mans=="0")
						lbl_Mans.Text="若干人";
					else
						lbl_Mans.Text=Mans.ToString()+"人";
				}
			}
		}
		//=============================================================================
		#endregion

		#region  热门职位
		//=============================================================================
		private void Wcm_joblist_hot()
		{
			string strSql;
			string pub_Subid=this.pub_Subid;

			// Same filters as Wcm_joblist plus HotFlag=1, with up to twenty jobs and names cut to
			// 13 characters.
			strSql="Select Top 20 j.Jobid,j.Comid,Left(j.JobName,13) As JobName,j.CreateDate From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where j.JobFlag=1 And j.HotFlag=1 And DateDiff(d,j.CreateDate,GetDate())<=j.ValidityDays And j.WorkYears<0 And a.Subid="+pub_Subid+" Order by j.UpdateDate Desc";
			DataView RowsList=DB.ReaderDataView(strSql);
			
            lit_Job_Hot.DataSource=RowsList;
			lit_Job_Hot.DataBind();
			
			RowsList.Dispose();
		}
		//=============================================================================
		#endregion
	}
}
