/*
 * Serves a logged-in person's form for creating a saved job searcher, and also acts as its own
 * lookup endpoint for dependent drop-down lists. On a first request it checks the session and
 * whether the site is open. It then fills the job type, region, trade, degree and age lists from
 * lookup tables and wires client onchange handlers. On any request that carries a jobtypeid or
 * provinceid, Page_Load hands off to XmlPost_JobTypeSub or XmlPost_WorkPlaceCity, which write a
 * comma-separated id|name list and end the response. On submit, btn_Submit_Click reads the hidden
 * fields the client handlers fill, enforces a five-searcher cap, saves through PersonDB and
 * recounts the stored searcher total.
 */
namespace DranoVio.Person
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	public class Per_Searcher_Add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_JobProperty;
		protected System.Web.UI.WebControls.DropDownList ddl_Degree;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
		protected System.Web.UI.WebControls.DropDownList ddl_Sex;
		protected System.Web.UI.WebControls.DropDownList ddl_MinAge;
		protected System.Web.UI.WebControls.DropDownList ddl_MaxAge;
		protected System.Web.UI.WebControls.DropDownList ddl_MonthPay;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
		protected System.Web.UI.WebControls.TextBox txt_SearchName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SearchName;
		protected System.Web.UI.WebControls.RadioButtonList rbn_AgentFlag;
		protected System.Web.UI.WebControls.DropDownList ddl_MaxNum;
		protected System.Web.UI.WebControls.TextBox txt_AcceptMail;
		protected System.Web.UI.WebControls.Label lbl_AcceptMail;
		protected System.Web.UI.WebControls.RangeValidator rav_JobType;
		protected System.Web.UI.WebControls.RangeValidator rav_JobTypeSub;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		/// <summary>
		/// Site name read by System_Title on first load; it is public so the page markup can show
		/// it.
		/// </summary>
		public string pub_WebName;
		protected System.Web.UI.WebControls.TextBox txt_Key;

		//调用PerDB类
		Publics Bll = new Publics();
		/// <summary>
		/// Data helpers are created fresh for each page instance. DataBase runs every query here,
		/// and PersonDB does the insert on submit.
		/// </summary>
		Database DataBase = new Database();
		PersonDB PersonDB = new PersonDB();

		/// <summary>
		/// Job type id for the sub-list lookup, taken from view state first and then from the
		/// request. An empty value in either source falls through, and "" means no lookup is done.
		/// </summary>
		private string JobTypeid
		{
			get
			{
				if( ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString()!="" )
				    return ViewState["jobtypeid"].ToString();
				else if( Request["jobtypeid"] != null && Request["jobtypeid"].ToString()!="" )
					return Request["jobtypeid"];
				else
					return "";
			}
			set
			{
				ViewState["jobtypeid"] = value;
			}
		}

		/// <summary>
		/// Uses the same lookup order as JobTypeid, for the region whose cities are requested.
		/// </summary>
		private string ProvinceID
		{
			get
			{
				if( ViewState["provinceid"] != null && ViewState["provinceid"].ToString()!="" )
				    return ViewState["provinceid"].ToString();
				else if( Request["provinceid"] != null && Request["provinceid"].ToString()!="" )
					return Request["provinceid"];
				else
					return "";
			}
			set
			{
				ViewState["provinceid"] = value;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!Page.IsPostBack)
			{
				// The login check runs first so an anonymous visitor is redirected before any list
				// is queried.
				PageHeader();

				//获取系统标题公共信息
				System_Title();

				//绑定数据
				Trade_Class();
				Degree_Class();
				Sys_Class();
				InitControl();
				// The job type list calls a client function of this name. The sub-list's own
				// handler copies its selected value into hid_JobTypeSub, and that hidden field is
				// what submit reads.
				ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
				ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");

				Place_Class();
				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}
			// This runs on postbacks too, not only on first loads. A non-empty id makes the page
			// answer with the list text and stop there, so no form is rendered. Otherwise a
			// placeholder item with value 1000 is added, the same value InitControl and
			// Place_Class give their no-preference rows.
			if (JobTypeid != "") //接受Ajax回调
				XmlPost_JobTypeSub(JobTypeid);
			else ddl_JobTypeSub.Items.Add(new ListItem("",  "1000")); //默认项

			if (ProvinceID != "") //接受Ajax回调
				XmlPost_WorkPlaceCity(ProvinceID);
			else ddl_WorkPlaceCity.Items.Add(new ListItem("不限",  "1000")); //默认项
		}

		/// <summary>
		/// Both session keys must be present. Response.Redirect ends the request by default, so the
		/// caller stops here when the person is not logged in.
		/// </summary>
		private void PageHeader()
		{
			//判断是否登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+ Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// Reads the parameter row with id 0. When WebState reads "False", it writes the closing
		/// message and ends the response before the site name is set. A null reader leaves
		/// pub_WebName unset.
		/// </summary>
		private void System_Title()
		{
			int Id = 0;
			Systems Sys=new Systems();
			SqlDataReader Reader = Sys.System_Parameter_Title((Id).ToString());

			if (Reader !=null)
			{
				if(Reader["WebState"].ToString()=="False")
				{
					Response.Write(Reader["CloseInfo"].ToString());
					Reader.Close();
					Response.End();
				}
				pub_WebName = Reader["WebName"].ToString();
				Reader.Close();
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// 绑定下拉列表中的数据
		/// </summary>
		private void InitControl()
		{
			/**************************************
			 * 职能类别
			 * **************************************/
			string Sql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			// Top-level job types are those with Parentid 0. The row with Jid 1000 keeps its value
			// but shows an empty caption, serving as the no-preference choice.
			SqlDataReader Reader = DataBase.ReaderRows(Sql);
			while (Reader.Read())
			{
				if(Reader["Jid"].ToString()=="1000"){
					ddl_JobType.Items.Add(new ListItem("" ,Reader["Jid"].ToString()));
				} else {
					ddl_JobType.Items.Add(new ListItem(Reader["cnJobName"].ToString() ,Reader["Jid"].ToString()));
				}
			}
			Reader.Close();
		}

		/// <summary>
		/// 扩展项目ID
		/// </summary>
		private void XmlPost_JobTypeSub(string ParentId)
		{
			// Builds the reply text. For example, rows (5, Sales), (51, Retail), (52, Phone) give
			// "5|Sales,51|- Retail,52|- Phone", where only the first row lacks the "- " marker.
			// Ordering by Parentid puts the requested row first when its own Parentid is lower
			// than Id. A non-numeric id or no rows yields an empty body.
			string responseStr="";
			int Id;
			if(int.TryParse(ParentId, out Id))
			{
				string Sql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid="+Id+" or Parentid="+Id+" Order By Parentid Asc,Orderid Asc";
				DataSet ds=new DataSet();
				ds=DataBase.ReaderDataSet(Sql);
				
				if(ds.Tables[0].Rows.Count!=0)
				{
					responseStr=responseStr+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
					for(int i=1;i<ds.Tables[0].Rows.Count;i++)		
					{
						responseStr=responseStr+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
					}
					// Every entry, including the first, is prefixed with a comma, so dropping the
					// first character removes the leading one.
					responseStr=responseStr.Substring(1);
				}
			}
			Response.Write (responseStr);
			// Ending the response keeps the page markup out of the reply, so the client receives
			// only the list text.
			Response.End();
		}

		/// <summary>
		/// 扩展项目ID
		/// </summary>
		private void XmlPost_WorkPlaceCity(string ParentId)
		{
			// Follows the same format and rules as XmlPost_JobTypeSub, but against the place
			// table: the region row comes first, then its cities marked with "- ".
			string responseStr="";
			int Id;
			if(int.TryParse(ParentId, out Id))
			{
				string Sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+Id+" or Parentid="+Id+" Order By Parentid Asc,Orderid Asc";
				DataSet ds=new DataSet();
				ds=DataBase.ReaderDataSet(Sql);
				
				if(ds.Tables[0].Rows.Count!=0)
				{
					responseStr=responseStr+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
					for(int i=1;i<ds.Tables[0].Rows.Count;i++)		
					{
						responseStr=responseStr+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
					}
					responseStr=responseStr.Substring(1);
				}
			}
			Response.Write (responseStr);
			Response.End();
		}

		private void Place_Class()
		{
			/**************************************
			 * 工作地点类别
			 * **************************************/
			string Sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			// Regions are places with Parentid 0. Pid 1000 gets a fixed any-region caption instead
			// of its stored name.
			SqlDataReader Reader = DataBase.ReaderRows(Sql);
			while (Reader.Read())
			{
				if(Reader["Pid"].ToString()=="1000"){
					ddl_WorkPlaceArea.Items.Add(new ListItem("地区不限" ,Reader["Pid"].ToString()));
				} else {
					ddl_WorkPlaceArea.Items.Add(new ListItem(Reader["cnPlaceName"].ToString() ,Reader["Pid"].ToString()));
				}
			}
			Reader.Close();
		}

		private void Trade_Class()
		{
			/**************************************
			 * 所属行业列表
			 * **************************************/
			string Sql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			// Fills the trade list in table order; unlike the job type and region lists, no
			// placeholder is added.
			SqlDataReader Reader = DataBase.ReaderRows(Sql);
			while (Reader.Read())
			{
				ddl_Trade.Items.Add(new ListItem(Reader["cnName"].ToString() ,Reader["TID"].ToString()));
			}
			Reader.Close();
		}

		private void Degree_Class()
		{
			/**************************************
			 * 最低学历列表
			 * **************************************/
			string Sql = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			SqlDataReader Reader = DataBase.ReaderRows(Sql);
			while (Reader.Read())
			{
				ddl_Degree.Items.Add(new ListItem(Reader["cnName"].ToString() ,Reader["Mid"].ToString()));
			}
			Reader.Close();
		}

		private void Sys_Class()
		{
			/**************************************
			 * 最高年龄段列表，最低年龄段列表
			 * **************************************/
			for(int i=18; i<=60; i++)
			{
				ddl_MinAge.Items.Add(new ListItem(i.ToString() , i.ToString()));
				ddl_MaxAge.Items.Add(new ListItem(i.ToString() , i.ToString()));
			}
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
            // The session is checked again because a postback can arrive after the session has
            // expired. The redirect stops the handler before the session values are read below.
            if(Session["Perid"]==null || Session["perUsername"]==null)
			Response.Redirect("../Person/Login.aspx?Prevurl="+ Request.CurrentExecutionFilePath.ToString());

			string Sql,Value;

			string Perid = Session["Perid"].ToString();
			string perUsername = Session["perUsername"].ToString();
			string txt_V_SearchName = Bll.ReplaceString(txt_SearchName.Text.ToString());
			// Job type and location come from the hidden fields the client onchange handlers fill,
			// not from the drop-down selections.
			string ddl_V_JobType = Bll.ReplaceString(hid_JobTypeSub.Value.ToString()); //为职位大类了
			string ddl_V_Work = Bll.ReplaceString(hid_WorkPlaceCity.Value.ToString());
			string ddl_V_Trade = Bll.ReplaceString(ddl_Trade.SelectedValue.ToString());
			string ddl_V_JProperty = Bll.ReplaceString(ddl_JobProperty.SelectedValue.ToString());
			string ddl_V_Degree = Bll.ReplaceString(ddl_Degree.SelectedValue.ToString());
			string ddl_V_WorkYears = Bll.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
			string ddl_V_Sex = Bll.ReplaceString(ddl_Sex.SelectedValue.ToString());
			string ddl_V_MinAge = Bll.ReplaceString(ddl_MinAge.SelectedValue.ToString());
			string ddl_V_MaxAge = Bll.ReplaceString(ddl_MaxAge.SelectedValue.ToString());
			string ddl_V_Pay = Bll.ReplaceString(ddl_MonthPay.SelectedValue.ToString());
			string ddl_V_Day = Bll.ReplaceString(ddl_PublishDate.SelectedValue.ToString());
			string txt_V_Key = Bll.ReplaceString(txt_Key.Text.ToString());
			string rbn_V_AgentFlag = Bll.ReplaceString(rbn_AgentFlag.SelectedValue.ToString());
			string txt_V_AcceptMail = Bll.ReplaceString(txt_AcceptMail.Text.ToString());
			string ddl_V_MaxNum = Bll.ReplaceString(ddl_MaxNum.SelectedValue.ToString());

			//验证接受邮件是否为空
			if(rbn_V_AgentFlag=="1" && txt_V_AcceptMail=="")
			{
				Response.Write("<script>alert('请输入接收邮件地址！');history.back(-1);</script>");
			}
			else
			{
				// Doubling single quotes lets the username sit inside the quoted SQL literals
				// below; Perid is inserted as it is.
				string sqlUsername = perUsername.Replace("'", "''");

				//判断搜索器是否操过限制
				Sql = "Select SearcherNum From [bst_Person_Account] Where Perid=" + Perid + " And Username='"+sqlUsername+"'";
				// With no matching account row the reader is null and the cap check is skipped. A
				// stored count of 5 or more blocks creation.
				SqlDataReader Reader = DataBase.ReaderRow(Sql);
				if (Reader != null)
				{
					int SearcherNum = Convert.ToInt32(Reader["SearcherNum"].ToString());
					if(SearcherNum >= 5)
					{
						Reader.Close();
						Response.Write("<script>alert('您的搜索器已经达到5份，不能创建新的搜索器！');history.back(-1);</script>");
						return ;
					}
					Reader.Close();
				}

				//保存信息入库
				Value = PersonDB.Person_Searcher_Add(Perid , perUsername , txt_V_SearchName , ddl_V_JobType , ddl_V_Work , ddl_V_Trade , ddl_V_JProperty , ddl_V_Degree , ddl_V_WorkYears , ddl_V_Sex , ddl_V_MinAge , ddl_V_MaxAge , ddl_V_Pay , ddl_V_Day , txt_V_Key , rbn_V_AgentFlag , txt_V_AcceptMail , ddl_V_MaxNum);

				// A result of "0" means the insert failed. On success, the stored count is
				// replaced by a fresh count of this person's searcher rows, so the cap check on
				// the next submit sees the real total. The browser then goes to the searcher list.
				if (Value != "0")
				{
					Sql = "Update [bst_Person_Account] Set SearcherNum=(Select Count(Mid) From [bst_Person_Searcher] Where Perid=" + Perid + " And Username='"+sqlUsername+"') Where Perid=" + Perid + " And Username='"+sqlUsername+"'";
					DataBase.UpdateData(Sql);
					Response.Redirect("Per_Searcher.aspx");
				}
				else
				{
					// The error is shown in the page label, and the form keeps what the person
					// entered.
					lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
				}
			}
		}
	}
}
