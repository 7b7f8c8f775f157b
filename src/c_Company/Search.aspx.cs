/*
 * Fills a search form for a logged-in company account, along with its side lists. A first load
 * checks site state and the account's rights. It binds the showcase of recent resumes, the friend
 * links and the browse lists for job type, trade and region, then fills the top-level dropdowns.
 * On any request, a jobtypeid or provinceid turns the page into a plain-text reply:
 * Read_JobTypeList or Read_WorkPlaceList writes the child list and ends the response. The
 * top-level lists get onchange handlers XmlPost_JobTypeSub and XmlPost_WorkPlaceCity, and sub-list
 * choices are copied into hidden fields.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	/// <summary>
	/// Search 的摘要说明。
	/// </summary>
	public class Search : System.Web.UI.Page
	{
		/// <summary>
		/// Set from the site-parameter row in System_Parameter_Title; pub_Subid comes from the
		/// session and also limits Read_Show and Read_Ads to this site.
		/// </summary>
		public    string pub_WebName;
		public    string pub_WebDomain;
		public    string pub_Subid;

		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		/// <summary>
		/// Hold the sub-list choices, which the sub-lists' onchange scripts copy in because those
		/// options are filled in the browser.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		protected System.Web.UI.WebControls.DataList lit_Search_JobType;
		protected System.Web.UI.WebControls.DataList lit_Search_Trade;
		protected System.Web.UI.WebControls.DataList lit_Search_Place;
		protected System.Web.UI.WebControls.DataList lit_Person_Showme;
		protected System.Web.UI.WebControls.DataList lit_Friend;

		Publics        publics = new Publics();
		Database       data    = new Database();
		/// <summary>
		/// Used by Person_Showme_ItemDataBound to turn stored job-type ids into display text.
		/// </summary>
		Systems        mySys   = new Systems();
		
		#region 页面参数
		//职位类别ID
		private string jobtypeid
		{
			get
			{
				// ViewState wins over the request, and an empty value in either counts as absent.
				if(ViewState["jobtypeid"]!=null && ViewState["jobtypeid"].ToString()!="")
					return ViewState["jobtypeid"].ToString();
				else if(Request["jobtypeid"]!=null && Request["jobtypeid"].ToString()!="")
					return Request["jobtypeid"];
				else
					return "";
			}
			set
			{
				ViewState["jobtypeid"] = value;
			}
		}

		//省份ID
		private string provinceid
		{
			get
			{
				if(ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
					return ViewState["provinceid"].ToString();
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="")
					return Request["provinceid"];
				else
					return "";
			}
			set
			{
				ViewState["provinceid"] = value;
			}
		}
		#endregion
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Every request, postback or not, needs Subid in the session; without it the user is
			// sent to the site index.
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
				return;
			}
			pub_Subid = Session["Subid"].ToString();
			if (!IsPostBack)
			{
				// Site state is checked before account rights here, so a closed site shows
				// CloseInfo before any login redirect.
				System_Parameter_Title();
				Check_Members();
				Read_Show();
				Read_Ads();
				Read_JobTypeAds();
				Read_HyAds();
				Read_PlaceAds();
				Read_HY();
				Read_JobType();
				ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
				ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
				Read_WorkPlace();
				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}

			// A request with jobtypeid ends inside Read_JobTypeList, so the province block below
			// runs only when no jobtypeid is given. Without either id, each sub-list gets one item
			// with value 1000.
			if(jobtypeid != "")
				Read_JobTypeList(jobtypeid);
			else
				ddl_JobTypeSub.Items.Add(new ListItem("不限","1000"));

			if(provinceid != "")
				Read_WorkPlaceList(provinceid);
			else
				ddl_WorkPlaceCity.Items.Add(new ListItem("不限","1000"));

		}
		//检查用户帐号
		private void Check_Members()
		{
			// All four session keys are needed; Response.Redirect ends the request, so the reads
			// below never see a missing key.
			if(Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string comSetting = Session["comSetting"].ToString();
			string comTerm    = Session["comTerm"].ToString();
			// A plain substring test on comSetting: "3,11" passes and "3,12" fails. A comTerm of
			// "0" fails regardless of the setting.
			if(comSetting.IndexOf("11")<0 || comTerm=="0")
			{
				Response.Redirect("../c_Public/Error.aspx?Param=2911&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
		}

		//站点参数
		private void System_Parameter_Title()
		{
			Systems        mySystems   = new Systems();
			SqlDataReader  myReader    = mySystems.System_Parameter_Title(pub_Subid);
			if(myReader!=null)
			{
				if(myReader["WebState"].ToString()=="False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}
				pub_WebName   = myReader["WebName"].ToString();
				pub_WebDomain = myReader["WebDomain"].ToString();
				myReader.Close();
			}
		}
		

		//读取会员信息
		private void Read_Show()
		{
			//近期上传简历
			string strSQL   = "Select Top 20 r.Resid,r.Perid,r.CurrentJobType,r.CurrentJob,b.Realname,b.ShowmeAds,b.ShowmeDate From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where a.Subid=" + pub_Subid + " And r.Flag=1 And r.VisitState=1 And r.cnResume=1 And b.ShowmeFlag=1 And DateDiff(d,ShowmeEndDate,Getdate())<=0 Order By b.ShowmeDate Desc";
			DataView    dvt = data.ReaderDataView(strSQL);
			lit_Person_Showme.DataSource  = dvt;
			lit_Person_Showme.DataBind();
			dvt.Dispose();
		}
		//读取会员信息
		protected void Person_Showme_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator rows carry no data item and are skipped.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_CurrentJob = (Label) e.Item.FindControl("lbl_CurrentJob");
				// Indexes 2 and 3 are CurrentJobType and CurrentJob, following the column order of
				// the Read_Show query.
				string strCurrentJobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string strCurrentJob     = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				// DBNull's text form is the empty string, so a null or empty value in either
				// column leaves the label unchanged.
				if(strCurrentJobType != System.DBNull.Value.ToString() && strCurrentJob != System.DBNull.Value.ToString())
				{
					lbl_CurrentJob.Text      = mySys.System_JobType_Read(strCurrentJobType,strCurrentJob,"1");
					// Long job names are cut to their first 10 characters; a 14-character name
					// keeps 10.
					if(lbl_CurrentJob.Text.Length>10)
						lbl_CurrentJob.Text = lbl_CurrentJob.Text.Substring(0,10);
				}
			}
		}

		//友情链接
		private void Read_Ads()
		{
			// At most 4 friend links of this site, ordered by OrderNum, with LinkName cut to 12
			// characters in the query itself.
			string strSQL   = "Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+pub_Subid + " Order By OrderNum Asc";
			DataView dvt    = data.ReaderDataView(strSQL);
			lit_Friend.DataSource         = dvt;
			lit_Friend.DataBind();
			dvt.Dispose();
		}
		//读取职位类别
		private void Read_JobType()
		{
			string strSQL   = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader myReader = data.ReaderRows(strSQL);
			while(myReader.Read())
			{
				// The row with Jid 1000 gets a fixed label in place of its stored name; other
				// top-level types show cnJobName.
				if(myReader["Jid"].ToString()=="1000")
					ddl_JobType.Items.Add(new ListItem("职位不限",myReader["Jid"].ToString()));	
				else
					ddl_JobType.Items.Add(new ListItem(myReader["cnJobName"].ToString(),myReader["Jid"].ToString()));
			}
			myReader.Close();
		}
		//读取子类
		private void Read_JobTypeList(string matrix)
		{
			long matrixId;
			// A non-numeric id ends the response with an empty body before the id is placed in the
			// query.
			if(!long.TryParse(matrix, out matrixId))
			{
				Response.End();
				return;
			}
			string strOut              = "";
			// Returns the chosen type plus its children. Ordering by Parentid puts a top-level
			// type (Parentid 0) ahead of its children.
			string strSQL              = "Select Jid,cnJobName From [bst_System_JobType] Where Jid="+matrix+" or Parentid="+matrix+" Order By Parentid Asc,Orderid Asc";
			DataSet    myDataSet       = new DataSet();
                       myDataSet       = data.ReaderDataSet(strSQL);
			if(myDataSet.Tables[0].Rows.Count!=0)
			{
				// Builds comma-separated Jid|name pairs, children prefixed with "- ": rows (20,A),
				// (21,B) give "20|A,21|- B". Substring(1) drops the leading comma; with no rows
				// the body stays empty.
				strOut             = strOut + "," + myDataSet.Tables[0].Rows[0][0].ToString() + "|" + myDataSet.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<myDataSet.Tables[0].Rows.Count;++i)
				{
					strOut         = strOut + "," + myDataSet.Tables[0].Rows[i][0].ToString() + "|- " + myDataSet.Tables[0].Rows[i][1].ToString();
				}
				strOut             = strOut.Substring(1);
			}
			Response.Write(strOut);
			// Ending here keeps the page markup out of the response, so the caller receives only
			// the list text.
			Response.End();
		}
		//读取工作地区
		private void Read_WorkPlace()
		{
			string strSQL   = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader myReader = data.ReaderRows(strSQL);
			while(myReader.Read())
			{
				// As in Read_JobType, the row with Pid 1000 gets a fixed label instead of
				// cnPlaceName.
				if(myReader["Pid"].ToString()=="1000")
					ddl_WorkPlaceArea.Items.Add(new ListItem("地区不限",myReader["Pid"].ToString()));
				else
					ddl_WorkPlaceArea.Items.Add(new ListItem(myReader["cnPlaceName"].ToString(),myReader["Pid"].ToString()));
			}
			myReader.Close();
		}
		
		//读取城市
		private void Read_WorkPlaceList(string matrix)
		{
			long matrixId;
			// Same guard, query and Pid|name format as Read_JobTypeList, applied to
			// bst_System_Place.
			if(!long.TryParse(matrix, out matrixId))
			{
				Response.End();
				return;
			}
			string strOut              = "";
			string strSQL              = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+matrix+" or Parentid="+matrix+" Order By Parentid Asc,Orderid Asc";
			DataSet    myDataSet       = new DataSet();
                       myDataSet       = data.ReaderDataSet(strSQL);
			if(myDataSet.Tables[0].Rows.Count!=0)
			{
				strOut             = strOut + "," + myDataSet.Tables[0].Rows[0][0].ToString() + "|" + myDataSet.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<myDataSet.Tables[0].Rows.Count;++i)
				{
					strOut         = strOut + "," + myDataSet.Tables[0].Rows[i][0].ToString() + "|- " + myDataSet.Tables[0].Rows[i][1].ToString();
				}
				// Drops the leading comma left by the first entry; with no rows nothing is
				// written.
				strOut             = strOut.Substring(1);
			}
			Response.Write(strOut);
			Response.End();
		}

		//读取所属行业
		private void Read_HY()
		{
			string strSQL   = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader myReader = data.ReaderRows(strSQL);
			while(myReader.Read())
			{
				// Every trade is listed in Orderid order, with TID as the value and no placeholder
				// entry.
				ddl_Trade.Items.Add(new ListItem(myReader["cnName"].ToString(),myReader["TID"].ToString()));
			}
			myReader.Close();
		}
		
		//按职位类型
		private void Read_JobTypeAds()
		{
			// Jid>1000 keeps the 1000 row and any lower id out of the browse-by-job-type list.
			string strSQL   = "Select Jid,cnJobName,enJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			DataView dvt    = data.ReaderDataView(strSQL);
			lit_Search_JobType.DataSource          = dvt;
			lit_Search_JobType.DataBind();
			dvt.Dispose();
		}

		//按行业
		private void Read_HyAds()
		{
			// Unlike the job type and region lists, no trade row is filtered out here.
			string strSQL   = "Select Tid,cnName,enName From [bst_System_Trade] Order By Orderid Asc";
			DataView dvt    = data.ReaderDataView(strSQL);
			lit_Search_Trade.DataSource            = dvt;
			lit_Search_Trade.DataBind();
			dvt.Dispose();
		}

		//按区域
		private void Read_PlaceAds()
		{
			// Pid>1000 keeps the 1000 row and any lower id out of the browse-by-region list.
			string strSQL   = "Select Pid,cnPlaceName,enPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			DataView dvt    = data.ReaderDataView(strSQL);
			lit_Search_Place.DataSource            = dvt;
			lit_Search_Place.DataBind();
			dvt.Dispose();
		}
	}
}
