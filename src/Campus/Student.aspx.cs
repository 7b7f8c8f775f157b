/*
 * Builds a student page with degree, job-type and province dropdowns, friend links, the newest
 * campus items, the newest student résumés and recent jobs. The same URL also answers the dropdown
 * scripts. When a jobtypeid or provinceid is present, Page_Load writes a comma-separated list of
 * that entry and its children and ends the response before any list is bound. For those two ids
 * ViewState is checked before the query string. Without them, each sub-list gets one placeholder
 * item, and on the first request the four DataLists are bound.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


using DranoVio.Components;

namespace DranoVio.Campus
{
	public class Student : System.Web.UI.Page
	{ 
		/// <summary>
		/// Set by Web_Info from the site parameter row.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;


		protected System.Web.UI.WebControls.DataList lit_Friend;


		protected System.Web.UI.WebControls.DropDownList ddl_Degree;
		
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
		
		/// <summary>
		/// Filled by the ddl_JobTypeSub onchange script with the selected value, so the value is
		/// posted with the form.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		
		/// <summary>
		/// Plays the same role for ddl_WorkPlaceCity.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
		
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;


		protected System.Web.UI.WebControls.DataList lit_Info_New;
		
		protected System.Web.UI.WebControls.DataList lit_Student_New;
		
		protected System.Web.UI.WebControls.DataList lit_JobList;


        Publics g_Publics = new Publics();
        Database g_Database = new Database();
        Systems g_Systems = new Systems();

        /// <summary>
        /// Returns the ViewState value if it is non-empty, else the jobtypeid request value if that
        /// is non-empty, else an empty string. The setter writes only ViewState.
        /// </summary>
        private string p_Jobtypeid
        {
            get
            {
                if (ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "")
                    return ViewState["jobtypeid"].ToString();
                else
                    if (Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
                        return Request["jobtypeid"];
                    else
                        return "";
            }
            set { ViewState["jobtypeid"] = value; }
        }

        /// <summary>
        /// Uses the same lookup order as p_Jobtypeid, for provinceid.
        /// </summary>
        private string p_Provinceid
        {
            get
            {
                if (ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "")
                    return ViewState["provinceid"].ToString();
                else
                    if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
                        return Request["provinceid"];
                    else
                        return "";
            }
            set { ViewState["provinceid"] = value; }
        }
			

		#region Page_Load 主页面类.
		/// <summary>
		/// Page_Load 
		/// </summary>
		private void Page_Load(object sender,System.EventArgs e)
		{
			// Dropdowns and their client onchange handlers are set up only on the first request.
			// Afterwards ViewState keeps the list items across postbacks.
			if (!this.Page.IsPostBack)
			{
				//0-网站信息.
				Web_Info();


				#region Function even_SelectedIndexChanged.
                DegreeDDL();

                JobTypeDDL();
                ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeSub(this);");
                ddl_JobTypeSub.Attributes.Add("onchange", "javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");

                SelectChangeDDL();
                ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");

                #endregion
			}


			// These checks run on every request, postbacks included. A non-empty jobtypeid makes
			// JobTypeCity end the response, so the province check and the list binding below are
			// skipped. When both ids are set, only the job-type list is returned.
			if (p_Jobtypeid != "")
				JobTypeCity(p_Jobtypeid);
			else
				ddl_JobTypeSub.Items.Add(new ListItem("不限", "1000"));
			
			if (p_Provinceid != "")
				SelectChange(p_Provinceid);
			else
				ddl_WorkPlaceCity.Items.Add(new ListItem("不限", "1000"));
			

			if (!this.Page.IsPostBack)
			{
				//1-友情链接设置.
				StudentFriendLink();

				//2-最新院校信息.
				StudentInfo();

				//3-简历人才搜索.
				StudentSearch();

				//4-职位搜索.
				JobsearchList();
			}

		}
		#endregion


        #region Web_Info 网站信息设置.
        /// <summary>
        /// Web_Info 网站信息设置.
        /// </summary>
        private void Web_Info()
        {
            int Iid = 0;

            Systems CacheInfo = new Systems();
            System.Data.SqlClient.SqlDataReader dr = CacheInfo.System_Parameter_Title(Iid.ToString());
            if (dr != null)
            {
                // When WebState is "False", only CloseInfo is written and Response.End stops the
                // request, so no dropdown or list is built.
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
        #endregion


		#region 职能类型：搜索框(该函数实现功能稍许复杂)
		/// <summary>
		/// JobTypeCity 职能类型.
		/// </summary>
		private void JobTypeCity(string Jid)
		{
			string strReturn="";
			string strSQL;
			int nJid;
			// An id that does not parse becomes -1, so only an integer is placed in the SQL text.
			if (!int.TryParse(Jid, out nJid))
				nJid = -1;
			strSQL="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+nJid.ToString()+" or Parentid="+nJid.ToString()+" Order By Parentid Asc,Orderid Asc";
			System.Data.DataSet ds=new System.Data.DataSet();
			ds=g_Database.ReaderDataSet(strSQL);
			// The first row is written as id|name and each later row as id|- name, all joined by
			// commas, and the leading comma is then dropped. For example, rows (5,A),(12,B) give
			// "5|A,12|- B". With no rows the response body is empty.
			if (ds.Tables[0].Rows.Count!=0)
			{
				strReturn=strReturn+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					strReturn=strReturn+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
				}
				strReturn=strReturn.Substring(1);
			}
			// Response.End stops the page here, so the caller receives only this text.
			Response.Write(strReturn);
			Response.End();
		}
		#endregion


		#region 城市类型：搜索框(该函数实现功能稍许复杂)
		/// <summary>
		/// SelectChange 城市类型.
		/// </summary>
		private void SelectChange(string Pid)
		{
			string strReturn="";
			string strSQL;
			int nPid;
			// Uses the same parsing and output format as JobTypeCity, applied to bst_System_Place.
			if (!int.TryParse(Pid, out nPid))
				nPid = -1;
			strSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+nPid.ToString()+" or Parentid="+nPid.ToString()+" Order By Parentid Asc,Orderid Asc";
			System.Data.DataSet ds=new System.Data.DataSet();
			ds=g_Database.ReaderDataSet(strSQL);
			
			if (ds.Tables[0].Rows.Count!=0)
			{
				strReturn=strReturn+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					strReturn=strReturn+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
				}
				strReturn=strReturn.Substring(1);
			}
			Response.Write(strReturn);
			Response.End();
		}
		#endregion


		#region 求职类型：搜索框
		/// <summary>
		/// JobTypeDDL 求职类型.
		/// </summary>
		private void JobTypeDDL()
		{
			// Lists top-level job types (Parentid=0) in Orderid order. The row whose Jid is 1000
			// is shown under a fixed label instead of its stored name.
			string strSQL="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader dr=g_Database.ReaderRows(strSQL);
			
			while(dr.Read())
			{
				if (dr["Jid"].ToString()=="1000")
					ddl_JobType.Items.Add(new ListItem("职能不限",dr["Jid"].ToString()));
				else
					ddl_JobType.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));
			}
			dr.Close();
		}
		#endregion


		#region 省份类型：搜索框
		/// <summary>
		/// SelectChangeDDL 省份类型.
		/// </summary>
		private void SelectChangeDDL()
		{
			// Follows the same pattern for top-level places, with Pid 1000 given a fixed label.
			string strSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader dr=g_Database.ReaderRows(strSQL);
			while(dr.Read())
			{
				if (dr["Pid"].ToString()=="1000")
					ddl_WorkPlaceArea.Items.Add(new ListItem("省份不限",dr["Pid"].ToString()));
				else
					ddl_WorkPlaceArea.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();
		}
		#endregion


		#region Degree 学历下拉框.
		/// <summary>
		/// Degree 学历下拉框.
		/// </summary>
		private void DegreeDDL()
		{
		    // Every degree row becomes an item whose text is cnName and whose value is Mid.
		    string strSQL="Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader dr=g_Database.ReaderRows(strSQL);
			while(dr.Read())
				ddl_Degree.Items.Add(new ListItem(dr["cnName"].ToString(),dr["Mid"].ToString()));
			dr.Close();
		}
		#endregion


		#region 友情链接.
		/// <summary>
		/// 友情链接.
		/// </summary>
		private void StudentFriendLink()
		{
			string strSQL;
            string Classid = "0";

            strSQL = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Classid + " Order By OrderNum Asc";
			System.Data.DataView dv=g_Database.ReaderDataView(strSQL);
			lit_Friend.DataSource=dv;
			lit_Friend.DataBind();
			dv.Dispose();
		}
		#endregion


		#region 最新院校信息.
		/// <summary>
		/// 最新院校信息.
		/// </summary>
		private void StudentInfo()
		{
			// Shows the six newest active items. The inner join drops items whose Camid has no
			// account row, and titles are cut to 15 characters.
			string strSQL="Select Top 6 i.Mid,i.Camid,Left(i.Title,15) As Title,TitleColor,i.UpdateDate From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid Where i.Flag=1 Order By i.UpdateDate Desc";
			System.Data.DataView dv=g_Database.ReaderDataView(strSQL);
			lit_Info_New.DataSource=dv;
			lit_Info_New.DataBind();
			dv.Dispose();
		}
		#endregion


		#region 实时推荐：简历人才搜索.
		/// <summary>
		/// 实时推荐：简历人才搜索.
		/// </summary>
		private void StudentSearch()
		{
            // Column order matters here, because Student_New_ItemDataBound reads Sex, Degree,
            // WishJob and WishWorkPlace at positions 3 to 6 of this select.
            string strSQL = "Select Top 15 s.Mid,s.Camid,s.Realname,s.Sex,s.Degree,s.WishJob,s.WishWorkPlace,s.Graduate,Left(a.SchoolName,14) As SchoolName,s.UpdateDate From [bst_Campus_Student] As s Inner Join [bst_Campus_Account] As a On s.Camid=a.Camid Where s.Flag=1 Order by s.UpdateDate Desc";
			System.Data.DataView dv=g_Database.ReaderDataView(strSQL);
			lit_Student_New.DataSource=dv;
			lit_Student_New.DataBind();
			dv.Dispose();
		}

		/// <summary>
		/// Only Item and AlternatingItem rows have a DataRowView to read, so other row types are
		/// left untouched.
		/// </summary>
		protected void Student_New_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_WishJob = (Label)e.Item.FindControl("lbl_WishJob");
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				
				string strSex = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strDegree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string strJobType = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strWorkPlace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				lbl_Sex.Text = g_Publics.Person_Sex(strSex);
				lbl_Degree.Text = g_Systems.System_Degree_Read(strDegree,"1");

				string[] strType; 
				// WishJob is expected as two ids joined by '-', which become the first two
				// arguments of System_JobType_Read, so a value with no '-' gives strType only one
				// element. A name longer than 14 characters is cut to 12: 15 characters become 12,
				// while 14 stay whole.
				if (strJobType != System.DBNull.Value.ToString() && strJobType != "")
				{
					strType = strJobType.Split('-');
					lbl_WishJob.Text = g_Systems.System_JobType_Read(strType[0],strType[1],"1");
                    if (lbl_WishJob.Text.Length > 14)
                        lbl_WishJob.Text = lbl_WishJob.Text.Substring(0, 12);
				}

				string[] strPlace; 
				string[] strPlaceID; 
				// WishWorkPlace may hold several places separated by '|', and only the first is
				// shown, which must have the form id-id. For example, "3-45|7-80" leads to
				// System_Place_Read("3", "45", "1").
				if (strWorkPlace != System.DBNull.Value.ToString() && strWorkPlace.Length>0)
				{
					strPlace = strWorkPlace.Split('|');
					strPlaceID = strPlace[0].Split('-');
					lbl_WorkPlace.Text = g_Systems.System_Place_Read(strPlaceID[0],strPlaceID[1],"1");
				}
			}
		}
		#endregion


		#region 实时职位搜索.
		/// <summary>
		/// 实时职位搜索.
		/// </summary>
		private void JobsearchList()
		{
			// Selects at most 20 jobs with JobFlag=1 and negative WorkYears whose CreateDate is no
			// more than ValidityDays whole days before now, newest update first, with names cut to
			// 13 characters. The inner join drops jobs that have no company account row.
			string strSQL="Select Top 20 j.Jobid,j.Comid,Left(j.JobName,13) As JobName,j.CreateDate From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where j.JobFlag=1 And DateDiff(d,j.CreateDate,GetDate())<=j.ValidityDays And j.WorkYears<0 Order by j.UpdateDate Desc";
			System.Data.DataView dv=g_Database.ReaderDataView(strSQL);
			lit_JobList.DataSource=dv;
			lit_JobList.DataBind();
			dv.Dispose();
		}
		#endregion


		#region 初始化Inittalize Component.
		/// <summary>
		/// OnInit 初始化Inittalize Component.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first, so Page_Load is attached to Load before the base
			// initialization.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
