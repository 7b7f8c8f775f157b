/*
 * Serves the company-side talent search page: featured résumés, friend links, lists of job types,
 * trades and places, and drop-down filters for job type, place and trade. A first request checks
 * the site state, then requires a logged-in company whose setting and term allow searching, then
 * binds each list and attaches client scripts. When jobtypeid or provinceid arrives, the page
 * instead replies with a plain-text sub-list and ends. The browser uses that reply to fill the sub
 * job type or city list, and the chosen values travel back in hidden fields.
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
	public class Search : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		/// <summary>
		/// Checks ViewState first, then the request value, and otherwise returns an empty string; a
		/// non-empty result makes Page_Load answer with the sub job type list.
		/// </summary>
		private string p_JobTypeID
		{
			set {this.ViewState["jobtypeid"]=value;}
			get {return (this.ViewState["jobtypeid"]!=null && this.ViewState["jobtypeid"].ToString()!="") ? this.ViewState["jobtypeid"].ToString() : ((Request["jobtypeid"]==null || Request["jobtypeid"].ToString()=="") ? "" : Request["jobtypeid"]);}
		}
		private string p_ProvinceId
		{
			set {this.ViewState["provinceid"]=value;}
			get {return (this.ViewState["provinceid"]!=null && this.ViewState["provinceid"].ToString()!="") ? this.ViewState["provinceid"].ToString() : ((Request["provinceid"]==null || Request["provinceid"].ToString()=="") ? "" : Request["provinceid"]);}
		}

		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		protected System.Web.UI.WebControls.DataList lit_Search_JobType;		
		protected System.Web.UI.WebControls.DataList lit_Search_Trade;
		protected System.Web.UI.WebControls.DataList lit_Search_Place;
		protected System.Web.UI.WebControls.DataList lit_Person_Showme;
		protected System.Web.UI.WebControls.DataList lit_Friend;

		DranoVio.Components.Publics B_Function = new DranoVio.Components.Publics();
		DranoVio.Components.Database B_DB = new DranoVio.Components.Database();
		DranoVio.Components.Systems B_System = new DranoVio.Components.Systems();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
				// The site-closed check runs before the login check here, so a closed site shows
				// its message even to a visitor without a session.
				pub_GetWebInfo();
				pub_Is_Login();
				lit_Person_Showme_BindData();
				lit_Friend_BindData();
				lit_Search_JobType_BindData();
				lit_Search_Trade_BindData();
				lit_Search_Place_BindData();
				ddl_Trade_BindData();
				ddl_JobType_BindData();
				// Both sub-lists are filled in the browser, so their choices are copied into
				// hid_JobTypeSub and hid_WorkPlaceCity for the server to read.
				ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
				ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
				ddl_WorkPlaceArea_BindData();
				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}

			// Each bind call below writes a text list and ends the response, so if both ids are
			// present only the job type list is returned. Without an id, a list gets a single
			// placeholder with value 1000.
			if(p_JobTypeID != "")
				ddl_JobTypeSub_BindData(p_JobTypeID);
			else
				ddl_JobTypeSub.Items.Add(new ListItem("不限","1000"));

			if(p_ProvinceId != "")
				ddl_WorkPlaceCity_BindData(p_ProvinceId);
			else
				ddl_WorkPlaceCity.Items.Add(new ListItem("不限","1000"));
		}

		#region 装载时数据有效性验证
		/// <summary>
		/// All four session keys are required, and Redirect ends the request when one is missing,
		/// so the reads below only run with the keys present. Then comSetting must contain "11" and
		/// comTerm must not be "0", or the user goes to the error page with Param=2911.
		/// </summary>
		private void pub_Is_Login()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string _SetView = Session["comSetting"].ToString();
			string _Term = Session["comTerm"].ToString();
			
			if(_SetView.IndexOf("11")<0 || _Term=="0")
				Response.Redirect("../Public/Error.aspx?Param=2911&PrevUrl="+ Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// Reads the site parameter row for flag 0. A WebState of "False" writes CloseInfo and ends
		/// the response; otherwise WebName and WebDomain are stored.
		/// </summary>
		private void pub_GetWebInfo()
		{			
			int _Flag = 0;
			DranoVio.Components.Systems DranoVio = new DranoVio.Components.Systems();
			SqlDataReader dr = DranoVio.System_Parameter_Title(_Flag.ToString());
			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());dr.Close();Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
			}	
		}
		#endregion

		#region Web Form 设计器生成的代码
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
		
		#region 寻找人才[在线简历]块
		/// <summary>
		/// Picks at most 20 résumés with Flag, VisitState, cnResume and ShowmeFlag all 1, newest
		/// ShowmeDate first. Column order matters: Person_Showme_ItemDataBound reads CurrentJobType
		/// and CurrentJob by positions 2 and 3.
		/// </summary>
		private void lit_Person_Showme_BindData()
		{
			string _Select ="Select Top 20 r.Resid,r.Perid,r.CurrentJobType,r.CurrentJob,b.Realname,b.ShowmeAds,b.ShowmeDate From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=1 And ";
			// DateDiff in whole days keeps rows whose ShowmeEndDate is today or later; an end date
			// of yesterday gives 1 and is dropped.
			_Select = _Select + "r.VisitState=1 And r.cnResume=1 And b.ShowmeFlag=1 And DateDiff(d,ShowmeEndDate,Getdate())<=0 Order By b.ShowmeDate Desc";
			
			DataView dv = B_DB.ReaderDataView(_Select);
			lit_Person_Showme.DataSource=dv;
			lit_Person_Showme.DataBind();
			dv.Dispose();
		}
		/// <summary>
		/// Acts on data rows only, skipping header and footer rows. DBNull.Value.ToString() is the
		/// empty string, so a null or empty value in either column leaves the label untouched.
		/// Otherwise the text from System_JobType_Read is cut to 10 characters, so a 14-character
		/// name shows only its first 10.
		/// </summary>
		protected void Person_Showme_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_CurrentJob=(Label)e.Item.FindControl("lbl_CurrentJob");
				string _CurrentJobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string _CurrentJob = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				if(_CurrentJobType!=System.DBNull.Value.ToString() && _CurrentJob!=System.DBNull.Value.ToString())
				{
					lbl_CurrentJob.Text=B_System.System_JobType_Read(_CurrentJobType,_CurrentJob,"1");
					if(lbl_CurrentJob.Text.Length > 10) lbl_CurrentJob.Text=lbl_CurrentJob.Text.Substring(0,10);
				}
			}
		}
		#endregion
		#region [友情链接]块
		/// <summary>
		/// Shows up to four friend links with Flag 1, Classid 0, Style 0 and Subid taken from
		/// _Flag, in OrderNum order; SQL Left cuts each name to 12 characters.
		/// </summary>
		private void lit_Friend_BindData()
		{
			string _Select;
			string _Flag="0";
			_Select="Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+ _Flag +" Order By OrderNum Asc";
			DataView dv = B_DB.ReaderDataView(_Select);
			lit_Friend.DataSource=dv;
			lit_Friend.DataBind();
			dv.Dispose();
		}
		#endregion
		#region ddl_JobType 绑定DropDownList数据项
		/// <summary>
		/// Lists top-level job types. The row with Jid 1000 gets a fixed label instead of its
		/// cnJobName but keeps its Jid as the value.
		/// </summary>
		private void ddl_JobType_BindData()
		{
			string _Select="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader dr = B_DB.ReaderRows(_Select);
			while(dr.Read())
			{
				if(dr["Jid"].ToString()=="1000")
					ddl_JobType.Items.Add(new ListItem("职位不限",dr["Jid"].ToString()));
				else
					ddl_JobType.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));
			}
			dr.Close();
		}
		/// <summary>
		/// Builds the same kind of reply as the city list. The id is forced to an integer or -1,
		/// and the job type is read with its children; its own row comes first when its Parentid is
		/// 0. Rows become id|name joined by commas, with children prefixed "- ", so rows (10,A) and
		/// (101,B) give "10|A,101|- B". The response ends here.
		/// </summary>
		private void ddl_JobTypeSub_BindData(string _JobTypeID)
		{
			string _XML="";
			int _Id;
			_JobTypeID = int.TryParse(_JobTypeID, out _Id) ? _Id.ToString() : "-1";
			string _Select="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+ _JobTypeID +" or Parentid="+ _JobTypeID +" Order By Parentid Asc,Orderid Asc";
			DataSet Data = new DataSet();
			Data = B_DB.ReaderDataSet(_Select);
			if(Data.Tables[0].Rows.Count > 0)
			{
				_XML=_XML+","+Data.Tables[0].Rows[0][0].ToString()+"|"+Data.Tables[0].Rows[0][1].ToString()+"";
				for(int i=1;i<Data.Tables[0].Rows.Count;i = i+1)
				{
					_XML=_XML+","+Data.Tables[0].Rows[i][0].ToString()+"|- "+Data.Tables[0].Rows[i][1].ToString()+"";
				}
				_XML = _XML.Substring(1);
			}
			Response.Write(_XML);
			Response.End();
		}
		#endregion
		#region ddl_WorkPlaceArea 绑定DropDownList数据项
		/// <summary>
		/// Lists top-level places; the row with Pid 1000 gets a fixed label in place of its
		/// cnPlaceName.
		/// </summary>
		private void ddl_WorkPlaceArea_BindData()
		{
			string _Select="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader dr = B_DB.ReaderRows(_Select);
			while(dr.Read())
			{
				if(dr["Pid"].ToString()=="1000")
					ddl_WorkPlaceArea.Items.Add(new ListItem("地区不限",dr["Pid"].ToString()));
				else
					ddl_WorkPlaceArea.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();
		}
		/// <summary>
		/// Builds the text reply for the work-place city list the same way as the sub job type
		/// reply. An id that does not parse becomes -1, and no rows gives an empty reply.
		/// </summary>
		private void ddl_WorkPlaceCity_BindData(string _ProvinceId)
		{
			string _XML="";
			int _Id;
			_ProvinceId = int.TryParse(_ProvinceId, out _Id) ? _Id.ToString() : "-1";
			string _Select="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+ _ProvinceId +" or Parentid="+ _ProvinceId +" Order By Parentid Asc,Orderid Asc";
			DataSet Data = new DataSet();
			Data = B_DB.ReaderDataSet(_Select);
			if(Data.Tables[0].Rows.Count > 0)
			{
				_XML=_XML+","+Data.Tables[0].Rows[0][0].ToString()+"|"+Data.Tables[0].Rows[0][1].ToString()+"";
				for(int i=1;i<Data.Tables[0].Rows.Count;i = i+1)
				{
					_XML=_XML+","+Data.Tables[0].Rows[i][0].ToString()+"|- "+Data.Tables[0].Rows[i][1].ToString()+"";
				}
				_XML = _XML.Substring(1);
			}
			Response.Write(_XML);
			Response.End();
		}
		#endregion
		#region ddl_Trade 绑定DropDownList数据项
		/// <summary>
		/// Adds one item per trade in Orderid order, with cnName as the text and TID as the value.
		/// </summary>
		private void ddl_Trade_BindData()
		{
			string _Select="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr = B_DB.ReaderRows(_Select);
			while(dr.Read())
				ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			dr.Close();
		}
		#endregion
		#region lit_Search_JobType 绑定DataList列表项
		/// <summary>
		/// Takes top-level job types with Jid above 1000, so the Jid 1000 row shown in the
		/// drop-down is left out of this list.
		/// </summary>
		private void lit_Search_JobType_BindData()
		{
			string _Select="Select Jid,cnJobName,enJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			DataView dv = B_DB.ReaderDataView(_Select);
			lit_Search_JobType.DataSource=dv;
			lit_Search_JobType.DataBind();
			dv.Dispose();
		}
		#endregion
		#region lit_Search_Trade 绑定DataList列表项
		/// <summary>
		/// Takes all trades with both name columns, in Orderid order.
		/// </summary>
		private void lit_Search_Trade_BindData()
		{
			string _Select="Select Tid,cnName,enName From [bst_System_Trade] Order By Orderid Asc";
			DataView dv = B_DB.ReaderDataView(_Select);
			lit_Search_Trade.DataSource=dv;
			lit_Search_Trade.DataBind();
			dv.Dispose();
		}
		#endregion
		#region lit_Search_Place 绑定DataList列表项
		/// <summary>
		/// Takes top-level places with Pid above 1000, which leaves out the Pid 1000 row that the
		/// area drop-down shows.
		/// </summary>
		private void lit_Search_Place_BindData()
		{
			string _Select="Select Pid,cnPlaceName,enPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			DataView dv = B_DB.ReaderDataView(_Select);
			lit_Search_Place.DataSource=dv;
			lit_Search_Place.DataBind();
			dv.Dispose();
		}
		#endregion
	}
}
