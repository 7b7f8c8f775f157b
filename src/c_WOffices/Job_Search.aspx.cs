/*
 * Builds the job search form for a signed-in sub-site operator and also answers the script calls
 * that fill its second-level lists. On the first request it checks the sub-site, fills the trade,
 * top-level job type and top-level place lists, and wires their onchange handlers. On every
 * request, a jobtypeid or provinceid taken from view state or the request makes SelectSubJob or
 * SelectSubPlace write the matching child rows as plain text and end the response, so the form
 * itself is not rendered. Without either value, each child list gets a single no-limit item.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	///  职位搜索操作
	/// </summary>
	public class Job_Search : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		protected System.Web.UI.WebControls.DropDownList ddl_JobProperty;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;

		public string pub_Subid;
		Publics bll = new Publics();
		Offices bllOffice = new Offices();
		Database dal = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
			{
				Response.Redirect("Login.aspx");
			}
			pub_Subid=Session["Subid"].ToString();
			// Check_Users runs only here, on the first request; postbacks rely on the Subid check
			// above.
			if(!this.IsPostBack)
			{
				//判断当前申请人是否已经取得Subid会员网站编号
				Check_Users();
			    //加载行业类别
				Load_Trade();
				//加载职能类别
				Load_Job();

				ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);" );
				// The sub-list is filled by script, so its choice is copied into a hidden field
				// that is posted with the form.
				ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;" );

				//加载工作地点
				Load_Place();

				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);" );
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;" );

			}
			// This runs after the first-request setup, so a lookup request still fills the
			// top-level lists before SelectSubJob ends the response; provinceid is looked at only
			// when no jobtypeid is given.
			if (jobtypeid != "")
				SelectSubJob(jobtypeid);
			else
				ddl_JobTypeSub.Items.Add(new ListItem("不限","1000"));

			if(provinceid != "")
				SelectSubPlace(provinceid);
			else
				ddl_WorkPlaceCity.Items.Add(new ListItem("不限","1000"));
		}

		#region 判断当前申请人是否已经取得Subid会员网站编号
		private void Check_Users()
		{
			if(Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string sSuperName = Session["SuperName"].ToString();
				string sSubid = Session["Subid"].ToString();
				if(!bllOffice.System_Subweb_Valid(sSuperName,sSubid))
				{
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Response.Redirect("Login.aspx");
			}
		}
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

		//============================================================
		//加载职能类型
		//============================================================
		private void Load_Job()
		{
			//内容初始化
			string sqlSubs="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader dr = dal.ReaderRows(sqlSubs);
			while(dr.Read())
			{
				// The top-level row with Jid 1000 is shown as 职能不限 instead of its stored name.
				if(dr["Jid"].ToString()=="1000")ddl_JobType.Items.Add(new ListItem("职能不限",dr["Jid"].ToString()));
				else ddl_JobType.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));
			}
			dr.Close();
		}

		
		private void SelectSubJob(string parentid)
		{
			int iParentid;
			// A non-integer id ends the response with no body, so nothing else of the page is
			// sent.
			if(!int.TryParse(parentid, out iParentid))
			{
				Response.End();
				return;
			}

			string ResultStr = "";
			// Fetches the parent row and its direct children. Ordering by Parentid puts a
			// top-level parent, whose Parentid is 0, ahead of the children, which share Parentid =
			// parentid.
			string sqlSubs="Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + parentid + " or Parentid=" + parentid + " Order By Parentid Asc,Orderid Asc";
			System.Data.DataSet ds = new DataSet();
			ds = dal.ReaderDataSet(sqlSubs);

			if (ds.Tables[0].Rows.Count!=0) 
			{
				// The output is comma-separated id|name pairs, with children marked by "- ". Rows
				// (12, A) and (34, B) build ",12|A,34|- B", and Substring(1) drops the leading
				// comma to give "12|A,34|- B". No rows gives an empty body.
				ResultStr  = ResultStr +","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for(int m=1; m<ds.Tables[0].Rows.Count;m++)
				{
					ResultStr  = ResultStr +","+ds.Tables[0].Rows[m][0].ToString()+"|- "+ds.Tables[0].Rows[m][1].ToString();
				}
				ResultStr=ResultStr.Substring(1);
			}
			Response.Write(ResultStr);
			Response.End();
		}
		//============================================================
		//加载工作地点
		//============================================================
		private void Load_Place()
		{
			string pid;
			//内容初始化
			string sqlSubs="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader dr = dal.ReaderRows(sqlSubs);
			while(dr.Read())
			{
				pid=dr["Pid"].ToString();
				if(pid=="1000") 	ddl_WorkPlaceArea.Items.Add(new ListItem("地区不限",dr["Pid"].ToString()));
				else  ddl_WorkPlaceArea.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();
		}
		/// <summary>
		/// Mirrors SelectSubJob for bst_System_Place, with the same text format and the same early
		/// end for a non-integer id.
		/// </summary>
		private void SelectSubPlace(string parentid)
		{
			int iParentid;
			if(!int.TryParse(parentid, out iParentid))
			{
				Response.End();
				return;
			}

			string ResultStr = "";
			string sqlSubs="Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + parentid + " or Parentid=" + parentid + " Order By Parentid Asc,Orderid Asc";
			System.Data.DataSet ds = new DataSet();
			ds = dal.ReaderDataSet(sqlSubs);

			if (ds.Tables[0].Rows.Count!=0) 
			{
				ResultStr  = ResultStr +","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for(int m=1; m<ds.Tables[0].Rows.Count;m++)
				{
					ResultStr  = ResultStr +","+ds.Tables[0].Rows[m][0].ToString()+"|- "+ds.Tables[0].Rows[m][1].ToString();
				}
				ResultStr=ResultStr.Substring(1);
			}
			Response.Write(ResultStr);
			Response.End();
		}
		//============================================================
		//加载行业类型
		//============================================================
		private void Load_Trade()
		{
			//内容初始化
			string sqlSubs="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			System.Data.SqlClient.SqlDataReader dr = dal.ReaderRows(sqlSubs);
			while(dr.Read())ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			dr.Close();
		}
		#region 职能类别-职位类别ID传递
		//------------------------------------------------------
		//职能类别-职位类别ID传递
		//------------------------------------------------------
		private string jobtypeid		 //传递职能类别属性
		{
			get
			{
				// View state takes precedence over the request value; an empty string in either
				// means there is no lookup.
				if(this.ViewState["jobtypeid"] != null && this.ViewState["jobtypeid"].ToString() != "")
					return this.ViewState["jobtypeid"].ToString();
				else if (Request["jobtypeid"]!=null && Request["jobtypeid"].ToString() != "")
					return Request["jobtypeid"];
				else
					return "";
			}
			set
			{
				this.ViewState["jobtypeid"] = value; 
			}
		}
		#endregion
		#region 工作地点-行政区ID传递
		//------------------------------------------------------
		//工作地点-行政区ID传递
		//------------------------------------------------------
		private string provinceid		 //传递工作地点属性
		{
			get
			{
				// Same lookup order as jobtypeid: view state first, then the provinceid request
				// value, otherwise empty.
				if(this.ViewState["provinceid"] != null && this.ViewState["provinceid"].ToString() != "")
					return this.ViewState["provinceid"].ToString();
				else if (Request["provinceid"]!=null && Request["provinceid"].ToString() != "")
					return Request["provinceid"];
				else
					return "";
			}
			set
			{
				this.ViewState["provinceid"] = value; 
			}
		}
		#endregion
	}
}
