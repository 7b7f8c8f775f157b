/*
 * Serves an advanced job-search form and, on the same URL, plain-text lookups for its dependent
 * drop-downs. On a first GET it stops if the site is closed, then fills the trade, degree, age,
 * job-type and province lists and attaches onchange handlers that call client functions with the
 * selected item. On every request, a non-empty jobtypeid or provinceid (read from ViewState first,
 * then from the request) makes the page write a "id|name,id|- name" list of that item and its
 * children and end the response. Without one, the sub list gets a single default item.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using DranoVio.Components;



using Discuz.Config;


namespace DranoVio.Person
{
	/// <summary>
	/// PerAdvanceSearch 的摘要说明。
	/// </summary>
	public class AdvanceSearch : System.Web.UI.Page
	{
		public string pub_WebName;

		#region ## 控件声明 ####

		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DropDownList ddl_Degree;
		protected System.Web.UI.WebControls.DropDownList ddl_MinAge;
		protected System.Web.UI.WebControls.DropDownList ddl_MaxAge;
		protected System.Web.UI.WebControls.RadioButton rbn_Class1;
		protected System.Web.UI.WebControls.RadioButton rbn_Class2;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		protected System.Web.UI.WebControls.DropDownList ddl_JobProperty;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
		protected System.Web.UI.WebControls.DropDownList ddl_Sex;
		protected System.Web.UI.WebControls.DropDownList ddl_MonthPay;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
		#endregion

		#region ## 私有变量定义 ##
		DranoVio.Components.Publics sp = new DranoVio.Components.Publics();
		DranoVio.Components.Database sp2 = new DranoVio.Components.Database();
		DranoVio.Components.PersonDB spp = new DranoVio.Components.PersonDB();
		#endregion

		#region ## 自定义属性 ##
		/// <summary>
		/// Returns the ViewState value when it is set and non-empty, else the provinceid request
		/// value, else "", so Page_Load only has to test for "".
		/// </summary>
		private string pProvinceid
		{
			get{ 
				if(this.ViewState["provinceid"] != null && this.ViewState["provinceid"].ToString() != "") 
					return (string)this.ViewState["provinceid"]; 
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="") 
					return Request["provinceid"]; 
				else return ""; 
			}
			set{ this.ViewState["provinceid"] = value; }
		}

		/// <summary>
		/// Same lookup order as pProvinceid, for jobtypeid.
		/// </summary>
		private string pJobTypeID
		{
			get{ 
				if(this.ViewState["jobtypeid"] != null && this.ViewState["jobtypeid"].ToString() != "") 
					return (string)this.ViewState["jobtypeid"]; 
				else if(Request["jobtypeid"]!=null && Request["jobtypeid"].ToString()!="") 
					return Request["jobtypeid"]; 
				else return ""; 
			}
			set{ this.ViewState["jobtypeid"] = value; }
		}
		#endregion


		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Is_Check_Setting();

				this.TypeTrade_DB();

				this.TypeName_DB();

				this.TypeWorkPlace_DB();

				this.TypeJobType_DB();


				// The handlers are rendered into the markup as attributes, so they run in the
				// browser without a postback. The sub-list script copies the chosen value into
				// hid_JobTypeSub through a form named Form1, so the form must keep that name.
				this.ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeSub(this);");
				this.ddl_JobTypeSub.Attributes.Add("onchange", "javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
				this.TypeProvince_DB();
				this.ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
				this.ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}

			// Runs on every request, postbacks included. Because TypeJobTypeSub_DB ends the
			// response, a request carrying both jobtypeid and provinceid gets only the job-type
			// list.
			if(pJobTypeID != "")
				this.TypeJobTypeSub_DB(pJobTypeID);
			else
				ddl_JobTypeSub.Items.Add(new ListItem("不限","1000"));

			if(pProvinceid != "")
				this.TypeCity_DB(pProvinceid);
			else
				ddl_WorkPlaceCity.Items.Add(new ListItem("不限","1000"));

		}

		#region ## 是否开启检测 ##
		/// <summary>
		/// 检测是否开启系统
		/// </summary>
		private void Is_Check_Setting()
		{
			int ParameterID=0;
			DranoVio.Components.Systems aC10 = new DranoVio.Components.Systems();
			//'调出系统参数	
			SqlDataReader dr;
			dr = aC10.System_Parameter_Title(ParameterID.ToString());
			if(dr!=null)
			{
				if(dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());

					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
			
				dr.Close();
			}
		}

		#endregion

		#region ## 职能类别 ####
		/// <summary>
		/// 分类
		/// </summary>
		void TypeJobType_DB()
		{
			string sql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader dr=sp2.ReaderRows(sql);
			while(dr.Read())
			{
				// The row whose Jid is 1000 is shown under a fixed label instead of its cnJobName,
				// but keeps its Jid as the value.
				if(dr["Jid"].ToString() == "1000")
					this.ddl_JobType.Items.Add(new ListItem("职能不限",dr["Jid"].ToString()));
				else
					this.ddl_JobType.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));
			}
			dr.Close();
		}
		#endregion

		#region ## 职能一级子类 ####
		/// <summary>
		/// 子类
		/// </summary>
		void TypeJobTypeSub_DB(string classParentID)
		{
			string ReturnStr = "";
			int parentId;
			// A non-numeric id leaves parentId at 0, so the query returns the top-level rows
			// (Parentid 0) instead of failing.
			int.TryParse(classParentID, out parentId);

			// Ordering by Parentid first puts a top-level parent, whose own Parentid is 0, ahead
			// of its children; every row after the first is then marked with "- ".
			string sql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + parentId + " or Parentid=" + parentId + " Order By Parentid Asc,Orderid Asc";
			DataSet dr = new DataSet();
			dr = sp2.ReaderDataSet(sql);
			if(dr.Tables[0].Rows.Count!=0)
			{
				// Each row adds a leading comma and Substring(1) drops the first one. For example,
				// rows (5,"A") and (51,"B") give ",5|A,51|- B" and then "5|A,51|- B"; no rows give
				// "".
				ReturnStr=ReturnStr + "," + dr.Tables[0].Rows[0][0].ToString()+"|" + dr.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<dr.Tables[0].Rows.Count;i++)
				{
					ReturnStr = ReturnStr + "," + dr.Tables[0].Rows[i][0].ToString()+"|- " + dr.Tables[0].Rows[i][1].ToString();
				}
				ReturnStr = ReturnStr.Substring(1);
			}
			// The list is the whole response body; Response.End stops the page, so the form is not
			// rendered.
			Response.Write(ReturnStr);
			Response.End();
		}
		#endregion
		#region ## 省市下拉列表(一级分类) ####
		/// <summary>
		/// 省市(一级类)
		/// </summary>
		void TypeProvince_DB()
		{
			string sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader dr=sp2.ReaderRows(sql);
			while(dr.Read())
			{
				// Same fixed-label rule as TypeJobType_DB, applied to the row whose Pid is 1000.
				if(dr["Pid"].ToString() == "1000")
					this.ddl_WorkPlaceArea.Items.Add(new ListItem("地区不限",dr["Pid"].ToString()));
				else
					this.ddl_WorkPlaceArea.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();
		}
		#endregion

		#region ## 省市下拉列表(二级分类) ####
		/// <summary>
		/// 省市(二级类)
		/// </summary>
		void TypeCity_DB(string classParentID)
		{
			string ReturnStr = "";
			int parentId;
			int.TryParse(classParentID, out parentId);
			// Builds the same format as TypeJobTypeSub_DB, but from bst_System_Place; see the
			// trace there.
			string sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + parentId + " or Parentid=" + parentId + " Order By Parentid Asc,Orderid Asc";
			DataSet dr = new DataSet();
			dr = sp2.ReaderDataSet(sql);
			if(dr.Tables[0].Rows.Count!=0)
			{
				ReturnStr=ReturnStr + "," + dr.Tables[0].Rows[0][0].ToString()+"|" + dr.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<dr.Tables[0].Rows.Count;i++)
				{
					ReturnStr = ReturnStr + "," + dr.Tables[0].Rows[i][0].ToString()+"|- " + dr.Tables[0].Rows[i][1].ToString();
				}
				ReturnStr = ReturnStr.Substring(1);
			}
			Response.Write(ReturnStr);
			Response.End();
		}
		#endregion




		#region ## 行业类型 ####
		/// <summary>
		/// 行业类型
		/// </summary>
		void TypeTrade_DB()
		{
			string sql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr=sp2.ReaderRows(sql);
			while(dr.Read())
			{
				this.ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			}
			dr.Close();
		}
		#endregion

		#region ## 学历 ####
		/// <summary>
		/// 学历
		/// </summary>
		void TypeName_DB()
		{
			string sql = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			SqlDataReader dr=sp2.ReaderRows(sql);
			while(dr.Read())
			{
				this.ddl_Degree.Items.Add(new ListItem(dr["cnName"].ToString(),dr["Mid"].ToString()));
			}
			dr.Close();
		}
		#endregion

		#region ## 年龄 ####
		/// <summary>
		/// 年龄
		/// </summary>
		void TypeWorkPlace_DB()
		{
			// Fills both age lists with 18 to 60 inclusive, 43 items each, using the same string
			// for text and value.
			for(int i=18;i<=60;i++)
			{
				this.ddl_MinAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
				this.ddl_MaxAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		#endregion
		
	}
}
